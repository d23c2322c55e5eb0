/*
 * Builds a modal yes/no dialog on top of a full-screen dark mask, using the UIManager widget
 * helpers. A caller opens it through one of the OnCreate overloads (message only, or title plus
 * message). Each overload stores the callback, creates the mask, sizes and places the window from
 * the message's line count, then adds text and two buttons under animeRoot. A button press invokes
 * the callback, destroys the mask and starts the close animation; once the menu state is CLOSE,
 * OnUpdate runs DeactiveMenu, which destroys the roots and clears the callback so another dialog
 * can open.
 */
using UnityEngine;
using System;

//YesNoダイアログ class
public class YesNoDialog : MenuBase {

	/// <summary>
	/// Receives true from the Yes button and false from the No button.
	/// </summary>
	public delegate void YesNoDialogCallbackFunc(bool isYes);
	
	/// <summary>
	/// Messages up to this many lines use the base window height; each extra line grows it.
	/// </summary>
	protected const int defaultFontLine = 3;
	protected int newLineNum = 0;
	/// <summary>
	/// Also serves as the open flag: IsActiveYesNoDialg tests it for null and DeactiveMenu clears
	/// it, so a null callback leaves the dialog counted as closed.
	/// </summary>
	protected YesNoDialogCallbackFunc callbackFunc = null;
	/// <summary>
	/// Full-screen mask, destroyed on a button press, on CloseYesNoDialog and again in
	/// DeactiveMenu.
	/// </summary>
	protected GameObject	bgMsk		= null;

	// 表示座標
	protected int defaultPutPosY = 1;
	/// <summary>
	/// Extra vertical spacing added per overflow line in the height calculation.
	/// </summary>
	protected int fontOffsetY = 4;

	//AtlasManagerに追加されたボタンは常時使用するため、一括ロードしているAtlasから呼び出すバージョン
	public bool isUseMinResouce = true;

	/// <summary>
	/// UseAtlas
	///	使用するUIのAtlasを取得する。
	/// </summary>
	/// <value>Common Atlas</value>
	private UIAtlas useAtlas
	{
		get
		{
			UIAtlas atlas =  isUseMinResouce ?
										AtlasManager.Instance.GetCommonMinAtlas() :
										UIManager.Instance.UICommonAtlas;
			return atlas;
		}
	}

	/// <summary>
	/// UseFont
	///	使用するUIのフォントを取得する。
	/// </summary>
	/// <value>Common Font</value>
	private UIFont useFont
	{
		get
		{
			UIFont font =  isUseMinResouce ?
									AtlasManager.Instance.GetFontMin() :
									UIManager.Instance.UIMainFont;
			return font;
		}
	}

	/// <summary>
	/// Every label is coloured black and parented under animeRoot so it moves with the open and
	/// close animation, so animeRoot must already exist when this runs.
	/// </summary>
	protected void CreateYesNoDlgLabel(UILayer lyr, string label, int fontSize, int x, int y)
	{
		// フォント生成

		var uim = UIManager.Instance;

		UILabel[] uiLabelArray = uim.CreateMultiColumnString(lyr, label, fontSize, (int)x, (int)y, 28, useFont);
		for (int i = 0; i < uiLabelArray.Length; i++)
		{
			uiLabelArray[i].color = Color.black;

			UIManager.RelateParentChild(animeRoot, uiLabelArray[i].gameObject, false);
		}
	}

	/// <summary>
	/// For a five-line message with no title, defaultH is 232 and menuHeight is 232 + 2 * (28 + 4)
	/// = 296. putPosY is then 364 - (296 - 232) / 2 = 332, which moves the window up by half its
	/// growth and keeps it centred.
	/// </summary>
	protected void DecidePutInfoYesNo(string title, UILayer lyr, bool isExistTitle)
	{
		var uim = UIManager.Instance;

		// 行数確認
		//実際にどういうイメージで表示されるかミグらないと改行含め分からん
		newLineNum = title.Split('\n').Length;

		int oneLine = 28;
		putPosX = 15;
		menuWidth = 508;
		int defaultH = isExistTitle ? 268 : 232;

		// 行数計算
		menuHeight = (newLineNum <= defaultFontLine) ? defaultH : defaultH + (newLineNum - defaultFontLine) * (oneLine + fontOffsetY);
		defaultPutPosY = isExistTitle ? 348 : 364;
		putPosY = (newLineNum <= defaultFontLine) ? defaultPutPosY : defaultPutPosY - (menuHeight - defaultH) / 2;

		// ルート生成
		UILayoutBase rootInfo = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, (int)(uim.ImageWidth / 2), (int)(uim.ImageHeight / 2), 4, 4);
		rootInfo.uiPivot = UIWidget.Pivot.Center;
		// menuRoot sits at the screen centre and animeRoot is its child, so everything parented to
		// animeRoot animates together.
		menuRoot = uim.CreateUIWidget(rootInfo, null);
		menuRoot.name = "YesNoDialogRoot";

		// アニメーションルート生成
		UILayoutBase aniInfo = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4);
		aniInfo.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uim.CreateUIWidget(aniInfo, menuRoot);
		animeRoot.name = "MenuWindowRoot";

		// 座標初期化
		SetDefaultTransform();

		// ウィンドウ全体生成
		CreateYesNoWindow(lyr);
	}

	private void PushYesButton()
	{
		PushYesNoButton(true);
	}

	private void PushNoButton()
	{
		PushYesNoButton(false);
	}

	/// <summary>
	/// The callback runs before the mask is destroyed and closing starts. callbackFunc stays set,
	/// so the dialog still counts as active until DeactiveMenu clears it.
	/// </summary>
	private void PushYesNoButton(bool isYes)
	{
		if (callbackFunc != null)
		{
			callbackFunc(isYes);
		}

		GameObject.Destroy(bgMsk);
		OnClose(animeType, "CloseAnimeEnd");
	}
	
	/// <summary>
	/// Closes without calling the callback and without destroying the mask; DeactiveMenu removes
	/// the mask later.
	/// </summary>
	private void PushOKButton()
	{
		OnClose(animeType, "CloseAnimeEnd");
	}

	protected virtual void CreateYesNoButton(UILayer lyr, int btnPosY, bool isDisableYes, E_SE se)
	{
		var uim = UIManager.Instance;

		int x = 98;		// Yes
		int y = btnPosY;
		int w = 156;
		int h = 64;

		// A disabled Yes button uses another sprite and an empty handler name, so pressing it
		// calls nothing.
		UILayoutButton uiButtonInfoP = (isDisableYes) ?
			new UILayoutButton(lyr, "com_btn_ys_01", this.gameObject, "", 
							   x + w / 2, y + h / 2, w, h, se, "") :
			new UILayoutButton(lyr, "com_btn_ys_00", this.gameObject, "PushYesButton", 
							   x + w / 2, y + h / 2, w, h, se, "");

		uiButtonInfoP.uiAtlas = useAtlas;

		GameObject objP = uim.CreateButton(uiButtonInfoP,  null, UISprite.Type.Sliced);
		// Greys the button, its disabled colour and all child sprites, and turns off input.
		if (isDisableYes){
			UIButton butt = objP.GetComponent<UIButton>();
			butt.defaultColor = Color.gray;
			butt.disabledColor = Color.gray;
			butt.isEnabled = false;
			
			foreach(UISprite spr in butt.gameObject.GetComponentsInChildren<UISprite>()){
				spr.color = Color.gray;
			}

		}
		UIButtonOffset butOffP = objP.GetComponent<UIButtonOffset>();
		GameObject.Destroy(butOffP);
		objP.name = "YesButton";
		UIManager.RelateParentChild(animeRoot, objP, false);

		// The label is created as a child of the button at offset 0,0, so it sits at the button's
		// origin.
		UILayoutLabel labelInfoP = new UILayoutLabel(lyr, GameString.GetAppString(GameString.AppString.BTN_YES),
		                                            28, 
		                                            (int)0, 
		                                            (int)0,
		                                            UILabelEffect.OUTLINE, 
		                                            Color.black);
		labelInfoP.uiFont = useFont;

		GameObject labelP = UIManager.Instance.CreateLabel(labelInfoP, objP);
		UILabel labelP_w = labelP.GetComponent<UILabel>();
		labelP_w.color = Color.white;
		
		x = 286;			// No
		y = btnPosY;
		w = 156;
		h = 64;

		// The No button is always enabled and always uses E_SE.CMN_NO, whatever se was passed.
		UILayoutButton uiButtonInfoN = new UILayoutButton(lyr, 
		                                                 "com_btn_ys_00",
		                                                 this.gameObject, 
		                                                 "PushNoButton", 
		                                                 x + w / 2, 
		                                                 y + h / 2, 
		                                                 w, 
		                                                 h, 
		                                                 E_SE.CMN_NO, 
		                                                 "");
		uiButtonInfoN.uiAtlas = useAtlas;

		GameObject objN = uim.CreateButton(uiButtonInfoN, null, UISprite.Type.Sliced);
		UIButtonOffset butOffN = objN.GetComponent<UIButtonOffset>();
		GameObject.Destroy(butOffN);
		objN.name = "NoButton";
		UIManager.RelateParentChild(animeRoot, objN, false);

		UILayoutLabel labelInfoN = new UILayoutLabel(lyr, GameString.GetAppString(GameString.AppString.BTN_NO),
		                                            28, 
		                                            (int)0, 
		                                            (int)0,
		                                            UILabelEffect.OUTLINE, 
		                                            Color.black);
		labelInfoN.uiFont = useFont;

		GameObject labelN = UIManager.Instance.CreateLabel(labelInfoN, objN);
		UILabel labelN_w = labelN.GetComponent<UILabel>();
		labelN_w.color = Color.white;
	}
	
	private void CreateMask(UILayer lyr)
	{
		var uim = UIManager.Instance;

		// Twice the image size, centred on the screen, so the mask covers the screen beyond its
		// edges.
		int fullW = uim.ImageWidth * 2;
		int fullH = uim.ImageHeight * 2;

		int x = (int)(uim.ImageWidth / 2);
		int y = (int)(uim.ImageHeight / 2);

		UILayoutActiveSprite bgInfo = new UILayoutActiveSprite(lyr, "fadeMask", 
		                                                       x, y,
		                                                       fullW, fullH);
		bgInfo.uiAtlas = useAtlas;
		bgMsk = uim.CreateActiveSprite(bgInfo, null, UISprite.Type.Simple);
		var mskSpr = bgMsk.GetComponent<UISprite>();
		mskSpr.color = Color.black;
		mskSpr.alpha = UIManager.Instance.DisableMaskAlpha;
	}
	
	private void CreateYesNoWindow(UILayer lyr)
	{
		var uim = UIManager.Instance;

		// ウィンドウ部分生成
		UILayoutActiveSprite winInfo = new UILayoutActiveSprite(lyr, "com_win_hanyou", putPosX + menuWidth / 2, putPosY + menuHeight / 2, menuWidth, menuHeight);
		winInfo.uiAtlas = useAtlas;
		GameObject winObj = uim.CreateActiveSprite(winInfo, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, winObj, false);
	}

	private void CreateTitle(UILayer lyr, string title)
	{
		// 吹き出しウインドウ生成
		UILayoutSprite winInfo = new UILayoutSprite(lyr, "com_win_hanyou_midasi", putPosX + 21,  putPosY + 25, 466, 44, true);
		winInfo.uiPivot = UIWidget.Pivot.TopLeft;
		winInfo.uiAtlas = useAtlas;
		GameObject winObj = UIManager.Instance.CreateSprite(winInfo, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, winObj, false);
		
		// フォント生成
		int fontSize = 28;
		int x = 270;
		// With fontSize 28 the title's centre is putPosY + 47.
		int y = putPosY + 33 + fontSize / 2;

		var uilInfo = new UILayoutLabel(lyr, 
		                                title, 
		                                fontSize, 
		                                x, 
		                                y); 
		
		uilInfo.uiPivot = UIWidget.Pivot.Center;
		uilInfo.uiFont = useFont;
		// The label is created without a parent and is only then moved under animeRoot.
		GameObject uiLabel = UIManager.Instance.CreateLabel(uilInfo);
		
		UILabel label = uiLabel.GetComponent<UILabel>();
		label.color = new Color(0x93 / 255f, 0x31 / 255f, 0);
		UIManager.RelateParentChild(animeRoot, uiLabel, false);
	}

	/// <summary>
	/// 通常ではCreate出来ない
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="lyr">Lyr.</param>
    public override void OnCreate(string title, UILayer lyr = UILayer.MAX_LAYER_TYPE)
	{
		// This base overload only logs an error and builds nothing. Callers must use an overload
		// that takes a callback.
		Debug.LogError("YesNoDialog");
	}

	/// <summary>
	/// Returns false and builds nothing while another dialog is active; otherwise it returns true.
	/// </summary>
	public bool OnCreate(string title, YesNoDialogCallbackFunc func, bool isDisableYes = false ,UILayer lyr = UILayer.MAX_LAYER_TYPE, E_SE se = E_SE.JOB_END)
	{
		if (IsActiveYesNoDialg()){
			return false;
		}

		callbackFunc = func;

		CreateMask(lyr);

		DecidePutInfoYesNo(title, lyr, false);

		int x = 66;
		// The message starts 45 pixels below the window's top edge.
		int y = putPosY + 45;
		
		CreateYesNoDlgLabel(lyr, title, defaultFontSize, x, y);

		// Buttons sit 83 pixels above the window's bottom edge. For a message of up to three
		// lines, 364 + 232 - 83 = 513.
		int btnPosY = putPosY + menuHeight - 83;
		CreateYesNoButton(lyr, btnPosY, isDisableYes, se);

		return true;
	}


	/// <summary>
	/// The line count comes from label, not title. With a title the base height is 268 and putPosY
	/// is 348, and the message is drawn at size 24, 81 pixels below the top.
	/// </summary>
	public bool OnCreate(string title, string label, YesNoDialogCallbackFunc func, bool isDisableYes = false ,UILayer lyr = UILayer.MAX_LAYER_TYPE, E_SE se = E_SE.JOB_END)
	{
		if (IsActiveYesNoDialg()){
			return false;
		}
		
		callbackFunc = func;
		
		CreateMask(lyr);
		
		DecidePutInfoYesNo(label, lyr, true);

		int titleLbl_x = 66;
		int titleLbl_y = putPosY + 81;
		CreateTitle(lyr, title);

		int fontSize = 24;
		CreateYesNoDlgLabel(lyr, label, fontSize, titleLbl_x, titleLbl_y);
		
		int btnPosY = putPosY + menuHeight - 83;
		CreateYesNoButton(lyr, btnPosY, isDisableYes, se);
		
		return true;
	}

    public bool IsActiveYesNoDialg()
    {
        return (callbackFunc != null);
    }

    /// <summary>
    /// 外部から、YesNo ダイアログを閉じる必要が出た時に呼ぶ
    /// </summary>
    public void CloseYesNoDialog()
    {
        // Same teardown as a button press, but no callback is invoked.
        GameObject.Destroy(bgMsk);
        OnClose(animeType, "CloseAnimeEnd");
    }

	public override void DeactiveMenu()
	{
		base.DeactiveMenu();	
		
		GameObject.Destroy(menuRoot);
		GameObject.Destroy(bgMsk);
		// Clearing the callback is what lets the next OnCreate succeed.
		callbackFunc = null;
	}

	public RETCODE OnUpdate()
	{
		// Always returns START; the only effect is the teardown when the state is CLOSE.
		RETCODE ret = RETCODE.START;
		STATE state = menuState;
		
		switch (state)
		{
			case STATE.CLOSE:		// メニューを終了する
				DeactiveMenu();
				break;
		}

		return ret;
	}

	//**********************************************************
	// Use this for initialization
	void Awake ()
	{
		// Forces the shared min atlas and font whatever value was set on the field.
		isUseMinResouce = true;
	}
}
