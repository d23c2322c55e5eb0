/*
 * Builds and runs a popup that shows one collection-bonus reward, using two prebuilt layouts: one
 * for a mitama card and one for the four item-type present kinds. OnCreate must run first. It
 * centres the menu root on screen, adds a dimming mask, and builds both layouts under their own
 * roots, storing the per-reward widgets in rewardWindow. OnOpen looks up the reward by index,
 * picks a layout, fills its labels and sprite, and assigns that layout's root to animeRoot before
 * starting the opening animation, a ticker-tape effect and a sound. A mitama card texture loads
 * asynchronously and FinishTextureLoadCallback swaps it in; closing unloads it, destroys the built
 * atlas, and DeactiveMenu resets both roots for the next open.
 */
using System.Collections.Generic;
using UnityEngine;

//==================================================
// MitamaDictionaryRewardWindow
/// <summary>
/// みたま図鑑の報酬を表示するメニュー
/// </summary>
public class MitamaDictionaryRewardWindow : MenuBase
{
    /// <summary>
    /// Parents of the two layouts. Both are children of menuRoot, and OnOpen hands only the chosen
    /// one to animeRoot.
    /// </summary>
    protected GameObject mitamaRoot = null;
    protected GameObject itemRoot = null;

    /// <summary>
    /// Selects the layout. MITAMA (0) and ITEM (1) double as indexes into rewardWindow, and
    /// MAX_TYPE (2) sizes that array. INVALID (-1) is the value until OnOpen succeeds for the first
    /// time, and it must never be used as an index.
    /// </summary>
    public enum DictionaryRewardType
    {
        MITAMA = 0,
        ITEM,
        MAX_TYPE,
        INVALID = -1
    }

    // Root Sprite
    private UISprite nowLoadingSprite = null; // << ロード完了までのくるくる。

    /// <summary>
    /// Widgets of one layout that OnOpen and the load callback rewrite for each reward. The item
    /// layout never sets rewardStatusLabel, so it stays null there and only the mitama branch of
    /// OnOpen writes it.
    /// </summary>
    private class RewardWindow
    {
        public UISprite rewardSprite = null; // << RewardSoriteの中身
        public UILabel congraturationLabel = null; // << お祝いのLabel
        public UILabel rewardNameLabel = null; // << みたまの名前
        public UILabel rewardStatusLabel = null; // << みたまの称号
    }

    /// <summary>
    /// Set by OnOpen in the mitama and item branches. It is read afterwards by the congratulation
    /// step, FinishTextureLoadCallback and OnUpdate, so it must hold MITAMA or ITEM before any of
    /// them runs.
    /// </summary>
    DictionaryRewardType rewardType = DictionaryRewardType.INVALID; // << 現在表示しているタイプの種類
    /// <summary>
    /// Filled by CreateMitamaVer at index 0 and CreateItemVer at index 1; both entries are null
    /// until OnCreate has run.
    /// </summary>
    RewardWindow[] rewardWindow = new RewardWindow[(int)DictionaryRewardType.MAX_TYPE]; // << 報酬画面の情報

    //========================================
    // Value
    Vector3 defPosMitama = Vector3.zero; // << mitamaRootの初期座標
    /// <summary>
    /// Position and scale are captured from the roots right after they are created, so that
    /// DeactiveMenu can restore them after each close.
    /// </summary>
    Vector3 defSclMitama = Vector3.one; // << mitamaRootの初期サイズ

    Vector3 defPosItem = Vector3.zero; // << itemRootの初期座標
    Vector3 defSclItem = Vector3.one; // << itemRootの初期サイズ

    /// <summary>
    /// Becomes true on a successful OnOpen and gates the spinner rotation in OnUpdate; this class
    /// never sets it back to false.
    /// </summary>
    bool isDisplay = false;

    /// <summary>
    /// Card texture file name for the mitama requested in OnOpen. The load callback uses it for
    /// both the atlas path and the sprite name. CloseAnimeEnd unloads it and then clears it.
    /// </summary>
    string mitamaTextureName = string.Empty; // << ロード中
    /// <summary>
    /// Atlas built by FinishTextureLoadCallback from the loaded card; CloseAnimeEnd destroys its
    /// GameObject.
    /// </summary>
    UIAtlas mitamaCardAtlas = null; // || みたまのカードのアトラス

    //--------------------------------------------------
    // Method
    /// <summary>
    /// 配置情報を設定
    /// </summary>
    /// <param name="title">文言</param>
    /// <param name="lyr">使用するレイヤー</param>
    protected override void DecidePutInfo(string title, UILayer lyr)
    {
        // Must run before the other builders. It sets putPosX and putPosY to the screen centre and
        // creates menuRoot there, and every later widget is positioned against that point or
        // parented under menuRoot. The two layout roots sit at local 0,0 under menuRoot, and their
        // starting transforms are copied at the end for DeactiveMenu. The title argument is not
        // used here.
        UIManager uiMgr = UIManager.Instance;

        // === 背景のRoot ===
        putPosX = uiMgr.ImageWidth / 2;
        putPosY = uiMgr.ImageHeight / 2;
        UILayoutBase layerMenuRoot = new UILayoutBase
            (
                lyr,
                UIType.UI_SPRITE,
                UILayoutBase.ScaleType.SCALE_ROOT,
                putPosX, putPosY,
                4, 4,
                false
            );
        layerMenuRoot.uiPivot = UIWidget.Pivot.Center;
        menuRoot = uiMgr.CreateUIWidget(layerMenuRoot, null);
        menuRoot.name = "MenuWindowRoot";

        // === みたまの時のRoot ===
        UILayoutBase layerMitamaRoot = new UILayoutBase
            (
                lyr,
                UIType.UI_SPRITE,
                UILayoutBase.ScaleType.SCALE_ROOT,
                0, 0,
                4, 4,
                false
            );
        layerMitamaRoot.uiPivot = UIWidget.Pivot.Center;
        mitamaRoot = uiMgr.CreateUIWidget(layerMitamaRoot, menuRoot);
        mitamaRoot.name = "MenuAnimeRootMitama";

        // === 報酬がアイテムの時のRoot ===
        UILayoutBase layerItemRoot = new UILayoutBase
            (
                lyr,
                UIType.UI_SPRITE,
                UILayoutBase.ScaleType.SCALE_ROOT,
                0, 0,
                4, 4,
                false
            );
        layerItemRoot.uiPivot = UIWidget.Pivot.Center;
        itemRoot = uiMgr.CreateUIWidget(layerItemRoot, menuRoot);
        itemRoot.name = "MenuAnimeRootItem";

        // アニメーションの初期座標
        Transform trsMitamaRoot = mitamaRoot.transform;
        defPosMitama = new Vector3(trsMitamaRoot.localPosition.x, trsMitamaRoot.localPosition.y, trsMitamaRoot.localPosition.z);
        defSclMitama = new Vector3(trsMitamaRoot.localScale.x, trsMitamaRoot.localScale.y, trsMitamaRoot.localScale.z);

        Transform trsItemRoot = itemRoot.transform;
        defPosItem = new Vector3(trsItemRoot.localPosition.x, trsItemRoot.localPosition.y, trsItemRoot.localPosition.z);
        defSclItem = new Vector3(trsItemRoot.localScale.x, trsItemRoot.localScale.y, trsItemRoot.localScale.z);
    }
    /// <summary>
    /// Hides both layout roots and puts back the transforms saved in DecidePutInfo. It then returns
    /// menuState to START, so IsActive reports false and the next OnOpen starts from the creation
    /// state. CloseAnimeEnd calls this as its last step.
    /// </summary>
    public override void DeactiveMenu()
    {
        // アニメーションルートを非アクティブ化
        mitamaRoot.SetActive(false);
        // 初期化処理
        Transform trsMitamaRoot = mitamaRoot.transform;
        trsMitamaRoot.localPosition = new Vector3(defPosMitama.x, defPosMitama.y, defPosMitama.z);
        trsMitamaRoot.localScale = new Vector3(defSclMitama.x, defSclMitama.y, defSclMitama.z);
        
        itemRoot.SetActive(false);
        Transform trsItemRoot = itemRoot.transform;
        trsItemRoot.localPosition = new Vector3(defPosItem.x, defPosItem.y, defPosItem.z);
        trsItemRoot.localScale = new Vector3(defSclItem.x, defSclItem.y, defSclItem.z);

        menuState = STATE.START;
    }


    #region == FLOW ==

    //--------------------------------------------------
    // UIの作成
    /// <summary>
    /// マスク関係を作成
    /// </summary>
    /// <param name="layer">使用するレイヤー</param>
    private void CreateMask(UILayer layer)
    {
        // === 外部マスク ===
        UIManager uiMgr = UIManager.Instance;
        // UILayoutをCreateする
        int posX = putPosX;
        // Full-screen black sprite centred on the same point as menuRoot, with its alpha taken
        // from DisableMaskAlpha. It is parented directly to menuRoot rather than to a layout root,
        // so it shows behind either reward kind.
        int posY = putPosY;
        int width = uiMgr.ImageWidth;
        int height = uiMgr.ImageHeight;
        UILayoutActiveSprite layerMask = new UILayoutActiveSprite(layer, "fadeMask", posX, posY, width, height);
        layerMask.uiAtlas = uiMgr.UICommonAtlas;
        GameObject objMask = uiMgr.CreateActiveSprite(layerMask, null, UISprite.Type.Simple);
        // Maskの色を設定する
        UISprite sprMask = objMask.GetComponent<UISprite>();
        sprMask.color = Color.black;
        sprMask.alpha = UIManager.Instance.DisableMaskAlpha;

        UIManager.RelateParentChild(menuRoot, objMask, false);
    }

    // アクティブかどうかを返す。
    public bool IsActive()
    {
        // True for every state except START. OnCreate and DeactiveMenu both set START, so the
        // window counts as inactive before the first open and again after each close completes.
        return !(menuState == STATE.START);
    }

    /// <summary>
    /// Adds nothing to the base cleanup; the card texture and atlas are released in CloseAnimeEnd,
    /// not here.
    /// </summary>
    public override void OnFinalize()
    {
        base.OnFinalize();
    }
    #endregion

    #region == PUBLIC ==

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="layer">使用するレイヤー</param>
    public void OnCreate(UILayer layer)
    {
        // Order matters: DecidePutInfo creates menuRoot and the centre point that the mask and
        // both layouts use. Each layout builder hides its own root, and menuRoot is hidden last,
        // so nothing appears until OnOpen.
        DecidePutInfo(string.Empty, layer);
        CreateMask(layer);
        CreateMitamaVer(layer);
        CreateItemVer(layer);

        menuState = STATE.START;
        menuRoot.SetActive(false);
    }

    /// <summary>
    /// 報酬画面（みたま版）を作成
    /// </summary>
    /// <param name="layer">使用するレイヤー</param>
    private void CreateMitamaVer(UILayer layer)
    {
        // Builds the 507x658 mitama layout. x and y are the window's left and top edges, computed
        // with integer halves: with putPosX 480 and putPosY 320, x = 480 - 253 = 227 and y = 320 -
        // 329 = -9. Most sprites then pass their top offset plus half their height, so the caption
        // band at y+25 with height 44 is placed at y+47.
        RewardWindow data = new RewardWindow(); // << 報酬画面の情報を保管するデータ
        UIManager uiMgr = UIManager.Instance; // << マネージャー

        // 背景
        int width = 507;
        int height = 658;
        int x = putPosX - width / 2;
        int y = putPosY - height / 2;
        int baseSprPosX = putPosX;
        int baseSprPosY = putPosY;
        UILayoutSprite baseSprLayer = new UILayoutSprite(layer, "com_win_hanyou", baseSprPosX, baseSprPosY, width, height, false);
        baseSprLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject baseSpr = uiMgr.CreateSprite(baseSprLayer, null, UISprite.Type.Sliced);
        baseSpr.name = "RewardMitamaWindowBase";
        UIManager.RelateParentChild(mitamaRoot, baseSpr, false);

        // 見出しの背景
        int midashiPosX = putPosX;
        int midashiPosY = y + 25;
        int midashiWidth = 466;
        int midashiHeight = 44;
        UILayoutSprite midashiLayer = new UILayoutSprite(layer, "com_win_hanyou_midasi", midashiPosX, midashiPosY + midashiHeight / 2, midashiWidth, midashiHeight, false);
        midashiLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject midashi = uiMgr.CreateSprite(midashiLayer, null, UISprite.Type.Sliced);
        midashi.name = "RewardMitamaMidashi";
        UIManager.RelateParentChild(mitamaRoot, midashi, false);

        // みたまの報酬の文字
        int labelSprPosX = putPosX;
        int labelSprPosY = y + 27;
        int labelSprWidth = 192;
        int labelSprHeight = 40;
        UILayoutSprite labelSprLayer = new UILayoutSprite(layer, "com_prt_caption_reward_s_01", labelSprPosX, labelSprPosY + labelSprHeight / 2, labelSprWidth, labelSprHeight, false);
        labelSprLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject labelSpr = uiMgr.CreateSprite(labelSprLayer, null, UISprite.Type.Simple);
        labelSpr.name = "RewardMitamaCaption";
        UIManager.RelateParentChild(mitamaRoot, labelSpr, false);

        // 静止画の背景
        int stillPosX = putPosX;
        int stillPosY = y + 201;
        int stillWidth = 384;
        int stillHeight = 284;
        UILayoutSprite stillLayer = new UILayoutSprite(layer, "com_win_sub", stillPosX, stillPosY + stillHeight / 2, stillWidth, stillHeight, false);
        stillLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject stillBaseSpr = uiMgr.CreateSprite(stillLayer, null, UISprite.Type.Sliced);
        stillBaseSpr.name = "RewardMitamaStillBase";
        UIManager.RelateParentChild(mitamaRoot, stillBaseSpr, false);

        // 静止画の下地の見出し
        int stillLabelPosX = putPosX;
        int stillLabelPosY = y + 187;
        int stillLabelWidth = 124;
        int stillLabelHeight = 38;
        UILayoutSprite stillLabelLayer = new UILayoutSprite(layer, "com_prt_caption_reward_ss", stillLabelPosX, stillLabelPosY + stillLabelHeight / 2, stillLabelWidth, stillLabelHeight, false);
        stillLabelLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject stillLabelSpr = uiMgr.CreateSprite(stillLabelLayer, null, UISprite.Type.Sliced);
        stillLabelSpr.name = "RewardMitamaLabelStill";
        UIManager.RelateParentChild(mitamaRoot, stillLabelSpr, false);

        // 決定ボタン
        int btnPosX = putPosX;
        int btnPosY = y + 575;
        int btnWidth = 156;
        int btnHeight = 63;
        // The button calls PushCloseButton on this gameObject by name and plays the COMMON_END
        // sound. Renaming that method means changing this string in both layouts.
        UILayoutButton btnLayer = new UILayoutButton(layer, "com_btn_ys_00", gameObject, "PushCloseButton", btnPosX, btnPosY + btnHeight / 2, btnWidth, btnHeight, E_SE.COMMON_END, string.Empty);
        btnLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject closeBtn = uiMgr.CreateButton(btnLayer, null, UISprite.Type.Sliced);
        closeBtn.name = "RewardMitamaConfirmButton";
        UIManager.RelateParentChild(mitamaRoot, closeBtn, false);

        // ボタンのラベル
        int labelSize = 28;
        string label = SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM);
        UILayoutLabel labelLayer = new UILayoutLabel(layer, label, labelSize, 0, 0, UILabelEffect.OUTLINE, Color.black);
        GameObject btnLabelObj = uiMgr.CreateLabel(labelLayer, closeBtn);
        UILabel btnLabel = btnLabelObj.GetComponent<UILabel>();
        btnLabel.color = uiMgr.defaultWhite;

        // お祝いの文字。
        label = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU00);
        int congratsLabelFontSize = 24;
        int congratsLabelPosX = x + 51;
        int congratsLabelPosY = y + 81;
        // Created with the raw congratulation pattern. OnOpen replaces this text with the same
        // pattern formatted with the bonus's collection count.
        UILayoutLabel congratsLabelLayer = new UILayoutLabel(layer, label, congratsLabelFontSize, congratsLabelPosX, congratsLabelPosY);
        congratsLabelLayer.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject congratsLabelObj = uiMgr.CreateLabel(congratsLabelLayer, null);
        UILabel congratsLabel = congratsLabelObj.GetComponent<UILabel>();
        congratsLabel.color = uiMgr.defaultBlack;
        UIManager.RelateParentChild(mitamaRoot, congratsLabelObj, false);
        congratsLabelObj.name = "RewardMitamaCongraturation";

        data.congraturationLabel = congratsLabel;

        // みたまのステータスラベル
        int statusLabelFontSize = 24;
        int statusLabelPosX = putPosX;
        int statusLabelPosY = y + 425 + statusLabelFontSize / 2;
        // OnOpen overwrites this initial text with the mitama's title from the mitama data, and
        // the name label below receives the mitama's name.
        UILayoutLabel statusLabelLayer = new UILayoutLabel(layer, "a", statusLabelFontSize, statusLabelPosX, statusLabelPosY);
        GameObject statusLabelObj = uiMgr.CreateLabel(statusLabelLayer, null);
        UIManager.RelateParentChild(mitamaRoot, statusLabelObj, false);
        statusLabelObj.name = "RewardMitamaMitamaStatus";

        data.rewardStatusLabel = statusLabelObj.GetComponent<UILabel>();

        // みたまの名前ラベル
        int nameLabelFontSize = 20;
        int nameLabelPosX = putPosX;
        int nameLabelPosY = y + 453 + nameLabelFontSize / 2;
        UILayoutLabel nameLabelLayer = new UILayoutLabel(layer, "a", nameLabelFontSize, nameLabelPosX, nameLabelPosY);
        GameObject nameLabelObj = uiMgr.CreateLabel(nameLabelLayer, null);
        UIManager.RelateParentChild(mitamaRoot, nameLabelObj, false);
        nameLabelObj.name = "RewardMitamaMitamaName";

        data.rewardNameLabel = nameLabelObj.GetComponent<UILabel>();
        
        // プレゼントボックスに入った報酬ラベル
        label = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_MSG);
        int presentLabelFontSize = 24;
        int presentLabelPosX = putPosX;
        int presentLabelPosY = y + 502;
        UILayoutLabel presentLabelLayer = new UILayoutLabel(layer, label, presentLabelFontSize, presentLabelPosX, presentLabelPosY);
        presentLabelLayer.uiPivot = UIWidget.Pivot.Top;
        GameObject presentLabelObj = uiMgr.CreateLabel(presentLabelLayer, null);
        UIManager.RelateParentChild(mitamaRoot, presentLabelObj, false);
        presentLabelObj.name = "RewardMitamaPresentBox";

        // 報酬のスプライト
        int rewardSprPosX = putPosX;
        int rewardSprPosY = y + 226;
        int rewardSprWidth = 135;
        int rewardSprHeight = 191;
        // Starts as the plain common-atlas sprite tinted gray. FinishTextureLoadCallback switches
        // it to the card atlas with a white tint, and OnOpen resets it to this gray state on every
        // mitama open.
        UILayoutSprite rewardSprLayer = new UILayoutSprite(layer, "fadeMask", rewardSprPosX, rewardSprPosY + rewardSprHeight / 2, rewardSprWidth, rewardSprHeight, false);
        rewardSprLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject rewardSpriteObj = uiMgr.CreateSprite(rewardSprLayer, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(mitamaRoot, rewardSpriteObj, false);

        data.rewardSprite = rewardSpriteObj.GetComponent<UISprite>();
        data.rewardSprite.color = Color.gray;
        rewardSpriteObj.name = "RewardMitamaMitamaCard";

        // ローディング中のスプライト
        int loadSprPosX = putPosX;
        int loadSprPosY = y + 321;
        int loadSprWidth = 72;
        int loadSprHeight = 72;
        // The spinner is centred at y+321, which is the middle of the card sprite (y+226 plus
        // 191/2 = y+321). It stays hidden until OnOpen shows it; OnUpdate rotates it and the load
        // callback hides it again.
        UILayoutSprite loadSprLayer = new UILayoutSprite(layer, "com_prt_loading_s", loadSprPosX, loadSprPosY, loadSprWidth, loadSprHeight, false);
        loadSprLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject loadSprObj = uiMgr.CreateSprite(loadSprLayer, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(mitamaRoot, loadSprObj, false);

        nowLoadingSprite = loadSprObj.GetComponent<UISprite>();
        nowLoadingSprite.gameObject.SetActive(false);
        loadSprObj.name = "RewardMitamaNowLoading";

        // 保存
        rewardWindow[(int)DictionaryRewardType.MITAMA] = data;

        // ただCreateしただけなので、非表示にしておく。
        mitamaRoot.SetActive(false);
    }


    // アイテム版の見た目を作成
    private void CreateItemVer(UILayer layer)
    {
        // Builds the item layout. It has the same width as the mitama window but is 80 shorter
        // (578), its still area is 100 shorter, and the button and present text sit 90 higher
        // (button at y+485 instead of y+575). With putPosY 320, y = 320 - 289 = 31. There is no
        // status label, and the reward sprite keeps UICommonAtlas, so OnOpen only changes its
        // spriteName.
        UIManager uiMgr = UIManager.Instance;

        // 背景
        int width = 507;
        int height = 578;
        int x = putPosX - width / 2;
        int y = putPosY - height / 2;

        RewardWindow data = new RewardWindow();

        int baseSprPosX = putPosX;
        int baseSprPosY = putPosY;
        UILayoutSprite baseSprLayer = new UILayoutSprite(layer, "com_win_hanyou", baseSprPosX, baseSprPosY, width, height, false);
        baseSprLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject baseSpr = uiMgr.CreateSprite(baseSprLayer, null, UISprite.Type.Sliced);
        baseSpr.name = "RewardItemWindowBase";
        UIManager.RelateParentChild(itemRoot, baseSpr, false);

        // 見出しの背景
        int midashiPosX = putPosX;
        int midashiPosY = y + 25;
        int midashiWidth = 466;
        int midashiHeight = 44;
        UILayoutSprite midashiLayer = new UILayoutSprite(layer, "com_win_hanyou_midasi", midashiPosX, midashiPosY + midashiHeight / 2, midashiWidth, midashiHeight, false);
        midashiLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject midashi = uiMgr.CreateSprite(midashiLayer, null, UISprite.Type.Sliced);
        midashi.name = "RewardItemMidashi";
        UIManager.RelateParentChild(itemRoot, midashi, false);

        // アイテムの報酬の文字
        int labelSprPosX = putPosX;
        int labelSprPosY = y + 27;
        int labelSprWidth = 192;
        int labelSprHeight = 40;
        UILayoutSprite labelSprLayer = new UILayoutSprite(layer, "com_prt_caption_reward_s_01", labelSprPosX, labelSprPosY + labelSprHeight / 2, labelSprWidth, labelSprHeight, false);
        labelSprLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject labelSpr = uiMgr.CreateSprite(labelSprLayer, null, UISprite.Type.Simple);
        labelSpr.name = "RewardItemCaption";
        UIManager.RelateParentChild(itemRoot, labelSpr, false);

        // 静止画の背景
        int stillPosX = putPosX;
        int stillPosY = y + 201;
        int stillWidth = 384;
        int stillHeight = 184;
        UILayoutSprite stillLayer = new UILayoutSprite(layer, "com_win_sub", stillPosX, stillPosY + stillHeight / 2, stillWidth, stillHeight, false);
        stillLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject stillBaseSpr = uiMgr.CreateSprite(stillLayer, null, UISprite.Type.Sliced);
        stillBaseSpr.name = "RewardItemStillBase";
        UIManager.RelateParentChild(itemRoot, stillBaseSpr, false);

        // 静止画の下地の見出し
        int stillLabelPosX = putPosX;
        int stillLabelPosY = y + 187;
        int stillLabelWidth = 124;
        int stillLabelHeight = 38;
        UILayoutSprite stillLabelLayer = new UILayoutSprite(layer, "com_prt_caption_reward_ss", stillLabelPosX, stillLabelPosY + stillLabelHeight / 2, stillLabelWidth, stillLabelHeight, false);
        stillLabelLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject stillLabelSpr = uiMgr.CreateSprite(stillLabelLayer, null, UISprite.Type.Sliced);
        stillLabelSpr.name = "RewardItemLabel";
        UIManager.RelateParentChild(itemRoot, stillLabelSpr, false);

        // 決定ボタン
        int btnPosX = putPosX;
        int btnPosY = y + 485;
        int btnWidth = 156;
        int btnHeight = 63;
        UILayoutButton btnLayer = new UILayoutButton(layer, "com_btn_ys_00", gameObject, "PushCloseButton", btnPosX, btnPosY + btnHeight / 2, btnWidth, btnHeight, E_SE.COMMON_END, string.Empty);
        btnLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject closeBtn = uiMgr.CreateButton(btnLayer, null, UISprite.Type.Sliced);
        closeBtn.name = "RewardItemConfirmButton";
        UIManager.RelateParentChild(itemRoot, closeBtn, false);

        // ボタンのラベル
        int labelSize = 28;
        string label = SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM);
        UILayoutLabel labelLayer = new UILayoutLabel(layer, label, labelSize, 0, 0, UILabelEffect.OUTLINE, Color.black);
        GameObject btnLabelObj = uiMgr.CreateLabel(labelLayer, closeBtn);
        UILabel btnLabel = btnLabelObj.GetComponent<UILabel>();
        btnLabel.color = uiMgr.defaultWhite;

        // お祝いの文字。
        int congratsLabelFontSize = 24;
        int congratsLabelPosX = x + 51;
        int congratsLabelPosY = y + 81;
        // OnOpen replaces this text with the formatted congratulation before each successful open.
        UILayoutLabel congratsLabelLayer = new UILayoutLabel(layer, "a", congratsLabelFontSize, congratsLabelPosX, congratsLabelPosY);
        congratsLabelLayer.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject congratsLabelObj = uiMgr.CreateLabel(congratsLabelLayer, null);
        UILabel congratsLabel = congratsLabelObj.GetComponent<UILabel>();
        congratsLabel.color = uiMgr.defaultBlack;
        UIManager.RelateParentChild(itemRoot, congratsLabelObj, false);
        congratsLabelObj.name = "RewardItemCongraturations";

        data.congraturationLabel = congratsLabel;

        // 報酬名のラベル
        int rewardNameFontSize = 20;
        int rewardNamePosX = putPosX;
        int rewardNamePosY = y + 349 + rewardNameFontSize / 2;
        // Receives the count sentence that OnOpen builds from GetItemRewardLabelFormat and the
        // present count.
        UILayoutLabel rewardNameLayer = new UILayoutLabel(layer, "a", rewardNameFontSize, rewardNamePosX, rewardNamePosY); 
        rewardNameLayer.uiPivot = UIWidget.Pivot.Center;
        GameObject rewardNameLabelObj = uiMgr.CreateLabel(rewardNameLayer, null);
        UIManager.RelateParentChild(itemRoot, rewardNameLabelObj, false);
        rewardNameLabelObj.name = "RewarditemItemName";

        data.rewardNameLabel  = rewardNameLabelObj.GetComponent<UILabel>();

        // プレゼントボックスに入った報酬ラベル
        label = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_MSG);
        int presentLabelFontSize = 24;
        int presentLabelPosX = putPosX;
        int presentLabelPosY = y + 412;
        UILayoutLabel presentLabelLayer = new UILayoutLabel(layer, label, presentLabelFontSize, presentLabelPosX, presentLabelPosY);
        presentLabelLayer.uiPivot = UIWidget.Pivot.Top;
        GameObject presentLabelObj = uiMgr.CreateLabel(presentLabelLayer, null);
        UIManager.RelateParentChild(itemRoot, presentLabelObj, false);
        presentLabelObj.name = "RewarditemPresentBoxLabel";

        // アイテムのスプライト
        // 報酬のスプライト
        int rewardSprPosX = putPosX;
        int rewardSprPosY = y + 232;
        int rewardSprWidth = 104;
        int rewardSprHeight = 104;
        // A 104x104 icon whose spriteName OnOpen sets from GetItemRewardSpriteName. The atlas
        // assigned here is never changed for items.
        UILayoutSprite rewardSprLayer = new UILayoutSprite(layer, "fadeMask", rewardSprPosX, rewardSprPosY + rewardSprHeight / 2, rewardSprWidth, rewardSprHeight, false);
        rewardSprLayer.uiAtlas = uiMgr.UICommonAtlas;
        GameObject rewardSpriteObj = uiMgr.CreateSprite(rewardSprLayer, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(itemRoot, rewardSpriteObj, false);

        data.rewardSprite = rewardSpriteObj.GetComponent<UISprite>();
        rewardSpriteObj.name = "RewarditemItemCard";

        // 保存
        rewardWindow[(int)DictionaryRewardType.ITEM] = data;

        // ただCreateしただけなので、非表示にしておく。
        itemRoot.SetActive(false);
    }

    // アイテム系の報酬のラベルのFormatを取得
    private string GetItemRewardLabelFormat(PresentType type)
    {
        // Maps an item-type present kind to a message that OnOpen uses as a string.Format pattern,
        // with the present count as its argument. Any other kind, including PT_MITAMA, logs an
        // error and falls back to the PT_HAKU message. OnOpen only passes the four item kinds, so
        // it never reaches that fallback.
        string format = string.Empty;

        switch (type)
        {
            case PresentType.PT_HAKU: // << 白金を報酬で使う時
                format = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_HAKU);

                break;
            case PresentType.PT_ITEM: // << お守りを報酬で使う時
                format = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_ITEM);

                break;
            case PresentType.PT_HOUGYOKU: // << 宝玉を報酬で使う時
                format = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_HOUGYOKU);

                break;
            case PresentType.PT_POINT: // << 有効を報酬で使う時
                format = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_YUUKOU);

                break;
            default:
                Debug.LogError(string.Format("{0} is not item reward type", type));
                format = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_HAKU); // << デフォルト
                
                break;
        }// << END switch : アイテム種類

        return format;
    }

    // アイテム系の報酬のスプライトの名前を取得
    private string GetItemRewardSpriteName(PresentType type)
    {
        // Same mapping, but for the icon name. PT_ITEM and PT_HOUGYOKU share one sprite, and
        // unknown kinds log an error and use the PT_HAKU sprite.
        string format = string.Empty;

        switch (type)
        {
            case PresentType.PT_HAKU: // << 白金を報酬で使う時
                format = "com_stl_gift_00";

                break;
            case PresentType.PT_ITEM: // << お守りを報酬で使う時
                format = "com_stl_gift_01";

                break;
            case PresentType.PT_HOUGYOKU: // << 宝玉を報酬で使う時
                format = "com_stl_gift_01";

                break;
            case PresentType.PT_POINT: // << 有効を報酬で使う時
                format = "com_stl_gift_02";

                break;
            default:
                Debug.LogError(string.Format("{0} is not item reward type", type));
                format = "com_stl_gift_00"; // << デフォルト

                break;
        }// << END switch : アイテム種類

        return format;
    }

    #endregion

    #region == Callback ==

    /// <summary>
    /// Runs when the texture requested in OnOpen finishes loading. It builds a one-entry card atlas
    /// from the small-card path plus mitamaTextureName and points the current layout's reward
    /// sprite at it. The texture name becomes the sprite name and the gray tint turns white.
    /// Finally it hides the spinner. The sprite is found through rewardType as it stands when the
    /// callback fires.
    /// </summary>
    private void FinishTextureLoadCallback()
    {
        // リソースマネージャーを使わずに、カードアトラスを生成
        List<string> atlasNameList = new List<string>();
        atlasNameList.Add(MitamaUtil.GetMitamaCard_S_Path() + mitamaTextureName);

        mitamaCardAtlas = AtlasManager.Instance.CreateMitamaCardSmallAtlas(atlasNameList.ToArray());

        // Spriteにアトラスを設定する
        UISprite sprite = rewardWindow[(int)rewardType].rewardSprite;

        sprite.color = Color.white;
        sprite.atlas = mitamaCardAtlas;
        sprite.spriteName = mitamaTextureName;

        if (nowLoadingSprite != null)
        {
            nowLoadingSprite.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 閉じる時のアニメーションが終了した時のコールバック
    /// </summary>
    protected override void CloseAnimeEnd()
    {
        // Reached once the close animation started by PushCloseButton ends. The texture is
        // unloaded only when a name is set, and clearing the name afterwards keeps a later close
        // from unloading it again. The card atlas object is destroyed next, and DeactiveMenu then
        // resets the roots and the state.
        base.CloseAnimeEnd();

        // ちゃんと開けなかった時用
        if (!string.IsNullOrEmpty(mitamaTextureName))
        {
            ResourceManager.Instance.UnloadAssets(mitamaTextureName, false);
        }

        mitamaTextureName = string.Empty;

        if (mitamaCardAtlas != null)
        {
            GameObject.Destroy(mitamaCardAtlas.gameObject);
        }

        // 非アクティブ化
        DeactiveMenu();
    }

    // 通常のボタンで閉じる時
    private void PushCloseButton()
    {
        // Passes CloseAnimeEnd by name as the method to run when the close finishes, with
        // ANIME.INVALID as the animation argument.
        OnClose(ANIME.INVALID, "CloseAnimeEnd");
    }
    #endregion
    #region == OnXXXX ==


    /// <summary>
    /// 図鑑の報酬を開く
    /// </summary>
    /// <param name="rewardIndex">報酬のインデックス</param>
    /// <returns>開けたかどうか</returns>
    public bool OnOpen(int rewardIndex)
    {
        // Opens the window for the bonus at rewardIndex and returns whether its present type is
        // supported. Mitama and the four item kinds each pick a layout, set animeRoot and fill in
        // that layout. Any other type returns false with no animation, effect or sound, and leaves
        // rewardType, animeRoot and the labels as they were. OnCreate must have run first, because
        // every supported branch reads rewardWindow.
        FArrayCollectionsBonusData collectionsBonusData = DataManager.GetArrayCollectionsBonus();
        
        bool isOpenCorrectly = true;

        PresentType presentType = collectionsBonusData.GetPresentType(rewardIndex);

        switch(presentType)
        {
            case PresentType.PT_MITAMA: // << みたまの時

                rewardType = DictionaryRewardType.MITAMA;

                // Resets the card sprite to the gray common-atlas state, so a card from an earlier
                // open is not shown while the new one loads.
                UISprite rewardSprite = rewardWindow[(int)rewardType].rewardSprite;
                rewardSprite.atlas = UIManager.Instance.UICommonAtlas;
                rewardSprite.spriteName = "fadeMask";
                rewardSprite.color = Color.gray;
                animeRoot = mitamaRoot;

                nowLoadingSprite.gameObject.SetActive(true);

                int mitamaId = collectionsBonusData.GetPresentParam(rewardIndex);
                // Kept in a field rather than a local, because FinishTextureLoadCallback and
                // CloseAnimeEnd both read it later.
                mitamaTextureName = MitamaUtil.GetMitamaCard_S_FileName(mitamaId);
                // Registers FinishTextureLoadCallback as the completion handler for this texture,
                // then StartLoad is called right after the request.
                AtlasManager.Instance.RequestResourceLoadAsync(mitamaTextureName, AtlasManager.ResourceType.TEXTURE, new AtlasManager.FinishResourceLoadCallback(this.FinishTextureLoadCallback));
                ResourceManager.Instance.StartLoad(false, false);

                FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
                // The title and name labels are filled immediately from the mitama data; only the
                // card picture waits for the load.
                rewardWindow[(int)rewardType].rewardStatusLabel.text = mitamaData.GetTitle(mitamaId);
                rewardWindow[(int)rewardType].rewardNameLabel.text = mitamaData.GetName(mitamaId);

                break;

            case PresentType.PT_HAKU: // << はく
            case PresentType.PT_ITEM: // << お守り
            case PresentType.PT_HOUGYOKU: // << ほーぎょく
            case PresentType.PT_POINT: // << 有効まなな
                // These share the item layout. GetItemRewardSpriteName and
                // GetItemRewardLabelFormat pick the picture and text for each type.
                animeRoot = itemRoot;

                rewardType = DictionaryRewardType.ITEM;
                // All four kinds share the item layout and differ only in icon and text pattern.
                // The count is a uint and is the only format argument.
                rewardWindow[(int)rewardType].rewardSprite.spriteName = GetItemRewardSpriteName(presentType);
                uint rewardItemCount = collectionsBonusData.GetPresentCount(rewardIndex);
                string rewardItemLabel = string.Format(GetItemRewardLabelFormat(presentType), rewardItemCount);
                rewardWindow[(int)rewardType].rewardNameLabel.text = rewardItemLabel;
                UISprite sprite = rewardWindow[(int)rewardType].rewardSprite;
                // The white tint clears any earlier tint; the sprite's atlas stays the common
                // atlas set at creation.
                sprite.color = Color.white;
                
                break;

            default:
                isOpenCorrectly = false;

                break;
        }// << END switch: 報酬の種類

        Debug.Log(presentType);

        // Runs for both layouts. The congratulation pattern is formatted with the bonus's
        // collection count, so a bonus with count 50 passes 50 as the only argument. animeRoot has
        // already been set in the switch before base.OnOpen is called.
        if (isOpenCorrectly)
        {
            UILabel congraturationLabel = rewardWindow[(int)rewardType].congraturationLabel;
            string congraturationLabelFormat = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU00);
            uint collectionsCount = collectionsBonusData.GetCollectionsCount(rewardIndex);
            congraturationLabel.text = string.Format(congraturationLabelFormat, collectionsCount);

            // 開くアニメーション
            base.OnOpen(ANIME.SPREAD);
            // Enables the spinner rotation in OnUpdate.
            isDisplay = true;

            // 報酬受け取り時に２Ｄエフェクト開始
            int x = UIManager.Instance.ImageWidth / 2;
            int y = UIManager.Instance.ImageHeight / 2;

            EffectRequestParam request = new EffectRequestParam(EffectID.EFF_CMN_TICKER_TAPE,
                                                                x, y,
                                                                0.0f,
                                                                EffectRequestParam.TYPE.UI,
                                                                EffectRequestParam.LAYER.UI_EFFECT_TOP,
                                                                null);

            EffectManager.Instance.RequestEffect(request);


            SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);
        }


        return isOpenCorrectly;
    }
    #endregion

    #region == OnXXXX ==
    /// <summary>
    /// 更新
    /// </summary>
    /// <returns>戻り値</returns>
    public RETCODE OnUpdate()
    {
        // Polled by the owner. It returns CLOSE only while menuState is CLOSE; in START, NORMAL or
        // any other state it returns START.
        RETCODE retCode = RETCODE.START;

        if (isDisplay)
        {
            // The spinner turns 180 degrees per second, since angle = Time.time / 2 * 360. At 3
            // seconds the angle is 540, which gives the same pose as 180.
            if (rewardType == DictionaryRewardType.MITAMA)
            {
                // === ロードのマークを回転 ===
                float angle = Time.time / 2f * 360;
                nowLoadingSprite.gameObject.transform.localRotation = Quaternion.Euler(0, 0, angle);
            }
            
        }

        switch (menuState)
        {
            case STATE.START:
                break;
            case STATE.NORMAL:
                break;
            case STATE.CLOSE:
                retCode = RETCODE.CLOSE;
                break;
        }// << END switch : menuState

        return retCode;
    }
    #endregion


}
