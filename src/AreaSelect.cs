/*
 * Builds and runs the area-selection screen of job selection. Initialize resets the per-screen
 * state, and CreateAreaScene then builds a panel holding a territory-change button, a character
 * effect with a speech bubble, and one button per selectable area; a scroll list is used once
 * there are more than four areas. For the normal job type the areas are the VArea table sorted by
 * descending ID; otherwise branch, event and special areas are merged and sorted in that order,
 * and later code tells the kinds apart by index range, so branchAreaNum, eventAreaNum and
 * dispAreaList must stay in step. Each button's bonus and time-limit labels go into
 * bonusUILabelList and are refreshed about once a second from FixedUpdate, while reveal effects
 * for new and clear marks turn list dragging off until their callbacks finish. Clicks send NetUtil
 * requests whose success callbacks hand control to JobSelectManager, and whose failure callbacks
 * show retry dialogs that resend the request or go back to the start scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AreaSelect : JobSelectUIBase
{
	/// <summary>
	/// Pairs an area ID with its job kind so that GetValidArea can sort branch, event and special
	/// areas in one list with SortByJobType.
	/// </summary>
	public class AreaInfo
	{
		public int areaID  = 0;
		public JobType type = JobType.INVALID_JOB_TYPE;
		
		//==================================================
		// Public functions (コンストラクタ)
		//==================================================
		public AreaInfo(int _areaID, JobType _type)
		{
			areaID = _areaID;
			type = _type;
		}
	}
	
	//==================================================
	// Inner class
	//==================================================
	public class BonusUILabel
	{
		/// <summary>
		/// Back bar sprite shared by this button's bonus labels; when both bonus kinds run out,
		/// UpdateLimitTimeLabel finds its FadeUILabel through this object and destroys it.
		/// </summary>
		public GameObject baseObj = null;
		public UILabel limitTimeUILabel = null;
		public UILabel bonusUILabel = null;
		public UILabel branchLimitTimeUILabel = null;
		public UILabel branchBonusUILabel = null;
		/// <summary>
		/// areaID and jobType let UpdateNormalBonus look up the campaign data again on every
		/// refresh without going back to the button.
		/// </summary>
		public int areaID = 0;
		public JobType jobType = JobType.INVALID_JOB_TYPE;
		
		/// <summary>
		/// Any of the label arguments, and the base object, may be null, depending on which bonuses
		/// and limit labels CreateBonus made for the area; UpdateLimitTimeLabel null-checks each
		/// one before using it.
		/// </summary>
		public BonusUILabel(GameObject _baseObj, UILabel _limitUILabel, UILabel _bonusUILabel,
			UILabel _branchLimitUILabel, UILabel _branchBonusUILabel, int _areaID, JobType _jobType)
		{
			baseObj = _baseObj;
			limitTimeUILabel = _limitUILabel;
			bonusUILabel = _bonusUILabel;
			branchLimitTimeUILabel = _branchLimitUILabel;
			branchBonusUILabel = _branchBonusUILabel;
			areaID = _areaID;
			jobType = _jobType;
		}
	}
	
	//==================================================
	// Layout
	//==================================================
	private enum E_LAYOUT : int
	{
		/// <summary>
		/// Layout constants; some match the literal numbers used by the builders, e.g.
		/// AREA_BTN_STEP 113 is the vertical step between area buttons and AREA_LIST_W/H 484x459
		/// match the scroll list size.
		/// </summary>
		TITLE_PLATE_X = 80,
		TITLE_PLATE_Y = 112,
		TITLE_STR_X = 150,
		TITLE_STR_Y = 110,
		BASE_0_X = 20,
		BASE_0_Y = 450,
		BASE_0_W = 444,
		BASE_0_H = 92,
		BASE_1_X = 14,
		BASE_1_Y = 8,
		BASE_1_W = 393,
		BASE_1_H = 28,
		BONUS_STR_X = 389,
		BONUS_STR_Y = 22,
		TIME_X = 390,
		TIME_Y = 78,
		AREA_NAME_X = 30,
		AREA_NAME_Y = 51,
		FOCUS_AREA_NAME_X = 42,
		FOCUS_AREA_NAME_Y = 52,
		BOSS_STILL_X = 0,
		BOSS_STILL_Y = 0,
		BACK_BTN_X = 0,
		BACK_BTN_Y = 112,
		AREA_LIST_X = 69,
		AREA_LIST_Y = 349,
		AREA_LIST_W = 484,
		AREA_LIST_H = 459,
		AREA_ITEM_W = 444,
		AREA_ITEM_H = 120,
		AREA_BTN_BASE_X = 104,
		AREA_BTN_BASE_Y = 363,
		AREA_BTN_BASE_W = 424,
		AREA_BTN_BASE_H = 106,
		AREA_BTN_STEP = 113,
		TOP_LIST_X = 20,
		TOP_LIST_Y = 450,
		GUIDE_X = -162,
		GUIDE_Y = 125,
		RING_X = 412,
		RING_Y = 326,
		STATE_MRK_X = -20,
		STATE_MRK_Y = -14,
	}
	
	//==================================================
	// Member variables
	//==================================================
	private GameObject objAreaPanel = null;
	/// <summary>
	/// Read in OnUpdate: the one-time fade-in after Initialize happens only once this is null.
	/// </summary>
	private GameObject objTerritoryList = null;
	/// <summary>
	/// Full-screen mask created by CreateTerritoryList and destroyed by DestroyListObject.
	/// </summary>
	private GameObject objMask = null;
	private GameObject objGuide = null;
	/// <summary>
	/// Area master data, refreshed by Initialize; CreateTerritoryList reads it, so Initialize must
	/// run first or this is null.
	/// </summary>
	private FArrayAreaData area_data = null;
	private JobSelectManager jobMgr = null;
	/// <summary>
	/// One entry per visible area button, at most MAX_DISP_NUM; exposed through AnimeObj and moved
	/// back by ResetPosition.
	/// </summary>
	private AnimationObject[] animeObj = null;
	private int validNum = 0;
	/// <summary>
	/// When dispAreaList is longer than this, CreateAreaListParts uses a scroll list and still
	/// creates only this many animation objects.
	/// </summary>
	private int MAX_DISP_NUM = 4;			//! スクロールしない時に表示するエリア数
	
	/// <summary>
	/// Frame index into mrkSprName used by NewMrkAnimation; it wraps to 0 after the last name.
	/// </summary>
	private int mrkIdx = 0;
	private ElnedorEffect elnedorEffect = null;
	/// <summary>
	/// Area IDs in button order; the position of each ID decides its kind (branch, event or
	/// special) through branchAreaNum and eventAreaNum.
	/// </summary>
	private int[] dispAreaList = null;
	/// <summary>
	/// Set only on the non-normal path of GetValidArea; on the normal path it keeps the value from
	/// the last non-normal build.
	/// </summary>
	private int eventAreaNum = 0;
	/// <summary>
	/// One entry per area button, added by CreateBonus and reread every second by
	/// UpdateNormalBonus; Initialize replaces it with a new list.
	/// </summary>
	private List<BonusUILabel> bonusUILabelList = null;
	/// <summary>
	/// Adds up FixedUpdate time; UpdateBonus runs each time it reaches one second, and it is then
	/// reset to zero.
	/// </summary>
	private float oneMinuteTimer = 0.0f;
	/// <summary>
	/// Set true by each area-request success callback; FinishClearMrkAnimation checks it so that it
	/// starts no new-mark effect after an area has been chosen.
	/// </summary>
	private bool isSelectArea = false;
	/// <summary>
	/// Copy of DeckManager.Instance.JobType taken in Initialize; GetValidArea, IsNeedRelease and
	/// the label code read this copy, while several lookups read DeckManager directly.
	/// </summary>
	private JobType jobType = JobType.INVALID_JOB_TYPE;
	/// <summary>
	/// Frames cycled by NewMrkAnimation over every sprite in mrkSpr.
	/// </summary>
	private string[] mrkSprName = { "com_icon_new_00", "com_icon_new_01", "com_icon_new_02", "com_icon_new_03" };
	private List<UISprite> mrkSpr = new List<UISprite>();
	private UIScrollList list = null;
	/// <summary>
	/// branchAreaNum below and this field are set with eventAreaNum in GetValidArea; branch indices
	/// come first, then event, then special.
	/// </summary>
	private int specialAreaNum = 0;
	private int branchAreaNum = 0;
	/// <summary>
	/// Collects the playable-time labels that CreateBonus makes for territory-1000 areas that have
	/// no campaign bonus.
	/// </summary>
	private List<UILabel> limitTimeUILabel = null;
	/// <summary>
	/// Reveal-mark sprites made at alpha 0; only the last new or cleared mark created in a build is
	/// kept, and its finish callback sets alpha back to 1.
	/// </summary>
	private GameObject newMrkObj = null;
	private GameObject clearMrkObj = null;
	
	/// <summary>
	/// Button objects that the reveal effects attach to; they are preset to buttons 1 and 0 when a
	/// release is pending and overwritten by the button that actually got a mark.
	/// </summary>
	private GameObject clearMrkParent = null;
	private GameObject newMrkParent = null;
	
	private NewMrkEffect newMrkEffect = null;
	private ClearMrkEffect clearMrkEffect = null;
	
	/// <summary>
	/// Screen rectangles of the reveal marks: x 84, y 349 + 113 * index, 48 by 48, e.g. index 2
	/// gives y 575.
	/// </summary>
	private RECTS16 newMrkRect = new RECTS16();
	private RECTS16 clearMrkRect = new RECTS16();
	
	/// <summary>
	/// Set by IsNeedRelease during CreateAreaListParts; they decide whether a reveal effect starts
	/// and whether dragging is turned off.
	/// </summary>
	private bool isExistReleaseNew = false;
	private bool isExistReleaseClear = false;
	
	/// <summary>
	/// Set at the end of Initialize and cleared by OnUpdate after it calls FadeIn once.
	/// </summary>
	private bool isReqInit = false;
	
	/// <summary>
	/// FadeUILabel components made by CreateBonus for buttons that have both normal and branch
	/// bonuses; started in CreateAreaScene and advanced each frame by OnUpdate.
	/// </summary>
	private List<FadeUILabel> fadeUILabelList = null;
	
	
	//==================================================
	// Outer class
	//==================================================
	public AnimationObject[] AnimeObj {get {return animeObj;}}
	
	
	//==================================================
	// Public functions
	//==================================================
	// エリア選択画面を破棄する
	// 地域選択ボタンを押した時の処理 
	public void DestroyObject()
	{
		// Tears down the area screen: the panel, the territory list, the guide and both
		// mark-effect components, then the character effect found on this GameObject. objAreaPanel
		// becomes null, which ReleaseJob and FinishClearMrkAnimation read as the screen being
		// gone.
		UnityEngine.Object.Destroy(objAreaPanel);
		UnityEngine.Object.Destroy(objTerritoryList);
		UnityEngine.Object.Destroy(objGuide);
		UnityEngine.Object.Destroy(newMrkEffect);
		UnityEngine.Object.Destroy(clearMrkEffect);
		
		// Looks the component up again instead of trusting the field, so an effect added by
		// CreateAreaScene is destroyed even if the field no longer points to it.
		elnedorEffect = gameObject.GetComponent<ElnedorEffect>();
		if (elnedorEffect != null) {
			elnedorEffect.DestroyObject();
			elnedorEffect = null;
		}
		objAreaPanel = null;
	}
	
	// 地域リストを破棄する
	// 地域リストのマスクボタンを押した時の処理
	// 地域選択画面から一度戻った時の処理
	public void DestroyListObject()
	{
		// The mask goes first; OnClose then plays the close animation with the menu's current
		// animeType and calls CloseAnimeEnd when it ends.
		UnityEngine.Object.Destroy(objMask);
		
		////////////////////////////////////////////
		// 地域表示を閉じる
		// CloseAnimeEndの呼び出し
		OnClose(animeType, "CloseAnimeEnd");
	}
	
	/// <summary>
	/// Needs objAreaPanel to exist, i.e. between Initialize and DestroyObject; otherwise this line
	/// throws. The character effect is hidden together with the panel.
	/// </summary>
	public void Hide()
	{
		objAreaPanel.SetActive(false);
		
		if (elnedorEffect != null) {
			elnedorEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Mirror of Hide, with the same precondition that objAreaPanel exists.
	/// </summary>
	public void Show()
	{
		objAreaPanel.SetActive(true);
		
		if (elnedorEffect != null) {
			elnedorEffect.SetActive(true);
		}
	}
	
	// エリア選択ボタンリストをアニメーション前の位置に戻す
	public void ResetPosition()
	{
		// The loop count is the smaller of MAX_DISP_NUM and validNum; e.g. validNum 6 gives 4,
		// matching the size of animeObj, which has at most MAX_DISP_NUM entries.
		int loopNum = 0;
		if (MAX_DISP_NUM < validNum) {
			loopNum = MAX_DISP_NUM;
		}
		else {
			loopNum = validNum;
		}
		
		for (int i = 0; i < loopNum; ++i) {
			animeObj[i].ResetTransform();
		}
	}
	
	/// <summary>
	/// Rebuilds the area screen when a released job belongs to the territory on show: job ID →
	/// owning area → owning territory, compared with DeckManager's territoryID. Nothing happens
	/// when no screen exists or when the territory differs.
	/// </summary>
	public void ReleaseJob(int releasedJobID)
	{
		FArrayJobData arrayJob = DataManager.GetArrayJob();
		FArrayAreaData arrayArea = DataManager.GetArrayArea();
		
		int releaseAreaID = arrayJob.GetBelongAreaID(releasedJobID);
		int releaseTerritoryID = arrayArea.GetBelongTerritoryID(releaseAreaID);
		int currentTerritoryID = DeckManager.Instance.territoryID;
		
		if (objAreaPanel != null) {
			if (currentTerritoryID == releaseTerritoryID) {
				// エリア選択画面を再生成
				bool backActive = objAreaPanel.activeSelf;
				// activeSelf is read just above, before this destroy, because Initialize builds a
				// new, active AreaBase; the saved state is then put back on the new panel and the
				// character effect, so a hidden screen stays hidden after the rebuild.
				UnityEngine.Object.Destroy(objAreaPanel);
				Initialize();
				objAreaPanel.SetActive(backActive);
				
				if (elnedorEffect != null) {
					elnedorEffect.SetActive(backActive);
				}
			}
		}
	}
	
	//==================================================
	// Private functions
	//==================================================
	// 地域リスト作成
	// 大まかな地域選択で「地域詳細を見る」を押した時の処理
	public void CreateTerritoryList()
	{
		// マスク 
		UILayoutActiveSprite maskInfo = new UILayoutActiveSprite(UILayer.LAYER_FRONT,
			"fadeMask", -50, -50, 640, 1060);
		// Builds the territory picker over the area screen: a mask, a background, an explanation
		// label, an optional territory-1000 button, a three-column grid of unlocked territories
		// and a close button, then the spread-open animation. Every territory button is named with
		// its ID, which SelectNewTerritory parses on click.
		maskInfo.uiPivot = UIWidget.Pivot.TopLeft;
		maskInfo.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objMask = CreateMask(maskInfo, null);
		
		// キャラ背景
		DecidePutInfo("TerritoryList", UILayer.LAYER_FRONT);
		
		// リスト部分の背景
		int listBackX = 16;
		// The top-left pivot set below makes these four values the panel's corner and size, not
		// its centre.
		int listBackY = 324;
		int listBackW = 508;
		int listBackH = 312;
		
		UILayoutActiveSprite listBackInfo = new UILayoutActiveSprite(UILayer.LAYER_FRONT,
			"com_win_hanyou", listBackX, listBackY, listBackW, listBackH);
		listBackInfo.uiPivot = UIWidget.Pivot.TopLeft;
		listBackInfo.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		
		GameObject listBackObj = UIManager.Instance.CreateActiveSprite(listBackInfo, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(menuRoot, listBackObj, false); 
		
		// 説明文字列
		string msgStr = SysMsgManager.GetMsg(E_SYS_MSG.QUEST_RYOUIKI_CHANGE_MES);
		int labelX = 270;
		int labelY = 365;
		
		UILayoutLabel messageLabelInfo = new UILayoutLabel(UILayer.LAYER_FRONT, msgStr, 24, labelX, labelY);
		GameObject messageLabelObj = UIManager.Instance.CreateLabel(messageLabelInfo, null);
		UIManager.RelateParentChild(menuRoot, messageLabelObj, false);
		
		////////////////////////////////
		// 大まかな地域選択ボタン 
		// 特殊依頼表示までチュートリアルの進行度を進める必要がある
		if ((int)TutorialManager.TutorialProgress > 31) {
			// This button exists only once tutorial progress passes the threshold above; otherwise
			// only the territory grid can be chosen.
			string btnName = SysMsgManager.GetMsg(E_SYS_MSG.BTN_SPECIAL_NINMU);
			int btnX = 152; 
			int btnY = 396; 
			int btnW = 240;
			int btnH = 64;
			string btnSpriteName = "";
			
			// Sprite 00 marks the territory currently held in DeckManager and sprite 01 every
			// other one; the grid below uses the same rule.
			if (DeckManager.Instance.territoryID == 1000) {
				btnSpriteName = "com_btn_ys_00";
			}
			else {
				btnSpriteName = "com_btn_ys_01";
			}
			
			GameObject specialBtnObj = null;
			UILayoutButton specialBtnInfo = new UILayoutButton(UILayer.LAYER_FRONT, btnSpriteName,
				gameObject, "SelectNewTerritory", btnX, btnY, btnW, btnH,
				E_SE.CMN_CHOICE, string.Empty);
			specialBtnInfo.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			specialBtnInfo.uiPivot = UIWidget.Pivot.TopLeft;
			
			specialBtnObj = UIManager.Instance.CreateButton(specialBtnInfo, null, UISprite.Type.Sliced);
			// The name must be the territory ID so that SelectNewTerritory can parse it; 1000
			// sends it down the special-command path.
			specialBtnObj.name = 1000.ToString();
			UIManager.RelateParentChild(menuRoot, specialBtnObj, false); 
			
			// The button pivot is top-left, so the label is placed at the centre: 152 + 240 / 2 =
			// 272 and 396 + 64 / 2 = 428.
			UILayoutLabel specialBtnLabelInfo = new UILayoutLabel(UILayer.LAYER_FRONT, btnName, 24,
				btnX + btnW / 2, btnY + btnH / 2, UILabelEffect.OUTLINE, Color.black);
			GameObject specialBtnLabelObj = UIManager.Instance.CreateLabel(specialBtnLabelInfo, null);
			UILabel specialBtnLabel = specialBtnLabelObj.GetComponent<UILabel>();
			specialBtnLabel.color = Color.white;
			
			UIManager.RelateParentChild(specialBtnObj, specialBtnLabelObj, false); 
		}
		
		////////////////////////////////
		// 地域ボタン作成
		int firstBtnX = 36;
		// Grid layout: each cell is 156x64 on a 158x68 pitch, three per row, positioned by its
		// centre.
		int firstBtnY = 464; 
		int btnSizeW = 156;
		int btnSizeH = 64;
		int stepW = 158;
		int stepH = 68;
		int lineNum = 3;
		
		// 全地域ボタンのリスト
		int latestAreaID = area_data.GetBelongTerritoryID(JobReleaseManager.Instance.AreaID);
		// Unlocked territories come back from GetValidTerritory in ascending ID order, which fixes
		// their order in the grid.
		int[] validAreaList = GetValidTerritory(latestAreaID);
		
		for (int i = 0; i < validAreaList.Length; ++i) {
			string spriteName = "";
			if (DeckManager.Instance.territoryID == validAreaList[i]) {
				spriteName = "com_btn_ys_00";
			}
			else {
				spriteName = "com_btn_ys_01";
			}
			
			GameObject objBtnPartner = null;
			
			// Index to cell: i = 4 gives column 1, row 1, so the centre is x = 36 + 158 + 78 = 272
			// and y = 464 + 68 + 32 = 564.
			int lineX = i % lineNum;
			int lineY = i / lineNum;
			
			UILayoutButton btnInfo = 
				new UILayoutButton(UILayer.LAYER_FRONT, spriteName, 
					gameObject, "SelectNewTerritory",
					firstBtnX + stepW * lineX + btnSizeW / 2,
					firstBtnY + stepH * lineY + btnSizeH / 2,
					btnSizeW, btnSizeH, E_SE.CMN_CHOICE, string.Empty);
			btnInfo.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			
			objBtnPartner = UIManager.Instance.CreateButton(btnInfo, null, UISprite.Type.Sliced);
			// The name holds the territory ID for SelectNewTerritory; int.Parse there relies on
			// this being a plain number.
			objBtnPartner.name = validAreaList[i].ToString();
			UIManager.RelateParentChild(menuRoot, objBtnPartner, false); 
			
			// The territory name message is looked up at enum value 214 + territory ID, e.g.
			// territory 3 reads entry 217.
			UILayoutLabel layoutLabelInfo = new UILayoutLabel(UILayer.LAYER_FRONT, 
				SysMsgManager.GetMsg((E_SYS_MSG)(214 + validAreaList[i])), 24,
				firstBtnX + btnSizeW / 2 + stepW * lineX, 
				firstBtnY + btnSizeH / 2 + stepH * lineY, UILabelEffect.OUTLINE, Color.black);

			GameObject objBtnLabelPartner = UIManager.Instance.CreateLabel(layoutLabelInfo, null);
			UILabel btnLabel = objBtnLabelPartner.GetComponent<UILabel>();
			btnLabel.color = Color.white;
			UIManager.RelateParentChild(objBtnPartner, objBtnLabelPartner, false);
		}

		////////////////////////////////
		// Xボタン
		int xBtnX = 4;
		// The close button's centre is the corner plus half the size: (4 + 36, 297 + 36) = (40,
		// 333); it calls PushXButton.
		int xBtnY = 297;
		int xBtnWH = 72;
		
		UILayoutButton xBtnInfo = new UILayoutButton(UILayer.LAYER_FRONT, "com_btn_batu", gameObject, "PushXButton",
			xBtnX + xBtnWH / 2, xBtnY + xBtnWH / 2, xBtnWH, xBtnWH , E_SE.COMMON_END, string.Empty);
		xBtnInfo.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject xBtnObj = UIManager.Instance.CreateButton(xBtnInfo, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(menuRoot, xBtnObj, false);
		
		
		////////////////////////////////
		// メニュー開始アニメーション
		OnOpen(MenuBase.ANIME.SPREAD);
	}
	
	// UI初期化
	// ・スクロールリスト作成
	// ・背景作成
	// ・タイトル文字列作成
	// ・エリア名称リスト表示(ボタンは別)
	// 地域選択ボタンを押して地域が選択されたとき
	// エリア選択ボタンを押してエリアが選択されたとき
	// 敵情表示で無攻撃が選択されたとき
	public void Initialize()
	{
		// Resets the per-screen state and builds the area screen. A new AreaBase object is made
		// each time, so a caller that rebuilds must destroy the old objAreaPanel first, as
		// ReleaseJob does. jobType is copied before CreateAreaScene because every list and lookup
		// below reads it.
		jobMgr = gameObject.GetComponent<JobSelectManager>();
		objAreaPanel = new GameObject("AreaBase");
		area_data = DataManager.GetArrayArea();
		jobType = DeckManager.Instance.JobType;
		isExistReleaseNew = false;
		isExistReleaseClear = false;
		bonusUILabelList = new List<BonusUILabel>();
		limitTimeUILabel = new List<UILabel>();
		isSelectArea = false;
		list = null;
		
		// The list is reused across builds and cleared here, so OnUpdate no longer drives
		// FadeUILabels that belonged to the old screen.
		if (fadeUILabelList == null) {
			fadeUILabelList = new List<FadeUILabel>();
		}
		fadeUILabelList.Clear();
		
		// CreateAreaScene fills bonusUILabelList, limitTimeUILabel and fadeUILabelList, so they
		// must already be new and empty here.
		CreateAreaScene();
		
		// Asks OnUpdate to fade in once the build is done and no territory list is open.
		isReqInit = true;
	}
	
	// エリア選択画面の作成
	// 「任務はどこでやる?」画面
	private void CreateAreaScene()
	{
		// 地域選択情報を取得
		int territoryID = DeckManager.Instance.territoryID;
		
		// 地域名を作成（地域選択ボタンの右下の地域名）
		string territoryName = JobSelectUtil.GetTerritoryName(territoryID, jobType);

		// Builds the area screen in a fixed order: title, change-territory button, character
		// effect, speech bubble, area buttons, then fade start and back-button hookup. The fades
		// are started only after CreateAreaListParts, because CreateBonus is what fills
		// fadeUILabelList.
		jobMgr.SetTitleActive(true);
		jobMgr.SetTitleLabel(territoryName);
		
		GameObject objBtnPartner = null;
		
		////////////////////////////////
		// 地域変更ボタン作成
		int btnX = 498;
		int btnY = 126;
		
		// The button calls ClickedChangeTerritoryButton; its two caption labels below are children
		// of it, so they move and are destroyed with it.
		UILayoutButton btnInfo = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_sub_00",
			gameObject, "ClickedChangeTerritoryButton",
			btnX, btnY, E_SE.CMN_CHOICE, string.Empty);
		btnInfo.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		
		objBtnPartner = UIManager.Instance.CreateButton(btnInfo, null, UISprite.Type.Simple);
		
		UIManager.RelateParentChild(objAreaPanel, objBtnPartner, true);
		
		int labelX = 500;
		int labelY1 = 115;
		int labelY2 = 135;
		
		UILayoutLabel layoutLabelInfo1 = new UILayoutLabel(UILayer.LAYER_MIDDLE, 
			SysMsgManager.GetMsg(E_SYS_MSG.BTN_CHANGE_TERRITORY_0), 18, labelX, labelY1,
			UILabelEffect.OUTLINE, Color.black);
		GameObject objBtnLabelPartner1 = UIManager.Instance.CreateLabel(layoutLabelInfo1, null);
		UILabel btnLabel1 = objBtnLabelPartner1.GetComponent<UILabel>();
		btnLabel1.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild(objBtnPartner, objBtnLabelPartner1, false);
		
		UILayoutLabel layoutLabelInfo2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, 
				SysMsgManager.GetMsg(E_SYS_MSG.BTN_CHANGE_TERRITORY_1), 18, labelX, labelY2,
				UILabelEffect.OUTLINE, Color.black);
		GameObject objBtnLabelPartner2 = UIManager.Instance.CreateLabel(layoutLabelInfo2, null);
		UILabel btnLabel2 = objBtnLabelPartner2.GetComponent<UILabel>();
		btnLabel2.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild(objBtnPartner, objBtnLabelPartner2, false);
		
		////////////////////////////////
		// エリア選択用エトワール作成
		elnedorEffect = gameObject.GetComponent<ElnedorEffect>();
		// A component left over from an earlier build is reused, so repeated Initialize calls do
		// not stack ElnedorEffect components.
		if(elnedorEffect == null) 
		{
			elnedorEffect = gameObject.AddComponent<ElnedorEffect>();
		}
		// The effect is created at the same position as the GUIDE_X/GUIDE_Y layout values, on the
		// rearmost layer behind the buttons.
		elnedorEffect.Create(-162, 125, 496, 802, ElnedorEffect.E_TYPE.START, UILayer.LAYER_REARMOST);
		
		elnedorEffect.StartElnedorAnime();
		
		////////////////////////////////
		// 吹き出し作成
		int msgBaseX = 340; 
		int msgBaseY = 279; 
		int msgBaseW = 368;
		int msgBaseH = 96;
		
		UILayoutSprite msgBaseInfo = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_tenko_message",
			msgBaseX, msgBaseY, msgBaseW, msgBaseH, true);
		GameObject msgBaseObj = UIManager.Instance.CreateSprite(msgBaseInfo, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(objAreaPanel, msgBaseObj, false);
		
		// A 180-degree turn about Y mirrors the bubble sprite horizontally.
		msgBaseObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
		
		// 文字列
		int txtX = 199;
		int txtY = 245;
		int txtLineOffs = 24;
		// GetElnedorMsg picks at random, so the bubble text can differ between rebuilds.
		string txtStr = GetElnedorMsg();
		// The message is split into separate labels 24 pixels apart; each one is reparented to the
		// panel so that DestroyObject removes it.
		UILabel[] txtObj = UIManager.Instance.CreateMultiColumnString(UILayer.LAYER_MIDDLE, txtStr, 20,
			txtX, txtY, txtLineOffs, null, null);
		
		for (int i = 0; i < txtObj.Length; ++i) {
			UIManager.RelateParentChild(objAreaPanel, txtObj[i].gameObject, false);
		}
		
		// Fills dispAreaList, the counts, the buttons and the bonus labels; everything after this
		// depends on that state.
		CreateAreaListParts(territoryID);
		
		// Starts every FadeUILabel that CreateBonus registered for this build.
		if (fadeUILabelList != null) {
			for (int i = 0; i < fadeUILabelList.Count; ++i) {
				fadeUILabelList[i].StartFade();
			}
		}
		
		// 戻るボタンのコールバック設定
		jobMgr.SetBackBtnActive(true);
		// The back button calls ClickedAreaBackButton by name, so a rename there has to be made
		// here too.
		jobMgr.SetBackBtnCallbackFunc("ClickedAreaBackButton");
	}
	
	// 吹き出しで使うメッセージを決める
	private string GetElnedorMsg()
	{
		// Territory 1000 always gets the one fixed message; every other territory picks from a
		// block of three consecutive entries.
		if (DeckManager.Instance.territoryID == 1000) {
			return SysMsgManager.GetMsg(E_SYS_MSG.MENU_ELNEDOR_SPECIAL_0);
		}
		
		int territoryId = DeckManager.Instance.territoryID;
		// Base entry is 270 + (territory - 1) * 3, e.g. territory 2 starts at 273; Random.Range
		// with ints excludes 3, so 273 to 275 can be chosen.
		E_SYS_MSG baseMsg = (E_SYS_MSG)(270 + (territoryId - 1) * 3);
		// 3つのメッセージから一つを選ぶ
		int randNum = UnityEngine.Random.Range(0, 3);
		
		return SysMsgManager.GetMsg((E_SYS_MSG)((int)baseMsg + randNum));
	}
	
	////////////////////////////////////////////
	// 選択可能な最大のエリアを取得
	// エリア数を取得し、全エリアの中から最大のエリアを取得する. 
	// ただし、特殊任務は一番下に表示することとする. 
	// 
	// @param int territory_ID 地域ID
	// @return int 特殊任務は入口のエリアID、通常は選択可能な最大エリアID、その他は0
	private int GetTopAreaID(int territoryID)
	{
		// Returns the ID at the last VArea index for the normal job type, 60 for JT_SPECIAL, and 0
		// for any other job type.
		int topAreaID = 0;
		
		if (jobType == JobType.JT_NORMAL) {
			int areaNum = DataManager.GetVArea().NUM;
			// With an empty VArea table, NUM - 1 is -1 and that index is passed straight to
			// GetAreaID.
			topAreaID = DataManager.GetVArea().GetAreaID(areaNum - 1);
		}
		if (jobType == JobType.JT_SPECIAL) {
			// 特殊への入口
			topAreaID = 60;
		}
		
		return topAreaID;
	}
	
	////////////////////////////////////////////
	// 指定した地域で選択可能なエリアのリストを作成
	// 「選択可能な最大エリアID」から地域情報を取得し、選択可能なエリアIDのリストを作成する. 
	// 特殊はIDが0からなので注意
	// @param int territoryID
	// @param int latestAreaID 選択可能な最大エリアID
	// 
	// @return int[] // terrotoryの配下のarea(引数で受け取った最大エリアまで)
	private int[] GetValidArea(int territoryID, int latestAreaID)
	{
		// Builds the button order. For the normal job type: every VArea ID in descending order.
		// Otherwise: every event, special and branch area as an AreaInfo, sorted by SortByJobType,
		// with eventAreaNum, specialAreaNum and branchAreaNum stored as a side effect for the
		// index-range lookups used later.
		List<int> resultList = new List<int>();
		
		if (jobType == JobType.JT_NORMAL) {
			int areaNum = DataManager.GetVArea().NUM;
		
			for (int i = areaNum - 1; i >= 0; --i) {
				resultList.Add((int)DataManager.GetVArea().GetAreaID(i));
			}
			
			// 降順にソート
			List<int> sortedResultList = new List<int>(resultList);
			// Ascending sort then Reverse gives descending order, e.g. {3, 1, 2} becomes {3, 2,
			// 1}; the reverse loop above does not change the result because of this sort.
			sortedResultList.Sort(); // 昇順にソート
			sortedResultList.Reverse(); // 反転
			return sortedResultList.ToArray();
		}
		
		// 種別不問のソートのために作成
		VSpecialAreaData vsad = DataManager.GetVSpecialArea();
		VEventAreaData veventad = DataManager.GetVEventArea();
		VBranchAreaData vbad = DataManager.GetVBranchArea();
		
		List<AreaInfo> areaInfo = new List<AreaInfo>();
		
		// イベント
		eventAreaNum = veventad.NUM;
		
		// Each table's count is stored in a field just before its loop; those three fields are
		// what later lookups use to map a button index to its kind.
		for (int i = eventAreaNum - 1; i >= 0; --i) {
			int eventAreaId = veventad.GetEventAreaID(i);
			
			areaInfo.Add(new AreaInfo(eventAreaId, JobType.JT_EVENT));
		}
		
		// 特殊任務
		specialAreaNum = vsad.NUM;
		
		for (int i = specialAreaNum - 1; i >= 0; --i) {
			int specialAreaId = vsad.GetSpecialAreaID(i);
			
			areaInfo.Add(new AreaInfo(specialAreaId, JobType.JT_SPECIAL));
		}
		
		// 支線任務
		branchAreaNum = vbad.NUM;
		
		for (int i = branchAreaNum - 1; i >= 0; --i) {
			int branchAreaId = vbad.GetBranchAreaID(i);
			
			areaInfo.Add(new AreaInfo(branchAreaId, JobType.JT_BRANCH));
		}
		
		// After sorting, every branch area comes first, then every event area, then the rest, each
		// group in descending ID order, e.g. branch {4, 9}, event {2}, special {7} gives 9, 4, 2,
		// 7.
		areaInfo.Sort(SortByJobType);
		
		for (int i = 0; i < areaInfo.Count; ++i) {
			// Logs each sorted entry, one line per area, to the Unity console.
			Debug.Log("areaInfo[ " + i + " ] = ( " + areaInfo[i].areaID + ", " + areaInfo[i].type + " )" );
		}
		// ソート後のエリア情報リストからareaIdだけ取り出す
		List<int> areaIdList = new List<int>();
		
		// Only the IDs are kept; their kind is later worked out again from position and the stored
		// counts.
		for (int i = 0; i < areaInfo.Count; ++i) {
			areaIdList.Add(areaInfo[i].areaID);
		}
		
		return areaIdList.ToArray();
	}
	
	/// <summary>
	/// Comparison for List.Sort: a negative result puts a first. Rank decides before ID (branch,
	/// then event, then others), and ID is descending inside a rank; e.g. (5, EVENT) against (9,
	/// BRANCH) returns 1, so the branch area goes first. List.Sort is not stable, so equal ID and
	/// kind pairs have no fixed order.
	/// </summary>
	private int SortByJobType(AreaInfo a, AreaInfo b)
	{
		// 支線任務同士
		if (a.type == JobType.JT_BRANCH && b.type == JobType.JT_BRANCH) {
			// Two branch areas: the larger ID sorts first, e.g. 12 before 8.
			if (a.areaID > b.areaID) {
				return -1;
			}
			if (a.areaID < b.areaID) {
				return 1;
			}
			else {
				return 0;
			}
		}
		
		// 支線任務とその他。支線任務が上
		if (a.type == JobType.JT_BRANCH && b.type != JobType.JT_BRANCH) {
			// The next two checks place every branch area before any area of another kind.
			return -1;
		}
		
		if (a.type != JobType.JT_BRANCH && b.type == JobType.JT_BRANCH) {
			return 1;
		}
		
		// イベント同士
		if (a.type == JobType.JT_EVENT && b.type == JobType.JT_EVENT) {
			// Two event areas: the larger ID goes first, as with branch areas.
			if (a.areaID > b.areaID) {
				return -1;
			}
			if (a.areaID < b.areaID) {
				return 1;
			}
			else {
				return 0;
			}
		}
		
		// イベントとその他。イベントが上
		if (a.type == JobType.JT_EVENT && b.type != JobType.JT_EVENT) {
			// Event areas come before anything that is not a branch or an event.
			return -1;
		}
		
		if (a.type != JobType.JT_EVENT && b.type == JobType.JT_EVENT) {
			return 1;
		}
		
		// 特殊と支線、イベント以外
		if (a.areaID < b.areaID) {
			// Only pairs of the remaining kind reach this point; a smaller ID returns 1, so it
			// sorts later and the order is descending.
			return 1;
		}
		
		if (a.areaID > b.areaID) {
			return -1;
		}
		
		return 0;
	}
	
	////////////////////////////////////////////
	// 地域リストを作る
	// ここでの校=地域ID. 新たに実装した地域にも対応するため、一括で列挙し、ソートした. 
	// @param int latestTerritoryID 最大地域ID
	// 
	// @return int[]	開放済みの地域IDのリスト
	private int[] GetValidTerritory(int latestTerritoryID)
	{
		// Returns the IDs of every territory whose active flag is set, ascending, e.g. active {3,
		// 1, 2} gives {1, 2, 3}; with none active the array is empty and CreateTerritoryList draws
		// no territory buttons.
		List<int> validTerritoryList = new List<int>();
		
		// 地域の配列作成
		VTerritoryData vtData = DataManager.GetVTerritory();
		for (int i = 0; i < vtData.NUM; ++i)
		{
			// 地域が開放されているかどうか	
			int territoryId = DataManager.GetVTerritory().GetTerritoryID(i);
			// The active flag comes from the territory array keyed by ID, not from the index in
			// VTerritory.
			bool isActive = DataManager.GetArrayTerritory().GetActiveF(territoryId);
			
			if (isActive == true) {
				validTerritoryList.Add((int)vtData.GetTerritoryID(i));
			}
		}

		// 昇順にソート
		validTerritoryList.Sort();
		
		// CreateTerritoryList lays buttons out in this order, so ascending IDs fill the grid row
		// by row.
		return validTerritoryList.ToArray();
	}
	
	////////////////////////////////////////////
	// 任務の例に使用するスクロールリストを作る
	// 
	// @param int territoryID 地域選択ID, TDATAと関連
	private void CreateAreaListParts(int territoryID)
	{
		// 選択できるエリアのIDを布列挙する
		int topAreaID = GetTopAreaID(territoryID);
		// Creates one button per area in dispAreaList with its name label, bonus labels and state
		// mark, sets up the animation objects for the first few buttons, adds the buttons to a
		// scroll list if needed, and starts the reveal effects. The button name is the area ID and
		// the AreaButtonIndex is the list position; ClickedAreaButton reads both.
		dispAreaList = GetValidArea(territoryID, topAreaID);
		
		int loopNum = 0;
		// loopNum is the smaller of MAX_DISP_NUM and the area count, e.g. 6 areas give 4 animation
		// objects and 2 areas give 2.
		if (MAX_DISP_NUM < dispAreaList.Length) {
			loopNum = MAX_DISP_NUM;
		}
		else {
			loopNum = dispAreaList.Length;
		}
		
		// These placeholders are replaced further down by objects bound to the first loopNum
		// buttons.
		animeObj = new AnimationObject[loopNum];
		for (int i = 0; i < loopNum; ++i) {
			animeObj[i] = new AnimationObject();
		}
		
		// スクロールリスト作成
		list = null;
		
		// A scroll list is made only for more than MAX_DISP_NUM areas; otherwise the buttons sit
		// straight on the panel at their fixed positions.
		bool isScroll = (MAX_DISP_NUM < dispAreaList.Length) ? true : false;
		
		if (isScroll == true) {
			// The view is 484x459 with 444x120 items, matching AREA_LIST_W/H and AREA_ITEM_W/H.
			UILayoutScrollList listInfo = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL,
				311, 578, 484, 459, 444, 120, false, -24, false, true);

			GameObject listObj = UIManager.Instance.CreateScrollList(listInfo, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(objAreaPanel, listObj, false);
			
			list = listObj.GetComponent<UIScrollList>();
		}
		
		// Reading this clears JobReleaseManager's flag, so only the first build after an area
		// release sees true.
		bool existRelease = IsExecReleaseAreaAnimation();
		for (int i = 0; i < dispAreaList.Length; ++i) {
			// Button centre y = 416 + 113 * i, e.g. index 3 is at 755; without a scroll list,
			// buttons past the fourth still get positions lower down the screen.
			UILayoutButton btnBackInfo = new UILayoutButton(UILayer.LAYER_MIDDLE, "qst_prt_quest_base_00",
				gameObject, "ClickedAreaButton", 316, 416 + 113 * i, 424, 106, E_SE.CMN_CHOICE, string.Empty);
			
			GameObject btnObj = UIManager.Instance.CreateButton(btnBackInfo, null, UISprite.Type.Sliced);
			UIButtonEffect buttonEffect = btnObj.GetComponent<UIButtonEffect>();
			buttonEffect.SetEffectType(UIButtonEffect.EffectType.START);
			// The name carries the area ID, which ClickedAreaButton parses with int.Parse.
			btnObj.name = dispAreaList[i].ToString();
			UIManager.RelateParentChild(objAreaPanel, btnObj, false);
			
			// Keeps the list position on the button; ClickedAreaButton maps it to branch, event or
			// special with the same ranges used below.
			AreaButtonIndex buttonIndex = btnObj.AddComponent<AreaButtonIndex>();
			buttonIndex.index = i;
			
			// With a release pending, buttons 1 and 0 become the default parents for the clear and
			// new effects; a button that actually gets a mark overwrites these below.
			if (existRelease == true) {
				if (i == 1) {
					clearMrkParent = btnObj;
				}
				else if (i == 0) {
					newMrkParent = btnObj;
				}
			}
			
			GameObject bonusBaseObj = null;
			// Adds the bonus and time labels under the button and records them in
			// bonusUILabelList; the returned back bar may be null.
			bonusBaseObj = CreateBonus(dispAreaList[i], i, btnObj);
			
			string areaName = string.Empty;
			// Normal areas are all JT_NORMAL; otherwise the kind follows the index: branch below
			// branchAreaNum, event below branchAreaNum + eventAreaNum, special after that, e.g.
			// with 2 branch and 3 event areas, index 4 is an event area and index 5 is special.
			if (jobType == JobType.JT_NORMAL) {
				areaName = JobSelectUtil.GetAreaName(dispAreaList[i], JobType.JT_NORMAL);
			}
			else {
				if (i < branchAreaNum) {
					areaName = JobSelectUtil.GetAreaName(dispAreaList[i], JobType.JT_BRANCH);
				}
				else if (i < eventAreaNum + branchAreaNum) {
					areaName = JobSelectUtil.GetAreaName(dispAreaList[i], JobType.JT_EVENT);
				}
				else {
					areaName = JobSelectUtil.GetAreaName(dispAreaList[i], JobType.JT_SPECIAL);
				}
			}
			
			// The label sits left-pivoted at x 134, y 414 + 113 * i, i.e. 2 pixels above the
			// button centre.
			POINTS16 p = new POINTS16(134, (short)(414 + 113 * i));
			UILayoutLabel areaLabelInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, areaName, 24,
				p, UILabelEffect.OUTLINE, new Color(234.0f, 194.0f, 159.0f));
			areaLabelInfo.uiPivot = UIWidget.Pivot.Left;
			
			GameObject areaLabelObj = UIManager.Instance.CreateLabel(areaLabelInfo, null);
			UILabel areaLabel = areaLabelObj.GetComponent<UILabel>();
			// The colour set here replaces the colour given to the layout above; it is the dark
			// brown 57/255, 34/255, 0.
			areaLabel.color = new Color(57.0f / 255.0f, 34.0f / 255.0f, 0.0f);
			
			UIManager.RelateParentChild(btnObj, areaLabelObj, false);
			
			// existRelease now holds this area's answer; IsNeedRelease also sets isExistReleaseNew
			// or isExistReleaseClear, which decide what starts after the loop.
			existRelease = IsNeedRelease(i, dispAreaList[i]);
			// No reveal is needed: a static mark is drawn. CreateAreaStateSprite returns a sprite
			// for STT_NEW, so AddComponent there has an object, and the null check below handles
			// statuses that get no mark.
			if (existRelease == false) {
				GameObject stateSpr = CreateAreaStateSprite(dispAreaList[i], i);
				StatusType status = GetAreaStatus(i, dispAreaList[i]);
				if (status == StatusType.STT_NEW) {
					NewMrkSpriteAnimation newAnime = stateSpr.AddComponent<NewMrkSpriteAnimation>();
					newAnime.Init(stateSpr);
				}
				if (stateSpr != null) {
					UIManager.RelateParentChild(btnObj, stateSpr, false);
				}
			}
			else {
				// 新着マーク｜クリアマーク解放リストの作成
				StatusType status = GetAreaStatus(i, dispAreaList[i]);
				// Reveal needed: the mark is created hidden at alpha 0 and the config flag is
				// written at once, so that IsNeedRelease returns false for this area on the next
				// build and the mark is then drawn statically.
				if (status == StatusType.STT_NEW) {
					newMrkRect.x = 84;
					newMrkRect.y = (short)(349 + (113 * i));
					newMrkRect.w = 48;
					newMrkRect.h = 48;
					
					UILayoutSprite newMrkSprInfo = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_icon_new_00",
						newMrkRect.x + newMrkRect.w / 2, newMrkRect.y + newMrkRect.h / 2, true);
					
					newMrkObj = UIManager.Instance.CreateSprite(newMrkSprInfo, null, UISprite.Type.Simple);
					
					UISprite newMrkSpr = newMrkObj.GetComponent<UISprite>();
					// It stays invisible until FinishNewMrkAnimation or CB_AREA_SUCCESS sets alpha
					// to 1.
					newMrkSpr.alpha = 0.0f;
					UIManager.RelateParentChild(btnObj, newMrkObj, false);
					
					// Recorded at creation time, so the reveal counts as done even if the screen
					// is left before the effect finishes.
					SetNewMrkConfig(i, dispAreaList[i]);
					
					// If several areas need a new-mark reveal, the last one overwrites newMrkObj,
					// newMrkRect and this parent, and only that one is animated.
					newMrkParent = btnObj;
				}
				else if (status == StatusType.STT_CLEARED) {
					clearMrkRect.x = 84;
					clearMrkRect.y = (short)(349 + (113 * i));
					clearMrkRect.w = 48;
					clearMrkRect.h = 48;
					
					string clearSprName = string.Empty;
					clearSprName = "com_icon_clear";
					
					UILayoutSprite clearMrkSprInfo = new UILayoutSprite(UILayer.LAYER_MIDDLE, clearSprName,
						clearMrkRect.x + clearMrkRect.w / 2, clearMrkRect.y + clearMrkRect.h / 2, true);
					
					clearMrkObj = UIManager.Instance.CreateSprite(clearMrkSprInfo, null, UISprite.Type.Simple);
					
					
					UISprite clearMrkSpr = clearMrkObj.GetComponent<UISprite>();
					clearMrkSpr.alpha = 0.0f;
					UIManager.RelateParentChild(btnObj, clearMrkObj, false);
					
					SetClearMrkConfig(i, dispAreaList[i]);
					
					clearMrkParent = btnObj;
				}
			}
			
			// 解放するボタンの情報を初期化
			int index = i;
			// Only the first loopNum buttons get a bound AnimationObject, which replaces the
			// placeholder made above.
			if (index < animeObj.Length) {
				animeObj[index] = new AnimationObject();
				animeObj[index].Init(btnObj);
			}
			
			if (isScroll == true) {
				// The list takes the buttons in dispAreaList order.
				list.AddItem(btnObj);
			}
		}
		
		if (isScroll == true) {
			// Called once after every item is added, so the list can lay them out together.
			list.DispStart();
		}
		
		// Any pending reveal turns dragging off; the clear reveal runs first and
		// FinishClearMrkAnimation chains the new reveal, while a new-only reveal starts straight
		// away.
		if (isExistReleaseNew == true || isExistReleaseClear == true) {
			if (isScroll == true) {
				list.SetDragEnabled(false);
			}
		
			// The finish callback must be set before the start call so that it runs when this
			// effect ends.
			if (isExistReleaseClear == true) {
				if (clearMrkEffect == null) {
					clearMrkEffect = gameObject.AddComponent<ClearMrkEffect>();
				}
			
				clearMrkEffect.SetFinishClearMrkAnimationCallbackFunc(FinishClearMrkAnimation);
			
				// The clear mark's current world position is passed along with its layout
				// rectangle.
				clearMrkEffect.StartClearMrkAnimation(UILayer.LAYER_MIDDLE, clearMrkRect, clearMrkParent, clearMrkObj.transform.position);
			}
			else if (isExistReleaseNew == true) {
				if (newMrkEffect == null) {
					newMrkEffect = gameObject.AddComponent<NewMrkEffect>();
				}
			
				newMrkEffect.SetFinishNewMrkAnimationCallbackFunc(FinishNewMrkAnimation);
			
				// The final argument is passed as true here and in FinishClearMrkAnimation.
				newMrkEffect.StartNewMrkAnimation(UILayer.LAYER_MIDDLE, newMrkRect, newMrkParent, newMrkObj, true);
			}
		}
	}
	
	////////////////////////////////////////////
	// クリアマーク解放が終わった時に実行されるコールバック関数
	// クリアマーク解放が終わると新着マークの解放に移る
	private void FinishClearMrkAnimation()
	{
		// Shows the finished clear mark. If a new-mark reveal is still pending, the panel still
		// exists and no area was chosen, it starts that reveal and leaves dragging off until
		// FinishNewMrkAnimation; otherwise it turns dragging back on.
		UISprite spr = clearMrkObj.GetComponent<UISprite>();
		spr.alpha = 1.0f;
		
		// クリアマークの解放が終了した時点でまだエリア選択画面が生成されている場合
		if ((isExistReleaseNew == true) && (objAreaPanel != null) && (isSelectArea == false)) {
			// The field is cleared first, so a fresh NewMrkEffect component is added for the
			// chained reveal.
			newMrkEffect = null;
			if (newMrkEffect == null) {
				newMrkEffect = gameObject.AddComponent<NewMrkEffect>();
			}
			
			newMrkEffect.SetFinishNewMrkAnimationCallbackFunc(FinishNewMrkAnimation);
			newMrkEffect.StartNewMrkAnimation(UILayer.LAYER_MIDDLE, newMrkRect, newMrkParent, newMrkObj, true);
		}
		// リストのドラッグを有効化
		else if (list != null) {
			// Only reached when no new-mark reveal follows, so dragging comes back here, not in
			// FinishNewMrkAnimation.
			list.SetDragEnabled(true);
		}
	}
	
	////////////////////////////////////////////
	// 新着マークの解放が終った時に実行されるコールバック関数
	private void FinishNewMrkAnimation()
	{
		// Makes the new mark fully visible and turns list dragging back on; CB_AREA_SUCCESS also
		// calls this to finish the mark when an area is chosen mid-reveal. newMrkObj must be set.
		UISprite spr = newMrkObj.GetComponent<UISprite>();
		spr.alpha = 1.0f;
		
		// リストのドラッグを有効化
		if (list != null) {
			list.SetDragEnabled(true);
		}
	}
	
	/// <summary>
	/// Writes the "new mark already shown" flag: the area flag for JT_NORMAL, otherwise the event
	/// flag when the index is below eventAreaNum and the special flag for larger indices.
	/// </summary>
	private void SetNewMrkConfig(int _index, int _areaID)
	{
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL) {
			VConfigData.SetDirectAppearArea(_areaID, true);
		}
		else {
			if (_index < eventAreaNum) {
				VConfigData.SetDirectAppearEventArea(_areaID, true);
			}
			else {
				VConfigData.SetDirectAppearSpecialArea(_areaID, true);
			}
		}
	}

	/// <summary>
	/// Same routing as SetNewMrkConfig, for the "clear mark already shown" flag.
	/// </summary>
	private void SetClearMrkConfig(int _index, int _areaID)
	{
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL) {
			VConfigData.SetDirectClearArea(_areaID, true);
		}
		else {
			if (_index < eventAreaNum) {
				VConfigData.SetDirectClearEventArea(_areaID, true);
			}
			else {
				VConfigData.SetDirectClearSpecialArea(_areaID, true);
			}
		}
	}
	
	// ジョブの解放演出を実行するかどうかを判別する（エリアが解放された場合のみ）
	private bool IsExecReleaseAreaAnimation()
	{
		// Read-and-clear: the first call after JobReleaseManager sets the flag returns true, and
		// every later call returns false until it is set again.
		bool result = false;
		
		if (JobReleaseManager.Instance.IsReleaseNewArea == true) {
			result = true;
			JobReleaseManager.Instance.IsReleaseNewArea = false;
		}
		
		return result;
	}
	
	// 指定したエリアのステータスを見て解放が必要かどうかを判定する
	private bool IsNeedRelease(int _index, int _areaID)
	{
		// Only the JT_NORMAL job type can return true: a new area whose appear flag is unset, or a
		// cleared area whose clear flag is unset. Each case sets its isExistRelease flag. Every
		// other job type returns false, so its marks are drawn statically.
		StatusType status = GetAreaStatus(_index, _areaID);
		
		// jobType here is the field copied in Initialize, not DeckManager's current value.
		if (jobType == JobType.JT_NORMAL) {
			if (status == StatusType.STT_NEW && VConfigData.IsDirectAppearArea(_areaID) == false) {
				isExistReleaseNew = true;
				return true;
			}
			else if (status == StatusType.STT_CLEARED && VConfigData.IsDirectClearArea(_areaID) == false) {
				isExistReleaseClear = true;
				return true;
			}
			
			return false;
		}
		
		return false;
	}
	
	// 新着マークを解放するかどうかを判定する
	private bool IsAnimationNewMrk(int _index, int _areaID)
	{
		// Returns the stored "already shown" flag for the new mark, using the same index routing
		// as SetNewMrkConfig.
		if (jobType == JobType.JT_NORMAL) {
			return VConfigData.IsDirectAppearArea(_areaID);
		}
		else {
			if (_index < eventAreaNum) {
				return VConfigData.IsDirectAppearEventArea(_areaID);
			}
			else {
				return VConfigData.IsDirectAppearSpecialArea(_areaID);
			}
		}
	}
	
	// クリアマークを解放するかどうかを判定する
	private bool IsAnimationClearMrk(int _index, int _areaID)
	{
		// Returns the stored "already shown" flag for the clear mark, routed like
		// SetClearMrkConfig.
		if (jobType == JobType.JT_NORMAL) {
			return VConfigData.IsDirectClearArea(_areaID);
		}
		else {
			if (_index < eventAreaNum) {
				return VConfigData.IsDirectClearEventArea(_areaID);
			}
			else {
				return VConfigData.IsDirectClearSpecialArea(_areaID);
			}
		}
	}
	
	// ボーナス文言と制限時間を生成する
	private GameObject CreateBonus(int _areaID, int idx, GameObject parentObj)
	{
		// Reads up to three campaign slots for the area, formats a text for each bonus and finds
		// the earliest end time. A branch-rate campaign gets its own text and time. It then builds
		// the back bar and labels under the button, registers a BonusUILabel (and a FadeUILabel
		// when both kinds exist) and returns the back bar, or null when there is no bar.
		List<string> bonus = new List<string>();
		string branchBonus = string.Empty;
		
		// Start value of one year in seconds (365 * 86400); each campaign found can only lower it
		// to its own end time.
		uint tmpLimitTime = 31536000;
		
		uint branchLimitTime = 31536000;
		
		bool existBranchBonus = false;
		bool existNormalBonus = false;
		
		UILabel bonusUILabel = null;
		UILabel branchBonusUILabel = null;
		UILabel limitTimeUILabel = null;
		UILabel branchLimitTimeUILabel = null;
		
		GameObject objBackBarObj = null;
		
		JobType bonusUILabelJobType = JobType.INVALID_JOB_TYPE;
		
		List<UILabel> addFadeLabelList = new List<UILabel>();
		List<UILabel> notFadeLabelList = new List<UILabel>();
		
		// Outside territory 1000 the area is read from VArea; inside it, the table is picked by
		// index range: branch, then event, then special.
		if (DeckManager.Instance.territoryID != 1000) {
			bonusUILabelJobType = JobType.JT_NORMAL;
			
			// The index into the table is found by searching for the ID; if the ID is missing,
			// GetVAreaIndex returns 0 and the first row is used.
			int areaIndex = GetVAreaIndex(_areaID, idx);
			VArea varea = DataManager.GetVArea().GetData(areaIndex);
			
			// There are three campaign slots per area; a slot whose type is 0 is empty and
			// skipped.
			for (int campaignIdx = 0; campaignIdx < 3; campaignIdx++) {
				CampaignType campaignType = varea.GetCampaignType(campaignIdx);
				
				if (campaignType == 0) {
					continue;
				}
				
				if (campaignType == CampaignType.CT_PLAYPOINT) {
					ushort param = varea.GetCampaignParam(campaignIdx);
					// A play-point parameter is shown as 100 / param, e.g. 50 gives 2; a parameter
					// of 0 gives a float infinity, not an exception.
					float pp = (1.0f / param) * 100;
						
					bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_01), pp));
					
					// Only the earliest end time among the campaigns found is kept, e.g. ends at
					// 500 and 300 leave 300.
					uint ct = DataManager.GetVArea().GetCampaignTime(areaIndex, CampaignType.CT_PLAYPOINT);
					if (ct < tmpLimitTime) {
						tmpLimitTime = ct;
					}
				}
				else if (campaignType == CampaignType.CT_DROP_RATE) {
					ushort param = varea.GetCampaignParam(campaignIdx);
					// Drop-rate and the other parameters are shown as param / 100, e.g. 150 gives
					// 1.5.
					float pp = param / 100.0f;
						
					bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_02), pp));
					
					uint ct = DataManager.GetVArea().GetCampaignTime(areaIndex, CampaignType.CT_DROP_RATE);
					if (ct < tmpLimitTime) {
						tmpLimitTime = ct;
					}
				}
				else if (campaignType == CampaignType.CT_HAKU) {
					ushort param = varea.GetCampaignParam(campaignIdx);
					float pp = param / 100.0f;
					
					bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_04), pp));
					
					uint ct = DataManager.GetVArea().GetCampaignTime(areaIndex, CampaignType.CT_HAKU);
					if (ct < tmpLimitTime) {
						tmpLimitTime = ct;
					}
				}
			}
		}
		else if (DeckManager.Instance.territoryID == 1000) {
			// 支線任務
			if (idx < branchAreaNum && branchAreaNum > 0) {
				// Branch areas also accept CT_BRANCH, which is kept apart from the normal bonus
				// list and has its own end time.
				bonusUILabelJobType = JobType.JT_BRANCH;
				
				int areaIndex = GetVAreaIndex(_areaID, idx);
				VBranchArea varea = DataManager.GetVBranchArea().GetData(areaIndex);
				
				for (int campaignIdx = 0; campaignIdx < 3; campaignIdx++) {
					CampaignType campaignType = varea.GetCampaignType(campaignIdx);
					
					if (campaignType == 0) {
						continue;
					}
					
					if (campaignType == CampaignType.CT_PLAYPOINT) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = (1.0f / param) * 100;
						
						uint ct = DataManager.GetVBranchArea().GetCampaignTime(areaIndex, CampaignType.CT_PLAYPOINT);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
						
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_01), pp));
					}
					else if (campaignType == CampaignType.CT_DROP_RATE) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = param / 100.0f;
					
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_02), pp));
						
						uint ct = DataManager.GetVBranchArea().GetCampaignTime(areaIndex, CampaignType.CT_DROP_RATE);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
					}
					else if (campaignType == CampaignType.CT_HAKU) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = param / 100.0f;
						
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_04), pp));
						
						uint ct = DataManager.GetVBranchArea().GetCampaignTime(areaIndex, CampaignType.CT_HAKU);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
					}
					else if (campaignType == CampaignType.CT_BRANCH) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = param / 100.0f;
						
						// The branch text is a single string, so a second CT_BRANCH slot would
						// replace the first one's text and time.
						branchBonus = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_BRANCH_RATIO_UP), pp);
						
						existBranchBonus = true;
						// The flag was set on the line above, so this test passes each time this
						// branch runs.
						if (existBranchBonus == true) {
							branchLimitTime = varea.GetCampaignTime(CampaignType.CT_BRANCH);
						}
					}
				}
			}
			// イベント任務
			else if (idx < eventAreaNum + branchAreaNum && eventAreaNum > 0) {
				// Event areas read the event table with the same three campaign kinds as normal
				// areas.
				bonusUILabelJobType = JobType.JT_EVENT;
				
				int areaIndex = GetVAreaIndex(_areaID, idx);
				VEventArea varea = DataManager.GetVEventArea().GetData(areaIndex);
				
				for (int campaignIdx = 0; campaignIdx < 3; campaignIdx++) {
					CampaignType campaignType = varea.GetCampaignType(campaignIdx);
					
					if (campaignType == 0) {
						continue;
					}
					
					if (campaignType == CampaignType.CT_PLAYPOINT) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = (1.0f / param) * 100;
						
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_01), pp));
						
						uint ct = DataManager.GetVEventArea().GetCampaignTime(areaIndex, CampaignType.CT_PLAYPOINT);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
					}
					else if (campaignType == CampaignType.CT_DROP_RATE) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = param / 100.0f;
						
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_02), pp));
						
						uint ct = DataManager.GetVEventArea().GetCampaignTime(areaIndex, CampaignType.CT_DROP_RATE);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
					}
					else if (campaignType == CampaignType.CT_HAKU) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = param / 100.0f;
						
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_04), pp));
						
						uint ct = DataManager.GetVEventArea().GetCampaignTime(areaIndex, CampaignType.CT_HAKU);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
					}
				}
			}
			else if (idx >= eventAreaNum + branchAreaNum && specialAreaNum > 0) {
				// Indices from branchAreaNum + eventAreaNum upward are special areas;
				// specialAreaNum > 0 is also needed.
				bonusUILabelJobType = JobType.JT_SPECIAL;
				
				int areaIndex = GetVAreaIndex(_areaID, idx);
				VSpecialAreaData vSpecialAreaMng = DataManager.GetVSpecialArea();
				VSpecialArea varea = vSpecialAreaMng.GetData(areaIndex);
				
				for (int campaignIdx = 0; campaignIdx < 3; campaignIdx++) {
					CampaignType campaignType = varea.GetCampaignType(campaignIdx);
					
					if (campaignType == 0) {
						continue;
					}
					
					if (campaignType == CampaignType.CT_PLAYPOINT) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = (1.0f / param) * 100;
						
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_01), pp));
						
						uint ct = DataManager.GetVSpecialArea().GetCampaignTime(areaIndex, CampaignType.CT_PLAYPOINT);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
					}
					else if (campaignType == CampaignType.CT_DROP_RATE) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = param / 100.0f;
					
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_02), pp));
						
						uint ct = DataManager.GetVSpecialArea().GetCampaignTime(areaIndex, CampaignType.CT_DROP_RATE);
						if (ct < tmpLimitTime) {
							tmpLimitTime = ct;
						}
					}
					else if (campaignType == CampaignType.CT_HAKU) {
						ushort param = varea.GetCampaignParam(campaignIdx);
						float pp = param / 100.0f;
						
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_04), pp));
						
						uint ct2 = DataManager.GetVSpecialArea().GetCampaignTime(areaIndex, CampaignType.CT_HAKU);
						if (ct2 < tmpLimitTime) {
							tmpLimitTime = ct2;
						}
					}
				}
			}
		}
		
		// Any normal bonus gives a back bar at y 371 + 113 * idx + 14, a joined bonus text and the
		// earliest end time; both labels take part in the fade.
		if (bonus.Count > 0) {
			UILayoutSprite bonusBaseBackBarInfo = new UILayoutSprite(UILayer.LAYER_MIDDLE,
				"com_prt_1nare_base", 314, 371 + 113 * idx + 14, 393, 28, true);

			objBackBarObj = UIManager.Instance.CreateSprite(bonusBaseBackBarInfo, null, UISprite.Type.Sliced);
				
			UISprite objBackBarObjSprite = objBackBarObj.GetComponent<UISprite>();
			objBackBarObjSprite.color = new Color(62.0f/255.0f, 37.0f/255.0f, 0);
			
			UIManager.RelateParentChild(parentObj, objBackBarObj, false);
			
			////////////////////////////////
			// ボーナス文言
			string tmp = string.Empty;
			
			// Texts are joined with the NINMU_BONUS_AND message between them, e.g. A, B, C become
			// A + AND + B + AND + C.
			for (int i = 0; i < bonus.Count; ++i) {
				tmp += bonus[i];
				
				if (i != bonus.Count - 1) {
					tmp += SysMsgManager.GetMsg(E_SYS_MSG.NINMU_BONUS_AND);
				}
			}
			
			UILayoutLabel bonusLabelInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, tmp, 18,
				493, 385 + 113 * idx);
			// Right pivot, so the text ends at x 493 however long the joined string is.
			bonusLabelInfo.uiPivot = UIWidget.Pivot.Right;
			
			GameObject bonusLabelObj = UIManager.Instance.CreateLabel(bonusLabelInfo, null);
			bonusUILabel = bonusLabelObj.GetComponent<UILabel>();
			bonusUILabel.color = Color.yellow;
			
			UIManager.RelateParentChild(parentObj, bonusLabelObj, false);
			// This label and the limit label below are the ones a FadeUILabel fades when a branch
			// bonus also exists.
			addFadeLabelList.Add(bonusUILabel);
			////////////////////////////////
			// 現在の時間制限とボーナス
			UILayoutLabel limitTimeLabelInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, 
				JobSelectUtil.GetLimitTimeStr(tmpLimitTime), 18, 494, 441 + 113 * idx);
			limitTimeLabelInfo.uiPivot = UIWidget.Pivot.Right;
			
			GameObject limitTimeLabelObj = UIManager.Instance.CreateLabel(limitTimeLabelInfo, null);
			limitTimeUILabel = limitTimeLabelObj.GetComponent<UILabel>();
			limitTimeUILabel.color = new Color(97.0f / 255.0f, 80.0f / 255.0f, 8.0f / 255.0f);
			UIManager.RelateParentChild(parentObj, limitTimeLabelObj, false);
			addFadeLabelList.Add(limitTimeUILabel);
		}
		else if (DeckManager.Instance.territoryID == 1000) {
			// No normal bonus in territory 1000: the area's playable time is shown instead, with
			// no back bar and no fade.
			int areaIndex = GetVAreaIndex(_areaID, idx);
			
			if (idx < branchAreaNum) {
				VBranchArea varea = DataManager.GetVBranchArea().GetData(areaIndex);
				tmpLimitTime = varea.GetPlayableTime();
			}
			else if (idx < eventAreaNum + branchAreaNum) {
				VEventArea varea = DataManager.GetVEventArea().GetData(areaIndex);
				tmpLimitTime = varea.GetPlayableTime();
			}
			else {
				VSpecialArea varea = DataManager.GetVSpecialArea().GetData(areaIndex);
				tmpLimitTime = varea.GetPlayableTime();
			}
			
			UILayoutLabel limitTimeLabelInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, 
				JobSelectUtil.GetLimitTimeStr(tmpLimitTime), 18, 494, 441 + 113 * idx);
			limitTimeLabelInfo.uiPivot = UIWidget.Pivot.Right;
			
			GameObject limitTimeLabelObj = UIManager.Instance.CreateLabel(limitTimeLabelInfo, null);
			limitTimeUILabel = limitTimeLabelObj.GetComponent<UILabel>();
			limitTimeUILabel.color = UIManager.GetColorFromRGB(97, 80, 8);
			// The local variable of the same name hides the field, so this. is needed to reach the
			// list.
			this.limitTimeUILabel.Add(limitTimeUILabel);
			UIManager.RelateParentChild(parentObj, limitTimeLabelObj, false);
		}
		
		// A branch bonus reuses the normal back bar if there is one, or makes its own; its labels
		// use the same positions as the normal ones and go in the non-fading group.
		if (existBranchBonus == true) {
			existNormalBonus = (bonus.Count > 0);

			if (existNormalBonus == false) {
				// Same bar and colour as the normal-bonus bar, so the row looks the same whichever
				// bonus created it.
				UILayoutSprite bonusBaseBackBarInfo = new UILayoutSprite(UILayer.LAYER_MIDDLE,
					"com_prt_1nare_base", 314, 371 + 113 * idx + 14, 393, 28, true);
				
					
				objBackBarObj = UIManager.Instance.CreateSprite(bonusBaseBackBarInfo, null, UISprite.Type.Sliced);
				
				UISprite objBonusBaseBackBarObjSprite = objBackBarObj.GetComponent<UISprite>();
				objBonusBaseBackBarObjSprite.color = new Color(62.0f/255.0f, 37.0f/255.0f, 0);
				
				UIManager.RelateParentChild(parentObj, objBackBarObj, false);
			}
			
			////////////////////////////////
			// ボーナス文言
			UILayoutLabel bonusLabelInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, branchBonus, 18,
				493, 385 + 113 * idx);
			// Drawn at the same spot as the normal bonus text, so the two overlap when both exist.
			bonusLabelInfo.uiPivot = UIWidget.Pivot.Right;
			
			GameObject bonusLabelObj = UIManager.Instance.CreateLabel(bonusLabelInfo, null);
			branchBonusUILabel = bonusLabelObj.GetComponent<UILabel>();
			branchBonusUILabel.color = Color.yellow;
			
			UIManager.RelateParentChild(parentObj, bonusLabelObj, false);
			// Branch labels go in the second group given to FadeUILabel.Init.
			notFadeLabelList.Add(branchBonusUILabel);
			////////////////////////////////
			// 現在の時間制限とボーナス
			UILayoutLabel limitTimeLabelInfo = new UILayoutLabel(UILayer.LAYER_MIDDLE, 
				JobSelectUtil.GetLimitTimeStr(branchLimitTime), 18, 494, 441 + 113 * idx);
			limitTimeLabelInfo.uiPivot = UIWidget.Pivot.Right;
			
			GameObject limitTimeLabelObj = UIManager.Instance.CreateLabel(limitTimeLabelInfo, null);
			branchLimitTimeUILabel = limitTimeLabelObj.GetComponent<UILabel>();
			branchLimitTimeUILabel.color = new Color(97.0f / 255.0f, 80.0f / 255.0f, 8.0f / 255.0f);
			
			UIManager.RelateParentChild(parentObj, limitTimeLabelObj, false);
			notFadeLabelList.Add(branchLimitTimeUILabel);
		}
		
		// Both paths add one BonusUILabel per button, so UpdateNormalBonus also refreshes areas
		// that currently have no bonus.
		if (existBranchBonus == true) {
			bonusUILabelList.Add(new BonusUILabel(objBackBarObj, limitTimeUILabel,
				bonusUILabel, branchLimitTimeUILabel, branchBonusUILabel,
				_areaID, bonusUILabelJobType));
			
			// The FadeUILabel is attached only when both groups have labels, and it is attached to
			// the back bar so that UpdateLimitTimeLabel can find it through baseObj.
			if (addFadeLabelList.Count > 0 && notFadeLabelList.Count > 0) {
				
				FadeUILabel fadeLb = objBackBarObj.AddComponent<FadeUILabel>();
				fadeLb.Init(addFadeLabelList, notFadeLabelList);
				
				fadeUILabelList.Add(fadeLb);
			}
		}
		else {
			bonusUILabelList.Add(new BonusUILabel(objBackBarObj, limitTimeUILabel,
				bonusUILabel, branchLimitTimeUILabel, branchBonusUILabel,
				_areaID, bonusUILabelJobType));
		}
		
		// Null when the area had no bonus of either kind.
		return objBackBarObj;
	}
	
	private void CreateAreaLimitTime(int _areaID, int idx, GameObject parentObj)
	{
	}
	
	/// <summary>
	/// Finds the table row whose ID equals _areaID. JT_NORMAL searches VArea; other job types
	/// choose branch, event or special by idx with the same ranges as CreateAreaListParts.
	/// </summary>
	private int GetVAreaIndex(int _areaID, int idx)
	{
		// Stays 0 if no row matches, which cannot be told apart from a match in the first row.
		int areaIndex = 0;
		
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL) {
			for (int i = 0; i < DataManager.GetVArea().NUM; ++i) {
				if (DataManager.GetVArea().GetAreaID(i) == _areaID) {
					areaIndex = i;
					break;
				}
			}
		}
		else {
			// 支線任務
			if (idx < branchAreaNum) {
				for (int i = 0; i < DataManager.GetVBranchArea().NUM; ++i) {
					if (DataManager.GetVBranchArea().GetBranchAreaID(i) == _areaID) {
						areaIndex = i;
						break;
						
					}
				}
			}
			// イベント任務
			else if (idx < eventAreaNum + branchAreaNum) {
				for (int i = 0; i < DataManager.GetVEventArea().NUM; ++i) {
					if (DataManager.GetVEventArea().GetEventAreaID(i) == _areaID) {
						areaIndex = i;
						break;
						
					}
				}
			}
			else {
				for (int i = 0; i < DataManager.GetVSpecialArea().NUM; ++i) {
					if (DataManager.GetVSpecialArea().GetSpecialAreaID(i) == _areaID) {
						areaIndex = i;
						break;
					}
				}
			}
		}
		
		return areaIndex;
	}
	
	// 新しい地域に印をつける
	private IEnumerator NewMrkAnimation()
	{
		// Loops forever, writing the same frame to every sprite in mrkSpr; it ends only when
		// stopped.
		while (true) {
			for (int i = 0; i < mrkSpr.Count; ++i) {
				mrkSpr[i].spriteName = mrkSprName[mrkIdx];
			}
			
			++mrkIdx;
			// Frame timing: frames 0 to 2 last 0.01 s each; after frame 3 is set the index wraps
			// to 0 and the wait is 1 s, so the last frame is held.
			if (mrkIdx == mrkSprName.Length) {
				mrkIdx = 0;
			}
			
			// The index is tested after it advances, so the long wait follows the frame that was
			// just shown last.
			if (mrkIdx == 0) {
				yield return new WaitForSeconds(1.0f);
			}
			else {
				yield return new WaitForSeconds(0.01f);
			}
		}
	}

	/// <summary>
	/// Returns the static mark for a new or cleared area, top-left at (84, 349 + 113 * index), the
	/// same place as the reveal marks; any other status gives null.
	/// </summary>
	private GameObject CreateAreaStateSprite(int id, int index)
	{
		GameObject obj = null;
		
		StatusType status = GetAreaStatus(index, id);
		string spriteName = string.Empty;
		
		switch (status)
		{
		case StatusType.STT_NEW:		// 「NEW!」
			spriteName = "com_icon_new_00";
			break;
		case StatusType.STT_CLEARED:	// クリアマーク
			spriteName = "com_icon_clear";
			break;
		default:
			break;
		}
		
		// Statuses with no sprite name create nothing, and the caller checks the result for null.
		if (spriteName != string.Empty) {
			UILayoutSprite sprInfo = new UILayoutSprite(UILayer.LAYER_MIDDLE, spriteName,
				84, 349 + 113 * index, true);
			sprInfo.uiPivot = UIWidget.Pivot.TopLeft;
				
			obj = UIManager.Instance.CreateSprite(sprInfo, null, UISprite.Type.Simple);
		}
		
		return obj;
	}
	
	/// <summary>
	/// Maps a button index to its job kind with the ranges used by CreateAreaListParts; for
	/// JT_NORMAL in DeckManager every index is JT_NORMAL.
	/// </summary>
	private JobType GetJobType(int index)
	{
		JobType jobType = JobType.INVALID_JOB_TYPE;
		
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL) {
			jobType = JobType.JT_NORMAL;
		}
		else {
			if (index < branchAreaNum) {
				jobType = JobType.JT_BRANCH;
			}
			else if (index < branchAreaNum + eventAreaNum) {
				jobType = JobType.JT_EVENT;
			}
			else {
				jobType = JobType.JT_SPECIAL;
			}
		}
		
		return jobType;
	}
	
	/// <summary>
	/// Finds the area's status in the table for its kind by searching IDs.
	/// </summary>
	private StatusType GetAreaStatus(int _index, int _areaID)
	{
		// Returned as is when no row matches, so callers see neither STT_NEW nor STT_CLEARED and
		// draw no mark.
		StatusType status = StatusType.INVALID_STATUS_TYPE;
		
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL) {
			int num = DataManager.GetVArea().NUM;
			for (int i = 0; i < num; ++i) {
				if (_areaID == DataManager.GetVArea().GetAreaID(i)) {
					status = DataManager.GetVArea().GetStatus(i);
					break;
				}
			}
		}
		else {
			// 支線任務
			if (_index < branchAreaNum) {
				int num = DataManager.GetVBranchArea().NUM;
				for (int i = 0; i < num; ++i) {
					if (_areaID == DataManager.GetVBranchArea().GetBranchAreaID(i)) {
						status = DataManager.GetVBranchArea().GetStatus(i);
						break;
					}
				}
			}
			// イベント任務
			else if (_index < eventAreaNum + branchAreaNum) {
				int num = DataManager.GetVEventArea().NUM;
				for (int i = 0; i < num; ++i) {
					if (_areaID == DataManager.GetVEventArea().GetEventAreaID(i)) {
						status = DataManager.GetVEventArea().GetStatus(i);
						break;
					}
				}
			}
			else {
				int num = DataManager.GetVSpecialArea().NUM;
				for (int i = 0; i < num; ++i) {
					if (_areaID == DataManager.GetVSpecialArea().GetSpecialAreaID(i)) {
						status = DataManager.GetVSpecialArea().GetStatus(i);
						break;
					}
				}
			}
		}
		
		return status;
	}
	
	////////////////////////////////////////////
	// 支線名、支線の残り注文が1時間切ると残り日数から残り時間と分で表現しつつあるので、ボーナス項目を取得しなおすことで対処する
	// 残り時間と分表示に切り替わる1時間より以前にサーバ側で時間が切れた場合はサーバ通信でエラーが起き、支線が灰色表示になるが、
	// そのレスポンス時にエリア選択画面が生成されていないと残り時間が更新できない状態描画されたままになってしまう
	// そこで、1秒に一回描画を更新する
	private void UpdateBonus()
	{
		// ボーナス文言と残り時間をAreaIdから再設定
		UpdateNormalBonus();
	}
	
	/// <summary>
	/// Every second, rebuilds each entry's bonus text and time labels from the current campaign
	/// data, so that labels follow campaign ends while the screen is open. Entries with no bonus
	/// left show the next playable time (non-normal) or 0; UpdateLimitTimeLabel may destroy their
	/// bonus objects.
	/// </summary>
	private void UpdateNormalBonus()
	{
		// Entries are handled from last to first; entries are not removed from the list here.
		if (bonusUILabelList != null && bonusUILabelList.Count > 0) {
			for (int i = bonusUILabelList.Count - 1; i >= 0; --i) {
				// ボーナスのみを保持しているリスト
				List<string> bonus = new List<string>();
				string branchBonus = string.Empty;
				
				// 通常用の制限時間
				// 初期値(1年)
				uint limitTime = 31536000;
				
				// 支線用の制限時間
				uint branchLimitTime = 0;
				
				// The three campaign slots are looked up by the entry's area ID and job type, not
				// by its button index.
				for (int j = 0; j < 3; ++j) {
					CampaignType campangType = GetCampaignType(j, bonusUILabelList[i].areaID, bonusUILabelList[i].jobType);
					if (campangType == 0 || campangType == CampaignType.INVALID_CAMPAIGN_TYPE) {
						continue;
					}
					
					uint tmpLimitTime = GetTimeLimit(campangType, bonusUILabelList[i].jobType, bonusUILabelList[i].areaID);
					
					// A campaign whose stored time is below the whole seconds since the app
					// started is dropped from this refresh.
					if (tmpLimitTime < (uint)Time.realtimeSinceStartup) {
						continue;
					}
					
					string str = JobSelectUtil.GetLimitTimeStr(tmpLimitTime);
					
					// A campaign whose time string is empty is also dropped and adds no text.
					if (string.IsNullOrEmpty(str) != false) {
						continue;
					}
					
					// Only non-branch campaigns can lower limitTime; a branch campaign writes
					// branchLimitTime instead, e.g. PLAYPOINT 400, BRANCH 200 and DROP_RATE 300
					// leave limitTime 300 and branchLimitTime 200.
					if (tmpLimitTime < limitTime && campangType != CampaignType.CT_BRANCH) {
						limitTime = tmpLimitTime;
					}
					else if (campangType == CampaignType.CT_BRANCH) {
						branchLimitTime = tmpLimitTime;
					}
					
					ushort param = GetCampaignParam(campangType, bonusUILabelList[i].areaID, bonusUILabelList[i].jobType);
					// Same display formulas as CreateBonus: param 200 shows 0.5 for play points
					// (100 / 200) and 2 for the other kinds (200 / 100).
					float pp = param / 100.0f;
					if (campangType == CampaignType.CT_PLAYPOINT) {
						pp = (1.0f / param) * 100;
					}
					switch (campangType)
					{
					case CampaignType.CT_PLAYPOINT:
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_01), pp));
						break;
					case CampaignType.CT_HAKU:
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_04), pp));
						break;
					case CampaignType.CT_DROP_RATE:
						bonus.Add(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_02), pp));
						break;
					case CampaignType.CT_BRANCH:
						branchBonus = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_BRANCH_RATIO_UP), pp);
						break;
					default:
						break;
					}
				}
				
				// Either kind of bonus keeps the labels in use; only the texts and times are
				// replaced.
				if (bonus.Count > 0 || string.IsNullOrEmpty(branchBonus) == false) {
					////////////////////////////////
					// ボーナス文言
					string tmpBonusStr = string.Empty;
					
					for (int j = 0; j < bonus.Count; ++j) {
						tmpBonusStr += bonus[j];
						
						if (j != bonus.Count - 1) {
							tmpBonusStr += SysMsgManager.GetMsg(E_SYS_MSG.NINMU_BONUS_AND);
						}
					}
					
					if (bonusUILabelList[i].bonusUILabel != null) {
						bonusUILabelList[i].bonusUILabel.text = tmpBonusStr;
					}
					
					if (bonusUILabelList[i].branchBonusUILabel != null) {
						bonusUILabelList[i].branchBonusUILabel.text = branchBonus;
					}
					
					// With only a branch bonus, the normal time label gets the string for 0 rather
					// than the one-year start value.
					if (bonus.Count == 0) {
						limitTime = 0;
					}
					
					UpdateLimitTimeLabel(limitTime, branchLimitTime,  bonus, branchBonus, bonusUILabelList[i]);
				}
				else {
					// No bonus of either kind: non-normal areas fall back to their next playable
					// time; normal areas pass 0.
					uint nextPlayableTime = 0;
					
					// 通常任務以外は予約解放の時間制限を表示させるようにする
					if (bonusUILabelList[i].jobType != JobType.JT_NORMAL) {
						// This lookup goes by job type through JobSelectUtil, not by the button
						// index used in CreateBonus.
						int areaIndex = JobSelectUtil.GetVAreaIndex(bonusUILabelList[i].areaID, bonusUILabelList[i].jobType);
						if (bonusUILabelList[i].jobType == JobType.JT_BRANCH) {
							VBranchArea varea = DataManager.GetVBranchArea().GetData(areaIndex);
							nextPlayableTime = varea.GetPlayableTime();
						}
						else if (bonusUILabelList[i].jobType == JobType.JT_EVENT) {
							VEventArea varea = DataManager.GetVEventArea().GetData(areaIndex);
							nextPlayableTime = varea.GetPlayableTime();
						}
						else if (bonusUILabelList[i].jobType == JobType.JT_SPECIAL) {
							VSpecialArea varea = DataManager.GetVSpecialArea().GetData(areaIndex);
							nextPlayableTime = varea.GetPlayableTime();
						}
					}
					
					UpdateLimitTimeLabel(nextPlayableTime, branchLimitTime, bonus, branchBonus, bonusUILabelList[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the next playable time from the table for the job kind; JT_NORMAL and unknown kinds
	/// give 0.
	/// </summary>
	private uint GetAreaPlayableTime(int _areaID, JobType _jobType)
	{
		int areaIndex = JobSelectUtil.GetVAreaIndex(_areaID, _jobType);
		
		uint nextPlayableTime = 0;
		
		switch (_jobType) 
		{
		case JobType.JT_BRANCH:
			nextPlayableTime = DataManager.GetVBranchArea().GetPlayableTime(areaIndex);
			break;
		case JobType.JT_EVENT:
			nextPlayableTime = DataManager.GetVEventArea().GetPlayableTime(areaIndex);
			break;
		case JobType.JT_SPECIAL:
			nextPlayableTime = DataManager.GetVSpecialArea().GetPlayableTime(areaIndex);
			break;
		default:
			break;
		}
		
		return nextPlayableTime;
	}

	/// <summary>
	/// Writes the two time strings and updates the fade state: with both bonus kinds gone, the fade
	/// stops and the back bar and bonus labels are destroyed; with only a branch bonus,
	/// StopFade(false); with only normal bonuses, StopFade(true). With both present, the fade is
	/// left running.
	/// </summary>
	private void UpdateLimitTimeLabel(uint limitTime, uint branchLimitTime, List<string> strBonus, string strBranchBonus, BonusUILabel uiLabel)
	{
		// A null entry is skipped entirely.
		if (uiLabel == null) {
			return;
		}
		
		////////////////////////////////
		// 現在の時間制限とボーナス
		string limitTimeStr = string.Empty;
		string branchLimitStr = string.Empty;
		
		limitTimeStr = JobSelectUtil.GetLimitTimeStr(limitTime);
		branchLimitStr = JobSelectUtil.GetLimitTimeStr(branchLimitTime);
		
		FadeUILabel fadeObj = null;
		// The FadeUILabel, if any, sits on the back bar, as CreateBonus attached it there.
		if (uiLabel.baseObj != null) {
			fadeObj = uiLabel.baseObj.GetComponent<FadeUILabel>();
		}

		if (uiLabel.limitTimeUILabel != null ) {
			uiLabel.limitTimeUILabel.text = limitTimeStr;
		}

		if (uiLabel.branchLimitTimeUILabel != null) {
			uiLabel.branchLimitTimeUILabel.text = branchLimitStr;
		}
		
		// The first check covers the same case as the destroy block below, so StopFade(true) can
		// be called twice for one entry.
		if (fadeObj != null) {
			if (IsDestroyBonusBase(strBonus, strBranchBonus)) {
				fadeObj.StopFade(true);
			}
			else if (strBonus.Count == 0) {
				fadeObj.StopFade(false);
			}
			else if (string.IsNullOrEmpty(strBranchBonus)) {
				fadeObj.StopFade(true);
			}
		}
		
		// The normal time label is left in place, so it keeps getting text on later refreshes.
		if (IsDestroyBonusBase(strBonus, strBranchBonus)) {
			if (fadeObj != null) {
				fadeObj.StopFade(true);
			}
			
			if (uiLabel.baseObj != null) {
				UnityEngine.Object.Destroy(uiLabel.baseObj);
			}
			
			if (uiLabel.bonusUILabel != null) {
				UnityEngine.Object.Destroy(uiLabel.bonusUILabel);
			}
			
			if (uiLabel.branchBonusUILabel != null) {
				UnityEngine.Object.Destroy(uiLabel.branchBonusUILabel);
			}
			
			if (uiLabel.branchLimitTimeUILabel != null) {
				UnityEngine.Object.Destroy(uiLabel.branchLimitTimeUILabel);
			}
		}
	}
	
	/// <summary>
	/// True only when there is no normal bonus text and the branch text is null or empty.
	/// </summary>
	private bool IsDestroyBonusBase(List<string> normalBonus, string branchBonus)
	{
		return (normalBonus.Count == 0 && string.IsNullOrEmpty(branchBonus));
	}
	
	/// <summary>
	/// Returns the campaign type in slot _index for the area, found by job type; unknown job types
	/// give INVALID_CAMPAIGN_TYPE, which UpdateNormalBonus skips.
	/// </summary>
	private CampaignType GetCampaignType(int _index, int _areaID, JobType _jobType)
	{
		CampaignType campaignType = CampaignType.INVALID_CAMPAIGN_TYPE;
		
		int areaIndex = JobSelectUtil.GetVAreaIndex(_areaID, _jobType);

		switch (_jobType)
		{
		case JobType.JT_NORMAL:
			campaignType = DataManager.GetVArea().GetCampaignType(areaIndex, _index);
			break;
		case JobType.JT_EVENT:
			campaignType = DataManager.GetVEventArea().GetCampaignType(areaIndex, _index);
			break;
		case JobType.JT_SPECIAL:
			campaignType = DataManager.GetVSpecialArea().GetCampaignType(areaIndex, _index);
			break;
		case JobType.JT_BRANCH:
			campaignType = DataManager.GetVBranchArea().GetCampaignType(areaIndex, _index);
			break;
		default:
			break;
		}
		
		return campaignType;
	}
	
	/// <summary>
	/// Returns the campaign end time for the area; an empty or invalid type gives the one-year
	/// value 31536000.
	/// </summary>
	private uint GetTimeLimit(CampaignType _campaignType, JobType _jobType, int _areaID)
	{
		if (_campaignType == 0 || _campaignType == CampaignType.INVALID_CAMPAIGN_TYPE) {
			return 31536000;
		}
		
		// Starting value kept only when the job type matches no case: the whole seconds since
		// startup.
		uint timeLimit = (uint)Time.realtimeSinceStartup;
		
		int areaIndex = JobSelectUtil.GetVAreaIndex(_areaID, _jobType);
		
		switch (_jobType)
		{
		case JobType.JT_NORMAL:
			timeLimit = DataManager.GetVArea().GetCampaignTime(areaIndex, _campaignType);
			break;
		case JobType.JT_EVENT:
			timeLimit = DataManager.GetVEventArea().GetCampaignTime(areaIndex, _campaignType);
			break;
		case JobType.JT_SPECIAL:
			timeLimit = DataManager.GetVSpecialArea().GetCampaignTime(areaIndex, _campaignType);
			break;
		case JobType.JT_BRANCH:
			timeLimit = DataManager.GetVBranchArea().GetCampaignTime(areaIndex, _campaignType);
			break;
		default:
			break;
		}
		
		return timeLimit;
	}
	
	/// <summary>
	/// Returns the campaign parameter for the area and type; unknown job types give 0.
	/// </summary>
	private ushort GetCampaignParam(CampaignType _campaignType, int _areaID, JobType _jobType)
	{
		ushort campaignParam = 0;
		
		int areaIndex = JobSelectUtil.GetVAreaIndex(_areaID, _jobType);
		
		switch (_jobType)
		{
		case JobType.JT_NORMAL:
			campaignParam = DataManager.GetVArea().GetCampaignParam(areaIndex, _campaignType);
			break;
		case JobType.JT_EVENT:
			campaignParam = DataManager.GetVEventArea().GetCampaignParam(areaIndex, _campaignType);
			break;
		case JobType.JT_SPECIAL:
			campaignParam = DataManager.GetVSpecialArea().GetCampaignParam(areaIndex, _campaignType);
			break;
		case JobType.JT_BRANCH:
			campaignParam = DataManager.GetVBranchArea().GetCampaignParam(areaIndex, _campaignType);
			break;
		default:
			break;
		}
		
		return campaignParam;
	}

	/// <summary>
	/// Drives the bonus refresh at a steady rate, independent of frame rate.
	/// </summary>
	private void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, e.g. a 0.02 s step gives
		// about 50 calls per refresh.
		oneMinuteTimer += Time.deltaTime;
		
		// The timer is set to 0 instead of having 1 subtracted, so any overshoot past one second
		// is dropped.
		if (oneMinuteTimer >= 1.0f) {
			oneMinuteTimer = 0;
			UpdateBonus();
		}
	}
	//==================================================
	// MenuBase method
	//==================================================
	#region MenuBase method
	
	public void OnUpdate()
	{
		// After the base update, fades in once when Initialize has asked for it and no territory
		// list is open, then advances every registered FadeUILabel.
		base.OnUpdate();
		
		// The flag is cleared before FadeIn, so the fade-in runs once per Initialize.
		if (isReqInit && objTerritoryList == null) {
			isReqInit = false;
			UIManager.Instance.FadeIn();
		}
		
		// FadeUILabels are advanced here, not by Unity, so they stop when this menu stops
		// updating.
		if (fadeUILabelList != null) {
			for (int i = 0; i < fadeUILabelList.Count; ++i) {
				fadeUILabelList[i].OnUpdate();
			}
		}
	}
	
	// 次の画面に移る
	private IEnumerator AnimeAreaBtn(GameObject obj)
	{
		// Moves the same obj toward (960, 349) once per animeObj entry, 0.3 s apart; only the last
		// request carries jobMgr's ClickedAreaBtn callback, e.g. four entries send it with the
		// request made 0.9 s after the start.
		float animeTime = 0.3f;
		Vector2 toPos = new Vector2(960f, 349f);
		UIAnimeRequestParamVector2D param = null;
		for (int i = 0; i < animeObj.Length; i++)
		{
			// Requests other than the last get no callback, so jobMgr hears only about the final
			// one.
			if (i != animeObj.Length - 1) {
				param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos);
			} else {
				param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, toPos, jobMgr, "ClickedAreaBtn");
			}
			
			UIAnimeManager.Instance.RequestAnime(obj, param);
			
			yield return new WaitForSeconds(animeTime);
		}
	}
	
	/// <summary>
	/// True while the menu is in its NORMAL or ANIME state, i.e. shown or animating.
	/// </summary>
	public bool IsActive()
	{
		bool flag = (MenuBase.STATE.NORMAL == menuState) || 
			(MenuBase.STATE.ANIME == menuState);
		return flag;
	}
	#endregion
	
	//==================================================
	// Callback functions
	//==================================================
	////////////////////////////////////////////
	// 地域変更ボタンを押した時の処理
	private void ClickedChangeTerritoryButton()
	{
		// Stops the named mark coroutine before jobMgr switches to the territory picker.
		StopCoroutine("NewMrkAnimation");
		
		jobMgr.ClickedChangeTerritoryBtn();
	}

	////////////////////////////////////////////
	// 地域表示で選んだ地域ボタンを押した時に次のシーン開始するのに使う
	//
	// @param GameObject obj 地域ボタン
	private void SelectNewTerritory(GameObject obj)
	{
		// Parses the button name written by CreateTerritoryList; the job type and territory are
		// stored before the request, because the callbacks and the retry handler read DeckManager.
		int id = int.Parse(obj.name);
		
		if (id == 1000) {
			DeckManager.Instance.JobType = JobType.JT_SPECIAL;
		}
		else {
			DeckManager.Instance.JobType = JobType.JT_NORMAL;
		}
		
		// ResultNetErrorYesNoNewTerritory resends the request based on this value.
		DeckManager.Instance.territoryID = id;
		
		UIManager.SetEventNotification(false);
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.Instance.FadeOut();
		
		// Input and notifications are off and the loading display is on until one of the callbacks
		// below restores them.
		if(id != 1000) {
			// 通常地域
			NetUtil.Territory((ushort)id, CB_TERRITORY_SUCCESS, CB_TERRITORY_FAILED);
		}
		else if (id == 1000) {
			// 特別地域
			NetUtil.SpecialCommand(CB_SPECIAL_COMMAND_SUCCESS, CB_SPECIAL_COMMAND_FAILED);
		}
	}
	
	/// <summary>
	/// Closes the territory picker with the spread animation; CloseAnimeEnd runs when it ends.
	/// </summary>
	private void PushXButton()
	{
		OnClose(MenuBase.ANIME.SPREAD, "CloseAnimeEnd");
	}
	
	// 特別地域のサーバ処理で成功の場合に呼ばれる処理
	private bool CB_SPECIAL_COMMAND_SUCCESS(Proto _proto, object _param)
	{
		// The shared NetUtil handler applies the response first, and only then is loading cleared
		// and jobMgr told; event notification is left off on this path.
		NetUtil.CB_SPECIAL_COMMAND_SUCCESS(_proto, _param);
		
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(false);
		jobMgr.ClickedNewTerritoryBtn();
		
		return true;
	}
	
	// 特別地域のサーバ処理で失敗の場合に呼ばれる処理
	private bool CB_SPECIAL_COMMAND_FAILED(Proto _proto, object _param)
	{
		// Restores the UI, then asks whether to retry; the answer goes to
		// ResultNetErrorYesNoNewTerritory.
		UIManager.SetEventNotification(true);
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.Instance.FadeIn();
		
		JSONPack JsonData = (JSONPack)_param;

		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorYesNoNewTerritory);
		
		// Returns true directly, without passing through NetUtil.CB_PROTO_FAILED like the
		// territory failure path.
		return true;	
	}
	
	// 通常地域のサーバ処理で成功の場合に呼ばれる処理
	private bool CB_TERRITORY_SUCCESS(Proto _proto, object _param)
	{
		// Applies the response, restores the UI and notifications, records the territory if a
		// machine-in-area release flag is set, then hands over to jobMgr.
		NetUtil.CB_TERRITORY_SUCCESS(_proto, _param);

		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		// 地域変更を行うと、接触メカに解放フラグが立つ
		// そのフラグは、接触メカ画面に遷移すると解除されてしまうため、
		// 地域変更を行った時点で地域のIDを記録しておく
		ReleaseFlagCheck flagCheck = gameObject.GetComponent<ReleaseFlagCheck>();
		if (flagCheck == null) {
			flagCheck = gameObject.AddComponent<ReleaseFlagCheck>();
		}
		
		// ReleaseFlagCheck is added on demand; the territory is recorded only when it reports a
		// machine-in-area change.
		if (flagCheck.IsChangeMachineInArea() == true) {
			flagCheck.SetAreaReleaseFlag(DeckManager.Instance.territoryID);
		}
		
		jobMgr.ClickedNewTerritoryBtn();
		
		return true;
	}
	
	// 通常地域のサーバ処理で失敗の場合に呼ばれる処理
	private bool CB_TERRITORY_FAILED(Proto _proto, object _param)
	{
		// Restores the UI, shows the retry dialog and returns NetUtil.CB_PROTO_FAILED's result.
		JSONPack JsonData = (JSONPack)_param;
		
		UIManager.Instance.SetDispNowLoading(false);
		
		UIManager.SetEventNotification(true);
		
		UIManager.Instance.FadeIn();
		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorYesNoNewTerritory);
		
		// The retry dialog is already shown, so this only passes on the shared failure result.
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	////////////////////////////////////////////
	// 通常地域、特別地域のサーバエラー時にリトライを聞いてyesなら再度サーバに問い合わせる
	//
	// @param bool isYes
	private void ResultNetErrorYesNoNewTerritory(bool isYes)
	{
		// Yes sends the request again based on DeckManager's stored territory (territory or
		// special command); No goes back to the start scene.
		if (isYes) {
			UIManager.SetEventNotification(false);
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.Instance.FadeOut();
			
			if (DeckManager.Instance.territoryID != 1000) {
				NetUtil.Territory((ushort)DeckManager.Instance.territoryID, CB_TERRITORY_SUCCESS, CB_TERRITORY_FAILED);
			}
			else if (DeckManager.Instance.territoryID == 1000) {
				NetUtil.SpecialCommand(CB_SPECIAL_COMMAND_SUCCESS, CB_SPECIAL_COMMAND_FAILED);
			}
		}
		else {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}
	
	////////////////////////////////////////////
	// 地域選択から戻る時に実行
	private void ClickedAreaBackButton()
	{
		// Stops the mark animation and forces any running reveal effects to finish before the job
		// command is sent.
		StopCoroutine("NewMrkAnimation");
		
		// Each effect is checked for null, because either may never have been added.
		if (clearMrkEffect != null) {
			clearMrkEffect.ForceFinish();
		}
		if (newMrkEffect != null) {
			newMrkEffect.ForceFinish();
		}
		
		UIManager.Instance.FadeOut();
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
		
		// The screen stays in place until CB_JOB_COMMAND_SUCCESS; a failure keeps it and offers a
		// retry.
		NetUtil.JobCommand(CB_JOB_COMMAND_SUCCESS, CB_JOB_COMMAND_FAILED);
	}
	
	// 地域選択でキャンセルボタンを押した時にサーバとの通信が成功した場合に通る処理
	private bool CB_JOB_COMMAND_SUCCESS(Proto _proto, object _param)
	{
		// Applies the response, restores the UI, then removes the character effect and both mark
		// effects before jobMgr goes back from the AREA state.
		NetUtil.CB_JOB_COMMAND_SUCCESS(_proto, _param);
		
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		if (elnedorEffect != null) {
			elnedorEffect.DestroyObject();
		}
		
		// Destroy is given the fields as they are; either may be null if that effect was never
		// added.
		Destroy(newMrkEffect);
		Destroy(clearMrkEffect);
		
		jobMgr.SetBackBtnActive(false);
		jobMgr.SetTitleActive(false);
		// The title and back button are hidden just above, before jobMgr changes state.
		jobMgr.ClickedBackBtn(JobSelectManager.E_STATE.AREA);
		
		return true;
	}
	
	// 地域選択でキャンセルボタンを押した時にサーバとの通信が失敗した場合に通る処理
	private bool CB_JOB_COMMAND_FAILED(Proto _proto, object _param)
	{
		// Restores the UI and shows the retry dialog; the answer goes to
		// ResultNetErrorJobCommandYesNo.
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		JSONPack JsonData = (JSONPack)_param;
		
		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorJobCommandYesNo);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	// 地域選択でキャンセルボタンを押した時のサーバエラー処理
	private void ResultNetErrorJobCommandYesNo(bool isYes)
	{
		// Yes resends the job command with the same callbacks; No goes back to the start scene.
		if (isYes) {
			UIManager.Instance.FadeOut();
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			
			NetUtil.JobCommand(CB_JOB_COMMAND_SUCCESS, CB_JOB_COMMAND_FAILED);
		}
		else {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}
	
	////////////////////////////////////////////
	// エリアのボタンを押した時の処理
	//
	// @param GameObject obj 押したエリア情報
	private void ClickedAreaButton(GameObject obj)
	{
		// Stores the parsed area ID in DeckManager before sending, because every retry handler
		// resends with DeckManager.Instance.areaID.
		int areaID = int.Parse(obj.name);
		// The button name was set to the area ID in CreateAreaListParts.
		DeckManager.Instance.areaID = areaID;
		
		UIManager.Instance.FadeOut();
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
		
		// Normal territories use the Area request; territory 1000 chooses branch, event or special
		// from the button's stored index.
		if (DeckManager.Instance.territoryID != 1000) {
			NetUtil.Area((ushort)areaID, CB_AREA_SUCCESS, CB_PROTO_FAILED);
		}
		else if (DeckManager.Instance.territoryID == 1000) {
			// Every area button gets AreaButtonIndex in CreateAreaListParts, so this lookup finds
			// one.
			AreaButtonIndex buttonIndex = obj.GetComponent<AreaButtonIndex>();
			
			// Same ranges as the build: e.g. with 2 branch and 3 event areas, index 1 is branch, 3
			// is event, 6 is special; JobType is stored before the request so the failure handlers
			// name the right table.
			if (buttonIndex.index < branchAreaNum) {
				Debug.LogWarning("============Enter BranchArea========");
				DeckManager.Instance.JobType = JobType.JT_BRANCH;
				NetUtil.BranchArea((ushort)areaID, CB_BRANCH_AREA_SUCCESS, CB_BRANCH_AREA_FAILED);
			}
			else if (buttonIndex.index < branchAreaNum + eventAreaNum) {
				DeckManager.Instance.JobType = JobType.JT_EVENT;
				NetUtil.EventArea((ushort)areaID, CB_EVENT_AREA_SUCCESS, CB_EVENT_AREA_FAILED);
			}
			else {
				DeckManager.Instance.JobType = JobType.JT_SPECIAL;
				NetUtil.SpecialArea((ushort)areaID, CB_SPECIAL_AREA_SUCCESS, CB_SPECIAL_AREA_FAILED);
			}
		}
	}
	
	// エリア選択通信時にサーバから成功の返答が返ってきた場合のコールバック
	private bool CB_AREA_SUCCESS(Proto _proto, object _param)
	{
		// Applies the response, marks an area as chosen, finishes any reveal and shows its marks
		// at full alpha, records the job if the release check asks for it, then hands over to
		// jobMgr and restores loading and notifications.
		NetUtil.CB_AREA_SUCCESS(_proto, _param);
		
		// Set before ForceFinish, so a clear-reveal callback that runs afterwards does not start
		// the new-mark reveal.
		isSelectArea = true;
		
		if (newMrkEffect != null) {
			newMrkEffect.ForceFinish();
		}
		
		// Calling the finish callback makes the new mark visible and turns list dragging back on.
		if (newMrkObj != null) {
			FinishNewMrkAnimation();
		}
		
		if (clearMrkEffect != null) {
			clearMrkEffect.ForceFinish();
		}
		
		if (clearMrkObj != null) {
			UISprite spr = clearMrkObj.GetComponent<UISprite>();
			spr.alpha = 1.0f;
		}
		
		// 地域変更を行うとプレイヤーメカに解放フラグが立つ
		// そのフラグは、接触メカ画面に遷移すると解除されてしまうため、
		// 地域変更を行った時点でエリアのIDを記録しておく
		ReleaseFlagCheck flagCheck = gameObject.GetComponent<ReleaseFlagCheck>();
		if (flagCheck == null) {
			flagCheck = gameObject.AddComponent<ReleaseFlagCheck>();
		}
		
		// ReleaseFlagCheck is added on demand; the quest ID is recorded only when it reports a
		// machine-in-job change.
		if ( flagCheck.IsChangeMachineInJob() == true ) {
			flagCheck.SetJobReleaseFlag(DeckManager.Instance.questID);	
		}
		
		jobMgr.ClickedAreaBtn();
		
		UIManager.Instance.SetDispNowLoading(false);
		
		UIManager.SetEventNotification(true);
		
		return true;
	}
	
	// エリア選択通信時にサーバから失敗の返答が返ってきた場合のコールバック
	private bool CB_PROTO_FAILED(Proto _proto, object _param)
	{
		// Failure path for the normal Area request: restores the UI, shows the retry dialog and
		// returns the shared failure result.
		UIManager.Instance.FadeIn();
		
		UIManager.Instance.SetDispNowLoading(false);
		
		UIManager.SetEventNotification(true);
		
		JSONPack JsonData = (JSONPack)_param;
		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorYesNo);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	// エリア選択通信時に失敗したのでリトライを選択した場合のコールバック
	private void ResultNetErrorYesNo(bool isYes)
	{
		// Yes resends the Area request with the stored area ID; No shows the return-to-title
		// dialog.
		if (isYes) {
			UIManager.Instance.FadeIn();
			
			UIManager.SetEventNotification(true);
			UIManager.Instance.SetDispNowLoading(true);
			
			NetUtil.Area((ushort)DeckManager.Instance.areaID , CB_AREA_SUCCESS, CB_PROTO_FAILED);
		}
		else {
			NetErrorDialog.ReturnTitleDialog();
		}
	}
	
	// イベント地域選択時に成功した際のコールバック処理
	private bool CB_EVENT_AREA_SUCCESS(Proto _proto, object _param)
	{
		// Applies the response, marks an area as chosen, restores loading and notifications,
		// finishes any new-mark reveal and hands over to jobMgr.
		NetUtil.CB_EVENT_AREA_SUCCESS(_proto, _param);
		
		isSelectArea = true;
		
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		if (newMrkEffect != null) {
			newMrkEffect.ForceFinish();
		}
		
		jobMgr.ClickedAreaBtn();
		
		return true;
	}
	
	// イベント地域選択時に失敗した際のコールバック処理
	private bool CB_EVENT_AREA_FAILED(Proto _proto, object _param)
	{
		// Restores the UI first; result code 29 then shows a confirm dialog instead of a retry
		// dialog.
		UIManager.Instance.FadeIn();
		
		UIManager.Instance.SetDispNowLoading(false);
		
		UIManager.SetEventNotification(true);
		
		JSONPack JsonData = (JSONPack)_param;
		
		// A null response skips the result-code check and goes straight to the retry dialog.
		if (JsonData != null) {
			// イベント終了で失敗した時
			if (JsonData.m_result == 29) {
				// The area name is read from the table for the stored JobType; for any other kind
				// it stays empty.
				string areaName = string.Empty;
				if (DeckManager.Instance.JobType == JobType.JT_EVENT) {
					areaName = DataManager.GetArrayEArea().GetName(DeckManager.Instance.areaID);
				}
				else if (DeckManager.Instance.JobType == JobType.JT_SPECIAL) {
					areaName = DataManager.GetArraySArea().GetName(DeckManager.Instance.areaID);
				}
				string str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_ERR_TIME_END), areaName);
				UIManager.Instance.CreateConfirmDialog(str, UpdateEventAreaList);
				
				// Returns false here, without calling NetUtil.CB_PROTO_FAILED.
				return false;
			}
		}
		
		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorEvent);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	// イベント終了した場合の特別情報の取得のコールバック
	private void UpdateEventAreaList(ConfirmDialog.E_BTN btn)
	{
		// Runs whatever button was pressed; it reloads the special command, and its success path
		// asks jobMgr to rebuild the special area list.
		UIManager.Instance.FadeOut();
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
		NetUtil.SpecialCommand(CB_SPECIAL_COMMAND_SUCCESS_2, CB_SPECIAL_COMMAND_FAILED_2);
	}
	
	/// <summary>
	/// Restores the UI first, then applies the response and has jobMgr update the special area
	/// list.
	/// </summary>
	private bool CB_SPECIAL_COMMAND_SUCCESS_2(Proto _proto, object _param)
	{
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		NetUtil.CB_SPECIAL_COMMAND_SUCCESS(_proto, _param);
		
		// The rebuild is left to jobMgr; this screen's own dispAreaList is not touched here.
		jobMgr.UpdateSpecialAreaList();
		
		return true;
	}
	
	/// <summary>
	/// Restores the UI and offers a retry through ResultNetErrorYesNoSpecialCmd.
	/// </summary>
	private bool CB_SPECIAL_COMMAND_FAILED_2(Proto _proto, object _param)
	{
		UIManager.Instance.FadeIn();
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		JSONPack JsonData = (JSONPack)_param;

		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorYesNoSpecialCmd);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	// イベント終了した場合の特別情報の取得に失敗した場合のコールバック
	private void ResultNetErrorYesNoSpecialCmd(bool isYes)
	{
		// Yes resends the special command with the _2 callbacks; No goes back to the start scene.
		if (isYes) {
			UIManager.Instance.FadeOut();
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
		
			NetUtil.SpecialCommand(CB_SPECIAL_COMMAND_SUCCESS_2, CB_SPECIAL_COMMAND_FAILED_2);
		}
		else {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}

	// イベント選択通信時のエラーの処理
	private void ResultNetErrorEvent(bool isYes)
	{
		// Yes resends the event request for the stored area ID; No goes back to the start scene.
		if (isYes) {
			UIManager.Instance.FadeOut();
			
			UIManager.Instance.SetDispNowLoading(true);
			
			UIManager.SetEventNotification(false);
			
			NetUtil.EventArea((ushort)DeckManager.Instance.areaID , CB_EVENT_AREA_SUCCESS, CB_EVENT_AREA_FAILED);
		}
		else {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}
	
	// 特殊地域選択時に成功した際のコールバック処理
	private bool CB_SPECIAL_AREA_SUCCESS(Proto _proto, object _param)
	{
		// Same steps as the event success path, after applying the special-area response.
		NetUtil.CB_SPECIAL_AREA_SUCCESS(_proto, _param);
		
		isSelectArea = true;
		
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		if (newMrkEffect != null) {
			newMrkEffect.ForceFinish();
		}
		
		jobMgr.ClickedAreaBtn();
		
		return true;
	}

	// 特殊地域選択時に失敗した際のコールバック処理
	private bool CB_SPECIAL_AREA_FAILED(Proto _proto, object _param)
	{
		// Same handling as the event failure path, with the area name taken only from the
		// special-area table.
		UIManager.Instance.FadeIn();
		
		UIManager.Instance.SetDispNowLoading(false);
		
		UIManager.SetEventNotification(true);
		
		JSONPack JsonData = (JSONPack)_param;
		
		if (JsonData != null) {
			// 特殊任務終了で失敗した時
			if (JsonData.m_result == 29) {
				// The area name is filled in only when the stored JobType is JT_SPECIAL.
				string areaName = string.Empty;
				if (DeckManager.Instance.JobType == JobType.JT_SPECIAL) {
					areaName = DataManager.GetArraySArea().GetName(DeckManager.Instance.areaID);
				}
				string str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_ERR_TIME_END), areaName);
				UIManager.Instance.CreateConfirmDialog(str, UpdateEventAreaList);
				
				return false;
			}
		}
		
		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorSpecial);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	// 特殊地域選択時のエラーでYESを選択された場合のみ再度サーバに問い合わせる
	private void ResultNetErrorSpecial(bool isYes)
	{
		// Yes resends the special-area request for the stored area ID; No goes back to the start
		// scene.
		if (isYes) {
			UIManager.Instance.FadeOut();
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			NetUtil.SpecialArea((ushort)DeckManager.Instance.areaID , CB_SPECIAL_AREA_SUCCESS, CB_SPECIAL_AREA_FAILED);
		}
		else {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}
	
	// 支線選択時に成功した際のコールバック処理
	private bool CB_BRANCH_AREA_SUCCESS(Proto _proto, object _param)
	{
		// Same steps as the event success path, after applying the branch-area response.
		NetUtil.CB_BRANCH_AREA_SUCCESS(_proto, _param);
		
		isSelectArea = true;
		
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		
		if (newMrkEffect != null) {
			newMrkEffect.ForceFinish();
		}
		
		jobMgr.ClickedAreaBtn();
		
		return true;
	}
	
	// 支線選択時に失敗した際のコールバック処理
	private bool CB_BRANCH_AREA_FAILED(Proto _proto, object _param)
	{
		// Same handling as the event failure path, with the area name taken from the branch table
		// when JobType is JT_BRANCH.
		UIManager.Instance.FadeIn();
		
		UIManager.Instance.SetDispNowLoading(false);
		
		UIManager.SetEventNotification(true);
		
		JSONPack JsonData = (JSONPack)_param;
		
		if (JsonData != null) {
			// 支線任務終了で失敗した時
			if (JsonData.m_result == 29) {
				// The branch table is read only when the stored JobType is JT_BRANCH, which
				// ClickedAreaButton sets before sending.
				string areaName = string.Empty;
				if (DeckManager.Instance.JobType == JobType.JT_BRANCH) {
					areaName = DataManager.GetArrayBArea().GetName(DeckManager.Instance.areaID);
				}
				string str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_ERR_TIME_END), areaName);
				UIManager.Instance.CreateConfirmDialog(str, UpdateEventAreaList);
				
				return false;
			}
		}
		
		NetErrorDialog.RetryYesNoDialog(JsonData, ResultNetErrorBranch);
		
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	
	// 支線選択時のエラーをYesした際の処理
	private void ResultNetErrorBranch(bool isYes)
	{
		// Yes resends the branch request for the stored area ID; No goes back to the start scene.
		if (isYes) {
			UIManager.Instance.FadeOut();
		
			UIManager.Instance.SetDispNowLoading(true);
		
			UIManager.SetEventNotification(false);
		
			NetUtil.BranchArea((ushort)DeckManager.Instance.areaID , CB_BRANCH_AREA_SUCCESS, CB_BRANCH_AREA_FAILED);
		}
		else {
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}
}
