/*
 * Shows gained experience on a result screen. Create builds a frame with two captions, moves it
 * 600 units left and starts a slide-in animation. When that animation ends it calls
 * FinishExpSlideIn by name, which adds two counters and a gauge and sets isFinishSlideIn. Each
 * frame, Update then fills the gauge from what nextLvlLabel still shows. It opens a level-up panel
 * when that counter reports a level-up, closes the panel on a click, and fires the callback once
 * both counters finish. OnDestroy removes rootObj.
 */
using UnityEngine;

public class ShowGetExp : MenuBase {

	/// <summary>
	/// The counters run for this full time, while the slide-in uses half of it (0.5 s).
	/// </summary>
	private const float		ANIME_TIME			= 1.0f;	// アニメーション時間
	
	public delegate void FinishExpAnimationCallbackFunc();

	/// <summary>
	/// Update only completes when this is set, so if SetFinishExpCallbackFunc is never called, the
	/// display keeps updating and never finishes.
	/// </summary>
	private FinishExpAnimationCallbackFunc	callbackFunc;
	private GameObject						rootObj;
	private GameObject						objLvUpPanel;
	
	//	経験値
	//----------------------
	private UICountExpNumber		getExpLabel;
	private UICountExpNumber		nextLvlLabel;
	private UISlider				getExpGauge;
	/// <summary>
	/// Kept from Create until FinishExpSlideIn hands it to both counters.
	/// </summary>
	private uint					getExp;
	/// <summary>
	/// True while the level-up panel is open; during that time the gauge is held full and the count
	/// sound is not requested.
	/// </summary>
	private bool					isDispLvUp;
	private bool					isAddExp;
	//----------------------

	private bool			isFinish;
	/// <summary>
	/// Gates Update, because the counters and the gauge it reads only exist once the slide-in has
	/// finished.
	/// </summary>
	private bool			isFinishSlideIn;



//###############################################
	
	public void SetFinishExpCallbackFunc(FinishExpAnimationCallbackFunc func)
	{
		callbackFunc = func;
	}
	
	/// <summary>
	/// Builds only the frame and the captions; getExpLabel, nextLvlLabel and getExpGauge stay null
	/// until FinishExpSlideIn runs.
	/// </summary>
	public void Create(uint _getExp)
	{
		getExp = _getExp;
		
		//	土台
		rootObj = new GameObject("GetExpBase");
		int posX = 37;
		int posY = 350;;
		UILayoutSprite layoutSprite0 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_friend_base_01", posX, posY, 476, 44, true);
		layoutSprite0.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject countBaseObj = UIManager.Instance.CreateSprite(layoutSprite0, null, UISprite.Type.Sliced);	
		// rootObj takes the base sprite's parent and then adopts the sprite, so the group moves as
		// one. A zero position and unit scale keep the children where their layout placed them.
		rootObj.transform.parent = countBaseObj.transform.parent;
		rootObj.transform.localPosition = new Vector3(0, 0, 0);
		rootObj.transform.localScale = new Vector3(1, 1, 1);
		countBaseObj.transform.parent = rootObj.transform;
		
		int posX2 = 91;
		int posY2 = 372;
		UILayoutLabel layoutLabel2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_EXP), 24, posX2, posY2);
		layoutLabel2.uiPivot = UIWidget.Pivot.Left;
		GameObject hakuLabelObj = UIManager.Instance.CreateLabel(layoutLabel2, null);
		UIManager.RelateParentChild(rootObj, hakuLabelObj, false);

		UILabel textLabel = hakuLabelObj.GetComponent<UILabel>();
		textLabel.color = new Color(172f/255f, 40f/255f, 0f);

		int posX4 = 180;
		int posY4 = 432;
		UILayoutLabel layoutLabel4 = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.NEXT_USER_LEVEL), 20, posX4, posY4);
		layoutLabel4.uiPivot = UIWidget.Pivot.Left;
		GameObject nextLevelLabelObj = UIManager.Instance.CreateLabel(layoutLabel4, null);
		UIManager.RelateParentChild(rootObj, nextLevelLabelObj, false);
		
		// 下画面滑り込み
		Vector3 afterPoint = rootObj.transform.localPosition;
		// afterPoint is the origin set just above, so the group starts at (-600,0,0) and slides
		// right to (0,0,0).
		rootObj.transform.localPosition = new Vector3(afterPoint.x - 600, afterPoint.y, afterPoint.z);
		
		UIAnimeRequestParamVector paramV = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D,
																		 ANIME_TIME / 2.0f,
																		 afterPoint,
																		 this,
																		 "FinishExpSlideIn");
		// The completion method is passed as a string, so renaming FinishExpSlideIn means changing
		// it here too.
		UIAnimeManager.Instance.RequestAnime(rootObj, paramV);
	}


	private void FinishExpSlideIn()
	{
		isFinishSlideIn = true;
		
		int posX5 = 464;
		int posY5 = 372;
		UILayoutCounterLabel layoutCountLabel5 = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, 0, 24, true, false, posX5, posY5);
		layoutCountLabel5.uiPivot = UIWidget.Pivot.Right;
		layoutCountLabel5.AnimeTime = ANIME_TIME;
		GameObject hakuCountLabelObj = UIManager.Instance.CreateCounterExpLabel(layoutCountLabel5, null);
		getExpLabel = hakuCountLabelObj.GetComponent<UICountExpNumber>();
		getExpLabel.InitPlayerExp(getExp, true, false);


		//	取得経験値ゲージ
		int posX6 = 88;
		int posY6 = 395;
		int width = 364;
		int height = 20;
		UILayoutGauge layoutGauge6 = new UILayoutGauge(UILayer.LAYER_MIDDLE,
													  "com_prt_hanyoubar_01",
													  "com_prt_hanyoubar_00",
													  posX6, posY6, width, height);
		layoutGauge6.uiPivot     = UIWidget.Pivot.TopLeft;
		layoutGauge6.uiAtlas     = AtlasManager.Instance.GetCommonAtlas();
		GameObject getExpGaugeObj = UIManager.Instance.CreateGauge(layoutGauge6, null, UISprite.Type.Sliced, false, false, false, true);
		
		// Only children named "Foreground" are tinted orange; if no child has that name, the gauge
		// keeps its default colour.
		UISprite[] uiSpriteList = getExpGaugeObj.GetComponentsInChildren<UISprite>();
		for ( int i=0 ; i<uiSpriteList.Length ; i++ ) {
			if ( uiSpriteList[i].gameObject.name == "Foreground") {
				uiSpriteList[i].color = new Color(1f, (198f/255f), (60f/255f));
			}
		}
		this.getExpGauge = getExpGaugeObj.GetComponent<UISlider>();
		
		
		int posX7 = 420;
		int posY7 = 432;
		UILayoutCounterLabel layoutCountLabel7 = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, 0, 20, true, false, posX7, posY7);
		layoutCountLabel7.uiPivot = UIWidget.Pivot.Right;
		layoutCountLabel7.AnimeTime = ANIME_TIME;
		GameObject getExpCountLabelObj = UIManager.Instance.CreateCounterExpLabel(layoutCountLabel7, null);
		nextLvlLabel = getExpCountLabelObj.GetComponent<UICountExpNumber>();
		// Both counters get the same gained amount and differ only in the second flag. Update
		// treats nextLvlLabel.NowNumber as the experience still needed for the next level.
		nextLvlLabel.InitPlayerExp(getExp, false, false);
	}


	/// <summary>
	/// Lists what rises at the next level, one line for each increase above zero. The lines start
	/// at y 603 and step 26 down, so if only play points and friends rise, they land at 603 and
	/// 629.
	/// </summary>
	private void  ShowLvUp()
	{
		int posX;
		int posY;
		int num;
		int total;

		//	土台
		objLvUpPanel = new GameObject("LevelUpBase");

		int posX0 = 114;
		int posY0 = 463;
		UILayoutSprite layoutSprite0 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "res_prt_daniup", posX0, posY0, false);
		layoutSprite0.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject countBaseObj1 = UIManager.Instance.CreateSprite(layoutSprite0, null, UISprite.Type.Simple);	
		objLvUpPanel.transform.parent = countBaseObj1.transform.parent;
		objLvUpPanel.transform.localPosition = new Vector3(0, 0, 0);
		objLvUpPanel.transform.localScale = new Vector3(1f, 1f, 1f);
		countBaseObj1.transform.parent = objLvUpPanel.transform;

		int posX1 = 0;
		int posY1 = 568;
		UILayoutSprite layoutSprite1 = new UILayoutSprite(UILayer.LAYER_MIDDLE, "res_prt_base", posX1, posY1, 540, 170, false);
		layoutSprite1.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject countBaseObj0 = UIManager.Instance.CreateSprite(layoutSprite1, null, UISprite.Type.Simple);	
		UIManager.RelateParentChild(objLvUpPanel, countBaseObj0, false);
		

		//	テキスト
		posX = 57;
		posY = 603;
		
		// Each increase is looked up for the level one above the stored PlayerLevel.
		FArrayLevelUserParamData paramV = DataManager.GetArrayLevelUserParam();
		//現在のプレイヤーレベル。1ページ目に表示するので+1
		int plaryerLv = DataManager.GetVPlayer().PlayerLevel+1;

		//行動力
		num = paramV.GetPlaypointLimitUp(plaryerLv);
		//総数
		if ( num > 0 ) {
			total = DataManager.GetVPlayer().PlaypointLimit;
			// The message receives the increase and the resulting total; for example, a limit of
			// 50 raised by 2 gives 2 and 52.
			string lvUpPlyPtStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_KOUDOURYOKU_UP), num, num+total);
			POINTS16 lvUpPlyPtExplain = new POINTS16((short)posX, (short)(posY));
			UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, lvUpPlyPtStr, 20, lvUpPlyPtExplain);
			layoutLabel.uiPivot = UIWidget.Pivot.Left;
			GameObject lvUpPlyPtLabelObj = UIManager.Instance.CreateLabel(layoutLabel, null);
			lvUpPlyPtLabelObj.transform.parent = objLvUpPanel.transform;
			posY += 26;
		}
		
		//コスト
		num = paramV.GetCostLimitUp(plaryerLv);
		if ( num > 0 ) {
			total = DataManager.GetVPlayer().CostLimit;
			string lvUpCostStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_COST_UP), num, num+total);
			POINTS16 lvUpCostExplain = new POINTS16((short)posX, (short)(posY));
			UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, lvUpCostStr, 20, lvUpCostExplain);
			layoutLabel.uiPivot = UIWidget.Pivot.Left;
			GameObject lvUpCostLabelObj = UIManager.Instance.CreateLabel(layoutLabel, null);
			lvUpCostLabelObj.transform.parent = objLvUpPanel.transform;
			posY += 26;
		}
		
		//友達
		num = paramV.GetFriendLimitUp(plaryerLv);
		if ( num > 0 ) {
			// Unlike the two lines above, this total comes from GetVFriend().NUM rather than a
			// player limit field.
			total = DataManager.GetVFriend().NUM;
			string lvUpFriendStr = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_FRIEND_UP), num, num+total);
			POINTS16 lvUpFriendExplain = new POINTS16((short)posX, (short)(posY));
			UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, lvUpFriendStr, 20, lvUpFriendExplain);
			layoutLabel.uiPivot = UIWidget.Pivot.Left;
			GameObject lvUpFriendLabelObj = UIManager.Instance.CreateLabel(layoutLabel, null);
			lvUpFriendLabelObj.transform.parent = objLvUpPanel.transform;
			posY += 26;
		}

		// Fixed position, so the recovery line sits at the same place however many lines were
		// added. The lowest possible increase line is at 655.
		posY = 707;

		//	体力回復
		//----------
		string str = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_KOUDOURYOKU_KAIFUKU));
		POINTS16 explain = new POINTS16((short)posX, (short)(posY));
		UILayoutLabel layoutLabel2 = new UILayoutLabel(UILayer.LAYER_MIDDLE, str, 20, explain);
		layoutLabel2.uiPivot = UIWidget.Pivot.Left;
		GameObject lvUpPlyPtLabelObj2 = UIManager.Instance.CreateLabel(layoutLabel2, null);
		lvUpPlyPtLabelObj2.transform.parent = objLvUpPanel.transform;
		//	------

	}

	void Update()
	{
		// Nothing runs before the slide-in has created the counters, or after the callback has
		// fired.
		if (isFinishSlideIn == false || isFinish == true)	return;

		FArrayLevelUserData lvInfo = DataManager.GetArrayLevelUser();
		// Experience at the current level's threshold; level 0 keeps 0 instead of asking
		// GetExperience(0).
		int lastExp = 0;
		if (DataManager.GetVPlayer().PlayerLevel != 0)
		{
			lastExp = (int)lvInfo.GetExperience(DataManager.GetVPlayer().PlayerLevel);
		}
		//	次のレベルに必要な経験値
		int nextLvlExp	= (int)lvInfo.GetExperience(DataManager.GetVPlayer().PlayerLevel + 1);
		// Share of the current level's span already covered. For example, with thresholds 100 and
		// 300 and NowNumber 50, the result is (200 - 50) / 200 = 0.75.
		float percent	= (float)((nextLvlExp - lastExp) - nextLvlLabel.NowNumber) / (float)(nextLvlExp - lastExp);

		if (isDispLvUp == false)
		{
			getExpGauge.value	= percent;
			SoundManager.Instance.PlaySE(E_SE.CMN_CNTUP, 0.5f);
		}
		else
		{
			getExpGauge.value = 1;
		}
		
		// On the first frame a level-up is reported, getExpLabel is flagged too, its number is
		// hidden, skipping is disabled and the panel is built. isDispLvUp stops the panel being
		// built again.
		if (nextLvlLabel.IsDoLevelUp == true && isDispLvUp == false)
		{
			getExpLabel.IsDoLevelUp = true;
			isDispLvUp = true;
			getExpLabel.SetIsDispNumber(false);
			getExpLabel.SetIsEnableSkip(false);
			SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);
			ShowLvUp();

		}

		// Closing the panel clears isDispLvUp, so the gauge follows NowNumber again. Both
		// thresholds are read fresh each frame, so they track the stored level.
		if (isDispLvUp == true && Input.GetMouseButtonDown(0))
		{
			Destroy(objLvUpPanel);
			isDispLvUp = false;
			
			nextLvlLabel.IsDoLevelUp = false;
			getExpLabel.IsDoLevelUp = false;
			
			nextLvlLabel.SetIsDispNumber(true);
			getExpLabel.SetIsDispNumber(true);

			nextLvlLabel.ReplaceString();
			getExpLabel.ReplaceString();
		}

		if(nextLvlLabel.IsFinishExp == true && isAddExp == false){
			isAddExp = true;
		}
		// Completion needs both counters idle and finished plus a set callback; isFinish then
		// blocks every later frame.
		if (getExpLabel != null 
		    && getExpLabel.IsAnimating == false
		    && nextLvlLabel != null 
		    && nextLvlLabel.IsAnimating == false
		    && getExpLabel.IsFinishExp == true
		    && nextLvlLabel.IsFinishExp == true
		    && isFinish == false
		    && callbackFunc != null)
		{
			Destroy(objLvUpPanel);
		    isFinish = true;
		    callbackFunc();
		}
	}
	
	private void OnDestroy()
	{
		Destroy(rootObj);
	}

}
