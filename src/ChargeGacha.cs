/*
 * Builds and runs the paid gacha screen. Creation lays out a title, a back button, a downloaded
 * banner, one-pull and ten-pull buttons with label sprites, a drop-rate button and a purchase
 * button, and keeps the four button and label sprites so UpdateUIParts can swap their sprite names
 * every frame. Clicking a pull button parses the button's object name into gachaType, checks
 * Hougyoku and the mitama limit, and asks for confirmation. On yes, StartChargeGacha sizes mitama,
 * sends the lot request, hides the menu and fills mitama locally. The success callback copies the
 * lot IDs into mitama and starts ChargeGachaAnimation, and the failure callback offers a retry
 * based on the same gachaType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargeGacha : MenuBase
{
    /// <summary>
    /// Set through SetClickedBackBtnCallback and invoked only at the end of DeactiveMenu, after
    /// both roots are destroyed; null means nobody is notified.
    /// </summary>
    private ClickedBackBtnCallback callbackFunc;
    /// <summary>
    /// Plain GameObject created in CreateChargeGachaMenu that parents the title sprite, title label
    /// and back button, while the banner and pull buttons hang under animeRoot; it is destroyed by
    /// the back button and by OnDestroy.
    /// </summary>
    protected GameObject parentObj;
    /// <summary>
    /// Reused or added on demand by RequestResourceLoad and StartChargeGacha; CB_CHARGE_LOT_SUCCESS
    /// calls Init on it, so it must exist before a lot response arrives.
    /// </summary>
    protected ChargeGachaAnimation chargeAnimation;
    /// <summary>
    /// The four sprite references are filled by CreateGachaBtn and CreateGachaBtnLabel;
    /// UpdateUIParts dereferences all four without checks, so it may only run once both have run.
    /// </summary>
    protected UISprite oneGachaBtnUISprite;
    protected UISprite tenGachaBtnUISprite;
    protected UISprite oneGachaLblUISprite;
    protected UISprite tenGachaLblUISprite;
    /// <summary>
    /// Added lazily the first time a pull is blocked by the mitama limit; once set, OnUpdate
    /// forwards its per-frame update.
    /// </summary>
    protected ShowMitamaNumOver mitamaNumOver;

    /// <summary>
    /// Pool for every ordinary pull in DecideChargeGachaResult, indexed uniformly, so each of the
    /// 16 entries has a 1 in 16 chance per draw.
    /// </summary>
    private ushort[] chargeGachaMitamaID = new ushort[16]{ 1, 2, 9, 10, 92, 93, 116, 117, 168, 169, 170, 171, 204, 205, 267, 268 };
    /// <summary>
    /// Used only for the last slot of a ten pull; every ID listed here also appears in
    /// chargeGachaMitamaID.
    /// </summary>
    private ushort[] superRareMitamaID = new ushort[5]{ 2, 93, 117, 171, 268 };

    /// <summary>
    /// Result buffer: StartChargeGacha allocates it with 1 or 10 entries before the request, and
    /// both DecideChargeGachaResult and CB_CHARGE_LOT_SUCCESS write into it.
    /// </summary>
    protected ushort[] mitama;
    /// <summary>
    /// Created at runtime in BannerTexDL rather than loaded as an asset, so OnDestroy destroys it
    /// explicitly.
    /// </summary>
    protected Texture2D bannerTexture;

    protected enum E_TYPE
    {
        /// <summary>
        /// START and ONE share the value 0, so the START case in StartChargeGacha's switch also
        /// matches a gachaType of ONE.
        /// </summary>
        START = 0,
        ONE = 0,
        TEN = 1,
        /// <summary>
        /// NUM is the button count: CreateGachaBtn and CreateGachaBtnLabel loop from 0 to NUM - 1,
        /// producing objects for ONE and TEN only.
        /// </summary>
        NUM = 2,
        INVALID = 3,
    };

    /// <summary>
    /// Stays INVALID until a pull button is clicked; StartChargeGacha's switch has no case for
    /// INVALID, so mitama would not be allocated in that state.
    /// </summary>
    protected E_TYPE gachaType = E_TYPE.INVALID;

    //tutorial arrow
    protected TutorialArrow tutArrow;

    public delegate void ClickedBackBtnCallback();
    public void SetClickedBackBtnCallback(ClickedBackBtnCallback func)
    {
        callbackFunc = func;
    }

    /// <summary>
    /// Reuses an existing ChargeGachaAnimation on this object or adds one, so repeated calls never
    /// stack components, then forwards the load request.
    /// </summary>
    public void RequestResourceLoad()
    {
        chargeAnimation = gameObject.GetComponent<ChargeGachaAnimation>();

        if (chargeAnimation == null) {
            chargeAnimation = gameObject.AddComponent<ChargeGachaAnimation>();
        }
        
        chargeAnimation.RequestResourceLoad();
    }

    /// <summary>
    /// Restores the three roots that StartChargeGacha deactivates and refreshes the sprites; it
    /// calls UpdateUIParts unconditionally, so it needs the menu to have been created first.
    /// </summary>
    public void ShowUI()
    {
        if (parentObj != null) {
            parentObj.SetActive(true);
        }

        if (menuRoot != null) {
            menuRoot.SetActive(true);
        }
        if (animeRoot != null) {
            animeRoot.SetActive(true);
        }

        UpdateUIParts();
    }

    /// <summary>
    /// Builds the two layout roots the rest of the menu hangs from. menuRoot sits at the screen
    /// centre (half of ImageWidth and ImageHeight), and animeRoot is a child of it;
    /// CreateChargeGachaMenu parents its widgets to animeRoot, so this must run first.
    /// </summary>
    protected override void DecidePutInfo( string title, UILayer lyr )
    {
        UIManager mgr = UIManager.Instance;

        //親レイアウトのオブジェクトを作成(常に画面の中心にある)
        UILayoutBase rootlyt = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, mgr.ImageWidth / 2, mgr.ImageHeight / 2, 4, 4, false );
        rootlyt.uiPivot = UIWidget.Pivot.Center;

        //親オブジェクト
        menuRoot = mgr.CreateUIWidget( rootlyt, null );
        menuRoot.name = "ChargeGachaRoot";

        UILayoutBase animelyt;
        animelyt = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false );
        animelyt.uiPivot = UIWidget.Pivot.Center;
        animeRoot = mgr.CreateUIWidget( animelyt, menuRoot );
        animeRoot.name = "MenuWindowRoot";

        //トランスフォーム更新
        SetDefaultTransform();
    }

    public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
    {
        //frontは通常使わない
        Debug.LogError("FreeGacha");
    }

    public override void OnOpen(ANIME anime = MenuBase.ANIME.SPREAD)
    {
        base.OnOpen(anime);
    }

    /// <summary>
    /// Entry point for this menu: the roots from DecidePutInfo must exist before
    /// CreateChargeGachaMenu attaches widgets to animeRoot. The title argument is unused by
    /// DecidePutInfo here, so an empty string is passed.
    /// </summary>
    public bool OnCreate(UILayer lyr = UILayer.LAYER_MIDDLE)
    {
        DecidePutInfo(string.Empty, lyr);

        // アンカーなど
        CreateChargeGachaMenu(lyr);
        return true;
    }

    /// <summary>
    /// Coroutine that fills the banner. It polls the request once per frame and leaves early on an
    /// error, then either decodes the response into a fresh texture or copies the bundled fallback
    /// banner; an empty bannerURL skips the request and goes straight to the fallback.
    /// </summary>
    protected IEnumerator BannerTexDL(UITexture tex, string bannerURL)
    {
        string urlRoot = TQNetManager.HTML;
        string url = urlRoot + bannerURL;
        // Only bannerURL is checked for emptiness, because url always starts with the HTML root
        // and is never empty itself.
        bool isURLValid = !string.IsNullOrEmpty(bannerURL);

        Debug.Log(string.Format("Gacha banner URL is {0}", url));

        if (isURLValid) {
            using (WWW www = new WWW(url)) {
                while (!www.isDone) {
                    if (!string.IsNullOrEmpty(www.error)) {
                        Debug.LogError(www.error);
                        break;
                    }
                    yield return null;
                }

                // A 1x1 placeholder is enough because LoadImageIntoTexture resizes the texture to
                // the decoded image.
                bannerTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

                if (string.IsNullOrEmpty(www.error)) {
                    www.LoadImageIntoTexture(bannerTexture);
                } else {
                    // The placeholder is dropped and replaced by a pixel copy of the bundled
                    // banner, so bannerTexture is always a runtime texture that OnDestroy may
                    // destroy.
                    Destroy(bannerTexture);
                    Texture2D texTemp = (Texture2D)Resources.Load("texture/banner/ban_rare_00");
                    bannerTexture = new Texture2D(texTemp.width, texTemp.height, TextureFormat.ARGB32, false);
                    bannerTexture.SetPixels32(texTemp.GetPixels32());
                    bannerTexture.Apply();
                    texTemp = null;
                }

                // The banner object was created inactive in CreateGachaBanner and is shown only
                // once a texture is assigned; the UV rect is reset to the full image because it
                // was first set to the atlas region of fadeMask.
                tex.gameObject.SetActive(true);
                tex.mainTexture = bannerTexture;
                tex.uvRect = new Rect(0f, 0f, 1f, 1f);
                tex.color = Color.white;

                //使用していないAssetをアンロード
                Resources.UnloadUnusedAssets();
            }
        } else {
            Texture2D texTemp = (Texture2D)Resources.Load("texture/banner/ban_rare_00");
            bannerTexture = new Texture2D(texTemp.width, texTemp.height, TextureFormat.ARGB32, false);
            bannerTexture.SetPixels32(texTemp.GetPixels32());
            bannerTexture.Apply();
            texTemp = null;

            tex.gameObject.SetActive(true);
            tex.mainTexture = bannerTexture;
            tex.uvRect = new Rect(0f, 0f, 1f, 1f);
            tex.color = Color.white;

            //使用していないAssetをアンロード
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Tears down what this component created outside its own hierarchy: the runtime banner texture
    /// and the title/back-button parent.
    /// </summary>
    protected void OnDestroy()
    {
        Debug.Log("Destroy Object" + bannerTexture);

        Destroy(bannerTexture);
        Destroy(parentObj);
    }

    //---------------------------------------------------------------------

    //メニュー生成
    protected void CreateChargeGachaMenu(UILayer lyr)
    {
        // parentObj must exist before CreateGachaTitle and CreateGachaBackBtn, which parent their
        // widgets to it.
        parentObj = new GameObject("ChargeGachaBase");
        RECTS16 bannerRect = new RECTS16(0, 136, 540, 400);
        // Banner rect: 540 wide and 400 high, placed 136 down from the top-left pivot.
        CreateGachaBanner(lyr, bannerRect, DataManager.GetVLot().BannerURL);
        //ガチャするボタン
        CreateGachaBtn(lyr);
        //ガチャボタン上のラベル
        CreateGachaBtnLabel(lyr);
        // Drop-rate button area: x 64, y 798, 156 by 64; CreateProvisionRatioBtn turns this into a
        // centre of (142, 830).
        RECTS16 offerBtnRect = new RECTS16(64, 798, 156, 64);
        CreateProvisionRatioBtn(lyr, offerBtnRect);
        // Purchase button area: x 242, y 798, 236 by 64, giving a centre of (360, 830).
        RECTS16 purBtnRect = new RECTS16(242, 798, 236, 64);
        CreatePurchaseBtn(lyr, purBtnRect);

        //ガチャ引く
        CreateGachaTitle(SysMsgManager.GetMsg(E_SYS_MSG.CMD_GATYA_HOUGYOKU), UILayer.LAYER_MIDDLE);
        CreateGachaBackBtn(UILayer.LAYER_MIDDLE);

        // Runs last because it needs all four button and label sprites assigned by CreateGachaBtn
        // and CreateGachaBtnLabel.
        UpdateUIParts();
    }

    //ガチャタイトル
    protected void CreateGachaTitle(string strTitle, UILayer layer = UILayer.LAYER_MIDDLE)
    {
        // The title base sprite is pivoted top-left at (62, 99); the label goes at (270, 124).
        int iDefPosX = 62;
        int iDefPosY = 99;
        UILayoutSprite layTitleBase = new UILayoutSprite(layer, "com_prt_title_base", iDefPosX, iDefPosY);
        layTitleBase.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject objTitle_Base = UIManager.Instance.CreateSprite(layTitleBase, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parentObj, objTitle_Base);

        int posX = 270;
        int posY = 45 + 79;
        UILayoutLabel layTitleLbl = new UILayoutLabel(layer, strTitle, 24, posX, posY, UILabelEffect.OUTLINE, Color.white);
        GameObject objTitleLbl = UIManager.Instance.CreateLabel(layTitleLbl, null);
        UILabel lblTitleLbl = objTitleLbl.GetComponent<UILabel>();
        // The label layout is created with white and then recoloured black here.
        lblTitleLbl.color = Color.black;
        UIManager.RelateParentChild(parentObj, objTitleLbl, false);
    }

    //ガチャメニューを閉じるボタン
    protected GameObject CreateGachaBackBtn(UILayer layer = UILayer.LAYER_MIDDLE)
    {
        int posX = 0;
        int posY = 96;
        // The handler is named by the string "ClickedChargeGachaBackBtn" on this gameObject, so
        // renaming that method would disconnect the button.
        UILayoutButton layBackBtn = new UILayoutButton(layer, "com_btn_back", gameObject, "ClickedChargeGachaBackBtn", posX, posY, E_SE.CMN_CHOICE);
        layBackBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        layBackBtn.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject btnObj = UIManager.Instance.CreateButton(layBackBtn, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parentObj, btnObj, false);
        return btnObj;
    }

    //ガチャバナー
    protected GameObject CreateGachaBanner(UILayer lyr, RECTS16 rect, string bannerURL)
    {
        UIAtlas uiIconAtlas = UIManager.Instance.UICommonAtlas;
        Texture texIcon = uiIconAtlas.texture;

        int texWidth = texIcon.width;
        int texHeight = texIcon.height;
        UISpriteData sprIcon = uiIconAtlas.GetSprite("fadeMask");
        Rect UVRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        if (sprIcon != null) {
            // Atlas sprite rectangles are in pixels measured from the top, while UVs start at the
            // bottom. For a 1024 by 1024 atlas and a sprite at x 256, y 0, size 128 by 64: uw
            // 0.125, uh 0.0625, u0 0.25 and v 1 - 0 - 0.0625 = 0.9375.
            float uw = (float)sprIcon.width / (float)texWidth;
            float uh = (float)sprIcon.height / (float)texHeight;
            float u0 = (float)sprIcon.x / (float)texWidth;
            float u1 = 1f - (float)sprIcon.y / (float)texHeight - uh;
            UVRect = new Rect(u0, u1, uw, uh);

            Debug.Log(string.Format("texWid :: {0}, texHei :: {1}, uv0 :: {2}, uv1 :: {3}, uv2 :: {4}, uv3 :: {5}",
                                    texWidth, texHeight, UVRect.xMin, UVRect.yMin, UVRect.xMax, UVRect.yMax));
        } else {
            // Without the sprite data the full atlas (UV 0,0,1,1) is used.
            Debug.LogError("sprite data is null");
        }

        UILayoutTexture bannerlyt = new UILayoutTexture(lyr, texIcon, rect.x, rect.y, rect.w, rect.h, UVRect);
        bannerlyt.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject banner = UIManager.Instance.CreateTexture(bannerlyt, null, false);
        banner.name = "BannerTexture";
        banner.SetActive(false);
        UITexture uiBannerTex = banner.GetComponent<UITexture>();
        UIManager.RelateParentChild(animeRoot, banner, false);

        // The download is started here, so the banner stays hidden until the coroutine finishes.
        StartCoroutine(BannerTexDL(uiBannerTex, bannerURL));

        return banner;
    }

    //ガチャ(1回・10回)するボタン
    protected void CreateGachaBtn(UILayer lyr, string func = "ClickedChargeGachaBtn")
    {
        int posX = 272;
        // One-pull button at y 595 and ten-pull button at y 703, both at x 272; the index into
        // this array matches the E_TYPE value.
        int[] posY = { 595, 575 + 128 };
        int max = (int)(E_TYPE.NUM);

        for (int i = 0; i < max; i++) {
            //ガチャするボタンを作る
            UILayoutButton layFreeGachaBtn = new UILayoutButton(lyr, "gty_btm_hougyoku_base_00", gameObject, func, posX, posY[i], E_SE.COMMON_END);
            GameObject freeGachaBtn = UIManager.Instance.CreateButton(layFreeGachaBtn, null, UISprite.Type.Simple);
            // The object name "0" or "1" is the only link to the pull type: ClickedChargeGachaBtn
            // parses it back into E_TYPE, so renaming these objects breaks the handler.
            freeGachaBtn.name = i.ToString();
            UIManager.RelateParentChild(animeRoot, freeGachaBtn, false);

            //おまけがあるかどうかによって表示
            bool lot_additional = DataManager.GetVLot().LotAdditionF;

            // The extra-bonus sprite is attached only to the ten-pull button and only when the lot
            // flag is set. It is placed at (23, 542) with size 128 by 88 and is parented to the
            // button, so it hides with it.
            if (lot_additional && i == (int)E_TYPE.TEN) {
                int omakePosX = -249;
                int omakePosY = 0 - 63 + 10;
                int sizeW = 120 + 8;
                int sizeH = 66 + 22;
                UILayoutSprite layTextSpr = new UILayoutSprite(lyr, "gty_btm_omake", posX + omakePosX, posY[i] + omakePosY, sizeW, sizeH, false);
                layTextSpr.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject textSpr = UIManager.Instance.CreateSprite(layTextSpr, null, UISprite.Type.Simple);
                UIManager.RelateParentChild(freeGachaBtn, textSpr, false);
            }

            if (i == 0) {
                oneGachaBtnUISprite = freeGachaBtn.GetComponentInChildren<UISprite>();

                // During the gacha tutorial an upward arrow points at the one-pull button. The
                // component is created and OnCreate is called only once; later calls just
                // reposition it and enable it.
                if (TutorialManager.IsTutorialGacha()) {
                    tutArrow = gameObject.GetComponent<TutorialArrow>();
                    if (tutArrow == null) {
                        tutArrow = gameObject.AddComponent <TutorialArrow>();

                        tutArrow.OnCreate(TutorialArrow.ArrowDirection.UP);
                    }
                    Vector2 pos = new Vector2((float)posX, (float)posY[i]);
                    tutArrow.SetArrowPosition(pos);
                    tutArrow.SetArrowAnimeType(TutorialArrow.AnimeType.LT2RB);
                    tutArrow.SetEnable(true);
                }
            } else if (i == 1) {
                tenGachaBtnUISprite = freeGachaBtn.GetComponentInChildren<UISprite>();

                // During the gacha tutorial the ten-pull button is greyed out and its collider
                // disabled, so only the one-pull button can be clicked.
                if (TutorialManager.IsTutorialGacha()) {
                    UISprite sprBase = freeGachaBtn.GetComponentInChildren<UISprite>();
                    sprBase.color = Color.grey;

                    UIButton btn = freeGachaBtn.GetComponentInChildren<UIButton>();
                    btn.defaultColor = Color.grey;
                    btn.disabledColor = Color.grey;

                    BoxCollider collider = freeGachaBtn.GetComponent<BoxCollider>();
                    collider.enabled = false;
                }
            }
        }
    }

    //同上
    protected void CreateGachaBtnLabel(UILayer lyr)
    {
        // Label positions per index: one pull at (133, 537), ten pull at (129, 644); they are
        // parented to animeRoot rather than to the buttons.
        int[] posX = { 9 + 124, 3 + 126 };
        int[] posY = { 41 + 496, 39 + 605 };
        int max = (int)(E_TYPE.NUM);

        for (int i = 0; i < max; i++) {
            //fontを当てたスプライト
            UILayoutSprite layTextSpr = new UILayoutSprite(lyr, "gty_btm_hougyoku_" + string.Format("{0:00}", i) + "_00", posX[i], posY[i], false);
            layTextSpr.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject textSpr = UIManager.Instance.CreateSprite(layTextSpr, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(animeRoot, textSpr, false);

            if (i == 0) {
                oneGachaLblUISprite = textSpr.GetComponent<UISprite>();
            } else if (i == 1) {
                tenGachaLblUISprite = textSpr.GetComponent<UISprite>();

                if (TutorialManager.IsTutorialGacha()) {
                    // Matches the greyed ten-pull button in the tutorial; UpdateUIParts sets the
                    // same name on every frame anyway.
                    tenGachaLblUISprite.spriteName = "gty_btm_hougyoku_01_01";
                }
            }
        }
    }

    //ガチャ排出率ボタンを作成
    protected GameObject CreateProvisionRatioBtn(UILayer lyr, RECTS16 rect)
    {
        GameObject btnProvisionRatio = null;

        {
            // The button layout is centred, so the rect's top-left is converted to its centre; the
            // label uses the same centre.
            int posX = rect.x + rect.w / 2;
            int posY = rect.y + rect.h / 2;
            int sizeX = rect.w;
            int sizeY = rect.h;

            UILayoutButton layBtnRatio = new UILayoutButton(lyr, "com_btn_ys_00", gameObject, "ClickedOfferRatio", posX, posY, sizeX, sizeY, E_SE.COMMON_END);

            layBtnRatio.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

            btnProvisionRatio = UIManager.Instance.CreateButton(layBtnRatio, null);

            UIManager.RelateParentChild(animeRoot, btnProvisionRatio, false);
        }

        {
            int posX = rect.x + rect.w / 2;
            int posY = rect.y + rect.h / 2;
            string text = SysMsgManager.GetMsg(E_SYS_MSG.GTYA_CMD_HOUGYOKU_SUPPLYPART);
            UILayoutLabel layBtnLabel = new UILayoutLabel(lyr, text, 24, posX, posY, UILabelEffect.OUTLINE, Color.black);
            GameObject label = UIManager.Instance.CreateLabel(layBtnLabel, null);

            UILabel uiLabel = label.GetComponent<UILabel>();
            // The label is created with a black outline colour and then given the shared default
            // white as its text colour.
            uiLabel.color = UIManager.Instance.defaultWhite;

            UIManager.RelateParentChild(btnProvisionRatio, label, false);
        }

        return btnProvisionRatio;
    }

    //宝玉購入ボタンを作成
    protected GameObject CreatePurchaseBtn(UILayer lyr, RECTS16 rect)
    {
        GameObject btnBuyHougyoku = null;

        {
            int posX = rect.x + rect.w / 2;
            int posY = rect.y + rect.h / 2;
            int sizeX = rect.w;
            int sizeY = rect.h;
            UILayoutButton layBtn = new UILayoutButton(lyr, "com_btn_ys_00", gameObject, "ClickedPurchaseBtn", posX, posY, sizeX, sizeY, E_SE.COMMON_END);

            layBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

            btnBuyHougyoku = UIManager.Instance.CreateButton(layBtn, null);

            UIManager.RelateParentChild(animeRoot, btnBuyHougyoku, false);

            // The purchase button is greyed out and unclickable during the gacha tutorial, the
            // same as the ten-pull button.
            if (TutorialManager.IsTutorialGacha()) {
                UISprite sprBase = btnBuyHougyoku.GetComponentInChildren<UISprite>();
                sprBase.color = Color.gray;

                UIButton btn = btnBuyHougyoku.GetComponent<UIButton>();
                btn.defaultColor = Color.gray;
                btn.disabledColor = Color.gray;

                BoxCollider collider = btnBuyHougyoku.GetComponent<BoxCollider>();
                collider.enabled = false;
            }
        }

        {
            // The text is placed 132 from the rect's left edge, giving (374, 830) for the default
            // rect, leaving room for the icon.
            int posX = rect.x;
            int posY = rect.y + rect.h / 2;
            int offsetX = 132;
            posX += offsetX;
            string text = SysMsgManager.GetMsg(E_SYS_MSG.GTYA_CMD_HOUGYOKU_PURCHASE);
            UILayoutLabel layBtnLabel = new UILayoutLabel(lyr, text, 24, posX, posY, UILabelEffect.OUTLINE, Color.black);
            GameObject label = UIManager.Instance.CreateLabel(layBtnLabel, null);

            UILabel uiLabel = label.GetComponent<UILabel>();
            uiLabel.color = UIManager.Instance.defaultWhite;

            UIManager.RelateParentChild(btnBuyHougyoku, label, false);
        }

        {
            int posX = rect.x;
            int posY = rect.y + rect.h / 2;
            // The icon sits 28 from the left edge, at (270, 830) for the default rect, vertically
            // centred on the button.
            int offsetX = 28;
            posX += offsetX;
            posY += 0;

            UILayoutSprite layBtnLabel = new UILayoutSprite(lyr, "gty_prt_hougyoku_00", posX, posY, false);
            layBtnLabel.uiPivot = UIWidget.Pivot.Center;

            GameObject sprite = UIManager.Instance.CreateSprite(layBtnLabel, null, UISprite.Type.Simple);

            UIManager.RelateParentChild(btnBuyHougyoku, sprite, false);
        }

        return btnBuyHougyoku;
    }

    /// <summary>
    /// Rebuilds the sprite names from scratch on each call: first the normal look, then the
    /// tutorial override for the ten pull, then a full override when the mitama limit is reached.
    /// Because later checks overwrite earlier ones, a full limit greys out both buttons even during
    /// the tutorial.
    /// </summary>
    protected virtual void UpdateUIParts()
    {
        oneGachaBtnUISprite.spriteName = "gty_btm_hougyoku_base_00";
        oneGachaLblUISprite.spriteName = "gty_btm_hougyoku_00_00";

        if (TutorialManager.IsTutorialGacha()) {
            tenGachaBtnUISprite.spriteName = "gty_btm_hougyoku_base_01";
            tenGachaLblUISprite.spriteName = "gty_btm_hougyoku_01_01";
        } else {
            tenGachaBtnUISprite.spriteName = "gty_btm_hougyoku_base_00";
            tenGachaLblUISprite.spriteName = "gty_btm_hougyoku_01_00";
        }

        // Full when the number of owned mitama reaches MitamaLimit; for example, a limit of 100
        // with 100 owned switches all four sprites to the _01 look.
        if (DataManager.GetVPlayer().MitamaLimit <= DataManager.GetVMitama().NUM) {
            oneGachaBtnUISprite.spriteName = "gty_btm_hougyoku_base_01";
            tenGachaBtnUISprite.spriteName = "gty_btm_hougyoku_base_01";
            oneGachaLblUISprite.spriteName = "gty_btm_hougyoku_00_01";
            tenGachaLblUISprite.spriteName = "gty_btm_hougyoku_01_01";
        }
    }

    //--------------------------------------------------------------------------------------------------

    //戻るボタン
    protected virtual void ClickedChargeGachaBackBtn()
    {
        Destroy(parentObj);
        OnClose(animeType, "CloseAnimeEnd");

        if (tutArrow != null) {
            tutArrow.SetEnable(false);
        }
    }

    //1回か10回ボタンを選択
    protected void ClickedChargeGachaBtn(GameObject obj)
    {
        AdjustParam adjust = DataManager.Instance.adjust_param;
        int CHARGELOT_ONE = adjust.GetValue(E_PARAM.GTY_YUURYOU_ONETIME);
        int CHARGELOT_TEN = adjust.GetValue(E_PARAM.GTY_YUURYOU_TENTIME);
        // Relies on the button object being named "0" or "1" in CreateGachaBtn; any other name
        // would fail to parse or give an unexpected type.
        gachaType = (E_TYPE)(int.Parse(obj.name));
        int deleteVal = (gachaType == E_TYPE.ONE) ? CHARGELOT_ONE : CHARGELOT_TEN;

        //回数不足
        if (DataManager.GetVPlayer().Hougyoku < deleteVal && !TutorialManager.IsTutorialGacha()) {
            UIManager.Instance.CreateYesNoDialog(SysMsgManager.GetMsg(E_SYS_MSG.GTY_HOUGYOKU_SHORTAGE), ResultPurchaseHougyoku, false, E_SE.JOB_END);
        } else {
            if (DataManager.GetVPlayer().MitamaLimit <= DataManager.GetVMitama().NUM) {

                //表示数オーバ
                mitamaNumOver = gameObject.GetComponent<ShowMitamaNumOver>();

                if (mitamaNumOver == null) {
                    mitamaNumOver = gameObject.AddComponent<ShowMitamaNumOver>();

                    // The close callback is registered only when the component is first added, so
                    // it is never registered twice.
                    mitamaNumOver.SetFinishMitamaNumOverCallbackFunc(FinishMitamaNumOveDialog);
                }

                int limitNum = DataManager.GetVPlayer().MitamaLimit;
                int limiMaxNum = DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
                // Tells the dialog whether the limit itself is already at the maximum from the
                // adjust parameters, for example a limit of 300 against a maximum of 300.
                bool isMitamaLimitFull = (limitNum >= limiMaxNum) ? true : false;

                mitamaNumOver.Create(isMitamaLimitFull, ShowMitamaNumOver.E_TYPE.GACHA);
            } else {
                uint showhougyoku = DataManager.GetVPlayer().Hougyoku;

                if (TutorialManager.IsTutorialGacha()) {
                    // In the tutorial the displayed balance is raised by the cost, for example a
                    // balance of 0 with a cost of 5 shows 5.
                    showhougyoku += (uint)deleteVal;
                }

                //確認ダイアログ表示
                UIManager.Instance.CreateYesNoDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.GTY_HOUGYOKU_CONFIRM_YN), deleteVal, showhougyoku), ResultDrawChargeGacha, false, E_SE.JOB_END);
            }
        }
    }

    //表示数エラーのダイアログを閉じた時に呼ばれるコールバック
    protected void FinishMitamaNumOveDialog()
    {
        // Refreshes the sprites so the greyed state matches the mitama count after the dialog.
        UpdateUIParts();
    }

    //宝玉購入ボタン
    protected virtual void ClickedPurchaseBtn()
    {
        //購入メニュー表示
        UIManager.Instance.CreatePurchaseMenu(null, FinishPurchaseMenu);
    }

    //購入メニューを閉じた際に宝玉の表示を最新のものにする
    protected void FinishPurchaseMenu()
    {
        //所持玉更新
        UpdateUIParts();
    }

    //ガチャ排出率ボタン
    protected virtual void ClickedOfferRatio()
    {
        // Opens the gacha URL from WebViewManager in a web dialog titled with the same message
        // used on the drop-rate button.
        UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_GACHA, 0, 0), SysMsgManager.GetMsg(E_SYS_MSG.GTYA_CMD_HOUGYOKU_SUPPLYPART));
    }

    /// <summary>
    /// True when the balance covers the cost of the given type; any type other than ONE, including
    /// INVALID, is checked against the ten-pull cost.
    /// </summary>
    protected bool IsDrawGacha(E_TYPE type)
    {
        AdjustParam param = DataManager.Instance.adjust_param;

        if (type == E_TYPE.ONE) {
            //一回
            if (DataManager.GetVPlayer().Hougyoku < param.GetValue(E_PARAM.GTY_YUURYOU_ONETIME)) {
                return false;
            }
        } else {
            //10回
            if (DataManager.GetVPlayer().Hougyoku < param.GetValue(E_PARAM.GTY_YUURYOU_TENTIME)) {
                return false;
            }
        }
        return true;
    }

    //ガチャを引くか確認のダイアログ
    protected void ResultDrawChargeGacha(bool isYes)
    {
        if (isYes) {
            // Starts the tutorial step only if it is the current one, then hides the arrow before
            // the menu is hidden.
            if (TutorialManager.IsCurrentProgress(eTutorial.GACHA_USE_HOUGYOKU)) {
                TutorialManager.Instance.StartTutorial(eTutorial.GACHA_USE_HOUGYOKU);
            }

            if (tutArrow != null) {
                tutArrow.SetEnable(false);
            }
            StartChargeGacha();
        }
    }

    //宝玉購入メニュー
    protected void ResultPurchaseHougyoku(bool isYes)
    {
        if (isYes) {
            //購入メニュー表示
            UIManager.Instance.CreatePurchaseMenu(null, UpdateUIParts);
        }
    }

    //--------------------------------------------------------------------------------------------------

    protected bool CB_CHARGE_LOT_SUCCESS(Proto _proto, object _param)
    {
        NetUtil.CB_CHARGE_LOT_SUCCESS(_proto, _param);

        UIManager.Instance.SetDispNowLoading(false);

        UIManager.SetEventNotification(true);

        // Copies NUM entries from the lot data into mitama, which StartChargeGacha sized to 1 or
        // 10 for the request.
        int max = DataManager.GetVLot().NUM;
        VLotData lotData = DataManager.GetVLot();

        for (int i = 0; i < max; i++) {
            mitama[i] = lotData.GetMitamaID(i);
        }

        // A one pull starts the animation from its STRAT state; any other type starts it with TEN.
        if(gachaType == E_TYPE.ONE) {
            chargeAnimation.Init(ChargeGachaAnimation.E_TYPE.STRAT, mitama);
        } else {
            chargeAnimation.Init(ChargeGachaAnimation.E_TYPE.TEN, mitama);
        }
        return true;
    }

    /// <summary>
    /// Undoes the request state (fade, loading display, event notifications) and shows a retry
    /// dialog; _param must be the request's JSONPack for the cast to succeed. The return value
    /// comes from NetUtil's shared failure handling.
    /// </summary>
    protected bool CB_PROTO_FAILED(Proto _proto, object _param)
    {
        Debug.LogError("proto : " + _proto);

        UIManager.Instance.FadeIn(-1f);

        UIManager.Instance.SetDispNowLoading(false);

        UIManager.SetEventNotification(true);

        //ダイアログ生成
        JSONPack pack = (JSONPack)_param;
        NetErrorDialog.RetryYesNoDialog(pack, ResultNetErrorYesNo);

        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// On yes, repeats the same request as StartChargeGacha for the stored gachaType, reusing the
    /// mitama array allocated earlier; on no, leaves for the start scene.
    /// </summary>
    protected void ResultNetErrorYesNo(bool isYes)
    {
        if (isYes) {
            if (gachaType == E_TYPE.ONE) {
                //WebAPIでガチャ排出
                UIManager.Instance.FadeOut(-1f, 1f);
                UIManager.Instance.SetDispNowLoading(true);
                UIManager.SetEventNotification(false);
                bool counter = TutorialManager.IsCheckServerCounter(eTutorialCounter.TUTORIAL_GACHA);
                NetUtil.ChargeLot(LotCommand.LOC_NORMAL, counter, CB_CHARGE_LOT_SUCCESS, CB_PROTO_FAILED);
            } else if (gachaType == E_TYPE.TEN) {
                //WebAPIでガチャ排出
                UIManager.Instance.FadeOut(-1f, 1f);
                UIManager.Instance.SetDispNowLoading(true);
                UIManager.SetEventNotification(false);
                NetUtil.ChargeLot(LotCommand.LOC_TEN, false, CB_CHARGE_LOT_SUCCESS, CB_PROTO_FAILED);
            }
        } else {
            //「いいえ」が選択されたらスタート画面へ
            SceneManager.Instance.RequestChangeScene(SceneType.ST_START);
        }
    }

    /// <summary>
    /// Called after the confirmation. It sizes mitama for the pull type, turns off input
    /// notifications and sends the lot request, then hides all three roots and any UIEffect. It
    /// also makes sure chargeAnimation exists for the success callback before filling mitama
    /// locally.
    /// </summary>
    protected void StartChargeGacha()
    {
        // 抽選結果取得
        switch (gachaType) {
        // Also reached for E_TYPE.ONE, because START and ONE share the value 0.
        case E_TYPE.START:
            //鬼魂が生成する数
            mitama = new ushort[1];

            UIManager.Instance.FadeOut(-1f, 1f);
            UIManager.Instance.SetDispNowLoading(true);
            UIManager.SetEventNotification(false);
            // Only the one pull sends the tutorial server counter; the ten pull always sends
            // false.
            bool counter = TutorialManager.IsCheckServerCounter(eTutorialCounter.TUTORIAL_GACHA);
            NetUtil.ChargeLot(LotCommand.LOC_NORMAL, counter, CB_CHARGE_LOT_SUCCESS, CB_PROTO_FAILED);
            break;

        case E_TYPE.TEN:
            //鬼魂が生成する数
            mitama = new ushort[10];

            UIManager.Instance.FadeOut(-1f, 1f);
            UIManager.Instance.SetDispNowLoading(true);
            UIManager.SetEventNotification(false);
            NetUtil.ChargeLot(LotCommand.LOC_TEN, false, CB_CHARGE_LOT_SUCCESS, CB_PROTO_FAILED);
            break;
        }

        UIManager.Instance.FadeOut(-1f, 1f);
        UIManager.Instance.SetDispNowLoading(true);

        //ガチャ画面消す
        parentObj.SetActive(false);
        menuRoot.SetActive(false);
        animeRoot.SetActive(false);

        //エフェクト消す
        UIEffect uiEffect = gameObject.GetComponent<UIEffect>();

        if (uiEffect != null) {
            uiEffect.SetActive(false);
        }

        // CB_CHARGE_LOT_SUCCESS calls Init on this component, so it must exist even if
        // RequestResourceLoad was never called.
        if (chargeAnimation == null) {
            chargeAnimation = gameObject.AddComponent<ChargeGachaAnimation>();
        }

        //結果を代入
        DecideChargeGachaResult(gachaType);
    }

    /// <summary>
    /// Fills mitama with local random picks: one uniform pick for a single pull; for ten, nine
    /// picks from the general pool and the last slot from the super-rare pool.
    /// UnityEngine.Random.Range with integers excludes the upper bound, so indices run 0 to 15 and
    /// 0 to 4.
    /// </summary>
    protected void DecideChargeGachaResult(E_TYPE type)
    {
        if (type == E_TYPE.ONE) {
            mitama[0] = (ushort)chargeGachaMitamaID[UnityEngine.Random.Range(0, chargeGachaMitamaID.Length)];
        }
        if (type == E_TYPE.TEN) {
            for (int i = 0; i < mitama.Length; ++i) {
                if (i != mitama.Length - 1) {
                    mitama[i] = (ushort)chargeGachaMitamaID[UnityEngine.Random.Range(0, chargeGachaMitamaID.Length)];
                } else {
                    mitama[i] = (ushort)superRareMitamaID[UnityEngine.Random.Range(0, superRareMitamaID.Length)];
                }
            }
        }
    }

    //--------------------------------------------------------------------------------------------------

    public override void DeactiveMenu()
    {
        // Base teardown runs first, then both roots are destroyed, and only then is the owner's
        // back callback invoked.
        base.DeactiveMenu();

        Destroy(menuRoot);
        Destroy(animeRoot);

        if (callbackFunc != null)
            callbackFunc();
    }

    /// <summary>
    /// Per-frame driver from the owner: it refreshes the sprites once the buttons exist, pumps the
    /// mitama-limit dialog, and tears down the menu when the state reaches CLOSE. It always returns
    /// START.
    /// </summary>
    public RETCODE OnUpdate()
    {
        if (oneGachaBtnUISprite != null) {
            UpdateUIParts();
        }

        //限界枚数超えてしまった
        if (mitamaNumOver != null) {
            mitamaNumOver.OnUpdate();
        }

        RETCODE result = RETCODE.START;

        switch (menuState) {
        case STATE.CLOSE:
            DeactiveMenu();
            break;
        }

        return result;
    }
}
