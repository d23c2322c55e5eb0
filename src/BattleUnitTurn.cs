/*
 * Drives one turn-order icon in the battle screen: it binds a unit, picks its portrait and
 * attribute ring from the right atlas, and places, scales and layers the icon by the unit's attack
 * turn. Init must run first, since it caches the sprites, the baseline position and scale, and
 * attaches the touch component that the long-tap, release and drag-out hooks rely on. SetUnit or
 * UpdateTurnInfo recompute position and depth, while OffensiveStance and DeadEffect run timed
 * animations through UIAnimeManager. Update polls the bound unit every frame and plays the lock-on
 * or pick-up animation only when that state changes.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------------------------------------------------------------
/**
 *	@brief  戦闘画面のUnitTurnのアイコンの動きの管理クラス
 */
//----------------------------------------------------------------------------------------------
public class BattleUnitTurn : MonoBehaviour
{
    /// <summary>
    /// Indices into PutInfo for the leftmost slot, the first queued slot and the slot used when a
    /// unit's attack turn equals the current maximum turn.
    /// </summary>
    private enum PUT_TYPE
    {
        TOP,
        NEXT,
        LAST,
        MAX_PUT_TYPE,
        INVALID = -1
    };

    public delegate void LongTapCallBack(UnitBase unitBase);
    public delegate void OnUnitTurnReleaseFunc(UnitBase unit);
    public delegate void TurnShiftAnimeFinishCallbackFunc();

    /// <summary>
    /// Wraps this component's game object; its AnimeObject is what gets moved, scaled, shown and
    /// hidden for the whole icon.
    /// </summary>
    private AnimationObject rootObject = new AnimationObject();         //!< Animation Object

    private TurnShiftAnimeFinishCallbackFunc turnShiftAnimeCallback;    //!< お守りの配置の切り替えに伴い、表示が変更された際のコールバック関数のポインタ

    private GameObject spriteRootObject;
    /// <summary>
    /// Local position of the sprite root captured in Init, so pick-up offsets are always measured
    /// from it and never accumulate.
    /// </summary>
    private Vector3 defTurnStillPos = Vector3.zero;
    private UISprite turnStill;     //!< お守りのアイコンのスプライト      
    private UIWidget boxColliderWid;//!< BoxColliderのUIWidgetコンポーネント
    private UISprite attrSprite;                                        //!< お守りの属性のスプライト
    private UISprite statusSprite;                                      //!< お守りの状態のスプライト
    private UnitBase unitBase;
    private UISprite additiveSprite;
    private UISprite delaySprite;
    private UISprite balloonSprite = null;                              //!< フキダシのスプライト
    /// <summary>
    /// Scale captured in Init; per-turn scaling multiplies x and y of this value and keeps z
    /// unchanged.
    /// </summary>
    private Vector3 defaultScale = Vector3.one;
    private UIAtlas enemyAtlas;
    private UIAtlas mitamaUIAtlas;
    private BossAtlas bosAtlas;
    /// <summary>
    /// Guards DeadEffect against starting a second shrink while one is running; FinishDeadEffect
    /// clears it.
    /// </summary>
    private bool isPlayingDeadEff = false;
    /// <summary>
    /// Base depth passed to Init; SetPriority stacks all of this icon's widgets above it according
    /// to the attack turn.
    /// </summary>
    private int defaultPriority = 0;
    /// <summary>
    /// Screen-space y offset subtracted from the top slot's y while the bound enemy is locked on.
    /// </summary>
    private int lockOnUpPos = 20;
    
    /// <summary>
    /// Icon scale by attack turn: index 0 is the next unit to act, and turns of 4 or more reuse the
    /// last entry.
    /// </summary>
    private float[] turnScaleData = { 1.08f, 0.95040005f, 0.89640003f, 0.81000006f };
    /// <summary>
    /// Multipliers of the per-slot spacing used to place an icon with attack turn 1 to 3; higher
    /// turns extend the last value by 0.85 per extra turn.
    /// </summary>
    private float[] turnScaleAcum = { 0.0f, 1.1363636f, 2.2116325f, 3.2532992f };
    /// <summary>
    /// Screen rectangles for the TOP, NEXT and LAST slots; only their xMin and yMin are read.
    /// </summary>
    private Rect[] PutInfo =
    {
        new Rect( 8,  523, 104, 104 ),
        new Rect( 117, 523, 104, 104 ),
        new Rect( 473, 523, 104, 104 )
    };

    private bool isTargetLockOn = false;
    private MitamaEffect mtmEffect;

    public LongTapCallBack callbackFunc = null;               //!< ロングタップが行えた場合のコールバック関数
    private OnUnitTurnReleaseFunc onUnitTurnReleaseFunc = null;   //!< リリース行えた場合のコールバック関数
    /// <summary>
    /// Pick-up state requested from outside through SetPickUpFlag; Update compares it with the Impl
    /// flag to detect changes.
    /// </summary>
    private bool _isPickUpUnitTurnIcon = false;
    /// <summary>
    /// Pick-up state already applied by PickupAnime, so the animation runs once per change rather
    /// than every frame.
    /// </summary>
    private bool _isPickUpUnitTurnIconImpl = false;
    //--------------------------------------------
    /**
     * ユニット
     */
    //--------------------------------------------
    public UnitBase GetUnitBase(){ return unitBase; }

    //--------------------------------------------
    /**
     * 初期化
     */
    //--------------------------------------------
    public void Init(
        UISprite still,
        BoxCollider col,
        UISprite attr,
        UISprite status,
        UISprite delay,
        UISprite uiSpriteAdditive,
        UIAtlas mAtlas,
        UIAtlas eneAtlas,
        int prio,
        MitamaEffect mtm,
        LongTapCallBack func,
        GameObject _spriteRoot,
        UISprite balloon)
    {
        // Must run before anything touches rootObject.AnimeObject, which every later method uses.
        rootObject.Init(this.gameObject);
        spriteRootObject = _spriteRoot;

        Transform root = spriteRootObject.transform;
        defTurnStillPos = new Vector3(root.localPosition.x, root.localPosition.y, root.localPosition.z);

        turnStill = still;
        // The collider object must carry a UIWidget, since its depth is set with the other layers
        // in SetPriority and CreateCollision hangs the touch component on it.
        boxColliderWid = col.gameObject.GetComponent<UIWidget>();
        attrSprite = attr;
        statusSprite = status;
        delaySprite = delay;
        this.balloonSprite = balloon;

        additiveSprite = uiSpriteAdditive;
        mitamaUIAtlas = mAtlas;
        enemyAtlas = eneAtlas;
        defaultPriority = prio;

        defaultScale = new Vector3(this.gameObject.transform.localScale.x, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);

        mtmEffect = mtm;

        // Attaches the touch component that SetOnReleaseFunc and SetOnDragOutSpriteCallback later
        // look up on the same object.
        CreateCollision();
        callbackFunc = func;
    }

    private void CreateCollision()
    {
        GameObject obj = boxColliderWid.gameObject;
        // Adds the touch component only if absent, so calling Init again does not stack duplicate
        // handlers.
        if (null == obj.GetComponent<BattleUnitTurnSpriteInteract>())
        {
            BattleUnitTurnSpriteInteract turn = obj.AddComponent<BattleUnitTurnSpriteInteract>();
            turn.SetOnFocusSpriteCallback(LongTapUnitTurn);
        }
    }

    private void LongTapUnitTurn()
    {
        if (callbackFunc != null)
        {
            // Passes the unit bound at the time of the tap, which is null once DeadEffect has run.
            callbackFunc(unitBase);
        }
    }

    //--------------------------------------------
    //! 
    //! @brief      アイコンのプライオリティを取得
    //!
    //--------------------------------------------
    public int GetStillPriority()
    {
        return turnStill.depth;
    }

    public void SetBossAtlas(BossAtlas bsAtlas)
    {
        this.bosAtlas = bsAtlas;
    }

    public void SetUnit(UnitBase unit, int maxTurn)
    {
        unitBase = unit;
        if (null != unitBase)
        {
            SetUnitInfo(maxTurn);
        }
        else
        {
            // With no unit bound, the icon is hidden; attribute alpha is still reset here.
            SetEnable(false);
        }
    }

    public void SetEnable(bool isEnable)
    {
        turnStill.alpha = 1.0f;
        attrSprite.alpha    = 1.0f;
        // A player unit whose turn is now (attack turn 0) shows no attribute ring; UpdateTurnInfo
        // and SetUnitInfo apply the same rule.
        if (null != unitBase && !unitBase.isEnemy && unitBase.attackTurn == 0)
        {
            attrSprite.alpha = 0;
        }

        // SetUnitInfo deactivates the icon and nothing else in this class reactivates it, so
        // callers show the icon through this method after SetUnit.
        rootObject.AnimeObject.SetActive(isEnable);
        additiveSprite.alpha = 0;
    }

    public void SetPriority()
    {
        if (null != unitBase)
        {
            int priority = unitBase.attackTurn;
            // Each turn step moves the base depth by 5 and the layers span base-1 to base+3, so
            // neighbouring icons never interleave; lower turns sit higher. Example: attack turn 0
            // with defaultPriority 10 gives base 65, balloon 64, portrait 65, collider, ring and
            // additive 66, status and delay 67, effect 68 and 67.
            int defPrio = 5 * (11 - priority) + defaultPriority;
            balloonSprite.depth = defPrio -1;
            turnStill.depth = defPrio;
            boxColliderWid.depth = defPrio + 1;
            attrSprite.depth = defPrio + 1;
            statusSprite.depth = defPrio + 2;
            additiveSprite.depth = defPrio + 1;
            delaySprite.depth = defPrio + 2;
            mtmEffect.SetPriority(defPrio + 3, defPrio + 2);
        }
    }

    //--------------------------------------------
    // プレイヤーの順番到達のエフェクトの再生
    // @param[in] isActive  再生
    //--------------------------------------------
    public void SetActivePlayer(bool isActive)
    {
        mtmEffect.SetActivePlayer(isActive);
    }

    //--------------------------------------------
    //! 
    //! @brief      ユニット情報のリセット
    //!
    //--------------------------------------------
    private void SetUnitInfo(int maxTurn)
    {
        // Hidden and reset first so the icon does not flash with old sprites while the new atlas
        // is assigned.
        rootObject.AnimeObject.SetActive(false);

        rootObject.ResetTransform();

        UnitAtlas ua = null;
        attrSprite.alpha = 1.0f;

        if (null == unitBase) { return; }
        bool isMitamaEnemy = false;
        if (!unitBase.IsEnableAction())
        {
            // Only switches the status marker on; UpdateUnitInfo, reached through UpdateTurnInfo
            // at the end, sets it both ways.
            statusSprite.gameObject.SetActive(true);
        }
        if (unitBase.unitType == UnitBase.UnitType.UT_PLAYER) {
            ua = new UnitAtlas();
            ua.uiAtlas = mitamaUIAtlas;
            ua.turnSpriteName = MitamaUtil.GetMitama_S_FileName(unitBase.identify);
            if (0 == unitBase.attackTurn)
            {
                attrSprite.alpha = 0;
            }
        }
        else if (unitBase.unitType == UnitBase.UnitType.UT_BOSS_P)
        {
            // Boss parts take their panel sprite from the boss atlas by part index, so
            // SetBossAtlas must have been called before such a unit is bound.
            UnitBossParts bp = (UnitBossParts)unitBase;
            ua = new UnitAtlas();
            ua.uiAtlas = bosAtlas.uiAtlas;
            ua.turnSpriteName = bosAtlas.partsSprites[bp.partsIndex].partsPanelSpriteName;
        }
        else
        {
            // Any unit that is neither a player nor a boss part is cast to UnitEnemy here.
            UnitEnemy ue = (UnitEnemy)unitBase;
            if (ue.isBoss)
            {
                // A boss enemy uses the boss atlas object itself as its UnitAtlas, including its
                // own turn sprite name.
                ua = bosAtlas;
            }
            else
            {
                ua = new UnitAtlas();
                ua.uiAtlas = enemyAtlas;

                if (ue.isEnemyMitama)
                {
                    ua.turnSpriteName = BattleUtil.GetEnemyMitamaTurnName(ue.identify);
                }
                else
                {
                    ua.turnSpriteName = BattleUtil.GetEnemyTurnName(ue.identify);
                }

                isMitamaEnemy = ue.isEnemyMitama;
            }
        }

        if (unitBase.unitType != UnitBase.UnitType.UT_PLAYER)
        {
            // The additive highlight used by BlinkUp is only kept active for player units.
            additiveSprite.gameObject.SetActive(false);
        }
        else
        {
            additiveSprite.gameObject.SetActive(true);
        }

        UISprite sp;
        sp = turnStill.gameObject.GetComponent<UISprite>();
        sp.atlas = ua.uiAtlas;
        sp.spriteName = ua.turnSpriteName;

        // Mitama-type enemies use ring 5, other enemies ring 3, and allies their own attribute
        // value; for example attribute 2 gives the sprite name com_prt_circle_02.
        int tmpattribute = 0;
        if (true == isMitamaEnemy)
        {
            tmpattribute = 5;
        }
        else
        {
            tmpattribute = unitBase.isEnemy ? 3 : (int)unitBase.attribute;
        }

        string spriteName = string.Format("com_prt_circle_{0:00}", tmpattribute);
        attrSprite.spriteName = spriteName;
        if (unitBase.unitType == UnitBase.UnitType.UT_PLAYER)
        {
            attrSprite.atlas = mitamaUIAtlas;
            additiveSprite.atlas = mitamaUIAtlas;
        }
        else if (unitBase.unitType == UnitBase.UnitType.UT_ENEMY)
        {
            // Enemy rings come from the player atlas in training and from the enemy atlas
            // otherwise; boss parts and other types use the player atlas.
            if (DeckManager.Instance.IsTraining)
            {
                attrSprite.atlas = mitamaUIAtlas;
            }
            else
            {

                attrSprite.atlas = enemyAtlas;
            }
        }
        else
        {
            attrSprite.atlas = mitamaUIAtlas;
        }

        mtmEffect.SetAttribute(unitBase.attribute);

        // Forces an immediate placement without animation; isQuick is true only for the unit whose
        // turn is now.
        UpdateTurnInfo(maxTurn, unitBase.attackTurn == 0, true);
    }

    public void SetAttributeEffectActive(bool isActive)
    {
        mtmEffect.SetAttributeActive(isActive);
    }

    //--------------------------------------------
    //! 
    //! @brief      攻撃をしたユニットのターン情報を反映
    //! @brief      ひとつ前へ(移動数をDIV)
    //!
    //--------------------------------------------
    public void OffensiveStance( int maxTurn )
    {
        StartCoroutine(OffensiveStanceImpl(maxTurn));
    }

    private IEnumerator OffensiveStanceImpl( int maxTurn )
    {
        // （移動の）アニメーション時間
        float animeTime = 0.2f;

        // Uses the same slot calculation as UpdateTurnInfo, but moves to a fixed screen y of 419
        // rather than the top slot's y.
        int turnNo = unitBase.attackTurn;
        int div = maxTurn > 0 ? maxTurn : 1;
        // X position
        int diffX = Mathf.Min((int)(PutInfo[(int)PUT_TYPE.LAST].xMin - (PutInfo[(int)PUT_TYPE.NEXT].xMin + 1)) / div, 88);

        int PosX = 0;
        //goto targetPut
        if (turnNo == 0)
        {
            PosX = (int)PutInfo[(int)PUT_TYPE.TOP].xMin;
        }
        else if (turnNo == maxTurn)
        {
            PosX = (int)PutInfo[(int)PUT_TYPE.LAST].xMin;
        }
        else
        {
            float scaleFactor = turnNo <= turnScaleAcum.Length - 1 ? turnScaleAcum[turnNo - 1] : turnScaleAcum[turnScaleAcum.Length - 1] + (turnNo - turnScaleAcum.Length) * 0.85f;
            PosX = (int)(PutInfo[(int)PUT_TYPE.NEXT].xMin + diffX * scaleFactor);
        }

        Vector2 toPos = new Vector2((float)PosX, 419);
        
        UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos);
        UIAnimeManager.Instance.RequestAnime(rootObject.AnimeObject, param);

        //Other
        UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, animeTime, 0f);
        // Every child sprite fades out over the same time, except the additive sprite, which is
        // cleared at once.
        UISprite[] sp = gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite spr in sp)
        {
            if (spr != additiveSprite)
            {
                UIAnimeManager.Instance.RequestAnime(spr.gameObject, paramF);
            }
            else
            {
                spr.alpha = 0.0f;
            }
        }

        // Waits for the move and fade to end before jumping the icon to its return position.
        yield return new WaitForSeconds(animeTime);

        FinishOffensiveStance();
        // The coroutine ends after a further 0.3 seconds.
        yield return new WaitForSeconds(0.3f);
    }

    private void OnReleaseSpriteCallback()
    {
        // Passes the unit bound at release time, which may be null after death.
        if (onUnitTurnReleaseFunc != null)
        {
            onUnitTurnReleaseFunc(unitBase);
        }
    }

    public void SetOnReleaseFunc(OnUnitTurnReleaseFunc func)
    {
        onUnitTurnReleaseFunc = func;
        // Relies on the touch component added by CreateCollision, so Init must have run first.
        BattleUnitTurnSpriteInteract unit = boxColliderWid.gameObject.GetComponent<BattleUnitTurnSpriteInteract>();
        unit.SetOnReleaseSpriteCallback(OnReleaseSpriteCallback);
    }

    public void SetOnDragOutSpriteCallback(BattleUnitTurnSpriteInteract.OnDragOutSpriteCallback func)
    {
        BattleUnitTurnSpriteInteract unit = boxColliderWid.gameObject.GetComponent<BattleUnitTurnSpriteInteract>();
        unit.SetOnDragOutSpriteCallback(func);
    }

    private void FinishOffensiveStance()
    {
        int backx = 459;
        int backy = (int)PutInfo[(int)PUT_TYPE.TOP].yMin;

        Vector3 orgPos = rootObject.AnimeObject.transform.localPosition;
        // Snaps to screen point (459, top slot y) and keeps the current z; the faded sprites stay
        // transparent until UpdateTurnInfo sets their alpha back to 1.
        Vector3 backPos = UIManager.ScreenToWorldPoint((float)backx, (float)backy);
        Vector3 localPos = new Vector3(backPos.x, backPos.y, orgPos.z);
        rootObject.AnimeObject.transform.localPosition = localPos;
    }

    //--------------------------------------------
    // @brief      アイコンの中心位置の取得
    //--------------------------------------------
    public Vector3 GetTurnSpritePos()
    {
        Vector3[] corners = turnStill.worldCorners;
        // Corners 0 and 2 are diagonally opposite, so their midpoint is the portrait's centre in
        // world space.
        Vector3 pos = new Vector3((corners[0].x + corners[2].x) / 2, (corners[0].y + corners[2].y) / 2, (corners[0].z + corners[2].z) / 2);
        return pos;
    }

    //--------------------------------------------
    // @brief      アイコンの親のスケールの取得
    //--------------------------------------------
    public Vector3 GetTurnSpriteScale()
    {
        return turnStill.gameObject.transform.parent.localScale;
    }
    
    //--------------------------------------------
    //! 
    //! @brief      加算スプライトの点滅
    //!
    //--------------------------------------------
    public IEnumerator BlinkUp()
    {
        // Must be run with StartCoroutine; it fades the highlight to 0.25 over 0.2 s, waits
        // slightly longer so that fade ends, then fades it back to 0.
        additiveSprite.alpha = 0;
        UIAnimeRequestParamFloat param0 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.2f, 0.25f);
        UIAnimeManager.Instance.RequestAnime(additiveSprite.gameObject, param0);
        yield return new WaitForSeconds(0.21f);
        UIAnimeRequestParamFloat param1 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.2f, 0f);
        UIAnimeManager.Instance.RequestAnime(additiveSprite.gameObject, param1);
    }

    //--------------------------------------------
    /**
     * ターン情報を反映
     * (移動数をDIV)
     */
    //--------------------------------------------
    // @BRIEF お守りのスプライト移動
    // @param[in] maxTurn 現在の最大ターン数
    // @param[in] isQuick お守りのSP役割演出を行うかを判定(ターンクイック以外で使用する場合はtrueを渡さない)
    // @param[in] force 強制的に場所更新
    //--------------------------------------------
    public void UpdateTurnInfo( int maxTurn, bool isQuick, bool force = false )
    {
        // Nothing is positioned while no unit is bound, including after DeadEffect clears it.
        if (null == unitBase) { return; }

        UpdateUnitInfo();

        SetPriority();
        int turnNo = unitBase.attackTurn;
        // A max turn of 0 or less divides by 1 to avoid division by zero.
        int div = maxTurn > 0 ? maxTurn : 1;
        int diffX = Mathf.Min((int)(PutInfo[(int)PUT_TYPE.LAST].xMin - (PutInfo[(int)PUT_TYPE.NEXT].xMin + 1)) / div, 88);

        int PosX = 0;
        //goto targetPut
        if (turnNo == 0)
        {
            // Turn 0 goes to the TOP slot, a turn equal to maxTurn to LAST, and anything else is
            // spread from NEXT; for maxTurn 5 and turn 2, x = 117 + 71 * 1.1363636, which
            // truncates to 197.
            PosX = (int)PutInfo[(int)PUT_TYPE.TOP].xMin;
        }
        else if (turnNo == maxTurn)
        {
            PosX = (int)PutInfo[(int)PUT_TYPE.LAST].xMin;
        }
        else
        {
            // Turns 1 to 3 read the table directly; for turn 4 the result is 3.2532992 + 0 * 0.85,
            // giving x = 117 + 71 * 3.2532992, truncated to 347 when maxTurn is 5.
            float scaleFactor = turnNo <= turnScaleAcum.Length - 1 ? turnScaleAcum[turnNo - 1] : turnScaleAcum[turnScaleAcum.Length - 1] + (turnNo - turnScaleAcum.Length) * 0.85f;
            PosX = (int)(PutInfo[(int)PUT_TYPE.NEXT].xMin + diffX * scaleFactor);
        }

        // A locked-on enemy sits 20 below the top slot's y, 503 instead of 523, matching
        // TargetLockAnime.
        int posY = isTargetLockOn ? (int)PutInfo[(int)PUT_TYPE.TOP].yMin - lockOnUpPos : (int)PutInfo[(int)PUT_TYPE.TOP].yMin;

        // Restores full alpha on every widget, undoing the fade left by OffensiveStance.
        foreach (UIWidget spr in rootObject.AnimeObject.GetComponentsInChildren<UIWidget>())
        {
            spr.alpha = 1.0f;
        }

        // 倍率の変更
        float spriteScale = unitBase.attackTurn >= turnScaleData.Length ? turnScaleData[turnScaleData.Length - 1] : turnScaleData[unitBase.attackTurn];
        rootObject.AnimeObject.transform.localScale = new Vector3(defaultScale.x * spriteScale, defaultScale.y * spriteScale, defaultScale.z);

        // The special effect is shown only for a non-enemy whose isQuick flag is true.
        if (isQuick && !unitBase.isEnemy)
        {
            mtmEffect.SetEnable(true);
        }
        else
        {
            mtmEffect.SetEnable(false);
        }

        attrSprite.alpha = (unitBase.attackTurn == 0 && !unitBase.isEnemy)? 0.0f : 1.0f;
        additiveSprite.alpha = 0.0f;

        // アニメーション無く当たり判定等の為に先に移動
        Vector3 orgPos = rootObject.AnimeObject.transform.localPosition;
        Vector3 backPos = UIManager.ScreenToWorldPoint((float)PosX, (float)posY);
        Vector3 localPos = new Vector3(backPos.x, backPos.y, orgPos.z);
        if (force)
        {
            // With force the icon jumps there at once; otherwise the screen-position animation
            // takes 0.15 seconds.
            rootObject.AnimeObject.transform.localPosition = localPos;
        }
        else
        {
            float animeTime = 0.15f;
            Vector2 toPos = new Vector2(PosX, posY);

            UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos);
            UIAnimeManager.Instance.RequestAnime(rootObject.AnimeObject, param);
        }
    }

    private void FinishUpdateUnitTurn()
    {
        if (turnShiftAnimeCallback != null)
        {
            turnShiftAnimeCallback();
            // Cleared after the call, so each registered callback fires at most once.
            turnShiftAnimeCallback = null;
        }
    }

    public void UpdateUnitInfo()
    {
        if (null != unitBase)
        {
            statusSprite.gameObject.SetActive(!unitBase.IsEnableAction());
            // The delay marker is shown only for enemies.
            delaySprite.gameObject.SetActive(unitBase.IsDelay() && unitBase.isEnemy);
        }
    }

    //--------------------------------------------
    //! 
    //! @brief      撃破時の演出
    //!
    //--------------------------------------------
    public void DeadEffect()
    {
        if (false == isPlayingDeadEff)
        {
            isPlayingDeadEff = true;
            // When inactive no coroutine can start, so the icon is cleared and hidden at once
            // without the shrink animation.
            if (gameObject.activeInHierarchy)
            {
                // The shrink animation calls FinishDeadEffect by name when it ends, which hides
                // the icon and clears the flag.
                StartCoroutine(DeadEffectImpl());
            }
            else
            {
                unitBase = null;
                FinishDeadEffect();
            }
        }
    }

    public bool IsPlayingDeadEffect()
    {
        return isPlayingDeadEff;
    }

    private IEnumerator DeadEffectImpl()
    {
        float animeTime = 0.15f;
        Vector3 toScl = new Vector3(0.3f, 0.3f, 1.0f);

        UIAnimeRequestParamVector paramV = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, animeTime, toScl, this, "FinishDeadEffect");
        UIAnimeManager.Instance.RequestAnime(rootObject.AnimeObject, paramV);
        // Unbinding the unit straight away stops Update and UpdateTurnInfo from acting on the
        // dying unit while the shrink plays.
        unitBase = null;
        yield return null;
    }

    //--------------------------------------------
    //! 
    //! @brief      撃破時の演出が終了した時のセットアップ
    //!
    //--------------------------------------------
    private void FinishDeadEffect()
    {
        rootObject.AnimeObject.SetActive(false);
        // Restores the transform after the shrink so the icon can be reused for the next unit.
        rootObject.ResetTransform();
        isPlayingDeadEff = false;
    }
    
    /// <summary> ピックアップ時のアイコンの演出 </summary>
    private void PickupAnime( bool isLockOn )
    {
        float animeTime = 0.03f;
        float spriteY = 70.0f;

        // 自身から強制的に移動
        Vector3 orgPos = defTurnStillPos;
        float x = orgPos.x;
        // The lift is 70 image pixels converted by the screen ratio and added to the stored
        // baseline y; unlocking returns exactly to the baseline.
        float y = isLockOn ? orgPos.y + (spriteY * UIManager.Instance.ImageToScreenRatio) : orgPos.y;
        float z = orgPos.z;
        Vector3 toPos = new Vector3(x, y, z);

        UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime, toPos);
        UIAnimeManager.Instance.RequestAnime(spriteRootObject, param);

        // フキダシ表示
        if (isLockOn)
        {
            // The balloon starts transparent before activation so the fade-in does not begin with
            // a frame at full alpha.
            balloonSprite.alpha = 0f;
            balloonSprite.gameObject.SetActive(true);

            UIAnimeRequestParamFloat param2 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, animeTime, 1f);
            UIAnimeManager.Instance.RequestAnime(balloonSprite.gameObject, param2);
        }
        else
        {
            balloonSprite.gameObject.SetActive(false);
        }
    }

    //--------------------------------------------
    //! 
    //! @brief      ロックオン時のターン演出
    //!
    //--------------------------------------------
    private void TargetLockAnime( bool isLockOn )
    {
        Vector3 orgPos = rootObject.AnimeObject.transform.localPosition;
        float x = orgPos.x;
        // Only the resulting world y is used; the current local x and z are kept, so the slot
        // position set by UpdateTurnInfo is unchanged.
        float y = isLockOn ? PutInfo[(int)PUT_TYPE.TOP].yMin -lockOnUpPos : PutInfo[(int)PUT_TYPE.TOP].yMin;
        float z = orgPos.z;

        Vector3 toPos = UIManager.ScreenToWorldPoint(new Vector3(x, y, z));
        toPos = new Vector3(orgPos.x, toPos.y, orgPos.z);
        float animeTime = 0.2f;

        UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, animeTime, toPos);
        UIAnimeManager.Instance.RequestAnime(rootObject.AnimeObject, param);
    }

    public void SetPickUpFlag(bool flag)
    {
        // Takes effect on the next Update, and only for non-enemy units.
        _isPickUpUnitTurnIcon = flag;
    }

    public void ResetPickupAnime()
    {
        // Clears both flags so Update does not replay the drop animation, and snaps the sprite
        // root back without animating.
        _isPickUpUnitTurnIconImpl = false;
        _isPickUpUnitTurnIcon = false;
        spriteRootObject.transform.localPosition = defTurnStillPos;
        balloonSprite.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (null != unitBase)
        {
            if (unitBase.isEnemy)
            {
                // isEnemy is taken to mean the unit is a UnitEnemy; the cast throws otherwise.
                UnitEnemy enemy = (UnitEnemy)unitBase;
                if (enemy.isLockOn)
                {
                    // Lock-on is edge-triggered: the animation runs only when the enemy's lock-on
                    // flag differs from the cached state.
                    if (!isTargetLockOn)
                    {
                        isTargetLockOn = true;
                        TargetLockAnime(true);
                    }
                }
                else
                {
                    if (isTargetLockOn)
                    {
                        isTargetLockOn = false;
                        TargetLockAnime(false);
                    }
                }
            }
            else
            {
                if (_isPickUpUnitTurnIcon)
                {
                    if (!_isPickUpUnitTurnIconImpl)
                    {
                        _isPickUpUnitTurnIconImpl = true;

                        PickupAnime(true);
                    }
                }
                else
                {
                    if (_isPickUpUnitTurnIconImpl)
                    {
                        _isPickUpUnitTurnIconImpl = false;

                        PickupAnime(false);
                    }
                }
            }
        }
    }
}
