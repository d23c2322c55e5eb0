/*
 * Runs a training battle on top of BattleController: it loads UI and quiz resources, builds either
 * a fresh battle or one restored from suspend data, then advances a per-frame state machine keyed
 * on battleState. The player picks one of four quiz slots, answers or times out, and each answer
 * is stored under the current action number in trainingStatisticsList with its answer time,
 * correctness and defeat count. After each answer CheckDispInterimReport either shows an interim
 * report and later resumes a saved state, or plays the end effect on the last action. At the end
 * SetupEndTraingBattleData packs the statistics and drop flags into fields that EndBattle sends,
 * and the send callbacks lead to a scene change or a retry dialog. Create needs tbUIMgr from
 * RequestResourceLoad, and Initialize needs quizDataMgr from ResetQuizData and the timers from
 * Create.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// 土地錬成用戦闘コントローラクラス
/// </summary>
public class TrainingBattleController : BattleController {
	/// <summary>土地錬成種類データ</summary>
	private FArrayTrainingJobData	trJobData = null;
	/// <summary>土地錬成UIマネージャ</summary>
	private TrainingBattleUIManager	tbUIMgr = null;
	/// <summary>土地錬成インターバルレポートUIマネージャ</summary>
	private TrainingBattleInterimReport interimReport = null;
	/// <summary>
	/// Used as the key of trainingStatisticsList and compared with MaxActionNumber; it is advanced
	/// only inside UpdateInterimReport, and set to 0 by Initialize or to the saved answer count on
	/// resume.
	/// </summary>
	private int						_nowActionNumber = 0;			//行動回数(answer数)
	/// <summary>
	/// Taken from trJobData.GetQuestionCount for the current quest id; once nowActionNumber reaches
	/// it the training goes to the clear effect instead of another question.
	/// </summary>
	private int						MaxActionNumber;				//行動回数の最大値
	/// <summary>
	/// Last remaining-question count pushed to the UI by UpdateBattleCount, kept so the UI is only
	/// updated when the count changes.
	/// </summary>
	private int						prevActionNumber;				//問題数更新用の値
	/// <summary>
	/// Read from the adjust parameters in InitParam; in BS_PLAYER_WIN, a battleNo at or above this
	/// value ends the training instead of moving to the next battle.
	/// </summary>
	private int						LimitMaxBattleNumber;			//戦闘数それ以上は少なくなる
	/// <summary>
	/// Returns the live dictionary itself, so callers see entries added later by
	/// SetTrainingStatisticsData.
	/// </summary>
	public Dictionary<int, TrainingStatisitcs> TrainingStatisticsList {
		get { return trainingStatisticsList; }
	}
	/// <summary>土地錬成統計情報</summary>
	private Dictionary<int, TrainingStatisitcs> trainingStatisticsList = new Dictionary<int, TrainingStatisitcs>();
	/// <summary>
	/// Reset to 0 each time UpdateInterimReport records a report, so the defeatNum written by
	/// SetTrainingStatisticsData counts only defeats since the last report; totalDefeatNum keeps
	/// the running total.
	/// </summary>
	private int						enemyDefeatNum = 0;				//中ボス以下の戦闘のみの討伐数
	/// <summary>
	/// End point of the answer time: SetTrainingStatisticsData subtracts startAnswerSelectTime from
	/// it, and it is set on an answer press or on timeout.
	/// </summary>
	protected DateTime				choiceAnswerButtonTime = DateTime.Now;
	private int						nowActionNumber {
		get { return _nowActionNumber; }
		set { _nowActionNumber = value; }
	}
	protected SceneTrainingBattle _sceneTrainingBattle = null;
	/// <summary>
	/// Looks up the SceneTrainingBattle component on first use and caches it; ChangeBGM reads its
	/// BGM label.
	/// </summary>
	protected SceneTrainingBattle sceneTrainingBattle
	{
		get
		{
			if(_sceneTrainingBattle == null)
			{
				_sceneTrainingBattle = this.gameObject.GetComponent<SceneTrainingBattle>();
			}
			return this._sceneTrainingBattle;
		}
	}
	/// <summary>
	/// Must run before Create, which wires callbacks onto tbUIMgr; each helper component is fetched
	/// if present and added only if missing.
	/// </summary>
	public void RequestResourceLoad()
	{
		trJobData = DataManager.GetArrayTrainingJob();
		DeckManager.Instance.UpdateDeckMember();
		tbUIMgr = this.gameObject.GetComponent<TrainingBattleUIManager>();
		if(tbUIMgr == null)
		{
			tbUIMgr = this.gameObject.AddComponent<TrainingBattleUIManager>();
		}
		tbUIMgr.SetBattleController(this);
		// The base class works through uiMgr, so assigning the same instance here makes base-class
		// UI calls reach the training UI manager.
		uiMgr = (BattleUIManager)tbUIMgr;
		questData = DeckManager.Instance.GetQuestData();
		tbUIMgr.RequestLoadMitamaTexture();
		tbUIMgr.RequestResourceLoad(questData);
		DeckManager.Instance.SetBtlUIManager(tbUIMgr);
		DeckManager.Instance.BtlCtrl = this;
		// Reused if already present, so calling this again does not add a second report component.
		interimReport = this.gameObject.GetComponent<TrainingBattleInterimReport>();
		if(interimReport == null)
		{
			interimReport = this.gameObject.AddComponent<TrainingBattleInterimReport>();
		}
		interimReport.RequestResourceLoad();
		RequestMitamaVoiceLoad();
	}
	/// <summary>
	/// Fills questData if it is still null, then attaches a QuizDataManager prepared for the
	/// current quest id; Initialize relies on quizDataMgr being set here.
	/// </summary>
	public void ResetQuizData()
	{
		if(questData == null)
		{
			questData = DeckManager.Instance.GetQuestData();
		}
		quizDataMgr = this.gameObject.AddComponent<QuizDataManager>();
		quizDataMgr.InitForTraining(DeckManager.Instance.questID);
	}
	public void Create()
	{
		// InitParam runs first so the answer, fever and skill-point values exist before any
		// callback or manager can use them.
		InitParam();
		btlConfirmDlg = this.gameObject.AddComponent<BattleConfirmDialog>();
		// Each UI button is routed to its handler here; the handlers themselves check battleState
		// and ignore presses in other states.
		tbUIMgr.SetupPushAnsBtnCallback(PushAnswerButton);
		tbUIMgr.SetupPushKindBtnCallback(PushKindButton);
		tbUIMgr.SetupPushOXBtnCallback(PushOXButton);
		tbUIMgr.SetupPushMenuBtnCallback(PushMenuButton);
		enemySkillMgr = this.gameObject.AddComponent<EnemySkillManager>();
		enemySkillMgr.Init(this, tbUIMgr);
		btlDeckInfo = this.gameObject.AddComponent<BattleDeckInfo>();
		btlDeckInfo.Init(this);
		tbUIMgr.SetActiveUnitTurnScript(this.btlDeckInfo);
		activeUnitInfo = this.gameObject.AddComponent<BattleActiveUnitInfo>();
		this.btlTutorial = this.gameObject.GetComponent<BattleTutorial>();
		if(this.btlTutorial == null)
		{
			this.btlTutorial = this.gameObject.AddComponent<BattleTutorial>();
		}
	}
	
	public override void Initialize(FinishInitializedDataCallback func)
	{
		// Marks a fresh start, so InitUI skips the suspend restore branch and starts in
		// BS_PLAYER_MOVE.
		isUseSuspendData = false;
		InitSubQuestData();
		quizDataMgr.Reset4SelFlags();
		quizDataMgr.Reset2SelFlags();
		finishInitCallbackFunc = func;
		battleNo = 0;
		passiveSkillMgr = this.gameObject.AddComponent<PassiveSkillManager>();
		passiveSkillMgr.Init(this);
		leaderSkillMgr = this.gameObject.AddComponent<LeaderSkillManager>();
		UnitPlayer leaderMitama = DeckManager.Instance.GetLeaderMitama();
		UnitPlayer friendLeaderMitama
			= DeckManager.Instance.isFriend ? DeckManager.Instance.GetFriendLeaderMitama() : null;
		leaderSkillMgr.Init(leaderMitama, friendLeaderMitama, this, tbUIMgr);
		DeckManager.Instance.InitBattle(leaderSkillMgr, passiveSkillMgr);
		tbUIMgr.SetPassiveSkillManager(passiveSkillMgr);
		nowActionNumber = 0;
		// Fixes the number of answers for this run; BS_SET_QUESTION, CheckDispInterimReport and
		// BossPartsBreakWait compare nowActionNumber against it.
		MaxActionNumber = trJobData.GetQuestionCount(DeckManager.Instance.questID);
		skillMgr = this.gameObject.AddComponent<SpecialSkillManager>();
		skillMgr.Init(this, tbUIMgr, leaderSkillMgr);
		tbUIMgr.CreateStage(questData);
		// Random.Range with int bounds excludes the upper bound, so correctNo is 0 to 3 and the
		// loop below passes true for exactly one of the four slots.
		int correctNo = UnityEngine.Random.Range(0,4);
		for(int i=0;i<4;i++)
		{
			InitQuizData(i, i == correctNo);
		}
		// InitUI only runs when a callback was given; without it the error is logged and the UI is
		// not built.
		if(finishInitCallbackFunc != null)
		{
			InitUI();
			finishInitCallbackFunc();
			// Cleared after the call so the callback fires only once.
			finishInitCallbackFunc = null;
		}
		else
		{
			Debug.LogError("Finish Initialized callback func null !!");
		}
	}

	protected override void SaveSuspendData()
	{
		// Passes false as the third argument, whereas CheckDispInterimReport passes true when it
		// writes the interim report data.
		BattleSuspendManager.SaveSuspendData(this, true, false);
	}

	protected override void InitializeFromSuspendDataImpl()
	{
		// Restore path mirroring Initialize, but taking quest, deck, battle number and counters
		// from battleSuspendData; quiz data is filled asynchronously and
		// FinishBuildQuizDataFromSuspendData completes the setup.
		isUseSuspendData = true;
		deckMgr.SetQuestDataFromSuspendData(battleSuspendData);
		this.questData = deckMgr.GetQuestData();
		this.uiMgr.CreateStage(questData);
		deckMgr.UpdateDeckMemberFromSuspendData(battleSuspendData.deckData);
		this.passiveSkillMgr = this.gameObject.AddComponent<PassiveSkillManager>();
		this.passiveSkillMgr.Init(this);
		this.leaderSkillMgr = this.gameObject.AddComponent<LeaderSkillManager>();
		UnitPlayer leaderMitama = this.deckMgr.GetLeaderMitama();
		UnitPlayer friendLeaderMitama =  this.deckMgr.isFriend
										 ? this.deckMgr.GetFriendLeaderMitama() : null;
		leaderSkillMgr.Init( leaderMitama, friendLeaderMitama, this, this.uiMgr);
		deckMgr.InitBattleFromSuspendData
			(leaderSkillMgr, passiveSkillMgr, battleSuspendData.deckData);
		tbUIMgr.SetPassiveSkillManager(passiveSkillMgr);
		this.skillMgr = this.gameObject.AddComponent<SpecialSkillManager>();
		this.skillMgr.Init(this, this.uiMgr, this.leaderSkillMgr);
		battleNo = battleSuspendData.battleNo;
		isBossBattle = battleSuspendData.isLastBattle;
		this.InitSubQuestDataFromSuspendData(this.battleSuspendData);

		// Continuing from the saved answer count keeps new statistics entries after the restored
		// ones.
		this.nowActionNumber = battleSuspendData.subQuestData.answerNum;
		// Zero forces the next UpdateBattleCount to push the remaining count, unless that count is
		// itself 0.
		prevActionNumber = 0;
		MaxActionNumber = trJobData.GetQuestionCount(DeckManager.Instance.questID);
		int correctNum = battleSuspendData.subQuestData.correctNum;
		int answerNum = battleSuspendData.subQuestData.answerNum;
		DifficultyType difficultyType = JobSelectUtil.GetQuizDifficultyType(deckMgr.questID, deckMgr.JobType);

		// Reuses a QuizDataManager already on the object and adds one only if none exists.
		quizDataMgr = this.gameObject.GetComponent<QuizDataManager>();
		if(quizDataMgr == null)
		{
			quizDataMgr = this.gameObject.AddComponent<QuizDataManager>();
		}
		// Every slot gets a new QuizData before the coroutine fills them from the suspend data.
		for(int i = 0; i < quizData.Length; i++)
		{
			quizData[i] = new QuizData();
		}
		StartCoroutine(quizDataMgr.InitFromSuspendData(battleSuspendData, quizData, difficultyType,
											 new QuizDataManager.FinishBuildQuizDataCallback(FinishBuildQuizDataFromSuspendData)));
	}

	protected override void FinishBuildQuizDataFromSuspendData()
	{
		// If UI setup or the callback throws, the error is logged and a fresh Initialize runs with
		// the same callback; Initialize clears isUseSuspendData, so the retry takes the non-resume
		// path.
		try {
			InitUI();
			if(finishInitCallbackFunc != null)
			{
				finishInitCallbackFunc();
				finishInitCallbackFunc = null;
			}
		}
		catch(System.Exception e) {
			Debug.LogError(e);
			this.Initialize(finishInitCallbackFunc);
		}
	}
	
	/// <summary>
	/// 土地錬成戦闘更新処理
	/// </summary>
	public void OnUpdate() {
		// The state machine runs first, then the confirm dialog, if one exists, gets its own
		// update.
		UpdateNormal();
		if(btlConfirmDlg != null) {
			btlConfirmDlg.OnUpdate();
		}
	}
	
	/// <summary>
	/// Builds atlases, menu and interim report; on resume it also rebuilds statistics, defeat
	/// counts and skill points from battleSuspendData before choosing the starting state.
	/// </summary>
	private void InitUI() {
		tbUIMgr.CreateEnemyAtlas(questData);
		tbUIMgr.CreateMitamaAtlas();
		tbUIMgr.Initialize(quizData);
		btlMenu = this.gameObject.AddComponent<BattleMenu>();
		btlMenu.OnCreate(string.Empty, UILayer.LAYER_FRONT);
		btlMenu.SetTraining(true);
		interimReport.OnCreate();
		if(isUseSuspendData) {
			// The flag handed to SetupBattleStateFromSuspendData is the negation of
			// SetEnemySuspendData's result.
			bool isEnemyExist = !SetEnemySuspendData(battleSuspendData);
			
			this._fourSelContinuousCorrectNum = battleSuspendData.contCorrectNum;
			uiMgr.UpdateContCorrectNum(_fourSelContinuousCorrectNum);

			// Restores the skill gauge as AddPointSpecialSkill times the saved count, e.g. 5 per
			// point with 3 saved points gives 15; AddPointSpecialSkill comes from InitParam, so
			// Create must have run.
			specialSkillPoint = AddPointSpecialSkill * battleSuspendData.deckData.tamafuriPoint;
			uiMgr.SetAcquiredData(battleSuspendData);
			// Cleared first so the saved entries can be added under keys 0, 1, 2 without
			// duplicate-key errors.
			trainingStatisticsList.Clear();
			BtlSuspend.S_BTL_TRAINING_DATA[] trainingData = battleSuspendData.trainingData;
			
			int num = 0;
			if(trainingData != null) {
				uint sumTime = 0;
				// Each saved entry becomes the statistic for its index; sumTime adds only correct
				// answers' times and num sums all defeats, e.g. entries (120, correct, 2) and
				// (300, wrong, 1) give sumTime 120, num 3 and one correct answer.
				for(int i=0;i<trainingData.Length;++i) {
					var stat = new TrainingStatisitcs((ushort)trainingData[i].supendTime,
					                                  trainingData[i].isCorrect, 
					                                  trainingData[i].defeatNum);
					trainingStatisticsList.Add(i,stat);
					sumTime += trainingData[i].isCorrect ?
						(uint)trainingData[i].supendTime : (uint)0;
					num += trainingData[i].defeatNum;
				}

				int correctNum = 0;
				foreach(var key in trainingStatisticsList.Keys) {
					if( trainingStatisticsList[key].isCorrect ) {
						correctNum++;
					}
				}
				
				// nowActionNumber was restored from the saved answer count, so the report resumes
				// at the same position.
				int count = nowActionNumber;
				interimReport.UpdateInterimDataFromSuspendData(count, num, sumTime, correctNum);
			}
			totalDefeatNum = battleSuspendData.trainingDefeatNum;
			// Defeats not yet recorded in any statistics entry, e.g. a saved total of 7 with 3
			// recorded gives 4 carried into the next entry.
			enemyDefeatNum = totalDefeatNum - num;
			Debug.Log(string.Format("$$$$$$$$$$$$$$$$$$$$$$$$ load .. 総討伐数::{0}",totalDefeatNum));
			SetupBattleStateFromSuspendData(isEnemyExist);
		} else {
			// A fresh battle starts in player movement, which waits for the timer, the quiz data
			// build and the rank announcement before the first battle is set up.
			battleState = BattleState.BS_PLAYER_MOVE;
		}
		tbUIMgr.SetupPushFeverBtnCallback(PushFeverButton);
		tbUIMgr.SetupPushSkillBtnCallback(PushActiveUnitSPSkillButton);
		tbUIMgr.SetupPushUnitTurnSkillBtnCallback(PushSPSkillButton);
		tbUIMgr.SwitchPanel(false);
		oxQuizData = new OXQuizData();
		tbUIMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
		tbUIMgr.UpdateFeverGauge();

		tbUIMgr.SetupLongTapSkillBtnCallback(LongTapSPSkillButton);
		btlDeckInfo.SetLongTapMitamaInfoBtnCallback(LongTapSPSkillButton);
		// Lets BS_SELECT_KIND_2 play the kind-button effect once.
		isDrumEffectDone = false;

		// トレーニング開始前ランキングアナウンスエフェクト
		tbUIMgr.StartTrainingRankAnnounce();
	}
	
	private void InitParam() {
		AdjustParam adjust_param = DataManager.Instance.adjust_param;
		
		// Adjust values are stored in hundredths and divided with integer division, so 1550
		// becomes 15 whole seconds before forming the TimeSpan.
		AnswerTimer = adjust_param.GetValue(E_PARAM.BTL_FOUR_TIME) / 100;
		answerTimeSpan = new TimeSpan(0, 0, AnswerTimer);
		
		int feverTimer = adjust_param.GetValue(E_PARAM.BTL_FEV_TIME) / 100;
		feverTimeSpan = new TimeSpan(0, 0, feverTimer);

		QuickRespondTime = adjust_param.GetValue(E_PARAM.BTL_FOUR_QUICKTRUE_SECOND) / 100;
		AnswerBonusTime = new TimeSpan(0, 0, QuickRespondTime);

		// The skill-point values are used as stored, without the division by 100.
		maxSpecialSkillPoint = adjust_param.GetValue(E_PARAM.BTL_SPECIAL_GAGE_MAX);
		AddPointSpecialSkill = adjust_param.GetValue(E_PARAM.BTL_FOUR_TRUE_GET_SPECIAL);
		
		AddBonusPointSpecialSkill = adjust_param.GetValue(E_PARAM.BTL_FOUR_QUICKTRUE_GET_SPECIAL);

		// Battle-count limit checked in BS_PLAYER_WIN.
		LimitMaxBattleNumber = adjust_param.GetValue(E_PARAM.SYUREN_END_SAFETY);
		
		MaxOXQuestionNum = adjust_param.GetValue(E_PARAM.BTL_FEV_QUIZ_TRUE_MAX);
		int index = 0;
		// Reads the six fever enemy-count entries and the eleven rate entries in a row. This
		// relies on the E_PARAM ids in each range being consecutive, and the tables need at least
		// 6 and 11 slots.
		for (E_PARAM id = E_PARAM.BTL_FEV_ATTACK_ENEMY_1; id <= E_PARAM.BTL_FEV_ATTACK_ENEMY_6; id++) {
			// Float division keeps the fraction, e.g. 150 becomes 1.5.
			feverTableEneNum[index] = adjust_param.GetValue(id) / 100.0f;
			index++;
		}
		index = 0;
		for(E_PARAM id = E_PARAM.BTL_FEV_ATTACK_RATE_0; id <= E_PARAM.BTL_FEV_ATTACK_RATE_10; id++ ) {
			feverTableCorrectNum[index] = adjust_param.GetValue(id) / 100.0f;
			index++;
		}
	}
	
	/// <summary>
	/// This and the following end-of-training fields are filled by SetupEndTraingBattleData and
	/// read by EndBattle, so the former has to run first.
	/// </summary>
	private JobType trainingJobType;
	private ushort trainingJobID;
	
	private TrainingOrder trainigEndOrder;
	private ushort [] trainingEndTime;
	private byte[]    trainingEndDefeat;
	private bool []	trainingEndDrop1Flag;
	private bool []	trainingEndDrop2Flag;
	
	/// <summary>
	/// Collects the final results: records the pending action, fixes the placing, flattens the
	/// statistics into arrays and marks which of the first 20 battle indices have drops.
	/// </summary>
	private void SetupEndTraingBattleData()
	{
		trainingJobType = deckMgr.JobType;
		trainingJobID =  (ushort)(deckMgr.questID);
	
		int trainingCorrectNum = 0;
		// Records the current action in the interim report and advances nowActionNumber before the
		// placing is read from the report.
		UpdateInterimReport(false);
		// A cleared run uses the placing from the interim report; any other run is sent as
		// TO_RETIRE.
		trainigEndOrder = isBattleClear ? (TrainingOrder)(interimReport.GetUserPlacing()) : TrainingOrder.TO_RETIRE;
		// Both arrays hold one slot per statistics entry, filled in the order the dictionary's
		// keys enumerate.
		trainingEndTime = new ushort[trainingStatisticsList.Count];
		trainingEndDefeat = new byte[trainingStatisticsList.Count];
		int totalDefeate = 0;
		int totalTime = 0;
		int num = 0;
		foreach(int key in trainingStatisticsList.Keys) {
			trainingEndTime[num] = trainingStatisticsList[key].answerTime;
			// Each defeat count is narrowed to byte, and totalDefeate sums the narrowed values.
			trainingEndDefeat[num] = (byte)trainingStatisticsList[key].defeatNum;
			totalDefeate+= trainingEndDefeat[num];
			// Only correct answers add time, in hundredths of a second, e.g. correct answers of
			// 245 and 310 with one wrong answer give 555.
			totalTime += trainingStatisticsList[key].isCorrect ? (int)trainingEndTime[num] : 0;	
			trainingCorrectNum += trainingStatisticsList[key].isCorrect ? 1 : 0;
			num++;
		}
		// Both flag arrays cover battle indices 0 to 19; flag 2 marks a valid boss-parts drop,
		// flag 1 any other valid drop, and indices with no drop list stay false.
		trainingEndDrop1Flag = new bool[20];
		trainingEndDrop2Flag = new bool[20];
		for(int i = 0; i < 20; i++) {
			trainingEndDrop1Flag[i] = false;
			trainingEndDrop2Flag[i] = false;
			var dropData = questData.GetDropDataList(i);
			if( dropData != null ) {
				var dataList = dropData.GetDropDataList();
				foreach( var data in dataList) {
					if( data.isValid ) {
						if( data.isBossParts ) {
							trainingEndDrop2Flag[i] = true;
						} else {
							trainingEndDrop1Flag[i] = true;
						}						
					}
				}
			}
		}
		
		// battleNo, which EndBattle sends, is advanced by one when no enemy remains alive.
		if(IsEnemyAlive() == false) {
			battleNo++;
		}
		DeckManager.Instance.trainingData.SetData( trainigEndOrder, totalDefeate, totalTime, trainingCorrectNum );
	}

	protected override void EndBattle() {
		// Sends the fields prepared by SetupEndTraingBattleData plus every recorded four-choice
		// answer, then waits in BS_WAIT_END_BATTLE until a callback changes the state.
		nextScene = SceneType.ST_TRAINING_RESULT;
		UIManager.Instance.SetDispNowLoading(true);
		NetUtil.EndTraining(trainingJobType, trainingJobID,(byte)battleNo , trainigEndOrder,trainingEndTime, trainingEndDefeat, trainingEndDrop1Flag,trainingEndDrop2Flag,(uint)quiz4SelCorrectRatio.Count, quiz4SelCorrectRatio.ToArray(), new TQProtocolManager.CallBackProtocol(CB_SEND_END_BATTLE_SUCCESS),new TQProtocolManager.CallBackProtocol(CB_SEND_END_BATTLE_FAILED));
		// 戦闘終了通信待ち状態に遷移
		battleState = BattleState.BS_WAIT_END_BATTLE;
	}
	
	protected bool CB_SEND_END_BATTLE_SUCCESS(Proto _proto, object _param) {
		Debug.Log("戦闘終了送信成功");
		// Success moves to the scene change and clears the answer lists only after they were sent.
		battleState = BattleState.BS_CHANGE_SCENE_REQ;
		quiz4SelCorrectRatio.Clear();
		quiz2SelCorrectRatio.Clear();
		return NetUtil.CB_END_TRAINING_SUCCESS(_proto, _param);
	}
	
	protected bool CB_SEND_END_BATTLE_FAILED(Proto _proto, object _param) {
		Debug.Log("戦闘終了送信失敗");
		// Failure hides the loading display and stores the error text; BS_CONFIRM_RETRY_END_BTL
		// then shows it in a yes/no dialog.
		UIManager.Instance.SetDispNowLoading(false);
		// The callback parameter is cast to JSONPack to build the error message.
		JSONPack pack = (JSONPack)_param;
		battleState = BattleState.BS_CONFIRM_RETRY_END_BTL;
		errorMessage = NetErrorDialog.GetErrorMessage(pack, true);
		return NetUtil.CB_PROTO_FAILED(_proto,_param);
	}

	private void CloseInterimReport()
	{
		// Resumes the state saved by CheckDispInterimReport and clears the saved state.
		dispList = DISP_LIST.UNDISP;
		battleState = dispInterimNextState;
		dispInterimNextState = BattleState.INVALID_BATTLE_STATE;
	}

	/// <summary>
	/// Sub-state of BS_TRAINING_DISP_INTERIM_REPORT: INVALID or UNDISP move to REQ_DISP, REQ_DISP
	/// calls UpdateInterimReport which sets DISP or UNDISP, and DISP waits for the report to close.
	/// </summary>
	private enum DISP_LIST
	{
		INVALID = -1,
		REQ_DISP = 0,
		DISP = 1,
		UNDISP = 2,
	}
	/// <summary>
	/// State to return to once the interim report closes.
	/// </summary>
	BattleState dispInterimNextState = BattleState.INVALID_BATTLE_STATE;
	DISP_LIST dispList = DISP_LIST.INVALID;
	private void CheckDispInterimReport(BattleState btlState)
	{
		// Every action but the last shows an interim report, e.g. with 10 questions actions 0 to 8
		// show a report and action 9 goes straight to the clear effect.
		if(nowActionNumber< MaxActionNumber-1)
		{
			// 中盤レポートデータをファイルに書きだし
			BattleSuspendManager.SaveSuspendData(this,true, true);

			battleState = BattleState.BS_TRAINING_DISP_INTERIM_REPORT;
			// Kept so CloseInterimReport can continue the battle from here.
			dispInterimNextState = btlState;
		}
		else
		{
			DispTrainingEndEffect();
			battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
			SoundManager.Instance.PlaySE(E_SE.ETC_CLEAR, 0.5f);
			SoundManager.Instance.PlayBGM(E_BGM.QUEST_CLEAR);// クリア音源鳴らし
		}
	}

	// 中盤レポート更新
	private int UpdateInterimReport(bool isDispList) {
		// Reads the entry for the current action: sumTime is that entry's time only if it was
		// correct, while num counts correct entries across the whole list.
		int count = nowActionNumber;
		int correctNum = 0;
		if(trainingStatisticsList.ContainsKey(count))
		{
			TrainingStatisitcs stat = trainingStatisticsList[count];
			uint sumTime = stat.isCorrect ? (uint)stat.answerTime : (uint)0;
			int num = 0;
			foreach(int key in trainingStatisticsList.Keys) {
				if( trainingStatisticsList[key].isCorrect ) {
					++num;
				}
			}
			correctNum = num;
			interimReport.UpdateInterimData(count, stat.defeatNum, sumTime, num, isDispList);
			// Cleared so the next entry's defeatNum starts counting from this report.
			enemyDefeatNum = 0;
			this.dispList = DISP_LIST.DISP;
		}
		else
		{
			// Without an entry for this action nothing is shown and the method returns 0.
			this.dispList = DISP_LIST.UNDISP;
		}
		// Advanced in both branches, so each call consumes one action number.
		nowActionNumber++;

		return correctNum;
	}

	protected override void SetupBattleStateFromSuspendData(bool isMove) 
	{
		// A boss needs its atlas prepared before the base class sets up the restored battle state.
		UnitEnemy enemy = enemyStatus[0];
		if(enemy.isBoss)
		{
			tbUIMgr.PrepareBossAtlas();
		}
		base.SetupBattleStateFromSuspendData(isMove);
		// 最後のクイズが中断されるケース
		if(nowActionNumber >= MaxActionNumber)
		{
			DispTrainingEndEffect();
			this.battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
			SoundManager.Instance.PlaySE(E_SE.ETC_CLEAR, 0.5f);
			SoundManager.Instance.PlayBGM(E_BGM.QUEST_CLEAR);// クリア音源鳴らし
		}
	}
	
	/// <summary>
	/// 更新処理(土地錬成バトル用)
	/// </summary>
	private void UpdateNormal() {
		// UI更新
		tbUIMgr.OnUpdate();
		// One step per frame: each case either waits for an effect or input to finish or moves
		// battleState on; answer handlers and coroutines change the state between frames.
		switch(battleState) {
		case BattleState.BS_TRAINING_DISP_INTERIM_REPORT:
			switch(this.dispList)
			{
			case DISP_LIST.INVALID:
				// On the first frame only REQ_DISP is requested; the report data is read on a
				// following frame.
				this.dispList = DISP_LIST.REQ_DISP;
				break;
			case DISP_LIST.REQ_DISP:
				UpdateInterimReport(true);
				break;
			case DISP_LIST.DISP:
				// Once the report is no longer displayed, battle resumes at the saved state.
				if(!interimReport.IsDispList)
				{
					CloseInterimReport();
				}
				break;
			case DISP_LIST.UNDISP:
				this.dispList = DISP_LIST.REQ_DISP;
				break;
			}
			break;
		
		case BattleState.BS_SET_QUESTION:
			// The end check comes before building or setting a question, so no question is asked
			// past MaxActionNumber.
			if(nowActionNumber >= MaxActionNumber )
			{
				DispTrainingEndEffect();
				battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
				SoundManager.Instance.PlaySE(E_SE.ETC_CLEAR, 0.5f);
				SoundManager.Instance.PlayBGM(E_BGM.QUEST_CLEAR);// クリア音源鳴らし
			}
			else if(quizDataMgr.IsNeedBuildQuizData()){
				// The quiz buffer is rebuilt behind a fade; BS_WAIT_BUILD_QUIZ_DATA fades back in
				// when done.
				UIManager.Instance.FadeOut( -1.0f, 0.0f, true );
				quizDataMgr.ResetReservedQuizBufForTraining(DeckManager.Instance.questID);
				battleState = BattleState.BS_WAIT_BUILD_QUIZ_DATA;
			}
			else{
				SetQuestion();
			}
			break;
		// クイズデータの構築待ち
		case BattleState.BS_WAIT_BUILD_QUIZ_DATA:
			if(quizDataMgr.IsBuildQuizData()){
				// Selection flags are cleared once the rebuilt data is ready, then the question is
				// set.
				quizDataMgr.Reset4SelFlags();
				quizDataMgr.Reset2SelFlags();
				UIManager.Instance.FadeIn( -1.0f );
				SetQuestion();
			}
			break;
		case BattleState.BS_START:
			ShiftTurn(true);
			break;
		case BattleState.BS_CONTINUE_OPERATE:
			ContinueOperate();
			break;
		// 戦闘計算
		case BattleState.BS_EFFECT:
			StartCoroutine(PlayerAttackTurn());
			break;
		case BattleState.BS_PLAYER_SKILL_EFFECT:
            PlayerAttackWait(true);
			break;
		case BattleState.BS_PLAYER_EFFECT:
            PlayerAttackWait(false);
			break;
		// Nothing is done per frame in these two states.
		case BattleState.BS_WAIT_PARTS_BREAK:
		case BattleState.BS_WAIT_PARTS_REVIVE:
		break;
		// 戦闘計算
		case BattleState.BS_ENEMY_DAMAGE_WAIT:
			EnemyDmgWait();
		break;
		case BattleState.BS_ENEMY_TURN:
			EnemyAttackTurn(false);
		break;
		case BattleState.BS_ENEMY_TURN_AFTER_DISCORRECT:
			EnemyAttackTurn(true);
		break;
		case BattleState.BS_ENEMY_EFFECT:
			EnemyAttackWait();
		break;
		case BattleState.BS_PLAYER_DAMAGE_EFF:
			PlayerDamageEff();
		break;
		case BattleState.BS_PLAYER_DAMAGE_EFF_WAIT:
            PlayerDamageEffWait(false);
		break;
		case BattleState.BS_PLAYER_SKILL_DAMAGE_EFF:
			PlayerSkillDamageEff();
		break;
		case BattleState.BS_PLAYER_SKILL_DAMAGE_EFF_WAIT:
            PlayerDamageEffWait(true);
		break;	
		case BattleState.BS_PLAYER_WIN:	// 勝利
			// Waits until panel, drop, enemy death and player effects have all finished before
			// closing the battle.
			if(!tbUIMgr.IsPlayKindPanelAnime()
				&& !tbUIMgr.IsPlayDropItemAnime()
				&& !IsPlayingEnemyDeadEffect()
				&& !IsPlayerEffect()
			) {
				tbUIMgr.PlayerUpdateHpGauge();
				tbUIMgr.SwitchPanel(false);
				tbUIMgr.EndBattle();
				FinishBattle();
				// In introduction mode the battle ends directly; otherwise the clear effect
				// starts.
				if(battleNo >= LimitMaxBattleNumber)
				{
					// トレーニング
					if(DeckManager.Instance.IsIntroduction)
					{
						EndBattle();
					}
					else
					{
						DispTrainingEndEffect();
						this.battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
						SoundManager.Instance.PlaySE(E_SE.ETC_CLEAR, 0.5f);
						SoundManager.Instance.PlayBGM(E_BGM.QUEST_CLEAR);// クリア音源鳴らし
					}
				}
				else
				{
					// Below the limit the next battle is prepared and the state is saved.
					this.battleState = BattleState.BS_END_PLAYER_MOVE;
					SaveSuspendData();
				}
			}
		break;
		// 敗北
		case BattleState.BS_PLAYER_LOSE:
			// Starts a 0.75 second pause before the miss effect.
			this.battleState = BattleState.BS_PLAYER_LOSE_WAIT;
			eneWaitTimer = Time.time;
		break;
		case BattleState.BS_PLAYER_LOSE_WAIT:
			float time = Time.time - eneWaitTimer;
			if(time > 0.75f)
			{
				tbUIMgr.DispQuestMissEff();
				battleState = BattleState.BS_WAIT_QUEST_MISS_EFF;
				SoundManager.Instance.PlayBGM(E_BGM.QUEST_FAIL);
			}
		break;
		case BattleState.BS_PLAYER_LOSE_CONFIRM:
			UpdateContinuConfirm();
		break;
		case BattleState.BS_WAIT_QUEST_MISS_EFF:
			// A loss is marked as not cleared and moves to the continue confirmation.
			isBattleClear = false;
			battleState = BattleState.BS_PLAYER_LOSE_CONFIRM;
			eneWaitTimer = Time.time;
		break;
		case BattleState.BS_WAIT_QUEST_CLEAR_EFF:
			if(!tbUIMgr.IsUIEffectAnime())
			{
				eneWaitTimer = Time.time;
				battleState = BattleState.BS_TIPS_PRE_WAIT2;
			}
			break;
		case BattleState.BS_TIPS_PRE_WAIT2:
			// The clear sequence continues on a tap or after one second.
			if(Input.GetMouseButtonDown(0) || 1.0f < Time.time - eneWaitTimer)
			{
				isBattleClear = true;
				battleState = BattleState.BS_TIPS_PRE_WAIT;
				eneWaitTimer = Time.time;
			}
			break;
		case BattleState.BS_TIPS_PRE_WAIT:
			float time1 = Time.time - eneWaitTimer;
			// Tips appear 0.75 seconds after the previous step.
			if(time1 > 0.75f) {
				tbUIMgr.DispTips( isBattleClear );
				battleState = BattleState.BS_TIPS_WAIT;
			}
			break;
		case BattleState.BS_TIPS_WAIT:
			if(!tbUIMgr.IsDispTips()) {
				// End data is collected before EndBattle sends it; a run that did not clear also
				// resets the quest id.
				SetupEndTraingBattleData();
				if(isBattleClear) {
					EndBattle();
				} else {
					EndBattle();
					DeckManager.Instance.ResetQuestID();
				}
			}
			break;
		// 負けた時の半分処理
		case BattleState.BS_WAIT_MINUTES:
			float time2 = Time.time - eneWaitTimer;
			if(time2 > 0.75f)
			{
				battleState = BattleState.BS_PLAYER_DAMAGE_EFF_WAIT;
			}
		break;
		// 初めて戦闘開始時の半分処理
		case BattleState.BS_WAIT_MINUTES_PLAYER:
			// Reuses the time variable declared in an earlier case, which the shared switch scope
			// allows.
			time = Time.time - eneWaitTimer;
			if(time > 0.75f)
			{
				battleState = BattleState.BS_START;
			}
		break;
		// 敵出現エフェクト再生
		case BattleState.BS_ENCOUNT_EFFECT:
			EnemyList enemyList = questData.GetEnemyList(battleNo);
			// For a boss, this state repeats each frame until the boss atlas has loaded.
			if(enemyList.isBoss && !tbUIMgr.IsFinishLoadBossAtlas())
			{
				break;
			}
			SetupBattle();
			tbUIMgr.SetBattleNo(battleNo);
			battleTimer = 2.0f;
			// After setup battleNo points at the next battle, so the value sent by EndBattle
			// counts battles started.
			battleNo++;
			break;
		// 次の戦闘へ向かう途中
		case BattleState.BS_END_PLAYER_MOVE:
			SetupEnemy();
			// A boss is routed through BS_ENCOUNT_EFFECT so its atlas can load first; other
			// battles start at once.
			EnemyList nextEnemy = questData.GetEnemyList(battleNo);
			if(nextEnemy.isBoss)
			{
				battleState = BattleState.BS_ENCOUNT_EFFECT;
				tbUIMgr.PrepareBossAtlas();
			}
			else
			{
				SetupBattle();
				tbUIMgr.SetBattleNo(battleNo);
				battleTimer = 2.0f;
				battleNo++;
			}
		break;
		// プレイヤー移動
		case BattleState.BS_PLAYER_MOVE:
			// Leaves movement only when the timer has run out, quiz data is built and the rank
			// announcement has ended.
			if(battleTimer <= 0.0f && quizDataMgr.IsBuildQuizData() && !tbUIMgr.IsTrainingRankAnnounceEff())
			{
				battleState = BattleState.BS_END_PLAYER_MOVE;
			}
		break;
		//======================
		// スペシャルスキル
		case BattleState.BS_SPSKILL_EFFECT:
			if(!tbUIMgr.IsPlayingSpSkillEffect())
			{
				battleState = BattleState.BS_SPSKILL_EXEC;
			}
			break;
		
		case BattleState.BS_SPSKILL_EXEC:
			PlayerSpSkillTurn();
			break;
			
		//======================
		case BattleState.BS_SELECT_ANSWER_IN:
			if(!tbUIMgr.IsPlayAnswerPanelAnime())
			{
				tbUIMgr.QueueQuizLabel();
				battleState = BattleState.BS_SELECT_ANSWER;
				// Answer timing starts here, after the panel animation, not when the slot was
				// picked.
				startAnswerSelectTime = DateTime.Now;
			}
		break;
		case BattleState.BS_PLAYER_CORRECT_WAIT:
			if(!tbUIMgr.IsUIEffectAnime())
			{
				battleState = BattleState.BS_EFFECT;
				// Enemy UI parts hidden while answering are shown again.
				foreach(UnitEnemy u in UnitEnemys)
				{
					EnemyStillManager esm = u.GetComponent<EnemyStillManager>();
					if(esm!=null) esm.SetVisibleUIParts(true);
				}
			}
		break;
		case BattleState.BS_PLAYER_DISCORRECT_WAIT:
			if(!tbUIMgr.IsUIEffectAnime())
			{
				// A wrong answer goes through the interim report check with the enemy turn as the
				// state to resume.
				CheckDispInterimReport(BattleState.BS_ENEMY_TURN);
				UnitPlayer activeUnit = (UnitPlayer)btlDeckInfo.GetActiveUnit();
				DeckManager.Instance.ApplySkill(activeUnit, false, true);
				foreach(UnitEnemy u in UnitEnemys)
				{
					EnemyStillManager esm = u.GetComponent<EnemyStillManager>();
					if(esm!=null) esm.SetVisibleUIParts(true);
				}
			}
		break;
		case BattleState.BS_MENU:
			switch(btlMenu.OnUpdate()) {
			case BattleMenu.RETCODE.START:
				btlMenu.DeactiveMenu();
				tbUIMgr.EndBattle();
				tbUIMgr.SetButtonDeactive(false);
				eneWaitTimer = Time.time;
				// Skips BS_TIPS_PRE_WAIT2, so isBattleClear is not set to true on this path.
				battleState = BattleState.BS_TIPS_PRE_WAIT;
				break;
			case BattleMenu.RETCODE.CLOSE:
				btlMenu.DeactiveMenu();
				battleState = preBattleState;
				btlDeckInfo.UpdateFeverGauge();
				tbUIMgr.EnemyDeactive(true);
			break;
			case BattleMenu.RETCODE.FORCE_WIN:
				btlMenu.DeactiveMenu();
				// Goes to the clear effect directly, playing only the clear BGM.
				battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
				DispTrainingEndEffect();
				SoundManager.Instance.PlayBGM(E_BGM.QUEST_CLEAR);
				break;
			}
		break;
		case BattleState.BS_ENCOUNTER_WAIT:
			if(!btlDeckInfo.IsPlayingEncounterEffect())
			{
				battleState = BattleState.BS_ENCOUNTER_END;
			}
		break;
		case BattleState.BS_ENCOUNTER_END:
			battleState = BattleState.BS_BATTLE_START;
			break;
		case BattleState.BS_BATTLE_START:
			StartBattle();
			break;
		case BattleState.BS_CHANGE_SCENE_REQ:
			UIManager.Instance.FadeOut( -1.0f, 1.0f, false );
			battleState = BattleState.BS_CHANGE_SCENE;
		break;
		case BattleState.BS_CHANGE_SCENE:
			// The scene changes only once the screen is fully black; suspend data is invalidated
			// so this run is not resumed.
			if(UIManager.Instance.IsBlackOut())
			{
				SceneManager.Instance.RequestChangeScene(nextScene, false);
				FinishBattle();
				BattleSuspendManager.InvalidateSuspendData();
				FinalizeBattleScene();
				battleState = BattleState.BS_CHANGE_SCENE_EXEC;
			}
			break;
		case BattleState.BS_CHANGE_SCENE_EXEC:
			break;
		case BattleState.BS_SEND_CORRECT_WAIT:
			battleState = BattleState.BS_SELECT_KIND;
			break;
		case BattleState.BS_WAIT_CORRESPOND:
			break;
		case BattleState.BS_CONFIRMING_RETRY:
			break;
		case BattleState.BS_CONFIRMING_RETRY_END_BTL:
			break;
		case BattleState.BS_CONFIRM_RETRY:
			// CreateYesNoDialog is retried every frame until it returns true; the dialog callback
			// then decides the next state.
			if(UIManager.Instance.CreateYesNoDialog(errorMessage, YesNoDialogCallbackNet, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
			{
				battleState = BattleState.BS_CONFIRMING_RETRY;
			}
		break;
		case BattleState.BS_CONFIRM_RETRY_END_BTL:
			if(UIManager.Instance.CreateYesNoDialog(errorMessage, YesNoDialogCallbackEndBattle, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
			{
				battleState = BattleState.BS_CONFIRMING_RETRY_END_BTL;
			}
		break;
		case BattleState.BS_BACK_TITLE:
			nextScene = SceneType.ST_START;
			UIManager.Instance.FadeOut( -1.0f, 1.0f, false );
			battleState = BattleState.BS_CHANGE_SCENE;
		break;
		case BattleState.BS_WAIT_END_BATTLE:
		break;
		case BattleState.BS_SEND_CONTINUE_FAILED:
			if(UIManager.Instance.CreateYesNoDialog(errorMessage, YesNoDialogCallbackSendContinue, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
			{
				battleState = BattleState.BS_CONFIRM_RETRY_SEND_CONTINUE;
			}
		break;
		case BattleState.BS_SELECT_KIND:
			// State is saved and the remaining count refreshed before each selection round.
			SaveSuspendData();
			UpdateBattleCount();
			battleState = (btlDeckInfo.IsPlayerTurn()) ? BattleState.BS_TRAINING_FINAL_QUESTION_EFF_WAIT : BattleState.BS_ENEMY_TURN;
		break;
		
		case BattleState.BS_TRAINING_FINAL_QUESTION_EFF_WAIT:
			if(!this.tbUIMgr.IsFinalQuestionEffect)	battleState = BattleState.BS_SELECT_KIND_2;
			break;
		
		case BattleState.BS_SELECT_KIND_2:
			
			LockonMarker lockonMarker = deckMgr.getLockonMarker();
			if(lockonMarker != null && lockonMarker.IsCallSetVisible())
			{
				// The lock-on marker appears only 0.8 seconds after the turn UI animation began.
				TimeSpan timeSpan = DateTime.Now - btlDeckInfo.timeUIAnimeStart;
				if(timeSpan.TotalSeconds > 0.8f)
				{
					DeckManager.Instance.getLockonMarker().SetVisible(true, true);
				}
			}
			
			if(isDrumEffectDone == false)
			{
				//チュートリアルの矢印が表示されてない場合にドラムロールエフェクトを再生
				TutorialArrow ta = this.gameObject.GetComponent<TutorialArrow>();
				
				// The drum effect is skipped while a tutorial arrow is shown, but is marked done
				// either way so it is not tried again.
				bool b = ta != null && ta.IsDispArrow;
				if(!b)
				{
					tbUIMgr.KindButtonEffect();
				}
				isDrumEffectDone = true;
			}
		break;
		
		//フィーバーモードに入るアニメーション。
		case BattleState.BS_ENTER_FEVER_MODE:
			if(!tbUIMgr.IsEnterFeverModeAnime())
			{
				battleState = BattleState.BS_FEVER_MODE;
				startAnswerSelectTime = DateTime.Now;
				tbUIMgr.StartFeverMode();
			}
		break;

		// O/X のエフェクトを消化
		case BattleState.BS_FEVER_WAIT_OX_EFFCT:
			bool isWait = true;
			// Waits one frame per counter unit, then loads the next true/false question.
			if( 0 < oxAnswerIntervalCounter ) oxAnswerIntervalCounter--;
			else isWait = false;
			if( !isWait){
				// Integer division: with MaxOXQuestionNum 5 the threshold is 2, so 3 or more
				// correct in a row switch to high difficulty.
				QuizDifficulty difficulty = (oxContinuousCorrectNum > (MaxOXQuestionNum/2))? QuizDifficulty.QD_HIGH : QuizDifficulty.QD_BEGINNER;
				quizDataMgr.Set2SelQuizData(oxQuizData, difficulty);
				tbUIMgr.UpdateOXQuizData(oxQuizData);
				battleState = BattleState.BS_FEVER_MODE;
			}
			break;
		// Excellent エフェクトを消化
		case BattleState.BS_FEVER_WAIT_OX_EXCELLENT_EFFCT:
			if(!tbUIMgr.IsUIEffectAnime())
			{
				battleState = BattleState.BS_FEVER_ATTACK;
			}
			break;
		//フィーバータイムのアタック攻撃準備。
		case BattleState.BS_FEVER_ATTACK:
			// The Unity object conversion is false for a missing or destroyed manager, so the
			// button call is skipped then.
			if((bool)(UnityEngine.Object)this.tbUIMgr)
			{
				this.tbUIMgr.SetOXButtonEnabled( false );
			}
			this.DestroyFeverFrameEffect();
			//フィーバーモードの終了アニメーション
			tbUIMgr.FeverEffect();
			battleState = BattleState.BS_FEVER_ATTACK_EFFECT;
			
			break;
		//フィーバータイムでの攻撃が終了するまで待つ
		case BattleState.BS_FEVER_ATTACK_EFFECT:
			if(!tbUIMgr.IsPlayFeverEffect())
			{	
				StartCoroutine(FeverAttackTurn());
				btlDeckInfo.FadeIn(WaitFadeTimer);
			}
			break;
		//敵のＨＰメーターが全部減るまで待機
		case BattleState.BS_FEVER_ATTACK_EFFECT_2:
			if(!IsPlayerEffect() && !IsPlayingFeverAttackEffect()) {
				FeverHeal();
				tbUIMgr.UpdateHpGauge(enemyStatus);
				UpdateActionTurn();
				btlDeckInfo.UpdateActiveTurn(true);
				btlDeckInfo.UpdateUIActiveTurn(0.30f);
				ChangeBGM();

				// After the fever attack the round continues with kind selection while enemies
				// live; otherwise the win state handles the rest.
				battleState = IsEnemyAlive()
							  ? BattleState.BS_SELECT_KIND
			                  : BattleState.BS_PLAYER_WIN;
				if(battleState == BattleState.BS_PLAYER_WIN)
				{
					// 勝利の後処理が実行されるのでここでは何もしない
				}
				else
				{
					deckMgr.getLockonMarker().SetVisible(true, true);
					foreach (UnitEnemy u in UnitEnemys) {
						EnemyStillManager esm = u.GetComponent<EnemyStillManager>();
						if (esm != null)
							esm.SetVisibleUIParts(true);
					}
					tbUIMgr.SetKindButtonEnable(true);
				}
				if(IsEnemyAlive())
				{
					tbUIMgr.SetButtonDeactive(true);
				}
				if(TutorialManager.IsTutorial()) {
					this.CheckInBattleEvent();
				}
			}
			break;

		case BattleState.BS_WAIT_ENEMY_APPEAR_BTL_SUSPEND:
			// A resumed battle with no living enemy goes straight to victory; otherwise it waits
			// for enemy animations before enabling selection.
			if(!IsEnemyAlive())
			{
				battleState = BattleState.BS_PLAYER_WIN;
			}
			else if(!IsEnemyStillInAnime())
			{
				CheckForceTarget();
				uiMgr.StartBattle(false, this, true);
				battleState = BattleState.BS_SELECT_KIND;
			}
			break;
		case BattleState.BS_SUSPEND_WAIT_FADE:
			if(battleTimer <= 0.0f && !IsEnemyStillInAnime())
			{
				battleState = IsEnemyAlive() ? BattleState.BS_ENEMY_TURN : BattleState.BS_PLAYER_WIN;
				battleTimer = 2.0f;
			}
			else
			{
				// Counts down by frame time until it reaches zero and the enemies stop animating.
				battleTimer -= Time.deltaTime;	
			}
		break;
		
		//先手攻撃演出表示
		case BattleState.BS_ENEMY_FIRST_ATTACK:
			// Changes state before the announcement so it is requested only once.
			this.battleState = BattleState.BS_ENEMY_FIRST_ATTACK_WAIT;
			this.enemySkillMgr.AnnounceEnemyFirstAttack();
			break;
		
		//先手攻撃演出表示が終わるまで待機.
		case BattleState.BS_ENEMY_FIRST_ATTACK_WAIT:
			if(!this.enemySkillMgr.IsDispEnemySkillName){
				this.battleState = BattleState.BS_ENEMY_TURN;
			}
			break;
		
		default:
			break;
		}
	}
	
	protected void PushKindButton(int slot) {
		// Ignored unless kind selection is open, so repeated taps do not restart the question.
		if( battleState == BattleState.BS_SELECT_KIND_2)
		{
            AddQuiz4SelAnswerNum();
			isExecCounter = false;
			// The displayed question number stops at 99, e.g. 99 stays 99.
			questionNumber = (byte)Mathf.Min(questionNumber + 1, 99);
			uiMgr.UpdateQuestionNumber(questionNumber);
			quizDataMgr.SetSelectQuizID(quizData[slot]);
			tbUIMgr.SetButtonDeactive(false);
			IsQuickRespond = false;
			// PushAnswerButton and the timeout handler read this slot's quiz data.
			selectKindNo = slot;
			battleState = BattleState.BS_SELECT_ANSWER_IN;
			DeckManager.Instance.getLockonMarker().SetVisible(false, false);
			foreach (UnitEnemy u in UnitEnemys) {
				EnemyStillManager esm = u.GetComponent<EnemyStillManager>();
				if (esm != null)
					esm.SetVisibleUIParts(false);
			}
			tbUIMgr.SwitchPanel(true);
			tbUIMgr.SetupAnswerButton(quizData[slot]);
			// Saved after the question is chosen, so a resume sees the selected question.
			SaveSuspendData();
		}
	}

	protected void PushAnswerButton(int btnID) {
		// Ignored outside answer selection, so only the first press counts.
		if( battleState == BattleState.BS_SELECT_ANSWER )
		{
			choiceAnswerButtonTime = DateTime.Now;

			// Every answer is also logged in quiz4SelCorrectRatio, which EndBattle sends.
			bool isCorrect = quizData[selectKindNo].candidate[btnID].isAnswer;
			S_QUIZ_DATA s = new S_QUIZ_DATA();
			s.SetData(quizData[selectKindNo].quizKind, quizData[selectKindNo].quizDataID, isCorrect);  
			quiz4SelCorrectRatio.Add(s);
			
			if(isCorrect)
			{
				AddQuiz4SelCorrectNum();
                // A difficulty forced by a skill replaces the quiz's own difficulty for the
                // skill-point gain.
                QuizDifficulty difficult =  (QuizDiffBySkill == QuizDifficulty.INVALID_QUIZ_DIFFICULTY) ? 
					quizData[selectKindNo].quizDifficult : QuizDiffBySkill;
                AddSkillPoint(difficult);
				fourSelContinuousCorrectNum++;
				maxFourSelContinuousCorrectNum = Mathf.Max(fourSelContinuousCorrectNum, maxFourSelContinuousCorrectNum);
				battleState = BattleState.BS_PLAYER_CORRECT_WAIT;
				tbUIMgr.DispCorrectEff();
			}
			else
			{
				SubTensionGauge();
				fourSelContinuousCorrectNum = 0;
				battleState = BattleState.BS_PLAYER_DISCORRECT_WAIT;
				tbUIMgr.DispDiscorrectEff();
				DeckManager.Instance.RemoveContinuousActionStatus();
				// A wrong answer writes its statistic at once; a correct one is written later from
				// PlayerAttackWait and EnemyDmgWait.
				SetTrainingStatisticsData(false);
			}
			
			// The streak is copied to DeckManager after either outcome.
			DeckManager.Instance.FourSelContinuousCorrectNum = fourSelContinuousCorrectNum;
			tbUIMgr.SwitchPanel(false);
		}
	}
	
	protected override void SetupEnemy(int btlIndex) 
	{
		// A boss battle builds one UnitBoss plus its parts; other battles build one UnitEnemy per
		// valid enemy slot.
		EnemyList el = questData.GetEnemyList(btlIndex);
		if(el.isBoss)
		{
			isBigBossBattle = true;
			GameObject obj = new GameObject("EnemyBoss");
			UnitBoss ub = (UnitBoss)obj.AddComponent<UnitBoss>();
			ub.InitializeParam(el.enemy[0].id, el.enemy[0].lvl, el.cycle);
			int dataPartsNum = ub.dataPartsNum;
			// Slot 0 holds the boss and slots 1 onward its parts, so the count is parts plus one.
			enemyNum = dataPartsNum+1;
			if(enemyStatus != null)
			{
				Debug.LogError("Enemy script still alive !");
			}
			enemyStatus = new UnitEnemy[enemyNum];
			enemyObject[0] = obj;
			enemyStatus[0] = ub;
			enemyStatus[0].SetEnemyIndex(0);
			ub.SetBossParts(enemyObject, el.cycle);
			List<UnitBossParts> ubp = ub.GetBossParts();
			// If the created parts differ from the data count, they are destroyed and rebuilt, and
			// the array is sized to the parts actually made.
			if(ubp.Count != enemyStatus.Length-1)
			{
				Debug.LogError("データでの部位数と一致しません.");
				enemyNum = ubp.Count+1;
				foreach(UnitBossParts u in ubp)
				{
					UnityEngine.Object.Destroy(u.gameObject);
				}
				enemyStatus = new UnitEnemy[enemyNum];
				enemyStatus[0] = ub;
				enemyStatus[0].SetEnemyIndex(0);
				ub.SetBossParts(enemyObject);
				ubp = ub.GetBossParts();
			}
			// i fills slots 1 onward while j walks the part list from 0.
			for(int i=1, j=0;i<enemyStatus.Length;i++,j++)
			{
				enemyStatus[i] = ubp[j];
			}
		}
		else
		{
			isBigBossBattle = false;
			enemyNum = questData.GetEnemyNum(btlIndex);
			if(enemyStatus != null)
			{
				Debug.LogError("Enemy script still alive !");
			}
			enemyStatus = new UnitEnemy[enemyNum];
			int idx = 0;
			// Invalid ids are skipped and valid ones packed together, e.g. valid slots 0, 2 and 5
			// become indices 0, 1 and 2; the array size from GetEnemyNum must cover every valid
			// slot.
			for(int i = 0; i < 6; i++) {
				if(UnitBase.IsValidIdentify(el.enemy[i].id)) {
					enemyObject[idx] = new GameObject("EnemyScript" + i.ToString());
					enemyStatus[idx] = enemyObject[idx].AddComponent<UnitEnemy>();
					enemyStatus[idx].InitializeParam(el.enemy[i].id, el.enemy[i].lvl, el.isMitama, el.cycle);
					enemyStatus[idx].SetEnemyIndex(idx);
					idx++;
				}
			}
		}		
		// The same array is handed to enemy skills, UI and special skills.
		enemySkillMgr.InitBattleSkill(enemyStatus, questData.GetOniType(btlIndex));
		uiMgr.SetupEnemy(enemyStatus);
		skillMgr.SetUnitEnemy(enemyStatus);
	}
	
	private void SetTrainingStatisticsData(bool isCorrect) {
		// Answer time is capped at the answer limit and stored in hundredths, e.g. 3.456 seconds
		// gives 345 and a 15 second limit caps it at 1500.
		int count = enemyDefeatNum;
		TimeSpan span = choiceAnswerButtonTime - startAnswerSelectTime;
		if(span >= answerTimeSpan)
		{
			span = answerTimeSpan;
		}
		float f = (span.Ticks / 10000000.0f);
		ushort time = (ushort)(f * 100);
		// An existing entry keeps its first time and correctness and only updates the defeat
		// count.
		if(trainingStatisticsList.ContainsKey(nowActionNumber)) {
			trainingStatisticsList[nowActionNumber].defeatNum = count;
		}
		else
		{
			var stat = new TrainingStatisitcs(time, isCorrect, count);
			trainingStatisticsList.Add( nowActionNumber, stat );
		}	
	}
	
	protected override void AnswerTimeupOperation() {
		
		// A timeout is handled as a wrong answer with the timeout moment as its answer time.
		choiceAnswerButtonTime = DateTime.Now;
		
		SetTrainingStatisticsData(false);
		
		S_QUIZ_DATA s = new S_QUIZ_DATA();
		s.SetData(quizData[selectKindNo].quizKind, quizData[selectKindNo].quizDataID, false);  
		quiz4SelCorrectRatio.Add(s);
		
		battleState = BattleState.BS_PLAYER_DISCORRECT_WAIT;
		
	}
	
	/// <summary>
	/// Running defeat total for the whole training, restored from suspend data and never reset by
	/// reports.
	/// </summary>
	int totalDefeatNum = 0;
	public int TotalDefeatNum {
		get { return totalDefeatNum; }
	}
	/// <summary>
	/// Both counters rise together; enemyDefeatNum is cleared per report while totalDefeatNum is
	/// not.
	/// </summary>
	public override void AddDefeatNum() {
		enemyDefeatNum++;
		totalDefeatNum++;
		Debug.Log("AddDefeatNum"+enemyDefeatNum);
	}
	
	protected override void EnemyDmgWait() {
		// Waits while attack or death effects play; this runs again next frame.
		if(IsPlayerEffect() || IsPlayingEnemyDeadEffect()) {
			return;
		}
		bool aDead = uiMgr.UpdateHpGauge(enemyStatus);
		btlDeckInfo.UpdateActiveTurn(false);
		if(IsEnemyAlive()) {
			btlDeckInfo.UpdateUIActiveTurn(0.30f);
			UnitBase dtl = btlDeckInfo.GetActiveUnit();
			if(aDead) {
				// If an enemy died, turn order decides whether an enemy attacks or the player
				// moves on; otherwise a new turn starts.
				battleState = dtl.isEnemy ? BattleState.BS_ENEMY_TURN : BattleState.BS_PLAYER_MOVE;
			} else {
				battleState = BattleState.BS_START;
			}
		} else {
			battleState = BattleState.BS_PLAYER_WIN;
		}

		// Counter attacks and invalid slots do not count as an answered action.
		if( IsValidQuizSlot(selectKindNo) && !isExecCounter) {
			CheckDispInterimReport(battleState);
		}
		// Runs after the report check in the same frame, and the report reads entries only on a
		// later frame.
		SetTrainingStatisticsData(true);
	}

	protected override void PlayerAttackWait(bool isSkill) {
        base.PlayerAttackWait(isSkill);
        if(!isSkill)
        {
            // Non-skill attacks follow a correct answer, so the action is recorded as correct with
            // its time.
            SetTrainingStatisticsData(true);
		}
	}
	
	protected void DispTrainingEndEffect()
	{
		SaveSuspendData();
		tbUIMgr.DispTrainingEndEffect();
	}
	
	void UpdateBattleCount() {
		// Remaining questions are MaxActionNumber minus nowActionNumber, e.g. 10 and 3 show 7.
		if(prevActionNumber != MaxActionNumber - nowActionNumber)
		{
			prevActionNumber = MaxActionNumber - nowActionNumber;
			tbUIMgr.UpdateBattleCount(prevActionNumber);
		}
	}
	
	protected override IEnumerator BossPartsBreakWait(bool isSkill) {
		// Waits for each dead part's break effect and each dead enemy's death effect, then picks
		// the next state.
		btlDeckInfo.UpdateActiveTurn(isSkill);
		for(int i=0;i<enemyStatus.Length;++i) {
			if(enemyStatus[i] != null && enemyStatus[i].unitType == UnitBase.UnitType.UT_BOSS_P){
				UnitBossParts ubp = (UnitBossParts)enemyStatus[i];
				while(ubp != null && !ubp.IsAlive() && ubp.IsPartsBreakEffectAnime()) {
					yield return null;
				}
			}
			else if(enemyStatus[i] != null && enemyStatus[i].unitType == UnitBase.UnitType.UT_ENEMY) {
				UnitEnemy ue = enemyStatus[i];
				while(ue != null && !ue.IsAlive() && ue.IsPlayingDeadEffect) {
					yield return null;
				}
			}
		}
		
		// Waits only one frame, not until the effect ends.
		if(btlDeckInfo.IsPlayingUnitTurnEffect) {
			yield return null;
		}		
		
		bool isContAtk = false;
		if( !isSkill ) {
			isContAtk = DeckManager.Instance.IsEnableContinuousAction();
		}
		
		// Continuous action is checked only for non-skill attacks; it lets the player act again or
		// ends the battle.
		if( isContAtk ) {
			if( IsEnemyAlive() ) {
				ShiftTurn(false);
			} else {
				battleState = BattleState.BS_PLAYER_WIN;
				UnitBase top = btlDeckInfo.GetActiveUnit();
				DeckManager.Instance.NextPhase(top);
			}
		} else if( isSkill ) {
			CheckEnableSpSkill();
			battleState = IsEnemyAlive() ? BattleState.BS_SELECT_KIND : BattleState.BS_PLAYER_WIN;
			if(battleState == BattleState.BS_PLAYER_WIN)
			{
				// 勝利の後処理が実行されるのでここでは何もしない
			}
			else
			{
				tbUIMgr.SetKindButtonEnable(true);
			}
			if(TutorialManager.IsTutorial()) {
				this.CheckInBattleEvent();
			}
		} else {
			battleState = IsEnemyAlive() ? BattleState.BS_ENEMY_TURN : BattleState.BS_PLAYER_WIN;

			// Reaching the answer limit replaces the enemy turn or win state with the clear
			// effect.
			if(nowActionNumber >= MaxActionNumber )
			{
				DispTrainingEndEffect();
				this.battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
				SoundManager.Instance.PlaySE(E_SE.ETC_CLEAR, 0.5f);
				SoundManager.Instance.PlayBGM(E_BGM.QUEST_CLEAR);// クリア音源鳴らし
			}
			if(battleState == BattleState.BS_PLAYER_WIN)
			{
				UnitBase top = btlDeckInfo.GetActiveUnit();
				DeckManager.Instance.NextPhase(top);
				tbUIMgr.UpdatePlayerStatus();
			}
		}

		// Non-skill, non-counter attacks count as an answered action and go through the report
		// check.
		if( !isSkill && !isExecCounter) {
			CheckDispInterimReport(battleState);
		}

		yield return null;
	}

	protected override void ChangeBGM()
	{
		// A boss battle plays the boss BGM; otherwise the scene's label is cast to E_BGM.
		SoundManager.Instance.PlayBGM( isBossBattle ? E_BGM.QUEST_BOSS_BATTLE : (E_BGM)sceneTrainingBattle.BattleBGMLabel );
	}

	/// <summary>土地錬成統計情報(1問分)</summary>
	public class TrainingStatisitcs {
		/// <summary>
		/// Answer time in hundredths of a second, capped at the answer limit.
		/// </summary>
		public ushort	answerTime;
		public bool		isCorrect;
		/// <summary>
		/// Defeats since the previous interim report, updated again when the entry already exists.
		/// </summary>
		public int		defeatNum;
		public TrainingStatisitcs(ushort time, bool flag, int num) {
			answerTime = time;
			isCorrect = flag;
			defeatNum = num;
		}
	}

}
