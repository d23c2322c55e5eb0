/*
 * Shows a modal Yes/No confirmation dialog. OnCreate puts a darkening mask over the screen, then
 * sizes and places a window from the number of lines in the message. It then adds an optional
 * title, the message and two buttons, all parented under animeRoot. Either button passes true or
 * false to the stored callback, destroys the mask and starts the close animation. The stored
 * callback also serves as the busy flag, so a second OnCreate is refused until OnUpdate sees the
 * CLOSE state and DeactiveMenu destroys the widgets and clears it.
 */
using UnityEngine;

public class BattleConfirmDialog : MenuBase
{
    #region public

    #endregion

    #region private
	/// <summary>
	/// Message lines that fit in the base 240-high window; only lines beyond this make the window
	/// taller.
	/// </summary>
	protected const int defaultFontLine = 3;		// デフォルトのフォントの行数
	
	// メニューの開始位置
	protected int defaultPutPosY = 1;

	// フォントのオフセット
	protected int fontOffsetY = 2;
	
	// メッセージの行数
	protected int newLineNum;
	
	/// <summary>
	/// 汎用ダイアログで Yes / No が押されたときのコールバック
	/// </summary>
	/// <param name='isYes'>
	/// Is yes.
	/// </param>
	public delegate void YesNoDialogCallbackFunc( bool isYes );
	/// <summary>
	/// Besides receiving the answer, a non-null value marks the dialog as open for
	/// IsActiveYesNoDialg, so a null func passed to OnCreate leaves the dialog reported as closed.
	/// </summary>
	protected YesNoDialogCallbackFunc callbackFunc = null;
	
	/// <summary>
	/// Kept so the mask can be destroyed on its own, apart from the menuRoot tree.
	/// </summary>
	protected GameObject bgMsk	= null;

    #endregion

    #region function
	
	/// <summary>
	/// Ys noダイアログのラベル生成
	/// </summary>
	protected void CreateYesNoDlgLabel( UILayer lyr, string label, int fontSize, int x, int y, UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft )
	{
		UIManager			manager	= UIManager.Instance;
		// With the default TopLeft pivot, x and y are the label's top-left corner.
		UILayoutLabel		layout	= new UILayoutLabel( lyr, label, fontSize, x, y );
		layout.uiPivot				= pivot;
		layout.uiAtlas				= manager.UICommonAtlas;
		
		GameObject labelObj			= manager.CreateLabel( layout, null );
		
		UIManager.RelateParentChild( animeRoot, labelObj );
		
	}
	
	
	/// <summary>
	/// Decides the put info.
	/// </summary>
	/// <param name='lyr'>
	/// Lyr.
	/// </param>
	protected override void DecidePutInfo( string title, UILayer lyr ) {
		UIManager manager	= UIManager.Instance;

		// Callers pass the message text here, not the title, so only the message's line count sets
		// the window height.
		newLineNum			= MenuBase.GetNewLineNum( title );
		
		int lineHeight		= 24;
		putPosX = 2;
		menuWidth = 536;
		// Each line past the third adds 24, plus two fixed extra lines once any line is added: 4
		// lines give 240 + 24 * 3 = 312, and 5 lines give 240 + 24 * 4 = 336.
		menuHeight			= ( newLineNum <= defaultFontLine ) ? 240 : ( 240 + ( lineHeight * ( newLineNum - defaultFontLine + fontOffsetY ) ) );
		defaultPutPosY = 561;
		// The top edge moves up by half the added height, so the window grows evenly around its
		// base position: 5 lines give 561 - (336 - 240) / 2 = 513.
		putPosY				= ( newLineNum <= defaultFontLine ) ? defaultPutPosY : defaultPutPosY - ( ( menuHeight - 240 ) / 2 );
		
		// window root
		int centerX			= manager.ImageWidth / 2;
		int centerY			= manager.ImageHeight / 2;
		// putPosX, putPosY and the size are computed before any widget is built, because
		// CreateYesNoWindow and the later parts of OnCreate read them.
		UILayoutBase rootLayout				= new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, centerX, centerY, 4, 4, false );
		rootLayout.uiPivot					= UIWidget.Pivot.Center;
		
		menuRoot							= manager.CreateUIWidget( rootLayout );
		menuRoot.name						= "BattleConfirmDialogRoot";
		
		UILayoutBase animeRootLayout        = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false );
		animeRootLayout.uiPivot             = UIWidget.Pivot.Center;
		
		// animeRoot is created under menuRoot, so destroying menuRoot in DeactiveMenu also removes
		// every part parented here.
		animeRoot                           = manager.CreateUIWidget( animeRootLayout, menuRoot );
		animeRoot.name                      = "MenuAnimeRoot";
		
		SetDefaultTransform();
		
		// Yes/No用ウィンドウ生成
		CreateYesNoWindow( lyr );
	}
	
	
	/// <summary>
	/// Bound to the Yes button in place of PushYesButton when Yes is disabled, so a press only
	/// plays the error sound at half volume and leaves the dialog open.
	/// </summary>
	private void PlayErrorSE() {
		SoundManager.Instance.PlaySE( E_SE.CMN_ERROR, 0.5f );
	}
	
	/// <summary>
	/// Pushs the yes button.
	/// </summary>
	private void PushYesButton()
	{
		PushYesNoButton( true );
	}
	
	
	/// <summary>
	/// Pushs the no button.
	/// </summary>
	private void PushNoButton()
	{
		PushYesNoButton( false );
	}
	
	
	/// <summary>
	/// yes でも no でも
	/// </summary>
	/// <param name='isYes'>
	/// Is yes.
	/// </param>
	private void PushYesNoButton( bool isYes )
	{
		// The callback runs before the mask is destroyed and the close starts. callbackFunc is not
		// cleared here, so IsActiveYesNoDialg stays true until DeactiveMenu runs.
		if( callbackFunc != null )
		{
			callbackFunc(isYes);
		}

		// The mask is not parented under menuRoot, so it is destroyed here rather than with the
		// close animation.
		GameObject.Destroy(this.bgMsk);
		OnClose( animeType, "CloseAnimeEnd" );
	}
	/// <summary>
	/// Closes without calling the callback or destroying the mask; the mask is left for
	/// DeactiveMenu.
	/// </summary>
	private void PushOKButton()
	{
		OnClose( animeType, "CloseAnimeEnd" );
	}
	
	/// <summary>
	/// Ys noボタン生成
	/// </summary>
	private void CreateYesNoButton( UILayer lyr, int btnPosY, bool isDisableYes, bool isNoSE = false )
	{
		// Yes
		UIManager			manager	= UIManager.Instance;
		// The layout takes a centre point, hence the width/2 and height/2 offsets. Yes is centred
		// at x 176 and No at x 364, symmetric about the window centre x 270 (putPosX 2 + 536 / 2).
		const int width				= 156;
		const int height			= 63;
		const int yesPosX			= 98;
		int yesPosY					= btnPosY;
		
		
		// isNoSE swaps the Yes press sound for the No sound.
		UILayoutButton	layout		= new UILayoutButton( lyr, "com_btn_ys_00", this.gameObject, isDisableYes ?  "PlayErrorSE" : "PushYesButton", yesPosX + width/2, yesPosY + height/2, width, height, isNoSE ? E_SE.CMN_NO : E_SE.CMN_YES );
		layout.uiAtlas				= manager.UICommonAtlas;
		GameObject buttonObj		= manager.CreateButton( layout, null, UISprite.Type.Sliced );
		
		// The disabled look is applied by hand: the button colours and every child sprite are
		// greyed, and the press effect, if present, is switched off.
		if(isDisableYes) {
			UIButton button						= buttonObj.GetComponent<UIButton>();
			button.defaultColor					= Color.gray;
			button.disabledColor				= Color.gray;
			UISprite[] s						= button.gameObject.GetComponentsInChildren<UISprite>();
			foreach( UISprite sprite in s ) {
				sprite.color					= Color.gray;
			}
			UIButtonEffect buttonEffect = buttonObj.GetComponent<UIButtonEffect>();
			if( buttonEffect != null ) {
				buttonEffect.enabled = false;
			}
			
		}
		
		UIButtonOffset	offset	= buttonObj.GetComponent<UIButtonOffset>();
		Object.Destroy( offset );
		buttonObj.name				= "YesButton";
		
		UIManager.RelateParentChild( animeRoot, buttonObj );

		string yesStr	= SysMsgManager.GetMsg( E_SYS_MSG.BTN_YES );
		// The caption sits 2 units above the button centre and is parented to the button, so it
		// moves and is destroyed with it.
		UILayoutLabel lytYesButtonStr = new UILayoutLabel( lyr, yesStr, 28, yesPosX + width / 2, yesPosY + height / 2 - 2, UILabelEffect.OUTLINE, Color.black );
		GameObject yesBtStrObj = UIManager.Instance.CreateLabel( lytYesButtonStr );
		UILabel yesBtUISTr = yesBtStrObj.GetComponent<UILabel>();
		yesBtUISTr.color = Color.white;
		
		UIManager.RelateParentChild( buttonObj, yesBtStrObj );
		//=====================
		
		
		// No
		int NoPosX				= 286;
		int NoPosY				= btnPosY;
		// No is never disabled and always uses the No sound.
		UILayoutButton	layout2	= new UILayoutButton( lyr, "com_btn_ys_00", this.gameObject, "PushNoButton", NoPosX + width/2, NoPosY + height/2, width, height, E_SE.CMN_NO );
		layout2.uiAtlas			= manager.UICommonAtlas;
		GameObject buttonObj2	= manager.CreateButton( layout2, null, UISprite.Type.Sliced );
		UIButtonOffset offset2	= buttonObj2.GetComponent<UIButtonOffset>();
		Object.Destroy( offset2 );
		buttonObj2.name			= "NoButton";
		
		UIManager.RelateParentChild( animeRoot, buttonObj2 );
		
		string noStr	= SysMsgManager.GetMsg( E_SYS_MSG.BTN_NO );
		UILayoutLabel lytnoButtonStr = new UILayoutLabel( lyr, noStr, 28, NoPosX + width / 2, NoPosY + height / 2 - 2, UILabelEffect.OUTLINE, Color.black );
		GameObject noBtStrObj = UIManager.Instance.CreateLabel( lytnoButtonStr );
		UILabel noBtUISTr = noBtStrObj.GetComponent<UILabel>();
		noBtUISTr.color = Color.white;
		
		UIManager.RelateParentChild( buttonObj2, noBtStrObj );
		//=====================
	}
	
	/// <summary>
	/// Create MSK
	/// </summary>
	private void CreateMask( UILayer lyr )
	{
		UIManager			manager	= UIManager.Instance;
		// The mask is twice the screen size and centred on the screen, so the black mask covers
		// the whole view with margin.
		int	width	= manager.ImageWidth  * 2;
		int	height	= manager.ImageHeight * 2;
		int	cx		= manager.ImageWidth  / 2;
		int	cy		= manager.ImageHeight / 2;
		
		string fileName	= "fadeMask";

		UILayoutActiveSprite layout	= new UILayoutActiveSprite( lyr, fileName, cx, cy, width, height );
		layout.uiAtlas				= manager.UICommonAtlas;
		
		this.bgMsk					= manager.CreateActiveSprite( layout, null, UISprite.Type.Simple );
		UISprite s					= this.bgMsk.GetComponent<UISprite>();
		s.color						= Color.black;
		s.alpha						= UIManager.Instance.DisableMaskAlpha;
	}
	
	/// <summary>
	/// Ys noのウィンドウ生成
	/// </summary>
	private void CreateYesNoWindow( UILayer lyr )
	{

		UIManager		manager		= UIManager.Instance;

		// The layout takes a centre point, so the window spans putPosX to putPosX + menuWidth and
		// putPosY to putPosY + menuHeight; at the base size that is x 2 to 538 and y 561 to 801.
		UILayoutActiveSprite layout	= new UILayoutActiveSprite( lyr, "com_win_hanyou", putPosX + menuWidth / 2, putPosY + menuHeight / 2, menuWidth, menuHeight );
		layout.uiAtlas				= manager.UICommonAtlas;
		
		GameObject objSprite		= manager.CreateActiveSprite( layout, null, UISprite.Type.Sliced );
		
		UIManager.RelateParentChild( animeRoot, objSprite );
	}
	
	/// <summary>
	/// Create Title
	/// </summary>
	private void CreateTitle( UILayer lyr, string title )
	{
		UIManager manager		= UIManager.Instance;
		
		// window
		int titleMidasihWidth	= 468;
		int titleMidasihHeight	= 44;
		
		int cx					= manager.ImageWidth / 2;
		// The heading plate is centred 46 below the window top (22 half-height plus 24), and the
		// title text is centred at 48, so the text sits on the plate.
		int cy					= putPosY + titleMidasihHeight / 2 + 24;
		
		UILayoutSprite curLayout= new UILayoutSprite( lyr, "com_win_hanyou_midasi", cx, cy, titleMidasihWidth, titleMidasihHeight, true );
		GameObject objSprite	= UIManager.Instance.CreateSprite( curLayout, null, UISprite.Type.Sliced );

		UIManager.RelateParentChild( animeRoot, objSprite );
		
		// ラベル
		int fontSize			= 28;
		int posX				= manager.ImageWidth / 2;
		int posY				= putPosY + 34 + fontSize / 2;
		
		UILayoutLabel layout	= new UILayoutLabel( lyr, title, fontSize, posX, posY );
		GameObject labelObj		= UIManager.Instance.CreateLabel( layout );
		UILabel uiLabel			= labelObj.GetComponent<UILabel>();
		uiLabel.color			= UIManager.GetColorFromRGB( 172, 40, 0 );

		UIManager.RelateParentChild( animeRoot, labelObj );
	}
	
	/// <summary>
	/// Returns false and builds nothing while another dialog is open. DecidePutInfo must run before
	/// the title, message and buttons, because they read putPosY and menuHeight and attach to
	/// animeRoot, which it creates.
	/// </summary>
	public bool OnCreate( string title, string label, YesNoDialogCallbackFunc func, bool isDisableYes = false, UILayer lyr = UILayer.LAYER_FRONT, bool isNoSE = false )
	{
		if( IsActiveYesNoDialg() )
		{
			return false;
		}
		
		callbackFunc			= func;
		
		// maskの追加
		CreateMask( lyr );

		// windowの設定
		DecidePutInfo( label, lyr );

		CreateTitle( lyr, title );
		
		// ラベルの書き込み
		int fontSize			= 24;
		// The message starts at x 53, 81 below the window top, under the title plate.
		int posX				= putPosX + 24 + 24 + 3;
		int posY				= putPosY + 81;
		
		CreateYesNoDlgLabel( lyr, label, fontSize, posX, posY );
		
		// Buttons start 83 above the window bottom, which leaves 20 below their 63 height; for the
		// base window that is 561 + 240 - 83 = 718.
		int btnPosY				= putPosY + menuHeight - 83;
		CreateYesNoButton( lyr, btnPosY, isDisableYes, isNoSE );
		
		return true;
	}
	
	/// <summary>
	/// Variant without a title: the message starts at x 66, 20 below the window top, uses the
	/// inherited defaultFontSize and always plays the normal Yes sound.
	/// </summary>
	public bool OnCreate( string label, YesNoDialogCallbackFunc func, bool isDisableYes = false, UILayer lyr = UILayer.LAYER_FRONT )
	{
		if( IsActiveYesNoDialg() )
		{
			return false;
		}
		
		callbackFunc			= func;
		
		// maskの追加
		CreateMask( lyr );

		// windowの設定
		DecidePutInfo( label, lyr );

		// ラベルの書き込み
		int posX				= 66;
		int posY				= putPosY + 20;
		
		CreateYesNoDlgLabel( lyr, label, defaultFontSize, posX, posY );
		
		int btnPosY				= putPosY + menuHeight - 83;
		CreateYesNoButton( lyr, btnPosY, isDisableYes, false );
		
		return true;
	}

	/// <summary>
	/// Determines whether this instance is active yes no dialg.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is active yes no dialg; otherwise, <c>false</c>.
	/// </returns>
	public bool IsActiveYesNoDialg()
	{
		return callbackFunc != null;
	}

	/// <summary>
	/// 全体を破棄
	/// </summary>
	public override void DeactiveMenu()
	{
		// Clearing callbackFunc is what lets the next OnCreate go ahead.
		base.DeactiveMenu();
		GameObject.Destroy( menuRoot );
		GameObject.Destroy( bgMsk );
		callbackFunc = null;
	}
	
	public MenuBase.RETCODE OnUpdate()
	{
		// Always returns START. Its only effect is to tear the dialog down once menuState reaches
		// CLOSE, so callers must keep calling it after a button press before the dialog can be
		// reused.
		MenuBase.RETCODE retCode = MenuBase.RETCODE.START;
		
		switch(menuState)
		{
			case MenuBase.STATE.CLOSE:
				DeactiveMenu();
				break;
		}
		
		return retCode;
	}

    #endregion
}
