/*
 * Shows the competition points won in a battle as a panel that slides in from the right. The panel
 * counts up the gained points and fills a gauge toward the next reward, then slides in today's and
 * overall rank panels. CreateLayout must be called first: it builds every object and starts the
 * slide of rootObj, and the end of that slide clears the wait flag on the two counter labels.
 * Update then drives the rest each frame, pausing the counters behind a ShowReward dialog whenever
 * the gained-point counter reports a rank change. Once both rank panels are in place, a left click
 * fires the registered finish callback, and OnDestroy removes the three root objects.
 */
using System;
using UnityEngine;
using System.Collections;

public class ShowGetCompetitionPoint : MonoBehaviour
{
	/// <summary>
	/// Signature of the callback fired when the player clicks after every animation has ended.
	/// </summary>
	public delegate void FinishGetCompePointAnimation();
	/// <summary>
	/// Stays null until SetFinishGetCompePointAnimationCallbackFunc is called; Update checks for
	/// null before calling it.
	/// </summary>
	private FinishGetCompePointAnimation callbackFunc;

	private GameObject rootObj;
	private GameObject todayOrderRootObj;
	private GameObject totalOrderRootObj;

	/// <summary>
	/// Points gained in this battle, the total after minus the total before; set in CreateLayout
	/// and handed to both counter labels.
	/// </summary>
	private int getCompePt = 0;

	private UISlider gauge;
	private UICountCompetitionPt getPtLbl;
	private UICountCompetitionPt needPtLbl;

	/// <summary>
	/// True while a reward dialog is on screen; Update then forwards each frame to showReward and
	/// skips its remaining steps.
	/// </summary>
	private bool isOpenRewardDlg = false;
	private ShowReward showReward;

	/// <summary>
	/// Lets the slide-in coroutine start only once, even though Update checks the counters every
	/// frame.
	/// </summary>
	private bool isStartSlideInOrderObj = false;

	private bool isFinishAnime = false;

	/// <summary>
	/// Index handed to the next reward dialog; it grows by one per dialog opened, so the dialogs
	/// see 0, 1, 2 and so on.
	/// </summary>
	private int rewardIndex = 0;

	/// <summary>
	/// Horizontal offset added to every element's x, so the layout starts one ImageWidth to the
	/// right; it is read when the component is constructed.
	/// </summary>
	private int startPosX = UIManager.Instance.ImageWidth;

	public void SetFinishGetCompePointAnimationCallbackFunc(FinishGetCompePointAnimation func)
	{
		callbackFunc = func;
	}

	public void CreateLayout()
	{
		rootObj = new GameObject("GetCompePtRoot");

		// The difference is cast to int; a battle with no change gives 0, and the counter has
		// nothing to count.
		getCompePt = (int)(DataManager.GetVBattle().CompePointTotalAfter - DataManager.GetVBattle().CompePointTotalBefore);

		// The base must be built first because it gives rootObj its place in the hierarchy, which
		// later children are attached to.
		CreateBase();
		CreateGetCompePtBase();
		CreateGetCompePoint();
		CreateTodayOrder();
		CreateTotalOrder();

		// 指定された座標に移動する処理.
		Vector3 toPos = UIManager.ScreenToWorldPoint(0, 200);
		// When the 0.1 s move ends, the anime manager calls FinishSlideInRoot by name on this
		// component.
		UIAnimeRequestParamVector slideInParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.1f, toPos, this, "FinishSlideInRoot");
		UIAnimeManager.Instance.RequestAnime(rootObj, slideInParam);

	}

	/// <summary>
	/// Releases both counters only after the panel has arrived, so the count-up is visible from its
	/// start.
	/// </summary>
	private void FinishSlideInRoot()
	{
		getPtLbl.IsWait = false;
		needPtLbl.IsWait = false;
	}

	private void CreateBase()
	{
		int imgX = startPosX, imgY = 200;
		int imgWidth = 540, imgHeight = 139;
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_gurade_base", imgX, imgY, imgWidth, imgHeight);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject spriteObj = UIManager.Instance.CreateSprite(layoutSprite);

		UISprite uiSprite = spriteObj.GetComponent<UISprite>();
		uiSprite.alpha = 0.75f;

		// rootObj takes the sprite's parent, and the sprite then moves under rootObj, so moving
		// rootObj moves everything attached to it.
		rootObj.transform.parent = spriteObj.transform.parent;
		rootObj.transform.localPosition = UIManager.ScreenToWorldPoint(startPosX, imgY);		//画面のサイズ問わずセンター基準になるように調整
		spriteObj.transform.parent = rootObj.transform;
	}

	private void CreateGetCompePtBase()
	{
		int imgX = 37 + startPosX;
		int imgY = 213;
		int imgWidth = 466;
		int imgHeight = 44;
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", imgX, imgY, imgWidth, imgHeight);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject spriteObj = UIManager.Instance.CreateSprite(layoutSprite);
		UIManager.RelateParentChild(rootObj, spriteObj);
	}

	/// <summary>
	/// Builds, top to bottom, the gained-points caption and counter, the reward gauge, and the
	/// caption and counter for points still needed.
	/// </summary>
	private void CreateGetCompePoint()
	{
		int labelX = 91 + startPosX;
		int labelY = 235;
		UILayoutLabel layoutLabelCommand = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KAKUTOKU_TAIKAIPT), 24, labelX, labelY);
		layoutLabelCommand.uiPivot = UIWidget.Pivot.Left;
		GameObject labelCommandObj = UIManager.Instance.CreateLabel(layoutLabelCommand);
		UILabel uiLabelCommand = labelCommandObj.GetComponent<UILabel>();
		uiLabelCommand.color = UIManager.GetColorFromRGB(172, 40, 0);

		UIManager.RelateParentChild(rootObj, labelCommandObj);

		int ptLabelX = 464 + startPosX;
		int ptLabelY = 235;
		// The gained-points counter is displayed from 0 and counts over 1 second toward
		// getCompePt.
		UILayoutCounterLabel layoutCountLabel = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, 0, 24, true, false, ptLabelX, ptLabelY);
		layoutCountLabel.uiPivot = UIWidget.Pivot.Right;
		layoutCountLabel.AnimeTime = 1.0f;
		GameObject countLabelObj = UIManager.Instance.CreateCounterCompePtLabel(layoutCountLabel);
		getPtLbl = countLabelObj.GetComponent<UICountCompetitionPt>();
		getPtLbl.InitCompetitionPt(getCompePt, UICountTrainingPt.E_TYPE.GET_POINT, true);
		UILabel uiCountLabel = countLabelObj.GetComponentInChildren<UILabel>();
		uiCountLabel.color = UIManager.Instance.defaultBlack;

		UIManager.RelateParentChild(rootObj, countLabelObj);

		int gaugeX = 97 + startPosX;
		int gaugeY = 269;
		int gaugeWidth = 346;
		int gaugeHeight = 16;
		UILayoutGauge layoutGauge = new UILayoutGauge(UILayer.LAYER_MIDDLE, "com_bar_exp", "com_bar_exp_fr", gaugeX, gaugeY, gaugeWidth, gaugeHeight);
		layoutGauge.uiAtlas = UIManager.Instance.UICommonAtlas;
		layoutGauge.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject gaugeObj = UIManager.Instance.CreateGauge(layoutGauge);
		gauge = gaugeObj.GetComponent<UISlider>();
		// This first value lasts only until the first Update, where UpdateGauge recomputes it from
		// the counters.
		gauge.value = TrainingUtil.GetNeedCompePoint(DataManager.GetVBattle().CompePointTotalBefore, true);

		//Foregroundの色だけ変更する
		UISprite[] uiSprites = gauge.GetComponentsInChildren<UISprite>();
		// The gauge has several child sprites; only the one named Foreground is recolored.
		for (int i = 0; i < uiSprites.Length; i++)
		{
			if (uiSprites[i].gameObject.name == "Foreground")
			{
				uiSprites[i].color = UIManager.GetColorFromRGB(255, 198, 60);
			}
		}

		UIManager.RelateParentChild(rootObj, gaugeObj);

		int labelX2 = 109 + startPosX;
		int labelY2 = 307;
		UILayoutLabel layoutLabelCommand2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_NEXTTAIKAIPTHOUSYU), 20, labelX2, labelY2);
		layoutLabelCommand2.uiPivot = UIWidget.Pivot.Left;
		GameObject labelCommandObj2 = UIManager.Instance.CreateLabel(layoutLabelCommand2);
		UILabel uiLabelCommand2 = labelCommandObj2.GetComponent<UILabel>();
		uiLabelCommand2.color = UIManager.Instance.defaultBlack;

		UIManager.RelateParentChild(rootObj, labelCommandObj2);

		int ptLabelX2 = 431 + startPosX;
		int ptLabelY2 = 307;
		// The second counter starts from the need value computed from the points held before the
		// battle and counts with getCompePt as its amount.
		UILayoutCounterLabel layoutCountLabel2 = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, (int)TrainingUtil.GetNeedCompePoint(DataManager.GetVBattle().CompePointTotalBefore, true), 20, true, false, ptLabelX2, ptLabelY2);
		layoutCountLabel2.uiPivot = UIWidget.Pivot.Right;
		layoutCountLabel2.AnimeTime = 1.0f;
		GameObject countLabelObj2 = UIManager.Instance.CreateCounterCompePtLabel(layoutCountLabel2);
		needPtLbl = countLabelObj2.GetComponent<UICountCompetitionPt>();
		needPtLbl.InitCompetitionPt(getCompePt, UICountTrainingPt.E_TYPE.NEED_POINT, true);
		UILabel uiCountLabel2 = countLabelObj2.GetComponentInChildren<UILabel>();
		uiCountLabel2.color = UIManager.Instance.defaultBlack;

		UIManager.RelateParentChild(rootObj, countLabelObj2);
	}

	private void CreateTodayOrder()
	{
		// The rank panels get their own roots rather than rootObj, so they stay to the right while
		// rootObj slides and can be moved in separately later.
		todayOrderRootObj = new GameObject("TodayOrderRoot");

		int imgX = 43 + startPosX;
		int imgY = 391;
		int imgWidth = 454;
		int imgHeight = 124;
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_stutes", imgX, imgY, imgWidth, imgHeight);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject spriteObj = UIManager.Instance.CreateSprite(layoutSprite);

		todayOrderRootObj.transform.parent = spriteObj.transform.parent;
		// The root is placed at the panel's own screen position; StartOrderObjSlideIn later moves
		// it to x 43, which is imgX minus startPosX.
		todayOrderRootObj.transform.localPosition = UIManager.ScreenToWorldPoint(imgX, imgY);
		spriteObj.transform.parent = todayOrderRootObj.transform;

		int imgX2 = 174 + startPosX;
		int imgY2 = 410;
		int imgWidth2 = 192;
		int imgHeight2 = 40;
		UILayoutSprite layoutSprite2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_caption_reward_s_03", imgX2, imgY2, imgWidth2, imgHeight2, false);
		layoutSprite2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject spriteObj2 = UIManager.Instance.CreateSprite(layoutSprite2, null, UISprite.Type.Simple);

		UIManager.RelateParentChild(todayOrderRootObj, spriteObj2);

		int labelX = 333 + startPosX;
		int labelY = 479;
		UILayoutLabel layoutLabelCommand = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPETITION_HISTORY_RANK_STR), 20, labelX, labelY);
		layoutLabelCommand.uiPivot = UIWidget.Pivot.Left;
		GameObject labelCommandObj = UIManager.Instance.CreateLabel(layoutLabelCommand);
		UILabel uiLabelCommand = labelCommandObj.GetComponent<UILabel>();
		uiLabelCommand.color = UIManager.Instance.defaultBlack;

		UIManager.RelateParentChild(todayOrderRootObj, labelCommandObj);

		// Rank digits are drawn as sprites inside a 28 by 28 box; orderNum is the daily rank after
		// the battle.
		RECTS16 displayPos = new RECTS16((short)(186 + startPosX), 462, 28, 28);
		uint orderNum = DataManager.GetVBattle().CompeOrderDailyAfter;
		int fontSize = 7;
		var sprite = TrainingUtil.CreateOrderSprite(orderNum, fontSize, displayPos);
		UIManager.RelateParentChild(todayOrderRootObj, sprite);
	}

	private void CreateTotalOrder()
	{
		// Same layout as today's rank, 125 pixels lower, showing the overall rank after the
		// battle.
		totalOrderRootObj = new GameObject("TotalOrderRoot");

		int imgX = 43 + startPosX;
		int imgY = 516;
		int imgWidth = 454;
		int imgHeight = 124;
		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_stutes", imgX, imgY, imgWidth, imgHeight);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject spriteObj = UIManager.Instance.CreateSprite(layoutSprite);

		totalOrderRootObj.transform.parent = spriteObj.transform.parent;
		totalOrderRootObj.transform.localPosition = UIManager.ScreenToWorldPoint(imgX, imgY);
		spriteObj.transform.parent = totalOrderRootObj.transform;

		int imgX2 = 174 + startPosX;
		int imgY2 = 535;
		int imgWidth2 = 192;
		int imgHeight2 = 40;
		UILayoutSprite layoutSprite2 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_caption_reward_s_04", imgX2, imgY2, imgWidth2, imgHeight2, false);
		layoutSprite2.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject spriteObj2 = UIManager.Instance.CreateSprite(layoutSprite2, null, UISprite.Type.Simple);

		UIManager.RelateParentChild(totalOrderRootObj, spriteObj2);

		int labelX = 333 + startPosX;
		int labelY = 604;
		UILayoutLabel layoutLabelCommand = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.COMPETITION_HISTORY_RANK_STR), 20, labelX, labelY);
		layoutLabelCommand.uiPivot = UIWidget.Pivot.Left;
		GameObject labelCommandObj = UIManager.Instance.CreateLabel(layoutLabelCommand);
		UILabel uiLabelCommand = labelCommandObj.GetComponent<UILabel>();
		uiLabelCommand.color = UIManager.Instance.defaultBlack;

		UIManager.RelateParentChild(totalOrderRootObj, labelCommandObj);

		RECTS16 displayPos = new RECTS16((short)(186 + startPosX), 587, 28, 28);
		uint orderNum = DataManager.GetVBattle().CompeOrderTotalAfter;
		int fontSize = 7;
		var sprite = TrainingUtil.CreateOrderSprite(orderNum, fontSize, displayPos);
		UIManager.RelateParentChild(totalOrderRootObj, sprite);
	}

	/// <summary>
	/// Sets the fill to the share of the current reward step already covered. Both bounds come from
	/// the reward table: the point cost of the reward the counter has cleared, and the cost of the
	/// next reward, capped at the table's max reward. Example: cleared 100, next 300, needPtLbl
	/// showing 50 gives (200 − 50) / 200 = 0.75.
	/// </summary>
	private void UpdateGauge()
	{
		FArrayRewardPointData FRewardTable = DataManager.GetArrayRewardPoint();
		int clearedRewardID = getPtLbl.ClearedRewardID; //とれる最大の報酬でも次のデータがあることが前提.

		//次の報酬でもらえるポイントがめざすポイント.
		uint clearedAchivePoint = FRewardTable.GetNeedCompePoint(clearedRewardID);

		//テーブルを参照して必要マックスを調べる
		int maxPointRewardID = TrainingUtil.GetMaxPointRewardID( true );

		// Capping keeps the index inside the table; at the max reward, target equals cleared, the
		// two costs match and the else branch fills the gauge.
		int targetRewardIndex = Mathf.Min(clearedRewardID + 1, maxPointRewardID);
		uint achivePoint = FRewardTable.GetNeedCompePoint(targetRewardIndex);
		if (achivePoint - clearedAchivePoint > 0)
		{
			//必要な－取得できた/次の報酬でもらえるポイント
			float iSliderValue = ((long)(achivePoint - clearedAchivePoint) - needPtLbl.NowNumber) / (float)(achivePoint - clearedAchivePoint);
			gauge.value = iSliderValue;
		}
		else
		{
			//最大値を取ったら終了.
			gauge.value = 1f;
		}
	}

	/// <summary>
	/// Called by ShowReward when its animation ends; it clears the dialog flag and asks both
	/// counters to resume counting.
	/// </summary>
	private void FinishCompePtRewardDlg()
	{
		isOpenRewardDlg = false;
		getPtLbl.IsReqRestart = true;
		needPtLbl.IsReqRestart = true;
	}

	/// <summary>
	/// Slides today's panel to (43, 391), waits the same 0.1 s, then slides the overall panel to
	/// (43, 516); only the second move reports its end.
	/// </summary>
	private IEnumerator StartOrderObjSlideIn()
	{
		float slideInAnimeTime = 0.1f;

		Vector2 toPos1 = new Vector2(43, 391);
		{
			UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, slideInAnimeTime, toPos1);
			UIAnimeManager.Instance.RequestAnime(todayOrderRootObj, param);
		}

		yield return new WaitForSeconds(slideInAnimeTime);

		Vector2 toPos2 = new Vector2(43, 516);
		{
			UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, slideInAnimeTime, toPos2, this, "FinishSlideInOrderObj");
			UIAnimeManager.Instance.RequestAnime(totalOrderRootObj, param);
		}
	}

	/// <summary>
	/// Enables the click that ends the screen.
	/// </summary>
	private void FinishSlideInOrderObj()
	{
		isFinishAnime = true;
	}

	void Update()
	{
		// Runs before the dialog check, so the gauge keeps following the counters while a dialog
		// is open.
		UpdateGauge();
		//競技会ポイント報酬のダイアログが開けるか.
		if (getPtLbl.IsDispChangeRank && !isOpenRewardDlg)
		{
			// A rank change seen by the gained-point counter opens one reward dialog; the flag
			// keeps another from opening until FinishCompePtRewardDlg clears it.
			Debug.LogWarning("==========Enter isOpenDlg=========");
			isOpenRewardDlg = true;
			// Reuses the ShowReward already on this object if there is one, so repeated dialogs
			// don't stack components.
			showReward = gameObject.GetComponent<ShowReward>();
			if (showReward == null)
			{
				showReward = gameObject.AddComponent<ShowReward>();
			}
			showReward.CompePtRewardIndex = rewardIndex++;
			Debug.LogWarning("=====CompePtRewardID = " + showReward.CompePtRewardIndex + "========");
			showReward.SetFinishRewardAnimationCallbackFunc(FinishCompePtRewardDlg);
			showReward.Init();
			showReward.Create(ShowReward.E_JOB_TYPE.COMPETITION_PT, 1);
		}

		if (isOpenRewardDlg)
		{
			showReward.OnUpdate();
		}

		//報酬ダイアログOpenしてれば何もしない.
		if (isOpenRewardDlg)
		{
			return;
		}

		// Both counters must have finished, and no dialog may be open, before the rank panels move
		// in.
		if (getPtLbl.IsFinish && needPtLbl.IsFinish && !isStartSlideInOrderObj)
		{
			isStartSlideInOrderObj = true;

			StartCoroutine(StartOrderObjSlideIn());
		}

		// Each left click after the panels arrive calls the callback, because nothing clears
		// isFinishAnime.
		if (isFinishAnime && Input.GetMouseButtonDown(0))
		{
			if ( callbackFunc != null )
			{
				callbackFunc();
			}
		}
	}

	/// <summary>
	/// The three roots built in CreateLayout are destroyed along with this component.
	/// </summary>
	void OnDestroy()
	{
		Destroy(rootObj);
		Destroy(todayOrderRootObj);
		Destroy(totalOrderRootObj);
	}
}
