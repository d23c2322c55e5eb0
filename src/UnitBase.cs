/*
 * Base for battle units. It stores level, hit points, power, speed, healing power, attribute and
 * IDs behind virtual properties that subclasses can override, and keeps the list of active battle
 * statuses. Units are set up through InitializeParam overloads or from suspend data, take damage
 * through SetDamage, and age their statuses in NextPhase. Static helpers give attribute display
 * colours and the three-way advantage cycle. The damage methods scale a power value by an
 * attribute factor from the adjust parameters, then by a skill factor and a BattleUtil random
 * factor where those apply.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitBase : MonoBehaviour {

	public const int MAX_CONTINUOUS_CORRECT_NUM = 10;
	private const float ContinuousBonusRate = 0.05f;

	/// <summary>
	/// UT_PLAYER is the only type the constructor treats as non-enemy.
	/// </summary>
	public enum UnitType {
		UT_PLAYER = 0,
		UT_ENEMY,
		UT_BOSS,
		UT_BOSS_P,

		MAX_UNIT_TYPE,
		INVALID_UNIT_TYPE = -1,
	}

	protected const int SPEED_RAND_DIV = 100;
	protected const int INAVLID_IDENTIFY = 0;
	public UnitType unitType { get; protected set; }

	public virtual int Level {
		get{ return _level; } 
		protected set{ _level = value; }
	}
	protected UILabel uiLabel;
	protected UICountNumber countNumber;
	protected int	_level;
	protected int _hitPoint;
	protected int _maxHitPoint;
	protected int _power;
    protected int _speed;
	protected int _healingPower;

	protected Vector3 dfltDmgLblPos		= Vector3.zero;
	protected Vector3 dfltDmgLblScl 	= Vector3.zero;
	protected Quaternion dfltDmgLblRot  = Quaternion.identity;

	/// <summary>
	/// Multiplier applied by the speed getter; the base SetSpeedRand resets it to 1.
	/// </summary>
	protected float _speedRand			= 1.0f;
	protected int MIN_SPEED_RAND		= 90;
	protected int MAX_SPEED_RAND		= 100;

	public UnitBase(UnitType type) {
		unitType = type;
		isEnemy = (unitType != UnitType.UT_PLAYER);
	}

	public virtual int hitPoint {
		get{ return _hitPoint; }
		protected set{ _hitPoint = value; }
	}

	public virtual int maxHitPoint {
		get{ return _maxHitPoint; }
		protected set{ _maxHitPoint = value; }
	}
	
	public float hitPointRate {
		// Yields 0 when maxHitPoint is 0 or less instead of dividing; e.g. 150 of 500 gives 0.3.
		get{ return maxHitPoint > 0 ? (float)hitPoint / (float)maxHitPoint : 0.0f; }
	}
	
	public virtual int power {
		get{ return _power; }
		protected set{ _power = value; }
	}

	public virtual int speed {
		// Scales the stored speed by _speedRand and truncates, e.g. 120 at 0.5 gives 60;
		// speedClear returns the unscaled value.
		get{int tempSpeed = (int)((float)_speed * _speedRand);
			return tempSpeed; 
			}
		protected set{ _speed = value; }
	}

	public  int speedClear {
		get{ {
				return _speed; 
			}
		}
	}
	
	public virtual int healingPower {
		get{ return _healingPower; }
		protected set{ _healingPower = value; }
	}
	
	public int attackTurn { get; set; }
		
	public Attribute attribute { get; protected set; }
	public bool isEnemy { get; protected set; }

	public virtual void SetSpeedRand() {
		_speedRand = 1;
	}

	// 属性の色を返す.
	private static Color zanDamageColor			= new Color(255/255.0f, 43/255.0f, 43/255.0f, 255/255.0f);
	private static Color totsuDamageColor		= new Color(107/255.0f, 191/255.0f, 255/255.0f, 255/255.0f);
	private static Color saiDamageColor			= new Color( 86/255.0f, 255/255.0f,  0/255.0f, 255/255.0f);	
	private static Color zanEdgeDamageColor		= new Color( 97/255.0f, 	 8/255.0f,  8/255.0f, 255/255.0f);
	private static Color totsuEdgeDamageColor 	= new Color(  3/255.0f,  30/255.0f,144/255.0f, 255/255.0f);
	private static Color saiEdgeDamageColor 	= new Color( 29/255.0f,  97/255.0f,  8/255.0f, 255/255.0f);
	/// <summary>
	/// Uses Unity's built-in colours: MAX_ATTRIBUTE maps to white, and any value outside the listed
	/// cases logs an error and returns black.
	/// </summary>
	public static Color GetAttributeColor(Attribute attr) {
		Color color = Color.black;
		switch(attr) {
		case Attribute.ATT_START:
			color = Color.red;
			break;
		case Attribute.ATT_TOTSU:
			color = Color.blue;
			break;
		case Attribute.ATT_SAI:
			color = Color.green;
			break;
		case Attribute.MAX_ATTRIBUTE:
			color = Color.white;
			break;
		default:
			Debug.LogError("Unknown Attribute !!!");
			break;
		}
		return color;
	}
	/// <summary>
	/// Same mapping as GetAttributeColor but with the custom fill colours; MAX_ATTRIBUTE is white.
	/// </summary>
	public static Color GetDamageDispColor(Attribute attr) {
		Color color = Color.black;
		switch(attr) {
		case Attribute.ATT_START:
			color = zanDamageColor;
			break;
		case Attribute.ATT_TOTSU:
			color = totsuDamageColor;
			break;
		case Attribute.ATT_SAI:
			color = saiDamageColor;
			break;
		case Attribute.MAX_ATTRIBUTE:
			color = Color.white;
			break;
		default:
			Debug.LogError("Unknown Attribute !!!");
			break;
		}
		return color;
	}
	/// <summary>
	/// Outline colours for the same attributes; MAX_ATTRIBUTE gets black, the same as the fallback.
	/// </summary>
	public static Color GetDamageEdgeDispColor(Attribute attr) {
		Color color = Color.black;
		switch(attr) {
		case Attribute.ATT_START:
			color = zanEdgeDamageColor;
			break;
		case Attribute.ATT_TOTSU:
			color = totsuEdgeDamageColor;
			break;
		case Attribute.ATT_SAI:
			color = saiEdgeDamageColor;
			break;
		case Attribute.MAX_ATTRIBUTE:
			color = Color.black;
			break;
		default:
			Debug.LogError("Unknown Attribute !!!");
			break;
		}
		return color;
	}

	//名前
	public string unitName {get; protected set;}

	//テーブル用のID
	public int stillID { get; protected set; }

	/// <summary>
	/// IDs of 0 or below are invalid.
	/// </summary>
	public static bool IsValidIdentify(int id) {
		return id > INAVLID_IDENTIFY;
	}
	public int identify { get; protected set; }
	public bool IsValidID() { return identify > INAVLID_IDENTIFY; }

    public virtual void InitializeParam() {
		hitPoint = 0;
		maxHitPoint = 0;
		power = 0;
		attribute = Attribute.INVALID_ATTRIBUTE;
		identify = INAVLID_IDENTIFY;
		stillID = 0;
		attackTurn = 0;
		healingPower = 0;
	}

	/// <summary>
	/// Fills fixed defaults for the ID: 500 HP, power equal to SPEED_RAND_DIV (100), still ID equal
	/// to the ID, and an attribute picked by id % 3. Example: id 7 gives 7 % 3 = 1, ATT_TOTSU. A
	/// negative id gives a negative remainder, falls to default and leaves the attribute as it was.
	/// </summary>
	public virtual void InitializeParam(int id) {
		// ID
		identify	= id;
		// HP
		hitPoint = 500;
		healingPower = 0;
		maxHitPoint = hitPoint;
		// 攻撃
		power		= SPEED_RAND_DIV;// 正規化先取りしとく
		// 絵ID
		stillID = id;
		// 毒？アタックのターン
		attackTurn	= 0;
		
		int attr = id % 3;
		switch(attr) {
		case 0:
			attribute = Attribute.ATT_START;
			break;
		case 1:
			attribute = Attribute.ATT_TOTSU;
			break;
		case 2:
			attribute = Attribute.ATT_SAI;
			break;
		default:
			break;
		}
	}

    /// <summary>
    /// Sets the level first, because the single-argument overload does not touch it.
    /// </summary>
    public virtual void InitializeParam(int id, int level) {
		_level	= level;
		InitializeParam(id);
	}

	/// <summary>
	/// サスペンドデータによるキャラ初期化
	/// </summary>
	/// <param name="unitData">Unit data.</param>
	public virtual bool InitParamFromSuspendData(BtlSuspend.S_BTL_UNIT_DATA unitData) {
		bool isSuccess = false;
		if((unitData != null) && (IsValidIdentify(unitData.unitId))) {
			// サスペンドデータがない場合は何もしない.
			isSuccess = true;
			int id = unitData.unitId;
			int level = unitData.level;
            InitializeParam(id, level);
			// HP
			this.hitPoint = unitData.hitPoint;
			this.maxHitPoint = unitData.maxHitPoint;
			// 攻撃
			this.power = unitData.attack;
			// 敏捷
			this.speed = unitData.speed;
		}
		return isSuccess;
	}

	/// <summary>
	/// ステータスに対するサスペンドデータ適用
	/// </summary>
	/// <param name="unitData">Unit data.</param>
	public virtual void InitStatusFromSuspendData(BtlSuspend.S_BTL_UNIT_DATA unitData) {
		if((unitData != null) && (IsValidIdentify(unitData.unitId))) {
			// サスペンドデータがない場合は何もしない.
			var status = unitData.status;
			if(status != null) {
				for(int j = 0; j < status.Length; j++) {
					var currStat = (BattleStatus.Type)status[j].statusID;
					var statTurn = status[j].statusTurn;
					float stat1 = (float)status[j].parameter1;
					float stat2 = (float)status[j].parameter2;
					var attr = (Attribute)status[j].attribute;
					AddStatus(currStat, statTurn, attr, stat1, stat2, false, true);
				}
			}
		}
	}

	public bool IsAlive() {
		return (0 < hitPoint);
	}

	public bool IsSameAttr(Attribute attr) {
		// MAX_ATTRIBUTE counts as matching any unit attribute.
		return (attr == this.attribute) || (attr == Attribute.MAX_ATTRIBUTE);
	}

	/// <summary>
	/// 引数の属性から見て、自身の属性が有利か？
	/// </summary>
	/// <returns><c>true</c>, if advance attribute was ised, <c>false</c> otherwise.</returns>
	/// <param name="lhs">Left hand side.</param>
	/// <param name="rhs">Right hand side.</param>
	public static bool IsAdvanceAttr(Attribute lhs, Attribute rhs) {
		bool isAdvance = false;
		switch(lhs) {
		case Attribute.ATT_START:
			isAdvance = (rhs == Attribute.ATT_SAI);
			break;
			
		case Attribute.ATT_TOTSU:
			isAdvance = (rhs == Attribute.ATT_START);
			break;
			
		case Attribute.ATT_SAI:
			isAdvance = (rhs == Attribute.ATT_TOTSU);
			break;
			
		default:
			break;
		}
		return isAdvance;
	}

	/// <summary>
	/// 引数の属性によって付与される属性  右回り
	/// </summary>
	/// <returns><c>true</c>, if advance attribute was gotten, <c>false</c> otherwise.</returns>
	/// <param name="attr">Attr.</param>
	public static Attribute GetAdvanceAttr(Attribute attr) {
		Attribute advanceAttr = Attribute.INVALID_ATTRIBUTE;
		switch(attr) {
		case Attribute.ATT_START:
			advanceAttr = Attribute.ATT_SAI;
			break;
		case Attribute.ATT_TOTSU:
			advanceAttr = Attribute.ATT_START;
			break;
		case Attribute.ATT_SAI:
			advanceAttr = Attribute.ATT_TOTSU;
			break;
		default:
			break;
		}
		return advanceAttr;
	}

	/// <summary>
	/// 引数の属性に対して不利になる属性   左回り
	/// </summary>
	/// <returns><c>true</c>, if advance attribute was gotten, <c>false</c> otherwise.</returns>
	/// <param name="attr">Attr.</param>
	public static Attribute GetDisadvanceAttr(Attribute attr) {
		Attribute advanceAttr = Attribute.INVALID_ATTRIBUTE;
		switch(attr) {
		case Attribute.ATT_START:
			advanceAttr = Attribute.ATT_TOTSU;
			break;
		case Attribute.ATT_TOTSU:
			advanceAttr = Attribute.ATT_SAI;
			break;
		case Attribute.ATT_SAI:
			advanceAttr = Attribute.ATT_START;
			break;
		default:
			break;
		}
		return advanceAttr;
	}

	public virtual void NextPhase() {
		NextStatusTurn();
	}
	
	// SP攻撃用.
	public virtual void SetDamage(Attribute attr, int damage) {
		SetDamage(attr, damage, 0);
	}
	// 通常攻撃用.
	public virtual void SetDamage(Attribute attr, int damage, int no) {
		SetDamage(attr, damage, no, false);
	}
	/// <summary>
	/// Instant death sets HP to 0 whatever the damage; otherwise HP drops by the damage and is
	/// clamped at 0.
	/// </summary>
	public virtual void SetDamage(Attribute attr, int damage, int no, bool isSkill, 
	                              bool isInstantDeath = false, bool isForcePlaySE = false) {
		if(isInstantDeath) {
			hitPoint = 0;	// 引数の属性に関係なく、HPを 0にする。
		}
		else {
			hitPoint = Mathf.Max(hitPoint - damage, 0);
		}
	}

	// 攻撃に対する属性補正.
	public virtual float GetAttributeFactor(Attribute attr) {
		AdjustParam param = DataManager.Instance.adjust_param;
		float factor = 1.0f;
		if(IsSameAttr(attr)) {
			factor = param.GetValue(E_PARAM.BTL_FOUR_ATTACK_EQUAL) / 100.0f;
		}
		else if(IsAdvanceAttr(attr, this.attribute)) {
			factor = param.GetValue(E_PARAM.BTL_FOUR_ATTACK_STRONG) / 100.0f;
		}
		else {
			factor = param.GetValue(E_PARAM.BTL_FOUR_ATTACK_WEAK) / 100.0f;
		}

		return factor;
	}

	/// <summary>
	/// 属性ダメージのみを算出(乱数は考慮しない)
	/// </summary>
	/// <returns>属性ダメージのみのダメージ</returns>
	/// <param name="attr">ダメージを受ける側の属性</param>
	/// <param name="power">補正前の攻撃力</param>
	/// <param name="cond">コンボ時の補正値(100で等倍)</param>
	float GetDamagePure(Attribute attr, int power, int cond) {
		// Multiplies power by the attribute factor only, e.g. 200 at factor 1.5 gives 300.0; any
		// random factor is applied by the caller.
		float damage = (float)power;

		// ATTRIBUTES
		{
			float attrFactor = GetAttributeFactor(attr);
			damage *= attrFactor;
			Debug.Log(string.Format("属性補正::{0:f2} x 攻撃力::{1:f2} → ダメージ::{2:f2}", attrFactor, power, damage));
		}

		return damage;
	}
	
	// 通常攻撃
	public int GetDamage(Attribute attr, int power, int cond = 1) {
		// Applies a BattleUtil random factor to the attribute-scaled damage, then truncates toward
		// zero.
		float damage = GetDamagePure(attr, power, cond);
		// RANDOM
		float damageRand = BattleUtil.GetBattleDamageRandom();
		float tmpDamage = damage;
		damage *= damageRand;
		Debug.Log(string.Format("攻撃乱数::{0:f2} x 攻撃力::{1:f2} → ダメージ::{2:f2}", damageRand, tmpDamage, damage));
		return (int)damage;
	}
	// 同属性時の最小ダメージ
	public int GetDamageMin(Attribute attr, int power, int cond) {
		// Like GetDamage, but uses BattleUtil's minimum damage factor instead of a random one.
		float damage = GetDamagePure(attr, power, cond);
		float damageRand = BattleUtil.GetBattleDamageMin();
		damage *= damageRand;
		return (int)damage;
	}
	// SP攻撃
	public int GetDamageSP(Attribute attr, int power, int factor, bool isSpecial = false) {
		// Scales by the attribute factor, then by factor as a percent, then by the random factor;
		// isSpecial forces the random factor to 1. Example: power 200, attribute factor 1.0,
		// factor 150 and isSpecial give 300.
		float damage = GetDamagePure(attr, power, 1);
		float tmpDamage = damage;
		
		// Skill Factor
		float sfactor = factor / 100.0f;
		damage *= sfactor;
		
		// RANDOM
		float damageRand = BattleUtil.GetBattleDamageRandom();
		//特殊行動時
		if(isSpecial)damageRand = 1.0f;
		
		
		damage *= damageRand;
		
		Debug.Log(string.Format("攻撃乱数::{0:f2} x スキル補正::{1:f2} x 攻撃力::{2:f2} → ダメージ::{3:f2}",
		                        damageRand, sfactor, tmpDamage, damage));
		return (int)damage;
	}
	// Fever モード.
	public int GetDamageFever(int power) {
		// Ignores attributes and applies only the random factor.
		float damage = power;

		float damageRand = BattleUtil.GetBattleDamageRandom();
		damage *= damageRand;
		
		return (int)damage;
	}

	/// <summary>
	/// ユニットの状態やバトルステータスにより
	/// 行動が無効になるかを取得
	/// </summary>
	/// <returns>行動可否</returns>
	public virtual bool IsEnableAction() {
		// In the base class a unit can act exactly when it is alive; overrides can add status
		// checks.
		return IsAlive();
	}

	public UILabel GetLabel() { return uiLabel; }
	
	public void SetDamageLabel(UICountNumber cntNmbr) {
		// Keeps the label and copies its current local position, rotation and scale into the
		// default fields, which FinalizeBattle resets.
		countNumber = cntNmbr;
		uiLabel		= countNumber.uiLabel;
		Transform dlLbl		= uiLabel.transform;

		dfltDmgLblPos	= new Vector3(dlLbl.localPosition.x, dlLbl.localPosition.y, dlLbl.localPosition.z);
		dfltDmgLblRot	= new Quaternion(dlLbl.localRotation.x, dlLbl.localRotation.y, dlLbl.localRotation.z, dlLbl.localRotation.w);
		dfltDmgLblScl	= new Vector3(dlLbl.localScale.x, dlLbl.localScale.y, dlLbl.localScale.z);
	}
	
	protected List<BattleStatus> validStatus = new List<BattleStatus>();

	public List<BattleStatus> ValidStatus {
		get{ return validStatus; }
	}

	/// <summary>
	/// 与えられたバトルステータスタイプと
	/// 同じバトルステータスを取得
	/// </summary>
	/// <returns>ステータス</returns>
	public BattleStatus GetSameStatus(BattleStatus.Type type) {
		return BattleStatus.GetSameStatus(validStatus, type);
	}

	/// <summary>
	/// 状態異常付与
	/// </summary>
	/// <param name="type">状態異常の種類.</param>
	/// <param name="turn">付与ターン数.</param>
	/// <param name="attr">対応した属性.</param>
	/// <param name="param1"></param>
	/// <param name="param2"></param>
	/// <param name="bOverwriteTurnSameKind">上書き</param>
	/// <param name="force">抵抗無効.</param>
	public virtual bool AddStatus(BattleStatus.Type type, int turn, Attribute attr = Attribute.INVALID_ATTRIBUTE,
	                              float param1 = 1, float param2 = 1, bool bOverwriteTurnSameKind = false, bool force = false) {
		// Adds a new status when none of that type exists, and returns true in every case. For an
		// existing status, bOverwriteTurnSameKind replaces its turns. Without it the turns are
		// added, except for UNCONSCIOUS, FREEZE, SLEEP and PARALYZE, which keep their remaining
		// turns. attr, param1 and param2 only matter for a new status.
		BattleStatus status = BattleStatus.GetSameStatus(validStatus, type);
		if (status == null)
		{
			BattleStatus newStatus = new BattleStatus(type, turn, attr, param1, param2, null, 0);
			validStatus.Add(newStatus);
		}
		else
		{
			if (bOverwriteTurnSameKind)
			{
				status.validTurn = turn;
			}
			else
			{
				if (type == BattleStatus.Type.UNCONSCIOUS || type == BattleStatus.Type.FREEZE || type == BattleStatus.Type.SLEEP || type == BattleStatus.Type.PARALYZE)
				{
					//引き上げ状態は持続
				}
				else
				{
					status.validTurn += turn;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// =バトルステータスが無いか否か
	/// </summary>
	/// <returns>1つも無い場合「true」</returns>
	public bool IsValidStatusNone()
	{
		return validStatus.Count == 0;
	}

	public void ClearBadStatus() {
		// Walks backwards so RemoveAt does not shift entries that are still to be checked.
		for(int i = validStatus.Count - 1; i >= 0; --i) {
				if(validStatus[i].GetStatusClassify() == BattleStatus.Classify.BAD) {
					validStatus.RemoveAt(i);
				}
		}
	}

	public bool IsDelay() {
		bool ret = false;
		foreach(BattleStatus stat in validStatus) {
			if(stat.statusType == BattleStatus.Type.DELAY) {
				ret = true;
				break;
			}
		}
		return ret;
	}

	public void ClearDelayStatus() {
		for(int i = validStatus.Count - 1; i >= 0; --i) {
			BattleStatus stat = validStatus[i];
			if(stat.statusType == BattleStatus.Type.DELAY) {
				validStatus.RemoveAt(i);
			}
		}
	}

	protected virtual void NextStatusTurn() {
		// Each phase ticks every status down by one turn except SLEEP and DELAY, which are removed
		// only if their turns are already 0 or less. Any status at 0 or below is removed. Example:
		// a 2-turn status goes to 1, then to 0, and is removed on the second call.
		for(int i = validStatus.Count - 1; i >= 0; --i) {
			BattleStatus stat = validStatus[i];
			Debug.Log("_/_/_/_/_/_/ NextStatusTurn _/_/_/_/_/_/\nStatus Type:" + stat.statusType + "\nStatus Turn:" + stat.validTurn);

			if((stat.statusType != BattleStatus.Type.SLEEP) && (stat.statusType != BattleStatus.Type.DELAY)) {
				stat.validTurn--;
			}

			if(stat.validTurn <= 0) {
				this.validStatus.RemoveAt(i);
			}
		}
	}

    /// <summary>
    /// Clears per-battle label state and all statuses; unit stats keep their values.
    /// </summary>
    public virtual void FinalizeBattle() {
        dfltDmgLblPos = Vector3.zero;
        dfltDmgLblScl = Vector3.zero;
        dfltDmgLblRot = Quaternion.identity;
		uiLabel = null;
		countNumber = null;
        validStatus.Clear();
    }
}
