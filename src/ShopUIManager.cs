/*
 * Builds the shop's top screen (background, title, a speech-bubble area driven by a
 * SceneTenkoManager, and a column of up to five menu buttons) and routes each button click into a
 * recovery, jewel purchase, mitama-capacity, friend-limit or offer flow. For every menu except the
 * offer, a click hides tenkoMgr and tenkoObjRoot; each flow's closing callback (dialog close,
 * Yes/No "No" answer, network success) shows them again. Initialize must run first, since it
 * allocates the arrays, sets state and creates the menu. Network requests turn on the loading
 * display and turn off event notification, and their success or failure callbacks turn both back.
 * Update runs each frame to re-tint buttons, retry a pending Yes/No dialog and tick the
 * RecoverPlayPoint component while one is held.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopUIManager : MonoBehaviour
{
	// 購入方法がクリックされた時のコールバック
	public delegate void PushPurchaseBtnCallback();

	
	/////////////////////////////////////////////////////////////////////////////////

	//トップ画面
	private GameObject menuRootObj = null;
	/// <summary>
	/// A 1x1 collision box at screen centre that parents the speech bubble and name label, so
	/// toggling it with tenkoMgr hides or shows that whole area.
	/// </summary>
	private GameObject tenkoObjRoot = null; 
	private GameObject[] objMenuBtn = null;
	private GameObject tenkoObj = null;
	/// <summary>
	/// Indexed by (int)E_MENU when labelling buttons, so entry order must match the enum from
	/// HOUGYOKU to NOAH_OFFER. The five entries equal E_MENU.NUM.
	/// </summary>
	private string[] strBtn = new string[]{
		SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_HOUGYOKU),
		SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_RECOVER_ACT),
		SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_MITAMAUP),
		SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_FRIEND),
		SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_NOAH_OFFER)
	};
	/// <summary>
	/// Enum values are both the button loop range and each button's GameObject name, which
	/// ClickedMenuBtn parses back into a menu value.
	/// </summary>
	private enum E_MENU
	{
		START = 0,
		HOUGYOKU = START,		//宝玉購入
		RECOVER_ACT,		//行動力超回復
		MITAMA_UP,		//御霊能力UP
		FRIEND_UP,		//最大フレンド数UP
		NOAH_OFFER,     //ノア

		/// <summary>
		/// NUM is 5 and bounds the menu loop. INVALID means no menu has been clicked yet.
		/// </summary>
		NUM,

		INVALID
	}
	/// <summary>
	/// Read by OutPurchaseBtn to put each of the five menu buttons back in place.
	/// </summary>
	Vector3[] menuBtnDefaultPosition = null;
	private E_MENU selectedMenu = E_MENU.INVALID;

	/////////////////////////////
	//宝玉購入画面
	private GameObject purchaseMenuObj = null;
	private GameObject[] objPurchaseSpr = null;
	private GameObject confirmObj = null;

	/// <summary>
	/// Sizes objPurchaseSpr and bounds the animation loop in OutPurchaseBtn.
	/// </summary>
	int KIND_NUM = 6;

	/////////////////////////////////////////////////////////////////////////////////

	// 状態
	private enum E_STATE
	{
		START = 0,

		TOP = START,			// トップ状態
		RECOVER_YS,				// 行動力超回復購入Yes/No状態
		PURCAHSE_YS,			// 宝玉購入の展開
		
		NUM,

		INVALID
	}
	/// <summary>
	/// Stays INVALID until Initialize sets it to START (TOP). Update only acts on PURCAHSE_YS.
	/// </summary>
	private E_STATE state = E_STATE.INVALID;

	// YesNoの表示フラグ
	private bool isDispYS = false;

	//空
	private UIEffect	uiEffect	=	null;

	// 天狗管理
	private SceneTenkoManager tenkoMgr = null;

	// 体力回復用のクラス
	private RecoverPlayPoint recovery = null;

	private GameObject objMitamaBtn = null;
	private GameObject objFriendBtn = null;

	/// <summary>
	/// Capacity text under the mitama button, rewritten by CloseMitamaUpDialog after the limit may
	/// have changed.
	/// </summary>
	private UILabel possesNumLabel = null;


	/////////////////////////////////////////////////////////////////////////////////
	
	// 初期化
	public void Initialize()
	{
		// Five slots, one per E_MENU entry from START up to NUM.
		objMenuBtn			=	new GameObject[5];
		menuBtnDefaultPosition	=	new Vector3[5];


		objPurchaseSpr		=	new GameObject[	KIND_NUM	];


		// トップ
		CreateTopMenu();

		state = E_STATE.START;

		//空を出す
		uiEffect	=	gameObject.AddComponent<UIEffect>();
		// The sky effect uses the additive variant of the scene atlas and cycles the two listed
		// images.
		UIAtlas	additiveAtlas	=	AtlasManager.Instance.GetAdditiveAtlas( UIManager.Instance.UISceneAtlas );
		string[] imageNameList	=	new string[]{
			"bg_shp_eff1_0000",
			"bg_shp_eff2_0000",
		};
		uiEffect.StartUIEffect( UIEffect.E_SCENE_TYPE.SHOP, additiveAtlas, imageNameList );
	}

	// トップメニュー作成
	private void CreateTopMenu()
	{
		//ルートの作成
		menuRootObj = new GameObject("ShopUIBase");


		// 背景
		UILayoutSprite layoutBG = new UILayoutSprite(UILayer.LAYER_REARMOST, "bg_shp_0000", 0, 0, false);
		layoutBG.uiPivot = UIWidget.Pivot.TopLeft;
		UIManager.Instance.CreateSprite(layoutBG, null);


		//　見出し
		int titleBaseX = 62;
		int titleBaseY = 99;

		UILayoutSprite layoutTitleBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base",
			titleBaseX, titleBaseY, true);
		layoutTitleBase.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject titleBase = UIManager.Instance.CreateSprite(layoutTitleBase, null);
		// The parent must be read from titleBase before titleBase is reparented under menuRootObj.
		// Doing it the other way round would leave menuRootObj without the UI root as its parent.
		menuRootObj.transform.parent = titleBase.transform.parent;
		menuRootObj.transform.localPosition = new Vector3(0, 0, 0);
		menuRootObj.transform.localScale = new Vector3(1, 1, 1);
		titleBase.transform.parent = menuRootObj.transform;

		// 見出しラベルの取得

		int titleX = 270;
		int titleY = 124;
		UILayoutLabel layoutTitle = new UILayoutLabel(UILayer.LAYER_MIDDLE,
			SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP),
			24, titleX, titleY, UILabelEffect.OUTLINE, UIManager.Instance.defaultWhite);
		GameObject titleLayer = UIManager.Instance.CreateLabel(layoutTitle, null);
		UIManager.RelateParentChild(menuRootObj, titleLayer);

		// 天狗コリジョン
		int tenkoX = (int)(UIManager.Instance.ImageWidth / 2);
		int tenkoY = (int)(UIManager.Instance.ImageHeight / 2);
		int tenkoW = 1;
		int tenkoH = 1;
		UILayoutCollisionBox layoutTenko = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE,
			tenkoX, tenkoY, tenkoW, tenkoH);
		tenkoObjRoot = UIManager.Instance.CreateCollisionBox(layoutTenko, null);
		UIManager.RelateParentChild(menuRootObj, tenkoObjRoot);

		//天狗管理スクリプト
		tenkoMgr = this.gameObject.GetComponent<SceneTenkoManager>();
		// Reuses an existing SceneTenkoManager so that repeated setup does not stack components.
		if (tenkoMgr == null) {
			tenkoMgr = this.gameObject.AddComponent<SceneTenkoManager>();
		}
		tenkoMgr.Init(478, 235);

		// 天狗の吹き出し
		int tenkoMesX = 62;		// X 位置
		int tenkoMesY = 155;		// Y 位置
		int tenkoMesW = 368;		// 幅
		int tenkoMesH = 72;		// 高さ
		UILayoutSprite layoutTenko_msg = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_tenko_message",
			tenkoMesX, tenkoMesY, tenkoMesW, tenkoMesH, true);
		layoutTenko_msg.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject tenko_msg = UIManager.Instance.CreateSprite(layoutTenko_msg, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(tenkoObjRoot, tenko_msg);

		//「天狗」ラベル
		int spNameX = 96;
		int spNameY = 191;
		string tenkuStr = SysMsgManager.GetMsg(E_SYS_MSG.MENU_TENKO_SHP);
		UILayoutLabel layoutSpName = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			tenkuStr,
			20, spNameX, spNameY);
		layoutSpName.uiPivot = UIWidget.Pivot.Left;
		GameObject spNameObj = UIManager.Instance.CreateLabel(layoutSpName, null);
		UILabel spNameLabel = spNameObj.GetComponent<UILabel>();
		spNameLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(tenkoObjRoot, spNameObj);

		// メニューボタンの作成
		int iCnt = 0;
		// Visits every menu entry, but iCnt only advances for visible buttons. Later buttons
		// therefore close the gap left by a hidden one. For example, if FRIEND_UP is hidden,
		// NOAH_OFFER gets iCnt 3 and btnPosY 230+3*106 = 548.
		for(E_MENU e = E_MENU.START; e < E_MENU.NUM; e++)
		{
			//各行のY座標
			int btnOffsetY = 106;
			// Rows are 106 apart from y=230: iCnt 0 gives 230, iCnt 2 gives 442.
			int btnPosY = 230 + (iCnt * btnOffsetY);
			
			int btnPosX = 76;
			int btnAddY = 0;

			
			//クリックスクリプトの取得
			GameObject btnBase = null;

			int btnW = 404;
			int btnH = 108;
			UILayoutButton layoutBtnBase = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_00_00",
				this.gameObject, "ClickedMenuBtn", 
				btnPosX+btnW/2, btnPosY+btnH/2, E_SE.CMN_CHOICE, string.Empty);
			layoutBtnBase.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			btnBase = UIManager.Instance.CreateButton(layoutBtnBase, null);
			UIManager.RelateParentChild(menuRootObj, btnBase);
			// The name carries the enum number (for example "2" for MITAMA_UP), which is the only
			// way ClickedMenuBtn learns which button was pressed.
			btnBase.name = ((int)e).ToString(); 
			
			// ボタンアイコン
			UILayoutSprite layoutBtnSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE,
				"shp_mrk_menu_" + string.Format("{0:00}", (int)e),
				btnPosX-46, btnPosY, false);
			layoutBtnSprite.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject btnSprite = UIManager.Instance.CreateSprite(layoutBtnSprite, null);
			UIManager.RelateParentChild(btnBase, btnSprite);
			
			//ボタンラベル
			int lblPosX = 270;
			int lblPosY = 282 + (iCnt * btnOffsetY) + btnAddY;
			// Lifts the mitama label by 15 so it does not collide with the capacity text added
			// below it.
			int lblAdjustY = ( e == E_MENU.MITAMA_UP ) ? -15 : 0;
			

			UILayoutLabel layoutBtnLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE,
				strBtn[(int)e], 28, lblPosX, lblPosY+lblAdjustY);
			layoutBtnLabel.uiPivot = UIWidget.Pivot.Center;
			GameObject btnLabelObj = UIManager.Instance.CreateLabel(layoutBtnLabel, null);
			UIManager.RelateParentChild(btnBase, btnLabelObj);

			//増えるアイコン
		
			if( e == E_MENU.HOUGYOKU && DataManager.GetVPlayer().IncreaseF )
			{
				int iconX = 356;
				int iconY = 247;
				UILayoutSprite layoutIcon = new UILayoutSprite(UILayer.LAYER_MIDDLE,
					"com_menu_add_00",
					iconX, iconY, true);
				layoutIcon.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject iconObj = UIManager.Instance.CreateSprite(layoutIcon, null);
				UIManager.RelateParentChild(btnBase, iconObj);
			}
			else if( e == E_MENU.MITAMA_UP)
			{
				this.objMitamaBtn	=	btnBase;
				int textX = 270;
				int textY = 509;
				// Shows the current mitama count and the player's MitamaLimit in the capacity
				// format message, at a fixed y=509 that does not follow iCnt.
				string textStr = string.Format(SysMsgManager.GetMsg( E_SYS_MSG.CMD_MITAMA_UP_NOW_CAPACITY ), DataManager.GetVMitama().NUM, DataManager.GetVPlayer().MitamaLimit );
				UILayoutLabel layoutText = new UILayoutLabel(UILayer.LAYER_MIDDLE,
					textStr,
					18, textX, textY);
				GameObject textObj = UIManager.Instance.CreateLabel(layoutText, null);
				possesNumLabel = textObj.GetComponent<UILabel>();
				UIManager.RelateParentChild(btnBase, textObj);
			}
			else if( e == E_MENU.FRIEND_UP )
			{
				this.objFriendBtn	=	btnBase;

				//上限を超えていたら見せない
				if( DataManager.Instance.adjust_param.GetValue(E_PARAM.FRIEND_LV_MAX) > DataManager.GetVPlayer().FriendLimit ){
					btnBase.SetActive(false);
				}
			}
			else if(e == E_MENU.NOAH_OFFER)
			{
				if(!NoahHandler.Instance.GetOfferFlag())
				{
					btnBase.SetActive(false);
				}
			}			 
			// A button hidden above still exists with its row's position. Skipping the increment
			// lets the next button reuse that row.
			if (btnBase.activeSelf)
			{
				++iCnt;
			} 
		}
	}

	// メニューボタンがクリックされた時のコールバック
	void ClickedMenuBtn(GameObject obj)
	{
		//反応が選んでいた所を隠す

		//インデックス取得
		int result = int.Parse(obj.name);
		// Kept so that SelectedYesNo knows which menu its Yes/No answer belongs to.
		selectedMenu = (E_MENU)result;

		// The offer is the only menu that leaves the speech area visible. Every other branch
		// depends on a later callback to show it again.
		if( result != (int)E_MENU.NOAH_OFFER ){
			tenkoMgr.SetActive(false);
			tenkoObjRoot.SetActive(false);
		}

		if( result == (int)E_MENU.RECOVER_ACT )
		{
			// 既に体力が満タン
			if( DataManager.GetVPlayer().PlaypointLimit <= DataManager.GetVPlayer().GetPlaypoint() )
			{
				string msg = SysMsgManager.GetMsg( E_SYS_MSG.SHOP_KOUDOURYOKU_KAIFUKU_ERR_MAX );
				UIManager.Instance.CreateConfirmDialog(msg, FinishRecoverConfirmDlg);
			}
			else
			{
				// 体力回復クラスの作成
				recovery = this.gameObject.GetComponent<RecoverPlayPoint>();
				if (recovery == null) {
					recovery = this.gameObject.AddComponent<RecoverPlayPoint>();
				}
				recovery.SetFinishRecoverPlayPointCallbackFunc( FinishRecovery );
				// The finish callback is set before Create so the flow can report back. While
				// recovery is non-null, Update calls its OnUpdate every frame.
				recovery.Create();
			}
		}
		else if( result == (int)E_MENU.HOUGYOKU )
		{
			// 宝玉を購入
			UIManager.Instance.CreatePurchaseMenu(ClickedPurchaseBtn, ClosePurchaseDialog);
		}
		else if( result == (int)E_MENU.MITAMA_UP )
		{
			//必要な宝玉
			int need_value			=	DataManager.Instance.adjust_param.GetValue( E_PARAM.USE_HOUGYOKU_MITAMA_UP );
			//御霊上限の値
			int mitama_value		=	DataManager.Instance.adjust_param.GetValue( E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI );
			//今の御霊上限
			int my_mitama_limit		=	DataManager.GetVPlayer().MitamaLimit;
			
			//上限に達している時
			if( mitama_value <= my_mitama_limit )
			{
				string msg				=	SysMsgManager.GetMsg( E_SYS_MSG.SHOP_MITAMA_ADD_ATTENTION );
				UIManager.Instance.CreateConfirmDialog(msg, FinishUpPossessMitama);
			}
			else if( DataManager.GetVPlayer().Hougyoku < need_value )
			{
				string msg = SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_SYOJIJYOUGEN_HOUGYOKUFUSOKU );
				// The answer reaches SelectedYesNo, where selectedMenu is MITAMA_UP, so Yes opens
				// the purchase menu.
				UIManager.Instance.CreateYesNoDialog( msg, SelectedYesNo, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
			}
			else
			{
				// 御霊能力UPの確認ダイアログ
				UIManager.Instance.CreateIncreasePossessMitama(CloseMitamaUpDialog);
			}
		}
		else if( result == (int)E_MENU.FRIEND_UP)
		{
			//上限に達している時はエラーを出す
			if( DataManager.GetVPlayer().FriendLimit >= DataManager.Instance.adjust_param.GetValue(E_PARAM.FRIEND_KAKIN_MAX) ){
				
				tenkoMgr.SetActive(false);
				tenkoObjRoot.SetActive(false);

				string msg	=	SysMsgManager.GetMsg( E_SYS_MSG.SHP_FRIEND_EXTENSION_ERROR );
				UIManager.Instance.CreateConfirmDialog( msg, FinishFriendLimitUpErr );
			}else{
				
				FriendLimitYesNoDialog yes_no_script	=	this.gameObject.GetComponent<FriendLimitYesNoDialog>();
				if (yes_no_script == null) {
					yes_no_script = this.gameObject.AddComponent<FriendLimitYesNoDialog>();
				}

				// Format arguments are the jewel cost, the amount the limit rises by, the current
				// FriendLimit and the current jewel count, in that order.
				string msg	=	string.Format( SysMsgManager.GetMsg( E_SYS_MSG.SHP_FRIEND_EXTENSION_YN ), DataManager.Instance.adjust_param.GetValue(E_PARAM.USE_HOUGYOKU_FRIEND_UP), DataManager.Instance.adjust_param.GetValue(E_PARAM.FRIEND_UP_BY_HOUGYOKU), DataManager.GetVPlayer().FriendLimit, DataManager.GetVPlayer().Hougyoku );		
				yes_no_script.OnCreate( SysMsgManager.GetMsg(E_SYS_MSG.CMD_SHP_FRIEND) , msg, ResultFriendLimitUpYesNo, UILayer.LAYER_FRONT );
				yes_no_script.OnOpen(MenuBase.ANIME.SPREAD);
				


			}
		}else if( result == (int)E_MENU.NOAH_OFFER){
			//ノアの表示
			NoahHandler.Instance.ShowOffer();
		}
		
	}

	/// <summary>
	/// Destroys the component and clears recovery, which stops Update from calling OnUpdate.
	/// </summary>
	void FinishRecovery()
	{
		tenkoMgr.SetActive(true);
		tenkoObjRoot.SetActive(true);
		
		Destroy(this.gameObject.GetComponent<RecoverPlayPoint>());
		recovery = null;
	}

	void FinishRecoverConfirmDlg(ConfirmDialog.E_BTN btn)
	{
		tenkoMgr.SetActive(true);
		tenkoObjRoot.SetActive(true);
	}

	void FinishFriendLimitUpErr(ConfirmDialog.E_BTN btn)
	{
		tenkoMgr.SetActive(true);
		tenkoObjRoot.SetActive(true);
	}

	/// <summary>
	/// Also used as the retry callback from CB_FRIEND_LIMIT_FAILED. A Yes there re-checks the jewel
	/// count before sending again, and a No shows the speech area again.
	/// </summary>
	void ResultFriendLimitUpYesNo(bool isYes)
	{
		if(isYes)
		{
			//宝玉足りてるか
			int need_value			=	DataManager.Instance.adjust_param.GetValue( E_PARAM.USE_HOUGYOKU_FRIEND_UP );

			//足りているならリミットをあげる
			if ( need_value <= DataManager.GetVPlayer().Hougyoku ) {

				// Events stay off and loading stays visible until one of the two friend-limit
				// callbacks restores them.
				UIManager.SetEventNotification(false);
				UIManager.Instance.SetDispNowLoading(true);
				NetUtil.FriendLimit(CB_FRIEND_LIMIT_SUCCESS, CB_FRIEND_LIMIT_FAILED);
				

			}
			else
			{

				//たりないなら買うか聞く
				string msg = SysMsgManager.GetMsg( E_SYS_MSG.SHP_FRIEND_EXTENSION_SHORTAGE );
				UIManager.Instance.CreateYesNoDialog( msg, PurchaseYesNo, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
			
			}

		}
		else
		{
			tenkoMgr.SetActive(true);
			tenkoObjRoot.SetActive(true);
		}
	}	

	//	フレンドリミット上げ通信成功時
	//--------------------------------------------------
	//	引　数	_proto	:	通信成功したプロトコル
	//			_param	:	パラメータ
	//	備　考	:	 成功時に呼ばれます
	//--------------------------------------------------
	private bool CB_FRIEND_LIMIT_SUCCESS( Proto _proto, System.Object _param )
	{
		// Undoes the two UI changes made before the request was sent, then passes the result on to
		// NetUtil's own success handler.
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		tenkoMgr.SetActive(true);
		tenkoObjRoot.SetActive(true);

		//	プロトコルマネージャへ成功を伝える
		return NetUtil.CB_FRIEND_LIMIT_SUCCESS( _proto, _param );
		
	}
	
	
	//	フレンドリミット上げ通信失敗時
	//--------------------------------------------------
	//	引　数	_proto	:	通信失敗したプロトコル
	//			_param	:	パラメータ
	//	戻り値	:	処理が成功したらTrue,失敗したらFalse
	//	備　考	:	返却値がFalseの場合、エラーメッセージを表示する処理を行って下さい。
	//--------------------------------------------------
	private bool CB_FRIEND_LIMIT_FAILED( Proto _proto, System.Object _param )
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		// Assumes the failure parameter is a JSONPack. Any other type throws InvalidCastException
		// here.
		JSONPack pack = (JSONPack)(_param);
		// The retry answer goes to ResultFriendLimitUpYesNo, so Yes repeats the jewel check and
		// the request.
		NetErrorDialog.RetryYesNoDialog(pack, ResultFriendLimitUpYesNo);

		//	プロトコルマネージャへリクエストに失敗したことを伝える
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	//===============================================
	//　クリック時のレスポンス
	//===============================================
	
	//通信エラー時のYesNoの結果
	void ResultNetErrorYesNoFriendLimit( bool isYes )
	{
		// Yes resends the friend-limit request. No destroys the tenko objects and requests a
		// change to the start scene.
		if( isYes ){
			UIManager.SetEventNotification(false);
			UIManager.Instance.SetDispNowLoading(true);
			NetUtil.FriendLimit(CB_FRIEND_LIMIT_SUCCESS, CB_FRIEND_LIMIT_FAILED);
		}else{
			tenkoMgr.DestroyObject();
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false);	
		}
	}

	void FinishUpPossessMitama(ConfirmDialog.E_BTN btn)
	{
		tenkoMgr.SetActive(true);
		tenkoObjRoot.SetActive(true);
	}

	void ClickedPurchaseBtn()
	{
	}
	
	// 購入方法のボタンを消す場合
	IEnumerator OutPurchaseBtn()
	{
		// Each of the KIND_NUM sprites slides to x=540, y=162+i*98 over 0.3 s, with 0.1 s between
		// starts (i=5 ends at y=652). After a further 0.2 s the top menu is re-enabled.
		float animeTime = 0.3f;
		int posY = 162;
		int stepY = 98;
		for (int i = 0; i < KIND_NUM; ++i)
		{
			UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, new Vector2(540.0f, (float)(posY + i * stepY)));
			UIAnimeManager.Instance.RequestAnime(objPurchaseSpr[i], param);
			yield return new WaitForSeconds(0.1f);
		}

		// 押せるようにする
		yield return new WaitForSeconds(0.2f);
		menuRootObj.SetActive(true);
		for (int i = 0; i < 5; ++i)
		{
			// Restores the positions saved for the five menu buttons before the purchase panel is
			// hidden.
			objMenuBtn[i].transform.localPosition = menuBtnDefaultPosition[i];
		}

		purchaseMenuObj.SetActive(false);
		
		yield break;
	}


	void ClickedOKBtn()
	{
		Destroy(confirmObj);
	}

	void SelectedYesNo(bool isYes)
	{
		
		// Only RECOVER_ACT and MITAMA_UP are handled. A Yes/No answer for any other selectedMenu
		// does nothing.
		switch (selectedMenu)
		{
		case E_MENU.RECOVER_ACT:
			if (isYes)
			{
				//宝玉足りてるか確認
				int need_value			=	DataManager.Instance.adjust_param.GetValue( E_PARAM.USE_HOUGYOKU_KOUDOURYOKU_MAX );
				if( DataManager.GetVPlayer().Hougyoku >= need_value )
				{
					UIManager.Instance.SetDispNowLoading(true);
					UIManager.SetEventNotification(false);
					// The speech area is shown again right after sending, without waiting for the
					// recovery callback.
					NetUtil.Recovery(CB_RECOVERY_SUCCESS, CB_RECOVERY_FAILED);
					
					tenkoMgr.SetActive(true);
					tenkoObjRoot.SetActive(true);
				}
				else
				{
					string msg = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_HOUGYOKUFUSOKU_YN );
					// With state PURCAHSE_YS and isDispYS false, Update also calls
					// CreateYesNoDialog every frame until one call returns true.
					state = E_STATE.PURCAHSE_YS;
					isDispYS = false;
					//ダイアログ作成

						UIManager.Instance.CreateYesNoDialog( msg, PurchaseYesNo, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
					
				}
			}
			else
			{
				this.tenkoMgr.SetActive( true );
				this.tenkoObjRoot.SetActive( true );
			}
			break;
		case E_MENU.MITAMA_UP:
			if(isYes)
			{
				// Opens the purchase menu with no purchase-click callback. Closing it still
				// restores the speech area.
				UIManager.Instance.CreatePurchaseMenu(null, ClosePurchaseDialog);
			}
			else
			{
				tenkoMgr.SetActive(true);
				tenkoObjRoot.SetActive(true);
			}
			break;
		}
	}

	//購入の確認ダイアログ
	void PurchaseYesNo(bool isYes)
	{
		if(isYes)
		{
			UIManager.Instance.CreatePurchaseMenu(ClickedPurchaseBtn, ClosePurchaseDialog);
		}
		else
		{
			tenkoMgr.SetActive(true);
			tenkoObjRoot.SetActive(true);
		}
	}

	//購入ダイアログが閉じられた時のコールバック
	void ClosePurchaseDialog()
	{
		tenkoMgr.SetActive(true);
		tenkoObjRoot.SetActive(true);
	}

	void CloseMitamaUpDialog()
	{
		tenkoMgr.SetActive(true);
		tenkoObjRoot.SetActive(true);

		string mitamaUpNowCapacity = SysMsgManager.GetMsg( E_SYS_MSG.CMD_MITAMA_UP_NOW_CAPACITY );
		// Recomputes the capacity text because the mitama limit may have risen while the dialog
		// was open.
		possesNumLabel.text = string.Format(mitamaUpNowCapacity, DataManager.GetVMitama().NUM, DataManager.GetVPlayer().MitamaLimit);
	}

	//	通信成功時
	//--------------------------------------------------
	//	引　数	_proto	:	通信成功したプロトコル
	//			_param	:	パラメータ
	//	備　考	:	 成功時に呼ばれます
	//--------------------------------------------------
	private bool CB_RECOVERY_SUCCESS( Proto _proto, System.Object _param )
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		//	プロトコルマネージャへ成功を伝える
		return NetUtil.CB_RECOVERY_SUCCESS( _proto, _param );
		
	}
	
	
	//	通信失敗時
	//--------------------------------------------------
	//	引　数	_proto	:	通信失敗したプロトコル
	//			_param	:	パラメータ
	//	戻り値	:	処理が成功したらTrue,失敗したらFalse
	//	備　考	:	返却値がFalseの場合、エラーメッセージを表示する処理を行って下さい。
	//--------------------------------------------------
	private bool CB_RECOVERY_FAILED( Proto _proto, System.Object _param )
	{
		UIManager.Instance.SetDispNowLoading(false);

		UIManager.SetEventNotification(true);

		JSONPack pack = (JSONPack)(_param);
		// A recovery failure offers a retry through ResultNetErrorYesNo.
		NetErrorDialog.RetryYesNoDialog(pack, ResultNetErrorYesNo);

		//	プロトコルマネージャへリクエストに失敗したことを伝える
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}
	
	//===============================================
	//　クリック時のレスポンス
	//===============================================
	
	//通信エラー時のYesNoの結果
	void ResultNetErrorYesNo( bool isYes )
	{
		// Yes resends the recovery request with the same callbacks. No requests a change to the
		// start scene.
		if( isYes ){
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			NetUtil.Recovery(CB_RECOVERY_SUCCESS, CB_RECOVERY_FAILED);
		}else{
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false);	
		}
	}


	void Start () {
	}

	void Update()
	{
		// 更新
		UpdateButtonEnable();
		
		// The flag is set only once CreateYesNoDialog reports success, so a failed call is retried
		// on the next frame.
		if (state == E_STATE.PURCAHSE_YS && !isDispYS)
		{
			string msg = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_HOUGYOKUFUSOKU_YN );
			if (UIManager.Instance.CreateYesNoDialog(msg, PurchaseYesNo, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
			{
				isDispYS = true;
			}
		}
		if( recovery != null )
		{
			recovery.OnUpdate();
		}
	}
	

	/// <summary>
	/// Destroying menuRootObj removes the title, the buttons and the speech area parented under it.
	/// </summary>
	void OnDestroy()
	{
		// 天狗の削除
		Destroy(tenkoObj);

		// メニューの削除
		Destroy(menuRootObj);
	}

	/// <summary>
	/// Greys a button's first UISprite (on the button or its children) once its limit is reached,
	/// and restores white otherwise. This runs every frame.
	/// </summary>
	void UpdateButtonEnable()
	{
		VPlayerData	player	=	DataManager.GetVPlayer();
	
		//御霊能力
		if( this.objMitamaBtn ){
			AdjustParam param	=	DataManager.Instance.adjust_param;
			// The mitama button is tinted white only while MitamaLimit is below the
			// MITAMA_SYOJIJYOUGEN_GENKAI parameter.
			int maxLv			=	param.GetValue( E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI );

			//フラグ生成
			bool up_f	=	( player != null && player.MitamaLimit < maxLv );
			
			//スプライトの取得
			UISprite	sprite	=	this.objMitamaBtn.GetComponentInChildren<UISprite>();
			if( sprite ){
				sprite.color	=	(up_f)?	Color.white	:	Color.gray;
			}
		}

		//フレンド数
		if( this.objFriendBtn ){

			//フラグ生成
			bool up_f	=	( player != null && player.FriendLimit < 100 );
			
			//スプライトの取得
			UISprite	sprite	=	this.objFriendBtn.GetComponentInChildren<UISprite>();
			if( sprite ){
				sprite.color	=	(up_f)?	Color.white	:	Color.gray;
			}
		}
	}
}
