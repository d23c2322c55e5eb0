/*
 * Builds a scrolling list of three buttons, each opening a web view dialog whose page is chosen by
 * the button's index, plus a back button. OnCreate lays out the background, title, list and back
 * button, hides the root and sets menuState to START. The owner then polls OnUpdate, which opens
 * the menu while the state is START and reports RETCODE.CLOSE once the back button's close
 * animation has ended. Button handlers act only while the state is NORMAL. DeactiveMenu puts the
 * state back to START, so a later poll opens the menu again.
 */
using System;
using UnityEngine;

/// <summary>
/// 規約関係のメニューUI
/// </summary>
public class OtherMenuRules : OtherMenuUIBase
{
    //------------------------------------------------
    // Definition
    //------------------------------------------------
    private const int MAX_DISP_NUM = 5;  //表示するリストアイテム数

    //------------------------------------------------
    // Private 
    //------------------------------------------------
    private UIScrollList scrollList;

    /// <summary>
    /// メニューを作成
    /// </summary>
    public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_FRONT )
    {
        //ダイアログの基底クラスを作成
        base.DecidePutInfo(title, lyr);

        menuRoot.name = "OtherMenuRulesRoot";

        //背景
        UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
        uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject background = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Simple);
        // menuRoot is put under the background's parent at zero offset and unit scale before the
        // two are related, so both share one origin.
        menuRoot.transform.parent = background.transform.parent;
        menuRoot.transform.localPosition = new Vector3(0f, 0f, 0.0f);
        menuRoot.transform.localScale = new Vector3(1, 1, 1);
        UIManager.RelateParentChild(menuRoot, background, false);

        // タイトル
        int posX = 62;
        int posY = 99;
        UILayoutSprite spriteTitle = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", posX, posY, true);
        spriteTitle.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject objectTitle = UIManager.Instance.CreateSprite(spriteTitle, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(menuRoot, objectTitle, false);

        // タイトル テキスト
        int labelPosx = 270;
        int labelPosY = 124;
        string labelText = SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONTA_RULES);
        UILayoutLabel titleLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, labelText, 24, labelPosx, labelPosY, UILabelEffect.OUTLINE, Color.white);
        GameObject titleLabel = UIManager.Instance.CreateLabel(titleLayout, null);
        UIManager.RelateParentChild(menuRoot, titleLabel, false);

        int item_width = 450;
        int item_height = 108;
        int scroll_pos_x = 30;
        int scroll_pos_y = 230;
        // The list is 450 + 40 + 30 = 520 wide, 70 more than the item width used for its layout.
        int scroll_width = item_width + 40 + 30;
        int scroll_height = 630;

        // The list is given its centre, not its corner: x = 30 + 520/2 = 290 and y = 230 + 630/2 =
        // 545, which puts its top-left at (30, 230).
        UILayoutScrollList uiScrollList = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, scroll_pos_x + scroll_width / 2, scroll_pos_y + scroll_height / 2, scroll_width, scroll_height, item_width, item_height, false, -13, false, true);
        GameObject uiScrollObject = UIManager.Instance.CreateScrollList(uiScrollList, null, UISprite.Type.Sliced);
        scrollList = uiScrollObject.GetComponent<UIScrollList>();
        // The list and the item buttons hang under animeRoot, while the background and title hang
        // under menuRoot.
        UIManager.RelateParentChild(animeRoot, uiScrollObject, false);

        //アイテム表示部
        E_SYS_MSG[] NAVI_MSG = new E_SYS_MSG[]
            {
                E_SYS_MSG.CMN_SYS_ACCEPTABLEUSEPOLICY,
                E_SYS_MSG.CMN_SYS_PRIVACYPOLICY,
                E_SYS_MSG.CMN_SYS_SCT_BTN,
            };

        // The loop count comes from NAVI_MSG, so each entry's index picks both its button label
        // and its click handler.
        int sonotaLength = NAVI_MSG.Length;
        for (int i = 0; i < sonotaLength; i++)
        {
            int offset_item = 106;

            // Inside the loop each item is narrowed to 404 wide; scroll_width keeps the value
            // already computed from 450.
            item_width = 404;
            item_height = 108;
            posX = 76;
            // Items step down by 106 while each is 108 tall. For i = 2, posY = 230 + 2 × 106 =
            // 442.
            posY = scroll_pos_y + i * offset_item;

            GameObject itemBG = null;

            // The handler is bound by name on this.gameObject, so item i calls ClickedMenuBtn_i. A
            // new NAVI_MSG entry needs a matching method, and reordering the array changes which
            // handler a label fires.
            string funcName = "ClickedMenuBtn_" + i.ToString();

            // The button is also given its centre. For i = 1, x = 76 + 404/2 = 278 and y = 336 +
            // 108/2 = 390.
            UILayoutButton btnParam = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_00_00", this.gameObject, funcName, posX + item_width / 2, posY + item_height / 2, item_width, item_height, E_SE.CMN_CHOICE, string.Empty);
            btnParam.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
            btnParam.EffectType = UIButtonEffect.EffectType.START;

            itemBG = UIManager.Instance.CreateButton(btnParam, null, UISprite.Type.Simple);
            itemBG.name = i.ToString();

            UIManager.RelateParentChild(animeRoot, itemBG, false);

            //ラベル表示
            labelPosx = 0;
            labelPosY = -2;
            string labeltext = SysMsgManager.GetMsg(NAVI_MSG[i]);
            int labelFontSize = 28;
            UILayoutLabel label = new UILayoutLabel(UILayer.LAYER_MIDDLE, labeltext, labelFontSize, labelPosx, labelPosY);
            label.uiPivot = UIWidget.Pivot.Center;
            GameObject itemLabel = UIManager.Instance.CreateLabel(label, itemBG);

            // 右矢印
            int spritePosX = -(item_width / 2) + 4;
            int spritePosY = 0;
            UILayoutSprite uiSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_mrk_menu_08", spritePosX, spritePosY, false);
            uiSprite.uiPivot = UIWidget.Pivot.Center;
            GameObject arrowObj = UIManager.Instance.CreateSprite(uiSprite, itemBG, UISprite.Type.Simple);

            //スクロールリストに追加
            scrollList.AddItem(itemBG);
        }

        //スクロールリストの表示位置等情報初期化
        scrollList.DispStart();
        // With three entries the count is at most MAX_DISP_NUM, so scrolling is switched off.
        CheckListScroll(sonotaLength);

        // 戻るボタン
        CreateBackBtn("OnClickedBackButton", menuRoot);

        // 非表示
        menuRoot.SetActive(false); //「戻る」ボタンにスクリプトつけたので非表示に

        //メニュー状態を初期化済に
        menuState = STATE.START;

    }

    /// <summary>
    /// When ListNum is at most MAX_DISP_NUM (5), disables the UIScrollView under
    /// ListView/ScrollView and hides the scrollbar's Background and Foreground objects. With 6 or
    /// more items the list is left scrollable.
    /// </summary>
    private void CheckListScroll(int ListNum)
    {
        if (ListNum <= MAX_DISP_NUM)
        {
            Transform uiScrollViewTransform = scrollList.transform.FindChild("ListView").FindChild("ScrollView");
            if (uiScrollViewTransform != null)
            {
                UIScrollView uiScrollView = uiScrollViewTransform.GetComponent<UIScrollView>();
                uiScrollView.enabled = false;
            }

            Transform barTransform = scrollList.transform.FindChild("scrollbar").FindChild("Background");
            UISprite barBG = barTransform.gameObject.GetComponent<UISprite>();
            barBG.gameObject.SetActive(false);

            Transform barForegroundTransform = scrollList.transform.FindChild("scrollbar").FindChild("Foreground");
            UISprite barForegroung = barForegroundTransform.gameObject.GetComponent<UISprite>();
            barForegroung.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 「戻る」ボタンが押された時
    /// </summary>
    private void OnClickedBackButton()
    {
        // The close callback is passed by name; CloseAnimeEnd later sets CLOSE, and OnUpdate
        // reports that to the owner.
        if (menuState == STATE.NORMAL)
        {
            OnClose(ANIME.INVALID, "CloseAnimeEnd");
        }
    }

    /// <summary>
    /// 利用規約を押した時
    /// </summary>
    private void ClickedMenuBtn_0()
    {
        if (menuState == STATE.NORMAL)
        {
            // The third argument to getURLString (0u, 1u, 2u in the three handlers) matches the
            // button's index. Here the dialog title is the same message as the button label.
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_ETC, 0u, 0u), SysMsgManager.GetMsg(E_SYS_MSG.CMN_SYS_ACCEPTABLEUSEPOLICY), null, null, UILayer.LAYER_FRONT, true);
        }
    }

    /// <summary>
    /// プライバシーポリシーを押した時
    /// </summary>
    private void ClickedMenuBtn_1()
    {
        if (menuState == STATE.NORMAL)
        {
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_ETC, 1u, 0u), SysMsgManager.GetMsg(E_SYS_MSG.CMN_SYS_PRIVACYPOLICY), null, null, UILayer.LAYER_FRONT, true);
        }
    }

    /// <summary>
    /// 特商法を押した時
    /// </summary>
    private void ClickedMenuBtn_2()
    {
        if (menuState == STATE.NORMAL)
        {
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_ETC, 2u, 0u), SysMsgManager.GetMsg(E_SYS_MSG.CMN_SYS_SCT), null, null, UILayer.LAYER_FRONT, true);
        }
    }

    /// <summary>
    /// ダイアログのコールバック
    /// </summary>
    private void CallbackFunc(ConfirmDialog.E_BTN btn)
    {

    }
    
    /// <summary>
    /// メニューを非アクティヴ化
    /// </summary>
    public override void DeactiveMenu()
    {
        // With the state back at START, the next OnUpdate calls OnOpen and shows the menu again.
        menuState = STATE.START;
        menuRoot.SetActive(false);
    }

    //----------------------------------------
    // Callback handler
    //----------------------------------------
    protected override void CloseAnimeEnd()
    {
        // イベント通知ON
        UIManager.SetEventNotification(true);

        // Event notification is turned back on before CLOSE is set, so input is live again when
        // the owner sees RETCODE.CLOSE on its next poll.
        this.menuState = STATE.CLOSE;
    }

    /// <summary>
    /// 更新処理(外部呼出用)
    /// </summary>
    public RETCODE OnUpdate()
    {
        // START and NORMAL both return RETCODE.START; only CLOSE returns RETCODE.CLOSE. OnOpen is
        // called on each poll for as long as the state stays START.
        RETCODE ret = RETCODE.START;

        switch (this.menuState)
        {
            case STATE.START: // 開始
                this.OnOpen(ANIME.START);
                break;
            case STATE.NORMAL: // 通常時
                break;
            case STATE.CLOSE: // 終了
                ret = RETCODE.CLOSE;
                break;
            default:
                break;
        }

        return (ret);
    }
}
