/*
 * Loads and runs the battle scene on top of SceneBase. Before the first load, it reserves every
 * tutorial event the quest's battles could trigger and opens a tips dialog. The scene load adds
 * the battle controller and the turn-display manager and queues their resources. Init restores a
 * suspended battle when save data loads, or starts fresh; the controller's finish callback moves
 * the scene to UPDATE.
 */
using UnityEngine;

public class SceneBattle : SceneBase
{
	private BattleController btlCtrl;

	/// <summary>
	/// Runs before CameraManager.Init in AwakeApp, so the battle camera name is used.
	/// </summary>
	protected override void AwakeFirst()
	{
		sceneCameraName = "CameraBattle";
	}

	protected override void RequestLoadFirst()
	{
		BattleTutorial tutModule = gameObject.GetComponent<BattleTutorial>();
		if( tutModule == null )
		{
			tutModule = gameObject.AddComponent<BattleTutorial>();
		}

		// ロード前に必要なイベントをリザーブ
		int areaID = DeckManager.Instance.areaID;
		int questID = DeckManager.Instance.questID;
		int BattleCount = DeckManager.Instance.GetQuestData().BattleCount;
		System.Collections.Generic.List<ushort> lstEventID = new System.Collections.Generic.List<ushort>();
		// 特例:アドバタイズメントはエリア1-1の開始タイミングでだけ発生します
		if( areaID < 0 && questID < 0 )
		{
			BattleTutorial.BtlTutEvent evt = tutModule.IsExecuteTutorial( -1, 0, 1, BattleTutorial.TutTiming.START );
			if( evt != null )
			{
				lstEventID.Add( evt.EventID );
			}
		}
		// 戦闘数分
		for( int battle = 0; battle < BattleCount; ++battle )
		{
			// 3タイミング分
			for( BattleTutorial.TutTiming timing = BattleTutorial.TutTiming.START; timing < BattleTutorial.TutTiming.MAX_TUT_TIMING; ++ timing )
			{
				BattleTutorial.BtlTutEvent evt = tutModule.IsExecuteTutorial(areaID, questID, battle + 1, timing );
				if( evt != null )
				{
					lstEventID.Add( evt.EventID );
				}
			}
		}
		// リザーブ開始
		EventManager.Instance.ReserveEventData( lstEventID.ToArray() );

		base.RequestLoadFirst();

		// The tips dialog stays up through loading and is closed at the start of InitScene.
		UIManager.Instance.CreateTipsDialog();
	}

	protected override bool IsFinishFirstLoad()
	{
		return EventManager.Instance.IsFinishBuild();
	}

	/// <summary>
	/// Components are reused if already present on the object; otherwise they are added.
	/// </summary>
	protected override void RequestLoad()
	{
		btlCtrl = gameObject.AddComponent<BattleController>();
		btlCtrl.RequestResourceLoad();

        btlCtrl.ResetQuizData();

		// 手番表示用オブジェクトの作成
		TenkoManager tenkoMgr = gameObject.GetComponent<TenkoManager>();
		if( tenkoMgr == null ) { tenkoMgr = gameObject.AddComponent<TenkoManager>(); }
		tenkoMgr.RequestResourceLoad();
	}

	protected override void InitScene()
	{
		UIManager.Instance.CloseTipsDialog();

		btlCtrl.Create();

		// セーブデータファイルがあるか判定
		if ( BattleSuspendManager.LoadSuspendData() )
		{
			BtlSuspend.S_BATTLE_SUSPEND_DATA data = BattleSuspendManager.GetSuspendData();

			// セーブデータからの初期化開始
			btlCtrl.InitializeFromSuspendData(data, FinishInitCallback);
		}
		else
		{
			// 初期化開始
			btlCtrl.Initialize( FinishInitCallback );
		}
	}

	private void FinishInitCallback()
	{
		base.InitScene();
	}

	protected override void UpdateScene()
	{
		// この中で「FinishScene()」を呼ぶと、クエスト完了フローに入る
		// ※詳しくは「BattleController.cs」の「updateExec()」を参照すること
		btlCtrl.OnUpdate();
	}
	
	/// <summary>
	/// Called only in UPDATE, at the fixed step, so the answer timer advances independently of the
	/// frame rate.
	/// </summary>
	protected override void FixedUpdateScene()
	{
		btlCtrl.UpdateAnswerTimer();
	}

}
