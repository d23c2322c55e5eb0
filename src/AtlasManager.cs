/*
 * Loads, caches and frees the game's NGUI atlases and fonts. Each one comes either from Resources
 * or, through ResourceManager, from an already loaded asset bundle, and is registered in
 * atlasTypeList under a type and an id. Callers reach the component through Instance, whose first
 * access runs InitImpl to create the persistent AtlasesRoot parent and bind resourceMgr. Every
 * getter and registration relies on that setup. Getters first ask GetSameTypeAtlas for a cached
 * entry and instantiate only on a miss, and AddManagedAtlas gives each non-font atlas an
 * additive-colored twin. PrepareChangeScene drops non-stationary entries between scenes and
 * reserves the next scene's bundle atlas, while Update fires callbacks for async requests once
 * ResourceManager reports them loaded. The Create methods instead pack loose textures into one
 * runtime atlas that the caller owns.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasManager : MonoBehaviour {
	/// <summary>
	/// Number of mitama still atlas slots. Slot 0 uses the base AT_MTM_STILL path and slots 1 to 3
	/// append the index, so slot 2 resolves to the base path followed by "2".
	/// </summary>
	public const int MaxMitamaStillAtlasNum = 4;

	private static AtlasManager _instance = null;

	/// <summary>
	/// Prefab path per scene, read by GetAtlas and RequestNextSceneAtlas. Both index this table
	/// directly, so a scene that passes IsValidScene or appears in atlasLocal must also have a key
	/// here, or the Dictionary indexer throws KeyNotFoundException. Several scenes share one path,
	/// for example battle and training battle.
	/// </summary>
	private Dictionary<SceneType, string> atlasName = new Dictionary<SceneType, string>() {
		{ SceneType.ST_BATTLE, "atlas/battle/BattleAtlas" },
		{ SceneType.ST_RESULT, "bundle/atlas/result/ResultAtlas" },
		{ SceneType.ST_START, "atlas/opening/OpeningAtlas" },
		{ SceneType.ST_USER_SETTING, "bundle/atlas/user_setting/UserSettingAtlas" },
		{ SceneType.ST_AREA, "bundle/atlas/job_select/JobSelectAtlas" },
		{ SceneType.ST_EVENT, "bundle/atlas/common/CommonAtlas" },
		{ SceneType.ST_MITAMA, "atlas/mitama/MitamaAtlas" },
		{ SceneType.ST_GACHA, "bundle/atlas/gacha/GachaAtlas" },
		{ SceneType.ST_SHOP, "atlas/shop/ShopAtlas" },
		{ SceneType.ST_OTHER_MENU, "atlas/etc/EtcAtlas" },
		{ SceneType.ST_ATTENTION, "atlas/opening/OpeningAtlas" },
		{ SceneType.ST_PROLOGUE, "bundle/atlas/prologue/PrologueAtlas" },
		{ SceneType.ST_TRAINING_BATTLE, "atlas/battle/BattleAtlas" },
		{ SceneType.ST_RECEPTION, "bundle/atlas/training/reception/ReceptionAtlas" },
		{ SceneType.ST_TRAINING_RESULT, "bundle/atlas/result/ResultAtlas" },
	};
	/// <summary>
	/// Chooses the loader per scene: true means Resources.Load in GetAtlas, false means the asset
	/// bundle path through resourceMgr. Only false scenes are reserved ahead in PrepareChangeScene.
	/// In this table every path under "bundle/" is false and every other path is true.
	/// </summary>
	private Dictionary<SceneType, bool> atlasLocal = new Dictionary<SceneType, bool>() {
		{ SceneType.ST_BATTLE, true },
		{ SceneType.ST_RESULT, false },
		{ SceneType.ST_START, true },
		{ SceneType.ST_USER_SETTING, false },
		{ SceneType.ST_AREA, false },
		{ SceneType.ST_EVENT, false },
		{ SceneType.ST_MITAMA, true },
		{ SceneType.ST_GACHA, false },
		{ SceneType.ST_SHOP, true },
		{ SceneType.ST_OTHER_MENU, true },
		{ SceneType.ST_ATTENTION, true },
		{ SceneType.ST_PROLOGUE, false },
		{ SceneType.ST_TRAINING_BATTLE, true },
		{ SceneType.ST_RECEPTION, false },
		{ SceneType.ST_TRAINING_RESULT, false },
	};
	/// <summary>
	/// Paths for atlas types with one fixed asset. Types whose path depends on an id, such as
	/// AT_BOSS or AT_EVENT, build it through the util classes instead. GetAtlasResourceName
	/// tolerates a missing key, but the other direct lookups here would throw.
	/// </summary>
	private Dictionary<AtlasType.Type, string> atlasResourceName = new Dictionary<AtlasType.Type, string>() { 
		{ AtlasType.Type.AT_COMMON, "bundle/atlas/common/CommonAtlas" }, 
		{ AtlasType.Type.AT_COMMON_MIN,		"common/CommonMin" }, 
		{ AtlasType.Type.AT_COMMON_UC, "common/CommonUncompAtlas" },
		{ AtlasType.Type.AT_FONT_MIN,	"common/Font/FontMin" },
		{ AtlasType.Type.AT_FONT_NUM,	"common/Font/NumFont" },
		{ AtlasType.Type.AT_FONT,		"bundle/font/MainFont" }, 
		{ AtlasType.Type.AT_MITAMA_EFF,		"atlas/mitama_effect/MitamaEffect" },
		{ AtlasType.Type.AT_MTM_STILL, "bundle/atlas/MitamaStill/MitamaStillAtlas" },  
		{ AtlasType.Type.AT_BANNER,			"bundle/atlas/banner/BannerAtlas" }, 
		{ AtlasType.Type.AT_LOGIN,			"bundle/atlas/login/LoginAtlas" },
		{ AtlasType.Type.AT_BATTLE_EFFECT,	"atlas/battle_effect/BattleEffectAtlas" },
		{ AtlasType.Type.AT_COMPE_HISTORY, "bundle/atlas/training/reception/CompetitionHistory" },
		{ AtlasType.Type.AT_GRAPH,	"atlas/etc/GraphAtlas" },
	};

	/// <summary>
	/// Pending async requests, appended by RequestResourceLoadAsync and removed by Update once the
	/// key is loaded.
	/// </summary>
	private List<ResourceLoadCallback> resourceLoadCallbackList = new List<ResourceLoadCallback>();

	/// <summary>
	/// Persistent parent for every registered atlas and its additive twin. It is created in
	/// InitImpl, so AddManagedAtlas fails if that has not run.
	/// </summary>
	private GameObject atlases;

	/// <summary>
	/// Bundle-loaded common atlas and main font. They are lazily created by GetCommonAtlas and
	/// GetFont and registered as stationary.
	/// </summary>
	private UIAtlas commonAtlas = null;
	private UIFont uiFont = null;

	/// <summary>
	/// Resources-loaded atlases and fonts, filled only by LoadCommonMinResource. Their getters
	/// return null until that call.
	/// </summary>
	private UIAtlas commonMinAtals = null;
	private UIAtlas commonUCAtals = null;
	private UIFont uiMinFont = null;
	private UIFont uiNumFont = null;

	/// <summary>
	/// One slot per mitama still atlas. Null means the array has never been built or has been
	/// cleared by an unload or reload, and the next mitama getter rebuilds it.
	/// </summary>
	private UIAtlas[] mitama_S_StillAtlas = null;

	/// <summary>
	/// Set once in InitImpl; every bundle lookup and unload goes through it.
	/// </summary>
	private ResourceManager resourceMgr;
	/// <summary>
	/// Registry of managed atlases. Lookups match on (atlasType, atlasID), and removal paths decide
	/// by type and the isStationary flag.
	/// </summary>
	private List<AtlasType> atlasTypeList = new List<AtlasType>();

	// アセットバンドル最新化に伴い再度リロードする必要がある時に使用する
	private bool isNeedReloadAtlas = false;


	public AtlasManager() {
	}

	// アセットバンドルのプレファブリソース名を返す
	public string GetAtlasResourceName(AtlasType.Type type) {
		string name = string.Empty;
		// Types without a fixed path, such as AT_SCENE, yield an empty string instead of throwing.
		if (atlasResourceName.ContainsKey(type)) {
			name = atlasResourceName[type];
		}
		return name;
	}

	//============================================.
	// シングルトンアクセス.
	//============================================.
	public static AtlasManager Instance {
		get {
			// The lookup runs only while the cache is empty, so the search, prefab load and
			// InitImpl happen on the first access after _instance becomes null.
			if( _instance == null ) {
				// シーン上のインスタンスを検索してみる.
				_instance = FindObjectOfType(typeof(AtlasManager)) as AtlasManager;
				// An instance found in the scene skips this block, so it keeps its own parent and
				// is not passed to DontDestroyOnLoad here.
				if( _instance == null ) {
					// 無かったので、プレファブ生成を試みる.
					string resPath = "prefab/script/" + typeof(AtlasManager).ToString();
					Object prefab = Resources.Load(resPath);
					// A missing prefab yields null here instead of an exception, which lets the
					// code fall through to building the component from script.
					GameObject asset = (prefab != null) ? (GameObject)GameObject.Instantiate( prefab ) : null;
					if(asset != null) {
						_instance = asset.GetComponent<AtlasManager>();
					}
					// プレファブ生成も失敗したので、スクリプトから生成.
					if(_instance == null) {
						// 空のゲームオブジェクトを生成、コンポーネントを追加し、アタッチする.
						// ゲームオブジェクト名の設定.
						GameObject asset2 = new GameObject(typeof(AtlasManager).ToString());
						// Last resort: a bare GameObject named after the class, carrying only this
						// component.
						_instance = asset2.AddComponent<AtlasManager>();
					}
					
					// 親ゲームオブジェクト取得.
					GameObject parent = GameObject.Find("Managers");
					// 親を探して、無かったら作る.
					if(parent == null) {
						// Managerの親が無ければ作る.
						parent = new GameObject("Managers");
					}
					// DontDestroyOnLoad acts on root objects, so it is applied to the shared
					// "Managers" parent, and the manager survives scene loads as its child.
					DontDestroyOnLoad(parent);
					// 親子付け.
					_instance.transform.parent = parent.transform;
				}
				// どのタイミングでもいいので、1回必ずインスタンスを取得する.
				_instance.InitImpl();
			}
			// Later accesses return the cached component without running InitImpl again.
			return _instance;
		}
	}

	//============================================.
	// Public methods.
	//============================================.
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init() {

	}

	/// <summary>
	/// Only LoadCommonMinResource fills this field; nothing here loads it on demand.
	/// </summary>
	public UIAtlas GetCommonMinAtlas() {
		return  commonMinAtals;
	}

	public UIAtlas GetCommonUncompAtlas() {
		return commonUCAtals;
	}


	/// <summary>
	/// Null until LoadCommonMinResource has run.
	/// </summary>
	public UIFont GetFontMin()
	{
		return uiMinFont;
	}

	/// <summary>
	/// NumFont
	/// </summary>
	/// <returns></returns>
	public UIFont GetNumFont()
	{
		// Null until LoadCommonMinResource has run.
		return uiNumFont;
	}



	/// <summary>
	/// Loads four Resources prefabs synchronously. Each block runs only while its field is null, so
	/// repeated calls reload nothing. All four are registered as stationary with id 0, so
	/// PrepareChangeScene and DeleteAtlas never remove them.
	/// </summary>
	public void LoadCommonMinResource() {
		// common min
		if( commonMinAtals == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_COMMON_MIN];

			Object obj = Resources.Load(path, typeof(GameObject));
			// The as-cast gives null for a non-GameObject, which sends the block to the error log
			// branch.
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			
			if( go != null ) {
				commonMinAtals = go.GetComponent<UIAtlas>();
				// Kept across scene loads; AddManagedAtlas then moves it under AtlasesRoot, which
				// is itself persistent.
				DontDestroyOnLoad(commonMinAtals);

				obj= null;
				// Once the local reference is dropped, the unused-asset sweep can release the
				// source prefab while the instantiated copy stays alive.
				Resources.UnloadUnusedAssets();

				// Registered with its Resources path as assetName, and AddManagedAtlas also builds
				// its additive twin.
				AddManagedAtlas( commonMinAtals, AtlasType.Type.AT_COMMON_MIN, 0, true, path );
			}
			else {
				Debug.LogError( "Could not find atlas.." );
			}
		}
		
		// common uncompressed.
		if( commonUCAtals == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_COMMON_UC];
			
			Object obj = Resources.Load(path, typeof(GameObject));
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			
			if( go != null ) {
				commonUCAtals = go.GetComponent<UIAtlas>();
				DontDestroyOnLoad(commonUCAtals);
				
				obj= null;
				Resources.UnloadUnusedAssets();

				// Same pattern as the minimum atlas: persistent, stationary, id 0.
				AddManagedAtlas( commonUCAtals, AtlasType.Type.AT_COMMON_UC, 0, true, path );
			}
			else {
				Debug.LogError( "Could not find atlas.." );
			}
		}
		
		// minimum font
		if( uiMinFont == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_FONT_MIN];
			
			Object obj = Resources.Load(path, typeof(GameObject));
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			
			if( go != null ) {
				uiMinFont = go.GetComponent<UIFont>();
				DontDestroyOnLoad(uiMinFont);
				
				obj= null;
				Resources.UnloadUnusedAssets();

				// Font types skip the additive twin in AddManagedAtlas because the component is a
				// UIFont, not a UIAtlas.
				AddManagedAtlas( uiMinFont, AtlasType.Type.AT_FONT_MIN, 0, true, path );
			}
			else {
				Debug.LogError( "Could not find atlas.." );
			}
		}

		// num font
		if( uiNumFont == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_FONT_NUM];
			
			Object obj = Resources.Load(path, typeof(GameObject));
			GameObject go = GameObject.Instantiate(obj) as GameObject;
			
			if( go != null ) {
				uiNumFont = go.GetComponent<UIFont>();
				DontDestroyOnLoad(uiMinFont);
				
				obj= null;
				Resources.UnloadUnusedAssets();

				// Registered as AT_FONT_NUM, which also skips additive atlas creation.
				AddManagedAtlas( uiNumFont, AtlasType.Type.AT_FONT_NUM, 0, true, path );
			}
			else {
				Debug.LogError( "Could not find atlas.." );
			}
		}
	}

	/// <summary>
	/// Is need reload atlas.
	/// </summary>
	public bool IsNeedReloadAtlas {
		get {
			return isNeedReloadAtlas;
		}
		set {
			// Setting true makes the next PrepareChangeScene purge and re-request even when the
			// scene type did not change; PrepareChangeScene clears it again.
			isNeedReloadAtlas = value;
		}
	}

	//	遷移前に行いたい処理.
	/// <summary>
	/// Prepares the change scene.
	/// </summary>
	public void PrepareChangeScene() {
		// NowScene is treated as the destination: its bundle atlas is the one reserved at the end,
		// so this has to run after SceneManager has switched NowScene.
		SceneType currentSceneType = SceneManager.Instance.NowScene;
		SceneType prevScene = SceneManager.Instance.PrevScene;

		// 同じScene系統の場合はResourceのロードも消去も行わない.
		if( currentSceneType == prevScene && !isNeedReloadAtlas ) {
			return;
		}

		// The flag is consumed here, so one request forces exactly one purge.
		isNeedReloadAtlas = false;
		// 削除処理.
		for (int i = atlasTypeList.Count - 1; i >= 0; i--) {
			// Walking backwards lets RemoveAt(i) shrink the list without shifting entries that are
			// still to be visited. Stationary entries, such as the common, font and mitama still
			// atlases, stay.
			AtlasType currentAtlas = atlasTypeList [i];
			
			if (!currentAtlas.isStationary) {
				atlasTypeList.RemoveAt (i);
				
				// The entry is already out of the registry before its bundle asset is released and
				// its objects destroyed.
				resourceMgr.UnloadAssets (currentAtlas.assetName, false);
				
				DestroyAtlasObject (currentAtlas);
			}
		}
		
		// Unity's sweep and then ResourceManager's own sweep run after every non-stationary atlas
		// is gone, so the freed textures can be reclaimed.
		Resources.UnloadUnusedAssets ();
		resourceMgr.UnloadUnusedAssets (false);

		// 永続的にインスタンスを保持するAtlasは再ロードしない
		if( atlasLocal.ContainsKey(currentSceneType) && !atlasLocal[currentSceneType] ) {
			// Only bundle scenes are reserved ahead; local ones load synchronously in GetAtlas.
			// Switching to ST_GACHA reserves "bundle/atlas/gacha/GachaAtlas", switching to ST_SHOP
			// reserves nothing, and a scene missing from atlasLocal also reserves nothing.
			RequestNextSceneAtlas( currentSceneType );
		}
	}

	/// <summary>
	/// Deletes the atlas.
	/// </summary>
	/// <param name="type">Type.</param>
	public void DeleteAtlas( AtlasType.Type type )
	{
		// Removes every non-stationary entry of the given type whatever its id, so for example all
		// boss atlases go in one call. Stationary entries of that type stay.
		for( int i = atlasTypeList.Count - 1; i >= 0; i-- ) {
			AtlasType currentAtlas = atlasTypeList[i];
			if(type != currentAtlas.atlasType) {
				continue;
			}
			if( !currentAtlas.isStationary ) {
				atlasTypeList.RemoveAt( i );
				DestroyAtlasObject( currentAtlas );
				resourceMgr.UnloadAssets (currentAtlas.assetName, false);
			}
		}
		// The sweep runs even when no entry matched.
		Resources.UnloadUnusedAssets();
	}

	//	共通Atlasの取得.
	/// <summary>
	/// 共通Atlasの取得.
	/// </summary>
	/// <returns>The common atlas.</returns>
	public UIAtlas GetCommonAtlas() {
		// Lazy: it needs the bundle reserved by LoadReqCommonResource to have finished. Until then
		// it returns null, and because the field stays null the next call tries again.
		if( commonAtlas == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_COMMON];

			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);

			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				commonAtlas = go.GetComponent<UIAtlas>();
				// Persistent and stationary, so it outlives scene changes; ReloadReqCommonResource
				// is the path that replaces it.
				DontDestroyOnLoad( commonAtlas );

				AddManagedAtlas( commonAtlas, AtlasType.Type.AT_COMMON, 0, true, path );
			}
		}
		return commonAtlas;
	}

	/// <summary>
	/// チュートリアルのAtlasの取得.
	/// </summary>
	/// <returns>The tutorial atlas.</returns>
	public UIAtlas GetTutorialAtlas(int stillID) {
		// Cached under (AT_TUTORIAL, stillID) and loaded from Resources, so no assetName is
		// stored. It is non-stationary, so the next scene change destroys it.
		string path = EventUtil.GetTutorialAtlasName( stillID );
		UIAtlas atlas = GetSameTypeAtlas (AtlasType.Type.AT_TUTORIAL, stillID) as UIAtlas;
		
		if( atlas == null ) {
			Object asset = Resources.Load(path, typeof(GameObject));
			GameObject go = GameObject.Instantiate(asset) as GameObject;
			
			if( go != null ) {
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_TUTORIAL, stillID, false );

				// Dropping the reference lets the sweep release the source prefab.
				asset = null;
				Resources.UnloadUnusedAssets();
			}
			else {
				Debug.LogError( "Could not find atlas.." );
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the training battle atlas.
	/// </summary>
	/// <returns>The training battle atlas.</returns>
	/// <param name="trainingID">Training ID.</param>
	public UIAtlas GetTrainingBattleAtlas( int trainingID )
	{
		// The bundle key is the directory path followed by the atlas name, and the same string is
		// stored as assetName for unloading.
		string path = BattleUtil.GetTrainingBattleAtlasPath( trainingID );
		string atlasName = BattleUtil.GetTrainingBattleAtlasName( trainingID );
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_TRAINING_BATTLE, trainingID) as UIAtlas;
		
		string modeName = path + atlasName;

		if( atlas == null ) {
			
			// Returns null while the bundle for this trainingID is not loaded yet; nothing is
			// cached then, so a later call retries.
			Object asset = resourceMgr.GetLoadedContentsObject(modeName, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_TRAINING_BATTLE, trainingID, false, modeName );
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the mitama still atlas names.
	/// </summary>
	/// <returns>The mitama still atlas names.</returns>
	public string[] GetMitamaStillAtlasNames() {
		// With four slots the result is base, base+"1", base+"2", base+"3". GetMitamaStillAtlas
		// and ReloadReqMitama_S_StillAtlas rely on this same order.
		string[] names = new string[MaxMitamaStillAtlasNum];

		for(int i=0; i<MaxMitamaStillAtlasNum; i++) {
			names [i] = (i == 0) ? atlasResourceName [AtlasType.Type.AT_MTM_STILL] : atlasResourceName [AtlasType.Type.AT_MTM_STILL] + i.ToString();
		}

		return names;
	}

	/// <summary>
	/// Gets the mitama still atlas.
	/// </summary>
	/// <returns>The mitama still atlas.</returns>
	public UIAtlas GetMitamaStillAtlas(int type)
	{
		// type is a slot index from 0 to MaxMitamaStillAtlasNum-1; other values throw
		// IndexOutOfRangeException on the array.
		int id = type;

		if( mitama_S_StillAtlas == null ) {
			// GetMitamaStillAtlases allocates the array before calling back into this method for
			// every slot, so the recursion stops one level down: the inner calls see a non-null
			// array and fill all slots.
			GetMitamaStillAtlases();
		}

		// The slot is refreshed from the registry on every call, so it mirrors atlasTypeList. If
		// the entry is gone, the slot becomes null and the block below loads it again.
		mitama_S_StillAtlas[type] = GetSameTypeAtlas( AtlasType.Type.AT_MTM_STILL, id ) as UIAtlas;
		
		if( mitama_S_StillAtlas[type] == null ) {
			string path = (id == 0) ? atlasResourceName [AtlasType.Type.AT_MTM_STILL] : atlasResourceName [AtlasType.Type.AT_MTM_STILL] + id.ToString();

			// Null while this slot's bundle has not finished loading; the slot then stays null and
			// is retried on the next call.
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);

			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;

				mitama_S_StillAtlas[type] = go.GetComponent<UIAtlas>();
				DontDestroyOnLoad( mitama_S_StillAtlas[type] );

				// Stationary, so scene changes keep it; only UnloadMitama_S_StillAtlas removes
				// these entries.
				AddManagedAtlas( mitama_S_StillAtlas[type], AtlasType.Type.AT_MTM_STILL, id, true, path );
			}
		}
		return mitama_S_StillAtlas[type];
	}

	/// <summary>
	/// Gets the mitama still atlases.
	/// </summary>
	/// <returns>The mitama still atlases.</returns>
	public UIAtlas[] GetMitamaStillAtlases()
	{
		if (mitama_S_StillAtlas == null)
		{
			// Allocated before the loop so the per-slot calls do not recurse back here. Slots
			// whose bundles are not ready stay null, and this method will not rebuild them because
			// the array is no longer null.
			mitama_S_StillAtlas = new UIAtlas[MaxMitamaStillAtlasNum];

			for(int i = 0; i < MaxMitamaStillAtlasNum; i++)
			{
				GetMitamaStillAtlas(i);
			}
		}
		
		return mitama_S_StillAtlas;
	}


	/// <summary>
	/// Gets the mitama still atlas that holds the given sprite.
	/// </summary>
	/// <returns>The mitama still atlas.</returns>
	public UIAtlas GetMitama_S_StillAtlas( string stillName )
	{
		// Searches slots from 0 upward and returns the first atlas that holds a sprite of that
		// name, or null when none does or no slot is loaded.
		UIAtlas atlas = null;

		if( mitama_S_StillAtlas == null ) {
			GetMitamaStillAtlases();
		}

		if( mitama_S_StillAtlas != null ) {
			foreach( UIAtlas currentAtlas in mitama_S_StillAtlas ) {
				if( currentAtlas != null && currentAtlas.GetSprite( stillName ) != null ) {
					atlas = currentAtlas;
					break;
				}
			}
		}

		return atlas;
	}

	/// <summary>
	/// Unloads the mitama_ S_ still atlas.
	/// </summary>
	public void UnloadMitama_S_StillAtlas()
	{
		// まとめてAtlasを削除する
		for(int i = atlasTypeList.Count - 1; i >= 0; i--)
		{
			AtlasType currentAtlas = atlasTypeList[i];
			// Unlike DeleteAtlas this also removes stationary entries, because every AT_MTM_STILL
			// entry is registered as stationary.
			if(currentAtlas.atlasType != AtlasType.Type.AT_MTM_STILL)
			{
				continue;
			}

			atlasTypeList.RemoveAt(i);

			DestroyAtlasObject(currentAtlas);
			resourceMgr.UnloadAssets(currentAtlas.assetName, true);
		}
		
		// Clearing the array makes the next mitama getter rebuild all slots.
		mitama_S_StillAtlas = null;
		Resources.UnloadUnusedAssets();
	}
	

	/// <summary>
	/// Gets the competition history banner atlas.
	/// </summary>
	/// <returns>The competition history banner atlas.</returns>
	public UIAtlas GetCompetitionHistoryAtlas()
	{
		// The id is fixed at 0, so at most one competition history atlas is cached.
		int id = 0;
		UIAtlas atlas = GetSameTypeAtlas(AtlasType.Type.AT_COMPE_HISTORY, id) as UIAtlas;
		
		if( atlas == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_COMPE_HISTORY];

			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);

			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;

				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_COMPE_HISTORY, id, false, path );
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the competition banner atlas.
	/// </summary>
	/// <returns>The competition banner atlas.</returns>
	/// <param name="competitionID">Competition ID.</param>
	public UIAtlas GetCompetitionBannerAtlas( int competitionID )
	{
		int id = 0;
		// The cache key ignores competitionID: whatever banner is registered under id 0 is
		// returned. A different competition's banner loads only after that entry is removed, by a
		// scene change or DeleteAtlas(AT_COMPE_BANNER).
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_COMPE_BANNER, id ) as UIAtlas;
		
		if( atlas == null ) {
			string path = TrainingUtil.GetCompetitionBannerAtlasName( competitionID );
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;

				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_COMPE_BANNER, id, false, path );
			}
		}
		return atlas;
	}


	/// <summary>
	/// Gets the atlas.
	/// </summary>
	/// <param name="type">Type.</param>
	public UIAtlas GetAtlas( SceneType type ) {
		UIAtlas atlas = null;
		// Invalid scenes return null without touching either table. Valid ones are cached under
		// (AT_SCENE, (int)type), so each scene type has at most one atlas.
		if (SceneManager.IsValidScene(type)) {
			atlas = GetSameTypeAtlas (AtlasType.Type.AT_SCENE, (int)type) as UIAtlas;
			if (atlas == null) {
				// resourcesから読み込む場合
				if (atlasLocal [type]) {
					// Local branch: a synchronous Resources load, registered without assetName
					// because there is no bundle to release.
					Debug.Log (string.Format ("Resource load local :: {0}", type.ToString ()));
					Object asset = Resources.Load (atlasName [type], typeof(GameObject));
					GameObject go = GameObject.Instantiate (asset) as GameObject;
					
					if (go != null) {
						atlas = go.GetComponent<UIAtlas> ();
						// 使用後即破棄.
						AddManagedAtlas (atlas, AtlasType.Type.AT_SCENE, (int)type, false);

						asset = null;
						Resources.UnloadUnusedAssets();
					}
				} else {
					// Bundle branch: this yields null until the reservation made by
					// PrepareChangeScene (or another request) has finished loading.
					Debug.Log (string.Format ("Resource load assetBundle :: {0}", type.ToString ()));
					// アセットバンドルから読み込む場合
					Object asset = resourceMgr.GetLoadedContentsObject(atlasName[type], false, ResourceManager.E_TYPE.PREFAB);

					if (asset != null) {
						GameObject go = GameObject.Instantiate(asset) as GameObject;

						atlas = go.GetComponent<UIAtlas> ();
						// 使用後即破棄.
						AddManagedAtlas (atlas, AtlasType.Type.AT_SCENE, (int)type, false, atlasName [type]);
					}
				}
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the login atlas.
	/// </summary>
	/// <returns>The login atlas.</returns>
	public UIAtlas GetLoginAtlas() {
		int id = 0;
		// Fixed id 0, so only one login atlas is ever cached.
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_LOGIN, id ) as UIAtlas;
		
		if( atlas == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_LOGIN];

			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);

			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_LOGIN, id, false, path );
			}
		}
		return atlas;
	}
	
	/// <summary>
	/// Requests the resource load async.
	/// </summary>
	/// <param name="resoureName">Resoure name.</param>
	/// <param name="func">Func.</param>
	public void RequestResourceLoadAsync( string resoureName, ResourceType type = ResourceType.ATLAS, FinishResourceLoadCallback func = null ) {
		// Each call adds a callback entry, so IsRequestLoadEmpty stays false until Update sees the
		// key loaded. Duplicate names make duplicate entries, and each one fires its own callback.
		ResourceLoadCallback resourceLoadCallback = new ResourceLoadCallback ();
		resourceLoadCallback.callbackFunc = func;
		resourceLoadCallback.resourceLoadKey = resoureName;
		resourceLoadCallback.resourceType = type;
		
		resourceLoadCallbackList.Add (resourceLoadCallback);

		// ATLAS is loaded as a prefab; any other ResourceType is loaded as a texture.
		ResourceManager.E_TYPE resourceType = (type == ResourceType.ATLAS) ? ResourceManager.E_TYPE.PREFAB : ResourceManager.E_TYPE.TEXTURE;

		// The second argument is false here and true in RequestResourceLoadSync, which is the only
		// difference between the two reservations.
		resourceMgr.ReserveLoad( resoureName, false, resourceType );
	}

	///<summary>
	///アセットバンドルの同期ロード要求.
	///</summary>
	public void RequestResourceLoadSync( string resoureName )
	{
		// No callback entry is recorded, so this request neither fires a callback nor affects
		// IsRequestLoadEmpty.
		resourceMgr.ReserveLoad(resoureName, true, ResourceManager.E_TYPE.PREFAB );
	}

	
	/// <summary>
	/// Gets the battle effect atlas.
	/// </summary>
	/// <returns>The battle effect atlas.</returns>
	public UIAtlas GetBattleEffectAtlas()
	{
		int id = 0;
		// Fixed id 0; loaded from Resources, so no bundle needs to be ready.
		UIAtlas atlas = GetSameTypeAtlas(AtlasType.Type.AT_BATTLE_EFFECT, id) as UIAtlas;
		
		if( atlas == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_BATTLE_EFFECT];
			
			Object asset = Resources.Load(path, typeof(GameObject));
			GameObject go = GameObject.Instantiate(asset) as GameObject;
			
			if( go != null ) {
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_BATTLE_EFFECT, id, false);

				asset = null;
				Resources.UnloadUnusedAssets();
			}
			else {
				Debug.LogError( "Could not find atlas.." );
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the territory BG atlas.
	/// </summary>
	/// <returns>The territory BG atlas.</returns>
	/// <param name="territoryID">Territory I.</param>
	public UIAtlas GetTerritoryBGAtlas( int territoryID ) {
		int id = 0;
		// The cache key ignores territoryID: the first territory background registered under id 0
		// is returned until that entry is removed.
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_TERRITORY_BG, id ) as UIAtlas;

		if( atlas == null ) {
			string path = JobSelectUtil.GetTerritoryBgAtlasName( territoryID );

			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;

				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_TERRITORY_BG, id, false, path );
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the trainingBG atlas.
	/// </summary>
	/// <returns>The trainingBG atlas.</returns>
	public UIAtlas GetTrainingBGAtlas()
	{
		int id = 0;
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_TRAINING_BG, id ) as UIAtlas;
		
		if( atlas == null ) {
			// This path is hard-coded rather than in atlasResourceName, so GetAtlasResourceName
			// cannot return it.
			string path = "bundle/atlas/training/bg/TrainingBGAtlas";
			
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_TRAINING_BG, id, false, path );
			}
		}
		return atlas;
	}


	/// <summary>
	/// グラフ用UIAtlas を取得する。
	/// </summary>
	/// <returns></returns>
	public UIAtlas GetGraphAtlas()
	{
		int id = 0;
		UIAtlas atlas = GetSameTypeAtlas(AtlasType.Type.AT_GRAPH, id) as UIAtlas;
		
		if( atlas == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_GRAPH];
			
			// Although listed in atlasResourceName, this atlas comes from Resources, not from a
			// bundle.
			Object asset = Resources.Load(path, typeof(GameObject));
			GameObject go = GameObject.Instantiate(asset) as GameObject;
			
			if( go != null ) {
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_GRAPH, id, false);
				
				asset = null;
				Resources.UnloadUnusedAssets();
			}
			else {
				Debug.LogError( "Could not find atlas..." );
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the font.
	/// </summary>
	/// <returns>The font.</returns>
	public UIFont GetFont() {
		if( uiFont == null ) {
			// Requires the bundle from LoadReqCommonResource; until it is loaded this returns null
			// and retries on later calls.
			Object asset = resourceMgr.GetLoadedContentsObject(atlasResourceName[AtlasType.Type.AT_FONT], false, ResourceManager.E_TYPE.PREFAB);

			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				uiFont = go.GetComponent<UIFont>();
				// Stationary with no assetName, and as AT_FONT it gets no additive twin.
				AddManagedAtlas(uiFont, AtlasType.Type.AT_FONT, 0, true);
			}
		}
		return uiFont;
	}

	//============================================.
	// Private methods.
	//============================================.
	/// <summary>
	/// Reques the resource load async.
	/// </summary>
	/// <param name="key">Key.</param>
	private void RequestResourceLoadAsync( AtlasType.Type key ) {
		// Unmapped types are ignored silently; mapped ones queue a callback entry with the default
		// ATLAS type and no callback.
		if( atlasResourceName.ContainsKey( key ) ) {
			RequestResourceLoadAsync( atlasResourceName[key] );
		}
	}

	/// <summary>
	/// アセットバンドルの新規ロード要求.
	/// </summary>
	/// <param name="key">ロードする元情報</param>
	private void RequestResourceLoadSync( AtlasType.Type key ) {
		// Unmapped types are ignored silently.
		if( atlasResourceName.ContainsKey( key ) ) {
			RequestResourceLoadSync( atlasResourceName[key] );
		}
	}

	/// <summary>
	/// Gets the boss atlas.
	/// </summary>
	/// <returns>The boss atlas.</returns>
	public BossAtlas GetBossAtlas( UnitBase unit, UIAtlas atlas ) {
		BossAtlas boss = null;
		// Only wraps an atlas the caller already holds; nothing is cached or registered here.
		if( atlas != null ) {
			boss = new BossAtlas();
			boss.Init( unit, atlas );
		}
		else {
			// A null atlas formats as an empty string, so the log reads "atlas ::  is null".
			Debug.LogError( string.Format( "atlas :: {0} is null", atlas ) );
			boss = null;
		}
		return boss;
	}

	/// <summary>
	/// ボスのAtlasを取得.
	/// </summary>
	/// <returns>The boss atlas.</returns>
	/// <param name="unit">Unit.</param>
	public BossAtlas GetBossAtlas( UnitBase unit )
	{
		// Cached by unit.stillID. A new BossAtlas wrapper is built on every call, and only the
		// UIAtlas underneath is shared.
		int id = unit.stillID;
		BossAtlas bossAtlas = null;
		string path = BattleUtil.GetBossAtlasPathName(unit);

		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_BOSS, id ) as UIAtlas;
		if( atlas != null ) {
			bossAtlas = new BossAtlas();
			bossAtlas.Init(unit, atlas);
		}
		else {
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				
				bossAtlas = new BossAtlas();
				bossAtlas.Init(unit, atlas);
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_BOSS, id, false, path );
			}
		}
		return bossAtlas;
	}
	
	/// <summary>
	/// Gets the mitama effect atlas.
	/// </summary>
	/// <returns>The mitama effect atlas.</returns>
	public UIAtlas GetMitamaEffectAtlas()
	{
		int id = 0;
		// Fixed id 0; loaded synchronously from Resources.
		UIAtlas atlas = GetSameTypeAtlas(AtlasType.Type.AT_MITAMA_EFF, id) as UIAtlas;
		
		if( atlas == null ) {
			string path = atlasResourceName[AtlasType.Type.AT_MITAMA_EFF];
			
			Object asset = Resources.Load(path, typeof(GameObject));
			GameObject go = GameObject.Instantiate(asset) as GameObject;
			
			if( go != null ) {
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_MITAMA_EFF, id, false);

				asset = null;
				Resources.UnloadUnusedAssets();
			}
			else {
				Debug.LogError( "Could not find atlas.." );
			}
		}
		return atlas;
	}

	/// <summary>
	/// Gets the stage atlas.
	/// </summary>
	/// <returns>The stage atlas.</returns>
	/// <param name="areaID">Area I.</param>
	/// <param name="stageID">Stage I.</param>
	public UnitAtlas GetStageAtlas( int areaID, int stageID )
	{
		// Always returns a UnitAtlas; its uiAtlas is null when the stage bundle is not loaded. The
		// cache key is stageID alone, so equal stage ids in different areas share one entry.
		UnitAtlas atlas = new UnitAtlas();
		string spriteName = BattleUtil.GetBattleStageName( areaID, stageID );
		atlas.stillSpriteName = spriteName;
		
		string path = BattleUtil.GetBattleStageAtlasPathName( areaID, stageID );
		UIAtlas stageAtlas = GetSameTypeAtlas( AtlasType.Type.AT_STAGE, stageID ) as UIAtlas;
		
		if( stageAtlas == null ) {
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;				
				stageAtlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( stageAtlas, AtlasType.Type.AT_STAGE, stageID, false, path );
			}
		}

		atlas.uiAtlas = stageAtlas;
		
		return atlas;
	}

	/// <summary>
	/// Gets the event chara atlas.
	/// </summary>
	/// <returns>The event chara atlas.</returns>
	public UIAtlas GetEventCharaAtlas( int still_id )
	{
		// Cached per still_id under AT_EVENT.
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_EVENT, still_id ) as UIAtlas;
		
		if( atlas == null ) 
		{
			
			string path = EventUtil.GetEventCharaStillName(still_id);
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_EVENT, still_id, false, path );
			}
		}

		return atlas;
	}

	/// <summary>
	/// Gets the job client atlas.
	/// </summary>
	/// <returns>The job client atlas.</returns>
	/// <param name="chara_id">Chara I.</param>
	public UIAtlas GetJobClientAtlas( int chara_id ){
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_JOB_CLIENT, chara_id ) as UIAtlas;
		
		if( atlas == null ) 
		{
			// Uses the same path helper as GetEventCharaAtlas but registers under AT_JOB_CLIENT,
			// so one id can hold two separate instances, one under each type.
			string path = EventUtil.GetEventCharaStillName( chara_id );
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_JOB_CLIENT, chara_id, false, path );
			}
		}
		
		return atlas;
	}

	/// <summary>
	/// Gets the event bg atlas.
	/// </summary>
	/// <returns>The event bg atlas.</returns>
	/// <param name="bg_id">Bg I.</param>
	public UIAtlas GetEventBgAtlas( int bg_id ) {
		// Cached per bg_id; returns null while the bundle is not loaded.
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_EVENT_BG, bg_id ) as UIAtlas;
		
		if( atlas == null ) 
		{
			string path = EventUtil.GetEventBgAtlasName( bg_id );
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_EVENT_BG, bg_id, false, path );
			}
		}
		
		return atlas;
	}

	/// <summary>
	/// Gets the event mini still atlas.
	/// </summary>
	/// <returns>The event mini still atlas.</returns>
	/// <param name="still_id">Still I.</param>
	public UIAtlas GetEventMiniStillAtlas( int still_id ) {
		// Cached per still_id; returns null while the bundle is not loaded.
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_EVENT_MINI_STILL, still_id ) as UIAtlas;
		
		if( atlas == null ) 
		{
			string path = EventUtil.GetEventMiniStillAtlasName( still_id );
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_EVENT_MINI_STILL, still_id, false, path );
			}
		}
		
		return atlas;
	}


	/// <summary>
	/// ゲーム初めに立ち上げ画像を表示するAtlas
	/// </summary>
	/// <returns>The banner atlas.</returns>
	public UIAtlas GetBannerAtlas() {
		int id = 0;
		// Fixed id 0 with the bundle path from atlasResourceName; non-stationary, so it is dropped
		// at the next scene change.
		UIAtlas atlas = GetSameTypeAtlas( AtlasType.Type.AT_BANNER, id ) as UIAtlas;
		if( atlas == null ) {
			string path = atlasResourceName [AtlasType.Type.AT_BANNER];
			Object asset = resourceMgr.GetLoadedContentsObject(path, false, ResourceManager.E_TYPE.PREFAB);
			
			if( asset != null ) {
				GameObject go = GameObject.Instantiate(asset) as GameObject;
				
				atlas = go.GetComponent<UIAtlas>();
				// 使用後即破棄.
				AddManagedAtlas( atlas, AtlasType.Type.AT_BANNER, id, false, path );
			}
		}

		return atlas;
	}

	/// <summary>
	/// Gets the additive atlas.
	/// </summary>
	/// <returns>The additive atlas.</returns>
	/// <param name="atlas">Atlas.</param>
	public UIAtlas GetAdditiveAtlas(UIAtlas atlas) {
		UIAtlas additiveAtlas = null;

		// Linear scan for the registry entry that holds this atlas. Unregistered atlases, such as
		// runtime ones from CreateAtlasRuntime, and font entries give null.
		for( int i = 0; i < atlasTypeList.Count; i++ ) {
			if( atlasTypeList[i].atlasType != AtlasType.Type.AT_FONT && atlasTypeList[i].uiAtlas == atlas ) {
				additiveAtlas = atlasTypeList[i].additiveAtlas;
				break;
			}
		}

		return additiveAtlas;
	}

	/// <summary>
	/// 汎用的なAtlasの作成.
	/// </summary>
	/// <param name="texNames">Tex names.</param>
	public UIAtlas CreateEnemyAtlas(string[] texNames) {
		// The caller's names are copied and two particle textures are appended, so two names
		// become four textures. The result is not registered, so the caller owns it and must
		// destroy it.
		List<string> names = new List<string>();
		foreach(string texName in texNames) {
			names.Add(texName);
		}

		// 攻撃演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_03");

		// ヒット演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_05");

		UIAtlas atlas = CreateAtlasRuntime("EnemyAtlas", names.ToArray());
		
		return atlas;
	}
	/// <summary>
	/// Creates the enemy atlas.
	/// </summary>
	/// <returns>The enemy atlas.</returns>
	/// <param name="ids">Identifiers.</param>
	public UIAtlas CreateEnemyAtlas(int[] ids) {
		List<string> names = new List<string>();
		
		// Each id adds a still texture and a turn texture before the particles, so ids {5, 7} give
		// 4 + 2 = 6 textures.
		string path = "bundle/texture/enemy/";
		foreach(int id in ids) {
			string name1 = path + "enm/" + BattleUtil.GetEnemyStillName( id );
			names.Add(name1);
			
			string name2 = path + "enm_s/" + BattleUtil.GetEnemyTurnName( id );
			names.Add(name2);
		}

		// 攻撃演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_03");
		
		// ヒット演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_05");
		
		UIAtlas atlas = CreateAtlasRuntime("EnemyAtlas", names.ToArray());
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the mitama card atlas.
	/// </summary>
	/// <returns>The mitama card atlas.</returns>
	/// <param name="ids">identifiers.</param>
	public UIAtlas CreateMitamaCardAtlas(int[] ids) {
		List<string> names = new List<string>();
		
		// One card texture per id and no particles, so the atlas holds exactly ids.Length sprites
		// minus any textures that are not loaded.
		string path = MitamaUtil.GetMitamaCard_Path();
		foreach(int id in ids) {
			string name1 = path + MitamaUtil.GetMitamaCardFileName( id );
			names.Add(name1);
		}
		
		UIAtlas atlas = CreateAtlasRuntime ("MitamaCardAtlas", names.ToArray ());
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the mitama card small atlas.
	/// </summary>
	/// <returns>The mitama card small atlas.</returns>
	/// <param name="texNames">Tex names.</param>
	public UIAtlas CreateMitamaCardSmallAtlas(string[] texNames) {
		// Packs the given names as they are, without adding particles.
		UIAtlas atlas = CreateAtlasRuntime ("MitamaCardSmallAtlas", texNames);
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the mitama card small atlas.
	/// </summary>
	/// <returns>The mitama card small atlas.</returns>
	/// <param name="ids">identifiers.</param>
	public UIAtlas CreateMitamaCardSmallAtlas(int[] ids) {
		List<string> names = new List<string>();
		
		// Same as CreateMitamaCardAtlas but with the small-card path and file names.
		string path = MitamaUtil.GetMitamaCard_S_Path();
		foreach(int id in ids) {
			string name1 = path + MitamaUtil.GetMitamaCard_S_FileName( id );
			names.Add(name1);
		}
		
		UIAtlas atlas = CreateAtlasRuntime ("MitamaCardSmallAtlas", names.ToArray ());
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the mitama atlas.
	/// </summary>
	/// <returns>The mitama atlas.</returns>
	/// <param name="texNames">Tex names.</param>
	public UIAtlas CreateMitamaAtlas(string[] texNames) {
		UIAtlas atlas = CreateAtlasRuntime ("MitamaSAtlas", texNames);
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the mitama atlas.
	/// </summary>
	/// <returns>The mitama atlas.</returns>
	/// <param name="ids">identifiers.</param>
	public UIAtlas CreateMitamaAtlas(int[] ids) {
		List<string> names = new List<string>();
		
		string path = "bundle/texture/card/mtm_s/";
		foreach(int id in ids) {
			// An id of 0 is skipped and adds no texture.
			if(id == 0) {
				continue;
			}

			string name1 = path + MitamaUtil.GetMitama_S_FileName( id );
			names.Add(name1);
		}
		
		UIAtlas atlas = CreateAtlasRuntime ("MitamaSAtlas", names.ToArray ());
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the battle mitama atlas.
	/// </summary>
	/// <returns>The battle mitama atlas.</returns>
	/// <param name="texNames">Tex names.</param>
	public UIAtlas CreateBattleMitamaAtlas(string[] texNames) {
		UIAtlas atlas = CreateAtlasRuntime ("BattleMitamaAtlas", texNames);
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the battle mitama atlas.
	/// </summary>
	/// <returns>The battle mitama atlas.</returns>
	/// <param name="ids">identifiers.</param>
	public UIAtlas CreateBattleMitamaAtlas(int[] ids) {
		List<string> names = new List<string>();
		
		// Three textures per id plus six particles, so two ids give 12 textures.
		string path = "bundle/texture/card/";
		foreach(int id in ids) {
			string name1 = path + "mtm_s/" + MitamaUtil.GetMitama_S_FileName( id );
			names.Add(name1);
			
			string name2 = path + "mtm_cutin/" + MitamaUtil.GetMitama_Cutin_FileName( id );
			names.Add(name2);
			
			string name3 = path + "mtm_hissatu/" + MitamaUtil.GetMitamaHissatsuFileName( id );
			names.Add(name3);
		}
		
		// 攻撃演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_00");
		names.Add("bundle/texture/circle/com_prt_circle_01");
		names.Add("bundle/texture/circle/com_prt_circle_02");
		names.Add("bundle/texture/circle/com_prt_circle_03");
		names.Add("bundle/texture/circle/com_prt_circle_04");
		// ヒット演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_05");
		
		UIAtlas atlas = CreateAtlasRuntime ("BattleMitamaAtlas", names.ToArray ());
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the battle mitama face atlas.
	/// </summary>
	/// <returns>The battle mitama face atlas.</returns>
	/// <param name="texNames">Tex names.</param>
	public UIAtlas CreateBattleMitamaFaceAtlas(string[] texNames) {
		UIAtlas atlas = CreateAtlasRuntime ("BattleMitamaFaceAtlas", texNames);
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the battle mitama face atlas.
	/// </summary>
	/// <returns>The battle mitama face atlas.</returns>
	/// <param name="ids">identifiers.</param>
	public UIAtlas CreateBattleMitamaFaceAtlas(int[] ids) {
		List<string> names = new List<string>();
		
		// One texture per id plus the same six particles, so three ids give 9 textures.
		string path = "bundle/texture/card/";
		foreach(int id in ids) {
			string name1 = path + "mtm_s/" + MitamaUtil.GetMitama_S_FileName(id);
			names.Add(name1);
		}
		
		// 攻撃演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_00");
		names.Add("bundle/texture/circle/com_prt_circle_01");
		names.Add("bundle/texture/circle/com_prt_circle_02");
		names.Add("bundle/texture/circle/com_prt_circle_03");
		names.Add("bundle/texture/circle/com_prt_circle_04");
		// ヒット演出用のパーティクル を追加.
		names.Add("bundle/texture/circle/com_prt_circle_05");
		
		UIAtlas atlas = CreateAtlasRuntime ("BattleMitamaFaceAtlas", names.ToArray ());
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the boss still atlas.
	/// </summary>
	/// <returns>The boss still atlas.</returns>
	/// <param name="texNames">Tex names.</param>
	public UIAtlas CreateBossStillAtlas(string[] texNames) {
		UIAtlas atlas = CreateAtlasRuntime ("BossStillAtlas", texNames);
		
		return atlas;
	}
	
	/// <summary>
	/// Creates the boss still atlas.
	/// </summary>
	/// <returns>The boss still atlas.</returns>
	/// <param name="ids">identifiers.</param>
	public UIAtlas CreateBossStillAtlas(int[] ids) {
		List<string> names = new List<string>();
		
		string path = "bundle/texture/job_select/boss/";
		foreach(int id in ids) {
			// The id is zero-padded to four digits: 12 becomes "qst_cha_boss_0012". Ids of five or
			// more digits print in full.
			string name1 = path + "qst_cha_boss_"+string.Format("{0:0000}", id);
			names.Add(name1);
		}
		
		UIAtlas atlas = CreateAtlasRuntime ("BossStillAtlas", names.ToArray ());
		
		return atlas;
	}
	
	public void DeleteAtlas( UIAtlas atlas ) {
	}

	/// <summary>
	/// Clears the resource load list.
	/// </summary>
	public void ClearResourceLoadList() {
		// Drops the pending callbacks only; the reservations stay in ResourceManager, and the
		// dropped callbacks never fire.
		resourceLoadCallbackList.Clear ();
	}

	/// <summary>
	/// Determines whether this instance is request load empty.
	/// </summary>
	/// <returns><c>true</c> if this instance is request load empty; otherwise, <c>false</c>.</returns>
	public bool IsRequestLoadEmpty() {
		// True when no async request made through RequestResourceLoadAsync is still waiting.
		return	resourceLoadCallbackList.Count == 0;
	}

	/// <summary>
	/// Requests loading of the common atlas and font.
	/// </summary>
	public void LoadReqCommonResource() {
		// Both reservations are made while static load mode is on, and the mode is set back to
		// false afterwards.
		resourceMgr.SetLoadModeStatic(true);

		RequestResourceLoadAsync(AtlasType.Type.AT_COMMON);
		RequestResourceLoadAsync(AtlasType.Type.AT_FONT);

		resourceMgr.SetLoadModeStatic(false);
	}
	
	/// <summary>
	/// Reloads the reque common atlas.
	/// </summary>
	public void ReloadReqCommonResource() {
		// The fields are cleared so that GetCommonAtlas and GetFont instantiate again once the new
		// bundles are loaded.
		if( commonAtlas != null ) {
			Destroy( commonAtlas.gameObject );
		}
		commonAtlas = null;

		if( uiFont != null ) {
			Destroy( uiFont.gameObject );
		}
		uiFont = null;

		// The bundle assets are released before they are requested again.
		resourceMgr.UnloadAssets(atlasResourceName[AtlasType.Type.AT_COMMON], true);
		resourceMgr.UnloadAssets(atlasResourceName[AtlasType.Type.AT_FONT], true);

		resourceMgr.SetLoadModeStatic(true);

		RequestResourceLoadAsync(AtlasType.Type.AT_COMMON);
		RequestResourceLoadAsync(AtlasType.Type.AT_FONT);

		resourceMgr.SetLoadModeStatic(false);
	}

	/// <summary>
	/// Reloads the reque mitama still atlas.
	/// </summary>
	public void ReloadReqMitama_S_StillAtlas() {
		// Destroys every instantiated slot and clears the array, so the next mitama getter
		// rebuilds from the fresh bundles.
		if( mitama_S_StillAtlas != null ) {
			for(int i=0; i<mitama_S_StillAtlas.Length; i++) {
				if( mitama_S_StillAtlas[i] != null ) {
					Destroy( mitama_S_StillAtlas[i].gameObject );
				}
			}
		}
		mitama_S_StillAtlas = null;

		// The same name order as the slots, so names[i] is slot i.
		string[] names = GetMitamaStillAtlasNames();
		for(int i=0; i<MaxMitamaStillAtlasNum; i++) {
			resourceMgr.UnloadAssets( names[i], true );
		}


		resourceMgr.SetLoadModeStatic(true);
		// Each name gets its own callback entry, so IsRequestLoadEmpty stays false until all four
		// have loaded.
		for(int i=0; i<MaxMitamaStillAtlasNum; i++) {
			RequestResourceLoadAsync(names[i]);
		}

		resourceMgr.SetLoadModeStatic(false);
	}

	/// <summary>
	/// アトラスを管理リストに登録する。
	/// </summary>
	/// <param name="uiAtlas">UIアトラス</param>
	/// <param name="type">UIアトラス種別</param>
	/// <param name="id">UIアトラスID</param>
	/// <param name="isStationary">定置済みか？ true → 定置済み</param>
	/// <param name="name">アセット名称</param>
	private void AddManagedAtlas( MonoBehaviour uiAtlas, AtlasType.Type type, int id, bool isStationary, string _name = "" ) {
		// For non-font types the component must be a UIAtlas; the cast below throws
		// InvalidCastException otherwise. The AdditiveAtlas component on the original receives the
		// twin through Init.
		AtlasType atlasType = new AtlasType();
		atlasType.uiAtlas = uiAtlas;
		atlasType.atlasType = type;
		atlasType.assetName = _name;

		// UIFont以外はアドディティブ用のアトラスを生成する
		if( type != AtlasType.Type.AT_FONT 
		   && type != AtlasType.Type.AT_FONT_MIN
		   && type != AtlasType.Type.AT_FONT_NUM) {
			atlasType.additiveAtlas = CreateAdditiveAtlas((UIAtlas)uiAtlas);

			AdditiveAtlas additive = uiAtlas.gameObject.AddComponent<AdditiveAtlas>();
			additive.Init(atlasType.additiveAtlas);
		}

		atlasType.atlasID = id;
		atlasType.isStationary = isStationary;
		// A new entry is added even when the same (type, id) already exists; GetSameTypeAtlas then
		// returns the older one.
		atlasTypeList.Add (atlasType);

		// Moving the atlas under the persistent AtlasesRoot keeps it across scenes until its entry
		// is destroyed.
		uiAtlas.transform.parent = atlases.transform;

		// The twin is parented the same way, and DestroyAtlasObject destroys it together with its
		// source.
		if( atlasType.additiveAtlas != null ) {
			atlasType.additiveAtlas.transform.parent = atlases.transform;
		}
	}

	/// <summary>
	/// アドディティブカラー用のアトラスを生成する
	/// </summary>
	/// <returns>アドディティブ用のアトラス</returns>
	/// <param name="uiAtlas">元のアトラス</param>
	private UIAtlas CreateAdditiveAtlas(UIAtlas uiAtlas) {
		// The twin shares the source's main texture and sprite list but draws through the additive
		// shader. Its material and object names are the source name plus a suffix.
		Shader shader = Shader.Find("Custom/CustomAdditiveColored");
		string addMatName = uiAtlas.name + "_AdditiveColored.mat";
		Material addMat = new Material( shader );
		addMat.name = addMatName;
		addMat.mainTexture = uiAtlas.spriteMaterial.mainTexture;

		// アドディティブ用のアトラスを作成
		string addName = uiAtlas.name + "_Additive";
		GameObject addAtlasObj = new GameObject(addName);
		UIAtlas addAtlas = addAtlasObj.AddComponent<UIAtlas>();
		addAtlas.spriteMaterial = addMat;
		addAtlas.spriteList = uiAtlas.spriteList;

		return addAtlas;
	}

	/// <summary>
	/// ランタイムのアトラスを作成する。
	/// </summary>
	/// <returns>ランタイム用アトラス</returns>
	/// <param name="aName">アトラス名称</param>
	/// <param name="textureNames">テクスチャ名一覧</param>
	private UIAtlas CreateAtlasRuntime(string aName, string[] textureNames) {
		// The atlas is created but not registered, so GetSameTypeAtlas, GetAdditiveAtlas and the
		// scene purge never see it.
		Shader shader = Shader.Find("Unlit/Transparent Colored");
		string matName = aName + ".mat";
		Material mat = new Material( shader );
		mat.name = matName;
		
		GameObject go = new GameObject(aName);
		UIAtlas atlas = go.AddComponent<UIAtlas>();
		atlas.spriteMaterial = mat;

		List<Texture2D> textures = GetTextureList (textureNames);
		// If none of the textures is loaded, the atlas keeps its material with no texture and no
		// sprites.
		if(textures.Count > 0) {
			UpdateAtlas(atlas, textures);
		}

		go = null;

		return atlas;
	}

	/// <summary>
	/// アトラスを更新する。
	/// </summary>
	/// <param name="uiAtlas">Ui atlas.</param>
	/// <param name="textures">Textures.</param>
	private void UpdateAtlas(UIAtlas uiAtlas, List<Texture2D> textures) {

		if(textures.Count > 0) {
			// A 1x1 placeholder; PackTextures resizes it and writes the packed pixels into it.
			Texture2D tex = new Texture2D(1, 1, TextureFormat.DXT5, false);
			tex.name = uiAtlas.gameObject.name +"_PackTexture";
			List<UISpriteData> spriteList = PackTexture(tex, textures);

			uiAtlas.spriteMaterial.mainTexture = tex;
			uiAtlas.spriteList = spriteList;

			// Sprites are sorted by name after packing; PackTexture built them in input order.
			uiAtlas.SortAlphabetically();

			GameObject goUIAtlas = uiAtlas.gameObject;
			// Attaches CustomAtlas to the atlas object and hands it the packed texture.
			CustomAtlas customAtlas = goUIAtlas.AddComponent<CustomAtlas>();
			customAtlas.SetTex2D(uiAtlas, tex);
		}
	}

	/// <summary>
	/// アトラスオブジェクトを削除する。
	/// </summary>
	/// <param name="type">AtlasTypeDetail.</param>
	private void DestroyAtlasObject(AtlasType type) {
		// Destroy is deferred to the end of the frame, so type.uiAtlas.gameObject can still be
		// read after Destroy(type.uiAtlas) below.
		UIAtlas additiveAtlas = type.additiveAtlas;
		if( additiveAtlas != null ) {
			Destroy( additiveAtlas.gameObject );
		}

		UIAtlas uiAtlas = (UIAtlas)type.uiAtlas;
		if( uiAtlas != null ) {
			// The material reference is cleared before the component is destroyed.
			uiAtlas.spriteMaterial = null;
		}

		if (type.uiAtlas != null) {
			Destroy(type.uiAtlas);
			Destroy(type.uiAtlas.gameObject);
		}
		// Clears the entry's reference; callers have already removed the entry from atlasTypeList.
		type.uiAtlas = null;
		type = null;
	}

	/// <summary>
	/// テクスチャをまとめて、UISpriteDataのリストを返す。
	/// </summary>
	/// <returns>UISpriteDataのリスト.</returns>
	/// <param name="tex">Tex.</param>
	/// <param name="textures">Textures.</param>
	private List<UISpriteData> PackTexture(Texture2D tex, List<Texture2D> textures) {
		List<UISpriteData> spriteList = new List<UISpriteData>();
		
		if(textures.Count > 0) {
			Rect[] rect;
			// 最大テクスチャサイズは2048を指定する。
			int textureSize = 2048;
			// One-pixel gap between packed textures, inside a maximum size of 2048.
			int padding = 1;

			// packerに登録したテクスチャの数だけUISpriteDataを作成
			rect = tex.PackTextures(textures.ToArray(), padding, textureSize, false);

			// Logs the packed texture's final size after PackTextures has resized it.
			Debug.Log(string.Format("Runtime Create Texture {0} size w :: {1}, h :: {2}", tex.name, tex.width, tex.height));

			// rectの座標はピクセル単位ではなく0.0～1.0に正規化されている。PackTexutureの後にPixelに変換する。
			for(int i=0; i<textures.Count; i++) {
				UISpriteData spriteData = new UISpriteData();
				
				// PackTextures returns one normalized rect per input, in input order, and
				// NGUIMath.ConvertToPixels scales it with a flipped y. In a 1024x512 texture, the
				// rect (0.5, 0, 0.25, 0.5) becomes x 512, y 256, w 256, h 256.
				Rect rectSprite = NGUIMath.ConvertToPixels(rect[i], tex.width, tex.height, true);
				int x = Mathf.RoundToInt( rectSprite.x );
				int y = Mathf.RoundToInt( rectSprite.y );
				int w = Mathf.RoundToInt( rectSprite.width );
				int h = Mathf.RoundToInt( rectSprite.height );

				spriteData.SetRect(x, y, w, h);

				// Each sprite takes its texture's asset name, which is what GetSprite lookups must
				// use.
				spriteData.name = textures[i].name;
				spriteList.Add(spriteData);
			}

			// list要素数ループで、不要になったら削除する流れ.
			for( int i = textures.Count - 1; i >= 0; i-- ) {
				// This empties the caller's list object; the textures themselves are only dropped
				// from the list, and the sweep below can then reclaim the unreferenced sources.
				textures.RemoveAt(i);
			}

			Resources.UnloadUnusedAssets();
		}
		return spriteList;
	}

	/// <summary>
	/// Gets the texture list.
	/// </summary>
	/// <returns>The texture list.</returns>
	/// <param name="textureNames">Texture names.</param>
	private List<Texture2D> GetTextureList(string[] textureNames) {
		List<Texture2D> textures = new List<Texture2D> ();
		// textureの取得.
		foreach (string texName in textureNames) {
			// Textures must already be loaded through ResourceManager; nothing is requested here.
			Texture2D tex = resourceMgr.GetLoadedContentsObject(texName, false, ResourceManager.E_TYPE.TEXTURE) as Texture2D;
			if (tex != null) {
				Texture2D texture2D = tex;
				textures.Add (texture2D);
				tex = null;
			} 
			else {
				// A missing texture is logged and skipped, so the atlas ends up with fewer sprites
				// than names.
				string log = string.Format( "Texture [{0}] is not found !!!", texName );
				Debug.LogError( log );
			}
		}
		return textures;
	}
	
	/// <summary>
	/// Inits the impl.
	/// </summary>
	private void InitImpl() {
		// Called once from Instance when a new instance is bound; it creates the persistent parent
		// that AddManagedAtlas needs.
		atlases = new GameObject("AtlasesRoot");
		MonoBehaviour.DontDestroyOnLoad(atlases);

		// Starts with an empty registry.
		atlasTypeList.Clear();

		// メンバ変数に対してResourceManagerの設定を行う.
		resourceMgr = ResourceManager.Instance;
	}

	/// <summary>
	/// Gets the same type atlas.
	/// </summary>
	/// <returns>The same type atlas.</returns>
	/// <param name="type">Type.</param>
	/// <param name="id">Identifier.</param>
	private MonoBehaviour GetSameTypeAtlas( AtlasType.Type type, int id ) 
	{
		// Returns the first entry matching both type and id. Callers cast it with as, so a UIFont
		// entry read as UIAtlas gives null.
		MonoBehaviour atlas = null;
		for (int i = 0; i < atlasTypeList.Count; i++) {
			AtlasType currentAtlas = atlasTypeList [i];
			
			if (currentAtlas.atlasType == type && currentAtlas.atlasID == id) {
				atlas = currentAtlas.uiAtlas;
				break;
			}
		}
		return atlas;
	}
	
	/// <summary>
	/// Requests the next scene atlas.
	/// </summary>
	/// <param name="type">Type.</param>
	private void RequestNextSceneAtlas( SceneType type ) {
		// Called only when atlasLocal holds the scene with false. Every key in atlasLocal is also
		// in atlasName, so the direct lookup finds a path.
		resourceMgr.ReserveLoad ( atlasName [type], false, ResourceManager.E_TYPE.PREFAB );
	}

	void Update() {

		// Polls every frame from the end backwards, so RemoveAt(i) does not skip entries. Requests
		// added by a callback land above i and are first checked on the next frame.
		for( int i = resourceLoadCallbackList.Count - 1; i >= 0; i-- ) {
			ResourceLoadCallback load = resourceLoadCallbackList[i];
			
			// テクスチャ、アトラスどちらもPrefabに登録されているのでfirstChildを読む必要が無くなった
			if( resourceMgr.IsLoaded(load.resourceLoadKey, ResourceManager.E_TYPE.PREFAB) ) {
				
				if( load.callbackFunc != null ) {
					// The callback runs before its entry is removed.
					load.callbackFunc();
				}

				resourceLoadCallbackList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Atlas create finishコールバックに登録する関数.
	/// </summary>
	public delegate void FinishResourceLoadCallback();
	
	/// <summary>
	/// Resource load callback.
	/// </summary>
	private class ResourceLoadCallback {
		//	呼ばれるコールバック関数.
		public FinishResourceLoadCallback callbackFunc = null;

		//	asset bundle load key.
		public string resourceLoadKey = string.Empty;

		//	asset bundle type.
		public ResourceType resourceType = ResourceType.INVALID;
	}

	/// <summary>
	/// Atlas type.
	/// </summary>
	public class AtlasType {
		/// <summary>
		/// Type.
		/// </summary>
		public enum Type {
			/// <summary>
			/// Ids are per type: a stillID for bosses, events and tutorials, (int)SceneType for
			/// AT_SCENE, a trainingID for training battles, and 0 for single-instance types.
			/// </summary>
			AT_COMMON,
			AT_COMMON_MIN,

			AT_COMMON_UC,

			AT_FONT,
			AT_FONT_MIN,
			AT_FONT_NUM,

			AT_SCENE,
			AT_ENEMY,
			AT_BOSS,
			AT_STAGE,
			AT_TUTORIAL,
			AT_MITAMA_EFF,
			AT_EVENT,
			AT_EVENT_BG,
			AT_CUSTOM,
			AT_MTM_STILL,
			AT_BANNER,
			AT_LOGIN,
			AT_BATTLE_EFFECT,
			AT_TERRITORY_BG,
			AT_JOB_CLIENT,
			AT_EVENT_MINI_STILL,
			AT_GRAPH,
			AT_TRAINING_BATTLE,
			AT_TRAINING_BG,
			AT_COMPE_HISTORY,
			AT_COMPE_BANNER,
			
			/// <summary>
			/// MAX_ATLAS_TYPE counts the real types above it; INVALID_TYPE is the default for an
			/// entry whose type has not been set.
			/// </summary>
			MAX_ATLAS_TYPE,
			
			INVALID_TYPE = -1
		}

		/// <summary>
		/// Holds a UIAtlas, or a UIFont for the three font types, which is why the field is typed
		/// as MonoBehaviour.
		/// </summary>
		public UnityEngine.MonoBehaviour uiAtlas;
		public Type atlasType = Type.INVALID_TYPE;
		/// <summary>
		/// The bundle key used for unloading; entries loaded from Resources leave the default.
		/// </summary>
		public string assetName = string.Empty;
		public int atlasID;
		/// <summary>
		/// Stationary entries survive PrepareChangeScene and DeleteAtlas; AT_MTM_STILL entries are
		/// still removed by UnloadMitama_S_StillAtlas.
		/// </summary>
		public bool isStationary;
		/// <summary>
		/// Null for font types, which get no additive twin.
		/// </summary>
		public UIAtlas additiveAtlas;
	}


	public enum ResourceType {
		/// <summary>
		/// RequestResourceLoadAsync loads ATLAS as a prefab and every other value as a texture.
		/// </summary>
		ATLAS,
		TEXTURE,
		
		MAX_RESOURCE_TYPE,

		/// <summary>
		/// The default for a ResourceLoadCallback that has not been filled in.
		/// </summary>
		INVALID = -1
	}
}
