/*
 * Runs the party leader's skill during battle: the leader is the unit at index 0 of the players
 * list, and its skill ID is turned by the skill data into an effect type. That effect type indexes
 * a table holding three delegates per type: a timing check, an effect, and a condition check based
 * on battle state. ExecLeaderSkill runs the timing check and then the effect, while the condition
 * delegate is reached only through CheckExecuteCondition and through the composite skill type.
 * Init must run before anything else, because it loads the skill data, stores the controller and
 * UI references, and builds the table. The critical-hit type shares the isCritical field between
 * its condition and its effect, and the composite type runs two sub-skills one frame apart in a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

//
// リーダースキル管理クラス
//
public class LeaderSkillManager : MonoBehaviour {

	/// <summary>
	/// Timing check for one effect type: it gets the skill ID and the current battle timing, and
	/// returns whether the effect may fire at that timing.
	/// </summary>
	private delegate bool IsActuateLeaderSkillFunc( int skillID, LSTiming timing );
	/// <summary>
	/// Effect for one effect type: it changes unit power, enemy factors, deck HP, gauges or
	/// statuses for the given players and enemy.
	/// </summary>
	private delegate void ExecLeaderSkillFunc( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy );
	/// <summary>
	/// Condition check for one effect type, based on battle state such as HP, answer streak, quiz
	/// difficulty, enemy type or attributes.
	/// </summary>
	private delegate bool CheckConditionLeaderSkillFunc( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy );

	/// <summary>
	/// Groups the three delegates for a single effect type, so that one index into leaderSkillFunc
	/// reaches all of them.
	/// </summary>
	private class LeaderSkillFunc {
		public IsActuateLeaderSkillFunc		checkFunc = null;
		public ExecLeaderSkillFunc			execFunc  = null;
		public CheckConditionLeaderSkillFunc	condFunc  = null;
		public LeaderSkillFunc( IsActuateLeaderSkillFunc chkFunc, ExecLeaderSkillFunc eFunc, CheckConditionLeaderSkillFunc cndFunc ) {
			checkFunc = chkFunc;
			execFunc  = eFunc;
			condFunc  = cndFunc;
		}
	}
	
	/// <summary>
	/// Holds the result of the critical-hit lottery. CheckExecuteConditionCriticalHit writes it and
	/// execCriticalHit reads it and resets it to false, so the condition has to run before the
	/// effect in the same cycle for the effect to apply.
	/// </summary>
	private bool				isCritical    = false;
	private BattleController	btlCtrl;
	private BattleUIManager		uiMgr;
	/// <summary>
	/// Indexed directly by the effect type read from skill data. It is filled in Init and stays
	/// null until Init runs.
	/// </summary>
	private LeaderSkillFunc[]	leaderSkillFunc;
	/// <summary>
	/// Skill table from DataManager. Each lookup here reads the effect type, or the effect
	/// parameter at slot 0 or 1, for a skill ID.
	/// </summary>
	private FArrayAnswerSkillData	skillData;

	/// <summary>
	/// Drops the controller, UI and delegate references when the component is destroyed. The null
	/// check covers a component on which Init was never called.
	/// </summary>
	void OnDestroy() {
		this.btlCtrl = null;
		this.uiMgr   = null;
		if ( this.leaderSkillFunc != null ) {
			for ( int i=0; i<this.leaderSkillFunc.Length; ++i ) {
				this.leaderSkillFunc[i].checkFunc = null;
				this.leaderSkillFunc[i].execFunc  = null;
				this.leaderSkillFunc[i] = null;
			}
		}
		this.leaderSkillFunc = null;
	}

	/**
	 * スキル発動条件判定
	 */
	public bool CheckExecuteCondition( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		// A null players list gives false before skill data or the table is touched.
		if ( players == null ) {
			return false;
		}

		// The effect type is checked against the table range before indexing, so a type that is
		// negative or too large gives false instead of reading outside the array.
		int skillType = (int)this.skillData.GetEffectType(skillID);
		if ( this.IsValidSkillID(skillType) ) {
			// For example, an effect type of 1 runs CheckExecuteConditionDefault, while types that
			// share a condition, such as the DoOrDie types, run the same method.
			return this.leaderSkillFunc[skillType].condFunc( skillID, players, enemy );
		}
		return false;
	}

	/**
	 * 発動条件（デフォルト）
	 */
	private bool CheckExecuteConditionDefault( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		// This default condition does not look at battle state. It only requires a non-null
		// players list and an effect type inside the table range.
		if ( players == null ) {
			return false;
		}
		{
			int skillType = (int)this.skillData.GetEffectType(skillID);
			bool ret = this.IsValidSkillID(skillType);
			return ret;
		}
	}
	
	/**
	 * 発動条件（ダミー）
	 */
	private bool CheckExecuteConditionDummy( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		{
			// Always false, so the entries that use this condition never pass
			// CheckExecuteCondition.
			return false;
		}
	}

	// 有効なスキルIDの範囲内にあるか
	private bool IsValidSkillID( int id ) {
		// Takes an effect type, not a skill ID, and accepts values from 0 up to
		// MAX_ANSWER_SKILL_TYPE - 1.
		bool ret = false;
		if ( 0 <= id
			&& id < (int)AnswerSkillType.MAX_ANSWER_SKILL_TYPE ) {
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( UnitPlayer plyr0, UnitPlayer plyr1, BattleController ctrl, BattleUIManager ui ) {
		// Every later lookup depends on this field, so calling any other public method before Init
		// would dereference null.
		this.skillData = DataManager.GetArrayAnswerSkill();
		this.btlCtrl   = ctrl;
		this.uiMgr     = ui;

		// Entries must stay in the same order as the AnswerSkillType values, because the effect type
		// read from skill data is used directly as the index into this table. The array is sized
		// by MAX_ANSWER_SKILL_TYPE, so adding a type without adding an entry here fails at this
		// initializer.
		this.leaderSkillFunc = new LeaderSkillFunc[(int)AnswerSkillType.MAX_ANSWER_SKILL_TYPE] {	// スキル発動条件のチェックと、効果処理
			// スキル無し
			new LeaderSkillFunc( this.checkLSNone
				 , this.execLSNone
				 , this.CheckExecuteConditionDummy)
			// ぎりぎりアタック
			,new LeaderSkillFunc( this.checkRiseAtk
				 , this.execRiseAtk
				 , this.CheckExecuteConditionDefault)
			// 一矢報アタック
			,new LeaderSkillFunc( this.checkRiseAtkAll
				 , this.execRiseAtkAll
				 , this.CheckExecuteConditionDefault)
			// レアリティUPアタック
			,new LeaderSkillFunc( this.checkRiseAttrAtkAll
				 , this.execRiseAttrAtkAll
				 , this.CheckExecuteConditionDefault)
			// 属性メタアタック
			,new LeaderSkillFunc( this.checkAttrSpecialAtk
				 , this.execAttrSpecialAtk
				 , this.CheckExecuteConditionDefault)
			// 全員属性メタアタック
			,new LeaderSkillFunc( this.checkAttrSpecialAtkAll
				 , this.execAttrSpecialAtkAll
				 , this.CheckExecuteConditionDefault)
			// 属性完全メタアタック
			,new LeaderSkillFunc( this.checkCompleteAttrSpecialAtk
				 , this.execCompleteAttrSpecialAtk
				 , this.CheckExecuteConditionDefault)
			// はやふりテクニック回復1
			,new LeaderSkillFunc( this.checkCorrectHealRate
				 , this.execCorrectHealRate
				 , this.CheckExecuteConditionDefault)
			// はやふりテクニック回復2
			,new LeaderSkillFunc( this.checkCorrectHealVal
				 , this.execCorrectHealVal
				 , this.CheckExecuteConditionDefault)
			// シンプルスキル１
			,new LeaderSkillFunc( this.checkLSNone
				 , this.execLSNone
				 , this.CheckExecuteConditionDummy)
			// ドーオラズ回復
			,new LeaderSkillFunc( this.checkDoOrDieHealRate
				 , this.execDoOrDieHealRate
				 , this.CheckExecuteConditionDoOrDie)
			// ドーオラズ回復
			,new LeaderSkillFunc( this.checkDoOrDieHealVal
				 , this.execDoOrDieHealVal
				 , this.CheckExecuteConditionDoOrDie)
			// ドーオラズアタック
			,new LeaderSkillFunc( this.checkDoOrDieRiseAtk
				 , this.execDoOrDieRiseAtk
				 , this.CheckExecuteConditionDoOrDie)
			// ドーオラズ一矢報
			,new LeaderSkillFunc( this.checkDoOrDieRiseAtkAll
				 , this.execDoOrDieRiseAtkAll
				 , this.CheckExecuteConditionDoOrDie)
			// 連続正解アタック
			,new LeaderSkillFunc( this.checkContCorrectNumRiseAtk
				 , this.execContCorrectNumRiseAtk
				 , this.CheckExecuteConditionContCorrectNum)
			// 連続正解一矢報
			,new LeaderSkillFunc( this.checkContCorrectNumRiseAtkAll
				 , this.execContCorrectNumRiseAtkAll
				 , this.CheckExecuteConditionContCorrectNum)
			// 連続正解回復
			,new LeaderSkillFunc( this.checkContCorrectNumHealRate
				 , this.execContCorrectNumHealRate
				 , this.CheckExecuteConditionContCorrectNum)
			// 連続正解回復
			,new LeaderSkillFunc( this.checkContCorrectNumHealVal
				 , this.execContCorrectNumHealVal
				 , this.CheckExecuteConditionContCorrectNum)
			// フィーバー加速
			,new LeaderSkillFunc( this.checkAccelFeverPoint
				 , this.execAccelFeverPoint
				 , this.CheckExecuteConditionDefault)
			// たまふりゲージ増量
			,new LeaderSkillFunc( this.checkRiseTamafuriPoint
				 , this.execRiseTamafuriPoint
				 , this.CheckExecuteConditionDefault)
			// 難問アタック
			,new LeaderSkillFunc( this.checkDifficultQuizRiseAtk
				 , this.execDifficultQuizRiseAtk
				 , this.CheckExecuteConditionDifficultQuiz)
			// 難問一矢報
			,new LeaderSkillFunc( this.checkDifficultQuizRiseAtkAll
				 , this.execDifficultQuizRiseAtkAll
				 , this.CheckExecuteConditionDifficultQuiz)
			// ボスの一部損壊攻撃
			,new LeaderSkillFunc( this.checkRiseBrokenParts
				 , this.execRiseBrokenParts
				 , this.CheckExecuteConditionRiseBrokenParts)
			// 全員のボスの一部損壊攻撃
			,new LeaderSkillFunc( this.checkRiseBrokenPartsAll
				 , this.execRiseBrokenPartsAll
				 , this.CheckExecuteConditionRiseBrokenParts)
			// 健常スキル
			,new LeaderSkillFunc( this.checkIntactRiseAtk
				 , this.execIntactRiseAtk
				 , this.CheckExecuteConditionIntact)
			// 健常スキル一矢報
			,new LeaderSkillFunc( this.checkIntactRiseAtkAll
				 , this.execIntactRiseAtkAll
				 , this.CheckExecuteConditionIntact)
			// 健常寄りスキル
			,new LeaderSkillFunc( this.checkAlmostIntactRiseAtk
				 , this.execAlmostIntactRiseAtk
				 , this.CheckExecuteConditionAlmostIntact)
			// 健常寄りスキル一矢報
			,new LeaderSkillFunc( this.checkAlmostIntactRiseAtkAll
				 , this.execAlmostIntactRiseAtkAll
				 , this.CheckExecuteConditionAlmostIntact)
			// 会心のスキル
			,new LeaderSkillFunc( this.checkCriticalHit
				 , this.execCriticalHit
				 , this.CheckExecuteConditionCriticalHit)
			// 状態異常すっきり
			,new LeaderSkillFunc( this.checkClearBadStatus
				 , this.execClearBadStatus
				 , this.CheckExecuteConditionClearBadStatus)
			// 属性アタック
			,new LeaderSkillFunc( this.checkSameAttrRiseAtk
				 , this.execSameAttrRiseAtk
				 , this.CheckExecuteConditionSameAttr)
			// 全体アタック
			,new LeaderSkillFunc( this.checkWholyAttack
				 , this.execWholyAttack
				 , this.CheckExecuteConditionDefault)
			// 2回リーダースキル
			,new LeaderSkillFunc( this.checkMultiAnswerSkill
				 , this.execMultiAnswerSkill
				 , this.CheckExecuteConditionMultiSkill)
		};

		return;
	}

	/// <summary>
	/// リーダースキル実行
	/// </summary>
	public void ExecLeaderSkill( List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy, LSTiming timing ) {
		// Leader skills run only while the battle controller reports IsQuickRespond. When it is
		// false, no timing or effect runs at all.
		if ( this.btlCtrl.IsQuickRespond ) {
			this.ExecMainLeaderSkill( players, enemy, timing );
		}
	}

	/// <summary>
	/// リーダースキル本実行
	/// </summary>
	private void ExecMainLeaderSkill( List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy, LSTiming timing ) {
		// A null list is ignored. The code reads players[0] as the leader, so the list is expected
		// to hold at least one unit.
		if ( players == null ) {
			return;
		}
	
		{
			// The leader slot is cast to UnitPlayer, and that unit's leaderSkillID decides which
			// table entry runs.
			UnitPlayer leader = (UnitPlayer)players[0].unit;
			int skillID = leader.leaderSkillID;
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// This path checks only the timing before the effect. The condition delegate is
				// not consulted here.
				if ( this.leaderSkillFunc[skillType].checkFunc( skillID, timing ) ) {
					this.leaderSkillFunc[skillType].execFunc( skillID, players, enemy );
				}
			}
		}
		return;
	}
	
	// つかわないやつ
	private bool checkLSNone( int skillID, LSTiming tim ) {
		// Fires only on LSTiming.INVALID, and its effect does nothing, so the none entry has no
		// visible result.
		return tim==LSTiming.INVALID;
	}
	private void execLSNone( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
	}

	// 0番目のキャラだけアタック↑
	private bool checkRiseAtk( int skillID, LSTiming tim ) {
		// Fires before the attack, when power modifiers are set.
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execRiseAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param = this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 0番目のリーダーのリーダースキルを使います
		UnitPlayer leader = (UnitPlayer)players[0].unit;
		leader.SetPowerAS( param );
		return;
	}

	// 全員アタック↑
	private bool checkRiseAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	/// <summary>
	/// Same scaling as execRiseAtk, but the factor goes to every unit in players rather than only
	/// the leader.
	/// </summary>
	private void execRiseAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param = this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 存在するキャラ全員に効果を適用
		foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
			UnitPlayer rel = (UnitPlayer)plyrs.unit;
			rel.SetPowerAS( param );
		}
		return;
	}

	// 全員属性アタック↑
	private bool checkRiseAttrAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execRiseAttrAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		Attribute	attr  = (Attribute)this.skillData.GetEffectParam(skillID, 0);
		float		param = this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 存在するキャラ全員に効果を適用
		foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
			UnitPlayer rel = (UnitPlayer)plyrs.unit;
			if ( rel.attribute == attr ) {
				rel.SetPowerAS( param );
			}
		}
		return;
	}

	// 属性メタアタック
	private bool checkAttrSpecialAtk( int skillID, LSTiming tim ) {
		// Fires during the attack, when the enemy's attribute factor is set for each hit.
		return tim==LSTiming.BTL_ON_ATK;
	}
	private void execAttrSpecialAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// The effect is also reached for the other attacking units. This early return lets only
		// the unit at index 0 add to the enemy factor.
		if ( this.btlCtrl.CurrentAttackUnit != 0 ) {				// 与えた属性倍率への加算は、０番目のユニットの時のみ行う
			return;
		}
		// 値を取得
		Attribute	attr   = (Attribute)this.skillData.GetEffectParam(skillID, 0);
		float		factor = this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// The factor applies only when the attribute that GetDisadvanceAttr returns for the
		// enemy's attribute equals the configured attribute in slot 0.
		if ( UnitPlayer.GetDisadvanceAttr( enemy.attribute ) == attr ) {
			enemy.SetAttrFactorAS( factor );
		}
		return;
	}

	// 全員属性メタアタック
	private bool checkAttrSpecialAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_ON_ATK;
	}
	/// <summary>
	/// Unlike execAttrSpecialAtk, this method has no check on the attacking unit, so the factor can
	/// be set on each attack while the enemy's disadvantaged attribute matches slot 0. Slot 1 is
	/// the percentage, for example 130 becomes 1.3.
	/// </summary>
	private void execAttrSpecialAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		// 値を取得
		UnitPlayer	attacker = (UnitPlayer)players[this.btlCtrl.CurrentAttackUnit].unit;
		Attribute	attr     = (Attribute)this.skillData.GetEffectParam(skillID, 0);
		float		factor   = this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 属性と相性が有利な敵に与えるダメージを上げる
		if ( UnitPlayer.GetDisadvanceAttr( enemy.attribute ) == attr ) {
			enemy.SetAttrFactorAS( factor );
		}
		return;
	}
	
	// 属性完全メタアタック
	private bool checkCompleteAttrSpecialAtk( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_ON_ATK;
	}
	/// <summary>
	/// Here no attribute is configured. The current attacker's own attribute is compared instead,
	/// and slot 0 holds the percentage.
	/// </summary>
	private void execCompleteAttrSpecialAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		// 値を取得
		UnitPlayer	attacker = (UnitPlayer)players[this.btlCtrl.CurrentAttackUnit].unit;
		float		factor   = this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 属性と相性が有利な敵に与えるダメージを上げる
		if ( UnitPlayer.GetDisadvanceAttr( enemy.attribute ) == attacker.attribute ) {
			enemy.SetAttrFactorAS( factor );
		}
		return;
	}

	// はやふりテクニック回復1
	private bool checkCorrectHealRate( int skillID, LSTiming tim ) {
		// Besides the after-attack timing, this check again requires IsQuickRespond.
		return this.btlCtrl.IsQuickRespond && tim==LSTiming.BTL_AFT_ATK;
	}
	private void execCorrectHealRate( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		// Integer math, multiplying before dividing: with a maximum of 1000 HP and 30 in slot 0,
		// the heal is 1000 * 30 / 100 = 300. Adding the leader's HayafuriHealPassive of 50 gives
		// 350, and any fraction is dropped.
		int maxHp	= DeckManager.Instance.MaxHitPoint * this.skillData.GetEffectParam(skillID, 0) / 100;

		maxHp += leader.HayafuriHealPassive;
		DeckManager.Instance.ExecHeal( maxHp );
		// The gauge is refreshed after the heal so that the UI shows the new deck HP.
		this.uiMgr.PlayerUpdateHpGauge();
	}

	// はやふりテクニック回復2
	private bool checkCorrectHealVal( int skillID, LSTiming tim ) {
		return this.btlCtrl.IsQuickRespond && tim==LSTiming.BTL_AFT_ATK;
	}
	private void execCorrectHealVal( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		UnitPlayer leader	= (UnitPlayer)players[0].unit;
		// Flat heal: slot 0 is taken as an HP amount, with no scaling, and the leader's
		// HayafuriHealPassive is added to it.
		int heal	= this.skillData.GetEffectParam(skillID, 0);

		heal += leader.HayafuriHealPassive;
		DeckManager.Instance.ExecHeal( heal );
		this.uiMgr.PlayerUpdateHpGauge();
	}
	
	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionDoOrDie( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		{
			// DoOrDie condition: slot 0 is an HP percentage and the deck must be strictly below
			// it. With 30 and a maximum of 1000 the limit is 300, so HP 299 passes and HP 300
			// fails. The players list is not checked here.
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// HP取得
				float hpMax = DeckManager.Instance.MaxHitPoint;
				float hp	= DeckManager.Instance.HitPoint;
				bool condSat = ( this.skillData.GetEffectParam(skillID, 0) * hpMax / 100.0f > hp );
				return condSat;
			}
		}
		return false;
	}

	// ドーオラズ回復
	private bool checkDoOrDieHealRate( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_AFT_ATK;
	}
	private void execDoOrDieHealRate( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		// Slot 0 holds the DoOrDie HP threshold, so the heal percentage is read from slot 1 and
		// follows the same integer math as execCorrectHealRate.
		int maxHp	= DeckManager.Instance.MaxHitPoint * this.skillData.GetEffectParam(skillID, 1) / 100;

		maxHp += leader.HayafuriHealPassive;
		DeckManager.Instance.ExecHeal( maxHp );
		this.uiMgr.PlayerUpdateHpGauge();
	}
	// ドーオラズ回復
	private bool checkDoOrDieHealVal( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_AFT_ATK;
	}
	private void execDoOrDieHealVal( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		// Flat heal amount from slot 1, plus the leader's HayafuriHealPassive.
		int heal	= this.skillData.GetEffectParam(skillID, 1);

		heal += leader.HayafuriHealPassive;
		DeckManager.Instance.ExecHeal( heal );
		this.uiMgr.PlayerUpdateHpGauge();
	}

	// ドーオラズアタック
	private bool checkDoOrDieRiseAtk( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execDoOrDieRiseAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		// Slot 1 percentage, for example 200 becomes 2.0, applied only to the leader at index 0.
		float param	= this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 0番目のリーダのみ効果を与える
		leader.SetPowerAS( param );
		return;
	}

	// ドーオラズ一矢報
	private bool checkDoOrDieRiseAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execDoOrDieRiseAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 全員に効果を与える
		foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
			UnitPlayer rel = (UnitPlayer)plyrs.unit;
			rel.SetPowerAS( param );
		}
		return;
	}
	
	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionContCorrectNum( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		{
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// 取得
				int corNum = this.btlCtrl.fourSelContinuousCorrectNum;
				bool condSat = ( this.skillData.GetEffectParam(skillID, 0) <= corNum );
				return condSat;
			}
		}
		return false;
	}

	// 連続正解上げ
	private bool checkContCorrectNumRiseAtk( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execContCorrectNumRiseAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 0番目のリーダーにのみ効果を与える
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		leader.SetPowerAS( param );
		return;
	}
	// 連続正解上げ
	private bool checkContCorrectNumRiseAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execContCorrectNumRiseAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 全員に効果を与える
		foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
			UnitPlayer rel = (UnitPlayer)plyrs.unit;
			rel.SetPowerAS( param );
		}
		return;
	}

	// 連続正解回復
	private bool checkContCorrectNumHealRate( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_AFT_ATK;
	}
	private void execContCorrectNumHealRate( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		// Percentage heal from slot 1, using the same integer math and passive bonus as the other
		// percentage heals.
		int maxHp	= DeckManager.Instance.MaxHitPoint * this.skillData.GetEffectParam(skillID, 1) / 100;

		maxHp += leader.HayafuriHealPassive;
		DeckManager.Instance.ExecHeal( maxHp );
		this.uiMgr.PlayerUpdateHpGauge();
	}
	// 連続正解回復
	private bool checkContCorrectNumHealVal( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_AFT_ATK;
	}
	private void execContCorrectNumHealVal( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		// Flat heal from slot 1, plus the leader's passive heal bonus.
		int heal	= this.skillData.GetEffectParam(skillID, 1);

		heal += leader.HayafuriHealPassive;
		DeckManager.Instance.ExecHeal( heal );
		this.uiMgr.PlayerUpdateHpGauge();
	}

	// フィーバー加速	
	private bool checkAccelFeverPoint( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_AFT_ATK;
	}
	private void execAccelFeverPoint( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		int cond	= (int)this.skillData.GetEffectType(skillID);
		int param	= this.skillData.GetEffectParam(skillID, 0);

		// 値の設定
		DeckManager.Instance.AddFeverCounter( param );
		return;
	}
	
	// たまふりゲージ増量
	private bool checkRiseTamafuriPoint( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_AFT_ATK;
	}
	private void execRiseTamafuriPoint( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// 値を取得
		int cond	= (int)this.skillData.GetEffectType(skillID);
		int param	= this.skillData.GetEffectParam(skillID, 0);

		// 値の設定
		this.btlCtrl.AddSpecialSkillPoint( param );
		return;
	}

	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionDifficultQuiz( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		{
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// 取得
				QuizData currentQuiz = this.btlCtrl.GetCurrentQuizData();
				bool condSat = false;
				QuizDifficulty quizDiff = QuizDifficulty.INVALID_QUIZ_DIFFICULTY;
				if ( currentQuiz != null ) {
					// A difficulty set by a skill, meaning QuizDiffBySkill is not INVALID, takes
					// precedence over the current quiz's own difficulty. Only QD_MEDIUM and
					// QD_HIGH pass, and a missing current quiz gives false.
					quizDiff = ( this.btlCtrl.QuizDiffBySkill==QuizDifficulty.INVALID_QUIZ_DIFFICULTY ) ? currentQuiz.quizDifficult : this.btlCtrl.QuizDiffBySkill;
					condSat = quizDiff==QuizDifficulty.QD_MEDIUM || quizDiff==QuizDifficulty.QD_HIGH;
				}
				return condSat;
			}
		}
		return false;
	}

	// 難問アタック	(クイズ条件)
	private bool checkDifficultQuizRiseAtk( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execDifficultQuizRiseAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 0番目のリーダーにのみ効果を与える
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		leader.SetPowerAS( param );
		return;
	}
	// 難問一矢報	(クイズ条件)
	private bool checkDifficultQuizRiseAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execDifficultQuizRiseAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 全員に効果を与える
		foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
			UnitPlayer rel = (UnitPlayer)plyrs.unit;
			rel.SetPowerAS( param );
		}
		return;
	}

	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionRiseBrokenParts( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players != null ) {
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// Passes only when the enemy exists and its unitType is UT_BOSS_P. A null enemy
				// gives false.
				bool condSat = enemy!=null && enemy.unitType==UnitBase.UnitType.UT_BOSS_P;
				return condSat;
			}
		}
		return false;
	}

	// ボスの一部損壊攻撃
	private bool checkRiseBrokenParts( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_ON_ATK;
	}
	private void execRiseBrokenParts( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// Only the unit at index 0 adds to the factor, so it is set once even though the on-attack
		// timing is reached for each attacker.
		if ( this.btlCtrl.CurrentAttackUnit != 0 ) {				// 倍率への加算は、０番目のユニットの時のみ行う
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		if ( enemy != null && enemy.unitType == UnitBase.UnitType.UT_BOSS_P ) {
			UnitPlayer leader = (UnitPlayer)players[0].unit;
			// The boss-part factor goes to the leader through SetSuicideAttackFactorAS. The enemy
			// type is checked again here because this path does not pass through the condition.
			leader.SetSuicideAttackFactorAS( param );
		}
		return;
	}

	// 全員のボスの一部損壊攻撃
	private bool checkRiseBrokenPartsAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_ON_ATK;
	}
	private void execRiseBrokenPartsAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		UnitPlayer attacker = (UnitPlayer)players[this.btlCtrl.CurrentAttackUnit].unit;
		float param	= this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		if ( enemy != null && enemy.unitType==UnitBase.UnitType.UT_BOSS_P ) {
			attacker.SetSuicideAttackFactorAS( param );
		}
		return;
	}

	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionIntact( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		{
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// HP取得
				float hpMax = DeckManager.Instance.MaxHitPoint;
				float hp	= DeckManager.Instance.HitPoint;
				// Exact comparison: the condition holds only at full HP, and losing even 1 HP
				// makes it false.
				if ( hpMax==hp ) {
					return true;
				}
				return false;
			}
		}
		return false;
	}

	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionAlmostIntact( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		{
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// HP取得
				float hpMax = DeckManager.Instance.MaxHitPoint;
				float hp	= DeckManager.Instance.HitPoint;
				// The opposite of the DoOrDie condition: HP must be at or above slot 0 percent of
				// the maximum. With 80 and a maximum of 1000, HP 800 passes and HP 799 fails.
				bool condSat = ( this.skillData.GetEffectParam(skillID, 0) * hpMax / 100.0f <= hp );
				return condSat;
			}
		}
		return false;
	}

	// 健常スキル
	private bool checkIntactRiseAtk( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execIntactRiseAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 0番目のリーダーのみ効果を与える
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		leader.SetPowerAS( param );
		return;
	}

	// 健常スキル一矢報
	private bool checkIntactRiseAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execIntactRiseAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 全員に効果を与える
		foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
			UnitPlayer rel = (UnitPlayer)plyrs.unit;
			rel.SetPowerAS( param );
		}
		return;
	}

	// 健常寄りスキル
	private bool checkAlmostIntactRiseAtk( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execAlmostIntactRiseAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 0番目のリーダーのみ効果を与える
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		leader.SetPowerAS( param );
		return;
	}

	// 健常寄りスキル一矢報
	private bool checkAlmostIntactRiseAtkAll( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execAlmostIntactRiseAtkAll( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 全員に効果を与える
		foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
			UnitPlayer rel = (UnitPlayer)plyrs.unit;
			rel.SetPowerAS( param );
		}
		return;
	}

	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionCriticalHit( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		// Cleared first, so a null players list or an earlier result does not leave a stale
		// critical flag.
		this.isCritical = false;
		if ( players != null ) {										// (会心効果発動確率を代入)
			int cond = (int)this.skillData.GetEffectType(skillID);		// 発動条件を取得もしてみる(値は使用しない)
			int lotteryMin = 1;											// (下値)
			int lotteryMax = 100;										// (上値)
			// Random.Range with int arguments leaves out the upper bound, which gives a roll from
			// 1 to 100. With 25 in slot 0, rolls 1 to 25 succeed, a 25% chance. A value of 100 or
			// more always succeeds, and 0 or less never does.
			int lottResult = Random.Range(lotteryMin, lotteryMax + 1);	// 抽選
			this.isCritical = ( lottResult <= this.skillData.GetEffectParam(skillID, 0) );
			return this.isCritical;
		}
		return false;
	}

	// 会心のスキル
	private bool checkCriticalHit( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execCriticalHit( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			this.isCritical = false;		// 会心初期化
			return;
		}
		// 抽選結果より会心の有無判定
		if ( this.isCritical ) {
			// 0番目のリーダに効果を与える
			float param			= this.skillData.GetEffectParam(skillID, 1) / 100.0f;
			UnitPlayer leader	= (UnitPlayer)players[0].unit;
			leader.SetPowerAS( param );
		}
		// Reset after use, so each critical effect needs a new roll.
		this.isCritical = false;	// 会心初期化
		return;
	}
	
	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionClearBadStatus( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players != null ) {
			int skillType = (int)this.skillData.GetEffectType(skillID);
			bool isBadStatus = false;
			if ( this.IsValidSkillID(skillType) ) {							// 有効なスキルIDなら...
				// Checks each unit's own statuses for one classified BAD. The break only leaves
				// the inner loop, so the outer loop goes on through the remaining units even after
				// a match.
				foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
					UnitBase rel = plyrs.unit;
					int badStatusNum = rel.ValidStatus.Count;
					for ( int i=0; i<badStatusNum; ++i ) {
						if ( rel.ValidStatus[i].GetStatusClassify() == BattleStatus.Classify.BAD ) {	// 通常の状態異常なら...
							isBadStatus = true;
							break;
						}
					}
				}
				if ( !isBadStatus ) {
					// If no unit has one, statuses kept at deck level also count, so the condition
					// holds when either level has a bad status.
					List<BattleStatus> badStatus = DeckManager.Instance.BadStatus;				// 状態異常を持っている数
					if ( badStatus.Count>0 ) {
						isBadStatus = true;
					}
				}
				return isBadStatus;
			}
		}
		return false;
	}

	// 状態異常すっきり
	private bool checkClearBadStatus( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_AFT_ATK;
	}
	private void execClearBadStatus( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		// 状態異常は全体なので、４人でなくデッキに対して処理
		DeckManager.Instance.ClearBadStatus();

		SoundManager.Instance.PlaySE( E_SE.BTL_ATK_CURE, 0.5f );
		return;
	}

	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionSameAttr( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players != null ) {
			int skillType = (int)this.skillData.GetEffectType(skillID);
			if ( this.IsValidSkillID(skillType) ) {
				// 取得
				bool condSat = false;
				Attribute findAttr	= (Attribute)this.skillData.GetEffectParam(skillID, 0);
				int index			= 0;
				DeckManager deck = DeckManager.Instance;
				if ( deck ) {
					// Walks deck slots from 0 until IsValidSlot fails and skips empty slots. It
					// passes as soon as any deck unit has the attribute in slot 0, even one that
					// is not in the players list.
					while ( DeckManager.IsValidSlot( index ) ) {
						UnitPlayer player = deck.GetUnitPlayer( index );
						if ( player != null ) {
							if ( player.attribute == findAttr ) {
								condSat = true;
								break;
							}
						}
						++index;
					}
				}
				return condSat;
			}
		}
		return false;
	}

	// 属性アタック
	private bool checkSameAttrRiseAtk( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execSameAttrRiseAtk( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		// 対象となるキャラをカウント
		Attribute findAttr	= (Attribute)this.skillData.GetEffectParam( skillID, 0 );
		int resultCnt = 0;
		int index = 0;
		DeckManager deck = DeckManager.Instance;
		if ( deck ) {
			// Counts matching units over the whole deck, not over players, so units outside this
			// turn's list still raise the bonus.
			while ( DeckManager.IsValidSlot( index ) ) {
				UnitPlayer player = deck.GetUnitPlayer( index );
				if ( player != null ) {
					if ( player.attribute == findAttr ) {
						++resultCnt;
					}
				}
				++index;
			}
		}
		if ( resultCnt > 0 ) {
			// The bonus grows with the number of matches: with 10 in slot 1 and three matching
			// deck units, the value passed to SetPowerAS is 10 * 3 / 100 = 0.3.
			float param		= (float)this.skillData.GetEffectParam(skillID, 1) * resultCnt / 100.0f;

			// 対象となる属性であれば、効果を与える
			foreach ( BattleDeckInfo.UnitTurn plyrs in players ) {
				UnitPlayer rel = (UnitPlayer)plyrs.unit;
				// Only units in the players list that have the attribute get the factor.
				if ( rel.attribute == findAttr ) {
					rel.SetPowerAS( param );
				}
			}
		}
		return;
	}
	
	// 全体アタック
	private bool checkWholyAttack( int skillID, LSTiming tim ) {
		return tim==LSTiming.BTL_BEF_ATK;
	}
	private void execWholyAttack( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}

		// 値を取得
		float param	= this.skillData.GetEffectParam(skillID, 0) / 100.0f;

		// 0番目のリーダーだけが効果を生成します
		UnitPlayer leader		= (UnitPlayer)players[0].unit;
		// Slot 0 percentage, applied to the leader only.
		leader.SetPowerAS( param );
		return;
	}

	// 2重リーダースキル発動
	private bool IsNotMultipleSkillType( int skillType ) {
		// Refuses the composite type itself, so a composite skill cannot point to another
		// composite and recurse through the table.
		return this.IsValidSkillID(skillType) && skillType!=(int)AnswerSkillType.AST_TYPE_FUKUGOU_SKILL;
	}
	private bool checkMultiAnswerSkill( int skillID, LSTiming tim ) {
		// スキル参照
		int skill1ID	= this.skillData.GetEffectParam(skillID, 0);
		int skill1Type	= (int)this.skillData.GetEffectType(skill1ID);
		// The composite's timing follows only its first sub-skill. The second sub-skill's timing
		// is never checked.
		return IsNotMultipleSkillType(skill1Type) ? leaderSkillFunc[skill1Type].checkFunc( skill1ID, tim ) : false;
	}
	private void execMultiAnswerSkill( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		if ( players == null ) {
			return;
		}
		// スキル参照
		int skill1ID	= this.skillData.GetEffectParam(skillID, 0);
		int skill2ID	= this.skillData.GetEffectParam(skillID, 1);
		// The two sub-skills run in a coroutine on this component, so they finish across frames
		// rather than within this call.
		this.StartCoroutine( this.execMultipleSkillImpl( players, enemy, skill1ID, skill2ID ) );
		return;
	}

	// 二重リーダースキルを発動（すぐに実行し、時間を空けて二つ目が実行されます）
	private IEnumerator execMultipleSkillImpl( List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy, int skill1ID, int skill2ID ) {
		{	// スキル参照
			int skill1Type = (int)this.skillData.GetEffectType(skill1ID);
			bool isExecSkill1 = false;
			// Sub-skills go through their own condition before their effect. For a critical-hit
			// sub-skill this rolls the lottery that its effect then reads.
			if ( this.IsNotMultipleSkillType(skill1Type) && this.leaderSkillFunc[skill1Type].condFunc( skill1ID, players, enemy ) ) {
				this.leaderSkillFunc[skill1Type].execFunc( skill1ID, players, enemy );
				isExecSkill1 = true;
			}
			// Waits one frame between the two effects. The second sub-skill runs only if the first
			// one's condition passed and its effect ran.
			yield return null;
			if ( isExecSkill1 ) {
				int skill2Type = (int)this.skillData.GetEffectType(skill2ID);
				if ( this.IsNotMultipleSkillType(skill2Type) && this.leaderSkillFunc[skill2Type].condFunc( skill2ID, players, enemy ) ) {
					this.leaderSkillFunc[skill2Type].execFunc( skill2ID, players, enemy );
				}
			}
		}
		yield return null;
		yield break;
	}
	
	/**
	 * スキル発動条件
	 */
	private bool CheckExecuteConditionMultiSkill( int skillID, List<BattleDeckInfo.UnitTurn> players, UnitEnemy enemy ) {
		// スキル参照
		int skill1ID	= this.skillData.GetEffectParam(skillID, 0);
		int skill1Type	= (int)this.skillData.GetEffectType(skill1ID);
		// Fails when the first sub-skill reference is invalid or is itself a composite.
		if ( players == null || !this.IsNotMultipleSkillType(skill1Type) ) {
			return false;	// ２重スキルにはしない
		}
		// The composite's condition is that of its first sub-skill. The second sub-skill's
		// condition is checked only inside the coroutine.
		return this.leaderSkillFunc[skill1Type].condFunc( skill1ID, players, enemy );
	}
}
