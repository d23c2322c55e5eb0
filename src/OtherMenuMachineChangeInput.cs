/*
 * Builds a modal form with an ID field and a masked code field, sends both through NetUtil.Change
 * and reports the outcome in confirm dialogs. The OnCreate overload that takes a close callback
 * builds every widget under menuRoot and animeRoot, hides menuRoot and sets the state to START.
 * OnUpdate then calls OnOpen while the state is START. The button handlers act only when the state
 * is NORMAL. A successful send shows a dialog whose close runs PushBack, which closes the menu,
 * fires the stored callback and destroys the mask.
 */
using UnityEngine;
using System;

/// <summary>
/// 継続プレイメニュー
/// </summary>
public class OtherMenuMachineChangeInput : OtherMenuUIBase
{
	private GameObject objBase = null;
	/// <summary>
	/// Read by ProcessSMachineChange to get the ID text; set once in OnCreate.
	/// </summary>
	private GameObject m_objInputFormID = null;
	/// <summary>
	/// Read by ProcessSMachineChange to get the code text, which is masked as a password.
	/// </summary>
	private GameObject m_objInputFormCode = null;

	// 画面操作を禁止するためのちょいデカマスク
	protected GameObject bgMsk = null;
	public delegate void CallbackFuncClose();
	/// <summary>
	/// Called by PushBack right after the close starts, before the mask is destroyed; null means
	/// nothing extra runs.
	/// </summary>
	CallbackFuncClose callBackClose = null;

	/// <summary>
	/// Each channel is a hex byte divided by 255, so 0xAC gives about 0.675 for red.
	/// </summary>
	Color colorCodeTitle = new Color(0xAC / 255.0f, 0x28 / 255.0f, 0x00 / 255.0f, 1.0F); // 赤茶系
	Color colorCodeMidashi = new Color(1.0F, 0xC0 / 255.0f, 0, 1.0F);  // 黄色系
	Color colorCodeMidashiOutline = new Color(0x3F / 255.0f, 0x35 / 255.0f, 0x30 / 255.0f, 1);  // こげ茶色系

	// 方ごとの呼び出し＝使われない
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_REAR)
	{
		// This override builds nothing and only logs, so a menu made through it never gets widgets
		// or a close callback.
		Debug.Log("Don't use this Function. @ OtherMenuMachineChangeInput.");
	}
	// 本来の初期化ルート
	public void OnCreate(string title, UILayer lyr = UILayer.LAYER_REAR, CallbackFuncClose func = null)
	{
		// Any menu from an earlier call is destroyed first, so calling OnCreate again does not
		// leave a second set of widgets.
		if (menuRoot != null)
		{
			Destroy(menuRoot);
		}

		DecidePutInfo(title, lyr);
		// The name is set right after DecidePutInfo, so that call must leave menuRoot non-null.
		menuRoot.name = "SerialCodeInputMenuRoot";

		UIManager UICon = UIManager.Instance;
		this.callBackClose = func;

		// The mask goes on LAYER_MIDDLE and is a child of menuRoot, so it shows and hides with the
		// menu.
		CreateMask(UILayer.LAYER_MIDDLE);

		// 背景
		{
			int baseStPosX = 15;	// 542-527
			int baseStPosY = 148;	// 444-296
			int baseW = 507;
			int baseH = 648;
			// The layout takes a centre point, so the centre is start plus half the size: 15 +
			// 507/2 = 268 and 148 + 648/2 = 472, using integer division.
			UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_FRONT, "com_win_hanyou",
												baseStPosX + baseW / 2, baseStPosY+ baseH / 2,
												baseW, baseH,
												true);
			this.objBase = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(this.animeRoot, this.objBase, false);
		}

		// ヘッダ
		{
			int baseStPosX = 36;    // 53-17
			int baseStPosY = 173;    // 217-215
			int baseW = 466;
			int baseH = 44;
			UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_FRONT, "com_win_hanyou_midasi",
									baseStPosX + baseW / 2, baseStPosY + baseH / 2,
									baseW, baseH,
									true);
			// objBase is overwritten here, so the title and body labels below become children of
			// this header sprite, not of the background.
			this.objBase = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(this.animeRoot, this.objBase, false);
		}

		// タイトル文字
		{
			int stPosX = 73;	// 70-45
			int stPosY = 181;	// 190-189

			int width = 392;
			int height = 28;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_MACHINECHANGE);
			// Centre is 73 + 392/2 = 269 and 181 + 28/2 = 195, inside the header band that starts
			// at 173.
			UILayoutLabel layout = new UILayoutLabel(UILayer.LAYER_FRONT, str, 28, stPosX + width / 2, stPosY + height / 2, width, height);

			layout.uiPivot = UIWidget.Pivot.Center;
			GameObject obj = UIManager.Instance.CreateLabel(layout, null);

			UILabel label = obj.GetComponent<UILabel>();
			label.color = this.colorCodeTitle;

			UIManager.RelateParentChild(objBase, obj, false);

		}


		// 本文１
		{
			int stPosX = 70;
			int stPosY = 229;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_MES_0);
			// With a TopLeft pivot and no size, (70, 229) is the label's top-left corner, and the
			// text is not clamped to a box.
			UILayoutLabel layout = new UILayoutLabel(UILayer.LAYER_FRONT, str, 20, stPosX, stPosY);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject obj = UIManager.Instance.CreateLabel(layout, null);

			UILabel label = obj.GetComponent<UILabel>();

			label.color = UIManager.Instance.defaultBlack;// 黒文字

			UIManager.RelateParentChild(objBase, obj, false);
		}
		// 本文２
		{
			int stPosX = 70;
			int stPosY = 629;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_CAUTION);
			UILayoutLabel layout = new UILayoutLabel(UILayer.LAYER_FRONT, str, 20, stPosX, stPosY);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject obj = UIManager.Instance.CreateLabel(layout, null);

			UILabel label = obj.GetComponent<UILabel>();

			label.color = UIManager.Instance.defaultBlack;// 黒文字

			UIManager.RelateParentChild(objBase, obj, false);
		}

		// 注意書き
		{
			int stPosX = 70;
			int stPosY = 599;
			int width = 400;
			int height = 20;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_CAUTION_INDEX);
			// The red caution heading sits at 599, so it lands above the caution body that starts
			// at 629.
			UILayoutLabel layout = new UILayoutLabel(UILayer.LAYER_FRONT, str, 20, stPosX + width / 2, stPosY + height / 2, width, height);
			layout.uiPivot = UIWidget.Pivot.Center;
			GameObject obj = UIManager.Instance.CreateLabel(layout, null);

			UILabel label = obj.GetComponent<UILabel>();

			label.color = Color.red;// 赤文字

			UIManager.RelateParentChild(objBase, obj, false);
		}

		// サポート用ID
		{
			int stPosX = 73;	// 83-28
			int stPosY = 420;	// 395 + 16
			int width = 392;
			int height = 24;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_USERID);
			// The outlined yellow heading for the ID field is centred at y = 420 + 12 = 432, just
			// above the input at 450.
			UILayoutLabel layout = new UILayoutLabel(UILayer.LAYER_FRONT, str, 24, stPosX + width / 2, stPosY + height / 2, width, height, UILabelEffect.OUTLINE, this.colorCodeMidashiOutline);

			layout.uiPivot = UIWidget.Pivot.Center;
			GameObject obj = UIManager.Instance.CreateLabel(layout, null);

			UILabel label = obj.GetComponent<UILabel>();
			label.color = this.colorCodeMidashi;

			UIManager.RelateParentChild(objBase, obj, false);

		}
		// 登録コード
		{
			int stPosX = 73;	// 83-28
			int stPosY = 510;	// 463+16
			int width = 392;
			int height = 24;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.SONOTA_SUPPORT_REGISTRATION_PASSWORD);
			UILayoutLabel layout = new UILayoutLabel(UILayer.LAYER_FRONT, str, 24, stPosX + width / 2, stPosY + height / 2, width, height, UILabelEffect.OUTLINE, this.colorCodeMidashiOutline);

			layout.uiPivot = UIWidget.Pivot.Center;
			GameObject obj = UIManager.Instance.CreateLabel(layout, null);

			UILabel label = obj.GetComponent<UILabel>();
			label.color = this.colorCodeMidashi;

			UIManager.RelateParentChild(objBase, obj, false);

		}

		// 入力欄
		{
			// サポート用ID
			{
				int stPosX = 66;
				int stPosY = 450;

				int width = 408;
				int height = 44;
				
				int maxLen = 50;

				// The ID field allows up to 50 characters, uses an email keyboard and has no
				// validation. Its label width is cut to 250 and ClampContent is set, so long text
				// is clipped inside the 408-wide box.
				UILayoutInputForm layout = new UILayoutInputForm(UILayer.LAYER_FRONT, string.Empty, 24, "com_win_textarea_1", stPosX + width / 2, stPosY + height / 2, width, height, true);
				m_objInputFormID = UIManager.Instance.CreateInputForm(layout, null, maxLen, UIInput.KeyboardType.EmailAddress, UIInput.Validation.None, UISprite.Type.Sliced);

				UILabel inputLabel = m_objInputFormID.GetComponentInChildren<UILabel>();
				inputLabel.overflowMethod = UILabel.Overflow.ClampContent;
				UIWidget inputWidget = inputLabel.gameObject.GetComponent<UIWidget>();
				inputWidget.width = 250;

				UIManager.RelateParentChild(animeRoot, m_objInputFormID, false);
			}
			// 登録コード
			{
				int stPosX = 66;
				int stPosY = 536;

				int width = 408;
				int height = 44;

				int maxLen = 20;

				UILayoutInputForm layout = new UILayoutInputForm(UILayer.LAYER_FRONT, string.Empty, 24, "com_win_textarea_1", stPosX + width / 2, stPosY + height / 2, width, height, true);
				// The code field allows up to 20 characters and only letters and digits. Password
				// input type masks what is typed.
				m_objInputFormCode = UIManager.Instance.CreateInputForm(layout, null, maxLen, UIInput.KeyboardType.ASCIICapable, UIInput.Validation.Alphanumeric, UISprite.Type.Sliced);

				UIInput input = m_objInputFormCode.GetComponentInChildren<UIInput>();
				input.inputType = UIInput.InputType.Password;

				UIManager.RelateParentChild(animeRoot, m_objInputFormCode, false);
			}
		}

		// 決定
		{
			int stPosX = 286;
			int stPosY = 703;
			int width = 156;
			int height = 64;

			GameObject objButton = null;
			// The handler is named by the string "PushCode" on this gameObject, so renaming
			// PushCode breaks the button without a compile error.
			UILayoutButton layout = new UILayoutButton(UILayer.LAYER_FRONT, "com_btn_ys_00", gameObject, "PushCode", stPosX + width / 2, stPosY + height / 2, width, height, E_SE.CMN_CHOICE, string.Empty);
			layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			objButton = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Sliced);

			UIManager.RelateParentChild(animeRoot, objButton, false);

			int labelStPosX = 0;
			int labelStPosY = 0;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.BTN_ABINITIO_NO);
			int fontSize = 28;	// 文字フォントサイズ
			UILayoutLabel labelLayout = new UILayoutLabel(UILayer.LAYER_FRONT, str, fontSize, labelStPosX, labelStPosY, UILabelEffect.OUTLINE, Color.black);
			labelLayout.uiPivot = UIWidget.Pivot.Center;
			GameObject objTxt = UIManager.Instance.CreateLabel(labelLayout, objButton);

			UILabel label = objTxt.GetComponent<UILabel>();
			label.color = UIManager.Instance.defaultWhite;// 白文字
		}

		// 戻る
		{
			int stPosX = 98;
			int stPosY = 703;
			int width = 156;
			int height = 64;
			
			GameObject objButton = null;
			// This button sits at x = 98, left of the confirm button at 286. Both are 156 wide and
			// share the row at y = 703.
			UILayoutButton layout = new UILayoutButton(UILayer.LAYER_FRONT, "com_btn_ys_00", gameObject, "PushBack", stPosX + width / 2,stPosY + height / 2,width,height, E_SE.CMN_CHOICE, string.Empty);
			layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			objButton = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Sliced);

			UIManager.RelateParentChild(animeRoot, objButton, false);

			int labelStPosX = 0;
			int labelStPosY = 0;

			string str = SysMsgManager.GetMsg(E_SYS_MSG.BTN_RETURN);
			int fontSize = 28;	// 文字フォントサイズ
			
			UILayoutLabel labelLayout = new UILayoutLabel(UILayer.LAYER_FRONT, str, fontSize, labelStPosX, labelStPosY, UILabelEffect.OUTLINE, Color.black);
			labelLayout.uiPivot = UIWidget.Pivot.Center;
			GameObject objTxt = UIManager.Instance.CreateLabel(labelLayout, objButton);

			UILabel label = objTxt.GetComponent<UILabel>();
			label.color = UIManager.Instance.defaultWhite;// 白文字

		}

		// 閉じる
		{
			int stPosX = 0;
			int stPosY = 123;
			int width = 72;
			int height = 72;

			GameObject objButton = null;

			// The corner close button uses the front-most layer and the same "PushBack" handler as
			// the back button.
			UILayoutButton layout = new UILayoutButton(UILayer.LAYER_FOREFRONT, "com_btn_batu", gameObject, "PushBack", stPosX + width / 2, stPosY + height / 2, width, height, E_SE.COMMON_END, string.Empty);
			layout.uiAtlas = UICon.UICommonAtlas;
			objButton = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Simple);

			UIButtonOffset offset = objButton.GetComponent<UIButtonOffset>();
			// The UIButtonOffset component from CreateButton is removed, so this button has no
			// press offset.
			Destroy(offset);

			UIManager.RelateParentChild(animeRoot, objButton, false);

		}

		// The menu stays hidden until OnUpdate sees START and calls OnOpen.
		menuRoot.SetActive(false);

		this.menuState = STATE.START;
	}

	private void CreateMask(UILayer lyr)
	{
		UIManager uiMan = UIManager.Instance;
		// The mask is twice the image size and centred on the image centre. With a 640-wide image
		// it is 1280 wide, centred at 320, and covers -320 to 960.
		int width = uiMan.ImageWidth * 2;
		int height = uiMan.ImageHeight * 2;
		int px = uiMan.ImageWidth / 2;
		int py = uiMan.ImageHeight / 2;

		UILayoutActiveSprite layout = new UILayoutActiveSprite(lyr, "fadeMask", px, py, width, height);
		layout.uiAtlas = uiMan.UICommonAtlas;
		bgMsk = uiMan.CreateActiveSprite(layout, null, UISprite.Type.Simple);

		UISprite sprite = bgMsk.GetComponent<UISprite>();
		sprite.color = Color.black;
		// Black at DisableMaskAlpha dims and covers the screen behind the form.
		sprite.alpha = UIManager.Instance.DisableMaskAlpha;

		UIManager.RelateParentChild(menuRoot, bgMsk, false);
	}

	void PushBack()
	{
		// Taps are ignored unless the state is NORMAL, so input during the open or close animation
		// does nothing.
		if (this.menuState == STATE.NORMAL)
		{
			// Order matters: the close starts, then the caller's callback runs, then the mask is
			// destroyed.
			this.OnClose(ANIME.INVALID, "CloseAnimeEnd");
			if (this.callBackClose != null)
			{
				this.callBackClose();
			}

			Destroy(bgMsk);
		}
	}

	void PushCode()
	{
		// Sending runs only in NORMAL, the same guard PushBack uses.
		if (this.menuState == STATE.NORMAL)
		{
			this.ProcessSMachineChange();
		}
	}

	/// <summary>
	/// Returns true only for 1 to 50 characters that are all digits. For example, "123" passes,
	/// while "12a" and "" fail. Char.IsDigit also accepts non-ASCII decimal digits.
	/// </summary>
	bool CheckCodeValid(string str)
	{
		bool ret = true;
		if (str == string.Empty)
		{
			ret = false;
		}
		else if (str.Length > 50)
		{
			ret = false;
		}
		else
		{
			bool isDigit = true;
			foreach (char c in str)
			{
				if (!Char.IsDigit(c))
				{
					isDigit = false;
					break;
				}
			}
			if (!isDigit)
			{
				ret = false;
			}
		}
		return ret;
	}

	void ProcessSMachineChange()
	{
		UIInput inputID = m_objInputFormID.GetComponentInChildren<UIInput>();
		string userID = inputID.value;

		// If either check fails, the same failure dialog opens with no callback and the method
		// returns before any fade or network call, so the form stays open.
		if (!StringUtil.CheckAdress(userID))
		{
			ConfirmDialog.ConfirmDialogCallbackFunc callBack = null;// 確認ダイアログを閉じたあとに呼び出される関数を指定する
			UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_FAULT), callBack);
			return;
		}

		UIInput inputPass = m_objInputFormCode.GetComponentInChildren<UIInput>();
		string pass = inputPass.value;

		if (!StringUtil.CheckPassword(pass))
		{
			ConfirmDialog.ConfirmDialogCallbackFunc callBack = null;// 確認ダイアログを閉じたあとに呼び出される関数を指定する
			UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_FAULT), callBack);
			return;
		}

		// The OS kind sent is fixed to OSK_ANDROID. The screen fades out next and stays so until
		// one of the two callbacks fades it back in.
		OSKind osKind = OSKind.OSK_ANDROID;

		// フェード
		UIManager.Instance.FadeOut(-1, 0.5f, true);

		// 送信
		NetUtil.Change(userID, pass, osKind,
				new TQProtocolManager.CallBackProtocol(CB_MACHINE_CHANGE_PROCESS_SUCCESS),
				new TQProtocolManager.CallBackProtocol(CB_MACHINE_CHANGE_PROCESS_ERROR));
	}

	/// <summary>
	/// Fades back in and shows the success dialog; closing that dialog runs CloseMenu and so
	/// PushBack. The result of NetUtil.CB_CHANGE_SUCCESS is returned to the protocol layer
	/// unchanged.
	/// </summary>
	public bool CB_MACHINE_CHANGE_PROCESS_SUCCESS(Proto _proto, object _param)
	{
		// フェード
		UIManager.Instance.FadeIn(-1);

		UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_SUCCESS), new ConfirmDialog.ConfirmDialogCallbackFunc(CloseMenu));

		return NetUtil.CB_CHANGE_SUCCESS(_proto, _param);
	}

	/// <summary>
	/// Fades back in and shows the failure text with no callback, so the form stays open for
	/// another try. It returns NetUtil.CB_PROTO_FAILED's result.
	/// </summary>
	public bool CB_MACHINE_CHANGE_PROCESS_ERROR(Proto _proto, object _param)
	{
		// フェード
		UIManager.Instance.FadeIn(-1);

		string text = SysMsgManager.GetMsg(E_SYS_MSG.TITLE_MACHINECHANGE_FAULT);
		UIManager.Instance.CreateConfirmDialog(text, (ConfirmDialog.ConfirmDialogCallbackFunc)null);

		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	/// <summary>
	/// The button that was pressed is ignored; any close of the success dialog leaves the menu
	/// through PushBack.
	/// </summary>
	void CloseMenu(ConfirmDialog.E_BTN btn)
	{
		this.PushBack();
	}

	public override void DeactiveMenu()
	{
		// Resetting to START means the next OnUpdate calls OnOpen again once the menu is rebuilt.
		this.menuState = STATE.START;

		// 消す時には画面から消してメモリにだけ残しておく
		Destroy(this.menuRoot);
		// With menuRoot null, the next OnCreate skips its Destroy and builds from scratch.
		this.menuRoot = null;
	}

	public RETCODE OnUpdate()
	{
		// Both START and NORMAL return RETCODE.START; only CLOSE reports RETCODE.CLOSE to the
		// caller.
		RETCODE retVal = RETCODE.START;

		switch (this.menuState)
		{
			case STATE.START:
				// OnOpen is called on every update for as long as the state stays START.
				this.OnOpen(ANIME.START);
				break;
			case STATE.NORMAL:
				break;
			case STATE.CLOSE:
				retVal = RETCODE.CLOSE;
				break;
		}

		return retVal;
	}
	//===========================
	// - END-
	//===========================
}
