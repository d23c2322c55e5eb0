/*
 * Runs a player's special skill by looking up the skill's effect type in the skill table and using
 * it as an index into an array of paired check and execute handlers. Init must run first: it
 * stores the battle controller and UI manager, loads the skill table and builds the handler array
 * in effect-type order. SetUnitEnemy must also run before targeting or whole-field attacks,
 * because those read the stored enemy array. IsEnableSpecialSkill asks the check handler whether
 * the skill can fire and what gauge it costs, and ExecSpecialSkill runs the matching execute
 * handler. Coroutine-based handlers raise the shared isPlayingEffect flag while their effect
 * plays, and IsPlayingEffect exposes it so callers can wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Being a MonoBehaviour lets the execute handlers use StartCoroutine, so effects and multi-hit
/// attacks can span several frames.
/// </summary>
public class SpecialSkillManager : MonoBehaviour
{
	// region member variables.

	/// <summary>項目最大数.</summary>
	private const int MaxPlayEffectCount = 2;

	/// <summary>項目最低数.</summary>
	private const int MinPlayEffectCount = 2;

	/// <summary>相手のユニット情報.</summary>
	private UnitEnemy[] unitEnemys = null;

	/// <summary>バトルコントローラ.</summary>
	private BattleController btlCtrl = null;

	/// <summary>UIマネージャ.</summary>
	private BattleUIManager uiMgr = null;

	// 係数.

	private const int FACTOR_ONE = 100;
	/// <summary>
	/// Filled in Init. GetEffectType turns a skill ID into the handler index, and
	/// GetEffectParam(skillID, n) reads the skill's n-th parameter. Each handler reads these
	/// parameters in its own order, so the same index can mean an attribute for one type and a
	/// power for another.
	/// </summary>
	private FArraySkillData skillData = null;

	/// <summary>
	/// Keeps a check and an execute delegate together, so one effect-type index selects both and
	/// they cannot drift apart.
	/// </summary>
	private class SpecialSkillFunc
	{
		public IsActuateSpecialSkillFunc checkFunc;
		public ExecSpecialSkillFunc execFunc;
		public SpecialSkillFunc(IsActuateSpecialSkillFunc cFunc,ExecSpecialSkillFunc eFunc)
		{
			checkFunc = cFunc; execFunc = eFunc;
		}
	}

	// Special Skill Function.

	public enum CheckRetCode : int
	{
		/// <summary>
		/// ENABLE lets the skill fire and DISABLE blocks it. CONFIRM marks a usable skill that
		/// needs confirming first; CheckConfirm returns it when the deck already reports
		/// IsSameClassify for the given status type.
		/// </summary>
		ENABLE = 0,		// 使用可能
		DISABLE,		// 使用不可
		CONFIRM,		// 使用確認可能
		MAX_RETCODE,
		INVALID = -1
	}
	// check(ex Point,MegamiStatus) =>CheckRetCode
	private delegate CheckRetCode IsActuateSpecialSkillFunc(UnitPlayer player, int point, int skillID, ref int usePoint);
	/// <summary>
	/// Execute handlers receive the player and the skill ID. They read all other inputs from
	/// skillData, DeckManager or the battle controller.
	/// </summary>
	private delegate void ExecSpecialSkillFunc(UnitPlayer player, int skillID);

	/// <summary>
	/// The index equals the effect type from skillData, so entry order in Init must match the type
	/// numbers 0 to 38.
	/// </summary>
	private SpecialSkillFunc[] specialSkillFunc = null;

	// effect-relational.

	private bool _isPlayingEffect = false;

	private int playingEffectCount = 0;

	/// <summary>
	/// Stays true for the whole combo coroutine, covering the frames between the first and second
	/// skill, so IsPlayingEffect does not report idle in that gap.
	/// </summary>
	private bool isPlayingMultipleSkill = false;
	// private methods.

	/// <summary>
	/// エフェクト再生終了待ち.
	/// </summary>
	/// <returns>IEnumerator.</returns>
	/// <param name="effID">effID.</param>
	/// <param name="posx">posx.</param>
	/// <param name="posy">posy.</param>
	private IEnumerator dispEffect(EffectID effID, int posx, int posy)
	{
		// Sets the flag before the request, so IsPlayingEffect reads true from the same frame the
		// effect is asked for.
		isPlayingEffect = true;

		// エフェクト再生/終了待ち
		EffectManager effMgr = EffectManager.Instance;

		EffectRequestParam param = new EffectRequestParam(effID,
			posx, posy, 0.0f,
			EffectRequestParam.TYPE.UI,
			EffectRequestParam.LAYER.UI_FG_EFFECT);
		int effHandle = effMgr.RequestEffect(param);

		// Polls the effect handle once per frame. The coroutine ends only after EffectManager
		// reports that this handle has stopped playing.
		while (effMgr.IsPlayingEffect(effHandle))
			yield return null;

		isPlayingEffect = false;

		yield return null;
	}

	/// <summary>
	/// Runs two skills in order. The first executes at once, then the coroutine waits until
	/// isPlayingEffect drops, so a coroutine-based first skill finishes its effect before the
	/// second starts. If the first skill is immediate, such as a heal, the second can run in the
	/// same frame.
	/// </summary>
	private IEnumerator execMultipleSkillImpl(UnitPlayer player,int skill1ID,int skill2ID)
	{
		isPlayingMultipleSkill = true;

		// A sub-skill whose effect type falls outside 0 to 38 is skipped silently, and the combo
		// continues to the next step.
		int skill1Type = (int)skillData.GetEffectType(skill1ID);
		if (IsValidSkillID(skill1Type)) {
			specialSkillFunc[skill1Type].execFunc(player,skill1ID);

		}

		// This wait also covers an effect from any other coroutine that set the shared flag.
		while (isPlayingEffect) {
			yield return null;
		}

		int skill2Type = (int)skillData.GetEffectType(skill2ID);
		if (IsValidSkillID(skill2Type)) {
			specialSkillFunc[skill2Type].execFunc(player,skill2ID);
		}

		// Cleared right after the second skill's handler is called. A coroutine started by that
		// handler has already set isPlayingEffect by its first yield, so IsPlayingEffect stays
		// true with no gap.
		isPlayingMultipleSkill = false;
		yield return null;
	}

	/// <summary>
	/// 開放で初期化（必要なら実装）.
	/// </summary>
	private void OnDstroy()
	{
		// Drops the references to the enemies, controller and UI, and clears every handler pair
		// along with its delegates.
		unitEnemys = null;
		btlCtrl = null;
		uiMgr = null;

		if( specialSkillFunc != null ) {
			for(int i = 0;i<specialSkillFunc.Length;i++) {
				specialSkillFunc[i].checkFunc = null;
				specialSkillFunc[i].execFunc = null;
				specialSkillFunc[i] = null;
			}
		}
		specialSkillFunc = null;

	}

	/// <summary>
	/// 攻撃対象となる相手を設定しているか.
	/// </summary>
	/// <returns><c>true</c>, if valid target slot was ised, <c>false</c> otherwise.</returns>
	/// <param name="slot">Slot.</param>
	private bool IsValidTargetSlot(int slot)
	{
		bool ret = false;

		// False when SetUnitEnemy has not supplied an array or the slot is negative (such as -1)
		// or past the end. Every handler checks this before indexing unitEnemys with a computed
		// target.
		if(unitEnemys != null && 0 <= slot && slot < unitEnemys.Length) {
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// Shared by all effect coroutines. Each one sets it at its start and clears it at its end;
	/// execMultipleSkillImpl reads it to time the second skill.
	/// </summary>
	private bool isPlayingEffect {
		set;
		get;
	}
	/// <summary>
	/// 特殊スキルのエフェクトを再生中か
	/// </summary>
	/// <returns></returns>
	public bool IsPlayingEffect() {
		// True while a single effect coroutine or a two-skill combo is still running.
		return isPlayingEffect || isPlayingMultipleSkill;
	}

	/// <summary>
	/// 特殊技IDが有効か.
	/// </summary>
	/// <returns><c>true</c>, if valid skill I was ised, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	private bool IsValidSkillID(int id)
	{
		bool ret = false;

		// 39 is the number of entries Init puts in specialSkillFunc, so valid types are indices 0
		// through 38.
		if (0 <= id && id < 39)
			ret = true;

		return ret;
	}

	// public methods.
	public void Init(BattleController ctrl, BattleUIManager ui, LeaderSkillManager lSkillMgr)
	{
		btlCtrl = ctrl;
		uiMgr = ui;

		// The handler table below is indexed by the effect types this data returns.
		skillData = DataManager.GetArraySkill();

		// must as same as DataTable/SkillData/ARRAY_SKILL
		specialSkillFunc = new SpecialSkillFunc[]
		{
			new SpecialSkillFunc( CheckNone,ExecNone ),
			new SpecialSkillFunc( CheckSpecialAttrAttack , ExecSpecialAttrAttack ),
			new SpecialSkillFunc( CheckSpecialWholyAttrAttack , ExecSpecialWholyAttrAttack ),
			new SpecialSkillFunc( CheckAttrAttack , ExecAttrAttack ),
			new SpecialSkillFunc( CheckWholyAttrAttack , ExecWholyAttrAttack ),
			new SpecialSkillFunc( CheckUnattrAttack , ExecUnattrAttack ),
			new SpecialSkillFunc( CheckWholyUnattrAttack , ExecWholyUnattrAttack ),
			new SpecialSkillFunc( CheckWholyRateAttack , ExecWholyRateAttack ),
			new SpecialSkillFunc( CheckContinuousAttack , ExecContinuousAttack ),
			new SpecialSkillFunc( CheckAbsorptionAttack , ExecAbsorptionAttack ),
			new SpecialSkillFunc( CheckRiseAttrOffense , ExecRiseAttrOffense ),
			new SpecialSkillFunc( CheckRiseAllOffense , ExecRiseAllOffense ),
			new SpecialSkillFunc( CheckSpecialHeal , ExecSpecialHeal ),
			new SpecialSkillFunc( CheckSpecialRateHeal , ExecSpecialRateHeal ),
			new SpecialSkillFunc( CheckRiseAttrDeffense , ExecRiseAttrDeffense ),
			new SpecialSkillFunc( CheckRiseAllDeffense , ExecRiseAllDeffense ),
			new SpecialSkillFunc( CheckAttrBarrier , ExecAttrBarrier ),
			new SpecialSkillFunc( CheckAllBarrier , ExecAllBarrier ),
			new SpecialSkillFunc( CheckObstractionOne , ExecObstractionOne ),
			new SpecialSkillFunc( CheckContinuousAction , ExecContinuousAction ),
			new SpecialSkillFunc( CheckRandomEnforceQuizData , ExecRandomEnforceQuizData ),
			new SpecialSkillFunc( CheckShuffleQuizData , ExecShuffleQuizData ),
			new SpecialSkillFunc( CheckEnforceActionType , ExecEnforceActionType ),
			new SpecialSkillFunc( CheckRandomContinuousAttack , ExecRandomContinuousAttack ),
			new SpecialSkillFunc( CheckFullPowerAttack , ExecFullPowerAttack ),
			new SpecialSkillFunc( CheckEnforceQuizData , ExecEnforceQuizData ),
			new SpecialSkillFunc( CheckCorrectWholyAttack , ExecCorrectWholyAttack ),
			new SpecialSkillFunc( CheckRemoveMiss , ExecRemoveMiss ),
			new SpecialSkillFunc( CheckSwitchActiveTurn , ExecSwitchActiveTurn ),
			new SpecialSkillFunc( CheckAllTurnShuffle , ExecAllTurnShuffle ),
			new SpecialSkillFunc( CheckOniTurnShuffle , ExecOniTurnShuffle ),
			new SpecialSkillFunc( CheckMitamaTurnShuffle , ExecMitamaTurnShuffle ),
			new SpecialSkillFunc( CheckParalyze , ExecParalyze ),
			new SpecialSkillFunc( CheckHealByStep , ExecHealByStep ),
			new SpecialSkillFunc( CheckCounter , ExecCounter ),
			new SpecialSkillFunc( CheckStandFirm , ExecStandFirm ),
			new SpecialSkillFunc( CheckDarkEnegy , ExecDarkEnegy ),
			new SpecialSkillFunc( CheckConvertMusuhi , ExecConvertMusuhi ),
			new SpecialSkillFunc( CheckMultipleSkill , ExecMultipleSkill ),
		};
	}

	/// <summary>
	/// Targeting, the random attack and the whole-field attacks all index this array, so it must be
	/// set before any attacking skill runs.
	/// </summary>
	public void SetUnitEnemy(UnitEnemy[] enemys)
	{
		unitEnemys = enemys;
	}

	/// <summary>
	/// 特殊必殺技が使用可能か.
	/// </summary>
	/// <returns><c>true</c>, if actuate special skill was ised, <c>false</c> otherwise.</returns>
	/// <param name="skillID">Skill I.</param>
	public CheckRetCode IsEnableSpecialSkill(UnitPlayer player, int point, ref int usePoint)
	{
		// Defaults to DISABLE with zero cost. This is the result when the player has no skill (an
		// ID of 0 or below) or the effect type is out of range.
		CheckRetCode ret = CheckRetCode.DISABLE;
		usePoint = 0;

		// A specialSkillID of 0 or below means no special skill. It never reaches the table, so
		// the CheckNone entry at index 0 is not the only guard.
		if (player.specialSkillID > 0) {
			int skillType = (int)skillData.GetEffectType(player.specialSkillID);
			if (IsValidSkillID(skillType)) {
				ret = specialSkillFunc[skillType].checkFunc(player, point, player.specialSkillID, ref usePoint);
			}
		}

		return ret;
	}

	/// <summary>
	/// 特殊スキルの実行
	/// </summary>
	public void ExecSpecialSkill(UnitPlayer player)
	{
		// Runs the same type lookup as IsEnableSpecialSkill but does not re-run the check handler.
		// Callers are expected to check first.
		if (player.specialSkillID > 0) {
			int skillType = (int)skillData.GetEffectType(player.specialSkillID);
			if (IsValidSkillID(skillType)) {
				specialSkillFunc[skillType].execFunc(player, player.specialSkillID);
			}
		}
	}

	/// <summary>
	/// Plays the attribute's effect at the horizontal screen centre, starts the attribute's sound,
	/// and waits for the effect to finish. Then it damages every living enemy, computing each
	/// enemy's damage with GetDamageSP(attr, power, factor, true). Damage lands only after the
	/// animation, so enemy HP does not change while it plays.
	/// </summary>
	private IEnumerator WholyAttackImpl(UnitPlayer player, Attribute attr, int power, int factor, bool isActuateLeaderSkill)
	{
		isPlayingEffect = true;

		// エフェクト再生/終了待ち

		int posX = UIManager.Instance.ImageWidth / 2;
		int posY = 291;

		EffectManager effMgr = EffectManager.Instance;
		EffectID effID = GetAttrSkillEffectID(attr);

		EffectRequestParam param = new EffectRequestParam(effID,
			posX, posY, 0.0f,
			EffectRequestParam.TYPE.UI,
			EffectRequestParam.LAYER.UI_FG_EFFECT);
		int effHandle = effMgr.RequestEffect(param);

		// SE 再生
		E_SE seID = GetAttrSkillSEID(attr);
		SoundManager.Instance.PlaySE(seID, 0.5f);

		while (effMgr.IsPlayingEffect(effHandle))
			yield return null;

		// Execution whloy attack.
		for (int i = 0; i < unitEnemys.Length; i++) {
			if (unitEnemys[i].IsAlive()) {
				int damage = unitEnemys[i].GetDamageSP(attr, power, factor, true);
				unitEnemys[i].SetDamage(attr, damage, 0, true, false, false);
			}
		}

		isPlayingEffect = false;
		yield return null;
	}

	private IEnumerator WholyRateAttackImpl(
		Attribute attr,
		float rate)
	{
		// Uses a fixed rate-attack effect and sound instead of attribute-based ones. A second
		// sound plays once the damage has been applied.
		isPlayingEffect = true;

		// エフェクト再生/終了待ち

		int posX = UIManager.Instance.ImageWidth / 2;
		int posY = 291;

		EffectManager effMgr = EffectManager.Instance;
		EffectRequestParam param = new EffectRequestParam(EffectID.EFF_RATE_ATK,
			posX, posY, 0.0f,
			EffectRequestParam.TYPE.UI,
			EffectRequestParam.LAYER.UI_FG_EFFECT);
		int effHandle = effMgr.RequestEffect(param);

		// SE 再生
		SoundManager.Instance.PlaySE(E_SE.BTL_SP_GRAVITY, 0.5f);

		while (effMgr.IsPlayingEffect(effHandle))
			yield return null;

		// 一斉攻撃の実行
		for (int i = 0; i < unitEnemys.Length; i++) {
			if (unitEnemys[i].IsAlive()) {
				// Damage is a fraction of each enemy's hitPoint, truncated to an int. For example,
				// hitPoint 1234 at rate 0.25 gives 308. A very small rate can give 0.
				int damage = (int)(unitEnemys[i].hitPoint * rate);
				unitEnemys[i].SetDamage(attr, damage, 0, true, false, false);
			}
		}

		// SE 再生
		SoundManager.Instance.PlaySE(E_SE.BTL_RANBU_ATK, 0.5f);

		isPlayingEffect = false;
		yield return null;
	}

	/// <summary>
	/// Parameter 0 is the number of hits. Each hit waits 0.3 seconds and then calls
	/// PlayerAttackImpl, which picks its own target. A hit is skipped when the battle controller
	/// reports that no enemy is alive, but the loop still runs all iterations.
	/// </summary>
	private IEnumerator ContinuousAttackImpl(UnitPlayer player, int skillID)
	{
		isPlayingEffect = true;

		// 連続攻撃の回数取得
		int atkNum = skillData.GetEffectParam(skillID, 0);

		// 攻撃回数カウント.
		int atkNo = 0;

		// 前回のターゲットID
		int targetID = -1;

		// 指定された回数分、攻撃する.
		for (int i = 0; i < atkNum; i++) {
			if (btlCtrl.IsEnemyAlive()) {
				yield return new WaitForSeconds(0.3f);

				// atkNo is increased before each attack, and PlayerAttackImpl sets it back to 0
				// when the target changes. Three hits on one enemy pass 1, 2, 3; if the third hit
				// switches enemy, it passes 0 instead.
				atkNo++;

				// 攻撃回数の実行
				targetID = PlayerAttackImpl(ref atkNo, targetID, player);
			}
		}

		isPlayingEffect = false;
		yield return null;
	}

	/// <summary>
	/// Lets the battle controller pick a target and its damage from the player's attribute and
	/// power. The returned slot is passed back as the previous target on the next hit, even when it
	/// is invalid.
	/// </summary>
	private int PlayerAttackImpl(ref int atkNo, int preTgtID, UnitPlayer player)
	{
		int damage = 0;
		int target = btlCtrl.CalcAttackTarget(out damage,
			player.attribute, player.power, false, 1);
		if (IsValidTargetSlot(target)) {
			if (target != preTgtID) {
				atkNo = 0;// カウンターリセット.
			}

			UnitEnemy enemy = unitEnemys[target];

			// 攻撃値設定.
			enemy.SetDamage(player.attribute, damage, atkNo, true, false, false);
		}
		return target;
	}

	/// <summary>
	/// Collects the indices of living enemies and picks one at random. The integer overload of
	/// Random.Range excludes its upper bound, so with living slots [0, 2] it picks list index 0 or
	/// 1. Returns -1 and deals nothing when no enemy is alive. Damage comes from GetDamageSP using
	/// the player's base power and the skill's factor.
	/// </summary>
	private int PlayerRandomAttackImpl(ref int atkNo, int preTgtID, UnitPlayer player, int factor)
	{
		// 生きている敵を検索.
		List<int> targetList = new List<int>();
		for (int i = 0; i < unitEnemys.Length; i++) {
			UnitEnemy enemy_local = unitEnemys[i];
			if (enemy_local.IsAlive()) {
				targetList.Add(i);
			}
		}
		// 生きている敵がいる場合.
		int target = -1;
		if (targetList.Count > 0) {
			//ここではランダム上限を+1しない
			int tmpNo = UnityEngine.Random.Range(0, targetList.Count);
			target = targetList[tmpNo];

			if (IsValidTargetSlot(target)) {
				if (target != preTgtID) {
					atkNo = 0;// カウンターリセット.
				}
				UnitEnemy enemy = unitEnemys[target];
				int damage = enemy.GetDamageSP(player.attribute,	// 属性
					player.power,	// 攻撃力補正のない攻撃力
					factor,	// 補正率
					false
				);

				// 攻撃値設定.
				enemy.SetDamage(player.attribute, damage, atkNo, true, false, true);
			}
		}
		return target;
	}

	/// <summary>
	/// ランダムで攻撃する連続攻撃の実行
	/// </summary>
	/// <returns></returns>
	/// <param name="player">Player.</param>
	/// <param name="skillID">Skill I.</param>
	private IEnumerator RandomContinuousAttackImpl(UnitPlayer player, int skillID)
	{
		// Parameter 0 is the hit count and parameter 1 the damage factor. Unlike
		// ContinuousAttackImpl, each hit attacks first and waits 0.3 seconds afterwards, and the
		// wait is skipped once no enemy is left.
		isPlayingEffect = true;

		// 連続攻撃の回数取得
		int atkNum = skillData.GetEffectParam(skillID, 0);
		int factor = skillData.GetEffectParam(skillID, 1);

		// 攻撃回数カウント.
		int atkNo = 0;

		// 指定された回数分、攻撃する.
		for (int i = 0; i < atkNum; i++) {

			// Passing -1 as the previous target makes every valid pick count as a new target, so
			// PlayerRandomAttackImpl sets atkNo to 0 before each hit.
			PlayerRandomAttackImpl(ref atkNo, -1, player, factor);

			if (btlCtrl.IsEnemyAlive()) {
				// 攻撃回数の実行
				yield return new WaitForSeconds(0.3f);

				atkNo++;
			}
		}

		isPlayingEffect = false;
		yield return null;
	}

	/// <summary>
	/// 必要ゲージ量を返す
	/// </summary>
	/// <returns></returns>
	/// <param name="player">Player.</param>
	private int GetSkillPoint(UnitPlayer player)
	{
		// The gauge cost is a per-player value; the skill ID does not change it.
		return player.needSkillPoint;
	}

	// check.
	private CheckRetCode CheckAlaysFalse(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		// Used for the empty table entry, so a type-0 skill is never usable and costs nothing.
		usePoint = 0;
		return CheckRetCode.DISABLE;
	}
	// ex skillPointCheck.
	private CheckRetCode CheckSkillPoint(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		usePoint = GetSkillPoint(player);
		// usePoint always receives the cost, even when the skill is refused. For example, point 50
		// with cost 40 gives ENABLE and usePoint 40; point 30 gives DISABLE but still sets
		// usePoint to 40.
		return (point >= usePoint) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE;
	}
	// ex skillPointCheck + DeckType confirm.
	private CheckRetCode CheckConfirm(UnitPlayer player, int point, int skillID, ref int usePoint, BattleStatus.Type type)
	{
		// If the gauge is too low the result is DISABLE. If it is enough, the result is CONFIRM
		// when the deck reports IsSameClassify for the type, and ENABLE otherwise.
		usePoint = GetSkillPoint(player);
		CheckRetCode ret = CheckRetCode.DISABLE;
		if(point >= usePoint) {
			if(DeckManager.Instance.IsSameClassify(type)) ret = CheckRetCode.CONFIRM;
			else ret = CheckRetCode.ENABLE;
		}
		return ret;
	}
	//ex
	private CheckRetCode CheckDoubleDisable(UnitPlayer player, int point, int skillID, ref int usePoint, BattleStatus.Type type)
	{
		// Same cost rule, but a matching IsSameClassify makes the skill DISABLE instead of
		// CONFIRM.
		usePoint = GetSkillPoint(player);
		CheckRetCode ret = CheckRetCode.DISABLE;
		if(point >= usePoint && DeckManager.Instance.IsSameClassify(type)==false) ret = CheckRetCode.ENABLE;
		return ret;
	}
	private CheckRetCode CheckDoubleDisablePanelReinforce(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		// Refuses the skill while the battle controller reports IsPanelReinforce. The matching
		// execute handlers test this again before acting.
		usePoint = GetSkillPoint(player);
		CheckRetCode ret = CheckRetCode.DISABLE;
		if(point >= usePoint && !btlCtrl.IsPanelReinforce()) ret = CheckRetCode.ENABLE;
		return ret;
	}

	/// <summary>
	/// 攻撃エフェクト、SE再生、終了待ち
	/// </summary>
	/// <returns></returns>
	/// <param name="ene">Ene.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="atkNo">Atk no.</param>
	private IEnumerator DispSkillEffect(UnitEnemy ene, Attribute attr, int damage, int atkNo)
	{
		// The damage is computed by the caller when it picks the target. This coroutine shows the
		// effect and sound, then applies that stored damage with a hit count of 0.
		isPlayingEffect = true;

		// エフェクト再生/終了待ち

		int posX = UIManager.Instance.ImageWidth / 2;
		int posY = 291;

		EffectManager effMgr = EffectManager.Instance;
		EffectID effID = GetAttrSkillEffectID(attr);

		EffectRequestParam param = new EffectRequestParam(effID,
			posX, posY, 0.0f,
			EffectRequestParam.TYPE.UI,
			EffectRequestParam.LAYER.UI_FG_EFFECT);
		int effHandle = effMgr.RequestEffect(param);

		// SE 再生
		E_SE seID = GetAttrSkillSEID(attr);
		SoundManager.Instance.PlaySE(seID, 0.5f);

		while (effMgr.IsPlayingEffect(effHandle))
			yield return null;

		// Execution attack
		ene.SetDamage(attr, damage, 0, true, false, false);

		isPlayingEffect = false;
		yield return null;
	}

	/// <summary>
	/// 属性毎の特技スキルのSE.
	/// </summary>
	/// <returns>E_SE.</returns>
	/// <param name="attr">Attr.</param>
	private E_SE GetAttrSkillSEID(Attribute attr)
	{
		// Only ATT_TOTSU and ATT_SAI have their own sound. MAX_ATTRIBUTE and every other value use
		// BTL_SP_ZAN.
		E_SE seID = E_SE.BTL_SP_ZAN;
		switch (attr) {
		case Attribute.ATT_TOTSU:
			seID = E_SE.BTL_SP_TOTSU;
			break;
		case Attribute.ATT_SAI:
			seID = E_SE.BTL_SP_SAI;
			break;
		case Attribute.MAX_ATTRIBUTE:
			seID = E_SE.BTL_SP_ZAN;
			break;
		default:
			seID = E_SE.BTL_SP_ZAN;
			break;
		}

		return seID;
	}

	/// <summary>
	/// 属性毎の特技スキルのエフェクトID
	/// </summary>
	/// <returns>The skill effect I.</returns>
	/// <param name="attr">Attribute.</param>
	private EffectID GetAttrSkillEffectID(Attribute attr)
	{
		// MAX_ATTRIBUTE, the value non-attribute skills pass, maps to the unattributed attack
		// effect. Other unknown attributes fall back to the ZAN effect.
		EffectID effID = EffectID.EFF_SKILL_ZAN;
		switch (attr) {
		case Attribute.ATT_TOTSU:
			effID = EffectID.EFF_SKILL_TOTSU;
			break;
		case Attribute.ATT_SAI:
			effID = EffectID.EFF_SKILL_SAI;
			break;
		case Attribute.MAX_ATTRIBUTE:
			effID = EffectID.EFF_ATTACK_UNATTR;
			break;
		default:
			effID = EffectID.EFF_SKILL_ZAN;
			break;
		}

		return effID;
	}

	// for SkillValue,0,NONE 特殊必殺技なし.

	// Func blocks
	// check(ex Point,MegamiStatus) =>CheckRetCode
	// exec
	private CheckRetCode CheckNone(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		// The empty entry at index 0 always refuses the skill, and its execute handler does
		// nothing.
		return CheckAlaysFalse(player, point, skillID, ref usePoint);
	}
	private void ExecNone(UnitPlayer player, int skillID)
	{
	}

	// for SkillValue,1,COND COND
	// select Target, not BtlCtrl, for Enemys.
	private CheckRetCode CheckSpecialAttrAttack(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	/// <summary>
	/// Parameter 0 is passed as the last CalcAttackTarget argument and parameter 1 is the
	/// attribute; the player's own power is used. Type 3 stores its parameters in a different
	/// order, so the two must not be mixed up.
	/// </summary>
	private void ExecSpecialAttrAttack(UnitPlayer player, int skillID)
	{
		int damage = 0;

		int value = skillData.GetEffectParam(skillID, 0);
		Attribute attr = (Attribute)skillData.GetEffectParam(skillID, 1);

		// The target and damage are fixed here, before the effect starts. DispSkillEffect applies
		// this damage after the animation even if HP changes in between.
		int target = btlCtrl.CalcAttackTarget(out damage, attr, player.power, true, value);
		if (IsValidTargetSlot(target)) {
			StartCoroutine(DispSkillEffect(unitEnemys[target], attr, damage, 0));
		}
	}

	// for SkillValue,2,COND COND
	// Wholy atack ex value + power(refer skillValue 0)
	private CheckRetCode CheckSpecialWholyAttrAttack(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecSpecialWholyAttrAttack(UnitPlayer player, int skillID)
	{
		int value = skillData.GetEffectParam(skillID, 0);
		Attribute attr = (Attribute)skillData.GetEffectParam(skillID, 1);

		// Parameter 0 becomes the damage factor and parameter 1 the attribute, combined with the
		// player's power.
		StartCoroutine(WholyAttackImpl(player, attr, player.power, value, true));
	}

	// for SkillValue,3,COND COND
	// select Target, not BtlCtrl, for Enemys.
	private CheckRetCode CheckAttrAttack( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecAttrAttack(UnitPlayer player, int skillID)
	{
		int damage = 0;

		Attribute attr = (Attribute)skillData.GetEffectParam(skillID, 0);
		int power = skillData.GetEffectParam(skillID, 1);

		// Here parameter 0 is the attribute and parameter 1 the power. FACTOR_ONE (100) is passed
		// where type 1 passes a table value.
		int target = btlCtrl.CalcAttackTarget(out damage, attr, power, true, FACTOR_ONE);
		if (IsValidTargetSlot(target)) {
			StartCoroutine(DispSkillEffect(unitEnemys[target], attr, damage, 0));
		}
	}

	// for SkillValue,4,COND COND
	// Wholy atack ex value 20.
	private CheckRetCode CheckWholyAttrAttack( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecWholyAttrAttack(UnitPlayer player, int skillID)
	{
		Attribute attr = (Attribute)skillData.GetEffectParam(skillID, 0);
		int power = skillData.GetEffectParam(skillID, 1);

		StartCoroutine(WholyAttackImpl(player, attr, power, FACTOR_ONE, false));
	}

	// for SkillValue,5,COND COND
	// select Target, not BtlCtrl, for Enemys.
	private CheckRetCode CheckUnattrAttack( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecUnattrAttack(UnitPlayer player, int skillID)
	{
		int damage = 0;

		// MAX_ATTRIBUTE serves as the no-attribute marker. It also selects the unattributed effect
		// and the default sound in the lookup helpers.
		Attribute attr = Attribute.MAX_ATTRIBUTE; // No Attribute.
		int power = skillData.GetEffectParam(skillID, 0);

		int target = btlCtrl.CalcAttackTarget(out damage, attr, power, true, FACTOR_ONE);
		if (IsValidTargetSlot(target)) {
			StartCoroutine(DispSkillEffect(unitEnemys[target], attr, damage, 0));
		}
	}

	// for SkillValue,6,COND COND
	// Wholy atack ex value 20.
	private CheckRetCode CheckWholyUnattrAttack( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecWholyUnattrAttack(UnitPlayer player, int skillID)
	{
		Attribute attr = Attribute.MAX_ATTRIBUTE; //No Attribute.
		int power = skillData.GetEffectParam(skillID, 0);

		// Parameter 0 is the only input. The attribute is fixed to MAX_ATTRIBUTE and the factor to
		// FACTOR_ONE.
		StartCoroutine(WholyAttackImpl(player, attr, power, FACTOR_ONE, false));
	}

	// for SkillValue,7,COND COND
	// Wholy atack ex current value 20.
	private CheckRetCode CheckWholyRateAttack( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecWholyRateAttack(UnitPlayer player, int skillID)
	{
		// param => [0]power(%).
		float rate = skillData.GetEffectParam(skillID, 0) / 100.0f;

		// Parameter 0 is a percentage, so 30 becomes 0.3 and removes 30% of each living enemy's
		// hitPoint.
		StartCoroutine(WholyRateAttackImpl(Attribute.MAX_ATTRIBUTE, rate));
	}

	// for SkillValue,8,COND COND
	// select Target, not BtlCtrl, for Enemys.
	//if is Attribute.MAX => nomalAttack.
	private CheckRetCode CheckContinuousAttack( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	/// <summary>
	/// All hit counts and timing are inside ContinuousAttackImpl. This handler only starts it, so
	/// it returns before any damage is dealt.
	/// </summary>
	private void ExecContinuousAttack(UnitPlayer player, int skillID)
	{
		// 特殊攻撃使用回数
		StartCoroutine(ContinuousAttackImpl(player, skillID));

	}

	// for SkillValue,9,COND COND
	// Wholy atack ex value 20.
	private CheckRetCode CheckAbsorptionAttack( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecAbsorptionAttack(UnitPlayer player, int skillID)
	{
		// Parameter 0 is the percentage of dealt damage returned as healing.
		float rate = skillData.GetEffectParam(skillID, 0) / 100.0f;
		int power = player.power;

		// 攻撃処理.
		int damage = 0;
		// Damage is applied at once, with no effect coroutine, so this skill never sets
		// isPlayingEffect.
		int target = btlCtrl.CalcAttackTarget(out damage, player.attribute, power, true, FACTOR_ONE);
		if (IsValidTargetSlot(target)) {
			unitEnemys[target].SetDamage(player.attribute, damage, 0, true, false, false);
		}
		// The heal uses the damage CalcAttackTarget reported, truncated to an int. For example,
		// damage 800 at rate 0.25 heals 200.
		int heal = (int)(damage * rate);
		DeckManager.Instance.ExecHeal(heal);

		// ゲージ情報更新.
		uiMgr.PlayerUpdateHpGauge();
	}

	// for SkillValue,10,COND COND
	// Change Attr Area Ancester's Panels for BtlCtrl.
	private CheckRetCode CheckRiseAttrOffense( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecRiseAttrOffense(UnitPlayer player, int skillID)
	{
		Attribute attr = (Attribute)skillData.GetEffectParam(skillID, 0);
		int turn = skillData.GetEffectParam(skillID, 1);
		float rate = skillData.GetEffectParam(skillID, 2) / 100.0f;

		// Parameter 0 is the attribute, 1 the number of turns and 2 a percentage turned into a
		// rate. These are stored as a START status on the deck.
		DeckManager.Instance.AddStatus(BattleStatus.Type.START,
			turn, player, attr, rate, 1.0f, skillID);
	}

	// for SkillValue,11,COND COND
	// Change all Area Ancester's Panels for BtlCtrl.
	private CheckRetCode CheckRiseAllOffense( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecRiseAllOffense(UnitPlayer player, int skillID)
	{
		int turn = skillData.GetEffectParam(skillID, 0);
		float rate = skillData.GetEffectParam(skillID, 1) / 100.0f;

		// Same as type 10, but for all attributes (MAX_ATTRIBUTE). Parameter 0 is the turns and 1
		// the percentage.
		DeckManager.Instance.AddStatus( BattleStatus.Type.START,
			turn, player, Attribute.MAX_ATTRIBUTE, rate, 1.0f, skillID );
	}

	//heal
	private CheckRetCode CheckHealBase(UnitPlayer player,int point,int skillID,ref int usePoint)
	{
		// Returns DISABLE when the gauge is too low or HP is already at its maximum. usePoint is
		// still filled in by CheckSkillPoint in both cases.
		int hp = DeckManager.Instance.HitPoint;
		int hpMax = DeckManager.Instance.MaxHitPoint;
		if(CheckSkillPoint(player,point,skillID,ref usePoint) != CheckRetCode.ENABLE) {
			return CheckRetCode.DISABLE;
		}
		return (hp < hpMax ) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE;
	}

	// for SkillValue,12,COND COND
	private CheckRetCode CheckSpecialHeal( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckHealBase(player, point, skillID, ref usePoint);
	}
	private void ExecSpecialHeal(UnitPlayer player, int skillID)
	{
		// Parameter 0 is a flat heal amount. The player's TamafuriHealPassive is added on top
		// before DeckManager applies it.
		int heal = skillData.GetEffectParam(skillID, 0);
		//タマフリ補正.
		heal += player.TamafuriHealPassive;

		DeckManager.Instance.ExecHeal(heal);

		// ゲージ情報更新.
		uiMgr.PlayerUpdateHpGauge();
	}

	// for SkillValue,13,COND COND
	private CheckRetCode CheckSpecialRateHeal( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckHealBase(player, point, skillID, ref usePoint);
	}
	private void ExecSpecialRateHeal(UnitPlayer player, int skillID)
	{
		// maxLifeにソウルピース補正は無くなった
		float rate = skillData.GetEffectParam(skillID, 0) / 100.0f;
		// The heal is a share of the deck's MaxHitPoint. For example, MaxHitPoint 3000 with
		// parameter 20 gives 600, plus the passive bonus.
		int heal = (int)(DeckManager.Instance.MaxHitPoint * rate);

		//タマフリ補正.
		heal += player.TamafuriHealPassive;

		DeckManager.Instance.ExecHeal(heal);

		// ゲージ情報更新.
		uiMgr.PlayerUpdateHpGauge();

	}

	// for SkillValue,14,COND COND
	// Change Attr Area Ancester's Panels for BtlCtrl.
	private CheckRetCode CheckRiseAttrDeffense( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecRiseAttrDeffense(UnitPlayer player, int skillID)
	{
		Attribute attr = (Attribute)skillData.GetEffectParam(skillID, 0);
		int turn = skillData.GetEffectParam(skillID, 1);
		float rate = skillData.GetEffectParam(skillID, 2) / 100.0f;

		// Same parameter layout as type 10, but stored as an ATTR_DEF_UP status.
		DeckManager.Instance.AddStatus(BattleStatus.Type.ATTR_DEF_UP,
			turn, player, attr, rate, 1.0f, skillID) ;
	}

	// for SkillValue,15,COND COND
	// Change all Area Ancester's Panels for BtlCtrl.
	private CheckRetCode CheckRiseAllDeffense( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecRiseAllDeffense(UnitPlayer player, int skillID)
	{
		int turn = skillData.GetEffectParam(skillID, 0);
		float rate = skillData.GetEffectParam(skillID, 1) / 100.0f;

		// Parameter 0 is the turns and 1 the percentage, applied to all attributes as ATTR_DEF_UP.
		DeckManager.Instance.AddStatus( BattleStatus.Type.ATTR_DEF_UP, turn, player,
			Attribute.MAX_ATTRIBUTE, rate, 1.0f, skillID);
	}

	// for SkillValue,16,COND COND
	// Change Attr Area Ancester's Panels for BtlCtrl.
	private CheckRetCode CheckAttrBarrier( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecAttrBarrier(UnitPlayer player, int skillID)
	{
		Attribute attr = (Attribute)skillData.GetEffectParam(skillID, 0);
		int turn = skillData.GetEffectParam(skillID, 1);

		// Only the attribute and turn count come from the table. The two rates are fixed at 1.0.
		DeckManager.Instance.AddStatus(BattleStatus.Type.ATTR_INVALID,
			turn, player, attr, 1.0f, 1.0f, skillID) ;
	}

	// for SkillValue,17,COND COND
	// Change all Area Ancester's Panels for BtlCtrl.
	private CheckRetCode CheckAllBarrier( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecAllBarrier(UnitPlayer player, int skillID)
	{
		int turn = skillData.GetEffectParam(skillID, 0);

		// Parameter 0 is the only input, the turn count of the ALL_INVALID status.
		DeckManager.Instance.AddStatus( BattleStatus.Type.ALL_INVALID, turn, player,
			Attribute.MAX_ATTRIBUTE, 1.0f, 1.0f, skillID);
	}

	// for SkillValue,18,COND COND
	// 妨害封じ（相手ユニットの妨害を全て解除、一定ターン使用できなくする）
	private CheckRetCode CheckObstractionOne(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		//妨害封じ発動中は使用不可
		if (! btlCtrl.IsEnableExecuteObstractionOne(true)) return CheckRetCode.DISABLE;

		// The controller's obstruction check runs before the gauge check. When it refuses,
		// usePoint keeps its incoming value, which IsEnableSpecialSkill has already set to 0.
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecObstractionOne(UnitPlayer player, int skillID)
	{
		// 有効ターン.
		int turn = skillData.GetEffectParam(skillID, 0);
		// Parameter 0 gives the number of turns. The three flags are passed unchanged to the
		// battle controller.
		btlCtrl.ExecuteObstractionOne(turn, true, false, true);

	}

	// for SkillValue,19,COND COND
	private CheckRetCode CheckContinuousAction( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecContinuousAction(UnitPlayer player, int skillID)
	{
		// 継続ターン数.
		int turn = skillData.GetEffectParam(skillID, 0);

		// Parameter 0 is the turn count. The status carries no attribute, and both of its rates
		// are 1.0.
		DeckManager.Instance.AddStatus(BattleStatus.Type.CONT_ACTION,
			turn, player, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, skillID);
	}

	// for SkillValue,20,COND COND
	private CheckRetCode CheckRandomEnforceQuizData(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckDoubleDisablePanelReinforce(player, point, skillID, ref usePoint);
	}
	private void ExecRandomEnforceQuizData(UnitPlayer player, int skillID)
	{
		// The reinforce state is tested again, so running this while a reinforce is active does
		// nothing even if the check was skipped.
		if(!btlCtrl.IsPanelReinforce())
			btlCtrl.RandomEnforceQuizData();
	}

	// for SkillValue,21,COND COND
	private CheckRetCode CheckShuffleQuizData(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecShuffleQuizData(UnitPlayer player, int skillID)
	{
		// No parameters are read; the battle controller does the shuffle.
		btlCtrl.ShuffleQuizData();
	}

	// for SkillValue,22,COND COND
	private CheckRetCode CheckEnforceActionType(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckDoubleDisablePanelReinforce(player, point, skillID, ref usePoint);
	}
	private void ExecEnforceActionType(UnitPlayer player, int skillID)
	{
		// The table stores the difficulty 1-based, so a stored 1 becomes enum value 0.
		QuizDifficulty diff = (QuizDifficulty)(skillData.GetEffectParam(skillID, 0) - 1);

		if (!btlCtrl.IsPanelReinforce()) {
			btlCtrl.EnforceActionType(diff);
		}
	}

	// for SkillValue,23,COND COND
	private CheckRetCode CheckRandomContinuousAttack(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		// Uses the plain gauge check. All targeting happens later, inside
		// RandomContinuousAttackImpl.
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecRandomContinuousAttack(UnitPlayer player, int skillID)
	{
		// 攻撃後続行のスキル.
		StartCoroutine(RandomContinuousAttackImpl(player, skillID));
	}

	// for SkillValue,24,COND COND
	// 有効時ゲージ全消費
	private CheckRetCode CheckFullPowerAttack(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		// When usable, the cost reported is the whole gauge instead of the required amount. For
		// example, point 250 with cost 100 reports usePoint 250.
		CheckRetCode ret = CheckSkillPoint(player, point, skillID, ref usePoint);
		if(ret == CheckRetCode.ENABLE || ret == CheckRetCode.CONFIRM) {
			usePoint = point;	// 必要ゲージ数ではなく、所有ゲージ数を返す
		}
		return ret;
	}
	private void ExecFullPowerAttack(UnitPlayer player, int skillID)
	{
		// キャラ必要ゲージ／特殊技ゲージ
		int num = btlCtrl.SpecialSkillPoint / player.needSkillPoint;
		// Integer division counts how many full costs the gauge holds, and that count scales
		// parameter 0. For example, gauge 250, cost 100 and parameter 60 give 2 × 60 = 120, passed
		// as the last CalcAttackTarget argument.
		int power = skillData.GetEffectParam(skillID, 0) * num;

		// 攻撃処理.
		Attribute attr = player.attribute;
		int damage = 0;
		int target = btlCtrl.CalcAttackTarget(out damage, attr, player.power, true, power);
		if (IsValidTargetSlot(target)) {
			unitEnemys[target].SetDamage(attr, damage, 0, true, false, false);
		}

		// Clears the special gauge after the attack, matching the full-gauge cost reported by the
		// check.
		btlCtrl.ResetSpecialSkillPoint();
	}

	// for SkillValue,25,COND COND
	private CheckRetCode CheckEnforceQuizData(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckDoubleDisablePanelReinforce(player, point, skillID, ref usePoint);
	}
	/// <summary>
	/// 与えるダメージをenforceRateアップ、受けるダメージをdamaceRateダウンさせる.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="skillID">Skill I.</param>
	private void ExecEnforceQuizData(UnitPlayer player, int skillID)
	{
		if(!btlCtrl.IsPanelReinforce()) {
			// Parameter 0 is a percentage passed to the battle controller as a rate.
			float rate = skillData.GetEffectParam(skillID, 0) / 100.0f;

			btlCtrl.EnforceQuizData(rate);
		}
	}

	/// <summary>
	/// 26 :正解者全体攻撃
	/// </summary>
	/// <returns></returns>
	/// <param name="player">Player.</param>
	/// <param name="point">Point.</param>
	/// <param name="skillID">Skill I.</param>
	/// <param name="usePoint">Use point.</param>
	private CheckRetCode CheckCorrectWholyAttack(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckDoubleDisablePanelReinforce(player, point, skillID, ref usePoint);
	}
	/// <summary>
	/// 26 :正解者全体攻撃.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="skillID">Skill I.</param>
	private void ExecCorrectWholyAttack(UnitPlayer player, int skillID)
	{
		if(!btlCtrl.IsPanelReinforce()) {
			// Only sets a flag on the battle controller; the attack itself is not carried out
			// here.
			btlCtrl.SetWholyAttackFlag();
		}
	}

	/// <summary>
	/// 27 :不正解受付回数の拡大
	/// </summary>
	/// <returns></returns>
	/// <param name="player">Player.</param>
	/// <param name="point">Point.</param>
	/// <param name="skillID">Skill I.</param>
	/// <param name="usePoint">Use point.</param>
	private CheckRetCode CheckRemoveMiss(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckDoubleDisablePanelReinforce(player, point, skillID, ref usePoint);
	}
	/// <summary>
	/// 27 :不正解受付回数の拡大.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="skillID">Skill I.</param>
	private void ExecRemoveMiss(UnitPlayer player, int skillID)
	{
		if(!btlCtrl.IsPanelReinforce()) {
			//+回数.
			int turn = skillData.GetEffectParam(skillID, 0);

			// Parameter 0 is the count passed to RemoveQuizMiss. It is skipped while a reinforce
			// is active.
			btlCtrl.RemoveQuizMiss(turn);
		}
	}

	// for SkillValue,28,COND COND
	// バトルターンシャッフル
	private CheckRetCode CheckSwitchActiveTurn( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		CheckRetCode ret = CheckSkillPoint(player, point, skillID, ref usePoint);
		if(ret == CheckRetCode.ENABLE) {
			// The battle controller is asked only once the gauge is enough, so a refusal from it
			// still leaves usePoint set to the cost.
			ret = (btlCtrl.IsEnableSwitchActiveTurn(player)) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE;
		}
		return ret;
	}
	/// <summary>
	/// Hands the acting player to the battle controller, which changes the turn order.
	/// </summary>
	private void ExecSwitchActiveTurn(UnitPlayer player, int skillID)
	{
		// 再行動メガミを挿入する.
		btlCtrl.SwitchActiveTurn(player);
	}

	// for SkillValue,29,COND COND
	private CheckRetCode CheckAllTurnShuffle(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	/// <summary>
	/// Shuffles every entry in the active turn order. No parameters are read.
	/// </summary>
	private void ExecAllTurnShuffle(UnitPlayer player, int skillID)
	{
		// 全てのターンをランダムシャッフル.
		btlCtrl.ShuffleAllActiveTurn();
	}

	// for SkillValue,30,COND COND
	private CheckRetCode CheckOniTurnShuffle(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		// Counts living enemies in the active turn list. Fewer than two gives DISABLE; for
		// example, one living enemy and two dead ones is refused.
		CheckRetCode ret = CheckSkillPoint(player, point, skillID, ref usePoint);
		if(ret == CheckRetCode.ENABLE) {
			BattleDeckInfo btlDeckInfo = btlCtrl.BtlDeckInfo;
			List<BattleDeckInfo.UnitTurn> unitTurns = btlDeckInfo.ActiveUnitTurn;
			int liveCount = 0;
			foreach (BattleDeckInfo.UnitTurn turn in unitTurns) {
				if ((turn.unit.isEnemy) && (turn.unit.IsAlive())) {
					liveCount++;
				}
			}

			ret = (liveCount > 1) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE;
		}
		return ret;
	}
	/// <summary>
	/// Only enemy turns are reordered, by the battle controller.
	/// </summary>
	private void ExecOniTurnShuffle(UnitPlayer player, int skillID)
	{
		// 敵をランダムに並び変える.
		btlCtrl.ShuffleOniActiveTurn();
	}

	// for SkillValue,31,COND COND
	private CheckRetCode CheckMitamaTurnShuffle(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		CheckRetCode ret = CheckSkillPoint(player, point, skillID, ref usePoint);
		if(ret == CheckRetCode.ENABLE) {
			BattleDeckInfo btlDeckInfo = btlCtrl.BtlDeckInfo;
			List<BattleDeckInfo.UnitTurn> unitTurns = btlDeckInfo.ActiveUnitTurn;
			int liveCount = 0;
			foreach (BattleDeckInfo.UnitTurn turn in unitTurns) {
				// Counts every non-enemy entry without checking whether it is alive. At least two
				// are needed.
				if (turn.unit.isEnemy == false) { //鬼以外
					liveCount++;
				}
			}

			ret = (liveCount > 1) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE;
		}
		return ret;
	}
	/// <summary>
	/// Only non-enemy turns are reordered, by the battle controller.
	/// </summary>
	private void ExecMitamaTurnShuffle(UnitPlayer player, int skillID)
	{
		// 鬼以外をランダムに並び変える.
		btlCtrl.ShuffleMitamaActiveTurn();
	}

	// for SkillValue,32,COND COND
	// 最速行動の敵を行動不能にする
	private CheckRetCode CheckParalyze( UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		CheckRetCode ret = CheckSkillPoint(player, point, skillID, ref usePoint);
		if(ret == CheckRetCode.ENABLE) {
			// Reads list[0], so the battle controller must return at least one enemy. The skill is
			// refused when that enemy cannot act.
			UnitBase[] list = btlCtrl.GetEarliestTurnUnitEnemy(1);
			ret = ((list[0].IsEnableAction()) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE);
		}
		return ret;
	}
	private void ExecParalyze(UnitPlayer player, int skillID)
	{
		int slot = -1;

		// 対象の敵を決める.
		UnitBase[] list = btlCtrl.GetEarliestTurnUnitEnemy(1);
		// Asks for the same earliest enemy as the check. Its enemyIndex is checked against
		// unitEnemys before use.
		UnitEnemy enemy = (UnitEnemy)list[0];
		
		slot = enemy.enemyIndex;

		if (IsValidTargetSlot(slot)) {
			int turn = (int)skillData.GetEffectParam(skillID, 0);
			// Parameter 0 is the paralysis duration in turns. The effect plays at the enemy's
			// effPositionUnder point, and dispEffect keeps isPlayingEffect set until it ends.
			unitEnemys[slot].AddStatus(BattleStatus.Type.PARALYZE,
				turn, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f);

			// エフェクト再生
			Vector3 effPos = unitEnemys[slot].effPositionUnder;
			// 麻痺エフェクト再生
			StartCoroutine(dispEffect(EffectID.EFF_SKILL_PARALYZE,
				(int)effPos.x, (int)effPos.y));
			// SE 再生
			SoundManager.Instance.PlaySE( E_SE.BTL_SP_BIND, 0.5f );
		}
	}

	// for SkillValue,33,COND COND
	//継続回復
	private CheckRetCode CheckHealByStep(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		// Uses the plain gauge check. Unlike the heal types, it does not require HP to be below
		// its maximum.
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecHealByStep(UnitPlayer player, int skillID)
	{
		int turn = skillData.GetEffectParam(skillID, 0);
		float rate = skillData.GetEffectParam(skillID, 1) / 100.0f;

		// Parameter 0 is the turn count and 1 the percentage, stored as a REGENE status on the
		// deck.
		DeckManager.Instance.AddStatus(BattleStatus.Type.REGENE,
			turn, player, Attribute.INVALID_ATTRIBUTE, rate, 1.0f, skillID) ;
	}

	// for SkillValue,34,COND COND
	//カウンター
	private CheckRetCode CheckCounter(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecCounter(UnitPlayer player, int skillID)
	{
		int turn = skillData.GetEffectParam(skillID, 0);
		float rate = skillData.GetEffectParam(skillID, 1) / 100.0f;

		// Parameter 0 is the turn count and 1 the percentage, stored as a COUNTER status.
		DeckManager.Instance.AddStatus(BattleStatus.Type.COUNTER,
			turn, player, Attribute.INVALID_ATTRIBUTE, rate, 1.0f, skillID) ;
	}

	// for SkillValue,35,COND COND
	// 根性
	private CheckRetCode CheckStandFirm(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	/// <summary>
	/// Adds a STAND status built from parameter 0 (turns) and parameter 1 (percentage), then calls
	/// ShiftTurn(true) on the battle controller.
	/// </summary>
	private void ExecStandFirm(UnitPlayer player, int skillID)
	{
		int turn = skillData.GetEffectParam(skillID, 0);
		float rate = skillData.GetEffectParam(skillID, 1) / 100.0f;

		// 効果付加
		DeckManager.Instance.AddStatus(BattleStatus.Type.STAND,
			turn, player, Attribute.INVALID_ATTRIBUTE, rate, 1.0f, skillID) ;

		// 再行動
		btlCtrl.ShiftTurn(true);
	}

	// for SkillValue,36,COND COND
	// ダークエナジー
	private CheckRetCode CheckDarkEnegy(UnitPlayer player, int point, int skillID, ref int usePoint)
	{
		CheckRetCode ret = CheckSkillPoint(player, point, skillID, ref usePoint);
		if(ret == CheckRetCode.ENABLE) {
			// 必要魂数
			int keepSoulNecessary = skillData.GetEffectParam(skillID, 0);

			// 現在の体力でチェック.
			int keepSoul = DeckManager.Instance.HitPoint;
			// Current HP must be strictly greater than the cost in parameter 0. For example, HP
			// 100 against cost 100 is refused.
			ret = (keepSoul > keepSoulNecessary) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE;
		}

		return ret;
	}
	/// <summary>
	/// Parameter 0 is taken from the deck through SetDamageDark before the attack. A nonzero
	/// parameter 1 makes it a whole-field attack, and parameter 2 is its power. The single-target
	/// path uses the same delayed-effect flow as types 1, 3 and 5.
	/// </summary>
	private void ExecDarkEnegy(UnitPlayer player, int skillID)
	{
		// ダメージ魂数.
		int damageSoul = skillData.GetEffectParam(skillID, 0);

		// タイプフラグ-> true = 全体.
		bool isWholy = ((skillData.GetEffectParam(skillID, 1)) == 0) ? false : true;

		// ダメージ値.
		int power = skillData.GetEffectParam(skillID, 2);

		// ダメージ魂数にダメージ.
		DeckManager.Instance.SetDamageDark(damageSoul);

		Attribute attr = player.attribute;
		if (isWholy) {
			StartCoroutine(WholyAttackImpl(player, attr, power, FACTOR_ONE, true));
		}
		else {
			int damage = 0;
			int target = btlCtrl.CalcAttackTarget(out damage, attr, power, true, FACTOR_ONE);
			if (IsValidTargetSlot(target)) {
				StartCoroutine(DispSkillEffect(unitEnemys[target], attr, damage, 0));
			}
		}
	}

	// for SkillValue,37,COND COND
	private CheckRetCode CheckConvertMusuhi(UnitPlayer player,int point,int skillID,ref int usePoint) {
		// Builds on the heal check, so a full HP bar refuses it. It also needs the fever gauge
		// ratio to be at least parameter 0 as a percentage; for example, 50 needs a ratio of 0.5
		// or more.
		CheckRetCode ret = CheckHealBase(player,point,skillID,ref usePoint);
		if(ret == CheckRetCode.ENABLE) {
			float needRatio = skillData.GetEffectParam(skillID,0) / 100.0f;
			float feverRatio = DeckManager.Instance.FeverGaugeRatio;
			ret = (needRatio <= feverRatio ) ? CheckRetCode.ENABLE : CheckRetCode.DISABLE;
		}
		return ret;
	}
	private void ExecConvertMusuhi(UnitPlayer player,int skillID) {
		// ムソウ減算.
		int subNo = skillData.GetEffectParam(skillID,0);
		// The same parameter 0 that the check reads as a percentage is subtracted here as a raw
		// fever point count.
		DeckManager.Instance.SubFeverPoint(subNo);
		// ヒール回数.
		int heal = skillData.GetEffectParam(skillID,1);
		// Parameter 1 is passed to ExecHeal as the heal amount.
		DeckManager.Instance.ExecHeal(heal);

		// ゲージ情報更新.
		uiMgr.UpdateFeverGauge();
	}
	// for SkillValue,38,COND COND
	private CheckRetCode CheckMultipleSkill(UnitPlayer player, int point, int skillID, ref int usePoint) {
		// Only the combo's own cost is checked. The two sub-skills' check handlers are never
		// called, so their extra conditions do not apply.
		return CheckSkillPoint(player, point, skillID, ref usePoint);
	}
	private void ExecMultipleSkill(UnitPlayer player, int skillID) {
		// Parameters 0 and 1 are skill IDs, not values. Each is resolved through its own effect
		// type inside execMultipleSkillImpl.
		int skill1ID = skillData.GetEffectParam(skillID,0);
		int skill2ID = skillData.GetEffectParam(skillID,1);

		StartCoroutine(execMultipleSkillImpl(player,skill1ID,skill2ID));
	}
}
