/*
 * Shows a modal popup that offers to spend a configured amount of Hougyoku to restore the player's
 * play points, and carries that choice through to closing. Create lays out a dimmed full-screen
 * backdrop under menuRoot, then the window, header, message and Yes/No buttons under animeRoot,
 * and opens with a spread animation. Yes first checks the play point cap and then the Hougyoku
 * balance. It either sends NetUtil.Recovery or offers a Hougyoku purchase, after which the message
 * is rebuilt with the new balance. A successful recovery and No both close the menu, and OnUpdate
 * calls DeactiveMenu once menuState is CLOSE, which destroys the roots and fires the finish
 * callback.
 */
using UnityEngine;

/// <summary>
/// 行動促進値を回復させるポップアップ
/// </summary>
public class RecoverPlayPoint : MenuBase
{
    public delegate void FinishRecoverPlayPointCallbackFunc();

    /// <summary>
    /// Labels of the cost/balance message, kept so FinishPurchaseHougyoku can destroy them and
    /// build replacements.
    /// </summary>
    private UILabel[] msgUILabel;

    //終了時のコールバック
    private FinishRecoverPlayPointCallbackFunc callbackFunc;

    /// <summary>
    /// 終了時のコールバック設定
    /// </summary>
    /// <param name="func"></param>
    public void SetFinishRecoverPlayPointCallbackFunc(FinishRecoverPlayPointCallbackFunc func)
    {
        // Replaces any earlier callback; it is only read in DeactiveMenu, so it must be set before
        // the popup closes to take effect.
        callbackFunc = func;
    }

    /// <summary>
    /// Every widget of the popup is created on this layer.
    /// </summary>
    private UILayer layer = UILayer.LAYER_FRONT;

    //------------------------------------------------
    /// <summary>
    /// メニューのルートを配置する
    /// </summary>
    /// <param name="title">メニューの表題</param>
    /// <param name="lyr">レイヤー</param>
    protected override void DecidePutInfo(string title, UILayer lyr)
    {
        UIManager ui_mgr = UIManager.Instance;
        // The root sits at the screen centre, e.g. an image of 640 by 960 puts it at (320, 480).
        UILayoutBase menuRootLyt = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, (ui_mgr.ImageWidth / 2), (ui_mgr.ImageHeight / 2), 4, 4, false);
        menuRootLyt.uiPivot = UIWidget.Pivot.Center;
        menuRoot = ui_mgr.CreateUIWidget(menuRootLyt, null);
        menuRoot.name = "RecoverBase";

        //拡大/縮小用.
        UILayoutBase animeLyt = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, (2), (2), 4, 4, false);
        animeLyt.uiPivot = UIWidget.Pivot.Center;
        // animeRoot is a child of menuRoot, and all window contents hang under it, while the
        // backdrop is attached to menuRoot directly.
        animeRoot = ui_mgr.CreateUIWidget(animeLyt, menuRoot);
        animeRoot.name = "MenuAnimeRoot";

        SetDefaultTransform();
    }

    /// <summary>
    /// 生成
    /// </summary>
    public void Create()
    {
        // Must run before anything below, because every widget is parented to the menuRoot or
        // animeRoot it creates.
        DecidePutInfo(string.Empty, layer);

        //背景（暗めにするよ）
        int posX = UIManager.Instance.ImageWidth / 2;
        int posY = UIManager.Instance.ImageHeight / 2;
        int width = UIManager.Instance.ImageWidth;
        int height = UIManager.Instance.ImageHeight;
        // The backdrop covers the whole image, centred, and is tinted to half-transparent black
        // below.
        UILayoutActiveSprite lytBg = new UILayoutActiveSprite(layer, "fadeMask", posX, posY, width, height);
        lytBg.uiAtlas = UIManager.Instance.UICommonAtlas;

        GameObject baseBg = UIManager.Instance.CreateActiveSprite(lytBg, null, UISprite.Type.Simple);
        UISprite bgSpr = baseBg.GetComponent<UISprite>();
        bgSpr.color = Color.black;
        bgSpr.alpha = 0.5f;
        // Parented to menuRoot, not animeRoot, so it sits outside the window contents.
        UIManager.RelateParentChild(menuRoot, baseBg);

        // CPWinHanyou.

        int base_posX = 270;
        int base_posY = 461;
        int base_width = 508;
        int base_height = 228;
        UILayoutSprite baseLyt = new UILayoutSprite(layer, "com_win_hanyou", base_posX, base_posY, base_width, base_height, true);
        GameObject baseBase = UIManager.Instance.CreateSprite(baseLyt, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, baseBase);

        // CPWinHanyou_midasi.

        int title_posX = 36;
        int title_posY = 372;
        int title_width = 468;
        int title_height = 44;
        UILayoutSprite titleLyt = new UILayoutSprite(layer, "com_win_hanyou_midasi", title_posX, title_posY, title_width, title_height, true);
        // TopLeft pivot makes (36, 372) the header's top-left corner, unlike the other widgets
        // here, which are placed by their default pivot.
        titleLyt.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject titleBase = UIManager.Instance.CreateSprite(titleLyt, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, titleBase);


        // RecoverTitle
        int recoverTitleX = 270;
        int recoverTitleY = 394;
        UILayoutLabel recoverTitleLyt = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_RECOVER_ACT), 28, recoverTitleX, recoverTitleY);
        GameObject recoverTitleObj = UIManager.Instance.CreateLabel(recoverTitleLyt, null);
        UILabel recoverTitleLbl = recoverTitleObj.GetComponent<UILabel>();
        recoverTitleLbl.color = UIManager.Instance.defaultGeneralHeaderColor;
        UIManager.RelateParentChild(animeRoot, recoverTitleObj);

        //どのくらいの値を使うのかを判定して、ユーザーにしめしてある
        int posMsgX = 90;
        int posMsgY = 428;
        // useVal (the cost) and nowHougyoku (the current balance) fill the first and second
        // placeholders of the message.
        int useVal = DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX);
        uint nowHougyoku = DataManager.GetVPlayer().Hougyoku;

        // The message comes back as an array of labels, all of which must be recoloured and
        // parented; FinishPurchaseHougyoku repeats this call with the same arguments.
        msgUILabel = UIManager.Instance.CreateMultiColumnString(
            layer,
            string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SHP_RECOVER_KOUDOURYOKU_YN), useVal, nowHougyoku),
            20, posMsgX, posMsgY, 24);
        for(int i = 0; i < msgUILabel.Length; ++i)
        {
            msgUILabel[i].color = Color.black;
            UIManager.RelateParentChild(animeRoot, msgUILabel[i].gameObject);
        }

        //はい
        int btnYesX = 176;
        int btnYesY = 532;
        int btnYesWidth = 156;
        int btnYesHeight = 64;
        GameObject btnYes = null;
        // The click handler is given by method name with this gameObject as target, so the string
        // must match the ClickedYesBtn method below.
        UILayoutButton lytBtnYes = new UILayoutButton(
            layer, "com_btn_ys_00",
            gameObject, "ClickedYesBtn",
            btnYesX, btnYesY, btnYesWidth, btnYesHeight, E_SE.CMN_CHOICE, string.Empty);
        lytBtnYes.uiAtlas = UIManager.Instance.UICommonAtlas;
        btnYes = UIManager.Instance.CreateButton(lytBtnYes, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, btnYes);

        //はい label
        int btnYesLblX = btnYesX;
        int btnYesLblY = btnYesY;
        UILayoutLabel lytLblBtnYes = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.BTN_YES), 28, btnYesLblX, btnYesLblY, UILabelEffect.OUTLINE, Color.black);
        GameObject baseBtnYesLbl = UIManager.Instance.CreateLabel(lytLblBtnYes, null);
        UILabel btnYesLbl = baseBtnYesLbl.GetComponent<UILabel>();
        btnYesLbl.color = UIManager.Instance.defaultWhite;
        // The caption is parented to the button itself, at the same coordinates, so it follows the
        // button.
        UIManager.RelateParentChild(btnYes, baseBtnYesLbl);


        //いいえ
        int btnNoX = 364;
        int btnNoY = 532;
        int btnNoWidth = 156;
        int btnNoHeight = 64;
        GameObject btnNo = null;
        // Same sprite and size as Yes; only the x position and the handler name differ.
        UILayoutButton lytBtnNo = new UILayoutButton(
            layer, "com_btn_ys_00",
            gameObject, "ClickedNoBtn",
            btnNoX, btnNoY, btnNoWidth, btnNoHeight, E_SE.CMN_CHOICE, string.Empty);
        lytBtnNo.uiAtlas = UIManager.Instance.UICommonAtlas;
        btnNo = UIManager.Instance.CreateButton(lytBtnNo, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, btnNo);


        //いいえ label
        int btnNoLblX = btnNoX;
        int btnNoLblY = btnNoY;
        UILayoutLabel lytLblBtnNo = new UILayoutLabel(layer, SysMsgManager.GetMsg(E_SYS_MSG.BTN_NO), 28, btnNoLblX, btnNoLblY, UILabelEffect.OUTLINE, Color.black);
        GameObject baseBtnNoLbl = UIManager.Instance.CreateLabel(lytLblBtnNo, null);
        UILabel btnNoLbl = baseBtnNoLbl.GetComponent<UILabel>();
        btnNoLbl.color = UIManager.Instance.defaultWhite;
        UIManager.RelateParentChild(btnNo, baseBtnNoLbl);

        //開き方の処理.
        OnOpen(ANIME.SPREAD);
    }

    //はいボタンを押したら
    private void ClickedYesBtn()
    {
        //上限まで回復している場合ははじく
        if(DataManager.GetVPlayer().GetPlaypoint() >= DataManager.GetVPlayer().PlaypointLimit)
        {
            // Checked before the balance: at or above the limit nothing is charged and no request
            // is sent.
            UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SHOP_KOUDOURYOKU_KAIFUKU_ERR_MAX), null);
            return;
        }


        //奥義玉が足りているか
        int useVal = DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX);
        // Example: with a cost of 5, a balance of 5 sends the request, while a balance of 4 goes
        // to the purchase prompt.
        if(useVal <= DataManager.GetVPlayer().Hougyoku)
        {
            // The loading display and notifications stay in this state until CB_RECOVERY_SUCCESS
            // or CB_RECOVERY_FAILED reverses them.
            UIManager.Instance.SetDispNowLoading(true);

            //通知を切る
            UIManager.SetEventNotification(false);

            //奥義玉が足りているので、回復リクエスト.
            NetUtil.Recovery(CB_RECOVERY_SUCCESS, CB_RECOVERY_FAILED);
        }
        else
        {
            //足りなかった場合には、奥義玉購入へ
            string msg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HOUGYOKUFUSOKU_YN);
            UIManager.Instance.CreateYesNoDialog(msg, ResultPurchaseHougyokuYesNo, false, E_SE.JOB_END, ANIME.SPREAD);
        }
    }

    //いいえボタンを押したら.
    private void ClickedNoBtn()
    {
        // Closes with ANIME.INVALID instead of the SPREAD used to open; the success callback
        // closes the same way.
        OnClose(ANIME.INVALID, "CloseAnimeEnd");
    }

    //奥義玉を購入するかどうか
    private void ResultPurchaseHougyokuYesNo(bool isYes)
    {
        //購入画面を開く
        if(isYes)
        {
            // FinishPurchaseHougyoku runs when the purchase menu finishes, to refresh the shown
            // balance.
            UIManager.Instance.CreatePurchaseMenu(null, FinishPurchaseHougyoku);
        }
    }

    //奥義玉を購入したあとのコールバック
    private void FinishPurchaseHougyoku()
    {            
        // Cost and balance are read again, so the rebuilt message shows the balance after any
        // purchase.
        int useVal = DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX);
        uint nowHougyoku = DataManager.GetVPlayer().Hougyoku;

        int posMsgX = 90;
        int posMsgY = 428;
        int fontSize = 24;

        //文言の書き換えを行う
        for(int i  = 0; i < msgUILabel.Length; ++i)
        {
            // The old labels are destroyed first, otherwise the new text would be drawn over the
            // old.
            GameObject.Destroy(msgUILabel[i].gameObject);
        }

        msgUILabel = UIManager.Instance.CreateMultiColumnString(
            layer,
            string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SHP_RECOVER_KOUDOURYOKU_YN), useVal, nowHougyoku),
            20, posMsgX, posMsgY, fontSize);
        for(int i = 0; i < msgUILabel.Length; ++i)
        {
            msgUILabel[i].color = Color.black;
            UIManager.RelateParentChild(animeRoot, msgUILabel[i].gameObject);
        }
    }


    //-----------------------------------------------

    /// <summary>
    /// 成功.
    /// </summary>
    bool CB_RECOVERY_SUCCESS(Proto _proto, System.Object _param)
    {
        // The loading display and notifications are restored before the shared success handling,
        // and the popup closes last.
        UIManager.Instance.SetDispNowLoading(false);

        //通知を付ける
        UIManager.SetEventNotification(true);

        //共通処理
        NetUtil.CB_RECOVERY_SUCCESS(_proto, _param);

        //閉じる
        OnClose(ANIME.INVALID, "CloseAnimeEnd");

        return true;
    }

    /// <summary>
    /// 失敗.
    /// </summary>
    bool CB_RECOVERY_FAILED(Proto _proto, System.Object _param)
    {
        // Same restoration as on success, before the retry dialog is shown.
        UIManager.Instance.SetDispNowLoading(false);

        //通知を付ける
        UIManager.SetEventNotification(true);

        //リトライが可能な場合にははいいいえダイアログが出る
        JSONPack jsonResultData = (JSONPack)_param;

        //リトライが必要である旨を表示
        NetErrorDialog.RetryYesNoDialog(jsonResultData, ResultNetErrorYesNo);

        // The result of the shared failure handling is passed back to the network layer.
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// エラーでリトライダイアログの処理
    /// </summary>
    /// <param name="isYes"></param>
    private void ResultNetErrorYesNo(bool isYes)
    {
        // Yes repeats the request with the same loading and notification steps as ClickedYesBtn,
        // but without the cap and balance checks; No leads to the return-to-title dialog.
        if (isYes)
        {
            UIManager.Instance.SetDispNowLoading(true);

            //通知を切る
            UIManager.SetEventNotification(false);

            //もう一度リクエストをする.
            NetUtil.Recovery(CB_RECOVERY_SUCCESS, CB_RECOVERY_FAILED);
        }
        else
        {
            //タイトルに戻す.
            NetErrorDialog.ReturnTitleDialog();
        }


    }


    /// <summary>
    /// 非表示処理
    /// </summary>
    public override void DeactiveMenu()
    {
        // The base class runs first; both roots are then destroyed and cleared, and the callback
        // fires last, so the caller runs after the popup is gone.
        base.DeactiveMenu();

        //消滅
        GameObject.Destroy(menuRoot);
        GameObject.Destroy(animeRoot);

        menuRoot = null;
        animeRoot = null;    

        //コールバックが設定されていたら呼ぶ
        if(callbackFunc != null)
        {
            callbackFunc();
        }
    }

    //---------------------------------------------------
    // 親クラスメソッドの実装
    //---------------------------------------------------
    /// <summary>
    /// 状態の更新
    /// </summary>
    public RETCODE OnUpdate()
    {
        // Always returns START; only the CLOSE state triggers any work.
        RETCODE ret_code = RETCODE.START;

        switch (menuState)
        {
            case STATE.CLOSE:
                DeactiveMenu();
                break;
            default:
                break;
        }

        return ret_code;
    }
}
