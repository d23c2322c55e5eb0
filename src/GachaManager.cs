/*
 * Builds and drives the gacha top menu: a background, title, weather message and three choice
 * buttons for the free, hougyoku and ticket gacha, each of which hands the screen over to its own
 * gacha component. RequestResourceLoad has to run before Initialize, because Initialize registers
 * back-button callbacks on the three components that RequestResourceLoad adds. OnUpdate ticks
 * those components and advances the ticket banner-URL state machine one step per call. Choosing a
 * gacha hides parentObj and the weather objects, and ClickedGachaBackBtn shows them again with the
 * free-draw count and button tints recomputed from friendship points. The territory-banner entry
 * points reuse these paths and report readiness through a callback.
 */
using UnityEngine;

public class GachaManager : MenuBase {

	// メニュー
	enum E_MENU{
		START = 0,
		/// <summary>
		/// FREE shares the value 0 with START, so the START case in ClickedMenuBtn is the free
		/// gacha; the values 0 to 2 are also the button names that ClickedMenuBtn parses back into
		/// this enum.
		/// </summary>
		FREE = START,
		HOUGYOKU,
		TICKET,
		NUM,
		INVALID,
	}

	// バナーURL取得の状態
	enum E_GET_BANNER_URL_STATE{
		/// <summary>
		/// OnUpdate steps the ticket banner fetch through these states: REQUEST_NET_CONNECTION
		/// sends one request, WAIT_SUCCESS idles until a callback answers, SUCCESS either loops to
		/// the next ticket or moves to FINISH, and NONE is idle.
		/// </summary>
		START = 0,
		REQUEST_NET_CONNECTION,
		WAIT_SUCCESS,
		SUCCESS,
		FAIL,
		FINISH,
		NONE,
		NUM,
	}

	/// <summary>
	/// The button labels, indexed the same way as E_MENU; the array length sets how many rows
	/// CreateTopMenu builds. The array is filled when the instance is constructed, so SysMsgManager
	/// must already return messages by then.
	/// </summary>
	string[] strMenu = new string[]{
		SysMsgManager.GetMsg( E_SYS_MSG.CMD_GATYA_FREE ),
		SysMsgManager.GetMsg( E_SYS_MSG.CMD_GATYA_HOUGYOKU ),
		SysMsgManager.GetMsg( E_SYS_MSG.CMD_GATYA_TICKET ),
	};

	/// <summary>
	/// 領土演出ガチャの準備完了通知
	/// </summary>
	public delegate void FinishPreparingTerritoryBanner();


	#region Variables

	/// <summary>
	/// Fired when the ticket or hougyoku gacha opened from a territory banner is ready, or when the
	/// ticket-ended dialog closes; it may be null and is checked before each call.
	/// </summary>
	GachaManager.FinishPreparingTerritoryBanner finishPreparingCallbackFunc;

	CameraTest	camTest			= null;

	GameObject	objImpossibleMsg	= null;			// 上限オーバーのダイアログが入ったオブジェクト
	GameObject	parentObj		= null;			// 大本
	GameObject	bgObj			= null;			// 背景

	GameObject	tenkoObj		= null;			// 天候のオブジェクト	

	// button関連
	UISprite	hougyokuGachaBtn	= null;		// 宝玉ガシャボタンスプライト
	UIButton	hougyokuGachaButton = null;     // 宝玉ガチャボタン（チュートリアルに使用）
	UIButton    freeGachaButton     = null;     // 無料ガチャ（チュートリアルに使用）
	UIButton	evoGachaButton      = null;     // 進化ガチャ（チュートリアルに使用）
	UIButton	ticketGachaButton   = null;     // チケットガチャ（チュートリアルに使用）
	UILabel		drawNumUILabel		= null;		// 引ける無料ガチャ回数(ガチャ用点数／一回のガチャに必要な点数)

	// gacha
	FreeGacha		freeGacha		= null;		// 無料ガチャ
	ChargeGacha		chargeGacha		= null;		// 宝玉ガチャ
	TicketGacha	    ticketGacha     = null;     // チケットガチャ
	
	int			freeDrawNum			= 0;		// 無料ガチャの回せる回数
	bool		isChangeSprite		= false;
	int			pointPerOneFree		= 0;		// 無料ガチャ一回にかかるポイント数

	/// <summary>
	/// The default scale and position are restored when the count is 99 or less, and
	/// drawNumPlusDefPos is used when the plus suffix is shown.
	/// </summary>
	Vector3		drawNumDefScale		= Vector3.one;		// 無料ガチャ回数のスケール初期値
	Vector3		drawNumDefPos		= Vector3.zero;		// 無料ガチャ回数の座標初期値
	Vector3		drawNumPlusDefPos	= Vector3.zero;		// 無料ガチャ回数の＋座標初期値

	UIEffect				uiEffect	= null;
	SceneTenkoManager		tenkoMgr	= null;
	GameObject				tenkoSerihuObj = null;

	//===============================
	#region TutorialVariables
	/// <summary>
	/// ガチャドア開くまでの矢印
	/// </summary>
	TutorialArrow				tutArrow			= null;
	#endregion

	#region TerritoryBannerVariables
	/// <summary>
	/// 領土演出ガチャのために取得するバナーURLデータのインデックス
	/// </summary>
	int vLotDataIndex = 0;

	// バナーURL取得の状態
	GachaManager.E_GET_BANNER_URL_STATE bannerState = GachaManager.E_GET_BANNER_URL_STATE.NONE;
	#endregion // TerritoryBannerVariables
	//===============================

	#endregion // Variables


	// 準備完了時のコールバックを設定
	public void SetFinishPreparingTerritoryBanner( GachaManager.FinishPreparingTerritoryBanner func )
	{
		this.finishPreparingCallbackFunc = func;
	}

	/// <summary>
	/// メニュー位置決め
	/// </summary>
	protected override void DecidePutInfo(string title, UILayer lyr)
	{
		UIManager uiMgr = UIManager.Instance;
		
		// メニュー配置
		{
			// menuRoot is centered at half the image width and height and animeRoot is built as
			// its child, so destroying menuRoot in DeactiveMenu removes both.
			UILayoutBase l = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT
										   , uiMgr.ImageWidth / 2, uiMgr.ImageHeight / 2
										   , 4, 4, false );
			l.uiPivot = UIWidget.Pivot.Center;
			menuRoot = uiMgr.CreateUIWidget( l, null );
			menuRoot.name = "NonPointMsg";
			
			l = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT
								, 2, 2
								, 4, 4, false );
			l.uiPivot = UIWidget.Pivot.Center;
			animeRoot = uiMgr.CreateUIWidget( l, menuRoot );
			animeRoot.name = "MenuWindowRoot";
		}

		SetDefaultTransform();
	}
	
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		Debug.LogError("NonPointMsg");
	}

	/// <summary>
	/// 外部呼び出し
	/// </summary>
	public void Show()
	{
		// Undoes the hiding done when a gacha opens; all three objects are created in
		// CreateTopMenu, so Initialize must have run first.
		parentObj.SetActive(true);
		tenkoMgr.SetActive(true);
		tenkoSerihuObj.SetActive(true);
	}

	/// <summary>
	/// 外部呼び出し
	/// </summary>
	public void HideBG( bool hide )
	{
		// The background is created without a parent and is never placed under parentObj, so it is
		// toggled separately from the rest of the menu.
		bgObj.SetActive( !hide );
	}

	public void RequestResourceLoad()
	{
		// ガシャの各パーツ初期化
		{
			// Each component is added to this GameObject, and all three must exist before
			// Initialize registers their back-button callbacks; calling this twice adds a second
			// set of components.
			freeGacha = gameObject.AddComponent<FreeGacha>();
			chargeGacha	= gameObject.AddComponent<ChargeGacha>();
			ticketGacha	= gameObject.AddComponent<TicketGacha>();

			freeGacha.RequestResourceLoad();
			chargeGacha.RequestResourceLoad();
			ticketGacha.RequestResourceLoad();
		}
	}

	public void Initialize()
	{
		// 無料ガチャ戻るボタン
		freeGacha.SetClickedBackBtnCallback( ClickedGachaBackBtn );

		// 宝玉ガチャ戻るボタン
		chargeGacha.SetClickedBackBtnCallback( ClickedGachaBackBtn );
		
		// チケットガチャ戻るボタン
		ticketGacha.SetClickedBackBtnCallback( ClickedGachaBackBtn );

		//===============================
		vLotDataIndex	= 0;
		// Starts the banner fetch idle, so OnUpdate sends nothing until a ticket choice is made,
		// and the first request then uses ticket index 0.
		bannerState		= GachaManager.E_GET_BANNER_URL_STATE.NONE;
		//===============================

		// メニュー作成
		Create();

		// ガシャ共通背景エフェクト設定
		{
			// Reuses a UIEffect already on this GameObject instead of adding a duplicate, then
			// starts the two background effect sprites taken from the additive atlas.
			uiEffect = gameObject.GetComponent<UIEffect>();
			if( uiEffect == null ) { uiEffect = gameObject.AddComponent<UIEffect>(); }
			UIAtlas			additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas( UIManager.Instance.UISceneAtlas );
			string[]		effectNames = new string[]{ "bg_gty_eff1_0000", "bg_gty_eff2_0000" };
			uiEffect.StartUIEffect( UIEffect.E_SCENE_TYPE.GACHA, additiveAtlas, effectNames );
		}

		camTest = gameObject.AddComponent<CameraTest>();
	}

	void Create()
	{
		// CreateTopMenu runs first because every later handler relies on the buttons, labels,
		// parentObj and weather objects it builds.
		CreateTopMenu();

		//---------------------------------
		// チュートリアル用宝玉ガシャボタン矢印
		tutArrow = gameObject.GetComponent<TutorialArrow>();
		// The arrow is created and initialized only when absent, so running Create again keeps the
		// existing arrow.
		if( tutArrow == null ) { tutArrow = gameObject.AddComponent<TutorialArrow>(); tutArrow.OnCreate( TutorialArrow.ArrowDirection.UP ); }

		// During the GACHA_GET_HOUGYOKU step the tutorial starts and the MainCommand buttons are
		// disabled; that component is read from this GameObject and used without a null check.
		if ( TutorialManager.IsCurrentProgress( eTutorial.GACHA_GET_HOUGYOKU ) )
		{
			TutorialManager.Instance.StartTutorial( eTutorial.GACHA_GET_HOUGYOKU );

			// ガシャのチュートリアル中はメインコマンドを押せなくさせる
			var cmd  = gameObject.GetComponent<MainCommand>();
			cmd.SetButtonEnable( false );
		}
		//---------------------------------
	}

	/// <summary>
	/// チュートリアル
	/// </summary>
	void CheckTutorial()
	{
		// Acts only while progress is GACHA_SEL_HOUGYOKU, and Update calls it every frame under
		// its own conditions.
		if( TutorialManager.IsCurrentProgress( eTutorial.GACHA_SEL_HOUGYOKU ) )
		{
			TutorialManager.Instance.StartTutorial( eTutorial.GACHA_SEL_HOUGYOKU );
			SetTutorialTreat();
		}
	}

	/// <summary>
	/// Unlike SetButtonColor, this also sets isEnabled, so passing false both grays every child
	/// sprite and stops the button from taking clicks; a null button is ignored.
	/// </summary>
	void SetButtonEnabled( UIButton btn, bool isEnable )
	{
		if( btn == null ) {
			return;
		}
		
		Color btnColor = isEnable == true ? Color.white : Color.gray;
		var spriteInChildren = btn.gameObject.GetComponentsInChildren<UISprite> ();
		foreach( var sprite in spriteInChildren )
		{
			sprite.color = btnColor;
		}
		// defaultColor and disabledColor are both set, so the tint stays the same whether the
		// button is enabled or not.
		btn.defaultColor	= btnColor;
		btn.disabledColor	= btnColor;
		btn.isEnabled		= isEnable;
	}
	
	/// <summary>
	/// Tints only and leaves isEnabled alone, so a gray free or ticket button still receives
	/// clicks; ClickedMenuBtn then checks availability again and shows a dialog instead of opening.
	/// </summary>
	void SetButtonColor( UIButton btn, bool isEnable )
	{
		if( btn == null ) {
			Debug.LogError("btn is null");
			return;
		}
		
		Color btnColor = isEnable == true ? Color.white : Color.gray;
		var spriteInChildren = btn.gameObject.GetComponentsInChildren<UISprite> ();
		foreach( var sprite in spriteInChildren )
		{
			sprite.color = btnColor;
		}
		btn.defaultColor	= btnColor;
		btn.disabledColor	= btnColor;
	}

	/// <summary>
	/// 宝玉以外のボタンを押せないようにする
	/// </summary>
	void SetTutorialTreat()
	{
		// Only the hougyoku button stays usable in this tutorial step; the other buttons are
		// passed false, which disables them outright instead of just tinting them.
		hougyokuGachaBtn.spriteName	= "com_btn_00_00";
		SetButtonEnabled( hougyokuGachaButton, true );
		SetButtonEnabled( freeGachaButton, false );
		SetButtonEnabled( ticketGachaButton, false );
		SetButtonEnabled( evoGachaButton, false );

		// 無料ガチャの表示を無効状態にする
		drawNumUILabel.color = Color.gray;

		// The arrow's y of 390 matches the hougyoku row: 284 plus one 106 row offset.
		tutArrow.SetArrowAnimeType( TutorialArrow.AnimeType.RT2LB );
		tutArrow.SetArrowPosition( new Vector2( 270.0f, 390.0f ) );
		tutArrow.SetEnable( true );
	}

	void CreateTopMenu()
	{
		int				x,y;

		// This is the root for everything that is hidden when a gacha opens; the background is
		// created outside it.
		parentObj			= new GameObject( "GachaBase" );

		AdjustParam		adjP		= DataManager.Instance.adjust_param;
		// The number of points one free draw costs; the free-draw count is friendship divided by
		// this value.
		pointPerOneFree				= adjP.GetValue( E_PARAM.GTY_MURYOU_ONETIME );

		// 背景
		{
			UILayoutSprite layout	= new UILayoutSprite( UILayer.LAYER_REARMOST, "bg_gty_0000", 0, 0, false );
			layout.uiPivot			= UIWidget.Pivot.TopLeft;
			bgObj					= UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Simple );
		}

		// タイトル
		{
			x = 62; y = 99;
			UILayoutSprite layout	= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", x, y, true );
			layout.uiPivot			= UIWidget.Pivot.TopLeft;
			GameObject obj			= UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( parentObj, obj, true );
		}

		{
			x = 270; y = 124;
			UILayoutLabel layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.CMD_GATYA ), 24, x, y, UILabelEffect.OUTLINE, Color.white );
			GameObject obj = UIManager.Instance.CreateLabel( layout, null );
			UILabel label				= obj.GetComponent<UILabel>();
			label.color					= Color.black;
			UIManager.RelateParentChild( parentObj, obj, false );
		}
		// The vertical spacing between menu rows, which puts the buttons at y 284, 390 and 496.
		int		offsetBtn = 106;

		//-----------
		// 天候
		// ガチャの天候
		tenkoMgr = gameObject.GetComponent<SceneTenkoManager>();
		if( tenkoMgr == null ) { tenkoMgr = gameObject.AddComponent<SceneTenkoManager>(); }
		tenkoMgr.Init( 478, 235 );

		{
			x = 62; y = 155;
			int		w = 368;
			int		h = 72;
			UILayoutSprite layout	= new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_tenko_message", x, y, w, h, true );
			layout.uiPivot			= UIWidget.Pivot.TopLeft;
			// The weather message box is a 368x72 sliced sprite that parents its own label, so
			// hiding the box also hides the text.
			tenkoSerihuObj			= UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( parentObj, tenkoSerihuObj, false );
		}
		{
			x = 96; y = 191;
			string		str;
			str = SysMsgManager.GetMsg( E_SYS_MSG.MENU_TENKO_GTY );
			UILayoutLabel			layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, str, 20, x, y );
			layout.uiPivot					= UIWidget.Pivot.Left;
			GameObject				obj		= UIManager.Instance.CreateLabel( layout, null );
			UILabel					label	= obj.GetComponent<UILabel>();
			label.color						= UIManager.Instance.defaultBlack;
			UIManager.RelateParentChild( tenkoSerihuObj, obj, false );
		}
		//-----------

		uint	friendShip = DataManager.GetVPlayer().Friendship;
		bool	isFree = false;
		bool	isTicketGacha = false;
		// ガチャメニュー選択肢の作成
		for ( int i = 0; i < strMenu.Length; i++ )
		{
			GameObject btnObj = null;

			// ボタン作成
			{
				string resName = "com_btn_00_00";
			
				x = 278; y = 284;
				// Every row button sends its click to ClickedMenuBtn on this GameObject, which
				// tells the rows apart by the name set below.
				var layout		= new UILayoutButton( UILayer.LAYER_MIDDLE, resName, gameObject, "ClickedMenuBtn", x, y + i * offsetBtn, E_SE.CMN_CHOICE );
				layout.uiAtlas	= AtlasManager.Instance.GetCommonAtlas();
				btnObj			= UIManager.Instance.CreateButton( layout, null, UISprite.Type.Simple );
				// The names 0, 1 and 2 are parsed back to E_MENU, so the row order must match the
				// enum and strMenu.
				btnObj.name		= i.ToString();
				if ( i == 1 ) {
					hougyokuGachaBtn	= btnObj.GetComponentInChildren<UISprite>();
					hougyokuGachaButton	= btnObj.GetComponent<UIButton>();
				}
				if ( i == 0 ) {
					freeGachaButton = btnObj.GetComponent<UIButton>();
					// Uses integer division: 250 friendship at 100 points per draw gives 2. Any
					// count above zero marks the free row as available.
					freeDrawNum		= (int)friendShip / pointPerOneFree;
					if ( freeDrawNum > 0 ) {
						isFree = true;
					}
				}
				if ( i == 2 ) {
					ticketGachaButton = btnObj.GetComponent<UIButton>();
					bool	isOpen = TicketGacha.IsOpenTicketGacha();
					if ( isOpen == true ) {
						isTicketGacha = true;
					}
				}
				
				// オブジェクトをダイアログルートの子に
				UIManager.RelateParentChild( parentObj, btnObj, false );
			}
			// ガチャ名
			{
				float fontSize = 28;
				x = 270; y = 282;
				// The free row has two lines of text, so its name is placed at 282 - 14 = 268 and
				// the point label at 282 + 14 = 296.
				if ( i == 0 ) {
					int defY = 14;
					var layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, strMenu[i], (int)fontSize, x, y - defY + i * offsetBtn );
					GameObject obj = UIManager.Instance.CreateLabel( layout, null );
					UILabel label				= obj.GetComponent<UILabel>();
					label.color					= Color.black;
					UIManager.RelateParentChild( btnObj, obj, false );
					
					// 無料ガチャのポイント表示
					string fgPointStr = SysMsgManager.GetMsg( E_SYS_MSG.CMD_GTYA_FREE_POINT );
					var layoutFr	= new UILayoutLabel( UILayer.LAYER_MIDDLE, fgPointStr, 18
												  , x, y+ defY + i * offsetBtn );
					GameObject objFr = UIManager.Instance.CreateLabel( layoutFr, null );
					UILabel labelFr				= objFr.GetComponent<UILabel>();
					labelFr.color				= Color.black;
					UIManager.RelateParentChild( btnObj, objFr, false );
				}
				else {
					var layout	= new UILayoutLabel( UILayer.LAYER_MIDDLE, strMenu[i], (int)fontSize, x, y + i * offsetBtn );
					GameObject obj = UIManager.Instance.CreateLabel( layout, null );
					UILabel label				= obj.GetComponent<UILabel>();
					label.color					= Color.black;
					UIManager.RelateParentChild( btnObj, obj, false );
				}
			}
			// newアイコン
			if ( i == 0 )
			{
				// Only the free row has the new icon, the draw-count label and the plus-position
				// marker.
				x = 418; y = 285;
				GameObject newIconObj;
				var layoutNew  = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_mrk_icon_newarrivals", x, y, 62, 62, true );
				newIconObj		= UIManager.Instance.CreateSprite( layoutNew, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( btnObj, newIconObj, false );

				// 無料ガチャ回数表示
				x = 399; y = 272; x += 18; y += 12;
				// The count is capped at 99 for display, so 150 draws shows 99, and the suffix
				// added below signals that more draws are available.
				string numTxt = Mathf.Min( freeDrawNum, 99 ).ToString();
				var layoutNum  = new UILayoutLabel( UILayer.LAYER_MIDDLE, numTxt, 24, x, y );
				layoutNum.uiPivot = UIWidget.Pivot.Center;
				GameObject numObj		= UIManager.Instance.CreateLabel( layoutNum, null );
				drawNumUILabel	= numObj.GetComponent<UILabel>();
				drawNumUILabel.color = UIManager.Instance.defaultWhite;
				drawNumDefScale = numObj.transform.localScale;
				UIManager.RelateParentChild( btnObj, numObj, false );
				drawNumDefPos = numObj.transform.localPosition;

				// 99回以上無料ガチャが回せる
				x = 420; y = 284;
				// An invisible 2-pixel collision box whose collider is disabled; it only records
				// drawNumPlusDefPos, the spot the count moves to when the suffix is added.
				var layoutRev = new UILayoutCollisionBox( UILayer.LAYER_MIDDLE, x, y
													   , 2, 2 );	// 2ピクセル
				GameObject reverseObj = UIManager.Instance.CreateCollisionBox( layoutRev, null );
				BoxCollider	 coll	= reverseObj.GetComponent<BoxCollider>();
				coll.enabled		= false;
				UIManager.RelateParentChild( btnObj, reverseObj, false );
				drawNumPlusDefPos = reverseObj.transform.localPosition;
				if ( freeDrawNum > 99 ) {
					drawNumUILabel.text += SysMsgManager.GetMsg( E_SYS_MSG.SHOP_MITAMA_ADD_PLUS );
					// Squeezes the label to 75 percent width at the plus position;
					// ClickedGachaBackBtn restores the default scale and position once the count
					// is 99 or less.
					drawNumUILabel.gameObject.transform.localScale = new Vector3( drawNumDefScale.x * 0.75f, drawNumDefScale.y, drawNumDefScale.z );
					drawNumUILabel.gameObject.transform.localPosition = new Vector3( drawNumPlusDefPos.x, drawNumPlusDefPos.y, drawNumPlusDefPos.z );
				}
			}

			// メニューのアイコン
			if ( i <= 2 )
			{
				x = 30;
				int defX = 230;
				// The icons are named gty_mrk_menu_00 to 02 by row, and defX serves here as the y
				// coordinate, giving 230, 336 and 442.
				var layout  = new UILayoutSprite( UILayer.LAYER_MIDDLE, "gty_mrk_menu_" + string.Format("{0:00}", i), x, defX + i * offsetBtn, false );
				layout.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject idcoObj = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Simple );
				UIManager.RelateParentChild( btnObj, idcoObj, false );
			}

			// ボタンの見た目を初期化
			if ( i == 0 ) {
				// The hougyoku row gets no tint here; the free row is gray when no draw is
				// affordable, and the ticket row is gray while the ticket gacha is closed.
				SetButtonColor( freeGachaButton, isFree );
				if ( isFree == true ) {
					drawNumUILabel.color = UIManager.Instance.defaultWhite;
				} else {
					drawNumUILabel.color = Color.gray;
				}
			}
			else if ( i == 2 ) {
				SetButtonColor( ticketGachaButton, isTicketGacha );
			}
		}
	}
	
	private void ClickedMenuBtn( GameObject obj )
	{
		// Turns the clicked button's name, 0 to 2, back into the menu value.
		GachaManager.E_MENU eMenu = (GachaManager.E_MENU) (int.Parse(obj.name));
		
		// Any click hides the tutorial arrow; ClickedGachaBackBtn shows it again during the
		// GACHA_USE_HOUGYOKU step.
		if( tutArrow != null ) { tutArrow.SetEnable( false ); }
		
		switch ( eMenu ) {
		case GachaManager.E_MENU.START:
			// Recomputed from current data instead of freeDrawNum, so clicking a gray free button
			// brings up the shortage dialog rather than opening the gacha.
			int		needD = (int)DataManager.GetVPlayer().Friendship / DataManager.Instance.adjust_param.GetValue( E_PARAM.GTY_MURYOU_ONETIME );
			if ( needD > 0 ) {
				// Hides the top menu and the weather objects before the free gacha builds on the
				// middle layer; that gacha's back button leads to ClickedGachaBackBtn.
				parentObj.SetActive( false );
				tenkoMgr.SetActive( false );
				tenkoSerihuObj.SetActive( false );
				freeGacha.OnCreate( UILayer.LAYER_MIDDLE );
				freeGacha.OnOpen( ANIME.SPREAD );
			}
			else {
				string message = SysMsgManager.GetMsg( E_SYS_MSG.GTY_FREE_SHORTAGE );
				UIManager.Instance.CreateConfirmDialog( message, null );
			}
			break;
		case GachaManager.E_MENU.HOUGYOKU:
			parentObj.SetActive( false );
			tenkoMgr.SetActive( false );
			tenkoSerihuObj.SetActive( false );
			chargeGacha.OnCreate( UILayer.LAYER_MIDDLE );
			chargeGacha.OnOpen( ANIME.SPREAD );
			break;
		case GachaManager.E_MENU.TICKET:
			bool	isOpen = TicketGacha.IsOpenTicketGacha();
			if ( isOpen == true ) {
				// 現在ロード中であることを表示
				UIManager.Instance.SetDispNowLoading(true);
				UIManager.SetEventNotification(false);
				bannerState = GachaManager.E_GET_BANNER_URL_STATE.REQUEST_NET_CONNECTION;
			}
			else {
				string message = SysMsgManager.GetMsg( E_SYS_MSG.GTY_ERR_TICKET_END_TOP );
				UIManager.Instance.CreateConfirmDialog( message, null );
			}
			break;
		}
	}

	//===============================
	/// <summary>
	/// 領土演出ガチャから、ガチャメニューに切り替えてチケットガチャ処理をするための処理群
	/// </summary>
	public void ChangeToTicketGachaFromTerritoryBanner()
	{
		// Readiness is reported later: from ChangeToTicketGacha once every banner URL has arrived,
		// or from FinishErrDlgFromTerritoryBanner when the ticket gacha is closed and its dialog
		// is dismissed.
		bool	isOpen = TicketGacha.IsOpenTicketGacha();
		if( isOpen == true ) {
			// バナーURLを取得するための処理を開始する
			vLotDataIndex = 0;
			bannerState = GachaManager.E_GET_BANNER_URL_STATE.REQUEST_NET_CONNECTION;
		}else {
			string				message = SysMsgManager.GetMsg( E_SYS_MSG.GTY_ERR_TICKET_END_TOP );
			UIManager.Instance.CreateConfirmDialog( message, FinishErrDlgFromTerritoryBanner );
		}
	}

	/// <summary>
	/// 領土演出ガチャから、ガチャメニューに切り替えて宝玉ガチャ処理をするための処理群
	/// ※チケットガチャと違って時間かかる処理をしないので、直接切り替えてしまいます・・・
	/// </summary>
	public void ChangeToHougyokuGachaFromTerritoryBanner()
	{
		// Performs the same switch as the HOUGYOKU menu choice, and the callback fires right away
		// because nothing waits on the network.
		parentObj.SetActive( false );
		tenkoMgr.SetActive( false );
		tenkoSerihuObj.SetActive( false );
		chargeGacha.OnCreate( UILayer.LAYER_MIDDLE );
		chargeGacha.OnOpen( ANIME.SPREAD );

		// 準備完了を領土演出ガチャに伝える
		if( this.finishPreparingCallbackFunc != null ) { this.finishPreparingCallbackFunc(); }
	}

	/// <summary>
	/// チケットガチャ終了の確認ダイアログが閉じた時に呼ばれる処理
	/// </summary>
	private void FinishErrDlgFromTerritoryBanner( ConfirmDialog.E_BTN btn )
	{
		// 呼び出し先のスクリプトに伝える
		if( this.finishPreparingCallbackFunc != null ) { this.finishPreparingCallbackFunc(); }
	}
	//===============================

	/// <summary>
	/// チケットガチャのバナー画像のURLを取得する
	/// </summary>
	private void GetTicketGachaBannerURL()
	{
		// Requests the banner for the ticket at vLotDataIndex; the answer comes back through one
		// of the two callbacks.
		ushort ticketID = DataManager.GetVLot().GetTicketID( vLotDataIndex );
		NetUtil.TicketBannerURL(
			ticketID,
			new TQProtocolManager.CallBackProtocol( CB_TICKET_BANNER_URL_SUCCESS ),
			new TQProtocolManager.CallBackProtocol( CB_TICKET_LOT_FAILED ) );

		// Moving to WAIT_SUCCESS stops OnUpdate from sending the same request again on the next
		// frame.
		this.bannerState = GachaManager.E_GET_BANNER_URL_STATE.WAIT_SUCCESS;
	}

	/// <summary>
	/// チケットガチャのバナー画像URLを取得できた時の処理
	/// </summary>
	private bool CB_TICKET_BANNER_URL_SUCCESS( Proto _proto, object _param )
	{
		// The data for this index goes to the ticket gacha before the index advances, and OnUpdate
		// then decides whether another ticket remains. With a TicketNum of 3, requests are sent
		// for indices 0, 1 and 2 before the state reaches FINISH.
		NetUtil.CB_TICKET_BANNER_URL_SUCCESS( _proto, _param );
		this.ticketGacha.SetTicketGachaData( vLotDataIndex );
		vLotDataIndex += 1;

		this.bannerState = GachaManager.E_GET_BANNER_URL_STATE.SUCCESS;
		return true;
	}

	/// <summary>
	/// チケットガチャに切り替える
	/// </summary>
	private void ChangeToTicketGacha()
	{
		// Reached from FINISH in OnUpdate. It resets the index and the state for the next fetch
		// and undoes the loading display and the event pause set when the fetch began.
		this.vLotDataIndex = 0;
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );
		parentObj.SetActive( false );
		tenkoMgr.SetActive( false );
		tenkoSerihuObj.SetActive( false );
		ticketGacha.OnCreate( UILayer.LAYER_MIDDLE );
		ticketGacha.OnOpen( ANIME.SPREAD );
		this.bannerState = GachaManager.E_GET_BANNER_URL_STATE.NONE;

		// 準備完了を領土演出ガチャに伝える
		if( this.finishPreparingCallbackFunc != null ) { this.finishPreparingCallbackFunc(); }
	}

	/// <summary>
	/// バナーURLを取得するのに失敗した場合
	/// </summary>
	private bool CB_TICKET_LOT_FAILED( Proto _proto, object _param )
	{
		// Returns the fetch to idle at index 0, removes the loading display, shows the network
		// error carried in the JSON pack, and then returns the result of the shared failure
		// handler.
		this.vLotDataIndex = 0;
		//通信中を解除
		UIManager.Instance.SetDispNowLoading( false );
		UIManager.SetEventNotification( true );

		JSONPack		pack = (JSONPack)_param;
		NetErrorDialog.NotifyDialog( pack, null );

		this.bannerState = GachaManager.E_GET_BANNER_URL_STATE.NONE;
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// 課金メニューを閉じた時の処理
	/// </summary>
	private void ClosePurchaseDialog()
	{
		tenkoMgr.SetActive( true );
		tenkoSerihuObj.SetActive( true );
	}

	bool OnCreateMsg( string msg, bool isYS, UILayer lyr = UILayer.LAYER_FRONT )
	{
		// Only one message dialog can exist at a time: while menuRoot is set this returns false,
		// and DeactiveMenu clears menuRoot so a new dialog can be built.
		if ( menuRoot != null ) { return false; }

		DecidePutInfo( string.Empty, lyr );

		// 黒マスク
		{
			// A black mask centered at 270,480 and sized 540x748 sits behind the window, drawn at
			// the shared disable alpha.
			var layout		= new UILayoutActiveSprite( lyr, "fadeMask"
													, 270, 480, 540, 748 );
			layout.uiAtlas	= AtlasManager.Instance.GetCommonAtlas();
			GameObject obj	= UIManager.Instance.CreateActiveSprite( layout, null, UISprite.Type.Simple );
			UISprite aspr	= obj.GetComponent<UISprite>();
			aspr.color		= Color.black;
			aspr.alpha		= UIManager.Instance.DisableMaskAlpha;
			UIManager.RelateParentChild( menuRoot, obj, true );
		}

		// ダイアログ背景
		{
			var layout = new UILayoutSprite( lyr, "com_win_hanyou", 16, 370, 508, 222, true );
			layout.uiAtlas	= AtlasManager.Instance.GetCommonAtlas();
			layout.uiPivot	= UIWidget.Pivot.TopLeft;
			GameObject winObj = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( menuRoot, winObj, false );
		}

		// 本文
		{
			float x = 66, y = 420;
			var layout = new UILayoutLabel( lyr, msg, 24,
										   (int) x, (int) y );
			layout.uiPivot = UIWidget.Pivot.Left;
			GameObject obj = UIManager.Instance.CreateLabel( layout, null );
			UIManager.RelateParentChild( menuRoot, obj, false );
		}

		// OKボタン
		{
			string req = "com_btn_ys_00";
			GameObject okBtnObj = null;
			{
				// The OK button calls ClickedOKBtn, which closes the dialog with the current
				// animeType and CloseAnimeEnd.
				var btnLayout	= new UILayoutButton( lyr, req, gameObject, "ClickedOKBtn", 192, 516, 156, 63, E_SE.CMN_CHOICE );
				btnLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
				btnLayout.uiPivot = UIWidget.Pivot.TopLeft;
				okBtnObj		= UIManager.Instance.CreateButton( btnLayout, null, UISprite.Type.Sliced );
				UIManager.RelateParentChild( menuRoot, okBtnObj, false );
			}

			float x = 270, y = 544;
			string okText = SysMsgManager.GetMsg( E_SYS_MSG.BTN_CONFIRM );
			var layout	= new UILayoutLabel( lyr, okText, 28, (int) x, (int) y, UILabelEffect.OUTLINE, Color.black );
			GameObject okTextObj = UIManager.Instance.CreateLabel( layout, null );
			UILabel okText2	= okTextObj.GetComponent<UILabel>();
			okText2.color	= Color.white;
			UIManager.RelateParentChild( okBtnObj, okTextObj, false );
		}
		
		OnOpen( ANIME.SPREAD );
		
		return true;
	}
	
	void ClickedOKBtn()
	{
		OnClose( animeType, "CloseAnimeEnd" );
	}

	void CreateImpossibleGacha()
	{
		// ==============
		int x = 40, y = 380;

		// Every part is placed by its center, x + width / 2, so the 460x200 window at 40,380 is
		// centered at 270,480.
		objImpossibleMsg		= new GameObject( "ImpossibleMsgBase" );
		int width = 460, height = 200;
		var layout = new UILayoutSprite( UILayer.LAYER_FOREFRONT, "com_win_hanyou", x + width / 2, y + height / 2, width, height, false );
		UIAtlas atlas = AtlasManager.Instance.GetCommonAtlas();
		layout.uiAtlas = atlas;
		GameObject hanyouObj = UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Sliced );
		// 子供になる(相対位置はそのまま)
		objImpossibleMsg.transform.parent = hanyouObj.transform.parent;
		objImpossibleMsg.transform.localPosition = new Vector3( 0, 0, 0 );
		objImpossibleMsg.transform.localScale = new Vector3( 1, 1, 1 );
		hanyouObj.transform.parent = objImpossibleMsg.transform;
		
		// 上限オーバーのメッセージ
		y += 40;
		x += 35;
		int txtsize = 25;
		string cancelTxt = SysMsgManager.GetMsg( E_SYS_MSG.GTY_ERR_JYOUGEN_OVER );
		var layout2 = new UILayoutLabel( UILayer.LAYER_FOREFRONT, cancelTxt, txtsize, x, y );
		GameObject txtObj = UIManager.Instance.CreateLabel( layout2, null );
		// 子供になる(相対位置はそのまま)
		txtObj.transform.parent = objImpossibleMsg.transform;
		// After these shifts the OK button's top-left is 215,510, which centers the 100x52 button
		// at 265,536.
		y += 90;
		x += 140;
		
		// OKボタン
		{
			width  = 100;
			height = 52;
			GameObject clrBtn = null;
			{
				width  = 100;
				height = 52;
				var layout3	= new UILayoutButton( UILayer.LAYER_FOREFRONT, "com_btn_ys_00", gameObject, "ClickedOKButton", x + width / 2, y + height / 2, width, height, E_SE.CMN_CHOICE);
				UIAtlas atlas2		= AtlasManager.Instance.GetCommonAtlas();
				layout3.uiAtlas	= atlas2;
				clrBtn		= UIManager.Instance.CreateButton( layout3, null, UISprite.Type.Sliced );
				// 子供になる(相対位置はそのまま)
				clrBtn.transform.parent = objImpossibleMsg.transform;
			}
			{
				int		okTextSize = 28;
				string okTxt = SysMsgManager.GetMsg( E_SYS_MSG.BTN_CONFIRM );
				var layout4 = new UILayoutLabel( UILayer.LAYER_FOREFRONT, okTxt, okTextSize, x + width / 2, y + height / 2 );
				GameObject okTxtObj  = UIManager.Instance.CreateLabel( layout4, null );
				okTxtObj.transform.parent = clrBtn.transform;
			}
		}
		// ==============
	}

	private void ClickedGachaBackBtn()
	{
		// Each gacha's back button calls this; it shows the top menu again and recomputes the
		// values that can differ from when the menu was built.
		parentObj.SetActive( true );
		tenkoMgr.SetActive( true );
		tenkoSerihuObj.SetActive( true );

		//------------
		int		needD	= DataManager.Instance.adjust_param.GetValue( E_PARAM.GTY_MURYOU_ONETIME );
		// When friendship is below the cost of one draw, the free button and the count are tinted
		// gray.
		if ( (long)DataManager.GetVPlayer().Friendship < needD ) {
			SetButtonColor( freeGachaButton, false );
			drawNumUILabel.color = Color.gray;
		}
		else {
			SetButtonColor( freeGachaButton, true );
			drawNumUILabel.color = UIManager.Instance.defaultWhite;
		}
		// Uses the same count rule as CreateTopMenu: above 99 shows 99 plus the suffix at the
		// narrowed scale and plus position; otherwise the default scale and position are restored,
		// which undoes an earlier squeeze.
		int freeNeed = (int)DataManager.GetVPlayer().Friendship / needD;
		string freeTxt;
		freeTxt = Mathf.Min( freeNeed, 99 ).ToString();
		drawNumUILabel.text = freeTxt;
		if ( freeNeed > 99 ) {
			drawNumUILabel.text += SysMsgManager.GetMsg( E_SYS_MSG.SHOP_MITAMA_ADD_PLUS );
			drawNumUILabel.gameObject.transform.localScale = new Vector3( drawNumDefScale.x * 0.75f, drawNumDefScale.y, drawNumDefScale.z );
			drawNumUILabel.gameObject.transform.localPosition = new Vector3( drawNumPlusDefPos.x, drawNumPlusDefPos.y, drawNumPlusDefPos.z );
		}
		else {
			drawNumUILabel.gameObject.transform.localScale = new Vector3( drawNumDefScale.x, drawNumDefScale.y, drawNumDefScale.z );
			drawNumUILabel.gameObject.transform.localPosition = new Vector3( drawNumDefPos.x, drawNumDefPos.y, drawNumDefPos.z );
		}
		//------------
		
		hougyokuGachaBtn.spriteName = "com_btn_00_00";
		// チケットガチャボタンの状態を設定
		//----------
		bool isTicketGacha = TicketGacha.IsOpenTicketGacha();
		// The ticket button is grayed while the ticket gacha is closed or any tutorial is running.
		if ( !isTicketGacha || TutorialManager.IsTutorial() )
		{
			SetButtonColor( ticketGachaButton, false );
		}
		else {
			SetButtonColor( ticketGachaButton, true );
		}

		// 宝玉ガチャのチュートリアル中は矢印を表示する
		if ( TutorialManager.TutorialProgress == eTutorial.GACHA_USE_HOUGYOKU )
		{
			// The arrow goes to the same spot as in SetTutorialTreat, over the hougyoku row.
			tutArrow.SetArrowPosition( new Vector2( 270.0f, 390.0f ) );
			tutArrow.SetEnable( true );
		}
	}
	
	/// <summary>
	/// 宝玉の課金ボタンのコールバック関数
	/// </summary>
	private void ClickedPurchaseYesNo( bool isYes )
	{
		if ( isYes == true )
		{
			UIManager.Instance.CreatePurchaseMenu( null, ClosePurchaseDialog );
		}
		else
		{
			tenkoMgr.SetActive( true );
			tenkoSerihuObj.SetActive( true );
		}
	}
	
	void OnDestroy()
	{
		Destroy( tenkoObj );
		Destroy( parentObj );
	}

	/// <summary>
	/// メニューを削除
	/// </summary>
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();

		// Destroying menuRoot also removes the mask, window, text and OK button that OnCreateMsg
		// built under it, and nulling it lets OnCreateMsg run again.
		Destroy( menuRoot );
		menuRoot = null;
	}

	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	public MenuBase.RETCODE OnUpdate()
	{
		// ガシャクラスの更新
		if( freeGacha != null ) { freeGacha.OnUpdate(); }
		if( chargeGacha != null ) { chargeGacha.OnUpdate(); }
		if( ticketGacha != null ) { ticketGacha.OnUpdate(); }

		//=========================
		// チケットガチャのバナーURLを取得するための処理群
		switch ( bannerState )
		{
		// Only REQUEST_NET_CONNECTION, SUCCESS and FINISH act; NONE, WAIT_SUCCESS and FAIL do
		// nothing, so a pending request is left to its callbacks.
		case GachaManager.E_GET_BANNER_URL_STATE.NONE:
			break;
		case GachaManager.E_GET_BANNER_URL_STATE.REQUEST_NET_CONNECTION:
			GetTicketGachaBannerURL();
			break;
		case GachaManager.E_GET_BANNER_URL_STATE.WAIT_SUCCESS:
			break;
		case GachaManager.E_GET_BANNER_URL_STATE.SUCCESS:
			// The success callback has already advanced vLotDataIndex, so this compares the next
			// index with the ticket count.
			if( vLotDataIndex < DataManager.GetVLot().TicketNum ){
				this.bannerState = GachaManager.E_GET_BANNER_URL_STATE.REQUEST_NET_CONNECTION;
			}else {
				this.bannerState = GachaManager.E_GET_BANNER_URL_STATE.FINISH;
			}
			break;
		case GachaManager.E_GET_BANNER_URL_STATE.FAIL:
			break;
		case GachaManager.E_GET_BANNER_URL_STATE.FINISH:
			ChangeToTicketGacha();
			break;
		}
		//=========================

		RETCODE	result = RETCODE.START;
		// The result always stays START; the only state handled is CLOSE, which tears down the
		// message dialog.
		switch (menuState)
		{
		case STATE.CLOSE:
			DeactiveMenu();
			break;
		}
		
		return result;
	}

	void Update()
	{
		// Checked every frame while a tutorial runs and EventManager.IsDestroy returns true, so
		// the hougyoku selection step can begin as soon as both conditions hold.
		if ( TutorialManager.IsTutorial() && EventManager.IsDestroy() )
		{
			CheckTutorial();
		}
	}
}
