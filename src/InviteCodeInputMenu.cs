/*
 * Builds an invite-code entry window and sends the typed code to the server. OnCreate lays out the
 * widgets under menuRoot and animeRoot, hides the root and sets the state to START, and OnUpdate
 * then calls OnOpen while the state is START and returns CLOSE once menuState is CLOSE. PushCode
 * checks the typed text locally and passes it to NetUtil.Invite with the two callbacks. The
 * callbacks clear the loading display and show the result dialog. The window closes through the
 * back button or through the success dialog's button, and both call OnClose with CloseAnimeEnd.
 */
using UnityEngine;

public class InviteCodeInputMenu : OtherMenuUIBase
{
	/*====================================================================
	/*
	/* 変数 :
    /*
	====================================================================*/
	GameObject objBase = null;
	/// <summary>
	/// Holds the input form built in OnCreate. PushCode reads the typed text from the UIInput and
	/// UILabel beneath it, so OnCreate must run before the confirm button can be pressed.
	/// </summary>
	GameObject m_objInputForm = null;

	/// <summary>
	/// Passed as the input form's initial text when OnCreate builds the form.
	/// </summary>
	string strInviteID;
	// 入力可能な文字数はコーディング上で管理.
	private const int input_length = 10;

	/*====================================================================
	/*
	/* 関数 :
    /*
	====================================================================*/

	/// <summary>
	/// ウインドウ作成.
	/// </summary>
    public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_REAR)
	{
        // Runs before any use of menuRoot and animeRoot below.
        this.DecidePutInfo(title, lyr);

		// 親となるオブジェクトを作成する.
		menuRoot.name = "InviteCodeInputMenuRoot";
        // 背景.
		UILayoutSprite uiLayoutSprite1 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false);
		uiLayoutSprite1.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject bg1 = UIManager.Instance.CreateSprite(uiLayoutSprite1,null, UISprite.Type.Simple);
		// menuRoot is placed under the background's parent at the origin with unit scale, and then
		// the background becomes its child. Activating or deactivating menuRoot therefore shows or
		// hides the background with it.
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
				SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_INVITE_INPUT),
                24, titleStrPosX, titleStrPosY, UILabelEffect.OUTLINE, Color.white);
		GameObject goTitleStr = UIManager.Instance.CreateLabel(uiTitleLabel);
		UIManager.RelateParentChild(this.menuRoot, goTitleStr, false);

		int sizeX = 540;
		int sizeY = 232;
		// Layout positions here are widget centres: the left or top edge plus half the size. For
		// example, 0 + 540/2 = 270 and 237 + 232/2 = 353.
		UILayoutSprite uiLayoutSprite2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_win_code", 
		                                                    0 + sizeX/2, 237 + sizeY/2,
		                                                    sizeX, sizeY, 
		                                                    false);
		// objBase first holds this code window, so the explanation label below is parented to it.
		// It is reassigned to the caution frame further down.
		objBase = UIManager.Instance.CreateSprite(uiLayoutSprite2,null, UISprite.Type.Sliced);
        // Relation.
        UIManager.RelateParentChild(animeRoot, objBase, false);

        // 入力説明文.
        int itemPosX = 270;
        int itemPosY = 265;

        string strItemMsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_MSG1);
        
        UILayoutLabel uiItemLabel = new UILayoutLabel(UILayer.LAYER_FRONT, strItemMsg, 24, itemPosX, itemPosY);
        uiItemLabel.uiPivot = UIWidget.Pivot.Center;
        GameObject goItemLabel = UIManager.Instance.CreateLabel(uiItemLabel);
        UILabel lblItem = goItemLabel.GetComponent<UILabel> ();
        lblItem.color = UIManager.Instance.defaultBlack;
        UIManager.RelateParentChild(objBase, goItemLabel, false);
        
        int itemParamPosX = 26;
        int itemParamPosY = 295;
        int itemParamSizeW = 488;
        int itemParamSizeH = 54;
        UILayoutInputForm uiInputForm = new UILayoutInputForm(
                                    UILayer.LAYER_FRONT,
                                    this.strInviteID,
                                    24,
                                    "com_win_hanyou_midasi",
                                    itemParamPosX + itemParamSizeW/2, itemParamPosY + itemParamSizeH/2,
                                    itemParamSizeW, itemParamSizeH,
                                    true);
        // The form limits entry to input_length characters and uses an ASCII keyboard with
        // alphanumeric validation. PushCode still rechecks the length and the character set
        // itself.
        m_objInputForm = UIManager.Instance.CreateInputForm(uiInputForm, null, input_length, UIInput.KeyboardType.ASCIICapable, UIInput.Validation.Alphanumeric, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, m_objInputForm, false);
        
		//--
		int positionX = 192;
		int positionY = 374;
		int size_x = 156;
		int size_y = 64;

		GameObject objButton = null;
		// The centre is 192 + 156/2 = 270 and 374 + 64/2 = 406. The handler is named only by the
		// string "PushCode" on this.gameObject, so renaming the method means changing this string
		// too.
		UILayoutButton uiLayoutButton2 = new UILayoutButton(UILayer.LAYER_MIDDLE,
		                                                            "com_btn_ys_00",
		                                                            this.gameObject,
		                                                            "PushCode", positionX + size_x/2, positionY + size_y/2,
		                                                            size_x, size_y,
		                                                            E_SE.CMN_CHOICE, string.Empty);
		uiLayoutButton2.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objButton = UIManager.Instance.CreateButton(uiLayoutButton2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objButton, false);
        // ラベル作成.
        int strXPos = 0;
        int strYPos = 0;
        string strName = SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM);
        int strHeight = 28;
        UILayoutLabel uiLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, strName, strHeight, strXPos, strYPos, UILabelEffect.OUTLINE, Color.black);
        uiLabel.uiPivot = UIWidget.Pivot.Center;
        GameObject name = UIManager.Instance.CreateLabel(uiLabel, objButton);
        UILabel strlabel = name.GetComponent<UILabel>();
        strlabel.color = UIManager.Instance.defaultWhite;

		//注意事項----------------------------
		int positionX3 = 16;
		int positionY3 = 493;
		int size_x3 = 508;
		int size_y3 = 216;
		UILayoutSprite uiLayoutSprite4 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou",
		                                                    positionX3 + size_x3/2, positionY3 + size_y3/2,
		                                                    size_x3, size_y3,
		                                                    true);
		// objBase now points at the caution frame, and the caution text below is parented to it.
		objBase = UIManager.Instance.CreateSprite(uiLayoutSprite4, null, UISprite.Type.Sliced);
		// Relation.
		UIManager.RelateParentChild(animeRoot, objBase, false);

		int positionX1 = 70;
        int positionY1 = 531;
        int size_x1 = 384;
        int size_y1 = 140;

        string strItem = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_MSG2);
        
        UILayoutLabel uiItemLabel3 = new UILayoutLabel(UILayer.LAYER_FRONT, strItem, 20, positionX1 + size_x1 / 2, positionY1 + size_y1/2, size_x1, size_y1);
        uiItemLabel3.uiPivot = UIWidget.Pivot.Center;
        GameObject goItemLabel3 = UIManager.Instance.CreateLabel(uiItemLabel3);
        UILabel lblItem3 = goItemLabel3.GetComponent<UILabel> ();
        lblItem3.color = UIManager.Instance.defaultBlack;
        UIManager.RelateParentChild(objBase, goItemLabel3, false);

		// 戻るボタン.
		CreateBackBtn("PushBackInviteMenu", menuRoot);

		// 不必要に見えるかもしれないが、１フレーム分のゲームメインの不具合発生の防止のため.
		this.menuRoot.SetActive(false);

		// START makes the next OnUpdate call OnOpen.
		this.menuState = MenuBase.STATE.START;
	}

	// 招待コード入力.
	private void PushCode()
	{
		// The text is taken from the first UILabel under the form's UIInput.
		UIInput uiInput = m_objInputForm.GetComponentInChildren<UIInput>();
        UILabel uiLabel1 = uiInput.GetComponentInChildren<UILabel>();
		string invite = uiLabel1.text;
		bool bInput = true;
		// 入力確認
		if (uiLabel1.text == string.Empty)
		{
            UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_ERROR_1));
			return;
		}
		// 規定外の文字数
		if (uiLabel1.text.Length != InviteCodeInputMenu.input_length)
		{
            // Reached for any non-empty text whose length is not 10, for example "AB12CD" with 6
            // characters.
            UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_ERROR_0), null);
			return;
		}

		// Every character must pass char.IsDigit or char.IsUpper. The first failure stops the loop
		// with bInput false, which skips the request and ends at the invalid-code dialog below.
		// For example, "AB12CD34EF" passes, while "ab12cd34ef" fails on its first character.
		foreach(var c in uiLabel1.text)
		{
			if(!char.IsDigit(c) && !char.IsUpper(c))
			{
				bInput = false;
				break;
			}
		}
		
		if(bInput == true)
		{
			// 自分のコードと同じ.
			var code = DataManager.GetVPlayer().InviteCode;
			// Entering the player's own code is rejected locally with the invalid-code message,
			// before any request is sent.
			if (code == invite)
			{
                UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_ERROR_0), null);
				return;
			}

            // The loading display and disabled event notification set here are undone by whichever
            // callback runs, or just below if Invite returns false.
            UIManager.Instance.SetDispNowLoading(true);
            UIManager.SetEventNotification(false);

			// The result of Invite is reused as bInput, so a false return shows the invalid-code
			// dialog. In that case the loading display set just above is turned off again.
			bInput = NetUtil.Invite(invite, this.CB_INVITE_CODE_INPUT_SUCCESS, this.CB_INVITE_CODE_INPUT_ERROR);	
			if(bInput == false)
			{
	            UIManager.Instance.SetDispNowLoading(false);
	            UIManager.SetEventNotification(true);
			}
		}
		// Reached both when a character failed the check and when Invite returned false.
		if(bInput == false)
		{
            UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_ERROR_0), null);
			return;
		}

    }

    /// <summary>
    /// Success callback given to NetUtil.Invite. It restores the loading display and event
    /// notification, lets NetUtil.CB_INVITE_SUCCESS handle the response, and then formats the OK
    /// message with data.m_invite_username. _param is converted with as, so it becomes null if it
    /// is not S_RECV_INVITE_DATA. Pressing the dialog's button runs ClickedInviteSuccessBtn.
    /// </summary>
    public bool CB_INVITE_CODE_INPUT_SUCCESS(Proto _proto, System.Object _param)
    {
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);
        NetUtil.CB_INVITE_SUCCESS(_proto, _param);
        // 成功！
        S_RECV_INVITE_DATA data = _param as S_RECV_INVITE_DATA;
        UIManager.Instance.CreateConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_OK), data.m_invite_username), ClickedInviteSuccessBtn);

        return (true);
    }

    /// <summary>
    /// Error callback. _param is cast directly to JSONPack. With a pack, PRORES_USER_NOT_FOUND
    /// shows the invalid-code message and PRORES_INVITE_OVER shows the limit message. Any other
    /// result leaves strmsg empty, and the dialog is created with that empty string. With a null
    /// pack, NetErrorDialog.NotifyDialog is called instead. The result of NetUtil.CB_PROTO_FAILED
    /// is returned in every case.
    /// </summary>
    public bool CB_INVITE_CODE_INPUT_ERROR(Proto _proto, System.Object _param)
    {
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);
        JSONPack jpack = (JSONPack)_param;
		if(jpack != null)
		{
			string strmsg = string.Empty;
			if(jpack.m_result == (int)ProtoResult.PRORES_USER_NOT_FOUND)
			{
                strmsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_INPUT_ERROR_0);
			}
			else if(jpack.m_result == (int)ProtoResult.PRORES_INVITE_OVER)
			{
                strmsg = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_INVITE_ERROR_MAX);
			}
			
			UIManager.Instance.CreateConfirmDialog(strmsg, null);
		}
		else
		{
	        NetErrorDialog.NotifyDialog(jpack);
		}
        // エラー！
        return (NetUtil.CB_PROTO_FAILED(_proto, _param));
    }

    /// <summary>
    /// Passes ANIME.INVALID and CloseAnimeEnd to OnClose whichever button btn is.
    /// </summary>
    private void ClickedInviteSuccessBtn(ConfirmDialog.E_BTN btn)
    {
        OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
    }

    // 他のメニューに戻る.
    private void PushBackInviteMenu()
    {
        // The back button acts only in NORMAL, so presses in any other state are ignored.
        if (menuState == MenuBase.STATE.NORMAL)
        {
            OnClose(MenuBase.ANIME.INVALID,
                "CloseAnimeEnd");
        }
    }

    // 破棄.
    public override void DeactiveMenu()
    {
        base.DeactiveMenu();

        // menuRoot is destroyed and cleared after the base teardown, so OnCreate must run again
        // before the window can be shown. OtherMenuInvite calls this when OnUpdate returns CLOSE.
        Destroy(this.menuRoot);
        this.menuRoot = null;
    }

    // ウインドウのメイン.
    public MenuBase.RETCODE OnUpdate()
    {
        // Returns START for every state except CLOSE, which tells the caller to tear the menu
        // down. OtherMenuInvite.UpdateDialog polls this from its own OnUpdate while input is
        // active.
        MenuBase.RETCODE retVal = MenuBase.RETCODE.START;
        switch (menuState)
        {
        case MenuBase.STATE.START:
            OnOpen(MenuBase.ANIME.START);
            break;
        case MenuBase.STATE.NORMAL:
            break;
        case MenuBase.STATE.CLOSE:
            retVal = MenuBase.RETCODE.CLOSE;
            break;
        default:
            break;
        }

		return retVal;
	}
}
