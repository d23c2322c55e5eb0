/*
 * Builds a three-button menu that leads to three sub-screens, each a component added to the same
 * GameObject: an input screen, a screen built after a SerialKiwami request succeeds, and a screen
 * opened after a SerialLink request. menuState tracks the menu's own open, normal and close cycle,
 * and eStateSerial tracks which sub-screen is active. Every button, including back, acts only when
 * menuState is NORMAL and eStateSerial is E_SERIAL_MENU, so taps are ignored while a sub-screen or
 * request is pending. The owner polls OnUpdate, which in NORMAL hands off to UpdateDialog. When
 * the active sub-screen reports RETCODE.CLOSE, UpdateDialog deactivates it, shows menuRoot and
 * returns to E_SERIAL_MENU.
 */
using UnityEngine;

/// <summary>
/// シリコ関係のメニューUI
/// </summary>
public class OtherMenuSerialCode : OtherMenuUIBase
{
    //------------------------------------------------
    // Definition
    //------------------------------------------------
    private enum E_STATE_SERIAL
    {
        E_SERIAL_MENU = 0,      //メニュー表示
        E_SERIAL_INPUT = 1,     //入力画面表示
        E_SERIAL_OUTPUT = 2,    //シリコ発行画面表示
        E_SERIAL_CONNECTED = 3, //連動設定画面表示
    }

    private const int MAX_DISP_NUM = 5;  //表示するリストアイテム数

    // 状態
    private E_STATE_SERIAL eStateSerial = E_STATE_SERIAL.E_SERIAL_MENU;    //シリコメニュー内の各画面状態

    //シリコ関係インスタンス
    private SerialCodeInputMenu objInput = null;    //シリコ入力画面
    private OtherMenuSerialCodeOutputTop objOutTop = null; //シリコ発行画面(上部白ベンチ部分)
    /// <summary>
    /// Set only by the SerialKiwami success callback after objOutTop.OnCreate, so UpdateDialog does
    /// not poll objOutTop while the request is in flight. It is cleared when that screen closes.
    /// </summary>
    private bool isInitializedOutTop = false;           //シリコ発行画面初期化済フラグ
    private OtherMenuConnectedSerialCode objConnectedSerial = null;  //シリコ連動設定画面


    //------------------------------------------------
    // Private 
    //------------------------------------------------
    private UIScrollList scrollList;

    /// <summary>
    /// メニューを作成
    /// </summary>
    public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_REAR )
    {
        //ダイアログの基底クラスを作成
        base.DecidePutInfo(title, lyr);

        menuRoot.name = "OtherMenuSerialCodeRoot";

        //背景
        UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
        uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject background = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Simple);
        // menuRoot takes the background's parent at zero offset and unit scale before the two are
        // related, so both share one origin.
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
        string labelText = SysMsgManager.GetMsg(E_SYS_MSG.CMD_LABEL_SONOTA_SERIAL);
        UILayoutLabel titleLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, labelText, 24, labelPosx, labelPosY, UILabelEffect.OUTLINE, Color.white);
        GameObject titleLabel = UIManager.Instance.CreateLabel(titleLayout, null);
        UIManager.RelateParentChild(menuRoot, titleLabel, false);

        int item_width = 450;
        int item_height = 108;
        int scroll_pos_x = 30;
        int scroll_pos_y = 230;
        // 450 + 40 + 30 = 520. The list centre is therefore (30 + 260, 230 + 315) = (290, 545).
        int scroll_width = item_width + 40 + 30;
        int scroll_height = 630;

        UILayoutScrollList uiScrollList = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, scroll_pos_x + scroll_width / 2, scroll_pos_y + scroll_height / 2, scroll_width, scroll_height, item_width, item_height, false, -13, false, true);
        GameObject uiScrollObject = UIManager.Instance.CreateScrollList(uiScrollList, null, UISprite.Type.Sliced);
        scrollList = uiScrollObject.GetComponent<UIScrollList>();
        UIManager.RelateParentChild(animeRoot, uiScrollObject, false);

        //アイテム表示部
        E_SYS_MSG[] NAVI_MSG = new E_SYS_MSG[]
            {
                //シリコ入力
                E_SYS_MSG.CMD_SONOTA_SERIAL_INPUT,
                //シリコ発行
                E_SYS_MSG.CMD_SONOTA_SERIAL_KIWAMI,
                //シリコ連動設定
                E_SYS_MSG.CMD_SERIAL_RENDO,
            };

        int sonotaLength = NAVI_MSG.Length;
        for (int i = 0; i < sonotaLength; i++)
        {
            int offset_item = 106;

            item_width = 404;
            item_height = 108;
            posX = 76;
            // Items step down by 106 from y = 230. For i = 1, the button centre is (76 + 202, 336
            // + 54) = (278, 390).
            posY = scroll_pos_y + i * offset_item;

            GameObject itemBG = null;

            // Binding is by method name on this.gameObject, so NAVI_MSG index i must match
            // ClickedMenuBtn_i below.
            string funcName = "ClickedMenuBtn_" + i.ToString();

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
            UILayoutSprite uiSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_mrk_menu_06", spritePosX, spritePosY, false);
            uiSprite.uiPivot = UIWidget.Pivot.Center;
            GameObject arrowObj = UIManager.Instance.CreateSprite(uiSprite, itemBG, UISprite.Type.Simple);

            //スクロールリストに追加
            scrollList.AddItem(itemBG);
        }

        //スクロールリストの表示位置等情報初期化
        scrollList.DispStart();
        // Three entries is at most MAX_DISP_NUM, so the scroll view is disabled and the scrollbar
        // is hidden.
        CheckListScroll(sonotaLength);

        //戻るボタン
        CreateBackBtn("OnClickedBackButton", menuRoot);

        //各画面オブジェクト作成
        objInput = this.gameObject.AddComponent<SerialCodeInputMenu>();
        objOutTop = this.gameObject.AddComponent<OtherMenuSerialCodeOutputTop>();
        objConnectedSerial = this.gameObject.AddComponent<OtherMenuConnectedSerialCode>();

        // 非表示
        menuRoot.SetActive(false);  //「戻る」ボタンにスクリプトつけたので非表示に

        //メニュー状態を初期化済に
        menuState = STATE.START;

    }

    /// <summary>
    /// When ListNum is at most 5, disables the UIScrollView at ListView/ScrollView and hides both
    /// scrollbar sprites. Larger lists stay scrollable.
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
        // Back works only from the main list; while a sub-screen or request is active it is
        // ignored.
        if (menuState == STATE.NORMAL && eStateSerial == E_STATE_SERIAL.E_SERIAL_MENU)
        {
            OnClose(ANIME.INVALID, "CloseAnimeEnd");
        }
    }

    /// <summary>
    /// シリコ入力が押された時
    /// </summary>
    private void ClickedMenuBtn_0()
    {
        if (menuState == STATE.NORMAL && eStateSerial == E_STATE_SERIAL.E_SERIAL_MENU)
        {
            // The state changes first, so further taps on this menu are ignored until UpdateDialog
            // sees the input screen close.
            eStateSerial = E_STATE_SERIAL.E_SERIAL_INPUT;

            // The menu is hidden and the input screen is rebuilt on the front layer; UpdateDialog
            // makes menuRoot active again when that screen closes.
            menuRoot.SetActive(false);

            objInput.OnCreate(string.Empty, UILayer.LAYER_FRONT);
            objInput.OnOpen(ANIME.START);
        }
    }

    /// <summary>
    /// シリコ発行が押された時
    /// </summary>
    private void ClickedMenuBtn_1()
    {
        if (menuState == STATE.NORMAL && eStateSerial == E_STATE_SERIAL.E_SERIAL_MENU)
        {
            eStateSerial = E_STATE_SERIAL.E_SERIAL_OUTPUT;

            // The menu stays visible behind the fade during the request. It is only hidden once
            // the success callback has built the screen and UpdateDialog starts polling it.
            UIManager.Instance.FadeOut(-1.0f, 1.0f, true);

            //シリコ発行
            NetUtil.SerialKiwami(new TQProtocolManager.CallBackProtocol(CB_SERIAL_KIWAMI_MENU_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_SERIAL_KIWAMI_MENU_ERROR));
        }
    }

    /// <summary>
    /// シリコを発行するAPIが成功した場合のコールバック
    /// </summary>
    public bool CB_SERIAL_KIWAMI_MENU_SUCCESS(Proto _proto, object _param)
    {
        // NetUtil's shared success handler processes the reply before the screen is built. The
        // flag then lets UpdateDialog start polling objOutTop.
        NetUtil.CB_SERIAL_KIWAMI_SUCCESS(_proto, _param);

        objOutTop.OnCreate(string.Empty, UILayer.LAYER_REAR);
        isInitializedOutTop = true;

        UIManager.Instance.FadeIn(-1.0f);

        return true;
    }

    /// <summary>
    /// シリコを発行するAPIが失敗した場合のコールバック
    /// </summary>
    public bool CB_SERIAL_KIWAMI_MENU_ERROR(Proto _proto, object _param)
    {
        // Fading in and resetting eStateSerial before any dialog makes the menu buttons usable
        // again after the dialog, unless a retry sets E_SERIAL_OUTPUT again.
        UIManager.Instance.FadeIn(-1.0f);

        //メニューに戻る
        eStateSerial = E_STATE_SERIAL.E_SERIAL_MENU;

        JSONPack jsonPack = (JSONPack)_param;
        // Result 34 gets only a caution dialog with no retry. Every other failure, including a
        // null pack, goes to the retry dialog.
        if (jsonPack != null && jsonPack.m_result == 34)
        {
            //34は残り24時間切っている場合

            //注意メッセージ表示
            UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_KIWAMIL_CAUTION_RUNNINGOUT));
        }
        else
        {
            NetErrorDialog.RetryYesNoDialog(jsonPack, ResultNetErrorSerialOutputYesNo);
        }

        // The shared failure handler's result is passed back to the protocol caller.
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// シリコ発行のレスポンスエラー時のリトライ処理
    /// </summary>
    /// <param name="isYes">リトライ(はい)を選択したかどうか</param>
    private void ResultNetErrorSerialOutputYesNo(bool isYes)
    {
        //リトライ選択時の処理
        if (isYes)
        {
            // A retry sets E_SERIAL_OUTPUT again and sends the same request with the same
            // callbacks, using a 0.5 fade instead of 1.0. This repeats until success, result 34 or
            // a no answer.
            eStateSerial = E_STATE_SERIAL.E_SERIAL_OUTPUT;
            UIManager.Instance.FadeOut(-1.0f, 0.5f, true);
            NetUtil.SerialKiwami(new TQProtocolManager.CallBackProtocol(CB_SERIAL_KIWAMI_MENU_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_SERIAL_KIWAMI_MENU_ERROR));
        }
        // いいえ選択時はスタート画面に戻る
        else
        {
            // A no answer leaves this menu entirely by requesting the start scene.
            SceneManager.Instance.RequestChangeScene(SceneType.ST_START);
        }
    }

    /// <summary>
    /// 連動設定が押された時
    /// </summary>
    private void ClickedMenuBtn_2()
    {
        if (menuState == STATE.NORMAL && eStateSerial == E_STATE_SERIAL.E_SERIAL_MENU)
        {
            // The state changes before the request is sent, so a second tap cannot send another
            // SerialLink.
            eStateSerial = E_STATE_SERIAL.E_SERIAL_CONNECTED;

            // Input is turned off and the loading display shown until the link reply arrives; both
            // callbacks turn them back.
            UIManager.SetEventNotification(false);
            UIManager.Instance.SetDispNowLoading(true);

            //シリコ通信連動
            NetUtil.SerialLink(new TQProtocolManager.CallBackProtocol(CB_SERIAL_LINK_SUCCESS), new TQProtocolManager.CallBackProtocol(CB_SERIAL_LINK_FAILED));
        }
    }

    /// <summary>
    /// シリコ通信連動APIが成功した場合のコールバック
    /// </summary>
    /// <param name="_proto"></param>
    /// <param name="_param"></param>
    /// <returns></returns>
    private bool CB_SERIAL_LINK_SUCCESS (Proto _proto, object _param)
    {
        NetUtil.CB_SERIAL_LINK_SUCCESS(_proto, _param);

        UIManager.SetEventNotification(true);
        UIManager.Instance.SetDispNowLoading(false);

        // SerialLinkNum is read after the shared handler has processed the reply. If it is
        // positive, eStateSerial stays E_SERIAL_CONNECTED and UpdateDialog polls the new screen.
        if (DataManager.GetVPlayer().SerialLinkNum > 0)
        {
            menuRoot.SetActive(false);

            objConnectedSerial.OnCreate(string.Empty, UILayer.LAYER_MIDDLE);
            objConnectedSerial.OnOpen(ANIME.START);
        }
        //  連動出来るシリコ残り数が0以下の場合エラー
        else
        {
            // Otherwise eStateSerial stays E_SERIAL_CONNECTED until FinishSerialLinkNotifyDialog
            // runs, so the menu buttons stay inert while the dialog is up.
            string mgs = SysMsgManager.GetMsg(E_SYS_MSG.SERIAL_RENDO_ERROR_NOSERIAL);
            UIManager.Instance.CreateConfirmDialog(mgs, FinishSerialLinkNotifyDialog);
        }
        return true;
    }

    /// <summary>
    /// シリコ通信連動APIが失敗した場合のコールバック
    /// </summary>
    /// <param name="_proto"></param>
    /// <param name="_param"></param>
    /// <returns></returns>
    private bool CB_SERIAL_LINK_FAILED(Proto _proto, object _param)
    {
        //メニューに戻る
        eStateSerial = E_STATE_SERIAL.E_SERIAL_MENU;

        // Failure returns to E_SERIAL_MENU and lifts the input lock and loading display that
        // ClickedMenuBtn_2 set.
        UIManager.SetEventNotification(true);
        UIManager.Instance.SetDispNowLoading(false);

        JSONPack jsonPack = (JSONPack)_param;

        // Unlike the SerialKiwami failure, no retry is offered here, only a notification.
        NetErrorDialog.NotifyDialog(jsonPack);

        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// 連動出来るシリコ残り数が0以下の場合のエラーダイアログ
    /// </summary>
    /// <param name="btn"></param>
    private void FinishSerialLinkNotifyDialog(ConfirmDialog.E_BTN btn)
    {
        //メニューに戻る
        eStateSerial = E_STATE_SERIAL.E_SERIAL_MENU;
    }

    /// <summary>
    /// ダイアログのコールバック
    /// </summary>
    private void CallbackFunc(ConfirmDialog.E_BTN btn)
    {

    }

    /// <summary>
    /// Polls only the sub-screen matching eStateSerial. When it returns RETCODE.CLOSE, calls its
    /// DeactiveMenu, reshows menuRoot and returns to E_SERIAL_MENU; in E_SERIAL_MENU nothing is
    /// polled.
    /// </summary>
    private void UpdateDialog()
    {
        switch (eStateSerial)
        {
            case E_STATE_SERIAL.E_SERIAL_INPUT:
                {
                    if (objInput.OnUpdate() == RETCODE.CLOSE)
                    {
                        objInput.DeactiveMenu();

                        menuRoot.SetActive(true);

                        eStateSerial = E_STATE_SERIAL.E_SERIAL_MENU;
                    }
                }
                break;
            case E_STATE_SERIAL.E_SERIAL_OUTPUT:
                {
                    // Until the success callback sets the flag, this branch does nothing, so
                    // objOutTop is never updated before OnCreate.
                    if (isInitializedOutTop)
                    {
                        // menuRoot is set inactive on every poll while this screen is up.
                        menuRoot.SetActive(false);

                        if (objOutTop.OnUpdate() == RETCODE.CLOSE)
                        {
                            objOutTop.DeactiveMenu();

                            menuRoot.SetActive(true);

                            eStateSerial = E_STATE_SERIAL.E_SERIAL_MENU;
                            // Clearing the flag makes the next press wait for a fresh reply before
                            // polling again.
                            isInitializedOutTop = false;
                        }
                    }
                }
                break;
            case E_STATE_SERIAL.E_SERIAL_CONNECTED:
                {
                    if (objConnectedSerial.OnUpdate() == RETCODE.CLOSE)
                    {
                        objConnectedSerial.DeactiveMenu();

                        menuRoot.SetActive(true);

                        eStateSerial = E_STATE_SERIAL.E_SERIAL_MENU;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// メニューを非アクティヴ化
    /// </summary>
    public override void DeactiveMenu()
    {
        // With menuState at START, the next OnUpdate calls OnOpen and shows this menu again.
        this.menuState = STATE.START;
        this.menuRoot.SetActive(false);
    }

    //----------------------------------------
    // Callback handler
    //----------------------------------------
    protected override void CloseAnimeEnd()
    {
        // イベント通知ON
        UIManager.SetEventNotification(true);

        // Input is turned back on before CLOSE is set, so the owner gets RETCODE.CLOSE on its next
        // poll.
        this.menuState = STATE.CLOSE;
    }

    /// <summary>
    /// 更新処理(外部呼出用)
    /// </summary>
    public RETCODE OnUpdate()
    {
        // Sub-screens advance only while menuState is NORMAL, since UpdateDialog is reached from
        // that case alone. Only CLOSE returns RETCODE.CLOSE.
        RETCODE ret = RETCODE.START;

        switch (this.menuState)
        {
            case STATE.START: // 開始
                this.OnOpen(ANIME.START);
                break;
            case STATE.NORMAL: // 通常時
                {
                    UpdateDialog();
                }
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
