/*
 * Builds and runs the friend menu top screen. OnCreate lays out the background, title, caption and
 * a scroll list of menu buttons whose clicks are bound by method name to ClickedMenuBtn_0 to
 * ClickedMenuBtn_4, and it adds the search, list, approval and limit dialog components to the same
 * GameObject. The caller calls OnUpdate each frame, where the inherited menuState moves from START
 * (open) to NORMAL (drive the active sub-menu and refresh the request badge) to CLOSE, which is
 * returned to the caller. A second state, m_eState, records which sub-menu is showing: click
 * handlers set it and hide part of this screen, and UpdateMenu sets it back to START and shows the
 * screen again once that sub-menu's OnUpdate returns CLOSE. The limit-extension dialogs chain into
 * a network request whose error path offers a retry or returns to the start scene.
 */
using UnityEngine;

/***********************************************
 * <summary>友だちメニュートップクラス</summary>
 ***********************************************/
public class FriendMenuTop : OtherMenuUIBase
{
	//======================================================================
	//定数
	//======================================================================
	private const int	MAX_DISP_NUM		= 5;
	
	//ステート一覧
	protected enum FRIEND_MENU_STATE {
		/// <summary>
		/// START and SELECT_MENU share the value 0, so the top menu with no sub-menu open counts as
		/// START wherever m_eState is compared.
		/// </summary>
		START = 0,
		SELECT_MENU = 0,
		LIST,
		SEARCH,			//検索
		APPROVAL,		//承認
		EXTENSION,		//拡張
		MESSAGE,		//メッセージ
		MAX_STATE,
		INVALID = -1,
	}

	//メニュー一覧
	protected E_SYS_MSG[] eMsgID = {
		E_SYS_MSG.CMD_SONOTA_FRIEND_LIST,
		E_SYS_MSG.CMD_SONOTA_FRIEND_FIND,
		E_SYS_MSG.CMD_SONOTA_FRIEND_CONFIRM,
		E_SYS_MSG.CMD_SHP_FRIEND,
		E_SYS_MSG.CMD_SONOTA_FRIEND_MESSAGE,
	};

	/// <summary>
	/// Indexed by the same button index as eMsgID in OnCreate, so both arrays need at least
	/// MAX_DISP_NUM entries in matching order.
	/// </summary>
	protected string[] strIconName = { 
		"etc_mrk_menu_01",		//リスト
		"etc_mrk_menu_01",		//検索
		"etc_mrk_menu_01",		//承認
		"shp_mrk_menu_03",		//拡張
		"etc_mrk_menu_08"		//メッセージ
	};

	//**********************************
	//メンバ変数
	//**********************************
	//メニューステート
	private FRIEND_MENU_STATE m_eState;
	
	/// <summary>
	/// The search component is built once in OnCreate and reopened on each click, while the list
	/// and approval components get their OnCreate call on every click of their buttons.
	/// </summary>
	private FriendMenuSearch	objMenuSearch;	//検索メニュー
	private FriendMenuList		objmenuList;	//リストメニュー
	private FriendMenuApproval	objMenuApproval;//承認メニュー
	/// <summary>
	/// Opened only from ClickedMenuBtn_3, after the limit and Hougyoku checks pass; its answer goes
	/// to ResultChargeFriend.
	/// </summary>
	private FriendLimitYesNoDialog objYesNoLimit;

	private GameObject objBackBtn;			//戻るボタン
	
	/// <summary>
	/// Set only when the extension button survives the FriendLimit check in OnCreate; while it is
	/// null, UpdateButtonEnable does nothing.
	/// </summary>
	private GameObject objExtensionBtn;		//拡張ボタン
	private UIScrollList	scrollList;		//表示物
	/// <summary>
	/// Badge sprite on button 2; it is hidden whenever the request count is zero.
	/// </summary>
	private GameObject		paramBaseObj;	//NEWマーク
	private UILabel 		FriendRequestNumLabel;

	/// <summary>
	/// Cached in OnCreate and reassigned only by UpdateData; ClickedMenuBtn_3 and
	/// UpdateButtonEnable read this copy, while the badge code reads DataManager.GetVPlayer()
	/// directly.
	/// </summary>
	private VPlayerData		vpData;

	/// <summary>
	/// 生成時の処理
	/// </summary>
	/// <param name='title'>
	/// Title.
	/// </param>
	/// <param name='lyr'>
	/// Lyr.
	/// </param>
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_MIDDLE)
	{
		//配置情報を決定する
		base.DecidePutInfo(title, lyr);

		//自分のクラス名をセットする
		menuRoot.name = "FriendMenuTopRoot";

		//プレイヤー情報を取得しておく
		vpData = DataManager.GetVPlayer();
		//調整パラメータ
		AdjustParam param = DataManager.Instance.adjust_param;
		
		//---------------------------------
		//背景
		{
			UILayoutSprite Layout = new UILayoutSprite( UILayer.LAYER_MIDDLE, "etc_bg", 0, 0, false );
			Layout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject obj = UIManager.Instance.CreateSprite( Layout );

			//アニメさせるルートの親をセットする
			menuRoot.transform.parent = obj.transform.parent;
			// menuRoot is placed under the background's own parent with zero offset and unit scale
			// before the background is moved under menuRoot.
			menuRoot.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			menuRoot.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			//これはmenuRootにはさせないと閉じる時に
			//まだBGが残っていることになり、カクンって見える
			UIManager.RelateParentChild(menuRoot, obj, false);
		}

		//---------------------------------
		//タイトル背景
		{
			int Y = 99;
			int X = 62;

			UILayoutSprite Layout = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", X, Y, true );
			Layout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject obj = UIManager.Instance.CreateSprite( Layout );

			UIManager.RelateParentChild(menuRoot, obj, false);
		}

		//---------------------------------
		//説明ラベル
		{
			int XPos = 270;
			int YPos = 70 + 54;

			UILayoutLabel Layout = new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_FRIEND ), 24, XPos, YPos, UILabelEffect.OUTLINE, Color.white );
			GameObject obj = UIManager.Instance.CreateLabel( Layout );
			
			UIManager.RelateParentChild(menuRoot, obj, false);
		}
		
		//---------------------------------
		//リスト
		int boxWidth  = 450;
		int boxHeight = 108;
		
		int boxSpaceX = 40;
		int scrollW = boxWidth + boxSpaceX + 30;
		int scrollH = 210 * 3;
		{
			int XPos = 30;
			int YPos = 230;

			// scrollW is 450 + 40 + 30 = 520 and scrollH is 630, so the list is centred at (30 +
			// 260, 230 + 315) = (290, 545).
			UILayoutScrollList Layout = new UILayoutScrollList( UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, XPos + scrollW/2, YPos + scrollH/2, scrollW, scrollH, boxWidth, boxHeight, false, -13, false, true );
			GameObject obj = UIManager.Instance.CreateScrollList( Layout );

			scrollList = obj.GetComponent<UIScrollList>();

			UIManager.RelateParentChild(animeRoot, obj, false);
		}
		
		//---------------------------------
		//メニュー部分
		int menuBtnNum = MAX_DISP_NUM;		//ほんとは Enum.GetValues().Lengthを使いたいが
											//仕様変更が結構多いので決めうち
		for (int i = 0; i < menuBtnNum; i++)
		{
			//CREATE MENU BTN
			int offsetY = 106;
			int btnWidth = 404;
			int baseX = 76;
			int baseY = 230;
			// Buttons stack 106 apart from y 230, and their centre is shifted by half their size,
			// so button 2 has posY 442 and centre (76 + 202, 442 + 54) = (278, 496).
			int posY = i*offsetY + baseY;

			Vector2 pos = new Vector2(0, 0);
			pos.x = baseX;
			pos.y = posY;
			
			pos.x += btnWidth * 0.5f;
			pos.y += boxHeight * 0.5f;
		
			//--------------------------------
			//ボタン枠

			string Sprite = "com_btn_00_00";

			// The handler is bound by name, so each index up to MAX_DISP_NUM needs a method in
			// this class named ClickedMenuBtn_ plus that index.
			string	  methodName = "ClickedMenuBtn_" + i;
			UILayoutButton Layout = new UILayoutButton( UILayer.LAYER_MIDDLE, Sprite, gameObject, methodName, (int)pos.x, (int)pos.y, btnWidth, boxHeight, E_SE.CMN_CHOICE, string.Empty );
			Layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			Layout.EffectType = UIButtonEffect.EffectType.START;
			GameObject box = UIManager.Instance.CreateButton( Layout );

			box.name = i.ToString();

			//表示物
			{
				UILayoutLabel label = new UILayoutLabel( UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(eMsgID[i]), 28, 0, 0 );
				label.uiPivot	= UIWidget.Pivot.Center;
				UIManager.Instance.CreateLabel(label, box );
			}

			//アイコン
			{
				// -404/2 + 4 = -198 puts the icon centre 4 pixels inside the button's left edge.
				int offsetIconX = -btnWidth/2 + 4;
				UILayoutSprite Layout2 = new UILayoutSprite( UILayer.LAYER_MIDDLE, strIconName[i], offsetIconX, 0, false );
				Layout2.uiPivot	= UIWidget.Pivot.Center;
				UIManager.Instance.CreateSprite( Layout2, box );
				
				// Every button is parented to animeRoot here, so hiding animeRoot in the click
				// handlers hides all menu buttons together.
				UIManager.RelateParentChild(animeRoot, box, false);
			}

			//友だち申請ボタン
			if (i == 2) {
				uint friendReqNum = DataManager.GetVPlayer().FriendRequestNum;
				// Counts above 99 are shown as 99; for example, 150 requests display "99".
				string requestNum = Mathf.Min(99, (int)friendReqNum).ToString();

				// The badge and its label share a centre at x 384 + 31 = 415; with posY 442 the
				// sprite's y is 442 + 18 + 31 = 491 and the label's is 442 + 37 + 12 = 491.
				int posBaseX = 460 - baseX;
				int offsetBaseY = 18;
				int addBaseW = 62;
				int addBaseH = 62;

				UILayoutSprite b = new UILayoutSprite( UILayer.LAYER_FRONT, "com_mrk_icon_newarrivals", posBaseX + addBaseW/2, posY + offsetBaseY + addBaseH/2, addBaseW, addBaseH, true );
				b.uiPivot = UIWidget.Pivot.Center;
				paramBaseObj = UIManager.Instance.CreateSprite( b );
				

				//ラベル
				int addParamX = 7;
				int addParamY = 37;
				int maxNumX = 48;
				int maxNumY = 24;

				UILayoutLabel c = new UILayoutLabel( UILayer.LAYER_FRONT, requestNum, 24, posBaseX + addParamX + maxNumX/2, posY + addParamY + maxNumY/2, maxNumX, maxNumY );
				c.uiPivot	= UIWidget.Pivot.Center;

				GameObject labelObj = UIManager.Instance.CreateLabel(c);
				FriendRequestNumLabel = labelObj.GetComponent<UILabel>();
				FriendRequestNumLabel.color = UIManager.Instance.defaultWhite;

				// With the label parented to the badge, hiding paramBaseObj also hides the number.
				UIManager.RelateParentChild(paramBaseObj, labelObj, false);
			
				//ゼロの時は非アクティブ
				if (requestNum == "0")
				{
					paramBaseObj.SetActive(false);
				}

				UIManager.RelateParentChild(box, paramBaseObj, false);
			}

			//拡張ボタンチェック
			if ((i == 3) && (vpData.FriendLimit < param.GetValue(E_PARAM.FRIEND_LV_MAX)))
			{
				// The extension button is dropped while FriendLimit is below the FRIEND_LV_MAX
				// parameter, and index 4 is always dropped, so the list ends up with three or four
				// buttons.
				Destroy(box);
				continue;
			}
			else if (i == 4)
			{
				//非機能
				Destroy(box);
				continue;
			}

			scrollList.AddItem(box);

			if (i == 3)
			{
				// Only a kept extension button is stored, which is what lets UpdateButtonEnable
				// recolour it.
				objExtensionBtn = box;
			}
		}

		scrollList.DispStart();
		// This receives the fixed count MAX_DISP_NUM rather than the number of buttons added, so
		// CheckListScroll sees 5 and turns scrolling off.
		CheckListScroll (menuBtnNum);
		

		//----------------------------------
		//戻るボタン
		objBackBtn = CreateBackBtn("OnClickedBackButton", animeRoot);


		//各メニューを作成しておく

		//検索メニューを作成
		objMenuSearch = gameObject.AddComponent<FriendMenuSearch>();
		objMenuSearch.OnCreate("FriendMenuSearch", UILayer.LAYER_FRONT);

		//リストメニューを作成
		objmenuList = gameObject.AddComponent<FriendMenuList>();

		//承認メニューを作成
		objMenuApproval = gameObject.AddComponent<FriendMenuApproval>();
		
		//フレンド上限確認メニューを作成
		objYesNoLimit = gameObject.AddComponent<FriendLimitYesNoDialog>();

		// The screen starts hidden with menuState START, so the first OnUpdate opens it through
		// OnOpen.
		menuRoot.SetActive(false);
		//メニューの状態を変更する
		menuState = STATE.START;
	}

	//リストのスクロール調整
	private void CheckListScroll(int ListNum)
	{
		// For at most MAX_DISP_NUM items, drag scrolling is turned off and both scrollbar sprites
		// are hidden; the scrollbar lookups are not null-checked, so the list must contain
		// scrollbar/Background and scrollbar/Foreground.
		if ( ListNum <= MAX_DISP_NUM ) 
		{
			Transform View = scrollList.transform.FindChild("ListView").FindChild("ScrollView");
			if (View != null)
			{
				UIScrollView sView = View.GetComponent<UIScrollView>();
				sView.enabled = false;
			}

			Transform TrBg = scrollList.transform.FindChild("scrollbar").FindChild("Background");
			UISprite Bg = TrBg.gameObject.GetComponent<UISprite>();
			Bg.gameObject.SetActive(false);

			Transform TrFg = scrollList.transform.FindChild("scrollbar").FindChild("Foreground");
			UISprite Fg = TrFg.gameObject.GetComponent<UISprite>();
			Fg.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// バックボタンを押した時
	/// </summary>
	private void OnClickedBackButton()
	{
		if (menuState == STATE.NORMAL)
		{
			// Back closes the screen only from the top menu; while a sub-menu is open, the press
			// is ignored.
			if (m_eState == FRIEND_MENU_STATE.START)
			{
				//すぐ閉じる
				OnClose(ANIME.INVALID, "CloseAnimeEnd");
			}
		}
	}

	/// <summary>
	/// メニュー毎の押下処理
	/// </summary>
	private void ClickedMenuBtn_0()
	{
		if (menuState == STATE.NORMAL)
		{
			//経由するステートによってプログラムが異なる
			//今回の場合はリストへ
			objmenuList.OnCreate("", UILayer.LAYER_MIDDLE);
			// Hiding animeRoot removes the menu buttons while the list is shown; UpdateMenu
			// reactivates it when the list returns CLOSE.
			animeRoot.SetActive(false);
			m_eState = FRIEND_MENU_STATE.LIST;
		}
	}

	/// <summary>
	/// メニュー毎の押下処理
	/// </summary>
	private void ClickedMenuBtn_1()
	{
		if (menuState == STATE.NORMAL)
		{
			//経由するステートによってプログラムが異なる
			menuRoot.SetActive(false);
			// Search hides the whole menuRoot, background and title included, and UpdateMenu
			// reactivates menuRoot on close.
			objMenuSearch.OnOpen(ANIME.START);
			m_eState = FRIEND_MENU_STATE.SEARCH;
		}
	}

	/// <summary>
	/// メニュー毎の押下処理
	/// </summary>
	private void ClickedMenuBtn_2()
	{
		if (menuState == STATE.NORMAL)
		{
			//経由するステートによってプログラムが異なる
			objMenuApproval.OnCreate("", UILayer.LAYER_MIDDLE);
			// Approval also hides the back button, and UpdateMenu shows both again when approval
			// returns CLOSE.
			objBackBtn.SetActive(false);
			animeRoot.SetActive(false);
			m_eState = FRIEND_MENU_STATE.APPROVAL;
		}
	}

	/// <summary>
	/// メニュー毎の押下処理
	/// </summary>
	private void ClickedMenuBtn_3()
	{
		if (menuState == STATE.NORMAL)
		{
			// Checks run in order: a limit of 100 or more shows an error, then too little Hougyoku
			// offers the purchase menu, and only then does the confirm dialog open; the cap of 100
			// is written here, not read from the adjust parameters.
			if (vpData.FriendLimit >= 100)
			{
				UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.SHP_FRIEND_EXTENSION_ERROR), null);
				return;
			}

			//保有数の不足チェック
			if (vpData.Hougyoku < DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_FRIEND_UP))
			{
				UIManager.Instance.CreateYesNoDialog(SysMsgManager.GetMsg(E_SYS_MSG.SHP_FRIEND_EXTENSION_SHORTAGE), ResultPurchaseHougyokuYS, false, E_SE.JOB_END, ANIME.SPREAD);
				return;
			}

			//確認ダイアログ
			var text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SHP_FRIEND_EXTENSION_YN),
				DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_FRIEND_UP), 
				DataManager.Instance.adjust_param.GetValue(E_PARAM.FRIEND_UP_BY_HOUGYOKU), 
				vpData.FriendLimit,
				vpData.Hougyoku);
			
			// The USE_HOUGYOKU_FRIEND_UP and FRIEND_UP_BY_HOUGYOKU parameters, then the cached
			// FriendLimit and Hougyoku, fill format slots 0 to 3.
			objYesNoLimit.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_FRIEND), text, ResultChargeFriend);
			objYesNoLimit.OnOpen(ANIME.SPREAD);
		}
	}

	/// <summary>
	/// メニュー毎の押下処理
	/// </summary>
	private void ClickedMenuBtn_4()
	{
		if (menuState == STATE.NORMAL)
		{
			//確認ダイアログ
			string msg = "未実装項目です";
			UIManager.Instance.CreateConfirmDialog(msg, CallbackFunc);
		}
	}

	/// <summary>
	/// Does nothing, so dismissing the dialog leaves every state unchanged.
	/// </summary>
	private void CallbackFunc(ConfirmDialog.E_BTN btn)
	{
	}

	//ダイアログが「はい」だったら永遠の命からの補充をする
	private void ResultPurchaseHougyokuYS( bool isYes )
	{
		if( isYes )
		{	//TOPへGO
			// A yes opens the purchase menu; a no only closes the dialog.
			UIManager.Instance.CreatePurchaseMenu();
		}
	}


	//=====================================
	//上限販売
	//=====================================
	private void ResultChargeFriend( bool isYes )
	{
		if( isYes )
		{	
			// The fade covers the screen while the request runs, and both callbacks fade back in
			// before anything else.
			UIManager.Instance.FadeOut( -1.0f, 0.5f );

			NetUtil.FriendLimit( CB_FRIEND_LIMIT_UP_SUCCESS, CB_FRIEND_LIMIT_UP_ERROR );
		}
	}

	public bool CB_FRIEND_LIMIT_UP_SUCCESS( Proto _proto, object _param )
	{
		UIManager.Instance.FadeIn(-1.0f);
		
		// Result handling goes to NetUtil's shared success handler, and its return value is passed
		// back.
		return NetUtil.CB_FRIEND_LIMIT_SUCCESS( _proto, _param );
	}
	
	public bool CB_FRIEND_LIMIT_UP_ERROR( Proto _proto, object _param )
	{
		UIManager.Instance.FadeIn(-1.0f);
		
		// _param must be a JSONPack here, because it is cast directly.
		JSONPack pack = (JSONPack)_param;
		// The retry dialog's answer goes to ResultNetErrorLimitUpYesNo, and the shared failure
		// handler still runs right after the dialog is created.
		NetErrorDialog.RetryYesNoDialog( pack, ResultNetErrorLimitUpYesNo );
		
		//============================
		//共通されたエラー通知
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	private void ResultNetErrorLimitUpYesNo( bool isYes )
	{
		if( isYes )
		{	//プログレス開始
			UIManager.Instance.FadeOut( -1.0f, 0.5f );

			// A yes resends the same request with the same callbacks, so repeated failures keep
			// offering a retry; a no discards game data by returning to the start scene.
			NetUtil.FriendLimit( CB_FRIEND_LIMIT_UP_SUCCESS, CB_FRIEND_LIMIT_UP_ERROR );
		}
		else
		{	//ゲームデータを破棄する
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}

	/// <summary>
	/// データの更新
	/// </summary>
	private void UpdateData()
	{
		vpData = DataManager.GetVPlayer();
	}

	/// <summary>
	/// 更新時の処理
	/// </summary>
	private RETCODE UpdateMenu()
	{
		RETCODE retCode = RETCODE.START;

		switch (m_eState)
		{
		case FRIEND_MENU_STATE.LIST:
			// Each sub-menu is polled only while it is the active state; the extension button
			// opens a dialog without changing m_eState, so no case is needed for it.
			RETCODE retCode2 = objmenuList.OnUpdate();
			if (retCode2 == RETCODE.CLOSE)
			{
				m_eState = FRIEND_MENU_STATE.START;
				objBackBtn.SetActive(true);
				animeRoot.SetActive(true);
				objmenuList.DeactiveMenu();
			}
			break;
		case FRIEND_MENU_STATE.SEARCH:
			retCode2 = objMenuSearch.OnUpdate();
			if (retCode2 == RETCODE.CLOSE)
			{
				m_eState = FRIEND_MENU_STATE.START;
				objMenuSearch.DeactiveMenu();
				//deactiveにすると使えなくなる。
				menuRoot.SetActive(true);
			}

			break;
		case FRIEND_MENU_STATE.APPROVAL:
			retCode2 = objMenuApproval.OnUpdate();
			if (retCode2 == RETCODE.CLOSE)
			{
				m_eState = FRIEND_MENU_STATE.START;
				objMenuApproval.DeactiveMenu();
				objBackBtn.SetActive(true);
				animeRoot.SetActive(true);
			}
			break;

		case FRIEND_MENU_STATE.MESSAGE:
			break;

		}

		return retCode;
	}

	/// <summary>
	/// パラメータの更新
	/// </summary>
	public void OnParamUpdate()
	{
		// Called on every NORMAL frame from OnUpdate, so the badge tracks FriendRequestNum; both
		// objects it touches are assigned only while button 2 is built in OnCreate.
		uint friendReqNum = 0;
		friendReqNum = DataManager.GetVPlayer().FriendRequestNum;

		if (friendReqNum > 0)
		{
			string requestNum = Mathf.Min(99, (int)friendReqNum).ToString();
			FriendRequestNumLabel.text = requestNum;
			FriendRequestNumLabel.gameObject.SetActive(true);
			paramBaseObj.SetActive(true);
		}
		else
		{
			FriendRequestNumLabel.gameObject.SetActive(false);
			paramBaseObj.SetActive(false);
		}
	}

	/// <summary>
	/// Deactiveにしたときに呼ぶ
	/// </summary>
	public override void DeactiveMenu()
	{
		// Resetting menuState to START makes the next OnUpdate reopen the menu through OnOpen.
		menuState = STATE.START;
		menuRoot.SetActive (false);
	}

	//閉じる処理終了時に呼ばれる
	protected override void CloseAnimeEnd()
	{
		// After CLOSE is recorded, the next OnUpdate returns RETCODE.CLOSE to the caller.
		UIManager.SetEventNotification(true);
		menuState = STATE.CLOSE;
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	/// <returns></returns>
	public RETCODE OnUpdate()
	{
		// This runs before the state switch, so the extension button is recoloured on every frame,
		// including START and CLOSE.
		UpdateButtonEnable();

		RETCODE code = RETCODE.START;
		
		switch ( menuState )
		{
		case STATE.START :
			OnOpen(ANIME.START);
			break;
		
		case STATE.NORMAL :
			//リストの更新
			UpdateMenu();
			OnParamUpdate();
			break;
		
		case STATE.CLOSE :
			//スプレットシートに戻るか、カスタマイズ画面に戻るかなど、
			//何に戻るかはこのクラスを使用した側で決定すること
			code = RETCODE.CLOSE;
			break;

		default :
			break;
		}

		return code;
	}

	//======================================================================
	// 便利関数
	//======================================================================
	/// <summary>
	/// ボタン状態を更新する
	/// </summary>
	void UpdateButtonEnable()
	{
		//初期化が終わってないので
		if (!objExtensionBtn)
		{
			return;
		}

		//ボタンの色を変える
		bool enable = vpData != null && vpData.FriendLimit < 100;

		// Only the first UISprite found, with the button itself searched before its children, is
		// tinted.
		var sprite = objExtensionBtn.GetComponentInChildren<UISprite>();
		if(sprite)
		{
			sprite.color = enable ? Color.white : Color.gray;
		}
	}
}
