/*
 * Implements a boss enemy that owns a list of part units, builds them from the boss table or from
 * suspend data, tracks a panic state and plays a staged death sequence. Part objects go into a
 * caller-supplied GameObject array from slot 1 upward, and slot 0 is written only when suspend
 * data has no parts. Setting isDead starts a coroutine that runs a noise effect, then the defeat
 * effect, and IsPlayingDeadEffect stays true across both stages. While isPanicStatus is set,
 * Update cross-fades two panic sprites every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UnitBoss : UnitEnemy {
    
	/// <summary>
	/// Set by SetPanicStatus and suspend restore, and cleared in NextPhase once panic has ended;
	/// Update reads it every frame.
	/// </summary>
	protected bool isPanicStatus;
	protected DateTime cBlurStartTime;
	/// <summary>
	/// True from the moment of death until the defeat effect is requested, which keeps
	/// IsPlayingDeadEffect true during the first effect.
	/// </summary>
	protected bool isBlurNow;
	protected List<UnitBossParts> partsList = new List<UnitBossParts>();

	// ブラー時間
	protected int nBlurSec = 100;

    public UnitBoss()
        : base(UnitType.UT_BOSS) {

        partsList.Clear();
    }

	public int partsNum {
		get { return partsList.Count; }
	}
	
	/// <summary>
	/// Table part count; it can differ from partsNum because empty table slots are skipped and
	/// RemoveParts shrinks the list.
	/// </summary>
	public int dataPartsNum {
		get;protected set;
	}
	
	public List<UnitBossParts> GetBossParts() {
		return partsList;
	}

	/// <summary>
	/// サスペンドデータによるキャラの初期化
	/// </summary>
	/// <param name="eneData">Ene data.</param>
	/// <param name="partsData">Parts data.</param>
	/// <param name="objs">Objects</param>
	public bool InitParamFromSuspendData(BtlSuspend.S_BTL_ENEMY_DATA eneData, BtlSuspend.S_BTL_BOSS_PARTS_DATA[] partsData,
	                                     GameObject[] objs) {
		// Returns false only when eneData is null, in which case nothing is changed.
		bool isSuccess = false;
		if(eneData != null) {
			isSuccess = true;
			InitParamFromSuspendData(eneData);
			// パーツ分別データの生成
			if(partsData != null) {
				partsList.Clear();
				// Starts at 1, so objs must hold at least partsData.Length + 1 entries.
				int num = 1;
				for(int i = 0; i < partsData.Length; ++i) {
					objs[num] = new GameObject("EnemyBossParts" + num);
					UnitBossParts parts = objs[num].AddComponent<UnitBossParts>();
					parts.InitParamFromSuspendData(partsData[i], this);
					partsList.Add(parts);
					++num;
				}
			}
			else {
				objs[0] = gameObject;
				objs[0].name = "EnemyBossBody";
			}
			// Recomputed from the restored battle statuses, so the panic sprites resume if the
			// save was taken mid-panic.
			isPanicStatus = IsPanic();
		}
		return isSuccess;
	}
	
	public void SetBossParts(GameObject[] objList) {
		// Uses training cycle 1, the same default as the quest initializer.
		SetBossParts(objList, 1);
	}

    public void SetBossParts(GameObject[] objList, int cycle) {
		partsList.Clear();
		FArrayOniBossData oniData = DataManager.GetArrayOniBoss();
		int num = 1;
		for(int i = 0; i < FOniBossData.PARTS_NUM; ++i) {
			int parts_level = oniData.GetPartsID(identify, i);
			// A zero entry marks an empty slot, and num advances only for created parts, so table
			// entries [5, 0, 7] fill object slots 1 and 2.
			if(parts_level == 0) continue;
			objList[num] = new GameObject("EnemyBossParts" + num);
			UnitBossParts parts = objList[num].AddComponent<UnitBossParts>();
            // Uses the boss's _level, so InitializeParam must run first for parts to get the
            // boss's level.
            parts.InitializeParam(parts_level, _level, cycle);
			// Only table slot 0 is flagged as the main part. Each part receives its list
			// index (num - 1) and its object slot (num).
			parts.SetParent(this, (i == 0), num - 1, num);
			partsList.Add(parts);
			++num;
		}
	}
		
	public void SetPanicStatus() {
		AddStatus(BattleStatus.Type.PANIC, 1);
		isPanicStatus = true;
		foreach(UnitBossParts parts in partsList) {
			parts.SetPanicStatus();
		}
	}
	
	/// <summary>
	/// Matches by reference and removes one entry at most; an absent part leaves the list
	/// unchanged.
	/// </summary>
	public void RemoveParts(UnitBossParts parts) {
		for(int i = partsList.Count - 1; i >= 0; --i) {
			UnitBossParts p = partsList[i];
			if(parts == p) {
				partsList.RemoveAt(i);
				break;
			}
		}
	}
	
	public void InitializeBossPartsManager() {
		foreach(UnitBossParts partsItem in partsList) {
			partsItem.InitializeBossPartsManager();
		}
	}

	public override void InitializeParam() {
		base.InitializeParam();
	}
	
	public override void InitializeParam(int id) {
		base.InitializeParam(id);
	}

    // クエスト用（バトルレベルのみ）
    public override void InitializeParam(int id, int lvl) {
        InitializeParam(id, lvl, 1);
    }

    // トレーニング用（周回から引き上げたレベルの使用）
    public void InitializeParam(int id, int lvl, int cycle) {
		base.InitializeParam(id, lvl);
		_level				= lvl;
		FArrayOniBossData oniBossData = DataManager.GetArrayOniBoss();	
		int stamina			= (int)oniBossData.GetStamina(id);
		int attack			= (int)oniBossData.GetAttack(id);
		int speed			= oniBossData.GetSpeed(id);
		
		// HP
		hitPoint			= ParamInterpolateUtil.GetEnemyParamAtLevel(ParamInterpolateUtil.TYPE.START, stamina, lvl);
		// HP is scaled by the cycle factor and truncated; for example, 1000 with a factor of 1.5
		// becomes 1500, and maxHitPoint takes the scaled value.
		float temphp 		= hitPoint;
		temphp *= BattleUtil.GetTrainingCycleLifeFactor (cycle);
		hitPoint			= (int)temphp;
		maxHitPoint			= hitPoint;
		
		// 攻撃
		power				= ParamInterpolateUtil.GetEnemyParamAtLevel(ParamInterpolateUtil.TYPE.POWER, attack, lvl);
		// Power is truncated to int before scaling and truncated again afterwards.
		float tmpower		= (int)power;
		tmpower *= BattleUtil.GetTrainingCycleAttackFactor (cycle);
		power = (int)tmpower;

		// 敏捷
		this.speed			= speed;

		// テーブルID  パーツ用.
		stillID				= oniBossData.GetStillID(id);
		dataPartsNum		= oniBossData.GetPartsCount(id);

		// 属性
		attribute			= oniBossData.GetAttribute(id);
		for(int i = 0; i < FOniBossData.SKILL_NUM; ++i) {
			skillID[i]		= oniBossData.GetSkillID(id, i);
		}
		
		// Resets the attack turn counter to 0.
		attackTurn			= 0;
    }
	
	public override bool isDead {
		get{ return _isDead;}
		set{
			// Only the first assignment made while alive takes effect: it zeroes HP, starts the
			// blur phase and launches the death coroutine. Any later assignment is ignored.
			if(!_isDead) {
				hitPoint = 0;
				_isDead = value;
				isBlurNow = true;
				StartCoroutine(WaitForHitStop());
			}
		}
	}
	
	private IEnumerator WaitForHitStop() {
		AdjustParam adjustParam = DataManager.Instance.adjust_param;
		// Replaces the default of 100 with the tuned blur time.
		nBlurSec = adjustParam.GetValue(E_PARAM.BTL_CAMERA_EFF_BLUR_TIME);
		cBlurStartTime = DateTime.Now;
		int nPower = adjustParam.GetValue(E_PARAM.BTL_CAMERA_EFF_BLUR_POWER);
		CameraManager.Instance.SetBlurIterations(nPower);
		CameraManager.Instance.SetNoiseEnable(true);
		CameraManager.Instance.SetNoiseGrainIntensityMin(0.1f);
		CameraManager.Instance.SetNoiseGrainIntensityMax(0.5f);
		CameraManager.Instance.SetNoiseGrainSize(0.3f);
		CameraManager.Instance.SetNoiseScratchIntensityMin(0.1f);
		CameraManager.Instance.SetNoiseScratchIntensityMax(2.0f);
		CameraManager.Instance.SetNoiseScratchFPS(10);
		CameraManager.Instance.SetNoiseScratchJitter(0.01f);
		// The indication effect uses the boss's x position and a fixed y of 280.
		EffectRequestParam paramBefore = new EffectRequestParam(EffectID.EFF_DEAD_INDICATION,
		                                            (int)position.x, 280, 0,
		                                            EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
		int nEffhandle = EffectManager.Instance.RequestEffect(paramBefore);
		E_SE seLabel = E_SE.BTL_PARTS_DESTROY;
		SoundManager.Instance.PlaySE(seLabel, 0.5f);
		// Polls once per frame until the indication effect finishes.
		while (EffectManager.Instance.IsPlayingEffect(nEffhandle))
		{
			yield return null;
		}
		CameraManager.Instance.SetNoiseEnable(false);
		EffectRequestParam param = new EffectRequestParam(EffectID.EFF_DEFEAT_BOSS,
		                                                  (int)position.x, (int)position.y, 0,
		                                                  EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
		deadEffectHandle = EffectManager.Instance.RequestEffect(param);
		SoundManager.Instance.PlaySE (E_SE.BTL_ENM_DEFEAT_L, 0.5f);
		// From here on, IsPlayingDeadEffect depends only on deadEffectHandle.
		isBlurNow = false;
		yield return null;
    }
	
	public override bool IsPlayingDeadEffect {
		get {
			bool isPlaying = true;
			// Comparing with a true variable is the same as testing isBlurNow, so the result is
			// true while either stage is still running.
			return EffectManager.Instance.IsPlayingEffect(deadEffectHandle) || isBlurNow == isPlaying;
		}
	}

	/// <summary>
	/// ユニットの状態やバトルステータスにより
	/// 行動が無効になるかを取得
	/// </summary>
	/// <returns>行動可否</returns>
	public override bool IsEnableAction() {
		bool isPanic = IsPanic();
		// Panic blocks the action even when the base rules would allow it.
		return base.IsEnableAction() && !isPanic;
	}

	public override void NextPhase() {
		base.NextPhase();
		//パニック解除で敵キャラ２枚画像の可視化を解除
		if(!IsPanic()) {
			if (panicSprite != null) {
				//全て解除状態なら
				isPanicStatus = false;
				foreach (UISprite item in panicSprite) {
					if (item != null) {
						//最初に解除
						item.alpha = 0.0f;
					}
				}
			}
		}
	}

    protected override void Update() {
        base.Update();
		
		if(isPanicStatus) {
			// Both sprites at indices 0 and 1 must exist before anything is touched.
			if((panicSprite != null) && (panicSprite[0] != null) && (panicSprite[1] != null)) {
				//パニック中
				var esm = gameObject.GetComponent<EnemyStillManager>();
				if (esm != null) {
					SetPanicSprite(esm.panicSprite);
					bool nAlpha = esm.IsVisibleALL;
					panicSprite[0].gameObject.SetActive(nAlpha);
					panicSprite[1].gameObject.SetActive(nAlpha);
				}

				//パニックスプライトのアルファを反転させる
				float alpha = Mathf.PingPong(Time.time, 1.0f);
				panicSprite[0].alpha = alpha;
				panicSprite[1].alpha = 1.0f - alpha;
			}
		}
		else {
			//パニックで表示したスプライトのアルファ解除
			if((panicSprite != null) && (panicSprite[0] != null) && (panicSprite[1] != null)) {
				panicSprite[0].alpha = 0.0f;
				panicSprite[1].alpha = 0.0f;
				var esm = gameObject.GetComponent<EnemyStillManager>();
				if (esm != null) {
					SetPanicSprite(esm.panicSprite);
					bool nAlpha = esm.IsVisibleALL;
					panicSprite[0].gameObject.SetActive(nAlpha);
					panicSprite[1].gameObject.SetActive(nAlpha);
				}
				// Zeroed again because SetPanicSprite may have replaced the array, and the newly
				// fetched sprites must be hidden too.
				panicSprite[0].alpha = 0.0f;
				panicSprite[1].alpha = 0.0f;
			}
		}
    }
}


//---------------- ボスパーツ用 ---------------

public class BossPartsCtrl {
    public UISprite uiSprite = null;                   //操作対象パーツスプライト
    public string partsSpriteName = string.Empty;    //通常状態のスプライト名
    public string breakSpriteName = string.Empty;    //ブレイク状態のスプライト名
    public Vector2 spritePosition = Vector2.zero;       //規定座標
}
