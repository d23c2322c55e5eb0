/*
 * Drives the pre-battle reception screen as a scene switcher that is polled every frame. Callers
 * set NextScene. When nowScene differs, OnUpdate dispatches through ChangeScene to a ChangeTo
 * method. That method either swaps layouts at once or sends a server request whose success
 * callback builds the new layout. Both paths end by setting state to FINISH, and the next OnUpdate
 * adopts nextScene as nowScene. Failed requests go through CB_NET_FAILED; OnUpdate turns the
 * stored result into a play-point recovery dialog, a purchase dialog or a retry dialog. Initialize
 * must run before Create.
 */
using UnityEngine;

public class ReceptionManager : MonoBehaviour {

	public enum E_SCENE{
		TOP = 0,			// トップ
		RANK_SELECT,		// ランクの選択
		DECK_SELECT,		// デッキの選択
		ENTRY_LIST,			// エントリー開始
		RANK_PRIVILEGE,		// 特権一覧
		RANKUP_REWARD,		// ランクアップの報酬一覧
		MASTERSHIP_REWARD,	// 極めし報酬一覧
		COMPETITION_HISTORY,// 大会履歴
		TOTAL_ORDER,		// トータル順位確認
		DAILY_ORDER,		// 本日の順位確認
		COMPETITION_REWARD,	// 大会別報酬一覧
		TOTAL_ORDER_REWARD,	// トータル順位別報酬一覧
		DAILY_ORDER_REWARD,	// 本日順位別報酬一覧
		COMPETITION_PT_REWARD,	// 大会Pt報酬一覧
		TRAINING_BATTLE,	// 訓練戦闘
		/// <summary>
		/// NUM shares TRAINING_BATTLE's value of 14, so INVALID continues from it as 15.
		/// </summary>
		NUM = TRAINING_BATTLE,
		INVALID,
	}
	/// <summary>
	/// Compared against nextScene every frame. Initialize sets both to TOP, so no transition runs
	/// until NextScene is assigned a different value.
	/// </summary>
	private E_SCENE nowScene = E_SCENE.INVALID;
	/// <summary>
	/// Assigning a value other than nowScene starts a transition on the next OnUpdate.
	/// StartTrainingBattle uses this to move into the battle.
	/// </summary>
	public E_SCENE NextScene
	{
		get{ return nextScene;}
		set{ nextScene = value;}
	}
	private E_SCENE nextScene = E_SCENE.INVALID;
	bool isOpenCompetition;
	public bool IsOpenCompetition{ get{ return isOpenCompetition;}}

	int deckID;
	public int DeckID
	{
		get{ return deckID;}
		set{ deckID = value;}
	}
	/// <summary>
	/// Passed with the StartTraining request. It is set only after the player agrees to spend
	/// hougyoku, and ResetState clears it.
	/// </summary>
	bool isRecovery;
	public bool IsRecovery{ get{ return isRecovery;} set{ isRecovery = value;}}

	/// <summary>
	/// Set by CB_NET_FAILED together with errorParam, the failed call's parameter, which OnUpdate
	/// later casts to JSONPack.
	/// </summary>
	bool isReqErrorYesNo;
	object errorParam;
	/// <summary>
	/// Kept set until CreateYesNoDialog succeeds, so the purchase prompt is retried frame by frame.
	/// </summary>
	bool isReqPurchaseYS;

	ReceptionTop receptionTop;
	RankSelect rankSelect;
	TrainingDeckSelect deckSelect;
	ShowRanking showRanking;
	RankPrivilege rankPrivilege;
	RankupReward rankupReward;
	MastershipReward masterReward;
	CompetitionHistory history;
	CompetitionRewardMenu compRewardMenu;
	ConfirmRanking confirmRanking;
	CompetitionPtReward compePtReward;

	/// <summary>
	/// One transition moves START_CHANGE_SCENE to WAIT while the ChangeTo work is in flight, then
	/// to FINISH. At FINISH, OnUpdate commits nextScene and returns to START_CHANGE_SCENE.
	/// </summary>
	enum E_STATE{
		START_CHANGE_SCENE,
		WAIT,			// ダイアログ表示待ち
		FINISH,
		INVALID,
	}
	E_STATE state = E_STATE.INVALID;

	/// <summary>
	/// While set, OnUpdate polls play points each frame so the recovery dialog can close by itself
	/// once enough have accrued.
	/// </summary>
	bool isCheckPlayPoint;

	#region アトラスのリソースロード
	/// <summary>
	/// Queues atlas loads. Only the history and client atlases have callbacks that store a result
	/// here; the mitama stills and the banner are requested without keeping a reference.
	/// </summary>
	public void RequestLoad()
	{
		// リトライ履歴
		{
			string name = "bundle/atlas/training/reception/CompetitionHistory";
			AtlasManager.Instance.RequestResourceLoadAsync( name, AtlasManager.ResourceType.ATLAS,FinishLoadHistoryAtlas );
			ResourceManager.Instance.StartLoad(false);
		}
		// 大会スタッフ静止画
	 	{
			string name = EventUtil.GetEventCharaStillName( 12 );
			AtlasManager.Instance.RequestResourceLoadAsync( name, AtlasManager.ResourceType.ATLAS,FinishLoadClientAtlas );
			ResourceManager.Instance.StartLoad(false);
		}
		{
			string[] atlasNames = AtlasManager.Instance.GetMitamaStillAtlasNames();
			// Static load mode is switched on only around the mitama still requests and switched
			// back off right after them.
			ResourceManager.Instance.SetLoadModeStatic(true);
			for ( int i = 0; i < atlasNames.Length; i++ )
			{
				AtlasManager.Instance.RequestResourceLoadAsync( atlasNames[i], AtlasManager.ResourceType.ATLAS,null );
			}
			ResourceManager.Instance.SetLoadModeStatic(false);
		}
		int bannerID = DataManager.GetVPlayer().CompetitionID;
		string competitionBannerAtlasName = TrainingUtil.GetCompetitionBannerAtlasName(bannerID);
		// A CompetitionID of 0 skips the banner request; the name computed above then goes unused.
		if (bannerID != 0)
		{
			AtlasManager.Instance.RequestResourceLoadAsync( competitionBannerAtlasName, AtlasManager.ResourceType.ATLAS, FinishLoadCompetitionBannerAtlas );
		}
	}

	// リトライ履歴
	void FinishLoadHistoryAtlas()
	{
		SetCompeHistoryAtlas ();  
	}
	// 大会スタッフ静止画
	void FinishLoadClientAtlas()
	{
		SetClientAtlas ();
	}
	void FinishLoadRewardMitamaAtlas()
	{
	}
	void FinishLoadCompetitionBannerAtlas()
	{
	}
	// リトライ履歴
	public UIAtlas CompeHistoryAtlas
	{
		get{ return compeHistoryAtlas;}
	}
	public void SetCompeHistoryAtlas()
	{
		compeHistoryAtlas = AtlasManager.Instance.GetCompetitionHistoryAtlas();
	}
	private UIAtlas compeHistoryAtlas = null;
	// 大会スタッフ静止画
	public UIAtlas ClientAtlas
	{
		get{ return clientAtlas;}
	}
	public void SetClientAtlas()
	{
		clientAtlas = AtlasManager.Instance.GetJobClientAtlas( 12 );
	}
	private UIAtlas clientAtlas = null;
	#endregion

	/// <summary>
	/// Calls CreateLayout on components that Initialize adds, so Initialize must come first. The
	/// reward screens are built hidden and later shown with SetActive(true). An existing
	/// ShowRanking component is reused rather than added twice.
	/// </summary>
	public void Create()
	{
		CreateBG ();
		receptionTop.CreateLayout ();
		rankPrivilege.CreateLayout ();
		rankPrivilege.SetActive (false);
		rankupReward.CreateLayout ();
		rankupReward.SetActive (false);
		masterReward.CreateLayout ();
		masterReward.SetActive (false);
		compePtReward.CreateLayout ();
		compePtReward.SetActive (false);

		showRanking = gameObject.GetComponent<ShowRanking> ();
		if( showRanking == null ) {
			showRanking = gameObject.AddComponent<ShowRanking>();			
		}
	}

	/// <summary>
	/// Not Unity's Object.Destroy. It only destroys the game objects of the two atlases stored by
	/// the load callbacks, and is called from OnDestroy.
	/// </summary>
	void Destroy()
	{
		if(clientAtlas != null)
		{
			GameObject.Destroy( clientAtlas.gameObject );	
		}
		if( compeHistoryAtlas != null ) {
			GameObject.Destroy( compeHistoryAtlas.gameObject );
		}
	}

	public void Initialize()
	{
		receptionTop = gameObject.AddComponent<ReceptionTop>();
		rankSelect = gameObject.AddComponent<RankSelect>();
		deckSelect = gameObject.AddComponent<TrainingDeckSelect>();
		rankPrivilege = gameObject.AddComponent<RankPrivilege>();
		rankupReward = gameObject.AddComponent<RankupReward>();
		masterReward = gameObject.AddComponent<MastershipReward>();
		history = gameObject.AddComponent<CompetitionHistory>();
		compRewardMenu = gameObject.AddComponent<CompetitionRewardMenu>();
		confirmRanking = gameObject.AddComponent<ConfirmRanking>();
		compePtReward = gameObject.AddComponent<CompetitionPtReward>();

		receptionTop.Initialize();
		rankSelect.Initialize();
		deckSelect.Initialize();
		rankPrivilege.Initialize();
		rankupReward.Initialize();
		masterReward.Initialize();
		history.Initialize();
		compRewardMenu.Initialize();
		confirmRanking.Initialize();
		compePtReward.Initialize();

		nowScene = E_SCENE.TOP;
		nextScene = E_SCENE.TOP;
		state = E_STATE.START_CHANGE_SCENE;

		VPlayerData vPlayer = DataManager.GetVPlayer();
		// The competition counts as open when the difference is positive. For example,
		// CompeTimeDaily 500 against realtimeSinceStartup 120 leaves 380, so open; at 500 or later
		// it is closed.
		isOpenCompetition = (vPlayer.CompeTimeDaily - Time.realtimeSinceStartup > 0) ? true : false;
		JobSelectUtil.CheckPlayerState();
	}

	public void OnUpdate()
	{
		// Example: NextScene set to DECK_SELECT while at RANK_SELECT. This frame, state becomes
		// WAIT and ChangeToDeckSelect sets FINISH. The next frame commits DECK_SELECT. From the
		// frame after that, nowScene equals nextScene and nothing runs.
		if( nowScene != nextScene ) {
			switch( state ) {
			case E_STATE.START_CHANGE_SCENE:
				// WAIT must be set before ChangeScene. Synchronous ChangeTo methods set FINISH
				// inside the call, and setting WAIT afterwards would overwrite it and stall the
				// transition.
				state = E_STATE.WAIT;
				ChangeScene();
				break;
			case E_STATE.WAIT:
				break;
			case E_STATE.FINISH:
				// The commit happens one frame after FINISH, so nowScene still names the old scene
				// while ChangeTo methods and callbacks tear it down.
				state = E_STATE.START_CHANGE_SCENE;
				nowScene = nextScene;
				break;
			case E_STATE.INVALID:
				break;
			default:
				break;
			}
		}

		// Runs every frame regardless of the current scene.
		if( compRewardMenu != null ) {
			compRewardMenu.OnUpdate();
		}
		// Waits until the retry dialog raised by the failed request, and the sortie's yes/no dialog
		// still closing, have closed before deciding what to show, so two dialogs never stack.
		if( isReqErrorYesNo == true && UIManager.Instance.IsActiveRetryYesNoDialog() == false && UIManager.Instance.IsActiveYesNoDialog() == false ) {
			isReqErrorYesNo = false;
			// A null errorParam fails both result checks and falls through to the retry dialog.
			JSONPack pack = (JSONPack)(errorParam);
			if( pack != null && pack.m_result == (int)ProtoResult.PRORES_PLAYPOINT_SHORT ) {
				// 心之力が足りないので宝玉で回復するか聞く
				UIManager.Instance.FadeIn();
				int recoverHougyoku = DataManager.Instance.adjust_param.GetValue( E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX );
				string msg = string.Format( SysMsgManager.GetMsg(E_SYS_MSG.SHP_RECOVER_KOUDOURYOKU_YN), recoverHougyoku, DataManager.GetVPlayer().Hougyoku);
				UIManager.Instance.CreateYesNoDialog( msg ,SelectedRecoverYesNoDialog ,false ,E_SE.JOB_END );
				// Starts the per-frame play-point poll below. The return skips the rest of this
				// frame.
				isCheckPlayPoint = true;
				return;
			} else if( pack != null && pack.m_result == (int)ProtoResult.PRORES_PLAYPOINT_FULL ) {
				// 上限回数を超えてる
				UIManager.Instance.FadeIn();
				string msg = SysMsgManager.GetMsg( E_SYS_MSG.SHOP_KOUDOURYOKU_KAIFUKU_ERR_MAX );
				// Play points are already at their cap, so the flow drops back to deck select
				// instead of offering recovery.
				ResetState();
				UIManager.Instance.CreateConfirmDialog( msg );
				return;
			} else {
				// ネットワークエラーはやり直しか聞く
				NetErrorDialog.RetryYesNoDialog( 
					(JSONPack)(errorParam), ResultNetErrorYesNo );
			}
		}
		// 購入する確認
		if( isReqPurchaseYS == true ) {
			string str = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_HOUGYOKUFUSOKU_YN );
			// The flag is cleared only when CreateYesNoDialog returns true; a false result makes
			// the next frame try again.
			if( UIManager.Instance.CreateYesNoDialog( str, SelectedPurchaseYesNoDialog, false, E_SE.JOB_END ) == true ) {
				isReqPurchaseYS = false;
			}
		}
		// Example: the quest costs 10 and the player has reached 10. The open recovery dialog is
		// closed and the flow returns to deck select, since the entry can now be retried without
		// spending hougyoku.
		if( isCheckPlayPoint == true ) {
			FArrayTrainingJobData trainingJobData = DataManager.GetArrayTrainingJob();
			DeckManager deckManager = DeckManager.Instance;
			VPlayerData vPlayer = DataManager.GetVPlayer();
			int playerPoint = trainingJobData.GetPlaypointCost(deckManager.questID);
			if( playerPoint <= vPlayer.GetPlaypoint() ) {
				isCheckPlayPoint = false;
				UIManager.Instance.CloseYesNoDialog();
				ResetState();
			}
		}
	}

	// 宝玉購入
	void SelectedPurchaseYesNoDialog( bool isYes )
	{
		if( isYes ) {
			UIManager.Instance.CreatePurchaseMenu( ClickedPurchaseBtn, ClosePurchaseWindow );
		} else {
			ResetState();
		}
	}
	void ClickedPurchaseBtn()
	{
	}
	void ClosePurchaseWindow()
	{
		ResetState();
	}

	// 宝玉で回復
	void SelectedRecoverYesNoDialog( bool isYes )
	{
		// state is not touched here and stays WAIT, so the entry request is sent directly instead
		// of through OnUpdate. Its success callback then sets FINISH.
		isCheckPlayPoint = false;
		if( isYes == true ) {
			int recoverHougyoku = DataManager.Instance.adjust_param.GetValue( E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX );
			// Example: a cost of 5 with 5 hougyoku recovers and re-enters. With 4, the purchase
			// prompt is raised on the next frame instead.
			if( recoverHougyoku <= DataManager.GetVPlayer().Hougyoku ) {
				// 心之力を回復してやり直し
				isRecovery = true;
				nextScene = E_SCENE.ENTRY_LIST;
				UIManager.Instance.FadeOut();
				StartGetGoastData();
			} else {
				// 宝玉購入
				isReqPurchaseYS = true;
			}
		} else {
			ResetState();
		}
	}

	/// <summary>
	/// Both scenes are set equal, so OnUpdate runs no ChangeTo method; deck select is simply taken
	/// as the current scene.
	/// </summary>
	void ResetState()
	{
		nowScene = E_SCENE.DECK_SELECT;
		nextScene = E_SCENE.DECK_SELECT;
		state = E_STATE.START_CHANGE_SCENE;
		isRecovery = false;
	}

	/// <summary>
	/// ResultNetErrorYesNo also calls this to resend the pending scene's request after a failure.
	/// </summary>
	void ChangeScene()
	{
		switch( nextScene ) {
		case E_SCENE.TOP:
			ChangeToTop();
			break;
		case E_SCENE.RANK_SELECT:
			ChangeToRankSelect();
			break;
		case E_SCENE.DECK_SELECT:
			ChangeToDeckSelect();
			break;
		case E_SCENE.ENTRY_LIST:
			ChangeToEntryList();
			break;
		case E_SCENE.RANK_PRIVILEGE:
			ChangeToRankPrivilege();
			break;
		case E_SCENE.RANKUP_REWARD:
			ChangeToRankupReward();
			break;
        case E_SCENE.MASTERSHIP_REWARD:
			ChangeToMastershipReward();
			break;
		case E_SCENE.COMPETITION_HISTORY:
			ChangeToCompetitionHistory();
			break;
		case E_SCENE.TRAINING_BATTLE:
			ChangeToTrainingBattle();
			break;
		case E_SCENE.COMPETITION_REWARD:
			ChangeToCompetitionReward();
			break;
		case E_SCENE.TOTAL_ORDER:
			ChangeToTotalOrder();
			break;
		case E_SCENE.DAILY_ORDER:
			ChangeToDailyOrder();
			break;
		case E_SCENE.COMPETITION_PT_REWARD:
			ChangeToCompePtReward();
			break;
		}
	}
	
	/// <summary>
	/// With no competition open, the top screen is rebuilt at once. Otherwise a Training request is
	/// sent, and CB_RECONNECT_TRAINING_SUCCESS performs the same teardown and layout.
	/// </summary>
	void ChangeToTop()
	{
		if( isOpenCompetition == false ) {
			OnFinalizeToTop();
			receptionTop.CreateLayout();
			state = E_STATE.FINISH;
		} else {
			EnterTrainingCommand();
		}
	}
	/// <summary>
	/// Picks what to hide or destroy from nowScene. This works because nowScene is not committed
	/// until after FINISH.
	/// </summary>
	void OnFinalizeToTop()
	{
		switch( nowScene ) {
		case E_SCENE.RANK_SELECT:
			rankSelect.Destroy();
			break;
		case E_SCENE.RANKUP_REWARD:
			rankupReward.SetActive( false );
			break;
		case E_SCENE.MASTERSHIP_REWARD:
			masterReward.SetActive( false );
			break;
		case E_SCENE.RANK_PRIVILEGE:
			rankPrivilege.SetActive( false );
			break;
		case E_SCENE.COMPETITION_HISTORY:
			history.OnFinalize();
			break;
		case E_SCENE.DAILY_ORDER:
			confirmRanking.OnFinalize();
			break;
		case E_SCENE.TOTAL_ORDER:
			confirmRanking.OnFinalize();
			break;
		case E_SCENE.COMPETITION_PT_REWARD:
			compePtReward.SetActive(false);
			break;
		case E_SCENE.COMPETITION_REWARD:
			break;
		}
	}

	/// <summary>
	/// Two source scenes are handled. From TOP, the layout appears only after the ExecTraining
	/// request succeeds; from DECK_SELECT, it is built immediately.
	/// </summary>
	void ChangeToRankSelect()
	{
		if( nowScene == E_SCENE.TOP ) {
			receptionTop.Destroy();
			// 修練実行して、帰ってきたら表示
			StartExecTraining();
		}
		if( nowScene == E_SCENE.DECK_SELECT ) {
			deckSelect.Destroy();
			rankSelect.CreateLayout();
			state = E_STATE.FINISH;
		}
	}
	/// <summary>
	/// Destroys rankSelect whatever the source scene was.
	/// </summary>
	void ChangeToDeckSelect()
	{
		rankSelect.Destroy();
		deckSelect.CreateLayout();
		state = E_STATE.FINISH;
	}
	void ChangeToEntryList()
	{
		// エントリー開始

		// エントリー確認終了したらトレーニングバトル
		StartGetGoastData();
	}
	void ChangeToRankPrivilege()
	{
		receptionTop.Destroy();
		rankPrivilege.SetActive( true );
		state = E_STATE.FINISH;
	}
	void ChangeToRankupReward()
	{
		receptionTop.Destroy();
		rankupReward.SetActive( true );
		state = E_STATE.FINISH;
	}
	void ChangeToMastershipReward()
	{
		receptionTop.Destroy();
		masterReward.SetActive( true );
		state = E_STATE.FINISH;
	}
	void ChangeToCompetitionHistory()
	{
		// 過去の大会記録一覧
		StartCompetitionHistory();
	}
	void ChangeToCompetitionReward()
	{
		receptionTop.Destroy();
		compRewardMenu.CreateLayout();
		state = E_STATE.FINISH;
	}
	/// <summary>
	/// FINISH is set right after requesting the battle scene, so this manager commits
	/// TRAINING_BATTLE without waiting for the scene load.
	/// </summary>
	void ChangeToTrainingBattle()
	{
		AtlasManager.Instance.UnloadMitama_S_StillAtlas();
		DeckManager.Instance.JobType = JobType.JT_TRAINING;
		DeckManager.Instance.IsTraining = true;
		DeckManager.Instance.SetQuestData( true );
		SceneManager.Instance.RequestChangeScene( SceneType.ST_TRAINING_BATTLE ,false );
		state = E_STATE.FINISH;
	}
	void ChangeToTotalOrder()
	{
		GetTotalRanking();
	}
	void ChangeToDailyOrder()
	{
		GetDailyRanking();
	}
	void ChangeToCompePtReward()
	{
		compePtReward.SetActive( true );
		receptionTop.Destroy();
		state = E_STATE.FINISH;
	}

	/// <summary>
	/// The background sprite is pinned top-left on the rear layer at y 0, and a twinkling effect is
	/// started. An existing UIEffect is reused.
	/// </summary>
	void CreateBG()
	{
		int top = 0;
			UILayoutActiveSprite uiLayout = new UILayoutActiveSprite( UILayer.LAYER_REAR, "bg_jit_0000", top, 0 );
			uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
			UIManager.Instance.CreateActiveSprite( uiLayout ,null ,UISprite.Type.Simple );
		// エフェクト
		UIEffect effect = gameObject.GetComponent<UIEffect>();
		if( effect == null ) {
			effect = gameObject.AddComponent<UIEffect>();			
		}
		UIAtlas atlas = AtlasManager.Instance.GetAdditiveAtlas( UIManager.Instance.UISceneAtlas );
		string[] playSpriteNames = new string[]{ "ef_twinkling_0000" };
			effect.StartUIEffect( UIEffect.E_SCENE_TYPE.TRAINING, atlas, playSpriteNames );
	}
	void StartExecTraining()
	{
		NetUtil.PutConnecting(true);
		NetUtil.ExecTraining  (
			new TQProtocolManager.CallBackProtocol(CB_EXEC_TRAINING_SUCESS),
			new TQProtocolManager.CallBackProtocol(CB_NET_FAILED));
	}
	void StartGetGoastData()
	{
		int questID = DeckManager.Instance.questID;
		NetUtil.PutConnecting(true);
		// The casts truncate in an unchecked context. For example, a deckID of 260 would be sent
		// as 4, and questID keeps only its low 16 bits.
		NetUtil.StartTraining((ushort)questID, (byte)deckID, isRecovery,
			new TQProtocolManager.CallBackProtocol(CB_START_TRAINING_SUCCESS),
			new TQProtocolManager.CallBackProtocol(CB_NET_FAILED));
	}
	void StartCompetitionHistory()
	{
		NetUtil.PutConnecting(true);
		NetUtil.RankingHistory(new TQProtocolManager.CallBackProtocol(CB_COMPETITION_HISTORY_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_NET_FAILED) );
	}
	void GetDailyRanking()
	{
		NetUtil.PutConnecting(true);
		NetUtil.RankingDaily(new TQProtocolManager.CallBackProtocol(CB_RANKING_DAILY_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_NET_FAILED) );
	}
	void GetTotalRanking()
	{
		NetUtil.PutConnecting(true);
		NetUtil.RankingTotal(new TQProtocolManager.CallBackProtocol(CB_RANKING_TOTAL_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_NET_FAILED) );
	}
	void EnterTrainingCommand()
	{
		NetUtil.PutConnecting(true);
		NetUtil.Training(
			new TQProtocolManager.CallBackProtocol(CB_RECONNECT_TRAINING_SUCCESS),
			new TQProtocolManager.CallBackProtocol(CB_NET_FAILED));
	}

	#region 通信関数
	/// <summary>
	/// Each success callback clears the connecting indicator, lets NetUtil process the payload,
	/// builds the new layout, then sets FINISH.
	/// </summary>
	bool CB_EXEC_TRAINING_SUCESS(Proto _proto, object _param)
	{
		NetUtil.PutConnecting(false);
		NetUtil.CB_EXEC_TRAINING_SUCCESS( _proto, _param );
		state = E_STATE.FINISH;
		rankSelect.CreateLayout();
		return true;
	}

	/// <summary>
	/// Hides the main command, deck select and user status, then shows the entry list. Once the
	/// ranking display finishes, StartTrainingBattle moves the flow on to the battle.
	/// </summary>
	bool CB_START_TRAINING_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.PutConnecting(false);
		UIManager.Instance.FadeIn();
		NetUtil.CB_START_TRAINING_SUCCESS( _proto, _param );

		MainCommand mainCommand = gameObject.GetComponent<MainCommand>();
		if( mainCommand != null ) {
			mainCommand.SetActive(false);	
		}
		deckSelect.SetActive( false );
		UserStatus status = gameObject.GetComponent<UserStatus>();
		status.Hide();
		showRanking.SetEntryList();
		showRanking.CreateLayout();
		showRanking.UpdateLayout();
		showRanking.SetFinishShowRankingCallbackFunc( StartTrainingBattle );
		BattleSuspendManager.InvalidateSuspendData();
		state = E_STATE.FINISH;
		return true;
	}
	/// <summary>
	/// Called by ShowRanking after the entry list display, after ENTRY_LIST has been committed,
	/// which starts a new transition.
	/// </summary>
	void StartTrainingBattle()
	{
		NextScene = E_SCENE.TRAINING_BATTLE;
	}
	bool CB_COMPETITION_HISTORY_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.PutConnecting(false);
		NetUtil.CB_RANKING_HISTORY_SUCCESS( _proto, _param );
		receptionTop.Destroy();
		history.CreateLayout();
		state = E_STATE.FINISH;
		return true;
	}
	bool CB_RANKING_DAILY_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.PutConnecting(false);
		NetUtil.CB_RANKING_DAILY_SUCCESS( _proto, _param );
		receptionTop.Destroy();
		confirmRanking.CreateLayout(ConfirmRanking.E_TYPE.DAILY);
		state = E_STATE.FINISH;
		return true;
	}
	bool CB_RANKING_TOTAL_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.PutConnecting(false);
		NetUtil.CB_RANKING_TOTAL_SUCCESS( _proto, _param );
		receptionTop.Destroy();
		confirmRanking.CreateLayout( ConfirmRanking.E_TYPE.TOTAL );
		state = E_STATE.FINISH;
		return true;
	}
	bool CB_RECONNECT_TRAINING_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.PutConnecting(false);
		NetUtil.CB_TRAINING_SUCCESS( _proto, _param );

		OnFinalizeToTop();
		receptionTop.CreateLayout ();
		state = E_STATE.FINISH;
		return true;
	}

	/// <summary>
	/// Leaves state at WAIT, so no further transition runs until the error dialog resolves. The
	/// return value comes from NetUtil.CB_PROTO_FAILED.
	/// </summary>
	bool CB_NET_FAILED(Proto _proto, object _param)
	{
		NetUtil.PutConnecting(false);
		isReqErrorYesNo = true;
		errorParam = _param;
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	void ResultNetErrorYesNo( bool isYes )
	{
		// Yes resends the same nextScene's request, with state still at WAIT. No opens the dialog
		// that returns to the title.
		if( isYes == true ) {
			// 通信やり直し
			ChangeScene();
		} else {
			// タイトルに戻る
			NetErrorDialog.ReturnTitleDialog();		
		}
	}

	#endregion

	// 訓練実行するかの前の確認
	void CheckEnableTrainingCommand()
	{
		// Checks the last used deck in order: leader set, deck cost within limit, mitama count
		// within limit. The first failure shows a dialog that leads to the mitama scene and stops
		// the checks.
		string str = string.Empty;
		int deckID = DataManager.GetVPlayer().LastUsedDeckID;
		VMitama[] vMitama = MitamaUtil.GetDeckMitama(deckID);
		// Slot 0 of the UID list is treated as the deck leader.
		ushort[] deckUIDs = MitamaUtil.GetMitamaUIDs(vMitama);
		// リーダーが設定されてなかったら
		if( MitamaUtil.IsValidMitamaUID(deckUIDs[ 0 ]) == false ) {
			str = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_ERR_LEADER_MISETTEI );
			UIManager.Instance.CreateConfirmDialog( str ,ChangeToMitamaScene );
			return;
		}
		// コスト超過してたら
		if( MitamaUtil.GetCostOverDeckID() != -1 ) {
			// Reached when GetCostOverDeckID returns anything other than -1.
			str = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_ERR_COST_OVER );
			UIManager.Instance.CreateConfirmDialog( str, ChangeToMitamaScene );
			return;
		}

		// 所持数上限オーバーしてたら
		if( DataManager.GetVPlayer().MitamaLimit < DataManager.GetVMitama().NUM ) {
			str = SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_ERR_JYOUGEN_OVER );
			UIManager.Instance.CreateConfirmDialog( str ,ChangeToMitamaScene );
			return;
		}
	}
	void ChangeToMitamaScene( ConfirmDialog.E_BTN eBtn )
	{
		SceneManager.Instance.RequestChangeScene( SceneType.ST_MITAMA ,false );
	}

	/// <summary>
	/// Unity calls this when the component is destroyed; it releases the stored atlases through
	/// Destroy.
	/// </summary>
	void OnDestroy()
	{
		Destroy();
	}
}
