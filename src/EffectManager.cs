/*
 * Loads particle-effect prefabs from Resources by EffectID, caches them, places copies in the
 * scene on request and hands back an integer handle for each placed copy. Assets are loaded per
 * scene as a half-open range of EffectID values: one range is kept for the whole run (stationary),
 * and the others are dropped and reloaded each time Init is called. RequestEffect parents a copy
 * either under one of the UI effect cameras or under a 3D panel layer and records it in
 * effectObject. Update destroys each recorded copy once none of its particle systems is alive or
 * looping. The Instance accessor must run first, because it sets the root camera and loads the
 * stationary range; until then, requests return 0.
 */
using UnityEngine;
using System.Collections.Generic;

// メモ
// オブジェクトが取得済みならDestroyせず引き続き使う
// シーンが変わるときには削除する


public class EffectManager : MonoBehaviour
{
	/// <summary>
	/// Root folder under Resources; a full path is this plus a table entry, e.g. "ParticleSystem/"
	/// + "UI/effu_0000_000".
	/// </summary>
	private const string effPrefabPath = "ParticleSystem/";
	/// <summary>
	/// Subfolder prefixes that select the 3D or the UI variant of an asset in effectTypeName.
	/// </summary>
	private const string eff3d = "Normal/";
	private const string eff2d = "UI/";
	
	/// <summary>
	/// Set by SetupEffectRootCamera to the UI top effect camera; the UI branch of RequestEffect
	/// places nothing while this is null, and EffectCamera reads it.
	/// </summary>
	private GameObject rootCamera = null;
	/// <summary>
	/// Live instances with their handles; entries leave only through Update, RemoveEffectObject or
	/// DestroySceneEffectObject, which also destroy the GameObject.
	/// </summary>
	private List<EffectObject> effectObject = new List<EffectObject>();
	/// <summary>
	/// Cache of loaded prefabs searched by CheckLoadObject; entries flagged stationary survive
	/// DestroyUnusedObject, the rest are dropped on Init.
	/// </summary>
	private List<EffectLoadObject> effectLoadObject = new List<EffectLoadObject>();
	
	/// <summary>
	/// Last handle given out; RequestEffect increments before use, so handles start above the value
	/// set here or by ResetEffectHandle.
	/// </summary>
	private int effectHandle = 0;

	/// <summary>
	/// Maps each EffectID to an asset path below effPrefabPath. Several IDs share one asset (e.g.
	/// EFF_EMBODY_ZAN and EFF_EMBODY_ZAN_S both use effa_0300_000), yet each ID gets its own cache
	/// entry and its own Resources.Load call. An ID missing here makes CheckAndLoadObject log a
	/// warning and yield null. Loading walks enum ranges from sceneEffectID, so the order of the
	/// EffectID enum decides what is loaded, not the order of this table.
	/// </summary>
	private Dictionary<EffectID, string> effectTypeName = new Dictionary<EffectID, string> {
		{EffectID.EFFECT_ID_START, eff2d+"effu_0000_000"},
		{EffectID.EFF_CMN_TOUCH_RELEASE, eff2d+"effu_0000_001"},
		{EffectID.EFF_CMN_CHANGE_CARD, eff2d+"effu_0200_000"},
		{EffectID.EFF_CMM_MAX_GAUGE, eff2d+"effu_0001_000"},
		{EffectID.EFF_CMN_FIRE_WORKS, eff2d+"effu_0400_000"},
		{EffectID.EFF_CMN_BRILLIANTLY, eff2d+"effu_0401_000"},
		{EffectID.EFF_CMN_TICKER_TAPE, eff2d+"effu_0402_000"},
		{EffectID.EFF_CMN_MITAMA_RARE_RAINBOW_SP, eff2d+"effu_0515_000"},
		
		{EffectID.EFF_CMN_EFF_END, eff3d+"effa_0000_000"},
		
		{EffectID.EFF_ATK_HIT_ZAN_M, eff3d+"effa_0000_001"},
		{EffectID.EFF_ATK_HIT_ZAN_D, eff3d+"effa_0000_002"},
		{EffectID.EFF_ATK_HIT_TOTSU_U, eff3d+"effa_0001_000"},
		{EffectID.EFF_ATK_HIT_TOTSU_M, eff3d+"effa_0001_001"},
		{EffectID.EFF_ATK_HIT_TOTSU_D, eff3d+"effa_0001_002"},
		{EffectID.EFF_ATK_HIT_SAI_U, eff3d+"effa_0002_000"},
		{EffectID.EFF_ATK_HIT_SAI_M, eff3d+"effa_0002_001"},
		{EffectID.EFF_ATK_HIT_SAI_D, eff3d+"effa_0002_002"},
		{EffectID.EFF_ATK_HIT_UNATTR, eff3d+"effa_0317_000"},
		
		{EffectID.EFF_ATTACK_ZAN, eff3d+"effa_0003_000"},
		{EffectID.EFF_ATTACK_TOTSU, eff3d+"effa_0004_000"},
		{EffectID.EFF_ATTACK_SAI, eff3d+"effa_0005_000"},
		{EffectID.EFF_ATTACK_UNATTR, eff3d+"effa_0318_000"},
		{EffectID.EFF_HEAL, eff3d+"effa_0006_000"},
		
		{EffectID.EFF_SUFFER_DMG, eff3d+"effa_0100_000"},
		{EffectID.EFF_PARTS_BREAK, eff3d+"effa_0101_000"},
		{EffectID.EFF_PARTS_RECOVER, eff3d+"effa_0102_000"},
		{EffectID.EFF_APPEAR_ZAKO, eff3d+"effa_0103_000"},
		{EffectID.EFF_APPEAR_BOSS, eff3d+"effa_0104_000"},
		{EffectID.EFF_DEFEAT_ZAKO, eff3d+"effa_0107_000"},
		{EffectID.EFF_DEFEAT_BOSS, eff3d+"effa_0106_000"},
	
		{EffectID.EFF_EMBODY_ZAN, eff3d+"effa_0300_000"},
		{EffectID.EFF_EMBODY_TOTSU, eff3d+"effa_0301_000"},
		{EffectID.EFF_EMBODY_SAI, eff3d+"effa_0302_000"},
		{EffectID.EFF_EMBODY_ZAN_S, eff3d+"effa_0300_000"},
		{EffectID.EFF_EMBODY_TOTSU_S, eff3d+"effa_0301_000"},
		{EffectID.EFF_EMBODY_SAI_S, eff3d+"effa_0302_000"},
		{EffectID.EFF_EMBODY_HAKU, eff3d+"effa_0303_000"},
		{EffectID.EFF_ENABLE_FEVER, eff3d+"effa_0304_000"},
		{EffectID.EFF_FEVER_ATTACK, eff3d+"effa_0305_000"},
		
		{EffectID.EFF_AREA_00_BG_EFF, eff3d+"effs_0000_000"},
		{EffectID.EFF_AREA_01_BG_EFF, eff3d+"effs_0001_000"},
		{EffectID.EFF_AREA_02_BG_EFF, eff3d+"effs_0002_000"},
		{EffectID.EFF_AREA_03_BG_EFF, eff3d+"effs_0003_000"},
		{EffectID.EFF_AREA_04_BG_EFF, eff3d+"effs_0003_000"},
		{EffectID.EFF_AREA_05_BG_EFF, eff3d+"effs_0004_000"},
		{EffectID.EFF_AREA_06_BG_EFF, eff3d+"effs_0004_000"},
		{EffectID.EFF_AREA_07_BG_EFF, eff3d+"effs_0005_000"},
		{EffectID.EFF_AREA_08_BG_EFF, eff3d+"effs_0005_000"},
		{EffectID.EFF_AREA_09_BG_EFF, eff3d+"effs_0002_000"},
		{EffectID.EFF_AREA_10_BG_EFF, eff3d+"effs_0002_000"},
		{EffectID.EFF_AREA_11_BG_EFF, eff3d+"effs_0002_000"},
		{EffectID.EFF_AREA_12_BG_EFF, eff3d+"effs_0002_000"},
		{EffectID.EFF_AREA_13_BG_EFF, eff3d+"effs_0002_000"},
		{EffectID.EFF_AREA_14_BG_EFF, eff3d+"effs_0002_000"},
		{EffectID.EFF_AREA_15_BG_EFF, eff3d+"effs_0002_000"},
		
		{EffectID.EFF_TRAINING_STG_00_BG_EFF, eff3d+"effs_1000_000"},
		{EffectID.EFF_TRAINING_STG_01_BG_EFF, eff3d+"effs_1000_000"},
		{EffectID.EFF_TRAINING_STG_02_BG_EFF, eff3d+"effs_1000_000"},
		{EffectID.EFF_TRAINING_STG_03_BG_EFF, eff3d+"effs_1000_000"},
		{EffectID.EFF_TRAINING_STG_04_BG_EFF, eff3d+"effs_1000_000"},
		
		{EffectID.EFF_OFFENSIVE_STANCE_ZAN, eff3d+"effa_0309_000"},
		{EffectID.EFF_OFFENSIVE_STANCE_TOTSU, eff3d+"effa_0310_000"},
		{EffectID.EFF_OFFENSIVE_STANCE_SAI, eff3d+"effa_0311_000"},
		{EffectID.EFF_ATK_STR_ZAN, eff3d+"effa_0312_000"},
		{EffectID.EFF_ATK_STR_TOTSU, eff3d+"effa_0313_000"},
		{EffectID.EFF_ATK_STR_SAI, eff3d+"effa_0314_000"},
		
		{EffectID.EFF_RATE_ATK, eff3d+"effa_0208_000"},
		
		{EffectID.EFF_ADD_FEVER_PT_ATTENSION, eff3d+"effa_0315_000"},
		{EffectID.EFF_ENABLE_FEVER_ATTENSION, eff3d+"effa_0316_000"},
		{EffectID.EFF_FEVER_FRAME_0, eff3d+"effa_0319_000"},
		{EffectID.EFF_FEVER_FRAME_1, eff3d+"effa_0319_001"},
		{EffectID.EFF_FEVER_FRAME_2, eff3d+"effa_0319_002"},
		{EffectID.EFF_FEVER_FRAME_3, eff3d+"effa_0319_003"},
		{EffectID.EFF_FEVER_CORRECT, eff3d+"effa_0320_000"},
		
		{EffectID.EFF_SKILL_ZAN, eff3d+"effa_0209_000"},
		{EffectID.EFF_SKILL_TOTSU, eff3d+"effa_0210_000"},
		{EffectID.EFF_SKILL_SAI, eff3d+"effa_0211_000"},
		
		{EffectID.EFF_DOT_DMG_FIRE, eff3d+"effa_0113_000"},
		{EffectID.EFF_SKILL_PARALYZE, eff3d+"effa_0212_000"},
		
		{EffectID.EFF_BROKEN_PARTS_INDICATION, eff3d+"effa_0118_000"},
		{EffectID.EFF_BROKEN_PARTS_SPLASH, eff3d+"effa_0119_000"},
		
		{EffectID.EFF_DEAD_INDICATION, eff3d+"effa_0138_000"},
		
		{EffectID.EFF_ATK_ZAN_DECO, eff3d+"effa_0321_000"},
		{EffectID.EFF_ATK_TOTSU_DECO, eff3d+"effa_0322_000"},
		{EffectID.EFF_ATK_SAI_DECO, eff3d+"effa_0323_000"},
		
		{EffectID.EFF_ATK_COMBAT_IN, eff3d+"effa_0327_000"},
		{EffectID.EFF_FEVER_EFFECT_ALL, eff3d+"effa_0329_000"},
		
		{EffectID.EFF_INVALIDATE_DMG, eff3d+"effa_0139_000"},

		{EffectID.EFF_ENEMY_ZAN_SET, eff3d+"effa_0120_000"},
		{EffectID.EFF_ENEMY_TOTSU_SET, eff3d+"effa_0121_000"},
		{EffectID.EFF_ENEMY_SAI_SET, eff3d+"effa_0122_000"},
		{EffectID.EFF_ENEMY_ZAN_SINSTER, eff3d+"effa_0114_000"},
		{EffectID.EFF_ENEMY_TOTSU_SINSTER, eff3d+"effa_0115_000"},
		{EffectID.EFF_ENEMY_SAI_SINSTER, eff3d+"effa_0116_000"},
		{EffectID.EFF_ENEMY_ENFORCE, eff3d+"effa_0111_000"},
		{EffectID.EFF_ENEMY_ROCK_BALL, eff3d+"effa_0123_000"},
		{EffectID.EFF_ENEMY_STRING_BALL, eff3d+"effa_0110_000"},
		{EffectID.EFF_ENEMY_ICE_BALL, eff3d+"effa_0124_000"},
		{EffectID.EFF_ENEMY_SLEEP_BALL, eff3d+"effa_0125_000"},
		{EffectID.EFF_ENEMY_POISON_BALL, eff3d+"effa_0126_000"},
		{EffectID.EFF_ENEMY_FIRE_BALL, eff3d+"effa_0112_000"},
		{EffectID.EFF_ENEMY_SEAL_SKILL_BALL, eff3d+"effa_0127_000"},
		{EffectID.EFF_ENEMY_LIGHTNING_BALL, eff3d+"effa_0128_000"},
		{EffectID.EFF_ENEMY_DEFENSIVE, eff3d+"effa_0137_000"},
		
		{EffectID.EFF_ENEMY_DMG_SKIL_GENERIC, eff3d+"effa_0117_000"},
		{EffectID.EFF_ENEMY_DMG_SPIDER_NET, eff3d+"effa_0110_001"},
		{EffectID.EFF_ENEMY_DMG_FREEZE, eff3d+"effa_0130_000"},
		{EffectID.EFF_ENEMY_DMG_SLEEP, eff3d+"effa_0131_000"},
		{EffectID.EFF_ENEMY_DMG_POISON, eff3d+"effa_0132_000"},
		{EffectID.EFF_ENEMY_DMG_FIRE, eff3d+"effa_0112_001"},
		{EffectID.EFF_ENEMY_DMG_SEAL_SKILL, eff3d+"effa_0133_000"},
		{EffectID.EFF_ENEMY_DMG_BREAK_ARMOR, eff3d+"effa_0134_000"},
		{EffectID.EFF_ENEMY_DMG_FORCE_SHUFFLE,	eff3d+"effa_0129_000"},
		{EffectID.EFF_ENEMY_DMG_LIGHTNING,	eff3d+"effa_0136_000"},
		
		
		{EffectID.EFF_TRAINING_STG_EFFECT_END, eff2d+"effu_0201_000"},
		{EffectID.EFF_MTM_EVOLUTION, eff2d+"effu_0202_000"},
		{EffectID.EFF_MTM_EVOLUTION_LIGHTNING, eff2d+"effu_0203_000"},
		{EffectID.EFF_MTM_CARD_BRILLIANTLY, eff2d+"effu_0206_000"},
		{EffectID.EFF_MTM_STRENGTH_FRAME_BRILLIANTLY, eff2d+"effu_0204_000"},
		{EffectID.EFF_MTM_MATERIAL_LIGHT, eff2d+"effu_0205_000"},
		{EffectID.EFF_MTM_FRAME_BRONZE, eff2d+"effu_0511_000"},
		{EffectID.EFF_MTM_FRAME_SILVER, eff2d+"effu_0503_000"},
		{EffectID.EFF_MTM_FRAME_GOLD, eff2d+"effu_0504_000"},
		{EffectID.EFF_MTM_FRAME_RAINBOW, eff2d+"effu_0505_000"},
		{EffectID.EFF_MTM_FRAME_RAINBOW_SP, eff2d+"effu_0514_000"},
		{EffectID.EFF_MTM_APPEAR_MITAMA_SHORT, eff2d+"effu_0304_001"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_BRONZE_S, eff2d+"effu_0512_000"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_BRONZE_L, eff2d+"effu_0512_001"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_SILVER_S, eff2d+"effu_0500_000"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_SILVER_L, eff2d+"effu_0500_001"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_GOLD_S, eff2d+"effu_0501_000"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_GOLD_L, eff2d+"effu_0501_001"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_S, eff2d+"effu_0502_000"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_L, eff2d+"effu_0502_001"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_SP_S, eff2d+"effu_0513_000"},
		{EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_RAINBOW_SP_L, eff2d+"effu_0513_001"},
		{EffectID.EFF_MTM_COVER_BRONZE, eff2d+"effu_0510_000"},
		{EffectID.EFF_MTM_COVER_SILVER, eff2d+"effu_0506_000"},
		{EffectID.EFF_MTM_COVER_GOLD, eff2d+"effu_0507_000"},
		{EffectID.EFF_MTM_COVER_RAINBOW, eff2d+"effu_0508_000"},
		
		{EffectID.EFF_GTY_FREE_BRILLIANTLY, eff2d+"effu_0300_000"},
		{EffectID.EFF_GTY_FREE_CONCENTRATED_LINEWORK, eff2d+"effu_0301_000"},
		{EffectID.EFF_GTY_CHARGED_BRILLIANTLY, eff2d+"effu_0302_000"},
		{EffectID.EFF_GTY_CHARGED_CONCENTRATED_LINEWORK, eff2d+"effu_0303_000"},
		{EffectID.EFF_GTY_APPEAR_MITAMA, eff2d+"effu_0304_000"},
		{EffectID.EFF_GTY_APPEAR_MITAMA_SHORT, eff2d+"effu_0304_001"},
		{EffectID.EFF_GTY_APPEAR_LAST_MITAMA, eff2d+"effu_0305_000"},
		{EffectID.EFF_GTY_APPEAR_SILVER_SHORT, eff2d+"effu_0500_000"},
		{EffectID.EFF_GTY_APPEAR_SILVER_LONG, eff2d+"effu_0500_001"},
		{EffectID.EFF_GTY_APPEAR_GOLD_SHORT, eff2d+"effu_0501_000"},
		{EffectID.EFF_GTY_APPEAR_GOLD_LONG, eff2d+"effu_0501_001"},
		{EffectID.EFF_GTY_APPEAR_RAINBOW_SHORT, eff2d+"effu_0502_000"},
		{EffectID.EFF_GTY_APPEAR_RAINBOW_LONG, eff2d+"effu_0502_001"},
		{EffectID.EFF_GTY_APPEAR_RAINBOW_SP_SHORT, eff2d+"effu_0513_000"},
		{EffectID.EFF_GTY_APPEAR_RAINBOW_SP_LONG, eff2d+"effu_0513_001"},			
		
		{EffectID.EFF_AREA_APPEAR_NEW_AREA, eff2d+"effu_0101_000"},
		
		{EffectID.EFF_TITLE_CHERRY_BLOSSOM, eff2d+"efft_0000_000"},
		
		{EffectID.EFF_EVENT_ELNEDOR_SEED, eff2d+"effu_0509_000"},
	};
	
	
	/// <summary>
	/// One placed copy; several entries may share an effectID, and the handle is what tells them
	/// apart.
	/// </summary>
	private class EffectObject
	{
		public GameObject effObj;
		public int effectHandle;
		public EffectID effectID;
	}
	
	/// <summary>
	/// One cached prefab; loadObject is null when Resources.Load found no asset, and isStationary
	/// keeps the entry alive across Init.
	/// </summary>
	private class EffectLoadObject
	{
		public EffectID effectID;
		public Object loadObject;
		public bool isStationary;
	}
	
	/// <summary>
	/// Half-open range of EffectID values, from stEffectID inclusive to edEffectID exclusive,
	/// walked with the enum's ++.
	/// </summary>
	private class SceneEffectID
	{
		public EffectID stEffectID;
		public EffectID edEffectID;
		public SceneEffectID (EffectID st, EffectID ed){
			stEffectID = st;
			edEffectID = ed;
		}
	};
	
	/// <summary>
	/// Per-scene load ranges. MAX_SCENE_TYPE is used only by LoadStationaryEffect, for the
	/// always-kept range from EFFECT_ID_START up to but not including EFF_CMN_EFF_END. ST_EVENT and
	/// ST_USER_SETTING share one range. A scene not listed here gets no scene load in
	/// LoadSceneEffect().
	/// </summary>
	Dictionary<SceneType, SceneEffectID> sceneEffectID = new Dictionary<SceneType, SceneEffectID> {
		{SceneType.MAX_SCENE_TYPE, new SceneEffectID(EffectID.EFFECT_ID_START, EffectID.EFF_CMN_EFF_END)},
		
		{SceneType.ST_BATTLE, new SceneEffectID(EffectID.EFF_CMN_EFF_END, EffectID.EFF_BTL_EFF_END)},
		
		{SceneType.ST_MITAMA, new SceneEffectID(EffectID.EFF_TRAINING_STG_EFFECT_END, EffectID.EFF_MTM_EFFECT_END)},

		{SceneType.ST_GACHA, new SceneEffectID(EffectID.EFF_MTM_EFFECT_END, EffectID.EFF_GTY_EFFECT_END)},
		
		{SceneType.ST_AREA, new SceneEffectID(EffectID.EFF_GTY_EFFECT_END, EffectID.EFF_AREA_EFFECT_END)},
		
		{SceneType.ST_START, new SceneEffectID(EffectID.EFF_AREA_EFFECT_END, EffectID.EFF_TITLE_EFFECT_END)},
		{SceneType.ST_EVENT, new SceneEffectID(EffectID.EFF_TITLE_EFFECT_END, EffectID.EFF_EVENT_EFFECT_END)},
		{SceneType.ST_USER_SETTING, new SceneEffectID(EffectID.EFF_TITLE_EFFECT_END, EffectID.EFF_EVENT_EFFECT_END)},
	};
	
	/// <summary>
	/// Flipped once by LoadStationaryEffect; while false, RequestEffect returns 0 without loading
	/// anything.
	/// </summary>
	private bool isEnableRequestEffect = false;
	
	/// <summary>
	/// Cached singleton filled by the Instance accessor.
	/// </summary>
	private static EffectManager _instance = null;

	/// EffectがRequestされた時点でEffectHandleを返す。ParticleEmitterが終わるまで発生していないとみなす。
	/// その間はマネージャーから削除しない、おそらく毎ループごとにチェックすることになるが、Emitterが
	/// 残っているかどうかをチェックして、なかったらDestory
	
	public int RequestEffect(EffectRequestParam param)
	{
		// エフェクトロードが完了するまでRequestEffectをさせない
		if(!isEnableRequestEffect){
			// 0 means "not ready yet"; it is distinct from -1, which means the asset could not be
			// found.
			return 0;
		}
		
		// EffectIDからロードしたエフェクトの検索
		EffectID id = param.effectID;
		// Loads the asset on demand as non-stationary if it is not cached, so a request outside
		// the current scene's range still works but is dropped on the next Init.
		Object o = GetLoadObject(id);
		
		// 指定したIDのエフェクトがなかったとき
		if(o == null){
			string str = string.Format("EffecID::{0}に対応するエフェクトが存在しません!!!",id);
			Debug.LogError(str);
			// Reached when the table lacks the ID or Resources.Load returned null; no handle is
			// used up.
			return -1;
		}
		
		// The handle is incremented before placement is attempted. On int overflow it wraps
		// negative and is reset to 0, e.g. int.MaxValue + 1 becomes int.MinValue and then 0, so 0
		// can then also be a live handle.
		effectHandle++;
		if(effectHandle < 0)
			effectHandle = 0;
		
		// A PutType other than UI or NORMAL instantiates nothing but still returns the new handle.
		switch(param.PutType){
		case EffectRequestParam.TYPE.UI:	// UI系
			if(rootCamera != null){
				Vector3 rootPosition;
				GameObject cameraObject = null;
				Camera eCamera = null;
				// Only these three layers select a camera; any other layer just logs an error, so
				// UI requests need one of them.
				switch(param.layer){
				case EffectRequestParam.LAYER.UI_BG_EFFECT:
					cameraObject = UIManager.Instance.UIBgEffectCamera;
					eCamera = cameraObject.GetComponent<Camera>();
				break;
				
				case EffectRequestParam.LAYER.UI_FG_EFFECT:
					cameraObject = UIManager.Instance.UIFgEffectCamera;
					eCamera = cameraObject.GetComponent<Camera>();
				break;
				
				case EffectRequestParam.LAYER.UI_EFFECT_TOP:
					cameraObject = UIManager.Instance.UITopEffectCamera;
					eCamera = cameraObject.GetComponent<Camera>();
				break;
				default:
					Debug.LogError(string.Format("不正なレイヤータイプです!!::{0}", param.layer));
				break;
				}
				
				// UILayerに設置
				Transform uiRootTransform = cameraObject.transform;
				// param.position is taken as a viewport coordinate of the chosen camera, where
				// (0.5, 0.5) is its centre; only x and y of the result are kept.
				rootPosition = eCamera.ViewportToWorldPoint(param.position);
				// z is set to the camera's world z plus one.
				rootPosition = new Vector3(rootPosition.x, rootPosition.y, uiRootTransform.position.z+1);

				Quaternion rootRotation = param.rotation;
				GameObject o2 = Instantiate(o, rootPosition, rootRotation) as GameObject;
				// Clears only the local reference; the prefab stays in effectLoadObject for later
				// requests.
				o = null;
				
				// Parenting to the camera object makes the effect follow it; every child then
				// takes the camera object's layer so the whole hierarchy shares it.
				o2.transform.parent = uiRootTransform;
				Transform[] children = o2.GetComponentsInChildren<Transform>();
				foreach(Transform c in children){
					c.gameObject.layer = cameraObject.layer;
				}
				
				EffectObject eo = new EffectObject();
				eo.effObj = o2;
				eo.effectHandle = effectHandle;
				eo.effectID = param.effectID;
				effectObject.Add(eo);
			}
		break;
		
		case EffectRequestParam.TYPE.NORMAL:	// それ以外の通常エフェクト
				// Any layer other than FG_EFFECT, including the UI layers, renders on the
				// background effect layer.
				UILayer renderLayer;
				if (param.layer == EffectRequestParam.LAYER.FG_EFFECT) {
					renderLayer = UILayer.LAYER_FG_EFFECT; 
				} else {
					renderLayer = UILayer.LAYER_BG_EFFECT; 
				}

				GameObject eo3 = Instantiate(o) as GameObject;
				o = null;
				
				GameObject eLayer = CameraManager.Instance.Get3DPanelLayer(renderLayer);
				if(eLayer != null){
					Transform p = eLayer.transform;
					
					// With a parent object, the copy is attached to it at half scale and render
					// queues are left alone. Otherwise it goes under the panel layer, and every
					// particle renderer's material gets that layer's render queue.
					if(param.parentObject != null){
						eo3.transform.parent = param.parentObject.transform;
						eo3.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					}else{
						eo3.transform.parent = p;
						
						int queue = CameraManager.Instance.GetRenderQueue(renderLayer);
						
						ParticleSystem[] parts = eo3.GetComponentsInChildren<ParticleSystem>();
						foreach(ParticleSystem renderer in parts){
							// Reading .material in Unity gives the renderer its own material
							// instance, so the shared prefab material is not changed.
							renderer.gameObject.renderer.material.renderQueue = queue;
						}
					}

					// Position and rotation are local to whichever parent was chosen above.
					eo3.transform.localPosition = param.position;
					eo3.transform.localRotation = param.rotation;
					
					EffectObject eo = new EffectObject();
					
					eo.effObj = eo3;
					eo.effectHandle = effectHandle;
					eo.effectID = param.effectID;
					effectObject.Add(eo);
				}
		break;
		default:
		break;
		}
		
		// The same handle is stored in the new EffectObject, so the caller can pass it to
		// IsPlayingEffect, GetEffectObject or RemoveEffectObject.
		return effectHandle;
	}
	
	/// <returns>エフェクトマネージャーのインスタンス</returns>

	/// 最初から作成しておく、いなかったらゲームオブジェクトを探して設置・
	
	public static EffectManager Instance{
		// Lookup order: an EffectManager already in the scene, then a prefab at Resources
		// "prefab/script/EffectManager", then a fresh GameObject with the component added. Only a
		// newly created manager is moved under "Managers", but InitImpl runs in every case where
		// _instance was null.
		get {
			if( _instance == null ) {
				_instance = (EffectManager)FindObjectOfType( typeof(EffectManager) );
				if( _instance == null ) {
					var instanceName = "prefab/script/" + typeof(EffectManager).ToString();
					Object prefab = Resources.Load(instanceName);
					var instance = (prefab != null) ? Instantiate(prefab) as GameObject : null;
					if( instance != null ) {
						_instance = instance.GetComponent<EffectManager>();
					}
					if( _instance == null ) {
						instance = new GameObject ( typeof(EffectManager).ToString() ) ;
						_instance = instance.AddComponent<EffectManager>();
					}
					
					var obj = GameObject.Find("Managers");	// ManagersオブジェクトはMainSceneInitializerがシーンロードするとInit
					
					if(obj == null){
						obj = new GameObject("Managers");
					}
					
					// Keeping the "Managers" root across scene loads keeps the manager parented
					// under it alive too.
					DontDestroyOnLoad(obj);
					
					_instance.transform.parent = obj.transform;
				}
				// This sets up the root camera and loads the stationary effects, which enables
				// RequestEffect.
				_instance.InitImpl();
			}
			
			return _instance;
		}
	}
	
	/// <summary>
	/// Returns the Camera component of the object set by SetupEffectRootCamera; it depends on
	/// InitImpl having run.
	/// </summary>
	public Camera EffectCamera{
		get {
			Camera c = rootCamera.GetComponent<Camera>();
			return c;
		}
	}
	
	/// <summary>
	/// 指定エフェクトのハンドルのEffectが存在しているか
	/// </summary>
	
	public bool IsPlayingEffect(int handle){
		// An effect counts as playing until Update sees all its particle systems finished and
		// removes the entry, or until it is removed explicitly.
		bool ret = false;
		
		foreach(EffectObject eo in effectObject){
			if(eo.effectHandle == handle){
				ret = true;
			}
		}
		
		return ret;
	}
	
	public GameObject GetEffectObject(int handle){
		// The scan does not stop early, so the last match wins; handles only repeat after the wrap
		// to 0.
		GameObject ret = null;
		
		foreach(EffectObject eo in effectObject){
			if(eo.effectHandle == handle){
				ret = eo.effObj;
			}
		}
		
		return ret;
	}
	
	public void RemoveEffectObject(int handle){
		// Backward iteration keeps indices valid after RemoveAt; Unity's Destroy takes effect at
		// the end of the frame.
		for(int i = effectObject.Count - 1; i >= 0; i--){
			EffectObject eo = effectObject[i];
			if(eo.effectHandle == handle){
				effectObject.RemoveAt(i);
				Destroy(eo.effObj);
			}
		}
	}

	/// <summary>
	/// Removes every live copy of the given ID, not just one.
	/// </summary>
	public void RemoveEffectObject(EffectID effectID){
		for(int i = effectObject.Count - 1; i >= 0; i--){
			EffectObject eo = effectObject[i];
			if(eo.effectID == effectID){
				effectObject.RemoveAt(i);
				Destroy(eo.effObj);
			}
		}
	}
	
	/// <summary>
	/// シーンが変わるときはこれを呼ぶ、
	/// </summary>
	
	public void Init(){
		// The order matters: live instances are destroyed first, so ResetEffectHandle sees an
		// empty list and sets effectHandle to 1. Cached non-stationary prefabs are then dropped
		// before the current scene's range is loaded again.
		DestroySceneEffectObject();
		ResetEffectHandle();
		
		// 使われていないオブジェクトの削除
		DestroyUnusedObject();
		
		// ロードしてなかったらロードする
		LoadSceneEffect();
	}
	
	public void LoadRequestStationaryEffect(){
	}
	
	public void RequestLoadSceneEffectResource(){
		SceneType scene = SceneManager.Instance.NowScene;
		RequestLoadSceneEffectResource(scene);
	}
	
	private void RequestLoadSceneEffectResource(SceneType nowScene){
	}
	
	public void RequestLoadEffectResource(EffectID effID){
	}
	
	/// <summary>
	/// 起動時に一番最初に呼ばれる
	/// </summary>
	
	public void LoadStationaryEffect(){
		// Runs once; it loads the MAX_SCENE_TYPE range as stationary so it survives every later
		// Init.
		if(!isEnableRequestEffect){
			LoadSceneEffect(SceneType.MAX_SCENE_TYPE, true);
			isEnableRequestEffect = true;
		}
	}
	
	/// <summary>
	/// ハンドルリセット
	/// </summary>
	
	private void ResetEffectHandle(){
		// Example: with live handles 3 and 7, effectHandle becomes 8 and the next request gets 9,
		// avoiding live handles; with no live instances it becomes 1.
		int maxHandle = -1;
		for(int i = 0; i < effectObject.Count; i++){
			EffectObject eo = effectObject[i];
			if(maxHandle < eo.effectHandle)
				maxHandle = eo.effectHandle;
		}
		effectHandle = Mathf.Max(maxHandle, 0);
		effectHandle++;
	}
	
	/// <summary>
	/// アクティブなエフェクトを破棄、シーン切り替え時および使い終わったエフェクトを外すとき
	/// </summary>
	
	private void DestroySceneEffectObject(){
		// Clears all live instances, including looping ones that Update would keep.
		for(int i = effectObject.Count - 1; i >= 0; i--){
			EffectObject eo = effectObject[i];
			effectObject.RemoveAt(i);
			Destroy(eo.effObj);
		}
	}
	
	private void InitImpl()
	{
		// エフェクトを出すためのカメラを設定
		SetupEffectRootCamera();
		
		// 常駐物の読み込み
		LoadStationaryEffect();
	}
	
	private void SetupEffectRootCamera(){
		// RootはUILayer.TOP_EFFECTに配置
		rootCamera = UIManager.Instance.UITopEffectCamera;
		
		// シーンが切り替わっても消えないようにする
		DontDestroyOnLoad (rootCamera );
	}
	
	/// <summary>
	/// 指定したシーンのエフェクトを読み込む
	/// 既に読み込んでいるリソースはそのまま
	/// </summary>

	private void LoadSceneEffect(){
		// Loads as non-stationary, so DestroyUnusedObject drops this range on the next Init.
		SceneType scene = SceneManager.Instance.NowScene;
		// 登録済の場合読み込む
		if(sceneEffectID.ContainsKey(scene)) LoadSceneEffect(scene, false);
	}
	
	private void LoadSceneEffect(SceneType scene, bool isStationary){
		// Indexes without a check; the only callers pass MAX_SCENE_TYPE or a scene already tested
		// with ContainsKey.
		SceneEffectID seid = sceneEffectID[scene];
		// For ST_BATTLE this loads from EFF_CMN_EFF_END up to but not including EFF_BTL_EFF_END.
		// Any ID in the range that has no entry in effectTypeName logs a warning.
		for(EffectID eid = seid.stEffectID; eid < seid.edEffectID; eid++){
			CheckAndLoadObject(eid, isStationary);
		}
	}
	
	private Object CheckLoadObject(EffectID id){
		// Returns the first matching entry's object; null means either not cached or cached as
		// null.
		Object o = null;
		foreach(EffectLoadObject eo in effectLoadObject){
			if(eo.effectID == id){
				o = eo.loadObject;
				break;
			}
		}
		
		return o;
	}
	
	/// <summary>
	/// ロードオブジェクトを取得する
	/// ロードされていなかったらロードする
	/// </summary>

	private Object GetLoadObject(EffectID id){
		return CheckAndLoadObject(id, false);
	}
	
	/// <summary>
	/// ロードチェック
	/// </summary>

	private Object CheckAndLoadObject(EffectID id, bool isStationary){
		// isStationary applies only when the asset is loaded here; an entry already cached keeps
		// its original flag.
		Object o = CheckLoadObject(id);	// データを持っているか調べる
		
		if(o == null){	// データが登録されていないとき
			if(effectTypeName.ContainsKey(id)){ // 登録されているとき
				string objName = effPrefabPath+effectTypeName[id];
				
				// Resources.Load returns null when no asset exists at the path; the entry is still
				// added with a null loadObject.
				o = Resources.Load(objName);
				
				EffectLoadObject elo = new EffectLoadObject();
				elo.loadObject = o;
				elo.effectID = id;
				elo.isStationary = isStationary;
				effectLoadObject.Add(elo);
			}else{	// 見つからなかったとき
				Debug.LogWarning(string.Format("Effect ID :: {0} is not found", id));
			}
		}
		
		return o;
	}
	
	private void DestroyUnusedObject(){
		// Drops non-stationary entries; Resources.UnloadUnusedAssets can then free prefabs that
		// nothing references any more, which Init makes likely by destroying live instances just
		// before this runs.
		for(int i = effectLoadObject.Count - 1; i >= 0; i--){
			EffectLoadObject eo = effectLoadObject[i];
			if(!eo.isStationary){
				effectLoadObject.RemoveAt(i);
				eo.loadObject = null;
			}
		}
		
		Resources.UnloadUnusedAssets();
	}
	
	private void Update(){
		// Runs every frame. A copy is kept while any child ParticleSystem is alive or set to loop,
		// so looping effects stay until RemoveEffectObject or Init. An entry whose GameObject is
		// already gone, or that has no ParticleSystem, is removed on the next pass.
		for(int i = effectObject.Count - 1; i >= 0; i--){
			bool isAlive = false;
			if(effectObject[i].effObj != null){
				ParticleSystem[] s = effectObject[i].effObj.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem o in s){
					// && binds tighter than ||, so this reads as (o != null && IsAlive) || (o !=
					// null && loop).
					if(o != null && o.IsAlive() || o != null && o.loop){
						isAlive = true;
					}
				}
			}
			
			if(!isAlive){
				GameObject obj = effectObject[i].effObj;
				effectObject.RemoveAt(i);
				Destroy(obj);
			}
		}
	}
}
