/*
 * Runs the reception scene: it adds the reception, command and status components, then asks the
 * server for training data and drives everything from a state machine polled by UpdateScene. After
 * a successful response the scene waits for queued atlases, runs Init, and settles in FINISH,
 * where the components are ticked each frame. A first visit that has not yet seen FIRST_TRAINING
 * builds, loads and plays event 100 first, and a return from a competition banner passes through
 * BANNER_CHECK. A failed request offers a retry or a return to title.
 */
using UnityEngine;

/// <summary>
/// 受付シーンクラス
/// </summary>
public class SceneReception : SceneBase {

    //────────────────────────────────────────────────────────────────

    //ステート
    private enum E_STATE {
        START = 0,//start.
        WAIT,//ユーザ情報取得待ち
        CREATE_ATLAS,//アトラスが生成されるのを待つ
        INIT,//初期化
        FINISH,//終わり
        EVENT,//イベント文章表示
        BANNER_CHECK,//CPの場合はバナー情報が取れているかをチェックする
        INVALID,//無効.
    }

    //────────────────────────────────────────────────────────────────

    //変数

    private ReceptionManager receptionMgr;
    private MainCommand mainCmd;
    private UserStatus userStatus;

    /// <summary>
    /// Starts as INVALID, which UpdateScene ignores, so nothing runs until InitScene sets WAIT.
    /// </summary>
    private E_STATE state = E_STATE.INVALID;//state

    //────────────────────────────────────────────────────────────────

    //最初のリクエストロード.
    protected override void RequestLoadFirst()
    {
        // The same "FIRST_TRAINING not yet occurred" test decides event handling here, in
        // IsFinishFirstLoad, RequestLoad and Init.
        if (!DataUtil.IsOccurredTutorial(TutorialFlagID.FIRST_TRAINING))
        {
            //初見の場合は初回イベントのデータを構築する
            EventManager.Instance.BuildEventData(100);
        }

        base.RequestLoadFirst();
    }

    //最初のロードが終わったか.
    protected override bool IsFinishFirstLoad()
    {
        if (!DataUtil.IsOccurredTutorial(TutorialFlagID.FIRST_TRAINING))
        {
            // For a first visit, the first load counts as finished once event 100 is built,
            // without the base check.
            return EventManager.Instance.IsFinishBuild();
        }
        else
        {
            return base.IsFinishFirstLoad();
        }
    }


    //リクエストロード.
    protected override void RequestLoad()
    {
        // The components exist only from here on, so Init and the FINISH state rely on RequestLoad
        // having run.
        receptionMgr = gameObject.AddComponent<ReceptionManager>();
        mainCmd = gameObject.AddComponent<MainCommand>();
        userStatus = gameObject.AddComponent<UserStatus>();

        receptionMgr.RequestLoad();

        if (!DataUtil.IsOccurredTutorial(TutorialFlagID.FIRST_TRAINING))
        {
            //リソースをロード
            EventManager.Instance.RequestResourceLoad();
        }
    }

    //初期化
    protected override void InitScene()
    {
        SoundManager.Instance.PlayBGM(E_BGM.MAIN);

        // WAIT does nothing, so only CB_TRAINING_SUCCESS moves the scene forward.
        state = E_STATE.WAIT;
        NetUtil.Training(CB_TRAINING_SUCCESS, CB_TRAINING_FAILED);
    }

    //初期化.
    private void Init()
    {
        // FINISH is the default outcome; the branches below may replace it with EVENT or
        // BANNER_CHECK.
        state = E_STATE.FINISH;

        mainCmd.Initialize();
        userStatus.Initialize();
        receptionMgr.Initialize();
        receptionMgr.Create();

        //チュートリアル中は最初に特定のタイミングでイベントを入れたい
        if (!DataUtil.IsOccurredTutorial(TutorialFlagID.FIRST_TRAINING) && JobSelectUtil.CheckPlayerState())
        {
            // Uses the same event id 100 that RequestLoadFirst built.
            EventManager.Instance.Init(100);
            EventManager.Instance.EventStart();
            state = E_STATE.EVENT;
        }
        else if(SceneManager.Instance.BannerType == TerritoryBannerType.TBT_COMPETITION)
        {
            //CPからの復帰の場合
            state = E_STATE.BANNER_CHECK;
        }
        
        // The base initialisation runs here, after the server reply and the atlas wait, because
        // InitScene does not call it.
        base.InitScene();
    }

    //アップデート.
    protected override void UpdateScene()
    {
        switch(state)
        {
        case E_STATE.INIT:
            Init();
            break;

        case E_STATE.WAIT :
            break;

        case E_STATE.CREATE_ATLAS:
            // Leaves CREATE_ATLAS only once no atlas load requests remain queued.
            if (AtlasManager.Instance.IsRequestLoadEmpty())
            {
                state = E_STATE.INIT;
            }
            break;

        case E_STATE.FINISH:
            receptionMgr.OnUpdate();
            mainCmd.OnUpdate();
            userStatus.OnUpdate();
            break;

        case E_STATE.EVENT:
            if (EventManager.Instance.IsEventFinish())
            {
                EventManager.Instance.DestroyParts();

                //次から再生しないようにフラグ更新
                VConfigData.SetTutorialFlag(2, true);

                //チュートリアルのイベント終了
                if (SceneManager.Instance.BannerType == TerritoryBannerType.TBT_COMPETITION)
                {
                    state = E_STATE.BANNER_CHECK;
                }
                else
                {
                    state = E_STATE.FINISH;
                }
            }
            break;

        case E_STATE.BANNER_CHECK:
                // The banner type is cleared first, so the check runs only once; a CompetitionID
                // of 0 holds the scene in WAIT until the error dialog closes.
                SceneManager.Instance.BannerType = TerritoryBannerType.INVALID_TERRITORY_BANNER_TYPE;
                if (DataManager.GetVPlayer().CompetitionID == 0)
                {
                    state = E_STATE.WAIT;
                    //CPの無効な結果なので、どうにかしてもらう
                    //ユーザーが無効なcpのデータ情報を持っているエラー
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MSG_ERROR_BANNER);
                    UIManager.Instance.CreateConfirmDialog(msg, FinishTerritoryBannerErrDlg);
                }
                else
                {
                    state = E_STATE.FINISH;
                }
            break;
        }
    }

    /// <summary>
    /// CPバナーのエラー処理ダイアログの戻り値
    /// </summary>
    /// <param name="btn"></param>
    protected void FinishTerritoryBannerErrDlg(ConfirmDialog.E_BTN btn)
    {
        // Any button of the error dialog resumes normal updates.
        state = E_STATE.FINISH;
    }


    //固定アップデート.
    protected override void FixedUpdateScene()
    { }

    //─────────────────────────────────────────────────────────────────

    /// <summary>
    /// トレーニング成功
    /// </summary>
	private bool CB_TRAINING_SUCCESS(Proto _proto, object _param)
    {
        // Moves on to the atlas wait, and sets sceneState to UPDATE below so UpdateScene starts
        // being called.
        state = E_STATE.CREATE_ATLAS;

        NetUtil.PutConnecting(false);

        //共通処理
        NetUtil.CB_TRAINING_SUCCESS(_proto, _param);	
    
        //リソース非同期取得開始
        ResourceManager.Instance.StartLoad(false, false);

        sceneState = SceneState.UPDATE;

        return true;
    }

    /// <summary>
    /// トレーニング失敗
    /// </summary>
	private bool CB_TRAINING_FAILED(Proto _proto, object _param)
    {
        NetUtil.PutConnecting(false);

        // The scene is finished before the retry dialog, since the scene build cannot continue
        // without the reply.
        FinishBuildScene();

        //リトライが必要である旨を表示
        NetErrorDialog.RetryYesNoDialog((JSONPack)_param, ResultNetErrorYesNo);

		return NetUtil.CB_PROTO_FAILED(_proto,_param);
    }

    /// <summary>
    /// エラーでリトライダイアログの処理
    /// </summary>
    /// <param name="isYes"></param>
    private void ResultNetErrorYesNo(bool isYes)
    {
        if (isYes)
        {
            //もう一度リクエストをする
            NetUtil.PutConnecting(true);
            // The retry reuses the same callbacks, so a success rejoins the normal path.
            NetUtil.Training(CB_TRAINING_SUCCESS, CB_TRAINING_FAILED);
        }
        else
        {
            //タイトルに戻す
            NetErrorDialog.ReturnTitleDialog();
        }
    }
}
