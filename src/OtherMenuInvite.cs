/*
 * Shows the invite screen: the player's invite code and invite count, a button that opens a mail
 * draft carrying the code, and, while InviteF is false, a button that opens the code-entry menu.
 * OnCreate saves the title and layer, shows the loading display and starts a coroutine that
 * requests invite info through NetUtil.InviteInfo. The callbacks move eStateCreation from BEFORE
 * to NOW or FAIL, and the coroutine builds the screen only on NOW and then marks it CREATED.
 * OnUpdate opens the window once CREATED or reports CLOSE on failure. In NORMAL it drives the
 * InviteCodeInputMenu component on the same GameObject and hides this menu's root during input.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 友達を呼ぼう.
/// </summary>
public class OtherMenuInvite : OtherMenuUIBase
{
	/*====================================================================
	/*
	/* 変数 :
    /*
	====================================================================*/
	GameObject objBase;
	/// <summary>
	/// Slots 1 and 2 are the only ones filled, holding the mail button and the code-entry button.
	/// </summary>
	GameObject[] objButton = new GameObject[3];
	/// <summary>
	/// Colour components are written on a 0–255 scale and divided by 255 for Unity's 0–1 Color.
	/// colorCode becomes the code label's colour, and colorCodeOutline is passed with the OUTLINE
	/// effect for that same label.
	/// </summary>
	Color colorCode = new Color (255.0f/255.0f, 192.0f/255.0f, 0.0f/255.0f, 255.0f/255.0f);
	Color colorCodeOutline = new Color (64.0f/255.0f, 53.0f/255.0f, 48.0f/255.0f, 255.0f/255.0f);
	/// <summary>
	/// Entry sub-menu component, added in OnCreateAfterConnection and destroyed in DeactiveMenu.
	/// </summary>
	InviteCodeInputMenu objInput;
    // 毎秒呼ばれるならStateで制御持たないとだけど…
    private enum E_STATE_CREATION : int
    {
        /// <summary>
        /// BEFORE waits for the invite-info reply, and NOW means it succeeded but the screen is not
        /// yet built. FAIL means the request failed, CREATED means the screen is built and idle,
        /// and INPUT means the entry sub-menu is running.
        /// </summary>
        E_STATE_BEFORE  = 0,
        E_STATE_NOW     = 1,
        E_STATE_FAIL    = 2,
        E_STATE_CREATED = 3,
        E_STATE_INPUT   = 4,
    }
    // 作成状態.
    private E_STATE_CREATION    eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;
    // レイヤー.
    private UILayer slyr = UILayer.INVALID_LAYER;
    // タイトル.
    private string strTitle = string.Empty;

	/*====================================================================
	/*
	/* 関数 :
    /*
	====================================================================*/

    /// <summary>
    /// ウィンドウ作成.
    /// </summary>
    private IEnumerator CreateWithConnection()
    {
        // The request is sent first. Because its callbacks may arrive on later frames, the loop
        // below checks eStateCreation once per frame while it is still BEFORE.
        NetUtil.InviteInfo(
                CB_INVITE_OTHER_MENU_SUCCESS,
                CB_INVITE_OTHER_MENU_ERROR);

        while (this.eStateCreation == E_STATE_CREATION.E_STATE_BEFORE)
        {
            Debug.Log("Now Waiting. @ OtherMenuInvite");
            yield return null;
        }

        // On failure the error callback has already cleared the loading display, and OnUpdate
        // reports CLOSE.
        if (this.eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
        {
            Debug.Log("State Fail. @ OtherMenuInvite");
            yield break;
        }

        // Only a reply that set NOW leads to building. Setting CREATED afterwards is what lets
        // OnUpdate open the window.
        if (this.eStateCreation == E_STATE_CREATION.E_STATE_NOW)
        {
            Debug.Log("StartCreation.");
            OnCreateAfterConnection();
            eStateCreation = E_STATE_CREATION.E_STATE_CREATED;
        }
        else
        {
            Debug.Log("Invalid State. @ OtherMenuInvite");
        }

        yield return null;
    }

    // 通信結果受け取り.
    public bool CB_INVITE_OTHER_MENU_SUCCESS(Proto _proto, System.Object _param)
    {
        // Setting NOW releases the waiting coroutine. The coroutine then reads InviteCode,
        // InviteCount and InviteF from DataManager.GetVPlayer() to build the screen.
        NetUtil.CB_INVITE_INFO_SUCCESS(_proto, _param);
        eStateCreation = E_STATE_CREATION.E_STATE_NOW;
        Debug.Log("_invite_info success protocol. => " + _proto.ToString());
        // 成功！.
        return (true);
    }

    // 通信結果受け取り.
    public bool CB_INVITE_OTHER_MENU_ERROR(Proto _proto, System.Object _param)
    {
        // FAIL ends the coroutine without building, and the loading display is turned off here
        // because no window will open to do it. _param is cast directly to JSONPack for the error
        // dialog.
        eStateCreation = E_STATE_CREATION.E_STATE_FAIL;
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);
        JSONPack jpack = (JSONPack)_param;
        NetErrorDialog.NotifyDialog(jpack);
        Debug.Log("_invite_info failed protocol. => " + _proto.ToString());
        // エラー！.
        return (NetUtil.CB_PROTO_FAILED(_proto, _param));
    }

	// ウインドウ開始.
    public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_MIDDLE)
	{
        // Resetting to BEFORE makes the coroutine wait for this request's reply instead of acting
        // on a state left from an earlier use.
        this.eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;
        this.slyr = lyr;
        this.strTitle = title;

        // The loading display and disabled event notification stay on until OnUpdate opens the
        // window or the error callback restores them.
        UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
        Debug.Log("Start Coroutine @ OtherMenuInvite::OnCreate.");
        StartCoroutine(this.CreateWithConnection());
    }

    protected void OnCreateAfterConnection()
    {
        var lyr = this.slyr;
        var title = this.strTitle;
        // Uses the title and layer saved by OnCreate, because this runs later from the coroutine.
        this.DecidePutInfo(title, lyr);

		// 親となるオブジェクトを作成する
		menuRoot.name = "OtherMenuInviteRoot";
		UIManager uiMgr = UIManager.Instance;
        // 背景.
		UILayoutSprite uiLayoutSprite1 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
		uiLayoutSprite1.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject bg1 = UIManager.Instance.CreateSprite(uiLayoutSprite1,null, UISprite.Type.Simple);
		// menuRoot is placed under the background's parent at the origin with unit scale, and the
		// background then becomes its child.
		menuRoot.transform.parent = bg1.transform.parent;
        menuRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        menuRoot.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		UIManager.RelateParentChild(menuRoot, bg1, false);

        // タイトル.
        int titlePosX = 62;
        int titlePosY = 99;
        UILayoutSprite uiLayoutSpriteTitle = new UILayoutSprite(
               UILayer.LAYER_MIDDLE, "com_prt_title_base",
               titlePosX,
               titlePosY,
               true);
        uiLayoutSpriteTitle.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject goTitle = UIManager.Instance.CreateSprite(uiLayoutSpriteTitle);
        UIManager.RelateParentChild(this.menuRoot, goTitle, false);

        // タイトルの文字.
        int titleStrPosX = 270;
        int titleStrPosY = 124;
        UILayoutLabel uiTitleLabel = new UILayoutLabel(
               UILayer.LAYER_MIDDLE,
               SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_INVITE),
               24, titleStrPosX, titleStrPosY, UILabelEffect.OUTLINE, Color.white);
        GameObject goTitleStr = UIManager.Instance.CreateLabel(uiTitleLabel);
        UIManager.RelateParentChild(this.menuRoot, goTitleStr, false);

        // Centres are the position plus half the size, using integer division. For example, 5 +
        // 527/2 = 268 and 184 + 600/2 = 484.
        int outFrmPosX = 5;
        int outFrmPosY = 184;
        int outFrmSizeW = 527;
        int outFrmSizeH = 600;
        // 外枠
        UILayoutSprite uiLayoutSprite2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", 
                                                            outFrmPosX + outFrmSizeW/2, outFrmPosY + outFrmSizeH/2,
                                                            outFrmSizeW, outFrmSizeH,
                                                            false);
        uiLayoutSprite2.uiAtlas = uiMgr.UICommonAtlas;
        // objBase is reassigned several times below. Each label parented to objBase goes under
        // whichever frame it holds at that moment.
        objBase = UIManager.Instance.CreateSprite(uiLayoutSprite2, null, UISprite.Type.Sliced);
		// Relation.
		UIManager.RelateParentChild(animeRoot, objBase, false);

		// 招待説明文.
        int openMsgPosX = 42;
		int openMsgPosY = 229;
        int openMsgSizeW = 456;
        int openMsgSizeH = 24;
		string strOpenMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MES0);
		// text作成
		UILayoutLabel uiNoteLabel = new UILayoutLabel(UILayer.LAYER_FRONT, strOpenMsg, 24,
                    openMsgPosX + openMsgSizeW/2, openMsgPosY + openMsgSizeH/2,
                    openMsgSizeW, openMsgSizeH);
		uiNoteLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject noteText = UIManager.Instance.CreateLabel(uiNoteLabel);
		// Relation.
		UIManager.RelateParentChild(objBase, noteText, false);

        // 成功したらゲット！説明文.
        int openMsgPosX2 = 42;
        int openMsgPosY2 = 527;
        int openMsgSizeW2 = 456;
        int openMsgSizeH2 = 24;
        string strOpenMsg2 = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MES2);
        // text作成
        UILayoutLabel uiNoteLabel2 = new UILayoutLabel(UILayer.LAYER_FRONT, strOpenMsg2, 24,
                openMsgPosX2 + openMsgSizeW2 / 2, openMsgPosY2 + openMsgSizeH2 / 2,
                openMsgSizeW2, openMsgSizeH2);
        uiNoteLabel2.uiPivot = UIWidget.Pivot.Center;
        GameObject noteText2 = UIManager.Instance.CreateLabel(uiNoteLabel2);
        // Relation.
        UIManager.RelateParentChild(objBase, noteText2, false);

		// コピー不可説明文.
		int copyMsgPosX = 242;
		int copyMsgPosY = 469;
		int copyMsgSizeW = 157;
		int copyMsgSizeH = 18;
		string strCopyMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MES5);
		// text作成
		UILayoutLabel uiNoteLabe2 = new UILayoutLabel(UILayer.LAYER_FRONT, strCopyMsg, 18,
                    copyMsgPosX + copyMsgSizeW/2, copyMsgPosY + copyMsgSizeH/2,
                    copyMsgSizeW, copyMsgSizeH);
		uiNoteLabe2.uiPivot = UIWidget.Pivot.Center;
		GameObject copyText = UIManager.Instance.CreateLabel(uiNoteLabe2);
		// Relation.
		UIManager.RelateParentChild(objBase, copyText, false);

		// 招待コード.
        int inviteCodePosX = 158;
		int inviteCodePosY = 373;
        int inviteCodeSizeW = 216;
        int inviteCodeSizeH = 24;
		string strinvitecode = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MES1);
		UILayoutLabel uiInviteLabel = new UILayoutLabel(
                        UILayer.LAYER_FRONT, strinvitecode, 24, 
                        inviteCodePosX + inviteCodeSizeW/2, inviteCodePosY + inviteCodeSizeH/2, 
                        inviteCodeSizeW, inviteCodeSizeH, UILabelEffect.OUTLINE, colorCodeOutline);
		uiInviteLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject inviteText = UIManager.Instance.CreateLabel(uiInviteLabel);
        UILabel objLabel = inviteText.GetComponent<UILabel>();
        objLabel.color = this.colorCode;
		// Relation.
		UIManager.RelateParentChild(objBase, inviteText, false);

		// 人数枠.
		int invcountPosX = 272;
		int invcountPosY = 292;
		int invcountSizeW = 212;
		int invcountSizeH = 44;
		UILayoutSprite uiLayoutSprite3 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_sub", 
                                                            invcountPosX + invcountSizeW/2, invcountPosY + invcountSizeH/2,
                                                            invcountSizeW, invcountSizeH, 
                                                            false);
		uiLayoutSprite3.uiAtlas = uiMgr.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite(uiLayoutSprite3, null, UISprite.Type.Sliced);
		// Relation.
		UIManager.RelateParentChild(animeRoot, objBase, false);

        // 人数.
		int strinvcountPosX = 282;
        int strinvcountPosY = 303;
        int strinvcountSizeW = 192;
		int strinvcountSizeH = 24;
        // The invite count from the player data is formatted into the SONOTA_INVITE_MES4 message.
        string strinvcount = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MES4), DataManager.GetVPlayer().InviteCount);
		UILayoutLabel uiInvCountLabel = new UILayoutLabel(UILayer.LAYER_FRONT, strinvcount, 24,
                    strinvcountPosX + strinvcountSizeW/2, strinvcountPosY + strinvcountSizeH/2,
                    strinvcountSizeW, strinvcountSizeH);
		uiInvCountLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject strinvcount_text = UIManager.Instance.CreateLabel(uiInvCountLabel);
		// Relation.
		UIManager.RelateParentChild(animeRoot, strinvcount_text, false);

		// 招待コード.
		int codePosX = 137;
		int codePosY = 406;
		int codeSizeW = 262;
		int codeSizeH = 54;
		UILayoutSprite uiLayoutSprite5 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_sub",
		                                                    codePosX + codeSizeW/2, codePosY + codeSizeH/2,
		                                                    codeSizeW, codeSizeH,
		                                                    false);
		uiLayoutSprite5.uiAtlas = uiMgr.UICommonAtlas;
		objBase = UIManager.Instance.CreateSprite(uiLayoutSprite5, null, UISprite.Type.Sliced);
		// Relation.
		UIManager.RelateParentChild(animeRoot, objBase, false);

		// 招待コードの文字.
		int strcodePosX = 159;
		int strcodePosY = 421;
		int strcodeSizeW = 216;
		int strcodeSizeH = 24;
		// The player's own invite code is shown as label text. It is the same value
		// InviteCodeInputMenu.PushCode compares against to reject entering one's own code.
		string strcode = DataManager.GetVPlayer().InviteCode.ToString();
		UILayoutLabel uiCodeLabel = new UILayoutLabel(UILayer.LAYER_FRONT, strcode, 24,
		                                              strcodePosX + strcodeSizeW/2, strcodePosY + strcodeSizeH/2,
		                                              strcodeSizeW, strcodeSizeH);
		uiCodeLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject strcode_text = UIManager.Instance.CreateLabel(uiCodeLabel);
		// Relation.
		UIManager.RelateParentChild(animeRoot, strcode_text, false);

        // コードをメールする.
        int buttonPosX = 132;
        int buttonPosY = 563;
        int buttonSizeW = 296;
        int buttonSizeH = 63;
        // The centre is 132 + 296/2 = 280 and 563 + 63/2 = 594. A click reaches Push_Invite_Mail
        // only through this name string.
        UILayoutButton uiLayoutButton2 = new UILayoutButton(UILayer.LAYER_MIDDLE,
                                                            "com_btn_ys_00",
                                                            this.gameObject,
                                                            "Push_Invite_Mail", buttonPosX + buttonSizeW/2, buttonPosY + buttonSizeH/2,
                                                            buttonSizeW, buttonSizeH,
                                                            E_SE.CMN_CHOICE, string.Empty);
        uiLayoutButton2.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objButton[1] = UIManager.Instance.CreateButton(uiLayoutButton2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objButton[1], false);
        // ラベル作成.
        int strXPos = 0;
        int strYPos = 0;
        string strName = SysMsgManager.GetMsg(E_SYS_MSG.BTN_SONOTA_INVITE_MAIL);
        int strHeight = 28;
        UILayoutLabel uiLabel2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, strName, strHeight, strXPos, strYPos, UILabelEffect.OUTLINE, Color.black);
        uiLabel2.uiPivot = UIWidget.Pivot.Center;
        GameObject name2 = UIManager.Instance.CreateLabel(uiLabel2, this.objButton[1]);
        UILabel strlabel2 = name2.GetComponent<UILabel>();
        strlabel2.color = UIManager.Instance.defaultWhite;
        
        // The do/while(false) block runs once and lets break skip the whole entry prompt and
        // button when InviteF is true. In that case the entry button is not created, and
        // Push_Invite_Input cannot be reached.
        do
        {
            // 未入力の場合のみ.
            if (DataManager.GetVPlayer().InviteF == true)
            {
                // 既に貰っている.
                break;
            }
            
            // 招待コードを入力しますか？
            int explainPosX = 42;
            int explainPosY = 647;
            int explainSizeW = 456;
            int explainSizeH = 24;
            string explain = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MES3);
            UILayoutLabel uiNoteLabel3 = new UILayoutLabel(UILayer.LAYER_FRONT, explain, 24,
                        explainPosX + explainSizeW / 2, explainPosY + explainSizeH / 2,
                        explainSizeW, explainSizeH);
            uiNoteLabel3.uiPivot = UIWidget.Pivot.Center;
            GameObject noteText3 = UIManager.Instance.CreateLabel(uiNoteLabel3);
            // Relation.
            UIManager.RelateParentChild(objBase, noteText3, false);

            // 招待コードを入力するボタン.
            int inputPosX = 132;
            int inputPosY = 683;
            int inputSizeW = 296;
            int inputSizeH = 63;
            UILayoutButton uiLayoutButton = new UILayoutButton(UILayer.LAYER_MIDDLE,
                                                                "com_btn_ys_00",
                                                                this.gameObject,
                                                                "Push_Invite_Input", inputPosX + inputSizeW / 2, inputPosY + inputSizeH / 2,
                                                                inputSizeW, inputSizeH,
                                                                E_SE.CMN_CHOICE, string.Empty);
            uiLayoutButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
            objButton[2] = UIManager.Instance.CreateButton(uiLayoutButton, null, UISprite.Type.Sliced);
            UIManager.RelateParentChild(animeRoot, objButton[2], false);
            // ラベル作成.
            strXPos = 0;
            strYPos = 0;
            strName = SysMsgManager.GetMsg(E_SYS_MSG.BTN_SONOTA_INVITE_INPUT);
            strHeight = 28;
            UILayoutLabel uiLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, strName, strHeight, strXPos, strYPos, UILabelEffect.OUTLINE, Color.black);
            uiLabel.uiPivot = UIWidget.Pivot.Center;
            GameObject name = UIManager.Instance.CreateLabel(uiLabel, this.objButton[2]);
            UILabel strlabel = name.GetComponent<UILabel>();
            strlabel.color = UIManager.Instance.defaultWhite;
        } while (false);

		// 戻る.
		CreateBackBtn("PushBackOtherMenu", menuRoot);

		// A new InviteCodeInputMenu is added to this GameObject on each successful build, and
		// DeactiveMenu destroys it again.
		objInput = this.gameObject.AddComponent<InviteCodeInputMenu>();

		// 初期化.
		this.menuRoot.SetActive(false);
		// 開始状態へ移行.
		this.menuState = MenuBase.STATE.START;
	}

	private void Push_Invite_Copy()
	{
		string strInviteCode = DataManager.GetVPlayer().InviteCode.ToString();
	}
	private void Push_Invite_Mail()
	{
        string url = string.Empty;
        string subject = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MAIL_SUBJECT);
        // The body message receives the player's invite code through string.Format.
        string body = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_MAIL_BODY), DataManager.GetVPlayer().InviteCode);
        string mailtolink = string.Empty;
        // The empty address leaves the recipient blank, and the subject and body are joined into
        // the mailto link URL-encoded.
        mailtolink = "mailto:" + url + "?subject=" + escapeURLString(subject) + "&body=" + escapeURLString(body);
        // Application.OpenURL hands the mailto link to the platform, which opens a mail draft with
        // the encoded subject and body.
        Application.OpenURL(mailtolink);
	}

    /// <summary>
    /// URLエンコード（バージョン1）.
    /// </summary>
    /// <param name="ustr">エンコードしたい文字列.</param>
    /// <returns>エンコード後の文字列.</returns>
    private string escapeURLString(string ustr)
    {
        return WWW.EscapeURL(ustr, System.Text.Encoding.UTF8).Replace("+", "%20");
    }
    private void Push_Invite_Input()
    {
        // Opens the entry sub-menu only in NORMAL with the screen idle in CREATED. Switching to
        // INPUT hides this root and makes UpdateDialog start polling objInput.
        if (menuState == MenuBase.STATE.NORMAL)
        {
            if (eStateCreation == E_STATE_CREATION.E_STATE_CREATED)
            {
                eStateCreation = E_STATE_CREATION.E_STATE_INPUT;
                menuRoot.SetActive(false);
                objInput.OnCreate(string.Empty, UILayer.LAYER_FRONT);
            }
        }
    }

	// 他のメニューに戻る.
	private void PushBackOtherMenu()
	{
		if (menuState == MenuBase.STATE.NORMAL)
		{
			OnClose( MenuBase.ANIME.INVALID,
				"CloseAnimeEnd" );
		}
	}

    public override void DeactiveMenu()
    {
        // After the base teardown, both the window and the entry component are destroyed and the
        // state returns to BEFORE. The next OnCreate therefore sends a fresh request and builds
        // everything again.
        base.DeactiveMenu();

        Destroy(this.menuRoot);
        this.menuRoot = null;

        Destroy(this.objInput);
        this.objInput = null;

        this.eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;
    }

	/// <summary>
	/// アニメーション終了時の処理.
	/// </summary>
	protected override void CloseAnimeEnd()
	{
		// Restores event notification and sets CLOSE, which OnUpdate then reports to its caller.
		UIManager.SetEventNotification(true);
		menuState = MenuBase.STATE.CLOSE;
	}


    // 招待コード入力Dlg更新.
    private void UpdateDialog()
    {
        // Only INPUT does work here. It forwards OnUpdate to objInput until that returns CLOSE. It
        // then tears the sub-menu down, goes back to CREATED and shows this menu's root again, so
        // another entry can be opened.
        switch (eStateCreation)
        {
            case E_STATE_CREATION.E_STATE_INPUT:
                // 招待コード入力画面更新.
                MenuBase.RETCODE retcode = objInput.OnUpdate();
                // 閉じるが返せばOK.
                if (retcode == RETCODE.CLOSE)
                {
                    objInput.DeactiveMenu();
                    eStateCreation = E_STATE_CREATION.E_STATE_CREATED;
                    menuRoot.SetActive(true);
                }
                break;
        }
    }


	// ウインドウのメイン.
	public MenuBase.RETCODE OnUpdate()
	{
		MenuBase.RETCODE retVal = MenuBase.RETCODE.START;
		switch (menuState)
		{
            // This class sets START only in OnCreateAfterConnection, which a failed request never
            // reaches, so a failure is detected in this case as well.
            case MenuBase.STATE.INVALID:
                // 無効状態は失敗出来た場合に閉じる.
                if (this.eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
                {
                    retVal = RETCODE.CLOSE;
                }
                break;
		case MenuBase.STATE.START:
                // 招待メニューを開く.
                if (this.eStateCreation == E_STATE_CREATION.E_STATE_CREATED)
                {
				    // OnOpen runs while the state is START, and the loading display turned on by
				    // OnCreate is cleared here.
				    OnOpen( MenuBase.ANIME.START );

                    // 読み込み状態を切る.
                    UIManager.Instance.SetDispNowLoading(false);
                    UIManager.SetEventNotification(true);
                }
                else if (this.eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
                {
                    // 閉じる.
                    OnClose( MenuBase.ANIME.INVALID,
                            "CloseAnimeEnd" );
                    // With FAIL in START, the close is started and CLOSE is returned at once.
                    retVal = RETCODE.CLOSE;
                }
			break;
		case MenuBase.STATE.NORMAL:
			// The entry sub-menu is driven only while this menu is in NORMAL.
			UpdateDialog();
			break;
		case MenuBase.STATE.CLOSE:
			retVal = RETCODE.CLOSE;
			break;
		default:
			break;
		}

		return retVal;
	}

}
