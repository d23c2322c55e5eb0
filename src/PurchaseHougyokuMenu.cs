/*
 * Runs the hougyoku purchase screen: it builds a modal window that lists the charge products, then
 * drives the store and server exchange through a state machine that advances once per frame.
 * OnCreate builds the static frame and sets the process to START. Update then dispatches on
 * m_eProcess to one handler per step, and each handler branches on m_eState, going from START to
 * WAITING and then to SUCCESS, FAILED or DIALOG as store polls, server callbacks and dialog
 * answers come in. A normal purchase runs: store check, charge preparation, product list fetch, a
 * scan for unconfirmed transactions, item selection, a second list fetch, the store buy, the
 * server charge, and finishing the transaction; if a pending unconfirmed transaction exists, it is
 * replayed instead of offering selection. After each completed purchase or restore, the product
 * rows are rebuilt and the flow returns to charge preparation, and DeactiveMenu tears everything
 * down and idles the machine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two enums drive the flow: E_PROCESS says which step of the purchase is current, and E_STATE says
/// how far that step has got. Callbacks from dialogs, the network and the store never call the step
/// handlers directly; they only write m_eState or m_eProcess, and the next Update picks the change
/// up.
/// </summary>
public class PurchaseHougyokuMenu : MenuBase
{
    // Macro define
    // =========================================================================
    // Define
    // -------------------------------------

    // 最大表示数
    private const byte MAX_DISP_NUM = 6;

    // 状態
    private enum E_PROCESS
    {
        /// <summary>
        /// NONE is the idle value: Update has no case for it, so nothing runs until OnCreate sets
        /// START, and DeactiveMenu puts it back here.
        /// </summary>
        NONE = -1,
        START,
        /// <summary>
        /// This shares the value 0 with START, so both names denote the same first step; the
        /// switches in Update and NextProcess use the START label for it.
        /// </summary>
        CHECK_FORBIT_PURCHASE = 0,          // 購入禁止端末のチェック
        CHARGE_PREPARE,                     // 課金準備
        GET_ITEM_LIST,                      // アイテムリストの取得
        CONFIRM_TRANSACTION,
        SELECT_ITEM,                        // 宝玉の選択
        GET_ITEM_LIST_AGAIN,                // アイテムリストの再取得
        /// <summary>
        /// PURCHASE_PROSESS is the store-side buy request, and TRANSACTION then sends that
        /// purchase's receipt to the server.
        /// </summary>
        PURCHASE_PROSESS,                   // 購入処理
        TRANSACTION,                        // 購入処理(サーバー通信)
        DECISION,                           // 購入確定
        /// <summary>
        /// RESTORE, TRANSACTION_RESTORE and DECISION_RESTORE replay a purchase that the store still
        /// holds as awaiting confirmation, using the entry at m_iTI_Target instead of a user
        /// choice.
        /// </summary>
        RESTORE,
        TRANSACTION_RESTORE,
        DECISION_RESTORE,
    }

    // ProcessのState
    private enum E_STATE
    {
        /// <summary>
        /// NONE matches no case in any step handler, so a step in this state does nothing until
        /// something sets START.
        /// </summary>
        NONE = -1,
        START = 0,      // 開始
        /// <summary>
        /// WAITING is held until a store poll or a network callback moves the step to SUCCESS or
        /// FAILED; in SELECT_ITEM it is held until a valid buy button click.
        /// </summary>
        WAITING,        // 処理完了中
        /// <summary>
        /// DIALOG is parked while a dialog is open; the dialog's own callback is what moves the
        /// step on, so no step handler acts on this state.
        /// </summary>
        DIALOG,         // ダイアログ
        SUCCESS,        // 成功
        FAILED,         // 失敗
        RETRY,          // 再試行
    }
    // =========================================================================
    // MenuBase : Public

    public delegate void ClickedPurchaseBtnCallbackFunc();
    /// <summary>
    /// Invoked at most once per open, from DeactiveMenu, after the menu objects have been
    /// destroyed; the field is then cleared.
    /// </summary>
    public delegate void ClosePurchaseMenuCallbackFunc();

    // =========================================================================
    // Functions
    // -------------------------------------
    // MenuBase : Function

    protected override void DecidePutInfo(string title, UILayer lyr)
    {
        // Builds the three nested roots: menuRoot at the screen centre, animeRoot under it, and
        // hougyokuRoot under animeRoot. Every later widget hangs from one of these, so destroying
        // menuRoot removes the whole menu.
        UIManager uiManager = UIManager.Instance;
        UILayoutBase rootLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiManager.ImageWidth / 2, uiManager.ImageHeight / 2, 4, 4, false);
        rootLayout.uiPivot = UIWidget.Pivot.Center;
        menuRoot = uiManager.CreateUIWidget(rootLayout, null);
        menuRoot.name = "PurchaseMenuRoot";

        UILayoutBase animeLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
        animeLayout.uiPivot = UIWidget.Pivot.Center;
        animeRoot = uiManager.CreateUIWidget(animeLayout, menuRoot);
        animeRoot.name = "MenuWindowRoot";

        // The root must exist before CreateMenu and CreateHougyokuMenu run, because they parent
        // widgets to animeRoot and hougyokuRoot.
        CreateHougyokuRoot(lyr);
        SetDefaultTransform();
    }

    /// <summary>
    /// hougyokuRoot holds only the product rows. DestroyParts destroys it and this method recreates
    /// an empty one, so the list can be rebuilt while the frame, title and buttons under animeRoot
    /// are kept.
    /// </summary>
    private void CreateHougyokuRoot(UILayer lyr)
    {
        UILayoutBase hougyokuLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
        hougyokuLayout.uiPivot = UIWidget.Pivot.Center;
        hougyokuRoot = UIManager.Instance.CreateUIWidget(hougyokuLayout, animeRoot);
        hougyokuRoot.name = "HougyokuRoot";
    }

    /// <summary>
    /// The menu counts as active while purchaseBtnCallback is set, that is, between OnCreate and
    /// DeactiveMenu. If OnCreate was passed a null purchase callback, this reports false even
    /// though the menu is shown.
    /// </summary>
    public bool IsActivePurchaseMenu()
    {
        return null != purchaseBtnCallback;
    }

    /// <summary>
    /// This overload only logs an error and builds no UI; the callback overload below is the one
    /// that creates the menu and starts the state machine.
    /// </summary>
    public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
    {
        Debug.LogError ("PurchaseHougyoku");
        
    }

    /// <summary>
    /// Returns false and changes nothing if menuRoot already exists, so a second call while the
    /// menu is open is ignored.
    /// </summary>
    public bool OnCreate(ClickedPurchaseBtnCallbackFunc purchaseBtnFunc, ClosePurchaseMenuCallbackFunc closeFunc = null, UILayer lyr = UILayer.LAYER_FRONT)
    {
        if ( menuRoot != null )
        {
            return false;
        }
        
        uiLayer = lyr;
        // The roots must be created before CreateMenu, which parents the mask and frame widgets to
        // menuRoot and animeRoot.
        DecidePutInfo(string.Empty, uiLayer);
        CreateMenu(lyr);
        purchaseBtnCallback = purchaseBtnFunc;
        closeCallbackFunc = closeFunc;

        // Setting START here is what starts the flow. Update skips NONE, so before this line no
        // store or server request is made.
        m_eProcess = E_PROCESS.START;
        m_eState = E_STATE.START;

        return true;
    }

    /// <summary>
    /// Called when the open animation ends; it moves menuState to NORMAL.
    /// </summary>
    protected void OpenAnimeEnd()
    {
        menuState = STATE.NORMAL;
    }
    
    /// <summary>
    /// Builds the fixed part of the window that stays through the whole flow: a black fade mask,
    /// the frame, the title bar and label, the owned-hougyoku label, the legal-text button and the
    /// close button. The product rows are added later by CreateHougyokuMenu.
    /// </summary>
    private void CreateMenu(UILayer layer)
    {
        // The mask covers a 540 by 960 area from the top-left corner, and its alpha comes from the
        // manager's DisableMaskAlpha.
        UILayoutActiveSprite mask = new UILayoutActiveSprite(layer, "fadeMask", 0, 0, 540, 960);
        mask.uiPivot = UIWidget.Pivot.TopLeft;
        mask.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        GameObject fadeMaskObj = UIManager.Instance.CreateActiveSprite(mask, null, UISprite.Type.Simple);
        UISprite fadeMaskSprite = fadeMaskObj.GetComponent<UISprite>();
        fadeMaskSprite.color = Color.black;
		fadeMaskSprite.alpha = UIManager.Instance.DisableMaskAlpha;
        // The mask goes under menuRoot and not animeRoot, so it is a sibling of the window root
        // rather than part of it.
        UIManager.RelateParentChild(menuRoot, fadeMaskObj, true);

        int meisaiPosX = 16;
        int meisaiPosY = 71;
        int meisaiWidth = 508;
        int meisaiHeight = 834;
        UILayoutSprite meisai = new UILayoutSprite
                                        (
                                         layer,
                                         "com_win_hanyou",
                                         meisaiPosX,
                                         meisaiPosY,
                                         meisaiWidth,
                                         meisaiHeight,
                                         true
                                        );
        meisai.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject meisaiObj = UIManager.Instance.CreateSprite(meisai, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, meisaiObj);

        int midasiPosX = 36;
        int midasiPosY = 97;
        int midasiWidth = 468;
        int midasiHeight = 44;
        UILayoutSprite midashi = new UILayoutSprite
                                        (
                                         layer,
                                         "com_win_hanyou_midasi",
                                         midasiPosX,
                                         midasiPosY,
                                         midasiWidth,
                                         midasiHeight,
                                         true
                                        );
        midashi.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject midashiObj = UIManager.Instance.CreateSprite(midashi, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, midashiObj);

        int midashiLabelPosX = 270;
        int midashiLabelPosY = 119;
        UILayoutLabel labelMidashi = new UILayoutLabel
                                                (
                                                 layer,
                                                 SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_HOUGYOKU),
                                                 28,
                                                 midashiLabelPosX,
                                                 midashiLabelPosY
                                                );
        GameObject labelMidashiObj = UIManager.Instance.CreateLabel(labelMidashi, null);
        UILabel midashiLabel = labelMidashiObj.GetComponent<UILabel>();
        midashiLabel.color = UIManager.Instance.defaultGeneralHeaderColor;
        UIManager.RelateParentChild(animeRoot, labelMidashiObj);

        // possessHougyokuLabel is kept in a field so that Decision and DecisionRestore can rewrite
        // the owned count after a purchase without rebuilding the window.
        int possessHougyokuLabelPosX = 298;
        int possessHougyokuLabelPosY = 157;
        UILayoutLabel labelPossessHougyoku = new UILayoutLabel
                                                            (
                                                             layer,
                                                             string.Format( SysMsgManager.GetMsg(E_SYS_MSG.SHP_OWN_HOGYOKU),
                                                                DataManager.GetVPlayer().Hougyoku),
                                                             20,
                                                             possessHougyokuLabelPosX,
                                                             possessHougyokuLabelPosY
                                                            );
        labelPossessHougyoku.uiPivot = UIWidget.Pivot.Left;
        GameObject labelPossessHougyokuObj = UIManager.Instance.CreateLabel(labelPossessHougyoku, null);
        possessHougyokuLabel = labelPossessHougyokuObj.GetComponent<UILabel>();
        possessHougyokuLabel.color = Color.red;
        UIManager.RelateParentChild(animeRoot, labelPossessHougyokuObj);

        int lawTxtBtnPosX = 270;
        int lawTxtBtnPosY = 852;
        int lawTxtBtnWidth = 350;
        int lawTxtBtnHeight = 64;
        GameObject lawTxtBtnObj = null;
        // The button targets this component's gameObject with the method name "ClickedLawBtn", so
        // that method is looked up by name; renaming it would break the button.
        UILayoutButton lawTxtBtnLayout = new UILayoutButton
                                                        (
                                                         layer,
                                                         "com_btn_ys_00", 
                                                         gameObject, 
                                                         "ClickedLawBtn",
                                                         lawTxtBtnPosX,
                                                         lawTxtBtnPosY,
                                                         lawTxtBtnWidth,
                                                         lawTxtBtnHeight,
                                                         E_SE.CMN_CHOICE,
                                                         string.Empty
                                                        );
        lawTxtBtnLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
        lawTxtBtnObj = UIManager.Instance.CreateButton(lawTxtBtnLayout, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, lawTxtBtnObj, false);

        UILayoutLabel lawTxtLabelLayout = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.CMN_SYS_SCT), 18, lawTxtBtnPosX, lawTxtBtnPosY, UILabelEffect.OUTLINE, Color.black);
        GameObject lawTxtLabelObj = UIManager.Instance.CreateLabel(lawTxtLabelLayout, null);
        UILabel lawTxtLabel = lawTxtLabelObj.GetComponent<UILabel>();
        lawTxtLabel.color = UIManager.Instance.defaultWhite;
        // The caption is parented to the button so that it moves with it.
        UIManager.RelateParentChild(lawTxtBtnObj, lawTxtLabelObj);

        int backBtnPosX = 4;
        int backBtnPosY = 47;
        // The close button dispatches to ClickedBackBtn by name, in the same way as the legal-text
        // button.
        UILayoutButton backBtnLayout = new UILayoutButton(layer, "com_btn_batu", gameObject, "ClickedBackBtn", backBtnPosX, backBtnPosY, E_SE.CMN_CHOICE, string.Empty);
        backBtnLayout.uiPivot = UIWidget.Pivot.TopLeft;
        backBtnLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        GameObject backBtnObj = UIManager.Instance.CreateButton(backBtnLayout, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(animeRoot, backBtnObj, false);
    }

    /// <summary>
    /// Builds one row per charge product in the data from GetVCharge. Row i sits listSpaceY (98)
    /// pixels below row i minus 1, counted from the base position. For example, with an addition bY
    /// is 184, so the top strip of row 2 is at 9 + 184 + 196 = 389. The row children (icon,
    /// membership badge, buy button, price, name and addition band) are all placed from the same bX
    /// and bY plus i times 98.
    /// </summary>
    private void CreateHougyokuMenu(UILayer layer)
    {
        // Both flags choose between sizes: an addition campaign adds a band above each row, and
        // the player's IncreaseF can add a membership badge, so the row and scroll sizes depend on
        // them.
        bool isAddition = IsExistAddition();
        bool isMemberShip = DataManager.GetVPlayer().IncreaseF;

        POINTS16 bPos = GetBasePos(isAddition);
        int listSpaceY = 98;                                // リストとリストの隙間
        int bX = bPos.x;                                    // 商品を支付するリストの部品のX座標
        int bY = bPos.y;                                    // 商品を支付するリストの部品のY座標
        int goodsW = 448;
        int goodsH = 94;
        VChargeData data = DataManager.GetVCharge();

        // 商品が7つ以上あるとScrollViewが必要
        if ( MAX_DISP_NUM < data.NUM )
        {
            RECTS16 scrollArea = GetScrollView(isAddition, isMemberShip);
            int scrllX = scrollArea.x;
            int scrllY = scrollArea.y;
            int scrllW = scrollArea.w;
            int scrllH = scrollArea.h;
            int SPACE_Y = -19;

            UILayoutScrollList listLayout = new UILayoutScrollList
                                                        (
                                                         layer,
                                                         UIDirection.VERTICAL,
                                                         scrllX + (scrllW / 2),
                                                         scrllY + (scrllH / 2),
                                                         scrllW,
                                                         scrllH,
                                                         GetListItemWidth(isAddition, isMemberShip),
                                                         GetListItemHeight(isAddition, isMemberShip),
                                                         true,
                                                         SPACE_Y,
                                                         false,
                                                         true
                                                        );
            GameObject obj = UIManager.Instance.CreateScrollList(listLayout, null, UISprite.Type.Simple);
            uiScrollList = obj.GetComponent<UIScrollList>();
            UIManager.RelateParentChild(hougyokuRoot, obj, false);
        }

        for( int i = 0; i < data.NUM; ++i )
        {
            GameObject listObj = null;
            // The charge ID of the row becomes the buy button's name further down, and that is how
            // a click is mapped back to a product.
            byte hougyokuNo = data.GetChargeID(i);

            // スレートの台座
            UILayoutSprite priceSleet = new UILayoutSprite
                                                    (
                                                     layer,
                                                     "com_prt_friend_base",
                                                     bX + (goodsW / 2),
                                                     bY + (i * listSpaceY) + (goodsH / 2),
                                                     goodsW,
                                                     goodsH,
                                                     true
                                                    );
            listObj = UIManager.Instance.CreateSprite(priceSleet, null, UISprite.Type.Sliced);
            UISprite listSprite = listObj.GetComponent<UISprite>();
            listSprite.color = new Color( 224.0f/255.0f, 188.0f/255.0f, 131.0f/255.0f );
            UIManager.RelateParentChild(hougyokuRoot, listObj, false);

            int sleetTopW = 424;
            int sleetTopH = 38;
            int sleetTopX = 12;
            int sleetTopY = 9;
            UILayoutSprite sleetTop = new UILayoutSprite
                                                (
                                                 layer,
                                                 "com_prt_friend_base_01",
                                                 sleetTopX + bX,
                                                 sleetTopY + bY + (listSpaceY * i),
                                                 sleetTopW,
                                                 sleetTopH,
                                                 true
                                                );
            sleetTop.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject obj = UIManager.Instance.CreateSprite(sleetTop, null, UISprite.Type.Sliced);
            UIManager.RelateParentChild(listObj, obj, false);

            int iconPosX = 3;
            int iconPosY = 2;
            int iconWidjth = 88;
            int iconHeight = 88;
            UILayoutSprite iconLayout = new UILayoutSprite
                                                    (
                                                     layer,
                                                     "com_stl_gift_01",
                                                     iconPosX + bX,
                                                     iconPosY + bY + (listSpaceY * i),
                                                     iconWidjth,
                                                     iconHeight,
                                                     true
                                                    );
            iconLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject iconObj = UIManager.Instance.CreateSprite(iconLayout, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(listObj, iconObj);

            // The badge is shown only when the player's IncreaseF and this product's IncreaseF are
            // both true; it is then scaled to 70 percent on x and y.
            if ( DataManager.GetVPlayer().IncreaseF && DataManager.GetCharge(hougyokuNo).IncreaseF)
            {
                int memberShipPosX = bX - 12;
                int memberShipPosY = bY + 48 + (listSpaceY * i);
                UILayoutSprite memberShipIconLayout = new UILayoutSprite
                                                                (
                                                                 layer,
                                                                 "com_menu_add_00",
                                                                 memberShipPosX,
                                                                 memberShipPosY,
                                                                 true
                                                                );
                memberShipIconLayout.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject memberShipIconObj = UIManager.Instance.CreateSprite(memberShipIconLayout, null, UISprite.Type.Simple);
                Vector3 scale = memberShipIconObj.transform.localScale;
                memberShipIconObj.transform.localScale = new Vector3(scale.x * 0.7f, scale.y * 0.7f, scale.z);
                UIManager.RelateParentChild(listObj, memberShipIconObj);
            }

            GameObject buyButton = null;
            int buyButtonPosX = 335;
            int buyButtonPosY = 24;
            int buyButtonWidth = 106;
            int buyButtonHeight = 64;
			UILayoutButton buyBtnLayout = new UILayoutButton(layer, "com_btn_ys_00", gameObject, 
																									"ClickedPurchaseBtn", 
																									buyButtonPosX + bX + (buyButtonWidth / 2), 
																									buyButtonPosY + bY + (listSpaceY * i) + (buyButtonHeight / 2), 
                                                                                                    buyButtonWidth,
                                                                                                    buyButtonHeight,
																									E_SE.JOB_END,
																									string.Empty);
			buyBtnLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
            buyButton = UIManager.Instance.CreateButton(buyBtnLayout, null, UISprite.Type.Sliced);
            // ClickedPurchaseBtn reads this name back with byte.Parse, so the button name must
            // stay the plain decimal charge ID, for example "3" for charge ID 3.
            buyButton.name = hougyokuNo.ToString();
            UIManager.RelateParentChild(listObj, buyButton);

            int buyLabelPosX = 388;
            int buyLabelPosY = 56;
            UILayoutLabel buyButtonLabel = new UILayoutLabel
                                                        (
                                                         layer,
                                                         SysMsgManager.GetMsg(E_SYS_MSG.BTN_BUY1),
                                                         24,
                                                         buyLabelPosX + bX,
                                                         buyLabelPosY + bY + (listSpaceY * i),
                                                         UILabelEffect.OUTLINE,
                                                         Color.black
                                                        );
            buyButtonLabel.uiPivot = UIWidget.Pivot.Center;
            GameObject buyLabelObj = UIManager.Instance.CreateLabel(buyButtonLabel, null);
            UILabel buyLabel = buyLabelObj.GetComponent<UILabel>();
            buyLabel.color = UIManager.Instance.defaultWhite;
            UIManager.RelateParentChild(buyButton, buyLabelObj);

            int displayPricePosX = 327;
            int displayPricePosY = 67;
            // The displayed price and the price checked against the purchase limit in
            // ClickedPurchaseBtn both come from GetProductsPrice for the same charge ID.
            int price = PurchaseManager.Instance.GetProductsPrice(hougyokuNo);
            UILayoutLabel displayPrice = new UILayoutLabel
                                                        (
                                                         layer,
                                                         "￥" + price.ToString(),
                                                         22,
                                                         displayPricePosX + bX,
                                                         displayPricePosY + bY + (listSpaceY * i),
                                                         UILabelEffect.OUTLINE,
                                                         Color.black
                                                        );
            displayPrice.uiPivot = UIWidget.Pivot.Right;
            GameObject gmObj = UIManager.Instance.CreateLabel(displayPrice, null);
            UILabel lblDisplayPrice = gmObj.GetComponent<UILabel>();
            lblDisplayPrice.color = Color.white;
            UIManager.RelateParentChild(listObj, gmObj);

            int displayNamePosX = 98;
            int displayNamePosY = 28;
            UILayoutLabel displayName = new UILayoutLabel
                                                    (
                                                     layer,
                                                     DataManager.GetCharge(hougyokuNo).Name,
                                                     22,
                                                     displayNamePosX + bX,
                                                     displayNamePosY + bY + (listSpaceY * i)
                                                    );
            displayName.uiPivot = UIWidget.Pivot.Left;
            GameObject gmName = UIManager.Instance.CreateLabel(displayName, null);
            UIManager.RelateParentChild(listObj, gmName);

            // The two addition kinds draw the same dark band; they differ only in the label text.
            // AT_FIRST shows the first-purchase bonus count for this row index.
            if ( data.AdditionType == AdditionType.AT_FIRST )
            {
                int firstBackAddPosX = -4;
                int firstBackAddPosY = -11;
                int firstBackAddWidth = 453;
                int firstBackAddHeight = 28;
                UILayoutSprite firstBackAdd = new UILayoutSprite
                                                            (
                                                             layer,
                                                             "com_prt_1nare_base",
                                                             firstBackAddPosX + bX,
                                                             firstBackAddPosY + bY + (listSpaceY * i),
                                                             firstBackAddWidth,
                                                             firstBackAddHeight,
                                                             true
                                                            );
                firstBackAdd.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject firstBackAddObj = UIManager.Instance.CreateSprite(firstBackAdd, null, UISprite.Type.Sliced);
                UISprite firstBack = firstBackAddObj.GetComponent<UISprite>();
                firstBack.color = UIManager.GetColorFromRGB(62, 37, 0);
                UIManager.RelateParentChild(listObj, firstBackAddObj);

                int firstAddLblPosX = 429;
                int firstAddLblPosY = 3;
                UILayoutLabel firstAddLbl = new UILayoutLabel
                                                        (
                                                         layer,
                                                         string.Format
                                                                (
                                                                 SysMsgManager.GetMsg(E_SYS_MSG.SHOP_OMAKE_FIRSTTIME),
                                                                 data.GetFirstPresentCount(i)
                                                                ),
                                                         18,
                                                         firstAddLblPosX + bX,
                                                         firstAddLblPosY + bY + (listSpaceY * i)
                                                        );
                firstAddLbl.uiPivot = UIWidget.Pivot.Right;
                GameObject firstAddLblObj = UIManager.Instance.CreateLabel(firstAddLbl, null);
                UILabel firstLbl = firstAddLblObj.GetComponent<UILabel>();
                firstLbl.color = UIManager.GetColorFromRGB(255, 255, 0);
                UIManager.RelateParentChild(listObj, firstAddLblObj);
            }
            else if ( data.AdditionType == AdditionType.AT_REGULAR )
            {
                int regularBackAddPosX = -4;
                int regularBackAddPosY = -11;
                int regularBackAddWidth = 453;
                int regularBackAddHeight = 28 ;
                UILayoutSprite firstBackAdd = new UILayoutSprite
                                                            (
                                                             layer,
                                                             "com_prt_1nare_base",
                                                             regularBackAddPosX + bX,
                                                             regularBackAddPosY + bY + (listSpaceY * i),
                                                             regularBackAddWidth,
                                                             regularBackAddHeight,
                                                             true
                                                            );
                firstBackAdd.uiPivot = UIWidget.Pivot.TopLeft;
                GameObject regularBackAddObj = UIManager.Instance.CreateSprite(firstBackAdd, null, UISprite.Type.Sliced);
                UISprite regularBack = regularBackAddObj.GetComponent<UISprite>();
                regularBack.color = UIManager.GetColorFromRGB(62, 37, 0);
                UIManager.RelateParentChild(listObj, regularBackAddObj);

                // The regular bonus message is chosen by the present type of the row. If the type
                // matches no case, regularMS stays empty, and the label text formats to an empty
                // string.
                PresentType presentType = data.GetRegularPresentType(i);
                string present = string.Empty;
                string regularMS = string.Empty;
                DateTime date = data.AdditionTime;
                switch (presentType)
                {
                case PresentType.PT_HOUGYOKU:
                    {
                        regularMS = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_OMAKE_LIMITEDTIME_HOUGYOKU);
                    }
                    break;
                case PresentType.PT_HAKU:
                    {
                        regularMS = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_OMAKE_LIMITEDTIME_HAKU);
                    }
                    break;
                case PresentType.PT_POINT:
                    {
                        regularMS = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_OMAKE_LIMITEDTIME_YUKO);
                    }
                    break;
                case PresentType.PT_MITAMA:
                    {
                        regularMS = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_OMAKE_LIMITEDTIME_MITAMA);
                    }
                    break;
                }
                // The format gets four arguments: the bonus count for the row, then the month, day
                // and hour of AdditionTime.
                present = string.Format(regularMS, data.GetRegularPresentCount(i), date.Month, date.Day, date.Hour);

                int regularLablePosX = 429;
                int regularLablePosY = 3;
                UILayoutLabel regularLable = new UILayoutLabel
                                                        (
                                                         layer,
                                                         present,
                                                         18,
                                                         regularLablePosX + bX,
                                                         regularLablePosY + bY + (listSpaceY * i)
                                                        );
                regularLable.uiPivot = UIWidget.Pivot.Right;
                GameObject regularLableObj = UIManager.Instance.CreateLabel(regularLable, null);
                UILabel regeularLabel = regularLableObj.GetComponent<UILabel>();
                regeularLabel.color = UIManager.GetColorFromRGB(255, 255, 0);
                UIManager.RelateParentChild(listObj, regularLableObj);
            }

            // Rows are first parented to hougyokuRoot and are then also handed to the scroll list
            // when it exists.
            if ( null != uiScrollList )
            {
                uiScrollList.AddItem(listObj);
            }
        }

        // DispStart runs once, after all rows have been added.
        if ( null != uiScrollList )
        {
            uiScrollList.DispStart();
        }
    }

    /// <summary>
    /// True for both addition kinds, first-time and regular; any other AdditionType means rows have
    /// no band.
    /// </summary>
    private bool IsExistAddition()
    {
        VChargeData data = DataManager.GetVCharge();
        return (data.AdditionType == AdditionType.AT_REGULAR || data.AdditionType == AdditionType.AT_FIRST);
    }

    /// <summary>
    /// The base differs only in y: with an addition the rows start 9 pixels lower (184 instead of
    /// 175), making room for the band above the first row.
    /// </summary>
    private POINTS16 GetBasePos(bool isAddition)
    {
        POINTS16 basePOS = new POINTS16();
        if ( isAddition )
        {
            basePOS.x = 46;
            basePOS.y = 184;
        }
        else
        {
            basePOS.x = 46;
            basePOS.y = 175;
        }

        return basePOS;
    }

    /// <summary>
    /// The four conditions cover every combination of the flags, so the result is never left at 0.
    /// The player's IncreaseF alone gives 460, addition alone gives 453, and neither gives 448,
    /// which equals the row width goodsW.
    /// </summary>
    private int GetListItemWidth(bool isAddition, bool isIncrease)
    {
        int itemW = 0;
        if ( isAddition && isIncrease )
        {
            itemW = 460;
        }
        if ( !isAddition && isIncrease )
        {
            itemW = 460;
        }
        if ( isAddition && !isIncrease )
        {
            itemW = 453;
        }
        if ( !isAddition && !isIncrease )
        {
            itemW = 448;
        }

        return itemW;
    }

    /// <summary>
    /// The height depends only on isAddition: 105 with an addition band and 94 without, which
    /// equals goodsH. isIncrease does not change the result.
    /// </summary>
    private int GetListItemHeight(bool isAddition, bool isIncrease)
    {
        int itemH = 0;
        if ( isAddition && isIncrease )
        {
            itemH = 105;
        }
        if ( !isAddition && isIncrease )
        {
            itemH = 94;
        }
        if ( isAddition && !isIncrease )
        {
            itemH = 105;
        }
        if ( !isAddition && !isIncrease )
        {
            itemH = 94;
        }

        return itemH;
    }

    /// <summary>
    /// Each case widens the view by sw + si = 14 pixels on the left and right. For example, with an
    /// addition and membership, x = 34 - 14 = 20 and w = 474 + 28 = 502; with neither flag, x = 32
    /// and w = 490. With an addition the view starts at y 173 and is 637 high; without one it
    /// starts at 175 and is 584 high.
    /// </summary>
    private RECTS16 GetScrollView(bool isAddition, bool isIncrease)
    {
        RECTS16 view = new RECTS16();
        
        // The two margins are always added together, so only their sum of 14 affects the
        // rectangle.
        int sw = 3;
        int si = 11;
        
        if ( isAddition && isIncrease )
        {
            view.x = (short)(34 - (sw + si));
            view.y = 173;
            view.w = (short)(474 + ((sw + si) * 2));
            view.h = 637;
        }
        else if ( isAddition && !isIncrease )
        {
            view.x = (short)(42 - (sw + si));
            view.y = 173;
            view.w = (short)(466 + ((sw + si) * 2));
            view.h = 637;
        }
        else if ( !isAddition && isIncrease )
        {
            view.x = (short)(34 - (sw + si));
            view.y = 175;
            view.w = (short)(474 + ((sw + si) * 2));
            view.h = 584;
        }
        else if ( !isAddition && !isIncrease )
        {
            view.x = (short)(46 - (sw + si)); 
            view.y = 175;
            view.w = (short)(462 + ((sw + si) * 2));
            view.h = 584;
        }

        return view;
    }

    /// <summary>
    /// Opens a web view dialog with a URL built by WebViewManager from the e_TYPE_ETC type and the
    /// numbers 2 and 0, on the foremost layer, titled with the same message as the button caption.
    /// </summary>
    private void ClickedLawBtn(GameObject obj)
    {
        string lawURL = WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_ETC, 2, 0);
        UIManager.Instance.CreateWebViewDialog(lawURL, SysMsgManager.GetMsg(E_SYS_MSG.CMN_SYS_SCT), null, null, UILayer.LAYER_FOREFRONT, true);
    }

    /// <summary>
    /// Clicks are ignored unless the flow is in SELECT_ITEM, so a button pressed during a later
    /// step cannot start a second purchase.
    /// </summary>
    private void ClickedPurchaseBtn(GameObject obj)
    {
        if ( m_eProcess != E_PROCESS.SELECT_ITEM )
        {
            return;
        }

        // The charge ID comes from the button name set in CreateHougyokuMenu.
        selectedChargeID = byte.Parse(obj.name);

        // 購入したら、制限額を超えてしまう場合は購入できない
        int age = DataManager.GetVPlayer().Age;
        // The check uses the month's total so far plus this item's price. For example, 4000
        // already charged and an item of 1200 gives 5200, and IsOverPurchaseLimit decides from the
        // player's age whether that total is over the limit.
        uint total = DataManager.GetVPlayer().MonthCharges;
        uint itemPrice = (uint)PurchaseManager.Instance.GetProductsPrice(selectedChargeID);
        if ( DataUtil.IsOverPurchaseLimit(age, total + itemPrice) )
        {
            string msg = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_OVER_PURCHASE_LIMIT);
            // When the limit would be exceeded, only a message is shown; m_eState stays WAITING
            // and the user can pick another item.
            UIManager.Instance.CreateConfirmDialog(msg, null);
        }
        else
        {
            // SUCCESS lets SelectItem call NextProcess on the next frame, which moves to
            // GET_ITEM_LIST_AGAIN with selectedChargeID set.
            m_eState = E_STATE.SUCCESS;
        }
    }

    /// <summary>
    /// Invokes the purchase callback if one is set; the button argument is not read.
    /// </summary>
    private void FinishPurchaseMenu(ConfirmDialog.E_BTN btn)
    {
        if ( null != purchaseBtnCallback )
        {
            purchaseBtnCallback();
        }
    }

    /// <summary>
    /// Starts the close animation. The menu is torn down later, when OnUpdate sees menuState as
    /// CLOSE and calls DeactiveMenu.
    /// </summary>
    private void ClickedBackBtn()
    {
        OnClose(animeType, "CloseAnimeEnd");
    }

    /// <summary>
    /// Sends the server charge request for the current step. TRANSACTION uses the receipt and
    /// signature of the purchase just made. TRANSACTION_RESTORE takes them from the
    /// awaiting-confirmation entry at m_iTI_Target, derives selectedChargeID from that entry's
    /// product info, and uses the restore failure callback. In any other step no request is sent.
    /// </summary>
    private void Charge()
    {
        OSKind osKind = DataManager.Instance.GetOSKind();
        string transactionReceipt = "a";
        string signature = "a";
        switch (m_eProcess)
        {
        case E_PROCESS.TRANSACTION:
            transactionReceipt = PurchaseManager.Instance.GetTransactionReceipt();
            signature = PurchaseManager.Instance.GetSignature();
            NetUtil.Charge(selectedChargeID, osKind, transactionReceipt, signature, CB_CHARGE_SUCCESS, CB_CHARGE_FAILED);
            break;
        case E_PROCESS.TRANSACTION_RESTORE:
            string productInfo = PurchaseManager.Instance.GetAwaitingConfirmationProductInfo(m_iTI_Target);
            selectedChargeID = PurchaseManager.Instance.GetChargeID(productInfo);
            transactionReceipt = PurchaseManager.Instance.GetAwaitingConfirmationReceipt(m_iTI_Target);
            signature = PurchaseManager.Instance.GetAwaitingConfirmationSignature(m_iTI_Target);
            NetUtil.Charge(selectedChargeID, osKind, transactionReceipt, signature, CB_CHARGE_SUCCESS, CB_CHARGE_RESTORE_FAILED);
            break;
        }
    }

    /// <summary>
    /// SUCCESS lets Transaction or TransactionRestore advance on the next frame. The FoxManager
    /// request is made only when a charge ID is known; 0 is the reset value.
    /// </summary>
    private bool CB_CHARGE_SUCCESS(Proto _proto, object _param)
    {
        Debug.Log("CHARGE_SUCCESS");
        bool ret = NetUtil.CB_CHARGE_SUCCESS(_proto, _param);
        m_eState = E_STATE.SUCCESS;

        if (selectedChargeID != 0)
        {
            FoxManager.ProcessType processType = FoxManager.Instance.GetProcessType(selectedChargeID);
            FoxManager.Instance.Request(processType);
        }

        return ret;
    }

    /// <summary>
    /// Marks the step FAILED, which makes Transaction show the error dialog on the next frame.
    /// </summary>
    private bool CB_CHARGE_FAILED(Proto _proto, object _param)
    {
        Debug.LogError("CHARGE_FAILED");
        JSONPack jsonPack = (JSONPack) _param;
        m_eState = E_STATE.FAILED;
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// A restore that fails with result 40 is treated as success, so the flow still finishes the
    /// store transaction and removes the pending entry; any other failure, or a null pack, goes to
    /// FAILED.
    /// </summary>
    private bool CB_CHARGE_RESTORE_FAILED(Proto _proto, object _param)
    {
        Debug.LogError("CHARGE_RESTORE_FAILED");
        JSONPack jsonPack = (JSONPack) _param;
        if (null != jsonPack && jsonPack.m_result == 40)
        {
            Debug.LogError("Purchase : Restore Already Charge");
            m_eState = E_STATE.SUCCESS;
        }
        else
        {
            Debug.LogError("Purchase : Restore Charge failed");
            m_eState = E_STATE.FAILED;
        }

        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// A yes answer repeats the charge request; this relies on m_eProcess still being TRANSACTION
    /// or TRANSACTION_RESTORE, because Charge branches on it.
    /// </summary>
    private void ResultNetErrorYesNo(bool isYes)
    {
        if ( isYes == true )
        {
            NetUtil.PutConnecting(isYes);
            Charge();
        }
    }

    /// <summary>
    /// Drops only the product rows, not the window frame, and clears the selected charge ID and the
    /// restore target so that the next round starts without a selection. Callers recreate
    /// hougyokuRoot at once.
    /// </summary>
    private void DestroyParts()
    {
        GameObject.Destroy(hougyokuRoot);
        hougyokuRoot = null;
        selectedChargeID = 0;
        m_iTI_Target = -1;
    }

    /// <summary>
    /// Destroying menuRoot also destroys animeRoot, hougyokuRoot and every row below them. The
    /// close callback is cleared after it runs, so it fires at most once, and setting NONE stops
    /// Update from running any step.
    /// </summary>
    public override void DeactiveMenu()
    {
        base.DeactiveMenu();

        GameObject.Destroy(menuRoot);

        possessHougyokuLabel = null;
        uiScrollList = null;

        // Clearing this makes IsActivePurchaseMenu report false from here on.
        purchaseBtnCallback = null;
        if ( null != closeCallbackFunc )
        {
            closeCallbackFunc();
        }
        closeCallbackFunc = null;

        selectedChargeID = 0;
        m_iTI_Target = -1;

        m_eProcess = E_PROCESS.NONE;
        m_eState = E_STATE.NONE;
    }

    // 毎フレームの更新処理
    public RETCODE OnUpdate( )
    {
        // Always returns START; its only other effect is tearing down the menu once menuState has
        // reached CLOSE.
        RETCODE ret = RETCODE.START;
        switch ( menuState )
        {
        case STATE.CLOSE:
            DeactiveMenu();
            break;
        }

        return ret;
    }

    /// <summary>
    /// Every transition first resets m_eState to START, so the next step begins by sending its own
    /// request. DECISION and DECISION_RESTORE both loop back to CHARGE_PREPARE, so after a purchase
    /// or restore the flow prepares again, refetches the list and checks again for pending
    /// transactions.
    /// </summary>
    private void NextProcess()
    {
        m_eState = E_STATE.START;
        switch ( m_eProcess )
        {
        case E_PROCESS.START:
            m_eProcess = E_PROCESS.CHARGE_PREPARE;
            break;
        case E_PROCESS.CHARGE_PREPARE:
            m_eProcess = E_PROCESS.GET_ITEM_LIST;
            break;
        case E_PROCESS.GET_ITEM_LIST:
            m_eProcess = E_PROCESS.CONFIRM_TRANSACTION;
            break;
        case E_PROCESS.CONFIRM_TRANSACTION:
            // The same rule as ConfirmTransaction: with no pending target (-1) the user selects an
            // item; otherwise the pending purchase is restored.
            m_eProcess = (m_iTI_Target == -1)
                       ? E_PROCESS.SELECT_ITEM : E_PROCESS.RESTORE;
            break;
        case E_PROCESS.SELECT_ITEM:
            m_eProcess = E_PROCESS.GET_ITEM_LIST_AGAIN;
            break;
        case E_PROCESS.GET_ITEM_LIST_AGAIN:
            m_eProcess = E_PROCESS.PURCHASE_PROSESS;
            break;
        case E_PROCESS.PURCHASE_PROSESS:
            m_eProcess = E_PROCESS.TRANSACTION;
            break;
        case E_PROCESS.TRANSACTION:
            m_eProcess = E_PROCESS.DECISION;
            break;
        case E_PROCESS.DECISION:
            m_eProcess = E_PROCESS.CHARGE_PREPARE;
            break;
        case E_PROCESS.RESTORE:
            m_eProcess = E_PROCESS.TRANSACTION_RESTORE;
            break;
        case E_PROCESS.TRANSACTION_RESTORE:
            m_eProcess = E_PROCESS.DECISION_RESTORE;
            break;
        case E_PROCESS.DECISION_RESTORE:
            m_eProcess = E_PROCESS.CHARGE_PREPARE;
            break;
        }
    }

    /// <summary>
    /// Runs one step handler each time Unity updates the component. With m_eProcess at NONE, before
    /// OnCreate or after DeactiveMenu, no case matches and nothing happens.
    /// </summary>
    private void Update()
    {
        switch ( m_eProcess )
        {
        case E_PROCESS.START:
            CheckFobitAppPurchase();
            break;
        case E_PROCESS.CHARGE_PREPARE:
            ChargePrepare();
            break;
        case E_PROCESS.GET_ITEM_LIST:
            GetItemList();
            break;
        case E_PROCESS.CONFIRM_TRANSACTION:
            ConfirmTransaction();
            break;
        case E_PROCESS.SELECT_ITEM:
            SelectItem();
            break;
        case E_PROCESS.GET_ITEM_LIST_AGAIN:
            GetItemListAgain();
            break;
        case E_PROCESS.PURCHASE_PROSESS:
            PurchaseProcess();
            break;
        case E_PROCESS.TRANSACTION:
            Transaction();
            break;
        case E_PROCESS.DECISION:
            Decision();
            break;
        case E_PROCESS.RESTORE:
            Restore();
            break;
        case E_PROCESS.TRANSACTION_RESTORE:
            TransactionRestore();
            break;
        case E_PROCESS.DECISION_RESTORE:
            DecisionRestore();
            break;
        }
    }

    /// <summary>
    /// If the store allows purchases, the flow moves on at once. Otherwise a dialog is shown whose
    /// close deactivates the menu. If the dialog cannot be created, the state stays START and the
    /// check runs again on the next frame.
    /// </summary>
    private void CheckFobitAppPurchase()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            {
                if ( PurchaseManager.Instance.IsRequestPurchaseValid() )
                {
                    Debug.Log("Purchase : Request Purchase Valid");
                    NextProcess();
                }
                else
                {
                    if ( UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SHOP_PURCHASE_LIMITED), CB_ComfirmForbitPurchase) )
                    {
                        Debug.Log("Purchase : Request Purchase Invalid !!");
                        m_eState = E_STATE.DIALOG;
                    }
                }
            }
            break;
        }
    }

    /// <summary>
    /// Used both when purchases are not allowed and when charging is closed; either way the menu is
    /// closed.
    /// </summary>
    private void CB_ComfirmForbitPurchase(ConfirmDialog.E_BTN btn)
    {
        DeactiveMenu();
    }

    /// <summary>
    /// START shows the connecting indicator and sends the prepare request. WAITING turns event
    /// notification off on each frame until a callback sets SUCCESS or FAILED. SUCCESS goes on only
    /// if ChargeF is set after the reply; otherwise a closing dialog ends the menu. FAILED offers a
    /// yes or no retry. The DIALOG state is entered only when the dialog was actually created, so a
    /// refused dialog is attempted again on the next frame.
    /// </summary>
    private void ChargePrepare()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            NetUtil.PutConnecting(true);
            NetUtil.ChargePrepare(CB_CHARGE_PREPARE_SUCCESS, CB_CHARGE_PREPARE_FAILED);
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            {
                UIManager.SetEventNotification(false);
            }
            break;
        case E_STATE.SUCCESS:
            if ( DataManager.GetVCharge().ChargeF )
            {
                NextProcess();
            }
            else
            {
                string msg = SysMsgManager.GetMsg(E_SYS_MSG.CLOSE_HOUGYOKU_PURCHASE);
                if ( UIManager.Instance.CreateConfirmDialog(msg, CB_ComfirmForbitPurchase) )
                {
                    NetUtil.PutConnecting(false);
                    m_eState = E_STATE.DIALOG;
                }
            }
            break;
        case E_STATE.FAILED:
            string mes = NetErrorString.GetString(NetErrorStringDefs.START);
            mes += NetErrorString.GetString(NetErrorStringDefs.CONFIRM_RETRY);
            if ( UIManager.Instance.CreateYesNoDialog(mes, ChargePrepareRetryYesNo, false, E_SE.JOB_END, ANIME.SPREAD) )
            {
                NetUtil.PutConnecting(false);
                m_eState = E_STATE.DIALOG;
            }
            break;
        }
    }

    /// <summary>
    /// Sets the state before handing off to the shared NetUtil handler, whose return value is
    /// passed back.
    /// </summary>
    private bool CB_CHARGE_PREPARE_SUCCESS(Proto _proto, object _param)
    {
        m_eState = E_STATE.SUCCESS;
        return NetUtil.CB_CHARGE_PREPARE_SUCCESS(_proto, _param);
    }

    /// <summary>
    /// The connecting indicator is hidden here at once, while FAILED in ChargePrepare shows the
    /// retry dialog.
    /// </summary>
    private bool CB_CHARGE_PREPARE_FAILED(Proto _proto, object _param)
    {
        m_eState = E_STATE.FAILED;
        NetUtil.PutConnecting(false);
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// Yes goes back to START, which shows the indicator and sends the prepare request again; no
    /// closes the menu.
    /// </summary>
    private void ChargePrepareRetryYesNo(bool isYes)
    {
        if ( isYes )
        {
            m_eState = E_STATE.START;
        }
        else
        {
            DeactiveMenu();
        }
    }

    /// <summary>
    /// Asks PurchaseManager for the store product list, then polls its result each frame through
    /// GetItemListWaiting. SUCCESS goes to CONFIRM_TRANSACTION, and FAILED shows a yes or no retry.
    /// </summary>
    private void GetItemList()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            Debug.Log("Purchase : Start Get Item List");
            PurchaseManager.Instance.GetRequestProductList();
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            GetItemListWaiting();
            break;
        case E_STATE.SUCCESS:
            {
                Debug.Log("Purchase : Success Get Item List");
                NextProcess();
            }
            break;
        case E_STATE.FAILED:
            {
                string mes = NetErrorString.GetString(NetErrorStringDefs.START);
                mes += NetErrorString.GetString(NetErrorStringDefs.CONFIRM_RETRY);
                if ( UIManager.Instance.CreateYesNoDialog(mes, CB_YesNoRetryGetItemList, false, E_SE.JOB_END, ANIME.SPREAD) )
                {
                    Debug.Log("Purchase : Failed Get Item List");
                    NetUtil.PutConnecting(false);
                    m_eState = E_STATE.DIALOG;
                }
            }
            break;
        }
    }

    /// <summary>
    /// NOP keeps the step in WAITING. Every store failure kind, including purchase failure, cancel
    /// and bad receipt, is treated as a failed list fetch.
    /// </summary>
    private void GetItemListWaiting()
    {
        PurchaseManager.E_REQUEST res = PurchaseManager.Instance.REQUEST_RESUTL;
        switch ( res )
        {
        case PurchaseManager.E_REQUEST.NOP:
            break;
        case PurchaseManager.E_REQUEST.SUCCESS:
            Debug.Log("GetRequestProductList Success");
            m_eState = E_STATE.SUCCESS;
            break;
        case PurchaseManager.E_REQUEST.FAILD:
            Debug.Log("GetRequestProductList Failed !!");
            m_eState = E_STATE.FAILED;
            break;
        case PurchaseManager.E_REQUEST.PURCHASE_FAILD:
        case PurchaseManager.E_REQUEST.PURCHASE_CANCEL:
        case PurchaseManager.E_REQUEST.RECEIPT_FAILD:
            Debug.Log("GetRequestProductList " + res + " !!");
            m_eState = E_STATE.FAILED;
            break;
        }
    }

    /// <summary>
    /// Shared by GetItemList and GetItemListAgain. Because m_eProcess is left unchanged, yes
    /// restarts whichever of the two steps was running.
    /// </summary>
    private void CB_YesNoRetryGetItemList(bool bYes)
    {
        if ( bYes )
        {
            NetUtil.PutConnecting(true);
            m_eState = E_STATE.START;
        }
        else
        {
            DeactiveMenu();
        }
    }

    /// <summary>
    /// Looks for the first awaiting-confirmation entry whose product is found in the current
    /// product list. m_iTI_Target is reset first, so a run with no pending data or no match always
    /// leads to SELECT_ITEM. A match sets hasCompleteData, so the flow goes to RESTORE, which
    /// passes straight on to TRANSACTION_RESTORE.
    /// </summary>
    private void ConfirmTransaction()
    {
        bool hasCompleteData = false;
        m_iTI_Target = -1;
        if ( PurchaseManager.Instance.IsAwaitingConfirmationData() )
        {
            Debug.Log("Purchase : Exist Awaiting Confirmation");
            for ( int i = 0; i < PurchaseManager.Instance.GetAwaitingConfirmationCount(); ++i )
            {
                string product = PurchaseManager.Instance.GetAwaitingConfirmationProductInfo(i);
                int pi = PurchaseManager.Instance.GetProductIndex(product);
                int regedPi = -1;

                // Entries whose product is not in the list (index -1) are skipped. The loop stops
                // at the first match, so only one pending entry is handled per round; the round
                // loops back through CHARGE_PREPARE to pick up the next one.
                if ( -1 != pi )
                {
                    m_iTI_Target = i;
                    if ( -1 == regedPi )
                    {
                        hasCompleteData = true;
                    }

                    break;
                }
            }
        }

        if ( m_iTI_Target == -1 )
        {
            m_eProcess = E_PROCESS.SELECT_ITEM;
        }
        else
        {
            if ( hasCompleteData )
            {
                m_eProcess = E_PROCESS.RESTORE;
            }
            else
            {
                m_eProcess = E_PROCESS.TRANSACTION_RESTORE;
            }
        }

        // This step sets m_eProcess directly instead of calling NextProcess, so the state reset is
        // done here.
        m_eState = E_STATE.START;
    }

    /// <summary>
    /// START builds the product rows and hides the connecting indicator. The step then waits in
    /// WAITING until ClickedPurchaseBtn accepts a click and sets SUCCESS.
    /// </summary>
    private void SelectItem()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            NetUtil.PutConnecting(false);
            CreateHougyokuMenu(uiLayer);
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            break;
        case E_STATE.SUCCESS:
            NextProcess();
            break;
        }
    }

    /// <summary>
    /// Fetches the product list again after the user picks an item and before the store buy. The
    /// polling and the retry dialog are the same as in GetItemList.
    /// </summary>
    private void GetItemListAgain()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            Debug.Log("Purchase : Start Get Item List Again");
            NetUtil.PutConnecting(true);
            PurchaseManager.Instance.GetRequestProductList();
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            GetItemListWaiting();
            break;
        case E_STATE.SUCCESS:
            Debug.Log("Purchase : Get Item List Again Success");
            NextProcess();
            break;
        case E_STATE.FAILED:
            string mes = NetErrorString.GetString(NetErrorStringDefs.START);
            mes += NetErrorString.GetString(NetErrorStringDefs.CONFIRM_RETRY);
            if ( UIManager.Instance.CreateYesNoDialog(mes, CB_YesNoRetryGetItemList, false, E_SE.JOB_END, ANIME.SPREAD) )
            {
                Debug.Log("Purchase : Failed Get Item List Again");
                NetUtil.PutConnecting(false);
                m_eState = E_STATE.DIALOG;
            }
            break;
        }
    }

    /// <summary>
    /// Asks the store to buy selectedChargeID and polls the outcome. On any failure or cancel, a
    /// message dialog leads to ConfirmCancelDialog, which rebuilds the rows and restarts from
    /// charge preparation.
    /// </summary>
    private void PurchaseProcess()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            Debug.Log("Purchase : Start Request Buy ItemIndex " + selectedChargeID);
            PurchaseManager.Instance.RequestBuy(selectedChargeID);
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            PurchaseProcessWaiting();
            break;
        case E_STATE.SUCCESS:
            NextProcess();
            break;
        case E_STATE.FAILED:
            string mes = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_HOUGYOKU_BUY_CANCEL);
            if ( UIManager.Instance.CreateConfirmDialog(mes, ConfirmCancelDialog) )
            {
                NetUtil.PutConnecting(false);
                m_eState = E_STATE.DIALOG;
            }
            break;
        }
    }

    /// <summary>
    /// Rebuilds the empty row root before restarting; SelectItem will fill it again once the flow
    /// gets back there.
    /// </summary>
    private void ConfirmCancelDialog(ConfirmDialog.E_BTN btn)
    {
        DestroyParts();
        CreateHougyokuRoot(uiLayer);
        m_eProcess = E_PROCESS.CHARGE_PREPARE;
        m_eState = E_STATE.START;
    }

    /// <summary>
    /// NOP has no case, so the step stays in WAITING until the store reports. Failure, purchase
    /// failure, cancel and an invalid receipt all end in FAILED.
    /// </summary>
    private void PurchaseProcessWaiting()
    {
        PurchaseManager.E_REQUEST res = PurchaseManager.Instance.REQUEST_RESUTL;
        switch ( res )
        {
        case PurchaseManager.E_REQUEST.SUCCESS:
            Debug.Log("Purchase : Request Buy Success");
            m_eState = E_STATE.SUCCESS;
            break;
        case PurchaseManager.E_REQUEST.FAILD:
        case PurchaseManager.E_REQUEST.PURCHASE_FAILD:
            Debug.Log("Purchase : Request Buy Failed");
            m_eState = E_STATE.FAILED;
            break;
        case PurchaseManager.E_REQUEST.PURCHASE_CANCEL:
            Debug.Log("Purchase : Request Buy Cancel");
            m_eState = E_STATE.FAILED;
            break;
        case PurchaseManager.E_REQUEST.RECEIPT_FAILD:
            Debug.Log("Purchase : Invalid Receipt");
            m_eState = E_STATE.FAILED;
            break;
        }
    }

    /// <summary>
    /// START sends the charge request through Charge, and the network callbacks set SUCCESS or
    /// FAILED. On failure the only choice offered is to retry: ConfirmRetryDialog sets START again,
    /// which sends the request again.
    /// </summary>
    private void Transaction()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            Debug.Log("Purchase : Start Transaction");
            Charge();
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            break;
        case E_STATE.SUCCESS:
            Debug.Log("Purchase : Transaction Success");
            NextProcess();
            break;
        case E_STATE.FAILED:
            Debug.Log("Purchase : Transaction Failed");
            string mes = NetErrorString.GetString(NetErrorStringDefs.ERROR_WWW);
            if ( UIManager.Instance.CreateConfirmDialog(mes, ConfirmRetryDialog) )
            {
                NetUtil.PutConnecting(false);
                m_eState = E_STATE.DIALOG;
            }
            break;
        case E_STATE.DIALOG:
            break;
        }
    }

    /// <summary>
    /// Shared by Transaction, Decision and the restore steps. It shows the indicator and puts the
    /// current step back to START, so that step repeats its own request.
    /// </summary>
    private void ConfirmRetryDialog(ConfirmDialog.E_BTN btn)
    {
        NetUtil.PutConnecting(true);
        m_eState = E_STATE.START;
    }

    /// <summary>
    /// Finishes the store transaction for the selected product, then polls the result. On success
    /// it shows the hougyoku amount of that charge and refreshes the owned-count label. Closing
    /// that dialog rebuilds the rows and loops to CHARGE_PREPARE. On failure the finish is retried.
    /// </summary>
    private void Decision()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            Debug.Log("Purchase: FinishTransaction");
            PurchaseManager.Instance.FinishTransaction(PurchaseManager.Instance.GetProductsInfo(selectedChargeID));
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            DecisionWaiting();
            break;
        case E_STATE.SUCCESS:
            {
                // The amount shown is the product's Hougyoku value from the charge data, while the
                // label below reads the player's updated total.
                int hougyoku = DataManager.GetCharge(selectedChargeID).Hougyoku;
                string mes = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SHOP_HOUGYOKU_BUY_MES), hougyoku);
                if ( UIManager.Instance.CreateConfirmDialog(mes, CB_CloseDecisionDialog) )
                {
                    m_eState = E_STATE.DIALOG;
                    NetUtil.PutConnecting(false);
                    possessHougyokuLabel.text = string.Format( SysMsgManager.GetMsg(E_SYS_MSG.SHP_OWN_HOGYOKU),
                                                                DataManager.GetVPlayer().Hougyoku);
                }
            }
            break;
        case E_STATE.FAILED:
            string errorMs = NetErrorString.GetString(NetErrorStringDefs.ERROR_WWW);
            if ( UIManager.Instance.CreateConfirmDialog(errorMs, ConfirmRetryDialog) )
            {
                m_eState = E_STATE.DIALOG;
                NetUtil.PutConnecting(false);
            }
            break;
        case E_STATE.DIALOG:
            break;
        }
    }

    /// <summary>
    /// Used by both decision steps. The indicator is hidden only once the request is no longer NOP,
    /// and any result that is not success counts as failure.
    /// </summary>
    private void DecisionWaiting()
    {
        if ( PurchaseManager.Instance.IsRequestNop() )
        {
            return;
        }

        NetUtil.PutConnecting(false);
        if ( PurchaseManager.Instance.IsRequestSuccess() )
        {
            Debug.Log("Purchase: FinishTransaction Success");
            m_eState = E_STATE.SUCCESS;
        }
        else
        {
            Debug.Log("Purchase: FinishTransaction Failed");
            m_eState = E_STATE.FAILED;
        }
    }

    /// <summary>
    /// DestroyParts runs before NextProcess; this works because m_eProcess is still DECISION or
    /// DECISION_RESTORE, and both move on to CHARGE_PREPARE.
    /// </summary>
    private void CB_CloseDecisionDialog(ConfirmDialog.E_BTN btn)
    {
        DestroyParts();
        CreateHougyokuRoot(uiLayer);
        NextProcess();
    }

    /// <summary>
    /// Has no work of its own; it moves on to TRANSACTION_RESTORE on the first frame.
    /// </summary>
    private void Restore()
    {
        NextProcess();
    }

    /// <summary>
    /// Same shape as Transaction, but Charge loads the receipt and signature from the pending entry
    /// at m_iTI_Target, and failures go through CB_CHARGE_RESTORE_FAILED.
    /// </summary>
    private void TransactionRestore()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            Debug.Log("Purchase : Transaction Restore Start");
            Charge();
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            break;
        case E_STATE.SUCCESS:
            Debug.Log("Purchase : Transaction Restore Success");
            NextProcess();
            break;
        case E_STATE.FAILED:
            string mes = NetErrorString.GetString(NetErrorStringDefs.ERROR_WWW);
            if ( UIManager.Instance.CreateConfirmDialog(mes, ConfirmRetryDialog) )
            {
                Debug.Log("Purchase : Transaction Restore Failed");
                NetUtil.PutConnecting(false);
                m_eState = E_STATE.DIALOG;
            }
            break;
        case E_STATE.DIALOG:
            break;
        }
    }

    /// <summary>
    /// At START the pending entry is finished with the store and removed from the awaiting list in
    /// the same frame, before the result is known. The rest mirrors Decision, but shows the restore
    /// message instead of an amount.
    /// </summary>
    private void DecisionRestore()
    {
        switch ( m_eState )
        {
        case E_STATE.START:
            Debug.Log("Purchase : Finish Transaction Restore");
            PurchaseManager.Instance.FinishTransaction(PurchaseManager.Instance.GetAwaitingConfirmationProductInfo(m_iTI_Target));
            PurchaseManager.Instance.DelAwaitingConfirmation(m_iTI_Target);
            m_eState = E_STATE.WAITING;
            break;
        case E_STATE.WAITING:
            DecisionWaiting();
            break;
        case E_STATE.SUCCESS:
            {
                string mes = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_HOUGYOKU_RESTORE);
                if ( UIManager.Instance.CreateConfirmDialog(mes, CB_CloseDecisionDialog) )
                {
                    m_eState = E_STATE.DIALOG;
                    NetUtil.PutConnecting(false);
                    possessHougyokuLabel.text = string.Format( SysMsgManager.GetMsg(E_SYS_MSG.SHP_OWN_HOGYOKU),
                                                                DataManager.GetVPlayer().Hougyoku);
                }
            }
            break;
        case E_STATE.FAILED:
            string errorMs = NetErrorString.GetString(NetErrorStringDefs.ERROR_WWW);
            if ( UIManager.Instance.CreateConfirmDialog(errorMs, ConfirmRetryDialog) )
            {
                m_eState = E_STATE.DIALOG;
                NetUtil.PutConnecting(false);
            }
            break;
        case E_STATE.DIALOG:
            break;
        }
    }
    // Functions
    // =========================================================================

    // =========================================================================
    // Variable
    // -------------------------------------
    // MenuBase : Private
    private E_PROCESS m_eProcess = E_PROCESS.NONE;
    /// <summary>
    /// Written by step handlers and by network and dialog callbacks; each step handler reads it on
    /// every frame.
    /// </summary>
    private E_STATE m_eState = E_STATE.NONE;
    /// <summary>
    /// Index into PurchaseManager's awaiting-confirmation list, with -1 meaning no pending purchase
    /// to restore. It is set by ConfirmTransaction and read by Charge and DecisionRestore.
    /// </summary>
    private int m_iTI_Target = -1;

    /// <summary>
    /// Non-null exactly while the menu is open, provided OnCreate was given a callback;
    /// IsActivePurchaseMenu relies on this.
    /// </summary>
    PurchaseHougyokuMenu.ClickedPurchaseBtnCallbackFunc purchaseBtnCallback = null;
    PurchaseHougyokuMenu.ClosePurchaseMenuCallbackFunc closeCallbackFunc = null;

    UILabel possessHougyokuLabel = null;

    UILayer uiLayer;
    /// <summary>
    /// Set only when more than six products need scrolling; otherwise null, and the rows are not
    /// added to any list.
    /// </summary>
    UIScrollList uiScrollList = null;
    /// <summary>
    /// Set by a buy button click, or from a pending entry during a restore charge; 0 is the reset
    /// value and skips the FoxManager request.
    /// </summary>
    byte selectedChargeID = 0;

    /// <summary>
    /// Container for the product rows, recreated after each completed or cancelled purchase so the
    /// list can be rebuilt.
    /// </summary>
    protected GameObject hougyokuRoot;
    // Variable
    // =========================================================================
}
