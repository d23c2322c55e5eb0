/*
 * Runs the mitama screen. It optionally reserves the mitama tutorial events, then loads command
 * components, the shop-keeper, an effect atlas and a hidden 3D background. InitScene starts a
 * network fetch of mitama data, and base.InitScene is called from InitAfter once the data arrives;
 * a failed fetch offers a retry or a return to the title. Per-frame updates of the mitama and main
 * commands are gated on isInitializedScene, so they never run before their Init calls.
 */
using UnityEngine;

public class SceneMitama : SceneBase {

	private enum STATE {
		/// <summary>
		/// START and INIT share the value 0, so setting START makes UpdateScene take the INIT case.
		/// </summary>
		START			= 0,
		INIT			= 0,
		INIT_AFTER,
		NORMAL,
		WAIT_GET_DATA,
		MAX_STATE,
		INVALID			= -1,
	};

	private MainCommand m_cmdMain	= null;
	private UserStatus m_UserStatus = null;
	private MitamaCommand m_cmdMitama = null;

    //////////////////////////////
    private GameObject bg3DModel = null;

    //////////////////////////////////////

	STATE sceneMitamaState = STATE.INVALID;
	bool isInitializedScene = false;		// シーンの初期化が終わったかどうかのフラグ
	string backgroundPrefabName = "prefab/3Ddata/bg_saishidou";

    public GameObject Bg3DModel
    {
        get{ return bg3DModel; }
    }
    //////////////////////////////////////

    /// <summary>
    /// 引数で指定したイベントをイベントリストに追加する
    /// </summary>
    /// <param name="eveList"></param>
    private void AddRequestEvent(ref System.Collections.Generic.List<ushort> eveList, eTutorial tutID)
    {
        ushort wEventID = TutorialManager.Instance.GetTutorialEventID(tutID);
        // Skipping ID 0 means the reserved list can be shorter than the number of calls made.
        if (wEventID != 0)  // 0はイベントを表示しないときに渡される用の
        {
            eveList.Add(wEventID);
        }
    }

	/// <summary>
	/// 最初のリソースロード
	/// </summary>
	override protected void RequestLoadFirst()
	{
		// ロード中はGCしないように
		isEnableGC = false;

        // リクエストするチュートリアル
        System.Collections.Generic.List<ushort> wEventIDs = new System.Collections.Generic.List<ushort>();
        // The whole tutorial sequence is reserved in one call, in the order added, and only while
        // the intro step is current.
        if (TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_INTRO))
        {
            // 編成の説明
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_EV_INTRO);
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_SEL_FORMATION);
            // 編成完了
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_EV_FORMATION);
            // みたま一覧に戻る
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_RETURN);
            // 強化の説明
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_SEL_KYOUKA);
            // 強化元の説明
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_EV_BASE);
            // 強化元のみたまを選ぶ
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_SEL_BASE);
            // 素材のみたまの説明
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_EV_MATERIAL);
            // 素材のみたまを選ぶ
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_SEL_MATERIAL);
            // 合成の説明
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_EV_GOUSEI);
            // 合成ゲージを説明
            AddRequestEvent(ref wEventIDs, eTutorial.MITAMA_SEL_GOUSEI);
            // みたま説明終わり
            AddRequestEvent(ref wEventIDs, eTutorial.EV_MITAMA_END);
            EventManager.Instance.ReserveEventData(wEventIDs.ToArray());
        }

		base.RequestLoadFirst();
	}

    /// <summary>
    /// 最初のリソース読み込みが終わったかどうか
    /// </summary>
    /// <returns>true:終わった false:終わってない</returns>
    override protected bool IsFinishFirstLoad()
    {
        return EventManager.Instance.IsFinishBuild();
    }

	override protected void RequestLoad() 
	{
        ////////////////////////////////////////////////////////////
        m_cmdMain		= this.gameObject.AddComponent<MainCommand>();
         m_UserStatus    = this.gameObject.AddComponent<UserStatus>();
        m_cmdMitama		= this.gameObject.AddComponent<MitamaCommand>();
         // The formation editor starts on the player's last used deck.
         m_cmdMitama.EditFormationIndex = DataManager.GetVPlayer().LastUsedDeckID;

        SceneTenkoManager tenkoMgr = this.gameObject.GetComponent<SceneTenkoManager>();
        if( tenkoMgr == null )
        {
			// てんこ
            tenkoMgr = this.gameObject.AddComponent<SceneTenkoManager>();
        }
		tenkoMgr.RequestResourceLoad();

		// みたまエフェクトのアトラスを読み込む
		AtlasManager atlasMgr = AtlasManager.Instance;
		string name = atlasMgr.GetAtlasResourceName(AtlasManager.AtlasType.Type.AT_MITAMA_EFF);
        atlasMgr.RequestResourceLoadAsync(name, AtlasManager.ResourceType.ATLAS, null );
        ////////////////////////////////////////////////////////////

        // 3Dの部分作るよ
        Object obj = Resources.Load(backgroundPrefabName);
        // The background is created hidden, and Bg3DModel exposes it to other code.
        bg3DModel = Instantiate( obj ) as GameObject;
        bg3DModel.SetActive(false);
        sceneMitamaState = STATE.START;
    }

    protected override bool IsEnableSceneStart()
    {
        bool isEnable = base.IsEnableSceneStart();

        // The scene may start only when the base condition holds and UIManager reports the mitama
        // list built.
        return isEnable && UIManager.Instance.IsFinishBuildMitamaList;
    }

	override protected void InitScene()
	{
        SoundManager.Instance.PlayBGM(E_BGM.MAIN);
		// base.InitScene is not called here; it waits for the data fetch to succeed.
		StartMitamaDataGet();
	}

    protected void StartMitamaDataGet()
    {
        // WAIT_GET_DATA matches no case in UpdateScene, so nothing extra runs while the request is
        // out.
        sceneMitamaState = STATE.WAIT_GET_DATA;

        NetUtil.MitamaCommand(new TQProtocolManager.CallBackProtocol(CB_SCENE_MITAMA_INIT_SUCCESS),
                              new TQProtocolManager.CallBackProtocol(CB_SCENE_MITAMA_INIT_FAILED));
    }

    protected bool CB_SCENE_MITAMA_INIT_SUCCESS(Proto _proto, object _param)
    {
        Debug.Log("みたまデータ取得成功");
        // INIT_AFTER is set before the shared handler runs, and InitAfter then moves the state to
        // NORMAL.
        sceneMitamaState = STATE.INIT_AFTER;

        bool ret = NetUtil.CB_MITAMA_COMMAND_SUCCESS(_proto, _param);

        InitAfter();

        return ret;
    }

    protected bool CB_SCENE_MITAMA_INIT_FAILED(Proto _proto, object _param)
    {
        Debug.Log("みたまデータ取得失敗");

        JSONPack label = (JSONPack)_param;
        // The dialog's answer goes to YesNoDialogCallbackNet, where yes sends the request again
        // through StartMitamaDataGet.
        NetErrorDialog.RetryYesNoDialog(label, new YesNoDialog.YesNoDialogCallbackFunc(YesNoDialogCallbackNet));

        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// 通信に失敗した場合のダイアログのコールバック
    /// </summary>
    /// <param name="btn"></param>
    protected void ChangeSceneTitle(ConfirmDialog.E_BTN btn)
    {
        SceneManager.Instance.RequestChangeScene(SceneType.ST_START);
    }

    /// <summary>
    /// YesNoDialogのコールバック
    /// </summary>
    /// <param name="isYes">真を押した場合はtrue</param>
    protected void YesNoDialogCallbackNet(bool isYes)
    {
        if (isYes)
        {
            // 初期化をやり直す
            StartMitamaDataGet();
        }
        else
        {
            // タイトル画面へ
            NetErrorDialog.ReturnTitleDialog();
        }
    }

    protected void InitAfter()
	{
		isEnableGC = false;
		sceneMitamaState = STATE.NORMAL;

		// The components are initialized before isInitializedScene is set, and UpdateScene checks
		// that flag before updating them.
		m_cmdMain.Initialize();
		m_UserStatus.Initialize();
		m_cmdMitama.Init();

        isInitializedScene = true;

		base.InitScene();
	}

    override protected void UpdateScene()
	{
		switch( sceneMitamaState ) {
			case STATE.INIT:
			break;

			case STATE.INIT_AFTER:
			InitAfter();
			break;
		}

		if( isInitializedScene ) {
			// みたま一覧
			m_cmdMitama.OnUpdate();
			// メインダイアログ
			m_cmdMain.OnUpdate();
		}
	}
}
