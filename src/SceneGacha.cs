/*
 * Sets up the gacha screen: loads gacha, shop-keeper and banner resources, fetches banner data
 * over the network, then initializes its components. It then routes into a hougyoku gacha, a
 * ticket gacha or the normal screen according to SceneManager.BannerType. InitScene only starts
 * the banner request, and base.InitScene is deferred to the success path. A failed request offers
 * a retry or a return to the title.
 */
using UnityEngine;

public class SceneGacha : SceneBase {

    private GachaManager gachaMgr = null;
    private UserStatus user_status = null;
    private MainCommand mainCommand = null;

    override protected void RequestLoadFirst()
    {
        // The tutorial event is built only while the hougyoku tutorial step is current, and
        // IsFinishFirstLoad waits on that build.
        if (TutorialManager.IsCurrentProgress(eTutorial.GACHA_GET_HOUGYOKU))
        {
            TutorialManager.Instance.RequestEventBuild(eTutorial.GACHA_GET_HOUGYOKU);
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

	/// <summary>
	/// リソースロード
	/// </summary>
	override protected void RequestLoad() 
	{
        user_status = this.gameObject.AddComponent<UserStatus>();
        mainCommand = this.gameObject.AddComponent<MainCommand>();

        // ガチャマネージャ
        gachaMgr = this.gameObject.AddComponent<GachaManager>();
		gachaMgr.RequestResourceLoad();
        SoundManager.Instance.PlayBGM(E_BGM.MAIN);

        // An existing SceneTenkoManager on the object is reused instead of adding a second one.
        SceneTenkoManager tenkoMgr = this.gameObject.GetComponent<SceneTenkoManager>();
        if (tenkoMgr == null)
        {
            // てんこ
            tenkoMgr = this.gameObject.AddComponent<SceneTenkoManager>();
        }

        tenkoMgr.RequestResourceLoad();

        // バナーに必要なアトラスを読み込む
        AtlasManager atlasMgr = AtlasManager.Instance;
        if (TutorialManager.IsCurrentProgress(eTutorial.GACHA_GET_HOUGYOKU))
        {
            // ガチャチュートリアルに必要なデータをロードする
            EventManager.Instance.RequestResourceLoad();
        }
        string name = atlasMgr.GetAtlasResourceName(AtlasManager.AtlasType.Type.AT_BANNER);
        // The banner atlas load is asynchronous and has no completion callback.
        atlasMgr.RequestResourceLoadAsync(name, AtlasManager.ResourceType.ATLAS, null );

	}

    /// <summary>
    /// ガチャバナー初期設定開始
    /// </summary>
    protected void StartGachaBanner()
    {
        // Success and failure each arrive through a callback. Choosing retry in the failure dialog
        // calls this method again, so the request can be sent more than once.
        NetUtil.BannerURL( new TQProtocolManager.CallBackProtocol(CB_SCENE_GACHA_INIT_SUCCESS),
                           new TQProtocolManager.CallBackProtocol(CB_SCENE_GACHA_INIT_FAILED));
    }

    /// <summary>
    /// ガチャバナー初期設定成功
    /// </summary>
    protected bool CB_SCENE_GACHA_INIT_SUCCESS(Proto _proto, object _param)
    {
        Debug.Log("ガチャバナーデータ取得成功");
        // The protocol layer receives the shared handler's result, and InitAfter runs whatever
        // that result is.
        bool ret = NetUtil.CB_BANNER_URL_SUCCESS(_proto, _param);
        InitAfter();

        return ret;
    }

    /// <summary>
    /// ガチャバナー初期設定失敗
    /// </summary>
    protected bool CB_SCENE_GACHA_INIT_FAILED(Proto _proto, object _param)
    {
        Debug.Log("ガチャバナーデータ取得失敗");

        JSONPack label = (JSONPack)_param;
        // The dialog's answer goes to YesNoDialogCallbackNet: yes sends the request again, no
        // shows the return-to-title dialog.
        NetErrorDialog.RetryYesNoDialog(label, new YesNoDialog.YesNoDialogCallbackFunc(YesNoDialogCallbackNet));
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// 通信に失敗した場合のダイアログのコールバック
    /// </summary>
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
            StartGachaBanner();
        }
        else
        {
            // タイトル画面へ
            NetErrorDialog.ReturnTitleDialog();
        }
    }

    protected void InitAfter()
    {
        user_status.Initialize();
        mainCommand.Initialize();

        //GachaManagerの初期化
        gachaMgr.Initialize();

        TerritoryBannerType bType = SceneManager.Instance.BannerType;

        // Components are initialized before BannerType is read. For a hougyoku banner,
        // base.InitScene waits until the gacha manager reports preparation done through
        // FinishPreparingChargeGacha. For a ticket banner, the scene is marked UPDATE and reported
        // built without a fade straight away, and FinishPreparingTicketGacha fades in later. Any
        // other type initializes immediately.
        if (bType == TerritoryBannerType.TBT_CHARGE_LOT)
        {
            //宝玉ガチャバナーを扱うとき
            gachaMgr.SetFinishPreparingTerritoryBanner(FinishPreparingChargeGacha);
            gachaMgr.ChangeToHougyokuGachaFromTerritoryBanner();
        }
        else if (bType == TerritoryBannerType.TBT_TICKECT_LOT)
        {
            //ガチャ券ガチャバナーを扱うとき
            gachaMgr.SetFinishPreparingTerritoryBanner(FinishPreparingTicketGacha);
            
            sceneState = SceneState.UPDATE;
            SceneManager.Instance.FinishBuildScene(this, false);

            gachaMgr.ChangeToTicketGachaFromTerritoryBanner();
        }
        else
        {
            //TPガチャバナーを扱うとき
            base.InitScene();
        }
    }
    protected void FinishPreparingChargeGacha()
    {
        // Clearing the banner type makes the next entry into this scene take the default path,
        // unless a caller sets it again.
        SceneManager.Instance.BannerType = TerritoryBannerType.INVALID_TERRITORY_BANNER_TYPE;
        base.InitScene();

    }
    protected void FinishPreparingTicketGacha()
    {
        SceneManager.Instance.BannerType = TerritoryBannerType.INVALID_TERRITORY_BANNER_TYPE;
        UIManager.Instance.FadeIn(-1f);
    }
    /// <summary>
    /// シーンの初期化
    /// </summary>
    override protected void InitScene()
    {

        StartGachaBanner();
    }

    /// <summary>
    /// シーン更新関数
    /// </summary>
    override protected void UpdateScene()
    {
        gachaMgr.OnUpdate();
        user_status.OnUpdate();
        mainCommand.OnUpdate();
    }
}
