/*
 * Drives the job selection screen for the area and job type held in DeckManager.Instance.
 * Initialize restarts a frame-by-frame state machine in Update: it waits for the event build, runs
 * InitAfter to request textures and create the panel root, waits for atlas loads to drain, then
 * runs OnCreate, which builds the background, area header, bonus banner and one button row per
 * job. Tapping a row sends a job request chosen by job type, and callbacks handle success,
 * play-point shortage, recovery, purchase prompts and retries. Release effects for NEW and CLEAR
 * marks run one after another, and FixedUpdate refreshes the bonus labels about once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 任務選択画面の全体処理クラス
/// </summary>
public class JobSelect : JobSelectUIBase
{
	/// <summary>
	/// 呼び出し状態
	/// </summary>
	private enum JobSelectState
	{
		/// <summary>
		/// Update moves INIT_FIRST to WAIT_INIT_FIRST on the next frame, WAIT_INIT_FIRST to
		/// WAIT_LOAD once EventManager reports the build finished (calling InitAfter on the way),
		/// WAIT_LOAD to INIT once AtlasManager has no pending load requests, and INIT runs
		/// OnCreate, which sets UPDATE. Update has no case for UPDATE, so the machine stays idle
		/// until Initialize restarts it.
		/// </summary>
		INIT_FIRST,			// 1度目の初期化処理
		WAIT_INIT_FIRST,	// 1度目の初期化処理の完了待ち
		REQ_LOAD,			// テクスチャ読み込み依頼
		WAIT_LOAD,			// 読み込み待ち
		INIT,				// 初期化
		UPDATE,				// 通常の更新
		
		MAX_STATE,
		/// <summary>
		/// Starting value of jobSelectState. Update matches no case for it, so nothing is built
		/// until Initialize sets INIT_FIRST.
		/// </summary>
		INVALID = -1,
	}

	/// <summary>
	/// Result of GetJobState. Jobs below the release manager's current job ID are DONE_MRK;
	/// otherwise the release manager's play and clear flags pick DONE_MRK, NONE_MRK or NEW_MRK.
	/// </summary>
	private enum E_JOB_STATE
	{
		NEW_MRK = 0,
		NONE_MRK,
		DONE_MRK,
	}

	/// <summary>
	/// Screen coordinates and sizes for the layout. Some members are derived from others, so
	/// changing a base value moves the members built from it.
	/// </summary>
	private enum E_LAYOUT
	{ 
		AREA_INFO_BASE_0_X = -24,
		AREA_INFO_BASE_0_Y = 153,
		AREA_INFO_BASE_0_W = 594,
		AREA_INFO_BASE_0_H = 218,

		ORNER_STILL_X = 0,
		ORNER_STILL_Y = 158,

		ORNER_NAME_BASE_X = -50,
		ORNER_NAME_BASE_Y = 336,
		ORNER_NAME_BASE_W = 264,
		ORNER_NAME_BASE_H = 28,

		/// <summary>
		/// Derived from the name base: -50 + 138 + 100 = 188.
		/// </summary>
		ORNER_NAME_X = ORNER_NAME_BASE_X + 138 + 100,
		ORNER_NAME_Y = 349,

		BONUS_BASE_X = 152,
		BONUS_BASE_Y = 160,
		BONUS_BASE_W = 388,
		BONUS_BASE_H = 28,

		/// <summary>
		/// 152 + 366 = 518, the same X as TIME_X; the Y is 160 + 13 = 173.
		/// </summary>
		BONUS_STR_X = BONUS_BASE_X + 366,
		BONUS_STR_Y = BONUS_BASE_Y + 13,

		/// <summary>
		/// 90 + 128 = 218.
		/// </summary>
		AREA_NAME_X = 90 + 128,
		AREA_NAME_Y = 202,

		TIME_X = 518,
		TIME_Y = 257,

		SERIHU_BASE_X = 188,
		SERIHU_BASE_Y = 270,
		SERIHU_BASE_W = 348,
		SERIHU_BASE_H = 92,

		/// <summary>
		/// 188 + 42 + 20 = 250 on X and 270 + 18 = 288 on Y, inside the speech base rectangle.
		/// </summary>
		SERIHU_STR_X = SERIHU_BASE_X + 42 + 20,
		SERIHU_STR_Y = SERIHU_BASE_Y + 18,

		JOB_EXPLAIN_BASE_X = 10,
		JOB_EXPLAIN_BASE_Y = 380,
		JOB_EXPLAIN_X = 2,
		JOB_EXPLAIN_Y = 2,

		JOB_ORNER_NAME_BASE_X = 10,
		JOB_ORNER_NAME_BASE_Y = 350,
		JOB_ORNER_NAME_X = 2,
		JOB_ORNER_NAME_Y = 2,

		ACTION_POWER_STR_X = 399,
		ACTION_POWER_STR_Y = 114,

		BATTLE_COUNT_STR_SENTOU_X = 399,
		BATTLE_COUNT_STR_SENTOU_Y = 141,

		JOB_NAME_X = 70,
		JOB_NAME_Y = 29,

		FOCUS_JOB_NAME_X = 42,
		FOCUS_JOB_NAME_Y = 52,

		BACK_BTN_X = 0,
		BACK_BTN_Y = 112,

		MASK_X = 0,
		MASK_Y = 112,
		MASK_W = 540,
		MASK_H = 740,

		JOB_LIST_X = 46,
		JOB_LIST_Y = 315,
		JOB_LIST_W = 494,
		JOB_LIST_H = 541,

		JOB_ITEM_W = 444,
		JOB_ITEM_H = 92,

		/// <summary>
		/// Aliases of the job list origin, so they equal 46 and 315 and follow any change to
		/// JOB_LIST_X and JOB_LIST_Y.
		/// </summary>
		TOP_LIST_X = JOB_LIST_X,
		TOP_LIST_Y = JOB_LIST_Y,

		JOB_ATTR_MRK_X = 393,  
		JOB_ATTR_MRK_Y = 4,	
		JOB_ATTR_MRK_STEP = 28,
		
		JOB_STATE_MRK_X = -14,
		JOB_STATE_MRK_Y = -5,				
	}

	// 最大表示数
	private int MAX_DISP_NUM = 3;	   // 一度に表示できる最大数

	// 関連オブジェクト
	private GameObject						objJobPanel;		// 任務画面のベース
	/// <summary>
	/// Destroyed by both DestroyObject and DestroyListObject.
	/// </summary>
	private GameObject						objAreaList;		// エリア選択の一覧ベース

	/// <summary>
	/// Parent of the bonus banner base and the bonus strings, created by CreateBonus only when
	/// there is bonus text. UpdateBonus destroys it once both time strings become empty. The
	/// limit-time labels are not under it; they hang from objJobPanel.
	/// </summary>
	private GameObject						bonusRootObj;

	// 各種テスクチャ
	private GameObject[]					jobBtn;				// 任務選択一覧のボタン
	/// <summary>
	/// Parallel to jobBtn with one entry per job. CreateJobListParts creates each mask inactive,
	/// and SetDisableJob reads the mask's BoxCollider at the same index as the button.
	/// </summary>
	private GameObject[]					btnMask;			// 任務選択一覧のボタンが押せないときに使用するマスク
	
	/// <summary>
	/// Set in OnCreate before CreateJobScene runs, because GetTopJobID reads it for special jobs
	/// while the rows are built.
	/// </summary>
	private FArraySpecialAreaData			specialAreaData;
	
	/// <summary>
	/// Fetched from this GameObject in InitAfter. Almost every later step calls into it, so no
	/// build or callback method may run before the state machine has passed InitAfter.
	/// </summary>
	private JobSelectManager				jobMgr;

	/// <summary>
	/// Holds min(MAX_DISP_NUM, job count) entries, one per top row; ResetPosition and AnimeJobBtn
	/// index it with the same bound.
	/// </summary>
	private AnimationObject[]				animeObj;

	private bool							isDispList;			// エリアリストが表示されているか
	private int								validNum;			// エリアリストの表示数

	/// <summary>
	/// Raised by SelectedRecoverYesNoDialog when the player holds too few items for recovery.
	/// Update then tries each frame to open the purchase prompt and clears the flag once UIManager
	/// accepts the dialog.
	/// </summary>
	private bool							isRequestDispYS;
	private bool							isDispYS;

	/// <summary>
	/// Set in CreateAreaInfoUI from JobSelectUtil for the current area and type, and used as the
	/// atlas of the client still sprite.
	/// </summary>
	private UIAtlas							jobClientAtlas;
	/// <summary>
	/// Copied from jobMgr in CreateJobListParts, after OnCreate has called SetBossStillAtlas; boss
	/// stills and the multi-target branch still are drawn from it.
	/// </summary>
	private UIAtlas							bossStillAtlas;

	/// <summary>
	/// Read only by Update. The value must move through the states in order; setting INIT directly
	/// would call OnCreate without jobMgr or a panel root.
	/// </summary>
	private JobSelectState					jobSelectState		= JobSelectState.INVALID;

	/// <summary>
	/// Copied from DeckManager in InitAfter. Some methods read this copy and others read
	/// DeckManager.Instance.JobType directly, so the two must agree while the screen is alive.
	/// </summary>
	private JobType							jobType				= JobType.INVALID_JOB_TYPE;

	/// <summary>
	/// Index into mrkSprName advanced by NewMrkAnimation; it runs from 0 to 4 and wraps back to 0.
	/// </summary>
	private int								mrkIdx				= 0;
	/// <summary>
	/// Frame names written in turn onto every sprite in mrkSpr by NewMrkAnimation.
	/// </summary>
	private string[]						mrkSprName			= new string[]{ "com_icon_new",
																				"com_icon_new_00",
																				"com_icon_new_01",
																				"com_icon_new_02",
																				"com_icon_new_03" };

	// 新着アニメーション用
	List<UISprite>							mrkSpr				= new List<UISprite>(); 

	/// <summary>
	/// UpdateBonus rewrites the text of this label and the three below each second whenever the
	/// label is not null.
	/// </summary>
	private UILabel							bonusUILabel		= null;		// ボーナス情報ラベル
	private UILabel							limitTimeUILabel	= null;		// 有効期間ラベル

	private UILabel							branchBonusUILabel		= null;		// ボーナス情報ラベル
	private UILabel							branchLimitTimeUILabel	= null;		// 有効期間ラベル

	/// <summary>
	/// Added to this GameObject by SetDisableJob only for the tutorial case on normal job 1. Every
	/// other use checks it for null first.
	/// </summary>
	private TutorialArrow					tutArrow			= null;

	/// <summary>
	/// Built only when there are more jobs than MAX_DISP_NUM and left null otherwise, so each use
	/// checks it for null.
	/// </summary>
	private UIScrollList					list				= null;

	/// <summary>
	/// True while each row shows its normal info root and hides its sub-quest root.
	/// TapSwitchJobInfoBtn flips it; OnCreate resets it to true before each build.
	/// </summary>
	private bool							isDispJobNormalInfo = true;

	// Active state given to the panel once OnCreate has built it.
	private bool							isJobPanelActive	= true;

	/// <summary>
	/// Computed in OnCreate before CreateJobScene. When false, subQuestInfoRoot is not allocated
	/// and neither the sub-quest panels nor the switch button are built.
	/// </summary>
	private bool							isCreateSubQuest;

	/// <summary>
	/// Both lists are filled in the same loop with one entry per job, so index i in each refers to
	/// the same row and TapSwitchJobInfoBtn can walk them together.
	/// </summary>
	private List<GameObject>				jobInfoRoot;		// 任務選択一覧用のオブジェクト格納ルート
	private List<GameObject>				subQuestInfoRoot;	// サブクエスト情報表示用ルート

	/// <summary>
	/// Rows that the release effects play over. They are set provisionally to rows 0 and 1 and then
	/// replaced by the rows that actually receive a NEW or CLEARED mark needing an effect.
	/// </summary>
	private GameObject						clearMrkParent;
	private GameObject						newMrkParent;

	/// <summary>
	/// Mark sprites created with alpha 0 for rows that need a release effect; the finish callbacks
	/// and CB_JOB_SUCCESS set their alpha back to 1.
	/// </summary>
	private GameObject						newMrkObj;
	private GameObject						clearMrkObj;

	/// <summary>
	/// Effect components added to this GameObject. DestroyObject and CB_TERRITORY_SUCCESS destroy
	/// them, and several callbacks force them to finish first.
	/// </summary>
	private	NewMrkEffect					newMrkEffect;
	private	ClearMrkEffect					clearMrkEffect;
	/// <summary>
	/// Hold the 48 by 48 mark area starting at x 38 and y 398 + 132 * row; they are passed to the
	/// effects when these start.
	/// </summary>
	private RECTS16							newMrkRect			= new RECTS16();
	private RECTS16							clearMrkRect		= new RECTS16();

	/// <summary>
	/// Raised by IsNeedRelease during the row build. After the loop they decide which effect runs
	/// first: CLEAR when both are set, then NEW from the clear finish callback.
	/// </summary>
	private bool							isExistReleaseNew	= false;
	private bool							isExistReleaseClear	= false;

	/// <summary>
	/// Accumulates time in FixedUpdate and resets to zero at 1.0 second, so UpdateBonus runs about
	/// once per second.
	/// </summary>
	private float							oneMinuteTimer		= 0.0f;

	/// <summary>
	/// Turned on at the end of OnCreate and off in DestroyObject; it gates UpdateBonus so labels
	/// are not refreshed after the panel is gone.
	/// </summary>
	private bool							isUpdateBonus		= false;

	/// <summary>
	/// Passed with each job request. It is true only for the request sent after the player agrees
	/// to recover in SelectedRecoverYesNoDialog, and reset to false on each new tap and each
	/// failure.
	/// </summary>
	private bool							isRecovery			= false;

	/// <summary>
	/// Set while the recovery prompt from result code 6 is open. Update closes that prompt once the
	/// player's play points reach the selected quest's cost.
	/// </summary>
	private bool							isCheckPlayPoint	= false;


	/// <summary>
	/// Alternates the general and branch bonus labels. Created only when both bonus strings exist,
	/// and ticked by Update through OnUpdate.
	/// </summary>
	private FadeUILabel						fadeUILabel			= null;

	/// <summary>
	/// 任務選択一覧が表示されているかの取得
	/// </summary>
	public bool IsDispList
	{
		get
		{
			return isDispList;
		}
	}

	/// <summary>
	/// オブジェクトの破棄
	/// </summary>
	public void DestroyObject()
	{
		// Tears down the panel, the area list, both atlases and both effects. The root lists are
		// only cleared here; their objects are not destroyed one by one.
		Destroy( objJobPanel );
		Destroy( objAreaList );
		
		// jobMgr is still null if the state machine never reached InitAfter.
		if( jobMgr != null )
		{
			jobMgr.DestroyJobClientAtlas();
			jobMgr.DestroyBossStillAtlas();
		}

		Destroy( newMrkEffect );
		Destroy( clearMrkEffect );

		// Stops FixedUpdate from writing to labels that were destroyed with the panel.
		isUpdateBonus = false;
		isDispList = false;

		if( jobInfoRoot != null )
		{
			jobInfoRoot.Clear();
		}

		if( subQuestInfoRoot != null )
		{
			subQuestInfoRoot.Clear();
		}
	}

	/// <summary>
	/// エリアリストオブジェクトの破棄
	/// </summary>
	public void DestroyListObject()
	{
		Destroy( objAreaList );
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide()
	{
 		// Only deactivates the panel; every object stays alive so Show can bring it back without a
 		// rebuild.
 		objJobPanel.SetActive( false );
	}

	/// <summary>
	/// 背景の表示
	/// </summary>
	public void Show()
	{
		// Besides reactivating the panel, sets the back-button callback and the title again, as
		// CreateJobScene does, so they match this screen once it is shown.
		objJobPanel.SetActive( true );
		jobMgr.SetBackBtnCallbackFunc( "ClickedJobBackButton" );
		string territoryName = JobSelectUtil.GetTerritoryName( DeckManager.Instance.territoryID, jobType );
		jobMgr.SetTitleLabel( territoryName );
		if( tutArrow != null )
		{
			tutArrow.SetEnable( true );
		}
	}

	/// <summary>
	/// アニメーションの終了後に座標を設定する
	/// </summary>
	public void ResetPosition()
	{
		// Resets only the rows that have animation objects, bounded the same way as AnimeJobBtn.
		int num = Mathf.Min( MAX_DISP_NUM, validNum );	// 最大表示数制限
		for( int i = 0; i < num; ++i )
		{
			animeObj[ i ].ResetTransform();
		}
	}

	/// <summary>
	/// 任務の解放
	/// </summary>
	/// <param name="releasedJobID">Released job I.</param>
	public void ReleaseJob( int releasedJobID )
	{
		// Rebuilds the screen only when the released job belongs to the area on show; a release
		// for another area leaves everything as it is.
		FArrayJobData jobData = DataManager.GetArrayJob();
		int belongAreaID = jobData.GetBelongAreaID( releasedJobID );
		int areaID = DeckManager.Instance.areaID;

		// Also skipped when the panel was never built, since objJobPanel is then null.
		if( objJobPanel != null && areaID == belongAreaID )
		{
			bool isActive = objJobPanel.activeSelf;
			Destroy( objJobPanel );
			// Initialize only resets the state machine. objJobPanel is replaced with a new object
			// a few frames later in InitAfter, so the saved state is applied in OnCreate once the
			// new panel is built.
			Initialize();
			isJobPanelActive = isActive;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Restarting from INIT_FIRST makes Update run InitAfter on a later frame, wait for loads
		// and call OnCreate again, so the whole screen is rebuilt.
		jobSelectState = JobSelectState.INIT_FIRST;

		// 仲間選択チュートリアル
		if(TutorialManager.IsTutorial() && TutorialManager.IsCurrentProgress(eTutorial.SEL_FRIEND)) {
			// Requests the tutorial event build only while the friend-select step is the current
			// tutorial progress.
			TutorialManager.Instance.RequestEventBuild(eTutorial.SEL_FRIEND);
		}
	}
	
	/// <summary>
	/// 1度目以外の初期化
	/// </summary>
	private void InitAfter()
	{
		// Runs once per Initialize from WAIT_INIT_FIRST. It queues both texture loads for the
		// current area and type; WAIT_LOAD then waits until AtlasManager has no pending requests
		// before OnCreate uses the atlases.
		jobMgr = base.gameObject.GetComponent<JobSelectManager>();

		jobType = DeckManager.Instance.JobType;
		int areaId = DeckManager.Instance.areaID;

		jobMgr.RequestLoadBossStillTexture( areaId, jobType );
		jobMgr.RequestLoadJobClientTexture( areaId, jobType );

		// 3分割の為の読み出し開始
		ResourceManager.Instance.StartLoad();

		// A bare holder with no parent yet; CreateBase moves it next to the background sprite and
		// puts the sprite under it.
		objJobPanel = new GameObject( "JobBase" );
	}

	/// <summary>
	/// 初期化時の処理
	/// </summary>
	private void OnCreate()
	{
		// Order matters here: the boss atlas is set before CreateJobScene copies
		// jobMgr.BossStillAtlas, and the release flags are cleared before the rows are built
		// because IsNeedRelease raises them during the build.
		jobMgr.SetBossStillAtlas();

		specialAreaData = DataManager.GetArraySArea();

		isExistReleaseNew = false;
		isExistReleaseClear = false;
		isCheckPlayPoint = false;
		isCreateSubQuest = IsCreateSubQuest();

		isDispJobNormalInfo = true;

		CreateJobScene();

		// Applies the active state saved by ReleaseJob, then restores the default so a later plain
		// Initialize shows the panel.
		objJobPanel.SetActive( isJobPanelActive );
		isJobPanelActive = true;

		isUpdateBonus = true;
		oneMinuteTimer = 0.0f;

		// Started by name so that CB_TERRITORY_SUCCESS can stop it with StopCoroutine and the same
		// name; Unity only stops string-started coroutines that way.
		StartCoroutine( "NewMrkAnimation" );

		// Leaving INIT here is what keeps Update from calling OnCreate again on the next frame.
		jobSelectState = JobSelectState.UPDATE;

		UIManager.Instance.FadeIn();
	}
	
	/// <summary>
	/// サブクエストを作成するか
	/// </summary>
	/// <returns>作成する為ならtrue</returns>
	private bool IsCreateSubQuest()
	{
		// Asks JobSelectUtil whether the current area and job type contain sub-quests.
		DeckManager dMgr = DeckManager.Instance;
		return JobSelectUtil.IsExistSubQuestInArea( dMgr.areaID, dMgr.JobType );
	}

	/// <summary>
	/// 任務シーンの作成
	/// </summary>
	private void CreateJobScene()
	{
		// CreateBase has to run first: it creates the background and places objJobPanel, which
		// every later part is attached to.
		int areaId = DeckManager.Instance.areaID;

		// 背景の作成
		CreateBase();

		// 説明文等々の作成 
		CreateAreaInfoUI();

		// 任務一覧パーツ作成
		CreateJobListParts( areaId );

		// タイトル設定
		string territoryName = JobSelectUtil.GetTerritoryName( DeckManager.Instance.territoryID, jobType );
		jobMgr.SetTitleLabel( territoryName );

		// 戻るボタンのコールバックを設定
		jobMgr.SetBackBtnCallbackFunc( "ClickedJobBackButton" );

		// 通常情報と補助情報を切り替える為のボタンを作成
		if( isCreateSubQuest )
		{
			// Built only when sub-quests exist, which is also the only case where subQuestInfoRoot
			// has entries to switch.
			CreateJobInfoSwitchBtn();
		}
	}

	/// <summary>
	/// 前回表示の切り替え
	/// </summary>
	private void TapSwitchJobInfoBtn()
	{
		// Example: with isDispJobNormalInfo true, each job info root is hidden, each sub-quest
		// root is shown, and the flag then becomes false. It relies on both lists having the same
		// length, which CreateJobListParts guarantees whenever the switch button exists.
		for( int i = 0; i < jobInfoRoot.Count; ++ i )
		{
			jobInfoRoot[i].SetActive( !isDispJobNormalInfo );
			subQuestInfoRoot[i].SetActive( isDispJobNormalInfo );
		}

		isDispJobNormalInfo = !isDispJobNormalInfo;
	}

	/// <summary>
	/// 任務選択ボタン
	/// </summary>
	/// <param name="obj">
	/// 選択任務のゲームオブジェクト.
	/// </param>
	private void ClickedJobButton( GameObject obj )
	{
		// Each row button is named with its job ID in CreateJobListParts, so the name parses back
		// to the quest ID, which is stored in DeckManager for the callbacks and retries.
		int questId = int.Parse( obj.name );
		DeckManager.Instance.questID = questId;

		// フェードアウト
		UIManager.Instance.FadeOut( -1, MAX_ALPHA );
		UIManager.Instance.SetDispNowLoading( true );
		UIManager.SetEventNotification( false );

		// A fresh tap never asks for recovery; only SelectedRecoverYesNoDialog sends true.
		isRecovery = false;

		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			// One of four request kinds chosen by job type, all sharing CB_JOB_SUCCESS and
			// CB_PROTO_FAILED.
			NetUtil.Job( ( ushort )questId, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			NetUtil.BranchJob( ( ushort )questId, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
		{
			NetUtil.SpecialJob( ( ushort )questId, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			NetUtil.EventJob( ( ushort )questId, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}
	}

	/// <summary>
	/// 任務選択成功時のコールバック
	/// </summary>
	/// <returns>
	/// The JO b_ SUCCES.
	/// </returns>
	/// <param name='_proto'>
	/// __proto.
	/// </param>
	/// <param name='_param'>
	/// __param.
	/// </param>
	private bool CB_JOB_SUCCESS( Proto _proto, System.Object _param )
	{
		// Lets the matching NetUtil handler apply the response first. Normal jobs also end any
		// running release effects and set both mark sprites fully visible before the screen is
		// left.
		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			NetUtil.CB_JOB_SUCCESS( _proto, _param );

			if( newMrkEffect != null )
			{
				newMrkEffect.ForceFinish();
			}

			if( newMrkObj != null )
			{
				UISprite uiSpr = newMrkObj.GetComponent<UISprite>();
				uiSpr.alpha = 1.0f;
			}

			// Adds a NEW mark effect and starts its sprite animation only when no effect component
			// exists and a NEW mark sprite was built.
			if( newMrkEffect == null && newMrkObj != null )
			{
				newMrkEffect = base.gameObject.AddComponent<NewMrkEffect>();
				newMrkEffect.StartSpriteAnimation( newMrkObj );
			}

			if( clearMrkEffect != null )
			{
				clearMrkEffect.ForceFinish();
			}

			if( clearMrkObj != null )
			{
				UISprite uiSpr = clearMrkObj.GetComponent<UISprite>();
				uiSpr.alpha = 1.0f;
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			NetUtil.CB_BRANCH_JOB_SUCCESS( _proto, _param );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			NetUtil.CB_EVENT_JOB_SUCCESS( _proto, _param );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
		{
			NetUtil.CB_SPECIAL_JOB_SUCCESS( _proto, _param );
		}

		// For every job type it then hides the tutorial arrow, ends the NEW effect, restores
		// loading and notifications, and hands control to jobMgr.ClickedJobBtn.
		if( tutArrow != null )
		{
			tutArrow.SetEnable( false );
		}

		if( newMrkEffect != null )
		{
			newMrkEffect.ForceFinish();
		}

		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );
		jobMgr.ClickedJobBtn();

		return true;
	}

	/// <summary>
	/// 任務選択失敗時のコールバック
	/// </summary>
	/// <returns>
	/// <c>true</c> if CB_PROTO_FAILE is true; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='_proto'>
	/// _proto ProtocolID.
	/// </param>
	/// <param name='_param'>
	/// _param JSONデータ.
	/// </param>
	private bool CB_PROTO_FAILED( Proto _proto, System.Object _param )
	{
		// フェードイン
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		// A null pack skips the three result-code checks below and goes straight to the retry
		// dialog.
		JSONPack pack = ( JSONPack )_param;

		isRecovery = false;

		// Result 29 shows a confirm dialog naming the current event, branch or special area; a
		// normal job leaves the name empty. It returns false without calling
		// NetUtil.CB_PROTO_FAILED.
		if( pack != null && pack.m_result == 29 )
		{
			string titleName = string.Empty;
			if( DeckManager.Instance.JobType == JobType.JT_EVENT )
			{
				titleName = DataManager.GetArrayEArea().GetName( DeckManager.Instance.areaID );
			}
			else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
			{
				titleName = DataManager.GetArrayBArea().GetName( DeckManager.Instance.areaID );
			}
			else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
			{
				titleName = DataManager.GetArraySArea().GetName( DeckManager.Instance.areaID );
			}

			string errMessage = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KIIKI_ERR_TIME_END ), titleName );
			UIManager.Instance.CreateConfirmDialog( errMessage );
			return false;
		}

		// Result 6 offers recovery: the message shows the configured item cost and the player's
		// current item count. isCheckPlayPoint makes Update close this prompt if play points
		// recover while it is open.
		if( pack != null && pack.m_result == 6 )
		{
			int maxPlayPoint = DataManager.Instance.adjust_param.GetValue( E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX );
			string message = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.SHP_RECOVER_KOUDOURYOKU_YN ),
													maxPlayPoint, DataManager.GetVPlayer().Hougyoku );
			UIManager.Instance.CreateYesNoDialog( message, SelectedRecoverYesNoDialog, false , E_SE.JOB_END );
			isCheckPlayPoint = true;

			return false;
		}

		// Result 7 only shows a message and returns false.
		if( pack != null && pack.m_result == 7 )
		{
			string message = SysMsgManager.GetMsg( E_SYS_MSG.SHOP_KOUDOURYOKU_KAIFUKU_ERR_MAX );
			UIManager.Instance.CreateConfirmDialog( message );

			return false;
		}		

		// Any other result opens the retry prompt and takes its return value from
		// NetUtil.CB_PROTO_FAILED.
		NetErrorDialog.RetryYesNoDialog( pack, ResultNetErrorYesNo );

		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// Finishs the confirm dg.
	/// </summary>
	/// <param name="btn">Btn.</param>
	private void FinishConfirmDlg( ConfirmDialog.E_BTN btn )
	{
		// フェードアウト
		UIManager.Instance.FadeOut( -1, MAX_ALPHA );
		UIManager.Instance.SetDispNowLoading( true );
		UIManager.SetEventNotification( false );

		NetUtil.SpecialCommand( CB_SPECIAL_COMMAND_SUCCESS, CB_SPECIAL_COMMAND_FAILED );
	}

	/// <summary>
	/// Cbs the special command success.
	/// </summary>
	/// <returns><c>true</c>, if special command success was cbed, <c>false</c> otherwise.</returns>
	/// <param name="_proto">Proto.</param>
	/// <param name="_param">Parameter.</param>
	private bool CB_SPECIAL_COMMAND_SUCCESS( Proto _proto, System.Object _param )
	{
		// フェードイン
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		// NetUtil applies the response before jobMgr moves to area selection.
		NetUtil.CB_SPECIAL_COMMAND_SUCCESS( _proto, _param );
		jobMgr.UpdateToAreaSelect();
		return true;
	}

	/// <summary>
	/// Cbs the special command failed.
	/// </summary>
	/// <returns><c>true</c>, if special command failed was cbed, <c>false</c> otherwise.</returns>
	/// <param name="_proto">Proto.</param>
	/// <param name="_param">Parameter.</param>
	private bool CB_SPECIAL_COMMAND_FAILED( Proto _proto, System.Object _param )
	{
		// フェードイン
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		JSONPack pack = ( JSONPack )_param;

		// The retry prompt's answer goes to ResultNetErrorYesNoTermLimit.
		NetErrorDialog.RetryYesNoDialog( pack, ResultNetErrorYesNoTermLimit );

		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// Results the net error yes no term limit.
	/// </summary>
	/// <param name="isYes">If set to <c>true</c> is yes.</param>
	private void ResultNetErrorYesNoTermLimit( bool isYes )
	{
		// Yes covers the screen again and blocks notifications; No returns to the start scene.
		if( isYes )
		{
			UIManager.Instance.FadeOut( -1, MAX_ALPHA );
			UIManager.Instance.SetDispNowLoading( true );
			UIManager.SetEventNotification( false );
		}
		else
		{
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}
	
	/// <summary>
	/// ネットワークエラーの際のYesNoダイアログの処理
	/// </summary>
	/// <param name='isYes'>
	/// Yesを押したかどうか
	/// </param>
	private void ResultNetErrorYesNo( bool isYes )
	{
		// Yes resends the job request for the quest stored in DeckManager, always with recovery
		// false; the type checks are ordered differently from ClickedJobButton but map each type
		// to the same call. No returns to the start scene.
		if( isYes )
		{
			// フェードアウト
			UIManager.Instance.FadeOut( -1, MAX_ALPHA );
			UIManager.Instance.SetDispNowLoading( true );
			UIManager.SetEventNotification( false );

			if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
			{
				NetUtil.Job( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
			}
			else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
			{
				NetUtil.SpecialJob( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
			}
			else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
			{
				NetUtil.EventJob( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
			}
			else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
			{
				NetUtil.BranchJob( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
			}
		}
		else
		{
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}

	/// <summary>
	/// 任務の選択
	/// </summary>
	private bool IsExecJob( int id )
	{
		// True when the cost does not exceed the current play points; for example cost 10 passes
		// with 10 points and fails with 9.
		int playCost = JobSelectUtil.GetPlayCost( id, jobType );

		if( playCost <= DataManager.GetVPlayer().GetPlaypoint() )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// YesNoダイアログで回復の選択をしたときの処理
	/// </summary>
	/// <param name='isYes'>
	/// Yesを押したかどうか
	/// </param>
	private void SelectedRecoverYesNoDialog( bool isYes )
	{
		// Cleared first so Update stops watching play points whatever the answer is.
		isCheckPlayPoint = false;

		if( isYes )
		{
			int maxPlayPoint = DataManager.Instance.adjust_param.GetValue( E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX );

			// Example: with a configured cost of 1 and 1 item held, the job request is resent with
			// isRecovery true; with 0 held, the purchase prompt is queued through isRequestDispYS
			// instead.
			if( DataManager.GetVPlayer().Hougyoku >= maxPlayPoint)
			{
		 		// フェードアウト
				UIManager.Instance.FadeOut( -1, MAX_ALPHA );
				UIManager.Instance.SetDispNowLoading( true );
				UIManager.SetEventNotification( false );

				isRecovery = true;

				if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
				{
					NetUtil.Job( ( ushort )DeckManager.Instance.questID, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
				}
				else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
				{
					NetUtil.SpecialJob( ( ushort )DeckManager.Instance.questID, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
				}
				else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
				{
					NetUtil.EventJob( ( ushort )DeckManager.Instance.questID, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
				}
				else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
				{
					NetUtil.BranchJob( ( ushort )DeckManager.Instance.questID, isRecovery, CB_JOB_SUCCESS, CB_PROTO_FAILED );
				}
			}
			else
			{
				isRequestDispYS = true;
			}
		}
	}

	/// <summary>
	/// 回復処理の成功時のコールバック
	/// </summary>
	/// <param name='_proto'>
	/// プロトコルID
	/// </param>
	/// <param name='_param'>
	/// JSON形式のデータ
	/// </param>
	/// <returns>
	/// true:正常処理を継続 false:中断
	/// </returns>
	private bool CB_RECOVERY_SUCCESS( Proto _proto, System.Object _param )
	{
		// Once NetUtil has applied the recovery, the job request is resent without the recovery
		// flag.
		NetUtil.CB_RECOVERY_SUCCESS( _proto, _param );

		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			NetUtil.Job( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
		{
			NetUtil.SpecialJob( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			NetUtil.EventJob( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			NetUtil.BranchJob( ( ushort )DeckManager.Instance.questID, false, CB_JOB_SUCCESS, CB_PROTO_FAILED );
		}

		return true;
	}

	/// <summary>
	/// 回復処理の失敗時のコールバック
	/// </summary>
	/// <param name='_proto'>
	/// プロトコルID
	/// </param>
	/// <param name='_param'>
	/// JSONデータ
	/// </param>
	private bool CB_RECOVERY_FAILED( Proto _proto, System.Object _param )
	{
		// フェードイン
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		JSONPack pack = ( JSONPack )_param;
		
		// The retry prompt's answer goes to ResultNetErrorYesNoRecovery.
		NetErrorDialog.RetryYesNoDialog( pack, ResultNetErrorYesNoRecovery );

		NetUtil.CB_PROTO_FAILED( _proto, _param );

		// Returns true whatever NetUtil.CB_PROTO_FAILED returns.
		return true;
	}

	/// <summary>
	/// HP回復処理のネットワークエラーの際のYesNoダイアログの処理
	/// </summary>
	/// <param name='isYes'>
	/// Yesを押したかどうか
	/// </param>
	private void ResultNetErrorYesNoRecovery( bool isYes )
	{
		// Yes resends the recovery request through the same two callbacks; No returns to the start
		// scene.
		if( isYes )
		{
			// フェードアウト
			UIManager.Instance.FadeOut( -1, MAX_ALPHA );
			UIManager.Instance.SetDispNowLoading( false );
			UIManager.SetEventNotification( false );

			NetUtil.Recovery( CB_RECOVERY_SUCCESS, CB_RECOVERY_FAILED );
		}
		else
		{
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}
	
	/// <summary>
	/// 課金選択した時のYesNoダイアログ
	/// </summary>
	/// <param name="isYes">If set to <c>true</c> is yes.</param>
	private void SelectedPurchaseYesNoDialog( bool isYes )
	{
		// Hides the tutorial arrow while the purchase menu is open; ClosePurchaseWindow shows it
		// again.
		if( isYes )
		{
			if( tutArrow != null )
			{
				tutArrow.SetEnable( false );
			}

			UIManager.Instance.CreatePurchaseMenu( ClickedPurchaseBtn, ClosePurchaseWindow );
		}
	}

	/// <summary>
	/// 課金画面の開放処
	/// </summary>
	private void ClickedPurchaseBtn()
	{

	}

	/// <summary>
	/// 課金画面を閉じる時の処理
	/// </summary>
	private void ClosePurchaseWindow()
	{
		// Shows the tutorial arrow again if one exists.
		if( tutArrow != null )
		{
			tutArrow.SetEnable( true );
		}
	}


	/// <summary>
	/// 任務ボタンアニメーション
	/// </summary>
	/// <param name="obj">
	/// The object.
	/// </param>
	private IEnumerator AnimeJobBtn( GameObject obj )
	{
		// Slides the visible rows to x 960 one after another, 0.1 s apart and 0.3 s each; row i
		// targets y 315 + 92 * i, so row 2 goes to 499. Only the last row's request carries
		// jobMgr's ClickedJobBtn callback, so it fires after the final slide.
		float	animeTime = 0.3f;
		float	waitTime = 0.1f;
		UIAnimeRequestParamVector2D		param = null;

		int num = Mathf.Min( MAX_DISP_NUM, validNum );	// 最大表示数制限
		for( int i = 0; i < num; ++i )
		{
			Vector2 toPos = new Vector2( 960.0f, 315 + 92 * i );
			if( i != num - 1 )
			{
				param = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos );
			}
			else
			{
				param = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos, jobMgr, "ClickedJobBtn" );
			}
			
			UIAnimeManager.Instance.RequestAnime( animeObj[i].AnimeObject, param );

			yield return new WaitForSeconds( waitTime );
		}
	}

	/// <summary>
	/// 任務が選択された際の戻るボタン
	/// </summary>
	private void ClickedJobBackButton()
	{
		// Ends both release effects before leaving so neither keeps running over a screen that is
		// being replaced.
		if( clearMrkEffect != null )
		{
			clearMrkEffect.ForceFinish();
		}

		if( newMrkEffect != null )
		{
			newMrkEffect.ForceFinish();
		}

		// フェードアウト
		UIManager.Instance.FadeOut( -1, MAX_ALPHA );
		UIManager.Instance.SetDispNowLoading( true );
		UIManager.SetEventNotification( false );

		// Normal jobs go back through the territory request with the stored territory ID; every
		// other type uses the special command. Both share CB_TERRITORY_SUCCESS and
		// CB_TERRITORY_FAILED.
		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			NetUtil.Territory( ( ushort )DeckManager.Instance.territoryID, CB_TERRITORY_SUCCESS, CB_TERRITORY_FAILED );
		}
		else
		{
			NetUtil.SpecialCommand( CB_TERRITORY_SUCCESS, CB_TERRITORY_FAILED );
		}

		if( tutArrow != null )
		{
			tutArrow.SetEnable( false );
		}
	}

	/// <summary>
	/// 任務画面に戻る際のテリトリー選択完了コールバック
	/// </summary>
	/// <returns>
	/// The TERRITOR y_ SUCCES.
	/// </returns>
	/// <param name='_proto'>
	/// __proto.
	/// </param>
	/// <param name='_param'>
	/// __param.
	/// </param>
	private bool CB_TERRITORY_SUCCESS( Proto _proto, System.Object _param )
	{
		// Frees both atlases and effects and stops the NEW mark coroutine before jobMgr leaves
		// this state.
		jobMgr.DestroyJobClientAtlas();
		jobMgr.DestroyBossStillAtlas();

		Destroy( newMrkEffect );
		Destroy( clearMrkEffect );

		StopCoroutine( "NewMrkAnimation" );

		// フェードイン
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		// Uses the cached jobType to pick the NetUtil handler that matches the request
		// ClickedJobBackButton sent.
		if( jobType == JobType.JT_NORMAL )
		{
			NetUtil.CB_TERRITORY_SUCCESS( _proto, _param );
		}
		else
		{
			NetUtil.CB_SPECIAL_COMMAND_SUCCESS( _proto, _param );
		}

		jobMgr.ClickedBackBtn( JobSelectManager.E_STATE.JOB );

		return true;
	}

	/// <summary>
	/// 任務画面に戻る際のテリトリー選択失敗コールバック
	/// </summary>
	/// <returns><c>true</c>, if task s_ faile was cbed, <c>false</c> otherwise.</returns>
	/// <param name="_proto">Proto.</param>
	/// <param name="_param">Parameter.</param>
	private bool CB_TERRITORY_FAILED( Proto _proto, System.Object _param )
	{
		// Restores the screen and opens the retry prompt; its answer goes to
		// ResultNetErrorTerritoryYesNo.
		JSONPack pack = (JSONPack)_param;
		
		UIManager.Instance.SetDispNowLoading( false );
		// フェードイン
		UIManager.Instance.FadeIn();
		UIManager.SetEventNotification( true );

		NetErrorDialog.RetryYesNoDialog( pack, ResultNetErrorTerritoryYesNo );

		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// 任務画面に戻る際のテリトリー選択失敗時のYESNO処理
	/// </summary>
	/// <param name="isYes">Is yes.</param>
	private void ResultNetErrorTerritoryYesNo( bool isYes )
	{
		// Yes repeats the same request choice as ClickedJobBackButton; No returns to the start
		// scene.
		if( isYes )
		{
			// フェードアウト
			UIManager.Instance.FadeOut( -1, MAX_ALPHA );
			UIManager.Instance.SetDispNowLoading( true );
			UIManager.SetEventNotification( false );

			if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
			{
				NetUtil.Territory( ( ushort )DeckManager.Instance.territoryID, CB_TERRITORY_SUCCESS, CB_TERRITORY_FAILED );
			}
			else
			{
				NetUtil.SpecialCommand( CB_TERRITORY_SUCCESS, CB_TERRITORY_FAILED );
			}
		}
		else
		{
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}

	/// <summary>
	/// エリア変更ボタン
	/// </summary>
	private void ClickedChangeAreaButton()
	{
		jobMgr.ClickedChangeAreaBtn();
		// Flips isDispList after telling jobMgr, so repeated taps alternate between shown and
		// hidden.
		if( isDispList )
		{
			isDispList = false;
		}
		else
		{
			isDispList = true;
		}
	}

	/// <summary>
	/// エリア選択一覧で選択された際の処理
	/// </summary>
	private void SelectNewArea( GameObject obj )
	{
		// Area buttons are named with their area ID; the new ID goes into DeckManager before
		// jobMgr is told.
		int areaId = int.Parse( obj.name );
		DeckManager.Instance.areaID = areaId;
		isDispList = false;
		jobMgr.ClickedNewAreaBtn();
	}

	/// <summary>
	/// エリア選択のマスク部分が押された際の処理
	/// </summary>
	private void ClickedAreaNameMask()
	{
		if( isDispList )
		{

		}
	}

	#region 情報取得系

	/// <summary>
	/// 任務状態の取得(NEW or NONE or DONE)
	/// </summary>
	/// <returns>
	/// The job state.
	/// </returns>
	/// <param name='jobID'>
	/// Job I.
	/// </param>
	private E_JOB_STATE GetJobState( int jobID )
	{
		// Example: with the release manager's JobID at 12, job 11 gives DONE_MRK. Job 12 or above
		// gives DONE_MRK when IsPlay and IsClear are both set, NONE_MRK when only IsPlay is set,
		// and NEW_MRK otherwise; these flags are the release manager's, not per job.
		if( jobID < JobReleaseManager.Instance.JobID )
		{
			return E_JOB_STATE.DONE_MRK;
		}
		else if( JobReleaseManager.Instance.IsPlay )
		{
			if( JobReleaseManager.Instance.IsClear )
			{
				return E_JOB_STATE.DONE_MRK;
			}
			else
			{
				return E_JOB_STATE.NONE_MRK;
			}
		}
		else
		{
			return E_JOB_STATE.NEW_MRK;
		}
	}

	/// <summary>
	/// 通常任務の最新任務IDを取得
	/// </summary>
	/// <returns>
	/// The top job I.
	/// </returns>
	/// <param name='areaID'>
	/// Area I.
	/// </param>
	private int GetTopJobID( int areaID )
	{
		// Branch and event types return 0. Normal jobs return the ID of the last entry in the
		// player's job data.
		int jobID = 0;

		if( jobType == JobType.JT_NORMAL )
		{
			int vJobNum = DataManager.GetVJob().NUM;
			jobID = DataManager.GetVJob().GetJobID( vJobNum - 1 );
		}

		if( jobType == JobType.JT_SPECIAL )
		{
			// Special jobs return head ID plus count minus one; for example head 300 with 4
			// entries gives 303.
			int entrySpecialJobCount = specialAreaData.GetEntrySpecialJobCount( areaID );
			int entrySpecialJobHeadID = specialAreaData.GetEntrySpecialJobID( areaID, 0 );
			jobID = entrySpecialJobHeadID + entrySpecialJobCount - 1;
		}

		return jobID;
	}

	/// <summary>
	/// 表示可能な任務リストの取得
	/// </summary>
	/// <returns>
	/// The valid job.
	/// </returns>
	/// <param name='areaID'>
	/// Area I.
	/// </param>
	/// <param name='latestJobID'>
	/// Latest job I.
	/// </param>
	private int[] GetValidJob( int areaID, int latestJobID )
	{
		// Collects every job the player has for the current type. Sort then Reverse leaves the IDs
		// in descending order whatever the load order, so row 0 always holds the highest ID; for
		// example 3, 1, 2 becomes 3, 2, 1.
		List<int> jobList = new List<int>();

		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			int num = DataManager.GetVJob().NUM;
			for( int i = num - 1; i >= 0; --i )
			{
				jobList.Add( ( int )DataManager.GetVJob().GetJobID( i ) );
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			int num = DataManager.GetVBranchJob().NUM;
			for( int i = num - 1; i >= 0; --i )
			{
				jobList.Add( ( int )DataManager.GetVBranchJob().GetBranchJobID( i ) );
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			int num = DataManager.GetVEventJob().NUM;
			for( int i = num - 1; i >= 0; --i )
			{
				jobList.Add( ( int )DataManager.GetVEventJob().GetEventJobID( i ) );
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
		{
			int num = DataManager.GetVSpecialJob().NUM;
			for( int i = num - 1; i >= 0; --i )
			{
				jobList.Add( ( int )DataManager.GetVSpecialJob().GetSpecialJobID( i ) );
			}
		}

		jobList.Sort();
		jobList.Reverse();

		return jobList.ToArray();
	}
	#endregion

	#region ベース部分の作成
	/// <summary>
	/// ベースの作成
	/// </summary>
	private void CreateBase()
	{
		// Background of 504 by 570 at (17, 291) with a top-left pivot.
		int posX = 17;
		int posY = 291;
		int width = 544 - 40;
		int height = 554 + 16;

		UILayoutSprite layoutSpr = new UILayoutSprite( UILayer.LAYER_MIDDLE,
														"qst_prt_quest_base_02",
														posX, posY,
														width, height, false );
		layoutSpr.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject obj = UIManager.Instance.CreateSprite( layoutSpr , null, UISprite.Type.Sliced );

		// objJobPanel takes the sprite's parent, then the sprite moves under objJobPanel, so
		// destroying the panel also removes the background. The zero position and unit scale keep
		// the sprite where it was created.
		objJobPanel.transform.parent = obj.transform.parent;
		objJobPanel.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		objJobPanel.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		obj.transform.parent = objJobPanel.transform;
	}

	/// <summary>
	/// 情報切り替えボタンの作成
	/// </summary>
	private void CreateJobInfoSwitchBtn()
	{
		// An 88 by 60 button at (475, 829) that calls TapSwitchJobInfoBtn by name on this
		// GameObject.
		int posX = 475;
		int posY = 829;
		int width = 88;
		int height = 60;

		GameObject obj = null;

		UILayoutButton param = new UILayoutButton( UILayer.LAYER_MIDDLE,
													"com_btn_sub_00",
													gameObject, "TapSwitchJobInfoBtn",
													posX, posY,
													width, height,
													E_SE.CMN_CHOICE );
		param.uiAtlas = UIManager.Instance.UICommonAtlas;

		obj = UIManager.Instance.CreateButton( param , null, UISprite.Type.Simple );

		UIManager.RelateParentChild( objJobPanel, obj );


		int lblPosX = 459;
		int lblPosY = 809;
		int lblSpaceX = 20;

		// The label text is split into columns 20 units apart starting at (459, 809); each column
		// becomes a child of the button so it shows and hides with it.
		UILabel[]	textLabel = UIManager.Instance.CreateMultiColumnString( UILayer.LAYER_MIDDLE,
																			SysMsgManager.GetMsg( E_SYS_MSG.NINMU_SUBQUEST_CHANGE_BTN_LBL ),
																			18,
																			lblPosX, lblPosY,
																			lblSpaceX );
		
		for( int i = 0; i < textLabel.Length; ++ i )
		{
			UIManager.RelateParentChild( obj, textLabel[i].gameObject );

			textLabel[i].color					= Color.white;
			textLabel[i].effectStyle			= UILabel.Effect.Outline;
			textLabel[i].effectColor			= Color.black;
		}
	}

	/// <summary>
	/// For a boss job, builds the sprite name from the boss's still ID padded to four digits, so
	/// still 37 gives qst_cha_boss_0037; the boss is looked up for battle index btlNum - 1.
	/// Non-boss jobs get the fixed name qst_cha_boss_9999.
	/// </summary>
	private string GetBossOniStill( bool isBoss, int id, int btlNum )
	{
		string stillName = string.Empty;
		if( isBoss )
		{
			int bossID = JobSelectUtil.GetBossID( id, btlNum - 1, jobType );
			FArrayOniBossData boss = DataManager.GetArrayOniBoss();
			int stillId = boss.GetStillID( bossID );
			stillName = "qst_cha_boss_" + string.Format( "{0:0000}", stillId );
		}
		else
		{
			stillName = "qst_cha_boss_9999";
		}

		return stillName;
	}

	/// <summary>
	/// 任務一覧パーツの作成
	/// </summary>
	private void CreateJobListParts( int areaID )
	{
		// Builds one button row per job from GetValidJob, highest ID first, each row 132 units
		// below the one before. Both root lists are recreated on each build.
		jobInfoRoot = new List<GameObject>();
		if( isCreateSubQuest )
		{
			subQuestInfoRoot = new List<GameObject>();
		}

		// 表示可能な任務ID配列
		int TopJobId = GetTopJobID( areaID );	// 最新の任務ID
		int[] ValidJob = GetValidJob( areaID, TopJobId );

		// クエストボタンの作成
		jobBtn = new GameObject[ValidJob.Length];
		btnMask = new GameObject[ValidJob.Length];

		// アニメーションオブジェクトの作成
		int animObjMax = Mathf.Min( MAX_DISP_NUM, ValidJob.Length );
		animeObj = new AnimationObject[animObjMax];
		for( int i = 0; i < animObjMax; i++ )
		{
			animeObj[i] = new AnimationObject();
		}

		// A scroll list is built only when there are more jobs than MAX_DISP_NUM; with 3 or fewer,
		// the rows stay directly under the panel and list stays null.
		bool isMakeScrollList = ValidJob.Length > MAX_DISP_NUM ? true : false;

		list = null;
		if( isMakeScrollList )
		{
			int listPosX		= 23;
			int listPosY		= 408;
			int listWidth		= 487;
			int listHeight		= 397;
			int itemWidth		= 444;
			int itemHeight		= 136;

			// The layout takes the list's centre: (23 + 487 / 2, 408 + 397 / 2) = (266, 606) with
			// integer division.
			UILayoutScrollList layout = new UILayoutScrollList( UILayer.LAYER_MIDDLE, UIDirection.VERTICAL,
				listPosX + listWidth / 2,
				listPosY + listHeight / 2,
				listWidth, listHeight,
				itemWidth, itemHeight,
				false, -27, false, true  );

			GameObject obj = UIManager.Instance.CreateScrollList( layout , null, UISprite.Type.Simple );
			list = obj.GetComponent<UIScrollList>();

			UIManager.RelateParentChild( objJobPanel, obj );
		}

		bossStillAtlas = jobMgr.BossStillAtlas;

		// 新着・クリア済みの処理
		bool isRelease = IsExecReleaseJob();

		for( int i = 0; i < ValidJob.Length; ++i )
		{	
			// Groups the row's normal info so TapSwitchJobInfoBtn can hide or show it as one
			// object.
			GameObject infoRoot = new GameObject( "JobInfoRoot" );
			infoRoot.transform.localPosition = Vector3.zero;
			infoRoot.transform.localScale = Vector3.one;

			jobInfoRoot.Add( infoRoot );

			// 行のｽﾌﾟﾗｲﾄ配置
			int posX = 58;
			int posY = 412;
			int width = 424;
			int height = 122;
			int spaceY = 132;
			// Button centre is (58 + 424 / 2, 412 + i * 132 + 122 / 2); row 0 sits at (270, 473)
			// and row 1 at (270, 605).
			UILayoutButton layout = new UILayoutButton(
				UILayer.LAYER_MIDDLE,
				"qst_prt_quest_base_03",
				gameObject, "ClickedJobButton", /* Function */
				( posX + width / 2 ), ( posY + i * spaceY + height / 2 ), /* Position */
				E_SE.CMN_CHOICE );

			jobBtn[i] = UIManager.Instance.CreateButton( layout , null, UISprite.Type.Sliced );

			// タッチアニメは最初
			UIButtonEffect eff = jobBtn[i].GetComponent<UIButtonEffect>();
			eff.SetEffectType( UIButtonEffect.EffectType.START );

			// The job ID kept in the name is what ClickedJobButton and SetDisableJob parse later.
			jobBtn[i].name = ValidJob[i].ToString();

			UIManager.RelateParentChild( objJobPanel, jobBtn[i] );
			UIManager.RelateParentChild( jobBtn[i], infoRoot );

			// Provisional effect parents, row 0 for NEW and row 1 for CLEAR; they are replaced
			// further down by the rows that actually get marks.
			if( isRelease )
			{
				if( i == 0 )
				{
					newMrkParent = jobBtn[i];
				}

				if( i == 1 )
				{
					clearMrkParent = jobBtn[i];
				}
			}

			int boss_posX = 63;
			int boss_posY = 417;

			int battleNum = JobSelectUtil.GetBattleNum( ValidJob[i], jobType );
			bool isBoss = false;
			string stillName = string.Empty;
			// Branch jobs with more than one dispose target use the fixed qst_cha_boss_10000
			// sprite. With one target, the boss check and the still use that first target's job ID
			// instead of the branch job's own.
			if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
			{
				int branchDisposeCount = DataManager.GetArrayBJob().GetBranchDisposeCount( ValidJob[ i ] );
				if( branchDisposeCount > 1 )
				{
					stillName = "qst_cha_boss_10000";
				}
				else
				{
					int branchTargetJobID = DataManager.GetArrayBJob().GetBranchDisposeID( ValidJob[ i ], 0 );
					isBoss = JobSelectUtil.IsBossJob( branchTargetJobID, battleNum - 1, JobType.JT_BRANCH );
					stillName = GetBossOniStill( isBoss, branchTargetJobID, battleNum );
				}
			}
			else
			{
				isBoss = JobSelectUtil.IsBossJob( ValidJob[ i ], battleNum - 1, jobType );
				stillName = GetBossOniStill( isBoss, ValidJob[ i ], battleNum );
			}

			UILayoutSprite layoutBossSpr = new UILayoutSprite( UILayer.LAYER_MIDDLE, stillName,
																	boss_posX, boss_posY + i * spaceY, false);

			// Only boss stills and the multi-target sprite come from the boss still atlas; the
			// fixed non-boss still uses the layout's default atlas.
			if( isBoss || stillName == "qst_cha_boss_10000" )
			{
				layoutBossSpr.uiAtlas = bossStillAtlas;
			}

			layoutBossSpr.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject btnBossSpr = UIManager.Instance.CreateSprite( layoutBossSpr, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( jobBtn[i], btnBossSpr );

			int explTxt_posX = 319;
			int explTxt_posY = 503;

			// 消費抗堂力表示
			int playCost = 1;
		
			{
				// The cost line sits at x 319 on the row's bottom line at y 503 + 132 * i.
				playCost = JobSelectUtil.GetPlayCost( ValidJob[i], jobType );
				string[] explTxt = new string[1];
				explTxt[ 0 ] = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_NINMU_SYOUHIKOUDOURYOKU ), playCost );

				UILayoutLabel layoutExplTxt = new UILayoutLabel( UILayer.LAYER_MIDDLE, explTxt[ 0 ],
																 18,
																 explTxt_posX, explTxt_posY + i * spaceY );
				layoutExplTxt.uiPivot = UIWidget.Pivot.Left;
				GameObject objLabel = UIManager.Instance.CreateLabel( layoutExplTxt );

				UILabel explLabel = objLabel.GetComponent<UILabel>();
				explLabel.color = UIManager.Instance.defaultBlack;

				UIManager.RelateParentChild( infoRoot, objLabel );

				// The extra banner and yellow text appear only for zero-cost jobs that
				// JobSelectUtil.IsValidFirstZeroF accepts for the current type.
				if( playCost == 0 && JobSelectUtil.IsValidFirstZeroF( ValidJob[ i ], DeckManager.Instance.JobType ) )
				{
					int exPosX = 80;
					int exBaseW = 177;
					int exBaseH = 28;

					UILayoutSprite layoutExplBase			= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_1nare_base",
																					exPosX, 425 + spaceY * i, exBaseW, exBaseH , true );
					layoutExplBase.uiPivot					= UIWidget.Pivot.TopLeft;
					GameObject objSpriteBase				= UIManager.Instance.CreateSprite( layoutExplBase , null, UISprite.Type.Sliced );
					UISprite explSpriteBase					= objSpriteBase.GetComponent<UISprite>();
					explSpriteBase.color					= UIManager.GetColorFromRGB( 62, 37, 0 );

					UIManager.RelateParentChild( infoRoot, objSpriteBase );

					int exPosX2 = 100;
					string[] repeatTxt = new string[ 1 ];
					repeatTxt[ 0 ] = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_NINMU_SYOKAI0 );
					UILayoutLabel layoutRepeatTxt = new UILayoutLabel( UILayer.LAYER_MIDDLE, repeatTxt[ 0 ],
																 18,
																 exPosX2, 438 + spaceY * i );

					layoutRepeatTxt.uiPivot = UIWidget.Pivot.Left;
					GameObject objRepeat = UIManager.Instance.CreateLabel( layoutRepeatTxt , null );

					UILabel repeatLabel = objRepeat.GetComponent<UILabel>();
					repeatLabel.color = UIManager.GetColorFromRGB( 255, 255, 0 );

					UIManager.RelateParentChild( infoRoot, objRepeat );
				}
			}

			// 戦闘数表示
			{
				int battlePosX = 202;
				int battlePosY = 503;

				// Uses the same battle count that chose the still above.
				int maxBattleNum = JobSelectUtil.GetBattleNum( ValidJob[i], jobType );

				string[] explBattleTxt = new string[1];
				explBattleTxt[ 0 ] = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_NINMU_SENTOUKAISU ), maxBattleNum );

				UILayoutLabel layoutBattleTxt = new UILayoutLabel( UILayer.LAYER_MIDDLE, explBattleTxt[ 0 ],
																 18,
																 battlePosX, battlePosY + i * spaceY );
				layoutBattleTxt.uiPivot = UIWidget.Pivot.Left;
				GameObject objLabel = UIManager.Instance.CreateLabel( layoutBattleTxt );

				UILabel explLabel = objLabel.GetComponent<UILabel>();
				explLabel.color = UIManager.Instance.defaultBlack;

				UIManager.RelateParentChild( infoRoot, objLabel );
			}

			if( JobSelectUtil.IsCreateClearNum() )
			{
				int clearPosX = 85;
				int clearPosY = 503;

				uint clearNum = JobSelectUtil.GetJobClearNum( ValidJob[ i ], DeckManager.Instance.JobType );

				// 仕様では99回で制限を停止
				bool isStop = 99 < clearNum;
				string[] txt = new string[1];
				if( isStop )
				{
					txt[ 0 ] = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_CLEAR_NUM_COUNT_STOP_LABEL );
				}
				else
				{
					txt[ 0 ] = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_CLEAR_NUM_LABEL ), clearNum );
				}

				UILayoutLabel layoutClearNum = new UILayoutLabel( UILayer.LAYER_MIDDLE, txt[ 0 ],
															18,
															clearPosX, clearPosY + i * spaceY );
				layoutClearNum.uiPivot = UIWidget.Pivot.Left;
				GameObject objLabel = UIManager.Instance.CreateLabel( layoutClearNum );

				UILabel explLabel = objLabel.GetComponent<UILabel>();
				explLabel.color = UIManager.Instance.defaultBlack;

				UIManager.RelateParentChild( infoRoot, objLabel );
			}

			{
				// Attribute icons run right to left from x 426, 28 units apart, so the third icon
				// (btl 2) sits at x 370.
				int mrkPosX = 426;
				int mrkPosY = 423;
				int mrkBaseSpaceX = 28;
				int mrkBaseW = 28;
				int mrkBaseH = 28;

				string[] jobAttrTxt = JobSelectUtil.GetJobAttrTextureName( ValidJob[i], jobType );
				for( int btl = 0; btl < jobAttrTxt.Length; ++btl )
				{
					UILayoutSprite layoutMrkBase	= new UILayoutSprite( UILayer.LAYER_MIDDLE, jobAttrTxt[btl],
																			mrkPosX - btl * mrkBaseSpaceX, mrkPosY + i * spaceY,
																			mrkBaseW, mrkBaseH , true );
					layoutMrkBase.uiPivot			= UIWidget.Pivot.TopLeft;
					GameObject objSpriteMrkBase	= UIManager.Instance.CreateSprite( layoutMrkBase , null, UISprite.Type.Simple );
					
					UIManager.RelateParentChild( infoRoot, objSpriteMrkBase );
				}
			}

			// 任務タイトルの作成
			{
				// Job title at x 82 and y 470 + 132 * i, in the row's infoRoot so the switch
				// button hides it with the rest of the normal info.
				string m_JobName = JobSelectUtil.GetJobName( ValidJob[i], jobType );
				int titlePosX = 82;
				int titlePosY = 12 + 458;

				UILayoutLabel layoutTitle = new UILayoutLabel( UILayer.LAYER_MIDDLE, m_JobName, 24,
														titlePosX, titlePosY + i * spaceY,
														UILabelEffect.OUTLINE,
														new Color( 234.0f / 255.0f, 194.0f / 255.0f, 159.0f / 255.0f ) );
				layoutTitle.uiPivot = UIWidget.Pivot.Left;
				GameObject objLabel = UIManager.Instance.CreateLabel( layoutTitle );

				UILabel labelTitle = objLabel.GetComponent<UILabel>();
				labelTitle.color = new Color( 76.0f / 255.0f, 45.0f / 255.0f, 0.0f );

				UIManager.RelateParentChild( infoRoot, objLabel );
			}

			// From here isRelease means this row needs a release effect. IsNeedRelease also raises
			// isExistReleaseNew or isExistReleaseClear as a side effect.
			isRelease = IsNeedRelease( i, ValidJob[i] );

			Debug.Log( "isReleaseJob( " + ValidJob[i] + " ) = " + isRelease );

			// Rows without an effect get their mark at once. CreateJobStateMrk returns null for
			// statuses other than NEW and CLEARED, hence the null check before parenting; a NEW
			// status always yields a mark, so adding the animation there is covered.
			if( !isRelease )
			{
				GameObject	jobStateMrk	= CreateJobStateMrk( ValidJob[i], i );

				StatusType status = GetJobStatus( ValidJob[i] );
				if( status == StatusType.STT_NEW )
				{
					NewMrkSpriteAnimation anime = jobStateMrk.AddComponent<NewMrkSpriteAnimation>();
					anime.Init( jobStateMrk );
				}

				if( jobStateMrk != null )
				{
					UIManager.RelateParentChild( jobBtn[ i ], jobStateMrk );
				}
			}
			else
			{
				// Rows with an effect get a mark created at alpha 0 inside a 48 by 48 rect
				// starting at (38, 398 + 132 * i), so row 1 starts at y 530. The effect reveals it
				// later.
				StatusType status = GetJobStatus( ValidJob[ i ] );
				Debug.Log( "status( " + ValidJob[i] + " ) = " + status );

				if( status == StatusType.STT_NEW )
				{
					int basePosX = 38; 
					int basePosY = 430 - 32;         
					int baseSpaceY = 132;  
				
					newMrkRect.x = (short)basePosX;
					newMrkRect.y = (short)( basePosY + i * baseSpaceY );
					newMrkRect.w = 48;
					newMrkRect.h = 48;

					UILayoutSprite	layoutNewMrk		= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_icon_new_00",
																				basePosX + 24, ( basePosY + 24 ),
																				true );

					newMrkObj			= UIManager.Instance.CreateSprite( layoutNewMrk, null, UISprite.Type.Simple );
					newMrkObj.name		= "CheckNewMrk";

					UISprite uiSprNewMrk = newMrkObj.GetComponent<UISprite>();
					uiSprNewMrk.alpha	= 0.0f;

					UIManager.RelateParentChild( jobBtn[ i ], newMrkObj );

					newMrkParent = jobBtn[ i ];

					// Saving the appear flag now means IsNeedRelease returns false for this job on
					// the next build, so the effect plays only once.
					SetNewMrkConfig( i, ValidJob[i] );
				}
				else if( status == StatusType.STT_CLEARED )
				{
					int basePosX = 38; 
					int basePosY = 430 - 32;         
					int baseSpaceY = 132;  
					string prefName	= "com_icon_clear";

					clearMrkRect.x = (short)basePosX;
					clearMrkRect.y = (short)( basePosY + i * baseSpaceY );
					clearMrkRect.w = 48;
					clearMrkRect.h = 48;

					// The clear mark is centred in its rect at (38 + 24, y + 24).
					UILayoutSprite layoutClearMrk = new UILayoutSprite( UILayer.LAYER_MIDDLE,
					                                                    prefName,
					                                                    clearMrkRect.x + clearMrkRect.w / 2,
					                                                    clearMrkRect.y + clearMrkRect.h / 2,
					                                                    true );

					clearMrkObj = UIManager.Instance.CreateSprite( layoutClearMrk, null, UISprite.Type.Simple );
					 
					UISprite uiSprClearMrk = clearMrkObj.GetComponent<UISprite>();
					uiSprClearMrk.alpha = 0.0f;

					UIManager.RelateParentChild( jobBtn[ i ], clearMrkObj );

					clearMrkParent = jobBtn[ i ];

					// Saving the clear flag now keeps the clear effect from repeating on the next
					// build.
					SetClearMrkConfig( i, ValidJob[i] );
				}
			}

			// サブクエストの作成
			if( isCreateSubQuest )
			{
				// The sub-quest panel starts hidden and is stored at the same index as the row's
				// infoRoot.
				GameObject objSubQuestInfo = CreateSubQuestInfo( areaID, ValidJob[ i ],
																posX, posY + i * spaceY );

				UIManager.RelateParentChild( jobBtn[ i ], objSubQuestInfo );

				objSubQuestInfo.SetActive( false );
				subQuestInfoRoot.Add( objSubQuestInfo );

				// Hand icons are added to infoRoot so the normal view also shows each sub-quest's
				// clear state, 26 units apart from x 280; a cleared sub-quest uses the _01 sprite.
				int handPosX		= 280;
				int handPosY		= 424;
				int handSpaceX		= 26;
				int handWidth		= 32;
				int handHeight		= 28;
				int subJobID		= ValidJob[ i ];
				JobType subJobType	= DeckManager.Instance.JobType;

				int subQuestNum		= JobSelectUtil.GetSubQuestNum( subJobID, subJobType );
				for( int sub = 0; sub < subQuestNum; ++sub )
				{
					bool isClear		= JobSelectUtil.IsClearSubQuest( subJobID, subJobType, sub );
					string handName		= isClear ? "qst_prt_hand_s_01" : "qst_prt_hand_s_00";

					UILayoutSprite layoutHand	= new UILayoutSprite( UILayer.LAYER_MIDDLE, handName,
																		handPosX + handSpaceX * sub, handPosY + spaceY * i,
																		handWidth, handHeight, false );
					layoutHand.uiPivot			= UIWidget.Pivot.TopLeft;

					GameObject objHand			= UIManager.Instance.CreateSprite( layoutHand, null, UISprite.Type.Simple );
					UIManager.RelateParentChild( infoRoot, objHand );
				}
			}

			// タッチマスク
			{
				// A 429 by 136 overlay per row, black at alpha 0.3, created inactive and attached
				// to its button.
				int btnMaskPosX = 53;
				int btnMaskPosY = 410 - 12;
				int btnMaskWidth = 437 - 8;
				int btnMaskHeight = 118 + 18;
				UILayoutActiveSprite layoutMask = new UILayoutActiveSprite( UILayer.LAYER_MIDDLE, "fadeMask",
					btnMaskPosX, ( btnMaskPosY + i * spaceY ),
					btnMaskWidth, btnMaskHeight );
				layoutMask.uiPivot = UIWidget.Pivot.TopLeft;
				layoutMask.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

				btnMask[ i ] = UIManager.Instance.CreateActiveSprite( layoutMask , null, UISprite.Type.Simple );

				UISprite sprite = btnMask[ i ].GetComponentInChildren<UISprite>();
				sprite.color = Color.black;
				sprite.alpha = 0.3f;

				btnMask[ i ].SetActive( false );

				UIManager.RelateParentChild( jobBtn[ i ], btnMask[ i ] );
			}

			// Only the first animeObj.Length rows are given animation objects.
			if( i < animeObj.Length )
			{
				animeObj[ i ].Init( jobBtn[ i ] );
			}

			if( isMakeScrollList )
			{
				list.AddItem( jobBtn[ i ] );
			}
		}

		if( isMakeScrollList )
		{
			// Started once every row has been added.
			list.DispStart();
		}

		// Runs after all rows exist because it walks jobBtn and btnMask by index.
		SetDisableJob();

		// While a release effect plays the list cannot be dragged; FinishClearMrkAnimation or
		// FinishNewMrkAnimation turns dragging back on.
		if( isExistReleaseNew
			|| isExistReleaseClear )
		{
			if( list != null )
			{
				list.SetDragEnabled( false );
			}

			// CLEAR runs first. Its finish callback starts the NEW effect when one is pending, so
			// only one effect plays at a time.
			if( isExistReleaseClear )
			{
				clearMrkEffect	= base.gameObject.GetComponent<ClearMrkEffect>();
				if( clearMrkEffect == null )
				{
					clearMrkEffect = base.gameObject.AddComponent<ClearMrkEffect>();
				}

				clearMrkEffect.SetFinishClearMrkAnimationCallbackFunc( FinishClearMrkAnimation );
				clearMrkEffect.StartClearMrkAnimation(  UILayer.LAYER_MIDDLE,
														clearMrkRect,
														clearMrkParent,
														clearMrkObj.transform.position );
			}
			else if( isExistReleaseNew )
			{
				if( newMrkEffect == null )
				{
					newMrkEffect = base.gameObject.AddComponent<NewMrkEffect>();
				}

				newMrkEffect.SetFinishNewMrkAnimationCallbackFunc( FinishNewMrkAnimation );
				newMrkEffect.StartNewMrkAnimation( UILayer.LAYER_MIDDLE,
													newMrkRect,
													newMrkParent,
													newMrkObj, true );
			}
		}
	}

	/// <summary>
	/// プレージポイントのボーナスがあるか
	/// </summary>
	/// <returns>プレージポイントのボーナスがあるならtrue</returns>
	private bool IsExistPlayPtBonus()
	{
		// Checks campaign slots 0 to 2 in the current type's job data and returns true on the
		// first play-point campaign. A type outside the four cases leaves the type invalid and
		// never matches.
		for( int i = 0; i < 3; ++ i )
		{
			CampaignType type = CampaignType.INVALID_CAMPAIGN_TYPE;
			switch( DeckManager.Instance.JobType )
			{
				case JobType.JT_NORMAL:		type = DataManager.GetVJob().GetCampaignType( i );			break;
				case JobType.JT_EVENT:		type = DataManager.GetVEventJob().GetCampaignType( i );		break;
				case JobType.JT_SPECIAL:	type = DataManager.GetVSpecialJob().GetCampaignType( i );	break;
				case JobType.JT_BRANCH:		type = DataManager.GetVBranchJob().GetCampaignType( i );	break;
			}

			if( CampaignType.CT_PLAYPOINT == type )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 任務が解放演出対象か
	/// </summary>
	/// <returns>解放演出対象ならtrue</returns>
	/// <param name="_index">Index.</param>
	/// <param name="_jobID">Job I.</param>
	private bool IsNeedRelease( int _index, int _jobID )
	{
		// Only normal jobs can need a release effect. A NEW job needs one until its appear flag is
		// saved, and a CLEARED job until its clear flag is saved; for example, a newly cleared job
		// without the clear flag returns true and raises isExistReleaseClear.
		StatusType status = GetJobStatus( _jobID );
		Debug.Log( "JobID( " + _jobID + " ).Status = " + status );

		if( jobType == JobType.JT_NORMAL )
		{
			Debug.Log( "IsDirectAppearJob( " + _jobID + " ) = " + VConfigData.IsDirectAppearJob( _jobID ) );
			Debug.Log( "IsDirectClearJob( " + _jobID + " ) = " + VConfigData.IsDirectClearJob( _jobID ) );

			if( status == StatusType.STT_NEW && !VConfigData.IsDirectAppearJob( _jobID ) )
			{
				isExistReleaseNew = true;
				return true;
			}

			if( status == StatusType.STT_CLEARED && !VConfigData.IsDirectClearJob( _jobID ) )
			{
				isExistReleaseClear = true;
				return true;
			}

			return false;
		}

		return false;
	}

	/// <summary>
	/// クリア演出完了時のコールバック
	/// </summary>
	private void FinishClearMrkAnimation()
	{
		// Leaves the clear mark fully visible, then either starts the pending NEW effect or, with
		// no NEW effect, re-enables dragging.
		UISprite uiSpr	= clearMrkObj.GetComponent<UISprite>();
		uiSpr.alpha		= 1.0f;

		if( isExistReleaseNew )
		{
			if( newMrkEffect == null )
			{
				newMrkEffect = base.gameObject.AddComponent<NewMrkEffect>();
			}

			newMrkEffect.SetFinishNewMrkAnimationCallbackFunc( FinishNewMrkAnimation );
			newMrkEffect.StartNewMrkAnimation(	UILayer.LAYER_MIDDLE,
												newMrkRect,
												newMrkParent,
												newMrkObj, true );
		}
		else if( list != null )
		{
			list.SetDragEnabled( true );
		}
	}

	/// <summary>
	/// NEW演出完了時のコールバック
	/// </summary>
	private void FinishNewMrkAnimation()
	{
		// Leaves the NEW mark fully visible and re-enables dragging when a scroll list exists.
		UISprite uiSpr	= newMrkObj.GetComponent<UISprite>();
		uiSpr.alpha		= 1.0f;

		if( list != null )
		{
			list.SetDragEnabled( true );
		}
	}

	/// <summary>
	/// 任務解放演出を行うか
	/// </summary>
	/// <returns>任務解放演出を行うならtrue</returns>
	private bool IsExecReleaseJob()
	{
		// True only when the release manager's job belongs to the area on show and a release is
		// flagged; the flag is consumed so the next build returns false.
		bool retNotification = false;

		FArrayJobData jobData = DataManager.GetArrayJob();
		if( DeckManager.Instance.areaID == jobData.GetBelongAreaID(JobReleaseManager.Instance.JobID)
			&& JobReleaseManager.Instance.IsReleaseNewJob )
		{
			JobReleaseManager.Instance.IsReleaseNewJob = false;
			retNotification = true;
		}

		return retNotification;
	}

	/// <summary>
	/// NEW演出設定の保存
	/// </summary>
	private void SetNewMrkConfig( int _index, int _jobID )
	{
		// Normal and event jobs use their own setters; any other type is saved with the
		// special-job setter.
		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			VConfigData.SetDirectAppearJob( _jobID, true );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			VConfigData.SetDirectAppearEventJob( _jobID, true );
		}
		else
		{
			VConfigData.SetDirectAppearSpecialJob( _jobID, true );
		}		
	}

	/// <summary>
	/// クリア演出設定の保存
	/// </summary>
	private void SetClearMrkConfig( int _index, int _jobID )
	{
		// Same split as SetNewMrkConfig: any type other than normal or event is saved with the
		// special-job setter.
		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			VConfigData.SetDirectClearJob( _jobID, true );
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			VConfigData.SetDirectClearEventJob( _jobID, true );
		}
		else
		{
			VConfigData.SetDirectClearSpecialJob( _jobID, true );
		}
	}

	/// <summary>
	/// 仲間紹介部分の作成
	/// </summary>
	private void CreateAreaInfoUI()
	{
		// 仲間情報ベースの作成
		int sbPosX = 68;
		// Builds the area header in order: decoration, area name, bonus banner, speech bubble,
		// multi-column area text, client still and owner name, each attached to objJobPanel.
		int sbPosY = 315;
		int sbWidth = 128;
		int sbHeight = 93 + 7;

		UILayoutSprite sbLayoutSpr = new UILayoutSprite( UILayer.LAYER_MIDDLE, "qst_prt_quest_base_02_deco",
														sbPosX, sbPosY,
														sbWidth, sbHeight, false );
		
		sbLayoutSpr.uiPivot				= UIWidget.Pivot.TopLeft;

		GameObject objInfoBase			= UIManager.Instance.CreateSprite( sbLayoutSpr , null, UISprite.Type.Simple );
		
		UIManager.RelateParentChild( objJobPanel, objInfoBase );

		// エリア名の作成
		int areaNamePosX = 96;
		int areaNamePosY = 365;

		string areaName = JobSelectUtil.GetAreaName( DeckManager.Instance.areaID, jobType );

		UILayoutLabel layoutAreaName = new UILayoutLabel( UILayer.LAYER_MIDDLE, areaName, 24,
														areaNamePosX, areaNamePosY,
														UILabelEffect.OUTLINE,
														new Color( 234.0f / 255.0f, 194.0f / 255.0f, 159.0f / 255.0f ) );
		layoutAreaName.uiPivot = UIWidget.Pivot.Left;
		GameObject objAreaName = UIManager.Instance.CreateLabel( layoutAreaName, null );

		UILabel areaNameLabel = objAreaName.GetComponent<UILabel>();
		areaNameLabel.color = new Color( 57.0f / 255.0f, 34.0f / 255.0f, 0.0f );

		UIManager.RelateParentChild( objJobPanel, objAreaName );

		// 報酬表示
		CreateBonus();

		int posX = 121 + 45;
		int posY = 165;
		int width = 158 + 195;
		int height = 182 - 64;

		// The speech bubble is 353 by 118 with its centre at (166 + 176, 165 + 59) = (342, 224).
		UILayoutActiveSprite layoutTenkoSpr = new UILayoutActiveSprite( UILayer.LAYER_MIDDLE , "com_prt_tenko_message",
																	posX + width / 2, posY + height / 2,
																	width, height );
		layoutTenkoSpr.uiAtlas = UIManager.Instance.UICommonAtlas;

		GameObject objTenko = UIManager.Instance.CreateActiveSprite( layoutTenkoSpr , null, UISprite.Type.Sliced );

		// Rotated 180 degrees around Z after creation.
		objTenko.transform.localRotation = Quaternion.Euler( 0, 0, 180 );

		UIManager.RelateParentChild( objJobPanel, objTenko );

		int serihuPosX = 204;
		int serihuPosY = 186 + 18;
		int serihuSpaceX = 24;

		string areaSerihuTxt = JobSelectUtil.GetAreaExplanation( DeckManager.Instance.areaID, jobType );

		// The area explanation is split into columns 24 units apart starting at (204, 204); each
		// column is attached to the panel on its own.
		UILabel[] serihuLabel = UIManager.Instance.CreateMultiColumnString( UILayer.LAYER_MIDDLE,
																			areaSerihuTxt,
																			20,
																			serihuPosX, serihuPosY,
																			serihuSpaceX );
		for( int i = 0; i < serihuLabel.Length; ++ i )
		{
			UIManager.RelateParentChild( objJobPanel, serihuLabel[i].gameObject );
		}

		int stillPosX = 102;
		int stillPosY = 219;

		int clientStillID = JobSelectUtil.GetClientStillID( DeckManager.Instance.areaID,
															DeckManager.Instance.JobType );
		jobClientAtlas = JobSelectUtil.GetJobClientAtlas( DeckManager.Instance.areaID,
														  DeckManager.Instance.JobType );
		ExpressionType exprType = JobSelectUtil.GetExpressionType( DeckManager.Instance.areaID,
																   DeckManager.Instance.JobType );

		// The sprite name joins the still ID padded to four digits with the expression type's
		// number, so ID 12 with expression 3 gives stl_cha_event_0012_3.
		UILayoutActiveSprite layoutJobClient	= new UILayoutActiveSprite( UILayer.LAYER_MIDDLE, "stl_cha_event_"
																			+ string.Format( "{0:0000}_{1}", clientStillID, ( int )exprType ),
																			stillPosX, stillPosY );
		layoutJobClient.uiAtlas = jobClientAtlas;

		GameObject objJobClient = UIManager.Instance.CreateActiveSprite( layoutJobClient, null, UISprite.Type.Simple );
		Vector3 clientPos = objJobClient.transform.localScale;
		// Scales the client still to 40 percent of its created size on X and Y only.
		objJobClient.transform.localScale = new Vector3( clientPos.x * 0.4f, clientPos.y * 0.4f, clientPos.z );

		UIManager.RelateParentChild( objJobPanel, objJobClient );

		int orNameTxtPosX = 204;
		int orNameTxtPosY = 186;

		string[] orName = new string[1];

		orName[ 0 ] = JobSelectUtil.GetOrnerName( DeckManager.Instance.areaID, jobType );

		UILayoutLabel layoutOrnerName = new UILayoutLabel( UILayer.LAYER_MIDDLE, orName[ 0 ],
															20,
															orNameTxtPosX, orNameTxtPosY );
		layoutOrnerName.uiPivot = UIWidget.Pivot.Left;
		GameObject objLabel = UIManager.Instance.CreateLabel( layoutOrnerName );


		UILabel ornerLabel = objLabel.GetComponent<UILabel>();
		ornerLabel.color = new Color( 209.0f / 255.0f, 118.0f / 255.0f, 0 );
		
		UIManager.RelateParentChild( objJobPanel, objLabel );
	}

	/// <summary>
	/// Builds the bonus banner from two possible texts: the general bonus string and, for branch
	/// jobs with the branch campaign, a ratio string made from the campaign parameter divided by
	/// 100, so 150 becomes 1.5.
	/// </summary>
	private void CreateBonus()
	{
		string bonusStr		= JobSelectUtil.GetBonusStringJobScene();
		string branchBonus	= string.Empty;

		if( IsBranchRatioUp() )
		{
			ushort param		= DataManager.GetVBranchJob().GetCampaignParam( CampaignType.CT_BRANCH );
			float  ratio		= param / 100.0f;
			branchBonus			= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_BRANCH_RATIO_UP ), ratio );
		}

		List<UILabel> labelList1		= new List<UILabel>();
		List<UILabel> labelList2		= new List<UILabel>();

		// With either text, one root holds the banner base and the bonus strings. With both,
		// FadeUILabel alternates between set 1 (general text and time) and set 2 (branch text and
		// time).
		if( !string.IsNullOrEmpty( bonusStr )
			|| !string.IsNullOrEmpty( branchBonus ) )
		{
			bonusRootObj				= new GameObject( "BonusRootObj" );

			int baseWidth				= 277 + 116;
			int baseHeight				= 28;
			int baseX					= 80;
			int baseY					= 322;

			UILayoutActiveSprite layout	= new UILayoutActiveSprite( UILayer.LAYER_MIDDLE,
																	"com_prt_1nare_base",
																	baseX, baseY,
																	baseWidth, baseHeight );
			layout.uiPivot				= UIWidget.Pivot.TopLeft;
			layout.uiAtlas				= UIManager.Instance.UICommonAtlas;

			GameObject objBonusBase		= UIManager.Instance.CreateActiveSprite( layout, null, UISprite.Type.Sliced );
			UISprite uiSprBonusBase		= objBonusBase.GetComponent<UISprite>();
			uiSprBonusBase.color		= new Color( (float)62 / 255, (float)37 / 255, 0 );

			// The root takes the base sprite's parent, adopts the base and is then moved under
			// objJobPanel, so destroying the root removes the base and bonus strings; the
			// limit-time labels hang from objJobPanel instead.
			bonusRootObj.transform.parent	= objBonusBase.transform.parent;
			bonusRootObj.transform.localPosition = Vector3.zero;
			bonusRootObj.transform.localScale	= Vector3.one;
			
			objBonusBase.transform.parent		= bonusRootObj.transform;
			
			bonusRootObj.transform.parent		= objJobPanel.transform;

			if( !string.IsNullOrEmpty( bonusStr )  )
			{
				GameObject objBonusString		= CreateBonusString( bonusStr );
				bonusUILabel					= objBonusString.GetComponent<UILabel>();
				labelList1.Add( bonusUILabel );

				GameObject objLimit				= CreateLimitTime( JobSelectUtil.GetDispBonusTime( true, true ) );
				limitTimeUILabel				= objLimit.GetComponent<UILabel>();
				labelList1.Add( limitTimeUILabel );
			}

			if( !string.IsNullOrEmpty( branchBonus ) )
			{
				GameObject objBonusString		= CreateBonusString( branchBonus );
				branchBonusUILabel				= objBonusString.GetComponent<UILabel>();
				labelList2.Add( branchBonusUILabel );

				uint time = DataManager.GetVBranchJob().GetCampaignTime( CampaignType.CT_BRANCH );
	
				GameObject objLimit				= CreateLimitTime( JobSelectUtil.GetLimitTimeStr( time ) );
				branchLimitTimeUILabel			= objLimit.GetComponent<UILabel>();
				labelList2.Add( branchLimitTimeUILabel );

				if( !string.IsNullOrEmpty( bonusStr ) )
				{
					fadeUILabel	= bonusRootObj.AddComponent<FadeUILabel>();
					fadeUILabel.Init( labelList1, labelList2 );
					fadeUILabel.StartFade();
				}
			}
		}
		else
		{
			JobType type = DeckManager.Instance.JobType;
			if( type == JobType.JT_EVENT || type == JobType.JT_SPECIAL || type == JobType.JT_BRANCH )
			{
				int timePosX		= 120 + 336;
				int timePosY	= 392;

				UILayoutLabel layout = new UILayoutLabel( UILayer.LAYER_MIDDLE, JobSelectUtil.GetDispBonusTime( true, true ),
														18, timePosX, timePosY );
				layout.uiPivot = UIWidget.Pivot.Right;

				GameObject timeString		= UIManager.Instance.CreateLabel( layout , null );
				limitTimeUILabel			= timeString.GetComponent<UILabel>();
				limitTimeUILabel.color		= UIManager.Instance.defaultBlack;
				UIManager.RelateParentChild( objJobPanel, timeString );
			}
		}
	}

	/// <summary>
	/// Right-aligned yellow label ending at x 455 (336 + 119) and y 336 (158 + 178), attached to
	/// bonusRootObj, so bonusRootObj must already exist.
	/// </summary>
	private GameObject CreateBonusString( string str )
	{
		UILayoutLabel layout		= new UILayoutLabel( UILayer.LAYER_MIDDLE, str ,
														18, 336 + 119, 158 + 178 );
		layout.uiPivot				= UIWidget.Pivot.Right;

		GameObject bonus			= UIManager.Instance.CreateLabel( layout , null );
		UILabel bonusLabel			= bonus.GetComponent<UILabel>();
		bonusLabel.color			= Color.yellow;
		
		UIManager.RelateParentChild( bonusRootObj, bonus );

		return bonus;
	}

	/// <summary>
	/// Right-aligned at (456, 392), one unit right of the bonus string's edge and on the same line
	/// as the standalone time label, attached to objJobPanel.
	/// </summary>
	private GameObject CreateLimitTime( string time )
	{
		int timePosX				= 120 + 336;
		int timePosY		= 392;

		UILayoutLabel layout = new UILayoutLabel( UILayer.LAYER_MIDDLE, time,
												18, timePosX, timePosY );
		layout.uiPivot				= UIWidget.Pivot.Right;

		GameObject timeString		= UIManager.Instance.CreateLabel( layout , null );
		UILabel timeLabel = timeString.GetComponent<UILabel>();
		timeLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( objJobPanel, timeString );

		return timeString;
	}

	/// <summary>
	/// 支部任務ボーナスが付いているか
	/// </summary>
	/// <returns>付いているならtrue</returns>
	private bool IsBranchRatioUp()
	{
		// Scans branch campaign slots 0 to 2; any CT_BRANCH slot makes it true. Other job types
		// always return false.
		bool isBonus = false;

		if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			for( int i = 0; i < 3; ++ i )
			{
				CampaignType type =			DataManager.GetVBranchJob().GetCampaignType( i );
	
				if( CampaignType.CT_BRANCH == type )
				{
					isBonus = true;
				}
			}
		}

		return isBonus;
	}

	/// <summary>
	/// ジョブリストインデックスの取得
	/// </summary>
	/// <returns>ジョブリストインデックス</returns>
	/// <param name="_jobID">JobI D.</param>
	private int GetVJobIndex( int _jobID )
	{
		int retVal = 0;

		// For normal jobs, the index of the first entry with this job ID; 0 when none matches.
		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			for( int i = 0; i < DataManager.GetVJob().NUM; ++i )
			{
				if( DataManager.GetVJob().GetJobID( i ) == _jobID )
				{
					retVal = i;
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			for( int i = 0; i < DataManager.GetVBranchJob().NUM; ++ i )
			{
				if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
				{
					retVal = i;
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			for( int i = 0; i < DataManager.GetVEventJob().NUM; ++ i )
			{
				if( DeckManager.Instance.JobType == JobType.JT_EVENT )
				{
					retVal = i;
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
		{
			for( int i = 0; i < DataManager.GetVSpecialJob().NUM; ++ i )
			{
				if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
				{
					retVal = i;
					break;
				}
			}
		}

		return retVal;
	}

	/// <summary>
	/// 新着アニメーション用のコルーチン
	/// </summary>
	/// <returns>コルーチン</returns>
	private IEnumerator NewMrkAnimation()
	{
		// Runs until stopped. Each pass writes the current frame name to every sprite in mrkSpr
		// and advances; frames 0 to 3 are held 0.01 s each, and after frame 4 the index wraps to 0
		// and that frame is held for 1 s.
		while( true )
		{	
			for( int i = 0; i < mrkSpr.Count; ++ i )
			{
				mrkSpr[i].spriteName = mrkSprName[mrkIdx];
			}

			mrkIdx++;

			if( mrkIdx == mrkSprName.Length )
			{
				mrkIdx = 0;
			}

			if( mrkIdx == 0 )
			{
				yield return new WaitForSeconds( 1.0f );
			}
			else
			{
				yield return new WaitForSeconds( 0.01f );
			}
		}
	}

	/// <summary>
	/// 任務状態マークの作成
	/// </summary>
	/// <returns>任務状態マークのオブジェクト</returns>
	/// <param name="id">ID.</param>
	/// <param name="index">Index.</param>
	private GameObject CreateJobStateMrk( int id, int index )
	{
		// The mark is centred at (62, 422 + 132 * index); the method returns null for statuses
		// other than NEW and CLEARED.
		int iconPosX = 38;
		int iconPosY = 430 - 32;
		int spaceY = 132;

		GameObject obj = null;

		StatusType status = GetJobStatus( id );
		string prefName = string.Empty;

		switch( status )
		{
			case StatusType.STT_NEW:		prefName = "com_icon_new_00";		 break;
			case StatusType.STT_CLEARED:	prefName = "com_icon_clear";		 break;
		}

		if( prefName != string.Empty )
		{
			UILayoutSprite uiLayout = new UILayoutSprite( UILayer.LAYER_MIDDLE,
			                                              prefName,
			                                              iconPosX + 24,
			                                              iconPosY + ( index * spaceY ) + 24,
			                                              true );
			obj = UIManager.Instance.CreateSprite( uiLayout, null, UISprite.Type.Simple );
		}
		
		return obj;
	}

	/// <summary>
	/// 任務ステータスの取得
	/// </summary>
	/// <returns>The job status.</returns>
	/// <param name="_jobID">Job I.</param>
	private StatusType GetJobStatus( int _jobID )
	{
		// Linear search in the current type's player job data; returns INVALID_STATUS_TYPE when
		// the ID is absent.
		StatusType status = StatusType.INVALID_STATUS_TYPE;

		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			int num = DataManager.GetVJob().NUM;

			for( int i = 0; i < num; ++i )
			{
				if( _jobID == DataManager.GetVJob().GetJobID( i ) )
				{
					status = DataManager.GetVJob().GetStatus( i );
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			int num = DataManager.GetVBranchJob().NUM;
			
			for( int i = 0; i < num; ++i )
			{
				if( _jobID == DataManager.GetVBranchJob().GetBranchJobID( i ) )
				{
					status = DataManager.GetVBranchJob().GetStatus( i );
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			int num = DataManager.GetVEventJob().NUM;
			
			for( int i = 0; i < num; ++i )
			{
				if( _jobID == DataManager.GetVEventJob().GetEventJobID( i ) )
				{
					status = DataManager.GetVEventJob().GetStatus( i );
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
		{
			int num = DataManager.GetVSpecialJob().NUM;
			
			for( int i = 0; i < num; ++i )
			{
				if( _jobID == DataManager.GetVSpecialJob().GetSpecialJobID( i ) )
				{
					status = DataManager.GetVSpecialJob().GetStatus( i );
					break;
				}
			}
		}

		return status;
	}

	/// <summary>
	/// 任務リストボタンの無効化
	/// </summary>
	private void SetDisableJob()
	{
		// Compares each row's cost with PlaypointLimit, not with current points. Over the limit,
		// the first label turns red, the row turns grey and its collider is disabled; otherwise
		// the label turns black and the collider is enabled. Example: limit 50 with cost 60 greys
		// the row.
		for( int i = 0; i < jobBtn.Length; i++ )
		{
			int id = int.Parse( jobBtn[ i ].name );
			int playCost = JobSelectUtil.GetPlayCost( id, DeckManager.Instance.JobType );

			UILabel				uiLbl = jobBtn[ i ].GetComponentInChildren<UILabel>();
			BoxCollider			bcMask = btnMask[ i ].GetComponent<BoxCollider>();
			BoxCollider			bc = jobBtn[ i ].GetComponent<BoxCollider>();
			UISprite			uiSpr = jobBtn[ i ].GetComponentInChildren<UISprite>();
			UIButton			uiButton = jobBtn[ i ].GetComponent<UIButton>();

			if( playCost > DataManager.GetVPlayer().PlaypointLimit )
			{
				uiLbl.color = Color.red;
				uiSpr.color = Color.gray;
				uiButton.defaultColor = Color.gray;
				uiButton.disabledColor = Color.gray;
				bc.enabled = false;
			}
			else
			{
				uiLbl.color = UIManager.Instance.defaultBlack;
				btnMask[ i ].SetActive( false );
				bcMask.enabled = true;
				bc.enabled = true;
			}

			// Normal job 1 is also greyed and disabled while the tutorial counter check passes,
			// and the tutorial arrow, added once, is placed at (260, 476).
			if( DeckManager.Instance.JobType == JobType.JT_NORMAL
				&& id == 1
				&& TutorialManager.IsCheckServerCounter( eTutorialCounter.TUTORIAL_JOB_2 ) )
			{
				uiSpr.color = Color.gray;
				uiButton.defaultColor = Color.gray;
				uiButton.disabledColor = Color.gray;
				bc.enabled = false;
				tutArrow = this.gameObject.GetComponent<TutorialArrow>();
				if( null == tutArrow ) {
					tutArrow = this.gameObject.AddComponent<TutorialArrow>();
					tutArrow.OnCreate( TutorialArrow.ArrowDirection.UP );
				}
				Vector2 pos = new Vector2( 260.0f, 384.0f + 92.0f );
				tutArrow.SetArrowPosition( pos );
				tutArrow.SetArrowAnimeType( TutorialArrow.AnimeType.LT2RB );
				tutArrow.SetEnable( true );
			}
		}
	}

	/// <summary>
	/// エリアリストインデックスの取得
	/// </summary>
	/// <returns>エリアリストインデックス</returns>
	/// <param name="_areaID">AreaI d.</param>
	private int GetVAreaIndex( int _areaID )
	{
		// Index of the first entry with this area ID in the current type's area data; 0 when
		// absent, the same value as a match at index 0.
		int retVal = 0;

		if( DeckManager.Instance.JobType == JobType.JT_NORMAL )
		{
			for( int i = 0; i < DataManager.GetVArea().NUM; ++i )
			{
				if( DataManager.GetVArea().GetAreaID( i ) == _areaID )
				{
					retVal = i;
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_BRANCH )
		{
			for( int i = 0; i < DataManager.GetVBranchArea().NUM; ++ i )
			{
				if( DataManager.GetVBranchArea().GetBranchAreaID( i ) == _areaID )
				{
					retVal = i;
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_EVENT )
		{
			for( int i = 0; i < DataManager.GetVEventArea().NUM; ++ i )
			{
				if( DataManager.GetVEventArea().GetEventAreaID( i ) == _areaID )
				{
					retVal = i;
					break;
				}
			}
		}
		else if( DeckManager.Instance.JobType == JobType.JT_SPECIAL )
		{
			for( int i = 0; i < DataManager.GetVSpecialArea().NUM; ++ i )
			{
				if( DataManager.GetVSpecialArea().GetSpecialAreaID( i ) == _areaID )
				{
					retVal = i;
					break;
				}
			}
		}

		return retVal;
	}

	/// <summary>
	/// サブクエスト情報パーツの作成
	/// </summary>
	/// <param name="_areaID">AreaI d.</param>
	/// <param name="_jobID">JobI d.</param>
	/// <param name="_x">The x coordinate.</param>
	/// <param name="_y">The y coordinate.</param>
	private GameObject CreateSubQuestInfo( int _areaID, int _jobID,
									       int _x, int _y )
	{
		// Always returns a root, empty when the job has no sub-quests. Each sub-quest adds a hand
		// icon and its explanation, stacked 28 units apart from (_x + 26, _y + 18); txtList must
		// hold at least sbNum entries.
		GameObject retObj		= new GameObject( "SubQuestInfoRoot" );
		retObj.transform.localPosition = Vector3.zero;
		retObj.transform.localScale = Vector3.one;
		
		int sbNum				= JobSelectUtil.GetSubQuestNum( _jobID, DeckManager.Instance.JobType );
		if( sbNum == 0 )
		{
			return retObj;
		}

		List<string> txtList	= JobSelectUtil.GetJobBonusExplanation( DeckManager.Instance.JobType, _jobID );
		int sbPosX				= _x + 26;
		int sbPosY				= _y + 18;
		int sbWidth				= 32;			// スプライトの幅 & 高さ
		int sbHeight			= 28;
		int sbTxtPosX			= _x + 57;
		int sbTxtPosY			= _y + 32;

		for( int i = 0; i < sbNum; ++ i )
		{
			bool isClear		= JobSelectUtil.IsClearSubQuest( _jobID, DeckManager.Instance.JobType, i );

			string objName		= isClear ? "com_prt_hand_s_01" : "com_prt_hand_s_00";

			UILayoutSprite sbLayout			= new UILayoutSprite( UILayer.LAYER_MIDDLE, objName,
																	sbPosX, sbPosY + 28 * i,
																	sbWidth, sbHeight, true );
			sbLayout.uiPivot				= UIWidget.Pivot.TopLeft;

			GameObject objSprite			= UIManager.Instance.CreateSprite( sbLayout , null, UISprite.Type.Simple );
			UIManager.RelateParentChild( retObj, objSprite, false );

			UILayoutLabel sbTxtLayout		= new UILayoutLabel( UILayer.LAYER_MIDDLE,
																	txtList[ i ], 16,
																	sbTxtPosX, sbTxtPosY + 28 * i,
																	UILabelEffect.OUTLINE,
																	new Color( 234.0f / 255.0f, 194.0f / 255.0f, 159.0f / 255.0f ) );
			sbTxtLayout.uiPivot				= UIWidget.Pivot.Left;

			GameObject objTxt				= UIManager.Instance.CreateLabel( sbTxtLayout , null );
			UILabel sbTxtLabel				= objTxt.GetComponent<UILabel>();
			sbTxtLabel.color				= new Color( 76.0f / 255.0f, 45.0f / 255.0f, 0.0f );

			UIManager.RelateParentChild( retObj, objTxt, false );
		}

		return retObj;
	}

	/// <summary>
	/// 報酬告知表示を更新する
	/// </summary>
	private void UpdateBonus()
	{
		// Called about once a second from FixedUpdate. Each label that exists gets fresh text
		// built from current data.
		string dispTimeStr			= JobSelectUtil.GetDispBonusTime( false, false );

		string branchBonus			= GetBranchBonusString();
		
		string bonusStr				= JobSelectUtil.GetBonusStringJobScene();
		ushort param				= DataManager.GetVBranchJob().GetCampaignParam( CampaignType.CT_BRANCH );
		float  ratio				= param / 100.0f;
		string branchRatioString	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.NINMU_BRANCH_RATIO_UP ), ratio );

		// ボーナス情報を更新
		if( bonusUILabel != null )
		{
			bonusUILabel.text		= bonusStr;
		}

		if( branchBonusUILabel != null )
		{
			branchBonusUILabel.text	= branchRatioString;
		}

		// 有効期間を更新
		if( limitTimeUILabel != null )
		{
			limitTimeUILabel.text	= dispTimeStr;
		}

		if( branchLimitTimeUILabel != null )
		{
			branchLimitTimeUILabel.text	= branchBonus;
		}

		if( fadeUILabel != null )
		{
			// With a fade label present, StopFade(true) is called when both time strings are empty
			// or only the branch one is; StopFade(false) when only the general one is empty.
			if( string.IsNullOrEmpty( dispTimeStr ) && string.IsNullOrEmpty( branchBonus ) )
			{
				fadeUILabel.StopFade( true );
			}
			else if( string.IsNullOrEmpty( dispTimeStr ) )
			{
				fadeUILabel.StopFade( false );
			}
			else if( string.IsNullOrEmpty( branchBonus ) )
			{
				fadeUILabel.StopFade( true );
			}
		}

		// ボーナス文字列が消えた場合
		if( string.IsNullOrEmpty( dispTimeStr ) && string.IsNullOrEmpty( branchBonus ) )
		{
			if( fadeUILabel != null )
			{
				fadeUILabel.StopFade( true );
			}
			
			if( bonusRootObj != null )
			{
				Destroy( bonusRootObj );
			}
		}
		else
		{
			return;
		}

		JobType type = DeckManager.Instance.JobType;
		// For event, special and branch screens, the standalone limit-time label is refreshed from
		// the full time string, or its UILabel component is destroyed when that string is empty.
		if( type == JobType.JT_BRANCH || type == JobType.JT_EVENT ||type == JobType.JT_SPECIAL )
		{
			// ボーナス文字列が消えた場合
			string limitTime = JobSelectUtil.GetDispBonusTime( true, true );
			
			if( string.IsNullOrEmpty( limitTime ) )
			{
				if( limitTimeUILabel != null )
				{
					Destroy( limitTimeUILabel );
				}
			}
			else if( limitTimeUILabel != null )
			{
				limitTimeUILabel.text	= limitTime;
			}
		}
	}

	/// <summary>
	/// 支部任務への成功報酬の定常的なものが存在しているか
	/// </summary>
	/// <returns>定数報酬があるならtrue</returns>
	private bool IsBranchRatioUpContinuation()
	{
		// True while the branch campaign time gives a non-empty limit string.
		uint time	= DataManager.GetVBranchJob().GetCampaignTime( CampaignType.CT_BRANCH );
		string str	= JobSelectUtil.GetLimitTimeStr( time );
		return !string.IsNullOrEmpty( str );
	}

	/// <summary>
	/// 支部任務成功倍率ボーナスの色を変更する制限時間を取得する
	/// </summary>
	/// <returns>制限時間</returns>
	private string GetBranchBonusString()
	{
		// Builds the limit string from the branch campaign time; UpdateBonus shows it on the
		// branch time label.
		uint time = DataManager.GetVBranchJob().GetCampaignTime( CampaignType.CT_BRANCH );
		return JobSelectUtil.GetLimitTimeStr( time );
	}

	#endregion

	/// <summary>
	/// フレーム毎の更新
	/// </summary>
	private void FixedUpdate()
	{
		// Time.deltaTime inside FixedUpdate returns the fixed step, so the counter advances in
		// fixed steps; with 0.02 s steps UpdateBonus runs every 50 steps.
		if( isUpdateBonus )
		{
			oneMinuteTimer += Time.deltaTime;
			if( oneMinuteTimer >= 1.0f )
			{
				oneMinuteTimer = 0.0f;
				UpdateBonus();
			}
		}
	}

	private void Update()
	{
		// The build steps run from here, at most one state change per frame.
		switch( jobSelectState )
		{
			case JobSelectState.INIT_FIRST:
			{
				jobSelectState = JobSelectState.WAIT_INIT_FIRST;
			}
			break;

			case JobSelectState.WAIT_INIT_FIRST:
			{
				if( EventManager.Instance.IsFinishBuild() )
				{
					InitAfter();
					jobSelectState = JobSelectState.WAIT_LOAD;
				}
			}
			break;

			case JobSelectState.WAIT_LOAD:
			{
				if( AtlasManager.Instance.IsRequestLoadEmpty() )
				{
					jobSelectState = JobSelectState.INIT;
				}
			}
			break;

			case JobSelectState.INIT:
			{
				OnCreate();
			}
			break;
		}

		// Retries the purchase prompt every frame until UIManager accepts the dialog.
		if( isRequestDispYS
			&& !isDispYS )
		{
			string message = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_HOUGYOKUFUSOKU_YN );
			if( UIManager.Instance.CreateYesNoDialog( message,
													  SelectedPurchaseYesNoDialog, false, E_SE.JOB_END ) )
			{
				isRequestDispYS	= false;
				isDispYS		= false;
			}
		}

		// 課金チェック
		if( isCheckPlayPoint )
		{
			int hp = DataManager.GetVPlayer().GetPlaypoint();
			int playCost = JobSelectUtil.GetPlayCost( DeckManager.Instance.questID, DeckManager.Instance.JobType );

			if( hp >= playCost )
			{
				isCheckPlayPoint = false;
				UIManager.Instance.CloseYesNoDialog();
			}
		}


		// The fade label is ticked from here each frame.
		if( fadeUILabel != null )
		{
			fadeUILabel.OnUpdate();
		}
	}
}
