/*
 * Runs enemy special skills in battle: it keeps one skill-point pool shared by all enemies,
 * decides for each enemy whether one of its three skill slots may fire, runs that skill and shows
 * its name banner and effects. Init must run first, because it loads the skill table, builds the
 * check/exec delegate table indexed by effect type and creates the banner UI. InitBattleSkill or
 * InitBattleSkillFromSuspendData then binds the enemy array and resets or restores the point pool
 * and the first-skill flag. A caller gets a slot index from IsEnableEnemySkill and hands it to
 * ExecEnemySkill, which dispatches through the delegate table and deducts the skill's cost. Each
 * Exec handler works out damage or status from the skill's effect parameters and starts the
 * dispEffectImpl coroutine, which plays the effects, applies damage and delayed statuses, and
 * clears isPlayingEffect when it ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemySkillManager : MonoBehaviour {
    /// <summary>
    /// Same value as the "no skill" result that IsEnableEnemySkill and CheckEnemyPersonalSkillImpl
    /// return.
    /// </summary>
    public const int INVALID_ENEMY_SKILL_INDEX = -1;
    /// <summary>
    /// ChangeSpriteWidth gives each character of banner text this many pixels of width.
    /// </summary>
    private const int SkillNameFontSize = 24;
    /// <summary>
    /// Fixed width that ChangeSpriteWidth adds before the per-character width, so a 5-character
    /// name gives 76 + 5 * 24 = 196.
    /// </summary>
    private const int SkillNameLeftWidth = 76;

    // スキル ID の 最大値
    public const int MAX_SKILL_ID = 3;
    /// <summary>
    /// Each skill has two effect slots: index 0 is the attack effect and index 1 is the
    /// damage/defence effect. This constant sizes enemySkillStartID and the arrays in GetEffectID.
    /// </summary>
    private const int MaxDispEffectType = 2;
    
    /// <summary>
    /// Precondition for one effect type. Returning false makes IsEnableEnemySkill reject the slot.
    /// </summary>
    private delegate bool IsActuateEnemySkillFunc(UnitEnemy enemy);
    /// <summary>
    /// Action for one effect type. It receives the slot index, not the skill ID, and looks the ID
    /// up on the enemy itself.
    /// </summary>
    private delegate void ExecEnemySkillFunc(UnitEnemy enemy, int skillIndex);

    /// <summary>
    /// Pairs the check and exec delegates for one effect type, so a single array lookup by effect
    /// type yields both.
    /// </summary>
    private class EnemySkillFunc {
        public IsActuateEnemySkillFunc checkFunc;
        public ExecEnemySkillFunc execFunc;

        public EnemySkillFunc(IsActuateEnemySkillFunc cFunc, 
                              ExecEnemySkillFunc eFunc) {
            checkFunc = cFunc;
            execFunc = eFunc;
        }
    }
    
    /// <summary>
    /// One effect to show. The position is in UI layout coordinates. isEffect2D picks between a UI
    /// effect drawn in place and a 3D effect that RequestEnemyAtkEffect flies to the screen centre.
    /// </summary>
    private class DispEffect {
        public EffectID  dispEffectID;
        public Vector3 dispPosition;
        public bool isEffect2D;

        public DispEffect(EffectID id, Vector3 pos, bool is2d) {
            dispEffectID = id;
            dispPosition = pos;
            isEffect2D   = is2d;
        }
    }

    /// <summary>
    /// Callback that dispEffectImpl runs at a chosen point in the effect sequence, with up to three
    /// integer arguments. It runs only when effFunc is set and timing is one of the two real
    /// values.
    /// </summary>
    public class SkillUIEffect {
        public delegate void UIEffectFunction(int _param1, int _param2, int _param3);
        /// <summary>
        /// AFT_ATK_EFF fires right after the attack effect. AFT_DEF_EFF fires once the defence
        /// effect has been requested, inside the generic or type-specific defence branch.
        /// </summary>
        public enum TIMING {
            AFT_ATK_EFF = 0,	// 攻撃用エフェクト再生後
            AFT_DEF_EFF,		// 防御用エフェクト再生後
            INVALID = -1,
        }

        public UIEffectFunction effFunc;
        public int              param1;
        public int              param2;
        public int              param3;
        /// <summary>
        /// Defaults to INVALID, so a freshly constructed instance never fires until a caller sets a
        /// timing.
        /// </summary>
        public TIMING           timing; 
        
        public SkillUIEffect() {
            effFunc = null;
            param1  = 0;
            param2  = 0;
            param3  = 0;
            timing  = TIMING.INVALID;
        }
    }
    
// ------------------------- field -------------------------

    private UnitEnemy[]                unitEnemys;
    /// <summary>
    /// Read by the Exec handlers and dispEffectImpl to pick target units, shuffle the quiz and run
    /// obstruction. It is set only in Init.
    /// </summary>
    private BattleController           btlCtrl;
    /// <summary>
    /// Skill table that supplies names, point costs, effect types, effect IDs and the numbered
    /// effect parameters for each skill ID.
    /// </summary>
    private FArrayOniSkillData         skillData;

    /// <summary>
    /// Indexed directly by the effect type from the skill table, so the order of entries built in
    /// Init must match those type numbers.
    /// </summary>
    private EnemySkillFunc[]           enemySkillFunc;

    // 敵名エフェクト
    private UILabel                    skillNameLabel;
    /// <summary>
    /// Background bar behind the skill name. ChangeSpriteWidth resizes it to fit each new text.
    /// </summary>
    private UISprite                   skillNameSprite;
    /// <summary>
    /// Parent object of the bar and label. Showing or hiding it shows or hides the whole banner.
    /// </summary>
    private GameObject                 skillAnnounceObj;
    
    /// <summary>
    /// Becomes true the first time slot 0 is chosen. From then on IsEnableEnemySkill considers only
    /// slots 1 and 2.
    /// </summary>
    private bool                       isUsedFirstSkill;
    /// <summary>
    /// One pool shared by every enemy. AddEnemySkillPoint raises it by one, and ExecEnemySkill
    /// lowers it by the skill cost but never below zero.
    /// </summary>
    private int                        enemySkillPoint;
    /// <summary>
    /// Sum of maxHitPoint over the bound enemies at init time. It is the denominator of the group
    /// HP ratio in IsEnableEnemySkill.
    /// </summary>
    private int                        enemySumHitPoint;

    /// <summary>
    /// Base IDs for the two effect slots. GetEffectID adds the table's per-slot value as an offset,
    /// so a value of 3 in slot 1 gives EFF_ENEMY_SKILL_DMG_ST + 3.
    /// </summary>
    private EffectID[] enemySkillStartID = new EffectID[MaxDispEffectType] {
        EffectID.EFF_ENEMY_SKILL_ST,
        EffectID.EFF_ENEMY_SKILL_DMG_ST,
    };
    
    /// <summary>
    /// True while a dispEffectImpl coroutine runs. Callers read it through IsPlayingEffect to wait
    /// for a skill's presentation to finish.
    /// </summary>
    private bool isPlayingEffect;
    /// <summary>
    /// Set when a banner starts and cleared by FinishAlphaAnime, so only one banner plays at a
    /// time.
    /// </summary>
    private bool isDispEnemySkillName;
    /// <summary>
    /// Handshake between dispEffectImpl, which sets it and polls it, and RequestEnemyAtkEffect,
    /// which clears it when the 3D flight ends.
    /// </summary>
    private bool isPlaying3dEffect;
// ------------------------- method -------------------------

    private void OnDstroy() {
        // Drops the references to the enemies, the controller and the delegate table.
        unitEnemys    = null;
        btlCtrl       = null;
        
        // The table exists only after Init, so it is checked before each pair's delegates are
        // cleared.
        if (enemySkillFunc != null) {
            for(int i = 0; i < enemySkillFunc.Length; i++) {
                enemySkillFunc[i].checkFunc = null;
                enemySkillFunc[i].execFunc = null;
                enemySkillFunc[i] = null;
            }
        }
        enemySkillFunc = null;
    }
    
    /// <summary>
    /// Accepts only slots 0, 1 and 2. Any other index, including -1, turns the later lookups into
    /// no-ops.
    /// </summary>
    public static bool IsValidSkillIndex(int index) {
        return (0 <= index) && (index < MAX_SKILL_ID);
    }
    
    /// <summary>
    /// Accepts effect types from 0 to 31 inclusive.
    /// </summary>
    private bool IsValidSkillType(int id) {
        
        bool isValid = false;
        if ((0 <= id) && (id < 32)) {
            isValid = true;
        }
        return isValid;
    }

    private void ErrorCheck(UnitEnemy[] enemys) {
    }
    
    public bool IsUsedFirstSkill {
        get { return isUsedFirstSkill; }
    }
    
    /// <summary>
    /// Read-only view of the shared pool, e.g. for saving into suspend data alongside
    /// IsUsedFirstSkill.
    /// </summary>
    public int EnemySkillPoint {
        get { return enemySkillPoint; }
    }

    public bool IsPlayingEffect {
        get { return isPlayingEffect; }
    }
    
    /// <summary>
    /// 敵スキル初期化
    /// </summary>
    /// <param name="enemys">Enemys.</param>
    public void InitBattleSkill(UnitEnemy[] enemys, OniType oniType)
    {
        // Binds the array that later HP sums and the "all enemies" skills iterate over.
        unitEnemys = enemys;

        // 鬼種別ごとにスキルを使える敵の数を決める / 2012/03/28
        int skillCount = 0;
        // The oni type decides how many enemies, counted from the start of the array, may use
        // skills. The small and mitama types allow 10. Each large type uses its own enum value
        // minus 3. Any other type falls to the default and keeps 0, so no enemy gets skills.
        switch (oniType) {
            case OniType.OT_SMALL_SKILL:
            case OniType.OT_MITAMA_SKILL: skillCount = 10; break;
            case OniType.OT_LARGE_SKILL_1: skillCount = (int)OniType.OT_LARGE_SKILL_1 - 3; break;
            case OniType.OT_LARGE_SKILL_2: skillCount = (int)OniType.OT_LARGE_SKILL_2 - 3; break;
            case OniType.OT_LARGE_SKILL_3: skillCount = (int)OniType.OT_LARGE_SKILL_3 - 3; break;
            case OniType.OT_LARGE_SKILL_4: skillCount = (int)OniType.OT_LARGE_SKILL_4 - 3; break;
            case OniType.OT_LARGE_SKILL_5: skillCount = (int)OniType.OT_LARGE_SKILL_5 - 3; break;
            case OniType.OT_LARGE_SKILL_6: skillCount = (int)OniType.OT_LARGE_SKILL_6 - 3; break;
            default: break;
        }
        
        for (int i = 0; i < unitEnemys.Length; ++i) {
            // Enemies at index 0 through skillCount-1 are enabled and the rest are disabled. With
            // skillCount 10 and four enemies, all four are enabled.
            unitEnemys[i].isEnableSkill = i < skillCount;
        }

        ErrorCheck(enemys);
        // Fresh battles start with an empty point pool.
        enemySkillPoint = 0;            // 敵ポイント初期化

        // 鬼種別ごとに初期化 / 2012/03/27
        isUsedFirstSkill = false;
        
        enemySumHitPoint = 0;
        // Totalled once here, so the denominator stays fixed even as enemies take damage later.
        foreach (UnitEnemy enemy in enemys) { enemySumHitPoint += enemy.maxHitPoint; }
    }

    /// <summary>
    /// 敵スキル初期化（レジューム用）
    /// </summary>
    /// <param name="enemys">Enemys.</param>
    public void InitBattleSkillFromSuspendData(UnitEnemy[] enemys, BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData) {
        // Resume path. Unlike InitBattleSkill it does not assign isEnableSkill on the enemies, so
        // their existing values are kept.
        unitEnemys = enemys;

        // Point pool and first-skill flag come from the saved deck data when it is present. A null
        // container or null deck data falls back to the fresh-battle values below.
        if ((suspendData != null) && (suspendData.eneDeckData != null)) {
            enemySkillPoint = suspendData.eneDeckData.enemySkillPoint;
            isUsedFirstSkill = suspendData.eneDeckData.isUseFirstSkill;
        }
        // 互換性が保たれてない時にnullが入ってきてしまうことがあるので、
        // 入らなかった人用の対策
        else {
            enemySkillPoint = 0;
            isUsedFirstSkill = false;
        }
        
        enemySumHitPoint = 0;
        // Recomputed from the current enemies rather than restored, exactly as in InitBattleSkill.
        foreach (UnitEnemy enemy in enemys) { enemySumHitPoint += enemy.maxHitPoint; }
    }
    
    /// <summary>
    /// 敵スキルポイント追加
    /// </summary>
    public void AddEnemySkillPoint()
    {
        // No upper bound is applied. Spending happens only in ExecEnemySkill.
        ++enemySkillPoint;
    }
    
    /// <summary>
    /// 敵スキル発生を通知する
    /// </summary>
    /// <param name="skillID">スキルID</param>
    public void AnnounceEnemySkill(int skillID)
    {
        // Ignored while a banner is still showing, and for skill IDs of zero or below. The flag is
        // set before the coroutine starts, so a second call in the same frame is dropped.
        if (!isDispEnemySkillName && skillID > 0) {
            isDispEnemySkillName = true;
            string dispText = skillData.GetName(skillID);
            StartCoroutine(AnnounceImpl(dispText));
        }
    }
    
    public void AnnounceEnemyFirstAttack()
    {
        // Same single-banner guard as AnnounceEnemySkill, but the text comes from the system
        // message table and there is no skill ID check.
        if (!isDispEnemySkillName) {
            isDispEnemySkillName = true;
            string dispText = SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_SURPRISE_ATTACK);
            StartCoroutine(AnnounceImpl(dispText));
        }
    }

    public bool IsDispEnemySkillName { get { return isDispEnemySkillName; } }
    
    /// <summary>
    /// Sizes the bar to the text, shows the banner at full opacity for one second, then asks the UI
    /// animator for a 0.3 s fade to alpha 0. The fade's completion callback hides the banner and
    /// allows the next one.
    /// </summary>
    private IEnumerator AnnounceImpl(string text)
    {
        // Runs before the text is set because the width depends only on the string length.
        ChangeSpriteWidth(text);
        
        skillNameLabel.text = text;

        Debug.Log(text);

        UIWidget wid = skillAnnounceObj.GetComponent<UIWidget>();

        // Alpha is reset to 1 because the previous banner's fade left it at 0.
        wid.alpha = 1;
        skillAnnounceObj.SetActive(true);
        yield return new WaitForSeconds(1.0f);

         // The callback is given by method name, so FinishAlphaAnime must keep that exact name for
         // the banner to be hidden and the guard flag cleared.
         UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.3f, 0.0f, this, "FinishAlphaAnime");
         UIAnimeManager.Instance.RequestAnime(skillAnnounceObj, paramF);
    }

    private void ChangeSpriteWidth(string str)
    {
        // Width grows linearly with character count. For example, 8 characters give 76 + 8 * 24 =
        // 268.
        int strCnt = str.Length;
        int width = SkillNameLeftWidth + strCnt * SkillNameFontSize;
        skillNameSprite.width = width;

        // バー幅をスクリーンにフィットさせる
        Rect baseRect = new Rect(0.0f, 0.0f, width, 0);
        // UIManager maps the layout-space width to a screen-fitted rectangle. The ratio of the two
        // widths becomes the bar's x scale, while y and z scale are kept.
        Rect newRect = UIManager.GetScreenSizeRect(baseRect);
        Vector3 vec = skillNameSprite.transform.localScale;
        float scalex = newRect.width / width;

        skillNameSprite.transform.localScale = new Vector3(scalex, vec.y, vec.z);
    }

    private void FinishAlphaAnime()
    {
        // Clearing the flag here, only after the fade ends, keeps a new announcement from cutting
        // into the fading banner.
        isDispEnemySkillName = false;
        skillAnnounceObj.SetActive(false);
    }

    public void Init(BattleController ctrl, BattleUIManager ui) {
        // Must run before any other skill method, because the skill table, the delegate table and
        // the banner objects are created only here.
        btlCtrl = ctrl;
        skillData = DataManager.GetArrayOniSkill();

        // Position in this array is the effect type number read from the skill table. Inserting or
        // reordering entries changes which behaviour every existing skill gets.
        enemySkillFunc = new EnemySkillFunc[] {
            // 0.なし
            new EnemySkillFunc(CheckNone,  ExecNone),
            // 1.攻撃力上昇（全種類のダメージ）、（自分だけかかる）
            new EnemySkillFunc(CheckRiseAttack,  ExecRiseAttack),
            // 2.攻撃力上昇（全種類のダメージ）、（他の敵にもかかる）
            new EnemySkillFunc(CheckRiseAttackAll, ExecRiseAttackAll),
            // 3.防御力上昇（自分だけかかる）
            new EnemySkillFunc(CheckDefensive, ExecDefensive),
            // 4.防御力低下（全種類, 状態異常バトル終了まで）
            new EnemySkillFunc(CheckObstraction, ExecObstraction),
            // 5.気絶（全員）
            new EnemySkillFunc(CheckUnconscious, ExecUnconscious),
            // 6.気絶（先頭のみ）
            new EnemySkillFunc(CheckUnconsciousObstract, ExecUnconsciousObstract),
            // 7.凍結（全員）
            new EnemySkillFunc(CheckFreeze, ExecFreeze),
            // 8.凍結（先頭のみ）
            new EnemySkillFunc(CheckFreezeObstract, ExecFreezeObstract),
            // 9.睡眠（全員）
            new EnemySkillFunc(CheckSleep, ExecSleep),
            // 10.睡眠（先頭のみ）
            new EnemySkillFunc(CheckSleepObstract, ExecSleepObstract),
            // 11.毒
            new EnemySkillFunc(CheckPoison, ExecPoison),
            // 12.毒（先頭のみ）
            new EnemySkillFunc(CheckPoisonObstract, ExecPoisonObstract),
            // 13.炎上
            new EnemySkillFunc(CheckBurned, ExecBurned),
            // 14.炎上（先頭のみ）
            new EnemySkillFunc(CheckBurnedObstract, ExecBurnedObstract),
            // 15.封印
            new EnemySkillFunc(CheckSealSkill, ExecSealSkill),
            // 16.封印（先頭のみ）
            new EnemySkillFunc(CheckSealSkillObstract, ExecSealSkillOstract),
            // 17.防御力ダウン
            new EnemySkillFunc(CheckBrokenArmor, ExecBrokenArmor),
            // 18.防御力ダウン（先頭のみ）
            new EnemySkillFunc(CheckBrokenArmorObstract, ExecBrokenArmorObstract),
            // 19.特殊攻撃
            new EnemySkillFunc(CheckSpecialAttack, ExecSpecialAttack),
            // 20.連続攻撃
            new EnemySkillFunc(CheckContinuousAttack, ExecContinuousAttack),
            // 21.Quizのシャッフル
            new EnemySkillFunc(CheckShuffleQuiz, ExecShuffleQuiz),
            // 22. 指定速度X以下（状態異常ステート、プレイヤー画像のみ表示、ターン制で管理）
            new EnemySkillFunc(CheckBadStatusAtSpecificSpeed, ExecBadStatusAtSpecificSpeed),
        };
        // The banner is built once per Init. Calling Init again would build a second banner
        // object.
        CreateLabel();
    }

    // 敵必殺技の名称表示（ラベル）を作る
    private void CreateLabel()
    {
        // Builds the banner as a 1x1 container on the front layer with a sliced bar sprite and an
        // outlined label as children, then hides it.
        UIManager uiMgr = UIManager.Instance;

        // 戦闘データラベル
        UILayer layer = UILayer.LAYER_FRONT;

        // 一元管理する方式に変更
        UILayoutCollisionBox pos = new UILayoutCollisionBox( layer, 0, 0, 1, 1 ); 

        // A collision-box object is used only as a parent for the banner's sprite and label.
        skillAnnounceObj = uiMgr.CreateCollisionBox(pos, null);
        skillAnnounceObj.name = "EnemySkillLabel";
        skillAnnounceObj.transform.localPosition = Vector3.zero;
        skillAnnounceObj.transform.localScale = Vector3.one;

        // 当たり判定は不要なので、消しておく
        BoxCollider collider = skillAnnounceObj.GetComponent<BoxCollider>();
        // Unity's Destroy removes the component, so the banner container never catches input.
        Destroy(collider);

        // 戦闘データの背景
        int width = 364;
        int height = 68; 
        // Layout positions are centres, so the left edge plus half the size is used. The bar
        // centre works out to 88 + 182 = 270 and 85 + 34 = 119.
        int posx = 88 + width / 2;
        int posy = 85 + height / 2;

        UILayoutSprite cellPos = new UILayoutSprite( 
                                    layer, 
                                    "btl_win_hissatu_e", 
                                    posx ,
                                    posy ,
                                    width,
                                    height,
                                    false );

        // スプライトを作る
        GameObject cell = uiMgr.CreateSprite(cellPos, null, UISprite.Type.Sliced);

        // 親子関係を作る
        UIManager.RelateParentChild(skillAnnounceObj, cell, false);
        // Kept so ChangeSpriteWidth can resize the bar per announcement.
        skillNameSprite = cell.GetComponent<UISprite>();

        // Bar stays slightly transparent while the banner is shown. AnnounceImpl fades only the
        // parent widget.
        skillNameSprite.alpha = 0.8f;

        // ラベルの情報を作る
        int size = SkillNameFontSize;
        int label_width = 504;
        int label_height = SkillNameFontSize;
        // Computed the same way as the bar, so the label centre is 18 + 252 = 270 and 107 + 12 =
        // 119, the same point as the bar centre.
        int labelPosX = 18 + label_width/2;
        int labelPosY = 107 + label_height/2;

        // The initial text is only a placeholder. AnnounceImpl sets the real text before the
        // banner is shown.
        UILayoutLabel label = new UILayoutLabel(layer, "a", size, labelPosX, labelPosY, UILabelEffect.OUTLINE, 
            UIManager.GetColorFromRGB(43,0,82)
        );

        // ラベルを作る
        GameObject labelObj = uiMgr.CreateLabel(label, null);
        skillNameLabel = labelObj.GetComponent<UILabel>();

        // The colour passed to the layout goes with the outline effect. The text colour itself is
        // then set to the UI manager's default white.
        skillNameLabel.color = UIManager.Instance.defaultWhite;

        // 親子関係を作る
        UIManager.RelateParentChild(skillAnnounceObj, labelObj, false);

        // Kept hidden until AnnounceImpl activates it.
        skillAnnounceObj.SetActive(false);
    }

    /// <summary>
    /// 敵種別固有の必殺技が出ているかチェックする
    /// </summary>
    /// <returns>-1 : 敵の体力or必殺技ポイントの条件に満たない, 0 : OT_SMALL_SKILL_1, 1 : OT_SMALL_SKILL_2</returns>
    /// <param name="checkSkillIndex">検索するインデックス</param>
    /// <param name="enemy">引数1, UnitEnemy</param>
    private int CheckEnemyPersonalSkillImpl(int checkSkillIndex, UnitEnemy enemy)
    {
        // Picks between two consecutive slots by this enemy's own HP. If its HP rate is at or
        // above the configured percentage, checkSkillIndex is tried; otherwise checkSkillIndex + 1
        // is tried. The chosen slot is used only if it holds a skill and the shared pool covers
        // its cost. There is no fallback to the other slot, so -1 is returned when the chosen one
        // fails.
        AdjustParam adjustParam = DataManager.Instance.adjust_param;
        int useSkillIndex = -1;

        // スキル固有条件, 残量HP割合
        float enemyHitRate = enemy.hitPointRate;
        // The parameter is a percentage. For example, 50 becomes 0.5: an enemy at 0.6 tries
        // checkSkillIndex, and one at 0.4 tries the next slot.
        float hitRateMin = adjustParam.GetValue(E_PARAM.BTL_ONI_SPECIAL_PERSONAL_CONDITIONS) / 100f;
        if (enemyHitRate >= hitRateMin) {
            int skillID = enemy.GetSkillID(checkSkillIndex);
            if (skillID > 0) {
                int cost = skillData.GetPointCost(skillID);
                if (enemySkillPoint >= cost) {
                    // Affordability is only checked here. The points are spent later in
                    // ExecEnemySkill.
                    useSkillIndex = checkSkillIndex;
                }
            }
        }
        else {
            // 発動できない or OT_SMALL_SKILL_2
            ++checkSkillIndex;

            int skillID = enemy.GetSkillID(checkSkillIndex);
            if (skillID > 0) {
                int cost = skillData.GetPointCost(skillID);
                if (enemySkillPoint >= cost) {
                    useSkillIndex = checkSkillIndex;
                }
            }
        }

        // Either the slot index that passed or -1.
        return useSkillIndex;
    }

    /// <summary>
    /// 敵必殺技が出るかどうかを調べる
    /// </summary>
    /// <returns>
    /// -1 : 必殺技を発動できない
    /// 0 ～ 2 : 発動
    /// </returns>
    /// <param name='enemy'>
    /// Enemy.
    /// </param>
    public int IsEnableEnemySkill(UnitEnemy enemy)
    {
        // 初期化
        int useSkillIndex = -1;

        // 必殺技が出来るかどうか
        if (enemy.isEnableSkill) {
            // Only enemies enabled in InitBattleSkill can fire. Others go straight to the final
            // check with -1 and return -1.
            AdjustParam adjustParam = DataManager.Instance.adjust_param;
            int checkSkillIndex = 0;
            
            // Before slot 0 has ever fired, slot 0 is tried first with a group-wide HP test.
            if (!isUsedFirstSkill) {
                // 一回も必殺技を使っていないので、
                // OT_SMALL_SKILL_1の使用条件を満たしているかを確認する

                // 総HPを取得する
                int hitPointSum = 0;
                // Adds the current hitPoint of every bound enemy, so defeated enemies count as
                // zero and lower the ratio.
                foreach (UnitEnemy unit in unitEnemys) { hitPointSum += unit.hitPoint; }
                
                // スキルが出るかどうか
                float sumConv = adjustParam.GetValue(E_PARAM.BTL_ONI_SPECIAL_GROSS_CONDITIONS) / 100f;
                // Current HP divided by the total max HP from init. For example, 600 of 1000 gives
                // 0.6, which passes a threshold parameter of 50 (0.5).
                float hitPointRate = (float)hitPointSum / (float)enemySumHitPoint;
                if (hitPointRate >= sumConv) {
                    int skillID = enemy.GetSkillID(checkSkillIndex);
                    if (skillID > 0) {
                        int cost = skillData.GetPointCost(skillID);
                        if (enemySkillPoint >= cost) {
                            // The flag is set here, when slot 0 is chosen, not when it executes. A
                            // caller that checks but never executes still moves every enemy onto
                            // slots 1 and 2 afterwards.
                            isUsedFirstSkill = true;
                            useSkillIndex = checkSkillIndex;
                        }
                    }
                }    
                // 使ってないため、この敵固有の必殺技が出ているかを調べる
                ++checkSkillIndex;

                // When slot 0 is not chosen, slot 1 is passed, so the personal check picks slot 1
                // or slot 2 by this enemy's HP.
                if (useSkillIndex < 0) {
                    // OT_SMALL_SKILL_1が使用できなかったら、この敵固有の必殺技が出ているかを調べる
                    useSkillIndex = CheckEnemyPersonalSkillImpl(checkSkillIndex, enemy);
                }
            }
            else {
                // 使用しているので、この敵固有の必殺技が出ているかを調べる
                checkSkillIndex = 1;

                // After the first skill, only slots 1 and 2 are ever considered.
                useSkillIndex = CheckEnemyPersonalSkillImpl(checkSkillIndex, enemy);
            }
        }

        // Final gate for any chosen slot. The skill must exist, its effect type must pass
        // IsValidSkillType, and that type's check delegate must return true; otherwise the result
        // drops to -1.
        if (IsValidSkillIndex(useSkillIndex)) {
            // 実装したスキルかどうか調べる
            int skillID = enemy.GetSkillID(useSkillIndex);
            if (skillID > 0) {
                int effType = (int)skillData.GetEffectType(skillID);
                if (IsValidSkillType(effType)) {
                    // Most check delegates return true. Only the attack-up types refuse when the
                    // enemy already has ALL_ATK_UP.
                    if (!enemySkillFunc[effType].checkFunc(enemy)) {
                        // 鬼ごとに実装していないので、使用できない
                        useSkillIndex = -1;
                    }
                }
                else {
                    useSkillIndex = -1;
                }
            }
            else {
                useSkillIndex = -1;
            }
        }

        // Either a slot from 0 to 2 that ExecEnemySkill can run, or -1.
        return useSkillIndex;
    }

    /// <summary>
    /// 敵スキルを実行する
    /// </summary>
    /// <param name='enemy'>
    /// Enemy.
    /// </param>
    /// <param name='skillIndex'>
    /// Skill index.
    /// </param>
    public void ExecEnemySkill(UnitEnemy enemy, int skillIndex)
    {
        // Invalid slots, empty slots and out-of-range effect types return silently without
        // spending points.
        if (IsValidSkillIndex(skillIndex)) {
            int skillID = enemy.GetSkillID(skillIndex);
            if (skillID > 0) {
                int effType = (int)skillData.GetEffectType(skillID);
                if (IsValidSkillType(effType)) {
                    int cost = skillData.GetPointCost(skillID);
                    
                    Debug.Log(string.Format("================ 敵必殺技攻撃補正計算開始 =================="));
                    // The exec delegate applies some effects right away and starts coroutines for
                    // the visuals, so the presentation is still running when this method returns.
                    enemySkillFunc[effType].execFunc(enemy, skillIndex);
                    // Cost is deducted after the skill runs and floored at 0. For example, a pool
                    // of 5 and a cost of 3 leave 2.
                    enemySkillPoint = Mathf.Max(0, enemySkillPoint - cost);
                    Debug.Log(string.Format("================ 敵必殺技攻撃補正計算終了 =================="));
                }
            }
        }
    }

    /// <summary>
    /// Maps an attack effect to its sound. COMMON_END is the "no sound" result, which
    /// dispEffectImpl checks before playing. Each pair of related effect IDs shares one sound.
    /// </summary>
    private E_SE GetAttackSeLabel(EffectID effID) {
        E_SE seLabel = E_SE.COMMON_END;
        switch (effID) {
        case EffectID.EFF_ENEMY_ZAN_SET:
        case EffectID.EFF_ENEMY_ZAN_SINSTER:   seLabel = E_SE.BTL_ENM_ZAN;         break;
        case EffectID.EFF_ENEMY_TOTSU_SET:
        case EffectID.EFF_ENEMY_TOTSU_SINSTER: seLabel = E_SE.BTL_ENM_NAIL;        break;
        case EffectID.EFF_ENEMY_SAI_SET:
        case EffectID.EFF_ENEMY_SAI_SINSTER:   seLabel = E_SE.BTL_ENM_CLEAVE;      break;
        case EffectID.EFF_ENEMY_ENFORCE:       seLabel = E_SE.BTL_SP_POWERUP;      break;      
        case EffectID.EFF_ENEMY_DEFENSIVE:     seLabel = E_SE.BTL_SP_POWERUP;      break;
        case EffectID.EFF_ENEMY_ROCK_BALL:     seLabel = E_SE.BTL_ENM_ROCKBALL;    break;
        case EffectID.EFF_ENEMY_STRING_BALL:   seLabel = E_SE.BTL_ENM_SPIDERBALL;  break;
        case EffectID.EFF_ENEMY_FIRE_BALL:     seLabel = E_SE.BTL_ENM_FIREBALL;    break;
        case EffectID.EFF_ENEMY_ICE_BALL:      seLabel = E_SE.BTL_ENM_ICEBALL;     break;
        case EffectID.EFF_ENEMY_SLEEP_BALL:    seLabel = E_SE.BTL_ENM_WATERBALL;   break;
        case EffectID.EFF_ENEMY_POISON_BALL:   seLabel = E_SE.BTL_ENM_POISONBALL;  break;
        case EffectID.EFF_ENEMY_SEAL_SKILL_BALL   : seLabel = E_SE.BTL_ENM_TAMASEALBALL;  break;
        case EffectID.EFF_ENEMY_LIGHTNING_BALL     : seLabel = E_SE.BTL_ENM_THUNDERBALL;   break;
        default: break;
        }
        return seLabel;
    }

    /// <summary>
    /// Maps a damage/defence effect to its sound, again using COMMON_END for none.
    /// EFF_ENEMY_SKILL_DMG_ST is listed explicitly but leaves COMMON_END. EFF_INVALIDATE_DMG, which
    /// dispEffectImpl substitutes when a status fails, gets its own sound.
    /// </summary>
    private E_SE GetDamgedSeLabel(EffectID effID) {
        E_SE seLabel = E_SE.COMMON_END;
        switch (effID) {
        case EffectID.EFF_ENEMY_SKILL_DMG_ST:    break;
        case EffectID.EFF_ENEMY_DMG_SKIL_GENERIC:seLabel = E_SE.BTL_ENM_HIT;        break;
        case EffectID.EFF_ENEMY_DMG_FIRE:        seLabel = E_SE.BTL_ENM_FIREBALL01; break;
        case EffectID.EFF_ENEMY_DMG_SPIDER_NET:  seLabel = E_SE.BTL_ENM_SPIDERBALL01; break;
        case EffectID.EFF_ENEMY_DMG_FORCE_SHUFFLE: seLabel = E_SE.BTL_ENM_SHUFFLEBALL01; break;
        case EffectID.EFF_ENEMY_DMG_FREEZE:      seLabel = E_SE.BTL_ENM_ICEBALL01; break;
        case EffectID.EFF_ENEMY_DMG_SLEEP:       seLabel = E_SE.BTL_ENM_WATERBALL01; break;
        case EffectID.EFF_ENEMY_DMG_POISON:      seLabel = E_SE.BTL_ENM_POISONBALL01; break;
        case EffectID.EFF_ENEMY_DMG_SEAL_SKILL   : seLabel = E_SE.BTL_ENM_TAMASEALBALL01; break;
        case EffectID.EFF_ENEMY_DMG_BREAK_ARMOR  : seLabel = E_SE.BTL_ENM_ROCKBALL01;    break;
        case EffectID.EFF_ENEMY_DMG_LIGHTNING    : seLabel = E_SE.BTL_ENM_THUNDERBALL01; break;
        case EffectID.EFF_INVALIDATE_DMG         : seLabel = E_SE.SE_BTL_LUCKY;          break;
        default: break;
        }
        Debug.Log(string.Format("effectID::{0}, SE_ID::{1}", effID, seLabel));
        return seLabel;
    }

    /// <summary>
    /// Spawns a 3D attack effect at a UI layout position, moves it to the screen centre over 0.5 s,
    /// then removes it. It clears isPlaying3dEffect at the end to release the wait loop in
    /// dispEffectImpl.
    /// </summary>
    private IEnumerator RequestEnemyAtkEffect(Vector3 effPos, EffectID atkEffID) {

        Camera cam3d = CameraManager.Instance.Get3DSceneCamera;
        GameObject parent = CameraManager.Instance.Get3DPanelLayer(UILayer.LAYER_FG_EFFECT);

        // 参照する画面上の座標 (0, 0) - (1.0, 1.0). (0.5, 0.5)は画面の中心
        Vector3 viewPos = UIManager.LayoutToViewportPoint(effPos);
        // Depth 5 in front of the camera sets where the effect starts in world space. The target
        // below uses depth 1, so the effect also moves toward the camera.
        viewPos = new Vector3(viewPos.x,viewPos.y,5);

        // 参照する画面の位置から、表示するところを求める
        Vector3 fromPos = cam3d.ViewportToWorldPoint(viewPos);
        // 表示幅込み
        fromPos -= parent.transform.position;

        EffectRequestParam param = new EffectRequestParam( atkEffID, fromPos, 0.0f, EffectRequestParam.TYPE.NORMAL, 
                                                           EffectRequestParam.LAYER.FG_EFFECT);

        // The handle is kept both to find the spawned object for the move animation and to remove
        // it afterwards.
        int effectHandle = EffectManager.Instance.RequestEffect(param);

        GameObject obj = EffectManager.Instance.GetEffectObject(effectHandle);

        // Viewport (0.5, 0.5) is the screen centre, so every 3D attack converges there whatever
        // its start point.
        Vector3 toPosView = new Vector3(0.5f, 0.5f, 1.0f);

        Vector3 toPos = cam3d.ViewportToWorldPoint(toPosView);
        // 表示幅込み
        toPos -= parent.transform.position;

        // エフェクトと一緒にアニメーションを発動する
        float animeTime = 0.5f;
        // The animation runs in parallel with this coroutine, which waits the same 0.5 s before
        // removing the effect.
        UIAnimeRequestParamVector paramV = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime,toPos);
        UIAnimeManager.Instance.RequestAnime(obj, paramV);

        yield return new WaitForSeconds(animeTime);

        EffectManager.Instance.RemoveEffectObject(effectHandle);

        // Must run last, after removal, because dispEffectImpl treats false as "attack effect
        // finished".
        isPlaying3dEffect = false;
        yield return null;
    }

    /// <summary>
    /// 指定速度スキルのパラメータから状態異常の種類を取得する
    /// </summary>
    /// <returns>状態異常の種類</returns>
    /// <param name='status'>スキルテーブルのパラメータ</param>
    private BattleStatus.Type GetConvertSpecificSpeedParamToBadStatusType(int status) {
        // Turns the table's status code into a status type: 1 to 7 map in order to unconscious,
        // sleep, freeze, poison, burn, seal and broken armor. Any other code gives INVALID, which
        // no branch in dispEffectImpl handles, so no status is applied.
        BattleStatus.Type type = BattleStatus.Type.INVALID;
        switch (status) {
        case 1: type = BattleStatus.Type.UNCONSCIOUS;  break;
        case 2: type = BattleStatus.Type.SLEEP;        break;
        case 3: type = BattleStatus.Type.FREEZE;       break;
        case 4: type = BattleStatus.Type.POISON;       break;
        case 5: type = BattleStatus.Type.BURN;         break;
        case 6: type = BattleStatus.Type.SEAL_SKILL;   break;
        case 7: type = BattleStatus.Type.BROKEN_ARMOR; break;
        default: break;
        }
        return type;
    }

    /// <summary>
    /// 必殺技エフェクトを表示し、効果を適用する
    /// </summary>
    /// <returns></returns>
    /// <param name='enemy'></param>
    /// <param name='damage'></param>
    /// <param name='atkEffID'></param>
    /// <param name='dmgEffID'></param>
    /// <param name='isWakeUpMitama'></param>
    /// <param name='atkNum'></param>
    /// <param name='uiEff'></param>
    /// <param name='oniSkillType'></param>
    /// <param name='skillID'></param>
    /// <param name='bObstraction'></param>
    /// <param name='nObstTurn'></param>
    private IEnumerator dispEffectImpl(UnitEnemy enemy, int damage,
                                               DispEffect atkEffID, DispEffect dmgEffID,
                                               bool isWakeUpMitama = true,
                                               int atkNum = 1,
                                               SkillUIEffect uiEff = null,
                                               OniSkillType oniSkillType = OniSkillType.INVALID_ONI_SKILL_TYPE,
                                               int skillID = 0,
                                               bool bObstraction = false, 
                                               int nObstTurn = 0
                                               ) {
        // Sequence: attack effect, optional AFT_ATK_EFF callback, damage, statuses for the given
        // skill type, defence effect with optional AFT_DEF_EFF callback, then optional
        // obstruction. isPlayingEffect stays true across the whole sequence.
        isPlayingEffect = true;

        EffectManager effMgr = EffectManager.Instance;
        
        // 攻撃
        if (atkEffID.dispEffectID != EffectID.INVALID_EFFECT_ID) {
            // Layout coordinates are truncated to whole pixels before the effect request.
            int effPosX = (int)atkEffID.dispPosition.x;
            int effPosY = (int)atkEffID.dispPosition.y;
            
            E_SE seID = GetAttackSeLabel(atkEffID.dispEffectID);
            if (seID != E_SE.COMMON_END) {
                SoundManager.Instance.PlaySE(seID, 0.5f);
            }
            
            // 2D attacks are requested atkNum times, 0.2 s apart; with 3 hits the requests go out
            // at 0, 0.2 and 0.4 s. Only the last handle is waited on. An atkNum of 0 or 1 gives a
            // single request.
            if (atkEffID.isEffect2D) {
                EffectRequestParam param = new EffectRequestParam(atkEffID.dispEffectID, effPosX, effPosY, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
                int effectHandle = EffectManager.Instance.RequestEffect(param);
                for(int i = 0; i < atkNum-1; ++i) {
                    yield return new WaitForSeconds(0.2f);
                    effectHandle = EffectManager.Instance.RequestEffect(param);
                }
                while (effMgr.IsPlayingEffect(effectHandle)) { yield return null; }
            }
            else {
                // The flag is set before the helper coroutine starts, so the wait loop below
                // cannot see a stale false and exit at once.
                isPlaying3dEffect = true;
                Vector3 temp = new Vector3(effPosX,effPosY,0);
                StartCoroutine(RequestEnemyAtkEffect(temp, atkEffID.dispEffectID));
                while (isPlaying3dEffect) { yield return null; }
            }
        }

        // 攻撃した際の敵スキルの効果（成功した時だけ処理する）
        if ((uiEff != null) && (uiEff.effFunc != null) && (uiEff.timing == SkillUIEffect.TIMING.AFT_ATK_EFF)) {
            // The callback runs even when no attack effect was shown, because this check sits
            // outside the attack block.
            uiEff.effFunc(uiEff.param1, uiEff.param2, uiEff.param3);
        }

        // ダメージ表示
        if (damage > 0) {
            bool isHugeDamage = DeckManager.Instance.SetDamage(enemy.attribute, damage, true, isWakeUpMitama);
            if (isHugeDamage) { UIManager.Instance.StartQuakeEffect(); }
        }
        
        // 防御した際の敵スキルの効果
        bool isPassiveBadStatus = false;
        // Marks skill types that try to apply a status here. Only these can have their defence
        // effect swapped for the no-effect effect below.
        bool checkThisFunc = false;
        
        switch (oniSkillType) {
            // Effect parameter 0 sets how many units are taken from the front of the turn order.
            // Each one gets a one-turn freeze.
            case OniSkillType.OST_TOUKETSU_KOUDOU_FUNOU: {
                // 凍結（全員）＋敵16ターンのうち1ターンロック
                checkThisFunc = true;
                int turn = skillData.GetEffectParam(skillID, 0);
                UnitBase[] unitBases = btlCtrl.GetEarliestTurnUnit(turn);
                foreach (UnitBase target in unitBases) {
                    if (target != null) {
                        isPassiveBadStatus |= target.AddStatus(BattleStatus.Type.FREEZE, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);
                    }
                }
            }
            break;
            // Same freeze as the previous case, but only the single earliest unit in turn order is
            // targeted.
            case OniSkillType.OST_TOUKETSU_KOUDOU_FUNOU_PLUS_KOUDOU_CHIEN: {
                // 凍結（先頭のみ）
                checkThisFunc = true;
                int turn = 1;
                UnitBase[] unitBases = btlCtrl.GetEarliestTurnUnit(turn);
                foreach (UnitBase target in unitBases) {
                    if (target != null) {
                        isPassiveBadStatus |= target.AddStatus(BattleStatus.Type.FREEZE, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);
                    }
                }
            }
            break;
            // Parameter 1 is the burn damage as a percentage (for example, 10 becomes 0.1) and
            // parameter 2 is the duration in turns.
            case OniSkillType.OST_ENJOU_DOT: {
                // 燃焼（１ターン先頭HP一値割合ダメージ）
                checkThisFunc = true;
                float dotRate  = skillData.GetEffectParam(skillID, 1) / 100.0f;
                int turn = skillData.GetEffectParam(skillID, 2);
                isPassiveBadStatus |= DeckManager.Instance.AddBadStatus(BattleStatus.Type.BURN, turn, null, Attribute.INVALID_ATTRIBUTE, dotRate);
            }
            break;
            // Same burn as OST_ENJOU_DOT, with its rate and duration read from parameters 2 and 3
            // instead.
            case OniSkillType.OST_ENJOU_DOT_PLUS_KOUDOU_CHIEN: {
                // 燃焼（１ターン先頭HP一値割合ダメージ）
                checkThisFunc = true;
                float dotRate  = skillData.GetEffectParam(skillID, 2) / 100.0f;
                int turn = skillData.GetEffectParam(skillID, 3);
                isPassiveBadStatus |= DeckManager.Instance.AddBadStatus(BattleStatus.Type.BURN, turn, null, Attribute.INVALID_ATTRIBUTE, dotRate);
            }
            break;
            // Sleep version of the freeze-all case. Parameter 0 again sets how many units are
            // taken from the turn order.
            case OniSkillType.OST_SUIMIN_KOUDOU_FUNOU: {
                // 睡眠（全員）＋敵16ターンのうち1ターンロック
                checkThisFunc = true;
                int turn = skillData.GetEffectParam(skillID, 0);
                UnitBase[] unitBases = btlCtrl.GetEarliestTurnUnit(turn);
                foreach (UnitBase target in unitBases) {
                    if (target != null) {
                        isPassiveBadStatus |= target.AddStatus(BattleStatus.Type.SLEEP, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);
                    }
                }
            }
            break;
            case OniSkillType.OST_SUIMIN_KOUDOU_FUNOU_PLUS_KOUDOU_CHIEN: {
                // 睡眠（先頭のみ）
                checkThisFunc = true;
                int turn = 1;
                UnitBase[] unitBases = btlCtrl.GetEarliestTurnUnit(turn);
                foreach (UnitBase target in unitBases) {
                    if (target != null) {
                        isPassiveBadStatus |= target.AddStatus(BattleStatus.Type.SLEEP, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);
                    }
                }
            }
            break;
            // Broken armor on the deck for the number of turns in parameter 1.
            case OniSkillType.OST_HAGAI: {
                // 破壊（２ターン）
                checkThisFunc = true;
                int turn = skillData.GetEffectParam(skillID, 1);
                isPassiveBadStatus |= DeckManager.Instance.AddBadStatus(BattleStatus.Type.BROKEN_ARMOR, turn, null, Attribute.INVALID_ATTRIBUTE);
            }
            break;
            // Same as OST_HAGAI, with the duration read from parameter 2.
            case OniSkillType.OST_HAGAI_PLUS_KOUDOU_CHIEN: {
                // 破壊（２ターン）
                checkThisFunc = true;
                int turn = skillData.GetEffectParam(skillID, 2);
                isPassiveBadStatus |= DeckManager.Instance.AddBadStatus(BattleStatus.Type.BROKEN_ARMOR, turn, null, Attribute.INVALID_ATTRIBUTE);
            }
            break;
            // Parameter 0 is the speed threshold, parameter 1 is the status code and parameter 3
            // is the damage-over-time percentage. The target list is queried again here, when the
            // coroutine reaches this point, not reused from when the skill was executed.
            case OniSkillType.OST_SUBAYASA_GENTEI_JYOUTAI_IJYOU: {
                // 状態異常
                checkThisFunc = true;
                int speed = skillData.GetEffectParam(skillID, 0);
                UnitBase[] units = btlCtrl.GetSpecificSpeedUnits(speed);

                int status = skillData.GetEffectParam(skillID, 1);
                BattleStatus.Type type = GetConvertSpecificSpeedParamToBadStatusType(status);

                // With no units matching the speed test, nothing is applied. The defence effect
                // becomes the generic one and checkThisFunc is cleared, so the no-effect
                // substitution below cannot fire.
                if (units.Length > 0) {
                    switch (type) {
                        case BattleStatus.Type.UNCONSCIOUS: 
                        case BattleStatus.Type.FREEZE:
                        case BattleStatus.Type.SLEEP: {
                            for (int i = 0; i < units.Length; i++) {
                                UnitBase target = units[i];
                                
                                if (target != null) {
                                    isPassiveBadStatus |= target.AddStatus(type, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);
                                }
                            }
                        }
                        break;
                        case BattleStatus.Type.BURN:
                        case BattleStatus.Type.POISON: {
                            float dotRate  = skillData.GetEffectParam(skillID, 3) / 100.0f;
                            int turn = 255; // 255は戦闘終了するまで
                            isPassiveBadStatus |= DeckManager.Instance.AddBadStatus(type, turn, null, Attribute.INVALID_ATTRIBUTE, dotRate);
                        }
                        break;
                        case BattleStatus.Type.BROKEN_ARMOR: 
                        case BattleStatus.Type.SEAL_SKILL: {
                            int turn = 255; // 255は戦闘終了するまで
                            isPassiveBadStatus |= DeckManager.Instance.AddBadStatus(type, turn, null, Attribute.INVALID_ATTRIBUTE);
                        }
                        break;
                    }
                }
                else {
                    checkThisFunc = false;
                    dmgEffID.dispEffectID = EffectID.EFF_ENEMY_DMG_SKIL_GENERIC;
                }
            }
            break;
        }
        
        // A status skill that landed on nobody shows the "no effect" defence effect instead. For
        // example, a freeze where every AddStatus call returned false ends with
        // EFF_INVALIDATE_DMG.
        if (( dmgEffID.dispEffectID != EffectID.INVALID_EFFECT_ID ) && !isPassiveBadStatus && checkThisFunc) {
            dmgEffID.dispEffectID = EffectID.EFF_INVALIDATE_DMG;
        }

        // Sound is chosen after the possible substitution, so a failed status plays the no-effect
        // sound.
        E_SE soundID = GetDamgedSeLabel(dmgEffID.dispEffectID);
        if (soundID != E_SE.COMMON_END) {
            Debug.Log(soundID);
            SoundManager.Instance.PlaySE(soundID, 0.5f);
        }

        // An invalid ID shows no defence effect, and no AFT_DEF_EFF callback runs.
        if (dmgEffID.dispEffectID == EffectID.INVALID_EFFECT_ID) {
        }
        else if (dmgEffID.dispEffectID == EffectID.EFF_ENEMY_DMG_SKIL_GENERIC) {
            // 汎用防御
            int posx = UIManager.Instance.ImageWidth / 2;
            int posy = UIManager.Instance.ImageHeight / 2;
            EffectRequestParam paramDmg0 = new EffectRequestParam(dmgEffID.dispEffectID, posx, posy, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
            int  handle = EffectManager.Instance.RequestEffect(paramDmg0);
            // 防御のエフェクトの後に発生するUIIndicate
            if (uiEff != null && uiEff.effFunc != null && uiEff.timing == SkillUIEffect.TIMING.AFT_DEF_EFF) {
                uiEff.effFunc(uiEff.param1, uiEff.param2, uiEff.param3);
            }
            while (EffectManager.Instance.IsPlayingEffect(handle)) { yield return null; }
        }
        else if (dmgEffID.dispEffectID == EffectID.EFF_INVALIDATE_DMG) {
            // ダメージ無効エフェクト
            // 効果なしエフェクトの補正用
            int posx = UIManager.Instance.ImageWidth / 2;
            // The no-effect effect sits at the horizontal centre and a fixed vertical position. No
            // AFT_DEF_EFF callback runs in this branch.
            int posy = 539;
            EffectRequestParam paramDmg0 = new EffectRequestParam(dmgEffID.dispEffectID, posx, posy, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
            int  handle = EffectManager.Instance.RequestEffect(paramDmg0);
            
            while (EffectManager.Instance.IsPlayingEffect(handle)) { yield return null; }
        }
        else {
            // 固有防御エフェクト
            int posx = UIManager.Instance.ImageWidth / 2;
            // Type-specific defence effects are also centred. They wait a fixed time instead of
            // polling the effect handle.
            int posy = UIManager.Instance.ImageHeight / 2;
            
            //----------------------------
            // 蜘蛛の場合の降ろすタイミング
            // エフェクト名を設定したのが後なので、判定がこうなっている
            if (dmgEffID.dispEffectID == EffectID.EFF_ENEMY_DMG_SPIDER_NET) {
                // 第１弾
                EffectRequestParam paramDmg0 = new EffectRequestParam(dmgEffID.dispEffectID, posx, posy, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
                // The spider net comes in three waves, 0.1 s, 0.1 s and 0.2 s apart: first the
                // centre, then one diagonal pair at ±100 px, then the opposite diagonal. The
                // callback fires between the second and third waves.
                EffectManager.Instance.RequestEffect(paramDmg0);
                yield return new WaitForSeconds(0.1f);

                // 第２弾
                EffectRequestParam paramDmg1L = new EffectRequestParam(dmgEffID.dispEffectID, posx-100, posy-100, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
                EffectManager.Instance.RequestEffect(paramDmg1L);
                EffectRequestParam paramDmg1R = new EffectRequestParam(dmgEffID.dispEffectID, posx+100, posy+100, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
                EffectManager.Instance.RequestEffect(paramDmg1R);
                yield return new WaitForSeconds(0.1f);

                // 防御のエフェクトの後に発生するUIIndicate
                if (uiEff != null && uiEff.effFunc != null && uiEff.timing == SkillUIEffect.TIMING.AFT_DEF_EFF) {
                    uiEff.effFunc(uiEff.param1, uiEff.param2, uiEff.param3);
                }

                // 第３弾
                EffectRequestParam paramDmg2L = new EffectRequestParam(dmgEffID.dispEffectID, posx+100, posy-100, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
                EffectManager.Instance.RequestEffect(paramDmg2L);
                EffectRequestParam paramDmg2R = new EffectRequestParam(dmgEffID.dispEffectID, posx-100, posy+100, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
                EffectManager.Instance.RequestEffect(paramDmg2R);
                yield return new WaitForSeconds(0.2f);
            }
            else {
                // Any other type-specific effect is a single request. The callback fires right
                // after it, then a flat 0.5 s wait follows.
                EffectRequestParam paramDmg = new EffectRequestParam(dmgEffID.dispEffectID, posx, posy, 0.0f, EffectRequestParam.TYPE.UI,EffectRequestParam.LAYER.UI_FG_EFFECT);
                EffectManager.Instance.RequestEffect(paramDmg);

                // 防御のエフェクトの後に発生するUIIndicate
                if (uiEff != null && uiEff.effFunc != null && uiEff.timing == SkillUIEffect.TIMING.AFT_DEF_EFF) {
                    uiEff.effFunc(uiEff.param1, uiEff.param2, uiEff.param3);
                }
                
                yield return new WaitForSeconds(0.5f);
            }

        }

        // Obstruction runs only after all effects have finished, with the turn count chosen by the
        // Exec handler.
        if (bObstraction) {
            btlCtrl.ExecuteObstractionOne(nObstTurn,false, true, false);
        }
        // Cleared only at the very end, so callers waiting on IsPlayingEffect also wait for the
        // obstruction call.
        isPlayingEffect = false;
        yield return null;
    }

    /// <summary>
    /// スキルテーブルから引いたEffectType からエフェクトのIDを配列で取得する
    /// </summary>
    /// <returns>
    /// 説明エフェクトのIDの配列
    /// </returns>
    /// <param name='skillID'>
    /// Skill Id.
    /// </param>
    /// <param name='isPassiveDmg'>
    /// Is passive dmg.
    /// </param>
    private EffectID [] GetEffectID (int skillID, bool isPassiveDmg = true)
    {
        // 攻撃ID・ダメージID
        int[] skillEffectID = new int [MaxDispEffectType];

        // Reads the raw per-slot values from the table. Zero or negative means that slot has no
        // effect.
        for (int i = 0; i < MaxDispEffectType; ++i) {
            skillEffectID[i] = skillData.GetEffectID(skillID, i);
        }

        // エフェクト取得
        EffectID [] effectID = new EffectID [MaxDispEffectType];

        for (int i = 0; i < MaxDispEffectType; ++i) {
            effectID[i] = EffectID.INVALID_EFFECT_ID;
            if (skillEffectID[i] > 0) {
                // A positive value is an offset from that slot's base ID. For example, table
                // values {2, 0} give {EFF_ENEMY_SKILL_ST + 2, INVALID_EFFECT_ID}.
                effectID[i] = enemySkillStartID [ i ] + skillEffectID[i];
            }
        }

        // When the caller reports that the passive status failed, an existing defence effect
        // becomes the no-effect effect. A skill with no defence effect stays without one.
        if (!isPassiveDmg && (effectID[1] != EffectID.INVALID_EFFECT_ID)) {
            effectID[1] = EffectID.EFF_INVALIDATE_DMG;
        }

        return effectID;
    }
    
    ///<summary>
    /// 条件をチェックするメソッドリスト
    ///</summary>
    
    // 0.なし
    private bool CheckNone(UnitEnemy enemy) {
        // Effect type 0 is always allowed and does nothing when executed.
        return true;
    }
    
    // 1.攻撃力上昇（全種類のダメージ）、（自分だけかかる）
    private bool CheckRiseAttack (UnitEnemy enemy)
    {
        // 「攻撃力UP」の効果がまだ、かかっていない
        BattleStatus status = enemy.GetSameStatus(BattleStatus.Type.ALL_ATK_UP);
        // Allowed only while the enemy has no ALL_ATK_UP status, so the buff cannot stack on the
        // same enemy.
        return status == null;
    }
    
    // 2.攻撃力上昇（全種類のダメージ）、（他の敵にもかかる）
    /// <summary>
    /// CheckRiseAttack と同じ
    /// </summary>
    private bool CheckRiseAttackAll (UnitEnemy enemy)
    {
        // Checks only the caster's own status, even though the exec side buffs every living enemy.
        return CheckRiseAttack(enemy);
    }
    
    // 3.防御力上昇（自分だけかかる）
    private bool CheckDefensive (UnitEnemy enemy)
    {
        // Always allows the skill. The remaining check methods below do the same, so for those
        // types the slot, HP and point tests decide alone.
        return true;
    }
    
    // 4.防御力低下（全種類, 状態異常バトル終了まで）
    private bool CheckObstraction (UnitEnemy enemy)
    {
        return true;
    }
    
    // 5.気絶（全員）
    /// <summary>
    /// 気絶
    /// </summary>
    private bool CheckUnconscious (UnitEnemy enemy)
    {
        return true;
    }
    
    // 6.気絶（先頭のみ）
    /// <summary>
    /// CheckUnconscious と同じ
    /// </summary>
    private bool CheckUnconsciousObstract (UnitEnemy enemy)
    {
        return this.CheckUnconscious(enemy);
    }
    
    // 7.凍結（全員）
    private bool CheckFreeze (UnitEnemy enemy)
    {
        return true;
    }
    
    // 8.凍結（先頭のみ）
    private bool CheckFreezeObstract (UnitEnemy enemy)
    {
        return true;
    }
    
    // 9.睡眠（全員）
    private bool CheckSleep (UnitEnemy enemy)
    {
        return true;
    }

    // 10.睡眠（先頭のみ）
    private bool CheckSleepObstract (UnitEnemy enemy)
    {
        return true;
    }
    
    // 11.毒
    private bool CheckPoison (UnitEnemy enemy)
    {
        return true;
    }
    
    // 12.毒（先頭のみ）
    private bool CheckPoisonObstract (UnitEnemy enemy)
    {
        return true;
    }
    
    // 13.炎上
    private bool CheckBurned (UnitEnemy enemy)
    {
        return true;
    }
    
    // 14.炎上（先頭のみ）
    /// <summary>
    /// CheckBurned（炎上）メソッドと同じ
    /// </summary>
    private bool CheckBurnedObstract (UnitEnemy enemy)
    {
        return true;
    }
    
    // 15.封印
    private bool CheckSealSkill (UnitEnemy enemy)
    {
        return true;
    }
    
    // 16.封印（先頭のみ）
    private bool CheckSealSkillObstract (UnitEnemy enemy)
    {
        return true;
    }
    
    // 17.防御力ダウン
    private bool CheckBrokenArmor (UnitEnemy enemy)
    {
        return true;
    }
    
    // 18.防御力ダウン（先頭のみ）
    private bool CheckBrokenArmorObstract (UnitEnemy enemy)
    {
        return true;
    }
    
    // 19.特殊攻撃
    private bool CheckSpecialAttack (UnitEnemy enemy)
    {
        return true;
    }
    
    // 20.連続攻撃
    private bool CheckContinuousAttack (UnitEnemy enemy)
    {
        return true;
    }

    // 21.Quizのシャッフル
    private bool CheckShuffleQuiz (UnitEnemy enemy) {
        return true;
    }

    // 22. 指定速度X以下（状態異常ステート、プレイヤー画像のみ表示、ターン制で管理）
    private bool CheckBadStatusAtSpecificSpeed (UnitEnemy enemy) {
        return true;
    }
    
    ///<summary>
    /// 必殺技メソッドリスト
    ///</summary>
    
    // 0.なし
    private void ExecNone(UnitEnemy enemy, int skillIndex) {
    }
    
    // 1.攻撃力上昇（全種類のダメージ）、（自分だけかかる）
    private void ExecRiseAttack(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the buff duration and parameter 1 is the attack rate as a percentage, so
        // 150 becomes 1.5.
        int skillID = enemy.GetSkillID(skillIndex);
        int ATK_TURN_LIMIT = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        // The status is applied before any effect plays. The duration gets one extra turn, so a
        // parameter of 3 lasts 4.
        enemy.AddStatus(BattleStatus.Type.ALL_ATK_UP, ATK_TURN_LIMIT + 1, Attribute.MAX_ATTRIBUTE, ATTACK_RATE, 1.0f, true, false);
        SoundManager.Instance.PlaySE(E_SE.BTL_SP_POWERUP, 0.5f);
        
        EffectID[] effID = GetEffectID(skillID);

        // エフェクトの位置
        Vector3 dispPos = enemy.effPosition;
        // For a boss part, the effect is drawn at the boss body's position instead of the part's.
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }
        
        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, true), new DispEffect(effID[1], dispPos, true),};

        // 敵スキル攻撃エフェクト開始
        StartCoroutine(dispEffectImpl(enemy, -1, dispEff[0], dispEff[1], false));
    }
    
    // 2.攻撃力上昇（全種類のダメージ）、（他の敵にもかかる）
    private void ExecRiseAttackAll(UnitEnemy enemy, int skillIndex)
    {
        // Same parameters as ExecRiseAttack, applied to every living bound enemy.
        int skillID = enemy.GetSkillID(skillIndex);
        int ATK_TURN_LIMIT = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;
            
        EffectID[] effID = GetEffectID(skillID);
            
        SoundManager.Instance.PlaySE(E_SE.BTL_SP_POWERUP, 0.5f);

        foreach (UnitEnemy unit in unitEnemys) {
            bool isPlayer = btlCtrl.BtlDeckInfo.GetActiveUnit() == unit;
            if (unit.IsAlive()) {
                // Only the unit that is the deck's active unit gets the extra turn. Every other
                // enemy gets exactly the parameter's duration.
                unit.AddStatus(BattleStatus.Type.ALL_ATK_UP, ATK_TURN_LIMIT + (isPlayer ? 1 : 0), Attribute.MAX_ATTRIBUTE, ATTACK_RATE, 1.0f, true, false);
                
                Vector3 dispPos = unit.effPosition;
                if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition;  }
                
                DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, true), new DispEffect(effID[1], dispPos, true),};
                
                // 敵スキル攻撃エフェクト開始
                StartCoroutine(dispEffectImpl(unit, -1, dispEff[0], dispEff[1], false));
            }
        }
    }

    // 3.防御力上昇（自分だけかかる）
    private void ExecDefensive(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the duration, and one extra turn is added as in the attack-up skill.
        int skillID = enemy.GetSkillID(skillIndex);
        int DEFENSIVE_TURN_LIMIT = skillData.GetEffectParam(skillID, 0);
        enemy.AddStatus(BattleStatus.Type.DEFENSIVE, DEFENSIVE_TURN_LIMIT + 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);
        SoundManager.Instance.PlaySE(E_SE.BTL_SP_POWERUP, 0.5f);
        
        EffectID[] effID = GetEffectID(skillID);
        
        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition;  }
        
        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, true), new DispEffect(effID[1], dispPos, true),};
        
        // 敵スキル攻撃エフェクト開始
        StartCoroutine(dispEffectImpl(enemy, -1, dispEff[0], dispEff[1], false));

        btlCtrl.ForceTargetOn(enemy);
    }

    // 4.防御力低下（全種類, 状態異常バトル終了まで）
    private void ExecObstraction (UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the obstruction turn count, passed through to the end of dispEffectImpl.
        // Parameter 1 is the damage rate: power 200 with 150 deals 300.
        int skillID = enemy.GetSkillID(skillIndex);
        int OBSTRACTION_TURN = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        // Both effects are 2D and drawn at a fixed layout position, not at the enemy.
        DispEffect[] dispEff = {new DispEffect(effID[0], new Vector3(270f, 397f, 0.0f), true), 
                                new DispEffect(effID[1], new Vector3(270f, 397f, 0.0f), true),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null, OniSkillType.INVALID_ONI_SKILL_TYPE, 0, true, OBSTRACTION_TURN));
    }
    
    // 5.気絶（全員）
    private void ExecUnconscious(UnitEnemy enemy, int skillIndex)
    {
        // The stun goes on as soon as the skill executes, before any effect plays. Parameter 0
        // sets how many units are taken from the front of the turn order.
        int skillID = enemy.GetSkillID(skillIndex);
        int UNCONSCIOUS_TURN = skillData.GetEffectParam(skillID, 0);
        UnitBase[] unitBases = btlCtrl.GetEarliestTurnUnit(UNCONSCIOUS_TURN);
        foreach (UnitBase target in unitBases) {
            if (target != null) { target.AddStatus(BattleStatus.Type.UNCONSCIOUS, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);  }
        }

        // Parameter 0 is also used as a multiplier on the percentage in parameter 1. For example,
        // 2 and 50 give 1.0, so power 100 deals 100.
        float ATTACK_RATE_1 = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE_2 = skillData.GetEffectParam(skillID, 1) / 100.0f;

        float ATTACK_RATE = ATTACK_RATE_1 * ATTACK_RATE_2;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正１::{1:f2} x 必殺技ダメージ補正２::{2:f2} → ダメージ::{3:f2}", 
                                         enemy.power, ATTACK_RATE_1, ATTACK_RATE_2, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        // Both effects are 3D, so the attack flies to the screen centre through
        // RequestEnemyAtkEffect.
        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1]));
    }
    
    // 6.気絶（先頭のみ）
    private void ExecUnconsciousObstract(UnitEnemy enemy, int skillIndex)
    {
        // Only the earliest unit is stunned. Parameter 0 is used as the obstruction turn count at
        // the end of the effect sequence.
        int skillID = enemy.GetSkillID(skillIndex);
        int UNCONSCIOUS_TURN = skillData.GetEffectParam(skillID, 0);
        UnitBase[] unitBases = btlCtrl.GetEarliestTurnUnit(1);
        foreach (UnitBase target in unitBases) {
            if (target != null) { target.AddStatus(BattleStatus.Type.UNCONSCIOUS, 1, Attribute.INVALID_ATTRIBUTE, 1.0f, 1.0f, false, false);      }
        }

        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null, OniSkillType.INVALID_ONI_SKILL_TYPE, 0, true, UNCONSCIOUS_TURN));
    }
    
    // 7.凍結（全員）
    private void ExecFreeze(UnitEnemy enemy, int skillIndex)
    {
        // Damage is power times parameter 0 times parameter 1 percent. The freeze itself is
        // applied inside dispEffectImpl, which lets a total miss switch the defence effect to the
        // no-effect one.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE_1 = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE_2 = skillData.GetEffectParam(skillID, 1) / 100.0f;

        float ATTACK_RATE = ATTACK_RATE_1 * ATTACK_RATE_2;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正１::{1:f2} x 必殺技ダメージ補正２::{2:f2} → ダメージ::{3:f2}", 
                                         enemy.power, ATTACK_RATE_1, ATTACK_RATE_2, damage));

        EffectID[] effID = GetEffectID(skillID);
        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }
        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};

        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null, 
                       OniSkillType.OST_TOUKETSU_KOUDOU_FUNOU, skillID));
    }
    
    // 8.凍結（先頭のみ）
    private void ExecFreezeObstract(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is both the obstruction turns passed to dispEffectImpl and separate from the
        // single-turn freeze applied there. Parameter 1 is the damage percentage.
        int skillID = enemy.GetSkillID(skillIndex);
        int ICE_TURN = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int) (enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null, 
                                      OniSkillType.OST_TOUKETSU_KOUDOU_FUNOU_PLUS_KOUDOU_CHIEN, skillID, true, ICE_TURN));
    }
    
    // 9.睡眠（全員）
    private void ExecSleep(UnitEnemy enemy, int skillIndex)
    {
        // Sleep counterpart of ExecFreeze. Damage is power times parameter 0 times parameter 1
        // percent, and the sleep itself is applied in dispEffectImpl.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE_1 = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE_2 = skillData.GetEffectParam(skillID, 1) / 100.0f;
        
        float ATTACK_RATE = ATTACK_RATE_1 * ATTACK_RATE_2;
        
        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正１::{1:f2} x 必殺技ダメージ補正２::{2:f2} → ダメージ::{3:f2}", 
                                         enemy.power, ATTACK_RATE_1, ATTACK_RATE_2, damage));

        EffectID[] effID = GetEffectID(skillID);
        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }
        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                                      OniSkillType.OST_SUIMIN_KOUDOU_FUNOU, skillID));
    }
    
    // 10.睡眠（先頭のみ）
    private void ExecSleepObstract(UnitEnemy enemy, int skillIndex)
    {
        // Sleep counterpart of ExecFreezeObstract. Parameter 0 sets the obstruction turns and
        // parameter 1 the damage percentage.
        int skillID = enemy.GetSkillID(skillIndex);
        int SLEEP_TURN = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                       OniSkillType.OST_SUIMIN_KOUDOU_FUNOU_PLUS_KOUDOU_CHIEN, skillID, true, SLEEP_TURN));
    }
    
    // 11.毒
    private void ExecPoison( UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the hit's damage percentage. Parameters 1 and 2 are the poison rate and
        // duration. The poison is added right away on the deck.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 0) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        // 毒の追加
        float POISON_DAMAGE_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;
        int POISON_TURN = skillData.GetEffectParam(skillID, 2);
        bool add = DeckManager.Instance.AddBadStatus(BattleStatus.Type.POISON, POISON_TURN, null, Attribute.INVALID_ATTRIBUTE, POISON_DAMAGE_RATE);

        // If the poison did not take, GetEffectID swaps the defence effect for the no-effect one.
        EffectID[] effID = GetEffectID(skillID, add);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1]));
    }
    
    // 12.毒（先頭のみ）
    private void ExecPoisonObstract(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 goes to the obstruction at the end, parameter 1 is the hit's percentage, and
        // parameters 2 and 3 are the poison rate and poison duration.
        int skillID = enemy.GetSkillID(skillIndex);
        int POISON_TURN = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        float POISON_DAMAGE_RATE = skillData.GetEffectParam(skillID, 2) / 100.0f;
        int OBSTRACT_TURN = skillData.GetEffectParam(skillID, 3);
        bool add = DeckManager.Instance.AddBadStatus(BattleStatus.Type.POISON, OBSTRACT_TURN, null, Attribute.INVALID_ATTRIBUTE, POISON_DAMAGE_RATE);

        EffectID[] effID = GetEffectID(skillID, add);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                        OniSkillType.INVALID_ONI_SKILL_TYPE, 0, true, POISON_TURN));
    }
    
    // 13.炎上
    private void ExecBurned(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the hit's percentage. The burn itself comes from the OST_ENJOU_DOT case
        // in dispEffectImpl, which reads parameters 1 and 2.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 0) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                                      OniSkillType.OST_ENJOU_DOT, skillID));
    }
    
    // 14.炎上（先頭のみ）
    private void ExecBurnedObstract(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the obstruction turns, parameter 1 the hit's percentage. The burn uses
        // parameters 2 and 3 in dispEffectImpl.
        int skillID = enemy.GetSkillID(skillIndex);
        int BURNED_ATTACK_TURN = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                    OniSkillType.OST_ENJOU_DOT_PLUS_KOUDOU_CHIEN, skillID, true, BURNED_ATTACK_TURN));
    }
    
    // 15.封印
    private void ExecSealSkill(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the hit's percentage and parameter 1 the seal duration. The seal is added
        // on the deck before the effects start.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 0) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        int SEAL_TURN = skillData.GetEffectParam(skillID, 1);
        bool add = DeckManager.Instance.AddBadStatus(BattleStatus.Type.SEAL_SKILL, SEAL_TURN, null, Attribute.INVALID_ATTRIBUTE);

        EffectID[] effID = GetEffectID(skillID, add);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null));
    }
    
    // 16.封印（先頭のみ）
    private void ExecSealSkillOstract(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 goes to the obstruction at the end, parameter 1 is the hit's percentage and
        // parameter 2 is the seal duration.
        int skillID = enemy.GetSkillID(skillIndex);
        int SEAL_TURN = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        int OBSTRACT_TURN = skillData.GetEffectParam(skillID, 2);
        bool add = DeckManager.Instance.AddBadStatus(BattleStatus.Type.SEAL_SKILL, OBSTRACT_TURN, null, Attribute.INVALID_ATTRIBUTE);

        EffectID[] effID = GetEffectID(skillID, add);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                                      OniSkillType.INVALID_ONI_SKILL_TYPE, 0, true, SEAL_TURN));
    }
    
    // 17.防御力ダウン
    private void ExecBrokenArmor(UnitEnemy enemy, int skillIndex)
    {
        // Only the hit's percentage is read here. The armor break duration is read by the
        // OST_HAGAI case in dispEffectImpl from parameter 1.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 0) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                                        OniSkillType.OST_HAGAI, skillID));
    }
    
    // 18.防御力ダウン（先頭のみ）
    private void ExecBrokenArmorObstract(UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the obstruction turns and parameter 1 the hit's percentage. The
        // OST_HAGAI_PLUS_KOUDOU_CHIEN case reads the break duration from parameter 2.
        int skillID = enemy.GetSkillID(skillIndex);
        int BROKENARMOR_TURN = skillData.GetEffectParam(skillID, 0);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 1) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                                      OniSkillType.OST_HAGAI_PLUS_KOUDOU_CHIEN, skillID, true, BROKENARMOR_TURN));
    }
    
    // 19.特殊攻撃
    private void ExecSpecialAttack(UnitEnemy enemy, int skillIndex)
    {
        // One hit at parameter 0 percent, shown as 2D effects at the screen centre rather than at
        // the enemy.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 0) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        EffectID[] effID = GetEffectID(skillID);

        int posX = UIManager.Instance.ImageWidth / 2;
        int posY = UIManager.Instance.ImageHeight / 2;

        Vector3 dispPos = new Vector3(posX,posY,0);

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, true), new DispEffect(effID[1], dispPos, true),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1]));
    }
    
    // 20.連続攻撃
    private void ExecContinuousAttack(UnitEnemy enemy, int skillIndex)
    {
        int skillID = enemy.GetSkillID(skillIndex);
        // Parameter 0 is the hit count. It scales the damage and also sets how many attack effects
        // dispEffectImpl requests.
        int ATTACK_NUM = skillData.GetEffectParam(skillID, 0);
        int ATTACK_NUM_DAMACHE = ATTACK_NUM;

        float ATTACK_RATE_1 = skillData.GetEffectParam(skillID, 1) / 100.0f;

        // Total damage is count times per-hit rate, dealt once. For example, 3 hits at 40 give
        // 1.2, so power 100 deals 120.
        float ATTACK_RATE = ATTACK_NUM * ATTACK_RATE_1;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正１::{1:f2} x 必殺技ダメージ補正２::{2:f2} → ダメージ::{3:f2}", 
                                         enemy.power, ATTACK_NUM, ATTACK_RATE_1, damage));

        EffectID[] effID = GetEffectID(skillID);
        
        int posX = UIManager.Instance.ImageWidth / 2;
        int posY = UIManager.Instance.ImageHeight / 2;
        
        Vector3 dispPos = new Vector3(posX,posY,0);
        
        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, true), new DispEffect(effID[1], dispPos, true),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, ATTACK_NUM_DAMACHE));
    }

    // 21.Quizのシャッフル
    private void ExecShuffleQuiz (UnitEnemy enemy, int skillIndex)
    {
        // Parameter 0 is the hit's percentage and parameter 1 the shuffle count. The shuffle runs
        // as an AFT_DEF_EFF callback, so it happens only once a defence effect is requested.
        int skillID = enemy.GetSkillID(skillIndex);
        float ATTACK_RATE = skillData.GetEffectParam(skillID, 0) / 100.0f;

        int damage = (int)(enemy.power * ATTACK_RATE);
        Debug.Log(string.Format("敵攻撃力::{0:f2} x 必殺技ダメージ補正::{1:f2} → ダメージ::{2:f2}", enemy.power, ATTACK_RATE, damage));

        int SHUFFLE_NUM = skillData.GetEffectParam(skillID, 1);

        SkillUIEffect uiEff = new SkillUIEffect();
        uiEff.effFunc = ForceShuffleUIEffect;
        uiEff.param1 = SHUFFLE_NUM;
        uiEff.timing = SkillUIEffect.TIMING.AFT_DEF_EFF;
            
        EffectID[] effID = GetEffectID(skillID);
        Vector3 dmgPos = new Vector3(270, 765f, 0.0f);
        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }
        // The attack effect starts at the enemy, but the defence effect is given a fixed layout
        // position. false is passed for the wake-up flag to SetDamage.
        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dmgPos, false),};
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], false, 1, uiEff));
    }

    /// <summary>
    /// Callback target for the quiz shuffle. Only param1, the shuffle count, is used, and the
    /// second argument to ShuffleQuiz is false.
    /// </summary>
    private void ForceShuffleUIEffect(int param1, int param2, int param3)
    {
        Debug.Log(string.Format("Call {0}, param1 :: {1}, param2 :: {2}, param3 :: {3}", "ForceShuffleUIEffect", param1, param2, param3));
        btlCtrl.ShuffleQuiz(param1, false);
    }

    // 22. 指定速度X以下（状態異常ステート、プレイヤー画像のみ表示、ターン制で管理）
    private void ExecBadStatusAtSpecificSpeed (UnitEnemy enemy, int skillIndex)
    {
        // 範囲、戦闘状態異常に分けるためこのようになっている。
        int skillID = enemy.GetSkillID(skillIndex);

        // 対象がすばやさ以下
        int speed = skillData.GetEffectParam(skillID, 0);
        // Units at or below the speed in parameter 0 are counted here only to scale damage.
        // dispEffectImpl queries them again when it applies the status.
        UnitBase[] units = btlCtrl.GetSpecificSpeedUnits(speed);

        float ATTACK_RATE = skillData.GetEffectParam(skillID, 2) / 100.0f;

        // Damage grows with the number of matching units. For example, parameter 2 of 50 with two
        // matching units gives 0.5 * 3 = 1.5.
        float allRate = ATTACK_RATE * (1 + units.Length);
        int damage = (int)(enemy.power * allRate);

        EffectID[] effID = GetEffectID(skillID);

        Vector3 dispPos = enemy.effPosition;
        if (enemy.unitType == UnitBase.UnitType.UT_BOSS_P) { dispPos = ((UnitBossParts)enemy).BossBody.effPosition; }

        DispEffect[] dispEff = {new DispEffect(effID[0], dispPos, false), new DispEffect(effID[1], dispPos, false),};
        // No obstruction follows this skill. The status code and dot rate are read inside
        // dispEffectImpl from parameters 1 and 3.
        StartCoroutine(dispEffectImpl(enemy, damage, dispEff[0], dispEff[1], true, 1, null,
                    OniSkillType.OST_SUBAYASA_GENTEI_JYOUTAI_IJYOU, skillID, false,0));
    }
}
