/*
 * Static helpers for showing training ranks and reading competition point rewards. The rank
 * helpers build sprites from numbered digit images under one root GameObject. The competition
 * helpers take the current competition ID from battle data or player data, then read its
 * reward-point entries through the competition table and the reward-point table. The point helpers
 * read the needed points in table order and treat the last entry as the top threshold.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 鍛錬関連のメソッドをまとめたクラス
/// </summary>
public class TrainingUtil
{
	#region ランクに関するメソッド
	/// <summary>
	/// 鍛錬ランク名から数値だけを抜き取る関数
	/// </summary>
	/// <returns>The rank number.</returns>
	public static int GetRankNum( string rankName )
	{
		// Keeps only ASCII digits, in order, so digits split by other characters join, for example
		// "A1B2" gives 12. A name without ASCII digits leaves str empty, and int.Parse then throws
		// FormatException.
		string str = string.Empty;
		foreach( char c in rankName )
		{
			if ( ( '0' <= c ) && ( c <= '9' ) )
			{
				str += c;
			}
		}
		
		return int.Parse( str );
	}

	/// <summary>
	/// ランク画像を作成して、UnityEngine.GameObjectで返すメソッド
	/// スプライトでランクを表現するので、スプライトが取得できることを前提に作られている
	/// </summary>
	/// <returns>The rank sprite.</returns>
	public static GameObject CreateRankSprite( UILayer layer, TrainingRank rankID, int x, int y, bool isCentering = false )
	{
		// The KYU sprite becomes the root and every other sprite its child, so moving rankRoot
		// moves the whole rank.
		GameObject rankRoot = null;
		int pos1x, pos2x;
		int top;
		
		// KYU
		UILayoutSprite layoutKyu = new UILayoutSprite( layer, "com_status_num_kyu", x + 56, y, true );
		layoutKyu.uiPivot = UIWidget.Pivot.TopLeft;
		rankRoot = UIManager.Instance.CreateSprite( layoutKyu, null, UISprite.Type.Simple );
		// pos2x is the KYU sprite's right edge (x+56 plus width 28), and it is used only for
		// centring.
		pos2x = x + 56 + 28;
		
		// 名前から数値を抜き取る
		string rankName = DataManager.GetArrayTrainingRank().GetName( (int)rankID );
		int rankNum = GetRankNum( rankName );
		
		// 二桁目かどうか
		int posX1 = (int)( ( rankNum / 10 ) >= 1 ? x + 34 : x + 28 );
		int posY1 = y;
		// Example: rankNum 15 gives "com_status_num_05" at x+34 and, below, "com_status_num_01" at
		// x+20.
		UILayoutSprite layout1 = new UILayoutSprite( layer, "com_status_num_" + string.Format( "{0:00}", rankNum % 10 ), posX1, posY1, true );
		layout1.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject rankNum1 = UIManager.Instance.CreateSprite( layout1, null, UISprite.Type.Simple );
		UIManager.RelateParentChild( rankRoot, rankNum1, false );
		pos1x = (int)posX1;
		
		// 二桁の場合
		if ( ( rankNum / 10 ) >= 1 )
		{
			int posX2 = (int)( x + 20 );
			int posY2 = y;
			UILayoutSprite layout2 = new UILayoutSprite( layer, "com_status_num_" + string.Format( "{0:00}", rankNum / 10 ), posX2, posY2, true );
			layout2.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject rankNum2 = UIManager.Instance.CreateSprite( layout2, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( rankRoot, rankNum2, false );
			
			pos1x = (int)( x + 20 );
		}
		
		// 鬼,神の場合
		if ( 10 < (int)rankID )
		{
			string imgStr = string.Empty;
			if ( 11 <= (int)rankID && (int)rankID <= 20 )
			{
				imgStr = "com_status_num_kiwami";
			}
			else if ( 20 < (int)rankID )
			{
				imgStr = "com_status_num_kami";
			}
			
			int posX2 = (int)x;
			int posY2 = y;
			UILayoutSprite layout2 = new UILayoutSprite( layer, imgStr, posX2, posY2, true );
			layout2.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject rankNum2 = UIManager.Instance.CreateSprite( layout2, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( rankRoot, rankNum2, false );
			
			pos1x = (int)x;
		}
		
		// 中央揃えにする場合
		if ( isCentering )
		{
			UIManager mgr = UIManager.Instance;
			Vector3 rootPos = rankRoot.transform.localPosition;
			// Only the root's x changes. Example: a two-digit rank with no prefix has pos1x x+20
			// and pos2x x+84, so the root goes to ImageWidth/2 + 32 - 28, which is ImageWidth/2 +
			// 4, through ScreenToWorldPoint.
			Vector3 newPos = UIManager.ScreenToWorldPoint( (int)( mgr.ImageWidth / 2 + ( pos2x - pos1x ) / 2 - 28 ), y );
			rankRoot.transform.localPosition = new Vector3( newPos.x, rootPos.y, rootPos.z );
		}
		
		return rankRoot;
	}

	/// <summary>
	/// 順位から画像を表現するGameObjectを作成するメソッド
	/// </summary>
	/// <param name="order">順位</param>
	/// <param name="digitNum">桁数</param>
	/// <param name="rect">先頭の桁の位置とサイズ</param>
	public static GameObject CreateOrderSprite( uint order, int digitNum, RECTS16 rect, UILayer layer = UILayer.LAYER_MIDDLE )
	{
		GameObject sprRoot = null;
		
		// The root is a 4x4 collision box at screen centre with its collider disabled, serving
		// only as parent of the digit sprites.
		int x = UIManager.Instance.ImageWidth / 2;
		int y = UIManager.Instance.ImageHeight / 2;
		int w = 4;
		int h = 4;
		UILayoutCollisionBox layout = new UILayoutCollisionBox( layer, x, y, w, h );
		sprRoot = UIManager.Instance.CreateCollisionBox( layout, null );
		BoxCollider boxCollider = sprRoot.GetComponent<BoxCollider>();
		boxCollider.enabled = false;
		sprRoot.name = "OrderSprRoot";
		
		bool bUseFlag = false;
		int interval = 0;
		int xoffset = 20;
		// i walks powers of ten from 10^(digitNum-1) down to 1, takes each digit as order / i and
		// subtracts it from order. order must fit in digitNum digits for each num to be 0 to 9.
		// Example: order 305 with digitNum 4 yields 0, 3, 0, 5 at rect.x, +20, +40 and +60.
		for ( int i = (int)Mathf.Pow( 10, digitNum - 1 ) ; 1 <= i ; i = i / 10 )
		{
			uint num = order / (uint)( i );
			UILayoutSprite spriteLayout = new UILayoutSprite( layer, "com_status_num_" + string.Format( "{0:00}", num ), (int)( rect.x + interval * xoffset ), (int)( rect.y ), (int)( rect.w ), (int)( rect.h ), true );
			spriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject inst = UIManager.Instance.CreateSprite( spriteLayout, null, UISprite.Type.Simple );
			
			if ( ( 0 != num ) && ( !bUseFlag ) )
			{
				bUseFlag = true;
			}
			
			// Digits before the first nonzero one are created but hidden, so positions stay fixed
			// by digitNum. Zeros after it remain visible, and order 0 hides every digit.
			if ( !bUseFlag )
			{
				inst.SetActive( false );
			}
			
			UIManager.RelateParentChild( sprRoot, inst, false );
			
			interval ++;
			order -= num * (uint)( i );
		}
		
		return sprRoot;
	}
	#endregion
	
	#region 対抗戦関連メソッド
	/// <summary>
	/// 鍛錬ポイントから必要に鍛錬ポイントを返す
	/// </summary>
	/// <returns>The need compe point.</returns>
	/// <param name="nowCompePoint">Now compe point.</param>
	public static uint GetNeedCompePoint( uint nowCompePoint, bool isFromBattleData = true )
	{
		// 現在開催中の対抗戦ボーナスリスト
		FArrayCompetitionData arrayCompeData = DataManager.GetArrayCompetition();
		// 対抗戦ポイントボーナスのデータ
		FArrayRewardPointData arrayRPData = DataManager.GetArrayRewardPoint();

		// Battle data is the default here, while the other helpers default to player data.
		int currentCompeID = isFromBattleData ? DataManager.GetVBattle().CompetitionID : DataManager.GetVPlayer().CompetitionID;
		int rewardPointNum = arrayCompeData.GetEntryRewardPointNum( currentCompeID );

		List<uint> needCompePt = new List<uint>();

		// 0ポイントに対応する再取得可能フラグを作る
		needCompePt.Add( 0 );
		for ( int i = 0 ; i < rewardPointNum ; i ++ )
		{
			int bonusID = arrayCompeData.GetEntryRewardPointID( currentCompeID, i );
			needCompePt.Add( arrayRPData.GetNeedCompePoint( bonusID ) );
		}
		
		int k = 0;
		// No entries gives 0, zero points gives the first threshold, and points at or past the
		// last threshold give 0 since nothing remains.
		if ( 0 == rewardPointNum )
		{
			return 0;
		}
		else if ( ( 0 == nowCompePoint ) )
		{
			return needCompePt[1];
		}
		else if ( needCompePt[needCompePt.Count - 1] <= nowCompePoint )
		{
			return 0;
		}
		
		// Finds the segment holding nowCompePoint and returns the distance to its upper bound,
		// which needs thresholds in ascending order. Example: thresholds 0, 100, 300, 600 with 150
		// points stop at k 1 and return 300 - 150 = 150.
		for ( k = 0 ; k < needCompePt.Count - 1 ; k ++ )
		{
			if ( ( needCompePt[k] <= nowCompePoint ) && ( nowCompePoint < needCompePt[k + 1] ) )
			{
				break;
			}
		}
		
		return needCompePt[k + 1] - nowCompePoint;
	}

	/// <summary>
	/// 鍛錬ポイントに設定されている必要鍛錬ポイントの一覧をまとめて返す
	/// </summary>
	/// <returns>The need compe point.</returns>
	/// <param name="isIncludeZero">Is include zero.</param>
	public static List<uint> GetNeedCompePtList( bool isIncludeZero = false, bool isFromBattleData = false )
	{
		// 現在開催中の対抗戦ボーナスリスト
		FArrayCompetitionData arrayCompeData = DataManager.GetArrayCompetition();
		// 対抗戦ポイントボーナスのデータ
		FArrayRewardPointData arrayRPData = DataManager.GetArrayRewardPoint();

		int currentCompeID = isFromBattleData ? DataManager.GetVBattle().CompetitionID : DataManager.GetVPlayer().CompetitionID;
		int rewardPointNum = arrayCompeData.GetEntryRewardPointNum( currentCompeID );
		
		List<uint> needCompePt = new List<uint>();
		
		//0ポイントに対応する再取得可能フラグを作る
		if ( isIncludeZero ) needCompePt.Add( 0 );
		
		for ( int i = 0 ; i < rewardPointNum ; i ++ )
		{
			int id = arrayCompeData.GetEntryRewardPointID( currentCompeID, i );
			needCompePt.Add( arrayRPData.GetNeedCompePoint( id ) );
		}
		
		return needCompePt;
	}
	
	/// <summary>
	/// 対抗戦ポイントで設定されているボーナスを全て獲得しているかどうか
	/// isFromBattleDataがtrueの場合は、ゲーム開始前はまだ設定されていない対抗戦IDをDataManager.VPlayerDataから取得しないように、
	/// DataManager.VBattleDataの方から対抗戦IDを取得する
	/// </summary>
	/// <returns>The is get all compe pt reward.</returns>
	/// <param name="nowCompePt">Now compe pt.</param>
	public static bool IsGetAllCompePtReward( uint nowCompePt, bool isFromBattleData = false )
	{
		// 現在開催中の対抗戦ボーナスリスト
		FArrayCompetitionData arrayCompeData = DataManager.GetArrayCompetition();
		// 対抗戦ポイントボーナスのデータ
		FArrayRewardPointData arrayRPData = DataManager.GetArrayRewardPoint();

		int currentCompeID = isFromBattleData ? DataManager.GetVBattle().CompetitionID : DataManager.GetVPlayer().CompetitionID;
		int rewardPointNum = arrayCompeData.GetEntryRewardPointNum( currentCompeID );

		// No entries count as not all obtained.
		if ( 0 == rewardPointNum )
		{
			return false;
		}
		
		List<uint> needCompePt = new List<uint>();
		
		for ( int i = 0 ; i < rewardPointNum ; i ++ )
		{
			int id = arrayCompeData.GetEntryRewardPointID( currentCompeID, i );
			needCompePt.Add( arrayRPData.GetNeedCompePoint( id ) );
		}
		
		// Only the last threshold is compared, so reaching it counts as having every point bonus.
		return ( nowCompePt >= needCompePt[needCompePt.Count - 1] ) ? true : false;
	}
	
	/// <summary>
	/// 既に獲得している対抗戦ポイントのボーナスで最も値段の良いやつを取得するメソッド
	/// 鍛錬後でしか使えない
	/// </summary>
	/// <returns>The cleared compe pt reward I.</returns>
	/// <param name="nowCompePt">Now compe pt.</param>
	public static int GetClearedCompePtRewardID( uint nowCompePt, bool isFromBattleData = false )
	{
		int latestClearedID = 0;
		// 現在開催中の対抗戦ボーナスリスト
		FArrayCompetitionData arrayCompeData = DataManager.GetArrayCompetition();
		int currentCompeID = isFromBattleData ? DataManager.GetVBattle().CompetitionID : DataManager.GetVPlayer().CompetitionID;
		
		// Built without the zero entry, so index i matches entry i of GetEntryRewardPointID. Each
		// threshold reached overwrites the result, the last reached entry in table order wins, and
		// none reached gives 0.
		List<uint> needCompePt = GetNeedCompePtList( false, isFromBattleData );
		
		for ( int i = 0 ; i < needCompePt.Count ; i ++ )
		{
			if ( nowCompePt >= needCompePt[i] )
			{
				latestClearedID = arrayCompeData.GetEntryRewardPointID( currentCompeID, i );
			}
		}
		
		return latestClearedID;
	}

	/// <summary>
	/// 最もポイント報酬が高いIDを返すメソッド
	/// </summary>
	/// <returns>The max point reward I.</returns>
	public static int GetMaxPointRewardID( bool isFromBattleData = false )
	{
		FArrayCompetitionData arrayCompeData = DataManager.GetArrayCompetition();
		int currentCompeID = isFromBattleData ? DataManager.GetVBattle().CompetitionID : DataManager.GetVPlayer().CompetitionID;
		
		int limit = arrayCompeData.GetEntryRewardPointNum( currentCompeID );
		
		if ( 0 == limit )
		{
			return 0;
		}
		
		List<int> rewardNeedID = new List<int>();
		
		for ( int i = 0 ; i < limit ; i ++ )
		{
			int id = arrayCompeData.GetEntryRewardPointID( currentCompeID, i );
			rewardNeedID.Add( id );
		}
		
		// The last entry in table order is taken as the top reward; with no entries the method has
		// already returned 0.
		return rewardNeedID[rewardNeedID.Count - 1];
	}

	/// <summary>
	/// 対抗戦バナー画像のAtlasを返すメソッド
	/// </summary>
	/// <returns>The competition banner atlas name.</returns>
	/// <param name="competitionID">Competition I.</param>
	public static string GetCompetitionBannerAtlasName( int competitionID )
	{
		// Returns the same path whatever competitionID is.
		return( "bundle/atlas/training/reception/banner/CompetitionBanner_000" );
	}

	/// <summary>
	/// 対抗戦バナー画像のスプライト名を取得するメソッド
	/// </summary>
	/// <returns>The competition banner tex name.</returns>
	/// <param name="competitionID">Competition I.</param>
	public static string GetCompetitionBannerTexName( int competitionID )
	{
		int stillID = DataManager.GetArrayCompetition().GetStillID( competitionID );
		// Example: still ID 12 gives "cmp_banner_012".
		return "cmp_banner_" + string.Format("{0:000}", stillID);
	}
	#endregion

	/// <summary>
	/// rankのランクに上がる際に、trainingRankのランクに上がるIDと一致するかどうか
	/// DataManager.GetVPlayer().TrainingRankから判定するので、必ず戦闘後、鍛錬データDLレス確認(PlayerData)後に判定すること
	/// 1.trainingRankが準二十段以上かどうか
	/// 2.trainingPointに達している場合
	/// 3.rankが、ひとつ上の鍛錬段位になった場合
	/// このままだとDataManager.GetVPlayer().TrainingRankがなかったら誤動作する可能性大
	/// </summary>
	public static bool IsRankUpTest( TrainingRank rank, uint trainingPoint )
	{
		bool isRankUp = false;
		
		TrainingRank nowRank = (TrainingRank)DataManager.GetVPlayer().TrainingRank;
		// Only current ranks with ID 11 or above can pass.
		if ( 11 <= (int)nowRank )	// 1, 準二十段以上かどうか
		{
			// maxRank is one below the SYUREN_KAIKYU_NEXT parameter; a player already at it never
			// passes.
			TrainingRank maxRank = (TrainingRank)( DataManager.Instance.adjust_param.GetValue( E_PARAM.SYUREN_KAIKYU_NEXT ) - 1 );
			if ( nowRank != maxRank )
			{
				uint needTrainingPointOfNextRank = DataManager.GetArrayTrainingRank().GetNeedTrainingPoint( (int)nowRank + 1 );
				// Unsigned subtraction: this holds only when trainingPoint is exactly one below
				// the next rank's need. Example: a need of 500 with 499 points gives 1, and 500 or
				// more points cannot give 1.
				if ( needTrainingPointOfNextRank - trainingPoint == 1 )	// 2, trainingPointに達している場合
				{
					// The given rank must also equal the player's current rank.
					if ( nowRank == rank )					// 3, rankが、ひとつ上の鍛錬段位になった場合
					{
						isRankUp = true;
					}
				}
			}
		}
		
		return isRankUp;
	}
}
