/*
 * Builds a menu with one button per active area, plus a caution button that opens a web view. Each
 * area button opens a serial-code display for its index once the player's SerialCodeNum is above
 * that index. OnCreate lays out sprites, labels and the scroll list under menuRoot and animeRoot,
 * then leaves the menu hidden in START, and OnUpdate drives the START, NORMAL and CLOSE states. In
 * NORMAL, UpdateDialog runs the OtherMenuSerialCodeInfo component while bShowCode is set and keeps
 * this menu hidden until that component reports CLOSE. The bShowCode flag also blocks the back and
 * serial buttons, so only one code view is open at a time.
 */
using UnityEngine;

/// <summary>
/// シリアルコード出力メニュー.
/// </summary>
public class OtherMenuSerialCodeOutputTop : OtherMenuUIBase
{
	// 表示する最大項目数.
	private const int MAX_DISP_NUM = 4;
	
	/// <summary>
	/// Code display component added once in OnCreate and reused for every entry. UpdateDialog
	/// drives it and DeactiveMenu destroys it, so it is null from then until OnCreate runs again.
	/// </summary>
	private OtherMenuSerialCodeInfo			objInfo;
	private UIScrollList	scrollList;

	/// <summary>
	/// Kept so the caution handler can hide the button while its web view is open, and
	/// RestoreCautionBtn can show it again.
	/// </summary>
	private GameObject		objCautionBtn;

	/// <summary>
	/// True from the moment a serial entry opens objInfo until objInfo reports CLOSE. While it is
	/// set, the back and serial buttons do nothing and the menu root stays hidden.
	/// </summary>
	private bool			bShowCode = false;
	
	/// <summary>
	/// OnCreate( NEWの時使用 )
	/// </summary>
	public override void
	OnCreate( string title, UILayer lyr = UILayer.LAYER_REAR )
	{
		DecidePutInfo( title, lyr );
		
		// メニュールート.
		menuRoot.name = "OtherMenuSerialCodeOutputTopRoot";
		
		// 背景.
		UILayoutSprite	layoutBack = new UILayoutSprite(
												UILayer.LAYER_MIDDLE,
												"etc_bg",
												0, 0,
												false );
		layoutBack.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject		objBack = UIManager.Instance.CreateSprite( layoutBack );
		
		// Places menuRoot beside the background sprite with an identity local transform, then
		// makes the background its child, so the whole screen is shown, hidden and destroyed
		// through menuRoot.
		menuRoot.transform.parent = objBack.transform.parent;
		menuRoot.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		menuRoot.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		UIManager.RelateParentChild( menuRoot, objBack );
		
		// ヘッダ.
		int posSprX = 62;
		int posSprY = 99;
		UILayoutSprite	layoutTitle = new UILayoutSprite(
												UILayer.LAYER_MIDDLE,
												"com_prt_title_base",
												posSprX, posSprY,
												true );
		layoutTitle.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objTitleSpr = UIManager.Instance.CreateSprite( layoutTitle );
		UIManager.RelateParentChild( menuRoot, objTitleSpr );						
		
		int posTitleX = 270;
		int posTitleY = 124;
		
		UILayoutLabel layoutTitleLabel = new UILayoutLabel( 
											UILayer.LAYER_MIDDLE,
											SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_SERIAL_KIWAMI2 ),
											24,
											posTitleX,
											posTitleY,
											UILabelEffect.OUTLINE,
											Color.white );
		GameObject objTitleLabel = UIManager.Instance.CreateLabel( layoutTitleLabel );
		UIManager.RelateParentChild( menuRoot, objTitleLabel );

		// 枠
		int posBaseX = 16;
		int posBaseY = 173;
		int baseWidth = 508;
		int baseHeight = 210;

		// Layout positions here are centres, found as the top-left corner plus half the size: 16 +
		// 508/2 = 270 and 173 + 210/2 = 278 for this frame.
		UILayoutSprite	layoutBase = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_win_hanyou",
			posBaseX + baseWidth/2, posBaseY + baseHeight/2,
			baseWidth, baseHeight,
			true );
		GameObject objBase = UIManager.Instance.CreateSprite( layoutBase, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, objBase );

		int posDescriptionLabelX = 50;
		int posDescriptionLabelY = 198;
		int descriptionWidth = 440;
		int descriptionHeight = 92;

		string descriptionText = SysMsgManager.GetMsg( E_SYS_MSG.SONOTA_SERIAL_KIWAMI_DESCRIPTION );
		UILayoutLabel layoutDescriptionLabel = new UILayoutLabel( 
			UILayer.LAYER_FRONT,
			descriptionText,
			20,
			posDescriptionLabelX, 
			posDescriptionLabelY + descriptionHeight/2,
			descriptionWidth, descriptionHeight  );
		
		layoutDescriptionLabel.uiPivot = UIWidget.Pivot.Left;
		
		GameObject objDescriptionLabel = UIManager.Instance.CreateLabel( layoutDescriptionLabel, null );
		UILabel descriptionLabelUILabel = objDescriptionLabel.GetComponent<UILabel>();
		descriptionLabelUILabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild( animeRoot, objDescriptionLabel );

		int posBtnX = 162;
		int posBtnY = 307;
		int width = 216;
		int height = 64;
		
		GameObject objButton = null;

		// The button calls OnClickedCaution on this object by name, so renaming that method breaks
		// the link.
		UILayoutButton layoutButton = new UILayoutButton( UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject, "OnClickedCaution",
		                                                 posBtnX + width/2, posBtnY+height/2, width, height, E_SE.CMN_CHOICE );

		layoutButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

		objButton = UIManager.Instance.CreateButton( layoutButton, null, UISprite.Type.Sliced);
		objCautionBtn = objButton;
		UIManager.RelateParentChild( animeRoot, objButton );

		int labelPosX = 0;
		int labelPosY = 0;
		string label = SysMsgManager.GetMsg( E_SYS_MSG.BTN_KIWAMI_ATTENTION );
		int labelFontSize = 28;
		UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                              label,
		                                              labelFontSize, labelPosX, labelPosY, UILabelEffect.OUTLINE, Color.black);
		layoutLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject objLabel = UIManager.Instance.CreateLabel( layoutLabel, objButton );
		UILabel uiLabel = objLabel.GetComponent<UILabel>();
		uiLabel.color = Color.white;

		// Scroll list作成
		int nItemWidth = 450;						// アイテムサイズの横幅.
		int nItemHeight = 108;							// アイテムサイズの縦幅.

		int posX = 0;
		int posY = 388;
		int width2 = 582;
		int height2 = 446;

		// The list area is centred at (0 + 582/2, 388 + 446/2) = (291, 611), and the 450 by 108
		// items are added to it in the loop below.
		UILayoutScrollList layoutScrollList = new UILayoutScrollList( UILayer.LAYER_MIDDLE,
		                                                              UIDirection.VERTICAL,
		                                                              posX + width2/2, posY + height2/2,
		                                                              width2, height2,
		                                                              nItemWidth, nItemHeight,
		                                                              false,
		                                                              -47,
		                                                              false,
		                                                              true
		                                                              );

		GameObject objScrollList = UIManager.Instance.CreateScrollList( layoutScrollList, null, UISprite.Type.Sliced );
		scrollList = objScrollList.GetComponent<UIScrollList>();
		UIManager.RelateParentChild( animeRoot, objScrollList );

		// 開放済みエリア数を数える.
		int acvCompCnt = 0;
		// Counts territories from index 1 upward and stops at the first inactive one, so only an
		// unbroken run counts. For example, with 1 to 3 active and 4 inactive the count is 3, even
		// if 5 is active. Index 0 is never checked.
		for( int i=1; i<DataManager.GetArrayTerritory().NUM; ++i )
		{
			if( ! DataManager.GetTerritory( i ).ActiveF )
				break;

			acvCompCnt++;
		}

		// One button per counted area, where button i stands for area i + 1. Each button is placed
		// 106 pixels below the previous one: for i = 2, its top is 230 + 212 = 442.
		for( int i=0; i<acvCompCnt; ++i )
		{
			int itemStep = 106;
			posBtnX = 76;
			width = 404;
			height = 108;

			posBtnY = 230 + ( itemStep * i );

			GameObject objItem = null;

			// Entries below SerialCodeNum use the com_btn_00_00 look, and later ones use
			// com_btn_00_01 and are made inert further down. For example, with SerialCodeNum 2 and
			// 3 areas, buttons 0 and 1 are live and button 2 is not.
			string achieveStr = i < DataManager.GetVPlayer().SerialCodeNum ? "com_btn_00_00" : "com_btn_00_01";
			// The handler name is built from the index, so button i calls ClickedSerialBtn_i,
			// which is why the numbered methods below exist.
			UILayoutButton layoutAchieveButton = new UILayoutButton( UILayer.LAYER_MIDDLE, achieveStr, gameObject, "ClickedSerialBtn_" + i,
			                                                 posBtnX + width/2, posBtnY+height/2, width, height, E_SE.CMN_CHOICE );

			layoutAchieveButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			layoutAchieveButton.EffectType = UIButtonEffect.EffectType.START;

			objItem = UIManager.Instance.CreateButton( layoutAchieveButton, null, UISprite.Type.Simple);
			objItem.name = i.ToString();
			UIManager.RelateParentChild( animeRoot, objItem );

			labelPosX = 0;
			labelPosY = -2;
			// The message gets the one-based area number, so button 0 shows 1.
			string msg = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.CMD_KIWAMI_CONDITIONS_1 ), i+1 );

			labelFontSize = 28;
			layoutLabel = new UILayoutLabel( UILayer.LAYER_MIDDLE,
			                                              msg,
			                                              labelFontSize, labelPosX, labelPosY);
			layoutLabel.uiPivot = UIWidget.Pivot.Center;
			UIManager.Instance.CreateLabel( layoutLabel, objItem );

			// エリア画像
			int heroPosX = -46 - ( width / 2 );
			int heroPosY = 0 - ( height / 2 );
			int heroWidth = 100;
			int heroHeight =  100;
			
			UILayoutSprite	layoutHero = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"qst_btn_area_" + (i + 1).ToString("00"),
				heroPosX, heroPosY,
				heroWidth, heroHeight,
				false );
			layoutHero.uiPivot = UIWidget.Pivot.TopLeft;
			layoutHero.uiAtlas = UIManager.Instance.UISceneAtlas;
			GameObject objHero = UIManager.Instance.CreateSprite(
				layoutHero,
				objItem,
				UISprite.Type.Simple );

			// Entries that are not yet available lose the press effect and play the COMMON_END
			// sound, and ClickedSerialBtnBase also ignores their index.
			if( i >= DataManager.GetVPlayer().SerialCodeNum )
			{
				UIButtonEffect buttonEffect = objItem.GetComponent<UIButtonEffect>();
				buttonEffect.SetEffectType( UIButtonEffect.EffectType.NONE );

				UIButtonInteract buttonInteract = objItem.GetComponent<UIButtonInteract>();
				buttonInteract.SetSeLabel( E_SE.COMMON_END );
			}

			// listに追加.
			scrollList.AddItem( objItem );
		}

		// ScrollView作成.
		scrollList.DispStart();
		// Called after every item is added, so the count it checks matches the list contents.
		CheckListScroll( acvCompCnt );

		// 戻るボタン作成.
		CreateBackBtn( "OnClickedBackButton", menuRoot );
		
		// Added after the layout, once per OnCreate. The component stays idle until a serial entry
		// calls its OnCreate.
		objInfo = gameObject.AddComponent<OtherMenuSerialCodeInfo>();
		
		// 待機状態にする
		menuRoot.SetActive( false );
		// The menu starts hidden in START, and OnUpdate calls OnOpen each frame for as long as the
		// state stays START.
		menuState = STATE.START;
	}

	/// <summary>
	/// ListにItemが足らないならスクロールできなくする.
	/// </summary>
	/// <param name="_nListNum">アイテム生成数.</param>
	private void
	CheckListScroll( int _nListNum )
	{
		// 最大表示数以下の時(スクロールの必要はない).
		if( _nListNum <= MAX_DISP_NUM )
		{
			// ScrollView関連をなしにする.
			Transform trans_ScrollView = scrollList.transform.FindChild( "ListView" ).FindChild( "ScrollView" );
			// When there are MAX_DISP_NUM (4) entries or fewer, dragging is switched off and both
			// scrollbar sprites are hidden. For example, 3 areas give a fixed list, while 5 keep
			// scrolling.
			if( trans_ScrollView != null )
			{
				UIScrollView uiScroll_ScrollView = trans_ScrollView.GetComponent<UIScrollView>();
				uiScroll_ScrollView.enabled = false;
			}
			Transform trans_Scrollbar_Background = scrollList.transform.FindChild( "scrollbar" ).FindChild( "Background" );
			UISprite uiSprite_Scrollbar_Background = trans_Scrollbar_Background.gameObject.GetComponent<UISprite>();
			uiSprite_Scrollbar_Background.gameObject.SetActive( false );
			
			Transform trans_Scrollbar_Foreground = scrollList.transform.FindChild( "scrollbar" ).FindChild( "Foreground" );
			UISprite uiSprite_Scrollbar_Foreground = trans_Scrollbar_Foreground.gameObject.GetComponent<UISprite>();
			uiSprite_Scrollbar_Foreground.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Opens the caution web view only while the button is shown, then hides the button. Both
	/// dialog callbacks run RestoreCautionBtn, so a second press cannot open another web view on
	/// top.
	/// </summary>
	private void OnClickedCaution()
	{
		if( objCautionBtn.activeSelf )
		{
			UIManager.Instance.CreateWebViewDialog(
				WebViewManager.Instance.getURLString( WebViewManager.E_URL_TYPE.e_TYPE_KIWAMI, uint.MaxValue, 0 ),
				SysMsgManager.GetMsg( E_SYS_MSG.BTN_KIWAMI_ATTENTION ),
				RestoreCautionBtn, RestoreCautionBtn );

			objCautionBtn.SetActive( false );
		}
	}

	private void
	RestoreCautionBtn()
	{
		objCautionBtn.SetActive( true );
	}

	/// <summary>
	/// 戻るボタン.
	/// </summary>
	private void
	OnClickedBackButton()
	{
		// Back is ignored outside NORMAL and while a code view is open, so it cannot close this
		// menu underneath objInfo.
		if( menuState != STATE.NORMAL )
			return;

		if( bShowCode )
			return ;
		

		// Names CloseAnimeEnd as the end callback; that method sets CLOSE, which OnUpdate then
		// reports as RETCODE.CLOSE.
		OnClose( ANIME.INVALID, "CloseAnimeEnd" );
	}
	
	/// <summary>
	/// Shared by the numbered handlers. It ignores clicks outside NORMAL, while a code view is
	/// open, or for an index at or past SerialCodeNum. Otherwise it opens objInfo for that index
	/// and sets bShowCode so UpdateDialog starts driving it.
	/// </summary>
	private void ClickedSerialBtnBase( int nID )
	{
		if( menuState != STATE.NORMAL )
			return;
		if( bShowCode )
			return ;

		if( nID >= DataManager.GetVPlayer().SerialCodeNum )
		{
			return;
		}
		objInfo.OnCreate( nID, string.Empty, UILayer.LAYER_REAR );
		bShowCode = true;
	}

	/// <summary>
	/// Each list button names its callback by index, and each of these handlers passes its own
	/// index on unchanged.
	/// </summary>
	private void ClickedSerialBtn_0()
	{
		ClickedSerialBtnBase( 0 );
	}

	private void ClickedSerialBtn_1()
	{
		ClickedSerialBtnBase( 1 );
	}
	
	private void ClickedSerialBtn_2()
	{
		ClickedSerialBtnBase( 2 );
	}
	
	private void ClickedSerialBtn_3()
	{
		ClickedSerialBtnBase( 3 );
	}

	private void ClickedSerialBtn_4()
	{
		ClickedSerialBtnBase( 4 );
	}

	private void ClickedSerialBtn_5()
	{
		ClickedSerialBtnBase( 5 );
	}

	private void ClickedSerialBtn_6()
	{
		ClickedSerialBtnBase( 6 );
	}

	private void ClickedSerialBtn_7()
	{
		ClickedSerialBtnBase( 7 );
	}

	private void ClickedSerialBtn_8()
	{
		ClickedSerialBtnBase( 8 );
	}

	private void ClickedSerialBtn_9()
	{
		ClickedSerialBtnBase( 9 );
	}

	
	/// <summary>
	/// コールバック関数
	/// </summary>
	/// <param name="btn">ボタンリクエスト種別( YES / NO ).</param>
	private void
	CallbackFunc( ConfirmDialog.E_BTN btn )
	{
	}
	
	/// <summary>
	/// Runs every NORMAL frame. While a code view is open, this menu is hidden again each frame and
	/// objInfo is updated. When objInfo returns CLOSE, the menu is shown again, objInfo's menu is
	/// deactivated and bShowCode is cleared, so the buttons respond once more.
	/// </summary>
	private void
	UpdateDialog()
	{
		if( bShowCode == false )
			return ;
		
		menuRoot.SetActive( false );
		
		RETCODE ret = objInfo.OnUpdate();
		if( ret == RETCODE.CLOSE )
		{
			menuRoot.SetActive( true );

			// コード出力側破棄
			objInfo.DeactiveMenu();
			bShowCode = false;
		}
	}
	
	/// <summary>
	/// メニュー非アクティブ化.
	/// </summary>
	public override void
	DeactiveMenu()
	{
		// Destroys both the menu root and the code display component, and nulls both fields.
		// OnCreate must run again before this menu is used.
		menuState = STATE.START;
		GameObject.Destroy( menuRoot );
		menuRoot = null;
		
		// コード詳細も
		GameObject.Destroy( objInfo );
		objInfo = null;
	}
	
	/// <summary>
	/// 戻るボタン押下(閉).
	/// </summary>
	protected override void
	CloseAnimeEnd()
	{
		// Turns UI event notification on and sets CLOSE, which OnUpdate turns into RETCODE.CLOSE.
		UIManager.SetEventNotification( true );
		menuState = STATE.CLOSE;
	}
	
	/// <summary>
	/// 更新処理.
	/// </summary>
	public new RETCODE
	OnUpdate()
	{
		// Because of the new modifier, this runs only through a reference typed as this class; a
		// call through a base-typed reference runs the base OnUpdate. It returns START in every
		// state except CLOSE.
		RETCODE ret	= RETCODE.START;
		switch( menuState )
		{
		case STATE.START:
			OnOpen( ANIME.START );
			break;
		
		case STATE.NORMAL:
			UpdateDialog();
			break;
		
		case STATE.CLOSE:
			ret = RETCODE.CLOSE;
			break;
		
		default:
			break;
		}
		return( ret );
	}
}
