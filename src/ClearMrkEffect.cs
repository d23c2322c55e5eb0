/*
 * Plays a one-shot sprite effect lasting about 1.1 seconds. StartClearMrkAnimation builds a root
 * object holding a main sprite, an additive-atlas copy and an additive glow sprite, all starting
 * invisible. FixedUpdate then advances animeTimer and, in order, zooms and fades in the main
 * sprite, fades the additive copy in and out, steps the glow through numbered sprite frames and
 * pins both sprites to the stored world position. Past ALL_ANIME_TIME it resets the additive atlas
 * shader, destroys the objects and invokes the registered callback; ForceFinish tears everything
 * down without the callback.
 */
using System;
using UnityEngine;

public class ClearMrkEffect : MonoBehaviour
{
    // エフェクト終了時に呼ばれるCallback関数の型定義
    public delegate void FinishClearMrkAnimationCallbackFunc();
    // エフェクト終了時に呼ばれるCallback関数
    private FinishClearMrkAnimationCallbackFunc callbackFunc;

    private const float SEC_PER_FRAME = 1.0f / 30;

    private const float ALL_ANIME_TIME = 1.1f;
    private const float START_SCALE = 2.0f;
    private const float FIRST_SCALE = 0.75f;
    private const float SECOND_SCALE = 1.0f;
    /// <summary>
    /// Key times are counted in 1/30 s frames: FIRST_KEY_SEC ≈ 0.233 s, SECOND_KEY_SEC = 0.3 s,
    /// THIRD_KEY_SEC = 0.4 s and FOURTH_KEY_SEC ≈ 0.767 s, all before ALL_ANIME_TIME of 1.1 s.
    /// </summary>
    private const float FIRST_KEY_SEC = SEC_PER_FRAME * 7;
    private const float SECOND_KEY_SEC = SEC_PER_FRAME * 9;
    private const float THIRD_KEY_SEC = SEC_PER_FRAME * 12;
    private const float FOURTH_KEY_SEC = SEC_PER_FRAME * 23;

    /// <summary>
    /// World position that UpdatePos applies to both sprites on every tick.
    /// </summary>
    private Vector3 mrkWorldPos = Vector3.zero;
    private Vector3 defScale = Vector3.one;        // clearMrkObjの元のサイズ
    private float animeTimer;
    /// <summary>
    /// Set when the effect ends or is forced to end; FixedUpdate stops advancing after that, so the
    /// finishing branch and its callback run at most once.
    /// </summary>
    private bool isFinish;

    private GameObject rootObj;
    private GameObject clearMrkObj;
    private UISprite uiSprite;
    private GameObject clearMrkObj_Additive;
    private UISprite uiSprite_Additive;

    // 光のエフェクトのスプライトの情報
    private const float SPR_SEC_PER_FRAME = SEC_PER_FRAME * 3;
    private float effSprTimer;
    private int effSprIdx;

    private UISprite uiSprite_Lighting;

    /// <summary>
    /// The callback is read only on the tick the timer passes ALL_ANIME_TIME, so it must be
    /// registered before then.
    /// </summary>
    public void SetFinishClearMrkAnimationCallbackFunc(FinishClearMrkAnimationCallbackFunc func)
    {
        this.callbackFunc = func;
    }

    /// <summary>
    /// Until this runs clearMrkObj is null, so FixedUpdate does nothing.
    /// </summary>
    public void StartClearMrkAnimation(UILayer layer, RECTS16 rect, GameObject _parentObj, Vector3 clearMrkPos)
    {
        CreateMrk(layer, rect, _parentObj, clearMrkPos);
    }

    private void CreateMrk(UILayer layer, RECTS16 rect, GameObject _parentObj, Vector3 clearMrkPos)
    {
        mrkWorldPos = clearMrkPos;

        // ルートオブジェクト作成
        rootObj = new GameObject("ClearMrkRootObj");

        // The panel on the root takes the main sprite's depth, so the whole group sorts at that
        // depth.
        UIPanel panel = rootObj.AddComponent<UIPanel>();

        // マーク作成
        UILayoutSprite uiLayoutSprite = new UILayoutSprite(layer, "com_icon_clear", rect.x + rect.w / 2, rect.y + rect.h / 2, true);
        clearMrkObj = UIManager.Instance.CreateSprite(uiLayoutSprite, null, UISprite.Type.Simple);
        uiSprite = clearMrkObj.GetComponent<UISprite>();

        panel.depth = uiSprite.depth;

        // Inserts rootObj between the main sprite and its existing parent, with an identity local
        // transform, before the next step moves the sprite under it.
        rootObj.transform.parent = clearMrkObj.transform.parent;
        rootObj.transform.localPosition = new Vector3(0, 0, 0);
        rootObj.transform.localScale = new Vector3(1, 1, 1);

        clearMrkObj.transform.parent = rootObj.transform;
        // defScale is captured before the enlargement so the scale steps multiply from the
        // original size; z is never scaled.
        defScale = clearMrkObj.transform.localScale;
        clearMrkObj.transform.localScale = new Vector3(defScale.x * START_SCALE, defScale.y * START_SCALE, defScale.z);
        uiSprite.alpha = 0.0f;

        // 加算合成用のマーク作成
        uiLayoutSprite = new UILayoutSprite(layer, "com_icon_clear", rect.x + rect.w / 2, rect.y + rect.h / 2, true);
        UIAtlas additiveUIAtlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UICommonAtlas);
        uiLayoutSprite.uiAtlas = additiveUIAtlas;
        clearMrkObj_Additive = UIManager.Instance.CreateSprite(uiLayoutSprite, null, UISprite.Type.Simple);
        // The additive copy is parented to rootObj, not to clearMrkObj, so UpdateScale's zoom does
        // not apply to it.
        UIManager.RelateParentChild(rootObj, clearMrkObj_Additive);
        uiSprite_Additive = clearMrkObj_Additive.GetComponent<UISprite>();
        uiSprite_Additive.alpha = 0.0f;

        // 光のエフェクトのスプライト作成
        const int GLOW_MARK_POS_OFFSET = -45;   // (自分から見たマークのスプライトの右上の座標) + GLOW_MARK_POS_OFFSET = 光のスプライトの左上の座標
        UILayoutSprite glowMarkLayout = new UILayoutSprite(layer, "com_icon_clear_eff_00", (int)rect.x, rect.y + GLOW_MARK_POS_OFFSET, true);
        glowMarkLayout.uiPivot = UIWidget.Pivot.TopLeft;
        glowMarkLayout.uiAtlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UICommonAtlas);
        GameObject glowMrkObj = UIManager.Instance.CreateSprite(glowMarkLayout, null, UISprite.Type.Simple);
        // As a child of clearMrkObj, the glow inherits the main sprite's scaling and is destroyed
        // along with it.
        UIManager.RelateParentChild(clearMrkObj, glowMrkObj);
        uiSprite_Lighting = glowMrkObj.GetComponent<UISprite>();
        uiSprite_Lighting.alpha = 0.0f;
    }

    /// <summary>
    /// UpdatePos runs after the scale update on each tick; the glow needs no call here because it
    /// moves as a child of clearMrkObj.
    /// </summary>
    private void UpdatePos()
    {
        if (rootObj != null)
        {
            clearMrkObj.transform.position = mrkWorldPos;
            clearMrkObj_Additive.transform.position = mrkWorldPos;
        }
    }

    /// <summary>
    /// Zooms in two straight segments. Scale falls from 2.0 to 0.75 over the first ≈0.233 s (1.375
    /// at t ≈ 0.117 s), then rises from 0.75 to 1.0 by 0.3 s, after which defScale holds.
    /// </summary>
    private void UpdateScale()
    {
        if (animeTimer > SECOND_KEY_SEC)
        {
            clearMrkObj.transform.localScale = defScale;
        }
        else
        {
            if (animeTimer <= FIRST_KEY_SEC)
            {
                float scale = ((-(START_SCALE - FIRST_SCALE) / FIRST_KEY_SEC) * animeTimer) + START_SCALE;
                clearMrkObj.transform.localScale = new Vector3(defScale.x * scale, defScale.y * scale, defScale.z);
            }
            else if (animeTimer <= SECOND_KEY_SEC)
            {
                float scale = ((SECOND_SCALE - FIRST_SCALE) / (SECOND_KEY_SEC - FIRST_KEY_SEC) * (animeTimer - FIRST_KEY_SEC)) + FIRST_SCALE;
                clearMrkObj.transform.localScale = new Vector3(defScale.x * scale, defScale.y * scale, defScale.z);
            }
        }
    }

    /// <summary>
    /// The main sprite fades in linearly over FIRST_KEY_SEC (alpha 0.5 at t ≈ 0.117 s) and stays at
    /// 1 afterwards.
    /// </summary>
    private void UpdateAlpha()
    {
        if (animeTimer > FIRST_KEY_SEC)
        {
            uiSprite.alpha = 1.0f;
        }
        else
        {
            float alpha = ((1.0f / FIRST_KEY_SEC) * animeTimer);
            uiSprite.alpha = alpha;
        }
    }

    /// <summary>
    /// The additive copy stays invisible until 0.3 s, ramps to 1 by 0.4 s (0.5 at 0.35 s), holds
    /// until ≈0.767 s, then falls to 0 at 1.1 s (0.5 at ≈0.933 s). The end check comes before the
    /// ramps, so the teardown branch runs on the first tick past ALL_ANIME_TIME.
    /// </summary>
    private void UpdateAlphaAdditive()
    {
        if (animeTimer < SECOND_KEY_SEC)
        {
            // 何もしない
        }
        else if (animeTimer > ALL_ANIME_TIME)
        {
            uiSprite_Additive.alpha = 0.0f;
            isFinish = true;

            // 加算合成用のAtlasのShaderを戻す
            {
                // Fetches the same additive atlas CreateMrk used and assigns the shader by name to
                // its sprite material, which any other sprite drawn with that material also sees.
                UIAtlas atlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UICommonAtlas);
                UnityEngine.Material mat = atlas.spriteMaterial;
                mat.shader = Shader.Find("Custom/CustomAdditiveColored");
            }

            // Unity defers Destroy to the end of the frame, so UpdateEffSpr and UpdatePos can
            // still reach these objects later in the same FixedUpdate call.
            Destroy(clearMrkObj);
            Destroy(rootObj);

            Destroy(clearMrkObj_Additive);      // マークの加算用のObj

            if (callbackFunc != null)
            {
                callbackFunc();
            }
        }
        else if (animeTimer <= THIRD_KEY_SEC)
        {
            float alpha = ((1.0f / (THIRD_KEY_SEC - SECOND_KEY_SEC)) * (animeTimer - SECOND_KEY_SEC));
            uiSprite_Additive.alpha = alpha;
        }
        else if (animeTimer <= FOURTH_KEY_SEC)
        {
            uiSprite_Additive.alpha = 1.0f;
        }
        else if (animeTimer <= ALL_ANIME_TIME)
        {
            float alpha = -((1.0f / (ALL_ANIME_TIME - FOURTH_KEY_SEC)) * (animeTimer - FOURTH_KEY_SEC)) + 1.0f;
            uiSprite_Additive.alpha = alpha;
        }
    }

    /// <summary>
    /// From 0.3 s to 1.1 s the glow is shown at full alpha. Its sprite number advances by one each
    /// time effSprTimer exceeds 0.1 s (index 1 gives "com_icon_clear_eff_01"), and the timer resets
    /// to zero rather than carrying over the excess.
    /// </summary>
    private void UpdateEffSpr()
    {
        if (animeTimer < SECOND_KEY_SEC)
        {
            // 何もしない
        }
        else if(animeTimer > ALL_ANIME_TIME)
        {
            // 終了していたら破棄
            Destroy(uiSprite_Lighting.gameObject);
        }
        else
        {
            effSprTimer += Time.deltaTime;

            uiSprite_Lighting.alpha = 1.0f;

            if (effSprTimer > SPR_SEC_PER_FRAME)
            {
                effSprTimer = 0.0f;
                ++effSprIdx;

                uiSprite_Lighting.spriteName = "com_icon_clear_eff_" + string.Format("{0:00}", effSprIdx);
            }
        }
    }

    /// <summary>
    /// Destroys whatever still exists and sets isFinish so FixedUpdate stops, without invoking the
    /// callback or touching the atlas shader.
    /// </summary>
    public void ForceFinish()
    {
        if (clearMrkObj != null)
        {
            Destroy(clearMrkObj);
        }

        if (rootObj != null)
        {
            Destroy(rootObj);
        }

        if (clearMrkObj_Additive != null)
        {
            Destroy(clearMrkObj_Additive);
        }

        if (uiSprite_Lighting != null)
        {
            Destroy(uiSprite_Lighting.gameObject);
        }

        isFinish = true;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so animeTimer advances by
    /// that step on each call whatever the frame rate.
    /// </summary>
    private void FixedUpdate()
    {
        if (clearMrkObj != null && !isFinish)
        {
            animeTimer += Time.deltaTime;
            UpdateScale();
            UpdateAlpha();
            UpdateAlphaAdditive();
            UpdateEffSpr();
            UpdatePos();
        }
    }
}
