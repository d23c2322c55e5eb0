/*
 * Shows the haku and EXP earned in a battle on a panel that slides in, counts both up, then slides
 * out and reports back through a callback. Create builds the panel under rootObj and starts the
 * slide-in, whose end releases the haku counter. When Update sees that counter stop, it releases
 * the two EXP counters. While EXP counts, Update redraws the gauge each frame from the
 * remaining-EXP counter; on a level-up it updates the level digits and runs RankChangeAnimation,
 * which taps can stop or dismiss. Once every counter is done and a callback is set, the next tap
 * starts the slide-out, which destroys the panel and calls the callback.
 */
using UnityEngine;
using System;

/// <summary>
/// プレイヤーの取得したハクとEXPを表示する.
/// </summary>
public class ShowPlayerParam : MonoBehaviour 
{
    /// <summary>
    /// Horizontal offset added to every panel part's x position and used as the panel's start x;
    /// the slide-out target is its negative. It also serves as the base sprite width.
    /// </summary>
    const int BASE_POS_X = 540;

	/// <summary>
	/// Chooses which result manager ShowLvUp looks up on this GameObject for the level-up motion.
	/// </summary>
	public enum E_SCENE
	{
		NORMAL_BATTLE = 0,
		TRAINING_BATTLE,
	}

    public delegate void FinishPlayerParamAnimationCallbackFunc();
    /// <summary>
    /// Called after the slide-out finishes. While it is null, Update never enables the final tap,
    /// so the panel stays on screen.
    /// </summary>
    FinishPlayerParamAnimationCallbackFunc callbackFunc;

    /// <summary>
    /// プレイヤーのパラメータ表示完了時に呼ばれるコールバックを設定.
    /// </summary>
    /// <param name="func"></param>
    public void SetFinishPlayerParamAnimationCallbackFunc(FinishPlayerParamAnimationCallbackFunc func)
    {
        callbackFunc = func;
    }

	/// <summary>
	/// Parent of all panel parts; moved by both slide animations and destroyed when the slide-out
	/// ends.
	/// </summary>
	GameObject rootObj;
		
	// アニメーション用
	UICountNumber getGoldLabel;
	/// <summary>
	/// Counts the earned EXP; Update switches its level-up flag and number display during a
	/// level-up.
	/// </summary>
	UICountExpNumber getExpLabel;
	/// <summary>
	/// Counts the EXP still needed for the next level. Its NowNumber, PlayerLevel, IsDoLevelUp and
	/// IsFinishExp drive the gauge, the digits and the level-up handling.
	/// </summary>
	UICountExpNumber nextLvlLabel;
	UISlider getExpGauge;	
	/// <summary>
	/// Three digit sprites for the level beside the Lv mark, hundreds first. They are created in
	/// CreateGetExp and renamed in ShowLvUp.
	/// </summary>
	UISprite[] lvUISprite;
	
	/// <summary>
	/// Set the first time Update sees the haku counter stopped; it gates the whole EXP phase.
	/// </summary>
	bool isFinishHaku = false;
	/// <summary>
	/// Set when the EXP phase completes; it keeps the EXP block in Update from running again.
	/// </summary>
	bool isFinishExp = false;
	
	E_SCENE scene;
	
	uint getGold;
	uint getExp;
	
	/// <summary>
	/// True from the frame a level-up is detected until a tap after the rank animation dismisses
	/// it; the gauge is held full meanwhile.
	/// </summary>
	bool isDispLvUp = false;
	
	bool isAddExp = false;
	
	/// <summary>
	/// Gauge value before any EXP is added, held in place by Update until the haku count ends.
	/// </summary>
	float firstRatio = 0.0f;

	/// <summary>
	/// True while RankChangeAnimation plays and cleared by its finish callback. It blocks both
	/// dismissal of the level-up and completion of the panel.
	/// </summary>
	bool isAnimating = false;
		

	/// <summary>
	/// Set when everything has finished; the next tap consumes it and starts the slide-out.
	/// </summary>
	bool isEnabledNextState = false;

	RankChangeAnimation rankChangeAnimation;

	/// <summary>
	/// 生成.
	/// </summary>
	/// <param name="_getGold">Get gold.</param>
	/// <param name="_getExp">Get exp.</param>
	public void Create(uint _getGold, uint _getExp, E_SCENE _scene = 0)
	{
		scene = _scene;

		getGold = _getGold;
		getExp = _getExp;

		// Reuses a RankChangeAnimation already on this GameObject or adds one, so repeated Create
		// calls do not stack components.
		rankChangeAnimation = gameObject.GetComponent<RankChangeAnimation>();
		if (rankChangeAnimation == null)
		{
			rankChangeAnimation = gameObject.AddComponent<RankChangeAnimation>();
		}

        // Registering the finish callback lets FinishRankChangeAnimation clear isAnimating when
        // the animation ends.
        rankChangeAnimation.SetFinishRankChangeAnimation(FinishRankChangeAnimation);
		rankChangeAnimation.Init(RankChangeAnimation.E_TYPE.NORMAL);
		
		rootObj = new GameObject("PlayerParamObj");
		
		// 底
		int basePosX = 0;
		int basePosY = 200;
        int baseWidth = BASE_POS_X;
		int baseHeight = 200;
		UILayoutSprite baseLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_gurade_base", baseWidth, baseHeight, 540, 169, true);
		baseLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject baseObj = UIManager.Instance.CreateSprite(baseLayout, null, UISprite.Type.Sliced);
		UISprite baseSprite = baseObj.GetComponent<UISprite>();
		baseSprite.alpha = 0.75f;
		
		// rootObj takes the base sprite's parent, and the base becomes rootObj's child. Moving
		// rootObj therefore carries the base and every part created afterwards.
		rootObj.transform.parent = baseObj.transform.parent;
		rootObj.transform.localPosition = UIManager.ScreenToWorldPoint(BASE_POS_X, 200);
		rootObj.transform.localScale = Vector3.one;
		
		baseObj.transform.parent = rootObj.transform;

		
		CreateGetHaku(_getGold);
		CreateGetExp(_getExp);
		
		// The panel slides from screen x 540 to x 0 over 0.1 seconds. When it arrives,
		// FinishParamBaseSlideIn is invoked by name and lets the haku count start.
		Vector3 toVec = UIManager.ScreenToWorldPoint(basePosX, basePosY);
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 
		                                                                  0.1f, toVec, this, "FinishParamBaseSlideIn");
		
		UIAnimeManager.Instance.RequestAnime(rootObj, param);
		
	}
	

    private void CreateGetHaku(uint _getGold)
    {
        bool hakusyokuFlag = false;
		// 白色
		if (hakusyokuFlag)
		{	
			int hakuPrtPosX = BASE_POS_X + 298;
			int hakuPrtPosY = 190;
			
			UILayoutSprite hakuPrtLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_1nare_base", hakuPrtPosX, hakuPrtPosY, false);
			hakuPrtLayout.uiPivot = UIWidget.Pivot.TopLeft;
			hakuPrtLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject hakuPrtObj = UIManager.Instance.CreateSprite(hakuPrtLayout, null, UISprite.Type.Sliced);
			UISprite hakuPrtSprite = hakuPrtObj.GetComponent<UISprite>();
			hakuPrtSprite.color = new Color(0.243137255f ,0.145098039f ,0f );
			
			UIManager.RelateParentChild(rootObj, hakuPrtObj, false);
			
			int kiikiLabelPosX = BASE_POS_X + 330;
			int kiikiLabelPosY = 203;
			
			UILayoutLabel kiikiLabelLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_BONUS_05), 18,
			                                                   kiikiLabelPosX, kiikiLabelPosY);
			kiikiLabelLayout.uiPivot = UIWidget.Pivot.Left;
			GameObject kiikiLabelObj = UIManager.Instance.CreateLabel(kiikiLabelLayout, null);
			UILabel kiikiLabel = kiikiLabelObj.GetComponent<UILabel>();
			kiikiLabel.color = new Color(225, 255, 0);
			
			UIManager.RelateParentChild(rootObj, kiikiLabelObj, false);
		} // if (hakusyokuFlag)
		
		
		// 「はくを入手」
		int hakuMidasiPosX = BASE_POS_X + 37;
		int hakuMidasiPosY = 213;
		
		UILayoutSprite hakuMidasiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", hakuMidasiPosX, hakuMidasiPosY,
		                                                     466, 44, true);
		hakuMidasiLayout.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject hakuMidasiObj = UIManager.Instance.CreateSprite(hakuMidasiLayout, null, UISprite.Type.Sliced);		
		UIManager.RelateParentChild(rootObj, hakuMidasiObj, false);
		
		int hakuLabelPosX = BASE_POS_X + 91;
		int hakuLabelPosY = 235;
		UILayoutLabel hakuLabelLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_HAKU), 24,
		                                                  hakuLabelPosX, hakuLabelPosY);
		hakuLabelLayout.uiPivot = UIWidget.Pivot.Left;
		
		GameObject hakuLabelObj = UIManager.Instance.CreateLabel(hakuLabelLayout, null);
		UILabel hakuLabel = hakuLabelObj.GetComponent<UILabel>();
		hakuLabel.color = new Color(0.6745098f ,0.156862751f ,0f );
		UIManager.RelateParentChild(rootObj, hakuLabelObj, false);
		
		int getHakuPosX = BASE_POS_X + 464;
		int getHakuPosY = 235;
		// Counter label starting at 0 and counting over 1 second, right-aligned at the panel's
		// right edge.
		UILayoutCounterLabel getHakuLayout = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, 0, 24, true, false,
		                                                              getHakuPosX, getHakuPosY);
		getHakuLayout.uiPivot = UIWidget.Pivot.Right;
		getHakuLayout.AnimeTime = 1.0f;
		
		GameObject getHakuLabelObj = UIManager.Instance.CreateCounterLabel(getHakuLayout, null);	
		UIManager.RelateParentChild(rootObj, getHakuLabelObj, false);
		
		UILabel getHakuLabel = getHakuLabelObj.GetComponentInChildren<UILabel>();
		getHakuLabel.color = UIManager.Instance.defaultBlack;
		// SetNumber gives the target amount. FinishParamBaseSlideIn later clears this counter's
		// IsWait flag, and Update plays the count-up sound while it animates.
		getGoldLabel = getHakuLabelObj.GetComponent<UICountNumber>();
		getGoldLabel.SetNumber(_getGold, true);
	}
	
	private void CreateGetExp(uint _getExp)
	{
		// 「経験値を取得」
		int expMidasiposX = BASE_POS_X + 37;
		int expMidasiPosY = 260;
		
		UILayoutSprite expMidasiLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_midasi", expMidasiposX, expMidasiPosY, 
		                                                    466, 44, true);
		expMidasiLayout.uiPivot = UIWidget.Pivot.TopLeft;
		
		GameObject expMidasiObj = UIManager.Instance.CreateSprite(expMidasiLayout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(rootObj, expMidasiObj, false);
			
		int expLabelPosX = BASE_POS_X + 91;
		int expLabelPosY = 282;
		UILayoutLabel expLabelLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_EXP), 24,
		                                                 expLabelPosX, expLabelPosY);
		expLabelLayout.uiPivot = UIWidget.Pivot.Left;
		GameObject expLabelObj = UIManager.Instance.CreateLabel(expLabelLayout, null);
		UIManager.RelateParentChild(rootObj, expLabelObj, false);
		UILabel expLabel = expLabelObj.GetComponent<UILabel>();
		expLabel.color = new Color(0.6745098f ,0.156862751f ,0f );

		// 「次の誠士官レベルまで」
		int nextUserLvlLabelPosX = BASE_POS_X + 224;
		int nextUserLvlLabelPosY = 347;
		UILayoutLabel nextUserLvlLabelLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, SysMsgManager.GetMsg(E_SYS_MSG.NEXT_USER_LEVEL), 20,
		                                                         nextUserLvlLabelPosX, nextUserLvlLabelPosY);
		nextUserLvlLabelLayout.uiPivot = UIWidget.Pivot.Left;
		GameObject nextUserLvlLabelObj = UIManager.Instance.CreateLabel(nextUserLvlLabelLayout, null);
		UILabel nextUserLvlLabel = nextUserLvlLabelObj.GetComponent<UILabel>();
		nextUserLvlLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(rootObj, nextUserLvlLabelObj, false);
		
      	int lvSpritePosX = BASE_POS_X + 91;
        int lvSpritePosY = 331;
		UILayoutSprite lvSpriteLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "res_stetas_lv", lvSpritePosX, lvSpritePosY, false);
		lvSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject lvSpriteObj = UIManager.Instance.CreateSprite(lvSpriteLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObj, lvSpriteObj, false);

        int daniSpritePosX = BASE_POS_X + 106;
        int daniSpritePosY = 333;
		UILayoutSprite daniSpriteLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "res_stetas_dani", daniSpritePosX, daniSpritePosY, false);
		daniSpriteLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject daniSpriteObj = UIManager.Instance.CreateSprite(daniSpriteLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(rootObj, daniSpriteObj, false);
		
		// レベルの画像を生成
		int numberValue = DataManager.GetVBattle().LevelBefore + 1;
		int divideValue = 100;
		int lvBaseNumPosX = BASE_POS_X + 151;
		int lvBaseNumPosY = 336;
		int numImageWidth = 22;
		int numImageHeight = 22;
		int imageInterval = 13;
		
		lvUISprite = new UISprite[3];
		
		bool dispZero = false;
		
		for (int i = 0; i < 3; ++i)
		{
			int oneNumber = numberValue / divideValue;
			
			UILayoutSprite lvNumLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_status_num_" + string.Format("{0:00}", oneNumber), 
		                                                                      lvBaseNumPosX + (i * imageInterval), lvBaseNumPosY, 
		                                                                      numImageWidth, numImageHeight, true);
			lvNumLayout.uiPivot = UIWidget.Pivot.TopLeft;
			
			GameObject oneNumObj = UIManager.Instance.CreateSprite(lvNumLayout, null, UISprite.Type.Simple);
			
			lvUISprite[i] = oneNumObj.GetComponent<UISprite>();
			UIManager.RelateParentChild(rootObj, oneNumObj, false);
            if (oneNumber == 0 && dispZero == false)
            {
                oneNumObj.SetActive(false);
            }
            else
            {
                dispZero = true;
                oneNumObj.SetActive(true);
            }

			numberValue -= oneNumber * divideValue;
			divideValue /= 10;
			
		}

		// 取得EXP
		
		int expPosX = BASE_POS_X + 464;
		int expPosY = 282;
		UILayoutCounterLabel expLayout = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, 0, 24, true, false,
		                                                          expPosX, expPosY);
		expLayout.uiPivot = UIWidget.Pivot.Right;
		expLayout.AnimeTime = 1.0f;
		GameObject expObj = UIManager.Instance.CreateCounterExpLabel(expLayout, null);	
		
		getExpLabel = expObj.GetComponent<UICountExpNumber>();
		
		// Both EXP counters start from the same earned amount. Update waits for each one's
		// IsFinishExp and IsAnimating before the panel can close.
		getExpLabel.InitPlayerExp(_getExp, true, true);
		
		UILabel expValLabel = expObj.GetComponentInChildren<UILabel>();
		expValLabel.color = UIManager.Instance.defaultBlack;
		
		UIManager.RelateParentChild(rootObj, expObj, false);
		
		// 経験値ゲージ
        int expGaugePosX = BASE_POS_X + 88;
        int expGaugePosY = 305;
		int expGaugeWidth = 364;
		int expGaugeHeight = 20;
		UILayoutGauge expGaugeLayout = new UILayoutGauge(UILayer.LAYER_MIDDLE, "com_bar_exp",
		                                                 "com_bar_exp_fr",
		                                                 expGaugePosX, expGaugePosY,
		                                                 expGaugeWidth, expGaugeHeight);
		expGaugeLayout.uiPivot = UIWidget.Pivot.TopLeft;
		expGaugeLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject expGaugeObj = UIManager.Instance.CreateGauge(
			expGaugeLayout, null, UISprite.Type.Sliced, false, false, false, true);
		
		UISprite[] sprites = expGaugeObj.GetComponentsInChildren<UISprite>();
		
		// Only the child named Foreground is tinted, so the frame keeps its own colour.
		for (int i = 0; i < sprites.Length; ++i)
		{
			if (sprites[i].gameObject.name == "Foreground")
			{
				sprites[i].color = new Color(1.0f, 0.7764706f, 0.2352941f);
			}
		}
		
		// The slider must be fetched before SetExpGaugeValue, which writes to it and records
		// firstRatio.
		getExpGauge = expGaugeObj.GetComponent<UISlider>();
		
		// 経験値バーの値を更新
		SetExpGaugeValue();
		
		UIManager.RelateParentChild(rootObj, expGaugeObj, false);
		
		
		// 次のレベルまでに必要なEXP
		int needExpPosX = BASE_POS_X + 464;
		int needExpPosY = 347;
		// Need EXP is the experience total for LevelBefore + 1 (capped at level 998) minus
		// ExperienceBefore. With a total of 200 and 150 already held, the label starts at 50.
		ushort nextLevel = (ushort)Math.Min(DataManager.GetVBattle().LevelBefore + 1, 998);
		uint nextLevelExp = DataManager.GetArrayLevelUser().GetExperience(nextLevel);
		uint minNeedExp = (uint)(nextLevelExp - DataManager.GetVBattle().ExperienceBefore);
		UILayoutCounterLabel needExpLayout = new UILayoutCounterLabel(UILayer.LAYER_MIDDLE, (Int32)minNeedExp, 20, true, false,
		                                                              needExpPosX, needExpPosY);
		needExpLayout.uiPivot = UIWidget.Pivot.Right;
		needExpLayout.AnimeTime = 1.0f;
		GameObject needExpObj = UIManager.Instance.CreateCounterExpLabel(needExpLayout, null);	
		
		nextLvlLabel = needExpObj.GetComponent<UICountExpNumber>();
		
		nextLvlLabel.InitPlayerExp(_getExp, false, true);
		
		UILabel needExpValLabel = needExpObj.GetComponentInChildren<UILabel>();
		needExpValLabel.color = UIManager.Instance.defaultBlack;
		
		UIManager.RelateParentChild(rootObj, needExpObj, false);
		// The text is set directly to that starting need value once setup is done.
		needExpValLabel.text = minNeedExp.ToString();
	}

	/// <summary>
	/// 経験値バーの値を更新する.
	/// </summary>
	private void SetExpGaugeValue()
	{
		FArrayLevelUserData arrayLeveluser = DataManager.GetArrayLevelUser();
		int fromLevel = (Int32)arrayLeveluser.GetExperience(DataManager.GetVBattle().LevelBefore);
		int toLevel = (UInt16)Math.Min(DataManager.GetVBattle().LevelBefore + 1, 998);
		int nextLevel = (Int32)arrayLeveluser.GetExperience(toLevel);
		// Fraction of progress through the current level. With level totals 100 and 200 and 150
		// held, (150 - 100) / (200 - 100) = 0.5.
		float ratio = (float)(DataManager.GetVBattle().ExperienceBefore - fromLevel) / (nextLevel - fromLevel);
		getExpGauge.value = ratio;
		firstRatio = ratio;
	}
		
	/// <summary>
	/// Invoked by name when the slide-in ends; clearing IsWait lets the haku count begin.
	/// </summary>
	private void FinishParamBaseSlideIn()
	{
		getGoldLabel.IsWait = false;
	}
	
	private void StartSlideOut()
	{
		// Slides the panel to screen x -540 over 0.1 seconds; FinishParamBaseSlideOut then runs by
		// name.
		Vector3 toVec = UIManager.ScreenToWorldPoint(0 - BASE_POS_X, 200);
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 
		                                                                  0.1f, toVec, this, "FinishParamBaseSlideOut");
		
		UIAnimeManager.Instance.RequestAnime(rootObj, param);
	}

	private void FinishParamBaseSlideOut()
	{
	
		// Destroying rootObj removes every panel part before the owner is told the display is
		// done.
		Destroy(rootObj);
        if (callbackFunc != null)
        {
            callbackFunc();
        }
	}
	
	/// <summary>
	/// ハクのアニメーションが終了した.
	/// </summary>
	private void FinishGetGold()
	{
		// Called from Update once the haku count stops, so EXP counting always follows haku.
		getExpLabel.IsWait = false;
		nextLvlLabel.IsWait = false;
		
	}	

	
	/// <summary>
	/// レベルが変動して表示します.
	/// </summary>
	void ShowLvUp()
	{
		// Any value other than NORMAL_BATTLE uses TrainingBattleResultManager. Either manager is
		// fetched from this same GameObject.
		if(scene == E_SCENE.NORMAL_BATTLE)
		{
			BattleResultUIManager mgr = gameObject.GetComponent<BattleResultUIManager>();
			mgr.ChangeToTenkoJumpMotion();
		}
		else
		{
			TrainingBattleResultManager mgr = gameObject.GetComponent<TrainingBattleResultManager>();
			mgr.ChangeToTenkoJumpMotion();
		}

		// Same digit split as in CreateGetExp, using the need counter's PlayerLevel + 1. The three
		// existing sprites are renamed rather than new ones created.
		int numberValue = nextLvlLabel.PlayerLevel + 1;
		int divideValue = 100;
		bool dispZero = false;
		
		for (int i = 0; i < 3; ++i)
		{
			int oneNumber = numberValue / divideValue;
			
			lvUISprite[i].spriteName = "com_status_num_" + string.Format("{0:00}", oneNumber);

            if (oneNumber == 0 && dispZero == false)
            {
                lvUISprite[i].gameObject.SetActive(false);
            }
            else
            {
                dispZero = true;
                lvUISprite[i].gameObject.SetActive(true);
            }

			numberValue -= oneNumber * divideValue;
			divideValue /= 10;
		}

        // Starts the rank change display for the counter's PlayerLevel; when it ends,
        // FinishRankChangeAnimation runs.
        rankChangeAnimation.Create(nextLvlLabel.PlayerLevel);
		
	}

    /// <summary>
    /// Clearing isAnimating lets the next tap dismiss the level-up and allows the panel to
    /// complete.
    /// </summary>
    void FinishRankChangeAnimation()
    {
        isAnimating = false;
    }


	/// <summary>
	/// 経験値バーの更新.
	/// </summary>
	void Update () 
	{
		// Haku
		if (getGoldLabel != null && getGoldLabel.IsAnimating && getGold > 0)
		{
			// The count-up sound is requested every frame while the haku counter animates, and
			// skipped when no haku was earned.
			SoundManager.Instance.PlaySE(E_SE.CMN_CNTUP, 0.5f);
		}
		
		// Runs once: the first frame the haku counter is not animating marks haku done and
		// releases the EXP counters.
		if (!isFinishHaku && getGoldLabel != null && getGoldLabel.IsAnimating == false) 
		{
			isFinishHaku = true;
			FinishGetGold();
		}
		
		// Until then the gauge is pinned at its starting ratio.
		if (!isFinishHaku)
		{
			getExpGauge.value = firstRatio;
		}


		if(isFinishHaku && isFinishExp == false)
		{
			// ファイルから必要経験値を取得する.
			FArrayLevelUserData arrayLeveluser = DataManager.GetArrayLevelUser();
			// fromLevel stays 0 while the player's level is 0; otherwise it is the experience
			// total for the need counter's PlayerLevel. toLevel is that level plus one, capped at
			// 998.
			int fromLevel = 0;
			if(DataManager.GetVPlayer().PlayerLevel != 0)
			{
				fromLevel = (Int32)arrayLeveluser.GetExperience(nextLvlLabel.PlayerLevel);
			}

			// 今回取得した経験値の増え方を見る為に次のレベルを取得.
			int toLevel = (UInt16)Math.Min(nextLvlLabel.PlayerLevel + 1, 998);
			
			// 次のレベルの必要ポイント.
			uint nextLevel = arrayLeveluser.GetExperience(toLevel);
			
			// 経験値ゲージの調整.
			float ratio = (float)(nextLevel - fromLevel - nextLvlLabel.NowNumber) / (nextLevel - fromLevel);
			
			// The ratio is (next - from - NowNumber) / (next - from), where NowNumber is the need
			// counter's current value. With totals 100 and 200 and 30 still needed, this gives 70
			// / 100 = 0.7. During a level-up display the gauge is held full instead.
			if(isDispLvUp == false)
			{
				getExpGauge.value = ratio;
				
				if(getExp > 0)
				{
					SoundManager.Instance.PlaySE(E_SE.CMN_CNTUP, 0.5f);
				}
				
			}
			else
			{
				getExpGauge.value = 1.0f;
			}

			// Each IsDoLevelUp is taken once: the earned counter's number is hidden, skipping is
			// disabled, the level-up sound plays and isAnimating is set before ShowLvUp starts the
			// rank animation.
			if(nextLvlLabel.IsDoLevelUp && isDispLvUp == false)
			{
				getExpLabel.IsDoLevelUp = true;
				isDispLvUp = true;
				getExpLabel.SetIsDispNumber(false);
				getExpLabel.SetIsEnableSkip(false);
				SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);
				isAnimating = true;
				ShowLvUp();
			}
			else if (isAnimating)
			{
				// The rank animation is advanced from here each frame while isAnimating holds.
				rankChangeAnimation.OnUpdate();
			}

			// A tap after the animation has ended destroys it, clears the level-up flags on both
			// counters and shows their numbers again. A further IsDoLevelUp can then be handled.
			if(isDispLvUp && Input.GetMouseButtonDown(0) && (isAnimating == false))
			{
				rankChangeAnimation.Destroy();
				
				isDispLvUp = false;
				nextLvlLabel.IsDoLevelUp = false;
				getExpLabel.IsDoLevelUp = false;
				nextLvlLabel.SetIsDispNumber(true);
				getExpLabel.SetIsDispNumber(true);
				nextLvlLabel.ReplaceString();
				getExpLabel.ReplaceString();
			}
            else if (isDispLvUp == true && Input.GetMouseButtonDown(0) == true && isAnimating == true)
            {
                // A tap while the animation still plays only forces it to stop; dismissal still
                // waits for isAnimating to clear.
                rankChangeAnimation.ForceStopAnime();
            }


			
			if(nextLvlLabel.IsFinishExp && !isAddExp)
			{
				isAddExp = true;
			}
			
			// Completion needs no rank animation running, both EXP counters stopped and finished,
			// and a callback set. It fires once, because isFinishExp then keeps this block from
			// running.
			if (false == isAnimating &&
			    getExpLabel != null && !getExpLabel.IsAnimating &&
				nextLvlLabel != null && !nextLvlLabel.IsAnimating &&
				getExpLabel.IsFinishExp &&
				nextLvlLabel.IsFinishExp &&
				false == isFinishExp && null != callbackFunc)
			{
				isEnabledNextState = true;
				
				isFinishExp = true;
			}
		}

		// This check sits outside the EXP block so the closing tap still works after isFinishExp
		// is set. The rank animation is destroyed before the slide-out starts.
		if(isEnabledNextState && Input.GetMouseButtonDown(0))
		{
			isEnabledNextState = false;
			
			rankChangeAnimation.Destroy();
			
			StartSlideOut();
		}

	}
}
