/*
 * Holds the battle state of one player-side unit: base stats, skill ids and passive-skill data,
 * plus the multipliers that other battle code sets from leader and answer skills. Several
 * initializers fill the unit from an owned item, a VMitama, battle data members, the helper entry,
 * or master data by id and level. After loading stats, most of them call SetupPassiveSkill to
 * build _passiveSkillList. The hitPoint, power and speed getters combine raw values with
 * accumulated passive bonuses and skill multipliers on every read. AddFeverPower drives a two-step
 * label animation whose second step is FinishNumUpAnime. FinalizeBattle clears passive and
 * leader-skill state at the end of a battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニット objプレイヤー
/// </summary>
public class UnitPlayer : UnitBase {
	/// <summary>
	/// Flat value that SetLeaderSpeed assigns to _speedLeader. The speed getter adds it after the
	/// random factor, so it is not scaled by _speedRand.
	/// </summary>
	private const int LEADER_SPEED_ADDITIONAL = 1000;
	/// <summary>
	/// Floor for needSkillPoint, so a skill never costs less than 1 however large skillPointMinus
	/// grows.
	/// </summary>
	private const int MinimumSkillPoint = 1;

	/// <summary>
	/// アンサースキル
	/// </summary>
	public enum ASType
	{
		/// <summary>
		/// START and ACTIVE share 0, so MAX_TYPE is 2. IsValidASType accepts 0 and 1.
		/// </summary>
		START =	0,				// スタートタイプ
		ACTIVE		= 0,		// アクティブ(味方側)
		INACTIVE,				// インアクティブ(敵側)
		MAX_TYPE
	}

	/// <summary>
	/// リーダースキル
	/// </summary>
	public enum LSType
	{
		/// <summary>
		/// As with ASType, START and MAIN are both 0 and MAX_TYPE is 2. That count sizes
		/// hitPointLS, powerLS and speedLS.
		/// </summary>
		START = 0,				// スタートタイプ
		MAIN = 0,				// メインパーティ
		FRIEND,					// 助っ人
		MAX_TYPE
	}

	// 属性・静止ID・スキルIDはBaseへ

	// リーダースキル適用パラメータ
	protected float[] hitPointLS = new float[(int)LSType.MAX_TYPE]{1.0f, 1.0f};
	/// <summary>
	/// Multiplier read by the power getter through powerSkill. SetPowerSkill ignores values of zero
	/// or less. ResetPowerSkill restores 1, and FinalizeBattle does not touch it.
	/// </summary>
	protected float _powerSkill = 1.0f;
	
	/// <summary>
	/// Per-slot attack multipliers set by SetPowerLS and readable through PowerLS. The power getter
	/// does not use them.
	/// </summary>
	protected float[] powerLS = new float[(int)LSType.MAX_TYPE] {1.0f, 1.0f};
	/// <summary>
	/// Answer-skill multiplier applied only by getSkilledPower. SetPowerAS stores any value,
	/// including zero or negative ones.
	/// </summary>
	protected float powerAS = 1.0f;

	/// <summary>
	/// Per-slot flat speed additions, 0 by default, filled by SetSpeedLS and summed into speed
	/// before the random factor.
	/// </summary>
	protected int[] speedLS = new int[(int)LSType.MAX_TYPE];
	protected float _suicideAttackFactorAS = 1.0f;
	
	/// <summary>
	/// Accumulated by SetAddFeverPointPassive. Each initializer and ResetPassiveSkillParam sets it
	/// back to 0.
	/// </summary>
	private int addFeverPointPassive;
	
	/// <summary>
	/// Passive-skill bonuses added to the raw _hitPoint and _power in the stat getters. The Set
	/// methods accumulate rather than replace, so every source adds its share.
	/// </summary>
	private int _hitPointPassive;
	private int _powerPassive;

	private int _speedLeader;

	/// <summary>
	/// Passive heal amounts kept separately for the two heal kinds selected by SetPassiveHeal.
	/// </summary>
	private int _tamafuriHealPassive;
	private int _hayafuriHealPassive;
		
	private ushort mitamaUniqID;
	private int mitamaCost;
	private bool isFavorite;
	private uint compositeNum;
	private DateTime mitamaGetTime = new DateTime();
	private bool isFriendMitama;
	
	/// <summary>
	/// Raw skill cost from skill master data. The needSkillPoint getter subtracts _skillPointMinus
	/// and clamps the result to at least MinimumSkillPoint.
	/// </summary>
	private int _needSkillPoint;
	private int _skillPointMinus;
	private int _addMusuhiPtOnTamafuri;
	private int passiveSkillNum;
	
	/// <summary>
	/// Rebuilt by SetupPassiveSkill from the awakening passives in master data, and emptied by
	/// FinalizeBattle. PassiveSkillList exposes this same list object.
	/// </summary>
	private List<PassiveSkill> _passiveSkillList = new List<PassiveSkill>();	
	/// <summary>
	/// Must be set through SetPassiveSkillManager before AddStatus is called without force, because
	/// AddStatus queries it.
	/// </summary>
	private PassiveSkillManager passiveSkillMgr;
	
	/// <summary>
	/// True between AddFeverPower and the first FinishNumUpAnime call. This makes the return
	/// animation run once per increase.
	/// </summary>
	private bool isPlayingFeverNumAnime = false;
	/// <summary>
	/// Scale factor for the fever number pop. FinishNumUpAnime requests its reciprocal (1/1.5) on
	/// the way back.
	/// </summary>
	private float numberAnimeScale = 1.5f;
	private float noberAnimeTime = 0.15f;

	/// <summary> タマフリ時のボーナスパラメータ </summary>
	public int bonusTamafuriParam { get; protected set; }
	
	/// <summary> コンストラクタ </summary>
	public UnitPlayer() : base(UnitType.UT_PLAYER)
	{}
	
	/// <summary>
	/// プレイヤーユニットの初期化
	/// </summary>
	/// <param name="_mtm">Mitama情報のクラス</param>
	public void Initialize(PlayerMitama _mtm)
	{
		// Resets ids, passive values and flags first, so nothing from a previous battle leaks in.
		// A null item then leaves the unit in that reset state.
		InitializeParam();
		
		if (_mtm == null) {
			return;
		}
		
		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		
		int id = _mtm.MitamaID;
		identify = id;
		attackTurn = 0;
		passiveSkillNum = 0;
		speedLeader = 0;
		IsPassiveActuateTargetFlag = false;
		addFeverPointPassive = 0;
		// Assigned before the id check, so this flag is set even when the id is invalid.
		isFriendMitama = _mtm.IsFriendMitama;
		
		// 識別子が有効値の場合は設定する
		if (MitamaUtil.IsValidMitamaID(id)) {
			
			// ステータスをMitamaクラスから設定する
			power = _mtm.GetAttack() - _mtm.GetAttackPassive(); 
			hitPoint = _mtm.GetStamina() - _mtm.GetStaminaPassive(); 
			speed = _mtm.GetSpeed(); 
			// This overload leaves leaderSkillID and favoriteGenre at the values reset by
			// InitializeParam(). Attribute comes from the item itself rather than master data.
			_level = _mtm.MitamaLevel;
			passiveSkillNum = _mtm.AwakeCount();
			mitamaUniqID = _mtm.MitamaUniqID;
			mitamaCost = _mtm.GetCost();
			isFavorite = _mtm.GetFavoriteF();
			compositeNum = _mtm.GetCollaboCount();
			mitamaGetTime = _mtm.GetTime();
			IsPassiveActuateTargetFlag = _mtm.IsActuatePassiveSkill;
			
			// マスターデータから設定する
			attribute = _mtm.GetAttribute();
			stillID = fArrayMitamaData.GetStillID(id);	
			specialSkillID = fArrayMitamaData.GetSkillID(id);
			
			FArraySkillData fArraySkillData = DataManager.GetArraySkill();
			needSkillPoint = fArraySkillData.GetPointCost(specialSkillID);
			
			// Runs last because it reads identify, passiveSkillNum and IsPassiveActuateTargetFlag,
			// all assigned above.
			SetupPassiveSkill();
		}
	}
	
	/// <summary> The UID. </summary>
	public UInt16 MitamaUniqID {
		get {
			return mitamaUniqID;
		}
	}

	public int MitamaCost {
		get {
			return mitamaCost;
		}
	}

	public bool IsFavorite {
		get {
			return isFavorite;
		}
	}

	public UInt32 CompositeNum {
		get {
			return compositeNum;
		}
	}

	public DateTime MitamaGetTime {
		get {
			return mitamaGetTime;
		}
	}
	
	public bool IsFriendMitama {
		get {
			return isFriendMitama;
		}
	}
	
	public int needSkillPoint {
		get {
			// Example: a raw cost of 5 minus 2 gives 3. A raw cost of 5 minus 6 gives -1, which is
			// clamped to 1.
			int result = Mathf.Max(_needSkillPoint - skillPointMinus, MinimumSkillPoint);
			return result;
		}
		protected set {
			_needSkillPoint = value;
		}
	}
	
	public int skillPointMinus {
		get {
			return _skillPointMinus;
		}
	}

	public int addMusuhiPtOnTamafuri
	{
		get {
			return _addMusuhiPtOnTamafuri;
		}
	}

	public void SetAddMusuhiPtOnTamafuri(int value)
	{
		// Adds to the running total instead of replacing it. InitializeParam() and
		// ResetPassiveSkillParam clear it.
		_addMusuhiPtOnTamafuri += value;
	}
	
	/// <summary>
	/// 初期化(パラメータ）
	/// </summary>
	/// <param name="mitama">mitamaのデータ判定クラス</param>
	public void InitializeParam(VMitama mitama)
	{
		// This overload does not call InitializeParam() first. Values such as _skillPointMinus,
		// _powerPassive, _hitPointPassive and speedLeader keep whatever they held before.
		if (mitama == null) {
			return;
		}
		
		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		
		
		int id = mitama.MitamaID;
		identify = id;
		attackTurn = 0;
		passiveSkillNum = 0;
		IsPassiveActuateTargetFlag = false;
		addFeverPointPassive = 0;
		
		// 識別子が有効値の場合は設定する
		if (MitamaUtil.IsValidMitamaID(id)) {
			
			// ステータスを設定する
			power = (int)mitama.GetAttack();  
			hitPoint = (int)mitama.GetStamina();
			// maxHitPoint is assigned from hitPoint after hitPoint's raw value is stored.
			maxHitPoint = hitPoint;
			speed = (int)mitama.GetSpeed();  
			
			_level = mitama.GetLevel();
			passiveSkillNum = mitama.GetAwakeCount();
			
			// Always true for a valid id here, so every awakening passive up to GetAwakeCount is
			// built.
			IsPassiveActuateTargetFlag = true;
			
			// マスターデータから設定する
			attribute = fArrayMitamaData.GetAttribute(id);
			stillID = fArrayMitamaData.GetStillID(id);	
			leaderSkillID = fArrayMitamaData.GetAnswerSkillID(id);
			specialSkillID = fArrayMitamaData.GetSkillID(id);
			
			favoriteGenre = fArrayMitamaData.GetStrongCategory(id);
			
			FArraySkillData fArraySkillData = DataManager.GetArraySkill();
			needSkillPoint = fArraySkillData.GetPointCost(specialSkillID);
			
			SetupPassiveSkill();
		}
		
	}

	/// <summary>
	/// 初期化(パラメータ）
	/// </summary>
	/// <param name="idx">バトルデータのメンバー番号</param>
	public void InitializeParamFromBattleData(int idx)
	{
		// Resets first, so passive accumulators start at zero for the battle member at index idx.
		InitializeParam();

		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		VBattleData battleData = DataManager.GetVBattle();

		int id = battleData.MemberMitamaID(idx);
		identify = id;
		attackTurn = 0;
		passiveSkillNum = 0;
		IsPassiveActuateTargetFlag = false;
		addFeverPointPassive = 0;
		
		// 識別子が有効値の場合は設定する
		if (MitamaUtil.IsValidMitamaID(id)) {
			
			// ステータスを設定する
			power = (int)battleData.MemberAttack(idx);  
			hitPoint = (int)battleData.MemberStamina(idx);
			maxHitPoint = hitPoint;
			speed = (int)battleData.MemberSpeed(idx);  
			
			_level = battleData.MemberLevel(idx);
			passiveSkillNum = battleData.MemberAwakeCount(idx);
			
			// Battle members always get their passives built when the id is valid.
			IsPassiveActuateTargetFlag = true;
			
			// マスターデータから設定する
			attribute = fArrayMitamaData.GetAttribute(id);
			stillID = fArrayMitamaData.GetStillID(id);	
			leaderSkillID = fArrayMitamaData.GetAnswerSkillID(id);
			specialSkillID = fArrayMitamaData.GetSkillID(id);
			
			favoriteGenre = fArrayMitamaData.GetStrongCategory(id);
			
			FArraySkillData fArraySkillData = DataManager.GetArraySkill();
			needSkillPoint = fArraySkillData.GetPointCost(specialSkillID);
			
			SetupPassiveSkill();
		}
		
	}
	
	/// <summary>
	/// 初期化(パラメータ）
	/// </summary>
	public void InitializeParamFriend()
	{
		// Same flow as the battle-member initializer, but reads the helper entry of the battle
		// data.
		InitializeParam();

		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		VBattleData battleData = DataManager.GetVBattle();

		int id = battleData.HelpMitamaID;
		identify = id;
		attackTurn = 0;
		passiveSkillNum = 0;
		IsPassiveActuateTargetFlag = false;
		addFeverPointPassive = 0;
		
		// 識別子が有効値の場合は設定する
		if (MitamaUtil.IsValidMitamaID(id)) {
			
			// ステータスを設定する
			power = (int)battleData.HelpAttack();  
			hitPoint = (int)battleData.HelpStamina();
			speed = (int)battleData.HelpSpeed();  
			
			_level = battleData.HelpMitamaLevel;
			passiveSkillNum = battleData.HelpAwakeCount;
			
			// The helper's passives are built only when HelpFriendF is true. Otherwise
			// SetupPassiveSkill leaves the list empty.
			IsPassiveActuateTargetFlag = battleData.HelpFriendF;
			
			// マスターデータから設定する
			attribute = fArrayMitamaData.GetAttribute(id);
			stillID = fArrayMitamaData.GetStillID(id);	
			leaderSkillID = fArrayMitamaData.GetAnswerSkillID(id);
			specialSkillID = fArrayMitamaData.GetSkillID(id);
			
			favoriteGenre = fArrayMitamaData.GetStrongCategory(id);
			
			FArraySkillData fArraySkillData = DataManager.GetArraySkill();
			needSkillPoint = fArraySkillData.GetPointCost(specialSkillID);
			
			SetupPassiveSkill();
		}
		
	}
	
	/// <summary>
	/// パッシブスキルの設定
	/// </summary>
	private void SetupPassiveSkill()
	{ 
		// Cleared first so repeated initialization does not duplicate entries.
		_passiveSkillList.Clear();
		
		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		FArrayPassiveSkillData fArrayPassiveSkillData = DataManager.GetArrayPassiveSkill();
		
		// division is set even when no passives are built.
		division = fArrayMitamaData.GetDivision(identify);
		
		if (IsPassiveActuateTargetFlag) {
			// One entry per awakening index from 0 to passiveSkillNum - 1. Indexes whose master
			// skill id is 0 or below are skipped.
			for (int awakeIDX = 0; awakeIDX < passiveSkillNum; ++awakeIDX) {
				int skillID = fArrayMitamaData.GetPassiveSkillID(identify, awakeIDX);
				if (skillID > 0) {
					PassiveSkill _pSkill = new PassiveSkill();
	
					_pSkill.skillType = (int)fArrayPassiveSkillData.GetEffectType(skillID);
	
					// Effect parameters are read from slots 0 through 7, in order, into param1
					// through param8.
					_pSkill.param1 = fArrayPassiveSkillData.GetEffectParam(skillID, 0);
					_pSkill.param2 = fArrayPassiveSkillData.GetEffectParam(skillID, 1);
					_pSkill.param3 = fArrayPassiveSkillData.GetEffectParam(skillID, 2);
					_pSkill.param4 = fArrayPassiveSkillData.GetEffectParam(skillID, 3);
					_pSkill.param5 = fArrayPassiveSkillData.GetEffectParam(skillID, 4);
					_pSkill.param6 = fArrayPassiveSkillData.GetEffectParam(skillID, 5);
					_pSkill.param7 = fArrayPassiveSkillData.GetEffectParam(skillID, 6);
					_pSkill.param8 = fArrayPassiveSkillData.GetEffectParam(skillID, 7);
	
					// リサーチ時は逆
					_pSkill.isRepetationF = !fArrayPassiveSkillData.GetRepetitionF(skillID);
	
					_pSkill.target = (int)fArrayPassiveSkillData.GetTarget(skillID);
					_pSkill.skillID = skillID;
					
					// Each skill keeps a back reference to this unit, so it can apply its effect
					// to the right player.
					_pSkill.player = this;
					
					_passiveSkillList.Add(_pSkill);
				}
			}
		}
	}
	
	/// <summary>
	/// メンバの初期化
	/// </summary>
	public override void InitializeParam()
	{
		base.InitializeParam();
		healingPower = 0;
		// The stored raw cost becomes 0, but the needSkillPoint getter still reports at least
		// MinimumSkillPoint, which is 1.
		needSkillPoint = 0;
		leaderSkillID = 0;
		specialSkillID = 0;
		favoriteGenre = LimitCategory.INVALID_LIMIT_CATEGORY;
		_skillPointMinus = 0;
		_addMusuhiPtOnTamafuri = 0;
		_powerPassive = 0;
		_hitPointPassive = 0;
		passiveSkillNum = 0;
		IsPassiveActuateTargetFlag = false;
		isFriendMitama = false;
	}
	
	/// <summary>
	/// 初期化(パラメータ）
	/// </summary>
	/// <param name="id">mitamaの識別子</param>
	public override void InitializeParam(int id)
	{
		// Initializing by id alone yields max-level stats.
		InitializeParamMax(id);
	}
	
	/// <summary>
	/// 初期化(パラメータ）
	/// </summary>
	/// <param name="id">mitamaの識別子</param>
	public void InitializeParamMin(int id)
	{
		// Takes base stats from the master data's minimum-level values. Unlike the Max variant, it
		// also sets favoriteGenre.
		base.InitializeParam(id);
		
		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		
		hitPoint = (int)fArrayMitamaData.GetStaminaMinLevel(id);
		maxHitPoint = hitPoint;
		power = (int)fArrayMitamaData.GetAttackMinLevel(id);  
		attribute = fArrayMitamaData.GetAttribute(id);
		speed = (int)fArrayMitamaData.GetSpeed(id);
		stillID = fArrayMitamaData.GetStillID(id);
		leaderSkillID = fArrayMitamaData.GetAnswerSkillID(id);
		specialSkillID = fArrayMitamaData.GetSkillID(id);
		favoriteGenre = fArrayMitamaData.GetStrongCategory(id);
		
		FArraySkillData fArraySkillData = DataManager.GetArraySkill();
		needSkillPoint = fArraySkillData.GetPointCost(specialSkillID);
	}
	
	/// <summary>
	/// 初期化(パラメータ）
	/// </summary>
	/// <param name="id">mitamaの識別子</param>
	public void InitializeParamMax(int id)
	{
		// Max-level counterpart of InitializeParamMin. favoriteGenre is not assigned here.
		base.InitializeParam(id);
		
		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		
		hitPoint = (int)fArrayMitamaData.GetStaminaMaxLevel(id);
		maxHitPoint = hitPoint;
		power = (int)fArrayMitamaData.GetAttackMaxLevel(id);  
		attribute = fArrayMitamaData.GetAttribute(id);
		speed = (int)fArrayMitamaData.GetSpeed(id);
		stillID = fArrayMitamaData.GetStillID(id);
		leaderSkillID = fArrayMitamaData.GetAnswerSkillID(id);
		specialSkillID = fArrayMitamaData.GetSkillID(id);
		
		FArraySkillData fArraySkillData = DataManager.GetArraySkill();
		needSkillPoint = fArraySkillData.GetPointCost(specialSkillID);
	}
	
	/// <summary>
	/// 初期化(パラメータ）
	/// </summary>
	/// <param name="id">mitamaの識別子</param>
	/// <param name="level">レベル</param>
	public override void InitializeParam(int id, int level)
	{
		base.InitializeParam(id, level);
		
		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		
		int levelMax = fArrayMitamaData.GetLevelMax(id);
		// Example: with levelMax 70, a level of 80 becomes 70 and -3 becomes 0. Both ends then go
		// to the Max or Min initializer, which replace all stats.
		level = Mathf.Clamp(level, 0, levelMax);
		this.Level = level;

		if (level == 0) {
			InitializeParamMin(id);
			return;
		} else if (level == levelMax) {
			InitializeParamMax(id);
			return;
		}
		
		attribute = fArrayMitamaData.GetAttribute(id);
		stillID = fArrayMitamaData.GetStillID(id);
		leaderSkillID = fArrayMitamaData.GetAnswerSkillID(id);
		specialSkillID = fArrayMitamaData.GetSkillID(id);
		
		FArraySkillData fArraySkillData = DataManager.GetArraySkill();
		needSkillPoint = fArraySkillData.GetPointCost(specialSkillID);
		
		// Levels strictly between 0 and levelMax get interpolated HP and attack.
		InitializeParamLvl(id, level);
	}
	
	/// <summary>
	/// Each stat uses its own growth type from master data to interpolate between min and max.
	/// maxHitPoint is assigned from hitPoint right after HP is set, while speed does not vary with
	/// level.
	/// </summary>
	private void InitializeParamLvl(int id, int level)
	{
		FArrayMitamaData fArrayMitamaData = DataManager.GetArrayMitama();
		
		int levelMax = fArrayMitamaData.GetLevelMax(id);
		int minHP = (int)fArrayMitamaData.GetStaminaMinLevel(id);
		int maxHP = (int)fArrayMitamaData.GetStaminaMaxLevel(id);
		GrowthType typeHP = fArrayMitamaData.GetStaminaGrowthType(id);
		hitPoint = ParamInterpolateUtil.GetParamAtLevel(typeHP, minHP, maxHP, level, levelMax);
		maxHitPoint = hitPoint;
		int minAttack = (int)fArrayMitamaData.GetAttackMinLevel(id);
		int maxAttack = (int)fArrayMitamaData.GetAttackMaxLevel(id);
		GrowthType typeAttack = fArrayMitamaData.GetAttackGrowthType(id);
		power = ParamInterpolateUtil.GetParamAtLevel(typeAttack, minAttack, maxAttack, level, levelMax);
		speed = (int)fArrayMitamaData.GetSpeed(id);
	}

	/// <summary>
	/// ターン開始時のパラメータ初期化
	/// </summary>
	public override void NextPhase()
	{
		base.NextPhase();
	}
	
	public void SetPassiveHitPoint (int addHP) {
		_hitPointPassive += addHP;
	}

	public void SetSkillPointMinus(int value)
	{
		this._skillPointMinus += value;
	}

	public void SetPassiveAttack(int addAtk) {
		_powerPassive += addAtk;
	}

	public void SetAddFeverPointPassive(int val) {
		addFeverPointPassive += val;
	}
	
	public int GetAddFeverPointPassive() {
		return addFeverPointPassive;
	}

	#region パラメータ取得, 設定
	
	public int HitPointPassive {
		get {
			return _hitPointPassive;
		}
	}
	
	public int TamafuriHealPassive {
		get {
			return _tamafuriHealPassive;
		}
	}
	
	public int HayafuriHealPassive {
		get {
			return _hayafuriHealPassive;
		}
	}
	
	public void SetPassiveHeal(int val, bool isTamafuri) {
		if(isTamafuri) {
			_tamafuriHealPassive += val;
		}else {
			_hayafuriHealPassive += val;
		}
	}

	/// <summary> マックスヒットポイント </summary>
	public override int maxHitPoint {
		// Example: _hitPoint 1000 plus passive 200 gives 1200. Multiplied by a main factor of 1.5
		// and a friend factor of 1.0, that yields 1800, truncated to int.
		get { return (int)(((float)_hitPoint + _hitPointPassive) * HitPointLS((int)LSType.MAIN) * HitPointLS((int)LSType.FRIEND)); }
	}

	/// <summary>
	/// Raw stored HP without passive bonus or leader-skill multipliers.
	/// </summary>
	public int maxHitPointClear {
		get { return (int)_hitPoint; }
	}

	/// <summary> ヒットポイント </summary>
	public int hitPointClear {
		get { return _hitPoint; }
	}
	public override int hitPoint {
		// The setter writes only the raw value, so reading back after a set returns the value with
		// passive and multipliers applied.
		get {return (int)(((float)_hitPoint + _hitPointPassive) * HitPointLS((int)LSType.MAIN) * HitPointLS((int)LSType.FRIEND)); }
		protected set { _hitPoint = value; }
	}

	/// <summary> タマフリ時のボーナスパラメータ </summary>
	/// @param param
	/// bonus
	public void SetBonusTamafuriParam(int param) {
		bonusTamafuriParam = param;
	}
	/// <summary> クリアな攻撃力 </summary>
	public int powerClear {
		get { return (int)_power; }
	}
	public int PowerPassive
	{
		get { return _powerPassive; }
	}
	public int powerDefault {
		// Raw attack plus passive, without the powerSkill multiplier.
		get { return (int)_power + _powerPassive; }
	}
	
	/// <summary> 攻撃力 </summary>
	public override int power{
		// Example: _power 500 plus passive 100 is 600. With powerSkill 1.2 that gives 720. powerLS
		// is not applied here.
		get { return (int)(((float)_power + _powerPassive) * powerSkill); }
		protected set { _power = value; }
	}
	
	/// <summary> アンサースキル攻撃力 </summary> 
	public int getSkilledPower() {
		// Applies the answer-skill multiplier on top of power. Example: power 720 times powerAS
		// 1.5 gives 1080.
		return (int) ((float)power * PowerAS());
	}
	
	/// <summary> 攻撃力の文字列 </summary>
	public string powerToString {
		get {
			string ret = string.Empty;
			return ret;
		}
	}

	public int speedDefault {
		get { return (int)_speed; }
	}

	/// <summary> 速度 </summary>
	public override int speed {
		get {
			// Example: _speed 200 with both leader slots set to 100 gives 400. That is scaled by
			// _speedRand, and then speedLeader is added unscaled, so after SetLeaderSpeed a factor
			// of 1.0 would give 1400.
			int ret = (int)(((_speed + speedLS[(int)LSType.MAIN] + speedLS[(int)LSType.FRIEND])) * _speedRand + speedLeader);
			return ret; }
		protected set { _speed = value; }
	}
	public int speedLeader {
		get { return _speedLeader; }
		protected set { _speedLeader = value; }
	}

	public void SetLeaderSpeed()
	{
		_speedLeader = LEADER_SPEED_ADDITIONAL;
	}
	
	/// <summary> 特殊スキル識別子 </summary>
	public int specialSkillID {
		get; protected set;
	}
	
	/// <summary> リーダースキル識別子 </summary>
	public int leaderSkillID {
		get; protected set;
	}

	/// <summary> 好物ジャンル </summary>
	public LimitCategory favoriteGenre {
		get; protected set;
	}

	public Division division {
		get; protected set;
	}
	
	/// <summary> フィーバーパワー </summary>
	public int feverPower { get; protected set; }

	public int PassiveSkillNum
	{
		get { return passiveSkillNum; }
	}

	public bool IsPassiveActuateTargetFlag {
		get; protected set;
	}
	
	
	#region パラメータへアクセスする
	/// <summary> リーダースキルのタイプが有効か </summary>
	protected bool IsValidLSType(int type) {
		// Only 0 (main) and 1 (friend) are valid. Out-of-range indexes are ignored by the setters
		// and read as neutral by the getters.
		return 0 <= type && type < (int)LSType.MAX_TYPE;
	}
	/// <summary> アンサースキルのタイプが有効か </summary>
	protected bool IsValidASType(int type) {
		return 0 <= type && type < (int)ASType.MAX_TYPE;
	}
	/// <summary> 効果倍率が有効か </summary>
	protected bool IsValidFactorValue(float value) {
		// Rejects zero and negative multipliers, so a bad value leaves the previous factor in
		// place instead of zeroing the stat.
		return value > 0.0f;
	}
	/// <summary> リーダースキル用設定 </summary>
	public void SetHitPointLS(int type, float value) {
		if (IsValidLSType(type) && IsValidFactorValue(value)) {
			hitPointLS[type] = value; 
		}
	}
	/// <summary> HP取得 </summary>
	protected float HitPointLS(int type) {
		// 1.0 is returned for an invalid slot, which keeps the product unchanged.
		float ret = 1.0f;
		if (IsValidLSType(type)) {
			ret = hitPointLS[type]; 
		}
		return ret;
	}
	public float powerSkill {
		get{ return _powerSkill; }
	}

	public void SetPowerSkill(float value) {
		if (IsValidFactorValue(value)) {
			this._powerSkill = value;
		}
	}

	public void ResetPowerSkill() {
		this._powerSkill = 1f;
	}

	/// <summary> リーダースキル用設定 </summary>
	public void SetPowerLS(int type, float value) {
		if (IsValidLSType(type) && IsValidFactorValue(value)) {
			powerLS[type] = value;
		}
	}
	/// <summary> 攻撃力取得 </summary>
	protected float PowerLS(int type) {
		float ret = 1.0f;
		if (IsValidLSType(type)) {
			ret = powerLS[type];
		}
		return ret;
	}

	/// <summary> アンサースキル用設定 </summary>
	public void SetPowerAS(float value) {
		powerAS = value;
	}
	/// <summary> 攻撃力取得 </summary>
	protected float PowerAS() {
		return powerAS;
	}

	/// <summary> リーダースキル用設定 </summary>
	public void SetSpeedLS(int type) {
		if (IsValidLSType(type)) {
			// 速度は3段階なので生の値より効果があっていれば場合わけは不要
			speedLS[type] = _speed == 400 ? 300 : 100;
		}
	}

	/// <summary> 速度取得 </summary>
	protected int SpeedLS(int type) {
		// 0 is returned for an invalid slot, so speed gets no addition.
		int ret = 0;
		if (IsValidLSType(type)) {
			ret = speedLS[type];
		}
		return ret;
	}
	
	/// <summary> 特攻用設定 </summary>
	/// @param value
	/// リーダースキル適用状態の好物ジャンルパラメータ
	/// @memo
	/// 特攻は1/n以外設定がないため、生の値ではなく計算済みのもの
	public void SetSuicideAttackFactorAS(float value) {
		_suicideAttackFactorAS = value;
	}
	/// <summary> 特攻倍率の取得 </summary>
	/// @memo
	/// 特攻は1/n以外設定がないため、生の値ではなく計算済みのもの
	public float suicideAttackFactorAS {
		get { return _suicideAttackFactorAS; }
	}

	public void ResetAnswerSkill() {
		powerAS = 1.0f;
	}
	public void ResetSuicideAttackFactorAS() {
		_suicideAttackFactorAS = 1.0f;
	}
	
	#endregion

	#endregion

	public void AddFeverPower(int power)
	{
		int beforePower = feverPower;
		// The argument replaces feverPower rather than adding to it. The animated number is the
		// difference from the previous value.
		feverPower = power;

		// Example: 10 to 25 shows 15. 30 to 30, or a drop, shows 1, because the difference is
		// floored at 1.
		int up = Mathf.Max(feverPower - beforePower, 1);    // 必ず増やしたいので、1秒で増えるように。(0に見えるとーー)
		
		Color attr_color = GetAttributeColor(this.attribute);
		isPlayingFeverNumAnime = true;
		
		Vector3 toVector = new Vector3(numberAnimeScale, numberAnimeScale, 1);
		
		UIAnimeRequestParamVector reqParam = new UIAnimeRequestParamVector(
			UIAnimeType.UAT_SCALE,
			noberAnimeTime,
			toVector
		);
		
		// First step: the label is scaled by numberAnimeScale over noberAnimeTime seconds.
		UIAnimeManager.Instance.RequestAnime(uiLabel.gameObject, reqParam);
		
		// The label rises by a fiftieth of its default y. For example, y 100 moves to 102.
		Vector3 upDilnyaPos = new Vector3(dfltDmgLblPos.x, dfltDmgLblPos.y + (dfltDmgLblPos.y / 50), dfltDmgLblPos.z);
		// The move lasts 0.05 s longer than the scale step. On finishing, it calls
		// FinishNumUpAnime by name on this unit.
		UIAnimeRequestParamVector reqParam2 = new UIAnimeRequestParamVector(
			UIAnimeType.UAT_POSITION_3D,
			noberAnimeTime + 0.05f,
			upDilnyaPos,
			this,
			"FinishNumUpAnime"
		);
		
		UIAnimeManager.Instance.RequestAnime(uiLabel.gameObject, reqParam2);
		
		uiLabel.color = attr_color;
		
		countNumber.SetNumber((uint)up);
	}

 	private void FinishNumUpAnime()
	{
		// The flag makes the return step run only once, even if the callback fires again.
		if (isPlayingFeverNumAnime == true) {
			isPlayingFeverNumAnime = false;
			
			// Returns the label to its default position and requests a scale of
			// 1/numberAnimeScale.
			Vector3 toPos = dfltDmgLblPos;
			
			UIAnimeRequestParamVector reqParam = new UIAnimeRequestParamVector(
				UIAnimeType.UAT_POSITION_3D,
				noberAnimeTime,
				toPos
			);
			
			UIAnimeManager.Instance.RequestAnime(uiLabel.gameObject, reqParam);
			
			Vector3 returnScale = new Vector3(1 / numberAnimeScale, 1 / numberAnimeScale, 1);
			
			UIAnimeRequestParamVector reqParam2 = new UIAnimeRequestParamVector(
				UIAnimeType.UAT_SCALE,
				noberAnimeTime,
				returnScale
			);
			
			UIAnimeManager.Instance.RequestAnime(uiLabel.gameObject, reqParam2);
		}
	}
	
	/// <summary>リセット振りかける</summary>
	public void ResetFeverPower() {
		countNumber.ResetCount();
		// Clearing the counter and zeroing feverPower means the next AddFeverPower measures its
		// increase from 0.
		feverPower =  0;
	}

	/// <summary> 状態異常を全解除 </summary>
	public void ResetBadStatus()
	{
		validStatus.Clear();
	}
	
	/// <summary>
	/// 睡眠状態を解除する
	/// </summary>
	public void WakeUpMitama() {
		// Walks backward so RemoveAt does not shift unvisited entries. Every SLEEP entry is
		// removed, and all other statuses stay.
		for (int i = validStatus.Count - 1; i >= 0; i--) {
			BattleStatus status = validStatus[i];
			if (status.statusType == BattleStatus.Type.SLEEP) {
				validStatus.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// ステータスを設定する
	/// </summary>
	/// <param name="param1">斬属性の場合の追加ダメージ率</param>
	/// <param name="param2">打属性の場合の追加ダメージ率</param>
	/// <returns>
	/// ステータスを設定したか
	/// </returns>
	public override bool AddStatus(BattleStatus.Type type, int turn, Attribute attr = Attribute.INVALID_ATTRIBUTE, float param1 = 1.0f, float param2 = 1.0f, bool bOverwriteTurnSameKind = false, bool force = false)
	{
		bool isSet = false;
		// Without force, the passive skill manager can block the status type. The result is true
		// whenever base.AddStatus was called, whatever that call itself decided.
		if(force || !passiveSkillMgr.IsInvalidateBadStatus(type)) {
			base.AddStatus(type, turn, attr, param1, param2, bOverwriteTurnSameKind, force);
			isSet = true;
		}
		return isSet;
	}


	public void SetPassiveSkillManager(PassiveSkillManager pSkillMgr) {
		passiveSkillMgr = pSkillMgr;
	}
	
	public List<PassiveSkill> PassiveSkillList {
		get {
			return _passiveSkillList;
		}
	}
	
	/// <summary>バトル終了時処理</summary>
	public override void FinalizeBattle()
	{
		// Ends the battle by emptying the passive list, zeroing passive accumulators and dropping
		// the manager reference. It also returns each leader-skill slot to neutral (1.0
		// multipliers, 0 speed). powerSkill, powerAS and the suicide factor have their own reset
		// methods.
		_passiveSkillList.Clear();
		ResetPassiveSkillParam();
		passiveSkillMgr = null;
		
		for (int i = 0; i < (int)LSType.MAX_TYPE; i++) {
			hitPointLS[i] = 1.0f;
			powerLS[i] = 1.0f;
			speedLS[i] = 0;
		}
		
		base.FinalizeBattle();
	}

	private void ResetPassiveSkillParam()
	{
		bonusTamafuriParam = 0;
		_skillPointMinus = 0;
		_addMusuhiPtOnTamafuri = 0;
		_powerPassive = 0;
		_hitPointPassive = 0;
		_tamafuriHealPassive = 0;
		_hayafuriHealPassive = 0;
		addFeverPointPassive = 0;
		// Clears the leader speed bonus that SetLeaderSpeed added.
		speedLeader = 0;
	}
	
    /// <summary>
    /// ユニットの行動が可能かどうか。
	/// スキルの有無ではない点に注意。
    /// </summary>
    /// <returns>
    /// 行動が可能ならtrue。不可能ならfalse。
    /// </returns>
    public override bool IsEnableAction()
	{
		bool isEnable = base.IsEnableAction();
		// Acting requires both the base check and the absence of any disabling status.
		return (isEnable && !IsDisableActionStatus());
	}
	
	/// <summary>
	/// 戦闘不能などユニットの行動が不可能な状態を指し示すかどうかを返す。
	/// </summary>
	/// <returns>
	/// 戦闘不能などによってユニットが行動不可能な状態ならtrue、それ以外ならfalse。
	/// </returns>
	protected bool IsDisableActionStatus()
	{
		bool isDisable = false;
		foreach (BattleStatus vStatus in validStatus) {
			// Any one of unconscious, freeze, sleep or paralyze blocks action. The loop stops at
			// the first match.
			if (vStatus.statusType == BattleStatus.Type.UNCONSCIOUS || 
				vStatus.statusType == BattleStatus.Type.FREEZE ||
				vStatus.statusType == BattleStatus.Type.SLEEP || 
				vStatus.statusType == BattleStatus.Type.PARALYZE) {
				isDisable = true;
				break;
			}
		}
		return isDisable;
	}
}
