using UnityEngine;

/// <summary>
/// Base of every scene. It runs a one-time app setup, then moves INITIALIZE, WAIT_INITIALIZE (the
/// fade-in) and UPDATE on through Update.
/// </summary>
public class SceneFoundation : MonoBehaviour
{
	protected enum STATE
	{
		WAIT_BUILD_AB_LIST,
		INITIALIZE,
		WAIT_INITIALIZE,
		UPDATE,

		MAX_STATE,
		INVALID = -1,
	};

	////////////////////////////////////////

	protected int			gcFreqTimer		= 30;
    protected string        sceneCameraName = "CameraBase";

    protected bool          isEnableGC      = true;

    protected STATE         foundationState = STATE.INVALID;


	////////////////////////////////////////

	/////////////////////////////////////
	// protected

	/// <summary>
	/// Awakeのアプリ内処理
	/// </summary>
	protected virtual void AwakeApp() {
		// Subclasses that override this decide the starting state themselves.
		foundationState = STATE.INITIALIZE;
	}

	/// <summary>
	/// シーンの初期化
	/// </summary>
	protected virtual void InitScene() {
		// Moving to WAIT_INITIALIZE makes Update wait until the fade ends before it calls
		// UpdateScene.
		UIManager.Instance.FadeIn(-1f);
        foundationState = STATE.WAIT_INITIALIZE;
	}

	/// <summary>
	/// シーン更新関数
	/// </summary>
	protected virtual void UpdateScene() {
	}

	////////////////////////////////////////
	// 以下MonoBehaviourのメッセージ関数
	//

	/// <summary>
	/// Call when GameObject wake up.
	/// </summary>
	virtual protected void Awake() 
	{
        // Static flag, so the global managers are set up only once per process, in whichever scene
        // wakes first.
        if( !AppManager.IsInitializedFirst ) {
            AppManager.IsInitializedFirst = true;

            // 共通の最低限のアセットのロード
            AtlasManager.Instance.LoadCommonMinResource();

			// 通信ライブラリ初期化
			TQNetManager.Instance.Init();

			// プロトコルインスタンス作成
			TQProtocolManager.Instance.Init();

            UIManager.Instance.InitializeFirst();

			FoxManager.Instance.Init();

			// 課金初期化
			PurchaseManager.Instance.Init();

			// NOAH
			NoahHandler.Instance.Init();

			// 通知込み
            NotificationManager.Instance.RequestDeviceToken();
        }

		// Set before AwakeApp so an override there can replace it.
		foundationState = STATE.INITIALIZE;

		AwakeApp();
	}

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	virtual protected void Start()
	{
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	virtual protected void Update()
	{
		// Collects every gcFreqTimer frames (every 30 frames by default), and skips it while
		// resources load or a scene has turned GC off.
		if( (Time.frameCount % gcFreqTimer) == 0 && !ResourceManager.Instance.IsBusy() && isEnableGC ) {
			System.GC.Collect();
		}

		switch( foundationState ) {
			case STATE.INITIALIZE:
			// Called every frame until the override moves foundationState away from INITIALIZE.
			InitScene();
			break;

			case STATE.WAIT_INITIALIZE:
			if( !UIManager.Instance.IsFading() ) {
				foundationState = STATE.UPDATE;
			}
			break;

			case STATE.UPDATE:
			UpdateScene();
			break;
		}
    }

    virtual protected void FixedUpdate()
    {
    }



}
