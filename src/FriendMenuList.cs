/*
 * Builds and runs a paged friend-list screen. OnCreate starts a coroutine that asks the network
 * for friend data; once the success callback marks the data ready, OnCreateAfterConnection builds
 * the root objects, copies and sorts the friends, and queues their card textures. The caller then
 * invokes OnUpdate every frame, which drives two state machines: loadState for resource loading
 * and UI construction, and menuState for the open, normal and close phases. Each page shows up to
 * ten friends. SetupScrollItem rebuilds the page's plates and fills parallel sprite and label
 * lists indexed by page slot, and ChangeInfoStr, SetLevelStr and UpdateAlpha rewrite those lists
 * later. The paging buttons, the sort dialog and the friend and mitama dialogs re-enter through
 * SetupScrollItem or through flag fields such as isDispSort and isDispInfo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uses menuRoot, animeRoot, menuState, OnOpen and OnClose from its base class; callers create it
/// with OnCreate and then call OnUpdate every frame until it returns RETCODE.CLOSE.
/// </summary>
public class FriendMenuList : JobSelectUIBase
{
    #region フレンドリストメニュー

    /// <summary>
    /// Page size used by SetupScrollItem, ChangeInfoStr and the paging arithmetic; every assignment
    /// sets currentTopItemIndex to currentPageIndex times this value, so page index 2 starts at
    /// friend 20.
    /// </summary>
    private const int ITEM_COUNT_ONE_PAGE   = 10;       //!< 1ページに表示可能なアイテム数


    /// <summary>
    /// Layer handed to OnCreate, kept here because the build step runs later from the coroutine,
    /// after the friend request has answered.
    /// </summary>
    private UILayer slyr					                            = UILayer.INVALID_LAYER;

    /// <summary>
    /// Stays INVALID until OnCreateAfterConnection sets REQ_LOAD; UpdateLoadState then advances it
    /// through WAIT_LOAD and INIT_WAIT to UPDATE.
    /// </summary>
    private LOAD_STATE loadState			                        = LOAD_STATE.INVALID;
    /// <summary>
    /// Handshake between the network callbacks and the coroutine: BEFORE while waiting, NOW or FAIL
    /// set by the callbacks, CREATED once the build step has run; OnUpdate reads it to decide
    /// whether to open or close the menu.
    /// </summary>
    private E_STATE_CREATION eStateCreation                         = E_STATE_CREATION.E_STATE_BEFORE;
    private UnityEngine.GameObject objMitamaInfo                    = null;            //!< ミタマの情報のダイヤログ
    private UnityEngine.GameObject objOrderLabel                    = null;
    private UILabel labelTitle                                      = null;

    private UIScrollList scrollList                                 = null;
    private UnityEngine.GameObject objBackBtn                       = null;            //!< 戻るボタン
    private UnityEngine.GameObject objScrollListView                = null;             //!< ミタマリスト
    /// <summary>
    /// Index in friendList of the friend shown in page slot 0; slot i shows
    /// friendList[currentTopItemIndex + i].
    /// </summary>
    private int currentTopItemIndex                                 = 0;              //!< 1ページで最初に表示するアイテムのインデックス
    /// <summary>
    /// Zero-based page number; UpdatePageDisp shows it plus one.
    /// </summary>
    private int currentPageIndex                                    = 0;
    private UnityEngine.GameObject objLabelPageNum                  = null;
    private UnityEngine.GameObject objHeadBtn                       = null;
    private UnityEngine.GameObject objTailBtn                       = null;
    private UnityEngine.GameObject objPrevBtn                       = null;
    private UnityEngine.GameObject objNextBtn                       = null;

    //ソート時にはここでVFriendListをソートして渡す
    private List<VFriend> friendList                                = null;

    private DispOrderSelect dispSortSelect                          = null;
    /// <summary>
    /// Plate roots for the current page, one per built slot, so its count is at most ten;
    /// CheckListScroll is given this count after each rebuild.
    /// </summary>
    private List<UnityEngine.GameObject> rootList                   = null;

    //切断防止の為、リストのUIのみ動的生成するように修正。
    private List<UISprite> baseUISprite                     = null;         //!< フレンド基本フレーム
    /// <summary>
    /// These per-slot lists are filled in slot order by SetupScrollItem and emptied by
    /// DestroyScrollItem, so entry i belongs to page slot i of the current page.
    /// </summary>
    private List<UISprite> nameBaseUISprite                 = null;         //!< フレンド名プレート
    private List<UISprite> attrUISprite                     = null;         //!< フレンドのミタマの属性
    private List<UISprite> stillUISprite                    = null;         //!< フレンドのミタマ
    private List<UISprite> rarityUISprite                   = null;         //!< フレンドのミタマのレアリティのマーカー
    //++ フレンドとお気に入りマーカー(フレンドorお気に入り済み)
    private List<UISprite> friendMrkUISprite                = null;
    private List<UISprite> favoriteMrkUISprite              = null;         //!< お気に入り登録済みかどうかのポジション

    /// <summary>
    /// Indexed by page slot in ChangeInfoStr, SetLevelStr and UpdateAlpha; its text alternates
    /// between the level and the stat that matches the sort order.
    /// </summary>
    private List<UILabel> mitamaLvUILabel                   = null;         //!< ミタマLV又はステータスのラベル
    private List<UILabel> userNameUILabel                   = null;         //!< フレンド名のラベル
    private List<UILabel> userLvUILabel                     = null;         //!< フレンドの人間のレベル表記のラベル
    private List<UILabel> timeUILabel                       = null;         //!< フレンドの最終プレイ日時のラベル


    /// <summary>
    /// Selects what the mitama labels show under a stat sort: true shows the level text, false
    /// shows the stat; UpdateAlpha flips it whenever a fade reaches full transparency.
    /// </summary>
    private bool isDispLv                                   = true;         //!< レベルを表示しているかどうか
    /// <summary>
    /// Set while the mitama info dialog is open, so ClickedBackButton closes that dialog before it
    /// closes the menu.
    /// </summary>
    private bool isDispInfo                                 = false;        //!< ミタマ情報を表示しているかどうか
    /// <summary>
    /// True while the sort dialog is open; ClickedOrderButton flips it, and ClickedBackButton and
    /// OrderSelectClose clear it after destroying the dialog.
    /// </summary>
    private bool isDispSort                                 = false;
    /// <summary>
    /// Blocks further plate taps while the friend detail dialog is being fetched or is open;
    /// CallbackClose and the not-friend error path reset it.
    /// </summary>
    private bool isDispFriendInfo                           = false;

    /// <summary>
    /// Direction of the current label fade; it starts at FADE_OUT with fadeAlpha at 1, so the first
    /// change after opening is a fade to transparent.
    /// </summary>
    private FriendMenuList.E_FADE_STATE fadeState           = E_FADE_STATE.FADE_OUT;
    /// <summary>
    /// Rows the scroll view shows at once, matching a list height of five item heights plus margin;
    /// at or below this count CheckListScroll locks scrolling.
    /// </summary>
    private int MAX_DISP_NUM                                = 5;            //!< 表示上限数
    private MitamaInformation mitamaInfo                    = null;
    private FriendInfoDialog FriendInfo                     = null;
    private float fadeAlpha                                 = 1.0f;
    /// <summary>
    /// Seconds per half cycle; UpdateAlpha divides Time.deltaTime by it, so with 1 a label goes
    /// from opaque to clear in about one second and back in another.
    /// </summary>
    private int FADE_TIME                                   = 1;            //!< １秒でフェードイン、またはアウトする

    /// <summary>
    /// Friend count used for paging and slot bounds; CreateFriendDataList overwrites this start
    /// value with the stored count, and RemakeFriendList lowers it by one after a deletion.
    /// </summary>
    private int friendNum                                   = 16;

    /// <summary>
    /// Index into friendList of the tapped friend, kept so the asynchronous read callbacks and the
    /// retry path find the same entry.
    /// </summary>
    private int nNowProcessID                               = 0;

    /// <summary>
    /// Sort order cached from the config by InitializeScene and ChangeInfoStr;
    /// CreateFriendSelectScene uses it to choose the order label text.
    /// </summary>
    private FriendSort order                                = FriendSort.INVALID_FRIEND_SORT;



    /// <summary>
    /// Searched by GetArrayIndex.
    /// </summary>
    private int[] mitamaID;


    /// <summary>
    /// Steps UpdateLoadState walks through in order: REQ_LOAD starts loading, WAIT_LOAD builds the
    /// UI when loading ends, and INIT_WAIT waits for the screen fade; INIT and UPDATE do no work
    /// there.
    /// </summary>
    private enum LOAD_STATE
    {
        REQ_LOAD,
        WAIT_LOAD,
        INIT,
        INIT_WAIT,
        UPDATE,

        MAX_LOAD_STATE,
        INVALID = -1,
    };

    private enum E_STATE_CREATION
    {
        E_STATE_BEFORE = 0,
        E_STATE_NOW = 1,
        E_STATE_FAIL = 2,
        E_STATE_CREATED = 3
    };

    private enum E_FADE_STATE
    {
        FADE_IN = 0,
        FADE_OUT = 1
    }

    /// <summary>
    /// Pixel layout constants; derived members are computed from earlier ones, so FRIEND_BASE_1_W
    /// is 464 - 24 = 440 and FRIEND_MRK_X is 34 + 464 - 22 - 31 = 445.
    /// </summary>
    private enum E_LAYOUT
    {
        FRIEND_BASE_0_X = 34,
        FRIEND_BASE_0_Y = 191,
        FRIEND_BASE_0_W = 464,
        FRIEND_BASE_0_H = 108,
        FRIEND_STEP = 120,

        /// <summary>
        /// Inner name strip inset 9 and 12 px from the plate corner, which gives (43, 203).
        /// </summary>
        FRIEND_BASE_1_X = FRIEND_BASE_0_X + 9,
        FRIEND_BASE_1_Y = FRIEND_BASE_0_Y + 12,
        FRIEND_BASE_1_W = FRIEND_BASE_0_W - (12 * 2),
        FRIEND_BASE_1_H = 50,

        MITAMA_FACE_X = 26,
        MITAMA_FACE_Y = 163,
        MITAMA_FACE_W = 90 + 14,
        MITAMA_FACE_H = 90 + 14,

        ATTR_X = MITAMA_FACE_X,
        ATTR_Y = MITAMA_FACE_Y,

        LEVEL_STR_X = MITAMA_FACE_X + 19,
        LEVEL_STR_Y = 370,

        MITAMA_PLATE_X = 130,
        MITAMA_PLATE_Y = 300,

        FRIEND_MRK_X = FRIEND_BASE_0_X + FRIEND_BASE_0_W - 22 - 31,
        FRIEND_MRK_Y = FRIEND_BASE_0_Y - 8,

        USER_LEVEL_X = FRIEND_BASE_0_X + 71 + 26,
        USER_LEVEL_Y = 234,

        POINT_X = USER_LEVEL_X + 104,
        POINT_Y = 234,

        TIME_X = POINT_X + 138,
        TIME_Y = POINT_Y,

        USER_NAME_X = FRIEND_BASE_0_X + 71 + 26,
        USER_NAME_Y = FRIEND_BASE_0_Y - 4,

        BACK_BTN_X = 0,
        BACK_BTN_Y = 120 - 24,

        DISP_ORDER_STR_X = 466 + 34,
        DISP_ORDER_STR_Y = 123 - 8,

        DISP_ORDER_BTN_X = 498,
        DISP_ORDER_BTN_Y = 123 + 3,
    }

    #endregion

    #region プロパティ
    /// <summary>
    /// Wraps isDispSort; ClickedOrderButton toggles it through this property after opening or
    /// closing the sort dialog.
    /// </summary>
    public bool IsDispSort
    {
        get
        {
            return isDispSort;
        }
        set
        {
            isDispSort = value;
        }
    }
    #endregion

    #region 接続あり生成

    /// <summary>
    /// 接続ありで生成
    /// </summary>
    /// <returns></returns>
    IEnumerator CreateWithConnection()
    {


        // Requests the friend data; the callbacks run later and only change eStateCreation, which
        // the loop below checks once per frame.
        NetUtil.FriendGain(CB_FRIEND_INFO_DETAIL_SUCCESS, CB_FRIEND_INFO_DETAIL_ERROR);

        while (eStateCreation == E_STATE_CREATION.E_STATE_BEFORE)
        {
            Debug.Log("Now Waiting. @ FriendMenuList");
            yield return null;
        }

        // FAIL means the error callback has already shown its dialog, so the coroutine ends
        // without building anything, and OnUpdate sees FAIL and returns CLOSE.
        if (eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
        {
            Debug.Log("State Fail. @ FriendMenuList");
            yield break;
        }
        else if (eStateCreation == E_STATE_CREATION.E_STATE_NOW)
        {
            Debug.Log("StartCreation. @ FriendMenuList");
            // Builds synchronously before CREATED is set, so by the time OnUpdate sees CREATED the
            // roots, the sorted list and the load request already exist.
            OnCreateAfterConnection();
            eStateCreation = E_STATE_CREATION.E_STATE_CREATED;
        }else
        {
            Debug.Log("Invalid State. @ FriendMenuList");
        }


        yield return null;
    }

    /// <summary>
    /// フレンド情報取得成功
    /// </summary>
    /// <param name="_proto"></param>
    /// <param name="_param"></param>
    /// <returns></returns>
    public bool CB_FRIEND_INFO_DETAIL_SUCCESS(Proto _proto, object _param)
    {
        // Turns off the loading indicator and the input block that OnCreate turned on.
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);


        // The reply goes to the shared NetUtil handler before NOW is flagged, so it is handled
        // before the coroutine goes on to read friends from DataManager.
        NetUtil.CB_FRIEND_GAIN_SUCCESS(_proto, _param);
        
        eStateCreation = E_STATE_CREATION.E_STATE_NOW;
        return true;
    }

    /// <summary>
    /// フレンド情報取得失敗
    /// </summary>
    /// <param name="_proto"></param>
    /// <param name="_param"></param>
    /// <returns></returns>
    public bool CB_FRIEND_INFO_DETAIL_ERROR(Proto _proto, object _param)
    {
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);

        // Lets the coroutine stop and lets OnUpdate close the menu.
        eStateCreation = E_STATE_CREATION.E_STATE_FAIL;


        // The error payload is cast to JSONPack for the network error dialog.
        JSONPack data = (JSONPack)_param;
        NetErrorDialog.NotifyDialog(data, null);

        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }
    #endregion

    #region 生成処理
    /// <summary>
    /// 生成処理
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="lyr">表示レイヤー</param>
	public override void OnCreate( string title ,UILayer lyr=UILayer.LAYER_MIDDLE )
    {

        // Reset so that the coroutine waits for this request's answer and not for a result left
        // from an earlier one.
        eStateCreation = E_STATE_CREATION.E_STATE_BEFORE;

        slyr = lyr;

        // The loading indicator and the disabled events stay on until one of the friend callbacks
        // clears them.
        UIManager.Instance.SetDispNowLoading(true);
        UIManager.SetEventNotification(false);

        Debug.Log("Start Coroutine @ FriendMenuList::OnCreate.");
        StartCoroutine( CreateWithConnection() );
    }

    protected void OnCreateAfterConnection()
    {
        UILayer lyr = slyr;

        //メニュールートを作成
        if (menuRoot != null)
        {
            // Any existing root is destroyed first, so a repeated build does not leave a second
            // root behind.
            Destroy(menuRoot);
        }

        // Creates menuRoot and animeRoot; the string passed here only affects the menu size.
        DecidePutInfo("FriendListRoot", lyr);
        UIManager.RelateParentChild(menuRoot, animeRoot, false);

        // The UI lists must exist before the scene is built, because SetupScrollItem calls Clear
        // on them and then fills them.
        InitObjList();

        // Copies friends from DataManager in stored order; the sort below reorders this copy.
        CreateFriendDataList();




        // Reuses a DispOrderSelect on this object or adds one; it calls back UpdateSortedUI with a
        // sorted list and calls OrderSelectClose when dismissed.
        dispSortSelect = gameObject.GetComponent<DispOrderSelect>();
        if (dispSortSelect == null)
        {
            dispSortSelect = gameObject.AddComponent<DispOrderSelect>();
        }
        dispSortSelect.SetApprovalFlag(false);
        dispSortSelect.SetExecSortCallbackFunc(UpdateSortedUI);
        dispSortSelect.SetExecCloseCallbackFunc(OrderSelectClose);


        FriendListSort sorter = gameObject.GetComponent<FriendListSort>();
        if (sorter == null)
        {
            sorter = gameObject.AddComponent<FriendListSort>();
        }
        // Applies the saved sort key and direction from VConfigData before the first page is
        // built, so page one already follows the saved order.
        List<VFriend> TempFriendList = sorter.ExecFriendListSort(friendList, VConfigData.GetFriendSort(), VConfigData.IsFriendOrder());
        friendList = TempFriendList;

        // Texture loads are queued before loadState becomes REQ_LOAD; UpdateLoadState then starts
        // loading and waits on ResourceManager before building the UI.
        RequestResourceLoad();
        loadState = LOAD_STATE.REQ_LOAD;
    }

    #endregion

    #region 生成処理

    private void RequestResourceLoad()
    {

        // One card texture request per friend, covering every page and not just the first ten.
        List<string> spriteNameList = new List<string>();
        for (int i = 0; i < friendList.Count; i++)
        {
            string spriteName = MitamaUtil.GetMitamaCard_S_FileName(friendList[i].GetFriendMitamaID());
            spriteNameList.Add(spriteName);
        }


        foreach(string name in spriteNameList)
        {
            AtlasManager.Instance.RequestResourceLoadAsync(name, AtlasManager.ResourceType.TEXTURE);
        }

    }


    private void InitUI()
    {
        // Builds the whole list while menuRoot is hidden; the open animation started from OnUpdate
        // shows it.
        InitializeScene();

        //フレンド表示ダイヤログを用意
        if (FriendInfo != null)
        {
            Destroy(FriendInfo);
        }
        // A fresh FriendInfoDialog replaces any earlier one; ClickedFriendPlate and the read
        // callback open it.
        FriendInfo = gameObject.AddComponent<FriendInfoDialog>();

        //フレンド一覧を作る
        menuRoot.SetActive(false);

        // START lets OnUpdate begin the open animation once eStateCreation is CREATED.
        menuState = STATE.START;

        if (UIManager.Instance.IsFading())
        {
            UIManager.Instance.FadeIn();
        }

        // INIT_WAIT holds loadState until the screen fade has finished.
        loadState = LOAD_STATE.INIT_WAIT;
    }

    public void InitializeScene()
    {
        // Refreshes the cached order before the scene uses it to choose the order label text.
        order = VConfigData.GetFriendSort();
        CreateFriendSelectScene();
    }
    /// <summary>
    /// Creates the empty per-slot lists; this must run before SetupScrollItem, which calls Clear on
    /// each of them.
    /// </summary>
    private void InitObjList()
    {

        //ミタマリストリストを作成しておく
        rootList                = new List<UnityEngine.GameObject>();

        baseUISprite            = new List<UISprite>();
        nameBaseUISprite        = new List<UISprite>();
        attrUISprite            = new List<UISprite>();
        stillUISprite           = new List<UISprite>();
        friendMrkUISprite       = new List<UISprite>();
        favoriteMrkUISprite     = new List<UISprite>();
        rarityUISprite          = new List<UISprite>();


        mitamaLvUILabel         = new List<UILabel>();
        userNameUILabel         = new List<UILabel>();
        userLvUILabel           = new List<UILabel>();
        timeUILabel             = new List<UILabel>();
    }


    /// <summary>
    /// 生成前処理
    /// </summary>
    /// <param name="title">タイトル</param>
    /// <param name="lyr">表示レイヤー</param>
	protected virtual void DecidePutInfo( string title, UILayer lyr )
	{
		//中心座標を作る
		UIManager manager = UIManager.Instance;
		// Center of the screen image, stored in the base-class placement fields.
		putPosX = manager.ImageWidth / 2;
		putPosY = manager.ImageHeight / 2;

		// Width grows with the title length at the default font size, with 176 as the minimum.
		menuWidth = Mathf.Max( title.Length * defaultFontSize, 176 );

		//newLineを見てあげて、改行文字が入っていたら数を数える
		int nNewLineNum = MenuBase.GetNewLineNum(title);

		//Y軸方向はメニューのラベル+ボタンのオフセット分に書き換える
		int height = (nNewLineNum+1) * defaultFontSize + 52;

		// Height is one font line per title line plus 52 for the button area, with 72 as the
		// minimum; for example one newline gives 2 × defaultFontSize + 52.
		menuHeight = Mathf.Max( height, 72 );

        // menuRoot sits at the screen center and animeRoot is its child, so widgets parented to
        // animeRoot move with it.
        UILayoutBase menuRootLayout = new UILayoutBase(lyr, UIType.UI_SPRITE,
            UILayoutBase.ScaleType.SCALE_ROOT, manager.ImageWidth / 2, manager.ImageHeight / 2, 4, 4, false);
        menuRootLayout.uiPivot = UIWidget.Pivot.Center;
        menuRoot = UIManager.Instance.CreateUIWidget(menuRootLayout);
        menuRoot.name = "FriendListRoot";

        UILayoutBase animeRootLayout = new UILayoutBase(lyr, UIType.UI_SPRITE,
            UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
        animeRootLayout.uiPivot = UIWidget.Pivot.Center;
        animeRoot = UIManager.Instance.CreateUIWidget(animeRootLayout, menuRoot);
        animeRoot.name = "FriendListAnimeRoot";

		SetDefaultTransform();
	}

    #endregion

    #region フレンドの並び替え

    /// <summary>
    /// Only rewrites the order label text from strDispOrder for the configured sort; the list
    /// itself is reordered through DispOrderSelect calling UpdateSortedUI. objOrderLabel exists
    /// only if the order was in range when the scene was built.
    /// </summary>
    public void SortFriendList()
    {
        UILabel orderLabel = objOrderLabel.GetComponent<UILabel>();
        orderLabel.text = strDispOrder[(int)VConfigData.GetFriendSort()];
    }

    #endregion


    #region フレンドリストを作成
    /// <summary>
    /// The size comes from NUM, and friendNum and friendList.Count match until RemakeFriendList
    /// changes them together.
    /// </summary>
    private void CreateFriendDataList()
    {
        friendNum = DataManager.GetVFriend().NUM;
        friendList = new List<VFriend>();
        for (int i = 0; i < friendNum; i++)
        {
            friendList.Add(DataManager.GetVFriend().GetData(i));
        }
    }
    #endregion

    #region アトラスを作る

    /// <summary>
    /// Gathers the mitama IDs of the current page, at most ten, skips slots past the end, and asks
    /// AtlasManager for an atlas of them; for example, 13 friends on page index 1 yield the IDs for
    /// friends 10 to 12.
    /// </summary>
    private UIAtlas CreateFriendMitamaAtlas()
    {

        List<int> mitamaIDList = new List<int>();

        for (int i = 0; i < ITEM_COUNT_ONE_PAGE; i++)
        {
            int currentItemNumber = currentTopItemIndex + i;
            if (friendList.Count <= currentItemNumber)
            {
                continue;
            }

            mitamaIDList.Add((int)friendList[currentItemNumber].GetFriendMitamaID());
        }

        return AtlasManager.Instance.CreateMitamaAtlas(mitamaIDList.ToArray());
    }

    #endregion
    #region フレンドがMAX数以下だったら動かなくする処理
    /// <summary>
    /// 5以下だったら動かなくする
    /// </summary>
    /// <param name="ListNum"></param>
    private void CheckListScroll(int ListNum)
    {

        // Applies only to counts of five or fewer; with more friends, the scroll view and the bar
        // are left as they are.
        if (ListNum <= MAX_DISP_NUM)
        {
            // The scroll view and the scroll-bar sprites are found by child name under the scroll
            // list object.
            Transform tfScrollView = scrollList.transform.FindChild("ListView").FindChild("ScrollView");
            if (tfScrollView != null)
            {
                UIScrollView scrollView = tfScrollView.GetComponent<UIScrollView>();
                scrollView.enabled = false;
            }

            Transform tfScrollBarBackground = scrollList.transform.FindChild("scrollbar").FindChild("Background");
            UISprite sprBg = tfScrollBarBackground.gameObject.GetComponent<UISprite>();
            sprBg.gameObject.SetActive(false);

            Transform tfScrollBarForeGround = scrollList.transform.FindChild("scrollbar").FindChild("Foreground");
            UISprite sprFg = tfScrollBarForeGround.gameObject.GetComponent<UISprite>();
            sprFg.gameObject.SetActive(false);
        }
    }
    #endregion


    #region フレンドを追加してくる

    /// <summary>
    /// Builds the plates through SetupScrollItem, which first tears down the current list view.
    /// </summary>
    private void CreateFriendList()
    {
        SetupScrollItem();
    }

    #endregion


    #region ミタママーカーの作成
    /// <summary>
    /// ミタママーカーの作成
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="parent"></param>
    /// <param name="ptOffset"></param>
    /// <param name="index"></param>
    private void CreateMitamaMarker(UILayer layer, GameObject parent, POINTS16 ptOffset, int index)
    {
        // index is a friendList index, so the rarity sprite name comes from that friend's mitama.
        int id = friendList[index].GetFriendMitamaID();

        string item = MitamaUtil.GetRarityMarkSpriteName(id);

        // The 28×28 marker sits one pixel inside the given offset and uses a top-left pivot.
        UILayoutSprite layoutSprite = new UILayoutSprite(layer, item,
            ptOffset.x + 1, ptOffset.y + 1, 28, 28, true);
        layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = UIManager.Instance.CreateSprite(layoutSprite);

        UIManager.RelateParentChild(parent, obj, false);

        // Appended in slot order along with the other per-slot lists.
        rarityUISprite.Add(obj.GetComponent<UISprite>());
    }
    #endregion

    #region フレンド一覧シーンを作る

    /// <summary>
    /// Builds the controls in a fixed order: the back and sort buttons, then the frame and scroll
    /// list, then the plates, the title with the friend count and the page controls. The plates
    /// need objBackBtn for their depth and scrollList for DestroyScrollItem, so both must exist
    /// before CreateFriendList runs.
    /// </summary>
    private void CreateFriendSelectScene()
    {
        #region 戻るボタン

        //戻るボタンを作る
        objBackBtn = CreateBackBtn("ClickedBackButton", animeRoot);

        #endregion

        #region 並び替え表示


        //並べ変えボタンを作る
        UILayoutButton labelButton = new UILayoutButton(
            UILayer.LAYER_FRONT, "com_btn_sub_00", this.gameObject, "ClickedOrderButton",
            (int)E_LAYOUT.DISP_ORDER_BTN_X, (int)E_LAYOUT.DISP_ORDER_BTN_Y, E_SE.CMN_CHOICE);
        labelButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        GameObject objSortButton = UIManager.Instance.CreateButton(labelButton);
        // The sort button is parented to menuRoot, not to animeRoot.
        UIManager.RelateParentChild(menuRoot, objSortButton, false);

        //並べ変えに関するものは全て表示範囲内にある(COM_ORDER_00 〜 COM_ORDER_11)
        if ((FriendSort)order >= FriendSort.FS_START && (FriendSort)order < FriendSort.MAX_FRIEND_SORT)
        {
            // The labels are built only for an order inside FS_START..MAX_FRIEND_SORT, which keeps
            // the strDispOrder index in range; when the order is outside that range, objOrderLabel
            // stays null.
            UILayoutLabel sortTitleLabel = new UILayoutLabel(
                UILayer.LAYER_FOREFRONT, SysMsgManager.GetMsg(E_SYS_MSG.BTN_SORT),
                18, (int)E_LAYOUT.DISP_ORDER_STR_X, (int)E_LAYOUT.DISP_ORDER_STR_Y, UILabelEffect.OUTLINE, Color.black);
            GameObject objTitleLabel = UIManager.Instance.CreateLabel(sortTitleLabel);

            UILabel titleLabel = objTitleLabel.GetComponent<UILabel>();
            titleLabel.color = UIManager.Instance.defaultWhite;

            UIManager.RelateParentChild(objSortButton, objTitleLabel, false);

            UILayoutLabel sortLabel = new UILayoutLabel(
                UILayer.LAYER_FOREFRONT, strDispOrder[(int)order], 18,
                (int)E_LAYOUT.DISP_ORDER_STR_X, (int)E_LAYOUT.DISP_ORDER_STR_Y + 20, UILabelEffect.OUTLINE, Color.black);
            // Kept so that SortFriendList can refresh the text after the sort dialog closes.
            objOrderLabel = UIManager.Instance.CreateLabel(sortLabel);

            UILabel orderLabel = objOrderLabel.GetComponent<UILabel>();
            orderLabel.color = UIManager.Instance.defaultWhite;

            UIManager.RelateParentChild(objSortButton, objOrderLabel, false);
        }

        #endregion

        //ここにフレンドリスト
        //背景のフレーム
        UILayoutSprite sprFrame = new UILayoutSprite(
    UILayer.LAYER_MIDDLE, "com_win_hanyou" , 0 + 540 / 2, 167 + 662 /2 , 540, 662, false);
        sprFrame.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

        // Sliced frame sprite of 540×662 centered at (270, 498) behind the list.
        GameObject objFrame = UIManager.Instance.CreateSprite(sprFrame, null, UISprite.Type.Sliced);

        UIManager.RelateParentChild(animeRoot, objFrame, false);

        //スクロールリストを作る
        int itemW = (int)E_LAYOUT.FRIEND_BASE_0_W;
        int itemH = (int)E_LAYOUT.FRIEND_BASE_0_H;

        // リストの大きさ
        int listX = 31;
        int listY = (int)E_LAYOUT.FRIEND_BASE_0_Y;
        int listW = itemW + 17;
        // For example, the list is 108 × 5 + 43 = 583 px tall and 464 + 17 = 481 px wide, so the
        // layout center passed below is (31 + 240, 191 + 291) = (271, 482).
        int listH = itemH * 5 + 43;



    UILayoutScrollList scLayout = new UILayoutScrollList(UILayer.LAYER_MIDDLE,
             UIDirection.VERTICAL, listX + listW / 2, listY + listH / 2, listW, listH, itemW, itemH, false,0,false );

        // This first list view exists so that DestroyScrollItem has a scrollList to clear;
        // SetupScrollItem destroys it and creates a replacement with the same layout.
        objScrollListView = UIManager.Instance.CreateScrollList(scLayout);

        scrollList = objScrollListView.GetComponent<UIScrollList>();

        UIManager.RelateParentChild(animeRoot, objScrollListView, false);


        CreateFriendList();

        // Runs on the replacement list built by SetupScrollItem, because scrollList was reassigned
        // there.
        scrollList.DispStart();
        CheckListScroll(rootList.Count);
        // The title shows the player's friend count and friend limit; CallbackClose rewrites it
        // after the detail dialog closes.
        string title = String.Format(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_FRIEND_LIST_NUM)
                    , DataManager.GetVPlayer().FriendNum, DataManager.GetVPlayer().FriendLimit);
        GameObject objTitle = CreateTitle(title, menuRoot);
        labelTitle = objTitle.GetComponentInChildren<UILabel>();

        // Built last, because its UpdatePageDisp call needs objLabelPageNum and the four buttons
        // to exist.
        CreatePageDisp();
    }
    #endregion
    #region SetupScrollItem

    /// <summary>
    /// Clears every per-slot list so that indexes restart at zero, then destroys the list view
    /// object; scrollList must be non-null on entry.
    /// </summary>
    private void DestroyScrollItem()
    {
        scrollList.Clear();

        rarityUISprite.Clear();
        mitamaLvUILabel.Clear();
        attrUISprite.Clear();
        stillUISprite.Clear();
        userNameUILabel.Clear();
        timeUILabel.Clear();
        userLvUILabel.Clear();
        favoriteMrkUISprite.Clear();
        friendMrkUISprite.Clear();
        nameBaseUISprite.Clear();
        baseUISprite.Clear();
        rootList.Clear();
        Destroy(objScrollListView);

    }

    /// <summary>
    /// Rebuilds the plates for slots 0..9 of the current page, which are friendList indexes
    /// currentTopItemIndex to currentTopItemIndex + 9, stopping at friendNum. Each plate gets a
    /// base button, a name strip, markers, the level, the last-play time, the name, and a mitama
    /// button with rarity and attribute overlays and a level label; the plate is then registered
    /// with the new scroll list.
    /// </summary>
    private void SetupScrollItem()
    {
        //リストを再生成しなければいけない場合もあるため、消す処理を入れる。
        DestroyScrollItem();


        // リストの大きさ
        int itemW = (int)E_LAYOUT.FRIEND_BASE_0_W;
        int itemH = (int)E_LAYOUT.FRIEND_BASE_0_H;
        int listX = 31;
        // Same geometry as in CreateFriendSelectScene, so the rebuilt list covers the same
        // rectangle.
        int listY = 191;
        int listW = itemW + 17;
        int listH = itemH * 5 + 43;



        UILayoutScrollList scLayout = new UILayoutScrollList(UILayer.LAYER_MIDDLE,
            UIDirection.VERTICAL, listX + listW / 2, listY + listH / 2, listW, listH, itemW, itemH, false, 0, false);

        objScrollListView = UIManager.Instance.CreateScrollList(scLayout);

        scrollList = objScrollListView.GetComponent<UIScrollList>();

        UIManager.RelateParentChild(animeRoot, objScrollListView, false);

        UISprite sprBackBtn = objBackBtn.GetComponentInChildren<UISprite>();
        // The depth of every plate part is an offset from the depth of the back button sprite.
        int baseDepth = sprBackBtn.depth;
        UILayer baseLayer = UILayer.LAYER_MIDDLE;                           //!< ダイアログ生成レイヤー

        for (int i = 0; i < ITEM_COUNT_ONE_PAGE; i++)
        {
            int currentItemNumber = currentTopItemIndex + i;
            // Slots past the last friend are skipped; because the index grows with i, skipped
            // slots come only at the end, and the per-slot lists stay aligned with i.
            if (friendNum <= currentItemNumber)
            {
                continue;
            }


            //フレンド情報を取り出しておく
            RECTS16 boundsItemBase = new RECTS16(244 + 22, 245, (int)E_LAYOUT.FRIEND_BASE_0_W, (int)E_LAYOUT.FRIEND_BASE_0_H);

            GameObject plate = new GameObject("FriendPlate");

            VFriend vfriend = friendList[currentItemNumber];

            // Depth bands per slot i (0..9): base +i, name strip +11+i, icons +22+i, mitama button
            // +33+i, attribute ring +44+i, text +66+i. With at most ten slots the bands never
            // overlap; for example, slot 9 has its base at +9 and its strip at +20.
            int baseBaseDepth = baseDepth + i;
            int textBaseDepth = baseDepth + 10 + 1 + i;
            int iconBaseDepth = baseDepth + 22 + i;
            int makerDepth = baseDepth + 33 + i;
            int barDepth = baseDepth + 44 + i;
            int textDepth = baseDepth + 66 + i;


            // The plate bounds form a center rectangle, so the top-left corner is (266 - 232, 245
            // - 54) = (34, 191); every part below is offset from that corner, and every slot uses
            // the same coordinates.
            POINTS16 ptBasePos = new POINTS16(
                (short)(boundsItemBase.x - boundsItemBase.w / 2),
                (short)(boundsItemBase.y - boundsItemBase.h / 2)
            );
            int id = vfriend.GetFriendMitamaID();
            GameObject objBase = null;


            // The plate base is a button that sends ClickedFriendPlate to this object.
            UILayoutButton baseUILayoutButton = new UILayoutButton(baseLayer,
                                "com_prt_friend_base", this.gameObject, "ClickedFriendPlate", boundsItemBase,true, E_SE.CMN_CHOICE);

            ////:基盤スプライトの作成          // 基盤
            baseUILayoutButton.EffectType = UIButtonEffect.EffectType.START;
            objBase = UIManager.Instance.CreateButton(baseUILayoutButton, null, UISprite.Type.Sliced);
            // Named by slot number so that ClickedFriendPlate can parse the slot back from the
            // clicked object.
            objBase.name = i.ToString();
            UISprite sprBase = objBase.GetComponentInChildren<UISprite>();

            // Tinted with the mitama's attribute color; hover and pressed use the same color, so
            // the tint does not change on touch.
            Color attrColor = FriendUtil.GetAttrColor(id);

            sprBase.color = attrColor;
            sprBase.depth = baseBaseDepth;

            UIButton btn = objBase.GetComponent<UIButton>();
            btn.hover = attrColor;
            btn.pressed = attrColor;

            //プレートのtransformを更新して、親にする親は直接バインドしてない。
            plate.transform.parent = objBase.transform.parent;
            // An empty plate object takes objBase's former parent and becomes objBase's parent, so
            // the scroll list handles one root per slot that holds all the parts.
            plate.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            plate.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            objBase.transform.parent = plate.transform;

            baseUISprite.Add(sprBase);

            //名前のベース          // 名前表示部後ろ
            UILayoutSprite namebaseSprLayout = new UILayoutSprite(
                UILayer.LAYER_MIDDLE, "com_prt_friend_base_01",
                ptBasePos.x + 12, ptBasePos.y + 12,
                (int)E_LAYOUT.FRIEND_BASE_1_W, (int)E_LAYOUT.FRIEND_BASE_1_H, true);
            namebaseSprLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject namebaseSprObj = UIManager.Instance.CreateSprite(namebaseSprLayout, null, UISprite.Type.Sliced);
            UISprite namebaseSpr = namebaseSprObj.GetComponentInChildren<UISprite>();
            namebaseSpr.depth = textBaseDepth;
            UIManager.RelateParentChild(objBase, namebaseSprObj, false);
            nameBaseUISprite.Add(namebaseSpr);

            //フレンド         // 下部フレンド表示
            UILayoutSprite markerSprLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE,
                "com_mrk_friend",
                ptBasePos.x + 389, ptBasePos.y + 22, true);
            markerSprLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject markerSprObj = UIManager.Instance.CreateSprite(markerSprLayout);
            UISprite markerSpr = markerSprObj.GetComponentInChildren<UISprite>();
            markerSpr.depth = iconBaseDepth;
            UIManager.RelateParentChild(objBase, markerSprObj, false);
            friendMrkUISprite.Add(markerSpr);
            //＋ お気に入り済みかどうか(今のところ毎回生成している)
            UILayoutSprite favorite_icon_sprLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE,
                "com_icon_favorite",
                ptBasePos.x + 389 + 22, ptBasePos.y + 22 - 16, true);
            favorite_icon_sprLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject favorite_icon_sprObj = UIManager.Instance.CreateSprite(favorite_icon_sprLayout);
            UISprite favorite_icon_spr = favorite_icon_sprObj.GetComponentInChildren<UISprite>();
            favorite_icon_spr.depth = iconBaseDepth;
            UIManager.RelateParentChild(objBase, favorite_icon_sprObj, false);
            favoriteMrkUISprite.Add(favorite_icon_spr);
            // The favorite icon is created for every friend and hidden for friends who are not
            // favorites.
            if (!vfriend.GetFavoriteF())
            {
                favorite_icon_sprObj.SetActive(false);
            }

            ////:パラメーターベースの作成     // 下部6つの出っ張り
            RECTS16 freamBasePos = new RECTS16(ptBasePos.x, ptBasePos.y,
                boundsItemBase.w, boundsItemBase.h);
            // Draws the parameter strips for a list plate under objBase.
            FriendUtil.CreateParamBase(UILayer.LAYER_MIDDLE, freamBasePos, FriendUtil.E_TYPE.FRIEND_LIST, objBase);

            // The stored level is shown plus one.
            string userLvStr = string.Format(
                SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_LEVEL),
                vfriend.GetFriendLevel() + 1
            );
            int userLvFontSize = 18;

            // The label is left-pivoted, with its vertical center at y + 73 + 9 - 1 for the 18 px
            // font.
            POINTS16 ptUserLvLabelPos = new POINTS16(
                (short)(ptBasePos.x + 111),
                (short)(ptBasePos.y + 73 + (int)userLvFontSize / 2 - 1)
                );

            //フレンド人物LV         // ★&userLV表示
            UILayoutLabel userLvLabelLayout = new UILayoutLabel(
                UILayer.LAYER_MIDDLE, userLvStr, 18,
                ptUserLvLabelPos);
            userLvLabelLayout.uiPivot = UIWidget.Pivot.Left;
            GameObject objUserLvLabel = UIManager.Instance.CreateLabel(userLvLabelLayout);
            UILabel userLvUILabel = objUserLvLabel.GetComponent<UILabel>();
            userLvUILabel.color = Color.white;
            userLvUILabel.depth = textDepth;
            objUserLvLabel.transform.parent = objBase.transform;
            this.userLvUILabel.Add(userLvUILabel);

            //最後にプレイした日時の作成          // プレイ時間表示
            TimeSpan sa = DateTime.Now - vfriend.GetFriendPlayTime();
            String timeStr = string.Empty;
            // Picks the coarsest unit that applies: 30 days or more uses a fixed message, and
            // otherwise days, then hours, then minutes are used. For example, 2 days 5 hours shows
            // 2 days, and 0 days 3 hours 10 minutes shows 3 hours.
            if (sa.Days >= 30)
            {
                timeStr = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_00); //30日以上前
            }
            else if (sa.Days >= 1)
            {
                timeStr = String.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_01), sa.Days); //n日前
            }
            else if (sa.Hours >= 1)
            {
                timeStr = String.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_02), sa.Hours); //n時間前
            }
            else
            {
                timeStr = String.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SUKETTO_LASTPLAY_03), sa.Minutes); //n分前
            }


            POINTS16 ptPlayTimeLabelPos = new POINTS16(
               (short)(ptBasePos.x + 215),
               (short)(ptBasePos.y + 82 - 1)
               );

            UILayoutLabel playTimeLabelLayout = new UILayoutLabel(
                UILayer.LAYER_MIDDLE, timeStr,
                18, ptPlayTimeLabelPos);
            playTimeLabelLayout.uiPivot = UIWidget.Pivot.Left;
            GameObject objPlayTimeLabel = UIManager.Instance.CreateLabel(playTimeLabelLayout);

            UILabel playTimeUILabel = objPlayTimeLabel.GetComponent<UILabel>();
            playTimeUILabel.color = Color.white;
            playTimeUILabel.depth = textDepth;
            UIManager.RelateParentChild(objBase, objPlayTimeLabel, false);
            timeUILabel.Add(playTimeUILabel);

            //フレンド名         // フレンド名の表示
            String name = vfriend.GetFriendName();
            int nameFontSize = 24;

            // The name label's center sits half the 24 px font below y + 26, which is y + 38.
            POINTS16 ptUserNameLabelPos = new POINTS16(
               (short)(ptBasePos.x + 111),
               (short)(ptBasePos.y + 26 + (int)nameFontSize / 2)
               );
            UILayoutLabel nameLabelLayout = new UILayoutLabel(
                UILayer.LAYER_MIDDLE, name, (int)nameFontSize, ptUserNameLabelPos);
            nameLabelLayout.uiPivot = UIWidget.Pivot.Left;
            GameObject objNameLabel = UIManager.Instance.CreateLabel(nameLabelLayout);

            UILabel nameUILabel = objNameLabel.GetComponentInChildren<UILabel>();
            nameUILabel.depth = textDepth;
            objNameLabel.transform.parent = objBase.transform;
            userNameUILabel.Add(nameUILabel);

            //ミタマのボタンを作る
            GameObject objStill = null;

            // The mitama button uses the small still sprite from its own atlas and sends
            // ClickedMitamaStillButton.
            String spriteName = MitamaUtil.GetMitama_S_FileName(id);

            UILayoutButton stillUILayoutButton = new UILayoutButton(baseLayer, spriteName, this.gameObject, "ClickedMitamaStillButton",
        ptBasePos.x + 6 + 6, ptBasePos.y + 2 + 4, 94, 94, E_SE.CMN_CHOICE);
            stillUILayoutButton.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(spriteName);
            stillUILayoutButton.uiPivot = UIWidget.Pivot.TopLeft;
            stillUILayoutButton.EffectType = UIButtonEffect.EffectType.START;

            objStill = UIManager.Instance.CreateButton(stillUILayoutButton);
            // Uses the same slot-number naming as the base, so ClickedMitamaStillButton can parse
            // it.
            objStill.name = i.ToString();
            objStill.transform.parent = objBase.transform;       // 親フレーム


            UISprite sprTmp = objStill.GetComponentInChildren<UISprite>();
            sprTmp.depth = makerDepth;
            stillUISprite.Add(sprTmp);

            //マーカーを作る
            CreateMitamaMarker(UILayer.LAYER_MIDDLE, objStill,
                new POINTS16((short)stillUILayoutButton.PosX, (short)stillUILayoutButton.PosY), currentItemNumber);

            // A 104×104 ring rectangle whose corner is at (x + 7, y + 1) from the plate corner.
            RECTS16 boundsMitama = new RECTS16(
                (short)(ptBasePos.x + 1 + 6),
                (short)(ptBasePos.y - 3 + 4),
                (short)(104),
                (short)(104)
            );

            FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
            Attribute attr = arrayMitama.GetAttribute(id);
            // 属性
            UILayoutSprite attrSprLayout = null;
            // The attribute selects one of three ring sprites.
            switch (attr)
            {
                case Attribute.ATT_START:         // 始
                    {
                        attrSprLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_00",
                                                boundsMitama, true);
                    }
                    break;
                case Attribute.ATT_TOTSU:          // 凸
                    {
                        attrSprLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_01",
                                                boundsMitama, true);
                    }
                    break;
                case Attribute.ATT_SAI:            // 彩
                    {
                        attrSprLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_circle_02",
                                                boundsMitama, true);
                    }
                    break;
                default:
                    Debug.LogError("Attribute Value Error");
                    break;
            }

            attrSprLayout.uiPivot = UIWidget.Pivot.TopLeft;
            GameObject objTmp = UIManager.Instance.CreateSprite(attrSprLayout);
            UISprite sprAttrTmp = objTmp.GetComponentInChildren<UISprite>();
            sprAttrTmp.depth = barDepth;
            objTmp.transform.parent = objStill.transform;
            attrUISprite.Add(sprAttrTmp);


            //ミタマのレベルをラベルをつける
            string mitamaLvStr = "";
            // The initial label uses the stored level plus one; ChangeInfoStr at the end of the
            // rebuild replaces this text.
            mitamaLvStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) + (vfriend.GetFriendMitamaLevel() + 1);

            POINTS16 posLabel = new POINTS16(
                (short)(ptBasePos.x + 74 + 6),
                (short)(ptBasePos.y + 72 + 16 + 4)
                );

            UILayoutLabel mitamaLvLabelLayout = new UILayoutLabel(
                UILayer.LAYER_MIDDLE, mitamaLvStr, 16,
                posLabel, UILabelEffect.OUTLINE, Color.black);
            // Right-pivoted, so the text ends at x + 80.
            mitamaLvLabelLayout.uiPivot = UIWidget.Pivot.Right;
            GameObject objMitamaLvLabel = UIManager.Instance.CreateLabel(mitamaLvLabelLayout);

            UILabel mitamaLvUILabel = objMitamaLvLabel.GetComponent<UILabel>();
            mitamaLvUILabel.color = Color.white;
            mitamaLvUILabel.alpha = 1.0f;

            mitamaLvUILabel.depth = textDepth;
            //topの大きさをlabelの100%に変えてから子にする。

            Vector3 vl = objMitamaLvLabel.transform.localScale;
            // Narrows only the x scale to 80 percent before parenting.
            objMitamaLvLabel.transform.localScale = new Vector3(vl.x * 0.8f, vl.y, vl.z);

            UIManager.RelateParentChild(objStill, objMitamaLvLabel, false);
            this.mitamaLvUILabel.Add(mitamaLvUILabel);

            // The first plate is attached by setting its transform parent directly, and later
            // plates through RelateParentChild.
            if (i == 0)
            {
                plate.transform.parent = animeRoot.transform;
            }
            else
            {
                UIManager.RelateParentChild(animeRoot, plate, false);
            }

            //リストにアイテムを追加
            scrollList.AddItem(plate);
            rootList.Add(plate);
        }

        // Rewrites each mitama label for the active sort and isDispLv, so a rebuilt page shows the
        // same kind of value as before.
        ChangeInfoStr();
    }

    #endregion
    #region フレンドリストを作り直す処理
    /// <summary>
    /// ミタマリストを作り直す
    /// 消しているため
    /// </summary>
    /// <param name="isDelete">切断状態かどうかを示す</param>
    private void RemakeFriendList(bool isDelete)
    {
        // Rebuilds the copy from DataManager; a deletion lowers friendNum by one, so only the
        // first friendNum stored entries are read. FriendInfoDialog receives this method as its
        // callback for rebuilding the list.
        friendList.Clear();
        if (isDelete)
        {
            friendNum--;
        }
        
        for(int i=0; i< friendNum;i++)
        {
            friendList.Add(DataManager.GetVFriend().GetData(i));
        }

        FriendListSort sorter = gameObject.GetComponent<FriendListSort>();
        if (sorter == null)
        {
            sorter = gameObject.AddComponent<FriendListSort>();
        }
        List<VFriend> TempFriendList = sorter.ExecFriendListSort(friendList, VConfigData.GetFriendSort(), VConfigData.IsFriendOrder());
        friendList = TempFriendList;
        // Re-sorts with the saved config and rebuilds page one through UpdateSortedUI.
        UpdateSortedUI(friendList);
        // Checks the scroll lock again, this time with the full friend count.
        CheckListScroll(friendList.Count);
    }
    #endregion

    #region (フレンドを並び替えた段に呼び出される)
    //並べ替えた子どもを受け取る
    private void UpdateSortedUI(List<VFriend> sortedList)
    {
        // Takes the sorted list from the sort dialog or from RemakeFriendList and goes back to the
        // first page.
        friendList = sortedList;
        currentPageIndex = 0;
        currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;
        

        // The plates must be rebuilt first, because DispStart, CheckListScroll and ChangeInfoStr
        // all work on the new list view and the refilled per-slot lists.
        SetupScrollItem();

        scrollList.DispStart();
        CheckListScroll(rootList.Count);

        UpdatePageDisp();
        ChangeInfoStr();
    }
    #endregion

    #region ミタママーカーのアップデート
    /// <summary>
    /// ミタママーカーのアップデート
    /// </summary>
    /// <param name="index"></param>
    private void UpdateMitamaMarker(int index)
    {
        int id = friendList[index].GetFriendMitamaID();

        string item = MitamaUtil.GetRarityMarkSpriteName(id);


        // Changes only the sprite name of the existing marker; no object is created.
        rarityUISprite[index].spriteName = item;
    }
    #endregion


    #region 戻るボタンをクリックしたときの処理

    private void PushBack()
    {


        // Closes the menu only in NORMAL state; back presses in other states do nothing here.
        if (menuState == STATE.NORMAL)
        {
            OnClose(ANIME.INVALID, "CloseAnimeEnd");
        }
    }

    #endregion

    #region デッキ並べ変えボタンクリック時のコールバック関数
    /// <summary>
    /// デッキ並べ変えボタンクリック時
    /// </summary>
    private void ClickedOrderButton()
    {
        // Opening passes the current friendList to the dialog for sorting; the next tap destroys
        // the dialog and refreshes the order label.
        if (!isDispSort)
        {
            dispSortSelect.Initialize(friendList, true);
        }
        else
        {
            //ソート変更時
            dispSortSelect.DestroyObject();
            SortFriendList();
        }
        IsDispSort = IsDispSort ? false : true;
        // The close callback is registered again on every tap.
        dispSortSelect.SetExecCloseCallbackFunc(OrderSelectClose);
    }

    #endregion

    #region FriendPlateをクリックしたときの処理

    private void ClickedFriendPlate(UnityEngine.GameObject obj)
    {
        //表示中だったら無視
        if (isDispFriendInfo)
            return;

        // The slot number from the object name plus the page's first index gives the friendList
        // index; for example, slot 3 on page index 1 is friend 13.
        int tmp = int.Parse(obj.name);
        int currentItemNumber = currentTopItemIndex + tmp;

        // Ignores a slot beyond the current friend count, for example after RemakeFriendList has
        // lowered friendNum.
        if (friendNum <= currentItemNumber)
        {
            return;
        }

        //押したタプレートの番号が現在押されている
        nNowProcessID = currentItemNumber;
        VFriend tmpFriend = friendList[currentItemNumber];

        // Friends flagged as new go through a FriendRead request while the screen is faded out,
        // and the dialog opens in CB_FRIEND_INFO_READ_SUCCESS; other friends open the dialog at
        // once.
        if (tmpFriend.GetNewF() == true)
        {
            UIManager.Instance.FadeOut();
            NetUtil.FriendRead(friendList[nNowProcessID].GetFriendPlayerID(),
                CB_FRIEND_INFO_READ_SUCCESS, CB_FRIEND_INFO_READ_ERROR);
        }
        else
        {
            FriendInfo.OnCreate(RemakeFriendList, CallbackClose, tmpFriend, UILayer.LAYER_FRONT);
            FriendInfo.OnOpen(ANIME.SPREAD);
        }
        // Set on both paths, so taps are also blocked while the request is pending.
        isDispFriendInfo = true;
    }

    /// <summary>
    /// FriendInfoDialog calls this when it closes; the default false allows plate taps again, and
    /// the title is refreshed because the friend count may have changed.
    /// </summary>
    private void CallbackClose(bool b = false)
    {
        isDispFriendInfo = b;
        labelTitle.text = String.Format(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_FRIEND_LIST_NUM), DataManager.GetVPlayer().FriendNum, DataManager.GetVPlayer().FriendLimit);
    }

    /// <summary>
    /// フレンド情報取得成功
    /// </summary>
    /// <param name="_proto"></param>
    /// <param name="_param"></param>
    /// <returns></returns>
    public bool CB_FRIEND_INFO_READ_SUCCESS(Proto _proto, object _param)
    {
        UIManager.Instance.FadeIn();


        // nNowProcessID selects the same friend that was tapped.
        FriendInfo.OnCreate(RemakeFriendList, CallbackClose, friendList[nNowProcessID], UILayer.LAYER_FRONT);
        FriendInfo.OnOpen(ANIME.SPREAD);


        return NetUtil.CB_FRIEND_READ_SUCCESS(_proto, _param);
    }

    /// <summary>
    /// フレンド情報取得失敗
    /// </summary>
    /// <param name="_proto"></param>
    /// <param name="_param"></param>
    /// <returns></returns>
    public bool CB_FRIEND_INFO_READ_ERROR(Proto _proto, object _param)
    {
        UIManager.Instance.FadeIn();

        JSONPack data = (JSONPack)_param;

        // That result code shows a confirm dialog and allows plate taps again; any other failure,
        // including a null payload, offers a retry and leaves plate taps blocked.
        if (data != null && data.m_result == 19)   //まだフレンド状態でないとクライアント側は思って失敗が帰ってきた時
        {
            UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.OTHER_FRIEND_ERROR_NOT_FRIEND_NOW), null);
            isDispFriendInfo = false;
        }
        else
        {
            NetErrorDialog.RetryYesNoDialog(data, ResultNetErrorFriendInfoYesNo);
        }

        // Both branches return the common failure handler's result.
        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }
    /// <summary>
    /// YesNoダイヤログのコールバック
    /// </summary>
    /// <param name="isYes">はいを選択したか</param>
    private void ResultNetErrorFriendInfoYesNo(bool isYes)
    {
        // Yes repeats the same FriendRead for nNowProcessID; No requests the start scene.
        if (isYes)
        {
            UIManager.Instance.FadeOut();
            NetUtil.FriendRead(friendList[nNowProcessID].GetFriendPlayerID(),
CB_FRIEND_INFO_READ_SUCCESS, CB_FRIEND_INFO_READ_ERROR);
        }
        else
        {
            SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
        }
    }
    #endregion

    #region ミタマの立ち絵ボタンをクリックしたときの処理
    private void ClickedMitamaStillButton(UnityEngine.GameObject obj)
    {
        // Same slot-to-index conversion as in ClickedFriendPlate.
        int tmp = int.Parse(obj.name);
        int currentItemNumber = currentTopItemIndex + tmp;

        if (friendNum <= currentItemNumber)
        {
            return;
        }


        VFriend friend = friendList[currentItemNumber];
        int id = friend.GetFriendMitamaID();
        MitamaLevel level = (MitamaLevel)friend.GetFriendMitamaLevel();

        mitamaInfo = gameObject.GetComponent<MitamaInformation>();
        if (mitamaInfo == null)
        {
            mitamaInfo = gameObject.AddComponent<MitamaInformation>();
        }

        // The stamina and attack passed to the dialog include the passive bonus for the awakening
        // count, matching what ChangeInfoStr shows for those sorts.
        int addStamina = MitamaUtil.GetPassiveParam(friend.GetFriendMitamaID(), friend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_02);
        int addAttack = MitamaUtil.GetPassiveParam(friend.GetFriendMitamaID(), friend.GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_01);

        // ClickedBackButton is the dialog's back callback, so a back press there takes the
        // isDispInfo branch.
        objMitamaInfo = mitamaInfo.CreateMitamaInfo(E_CALLER_SCENE.JOB_SELECT, id, level,
            (uint)(friend.GetFriendStamina() + addStamina),
            (uint)(friend.GetFriendAttack() + addAttack),
            (uint)friend.GetFriendSpeed(),
            (uint)friend.GetFriendCost(),
            (uint)friend.GetFriendAwakeCount(),
            UILayer.LAYER_FOREFRONT, true, 0ul,
            ClickedBackButton, null);

        isDispInfo = true;
    }
    #endregion

    /// <summary>
    /// Handles back presses in priority order: an open sort dialog first, then the mitama info
    /// dialog, and only then the menu itself when it is in NORMAL state.
    /// </summary>
    private void ClickedBackButton()
    {
        if (IsDispSort)
        {
            dispSortSelect.DestroyObject();
            SortFriendList();
            IsDispSort = false;
        }
        else if (isDispInfo)
        {
            if (mitamaInfo != null)
            {
                // FinishMitamaInfoOutAnime is passed as the finalize callback and destroys the
                // info object.
                mitamaInfo.OnFinalize(FinishMitamaInfoOutAnime);
            }

            isDispInfo = false;
        }
        else if (menuState == STATE.NORMAL)
        {
            OnClose(ANIME.INVALID, "CloseAnimeEnd");
        }
    }

    #region ソートダイヤログを閉じた場合
    /// <summary>
    /// DispOrderSelect calls this when the dialog is dismissed; it does the same teardown as the
    /// back-button branch, but only while the dialog is marked open.
    /// </summary>
    private void OrderSelectClose()
    {
        if (IsDispSort)
        {
            dispSortSelect.DestroyObject();
            SortFriendList();
            IsDispSort = false;
        }
    }
    #endregion

    #region ミタマ情報表示終了
    private void FinishMitamaInfoOutAnime()
    {
        // Destroys the info object and its card atlas, then resets the reference and the flag.
        Destroy(objMitamaInfo);
        mitamaInfo.DestroyCardAtlas();

        objMitamaInfo = null;
        isDispInfo = false;
    }
    #endregion

    #region インデックスを取得
    /// <summary>
    /// Linear search that returns the first matching position; an absent ID also returns 0, so a
    /// result of 0 cannot tell a match at the front from a miss.
    /// </summary>
    private int GetArrayIndex(int id)
    {
        for (int i = 0; i < mitamaID.Length; i++)
        {
            if (mitamaID[i] == id)
            {
                return i;
            }
        }
        return 0;
    }
    #endregion

    #region パワーオブジェ生成
    /// <summary>
    /// ミタマのパワーオプジェのベースを生成
    /// </summary>
    /// <param name="index"></param>
    /// <param name="parentObj"></param>
    private void CreateParamBase(int index, GameObject parentObj = null)
    {
        // Three strips per row at fixed x positions with widths 100, 135 and 135; y steps by
        // FRIEND_STEP, so index 2 gives y = 230 + 240 = 470.
        RECTS16[] parambase = {
            new RECTS16(126, (short)(230 + index * (int)E_LAYOUT.FRIEND_STEP), 100, 26),
            new RECTS16(230, (short)(230 + index * (int)E_LAYOUT.FRIEND_STEP), 135, 26),
            new RECTS16(369, (short)(230 + index * (int)E_LAYOUT.FRIEND_STEP), 135, 26)
        };

        for (int i = 0; i < parambase.Length; i++)
        {
            UILayoutSprite sprLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", parambase[i], true);
            GameObject objSprite = UIManager.Instance.CreateSprite(sprLayout);

            UISprite sprite = objSprite.GetComponent<UISprite>();
            sprite.color = Color.white;
            // White at 15 percent alpha.
            sprite.alpha = 0.15f;

            // Without a parent, the sprites are left unparented here.
            if (parentObj != null)
            {
                UIManager.RelateParentChild(parentObj, objSprite, false);
            }
        }
    }
    #endregion
    #region ステータス表示変更
    /// <summary>
    /// 情報表示文を
    /// </summary>
    private void ChangeInfoStr()
    {
        // Reads the sort again because the sort dialog may have changed it.
        order = VConfigData.GetFriendSort();
        // Each stat sort writes the stat when isDispLv is false and the level otherwise; any other
        // sort shows the level in every slot.
        switch (order)
        {
            case FriendSort.FS_STAMINA:
                for (int i=0; i< ITEM_COUNT_ONE_PAGE;i++)
                {
                    int currentItemNumber = currentTopItemIndex + i;

                    if (friendNum <= currentItemNumber)
                    {
                        continue;
                    }
                    if (!isDispLv)
                    {
                        // Stamina plus the passive bonus from awakening, as in the info dialog.
                        int steminaAdd = MitamaUtil.GetPassiveParam(friendList[currentItemNumber].GetFriendMitamaID(), friendList[currentItemNumber].GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_02);
                        mitamaLvUILabel[i].text = (friendList[currentItemNumber].GetFriendStamina() + steminaAdd).ToString();
                    }
                    else
                    {
                        SetLevelStr(i);
                    }
                }

                break;
            case FriendSort.FS_ATTACK:
                for (int i=0;i < ITEM_COUNT_ONE_PAGE; i++)
                {

                    int currentItemNumber = currentTopItemIndex + i;

                    if (friendNum <= currentItemNumber)
                    {
                        continue;
                    }

                    if (!isDispLv)
                    {
                        int addAttack = MitamaUtil.GetPassiveParam(friendList[currentItemNumber].GetFriendMitamaID(), friendList[currentItemNumber].GetFriendAwakeCount(), PassiveSkillType.PST_TYPE_01);
                        mitamaLvUILabel[i].text = (friendList[currentItemNumber].GetFriendAttack() + addAttack).ToString();
                    }
                    else
                    {
                        SetLevelStr(i);
                    }
                }

                break;
            case FriendSort.FS_SPEED:
                for (int i=0;i< ITEM_COUNT_ONE_PAGE; i++)
                {
                    int currentItemNumber = currentTopItemIndex + i;

                    if (friendNum <= currentItemNumber)
                    {
                        continue;
                    }


                    if (!isDispLv)
                    {
                        // Speed is shown as a label string from MitamaUtil, not as a number.
                        mitamaLvUILabel[i].text = MitamaUtil.GetMitamaSpeedLabel((int)friendList[currentItemNumber].GetFriendMitamaID());
                    }
                    else
                    {
                        SetLevelStr(i);
                    }
                }

                break;
            case FriendSort.FS_COST:
                for (int i=0;i < ITEM_COUNT_ONE_PAGE; i++)
                {
                    int currentItemNumber = currentTopItemIndex + i;

                    if (friendNum <= currentItemNumber)
                    {
                        continue;
                    }

                    if (!isDispLv)
                    {
                        int id = friendList[currentItemNumber].GetFriendMitamaID();
                        mitamaLvUILabel[i].text = DataManager.GetArrayMitama().GetCost(id).ToString();
                    }
                    else
                    {
                        SetLevelStr(i);
                    }
                }

                break;
            case FriendSort.FS_RARITY:
                for (int i=0;i < ITEM_COUNT_ONE_PAGE; i++)
                {
                    int currentItemNumber = currentTopItemIndex + i;

                    if (friendNum <= currentItemNumber)
                    {
                        continue;
                    }

                    if (!isDispLv)
                    {
                        int id = friendList[currentItemNumber].GetFriendMitamaID();
                        // Rarity is shown one-based, so a stored 0 shows as 1.
                        mitamaLvUILabel[i].text = ((int)DataManager.GetArrayMitama().GetRarity(id) + 1).ToString();
                    }
                    else
                    {
                        SetLevelStr(i);
                    }
                }
                break;
            default:
                
                // SetLevelStr checks its own bounds, so this loop can cover all ten slots.
                for(int i=0;i < ITEM_COUNT_ONE_PAGE; i++)
                {
                    SetLevelStr(i);
                }
                break;
        }
    }
    #endregion
    #region ミタマのレベル文字を設定
    /// <summary>
    /// レベル表記の設定
    /// </summary>
    /// <param name="index"></param>
    private void SetLevelStr(int index)
    {
        // Returns for slots past the last friend and leaves the label unchanged.
        int currentItemNumber = currentTopItemIndex + index;

        if (friendNum <= currentItemNumber)
        {
            return;
        }

        int id = friendList[currentItemNumber].GetFriendMitamaID();
        int limitMitamaLevel = DataManager.GetArrayMitama().GetLevelMax(id);

        VFriend vfriend = friendList[currentItemNumber];


        // A mitama at its level cap shows the max message instead of a level number.
        if (limitMitamaLevel == vfriend.GetFriendMitamaLevel())
        {
            mitamaLvUILabel[index].text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_LV_MAX);
        }
        else
        {
            string levelStr = MitamaUtil.GetLevelString((MitamaLevel)vfriend.GetFriendMitamaLevel());
            mitamaLvUILabel[index].text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) + levelStr;
        }
    }
    #endregion

    #region ページングボタン
    private void CreatePageDisp()
    {
        // Footer frame of 480×85 with its top at y = 774.
        UILayoutSprite sprFrame = new UILayoutSprite(
            UILayer.LAYER_FRONT, "com_win_hanyou", 30 + 480/2, 774+85/2, 480, 85, false);
        sprFrame.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

        GameObject objFrame = UIManager.Instance.CreateSprite(sprFrame, null, UISprite.Type.Sliced);

        UIManager.RelateParentChild(animeRoot, objFrame, false);

        // Placeholder 1/1 values; the UpdatePageDisp call at the end replaces the text.
        int maxPage = 1;
        int currentPage = 1;
        // Pads the current page right-aligned and the max page left-aligned to four characters
        // each, so "2/3" becomes "   2/3   " and the slash stays in place.
        String pageStr = String.Format("{0,4}/{1,-4}", currentPage, maxPage);


        UILayoutLabel layoutPageNumLabel = new UILayoutLabel(UILayer.LAYER_FRONT, pageStr, 20,180 + 180/2 , 804 + 20/2, 180, 20);

        objLabelPageNum = UIManager.Instance.CreateLabel(layoutPageNumLabel);
        UIManager.RelateParentChild(menuRoot, objLabelPageNum,false);


        // The head, tail, prev and next buttons send their method names to this object; their
        // references are kept for UpdatePageButton.
        UILayoutButton headButton = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow03", this.gameObject, "GotoFriendListHead", 67 + 56/2, 797+ 36/2, 56, 36, E_SE.CMN_CHOICE);
        headButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

        GameObject objHead = null;
        objHead = UIManager.Instance.CreateButton(headButton);
        UIManager.RelateParentChild(animeRoot, objHead,false);
        objHeadBtn = objHead;


        UILayoutButton tailButton = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow_02", this.gameObject, "GotoFriendListTail", 414 + 56 / 2, 797 + 36 / 2, 56, 36, E_SE.CMN_CHOICE);
        tailButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

        GameObject objTail = null;
        objTail = UIManager.Instance.CreateButton(tailButton);
        UIManager.RelateParentChild(animeRoot, objTail,false);
        objTailBtn = objTail;


        UILayoutButton prevButton = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow_00", this.gameObject, "PrevFriendListPage", 138 + 32/2 , 797 + 36/2,32, 36, E_SE.CMN_CHOICE);
        prevButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

        GameObject objPrev = null;
        objPrev = UIManager.Instance.CreateButton(prevButton);
        UIManager.RelateParentChild(animeRoot, objPrev,false);
        objPrevBtn = objPrev;


        UILayoutButton nextButton = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow_01", this.gameObject, "NextFriendListPage", 366 + 32/2, 797 + 36/2, 32, 36, E_SE.CMN_CHOICE);
        nextButton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

        GameObject objNext = null;
        objNext = UIManager.Instance.CreateButton(nextButton);
        UIManager.RelateParentChild(animeRoot, objNext,false);
        objNextBtn = objNext;

        UpdatePageDisp();
    }

    /// <summary>
    /// 一番後ろのページ数を取得
    /// </summary>
    /// <returns></returns>
    int GetMaxPage()
    {

        // Ceiling of friendNum / 10 with a minimum of one: 25 friends give 3 pages, 20 give 2, and
        // 0 gives 1.
        int  maxPage = 1;

        //ミタマの総数が0だったら1
        if(friendNum == 0)
        {
            maxPage = 1;
        }
        else if(friendNum % ITEM_COUNT_ONE_PAGE == 0)
        {
            maxPage = friendNum / ITEM_COUNT_ONE_PAGE;
        }else
        {
            maxPage = friendNum / ITEM_COUNT_ONE_PAGE + 1;
        }


        return maxPage;

    }

    void GotoFriendListHead()
    {


        // Returns early when already on the first page, which avoids a rebuild.
        if(currentPageIndex == 0)
        {
            return;
        }

        currentPageIndex = 0;
        currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;

        // Every page change rebuilds the plates for the new top index, restarts the list, checks
        // the scroll lock again, and refreshes the page number and buttons.
        SetupScrollItem();
        scrollList.DispStart();
        CheckListScroll(rootList.Count);
        UpdatePageDisp();

    }

    void GotoFriendListTail()
    {

        int maxPage = GetMaxPage();


        if(maxPage-1 == currentPageIndex)
        {
            return;
        }
        
        // The last page index is maxPage - 1; with 25 friends that is page index 2, top item 20,
        // and five plates.
        currentPageIndex = maxPage-1;
        currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;


        SetupScrollItem();
        scrollList.DispStart();
        CheckListScroll(rootList.Count);
        UpdatePageDisp();

    }

    void PrevFriendListPage()
    {

        //0の場合は何しない
        if(currentPageIndex == 0)
        {
            return;
        }

        currentPageIndex--;
        currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;
        SetupScrollItem();
        scrollList.DispStart();
        CheckListScroll(rootList.Count);

        UpdatePageDisp();

    }

    void NextFriendListPage()
    {

        int maxPage = GetMaxPage();

        // Increments first and undoes the increment when it passes the last page, so the call does
        // nothing on the last page.
        currentPageIndex++;
        if(maxPage <= currentPageIndex)
        {
            currentPageIndex--;
            return;
        }

        currentTopItemIndex = currentPageIndex * ITEM_COUNT_ONE_PAGE;

        SetupScrollItem();
        scrollList.DispStart();
        CheckListScroll(rootList.Count);

        UpdatePageDisp();


    }

    void UpdatePageDisp()
    {
        #region ページ数更新

        // Skips when the page label has not been built yet.
        if (!objLabelPageNum)
        {
            return;
        }

        int maxPage = GetMaxPage();

        int currentPage = currentPageIndex + 1;

        // With no friends the label shows 0/0 instead of 1/1.
        if(friendNum == 0)
        {
            maxPage = 0;
            currentPage = 0;
        }


        String pageStr = String.Format("{0,4}/{1,-4}", currentPage, maxPage);


        UILabel pageLabel =  objLabelPageNum.GetComponent<UILabel>();

        pageLabel.text = pageStr;
        #endregion

        UpdatePageButton();
    }

    void UpdatePageButton()
    {
        #region ボタンを押せないようにしたり出来るようにしたりする
        // Does nothing until CreatePageDisp has created all four buttons.
        if (objHeadBtn == null
            || objTailBtn == null
            || objPrevBtn == null
            || objNextBtn == null)
        {
            return;
        }

        // The first page hides head and prev, and the last page hides tail and next; a single page
        // hides all four, and so does an empty list, because GetMaxPage returns 1.
        if(currentPageIndex == 0)
        {
            objHeadBtn.SetActive(false);
            objPrevBtn.SetActive(false);
        }else
        {
            objHeadBtn.SetActive(true);
            objPrevBtn.SetActive(true);
        }

        if(currentPageIndex + 1 == GetMaxPage())
        {
            objTailBtn.SetActive(false);
            objNextBtn.SetActive(false);
        }else
        {
            objTailBtn.SetActive(true);
            objNextBtn.SetActive(true);
        }
        #endregion
    }

    #endregion
    #region ステータス表示のフェードイン・アウトの処理
    /// <summary>
    /// アルファによる表示の切り替え
    /// </summary>
    void UpdateAlpha()
    {
        //フェードしない場合は
        if (!IsFade())
        {
            // Sorts without a stat keep the labels opaque and rewrite the level every frame.
            for (int i = 0; i < mitamaLvUILabel.Count; i++)
            {
                mitamaLvUILabel[i].alpha = 1.0f;
                SetLevelStr(i);
            }
            return;
        }


        if (fadeState == E_FADE_STATE.FADE_OUT)
        {
            // Alpha drops by deltaTime / FADE_TIME each frame; at 60 fps that is about 0.017 per
            // frame, so it reaches zero after about 60 frames.
            fadeAlpha -= Time.deltaTime / FADE_TIME;

            for (int i = 0; i < mitamaLvUILabel.Count; i++)
            {
                mitamaLvUILabel[i].alpha = fadeAlpha;
            }

            // When fully transparent, the content switches between level and stat and then fades
            // back in; alpha is not clamped, so the rise may start slightly below zero.
            if (fadeAlpha <= 0.0f)
            {
                fadeState = E_FADE_STATE.FADE_IN;

                isDispLv = !isDispLv;
                ChangeInfoStr();
            }
        }
        else
        {
            fadeAlpha += Time.deltaTime / FADE_TIME;

            for (int i = 0; i < mitamaLvUILabel.Count; i++)
            {
                mitamaLvUILabel[i].alpha = fadeAlpha;
            }

            // Turns back once alpha exceeds 1, so one full cycle takes about 2 × FADE_TIME
            // seconds.
            if (fadeAlpha > 1.0f)
            {
                fadeState = E_FADE_STATE.FADE_OUT;
            }
        }
    }

    /// <summary>
    /// レベル表記の文字列をフェードインアウトさせて描画
    /// </summary>
    /// <returns></returns>
    private bool IsFade()
    {
        // Returns true for the five stat sorts whose labels alternate.
        FriendSort order = VConfigData.GetFriendSort();
        switch (order)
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
    #region Update

    // Use this for initialization
    void Start()
    {

    }

    #region アニメーション終了
    /// <summary>
    /// アニメーション終了
    /// </summary>
    protected override void OpenAnimeEnd()
    {

        // Re-enables input and enters NORMAL, in which OnUpdate runs UpdateScene.
        UIManager.SetEventNotification(true);
        menuState = STATE.NORMAL;
        UIManager.Instance.FadeIn();
    }
    /// <summary>
    /// アニメーション終了
    /// </summary>
    protected virtual void CloseAnimeEnd()
    {
        if (menuRoot != null)
        {
            UIManager.SetEventNotification(true);
            // CLOSE makes the next OnUpdate return RETCODE.CLOSE.
            menuState = MenuBase.STATE.CLOSE;
        }
    }

    #endregion

    #region 描画死滅メソッド
    public override void DeactiveMenu()
    {
        if (menuRoot != null)
        {
            // The base cleanup runs before menuRoot is destroyed, and animeRoot's children are
            // destroyed along with it.
            base.DeactiveMenu();
            Destroy(menuRoot);
        }
    }

    #endregion


    #region アップデートメソッド
    /// <summary>
    /// 更新
    /// </summary>
    /// <returns>戻りコード</returns>
    public RETCODE OnUpdate()
    {
        // Returns START while the menu is loading, opening or open; CLOSE tells the caller to
        // finish.
        RETCODE ret = RETCODE.START;

        // Loading advances every frame, whatever menuState is.
        UpdateLoadState();

        switch (menuState)
        {
            // INVALID lasts until InitUI sets START, so a failed fetch is caught here.
            case STATE.INVALID:

                if (eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
                {
                    ret = RETCODE.CLOSE;
                }
                break;

            case STATE.START:
                if (eStateCreation == E_STATE_CREATION.E_STATE_CREATED)
                {
                    // Starts the open animation; OpenAnimeEnd later sets NORMAL.
                    OnOpen(ANIME.START);
                }
                else if (eStateCreation == E_STATE_CREATION.E_STATE_FAIL)
                {
                    OnClose(ANIME.INVALID, "CloseAnimeEnd");
                    ret = RETCODE.CLOSE;
                }
                break;
            // UpdateScene runs only in NORMAL state.
            case STATE.NORMAL:
                UpdateScene();
                break;
            case STATE.CLOSE:
                ret = RETCODE.CLOSE;
                break;
            default: break;
        }

        return ret;
    }


    private void UpdateLoadState()
    {
        switch (loadState)
        {

            // StartLoad may refuse; the state then tries again on the next frame.
            case LOAD_STATE.REQ_LOAD:
                if (ResourceManager.Instance.StartLoad(false, false))
                {
                    loadState = LOAD_STATE.WAIT_LOAD;
                }
                break;

            case LOAD_STATE.WAIT_LOAD:
                if (!ResourceManager.Instance.IsBusy())
                {
                    // InitUI builds the list and sets INIT_WAIT itself.
                    InitUI();
                }
                break;

            case LOAD_STATE.INIT:

                break;

            case LOAD_STATE.INIT_WAIT:
                if (!UIManager.Instance.IsFading())
                {
                    loadState = LOAD_STATE.UPDATE;
                }
                break;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void UpdateScene()
    {
        // Runs the label fade only once the roots exist.
        if (animeRoot != null)
        {
            UpdateAlpha();
        }
    }


    #endregion
    #endregion
}
