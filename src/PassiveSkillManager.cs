/*
 * Works out which passive skills of a deck take effect and applies them. InitFunc, directly or
 * through Init, must run first: it builds passiveSkillFunc, a table indexed by skillType whose
 * rows hold a timing test, a merge rule, an effect and an activation check. The GetActuate methods
 * filter skills by target, merge duplicates of non-repeatable types and keep those whose check
 * passes; the Exec methods run kept skills whose timing matches. Rows with empty effects are read
 * on demand instead, by query methods that sum a parameter over DeckManager's skill list, cap it
 * from adjust_param and roll against it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Being a MonoBehaviour lets GetActuatePassiveSkillUnits attach temporary UnitPlayer components to
/// this same GameObject; the instance state is the skill table, the battle controller and the
/// loaded skill data.
/// </summary>
public class PassiveSkillManager : MonoBehaviour
{
    /// <summary>
    /// Clears every row's delegates, which point at this component's own methods, and then drops
    /// the table. Any GetActuate, Exec or isValidSkillType call after this throws, because
    /// passiveSkillFunc is null.
    /// </summary>
    void OnDestroy()
    {
        if (passiveSkillFunc != null)
        {
            for (int i = 0; i < passiveSkillFunc.Length; i++)
            {
                // Rows can be null only if the array was changed after InitFunc; the check keeps
                // teardown from throwing on such a slot.
                if (passiveSkillFunc[i] != null)
                {
                    passiveSkillFunc[i].timingFunc = null;
                    passiveSkillFunc[i].compareFunc = null;
                    passiveSkillFunc[i].execFunc = null;
                    passiveSkillFunc[i].checkFunc = null;
                }
                passiveSkillFunc[i] = null;
            }
        }
        passiveSkillFunc = null;
    }

    /// <summary>
    /// The table must already be built. With the 32 rows that InitFunc creates, types 0 to 31 are
    /// valid, while 32 and any negative value are rejected. Only the Exec methods use this guard;
    /// the GetActuate methods index the table directly.
    /// </summary>
    private bool isValidSkillType(int type)
    {
        return (0 <= type && type < passiveSkillFunc.Length);
    }

    /// <summary>
    /// Collects the plyr's own skills aimed at PAT_MITAMA that pass their activation check.
    /// deckMembers is passed only to the checks, so conditions can look at the rest of the deck.
    /// The result is built fresh on each call. An entry is either a skill object taken from
    /// plyr.PassiveSkillList or an earlier entry overwritten with a merged winner's values.
    /// </summary>
    public List<PassiveSkill> GetActuatePersonalPassiveSkill(UnitPlayer plyr, UnitPlayer[] deckMembers)
    {
        List<PassiveSkill> lsPassiveList = new List<PassiveSkill>();
        List<PassiveSkill> lsPlyrPassive = plyr.PassiveSkillList;
        foreach (PassiveSkill skillTemp in lsPlyrPassive)
        {
            // Skills with any other target are left for GetActuateDeckPassiveSkill or are ignored.
            if (skillTemp.target != (int)PassiveTarget.PAT_MITAMA) continue;
            PassiveSkill lsPassive = null;
            // Repeatable skills skip the search, so each copy is checked and added as its own
            // entry even when the type is already in the list.
            if (!skillTemp.isRepetationF)
            {
                // Find returns the first entry of the same type. Because merges write into that
                // entry rather than adding a new one, there is at most one merged entry per
                // non-repeatable type.
                lsPassive = lsPassiveList.Find(
                    delegate(PassiveSkill _skill)
                    {
                        return (_skill.skillType == skillTemp.skillType);
                    }
                );
            }

            PassiveSkill sameTypeSkill = null;
            if (lsPassive != null)
            {
                // compareFunc returns the winning skill, or null when this type does not merge.
                // When it returns null, the new skill is checked and added as a separate entry.
                // For example, with CompareParam1GreaterThan, an entry with param1 10 against a
                // new skill with param1 15 returns the new skill.
                sameTypeSkill = passiveSkillFunc[lsPassive.skillType].compareFunc(lsPassive, skillTemp);
            }

            // The activation check runs on the merged winner's parameters. A condition therefore
            // decides whether the stronger version applies, not the one being added.
            PassiveSkill comparedSkill = (sameTypeSkill != null) ? sameTypeSkill : skillTemp;
            if (passiveSkillFunc[skillTemp.skillType].checkFunc(plyr, deckMembers, comparedSkill.param1, comparedSkill.param2, comparedSkill.param3, comparedSkill.param4, comparedSkill.param5, comparedSkill.param6, comparedSkill.param7, comparedSkill.param8))
            {
                // If the check fails after a merge, the list keeps the earlier entry unchanged and
                // the new skill is dropped.
                if (sameTypeSkill != null && lsPassive != null)
                {
                    // The list entry is the same object as in its owner's PassiveSkillList, so
                    // this overwrite is visible there too. When the winner is lsPassive itself,
                    // these assignments change nothing.
                    lsPassive.param1 = sameTypeSkill.param1;
                    lsPassive.param2 = sameTypeSkill.param2;
                    lsPassive.param3 = sameTypeSkill.param3;
                    lsPassive.param4 = sameTypeSkill.param4;
                    lsPassive.param5 = sameTypeSkill.param5;
                    lsPassive.param6 = sameTypeSkill.param6;
                    lsPassive.param7 = sameTypeSkill.param7;
                    lsPassive.param8 = sameTypeSkill.param8;
                    // The owner is copied along with the values. This matters for deck skills,
                    // whose effects are executed on skill.player.
                    lsPassive.player = sameTypeSkill.player;
                }
                else
                {
                    // Reached for the first skill of a type, for repeatable skills, and for types
                    // whose compareFunc returned null.
                    lsPassiveList.Add(skillTemp);
                }
            }
        }
        return lsPassiveList;
    }

    /// <summary>
    /// Builds the deck-wide list from the skills of every valid unit. It follows the same merge and
    /// check rules as the personal version but keeps only PAT_PARTY skills. Skills of one
    /// non-repeatable type from different units therefore fold into a single entry. Each check
    /// receives the owning unit as plyr and the whole units array as the deck.
    /// </summary>
    public List<PassiveSkill> GetActuateDeckPassiveSkill(UnitPlayer[] units)
    {
        List<PassiveSkill> lsPassiveList = new List<PassiveSkill>();        // 有効化された尾玉スキルリスト
        foreach (UnitPlayer plyr in units)
        {
            // Empty slots in the deck still count in units, so they appear in the member arrays
            // passed to checks, but their own skills are not read.
            if (plyr.IsValidID() == false) continue;                        // 無効データは参照しない
            List<PassiveSkill> lsPlyrPassive = plyr.PassiveSkillList;       // 尾玉の持つ尾玉スキル
            foreach (PassiveSkill skillTemp in lsPlyrPassive)               // 尾玉スキル毎に
            {
                if (skillTemp.target != (int)PassiveTarget.PAT_PARTY) continue;        // 尾玉用以外は無視
                PassiveSkill lsPassive = null;                              // 有効化された尾玉スキルリストから同じタイプのスキルを検索
                if (!skillTemp.isRepetationF)
                {
                    lsPassive = lsPassiveList.Find(
                        delegate(PassiveSkill _skill)
                        {
                            return (_skill.skillType == skillTemp.skillType);
                        }
                    );
                }
                /* 同じタイプのスキルがある場合比較 */
                PassiveSkill sameTypeSkill = null;
                if (lsPassive != null)
                {
                    // 尾玉スキルの効果、実行タイミングが同じ場合、優劣の比較を行う
                    sameTypeSkill = passiveSkillFunc[lsPassive.skillType].compareFunc(lsPassive, skillTemp);
                }

                PassiveSkill comparedSkill = (sameTypeSkill != null) ? sameTypeSkill : skillTemp;
                // checkFunc is looked up by the new skill's type. The search matched on type, so
                // this is the same row compareFunc came from.
                if (passiveSkillFunc[skillTemp.skillType].checkFunc(plyr, units, comparedSkill.param1, comparedSkill.param2, comparedSkill.param3, comparedSkill.param4, comparedSkill.param5, comparedSkill.param6, comparedSkill.param7, comparedSkill.param8))
                {
                    if (sameTypeSkill != null && lsPassive != null)
                    {
                        lsPassive.param1 = sameTypeSkill.param1;
                        lsPassive.param2 = sameTypeSkill.param2;
                        lsPassive.param3 = sameTypeSkill.param3;
                        lsPassive.param4 = sameTypeSkill.param4;
                        lsPassive.param5 = sameTypeSkill.param5;
                        lsPassive.param6 = sameTypeSkill.param6;
                        lsPassive.param7 = sameTypeSkill.param7;
                        lsPassive.param8 = sameTypeSkill.param8;
                        lsPassive.player = sameTypeSkill.player;
                    }
                    else
                    {
                        lsPassiveList.Add(skillTemp);
                    }
                }
            }
        }
        return lsPassiveList;
    }

    /// <summary>
    /// 尾玉スキルによるステータス、尾玉を引数で渡したデータを元に
    /// 尾玉スキル毎にタイミングと個別の処理を判定し、計算した尾玉を返す。
    /// </summary>
    public PlayerMitama[] GetActuatePassiveSkillUnits(PlayerMitama[] mitamas)
    {
        // Runs the whole START pass on temporary units, so that PlayerMitama data comes back with
        // the passive bonuses already applied. Order matters: every valid unit's personal skills
        // run first, and the party skills run after all of them.
        List<PlayerMitama> lsMitamas = new List<PlayerMitama>();
        List<UnitPlayer> lsUnits = new List<UnitPlayer>();
        foreach (PlayerMitama plyr in mitamas)
        {
            // A new UnitPlayer component is added for every entry, including invalid ones, so
            // indices in lsUnits line up with the input array.
            UnitPlayer u = this.gameObject.AddComponent<UnitPlayer>();
            u.Initialize(plyr);
            lsUnits.Add(u);
        }
        foreach (UnitPlayer plyr in lsUnits)
        {
            if (plyr.IsValidID() == false) continue;                    // 尾玉がないときは無視
            // Each unit gets a reference back to this manager, which it may need during skill
            // evaluation.
            plyr.SetPassiveSkillManager(this);
            {
                // ToArray creates a new array on each call. The effects mutate the UnitPlayer
                // objects themselves, so all arrays still see the same units.
                List<PassiveSkill> lsPassive = GetActuatePersonalPassiveSkill(plyr, lsUnits.ToArray());
                ExecPersonalPassiveSkill(plyr, lsUnits.ToArray(), lsPassive, PSTiming.START);
            }
        }
        // 尾玉用スキル
        List<PassiveSkill> lsDeckPassive = GetActuateDeckPassiveSkill(lsUnits.ToArray());
        // Uses the private overload, so the deck skills act on these temporary units and not on
        // DeckManager's current deck.
        ExecDeckPassiveSkill(lsUnits.ToArray(), lsDeckPassive, PSTiming.START);
        // 尾玉化
        foreach (UnitPlayer plyr in lsUnits)
        {
            // Each result is built from the modified unit, including invalid ones, so the output
            // keeps the input's length and order.
            PlayerMitama pm = new PlayerMitama(plyr);
            lsMitamas.Add(pm);
        }

        for (int i = lsUnits.Count - 1; i >= 0; i--)
        {
            // Object.Destroy removes the temporary components at the end of the frame. The
            // PlayerMitama copies are built before this point and do not depend on the components.
            GameObject.Destroy(lsUnits[i]);
        }

        return lsMitamas.ToArray();
    }

    /// <summary>
    /// 個人用スキル実行
    /// </summary>
    public void ExecPersonalPassiveSkill(UnitPlayer plyr, UnitPlayer[] deckMembers, List<PassiveSkill> skillList, PSTiming timing)
    {
        // Only param1 to param4 reach the effect; param5 to param8 are used only by the activation
        // checks.
        foreach (PassiveSkill skill in skillList)
        {
            int idx = skill.skillType;
            // An out-of-range type is skipped silently rather than throwing.
            if (!isValidSkillType(idx)) continue;
            // Most rows fire only at PSTiming.START; rows using CheckTimingNone never fire here at
            // all.
            if (passiveSkillFunc[idx].timingFunc(timing))
            {
                passiveSkillFunc[idx].execFunc(plyr, skill.param1, skill.param2, skill.param3, skill.param4, deckMembers, skill.skillID);
            }
        }
    }

    /// <summary>
    /// 尾玉用スキル実行（現在のデッキのスキルリストを使用）
    /// </summary>
    /// <param name="timing">Timing.</param>
    public void ExecDeckPassiveSkill(PSTiming timing)
    {
        // Reads the skill list and members that DeckManager currently holds. The deck's party
        // skills must therefore already be stored there before battle-time timings are raised.
        List<PassiveSkill> lsDeckPassive = DeckManager.Instance.GetPassiveSkill;
        foreach (PassiveSkill skill in lsDeckPassive)
        {
            int idx = skill.skillType;
            if (!isValidSkillType(idx)) continue;
            if (passiveSkillFunc[idx].timingFunc(timing))
            {
                // The effect targets skill.player, the owner recorded on the skill, not a unit
                // chosen by the caller.
                passiveSkillFunc[idx].execFunc(skill.player, skill.param1, skill.param2, skill.param3, skill.param4, DeckManager.Instance.GetUnitMitamas(), skill.skillID);
            }
        }
    }

    /// <summary>
    ///  尾玉用スキル実行（リストはこちらに渡して決めてくる）
    /// </summary>
    private void ExecDeckPassiveSkill(UnitPlayer[] deckMembers, List<PassiveSkill> skillList, PSTiming timing)
    {
        foreach (PassiveSkill skill in skillList)
        {
            int idx = skill.skillType;
            if (!isValidSkillType(idx)) continue;
            if (passiveSkillFunc[idx].timingFunc(timing))
            {
                passiveSkillFunc[idx].execFunc(skill.player, skill.param1, skill.param2, skill.param3, skill.param4, deckMembers, skill.skillID);
            }
        }
    }

    #region Function
    /// <summary>
    /// The check receives all eight parameters because CheckPassiveSkillBounds compares param1,
    /// param2 and param5 to param8 against character IDs.
    /// </summary>
    private delegate bool CheckPassiveSkill(UnitPlayer plyr, UnitPlayer[] deckMembers, int param1, int param2, int param3, int param4, int param5, int param6, int param7, int param8);
    private delegate bool CheckTimingPassiveSkill(PSTiming timing);
    /// <summary>
    /// Returns the skill to keep out of two of the same type, or null to keep both as separate
    /// entries.
    /// </summary>
    private delegate PassiveSkill ComparePassiveSkill(PassiveSkill lhs, PassiveSkill rhs);
    /// <summary>
    /// Effects get only the first four parameters together with the deck and the skill ID.
    /// </summary>
    private delegate void ExecPassiveSkill(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id);
    /// <summary>
    /// One row of the skill table. The row's index in passiveSkillFunc is the skillType it serves.
    /// </summary>
    private class PassiveSkillFunc
    {
        public CheckTimingPassiveSkill timingFunc;
        public ComparePassiveSkill compareFunc;
        public ExecPassiveSkill execFunc;
        public CheckPassiveSkill checkFunc;
        public PassiveSkillFunc(CheckTimingPassiveSkill _tFunc, ComparePassiveSkill _compFunc, ExecPassiveSkill _eFunc, CheckPassiveSkill _checkFunc)
        {
            timingFunc = _tFunc;
            compareFunc = _compFunc;
            execFunc = _eFunc;
            checkFunc = _checkFunc;
        }
    }

    /// <summary>
    /// Stays null until Init is called. Effects that touch the battle gauge skip their work while
    /// it is null, so InitFunc alone gives stat effects only.
    /// </summary>
    private BattleController btlCtrl;
    /// <summary>
    /// Indexed by PassiveSkill.skillType. Reordering or inserting rows changes the behaviour of
    /// every later type.
    /// </summary>
    private PassiveSkillFunc[] passiveSkillFunc;
    private FArrayPassiveSkillData skillData;
    #endregion

    #region InitFunc
    /// <summary>
    /// The battle path. It stores the controller so that gauge and point effects can reach it, then
    /// builds the table.
    /// </summary>
    public void Init(BattleController _ctrl)
    {
        btlCtrl = _ctrl;
        InitFunc();
    }

    /// <summary>
    /// Can be called without Init, as setup outside battle does; btlCtrl then stays null.
    /// </summary>
    public void InitFunc()
    {
        skillData = DataManager.GetArrayPassiveSkill();
        // Row 0 never fires and always fails its check. Row 11 never fires by timing and is read
        // only by SetDefPassiveSkill. Rows whose effects are empty are applied through the query
        // methods below.
        passiveSkillFunc = new PassiveSkillFunc[] {
            new PassiveSkillFunc(CheckTimingNone, ComparePassiveSkillNone, ExecPassiveSkillNone, CheckPassiveSkillFalse),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecAttackUp, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecHitPointUp, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecHealPointUp, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, CompareParam1GreaterThan, ExecIncreaseMusuhiGaugeOnTamafuri, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecDecreaseTamafuriPoint, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecTamafuriBonus, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecAtkUpOnShootableMusuhi, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecIncreateMusuhiAddPoint, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingOnBreakParts, ComparePassiveSkillNone, ExecIncreateTamafuriGaugeOnBreakParts, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, CompareSameParam1Param2GreaterThan, ExecIncreateAttrAttack, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingNone, ComparePassiveSkillNone, ExecPassiveSkillNone, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecMusuhiEnforce, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecInvalidateBurn, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecInvalidatePoison, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecInvalidateBreakArmor, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecInvalidateSleep, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecInvalidateFreeze, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecInvalidateSealSkill, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecExtendReviveTurn, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecInvalidateDamage, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingOnMusuhiExcellent, ComparePassiveSkillNone, ExecIncreateTamafuriOnExcellent, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, ComparePassiveSkillNone, ExecAttackUpBounds, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecHitPointkUpBounds, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareParam3GreaterThan, ExecIncInitTamafuriPtBounds, CheckPassiveSkillBounds),
            new PassiveSkillFunc(CheckTimingInit, CompareSameParam1Param2GreaterThan, ExecAttackUpEra, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, CompareSameParam1Param2GreaterThan, ExecHitPointUpEra, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, CompareParam2GreaterThan, ExecIncInitTamafuriPtSameEra, CheckPassiveSkillEra),
            new PassiveSkillFunc(CheckTimingInit, CompareSameParam1Param2GreaterThan, ExecAttackUpSameEra, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, CompareSameParam1Param2GreaterThan, ExecHitPointUpSameEra, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, CompareParam1GreaterThan, ExecFastMusuhi, CheckPassiveSkillTrue),
            new PassiveSkillFunc(CheckTimingInit, CompareParam1GreaterThan, ExecAddMaxTamafuriPoint, CheckPassiveSkillTrue)
        };
    }
    #endregion

    #region FeverSkill
    /// <summary>
    /// 尾玉スキル：尾玉ポイント変化 ボーナスポイント増加
    /// </summary>
    /// <returns><c>true</c>, if bonus tamafuri point was ised, <c>false</c> otherwise.</returns>
    /// <param name="plyr">Plyr.</param>
    public bool IsBonusTamafuriPoint(UnitPlayer plyr)
    {
        bool ret = false;
        // Random.Range with int bounds excludes the upper bound, so rand is 0 to 99. A
        // bonusTamafuriParam of 30 succeeds for 0 to 29, which is a 30% chance; 100 or more always
        // succeeds, and 0 or less never does.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < plyr.bonusTamafuriParam)  // 確率でボーナスポイント付与
        {
            ret = true;
        }
        return ret;
    }
    #endregion

    /// <summary>
    /// 尾玉スキル：攻撃ダメージ無効化　回避した際にエフェクトを表示
    /// </summary>
    private void DispDodgeEffect()
    {
        // Centres the effect horizontally on the UI image; posY works out to 539.
        int posX = UIManager.Instance.ImageWidth / 2;
        int posY = -51 + 590;
        var reqParam = new EffectRequestParam(EffectID.EFF_INVALIDATE_DMG, posX, posY,
                                              0.0f, EffectRequestParam.TYPE.UI,
                                              EffectRequestParam.LAYER.UI_FG_EFFECT);
        EffectManager.Instance.RequestEffect(reqParam);
    }

    #region PassiveSkill
    /// <summary>
    /// 尾玉スキル：攻撃ダメージ無効化　回避した際にエフェクトを表示
    /// </summary>
    /// <returns><c>true</c>, if damage invalidated was ised, <c>false</c> otherwise.</returns>
    public bool IsInvalidateDamage()
    {
        bool ret = false;
        // The roll happens on every call, even when the deck has no dodge skill.
        int rand = UnityEngine.Random.Range(0, 100);
        List<PassiveSkill> lsDeckPassive = DeckManager.Instance.GetPassiveSkill;
        int skillParam = 0;
        for (int i = 0; i < lsDeckPassive.Count; i++)
        {
            if (lsDeckPassive[i].skillType != (int)PassiveSkillType.PST_TYPE_20)                                 // ダメージ無効のみ
            {
                continue;
            }
            // Every matching skill in the deck list adds its rate, so the rates stack. For
            // example, 20 and 25 give 45.
            skillParam += lsDeckPassive[i].param3;
        }
        int limitDodge = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_DODGE);
        // Continuing the example, a cap of 30 makes the chance 30%, which succeeds on rolls 0 to
        // 29.
        skillParam = Mathf.Min(skillParam, limitDodge);         //上限補正
        if (rand < skillParam)
        {
            ret = true;
        }

        // The dodge effect is shown only on success, so callers do not request it themselves.
        if (ret) DispDodgeEffect();   //エフェクト表示

        return ret;
    }

    /// <summary>
    /// ステータス異常無効化の抽選。無効化率は種類ごとの上限で補正する
    /// </summary>
    /// <returns><c>true</c> 無効化<c>false</c> 無効化失敗</returns>
    public bool IsInvalidateBadStatus(BattleStatus.Type type)
    {
        bool ret = false;
        int rand = UnityEngine.Random.Range(0, 100);
        int skillParam = 0;
        List<PassiveSkill> lsDeckPassive = DeckManager.Instance.GetPassiveSkill;
        for (int i = 0; i < lsDeckPassive.Count; i++)
        {
            // Each invalidation type adds its param3 only when it matches the status being rolled,
            // so rates stack per status and never across statuses.
            switch (lsDeckPassive[i].skillType)
            {
                case (int)PassiveSkillType.PST_TYPE_13:
                    if (type == BattleStatus.Type.BURN)     // 火傷無効
                    {
                        skillParam += lsDeckPassive[i].param3;
                    }
                    break;
                case (int)PassiveSkillType.PST_TYPE_14:
                    if (type == BattleStatus.Type.POISON)   // 毒無効
                    {
                        skillParam += lsDeckPassive[i].param3;
                    }
                    break;
                case (int)PassiveSkillType.PST_TYPE_15:
                    if (type == BattleStatus.Type.BROKEN_ARMOR) // 潰鎧無効
                    {
                        skillParam += lsDeckPassive[i].param3;
                    }
                    break;
                case (int)PassiveSkillType.PST_TYPE_16:
                    if (type == BattleStatus.Type.SLEEP)    // 睡眠無効
                    {
                        skillParam += lsDeckPassive[i].param3;
                    }
                    break;
                case (int)PassiveSkillType.PST_TYPE_17:
                    if (type == BattleStatus.Type.FREEZE)   // 凍結無効
                    {
                        skillParam += lsDeckPassive[i].param3;
                    }
                    break;
                case (int)PassiveSkillType.PST_TYPE_18:
                    if (type == BattleStatus.Type.SEAL_SKILL)   // 封印無効
                    {
                        skillParam += lsDeckPassive[i].param3;
                    }
                    break;
                default:
                    break;
            }
        }
        // Each status is capped by its own adjust_param limit. Status types not listed keep a
        // total of 0 and so always fail the roll.
        switch (type)
        {
            case (BattleStatus.Type.BURN):
                int limitBurn = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_ENZYO_PREVENT);
                skillParam = Mathf.Min(skillParam, limitBurn);   //上限補正
                break;
            case (BattleStatus.Type.POISON):
                int limitPoison = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_DOKU_PREVENT);
                skillParam = Mathf.Min(skillParam, limitPoison); //上限補正
                break;
            case (BattleStatus.Type.BROKEN_ARMOR):
                int limitBreakArmor = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_HAGAI_PREVENT);
                skillParam = Mathf.Min(skillParam, limitBreakArmor);   //上限補正
                break;
            case (BattleStatus.Type.SLEEP):
                int limitSleep = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_SUIMIN_PREVENT);
                skillParam = Mathf.Min(skillParam, limitSleep);  //上限補正
                break;
            case (BattleStatus.Type.FREEZE):
                int limitFreeze = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_TOUKETU_PREVENT);
                skillParam = Mathf.Min(skillParam, limitFreeze); //上限補正
                break;
            case (BattleStatus.Type.SEAL_SKILL):
                int limitSealSkill = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_HUUIN_PREVENT);
                skillParam = Mathf.Min(skillParam, limitSealSkill); //上限補正
                break;
            default:
                break;
        }
        // As in IsInvalidateDamage, the capped total is a percentage that is compared with a roll
        // from 0 to 99.
        if (rand < skillParam)
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// 尾玉スキル　撃ち込み時ダメージ量増幅
    /// </summary>
    /// <returns></returns>
    public int GetIncreaseMusuhiDamage(int src)
    {
        // Returns only the extra damage, not the new total, so the caller adds it to src. It
        // returns 0 when the deck has no such skill.
        int dst = 0;
        List<PassiveSkill> lsDeckPassive = DeckManager.Instance.GetPassiveSkill;
        int skillParam = 0;
        for (int i = 0; i < lsDeckPassive.Count; i++)
        {
            if (lsDeckPassive[i].skillType != (int)PassiveSkillType.PST_TYPE_12)   // 撃ち込みダメージ術
            {
                continue;
            }
            // Rates from all matching skills stack before the cap is applied.
            skillParam += lsDeckPassive[i].param3;
        }
        int limitBuff = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_MUSUHI_BUFF);
        skillParam = Mathf.Min(skillParam, limitBuff);      //上限補正
        // A total of zero or less leaves dst at 0, so a negative sum never reduces damage.
        if (skillParam > 0)                                                 // 上限補正後
        {
            float skill = (float)((float)skillParam / 100.0f);
            // Casting to int truncates toward zero. For example, src 1000 with rates 15 and 10
            // gives 25; a cap of 20 then gives 1000 × 0.2 = 200.
            int increase = (int)((float)(src) * skill);
            dst = increase;
        }
        return dst;
    }

    /// <summary>
    /// 尾玉スキル　通常攻撃ダメージ増幅(撃ち込み可能)
    /// </summary>
    public int GetIncreaseNormalDamage(int src)
    {
        int dst = 0;
        // The bonus applies only while DeckManager reports that a shot can be fired. Otherwise the
        // result is 0.
        if (DeckManager.Instance.IsShootableFever() == true)
        {
            List<PassiveSkill> lsDeckPassive = DeckManager.Instance.GetPassiveSkill;
            for (int i = 0; i < lsDeckPassive.Count; i++)
            {
                if (lsDeckPassive[i].skillType != (int)PassiveSkillType.PST_TYPE_07)      // 通常攻撃ダメ増幅(撃ち込み可能時)
                {
                    continue;
                }
                // Each skill's share is truncated separately and no cap is applied. For example,
                // src 999 with param1 values of 10 and 5 gives 99 + 49 = 148.
                float skill = (float)lsDeckPassive[i].param1 / 100.0f;
                int increase = (int)((float)(src) * skill);
                dst += increase;
            }
        }
        return dst;
    }

    /// <summary>
    /// 尾玉スキル　属性軽減計算セット
    /// </summary>
    public void SetDefPassiveSkill()
    {
        // There is one slot per attribute number. A slot that no skill touches keeps
        // INVALID_ATTRIBUTE and is not sent to DeckManager.
        DeckManager.AttrGuard[] attrGuard = new DeckManager.AttrGuard[]{
            new DeckManager.AttrGuard(Attribute.INVALID_ATTRIBUTE, 0),
            new DeckManager.AttrGuard(Attribute.INVALID_ATTRIBUTE, 0),
            new DeckManager.AttrGuard(Attribute.INVALID_ATTRIBUTE, 0)
        };

        List<PassiveSkill> lsDeckPassive = DeckManager.Instance.GetPassiveSkill;
        for (int i = 0; i < lsDeckPassive.Count; i++)
        {
            if (lsDeckPassive[i].skillType != (int)PassiveSkillType.PST_TYPE_11)                    // 属性軽減
            {
                continue;
            }
            // param1 is both the slot index and the attribute value, so it must be 0, 1 or 2; any
            // other value throws IndexOutOfRangeException.
            int attrNo = lsDeckPassive[i].param1;
            attrGuard[attrNo].attribute = (Attribute)attrNo;
            // Reductions for the same attribute stack. For example, two skills with param1 1 and
            // param2 values of 10 and 15 give slot 1 a value of 25.
            attrGuard[attrNo].value += lsDeckPassive[i].param2;
        }

        int limitAttrReduction = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_ATTRIBUTE_REDUCTION);
        for (int i = 0; i < attrGuard.Length; i++)
        {
            int skillParam = attrGuard[i].value;
            // Continuing the example, a cap of 20 sends attribute 1 with a value of 20.
            attrGuard[i].value = Mathf.Min(skillParam, limitAttrReduction);      //上限補正
            if (attrGuard[i].attribute != Attribute.INVALID_ATTRIBUTE)
            {
                DeckManager.Instance.SetAttrGuardPassive(attrGuard[i].attribute, attrGuard[i].value);
            }
        }
    }
    #endregion

    #region CheckTimingPassiveSkill
    /// <summary>
    /// Rows using this function are never executed by timing, whatever moment is raised.
    /// </summary>
    private bool CheckTimingNone(PSTiming timing) { return false; }
    private bool CheckTimingInit(PSTiming timing) { return timing == PSTiming.START; }
    private bool CheckTimingOnSkill(PSTiming timing) { return timing == PSTiming.BTL_ON_SKILL; }
    private bool CheckTimingOnDamage(PSTiming timing) { return timing == PSTiming.BTL_ON_DMG; }
    private bool CheckTimingOnStatus(PSTiming timing) { return timing == PSTiming.BTL_ON_STATUS; }
    private bool CheckTimingOnMusuhi(PSTiming timing) { return timing == PSTiming.BTL_ON_MUSUHI; }
    private bool CheckTimingOnBreakParts(PSTiming timing) { return timing == PSTiming.BTL_ON_BREAK_PARTS; }
    private bool CheckTimingOnMusuhiExcellent(PSTiming timing) { return timing == PSTiming.BTL_ON_MUSUHI_EXCELLENT; }
    #endregion

    #region ComparePassiveSkillXXX
    private PassiveSkill ComparePassiveSkillNone(PassiveSkill lhs, PassiveSkill rhs) { return null; }
    /// <summary>
    /// On a tie the strict comparison returns rhs, the skill being added, so the later skill's
    /// values win.
    /// </summary>
    private PassiveSkill CompareParam1GreaterThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param1 > rhs.param1) ? lhs : rhs; }
    private PassiveSkill CompareParam1LessThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param1 < rhs.param1) ? lhs : rhs; }
    private PassiveSkill CompareParam2GreaterThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param2 > rhs.param2) ? lhs : rhs; }
    private PassiveSkill CompareParam2LessThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param2 < rhs.param2) ? lhs : rhs; }
    /// <summary>
    /// Skills whose param1 differs are not merged; otherwise the larger param2 wins.
    /// </summary>
    private PassiveSkill CompareSameParam1Param2GreaterThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param1 != rhs.param1) ? null : CompareParam2GreaterThan(lhs, rhs); }
    private PassiveSkill CompareParam3GreaterThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param3 > rhs.param3) ? lhs : rhs; }
    private PassiveSkill CompareParam3LessThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param3 < rhs.param3) ? lhs : rhs; }
    private PassiveSkill CompareParam4GreaterThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param4 > rhs.param4) ? lhs : rhs; }
    private PassiveSkill CompareParam4LessThan(PassiveSkill lhs, PassiveSkill rhs) { return (lhs.param4 < rhs.param4) ? lhs : rhs; }
    #endregion

    #region ExecPassiveSkillXXX
    private void ExecPassiveSkillNone(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id) { }
    /// <summary>
    /// 尾玉スキル：自分限定で攻撃力上昇
    /// </summary>
    /// <param name="plyr">Plyr.</param>
    /// <param name="param1">Param1.</param>
    /// <param name="param2">Param2.</param>
    /// <param name="param3">Param3.</param>
    /// <param name="param4">Param4.</param>
    /// <param name="deckMembers">Deck members.</param>
    /// <param name="id">Identifier.</param>
    private void ExecAttackUp(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            plyr.SetPassiveAttack(param1);
        }
    }
    /// <summary>
    /// 尾玉スキル：自分限定で耐久力上昇
    /// </summary>
    private void ExecHitPointUp(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            plyr.SetPassiveHitPoint(param1);
        }
    }
    /// <summary>
    /// 尾玉スキル：回復力上昇
    /// </summary>
    private void ExecHealPointUp(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            // param2 is the amount; any nonzero param1 is passed as true for the flag.
            plyr.SetPassiveHeal(param2, !(param1 == 0));
        }
    }
    /// <summary>
    /// 尾玉スキル：尾玉使用時の撃ち込みポイント増加
    /// </summary>
    private void ExecIncreaseMusuhiGaugeOnTamafuri(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            plyr.SetAddMusuhiPtOnTamafuri(param1);
        }
    }
    /// <summary>
    /// 尾玉スキル：戦闘開始時●％の確率で初期MPが0になる（マイナス効果）
    /// </summary>
    private void ExecDecreaseTamafuriPoint(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            plyr.SetSkillPointMinus(param1);
        }
    }
    /// <summary>
    /// 尾玉スキル：撃ち込み可能時上昇（判定はGetIncreaseNormalDamage）
    /// </summary>
    private void ExecAtkUpOnShootableMusuhi(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
    }
    /// <summary>
    /// 尾玉スキル：尾玉ポイント変化 ボーナスポイント増加
    /// </summary>
    private void ExecTamafuriBonus(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            // The bonus accumulates onto whatever the unit already has, so several such skills add
            // up. For example, a current bonus of 10 plus param1 15 against a cap of 20 gives 20.
            // IsBonusTamafuriPoint later rolls against this value.
            int currentBonus = plyr.bonusTamafuriParam;
            int limitTamafuriBonus = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_TAMAHURI_FREE);
            int result = Mathf.Min((param1 + currentBonus), limitTamafuriBonus);
            plyr.SetBonusTamafuriParam(result);
        }
    }
    /// <summary>
    /// 尾玉スキル：撃ち込みゲージ増加量上昇
    /// </summary>
    private void ExecIncreateMusuhiAddPoint(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            plyr.SetAddFeverPointPassive(param1);
        }
    }
    /// <summary>
    /// 尾玉スキル：パーツ破壊時に尾玉ゲージ上昇
    /// </summary>
    private void ExecIncreateTamafuriGaugeOnBreakParts(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // Requires Init. This row fires only at BTL_ON_BREAK_PARTS, so it acts during battle
        // rather than in the START pass.
        if (btlCtrl != null)
        {
            btlCtrl.AddSpecialSkillPoint(param1);
            btlCtrl.UpdateTamafuriGauge();
        }
    }
    /// <summary>
    /// 尾玉スキル：特定属性への攻撃力上昇
    /// </summary>
    private void ExecIncreateAttrAttack(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // plyr is ignored here. Every valid member whose attribute number equals param1, including
        // the owner, gets param2 attack. Every array element must be non-null.
        for (int i = 0; i < deckMembers.Length; i++)
        {
            UnitPlayer m = deckMembers[i];
            if (m.IsValidID() && (param1 == (int)m.attribute))
            {
                m.SetPassiveAttack(param2);
            }
        }
    }
    /// <summary>
    /// 尾玉スキル：撃ち込み限定の攻撃力上昇○％［対象除外のみ］
    /// </summary>
    private void ExecMusuhiEnforce(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // 判定はGetIncreaseMusuhiDamage
    }
    /// <summary>
    /// 尾玉スキル：炎上状態を無効化
    /// </summary>
    private void ExecInvalidateBurn(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        //判定はIsInvalidateBadStatus
    }
    /// <summary>
    /// 尾玉スキル：毒状態を無効化
    /// </summary>
    private void ExecInvalidatePoison(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        //判定はIsInvalidateBadStatus
    }
    /// <summary>
    /// 尾玉スキル：破鎧状態を無効化
    /// </summary>
    private void ExecInvalidateBreakArmor(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        //判定はIsInvalidateBadStatus
    }
    /// <summary>
    /// 尾玉スキル：眠り状態を無効化
    /// </summary>
    private void ExecInvalidateSleep(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        //判定はIsInvalidateBadStatus
    }
    /// <summary>
    /// 尾玉スキル：凍結状態を無効化
    /// </summary>
    private void ExecInvalidateFreeze(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        //判定はIsInvalidateBadStatus
    }
    /// <summary>
    /// 尾玉スキル：封印状態を無効化
    /// </summary>
    private void ExecInvalidateSealSkill(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        //判定はIsInvalidateBadStatus
    }
    /// <summary>
    /// 尾玉スキル：攻撃ダメージ無効化
    /// </summary>
    private void ExecInvalidateDamage(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // 判定はIsInvalidateDamage
    }
    /// <summary>
    /// 尾玉スキル：復活ターン延長
    /// </summary>
    private void ExecExtendReviveTurn(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // The value accumulates on the DeckManager singleton, so each executed skill adds param3
        // until the cap is reached. For example, 2 already set plus param3 3 against a cap of 4
        // gives 4.
        int turn = DeckManager.Instance.ExtendReviveTurn;
        int limitExtendReviveTurn = DataManager.Instance.adjust_param.GetValue(E_PARAM.SKILL_HUKKATU_ENTYO);
        DeckManager.Instance.ExtendReviveTurn = Mathf.Min(turn + param3, limitExtendReviveTurn);   //すでに値をセットしていた場合の補正
    }
    /// <summary>
    /// 尾玉スキル：他味方の弱点属性と距離絶大が顕現時時、尾玉ゲージが上昇
    /// </summary>
    private void ExecIncreateTamafuriOnExcellent(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (btlCtrl != null)
        {
            // Fires on BTL_ON_MUSUHI_EXCELLENT. The amount comes from param3, because param1,
            // param2 and param5 to param8 hold the IDs used by CheckPassiveSkillBounds.
            btlCtrl.AddSpecialSkillPoint(param3);
            btlCtrl.UpdateTamafuriGauge();
        }
    }
    /// <summary>
    /// 尾玉スキル：条件を満たしたメンバーの攻撃力上昇
    /// </summary>
    private void ExecAttackUpBounds(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            // The activation check already required another member with a listed character ID, so
            // the bonus goes only to the owner.
            plyr.SetPassiveAttack(param3);
        }
    }
    /// <summary>
    /// 尾玉スキル：条件を満たしたメンバーの体力上昇
    /// </summary>
    private void ExecHitPointkUpBounds(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (plyr != null)
        {
            plyr.SetPassiveHitPoint(param3);
        }
    }
    /// <summary>
    /// 尾玉スキル：条件を満たしたメンバーの戦闘開始時尾玉ポイント増加
    /// </summary>
    private void ExecIncInitTamafuriPtBounds(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (btlCtrl != null)
        {
            // With btlCtrl null, as in GetActuatePassiveSkillUnits after InitFunc alone, no points
            // are added.
            btlCtrl.AddSpecialSkillPoint(param3);
        }
    }
    /// <summary>
    /// 尾玉スキル：同じ時代が○体の場合攻撃力を上昇
    /// </summary>
    private void ExecAttackUpEra(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // The bonus scales with the number of matching members. For example, three valid members
        // in division param1 with param2 5 give the owner 15 attack. When none match, the owner
        // receives 0.
        int addAtk = 0;
        for (int i = 0; i < deckMembers.Length; i++)
        {
            UnitPlayer m = deckMembers[i];
            if (m.IsValidID() && (param1 == (int)m.division))
            {
                addAtk += param2;
            }
        }
        plyr.SetPassiveAttack(addAtk);
    }
    /// <summary>
    /// 尾玉スキル：同じ時代が○体の場合体力が上昇
    /// </summary>
    /// <param name="plyr">Plyr.</param>
    /// <param name="param1">Param1.</param>
    /// <param name="param2">Param2.</param>
    /// <param name="param3">Param3.</param>
    /// <param name="param4">Param4.</param>
    /// <param name="deckMembers">Deck members.</param>
    /// <param name="id">Identifier.</param>
    private void ExecHitPointUpEra(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // Works the same way as ExecAttackUpEra but for hit points: param2 for each valid member
        // in division param1, all given to the owner.
        int addHit = 0;
        for (int i = 0; i < deckMembers.Length; i++)
        {
            UnitPlayer m = deckMembers[i];
            if (m.IsValidID() && (param1 == (int)m.division))
            {
                addHit += param2;
            }
        }
        plyr.SetPassiveHitPoint(addHit);
    }
    /// <summary>
    /// 尾玉スキル：同じ時代(製作者と同じ時代の尾玉が条件を満たしている場合)の攻撃力上昇
    /// </summary>
    private void ExecAttackUpSameEra(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        // Unlike ExecAttackUpEra, each matching member receives param2 directly instead of the
        // owner collecting a sum.
        for (int i = 0; i < deckMembers.Length; i++)
        {
            UnitPlayer m = deckMembers[i];
            if (m.IsValidID() && (param1 == (int)m.division))
            {
                m.SetPassiveAttack(param2);
            }
        }
    }
    /// <summary>
    /// 尾玉スキル：同じ時代(製作者と同じ時代の尾玉が条件を満たしている場合)の体力上昇
    /// </summary>
    private void ExecHitPointUpSameEra(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        for (int i = 0; i < deckMembers.Length; i++)
        {
            UnitPlayer m = deckMembers[i];
            if (m.IsValidID() && (param1 == (int)m.division))
            {
                m.SetPassiveHitPoint(param2);
            }
        }
    }
    /// <summary>
    /// 尾玉スキル：同じ時代(製作者と同じ時代の尾玉が条件を満たしている場合)の戦闘開始時尾玉ポイント増加
    /// </summary>
    private void ExecIncInitTamafuriPtSameEra(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (btlCtrl != null)
        {
            // Reads param2, because this row's check, CheckPassiveSkillEra, uses param1 as the
            // division and the merge rule keeps the larger param2.
            btlCtrl.AddSpecialSkillPoint(param2);
        }
    }
    /// <summary>
    /// 尾玉スキル：撃ち込みフィーバーの高速化
    /// </summary>
    private void ExecFastMusuhi(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (btlCtrl != null)
        {
            // The rows for this effect and ExecAddMaxTamafuriPoint merge with
            // CompareParam1GreaterThan, so only the larger param1 among non-repeatable duplicates
            // reaches the controller.
            btlCtrl.SetFastMusuhi(param1);
        }
    }
    /// <summary>
    /// 尾玉スキル：尾玉ポイントの最大値増加
    /// </summary>
    private void ExecAddMaxTamafuriPoint(UnitPlayer plyr, int param1, int param2, int param3, int param4, UnitPlayer[] deckMembers, int id)
    {
        if (btlCtrl != null)
        {
            btlCtrl.AddSpecialSkillMaxPoint(param1);
        }
    }
    #endregion

    #region CheckPassiveSkillXXX
    private bool CheckPassiveSkillTrue(UnitPlayer plyr, UnitPlayer[] deckMember, int param1, int param2, int param3, int param4,
        int param5, int param6, int param7, int param8)
    {
        return true;
    }
    private bool CheckPassiveSkillFalse(UnitPlayer plyr, UnitPlayer[] deckMember, int param1, int param2, int param3, int param4,
        int param5, int param6, int param7, int param8)
    {
        return false;
    }
    /// <summary>
    /// Succeeds when at least one other valid member's character ID, looked up by identify, equals
    /// any of param1, param2 or param5 to param8. param3 and param4 are not compared, because the
    /// matching effects use param3 as the amount.
    /// </summary>
    private bool CheckPassiveSkillBounds(UnitPlayer plyr, UnitPlayer[] deckMember, int param1, int param2, int param3, int param4,
        int param5, int param6, int param7, int param8)
    {
        bool checkFlag1 = false;
        bool checkFlag2 = false;
        bool checkFlag3 = false;
        bool checkFlag4 = false;
        bool checkFlag5 = false;
        bool checkFlag6 = false;
        FArrayMitamaData arrMitama = DataManager.GetArrayMitama();
        for (int i = 0; i < deckMember.Length; i++)
        {
            UnitPlayer m = deckMember[i];

            if (m.IsValidID())
            {
                // This is a reference comparison, so the owner's own character never satisfies its
                // condition, even if its ID is listed.
                if (plyr == m)
                {
                    continue;   //自分自身は対象外
                }

                // Each flag is set at most once; once it is set, the lookup for that parameter is
                // skipped for later members.
                if (!checkFlag1 && (param1 == arrMitama.GetCharaID(m.identify)))
                {
                    checkFlag1 = true;
                }
                if (!checkFlag2 && (param2 == arrMitama.GetCharaID(m.identify)))
                {
                    checkFlag2 = true;
                }
                if (!checkFlag3 && (param5 == arrMitama.GetCharaID(m.identify)))
                {
                    checkFlag3 = true;
                }
                if (!checkFlag4 && (param6 == arrMitama.GetCharaID(m.identify)))
                {
                    checkFlag4 = true;
                }
                if (!checkFlag5 && (param7 == arrMitama.GetCharaID(m.identify)))
                {
                    checkFlag5 = true;
                }
                if (!checkFlag6 && (param8 == arrMitama.GetCharaID(m.identify)))
                {
                    checkFlag6 = true;
                }
            }
        }
        return checkFlag1 || checkFlag2 || checkFlag3 || checkFlag4 || checkFlag5 || checkFlag6;
    }
    /// <summary>
    /// 尾玉スキル：時代チェック
    /// </summary>
    private bool CheckPassiveSkillEra(UnitPlayer plyr, UnitPlayer[] deckMember, int param1, int param2, int param3, int param4,
        int param5, int param6, int param7, int param8)
    {
        // Starts as true, so a deck with no valid members passes. Otherwise every valid member,
        // the owner included, must be in division param1, and the first mismatch ends the loop.
        bool checkFlag1 = true;
        for (int i = 0; i < deckMember.Length; i++)
        {
            UnitPlayer m = deckMember[i];

            if (m.IsValidID() && (int)m.division != param1)
            {
                checkFlag1 = false;
                break;
            }
        }
        return checkFlag1;
    }
    #endregion
}
