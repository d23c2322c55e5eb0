/*
 * Shows a modal message dialog with a single confirm button over a black mask, and reports the
 * press to a callback supplied by the caller. Callers use one of the bool-returning OnCreate
 * overloads. These refuse while menuRoot exists, build the roots, mask and fixed-size window
 * through DecidePutInformation, and then add the optional title bar, the message and the button. A
 * press runs the callback, removes the mask and starts the close animation. When menuState is
 * CLOSE, OnUpdate calls DeactiveMenu, which destroys the tree and clears the state so the dialog
 * can open again.
 */
using UnityEngine;

public class OtherMenuConfirmDialog : OtherMenuUIBase
{
	/// <summary>
	/// START is an alias for OK (both 0), so the confirm button reports OK. BATSU is 1, NUM is 2
	/// and INVALID is 3.
	/// </summary>
	public enum E_BTN
	{
		START = OK,
		OK = 0,
		BATSU,
		NUM,
		INVALID,
	}
	public delegate void ConfirmDialogCallbackFunc( E_BTN btn );
	
	protected const int defaultFontLine = 3;
	protected int newLineNum;						// 改行数
	protected ConfirmDialogCallbackFunc callbackFunc;
	
	protected GameObject bgMsk;
	
	/// <summary>
	/// True only between a successful OnCreate and the first press or DeactiveMenu; ClickedBtn
	/// relies on it to ignore repeated presses.
	/// </summary>
	protected bool bCreated = false;
	
	protected int defaultPutPosY = 1;
	protected int fontOffsetY = 4;
	
	// 台詞表示部分生成
	protected void CreateConfirmDlgLabel( UILayer lyr, string label, int fontSize, int x, int y )
	{
		// 製画座標へ変換
		int drawPosX = this.putPosX + x;
		int drawPosY = this.putPosY + y;
		
		UIManager uiMng = UIManager.Instance;
		
		UILayoutLabel gameObj = new UILayoutLabel(lyr, label, fontSize, (int)drawPosX, (int)drawPosY );
		gameObj.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject addObj = UIManager.Instance.CreateLabel( gameObj, null );
		UIManager.RelateParentChild( animeRoot, addObj, false );
	}

	// 台詞表示の部分の情報設定
	protected void DecidePutInformation(string label, string title, UILayer lyr )
	{
		UIManager uiMng = UIManager.Instance;
		
		newLineNum = GetNewLineNum(label);		// 改行数
		
		this.putPosX = 16;
		this.putPosY = 347;
		this.menuWidth = 508;
		this.menuHeight = 186;
		
		UILayoutBase layout = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMng.ImageWidth/2, uiMng.ImageHeight/2, 4, 4, false );
		layout.uiPivot = UIWidget.Pivot.Center;
		this.menuRoot = uiMng.CreateUIWidget( layout, null );
		menuRoot.name = "OtherMenuConfirmDialogRoot";
		
		UILayoutBase layout2 = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false );
		layout2.uiPivot = UIWidget.Pivot.Center;
		this.animeRoot = uiMng.CreateUIWidget( layout2, this.menuRoot );
		animeRoot.name = "MenuWindowRoot";
		
		this.SetDefaultTransform();
		
		CreateMask( lyr );
		CreateConfirmWindow( lyr );
	}
	private void ClickedOtherMenuConfirmBtn()
	{
		this.ClickedBtn(E_BTN.START);
	}
	private void ClickedBtn(E_BTN btn)
	{
		// Presses after the dialog closed or before it was built do nothing.
		if( !bCreated )
			return;
	
		if (this.callbackFunc != null)
		{
			// The callback runs before the mask is destroyed and closing starts; bCreated is then
			// cleared, so a second press during the close animation is ignored.
			this.callbackFunc( btn );
		}
		
		// マスクの削除
		Destroy( this.bgMsk );
		
		this.OnClose( this.animeType, "CloseAnimeEnd" );
		
		bCreated = false;
	}
	
	// OKボタンの生成
	private void CreateButton(UILayer lyr)
	{
		// The button spans 192 to 348 horizontally and 457 to 520 vertically, inside the window's
		// 347 to 533 range.
		int btn_width = 156;
		int btn_height = 63;
		int btn_posX = 192;
		int btn_posY = 457;
		
		Debug.Log( "menuHeight = " + this.menuHeight );
		
		GameObject btnObject = null;
		UILayoutButton buttonObj = new UILayoutButton( lyr, "com_btn_ys_00",
			this.gameObject, "ClickedOtherMenuConfirmBtn", btn_posX, btn_posY,
			btn_width, btn_height, E_SE.CMN_CHOICE, string.Empty );
		buttonObj.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		buttonObj.uiPivot = UIWidget.Pivot.TopLeft;
		
		btnObject = UIManager.Instance.CreateButton( buttonObj, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, btnObject, false );
		
		// ボタン中の文字
		UILayoutLabel layout = new UILayoutLabel( lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM),
			28, (int)(btn_posX + (btn_width/2)), (int)(btn_posY + (btn_height/2)),
			UILabelEffect.OUTLINE, Color.black );
		GameObject obj = UIManager.Instance.CreateLabel( layout, null );
		UILabel label = obj.GetComponent<UILabel>();
		label.color = Color.white;
		// The label is centred at (192+78, 457+31) = (270, 488) and parented to the button, so it
		// moves with it.
		UIManager.RelateParentChild( btnObject, obj, false );
	}
	
	// マスク作成
	private void CreateMask(UILayer lyr)
	{
		UIManager uiMng = UIManager.Instance;
		// The mask is twice the image size, placed at the image centre.
		int w = uiMng.ImageWidth * 2;
		int h = uiMng.ImageHeight * 2;
		
		int x = uiMng.ImageWidth / 2;
		int y = uiMng.ImageHeight / 2;
		
		UILayoutActiveSprite layout = new UILayoutActiveSprite( lyr, "fadeMask", x, y, w, h );
		layout.uiAtlas = uiMng.UICommonAtlas;
		this.bgMsk = uiMng.CreateActiveSprite( layout, null, UISprite.Type.Simple );
		UISprite bgSpr = this.bgMsk.GetComponent<UISprite>();
		bgSpr.color = Color.black;
		bgSpr.alpha = UIManager.Instance.DisableMaskAlpha;
		UIManager.RelateParentChild(this.menuRoot, this.bgMsk, false);
	}
	
	// ウィンドウ作成
	private void CreateConfirmWindow(UILayer lyr)
	{
		// 背景生成
		UIManager uiMng = UIManager.Instance;
		UILayoutActiveSprite layout = new UILayoutActiveSprite( lyr, "com_win_hanyou", this.putPosX, this.putPosY, this.menuWidth, this.menuHeight  );
		layout.uiAtlas = uiMng.UICommonAtlas;
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject obj = uiMng.CreateActiveSprite( layout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, obj, false );
	}
	
	// タイトルバー作成
	private void CreateTitle(UILayer lyr, string title)
	{
		// タイトルマスク
		UILayoutSprite titleLayout = new UILayoutSprite( lyr, "com_win_hanyou_midasi", this.putPosX + 20, this.putPosY + 25, 468, 44, true );
		titleLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject titleObj = UIManager.Instance.CreateSprite( titleLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, titleObj, false );
		
		// タイトル文字
		int fontsize = 24;
		int titleX2 = 270;
		int titleY2 = (int)putPosY + 35 + fontsize/2; 
		Color outlineColor = new Color( 63f/255, 53f/255, 48f/255 );
		UILayoutLabel gameObjLabel = new UILayoutLabel( lyr, title, fontsize, titleX2, titleY2, UILabelEffect.OUTLINE, outlineColor );
		gameObjLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject obj = UIManager.Instance.CreateLabel( gameObjLabel, null );
	
		UILabel label = obj.GetComponent<UILabel>();
		label.color = UIManager.Instance.defaultMidashiColor;
		UIManager.RelateParentChild( animeRoot, obj, false );
	}

	public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_FOREFRONT )
	{
		// This overload only logs an error; the bool-returning overloads are the working entry
		// points.
		Debug.LogError( "OhterMenuConfirmDialog" );
	}
	public bool OnCreate( string label, ConfirmDialogCallbackFunc func, UILayer lyr = UILayer.LAYER_FOREFRONT )
	{
		// Returns false without touching anything while a previous dialog still has its root.
		if( this.menuRoot != null )
			return false;
			
		this.callbackFunc = func;
		
		int x;
		int y;
		
		this.DecidePutInformation(label, string.Empty, lyr );
		
		// ダイアログ文説生成
		x = 54;
		y = 38;
		this.CreateConfirmDlgLabel(lyr, label, 20, x, y);
		
		// OKボタン生成
		CreateButton( lyr );
			
		bCreated = true;
		
		return true;
	}
	
	/// <summary>
	/// Same as the two-argument form, plus a title bar above the message.
	/// </summary>
	public bool OnCreate( string title, string label, ConfirmDialogCallbackFunc func, UILayer lyr = UILayer.LAYER_FRONT )
	{
		if( this.menuRoot != null )
			return false;
			
		this.callbackFunc = func;
		
		int x;
		int y;
		
		this.DecidePutInformation(label, title, lyr );
		
		// ダイアログ文説生成
		x = 54;
		y = 38;
		
		// タイトル文説生成
		CreateTitle(lyr, title);
		int fontsize = 20;
		this.CreateConfirmDlgLabel(lyr, label, fontsize, x, y);
		
		// OKボタン生成
		CreateButton( lyr );
			
		bCreated = true;
		
		return true;
	}
	
	// Rootの削除
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();
		Destroy( this.menuRoot );
		this.menuRoot = null;
		callbackFunc = null;
		
		bCreated = false;
	}

	
	/// <summary>
	/// Always returns START. On CLOSE it tears the dialog down through DeactiveMenu.
	/// </summary>
	public RETCODE OnUpdate()
	{
		RETCODE ret = RETCODE.START;
		switch( this.menuState )
		{
		case STATE.CLOSE:
			this.DeactiveMenu();
			break;
		}
		return ret;
	}
};
