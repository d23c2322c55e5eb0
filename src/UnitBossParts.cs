/*
 * Runs one breakable part of a boss as an enemy unit tied to a parent UnitBoss, showing the part
 * through a list of BossPartsCtrl sprites. SetParent and InitializeParam give it identity and
 * stats, SetPartsObjects hands it the sprite controllers, and InitializeBossPartsManager attaches
 * the BossPartsManager that the break and revive effects look up. SetBreak starts a revive
 * countdown in _breakTurn, and each turn UpdateBreakTurn counts it down and revives the part when
 * it reaches zero. DestroyParts is the break that never revives. Update animates the panic
 * sprites, the lock-on blink and the alpha blink of a broken part.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitBossParts : UnitEnemy
{
	/// <summary>
	/// Used twice: as the pause after a normal-hit effect in DispEffect, and as the time scale of
	/// the broken-part alpha blink in Update.
	/// </summary>
	private const float partsBlinkFactor = 0.3f;
	protected GameObject partsObject;
	protected List<BossPartsCtrl> partsCtrl = new List<BossPartsCtrl>();
	protected UnitBoss bossBody;
	protected bool isPanicStatus;
	protected bool isPartsBlink;
	/// <summary>
	/// Set by BreakParts and DestroyParts and restored from suspend data; nothing in this class
	/// clears it, including revive and the isDead setter.
	/// </summary>
	private bool _brokenFlag;
	/// <summary>
	/// -1 means no countdown is running; a positive value is the number of turns left before
	/// revival.
	/// </summary>
	private int _breakTurn = -1;
	

	public UnitBossParts() : base (UnitType.UT_BOSS_P)
	{
		
	}
	
	public UnitBoss BossBody
	{
		get { return bossBody; }
	}
	
	public int partsIndex
	{
		get;
		protected set;
	}

	public bool isWeakPoint
	{
		get;
		protected set;
	}

	public int reviveTurn
	{
		get;
		protected set;
	}

	/// <summary> 
	/// 自身が破壊後のターン勘定 
	/// </summary>
	public int breakTurn
	{
		get { return _breakTurn; }
	}

	public bool brokenFlag
	{
		get { return _brokenFlag; }
	}

	public void InitializeBossPartsManager()
	{
		// Reuses an existing BossPartsManager or adds one, so calling this twice does not stack
		// components. It must run after SetPartsObjects, and before BreakParts and DestroyParts,
		// which call the manager without a null check.
		foreach(BossPartsCtrl ctrl in partsCtrl)
		{
			GameObject obj = ctrl.uiSprite.gameObject;
			BossPartsManager manager = obj.GetComponent<BossPartsManager>();
			if (manager == null)
			{
				manager = obj.AddComponent<BossPartsManager>();
			}

			manager.Init(isWeakPoint,ctrl);
		}
	}

	/// <summary>パーツパーツのユニットにボスユニットを持たせる</summary>
	public void SetParent(UnitBoss parent, bool isWeak, int partsIdx, int eneIdx)
	{
		bossBody = (UnitBoss)parent;
		isWeakPoint = isWeak;
		enemyIndex = eneIdx;
		partsIndex = partsIdx;
	}

	/// <summary>参照したパーツゲームオブジェクトリストを保持する</summary>
	public void SetPartsObjects(BossPartsCtrl[] bpc)
	{
		// Replaces any earlier list with a new list built from the array.
		partsCtrl = new List<BossPartsCtrl>(bpc);

		// A dead part with no revive turns can never come back, so its sprite objects are
		// destroyed at once, while partsCtrl still holds their controllers.
		if (isDead && reviveTurn <= 0)
		{
			foreach (BossPartsCtrl ctrl in partsCtrl)
			{
				Object.Destroy(ctrl.uiSprite.gameObject);
			}
		}
	}

	/// <summary> 
	/// パーツ破壊状態にセット！ 
	/// </summary>
	public void SetBreak()
	{
		// Only starts a countdown when none is running, so repeated calls while broken do not
		// reset the timer.
		if (_breakTurn < 0)
		{
			enemyInteract.Deactivate();
			// Example: reviveTurn 2 with ExtendReviveTurn 1 gives 3 turns before UpdateBreakTurn
			// revives the part.
			_breakTurn = reviveTurn + DeckManager.Instance.ExtendReviveTurn;
			BreakParts();
		}
	}

	public override void NextPhase()
	{
		base.NextPhase();
		// Once the panic status has expired, the flag is dropped and every panic sprite is made
		// fully transparent.
		if (IsPanic() == false && panicSprite != null)
		{
			isPanicStatus = false;
			foreach ( var sprite in panicSprite )
			{
				if ( sprite !=  null )
				{
					sprite.alpha = 0f;
				}
			}
		}
	}

	public override bool IsEnableAction()
	{
		bool isPanic = IsPanic();
		return base.IsEnableAction() && isPanic == false;
	}


	/// <summary>
	/// 破壊後のターンを進め、0になったら復活させる
	/// </summary>
	public bool UpdateBreakTurn()
	{
		bool isBreakTurnZero = false;
		if(isDead == false)
		{
			// Max keeps an idle part at -1 instead of drifting lower. Example: _breakTurn 1
			// becomes 0, so the part revives, resets to -1 and returns true; from 3 it only drops
			// to 2.
			_breakTurn = Mathf.Max(_breakTurn - 1, -1);
			
			if(_breakTurn == 0)
			{
				isBreakTurnZero = true;
				_breakTurn = -1;
				ReviveParts();
			}
		}

		return isBreakTurnZero;
	}

	/// <summary>
	/// Returns false and changes nothing on null data; otherwise it restores the base unit values
	/// and then the part's own state, and recomputes isPanicStatus from the restored statuses.
	/// </summary>
	public bool InitParamFromSuspendData(BtlSuspend.S_BTL_BOSS_PARTS_DATA partsData,UnitBoss parent)
	{
		bool setFlag = false;

		if (partsData != null)
		{
			setFlag = true;

			//パーツ値
			base.InitParamFromSuspendData(partsData);

			//BossParts固有
			//弱点
			isWeakPoint = partsData.isWeakPoint;

			//リバイブターン
			_breakTurn = partsData.breakTurn;

			//パーツ破損フラグ
			_brokenFlag = partsData.brokenFlag;

			//PartsのIndex
			partsIndex = partsData.partsIndex;

			//親ボスを登録
			bossBody = parent;

			//凶暴かチェック
			isPanicStatus = IsPanic();
		}

		return setFlag;
	}

	public override void InitializeParam()
	{
		base.InitializeParam();
	}

	public override void InitializeParam(int id)
	{
		base.InitializeParam(id);
	}

	public override void InitializeParam(int id, int lvl)
	{
		// Training cycle 1 is the default when no cycle is given.
		InitializeParam(id, lvl, 1);
	}

	public void InitializeParam(int id, int lvl, int cycle)
	{
		base.InitializeParam(id, lvl);

       	FArrayOniBossPartsData fArrayData = DataManager.GetArrayOniBossParts();
        int start = (int)fArrayData.GetStamina(id);
        int atk = (int)fArrayData.GetAttack(id);
        int spe = fArrayData.GetSpeed(id);

        // HP is interpolated from the table stamina by level, then scaled by the cycle life
        // factor; the int cast drops the fraction.
        hitPoint = ParamInterpolateUtil.GetEnemyParamAtLevel(ParamInterpolateUtil.TYPE.START, ( int )start, lvl);

        float hitPoint_f = ( float )hitPoint;
        hitPoint_f *= BattleUtil.GetTrainingCycleLifeFactor( cycle );
        hitPoint = ( int )hitPoint_f;

        maxHitPoint = hitPoint;

        // Attack follows the same steps as HP, using the POWER curve and the cycle attack factor.
        power = ParamInterpolateUtil.GetEnemyParamAtLevel(ParamInterpolateUtil.TYPE.POWER, ( int )atk, lvl);
        
        float power_f = ( float )power;
        power_f *= BattleUtil.GetTrainingCycleAttackFactor( cycle );
        power = ( int )power_f;

        speed = spe;

        maxHitPoint = hitPoint;
        attribute = fArrayData.GetAttribute(id);

        // Copies exactly three skill slots from the table.
        for (int i = 0; i < 3; i++)
        {
            skillID[i] = fArrayData.GetSkillID(id, i);
        }
		
		// The recovery turn count later feeds the countdown in SetBreak and the destroy-at-once
		// check in SetPartsObjects.
		reviveTurn = fArrayData.GetRecoveryTurn(id);
		attackTurn = 0;
	}

	/// <summary>マネージメント系処理</summary>
	public override void DeadEffect(GameObject sprObj, GameObject uiObj, GameObject dmgObj)
	{
		base.DeadEffect(sprObj, uiObj, dmgObj);
		
		// After the base effect, the part's own UI object is destroyed as well.
		Object.Destroy(uiPartsObject);
	}

	public override void DestroySprite(GameObject sprObj, GameObject uiObj, GameObject dmgObj)
	{
		base.DestroySprite(sprObj, uiObj, dmgObj);

		// The part detaches itself from the boss only after the base sprite cleanup.
		bossBody.RemoveParts(this);
	}

	/// <summary>
	/// 破壊状態遷移（逃げた時）*再び蘇る事はありません
	/// </summary>
	public void DestroyParts()
	{
		// 壊れたフラグ
		_brokenFlag = true;
		
		// 再生中でなければ再生する
		E_SE seID = E_SE.BTL_PARTS_DESTROY;
		if (SoundManager.Instance.IsPlayingSE(seID) == false) {
			SoundManager.Instance.PlaySE(seID, 0.5f);
		}

		// For every controller, the part is removed from the boss and its manager plays the break
		// effect with true, whereas BreakParts, whose parts can revive, passes false.
		for (int i = partsCtrl.Count - 1; i >= 0; i--)
		{
			BossPartsCtrl ctrl = partsCtrl[i];
			bossBody.RemoveParts(this);

			BossPartsManager manager = ctrl.uiSprite.gameObject.GetComponent<BossPartsManager>();
			manager.BreakPartsEffect(true);
		}

		// Losing a weak-point part puts the whole boss into panic.
		if (isWeakPoint)
		{
			// Bossに凶暴攻撃のフラグを立てるように
			bossBody.SetPanicStatus();
		}

		if (enemyInteract != null)
		{
			enemyInteract.Deactivate();
		}
	}
	
	/// <summary>
	/// 死亡フラグ
	/// </summary>
	public override bool isDead
	{
		get
		{
			return _isDead;
		}
		set
		{
			// Only an assignment made while alive takes effect: it zeroes HP and stores the value.
			// Once dead, later assignments are ignored, so a part cannot be set back to alive
			// here.
			if (_isDead == false)
			{
				hitPoint = 0;
				_isDead = value;

				if (enemyInteract != null)
				{
					enemyInteract.Deactivate();
				}
				
				// *_brokenFlagはここでは初期化しない
			}
		}
	}

	public override bool isLockOn
	{
		get
		{
			return _isLockOn;
		}
		set
		{
			_isLockOn = value;
			// Lock-on drives the blink in Update. Turning it off resets the colour to white, since
			// Update stops writing the colour at that point.
			isPartsBlink = _isLockOn;
			if (_isLockOn == false)
			{
				foreach (BossPartsCtrl ctrl in partsCtrl)
				{
					ctrl.uiSprite.color = Color.white;
				}
			}
		}
	}

	// ターゲット演出
	protected override System.Collections.IEnumerator DispEffect(Attribute attr, int no, bool isSkill, bool isForcePlaySE = false)
	{
		// 通常攻撃
		if (isSkill == false)
		{
			float angle = 0f;
			// No 1 tilts the effect to 45°, no 2 to -45°, and any other number leaves it at 0°.
			switch (no)
			{
				case 1:
					angle = 45f;
					break;
				
				case 2:
					angle = -45f;
					break;			
			}

			foreach (BossPartsCtrl ctrl in partsCtrl)
			{
				// 属性エフェクト
				EffectRequestParam param0 = new EffectRequestParam(GetSufferEffectID(attr), (int)ctrl.spritePosition.x, (int)ctrl.spritePosition.y, 
					angle, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
				effectHandle = EffectManager.Instance.RequestEffect(param0);
			}
			
			SoundManager.Instance.PlaySE(GetSEID(attr), 0.5f);
			yield return new WaitForSeconds(partsBlinkFactor);
			
			// ヒットストップ演出
			if (no == 0)
			{
				uiAtkEffect.RequestEff(attr);
				
				yield return new WaitForSeconds(0.35f);

				foreach (BossPartsCtrl ctrl in partsCtrl)
				{
					// 属性エフェクト	
					EffectRequestParam param =
						new EffectRequestParam(GetEffectID(attr), (int)ctrl.spritePosition.x, (int)ctrl.spritePosition.y, 
							0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
					effectHandle = EffectManager.Instance.RequestEffect(param);
				}
				
			}
		}
		else
		{
			foreach (BossPartsCtrl ctrl in partsCtrl)
			{
				// 属性エフェクト
				EffectRequestParam param =
					new EffectRequestParam(GetEffectID(attr), (int)ctrl.spritePosition.x, (int)ctrl.spritePosition.y, 
						0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
				effectHandle = EffectManager.Instance.RequestEffect(param);
			}
			
			// SE
			E_SE seID = GetSkillSEID(attr);
			// COMMON_END marks an attribute with no skill sound.
			if (seID != E_SE.COMMON_END)
			{
				// isForcePlaySE lets the sound start again even while it is already playing.
				if (SoundManager.Instance.IsPlayingSE(seID) == false || isForcePlaySE)
				{
					SoundManager.Instance.PlaySE(seID, 0.5f);
				}
			}
		}

		// Cleared when the coroutine ends, marking the requested effect as finished.
		isRequestEff = false;
	}

	/// <summary> 
	/// 破壊状態遷移 
	/// </summary>
	protected void BreakParts()
	{
		_brokenFlag = true;

		// 再生中でなければ再生する
		E_SE seID = E_SE.BTL_PARTS_DESTROY;
		if (SoundManager.Instance.IsPlayingSE(seID) == false) {
			SoundManager.Instance.PlaySE(seID, 0.5f);
		}

		if (enemyInteract != null)
		{
			enemyInteract.Deactivate();
		}

		foreach (BossPartsCtrl ctrl in partsCtrl)
		{
			BossPartsManager manager = ctrl.uiSprite.gameObject.GetComponent<BossPartsManager>();
			manager.BreakPartsEffect(false);
		}

		// Clearing lock-on stops the colour blink and whitens the sprites.
		isLockOn = false;
		
		// 対象外で HP 0 以下の場合もリストに追加する
		if (!IsAlive() && BtlCtrl != null)
		{
			bool isContain = false;
			List<UnitEnemy> lstParts = BtlCtrl.DestroyedParts;
			UnitEnemy l_tempParts = this;
			
			foreach (UnitEnemy parts in lstParts)
			{
				// すでにリストに含まれている場合は無視
				if (l_tempParts == parts)
				{
					isContain = true;
					break;
				}
			}
			
			// 含まれておらず、復活可能の場合にリストに追加
			if (!isContain && breakTurn > 0)
			{
				lstParts.Add(l_tempParts);
			}
		}
	}

	/// <summary> 
	/// 復活処理
	/// </summary>
	protected void ReviveParts()
	{
		// バフをクリア
		validStatus.Clear();

		// 再生中でなければ再生する
		E_SE seID = E_SE.BTL_ENM_REBIRTH;
		if (SoundManager.Instance.IsPlayingSE(seID) == false) {
			SoundManager.Instance.PlaySE(seID, 0.5f);
		}

		if (enemyInteract != null)
		{
			enemyInteract.Activate();
		}
		// HP returns to full and the gauge is redrawn from the new rate.
		hitPoint = maxHitPoint;
		if (hpGauge != null)
		{
			hpGauge.UpdateGaugeValue(hitPointRate);
		}

		foreach (BossPartsCtrl ctrl in partsCtrl)
		{
			BossPartsManager manager = ctrl.uiSprite.gameObject.GetComponent<BossPartsManager>();
			if (manager != null)
			{
				manager.RivivePartsEffect();
			}
		}
	}

	/// <summary> 
	/// 凶暴状態フラグ 
	/// </summary>
	public void SetPanicStatus()
	{
		// パニック発動カウント
		AddStatus(BattleStatus.Type.PANIC, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);

		isPanicStatus = true;
	}
	
	protected override void Update()
	{
		base.Update();

		// 凶暴状態をアニメーションさせる
		if (isPanicStatus && IsAlive())
		{
			// 凶暴状態
			if (panicSprite != null && panicSprite[0] != null && panicSprite[1] != null)
			{
				EnemyStillManager manage = this.gameObject.GetComponent<EnemyStillManager>();
				if (manage != null)
				{
					this.SetPanicSprite(manage.panicSprite);
					bool visible = manage.IsVisibleALL;
					panicSprite[0].gameObject.SetActive(visible);
					panicSprite[1].gameObject.SetActive(visible);
				}

				// t runs 0..1 and the two sprites fade against each other; for example, t = 0.3
				// gives alphas of 0.3 and 0.7.
				float t = Mathf.PingPong(Time.time, 1.0f);
				panicSprite[0].alpha = t;
				panicSprite[1].alpha = 1f - t;
			}
		}
		else
		{
			// When the part is not panicking or is dead, both panic sprites stay transparent; only
			// their active state follows the still manager.
			if (panicSprite != null && panicSprite[0] != null && panicSprite[1] != null)
			{
				//凶暴状態アニメ解除
				panicSprite[0].alpha = 0f;
				panicSprite[1].alpha = 0f;

				EnemyStillManager manage = this.gameObject.GetComponent<EnemyStillManager>();
				if (manage != null)
				{
					this.SetPanicSprite(manage.panicSprite);
					bool visible = manage.IsVisibleALL;
					panicSprite[0].gameObject.SetActive(visible);
					panicSprite[1].gameObject.SetActive(visible);
				}

				panicSprite[0].alpha = 0f;
				panicSprite[1].alpha = 0f;
			}
			
		}
		//ロックオンのカラーブリンク
		if(isPartsBlink)
		{
			// t runs 0..0.5, so the tint swings between white and mid-grey; for example, t = 0.2
			// gives 0.8.
			float t = Mathf.PingPong(Time.time, 0.5f);
			Color c = new Color(1f - t, 1f - t, 1f - t, 1f);
			foreach (BossPartsCtrl ctrl in partsCtrl)
			{
				ctrl.uiSprite.color = c;
			}
		}

		// パーツ破壊時にアルファをブリンクさせる
		if (breakTurn > 0)
		{
			// アルファのみ（見購読性を下げない為）※赤体力のみ100%を行うので、アルファ演出が見えない為
			float alphaFactor = Mathf.PingPong(Time.time * partsBlinkFactor, 0.5f) + 0.5f;

			foreach (BossPartsCtrl ctrl in partsCtrl)
			{
				ctrl.uiSprite.alpha = alphaFactor;
			}
		}
	}
	
	// パーツ破壊アニメが終わったか
	public bool IsPartsBreakEffectAnime()
	{

		// Once the boss is dead this reports false, so callers stop waiting on the break
		// animation.
		if ( bossBody )
		{
			if ( bossBody.IsAlive() == false )
			{
				return false;
			}
		}

		foreach (BossPartsCtrl ctrl in partsCtrl)
		{
			if (ctrl.uiSprite != null)
			{
				GameObject partsObject = ctrl.uiSprite.gameObject;
				BossPartsManager manager = partsObject.GetComponent<BossPartsManager>();
				if (manager != null)
				{
					// True as soon as any one controller is still playing its break effect.
					if (manager.IsPlayBreakPartsEffect)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	// パーツ復活エフェクトが終わったか
	public bool IsPartsReviveEffectAnime()
	{

		// The revive check mirrors the break check: false once the boss is dead, otherwise true
		// while any manager is still playing its revive effect.
		if ( bossBody )
		{
			if ( bossBody.IsAlive() == false )
			{
				return false;
			}
		}

		foreach (BossPartsCtrl ctrl in partsCtrl)
		{
			if (ctrl.uiSprite != null)
			{
				GameObject partsObject = ctrl.uiSprite.gameObject;
				BossPartsManager manager = partsObject.GetComponent<BossPartsManager>();
				if (manager != null)
				{
					if (manager.IsPlayRevivePartsEffect)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
}
