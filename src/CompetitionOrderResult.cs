/*
 * Shows a popup for each competition reward the player holds, one after another, with a banner, a
 * message and the player's rank, then fires a callback once all of them are dismissed. Create
 * reads the reward entries from player data into parallel lists indexed by dispIndex. It then
 * builds a full-screen mask and the window parts under menuRoot and animeRoot. The owner polls
 * OnUpdate, and once menuState reads CLOSE, DeactiveMenu destroys both roots and advances
 * dispIndex. It then either rebuilds through Create for the next entry or sets IsFinishDispOrder
 * and calls the registered callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class CompetitionOrderResult : MenuBase
{
	/// <summary>
	/// Kind of each queued entry; DAILY and TOTAL choose which reward tables IsGetCompeReward reads
	/// and which heading CreateOrder shows. InitImpl never produces INVALID.
	/// </summary>
	public enum E_ORDER_TYPE
	{
		DAILY = 0,
		TOTAL,
		INVALID
	}

	public delegate void FinishCompeOrderResult();
	/// <summary>
	/// Called from DeactiveMenu after the last entry is dismissed; if it is left null, nothing is
	/// notified.
	/// </summary>
	FinishCompeOrderResult callbackFunc = null;

	/// <summary>
	/// Parallel lists filled by InitImpl: index i of orderType, userOrder and competitionID
	/// describes the same entry, with daily entries first and the total entry last.
	/// </summary>
	List<E_ORDER_TYPE> orderType;
	/// <summary>
	/// Holds only the daily entries, which is enough because dailies take the leading indices and
	/// CreateOrder reads this list only for DAILY entries.
	/// </summary>
	List<DateTime> openedDate;
	List<uint> userOrder;
	List<uint> competitionID;
	/// <summary>
	/// Index of the entry on screen; Create does not reset it, so each rebuild after DeactiveMenu
	/// shows the next entry.
	/// </summary>
	int dispIndex = 0;
	bool isFinishDispOrder = false;
	
	UIAtlas uiBannerAtlas;
	
	UILayer uiLayer = UILayer.LAYER_FRONT;
	
	public CompetitionOrderResult()
	{
		;
	}
	
	public void SetFinishCompeOrderResult( FinishCompeOrderResult func )
	{
		callbackFunc = func;
	}
	
	public bool IsFinishDispOrder
	{
		get{ return isFinishDispOrder; }
	}

	public UIAtlas UIBannerAtlas
	{
		get{ return uiBannerAtlas; }
		set{ uiBannerAtlas = value; }
	}
	
	// 生成
	public void Create()
	{
		// Rebuilds the lists from player data on every Create, including the rebuilds for later
		// entries. At least one entry must exist, since CreateMsg, CreateBanner and CreateOrder
		// index the lists at dispIndex.
		InitImpl();
		
		isFinishDispOrder = false;
		
		// Must run before the Create steps below, because it creates menuRoot and animeRoot, which
		// they parent into.
		DecidePutInfo( string.Empty, uiLayer );
		// 当たり判定作成
		CreateCollision();
		// ベース作成
		CreateBase();
		// タイトル作成
		CreateTitle();
		// 説明文作成
		CreateMsg();
		// バナー作成
		CreateBanner();
		// 確認ボタン作成
		CreateConfirmBtn();
		// 順位作成
		CreateOrder();
		
		// 開く
		OnOpen( ANIME.SPREAD );
		SoundManager.Instance.PlaySE( E_SE.ETC_LVUP, 0.5f );
	}
	
	// Create前処理
	private void InitImpl()
	{
		// 報酬を獲得している大会の順位を表示する
		VPlayerData playerData = DataManager.GetVPlayer();
		
		orderType = new List<E_ORDER_TYPE>();
		// Example: RewardDailyNum 2 and a nonzero total ID give orderType DAILY, DAILY, TOTAL,
		// while openedDate gets only two dates.
		for ( int i = 0 ; i < playerData.RewardDailyNum ; i ++ )
		{
			orderType.Add( E_ORDER_TYPE.DAILY );
		}
		// A zero total competition ID means no total reward, so no TOTAL entry is queued; the same
		// test guards userOrder and competitionID to keep the lists aligned.
		if ( 0 != playerData.RewardTotalCompetitionID )
		{
			orderType.Add( E_ORDER_TYPE.TOTAL );
		}
		
		openedDate = new List<DateTime>();
		for ( int i = 0 ; i < playerData.RewardDailyNum ; i ++ )
		{
			openedDate.Add( playerData.RewardDailyDays( i ) );
		}
		
		userOrder = new List<uint>();
		for ( int i = 0 ; i < playerData.RewardDailyNum ; i ++ )
		{
			userOrder.Add( playerData.RewardDailyOrder( i ) );
		}
		if ( 0 != playerData.RewardTotalCompetitionID )
		{
			userOrder.Add( playerData.RewardTotalOrder );
		}
		
		competitionID = new List<uint>();
		for ( int i = 0 ; i < playerData.RewardDailyNum ; i ++ )
		{
			competitionID.Add( (uint)playerData.RewardDailyCompetitionID( i ) );
		}
		if ( 0 != playerData.RewardTotalCompetitionID )
		{
			competitionID.Add( (uint)playerData.RewardTotalCompetitionID );
		}
	}

	// 当たり判定作成
	private void CreateCollision()
	{
		// The mask is centred on screen and is twice the image size each way. Unlike the window
		// parts, it sits under menuRoot rather than animeRoot.
		int x = UIManager.Instance.ImageWidth / 2;
		int y = UIManager.Instance.ImageHeight / 2;
		int imgW = UIManager.Instance.ImageWidth * 2;
		int imgH = UIManager.Instance.ImageHeight * 2;
		UILayoutActiveSprite layout = new UILayoutActiveSprite( uiLayer, "fadeMask", x, y, imgW, imgH );
		layout.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject instGameObj = UIManager.Instance.CreateActiveSprite( layout, null, UISprite.Type.Sliced );
		UISprite sprite = instGameObj.GetComponent<UISprite>();
		sprite.color = Color.black;
		sprite.alpha = UIManager.Instance.DisableMaskAlpha;
		UIManager.RelateParentChild( menuRoot, instGameObj, false );
	}

	// ベース作成
	private void CreateBase()
	{
		int baseX = 270;
		int baseY = 455;
		int baseW = 508;
		int baseH = 468;
		UILayoutActiveSprite layout = new UILayoutActiveSprite( uiLayer, "com_win_hanyou", baseX, baseY, baseW, baseH );
		layout.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject instGameObj = UIManager.Instance.CreateActiveSprite( layout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, instGameObj, false );
	}

	// タイトル作成
	private void CreateTitle()
	{
		int posX = 110;
		int posY = 195;
		int width = 320;
		int height = 68;
		UILayoutSprite layout = new UILayoutSprite( uiLayer, "com_caption_reward_02", posX, posY, width, height, true );
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject instGameObj = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Simple );
		UIManager.RelateParentChild( animeRoot, instGameObj, false );
	}

	// 説明文作成
	private void CreateMsg()
	{
		int posX = 100;
		int posY = 534;
		
		string msg = string.Empty;
		// The message depends on whether the player's rank falls inside a reward band of the
		// current entry.
		if ( IsGetCompeReward() )
		{
			msg = SysMsgManager.GetMsg( E_SYS_MSG.TAIKAI_KYOUNOJYUNI_KOKUTI00 );
		}
		else
		{
			msg = SysMsgManager.GetMsg( E_SYS_MSG.TAIKAI_KYOUNOJYUNI_KOKUTI01 );
		}
		
		UILayoutLabel layout = new UILayoutLabel( uiLayer, msg, 20, posX, posY );
		layout.uiPivot = UIWidget.Pivot.Left;
        GameObject instGameObj = UIManager.Instance.CreateLabel( layout, null );
		UIManager.RelateParentChild( animeRoot, instGameObj, false );
	}

	private const string STR_CONFIRM_BTN = "ClickedCompeOrderConfirmBtn";

	// 確認ボタン作成
	private void CreateConfirmBtn()
	{
		int posX = 270;
		int posY = 635;
		int width = 160;
		int height = 64;
		
		GameObject instGameObj = null;
		// The button sends STR_CONFIRM_BTN to this gameObject, and that string equals the name of
		// ClickedCompeOrderConfirmBtn, so renaming one requires renaming the other.
		UILayoutButton buttonLayout = new UILayoutButton( uiLayer, "com_btn_ys_00", gameObject, STR_CONFIRM_BTN, posX, posY, width, height, E_SE.CMN_CHOICE, string.Empty );
		buttonLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
		instGameObj = UIManager.Instance.CreateButton( buttonLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, instGameObj, false );
		
		UILayoutLabel labelLayout = new UILayoutLabel( uiLayer, SysMsgManager.GetMsg( E_SYS_MSG.BTN_CONFIRM ), 28, posX, posY, UILabelEffect.OUTLINE, Color.black );
		GameObject instLabel = UIManager.Instance.CreateLabel( labelLayout, null );
		UILabel label = instLabel.GetComponent<UILabel>();
		label.color = Color.white;
		// Parented to the button so the caption stays on it.
		UIManager.RelateParentChild( instGameObj, instLabel, false );
	}

	// バナー作成
	private void CreateBanner()
	{
		int posX = 66;
		int posY = 279;
		int width = 408;
		int height = 100;
		int stillID = DataManager.GetArrayCompetition().GetStillID( (int)competitionID[dispIndex] );
		// The still ID is zero-padded to three digits, for example 7 gives "cmp_history_s_007".
		UILayoutSprite layout = new UILayoutSprite( uiLayer, "cmp_history_s_" + string.Format("{0:000}", stillID ), posX, posY, width, height, false );
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		layout.uiAtlas = AtlasManager.Instance.GetCompetitionHistoryAtlas();
		GameObject instGameObj = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Simple );
		UIManager.RelateParentChild( animeRoot, instGameObj, false );
	}

	// 順位作成
	private void CreateOrder()
	{
		int subX = 108;	// ここがpivotがあった位置
		int subY = 405;	// ここがpivotがあった位置
		int subW = 324;
		int subH = 95;
		UILayoutSprite layout = new UILayoutSprite( uiLayer, "com_win_sub", subX, subY, subW, subH, true );
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject instSub = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, instSub, false );
		
		int orderLabelX = 270;
		int orderLabelY = 431;
		// A daily entry formats COMPE_DAILY_RESULT with its opening date; the total entry uses a
		// fixed message and never touches openedDate.
		string str = orderType[dispIndex] == E_ORDER_TYPE.DAILY ?
							string.Format( SysMsgManager.GetMsg( E_SYS_MSG.COMPE_DAILY_RESULT ), openedDate[dispIndex] ) :
							SysMsgManager.GetMsg( E_SYS_MSG.SYUREN_COMD_SOUGOUJYUNI );
		UILayoutLabel layoutOrderLabel = new UILayoutLabel( uiLayer, str, 24, orderLabelX, orderLabelY );
		GameObject instOrderLabelGameObj = UIManager.Instance.CreateLabel( layoutOrderLabel, null );
		UILabel orderLabel = instOrderLabelGameObj.GetComponent<UILabel>();
		orderLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( animeRoot, instOrderLabelGameObj, false );
		
		int rankLabelX = 333;
		int rankLabelY = 474;
		UILayoutLabel layoutRankLabel = new UILayoutLabel( uiLayer, SysMsgManager.GetMsg( E_SYS_MSG.COMPETITION_HISTORY_RANK_STR ), 20, rankLabelX, rankLabelY );
		layoutRankLabel.uiPivot = UIWidget.Pivot.Left;
		GameObject instRankLabelGameObj = UIManager.Instance.CreateLabel( layoutRankLabel, null );
		UILabel rankLabel = instRankLabelGameObj.GetComponent<UILabel>();
		rankLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( animeRoot, instRankLabelGameObj, false );
		
		uint order = userOrder[dispIndex];
		RECTS16 spriteRect = new RECTS16( 186, 457, 28, 28 );
		// Seven digits, leftmost at (186,457), each 28x28 and 20 px apart. Leading zeros are
		// hidden, so rank 42 shows only the digit sprites at x 286 and 306.
		GameObject instOrderGameObj = TrainingUtil.CreateOrderSprite( order, 7, spriteRect, uiLayer );
		UIManager.RelateParentChild( animeRoot, instOrderGameObj, false );
	}

	// 確認ボタンのメソッド
	private void ClickedCompeOrderConfirmBtn()
	{
		// Teardown happens in DeactiveMenu, which OnUpdate calls once menuState reads CLOSE.
		OnClose( ANIME.SPREAD, "CloseAnimeEnd" );
	}

	/// <summary>
	/// Gathers the reward IDs that the current competition lists in the daily or total table. It
	/// returns true if userOrder lies within any reward's lower-to-upper range. Example: lower 1
	/// and upper 10 match rank 7 but not rank 11. With no listed rewards, limit is 0 and the result
	/// is false.
	/// </summary>
	private bool IsGetCompeReward()
	{
		bool isGetCompeReward = false;
		
		FArrayCompetitionData arrayCompeData = DataManager.GetArrayCompetition();
		FArrayRewardDailyData arrayRDData = DataManager.GetArrayRewardDaily();
		FArrayRewardTotalData arrayRTData = DataManager.GetArrayRewardTotal();
		int limit = 0;
		List<int> needRewardID = new List<int>();
		
		switch( orderType[dispIndex] )
		{
		case E_ORDER_TYPE.TOTAL:
			limit = arrayCompeData.GetEntryRewardTotalNum( (int)competitionID[dispIndex] );
			for ( int i = 0 ; i < limit ; i ++ )
			{
				int rewardID = arrayCompeData.GetEntryRewardTotalID( (int)competitionID[dispIndex], i );
				needRewardID.Add( rewardID );
			}
			break;
		case E_ORDER_TYPE.DAILY:
			limit = arrayCompeData.GetEntryRewardDailyNum( (int)competitionID[dispIndex] );
			for ( int i = 0 ; i < limit ; i ++ )
			{
				int rewardID = arrayCompeData.GetEntryRewardDailyID( (int)competitionID[dispIndex], i );
				needRewardID.Add( rewardID );
			}
			break;
		default:
			limit = 0;
			break;
		}
		
		for ( int i = 0 ; i < limit ; i ++ )
		{
			uint upper = 0;
			uint lower = 0;
			switch( orderType[dispIndex] )
			{
			case E_ORDER_TYPE.TOTAL:
				upper = arrayRTData.GetUpperRank( needRewardID[i] );
				lower = arrayRTData.GetLowerRank( needRewardID[i] );
				break;
			case E_ORDER_TYPE.DAILY:
				upper = arrayRDData.GetUpperRank( needRewardID[i] );
				lower = arrayRDData.GetLowerRank( needRewardID[i] );
				break;
			default:
				break;
			}
			
			// lower is the numerically smaller rank bound; once the flag is true it stays true for
			// the remaining rewards.
			if ( lower <= userOrder[dispIndex] && userOrder[dispIndex] <= upper )
			{
				isGetCompeReward = true || isGetCompeReward;
			}
		}
		
		return isGetCompeReward;
	}
	
	// 描画layer設定
	protected override void DecidePutInfo( string title, UILayer lyr )
	{
		UIManager uiMgr = UIManager.Instance;
		
		// menu基点を作成
		UILayoutBase layout = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMgr.ImageWidth / 2, uiMgr.ImageHeight / 2, 4, 4, false );
		layout.uiPivot = UIWidget.Pivot.Center;
		menuRoot = uiMgr.CreateUIWidget( layout, null );
		menuRoot.name = "CompeOrderBase";
		
		// アニメーション用ノードを作成
		UILayoutBase animeRootLayout = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false );
		animeRootLayout.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiMgr.CreateUIWidget( animeRootLayout, menuRoot );
		animeRoot.name = "MenuAnimeRoot";
		
		SetDefaultTransform();
	}
	
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();
		
		// Removing the old roots before the next Create keeps parts of successive entries from
		// stacking.
		Destroy( menuRoot );
		Destroy( animeRoot );
		
		// Advances to the next entry. Example: with 3 entries, the first two closes call Create
		// for indices 1 and 2, and the third makes dispIndex 3 and fires the callback.
		dispIndex ++;
		if ( dispIndex == orderType.Count )
		{
			isFinishDispOrder = true;
			
			if ( null != callbackFunc )
			{
				callbackFunc();
			}
		}
		else
		{
			Create();
		}
	}

	public RETCODE OnUpdate()
	{
		// Always returns START; its only work is to run DeactiveMenu when menuState reads CLOSE,
		// so the owner must keep calling it until IsFinishDispOrder turns true.
		RETCODE retCode = RETCODE.START;
		STATE state = menuState;
		if ( STATE.CLOSE == state )
		{
			DeactiveMenu();
		}
		
		return retCode;
	}
}
