/*
 * Builds a reward screen for the player's current competition. Each row shows a reward's
 * description, the competition points it needs, and a cleared icon once the player's total reaches
 * that amount. Initialize must run before the back button is used, and CreateLayout must run
 * before SetActive or Destroy, since it assigns rootObj and parents every element beneath it. When
 * there are more rewards than MAX_DISP_NUM, the rows go into a scroll list; otherwise they stay at
 * fixed offsets. A summary of the current total and the next threshold sits above the list, and
 * the back button asks ReceptionManager to return to the TOP scene.
 */
using UnityEngine;
using System.Collections.Generic;
public class CompetitionPtReward : ReceptionUIBase {
	// ルートオブジェクト.
	private GameObject rootObj;
	// スクロールリスト.
	private UIScrollList scrollList;
	// マネージャー.
	private ReceptionManager receptionMgr;
	// 表示する数.
	private int MAX_DISP_NUM = 6;

	#region 初期化処理

	/**
	 * 初期化
	 */
	public void Initialize() {
		//ReceptionManagerの取得
		this.receptionMgr = this.gameObject.GetComponent<ReceptionManager>();
	}

	/**
	 * レイアウト初期化
	 */
	public void CreateLayout() {
		// Every later element is parented to this root, so SetActive and Destroy act on the whole
		// screen at once; SetActive throws a NullReferenceException if CreateLayout has not run
		// yet.
		this.rootObj = new GameObject("CompetitionPtRoot");

		//タイトル
		GameObject title = CreateTitle(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_TAIKAIPTHOUSYU), UILayer.LAYER_MIDDLE);
		// The root takes the title's original parent with an identity local transform, and only
		// then is the title moved under it, so the title keeps its place in the hierarchy while
		// belonging to the root.
		this.rootObj.transform.parent = title.transform.parent;
		this.rootObj.transform.localPosition = new Vector3(0f,0f,0f);
		this.rootObj.transform.localScale = new Vector3(1f,1f,1f);
		title.transform.parent = this.rootObj.transform;

		//戻るボタン
		GameObject backBtn = CreateBackBtn("ClickedCompePtRewardBackBtn", UILayer.LAYER_MIDDLE, null);
		// The message name passed above matches ClickedCompePtRewardBackBtn further down; renaming
		// either breaks the back button.
		UIManager.RelateParentChild(this.rootObj, backBtn, false);

		//報酬リスト
		CreateRewardList();

		//大会ポイントの部分
		CreateCompePtInfo();
	}
	
	public void OnFinalize() {
	}

	/**
	 * Activeフラグのセット
	 * @param bool active trueでActive
	 */
	public void SetActive(bool active) {
		this.rootObj.SetActive(active);
	}

	/**
	 * 削除
	 */
	public void Destroy() {
		UnityEngine.Object.Destroy(this.rootObj);
	}
	#endregion
	#region レイアウト初期化

	/**
	 * 大会ポイントの部分作成
	 */
	private void CreateCompePtInfo() {
		//背景画像の作成
		int x = -36;
		// Two sliced strips at y 157 and 186 (29 apart) sit behind the label rows at y 173 and
		// 202.
		int y = 157;
		int w = 399;
		int h = 32;
		UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line_b", x, y, w, h, true);
		uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject backSpr = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(this.rootObj, backSpr, false);

		//背景画像の作成
		x = -36;
		y = 186;
		w = 399;
		h = 32;
		uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line_b", x, y, w, h, true);
		uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
		backSpr = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(this.rootObj, backSpr, false);



		//現在の大会ポイント(文言)
		int lX = 214;
		int lY = 173;
		UILayoutLabel uiLayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KAKUTOKU_TAIKAIPT), 20, lX, lY);
		// The caption is right-pivoted at x 214 and its value is drawn at x 287, so each caption
		// ends just before its number.
		uiLayoutLabel.uiPivot = UIWidget.Pivot.Right;
		GameObject rootLabel = UIManager.Instance.CreateLabel(uiLayoutLabel);
		UILabel label = rootLabel.GetComponent<UILabel>();
		label.color = UIManager.GetColorFromRGB(230, 224, 188);
		UIManager.RelateParentChild(this.rootObj, rootLabel, false);

		//現在の大会ポイント(数値)
		lX = 287;
		lY = 173;
		uiLayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, DataManager.GetVPlayer().CompePointTotal.ToString(), 20, lX, lY);
		rootLabel = UIManager.Instance.CreateLabel(uiLayoutLabel);
		label = rootLabel.GetComponent<UILabel>();
		label.color = Color.white;
		UIManager.RelateParentChild(this.rootObj, rootLabel, false);


		//次の大会ポイント(文言)
		lX = 214;
		lY = 202;
		uiLayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_NEXTTAIKAIPTHOUSYU), 20, lX, lY);
		uiLayoutLabel.uiPivot = UIWidget.Pivot.Right;
		rootLabel = UIManager.Instance.CreateLabel(uiLayoutLabel);
		label = rootLabel.GetComponent<UILabel>();
		label.color = UIManager.GetColorFromRGB(230, 224, 188);
		UIManager.RelateParentChild(this.rootObj, rootLabel, false);

		//次の大会ポイント(数値)
		lX = 287;
		lY = 202;
		// The next threshold comes from the current total via TrainingUtil.GetNeedCompePoint, so
		// both numbers read the same CompePointTotal.
		uiLayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, TrainingUtil.GetNeedCompePoint(DataManager.GetVPlayer().CompePointTotal, false).ToString(), 20, lX, lY);
		rootLabel = UIManager.Instance.CreateLabel(uiLayoutLabel);
		label = rootLabel.GetComponent<UILabel>();
		label.color = Color.white;
		UIManager.RelateParentChild(this.rootObj, rootLabel, false);
	}

	/**
	 * 報酬リスト作成
	 */
	private void CreateRewardList() {
		//現在選択中の大会情報取得
		int competitionID = DataManager.GetVPlayer().CompetitionID;

		//報酬の表示数を取得
		int rewardNum = DataManager.GetArrayCompetition().GetEntryRewardPointNum(competitionID);

		//スクロールリストが必要か判定
		bool isScrollMode = (rewardNum>MAX_DISP_NUM) ? true : false;

		//スクロールモードの場合はスクロールリストを作成
		if(isScrollMode) {
			// The scroll list is created only in scroll mode, so scrollList stays unset otherwise;
			// each later use is guarded by isScrollMode.
			int x = 283;
			int y = 510;
			int cw = 516;
			int ch = 592;
			int lw = 486;
			int lh = 102;
			UILayoutScrollList uiLayout = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL,
			                                                     x, y, cw, ch, lw, lh, false, -5, false, true);
			GameObject obj = UIManager.Instance.CreateScrollList(uiLayout, null, UISprite.Type.Simple);
			this.scrollList = obj.GetComponent<UIScrollList>();
			UIManager.RelateParentChild(this.rootObj, obj, false);
		}

		//獲得に必要な大会ポイントのリスト取得
		List<uint> needList = TrainingUtil.GetNeedCompePtList(false,false);

		// needList is read by the same index i, so it must hold at least rewardNum entries or the
		// indexing throws.
		for(int i=0; i<rewardNum; i++) {

			// Row pitch: the background of row 2 starts at y 222+98*2 = 418, and every y below is
			// offset by the same deltaY*i.
			int deltaY = 98;

			GameObject shapeObj = null;
			{
				//背景
				int baseX = 47;
				int baseY = 222+deltaY*i;
				int lw = 464;
				int lh = 94;
				// The layout takes a centre point, so half the size is added to the top-left
				// corner: for row 0 that is (47+232, 222+47) = (279, 269).
				UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base", baseX+(lw>>1), baseY+(lh>>1), lw, lh, true);
				shapeObj = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Sliced);
				UISprite backSpr = shapeObj.GetComponent<UISprite>();
				backSpr.color = UIManager.GetColorFromRGB(144, 99, 54);
				// Only the background is parented to rootObj; the frame, labels, icon and cleared
				// mark are all parented to shapeObj, so adding shapeObj to the scroll list moves
				// the whole row.
				UIManager.RelateParentChild(this.rootObj, shapeObj, false);
			}

			{
				//枠
				int baseX = 60;
				int baseY = 231+deltaY*i;
				int lw = 439;
				int lh = 38;
				UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", baseX+(lw>>1), baseY+(lh>>1), lw, lh, true);
				GameObject obj = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Sliced);
				UIManager.RelateParentChild(shapeObj, obj, false);
			}

			{
				//文言
				int lX = 145;
				int lY = 250+deltaY*i;
				// The row index maps to a reward-point ID for this competition, which supplies the
				// type, param and count used below.
				int entryPointID = DataManager.GetArrayCompetition().GetEntryRewardPointID(competitionID, i);
				PresentType type = DataManager.GetArrayRewardPoint().GetRewardType(entryPointID);
				uint param = DataManager.GetArrayRewardPoint().GetRewardParam(entryPointID);
				uint count = DataManager.GetArrayRewardPoint().GetRewardCount(entryPointID);
				string sentence = string.Empty;
				// param is read as a mitama ID for PT_MITAMA, a ticket ID for PT_TICKET, and
				// passed straight through for PT_ITEM; a type not listed leaves the sentence
				// empty.
				switch(type) {
				case PresentType.PT_HAKU:
					sentence = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HAKU), count);
					break;
				case PresentType.PT_HOUGYOKU:
					sentence = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_HOUGYOKU), count);
					break;
				case PresentType.PT_POINT:
					sentence = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_KIZUNA), count);
					break;
				case PresentType.PT_MITAMA:
					sentence = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_MITAMA), DataManager.GetArrayMitama().GetName((int)param));
					break;
				case PresentType.PT_ITEM:
					sentence = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ZUKAN_HOUSYU_ITEM), string.Empty, param);
					break;
				case PresentType.PT_TICKET:
					{
						string name = DataManager.GetArrayTicket().GetName((int)param);
						sentence = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TICKETGATYA_LABEL), name, count);
					}
					break;
				}
				
				UILayoutLabel uiLayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, sentence, 22, lX, lY);
				uiLayoutLabel.uiPivot = UIWidget.Pivot.Left;
				GameObject rootLabel = UIManager.Instance.CreateLabel(uiLayoutLabel);
				UILabel label = rootLabel.GetComponent<UILabel>();
				label.color = UIManager.Instance.defaultBlack;
				UIManager.RelateParentChild(shapeObj, rootLabel, false);
			}

			{
				//計算式
				int lX = 145;
				int lY = 289+deltaY*i;
				// The caption is left-aligned at x 145 and the required points are right-aligned
				// at x 409, so numbers of any width end at the same edge.
				UILayoutLabel uiLayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KAKUTOKU_TAIKAIPT), 22, lX, lY, UILabelEffect.OUTLINE, UIManager.Instance.defaultBlack);
				uiLayoutLabel.uiPivot = UIWidget.Pivot.Left;
				GameObject rootLabel = UIManager.Instance.CreateLabel(uiLayoutLabel);
				UILabel label = rootLabel.GetComponent<UILabel>();
				label.color = UIManager.GetColorFromRGB(230, 224, 188);
				UIManager.RelateParentChild(shapeObj, rootLabel, false);
				lX = 409;
				lY = 289+deltaY*i;
				uiLayoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, needList[i].ToString(), 22, lX, lY, UILabelEffect.OUTLINE, UIManager.Instance.defaultBlack);
				uiLayoutLabel.uiPivot = UIWidget.Pivot.Right;
				rootLabel = UIManager.Instance.CreateLabel(uiLayoutLabel);
				label = rootLabel.GetComponent<UILabel>();
				label.color = Color.white;
				UIManager.RelateParentChild(shapeObj, rootLabel, false);
			}

			{
				//スチル
				int x = 51;
				int y = 224+deltaY*i;
				int entryPointID = DataManager.GetArrayCompetition().GetEntryRewardPointID(competitionID, i);
				// The icon's top-left is placed 4 px right of and 2 px below the row background's
				// corner (51 vs 47, 224 vs 222).
				GameObject obj = CreateItemStill(x, y, entryPointID);
				UIManager.RelateParentChild(shapeObj, obj, false);
			}

			//獲得できている場合は、獲得済み表示
			uint currentPoint = DataManager.GetVPlayer().CompePointTotal;
			// Reaching the amount exactly counts as earned: with a total of 500 and a requirement
			// of 500, the cleared icon is shown.
			if(currentPoint >= needList[i]) {
				int x = 25;
				int y = 214+deltaY*i;
				UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_icon_clear", x, y, 48, 48, true);
				uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject obj = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Simple);
				UIManager.RelateParentChild(shapeObj, obj, false);
			}

			//コレクションに入れる
			if(isScrollMode) scrollList.AddItem(shapeObj);
		}

		//スクロールダイアログ作成
		if(isScrollMode) scrollList.DispStart();
	}

	/**
	 * アイテムスチル作成
	 * @param x int X座標
	 * @param y int Y座標
	 * @param pointRewardID int 報酬ポイントID
	 */
	private GameObject CreateItemStill(int x, int y, int pointRewardID) {
		// Dispatches by reward type: the four simple types share a fixed gift sprite, PT_MITAMA
		// builds its still from the mitama ID in param, and any other type returns null.
		GameObject obj = null;
		FArrayRewardPointData arrayRewardPoint = DataManager.GetArrayRewardPoint();
		PresentType type = arrayRewardPoint.GetRewardType(pointRewardID);
		switch(type) {
		case PresentType.PT_HAKU:
		case PresentType.PT_HOUGYOKU:
		case PresentType.PT_POINT:
		case PresentType.PT_TICKET:
			obj = CreateCommonItemStill(x, y, type);
			break;
		case PresentType.PT_MITAMA:
			obj = CreateMitamaStill(x, y, (int)arrayRewardPoint.GetRewardParam(pointRewardID));
			break;
		}

		return obj;
	}

	/**
	 * 共通アイテムスチル作成
	 * @param int x X座標
	 * @param int y Y座標
	 * @param PresentType type 種類
	 * @return GameObject 生成したゲームオブジェクト.
	 */
	private GameObject CreateCommonItemStill(int x, int y, PresentType type) {
		GameObject obj = null;
		int baseX = x;
		int baseY = y;
		int rootW = 88;
		int rootH = 88;
		string fileName = string.Empty;
		// Sprite names are fixed per type; a type outside these four leaves fileName empty.
		switch(type) {
		case PresentType.PT_HAKU:
			fileName = "com_stl_gift_00";
			break;
		case PresentType.PT_HOUGYOKU:
			fileName = "com_stl_gift_01";
			break;
		case PresentType.PT_POINT:
			fileName = "com_stl_gift_02";
			break;
		case PresentType.PT_TICKET:
			fileName = "com_stl_gift_04";
			break;
		}
		
		UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, fileName, baseX, baseY, rootW, rootH, true);
		uiLayout.uiPivot = UIWidget.Pivot.TopLeft;
		obj = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Simple);
		return obj;
	}

	/**
	 * 御霊スチル生成
	 * @param x int X座標
	 * @param y int Y座標
	 * @param mitamaID int 御霊ID
	 * @return GameObject 生成したゲームオブジェクト.
	 */
	private GameObject CreateMitamaStill(int x, int y, int mitamaID) {
		GameObject obj = null;
		GameObject frameObj = null;

		//マスタから画像名を取得して表示
		int baseX = x+44;
		int baseY = y+44;
		string fileName = MitamaUtil.GetMitama_S_FileName(mitamaID);
		UILayoutSprite uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, fileName, baseX, baseY, false);
		uiLayout.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(fileName);
		obj = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Simple);
		// Both the still and its frame are shrunk to 85% so they fit that 88 px box.
		obj.transform.localScale = new Vector3(obj.transform.localScale.x * 0.85f, obj.transform.localScale.y * 0.85f, obj.transform.localScale.z);

		//御霊の属性枠画像を表示
		uiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, MitamaUtil.GetMitamaAttributeFrame(mitamaID), baseX, baseY, true);
		frameObj = UIManager.Instance.CreateSprite(uiLayout, null, UISprite.Type.Simple);
		frameObj.transform.localScale = new Vector3(frameObj.transform.localScale.x * 0.85f, frameObj.transform.localScale.y * 0.85f, frameObj.transform.localScale.z);
		// The still becomes a child of the attribute frame, and the frame is returned, so the
		// caller parents both with one call.
		UIManager.RelateParentChild(frameObj, obj, false);

		return frameObj;
	}
	#endregion
	#region アクション系

	/// <summary>
	/// Only sets the next scene; the change itself is left to ReceptionManager.
	/// </summary>
	void ClickedCompePtRewardBackBtn() {
		this.receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;
	}
	#endregion
	#region unityイベント

	void OnDestroy() {
		// Removes rootObj and all its children when this component is destroyed.
		Destroy();
	}
	#endregion
}
