/*
 * Static helpers for battle code. They build asset names and paths from IDs and enemy master data,
 * and read tuning values from DataManager's adjust_param, most of which are stored as percentages
 * and divided by 100. Enemy name helpers combine a fixed prefix with zero-padded fields read
 * through FArrayOniData, and the path helpers join those names onto bundle folder strings.
 */
using UnityEngine;

// ---------------------------------------------------------
// ---------------------------------------------------------
public class BattleUtil {

	// ===========================================================================
	// 静的メソッド
	// ===========================================================================

	private static string enemyStillName = "enm_";
	private static string enemyTurnName = "enm_s_";

	private static string mitamaStillName = "card_s_";
	private static string mitamaTurnName = "mtm_s_";

	// 修行用のパス
	private static string TrainingAtlasPath = "bundle/atlas/training/battle/";

	// ---------------------------------------------------------
	// バトル被ダメージのばらつき値を取得する
	// ---------------------------------------------------------
	/// @return        ばらつき値
	public static float GetBattleDamageRandom()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		int rateValueMin = param.GetValue(E_PARAM.BTL_RANDOM_MIN);
		int rateValueMax = param.GetValue(E_PARAM.BTL_RANDOM_MAX);

		// Unity's integer Random.Range excludes the maximum. So with a min of 90 and a max of 110
		// the result is 90 to 109, which gives 0.90 to 1.09. If min equals max, min is returned.
		return Random.Range(rateValueMin, rateValueMax) / 100.0f;
	}
	
	// ---------------------------------------------------------
	// バトル被ダメージのばらつき値最小値を取得する
	// ---------------------------------------------------------
	/// @return        ばらつき値
	public static float GetBattleDamageMin()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		int rateValueMin = param.GetValue(E_PARAM.BTL_RANDOM_MIN);

		// The stored percentage becomes a multiplier; for example, 90 becomes 0.9.
		return rateValueMin / 100.0f;
	}
	
	// ---------------------------------------------------------
	// バトル被ダメージのばらつき値最大値を取得する
	// ---------------------------------------------------------
	/// @return        ばらつき値
	public static float GetBattleDamageMax()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		int rateValueMax = param.GetValue(E_PARAM.BTL_RANDOM_MAX);

		return rateValueMax / 100.0f;
	}

	// ---------------------------------------------------------
	// 敵キャラ静止画パス名を取得する(共通部分)
	// ---------------------------------------------------------
	/// @return       静止画パス名
	public static string GetEnemyStillPathCommon()
	{
		return "bundle/texture/enemy/";
	}
	
	// ---------------------------------------------------------
	// 敵キャラ静止画パス名を取得する
	// ---------------------------------------------------------
	/// @return       静止画パス名
	public static string GetEnemyStillPath()
	{
		// The result is "bundle/texture/enemy/enm/"; the turn folder below uses "enm_s/" under the
		// same base.
		return GetEnemyStillPathCommon() + "enm/";
	}
	
	// ---------------------------------------------------------
	// 敵ターンベース画像パス名を取得する
	// ---------------------------------------------------------
	/// @return       アトラスのあるフォルダまでのパス名
	public static string GetEnemyTurnPath()
	{
		return GetEnemyStillPathCommon() + "enm_s/";
	}
	
	// ---------------------------------------------------------
	// 敵キャラ静止画パス名を取得する
	// ---------------------------------------------------------
	/// @param   1:id    エネミーID
	/// @return          静止画パス名
	public static string GetEnemyStillName(int id)
	{
		FArrayOniData data = DataManager.GetArrayOni();
		int    stillID = data.GetStillID(id);
		int    onikind = (int)data.GetOniKind(id);
		int    onirank = (int)data.GetOniRank(id);
		// When the rank is 0, the attribute is forced to 0. All attributes of a rank-0 enemy then
		// resolve to the same image name.
		int    attribute = (onirank == 0) ? 0 : (int)data.GetAttribute(id);
		
		// Example: still 12, kind 3, rank 1, attribute 2 gives "enm_0012_3_1_2". The 0000 format
		// pads to at least four digits but does not cut longer numbers.
		string paccharaname = enemyStillName + string.Format("{0:0000}_{1}_{2}_{3}", stillID, onikind, onirank, attribute);

		return paccharaname;
	}
	
	// ---------------------------------------------------------
	// 敵ターンベース画像パス名を取得する
	// ---------------------------------------------------------
	/// @param   1:id    エネミーID
	/// @return          アトラスのあるフォルダまでのパス名
	public static string GetEnemyTurnName(int id)
	{
		FArrayOniData data = DataManager.GetArrayOni();
		int    stillID = data.GetStillID(id);
		int    onikind = (int)data.GetOniKind(id);
		int    onirank = (int)data.GetOniRank(id);
		int    attribute = (onirank == 0) ? 0 : (int)data.GetAttribute(id);

		// Same fields and rank-0 rule as GetEnemyStillName; only the prefix differs.
		string paccharaname = enemyTurnName + string.Format("{0:0000}_{1}_{2}_{3}", stillID, onikind, onirank, attribute);

		return paccharaname;
	}


	// ---------------------------------------------------------
	// 敵神使静止画画像パス名を取得する(拡張子抜き)
	// ---------------------------------------------------------
	/// @param   1:id    エネミーID
	/// @return          静止画パス名
	public static string GetEnemyMitamaStillName(int id)
	{
		FArrayOniData data = DataManager.GetArrayOni();
		int    stillID    = data.GetStillID(id);
		int    onirank    = (int)data.GetOniRank(id);
		int    attribute  = (int)data.GetAttribute(id);
		// Unlike the enemy names, this pads the still ID to five digits, leaves out the kind, and
		// keeps the attribute even at rank 0. Example: still 12, rank 0, attribute 2 gives
		// "card_s_00012_0_2".
		string paccharaname = mitamaStillName + string.Format("{0:00000}_{1}_{2}", stillID, onirank, attribute);

		return paccharaname;
	}

	
	// ---------------------------------------------------------
	// 敵神使ターンベース画像パス名を取得する(拡張子抜き)
	// ---------------------------------------------------------
	/// @param   1:id    エネミーID
	/// @return          アトラスのあるフォルダまでのパス名
	public static string GetEnemyMitamaTurnName(int id)
	{
		FArrayOniData data = DataManager.GetArrayOni();
		int    stillID    = data.GetStillID(id);
		int    onirank    = (int)data.GetOniRank(id);
		int    attribute  = (int)data.GetAttribute(id);
	
		// Same format as GetEnemyMitamaStillName, with the "mtm_s_" prefix instead.
		string paccharaname = mitamaTurnName + string.Format("{0:00000}_{1}_{2}", stillID, onirank, attribute);

		return paccharaname;
	}
	
	// ---------------------------------------------------------
	// バトル舞台パス名を取得する
	// ---------------------------------------------------------
	/// @param   1:areaID    エリアID
	/// @param   2:stageID   ステージID
	/// @return  パス名
	public static string GetBattleStageName(int areaID, int stageID)
	{
		// Example: area 3, stage 5 gives "zone0003_05".
		string stagename = "zone" + string.Format("{0:0000}", areaID) + string.Format("_{0:00}", stageID);
		
		return stagename;
	}
	
	// ---------------------------------------------------------
	// バトル舞台静止画アトラスパス名を取得する
	// ---------------------------------------------------------
	/// @param   1:areaID    エリアID
	/// @param   2:stageID   ステージID
	/// @return          静止画パス名
	public static string GetBattleStageAtlasPathName(int areaID, int stageID)
	{
		string areadir = "zone" + string.Format("{0:0000}", areaID);
		string paccharaname = GetBattleStageName(areaID, stageID);
		
		// The area folder is repeated in the file name. Area 3, stage 5 gives
		// "bundle/atlas/stage/zone0003/zone0003_05".
		string packpath = "bundle/atlas/stage/"+areadir+"/"+paccharaname;
		
		return packpath;
	}

	public static string GetBossAtlasName( UnitBase unit )
	{
		int stillID = unit.stillID;
		
		// Example: stillID 7 gives "bos_0007".
		string strid = "bos_" + string.Format("{0:0000}", stillID);
		
		return strid;
	}
	

	public static string GetBossAtlasPathName( UnitBase unit )
	{
		string atlasname = GetBossAtlasName( unit );
		
		// The atlas name serves as both the folder and the file name, so stillID 7 gives
		// "bundle/atlas/boss/bos_0007/bos_0007".
		string packpath = "bundle/atlas/boss/" + atlasname + "/" + atlasname;

		return packpath;
	}
	
	public static string GetTrainingBattleAtlasPath( int id)
	{
		// Ends with a slash so a name from GetTrainingBattleAtlasName can be appended. Example: id
		// 2 gives "bundle/atlas/training/battle/TrainingAtlas0002/".
		return TrainingAtlasPath + string.Format( "TrainingAtlas{0:0000}/", id);
	}
	
	public static string GetTrainingBattleAtlasName( int id )
	{
		return string.Format("TrainingBattleAtlas{0:0000}", id);
	}
	
	/// <summary>
	/// Returns the per-lap multiplier raised to the power of cycle. A cycle of 0 or less yields
	/// 1.0. Example: a parameter of 120 with cycle 2 gives 1.2 × 1.2 = 1.44.
	/// </summary>
	public static float GetTrainingCycleAttackFactor( int cycle )
	{
		float ret = 1.0f;

		// 2周目以上なら
		if ( cycle >= 1 ) {
			// パラメータデータから取得
			AdjustParam param = DataManager.Instance.adjust_param;
			// The cast to float happens before the division, so a value like 115 keeps its
			// fraction as 1.15.
			float value = (float) param.GetValue( E_PARAM.TRAINING_NEXTLAP_ENEMY_ATTACK ) / 100.0f;

			// 周回数分計算
			for ( int i = 0; i < cycle; i++ ) {
				ret *= value;
			}				
		}
				
		return ret;
	}
				
	public static float GetTrainingCycleLifeFactor( int cycle)
	{
		float ret = 1.0f;
		
		// 2周目以上なら
		if ( cycle >= 1 ) {
			// パラメータデータから取得
			AdjustParam param = DataManager.Instance.adjust_param;
			// Same calculation as the attack factor, using the life tuning value. Example: 150
			// with cycle 3 gives 1.5³ = 3.375.
			float value = (float) param.GetValue( E_PARAM.TRAINING_NEXTLAP_ENEMY_LIFE ) / 100.0f;

			// 周回数分計算
			for ( int i = 0; i < cycle; i++ ) {
				ret *= value;
			}	
		}
		
		return ret;
	}
	
	// ---------------------------------------------------------
	// 対象者のダメージ上限値を取得
	// ---------------------------------------------------------
	// 引数パラメータ
	// - plyr: 被ダメージをうける対象者
	// ---------------------------------------------------------
	public static int GetDamageCapValue( UnitPlayer plyr )
	{
		// パラメータデータを取得
		AdjustParam param = DataManager.Instance.adjust_param;

		// ハードコード
		int ret = param.GetValue( E_PARAM.BTL_DAMAGE_CAP_LEVEL1 );

		// The cap is the raw BTL_DAMAGE_CAP_LEVEL1 value, returned as an int without the /100
		// conversion the percentage helpers apply.
		return ret;
	}
}
