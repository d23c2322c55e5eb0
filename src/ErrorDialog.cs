/*
 * Shows a modal error window with a single confirm button and a parameterless callback. OnCreate
 * stores the callback and calls DecidePutInformation, which sizes the window from the label's line
 * count and creates the roots, mask and frame. OnCreate then adds the optional title, the text
 * lines and the button. The window always uses the min atlas and font and the MAX_LAYER_TYPE
 * layer. Pressing the button fires the callback once, destroys the mask and starts closing.
 * OnUpdate then destroys menuRoot when menuState is CLOSE, so another error can be shown.
 */
using UnityEngine;

public class ErrorDialog : MenuBase
{	
	//--------------------------------
	public delegate void PushConfirmButtonCallback() ;

	//--------------------------------
	
	protected const int	defaultFontLine = 3 ;
	
	/// <summary>
	/// Set by OnCreate and cleared right after it fires, so it runs at most once per OnCreate.
	/// </summary>
	private PushConfirmButtonCallback pushConfirmButtonCallback;
	
	/// <summary>
	/// Line count of the label from the last OnCreate.
	/// </summary>
	protected int		newLineNum ;
	
	protected GameObject        bgMsk;
	/// <summary>
	/// Replaced in DecidePutInformation by 348 when there is a title and 364 when there is none.
	/// </summary>
	protected int				defaultPutPosY	= 1 ;
	
	/// <summary>
	/// Added to the 28-pixel line height, so each line past the third adds 32 pixels of window
	/// height.
	/// </summary>
	protected int				fontOffsetY		= 4 ;
	
	// プロパティ
	//----------------------------------------
	private UIAtlas useAtlas
	{
		get
		{
			// There is no choice of resources here: the min atlas and min font are always used.
			UIAtlas atlas = AtlasManager.Instance.GetCommonMinAtlas() ;
			return atlas ;
		}
	}

	private UIFont useFont
	{
		get
		{
			UIFont font = AtlasManager.Instance.GetFontMin() ;
			return font ;
		}
	}
	
	//--------------------------------
	
	protected void CreateConfirmDlgLabel( UILayer lyr, string label, int fontSize, int x, int y )
	{
		// 文章を分割して作成.
		UILabel[] list = UIManager.Instance.CreateMultiColumnString( lyr, label,
																		fontSize, x, y, 28, useFont ) ;
		for( int i = 0 ; i < list.Length ; i ++ )
		{
			list[i].color = Color.black ;
			UIManager.RelateParentChild( animeRoot, list[i].gameObject );
		}
	}
	
	protected void DecidePutInformation( string label, UILayer lyr, bool isExistTitle )
	{
		UIManager manager = UIManager.Instance ;
		
		// An empty label still counts as one line; a null label throws.
		newLineNum = label.Split('\n').Length ;
		
		// y座標表示位置取得
		int fontSize = 28 ;
		
		putPosX		= 15 ;
		menuWidth	= 508  ;

		int defaultMenuHeight	= isExistTitle ? 268 : 232 ;
		
		// Example with a title and 6 lines: 268 + (6-3)*32 = 364.
		menuHeight	= ( newLineNum <= defaultFontLine ) ?
						 defaultMenuHeight : defaultMenuHeight + ( newLineNum-defaultFontLine )
												* ( (fontSize) + fontOffsetY );
		
		defaultPutPosY = isExistTitle ? 348 : 364 ;
		
		// Same 6-line case: the top moves up by (364-268)/2 = 48, from 348 to 300, keeping the
		// window centred where a 3-line one would be.
		putPosY = ( newLineNum <= defaultFontLine ) ?
					defaultPutPosY : defaultPutPosY - ( menuHeight-defaultMenuHeight )/2 ;
		
		UILayoutBase menuLayout = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 
											manager.ImageWidth/2, manager.ImageHeight/2,
											4, 4 ) ;
		menuLayout.uiPivot = UIWidget.Pivot.Center;
		// A non-null menuRoot is what OnCreate and IsActiveErrorDialog treat as an open dialog.
		menuRoot = manager.CreateUIWidget(menuLayout) ;
		menuRoot.name = "ErrorDialogRoot" ;
		
		UILayoutBase layout = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 
												2, 2, 4, 4) ;
		layout.uiPivot = UIWidget.Pivot.Center ;
		// All visible window parts hang under animeRoot so they move together.
		animeRoot = manager.CreateUIWidget( layout, menuRoot ) ;
		animeRoot.name				= "MenuWindowRoot"	 ;
		
		SetDefaultTransform() ;
		
		// The mask attaches to menuRoot, so it must come after menuRoot is created.
		CreateMask( lyr ) ;
		
		// 背景
		CreateConfirmWindow( lyr );
	}
		
	//--------------------------------
	
	private void ClickedBtnErrorDialog()
	{
		if( pushConfirmButtonCallback != null )
		{
			pushConfirmButtonCallback() ;
			// Nulling it after the call keeps a second press before teardown from firing the
			// callback again.
			pushConfirmButtonCallback = null ;
		}
		
		// The mask goes at once, before the close animation runs.
		Object.Destroy( bgMsk );
		
		OnClose( animeType, "CloseAnimeEnd" ) ;
	}
	
	void CreateButton( UILayer lyr, int btnY )
	{
		int btnWidth	= 156 ;
		int btnHeight	= 64 ;
			
		int btnX		= 192 ;
		GameObject okBtnObj = null ;
		
		// OKを含むBOXを作成
		UILayoutButton okBtnLayout = 
			new UILayoutButton( lyr, "com_btn_ys_00", gameObject,
								 "ClickedBtnErrorDialog", btnX+(btnWidth/2), btnY+(btnHeight/2),
								 btnWidth, btnHeight,
								 E_SE.CMN_CHOICE ) ;
		// The layout above wires the button to ClickedBtnErrorDialog by name on this gameObject;
		// the string must match that method's name.
		okBtnLayout.uiAtlas = useAtlas ;
		okBtnObj = UIManager.Instance.CreateButton( okBtnLayout ) ;
		UIManager.RelateParentChild( animeRoot, okBtnObj ) ;

		UILayoutLabel okLabelLayout = 
			new UILayoutLabel( lyr, GameString.GetAppString( GameString.AppString.BTN_CONFIRM ),
								28,
								btnX+(btnWidth/2), btnY+(btnHeight/2),
								UILabelEffect.OUTLINE, Color.black ) ;
		okLabelLayout.uiFont	= useFont ;
		GameObject okLabelObj	= UIManager.Instance.CreateLabel( okLabelLayout  ) ;
		
		UILabel	okLabel			= okLabelObj.GetComponent<UILabel>() ;
		okLabel.color			= Color.white ;
		
		// The caption is centred on the button at (270, btnY+32) and made the button's child.
		UIManager.RelateParentChild( okBtnObj, okLabelObj ) ;
	}
	
	void CreateMask( UILayer lyr )
	{
		UIManager manager = UIManager.Instance ;
		
		// Twice the image size around the image centre, so the dark mask reaches past every screen
		// edge.
		int				maskWidth	= manager.ImageWidth*2 ;
		int				maskHeight	= manager.ImageHeight*2 ;
		
		int				maskX		= manager.ImageWidth/2 ;
		int				maskY		= manager.ImageHeight/2 ;
		
		UILayoutActiveSprite maskLayout = new UILayoutActiveSprite( lyr, "fadeMask",
																	maskX, maskY, maskWidth, maskHeight ) ;
		maskLayout.uiAtlas  = useAtlas;
		
		bgMsk = manager.CreateActiveSprite( maskLayout );
		UISprite sprite = bgMsk.GetComponent<UISprite>();
		sprite.color = Color.black ;
		sprite.alpha = manager.DisableMaskAlpha ;
		
		// Attached to menuRoot rather than animeRoot.
		UIManager.RelateParentChild( menuRoot, bgMsk ) ;
	}
	
	void CreateConfirmWindow( UILayer lyr )
	{
		UIManager manager = UIManager.Instance ;
		
		UILayoutActiveSprite layout =
			new UILayoutActiveSprite( lyr, "com_win_hanyou",
									  putPosX + menuWidth/2, putPosY + menuHeight/2,
									  menuWidth, menuHeight ) ;
		layout.uiAtlas = useAtlas;

		// Drawn as a sliced sprite so the frame stretches to menuHeight; its centre is (269,
		// putPosY + menuHeight/2).
		GameObject obj = manager.CreateActiveSprite( layout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, obj ) ;
	}
	
	void CreateTitle( UILayer lyr, string title )
	{
		UIManager manager = UIManager.Instance ;
		
		UILayoutSprite bgTitleLayout =
			new UILayoutSprite( lyr, "com_win_hanyou_midasi",
								putPosX + 21, putPosY + 25,
								466, 44, false ) ;
		bgTitleLayout.uiPivot = UIWidget.Pivot.TopLeft ;
		bgTitleLayout.uiAtlas = useAtlas;

		GameObject obj = manager.CreateSprite( bgTitleLayout ,null , UISprite.Type.Sliced);
		UIManager.RelateParentChild( animeRoot, obj ) ;
		
		// Titles here use 32-point text, larger than the 28 used in ConfirmDialog.
		const int fontSize	= 32 ;
		const int x = 270 ;
		// With size 32 this gives putPosY+49, two pixels below the strip's centre at putPosY+47.
		int y = (putPosY) + 33+(fontSize/2);
		
		UILayoutLabel boxTitleLayout =
			new UILayoutLabel( lyr, title, fontSize, x, y ) ;
		boxTitleLayout.uiPivot = UIWidget.Pivot.Center ;
		boxTitleLayout.uiFont = useFont ;
		GameObject boxTitleLabelObj = manager.CreateLabel( boxTitleLayout ) ;
		
		UILabel	boxTitleLabel = boxTitleLabelObj.GetComponent<UILabel>() ;
		// Title colour RGB (147, 49, 0) out of 255, the same as in ConfirmDialog.
		boxTitleLabel.color = new Color( 147.0f/255.0f, 49.0f/255.0f, 0.0f) ;
			
		UIManager.RelateParentChild( animeRoot, boxTitleLabelObj ) ;
	}

	//--------------------------------------------------------------
	// OnCreate処理
	//--------------------------------------------------------------
	public bool OnCreate( string label, PushConfirmButtonCallback func )
	{
		// Returns false without changes if a dialog is already open.
		if( menuRoot != null )
		{
			return false ;
		}
		
		pushConfirmButtonCallback = func ;
		// The layer is fixed, so callers cannot choose one.
		UILayer lyr = UILayer.MAX_LAYER_TYPE;
		
		DecidePutInformation( label, lyr, false);
		
		const int x	= 66 ;
		int y		= putPosY + 45 ;
		
		// Untitled text uses the inherited defaultFontSize; titled text uses 28.
		CreateConfirmDlgLabel( lyr, label, defaultFontSize, x, y );
		
		// A 3-line untitled error puts the button top at 364 + 232 - 83 = 513.
		int btnY	= putPosY + menuHeight - 83 ;
		
		CreateButton( lyr, btnY ) ;
		
		return true ;
	}

	public bool OnCreate( string title, string label, PushConfirmButtonCallback func )
	{
		if( menuRoot != null )
		{
			return false ;
		}
		
		pushConfirmButtonCallback = func ;
		UILayer lyr = UILayer.MAX_LAYER_TYPE;
		
		DecidePutInformation( label, lyr, true);
		
		const int x			= 66 ;
		// Starts at 81 rather than 45 to clear the title strip, which ends at putPosY+69.
		int y				= putPosY + 81 ;
		
		// タイトル
		CreateTitle( lyr, title );
		
		// テキスト
		const int fontSize = 28 ;
		CreateConfirmDlgLabel( lyr, label, fontSize, x, y );
		
		int btnY	= putPosY + menuHeight - 83 ;
		
		CreateButton( lyr, btnY ) ;
		
		return true ;
	}

	public bool IsActiveErrorDialog()
	{
		return ( menuRoot != null ) ;
	}

	//--------------------------------------------------------------
	// 削除処理
	//--------------------------------------------------------------
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();
		
		Destroy(menuRoot);
		// Clearing menuRoot lets OnCreate build a new dialog.
		menuRoot = null;
	}
	
	//--------------------------------------------------------------
	// アップデート
	//--------------------------------------------------------------
	public MenuBase.RETCODE OnUpdate()
	{
		// Returns START in every state; the call matters only for tearing down once menuState is
		// CLOSE.
		MenuBase.RETCODE retCode = RETCODE.START;
		
		switch (menuState)
		{
		case STATE.CLOSE:
			DeactiveMenu();
			break;
		}
		
		return retCode;
	}
}
