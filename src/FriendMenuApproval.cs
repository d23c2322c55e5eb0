/*
 * Shows the player's pending friend requests as plates, ten per page, and lets the player approve
 * or refuse each one, change the sort order, and open a detail panel for a requester's mitama.
 * OnCreate starts a coroutine that asks the server for the request list, and the two response
 * callbacks move eStateCreation out of E_STATE_BEFORE. On success, OnCreateAfterConnection builds
 * the roots, copies and sorts the list, and sets loadState to REQ_LOAD. From then on OnUpdate
 * drives UpdateLoadState, which waits for resources, calls InitializeScene and then waits for the
 * UI fade, while menuState moves through START and NORMAL. Approve and refuse buttons store
 * nowProcessFriend, confirm through one shared dialog and send a request, and a successful reply
 * rebuilds the list through RemakePlateList.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フレンド申請確認画面
/// </summary>
public class FriendMenuApproval : JobSelectUIBase
{
	#region 変数宣言
	//{{{ Variable
	/// <summary>
	/// レイアウト定数
	/// </summary>
	enum E_LAYOUT : int
	{
		FRIEND_BASE_0_X			= 34,		// フレンドUI座標X
		FRIEND_BASE_0_Y			= 191,		// フレンドUI座標Y
		FRIEND_BASE_0_W			= 464,		// フレンドUI幅
		FRIEND_BASE_0_H			= 168,		// フレンドUI高さ
		/// <summary>
		/// Row pitch used by CreateParamBase: row index 1 starts at y 230 + 1*180 = 410, and row 2
		/// at 590.
		/// </summary>
		FRIEND_STEP				= 180,		// フレンドUI間隔
		MITAMA_FACE_X			= 26,		// フレンドの装備ミタマの顔グラ座標X
		MITAMA_FACE_Y			= 163,		// フレンドの装備ミタマの顔グラ座標Y
		MITAMA_FACE_W			= 104,		// フレンドの装備ミタマの顔グラ幅
		MITAMA_FACE_H			= 104,		// フレンドの装備ミタマの顔グラ高さ
		/// <summary>
		/// CreateFriendSelectScene puts the sort caption at this point and the current-order label
		/// 20 pixels below it, at y 122.
		/// </summary>
		DISP_ORDER_STR_X		= 474,		// ソート後テキストX座標
		DISP_ORDER_STR_Y		= 102,		// ソート後テキストY座標
		/// <summary>
		/// Top-left anchor of the sort button; both sort labels are parented to that button.
		/// </summary>
		DISP_ORDER_BTN_X		= 454,		// ソートボタンX座標
		DISP_ORDER_BTN_Y		= 96,		// ソートボタンY座標
	}

	/// <summary>
	/// 表示
	/// </summary>
	private const int	MAX_DISP_FRIEND_NUM	= 4;

	/// <summary>
	/// 一ページあたりの項目数
	/// </summary>
	private const int 	ITEM_COUNT_ONE_PAGE = 10;
		
	/// <summary>
	/// リストに表示できる要素数
	/// </summary>
	private int			MAX_DISP_NUM	= 3;

	/// <summary>
	/// フェードにかかる時間
	/// </summary>
	private int			FADE_TIME		= 1;

	/// <summary>
	/// UI 階層情報
	/// </summary>
	private UILayer		slyr			= UILayer.INVALID_LAYER;

	//レイアウト用--------------
	/// <summary>
	/// 生成状況
	/// </summary>
	enum E_STATE_CREATION
	{
		/// <summary>
		/// Still waiting for the server reply; CreateWithConnection keeps polling while the state
		/// is this value.
		/// </summary>
		E_STATE_BEFORE,
		/// <summary>
		/// Set by the success callback; the coroutine then builds the screen and moves on to
		/// E_STATE_CREATED.
		/// </summary>
		E_STATE_NOW,
		/// <summary>
		/// Set by the error callback; it ends the coroutine, and OnUpdate then returns CLOSE.
		/// </summary>
		E_STATE_FAIL,
		/// <summary>
		/// Set after OnCreateAfterConnection; OnUpdate only opens the menu in STATE.START once this
		/// value is reached.
		/// </summary>
		E_STATE_CREATED,
	};
	/// <summary>
	/// Shared by the coroutine, the two network callbacks and OnUpdate, so its value decides
	/// whether the screen opens, waits or closes.
	/// </summary>
	private E_STATE_CREATION eStateCreation;

	/// <summary>
	/// ソートの種類
	/// </summary>
	private	FriendSort						order				= FriendSort.INVALID_FRIEND_SORT;

	/// <summary>
	/// ミタマ情報オブジェクト
	/// </summary>
	private	GameObject						objMitamaInfo		= null;

	/// <summary>
	/// ソート表示OBJ
	/// </summary>
	private	GameObject						objOrderLabel		= null;

	/// <summary>
	/// Title
	/// </summary>
	private UILabel							labelTitle;

	/// <summary>
	/// 文字情報が動的か（ミタマのレベルもしくは各能力値の切り替え）
	/// </summary>
	private bool							isDispLv			= true;

	/// <summary>
	/// フェードの状態
	/// </summary>
	enum E_FADE_STATE
	{
		FADE_IN,
		FADE_OUT,
	}
	/// <summary>
	/// Because alpha starts at 1 in FADE_OUT, the first cycle in UpdateAlpha fades the labels out
	/// before it swaps their text.
	/// </summary>
	private E_FADE_STATE					fadeState			= E_FADE_STATE.FADE_OUT;
	
	/// <summary>
	/// 文字情報のAlpha値
	/// </summary>
	private float							fadeAlpha			= 1.0f;

	// フレンド情報管理機能----------------
	/// <summary>
	/// フレンドリスト
	/// </summary>
	private	List<VFriend>					approvalFriendList	= null;
	
	/// <summary>
	/// フレンド申請
	/// </summary>
	private	int								friendNum			= 5;

	// UIオブジェクト群-----------
	/// <summary>
	/// スクロールリストオブジェクト
	/// </summary>
	private GameObject						scrollListObj		= null;

	/// <summary>
	/// 処理中のフレンド
	/// </summary>
	private VFriend							nowProcessFriend	= null;
		
	/// <summary>
	/// 一番上に表示される項目の配列番号
	/// </summary>
	private int 							currentTopItemIndex = 0;

	/// <summary>
	/// 現在のページ
	/// </summary>
	private int			 					currentPageIndex    = 0;

	//--------ページング------------
	//ページ表示ラベル
	GameObject 								objLabelPageNum      = null;

	//最初へボタン
	GameObject 								objHeadBtn 			 = null;

	//最後へボタン
	GameObject 								objTailBtn           = null;

	//前へボタン
	GameObject 								objPrevBtn           = null;

	//次へボタン
	GameObject 								objNextBtn           = null;	

	// 戻るボタン
	GameObject 								objBackBtn			 = null;		

	/// <summary>
	/// フレンドリストソートオブジェクト
	/// </summary>
	private DispOrderSelect					dispSortSelect		= null;

	#region シーンコンポーネント
	/// <summary>
	/// シーンのコンポーネント
	/// </summary>
	private List<UISprite>					baseUISprite		= null;
	/// <summary>
	/// Like baseUISprite, these lists are handed to FriendUtil.CreateFriendApprovalPlate in
	/// SetupScrollItem and emptied in DestroyScrollItem. mitamaLvUILabel is indexed by on-page
	/// position in SetLevelStr, ChangeInfoStr and UpdateAlpha.
	/// </summary>
	private List<UISprite>					nameBaseUISprite	= null;
	private List<UISprite>					attrUISprite		= null;
	private List<UISprite>					stillUISprite		= null;
	private List<UISprite>					rarityUISprite		= null;
	private List<UILabel>					mitamaLvUILabel		= null;
	private List<UILabel>					userNameUILabel		= null;
	private List<UILabel>					userLvUILabel		= null;
	private List<UILabel>					timeUILabel			= null;
	#endregion

	/// <summary>
	/// フレンド申請UI
	/// </summary>
	private UIScrollList					scrollList			= null;

	/// <summary>
	/// ミタマリスト
	/// </summary>
	private List<GameObject>				PlateList			= null;

	/// <summary>
	/// フレンド申請承認ダイアログ
	/// </summary>
	private ApprovalYesNoDialog				objApprovalDlg		= null;

	/// <summary>
	/// ミタマ情報表示フラグ
	/// </summary>
	private bool							isDispInfo			= false;
		
	/// <summary>
	/// ソート表示フラグ
	/// </summary>
	private bool							isDispSort			= false;
	/// <summary>
	/// ソート表示フラグ
	/// </summary>
	public bool								IsDispSort{ get{return isDispSort;} set{isDispSort=value;} }

	/// <summary>
	/// ミタマ情報オブジェクト
	/// </summary>
	private MitamaInformation				mitamaInfo			= null;

	/// <summary>
	/// 表示フレンドのミタマIDの配列
	/// </summary>
	private int[]							mitamaID			= null;

	/// <summary>
	/// ロード状態
	/// </summary>
	enum LOAD_STATE
	{
		/// <summary>
		/// Steps run by UpdateLoadState: request the resource load, wait until it finishes, build
		/// the scene, wait for the UI fade, then idle in UPDATE.
		/// </summary>
		REQ_LOAD,
		WAIT_LOAD,
		INIT,
		INIT_WAIT,
		UPDATE,
		MAX_LOAD_STATE,
		INVALID = -1
	}
	/// <summary>
	/// Stays INVALID until OnCreateAfterConnection runs, so UpdateLoadState does nothing while the
	/// server request is still pending.
	/// </summary>
	private LOAD_STATE						loadState			= LOAD_STATE.INVALID;
	//}}} Variable
	#endregion

	#region 通信前呼び出しメソッド
	//{{{ Connection Before
	/// <summary>
	/// 起動準備、起動情報を決める
	/// based on OnCreate()
	/// </summary>
	/// <param name="title"></param>
	/// <param name="lyr"></param>
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_MIDDLE)	
	{
		// Resetting to E_STATE_BEFORE makes the coroutine wait for this request's callbacks.
		eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;	
		// The layer is stored because the coroutine calls OnCreateAfterConnection later, and that
		// method needs it.
		slyr = lyr;

		// The loading indicator stays on and events stay blocked until OpenAnimeEnd runs, or until
		// one of the error callbacks turns them back.
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);

		// 要申請フレンドリスト情報取得
		Debug.Log("Start Coroutine @ FriendMenuApproval::OnCreate.");
		// The request and the wait run in a coroutine so that OnCreate returns at once.
		StartCoroutine(CreateWithConnection());
	}
	
	/// <summary>
	/// 通信成功をおこなうまでまつ
	/// </summary>
	/// <returns></returns>
	private IEnumerator CreateWithConnection()
	{
		// The request goes out before the loop starts; only its callbacks can change
		// eStateCreation.
		NetUtil.FriendApproval(CB_FRIEND_APP_INFO_DETAIL_SUCCESS,CB_FRIEND_APP_INFO_DETAIL_ERROR);
		// Polls once per frame until a callback replaces E_STATE_BEFORE.
		while(eStateCreation == E_STATE_CREATION.E_STATE_BEFORE)
		{
			Debug.Log("Now Waiting. @ FriendMenuList");
			yield return null;
		}

		// On failure the error callback has already restored the UI and shown the dialog, so the
		// coroutine just stops.
		if(eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
		{
			Debug.Log("State Fail. @ FriendMenuList");
			yield break;
		}
		else if(eStateCreation == E_STATE_CREATION.E_STATE_NOW)
		{
			Debug.Log("StartCreation. @ FriendMenuList");
			// The scene is built only after the response data is stored, because
			// CreateFriendDataList reads it from DataManager.
			OnCreateAfterConnection();
			// Marks creation done, so OnUpdate can call OnOpen in STATE.START.
			eStateCreation = E_STATE_CREATION.E_STATE_CREATED;
		}
		else
		{
			//不正
			Debug.Log("Invalid State. @ FriendMenuList");
		}

		// Waits one more frame before the coroutine ends.
		yield return null;
	}

	// サーバ通信------------------------
	public bool CB_FRIEND_APP_INFO_DETAIL_SUCCESS( Proto _proto, System.Object _param )
	{
		// data set process
		NetUtil.CB_FRIEND_APPROVAL_SUCCESS( _proto, _param );

		// 取得完了後にここに入ってきます
		eStateCreation = E_STATE_CREATION.E_STATE_NOW;

		// success
		return (true);
	}
	
	/// <summary>
	/// Called when the request-list query fails.
	/// </summary>
	public bool CB_FRIEND_APP_INFO_DETAIL_ERROR( Proto _proto, System.Object _param )
	{
		// Setting FAIL first lets the coroutine and OnUpdate both see the failure, whatever order
		// they run in.
		eStateCreation = E_STATE_CREATION.E_STATE_FAIL;

		// エラーの場合はエラーウインドウを出してタイトルへ
		JSONPack jpk = (JSONPack)_param;
		// Turns the indicator and events back on, which OnCreate disabled, so the error dialog can
		// take input.
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		NetErrorDialog.NotifyDialog(jpk, null);

		// The return value comes from NetUtil's shared failure handler.
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}
	//-----------------------------------


	/// <summary>
	/// 通信成功した後の生成準備
	/// </summary>
	protected void OnCreateAfterConnection()
	{
		// Everything created below goes on the layer that OnCreate passed in.
		UILayer		ld		= slyr;

		//-----------------------
		// 情報をもろもろ作ります((ノ°Д°)ノ 
		//-----------------------
		// ﾊﾞｰｼﾞｮﾝへ情報作り渡して
		if(menuRoot != null)
		{
			// Destroys a previous root first so a second creation does not leave an old hierarchy
			// on screen.
			GameObject.Destroy(menuRoot);
		}
		// Creates new menuRoot and animeRoot objects; later UI is parented to one of these two.
		DecidePutInfo("FriendListRoot", ld);

		// attach myself into the tree
		UIManager.RelateParentChild(menuRoot, animeRoot, false);

		// -----
		// 初期化
		// -----
		InitObjList();

		// リストデータ作成
		CreateFriendDataList();

		//ローカルデータよみ
		FriendSort IsSort=VConfigData.GetFriendSort();
		// INVALID, FS_ENTRY and FS_DIVISION are not kept on this screen: the saved sort becomes
		// FS_PLAYTIME and is written to storage, so the sort below and the label never use those
		// three.
		if(IsSort==FriendSort.INVALID_FRIEND_SORT||IsSort==FriendSort.FS_ENTRY||IsSort==FriendSort.FS_DIVISION)
		{
			VConfigData.SetFriendSort(FriendSort.FS_PLAYTIME);
			VConfigData.Save();	
		}

		// ソートオブジェクト作成
		dispSortSelect = gameObject.GetComponent<DispOrderSelect>();
		// Reuses a DispOrderSelect that is already on the object, so reopening the screen does not
		// stack components.
		if( dispSortSelect == null )
		{
			dispSortSelect = gameObject.AddComponent<DispOrderSelect>();
		}
		// When the user picks a sort, UpdateSortedUI rebuilds the plates from the sorted list.
		// Closing the selector runs OrderSelectClose.
		dispSortSelect.SetExecSortCallbackFunc( UpdateSortedUI );
		// The approval flag is set again each time the selector opens in
		// ClickedAppFriendOrderButton.
		dispSortSelect.SetApprovalFlag(true);
		dispSortSelect.SetExecCloseCallbackFunc( OrderSelectClose );

		// 現在保存されている情報をもとにソート
		FriendListSort fls = gameObject.GetComponent<FriendListSort>();
		// Same reuse pattern as above, and RemakePlateList repeats it.
		if( fls == null )
		{
			fls = gameObject.AddComponent<FriendListSort>() ;
		}
		// Sorts by the saved kind and direction; the result replaces the list that
		// CreateFriendDataList built.
		List<VFriend> vList = fls.ExecFriendListSort( approvalFriendList, VConfigData.GetFriendSort(), VConfigData.IsFriendOrder() );
		approvalFriendList = vList;	

		// Debug output only; it compares the server count with the list sizes.
		Debug.Log("Test:"+DataManager.GetVFriend().NUM);
		Debug.Log(approvalFriendList.Count);
		Debug.Log(vList.Count);
	
		//リソースロード
		RequestResourceLoad();

		// Starts the load state machine. InitializeScene runs later, when UpdateLoadState sees the
		// load finish.
		loadState = LOAD_STATE.REQ_LOAD;	
	}
	//}}} Connection Before
	#endregion Connection Before
	
	#region 画像ロード
	//{{{ Resource Load

	/// <summary>
	/// リソースをロードします
	/// </summary>
	private void RequestResourceLoad()
	{
	}

	//}}} Resource Load
	#endregion 画像ロード
	
	#region 初期化処理
	//{{{ Initialize
	/// <summary>
	/// シーンを構築します
	/// </summary>
	public void InitializeScene()
	{
		// Snapshot of the saved sort; CreateFriendSelectScene reads it to choose the order label
		// text.
		order = VConfigData.GetFriendSort();

		// -----
		// シーン生成
		// -----
		CreateFriendSelectScene();

 		// -----
		// オブジェクト生成
		// -----

		// 承認ダイアログ
		objApprovalDlg = gameObject.GetComponent<ApprovalYesNoDialog>();
		// One dialog component is shared by approval and refusal; UpdateScene updates it every
		// frame.
		if( objApprovalDlg == null )
		{ objApprovalDlg = gameObject.AddComponent<ApprovalYesNoDialog>(); }

		// Scene描画
		UpdateSortedUI( approvalFriendList );

		// 非稼働
		menuRoot.SetActive( false );
		// START lets OnUpdate open the menu now that the scene exists and eStateCreation is
		// CREATED.
		menuState = STATE.START;
		// Skips INIT; UpdateLoadState now waits only for the UI fade to end.
		loadState = LOAD_STATE.INIT_WAIT;
	}

	/// <summary>
	/// 画面の情報を生成
	/// </summary>
	private void InitObjList()
	{
		// Must run before the first SetupScrollItem, because DestroyScrollItem calls Clear on all
		// these lists.
		PlateList 			= new List<GameObject>();
		// Only a placeholder; CreateFriendDataList replaces this list right after.
		approvalFriendList	= new List<VFriend>();
		baseUISprite 		= new List<UISprite>();
		nameBaseUISprite 	= new List<UISprite>();
		attrUISprite 		= new List<UISprite>();
		stillUISprite 		= new List<UISprite>();
		rarityUISprite 		= new List<UISprite>();
		mitamaLvUILabel 	= new List<UILabel>();
		userNameUILabel 	= new List<UILabel>();
		userLvUILabel 		= new List<UILabel>();
		timeUILabel 		= new List<UILabel>();
	}

	/// <summary>
	/// フレンドデータを作成
	/// </summary>
	private void CreateFriendDataList()
	{
		//申請しているフレンド取得		
		friendNum = DataManager.GetVFriend().NUM;
		// friendNum also bounds every index check on this screen, so it must match the list
		// length. For example, NUM 5 copies entries 0 to 4.
		approvalFriendList = new List<VFriend> ();
		for (int i = 0; i < friendNum; i++) 
		{
			// Entries are copied in server order; sorting happens later in
			// OnCreateAfterConnection.
			approvalFriendList.Add(DataManager.GetVFriend().GetData(i));
		}
	}

	/// <summary>
	/// 起動情報をきめちゃいます(ノ°Д°)ノ 
	/// based on MenuBase::DecidePutInfo
	/// </summary>
	/// <param name="title"></param>
	/// <param name="lyr"></param>
	protected virtual void DecidePutInfo(string title, UILayer lyr)
	{
		// The title string only sizes the menu here; the root is still named FriendListRoot below.
		UIManager	ui			= UIManager.Instance;

		// Anchors the menu at the centre of the screen image.
		putPosX			= ui.ImageWidth/2;
		putPosY			= ui.ImageHeight/2;
		
		// Width is the larger of title length times font size and 176. For example, 14 characters
		// at font size 20 gives 280.
		menuWidth	=	Mathf.Max(title.Length*defaultFontSize, 176);
		// Height is one font-size row per line plus 52. If GetNewLineNum returns 0 and the font
		// size is 20, this gives 72, and the Max below keeps 72.
		int		useWidth	= (MenuBase.GetNewLineNum(title)+1)*defaultFontSize + 52;
		menuHeight	=	Mathf.Max(useWidth, 72) ;

		// The root is a 4x4 sprite centred on screen, scaled as a root; the screen content hangs
		// under it.
		UILayoutBase	lbase	= new UILayoutBase(lyr ,UIType.UI_SPRITE ,UILayoutBase.ScaleType.SCALE_ROOT,
										ui.ImageWidth/2, ui.ImageHeight/2, 4, 4, false);
		lbase.uiPivot	= UIWidget.Pivot.Center;
		menuRoot		= ui.CreateUIWidget(lbase, null);
		menuRoot.name	= "FriendListRoot";

		// animeRoot is a child of menuRoot; most content is parented to it, and plates need it as
		// parent to keep their atlas.
		lbase			= new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
		lbase.uiPivot	= UIWidget.Pivot.Center;
		animeRoot		= ui.CreateUIWidget(lbase, menuRoot);
		animeRoot.name	= "FriendListAnimeRoot";

		// Applies the base class's default transform to the newly created roots.
		SetDefaultTransform();
	}

	/// <summary>
	/// ソートした結果をオブジェクトと表示に反映
	/// </summary>
	public void SortFriendList()
	{
		// Only updates the order label text; it needs the objOrderLabel that
		// CreateFriendSelectScene creates when the saved order is in range 0 to 11.
		UILabel	la			= objOrderLabel.GetComponent<UILabel>();
		// strDispOrder is indexed by the numeric value of the FriendSort enum.
		la.text = strDispOrder[(int)VConfigData.GetFriendSort()];
	}

	/// <summary>
	/// フレンドのミタマ顔グラのアトラスを作ります
	/// </summary>
	private UIAtlas CreateFriendMitamaAtlas()
	{
		// Gathers up to ten mitama IDs from the current page. Positions past the list end are
		// skipped, so a last page holding 3 entries gives 3 IDs.
		List<int>	mitamaIDList	= new List<int>();
		for(int i=0; i<10; ++i)
		{
			int index = currentTopItemIndex+i;
			if (approvalFriendList.Count <= index)
			{
				continue;
			}
			mitamaIDList.Add( approvalFriendList[index].GetFriendMitamaID() );
		}

		// Builds one atlas for the collected IDs through AtlasManager.
		return AtlasManager.Instance.CreateMitamaAtlas( mitamaIDList.ToArray() );
	}

	#endregion

	#region Create Scene
	/// <summary>
	/// フレンド申請画面を生成
	/// </summary>
	private void CreateFriendSelectScene()
	{
		// The back button sends ClickedFriendSelectBackButton. SetupScrollItem later reads this
		// button's sprite depth, so it must exist first.
		objBackBtn = CreateBackBtn("ClickedFriendSelectBackButton", menuRoot);

		// ---------ソートボタン
		int posx1 = (int)E_LAYOUT.DISP_ORDER_BTN_X;
		int posy1 = (int)E_LAYOUT.DISP_ORDER_BTN_Y;
		// Pressing the sort button sends ClickedAppFriendOrderButton to this object.
		UILayoutButton	lbaseButton1	= new UILayoutButton	(UILayer.LAYER_FRONT, "com_btn_sub_00", gameObject,
																"ClickedAppFriendOrderButton",
																posx1, posy1,
																E_SE.CMN_CHOICE, string.Empty);
		lbaseButton1.uiPivot = UIWidget.Pivot.TopLeft;
		lbaseButton1.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject	objSortBtn = UIManager.Instance.CreateButton( lbaseButton1, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(menuRoot, objSortBtn, false);

		// The two labels are made only for order values 0 to 11, which keeps the strDispOrder
		// index in that range.
		if ((int)order >= 0 && (int)order < 12)
		{
			// 「ソート」文字
			UILayoutLabel lbaseLabelString = new UILayoutLabel(UILayer.LAYER_FOREFRONT, SysMsgManager.GetMsg(E_SYS_MSG.BTN_SORT),18,
															(int)E_LAYOUT.DISP_ORDER_STR_X, 
															(int)E_LAYOUT.DISP_ORDER_STR_Y, 
															UILabelEffect.OUTLINE, Color.black);
			// The sort caption is a child of the sort button, so it moves with the button.
			lbaseLabelString.uiPivot	= UIWidget.Pivot.TopLeft;
			GameObject		objLabelString	= UIManager.Instance.CreateLabel(lbaseLabelString, null);

			UILabel	laLabelString			= objLabelString.GetComponent<UILabel>();
			laLabelString.color				= UIManager.Instance.defaultWhite;
			UIManager.RelateParentChild(objSortBtn, objLabelString, false);

			//ローカルに保存されている種別に応じたソート文字列を表示
			UILayoutLabel lbaseLabel = new UILayoutLabel(UILayer.LAYER_FOREFRONT, strDispOrder[(int)order],18,
															(int)E_LAYOUT.DISP_ORDER_STR_X, 
															(int)E_LAYOUT.DISP_ORDER_STR_Y+20, 
															UILabelEffect.OUTLINE, Color.black);
			lbaseLabel.uiPivot		= UIWidget.Pivot.TopLeft;
			// objOrderLabel is kept so SortFriendList can change its text after the sort changes.
			objOrderLabel			= UIManager.Instance.CreateLabel(lbaseLabel, null);

			UILabel	la				= objOrderLabel.GetComponent<UILabel>();
			la.color				= UIManager.Instance.defaultWhite;
			UIManager.RelateParentChild(objSortBtn, objOrderLabel, false);
		}

		// ---------座布団
		int posx2 = 0;
		int posy2 = 167;
		int sizex2 = 540;
		int sizey2 = 662;

		// Background panel 540x662 centred at (270, 498), from a top-left of (0, 167).
		UILayoutSprite lbaseSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", 
															posx2 + sizex2/2 , 
															posy2 + sizey2/2 , 
															sizex2 , sizey2, false);
		lbaseSprite.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject objSpriteMitamaList = UIManager.Instance.CreateSprite(lbaseSprite, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objSpriteMitamaList, false);


		// フレンド申請UI作成
		int sx = 31;
		// The list column starts at x 31 and y 191, and each plate cell is 464x168.
		int sy = (int)E_LAYOUT.FRIEND_BASE_0_Y;
		int sizex = (int)E_LAYOUT.FRIEND_BASE_0_W;
		int sizey = (int)E_LAYOUT.FRIEND_BASE_0_H;

		// 15はスナップ制御のための増分
		int listArea_x = sizex + 15 + 2; 	// for no snap
		// Visible list height; at 168 per plate about three plates fit, which matches
		// MAX_DISP_NUM.
		int listArea_y = 583;

		// Centre is 31 + 481/2 = 271 and 191 + 583/2 = 482, where 481 is the plate width 464 plus
		// the 17 set aside for snapping.
		UILayoutScrollList lbaseList = new UILayoutScrollList(UILayer.LAYER_MIDDLE ,UIDirection.VERTICAL,
													sx + (listArea_x/2), 
													sy + (listArea_y/2), 
													listArea_x, listArea_y,
													sizex, sizey,
													false, 0, false, true);

		// SetupScrollItem destroys this list at once and builds its own with the same layout, then
		// fills it.
		scrollListObj = UIManager.Instance.CreateScrollList(lbaseList,null, UISprite.Type.Sliced);
		scrollList = scrollListObj.GetComponent<UIScrollList>() ;
		UIManager.RelateParentChild(animeRoot, scrollListObj, false);

		//リスト生成
		SetupScrollItem();

		//スクロールリストデータ流し込み
		scrollList.DispStart();
		// If three or fewer plates exist, CheckListScroll turns off dragging and hides the
		// scrollbar.
		CheckListScroll(PlateList.Count);

		// タイトル
		string		msg		= string.Format(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_FRIEND_CONFIRM_NUM),DataManager.GetVPlayer().FriendNum,DataManager.GetVPlayer().FriendLimit);
		// The title shows the player's FriendNum and FriendLimit; CB_FRIEND_APPROVAL_SUCCESS
		// writes the same text again.
		GameObject		objTitle	= CreateTitle(msg,  animeRoot);
		// Kept so the count can be refreshed without building a new title.
		labelTitle		= objTitle.GetComponentInChildren<UILabel>();

		//ページ生成
		CreatePageDisp();
	}

	#region スクロールリスト関数

	/// <summary>
	/// リスト(シーン、3D)破棄
	/// </summary>
	private void DestroyScrollItem()
	{
		//データクリア
		scrollList.Clear();
		// These component lists are refilled by the plate factory in SetupScrollItem, so they are
		// emptied before new plates are built.
		baseUISprite.Clear();
		nameBaseUISprite.Clear();
		attrUISprite.Clear();
		stillUISprite.Clear();
		rarityUISprite.Clear();
		mitamaLvUILabel.Clear();
		userNameUILabel.Clear();
		userLvUILabel.Clear();
		timeUILabel.Clear();
		// PlateList.Count is what the paging and scroll checks use as the number of plates on the
		// page.
		PlateList.Clear();

        //リスト破棄
		Destroy(scrollListObj);
	}

	/// <summary>
	/// リスト要素を生成
	/// </summary>
	private void SetupScrollItem()
	{
		//リストがあれば破棄
		DestroyScrollItem();
			
		//リスト作成
		int sx = 31;
		// Same layout as in CreateFriendSelectScene: a 481x583 list area centred at (271, 482).
		int sy = (int)E_LAYOUT.FRIEND_BASE_0_Y;
		int sizex = (int)E_LAYOUT.FRIEND_BASE_0_W;
		int sizey = (int)E_LAYOUT.FRIEND_BASE_0_H;

		// 15はスナップ制御のための増分
		int listArea_x = sizex + 15 + 2; 	// for no snap
		int listArea_y = 583;

		UILayoutScrollList lbaseList = new UILayoutScrollList(UILayer.LAYER_MIDDLE ,UIDirection.VERTICAL,
													sx + (listArea_x/2), 
													sy + (listArea_y/2), 
													listArea_x, listArea_y,
													sizex, sizey,
													false, 0, false, true);

		// Builds a new scroll list each time, because DestroyScrollItem destroyed the previous
		// object.
		scrollListObj = UIManager.Instance.CreateScrollList(
					lbaseList, null, UISprite.Type.Sliced);
		scrollList = scrollListObj.GetComponent<UIScrollList>() ;
		UIManager.RelateParentChild(animeRoot, scrollListObj, false);

		// Debug output of the request count.
		Debug.Log(friendNum);

		// The back button's sprite depth is passed to each plate through the plate factory.
		UISprite uO = objBackBtn.GetComponentInChildren<UISprite>();
		int depth_uO = uO.depth;

		//リスト要素作成
		for(int i=0; i<ITEM_COUNT_ONE_PAGE; ++i)
		{
			// Maps the on-page position to the full list. For example, page index 1 has top 10, so
			// i = 3 reads entry 13.
			int index = currentTopItemIndex+i;

			// Skips positions past the end. With 23 requests, the third page builds only the
			// plates for entries 20 to 22.
			if (friendNum <= index)
			{
				continue;
			}
			// Reads approvalFriendList with the friendNum bound, so the list must hold at least
			// friendNum entries.
			VFriend vFriend = approvalFriendList[index];

			// Plate rect with origin 266,275 and size 464x168.
			RECTS16 recentMenu = new RECTS16((short)266, (short)275, 	// 266, 275
					(short)((int)E_LAYOUT.FRIEND_BASE_0_W ), (short)((int)E_LAYOUT.FRIEND_BASE_0_H ));	// 464, 168

			// プレート作成
			GameObject plateObj = FriendUtil.CreateFriendApprovalPlate(UILayer.LAYER_MIDDLE, 
							vFriend, 
							i,
							friendNum,
							depth_uO,
							recentMenu,
							"ClickedApprovalButton", base.gameObject,
							"ClickedDenialButton", base.gameObject,
							"ClickedMitamaStill_app", base.gameObject,
							null,
							baseUISprite, nameBaseUISprite, attrUISprite, stillUISprite,
							rarityUISprite, mitamaLvUILabel, userNameUILabel, userLvUILabel, timeUILabel
							);

			// Apart from the first plate, each plate is attached through
			// UIManager.RelateParentChild.
			if(i == 0)
			{
				plateObj.transform.parent = animeRoot.transform;	//最初に親を設定しないとせっかく作ったアトラスなくなります
			}
			else
			{
				UIManager.RelateParentChild(animeRoot, plateObj, false);
			}
			
			// Adds the plate to the scroll list before it is recorded in PlateList.
			scrollList.AddItem(plateObj);

			//個別破棄用に更新
			PlateList.Add(plateObj);
		}
	}

	/// <summary>
	/// リストするかしないかチェック
	/// </summary>
	/// <param name="ListNum">リストの要素数</param>
	private void CheckListScroll(int ListNum)
	{
		//リストする量がリスト表示要素以下だったらいらないよな？
		if (ListNum <= MAX_DISP_NUM)
		{
			//ドラッグリストをさせない
			Transform	objScroll	= scrollList.transform.FindChild("ListView").FindChild("ScrollView");
			// The ScrollView child is looked up and disabled only if it is found.
			if (objScroll != null)
			{
				UIScrollView	scroll	= objScroll.GetComponent<UIScrollView>();
				// With the scroll view component disabled, dragging cannot move three or fewer
				// plates.
				scroll.enabled		= false;
			}
		
			//リストのスクロールバー破棄
			Transform	objBarBack	= scrollList.transform.FindChild("scrollbar").FindChild("Background");
			UISprite	spriteBack	= objBarBack.gameObject.GetComponent<UISprite>();
			// Hides the scrollbar track; the thumb is hidden just below.
			spriteBack.gameObject.SetActive(false);

			Transform	objBarFore	= scrollList.transform.FindChild("scrollbar").FindChild("Foreground");
			UISprite	spriteFore	= objBarFore.gameObject.GetComponent<UISprite>();
			// Nothing turns these back on in this method, but each page change builds a new scroll
			// list anyway.
			spriteFore.gameObject.SetActive(false);
		}
	}
	#endregion

	#region コールバック
	/// <summary>
	/// シーン戻るボタンイベント
	/// </summary>
	private void PushBack()
	{
		// Ignored unless the menu is fully open, so a press during the open or close animation
		// does nothing.
		if (menuState == STATE.NORMAL)
		{
			// Closes with the SPREAD animation and calls CloseAnimeEnd when it finishes.
			OnClose( ANIME.SPREAD, "CloseAnimeEnd" );
		}
	}

	/// <summary>
	/// フレンドのソートボタン
	/// </summary>
	private	void ClickedAppFriendOrderButton()
	{
		// The button toggles the selector: the first press opens it over the current list, and a
		// second press destroys it and refreshes the order label.
		if( isDispSort == false )
		{
			dispSortSelect.SetApprovalFlag(true);
			dispSortSelect.Initialize(approvalFriendList, false );
		}
		else
		{
			dispSortSelect.DestroyObject();
			SortFriendList();
		}
		// Kept in step with the selector, so the back button and OrderSelectClose know the
		// selector is open.
		isDispSort = (!isDispSort);
		// Registered again on each press, so the close callback is in place whichever branch ran.
		dispSortSelect.SetExecCloseCallbackFunc( OrderSelectClose );
	}
	
	/// <summary>
	/// フレンドが押された
	/// </summary>
	private void ClickedFriendButton(GameObject obj)
	{
		// インデックスを取得
		int index = int.Parse(obj.name);
		// The whole object name is parsed as the on-page position, then offset by the page top.
		int arrayIndex = currentTopItemIndex + index;

		// Positions past friendNum are ignored; nothing follows the check in this method.
		if (friendNum <= arrayIndex)
		{
			return;
		}
	}
	
	/// <summary>
	/// フレンド申請リストを再生成
	/// 現在のリストから対象を消す形
	/// </summary>
	private void RemakePlateList()
	{
		//リストクリア（申請リスト）
		approvalFriendList.Clear();

		//更新
		friendNum--;

		//現在のフレンド申請リストから再取得
		for (int i = 0; i < friendNum; i++) 
		{
			// friendNum was just lowered by one for the handled request, so the first friendNum
			// entries are read again from DataManager. For example, 5 pending requests become
			// entries 0 to 3.
			approvalFriendList.Add(DataManager.GetVFriend().GetData(i));
		}

		// 現在保存されている情報をもとにソート
		FriendListSort fls = gameObject.GetComponent<FriendListSort>();
		if( fls == null )
		{
			fls = gameObject.AddComponent<FriendListSort>() ;
		}
		// Sorts again by the saved kind and direction so the new plates keep the order the user
		// chose.
		List<VFriend> vList = fls.ExecFriendListSort( approvalFriendList, VConfigData.GetFriendSort(), VConfigData.IsFriendOrder() );
		approvalFriendList = vList;

		// シーンに反映させる
		UpdateSortedUI( approvalFriendList );

		//Listスクロール破棄チェック
		CheckListScroll( approvalFriendList.Count );

		// Turns the UI back on; it was disabled when the approve or refuse request was sent.
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

	}
	

	//--------承認ボタン----------
	/// <summary>
	/// フレンドを押した
	/// </summary>
	private void ClickedApprovalButton(GameObject obj)
	{

		// インデックスを取得
		string[] strList = obj.name.Split('_');
		// Uses the second '_' separated part of the name as the on-page position. For a name like
		// "a_3" on page index 1, arrayIndex is 13.
		int index = int.Parse(strList[1]);
		int arrayIndex = currentTopItemIndex + index;
	
		// Positions past the current request count are ignored.
		if (friendNum <= arrayIndex)
		{
			return;
		}
		
		//申請フレンドを取得
		VFriend vFriend = approvalFriendList[arrayIndex];
		// Kept for the dialog callback and for any retry, which both read its player ID.
		nowProcessFriend = vFriend;

		//ダイアログを開く
		objApprovalDlg.OnCreate( SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_FRIEND_CONFIRM),SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_RECOGNIZE_YES),SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_RECOGNIZE_YES_00),SysMsgManager.GetMsg(E_SYS_MSG.BTN_RETURN),CallBackApprovalDialog,vFriend,true, UILayer.LAYER_FRONT);
		// OnCreate only configures the dialog; OnOpen shows it. UpdateScene then calls its
		// OnUpdate every frame.
		objApprovalDlg.OnOpen(ANIME.SPREAD);
	
	}
	
	/// <summary>
	/// フレンドの承認コールバック
	/// </summary>
	/// <param name="isYes">はいかどうか</param>
	private void CallBackApprovalDialog(bool isYes)
	{
		//"はい"ボタンを押した
		if (isYes) 
		{
			// Blocks input and shows loading until a permit callback answers.
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);

			//承認通信
			NetUtil.FriendPermit(nowProcessFriend.GetFriendPlayerID(), CB_FRIEND_APPROVAL_SUCCESS, CB_FRIEND_APPROVAL_ERROR);
		
			// On success RemakePlateList rebuilds the list; on error the result code decides which
			// dialog appears.
			Debug.Log("Approval");
		}
		//いいえ
		else
		{
			Debug.Log("No Approval");
		}
	}
	
	//--承認通信--
	public bool CB_FRIEND_APPROVAL_SUCCESS( Proto _proto, System.Object _param )
	{
		// data set process
		NetUtil.CB_FRIEND_PERMIT_SUCCESS( _proto, _param );
		
		//プレート作り直して
		RemakePlateList();

		// Approval can change the player's friend count, so the title is rebuilt with the same
		// format used in CreateFriendSelectScene.
		labelTitle.text	= string.Format(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_FRIEND_CONFIRM_NUM),DataManager.GetVPlayer().FriendNum,DataManager.GetVPlayer().FriendLimit);

		// success
		return (true);
	}
	
	//--承認通信--
	public bool CB_FRIEND_APPROVAL_ERROR( Proto _proto, System.Object _param )
	{
		// Turns the UI back on before any error dialog so the player can answer it.
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		// エラーの場合はエラーウインドウを出してタイトルへ
		JSONPack	jpk	= (JSONPack)_param;

		// A null pack skips the result checks and goes straight to the retry dialog.
		if( jpk != null )
		{
			string errmsg = null;

			// The two friend-limit results show a plain notice with no retry, and the list is left
			// unchanged.
			if( (ProtoResult)jpk.m_result == ProtoResult.PRORES_FRIEND_OVER_1 )
			{
				errmsg = SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_04);

				UIManager.Instance.CreateConfirmDialog( errmsg, null );
			}
			else if( (ProtoResult)jpk.m_result == ProtoResult.PRORES_FRIEND_OVER_2 )
			{
				errmsg = SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_SEARCH_REQUEST_ERROR_05);

				UIManager.Instance.CreateConfirmDialog( errmsg, null );
			}
			else
			{
				// Any other result offers a retry, handled by ResultNetErrorApprovalYesNo.
				NetErrorDialog.RetryYesNoDialog(jpk, ResultNetErrorApprovalYesNo);
			}
		}
		else
		{
			NetErrorDialog.RetryYesNoDialog(jpk, ResultNetErrorApprovalYesNo);
		}

		// The return value comes from NetUtil's shared failure handler.
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// フレンド申請受理失敗時の処理
	/// </summary>
	/// <param name="isYes">trueが「はい」</param>
	private void ResultNetErrorApprovalYesNo(bool isYes)
	{
		//リトライ
		if (isYes)
		{
			//フレンド申請受理へ
			UIManager.Instance.SetDispNowLoading(true);
			// A retry sends the same permit request for nowProcessFriend. Answering no leaves the
			// screen as it is.
			UIManager.SetEventNotification(false);
			//フレンド申請受理通信
			NetUtil.FriendPermit(nowProcessFriend.GetFriendPlayerID(), CB_FRIEND_APPROVAL_SUCCESS, CB_FRIEND_APPROVAL_ERROR);
			
		}

	}

	//--------拒否ボタン----------

	/// <summary>
	/// 拒否ボタン押した
	/// </summary>
	private void ClickedDenialButton(GameObject obj)
	{
		// インデックスを取得
		string[] strList = obj.name.Split('_');
		// Same name parsing as ClickedApprovalButton.
		int index = int.Parse(strList[1]);
		int arrayIndex = currentTopItemIndex + index;

		if (friendNum <= arrayIndex)
		{
			return;
		}

		//申請フレンドを取得
		VFriend vFriend = approvalFriendList[arrayIndex];
		// The refusal request and its retry both use this stored friend.
		nowProcessFriend = vFriend;
	
		//ダイアログを開く
		objApprovalDlg.OnCreate( SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_FRIEND_CONFIRM),
							SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_RECOGNIZE_NO),SysMsgManager.GetMsg(E_SYS_MSG.CMD_FRIEND_RECOGNIZE_NO_00),
							SysMsgManager.GetMsg(E_SYS_MSG.BTN_RETURN),CallBackDenialDialog,vFriend,false, UILayer.LAYER_FRONT);
		// Same dialog as approval but with the refusal texts and CallBackDenialDialog.
		objApprovalDlg.OnOpen(ANIME.SPREAD);
	}
	
	/// <summary>
	/// フレンドの拒否コールバック
	/// </summary>
	/// <param name="isYes">はいかどうか</param>
	private void CallBackDenialDialog(bool isYes)
	{
		//"はい"ボタンを押した
		if (isYes) 
		{
			// Blocks input until a refuse callback answers.
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);

			//拒否通信
			NetUtil.FriendRefuse(nowProcessFriend.GetFriendPlayerID(), CB_FRIEND_DENIAL_SUCCESS, CB_FRIEND_DENIAL_ERROR);
		
			// Success rebuilds the list through RemakePlateList.
			Debug.Log("Denial");
		}
		//いいえ
		else
		{
			Debug.Log("No Denial");
		}
	}
	
	//--拒否通信--
	public bool CB_FRIEND_DENIAL_SUCCESS( Proto _proto, System.Object _param )
	{
		// data set process
		NetUtil.CB_FRIEND_REFUSE_SUCCESS( _proto, _param );

		//プレート作り直して
		RemakePlateList();

		// success
		return (true);
	}
	
	//--拒否通信--
	public bool CB_FRIEND_DENIAL_ERROR( Proto _proto, System.Object _param )
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);

		//エラー
		JSONPack	jpk	= (JSONPack)_param;

		// Every refusal error offers a retry, whatever the result code.
		NetErrorDialog.RetryYesNoDialog(jpk, ResultNetErrorDenialYesNo);
		
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}

	/// <summary>
	/// フレンド申請拒否失敗時の処理
	/// </summary>
	/// <param name="isYes">trueが「はい」</param>
	private void ResultNetErrorDenialYesNo(bool isYes)
	{
		//リトライ
		if (isYes)
		{
			// A retry sends the refuse request again for the same friend.
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			//フレンド申請拒否通信
			NetUtil.FriendRefuse(nowProcessFriend.GetFriendPlayerID(), CB_FRIEND_DENIAL_SUCCESS, CB_FRIEND_DENIAL_ERROR);
		}
		//リトライしない
		else
		{
			// Declining the retry leaves this screen for the start scene, while declining an
			// approval retry stays here.
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}
	
	//-------------------------------
	//ミタマの顔IDを押したら
	private void ClickedMitamaStill_app(GameObject obj)
	{
		// インデックスを取得
		int index = int.Parse(obj.name) ;
		// Unlike the approve and refuse buttons, this handler parses the whole object name as the
		// on-page position.
		int arrayIndex = currentTopItemIndex + index;
		
		//申請一覧取得
		VFriend vfriend = approvalFriendList[arrayIndex];

		int mitamaID		= vfriend.GetFriendMitamaID();
		// The friend's level is cast to MitamaLevel for the info panel.
		MitamaLevel	level	= (MitamaLevel)vfriend.GetFriendMitamaLevel();

		// ミタマ情報取得
		mitamaInfo = gameObject.GetComponent<MitamaInformation>();
		// Reuses one MitamaInformation component for every panel opened from this screen.
		if( mitamaInfo == null )
		{ mitamaInfo = gameObject.AddComponent<MitamaInformation>(); }

        // パッシブ情報取得
		int staminaPassiveParam = MitamaUtil.GetPassiveParam(vfriend.GetFriendMitamaID(), vfriend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_02);
		// Attack gets the PST_TYPE_01 passive bonus and stamina gets PST_TYPE_02, the same pairing
		// used by ChangeInfoStr. Speed and cost are shown without a bonus.
		int attackPassiveParam  = MitamaUtil.GetPassiveParam(vfriend.GetFriendMitamaID(), vfriend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_01);
			
		// 生成
		objMitamaInfo = mitamaInfo.CreateMitamaInfo( E_CALLER_SCENE.JOB_SELECT,
											mitamaID, level, (uint)(vfriend.GetFriendStamina() + staminaPassiveParam), 
											  (uint)(vfriend.GetFriendAttack() + attackPassiveParam), 
											  (uint)vfriend.GetFriendSpeed(),(uint)vfriend.GetFriendCost(), (uint)vfriend.GetFriendAwakeCount(),
											  UILayer.LAYER_FOREFRONT, true, 0, ClickedFriendSelectBackButton, null );
		
		// Routes the next back press to closing this panel instead of the screen.
		isDispInfo = true;
			
	}
	
	//フレンドリストに戻るボタンあるいは、ミタマ情報画面戻るボタンでの分岐
	//ミタマ情報画面戻るボタンで分岐
	private void ClickedFriendSelectBackButton()
	{
		// The back button closes the innermost layer first: the mitama panel, then the sort
		// selector, and only then the screen.
		if( isDispInfo == true )
		{			
			//破棄
			if(mitamaInfo != null)
			{
				// The panel is destroyed in FinishMitamaInfoOutAnime after its closing animation.
				mitamaInfo.OnFinalize(this.FinishMitamaInfoOutAnime);
			}

			// Cleared here as well as in the finish callback, so a second back press during the
			// animation goes to the next branch.
			isDispInfo = false;
		}
		else if( isDispSort == true )
		{
			dispSortSelect.DestroyObject();
			SortFriendList();
			isDispSort = false;
		}
		else
		{
			if (menuState == STATE.NORMAL)
			{
				// Closes with ANIME.INVALID, while PushBack uses SPREAD.
				OnClose( ANIME.INVALID , "CloseAnimeEnd" );
			}
		}
	}
	
	/// <summary>
	/// OrderSelectで戻るを押されたときに呼ばれるコールバック関数
	/// </summary>
	private void OrderSelectClose()
	{
		// Does the same as the sort branch of ClickedFriendSelectBackButton, for a close started
		// inside the selector.
		if( isDispSort == true )
		{
			dispSortSelect.DestroyObject();
			SortFriendList();
			isDispSort = false;
		}
	}
	
	/// <summary>
	/// ミタマ情報の破棄
	/// </summary>
	private void FinishMitamaInfoOutAnime()
	{
		// Removes the panel built by ClickedMitamaStill_app and then the card atlas that the
		// component owns.
		GameObject.Destroy( objMitamaInfo );
		mitamaInfo.DestroyCardAtlas();

		objMitamaInfo = null;
		// Also cleared here, so the flag is false after the animation whichever path closed the
		// panel.
		isDispInfo = false;
	}
	
	/// <summary>
	/// 非稼働化
	/// </summary>
	public override void DeactiveMenu()
	{
		// menuRoot is still null if creation failed before DecidePutInfo, so the base call is
		// skipped in that case.
		if( menuRoot != null )
		{
			base.DeactiveMenu();
		}
	}
	
	/// <summary>
	/// 閉じるとき
	/// </summary>
	/// <param name="anime"></param>
	/// <param name="finishAnimeCallbackFunc"></param>
	public override void OnClose( ANIME anime=ANIME.INVALID, string finishAnimeCallbackFunc="CloseAnimeEnd" )
	{
		base.OnClose(anime, finishAnimeCallbackFunc);
		// Forgets the friend being handled, so a later dialog callback cannot reuse an old choice.
		nowProcessFriend = null;
	}
	
	/// <summary>
	/// ID配列の取得
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	private int GetArrayIndex(int id)
	{
		// Linear search of mitamaID for the given ID.
		for (int i = 0; i < mitamaID.Length; i++) 
		{
			if (mitamaID[i] == id) 
			{
				return i;
			}
		}
		// A missing ID gives 0, the same value as a match at position 0.
		return 0;
	}
	#endregion

	#region Fraiendのミタマ情報
	/// <summary>
	/// 能力テーブルを作りますの
	/// </summary>
	/// <param name="index"></param>
	private void CreateParamBase(int index, GameObject parentObj = null)
	{
		// Three backing boxes for HP, ATK and SPD. Their y is 230 + index*180, so index 2 is at
		// 590.
		RECTS16[] bases = {	new RECTS16(0x7e, (short)(230 + index * (int)E_LAYOUT.FRIEND_STEP), 0x64, 0x1a), 	//HP
							new RECTS16(0xe6, (short)(230 + index * (int)E_LAYOUT.FRIEND_STEP),0x87, 0x1a), 	//ATK
							new RECTS16(0x171,(short)(230 + index * (int)E_LAYOUT.FRIEND_STEP),0x87, 0x1a),	//SPD
		};
		// One translucent sprite per box.
		for (int i = 0; i < 3; i++)
		{
			//HP,ATK,SPD,LVとかを入れる為の黒い台
			UILayoutSprite	lbaseSprite	= new UILayoutSprite(	UILayer.LAYER_MIDDLE, "fadeMask", bases[i], true );
			GameObject objList = UIManager.Instance.CreateSprite(
							lbaseSprite, null, UISprite.Type.Simple);
			
			UISprite obj = objList.GetComponent<UISprite>();
			obj.color = Color.white;
			// Mostly transparent white, so the boxes only lightly tint what is behind them.
			obj.alpha = 0.15f;

			// Without a parent the boxes are created with no link to this screen's roots.
			if (parentObj != null)
			{
				UIManager.RelateParentChild(parentObj, objList, false);
			}
		}
		
	}
	
	/// <summary>
	/// index番目の文字情報をレベル文字列にするやつ
	/// </summary>
	/// <param name="index"></param>
	private void SetLevelStr(int index)
	{
		// index is the on-page position; the entry read is page top + index.
		int vFriendIndex = currentTopItemIndex + index;
		
		// Positions past the end are left untouched, which covers a partly filled last page.
		if (friendNum <= vFriendIndex)
		{
			return;
		}
			
		//MAXレベルかレベル表示か？
		int id = approvalFriendList[vFriendIndex].GetFriendMitamaID();
		int max = DataManager.GetArrayMitama().GetLevelMax(id);

		// A friend at the master data level cap shows the MAX text instead of a number.
		if(max == approvalFriendList[vFriendIndex].GetFriendMitamaLevel())
		{
			mitamaLvUILabel[index].text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_LV_MAX);//"MAX Lv.";
		}
		else
		{
			string	strLv = MitamaUtil.GetLevelString((MitamaLevel)approvalFriendList[vFriendIndex].GetFriendMitamaLevel());
			// Otherwise shows the level prefix followed by the formatted level.
			mitamaLvUILabel[index].text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) + strLv;//"Lv" + _strLv;
		}
	}
	
	/// <summary>
	/// 文字情報をまとめて一括変換するやつ
	/// 現在のソートを見てある能力値変換にするかレベル変換にするかを判定する
	/// </summary>
	private void ChangeInfoStr()
	{
		// Reads the saved sort on every call, so a new sort also changes which stat the labels
		// show.
		order = VConfigData.GetFriendSort();
		
		switch(order)
		{
			// In each stat case, isDispLv false shows the stat for that sort and true shows the
			// level. UpdateAlpha flips the flag each fade cycle.
			case FriendSort.FS_STAMINA:
			{
				for(int i=0 ; i<ITEM_COUNT_ONE_PAGE ; ++i)
				{
					int vFriendIndex = currentTopItemIndex + i;
		
					if (friendNum <= vFriendIndex)
					{
						continue;
					}

					if(isDispLv == false)
					{
						// Stamina is shown with its PST_TYPE_02 passive bonus added, matching the
						// mitama info panel.
						int bonus = MitamaUtil.GetPassiveParam( approvalFriendList[vFriendIndex].GetFriendMitamaID(), approvalFriendList[vFriendIndex].GetFriendAwakeCount(),
								PassiveSkillType.PST_TYPE_02);

						mitamaLvUILabel[i].text = ( approvalFriendList[vFriendIndex].GetFriendStamina() + bonus ).ToString();
					}
					else
					{
						SetLevelStr(i);
					}
				}
			}
			break;
			case FriendSort.FS_ATTACK:
			{
				for(int i=0 ; i<ITEM_COUNT_ONE_PAGE ; ++i)
				{
					int vFriendIndex = currentTopItemIndex + i;
		
					if (friendNum <= vFriendIndex)
					{
						continue;
					}

					if(isDispLv == false)
					{
						// Attack is shown with its PST_TYPE_01 bonus added.
						int bonus = MitamaUtil.GetPassiveParam( approvalFriendList[vFriendIndex].GetFriendMitamaID(), approvalFriendList[vFriendIndex].GetFriendAwakeCount(),
								PassiveSkillType.PST_TYPE_01);

						mitamaLvUILabel[i].text = ( approvalFriendList[vFriendIndex].GetFriendAttack() + bonus ).ToString();
					}
					else
					{
						SetLevelStr(i);
					}
				}
			}
			break;
			case FriendSort.FS_SPEED:
			{
				for(int i=0 ; i<ITEM_COUNT_ONE_PAGE ; ++i)
				{
					int vFriendIndex = currentTopItemIndex + i;
		
					if (friendNum <= vFriendIndex)
					{
						continue;
					}

					if(isDispLv == false)
					{
						// Speed is shown as a label from MitamaUtil, not as a number.
						mitamaLvUILabel[i].text = MitamaUtil.GetMitamaSpeedLabel(approvalFriendList[vFriendIndex].GetFriendMitamaID());
					}
					else
					{
						SetLevelStr(i);
					}
				}
			}
			break;
			case FriendSort.FS_COST:
			{
				for(int i=0 ; i<ITEM_COUNT_ONE_PAGE ; ++i)
				{
					int vFriendIndex = currentTopItemIndex + i;
		
					if (friendNum <= vFriendIndex)
					{
						continue;
					}

		 			if(isDispLv == false)
					{
						int mitamaID = approvalFriendList[vFriendIndex].GetFriendMitamaID();
						FArrayMitamaData aryMitama = DataManager.GetArrayMitama();
						// Cost comes from master data by mitama ID, not from the friend record.
						mitamaLvUILabel[i].text = aryMitama.GetCost(mitamaID).ToString();
					}
					else
					{
						SetLevelStr(i);
					}
				}
			}
			break;
			case FriendSort.FS_RARITY:
			{
				for(int i=0 ; i<ITEM_COUNT_ONE_PAGE ; ++i)
				{
					int vFriendIndex = currentTopItemIndex + i;
		
					if (friendNum <= vFriendIndex)
					{
						continue;
					}

					if(isDispLv == false)
					{
						int mitamaID = approvalFriendList[vFriendIndex].GetFriendMitamaID();
						// Rarity is shown counted from one: a stored 0 is displayed as "1".
						mitamaLvUILabel[i].text = ((int)(DataManager.GetArrayMitama().GetRarity(mitamaID))+1).ToString();
					}
					else
					{
						SetLevelStr(i);
					}
				}
			}
			break;
			default:
			{
				// Sorts without a stat show the level in all ten positions; SetLevelStr skips
				// positions past the end.
				for(int i=0 ; i<ITEM_COUNT_ONE_PAGE ; ++i)
				{
					SetLevelStr(i);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// 情報表示のAlphaの値を更新
	/// </summary>
	private void UpdateAlpha()
	{
		// フェードを行っていない、もしくはフェードしていない項目なら終了
		if(IsFade() == false)
		{
			// For sorts without a fade, this runs every frame and keeps the labels opaque and
			// showing the level.
			for(int i = 0 ; i < mitamaLvUILabel.Count ; ++i)
			{	
				mitamaLvUILabel[i].alpha = 1.0f;
				SetLevelStr(i);
			}
			return;
		}
		
		if(fadeState == E_FADE_STATE.FADE_OUT)
		{
			// Fades out over FADE_TIME seconds. Time.deltaTime is a float, so at 60 fps alpha
			// drops by about 0.017 per frame and reaches 0 after about one second.
			fadeAlpha -= Time.deltaTime / FADE_TIME;
			
			for(int i = 0 ; i < mitamaLvUILabel.Count ; ++i)
			{
				mitamaLvUILabel[i].alpha = fadeAlpha;
			}
			
			// At full fade-out the text is swapped between level and stat while it cannot be seen,
			// then it fades back in.
			if(fadeAlpha <= 0.0f)
			{
				fadeState = E_FADE_STATE.FADE_IN;
				isDispLv = !isDispLv;
				// ChangeInfoStr fills the labels for the new isDispLv value before they fade in.
				ChangeInfoStr();
			}
		}
		else
		{
			// Alpha is not clamped, so it can end slightly below 0 or above 1 before the direction
			// flips.
			fadeAlpha += Time.deltaTime / FADE_TIME;
			
			for(int i = 0 ; i < mitamaLvUILabel.Count ; ++i)
			{
				mitamaLvUILabel[i].alpha = fadeAlpha;
			}
			
			// Fade-in ends once alpha passes 1, and the next frame starts fading out again, so the
			// cycle repeats while the sort stays the same.
			if(fadeAlpha > 1.0f)
			{
				fadeState = E_FADE_STATE.FADE_OUT;
			}
		}
	}
	
	/// <summary>
	/// 現在のフレンドリストがフェードするかどうかを判定する
	/// </summary>
	/// <returns>フェードならtrue</returns>
	private bool IsFade()
	{
		// These five sorts match the stat cases in ChangeInfoStr; any other sort keeps the level
		// shown.
		FriendSort	friSort	= VConfigData.GetFriendSort();
		switch( friSort )
		{
			case FriendSort.FS_STAMINA:
			case FriendSort.FS_ATTACK:
			case FriendSort.FS_SPEED:
			case FriendSort.FS_COST:
			case FriendSort.FS_RARITY:
			return true;
			
			default:
			return false;
		}
	}
	#endregion
	
	#region ページング
	
	//-------------------ページング---------------------

	/// <summary>
	/// ページを生成する
	/// </summary>
	private void CreatePageDisp()
	{
		//座布団、SPRITE
		{
			// Pager panel 480x85 centred at (270, 816); integer division drops the half pixel.
			int posx = 30;
			int posy = 774;
			int sizex = 480;
			int sizey = 85;

			UILayoutSprite lbaseSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "com_win_hanyou", 
															posx + sizex/2 , 
															posy + sizey/2 , 
															sizex , sizey, false);
			lbaseSprite.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			GameObject objSpriteMitamaList = UIManager.Instance.CreateSprite(lbaseSprite, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(animeRoot, objSpriteMitamaList, false);
		}
	
		//ラベル（ページ表示）
		{
			int page=1;
			int maxPage=1;

			// The page is right-aligned in 4 characters and the total is left-aligned in 4, giving
			// "   1/1   ". UpdatePageDisp writes the real values afterwards.
			string str=string.Format("{0,4}/{1,-4}",page,maxPage);
			int posx = 180;
			int posy = 804;
			int sizex = 180;
			int sizey = 20;
			
			UILayoutLabel lbaseLabel = new UILayoutLabel(UILayer.LAYER_FRONT, str, 20,
															posx + sizex/2,
															posy + sizey/2 ,
															sizex , sizey);
			objLabelPageNum = UIManager.Instance.CreateLabel(lbaseLabel, null);
			// The page label is parented to menuRoot, while the pager panel and buttons go under
			// animeRoot.
			UIManager.RelateParentChild(menuRoot, objLabelPageNum, false);	
		}

		//<<|ボタン
		{
			GameObject	obj		= null;
	
			//----先頭ページへボタン
			int		posx2	= 67;
			int		posy2	= 797;
			int		sizex2	= 56;
			int		sizey2	= 36;

			// First-page button; it sends GotoApprovalHead.
			UILayoutButton	lbaseButton	= new UILayoutButton(	UILayer.LAYER_FRONT, 
																"com_prt_arrow03", gameObject,
													"GotoApprovalHead",
													 posx2 + sizex2/2, posy2 + sizey2/2, sizex2, sizey2,
													E_SE.CMN_CHOICE,
													string.Empty);
			lbaseButton.uiAtlas		= AtlasManager.Instance.GetCommonAtlas();
			obj			= UIManager.Instance.CreateButton( lbaseButton, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(animeRoot, obj, false);	
			objHeadBtn	= obj;
		}
				
		//>>|ボタン
		{
			GameObject	obj		= null;
	
			//----最終ページへボタン
			int		posx2	= 414;
			int		posy2	= 797;
			int		sizex2	= 56;
			int		sizey2	= 36;

			// Last-page button; it sends GotoApprovalTail.
			UILayoutButton	lbaseButton	= new UILayoutButton(	UILayer.LAYER_FRONT, 
																"com_prt_arrow_02", gameObject,
													"GotoApprovalTail",
													 posx2 + sizex2/2, posy2 + sizey2/2, sizex2, sizey2,
													E_SE.CMN_CHOICE,
													string.Empty);
			lbaseButton.uiAtlas		= AtlasManager.Instance.GetCommonAtlas();
			obj			= UIManager.Instance.CreateButton( lbaseButton, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(animeRoot, obj, false);	
			objTailBtn	= obj;
		}
		
		//<ボタン
		{
			GameObject	obj		= null;
	
			//----前ページへボタン
			int		posx2	= 138;
			int		posy2	= 797;
			int		sizex2	= 32;
			int		sizey2	= 36;

			// Previous-page button; it sends PrevApprovalPage.
			UILayoutButton	lbaseButton	= new UILayoutButton(	UILayer.LAYER_FRONT, 
																"com_prt_arrow_00", gameObject,
													"PrevApprovalPage",
													 posx2 + sizex2/2, posy2 + sizey2/2, sizex2, sizey2,
													E_SE.CMN_CHOICE,
													string.Empty);
			lbaseButton.uiAtlas		= AtlasManager.Instance.GetCommonAtlas();
			obj			= UIManager.Instance.CreateButton( lbaseButton, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(animeRoot, obj, false);	
			objPrevBtn	= obj;
		}
		
		//>ボタン
		{
			GameObject	obj		= null;
	
			//----次ページへボタン
			int		posx2	= 366;
			int		posy2	= 797;
			int		sizex2	= 32;
			int		sizey2	= 36;
			// Next-page button; it sends NextApprovalPage.
			UILayoutButton	lbaseButton	= new UILayoutButton(	UILayer.LAYER_FRONT, 
																"com_prt_arrow_01", gameObject,
													"NextApprovalPage",
													 posx2 + sizex2/2, posy2 + sizey2/2, sizex2, sizey2,
													E_SE.CMN_CHOICE,
													string.Empty);
			lbaseButton.uiAtlas		= AtlasManager.Instance.GetCommonAtlas();
			obj			= UIManager.Instance.CreateButton( lbaseButton, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(animeRoot, obj, false);	
			objNextBtn	= obj;
		}
		
		// Sets the real page text and hides the buttons that cannot be used.
		UpdatePageDisp();
	}
	
	/// <summary>
	/// 最大ページを取得
	/// </summary>
	/// <returns></returns>
	private int GetMaxPage()
	{
		//最大ページ表示の取得
		int maxPage=1;

		// Ceiling of friendNum / 10, with at least one page: 0 gives 1, 20 gives 2 and 23 gives 3.
		// The literal 10 matches ITEM_COUNT_ONE_PAGE.
		if(friendNum==0)
			maxPage=1;
		else if(friendNum % 10 ==0)//10で割りきれるなら限界数値
			maxPage = friendNum / 10;
		else
			maxPage=friendNum / 10+1;

		return maxPage;
	}
        
    /// <summary>
    /// 最初のページへボタン
    /// </summary>
    private void GotoApprovalHead()
    {
		//先頭ページならなにもしない
		if(currentPageIndex==0)
			return;

		//データ変え
		currentPageIndex=0;
		// Every page change recomputes the top index from the page, then rebuilds the plates,
		// restarts the list, checks scrolling and refreshes the pager, in that order.
		currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;

		
        //カードのスクロール復帰
        SetupScrollItem();
        // DispStart runs after SetupScrollItem has filled the new list.
        scrollList.DispStart();
        // Uses the plate count of the new page, so a short last page can turn off scrolling.
        CheckListScroll(PlateList.Count);
        UpdatePageDisp();
    }
        
    /// <summary>
    /// 最後のページへボタン
    /// </summary>
    private void GotoApprovalTail()
    {
		//最後のページならなにもしない
		int maxPage=GetMaxPage();
		// For example, 23 requests give maxPage 3, so the last page index is 2 and its top entry
		// is 20.
		if(maxPage-1==currentPageIndex)
			return;

		//データ変え
		currentPageIndex= maxPage-1;
		currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;

        //カードのスクロール復帰
        SetupScrollItem();
        scrollList.DispStart();
        CheckListScroll(PlateList.Count);
        UpdatePageDisp();
    }
    /// <summary>
    /// 前のページへボタン
    /// </summary>
    private void PrevApprovalPage()
    {
        //前のページが先頭ページ番号以下ならなにもしない
        if(currentPageIndex<=0)
       	 	return;

        //カードIndexが範囲内なら前のページ
        currentPageIndex--;
        // Page index 1 moves to 0, which puts the top at entry 0.
        currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;

        //カードのスクロール復帰
        SetupScrollItem();
        scrollList.DispStart();

        CheckListScroll(PlateList.Count);
        UpdatePageDisp();
    }
    /// <summary>
    /// 次のページへボタン
    /// </summary>
    private void NextApprovalPage()
    {
		//最大ページ表示チェック
		int maxPage=GetMaxPage();

        // If already on the last page, for example index 2 of 3, nextPage is 3 and the check below
        // returns with the index still 2.
        int nextPage = currentPageIndex + 1;

        //次のページがページ表示数を超えていたら現在のページをやめる
        if (maxPage <= nextPage)
        {
			//次のページ→None
            currentPageIndex=nextPage-1;
            // Leaves currentPageIndex unchanged and rebuilds nothing.
            return;
        }

        //カードIndexが範囲内なら次のページ
        currentPageIndex = nextPage;
        // Advances the top by one page of ten entries.
        currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;

        //カードのスクロール復帰
        SetupScrollItem();
        scrollList.DispStart();
        CheckListScroll(PlateList.Count);
        UpdatePageDisp();
    }
	
    /// <summary>
    /// ページ情報の更新
    /// </summary>
    private void UpdatePageDisp()
    {	
		//ページがまだ作成されていないうちはなにもしないよ
		if(!objLabelPageNum)
			return;
	
		//ページ読み替え
        int maxPage = GetMaxPage();
        // Shown page numbers count from one.
        int page    = currentPageIndex + 1;
		
		//0ページ
		if(friendNum==0)
		{
			// With no requests the label reads 0/0, although GetMaxPage returns 1.
			maxPage=0;
			page=0;
		}

        //ページ表示
        string str = string.Format("{0,4}/{1,-4}",page,maxPage);
        // Writes the new text to the label that CreatePageDisp created.
        UILabel lb = objLabelPageNum.GetComponent<UILabel>();
        lb.text = str;
		
		//ボタンの有効・無効状態を更新
		UpdatePageButton();
    }
    
    /// <summary>
    /// ページのボタン情報の更新
    /// </summary>
    private void UpdatePageButton()
    {
		// Returns until CreatePageDisp has made all four buttons.
		if( objHeadBtn == null || objTailBtn == null || objPrevBtn == null || objNextBtn == null )
		{
			return;
		}
		
		//先頭ページの場合
		if( currentPageIndex == 0 )
		{
			// On the first page the first-page and previous buttons are hidden.
			objHeadBtn.SetActive(false);
			objPrevBtn.SetActive(false);
		}
		else
		{
			objHeadBtn.SetActive(true);
			objPrevBtn.SetActive(true);
		}
		
		//最終ページの場合
		if( currentPageIndex+1  == GetMaxPage() )
		{
			// On the last page the last-page and next buttons are hidden. With one page, all four
			// buttons are hidden.
			objTailBtn.SetActive(false);
			objNextBtn.SetActive(false);
		}
		else
		{
			objTailBtn.SetActive(true);
			objNextBtn.SetActive(true);
		}
    }
	#endregion

	#endregion Initialize
	#region menuMETHODS
	private void Start()
	{
	}
	
	/// <summary>
	/// 開く処理終了
	/// </summary>
	protected override void OpenAnimeEnd()
	{
		// Opening is done: events are turned on and the menu becomes NORMAL, so UpdateScene and
		// the back button start working.
		UIManager.SetEventNotification( true );

		menuState = STATE.NORMAL;

		// Clears the loading indicator that OnCreate turned on.
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
	}

	/// <summary>
	/// 更新
	/// </summary>
	/// <returns>Noneでコンティニューのはず? </returns>
	public MenuBase.RETCODE OnUpdate()
	{
		//ロード状態を更新(Busyになるまで待機→構築)
		UpdateLoadState();

		// START tells the caller to keep the menu running; CLOSE asks it to close the menu.
		MenuBase.RETCODE	ret	= MenuBase.RETCODE.START;
		switch( menuState )
		{
		case STATE.INVALID:
			// A failed request closes the menu even if no list was ever built.
			if( eStateCreation == E_STATE_CREATION.E_STATE_FAIL )
			{
				//リストなくてもMenuBase終了はできるよな？
				ret = MenuBase.RETCODE.CLOSE;
			}
			break;

		case STATE.START:
			//通信後にきてね
			if(eStateCreation == E_STATE_CREATION.E_STATE_CREATED)
			{
				// menuState only becomes START in InitializeScene, so the menu opens only after
				// the resource load and scene build are done.
				OnOpen(ANIME.START);
			}
			else if(eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
			{
				// Failure after START also closes the menu and reports CLOSE.
				OnClose();
				ret = MenuBase.RETCODE.CLOSE;
			}
			break;

		case STATE.NORMAL:
			//シーン構築後
			UpdateScene();
			break;

		case STATE.CLOSE:
			// Reports CLOSE once the base class has put the menu in STATE.CLOSE.
			ret	= MenuBase.RETCODE.CLOSE;
			break;
		}

		return ret;
	}
	
	//---ロード状態を更新---
	private void UpdateLoadState()
	{
		switch( loadState )
		{
		case LOAD_STATE.REQ_LOAD:	// ロード申請
			// Retries every frame until the resource manager accepts the load request.
			if( ResourceManager.Instance.StartLoad(false, false) )
			{
				loadState = LOAD_STATE.WAIT_LOAD;
			}
			break;

		case LOAD_STATE.WAIT_LOAD:	// 読み込み終了待ち
			// InitializeScene moves loadState to INIT_WAIT itself, so this branch runs only once.
			if( ResourceManager.Instance.IsBusy() == false )
			{
				// シーン構築
				InitializeScene();
			}
			break;

		// INIT takes no action here.
		case LOAD_STATE.INIT:
			break;

		case LOAD_STATE.INIT_WAIT:
			//フェードが終わった
			if( UIManager.Instance.IsFading() == false )
			{
				// UPDATE has no case, so the state machine then stays idle.
				loadState = LOAD_STATE.UPDATE;
			}
			break;
		}
	}
	
	/// <summary>
	/// Update the scene
	/// </summary>
	private void UpdateScene()
	{ 
		// The label fade is skipped if animeRoot has not been created.
		if(animeRoot != null)
		{
			// 情報のフェード
			UpdateAlpha();
		}

		// ダイアログ
        MenuBase.RETCODE		ret			= objApprovalDlg.OnUpdate();
		// START means the dialog is still running; CLOSE means it finished and is turned off.
		switch( ret )
		{
		case MenuBase.RETCODE.START:
			break;

		case MenuBase.RETCODE.CLOSE:
			// Deactivates the shared dialog so the next approve or refuse press can configure it
			// again.
			objApprovalDlg.DeactiveMenu();
			break;
		}
	}
	
	/// <summary>
	/// リストの再生成
	/// </summary>
	/// <param name="sortedList">ソート済みフレンドリスト</param>
	private void UpdateSortedUI( List<VFriend> sortedList)
	{
		// Takes the sorted list from the selector or from RemakePlateList as the new source for
		// the plates.
		approvalFriendList = sortedList;

		// Any new sort or list change returns to the first page.
		currentPageIndex=0;
		currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;

        //カードのスクロール復帰
        SetupScrollItem();
        scrollList.DispStart();
        CheckListScroll(PlateList.Count);
        // The pager is refreshed before ChangeInfoStr updates the plate labels for the current
        // sort.
        UpdatePageDisp();
		
		//情報をステータス値に変更
        ChangeInfoStr();
	}
	
	#region 3Dミタマ入れ替え
	/// <summary>
	/// ミタマの入れ替え処理
	/// </summary>
	/// <param name="index"></param>
	private void UpdateMitamaMarker(int index)
	{
	}
		
	//}}}3Dミタマ入れ替え
	#endregion
	#endregion menuMETHODS
}
