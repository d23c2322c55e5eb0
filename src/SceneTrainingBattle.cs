/*
 * Sets up the training battle scene around a TrainingBattleController. Loading flags DeckManager
 * for training, adds the controller, requests its resources and re-randomises the quiz answers
 * each time. InitScene plays the BGM, builds the controller, then initialises it from saved
 * suspend data if any loads, or from scratch. The base initialisation waits for
 * FinishInitCallback. Per-frame and fixed updates drive the controller and its answer timer.
 */
using UnityEngine;


/// <summary>
/// 対戦シーンクラス.
/// </summary>
public class SceneTrainingBattle : SceneBase
{
    //--------------------------------------------------------------
    // 変数.
    private TrainingBattleController btlCtrl;
    private E_BGM battleBgmLabel = E_BGM.TRAINING;
    public E_BGM BattleBGMLabel { get { return battleBgmLabel; } }
    //--------------------------------------------------------------
    // 関数.

    protected override void AwakeFirst()
    {
        sceneCameraName = "CameraBattle";
    }

    //最初のリクエストロード.
    protected override void RequestLoadFirst()
    {
        base.RequestLoadFirst();
    }

    //最初のロードが終わったか.
    protected override bool IsFinishFirstLoad()
    {
        return base.IsFinishFirstLoad();
    }


    //リクエストロード.
    protected override void RequestLoad()
    {
        //対戦の決定情報はDeckManagerから取ってくることにしました.
        DeckManager.Instance.IsTraining = true;

        btlCtrl = gameObject.AddComponent<TrainingBattleController>();

        btlCtrl.RequestResourceLoad();

        //トレーニングなので回答を乱数で決める処理を毎回する
        btlCtrl.ResetQuizData();
    }

    //初期化.
    protected override void InitScene()
    {
        SoundManager.Instance.PlayBGM(battleBgmLabel);

        btlCtrl.Create();

        if (BattleSuspendManager.LoadSuspendData())
        {
            BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData = BattleSuspendManager.GetSuspendData();

            //中断データから初期化をする
            btlCtrl.InitializeFromSuspendData(suspendData, FinishInitCallback);
        }
        else
        {
            //通常の初期化
            btlCtrl.Initialize(FinishInitCallback);
        }
    }

    /// <summary>
    /// Completes the scene start only once the controller has finished initialising, on either
    /// path.
    /// </summary>
    private void FinishInitCallback()
    {
        base.InitScene();
    }

    //アップデート.
    protected override void UpdateScene()
    {
        btlCtrl.OnUpdate();
    }

    //固定アップデート.
    protected override void FixedUpdateScene()
    {
        // The answer timer advances on the fixed timestep.
        btlCtrl.UpdateAnswerTimer();
    }
}
