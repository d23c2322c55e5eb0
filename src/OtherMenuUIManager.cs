/*
 * Builds and runs the "other menu" screen: a scrollable list of up to ten buttons over a
 * background, a title bar and a weather panel, where each button opens a sub-menu component
 * attached to the same GameObject. OnCreate must run before Initialize, OnUpdate or any click,
 * because it creates every object those methods touch. OtherMenuState acts as a single-slot lock.
 * It rests at MAX_COMMAND while the list is idle, and a ClickedMenuBtn_N handler moves it to one
 * sub-menu state and hides the list. Each frame OnUpdate forwards to that sub-menu until it
 * returns CLOSE, which restores the list and resets the state. OnUpdate also refreshes the
 * friend-request and present badges from the player data every frame.
 */
using UnityEngine;


/// <summary>
/// OtherMenuUIManager
/// その他メニュー画面関連画面UIを管理 
/// </summary>
public class OtherMenuUIManager : OtherMenuUIBase {

	/// <summary>
	/// Weather frame sprite and its text label, both children of animeRoot; some flows hide and
	/// show them directly, in addition to toggling animeRoot.
	/// </summary>
	GameObject			objTenkoSpr;			//	天候背景
	GameObject			objTenkoLabel;			//	天候文字

	/// <summary>
	/// Found on or added to this GameObject in OnCreate and initialized at (478, 235); every later
	/// use checks it for null first.
	/// </summary>
	SceneTenkoManager	tenkoMgr;

	/// <summary>
	/// Lives under animeRoot; UpdateTitle replaces the whole object rather than editing its text.
	/// </summary>
	GameObject			objTitle;				//	タイトルラベル

	/// <summary>
	/// Sub-menu components added to this GameObject in OnCreate. Tutorial, rules, serial, advanced
	/// top and friend top are built there and only opened on click; config, player status, user
	/// info, present and invite get their OnCreate call when they are entered.
	/// </summary>
	OtherMenuTutorial			objMenuTuto;		// チュートリアル
	OtherMenuConfig				objMenuConfig;		// 設定
	OtherMenuPlayerStatus		objMenuPlayerStatus;// プレイヤーステータス
	OtherMenuUserInfo			objUserInfo;			// ユーザー情報
	OtherMenuRules				objmenuRules;			// ゲームルール
	OtherMenuSerialCode			objMenuSerial;		//	シリアルコード入力メニュー
	OtherMenuPresent			objMenuPresent;			//	プレゼント
	OtherMenuInvite				objMenuInvite;			//	フレンド招待
	OtherMenuAdvancedUserTop	objAdvancedTop;			//	機種変
	FriendMenuTop				objFriendMenuTop;		//	フレンドTOP

	/// <summary>
	/// Values 0 to 9 match the list index i and the handler ClickedMenuBtn_i; MAX_COMMAND (10)
	/// doubles as SELECT_MENU and marks the idle list, the only state in which clicks are accepted.
	/// </summary>
	protected enum OTHER_MENU_STATE
	{
		NEWS = 0,
		FRIEND,
		PRESENT,
		OPTION,
		TUTORIAL,
		STATUS,
		SERIAL,
		INVITE,// 招待メニュー
		MACHINECHANGE,//	機種変
		RULES,	// ゲームルール
		MAX_COMMAND,

		SELECT_MENU = MAX_COMMAND,
		MAX_STATE,
		INVALID = -1,

	};
	/// <summary>
	/// Starts at and returns to MAX_COMMAND; every click handler except the inquiry one ignores
	/// input unless it holds that value.
	/// </summary>
	private OTHER_MENU_STATE OtherMenuState =  OTHER_MENU_STATE.MAX_COMMAND ;

	/// <summary>
	/// When true, button 2 is wired to a handler named ClickedDebugPresent instead of
	/// ClickedMenuBtn_2.
	/// </summary>
	private static bool isDebugPresent = false;


	//	ユーザー情報
	bool		bUserInfo;

	/// <summary>
	/// Receives the button objects in OnCreate and is started by Initialize.
	/// </summary>
	UIScrollList						scrollList;

	//	フレンド申請・リクエストパラメータベース
	GameObject		objFriendRequestParamBase;

	//	プレゼント在庫
	GameObject		objPresentStockParamBase;
	/// <summary>
	/// Cached from the badges of buttons 1 and 2 so OnParamUpdate can rewrite them every frame
	/// without searching the hierarchy.
	/// </summary>
	UILabel			FriendRequestNumLabel;
	UILabel			PresentStockNumLabel;
	UILabel			PresentStockPlusNumLabel;

	//	アイコン名
	public string[] strIconName = new string[]
	{
		"etc_mrk_menu_00",
		"etc_mrk_menu_01",
		"etc_mrk_menu_02",
		"etc_mrk_menu_03",
		"etc_mrk_menu_04",
		"etc_mrk_menu_05",
		"etc_mrk_menu_06",
		"etc_mrk_menu_10",
		"etc_mrk_menu_07",
		"etc_mrk_menu_08",
	};

	//	メニューメッセージID
	E_SYS_MSG[] aeMsgID = new E_SYS_MSG[]
	{
		E_SYS_MSG.CMD_SONOTA_NEWS,			//	オススメ
		E_SYS_MSG.CMD_SONOTA_FRIEND,		//	フレンド
		E_SYS_MSG.CMD_SONOTA_PRESENT,		//	プレゼント
		E_SYS_MSG.CMD_SONOTA_OPTION,		//	オプション
		E_SYS_MSG.CMD_SONOTA_TUTORIAL,		//	チュートリアル
		E_SYS_MSG.CMD_SONOTA_STATUS,		//	ステータス
		E_SYS_MSG.CMD_LABEL_SONOTA_SERIAL,		//	シリアルコード
		E_SYS_MSG.CMD_SONOTA_INVITE,		//	フレンド紹介
		E_SYS_MSG.CMD_SONOTA_SUPORT,		//	お問い合わせ
		E_SYS_MSG.CMD_SONTA_RULES,		//	ゲームルール
	};


	/// <summary>
	/// プレゼント在庫プラスラベル作成
	/// </summary>
	GameObject CreatePresentStockPlusObj( RECTS16 rect, int num )
	{
		// The caller passes a count already capped at 99, and nothing rewrites this text later, so
		// the label keeps whatever it gets here.
		string strDraw = num.ToString() + GameString.GetAppString( GameString.AppString.PLUS );

		int fontSize = 24;
		// Anchored 33 right of the rect's left edge and at its vertical middle; for button 2 the
		// rect is (384, 460, 62, 62), giving (417, 491).
		POINTS16 drawPos = new POINTS16( (short)( rect.x + 33 ), (short)( rect.y + rect.h / 2 ) );

		GameObject PresentStockPlusObj = null;

		UILayoutLabel layout_label = new UILayoutLabel( UILayer.LAYER_FRONT, strDraw, fontSize, (int)drawPos.x, (int)drawPos.y, (int)( rect.w ), (int)( rect.h ) );
		PresentStockPlusObj = UIManager.Instance.CreateLabel( layout_label, null );

		//	ラベルコンポーネント取得
		UILabel label = PresentStockPlusObj.GetComponent<UILabel>();

		label.color = UIManager.Instance.defaultWhite;

		//	X方向にのみサイズを小さくする
		Vector3 scale = PresentStockPlusObj.transform.localScale;
		// Only X is shrunk to 75% so the wider count-plus text fits the badge.
		PresentStockPlusObj.transform.localScale = new Vector3( scale.x * 0.75f, scale.y, scale.z );

		return PresentStockPlusObj;
	}


	/// <summary> プレゼント在庫を更新 </summary>
	void UpdatePresentStockNum( uint nowNum )
	{
		//	プレゼント在庫数が３ケタ以上か
		if( nowNum > 99 )
		{
			//	99 + を表示
			PresentStockNumLabel.text = ((byte)99).ToString() + GameString.GetAppString( GameString.AppString.PLUS );
			// Above 99 the plus label is shown and the plain count label hidden, so 150 presents
			// display the plus label's text and the 99-plus string written just above stays
			// hidden; at 99 or below, e.g. 5, the count label shows "5" and the plus label is
			// hidden.
			PresentStockPlusNumLabel.gameObject.SetActive( true );
			PresentStockNumLabel.gameObject.SetActive( false );
		}
		//	２ケタか？
		else
		{
			PresentStockNumLabel.text = nowNum.ToString();
			PresentStockNumLabel.gameObject.SetActive( true );
			PresentStockPlusNumLabel.gameObject.SetActive( false );
		}
	}


	/// <summary>
	/// OnCreate this instance.
	/// </summary>
	public void OnCreate( )
	{

		// Rebuilding destroys the earlier root first, taking the previous screen objects under it
		// along.
		if( menuRoot != null )
		{
			Object.Destroy( menuRoot );
		}

		// menuRoot holds the background and animeRoot; everything under animeRoot is hidden while
		// a sub-menu is open, so the background stays visible.
		menuRoot = new GameObject( "OtherMenuRoot");
		animeRoot = new GameObject( "MenuWindowRoot" );
		UIManager.RelateParentChild( menuRoot, animeRoot, false );

		// A rebuilt screen starts idle and accepts clicks again.
		OtherMenuState =  OTHER_MENU_STATE.MAX_COMMAND ;
		bUserInfo =  false;// ユーザー情報

		{// 背景

			UILayoutSprite layout_sprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false );
			layout_sprite.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject cmnBG = UIManager.Instance.CreateSprite( layout_sprite, null, UISprite.Type.Simple );

			// menuRoot is moved under the parent the UI manager gave the background and reset to
			// zero position and unit scale; only then is the background put under it.
			menuRoot.transform.parent = cmnBG.transform.parent;
			menuRoot.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			menuRoot.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			UIManager.RelateParentChild( menuRoot, cmnBG, false );

		}

		{// タイトルバー

			//	タイトルバー作成
			int titleBarPosX = 62;
			int titleBarPosY = 99;

			UILayoutSprite layout_sprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", titleBarPosX, titleBarPosY, true );
			layout_sprite.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject commonBarObj = UIManager.Instance.CreateSprite( layout_sprite, null, UISprite.Type.Simple );

			UIManager.RelateParentChild( animeRoot, commonBarObj, false );

		}

		{// タイトルラベル

			int titlePosX = 270;
			int titlePosY = 124;

			UILayoutLabel layout_label = new UILayoutLabel( UILayer.LAYER_MIDDLE,
			                                               SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA ),
			                                               24, titlePosX, titlePosY,
			                                               UILabelEffect.OUTLINE, Color.white );
			objTitle = UIManager.Instance.CreateLabel( layout_label, null );
			UIManager.RelateParentChild( animeRoot, objTitle, false );

		}

		// 天候

		tenkoMgr = gameObject.GetComponent<SceneTenkoManager>();

		// Reusing an existing component keeps a rebuild from stacking a second weather manager.
		if(tenkoMgr == null){
			tenkoMgr = gameObject.AddComponent<SceneTenkoManager>();
		}
		tenkoMgr.Init( 478, 235 );

		{// 天候フレーム

			int posX = 62;
			int posY = 155;
			int width = 368;
			int height = 72;

			UILayoutSprite layout_sprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_tenko_message", posX, posY, width, height, true  );
			layout_sprite.uiPivot = UIWidget.Pivot.TopLeft;

			objTenkoSpr = UIManager.Instance.CreateSprite( layout_sprite, null, UISprite.Type.Sliced );

			UIManager.RelateParentChild( animeRoot, objTenkoSpr, false );

		}

		{// 天候文字

			int textPosX = 96;
			int textPosY = 191;

			string str = SysMsgManager.GetMsg( E_SYS_MSG.MENU_TENKO_OTHER );

			//	ラベル生成
			UILayoutLabel layout_label2 = new UILayoutLabel( UILayer.LAYER_MIDDLE, str, 20, textPosX, textPosY );
			layout_label2.uiPivot = UIWidget.Pivot.Left;

			objTenkoLabel = UIManager.Instance.CreateLabel( layout_label2, null );
			UILabel label = objTenkoLabel.GetComponent<UILabel>();

			label.color = UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild( animeRoot, objTenkoLabel, false );

		}

		{// スクロールリスト

			//	項目札 サイズ
			int selectCardWidth = 450;
			int selectCardHeight = 108;

			int slidableWidth = 30;							//	操作可能幅（余白）
			int slidableHeight = 230;						//	操作可能高さ（余白）

			// Mask width is 450 + 40 + 30 = 520 and height 630, so the list centre lands at (30 +
			// 260, 230 + 315) = (290, 545).
			int width = selectCardWidth + 40 + slidableWidth;	//	マスク幅
			int height = 630;

			//	メニュー一覧表示用スクロールリスト
			UILayoutScrollList layout_scroll_list = new UILayoutScrollList(	UILayer.LAYER_MIDDLE,
			                                                                UIDirection.VERTICAL,
			                                                                slidableWidth + width / 2,
			                                                                slidableHeight + height / 2,
			                                                                width,
			                                                                height,
			                                                                selectCardWidth,
			                                                                selectCardHeight,
			                                                                false,
			                                                                -13 );
			
			GameObject scrollListObj = UIManager.Instance.CreateScrollList( layout_scroll_list, null, UISprite.Type.Sliced );
			scrollList = scrollListObj.GetComponent<UIScrollList>();

			UIManager.RelateParentChild( animeRoot, scrollListObj, false );

			//	最大１０項目のリスト見出し作成
			for( int i=0; i < 10; ++i )
			{
				int objPitchY = 106;
				int objSizeX = 404;
				int objSizeY = 108;

				int posX = 76;
				// Rows are spaced 106 apart from y 230; row 3 starts at 548 and its button is
				// centred at (76 + 202, 548 + 54) = (278, 602).
				int posY = (int)( 230 + (int)i * objPitchY );

				//	項目オブジェクト
				GameObject playListItemObj = null;

				//	項目オブジェクト作成
				string btnName = (i == 2 && isDebugPresent) ? "ClickedDebugPresent" : ("ClickedMenuBtn_" + i);
				// The button is given this GameObject and the handler name, which matches one of
				// the ClickedMenuBtn_N methods below.
				UILayoutButton layout_button = new UILayoutButton(	UILayer.LAYER_MIDDLE, "com_btn_00_00", gameObject, btnName, (int)(posX + objSizeX/2), (int)(posY + objSizeY/2), objSizeX, objSizeY, E_SE.CMN_CHOICE );

				layout_button.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
				layout_button.EffectType = UIButtonEffect.EffectType.START;

				playListItemObj = UIManager.Instance.CreateButton( layout_button, null, UISprite.Type.Simple );

				//	オブジェクト名設定
				playListItemObj.name = i.ToString();

				//	文字
				int txtPosX = 0;
				int txtPosY = -2;
				// aeMsgID and strIconName are read in step with i, so both must hold at least ten
				// entries in button order.
				string txtStr = SysMsgManager.GetMsg( aeMsgID[ i ] );
				int txtSize = 28;
				UILayoutLabel layout_label2 = new UILayoutLabel( UILayer.LAYER_MIDDLE, txtStr, txtSize, txtPosX, txtPosY );
				layout_label2.uiPivot = UIWidget.Pivot.Center;

				//	テキスト描画
				UIManager.Instance.CreateLabel( layout_label2, playListItemObj );

				//	アイコン作成
				int iconPosX = -(objSizeX / 2) + 4;
				int iconPosY = 0;

				// Icon centre sits 4 inside the left edge of the 404-wide button, at x -198.
				UILayoutSprite layout_sprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, strIconName[ i ], iconPosX, iconPosY );
				layout_sprite.uiPivot = UIWidget.Pivot.Center;

				UIManager.Instance.CreateSprite( layout_sprite, playListItemObj, UISprite.Type.Simple );


				// Only the friend (1) and present (2) rows carry a count badge.
				if( i == 1 || i == 2 )
				{
					uint num = 0;

					//	フレンド申請の場合
					if( i == 1 )
					{
						num = DataManager.GetVPlayer().FriendRequestNum;
					}
					//	プレゼント在庫の場合
					else if( i == 2 )
					{
						//	プレゼント在庫は99件でストップ
						num = ( uint )Mathf.Min( ( int )DataManager.GetVPlayer().PresentsNum, 99 );
					}

					// Badge rect is x 460 - 76 = 384, y 18 below the row top, 62 square; for row 1
					// (posY 336) that is y 354.
					RECTS16 new_rect = new RECTS16( (short)( 460 - posX ), (short)( 18 + posY ), 62, 62 );

					//	ボタン上に新着アイコン
					GameObject aliveObj = CreateNewAlives( new_rect, (int)num );

					//	新着オブジェクト下の子要素で数値オブジェクト取得
					GameObject numObj = aliveObj.transform.Find("num").gameObject;

					//	項目ごとに、見出しの仕上げ
					switch( i )
					{
					//	フレンド申請
					case 1:

						//	フレンド申請パラメーターベース格納
						objFriendRequestParamBase = aliveObj;
						FriendRequestNumLabel = numObj.GetComponent<UILabel>();

						break;

					//	プレゼント在庫
					case 2:

						//	プレゼント在庫パラメーターベース格納
						objPresentStockParamBase = aliveObj;

						//	プレゼント在庫数ラベル格納
						PresentStockNumLabel = numObj.GetComponent<UILabel>();

						//	プレゼント在庫１００件超えを表すプラスラベル作成
						GameObject PresentStockPlusObj = CreatePresentStockPlusObj( new_rect, (int)num );
						//	新着オブジェクトベースオブジェクトにリレーション
						UIManager.RelateParentChild( aliveObj, PresentStockPlusObj, false );

						//	プレゼントプラスラベル格納
						PresentStockPlusNumLabel = PresentStockPlusObj.GetComponent<UILabel>();

						//	プレゼント所持数で初期化
						UpdatePresentStockNum( DataManager.GetVPlayer().PresentsNum );
						break;
					}

					// A zero count hides the whole badge; OnParamUpdate shows it again once the
					// count rises.
					if( num == 0 )
					{
						//	既読にしたパラメータは表示しない
						aliveObj.SetActive( false );
					}

					//	ボタンオブジェクトにリレーション
					UIManager.RelateParentChild( playListItemObj, aliveObj, false );
				}

				//	権限によるアイテムを表示するか判定
				bool isSpecialItemF = true;
				// Serial (6) and invite (7) rows exist only when the player's matching flag is
				// set; every other row is always added.
				switch (i) {
					//	シリアルコード入力
				case 6:
					//	管理者フラグ
					isSpecialItemF = DataManager.GetVPlayer().SerialCodeF;
					break;
					
					//	フレンド招待
				case 7:
					//	管理者フラグ
					isSpecialItemF = DataManager.GetVPlayer().FriendInviteF;
					break;
				}
				//	このアイテムを作成するか判定
				if( isSpecialItemF ){
					//	スクロールリストにアイテムオブジェクト追加
					scrollList.AddItem( playListItemObj );
				}
				else{
					// A rejected row is destroyed instead of added, so its handler cannot be
					// reached from the list.
					Object.Destroy(playListItemObj);
				}
			}
		}

		//	メニュー作成
		objMenuTuto 			= gameObject.AddComponent<OtherMenuTutorial>();
		// Every sub-menu is a component on this same GameObject and is drawn on LAYER_FRONT, above
		// the list's LAYER_MIDDLE objects.
		objMenuTuto.OnCreate	("OtherMenuTuto", UILayer.LAYER_FRONT );
		objMenuConfig 			= gameObject.AddComponent<OtherMenuConfig>();
		objMenuPlayerStatus 	= gameObject.AddComponent<OtherMenuPlayerStatus>();
		objUserInfo 			= gameObject.AddComponent<OtherMenuUserInfo>();
		objmenuRules 			= gameObject.AddComponent<OtherMenuRules>();

		objmenuRules.OnCreate	("OtherMenuRules", UILayer.LAYER_FRONT );


		objMenuSerial 			= gameObject.AddComponent<OtherMenuSerialCode>();
		objMenuSerial.OnCreate	("OtherMenuSerial", UILayer.LAYER_FRONT );

		objMenuPresent 			= gameObject.AddComponent<OtherMenuPresent>();
		objMenuInvite 			= gameObject.AddComponent<OtherMenuInvite>();
		
		objAdvancedTop			= gameObject.AddComponent<OtherMenuAdvancedUserTop>();
		objAdvancedTop.OnCreate	("OtherMenuAdvancedUserTop", UILayer.LAYER_FRONT );
		objFriendMenuTop		= gameObject.AddComponent<FriendMenuTop>();
		objFriendMenuTop.OnCreate("FriendMenuTop", UILayer.LAYER_FRONT );
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		// Requires OnCreate to have set scrollList.
		scrollList.DispStart();
	}

	/// <summary>
	/// Request the resource load.
	/// </summary>
	public void RequestResourceLoad(){

		//	カードリストページパーツ
		string ResName = AtlasManager.Instance.GetAtlasResourceName( AtlasManager.AtlasType.Type.AT_GRAPH );
		// Only requests the AT_GRAPH atlas asynchronously; nothing here waits for the load to
		// finish.
		AtlasManager.Instance.RequestResourceLoadAsync( ResName, AtlasManager.ResourceType.ATLAS );
	}
	
	/// <summary>
	/// 選択中のメニューを更新
	/// </summary>
	private MenuBase.RETCODE OnMenuUpdate( )
	{
		// ret is never changed, so the caller always receives START; closing is detected per state
		// below.
		MenuBase.RETCODE ret = MenuBase.RETCODE.START;

		
		// NEWS and the idle MAX_COMMAND state do nothing here; NEWS is ended by the web view
		// dialog's callback.
		switch( OtherMenuState )
		{
						
		case OTHER_MENU_STATE.NEWS:
			break;

		case OTHER_MENU_STATE.FRIEND:

			// While the friend menu stays open animeRoot is hidden every frame; on CLOSE the
			// weather parts that ClickedMenuBtn_1 hid directly are shown again along with the
			// list.
			MenuBase.RETCODE result = objFriendMenuTop.OnUpdate();
			if (result == MenuBase.RETCODE.CLOSE)
			{
				objFriendMenuTop.DeactiveMenu();
				OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;

				if( tenkoMgr != null ){
					tenkoMgr.SetActive(true);
				}

				objTenkoSpr.SetActive(true);
				objTenkoLabel.SetActive(true);
				animeRoot.SetActive( true );
			}
			else
			{
				animeRoot.SetActive( false );
			}
			break;

		case OTHER_MENU_STATE.PRESENT:

			// Present hid animeRoot once in ClickedMenuBtn_2, so only the CLOSE case touches it
			// here.
			result = objMenuPresent.OnUpdate();
			if (result == MenuBase.RETCODE.CLOSE)
			{
				objMenuPresent.DeactiveMenu();
				OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
				
				if( tenkoMgr != null ){
					tenkoMgr.SetActive(true);
				}
				objTenkoSpr.SetActive(true);
				objTenkoLabel.SetActive(true);
				animeRoot.SetActive( true );

			}
			break;


		case OTHER_MENU_STATE.OPTION:
			{
				result = objMenuConfig.OnUpdate();
				if (result == MenuBase.RETCODE.CLOSE)
				{
					// Restores the caption that ClickedMenuBtn_3 replaced with the option title.
					UpdateTitle( SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA ) );
					OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
					animeRoot.SetActive( true );
					objMenuConfig.DeactiveMenu();

					if( tenkoMgr != null ){
						tenkoMgr.SetActive(true);
					}
				}
				else
				{
					animeRoot.SetActive( false );
				}
			}
			break;

		case OTHER_MENU_STATE.TUTORIAL:
					result = objMenuTuto.OnUpdate();
					if (result == MenuBase.RETCODE.CLOSE)
					{
						objMenuTuto.DeactiveMenu();
						OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;

						if( tenkoMgr != null ){
							tenkoMgr.SetActive(true);
						}
						animeRoot.SetActive( true );

					}
			break;

		case OTHER_MENU_STATE.STATUS:

			// STATUS alternates between two screens: player status runs while bUserInfo is false
			// and user info while it is true.
			if( bUserInfo == false )
			{
				result = objMenuPlayerStatus.OnUpdate();
				if (result == MenuBase.RETCODE.CLOSE)
				{
					objMenuPlayerStatus.DeactiveMenu();

					// The status screen decides whether to move on to user info; if it does not,
					// the whole flow ends here.
					bUserInfo = objMenuPlayerStatus.bUserInfo();

					if( bUserInfo == false )
					{
						OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
						
						if( tenkoMgr != null ){
							// The weather view is torn down and rebuilt with the same (478, 235)
							// arguments as OnCreate before being shown.
							tenkoMgr.DestroyObject();
							tenkoMgr.Init( 478, 235 );
							tenkoMgr.SetActive(true);
						}

						objTenkoSpr.SetActive(true);
						objTenkoLabel.SetActive(true);
						animeRoot.SetActive( true );

					}
					else
					{
						// User info is built here and from then on runs through the branch below,
						// since bUserInfo is now true.
						objUserInfo.OnCreate("OtherMenuUserInfo", UILayer.LAYER_FRONT );
					}
				}
				else
				{
					// While player status is open, user info is deactivated every frame.
					objUserInfo.DeactiveMenu();
				}
			}
			
			//	ユーザー情報表示

			if(bUserInfo == true)
			{
				result = objUserInfo.OnUpdate();
				
				//	ユーザー情報を閉じた
				if (result == MenuBase.RETCODE.CLOSE)
				{
					// Closing user info rebuilds the status screen and returns to it rather than
					// leaving STATUS.
					objMenuPlayerStatus.OnCreate("OtherMenuPlayerStatus", UILayer.LAYER_FRONT );
					bUserInfo = false;
				}
			}

			break;

		case OTHER_MENU_STATE.SERIAL:
			{
				result = objMenuSerial.OnUpdate();
				if (result == MenuBase.RETCODE.CLOSE)
				{
					objMenuSerial.DeactiveMenu();
					OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
					
					if( tenkoMgr != null ){
						tenkoMgr.SetActive(true);
					}

					animeRoot.SetActive( true );


				}
			}
			break;

		case OTHER_MENU_STATE.INVITE:
					result = objMenuInvite.OnUpdate();
					
					//	終了するか
					if(result == MenuBase.RETCODE.CLOSE)
					{
					objMenuInvite.DeactiveMenu();
					OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
						
					if( tenkoMgr != null ){
						tenkoMgr.SetActive(true);
					}
					animeRoot.SetActive( true );
					}
			break;

		case OTHER_MENU_STATE.MACHINECHANGE:
				{
					result = objAdvancedTop.OnUpdate();					
					//	終了するか
					if(result == MenuBase.RETCODE.CLOSE)
					{
						objAdvancedTop.DeactiveMenu();
						OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
						
						if( tenkoMgr != null ){
							tenkoMgr.SetActive(true);
						}
						animeRoot.SetActive( true );

					}
				}
				break;

		
		case OTHER_MENU_STATE.RULES:
				{
					result = objmenuRules.OnUpdate();
					if (result == MenuBase.RETCODE.CLOSE)
					{
						objmenuRules.DeactiveMenu();
						OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
						
						if( tenkoMgr != null ){
							tenkoMgr.SetActive(true);
						}

						animeRoot.SetActive( true );
					}
				}
				break;

		}


		return ret;

	}

	public void OnParamUpdate()
	{
		uint num = 0;
		num = DataManager.GetVPlayer().FriendRequestNum;

		//	フレンド申請パラメーター描画（リクエストが来ているか）
		int DispMaxNew = 99;
		// Counts above 99 show as 99 followed by the app's plus string, so 120 requests become 99
		// plus; smaller counts show as is.
		string str = ( (DispMaxNew < num) ? ( DispMaxNew.ToString() + GameString.GetAppString( GameString.AppString.PLUS ) ) : num.ToString() );

		FriendRequestNumLabel.text = str.ToString();
		
		// At zero both the label and its badge base are hidden; any positive count shows them.
		if( num > 0 )
		{
			FriendRequestNumLabel.gameObject.SetActive(true);
			
			objFriendRequestParamBase.SetActive(true);
		}
		else
		{
			FriendRequestNumLabel.gameObject.SetActive(false);
			
			objFriendRequestParamBase.SetActive(false);
		}

		//	プレゼント所持数を取得
		num = DataManager.GetVPlayer().PresentsNum;

		//	プレゼント在庫を更新
		UpdatePresentStockNum( num );

		//	パラメータベース表示切り替え
		if( num > 0 )
		{
			// Visibility follows the uncapped present count, while UpdatePresentStockNum above
			// picks which label shows.
			objPresentStockParamBase.SetActive(true);
		}
		else
		{
			objPresentStockParamBase.SetActive(false);
		}

	}


	/// <summary>
	/// OnUpdate this instance.
	/// </summary>
	public MenuBase.RETCODE OnUpdate()
	{
		// The sub-menu runs first and the badges second, so the badges reflect player data after
		// the sub-menu's update.
		OnMenuUpdate();
		OnParamUpdate();

		// This screen never reports closing itself.
		return MenuBase.RETCODE.START;
	
	}
	
	/// <summary>
	/// Updates the title.
	/// </summary>
	/// <param name="str">String.</param>
	void UpdateTitle(string str)
	{
		// The label is destroyed and recreated at the same place and style as in OnCreate, again
		// under animeRoot.
		if( objTitle != null )
		{
			Object.Destroy( objTitle );
		}
		
		int titlePosX = 270;
		int titlePosY = 124;
		
		UILayoutLabel layout_label = new UILayoutLabel( UILayer.LAYER_MIDDLE,
		                                               str,
		                                               24, titlePosX, titlePosY,
		                                               UILabelEffect.OUTLINE, Color.white );
		objTitle = UIManager.Instance.CreateLabel( layout_label, null );
		UIManager.RelateParentChild( animeRoot, objTitle, false );
		
	}
	
	
	/// <summary>
	/// Clicks the btn_0.
	/// </summary>
	void ClickedMenuBtn_0( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			// Only the weather parts are hidden; animeRoot and the list stay up behind the web
			// view dialog.
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			objTenkoSpr.SetActive(false);
			objTenkoLabel.SetActive(false);

			// The same callback is passed for both dialog callbacks below, so either way of
			// closing the web view returns the screen to idle.
			OtherMenuState = OTHER_MENU_STATE.NEWS;
						
			//	リンク情報作成後送信
		UIManager.Instance.CreateWebViewDialog( WebViewManager.Instance.getURLString( WebViewManager.E_URL_TYPE.e_START , 0 , 0 ),
			                                       SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_NEWS),
			                                       CallBackMenuBtn_0,
												   CallBackMenuBtn_0,
			                                       UILayer.LAYER_FRONT );
		
		}
	}
	
	/// <summary>
	/// WebViewダイアログ閉じられた時のコールバック
	/// </summary>
	public void CallBackMenuBtn_0()
	{
		// Undoes exactly what ClickedMenuBtn_0 changed.
		OtherMenuState = OTHER_MENU_STATE.MAX_COMMAND;
		if( tenkoMgr != null ){
			tenkoMgr.SetActive(true);
		}
		objTenkoSpr.SetActive(true);
		objTenkoLabel.SetActive(true);
	}
	
	/// <summary>
	/// フレンドボタン押された時
	/// </summary>
	void ClickedMenuBtn_1( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			objTenkoSpr.SetActive(false);
			objTenkoLabel.SetActive(false);

			// Nothing is built here; the friend menu was created in OnCreate and takes over
			// through OnMenuUpdate on the next update.
			OtherMenuState = OTHER_MENU_STATE.FRIEND;
		}
	}
	
	/// <summary>
	/// プレゼントボタン押された時
	/// </summary>
	void ClickedMenuBtn_2( )
	{
		//	現在操作中のコマンドなしか
		if( OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND )
		{
			animeRoot.SetActive( false );
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			objTenkoSpr.SetActive(false);
			objTenkoLabel.SetActive(false);

			OtherMenuState = OTHER_MENU_STATE.PRESENT;
			// The present menu is rebuilt on every entry.
			objMenuPresent.OnCreate("OtherMenuPresent", UILayer.LAYER_FRONT );
		}
	}
	
	/// <summary>
	/// OPボタンが押された時
	/// </summary>
	void ClickedMenuBtn_3( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			// animeRoot stays on here; OnMenuUpdate hides it every frame while config runs, so the
			// new caption goes under a hidden root.
			UpdateTitle( SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_OPTION) );
			
			objMenuConfig.OnCreate("OtherMenuConfig", UILayer.LAYER_FRONT );
			objMenuConfig.OnOpen(MenuBase.ANIME.START);

			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			OtherMenuState = OTHER_MENU_STATE.OPTION;
		}
	}

	/// <summary>
	/// チュートリアルボタンが押された時
	/// </summary>
	void ClickedMenuBtn_4( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			
			animeRoot.SetActive( false );

			// Already built in OnCreate, so it is only opened here.
			objMenuTuto.OnOpen(MenuBase.ANIME.START);
			OtherMenuState = OTHER_MENU_STATE.TUTORIAL;
		}
	}
	
	/// <summary>
	/// プレイヤーステータスボタンが押された時
	/// </summary>
	void ClickedMenuBtn_5( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			animeRoot.SetActive( false );
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			objTenkoSpr.SetActive(false);
			objTenkoLabel.SetActive(false);
			
			OtherMenuState = OTHER_MENU_STATE.STATUS;
			// The status screen is rebuilt on every entry, with bUserInfo false so OnMenuUpdate
			// runs it first.
			objMenuPlayerStatus.OnCreate( "OtherMenuPlayerStatus", UILayer.LAYER_FRONT );
		}
	}
	
	/// <summary>
	/// シリアルコード入力ボタンが押された時
	/// </summary>
	void ClickedMenuBtn_6( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			animeRoot.SetActive( false );

			// Already built in OnCreate, so it is only opened here.
			objMenuSerial.OnOpen(MenuBase.ANIME.START);
			OtherMenuState = OTHER_MENU_STATE.SERIAL;
		}
	}
	
	/// <summary>
	/// フレンド招待ボタンが押された時
	/// </summary>
	void ClickedMenuBtn_7( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			animeRoot.SetActive( false );
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			
			OtherMenuState = OTHER_MENU_STATE.INVITE;
			// The invite menu is rebuilt on every entry.
			objMenuInvite.OnCreate("OtherMenuInvite", UILayer.LAYER_FRONT );
			
		}
	}


	/// <summary>
	/// Clicks the btn_8.
	/// </summary>
	void ClickedMenuBtn_8( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			animeRoot.SetActive( false );
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			// Already built in OnCreate, so it is only opened here.
			objAdvancedTop.OnOpen(MenuBase.ANIME.START);
			OtherMenuState = OTHER_MENU_STATE.MACHINECHANGE;
			
		}
	}

	/// <summary>
	/// Clicks the btn_9.
	/// </summary>
	void ClickedMenuBtn_9( )
	{
		//	現在操作中のコマンドなしか
		if(OtherMenuState == OTHER_MENU_STATE.MAX_COMMAND)
		{
			
			if( tenkoMgr != null ){
				tenkoMgr.SetActive(false);
			}
			animeRoot.SetActive( false );
			

			// Already built in OnCreate, so it is only opened here.
			objmenuRules.OnOpen( MenuBase.ANIME.START );

			OtherMenuState = OTHER_MENU_STATE.RULES;
			
		}
	}

	//お問い合わせボタン押された時
	void ClickedMenuBtn_10( )
	{
		// Opens the inquiry URL through the platform's URL handler without checking or changing
		// OtherMenuState.
		Application.OpenURL( WebViewManager.Instance.getURLString( WebViewManager.E_URL_TYPE.e_TYPE_INQUIRY , 0 , 0 ));
	}

	void CallbackFunc( ConfirmDialog.E_BTN btn )
	{
		//	OK or CANCAL
	}

	void Update()
	{

	}

	
	/// <summary>
	/// Removes the weather objects, the screen root with everything parented under it, and the
	/// tutorial component.
	/// </summary>
	void OnDestroy()
	{
	if( tenkoMgr != null ){
		tenkoMgr.DestroyObject();
		}

		Destroy( menuRoot ) ;
		Destroy( objMenuTuto ) ;
	}
}
