/*
 * Models an enemy unit in battle on top of UnitBase. It builds its stats from the oni data table,
 * scaled by level and training cycle, or restores them from suspend data. It also takes damage and
 * drives the damage numbers, hit effects, sounds, device quake and death fade-out. SetDamage
 * passes the number to the base class and refreshes the HP gauge; DispDamage then starts a label
 * animation coroutine, and the DispEffect coroutine requests hit effects across short waits.
 * Update polls the quake, fades the sprite once the damage number stops showing, and destroys the
 * game object after the sprite is gone and DestroyObject was called. Position, gauge, collision,
 * quake and sub labels only take effect after their setters are called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UnitEnemy : UnitBase {
	public delegate void QuakeStartCallbackFunc();
    public delegate void QuakeEndCallbackFunc();

	/// <summary>
	/// Capacity of the extra damage labels. DispDamage maps slots 0 to 3 onto the four
	/// DispDamageAnimationSub_ coroutines, so this value and those methods must stay in step.
	/// </summary>
	protected const int SUB_DMG_LABEL_COUNT_MAX = 4;

	/// <summary>
	/// Screen position used (cast to int) by every effect request; it is only set through
	/// SetEnemyPosition and is reset to zero in OnDestroy.
	/// </summary>
	protected Vector3 position = Vector3.zero;
	protected Vector3 position_under = Vector3.zero;
	protected const float MaxAnimeTime = 0.08f;
	/// <summary>
	/// Handle of the latest hit effect; each request in DispEffect overwrites it, so
	/// IsPlayingDamageEffect only watches the most recent one.
	/// </summary>
	protected int effectHandle;
	protected int deadEffectHandle;

	protected UISprite[] panicSprite; // パニック状態のアイコン

	protected BattleHpGauge hpGauge; // HPゲージの操作クラス

	/// <summary>
	/// True while the main label's coroutine is inside its 0.8 s window; while it is true,
	/// DispDamage looks for a free sub label instead.
	/// </summary>
	protected bool isDmgLabelRunning;
    /// <summary>
    /// Only one callback of each kind is held; setting another replaces it, and null turns it off.
    /// </summary>
    private QuakeStartCallbackFunc quakeStartCallbackFunc;
    private QuakeEndCallbackFunc quakeEndCallbackFunc;

    #region *VAR
	// プロパティで扱うメンバ変数はprotectedにせずに、下の様にprotected付属の変数郡をかぶせて扱う方が
	// 初期化に対する安全性が高くなるはずので、なるべくそうするように。
	protected bool _isLockOn;
	/// <summary>
	/// Set when DispDamage starts a quake and cleared by Update once quakeEffect reports the quake
	/// over, which is when the end callback fires.
	/// </summary>
	protected bool isQuake = false;
	protected GameObject spriteObject;
	protected GameObject uiPartsObject;
	protected GameObject uiDmgObject;
	/// <summary>
	/// Set by DestroyObject; Update destroys the game object only when this is set and spriteObject
	/// is already null.
	/// </summary>
	protected bool isDestroyFlag = false;
	protected EnemyInteract enemyInteract; // 当たり判定スクリプト

	/// <summary>
	/// Raised at the start of SetDamage and lowered at the end of DispEffect (or when display
	/// throws), so it covers the time before any effect handle exists.
	/// </summary>
	protected bool isRequestEff;

	protected QuakeEffect quakeEffect;	// 揺れるスクリプトクラス

	protected BattleUIAttackEffect uiAtkEffect;

	/// <summary>敵の攻撃対象を保持する</summary>
	protected BattleController _btlctrl;

	/// <summary>死亡フラグ</summary>
	protected bool _isDead;

	/// <summary>行動可能</summary>
	private bool _isEnableSkill;

	/// <summary>
	/// Latch so Update requests the fade-out animation only once.
	/// </summary>
	protected bool isDestroySprite;

	/// <summary>鬼神階級</summary>
	protected OniRank _oniRank = OniRank.INVALID_ONI_RANK;

	/// <summary>鬼神種別</summary>
	protected OniKind _oniKind = OniKind.INVALID_ONI_KIND;

	/// <summary>敵固有スキル(最大3)</summary>
	protected int[] skillID = new int[3];

	// damage
	protected List<UICountNumber> subCountNumber = new List<UICountNumber>(); // 2つ目以降のダメージラベルスクリプト
	/// <summary>
	/// This list and the two below it are parallel to subCountNumber by index; AddSubDamageLabel
	/// appends to all four together.
	/// </summary>
	protected List<UILabel> subUiLabel = new List<UILabel>(); // 2つ目以降のダメージラベル
	protected List<Vector3> subDfltDmgLblPos = new List<Vector3>();
	protected List<bool> isSubDmgLabelRunning = new List<bool>();

	// ステータスIcon点滅のためのフラグ
	private List<bool> blinkSpriteFlag = new List<bool>();

	/// <summary>
	/// A value of 1.0 means no override; see GetAttributeFactor.
	/// </summary>
	protected float attrFactorAS = 1.0f;

	public UnitEnemy() : base(UnitBase.UnitType.UT_ENEMY) {
		isDestroyFlag = false;
		isBoss = false;
	}

	/// <summary>
	/// Boss types keep the given type. Any other type is replaced by UT_ENEMY and isBoss is set to
	/// false.
	/// </summary>
	public UnitEnemy(UnitBase.UnitType ut) : base(ut) {
		isDestroyFlag = false;
		switch (ut) {
		case UnitBase.UnitType.UT_BOSS:
		case UnitBase.UnitType.UT_BOSS_P:
			isBoss = true;
			break;
		default:
			unitType = UnitBase.UnitType.UT_ENEMY;
			isBoss = false;
			break;
		}
	}

    public void SetQuakeStartCallbackFunc(QuakeStartCallbackFunc func)
    {
        quakeStartCallbackFunc = func;
    }

    public void SetQuakeEndCallbackFunc(QuakeEndCallbackFunc func)
    {
        quakeEndCallbackFunc = func;
    }


	/// <summary>
	/// An out-of-range index gives false instead of throwing; the flags are kept parallel to
	/// validStatus by index.
	/// </summary>
	public bool isBlinkStatusFlagON(int i) {
		if (0 <= i && i < blinkSpriteFlag.Count) {
			return blinkSpriteFlag[i];
		}
		return false;
	}

	public void SetBlinkStatusFlagOFF(int i) {
		if (0 <= i && i < blinkSpriteFlag.Count) {
			blinkSpriteFlag[i] = false;
		}
	}

	public Vector3 effPosition {
		get { return position; }
	}

	public Vector3 effPositionUnder {
		get {
			return position_under;
		}
	}
    #endregion;

    #region *PROPERTY

	// ロックオン属性(ターゲット表示を許可するか)
	public virtual bool isLockOn {
		get {
			return _isLockOn;
		} set {
			_isLockOn = value;
		}
	}

	// 戦闘コントローラ(ターゲット取得のために必要)
	public BattleController BtlCtrl {
		get {
			return _btlctrl;
		} set {
			_btlctrl = value;
		}
	}

	// ランク
	public OniRank oniRank {
		get {
			return _oniRank;
		}
	}

	// 種別 (小中大極)
	public OniKind oniKind {
		get {
			return _oniKind;
		}
	}

	// 何番目の敵か
	public int enemyIndex {
		get; protected set;
	}

	/// <summary>
	/// The setter acts only while _isDead is false: it deactivates collision, zeroes hitPoint,
	/// stores the value and requests the defeat effect at position. The defeat sound is skipped if
	/// already playing, so enemies dying together do not stack it. Once true, further assignments
	/// are ignored.
	/// </summary>
	public virtual bool isDead {
		get {
			return _isDead;
		} set {
			if (_isDead == false) {
				if (enemyInteract != null) {
					enemyInteract.Deactivate ();
				}

				hitPoint = 0;

				_isDead = value;

				EffectRequestParam param = new EffectRequestParam (
					                          EffectID.EFF_DEFEAT_ZAKO, 
					                          (int)position.x, 
					                          (int)position.y, 
					                          0f, 
					                          EffectRequestParam.TYPE.UI,
					                          EffectRequestParam.LAYER.UI_FG_EFFECT, null
				                          );
				deadEffectHandle = EffectManager.Instance.RequestEffect (param);

				E_SE se = E_SE.BTL_ENM_DEFEAT_S;
				if (!SoundManager.Instance.IsPlayingSE(se)) {
					SoundManager.Instance.PlaySE(se);
				}
			}
		}
	}

	public bool isEnableSkill {
		get {
			return _isEnableSkill;
		} set {
			_isEnableSkill = value;
		}
	}

	/// <summary>
	/// Checks the handle stored by the isDead setter.
	/// </summary>
	public virtual bool IsPlayingDeadEffect {
		get {
			return EffectManager.Instance.IsPlayingEffect (deadEffectHandle);
		}
	}

	public SizeType stillSize {
		get; protected set;
	}

	public bool isBoss {
		get; protected set;
	}

	public bool isEnemyMitama {
		get; protected set;
	}

	#endregion;

	/// <summary>
	/// Returns -1 for any index outside 0 to 2.
	/// </summary>
	public int GetSkillID( int index ) {

		int ret = -1;
		if( 0 <= index && index < skillID.Length )
		{
			ret = skillID[index];
		}

		return ret;
	}

	public void SetPanicSprite( UISprite[] sprites ) {
		panicSprite = sprites;
	}

	/// <summary>
	/// The gauge is synced at once, so an enemy restored with partial HP shows the right bar.
	/// </summary>
	public void SetHpGaugeScript( BattleHpGauge gauge ) {
		hpGauge = gauge;

		if( hpGauge != null ) {
		 	hpGauge.UpdateGaugeValue( hitPointRate );
		}
	}

	/// <summary>
	/// Enabling activates collision only while IsAlive holds; disabling always deactivates. Without
	/// an interact script nothing happens.
	/// </summary>
	public void SetCollisionEnable( bool isEnable ) {

		if( enemyInteract != null ) {
			if( isEnable ) {
				if( IsAlive() ) {
					enemyInteract.Activate();
				}
			}
			else {
				enemyInteract.Deactivate();
			}
		}
	}


	// 攻撃力
	public override int power {
		// _power is scaled by the ATK_UP product and truncated: 100 with ATK_UP factors 1.2 and
		// 1.5 gives 180. The setter stores the raw value, so a read after a write can differ from
		// what was written.
		get {

			float skilldmg = GetSkillParam();		
			float dmg = skilldmg * _power;
			

			return (int)dmg;

		} protected set {
			_power = value;
		}

    }


    #region *FIELD

	/// <summary>
	/// Starts at 1 and multiplies in parameter1 of each ATK_UP status with a valid attribute. Other
	/// classes and INVALID_ATTRIBUTE entries are skipped, so with no statuses the result is 1.
	/// </summary>
	public float GetSkillParam()
	{

		float dmg = 1f;
		foreach( BattleStatus status in validStatus ) {
            if (BattleStatus.GetStatusClassify(status) == BattleStatus.Classify.ATK_UP) { 
			    Attribute attr = status.attribute;
			    if( attr == Attribute.INVALID_ATTRIBUTE ) {
				    continue;
			    }
                dmg *= status.parameter1;
            } else{
                continue;
            }
		}

		return dmg;
	}

	public override void SetSpeedRand() {
		// Every enemy gets the same fixed factor of 1.0.
		_speedRand = 1.0f;
	}


	// あらゆる経路から Sprite が Destroy されることを想定し、
	// Sprite を Destroy するルートを一応集約しておく
	public virtual void DestroySprite( GameObject sprObj, GameObject uiObj, GameObject dmgObj ) {
		
		// The three objects are destroyed independently; any of them may already be gone.
		Destroy(sprObj);
		Destroy(uiObj);
		Destroy(dmgObj);

	}
	#endregion

	/// <summary>
	/// With null data, returns false and leaves the unit unchanged. Otherwise InitializeParam first
	/// rebuilds stats (cycle 1, not mitama), then saved values overwrite them.
	/// </summary>
	public virtual bool InitParamFromSuspendData(BtlSuspend.S_BTL_ENEMY_DATA eneData) {

		bool isOverride = false;
		if( eneData != null ) {
			isOverride = true;

			int id = eneData.unitId;
			int lv = eneData.level;

			InitializeParam(id, lv);

			// Clamped to the rebuilt maximum, e.g. a saved 500 with a max of 400 becomes 400.
			hitPoint 		= Mathf.Clamp(eneData.hitPoint, 0, maxHitPoint);
			SetEnemyIndex( eneData.unitIndex );
			isBoss 			= eneData.isBoss;
			isEnableSkill 	= eneData.enableSkill;
			isEnemyMitama   = eneData.isMitama;
			// Written to the field directly, bypassing the isDead setter, so no defeat effect or
			// sound plays on restore.
			_isDead 		= eneData.isDead;

			InitStatusFromSuspendData( eneData );
		}

		return isOverride;
	}

	public override void InitializeParam() {
		base.InitializeParam();
	}

	public override void InitializeParam( int id , int lvl ) {
		InitializeParam( id, lvl, false );
	}

	public void InitializeParam( int id, int lvl, bool isMitama ) {
		InitializeParam( id, lvl, isMitama, 1 );
	}

	/// <summary>
	/// Stats come from the oni table at the given level; HP and power are further scaled by the
	/// training-cycle factors and truncated.
	/// </summary>
	public void InitializeParam( int id, int lvl, bool isMitama, int cycle ) {
		isEnemyMitama = isMitama;

		base.InitializeParam( id, lvl );
		FArrayOniData dataArray = DataManager.GetArrayOni();

		int hp = (int)dataArray.GetStamina(id);
		int pow = (int)dataArray.GetAttack(id);
		int spd = dataArray.GetSpeed(id);

		// For example, an interpolated 1000 with a life factor of 1.5 gives 1500, which becomes
		// both hitPoint and maxHitPoint, so the enemy starts at full HP.
		hitPoint    = (int)ParamInterpolateUtil.GetEnemyParamAtLevel(ParamInterpolateUtil.TYPE.START, hp, lvl);
        float curHp = hitPoint;
        curHp *= BattleUtil.GetTrainingCycleLifeFactor(cycle);
        hitPoint = (int)curHp;
		maxHitPoint = hitPoint;

		// Reading power back on the next line goes through the getter, which applies any ATK_UP
		// statuses present at that moment.
		power       = (int)ParamInterpolateUtil.GetEnemyParamAtLevel(ParamInterpolateUtil.TYPE.POWER,   pow, lvl);
        float curPower = power;
        curPower *= BattleUtil.GetTrainingCycleAttackFactor(cycle);
        power = (int)curPower;
        
		speed       = spd;

		attribute   = dataArray.GetAttribute(id);
		stillID     = dataArray.GetStillID(id);

		// ユニーク化用に追加した
		_oniRank    = dataArray.GetOniRank(id);
		_oniKind    = dataArray.GetOniKind(id);

		// 静止画のサイズ (ほぼ弾くためのフラグ)
		stillSize = dataArray.GetSizeType(id);
		
		// Fills all three slots of skillID.
		for(int i=0;i<3;i++) {
			skillID[i] = dataArray.GetSkillID(id,i);
		}

		attackTurn = 0;
	}

	public void SetEnemyIndex( int idx ) {
		enemyIndex = idx;
	}


	// 敵の位置情報をセットする
	// 更新処理は行わない。(setとgetの制約)
	// ダメージ等のStatusIconの表示のために情報を取得する必要がある
	public void SetEnemyPosition( Vector3 pos, BattleUIAttackEffect uiEffect, Vector3 pos2 ) {

		position 		= pos;
		uiAtkEffect 	= uiEffect;
		position_under 	= pos2;
	}

	public override void NextPhase () {
		base.NextPhase ();
	}
	
	public override void SetDamage(Attribute attr, int damage) {
		SetDamage(attr, damage, 0);
	}

	public override void SetDamage(Attribute attr, int damage, int no) {
		SetDamage(attr, damage, no, false);
	}

	public override void SetDamage(Attribute attr, int damage, int no, bool isSkill, bool isInstantDeath = false, bool isForcePlaySE = false) {
		// 何もせず戻ることがあるので先に入れておく
		isRequestEff = true;

		// base に入れておかないと勝手に殺される可能性
		base.SetDamage(attr, damage, no, isSkill, isInstantDeath, false);

		// The gauge is refreshed after the base call so it reflects the new HP.
		if( hpGauge != null ) {
			hpGauge.UpdateGaugeValue( hitPointRate );
		}
		// If display or coroutine start throws, isRequestEff is cleared so IsPlayingDamageEffect
		// does not stay true forever.
		try {
				DispDamage(attr, damage, isSkill);
				StartCoroutine(DispEffect(attr, no, isSkill, isForcePlaySE));
			}
		catch (System.Exception)
		{
			isRequestEff = false;
		}
	}

	/// <summary>
	/// Returns false once four labels are held. The label's current local position is copied and
	/// becomes the spot it is reset to before each use.
	/// </summary>
	public bool AddSubDamageLabel(UICountNumber cntNmbr) {
		// ラベルの容量を超えて, ラベルを追加しようとした時.
		if (SUB_DMG_LABEL_COUNT_MAX <= subCountNumber.Count) {
			return false;
		}

		UICountNumber numberScr = cntNmbr;
		UILabel uiLabel = cntNmbr.uiLabel;
		Transform tf = uiLabel.transform;
		Vector3 pos = new Vector3(tf.localPosition.x, tf.localPosition.y, tf.localPosition.z);
		bool isRunning = false;

		subCountNumber.Add(numberScr);
		subUiLabel.Add(uiLabel);
		subDfltDmgLblPos.Add(pos);
		isSubDmgLabelRunning.Add(isRunning);

		return true;
	}

	/// <summary>
	/// The comparison is inclusive: with 50 HP, a hit of 50 counts as a kill.
	/// </summary>
	public bool IsKillDamage( int damage ) {

		bool killDamage = false;
		if( damage >= hitPoint ) {
			killDamage = true;
		}

		return killDamage;
	}

	/// <summary>
	/// True from SetDamage until DispEffect ends, then for as long as the last requested effect
	/// plays.
	/// </summary>
	public bool IsPlayingDamageEffect() {
		return ( isRequestEff || EffectManager.Instance.IsPlayingEffect(effectHandle));
	}

	/// <summary>
	/// Only stores the objects. Update fades spriteObject, and FinishFadeoutSprite later destroys
	/// all three.
	/// </summary>
	public virtual void DeadEffect( GameObject sprObj, GameObject uiObj, GameObject dmgObj ) {

		Debug.Log( "Dead eff requested" );
		spriteObject	= sprObj;
		uiPartsObject	= uiObj;
		uiDmgObject		= dmgObj;
	}

	public void DestroyObject() {

		Debug.Log( "Destroy obj requested" );
		isDestroyFlag = true;
	}

	public void SetInteractScript( EnemyInteract scr ) {
		enemyInteract = scr;
	}

	public void SetQuakeEffectScript( QuakeEffect scr ) {
		quakeEffect = scr;
	}

	/// <summary>
	/// Any PARALYZE status blocks action; otherwise the base class decides.
	/// </summary>
	public override bool IsEnableAction() {

		bool isEnable = false;
		for( int i=0; i<validStatus.Count; i++ ) {
			if( validStatus[i].statusType == BattleStatus.Type.PARALYZE ) {
		 		isEnable = true;
		 		break;
		 	}
		}

        return base.IsEnableAction() && !isEnable;
	}

	#region DamageLabelAnimation

	/// <summary>
	/// The base distance is 196 × ImageToScreenRatio × 0.5, i.e. 98 × ratio. A same-attribute hit
	/// rises 73.5 × ratio and scales to 1.5, an advantage hit rises 98 × ratio and scales to 1.8,
	/// and any other hit rises 49 × ratio and scales to 1.2. Both tweens run for MaxAnimeTime (0.08
	/// s).
	/// </summary>
	private void DispDamageAnimationImpl(UILabel dispLabel, Attribute attr) {

		// ダメージ表示アニメーションのスケール
		// (IsSameAttr と IsAdvanceAttr で Attribute が違うことが確定しているので else でいい)
		float scale = 0.5f;
		float targetMove = 196.0f * UIManager.Instance.ImageToScreenRatio * scale;
		float targetScale = 1.2f;
		if( IsSameAttr( attr ) ) {
			targetMove = 0.75f * targetMove;	// 相性 X1.5 対応
			targetScale *= 1.25f;
		} else if( IsAdvanceAttr(attr, attribute) ) {
			targetMove = 1.00f * targetMove;	// 相性 X2.0 対応
			targetScale *= 1.5f;
		} else {
			targetMove = 0.50f * targetMove;	// 通常
			targetScale = 1.20f;
		}

		Vector3 dmgLblDfltPos = dispLabel.transform.localPosition;
		Vector3 endPos		= new Vector3( dmgLblDfltPos.x, dmgLblDfltPos.y + targetMove, dmgLblDfltPos.z );
		UIAnimeRequestParamVector paramPos = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, MaxAnimeTime, endPos );
		UIAnimeManager.Instance.RequestAnime( dispLabel.gameObject, paramPos );

		// 拡大と移動は同時に行う.
		Vector3 endScl		= new Vector3( targetScale, targetScale, 1 );
		UIAnimeRequestParamVector paramScl = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, MaxAnimeTime, endScl );
		UIAnimeManager.Instance.RequestAnime( dispLabel.gameObject, paramScl );
	}

	/*
		DispDamageAnimationMain
		ダメージ表示のアニメーションを行う
	*/
	private IEnumerator DispDamageAnimationMain(Attribute attr) {
		// The running flag spans 0.8 s, well beyond the 0.08 s tween, so the number stays readable
		// before the label can be reused.
		isDmgLabelRunning = true;

		DispDamageAnimationImpl(uiLabel, attr);

		float intervalTime = 0.8f;
		yield return new WaitForSeconds(intervalTime);

		isDmgLabelRunning = false;
	}

	/// <summary>
	/// Same as the main coroutine but for a fixed slot; each of the four slots has its own method.
	/// </summary>
	private IEnumerator DispDamageAnimationSub_0(Attribute attr) {
		isSubDmgLabelRunning[0] = true;

		DispDamageAnimationImpl(subUiLabel[0], attr);

		float intervalTime = 0.8f;
		yield return new WaitForSeconds(intervalTime);

		isSubDmgLabelRunning[0] = false;
	}

	private IEnumerator DispDamageAnimationSub_1(Attribute attr) {
		isSubDmgLabelRunning[1] = true;

		DispDamageAnimationImpl(subUiLabel[1], attr);

		float intervalTime = 0.8f;
		yield return new WaitForSeconds(intervalTime);

		isSubDmgLabelRunning[1] = false;
	}

	private IEnumerator DispDamageAnimationSub_2(Attribute attr) {
		isSubDmgLabelRunning[2] = true;

		DispDamageAnimationImpl(subUiLabel[2], attr);

		float intervalTime = 0.8f;
		yield return new WaitForSeconds(intervalTime);

		isSubDmgLabelRunning[2] = false;
	}

	private IEnumerator DispDamageAnimationSub_3(Attribute attr) {
		isSubDmgLabelRunning[3] = true;

		DispDamageAnimationImpl(subUiLabel[3], attr);

		float intervalTime = 0.8f;
		yield return new WaitForSeconds(intervalTime);

		isSubDmgLabelRunning[3] = false;
	}

	#endregion

	/// <summary>
	/// True if the main label or any registered sub label is null.
	/// </summary>
	protected bool isDamageLabelNull() {

		bool isNull = false;
		if(uiLabel == null) {
			isNull = true;
		}

		if(!isNull) {
			for(int i=0; i<subUiLabel.Count; i++) {
				if (subUiLabel[i] == null) {
					isNull = true;
					break;
				}
			}
		}

		return isNull;
	}

	/// <summary>
	/// Label choice: the main label if it is free, else the first idle sub label. If every label is
	/// busy, the main one is reset and restarted. Each label is set back to its default position,
	/// rotation and scale first, so repeated hits do not add up their movement.
	/// </summary>
	protected void DispDamage(Attribute attr, int damage, bool isSkill = false) {

		Color color = UnitBase.GetDamageDispColor( attr );
		Color effCol = UnitBase.GetDamageEdgeDispColor( attr );
		// Returning here also skips the quake for this hit.
		if( isDamageLabelNull() == true ) {
			Debug.LogError("NULL になってます");
			return;
		}

		if( isDmgLabelRunning == false ) {
			UILabel dmgLabel = uiLabel;
			UICountNumber dmgNmbr = countNumber;

			dmgLabel.color = color;
			dmgLabel.effectColor = effCol;
			dmgNmbr.SetNumber( (uint)damage );

			Transform tf = dmgLabel.gameObject.transform;
			tf.localPosition	= dfltDmgLblPos;
			tf.localRotation	= dfltDmgLblRot;
			tf.localScale		= dfltDmgLblScl;

			StartCoroutine(DispDamageAnimationMain(attr));
		} else {

			bool hasEmptyLabel = false;

			for(int i=0; i<subCountNumber.Count; i++) {

				// ラベルが Running なら、次のラベルを探す
				if(isSubDmgLabelRunning[i] == true) {
					continue;
				}

				hasEmptyLabel = true;
				UILabel dmgLabel = subUiLabel[i];
				UICountNumber dmgNmbr = subCountNumber[i];

				dmgLabel.color = color;
				dmgLabel.effectColor = effCol;
				dmgNmbr.SetNumber( (uint)damage );

				Transform tf = dmgLabel.gameObject.transform;
				tf.localPosition	= subDfltDmgLblPos[i];
				tf.localRotation	= dfltDmgLblRot;
				tf.localScale		= dfltDmgLblScl;

				// すごく手抜きだけど、これしかない
				switch(i) {
					case 0:
						StartCoroutine(DispDamageAnimationSub_0(attr));
						break;

					case 1:
						StartCoroutine(DispDamageAnimationSub_1(attr));
						break;

					case 2:
						StartCoroutine(DispDamageAnimationSub_2(attr));
						break;

					case 3:
						StartCoroutine(DispDamageAnimationSub_3(attr));
						break;

					default: // ないと思うけど
						break;
				}

				// 一個しか fade-in しない
				break;
			}

			// もし ラベルが 空いてないなら、常設のラベルを使う
			if (hasEmptyLabel == false) {
				UILabel dmgLabel = uiLabel;
				UICountNumber dmgNmbr = countNumber;

				dmgLabel.color = color;
				dmgLabel.effectColor = effCol;
				dmgNmbr.SetNumber( (uint)damage );

				Transform tf = dmgLabel.gameObject.transform;
				tf.localPosition	= dfltDmgLblPos;
				tf.localRotation	= dfltDmgLblRot;
				tf.localScale		= dfltDmgLblScl;

				StartCoroutine(DispDamageAnimationMain(attr));
			}
		}


		// 敵デヴァイスモーションに応じてデヴァイスを揺らす
		if( quakeEffect != null ) {
			isQuake = true;
			quakeEffect.StartQuake();

            if (quakeStartCallbackFunc != null)
                quakeStartCallbackFunc();
		}
	}

	#region STATUS

	// ステータスを付加する
	// 特殊追加, 割合変動用
	public override bool AddStatus(BattleStatus.Type type, int turn, Attribute attr = Attribute.INVALID_ATTRIBUTE, float param1 = 1.0f, float param2 = 1.0f, bool bOverwriteTurnSameKind = false, bool isForce = false) {
		// The blink flag for the new status is raised, except for DELAY. A missing slot is
		// appended; otherwise the slot of the last status is set. The method returns true whatever
		// the base call did.
		base.AddStatus(type, turn, attr, param1, param2, bOverwriteTurnSameKind);

		// 本来まずい処理な気もしますが......
		if( type == BattleStatus.Type.DELAY ) {
		} else if( blinkSpriteFlag.Count < validStatus.Count ) {
			blinkSpriteFlag.Add( true );
		} else {
			blinkSpriteFlag[validStatus.Count - 1] = true;
		}

		return true;
	}

	#endregion;


	#region Effect;



    /// <summary>
    /// For a normal hit, no 1 tilts the suffer effect to 45°, no 2 to -45°, and anything else to 0.
    /// After 0.04 s, only no 0 triggers the UI attack effect and, after another 0.04 s, the hit
    /// effect. A skill hit requests the hit effect at once.
    /// </summary>
    protected virtual System.Collections.IEnumerator DispEffect ( Attribute attr, int no, bool isSkill, bool isForcePlaySE = false )
    {

		if( !isSkill )
		{
			float angle = 0f;
			switch (no) {
			case 1:
				angle = 45f;
				break;

			case 2:
				angle = -45f;
				break;
			}

			EffectRequestParam param0 = new EffectRequestParam(
				GetSufferEffectID(attr),
				(int)position.x,
				(int)position.y,
				angle,
				EffectRequestParam.TYPE.UI,
				EffectRequestParam.LAYER.UI_FG_EFFECT,
				null
			);
			effectHandle = EffectManager.Instance.RequestEffect( param0 );
			SoundManager.Instance.PlaySE(GetSEID(attr));

			yield return new WaitForSeconds(0.04f);

			if (no == 0) {
                if (uiAtkEffect != null)
                {
				    uiAtkEffect.RequestEff(attr);
                }

				yield return new WaitForSeconds(0.04f);

				EffectRequestParam param1 = new EffectRequestParam( GetEffectID(attr), (int)position.x, (int)position.y, 0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null );
				effectHandle = EffectManager.Instance.RequestEffect(param1);
			}
		}
		else
		{
			EffectRequestParam param1 = new EffectRequestParam( GetEffectID(attr), (int)position.x, (int)position.y, 0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null );
			effectHandle = EffectManager.Instance.RequestEffect(param1);

			E_SE seID = GetSkillSEID(attr);
			// COMMON_END means no sound. An already playing SE is skipped unless isForcePlaySE is
			// set.
			if (seID != E_SE.COMMON_END) {
				if (!SoundManager.Instance.IsPlayingSE(seID) || isForcePlaySE) {
					SoundManager.Instance.PlaySE(seID);
				}
			}
		}

		isRequestEff = false;
	}

	/// <summary>
	/// Only the three attack attributes map to a sound; anything else gives COMMON_END.
	/// </summary>
	protected E_SE GetSkillSEID(Attribute attr) 
	{
		E_SE seID = E_SE.COMMON_END;

		switch( attr ) {
		case Attribute.ATT_START:
			seID = E_SE.BTL_ATK_ZAN_L;
			break;
		case Attribute.ATT_TOTSU:
			seID = E_SE.BTL_ATK_TOTSU_L;
			break;
		case Attribute.ATT_SAI:
			seID = E_SE.BTL_ATK_SAI_L;
			break;
		default:
			break;
		}

		return seID;
	}

	/// <summary>
	/// Same-attribute hits get the M sound, advantage hits the L sound and others the S sound.
	/// Attributes outside the three return E_SE.START.
	/// </summary>
	protected E_SE GetSEID(Attribute attr) {
		E_SE seID = E_SE.START;

		switch (attr) {
		case Attribute.ATT_START:
			if (IsSameAttr( attr )) {
			seID = E_SE.BTL_ATK_ZAN_M;
        } else if ( IsAdvanceAttr( attr, attribute ) ) {
	            seID = E_SE.BTL_ATK_ZAN_L;
		} else {
				seID = E_SE.START; // ATT_START = 0 がないので, 0 の番号を借りる.
			}
			break;
		case Attribute.ATT_TOTSU:
			if (IsSameAttr( attr )) {
			seID = E_SE.BTL_ATK_TOTSU_M;
        } else if ( IsAdvanceAttr( attr, attribute ) ) {
	            seID = E_SE.BTL_ATK_TOTSU_L;
		} else {
				seID = E_SE.BTL_ATK_TOTSU_S;
			}
			break;
		case Attribute.ATT_SAI:
			if (IsSameAttr( attr )) {
			seID = E_SE.BTL_ATK_SAI_M;
        } else if ( IsAdvanceAttr( attr, attribute ) ) {
	            seID = E_SE.BTL_ATK_SAI_L;
		} else {
				seID = E_SE.BTL_ATK_SAI_S;
			}
			break;
		}

		return seID;
	}

	/// <summary>
	/// Attributes outside the three fall back to the ZAN effect.
	/// </summary>
	protected EffectID GetSufferEffectID(Attribute attr) {
		EffectID id = EffectID.EFF_ATTACK_ZAN;

		switch (attr) {
		case Attribute.ATT_START:
			id = EffectID.EFF_ATTACK_ZAN;
			break;
		case Attribute.ATT_TOTSU:
			id = EffectID.EFF_ATTACK_TOTSU;
			break;
		case Attribute.ATT_SAI:
			id = EffectID.EFF_ATTACK_SAI;
			break;
		default:
			break;
		}

		return id;
	}

	// エフェクトIDを取得する
	protected EffectID GetEffectID(Attribute attr) {
		EffectID effID = EffectID.EFF_ATK_HIT_ZAN_M;
		switch (attr) {
		case Attribute.ATT_START:
			// attrは技の属性, this.attributeはユニットの属性.
			if (attr == attribute) {
				effID = EffectID.EFF_ATK_HIT_ZAN_M;
			} else if( IsAdvanceAttr( attr, attribute ) ) {
				effID = EffectID.EFF_ATK_HIT_ZAN_U;
			} else {
				effID = EffectID.EFF_ATK_HIT_ZAN_D;
			}
			break;
		case Attribute.ATT_TOTSU:
			if (attr == attribute) {
				effID = EffectID.EFF_ATK_HIT_TOTSU_M;
			} else if( IsAdvanceAttr( attr, attribute ) ) {
				effID = EffectID.EFF_ATK_HIT_TOTSU_U;
			} else {
				effID = EffectID.EFF_ATK_HIT_TOTSU_D;
			}
			break;
		case Attribute.ATT_SAI:
			if (attr == attribute) {
				effID = EffectID.EFF_ATK_HIT_SAI_M;
			} else if( IsAdvanceAttr( attr, attribute ) ) {
				effID = EffectID.EFF_ATK_HIT_SAI_U;
			} else {
				effID = EffectID.EFF_ATK_HIT_SAI_D;
			}
			break;
		case Attribute.MAX_ATTRIBUTE:
			effID = EffectID.EFF_ATK_HIT_UNATTR;
			break;
		}
		return effID;
	}

	#endregion

	#region Destroy

	/*
		FinishFadeoutSprite
		FadeOut後に敵を きれいさっぱり 消し去る
	*/
	protected void FinishFadeoutSprite () {

		Destroy( spriteObject );
		spriteObject = null;
		Destroy( uiPartsObject );
		uiPartsObject = null;
		Destroy( uiDmgObject );
		uiDmgObject = null;
	}
	#endregion

	/// <summary>
	/// The fade starts when a sprite is set, the damage number is no longer shown and no fade was
	/// requested yet. Every UIWidget under the sprite fades from 1 to 0 over 1 s, and only the
	/// first carries the callback, so cleanup runs once.
	/// </summary>
	protected virtual void Update() {
		if( isQuake ) {
			if( !quakeEffect.IsQuake ) {
				isQuake = false;
                if (quakeEndCallbackFunc != null)
                    quakeEndCallbackFunc();
			}
		}

		// ダメージの表示が終わっているか
		if( spriteObject != null && !countNumber.isDispNumber && !isDestroySprite ) {

			isDestroySprite = true;	// 重複してアニメリクエストを送らない
			int i = 0;
			foreach(UIWidget widget in spriteObject.GetComponentsInChildren<UIWidget>()) {
				// i == 0 の時だけ FinishFadeoutSprite をフック
				if(i == 0) {

					UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 1f, 0f, this, "FinishFadeoutSprite" );
					UIAnimeManager.Instance.RequestAnime( widget.gameObject, paramAlpha );

		    	} else {

					UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 1f, 0f );
					UIAnimeManager.Instance.RequestAnime(widget.gameObject, paramAlpha);
				}

				i++;
			}
		}

		if( spriteObject == null ) {
			if( isDestroyFlag ) {
				Object.Destroy( gameObject );
			}
		}
	}

	// destory itself
	// 何か Destroy 時に大事なルーチンを走らせそうな気がするのでとりあえず貼っておく
	void OnDestroy() {

		// An EnemyStillManager on the same object, if present, is finalized before references are
		// dropped.
		EnemyStillManager stilMan = gameObject.GetComponent<EnemyStillManager>();
		if (stilMan != null) {
			stilMan.OnFinalize();
		}

		position = Vector3.zero;
		if( panicSprite != null ) {
			for( int i=0; i<panicSprite.Length; i++ ) {
				panicSprite[i] = null;
			}
		}
		hpGauge = null;

		// 配列は正確に Destroy する
		panicSprite = null;
		enemyInteract = null;
		quakeEffect = null;
		uiAtkEffect = null;

		// 死亡時に Sprite を fade-out させて消すように変更したので通常はここで Destroy されない
		// あくまで保険に入れる
		if( spriteObject != null ) {
			Object.Destroy( spriteObject );
		}
	}



	#region OverrideMethod

	/// <summary>
	/// True as soon as any status is PANIC.
	/// </summary>
	public bool IsPanic() {
		bool ret = false;
		foreach( BattleStatus status in validStatus ) {
			if( status.statusType == BattleStatus.Type.PANIC ) {
				ret = true;
				break;
			}
		}

		return ret;
	}

	protected override void NextStatusTurn() {

		// Walks backwards so RemoveAt does not skip entries. SLEEP and DELAY keep their turn
		// count, so only statuses reaching exactly 0 are removed.
		for( int i = validStatus.Count - 1; i >= 0; i-- ) {
			BattleStatus status = validStatus[i];

			// 眠っている時は、効果時間を減らさない
			// 遅延の時も、効果時間を減らさない
			if( status.statusType != BattleStatus.Type.SLEEP && status.statusType != BattleStatus.Type.DELAY ) {
				status.validTurn--;
			}
			if( 0 == status.validTurn ) {

				// An expiring DEFENSIVE status also clears this enemy's target entry in
				// DeckManager.
				if( status.statusType == BattleStatus.Type.DEFENSIVE ) {
					DeckManager.Instance.InvalidateEnemyTarget( enemyIndex );
				}

				validStatus.RemoveAt(i);
				// Removed at the same index to keep the blink flags parallel to validStatus.
				blinkSpriteFlag.RemoveAt(i);
			}
		}
	}
	#endregion;


	#region SwordAttribute

	/// <summary>
	/// The override applies only when attr equals UnitBase.GetDisadvanceAttr of this unit's
	/// attribute and is not 1.0. For example, after SetAttrFactorAS(2.5) that attribute returns
	/// 2.5, and others use the base factor.
	/// </summary>
	public override float GetAttributeFactor( Attribute attr ) {
		if( UnitBase.GetDisadvanceAttr(attribute) == attr && AttrFactorAS() != 1.0f ) {
			return AttrFactorAS();
		}
		return base.GetAttributeFactor( attr );
	}

	public void SetAttrFactorAS( float value ) {
		attrFactorAS = value;
	}

	protected float AttrFactorAS() {
		return attrFactorAS;
	}

	/// <summary>
	/// Returns to 1.0, which switches the override off.
	/// </summary>
	public void ResetAttrFactosAS() {
		attrFactorAS = 1.0f;
	}

	#endregion;
}
