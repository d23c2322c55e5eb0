/*
 * Builds and drives a ranking screen for the reception scene. CreateLayout lays out a title, two
 * list-switch buttons, a back button, a panel with the player's target order and points, and two
 * ranking lists, player and top, with only the player list shown at first. Every widget ends up
 * under rankingRootObj, so OnFinalize, which OnDestroy also runs, removes the screen by destroying
 * the roots. Button handlers are passed to the layout objects as method-name strings along with
 * this component's GameObject. The switch buttons swap which list root is active, the back button
 * sets the reception manager's next scene, and a long tap on an entry's mitama image opens a
 * MitamaInformation popup that freezes the visible list's scrolling until the popup closes.
 */
using System;
using UnityEngine;

public class ConfirmRanking : ReceptionUIBase
{
	private ReceptionManager receptionMgr;

	private GameObject rankingRootObj;

	private GameObject playerRankingRootObj;

	private GameObject topRankingRootObj;

	/// <summary>
	/// Reused across long taps: fetched from this GameObject, or added to it the first time.
	/// </summary>
	private MitamaInformation mitamaInfo;

	/// <summary>
	/// Index 0 is the TOP button and index 1 the USER button, matching the order in
	/// CreateChangeTypeBtn, whose button names "0" and "1" are these indices.
	/// </summary>
	private UISprite[] changeBtnUISpr;

	/// <summary>
	/// Base UI depth taken from the first entry's background sprite in CreateOrderListParts. It is
	/// overwritten when the second list is built, so each list layers from its own base.
	/// </summary>
	private int depth;

	/// <summary>
	/// Which list is shown, and which list a long-tapped index is looked up in. CreateLayout sets
	/// it to RAT_PLAYER.
	/// </summary>
	private RankingType rankingType = RankingType.INVALID_RANKING_TYPE;

	/// <summary>
	/// Stays null when the list has five or fewer entries, because CreateRankingList only builds a
	/// scroll list above that count. Users check it before toggling drag.
	/// </summary>
	private UIScrollList plyrScrollList;

	private UIScrollList topScrollList;

	/// <summary>
	/// True when the ranking's target order is 1. The target panel then shows the non-participation
	/// message instead of a target order and point.
	/// </summary>
	private bool isTopGroup;

	/// <summary>
	/// CreateLayout only tests this against zero, so DAILY picks the daily title and both TOTAL and
	/// INVALID pick the total title.
	/// </summary>
	public enum E_TYPE
	{
		DAILY,
		TOTAL,
		INVALID
	}

	/// <summary>
	/// Positions 0 to 13 match the multipliers of listNum in the depth formulas of
	/// CreateOrderListParts and CreateMitamaStill, from the background (0) up to the order number
	/// (13).
	/// </summary>
	private enum E_PRIORITY
	{
		BASE,
		NAME_BASE,
		LEVEL_BASE,
		COMPE_PT_BASE,
		ORDER_BASE,
		MITAMA_STILL,
		ATTR_FRAME,
		USER_NAME,
		LEVEL_LABEL,
		LEVEL_NUM,
		COMPE_PT_LABEL,
		COMPE_PT_NUM,
		RANK_LABEL,
		ORDER_NUM
	}

	/// <summary>
	/// Must run before the back button is tapped, since TapRankingBackBtn uses receptionMgr.
	/// </summary>
	public void Initialize()
	{
		receptionMgr = base.gameObject.GetComponent<ReceptionManager>();
	}

	public void CreateLayout(E_TYPE type)
	{
		rankingRootObj = new GameObject("RankingRoot");
		playerRankingRootObj = new GameObject("PlayerRankingRoot");
		topRankingRootObj = new GameObject("topRankingRoot");
		changeBtnUISpr = new UISprite[2];
		rankingType = RankingType.RAT_PLAYER;
		// type is compared with 0, which is DAILY's value.
		E_SYS_MSG title = ((type != 0) ? E_SYS_MSG.RANKING_TOTAL_TITLE : E_SYS_MSG.RANKING_DAILY_TITLE);
		GameObject gameObject = CreateTitle(SysMsgManager.GetMsg(title), UILayer.LAYER_MIDDLE);
		// rankingRootObj takes the title's place in the hierarchy and the title is moved under it,
		// so destroying the root also removes the title.
		rankingRootObj.transform.parent = gameObject.transform.parent;
		rankingRootObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		rankingRootObj.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.transform.parent = rankingRootObj.transform;
		playerRankingRootObj.transform.parent = rankingRootObj.transform;
		playerRankingRootObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		playerRankingRootObj.transform.localScale = new Vector3(1f, 1f, 1f);
		topRankingRootObj.transform.parent = rankingRootObj.transform;
		topRankingRootObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		topRankingRootObj.transform.localScale = new Vector3(1f, 1f, 1f);
		CreateChangeTypeBtn();
		CreateBackBtn("TapRankingBackBtn", UILayer.LAYER_MIDDLE, rankingRootObj);
		// Computed before CreateTargetInfo, which reads it to choose between numbers and the
		// non-participation text.
		isTopGroup = DataManager.GetVRanking().TargetOrder == 1;
		CreateTargetInfo();
		// Both lists are built up front and switching only toggles their roots' active state.
		// Hiding the top root afterwards leaves the player list visible, which matches
		// rankingType.
		CreateRankingList(RankingType.RAT_PLAYER);
		CreateRankingList(RankingType.RAT_START);
		topRankingRootObj.SetActive(false);
	}

	/// <summary>
	/// The two list roots are children of rankingRootObj, so the root's destruction already covers
	/// them. The explicit calls are harmless.
	/// </summary>
	public void OnFinalize()
	{
		UnityEngine.Object.Destroy(rankingRootObj);
		UnityEngine.Object.Destroy(playerRankingRootObj);
		UnityEngine.Object.Destroy(topRankingRootObj);
	}

	/// <summary>
	/// Creates the TOP and USER buttons with a white label placed 20 px left of each button's x.
	/// Only the last button is returned.
	/// </summary>
	private GameObject CreateChangeTypeBtn()
	{
		GameObject result = null;
		RECTS16[] array = new RECTS16[2]
		{
			new RECTS16(197, 304, 118, 48),
			new RECTS16(331, 304, 118, 48)
		};
		POINTS16[] array2 = new POINTS16[2]
		{
			new POINTS16(177, 304),
			new POINTS16(311, 304)
		};
		string[] array3 = new string[2]
		{
			SysMsgManager.GetMsg(E_SYS_MSG.RANKING_TYPE_BTN_LABEL_TOP),
			SysMsgManager.GetMsg(E_SYS_MSG.RANKING_TYPE_BTN_LABEL_USER)
		};
		for (int i = 0; i < array.Length; i++)
		{
			UILayoutButton parameter = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", base.gameObject, "TapRankingTypeBtn", array[i].x, array[i].y, array[i].w, array[i].h, E_SE.CMN_CHOICE, string.Empty);
			parameter.uiAtlas = UIManager.Instance.UICommonAtlas;
			result = UIManager.Instance.CreateButton(parameter, null, UISprite.Type.Sliced);
			// The name is the index that TapRankingTypeBtn parses back into a RankingType.
			result.name = i.ToString();
			changeBtnUISpr[i] = result.GetComponentInChildren<UISprite>();
			// Button 0 (TOP) gets the unselected sprite and button 1 keeps its created
			// "com_btn_ys_00", the selected look, matching the player list shown at start.
			if (i == 0)
			{
				ChangeBtnSprite(changeBtnUISpr[i], false);
			}
			UIManager.RelateParentChild(rankingRootObj, result);
			UILayoutLabel parameter2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, array3[i], 20, array2[i], UILabelEffect.OUTLINE, Color.black)
			{
				uiPivot = UIWidget.Pivot.Left
			};
			GameObject gameObject = UIManager.Instance.CreateLabel(parameter2);
			UILabel component = gameObject.GetComponent<UILabel>();
			component.color = Color.white;
			UIManager.RelateParentChild(result, gameObject);
		}
		return result;
	}

	/// <summary>
	/// Lays out the target panel as two rows, at y 185 and 215. In each row a right-pivoted value
	/// at x 356 ends where a left-pivoted suffix at x 356 begins, so number and unit meet at that
	/// x.
	/// </summary>
	private void CreateTargetInfo()
	{
		int x = 64;
		int y = 151;
		int w = 400;
		int h = 130;
		UILayoutSprite parameter = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_stutes", x, y, w, h)
		{
			uiPivot = UIWidget.Pivot.TopLeft
		};
		GameObject obj = UIManager.Instance.CreateSprite(parameter);
		UIManager.RelateParentChild(rankingRootObj, obj);
		int x2 = 132;
		int y2 = 185;
		UILayoutLabel parameter2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPE_NEXT_ORDER_REWARD), 20, x2, y2)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject = UIManager.Instance.CreateLabel(parameter2);
		UILabel component = gameObject.GetComponent<UILabel>();
		component.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(rankingRootObj, gameObject);
		int x3 = 356;
		int y3 = 185;
		// A top-group player has no higher order to aim for, so the message replaces the number.
		string text = ((!isTopGroup) ? DataManager.GetVRanking().TargetOrder.ToString() : SysMsgManager.GetMsg(E_SYS_MSG.COMPE_NON_PARTICIPATE_ORDER));
		UILayoutLabel parameter4 = new UILayoutLabel(UILayer.LAYER_MIDDLE, text, 24, x3, y3)
		{
			uiPivot = UIWidget.Pivot.Right
		};
		GameObject gameObject2 = UIManager.Instance.CreateLabel(parameter4);
		UILabel component2 = gameObject2.GetComponent<UILabel>();
		component2.color = UIManager.Instance.defaultBlack;
		// The 24 pt value label is halved in width only, so its right edge stays at the pivot and
		// it grows leftward half as far.
		Vector3 localScale = gameObject2.transform.localScale;
		gameObject2.transform.localScale = new Vector3(localScale.x * 0.5f, localScale.y, localScale.z);
		UIManager.RelateParentChild(rankingRootObj, gameObject2);
		int x4 = 356;
		int y4 = 185;
		UILayoutLabel parameter6 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPETITION_HISTORY_RANK_STR), 20, x4, y4)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject3 = UIManager.Instance.CreateLabel(parameter6);
		UILabel component3 = gameObject3.GetComponent<UILabel>();
		component3.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(rankingRootObj, gameObject3);
		int x5 = 132;
		int y5 = 215;
		UILayoutLabel parameter8 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPE_TARGET_POINT), 20, x5, y5)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject4 = UIManager.Instance.CreateLabel(parameter8);
		UILabel component4 = gameObject4.GetComponent<UILabel>();
		component4.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(rankingRootObj, gameObject4);
		int x6 = 356;
		int y6 = 215;
		UILayoutLabel parameter10 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.UNIT_KIZUNA_POINT), 20, x6, y6)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject5 = UIManager.Instance.CreateLabel(parameter10);
		UILabel component5 = gameObject5.GetComponent<UILabel>();
		component5.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(rankingRootObj, gameObject5);
		int x7 = 356;
		int y7 = 215;
		string text2 = ((!isTopGroup) ? DataManager.GetVRanking().TargetCompePoint.ToString() : SysMsgManager.GetMsg(E_SYS_MSG.COMPE_NON_PARTICIPATE_ORDER));
		UILayoutLabel parameter12 = new UILayoutLabel(UILayer.LAYER_MIDDLE, text2, 24, x7, y7)
		{
			uiPivot = UIWidget.Pivot.Right
		};
		GameObject gameObject6 = UIManager.Instance.CreateLabel(parameter12);
		UILabel component6 = gameObject6.GetComponent<UILabel>();
		component6.color = UIManager.Instance.defaultBlack;
		Vector3 localScale2 = gameObject6.transform.localScale;
		gameObject6.transform.localScale = new Vector3(localScale2.x * 0.5f, localScale2.y, localScale2.z);
		UIManager.RelateParentChild(rankingRootObj, gameObject6);
		int x8 = 264;
		int y8 = 248;
		UILayoutLabel parameter13 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.TAIKAI_KOUSIN_CYUUI), 18, x8, y8);
		GameObject gameObject7 = UIManager.Instance.CreateLabel(parameter13);
		UILabel component7 = gameObject7.GetComponent<UILabel>();
		component7.color = UIManager.GetColorFromRGB(106, 72, 40);
		UIManager.RelateParentChild(rankingRootObj, gameObject7);
	}

	/// <summary>
	/// Builds one list under its root. Entries are placed 100 px apart from y 328, and a vertical
	/// scroll list is wrapped around them only when there are more than five.
	/// </summary>
	private void CreateRankingList(RankingType _rankingType)
	{
		GameObject gameObject = ((_rankingType == RankingType.RAT_PLAYER) ? playerRankingRootObj : topRankingRootObj);
		bool flag = false;
		// Five 100 px rows fit without scrolling. For example, six player entries take the
		// scroll-list path and five do not.
		flag = ((_rankingType == RankingType.RAT_PLAYER) ? (DataManager.GetVRanking().NUM_PLAYER > 5) : (DataManager.GetVRanking().NUM_TOP > 5));
		UIScrollList uIScrollList = null;
		if (flag)
		{
			int x = 273;
			int y = 576;
			int w = 534;
			int h = 496;
			int h2 = 517;
			int paddH = 96;
			UILayoutScrollList parameter = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, x, y, w, h, h2, paddH, false, -5, false, true);
			GameObject obj = UIManager.Instance.CreateScrollList(parameter, null, UISprite.Type.Simple);
			uIScrollList = obj.GetComponent<UIScrollList>();
			UIManager.RelateParentChild(gameObject, obj);
		}
		VRankingData vRanking = DataManager.GetVRanking();
		int num = ((_rankingType == RankingType.RAT_PLAYER) ? vRanking.NUM_PLAYER : vRanking.NUM_TOP);
		int num2 = 100;
		for (int num3 = 0; num3 < num; num3++)
		{
			// For example, index 2 gives y = 328 + 100 * 2 = 528.
			POINTS16 pos = new POINTS16(20, (short)(328 + num2 * num3));
			GameObject gameObject2 = CreateOrderListParts(_rankingType, num3, pos, num);
			if (flag)
			{
				uIScrollList.AddItem(gameObject2);
			}
			UIManager.RelateParentChild(gameObject, gameObject2);
		}
		// DispStart runs once, after all items have been added. Only the player and top types are
		// kept for drag control.
		if (flag)
		{
			uIScrollList.DispStart();
			if (_rankingType == RankingType.RAT_PLAYER)
			{
				plyrScrollList = uIScrollList;
			}
			else if (_rankingType == RankingType.RAT_START)
			{
				topScrollList = uIScrollList;
			}
		}
	}

	/// <summary>
	/// Builds one ranking row: a background sprite with name, level, competition points, rank and
	/// order number, plus the mitama image. The parts are parented to the background, which is
	/// returned.
	/// </summary>
	private GameObject CreateOrderListParts(RankingType _type, int index, POINTS16 pos, int listNum)
	{
		VRanking data = DataManager.GetVRanking().GetData(_type, index);
		GameObject gameObject = null;
		int w = 503;
		int h = 96;
		// Rows where GetUserF() is true use the alternate background sprite.
		string spriteName = ((!data.GetUserF()) ? "com_win_runking_00" : "com_win_runking_01");
		// The background is centred, so its centre is offset by half its size. Index 0 at (20,
		// 328) is centred at (271, 376).
		UILayoutSprite parameter = new UILayoutSprite(UILayer.LAYER_MIDDLE, spriteName, (int)(pos.x + w / 2), (int)(pos.y + h / 2), w, h);
		gameObject = UIManager.Instance.CreateSprite(parameter);
		UISprite component = gameObject.GetComponent<UISprite>();
		if (index == 0)
		{
			depth = component.depth;
		}
		// Every part's depth is base depth + listNum * layer + index, so every row's layer k draws
		// above every row's layer k-1. For example, with listNum 8, row 3's name (layer 7) gets
		// base + 59, above the highest frame (layer 6), which is base + 55.
		component.depth = depth + index;
		int x = 138;
		int y = 10;
		int w2 = 344;
		int h2 = 30;
		UILayoutSprite parameter2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", (int)(pos.x + x), (int)(pos.y + y), w2, h2)
		{
			uiPivot = UIWidget.Pivot.TopLeft
		};
		GameObject gameObject2 = UIManager.Instance.CreateSprite(parameter2);
		UISprite component2 = gameObject2.GetComponent<UISprite>();
		component2.depth = depth + listNum * 1 + index;
		UIManager.RelateParentChild(gameObject, gameObject2);
		int x2 = 221;
		int y2 = 23;
		UILayoutLabel parameter4 = new UILayoutLabel(UILayer.LAYER_MIDDLE, data.GetPlayerName(), 22, pos.x + x2, pos.y + y2)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject3 = UIManager.Instance.CreateLabel(parameter4);
		UILabel component3 = gameObject3.GetComponent<UILabel>();
		component3.color = UIManager.Instance.defaultBlack;
		component3.depth = depth + listNum * 7 + index;
		UIManager.RelateParentChild(gameObject, gameObject3);
		int x3 = 217;
		int y3 = 43;
		int w3 = 188;
		int h3 = 20;
		UILayoutSprite parameter6 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", (int)(pos.x + x3), (int)(pos.y + y3), w3, h3)
		{
			uiPivot = UIWidget.Pivot.TopLeft
		};
		GameObject gameObject4 = UIManager.Instance.CreateSprite(parameter6);
		UISprite component4 = gameObject4.GetComponent<UISprite>();
		component4.color = Color.white;
		component4.alpha = 0.15f;
		component4.depth = depth + listNum * 2 + index;
		UIManager.RelateParentChild(gameObject, gameObject4);
		int x4 = 217;
		int y4 = 65;
		int w4 = 188;
		int h4 = 20;
		UILayoutSprite parameter8 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "fadeMask", (int)(pos.x + x4), (int)(pos.y + y4), w4, h4)
		{
			uiPivot = UIWidget.Pivot.TopLeft
		};
		GameObject gameObject5 = UIManager.Instance.CreateSprite(parameter8);
		UISprite component5 = gameObject5.GetComponent<UISprite>();
		component5.color = Color.white;
		component5.alpha = 0.15f;
		component5.depth = depth + listNum * 3 + index;
		UIManager.RelateParentChild(gameObject, gameObject5);
		int x5 = 221;
		int y5 = 53;
		UILayoutLabel parameter10 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_DANI), 18, pos.x + x5, pos.y + y5)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject6 = UIManager.Instance.CreateLabel(parameter10);
		UILabel component6 = gameObject6.GetComponent<UILabel>();
		component6.color = Color.white;
		component6.depth = depth + listNum * 8 + index;
		UIManager.RelateParentChild(gameObject, gameObject6);
		int x6 = 401;
		int y6 = 53;
		// The stored level plus one is displayed, so a stored 0 shows as 1.
		UILayoutLabel parameter12 = new UILayoutLabel(UILayer.LAYER_MIDDLE, (data.GetPlayerLevel() + 1).ToString(), 18, pos.x + x6, pos.y + y6)
		{
			uiPivot = UIWidget.Pivot.Right
		};
		GameObject gameObject7 = UIManager.Instance.CreateLabel(parameter12);
		UILabel component7 = gameObject7.GetComponent<UILabel>();
		component7.color = Color.white;
		component7.depth = depth + listNum * 9 + index;
		UIManager.RelateParentChild(gameObject, gameObject7);
		int x7 = 221;
		int y7 = 75;
		UILayoutLabel parameter14 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPE_POINT_LABEL), 18, pos.x + x7, pos.y + y7)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject8 = UIManager.Instance.CreateLabel(parameter14);
		UILabel component8 = gameObject8.GetComponent<UILabel>();
		component8.color = Color.white;
		component8.depth = depth + listNum * 10 + index;
		UIManager.RelateParentChild(gameObject, gameObject8);
		int x8 = 401;
		int y8 = 75;
		UILayoutLabel parameter16 = new UILayoutLabel(UILayer.LAYER_MIDDLE, data.GetCompePoint().ToString(), 18, pos.x + x8, pos.y + y8)
		{
			uiPivot = UIWidget.Pivot.Right
		};
		GameObject gameObject9 = UIManager.Instance.CreateLabel(parameter16);
		UILabel component9 = gameObject9.GetComponent<UILabel>();
		component9.color = Color.white;
		component9.depth = depth + listNum * 11 + index;
		UIManager.RelateParentChild(gameObject, gameObject9);
		int x9 = -15;
		int y9 = 21;
		int w5 = 176;
		int h5 = 52;
		UILayoutSprite parameter18 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "tra_prt_ranking_base", (int)(pos.x + x9), (int)(pos.y + y9), w5, h5, false);
		parameter18.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gameObject10 = UIManager.Instance.CreateSprite(parameter18);
		UISprite component10 = gameObject10.GetComponent<UISprite>();
		component10.depth = depth + listNum * 4 + index;
		UIManager.RelateParentChild(gameObject, gameObject10);
		int x10 = 106;
		int y10 = 47;
		UILayoutLabel parameter20 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPETITION_HISTORY_RANK_STR), 24, pos.x + x10, pos.y + y10)
		{
			uiPivot = UIWidget.Pivot.Left
		};
		GameObject gameObject11 = UIManager.Instance.CreateLabel(parameter20);
		UILabel component11 = gameObject11.GetComponent<UILabel>();
		component11.color = UIManager.Instance.defaultBlack;
		component11.depth = depth + listNum * 12 + index;
		UIManager.RelateParentChild(gameObject, gameObject11);
		int x11 = 106;
		int y11 = 47;
		UILayoutLabel parameter22 = new UILayoutLabel(UILayer.LAYER_MIDDLE, data.GetOrder().ToString(), 24, pos.x + x11, pos.y + y11)
		{
			uiPivot = UIWidget.Pivot.Right
		};
		GameObject gameObject12 = UIManager.Instance.CreateLabel(parameter22);
		UILabel component12 = gameObject12.GetComponent<UILabel>();
		component12.color = UIManager.Instance.defaultBlack;
		component12.depth = depth + listNum * 13 + index;
		Vector3 localScale = gameObject12.transform.localScale;
		// The order number shrinks in width to 14/24 of its 24 pt size, keeping its right edge at
		// x 106, where the left-pivoted rank label starts.
		gameObject12.transform.localScale = new Vector3(localScale.x * 14f / 24f, localScale.y, localScale.z);
		UIManager.RelateParentChild(gameObject, gameObject12);
		// The index passed here becomes the button name that LongtapMitamaStill parses to find the
		// entry.
		GameObject obj = CreateMitamaStill(index, data.GetPlayerMitamaID(), pos, listNum);
		UIManager.RelateParentChild(gameObject, obj);
		return gameObject;
	}

	/// <summary>
	/// Builds the mitama image as a button with no sound or press effect, with its attribute frame
	/// as a child one layer above. Both are scaled to 0.85, so 94 px becomes about 80 px and the
	/// 104 px frame about 88 px.
	/// </summary>
	private GameObject CreateMitamaStill(int index, int mitamaID, POINTS16 pos, int listNum)
	{
		GameObject result = null;
		int x = 173;
		int y = 47;
		int w = 94;
		int h = 94;
		string mitama_S_FileName = MitamaUtil.GetMitama_S_FileName(mitamaID);
		UILayoutButton parameter = new UILayoutButton(UILayer.LAYER_MIDDLE, mitama_S_FileName, base.gameObject, "TapMitamaStill", pos.x + x, pos.y + y, w, h, E_SE.NON_SE, "LongtapMitamaStill")
		{
			uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(mitama_S_FileName)
		};
		result = UIManager.Instance.CreateButton(parameter, null, UISprite.Type.Simple);
		result.name = index.ToString();
		UIButtonEffect component = result.GetComponent<UIButtonEffect>();
		component.SetEffectType(UIButtonEffect.EffectType.NONE);
		UISprite componentInChildren = result.GetComponentInChildren<UISprite>();
		componentInChildren.depth = depth + listNum * 5 + index;
		Vector3 localScale = result.transform.localScale;
		// The frame is scaled separately while being a child of the scaled button, so its final
		// scale depends on how RelateParentChild attaches it.
		result.transform.localScale = new Vector3(localScale.x * 0.85f, localScale.y * 0.85f, localScale.z);
		int x2 = 173;
		int y2 = 47;
		int w2 = 104;
		int h2 = 104;
		string mitamaAttributeFrame = MitamaUtil.GetMitamaAttributeFrame(mitamaID);
		UILayoutSprite parameter2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, mitamaAttributeFrame, pos.x + x2, pos.y + y2, w2, h2);
		GameObject gameObject = UIManager.Instance.CreateSprite(parameter2, null, UISprite.Type.Simple);
		Vector3 localScale2 = gameObject.transform.localScale;
		gameObject.transform.localScale = new Vector3(localScale2.x * 0.85f, localScale2.y * 0.85f, localScale2.z);
		UISprite component2 = gameObject.GetComponent<UISprite>();
		component2.depth = depth + listNum * 6 + index;
		UIManager.RelateParentChild(result, gameObject);
		return result;
	}

	/// <summary>
	/// Returning is done by changing the reception manager's scene. This screen's objects are
	/// removed through OnDestroy or OnFinalize.
	/// </summary>
	private void TapRankingBackBtn()
	{
		receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;
	}

	private void TapRankingTypeBtn(GameObject obj)
	{
		// The button name is cast straight to RankingType. Tapping the button whose index equals
		// the shown list's value does nothing, and any other tap toggles, so button indices must
		// line up with the RankingType values of the lists they select.
		RankingType rankingType = (RankingType)int.Parse(obj.name);
		if (rankingType == this.rankingType)
		{
			return;
		}
		// The two branches mirror each other. They swap active roots and sprites so the button for
		// the shown list carries the selected sprite.
		if (this.rankingType == RankingType.RAT_PLAYER)
		{
			this.rankingType = RankingType.RAT_START;
			topRankingRootObj.SetActive(true);
			playerRankingRootObj.SetActive(false);
			ChangeBtnSprite(changeBtnUISpr[0], true);
			ChangeBtnSprite(changeBtnUISpr[1], false);
		}
		else
		{
			this.rankingType = RankingType.RAT_PLAYER;
			playerRankingRootObj.SetActive(true);
			topRankingRootObj.SetActive(false);
			ChangeBtnSprite(changeBtnUISpr[0], false);
			ChangeBtnSprite(changeBtnUISpr[1], true);
		}
	}

	private void ChangeBtnSprite(UISprite uiSpr, bool isSelected)
	{
		if (!(uiSpr == null))
		{
			// A false isSelected gives "com_btn_ys_01" and a true one gives "com_btn_ys_00", the
			// sprite the buttons are created with.
			uiSpr.spriteName = ((!isSelected) ? "com_btn_ys_01" : "com_btn_ys_00");
		}
	}

	private void TapMitamaStill(GameObject obj)
	{
	}

	/// <summary>
	/// Opens the detail popup for the long-tapped entry. Scrolling of the visible list is stopped
	/// first so dragging can't move the list under the popup.
	/// </summary>
	private void LongtapMitamaStill(GameObject obj)
	{
		SoundManager.Instance.PlaySE(E_SE.CMN_CHOICE, 0.5f);
		if (rankingType == RankingType.RAT_PLAYER)
		{
			if ((bool)plyrScrollList)
			{
				plyrScrollList.SetDragEnabled(false);
			}
		}
		else if ((bool)topScrollList)
		{
			topScrollList.SetDragEnabled(false);
		}
		mitamaInfo = base.gameObject.GetComponent<MitamaInformation>();
		if (mitamaInfo == null)
		{
			mitamaInfo = base.gameObject.AddComponent<MitamaInformation>();
		}
		// The button name set in CreateMitamaStill is the entry index in the list selected by
		// rankingType.
		int index = int.Parse(obj.name);
		VRanking data = DataManager.GetVRanking().GetData(rankingType, index);
		int cost = DataManager.GetArrayMitama().GetCost(data.GetPlayerMitamaID());
		int passiveParam = MitamaUtil.GetPassiveParam(data.GetPlayerMitamaID(), data.GetPlayerMitamaAwakeCount(), PassiveSkillType.PST_TYPE_02);
		int passiveParam2 = MitamaUtil.GetPassiveParam(data.GetPlayerMitamaID(), data.GetPlayerMitamaAwakeCount(), PassiveSkillType.PST_TYPE_01);
		// Stamina and attack include the passive bonuses for the entry's awake count. The
		// unmodified attack base is passed separately, and cost is reduced by the player's cost
		// reduction. For example, cost 20 with a reduction of 3 gives 17. The close button calls
		// TapMitamaInfoCloseBtn.
		mitamaInfo.CreateMitamaInfo(E_CALLER_SCENE.JOB_SELECT, data.GetPlayerMitamaID(), (MitamaLevel)data.GetPlayerMitamaLevel(), (uint)(data.GetPlayerStaminaBase() + passiveParam), (uint)(data.GetPlayerAttackBase() + passiveParam2), data.GetPlayerAttackBase(), (uint)(cost - data.GetPlayerCostMinus()), (uint)data.GetPlayerMitamaAwakeCount(), UILayer.LAYER_FOREFRONT, false, 0uL, TapMitamaInfoCloseBtn);
	}

	/// <summary>
	/// FinishMitamaInfo runs as the completion callback of the popup's teardown, not immediately.
	/// </summary>
	private void TapMitamaInfoCloseBtn()
	{
		mitamaInfo.OnFinalize(FinishMitamaInfo);
	}

	/// <summary>
	/// Re-enables drag on the list selected by rankingType, mirroring the disable step in
	/// LongtapMitamaStill. A null scroll list, for five or fewer entries, is skipped.
	/// </summary>
	private void FinishMitamaInfo()
	{
		if (rankingType == RankingType.RAT_PLAYER)
		{
			if ((bool)plyrScrollList)
			{
				plyrScrollList.SetDragEnabled(true);
			}
		}
		else if ((bool)topScrollList)
		{
			topScrollList.SetDragEnabled(true);
		}
	}

	/// <summary>
	/// Tears down the roots when the component is destroyed, even if OnFinalize was never called.
	/// </summary>
	private void OnDestroy()
	{
		OnFinalize();
	}
}
