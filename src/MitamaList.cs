/*
 * Builds and scrolls a five-column grid of MitamaButton objects, filled either from the player's
 * owned entries (POSSESS) or from a dictionary list of ids 1..NUM (DICTIONARY). OnCreate or
 * Rebuild makes a root object, a collision rectangle that defines the view area, the buttons and a
 * scroll bar. UpdateList, UpdateListDisp and SortList later rebuild and sort mitamaList and pass
 * it to UpdateListImpl, which adds, hides or refills buttons. Scrolling moves listCamera, not the
 * buttons: Drag and flicks shift its y and clamp it with AdjustView, and the scroll bar maps its
 * value back onto that y in OnScrollBarChange. UpdateButtonActivate shows only the rows inside the
 * screen bounds, and a coroutine re-applies the enable check starting from the first visible row.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MitamaList : MonoBehaviour
{
	/// <summary>
	/// Chooses the data source for UpdateList and the setup path for each button. INVALID is the
	/// value until OnCreate, ChangeType or Rebuild sets one, and UpdateList rebuilds nothing for
	/// it.
	/// </summary>
	public enum Type
	{
		POSSESS = 0,		// 所持
		DICTIONARY = 1,		// 図鑑

		MAX_TYPE = 2,

		INVALID = -1,		// 無効
	};

	/// <summary>
	/// Compared with the row count of the data: the list can be dragged only when it has more rows
	/// than listRowNum, which starts at this value.
	/// </summary>
	public const int DefaultListRowNum = 4;	// 基本行数

	/// <summary>
	/// Used twice: as the number of entries beyond the current button count when building the
	/// shorter dictionary list, and as the batch size after which CreateListImplAsync yields a
	/// frame.
	/// </summary>
	protected const int AddMitamaListNum = 100;	// 図鑑リストを追加で作成する場合の数
	/// <summary>
	/// CreateListImpl, CreateListImplAsync, UpdateButtonActivate and part of UpdateListImpl use the
	/// literal 5 for the same row width, so a change here must be matched there.
	/// </summary>
	protected const int MitamaListColmnNum = 5;		// リストの列数

	protected const UILayer listLayer = UILayer.LAYER_LIST;	// リスト表示

	protected const int MaxUpdateScrollValueCounter = 5;
	/// <summary>
	/// A fraction of Screen.height: on a 1920 px tall screen, a finger must move at least 19.2 px
	/// in one frame to count as a swipe.
	/// </summary>
	protected const float FlickThresholdVal = 0.01f;

	protected Type mitamaListType = Type.INVALID;

	/// <summary>
	/// Serves as both the local position of scrollRoot and the home position that
	/// SetDefaultPosition and SlideIn give to listCamera.
	/// </summary>
	protected Vector3 defaultScrollRootPos = Vector3.zero;
	/// <summary>
	/// Holds the current sorted data; entry i is shown by mitamaButtonList[i] for every i below
	/// maxMitamaButtonNum.
	/// </summary>
	protected List<PlayerMitama> mitamaList = null;

	/// <summary>
	/// May hold more buttons than maxMitamaButtonNum after the list shrinks; the extra ones stay
	/// inactive and are reused when it grows again.
	/// </summary>
	protected List<MitamaButton> mitamaButtonList = null;
	protected GameObject listRootObject = null;
	protected int listRowNum = DefaultListRowNum;

	private GameObject	mitamaListPanelObject = null;
	protected GameObject	scrollRoot = null;            //  ボタンの親
	/// <summary>
	/// Scrolling and sliding act on this camera's transform, so its local position is the scroll
	/// state.
	/// </summary>
	protected GameObject	listCamera = null;	// リスト用カメラ
	protected UIScrollBar	scrollBar = null;
	protected UIAtlas[] mitamaAtlas	= null;	// 御霊アイコンplistアトラス

	/// <summary>
	/// Its widget corners give viewBounds, and it carries a MitamaListItem so drags that start on
	/// the empty area still pass IsDragObject.
	/// </summary>
	protected GameObject collisionRectObject	= null;	// 当たり判定用Obj.

	protected bool	isDraggable	= false;	// リストがドラッグ出来るか(true : 出来る, false : 出来ない)

	protected Bounds _viewBounds;

	/// <summary>
	/// Recomputed from the collision widget on every read, so callers always see its current world
	/// position. SetBounds writes through the setter, which only stores the field, so there is no
	/// recursion.
	/// </summary>
	protected Bounds viewBounds {
		get {
			SetBounds();
			return _viewBounds;
		}

		set {
			_viewBounds = value;
		}
	}

	protected Bounds _screenBounds;

	/// <summary>
	/// Like viewBounds, each read calls SetScreenBounds again.
	/// </summary>
	protected Bounds screenBounds {
		get {
			SetScreenBounds();
			return _screenBounds;
		}

		set {
			_screenBounds = value;
		}
	}

	protected RECTS16	layoutRect;

	protected MitamaListSort _listSorter;
	/// <summary>
	/// Fetches the sorter on first use, adding one to this GameObject if none exists, so every sort
	/// goes through the same component.
	/// </summary>
	public MitamaListSort listSorter {
		get {
			if (_listSorter == null) {
				_listSorter = gameObject.GetComponent<MitamaListSort>();
				if (_listSorter == null) {
					_listSorter = gameObject.AddComponent<MitamaListSort>();
				}
			}
			return _listSorter;
		}
	}

	protected MitamaButtonCheck _mitamaButtonCheck;
	/// <summary>
	/// Holds the enable-check function that CheckButtonEnableCoroutine passes to each button;
	/// created on first use in the same way as listSorter.
	/// </summary>
	protected MitamaButtonCheck mitamaButtonCheck {
		get {
			if (_mitamaButtonCheck == null) {
				_mitamaButtonCheck = gameObject.GetComponent<MitamaButtonCheck>();
				if (_mitamaButtonCheck == null) {
					_mitamaButtonCheck = gameObject.AddComponent<MitamaButtonCheck>();
				}
			}
			return _mitamaButtonCheck;
		}
	}

	/// <summary>
	/// Number of buttons in use; after UpdateListImpl or CreateListImpl it equals the count of the
	/// list that was passed in.
	/// </summary>
	protected int	maxMitamaButtonNum = 0;	// 御霊ボタン最大数

	/// <summary>
	/// Set true only at the end of CreateListImpl or CreateListImplAsync; Rebuild clears it before
	/// it starts.
	/// </summary>
	private bool	isFinishBuildList = false;	// リスト描画完了

	/// <summary>
	/// isAnimating blocks new slide requests until the finish method runs; isSlideOut records which
	/// side the list is on.
	/// </summary>
	protected bool	isAnimating = false;
	protected bool	isSlideOut = false;
	protected SlideAnimeFinishCallback finishCallback = null;

	public bool IsFinishBuildList
	{
		get { return isFinishBuildList; }
	}

	/// <summary>
	/// Tears down the scroll bar and root, then builds a dictionary list of all NUM entries using
	/// fadeMask images, whatever type is passed. It reuses layoutRect from the previous OnCreate,
	/// so OnCreate must have run first.
	/// </summary>
	public void Rebuild(GameObject obj, string funcName, string longTapFunc, Type type = Type.POSSESS)
	{
		isFinishBuildList		= false;
		this.listCamera	= UIManager.Instance.UIMitamaListCamera;

		// スクロールバー破棄
		Destroy(scrollBar);

		// 親破棄
		Destroy(listRootObject);

		// Set before the buttons are created because CreateButtonImpl picks its setup call by this
		// type.
		mitamaListType	= MitamaList.Type.DICTIONARY;

		// 親作成
		UILayoutCollisionBox collisionRectParam = new UILayoutCollisionBox(UILayer.LAYER_LIST, 0, 0, 1, 1);
		// The temporary box is made only so listRootObject can copy its parent and local position,
		// then it is destroyed.
		GameObject newCollisionRectObject= UIManager.Instance.CreateCollisionBox(collisionRectParam, null);

		listRootObject = new GameObject("MitamaListRootObject");
		listRootObject.transform.parent = newCollisionRectObject.transform.parent;
		listRootObject.transform.localPosition = newCollisionRectObject.transform.localPosition;
		listRootObject.transform.localScale = Vector3.one;
		Destroy(newCollisionRectObject);
		// Keeps the root across scene loads, which is why OnDestroy destroys it explicitly.
		DontDestroyOnLoad(listRootObject);

		// Needs listCamera set first, since the collision box copies its layer.
		CreateBaseCollision();		// 描画領域をつくる

		// 御霊HuObj保持リストの作成
		mitamaButtonList = new List<MitamaButton>();

		// 御霊リストの描画
		CreateInvalidList(obj, funcName, longTapFunc);

		// Created last so the UpdateScrollBar inside it can read the positions of the buttons just
		// made.
		CreateScrollBar(this.layoutRect);			// バーをつくる
	}

	/// <summary>
	/// First-time setup. Because the button list starts empty, only the first min(NUM,
	/// AddMitamaListNum) dictionary ids are built, all with fadeMask images.
	/// </summary>
	public void OnCreate(RECTS16 rect, GameObject obj, string funcName, string longTapFunc, Type type = Type.POSSESS, int rowNum = DefaultListRowNum)
	{
		mitamaListType = type;
		listRowNum = rowNum;
		listCamera = UIManager.Instance.UIMitamaListCamera;

		// layoutRect is read later by CreateBaseCollision and every button placement, so it must
		// be set before them.
		layoutRect = new RECTS16(rect.x, rect.y, rect.w, rect.h);

		// 親作成
		UILayoutCollisionBox collisionRectParam = new UILayoutCollisionBox(UILayer.LAYER_LIST, 0, 0, 1, 1);
		GameObject newCollisionRectObject= UIManager.Instance.CreateCollisionBox(collisionRectParam, null);

		listRootObject = new GameObject("MitamaListRootObject");
		listRootObject.transform.parent = newCollisionRectObject.transform.parent;
		listRootObject.transform.localPosition = newCollisionRectObject.transform.localPosition;
		listRootObject.transform.localScale = Vector3.one;
		Destroy(newCollisionRectObject);
		DontDestroyOnLoad(listRootObject);

		// Runs while mitamaButtonList is still unset, so on first creation the depth step inside
		// it is skipped.
		CreateBaseCollision();		// 描画領域をつくる

		// 御霊HuObj保持リストの作成
		mitamaButtonList = new List<MitamaButton>();

		// 御霊リストの描画
		CreateInvalidMinList(obj, funcName, longTapFunc);

		CreateScrollBar(rect);			// バーをつくる
	}

	public void SetMitamaAtlas(UIAtlas[] atlas)
	{
		// Stored so buttons created later use it, then pushed to the existing buttons.
		mitamaAtlas = atlas;

		foreach (var mitamaButton in mitamaButtonList) {
			mitamaButton.SetMitamaAtlas(mitamaAtlas);
		}
	}

	/// <summary>
	/// Clears the atlas, puts every button into its invalid state, hides the root, bar and
	/// collision box, and returns the camera home. The slide flags are reset so the next SlideOut
	/// is accepted.
	/// </summary>
	public void SetInvalidList()
	{
		mitamaAtlas = null;
		foreach (var mitamaButton in mitamaButtonList) {
			mitamaButton.SetInvalid();
		}
		SetEnable(false);

		SetDefaultPosition();
		isAnimating		= false;
		isSlideOut		= false;
	}

	private void SetDefaultPosition()
	{
		// Restoring the camera's local position is what scrolls the list back to its top.
		if (listCamera != null) {
			listCamera.transform.localPosition = defaultScrollRootPos;
			listCamera.transform.localScale = Vector3.one;
		}
	}

	public void SlideOut(SlideAnimeFinishCallback func)
	{
		// Ignored while an animation runs or the list is already out. The target x is the world
		// point two image widths to the right; with ImageWidth 640 the screen x passed is 1280.
		if( !isAnimating && !isSlideOut ) {
			finishCallback = func;
			isAnimating = true;
			int w	= UIManager.Instance.ImageWidth;
			int adjx= w * 2;
			Vector3 pos	= UIManager.ScreenToWorldPoint(adjx, 0);
			Vector3 p	= listCamera.transform.localPosition;
			Vector3 targetPos	= new Vector3(pos.x, p.y, p.z);
			// The anime manager calls FinishSlideOutAnime by name on this component when the 0.25
			// s move ends.
			UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.25f, targetPos, (MonoBehaviour)this, "FinishSlideOutAnime");

			UIAnimeManager.Instance.RequestAnime(listCamera, param);
		}
	}

	public void SlideIn(SlideAnimeFinishCallback func)
	{
		// Accepted only when the list is out; it returns the camera's x to defaultScrollRootPos.x
		// and keeps y and z.
		if( !isAnimating && isSlideOut ) {
			finishCallback = func;
			isAnimating = true;
			Vector3 p	= listCamera.transform.localPosition;
			Vector3 targetPos	= new Vector3(defaultScrollRootPos.x, p.y, p.z);
			UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.25f, targetPos, (MonoBehaviour)this, "FinishSlideInAnime");

			UIAnimeManager.Instance.RequestAnime(listCamera, param);
		}
	}

	// 御霊リストの描画 (動的に作成)
	public void UpdateListDisp()
	{
		// The data list is rebuilt and sorted on every call, using the sort type and order saved
		// in config.
		if(mitamaListType == Type.POSSESS) {		// 所持御霊の一覧
			List<VMitama> possessMitamaList = DataManager.GetVMitama().GetDataList();
			mitamaList = new List<PlayerMitama>();
			for (int i = 0; i < possessMitamaList.Count; i++) {
				mitamaList.Add(new PlayerMitama(possessMitamaList[i]));
			}

			MitamaSortType type = MitamaListSort.GetMitamaSortType(VConfigData.GetMitamaSort());
			MitamaSortOrder order = MitamaListSort.GetMitamaListSortOrder();
			mitamaList = listSorter.ExecuteSort(mitamaList, type, order);
		} else {		// 御霊図鑑の一覧
			mitamaList = new List<PlayerMitama>(GetDictionaryMitamaList());
			MitamaSortType type = MitamaListSort.GetDictionarySortType(VConfigData.GetDictionarySort());
			MitamaSortOrder order = MitamaListSort.GetDictionaryMitamaListSortOrder();
			mitamaList = listSorter.ExecuteSort(mitamaList, type, order);
		}

		// When the item count differs from the buttons in use, UpdateListImpl resizes the list.
		// Otherwise this method neither creates nor hides buttons.
		if (maxMitamaButtonNum != mitamaList.Count) {
			UpdateListImpl(mitamaList, CreateMitamaButton);
			return;
		}
		// Same count: refresh images and info in place. Unlike UpdateListImpl, which calls
		// AdjustTopFit, this keeps the scroll position.
		for (int i = 0; i < maxMitamaButtonNum; i++) {
			MitamaButton mitamaButton = mitamaButtonList[i];
			PlayerMitama playerMitama = mitamaList[i];

			if (mitamaListType == Type.POSSESS) {		// 所持御霊の一覧
				mitamaButton.UpdateStill(playerMitama.MitamaUniqID, MitamaButton.ListType.POSSESS);
			} else {		// 図鑑の場合
				// Unregistered entries pass true so the button shows its unregistered look.
				mitamaButton.UpdateStill(playerMitama.MitamaID, playerMitama.MitamaLevel, MitamaButton.ListType.DICTIONARY, !playerMitama.IsRegisteredDictionary);	// 未登録表示
			}
			MitamaButtonInfo buttonInfo = mitamaButton.gameObject.GetComponent<MitamaButtonInfo>();
			// Re-initialized so each button's stored id, level and unique id follow its new sort
			// position.
			buttonInfo.Init(playerMitama.MitamaID, playerMitama.MitamaLevel, (ulong)playerMitama.MitamaUniqID);
		}

		CheckButtonEnableImpl();
		UpdateScrollBar();
	}

	/// <summary>
	/// Called by name when SlideIn's animation ends. Both flags are cleared before the callback
	/// runs, and the callback is dropped after one use.
	/// </summary>
	protected void FinishSlideInAnime()
	{
		isAnimating = false;
		isSlideOut = false;

		// The bar was hidden by FinishSlideOutAnime and is shown again here.
		scrollBar.gameObject.SetActive(true);

		if( finishCallback != null ) {
			finishCallback();
			finishCallback = null;
		}
	}

	protected void FinishSlideOutAnime()
	{
		isAnimating = false;
		isSlideOut = true;

		scrollBar.gameObject.SetActive(false);

		if( finishCallback != null ) {
			finishCallback();
			finishCallback = null;
		}
	}

	public void SortList(MitamaSortType type, MitamaSortOrder order)
	{
		// Sorts the data already held without reloading it; UpdateListImpl then scrolls back to
		// the top.
		mitamaList = this.listSorter.ExecuteSort(mitamaList, type, order);
		UpdateListImpl(mitamaList, CreateMitamaButton);
	}

	public void SetEnable(bool isEnable)
	{
		// Each part is checked for null, so this can run before OnCreate has made them.
		if (this.listRootObject != null) {
			this.listRootObject.SetActive(isEnable);
		}
		if (this.scrollBar != null) {
			this.scrollBar.gameObject.SetActive(isEnable);
		}
		if (collisionRectObject != null) {
			collisionRectObject.SetActive(isEnable);
		}
	}

	public void ChangeCallback(GameObject obj, string funcName, string longTapFunc)
	{
		foreach(MitamaButton mitamaButton in this.mitamaButtonList) {
			// Updates the target and handler names on existing buttons only; new buttons in
			// UpdateListImpl copy them from button 0.
			mitamaButton.SetButtonMessage(obj, funcName, longTapFunc);
		}
	}

	public void ChangeDispRect(RECTS16 rect, int rowNum = DefaultListRowNum)
	{
		// Set before CreateBaseCollision, which reads layoutRect; CreateScrollBar takes rect
		// directly.
		layoutRect	= new RECTS16(rect.x, rect.y, rect.w, rect.h);

		CreateBaseCollision();
		CreateScrollBar(rect);

		// Must be set before UpdateList because UpdateListImpl compares the row count with it.
		listRowNum	= rowNum;
		UpdateList();
	}

	public void ChangeType(Type type)
	{
		// The stored check function is cleared before the rebuild, so the coroutine started by
		// UpdateListImpl runs with no check.
		mitamaButtonCheck.checkFunc = null;

		bool isChange = mitamaListType != type;
		mitamaListType = type;

		UpdateList();

		if (isChange) {
			AdjustTopFit();
		}
	}

	public void UpdateList(MitamaButtonCheck.enableCheckFunc checkFunc = null)
	{
		// A null argument keeps the previously stored function rather than clearing it.
		if (checkFunc != null) {
			mitamaButtonCheck.checkFunc = checkFunc;
		}
		switch(mitamaListType) {
		case Type.POSSESS:		// 所持御霊一覧
			UpdatePossessList();
			break;

		case Type.DICTIONARY:	// 御霊図鑑一覧
			UpdateDictionaryList();
			break;
		}

		UpdateScrollBar();
	}

	public void Drag(Vector2 drag)
	{
		// Moves the camera by the negated drag y, but only when the list is draggable, still has
		// room in that direction, and the touch began on a list object. The scroll sound starts
		// only if it is not already playing.
		if(listCamera != null) {
			if (isDraggable) {
				if (CheckMovable(drag)) {
					if (IsDragObject()) {
						listCamera.transform.localPosition += new Vector3(0, -drag.y, 0);
						AdjustView();
						UpdateScrollBar();
						if( !SoundManager.Instance.IsPlayingSE(E_SE.CMN_SCROLL) ) {
							SoundManager.Instance.PlaySE(E_SE.CMN_SCROLL, 0.5f);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as Drag without the touch-object test, because FixedUpdate calls it for a flick after
	/// the finger has lifted.
	/// </summary>
	private void DragForce(Vector2 drag)
	{
		if(listCamera != null) {
			if (isDraggable) {
				if (CheckMovable(drag)) {
					listCamera.transform.localPosition += new Vector3(0, -drag.y, 0);
					AdjustView();
					UpdateScrollBar();
					if (!SoundManager.Instance.IsPlayingSE(E_SE.CMN_SCROLL)) {
						SoundManager.Instance.PlaySE(E_SE.CMN_SCROLL, 0.5f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Grows a short dictionary list by up to AddMitamaListNum fadeMask buttons, then invalidates
	/// and hides the whole list. With 100 buttons and NUM 350, the new list has min(350, 200) = 200
	/// entries, so 100 buttons are added.
	/// </summary>
	public void UpdateListNum()
	{
		// The root is made active during the rebuild; SetInvalidList at the end hides it again.
		if(listRootObject != null) {
			listRootObject.SetActive(true);
		}

		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
		int mitamaNum = arrayMitama.NUM;

		// Once the button count reaches NUM, calls only invalidate the list.
		if (mitamaButtonList.Count < mitamaNum) {
			mitamaList =  new List<PlayerMitama>(GetDictionaryMitamaMinList());
			MitamaSortType type = MitamaListSort.GetDictionarySortType(VConfigData.GetDictionarySort());
			MitamaSortOrder order = MitamaListSort.GetDictionaryMitamaListSortOrder();
			mitamaList = this.listSorter.ExecuteSort(mitamaList, type, order);
			mitamaListType = Type.DICTIONARY;
			UpdateListImpl(mitamaList, CreateInvalidButton);
		}

		SetInvalidList();
	}

	bool IsDragObject()
	{
		// True when the object under the current touch, or one of its active children, has a
		// MitamaListItem; buttons and the collision box both carry one.
		bool isDrag = false;
		if(UICamera.currentTouch != null)
		{
			GameObject currentTouchObj = UICamera.currentTouch.last;
			if(currentTouchObj != null)
			{
				MitamaListItem[] mitamaListItems = currentTouchObj.GetComponentsInChildren<MitamaListItem>();
				if(mitamaListItems.Length > 0) {
					isDrag = true;
				}
			}
		}
		return isDrag;
	}

	protected bool isEnableFlick;
	protected bool isEnableSwipe;

	public void Press(bool isPress)
	{
		// Flick tracking in Update records start positions only while this is true.
		this.isEnableFlick = isPress;
	}

	public void CheckButtonEnable(MitamaButtonCheck.enableCheckFunc checkFunc)
	{
		mitamaButtonCheck.checkFunc = checkFunc;
		// Raising isEndCoroutine makes any running pass stop at its next check. The new pass waits
		// one frame before clearing it, which gives the old pass that frame to see the flag.
		this.isEndCoroutine = true;
		StartCoroutine(CheckButtonEnableCoroutine());
	}

	bool isEndCoroutine		= false;	// コルーチン中断判定
	protected int startMitamaButtonIndex = 0;
	/// <summary>
	/// Walks rows starting at the first visible row and wraps round, so on-screen buttons are
	/// updated first. With 23 buttons, surplus = (5 - 3) % 5 = 2; starting at 15, the visit at i =
	/// 10 gives idx 25, which wraps to 25 - 25 = 0, so rows run 15, 20, 0, 5, 10.
	/// </summary>
	private IEnumerator CheckButtonEnableCoroutine()
	{
		yield return null;

		this.isEndCoroutine = false;
		int counter = 0;
		// The first frame updates 50 buttons, and each later frame 25, because the budget is
		// halved once after the first yield.
		int max1fCnt = 50;
		bool isFirst = true;

		int btnIndex = this.startMitamaButtonIndex;
		int surplus = (MitamaListColmnNum - this.maxMitamaButtonNum % MitamaListColmnNum) % MitamaListColmnNum;
		for (int i = 0; i < mitamaButtonList.Count; i += MitamaListColmnNum) {
			if (this.isEndCoroutine) { break; }
			int idx = btnIndex + i;
			if (idx >= this.maxMitamaButtonNum) {
				idx -= this.maxMitamaButtonNum + surplus;
			}

			for (int j = 0; j < MitamaListColmnNum; j++) {
				if (this.isEndCoroutine) { break; }
				// Stops a row at the end of the list or of the in-use buttons, so hidden extra
				// buttons are skipped.
				if (idx + j >= mitamaButtonList.Count || idx + j >= this.maxMitamaButtonNum) {
					break;
				}

				mitamaButtonList[idx + j].UpdateMitamaButtonClickedFunc(mitamaButtonCheck.checkFunc);

				counter ++;
				if( counter >= max1fCnt ) {
					if( isFirst == true ) {
						max1fCnt = max1fCnt / 2;
						isFirst = false;
					}
					counter = 0;
					yield return null;
				}
			}
		}
		yield return null;
	}

	protected void CheckButtonEnableImpl()
	{
		// Restarts the pass with the function already stored in mitamaButtonCheck.
		this.isEndCoroutine = true;
		StartCoroutine(CheckButtonEnableCoroutine());
	}

	// 御霊所持リストのリスト更新
	protected void UpdatePossessList()
	{
		// Each owned VMitama is wrapped in a new PlayerMitama before the configured sort is
		// applied.
		List<VMitama> possessMitamaList = DataManager.GetVMitama().GetDataList();
		mitamaList = new List<PlayerMitama>();
		for (int i = 0; i < possessMitamaList.Count; i++) {
			mitamaList.Add(new PlayerMitama(possessMitamaList[i]));
		}

		MitamaSortType type = MitamaListSort.GetMitamaSortType(VConfigData.GetMitamaSort());
		MitamaSortOrder order = MitamaListSort.GetMitamaListSortOrder();
		mitamaList = this.listSorter.ExecuteSort(mitamaList, type, order);
		UpdateListImpl(mitamaList, CreateMitamaButton);
	}

	// 図鑑リストのリスト更新
	protected void UpdateDictionaryList()
	{
		// Always builds the full NUM entries, unlike GetDictionaryMitamaMinList.
		mitamaList = new List<PlayerMitama>(GetDictionaryMitamaList());
		MitamaSortType type = MitamaListSort.GetDictionarySortType(VConfigData.GetDictionarySort());
		MitamaSortOrder order = MitamaListSort.GetDictionaryMitamaListSortOrder();
		mitamaList = this.listSorter.ExecuteSort(mitamaList, type, order);
		UpdateListImpl(mitamaList, CreateMitamaButton);
	}

	/// <summary>
	/// Matches the buttons to mtmList: adds or re-enables buttons when it is longer, hides trailing
	/// ones when it is shorter, then refills every in-use button and scrolls to the top. Growing
	/// reads mitamaButtonList[0] for the callback target and handler names, so at least one button
	/// must already exist.
	/// </summary>
	protected virtual void UpdateListImpl(List<PlayerMitama> mtmList, CreateButtonFunc func = null)
	{
		if (func == null) {
			Debug.LogError("CreateButtonFunc is null !!!");
			return;
		}
		if (maxMitamaButtonNum == mtmList.Count) {
			// nothing
		} else if(maxMitamaButtonNum < mtmList.Count) {
			int dispListNum = this.mitamaButtonList.Count;
			// Buttons are 94 units wide and sit 104 apart, leaving a 10 unit gap.
			int btnW = 94;
			int btnH = 94;
			int addx = btnW * (dispListNum % MitamaListColmnNum);
			int addy = btnH * (dispListNum / MitamaListColmnNum);

			int next = 104;
			int nextScreen = 104;
			UIButtonInteract uiButtonInteract 
				= this.mitamaButtonList[0].gameObject.GetComponent<UIButtonInteract>();
			GameObject targetObj = uiButtonInteract.TargetObject;
			string funcName = uiButtonInteract.ClickFunctionName;
			string longTapFunc = uiButtonInteract.LongTapFunctionName;
			// When hidden buttons from an earlier shrink exist, only the counter grows; those
			// buttons are shown again by UpdateButtonActivate once they are in view.
			while (maxMitamaButtonNum < mtmList.Count) {
				maxMitamaButtonNum++;
				if (this.mitamaButtonList.Count < mtmList.Count) {
					RECTS16 rect	= new RECTS16((Int16)(layoutRect.x + addx + (btnW / 2)), (Int16)(layoutRect.y + addy + (btnH / 2)), (Int16)btnW, (Int16)btnH);
					// Every new button is created with mtmList[0]; its real contents are set by
					// the refill loop further down.
					func(mtmList[0], rect, targetObj, funcName, longTapFunc, false);
					MitamaButton mitamaButton = this.mitamaButtonList[this.mitamaButtonList.Count - 1];
					GameObject obj = mitamaButton.gameObject;
					UIManager.RelateParentChild(this.scrollRoot, obj, false);

					// ext is the first button of the row being filled. When the new button starts
					// a row, it steps back to the previous row's first button: dispListNum 10
					// gives ext 5, and dispListNum 7 also gives 5.
					int ext = dispListNum / MitamaListColmnNum;
					ext *= MitamaListColmnNum;
					if (dispListNum % 5 == 0) {
						ext -= 5;
					}
					MitamaButton mb = this.mitamaButtonList[ext];
					if (dispListNum % MitamaListColmnNum == 0) {
						// A button that starts a row goes one pitch below the previous row's first
						// button. Otherwise it goes (index in row) × 104 to the right, so index 7
						// sits at button 5's x + 208 × ratio.
						float y = mb.gameObject.transform.localPosition.y - UIManager.Instance.ImageToScreenRatio * nextScreen;
						float z = mb.gameObject.transform.localPosition.z;
						float x = mb.gameObject.transform.localPosition.x;
						obj.transform.localPosition = new Vector3(x, y, z);
					} else {
						float y = mb.gameObject.transform.localPosition.y;
						float z = mb.gameObject.transform.localPosition.z;
						float x = mb.gameObject.transform.localPosition.x + UIManager.Instance.ImageToScreenRatio * (next * (dispListNum % MitamaListColmnNum));
						obj.transform.localPosition = new Vector3(x, y, z);
					}

					addx		+= next;
					if (dispListNum % MitamaListColmnNum == 4) {
						addx = 0;
						addy		+= next;
					}

					dispListNum++;
				}
			}

			// Each layer gets its own band of Count + 1 depths above the first still's depth, so
			// every still draws below every attribute sprite, and so on. With depth 10 and 20
			// entries: stills 10–29, attributes 31–50, icons 52–71, labels 73–92.
			int depth = this.mitamaButtonList[0].MitamaStill.depth;
			for( int i = 0; i < mtmList.Count; i++ ){
				int stillPrio = depth + i;
				int attrPrio = depth + mtmList.Count + 1 + i;
				int iconPrio = depth + (mtmList.Count + 1) * 2 + i;
				int labelPrio = depth + (mtmList.Count + 1) * 3 + i;
				MitamaButton mtmBtn = this.mitamaButtonList[i];
				mtmBtn.SetPriority(stillPrio, attrPrio, iconPrio, labelPrio);
			}
		} else {
			// Trailing buttons are only deactivated, not destroyed, so they remain in
			// mitamaButtonList for later reuse.
			while(maxMitamaButtonNum != mtmList.Count) {
				this.mitamaButtonList[maxMitamaButtonNum - 1].gameObject.SetActive(false);
				maxMitamaButtonNum--;
			}
		}

		// Counts Count / 5 + 1 rows: 19 entries give 4 rows, and 20 give 5. With listRowNum 4,
		// only the second case can be dragged.
		int listNumY = mtmList.Count / MitamaListColmnNum + 1;
		if (listNumY > this.listRowNum) {
			this.isDraggable = true;
		} else {
			this.isDraggable = false;
		}

		for( int i = 0; i < this.maxMitamaButtonNum; i++ ){
			MitamaButton mitamaButton = this.mitamaButtonList[i];
			PlayerMitama playerMitama = mtmList[i];

			if (mitamaListType == Type.POSSESS) {		// 所持御霊の一覧
				mitamaButton.UpdateStill(playerMitama.MitamaUniqID, MitamaButton.ListType.POSSESS);
			} else {		// 図鑑の場合
				mitamaButton.UpdateStill(playerMitama.MitamaID, playerMitama.MitamaLevel, MitamaButton.ListType.DICTIONARY, !playerMitama.IsRegisteredDictionary);	// 未登録表示
			}
			MitamaButtonInfo buttonInfo = mitamaButton.gameObject.GetComponent<MitamaButtonInfo>();
			buttonInfo.Init(playerMitama.MitamaID, playerMitama.MitamaLevel, (ulong)playerMitama.MitamaUniqID);
		}

		// top固定
		AdjustTopFit();
		// Restarts the enable-check pass over the new contents.
		CheckButtonEnableImpl();
	}

	/// <summary>
	/// Returns dictionary entries for ids 1 to min(NUM, current button count + addNum), each marked
	/// with whether it has been obtained.
	/// </summary>
	protected List<PlayerMitama> GetDictionaryMitamaMinList(int addNum = AddMitamaListNum)
	{
		List<PlayerMitama> list = new List<PlayerMitama>();

		// 御霊数(図鑑の最大数)
		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
		int mitamaNum = arrayMitama.NUM;

		int dispListNum = Mathf.Min(mitamaNum, this.mitamaButtonList.Count + addNum);

		// idは、mitama_ID - 1 が格納INDEX
		VMitamaGetData vMitamaGet = DataManager.GetVMitamaGet();
		// Ids start at 1 because, as noted above, the stored index is the id minus one.
		for (int idx = 1; idx <= dispListNum; idx++) {
			bool isRegisted = vMitamaGet.IsGainMitama((UInt16)idx);
			list.Add(new PlayerMitama(idx, isRegisted));
		}

		return list;
	}

	// 御霊図鑑用のMitamaListを作成
	protected List<PlayerMitama> GetDictionaryMitamaList()
	{
		// Produces NUM entries; when NUM is 0 the list is empty.
		List<PlayerMitama> list = new List<PlayerMitama>();

		// 御霊数(図鑑の最大数)
		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
		int mitamaNum = arrayMitama.NUM;

		// idは、mitama_ID - 1 が格納INDEX
		VMitamaGetData vMitamaGet = DataManager.GetVMitamaGet();
		for(int id = 1; id <= mitamaNum; id++) {
			bool isRegisted = vMitamaGet.IsGainMitama((UInt16)id);
			list.Add(new PlayerMitama(id, isRegisted));
		}

		return list;
	}

	// 御霊リストのスケールなどをデフォルトに戻す
	protected void AdjustTopFit()
	{
		// Returns the camera home and syncs the bar, then forces the bar value to 0.
		SetDefaultPosition();
		UpdateScrollBar();
		this.scrollBar.value = 0;
	}

	protected void SetBounds()
	{
		// Width comes from the x gap between corners[1] and corners[2], height from the y gap
		// between corners[1] and corners[0], and the center from the object's position. Nothing
		// changes when there is no collision object.
		if(collisionRectObject != null) {
			UIWidget widget = collisionRectObject.GetComponent<UIWidget>();
			Vector3[] corners = widget.worldCorners;
			Vector3 topL = corners[1];
			Vector3 btmL = corners[0];
			Vector3 btmR = corners[2];
			Vector3 center = collisionRectObject.transform.position;

			float width = Mathf.Abs(topL.x - btmR.x);
			float height = Mathf.Abs(topL.y - btmL.y);
			viewBounds = new Bounds(center, new Vector3(width, height, 1f));
		}
	}

	protected void CreateBaseCollision()
	{
		UIManager uiManager = UIManager.Instance;

		// Any earlier box is destroyed so only one view rectangle exists after ChangeDispRect.
		if(collisionRectObject != null) {
			Destroy(collisionRectObject);
		}

		// The box takes center coordinates, so half the width and height are added to the rect's
		// top-left corner.
		UILayoutCollisionBox collisionRectParam = new UILayoutCollisionBox(UILayer.LAYER_LIST_PARTS, this.layoutRect.x + this.layoutRect.w / 2, this.layoutRect.y + this.layoutRect.h / 2, this.layoutRect.w, this.layoutRect.h);
		collisionRectObject = uiManager.CreateCollisionBox(collisionRectParam, null);
		// Shares listCamera's layer, which is why listCamera must be set before this runs.
		collisionRectObject.layer = this.listCamera.layer;
		collisionRectObject.name = "MitamaListCollision";
		var item = collisionRectObject.AddComponent<MitamaListItem>();
		item.Init(this);

		// 御霊ボタン下の背景にして、ボタンが押せなくする
		if (this.mitamaButtonList != null && this.mitamaButtonList.Count > 0) {
			UISprite still = this.mitamaButtonList[0].MitamaStill;
			UIWidget widget = collisionRectObject.GetComponent<UIWidget>();
			widget.depth = still.depth - 1;
		}
		SetBounds();
	}

	/// <summary>
	/// Replaces any earlier bar with an 8-unit-wide vertical bar just right of rect; for x = 20 and
	/// w = 500 it spans 520–528, centered at 524.
	/// </summary>
	protected void CreateScrollBar(RECTS16 rect)
	{
		UIManager uiManager = UIManager.Instance;

		if(scrollBar != null) {
			Destroy(scrollBar.gameObject);
		}

		Int16 x = (Int16)(rect.x + rect.w);
		Int16 y = rect.y;
		Int16 w = 8;
		Int16 h = rect.h;
		RECTS16 scrollRect = new RECTS16(x, y, w, h);
		UILayoutScrollBar scrollBarParam = new UILayoutScrollBar(UILayer.LAYER_LIST_PARTS, "com_prt_scroll_01", "com_prt_scroll_00", UIDirection.VERTICAL, scrollRect.x + scrollRect.w / 2, scrollRect.y + scrollRect.h / 2, scrollRect.w, scrollRect.h);
		scrollBarParam.uiAtlas = uiManager.UICommonAtlas;
		GameObject scrollBarObj = uiManager.CreateScrollBar(scrollBarParam, null, UISprite.Type.Sliced);
		scrollBar = scrollBarObj.GetComponent<UIScrollBar>();
		// Bar moves reach OnScrollBarChange, which scrolls the camera; UpdateScrollBar sets
		// isIgnoreCallback to block the loop back.
		EventDelegate.Add(scrollBar.onChange, OnScrollBarChange);

		UpdateScrollBar();
	}

	/// <summary>
	/// Creates the button, adds MitamaButton, MitamaButtonInfo and MitamaListItem, and appends it
	/// to mitamaButtonList. Callers rely on the new button being last in that list.
	/// </summary>
	virtual protected void CreateButtonImpl(string stillName, UIAtlas atlas, PlayerMitama mtm, RECTS16 rect, GameObject targetObj, string funcName, string longTapFunc, bool isRelate = true, bool isInvalidForce = false)
	{
		UIManager uiManager = UIManager.Instance;

		// atlasが無い場合はfadeMask
		if( atlas == null ) {
			atlas = UIManager.Instance.UICommonAtlas;
			stillName = "fadeMask";
		}

		int mitamaID = mtm.MitamaID;
		UILayoutButton uiButton = new UILayoutButton(UILayer.LAYER_LIST, stillName, targetObj, funcName, rect, false, E_SE.COMMON_END, longTapFunc);
		uiButton.uiAtlas = atlas;
		uiButton.EffectType = UIButtonEffect.EffectType.NONE;

		GameObject obj = uiManager.CreateButton(uiButton, this.scrollRoot, UISprite.Type.Simple);

		// MitamaButton
		MitamaButton mitamaButton = obj.AddComponent<MitamaButton>();
		if (this.mitamaListType == Type.POSSESS) {
			mitamaButton.SetupButton(mtm.MitamaUniqID, UILayer.LAYER_LIST, rect, this.mitamaAtlas, MitamaButton.Type.BUTTON, MitamaButton.ListType.POSSESS, isInvalidForce);
		} else {
			int mitamaLevel = mtm.MitamaLevel;
			mitamaButton.SetupButton(mitamaID, mitamaLevel, UILayer.LAYER_LIST, rect, this.mitamaAtlas, MitamaButton.Type.BUTTON, MitamaButton.ListType.DICTIONARY, isInvalidForce);
		}
		this.mitamaButtonList.Add(mitamaButton);
		mitamaButton.SetMitamaList(this);

		// MitamaButtonInfo
		MitamaButtonInfo info = obj.AddComponent<MitamaButtonInfo>();
		info.Init(mitamaID, mtm.MitamaLevel, (ulong)mtm.MitamaUniqID);

		// MitamaListItem
		MitamaListItem item = obj.AddComponent<MitamaListItem>();
		item.Init(this);

		UIGameObject[] objList = obj.GetComponentsInChildren<UIGameObject>();
		foreach (UIGameObject uiObj in objList) {
			uiObj.isStatic = true;
		}
	}

	/// <summary>
	/// Looks up the small image name for the id and searches mitamaAtlas for it; if none is found,
	/// CreateButtonImpl falls back to fadeMask.
	/// </summary>
	virtual protected void CreateMitamaButton(PlayerMitama mtm, RECTS16 rect, GameObject targetObj, string funcName, string longTapFunc, bool isRelate = true, bool isInvalidForce = false)
	{
		int mitamaID = mtm.MitamaID;
		string stillName = MitamaUtil.GetMitama_S_FileName(mitamaID);
		UIAtlas atlas = MitamaUtil.GetMitamaAtlas(this.mitamaAtlas, stillName);

		CreateButtonImpl(stillName, atlas, mtm, rect, targetObj, funcName, longTapFunc, isRelate, isInvalidForce);
	}

	/// <summary>
	/// Uses fadeMask from the common min atlas for every entry, whatever its id.
	/// </summary>
	virtual protected void CreateInvalidButton(PlayerMitama mtm, RECTS16 rect, GameObject targetObj, string funcName, string longTapFunc, bool isRelate = true, bool isInvalidForce = false)
	{
		string stillName = "fadeMask";
		UIAtlas atlas = AtlasManager.Instance.GetCommonMinAtlas();
		CreateButtonImpl(stillName, atlas, mtm, rect, targetObj, funcName, longTapFunc, isRelate, isInvalidForce);
	}

	/// <summary>
	/// 御霊リスト作成
	/// </summary>
	protected void CreateInvalidList(GameObject targetObj, string funcName, string longTapFunc)
	{
		// 御霊数(図鑑の最大数)
		mitamaList = new List<PlayerMitama>(GetDictionaryMitamaList());
		// Sorting happens before creation so buttons are laid out in sorted order.
		MitamaSortType type = MitamaListSort.GetDictionarySortType(VConfigData.GetDictionarySort());
		MitamaSortOrder order = MitamaListSort.GetDictionaryMitamaListSortOrder();
		mitamaList = this.listSorter.ExecuteSort(mitamaList, type, order);
		CreateListImpl(mitamaList, targetObj, funcName, longTapFunc);
	}

	/// <summary>
	/// 御霊リスト作成
	/// </summary>
	protected void CreateInvalidMinList(GameObject targetObj, string funcName, string longTapFunc)
	{
		// 御霊数(図鑑の最大数)
		mitamaList = new List<PlayerMitama>(GetDictionaryMitamaMinList(AddMitamaListNum));
		MitamaSortType type = MitamaListSort.GetDictionarySortType(VConfigData.GetDictionarySort());
		MitamaSortOrder order = MitamaListSort.GetDictionaryMitamaListSortOrder();
		mitamaList = this.listSorter.ExecuteSort(mitamaList, type, order);
		CreateListImpl(mitamaList, targetObj, funcName, longTapFunc);
	}

	/// <summary>
	/// Creates scrollRoot and places one fadeMask button per entry in rows of five, 104 apart,
	/// starting at layoutRect's top-left. Rects hold centers, so entry 0 is at (x + 47, y + 47) and
	/// entry 5 at (x + 47, y + 151).
	/// </summary>
	virtual protected void CreateListImpl(List<PlayerMitama> mtmList, GameObject targetObj, string funcName, string longTapFunc)
	{
		// ボタンの親を作る
		scrollRoot = new GameObject("ScrollRoot");
		scrollRoot.transform.parent	= listRootObject.transform;
		scrollRoot.transform.localPosition = defaultScrollRootPos;
		scrollRoot.transform.localScale	= Vector3.one;		

		int	ofsx = 0;		// xの配置位置
		int ofsy = 0;		// yの配置位置
		int width = 94;
		int height = 94;
		// Starts at 1 and rises after every fifth entry, so 20 entries end at 5; isDraggable is
		// set once it passes listRowNum.
		int dispRowNum = 1;	// 画面に表示する御霊の列数（スクロールしていない状態）		
		int depth = 0;

		for (int i = 0; i < mtmList.Count; i++) {			
			// Widethで生成位置を格納
			RECTS16 rect = new RECTS16((Int16)(layoutRect.x + ofsx + (width / 2)), (Int16)(layoutRect.y + ofsy + (height / 2)), (Int16)width, (Int16)height);
			// Unregistered entries are forced into the invalid look.
			CreateInvalidButton(mtmList[i], rect, targetObj, funcName, longTapFunc, true, !mtmList[i].IsRegisteredDictionary);

			// The first button's still depth is the base for the priority bands below.
			if (i == 0) {
				MitamaButton mtmBtn = this.mitamaButtonList[i];
				var sprite = mtmBtn.MitamaStill;
				depth = sprite.depth;
			}

			ofsx += 104;

			if (i % 5 == 4) {
				ofsx = 0;
				ofsy += 104;
				dispRowNum++;
			}

			if (dispRowNum > this.listRowNum) {
				this.isDraggable = true;
			}
		}

		for( int i = 0; i < mtmList.Count; i++ ){
			int stillPrio = depth + i;
			int attrPrio = depth + mtmList.Count + 1 + i;
			int iconPrio = depth + (mtmList.Count + 1) * 2 + i;
			int labelPrio = depth + (mtmList.Count + 1) * 3 + i;
			MitamaButton mtmBtn = this.mitamaButtonList[i];
			mtmBtn.SetPriority(stillPrio, attrPrio, iconPrio, labelPrio);
		}

		// Must match the button count, since ListBottomY and the refill loops index by it.
		this.maxMitamaButtonNum = mtmList.Count;
		isFinishBuildList	= true;
	}

	/// <summary>
	/// Same build as CreateListImpl, but it yields a frame after every AddMitamaListNum buttons;
	/// IsFinishBuildList turns true only after the last one.
	/// </summary>
	virtual protected IEnumerator CreateListImplAsync(List<PlayerMitama> mtmList, GameObject targetObj, string funcName, string longTapFunc)
	{
		// ボタンの親を作る
		scrollRoot = new GameObject("ScrollRoot");
		scrollRoot.transform.parent	= listRootObject.transform;
		scrollRoot.transform.localPosition = defaultScrollRootPos;
		scrollRoot.transform.localScale	= Vector3.one;
		
		int	ofsx = 0;		// xの配置位置
		int ofsy = 0;		// yの配置位置
		int width = 94;
		int height = 94;
		int dispRowNum = 1;	// 画面に表示する御霊の列数（スクロールしていない状態）
		int depth = 0;

		int loopCount = 0;
		// 100個ずつ生成
		for (int i = 0; i < mtmList.Count; i++)
		{
			// Widethで生成位置を格納
			RECTS16 rect = new RECTS16((Int16)(layoutRect.x + ofsx + (width / 2)), (Int16)(layoutRect.y + ofsy + (height / 2)), (Int16)width, (Int16)height);
			CreateInvalidButton(mtmList[i], rect, targetObj, funcName, longTapFunc, true, !mtmList[i].IsRegisteredDictionary);

			if (i == 0) {
				MitamaButton mtmBtn = this.mitamaButtonList[i];
				var sprite = mtmBtn.MitamaStill;
				depth = sprite.depth;
			}

			ofsx += 104;

			if (i % 5 == 4) {
				ofsx = 0;
				ofsy += 104;
				dispRowNum++;
			}

			if (dispRowNum > this.listRowNum) {
				this.isDraggable = true;
			}

			loopCount++;
			if (loopCount % AddMitamaListNum == 0) {
				yield return null;
			}
		}
		for( int i = 0; i < mtmList.Count; i++ ){
			int stillPrio = depth + i;
			int attrPrio = depth + mtmList.Count + 1 + i;
			int iconPrio = depth + (mtmList.Count + 1) * 2 + i;
			int labelPrio = depth + (mtmList.Count + 1) * 3 + i;
			MitamaButton mtmBtn = this.mitamaButtonList[i];
			mtmBtn.SetPriority(stillPrio, attrPrio, iconPrio, labelPrio);
		}
		this.maxMitamaButtonNum = mtmList.Count;
		isFinishBuildList = true;

		yield return null;
	}

	/// <summary>
	/// Top edge, in world space, of the first button's attribute sprite; it reads index 0, so at
	/// least one button must exist.
	/// </summary>
	protected float ListTopY {
		get {
			var button = this.mitamaButtonList[0];
			UISprite sprite = button.AttributeSprite;
			Vector3 topRight = sprite.worldCorners[1];
			return topRight.y;
		}
	}

	/// <summary>
	/// Bottom edge of the last in-use button; 0 when no button is in use.
	/// </summary>
	protected float ListBottomY {
		get {
			Vector3 bottomRight = Vector3.zero;
			if (this.maxMitamaButtonNum > 0) {
				var button = this.mitamaButtonList[this.maxMitamaButtonNum - 1];
				UISprite sprite = button.AttributeSprite;
				bottomRight = sprite.worldCorners[0];
			}
			return bottomRight.y;
		}
	}

	protected float ViewTopY {
		get {
			Vector4 clip = ViewClip;
			// Center y plus half the view height; ViewBottomY subtracts the same half.
			return clip.y + clip.w / 2f;
		}
	}

	protected float ViewBottomY {
		get {
			Vector4 clip = ViewClip;
			return clip.y - clip.w / 2f;
		}
	}
	
	protected Vector4 _viewClipVec = new Vector4();
	
	/// <summary>
	/// Packs viewBounds as center x, center y, width and height into x, y, z and w.
	/// </summary>
	protected Vector4 ViewClip {
		get {
			Bounds bounds = viewBounds;
			_viewClipVec.x = bounds.center.x;
			_viewClipVec.y = bounds.center.y;
			_viewClipVec.z = bounds.size.x;
			_viewClipVec.w = bounds.size.y;
			return _viewClipVec;
		}
	}

	/// <summary>
	/// Casts a forward ray from the first button of each row against screenBounds, and the whole
	/// row shares that result. It records the first hit row for the enable-check pass and calls
	/// SetActive only when a state changes.
	/// </summary>
	protected void UpdateButtonActivate()
	{
		var bCheck = false;
		this.startMitamaButtonIndex = 0;
		for (int i = 0; i < mitamaButtonList.Count; i += 5) {
			var button = mitamaButtonList[i];
			GameObject obj = button.gameObject;
			Ray ray = new Ray(obj.transform.position, Vector3.forward);
			bool isIn = screenBounds.IntersectRay(ray);

			if (isIn && !bCheck) {
				bCheck = true;
				this.startMitamaButtonIndex = i;
			}
			for (int j = 0; j < 5; j++) {
				if (i + j >= mitamaButtonList.Count) { break; }

				var b = mitamaButtonList[i + j];
				GameObject o = b.gameObject;
				b.IsUpdateButtonLabel = isIn;
				// Buttons past maxMitamaButtonNum are kept hidden whether or not they are in view.
				if (i + j >= maxMitamaButtonNum) {
					if (o.activeInHierarchy) {
						o.SetActive(false);
					}
				} else {
					if (o.activeInHierarchy != isIn) {
						o.SetActive(isIn);	// 表示・非表示
					}
				}
			}
		}
	}

	/// <summary>
	/// When the list bottom is above the view bottom, or the list top is below the view top, it
	/// moves the camera by that world gap divided by its lossy y scale. Only the lower edge is
	/// corrected when both apply.
	/// </summary>
	protected void AdjustView()
	{
		// Viewの領域情報を取得
		float viewUpperY = ViewTopY;
		float viewLowerY = ViewBottomY;

		// リストの領域情報を取得
		float bottomY = ListBottomY;
		float upperY = ListTopY;

		// 下限
		if (bottomY > viewLowerY) {
			float diff = (viewLowerY - bottomY) / listCamera.transform.lossyScale.y;
            listCamera.transform.localPosition += new Vector3(0f, -diff, 0f);
		} else if (upperY < viewUpperY) {
			float diff = (viewUpperY - upperY) / listCamera.transform.lossyScale.y;
            listCamera.transform.localPosition += new Vector3(0f, -diff, 0f);
		}

		UpdateButtonActivate();
	}

	/// <summary>
	/// An upward drag (positive y) is refused once the list bottom is above the view bottom; any
	/// other drag, including zero, is refused once the list top is below the view top.
	/// </summary>
	protected bool CheckMovable(Vector2 drag)
	{
		if(collisionRectObject == null) { return false; }

		bool isMovable = true;

		// リストの領域情報を取得
		float upperY = ListTopY;
		float bottomY = ListBottomY;

		// 表示領域情報を取得
		float viewUpperY = ViewTopY;
		float viewLowerY = ViewBottomY;

		// ドラッグ方向でチェック
		if (drag.y > 0f) {			// 上方向にドラッグ
			if (bottomY > viewLowerY) {
				isMovable = false;
			}
			
		} else {				// 下方向にドラッグ
			if (upperY < viewUpperY) {
				isMovable = false;
			}
		}

		return isMovable;
	}

	protected void UpdateScrollBar()
	{
		// Set while the bar is written so its change event does not move the camera.
		isIgnoreCallback = true;

		// リストの領域情報を取得
		float bottomY = ListBottomY;
		float upperY = ListTopY;

		// まずは、リストの開始・終了位置がカメラの視野の外かどうかをチェックして
		// 外にいるか、判定
		if (bottomY < upperY) {
			// Viewの領域情報を取得
			float viewHeight = viewBounds.extents.y;	// カメラ視野の領域情報を取得

			// Gives the parts of the list below and above the view as fractions of list height.
			// For height 1000 with 300 above and 200 below: upper 0.3, bottom 0.2, barSize 0.5,
			// value 1 - 0.2 / 0.5 = 0.6.
			float bottomDistance = viewBounds.center.y - viewHeight - bottomY;
			float upperDistance = upperY - viewHeight - viewBounds.center.y;
			float listHeight = upperY - bottomY;
			bottomDistance = Mathf.Clamp01(bottomDistance / listHeight);	// カメラ視野からリストの終端まで距離(比)
			upperDistance = Mathf.Clamp01(upperDistance / listHeight);	// カメラ視野からリストの起点まで距離(比)

			// 以下のカメラ視野の下側と上側の隙間からスクロール終端少し上側をスクロールバー位置とする
			float adjust = bottomDistance + upperDistance;
			scrollBar.barSize = 1 - adjust;
			// When the hidden part is at most 0.001 of the list, the value is pinned to 0.
			scrollBar.value = adjust > 0.001f ? 1 - bottomDistance / adjust : 0;
		}

		isIgnoreCallback = false;
	}

	bool isIgnoreCallback = false;

	protected void OnScrollBarChange()
	{
		// Reentry guard, also set by UpdateScrollBar.
		if (!isIgnoreCallback) {
			isIgnoreCallback = true;
			
			// リストの領域情報を取得
			updateTimer = 0.1f;
			isUpdate = true;
			// A list that cannot be dragged maps every bar value to 0.
			float trans = isDraggable ? scrollBar.value : 0;
			float viewTopY = ViewTopY;
			float viewBottomY = ViewBottomY;
			float listTopY = ListTopY;
			float listBottomY = ListBottomY;
			Transform tf = this.listCamera.transform;
			Vector3 p = tf.localPosition;
			float tr1 = tf.lossyScale.y;
			// bottom offsets the camera by the gap between view top and list top, and top by the
			// gap between view bottom and list bottom. The value blends linearly between them, so
			// 0.5 with 100 and -400 gives -150, rounded to whole units.
			float bottom = p.y - ((viewTopY - listTopY) / tr1);
			float top = p.y - ((viewBottomY - listBottomY) / tr1);
			float slideTo = Mathf.Lerp(bottom, top, trans);
			slideTo = Mathf.Round(slideTo);
			tf.localPosition = new Vector3(p.x, slideTo, p.z);
			
			UpdateButtonActivate();
			isIgnoreCallback = false;
		}
	}

	void Awake()
	{
		// Cached here because SetScreenBounds, called on every read of screenBounds, depends on
		// it.
		mitamaListPanelObject = UIManager.Instance.GetListPartsLayerObject();
		this.SetScreenBounds();
	}

	void SetScreenBounds()
	{
		// The center is the midpoint of corners[0] and corners[2]. Width and height use the same
		// corner gaps as SetBounds.
		if(mitamaListPanelObject != null) {
			UIPanel panel = mitamaListPanelObject.GetComponent<UIPanel>();
			Vector3[] corners = panel.worldCorners;
			Vector3 topL = corners[1];
			Vector3 btmL = corners[0];
			Vector3 btmR = corners[2];
			Vector3 center = (btmL + btmR) / 2;

			float width = Mathf.Abs(topL.x - btmR.x);
			float height = Mathf.Abs(topL.y - btmL.y);
			screenBounds = new Bounds(center, new Vector3(width, height, 1f));
		} else {
			// With no panel, a full-image box is created only to be measured and then destroyed;
			// this runs on every read while the panel is missing.
			UIManager uiManager = UIManager.Instance;
			int imageW = uiManager.ImageWidth;
			int imageH = uiManager.ImageHeight;
			int x = imageW / 2;
			int y = imageH / 2;
			UILayoutCollisionBox collisionRectParam = new UILayoutCollisionBox(UILayer.LAYER_REARMOST, x, y, imageW, imageH);
			GameObject newCollisionRectObject= uiManager.CreateCollisionBox(collisionRectParam, null);

			Vector3 center = newCollisionRectObject.transform.position;
			UIWidget widget = newCollisionRectObject.GetComponent<UIWidget>();
			Vector3[] corners = widget.worldCorners;
			Vector3 topL = corners[1];
			Vector3 btmL = corners[0];
			Vector3 btmR = corners[2];
			
			float width = Mathf.Abs(topL.x - btmR.x);
			float height = Mathf.Abs(topL.y - btmL.y);
			screenBounds = new Bounds(center, new Vector3(width, height, 1f));
			Destroy(newCollisionRectObject);	// 不要な為削除
		}
	}

	public int LabelIndex {
		get { return labelIndex; }
	}

	public float ListButtonSortLabelAlpha {
		get { return listButtonSortLabelAlpha; }
	}

	float labelDispTime = 0.25f;

	/// <summary>
	/// Repeats every 1.25 s: 0.25 s fade in, 0.75 s at full alpha, and 0.25 s fade out. At time 1.1
	/// the alpha is 1 - 0.1 / 0.25 = 0.6.
	/// </summary>
	void UpdateSortLabel()
	{
		float time = Mathf.Repeat(Time.time, labelDispTime * 5);
		if (time < labelDispTime) {
			float alpha = time / labelDispTime;
			listButtonSortLabelAlpha = alpha;
		} else if (time < (labelDispTime * 4)) {
			listButtonSortLabelAlpha = 1;
		} else if (time < (labelDispTime * 5)) {
			float alpha = 1 - ((time - labelDispTime * 4) / (labelDispTime));
			listButtonSortLabelAlpha = alpha;
		}
		// The time drops only when the cycle wraps, so labelIndex advances once per cycle through
		// MathUtil.iLoopAdd with MaxLabelIndex.
		if( animeTime > time ) {
			this.labelIndex = MathUtil.iLoopAdd(this.labelIndex, 1, this.MaxLabelIndex);
		}
		animeTime = time;
	}

	bool isEnableUpdate()
	{
		// Needs listRootObject to exist; Update does nothing while the root is inactive.
		return listRootObject.activeInHierarchy;
	}

	float animeTime = 0.0f;
	int labelIndex = 0;

	int MaxLabelIndex = 2;
	float listButtonSortLabelAlpha = 0.0f;

	/// <summary>
	/// Each frame it runs the label cycle and the delayed z offset, then tracks the first touch to
	/// detect a flick. The flick is stored here and applied in FixedUpdate.
	/// </summary>
	void Update()
	{
		if (!isEnableUpdate()) { return; }

		UpdateSortLabel();

		// ポーズ処理(左右に軽く動くやつ)
		if (updateTimer <= 0f) {
			// Runs once per scroll-bar change. It sets z to defaultPosZ plus PingPong(Time.time,
			// 0.1), a value from 0 to 0.1.
			if( isUpdate == true ) {
				isUpdate = false;
				Transform tf = listCamera.transform;
				Vector3 p = tf.localPosition;
				float ofsZ = Mathf.PingPong(Time.time, 0.1f);
				tf.localPosition = new Vector3(p.x, p.y, defaultPosZ + ofsZ);
			}
		}
		// Keeps falling below zero; only OnScrollBarChange raises it again.
		updateTimer -= Time.deltaTime;

		// Only the first touch is read, and touches are ignored while the list is slid out.
		if( Input.touchCount > 0 && isSlideOut == false ) {
			Touch touch = Input.GetTouch(0);
			
			switch( touch.phase ) {
			case TouchPhase.Began :		// タッチが始まったとき
				Debug.Log("touch began :: pos = " + touchStartPos);
				isEnableSwipe = false;
				// Start positions are recorded only when Press(true) has marked the list as
				// pressed.
				if (isEnableFlick) {
					touchStartPos = touch.position;
					touchPrePos = touchStartPos;
					touchPrePrePos = touchPrePos;
					isExecFlick = false;
				}
				break;
			case TouchPhase.Stationary :	// 触れているけど、指が動いていないとき
				// A finger that stays within flickMag of the start in y cancels the swipe, and the
				// start moves to the current position.
				if (Mathf.Abs(touch.position.y - touchStartPos.y) < flickMag) {
					isEnableSwipe = false;
				}
				touchStartPos = touch.position;
				Debug.Log("touch statonary :: pos = " + touchStartPos);
				break;
			case TouchPhase.Moved :			// 指が画面に触れたまま動いたとき
				// Per-frame y movement as a fraction of screen height. At least FlickThresholdVal
				// keeps the swipe going and shifts the two stored previous positions; slower
				// motion cancels both swipe and flick.
				float direction = Mathf.Abs(touch.position.y - touchPrePos.y);
				float diffRatio = direction / Screen.height;
				Debug.Log(string.Format("diff Ratio :: {0}", diffRatio));
				if (isEnableFlick && (diffRatio >= FlickThresholdVal)) {		// 動いている時
					isEnableSwipe = true;
					touchPrePrePos = touchPrePos;
					touchPrePos = touch.position;
					Debug.Log("touch move :: pos = " + touchPrePos);
				} else {
					isEnableSwipe = false;
					isExecFlick = false;
					touchStartPos = touch.position;
					Debug.Log("touch move stop:: pos = " + touchStartPos);
				}
				break;
			case TouchPhase.Ended :		// タッチが離れた時
				Debug.Log("touch ended :: pos = " + touch.position);

				if (isEnableSwipe) {
					isExecFlick = true;
					// Distance from the last recorded position; if that final step is under the
					// threshold, the one before it is used. A 60 px flick gives 60 × 0.4 × ratio.
					float flickValue = touch.position.y - touchPrePos.y;
					float flickDiff = Mathf.Abs(flickValue);
					if ((flickDiff / Screen.height) < FlickThresholdVal) {
						flickValue = touch.position.y - touchPrePrePos.y;
					}
					Debug.Log("flickValue = " + flickValue);
					float screenToImage = UIManager.Instance.ImageToScreenRatio;
					flickMoveValue = new Vector2(0, flickValue * flickValueAdjust * screenToImage);
					isFlickMove = true;
					moveTime = flickMoveTime;
				} else {
					isFlickMove = false;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Each fixed step passes flickMoveValue, scaled by the time left before that step, to
	/// DragForce, so the push fades linearly over flickMoveTime. A slow Moved frame clears
	/// isExecFlick and ends it early.
	/// </summary>
	void FixedUpdate()
	{
		if (isFlickMove) {
			float diffMoveTime = moveTime / flickMoveTime;
			Vector2 flickMoveVal = new Vector2(0, flickMoveValue.y * diffMoveTime);
			moveTime -= Time.fixedDeltaTime;
			if (moveTime <= 0.0f) {
				isFlickMove = false;
				isExecFlick = false;
			} else if (isExecFlick) {
				DragForce(flickMoveVal);
			}
		}
	}

	void OnDestroy()
	{
		// Needed because DontDestroyOnLoad detached the root from the scene's lifetime.
		Destroy(this.listRootObject);
	}

	/// <summary>
	/// Matches CreateMitamaButton and CreateInvalidButton, letting UpdateListImpl choose which
	/// image source new buttons use.
	/// </summary>
	protected delegate void CreateButtonFunc(PlayerMitama mtm, RECTS16 rect, GameObject targetObj, string funcName, string longTapFunc, bool isRelate = true, bool isInvalidForce = false);

	public delegate void SlideAnimeFinishCallback();

	protected float updateTimer = 0.0f;
	protected bool isUpdate = false;

	protected Vector2 touchStartPos = Vector2.zero;

	/// <summary>
	/// Pixel distance in y within which a stationary finger cancels the swipe.
	/// </summary>
	protected float flickMag = 1.0f;

	protected Vector2 touchPrePos = Vector2.zero;
	protected Vector2 touchPrePrePos = Vector2.zero;

	/// <summary>
	/// Base z for the small offset Update applies after scroll-bar moves.
	/// </summary>
	protected float defaultPosZ	= 0f;

	/// <summary>
	/// Scales the flick distance before the image-to-screen ratio is applied.
	/// </summary>
	public float flickValueAdjust = 0.4f;
	protected bool isExecFlick	= false;
	protected Vector2 flickMoveValue = Vector2.zero;
	protected bool isFlickMove = false;
	/// <summary>
	/// Duration of a flick push; FixedUpdate counts moveTime down from this value.
	/// </summary>
	public float flickMoveTime = 0.25f;
	protected float moveTime	= 0.0f;
}
