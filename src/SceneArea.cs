/*
 * Drives the area scene through the SceneBase loading sequence. The first-load step may build
 * tutorial event data, and RequestLoad adds the three UI components and queues their atlases. Once
 * the scene initializes, it sends a job command to the server. A successful reply initializes the
 * components, and the scene only reaches the update state when JobSelectManager calls back
 * FinishCreateUI. Until then isFinishNet keeps UpdateScene from ticking the components. A failed
 * reply shows a retry dialog that either resends the same command or returns to the title.
 */
using UnityEngine;

public class SceneArea : SceneBase
{
	JobSelectManager jobMgr;
	MainCommand mainCommand;
	UserStatus userStatus;

	private bool isFinishNet;


	#region SEQ Load
	/// <summary>
	/// Called from the LOAD_FIRST state. At most one event build is requested, from the first
	/// branch that matches. The skip branch builds event 43 when progress is above 31 and the START
	/// tutorial flag has not yet occurred.
	/// </summary>
	protected override void RequestLoadFirst()
	{
		if( TutorialManager.IsCurrentProgress( eTutorial.TERRITORY_EVENT ) )
		{
			TutorialManager.Instance.RequestEventBuild( eTutorial.TERRITORY_EVENT );
		}
		else if( TutorialManager.IsCurrentProgress( eTutorial.GACHA_EV_INTRO ) )
		{
			TutorialManager.Instance.RequestEventBuild( eTutorial.GACHA_EV_INTRO );
		}
		else if( TutorialManager.IsCurrentProgress( eTutorial.EV_MITAMA_END ) )
		{
			TutorialManager.Instance.RequestEventBuild( eTutorial.EV_MITAMA_END );
		}
		// チュートリアルのスキップ
		else if( (int) TutorialManager.TutorialProgress > 31 &&
				 DataUtil.IsOccurredTutorial( TutorialFlagID.START ) == false )
		{
			EventManager.Instance.BuildEventData( 43 );
		}

		base.RequestLoadFirst();
	}

	/// <summary>
	/// WAIT_LOAD_FIRST polls this only after the resource queue is idle, so the scene does not
	/// advance until EventManager also reports its build finished.
	/// </summary>
	protected override bool IsFinishFirstLoad()
	{
		return EventManager.Instance.IsFinishBuild();
	}
	
	/// <summary>
	/// The FinishCreateUI callback is handed to jobMgr before jobMgr.Initialize runs, so it is
	/// already registered when jobMgr reports that its UI is built.
	/// </summary>
	private bool CB_JOB_COMMAND_SUCCESS( Proto _proto, object _param )
	{
		NetUtil.CB_JOB_COMMAND_SUCCESS( _proto, _param );

		jobMgr.SetFinishCreateUI( FinishCreateUI );

		AtlasManager.Instance.GetMitamaStillAtlases();
		jobMgr.Initialize();
		mainCommand.Initialize();
		userStatus.Initialize();

		return true;
	}

	/// <summary>
	/// The cast requires the failure parameter to be a JSONPack; the dialog result is handled later
	/// by ResultNetErrorYesNo.
	/// </summary>
	private bool CB_PROTO_FAILED( Proto _proto, object _param )
	{
		// ネットワークエラーです
		JSONPack jsonPack = (JSONPack)_param;
		NetErrorDialog.RetryYesNoDialog( jsonPack, ResultNetErrorYesNo );

		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	
	/// <summary>
	/// Yes resends the same job command with the same callbacks, so repeated failures keep
	/// returning to this dialog; No leaves through the title dialog instead.
	/// </summary>
	private void ResultNetErrorYesNo( bool isYes )
	{
		if( isYes )
		{
			UIManager.Instance.SetDispNowLoading( true );
			NetUtil.JobCommand( CB_JOB_COMMAND_SUCCESS, CB_PROTO_FAILED );
		}
		else
		{
			NetErrorDialog.ReturnTitleDialog();
		}
	}

	/// <summary>
	/// Runs inside AwakeApp after the managers are initialized, so the components added here exist
	/// before InitScene sends the job command.
	/// </summary>
	protected override void RequestLoad()
	{
		// サウンド読込
		SoundManager.Instance.PlayBGM( E_BGM.MAIN );

		jobMgr		= gameObject.AddComponent<JobSelectManager>();
		mainCommand	= gameObject.AddComponent<MainCommand>();
		userStatus	= gameObject.AddComponent<UserStatus>();

		string bundleName = AtlasManager.Instance.GetAtlasResourceName( AtlasManager.AtlasType.Type.AT_LOGIN );
		AtlasManager.Instance.RequestResourceLoadAsync( bundleName, AtlasManager.ResourceType.ATLAS, null );

		// These branches repeat the conditions of RequestLoadFirst, so event resources are
		// requested only in the cases where event data was built.
		if( TutorialManager.IsCurrentProgress( eTutorial.TERRITORY_EVENT ) )
		{
			EventManager.Instance.RequestResourceLoad();
		}
		else if( TutorialManager.IsCurrentProgress( eTutorial.GACHA_EV_INTRO ) )
		{
			EventManager.Instance.RequestResourceLoad();
		}
		else if( TutorialManager.IsCurrentProgress( eTutorial.EV_MITAMA_END ) )
		{
			EventManager.Instance.RequestResourceLoad();
		}
		// チュートリアルのスキップ
		else if( (int)TutorialManager.TutorialProgress > 31 &&
				 DataUtil.IsOccurredTutorial( TutorialFlagID.START ) == false )
		{
			EventManager.Instance.RequestResourceLoad();
		}

		bool	loadCompetitionAtlas	= true;
		if( loadCompetitionAtlas )
		{
			string	competitionBundleName = "bundle/atlas/training/reception/CompetitionHistory";
			AtlasManager.Instance.RequestResourceLoadAsync( competitionBundleName, AtlasManager.ResourceType.ATLAS, null );
		}

		string[]		names = AtlasManager.Instance.GetMitamaStillAtlasNames();
		// Static load mode is switched on only around the still-atlas requests and switched off
		// again straight after the loop.
		ResourceManager.Instance.SetLoadModeStatic( true );
		for( int i = 0; i < names.Length; i++ )
		{
			AtlasManager.Instance.RequestResourceLoadAsync( names[i], AtlasManager.ResourceType.ATLAS, null );
		}
		ResourceManager.Instance.SetLoadModeStatic( false );
	}
	
	/// <summary>
	/// SceneBase has already moved to INIT_WAIT before calling this, so the scene idles there until
	/// FinishCreateUI runs.
	/// </summary>
	protected override void InitScene()
	{
		UIManager.Instance.SetDispNowLoading( true );
		NetUtil.JobCommand( CB_JOB_COMMAND_SUCCESS, CB_PROTO_FAILED );
	}
	#endregion

	protected override void UpdateScene()
	{
		if( isFinishNet )
		{
			jobMgr.OnUpdate();
			mainCommand.OnUpdate();
			userStatus.OnUpdate();
		}
	}

	/// <summary>
	/// base.InitScene calls FinishBuildScene, which moves the state to UPDATE; isFinishNet then
	/// lets UpdateScene drive the components.
	/// </summary>
	private void FinishCreateUI()
	{	
		base.InitScene();
		isFinishNet = true;
	}
}
