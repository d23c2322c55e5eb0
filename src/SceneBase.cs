/*
 * Runs every derived scene through a per-frame state machine. Awake picks the entry point: rebuild
 * after an asset-version change, an asset-bundle download check, or straight to the first load.
 * The rebuild path reloads the asset-bundle list, bundles, adjust params, fix data, system
 * messages and common resources in turn. Every path then runs the first load, AwakeApp, the scene
 * load and InitScene before entering UPDATE. Any error flag routes to an error dialog whose OK
 * button returns to the title. Derived scenes hook in through the virtual load, init and update
 * methods.
 */
using UnityEngine;

public class SceneBase : SceneFoundation
{
	/// <summary>
	/// Update has no case for some of these states; DISP_ERROR, for example, idles until the
	/// dialog's OK button sets TO_TITLE.
	/// </summary>
	protected enum SceneState
	{
		UPDATE_ASSET_BUNDLE = 0,		// AssetBundle更新開始
		DOWNLOAD_AB,					// AssetBundleダウンロード開始
		WAIT_DOWNLOAD_AB,				// AssetBundleのダウンロード完了待ち
		REBUILD_ADJST_PARAM,			// AdjstParam再構築開始
		WAIT_REBUILD_ADJST_PARAM,		// AdjstParam再構築完了待ち
		REBUILD_FIX_DATA,				// FixData再構築開始
		WAIT_REBUILD_FIX_DATA,			// FixData再構築完了待ち
		REBUILD_SYS_MSG,				// SysMsg再構築開始
		WAIT_REBUILD_SYS_MSG,			// SysMsg再構築完了待ち
		RELOAD_COMMON_RES,				// 最少共通Resource再読込開始
		WAIT_RELOAD_COMMON_RES,			// 最少共通Resource再読込完了待ち
		LOAD_FIRST,						// 最初にやるResource読込開始
		WAIT_LOAD_FIRST,				// 最初のやるResource読込完了待ち
		LOAD_CMN_RES,					// その他Resource読込開始
		UPDATE_AB_LIST,					// AssetBundleリスト更新開始
		WAIT_BUILD_AB_LIST,				// AssetBundleリスト再構築完了待ち
		REQ_LOAD,						// 各シーンResource読込開始
		AWAKE,							// マネージャー初期化・作ったResource初期化
		INITIALIZE,						// シーンの初期化
		INIT_WAIT,						// シーンの初期化完了待ち
		UPDATE,							// シーンの更新
		FINALIZE,						// 汎用
		OCCUR_ERROR,					// エラー発生
		DISP_ERROR,						// エラー表示中
		TO_TITLE,						// タイトルに戻す
		CHANGING_SCENE,					// シーン切り替えまち
		MAX_STATE,						// 汎用
		INVALID = -1,
	}

	/// <summary>
	/// Stays INVALID until Awake chooses the starting state.
	/// </summary>
	protected SceneState	sceneState = SceneState.INVALID;
	/// <summary>
	/// Set only when Awake detects an asset-version change; after the download finishes, it selects
	/// the rebuild chain instead of LOAD_FIRST.
	/// </summary>
	bool					isRebuildManagers;		// ABダウンロード時にマネージャ再構築するか

	/// <summary>
	/// Called inside AwakeApp before any manager Init, so a scene can set values such as
	/// sceneCameraName before CameraManager.Init reads them.
	/// </summary>
	protected virtual void AwakeFirst()
	{
	}

	#region SEQ Load
	// 最初にやるロード
	protected virtual void RequestLoadFirst()
	{
		EffectManager.Instance.LoadRequestStationaryEffect();
		SoundManager.Instance.LoadRequestStationarySE();
	}
	protected virtual bool IsFinishFirstLoad()
	{
		return true;
	}

	// 各シーンごとのリクエスト
	protected virtual void RequestLoad()
	{
	}
	#endregion

	/// <summary>
	/// The default finishes immediately. An override that defers completion must call this later,
	/// or the scene stays in INIT_WAIT.
	/// </summary>
	protected override void InitScene()
	{
		FinishBuildScene();
	}

	protected override void UpdateScene()
	{
	}

	protected virtual void FixedUpdateScene()
	{
	}

	/// <summary>
	/// Called from Update once the first load is done. Managers are initialized before
	/// RequestLoadCommon and RequestLoad queue resources through them.
	/// </summary>
	protected override void AwakeApp()
	{
		// 最低限のリソース
		AtlasManager.Instance.LoadCommonMinResource();

		AwakeFirst();

		SceneManager.Instance.Init();

		AppManager.Instance.Init();
		SysMsgManager.Instance.Init();

		UIManager.Instance.Init();
		CameraManager.Instance.Init( sceneCameraName );
		UIAnimeManager.Instance.Init();
		InputManager.Instance.Init();
		EffectManager.Instance.Init();
		EffectManager.Instance.LoadStationaryEffect();
		AtlasManager.Instance.Init();
		DeckManager.Instance.Init();
		SoundManager.Instance.Init();
		
		RequestLoadCommon();
		RequestLoad();

		// Update sets REQ_LOAD right after AwakeApp returns, so this value is overwritten on that
		// path.
		sceneState = SceneState.AWAKE;
		SceneManager.Instance.SetWaitingSceneChange( false );
	}
	protected void RequestLoadCommon()
	{
		EffectManager.Instance.RequestLoadSceneEffectResource();
		SoundManager.Instance.RequestResourceLoad();
	}
	/// <summary>
	/// Runs the non-blocking sync-load step every call, then requires the resource queue to be idle and all fix
	/// data built.
	/// </summary>
	protected virtual bool IsEnableSceneStart()
	{
		ResourceManager.Instance.SyncLoad();
		return		!ResourceManager.Instance.IsBusy()
				&&	DataManager.Instance.IsBuildAllFixData();
	}
	protected void FinishBuildScene()
	{
		sceneState = SceneState.UPDATE;

		SceneManager.Instance.FinishBuildScene( this, true );
	}
	/// <summary>
	/// Polled every frame in REQ_LOAD until it returns true.
	/// </summary>
	protected virtual bool RequestLoadStart()
	{
		return ResourceManager.Instance.StartLoad();
	}
	protected void LoadAfter()
	{
		UIManager.Instance.InitAfter();
	}
	
	/// <summary>
	/// Example: a stored list version that differs from playerData.AssetVersion forces the full
	/// rebuild and clears the separate download check. The new version is stored so the next scene
	/// takes the other branches.
	/// </summary>
	protected override void Awake()
	{
		VPlayerData	playerData = DataManager.GetVPlayer();
		
		if( AppManager.AssetBundleListVersion != playerData.AssetVersion )
		{
			sceneState = SceneState.UPDATE_AB_LIST;

			AppManager.AssetBundleListVersion = playerData.AssetVersion;

			isRebuildManagers = true;

			AppManager.IsCheckAssetBundle = false;

			AtlasManager.Instance.IsNeedReloadAtlas = true;
		}
		else
		if( AppManager.IsCheckAssetBundle )
		{
			sceneState = SceneState.DOWNLOAD_AB;


			// AB更新チェック
			AppManager.IsCheckAssetBundle = false;
		}
		else
		{
			// 最初にやる読込
			sceneState = SceneState.LOAD_FIRST;
		}
	}
	protected override void Start()
	{
		
	}
	/// <summary>
	/// Most start states do one action and move to a wait state; the wait states poll each frame
	/// and go to OCCUR_ERROR on a download or load error.
	/// </summary>
	protected override void Update()
	{
		switch( sceneState )
		{
		// AssetBundleリスト更新
		case SceneState.UPDATE_AB_LIST:
			DataManager.Instance.Term();
			AssetBundleManager.ClearError();
			DataManager.Instance.InitAssetBundleList();

			sceneState = SceneState.WAIT_BUILD_AB_LIST;
			break;
		case SceneState.WAIT_BUILD_AB_LIST:
			if( DataManager.Instance.IsAssetBundleDLError )
			{
				sceneState = SceneState.OCCUR_ERROR;
			}
			else
			if( DataManager.Instance.IsBuild( FixDataType.FDT_ASSET_BUNDLE ) )
			{
				// AssetBundle更新開始
				sceneState = SceneState.UPDATE_ASSET_BUNDLE;
			}
			break;

		// Unlike DOWNLOAD_AB, this path unloads every loaded bundle before downloading, because
		// the bundle list has been rebuilt.
		case SceneState.UPDATE_ASSET_BUNDLE:
			AssetBundleManager.ClearError();
			AssetBundleManager.UnloadAll();
			BackDownLoader.Instance.StartDL( true );
			sceneState = SceneState.WAIT_DOWNLOAD_AB;
			break;
			
			// AssetBundleをダウンロード開始
		case SceneState.DOWNLOAD_AB:
			AssetBundleManager.ClearError();
			BackDownLoader.Instance.StartDL( true );
			sceneState = SceneState.WAIT_DOWNLOAD_AB;
			break;
			// ダウンロード完了待ち
		case SceneState.WAIT_DOWNLOAD_AB:
			if( BackDownLoader.Instance.IsError )
			{
				sceneState = SceneState.OCCUR_ERROR;
			}
			else
			if( BackDownLoader.Instance.IsEndDL() )
			{
				// Even after the download ends, the state waits until the resource queue is idle.
				if( !ResourceManager.Instance.IsBusy() )
				{
					sceneState = ( isRebuildManagers ) ? SceneState.REBUILD_ADJST_PARAM : SceneState.LOAD_FIRST;
				}
			}
			break;
			
			// AdjstParam再構築開始
		case SceneState.REBUILD_ADJST_PARAM:
			AssetBundleManager.ClearError();
			sceneState = SceneState.WAIT_REBUILD_ADJST_PARAM;
			DataManager.Instance.BuildAdjustParam();
			break;
			
			// AdjstParam再構築完了待ち
		case SceneState.WAIT_REBUILD_ADJST_PARAM:
			if( DataManager.Instance.IsAdjustParamABDLError )
			{
				sceneState = SceneState.OCCUR_ERROR;
			}
			else
			if( DataManager.Instance.IsBuildAdjustParam() )
			{
				sceneState = SceneState.REBUILD_FIX_DATA;
			}
			break;
			
			// FixData再構築開始
		case SceneState.REBUILD_FIX_DATA:
			sceneState = SceneState.WAIT_REBUILD_FIX_DATA;
			AssetBundleManager.ClearError();
			DataManager.Instance.BuildFixData();
			break;
			// FixData再構築完了待ち
		case SceneState.WAIT_REBUILD_FIX_DATA:
			if( DataManager.Instance.IsAssetBundleDLError )
			{
				sceneState = SceneState.OCCUR_ERROR;
			}
			else
			if( DataManager.Instance.IsBuildAllFixData() )
			{
				sceneState = SceneState.REBUILD_SYS_MSG;
			}
			break;
			
			// SysMsg再構築開始
		case SceneState.REBUILD_SYS_MSG:
			AssetBundleManager.ClearError();
			SysMsgManager.Instance.Rebuild();
			sceneState = SceneState.WAIT_REBUILD_SYS_MSG;

			break;
			// SysMsg再構築完了待ち
		case SceneState.WAIT_REBUILD_SYS_MSG:
			if( SysMsgManager.Instance.IsAssetBundleDLError )
			{
				sceneState = SceneState.OCCUR_ERROR;
			}
			else
			if( SysMsgManager.Instance.IsBuild() )
			{
				sceneState = SceneState.RELOAD_COMMON_RES;
			}
			break;
			
			// 共通リソース再読込開始
		case SceneState.RELOAD_COMMON_RES:
			sceneState = SceneState.WAIT_RELOAD_COMMON_RES;

			// 最低限の共通リソース再読込
			AtlasManager.Instance.ReloadReqCommonResource();
			AtlasManager.Instance.ReloadReqMitama_S_StillAtlas();

			ResourceManager.Instance.StartLoad();
			break;
			// 共通リソース再読込完了待ち
		case SceneState.WAIT_RELOAD_COMMON_RES:
			if( !ResourceManager.Instance.IsBusy() )
			{
				UIManager.Instance.RebuildUI();

				// Atlases reloaded above are fetched again only after the queue is idle.
				AtlasManager.Instance.GetMitamaStillAtlases();

				sceneState = SceneState.LOAD_FIRST;
			}
			break;
			
			// 初めにやるLoad開始
		case SceneState.LOAD_FIRST:
			RequestLoadFirst();
			sceneState = SceneState.WAIT_LOAD_FIRST;
			ResourceManager.Instance.StartLoad();
			break;
		case SceneState.WAIT_LOAD_FIRST:
			if( ResourceManager.Instance.IS_ERROR )
			{
				sceneState = SceneState.OCCUR_ERROR;
			}
			else
			if( !ResourceManager.Instance.IsBusy() )
			{
				// Both the resource queue and the scene's own first-load check must be done before
				// AwakeApp runs.
				if( IsFinishFirstLoad() )
				{
					AwakeApp();
					sceneState = SceneState.REQ_LOAD;
				}
			}
			break;
			
			// Load開始
		case SceneState.REQ_LOAD:
			if( RequestLoadStart() )
			{
				ResourceManager.Instance.SetLoadingProgressState( ResourceManager.E_LODING_PROGRESS.INVALID, ResourceManager.E_LODING_WARRING.INVALID );
				ResourceManager.Instance.IS_ENABLE_LOADING_PROGRESS = false;
				
				sceneState = SceneState.AWAKE;
			}
			break;
			
			// 初期化
		case SceneState.AWAKE:
			// Checked before IsEnableSceneStart, so an error wins over a finished load.
			if( ( ResourceManager.Instance.IS_ERROR ) || ( DataManager.Instance.IsAssetBundleDLError ) )
			{
				sceneState		= SceneState.OCCUR_ERROR;
			}
			else
			if( IsEnableSceneStart() )
			{
				ResourceManager.Instance.SetLoadingProgressState( ResourceManager.E_LODING_PROGRESS.INVALID, ResourceManager.E_LODING_WARRING.INVALID );
				ResourceManager.Instance.IS_ENABLE_LOADING_PROGRESS = false;
				LoadAfter();
				sceneState		= SceneState.INITIALIZE;
			}
			break;
			
			// 初期化
		case SceneState.INITIALIZE:
			// The state is set before InitScene runs, so a scene that calls FinishBuildScene
			// synchronously, as the base InitScene does, ends in UPDATE instead of being
			// overwritten by INIT_WAIT.
			sceneState = SceneState.INIT_WAIT;
			InitScene();
			break;
		case SceneState.INIT_WAIT:
			break;
			// アップデート
		case SceneState.UPDATE:
			UpdateScene();
			break;
			// エラー発生
		case SceneState.OCCUR_ERROR:
			string errorTitle	= GameString.GetAppString( GameString.AppString.CONNECT_ERROR_TITLE );
			string errorContent	= GameString.GetAppString( GameString.AppString.ERROR_TO_TITLE );
			// If dialog creation fails, the state stays OCCUR_ERROR and creation is retried next
			// frame.
			if( UIManager.Instance.CreateErrorDialog( errorTitle, errorContent, PushErrorDialogOkButton ) )
			{
				sceneState = SceneState.DISP_ERROR;
				ResourceManager.Instance.SetLoadingProgressState( ResourceManager.E_LODING_PROGRESS.INVALID, ResourceManager.E_LODING_WARRING.INVALID );
				ResourceManager.Instance.IS_ENABLE_LOADING_PROGRESS = false;
				AtlasManager.Instance.ClearResourceLoadList();
			}
			break;
			// タイトルへ
		case SceneState.TO_TITLE:
			// CHANGING_SCENE has no case, so the machine idles there while SceneManager switches
			// scenes.
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
			sceneState = SceneState.CHANGING_SCENE;
			break;
		}

		// 共通更新
		base.Update();
	}
	/// <summary>
	/// Fixed-step scene logic runs only once the scene has reached UPDATE.
	/// </summary>
	protected override void FixedUpdate()
	{
		if( sceneState == SceneState.UPDATE )
		{
			FixedUpdateScene();
		}
	}

	private void PushErrorDialogOkButton()
	{
		sceneState = SceneState.TO_TITLE;
	}
}
