/*
 * Runs a quiz-driven, turn-based battle as a state machine that advances one step per frame:
 * OnUpdate calls UpdateNormal, which switches on battleState and hands off to handlers and
 * coroutines that set the next state. Setup runs in a fixed order: RequestResourceLoad creates
 * uiMgr, Create wires components and callbacks, then Initialize or InitializeFromSuspendData
 * builds managers, quiz panels and enemies and ends in InitUI. On a player turn four quiz panels
 * are offered. A correct answer feeds PlayerAttackTurn and its damage helpers, while a wrong
 * answer or a timeout passes to the enemy turn, and the fever button, when the deck allows it,
 * opens a circle/cross quiz that ends in a fever attack. Shared fields such as enemyStatus,
 * quizData, selectKindNo, specialSkillPoint and tensionGauge carry state between these steps.
 * Snapshots go through SaveSuspendData so a battle can resume, and results go to the server
 * through NetUtil.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class BattleController : MonoBehaviour {
    /// <summary>
    /// Number of quiz panels. It sizes quizData, bounds IsValidQuizSlot and sets the length of the
    /// loops that refresh or enforce the panels. ShuffleQuiz's index list and Initialize's slot
    /// loop write out four directly, so they match this value only while it is four.
    /// </summary>
    public const int quizKindNum = 4;    // クイズの選択肢の数
    public const int MIN_ENEMY_NUM = 1;
    /// <summary>
    /// Sizes enemyObject and is the number of entries SetupEnemy scans in a normal enemy list,
    /// skipping entries whose id is not valid.
    /// </summary>
    public const int MAX_ENEMY_NUM = 6; // 敵の最大数

    /// <summary>
    /// Frames left before the next circle/cross question replaces the current one. PushOXButton
    /// sets it to OX_ANSWER_INTERVAL_FRAME, and the BS_FEVER_WAIT_OX_EFFCT case counts it down,
    /// loading the next question on a frame where it is already zero. With the value 1, the
    /// answered question stays one extra frame and is swapped on the frame after.
    /// </summary>
    public int oxAnswerIntervalCounter = 0;

    /// <summary>
    /// Seconds allowed for a four-choice answer. InitParam overwrites it with an adjust parameter
    /// divided by 100 using integer division, so a stored 2000 becomes 20. Because the field is
    /// static, the last controller to run InitParam sets the value that all readers see.
    /// </summary>
    public static int AnswerTimer = 20; // クイズを解答する時間
    /// <summary>
    /// Seconds within which a correct answer counts as a quick response. InitParam sets it the same
    /// way and builds AnswerBonusTime from it.
    /// </summary>
    public static int QuickRespondTime = 5;     // 速答時間
    public const int MAX_CORRECT_NUM = 11;
    public const int OX_ANSWER_INTERVAL_FRAME = 1;

    /// <summary>
    /// Exposes the live enemyStatus array. It is null before SetupEnemy or SetEnemySuspendData and
    /// after DeleteEnemy, so callers that iterate it, such as PushKindButton, need enemies to
    /// exist.
    /// </summary>
    public UnitEnemy[] UnitEnemys { get { return enemyStatus; } }

    /// <summary>
    /// Filled in SetEnemySuspendData with boss parts that were still broken (breakTurn above zero)
    /// when a suspended boss battle resumes.
    /// </summary>
    protected   List<UnitEnemy>  _destroyedParts   = new List<UnitEnemy>();
    public  List<UnitEnemy>  DestroyedParts { get { return _destroyedParts; } }

    protected DeckManager deckMgr;
    protected EffectManager effMgr;
    protected const float DefaultBattleTimer = 2.0f;
    protected const float WaitFadeTimer = 0.2f;
    protected const int MaxQuestionNumber = 99;
    protected const int MAX_FEVER_FRAME_EFFECT_NUM = 4;
    /// <summary>
    /// GameObjects that hold the enemy components, indexed like enemyStatus in normal battles. In
    /// boss battles slot 0 holds the boss body, and the array itself is passed to the boss through
    /// SetBossParts or InitParamFromSuspendData.
    /// </summary>
    protected GameObject[] enemyObject = new GameObject[MAX_ENEMY_NUM];
    /// <summary>
    /// Index of the panel the player picked, or -1 when none is picked. PushKindButton sets it and
    /// SetQuestion puts it back to -1 after refreshing that panel. PlayerAttackTurn,
    /// AddTensionGauge, GetDifficultyFactor and AnswerTimeupOperation index quizData with it in
    /// between, so it has to stay valid from answer time until the attack turn is over.
    /// </summary>
    protected int selectKindNo = -1;
    /// <summary>
    /// One QuizData per panel. InitQuizData or the resume path allocates the entries, and later
    /// refills pass the existing object to quizDataMgr.Set4SelQuizData instead of replacing it.
    /// </summary>
    protected QuizData[] quizData = new QuizData[quizKindNum];
    protected BattleActiveUnitInfo activeUnitInfo;
    /// <summary>
    /// Current step of the state machine in UpdateNormal. Handlers move the battle forward by
    /// assigning it, and the input handlers check it before acting.
    /// </summary>
    protected BattleState _battleState = BattleState.INVALID_BATTLE_STATE; // 戦闘の進行状態
    /// <summary>
    /// State restored when the menu reports CLOSE. PushMenuButton stores it before switching to
    /// BS_MENU.
    /// </summary>
    protected BattleState preBattleState = BattleState.INVALID_BATTLE_STATE;
    protected BattleState preQdBattleState = BattleState.INVALID_BATTLE_STATE;
    /// <summary>
    /// Wave number. A fresh start sets it to 0 in InitUI. BS_END_PLAYER_MOVE sets up the wave with
    /// this index and then increments it, at once for normal waves and after the encounter effect
    /// for the boss wave, so during a wave it is one more than the index. The resume path restores
    /// the saved value.
    /// </summary>
    protected int battleNo = 1;
    /// <summary>
    /// Step of the continue, retire and purchase dialog flow driven by UpdateContinuConfirm. The
    /// YesNoDialogCallback variants move it to the matching DECIDE_ value, and ExecContinue resets
    /// it to NONE.
    /// </summary>
    protected BattleContinueState yesNoDialogState = BattleContinueState.NONE;  
    /// <summary>
    /// Count of enemy entries. IsEnemyAlive, AutoEnemySlot, CalcAttackTarget, IsPlayerEffect and
    /// DeleteEnemy loop to this count instead of the array length, so it has to match
    /// enemyStatus.Length after each setup.
    /// </summary>
    protected int enemyNum = 0; // 敵の数
    /// <summary>
    /// Set once the panel shuffle effect has run in BS_SELECT_KIND_2. It is reset only in InitUI,
    /// so the effect plays at most once per InitUI.
    /// </summary>
    protected bool isDrumEffectDone = false;                       // ドラムシャッフルが終わったか
    protected UnitEnemy[] enemyStatus;  // 敵本体のスクリプト
    protected BattleUIManager uiMgr;
    protected BattleMenu btlMenu;
    protected OXQuizData oxQuizData;
    /// <summary>
    /// Wall-clock start of the current answer or fever period. It is set when the answer panel
    /// finishes opening and when fever mode starts, and AddSkillPoint and UpdateAnswerTimer
    /// subtract it from DateTime.Now.
    /// </summary>
    protected DateTime startAnswerSelectTime = DateTime.Now;
    /// <summary>
    /// Time limits built in InitParam: the answer limit here, the fever limit next, and
    /// AnswerBonusTime, the quick-response window that decides bonus points, IsQuickRespond and the
    /// timer gauge colour.
    /// </summary>
    protected TimeSpan answerTimeSpan = new TimeSpan(); 
    protected TimeSpan feverTimeSpan = new TimeSpan();  
    protected TimeSpan AnswerBonusTime = new TimeSpan();
    /// <summary>
    /// Countdown in seconds used by BS_PLAYER_MOVE and BS_SUSPEND_WAIT_FADE. It is lowered by
    /// Time.deltaTime each frame until it reaches zero or below.
    /// </summary>
    protected float battleTimer = 0;
    /// <summary>
    /// Total waves in the quest. The wave whose index equals battleCount - 1 takes the boss
    /// encounter path in BS_END_PLAYER_MOVE.
    /// </summary>
    protected int battleCount = 0;
    /// <summary>
    /// Position in the attacker list during PlayerAttackTurn. 0 is the active unit, and higher
    /// values are quick-response follow-up attackers, whose power PlayerAttackTurnPer scales down.
    /// </summary>
    protected int currentAttackUnit = 0;
    /// <summary>
    /// Skill slot the acting enemy will use, or -1. EnemyAttackImpl sets it, EnemyAttackWait
    /// branches on it, and PlayerSkillDamageEff sets it back to -1 after the skill is applied.
    /// </summary>
    protected int enemySkillIndex = -1;
    /// <summary>
    /// One flag per fever frame stage. A flag is set when its stage's frame is requested and
    /// cleared when the frame is removed, and PushFeverModeConfirm clears all four when fever
    /// starts.
    /// </summary>
    protected bool[] isFeverFrameEffectRequest = new bool[MAX_FEVER_FRAME_EFFECT_NUM];
    protected bool isTutorialFever = false;
    protected bool isTutorialSPSkill = false;
    protected bool isBossBattle = false;
    protected bool isBigBossBattle = false;
    protected TutorialArrow tutorialArrow;
    /// <summary>
    /// Five slots for the arrows created by SetupTamafuriTutorialArrow. The hide and visibility
    /// helpers loop over the five slots and skip empty ones.
    /// </summary>
    protected TutorialArrow[] tamafuriTutorialArrow = new TutorialArrow[5];
    protected bool isBattleClear = false;
    protected BattleConfirmDialog btlConfirmDlg = null;
    protected bool yesNoDialogResult = false;
    protected QuestData questData = null;
    /// <summary>
    /// Fever counters that PushFeverModeConfirm resets. The first is the consecutive correct
    /// circle/cross answers, which drive fever damage and healing. Next comes the number of
    /// questions asked, then the wrong answers, which end fever when they reach MaxOXDiscorrectNum.
    /// </summary>
    protected int oxContinuousCorrectNum = 0;
    protected int oxQuestionNum = 0;
    protected int oxDiscorrectNum = 0;
    /// <summary>
    /// Four-choice question count shown in the UI. PushKindButton caps it at MaxQuestionNumber, and
    /// SetupBattle resets it to 0 for each wave.
    /// </summary>
    protected int questionNumber = 0;
    /// <summary>
    /// Special skill gauge held in internal units, AddPointSpecialSkill units per displayed point,
    /// and SpecialSkillPoint divides it back out. For example, with a unit of 10 an internal 35
    /// reads as 3 points. Costs and caps compare against the internal value.
    /// </summary>
    protected int specialSkillPoint = 0;
    /// <summary>
    /// Whether the deck counterattacked after the last enemy attack. PlayerDamageEffWait sets it
    /// and PushKindButton clears it.
    /// </summary>
    protected bool isExecCounter = false;
    /// <summary>
    /// Time.time snapshot used by the fixed waits in UpdateNormal: 0.75 s before defeat, enemy-step
    /// and player-step transitions, and 1 s before clear tips.
    /// </summary>
    protected float eneWaitTimer = 0;
    protected BossEncountEffect bosEncntEff;
    protected TenkoManager tenkoMgr;
    protected BattleTutorial btlTutorial;
    protected BattleTutorial.BtlTutEvent tutorialEvent;
    /// <summary>
    /// Tension level from 0 to MaxTensionGauge. AddTensionGauge raises it after a player attack,
    /// SubTensionGauge lowers it by one on a wrong answer or an enemy's turn, and GetAttackNum maps
    /// it to an adjust parameter.
    /// </summary>
    protected int tensionGauge = 0;
    /// <summary>
    /// Callback supplied to Initialize or InitializeFromSuspendData. It runs when setup completes
    /// and is then cleared; the resume path hands the stored one to Initialize if restoring throws.
    /// </summary>
    protected FinishInitializedDataCallback finishInitCallbackFunc;
    /// <summary>
    /// Snapshot being restored. InitUI and SetupBattleStateFromSuspendData read it, and the latter
    /// sets it to null when done.
    /// </summary>
    protected BtlSuspend.S_BATTLE_SUSPEND_DATA battleSuspendData;
    /// <summary>
    /// Chooses which branch InitUI takes. InitializeFromSuspendDataImpl sets it true and Initialize
    /// sets it false.
    /// </summary>
    protected bool isUseSuspendData = false;
    /// <summary>
    /// Handles of the clear effects started by DispQuestClearEffect. FinalizeBattleScene removes
    /// them.
    /// </summary>
    protected List<int> loopEffectHandle = new List<int>();
    /// <summary>
    /// Scene requested once the screen is black in BS_CHANGE_SCENE. EndBattle or BS_BACK_TITLE sets
    /// it.
    /// </summary>
    protected SceneType nextScene = SceneType.INVALID_SCENE_TYPE;
    /// <summary>
    /// Message from the last failed network reply, shown in the retry and resend dialogs.
    /// </summary>
    protected string errorMessage = string.Empty;

    public int SelectKindNo { get { return selectKindNo; } }
    public QuizData[] GetQuizData() { return quizData; }

    protected BattleState battleState {
        get { return _battleState; }
        set { _battleState = value; }
    }
    public BattleState GetBattleState() { return battleState; }
    /// <summary>
    /// True while the answer panel is opening or waiting for a choice.
    /// </summary>
    public bool IsAnswering() {
        return battleState == BattleState.BS_SELECT_ANSWER || battleState == BattleState.BS_SELECT_ANSWER_IN;
    }

    public int BattleNo { get { return battleNo; } }
    public int CurrentAttackUnit { get { return currentAttackUnit; } }
    public bool IsBossBattle { get { return isBossBattle; } }
    public bool IsBigBossBattle { get { return isBigBossBattle; } }
    public bool IsBattleClear { get { return isBattleClear; } }

    protected int _fourSelContinuousCorrectNum = 0;
    /// <summary>
    /// Consecutive correct four-choice answers. The setter acts only when the value changes: it
    /// updates the sub-quest record and pushes the number to the UI, so uiMgr has to exist before
    /// the value changes. The resume branch of InitUI writes the backing field and calls
    /// UpdateContCorrectNum itself, so the sub-quest record is not touched there.
    /// </summary>
    public int fourSelContinuousCorrectNum
    {
        get { return _fourSelContinuousCorrectNum; }
        protected set
        {
            if (value != _fourSelContinuousCorrectNum)
            {
                _fourSelContinuousCorrectNum = value;
                SetMaxContinuousCorrectNum();
                uiMgr.UpdateContCorrectNum(_fourSelContinuousCorrectNum);
            }
        }
    }
    /// <summary>
    /// Highest run of correct answers, raised in PushAnswerButton. It is kept apart from
    /// _maxContinuousCorrectNum, which the setter above updates and suspend data restores.
    /// </summary>
    protected int maxFourSelContinuousCorrectNum = 0;
    protected QuizDataManager quizDataMgr;

    protected BattleDeckInfo btlDeckInfo;
    protected SpecialSkillManager skillMgr;
    protected LeaderSkillManager leaderSkillMgr;
    protected PassiveSkillManager passiveSkillMgr;
    protected EnemySkillManager enemySkillMgr;
    protected BattleSubQuestManager subQueMgr;
    public BattleDeckInfo BtlDeckInfo { get { return btlDeckInfo; } }
    public BattleSubQuestManager SubQuestManager { get { return subQueMgr; } }

    /// <summary>
    /// This property and EnemySkillPoint read from the enemy skill manager and return false and 0
    /// until Create has added it.
    /// </summary>
    public bool IsUsedEnemyFirstSkill {
        get { return enemySkillMgr != null ? enemySkillMgr.IsUsedFirstSkill : false; }
    }
    public int EnemySkillPoint {
        get { return enemySkillMgr != null ? enemySkillMgr.EnemySkillPoint : 0; }
    }
    public int QuestionNumber { get { return questionNumber; } }
    /// <summary>
    /// Gauge in displayed points: the internal value divided by AddPointSpecialSkill, or 0 while
    /// that unit is 0. For example, internal 35 with a unit of 10 gives 3.
    /// </summary>
    public int SpecialSkillPoint {
        get { return AddPointSpecialSkill > 0 ? specialSkillPoint / AddPointSpecialSkill : 0; }
    }
    /// <summary>
    /// Adds whole displayed points, converting them to internal units and capping at
    /// MaxSpecialSkillPoint. For example, 2 points with a unit of 10 on a gauge of 40 and a max of
    /// 50 gives min(60, 50) = 50. The UI is not redrawn here; UpdateTamafuriGauge does that.
    /// </summary>
    public void AddSpecialSkillPoint(int point) {
        int addPoint = point * AddPointSpecialSkill;
        Debug.Log(addPoint);
        specialSkillPoint = Mathf.Min(specialSkillPoint + addPoint, MaxSpecialSkillPoint);
    }
    public void UpdateTamafuriGauge() {
        uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
    }
    /// <summary>
    /// Raises the gauge cap by displayed points, stored in internal units. The current gauge value
    /// is left as it is.
    /// </summary>
    public void AddSpecialSkillMaxPoint(int point) {
        additiveMaxSpeicialSkillPoint += point * AddPointSpecialSkill;
    }
    /// <summary>
    /// Adds a percentage of the maximum fever counter. For example, a maximum of 200 and 30 percent
    /// give 200 * 30 / 100 = 60. Integer division truncates, so a small percentage of a small
    /// maximum adds 0.
    /// </summary>
    public void SetFastMusuhi(int percent) {
        int addCount = DeckManager.Instance.MaxFeverCounter * percent / MaxCorrectRatioNum;
        DeckManager.Instance.AddFeverCounter(addCount);
    }
    public int TensionGauge { get { return tensionGauge; } }

    //達成度用
    private int _quiz4SelCorrectNum = 0;
    /// <summary>
    /// These counters feed sub-quest achievement. InitSubQuestData zeros them and
    /// InitSubQuestDataFromSuspendData restores them.
    /// </summary>
    public int Quiz4SelCorrectNum { get { return _quiz4SelCorrectNum; } }
    protected void AddQuiz4SelCorrectNum() { _quiz4SelCorrectNum++; }

    private int _quiz4SelAnswerNum = 0;
    public int Quiz4SelAnswerNum { get { return _quiz4SelAnswerNum; } }
    protected void AddQuiz4SelAnswerNum() { _quiz4SelAnswerNum++; }

    private int _quiz4SelSupendTime = 0;
    public int Quiz4SelSupendTime { get { return _quiz4SelSupendTime; } }
    /// <summary>
    /// Accumulates answer time in milliseconds, clipping each answer to the answer limit. For
    /// example, 23.4 s against a 20 s limit adds 20000.
    /// </summary>
    private void AddQuiz4SelSupendTime(TimeSpan diffTime) {
        if(diffTime > answerTimeSpan) {
            diffTime = answerTimeSpan;
        }
        _quiz4SelSupendTime += (int)diffTime.TotalMilliseconds; 
    }

    private int _biggestDamage = 0;
    public int BiggestDamage { get { return _biggestDamage; } }
    /// <summary>
    /// Keeps the largest value passed in over the whole battle.
    /// </summary>
    private void SetBiggestDamage(int dmg) { _biggestDamage = Mathf.Max(_biggestDamage, dmg); }

    private int _maxContinuousCorrectNum = 0;
    public int MaxContinuousCorrectNum { get { return _maxContinuousCorrectNum; } }
    private void SetMaxContinuousCorrectNum() { 
        _maxContinuousCorrectNum = Mathf.Max(_maxContinuousCorrectNum, _fourSelContinuousCorrectNum);
    }

    private bool _allBreakPartsFlag = false;
    public bool AllBreakPartsFlag { get { return _allBreakPartsFlag; } }
    /// <summary>
    /// Latches true once some entry is a boss and no boss part (UT_BOSS_P) is left with brokenFlag
    /// false. The scan stops at the first intact part, and after the flag is set later calls do
    /// nothing. A boss with no part entries also sets the flag. enemyStatus has to be non-null.
    /// </summary>
    private void SetAllBreakPartsFlag() {
        if( !_allBreakPartsFlag )
        {
            bool validFlag = true;
            bool bossFlag = false;

            foreach( var ene in enemyStatus ) {
                if( !bossFlag ) {
                    bossFlag = ene.isBoss;
                }
                if( ene.unitType == UnitBase.UnitType.UT_BOSS_P ) {
                    UnitBossParts ubp = (UnitBossParts)ene;
                    if( !ubp.brokenFlag ) {
                        validFlag = false;
                        break;
                    }
                }
            }
            if( bossFlag && validFlag) {
                _allBreakPartsFlag = true;
            }
        }
    }

    /// <summary>
    /// Zeros the sub-quest statistics. The resume path calls it first and then overwrites the
    /// values from the snapshot.
    /// </summary>
    protected void InitSubQuestData() {
        _quiz4SelCorrectNum = 0;
        _quiz4SelAnswerNum  = 0;
        _quiz4SelSupendTime = 0;
        _biggestDamage      = 0;
        _allBreakPartsFlag  = false;
        _maxContinuousCorrectNum = 0;
    }

    /// <summary>
    /// Starts from zeroed values and copies saved ones only when both the snapshot and its
    /// sub-quest part exist, so a snapshot without that part resumes from zero.
    /// </summary>
    protected void InitSubQuestDataFromSuspendData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData) {
        InitSubQuestData();
        if( suspendData != null ) {
            var subData = suspendData.subQuestData;
            if( subData != null ) {
                _quiz4SelCorrectNum = subData.correctNum;
                _quiz4SelAnswerNum  = subData.answerNum ;
                _quiz4SelSupendTime = subData.supendTime;
                _biggestDamage      = subData.biggestDamage;
                _allBreakPartsFlag  = subData.allBreakPartsFlag;
                _maxContinuousCorrectNum = subData.maxContinuousCorrect;
            }
        }
    }

    /// <summary>
    /// Internal units per displayed gauge point, read from adjust parameters. It is 0 until
    /// InitParam runs, and SpecialSkillPoint treats 0 as an empty gauge. The next field is the
    /// extra internal amount AddSkillPoint awards for a quick response.
    /// </summary>
    protected int AddPointSpecialSkill;
    protected int AddBonusPointSpecialSkill;
    protected int maxSpecialSkillPoint = 5;
    protected int additiveMaxSpeicialSkillPoint = 0;
    /// <summary>
    /// Cap in internal units: the configured maximum plus any increase granted by
    /// AddSpecialSkillMaxPoint.
    /// </summary>
    public int MaxSpecialSkillPoint { get { return maxSpecialSkillPoint + additiveMaxSpeicialSkillPoint;} }

    // 後で変わるかもしれない
    protected int MaxOXQuestionNum = 10;
    /// <summary>
    /// Wrong circle/cross answers that end fever. InitParam leaves this at 3, while
    /// MaxOXQuestionNum above, the consecutive-correct goal, is overwritten from parameters.
    /// </summary>
    protected int MaxOXDiscorrectNum = 3;
    protected const int MaxTensionGauge = 5;  
    /// <summary>
    /// Fever damage multiplier by number of living enemies, indexed by count minus one. InitParam
    /// overwrites the six entries from percentage parameters divided by 100.0f, so 150 becomes 1.5.
    /// </summary>
    protected float[] feverTableEneNum = { 1.5f, 1.3f, 1.15f, 1.05f, 1.025f, 1.0f, };
    /// <summary>
    /// Fever damage multiplier by consecutive correct circle/cross answers, indexed 0 to 10.
    /// FeverAttackTurn caps the count at 10 and uses 1.0 directly for a count of 0. InitParam
    /// refills the table the same way as the one above.
    /// </summary>
    protected float[] feverTableCorrectNum = { 1.0f, 1.15f, 1.3f, 1.45f, 1.6f, 1.75f, 2.0f, 2.15f, 2.3f, 2.45f, 2.6f, };
    /// <summary>
    /// Difficulty forced by a skill, or INVALID_QUIZ_DIFFICULTY when none. GetDifficultyFactor and
    /// PushAnswerButton prefer it over the panel's own difficulty, and PlayerAttackTurn and
    /// ReestQuizSkillFactor reset it.
    /// </summary>
    protected QuizDifficulty _QuizDiffBySkill = QuizDifficulty.INVALID_QUIZ_DIFFICULTY;  // スキルで上書きした難易度

    public QuizDifficulty QuizDiffBySkill {
        get { return _QuizDiffBySkill; }
        set { _QuizDiffBySkill = value; }
    }

    /// <summary>
    /// True while a tutorial arrow points at the fever or special skill button. The confirm
    /// handlers clear it once the guided action is accepted.
    /// </summary>
    protected bool isDispTutorialArrow = false;

    /// <summary>
    /// The divisor 100 used for percentage parameters. It is also the number of stored answer
    /// records at which SetQuestion switches to BS_SEND_CORRECT_WAIT to send them mid-battle.
    /// </summary>
    protected const int MaxCorrectRatioNum = 100;
    /// <summary>
    /// Answer records waiting to be sent, one per four-choice answer or timeout and one per
    /// circle/cross answer below. Only the success callbacks of the middle-battle and end-battle
    /// reports clear them, so a failed send keeps them for the retry.
    /// </summary>
    protected List<S_QUIZ_DATA> quiz4SelCorrectRatio = new List<S_QUIZ_DATA>();
    protected List<S_QUIZ_DATA> quiz2SelCorrectRatio = new List<S_QUIZ_DATA>();
    /// <summary>
    /// Default tracks, which InitUI replaces with area-specific ones when the deck knows both the
    /// area and the job type.
    /// </summary>
    private E_BGM battleBgmLabel = E_BGM.BATTLE_ROAD;
    private E_BGM bossBattleBgmLabel = E_BGM.BOSS;
    public E_BGM BattleBGMLabel { get { return battleBgmLabel; } }
    public E_BGM BossBattleBGMLabel { get { return bossBattleBgmLabel; } }

    /// <summary>
    /// Loads tuning values from the adjust parameters. Times are stored as hundredths and divided
    /// with integer division, so 2050 gives 20 s, while multiplier tables are divided by 100.0f and
    /// keep their fractions. The two loops walk E_PARAM ranges into consecutive table slots, so
    /// they depend on those enum members being consecutive and on each range matching its table
    /// length.
    /// </summary>
    protected void InitParam()
    {
        AdjustParam adjustParameter = DataManager.Instance.adjust_param;

        AnswerTimer = adjustParameter.GetValue(E_PARAM.BTL_FOUR_TIME) / MaxCorrectRatioNum;
        answerTimeSpan = new TimeSpan(0, 0, AnswerTimer);

        int feverTime = adjustParameter.GetValue(E_PARAM.BTL_FEV_TIME) / MaxCorrectRatioNum;
        feverTimeSpan = new TimeSpan(0, 0, feverTime);
        
        QuickRespondTime = adjustParameter.GetValue(E_PARAM.BTL_FOUR_QUICKTRUE_SECOND) / MaxCorrectRatioNum;
        AnswerBonusTime = new TimeSpan(0, 0, QuickRespondTime);

        maxSpecialSkillPoint = adjustParameter.GetValue(E_PARAM.BTL_SPECIAL_GAGE_MAX);
        AddPointSpecialSkill = adjustParameter.GetValue(E_PARAM.BTL_FOUR_TRUE_GET_SPECIAL);
        AddBonusPointSpecialSkill = adjustParameter.GetValue(E_PARAM.BTL_FOUR_QUICKTRUE_GET_SPECIAL);
        MaxOXQuestionNum = adjustParameter.GetValue(E_PARAM.BTL_FEV_QUIZ_TRUE_MAX);

        int tmpIndex = 0;
        for (E_PARAM i = E_PARAM.BTL_FEV_ATTACK_ENEMY_1; i <= E_PARAM.BTL_FEV_ATTACK_ENEMY_6; i++)
        {
            feverTableEneNum[tmpIndex] = adjustParameter.GetValue(i) / 100.0f;
            tmpIndex++;
        }

        tmpIndex = 0;
        for (E_PARAM i = E_PARAM.BTL_FEV_ATTACK_RATE_0; i <= E_PARAM.BTL_FEV_ATTACK_RATE_10; i++)
        {
            feverTableCorrectNum[tmpIndex] = adjustParameter.GetValue(i) / 100.0f;
            tmpIndex++;
        }
    }

    //コンティニュー確認
    protected void YesNoDialogCallback(bool isYes)
    {
        // These callbacks only record which question was answered and the reply.
        // UpdateContinuConfirm reads them on a later frame and decides what happens next.
        yesNoDialogState = BattleContinueState.DECIDE_CONTINUE;
        yesNoDialogResult = isYes;
    }
    protected void YesNoDialogCallback2(bool isYes)
    {
        yesNoDialogState = BattleContinueState.DECIDE_RETIRE;
        yesNoDialogResult = isYes;
    }
    protected void YesNoDialogCallback3(bool isYes) {
        yesNoDialogState = BattleContinueState.DECIDE_BUY_HOUGYOKU;
        yesNoDialogResult = isYes;
    }

    /// <summary>
    /// Passed to CreatePurchaseMenu as its button callback and does nothing here. The continue flow
    /// instead waits for the purchase menu to close.
    /// </summary>
    protected void ClickedPurchaseBtn() { /* 購入画面呼ばないでBATTLESCENEが呼ぶ */}

    /// <summary>
    /// Accepts 0 to quizKindNum - 1, so the -1 that selectKindNo holds when no panel is picked is
    /// rejected.
    /// </summary>
    protected bool IsValidQuizSlot(int slot)
    {
        const int MinValue = 0;
        const int MaxValue = quizKindNum;

        return MinValue <= slot && slot < MaxValue;
    }
    /// <summary>
    /// Creates a new QuizData for the slot and fills it. An out-of-range slot is logged and
    /// replaced by 0, so panel 0 is overwritten and no exception is raised. Initialize passes
    /// isDifficultyEasy true for one random slot out of four.
    /// </summary>
    protected void InitQuizData(int slot, bool isDifficultyEasy)
    {
        if (IsValidQuizSlot(slot) == false)
        {
            Debug.LogError("Invalid Kind Panel");
            slot = 0;
        }
        quizData[slot] = new QuizData();
        quizDataMgr.Set4SelQuizData(quizData[slot], isDifficultyEasy);
    }
    /// <summary>
    /// Refills an existing panel with a new question and resets its action type, so the panel has
    /// to exist already. Out-of-range slots fall back to 0, as in InitQuizData.
    /// </summary>
    protected void SetupQuizData(int slot)
    {
        if (IsValidQuizSlot(slot) == false)
        {
            Debug.LogError("Invalid Kind Panel");
            slot = 0;
        }
        quizDataMgr.Set4SelQuizData(quizData[slot]);

        DecideNextActionType(slot);
    }

    /// <summary>
    /// Resets the action type of every panel. The per-slot overload assigns AT_START whatever the
    /// slot, so the result does not depend on the panel.
    /// </summary>
    protected void DecideNextActionType()
    {
        for (int i = 0; i < quizKindNum; i++)
        {
            DecideNextActionType(i);
        }
    }
    protected void DecideNextActionType(int slot)
    {
        QuizData.ActionType type = QuizData.ActionType.AT_START;
        quizData[slot].actionType = type;
    }

    /// <summary>
    /// Heals a share of max HP that grows with the fever streak: (default + rise * streak) / 100 of
    /// max HP, with the streak not capped here. For example, default 10, rise 2, streak 5 and max
    /// HP 3000 give 0.20 * 3000 = 600.
    /// </summary>
    protected void FeverHeal()
    {
        AdjustParam adjustParameter = DataManager.Instance.adjust_param;
        int defaultRate = adjustParameter.GetValue(E_PARAM.BTL_FEV_RECOVERY_DEFAULT);
        int addRate = adjustParameter.GetValue(E_PARAM.BTL_FEV_RECOVERY_RISE);
        float healRate = (defaultRate + addRate * oxContinuousCorrectNum) / 100f;
        int healHP = (int)(deckMgr.MaxHitPoint * healRate);

        deckMgr.ExecFeverHeal(healHP);

        uiMgr.PlayerUpdateHpGauge();
    }

    /// <summary>
    /// Coroutine for the fever attack. It plays the attack effect and waits for it, sums the power
    /// of the valid deck members, scales the total by the living-enemy and streak multipliers,
    /// splits it across the living enemies, adds the passive bonus, and hits the enemies 0.05 s
    /// apart. isPlayingFeverAttackEffect stays true until the last hit, so BS_FEVER_ATTACK_EFFECT_2
    /// waits for it.
    /// </summary>
    protected IEnumerator FeverAttackTurn()
    {
        // The state changes before the first yield. The BS_FEVER_ATTACK_EFFECT case starts this
        // coroutine, and it would start another copy on the next frame if the state stayed there.
        battleState = BattleState.BS_FEVER_ATTACK_EFFECT_2;
        isPlayingFeverAttackEffect = true;

        int posx = UIManager.Instance.ImageWidth / 2;
        int posy = 376;
        EffectRequestParam param = new EffectRequestParam(
            EffectID.EFF_ATTACK_UNATTR,
            posx, posy, 0, 
            EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
        int handle0 = effMgr.RequestEffect(param);

        SoundManager.Instance.PlaySE(E_SE.BTL_MUSUHI_FULL, 0.5f);

        // エフェクト待ち
        while(effMgr.IsPlayingEffect(handle0))
        {
            yield return null;
        }

        int totalAttack = 0;
        //加算
        for (int i = 0; i < 5; i++)
        {
            // Sums the power of the five deck slots and skips slots without a valid unit.
            UnitPlayer p = deckMgr.GetUnitPlayer(i);
            if (p.IsValidID())
            {
                totalAttack += p.power;
            }
        }

        //O、X下限上限確認
        int correctNum = Mathf.Min(10, oxContinuousCorrectNum);

        //生きてる敵の数
        int eneNum = 0;
        for (int i = 0; i < enemyStatus.Length; i++)
        {
            if (enemyStatus[i].IsAlive())
            {
                eneNum++;
            }
        }

        // The enemy table is indexed by living count minus one, clamped to the table. The streak
        // table is indexed by the streak capped at 10, and a streak of 0 uses 1.0 without a
        // lookup.
        float eneNumAdjst = feverTableEneNum[Mathf.Clamp(eneNum - 1, 0, feverTableEneNum.Length - 1)];
        float corectNumAdjst = correctNum == 0 ? 1.0f : feverTableCorrectNum[correctNum];

        // With the default tables, total attack 1000, two living enemies (1.3) and streak 3 (1.45)
        // give 1000 * 1.3 * 1.45 = 1885. That is split into 942.5 per enemy, the passive bonus is
        // added, and each enemy then converts the result through GetDamageFever.
        float damageAll = totalAttack * eneNumAdjst * corectNumAdjst;
        damageAll /= eneNum;
        int addVal = passiveSkillMgr.GetIncreaseMusuhiDamage((int)damageAll);
        damageAll += addVal;

        uiMgr.FeverAttackEndEffect();

        for (int i = 0; i < enemyStatus.Length; i++)
        {
            if (enemyStatus[i].IsAlive())
            {
                int damage = enemyStatus[i].GetDamageFever((int)damageAll);
                enemyStatus[i].SetDamage(Attribute.MAX_ATTRIBUTE, damage, 0, true, false );  // 無属性、敵補正0、特攻以外
                SetBiggestDamage(damage);
                yield return new WaitForSeconds(0.05f);
            }
        }

        SoundManager.Instance.PlaySE(E_SE.BTL_RANBU_ATK, 0.5f);

        isPlayingFeverAttackEffect = false;
    }

    protected bool isPlayingFeverAttackEffect = false;
    protected bool IsPlayingFeverAttackEffect() { return isPlayingFeverAttackEffect; }

    /// <summary>
    /// One flag per attacker. PlayerAttackTurn sets them all true, and each PlayerAttackTurnPer
    /// clears its own slot when done. The property reports true while any slot is still set, and
    /// false before the array exists.
    /// </summary>
    private bool[] isPlayingPlayerAttackEffect = null;
    private bool IsPlayingPlayerAttackEffect {
        get {
            bool flag = false;
            if( isPlayingPlayerAttackEffect != null ) {
                for( int i=0; i<isPlayingPlayerAttackEffect.Length; ++i ) {
                    if( isPlayingPlayerAttackEffect[i] ) {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }
    }

    /// <summary>
    /// Coroutine for one attacker. On a whole-attack panel the first attacker does nothing, since
    /// PlayerAttackTurn has already hit each living enemy. With enemies alive, a first-attacker
    /// quick response whose answer skill is a whole attack hits each living enemy; otherwise the
    /// attacker retargets, plays its strike effect and hits one enemy. With no enemy alive a target
    /// is still computed. Each path ends by clearing this attacker's flag, which PlayerAttackTurn
    /// waits on.
    /// </summary>
    protected IEnumerator PlayerAttackTurnPer(UnitPlayer plyr, int currentAttackUnit, List<BattleDeckInfo.UnitTurn> unitList, int handle ) {
        int powerTmp        = plyr.power;
        int damage          = 0;
        int targetID        = 0;
        int tmp             = 0;
        // Percent of power that follow-up attackers keep, from an adjust parameter.
        int weakParam       = DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_FOUR_CHASE_ATTACK);
        bool isActuateSkill = false;
        UnitEnemy ene = null;

        if( quizData[selectKindNo].skillEffect == QuizData.SkillEffect.WHOLY_ATK && currentAttackUnit == 0 ) {
            // 全体攻撃の時は先にやってるので飛ばしてやる
        }
        else if (IsEnemyAlive())
        {
            // For a composite answer skill, the effect type of its first component skill decides
            // whether this is a whole attack.
            if( currentAttackUnit == 0 && IsQuickRespond ) {   // 速答
                AnswerSkillType ASType = DataManager.GetArrayAnswerSkill().GetEffectType(plyr.leaderSkillID);
                if( ASType == AnswerSkillType.AST_TYPE_FUKUGOU_SKILL ) {
                    int skill1ID = DataManager.GetArrayAnswerSkill().GetEffectParam(plyr.leaderSkillID, 0);
                    ASType = DataManager.GetArrayAnswerSkill().GetEffectType(skill1ID);
                }

                // ene is still null here, so the leader skill condition is checked without a
                // specific target.
                if( ASType == AnswerSkillType.AST_TYPE_ZENTAI_KOUGEKI
                    && leaderSkillMgr.CheckExecuteCondition(plyr.leaderSkillID, unitList, ene) )
                {
                    isActuateSkill          = true;
                    int paramFactor         = DataManager.GetArrayAnswerSkill().GetEffectParam(plyr.leaderSkillID, 0);

                    StartCoroutine(btlDeckInfo.OffensiveStanceEffectFinal(null, handle));
                    while( btlDeckInfo.IsPlayingOffensiveEffectFinal(handle) == true ) {
                        yield return null;
                    }

                    // Each living enemy is hit in turn with the skilled power times the difficulty
                    // factor and, when the panel is enforced, its skill factor, with 0.15 s
                    // between hits. The enemy's answer-skill attribute factors are reset first.
                    foreach( var enemy in enemyStatus )
                    {
                        if( enemy != null && enemy.IsAlive() )
                        {
                            powerTmp = plyr.getSkilledPower();

                            enemy.ResetAttrFactosAS();
                            float difficultFactor   = 1.0f;
                            float skillFactor       = 1.0f;
                            if( IsValidQuizSlot(selectKindNo) ) {
                                if( quizData[selectKindNo].IsEnforcedSkill ) {
                                    skillFactor = quizData[selectKindNo].SkillFactor;
                                }
                                difficultFactor = GetDifficultyFactor();
                            }

                            string debugStr = string.Format("通常攻撃  クイズスキル補正::{0:f2}, 難易度補正::{1:f2}, テンション補正::{2:f2}, 攻撃力::{3:f2}", skillFactor, difficultFactor, 1.0f, powerTmp);
                            Debug.Log(debugStr);

                            yield return new WaitForSeconds( 0.15f );
                            damage      = enemyStatus[enemy.enemyIndex].GetDamage( plyr.attribute, (int)(powerTmp * difficultFactor*skillFactor) );
                            PlayerAttackImpl( damage, enemy.enemyIndex, targetID, plyr, currentAttackUnit );
                            yield return null;
                            targetID = enemy.enemyIndex;
                        }
                    }
                }
            }

            // Without the whole attack, the player's and enemies' answer-skill factors are reset,
            // and leader skills for the on-attack timing run against each enemy before damage is
            // worked out.
            if( !isActuateSkill )
            {
                plyr.ResetSuicideAttackFactorAS();

                powerTmp = plyr.getSkilledPower();

                // Follow-up attackers keep weakParam percent. For example, power 800 with
                // weakParam 60 becomes 800 * 60 / 100 = 480.
                if( currentAttackUnit > 0 ) {
                     // あとに続く攻撃力は低下する
                     powerTmp = powerTmp * weakParam / MaxCorrectRatioNum;
                }

                for( int i = 0; i < enemyStatus.Length; i++ ) {
                    UnitEnemy tmpEne = enemyStatus[i];
                    tmpEne.ResetAttrFactosAS();
                    leaderSkillMgr.ExecLeaderSkill( unitList, tmpEne, LSTiming.BTL_ON_ATK );
                }

                ene = enemyStatus[ targetID ];
                // The first call aims the strike effect. The second call, made after the effect
                // finishes, supplies the target and damage actually applied.
                tmp = CalcAttackTarget( out damage, plyr.attribute, powerTmp );
            
                if( IsValidEnemyTargetSlot(tmp) ) {
                    StartCoroutine(btlDeckInfo.OffensiveStanceEffectFinal(enemyStatus[tmp], handle));
                    while( btlDeckInfo.IsPlayingOffensiveEffectFinal(handle) == true ) {
                        yield return null;
                    }

                    tmp = CalcAttackTarget( out damage, plyr.attribute, powerTmp );

                    targetID = PlayerAttackImpl( damage, tmp, targetID, plyr, currentAttackUnit );
                    if( targetID < 0 ) {
                        targetID = tmp;
                    }
                }
            }
        }
        else
        {
            // With no living enemy, a target is still computed. CalcAttackTarget falls back to the
            // first entry not marked dead and returns -1 when there is none, and then no damage is
            // applied.
            powerTmp = plyr.getSkilledPower();
                         
            for( int i = 0; i < enemyStatus.Length; i++ ) {
                UnitEnemy tmpEne = enemyStatus[i];
                tmpEne.ResetAttrFactosAS();
                leaderSkillMgr.ExecLeaderSkill( unitList, tmpEne, LSTiming.BTL_ON_ATK );
            }

            targetID = CalcAttackTarget(out damage, plyr.attribute, powerTmp);
            if ( 0 <= targetID && targetID < enemyStatus.Length) {

                StartCoroutine(btlDeckInfo.OffensiveStanceEffectFinal(enemyStatus[targetID], handle));
                while( btlDeckInfo.IsPlayingOffensiveEffectFinal(handle) == true ) {
                    yield return null;
                }

                ene = enemyStatus[targetID];
                ene.SetDamage( plyr.attribute, damage );
                SetBiggestDamage(damage);
            }
        }
        isPlayingPlayerAttackEffect[currentAttackUnit] = false;

        yield return null;
    }

    /// <summary>
    /// Coroutine for a full player attack after a correct answer. It applies skills, confirms a
    /// hittable target, gathers the attackers (the active unit alone, or the quick-response group
    /// after a fast answer), plays the entry and stance effects, applies a whole attack if the
    /// panel has one, then runs PlayerAttackTurnPer for each attacker in order. Afterwards it
    /// clears answer skills, adds fever points, raises tension, drops skill overrides and leaves
    /// the battle in BS_PLAYER_EFFECT for PlayerAttackWait.
    /// </summary>
    protected IEnumerator PlayerAttackTurn()
    {
        String infoTitle = String.Format("===================== ダメージ計算開始 ====================");
        Debug.Log(infoTitle);

        // Switching to a waiting state first keeps the BS_EFFECT case from starting this coroutine
        // again on the next frame.
        battleState = BattleState.BS_PLAYER_EFFECT_WAIT;
        UnitPlayer player = (UnitPlayer)btlDeckInfo.GetActiveUnit();

        //正解演出中以降、攻撃入る直前に効果更新を行うスキル
        bool bApplyed = deckMgr.ApplySkill(player, true);

        int damage = 0;
        currentAttackUnit = 0;

        int powerTmp = player.power;
        // This first target only checks that some living enemy can be hit. Without one the attack
        // block is skipped and an error is logged.
        int targetID = CalcAttackTarget(out damage, player.attribute, powerTmp);
        int nEffhandle = 0;

        List<int> attackEffectHandleList = new List<int>();

        // 攻撃目標がちゃんとした敵ID
        if (IsValidEnemyTargetSlot(targetID))
        {
            UnitEnemy ene = enemyStatus[targetID];

            List<BattleDeckInfo.UnitTurn> unitList = null;
            //ハヤフリならasと攻撃値通知 
            if( IsQuickRespond ) {

                // GetQuickAttackPlayers fills the list of units joining the quick-response attack.
                // If the active unit's skills were applied above, the same update is applied to
                // each listed unit.
                btlDeckInfo.GetQuickAttackPlayers( out unitList );

                foreach( var ut in unitList ) {
                    UnitPlayer up = ut.unit as UnitPlayer;
                    if( bApplyed ) {
                        deckMgr.ApplySkill( up, true );
                    }
                    string debugStr = String.Format("ハヤフリ対応版攻撃前リーダースキル設定\n{0} → {1}", up.powerToString, up.power);
                    Debug.Log( debugStr );
                }

                // The leader skill of the first listed unit decides whether the before-attack
                // leader skill and the quick-response effect play.
                int skillID = 0;
                if ( unitList != null ) {
                    UnitPlayer plyr = (UnitPlayer)unitList[0].unit;
                    skillID = plyr.leaderSkillID;
                }
                if( leaderSkillMgr.CheckExecuteCondition( skillID, unitList, ene ) ) {
                    leaderSkillMgr.ExecLeaderSkill( unitList, ene, LSTiming.BTL_BEF_ATK );
                    uiMgr.HayafuriAnime = true;

                    yield return new WaitForSeconds( 0.05f );

                    uiMgr.PlayHayafuriEffect( player );
                }
            } 
            else {
                // A normal answer attacks with the first entry of the active turn list alone,
                // which gives unitList at least one entry for the loops below.
                unitList = new List<BattleDeckInfo.UnitTurn>();
                unitList.Add(btlDeckInfo.ActiveUnitTurn[ 0 ]);
            }

            // スキル非適用ステータス
            deckMgr.ApplySkill(player, false, true);

            // 背景にモーションブラー
            CameraManager.Instance.SetCameraMotionBlurEnable(true);

            EffectRequestParam paramEff = new EffectRequestParam(
                EffectID.EFF_ATK_COMBAT_IN,
                UIManager.Instance.ImageWidth / 2,
                UIManager.Instance.ImageHeight / 2,
                0,
                EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_BG_EFFECT);
            nEffhandle = effMgr.RequestEffect(paramEff);

            uiMgr.SetAttackCamera( isBigBossBattle );

            if( quizData[ selectKindNo ].skillEffect == QuizData.SkillEffect.WHOLY_ATK ) {
                for( int i = 0; i < enemyStatus.Length; i++ ) {
                    if( enemyStatus[ i ].IsAlive() ) {
                        targetID = i;
                        break;
                    }
                }
            }

            yield return new WaitForSeconds(0.06f);
            SoundManager.Instance.PlaySE(E_SE.BTL_UI_MITAMA, 0.5f);

            // The handles OffensiveStanceEffect adds to attackEffectHandleList are read by
            // attacker index below, so it has to add at least one per attacker. Motion blur is
            // turned off as soon as the entry effect ends, while the stance effect keeps running.
            StartCoroutine(btlDeckInfo.OffensiveStanceEffect(ene, quizData[selectKindNo].quizDifficult, IsQuickRespond, attackEffectHandleList));
            while (btlDeckInfo.IsPlayingOffensiveEffect)
            {
                if (effMgr.IsPlayingEffect(nEffhandle) == false) {
                    CameraManager.Instance.SetCameraMotionBlurEnable(false);
                }
                yield return null;
            }

            // フェードイン
            yield return new WaitForSeconds(WaitFadeTimer);
            // currentAttackUnit is reset again because it also serves as the attacker index in the
            // loop below.
            currentAttackUnit = 0;
            uiMgr.ResetAttackCamera( isBigBossBattle );

            // 全体攻撃処理
            if( quizData[ selectKindNo ].skillEffect == QuizData.SkillEffect.WHOLY_ATK ) {
                // A whole attack hits each living enemy with the active unit before the individual
                // attacks, 0.05 s apart; PlayerAttackTurnPer then skips the first attacker's own
                // hit.
                for( int i = 0; i < enemyStatus.Length; i++ ) {
                    bool isAtk = PlayerWholyAttackImpl( i );
                    if( isAtk ) {
                        yield return new WaitForSeconds( 0.05f );
                    }
                }
            }

            // unitListの要素数は最低1
            isPlayingPlayerAttackEffect = new bool[ unitList.Count ];
            for( int i =0; i<isPlayingPlayerAttackEffect.Length; ++i ) {
                isPlayingPlayerAttackEffect[ i ] = true;
            }

            // Attackers run one at a time: each coroutine is started, and this loop waits for its
            // flag before moving to the next index.
            foreach( var unitTurn in unitList ) {
                UnitPlayer plyr = (UnitPlayer)unitTurn.unit;

                StartCoroutine(PlayerAttackTurnPer( plyr, currentAttackUnit, unitList, attackEffectHandleList[ currentAttackUnit ] ));

                while( isPlayingPlayerAttackEffect[ currentAttackUnit ] ) {
                    yield return null;
                }
                ++currentAttackUnit;
            }

            // A last wait covering any flag still set after the loop.
            while( IsPlayingPlayerAttackEffect ) {
                yield return null;
            }

            // 使用した速答技の後始末
            foreach( var ut in unitList ) {
                UnitPlayer up = ut.unit as UnitPlayer;
                up.ResetAnswerSkill();
                up.ResetPowerSkill();
            }

            // Quick-response state is cleared, and fever points for the correct answer are added,
            // including the active unit's passive bonus.
            btlDeckInfo.ClearQuickRespondAttack();

            deckMgr.AddFeverCounterCorrect(true, player.GetAddFeverPointPassive());
            uiMgr.UpdateFeverGauge();
        }
        else
        {
            Debug.LogError("Invalid target slot.");
        }

        // Waits for any special skill effect still playing before the turn is handed on.
        while( uiMgr.IsPlayingSpSkillEffect() ) {
            yield return null;
        }

        uiMgr.HayafuriAnime = false;

        String infoTitle2 = String.Format("===================== ダメージ計算終了 ====================");
        Debug.Log(infoTitle2);

        // BS_PLAYER_EFFECT makes UpdateNormal call PlayerAttackWait(false) on later frames.
        // Tension and skill overrides are updated after this assignment but before the final
        // yield, so within the same frame and while selectKindNo is still valid.
        battleState = BattleState.BS_PLAYER_EFFECT;
        AddTensionGauge();

        QuizDiffBySkill = QuizDifficulty.INVALID_QUIZ_DIFFICULTY;
        ReestQuizSkillFactor();
        yield return null;
    }

    //有効なidであるか。
    protected bool IsValidEnemyTargetSlot(int slot)
    {
        // True for an in-range index whose enemy is alive. IsValidEnemyTarget below does the same
        // check in one expression.
        bool bRes = false;
        if (0 <= slot && slot < enemyStatus.Length)
        {
            bRes = enemyStatus[slot].IsAlive();
        }
        return bRes;
    }

    //中断データの保存
    protected virtual void SaveSuspendData() {
        // Snapshots this controller through BattleSuspendManager. It is called on panel choice, on
        // fever entry, at the end of a wave and on entering panel selection, so a restart resumes
        // from one of those points.
        BattleSuspendManager.SaveSuspendData( this );
    }

    /// <summary>
    /// Starts two full-screen clear effects and records their handles in loopEffectHandle so
    /// FinalizeBattleScene can remove them.
    /// </summary>
    protected virtual void DispQuestClearEffect() { 
        int posx = UIManager.Instance.ImageWidth / 2;
        int posy = UIManager.Instance.ImageHeight / 2;

        EffectRequestParam param = new EffectRequestParam(
            EffectID.EFF_CMN_FIRE_WORKS,
            posx, posy, 0,
            EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
        int handle = effMgr.RequestEffect(param);
        loopEffectHandle.Add(handle);

        EffectRequestParam param2 = new EffectRequestParam(
            EffectID.EFF_CMN_BRILLIANTLY,
            posx, posy, 0,
            EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
        int handle2 = effMgr.RequestEffect(param2);
        loopEffectHandle.Add(handle2);

        uiMgr.DispQuestClearEff();
    }

    /// <summary>
    /// Runs the chosen unit's special skill when that unit is a player. The state becomes
    /// BS_PLAYER_SKILL_EFFECT first, so the BS_SPSKILL_EXEC case runs this once, UpdateNormal then
    /// calls PlayerAttackWait(true), and SetPhase leaves that state alone while the skill changes
    /// turns.
    /// </summary>
    protected void PlayerSpSkillTurn()
    {
        UnitBase unit = btlDeckInfo.GetSPSkillUnit();
        battleState = BattleState.BS_PLAYER_SKILL_EFFECT;

        if (unit.unitType == UnitBase.UnitType.UT_PLAYER)
        {
            UnitPlayer player = (UnitPlayer)unit;
            skillMgr.ExecSpecialSkill(player);
        }
    }

    //演出中かどうか
    protected bool IsPlayerEffect()
    {
        // True while an enemy damage effect or a deck animation, damage effect or check effect is
        // playing. Wait states call this each frame before moving on.
        bool bRes = false;

        for (int i = 0; i < enemyNum; ++i)
        {
            if (enemyStatus[i].IsPlayingDamageEffect())
            {
                bRes = true;
            }
        }

        if (false == bRes)
        {
            //プレイヤー絡みのダメージ演出中？
            bRes = deckMgr.IsPlayAnime() || deckMgr.IsPlayingDamageEffect || deckMgr.IsCheckPlayingEffect;
        }
        return bRes;
    }

    /// <summary>
    /// Raises tension after a player attack by an amount set per panel difficulty (easy, medium or
    /// high; other values add 0), capped at MaxTensionGauge. When the quick-response gain parameter
    /// is 0 the condition is true for any attack, otherwise only quick responses qualify. It reads
    /// the panel's own difficulty, not the skill override.
    /// </summary>
    protected void AddTensionGauge()
    {
        AdjustParam adjustParameter = DataManager.Instance.adjust_param;
        int gainRate = adjustParameter.GetValue(E_PARAM.BTL_FOUR_QUICKTRUE_GET_TENSION);
        bool condition = false;

        if (gainRate == 0)
        {
            condition = true;
        }
        else {
            condition = IsQuickRespond;
        }

        if (condition)
        {
            QuizDifficulty difficult = quizData[selectKindNo].quizDifficult;
            int num = 0;
            switch (difficult)
            {
            case QuizDifficulty.QD_START:
                num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_EASY_GET_TENSION);
                break;
            case QuizDifficulty.QD_MEDIUM:
                num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_NORMAL_GET_TENSION);
                break;
            case QuizDifficulty.QD_HIGH:
                num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_HARD_GET_TENSION);
                break;
            default:
                break;
            }

            tensionGauge = Mathf.Min(tensionGauge + num, MaxTensionGauge);
        }
    }

    /// <summary>
    /// Lowers tension by one, stopping at zero.
    /// </summary>
    protected void SubTensionGauge()
    {
        tensionGauge = Mathf.Max(tensionGauge - 1, 0);
    }

    /// <summary>
    /// True if any of the first enemyNum entries is alive. Returns false when enemies have not been
    /// set up.
    /// </summary>
    public bool IsEnemyAlive()
    {
        if (enemyStatus == null)
        {
            return false;
        }

        bool bRes = false;
        for (int i = 0; i < enemyNum; ++i)
        {
            if (enemyStatus[i].IsAlive())
            {
                bRes = true;
                break;
            }
        }
        return bRes;
    }

    public bool IsEnableSwitchActiveTurn(UnitPlayer player)
    {
        return btlDeckInfo.IsEnableSwitchActiveTurn(player);
    }

    /// <summary>
    /// Turn-order changes go through btlDeckInfo, then HP bars, the break flag, the phase and the
    /// skill button are refreshed. SetPhase also switches to a question or to the enemy turn unless
    /// a special skill effect is running. The shuffle methods below do the same without the HP
    /// refresh.
    /// </summary>
    public void SwitchActiveTurn(UnitBase unit)
    {
        btlDeckInfo.SwitchActiveTurn(unit);
        uiMgr.UpdateHpGauge(enemyStatus);
        SetAllBreakPartsFlag();
        SetPhase();
        CheckEnableSpSkill();
    }

    public void ShuffleAllActiveTurn()
    {
        btlDeckInfo.ShuffleActiveUnitTurn();
        SetPhase();
        CheckEnableSpSkill();
    }

    public void ShuffleOniActiveTurn()
    {
        btlDeckInfo.ShuffleOniActiveUnitTurn();
        SetPhase();
        CheckEnableSpSkill();
    }

    public void ShuffleMitamaActiveTurn()
    {
        btlDeckInfo.ShuffleMitamaActiveUnitTurn();
        SetPhase();
        CheckEnableSpSkill();
    }

    public bool IsEnableExecuteObstractionOne(bool isEnemy)
    {
        return btlDeckInfo.IsEnableExecuteObstractionOne(isEnemy);
    }

    /// <summary>
    /// Pushes one unit's turn back. With isObstract true the phase is kept and only the turn
    /// display is redrawn; otherwise SetPhase recomputes the state.
    /// </summary>
    public void ExecuteObstractionOne( int backTurn, bool isEnemy, bool isObstract = false, bool isSE = true )
    {
        btlDeckInfo.ExecuteObstractionOne( backTurn, isEnemy, isSE );

        if( !isObstract ) {
            SetPhase();
        }
        else {
            btlDeckInfo.UpdateUIActiveTurn( 0.3f );
        }

        CheckEnableSpSkill();
    }

    public UnitBase[] GetEarliestTurnUnit(int turn)
    {
        return btlDeckInfo.GetEarliestTurnUnit(turn, false);
    }

    public UnitBase[] GetEarliestTurnUnitEnemy(int turn)
    {
        return btlDeckInfo.GetEarliestTurnUnit(turn, true);
    }

    public UnitBase[] GetSpecificSpeedUnits(int speed)
    {
        return btlDeckInfo.GetSpecificSpeedUnits(speed);
    }

    /// <summary>
    /// Replaces the questions on shuffleNum distinct random panels, clamped to 1..4, by drawing
    /// indices from the list without repeats. For example, 2 might refill panels 3 and 0. The drum
    /// effect plays only when isEffect is true.
    /// </summary>
    public void ShuffleQuiz(int shuffleNum, bool isEffect = true)    // ランダム回答変更
    {

        int kindNum = Mathf.Clamp(shuffleNum, 1, quizKindNum);

        List<int> indexs = new List<int>() {
            0, 1, 2, 3
        };

        int[] array = new int[kindNum];

        for (int i = 0; i < array.Length; i++)
        {
            int temp = UnityEngine.Random.Range(0, indexs.Count);
            array[i] = indexs[temp];
            indexs.RemoveAt(temp);
        }

        for (int i = 0; i < array.Length; i++)
        {
            int index = array[i];
            quizDataMgr.Set4SelQuizData(quizData[index]);
            uiMgr.SetupKindButtonLabel(index, quizData[index], false, isEffect);
        }

        if (isEffect == true)
        {
            StartCoroutine(uiMgr.DrumButtonEffectImpl());
        }
    }

    /// <summary>
    /// Runs in BS_ENEMY_DAMAGE_WAIT after a counterattack, once effects finish. It refreshes HP and
    /// break state, advances the turn order without skill, and picks the next state. With enemies
    /// alive, a true result from UpdateHpGauge goes straight to the next actor's turn, otherwise to
    /// BS_START, which shifts the turn; with none alive the wave is won.
    /// </summary>
    protected virtual void EnemyDmgWait()
    {
        if (IsPlayerEffect() == true)
        {
            return;
        }

        bool isDangerDamage = uiMgr.UpdateHpGauge(enemyStatus);
        SetAllBreakPartsFlag();

        btlDeckInfo.UpdateActiveTurn(false);

        if ( IsEnemyAlive() == true )
        {
            btlDeckInfo.UpdateUIActiveTurn( 0.30f );

            UnitBase unitBase = btlDeckInfo.GetActiveUnit();
            if ( isDangerDamage )
            {
                battleState = unitBase.isEnemy ? BattleState.BS_ENEMY_TURN : BattleState.BS_SET_QUESTION;
            }
            else
            {
                battleState = BattleState.BS_START;
            }
        }

        // 戦闘終了
        else
        {
            battleState = BattleState.BS_PLAYER_WIN;

            UnitBase unitBase = btlDeckInfo.GetActiveUnit();
            deckMgr.NextPhase(unitBase);
        }

    }
    /// <summary>
    /// Called each frame after a player attack (isSkill false) or a special skill (isSkill true)
    /// until effects stop. After a quick response it applies the after-attack leader skill and
    /// redraws the gauge; after a skill it refreshes unit info. It then updates HP and break state
    /// and hands over to BossPartsBreakWait. The new state has no handler, so this does not run
    /// again.
    /// </summary>
    protected virtual void PlayerAttackWait(bool isSkill) {
        if (IsPlayerEffect() == true || ( isSkill == true && skillMgr.IsPlayingEffect() == true ) )
        {
            return;
        }

        if( !isSkill ) {
            if( IsQuickRespond ) {
                List<BattleDeckInfo.UnitTurn> unitList = null;
                btlDeckInfo.GetQuickAttackPlayers(out unitList);

                int skillID = 0;
                if ( unitList != null ) {
                    UnitPlayer plyr = (UnitPlayer)unitList[0].unit;
                    skillID = plyr.leaderSkillID;
                }

                if( leaderSkillMgr.CheckExecuteCondition( skillID, unitList, null ) ) {
                    leaderSkillMgr.ExecLeaderSkill( unitList, null, LSTiming.BTL_AFT_ATK );
                    uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
                }
            }
        }
        else {
            UpdateActiveUnitInfo();
        }
        uiMgr.UpdateHpGauge(enemyStatus);
        SetAllBreakPartsFlag();

        battleState = BattleState.BS_WAIT_PARTS_BREAK;
        StartCoroutine( BossPartsBreakWait(isSkill) );
   }

    //ボス系部位全壊ウェイト後の処理
    protected virtual IEnumerator BossPartsBreakWait( bool isSkill ) {
        // Waits for the break animation of each dead boss part, one part at a time, before the
        // turn advances.
        for( int i = 0; i < enemyStatus.Length; ++i ) {
            if( enemyStatus[ i ] != null
                && enemyStatus[ i ].unitType == UnitBase.UnitType.UT_BOSS_P ) {
                UnitBossParts ubp   = (UnitBossParts)enemyStatus[ i ];
                while( ubp != null
                    && (!ubp.IsAlive() && ubp.IsPartsBreakEffectAnime()) ) {
                    yield return null;
                }
            }
        }

        // The next state depends on how the turn went. A continuous action calls ShiftTurn(false),
        // so the turn order is not advanced again. A skill returns to panel selection or the enemy
        // turn. A normal attack goes to BS_ENEMY_TURN, whose handler also copes with a player
        // being active, or wins the wave.
        btlDeckInfo.UpdateActiveTurn(isSkill);

        bool isContAtk = false;
        if (isSkill == false)
        {
            isContAtk = deckMgr.IsEnableContinuousAction();
        }

        if (isContAtk == true)
        {
            //ここで戦闘終了
            if( IsEnemyAlive() ) {
                ShiftTurn(false);
            }
            else {
                battleState = BattleState.BS_PLAYER_WIN;
                UnitBase unitBase = btlDeckInfo.GetActiveUnit();
                deckMgr.NextPhase(unitBase);
            }
        }
        else if( isSkill ) {
            CheckEnableSpSkill();
            if ( IsEnemyAlive() ) {
                UnitBase player = btlDeckInfo.GetActiveUnit();
                battleState = player.isEnemy ? BattleState.BS_ENEMY_TURN : BattleState.BS_SELECT_KIND;
            }
            else {
                battleState = BattleState.BS_PLAYER_WIN;
            }

            if( battleState == BattleState.BS_PLAYER_WIN ) {
            }
            else {
                //タマフリ後、わざわざここで切り替えを行うのは
                //ボタンが消えていく演出を実現させるためである
                uiMgr.SetKindButtonEnable(true);
            }

           // ここでもチュートリアルイベントは飛ぶだろうと先ほどのタマフリボタンチュートリアルのキーで、判定をするようにします。
            if (TutorialManager.IsTutorial())
            {
                CheckInBattleEvent();
            }
        }
        else
        {
            battleState = IsEnemyAlive() ? BattleState.BS_ENEMY_TURN : BattleState.BS_PLAYER_WIN;

            if (battleState == BattleState.BS_PLAYER_WIN)
            {
                UnitBase unitBase = btlDeckInfo.GetActiveUnit();
                deckMgr.NextPhase(unitBase);
                uiMgr.UpdatePlayerStatus();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Maps tension 1 to 4 to the TENSION2 to TENSION5 parameters, and any other value, including 0
    /// and the maximum 5, to TENSION1.
    /// </summary>
    protected int GetAttackNum()
    {
        AdjustParam adjustParameter = DataManager.Instance.adjust_param;

        int num = 1;
        switch (tensionGauge)
        {
        case 1:
            num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_ATTACK_TENSION2);
            break;
        case 2:
            num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_ATTACK_TENSION3);
            break;
        case 3:
            num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_ATTACK_TENSION4);
            break;
        case 4:
            num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_ATTACK_TENSION5);
            break;
        default:
            num = adjustParameter.GetValue(E_PARAM.BTL_FOUR_ATTACK_TENSION1);
            break;
        }

        return num;
    }


    /// <summary>
    /// Attack multiplier for the answered difficulty: the skill override if set, else the selected
    /// panel's difficulty, mapped to a percentage parameter / 100, so 120 gives 1.2. Other
    /// difficulties give 1.0. Without an override, selectKindNo has to be valid.
    /// </summary>
    protected float GetDifficultyFactor() {
        float ret = 1.0f;
        AdjustParam adjustParameter = DataManager.Instance.adjust_param;

        QuizDifficulty diff = ( QuizDiffBySkill == QuizDifficulty.INVALID_QUIZ_DIFFICULTY ) ? quizData[selectKindNo].quizDifficult : QuizDiffBySkill;

        switch( diff ) {
            case QuizDifficulty.QD_START:
                ret = adjustParameter.GetValue( E_PARAM.BTL_FOUR_ATTACK_EASY ) / 100.0f;
                break;

            case QuizDifficulty.QD_MEDIUM:
                ret = adjustParameter.GetValue( E_PARAM.BTL_FOUR_ATTACK_NORMAL ) / 100.0f;
                break;

            case QuizDifficulty.QD_HIGH:
                ret = adjustParameter.GetValue( E_PARAM.BTL_FOUR_ATTACK_HARD ) / 100.0f;
                break;
        }
        return ret;
    }

    protected bool IsValidEnemyTarget(int slot)
    {
        return (0 <= slot && slot < enemyStatus.Length && enemyStatus[slot].IsAlive());
    }


    /// <summary>
    /// Applies one hit. It multiplies by the unit's special factor, adds the passive bonus, caps
    /// the result at default power times the unit's cap value and floors it at 1. For example,
    /// damage 5000, factor 1.5, passive +300, default power 1000 and cap value 6 give min(7800,
    /// 6000) = 6000. Out-of-range targets are ignored, and the target index is returned as given.
    /// </summary>
    protected int PlayerAttackImpl(int damage, int targetID, int preTgtID, UnitPlayer unit, int index) {
        if (0 <= targetID && targetID < enemyStatus.Length) {
            UnitEnemy enemy     = enemyStatus[targetID];
            float specialFactor = unit.suicideAttackFactorAS;
            int totalDmg        = (int)(damage*specialFactor);
            string debugStr     = string.Format("****************** ダメージ最終決定 ******************\nターゲットID::{0}, 部位特攻::{1:f2} ダメージ::{2:f2} → 最終ダメージ::{3:f2}", targetID, specialFactor, damage, totalDmg );
            Debug.Log( debugStr );

            int passive         = passiveSkillMgr.GetIncreaseNormalDamage(totalDmg);
            totalDmg += passive;

            int damageCapValue  = BattleUtil.GetDamageCapValue(unit);
            int damageCapLimit  = unit.powerDefault * damageCapValue;
            int finalDmg        = Mathf.Min(totalDmg, damageCapLimit);
            finalDmg            = Mathf.Max(finalDmg,1);
            debugStr            = string.Format("****************** ダメージキャップ判定 ******************\nスキル反映によるダメージ::{0}, キャップ適用後ダメージ::{1}, → 採用値::{2}", totalDmg, damageCapLimit, finalDmg );

            Debug.Log( debugStr );
            enemy.SetDamage( unit.attribute, finalDmg );
            SetBiggestDamage(damage);
        }
        return targetID;
    }

    /// <summary>
    /// Whole-attack hit on one slot, using the active unit. It follows the same factor, passive and
    /// cap steps as PlayerAttackImpl, but takes the panel's skill factor whether or not the panel
    /// is enforced and passes the streak to GetDamage. Returns true only when the slot held a
    /// living enemy, which PlayerAttackTurn uses to space hits 0.05 s apart.
    /// </summary>
    protected bool PlayerWholyAttackImpl( int tgtID ) {
        bool isAtk = false;

        UnitPlayer plyr = (UnitPlayer)btlDeckInfo.GetActiveUnit();

        float difficultFactor = 1.0f;
        float skillFactor     = 1.0f;
        Attribute attr        = plyr.attribute;
        int power             = plyr.getSkilledPower();

        if( IsValidQuizSlot(selectKindNo) ) {
            skillFactor       = quizData[selectKindNo].SkillFactor;
            difficultFactor   = GetDifficultyFactor();
        }

        if( IsValidEnemyTarget( tgtID ) ) {
            enemyStatus[ tgtID ].ResetAttrFactosAS();
            int damage = enemyStatus[ tgtID ].GetDamage( attr, (int)(power * difficultFactor * skillFactor), fourSelContinuousCorrectNum );

            float specialFactor = plyr.suicideAttackFactorAS;
            int totalDmg        = (int)(damage*specialFactor);
            int passive         = passiveSkillMgr.GetIncreaseNormalDamage(totalDmg);
            totalDmg            += passive;

            int damageCapValue  = BattleUtil.GetDamageCapValue(plyr);
            int damageCapLimit  = plyr.powerDefault * damageCapValue;
            int finalDmg        = Mathf.Min(totalDmg, damageCapLimit);
            finalDmg            = Mathf.Max(finalDmg,1);
            string debugStr     = string.Format("****************** ダメージキャップ判定 ******************\nスキル反映によるダメージ::{0}, キャップ適用後ダメージ::{1}, → 採用値::{2}", totalDmg, damageCapLimit, finalDmg );
            
            Debug.Log( debugStr );
            enemyStatus[ tgtID ].SetDamage( attr, finalDmg );
            SetBiggestDamage(damage);
            isAtk = true;
        }

        return isAtk;
    }

    protected int CalcAttackTarget(out int damage, Attribute attr, int power)   // 攻撃するときに計算
    {
        return CalcAttackTarget(out damage, attr, power, false, fourSelContinuousCorrectNum);   // 特殊スキルでない
    }

    /// <summary>
    /// Picks a target when none is set. In a battle with a boss it takes the last UT_BOSS entry.
    /// Otherwise one enemy this hit would kill is taken, and among several, the one that acts
    /// soonest.
    /// </summary>
    protected int AutoEnemySlot(int[] damage)        // ターゲット未指定時に誰にダメージ与えるか決めるとこ
    {
        int targetCandidate = -1;
        List<int> KillDamageList = new List<int>();    // 倒せる敵のIDが入る

        UnitBase enemy = btlDeckInfo.GetActiveUnit();
        bool isBossBattle = false;

        for (int idx = 0; idx < enemyNum; idx++)
        {
            isBossBattle |= enemyStatus[idx].isBoss;

            if (enemyStatus[idx].IsAlive() && enemyStatus[idx].IsKillDamage(damage[idx])) // 生きてて、倒せてたら
            {
                KillDamageList.Add(idx);
            }
        }

        if (isBossBattle) {
            for (int i = 0; i < enemyNum; i++) 
            {
                UnitEnemy choiceEnemy = enemyStatus[i];
                if (choiceEnemy.unitType == UnitBase.UnitType.UT_BOSS) 
                {
                    targetCandidate = i;
                }
            }
        
        }else{
            // 倒せる敵がいなかったら有利属性の中でヒットポイントが小さい敵
            switch (KillDamageList.Count) 
            {
                // No kill is possible, so candidates come from GetAdvancePropEnemyList, and an
                // empty list returns -1 at once instead of taking the 0 fallback below. Lowest-HP
                // ties are kept. If exactly one remains, the list becomes every candidate
                // re-ranked by GetDamageRateEnemyList, and the one that acts soonest wins. For
                // example, HP 500, 300, 300 keeps both 300s, while HP 500 and 300 re-ranks both by
                // damage ratio.
                case 0:
                    List<int> advancedPropEnemy = GetAdvancePropEnemyList(enemy.attribute);
                    if (advancedPropEnemy.Count == 0)
                    {
                        return -1;  //的が見つからなかった
                    }
                    int HitPoint = int.MaxValue;
                    KillDamageList.Clear();
                    for(int i=0; i< advancedPropEnemy.Count; ++i)
                    {
                        int Id = advancedPropEnemy[i];
                        if( enemyStatus[ Id ].hitPoint < HitPoint )
                        {
                            KillDamageList.Clear();
                            HitPoint = enemyStatus[ Id ].hitPoint;
                            KillDamageList.Add( Id );
                        }
                        else if( enemyStatus[ Id ].hitPoint == HitPoint )
                        {
                            KillDamageList.Add( Id );
                        }
                    }
                    if (KillDamageList.Count == 1) {
                        KillDamageList = GetDamageRateEnemyList( advancedPropEnemy );
                    }
                    targetCandidate = GetEaliestTurnEnemySlot( KillDamageList );
                    break;
                case 1:
                    targetCandidate = KillDamageList[0];
                    break;
                default:            // 2体以上可、ターン早いのにあて
                    targetCandidate = GetEaliestTurnEnemySlot( KillDamageList );
                    break;
            } 
        }

        
        if (targetCandidate == -1) 
        {
            Debug.Log("敵が全滅しているのに攻撃しようとしています!(速答連撃ならばセーフ)");
            targetCandidate = 0;
        }

        return targetCandidate;
    }

    /// <summary>
    /// Keeps the candidates where the active unit's estimated damage is the largest share of
    /// current HP, ties included, and an enemy at 0 HP scores 0. For example, 600 damage against
    /// 1000 HP (0.6) beats 900 against 1800 (0.5). If every ratio is 0, every candidate is kept.
    /// </summary>
    protected List<int> GetDamageRateEnemyList( List<int> eneList ) {
        List<int> eneListRet = new List<int>();
        eneListRet.Clear();
        float maxDmgRate = 0.0f;
        UnitBase enemy = btlDeckInfo.GetActiveUnit();

        for(int i=0; i < eneList.Count; i++ )
        {
            int idx = eneList[i];
            float dmgRate = enemyStatus[ idx ].hitPoint > 0 ? enemyStatus[ idx ].GetDamage( enemy.attribute, enemy.power, fourSelContinuousCorrectNum ) / (float)enemyStatus[ idx ].hitPoint : 0.0f;

            if( dmgRate > maxDmgRate )
            {
                eneListRet.Clear();
                maxDmgRate = dmgRate;
                eneListRet.Add( idx );
            }
            else if( dmgRate == maxDmgRate )
            {
                eneListRet.Add( idx );
            }
        }

        return eneListRet;
    }

    /// <summary>
    /// Collects living enemies in widening passes: mode 0 finds those the attribute has advantage
    /// over, mode 1 those of the same attribute, and later passes any living enemy. It stops at the
    /// first pass that finds one. With no enemy alive it logs and returns an empty list.
    /// </summary>
    protected List<int> GetAdvancePropEnemyList(Attribute attr)
    {
        List<int> ret = new List<int>();
        int mode = 0;
        while (ret.Count == 0)
        {
            if (IsEnemyAlive() == false)
            {
                Debug.Log("敵が全滅しているのに攻撃しようとしています!(速答連撃ならばセーフ)");
                break;
            }

            for (int idx = 0; idx < enemyNum; idx++)
            {
                if (enemyStatus[idx].IsAlive() == false)
                {
                    continue;
                }

                if (mode == 0)
                {
                    if (UnitBase.IsAdvanceAttr(attr, enemyStatus[idx].attribute))
                    {
                        ret.Add(idx);
                    }
                }
                else if (mode == 1)
                {
                    if (attr == enemyStatus[idx].attribute)
                    {
                        ret.Add(idx);
                    }
                }
                else 
                {
                    ret.Add(idx);
                }
            }

            mode++;
        }

        return ret;
    }

    /// <summary>
    /// Returns the candidate with the smallest attackTurn, keeping the first on ties. A turn of 100
    /// or more is never picked, and an empty list gives -1.
    /// </summary>
    protected int GetEaliestTurnEnemySlot(List<int> targetCandidate)
    {
        int minTurn = 100;
        int minTurnId = -1;

        // 最もターンが速い敵を探す
        foreach (int idx in targetCandidate)
        {
            if (enemyStatus[idx].attackTurn < minTurn)
            {
                minTurn = enemyStatus[idx].attackTurn;
                minTurnId = idx;
            }
        }

        return minTurnId;
    }

    /// <summary>
    /// Applies the acting enemy's chosen skill. Fever points from taking damage are added except
    /// for the three skill types listed. It then clears the skill index and waits in
    /// BS_PLAYER_SKILL_DAMAGE_EFF_WAIT.
    /// </summary>
    protected void PlayerSkillDamageEff()
    {
        UnitBase unit = btlDeckInfo.GetActiveUnit();
        if (unit.isEnemy == true && unit.IsEnableAction())
        {
            //スキル処理
            enemySkillMgr.ExecEnemySkill((UnitEnemy)unit, enemySkillIndex);

            int enemySkillID    = ((UnitEnemy)unit).GetSkillID( enemySkillIndex );
            OniSkillType type   = DataManager.GetOniSkill( enemySkillID ).EffectType;
            if( type != OniSkillType.OST_TANTAI_KOUGEKI_JOUSHOU
                && type != OniSkillType.OST_ZENTAI_KOUGEKI_JOUSHOU
                && type != OniSkillType.OST_BOUGYO_TAISEI ) {
                deckMgr.AddFeverCounterDamage();
                uiMgr.UpdateFeverGauge();
            }
        }

        enemySkillIndex = -1;
        battleState = BattleState.BS_PLAYER_SKILL_DAMAGE_EFF_WAIT;
    }

    /// <summary>
    /// Normal enemy attack: the deck takes the enemy's power as damage of its attribute, the HP bar
    /// and fever gauge update, and the screen shakes when SetDamage returns true. A non-enemy or
    /// inactive actor goes straight to the wait state.
    /// </summary>
    protected void PlayerDamageEff()
    {
        UnitBase unit = btlDeckInfo.GetActiveUnit();
        if (unit.isEnemy == true && unit.IsEnableAction())
        {
            bool bDead          = deckMgr.SetDamage( unit.attribute, unit.power, false, true );
            uiMgr.PlayerUpdateHpGauge();
            deckMgr.AddFeverCounterDamage();
            uiMgr.UpdateFeverGauge();

            if( bDead ) {
                UIManager.Instance.StartQuakeEffect();
            }
        }

        battleState = BattleState.BS_PLAYER_DAMAGE_EFF_WAIT;
    }

    /// <summary>
    /// Waits for the enemy skill effect or the deck damage effect. If the deck is alive it tries a
    /// counterattack and goes to BS_ENEMY_DAMAGE_WAIT when one runs, else to BS_START. If it is
    /// wiped out, it goes to BS_PLAYER_LOSE after a skill. After a normal attack it goes to
    /// BS_PLAYER_LOSE_WAIT directly, skipping the timer reset in BS_PLAYER_LOSE.
    /// </summary>
    protected void PlayerDamageEffWait(bool isEnemySkill)
    {
        if (isEnemySkill == true)
        {
            if (enemySkillMgr.IsPlayingEffect == true)
            {
                return;
            }
        }
        else if (IsPlayerDamageEffect() == true)
        {
            return;
        }


        bool isAlive = deckMgr.IsPlayerAlive();
        bool isExec = false;
        if (isAlive == true)
        {
            isExec = deckMgr.ExecCounter( btlDeckInfo.GetActiveUnit() );
            isExecCounter = isExec;
        }

        if( isAlive ) {
            battleState = isExec ? BattleState.BS_ENEMY_DAMAGE_WAIT : BattleState.BS_START;
        }
        else {
            battleState = isEnemySkill ? BattleState.BS_PLAYER_LOSE : BattleState.BS_PLAYER_LOSE_WAIT;
        }
    }

    protected bool IsPlayerDamageEffect()
    {
        return deckMgr.IsPlayingDamageEffect;
    }

    /// <summary>
    /// Starts EnemyAttackImpl, which changes the state before its first yield, so the BS_ENEMY_TURN
    /// case starts it once.
    /// </summary>
    protected void EnemyAttackTurn(bool isWaitAtPlayerTurn)
    {
        StartCoroutine( EnemyAttackImpl( isWaitAtPlayerTurn ));
    }

    protected bool IsEnemyEffect()
    {
        return uiMgr.IsPlayEnemyAtkEff();
    }

    /// <summary>
    /// Once the enemy attack animation ends, takes the skill damage path when a valid skill was
    /// chosen, else the normal damage path.
    /// </summary>
    protected void EnemyAttackWait()
    {
        if (IsEnemyEffect() == true)
        {
            return;
        }

        battleState = EnemySkillManager.IsValidSkillIndex(enemySkillIndex) ? BattleState.BS_PLAYER_SKILL_DAMAGE_EFF : BattleState.BS_PLAYER_DAMAGE_EFF;
    }

    /// <summary>
    /// Enemy-turn coroutine. An acting enemy first lowers tension by one. If a player is active and
    /// this is not the turn after a wrong answer, the enemy step is skipped. An enemy that can act
    /// may announce a skill and wait for its name display, then plays its attack effect by slot
    /// index. In other cases, such as a player after a wrong answer or an enemy that cannot act,
    /// there is a 0.75 s pause in BS_WAIT_MINUTES.
    /// </summary>
    protected IEnumerator EnemyAttackImpl(bool isWaitAtPlayerTurn)
    {
        battleState = BattleState.BS_ENEMY_EFFECT_WAIT;
        UnitBase unitBase = btlDeckInfo.GetActiveUnit();
        if (unitBase.isEnemy)
        {
            SubTensionGauge();
        }

        if (!unitBase.isEnemy && isWaitAtPlayerTurn == false)
        {
            battleState = BattleState.BS_PLAYER_DAMAGE_EFF_WAIT;
        }
        else if (unitBase.isEnemy && unitBase.IsEnableAction())
        {
            UnitEnemy enemy = (UnitEnemy)unitBase;

            enemySkillIndex = enemySkillMgr.IsEnableEnemySkill(enemy);

            if (EnemySkillManager.IsValidSkillIndex(enemySkillIndex))
            {
                Debug.Log("敵スキル発動!");
                int skillID = enemy.GetSkillID(enemySkillIndex);
                enemySkillMgr.AnnounceEnemySkill(skillID);
                yield return new WaitForSeconds(0.3f);  // 演出開始待ち

                while (enemySkillMgr.IsDispEnemySkillName)
                {
                    yield return null;
                }
            }

            battleState = BattleState.BS_ENEMY_EFFECT;

            int index = -1;
            for (int i = 0; i < enemyStatus.Length; ++i)
            {
                if (unitBase == enemyStatus[i])
                {
                    index = i;
                    break;
                }
            }

            uiMgr.EnemyAttackEff(index);
        }
        else
        {
            battleState = BattleState.BS_WAIT_MINUTES;
            eneWaitTimer = Time.time;
        }

        yield return null;
    }

    /// <summary>
    /// Prepares the next question turn. A panel just answered gets a new question, and once the
    /// stored answer records reach MaxCorrectRatioNum they are sent first through
    /// BS_SEND_CORRECT_WAIT. With no answered panel, the battle UI is restarted. An active player
    /// who can act moves to panel selection. Otherwise BS_WAIT_MINUTES_PLAYER waits 0.75 s and
    /// BS_START passes the turn on.
    /// </summary>
    protected void SetQuestion()
    {
        bool isAnswerAll = false;
        if (IsValidQuizSlot(selectKindNo))
        {
            SetupQuizData(selectKindNo);
            isAnswerAll = (quiz4SelCorrectRatio.Count + quiz2SelCorrectRatio.Count) >= MaxCorrectRatioNum;
            // These locals hide the fields of the same names. The label effect shows only when no
            // tutorial arrow is on screen.
            TutorialArrow tutorialArrow = base.gameObject.GetComponent<TutorialArrow>();
            bool isDispTutorialArrow = (tutorialArrow == null || tutorialArrow.IsDispArrow == false);

            uiMgr.SetupKindButtonLabel(selectKindNo, quizData[selectKindNo], true, isDispTutorialArrow);
        }
        else
        {
            uiMgr.StartBattle(false, this, true);
        }
        selectKindNo = -1;

        UnitBase unitBase = btlDeckInfo.GetActiveUnit();
        if (unitBase.isEnemy == false && deckMgr.IsEnableAction(unitBase) == true && unitBase.IsEnableAction())
        {
            uiMgr.UpdatePlayerStatus();

            battleState = isAnswerAll ? BattleState.BS_SEND_CORRECT_WAIT : BattleState.BS_SELECT_KIND;
        }
        else
        {
            battleState = BattleState.BS_WAIT_MINUTES_PLAYER;
            eneWaitTimer = Time.time;
        }
    }

    protected void SetupEnemy()
    {
        SetupEnemy(battleNo);
    }

    /// <summary>
    /// Builds the enemies for wave btlIndex. A boss list creates one UnitBoss at slot 0 with its
    /// parts after it. If the part count differs from the data, the parts are destroyed and fetched
    /// again from the boss. A normal list creates one UnitEnemy per valid id among MAX_ENEMY_NUM
    /// entries, packed into consecutive slots so enemyIndex matches the array position. DeleteEnemy
    /// has to run first; an existing array is only logged.
    /// </summary>
    protected virtual void SetupEnemy(int btlIndex)
    {
        EnemyList enemyList = questData.GetEnemyList(btlIndex);
        if (enemyList.isBoss)
        {
            isBigBossBattle = true;

            GameObject bodyObject = new GameObject("EnemyBoss");
            UnitBoss unitBoss = bodyObject.AddComponent<UnitBoss>();
            unitBoss.InitializeParam(enemyList.enemy[0].id, enemyList.enemy[0].lvl);

            // Body plus parts, so a boss with three parts gives four entries.
            int partsNum = unitBoss.dataPartsNum;
            enemyNum = partsNum + 1;

            if (enemyStatus != null)
            {
                Debug.LogError("Enemy script still alive !");
            }

            enemyStatus = new UnitEnemy[enemyNum];
            enemyObject[0] = bodyObject;
            enemyStatus[0] = unitBoss;
            enemyStatus[0].SetEnemyIndex( 0 );
            unitBoss.SetBossParts(enemyObject);

            List<UnitBossParts> parts = unitBoss.GetBossParts();
            if (parts.Count != (enemyStatus.Length - 1))
            {
                Debug.LogError("データでの部位数と一致しません. body data::" + (enemyNum - 1) + ", parts data::" + parts.Count);
                enemyNum = parts.Count + 1;
                foreach( UnitBossParts obj in parts ) {
                    Destroy( obj.gameObject );
                }

                enemyStatus    = new UnitEnemy[enemyNum];
                enemyStatus[0] = unitBoss;
                enemyStatus[0].SetEnemyIndex( 0 );
                unitBoss.SetBossParts(enemyObject);
                parts = unitBoss.GetBossParts();
            }

            for (int i = 1, j = 0; i < enemyStatus.Length; i++, j++)
            {
                enemyStatus[i] = parts[j];
            }
        }
        else
        {
            isBigBossBattle = false;

            // enemyNum comes from the quest data and has to equal the number of valid ids, since
            // ii fills the array up to that count.
            enemyNum = questData.GetEnemyNum(btlIndex);
            if (enemyStatus != null)
            {
                Debug.LogError("Enemy script still alive !");
            }

            enemyStatus = new UnitEnemy[enemyNum];
            int ii = 0;
            for (int i = 0; i < MAX_ENEMY_NUM; i++)
            {
                if( !UnitBase.IsValidIdentify( enemyList.enemy[i].id ) ) {
                    continue;
                }

                enemyObject[ii] = new GameObject("EnemyScript" + i);
                enemyStatus[ii] = enemyObject[ii].AddComponent<UnitEnemy>();
                enemyStatus[ii].InitializeParam(enemyList.enemy[i].id, enemyList.enemy[i].lvl,enemyList.isMitama);
                enemyStatus[ii].SetEnemyIndex( ii );
                ii++;
            }
        }

        enemySkillMgr.InitBattleSkill(enemyStatus, questData.GetOniType(btlIndex));
        uiMgr.SetupEnemy(enemyStatus);
        skillMgr.SetUnitEnemy(enemyStatus);
    }

    protected IEnumerator StartQuickRespondAttackImpl()
    {
        yield return null;
    }

    /// <summary>
    /// Builds the turn order for the current enemies and starts the encounter effect, leaving the
    /// battle in BS_ENCOUNTER_WAIT.
    /// </summary>
    protected void InitActiveTurn()
    {
        btlDeckInfo.InitActiveTurn(enemyStatus);
        SetPhaseStart();
    }

    /// <summary>
    /// Panel tap handler, accepted only in BS_SELECT_KIND_2. It counts the attempt, bumps the
    /// question number, records the chosen quiz, clears the quick-response flag, hides the lock-on
    /// marker and enemy UI, saves a snapshot and opens the answer panel. BS_SELECT_ANSWER_IN waits
    /// for that panel before starting the timer.
    /// </summary>
    protected void PushKindButton(int slot)
    {
        if (battleState == BattleState.BS_SELECT_KIND_2)
        {
            AddQuiz4SelAnswerNum();
            isExecCounter = false;
            questionNumber = Mathf.Min(questionNumber + 1, MaxQuestionNumber);
            uiMgr.UpdateQuestionNumber(questionNumber);
            quizDataMgr.SetSelectQuizID(quizData[slot]);
            uiMgr.SetButtonDeactive(false);
            IsQuickRespond = false;

            selectKindNo = slot;
            battleState = BattleState.BS_SELECT_ANSWER_IN;

            deckMgr.getLockonMarker().SetVisible(false, false);
            foreach( UnitEnemy enemy in UnitEnemys ) {
                EnemyStillManager enemyStill = enemy.GetComponent<EnemyStillManager>();
                if( enemyStill != null ) {
                    enemyStill.SetVisibleUIParts(false);
                }
            }

            SaveSuspendData();

            uiMgr.SwitchPanel(true);
            uiMgr.SetupAnswerButton(quizData[slot]);
        }
    }

    /// <summary>
    /// Answer tap handler, accepted only in BS_SELECT_ANSWER, and each answer is recorded for the
    /// server. A correct one adds to the sub-quest count, gauge points (which also set
    /// IsQuickRespond) and the streak, then waits for the effect before BS_EFFECT starts the
    /// attack. A wrong one lowers tension, resets the streak and continuous action, and leads to
    /// the enemy turn. The streak is copied to the deck manager in both cases.
    /// </summary>
    protected void PushAnswerButton(int btnID)
    {
        if (battleState == BattleState.BS_SELECT_ANSWER)
        {
            bool isCorrect = quizData[selectKindNo].candidate[btnID].isAnswer;


            S_QUIZ_DATA tempRatio = new S_QUIZ_DATA();
            tempRatio.SetData( quizData[selectKindNo].quizKind, quizData[selectKindNo].quizDataID, isCorrect);
            quiz4SelCorrectRatio.Add(tempRatio);

            if (isCorrect)
            {
                // 正解
                AddQuiz4SelCorrectNum();
                QuizDifficulty diff = ( QuizDiffBySkill == QuizDifficulty.INVALID_QUIZ_DIFFICULTY ) ? quizData[selectKindNo].quizDifficult : QuizDiffBySkill;
                AddSkillPoint(diff);
                fourSelContinuousCorrectNum++;
                maxFourSelContinuousCorrectNum = Mathf.Max(fourSelContinuousCorrectNum, maxFourSelContinuousCorrectNum);

                battleState = BattleState.BS_PLAYER_CORRECT_WAIT;

                uiMgr.DispCorrectEff();
            }
            else
            {
                // 不正解
                SubTensionGauge();
                fourSelContinuousCorrectNum = 0;
                battleState = BattleState.BS_PLAYER_DISCORRECT_WAIT;

                uiMgr.DispDiscorrectEff();

                // 不正解なら連続攻撃リセット
                deckMgr.RemoveContinuousActionStatus();
            }
            deckMgr.FourSelContinuousCorrectNum = fourSelContinuousCorrectNum;

            uiMgr.SwitchPanel(false);
        }
    }

    /// <summary>
    /// Opens the menu from panel selection and stores BS_SELECT_KIND_2 for the menu's CLOSE result
    /// to restore.
    /// </summary>
    protected void PushMenuButton()
    {
        if (battleState == BattleState.BS_SELECT_KIND_2)           
        {
            if( battleState != BattleState.BS_MENU ) {
                preBattleState = battleState;
            }
            battleState = BattleState.BS_MENU;

            if( tenkoMgr != null ) {
                tenkoMgr.SetHide( true );
            }

            btlMenu.SetLabel( questData.QuestName, battleNo, battleCount );
            uiMgr.EnemyDeactive( false );
        }
    }



    /// <summary>
    /// Circle/cross tap handler during fever, and each answer is recorded. A correct one raises the
    /// streak; reaching MaxOXQuestionNum ends fever with the excellent effect and its passive
    /// skills, otherwise the next question follows after the interval. A wrong one raises the miss
    /// count, and reaching MaxOXDiscorrectNum goes straight to the fever attack. For example, with
    /// limits 10 and 3, a third miss ends fever whatever the streak.
    /// </summary>
    protected void PushOXButton(bool isCircle)
    {
        if( battleState == BattleState.BS_FEVER_MODE)
        {
            bool isAnswer = (oxQuizData.isAnswerCircle == isCircle);
            S_QUIZ_DATA tempRatio = new S_QUIZ_DATA();
            tempRatio.SetData( oxQuizData.quizKind, oxQuizData.quizDataID, isAnswer);
            quiz2SelCorrectRatio.Add(tempRatio);

            oxQuestionNum++;

            if (isAnswer)
            {
                // 正解
                int posx = UIManager.Instance.ImageWidth / 2;
                int posy = UIManager.Instance.ImageHeight / 2;

                EffectRequestParam param = new EffectRequestParam(
                    EffectID.EFF_FEVER_CORRECT,
                    posx, posy, 0,
                    EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effMgr.RequestEffect(param);

                SoundManager.Instance.PlaySE(E_SE.BTL_RANBU_MARU, 0.5f);

                oxContinuousCorrectNum++;
                deckMgr.OxCorrect(oxContinuousCorrectNum);
                uiMgr.DispOXCorrectEff(isCircle ? 1 : 0);

                if (oxContinuousCorrectNum >= MaxOXQuestionNum)
                {
                    battleState = BattleState.BS_FEVER_WAIT_OX_EXCELLENT_EFFCT;
                    passiveSkillMgr.ExecDeckPassiveSkill(PSTiming.BTL_ON_MUSUHI_EXCELLENT);
                }
                else {
                    battleState = BattleState.BS_FEVER_WAIT_OX_EFFCT; 
                    oxAnswerIntervalCounter = OX_ANSWER_INTERVAL_FRAME;    // 次への推移までに1フレームYes/Noラベルを表示する
                }
            }
            else
            {
                // 不正解
                SoundManager.Instance.PlaySE(E_SE.BTL_UI_BATSU, 0.5f);

                oxDiscorrectNum++;
                uiMgr.DispOXDiscorrectEff(isCircle ? 1 : 0);

                if (oxDiscorrectNum >= MaxOXDiscorrectNum)
                {
                    battleState = BattleState.BS_FEVER_ATTACK;
                }
                else
                {
                    uiMgr.UpdateFeverBatsuNum(oxDiscorrectNum);

                    battleState = BattleState.BS_FEVER_WAIT_OX_EFFCT;
                    oxAnswerIntervalCounter = OX_ANSWER_INTERVAL_FRAME;    // 次への推移までに1フレームYes/Noラベルを表示する
                }
            }
        }
    }

    /// <summary>
    /// Fever request from panel selection. It moves to BS_FEVER_MODE_YESNO, then either opens a
    /// confirm dialog with Yes disabled when fever cannot fire (when the option is on or the fever
    /// tutorial runs), or confirms directly with the shootable result, with an error sound when
    /// fever cannot fire.
    /// </summary>
    protected void PushFeverButton()
    {
        Debug.Log("Push Fever Button");
        if (battleState == BattleState.BS_SELECT_KIND_2)
        {
            // チュートリアル 攻撃前のミスで矢印 解除
            if (tutorialArrow != null)
            {
                tutorialArrow.SetEnable(false);
            }

            battleState = BattleState.BS_FEVER_MODE_YESNO;
            string title = SysMsgManager.GetMsg(E_SYS_MSG.BTL_FEVER_NAME);
            string expr = SysMsgManager.GetMsg(E_SYS_MSG.BTL_FEVER_EXPLANATION);
            bool isShootable = deckMgr.IsShootableFever();
            if (VConfigData.IsOptionEnableSkillConfirm() || isTutorialFever)
            {
                SoundManager.Instance.PlaySE(E_SE.CMN_SWITCH, 0.5f);
                CreateBattleConfirmDlg(title, expr, new BattleConfirmDialog.YesNoDialogCallbackFunc(PushFeverModeConfirm), !isShootable);
            }
            else
            {
                if (!isShootable) {
                    SoundManager.Instance.PlaySE( E_SE.CMN_ERROR, 0.5f );
                }
                PushFeverModeConfirm(isShootable);
            }
        }
    }

    

    /// <summary>
    /// Yes resets the frame flags, the fever counter and the miss display, loads an easy first
    /// circle/cross question, zeros the fever counters, switches music, disables panels, hides
    /// target UI, calls LookTargetEnemy with -1 and saves; BS_ENTER_FEVER_MODE then waits for the
    /// entry animation. No returns to panel selection and brings back a guiding tutorial arrow.
    /// </summary>
    protected void PushFeverModeConfirm(bool isYes)
    {
        if (isYes)
        {
            for (int i = 0; i < isFeverFrameEffectRequest.Length; i++)
            {
                isFeverFrameEffectRequest[i] = false;
            }

            battleState = BattleState.BS_ENTER_FEVER_MODE;
            deckMgr.ResetFeverCounter();
            uiMgr.UpdateFeverGauge();
            uiMgr.UpdateFeverBatsuNum(0);

            quizDataMgr.Set2SelQuizData(oxQuizData, QuizDifficulty.QD_START ); // OXクイズレベルを指定
            uiMgr.EnterFeverMode(oxQuizData);

            oxContinuousCorrectNum = 0;
            oxDiscorrectNum = 0;
            oxQuestionNum = 0;

            SoundManager.Instance.PlayBGM(E_BGM.FEVER);

            // チュートリアル 攻撃前のミスで矢印 解除
            if (isDispTutorialArrow == true)
            {
                uiMgr.StartBattle(false, this, true);
            }
            isDispTutorialArrow = false;
            isTutorialFever = false;

            uiMgr.SetKindButtonEnable(false);

            deckMgr.getLockonMarker().SetVisible(false, false);
            foreach( UnitEnemy enemy in UnitEnemys ) {
                EnemyStillManager enemyStill = enemy.GetComponent<EnemyStillManager>();
                if( enemyStill != null ) {
                    enemyStill.SetVisibleUIParts(false);
                }
            }

            CameraBattle cam = (CameraBattle)CameraManager.Instance.CameraScript;
            cam.LookTargetEnemy(-1, Vector3.one);

            SaveSuspendData();
        }
        else
        {
            battleState = BattleState.BS_SELECT_KIND;

            uiMgr.UpdateFeverGauge();

            if (isDispTutorialArrow == true && tutorialArrow != null)
            {
                tutorialArrow.SetEnable(true);
            }
        }
    }
    
    /// <summary>
    /// Shows the active unit animation while the skill button is held during panel selection. The
    /// release handler below hides it in any state.
    /// </summary>
    protected void LongTapSPSkillButton() {
        if( activeUnitInfo
            && battleState == BattleState.BS_SELECT_KIND_2 ) {
            activeUnitInfo.SetVisibleAnimation(true);
        }
    }

    protected void ReleaseLongTapSPSkillButton() {
        if( activeUnitInfo ) {
            activeUnitInfo.SetVisibleAnimation(false);
        }
    }

    /// <summary>
    /// Reads the state through DeckManager.Instance.BtlCtrl, resets the chosen skill unit in
    /// btlDeckInfo, then runs the normal skill flow, which asks btlDeckInfo for GetSPSkillUnit.
    /// </summary>
    protected void PushActiveUnitSPSkillButton() {
        if( DeckManager.Instance.BtlCtrl.GetBattleState() == BattleState.BS_SELECT_KIND_2 ) {
            btlDeckInfo.ResetSPSkillUnit();
            PushSPSkillButton();
        }
    }

    /// <summary>
    /// Special skill request from panel selection. For a player unit it builds a title from the
    /// skill name and cost and checks the gauge, action state and skill seal. It then either opens
    /// a confirm dialog with Yes disabled when unusable, or confirms directly, as PushFeverButton
    /// does.
    /// </summary>
    protected void PushSPSkillButton()
    {
        Debug.Log("Push SP Skill Button");
        if (battleState == BattleState.BS_SELECT_KIND_2)
        {
            // チュートリアル 攻撃前のミスで矢印 解除
            if (tutorialArrow != null)
            {
                tutorialArrow.SetEnable(false);
            }

            // チュートリアル タマフリとみたま情報透過
            SetVisibleTamafuriTutorialArrow(false);

            UnitBase unit = btlDeckInfo.GetSPSkillUnit();
            if (unit.unitType == UnitBase.UnitType.UT_PLAYER)
            {
                battleState = BattleState.BS_SPSKILL_YESNO;
                UnitPlayer player = (UnitPlayer)unit;
                
                string playerName = DataManager.GetArraySkill().GetName(player.specialSkillID);
                int needSkillPoint = player.needSkillPoint;
                string title = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.BTL_TAMAFURI_NAME), playerName, needSkillPoint);

                FArraySkillData skillData   = DataManager.GetArraySkill();
                string explanation          = skillData.GetExplanation( player.specialSkillID ) + "\n";

                bool isEnable = IsEnableSpecialSkill(unit);                
                if(deckMgr.IsSealSkill())isEnable = false;
                if (VConfigData.IsOptionEnableSkillConfirm() || isTutorialSPSkill)
                {
                    SoundManager.Instance.PlaySE(E_SE.CMN_SWITCH, 0.5f);
                    CreateBattleConfirmDlg(title, explanation, new BattleConfirmDialog.YesNoDialogCallbackFunc(PushSpSkillConfirm), !isEnable);
                }
                else
                {
                    if (!isEnable) {
                        SoundManager.Instance.PlaySE( E_SE.CMN_ERROR, 0.5f );
                    }
                    PushSpSkillConfirm(isEnable);
                }
            }
        }
    }

    /// <summary>
    /// True for a player whose skill the manager reports as ENABLE for the current displayed gauge
    /// points, and who can act. Enemies give false.
    /// </summary>
    protected bool IsEnableSpecialSkill(UnitBase unitBase)
    {
        bool isEnable = false;
        if (unitBase.unitType == UnitBase.UnitType.UT_PLAYER)
        {
            UnitPlayer player = (UnitPlayer)unitBase;
            int skillPoint = specialSkillPoint / AddPointSpecialSkill;
            int targetNumber = 0;
            var ret = skillMgr.IsEnableSpecialSkill(player, skillPoint, ref targetNumber);

            switch (ret)
            {
            case SpecialSkillManager.CheckRetCode.ENABLE:
                isEnable = true;
                break;
            default:
                break;
            }
            isEnable = isEnable && player.IsEnableAction();
        }

        return (isEnable);
    }

    /// <summary>
    /// Opens the dialog only when creation succeeds, and returns that result.
    /// </summary>
    protected bool CreateBattleConfirmDlg(string title, string label, BattleConfirmDialog.YesNoDialogCallbackFunc func, bool isDisableYes = false) {
        bool retF = btlConfirmDlg.OnCreate(title, label, func, isDisableYes);

        if( retF ) {
            btlConfirmDlg.OnOpen(MenuBase.ANIME.START);
        }

        return retF;
    }


    /// <summary>
    /// Yes triggers on-skill passive skills and spends the cost in internal units unless a passive
    /// waives it, stopping at 0; for example cost 3 with unit 10 takes 30 from 45, leaving 15. It
    /// adds any fever points tied to the skill, disables panels and plays the skill effect, which
    /// BS_SPSKILL_EFFECT waits for. No returns to panel selection and brings back guiding tutorial
    /// arrows. Both paths reset the turn icons.
    /// </summary>
    protected void PushSpSkillConfirm(bool isYes)
    {
        if (isYes)
        {
            passiveSkillMgr.ExecDeckPassiveSkill(PSTiming.BTL_ON_SKILL);

            UnitBase unit = btlDeckInfo.GetSPSkillUnit();
            battleState = BattleState.BS_SPSKILL_EFFECT;
            UnitPlayer player = (UnitPlayer)unit;
            if (passiveSkillMgr.IsBonusTamafuriPoint(player) == false)
            {
                specialSkillPoint = Mathf.Max(0, specialSkillPoint - (player.needSkillPoint * AddPointSpecialSkill));
            }
            if (player.addMusuhiPtOnTamafuri > 0) {
                DeckManager.Instance.AddFeverCounter( player.addMusuhiPtOnTamafuri );
                uiMgr.UpdateFeverGauge();
            }
            
            uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
            uiMgr.SetKindButtonEnable(false);
            uiMgr.PlaySpSkillEffect(player);

            isDispTutorialArrow = false;
            isTutorialSPSkill = false;
            
            SoundManager.Instance.PlayMitamaVoice( player.identify );

            DestroyTamafuriTutorialArrow();
        }
        else
        {
            battleState = BattleState.BS_SELECT_KIND;
            CheckEnableSpSkill();

            if (isDispTutorialArrow == true && tutorialArrow != null)
            {
                tutorialArrow.SetEnable(true);
                SetVisibleTamafuriTutorialArrow(true);
                uiMgr.EndBattle();
                btlDeckInfo.ActivateSpSkillBtn(true, MaxSpecialSkillPoint);
            }
        }
        btlDeckInfo.ResetUnitTurnIcon();
    }

    /// <summary>
    /// Awards gauge points for a correct answer by difficulty, plus AddBonusPointSpecialSkill when
    /// the answer came within AnswerBonusTime, which also sets IsQuickRespond; the total is capped
    /// at MaxSpecialSkillPoint. For example, 10 points, bonus 5, answered in 3 s with a 5 s window
    /// adds 15. Unknown difficulties add only the bonus. The answer time also goes into the
    /// sub-quest total.
    /// </summary>
    protected void AddSkillPoint(QuizDifficulty eDiff)
    {
        DateTime endTime = DateTime.Now;
        TimeSpan diffTime = endTime - startAnswerSelectTime;
        int addPoint = 0;

        switch (eDiff)
        {
            case QuizDifficulty.QD_START:
            addPoint = DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_FOUR_EASY_GET_SPECIAL);
                break;
            case QuizDifficulty.QD_MEDIUM:
                addPoint = DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_FOUR_NORMAL_GET_SPECIAL);
                break;
            case QuizDifficulty.QD_HIGH:
                addPoint = DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_FOUR_HARD_GET_SPECIAL);
                break;
        }


        int pt = (diffTime <= AnswerBonusTime)  ? (addPoint + AddBonusPointSpecialSkill) : addPoint;
        IsQuickRespond = (diffTime <= AnswerBonusTime);
        specialSkillPoint = Mathf.Min(specialSkillPoint + pt, MaxSpecialSkillPoint);
        Debug.Log("Quiz Diff:" + eDiff + "\nAdd Special Point:" + addPoint + "\nNow Special Point;" + specialSkillPoint);
        AddQuiz4SelSupendTime( diffTime );
        uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
    }

    /// <summary>
    /// Destroys the first enemyNum enemies and clears the arrays so SetupEnemy can build the next
    /// wave.
    /// </summary>
    protected void DeleteEnemy()
    {
        Debug.Log("Call DeleteEnemy ");
        if (enemyStatus != null)
        {
            Debug.Log("enemyStatus != null");
            for (int i = 0; i < enemyNum; i++)
            {
                enemyStatus[i].DestroyObject();
                enemyStatus[i] = null;
                enemyObject[i] = null;
            }
        }

        enemyStatus = null;
    }

    /// <summary>
    /// Ends a wave by removing the enemies and resetting the turn display.
    /// </summary>
    protected void FinishBattle()
    {
        DeleteEnemy();
        uiMgr.ResetActiveTurn();
    }

    /// <summary>
    /// Starts a wave once enemies exist: resets the question count, builds the turn order (which
    /// starts the encounter effect) and the unit info panel, then starts the battle UI.
    /// </summary>
    protected void SetupBattle()
    {
        if (tenkoMgr != null)
        {
            tenkoMgr.SetHide(true);
        }

        questionNumber = 0;
        InitActiveTurn();
        CreateActiveUnitInfo();
        uiMgr.StartBattle(true, this, false);
    }

    /// <summary>
    /// Collects player units in turn order into an array sized for the whole turn list, so trailing
    /// slots stay null when enemies are in the list too.
    /// </summary>
    protected void CreateActiveUnitInfo() {
        var plyrs = new UnitPlayer[btlDeckInfo.ActiveUnitTurn.Count];
        var idx   = 0;

        for (int i = 0; i < btlDeckInfo.ActiveUnitTurn.Count; i++) {
            if( !btlDeckInfo.ActiveUnitTurn[ i ].unit.isEnemy ) {
                plyrs[ idx++ ] = (UnitPlayer)btlDeckInfo.ActiveUnitTurn[ i ].unit;
            }
        }

        activeUnitInfo.Create( uiMgr.MitamaFaceAtlas, plyrs );

        UpdateActiveUnitInfo();
    }

    /// <summary>
    /// Same collection as CreateActiveUnitInfo. It also marks each turn entry, enemies included,
    /// with whether its special skill can fire.
    /// </summary>
    protected void UpdateActiveUnitInfo() {
        var plyrs = new UnitPlayer[btlDeckInfo.ActiveUnitTurn.Count];
        var idx   = 0;

        for( int i = 0; i < btlDeckInfo.ActiveUnitTurn.Count; i++ ) {
            if( !btlDeckInfo.ActiveUnitTurn[ i ].unit.isEnemy ) {
                plyrs[ idx++ ] = (UnitPlayer)btlDeckInfo.ActiveUnitTurn[ i ].unit;
            }

            bool isEnableSkill = IsEnableSpecialSkill( btlDeckInfo.ActiveUnitTurn[ i ].unit );
            btlDeckInfo.UpdateSpecialSkillEnable( i, isEnableSkill );
        }

        activeUnitInfo.UpdateMitamaTurn( plyrs );
    }

    /// <summary>
    /// Finalizes the deck's battle state and the UI parts when this component is destroyed.
    /// FinalizeBattleScene does the same and also removes looping effects, so both can run around a
    /// scene change.
    /// </summary>
    private void OnDestroy() {
        deckMgr.FinalizeBattle();
        FinalizeBattleSceneUI();
    }

    /// <summary>
    /// Each part is finalized only if it was created.
    /// </summary>
    protected void FinalizeBattleSceneUI() {
        if (tenkoMgr != null)
        {
            tenkoMgr.OnFinalize();
        }
        if( btlDeckInfo != null ) {
            btlDeckInfo.OnFinalize();
        }
        if( uiMgr != null ) {
            uiMgr.BtlUIFinalize();
        }
        if( btlMenu != null ) {
            btlMenu.OnFinalize();
        }
        if( bosEncntEff != null ) {
            bosEncntEff.OnFinalize();
        }
    }

    protected void FinalizeBattleScene() {
        // Walks back to front so RemoveAt does not shift entries that are still to be visited.
        for (int i = loopEffectHandle.Count - 1; i >= 0; --i) {
            int handle = loopEffectHandle[i];
            effMgr.RemoveEffectObject(handle);
            loopEffectHandle.RemoveAt(i);
        }

        deckMgr.FinalizeBattle();

        FinalizeBattleSceneUI();
    }

    /// <summary>
    /// Ends the current actor's turn, and a pending in-battle tutorial takes over first. Otherwise
    /// the deck's phase advances and a wiped-out deck loses. When the actor was an enemy, enemy
    /// skill points are added, and with updateTurn the turn order moves on. Broken boss parts may
    /// then revive, and BossPartsReviveWait continues once their animations end.
    /// </summary>
    public void ShiftTurn(bool updateTurn=true)
    {
        if(CheckInBattleEvent())
        {
            return;
        }

        UnitBase unitBase = btlDeckInfo.GetActiveUnit();
        deckMgr.NextPhase( unitBase );
        uiMgr.PlayerUpdateHpGauge();

        bool bAlive = deckMgr.IsPlayerAlive();

        if( !bAlive ) {
            battleState = BattleState.BS_PLAYER_LOSE;
        }
        else {
            if (unitBase.isEnemy) {
                enemySkillMgr.AddEnemySkillPoint();
            }
            if (updateTurn) {
                //順番変えると破綻する
                btlDeckInfo.ShiftTurn();
                UpdateActiveUnitInfo();
            }
            UpdateBreakParts();

            battleState = BattleState.BS_WAIT_PARTS_REVIVE;
            StartCoroutine( BossPartsReviveWait() );
        }
    }

    //ボス系部位復活ウェイト後の処理
    protected IEnumerator BossPartsReviveWait() {
        // Waits for each reviving part's animation in turn, then refreshes HP, the break flag and
        // the phase, and clears skill-forced panel factors if a panel is still selected.
        for( int i = 0; i < enemyStatus.Length; ++i ) {
            if( enemyStatus[ i ] != null
                && enemyStatus[ i ].unitType == UnitBase.UnitType.UT_BOSS_P ) {
                UnitBossParts ubp   = (UnitBossParts)enemyStatus[ i ];
                while( ubp != null
                    && ubp.IsPartsReviveEffectAnime() ) {
                    yield return null;
                }
            }
        }

        uiMgr.UpdateHpGauge(enemyStatus);
        SetAllBreakPartsFlag();
        SetPhase();

        CheckEnableSpSkill();

        if( IsValidQuizSlot( selectKindNo ) ) {
            ReestQuizSkillFactor();
        }

        yield return null;
    }

    /// <summary>
    /// Advances each boss part's break countdown. A part whose UpdateBreakTurn reports revival is
    /// returned to the turn order, and its UI parts are shown again.
    /// </summary>
    protected void UpdateBreakParts()
    {
        if (enemyStatus == null)
        {
            return;
        }

        for (int i = 0; i < enemyStatus.Length; i++)
        {
            if (enemyStatus[i] != null && enemyStatus[i].unitType == UnitBase.UnitType.UT_BOSS_P)
            {
                UnitBossParts target = (UnitBossParts)enemyStatus[i];

                //復活したら行う
                if (target.UpdateBreakTurn() == true)
                {
                    btlDeckInfo.ReviveBossParts(target);

                    EnemyStillManager enemyStill = enemyStatus[i].GetComponent<EnemyStillManager>();
                    if( enemyStill != null ) {
                        enemyStill.SetVisibleUIParts( true );
                    }
                }
            }
        }
    }

    /// <summary>
    /// On a player turn, marks which living enemies the unit could kill with its minimum damage at
    /// the easy-difficulty factor, and passes the flags to the UI. For example, power 1000 with an
    /// easy factor of 0.8 tests 800.
    /// </summary>
    protected void UpdateDefeatCriterion()
    {
        UnitBase unit = btlDeckInfo.GetActiveUnit();

        if (unit.unitType == UnitBase.UnitType.UT_PLAYER)
        {
            bool[] killFlags = new bool[enemyStatus.Length];
            for (int i = 0; i < enemyStatus.Length; i++)
            {
                //初期化
                killFlags[i] = false;

                //生きている場合
                if (enemyStatus[i].IsAlive())
                {
                    AdjustParam adjustParameter = DataManager.Instance.adjust_param;
                    float factor = adjustParameter.GetValue(E_PARAM.BTL_FOUR_ATTACK_EASY) / 100.0f;
                    int power = (int)(unit.power * factor);
                    int damageMin = enemyStatus[i].GetDamageMin(unit.attribute, power, fourSelContinuousCorrectNum);
                    killFlags[i] = enemyStatus[i].IsKillDamage(damageMin);

                }
            }
            uiMgr.UpdateDefeatCriterion(killFlags);
        }
    }

    /// <summary>
    /// Picks a question or the enemy turn from the turn order, except while a special skill effect
    /// runs, then refreshes action turns and their display.
    /// </summary>
    protected void SetPhase()
    {

        if (battleState != BattleState.BS_PLAYER_SKILL_EFFECT)  //タマフリ時は行われない
        {
            battleState = (btlDeckInfo.IsPlayerTurn() ? BattleState.BS_SET_QUESTION : BattleState.BS_ENEMY_TURN);
        }

        UpdateActionTurn();
        btlDeckInfo.UpdateUIActiveTurn( 0.3f );
    }

    protected void UpdateActionTurn() {
        btlDeckInfo.UpdateActionTurn();
        uiMgr.UpdateEnemyAttackTurn();
    }

    /// <summary>
    /// Start-of-wave version: refreshes action turns and plays the encounter effect instead of
    /// choosing a phase.
    /// </summary>
    protected void SetPhaseStart()
    {

        UpdateActionTurn();

        btlDeckInfo.StartEncounterEffect();
        battleState = BattleState.BS_ENCOUNTER_WAIT;
    }

    /// <summary>
    /// After the encounter and events, a player acting first gets a question, while an enemy acting
    /// first announces its first attack.
    /// </summary>
    protected void StartBattle()
    {
        CheckEnableSpSkill();
        battleState = btlDeckInfo.IsPlayerTurn() ? BattleState.BS_SET_QUESTION : BattleState.BS_ENEMY_FIRST_ATTACK;
    }

    /// <summary>
    /// Refreshes the kill flags and enables the skill button when the active player's gauge covers
    /// the skill cost in internal units; for example, cost 3 with unit 10 needs 30. On an enemy
    /// turn the button is disabled and the cost passed is 0.
    /// </summary>
    protected void CheckEnableSpSkill() {
        UpdateDefeatCriterion();
        UnitBase player = btlDeckInfo.GetActiveUnit();
        bool isEnableSkill = false;
        int needPoint = 0;
        if (player.unitType == UnitBase.UnitType.UT_PLAYER)
        {
            needPoint = ((UnitPlayer)player).needSkillPoint;
            if( specialSkillPoint >= ((UnitPlayer)player).needSkillPoint * AddPointSpecialSkill ) {
                isEnableSkill = true;
            }
        }
        uiMgr.ActivateSpSkillBtn(isEnableSkill, needPoint);
        uiMgr.UpdatePlayerStatus();
        UpdateActiveUnitInfo();
    }

    /// <summary>
    /// Computes damage against each enemy, then picks the deck's target if valid and alive, else
    /// AutoEnemySlot; failing that, the first entry not marked dead, or -1 with 0 damage. Normal
    /// attacks scale power by difficulty and, on enforced panels, the skill factor, with factor
    /// passed as the streak. Special attacks pass factor to GetDamageSP unscaled. For example,
    /// power 1000, difficulty 1.2 and skill 1.5 give 1800 before enemy modifiers.
    /// </summary>
    public int CalcAttackTarget(out int damage, Attribute attr, int power, bool isSpecial, int factor)
    {
        int targetSlot = deckMgr.targetSlot;
        int[] allDamage = new int[enemyNum];

        float difficultFactor   = 1.0f;
        float skillFactor       = 1.0f;
        if(!isSpecial && IsValidQuizSlot(selectKindNo)) {
            if( quizData[ selectKindNo ].IsEnforcedSkill ) {
                skillFactor       = quizData[selectKindNo].SkillFactor;
            }

            difficultFactor   = GetDifficultyFactor();
        }
        Debug.Log(isSpecial ? String.Format("スキル攻撃  スキル補正::{0:f2} 攻撃力::{1:f2}", factor, power)
            : String.Format("通常攻撃  クイズスキル補正::{0:f2}, 難易度補正::{1:f2}, テンション補正::{2:f2}, 攻撃力::{3:f2}", skillFactor, difficultFactor, 1.0f, power));

        for (int i = 0; i < enemyNum; i++)
        {
            allDamage[i] = isSpecial ? enemyStatus[i].GetDamageSP(attr, power, factor, isSpecial) : enemyStatus[i].GetDamage(attr, (int) (power*difficultFactor*skillFactor), factor);
        }

        // The || short-circuits, so enemyStatus[targetSlot] is read only when the deck reports its
        // slot valid.
        if (!deckMgr.IsValidTargetSlot() || !enemyStatus[targetSlot].IsAlive())
        {
            targetSlot = AutoEnemySlot(allDamage);
        }
        if (IsValidEnemyTargetSlot(targetSlot))
        {
            damage = allDamage[targetSlot];
        }
        else   // 攻撃排除
        {
            targetSlot = -1;
            int idx = 0;
            damage = 0;
            foreach(var enemy in enemyStatus) {
                if( !enemy.isDead ) {
                    damage = allDamage[idx];
                    targetSlot = idx;
                    break;
                }
                idx++;
            }
        }
        
        return targetSlot;
    }



    /// <summary>
    /// AddSkillPoint sets it from the answer time and PushKindButton clears it. The attack and the
    /// after-attack leader skill read it.
    /// </summary>
    public bool IsQuickRespond { get; protected set; }
    public int FourSelContinuousCorrectNum { get { return fourSelContinuousCorrectNum; } }
    public int OxContinuousCorrectNum { get { return oxContinuousCorrectNum; } }

    /// <summary>
    /// Depends on enum order: the states from BS_START up to, but not including, BS_EFFECT (turn
    /// shift, panel choice, answer and fever) accept input.
    /// </summary>
    public bool IsEnableInputState()
    {
        return (0 <= battleState && battleState < BattleState.BS_EFFECT);
    }

    /// <summary>
    /// INVALID_BATTLE_STATE (-1) and states at or past MAX_BATTLE_STATE_NUM, such as the training
    /// states, count as invalid.
    /// </summary>
    public bool IsValidBattleState()
    {
        return 0 <= battleState && battleState < BattleState.MAX_BATTLE_STATE_NUM;
    }

    /// <summary>
    /// True if any panel carries one of the four skill effects set by the methods below.
    /// </summary>
    public bool IsPanelReinforce()
    {
        bool ret = false;
        for (int i = 0; i < quizKindNum; ++i)
        {
            if (quizData[i].skillEffect == QuizData.SkillEffect.ENFORCE || quizData[i].skillEffect == QuizData.SkillEffect.REMOVE_MISS || quizData[i].skillEffect == QuizData.SkillEffect.PANEL_ENFORCE
                || quizData[ i ].skillEffect == QuizData.SkillEffect.WHOLY_ATK) {
                ret = true;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Gives each panel a skill factor from one of four random parameters divided by 10, so 15
    /// becomes 1.5, and marks the panel enforced.
    /// </summary>
    public void RandomEnforceQuizData()
    {
        for (int i = 0; i < quizKindNum; ++i)
        {
            AdjustParam adjustParameter = DataManager.Instance.adjust_param;

            E_PARAM[] paramtable = 
            {
                E_PARAM.SENTOU_HISSATU_RANDOMBONUS_00,
                E_PARAM.SENTOU_HISSATU_RANDOMBONUS_01,
                E_PARAM.SENTOU_HISSATU_RANDOMBONUS_02,
                E_PARAM.SENTOU_HISSATU_RANDOMBONUS_03,
            };

            int index = UnityEngine.Random.Range(0, paramtable.Length);
            EnemyList enemyList = questData.GetLastEnemyList();
            if(index == 0 && !(enemyList.isBoss))
            {    
                quizData[i].isInstantDeath = false;
            }
            else{
                quizData[i].isInstantDeath = false;
            }

            float num = adjustParameter.GetValue(paramtable[index]) / 10.0f;
            quizData[i].SkillFactor = num;
            quizData[i].skillEffect = QuizData.SkillEffect.ENFORCE;
            uiMgr.SetupQuizFactorLabel(i, quizData[i]);

        }
        
    }
    /// <summary>
    /// Applies the same factor to each panel and marks it enforced.
    /// </summary>
    public void EnforceQuizData(float factor)
    {
        for (int i = 0; i < quizKindNum; ++i)
        {
            quizData[i].SkillFactor = factor;
            quizData[i].skillEffect = QuizData.SkillEffect.ENFORCE;
            uiMgr.SetupQuizFactorLabel(i, quizData[i]);
        }
    }
    /// <summary>
    /// Forces the difficulty used for the next attack through QuizDiffBySkill, and stores the
    /// difficulty's numeric value as each panel's factor before the labels are set up.
    /// </summary>
    public void EnforceActionType(QuizDifficulty difficult)
    {
        QuizDiffBySkill = difficult;

        for (int i = 0; i < quizKindNum; ++i)
        {
            quizData[i].SkillFactor = (int)difficult;
            quizData[i].skillEffect = QuizData.SkillEffect.PANEL_ENFORCE;
            uiMgr.SetupQuizFactorLabel(i, quizData[i]);
        }
    }
    /// <summary>
    /// Refills each panel with a new question and plays the drum effect.
    /// </summary>
    public void ShuffleQuizData()
    {
        for (int i = 0; i < quizKindNum; ++i)
        {
            quizDataMgr.Set4SelQuizData(quizData[i]);
            uiMgr.SetupKindButtonLabel(i, quizData[i], false, true);
        }

        StartCoroutine(uiMgr.DrumButtonEffectImpl());
    }

    /// <summary>
    /// Marks each panel for a whole attack, which PlayerAttackTurn applies before the individual
    /// hits.
    /// </summary>
    public void SetWholyAttackFlag() {
        for (int i = 0; i < quizKindNum; ++i) {
            quizData[i].skillEffect = QuizData.SkillEffect.WHOLY_ATK;
            uiMgr.SetupQuizFactorLabel( i, quizData[ i ] );
        }
    }

    /// <summary>
    /// For each panel, disables up to cutNum still-valid wrong choices picked at random; if fewer
    /// remain, all of them go and the unused removeID slots stay -1. For example, cutNum 2 with
    /// three wrong choices leaves the answer and one wrong choice. The choice loops run to
    /// quizKindNum, so each panel has to have four candidates.
    /// </summary>
    public void RemoveQuizMiss(int cutNum)
    {
        for (int i = 0; i < quizKindNum; ++i)
        {
            quizData[i].SkillFactor = cutNum;
            quizData[i].skillEffect = QuizData.SkillEffect.REMOVE_MISS;

            List<int> removeCandidate = new List<int>();

            for (int j = 0; j < quizKindNum; ++j)
            {
                if( !quizData[i].candidate[j].isAnswer && quizData[i].candidate[j].isValid == true)
                {
                    removeCandidate.Add(j);
                }
            }

            // 不正解が残っていたら
            if(removeCandidate.Count > 0)
            {
                int[] removeID = new int[cutNum];
                for (int j = 0; j < cutNum; ++j)
                {
                    removeID[j] = -1;
                }

                int choicenum = cutNum;
                while (choicenum > 0)
                {
                    int temp = UnityEngine.Random.Range(0, removeCandidate.Count);
                    removeID[removeID.Length-choicenum] = removeCandidate[temp];
                    removeCandidate.RemoveAt(temp);
                    choicenum--;

                    if(removeCandidate.Count == 0)
                    {
                        break;
                    }
                }

                for (int j = 0; j < quizKindNum; ++j)
                {
                    for (int k = 0; k < removeID.Length; ++k)
                    {
                        if(j == removeID[k] && !quizData[i].candidate[j].isAnswer)
                        {
                            quizData[i].candidate[j].isValid = false;
                        }
                    }
                }
            }

            uiMgr.SetupQuizFactorLabel(i, quizData[i]);
        }
    }

    // スキルで上書きして居ない場合もあるので引数で上書きするかどうかを渡すことにしました
    protected void ReestQuizSkillFactor( bool isResetFactor = true )
    {
        // Clears the skill difficulty override and the panel labels. Panel factors are reset as
        // well unless isResetFactor is false.
        _QuizDiffBySkill = QuizDifficulty.INVALID_QUIZ_DIFFICULTY;
        for(int i =0; i < quizKindNum; i++ ) {
            if( isResetFactor ) {
                quizData[ i ].ResetSkillFactor();
            }
            uiMgr.ResetQuizFactorLabel( i );
        }
    }


    /// <summary>
    /// True while any enemy's death effect plays. BS_PLAYER_WIN waits on it.
    /// </summary>
    protected bool IsPlayingEnemyDeadEffect()
    {
        bool bRes = false;
        if (enemyStatus != null)
        {
            for (int i = 0; i < enemyStatus.Length; i++)
            {
                if (enemyStatus[i].IsPlayingDeadEffect)
                {
                    bRes = true;
                    break;
                }
            }
        }

        return (bRes);
    }

    /// <summary>
    /// Empties the gauge and redraws it.
    /// </summary>
    public void ResetSpecialSkillPoint()
    {
        specialSkillPoint = 0;
        uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
    }

    /// <summary>
    /// Makes the deck aim at this enemy's slot.
    /// </summary>
    public void ForceTargetOn(UnitEnemy enemy)
    {
        deckMgr.forceTargetSlot = enemy.enemyIndex;
    }

    /// <summary>
    /// Second setup step, after RequestResourceLoad has created uiMgr. It loads parameters, adds
    /// the confirm dialog, wires panel, answer, circle/cross and menu taps to this controller, and
    /// adds or reuses the enemy skill, TenkoManager, turn, tutorial and unit info components.
    /// </summary>
    public void Create()
    {
        InitParam();

        btlConfirmDlg = base.gameObject.AddComponent<BattleConfirmDialog>();
        uiMgr.SetupPushAnsBtnCallback(this.PushAnswerButton);
        uiMgr.SetupPushKindBtnCallback(this.PushKindButton);
        uiMgr.SetupPushOXBtnCallback(this.PushOXButton);
        uiMgr.SetupPushMenuBtnCallback(this.PushMenuButton);

        enemySkillMgr = base.gameObject.AddComponent<EnemySkillManager>();
        enemySkillMgr.Init(this, uiMgr);

        tenkoMgr = base.gameObject.GetComponent<TenkoManager>();
        if (tenkoMgr == null)
        {
            tenkoMgr = base.gameObject.AddComponent<TenkoManager>();
        }
        tenkoMgr.Init();

        btlDeckInfo = base.gameObject.AddComponent<BattleDeckInfo>();
        btlDeckInfo.Init(this);
        uiMgr.SetActiveUnitTurnScript(btlDeckInfo);

        btlTutorial = base.gameObject.GetComponent<BattleTutorial>();
        if( btlTutorial == null ) {
            btlTutorial = base.gameObject.AddComponent<BattleTutorial>();
        }

        activeUnitInfo = base.gameObject.AddComponent<BattleActiveUnitInfo>();
    }

    public delegate void FinishInitializedDataCallback();
    /// <summary>
    /// Resumes from a snapshot. When there is none, or when the synchronous part of the restore
    /// throws, it falls back to a fresh Initialize with the same callback.
    /// </summary>
    public void InitializeFromSuspendData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData, FinishInitializedDataCallback func)
    {
        finishInitCallbackFunc = func;
        battleSuspendData = suspendData;

        if( battleSuspendData == null ) {            // 中断時の攻撃で死んだとか
            Initialize( func );
        }
        else {
            try {
                InitializeFromSuspendDataImpl();
            }
            catch( System.Exception e ) {
                Debug.LogError( e );
                Initialize( func );
            }
        }
    }

    /// <summary>
    /// After a resume, targets the first enemy that carries a DEFENSIVE status, and leaves the
    /// target unchanged if none does.
    /// </summary>
    protected void CheckForceTarget() {
        int index = -1;

        if( enemyStatus != null ) {
            foreach( var enemy in enemyStatus ) {
                if( enemy != null ) {
                    var statusList = enemy.ValidStatus;
                    foreach( var status in statusList ) {
                        if( status.statusType == BattleStatus.Type.DEFENSIVE
                            && index == -1 ) {
                            index = enemy.enemyIndex;
                            break;
                        }
                    }
                }
            }
        }

        if( index != -1 ) {
            DeckManager.Instance.forceTargetSlot = index;
        }
    }

    /// <summary>
    /// Restores turn order and gauges and picks where to resume. Between waves (isMove) it
    /// continues the walk to the next wave. Mid-answer it lets the fade finish, then resolves as an
    /// enemy turn or a win. Otherwise it waits for the enemies to appear and returns to panel
    /// selection. A cleared battle goes to the win state, a pending pre-battle tutorial replaces
    /// the state, and the snapshot is released at the end.
    /// </summary>
    protected virtual void SetupBattleStateFromSuspendData(bool isMove)
    {
        btlDeckInfo.InitActiveTurnFromSuspendData(enemyStatus, battleSuspendData);
        CreateActiveUnitInfo();

        uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
        uiMgr.UpdateFeverGauge();

        if (isMove)
        {
            battleState = BattleState.BS_PLAYER_MOVE;
            Debug.Log("YYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYYY");
            Debug.Log(battleNo);
        }
        else
        {
            btlDeckInfo.SetEnable(true);

            btlDeckInfo.UpdateUIActiveTurn( 0.3f );
            uiMgr.SetupEnemy(enemyStatus);
            if (battleSuspendData.isAnswering)
            {
                //クイズ出題後のボタン押下直後に中断した場合
                battleState = BattleState.BS_SUSPEND_WAIT_FADE;
                battleTimer = WaitFadeTimer;
                uiMgr.StartBattle(true, this, false);
            }
            else
            {
                battleState = BattleState.BS_WAIT_ENEMY_APPEAR_BTL_SUSPEND;
                uiMgr.StartBattle( true, this, false );
            }
            CheckEnableSpSkill();
        }


        if (battleSuspendData.isBattleClear)
        {
            battleState = BattleState.BS_PLAYER_WIN;
        }
        else if (!isMove)
        {
            int areaId = deckMgr.areaID;
            int questId = deckMgr.questID;
            tutorialEvent = btlTutorial.IsExecuteTutorial(areaId, questId, battleNo, BattleTutorial.TutTiming.BATTLE_BEFOR);
            if (tutorialEvent != null)
            {
                battleState = BattleState.BS_EVENT_LOAD;
                questionNumber = 0;
            }
        }

        battleSuspendData = null;
    }

    /// <summary>
    /// Final setup once questions exist. Both branches create atlases, panels, the menu, button
    /// callbacks and the tutorial arrow. The resume branch rebuilds enemies from the snapshot,
    /// restores the streak and gauge, and either waits for boss art or restores the battle state. A
    /// fresh start begins at wave 0 in BS_FIRST_CHECK_EVENT.
    /// </summary>
    public void InitUI()
    {
        DeckManager deckmgr = DeckManager.Instance;
        if (deckmgr.areaID != -1 && deckmgr.JobType != JobType.INVALID_JOB_TYPE)
        {
            battleBgmLabel = JobSelectUtil.GetAreaBGMLabel(deckmgr.areaID, deckmgr.JobType);
            bossBattleBgmLabel = JobSelectUtil.GetAreaBGMLabel(deckmgr.areaID, deckmgr.JobType, true);
        }
        SoundManager.Instance.PlayBGM(battleBgmLabel);

        if (isUseSuspendData == true)
        {
            // SetEnemySuspendData returns false when the snapshot holds no enemies, meaning it was
            // taken between waves, so the resume continues with the walk.
            bool bMove = !SetEnemySuspendData(battleSuspendData);
            uiMgr.CreateEnemyAtlas(questData);
            uiMgr.CreateMitamaAtlas();

            DecideNextActionType();
            uiMgr.Initialize(quizData);
            btlMenu = base.gameObject.AddComponent<BattleMenu>();
            btlMenu.OnCreate(string.Empty, UILayer.LAYER_FRONT);

            uiMgr.SetupPushFeverBtnCallback(this.PushFeverButton);
            uiMgr.SetupPushSkillBtnCallback(this.PushActiveUnitSPSkillButton);
            uiMgr.SetupPushUnitTurnSkillBtnCallback(this.PushSPSkillButton);

            uiMgr.SwitchPanel(false);

            questionNumber = 0;
            uiMgr.UpdateQuestionNumber(questionNumber);

            tutorialArrow = base.gameObject.AddComponent<TutorialArrow>();
            tutorialArrow.OnCreate(TutorialArrow.ArrowDirection.UP);

            _fourSelContinuousCorrectNum = battleSuspendData.contCorrectNum;
            uiMgr.UpdateContCorrectNum(_fourSelContinuousCorrectNum);
            // The snapshot keeps the gauge in displayed points, so it is multiplied back into
            // internal units.
            specialSkillPoint = (AddPointSpecialSkill * battleSuspendData.deckData.tamafuriPoint);

            uiMgr.SetAcquiredData(battleSuspendData);

            oxQuizData = new OXQuizData();

            battleTimer = DefaultBattleTimer;
            battleCount = questData.BattleCount;

            // A boss snapshot waits for boss art in BS_LOAD_BOSS_STILL_WAIT_SUSPEND, which calls
            // SetupBattleStateFromSuspendData(false) once loading ends.
            if( battleSuspendData.eneDeckData != null
                && battleSuspendData.eneDeckData.isBossBattle ) {
                uiMgr.SetupEnemy(enemyStatus);
                uiMgr.PrepareBossAtlas();
                battleState = BattleState.BS_LOAD_BOSS_STILL_WAIT_SUSPEND;
            }
            else {
                SetupBattleStateFromSuspendData(bMove);
            }
        }
        else
        {
            uiMgr.CreateEnemyAtlas(questData);
            uiMgr.CreateMitamaAtlas();

            DecideNextActionType();
            uiMgr.Initialize(quizData);
            btlMenu = base.gameObject.AddComponent<BattleMenu>();
            btlMenu.OnCreate(string.Empty, UILayer.LAYER_FRONT);

            uiMgr.SetupPushFeverBtnCallback(this.PushFeverButton);
            uiMgr.SetupPushSkillBtnCallback(this.PushActiveUnitSPSkillButton);
            uiMgr.SetupPushUnitTurnSkillBtnCallback(this.PushSPSkillButton);

            uiMgr.SwitchPanel(false);

            tutorialArrow = base.gameObject.AddComponent<TutorialArrow>();
            tutorialArrow.OnCreate(TutorialArrow.ArrowDirection.UP);

            oxQuizData = new OXQuizData();
            uiMgr.SetAcquiredData(null);

            battleTimer = DefaultBattleTimer;
            battleState = BattleState.BS_FIRST_CHECK_EVENT;
            battleCount = questData.BattleCount;
            battleNo = 0;
            if( !deckMgr.IsIntroduction ) {
                tenkoMgr.SetHide( false );
            }
            uiMgr.StartBattleNumAnnounce(battleNo);
            uiMgr.UpdateFeverGauge();
            battleSuspendData = null;
        }

        uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
        uiMgr.SetPassiveSkillManager( passiveSkillMgr );

        uiMgr.SetupLongTapSkillBtnCallback( this.LongTapSPSkillButton );
        btlDeckInfo.SetLongTapMitamaInfoBtnCallback( this.LongTapSPSkillButton );

        isDrumEffectDone = false;
    }

    /// <summary>
    /// Rebuilds quest and deck from the snapshot in dependency order: quest data, stage,
    /// sub-quests, deck members, passive and leader skill managers, the deck's battle state, then
    /// the special skill manager, which takes the leader skill manager. Leader skills are seeded
    /// with the leader and, with a friend, the friend's leader. Quiz data is built by a coroutine
    /// that calls FinishBuildQuizDataFromSuspendData when done.
    /// </summary>
    protected virtual void InitializeFromSuspendDataImpl()
    {
        InitSubQuestData();
        isUseSuspendData = true;      

        DeckManager deckMgr = DeckManager.Instance;
        deckMgr.JobType = (JobType)battleSuspendData.jobType;
        deckMgr.territoryID = battleSuspendData.territoryID;
        deckMgr.areaID = battleSuspendData.areaID;
        deckMgr.questID = battleSuspendData.questID;

        deckMgr.SetQuestDataFromSuspendData(battleSuspendData);
        questData = deckMgr.GetQuestData();


        uiMgr.CreateStage(questData);

        subQueMgr = base.gameObject.AddComponent<BattleSubQuestManager>();
        subQueMgr.Init( this );
        deckMgr.UpdateDeckMemberFromSuspendData(battleSuspendData.deckData);

        passiveSkillMgr = base.gameObject.AddComponent<PassiveSkillManager>();
        passiveSkillMgr.Init(this);

        leaderSkillMgr = base.gameObject.AddComponent<LeaderSkillManager>();

        // ハヤフリのため、リードだけでなくフレまで参考元
        var leader  = deckMgr.GetLeaderMitama();
        var fLeader = deckMgr.isFriend ? deckMgr.GetFriendLeaderMitama() : null;
        leaderSkillMgr.Init( leader, fLeader, this, uiMgr );

        deckMgr.InitBattleFromSuspendData(leaderSkillMgr, passiveSkillMgr, battleSuspendData.deckData);

        skillMgr = base.gameObject.AddComponent<SpecialSkillManager>();
        skillMgr.Init(this, uiMgr, leaderSkillMgr);

        battleNo = battleSuspendData.battleNo;
        isBossBattle = battleSuspendData.isLastBattle;
        
        InitSubQuestDataFromSuspendData( battleSuspendData );

        DifficultyType difficult = JobSelectUtil.GetQuizDifficultyType(deckMgr.questID, deckMgr.JobType);

        quizDataMgr = base.gameObject.GetComponent<QuizDataManager>();
        if (quizDataMgr == null)
        {
            quizDataMgr = base.gameObject.AddComponent<QuizDataManager>();
        }
        for (int i = 0; i < quizData.Length; i++)
        {
            quizData[i] = new QuizData();
        }

        StartCoroutine(quizDataMgr.InitFromSuspendData(battleSuspendData, quizData, difficult, this.FinishBuildQuizDataFromSuspendData));
    }

    /// <summary>
    /// Completes a resume by running InitUI and the stored callback once. If that throws, it starts
    /// over with a fresh Initialize using whatever callback is still stored.
    /// </summary>
    protected virtual void FinishBuildQuizDataFromSuspendData()
    {
        try {
            InitUI();

            if (finishInitCallbackFunc != null) {
                finishInitCallbackFunc();
                finishInitCallbackFunc = null;
            }

            if(isBossBattle)
            {
                SoundManager.Instance.PlayBGM(BossBattleBGMLabel);
            }
        }
        catch(Exception) {
            Debug.LogError( "exception" );
            Initialize( finishInitCallbackFunc );
        }
    }

    /// <summary>
    /// Recreates enemies from the snapshot. A boss snapshot puts the body at slot 0 and its parts
    /// after it, adding still-broken parts to _destroyedParts. A normal one creates UnitEnemy
    /// entries in saved order and logs unexpected types. Returns true when enemy data was present;
    /// when the snapshot has no enemy deck data, nothing is created and enemyNum stays 0.
    /// </summary>
    protected bool SetEnemySuspendData(BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData)
    {
        bool isBossBattleRestarted = false;
        enemyNum = 0;
        if (suspendData.eneDeckData != null)
        {
            BtlSuspend.S_BTL_ENEMY_DATA[] enemy = suspendData.eneDeckData.enemy;
            if (enemy != null)
            {
                isBossBattleRestarted = true;

                if (suspendData.eneDeckData.isBossBattle)
                {
                    isBigBossBattle = true;

                    BtlSuspend.S_BTL_BOSS_PARTS_DATA[] parts = suspendData.eneDeckData.parts;
                    enemyStatus = new UnitEnemy[enemy.Length + parts.Length];


                    BtlSuspend.S_BTL_ENEMY_DATA data = enemy[0];
                    if (data.unitType == (int)UnitBase.UnitType.UT_BOSS)
                    {
                        enemyObject[0] = new GameObject("EnemyBoss");
                        UnitBoss unitBoss = enemyObject[0].AddComponent<UnitBoss>();

                        unitBoss.InitParamFromSuspendData(data, parts, enemyObject);
                        enemyStatus[0] = unitBoss;

                        List<UnitBossParts> ebossParts = unitBoss.GetBossParts();
                        for (int i = 1, j = 0; i < enemyStatus.Length; i++, j++)
                        {
                            enemyStatus[i] = ebossParts[j];
                            
                            // 部位破壊中だった場合
                            if( ebossParts[ j ].breakTurn > 0 )
                            {
                                _destroyedParts.Add( enemyStatus[ i ] );
                            }

                        }
                    }
                    else
                    {
                        Debug.LogError("...");
                    }
                }
                else
                {
                    isBigBossBattle = false;

                    enemyStatus = new UnitEnemy[enemy.Length];
                    for (int i = 0; i < enemy.Length; i++)
                    {
                        switch (enemy[i].unitType)
                        {
                            case (int)UnitBase.UnitType.UT_ENEMY:
                                enemyObject[i] = new GameObject("EnemyScript" + i);
                                enemyStatus[i] = enemyObject[i].AddComponent<UnitEnemy>();
                                enemyStatus[i].InitParamFromSuspendData(enemy[i]);
                                break;
                            case (int)UnitBase.UnitType.UT_BOSS:
                            case (int)UnitBase.UnitType.UT_BOSS_P:
                            default:
                                Debug.LogError("...");
                                break;
                        }
                    }
                }
            }
            enemyNum = enemyStatus.Length;
            enemySkillMgr.InitBattleSkillFromSuspendData(enemyStatus, suspendData);
            uiMgr.SetupEnemy(enemyStatus);
            skillMgr.SetUnitEnemy(enemyStatus);
        }

        return isBossBattleRestarted;
    }

    //クイズデータリセット
    public void ResetQuizData(){
        // Reinitializes the quiz manager for the quest's difficulty, adding the component if it is
        // missing.
        QuestData questData = deckMgr.GetQuestData();

        quizDataMgr = this.gameObject.GetComponent<QuizDataManager>();
        if( quizDataMgr == null )
        {
            quizDataMgr = this.gameObject.AddComponent<QuizDataManager>();
        }
        
        quizDataMgr.Init(questData.QuizDifficultyType);
    }

    //同一IDの常駐
    protected int[] GetDeckMitamaIDs() {
        // Ids of valid units in the five deck slots, with duplicates removed so each voice is
        // queued once.
        List<int> mitamaIDs = new List<int>();
        DeckManager deckMgr = DeckManager.Instance;

        for (int i = 0; i < 5; ++i) {
            UnitPlayer player = deckMgr.GetUnitPlayer(i);
            if (player.IsValidID()) {
                mitamaIDs.Add(player.identify);
                Debug.Log( player.identify );
            }
        }

        return mitamaIDs.Distinct().ToArray();
    }
    /// <summary>
    /// Queues voice resources for the deck and skips units that have no voice path.
    /// </summary>
    public void RequestMitamaVoiceLoad() {
        int[] identifys = GetDeckMitamaIDs();
        List<string> resPaths = new List<string>();
        foreach (int identify in identifys) {
            string path = SoundManager.Instance.GetMitamaVoicePath(identify);
            if (!string.IsNullOrEmpty(path)) {
                resPaths.Add(path);
            }
        }
        ResourceManager.Instance.ReserveLoadList(resPaths, false, ResourceManager.E_TYPE.SOUND);
    }
    public int GetAcquiredHaku() {
        return uiMgr.GetAcquiredHaku();
    }
    public List<int> GetAcquiredMitama() {
        return uiMgr.GetAcquiredMitama();
    }

    /// <summary>
    /// First setup step. It resolves quest data, forcing quest 0 when none is set, refreshes deck
    /// members, creates uiMgr and registers it and this controller with the deck manager, then
    /// queues voice, enemy, unit and quiz resources. Create and Initialize use uiMgr, so this has
    /// to run first.
    /// </summary>
    public void RequestResourceLoad()
    {
        int QuestId = deckMgr.questID;
        if( QuestId < 0 ) {
            QuestId = 0;
            deckMgr.questID = QuestId;
            deckMgr.SetQuestData( false );
        }
        questData = deckMgr.GetQuestData();

        deckMgr.UpdateDeckMember();
        uiMgr = base.gameObject.AddComponent<BattleUIManager>();
        uiMgr.SetBattleController( this );
        deckMgr.SetBtlUIManager( uiMgr );
        deckMgr.BtlCtrl = this;


        RequestMitamaVoiceLoad();
        uiMgr.RequestLoadEnemyTexture(questData);
        uiMgr.RequestLoadMitamaTexture();
        uiMgr.RequestResourceLoad(questData);   // クイズ出題に関するリソースは、この中で読み込む
    }

    /// <summary>
    /// Fresh-start setup after Create. It resets statistics and quiz flags and adds the sub-quest,
    /// passive, leader and special skill managers in that order. It then builds the stage and four
    /// panels, one of them easy at random, and with a callback runs InitUI and then the callback.
    /// quizDataMgr has to exist already, for example through ResetQuizData.
    /// </summary>
    public virtual void Initialize(FinishInitializedDataCallback func)
    {
        InitSubQuestData();
        quizDataMgr.Reset4SelFlags();
        quizDataMgr.Reset2SelFlags();

        subQueMgr = base.gameObject.AddComponent<BattleSubQuestManager>();
        subQueMgr.Init(this);

        finishInitCallbackFunc = func;
        isUseSuspendData = false;
        passiveSkillMgr = base.gameObject.AddComponent<PassiveSkillManager>();
        passiveSkillMgr.Init(this);

        leaderSkillMgr = base.gameObject.AddComponent<LeaderSkillManager>();
        UnitPlayer leader  = deckMgr.GetLeaderMitama();
        UnitPlayer fLeader = deckMgr.isFriend ? deckMgr.GetFriendLeaderMitama() : null;
        leaderSkillMgr.Init( leader, fLeader, this, uiMgr );

        deckMgr.InitBattle(leaderSkillMgr, passiveSkillMgr);

        skillMgr = base.gameObject.AddComponent<SpecialSkillManager>();
        skillMgr.Init(this, uiMgr, leaderSkillMgr);

        uiMgr.CreateStage(questData);

        // Integer Random.Range excludes the upper bound, so correctSlot is 0 to 3.
        int correctSlot = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < 4; i++)
        {
            InitQuizData(i, i == correctSlot);
        }

        //初期化終了時のコールバックを呼び出す
        if (finishInitCallbackFunc != null)
        {
            InitUI();
            finishInitCallbackFunc();
            finishInitCallbackFunc = null;
        }
        else
        {
            Debug.LogError("Finish Initialized callback func null !!");
        }
    }

    /// <summary>
    /// True while any enemy's still image is animating or has no EnemyStillManager yet. The resume
    /// states wait on it.
    /// </summary>
    protected bool IsEnemyStillInAnime() {
        bool ret = false;

        if( this.enemyStatus != null) {
            for( int i=0; i<enemyStatus.Length; ++i ) {
                if( enemyStatus[i] != null ) {
                    var enemyStill = enemyStatus[ i ].gameObject.GetComponent<EnemyStillManager>();
                    if (enemyStill != null && enemyStill.IsEnemyStillInAnime) {
                        ret   = true;
                        break;
                    }
                    else if( enemyStill == null )     {
                        // まだ取れてないので排除待ち
                        ret = true;
                        break;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Not a Unity message, so the owner has to call it each frame. It runs the state machine, then
    /// the confirm dialog.
    /// </summary>
    public void OnUpdate() {
        UpdateNormal();

        if (btlConfirmDlg != null) {
            btlConfirmDlg.OnUpdate();
        }
    }

    /// <summary>
    /// One step of the state machine. Cases either act once and move to another state, or poll a
    /// condition and stay until it holds. Cases that start a coroutine rely on it changing the
    /// state at once, so the case is not entered again on the next frame.
    /// </summary>
    protected void UpdateNormal() {
        uiMgr.OnUpdate();

        switch (battleState)
        {
            // The first event check uses battleNo + 1 because battleNo is still 0 before the first
            // wave is set up.
            case BattleState.BS_FIRST_CHECK_EVENT:
                int areaId = deckMgr.areaID;
                int questId = deckMgr.questID;
                tutorialEvent = btlTutorial.IsExecuteTutorial(areaId, questId, battleNo+1, BattleTutorial.TutTiming.START);
                battleState = (tutorialEvent != null) ? BattleState.BS_FIRST_EVENT_LOAD : BattleState.BS_PLAYER_MOVE;
                break;
            case BattleState.BS_CHECK_EVENT:
                areaId = deckMgr.areaID;
                questId = deckMgr.questID;
                tutorialEvent = btlTutorial.IsExecuteTutorial(areaId, questId, battleNo, BattleTutorial.TutTiming.BATTLE_BEFOR);
                battleState = (tutorialEvent != null) ? BattleState.BS_EVENT_LOAD : BattleState.BS_BATTLE_START;
                break;
            // First-battle and in-battle events share the load steps. The FIRST_ variants end in
            // the walk to the first wave, the others in BS_BATTLE_START.
            case BattleState.BS_FIRST_EVENT_LOAD:
            case BattleState.BS_EVENT_LOAD:
                if (tutorialEvent != null)
                {
                    EventManager.Instance.BuildEventData(tutorialEvent.EventID);
                    battleState = (battleState == BattleState.BS_FIRST_EVENT_LOAD) ? BattleState.BS_FIRST_EVENT_LOAD_WAIT : BattleState.BS_EVENT_LOAD_WAIT;
                }
                break;
            case BattleState.BS_FIRST_EVENT_LOAD_WAIT:
            case BattleState.BS_EVENT_LOAD_WAIT:
                if (EventManager.Instance.IsFinishBuild())
                {
                    battleState = (battleState == BattleState.BS_FIRST_EVENT_LOAD_WAIT) ? BattleState.BS_FIRST_EVENT_RES_LOAD : BattleState.BS_EVENT_RES_LOAD;
                }
                break;
            case BattleState.BS_FIRST_EVENT_RES_LOAD:
            case BattleState.BS_EVENT_RES_LOAD:
                EventManager.Instance.RequestResourceLoad();
                battleState = (battleState == BattleState.BS_FIRST_EVENT_RES_LOAD) ? BattleState.BS_FIRST_EVENT_RES_LOAD_WATI : BattleState.BS_EVENT_RES_LOAD_WAIT;
                ResourceManager.Instance.StartLoad();
                break;
            case BattleState.BS_FIRST_EVENT_RES_LOAD_WATI:
            case BattleState.BS_EVENT_RES_LOAD_WAIT:
                if (ResourceManager.Instance.IsBusy() == false)
                {
                    battleState = (battleState == BattleState.BS_FIRST_EVENT_RES_LOAD_WATI) ? BattleState.BS_FIRST_EVENT : BattleState.BS_EVENT;
                }
                break;
            case BattleState.BS_FIRST_EVENT:
            case BattleState.BS_EVENT:
                if (tutorialEvent != null)
                {
                    TutorialManager.Instance.StartTutorial(tutorialEvent.tutProgress);
                    battleState = (battleState == BattleState.BS_FIRST_EVENT) ? BattleState.BS_FIRST_EVENT_RUNNING : BattleState.BS_EVENT_RUNNING;
                    deckMgr.isBattleTutorial = true;
                }
                break;
            case BattleState.BS_FIRST_EVENT_RUNNING:
            case BattleState.BS_EVENT_RUNNING:
                if (EventManager.Instance.IsEventFinish())
                {
                    // SetTutorialTreat runs after this assignment and may replace the state, for
                    // example with panel selection or a win.
                    battleState = (battleState == BattleState.BS_FIRST_EVENT_RUNNING) ? BattleState.BS_END_PLAYER_MOVE : BattleState.BS_BATTLE_START;
                    SetTutorialTreat();
                }
                break;
            case BattleState.BS_SET_QUESTION:
                SetQuestion();
                break;
            // Waits for a fresh question batch, then resets flags, fades in and prepares the
            // question.
            case BattleState.BS_WAIT_BUILD_QUIZ_DATA:
                if (quizDataMgr.IsBuildQuizData())
                {
                    quizDataMgr.Reset4SelFlags();
                    quizDataMgr.Reset2SelFlags();
                    UIManager.Instance.FadeIn();
                    SetQuestion();
                }
                break;
            // BS_START equals BS_SHIFT: each visit passes the turn on, with the turn order
            // advanced.
            case BattleState.BS_START:
                ShiftTurn(true);
                break;
            case BattleState.BS_CONTINUE_OPERATE:
                ContinueOperate();
                break;
            case BattleState.BS_EFFECT:
                StartCoroutine(PlayerAttackTurn());
                break;
            case BattleState.BS_PLAYER_SKILL_EFFECT:
                PlayerAttackWait(true);
                break;
            case BattleState.BS_PLAYER_EFFECT:
                PlayerAttackWait(false);
                break;

            // Waiting states owned by the boss part coroutines, which set the next state
            // themselves.
            case BattleState.BS_WAIT_PARTS_BREAK:
            case BattleState.BS_WAIT_PARTS_REVIVE:
                break;

            case BattleState.BS_ENEMY_DAMAGE_WAIT:      // 戦闘終了判定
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
            // Waits until panel, drop, death and player effects end, then closes the wave. The
            // boss wave plays the clear effects, marks the battle cleared and saves, except in the
            // introduction, which ends the battle at once. Other waves announce the next one, walk
            // on and save.
            case BattleState.BS_PLAYER_WIN:
                if (!uiMgr.IsPlayKindPanelAnime()
                    && !uiMgr.IsPlayDropItemAnime()
                    && !IsPlayingEnemyDeadEffect()
                    && !IsPlayerEffect()) {

                    uiMgr.PlayerUpdateHpGauge();
                    uiMgr.SwitchPanel( false );
                    uiMgr.EndBattle();
                    FinishBattle();

                    if (isBossBattle)
                    {
                        if (deckMgr.IsIntroduction) { // チュートリアル特殊処理
                            EndBattle();
                        }
                        else {
                            DispQuestClearEffect();
                            battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
                            SoundManager.Instance.PlaySE(E_SE.ETC_CLEAR, 0.5f);
                            SoundManager.Instance.PlayBGM(E_BGM.QUEST_CLEAR);
                            isBattleClear	= true;
                            SaveSuspendData();
                        }
                    }
                    else
                    {
                        uiMgr.StartBattleNumAnnounce(battleNo);
                        battleState = BattleState.BS_PLAYER_MOVE;
                        SaveSuspendData();
                    }
                }
                break;
            // Records the time so BS_PLAYER_LOSE_WAIT shows the failure effect 0.75 s later.
            case BattleState.BS_PLAYER_LOSE:
                battleState = BattleState.BS_PLAYER_LOSE_WAIT;
                eneWaitTimer = Time.time;
                break;
            case BattleState.BS_PLAYER_LOSE_WAIT:
                float loseTime = Time.time - eneWaitTimer;
                if (loseTime > 0.75f)
                {
                    uiMgr.DispQuestMissEff();
                    battleState = BattleState.BS_WAIT_QUEST_MISS_EFF;
                    SoundManager.Instance.PlayBGM(E_BGM.QUEST_FAIL);
                }
                break;
            case BattleState.BS_PLAYER_LOSE_CONFIRM:

                UpdateContinuConfirm();
                break;
            case BattleState.BS_WAIT_QUEST_MISS_EFF:
                isBattleClear = false;
                battleState = BattleState.BS_PLAYER_LOSE_CONFIRM;
                eneWaitTimer = Time.time;
                break;

            // After the clear effect, a tap or 1 s moves on, and the tips then show 0.75 s later.
            case BattleState.BS_WAIT_QUEST_CLEAR_EFF:
                if( !uiMgr.IsUIEffectAnime() ) {
                    eneWaitTimer = Time.time;
                    battleState = BattleState.BS_TIPS_PRE_WAIT2;
                }
            break;
            case BattleState.BS_TIPS_PRE_WAIT2:
                if (Input.GetMouseButtonDown(0) || Time.time - eneWaitTimer > 1.0f) {
                    isBattleClear = true;
                    battleState = BattleState.BS_TIPS_PRE_WAIT;
                    eneWaitTimer = Time.time;
                }
                break;
            case BattleState.BS_TIPS_PRE_WAIT:
                float winTime = Time.time - eneWaitTimer;
                if (winTime > 0.75f)
                {
                    uiMgr.DispTips(isBattleClear);
                    battleState = BattleState.BS_TIPS_WAIT;
                }
                break;
            // After a loss the quest id is also reset once EndBattle has run.
            case BattleState.BS_TIPS_WAIT:
                if (uiMgr.IsDispTips() == false)
                {
                    if (isBattleClear == true)
                    {
                        EndBattle(); // チュートリアル制御をEndBattleの前に置くこと！！！
                    }
                    else {
                        EndBattle();
                        deckMgr.ResetQuestID();
                    }
                }
                break;

            // Fixed 0.75 s pauses used when an enemy step is skipped or a player cannot act.
            case BattleState.BS_WAIT_MINUTES:
                float ene2time = Time.time - eneWaitTimer;
                if (ene2time > 0.75f)
                {
                    battleState = BattleState.BS_PLAYER_DAMAGE_EFF_WAIT;
                }
                break;
            case BattleState.BS_WAIT_MINUTES_PLAYER:
                float eneTime = Time.time - eneWaitTimer;
                if (eneTime > 0.75f)
                {
                    battleState = BattleState.BS_START;
                }
                break;
            // Sets up the wave whose index is battleNo. The last wave takes the boss encounter
            // path, preparing boss art when the list is a boss, and battleNo is incremented once
            // the encounter effect ends. Other waves start at once and increment here.
            case BattleState.BS_END_PLAYER_MOVE:
                SetupEnemy();
                if (battleNo == battleCount - 1)
                {
                    battleState = BattleState.BS_ENCOUNT_EFFECT;
                    tenkoMgr.SetHide(true);

                    EnemyList lastEnemy = questData.GetLastEnemyList();
                    if (lastEnemy.isBoss)
                    {
                        uiMgr.PrepareBossAtlas();
                    }
                }
                else
                {
                    SetupBattle();
                    uiMgr.SetBattleNo(battleNo);
                
                    battleTimer = DefaultBattleTimer;
                    battleNo++;
                }
                break;
            // Counts battleTimer down and waits for the enemy art, then resumes as an enemy turn,
            // or as a win when no enemy is alive.
            case BattleState.BS_SUSPEND_WAIT_FADE:
                if (battleTimer <= 0 && IsEnemyStillInAnime() == false)
                {
                    battleState = (IsEnemyAlive() ? BattleState.BS_ENEMY_TURN : BattleState.BS_PLAYER_WIN);
                    battleTimer = DefaultBattleTimer;
                }
                else
                {
                    battleTimer -= Time.deltaTime;
                }
                break;
            case BattleState.BS_LOAD_BOSS_STILL_WAIT_SUSPEND:
                if( !ResourceManager.Instance.IsBusy() ) {
                    SetupBattleStateFromSuspendData( false );
                }
                break;
            // Walks between waves, redrawing the stage each frame, until battleTimer has run out
            // and the questions are built.
            case BattleState.BS_PLAYER_MOVE:
                tenkoMgr.SetHide(false);
                uiMgr.UpdateStageTexture();
                if (battleTimer <= 0 && quizDataMgr.IsBuildQuizData())
                {
                    battleState = BattleState.BS_END_PLAYER_MOVE;
                }
                else
                {
                    battleTimer -= Time.deltaTime;
                }
                break;
            // When the last list is a boss, the encounter waits here until the boss art has
            // loaded.
            case BattleState.BS_ENCOUNT_EFFECT:
                EnemyList enemyList = questData.GetLastEnemyList();
                if( enemyList.isBoss
                    && !uiMgr.IsFinishLoadBossAtlas() ) {
                    break;
                }

                bosEncntEff = base.gameObject.AddComponent<BossEncountEffect>();
                bosEncntEff.Init(enemyList, uiMgr);
                bosEncntEff.RequestEff();

                battleState = BattleState.BS_ENCOUNT_EFFECT_WAIT;
                uiMgr.StartBossBattle();
                break;
            // A missing effect and a finished one both start the boss wave; a finished effect is
            // finalized first.
            case BattleState.BS_ENCOUNT_EFFECT_WAIT:

                if( bosEncntEff == null )
                {
                    SetupBattle();
                    uiMgr.SetBattleNo( battleNo );
                    battleNo++;
                    isBossBattle = true;
                    SoundManager.Instance.PlayBGM( BossBattleBGMLabel );
                }
                else if (!bosEncntEff.IsPlayingAnime)
                {
                    bosEncntEff.OnFinalize();
                    bosEncntEff = null;
                    SetupBattle();
                    uiMgr.SetBattleNo(battleNo);
                    battleNo++;
                    isBossBattle = true;
                    SoundManager.Instance.PlayBGM(BossBattleBGMLabel);
                }
                break;

            // Fever timing starts when the entry animation ends.
            case BattleState.BS_ENTER_FEVER_MODE:
                if (!uiMgr.IsEnterFeverModeAnime())
                {
                    battleState = BattleState.BS_FEVER_MODE;
                    startAnswerSelectTime = DateTime.Now;
                    uiMgr.StartFeverMode();
                }
                break;

            // After the interval, the next question is easy while the streak is at most half of
            // MaxOXQuestionNum and medium above that. For example, with 10, streaks 0 to 5 get
            // easy and 6 to 9 medium.
            case BattleState.BS_FEVER_WAIT_OX_EFFCT:
                bool isSkipChangeOX = true;
                if (0 < oxAnswerIntervalCounter)
                {
                    oxAnswerIntervalCounter--;
                } else
                {
                    isSkipChangeOX = false;
                }

                if (isSkipChangeOX == false)
                {
                    QuizDifficulty quizDifficulty = (oxContinuousCorrectNum <= (MaxOXQuestionNum / 2)) ? QuizDifficulty.QD_START : QuizDifficulty.QD_MEDIUM;
                    quizDataMgr.Set2SelQuizData(oxQuizData, quizDifficulty);
                    uiMgr.UpdateOXQuizData(oxQuizData);
                    battleState = BattleState.BS_FEVER_MODE;
                }
                break;

            case BattleState.BS_FEVER_WAIT_OX_EXCELLENT_EFFCT:
                if (!uiMgr.IsUIEffectAnime())
                {
                    battleState = BattleState.BS_FEVER_ATTACK;
                }
                break;

            case BattleState.BS_SPSKILL_EFFECT:
                if (!uiMgr.IsPlayingSpSkillEffect())
                {
                    battleState = BattleState.BS_SPSKILL_EXEC;
                }
                break;

            case BattleState.BS_SPSKILL_EXEC:
                PlayerSpSkillTurn();
                break;
            // Disables circle/cross input, removes the frame effects and starts the fever finish
            // effect.
            case BattleState.BS_FEVER_ATTACK:
                if( uiMgr ) {
                    uiMgr.SetOXButtonEnabled( false );
                }
                DestroyFeverFrameEffect();
                uiMgr.FeverEffect();
                battleState = BattleState.BS_FEVER_ATTACK_EFFECT;
                break;
            // The attack coroutine changes the state at once, so it starts one time.
            case BattleState.BS_FEVER_ATTACK_EFFECT:
                if (!uiMgr.IsPlayFeverEffect())
                {
                    StartCoroutine(FeverAttackTurn());
                    btlDeckInfo.FadeIn(WaitFadeTimer);
                }
                break;
            // After the fever attack it heals, refreshes turns and music, and returns to panel
            // selection with targets and buttons shown again, or wins the wave.
            case BattleState.BS_FEVER_ATTACK_EFFECT_2:
                if (!IsPlayerEffect() && !IsPlayingFeverAttackEffect())
                {
                    FeverHeal();
                    uiMgr.UpdateHpGauge(enemyStatus);
                    SetAllBreakPartsFlag();
                    UpdateActionTurn();
                    btlDeckInfo.UpdateActiveTurn(true);
                    btlDeckInfo.UpdateUIActiveTurn( 0.3f );

                    ChangeBGM();

                    battleState = IsEnemyAlive() ? BattleState.BS_SELECT_KIND : BattleState.BS_PLAYER_WIN;

                    if (battleState == BattleState.BS_PLAYER_WIN)
                    {
                    }
                    else
                    {
                        deckMgr.getLockonMarker().SetVisible(true, true);
                        foreach( UnitEnemy enemy in UnitEnemys ) {
                            EnemyStillManager enemyStill = enemy.GetComponent<EnemyStillManager>();
                            if( enemyStill != null ) {
                                enemyStill.SetVisibleUIParts(true);
                            }
                        }
                        uiMgr.SetKindButtonEnable(true);
                    }
                    if (IsEnemyAlive())
                    {
                        uiMgr.SetButtonDeactive(true);
                    }

                    // チュートリアル制御
                    if (TutorialManager.IsTutorial())
                    {
                        CheckInBattleEvent();
                    }
                }
                break;

            // The answer timer starts only when the answer panel has finished opening.
            case BattleState.BS_SELECT_ANSWER_IN:
                if (!uiMgr.IsPlayAnswerPanelAnime())
                {
                    uiMgr.QueueQuizLabel();
                    battleState = BattleState.BS_SELECT_ANSWER;
                    startAnswerSelectTime = DateTime.Now;
                }
                break;
            case BattleState.BS_PLAYER_CORRECT_WAIT:
                if (!uiMgr.IsUIEffectAnime())
                {
                    battleState = BattleState.BS_EFFECT;
                    foreach( UnitEnemy enemy in UnitEnemys ) {
                        EnemyStillManager enemyStill = enemy.GetComponent<EnemyStillManager>();
                        if( enemyStill != null ) {
                            enemyStill.SetVisibleUIParts(true);
                        }
                    }
                }
                break;
            // A wrong answer reapplies skills for the failed-answer case before the enemy turn.
            case BattleState.BS_PLAYER_DISCORRECT_WAIT:
                if (!uiMgr.IsUIEffectAnime())
                {
                    battleState = BattleState.BS_ENEMY_TURN_AFTER_DISCORRECT;

                    //不正解時にスキルによって変動するダメージを再計算
                    UnitPlayer activeUnit = (UnitPlayer)btlDeckInfo.GetActiveUnit();
                    deckMgr.ApplySkill( activeUnit, false, true );
                    foreach( UnitEnemy enemy in UnitEnemys ) {
                        EnemyStillManager enemyStill = enemy.GetComponent<EnemyStillManager>();
                        if( enemyStill != null ) {
                            enemyStill.SetVisibleUIParts(true);
                        }
                    }
                }
                break;
            // START ends the battle through the tips screen, CLOSE restores the stored state, and
            // FORCE_WIN jumps to the clear effect.
            case BattleState.BS_MENU:
                switch (btlMenu.OnUpdate())
                {
                    case BattleMenu.RETCODE.START:
                        btlMenu.DeactiveMenu();

                        uiMgr.EndBattle();
                        uiMgr.SetButtonDeactive(false);
                        eneWaitTimer = Time.time;
                        battleState = BattleState.BS_TIPS_PRE_WAIT;
                        break;
                    case BattleMenu.RETCODE.CLOSE:
                        btlMenu.DeactiveMenu();
                        battleState = preBattleState;
                        btlDeckInfo.UpdateFeverGauge();
                        uiMgr.EnemyDeactive( true );
                        break;
                    case BattleMenu.RETCODE.FORCE_WIN: {
                            btlMenu.DeactiveMenu();
                            battleState = BattleState.BS_WAIT_QUEST_CLEAR_EFF;
                            DispQuestClearEffect();
                            SoundManager.Instance.PlayBGM( E_BGM.QUEST_CLEAR );
                        }
                        break;
                    default:
                        break;
                }
                break;
            case BattleState.BS_ENCOUNTER_WAIT:
                if (!btlDeckInfo.IsPlayingEncounterEffect())
                {
                    battleState = BattleState.BS_ENCOUNTER_END;

                    UpdateActiveUnitInfo();
                }
                break;
            case BattleState.BS_ENCOUNTER_END:
                battleState = BattleState.BS_CHECK_EVENT;
                break;

            case BattleState.BS_BATTLE_START:
                StartBattle();
                break;

            // Fades out. BS_CHANGE_SCENE then requests the scene once the screen is black and
            // tears the battle down.
            case BattleState.BS_CHANGE_SCENE_REQ:
                UIManager.Instance.FadeOut(-1.0f, 1.0f, false );
                battleState = BattleState.BS_CHANGE_SCENE;
                break;

            case BattleState.BS_CHANGE_SCENE:
                if (UIManager.Instance.IsBlackOut() == true)
                {
                    SceneManager.Instance.RequestChangeScene(nextScene);
                    FinishBattle();
                    FinalizeBattleScene();
                    battleState = BattleState.BS_CHANGE_SCENE_EXEC;
                }
                break;

            case BattleState.BS_WAIT_ENEMY_APPEAR_BTL_SUSPEND:
                if( !IsEnemyStillInAnime() ) {
                    CheckForceTarget();
                    uiMgr.StartBattle( false, this, true );
                    battleState = BattleState.BS_SELECT_KIND;
                }
                break;

            case BattleState.BS_CHANGE_SCENE_EXEC:
                break;

            // Sends the stored answer records mid-battle and waits in BS_WAIT_CORRESPOND for a
            // callback. The introduction skips sending.
            case BattleState.BS_SEND_CORRECT_WAIT:
                if (!deckMgr.IsIntroduction) {
                    uint c4 = (uint)quiz4SelCorrectRatio.Count;
                    uint c2 = (uint)quiz2SelCorrectRatio.Count;
                    NetUtil.MiddleBattle(c4, quiz4SelCorrectRatio.ToArray(), 
                                         c2, quiz2SelCorrectRatio.ToArray(),
                                         CB_SEND_CORRECT_RATIO_SUCCESS, CB_SEND_CORRECT_RATIO_FAILED);
                    UIManager.Instance.FadeOut( -1.0f, 0.0f, true ); 
                    battleState = BattleState.BS_WAIT_CORRESPOND;
                }
                else { // チュートリアル
                    battleState = BattleState.BS_SELECT_KIND; 
                }
                break;

            case BattleState.BS_WAIT_CORRESPOND:
                // 交信結果待ち
                break;

            case BattleState.BS_CONFIRMING_RETRY:
                break;
            case BattleState.BS_CONFIRMING_RETRY_END_BTL:
                break;

            // Each retry dialog is opened once. The CONFIRMING states then wait for the dialog
            // callbacks.
            case BattleState.BS_CONFIRM_RETRY:
                if (UIManager.Instance.CreateYesNoDialog(errorMessage, this.YesNoDialogCallbackNet, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
                {
                    battleState = BattleState.BS_CONFIRMING_RETRY;
                }
                break;
            case BattleState.BS_CONFIRM_RETRY_END_BTL:
                if (UIManager.Instance.CreateYesNoDialog(errorMessage, this.YesNoDialogCallbackEndBattle,false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
                {
                    battleState = BattleState.BS_CONFIRMING_RETRY_END_BTL;
                }
                break;

            case BattleState.BS_BACK_TITLE:              
                {
                    nextScene = SceneType.ST_START;
                    UIManager.Instance.FadeOut( -1.0f, 1.0f, true ); 
                    battleState = BattleState.BS_CHANGE_SCENE;        
                }
                break;

            case BattleState.BS_WAIT_END_BATTLE:
                break;

            case BattleState.BS_SEND_CONTINUE_FAILED:
                if (UIManager.Instance.CreateYesNoDialog(errorMessage, this.YesNoDialogCallbackSendContinue, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
                {
                    battleState = BattleState.BS_CONFIRM_RETRY_SEND_CONTINUE;
                }
                break;

            // Saves a snapshot on entering panel selection, then either rebuilds the question
            // batch behind a fade or moves on to BS_SELECT_KIND_2.
            case BattleState.BS_SELECT_KIND:
                SaveSuspendData();

                if (quizDataMgr.IsNeedBuildQuizData())
                {
                    UIManager.Instance.FadeOut( -1.0f, 0.0f, true );
                    quizDataMgr.ResetReservedQuizBuf();
                    battleState = BattleState.BS_WAIT_BUILD_QUIZ_DATA;
                }
                else
                {
                    battleState = BattleState.BS_SELECT_KIND_2;
                }
                break;
            // Shows the lock-on marker 0.8 s after the turn UI animation began, and runs the panel
            // effect once unless a tutorial arrow is on screen.
            case BattleState.BS_SELECT_KIND_2: 

                LockonMarker lockon = deckMgr.getLockonMarker();
                if( lockon != null && lockon.IsCallSetVisible() ) {
                    var tp   = DateTime.Now - btlDeckInfo.timeUIAnimeStart;
                    if( tp.TotalSeconds > 0.8f ) {
                        lockon.SetVisible( true, true );
                    }
                }

                if ( !isDrumEffectDone) {
                    TutorialArrow tutorialArrow = base.gameObject.GetComponent<TutorialArrow>();
                    bool isDispTutorialArrow = (tutorialArrow == null || tutorialArrow.IsDispArrow == false);
                    if( isDispTutorialArrow ) 
                    {   // チュートリアルが表示されているならドラムシャッフルしない
                        uiMgr.KindButtonEffect();
                    }
                    isDrumEffectDone = true;
                }

                break;


            // A first-attacking enemy announces itself, and its turn starts once the name display
            // ends.
            case BattleState.BS_ENEMY_FIRST_ATTACK:
                battleState = BattleState.BS_ENEMY_FIRST_ATTACK_WAIT;
                enemySkillMgr.AnnounceEnemyFirstAttack();
                break;
            case BattleState.BS_ENEMY_FIRST_ATTACK_WAIT:
                if (!enemySkillMgr.IsDispEnemySkillName)
                {
                    battleState = BattleState.BS_ENEMY_TURN;
                }
                break;
        }
    }

    /// <summary>
    /// Picks the next scene and, outside the introduction, reports the result with sub-quest flags
    /// (all false on a loss), one flag per drop list that holds a valid boss part drop, and the
    /// stored answer records. The callbacks handle success or failure. The introduction only
    /// requests its scene change.
    /// </summary>
    protected virtual void EndBattle()
    {
        bool isTutorial = deckMgr.IsIntroduction;
        if (isTutorial)
        {
            nextScene = SceneType.ST_EVENT;
            battleState = BattleState.BS_CHANGE_SCENE_REQ;
        }
        else if (isBattleClear)
        {
            if(EventUtil.IsOccurringJobEndEvent(deckMgr.JobType, deckMgr.questID))
            {
                nextScene = SceneType.ST_EVENT;
            }
            else
            {
                nextScene = SceneType.ST_RESULT;	
            }
        }
        else
        {
            nextScene = SceneType.ST_AREA;
        }
        if(!isTutorial)
        {
            bool[] questClearFlags = subQueMgr.GetSubQuestClearFlags();
            if(!isBattleClear) {
                for( int i=0; i<questClearFlags.Length; ++i ) {
                    questClearFlags[ i ] = false;
                }
            }
            VBattleData btlData = DataManager.GetVBattle();
            JobType jobType = btlData.JobType;
            ushort jobID = btlData.JobID;
            BattleResult result = (isBattleClear) ? BattleResult.BR_CLEAR : BattleResult.BR_LOSE;
            // Ten flags, one per drop list index 0 to 9; a list with a valid boss part drop sets
            // its flag.
            bool[] destroyFlags = new bool[10];
            for(int i = 0; i < 10; ++i) {
                DropDataList dataList = questData.GetDropDataList(i);
                if(dataList != null) {
                    List<DropDataList.DropData> l = dataList.GetDropDataList();
                    for(int j = 0; j < l.Count; ++j) {
                        DropDataList.DropData data = l[j];
                        if( data.isValid && data.isBossParts) {
                            destroyFlags[i] = true;
                        }
                    }
                }
                else {
                    destroyFlags[i] = false;
                }
                Debug.Log(String.Format("**************** DESTROY FLAG **************** \n {0}", destroyFlags[i]));
            }
            
            uint c4 = (uint)quiz4SelCorrectRatio.Count;
            uint c2 = (uint)quiz2SelCorrectRatio.Count;
            
            bool isChangeTutFlag = (TutorialManager.IsTutorialInEndBattle(jobType, jobID) && isBattleClear == true);
            NetUtil.EndBattle(jobType, jobID, result, destroyFlags, questClearFlags, c4, quiz4SelCorrectRatio.ToArray(), c2, quiz2SelCorrectRatio.ToArray(),
                              isChangeTutFlag, CB_SEND_END_BATTLE_SUCCESS, CB_SEND_END_BATTLE_FAILED);
            
            UIManager.Instance.FadeOut( -1.0f,0.0f, false );

            // チュートリアル特殊処理
            if( !isBattleClear
               && TutorialManager.IsTutorialInEndBattle(jobType, jobID)
               && TutorialManager.TutorialProgress == eTutorial.BTL_BOSS_BREAK ) {
                TutorialManager.TutorialBossDefeat();
            }

            battleState = BattleState.BS_WAIT_END_BATTLE;
        }
    }

    /// <summary>
    /// Runs after a successful continue request: restarts the UI, recomputes the phase and resets
    /// the dialog and music, after which BS_CONTINUE_OPERATE revives the deck.
    /// </summary>
    protected void ExecContinue()
    {
        uiMgr.StartBattle(false, this, true);
        SetPhase();
        battleState = BattleState.BS_CONTINUE_OPERATE;
        yesNoDialogState = BattleContinueState.NONE;
        ChangeBGM();
    }

    protected void YesNoDialogCallbackEndBattle(bool isYes)
    {
        if (isYes)
        {
            EndBattle();
        }
        else
        {
            battleState = BattleState.BS_BACK_TITLE;
        }
    }


    /// <summary>
    /// Success clears the sent records before the scene change. Failure keeps them, stores the
    /// message and shows a retry dialog that either calls EndBattle again or returns to the title.
    /// </summary>
    protected bool CB_SEND_END_BATTLE_SUCCESS(Proto _proto, object _param)
    {
        Debug.Log("戦闘終了送信成功");
        battleState = BattleState.BS_CHANGE_SCENE_REQ;
        quiz4SelCorrectRatio.Clear();
        quiz2SelCorrectRatio.Clear();
        UIManager.Instance.FadeIn();
        return NetUtil.CB_END_BATTLE_SUCCESS(_proto, _param);
    }

    protected bool CB_SEND_END_BATTLE_FAILED(Proto _proto, object _param)
    {
        Debug.Log("戦闘終了送信失敗");
        JSONPack pack = (JSONPack)_param;
        battleState = BattleState.BS_CONFIRM_RETRY_END_BTL;
        errorMessage = NetErrorDialog.GetErrorMessage(pack);
        UIManager.Instance.FadeIn();
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// Yes sends the mid-battle records again, No returns to the title.
    /// </summary>
    protected void YesNoDialogCallbackNet(bool isYes) {
        battleState = (isYes) ? BattleState.BS_SEND_CORRECT_WAIT : BattleState.BS_BACK_TITLE;        
    }

    /// <summary>
    /// Success returns to panel selection and clears the sent records. Failure keeps them, so a
    /// retry sends the same data.
    /// </summary>
    protected bool CB_SEND_CORRECT_RATIO_SUCCESS(Proto _proto, object _param)
    {
        Debug.Log("正答率送信成功");

        battleState = BattleState.BS_SELECT_KIND;
        UIManager.Instance.FadeIn();
        quiz4SelCorrectRatio.Clear();
        quiz2SelCorrectRatio.Clear();
        return NetUtil.CB_MIDDLE_BATTLE_SUCCESS(_proto, _param);
    }

    protected bool CB_SEND_CORRECT_RATIO_FAILED(Proto _proto, object _param)
    {
        Debug.Log("正答率送信失敗");
        JSONPack pack = (JSONPack)_param;
        battleState = BattleState.BS_CONFIRM_RETRY;
        errorMessage = NetErrorDialog.GetErrorMessage(pack);
        UIManager.Instance.FadeIn();
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// A successful continue request resumes play through ExecContinue. A failure stores the
    /// message, and BS_SEND_CONTINUE_FAILED offers a resend or a return to the title.
    /// </summary>
    protected bool CB_SEND_CONTINUE_SUCCESS(Proto _proto, object _param)
    {
        Debug.Log("コンティニュー処理送信成功");
        ExecContinue();
        return NetUtil.CB_CONTINUE_SUCCESS(_proto, _param);
    }

    protected bool CB_SEND_CONTINUE_FAILED(Proto _proto, object _param)
    {
        Debug.Log("コンティニュー処理送信失敗");
        JSONPack pack = (JSONPack)_param;
        battleState = BattleState.BS_SEND_CONTINUE_FAILED;
        errorMessage = NetErrorDialog.GetErrorMessage(pack);
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    protected void YesNoDialogCallbackSendContinue(bool isYes) {
        if (isYes)
        {
            SendContinue();
        }else
        {
            battleState = BattleState.BS_BACK_TITLE;
        }
    }

    protected void SendContinue()
    {
        NetUtil.Continue(CB_SEND_CONTINUE_SUCCESS, CB_SEND_CONTINUE_FAILED);
        battleState = BattleState.BS_SENDING_CONTINUE;
    }

    /// <summary>
    /// Advances the turn order to the first player, clears bad status, revives the deck, refreshes
    /// the UI and phase, and drops skill-forced panel factors. SetPhase changes the state here, so
    /// the BS_CONTINUE_OPERATE case runs this once.
    /// </summary>
    protected void ContinueOperate()
    {
        while (btlDeckInfo.GetActiveUnit().isEnemy)
        {
            btlDeckInfo.ShiftTurn();
        }
        btlDeckInfo.UpdateUIActiveTurn(0.3f);
        deckMgr.ClearBadStatus();// プレイHP全回復　ステータスバッドは全部消す
        deckMgr.Revive();
        uiMgr.PlayerUpdateHpGauge();
        uiMgr.UpdatePlayerStatus();

        uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
        SetPhase();
        CheckEnableSpSkill();

        ReestQuizSkillFactor();
        UpdateActiveUnitInfo();
    }

    public bool IsContinueConfirming()
    {
        return (battleState == BattleState.BS_PLAYER_LOSE_CONFIRM);
    }

    /// <summary>
    /// Dialog flow after a loss. It offers a continue. Yes with at least one Hougyoku sends the
    /// request, Yes without any offers a purchase, and No asks about retiring. Confirming the
    /// retire leads to tips, and declining asks about continuing again. When the purchase menu
    /// closes, the flow restarts at NONE. Each CONFIRMING step waits for a callback.
    /// </summary>
    protected void UpdateContinuConfirm()
    {
        switch (yesNoDialogState)
        {
            case BattleContinueState.NONE:
                uiMgr.EndBattle();
                string msg1 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_CONTINUE00_YN);
                string msgCont = string.Format(msg1, 1, DataManager.GetVPlayer().Hougyoku);
                if (btlConfirmDlg.OnCreate(msgCont, this.YesNoDialogCallback, false, UILayer.LAYER_FRONT))
                {
                    yesNoDialogState = BattleContinueState.CONTINUE_CONFIRMING;
                }   
                break;
            case BattleContinueState.CONTINUE_CONFIRMING:
                break;
            case BattleContinueState.DECIDE_CONTINUE:
                if (yesNoDialogResult)
                {
                    if (DataManager.GetVPlayer().Hougyoku > 0)
                    {
                        SendContinue();
                    }
                    else
                    {
                        yesNoDialogState = BattleContinueState.SHORTAGE_HOUGYOKU;
                    }
                }
                else
                {
                    yesNoDialogState = BattleContinueState.CONFIRM_RETIRE;
                }
                break;
            case BattleContinueState.CONFIRM_RETIRE:
                string msg2 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_CONTINUE01_YN);
                if (btlConfirmDlg.OnCreate(msg2, this.YesNoDialogCallback2, false, UILayer.LAYER_FRONT))
                {
                    yesNoDialogState = BattleContinueState.RETIRE_CONFIRMING;
                }   
                break;
            case BattleContinueState.RETIRE_CONFIRMING:
                break;
            case BattleContinueState.DECIDE_RETIRE:
                if (yesNoDialogResult)
                {
                    eneWaitTimer = Time.time;
                    battleState = BattleState.BS_TIPS_PRE_WAIT;
                    uiMgr.SetButtonDeactive(false);
                }
                else
                {
                    yesNoDialogState = BattleContinueState.RECONFIRM_CONTINUE;
                }
                break;
            case BattleContinueState.RECONFIRM_CONTINUE:
                string msg4 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_CONTINUE00_YN);
                string msg5 = string.Format(msg4, 1, DataManager.GetVPlayer().Hougyoku);
                if (btlConfirmDlg.OnCreate(msg5, this.YesNoDialogCallback, false, UILayer.LAYER_FRONT))
                {
                    yesNoDialogState = BattleContinueState.CONTINUE_CONFIRMING;
                }   
                break;
            case BattleContinueState.SHORTAGE_HOUGYOKU:
                string msg6 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_CONTINUE00_SHORTAGE);
                if (btlConfirmDlg.OnCreate(msg6, this.YesNoDialogCallback3, false, UILayer.LAYER_FRONT))
                {
                    yesNoDialogState = BattleContinueState.BUY_HOUGYOKU_CONFIRMING;
                }   
                break;
            case BattleContinueState.BUY_HOUGYOKU_CONFIRMING:
                break;
            case BattleContinueState.DECIDE_BUY_HOUGYOKU:
                if (yesNoDialogResult) {
                    if (UIManager.Instance.CreatePurchaseMenu(this.ClickedPurchaseBtn)) {
                        yesNoDialogState = BattleContinueState.PURCASING_HOUGYOKU;
                    }
                }
                else {
                    string msg7 = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_CONTINUE00_YN);
                    string msg8 = string.Format(msg7, 1, DataManager.GetVPlayer().Hougyoku);
                    if (btlConfirmDlg.OnCreate(msg8, this.YesNoDialogCallback, false, UILayer.LAYER_FRONT))
                        yesNoDialogState = BattleContinueState.CONTINUE_CONFIRMING;  
                }
                break;
            case BattleContinueState.PURCASING_HOUGYOKU:
                if (!UIManager.Instance.IsActivePurchaseMenu()) {
                    yesNoDialogState = BattleContinueState.NONE;
                }
                break;
        }
    }

    /// <summary>
    /// Returns null when no panel is selected.
    /// </summary>
    public QuizData GetCurrentQuizData() {
        return (IsValidQuizSlot(selectKindNo)) ? quizData[selectKindNo] : null;
    }

    /// <summary>
    /// Drives the answer and fever timers from the wall clock. Colour is 0 inside the quick window,
    /// 3 when less than the window remains, 2 past half the answer time, else 1; for example 20 s
    /// and a 5 s window at 12 s elapsed leave 8 s, under half, so 2. On answer timeout the streak
    /// resets, a miss is recorded and the enemy turn starts. In fever the same rules use the fever
    /// time, with the half mark still taken from the answer time.
    /// </summary>
    public void UpdateAnswerTimer()
    {
        DateTime endTime = DateTime.Now;
        TimeSpan diffTime = endTime - startAnswerSelectTime;

        switch (battleState)
        {
        case BattleState.BS_SELECT_ANSWER:
        {
            TimeSpan leftTime = answerTimeSpan - diffTime;
            float timeRatio = (float)(answerTimeSpan.Ticks - diffTime.Ticks) / (float)answerTimeSpan.Ticks;  
                float leftSecond = leftTime.Ticks / (float)TimeSpan.TicksPerSecond;
                float answerSecond = answerTimeSpan.Ticks / (float)(TimeSpan.TicksPerSecond * 2);

                int color = (diffTime <= AnswerBonusTime) ? 0 : (leftTime < AnswerBonusTime) ? 3 : (leftSecond < answerSecond) ? 2 : 1;
                uiMgr.UpdateAnswerTimeGauge(timeRatio, color, leftSecond);

                //timeout
                if (diffTime > answerTimeSpan)
                {
                    fourSelContinuousCorrectNum = 0;
                    deckMgr.FourSelContinuousCorrectNum = fourSelContinuousCorrectNum;
                    uiMgr.UpdateAnswerTimeGauge(0f, color, 0f);
                    battleState = BattleState.BS_ENEMY_TURN;

                    uiMgr.SetKindBtnPanel();

                    // 不正解前提の補正を時間切れで行う
                    UnitPlayer activeUnit = (UnitPlayer)btlDeckInfo.GetActiveUnit();
                    deckMgr.ApplySkill( activeUnit, false, true );

                    uiMgr.DispDiscorrectEff();
                    foreach( UnitEnemy enemy in UnitEnemys ) {
                        EnemyStillManager enemyStill = enemy.GetComponent<EnemyStillManager>();
                        if( enemyStill != null ) {
                            enemyStill.SetVisibleUIParts(true);
                        }
                    }

                    AnswerTimeupOperation();
                }
        } break;
        case BattleState.BS_FEVER_MODE:
        case BattleState.BS_FEVER_WAIT_OX_EFFCT:
        {
            
            TimeSpan leftTime = feverTimeSpan - diffTime;
            float timeRatio = (float)(feverTimeSpan.Ticks - diffTime.Ticks) / (float)feverTimeSpan.Ticks;
            float leftSecond = (float)leftTime.Ticks / (float)TimeSpan.TicksPerSecond;
            float answerSecond = (float)answerTimeSpan.Ticks / (float)(TimeSpan.TicksPerSecond * 2);

            int color = (diffTime <= AnswerBonusTime) ? 0 : (leftTime < AnswerBonusTime) ? 3 : (leftSecond < answerSecond) ? 2 : 1;

            UpdateFeverFrameEffect(timeRatio);
            uiMgr.UpdateFeverTimeGauge(timeRatio, color, leftSecond);

            //timeout
            if (diffTime > feverTimeSpan)
            {
                uiMgr.UpdateFeverTimeGauge(0, color, 0);
                battleState = BattleState.BS_FEVER_ATTACK;
            }

        } break;
        default:
            break;
        }
    }

    //フィーバーフレームエフェクト
    protected void UpdateFeverFrameEffect(float ratio)
    {
        // Shows stronger frames as fever time runs out, one stage per quarter of the remaining
        // ratio. Each stage is requested once, at angles 0 and 180, and the previous stage is
        // removed a little later, below 0.65, 0.4 and 0.15. Stage 0 only sets its flag and
        // requests no effect.
        int posx = UIManager.Instance.ImageWidth / 2;
        int posy = UIManager.Instance.ImageHeight / 2;

        if (ratio > 0.75f)
        {
            if (!isFeverFrameEffectRequest[0])
            {
                isFeverFrameEffectRequest[0] = true;
            }
        }
        else if (ratio > 0.50f)
        {
            if (!isFeverFrameEffectRequest[1])
            {
                isFeverFrameEffectRequest[1] = true;

                EffectRequestParam param1 = new EffectRequestParam(
                    EffectID.EFF_FEVER_FRAME_1,
                    posx, posy, 0,
                    EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effMgr.RequestEffect(param1);

                EffectRequestParam param3 = new EffectRequestParam(
                    EffectID.EFF_FEVER_FRAME_1,
                    posx, posy, 180,
                    EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effMgr.RequestEffect(param3);
            }

            if (ratio < 0.65f && isFeverFrameEffectRequest[0])
            {
                effMgr.RemoveEffectObject(EffectID.EFF_FEVER_FRAME_0);
                isFeverFrameEffectRequest[0] = false;
            }
        }
        else if (ratio > 0.25f)
        {
            if (!isFeverFrameEffectRequest[2])
            {
                isFeverFrameEffectRequest[2] = true;

                EffectRequestParam param1 = new EffectRequestParam(
                    EffectID.EFF_FEVER_FRAME_2,
                    posx, posy, 0,
                    EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effMgr.RequestEffect(param1);

                EffectRequestParam param3 = new EffectRequestParam(
                    EffectID.EFF_FEVER_FRAME_2,
                    posx, posy, 180,
                    EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effMgr.RequestEffect(param3);
            }

            if (ratio < 0.4f && isFeverFrameEffectRequest[1])
            {
                effMgr.RemoveEffectObject(EffectID.EFF_FEVER_FRAME_1);
                isFeverFrameEffectRequest[1] = false;
            }
        }
        else
        {
            if (!isFeverFrameEffectRequest[3])
            {
                isFeverFrameEffectRequest[3] = true;

                EffectRequestParam param1 = new EffectRequestParam(
                    EffectID.EFF_FEVER_FRAME_3,
                    posx, posy, 0,
                    EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effMgr.RequestEffect(param1);

                EffectRequestParam param3 = new EffectRequestParam(
                    EffectID.EFF_FEVER_FRAME_3,
                    posx, posy, 180,
                    EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
                effMgr.RequestEffect(param3);
            }

            if (ratio < 0.15f && isFeverFrameEffectRequest[2])
            {
                effMgr.RemoveEffectObject(EffectID.EFF_FEVER_FRAME_2);
                isFeverFrameEffectRequest[2] = false;
            }
        }

        
    }

    /// <summary>
    /// Looks up an in-battle tutorial if none is pending. For the after-skill and after-fever cases
    /// it starts loading the event, marking a battle end when no enemy is alive; for the boss case
    /// it does so only while the boss is panicking. Returns true when an event takes over, which
    /// makes ShiftTurn return early.
    /// </summary>
    protected bool CheckInBattleEvent()
    {
        bool btlEvent = false;
        int areaId = deckMgr.areaID;
        int questId = deckMgr.questID;

        if (tutorialEvent == null)
        {
            tutorialEvent = btlTutorial.IsExecuteTutorial(areaId, questId, battleNo, BattleTutorial.TutTiming.IN_BATTLE);
        }

        if (tutorialEvent != null && tutorialEvent.tutTiming == BattleTutorial.TutTiming.IN_BATTLE)
        {
            Debug.Log("event exist");
            switch( tutorialEvent.tutProgress ) {
            case eTutorial.BTL_TAMAFURI_AFTER:
            case eTutorial.BTL_MUSUHI_AFTER:
                battleState = BattleState.BS_EVENT_LOAD;
                tutorialEvent.tutTreat = IsEnemyAlive() ? BattleTutorial.TutTreat.NONE : BattleTutorial.TutTreat.BATTLE_END;    // ここで敵全滅のケース
                btlEvent = true;
                break;
            case eTutorial.BTL_BOSS_BREAK:
                Debug.Log( string.Format("isPanic :: {0}", enemyStatus[0].IsPanic()) );
                if( isBossBattle
                    && enemyStatus[ 0 ].IsPanic() ) {
                    Debug.Log( "boss panic" );
                    battleState = BattleState.BS_EVENT_LOAD;
                    btlEvent = true;
                }
                break;
            }
        }

        return btlEvent;
    }

    /// <summary>
    /// Applies what a finished event asks for, then forgets the event: panel selection, a forced
    /// special skill setup with a full gauge and arrows, a forced fever setup, aiming at a weak
    /// boss part, or a win. The skill and fever setups first advance the turn order until a player
    /// is active.
    /// </summary>
    protected void SetTutorialTreat()
    {
        if (tutorialEvent != null)
        {
            switch (tutorialEvent.tutTreat)
            {
                case BattleTutorial.TutTreat.NONE:
                    break;
                case BattleTutorial.TutTreat.SELECT_KIND:
                    //回答エリア
                    battleState = BattleState.BS_SELECT_KIND;
                    break;
                case BattleTutorial.TutTreat.TAMAFURI:
                {
                    // 強制的にでもアクティブターンさせないと理由なくフィーバー不可になる
                    bool isFix = false;
                    while (btlDeckInfo.GetActiveUnit().isEnemy)
                    {
                        isFix = true;
                        btlDeckInfo.ShiftTurn();
                    }

                    if( isFix ) {
                        btlDeckInfo.UpdateUIActiveTurn( 0.3f );
                    }

                    tutorialArrow.SetEnable(true);
                    tutorialArrow.SetArrowPosition(new Vector2(-300, -300));
                    specialSkillPoint = MaxSpecialSkillPoint;
                    uiMgr.UpdateTamafuriGauge(specialSkillPoint, MaxSpecialSkillPoint);
                    uiMgr.StartBattle(false, this, false);
                    btlDeckInfo.ActivateSpSkillBtn(true, MaxSpecialSkillPoint);

                    UpdateActiveUnitInfo();
                    SetupTamafuriTutorialArrow();
                    isDispTutorialArrow = true;
                    isTutorialSPSkill = true; 
                }
                    break;
            case BattleTutorial.TutTreat.FEVER:
                {
                    // 強制的にでもアクティブターンさせないと理由なくフィーバー不可になる
                    bool isFix = false;
                    while( btlDeckInfo.GetActiveUnit().isEnemy ) {
                        isFix = true;
                        btlDeckInfo.ShiftTurn();
                    }

                    if( isFix ) {
                        btlDeckInfo.UpdateUIActiveTurn( 0.3f );
                    }

                    deckMgr.SetMaxFeverCounter();
                    uiMgr.UpdateFeverGauge();
                    uiMgr.EndBattle();
                    isDispTutorialArrow = true;
                    tutorialArrow.SetArrowAnimeType( TutorialArrow.AnimeType.LT2RB );
                    tutorialArrow.SetArrowPosition( new Vector2( 500, 478 ) );
                    tutorialArrow.SetEnable( true );
                    isTutorialFever = true;
                }
                    break;
            case BattleTutorial.TutTreat.BREAK_PARTS:
                {
                    //特定部位狙い
                    foreach (var enemy in enemyStatus)
                    {
                        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P)
                        {
                            UnitBossParts parts = (UnitBossParts)enemy;
                            if (parts != null && parts.isWeakPoint == true)
                            {
                                deckMgr.forceTargetSlot = parts.enemyIndex;
                            }
                        }
                    }
                }
                    break;
            case BattleTutorial.TutTreat.BATTLE_END:
                //倒した
                battleState = BattleState.BS_PLAYER_WIN;
                UnitBase unitBase = btlDeckInfo.GetActiveUnit();
                deckMgr.NextPhase(unitBase);
                break;
            default:
                break;
            }

            tutorialEvent = null;
        }
    }

    /// <summary>
    /// Adds an effect-only arrow over each turn entry whose special skill can fire, filling
    /// tamafuriTutorialArrow from slot 0.
    /// </summary>
    protected void SetupTamafuriTutorialArrow()
    {
        int idx = 0;
        for (int i = 0; i < btlDeckInfo.ActiveUnitTurn.Count; i++)
        {
            if (IsEnableSpecialSkill(btlDeckInfo.ActiveUnitTurn[i].unit))
            {
                tamafuriTutorialArrow[idx] = base.gameObject.AddComponent<TutorialArrow>();
                tamafuriTutorialArrow[idx].OnCreate(TutorialArrow.ArrowDirection.UP);
                tamafuriTutorialArrow[idx].SetEnable(true);
                tamafuriTutorialArrow[idx].SetOnlyEffect(true);
                tamafuriTutorialArrow[idx].SetEffect3DPos(btlDeckInfo.ActiveUnitTurn[i].btlUnitTurn.GetTurnSpritePos());
                ++idx;
            }
        }
    }

    protected void DestroyTamafuriTutorialArrow()
    {
        for (int i = 0; i < 5; i++)
        {
            if(tamafuriTutorialArrow[i])
            {
                tamafuriTutorialArrow[i].SetEnable(false);
            }
        }
    }

    /// <summary>
    /// Also shows the main tutorial arrow only while the fever tutorial is active.
    /// </summary>
    protected void SetVisibleTamafuriTutorialArrow(bool isVisible)
    {
        for (int i = 0; i < 5; i++)
        {
            if (tamafuriTutorialArrow[i]) {
                tamafuriTutorialArrow[i].SetEnable(isVisible);
            }
        }

        if (tutorialArrow != null)
        {
            tutorialArrow.SetEnable(isTutorialFever);
        }
    }

    /// <summary>
    /// Removes all four frame stages by effect id.
    /// </summary>
    protected void DestroyFeverFrameEffect()
    {
        Debug.Log("Destroy Eff Request !");
        effMgr.RemoveEffectObject(EffectID.EFF_FEVER_FRAME_0);
        effMgr.RemoveEffectObject(EffectID.EFF_FEVER_FRAME_1);
        effMgr.RemoveEffectObject(EffectID.EFF_FEVER_FRAME_2);
        effMgr.RemoveEffectObject(EffectID.EFF_FEVER_FRAME_3);
    }

    /// <summary>
    /// Records a timed-out answer as wrong. Subclasses may add to it.
    /// </summary>
    protected virtual void AnswerTimeupOperation()
    {
        S_QUIZ_DATA tempRatio = new S_QUIZ_DATA();
        tempRatio.SetData( quizData[selectKindNo].quizKind, quizData[selectKindNo].quizDataID, false);
        quiz4SelCorrectRatio.Add(tempRatio);
    }

    /// <summary>
    /// Plays the boss track once the boss wave has started, else the normal battle track.
    /// </summary>
    protected virtual void ChangeBGM() {
        SoundManager.Instance.PlayBGM(isBossBattle ? BossBattleBGMLabel : BattleBGMLabel);
    }

    public virtual void AddDefeatNum() { }

    /// <summary>
    /// Caches the deck and effect singletons when the component is created, before the setup
    /// methods use them.
    /// </summary>
    private void Awake() {
        deckMgr = DeckManager.Instance;
        effMgr  = EffectManager.Instance;
    }

    /// <summary>
    /// Steps of the continue dialog flow. The DECIDE_ values are set by the dialog callbacks and
    /// handled by UpdateContinuConfirm.
    /// </summary>
    protected enum BattleContinueState {
        NONE = 0,
        CONTINUE_CONFIRMING,
        DECIDE_CONTINUE,
        CONFIRM_RETIRE,
        RETIRE_CONFIRMING,
        DECIDE_RETIRE,
        RECONFIRM_CONTINUE,
        SHORTAGE_HOUGYOKU,
        BUY_HOUGYOKU_CONFIRMING,
        DECIDE_BUY_HOUGYOKU,
        PURCASING_HOUGYOKU,
        MAX_CONTINUE_STATE,
    }

    /// <summary>
    /// IsEnableInputState and IsValidBattleState compare against this order. BS_SHIFT and
    /// BS_PLAYER_TURN are aliases, and states after MAX_BATTLE_STATE_NUM count as invalid.
    /// </summary>
    public enum BattleState {
        BS_START = 0,
        BS_SHIFT = BS_START,
        BS_SELECT_KIND,
        BS_SELECT_KIND_2,
        BS_SELECT_ANSWER,
        BS_FEVER_MODE,
        BS_EFFECT,
        BS_PLAYER_TURN = BS_EFFECT,
        BS_PLAYER_EFFECT,
        BS_PLAYER_EFFECT_WAIT,
        BS_ENEMY_DAMAGE_WAIT,
        BS_PLAYER_SKILL_EFFECT,
        BS_ENEMY_TURN,
        BS_ENEMY_TURN_AFTER_DISCORRECT,
        BS_ENEMY_EFFECT,
        BS_ENEMY_EFFECT_WAIT,
        BS_PLAYER_DAMAGE_EFF,
        BS_PLAYER_DAMAGE_EFF_WAIT,
        BS_PLAYER_SKILL_DAMAGE_EFF,
        BS_PLAYER_SKILL_DAMAGE_EFF_WAIT,
        BS_SET_QUESTION,
        BS_WAIT_BUILD_QUIZ_DATA,
        BS_JUDGE_ANSWER,
        BS_FEVER_MODE_YESNO,
        BS_ENTER_FEVER_MODE,
        BS_FEVER_WAIT_OX_EFFCT,
        BS_FEVER_WAIT_OX_EXCELLENT_EFFCT,
        BS_FEVER_ATTACK,
        BS_FEVER_ATTACK_EFFECT,
        BS_FEVER_ATTACK_EFFECT_2,
        BS_SELECT_ANSWER_IN,
        BS_SPSKILL_YESNO,
        BS_SPSKILL_EFFECT,
        BS_SPSKILL_EXEC,
        BS_MENU,
        BS_FIRST_CHECK_EVENT,
        BS_CHECK_EVENT,
        BS_FIRST_EVENT_LOAD,
        BS_EVENT_LOAD,
        BS_FIRST_EVENT_LOAD_WAIT,
        BS_EVENT_LOAD_WAIT,
        BS_FIRST_EVENT_RES_LOAD,
        BS_EVENT_RES_LOAD,
        BS_FIRST_EVENT_RES_LOAD_WATI,
        BS_EVENT_RES_LOAD_WAIT,
        BS_FIRST_EVENT,
        BS_EVENT,
        BS_FIRST_EVENT_RUNNING,
        BS_EVENT_RUNNING,
        BS_BATTLE_START,
        BS_PLAYER_CORRECT_WAIT,
        BS_PLAYER_DISCORRECT_WAIT,
        BS_FINISH_WAIT,
        BS_ENCOUNTER_WAIT,
        BS_ENCOUNTER_END,
        BS_ENEMY_FIRST_ATTACK,
        BS_ENEMY_FIRST_ATTACK_WAIT,
        BS_ENCOUNT_EFFECT,
        BS_ENCOUNT_EFFECT_WAIT,
        BS_WAIT_QUEST_CLEAR_EFF,
        BS_WAIT_QUEST_MISS_EFF,
        BS_PLAYER_WIN,
        BS_PLAYER_LOSE,
        BS_PLAYER_LOSE_WAIT,
        BS_PLAYER_LOSE_CONFIRM,
        BS_WAIT_PARTS_BREAK,
        BS_WAIT_PARTS_REVIVE,
        BS_PLAYER_MOVE,
        BS_END_PLAYER_MOVE,
        BS_TIPS_WAIT,
        BS_TIPS_PRE_WAIT,
        BS_TIPS_PRE_WAIT2,
        BS_CHANGE_SCENE,
        BS_CHANGE_SCENE_EXEC,
        BS_CHANGE_SCENE_REQ,
        BS_CONTINUE_OPERATE,
        BS_WAIT_MINUTES,
        BS_WAIT_MINUTES_PLAYER,
        BS_SEND_CORRECT_WAIT,
        BS_WAIT_CORRESPOND,
        BS_CONFIRMING_RETRY,
        BS_CONFIRMING_RETRY_END_BTL,
        BS_CONFIRM_RETRY,
        BS_BACK_TITLE,
        BS_WAIT_END_BATTLE,
        BS_CONFIRM_RETRY_END_BTL,
        BS_SENDING_CONTINUE,
        BS_SEND_CONTINUE_FAILED,
        BS_CONFIRM_RETRY_SEND_CONTINUE,
        BS_SUSPEND_WAIT_FADE,
        BS_LOAD_BOSS_STILL_WAIT_SUSPEND,
        BS_WAIT_ENEMY_APPEAR_BTL_SUSPEND,
        MAX_BATTLE_STATE_NUM,
        BS_TRAINING_DISP_INTERIM_REPORT,
        BS_TRAINING_FINAL_QUESTION_EFF_WAIT,
        INVALID_BATTLE_STATE = -1,
    }
}
