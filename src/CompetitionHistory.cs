/*
 * Shows the competition history as a paged list with up to ten records per page, plus a back
 * button and first, previous, next and last page buttons. Initialize must run first, because it
 * fetches the ReceptionManager that the back button uses. CreateLayout then copies the records
 * from DataManager into rankingHistoryDataList and builds the frame, the list and the page bar
 * under rootObj. Each page button changes nowPage and calls UpdateHistoryList, which refreshes the
 * page bar and rebuilds the whole list under historyListRootObj. A page with more than three rows
 * goes into a scroll list; a shorter page is placed directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CompetitionHistory : ReceptionUIBase
{
	/// <summary>
	/// IsScroll, SetDispDataIdx and GetTotalPage use the literal values 3 and 10, not these
	/// constants, so changing a constant alone changes nothing.
	/// </summary>
	private const int LIMIT_NON_SCROLL = 3;

	private const int LIMIT_PER_PAGE = 10;

	/// <summary>
	/// Parent of every widget this screen creates, so destroying it tears down the whole screen.
	/// </summary>
	private GameObject rootObj;

	private ReceptionManager receptionMgr;

	private UIScrollList scrollList;

	/// <summary>
	/// Zero-based index of the page on display; the page label shows it plus one.
	/// </summary>
	private int nowPage;

	/// <summary>
	/// Depth of the list background sprite, read in CreateListBase; every row widget's depth is
	/// offset from it.
	/// </summary>
	private int baseDepth;

	private List<VRankingHistory> rankingHistoryDataList;

	private UILabel pageUILabel;

	private GameObject prePageBtn;

	private GameObject nextPageBtn;

	private GameObject topPageBtn;

	private GameObject endPageBtn;

	/// <summary>
	/// Holds the rows and any scroll list for the current page; it is destroyed and rebuilt on
	/// every page change.
	/// </summary>
	private GameObject historyListRootObj;

	public void SetActive(bool active)
	{
		this.rootObj.SetActive(active);
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(this.rootObj);
	}

	public void Initialize()
	{
		this.receptionMgr = base.gameObject.GetComponent<ReceptionManager>();
	}

	/// <summary>
	/// The order of steps matters. The data must be loaded before the list is built, rootObj must
	/// exist before anything is parented to it, and CreateListBase must set baseDepth before
	/// CreateHistoryList reads it.
	/// </summary>
	public void CreateLayout()
	{
		this.SetRankingHistoryData();
		this.nowPage = 0;
		int posX = 0;
		int posY = 0;
		UILayoutActiveSprite layoutActiveSprite = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "bg_jit_0000", posX, posY);
		layoutActiveSprite.uiPivot = UIWidget.Pivot.TopLeft;
		this.rootObj = UIManager.Instance.CreateActiveSprite(layoutActiveSprite, null, UISprite.Type.Simple);
		this.rootObj.name = "CompetitionHistoryRoot";
		int posX2 = 62;
		int posY2 = 99;
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", posX2, posY2, true);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject go = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.rootObj, go, false);
		int posX3 = 270;
		int posY3 = 124;
		UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_TAIKAIRIREKI), 24, posX3, posY3, UILabelEffect.OUTLINE, Color.white);
		GameObject go2 = UIManager.Instance.CreateLabel(layoutLabel, null);
		UIManager.RelateParentChild(this.rootObj, go2, false);
		this.CreateListBase();
		this.CreateHistoryList();
		// The back button calls ClickedCompHistoryBackBtn by name, so that method's name must
		// match this string.
		base.CreateBackBtn("ClickedCompHistoryBackBtn", UILayer.LAYER_MIDDLE, this.rootObj);
		// This runs last because it ends by calling UpdateChangePageUI, which needs the label and
		// all four buttons to exist.
		this.CreateChangePageUI();
	}

	public void OnFinalize()
	{
		this.Destroy();
		this.rankingHistoryDataList.Clear();
	}

	private void ClickedCompHistoryBackBtn()
	{
		// Only asks the manager for the top scene; the switch itself happens wherever NextScene is
		// read.
		this.receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;
	}

	/// <summary>
	/// Reuses the list if it already exists and always clears it, so calling this again does not
	/// duplicate records.
	/// </summary>
	private void SetRankingHistoryData()
	{
		if (this.rankingHistoryDataList == null)
		{
			this.rankingHistoryDataList = new List<VRankingHistory>();
		}
		this.rankingHistoryDataList.Clear();
		for (int i = 0; i < DataManager.GetVRankingHistory().NUM; i++)
		{
			this.rankingHistoryDataList.Add(DataManager.GetVRankingHistory().GetData(i));
		}
	}

	/// <summary>
	/// Counts the rows on the given page and reports true when there are more than three. With 25
	/// records, page 2 covers indices 20 to min(29, 24) = 24, which is 5 rows, so it scrolls. With
	/// 12 records, page 1 covers indices 10 to 11, which is 2 rows, so it does not.
	/// </summary>
	private bool IsScroll(int page)
	{
		bool result = false;
		int count = this.rankingHistoryDataList.Count;
		int num = page * 10;
		int num2 = Mathf.Min(num + 10 - 1, count - 1);
		int num3 = num2 - num + 1;
		if (num3 > 3)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Gives the inclusive index range for a page, capped at the last record; 25 records on page 2
	/// give 20 to 24. With no records, endIdx is -1 and the caller draws no rows.
	/// </summary>
	private void SetDispDataIdx(int page, out int startIdx, out int endIdx)
	{
		startIdx = page * 10;
		endIdx = Mathf.Min(startIdx + 10 - 1, this.rankingHistoryDataList.Count - 1);
	}

	private void CreateListBase()
	{
		int posX = 0;
		int posY = 147;
		int sizeX = 540;
		int sizeY = 682;
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", posX, posY, sizeX, sizeY, true);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Sliced);
		// The depth is captured before parenting so that the list rows can be layered above this
		// background.
		this.baseDepth = gameObject.GetComponent<UISprite>().depth;
		UIManager.RelateParentChild(this.rootObj, gameObject, false);
	}

	private void CreateChangePageUI()
	{
		int posX = 30;
		int posY = 774;
		int sizeX = 480;
		int sizeY = 85;
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_FRONT, "com_win_hanyou", posX, posY, sizeX, sizeY, true);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject go = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(this.rootObj, go, false);
		int posX2 = 138;
		int posY2 = 797;
		int sizeX2 = 36;
		int sizeY2 = 36;
		// Each button adds half its size to its top-left coordinates; the button is called back by
		// method name on this component's GameObject.
		UILayoutButton layoutButton = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow_00", base.gameObject, "ClickedToPrePageBtn", posX2 + sizeX2 / 2, posY2 + sizeY2 / 2, sizeX2, sizeY2, E_SE.CMN_CHOICE, string.Empty);
		layoutButton.uiAtlas = UIManager.Instance.UICommonAtlas;
		this.prePageBtn = UIManager.Instance.CreateButton(layoutButton, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.rootObj, this.prePageBtn, false);
		int posX3 = 366;
		int posY3 = 797;
		int sizeX3 = 36;
		int sizeY3 = 36;
		UILayoutButton layoutButton2 = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow_01", base.gameObject, "ClickedToNextPageBtn", posX3 + sizeX3 / 2, posY3 + sizeY3 / 2, sizeX3, sizeY3, E_SE.CMN_CHOICE, string.Empty);
		layoutButton2.uiAtlas = UIManager.Instance.UICommonAtlas;
		this.nextPageBtn = UIManager.Instance.CreateButton(layoutButton2, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.rootObj, this.nextPageBtn, false);
		int posX4 = 67;
		int posY4 = 797;
		int sizeX4 = 56;
		int sizeY4 = 36;
		UILayoutButton layoutButton3 = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow03", base.gameObject, "ClickedToRankingHistoryTopBtn", posX4 + sizeX4 / 2, posY4 + sizeY4 / 2, sizeX4, sizeY4, E_SE.CMN_CHOICE, string.Empty);
		layoutButton3.uiAtlas = UIManager.Instance.UICommonAtlas;
		this.topPageBtn = UIManager.Instance.CreateButton(layoutButton3, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.rootObj, this.topPageBtn, false);
		int posX5 = 414;
		int posY5 = 797;
		int sizeX5 = 56;
		int sizeY5 = 36;
		UILayoutButton layoutButton4 = new UILayoutButton(UILayer.LAYER_FRONT, "com_prt_arrow_02", base.gameObject, "ClickedToRankingHistoryEndBtn", posX5 + sizeX5 / 2, posY5 + sizeY5 / 2, sizeX5, sizeY5, E_SE.CMN_CHOICE, string.Empty);
		layoutButton4.uiAtlas = UIManager.Instance.UICommonAtlas;
		this.endPageBtn = UIManager.Instance.CreateButton(layoutButton4, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.rootObj, this.endPageBtn, false);
		int posX6 = 270;
		int posY6 = 814;
		// The label starts at page 1 and is overwritten at once by UpdateChangePageUI below.
		UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_FRONT, string.Format("{0}/{1}", 1, this.GetTotalPage()), 20, posX6, posY6);
		GameObject gameObject = UIManager.Instance.CreateLabel(layoutLabel, null);
		UILabel component = gameObject.GetComponent<UILabel>();
		component.color = UIManager.Instance.defaultBlack;
		this.pageUILabel = component;
		UIManager.RelateParentChild(this.rootObj, gameObject, false);
		this.UpdateChangePageUI();
	}

	private void ClickedToPrePageBtn()
	{
		// Clamped at 0 so the page never goes negative.
		this.nowPage = Mathf.Max(0, this.nowPage - 1);
		this.UpdateHistoryList();
	}

	private void ClickedToNextPageBtn()
	{
		int totalPage = this.GetTotalPage();
		// The next and last buttons are hidden on the final page by UpdateChangePageUI, so this
		// handler is only reachable from earlier pages.
		this.nowPage = Mathf.Min(totalPage, this.nowPage + 1);
		this.UpdateHistoryList();
	}

	private void ClickedToRankingHistoryTopBtn()
	{
		this.nowPage = 0;
		this.UpdateHistoryList();
	}

	private void ClickedToRankingHistoryEndBtn()
	{
		this.nowPage = this.GetTotalPage() - 1;
		this.UpdateHistoryList();
	}

	/// <summary>
	/// The page bar is updated first, then the old list root is destroyed and a new one is built.
	/// Object.Destroy takes effect at the end of the frame, so the old and new roots coexist until
	/// then.
	/// </summary>
	private void UpdateHistoryList()
	{
		this.UpdateChangePageUI();
		UnityEngine.Object.Destroy(this.historyListRootObj);
		this.CreateHistoryList();
	}

	private void UpdateChangePageUI()
	{
		this.pageUILabel.text = string.Format("{0}/{1}", this.nowPage + 1, this.GetTotalPage());
		// Previous and top are shown only after the first page; next and end are shown only while
		// a later page exists.
		bool flag = this.nowPage > 0;
		this.prePageBtn.SetActive(flag);
		this.topPageBtn.SetActive(flag);
		bool flag2 = this.nowPage + 1 < this.GetTotalPage();
		this.nextPageBtn.SetActive(flag2);
		this.endPageBtn.SetActive(flag2);
	}

	/// <summary>
	/// Rounds the record count up to whole pages of ten: 25 gives 3, 30 gives 3, and 0 gives 0. The
	/// count is read from DataManager, not from the copied list.
	/// </summary>
	private int GetTotalPage()
	{
		int result = 1;
		int num = DataManager.GetVRankingHistory().NUM;
		if (num % 10 == 0)
		{
			result = num / 10;
		}
		else if (num % 10 != 0)
		{
			result = num / 10 + 1;
		}
		return result;
	}

	private void CreateHistoryList()
	{
		// A fresh root each time, so one Destroy call in UpdateHistoryList removes every row and
		// the scroll list.
		this.historyListRootObj = new GameObject("HistoryListRoot");
		UIManager.RelateParentChild(this.rootObj, this.historyListRootObj, false);
		this.historyListRootObj.transform.localPosition = Vector3.zero;
		this.historyListRootObj.transform.localScale = Vector3.one;
		bool flag = this.IsScroll(this.nowPage);
		// The scroll list is created only for pages with more than three rows; otherwise the rows
		// stay at their absolute positions under the root.
		if (flag)
		{
			int clippingWidth = 408;
			int clippingHeight = 172;
			int posX = 0;
			int posY = 155;
			int sizeX = 540;
			int sizeY = 619;
			UILayoutScrollList layoutScrollList = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, posX + sizeX / 2, posY + sizeY / 2, sizeX, sizeY, clippingWidth, clippingHeight, false, -3, false, true);
			layoutScrollList.uiPivot = UIWidget.Pivot.Center;
			GameObject go = UIManager.Instance.CreateScrollList(layoutScrollList, null, UISprite.Type.Sliced);
			this.scrollList = go.GetComponent<UIScrollList>();
			UIManager.RelateParentChild(this.historyListRootObj, go, false);
		}
		// Vertical spacing between rows in pixels. Row i's frame is centred at y = 155 + 168 * i +
		// 86, so row 1 sits 168 pixels below row 0.
		int num = 168;
		int num2 = 0;
		int num3 = 0;
		this.SetDispDataIdx(this.nowPage, out num2, out num3);
		int num4 = num3 - num2 + 1;
		for (int i = 0; i < num4; i++)
		{
			VRankingHistory rankingHistory;
			// A null record is skipped, but it still uses its slot i, so its position and depths
			// are left empty.
			if ((rankingHistory = this.rankingHistoryDataList[num2 + i]) != null)
			{
				GameObject go2 = null;
				int sizeX2 = 408;
				int sizeY2 = 172;
				int posX2 = 66 + sizeX2 / 2;
				int posY2 = 155 + num * i + sizeY2 / 2;
				UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_stutes", posX2, posY2, sizeX2, sizeY2, true);
				layoutSprite.uiPivot = UIWidget.Pivot.Center;
				go2 = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Sliced);
				UISprite component = go2.GetComponent<UISprite>();
				// Depths are banded by widget kind. With num4 rows, frames take baseDepth + i,
				// stills take baseDepth + num4 + i, and so on up to the point label in band 6, so
				// each kind draws above the previous one on every row.
				component.depth = this.baseDepth + num4 * 0 + i;
				UIManager.RelateParentChild(this.historyListRootObj, go2, false);
				int posX3 = 118;
				int posY3 = 172 + num * i;
				int compeID = rankingHistory.GetCompetitionID();
				// The still image comes from the competition's still ID, zero-padded to three
				// digits in the sprite name.
				int stillID = DataManager.GetArrayCompetition().GetStillID(compeID);
				UILayoutSprite layoutSprite2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "cmp_history_s_" + stillID.ToString("D3"), posX3, posY3, false);
				layoutSprite2.uiPivot = UIWidget.Pivot.TopLeft;
				layoutSprite2.uiAtlas = AtlasManager.Instance.GetCompetitionHistoryAtlas();
				GameObject go3 = UIManager.Instance.CreateSprite(layoutSprite2, null, UISprite.Type.Sliced);
				UISprite component2 = go3.GetComponent<UISprite>();
				component2.depth = this.baseDepth + num4 * 1 + i;
				Vector3 localScale = go3.transform.localScale;
				// Only x and y are shrunk to 75 percent; z is kept.
				go3.transform.localScale = new Vector3(localScale.x * 0.75f, localScale.y * 0.75f, localScale.z);
				UIManager.RelateParentChild(go2, go3, false);
				int sizeX3 = 144;
				int sizeY3 = 28;
				int posX4 = 285;
				int posY4 = 276 + num * i + sizeY3 / 2;
				// GetTotalF chooses the rank badge sprite, and it also decides below whether the
				// date label is drawn.
				string spriteName = (!rankingHistory.GetTotalF()) ? "tra_prt_rank_01" : "tra_prt_rank_03";
				UILayoutSprite layoutSprite3 = new UILayoutSprite(UILayer.LAYER_MIDDLE, spriteName, posX4, posY4, sizeX3, sizeY3, false);
				layoutSprite3.uiPivot = UIWidget.Pivot.Right;
				GameObject go4 = UIManager.Instance.CreateSprite(layoutSprite3, null, UISprite.Type.Sliced);
				UISprite component3 = go4.GetComponent<UISprite>();
				component3.depth = this.baseDepth + num4 * 2 + i;
				UIManager.RelateParentChild(go2, go4, false);
				// Right-aligns the order number in seven digit slots, 20 pixels apart. For order
				// 42, the text "42" gives num5 = 5, so j runs 5 and 6, placing '4' at x = 256 + 14
				// + 100 = 370 and '2' at x = 390. num6 walks the characters left to right.
				string text = rankingHistory.GetOrder().ToString();
				int num7 = 7;
				int num5 = num7 - text.Length;
				int num6 = 0;
				for (int j = num5; j < num7; j++)
				{
					int sizeX4 = 28;
					int sizeY4 = 28;
					int posX5 = 256 + sizeX4 / 2 + 20 * j;
					int posY5 = 274 + num * i + sizeY4 / 2;
					// Each digit is drawn as a sprite whose name ends in that character.
					UILayoutSprite layoutSprite4 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_status_num_0" + text[num6], posX5, posY5, sizeX4, sizeY4, true);
					layoutSprite4.uiPivot = UIWidget.Pivot.Center;
					GameObject go5 = UIManager.Instance.CreateSprite(layoutSprite4, null, UISprite.Type.Sliced);
					UISprite component4 = go5.GetComponent<UISprite>();
					component4.depth = this.baseDepth + num4 * 3 + i;
					UIManager.RelateParentChild(go2, go5, false);
					num6++;
				}
				int sizeX5 = 20;
				int sizeY6 = 20;
				int posX6 = 403 + sizeX5 / 2;
				int posY6 = 281 + num * i + sizeY6 / 2;
				UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPETITION_HISTORY_RANK_STR), 20, posX6, posY6, sizeX5, sizeY6);
				GameObject gameObject = UIManager.Instance.CreateLabel(layoutLabel, null);
				UILabel component5 = gameObject.GetComponent<UILabel>();
				component5.depth = this.baseDepth + num4 * 4 + i;
				component5.color = UIManager.Instance.defaultBlack;
				UIManager.RelateParentChild(go2, gameObject, false);
				// The date is shown only for records where GetTotalF is false.
				if (!rankingHistory.GetTotalF())
				{
					int sizeX6 = 135;
					int sizeY7 = 18;
					int posX7 = 117;
					int posY7 = 250 + num * i + sizeY7 / 2;
					string text2 = rankingHistory.GetDate().ToString("yyyy/MM/dd");
					UILayoutLabel layoutLabel2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, text2, 18, posX7, posY7, sizeX6, sizeY7);
					layoutLabel2.uiPivot = UIWidget.Pivot.Left;
					GameObject gameObject2 = UIManager.Instance.CreateLabel(layoutLabel2, null);
					UILabel component6 = gameObject2.GetComponent<UILabel>();
					component6.depth = this.baseDepth + num4 * 5 + i;
					component6.color = UIManager.Instance.defaultBlack;
					UIManager.RelateParentChild(go2, gameObject2, false);
				}
				int sizeX7 = 135;
				int sizeY8 = 18;
				// With a right pivot, the right edge of the point text sits at x = 288 + 135 =
				// 423.
				int posX8 = 288 + sizeX7;
				int posY8 = 250 + num * i + sizeY8 / 2;
				string text3 = rankingHistory.GetCompePoint().ToString() + SysMsgManager.GetMsg(E_SYS_MSG.UNIT_KIZUNA_POINT);
				UILayoutLabel layoutLabel3 = new UILayoutLabel(UILayer.LAYER_MIDDLE, text3, 18, posX8, posY8, sizeX7, sizeY8);
				layoutLabel3.uiPivot = UIWidget.Pivot.Right;
				GameObject gameObject3 = UIManager.Instance.CreateLabel(layoutLabel3, null);
				UILabel component7 = gameObject3.GetComponent<UILabel>();
				component7.depth = this.baseDepth + num4 * 6 + i;
				component7.color = UIManager.Instance.defaultBlack;
				UIManager.RelateParentChild(go2, gameObject3, false);
				// Rows are added to the scroll list only after all their children are attached.
				if (flag)
				{
					this.scrollList.AddItem(go2);
				}
			}
		}
		if (flag)
		{
			// Called once, after every row has been added.
			this.scrollList.DispStart();
		}
	}

	/// <summary>
	/// When Unity destroys this component, rootObj and everything under it are destroyed too.
	/// </summary>
	private void OnDestroy()
	{
		this.Destroy();
	}
}
