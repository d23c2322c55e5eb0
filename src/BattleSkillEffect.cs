/*
 * Builds and plays the special-attack presentation for the battle UI. Init creates the sprites
 * once, attaches them to one root node and hides it. RequestEffect and RequestHayafuriEffect each
 * start a coroutine chain that moves, scales and fades those sprites through UIAnimeManager and
 * plays a sound through SoundManager. The normal path opens the eye sprites and the fade mask,
 * then runs the skill-name slide and the cutin slide side by side. The hayafuri path scales a
 * centred cutin open and shut while a label fades and slides. Both paths name FinishAnime as the
 * callback of their last animation request, and FinishAnime clears isPlayingEffect so a new
 * request can start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 必殺発動演出
/// </summary>
public class BattleSkillEffect : MonoBehaviour
{
	#region 定数
    const int effectOffsetY = 0;
    /// <summary>
    /// Length of one 30 fps frame in seconds; the hayafuri timings below are counted in these
    /// frames.
    /// </summary>
    const float frameTime = 0.033f;//30フレーム相当
    /// <summary>
    /// Screen y of the hayafuri label, used both when it is created and as the y of its slide
    /// target, so that slide is horizontal only.
    /// </summary>
    const int hayafuriMojiY = 622;
    const int oninomeNum = 4;
    #endregion

    #region メンバ変数

    /// <summary>
    /// アニメーションタイム(毎秒)
    /// </summary>
    float animeInTime = 0.125f;

    /// <summary>
    /// 停止タイム
    /// </summary>
    float waitTime = 0.25f;

    /// <summary>
    /// 終了アニメーションタイム
    /// </summary>
    float animeOutTime = 0.125f;

    /// <summary>
    /// 神魔アトラス
    /// </summary>
    UIAtlas mitamaUIAtlas;
    
    //再生中フラグ
    bool isPlayingEffect = false;

    /// <summary>
    /// Node that the Create* methods attach their sprites to; FinishAnime hides it last.
    /// </summary>
    GameObject skillEffectRoot;
    /// <summary>
    /// Skill-name sprite of the normal path, slid in from the left and out to the right.
    /// </summary>
    AnimationObject skillMoji;
    /// <summary>
    /// Character cutin of the normal path; it enters from the right and leaves to the left, against
    /// the direction of skillMoji.
    /// </summary>
    AnimationObject cutinStill;

    //2.追加分--
    float oninomeTimer = 0.0f;
    /// <summary>
    /// While true, FixedUpdate advances oninomeTimer and grows the eye sprites;
    /// RequestOninomeEffectImpl sets it and FinishAnime clears it.
    /// </summary>
    bool isStartOninome = false;
    /// <summary>
    /// Holds the brush, eye and thunder sprites; SetAtlas has to fill it before any Create* call
    /// reads it.
    /// </summary>
    UIAtlas battleEffectAtlas;
    /// <summary>
    /// Cutin of the hayafuri path, opened and closed by scaling rather than sliding.
    /// </summary>
    AnimationObject cutinHayafuriStill;
    /// <summary>
    /// Label whose text is set on each run from the leader skill's message.
    /// </summary>
    AnimationObject hayafuriMoji;

    /// <summary>
    /// Durations of each in and out scale step of the hayafuri cutin; every step is followed by
    /// waitHayafuriTime.
    /// </summary>
    float animeHayafuriInTime = 0.12f;
    float animeHayafuriOutTime = 0.12f;
    /// <summary>
    /// One frame of hold after each hayafuri scale step.
    /// </summary>
    float waitHayafuriTime = frameTime;
    /// <summary>
    /// 40 × 0.033 = 1.32 s during which the opened hayafuri cutin is held.
    /// </summary>
    float stayHayafuriTime = 40f * frameTime;//40フレーム
    /// <summary>
    /// Minus half the image width, negated in CreateHayafuriMoji so the label sits at screen centre
    /// x. As a field initializer it reads UIManager.Instance when the component is created, so
    /// UIManager must exist by then.
    /// </summary>
    int hayafuriMojiOffset = -UIManager.Instance.ImageWidth / 2;   
    
    /// <summary>
    /// Two thunder sprites; the places CreateThunder gives them are also the start and end of the
    /// loop in ThunderEffectImpl.
    /// </summary>
    GameObject thunderObj0;
    GameObject thunderObj1;
    /// <summary>
    /// Keeps ThunderEffectImpl looping; RequestEffectCutinImpl clears it before the cutin leaves.
    /// </summary>
    bool isThunder = false;
    /// <summary>
    /// Four eye sprites, built as two mirrored pairs by CreateOninome.
    /// </summary>
    AnimationObject[] oninomeStills; //お題目
    /// <summary>
    /// Screen tint used only on the normal path, faded up to 0.4 alpha.
    /// </summary>
    AnimationObject fadeMask;
    #endregion

    #region 内部処理

    void SetAtlas()
    {
        // バトルエフェクトアトラスのセット.
        battleEffectAtlas = AtlasManager.Instance.GetBattleEffectAtlas();
    }


    /// <summary>
    /// 必殺演出イニシャライズ
    /// </summary>
    public void Init(UIAtlas atlas)
    {
        // Runs first because CreateCutin, CreateThunder, CreateOninome and CreateMoji all read
        // battleEffectAtlas.
        SetAtlas();

        // プレイヤーの情報を取得
        UnitPlayer player = DeckManager.Instance.GetUnitPlayer(0);

        // Stored before the Create* calls, which put mitamaUIAtlas on the character and skill-name
        // layouts.
        mitamaUIAtlas = atlas;

        UIManager UIMgr = UIManager.Instance;

        //エフェクト親ノードをつくる--
        {
            UILayer hierarchy = UILayer.LAYER_FRONT;
            UILayoutCollisionBox colliderParam = new UILayoutCollisionBox(
                hierarchy,
                UIMgr.ImageWidth / 2, UIMgr.ImageHeight * 1,
                0 + 1, 0 + 1);

            // The root is made as a collision box and its BoxCollider is destroyed right away,
            // which leaves a positioned node to parent sprites under. Unity runs the Destroy at
            // the end of the frame.
            skillEffectRoot = UIMgr.CreateCollisionBox(colliderParam, null);

            BoxCollider colRoot = skillEffectRoot.GetComponent<BoxCollider>();
            GameObject.Destroy(colRoot);

            skillEffectRoot.name = "SkillEffectRoot";

            skillEffectRoot.transform.localPosition = Vector3.zero;
            skillEffectRoot.transform.localScale = Vector3.one;
        }
        
        // Sprite names picked here from deck slot 0 are only a starting point; each request sets
        // them again from the player passed in.
        CreateCutin(player.identify);
        CreateHayafuriCutin(player.identify);
        CreateFadeMask();
        CreateOninome();
        CreateMoji(player.identify);
        CreateHayafuriMoji(player.identify);

        // Kept hidden until RequestEffect or RequestHayafuriEffect shows it.
        skillEffectRoot.SetActive(false);
    }

    void CreateFadeMask()
    {
        int fixedWidth = UIManager.Instance.ImageWidth;
        int fixedHeight = UIManager.Instance.ImageHeight;

        // Starts 10 px off the top-left corner and is 20 px larger than the image in each
        // dimension, so the tint covers the whole screen with a margin.
        UILayoutSprite uiLayoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", -10, -10, fixedWidth+20, fixedHeight+20);
        uiLayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
        UIAtlas commonAtlas = AtlasManager.Instance.GetCommonAtlas();
        // Additive variant of the common atlas; the colour and alpha are set on each run in
        // RequestOninomeEffectImpl.
        uiLayoutSprite.uiAtlas = AtlasManager.Instance.GetAdditiveAtlas(commonAtlas);
        
        GameObject capsuleObj = UIManager.Instance.CreateSprite(uiLayoutSprite, null, UISprite.Type.Simple);

        fadeMask = new AnimationObject();
        fadeMask.Init(capsuleObj);
        fadeMask.AnimeObject.SetActive(false);

        UIManager.RelateParentChild(skillEffectRoot, capsuleObj);
    }


    /// <summary>
    /// お題目の作成
    /// </summary>
    void CreateOninome()
    {
        UIManager UIMgr = UIManager.Instance;
        
        // スプライト.
        string spriteName = "btl_prt_eye";
        // One layout is reused for all four sprites. The bottom-right pivot lets a copy rotated
        // 180° about Y mirror around the same point.
        UILayoutSprite layoutSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE, spriteName, -300, -100, 260 , 84);
        layoutSpr.uiPivot = UIWidget.Pivot.BottomRight;
        UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(battleEffectAtlas);
        layoutSpr.uiAtlas = additiveAtlas;
        
        // The count 4 here, in the loop and in both arrays has to stay equal.
        oninomeStills = new AnimationObject[4];
        // Sprites 0 and 1 sit at y 236 and sprites 2 and 3 at y 322, all at screen centre x. The
        // second sprite of each pair is turned 180° about Y, so each pair sits back to back.
        Quaternion[] Quaternions = new[]{
            Quaternion.Euler(0, 0, 0),
            Quaternion.Euler(0, 180f, 0),
            Quaternion.Euler(0, 0, 0), 
            Quaternion.Euler(0, 180f, 0)
        };
        Vector2[] Vector2s = new[]{
            new Vector2(UIMgr.ImageWidth / 2, 236f),
            new Vector2(UIMgr.ImageWidth / 2, 236f),
            new Vector2(UIMgr.ImageWidth / 2, 322f),
            new Vector2(UIMgr.ImageWidth / 2, 322f)
        };
        
        for( int i = 0; i < 4; i++ ){
            GameObject outObj = UIMgr.CreateSprite(layoutSpr, null, UISprite.Type.Simple);
            outObj.transform.localRotation = Quaternions[i];
            outObj.transform.localPosition = UIManager.ScreenToWorldPoint(Vector2s[i].x, Vector2s[i].y);
            
            
            UIManager.RelateParentChild(skillEffectRoot, outObj);
            
            // アニメコンポーネントをアタッチ.
            oninomeStills[i] = new AnimationObject();
            oninomeStills[i].Init(outObj);
            // Hidden until RequestOninomeEffectImpl flattens it and shows it.
            oninomeStills[i].AnimeObject.SetActive(false);
        }
    }

    /// <summary>
    /// カットインの作成
    /// </summary>
    void CreateCutin( int identity )
    {
        UIManager UIMgr = UIManager.Instance;

        {//背景墨消し
            UILayer hierarchy = UILayer.LAYER_FRONT;
            // Evaluates to -110.
            int posX = 0 + 7 - 7 - 18 - 92;
            int posY = 194;
            int width = 719;
            int height = 186;

            string spriteName = "btl_prt_fude";
            UILayoutSprite uiLayoutSprite = new UILayoutSprite(hierarchy, spriteName, posX, posY, width, height);
            uiLayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;

            uiLayoutSprite.uiAtlas = battleEffectAtlas;

            GameObject slidObj = UIMgr.CreateSprite(uiLayoutSprite, null, UISprite.Type.Simple);
            // Two brush strokes go behind the character, tilted -6° and -12° and placed 30 px
            // apart vertically.
            slidObj.transform.localRotation = Quaternion.Euler(0, 0, -6f);

            UILayoutSprite uiLayoutSprite2 = new UILayoutSprite(hierarchy, spriteName, posX, posY + 30, width, height);
            uiLayoutSprite2.uiPivot = UIWidget.Pivot.TopLeft;
           
            
            uiLayoutSprite2.uiAtlas = battleEffectAtlas;
            GameObject slidObj2 = UIMgr.CreateSprite(uiLayoutSprite2, null, UISprite.Type.Simple);
            slidObj2.transform.localRotation = Quaternion.Euler(0, 0, -12);

            // The thunder sprites are built here on the same layer.
            CreateThunder(hierarchy);
            // スプライト.
            string mitamaSpriteName = MitamaUtil.GetMitama_Cutin_FileName(identity);
            
            // (-32, 210) is also the base point that RequestEffectCutinImpl offsets from.
            posX = 0 - 32;
            posY = 210;

            UILayoutSprite mitamaLayout = new UILayoutSprite(hierarchy, mitamaSpriteName, posX, posY, 599, 201);
            mitamaLayout.uiPivot = UIWidget.Pivot.TopLeft;
            mitamaLayout.uiAtlas = mitamaUIAtlas;
            
            GameObject outObj = UIMgr.CreateSprite(mitamaLayout, null, UISprite.Type.Simple);
            outObj.transform.localRotation = Quaternion.Euler(0, 0, -10);

            UIManager.RelateParentChild(skillEffectRoot, outObj);
            
            // アニメコンポーネントをアタッチ.
            cutinStill = new AnimationObject();
            cutinStill.Init(outObj);
            
            // The brushes become children of the cutin, so moving or hiding the cutin carries them
            // along.
            UIManager.RelateParentChild(outObj, slidObj);
            UIManager.RelateParentChild(outObj, slidObj2);
            cutinStill.AnimeObject.SetActive(false);
        }
    }


    void CreateThunder(UILayer layer)
    {
        UIManager UIMgr = UIManager.Instance;
        int width = 660;
        int height = 150;

        //ドライアイス.
        UILayoutSprite layoutSprite;
        UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(battleEffectAtlas);
        // {0:00} pads to two digits, so 0 gives the _00 variant. ThunderEffectImpl later swaps in
        // the attribute's variant.
        string spriteName = String.Format("btl_prt_eff_tamafuri_{0:00}", 0);
        
        {
            // -110 - 330 = -440, mirrored by +440 for the second sprite; these two places become
            // the ends of the thunder loop.
            int posX = 0 - 110 - width / 2;
            int posY = 157 + 12;
            layoutSprite = new UILayoutSprite(layer, spriteName, posX, posY, width, height);

            layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
            layoutSprite.uiAtlas = additiveAtlas;

            thunderObj0 = UIMgr.CreateSprite(layoutSprite, null, UISprite.Type.Simple);
            thunderObj0.transform.localRotation = Quaternion.Euler(0, 0, -9);
            thunderObj0.SetActive(false);
            thunderObj0.name = "ThunderObj0";
        }

        {
            int posX = 0 + 110 + width / 2;
            int posY = 310;
            layoutSprite = new UILayoutSprite(layer, spriteName, posX, posY, width, height);
            layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
            layoutSprite.uiAtlas = additiveAtlas;

            thunderObj1 = UIMgr.CreateSprite(layoutSprite, null, UISprite.Type.Simple);
            thunderObj1.transform.localRotation = Quaternion.Euler(0, 0, -9);
            thunderObj1.SetActive(false);
            thunderObj1.name = "ThunderObj1";
        }
    }


    /// <summary>
    /// カットインの作成・はやふり専用
    /// </summary>
    void CreateHayafuriCutin( int identity )
    {
        UIManager UIMgr = UIManager.Instance;

        {
            UILayer layer = UILayer.LAYER_FRONT;

            int slideX = -110 - 7;
            int slideY = 611;
            //背景墨消し
            int width = 719;
            int height = 186;

            string spriteName = "btl_prt_fude";
            UILayoutSprite uiLayoutSprite = new UILayoutSprite(layer, spriteName, slideX, slideY, width, height);
            // Centre pivot here, unlike CreateCutin, so the scale animation opens the cutin around
            // its middle.
            uiLayoutSprite.uiPivot = UIWidget.Pivot.Center;

            uiLayoutSprite.uiAtlas = battleEffectAtlas;

            GameObject slidObj = UIMgr.CreateSprite(uiLayoutSprite, null, UISprite.Type.Simple);
            slidObj.transform.localRotation = Quaternion.Euler(0, 0, +4);

            // The second brush sits 45 px to the right and 71 px lower at -2°, against +4° for the
            // first.
            UILayoutSprite uiLayoutSprite2 = new UILayoutSprite(layer, spriteName, slideX + 45, slideY + 75 - 4, width, height);
            uiLayoutSprite2.uiPivot = UIWidget.Pivot.Center;
            
            uiLayoutSprite2.uiAtlas = battleEffectAtlas;
            
            GameObject slidObj2 = UIMgr.CreateSprite(uiLayoutSprite2, null, UISprite.Type.Simple);
            slidObj2.transform.localRotation = Quaternion.Euler(0, 0, -2);

            // スプライト.
            string mitamaSpriteName = MitamaUtil.GetMitama_Cutin_FileName(identity);
            // Placed at (-32, 649) here, but RequestHayafuriEffectImpl moves it to (ImageWidth/2,
            // 747) on every run.
            UILayoutSprite mitamaLayout = new UILayoutSprite(layer, mitamaSpriteName, 0 - 32, 638 + 11, 599, 187);
            mitamaLayout.uiPivot = UIWidget.Pivot.Center;
            mitamaLayout.uiAtlas = mitamaUIAtlas;

            GameObject outObj = UIMgr.CreateSprite(mitamaLayout, null, UISprite.Type.Simple);
            outObj.transform.localRotation = Quaternion.Euler(0, 0, 0.00f);

            UIManager.RelateParentChild(skillEffectRoot, outObj);
            
            // アニメコンポーネントをアタッチ.
            cutinHayafuriStill = new AnimationObject();
            cutinHayafuriStill.Init(outObj);
            
            UIManager.RelateParentChild(outObj, slidObj);
            UIManager.RelateParentChild(outObj, slidObj2);
            cutinHayafuriStill.AnimeObject.SetActive(false);
        }
    }

    /// <summary>
    /// 必殺技文字の作成
    /// </summary>
    void CreateMoji( int identity )
    {
        UIManager UIMgr = UIManager.Instance;

        {
            UILayer layer = UILayer.LAYER_FRONT;
            //背景墨消し
            int posX = 0 - 22 - 68;
            int posY = 424;
            int width = 719;
            int height = 139;

            string spriteName = "btl_prt_fude";
            UILayoutSprite uiLayoutSprite = new UILayoutSprite(layer, spriteName, posX, posY, width, height);
            uiLayoutSprite.uiPivot = UIWidget.Pivot.TopLeft;

            uiLayoutSprite.uiAtlas = battleEffectAtlas;
            GameObject slidObj = UIMgr.CreateSprite(uiLayoutSprite, null, UISprite.Type.Simple);
            // One brush goes behind the skill name, tilted -6°.
            slidObj.transform.localRotation = Quaternion.Euler(0, 0, -6.0f);

            // スプライト.
            string mitamaSpriteName = MitamaUtil.GetMitamaHissatsuFileName(identity);
            // Top-left at (52, 448) and tilted -10°; RequestEffectMojiImpl slides it along a 10°
            // slope through about this point.
            UILayoutSprite mitamaLayout = new UILayoutSprite(layer, mitamaSpriteName, 0 + 52, 398 + 50, 428 , 80);
            mitamaLayout.uiPivot = UIWidget.Pivot.TopLeft;
            mitamaLayout.uiAtlas = mitamaUIAtlas;

            GameObject outObj = UIMgr.CreateSprite(mitamaLayout, null, UISprite.Type.Simple);
            outObj.transform.localRotation = Quaternion.Euler(0, 0, -10);

            UIManager.RelateParentChild(skillEffectRoot, outObj);
            
            // アニメコンポーネントをアタッチ.
            skillMoji = new AnimationObject();
            skillMoji.Init(outObj);
            
            UIManager.RelateParentChild(outObj, slidObj);
            skillMoji.AnimeObject.SetActive(false);
        }
    }

    void CreateHayafuriMoji(int identity)
    {
        UIManager UIMgr = UIManager.Instance;

        {
            UILayer layer = UILayer.LAYER_FRONT;

            // Created with empty text at x = -hayafuriMojiOffset, which is screen centre; the text
            // is filled in per run.
            UILayoutLabel uiLayoutLabel =
                new UILayoutLabel(layer, String.Empty, 30 ,  -hayafuriMojiOffset,
                                  hayafuriMojiY, UILabelEffect.OUTLINE, Color.black);

            GameObject hayafuriMojiDummy;
            hayafuriMojiDummy = UIMgr.CreateLabel(uiLayoutLabel, null);

            UILabel uiMojiLabel = hayafuriMojiDummy.GetComponent<UILabel>();
            // White fill inside the black outline, with a centre pivot so the text is centred on
            // its x.
            uiMojiLabel.color = Color.white;
            uiMojiLabel.pivot = UIWidget.Pivot.Center;

            UIManager.RelateParentChild(skillEffectRoot, hayafuriMojiDummy);

            hayafuriMoji = new AnimationObject();
            hayafuriMoji.Init(hayafuriMojiDummy);

            hayafuriMoji.AnimeObject.SetActive(false);
        }
    }

    /// <summary>
    /// ゲームオブジェクトの削除
    /// </summary>
    public void OnFinalize()
    {
        // Destroying the root also destroys every sprite parented to it.
        GameObject.Destroy(skillEffectRoot);
    }
    #endregion


    #region 演出再生
    public void RequestEffect(UnitPlayer player)
    {
        // Ignored while an effect plays. isPlayingEffect is cleared only in FinishAnime, so no new
        // request starts until that callback runs.
        if (isPlayingEffect == false)
        {
            isPlayingEffect = true;
            skillEffectRoot.SetActive(true);
            StartCoroutine(RequestOninomeEffectImpl(player));
        }
    }

    public void RequestHayafuriEffect(UnitPlayer player)
    {
        // Same guard and flag as RequestEffect, so the two paths never overlap.
        if (isPlayingEffect == false)
        {
            isPlayingEffect = true;
            skillEffectRoot.SetActive(true);
            StartCoroutine(RequestHayafuriEffectImpl(player));
        }
    }

    /// <summary>
    /// 再生中かどうか
    /// </summary>
    /// <returns></returns>
    public bool IsPlayingEffect()
    {
        return isPlayingEffect;
    }
    #endregion

    /// <summary>
    /// First step of the normal path: shows the eye sprites and the fade mask, then after 0.1 s
    /// starts the text and cutin coroutines side by side.
    /// </summary>
    IEnumerator RequestOninomeEffectImpl(UnitPlayer player)
    {
        Debug.Log("========Enter Request=====");
        var aMgr = UIAnimeManager.Instance;

        isStartOninome = true;
        // Reset so the growth in FixedUpdate starts over on every run.
        oninomeTimer = 0;

        foreach(AnimationObject onnm in oninomeStills)
        {
            GameObject obj = onnm.AnimeObject;
            onnm.ResetTransform();
            Vector3 nowScale = obj.transform.localScale;
            
            // Y is squashed to 1/100, which matches the 0.01 that FixedUpdate's formula starts
            // from, so the eyes open from a line without a jump.
            obj.transform.localScale = new Vector3(nowScale.x, nowScale.y / 100, nowScale.z);
            
            obj.SetActive(true);
        }
        
        GameObject fadeObj = fadeMask.AnimeObject;
        fadeObj.SetActive(true);
        UISprite fadeSpr = fadeObj.GetComponent<UISprite>();
        // Colour (0, 50/255, 1) with alpha zeroed first, then faded to 0.4 over 0.1 s.
        fadeSpr.color = new Color(0, 50f / 255f, 1f);
        fadeSpr.alpha = 0.0f;
        UIAnimeRequestParamFloat paramFade =
            new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA,
                                         0.100f, 0.4f);
        aMgr.RequestAnime(fadeObj, paramFade);
         
        // The wait equals the fade time; the eye growth in FixedUpdate also reaches full size at
        // 0.1 s.
        yield return new WaitForSeconds(0.1f);
        // Both start together. The text finishes after 0.375 + 0.25 + 0.125 = 0.75 s and the cutin
        // after 0.15 + 0.375 + 0.25 + 0.125 = 0.9 s, so FinishAnime is tied to the cutin's last
        // move.
        StartCoroutine(RequestEffectMojiImpl(player));
        StartCoroutine(RequestEffectCutinImpl(player));
    }

    void FinishOpenEyeAnime(){
        foreach(AnimationObject onnmscl in oninomeStills){
            // Puts each eye sprite back through ResetTransform.
            onnmscl.ResetTransform();
        }
    }

    /// <summary>
    /// 演出文字・通常
    /// </summary>
    /// <returns></returns>
    IEnumerator RequestEffectMojiImpl(UnitPlayer player)
    {
        // Read from the requesting player, so the art matches whoever triggered the effect rather
        // than deck slot 0 from Init.
        string charaStillName = MitamaUtil.GetMitamaHissatsuFileName(player.identify);

        UIAnimeManager aMgr = UIAnimeManager.Instance;

        // スプライト変更.
        GameObject obj = skillMoji.AnimeObject;
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.spriteName = charaStillName;

        int hanagureOfsX = 400;
        // The start is half the image width plus 400 px to the left of base x 52, and the y offset
        // keeps it on the 10° line. With ImageWidth 640: 320 + 400 = 720, and 720 × tan 10° ≈
        // 126.96, truncated to 126.
        int hanagureStPosX = UIManager.Instance.ImageWidth / 2 + hanagureOfsX;
        int hanagureStPosY = (int)(hanagureStPosX * Mathf.Tan(10f * Mathf.Deg2Rad));
        // POINTS16 takes shorts, so these sums wrap if they leave the 16-bit range.
        POINTS16 mojiStPos = new POINTS16((short)(0 + 52 - hanagureStPosX), (short)(448 + 2 - hanagureStPosY));
        obj.transform.localPosition = UIManager.ScreenToWorldPoint(mojiStPos.x, mojiStPos.y);
        float animeTime = animeInTime;
        
        obj.SetActive(true);
        
        // 移動が先でいいんよ.
        Vector3 toPos = skillMoji.DefaultPosition;	//デフォルトの位置
        {
            UIAnimeRequestParamVector param =
                new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
                                              animeTime, toPos);
            aMgr.RequestAnime(obj, param);
        }
        // Covers the 0.125 s slide plus 0.25 s of rest before the drift.
        yield return new WaitForSeconds(animeTime + waitTime);
        
        //溜め--
        animeTime = 0.5f;
        
        int slideOfs = 10;
        int slideY = (int)(slideOfs * Mathf.Tan(10f * Mathf.Deg2Rad));
        // Drifts 10 px right along the slope; (int)(10 × tan 10°) = (int)1.76 = 1 px of y.
        POINTS16 toPos2D = new POINTS16((short)(0 + 52 + slideOfs), (short)(448 + 2 + slideY));
        Vector3 toPos2 = UIManager.ScreenToWorldPoint(toPos2D.x, toPos2D.y);
        {
            UIAnimeRequestParamVector param =
                new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
                                              animeTime, toPos2);
            // Requested over 0.5 s, but the exit move is requested after only waitTime (0.25 s).
            aMgr.RequestAnime(obj, param);
        }
        
        animeTime = waitTime;
        yield return new WaitForSeconds(animeTime);
        
        //終了ポジ--
        animeTime = animeOutTime;
        int hanagureOfsX2 = 400;
        int hanagureEdPosX = UIManager.Instance.ImageWidth / 2 + hanagureOfsX2;
        int hanagureEdPosY = (int)(hanagureEdPosX * Mathf.Tan(10f * Mathf.Deg2Rad));
        
        // Mirror of the start: the same offset past the base, but to the right and the other way
        // in y, well off screen.
        POINTS16 mojiEdPos = new POINTS16((short)(0 + 52 + hanagureEdPosX), (short)(448 + 2 + hanagureEdPosY));
        // 移動先もだいぶ画面外へ.
        Vector3 toPos3 = UIManager.ScreenToWorldPoint(mojiEdPos.x, mojiEdPos.y);
        {
            UIAnimeRequestParamVector param =
                new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
                                              animeTime, toPos3);
            aMgr.RequestAnime(obj, param);
        }
        yield return new WaitForSeconds(animeTime);
        
        yield return null;
    }
    /// <summary>
    /// 演出カットイン・通常
    /// </summary>
    /// <returns></returns>
    IEnumerator RequestEffectCutinImpl(UnitPlayer player)
    {
        
        // The cutin trails the text by 0.15 s, and the cutin sound plays as it enters.
        yield return new WaitForSeconds(0.15f);
        SoundManager.Instance.PlaySE(E_SE.BTL_UI_SP_CUTIN, 0.5f);

        string cutinStillName = MitamaUtil.GetMitama_Cutin_FileName(player.identify);
        UIAnimeManager aMgr = UIAnimeManager.Instance;
        // スプライト変更.
        GameObject obj = cutinStill.AnimeObject;
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.spriteName = cutinStillName;

        int hanagureOfsX = 400;
        int hanagureStPosX = UIManager.Instance.ImageWidth / 2 + hanagureOfsX;
        int hanagureStPosY = (int)(hanagureStPosX * Mathf.Tan(10f * Mathf.Deg2Rad));
        // Mirror of the text's start: offset to the right of (-32, 210) and the other way in y, so
        // the cutin and text cross in opposite directions.
        POINTS16 cutinStPos = new POINTS16((short)(0 - 32 + hanagureStPosX), (short)(210 + hanagureStPosY));
        obj.transform.localPosition = UIManager.ScreenToWorldPoint(cutinStPos.x, cutinStPos.y);
        float animeTime = animeInTime;
        obj.SetActive(true);
        
        // 移動が先でいいんよ.
        Vector3 toPos = cutinStill.DefaultPosition;
        {
            UIAnimeRequestParamVector param =
                new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
                                              animeTime, toPos);
            aMgr.RequestAnime(obj, param);
        }
        yield return new WaitForSeconds(animeTime + waitTime);
        
        int slideOfs = 10;
        int slideY = (int)(slideOfs * Mathf.Tan(10f * Mathf.Deg2Rad));
        // Drifts 10 px left and 1 px in y, against the text's drift.
        POINTS16 toPos2D = new POINTS16((short)(0 - 32 - slideOfs), (short)(210 - slideY));
        animeTime = waitTime;
        Vector3 toPos2 = UIManager.ScreenToWorldPoint(toPos2D.x, toPos2D.y);
        {
            UIAnimeRequestParamVector param =
                new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
                                              animeTime, toPos2);
            aMgr.RequestAnime(obj, param);
        }
        yield return new WaitForSeconds(animeTime);
        
        // Ends the ThunderEffectImpl loop; its cleanup runs on that coroutine's next frame.
        isThunder = false;

        animeTime = 0.125f;
        int hanagureOfsX2 = 400;
        int hanagureEdPosX = UIManager.Instance.ImageWidth / 2 + hanagureOfsX2;
        int hanagureEdPosY = (int)(hanagureEdPosX * Mathf.Tan(10f * Mathf.Deg2Rad));
        animeTime = animeOutTime;
        POINTS16 mojiEdPos = new POINTS16((short)(0 - 32 - hanagureEdPosX), (short)(210 - hanagureEdPosY));
        Vector3 toPos3 = UIManager.ScreenToWorldPoint(mojiEdPos.x, mojiEdPos.y);
        {
            UIAnimeRequestParamVector param =
                new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
                                              animeTime, toPos3, this, "FinishAnime");
            aMgr.RequestAnime(obj, param);
        }
        yield return new WaitForSeconds(animeTime);
        yield return null;
    }

    void MoveThunderObj(GameObject obj, Vector3 srcPos, Vector3 dstPos, ref float diffTime, float animeTime)
    {
        // Linear step with progress = diffTime / animeTime and no clamp, so a time past animeTime
        // puts the sprite beyond dstPos. diffTime is only read.
        float progress = diffTime / animeTime;
        Vector3 nextPos = srcPos + ((dstPos - srcPos) * progress);
        obj.transform.localPosition = nextPos;
    }

    IEnumerator ThunderEffectImpl(Attribute attr)
    {
        // Loops two sprites along one path, from thunderObj0's place to thunderObj1's, at 0.125 +
        // 0.25 + 0.125 = 0.5 s per pass until isThunder goes false.
        isThunder = true;

        thunderObj0.SetActive(true);
        thunderObj1.SetActive(true);

        // Two-digit variant taken from the attribute's value, so 3 gives the _03 sprite.
        string spriteName = String.Format("btl_prt_eff_tamafuri_{0:00}", (int)attr);

        UISprite spr0 = thunderObj0.GetComponent<UISprite>();
        UISprite spr1 = thunderObj1.GetComponent<UISprite>();
        spr0.spriteName = spriteName;
        spr1.spriteName = spriteName;

        var startVec = thunderObj0.transform.localPosition;
        var endVec = thunderObj1.transform.localPosition;

        float diffTimeLeft = 0.0f;
        float diffTimeRight = 0.0f;

        // 最初に右を流してる.
        MoveThunderObj(thunderObj1, startVec, endVec, ref diffTimeRight, (animeInTime + waitTime + animeOutTime));

        // 右は半周期ズレた状態.
        diffTimeRight = 0.25f;

        // Both timers advance by the same Time.time delta each frame, and right starts half a pass
        // (0.25 s) ahead.
        float prevTime = Time.time;

        GameObject left = thunderObj0;
        GameObject right = thunderObj1;

        while (isThunder == true)
        {
            diffTimeLeft += (Time.time - prevTime);
            diffTimeRight += (Time.time - prevTime);
            prevTime = Time.time;

            MoveThunderObj(right, startVec, endVec, ref diffTimeRight, (animeInTime + waitTime + animeOutTime));
            MoveThunderObj(left, startVec, endVec, ref diffTimeLeft, (animeInTime + waitTime + animeOutTime));

            // 終点までいったら差分時間余らせて先頭に戻す
            if (right.transform.localPosition.x >= endVec.x)
            {
                // When the leading sprite passes endVec.x, it jumps back to startVec and keeps its
                // overshoot (its timer minus one pass), and the two sprites swap roles along with
                // their timers. With right at 0.52 s and left at 0.27 s, the wrapped sprite
                // becomes left at 0.02 s and the other becomes right at 0.27 s. The test assumes
                // endVec.x is greater than startVec.x.
                right.transform.localPosition = startVec;
                GameObject tmpObj = left;
                left = right;
                right = tmpObj;
                diffTimeRight -= (animeInTime + waitTime + animeOutTime);
                {
                    float tmp = diffTimeRight;
                    diffTimeRight = diffTimeLeft;
                    diffTimeLeft = tmp;
                }
            }

            yield return null;
        }
        // Restores both sprites to their places, since the next run reads startVec and endVec from
        // them.
        thunderObj0.transform.localPosition = startVec;
        thunderObj1.transform.localPosition = endVec;
        thunderObj0.SetActive(false);
        thunderObj1.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// 文字のスライドをスローにする.
    /// </summary>
    void MojiSlideSlow()
    {
    }

    /// <summary>
    /// 演出再生・優勢より始動
    /// </summary>
    /// <returns></returns>
    IEnumerator RequestHayafuriEffectImpl(UnitPlayer player)
    {
        // Hayafuri path: the sound plays at once, with no eye sprites and no fade mask.
        SoundManager.Instance.PlaySE(E_SE.BTL_UI_SP_CUTIN, 0.5f);

        string cutinStillName = MitamaUtil.GetMitama_Cutin_FileName(player.identify);
        cutinHayafuriStill.ResetTransform();
        UIAnimeManager aMgr = UIAnimeManager.Instance;
        // スプライト変更.
        GameObject obj = cutinHayafuriStill.AnimeObject;
        GameObject mojiObj = hayafuriMoji.AnimeObject;
        UILabel uiLabel = mojiObj.GetComponent<UILabel>();

        // リーダースキルチェック
        int skillID = player.leaderSkillID;
        
        int effectType = (int)DataManager.GetArrayAnswerSkill().GetEffectType(skillID);
        // A compound (AST_TYPE_FUKUGOU_SKILL) skill names another skill in its first parameter. That skill's type is
        // used instead, and only one level is followed.
        if( effectType == (int)AnswerSkillType.AST_TYPE_FUKUGOU_SKILL ){

            skillID = DataManager.GetArrayAnswerSkill().GetEffectParam(skillID, 0);
            effectType = (int)DataManager.GetArrayAnswerSkill().GetEffectType(skillID);
        }

        // The message id is BTL_HAYAHURI_1 plus (effectType - 1), so the message ids must
        // follow the effect type order one to one from the first skill type.
        string strHayafuri = SysMsgManager.GetMsg((E_SYS_MSG)((int)E_SYS_MSG.BTL_HAYAHURI_1 + (int)effectType - 1));
       
        uiLabel.text = strHayafuri;

        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.spriteName = cutinStillName;
        int moveX = UIManager.Instance.ImageWidth / 2;
        int moveY = (int)(747);
        // Moved to screen (ImageWidth/2, 747) on each run and squashed to 5% width and 1% height
        // before it is shown.
        obj.transform.localPosition = UIManager.ScreenToWorldPoint(moveX, moveY);
        Vector3 scale = obj.transform.localScale;
        obj.transform.localScale = new Vector3(scale.x * 0.05f, scale.y * 0.01f, scale.z * 1f);
        // 位置は一旦横は無視で考える.
        
        obj.SetActive(true);
        mojiObj.SetActive(true);

        UILabel uiMojiLabel = mojiObj.GetComponent<UILabel>();
        if (uiMojiLabel != null)
        {
            // The label starts invisible and fades in while the cutin opens vertically.
            uiMojiLabel.alpha = 0.0f;
        }
        
        // 移動が先でいいんよ.
        {
            // Scale targets pair with the start scale: x 20 against 0.05 (0.05 × 20 = 1), then y
            // 100 against 0.01 (0.01 × 100 = 1). The exit goes back through y 0.01, then x 0.05.
            // Each step takes 0.12 s with one 0.033 s frame after it.
            UIAnimeRequestParamVector paramObj =
                new UIAnimeRequestParamVector(
                    UIAnimeType.UAT_SCALE,
                    animeHayafuriInTime, new Vector3(20f, 1f, 1f));
            aMgr.RequestAnime(obj, paramObj);
        }
        yield return new WaitForSeconds(animeHayafuriInTime + waitHayafuriTime);

        {
            UIAnimeRequestParamVector paramObj =
                new UIAnimeRequestParamVector(
                    UIAnimeType.UAT_SCALE,
                    animeHayafuriInTime, new Vector3(1f, 100f, 1f));
            aMgr.RequestAnime(obj, paramObj);
        }

        hayafuriMoji.ResetTransform();
        
        {
            UIAnimeRequestParamFloat mojiParam =
                new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA,
                                             animeHayafuriInTime, 1.0f);
            aMgr.RequestAnime(mojiObj, mojiParam);
        }
        
        // カットインと並行で文字アニメ.
        yield return new WaitForSeconds(animeHayafuriInTime);
        
        GameObject mojiObjTmp = hayafuriMoji.AnimeObject;
        // 0.12 + 1.32 + 2 × 0.033 = 1.506 s. That spans the hold (0.033 + 1.32) and the vertical
        // close (0.12 + 0.033), so the 7 px slide lasts until the final close begins.
        float animeHayafuriMojiSlideTime = animeHayafuriOutTime + stayHayafuriTime + waitHayafuriTime * 2.0f;
        Vector2 toPosTmp = new Vector2(UIManager.Instance.ImageWidth / 2 + 7, hayafuriMojiY);
        UIAnimeRequestParamVector2D mojiParamTmp =
            new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN,
                                            animeHayafuriMojiSlideTime, toPosTmp);
        aMgr.RequestAnime(mojiObjTmp, mojiParamTmp);
        
        yield return new WaitForSeconds(waitHayafuriTime);
        yield return new WaitForSeconds(stayHayafuriTime);

        // カットインアウト.
        {
            UIAnimeRequestParamVector paramObj =
                new UIAnimeRequestParamVector(
                    UIAnimeType.UAT_SCALE,
                    animeHayafuriOutTime, new Vector3(1f, 0.01f, 1f));
            aMgr.RequestAnime(obj, paramObj);
        }
        yield return new WaitForSeconds(animeHayafuriOutTime + waitHayafuriTime);
        
        {
            UIAnimeRequestParamVector paramObj =
                new UIAnimeRequestParamVector(
                    UIAnimeType.UAT_SCALE,
                    animeHayafuriOutTime, new Vector3(0.05f, 1f, 1f));
            aMgr.RequestAnime(obj, paramObj);
        }
                
        {
            UIAnimeRequestParamFloat mojiParam =
                new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA,
                                             animeHayafuriOutTime, 0.0f, this, "FinishAnime");
            // The label's fade-out carries the FinishAnime callback, which ends this path together
            // with the cutin's horizontal close.
            aMgr.RequestAnime(mojiObj, mojiParam);
        }
        yield return new WaitForSeconds(animeHayafuriOutTime + waitHayafuriTime);

        yield return null;
    }

    /// <summary>
    /// Shared end of both paths, named as a callback in RequestEffectCutinImpl and
    /// RequestHayafuriEffectImpl. It clears both flags and hides every sprite and the root, so the
    /// next request starts from a hidden state.
    /// </summary>
    void FinishAnime()
    {
        isPlayingEffect = false;
        isStartOninome = false;
        skillMoji.AnimeObject.SetActive(false);
        hayafuriMoji.ResetTransform();
        hayafuriMoji.AnimeObject.SetActive(false);
        cutinStill.AnimeObject.SetActive(false);
        cutinHayafuriStill.AnimeObject.SetActive(false);

        foreach(AnimationObject onnmscl in oninomeStills){
            onnmscl.ResetTransform();
            GameObject obj = onnmscl.AnimeObject;
            obj.SetActive(false);
        }

        fadeMask.AnimeObject.SetActive(false);

        skillEffectRoot.SetActive(false);

    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    void FixedUpdate()
    {
        // Eye y factor = 9.9 × t + 0.01, capped at 1, where t adds up fixedDeltaTime. It starts at
        // 0.01 and reaches 1 at t = 0.1 s (0.99 + 0.01), then stays at 1 until FinishAnime clears
        // isStartOninome.
        if(isStartOninome){
            oninomeTimer += Time.fixedDeltaTime;
            for(int i = 0; i < oninomeStills.Length; i++){
                Vector3 oriScale = oninomeStills[i].DefaultScale;
                GameObject obj = oninomeStills[i].AnimeObject;
                float animeTimer = 9.9f * oninomeTimer + (1f / 100f);
                
                if(animeTimer >= 1f){
                    animeTimer = 1f;
                }
                
                obj.transform.localScale = new Vector3(oriScale.x, oriScale.y * animeTimer, oriScale.z);
            }
        }
    }
}
