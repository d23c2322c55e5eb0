/*
 * Holds the player's side of a battle in one persistent singleton component: five deck member
 * units, a shared hit-point pool summed from them, the fever gauge, buffs and ailments, attack
 * target slots and the selected quest's IDs. Battle code calls InitBattle or
 * InitBattleFromSuspendData to run start-of-battle passives and sum HP. During turns it calls
 * SetDamage, ExecHeal, NextPhase and the status methods, and it calls FinalizeBattle to clear
 * per-battle state. Incoming damage passes through leader guards, passive guards, defense buffs,
 * stand buffs, ailment multipliers and a random factor before the shared HP drops. The hitPoint
 * and feverCounter setters push changes to the HP gauge and fever effects, so scene scripts must
 * be attached through the Set methods before damage or heals run.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckManager : MonoBehaviour
{
    /// <summary>
    /// Plain holder for one training result: order, defeat count, answer time and correct count.
    /// ResetData returns every field to the values a new instance starts with.
    /// </summary>
    public class TrainingData
    {
        public TrainingOrder order = TrainingOrder.INVALID_TRAINING_ORDER;

        public int defeatNum;
        public int answerTime;
        public int correctNum;

        public TrainingData()
        {
        }

        public void ResetData()
        {
            order		= TrainingOrder.INVALID_TRAINING_ORDER;
            defeatNum	= 0;
            answerTime	= 0;
            correctNum	= 0;
        }

        public void SetData(TrainingOrder _order, int num, int ansTime, int correct)
        {
            order		= _order;
            defeatNum	= num;
            answerTime	= ansTime;
            correctNum	= correct;
        }
    }
    public const int MAX_DECK_MEMBER_NUM = 5;
    /// <summary>
    /// LEADER is slot 0 and FRIEND is the last slot, 4, so deckMember[(int)MemberType.X] picks the
    /// leader or the helper; slots 1 to 3 hold the other deck members.
    /// </summary>
    public enum MemberType { LEADER = 0, FRIEND = MAX_DECK_MEMBER_NUM - 1 }	// リーダーと助っ人の枠

    private const float FEVER_BONUS_RATE = 0.15f;
    private const int   DEFAULT_FEVER_GAUGE = 0;
    public const int    INVALID_JOB_ID = -1;
    /// <summary>
    /// Caps validStatus at three entries in AddStatus and bounds the loop that clears
    /// blinkSpriteFlag, which also has three entries.
    /// </summary>
    private const int   MaxSkillNum = 3;
	private const int feverGaugeEffectPosX = 501;
	private const int feverGaugeEffectPosY = 482;
    private const int   BTL_STATUS_INFO_NUM = 3;
    public const int    INVALID_TARGET_SLOT = -1;
	
    /// <summary>
    /// Five units are created once in InitImpl and reused across battles. The slot index is the key
    /// used by GetUnitPlayer, GetPlayerSlot and the suspend data.
    /// </summary>
    private UnitPlayer[] deckMember = new UnitPlayer[MAX_DECK_MEMBER_NUM];

    private int _hitPoint;
    private int maxHitPoint;

    private LockonMarker lockonMarker;

    UILabel			uiLabel;

    private UICountNumber	countNumber;

    private QuakeEffect quakeEffect;	// 揺れエフェクトのスクリプト

    /// <summary>
    /// Handles returned by EffectManager, with -1 meaning no effect. effectHandle tracks the last
    /// heal effect for IsCheckPlayingEffect. feverEffectHandle tracks the looping fever-button
    /// effect, so that effect is requested once and removed once.
    /// </summary>
    private int effectHandle = -1;
    private int feverEffectHandle = -1;

    private int	_ContinuousCorrectCount;	// for 戦闘チュートリアル

    private QuestData	questData = new QuestData();

    /// <summary>
    /// -1 means no quest is chosen, and ResetQuestID puts it back there. SetTerritoryID derives
    /// _areaID and _territoryID from this value.
    /// </summary>
    private int	_questID = -1;
    private int _areaID = -1;
    private int _territoryID = -1;

    private JobType	jobType = JobType.INVALID_JOB_TYPE;

    // 戦闘中シーン再開用
    private int passiveDamage = -1;

    private List<PassiveSkill>		_passiveSkill = new List<PassiveSkill>();
    private PassiveSkillManager		passiveSkillMgr;

    private int		_feverCounter;
    private bool	isDispFeverBtnEffect = false;	// ムスヒゲージが最大になったときのしゅう合わせエフェクト

    private BattleHpGauge	hpGauge;				// 自分のHPゲージ
    private EffectManager	effMgr;					// エフェクトマネージャー
    private BattleUIManager	uiMgr;					// バトルのUI

    private TrainingData	_trainigData	= new TrainingData();

    private	BattleController	_btlCtrl;
    private bool 				isTraining = false;

    private int	_FourSelContinuousCorrectNum;	// 4択正解の連続正解数

    private int	extendReviveTurn;	// 蘇生ターン延長

    private	int			addFeverPointCorrect;
    private	int			addFeverPointDamage;
	
    private bool		_isFriend = false;			// フレンド戦かどうか、ガチャでは使わない
	
    /// <summary>
    /// One flag per validStatus position. AddStatus raises the flag at the index where the new
    /// status lands, and SetBlinkSpriteFlagOFF lowers it.
    /// </summary>
    private bool[]	blinkSpriteFlag = new bool[3];
	

    public List<PassiveSkill> GetPassiveSkill
    {
        get { return _passiveSkill; }
    }

    public TrainingData	trainingData
    {
        get { return _trainigData; }
    }

    public BattleController BtlCtrl
    {
        get { return _btlCtrl; } set { _btlCtrl = value; }
    }

    /// <summary>
    /// Out-of-range indexes read as false instead of throwing, matching the three-entry array.
    /// </summary>
    public bool isBlinkSpriteFlagON(int i)
    {
        if (0<=i && i<3)
        {
            return blinkSpriteFlag[i];
        }
        else
        {
            return false;
        }
    }
    public void SetBlinkSpriteFlagOFF(int i)
    {
        if (0<=i && i<3)
        {
            blinkSpriteFlag[i] = false;
        }
    }


    public int FourSelContinuousCorrectNum
    {
        get { return _FourSelContinuousCorrectNum; }
        set { _FourSelContinuousCorrectNum = value; }
    }

    public void	SetBtlUIManager( BattleUIManager mgr )
    {
        uiMgr = mgr;
    }

    // ムスヒゲージ量
    public int	feverCounter {
        get { int result = _feverCounter; return result; }
        // Two branches keep the full-gauge effects paired. If the gauge starts below max, the
        // value is clamped, and when it lands on max the attention effect plays once and the
        // looping button effect starts. If the gauge starts at max, the setter only erases the
        // button effect when the clamp drops below max. Example with max 100: 90 set to 130 clamps
        // to 100 and starts both effects; 100 set to 60 erases the loop. Writing max again while
        // already full shows nothing new.
        protected set {
            // ムスヒゲージが最大値未満
            if (_feverCounter < maxFeverCounter)
            {
                _feverCounter = Mathf.Clamp(value, 0, maxFeverCounter);

                // ムスヒゲージが最大値になったら
                if (_feverCounter == maxFeverCounter)
                {
                    EffectRequestParam request = new EffectRequestParam(
                        EffectID.EFF_ENABLE_FEVER_ATTENSION, 
                        feverGaugeEffectPosX, 
                        feverGaugeEffectPosY,
                        0,
                        EffectRequestParam.TYPE.UI,
                        EffectRequestParam.LAYER.UI_FG_EFFECT,
                        null);

                    // UIエフェクトの表示
                    if( effMgr != null) effMgr.RequestEffect(request);

                    isDispFeverBtnEffect = true;
                    DispFeverBtnEffect();
                }
            }
            // ムスヒゲージが最大値
            else
            {
                _feverCounter = Mathf.Clamp(value, 0, maxFeverCounter);
                if (_feverCounter < maxFeverCounter)
                {
                    isDispFeverBtnEffect = false;
                    EraseFeverBtnEffect();
                }
            }
            Debug.Log(string.Format("ムスヒゲージ :: {0}", _feverCounter));
        }
    }

    public bool isBattleTutorial
    {
        get;set;
    }

    public void	SetMaxFeverCounter()
    {
        feverCounter = maxFeverCounter;
    }

    public int ExtendReviveTurn
    {
        get { return extendReviveTurn; } set { extendReviveTurn = value; }
    }

    public int MaxFeverCounter
    {
        get { return maxFeverCounter; }
    }


    // バトル調整パラメータ
    private void InitParam()
    {
        // Reads the gauge size and the per-answer and per-hit gain bases from the adjust
        // parameters. These are read only when InitImpl runs, so until then maxFeverCounter keeps
        // its field default of 100.
        AdjustParam	adjustParam = DataManager.Instance.adjust_param;

        maxFeverCounter			= adjustParam.GetValue(E_PARAM.BTL_FEV_GAGE_MAX);

        addFeverPointCorrect	= adjustParam.GetValue(E_PARAM.BTL_FOUR_TRUE_GET_FEVER);
        addFeverPointDamage		= adjustParam.GetValue(E_PARAM.BTL_FOUR_DAMAGED_GET_FEVER);
    }

    protected int	AddFeverPointCorrect(bool bBonus = true, int passivePt = 0)
    {
        // Base gain is addFeverPointCorrect times the product of both fever multipliers,
        // truncated. Example: base 10 with multipliers 1.5 and 1.0 gives 15.
        float multiple	= (float)GetAddFeverPoint();
        int pt			= (int)((float)(addFeverPointCorrect) * multiple);

        int continuousCorrectCount = FourSelContinuousCorrectNum;

        int addPt = 0;
        // 3連続以降は割り増し
        if ( 1 < continuousCorrectCount && bBonus)
        {
            // The streak bonus adds one bonus step per answer after the first and is capped.
            // Example: streak 4, step 2, cap 5 gives min(6, 5) = 5, so 15 becomes 20, and a
            // passive 3 then makes 23. With bBonus false, or a streak of 0 or 1, no bonus is
            // added.
            addPt		= Mathf.Min((continuousCorrectCount - 1) * DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_FOUR_TRUE_GET_FEVER_BONUS), DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_FOUR_TRUE_GET_FEVER_BONUSMAX));
            pt			+= addPt;
        }

        pt += passivePt;	// 正解時の回復ムスヒ加算

        Debug.Log("AddFeverPointCorrect:" + pt +", Additional Bonus:" +addPt + ", Additional Passive:" + passivePt );

        return  pt;
    }

    protected int	AddFeverPointDamage { 
        get { 
            // Same scaling as the correct-answer gain, but with no streak or passive bonus.
            // Example: base 8 with a multiplier product of 0.5 gives 4.
            float multiple	= (float)GetAddFeverPoint();
            int pt			= (int)((float)(addFeverPointDamage) * multiple);

            Debug.Log("AddFeverPointDamager:" + pt );

            return  pt;
        } 
    }

    public void DispFeverBtnEffect()
    {
        // The feverEffectHandle < 0 check stops a second looping effect from stacking if this is
        // called again while the gauge is still full. The flag makes the call do nothing once the
        // gauge has dropped.
        if ( isDispFeverBtnEffect && feverEffectHandle < 0 )
        {
            EffectRequestParam request = new EffectRequestParam(
				EffectID.EFF_ENABLE_FEVER, 
				feverGaugeEffectPosX, 
				feverGaugeEffectPosY,
                0,
                EffectRequestParam.TYPE.UI,
                EffectRequestParam.LAYER.UI_FG_EFFECT,
                null );

            // NGUIエフェクトの表示
            if( effMgr != null) 
            {
                feverEffectHandle = effMgr.RequestEffect(request);
            }
        }
    }

    public void	EraseFeverBtnEffect()
    {
        // Sets the handle back to -1 so DispFeverBtnEffect can request a fresh effect the next
        // time the gauge fills. The handle is cleared even when effMgr is missing.
        if ( feverEffectHandle >= 0 )
        {
            if ( effMgr != null) effMgr.RemoveEffectObject( feverEffectHandle );

            feverEffectHandle = -1;
        }
    }

    // シングルトンを保証するためにはprivateにすべきだけど・・・

    private static DeckManager	_instance = null;
    public static DeckManager Instance
    {
        get
        {
            // Lookup order: an existing component in the scene, then a prefab loaded from
            // Resources under the class name, then a bare GameObject with the component added.
            // Only the last two are parented under a Managers object kept across scene loads.
            // InitImpl runs whenever this getter had to find or create the instance, including
            // when one was found in the scene.
            if( _instance == null ) {
                _instance = FindObjectOfType(typeof(DeckManager)) as DeckManager;
                // シーン上にない場合は生成する
                if(_instance == null)
                {
                    string objName = "prefab/script/" + typeof(DeckManager).ToString();
                    Object loaded = Resources.Load(objName);
                    GameObject prefab = loaded != null ? Instantiate(loaded) as GameObject : null;
                    if(prefab != null)
                    {
                        _instance = prefab.GetComponent<DeckManager>();
                    }

                    if(_instance == null)
                    {
                        prefab = new GameObject(typeof(DeckManager).ToString());
                        _instance = prefab.AddComponent<DeckManager>();
                    }

                    // もしなくても生成させておく
                    GameObject managers = GameObject.Find("Managers");

                    if(managers == null)
                    {
                        managers = new GameObject("Managers");
                    }

                    // 破棄させない
                    DontDestroyOnLoad(managers);

                    _instance.transform.parent = managers.transform;
                }

                _instance.InitImpl();
            }
            return _instance;
        }
    }

    public void Init()
    {
    }

    public void SetLockonMarker( LockonMarker marker )
    {
        lockonMarker = marker;
    }

    public void SetQuakeEffectScript( QuakeEffect script )
    {
        quakeEffect = script;
    }

    /// <summary>
    /// Pushes the current HitPointRate right away, so a gauge attached mid-battle shows the right
    /// fill without waiting for the next hitPoint change.
    /// </summary>
    public void SetHpGaugeScript( BattleHpGauge gauge )
    {
        hpGauge = gauge;

        if (hpGauge != null)
        {
            hpGauge.SetColorChangeType( BattleHpGauge.ColorChangeType.TYPE_PLAYER );
            hpGauge.UpdateGaugeValue( HitPointRate );
        }
    }

    // ３Ｄオブジェクトがあるので、インスタンスの生成のタイミングが違う
    void	InitImpl()
    {
        // Builds the five UnitPlayer children under this object and fills slots 0 to 3 from the
        // last used deck; the friend slot is left for UpdateDeckMember. effMgr is fetched and
        // InitParam runs first because the fever setter and the gain methods read both.
        effMgr = EffectManager.Instance;

        InitParam();

        // プレイヤー分生成
        for (int i=0; i<MAX_DECK_MEMBER_NUM; ++i)
        {
            GameObject obj      = new GameObject();
            deckMember[i]       = obj.AddComponent<UnitPlayer>();
            deckMember[i].name  = typeof(UnitPlayer).ToString() + i.ToString();
            deckMember[i].transform.parent = this.gameObject.transform;
        }

        for (int i = 0; i < MaxSkillNum; i++)
        {
            blinkSpriteFlag[i]= false;
        }

        VMitama[] deckData = MitamaUtil.GetDeckMitama(DataManager.GetVPlayer().LastUsedDeckID);
        // Assumes the returned deck array has at least four entries. Null entries, or a MitamaID
        // of 0, leave that slot as created, with no InitializeParam call.
        for (int i = 0; i < 4; ++i)
		{
            if (deckData[i] != null)
            {
                if (deckData[i].MitamaID != 0)
                {
                    int nID		= deckData[i].MitamaID;
                    int level	= deckData[i].MitamaLevel;
                    deckMember[i].InitializeParam(nID, level);
                }
            }
        }

        DontDestroyOnLoad(this);
    }

    void Start()
    {
    }

    void Update () 
    {
    }

    // プレイヤーINDEXを取得
    public int	GetPlayerSlot( UnitPlayer plyr )
    {
        // Linear search by reference. Returns -1 for null or for a unit that is not one of the
        // five deck members.
        int	slot = -1;

        if (plyr != null)
        {
            for( int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
            {
                if (deckMember[i] == plyr)
                {
                    slot = i;
                    break;
                }
            }
        }
        return	slot;
    }

    static public bool IsValidSlot( int slot )
    {
        return slot >= 0 && slot < MAX_DECK_MEMBER_NUM;
    }

    public UnitPlayer	GetUnitPlayer( int slot )
    {
        if( IsValidSlot( slot ) ) {
            return  deckMember[ slot ];
        }

        return null;
    }

    // リーダー設定
    public UnitPlayer GetLeaderMitama()
    {
        // No bounds check is needed here because LEADER and FRIEND are fixed valid slot indexes.
        return deckMember[(int)MemberType.LEADER];
    }
	
    public UnitPlayer GetFriendLeaderMitama()
    {
        var slot = (int)MemberType.FRIEND;
        return deckMember[slot];
    }

    public UnitPlayer[] GetUnitMitamas()
    {
        return deckMember;
    }

    public void	SetFriendMitama( int id, int level )
    {
    }

    public void	ResetFriendMitama()
    {
        var slot = (int)MemberType.FRIEND;
        deckMember[slot].InitializeParam();
    }

    public void	UpdateDeckMember()
    {
        // Introduction mode loads slots 0 to 3 from deck 0 and leaves the friend slot as it was.
        // Otherwise slots 0 to 3 come from the battle data by slot index, and slot 4 comes from
        // the friend data.
        if (IsIntroduction)
        {
            VMitama[] deckData = MitamaUtil.GetDeckMitama(0);
            for (int i = 0; i < 4; ++i)
            {
                deckMember[i].InitializeParam(deckData[i]);
            }
        }
        else
        {
            for (int i = 0; i < 4; ++i)
            {
                deckMember[i].InitializeParamFromBattleData(i);
            }
            deckMember[(int)MemberType.FRIEND].InitializeParamFriend();
        }
    }

    private void	ResetPassiveSkillParam()
    {
        // Clears passive-driven state before SetPassiveSkill runs again, so passive guards set in
        // an earlier battle are gone before the START passives set them anew.
        extendReviveTurn	= 0;

        ResetAttrGuardPassive();		// 全消去してから開始する
    }

    public void	InitBattle( LeaderSkillManager lSkillMgr, PassiveSkillManager pSkillMgr )
    {
        // Order matters here. The gauge resets, passive state is cleared, and the START passives
        // run before the HP sum is read, so the sum sees each member's maxHitPoint after those
        // passives. Invalid slots are skipped. Example: members with 1200, 900 and 1500 max HP
        // start the deck at 3600 of 3600.
        feverCounter = DEFAULT_FEVER_GAUGE;

        ResetPassiveSkillParam();

        SetPassiveSkill( pSkillMgr );

        hitPoint = 0;
        // リーダーや助っ人もHP総計としてとりあえず足しておく
        for (int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
        {
            if (deckMember[i].IsValidID())
            {
                // リーダースキル：攻撃速度？
                if (i == (int)MemberType.LEADER)
                {
                    deckMember[i].SetLeaderSpeed();
                }
                hitPoint += deckMember[i].maxHitPoint;
            }
        }
        maxHitPoint = hitPoint;

        // _forceTargetSlot is cleared before targetSlot because the targetSlot setter ignores
        // writes while a forced target is set.
        _forceTargetSlot = INVALID_TARGET_SLOT;
        targetSlot = INVALID_TARGET_SLOT;
    }

    bool	UpdateMitamaDataFromSuspendData( UnitPlayer player, BtlSuspend.S_BTL_UNIT_DATA mitamaData )
    {
        return player.InitParamFromSuspendData(mitamaData);
    }

    void SetMitamaStatus(UnitPlayer player, BtlSuspend.S_BTL_UNIT_DATA mitamaData)
    {
        if (player.IsValidID())
        {
            player.InitStatusFromSuspendData(mitamaData);
        }
    }

    delegate bool SetDeckStatusFunc(BattleStatus.Type	type,
                                    int turn,
                                    UnitPlayer player,
                                    Attribute attr = Attribute.INVALID_ATTRIBUTE,
                                    float param1 = 1, float param2 = 1,
                                    int id = 0,
                                    bool isForce = false
                                    );

    /// <summary>
    /// Replays saved statuses through AddStatus or AddBadStatus with isForce true, so passive
    /// immunity in AddBadStatus cannot drop a status that was active when the battle was suspended.
    /// A usePlayerID outside 0 to 4 gives a null player. A null array or delegate makes this do
    /// nothing.
    /// </summary>
    void SetDeckStatus(SetDeckStatusFunc func, BtlSuspend.S_BTL_STATUS[] status)
    {
        if (status != null && func != null)
        {
            for (int i = 0; i < status.Length; ++i)
            {
                BattleStatus.Type	type	= (BattleStatus.Type)status[i].statusID;
                int					turn	= status[i].statusTurn;
                float				param1	= (float)status[i].parameter1;
                float				param2	= (float)status[i].parameter2;
                Attribute			attr	= (Attribute)status[i].attribute;
                UnitPlayer			player	= GetUnitPlayer(status[i].usePlayerID);
                int					skillID = status[i].skillID;

                func(type, turn, player, attr, param1, param2, skillID, true);
            }
        }
    }

    public void	UpdateDeckMemberFromSuspendData( BtlSuspend.S_BTL_DECK_DATA deckData )
    {
        // Slots whose saved data fails to load are reset to empty. After all five slots are
        // restored, deck-wide buffs and ailments are replayed, then per-unit statuses for slots 0
        // to 3; the friend slot gets no per-unit status pass.
        for (int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
        {
            BtlSuspend.S_BTL_UNIT_DATA mitamaData = deckData.deckMember[i];
            if (false == UpdateMitamaDataFromSuspendData( deckMember[i], mitamaData ))
            {
                deckMember[i].InitializeParam();
            }
        }

        // ステータス設定
        SetDeckStatus(AddStatus, deckData.status);
        SetDeckStatus(AddBadStatus, deckData.badStatus);

        // 各ミタマの中でステータス設定が必要なもの
        for (int i = 0; i < MAX_DECK_MEMBER_NUM-1; ++i)
        {
            BtlSuspend.S_BTL_UNIT_DATA mitamaData = deckData.deckMember[i];
            SetMitamaStatus(deckMember[i], mitamaData);
        }

        _isFriend = deckData.isFriend;
    }

    /// <summary>
    /// For each valid member, this hands the unit the manager and runs that member's personal
    /// passives at START timing against the whole deck. Deck-wide passives are then collected into
    /// _passiveSkill and run at START, and SetDefPassiveSkill is called last. pSkillMgr is
    /// dereferenced without a check, so it must not be null.
    /// </summary>
    void	SetPassiveSkill( PassiveSkillManager pSkillMgr )
    {
        passiveSkillMgr = pSkillMgr;

        for (int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
        {
            // キャラクター別の影響
            if (deckMember[i].IsValidID())
            {
                deckMember[i].SetPassiveSkillManager(pSkillMgr);

                List<PassiveSkill> actuateSkills
                    = passiveSkillMgr.GetActuatePersonalPassiveSkill(deckMember[i],
                                                                     deckMember);
                passiveSkillMgr.ExecPersonalPassiveSkill(deckMember[i],
                                                         deckMember,
                                                         actuateSkills,
                                                         PSTiming.START
                                                         );
            }
        }

        // デッキ別の影響
        _passiveSkill = passiveSkillMgr.GetActuateDeckPassiveSkill(deckMember);
        passiveSkillMgr.ExecDeckPassiveSkill(PSTiming.START);
        passiveSkillMgr.SetDefPassiveSkill();
    }

    // サスペンドデータ復元
    public void InitBattleFromSuspendData(	LeaderSkillManager lSkillMgr,
                                            PassiveSkillManager pSkillMgr,
                                            BtlSuspend.S_BTL_DECK_DATA deckData )
    {
        // Rebuilds maxHitPoint the same way InitBattle does, then overwrites current HP and the
        // fever gauge with the saved values instead of starting full and empty. The HP sum reads
        // the deck members, so they need restoring through UpdateDeckMemberFromSuspendData first.
        ResetPassiveSkillParam();

        SetPassiveSkill( pSkillMgr );

        hitPoint = 0;
        // リーダーや助っ人もHP総計としてとりあえず足しておく
        for (int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
        {
            if (deckMember[i].IsValidID())
            {
                // リーダースキル：攻撃速度？
                if (i == (int)MemberType.LEADER)
                {
                    deckMember[i].SetLeaderSpeed();
                }
                hitPoint += deckMember[i].maxHitPoint;
            }
        }
        maxHitPoint = hitPoint;

        // サスペンドデータからHPを設定
        hitPoint		= deckData.hitPoint;
        targetSlot	= INVALID_TARGET_SLOT;

        // This goes through the fever setter, so a saved full gauge restarts the full-gauge
        // effects.
        feverCounter	= deckData.feverPoint;
    }

    public void ClearBadStatus()
    {
        // Clears the deck-wide ailment list and each unit's own ailments; all five slots are
        // touched, valid or not.
        badStatus.Clear();
        for (int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
        {
            deckMember[i].ClearBadStatus();
        }
    }

    public void	ExecFeverHeal( int heal )
    {
        ClearBadStatus();
    }

	public void	ExecHeal( int heal )
    {
        // Caps at maxHitPoint, but the label shows the requested amount. Example: 800 of 1000
        // healed by 500 ends at 1000 and shows 500. SetDamageLabel must have run first, since
        // uiLabel and countNumber are used without a null check. The effect handle is stored for
        // IsCheckPlayingEffect.
        hitPoint = Mathf.Min(hitPoint + heal, maxHitPoint);
        uiLabel.color = Color.green;
        countNumber.SetNumber((uint)heal, false);

        int x = 315;
        int y = 543;
        EffectRequestParam request = new EffectRequestParam(EffectID.EFF_HEAL, x, y,
                                                            0,
                                                            EffectRequestParam.TYPE.UI,
                                                            EffectRequestParam.LAYER.UI_FG_EFFECT,
                                                            null );

        // NGUIエフェクトの表示
        if (effMgr != null)
        {
            effectHandle = effMgr.RequestEffect( request );
        }

        SoundManager.Instance.PlaySE(E_SE.BTL_ATK_CURE, 0.5f);
    }

    private int ApplyDefenseLeaderSkill(Attribute attr, int power)
    {
        int result = power;
        // Runs both leader guard slots in order, and each cuts its percent from the already
        // reduced power using integer math. Example: 1000 with a 30 percent guard for this
        // attribute becomes 700, then a 50 percent all-attribute guard makes it 350. MAX_ATTRIBUTE
        // marks a guard for every attribute, and INVALID_ATTRIBUTE marks an empty slot.
        for (int i = 0; i < 2; ++i)
        {
            bool calc = false;
            if (attrGuard[i].attribute == Attribute.INVALID_ATTRIBUTE) continue;
            if (attrGuard[i].attribute == Attribute.MAX_ATTRIBUTE)
                calc = true;
            else if (attrGuard[i].attribute == attr)
                calc = true;

            if (calc)
            {
                int reduceValue	= power * attrGuard[i].value / 100;
                power			= Mathf.Max(0, power - reduceValue);
            }
        }

        return  power;
    }

    private int ApplyDefensePassiveSkill(Attribute attr, int power)
    {
        int result = power;
        // Same chained cut as the leader guards, but over the passive guard array and computed in
        // float before truncation. Example: 999 with a 30 percent guard cuts 299 and leaves 700.
        for (int i = 0; i < attrGuardPassive.Length; ++i)
        {
            bool calc = false;
            Attribute attribute = attrGuardPassive[i].attribute;

            switch (attribute)
            {
                case Attribute.INVALID_ATTRIBUTE: 
                    continue;
                case Attribute.MAX_ATTRIBUTE:
                    calc = true;
                    break;
                default:  
                    if (attribute == attr)
                    {
                        calc = true;
                    }
                    break;
            }

            if (calc)
            {
                int reduceValue	= (int)((float)power * (float)attrGuardPassive[i].value / 100.0f);
                power			= Mathf.Max(0, power - reduceValue);
            }
        }

        return  power;
    }

    private int ApplyDefenseSkill( Attribute attr, int power )
    {
        int result = power;

        // Collects DEF_UP buffs that match the attack attribute or cover all attributes, then
        // applies them in list order. ATTR_DEF_UP and ALL_DEF_UP cut by parameter1 as a fraction
        // (800 with 0.25 becomes 600), while the invalidation types set the damage to 0. Each
        // applied buff loses a turn on every hit.
        List<BattleStatus> appliedDef = new List<BattleStatus>();
        foreach(var stts in validStatus)
        {
            if (BattleStatus.GetStatusClassify(stts) == BattleStatus.Classify.DEF_UP)
            {
                switch(stts.attribute)
                {
                    case Attribute.INVALID_ATTRIBUTE:
                        continue;
                    case Attribute.MAX_ATTRIBUTE:
                        appliedDef.Add(stts);
                        break;
                    default:
                        if (stts.attribute == attr)
                            appliedDef.Add(stts);
                        break;
                }
            }
        }

        // 防御力はステータス発動数番低い方が(攻撃を)通る
        foreach(var stts in appliedDef)
        {
            bool decStatusValidTurn = true;
            switch(stts.statusType)
            {
                case BattleStatus.Type.ATTR_DEF_UP:
                case BattleStatus.Type.ALL_DEF_UP:
                {
                    {
                        int reduceValue = (int)((float)power * stts.parameter1);
                        power = Mathf.Max(0, power - reduceValue);
                    }
                    break;
                }
                case BattleStatus.Type.ATTR_INVALID:
                case BattleStatus.Type.ALL_INVALID:
                {
                    {
                        power = 0;
                    }
                    break;
                }
            }

            // ターン数減らす
            if(decStatusValidTurn) stts.validTurn--;
        }

        // Expired buffs are pruned from the end so that RemoveAt does not shift entries still to
        // be checked.
        for(int i = validStatus.Count - 1; i >= 0; --i)
        {
            if(validStatus[i].validTurn <= 0)
                validStatus.RemoveAt(i);
        }
        return  power;
    }

    private int ApplyStandFirmSkill( int power )
    {
        // Every STAND buff cuts by its parameter1 fraction, and the cuts chain. Example: 1000 with
        // two 0.5 stands gives 250. No turns are spent here; IsEnableAction spends them.
        int result = power;

        foreach(var stts in validStatus)
        {
            if (stts.statusType == BattleStatus.Type.STAND)
            {
                int reduceValue = (int)((float)power * stts.parameter1);
                power = Mathf.Max(0, power - reduceValue);
            }
        }
        return  power;
    }

    // エレメントダメージ
    public void SetDotDamage(int damage, Color labelColor, EffectID effectID, E_SE seID)
    {
        // Floors at 0 with no guts check, unlike SetDamage, so a damage-over-time tick can bring
        // HP to 0. INVALID_EFFECT_ID skips the effect, and COMMON_END skips the sound.
        hitPoint = Mathf.Max(hitPoint - damage, 0);
        uiLabel.color = labelColor;
        countNumber.SetNumber((uint)damage, false);

        if (effectID != EffectID.INVALID_EFFECT_ID)
        {
            int x = 347;
            int y = 537;
            EffectRequestParam request = new EffectRequestParam(effectID, x, y,
                                                                0,
                                                                EffectRequestParam.TYPE.UI,
                                                                EffectRequestParam.LAYER.UI_FG_EFFECT,
                                                                null );

            // NGUIエフェクトの表示
            if (effMgr != null)
            {
                effMgr.RequestEffect(request);
            }
        }

        if (seID != E_SE.COMMON_END)
        {
            SoundManager.Instance.PlaySE(seID, 0.5f);
        }

        if (quakeEffect != null)
        {
            quakeEffect.StartQuake();
        }
    }

    public void	SetDamageDark(int power)
    {
        // Applies power directly, with no guards, buffs, ailment factors or random factor. Guts
        // keeps HP at 1 or more.
        bool bulkDamage	= power > (MaxHitPoint * (DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_QUAKE_EFFECT) / 100.0f));
        int  minHitPoint = GetGutsFlag() ? 1 : 0;
        hitPoint = Mathf.Max(hitPoint - power, minHitPoint);
        uiLabel.color = Color.red;
        countNumber.SetNumber((uint)power, false);

        var width	= UIManager.Instance.ImageWidth;
        var height	= UIManager.Instance.ImageHeight;
        int x = (int)(width / 2);
        int y = (int)(height / 2);
        EffectRequestParam request = new EffectRequestParam(EffectID.EFF_SUFFER_DMG, x, y,
                                                            0,
                                                            EffectRequestParam.TYPE.UI,
                                                            EffectRequestParam.LAYER.UI_FG_EFFECT,
                                                            null );

        // NGUIエフェクトの表示
        if (effMgr != null)
        {
            effMgr.RequestEffect(request);
        }
    }

    public bool	SetDamage( Attribute attr, int power,bool isSkill = false, bool isWakeUpMitama = true)
    {
        Debug.Log( string.Format( "===================== 被ダメージ計算開始 ====================" ) );
        // When the passive manager invalidates damage, power becomes 0 and killed only picks the
        // reflect sound over the hit sound. The rest of the pipeline still runs on 0.
        bool	killed = false;

        if (passiveSkillMgr.IsInvalidateDamage())
        {
            killed	= true;		// 無敵は倒されるとしない
            power	= 0;
        }

        Debug.Log( string.Format( "***** 元ダメージ::{0:f2}", power) );

        var ses = killed ? E_SE.BTL_SP_REFLECT : E_SE.BTL_ENM_HIT;
        SoundManager.Instance.PlaySE(ses, 0.5f);

        // Order matters: leader guards, then passive guards, then defense buffs, then stand, then the ailment
        // multipliers, then the random factor. Each step rounds down in its own way, so changing
        // the order changes the result.
        power = ApplyDefenseLeaderSkill( attr, power );
        power = ApplyDefensePassiveSkill( attr, power );
        power = ApplyDefenseSkill( attr, power );
        power = ApplyStandFirmSkill( power );

        // Ailment factors are percentages from the adjust parameters, applied in float and
        // compounding. Example: 500 with burn at 120 and freeze at 150 becomes 900. The result is
        // truncated once after all four checks.
        float	baseDamage		= power;

		AdjustParam	adjust_param = DataManager.Instance.adjust_param;

        if (IsBurned())                                                 // 炎上？
        {
            float beforeMagn = baseDamage;
            float factor = adjust_param.GetValue(E_PARAM.BTL_STATUS_BURNING) / 100.0f;
            baseDamage *= factor;
            Debug.Log(string.Format("***** 炎上によるダメージ増加 *****\n元ダメージ::{0:f2} ファクター::{1:f2} → ダメージ::{2:f2}", beforeMagn, factor, baseDamage));
        }

        if (IsBrokenArmor())                                            // 破鎧？
        {
            float beforeMagn = baseDamage;
            float factor = adjust_param.GetValue(E_PARAM.BTL_STATUS_NOGEAR) / 100.0f;
            baseDamage *= factor;
            Debug.Log(string.Format("***** 破鎧によるダメージ増加 *****\n元ダメージ::{0:f2} ファクター::{1:f2} → ダメージ::{2:f2}", beforeMagn, factor, baseDamage));
        }

        if (IsFreeze())                                                 // 凍結？
        {
            float beforeMagn = baseDamage;
            float factor = adjust_param.GetValue(E_PARAM.BTL_STATUS_FREEZING) / 100.0f;
            baseDamage *= factor;
            Debug.Log(string.Format("***** 凍結によるダメージ増加 *****\n元ダメージ::{0:f2} ファクター::{1:f2} → ダメージ::{2:f2}", beforeMagn, factor, baseDamage));
        }

        if (IsSleep())                                                  // 睡眠？
        {
            float beforeMagn = baseDamage;
            float factor = adjust_param.GetValue(E_PARAM.BTL_STATUS_SLEEPING) / 100.0f;
            baseDamage *= factor;
            Debug.Log(string.Format("***** 睡眠によるダメージ増加 *****\n元ダメージ::{0:f2} ファクター::{1:f2} → ダメージ::{2:f2}", beforeMagn, factor, baseDamage));
        }

        power = (int)(baseDamage);

        float	rand	= BattleUtil.GetBattleDamageRandom();
        // The random factor is applied after that truncation. Example: 900 times 0.9 gives 810.
        power = (int)((float)power * rand);

        Debug.Log(string.Format("********************* 最終ダメージ決定 *******************************\n乱数::{0:f2}, 攻撃::{1:f2} → ダメージ::{2:f2}", rand, baseDamage, power));

        // Guts or introduction mode keep at least 1 HP. Otherwise HP can reach 0, and
        // IsPlayerAlive then returns false.
        int minHitPoint = GetGutsFlag() ? 1 : 0;
        if (IsIntroduction)
        {
            minHitPoint = 1;
        }
        // The bulk threshold is a percent of max HP. Example: with 5000 max and a parameter of 20,
        // any hit over 1000 is bulk. The method returns this flag, and the quake effect below
        // starts only for hits that are not bulk.
        bool	bulkDamage	= power > (MaxHitPoint * (DataManager.Instance.adjust_param.GetValue(E_PARAM.BTL_QUAKE_EFFECT) / 100.0f));
        hitPoint = Mathf.Max(hitPoint - power, minHitPoint);
        uiLabel.color = Color.red;
        countNumber.SetNumber((uint)power, false);

        // Stored for ExecCounter, which reflects this amount at the attacking enemy and then
        // resets it to -1.
        passiveDamage = power;

        var width	= UIManager.Instance.ImageWidth;
        var height	= UIManager.Instance.ImageHeight;
        int x = (int)(width / 2);
        int y = (int)(height / 2);
        // isSkill suppresses only the screen-center hit effect; damage, sound and quake still
        // apply.
        if (isSkill == false)
        {
            EffectRequestParam request = new EffectRequestParam(EffectID.EFF_SUFFER_DMG, x, y,
                                                                0,
                                                                EffectRequestParam.TYPE.UI,
                                                                EffectRequestParam.LAYER.UI_FG_EFFECT,
                                                                null );

            // NGUIエフェクトの表示
            if (effMgr != null)
            {
                effMgr.RequestEffect(request);
            }
        }

        if ((!bulkDamage) && (quakeEffect != null))
        {
            quakeEffect.StartQuake();
        }

        // Every hit wakes each valid member unless the caller passes isWakeUpMitama as false.
        if (isWakeUpMitama)
        {
            WakeUpMitama();
        }

        Debug.Log(string.Format("===================== 被ダメージ計算終了 ===================="));
		return	bulkDamage;	// 世界が震えるかどうか
    }

    // 被弾したら目覚める
    private void	WakeUpMitama()
    {
        for (int i = 0; i < MAX_DECK_MEMBER_NUM; i++)
        {
            UnitPlayer player = deckMember[i];
            if (player.IsValidID())
            {
                player.WakeUpMitama();
            }
        }
    }

    // プレイヤーのダメージ表示アニメーションが終了したかどうか
    public bool	IsPlayingDamageEffect { get { return countNumber.IsAnimating; } }

    // エフェクトの再生状態チェック
    public bool IsCheckPlayingEffect
	{
		// Reports on the last heal effect, because effectHandle is set only in ExecHeal. Without
		// an effect manager it returns false.
		get	{
		    return   (effMgr != null)  
                    ? effMgr.IsPlayingEffect(effectHandle) 
                    : false;
        }
	}

    public float HitPointRate
    {
        get {
            // A max of 0 yields 0 instead of dividing by zero. Example: 750 of 1000 gives 0.75.
            return maxHitPoint > 0 
                   ? (float)hitPoint / (float)maxHitPoint
                   : 0;
        }
    }

    // 代理
    protected int hitPoint
    {
        get { return _hitPoint; }
        // No clamping happens here; range checks are the callers' job. UI updates run only while
        // an HP gauge is attached, and the UI manager is updated only inside that branch.
        set {
            _hitPoint = value;

            if ( hpGauge != null ) 
            {
                hpGauge.UpdateGaugeValue( HitPointRate );

                if ((bool)uiMgr == true)
                {
                    uiMgr.PlayerUpdateHpGauge();
                }
            }

            // 死亡判定はバトルコントローラ側の処理
        }
    }

    public int	HitPoint
    { get { return hitPoint; } }

    public int	MaxHitPoint
    { get { return maxHitPoint; } }

    public bool IsPlayerAlive()
    {
        return 0 < hitPoint;
    }

    // 敵のロックオンサインをスロットIDをキーに解除
    public void	InvalidateEnemyTarget( int slot )
    {
        // Clears targeting only when the removed enemy is the current target. The forced slot is
        // cleared first so that the targetSlot write is not ignored.
        if (targetSlot == slot)
        {
            _forceTargetSlot = INVALID_TARGET_SLOT;
            targetSlot = INVALID_TARGET_SLOT;
        }
    }

    // スキルポイント増加率
    public void	SetAddSpSkillPoint( int type, float value )
    {
        // type picks slot 0 or 1 of a two-entry array, and the effective rate is the product of
        // both slots.
        _addSpSkillPoint[ type ] = value;
    }

    public float GetAddSpSkillPoint()
    {
        // Example: 1.2 in one slot and 0.5 in the other give 0.6. The result scales the fever
        // gains as well through GetAddFeverPoint's twin array.
        return _addSpSkillPoint[ 0 ] * _addSpSkillPoint[ 1 ];
    }

    // ムスヒポイント増加率
    public void	SetAddFeverPoint( int type, float value )
    {
        _addFeverPoint[ type ] = value;
    }

    public float GetAddFeverPoint()
    {
        return _addFeverPoint[ 0 ] * _addFeverPoint[ 1 ];
    }

    // ミタマ残留スキル
    public void SetGutsFlag( int type, bool value )
    {
        _gutsFlag[ type ] = value;
    }

    public bool GetGutsFlag()
    {
        // Either source is enough to keep HP at 1 in SetDamage and SetDamageDark.
        return _gutsFlag[0] || _gutsFlag[1];
    }

    // ぶれいくすへる
    public void SetReviveCount( int type, int count )
    {
        // Fills a slot only while it is 0, so a new grant does not overwrite a count that is still
        // unused.
        if ( _reviveCount[ type ] == 0 )
        {
            _reviveCount[ type ] = count;
        }
    }

    public int GetReviveCount()
    {
        return _reviveCount[0] + _reviveCount[1];
    }

    private void DecrementReviveCount()
    {
        // Spends the leader count first, and takes from the passive count only when the leader
        // count is already 0. Example: counts 1 and 2 become 0 and 2, then 0 and 1.
        bool flag = false;
        if ( _reviveCount[0] > 0 )
        {
            _reviveCount[0]--;
            flag = true;
        }

        if ( flag == false )
        {
            _reviveCount[1]--;
        }
    }

    // リブレイス、リブレイサー発動
    public void	ReviveLS()
    {
        // Heals fully first, then spends one revive use.
        Revive();

        DecrementReviveCount();
    }

    // リザレクション、スキル発動
    public void	Revive()
    {
        // Heals by maxHitPoint, which ExecHeal caps, so the deck ends at full HP and the label
        // shows the max value.
        ExecHeal( maxHitPoint );
    }


    public int forceTargetSlot
    {
        get
        {
            return _forceTargetSlot;
        }
        set
        {
            // Only the first forced target sticks; later writes are ignored until the slot is
            // reset to INVALID_TARGET_SLOT. targetSlot is written before _forceTargetSlot because
            // the targetSlot setter refuses writes once a forced slot exists.
            if ( _forceTargetSlot == INVALID_TARGET_SLOT )
            {
                targetSlot = value;
                _forceTargetSlot = value;
            }
        }
    }

    // 攻撃ターゲット
    public int targetSlot
    {
        get
        {
            return _targetSlot;
        }
        set
        {
            // The write is ignored while a forced slot is set. The lockon marker is updated even
            // when the target is cleared, but the choice sound plays only for a real slot.
            if ( _forceTargetSlot == INVALID_TARGET_SLOT )
            {
                _targetSlot = value;

                if (lockonMarker != null)
                {
                    lockonMarker.SetLockonMarker( _targetSlot, true );

                    // SE
                    if ( _targetSlot != INVALID_TARGET_SLOT )
                        SoundManager.Instance.PlaySE( E_SE.CMN_CHOICE, 0.5f);
                }
            }
        }
    }

    public LockonMarker	getLockonMarker()
    {
        return lockonMarker;
    }

    // ターゲットは有効かどうか
    public bool	IsValidTargetSlot()
    {
        // Accepts 0 through MAX_DECK_MEMBER_NUM, which is one value more than the deck slot range.
        return -1 < _targetSlot && _targetSlot < MAX_DECK_MEMBER_NUM + 1;
    }

    // ムスヒゲージを上げる
    public void	AddFeverCounter( int value )
    {
        // Plays the gain effect whatever the value. The sum is capped at maxFeverCounter before
        // the setter clamps it again.
        EffectRequestParam request = new EffectRequestParam(EffectID.EFF_ADD_FEVER_PT_ATTENSION, 498, 484,
                                                            0,
                                                            EffectRequestParam.TYPE.UI,
                                                            EffectRequestParam.LAYER.UI_FG_EFFECT,
                                                            null );

        // UIエフェクトの表示
        if( effMgr != null) effMgr.RequestEffect( request );

        feverCounter = Mathf.Min( feverCounter + value, maxFeverCounter );
    }

    public void AddFeverCounterCorrect(bool bBonus = true, int passivePt = 0)
    {
        EffectRequestParam request = new EffectRequestParam(EffectID.EFF_ADD_FEVER_PT_ATTENSION, 498, 484,
                                                            0,
                                                            EffectRequestParam.TYPE.UI,
                                                            EffectRequestParam.LAYER.UI_FG_EFFECT,
                                                            null );

        // UIエフェクトの表示
        if( effMgr != null) effMgr.RequestEffect( request );

        // The gain comes from AddFeverPointCorrect, so FourSelContinuousCorrectNum must be updated
        // before this call for the streak bonus to count the current answer.
        feverCounter = Mathf.Min( feverCounter + AddFeverPointCorrect( bBonus, passivePt ), maxFeverCounter );

        if ((bool)uiMgr == true)
        {
            uiMgr.DispContinuousCorrectFlash();
        }
    }

    public void	AddFeverCounterDamage()
    {
        feverCounter = Mathf.Min( feverCounter + AddFeverPointDamage, maxFeverCounter );
    }

    // 最大ムスヒポイントに対する指定の百分率を消費する
    public void	SubFeverPoint(int percent)
    {
        // Spends a percent of the gauge size, truncated. Example: with size 100, 50 percent spends
        // 50. A shortfall only logs an error; the subtraction still happens, and the setter clamps
        // the result at 0.
        float	fPercent	= (float)percent / 100.0f;
        int		decPoint	= (int)( (float)maxFeverCounter * fPercent );
        
        if ( feverCounter < decPoint )
        {
            Debug.LogError( string.Format( "ムスヒポインが足りていませんでした!!!\n今のポイント::{0}, 消費ポイント::{1}", feverCounter, decPoint ) );
        }
        
        feverCounter -= decPoint;
    }

    public void	ResetFeverCounter()
    {
        // This goes through the setter, so a full gauge drops below max and its button effect is
        // erased. Each valid member's fever power is reset as well.
        feverCounter = 0;

        for (int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
        {
            // キャラクター別の影響
            UnitPlayer player = deckMember[i];
            if (player.IsValidID())
            {
                player.ResetFeverPower();
            }
        }
    }

    // フィーバーを出すことができるかどうか
    public bool IsShootableFever()
    {
        // Needs an exact match with the gauge size; setter clamping keeps the counter from passing
        // it.
        return feverCounter == maxFeverCounter;
    }

    // フィーバーゲージのバーの割合
    public float FeverGaugeRatio
    {
        // maxFeverCounter comes from the adjust parameters. Example: with 100 and a counter of 40,
        // the ratio is 0.4.
        get { return (float)feverCounter / (float)maxFeverCounter; }
    }

    // ダメージ量初期設定
    public void SetDamageLabel( UICountNumber cntNbr )
    {
        // Must run before any heal or damage, since those write both the label color and the
        // counter. A null argument throws here.
        countNumber = cntNbr;
        uiLabel		= countNumber.uiLabel;
    }

    // アニメーション実施中
    public bool IsPlayAnime()
    {
        return countNumber.isDispNumber;
    }

    //-------------------------------------
    // 共通処理
    //-------------------------------------

    // 正誤の影響

    public void OxCorrect( int cond )
    {
    }

    //////////////////////////////////////
    // PROPERTY
    //////////////////////////////////////

    // 修行場か
    public bool IsTraining { get { return isTraining; } set { isTraining = value; } }

    // 選択したクエストID
    public int questID
    {
        get { return _questID; } set { _questID = value; }
    }

    public void SetQuestData( bool isTr = false )
    {
        // Needs JobType and questID set first, because SetTerritoryID and QuestData.Init read
        // both. The quest data is reset before being filled.
        SetTerritoryID();

        questData.ResetQuestData();
        questData.Init( _questID, jobType, isTr );
    }

    public void SetQuestDataFromSuspendData( BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData )
    {
        SetTerritoryID();

        questData.ResetQuestData();
        questData.InitFromSuspendData( suspendData, _questID, jobType );
    }

    //----------------------------------

    private void SetTerritoryID()
    {
        // Normal quests resolve the area and then the territory through the master tables.
        // Special, event and branch quests resolve only the area and use a fixed territory value.
        // Training leaves both IDs untouched, and any other type only logs an error.
        switch( jobType )
        {
            case JobType.JT_NORMAL:
            {
				var jobData	= DataManager.GetArrayJob() ;
                _areaID		= jobData.GetBelongAreaID(_questID);
                var areaData	= DataManager.GetArrayArea() ;
                _territoryID	= areaData.GetBelongTerritoryID(_areaID) ;
            }
            break;
            case JobType.JT_SPECIAL:
            {
                // ミタマの道不在の暫定値
				var sJobData	= DataManager.GetArraySJob() ;
                _areaID			= sJobData.GetBelongSpecialAreaID(_questID);	
                _territoryID	= 1000;	// ムジナ（イベント、伝説のシゴトの暫定値）
            }
            break;
            case JobType.JT_EVENT:
            {
                // ミタマの道不在の暫定値
				var eJobData	= DataManager.GetArrayEJob() ;
                _areaID			= eJobData.GetBelongEventAreaID(_questID);	
                _territoryID	= 1000;	// ムジナ（イベント、伝説のシゴトの暫定値）
            }
            break;
            case JobType.JT_TRAINING:
            {
            }
            break;
            case JobType.JT_BRANCH:
            {
                // ミタマの道不在の暫定値
				var branchJobData   = DataManager.GetArrayBJob();
                _areaID             = branchJobData.GetBelongBranchAreaID(_questID);
                _territoryID        = 1000;	// ムジナ（イベント、伝説のシゴトの暫定値）
            }
            break;
            default:
            {
                Debug.LogError( string.Format( "Invalid jobType :: {0}", jobType ) );
            }
            break;
        }
    }

    public bool IsIntroduction
    {
        get;set;
    }

    public int areaID
    {
        get {return _areaID;} set {_areaID = value;}
    }

    public int territoryID
    {
        get {return _territoryID;} set {_territoryID = value;}
    }

    // フレンド戦判定
    public bool isFriend
    {
        get { return _isFriend; } set { _isFriend = value; }
    }

    public JobType JobType
    {
        set { jobType = value; }
        get { return jobType; }
    }

    //////////////////////////////////////

    public QuestData GetQuestData()
    {
        return questData;
    }

    // 選択したクエストを破棄
    public void ResetQuestID()
    {
        _questID = -1;
        questData.ResetQuestData();
    }

    // 戦闘チュートリアル
    public int	ContinuousCorrectCount
    {
        // Negative values are stored as 0.
        set { _ContinuousCorrectCount = Mathf.Max( value, 0 ); }
        get { return _ContinuousCorrectCount; }
    }

    // 属性防御力減少
    public class AttrGuard
    {
        /// <summary>
        /// INVALID_ATTRIBUTE marks an unused entry and MAX_ATTRIBUTE one that covers every
        /// attribute. value is a percent cut applied by the defense methods.
        /// </summary>
        public Attribute attribute;
        public int value;

        public AttrGuard(Attribute attr, int val)
        {
            attribute = attr;
            value = val;
        }
    }

    public void	SetAttrGuard( Attribute attr, int val, int type )
    {
        // type picks one of the two leader guard slots; any other index throws.
        attrGuard[type].attribute	= attr;
        attrGuard[type].value = val;
    }

    public void	ResetAttrGuard( int type )
    {
        attrGuard[type].attribute	= Attribute.INVALID_ATTRIBUTE;
        attrGuard[type].value		= 0;
    }

    public void	SetAttrGuardPassive( Attribute attr, int val )
    {
        // The guard is stored at the index equal to the attribute's enum value, so only attributes
        // with values 0, 1 or 2 fit the three-entry array. A later call for the same attribute
        // replaces the earlier value.
        attrGuardPassive[(int)attr].attribute	= attr;
        attrGuardPassive[(int)attr].value		= val;
    }

    private void	ResetAttrGuardPassive()
    {
        for (int i = 0; i < attrGuardPassive.Length; ++i )
        {
            attrGuardPassive[i].attribute	= Attribute.INVALID_ATTRIBUTE;
            attrGuardPassive[i].value		= 0;
        }
    }

    // 戦闘情報リセット
    public	void	FinalizeBattle()
    {
        // Drops scene references so the persistent singleton holds none of the finished battle's
        // objects. It also returns rates, guards, targets and statuses to their start values.
        // effMgr is kept, so the fever reset at the end can still erase a running button effect.
        uiMgr		= null;
        _btlCtrl	= null;

        isTraining = false;
        IsIntroduction = false;
        isBattleTutorial = false;


        passiveSkillMgr	= null;

        countNumber		= null;
        uiLabel			= null;
        hpGauge			= null;
        quakeEffect		= null;

        // 属性防御上昇率消去
        ResetAttrGuardPassive();

        for (int i = 0; i < 2; ++i)
        {
            _addSpSkillPoint[ i ]	= 1.0f;
            _addFeverPoint[ i ]		= 1.0f;

            SetAttrGuard( Attribute.INVALID_ATTRIBUTE, 0, i );
        }

        lockonMarker	= null;

        // The forced slot is cleared before targetSlot for the same reason as in InitBattle.
        _forceTargetSlot = INVALID_TARGET_SLOT;
        targetSlot	= INVALID_TARGET_SLOT;

        validStatus.Clear();
        badStatus.Clear();
        _passiveSkill.Clear();

        // 各キャラクター
        for (int i = 0; i < MAX_DECK_MEMBER_NUM; ++i)
        {
            // キャラクター別の影響
            UnitPlayer player = deckMember[i];
            if (player.IsValidID())
            {
                player.FinalizeBattle();
            }
        }

        // フィーバーポイント壊す
        feverCounter		= 0;
    }



    //////////////////////////////////////
    // ステータス系処理
    //////////////////////////////////////

    // プレイヤーの攻撃範囲を決めるため関所を作っておく
    public List<BattleStatus> ValidStatus
    {
        get { return validStatus; }
    }
    // プレイヤーのマイナスステータス取得関数だが関所を作るか悩んでいる
    public List<BattleStatus> BadStatus
    {
        get { return badStatus; }
    }

    // 被害系
    public bool AddBadStatus(
            BattleStatus.Type	type,
            int turn,
            UnitPlayer player,
            Attribute attr = Attribute.INVALID_ATTRIBUTE,
            float param1 = 1, float param2 = 1,
            int id = 0,
            bool isForce = false
            )
    {
        bool result = false;

        // isForce skips the passive immunity check. A repeated ailment adds turns to the existing
        // entry and keeps its parameters; for example, poison with 2 turns left plus 3 becomes 5.
        // Returns false only when immunity blocks the ailment.
        if (isForce || (passiveSkillMgr.IsInvalidateBadStatus(type) == false))
        {
            result = true;

            var sameStatus = BattleStatus.GetSameStatus(badStatus,type);
            if (sameStatus == null)
            {
                // Deck-wide ailments are stored with no source unit or skill ID.
                var stts = new BattleStatus(type, turn, attr, param1, param2, null, 0);
                Debug.Log("In DeckManager:\nAdd BadStatus:" + type + "\nTurn:" + stts.validTurn);
                badStatus.Add( stts );
            }
            else
            {
                sameStatus.validTurn += turn;
            }
        }

        return result;
    }

    private bool IsBurned()
    {
        // These presence checks look only at the deck-wide list, not at per-unit ailments; one
        // matching entry is enough, whatever its parameters.
        bool	burned = false;
        foreach (BattleStatus stts in badStatus)
        {
            if (stts.statusType == BattleStatus.Type.BURN)
            {
                burned = true;
                break;
            }
        }

        return	burned;
    }

    private bool IsBrokenArmor()
    {
        bool	brokenArmour = false;
        foreach (BattleStatus stts in badStatus)
        {
            if (stts.statusType == BattleStatus.Type.BROKEN_ARMOR)
            {
                brokenArmour = true;
                break;
            }
        }

        return	brokenArmour;
    }

    private bool IsSleep()
    {
        bool	sleep = false;
        foreach (BattleStatus stts in badStatus)
        {
            if (stts.statusType == BattleStatus.Type.SLEEP)
            {
                sleep = true;
                break;
            }
        }

        return	sleep;
    }

    private bool IsFreeze()
    {
        bool	freeze = false;
        foreach (BattleStatus stts in badStatus)
        {
            if (stts.statusType == BattleStatus.Type.FREEZE)
            {
                freeze = true;
                break;
            }
        }

        return	freeze;
    }

    // スキル封印チェック
    public	bool		IsSealSkill()
    {
        bool	seal = false;
        foreach ( BattleStatus stts in badStatus )
        {
            if ( stts.statusType == BattleStatus.Type.SEAL_SKILL )
            {
                seal	= true;
                break;
            }
        }
        return	seal;
    }

    // NextPhaseで回復効果を総計したら一度に回復させる処理
    public void NextPhase(UnitBase unit)
    {   
        // プレイヤーの場合は処理を行う
        if (unit.isEnemy == false)
        {
            // For a player unit, all regen buffs are summed and healed in one ExecHeal, so one
            // number and one effect appear. Example: with max 2000, regens of 0.05 and 0.1 heal
            // 100 plus 200, or 300. Each regen loses a turn and is removed at 0 or below.
            int allHeal = 0;
            bool autoHeal = false;	// 自動回復状態かチェック
            // 有効ステータスを自動回復、自動回復済みフラグ
            for (int i = validStatus.Count - 1; i >= 0; --i)
            {
                // 有効ステータスに自動回復状態が含まれる場合
                BattleStatus stts = validStatus[i];
                if (stts.statusType == BattleStatus.Type.REGENE)
                {
                    if (autoHeal == false)
                    {
                        Debug.Log("====================自動回復量計算開始====================");
                    }
                    // 自動回復量を加算
                    allHeal += (int)(stts.parameter1 * maxHitPoint);
                    autoHeal = true;

                    Debug.Log(string.Format("=================自動回復=================\n 回復率::{0:f2}, 最大HP{1}, 回復量{2}, 合計回復量{3}",
                                            stts.parameter1,
                                            maxHitPoint,
                                            (int)(stts.parameter1 * maxHitPoint),
                                            allHeal ));

                    // 加算時に１ターン消費する
                    stts.validTurn--;
                    // 有効ターンが0以下以下になったら消す
                    if (stts.validTurn <= 0)
                    {
                        validStatus.RemoveAt(i);
                    }
                }
            }

            // 自動回復があった場合ゲージを増加しておく
            if (autoHeal)
            {

                Debug.Log(string.Format("====================自動回復量計算終了====================\n総回復量{0}", allHeal));
                ExecHeal(allHeal);
            }
        }

        // This part runs for any unit, so calling NextPhase for an enemy also ticks the deck's
        // ailments. Poison and burn deal parameter1 of max HP through SetDotDamage (0.1 of 2000 is
        // 200). Every ailment then loses one turn, and walking backwards lets RemoveAt run safely.
        for (int i = badStatus.Count - 1; i >= 0; --i)
        {
            BattleStatus stts = badStatus[i];
            switch (stts.statusType)
            {
                case BattleStatus.Type.POISON:
                {
                    int damage = (int)(maxHitPoint * stts.parameter1);
                    SetDotDamage(damage, Color.magenta, EffectID.INVALID_EFFECT_ID, E_SE.BTL_ATK_POISON);
                }
                break;
                case BattleStatus.Type.BURN:
                {
                    int damage = (int)(maxHitPoint * stts.parameter1);
                    Debug.Log(stts.parameter1);
                    SetDotDamage(damage, Color.red, EffectID.EFF_DOT_DMG_FIRE, E_SE.BTL_ATK_BURN);
                }
                break;
            }
            Debug.Log("_/_/_/_/_/_/ NextStatusTurn in DeckManager _/_/_/_/_/_/\nStatus Type:" + stts.statusType  + "\nStatus Turn:" + stts.validTurn);
            stts.validTurn--;

            // 有効ターンが0以下以下になったら消す
            if (stts.validTurn <= 0)
            {
                badStatus.RemoveAt(i);
            }
        }
    }

    // 攻撃分類が同じかどうか
    public bool IsSameClassify( BattleStatus.Type type )
    {
        bool	same = false;
        foreach ( BattleStatus stts in validStatus )
        {
            if (BattleStatus.IsSameClassify(type, stts.statusType))
            {
                same = true;
                break;
            }
        }

        return  same;
    }

    // 戦闘開始AddStatusラムダ式用
    public bool AddStatus(
            BattleStatus.Type	type,
            int turn,
            UnitPlayer player,
            Attribute attr = Attribute.INVALID_ATTRIBUTE,
            float param1 = 1, float param2 = 1,
            int id = 0,
            bool isForce = false
            )
    {
        // Keeps at most three buffs by dropping the oldest, at index 0. Example: with three held,
        // a fourth removes the first, lands at index 2 and raises blinkSpriteFlag[2]. isForce is
        // not read, and the method returns true in every case.
        int statusNum = validStatus.Count;
        if (statusNum >= MaxSkillNum)
        {
            validStatus.RemoveAt(0);
        }
        validStatus.Add(new BattleStatus(type, turn, attr, param1, param2, player, id));
        this.blinkSpriteFlag[validStatus.Count - 1]= true;

        return	true;		// プレイヤー側は先制はない
    }

    // 攻撃ステータス適用
    public bool ApplySkill(UnitPlayer player, bool bApply = true, bool bDecValidTurn = true)
    {
        // Collects ATK_UP buffs that match the unit's attribute or cover all attributes, along
        // with their list indexes. With bApply, their multipliers are multiplied together (1.5 and
        // 1.2 give 1.8) and handed to the unit; no match hands 1.0. bDecValidTurn controls whether
        // each matched buff loses a turn. Returns true only when applying and at least one buff
        // matched.
        List<BattleStatus> appliedStts	= new List<BattleStatus>();
        bool	applied = false;
        List<int>	_appliedSttsIdx		= new List<int>();	// ついてに適用時に配列要素のインデックスも集めておく

        for (int i = 0; i < validStatus.Count; ++i)
        {
            BattleStatus stts = validStatus[i];
            if (BattleStatus.GetStatusClassify(stts) == BattleStatus.Classify.ATK_UP)
            {
                switch(stts.attribute)
                {
                    case Attribute.INVALID_ATTRIBUTE:
                        continue;
                    case Attribute.MAX_ATTRIBUTE:
                        appliedStts.Add(stts);
                        _appliedSttsIdx.Add(i);
                        break;
                    default:
                        if (stts.attribute == player.attribute)
                        {
                            appliedStts.Add(stts);
                            _appliedSttsIdx.Add(i);
                        }
                        break;
                }
            }
        }

        if ( bApply == true )
        {
            // 有効攻撃力上昇を適用
            // 複数有る場合は掛け算で効果増加分とする
            {
                float	skillMagn = 1.0f;
                foreach ( var stts in appliedStts )
                {
                    skillMagn *= stts.parameter1;
                    
                    // ターン数減らす
                    if ( bDecValidTurn == true )
                        stts.validTurn--;
                }

                // プレイヤーのスキル倍率を更新
                player.SetPowerSkill( skillMagn );

                if ( appliedStts.Count > 0 )
                {
                    applied		= true;
                }
            }
        }
        else
        {
            // 計算を行わない際
            foreach ( var stts in appliedStts )
            {
                // ターン数減らす
                if ( bDecValidTurn == true )
                    stts.validTurn--;
            }
        }

        // Indexes were gathered in ascending order, so removing from the end keeps the remaining
        // ones pointing at the right entries.
        for (int i = appliedStts.Count - 1; i >= 0; --i)
        {
            if (appliedStts[i].validTurn <= 0)
            {
                validStatus.RemoveAt(_appliedSttsIdx[i]);
            }
        }

        return	applied;
    }

    // 継続次へゆけるかどうか
    public bool IsEnableContinuousAction()
    {
        // Only the first CONT_ACTION entry is spent. The loop breaks right after Remove, so the
        // foreach never continues over the modified list.
        bool contAction = false;
        foreach (BattleStatus stts in validStatus)
        {
            if (stts.statusType == BattleStatus.Type.CONT_ACTION)
            {
                stts.validTurn--;
                if (stts.validTurn <= 0)
                {
                    validStatus.Remove(stts);
                }
                contAction = true;
                break;
            }
        }

        return  contAction;
    }

    // 継続の消去
    public void	RemoveContinuousActionStatus()
    {
        for (int i = validStatus.Count - 1; i >= 0; --i)
        {
            if (validStatus[i].statusType == BattleStatus.Type.CONT_ACTION)
            {
                validStatus.RemoveAt(i);
            }
        }
    }

    // カウンター
    public bool ExecCounter(UnitBase unit)
    {
        // Acts only when an enemy acts and SetDamage recorded a hit. All COUNTER rates are summed
        // and dealt to the enemy as MAX_ATTRIBUTE damage. Example: rates of 0.5 and 0.3 against
        // 400 damage reflect 320. Each counter used loses a turn, and expired buffs are pruned.
        bool counter = false;
        if (unit.isEnemy)
        {
            //カウンター
            float counterMagn = 0.0f;
            foreach (BattleStatus stts in validStatus)
            {
                // 反射はカウンターに含まれる
                if (stts.statusType == BattleStatus.Type.COUNTER)
                {
                    if (passiveDamage >= 0)
                    {
                        if (counter == false)
                        {
                            Debug.Log("==================== 反射ダメージ計算開始 ====================");
                        }

                        Debug.Log(string.Format("==================== 反射倍率加算 ====================\n 反射率::{0:f2}, 合計反射率::{1:f2} → {2:f2}",
                                                    stts.parameter1,
                                                    counterMagn,
                                                    counterMagn + stts.parameter1));

                        counterMagn += stts.parameter1;
                        counter = true;
                        stts.validTurn--;
                    }
                }
            }

            // カウンター or 反射した場合
            if (counter)
            {
                int counterPower = (int)((float)passiveDamage * counterMagn);

                Debug.Log(string.Format("==================== 反射ダメージ決定 ====================\n受けたダメージ::{0}, 反射率::{1:f2}, 反射ダメージ::{2}",
                                        passiveDamage,
                                        counterMagn,
                                        counterPower));

                unit.SetDamage(Attribute.MAX_ATTRIBUTE, counterPower, 0, true, false, false);

                // プレイヤーには反射ダメージの音がないのでパッシブ
                SoundManager.Instance.PlaySE(E_SE.BTL_SP_REFLECT, 0.5f);
            }

            for (int i = validStatus.Count - 1; i >= 0; --i)
            {
                if (validStatus[i].validTurn <= 0)
                {
                    validStatus.RemoveAt(i);
                }
            }
        }
        // Reset for every caller, enemy or not, so a later call cannot reflect the same hit a
        // second time.
        passiveDamage = -1; // パッシブダメージを戻す
        return counter;
    }

    // 防御系で行動できるかどうか
    public bool IsEnableAction(UnitBase unit)
    {
        // A STAND buff owned by this player blocks its action and loses a turn. On the turn its
        // count reaches exactly 0, it is removed and the action goes ahead. Units flagged as
        // enemies get false, and other units get true.
        bool result = true;
        if (unit.unitType == UnitBase.UnitType.UT_PLAYER)
        {
            foreach (BattleStatus stts in validStatus)
            {
                UnitPlayer player = (UnitPlayer)unit;
                if (stts.statusType == BattleStatus.Type.STAND && player == stts.unitPlayer)
                {
                    result = false;
                    stts.validTurn--;
                    if (stts.validTurn == 0)
                    {
                        result = true;
                        validStatus.Remove(stts);
                    }
                    break;
                }
            }
        }
        else if (unit.isEnemy)
        {
            result = false;
        }

        return result;
    }

    //////////////////////////////////////
    // Members..
    //////////////////////////////////////
    private int maxFeverCounter				= 100;

    /// <summary>
    /// Both slots start at 1.0, so the product is 1.0 until FinalizeBattle
    /// or SetAddSpSkillPoint sets them.
    /// </summary>
    private float[]	_addSpSkillPoint			= new float[ 2 ] { 1.0f, 1.0f };	// スキルポイント増加率		0:パッシブスキル 1:シビレ状態
    /// <summary>
    /// Multiplied with its partner in GetAddFeverPoint; FinalizeBattle puts both back to 1.0.
    /// </summary>
    private float[]	_addFeverPoint				= new float[ 2 ] { 1.0f, 1.0f };	// ムスヒポイント増加率		0:パッシブ		1:シビレ状態
    /// <summary>
    /// Two sources; GetGutsFlag treats either one being set as enough.
    /// </summary>
    private bool[]	_gutsFlag					= new bool[ 2 ];	// ミタマ残留		0:リーダー		1:パッシブスキル
    /// <summary>
    /// Two sources; GetReviveCount adds them, and DecrementReviveCount spends slot 0 first.
    /// </summary>
    private int[]	_reviveCount				= new int[ 2 ];	    // リザレクション		0:リーダー		1:パッシブスキル

    /// <summary>
    /// While this is not INVALID_TARGET_SLOT, writes to targetSlot are ignored.
    /// </summary>
    private int _forceTargetSlot				= INVALID_TARGET_SLOT;
    private int _targetSlot						= INVALID_TARGET_SLOT;

    /// <summary>
    /// Two leader guard slots, each cutting a percent in ApplyDefenseLeaderSkill; FinalizeBattle
    /// empties both.
    /// </summary>
    private AttrGuard[] attrGuard			    = new AttrGuard[2]{ new AttrGuard(Attribute.INVALID_ATTRIBUTE, 0), new AttrGuard(Attribute.INVALID_ATTRIBUTE, 0) };
    private AttrGuard[] attrGuardPassive	    = new AttrGuard[]{ new AttrGuard(Attribute.INVALID_ATTRIBUTE, 0),
																new AttrGuard(Attribute.INVALID_ATTRIBUTE, 0),
																new AttrGuard(Attribute.INVALID_ATTRIBUTE, 0) };

    /// <summary>
    /// Buffs, capped at three by AddStatus, whose index positions line up with blinkSpriteFlag.
    /// Badstatus holds ailments, one entry per type because AddBadStatus merges repeats.
    /// </summary>
    private List<BattleStatus>	validStatus		= new List<BattleStatus>();	// ステータス増加
    private List<BattleStatus>	badStatus		= new List<BattleStatus>();	// 状態異常
}
