/*
 * Plays a one-second intro animation for a NEW mark, then makes the caller's own mark blink at
 * intervals. StartNewMrkAnimation builds three hidden sprites under a new panel root: a copy of
 * the mark, an additive-atlas copy and a light sprite. FixedUpdate advances animeTimer, and each
 * Update method compares it with its own key times to write scale, alpha or rotation.
 * UpdateAlphaAdditive ends the intro after ALL_ANIME_TIME: it destroys the objects and invokes the
 * callback. The same timer then runs on to SPRITE_ANIME_START_KEY_SEC, after which UpdateIconSpr
 * cycles the original mark's sprite names, pausing NEXT_ANIME_WAIT_SEC between cycles; ForceFinish
 * jumps straight to this blinking stage.
 */
#define ENABLE_LOG

using UnityEngine;

//============================================================
/// <summary>
/// NEWマーク アニメーションクラス
/// </summary>
//============================================================
public class NewMrkEffect
    :MonoBehaviour
{
    //==================================================================
    public delegate void FinishNewMrkAnimationCallbackFunc();

    //==================================================================
    private const float SEC_PER_FRAME   = 0.033333335f;   // 1フレームの秒数
    /// <summary>
    /// Intro length: UpdateAlphaAdditive tears the effect down on the first tick where animeTimer
    /// passes this value.
    /// </summary>
    private const float ALL_ANIME_TIME  = 1.000000f;   // 全体のアニメーション時間

    /// <summary>
    /// UpdateScale moves the copy's x/y scale factor from START_SCALE at 0 s to FIRST_SCALE at
    /// FIRST_KEY_SEC, then up to SECOND_SCALE at SECOND_KEY_SEC, dipping below 1 before settling.
    /// </summary>
    private const float START_SCALE     = 2.000000f;   // 開始スケール
    private const float FIRST_SCALE     = 0.750000f;   // 最初のキーのスケール
    private const float SECOND_SCALE    = 1.000000f;   // 2番目のキーのスケール

    /// <summary>
    /// Key times on animeTimer: the copy fades in and shrinks until FIRST_KEY_SEC, the additive
    /// copy fades in from SECOND_KEY_SEC to THIRD_KEY_SEC, holds until FOURTH_KEY_SEC and fades out
    /// until ALL_ANIME_TIME.
    /// </summary>
    private const float FIRST_KEY_SEC   = 0.23333335f;   // 最初のキーの秒数
    private const float SECOND_KEY_SEC  = 0.300000f;   // 2番目のキーの秒数
    private const float THIRD_KEY_SEC   = 0.40000004f;   // 3番目のキーの秒数
    private const float FOURTH_KEY_SEC  = 0.7666667f;   // 4番目のキーの秒数

    private const float LIGHT_EFF_START_SCALE    = 0.5f;   // 光エフェクトの開始スケール
    private const float LIGHT_EFF_FIRST_SCALE    = 0.8f;   // 光エフェクトの最初のスケール
    private const float LIGHT_EFF_FINISH_SCALE   = 1.2f;   // 光エフェクトのスケール

    /// <summary>
    /// The light sprite is animated only between LIGHT_EFF_START_KEY_SEC and
    /// LIGHT_EFF_FINISH_KEY_SEC, about 0.367 s to 0.733 s; outside this window its update methods
    /// return early.
    /// </summary>
    private const float LIGHT_EFF_START_KEY_SEC  = 0.36666667f;   // 光エフェクトの開始キー
    private const float LIGHT_EFF_FIRST_KEY_SEC  = 0.6f;        // 光エフェクトの最初キー
    private const float LIGHT_EFF_FINISH_KEY_SEC = 0.73333335f;   // 光エフェクトの終了キー

    /// <summary>
    /// Value animeTimer must reach before the first blink; since the intro ends just after 1.0 s,
    /// this leaves about 1.8 s of stillness. StartSpriteAnimation sets the timer straight to it.
    /// </summary>
    private const float SPRITE_ANIME_START_KEY_SEC = 2.8000002f;     // マークの点滅アニメのキー
    /// <summary>
    /// Each blink cycle swaps SPRITE_NUM images at this interval, about 7 × 0.0667 = 0.47 s per
    /// cycle.
    /// </summary>
    private const float SEC_PER_SPR     = 0.06666667f;          // 1枚の画像当たりの秒数
    private const float NEXT_ANIME_WAIT_SEC = 4.0f;             // NEWマークアニメーションが終わってから点滅し始めるまでの時間
    private const int SPRITE_NUM        = 7;                    // 画像枚数
    //==================================================================
    private FinishNewMrkAnimationCallbackFunc   callbackFunc = null;    // コールバック
    /// <summary>
    /// Panel object made in CreateMrk that holds the effect sprites; it is set to null when the
    /// intro ends, and UpdatePos and ForceFinish test it for null.
    /// </summary>
    private GameObject  rootObj = null;                 // ルートオブジェクト
    /// <summary>
    /// Caller's mark: its world position anchors the effect, and its UISprite is what the blink
    /// cycle renames.
    /// </summary>
    private GameObject  orgNewMrkObj = null;            // 元になるNEWマークオブジェクト
    /// <summary>
    /// Shared clock for all stages: 0 to ALL_ANIME_TIME during the intro, then on to
    /// SPRITE_ANIME_START_KEY_SEC; it is no longer advanced once the blinking stage has begun.
    /// </summary>
    private float   animeTimer  = 0.0f;                 // アニメーション時間計測用タイマー
    /// <summary>
    /// True once the intro has ended or StartSpriteAnimation has run; it closes the intro branch of
    /// FixedUpdate and opens the blink stages.
    /// </summary>
    private bool    isFinish = false;                   // 演出終了
    /// <summary>
    /// When true, FixedUpdate calls UpdatePos on every intro tick.
    /// </summary>
    private bool    isList = false;                     // リストで表示されているか
    /// <summary>
    /// World position read once from the caller's mark in CreateMrk and not refreshed afterwards.
    /// </summary>
    private Vector3 mrkWorldPos = Vector3.zero;         // マークのワールド位置

    private GameObject   newMrkObj = null;              // NEWマークオブジェクト
    private UISprite    uiSprite = null;                // NEWマークのUISprite

    private GameObject   newMrkObj_Additive = null;     // NEWマーク白表示用オブジェクト
    private UISprite    uiSprite_Additive = null;       // NEWマーク白表示用UISprite

    private GameObject   lightEffObj = null;            // 光エフェクトオブジェクト
    private UISprite    uiSprite_Lighting = null;       // 光エフェクトのUISprite

    /// <summary>
    /// Scale the copy had when created; UpdateScale multiplies only its x and y, keeping z.
    /// </summary>
    private Vector3     defScale = Vector3.one;         // マークのデフォルトのスケール
    private Vector3     defScaleLight = Vector3.one;    // 光エフェクトのデフォルトスケール
    /// <summary>
    /// Rotation the light sprite had when created; UpdateLightEffRotation composes its z spin on
    /// top of it.
    /// </summary>
    private Quaternion  defRotLight = new Quaternion(); // 光エフェクトのデフォルト回転

    private float       sprDispTimer = 0.0f;            // 点滅アニメーション用カウンタ
    /// <summary>
    /// Counts the pause between blink cycles; it is reset when a cycle ends and when the pause
    /// elapses.
    /// </summary>
    private float       waitTimer = 0.0f;               // 次のアニメーションを始めるまでのカウンタ
    /// <summary>
    /// True while a blink cycle runs; UpdateIconSpr clears it after the last image.
    /// </summary>
    private bool        isStartSprAnime = false;        // 点滅アニメ開始フラグ
    /// <summary>
    /// True once the blinking stage has begun; from then on FixedUpdate alternates blink cycles
    /// with NEXT_ANIME_WAIT_SEC pauses.
    /// </summary>
    private bool        isStartFirstAnime = false;      // 最初のアニメーションスタートフラグ
    /// <summary>
    /// Image index for the blink: shown as 1 to 6, wrapping to 0 on the seventh swap.
    /// </summary>
    private int         sprIndex = 0;                   // 画像インデックス

    //--------------------------------------------------------------
    /// <summary>
    /// アニメ終了時のコールバック関数セット
    /// </summary>
    //--------------------------------------------------------------
    public void SetFinishNewMrkAnimationCallbackFunc(FinishNewMrkAnimationCallbackFunc func)
    {
        // The callback runs once, when UpdateAlphaAdditive ends the intro; ForceFinish does not
        // call it.
        callbackFunc = func;
    }


    //--------------------------------------------------------------
    /// <summary>
    /// NEW マーク アニメーション開始
    /// _parentObj の下にNEWマークを作る。
    /// </summary>
    //--------------------------------------------------------------
    public void StartNewMrkAnimation( UILayer layer, RECTS16 rect, GameObject _parentObj, GameObject originalNewMrk, bool _isList = false )
    {
        /////////////////////////////////////
        // 共通マーク
        CreateMrk( layer, rect, _parentObj, originalNewMrk, _isList );
    }


    //--------------------------------------------------------------
    /// <summary>
    /// マーク作成
    /// </summary>
    //--------------------------------------------------------------
    private void CreateMrk( UILayer layer, RECTS16 rect, GameObject _parentObj, GameObject originalNewMrk, bool _isList )
    {
        // The root gets its own UIPanel, whose depth is then copied from the new mark sprite.
        rootObj = new GameObject("newMrkRoot");
        UIPanel rootObjPanel = rootObj.AddComponent<UIPanel>();

        isList = _isList;
        orgNewMrkObj = originalNewMrk;

        // 今回作成したマークのワールド位置を保存
        mrkWorldPos = originalNewMrk.transform.position;

         // NEW マークスプライト作成
        UILayoutSprite param = new UILayoutSprite( layer, "com_icon_new_00", rect.x + (rect.w/2), rect.y + (rect.h/2), true);
        // The copy is centred on rect: x = rect.x + rect.w/2, so x 100 and w 40 give 120.
        newMrkObj = UIManager.Instance.CreateSprite(param);
        newMrkObj.name = "CreatedInNewMrkEffect";

        // スケール調整
        uiSprite = newMrkObj.GetComponent<UISprite>();
        defScale = newMrkObj.transform.localScale;


        // ルートオブジェクトとくっつける.
        UISprite sprite = newMrkObj.GetComponent<UISprite>();
        rootObjPanel.depth = sprite.depth;  // 親のデプスを渡す。
        // The root must take the copy's parent before the copy is reparented below, since
        // afterwards newMrkObj.transform.parent is the root itself.
        rootObj.transform.parent = newMrkObj.transform.parent;
        rootObj.transform.localPosition= new Vector3(0, 0, 0);
        rootObj.transform.localScale= new Vector3(1.0f, 1.0f, 1.0f);

        // Setting Transform.parent keeps the world position, so the copy stays where CreateSprite
        // placed it.
        newMrkObj.transform.parent = rootObj.transform;

        // 表示はしない
        uiSprite.alpha = 0.0f;
        //////////////////////////////////////
        newMrkObj_Additive = null;
        uiSprite_Additive = null;

        {
            UILayoutSprite param2 = new UILayoutSprite( layer, "com_icon_new_00", rect.x + (rect.w/2), rect.y + (rect.h/2), true);
            // This sprite differs from the first only in its atlas, the additive one AtlasManager
            // returns for the common UI atlas; it stays hidden until UpdateAlphaAdditive raises
            // its alpha from SECOND_KEY_SEC.
            UIAtlas addiAtlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UICommonAtlas);
            param2.uiAtlas = addiAtlas;

            newMrkObj_Additive = UIManager.Instance.CreateSprite(param2);
            uiSprite_Additive = newMrkObj_Additive.GetComponent<UISprite>();

            // ルートオブジェクトとくっつける.
            UIManager.RelateParentChild(rootObj, newMrkObj_Additive, false);

            // 表示はもちろんしない。
            uiSprite_Additive.alpha = 0.0f;
        }
        //////////////////////////////////////
        //二つ目（光エフェクト）
        lightEffObj = null;
        uiSprite_Lighting = null;
        {
            // Light sprite, a different image on the same additive atlas; its default scale and
            // rotation are saved as the base for UpdateLightEffScale and UpdateLightEffRotation.
            UILayoutSprite param3 = new UILayoutSprite( layer, "com_icon_new_eff", rect.x + (rect.w/2), rect.y + (rect.h/2), true);
            UIAtlas addiAtlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UICommonAtlas);
            param3.uiAtlas = addiAtlas;

            lightEffObj = UIManager.Instance.CreateSprite(param3);
            uiSprite_Lighting = lightEffObj.GetComponent<UISprite>();

            // スケールとか回転保存
            defScaleLight = lightEffObj.transform.localScale;
            defRotLight = lightEffObj.transform.localRotation;

            // ルートオブジェクトとくっつける.
            UIManager.RelateParentChild(rootObj, lightEffObj, false);

            // 表示はもちろんしない。
            uiSprite_Lighting.alpha = 0.0f;
        }

        SoundManager.Instance.PlaySE( E_SE.ETC_CNTUP, 0.5f );
    }

    //-----------------------------------------------------
    /// <summary>
    /// 位置更新
    /// 表示が移動しない場合、updateを止める。
    /// </summary>
    //-----------------------------------------------------
    private void UpdatePos()
    {
        // rootObj is null before CreateMrk and after the intro ends, so the sprites are written
        // only while the effect exists.
        if( rootObj != null )
        {
            // All three sprites are set each tick to the world position saved from the caller's
            // mark.
            newMrkObj.transform.position = new Vector3( mrkWorldPos.x, mrkWorldPos.y, mrkWorldPos.z );
            newMrkObj_Additive.transform.position = new Vector3( mrkWorldPos.x, mrkWorldPos.y, mrkWorldPos.z );
            lightEffObj.transform.position = new Vector3( mrkWorldPos.x, mrkWorldPos.y, mrkWorldPos.z );
        }
    }


    //------------------------------------------------------
    /// <summary>
    /// スケール更新
    /// y = ax + b　により表示サイズを求める。
    /// キーが0.023秒なので、フレーム数を30FPSだとして求めた。
    /// 全数フレーム 30(60*0.500000)で算出している。
    /// <summary>
    //------------------------------------------------------
    private void UpdateScale()
    {
        ////////////////////////////
        // 開始キーが終わっていたら帰る。
        if( animeTimer > SECOND_KEY_SEC )
            return;

        ////////////////////////
        // 1つ目のキー
        if( animeTimer <= FIRST_KEY_SEC )
        {
            // First key falls from START_SCALE to FIRST_SCALE: a = (2.0 - 0.75) / (0 - 0.2333) ≈
            // -5.36 and b = 2.0, so t = 0.1 gives about 1.46 and t = 0.2333 gives 0.75.
            float a = (START_SCALE - FIRST_SCALE)/(0.0f - FIRST_KEY_SEC);
            float b = START_SCALE;

            float y = a * animeTimer + b;

            newMrkObj.transform.localScale = new Vector3( defScale.x * y, defScale.y * y, defScale.z );
        }
        ////////////////////////
        // 2つ目のキー
        else if( animeTimer <= SECOND_KEY_SEC )
        {
            // Second key rises back: a = 0.25 / 0.0667 = 3.75 and b = 0.75 - 3.75 × 0.2333 =
            // -0.125, so t = 0.3 gives 1.0.
            float a = (SECOND_SCALE - FIRST_SCALE)/(SECOND_KEY_SEC - FIRST_KEY_SEC);
            float b = FIRST_SCALE - a * FIRST_KEY_SEC;

            float y = a * animeTimer + b;

            newMrkObj.transform.localScale = new Vector3( defScale.x * y, defScale.y * y, defScale.z );
        }
    }

    //------------------------------------------------------
    /// <summary>
    /// ALPHA更新
    /// y = ax + b　により表示サイズを求める。
    /// キーが0.130000秒なので、フレーム数を30FPSだとして求めた。
    /// 全数フレーム 30(60*0.500000)で算出している。
    /// <summary>
    //------------------------------------------------------
    private void UpdateAlpha()
    {
        ////////////////////////////
        // 0.233キー以降は帰る。
        if( FIRST_KEY_SEC < animeTimer)
        {
            // Alpha is written as 1 on every tick after the fade, so the copy ends fully opaque
            // even if no tick landed exactly on FIRST_KEY_SEC.
            uiSprite.alpha = 1.0f;
            return;
        }

        // Linear fade-in over the first key: t = 0.1167 gives 0.5.
        float a = (1.0f - 0.0f)/(FIRST_KEY_SEC);
        float y = a * animeTimer;

        uiSprite.alpha = y;
    }



    //------------------------------------------------------
    /// <summary>
    /// ALPHA加算モード用ALPHA更新
    /// y = ax + b　により表示サイズを求める。
    /// キーが0.130000秒なので、フレーム数を30FPSだとして求めた。
    /// 全数フレーム30(60*0.500000)で算出している。
    /// <summary>
    //------------------------------------------------------
    private void UpdateAlphaAdditive()
    {
        ////////////////////////////
        // 2つ目のキーが終わっていたら帰る。
        if( animeTimer < SECOND_KEY_SEC)
            return;

        ////////////////////////////
        // アニメーション終わっていたら終了
        if( ALL_ANIME_TIME < animeTimer)
        {
            // 表示を消す。
            uiSprite_Additive.alpha = 0.0f;

            // 終了フラグ
            isFinish = true;
            // オブジェクト削除
            Object.Destroy(newMrkObj_Additive);
            // Destroying the root also removes the mark copy, which CreateMrk reparented under it.
            Object.Destroy(rootObj);
            // Nulling rootObj makes UpdatePos, called later in the same tick, and ForceFinish skip
            // the destroyed root.
            rootObj = null;

            // コールバック起動。
            if( callbackFunc != null )
                callbackFunc();

            return;
        }

        float y;

        ////////////////////////
        // 1つ目のキー
        if( animeTimer <= THIRD_KEY_SEC )
        {
            // Fade-in: a = 1 / (0.4 - 0.3) = 10, so t = 0.35 gives 0.5.
            float a = (1.0f - 0.0f)/(THIRD_KEY_SEC - SECOND_KEY_SEC);
            y = a * (animeTimer - SECOND_KEY_SEC);

            uiSprite_Additive.alpha = y;
        }
        ////////////////////////
        // 2つ目のキー
        else if( animeTimer <= FOURTH_KEY_SEC )
        {
            // Held fully lit from THIRD_KEY_SEC to FOURTH_KEY_SEC.
            uiSprite_Additive.alpha = 1.0f;
        }
        ////////////////////////
        // 3つ目のキー
        else if( animeTimer <= ALL_ANIME_TIME )
        {
            // Fade-out: a = -1 / (1.0 - 0.7667) ≈ -4.29 and b ≈ 4.29, so t = 0.8833 gives about
            // 0.5 and t = 1.0 gives 0.
            float a = (0.0f - 1.0f)/(1.0f - FOURTH_KEY_SEC);
            float b = 1.0f - a * FOURTH_KEY_SEC; //要はこれ。y = a*x + bへ x = FOURTH_KEY_SEC を代入しyは１なので・・・

            y = a * animeTimer + b;

            uiSprite_Additive.alpha = y;
        }
    }


    //------------------------------------------------------
    /// <summary>
    /// 光エフェクトスケール更新
    /// </summary>
    //------------------------------------------------------
    private void UpdateLightEffScale()
    {
        ////////////////////////////
        // 開始キーが終わっていたら帰る。
        if( animeTimer < LIGHT_EFF_START_KEY_SEC )
            return;

        ////////////////////////////
        // 光アニメーション終わっていたら終了
        if( LIGHT_EFF_FINISH_KEY_SEC < animeTimer)
        {
            // 表示を消す。
            UISprite addiSpr = lightEffObj.GetComponent<UISprite>();
            // UpdateLightEffAlpha stops writing after the finish key, so this is where the light
            // sprite is hidden once its window has passed; the alpha is rewritten as 0 on each
            // later intro tick.
            addiSpr.alpha = 0.0f;

            return;
        }

        ////////////////////////
        // 1つ目のキー
        if( animeTimer <= LIGHT_EFF_FIRST_KEY_SEC )
        {
            float a = (LIGHT_EFF_FIRST_SCALE - LIGHT_EFF_START_SCALE)/(LIGHT_EFF_FIRST_KEY_SEC - LIGHT_EFF_START_KEY_SEC);
            float b = LIGHT_EFF_START_SCALE - a * LIGHT_EFF_START_KEY_SEC;

            float y = a * animeTimer + b;

            lightEffObj.transform.localScale = new Vector3( defScaleLight.x * y, defScaleLight.y * y, defScaleLight.z );
        }
        ////////////////////////
        // 2つ目のキー
        if( animeTimer <= LIGHT_EFF_FINISH_KEY_SEC )
        {
            // From 0.8 at LIGHT_EFF_FIRST_KEY_SEC to 1.2 at LIGHT_EFF_FINISH_KEY_SEC: a = 0.4 /
            // 0.1333 = 3.0 and b = 0.8 - 3.0 × 0.6 = -1.0.
            float a = (LIGHT_EFF_FINISH_SCALE - LIGHT_EFF_FIRST_SCALE)/(LIGHT_EFF_FINISH_KEY_SEC - LIGHT_EFF_FIRST_KEY_SEC);
            float b = LIGHT_EFF_FIRST_SCALE - a * LIGHT_EFF_FIRST_KEY_SEC;

            float y = a * animeTimer + b;

            lightEffObj.transform.localScale = new Vector3( defScaleLight.x * y, defScaleLight.y * y, defScaleLight.z );
        }
    }

    //------------------------------------------------------
    /// <summary>
    /// 光エフェクト回転更新
    /// </summary>
    //------------------------------------------------------
    private void UpdateLightEffRotation()
    {
        ////////////////////////////
        // 開始キーが終わっていたら帰る。
        if( animeTimer < LIGHT_EFF_START_KEY_SEC )
            return;

        ////////////////////////////
        // 光アニメーション終わっていたら終了
        if( LIGHT_EFF_FINISH_KEY_SEC < animeTimer)
            return;

        // The slope is 360 divided by LIGHT_EFF_START_KEY_SEC; the result is applied as a z angle in
        // degrees on top of the default rotation.
        float a = (360.0f - 0.0f)/(LIGHT_EFF_START_KEY_SEC);

        // The window from the start key to the finish key is also about 0.367 s, so the sprite
        // makes one full turn across it: t = 0.55 gives about 180° and t = 0.7333 gives 360°.
        float y = a * (animeTimer - LIGHT_EFF_START_KEY_SEC);

        // Multiplying on the right applies the spin about the sprite's own z axis, after its
        // default rotation.
        lightEffObj.transform.localRotation = defRotLight * Quaternion.Euler( 0.0f, 0.0f, y );
    }

    //------------------------------------------------------
    /// <summary>
    /// 光エフェクトαアニメーション
    /// y = ax + b　により表示サイズを求める。
    /// キーが0.130000秒なので、フレーム数を30FPSだとして求めた。
    /// 全数フレーム30(60*0.500000)で算出している。
    /// <summary>
    //------------------------------------------------------
    private void UpdateLightEffAlpha()
    {
        ////////////////////////////
        // 開始キーが終わっていたら帰る。
        if( animeTimer < LIGHT_EFF_START_KEY_SEC )
            return;

        ////////////////////////////
        // 光アニメーション終わっていたら終了
        if( animeTimer > LIGHT_EFF_FINISH_KEY_SEC)
            return;

        float y;

        ////////////////////////
        // 1つ目のキー
        if( animeTimer <= LIGHT_EFF_FIRST_KEY_SEC )
        {
            // Fade-in: a = 1 / (0.6 - 0.3667) ≈ 4.29, so t = 0.4833 gives 0.5 and t = 0.6 gives 1.
            float a = (1.0f - 0.0f)/(LIGHT_EFF_FIRST_KEY_SEC - LIGHT_EFF_START_KEY_SEC);
            y = a * (animeTimer - LIGHT_EFF_START_KEY_SEC);

            uiSprite_Lighting.alpha = y;
        }
        ////////////////////////
        // 2つ目のキー
        else if( animeTimer <= LIGHT_EFF_FINISH_KEY_SEC )
        {
            // The slope is negative (about -7.5), so the alpha falls from 1 at the FIRST key to 0 at
            // the finish key.
            float a = (0.0f - 1.0f)/(LIGHT_EFF_FINISH_KEY_SEC - LIGHT_EFF_FIRST_KEY_SEC);
            float b = 1.0f;

            // Measured from the FIRST key with b = 1: t = 0.6667 gives 1 - 7.5 × 0.0667 = 0.5.
            y = a * (animeTimer - LIGHT_EFF_FIRST_KEY_SEC) + b;

            uiSprite_Lighting.alpha = y;
        }
    }


    //------------------------------------------------------
    /// <summary>
    /// スプライトアニメーション更新
    /// 画像差し替え実行処理
    /// </summary>
    //------------------------------------------------------
    private void UpdateIconSpr()
    {
        // Called once per SEC_PER_SPR during a cycle; indices 1 to 6 are shown, and the seventh
        // call wraps to 0, ends the cycle and restarts the pause counter.
        sprIndex ++;
        if( sprIndex == SPRITE_NUM )
        {
            sprIndex = 0;
            waitTimer= 0.0f;
            isStartSprAnime = false;
        }

        // スプライト画像切り替え
        UISprite spr =orgNewMrkObj.GetComponent<UISprite>();
        // {0:00} pads to two digits, so index 3 names the sprite com_icon_new_03; the rename
        // applies to the caller's mark, not to the effect copy.
        spr.spriteName = "com_icon_new_" + string.Format("{0:00}", sprIndex);
    }

    //------------------------------------------------------
    /// <summary>
    /// アニメーションを飛ばす。
    /// </summary>
    //------------------------------------------------------
    public void ForceFinish()
    {
        // NEWマーク削除
        if ( rootObj != null )
            Object.Destroy(rootObj);

        // Each object is tested separately; objects already destroyed compare equal to null in
        // Unity and are skipped.
        if ( newMrkObj != null )
            Object.Destroy(newMrkObj);

        if ( lightEffObj != null )
            Object.Destroy(lightEffObj);

        if ( newMrkObj_Additive != null )
            Object.Destroy(newMrkObj_Additive);

        if ( orgNewMrkObj != null )
        {
            UISprite uiSpr = orgNewMrkObj.GetComponent<UISprite>();
            // The caller's mark is made fully visible and handed to the blink stage, whose first
            // cycle starts after NEXT_ANIME_WAIT_SEC.
            uiSpr.alpha = 1.0f;
            StartSpriteAnimation( orgNewMrkObj );
        }
    }

    //--------------------------------------------------------------
    /// <summary>
    /// マーク点滅アニメーション開始
    /// </summary>
    //--------------------------------------------------------------
    public void StartSpriteAnimation( GameObject newMrkObj )
    {
        // Setting isStartFirstAnime and isFinish together skips both the intro and the pre-blink
        // wait in FixedUpdate, so only the pause counter runs until the first cycle;
        // isStartSprAnime is left as it is, so a cycle already running carries on.
        isStartFirstAnime = true;
        isFinish = true;
        animeTimer = SPRITE_ANIME_START_KEY_SEC;
        // The parameter named newMrkObj is stored as orgNewMrkObj; the field newMrkObj is left
        // unchanged.
        orgNewMrkObj = newMrkObj;
    }

    //------------------------------------------------------
    /// <summary>
    /// 演出update関数
    /// </summary>
    //------------------------------------------------------
    void FixedUpdate()
    {
        ////////////////////////////
        // スケールアニメーション
        if( (  newMrkObj != null ) && ( !isFinish ) )
        {
            // Inside FixedUpdate, Time.deltaTime reads the fixed timestep, so the clock advances
            // by that step per call. UpdateAlphaAdditive can end the intro in this tick; the light
            // updates that follow then take only their past-finish paths.
            animeTimer+=Time.deltaTime;

            ////////////////////////////
            // マーク　スケールアニメ更新
            UpdateScale();

            ////////////////////////////
            // マーク　アルファアニメ更新
            UpdateAlpha();

            ////////////////////////////
            // 2枚目（加算合成マーク）　アルファアニメ更新
            UpdateAlphaAdditive();

            ////////////////////////////
            // 光エフェクト　アルファアニメ更新
            UpdateLightEffAlpha();

            ////////////////////////////
            // 光エフェクト　回転アニメ更新
            UpdateLightEffRotation();

            ////////////////////////////
            // 光エフェクト　スケールアニメ更新
            UpdateLightEffScale();

            ////////////////////////////
            // 位置更新
            if( isList == true )
                UpdatePos();
        }

        ////////////////////////////
        // マーク点滅アニメ
        else if( ( isFinish == true) && ( isStartFirstAnime == false ) )
        {
            // After the intro the same clock keeps running up to the start key, so the first blink
            // follows the intro by about 1.8 s.
            animeTimer += Time.deltaTime;
            if( animeTimer >= SPRITE_ANIME_START_KEY_SEC )
            {
                isStartFirstAnime = true;
                // Both flags start the first cycle now; from here on, the pause counter below
                // decides when each later cycle starts.
                isStartSprAnime = true;
            }
        }

        // スプライトアニメカウンタ
        if( isStartSprAnime == true )
        {
            sprDispTimer += Time.deltaTime;
            if( sprDispTimer >= SEC_PER_SPR )
            {
                // Resetting to 0 instead of subtracting drops any overshoot, so each swap waits at
                // least SEC_PER_SPR.
                sprDispTimer = 0.0f;
                UpdateIconSpr();
            }
        }

         // 次のマークアニメーションのためのカウンタ
        if( ( isFinish == true) && ( isStartSprAnime == false ) && ( isStartFirstAnime == true ) )
        {
            // Runs only between cycles, starting in the same tick that UpdateIconSpr clears
            // isStartSprAnime, and counts NEXT_ANIME_WAIT_SEC = 4 s before the next cycle.
            waitTimer += Time.deltaTime;
            if( waitTimer >= NEXT_ANIME_WAIT_SEC )
            {
                isStartSprAnime = true;
                waitTimer = 0.0f;
            }
        }


    }
}
