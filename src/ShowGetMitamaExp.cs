/*
 * Shows the post-battle mitama experience panel: one row per battle member with a mitama, each row
 * holding a portrait, name, level, experience gauge and a counting label, under a title with the
 * total mitama experience. Create builds everything under rootObj, laid out to the right, and
 * slides it in. FinishMitamaExpSlideIn then releases the counters. From then on, Update redraws
 * each gauge from its counter, shows level-up badges and plays sounds until every counter
 * finishes. A tap after that slides the panel and badges out, destroys them and calls the callback
 * set by SetFinishMitamaExpAnimation.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowGetMitamaExp : MenuBase
{
	public delegate void FinishMitamaExpAnimation();
	/// <summary>
	/// Invoked at the end of the slide-out, after rootObj and the level-up badges are destroyed.
	/// </summary>
	FinishMitamaExpAnimation callbackFunc = null;
	/// <summary>
	/// Total mitama experience from the battle record. It is shown in the title counter and passed
	/// to every row counter, and the count-up sound never plays when it is 0.
	/// </summary>
	uint getExp;
	/// <summary>
	/// Parent of every row and title widget, so moving it slides the whole panel and destroying it
	/// removes them all.
	/// </summary>
	GameObject rootObj = null;
	/// <summary>
	/// This and the per-row arrays below are indexed by row, in the order GetDeckMitamaID returns.
	/// </summary>
	UISlider[] getExpGaugeMitama = null;
	UICountExpNumber[] nextLvlMitamaLabel = null;
	UICountNumber getExpLabel = null;
	GameObject[] objLevelLabel = null;
	/// <summary>
	/// Level-up badges are not created under rootObj, so they are animated and destroyed
	/// separately.
	/// </summary>
	GameObject[] objLevelUpSprite = null;
	/// <summary>
	/// Set per row when a badge is shown for a level-up, and cleared once the counter text has been
	/// refreshed.
	/// </summary>
	bool[] isDispLvUpMitama = null;
	/// <summary>
	/// isFinishSlideIn gates the counting in Update, and isFinishAnimation stops that work once all
	/// counters finish.
	/// </summary>
	bool isFinishSlideIn = false;
	bool isFinishAnimation = false;
	/// <summary>
	/// Each of these two limits its sound to one play per Update pass across all rows.
	/// </summary>
	bool isPlayCntUpSE = false;
	bool isPlayLvUpSE = false;
	/// <summary>
	/// Set when every counter has finished; a tap then starts the slide-out.
	/// </summary>
	bool isEnabledNextState = false;
	Vector3 toPos = Vector3.one;
	int[] mitamaDeckID = null;
	/// <summary>
	/// Added to the X of every widget in the panel and used as rootObj's start X in CreateTitle.
	/// The slide-in moves rootObj to X 0.
	/// </summary>
	int initPosX = 540;
	/// <summary>
	/// Gauge fill at the before-battle experience, held until the slide-in ends.
	/// </summary>
	float[] firstRatio = null;
	/// <summary>
	/// Maps each row to its battle member slot (0 to 3), used for the before and after level and
	/// experience lookups.
	/// </summary>
	int[] memberIndex = null;
	/// <summary>
	/// Optional sprites from the caller, moved under rootObj once the slide-in ends so they leave
	/// and are destroyed with the panel.
	/// </summary>
	List<GameObject> titleSpr = null;

	public void SetFinishMitamaExpAnimation( FinishMitamaExpAnimation func )
	{
		this.callbackFunc = func;
	}


	/// <summary>
	/// Sizes every per-row array from GetDeckMitamaID, which also fills memberIndex, so that call
	/// must come first. CreateTitle must run before the row loop because it places rootObj in the
	/// hierarchy and sets its start position.
	/// </summary>
	public void Create(uint _getExp, List<GameObject> _titleSpr = null )
	{
		this.titleSpr = _titleSpr;
		//経験値のセット
		this.getExp = DataManager.GetVBattle()
			.GetExperienceMitama;


		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();

		this.rootObj = new GameObject("GetExpMitamaBase");

		this.mitamaDeckID = this.GetDeckMitamaID();
		this.getExpGaugeMitama = new UISlider[this.mitamaDeckID.Length];
		this.firstRatio = new float[this.mitamaDeckID.Length];
		this.nextLvlMitamaLabel = new UICountExpNumber[this.mitamaDeckID.Length];
		this.objLevelLabel = new GameObject[this.mitamaDeckID.Length];
		this.objLevelUpSprite = new GameObject[this.mitamaDeckID.Length];
		this.isDispLvUpMitama = new bool[this.mitamaDeckID.Length];
		for (int index = 0; index < this.mitamaDeckID.Length; index++) {
			this.isDispLvUpMitama[index] = false;
		}

		this.CreateTitle();

		// Each row sits 108 below the previous one. For example, row 2's frame top is at 284 + 2 *
		// 108 = 500, and every widget in the row adds the same index * 108.
		for (int index = 0; index < this.mitamaDeckID.Length; index++) {
			//装備枠
			int sprBaseHeight = 108;
			int sprBaseX = initPosX + 21;
			int sprBaseY = 284;
			UILayoutSprite attrFaceConfig = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"com_prt_friend_base",
				sprBaseX,
				sprBaseY + index * sprBaseHeight,
				500,
				108);
			attrFaceConfig.uiPivot = UIWidget.Pivot.TopLeft;
			attrFaceConfig.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			GameObject attrFaceObj = UIManager.Instance
				.CreateSprite(attrFaceConfig,null,UISprite.Type.Sliced);

			// The row frame is tinted with the colour FriendUtil gives for this mitama ID.
			Color attrColor =FriendUtil.GetAttrColor( this.mitamaDeckID[index]);
			var sprAttr = attrFaceObj.GetComponent<UISprite>();
			sprAttr.color = attrColor;
			UIManager.RelateParentChild(this.rootObj, attrFaceObj);
			//下部情報
			int sprSubBaseX = initPosX + 33;
			int sprSubBaseY = 296;
			UILayoutSprite subInfo = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				"com_prt_friend_base_01",
				sprSubBaseX,
				sprSubBaseY + index * sprBaseHeight,
				476,
				44);
			subInfo.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			subInfo.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject subBase = UIManager.Instance.CreateSprite(
				subInfo,
				null,UISprite.Type.Sliced);
			UIManager.RelateParentChild(
				this.rootObj,
				subBase); 
			//御魂画像
			int mitamaImgX = initPosX + 37;
			int mitamaImgY = 295;
			int mitamaImgWidth = 94;
			int mitamaImgHeight = 94;
			string spriteName = MitamaUtil
					.GetMitama_S_FileName(mitamaDeckID[index]);

			UILayoutSprite typeConfig = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				spriteName,
				mitamaImgX,
				mitamaImgY + sprBaseHeight * index,
				mitamaImgWidth,
				mitamaImgHeight
			);
			typeConfig.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(spriteName);
			typeConfig.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject typeObj = UIManager.Instance.CreateSprite(typeConfig);
			UIManager.RelateParentChild(this.rootObj, typeObj);
			//属性枠
			int mitamaImgXFrame = initPosX + 32;
			int mitamaImgYFrame = 290;
			int mitamaImgWidthFrame = 104;
			int mitamaImgHeightFrame = 104;
			UILayoutSprite typeFrameConfig = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				MitamaUtil.GetMitamaAttributeFrame(this.mitamaDeckID[index]),
				mitamaImgXFrame,
				mitamaImgYFrame + sprBaseHeight * index,
				mitamaImgWidthFrame,
				mitamaImgHeightFrame,
				true
			);
			typeFrameConfig.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject typeobjFrame = UIManager.Instance.CreateSprite(typeFrameConfig);
			UIManager.RelateParentChild(this.rootObj, typeobjFrame);
			//レアリティ
			int rarityX = initPosX + 37;
			int rarityY = 295;
			string rarityTxt = MitamaUtil.GetRarityMarkSpriteName(mitamaDeckID[index]);
			UILayoutSprite rarityConfig = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,
				rarityTxt,
				rarityX+1,
				rarityY + sprBaseHeight * index+1,
				28,
				28,
				true
			);
			rarityConfig.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject rarityobj = UIManager.Instance.CreateSprite(rarityConfig);
			UIManager.RelateParentChild(this.rootObj, rarityobj);
			//御魂名
			short nameX = (short)(initPosX + 132);
			short nameY = 316;
			UILayoutLabel mitamaName = new UILayoutLabel(
				UILayer.LAYER_MIDDLE,
				arrayMitama.GetName(this.mitamaDeckID[index]),
				18,
				new POINTS16(
					nameX,
					(short)(nameY + index * sprBaseHeight)
				)
			);
			mitamaName.uiPivot = UIWidget.Pivot.Left;
			GameObject nameObj = UIManager.Instance.CreateLabel(
				mitamaName
			);
			UILabel label = nameObj.GetComponent<UILabel>();
			label.color = UIManager.Instance.defaultBlack;
			UIManager.RelateParentChild(
				this.rootObj,
				nameObj
			);
			//現在のレベル取得
			VMitama[] mitamaList =
				MitamaUtil.GetDeckMitama(
				DataManager.GetVPlayer().LastUsedDeckID);
			int level = 1;
			for (int k =0;k<mitamaList.Length;k++) {
				if (mitamaList[k] != null)
				{
					if (mitamaList[k].MitamaID == mitamaDeckID[index])
					{
						level = mitamaList[k].MitamaLevel;
					}
				}
			}
			// The level shown is the member's before-battle level from the battle record, so the
			// animation can raise it later.
			level =DataManager.GetVBattle().MemberBeforeLevel(memberIndex[index]);
			//現在のレベル
			short levelX = (short)(initPosX + 500);
			short levelY = 316;
			UILayoutLabel mitamaLevelLabel = new UILayoutLabel(
				UILayer.LAYER_MIDDLE,
				SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) +
				MitamaUtil.GetLevelString((MitamaLevel)level),
				18,
				new POINTS16(
					levelX,
					(short)(levelY + index * sprBaseHeight)
				)
			);
			// The right pivot ends the level text at X initPosX + 500, the same right edge as the
			// experience counter below it.
			mitamaLevelLabel.uiPivot = UIWidget.Pivot.Right;
			this.objLevelLabel[index] = UIManager.Instance.CreateLabel(
				mitamaLevelLabel
			);
			UILabel levelLabel = this.objLevelLabel[index].GetComponent<UILabel>();
			levelLabel.color = UIManager.Instance.defaultBlack;

			UIManager.RelateParentChild(
				this.rootObj,
				this.objLevelLabel[index]
			);
			//結び上げマスク
			int nlvMaskX = initPosX + 127;
			int nlvMaskY = 353;
			int nlvMaskWidth = 378;
			int nlvMaskHeight = 26;
			UILayoutSprite nlvMaskConfig = new UILayoutSprite(
				UILayer.LAYER_MIDDLE,//ブレンド使ってる用
				"fadeMask",
				nlvMaskX,
				nlvMaskY + index * sprBaseHeight,
				nlvMaskWidth,
				nlvMaskHeight,
				true
			);
			nlvMaskConfig.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject nlvObj = UIManager.Instance.CreateSprite(nlvMaskConfig);
			UIManager.RelateParentChild(
				this.rootObj,
				nlvObj);
			// A white fade mask at 0.15 alpha sits behind the next-level caption and counter.
			UISprite nlvSpr =nlvObj.GetComponent<UISprite>();
			nlvSpr.color = Color.white;
			nlvSpr.alpha = 0.15f;
			//ネクストレベルラベル
			int nlvX = initPosX + 266;
			int nlvY = 366;
			UILayoutLabel nlvConfig = new UILayoutLabel(
				UILayer.LAYER_MIDDLE,
				SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_NEXT_LEVEL),
				18,
				nlvX,
				nlvY + index * sprBaseHeight);
			nlvConfig.uiPivot = UIWidget.Pivot.Right;
			GameObject nlvLabelObj = UIManager.Instance.CreateLabel(nlvConfig);
			UILabel nlvLabel = nlvLabelObj.GetComponent<UILabel>();
			nlvLabel.color = UIManager.Instance.defaultWhite;

			UIManager.RelateParentChild(
				rootObj,
				nlvLabelObj
			);

			//人物成長ゲージスプライトスライス作成
			int growM_X = initPosX + 132;
			int growM_Y = 335;
			int growM_W = 368;
			int growM_H = 15;
			UILayoutGauge growXConfig = new UILayoutGauge(
				UILayer.LAYER_MIDDLE,
				"com_bar_exp",
				"com_bar_exp_fr", //バー_経験値
				growM_X,
				growM_Y + index * sprBaseHeight,
				growM_W,
				growM_H
			);
			growXConfig.uiPivot = UIWidget.Pivot.TopLeft;
			growXConfig.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			GameObject gM_Obj = UIManager.Instance.CreateGauge(growXConfig, null, UISprite.Type.Sliced, false, false, false, true);

			// Only the child named Foreground, the fill, is tinted orange; the frame keeps its
			// colour.
			var sliders = gM_Obj.GetComponentsInChildren<UISprite>();

			for (int cnt = 0; cnt < sliders.Length; cnt++) {
				if (sliders[cnt].gameObject.name == "Foreground") {
					sliders[cnt].color = new Color(1f, 0.7764706f, 0.23529412f);
				}
			}
			this.getExpGaugeMitama[index] = gM_Obj.GetComponent<UISlider>();
			// Must follow storing the slider, because CalcFirstGaugeRatio writes into
			// getExpGaugeMitama[index].
			CalcFirstGaugeRatio(index);
			UIManager.RelateParentChild(
				rootObj,
				gM_Obj
			);

			//数字出力
			int nlvLabel_X = initPosX + 500;
			int nlvLabel_Y = 366;
			UILayoutCounterLabel nlfLabelConfig = new UILayoutCounterLabel(
				UILayer.LAYER_MIDDLE,
				0,
				18,
				true,
				false,
				nlvLabel_X,
				nlvLabel_Y + index * sprBaseHeight
				);
			nlfLabelConfig.uiPivot = UIWidget.Pivot.Right;
			GameObject nextLabelObj = UIManager.Instance.CreateCounterExpLabel(nlfLabelConfig);
			UILabel countLabel = nextLabelObj.GetComponentInChildren<UILabel>();
			countLabel.color = UIManager.Instance.defaultWhite;

			this.nextLvlMitamaLabel[index] = nextLabelObj.GetComponent<UICountExpNumber>();

			// The counter is initialised with the member's before and after experience and the
			// total. Update reads its NowNumber as the experience still needed for the next level
			// when filling the gauge.
			ushort mitamaId =DataManager.GetVBattle().MemberAfterMitamaID(memberIndex[index]);
			uint befExp =DataManager.GetVBattle().MemberBeforeExperience(memberIndex[index]);
			uint aftExp =DataManager.GetVBattle().MemberAfterExperience(memberIndex[index]);

			this.nextLvlMitamaLabel[index].InitMitamaExp(
				mitamaId,
				befExp,
				aftExp,
				this.getExp,
				false,
				true
			);


			UIManager.RelateParentChild(
				rootObj,
				nextLabelObj
			);
		}
		Debug.Log("================( " + 7 + " )===================");
		// The slide-in moves rootObj to screen (0, 200) over 0.1. Its completion calls
		// FinishMitamaExpSlideIn by name, so renaming that method breaks the callback.
		this.toPos = UIManager.ScreenToWorldPoint(0f, 200f);
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
			UIAnimeType.UAT_POSITION_3D,
			0.1f,
			 this.toPos,
			this,
			"FinishMitamaExpSlideIn"
		);
		UIAnimeManager.Instance.RequestAnime(this.rootObj, param);

		Debug.Log("================( " + 8 + " )===================");
	}

	/// <summary>
	/// Builds the title bar and sets up the hierarchy. rootObj takes the bar's parent and the
	/// screen position (initPosX, 200), and then the bar is moved under rootObj. The title counter
	/// shows getExp, so getExp must be assigned before this runs.
	/// </summary>
	void CreateTitle()
	{
		//土台
		int baseX = this.initPosX;
		int baseY = 200;
		int baseWidth = 540;
		int baseHeight = 70;
		UILayoutSprite baseConfig = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_prt_gurade_base",
			baseX,
			baseY,
			baseWidth,
			baseHeight
		);
		baseConfig.uiPivot = UIWidget.Pivot.TopLeft;
		baseConfig.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject baseObj = UIManager.Instance.CreateSprite(
			baseConfig,
			null,
			UISprite.Type.Sliced
		);
		UISprite wakuSprite = baseObj.GetComponent<UISprite>();
		wakuSprite.alpha = 0.75f;
		this.rootObj.transform.parent = baseObj.transform.parent;
		this.rootObj.transform.localPosition = UIManager.ScreenToWorldPoint(
			(float)this.initPosX,
			(float)baseY);
		this.rootObj.transform.localScale = Vector3.one;
		baseObj.transform.parent = this.rootObj.transform;
		//中身
		//こうかな～⇒ごほうびもらった
		int morauX = initPosX + 37;
		int morauY = 213;
		int morauWidth = 466;
		int morauHeight = 44;

		UILayoutSprite morauConfig = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_win_hanyou_midasi",
			morauX,
			morauY,
			morauWidth,
			morauHeight,
			true
		);
		morauConfig.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject morauObj = UIManager.Instance.CreateSprite(
			morauConfig,
			null,
			UISprite.Type.Sliced
		);
		UIManager.RelateParentChild(rootObj, morauObj);


		int tokuX = initPosX + 91;
		int tokuY = 235;
		string tokuText = SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_MITAMA_EXP);
		UILayoutLabel tokuConfig = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			tokuText,
			24,
			tokuX,
			tokuY
		);
		tokuConfig.uiPivot = UIWidget.Pivot.Left;
		GameObject label = UIManager.Instance.CreateLabel(
			tokuConfig
		);
		UILabel labelSession = label.GetComponent<UILabel>();
		labelSession.color = new Color(0.6745098f, 0.15686275f, 0f);

		UIManager.RelateParentChild(
			rootObj,
			label
		);

		int addX = initPosX + 464;
		int addY = 235;
		UILayoutCounterLabel addConfig = new UILayoutCounterLabel(
			UILayer.LAYER_MIDDLE,
			0,
			24,
			true,
			false,
			addX,
			addY
		);
		addConfig.uiPivot = UIWidget.Pivot.Right;
		GameObject counter = UIManager.Instance.CreateCounterLabel(
			addConfig,
			null
		);
		UILabel counterLabel = counter.GetComponent<UILabel>();
		counterLabel.color = UIManager.Instance.defaultBlack;
		this.getExpLabel = counter.GetComponent<UICountNumber>();
		this.getExpLabel.SetNumber(this.getExp, true, true);

		UIManager.RelateParentChild(
			rootObj,
			counter);
	}

	/// <summary>
	/// Releases the wait flags so the counters start only once the panel is in place. The
	/// isFinishSlideIn flag also lets Update begin moving the gauges.
	/// </summary>
	void FinishMitamaExpSlideIn()
	{
		isFinishSlideIn = true;

		this.getExpLabel.IsWait = false;

		//カウント停止防止
		for (int index = 0; index < this.nextLvlMitamaLabel.Length; index++) {
			this.nextLvlMitamaLabel[index].IsWait = false;
		}

		// The caller's title sprites join rootObj here, so they slide out and are destroyed with
		// the panel.
		if ( this.titleSpr!=null )
		{
			for ( int v = 0; v < this.titleSpr.Count; ++v ){
				UIManager.RelateParentChild(this.rootObj, this.titleSpr[v]);
			}
		}
	}

	/// <summary>
	/// Checks battle member slots 0 to 3 and keeps those whose after-battle mitama ID is nonzero,
	/// storing each kept slot in memberIndex in the same order. For example, IDs 12, 0, 7, 0 give
	/// rows {12, 7} and memberIndex {0, 2}. With no mitama both arrays are empty, and Update ends
	/// the animation on its first pass after the slide-in.
	/// </summary>
	int[] GetDeckMitamaID()
	{
		List<int> list = new List<int>();
		List<int> idx = new List<int>();
		for(int i =0;i<4;i++)
		{
			ushort  id = DataManager.GetVBattle().MemberAfterMitamaID(i);

			if(id!=0)
			{
				list.Add(id);
				idx.Add(i);
			}
		}

		int [] ret = list.ToArray();
		this.memberIndex = idx.ToArray();

		return ret;
	}

	/// <summary>
	/// Returns the last used deck's mitama, dropping null entries and those with ID 0.
	/// </summary>
	VMitama[] GetDeckMitama()
	{
		List<VMitama> origin = new List<VMitama>();
		origin.AddRange(MitamaUtil.GetDeckMitama(
			DataManager.GetVPlayer().LastUsedDeckID));

		List<VMitama> ret = new List<VMitama>();

		for(int i = 0;i< origin.Count;i++)
		{
			if(origin[i]!=null && origin[i].MitamaID !=0)
			{
				ret.Add(origin[i]);
			}
		}
		return ret.ToArray();
	}




	/// <summary>
	/// Jumps a row to its final state. If the counter reports level-ups, it rebuilds the row's
	/// badge at X 600 and slides it to X 158. It then sets the level text to MitamaLevel +
	/// LevelUpCount (level 10 with 3 level-ups shows 13) and tells the counter to skip to its end.
	/// </summary>
	void SkipMitamaExp(int idx )
	{

		if(this.nextLvlMitamaLabel[idx].LevelUpCount >0)
		{
			//レベルアップラベル再生成
			int sprWidth = 90;
			int sprHeight = 306;
			int sprX =600;
			int sprNextY = 158;
			int sprY = 294;
			int sprSpan = 108;
				UILayoutSprite levelUpConfig = new UILayoutSprite(
					UILayer.LAYER_MIDDLE,
					"com_prt_lvup_txt",
					sprX,
					sprY+idx*sprSpan,
					sprHeight,
					sprWidth,
					true
				);
				levelUpConfig.uiPivot = UIWidget.Pivot.TopLeft;

				// Any earlier badge for the row is destroyed so that only one exists per row.
				if (this.objLevelUpSprite[idx] != null)
				{
				GameObject.Destroy(this.objLevelUpSprite[idx]);
				}
				this.objLevelUpSprite[idx] = UIManager.Instance.CreateSprite(
					levelUpConfig
				);

				Vector2 nowLevelPos = new Vector2(sprNextY, sprY + idx * sprSpan);
				UIAnimeRequestParamVector2D param =
						new UIAnimeRequestParamVector2D(
							UIAnimeType.UAT_POSITION_SCREEN,
							0.1f,
							nowLevelPos
						);
				UIAnimeManager.Instance.RequestAnime(this.objLevelUpSprite[idx], param);

			}


				UILabel nowLevelLabel =
					this.objLevelLabel[idx].GetComponent<UILabel>();
				//ラベルを最大値に設定
				nowLevelLabel.text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) +
					MitamaUtil.GetLevelString((MitamaLevel)(
					this.nextLvlMitamaLabel[idx].MitamaLevel +
					this.nextLvlMitamaLabel[idx].LevelUpCount));

				//カウンターのスキップ
				this.nextLvlMitamaLabel[idx].SkipMitamaExperience();
	}

	//'レベルアップラベル動かす
	void ShowLvUpMitama(int idx)
	{
		// Update clears isPlayLvUpSE after its row loop, so several rows levelling up in the same
		// pass share one sound.
		if (!this.isPlayLvUpSE)
		{
			SoundManager.Instance.PlaySE(E_SE.MTM_LVUP, 0.5f);
			this.isPlayLvUpSE = true;
		}

		// The level text is read from the counter's MitamaLevel at the moment the badge appears.
		UILabel nowLevelLabel =
			this.objLevelLabel[idx].GetComponent<UILabel>();
		nowLevelLabel.text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV) +
			MitamaUtil.GetLevelString(
			(MitamaLevel)this.nextLvlMitamaLabel[idx].MitamaLevel);
		//レベルアップラベル再生成
		int sprX = 600;
		int sprNextY = 158;
		int sprY = 294;
		int sprSpan = 108;
		int sprWidth = 90;
		int sprHeight = 306;
		UILayoutSprite levelUpConfig = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_prt_lvup_txt",
			sprX,
			sprY + idx * sprSpan,
			sprHeight,
			sprWidth,
			true
		);
		levelUpConfig.uiPivot = UIWidget.Pivot.TopLeft;

		if (this.objLevelUpSprite[idx] != null)
		{
			GameObject.Destroy(this.objLevelUpSprite[idx]);
		}
		this.objLevelUpSprite[idx] = UIManager.Instance.CreateSprite(
			levelUpConfig
		);

		// The badge starts at X 600 and slides left to X 158 on its row, Y 294 + idx * 108, over
		// 0.1.
		Vector2 nowLevelPos = new Vector2(
			sprNextY, sprY + (idx * sprSpan));
		//スクリーン共通仕様のX軸偏り修正
		UIAnimeRequestParamVector2D param = 
				new UIAnimeRequestParamVector2D(
					UIAnimeType.UAT_POSITION_SCREEN,
					0.1f,
					nowLevelPos
				);
			UIAnimeManager.Instance.RequestAnime(this.objLevelUpSprite[idx], param);
	}

	void MitamaExpSlideOutAnimation()
	{
		// Moves the panel to X -540, mirroring its start offset. The completion calls
		// FinishMitamaExpSlideOut by name.
		Vector3 targetPos = UIManager.ScreenToWorldPoint(-540, 200);
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(
			UIAnimeType.UAT_POSITION_3D,
			0.1f,
		targetPos,
			this,
			"FinishMitamaExpSlideOut"
			);
		UIAnimeManager.Instance.RequestAnime(this.rootObj, param);

		int sprYMid = 294;
		int sprHeig = 108;
		//レベルアッププレハブアニメ
		for (int i = 0; i < this.objLevelUpSprite.Length;i++ ) {
			if (this.objLevelUpSprite[i] == null) { continue; }
			// Badges move separately to X -382, which is 158 - 540, so they keep their place
			// relative to the panel as it shifts.
			Vector3 tarPos = UIManager.ScreenToWorldPoint(-382, (float)(sprYMid +i*sprHeig));
			UIAnimeRequestParamVector tarParam = new UIAnimeRequestParamVector(
				UIAnimeType.UAT_POSITION_3D,
				0.1f,
				tarPos);
			UIAnimeManager.Instance.RequestAnime(this.objLevelUpSprite[i], tarParam);
		}
	}

	/// <summary>
	/// Sets the starting gauge fill from the before-battle level and experience. A member at or
	/// above the mitama's maximum level gets a full gauge. Otherwise the fill is (beforeExp -
	/// table(level)) / (table(next) - table(level)), with the next level capped at 98. For example,
	/// level 5 with table values 400 and 600 and 450 experience gives 50 / 200 = 0.25.
	/// </summary>
	void CalcFirstGaugeRatio(int index)
	{
		FArrayLevelMitamaData expMaster = DataManager.GetArrayLevelMitama();
		FArrayMitamaData mitamaMaster = DataManager.GetArrayMitama();

		int maxLevel = mitamaMaster.GetLevelMax(this.mitamaDeckID[index]);
		if (maxLevel <= DataManager.GetVBattle().MemberBeforeLevel(this.memberIndex[index]))
		{
			this.firstRatio[index] = 1f;
			this.getExpGaugeMitama[index].value = 1f;
			return;
		}

		int tLevel = Mathf.Min(DataManager.GetVBattle().MemberBeforeLevel(this.memberIndex[index]) + 1,98);
		int next = (int)expMaster.GetExperience(tLevel);
		int current = (int)expMaster.GetExperience(DataManager.GetVBattle().MemberBeforeLevel(this.memberIndex[index]));
		float ratio = ((float)(DataManager.GetVBattle().MemberBeforeExperience(this.memberIndex[index])) - current) / (float)(next - current);
		this.firstRatio[index] = ratio;
		getExpGaugeMitama[index].value = ratio;
	}

	/// <summary>
	/// Destroying rootObj also removes the title sprites moved under it. The callback runs last.
	/// </summary>
	void FinishMitamaExpSlideOut()
	{
		//MitamaExpオブジェクト 削除
		GameObject.Destroy(rootObj);
		//レベルアッププレハブ削除
		for (int i = 0; i < this.objLevelUpSprite.Length;i++ ) {
			GameObject.Destroy(this.objLevelUpSprite[i]);
		}

		//コールバック
		if (this.callbackFunc != null) { this.callbackFunc(); }
	}

	void Update()
	{
		// Until the slide-in ends, the gauges are pinned to firstRatio every frame.
		if (!this.isFinishSlideIn)
		{
			for (int i = 0; i < this.getExpGaugeMitama.Length;i++ ) {
				//ゲージ固定
				this.getExpGaugeMitama[i].value = this.firstRatio[i];
			}
		}

		if (this.isFinishSlideIn && (!this.isFinishAnimation))
		{
			FArrayLevelMitamaData expMaster = DataManager.GetArrayLevelMitama();
			for (int i = 0; i < this.nextLvlMitamaLabel.Length;i++ ) {
				//スキップ要求時にスキップ
				if (this.nextLvlMitamaLabel[i].IsSkipMitamaExp)
			    {
					this.SkipMitamaExp(i);
				}

				int maxLevel = DataManager.GetArrayMitama().GetLevelMax(mitamaDeckID[i]);
				// The next level is capped at the mitama's maximum, so at max level next equals
				// current and the gauge is drawn full instead of dividing by zero.
				int tLevel = Mathf.Min(
					this.nextLvlMitamaLabel[i].MitamaLevel + 1,
					maxLevel
				);

				int next = (int)expMaster.GetExperience(tLevel);
				int current = (int)expMaster.GetExperience(
					this.nextLvlMitamaLabel[i].MitamaLevel
				);

				float ratio = 0f;

				//限界解放に対応
				if (next == current)
				{
					ratio = 1f;
				}
				else {
					// NowNumber is used as the experience still needed. With current 100, next 200
					// and NowNumber 30, the fill is (100 - 30) / 100 = 0.7, and it reaches 1 as
					// the counter drops to 0.
					ratio = 
						(float)(next-current-this.nextLvlMitamaLabel[i].NowNumber)/
						(float)(next - current);
				}

				//ゲージスライドアニメ(補間経験値の量を変えたら修正必要)
				this.getExpGaugeMitama[i].value = ratio;

				//レベルアップ
				if (this.nextLvlMitamaLabel[i].IsDoLevelUp &&
					(!this.isDispLvUpMitama[i])&&
					(!this.nextLvlMitamaLabel[i].IsMaxLevel))
				{
					//レベルアップラベルを浮かす(Update通過停止させているため一回のみ)
					this.isDispLvUpMitama[i] = true;
					this.ShowLvUpMitama(i);
				}

				//レベルアップ終了時に現在レベルラベルを書き換える
				if (this.nextLvlMitamaLabel[i].IsDoLevelUp &&
					(this.isDispLvUpMitama[i]))
				{
					//レベルアップラベルを消す
					this.isDispLvUpMitama[i] = false;

					//現在値ラベルを再び表示させる
					this.nextLvlMitamaLabel[i].SetIsDispNumber(true);
					this.nextLvlMitamaLabel[i].IsDoLevelUp = false;
					//表示テキストの張替え
					this.nextLvlMitamaLabel[i].ReplaceString();
				}
			}
			this.isPlayLvUpSE = false;

			// The count-up sound plays once per pass while any counter is still running, and never
			// when getExp is 0.
			for (int i = 0; i < this.nextLvlMitamaLabel.Length;i++ ) {
				//経験値カウントアップ
				if (!this.nextLvlMitamaLabel[i].IsFinishExp &&
					((!this.isPlayCntUpSE)) && (this.getExp > 0))
				{
					SoundManager.Instance.PlaySE(E_SE.CMN_CNTUP, 0.5f);
					this.isPlayCntUpSE = true;
				}
			}
			this.isPlayCntUpSE = false;

			// cnt stops at the first unfinished counter, so finish is true while any counter still
			// runs. Once all are done, including when there are no rows, the per-frame work stops
			// and a tap is allowed.
			int cnt = 0;
			for (; cnt < this.nextLvlMitamaLabel.Length;cnt++ ) {
				if (!this.nextLvlMitamaLabel[cnt].IsFinishExp)
				{
					break;
				}
			}
			bool finish = (cnt == this.nextLvlMitamaLabel.Length) ? false : true;

			//全部終わったらレベルアップ画面から戻ってくる処理
			if (!finish)
			{
				this.isEnabledNextState = true;
				this.isFinishAnimation = true;
			}
		}

		if (this.isEnabledNextState&& Input.GetMouseButtonDown(0))
		{
			// Cleared before starting the slide-out so that further taps do not start it again.
			this.isEnabledNextState = false;
			this.MitamaExpSlideOutAnimation();
		}
	}
}
