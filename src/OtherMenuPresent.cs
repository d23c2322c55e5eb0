/*
 * Runs a paged present list screen. OnCreate starts a coroutine that asks for the first page of up
 * to 10 presents, then waits frame by frame until a first-fetch callback changes eStateCreation.
 * On success the screen is built once, including a fixed pool of 10 row plates and a scroll list,
 * and OnUpdate then drives opening and closing from menuState and eStateCreation. Paging buttons
 * move nNowDispIndexTop in steps of 10 and request that page, while single, bulk and non-mitama
 * receives first trim presentList against local holding caps before sending a request. Each
 * success callback lets NetUtil refresh DataManager and then rebuilds the rows from it; error
 * callbacks either restore the saved page offset or offer a retry that resends the stored request
 * data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// その他メニュー(プレゼントリスト閲覧・受け取り画面)
/// </summary>
public class OtherMenuPresent : OtherMenuUIBase
{

	// 内部で使用する列挙型の定義
	/// <summary>
	/// 描画用定数の定義
	/// </summary>
	private enum E_LAYOUT
	{
		BACK_BTN_X = 0,			// 戻るボタンX
		BACK_BTN_Y = 96,		// 戻るボタンY

		TITLE_PLATE_X = 62,		// タイトルプレートX
		TITLE_PLATE_Y = 99,		// タイトルプレートY

		/// <summary>
		/// Pixel positions for the title text; CreatePresentSelectScene casts these members to int
		/// and uses them as label coordinates.
		/// </summary>
		TITLE_STR_X = 270,		// タイトル文字X
		TITLE_STR_Y = 124,		// タイトル文字Y
	}

	/// <summary>
	/// フェード状態
	/// </summary>
	private enum E_FADE_STATE {
		FADE_IN=0,
		FADE_OUT,
	}

	/// <summary>
	/// Progress of the first network fetch, shared by the coroutine, the two first-fetch callbacks
	/// and OnUpdate.
	/// </summary>
	private enum E_STATE_CREATION{
		E_STATE_BEFORE = 0,		// 作成前
		E_STATE_NOW,			// 作成中
		E_STATE_FAIL,			// 失敗
		E_STATE_CREATED,		// 作成済み
	};
	/// <summary>
	/// Written by the first-fetch callbacks and read each frame by CreateWithConnection and
	/// OnUpdate. It stays BEFORE until a callback answers, so the coroutine's wait loop only ends
	/// once one of them runs.
	/// </summary>
	private E_STATE_CREATION eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;
	
	/// <summary>
	/// プレゼント取得状態
	/// </summary>
	private enum E_RECEIVE_STATE{
		/// <summary>
		/// Result of trimming a candidate list in the list version of CheckItemLimit; eState keeps
		/// it so the bulk success callbacks know whether to report a partial receive.
		/// </summary>
		E_ALL_RECEIVE = 0,		//全てのプレゼント取得可
		E_PRT_RECEIVE,			//一部のプレゼントのみ取得可
		E_NOT_RECEIVE,			//取得可能なプレゼントなし
		/// <summary>
		/// Returned only on a non-mitama receive when every remaining entry is a mitama, which
		/// includes an empty list.
		/// </summary>
		E_NO_RECEIVABLE_ITEMS,	//取得可能対象のプレゼントなし
	}

	/// <summary>
	/// 描画用定数の定義
	/// </summary>
	private const int nDispItemNum = 10;	// 現時点でリストに列挙できる最大数

	/// <summary>
	/// A page of 4 rows or fewer fits the list view, so CheckListScroll turns off dragging and
	/// hides the scrollbar sprites at or below this count.
	/// </summary>
	private const int MAX_DISP_NUM = 4;		// スクロールバー開始数

	private const int nPageMax = 9999;


	/// <summary>
	/// 描画用矩形の定義
	/// </summary>
	private RECTS16 rectItem = new RECTS16(270, 311, 464, 94);

	/// <summary>
	/// Kept from the last bulk receive attempt so that the PARTS and ALL success callbacks can show
	/// the partial-receive notice after the server answers.
	/// </summary>
	private E_RECEIVE_STATE eState = E_RECEIVE_STATE.E_NOT_RECEIVE;
	/// <summary>
	/// Rows on the current page as reported by DataManager.GetVPresents().NUM; UpdateUI compares
	/// the new count with it to decide between a full rebuild and an in-place update.
	/// </summary>
	private int nDispPresentNum = 0;			// 現在のリストに列挙されている項目数
	/// <summary>
	/// Total presents across all pages, taken from the player data; the page label and the tail and
	/// next limits are computed from it.
	/// </summary>
	private int nTotalPresentNum = 0;			// リストの総数
	/// <summary>
	/// Offset of the first row on the shown page. The paging code only adds or subtracts 10, sets
	/// 0, or sets the last-page start, so it is a multiple of 10 whenever it starts at one.
	/// </summary>
	private int nNowDispIndexTop = 0;			// 現在表示している受取アイテムのインデックス(先頭)
	/// <summary>
	/// Offset before the last page move, kept so a failed page fetch can put nNowDispIndexTop back.
	/// </summary>
	private int nTempDispIndexTop = 0;

	/// <summary>
	/// Row index of the single present being received, kept so the retry dialog can resend the
	/// request for that row.
	/// </summary>
	private int nNowProcessID = 0;


	/// <summary>
	/// UIDs and their count from the last bulk request, kept so the PARTS and ALL retry handlers
	/// resend exactly the same set.
	/// </summary>
	private ushort[] uidArray;
	/// <summary>
	/// Depth of the back button sprite; every row depth is an offset from it, so it must be read
	/// before the plates are created.
	/// </summary>
	private int nBasePlateDepth = 0;
	private int nReceiveItemNum = 0;

	/// <summary>
	/// ローカル保持用
	/// </summary>
	private List<VPresents> presentList;

	/// <summary>
	/// 各要素保持用
	/// </summary>
	private List<GameObject> parentList;
	/// <summary>
	/// These lists are parallel and indexed by row 0 to 9. CreatePresentPlateSingle appends one
	/// entry to each per row, so they line up only because the plates are built in ascending order.
	/// parentList is filled later with the parent each row root has after it is added to the scroll
	/// list.
	/// </summary>
	private List<GameObject> rootList;
	private List<GameObject> buttonList;
	private List<UISprite> baseUISprite;
	private List<UISprite> nameBaseUISprite;
	private List<UISprite> attrUISprite;
	private List<UISprite> rarityUISprite;
	private List<UISprite> stillUISprite;
	private List<UISprite> ItemMrkUISprite;
	private List<UILabel> itemNameUILabel;
	private List<UILabel> itemReasonUILabel;
	private List<UILabel> buttonLabelUILabel;



	/// <summary>
	/// Layer given to OnCreate; it is passed on to the two roots built in DecidePutInfo.
	/// </summary>
	private UILayer uilyr = UILayer.LAYER_MIDDLE;		// 自由に変更可能なレイヤを保持する
	
	
	/// <summary>
	/// Bulk receive buttons; CheckButtonEnable disables both and swaps their sprite when the player
	/// has no presents.
	/// </summary>
	private GameObject objAllReceiveBtn;
	private GameObject objAllReceiveWithoutMitamaBtn;
	private GameObject objHeadBtn;
	private GameObject objTailBtn;

	private GameObject objPrevBtn;
	private GameObject objNextBtn;
	private GameObject objLabelPageNum;
	/// <summary>
	/// Rebuilt by every RemakeUI call; objScrollListView holds the GameObject so it can be
	/// destroyed before a new one is made.
	/// </summary>
	private UIScrollList scrollList;
	private GameObject objBackBtn;
	private GameObject objScrollListView = null;
	
	private bool isDispSort = false;
	/// <summary>
	/// Set only after the first full build finishes. UpdateUIImpl clears the loading display and
	/// re-enables events only when this is true, and the CLOSE state resets it.
	/// </summary>
	private bool isInitialized = false;
    
    public bool IsDispSort { get { return isDispSort; } set { isDispSort = value; } }

	/// <summary>
	/// Resets the paging counters, blocks input behind the loading display and starts the
	/// connect-then-build coroutine. The base menu's creation step is skipped, so all UI is made
	/// after the first fetch returns.
	/// </summary>
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_MIDDLE)
	{
		uilyr = lyr;
		nDispPresentNum = 0;
		nTotalPresentNum = 0;
		nNowDispIndexTop = 0;
		nTempDispIndexTop = 0;
		nNowProcessID = 0;
		
		// Input stays blocked until a later UpdateUIImpl or an error callback turns it back on.
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
		
		//MenuBaseのVirtualCreateはしない。
		
		Debug.Log("Start Coroutine @ OtherMenuPresent::OnCreate.");
		// Construction continues in the coroutine, because the screen cannot be laid out before
		// the first page of data has arrived.
		StartCoroutine(CreateWithConnection());
	}
	/// <summary>
	/// ネットワーク接続付きOnCreate
	/// </summary>
	/// <returns>The with connection.</returns>
	private IEnumerator CreateWithConnection()
	{
		//まずは処理中にして通信処理を
		eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;

		// Asks for the page starting at nNowDispIndexTop, which OnCreate has just set to 0, with
		// 10 rows. The answer comes back only through one of the two callbacks named here.
		NetUtil.PresentsGain ((ushort)nNowDispIndexTop,nDispItemNum, CB_PRESENTS_RECEIVED_FIRST_SUCCESS, CB_PRESENTS_RECEIVED_FIRST_ERROR);

		// Polls once per frame; only a callback moves the state off BEFORE, so if neither runs the
		// coroutine keeps waiting.
		while(eStateCreation == E_STATE_CREATION.E_STATE_BEFORE){
			
			Debug.Log("Now Waiting. @ OtherMenuPresent");
			
			yield return null;
		}
		
		// The error callback has already shown the error dialog and released input, so the
		// coroutine only stops; OnUpdate then turns FAIL into a close.
		if(eStateCreation == E_STATE_CREATION.E_STATE_FAIL){
			Debug.Log("State Fail. @ OtherMenuPresent");
			yield break;
		}else if(eStateCreation == E_STATE_CREATION.E_STATE_NOW){
			
			Debug.Log("StartCreation. @ OtherMenuPresent");
			
			//接続成功したので生成開始
			OnCreateAfterConnection();
			
			//終わった場合はフラグを書き換えて終了する。
			eStateCreation = E_STATE_CREATION.E_STATE_CREATED;
		}else{
			Debug.Log("Invalid State. @ OtherMenuPresent");
		}
		
		
		yield return null;
	}

	/// <summary>
	/// 初回のプレゼント取得成功時
	/// </summary>
	public bool CB_PRESENTS_RECEIVED_FIRST_SUCCESS(Proto _proto, object _param)
	{
		// NetUtil stores the received page, so DataManager holds it before the coroutine builds
		// the UI.
		NetUtil.CB_PRESENTS_GAIN_SUCCESS(_proto, _param);

		// NOW rather than CREATED tells the coroutine to start building; the coroutine sets
		// CREATED once the build has finished.
		eStateCreation = E_STATE_CREATION.E_STATE_NOW;

		return true;
	}

	/// <summary>
	/// 初回のプレゼント取得失敗時
	/// </summary>
	public bool CB_PRESENTS_RECEIVED_FIRST_ERROR(Proto _proto, object _param)
	{
		// FAIL makes the coroutine stop and makes OnUpdate return CLOSE.
		eStateCreation = E_STATE_CREATION.E_STATE_FAIL;

		JSONPack pack = (JSONPack)_param;
		// No UI has been built yet, so the loading display and input lock set in OnCreate are
		// released here before the error dialog is shown.
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		NetErrorDialog.NotifyDialog(pack, null);

		// The return value comes from NetUtil's shared failure handler.
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	/// <summary>
	/// 通信成功後の画面生成
	/// </summary>
	public void OnCreateAfterConnection()
	{
		// Any root left from an earlier build is destroyed first, because DecidePutInfo always
		// makes a new menuRoot.
		if (menuRoot != null) {
			Destroy(menuRoot);
		}

		// The name passed here becomes the GameObject name of menuRoot and, with an "Anime"
		// suffix, of animeRoot.
		DecidePutInfo("PresentListRoot", uilyr);
		UIManager.RelateParentChild(menuRoot, animeRoot, false);

		// Order matters: the lists must exist before the plates are added to them, presentList
		// must be filled before the scene is built, and RemakeFriendList needs the plates, the
		// scroll list and nBasePlateDepth that CreatePresentSelectScene sets up.
		InitObjList();
		CreatePresentDataList();
		InitializeScene();
		// Replaces the scroll list made in CreatePresentSelectScene with a new one, fills it with
		// the rows and draws the first page.
		RemakeFriendList();

		// The root stays hidden with the state at START; OnUpdate opens it once eStateCreation
		// reaches CREATED.
		menuRoot.SetActive(false);
		menuState = MenuBase.STATE.START;
		// Set only after the first RemakeUI, so that first pass keeps the loading display on;
		// later rebuilds clear it.
		isInitialized = true;
	}

	/// <summary>
	/// デフォルトのレイアウトを算出する
	/// </summary>
	/// <param name="title"></param>
	protected virtual void DecidePutInfo(string title, UILayer lyr)
	{
		UIManager mng = UIManager.Instance;
		
		// 画面の左上が原点(0, 0)、その右横が正方向
		putPosX = mng.ImageWidth / 2;
		putPosY = mng.ImageHeight / 2;

		// 文字数のチェック
		menuWidth = Mathf.Max(title.Length * defaultFontSize, 176);

		// プレートサイズのチェック
		int tmpMenuHeight  = (MenuBase.GetNewLineNum(title) + 1) * defaultFontSize + 52;
		// Height grows with the title's line count plus one, at the default font size plus 52, and
		// is never less than 72; width is title length times the font size, never less than 176.
		menuHeight = Mathf.Max(tmpMenuHeight, 72);
		
		
		// ルートは必ず最前面に描画する
		UILayoutBase baseCreateRoot = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT,
		                                               mng.ImageWidth / 2, mng.ImageHeight / 2,
		                                               4, 4, false);
		// Both roots are centred. The main root sits at the middle of the image, and the animation
		// root is a child of it, which is where most widgets are attached.
		baseCreateRoot.uiPivot = UIWidget.Pivot.Center;
		menuRoot = mng.CreateUIWidget(baseCreateRoot, null);
		menuRoot.name = title;
		
		
		// アニメーション用のルート
		UILayoutBase baseCreateAnimeRoot = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT,
		                                                    2, 2,
		                                                    4, 4, false);
		baseCreateAnimeRoot.uiPivot = UIWidget.Pivot.Center;
		// Passing menuRoot as the parent puts animeRoot under it from creation;
		// OnCreateAfterConnection also calls RelateParentChild on the pair.
		animeRoot = mng.CreateUIWidget(baseCreateAnimeRoot, menuRoot);
		animeRoot.name = title + "Anime";
		
		// デフォルト座標の調整
		SetDefaultTransform();
	}
	
	/// <summary>
	/// Creates empty row lists; the plates are appended later in row order, so this must run before
	/// CreatePresentPlate.
	/// </summary>
	private void InitObjList()
	{
		parentList = new List<GameObject>();
		rootList = new List<GameObject>();
		buttonList = new List<GameObject>();
		baseUISprite = new List<UISprite>();
		nameBaseUISprite = new List<UISprite>();
		attrUISprite = new List<UISprite>();
		rarityUISprite = new List<UISprite>();
		stillUISprite = new List<UISprite>();
		ItemMrkUISprite = new List<UISprite>();
		itemNameUILabel = new List<UILabel>();
		itemReasonUILabel = new List<UILabel>();
		buttonLabelUILabel = new List<UILabel>();
	}
	
	/// <summary>
	/// Creates the present data list.
	/// </summary>
	private void CreatePresentDataList()
	{
		// The list is cleared before refilling, so calling this again never keeps stale entries.
		if (null == presentList) {
			presentList = new List<VPresents> ();
		}
		presentList.Clear ();
		
		// Row count for the current page and total count come from two different data sources; the
		// loop copies only the page's rows.
		nDispPresentNum = DataManager.GetVPresents ().NUM;
		// The total drives the page label and the paging limits, while nDispPresentNum drives how
		// many plates are shown.
		nTotalPresentNum = DataManager.GetVPlayer ().PresentsNum;
		nNowDispIndexTop = 0;
		
		for (int i = 0; i < nDispPresentNum; i++) {
			presentList.Add (DataManager.GetVPresents ().GetData (i));
		}
	}

	private UIAtlas CreateFriendMitamaAtlas ()
	{
		return null;
	}
	
	/// <summary>
	/// Builds the fixed part of the screen plus the row pool. It must run after presentList and
	/// nNowDispIndexTop are set, because the first page label is computed from them.
	/// </summary>
	public void InitializeScene()
	{
		// プレゼント選択画面を構築
		CreatePresentSelectScene();
	}

	/// <summary>
	/// リスト作成
	/// </summary>
	private void CreatePresentSelectScene()
	{
		UIManager uiMng = UIManager.Instance;
		
		// タイトルプレートを構築
		int putPosX = (int)E_LAYOUT.TITLE_PLATE_X;
		// Title plate and title label use their TopLeft or default pivots at the E_LAYOUT
		// coordinates and are attached to menuRoot instead of animeRoot.
		int putPosY = (int)E_LAYOUT.TITLE_PLATE_Y;
		UILayoutSprite layoutTitlePlate = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", putPosX, putPosY, true);
		layoutTitlePlate.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objTitlePlate = UIManager.Instance.CreateSprite(layoutTitlePlate, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(menuRoot, objTitlePlate, false);
		
		// タイトルを最前面に描画したいのでルートにつける
		// タイトル文字列を構築
		int putPosX2 = (int)E_LAYOUT.TITLE_STR_X;
		int putPosY2 = (int)E_LAYOUT.TITLE_STR_Y;
		
		// プレゼントリスト選択
		string title = SysMsgManager.GetMsg (E_SYS_MSG.CMD_SONOTA_PRESENT);
		
		UILayoutLabel layoutTitle = new UILayoutLabel(UILayer.LAYER_MIDDLE, title,
		                                              24, putPosX2, putPosY2,
		                                              UILabelEffect.OUTLINE, Color.white);
		GameObject objTitle = UIManager.Instance.CreateLabel(layoutTitle, null);
		UIManager.RelateParentChild(menuRoot, objTitle, false);
		
		// 戻るボタンを構築
		objBackBtn = CreateBackBtn("ClickedBackButton", animeRoot);
		
		// 戻るボタンの深度を取得
		UISprite backBtnSprite = objBackBtn.GetComponentInChildren<UISprite>();
		// Row depths are offsets from this value, so the back button must be created before
		// CreatePresentPlate runs.
		nBasePlateDepth = backBtnSprite.depth;
		
		// Centre of the 540 by 592 list window: x = 0 + 270 = 270 and y = 237 + 296 = 533.
		int putPosX4 = 0 + 540 / 2;
		int putPosY4 = 237 + 592 / 2;
		
		// リスト用の下地ウィンドウを構築
		UILayoutSprite layoutWinHanyou = new UILayoutSprite(UILayer.LAYER_REAR, "com_win_hanyou",
		                                                    putPosX4, putPosY4,
		                                                    540, 592, false);
		layoutWinHanyou.uiAtlas = uiMng.UICommonAtlas;
		GameObject objWinHanyou = UIManager.Instance.CreateSprite(layoutWinHanyou, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objWinHanyou, false);
		
		// ボタン用の下地ウィンドウを構築
		int putPosX5 = 30 + 480 / 2;
		int putPosY5 = 774 + 85 / 2;
		UILayoutSprite layoutWinHanyou2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou",
		                                                     putPosX5, putPosY5,
		                                                     480, 85, false);
		layoutWinHanyou2.uiAtlas = uiMng.UICommonAtlas;
		GameObject objWinHanyou2 = UIManager.Instance.CreateSprite(layoutWinHanyou2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objWinHanyou2, false);
		
		// 「ミタマ以外を受け取る」ボタンを構築
		int putPosX6 = 98 + 156 / 2;
		int putPosY6 = 167 + 64 / 2;
		GameObject objBtnSelectItem = null;
		UILayoutButton layoutBtnSelectItem = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00",
		                                                        base.gameObject, "PushReceiveAllWithoutMitama",
		                                                        putPosX6, putPosY6,
		                                                        156, 64, E_SE.CMN_CHOICE, string.Empty);
		layoutBtnSelectItem.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objBtnSelectItem = UIManager.Instance.CreateButton(layoutBtnSelectItem, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objBtnSelectItem, false);
		objAllReceiveWithoutMitamaBtn = objBtnSelectItem;
		
		// ボタンにラベルを付ける
		UILayoutLabel layoutSelectItem = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                                   SysMsgManager.GetMsg(E_SYS_MSG.BTN_SONOTA_PRESENT_NO_MITAMA_RECIEVE),
		                                                   18, 0, 0,
		                                                   UILabelEffect.OUTLINE, Color.black);
		layoutSelectItem.uiPivot = UIWidget.Pivot.Center;
		GameObject objSelectItem = UIManager.Instance.CreateLabel(layoutSelectItem, objBtnSelectItem);
		UILabel labelSelectItem = objSelectItem.GetComponent<UILabel>();
		labelSelectItem.color = UIManager.Instance.defaultWhite;
		labelSelectItem.spacingY = -4;
		
		// 「すべて受け取る」ボタンを構築
		
		int putPosX7 = 286 + 156 / 2;
		int putPosY7 = 167 + 64 / 2;
		GameObject objBtnReceiveAll = null;
		UILayoutButton layoutBtnReceiveAll = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00",
		                                                        base.gameObject, "PushReceiveAll",
		                                                        putPosX7, putPosY7,
		                                                        156, 64, E_SE.CMN_CHOICE, string.Empty);
		layoutBtnReceiveAll.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objBtnReceiveAll = UIManager.Instance.CreateButton(layoutBtnReceiveAll, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, objBtnReceiveAll, false);
		objAllReceiveBtn = objBtnReceiveAll;
		
		// ボタンにラベルを付ける
		
		UILayoutLabel layoutReceiveAll = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                                   SysMsgManager.GetMsg(E_SYS_MSG.BTN_SONOTA_PRESENT_ALL_RECIEVE),
		                                                   20, 0, 0,
		                                                   UILabelEffect.OUTLINE, Color.black);
		layoutReceiveAll.uiPivot = UIWidget.Pivot.Center;
		GameObject objReceiveAll = UIManager.Instance.CreateLabel(layoutReceiveAll, objBtnReceiveAll);
		UILabel labelReceiveAll = objReceiveAll.GetComponent<UILabel>();
		labelReceiveAll.color = UIManager.Instance.defaultWhite;
		
		
		// プレゼント一覧リストを構築
		int width = 500;
		int height = 108;
		
		int putPosX8 = 10;
		int putPosY8 = 265;
		
		int maskSizeW = width + 20;
		int maskSizeH = 502;
		
		UILayoutScrollList layoutScrollList = new UILayoutScrollList(UILayer.LAYER_FRONT, UIDirection.VERTICAL,
		                                                             putPosX8 + maskSizeW / 2,
		                                                             putPosY8 + maskSizeH / 2,
		                                                             maskSizeW, maskSizeH,
		                                                             width, height,false,0,false,true);
		// OnCreateAfterConnection replaces this scroll list right afterwards through RemakeUI,
		// which destroys objScrollListView and makes a new one with the same layout.
		objScrollListView = UIManager.Instance.CreateScrollList(layoutScrollList, null, UISprite.Type.Simple);
		scrollList = objScrollListView.GetComponent<UIScrollList>();
		UIManager.RelateParentChild(animeRoot, objScrollListView, false);
		
		
		// 全アイテム分要素を生成
		CreatePresentPlate();
		
		
		// ページ数を構築
		int nTempPageNum = ((nNowDispIndexTop) / nDispItemNum) + 1;
		// Page number is the offset divided by 10, plus 1; the page count rounds the total up. For
		// example, 23 presents with offset 20 give page 3 of 3. With 0 presents the count is 0 and
		// the page is forced to 0.
		int nTemptMaxPageNum = (int)System.Math.Ceiling((nTotalPresentNum/(double)nDispItemNum));
		if ( nTemptMaxPageNum == 0){
			nTempPageNum = 0;
		}
		// The current page is padded right-aligned to width 4 and the count left-aligned to width
		// 4, so 3 of 12 becomes "   3/12  ".
		string strPageInfo = string.Format ("{0,4}/{1,-4}", nTempPageNum, nTemptMaxPageNum);

		int putPosX9 = 180;
		int putPosY9 = 804;
		int width2 = 180;
		int height2 = 20;
		UILayoutLabel layoutPageInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, strPageInfo,
		                                                 20,
		                                                 putPosX9 + width2 / 2, putPosY9 + height2 / 2, width2, height2);
		objLabelPageNum = UIManager.Instance.CreateLabel(layoutPageInfo, null);
		UIManager.RelateParentChild(menuRoot, objLabelPageNum, false);
		
		
		// リスト先頭へボタンを構築
		int putPosX10 = 67 + 56/2;
		int putPosY10 = 797 + 36/2;
		int width3 = 56;
		int height3 = 36;
		GameObject objHeadBtn2 = null;
		UILayoutButton layoutHeadBtn = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow03",
		                                                  base.gameObject, "GotoHead", putPosX10, putPosY10,
		                                                  width3, height3, E_SE.CMN_CHOICE, string.Empty);
		layoutHeadBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objHeadBtn2 = UIManager.Instance.CreateButton(layoutHeadBtn, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objHeadBtn2, false);
		objHeadBtn = objHeadBtn2;
		
		// リスト末尾へボタンを構築
		int putPosX11 = 414 + 56/2;
		int putPosY11 = 797 + 36/2;
		int width4 = 56;
		int height4 = 36;
		GameObject objTailBtn2 = null;
		UILayoutButton layoutTailBtn = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow_02",
		                                                  base.gameObject, "GotoTail", putPosX11, putPosY11,
		                                                  width4, height4, E_SE.CMN_CHOICE, string.Empty);
		layoutTailBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objTailBtn2 = UIManager.Instance.CreateButton(layoutTailBtn, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objTailBtn2, false);
		objTailBtn = objTailBtn2;
		
		// 1ページ前へボタンを構築
		
		int putPosX12 = 138 + 32/2;
		int putPosY12 = 797 + 36/2;
		int width5 = 32;
		int height5 = 36;
		GameObject objPrevBtn2 = null;
		UILayoutButton layoutbtnPrevPage = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow_00",
		                                                      base.gameObject, "PrevPage", putPosX12, putPosY12,
		                                                      width5,height5 , E_SE.CMN_CHOICE, string.Empty);
		layoutbtnPrevPage.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objPrevBtn2 = UIManager.Instance.CreateButton(layoutbtnPrevPage, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objPrevBtn2, false);
		objPrevBtn = objPrevBtn2;
		
		// 1ページ後へボタンを構築
		
		int putPosX13 = 366 + 32/2;
		int putPosY13 = 797 + 36/2;
		int width6 = 32;
		int height6 = 36;
		GameObject objNextBtn2 = null;
		UILayoutButton layoutBtnNextPage = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow_01",
		                                                      base.gameObject, "NextPage", putPosX13, putPosY13,
		                                                      width6, height6, E_SE.CMN_CHOICE, string.Empty);
		layoutBtnNextPage.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objNextBtn2 = UIManager.Instance.CreateButton(layoutBtnNextPage, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, objNextBtn2, false);
		objNextBtn = objNextBtn2;
		
		return;
	}

	/// <summary>
	/// リストを作り直す
	/// </summary>
	private void RemakeFriendList()
	{
		// UIを再度書き換える
		RemakeUI();
	}
	
	/// <summary>
	/// 変更を反映させて、ネットワークデータで帰ってくるものを置き換える
	/// </summary>
	/// <param name="isRelateParentChild"></param>
	private void UpdateUIImpl(bool isRelateParentChild)
	{
		// サイズの補正
		int listNum = (nTotalPresentNum % nDispItemNum);		//余りを求めて　。超えていたら戻る
		// This is the same as offset > total - (total % 10). For example, total 15 and offset 20
		// give 30 > 20, so the view steps back to offset 10. Total 20 and offset 20 give 30 > 30,
		// which is false, so the offset stays.
		if (nNowDispIndexTop + nDispItemNum > nTotalPresentNum - listNum + nDispItemNum) {
			nNowDispIndexTop -= nDispItemNum;
		}
		
		// ローカルデータを再度生成する
		presentList.Clear ();
		// presentList is rebuilt from DataManager every time, which also undoes the in-place
		// trimming done by CheckItemLimit.
		for (int i = 0; i < nDispPresentNum; i++) {
			presentList.Add (DataManager.GetVPresents ().GetData (i));
		}
		
		// データを更新する
		UpdateSortedUI (isRelateParentChild);
		
		// 初回のみスクロール位置をセットする
		if (false == isRelateParentChild) {
			// リストに追加していく
			for (int i = 0; i < presentList.Count; ++i) {
				// Only when the scroll list is new: rows for the current data are added to it in
				// order and the list is drawn.
				scrollList.AddItem (rootList [i]);
			}
			
			// 描画を開始する
			scrollList.DispStart ();
			
			// Records the parent each row root has once it is in the scroll list. UpdateSortedUI
			// later puts roots back under these parents after hiding parked them under animeRoot.
			parentList.Clear ();
			for (int i = 0; i < presentList.Count; ++i) {
				parentList.Add (rootList [i].transform.parent.gameObject);
			}
		}

		// Uses the page's row count, not the total, to decide whether the list scrolls.
		CheckListScroll (presentList.Count);
		
		// ページ数を再度構築
		Destroy (objLabelPageNum);
		// Same page label rule as in CreatePresentSelectScene; the old label was destroyed above
		// and a new one is made with the updated text.
		int nTempPageNum = ((nNowDispIndexTop) / nDispItemNum) + 1;
		int nTemptMaxPageNum = (int)System.Math.Ceiling((nTotalPresentNum/(double)nDispItemNum));
		if ( nTemptMaxPageNum == 0){
			nTempPageNum = 0;
		}
		string strPageInfo = string.Format ("{0,4}/{1,-4}", nTempPageNum, nTemptMaxPageNum);

		int putPosX9 = 180;
		int putPosY9 = 804;
		int width2 = 180;
		int height2 = 20;
		UILayoutLabel layoutPageInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, strPageInfo, 
		                                                 20,
		                                                 putPosX9 + width2 / 2, putPosY9 + height2 / 2, width2, height2);
		objLabelPageNum = UIManager.Instance.CreateLabel(layoutPageInfo, null);
		UIManager.RelateParentChild(menuRoot, objLabelPageNum, false);
		
		// On the first build isInitialized is still false, so this step is skipped and the loading
		// display is left as OnCreate set it.
		if (isInitialized) {
			UIManager.Instance.SetDispNowLoading(false);
			UIManager.SetEventNotification(true);
		}
		
		// Button enabling depends on nTotalPresentNum and the visibility of the paging buttons
		// depends on nNowDispIndexTop, so both run after those values are final.
		CheckButtonEnable ();
		UpdateButton ();
	}
	
	/// <summary>
	/// ローカルデータの件数に応じてUIを更新する
	/// </summary>
	private void UpdateUI()
	{
		// A page that now has more rows than the last full rebuild cannot be updated in place,
		// because parentList only holds parents for the rows that were added to the scroll list
		// then.
		int tmpListNum = DataManager.GetVPresents ().NUM;
		if (tmpListNum > nDispPresentNum) {
			RemakeUI ();
		} else {
			
			// With the same number of rows or fewer, every shown row index has an entry in
			// parentList, so the plates are only refilled and re-parented.
			nDispPresentNum = tmpListNum;
			nTotalPresentNum = DataManager.GetVPlayer ().PresentsNum;	// リストの総数
			UpdateUIImpl (true);
		}
	}
	
	/// <summary>
	/// 配下を全て再度書き換える必要がる場合の処理
	/// </summary>
	private void RemakeUI()
	{
		// The old list view is destroyed and one with the same geometry as in
		// CreatePresentSelectScene is built, so every row is added again.
		Destroy (objScrollListView);
		
		int width = 500;
		int height = 108;
		
		int positionOffsetX = 10;
		int positionOffsetY = 265;

		int maskSizeW = width + 20;
		int maskSizeH = 502;
		
		UILayoutScrollList layoutScrollList = new UILayoutScrollList(UILayer.LAYER_FRONT, UIDirection.VERTICAL, 
		                                                             positionOffsetX + maskSizeW / 2,
		                                                             positionOffsetY + maskSizeH / 2,
		                                                             maskSizeW, maskSizeH, 
		                                                             width, height,false,0,false,true);
		objScrollListView = UIManager.Instance.CreateScrollList(layoutScrollList, null, UISprite.Type.Simple);
		scrollList = objScrollListView.GetComponent<UIScrollList>();
		UIManager.RelateParentChild(animeRoot, objScrollListView, false);
		
		// Counts are reread before UpdateUIImpl, which uses them for the page clamp and the row
		// loop.
		nDispPresentNum = DataManager.GetVPresents ().NUM;
		nTotalPresentNum = DataManager.GetVPlayer ().PresentsNum;	// リストの総数
		UpdateUIImpl (false);
	}
	
	/// <summary>
	/// Turns scrolling and the scrollbar sprites on or off by row count; it looks up the children
	/// ListView/ScrollView and scrollbar/Background and Foreground by name inside the scroll list.
	/// </summary>
	private void CheckListScroll (int ListNum)
	{
		bool isScroll = true;
		// For example, 3 rows turn scrolling off and hide both scrollbar sprites, while 5 rows
		// turn it on.
		if (ListNum <= MAX_DISP_NUM) {	// 総数がMAX表示数以下の場合はスクロールを外す
			isScroll = false;
		}
		// Scrollbars are refreshed and the content is clamped into bounds before the enabled flag
		// is set, so a list that has shrunk does not stay scrolled past its end.
		Transform viewTrans = scrollList.transform.FindChild ("ListView").FindChild ("ScrollView");
		if (viewTrans != null)
		{
			UIScrollView viewScroll = viewTrans.GetComponent<UIScrollView> ();                
			viewScroll.UpdateScrollbars (true);
			viewScroll.RestrictWithinBounds (true);
			viewScroll.enabled = isScroll;
		}
		Transform barBgTrans = scrollList.transform.FindChild ("scrollbar").FindChild ("Background");
		UISprite barBgSprite = barBgTrans.gameObject.GetComponent<UISprite> ();
		barBgSprite.gameObject.SetActive (isScroll);
		
		Transform barFgTrans = scrollList.transform.FindChild ("scrollbar").FindChild ("Foreground");
		UISprite barFgSprite = barFgTrans.gameObject.GetComponent<UISprite> ();
		barFgSprite.gameObject.SetActive (isScroll);
	}
	
	/// <summary>
	/// Updates the mitama marker.
	/// ソートの関係上毎回リセットする
	/// </summary>
	/// <param name="index">Index.</param>
	private void UpdateMitamaMarker(int index)
	{
		// The present's parameter is used as the rarity to pick the marker sprite; it is reset on
		// every update because the plate may have shown another present before.
		int nRarity = presentList[index].GetPresentParam ();
		string strRarityFileName = MitamaUtil.GetRarityMarkSpriteName (nRarity);
		
		rarityUISprite[index].spriteName = strRarityFileName;
	}
	
	/// <summary>
	/// スクロールを実際に行う
	/// スクロールはリストの順番(添え字の若い順)に各要素のオブジェクトを変更
	/// </summary>
	/// <param name="isRelateParentChild"></param>
	private void UpdateSortedUI(bool isRelateParentChild)
	{
		// Walks all 10 pooled plates. Rows past presentList.Count are hidden, and the others are
		// filled from presentList at the same index.
		for (int i = 0; i < nDispItemNum; ++i) {
			
			if (i >= presentList.Count) {
				// 要素に対して、もろもろ非表示設定
				UIManager.RelateParentChild (animeRoot, rootList [i], false);
				rootList [i].SetActive (false);
				buttonList [i].SetActive (false);
				baseUISprite[i].gameObject.SetActive(false);
				nameBaseUISprite[i].gameObject.SetActive(false);
				attrUISprite [i].gameObject.SetActive (false);
				stillUISprite[i].gameObject.SetActive(false);
				ItemMrkUISprite[i].gameObject.SetActive(false);
				itemNameUILabel[i].gameObject.SetActive(false);
				itemReasonUILabel[i].gameObject.SetActive(false);
				buttonLabelUILabel[i].gameObject.SetActive(false);
			} else {
				
				// On in-place updates a row that was parked under animeRoot goes back under the
				// parent recorded in parentList. A full rebuild passes false because it adds the
				// rows to the new scroll list afterwards.
				if (isRelateParentChild) {
					// リストの親となるオブジェクトを実際に追加する
					rootList [i].transform.parent = parentList [i].transform;
				}
				
				// 表示する要素に対して、もろもろ表示設定
				rootList [i].SetActive (true);
				buttonList [i].SetActive (true);
				baseUISprite[i].gameObject.SetActive(true);
				nameBaseUISprite[i].gameObject.SetActive(true);
				attrUISprite [i].gameObject.SetActive (true);
				stillUISprite[i].gameObject.SetActive(true);
				ItemMrkUISprite[i].gameObject.SetActive(true);
				itemNameUILabel[i].gameObject.SetActive(true);
				itemReasonUILabel[i].gameObject.SetActive(true);
				buttonLabelUILabel[i].gameObject.SetActive(true);


				
				// ミタマかアイテムかで処理を分岐する

				if (presentList[i].GetPresentType () == PresentType.PT_MITAMA) {
					ItemMrkUISprite [i].gameObject.SetActive (false);
					
					string sprName = OtherMenuUtil.strGetGiftStlName (presentList[i]);

					stillUISprite[i].spriteName = sprName;
					stillUISprite[i].atlas = AtlasManager.Instance.GetMitama_S_StillAtlas(sprName);
					
					attrUISprite[i].spriteName = MitamaUtil.GetMitamaAttributeFrame (presentList [i].GetPresentParam ());
					
					UpdateMitamaMarker (i);
				} else {
					ItemMrkUISprite[i].spriteName = OtherMenuUtil.strGetGiftStlName(presentList[i]);
					
					attrUISprite [i].gameObject.SetActive (false);
					stillUISprite[i].gameObject.SetActive (false);
				}
				
				// アイテムネームを書き換える
				
				itemNameUILabel[i].text = OtherMenuUtil.strGetItemName (presentList [i]);

				// Daily, total and point rewards take their text from strGetCompeReasonName, and
				// all other reasons from strGetReasonName.
				if (presentList[i].GetPresentReasonType () == ReasonType.RT_REWARD_DAILY || 
					presentList[i].GetPresentReasonType () == ReasonType.RT_REWARD_TOTAL || 
					presentList[i].GetPresentReasonType () == ReasonType.RT_REWARD_POINT) {
					itemReasonUILabel [i].text = OtherMenuUtil.strGetCompeReasonName (presentList [i]);
				} else {
					itemReasonUILabel [i].text = OtherMenuUtil.strGetReasonName (presentList [i]);
				}
				
				// depth調整
				int plateDepth = nBasePlateDepth + i;
				int plateNDepth = nBasePlateDepth + nDispItemNum + 1 + i;
				int btnDepth = nBasePlateDepth + 22 + i;
				int mitamaDepth = nBasePlateDepth + 22 + 11 + i;
				int rarelityDepth = nBasePlateDepth + 22 + 11 + 11 + i;
				int labelDepth = nBasePlateDepth + (22 * 3) + i;
				
				UISprite buttonDepth = buttonList[i].GetComponentInChildren<UISprite>();
				buttonDepth.depth = btnDepth;
				
				UISprite baseDepth = baseUISprite[i].GetComponentInChildren<UISprite>();
				baseDepth.depth = plateDepth;
				
				UISprite nameDepth = nameBaseUISprite[i].GetComponentInChildren<UISprite>();
				nameDepth.depth = plateNDepth;
				
				UISprite attrDepth = attrUISprite[i].GetComponentInChildren<UISprite>();
				if(attrDepth != null) attrDepth.depth = rarelityDepth;
				if(rarityUISprite[i] != null) rarityUISprite[i].depth = rarelityDepth + 1;
				
				
				UISprite stillDepth = stillUISprite[i].GetComponentInChildren<UISprite>();
				if(stillDepth != null) stillDepth.depth = mitamaDepth;
				UISprite ItemMrkDepth = ItemMrkUISprite[i].GetComponentInChildren<UISprite>();
				if(ItemMrkDepth != null) ItemMrkDepth.depth = mitamaDepth;
				
				UILabel itemNameDepth = itemNameUILabel[i].GetComponentInChildren<UILabel>();
				itemNameDepth.depth = labelDepth;
				
				UILabel itemReasonDepth = itemReasonUILabel[i].GetComponentInChildren<UILabel>();
				itemReasonDepth.depth = labelDepth;

				
				UILabel buttonLabelDepth = buttonLabelUILabel[i].GetComponentInChildren<UILabel>();
				buttonLabelDepth.depth = labelDepth;
			}
		}
	}
	
	/// <summary>
	/// アニメーション終了時にオブジェクトを破棄する
	/// </summary>
	private void PushBack() {
		// Closes only in NORMAL, so a press while opening or closing does nothing; CloseAnimeEnd
		// runs when the close finishes.
		if (menuState == MenuBase.STATE.NORMAL) {
			base.OnClose (MenuBase.ANIME.INVALID, "CloseAnimeEnd");
		}
	}
	
	/// <summary>
	/// ミタマのレアリティ表示アイコンの作成
	/// </summary>
	/// <param name="layer"></param>
	/// <param name="parent"></param>
	/// <param name="ptOffset"></param>
	/// <param name="index"></param>
	private void CreateMitamaMarker (UILayer layer, GameObject parent, POINTS16 ptOffset, int index)
	{
		// ミタマ
		int nRarity = 1;
		// Rarity 1 only picks an initial sprite; UpdateMitamaMarker sets the real one when a
		// mitama row is filled.
		string rarelityFile = MitamaUtil.GetRarityMarkSpriteName (nRarity);
		UILayoutSprite layoutMitamaMarker = 
			new UILayoutSprite(layer, rarelityFile,
			                   ptOffset.x + 1, ptOffset.y + 1, 28, 28, true);
		layoutMitamaMarker.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject objRarity = UIManager.Instance.CreateSprite(layoutMitamaMarker, null, UISprite.Type.Simple);
		
		UIManager.RelateParentChild(parent, objRarity, false);
		
		// The marker list is indexed by row because the plates are built in order; the index
		// parameter itself is not read here.
		rarityUISprite.Add(objRarity.GetComponent<UISprite>());
	}
	
	private void CheckButtonEnable()
	{
		bool isEnabled = false;
		
		//プレゼントデータ有無のチェック
		if(0 < nTotalPresentNum)	{ isEnabled = true; }
		
		// Both bulk buttons are enabled only when the total is above 0, and their sprite switches
		// between com_btn_ys_00 and com_btn_ys_01 to match.
		if(null != objAllReceiveBtn)
		{
			UIButton selBtn = objAllReceiveBtn.GetComponent<UIButton>();
			UISprite selSprite = objAllReceiveBtn.GetComponentInChildren<UISprite>();
			
			if (null != selBtn && null != selSprite)
			{
				selBtn.isEnabled = isEnabled;
				
				string tmpFluctuationName = isEnabled ? "com_btn_ys_00" : "com_btn_ys_01";
				selSprite.spriteName = tmpFluctuationName;
				selSprite.atlas = AtlasManager.Instance.GetCommonAtlas ();
				
				UIManager.Instance.ChangeButtonSprite(tmpFluctuationName,selBtn);
			}
		}
		if(null != objAllReceiveWithoutMitamaBtn)
		{
			UIButton selBtn = objAllReceiveWithoutMitamaBtn.GetComponent<UIButton>();
			UISprite selSprite = objAllReceiveWithoutMitamaBtn.GetComponentInChildren<UISprite>();
			
			if (null != selBtn && null != selSprite)
			{
				selBtn.isEnabled = isEnabled;
				
				string tmpFluctuationName = isEnabled ? "com_btn_ys_00" : "com_btn_ys_01";
				selSprite.spriteName = tmpFluctuationName;
				selSprite.atlas = AtlasManager.Instance.GetCommonAtlas ();
				
				UIManager.Instance.ChangeButtonSprite(tmpFluctuationName,selBtn);
			}
		}
	}
	
	/// <summary>
	/// ボタンの活性判定
	/// </summary>
	private void UpdateButton()
	{
		// リスト先頭へボタン
		if (objHeadBtn != null) {
			// Head and prev are shown only when the current page is not the first, that is when
			// the offset is 10 or more.
			if (nNowDispIndexTop >= nDispItemNum) {
				objHeadBtn.SetActive (true);
			} else {
				objHeadBtn.SetActive (false);
			}
		}
		
		// リスト末尾へボタン
		if (objTailBtn != null) {
			// A remainder of 0 means the last page is full, so the full page size of 10 is used
			// instead.
			int listNum = (nTotalPresentNum % nDispItemNum);		//余りを求める
			if (listNum == 0) {
				listNum = nDispItemNum;
			}
			// For example, total 23 gives a last page starting at 20, and total 20 gives 10. With
			// total 0 this is -10, so no offset is below it and tail and next stay hidden.
			int BefTail = nTotalPresentNum - listNum;					//最終ページの先頭インデックス
			// Tail and next are shown only while the current page starts before the last page.
			if (nNowDispIndexTop < BefTail) {
				objTailBtn.SetActive (true);
			} else {
				objTailBtn.SetActive (false);
			}
		}

		
		// 1ページ前へボタン
		if (objPrevBtn != null) {
			if (nNowDispIndexTop >= nDispItemNum) {
				objPrevBtn.SetActive (true);
			} else {
				objPrevBtn.SetActive (false);
			}
		}
		
		// 1ページ後へボタン
		if (objNextBtn != null) {
			int listNum = (nTotalPresentNum % nDispItemNum);
			if (listNum == 0) {
				listNum = nDispItemNum;
			}
			int BefTail = nTotalPresentNum - listNum;					
			if (nNowDispIndexTop < BefTail) {
				objNextBtn.SetActive (true);
				
			} else {
				objNextBtn.SetActive (false);
			}
		}
	}
	
	
	/// <summary>
	/// 受け取った場合に所持上限を超えないかを確認
	/// </summary>
	/// <returns>true:受け取れる/false:受け取れない</returns>
	private bool CheckItemLimit(VPresents vData)
	{
		// Checks one present on its own against the player's current holdings; nothing is added up
		// across presents here.
		bool retFlg = false;
		switch (vData.GetPresentType ())
		{
		case PresentType.PT_HAKU:
			// Haku and hougyoku may not pass 99999999 after adding the present's count.
			retFlg = (99999999 >= DataManager.GetVPlayer ().Haku + vData.GetPresentCount ());
			break;
			
		case PresentType.PT_HOUGYOKU:
			retFlg = (99999999 >= DataManager.GetVPlayer ().Hougyoku + vData.GetPresentCount ());
			break;
			
		case PresentType.PT_MITAMA:
			// The mitama count after receiving may not exceed the player's mitama limit.
			retFlg = (DataManager.GetVPlayer ().MitamaLimit >= DataManager.GetVMitama ().NUM + vData.GetPresentCount ());
			break;
			
		case PresentType.PT_POINT:
			retFlg = (99999 >= DataManager.GetVPlayer ().Friendship + vData.GetPresentCount ());
			break;
			
		// PT_ITEM always gives false here, and so does any type not listed, so those rows show the
		// not-received message.
		case PresentType.PT_ITEM:
			retFlg = false;
			break;
		case PresentType.PT_TICKET:
			retFlg = true;
			break;

		// Unlisted types keep the initial false.
		default:
			break;
		}
		return retFlg;
	}
	
	/// <summary>
	/// 一つずつ上限数をチェックしていって
	/// 引っかかったら、リストから要素を消す
	/// </summary>
	/// <returns>受け取り状態</returns>
	private E_RECEIVE_STATE CheckItemLimit(ref List<VPresents> list, bool bWithoutMitama = true)
	{
		// Starts as full receipt. It changes to partial when a counted entry is dropped, and to
		// none when the list ends up empty.
		E_RECEIVE_STATE tmpState = E_RECEIVE_STATE.E_ALL_RECEIVE;
		// サーバーへの通知はStart時点の情報なので、実際に受け取れる数もチェックを行った方が確実
		// ローカルで計算して、受け取れないアイテムがある場合はサーバー、ローカルともに削る
		uint tmpHak = DataManager.GetVPlayer().Haku;
		uint tmpHou = DataManager.GetVPlayer().Hougyoku;
		uint tmpMit = (uint)DataManager.GetVMitama().NUM;
		uint tmpPoi = DataManager.GetVPlayer().Friendship;

		//ミタマ以外の受け取り対象があるかを確認する
		if(bWithoutMitama){
			// Before any checks, the non-mitama mode returns early when no entry is anything other
			// than a mitama, including when the list is empty.
			bool retFlg = true;
			foreach(VPresents tmpVP in list){
				if(tmpVP.GetPresentType() != PresentType.PT_MITAMA){
					retFlg = false;
				}
			}
			if(retFlg){
				return E_RECEIVE_STATE.E_NO_RECEIVABLE_ITEMS;
			}
		}
		
		// The list is trimmed in place and, being the caller's presentList passed by ref, the
		// callers copy it first so they can restore it on failure.
		for (int i = 0; i < list.Count; ++i) {
			VPresents vPresents = list [i];
			bool retFlg = false;
			switch (vPresents.GetPresentType ()) {
			case PresentType.PT_HAKU:
				retFlg = (99999999 >= tmpHak + vPresents.GetPresentCount ());
				if (retFlg) {
					tmpHak += vPresents.GetPresentCount ();
				}
				break;
				
			case PresentType.PT_HOUGYOKU:
				retFlg = (99999999 >= tmpHou + vPresents.GetPresentCount ());
				if (retFlg) {
					tmpHou += vPresents.GetPresentCount ();
				}
				break;
				
			case PresentType.PT_MITAMA:
				// In non-mitama mode every mitama is dropped, and the mitama total is left
				// unchanged.
				if(bWithoutMitama){
					retFlg = false;
				}else{
					retFlg = (DataManager.GetVPlayer ().MitamaLimit >= tmpMit + vPresents.GetPresentCount ());
					if (retFlg) {
						tmpMit += vPresents.GetPresentCount ();
					}
				}
				break;
				
			case PresentType.PT_POINT:
				retFlg = (99999 >= tmpPoi + vPresents.GetPresentCount ());
				if (retFlg) {
					tmpPoi += vPresents.GetPresentCount ();
				}
				break;
				
			case PresentType.PT_TICKET:
				// チケットは上限値を超えることはないものとして扱う
				retFlg = true;
				break;
				
			case PresentType.PT_ITEM:
				break;
			}
			
			// For example, haku 99999990 with two haku presents of 5: the first passes and raises
			// the total to 99999995, the second would reach 100000000, so it is removed and the
			// state becomes partial.
			if (retFlg == false) { 					// 判定がfalse状態で返ってきた場合のみ要素を消す
				list.RemoveAt (i);
				
				// リストの数が変化した(つまり削った)場合はインデックスを下げておく
				--i;
				
				//ローカルデータから削った場合は一部受け取りへ切り替える 
				if(bWithoutMitama && vPresents.GetPresentType() == PresentType.PT_MITAMA){
					//ミタマは削って受け取りはないので、フラグの更新はしない
					continue;
				}
				
				tmpState = E_RECEIVE_STATE.E_PRT_RECEIVE;
			}
		}
		// Runs after the loop, so an emptied list reports none even if partial was set during the
		// loop.
		if (list.Count <= 0) {								// リストの要素数がゼロになればすべてが抜けたので
			tmpState = E_RECEIVE_STATE.E_NOT_RECEIVE;
		}
		
		return tmpState;
	}
	
	/// <summary>
	/// The handler for each row's receive button, called by name from the plate layout with the
	/// clicked button's GameObject.
	/// </summary>
	private void ReceiveCallBack (GameObject obj)
	{
		// 引数のGameObjectからリストのインデックスを取得
		string indexStr = obj.name.Split ('_') [1];
		// The index is the text after the underscore in the name "ReceiveButton_N" set in
		// CreatePresentPlateSingle, so renaming the button breaks this lookup.
		int index = int.Parse (indexStr);
		// 受け取り対象のデータをチェック
		if (CheckItemLimit (presentList[index])) {
			// Kept for the retry dialog, which resends using this row index.
			nNowProcessID = index;
			
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			
			uint nTempNum = 1;
			// If the shown page starts at the last present, receiving it leaves that page empty,
			// so the offset steps back one page, or to 0 when it is 10 or less. For example, total
			// 21 and offset 20 give 20 <= 20, so the offset becomes 10.
			if ((nTotalPresentNum - nTempNum) <= nNowDispIndexTop)
			{
				// DispIndexを10以下にしていたら0にして、それ以外は通常計算を行う
				nNowDispIndexTop = (10 < nNowDispIndexTop) ?
					(nNowDispIndexTop - nDispItemNum) : 0;
			}
			
			
			// リクエストを投げる

			NetUtil.PresentsReceive ((ushort)nNowDispIndexTop, nDispItemNum, presentList[index].GetUID(),
			                         CB_PRESENTS_RECEIVED_SUCCESS, CB_PRESENTS_RECEIVED_ERROR);
		}else{
			//上限値に到達しているならメッセージを出す。
			UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_NOT_RECIVED_ALL), null);					
		}
	} 

	
	/// <summary>
	/// アイテムの受け取り成功時に表示を更新
	/// </summary>
	public bool CB_PRESENTS_RECEIVED_SUCCESS(Proto _proto, object _param)
	{
		// ローカルプレゼントリストデータを書き換えて、ユーザーへプレゼント獲得通知を行う
		NetUtil.CB_PRESENTS_RECEIVE_SUCCESS(_proto, _param);

		// UIを構築
		UpdateUI ();

		
		return true;
	}
	/// <summary>
	/// アイテムの受け取りに失敗した時の処理
	/// </summary>
	public bool CB_PRESENTS_RECEIVED_ERROR(Proto _proto, object _param)
	{
		// The rows are refreshed from DataManager before the retry dialog is shown, so presentList
		// is the rebuilt list when a retry reads nNowProcessID.
		UpdateUI ();

		//エラー時の描画は失敗通知+リトライ
		JSONPack pack = (JSONPack)_param;
		// Yes resends the same receive; No leaves for the start scene.
		NetErrorDialog.RetryYesNoDialog(pack,ResultNetErrorReceivedYesNo);


		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	private void ResultNetErrorReceivedYesNo (bool isYes)
	{
		if(isYes){
			//リトライする場合は最初からやり直す

			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);

			// Uses the current offset and the stored row index against presentList as rebuilt in
			// the error callback.
			NetUtil.PresentsReceive ((ushort)nNowDispIndexTop, nDispItemNum, presentList[nNowProcessID].GetUID(),
			                         CB_PRESENTS_RECEIVED_SUCCESS, CB_PRESENTS_RECEIVED_ERROR);

		}else{
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START,false);
		}
	}

	/// <summary>
	/// ミタマを除く
	/// </summary>
	private void PushReceiveAllWithoutMitama()
	{
		// A copy is kept because CheckItemLimit removes entries from presentList itself. It is put
		// back when nothing can be received, and on success the rebuild reloads the list anyway.
		List<VPresents> tmpPresentList = new List<VPresents>(presentList);
		// Mitama entries are always dropped in this mode, and the other entries are checked
		// against the running caps.
		eState = CheckItemLimit (ref presentList, true);
		// 全て受け取れない(一つ以上の上限値超え)
		if (eState != E_RECEIVE_STATE.E_NOT_RECEIVE && eState != E_RECEIVE_STATE.E_NO_RECEIVABLE_ITEMS) {
			// 受け取りが可能な要素だけのサーバー受け取りをリクエストする
			nReceiveItemNum = presentList.Count;
			// UIDs of the surviving entries, stored in fields so the retry handler can resend the
			// same request.
			uidArray = new ushort[nReceiveItemNum];
			for (int i = 0; i < nReceiveItemNum; ++i) {
				uidArray [i] = presentList[i].GetUID ();
			}
			UIManager.Instance.SetDispNowLoading (true);
			UIManager.SetEventNotification (false);

			int listNum = nReceiveItemNum;
			// If the shown page starts within the last nReceiveItemNum presents, the page may
			// empty, so the offset steps back. For example, total 23, offset 20 and 3 received
			// give 20 <= 20, so the offset becomes 10.
			if ((nTotalPresentNum - listNum) <= nNowDispIndexTop) {	// DispIndexを10以下にしていたら0にして、それ以外は通常計算を行う
				nNowDispIndexTop = (10 < nNowDispIndexTop) ?(nNowDispIndexTop - nDispItemNum) : 0;
			}
			NetUtil.PresentsReceiveParts((ushort)nNowDispIndexTop, nDispItemNum,(ushort) nReceiveItemNum,uidArray, CB_PRESENTS_RECEIVED_PARTS_SUCCESS, CB_PRESENTS_RECEIVED_PARTS_ERROR);
		} else {
			// Nothing is sent; the list is restored and the message says either that none fit the
			// caps or that there was nothing but mitama to receive.
			presentList = tmpPresentList;
			string strMsg = eState == E_RECEIVE_STATE.E_NOT_RECEIVE ?
				SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_NOT_RECIVED_ALL) :
					SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_NOT_RECIVED_NOTHING);
			UIManager.Instance.CreateConfirmDialog (strMsg, null);
		}
	}

	/// <summary>
	/// After NetUtil stores the result, the rows are rebuilt in full. A partial receive then shows
	/// a notice with the number of presents sent.
	/// </summary>
	public bool CB_PRESENTS_RECEIVED_PARTS_SUCCESS(Proto _proto, object _param)
	{
		// データを書き換えてから一部未受け取りなら受け取りしたもの通知も行う
		NetUtil.CB_PRESENTS_RECEIVE_PARTS_SUCCESS (_proto, _param);
		
		// リストを作成しなおす
		RemakeFriendList();
		
		// 一部未受け取りなら通知
		if(eState == E_RECEIVE_STATE.E_PRT_RECEIVE){
			// The format argument is the number of presents actually requested, after trimming.
			UIManager.Instance.CreateConfirmDialog (string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_NOT_RECIVED_SOME),nReceiveItemNum), null);
		}

		return true;
	}
	
	public bool CB_PRESENTS_RECEIVED_PARTS_ERROR(Proto _proto, object _param)
	{
		// リストを作成しなおす
		RemakeFriendList();
		
		//エラー時の描画は失敗通知+リトライ
		JSONPack pack = (JSONPack)_param;
		// The rows are rebuilt first, then Yes resends the stored uidArray with its count and No
		// leaves for the start scene.
		NetErrorDialog.RetryYesNoDialog(pack,ResultNetErrorReceivedPartsYesNo);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	private void ResultNetErrorReceivedPartsYesNo (bool isYes)
	{
		if(isYes){
			//リトライする場合は最初からやり直す
			
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);		
			// Resends the same UIDs with the current offset.
			NetUtil.PresentsReceiveParts((ushort)nNowDispIndexTop, nDispItemNum,(ushort) nReceiveItemNum, uidArray, CB_PRESENTS_RECEIVED_PARTS_SUCCESS, CB_PRESENTS_RECEIVED_PARTS_ERROR);
			
		}else{
			// シーンからやり直す
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START,false);
		}
	}
	
	/// <summary>
	/// Same flow as the non-mitama receive, but mitama presents are kept and checked against the
	/// mitama limit.
	/// </summary>
	private void PushReceiveAll()
	{
		List<VPresents> tmpPresentList = new List<VPresents>(presentList);
		// In this mode the all-mitama early return is skipped, so the result is all, partial or
		// none.
		eState = CheckItemLimit (ref presentList, false);
		// Failure can only be none here, so the else branch shows just the not-received message.
		if (eState != E_RECEIVE_STATE.E_NOT_RECEIVE && eState != E_RECEIVE_STATE.E_NO_RECEIVABLE_ITEMS) {
			// 受け取りが可能な要素だけのサーバー受け取りをリクエストする

			nReceiveItemNum = presentList.Count;
			uidArray = new ushort[nReceiveItemNum];
			for (int i = 0; i < nReceiveItemNum; ++i) {
				uidArray [i] = presentList[i].GetUID ();
			}
			
			UIManager.Instance.SetDispNowLoading (true);
			UIManager.SetEventNotification (false);
			
			//受け取りアイテムインデックスのデクリメント
			int listNum = nReceiveItemNum;
			if ((nTotalPresentNum - listNum) <= nNowDispIndexTop) {	// DispIndexを10以下にしていたら0にして、それ以外は通常計算を行う
				nNowDispIndexTop = (10 < nNowDispIndexTop) ?(nNowDispIndexTop - nDispItemNum) : 0;
			}
			
			// リクエストを投げる
			NetUtil.PresentsReceiveAll((ushort)nNowDispIndexTop, nDispItemNum,(ushort) nReceiveItemNum,uidArray, CB_PRESENTS_RECEIVED_ALL_SUCCESS, CB_PRESENTS_RECEIVED_ALL_ERROR);
		} else {
			// Restores the untrimmed list because no request is sent.
			presentList = tmpPresentList;
			UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_NOT_RECIVED_ALL), null);					
		}
	}
	
	public bool CB_PRESENTS_RECEIVED_ALL_SUCCESS(Proto _proto, object _param)
	{
		// データを書き換えてから一部未受け取りなら受け取りしたもの通知も行う

		NetUtil.CB_PRESENTS_RECEIVE_ALL_SUCCESS(_proto, _param);
		
		// リストを作成しなおす
		RemakeFriendList ();
		
		// 一部未受け取りなら通知
		if(eState == E_RECEIVE_STATE.E_PRT_RECEIVE){
			UIManager.Instance.CreateConfirmDialog ( string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_NOT_RECIVED_SOME),nReceiveItemNum), null);
		}
		
		
		return true;
	}
	
	public bool CB_PRESENTS_RECEIVED_ALL_ERROR(Proto _proto, object _param)
	{
		// リストを作成しなおす
		RemakeFriendList ();
		
		//エラー時の描画は失敗通知+リトライ
		JSONPack pack = (JSONPack)_param;
		NetErrorDialog.RetryYesNoDialog(pack,ResultNetErrorReceivedAllYesNo);
		
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	private void ResultNetErrorReceivedAllYesNo (bool isYes)
	{
		if(isYes){
			//リトライする場合は最初からやり直す
			
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);

			NetUtil.PresentsReceiveAll((ushort)nNowDispIndexTop, nDispItemNum,(ushort) nReceiveItemNum,uidArray, CB_PRESENTS_RECEIVED_ALL_SUCCESS, CB_PRESENTS_RECEIVED_ALL_ERROR);		
		}else{
			// シーンからやり直す
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START,false);
		}
	}
	
	
	/// <summary>
	/// リストの先頭へボタン
	/// </summary>
	private void GotoHead()
	{
		
		// On the first page there is nothing to rewind, so the button does nothing.
		if (nNowDispIndexTop >= nDispItemNum) {					// nDispItemNum以下だと巻き戻す必要がないから
			// The old offset is saved first so the error callback can restore it; the new offset
			// is set before the request because the success path reads it.
			nTempDispIndexTop = nNowDispIndexTop;
			nNowDispIndexTop = 0;
			
			// ネットワークから取得しに行くときにインジケータを開く
			UIManager.Instance.SetDispNowLoading (true);
			UIManager.SetEventNotification (false);
			
			NetUtil.PresentsGain ((ushort)nNowDispIndexTop, nDispItemNum, CB_PRESENTS_RECEIVED_HEAD_SUCCESS, CB_PRESENTS_RECEIVED_HEAD_ERROR);
		} else {
			
		}
	}
	
	public bool CB_PRESENTS_RECEIVED_HEAD_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.CB_PRESENTS_GAIN_SUCCESS (_proto, _param);

		RemakeFriendList ();

		return true;
	}
	
	public bool CB_PRESENTS_RECEIVED_HEAD_ERROR(Proto _proto, object _param)
	{
		// Page fetch errors undo the optimistic offset change, release input and show a notice
		// without a retry; GotoTail, PrevPage and NextPage use the same error handling.
		UIManager.Instance.FadeIn (-1f);
		UIManager.Instance.SetDispNowLoading (false);
		UIManager.SetEventNotification (true);

		// インデックスを巻き戻す
		nNowDispIndexTop = nTempDispIndexTop;
		
		// エラー処理
		JSONPack pack = (JSONPack)_param;
		NetErrorDialog.NotifyDialog(pack, null);

		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	/// <summary>
	/// リストの末尾へボタン
	/// </summary>
	private void GotoTail()
	{
		// Computes the start of the last page the same way UpdateButton does; for example, total
		// 35 gives 30.
		int listNum = (nTotalPresentNum % nDispItemNum);
		if (listNum == 0) {
			listNum = nDispItemNum;
		}
		int BefTail = nTotalPresentNum - listNum;					
		if (nNowDispIndexTop < BefTail) {
			nTempDispIndexTop = nNowDispIndexTop;
			// Jumps straight to the last page; on error the saved offset is restored.
			nNowDispIndexTop = BefTail;
			
			// ネットワークから取得しに行くときにインジケータを開く
			UIManager.Instance.SetDispNowLoading (true);
			UIManager.SetEventNotification (false);
			
			NetUtil.PresentsGain ((ushort)nNowDispIndexTop, nDispItemNum, CB_PRESENTS_RECEIVED_TAIL_SUCCESS, CB_PRESENTS_RECEIVED_TAIL_ERROR);
		} else {
			
		}
	}
	
	public bool CB_PRESENTS_RECEIVED_TAIL_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.CB_PRESENTS_GAIN_SUCCESS (_proto, _param);
		
		// UIを構築
		RemakeFriendList ();
		
		return true;
	}
	
	public bool CB_PRESENTS_RECEIVED_TAIL_ERROR(Proto _proto, object _param)
	{
		UIManager.Instance.FadeIn (-1f);
		UIManager.Instance.SetDispNowLoading (false);
		UIManager.SetEventNotification (true);
		
		// インデックスを巻き戻す
		nNowDispIndexTop = nTempDispIndexTop;
		
		// エラー処理
		JSONPack pack = (JSONPack)_param;
		NetErrorDialog.NotifyDialog(pack, null);
		
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	/// <summary>
	/// 1ページ戻るボタン
	/// </summary>
	private void PrevPage()
	{
		// Steps back 10, only when not already on the first page.
		if (nNowDispIndexTop >= nDispItemNum) {
			nTempDispIndexTop = nNowDispIndexTop;
			nNowDispIndexTop -= nDispItemNum;
			
			// ネットワークから取得しに行くときにインジケータを開く
			UIManager.Instance.SetDispNowLoading (true);
			UIManager.SetEventNotification (false);
			
			NetUtil.PresentsGain ((ushort)nNowDispIndexTop, nDispItemNum, CB_PRESENTS_RECEIVED_PREV_SUCCESS, CB_PRESENTS_RECEIVED_PREV_ERROR);
		} else {
			
		}
	}
	
	public bool CB_PRESENTS_RECEIVED_PREV_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.CB_PRESENTS_GAIN_SUCCESS (_proto, _param);

		// UIを構築
		RemakeFriendList ();
		
		return true;
	}
	
	public bool CB_PRESENTS_RECEIVED_PREV_ERROR(Proto _proto, object _param)
	{
		UIManager.Instance.FadeIn (-1f);
		UIManager.Instance.SetDispNowLoading (false);
		UIManager.SetEventNotification (true);
		
		// インデックスを巻き戻す
		nNowDispIndexTop = nTempDispIndexTop;
		
		// エラー処理
		JSONPack pack = (JSONPack)_param;
		NetErrorDialog.NotifyDialog(pack, null);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	/// <summary>
	/// 1ページ進むボタン
	/// </summary>
	private void NextPage()
	{
		int listNum = (nTotalPresentNum % nDispItemNum);
		if (listNum == 0) {
			listNum = nDispItemNum;
		}
		int BefTail = nTotalPresentNum - listNum;					
		if (nNowDispIndexTop < BefTail) {
			nTempDispIndexTop = nNowDispIndexTop;
			// Steps forward 10, only while the current page starts before the last page, so the
			// offset never passes the last page start.
			nNowDispIndexTop += nDispItemNum;
			
			// ネットワークから取得しに行くときにインジケータを開く
			UIManager.Instance.SetDispNowLoading (true);
			UIManager.SetEventNotification (false);
			
			NetUtil.PresentsGain ((ushort)nNowDispIndexTop, nDispItemNum, CB_PRESENTS_RECEIVED_NEXT_SUCCESS, CB_PRESENTS_RECEIVED_NEXT_ERROR);
		} else {
			
		}
	}
	
	public bool CB_PRESENTS_RECEIVED_NEXT_SUCCESS(Proto _proto, object _param)
	{
		NetUtil.CB_PRESENTS_GAIN_SUCCESS (_proto, _param);
		
		// UIを構築
		RemakeFriendList ();
		
		return true;
	}
	
	public bool CB_PRESENTS_RECEIVED_NEXT_ERROR(Proto _proto, object _param)
	{
		UIManager.Instance.FadeIn (-1f);
		UIManager.Instance.SetDispNowLoading (false);
		UIManager.SetEventNotification (true);
		
		// インデックスを巻き戻す
		nNowDispIndexTop = nTempDispIndexTop;
		
		// エラー処理
		JSONPack pack = (JSONPack)_param;
		NetErrorDialog.NotifyDialog(pack, null);
	
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	/// <summary>
	/// 戻るボタンが押された場合は表示中の内容を破棄して、前回呼び出したメニューへ切り替える
	/// </summary>
	private void ClickedBackButton() {

		// Same guard as PushBack, so the close starts only from the normal state.
		if (menuState == MenuBase.STATE.NORMAL) {
			base.OnClose (MenuBase.ANIME.INVALID, "CloseAnimeEnd");
		}
	}

	/// <summary>
	/// アイテム選択プレートの生成(表示件数分をここですべて作成する)
	/// </summary>
	private void CreatePresentPlate () {
		// Always builds 10 plates, whatever the current data count; UpdateSortedUI hides the ones
		// not used.
		for (int i = 0; i < nDispItemNum; i++) {
			CreatePresentPlateSingle(i);
		}
	}
	/// <summary>
	/// プレート(リスト単体事)の生成
	/// </summary>
	/// <returns>生成プレート</returns>
	/// <param name="nIdx">Index.</param>
	private GameObject CreatePresentPlateSingle (int nIdx)
	{
		// アイテムプレート
		GameObject retObject = new GameObject("ItemPlate");


		// Every part of the plate uses the middle layer and the fixed depth bands described in
		// UpdateSortedUI.
		UILayer tmpLayer = UILayer.LAYER_MIDDLE;
		
		// Depth値算出
		int NBaseDepth = nBasePlateDepth + nIdx;
		// The name plate band starts at 11 (10 + 1), then button 22, still 33, attribute 44 and
		// labels 66, matching the formulas in UpdateSortedUI.
		int NfluseDepth = nBasePlateDepth + nDispItemNum + 1 + nIdx;
		int btnDepth = nBasePlateDepth + 22 + nIdx;
		int mitamaDepth = nBasePlateDepth + 33 + nIdx;
		int rarelityDepth = nBasePlateDepth + 44 + nIdx;
		int labelDepth = nBasePlateDepth + 66 + nIdx;	//最前方に来るのがラベル

		// Top-left of the item rectangle: (270 - 232, 311 - 47) = (38, 264). The child widgets
		// below are placed relative to this point.
		POINTS16 ptOffset = new POINTS16 (
			(short)(rectItem.x - rectItem.w / 2),
			(short)(rectItem.y - rectItem.h / 2)
		);


		// Multiplies the child offsets and sizes; at 1 they are plain pixels. It is also the value
		// passed to GetAttribute below.
		int scale = 1;
		
		// 要素の下地を作成する
		GameObject itemBase = null;
		
		// The plate background is a sliced sprite over the whole 464 by 94 rectangle centred at
		// (270, 311), tinted brown-orange below.
		UILayoutActiveSprite layoutBase =
			new UILayoutActiveSprite (tmpLayer, "com_prt_friend_base", (int)rectItem.x, (int)rectItem.y,(int)rectItem.w, (int)rectItem.h);
		layoutBase
		.uiAtlas = AtlasManager.Instance.GetCommonAtlas ();
		
		itemBase = UIManager.Instance.CreateActiveSprite (layoutBase, null, UISprite.Type.Sliced);
		
		UISprite baseUISrite = itemBase.GetComponentInChildren<UISprite> ();
		
		// RGB 144, 99, 54 out of 255 with full alpha.
		UnityEngine.Color orangeColor = new UnityEngine.Color (144f / 255f, 99f / 255f, 54f / 255f, 255f / 255f);		// オレンジ
		
		baseUISrite.color = orangeColor;
		
		baseUISrite.depth = NBaseDepth;
		
		baseUISprite.Add(baseUISrite);
		
		// The wrapper takes the plate's current parent first and the plate then moves under it, so
		// the wrapper ends up as the row root that is moved between animeRoot and the scroll list.
		retObject.transform.parent = itemBase.transform.parent;
		retObject.transform.localPosition = new Vector3 (0, 0, 0);
		retObject.transform.localScale = new Vector3 (1, 1, 1);
		
		itemBase.transform.parent = retObject.transform;
		
		
		// 名前背景板を構築
		UILayoutSprite layoutNameBase = new UILayoutSprite(tmpLayer, "com_prt_friend_base_01",
		                                                   ptOffset.x + (int)scale * 13,
		                                                   ptOffset.y + (int)scale * 9,
		                                                   (int)scale * 424,
		                                                    (int)scale * 30, true);
		layoutNameBase.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objNameBase = UIManager.Instance.CreateSprite(layoutNameBase, null, 
		                                                         UISprite.Type.Sliced);
		
		UISprite nameDepth = objNameBase.GetComponentInChildren<UISprite>();
		nameDepth.depth = NfluseDepth;
		
		UIManager.RelateParentChild(itemBase, objNameBase, false);
		
		nameBaseUISprite.Add(nameDepth);
		
		
		// アイテム名ラベルを構築
		string itemNameStr = OtherMenuUtil.strGetItemName(PresentType.PT_HAKU, 0, 0);
		// The name label's left edge is at x 38 + 96 = 134, and its vertical centre is at 264 + 13
		// + 11 = 288.
		int labelSize = 22;
		int itemNamePosX = ptOffset.x + (int)scale * 96;
		int itemNamePosY = ptOffset.y + (int)scale * 13 + labelSize / 2;
		POINTS16 itemNameOffset = new POINTS16((short)itemNamePosX, (short)itemNamePosY);
		UILayoutLabel itemNameLabel = new UILayoutLabel(tmpLayer, itemNameStr, labelSize, itemNameOffset);
		itemNameLabel.uiPivot = UIWidget.Pivot.Left;
		GameObject itemNameObj = UIManager.Instance.CreateLabel(itemNameLabel, null);
		
		UILabel itemNameDepth = itemNameObj.GetComponentInChildren<UILabel>();
		itemNameDepth.depth = labelDepth;
		itemNameDepth.color = UIManager.Instance.defaultBlack;
		itemNameObj.transform.parent = itemBase.transform;	
		
		itemNameUILabel.Add(itemNameDepth);
		
		
		
		
		// 受け取り理由ラベルを構築
		string itemPlaceStr = string.Empty;
		labelSize = 18;
		int itemPlacePosX = 0;
		int itemPlacePosY = 0;
		
		itemPlacePosX = ptOffset.x + (int)scale * 96;
		// Reason text is top-left aligned at (134, 264 + 45 - 10 + 2) = (134, 301), in white,
		// below the name.
		itemPlacePosY = ptOffset.y + (int)scale * 45 - 10 + 2;
		POINTS16 itemPlaceOffset = new POINTS16((short)itemPlacePosX, (short)itemPlacePosY);
		UILayoutLabel itemPlaceLabel = new
		UILayoutLabel(tmpLayer, itemPlaceStr, labelSize, itemPlaceOffset);
		itemPlaceLabel.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject itemPlaceObj = UIManager.Instance.CreateLabel(itemPlaceLabel, null);
		
		UILabel itemPlaceDepth = itemPlaceObj.GetComponentInChildren<UILabel>();
		itemPlaceDepth.depth = labelDepth;
		itemPlaceDepth.color = UIManager.Instance.defaultWhite;
		itemPlaceObj.transform.parent = itemBase.transform;
		
		itemReasonUILabel.Add(itemPlaceDepth);
		
		
		// 静止画を構築
		
		GameObject itemStillObj = null;
		// The still image is 80 by 80 at (46, 270) and starts with a placeholder sprite; mitama
		// rows later get their own sprite name and atlas.
		UILayoutActiveSprite stillImage = 
			new UILayoutActiveSprite(tmpLayer, "fadeMask", ptOffset.x + 4 + 4, ptOffset.y + 2 + 4, 80, 80);
		stillImage.uiAtlas = UIManager.Instance.UICommonAtlas;
		stillImage.uiPivot = UIWidget.Pivot.TopLeft;
		itemStillObj = UIManager.Instance.CreateActiveSprite(stillImage, null, UISprite.Type.Simple);
		itemStillObj.transform.parent = itemBase.transform;
		
		UISprite stillDepth = itemStillObj.GetComponentInChildren<UISprite>();
		stillDepth.depth = mitamaDepth;
		
		stillUISprite.Add(stillDepth);
		
		// ミタマのレアリティ表示用のスプライト
		POINTS16 itemMitamaOffset = new POINTS16((short)(ptOffset.x + 4 + 4), (short)(ptOffset.y + 2 + 4));
		// The rarity marker is a child of the still image, one pixel inside its corner.
		CreateMitamaMarker (tmpLayer, itemStillObj, itemMitamaOffset, nIdx);
		
		// アイテム属性スプライトを構築
		RECTS16 frameRect = new RECTS16((short)(ptOffset.x + 4), (short)(ptOffset.y + 2), 88, 88);
		//ミタマの属性取得
		FArrayMitamaData tmpArrayMitama = DataManager.GetArrayMitama ();
		// The attribute is looked up with the value 1 to pick an initial frame sprite; mitama rows
		// later get the real frame name from the present's parameter.
		Attribute tmpAttribute = tmpArrayMitama.GetAttribute (scale);
		
		UILayoutSprite layoutAtribute = null;
		switch (tmpAttribute) {
		case Attribute.ATT_START:
			layoutAtribute =
				new UILayoutSprite (tmpLayer, "com_prt_circle_00", frameRect,true);
			break;
			
		case Attribute.ATT_TOTSU:
			layoutAtribute =
				new UILayoutSprite (tmpLayer, "com_prt_circle_01",frameRect,true);
			break;
			
		case Attribute.ATT_SAI:
			layoutAtribute =
				new UILayoutSprite (tmpLayer, "com_prt_circle_02", frameRect,true);
			break;
			
		default:
			Debug.LogError("Attribute Value Error");
			break;
		}
		
		// The frame is an 88 by 88 sprite at (42, 266) placed under the still image, so it wraps
		// the 80 by 80 picture with a 4-pixel margin.
		layoutAtribute.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objAtribute = UIManager.Instance.CreateSprite (layoutAtribute, null, UISprite.Type.Simple);
		UISprite attrDepth = objAtribute.GetComponentInChildren<UISprite>();
		attrDepth.depth = rarelityDepth;
		
		objAtribute.transform.parent = itemStillObj.transform;
		
		attrUISprite.Add (attrDepth);
		
		// アイテム用のスプライトを生成する
		GameObject itemMrkObj = null;
		// The item mark is 88 by 88 at the same corner as the frame, with an initial haku sprite;
		// non-mitama rows get their own sprite name during each update.
		UILayoutActiveSprite itemMrkImage = 
			new UILayoutActiveSprite(tmpLayer, OtherMenuUtil.strGetGiftStlName(PresentType.PT_HAKU,0), ptOffset.x + 4, ptOffset.y + 2, 88, 88);
		itemMrkImage.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		itemMrkImage.uiPivot = UIWidget.Pivot.TopLeft;
		itemMrkObj = UIManager.Instance.CreateActiveSprite(itemMrkImage, null, UISprite.Type.Simple);
		itemMrkObj.transform.parent = itemBase.transform;
		
		UISprite ItemMrkDepth = itemMrkObj.GetComponentInChildren<UISprite>();
		ItemMrkDepth.depth = mitamaDepth;
		
		ItemMrkUISprite.Add(ItemMrkDepth);
		
		
		// 受け取りボタンを構築
		
		RECTS16 buttonRect = new RECTS16((short)(ptOffset.x + 351 + 53), (short)(ptOffset.y + 24 + 32),
		                                 (short)(53 + 53), (short)(32 + 32));
		// The button rectangle is built from x 38 + 404 = 442, y 264 + 56 = 320 and size 106 by
		// 64; clicks call ReceiveCallBack with the button GameObject.
		GameObject objReceiveBtn2 = null;
		UILayoutButton layoutReceiveBtn = new UILayoutButton(tmpLayer, "com_btn_ys_00",
		                                                     base.gameObject, "ReceiveCallBack",
		                                                     buttonRect, true,
		                                                     E_SE.CMN_CHOICE, string.Empty);
		layoutReceiveBtn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		
		layoutReceiveBtn.EffectType = UIButtonEffect.EffectType.START;
		objReceiveBtn2 = UIManager.Instance.CreateButton(layoutReceiveBtn, null, UISprite.Type.Sliced);
		// The index suffix is what ReceiveCallBack parses to find the row.
		objReceiveBtn2.name = "ReceiveButton_" + nIdx;
		
		UISprite buttonDepth = objReceiveBtn2.GetComponentInChildren<UISprite>();
		buttonDepth.depth = btnDepth;
		
		UIManager.RelateParentChild(itemBase, objReceiveBtn2, false);

		buttonList.Add (objReceiveBtn2);
		
		
		// ボタンラベルを構築
		{
			
			int receiveTextPosX = 0;
			int receiveTextPosY = 0;
			string receiveText = SysMsgManager.GetMsg(E_SYS_MSG.BTN_RECIEVE);
			int size = 24;
			UILayoutLabel layoutReceiveText = 
				new UILayoutLabel(UILayer.LAYER_MIDDLE,
				                  receiveText, size,
				                  receiveTextPosX, receiveTextPosY,
				                  UILabelEffect.OUTLINE, Color.black);
			
			layoutReceiveText.uiPivot = UIWidget.Pivot.Center;
			
			GameObject objReceiveText = UIManager.Instance.CreateLabel(layoutReceiveText, objReceiveBtn2);
			UILabel labelReceiveText = objReceiveText.GetComponent<UILabel>();
			labelReceiveText.color = UIManager.Instance.defaultWhite;
			labelReceiveText.depth = labelDepth;
			
			buttonLabelUILabel.Add(labelReceiveText);
		}
		
		
		// Row 0's wrapper is attached by direct transform assignment and the others through
		// RelateParentChild; either way every row starts under animeRoot until UpdateUIImpl adds
		// it to the scroll list.
		if (nIdx == 0) {												// リスト外で親を保持するプレートを構築
			retObject.transform.parent = animeRoot.transform;
		}else{
			UIManager.RelateParentChild (animeRoot, retObject, false);
		}
		rootList.Add (retObject);									// リストに親要素オブジェクトを追加
		
		// Plates start inactive; UpdateSortedUI activates only the rows that have data.
		retObject.SetActive (false);
		
		
		return retObject;
	}
	
	
	void Start()
	{
		
	}
	
	/// <summary>
	/// Menuを非表示にして、MenuのGameObjectを削除する
	/// </summary>
	public override void DeactiveMenu()
	{
		// Resets to START and drops the root, so a later OnCreateAfterConnection builds everything
		// again.
		menuState = STATE.START;
		Destroy(menuRoot);
		menuRoot = null;
	}

	
	/// <summary>
	/// クローズアニメーションの終了時に呼ばれる
	/// </summary>
	protected override void CloseAnimeEnd() {
		// Input is released at the end of the close animation, and OnUpdate returns CLOSE from the
		// next update.
		UIManager.SetEventNotification (true);
		menuState = STATE.CLOSE;
	}
	
	/// <summary>
	/// 内部の更新処理
	/// </summary>
	/// <returns>update result</returns>
	public RETCODE OnUpdate()
	{
		// Returns START while the menu is not done; CLOSE tells the caller it is finished.
		RETCODE retCode = RETCODE.START;
		switch (menuState)
		{
		case STATE.INVALID:
			// While menuState is still INVALID, a failed first fetch already ends the menu.
			if(eStateCreation == E_STATE_CREATION.E_STATE_FAIL){
				retCode = RETCODE.CLOSE;
			}
			break;
		case STATE.START:
			// Opens once construction is finished, then fades in; the menu stays in START until
			// opening moves it on.
			if(eStateCreation == E_STATE_CREATION.E_STATE_CREATED){
				OnOpen (ANIME.START);
				
				UIManager.Instance.FadeIn (-1f);
				
			}else if(eStateCreation == E_STATE_CREATION.E_STATE_FAIL){
				//終了へもって行く
				OnClose (MenuBase.ANIME.INVALID, "CloseAnimeEnd");
				// A fetch that fails after the state has moved to START closes the menu and
				// returns CLOSE.
				retCode = RETCODE.CLOSE;
			}
			
			
			break;
			
			
		case STATE.NORMAL:
			UpdateScene ();
			break;
			
		case STATE.CLOSE:
			// Clears the flag so the next build again keeps the loading display up until it is
			// done.
			isInitialized = false;
			retCode = RETCODE.CLOSE;
			break;
			
		default:		// 作られていない処理が呼ばれたときは何もしない
			break;
		}
		
		return retCode;
	}
	
	/// <summary>
	/// シーン更新処理
	/// </summary>
	private void UpdateScene() {
	}
}
