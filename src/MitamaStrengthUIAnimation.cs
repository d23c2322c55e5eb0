/*
 * Builds and drives the status panel shown after a mitama is trained. Create must run first: it
 * stores the trained mitama, builds every widget under animeRoot with the pre-training values from
 * DataManager's VMitama data, and leaves both roots hidden. After OpenAnimeEnd, each OnUpdate
 * moves the gauge from the next-level counter and shows a level-up mark for each level gained.
 * When the counter finishes or the user skips, the panel writes the post-training values. It then
 * opens a cost-change dialog, a passive-skill dialog, both in that order, or neither, and fires
 * the completion callback after the last one closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  玉ステータスアニメーション.
/// </summary>
public class MitamaStrengthUIAnimation : MenuBase {
	/// <summary>
	/// Duration in seconds of each half of ShowLvUpMitama's mark animation: a 0.25 s fade-in, then
	/// a 0.25 s fade-out with scale-up.
	/// </summary>
	private const float levelUpAnimeTime = 0.25f;
	public delegate void FinishStrengthUIAnimation();		/// <summary>UIアニメーション完了コールバック用デリゲート</summary>
	/// <summary>
	/// Called at the end of the dialog chain: after the passive-skill dialog, after the cost
	/// dialog, or straight from DispConfirmDlgProc when neither applies. A null value just skips
	/// the call.
	/// </summary>
	FinishStrengthUIAnimation	callbackFunc;

	//	アニメーションするものそれぞれについて--------------------
	//	経験値棒
	private UISlider nextLvGauge;
	//	次のレベルまでの経験値
	private UICountExpNumber nextLvLabel;
	//受け取った経験値表示
	private UICountNumber getExpLabel;

	//	アニメーションスタートがしたかどうか
	private bool isStartUIAnime;
	//	アニメーションが完了したかどうか
	private bool isFinishUIAnime;
	//	コスト減ったかどうか
	private bool isCostDown = false;
	//	育成後の玉情報（これを元にアニメーションする。アニメーション後、playerMitamaに反映させる）
	private VMitama playerMitama;
	//	レベルアップのしるし
	private GameObject levelUpSprObj;
	//	現在のレベル
	private GameObject nowLevelLabelObj;
	//	現在のHP
	private GameObject nowHPLabelObj;
	//	現在の攻撃力
	private GameObject nowATKLabelObj;

	/// <summary>
	/// Set when the passive-skill dialog is due. OnUpdate consumes it only once no confirm dialog
	/// is open, so the passive dialog queues behind the cost dialog.
	/// </summary>
	bool		isReqDispPassiveWindow = false;
	/// <summary>
	/// Becomes true in OpenAnimeEnd and is not cleared anywhere in this class.
	/// </summary>
	bool		isDispUI = false;
	/// <summary>
	/// When true at the end of the opening animation, OpenAnimeEnd jumps straight to the final
	/// values through SkipMitamaExp.
	/// </summary>
	bool		forceFinish = false;

	//---------------------------------------------------------------------------
	/**
	* コールバック設定
	*/
	//---------------------------------------------------------------------------
	public void	SetFinishStrengthUIAnimation( FinishStrengthUIAnimation func ) {
		callbackFunc	  = func;
	}

	public bool IsDispUI {
		get { return isDispUI; }
	}

	public bool ForceFinish {
		get { return forceFinish; }
		set { forceFinish = value; }
	}

	//---------------------------------------------------------------------------
	/**
	* 生成
	*/
	//---------------------------------------------------------------------------
	public void Create(VMitama mitama, uint _getExp, MitamaStrengthAnimation.E_STRENGTH_BONUS bonus)
	{
		//	玉情報を入れる
		playerMitama = mitama;
		// Reset so a reused instance starts with no pending passive dialog and with the per-frame
		// animation not yet finished.
		isReqDispPassiveWindow = false;
		isFinishUIAnime = false;
		
		//	UI表示用のルートなどを生成
		DecidePutInfo(string.Empty, UILayer.LAYER_FOREFRONT);
		
		//	コスト減ったかどうか
		VMitamaData vmitam	= DataManager.GetVMitama();
		// Any difference between the before and after cost reduction, up or down, counts as a
		// change and later opens the cost dialog first.
		isCostDown 			= (vmitam.BeforeCostMinus != vmitam.AfterCostMinus) ? true : false;
		
		//生成
		CreateBase();
		// CreateParam fills the three right-column label fields, and CreateNextLvExp and
		// CreateGetExp fill the counters that OnUpdate and OpenAnimeEnd read. Running those before
		// Create would dereference null fields.
		CreateContent();
		CreateParam(playerMitama);
		CreateExpGauge(playerMitama);
		CreateNextLvExp(playerMitama, _getExp);
		// The bonus label is chosen from the SuccessType stored on the VMitama data.
		SuccessType b = DataManager.GetVMitama().SuccessType;
		CreateExpBonus(b);
		CreateGetExp(playerMitama, _getExp);

		//生成したものをとりあえず非表示に
		animeRoot.SetActive(false);
		// Both roots are left inactive, and this class never activates them again itself.
		menuRoot.SetActive(false);
	}


	//---------------------------------------------------------------------------
	/**
	*下の枠（画像) 
	*/
	//---------------------------------------------------------------------------
	private void CreateBase()
	{
		// Panel frame with its top-left at (97, 693), 336×252, sliced so it stretches to that
		// size. It spans all the rows built below, down to the last caption at y 909.
		int x = 97;
		int y = 693;
		int width = 336;
		int height = 252;

		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_win_status", x, y, width, height, true);
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject obj =  UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild(animeRoot, obj, true);
	}
	
	//---------------------------------------------------------------------------
	/**
	*中の枠（各項目の線) 
	*/
	//---------------------------------------------------------------------------
	private void CreateContentBase()
	{
		int x = 114;
		int y = 712;
		int width= 302;
		int height = 34;
		int interval = 36;

		for(int i=0;i<6;i++){
			UILayoutSprite layout     = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_win_hanyou_line", x, (int)(y+(i*interval)), width, height, true);
			layout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject obj            = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(animeRoot, obj, false);
		}
	}

	//---------------------------------------------------------------------------
	/**
	*  項目名
	*/
	//---------------------------------------------------------------------------
	private void CreateContent()
	{
		// Six captions spaced 36 px apart: y = 729, 765, 801, 837, 873, 909. CreateParam reuses
		// 729 and 36, so its four value rows line up with the first four captions.
		int X = 121;
		int Y = 729;
		int interval = 36;

		// Caption order is level, stamina, attack, speed, experience, next level.
		string[] label = new string[]{
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV),
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_TAIRYOKU),
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_KOUGEKI),
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_SUBAYASA),
			SysMsgManager.GetMsg(E_SYS_MSG.MITMA_EXP),
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_NEXT_LEVEL)
		};
		
		for(int i=0;i<label.Length;i++){
			UILayoutLabel layout    = new UILayoutLabel(UILayer.LAYER_FOREFRONT, label[i], 24, X, (int)(Y+(i*interval)), UILabelEffect.OUTLINE, Color.black );
			layout.uiPivot			= UIWidget.Pivot.Left;
			
			GameObject obj  = UIManager.Instance.CreateLabel(layout, null);
			UILabel uiLabel = obj.GetComponent<UILabel>() as UILabel;
			// Cream text (255, 248, 200) over a black outline.
			uiLabel.color   = new Color(255.0f / 255.0f, 248.0f / 255.0f, 200.0f / 255.0f);
			UIManager.RelateParentChild(animeRoot, obj, false);
		}
	}

	//---------------------------------------------------------------------------
	/**
	*パラメータ
	*/
	//---------------------------------------------------------------------------
	private void CreateParam(VMitama mitama)
	{
		//　右寄せで入れるよ
		string[] addParam = new string[]{
			MitamaUtil.GetLevelString((MitamaLevel)DataManager.GetVMitama().BeforeLevel),
			DataManager.GetVMitama().BeforeStamina.ToString(),
			DataManager.GetVMitama().BeforeAttack.ToString(),
			MitamaUtil.GetMitamaSpeedLabel(mitama)
		};
		
		// Both columns start at the same pre-training values. Only the right column is overwritten
		// later, by ShowLvUpMitama for each level and by SkipMitamaExp with the final values, so
		// the left one keeps showing the old stats.
		string[] nowParam = new string[]{
			MitamaUtil.GetLevelString((MitamaLevel)DataManager.GetVMitama().BeforeLevel),
			DataManager.GetVMitama().BeforeStamina.ToString(),
			DataManager.GetVMitama().BeforeAttack.ToString(),
			MitamaUtil.GetMitamaSpeedLabel(mitama)
		};

		//軸となるX座標
		int addParam_posX = 290;
		// Labels are right-pivoted, so these are the right edges of the two value columns. The
		// growth mark at x 295 sits between them.
		int nowParam_posX = 409;
		int posY = 729;

		int spr_posX = 295;
		int spr_posY = 721;

		int interval = 36;

		//色
		Color outLineColor = Color.black;
		Color txtColor = Color.white;
		Color nowOutLineColor = UIManager.GetColorFromRGB(255, 0, 0);
		Color nowTxtColor = UIManager.GetColorFromRGB(255, 220, 220);

		int labelWidth  = 24;
		int labelHeight = 15;

		// Four rows, one per addParam entry, each holding the old value, a growth mark and the new
		// value.
		for(int i=0;i<addParam.Length;i++){
			UILayoutLabel layout    = new UILayoutLabel(UILayer.LAYER_FOREFRONT, addParam[i], (int)labelWidth, (int)addParam_posX, (int)(posY+(i*interval)), (int)labelWidth, (int)labelHeight, UILabelEffect.OUTLINE, outLineColor );
			layout.uiPivot			= UIWidget.Pivot.Right;
			
			GameObject obj  = UIManager.Instance.CreateLabel(layout, null);
			UILabel uiLabel = obj.GetComponent<UILabel>() as UILabel;
			uiLabel.color   = txtColor;
			UIManager.RelateParentChild(animeRoot, obj, false);
			
			//成長マーク
			UILayoutSprite layoutSpr = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_prt_growth", (int)spr_posX, (int)(spr_posY+(i*interval)), 20, 16, true);
			layoutSpr.uiPivot = UIWidget.Pivot.TopLeft;
			
			GameObject objSpr = UIManager.Instance.CreateSprite(layoutSpr, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(animeRoot, objSpr, false);
			
			//右側の数字
			UILayoutLabel layoutR    = new UILayoutLabel(UILayer.LAYER_FOREFRONT, nowParam[i], (int)labelWidth, (int)nowParam_posX, (int)(posY+(i*interval)), (int)labelWidth, (int)labelHeight, UILabelEffect.OUTLINE, nowOutLineColor );
			layoutR.uiPivot			 = UIWidget.Pivot.Right;
			
			GameObject objR  = UIManager.Instance.CreateLabel(layoutR, null);
			UILabel uiLabelR = objR.GetComponent<UILabel>() as UILabel;
			uiLabelR.color   = nowTxtColor;
			UIManager.RelateParentChild(animeRoot, objR, false);

			//	オブジェを保存しておく
			if( i == 0 ) {
				nowLevelLabelObj = objR;
			}
			else if( i == 1 ) {
				nowHPLabelObj = objR;
			}
			else  if( i == 2 ) {
				nowATKLabelObj = objR;
			}
		}
	}

	//---------------------------------------------------------------------------
	/**
	* 経験値ゲージ
	*/
	//---------------------------------------------------------------------------
	private void CreateExpGauge(VMitama mitama)
	{
		int x			= 205;
		int y 			= 866;
		int width 		= 199;
		int height 		= 14;

		// Gauge top-left at (205, 866), 199×14, between the experience caption at y 873 and the
		// next-level row.
		UILayoutGauge layout = new UILayoutGauge(UILayer.LAYER_FOREFRONT, "com_bar_exp", "com_bar_exp_fr", x, y, width, height);
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();

		// Finds the child sprite named Foreground and tints it light blue (75, 204, 252).
		GameObject obj		 = UIManager.Instance.CreateGauge(layout, null, UISprite.Type.Sliced, false, false, false, true);
		UISprite[]	uiFores	 = obj.GetComponentsInChildren<UISprite>();
		for(int i = 0; i < uiFores.Length; i++ ){
			if(uiFores[i].gameObject.name == "Foreground"){
				//Foreground 色を青に変更
				uiFores[i].color    = new Color(75f / 255f, 204f / 255f, 252f / 255f, 1f);
			}
		}
		nextLvGauge = obj.GetComponent<UISlider>();
		// Starts at the pre-training fill of the current level, as computed by GetFirstGaugeValue.
		nextLvGauge.value = GetFirstGaugeValue(mitama);
		UIManager.RelateParentChild(animeRoot, obj, false);
	}

	//---------------------------------------------------------------------------
	/**
	* 次のレベルまでの経験値
	*/
	//---------------------------------------------------------------------------
	private void CreateNextLvExp(VMitama mitama, uint _getExp)
	{
		int x	 		= 409;
		int y 			= 908;
		int width 		= 24;
		int height 		= 15;
		
		//	次レベルの経験地
		uint exp = MitamaUtil.GetNextLevelExp(mitama);
		// テキスト設定
		UILayoutCounterLabel layout    = new UILayoutCounterLabel(UILayer.LAYER_FOREFRONT, (int)exp, 24, true, false, x, y, width, height);
		layout.uiPivot		= UIWidget.Pivot.Right;
		layout.AnimeTime	= 0.66f;
		GameObject obj 				  = UIManager.Instance.CreateCounterExpLabel(layout, null);
		UILabel uiLabel 			  = obj.GetComponentInChildren<UILabel>() as UILabel;
		uiLabel.color = UIManager.Instance.defaultWhite;	//黒→白
		nextLvLabel                   = obj.GetComponent<UICountExpNumber>();
		// The counter receives the before and after experience plus the gain. Its LevelUpCount,
		// MitamaLevel, NowNumber and IsDoLevelUp are what OnUpdate, UpdateExpGauge and
		// SkipMitamaExp read back.
		nextLvLabel.InitMitamaExp( mitama.MitamaID, DataManager.GetVMitama().BeforeExperience,
											DataManager.GetVMitama().AfterExperience, _getExp, false, true );
		UIManager.RelateParentChild(animeRoot, obj, false);
	}
	
	//---------------------------------------------------------------------------
	/**
	* 経験値ボーナス表示
	*/
	//---------------------------------------------------------------------------
	private void CreateExpBonus(SuccessType bonus)
	{
		//	ノーマルなら表示しない
		if(bonus == SuccessType.SCT_NORMAL){
			// A normal success shows no bonus label. SCT_BIG picks one message, and every other
			// non-normal type picks the other.
			return;
		}
		
		int X 					= 266;
		int Y 					= 643;

		string msg = (bonus == SuccessType.SCT_BIG ) ?
			SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KEIKENTI_BONUS00) : SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KEIKENTI_BONUS01);

		// Bonus text is placed at (266, 643), above the gained-experience strip at y 665, in pink
		// with a dark brown outline.
		UILayoutLabel layout    = new UILayoutLabel( UILayer.LAYER_FOREFRONT, msg, 28, (int)X, (int)Y, UILabelEffect.OUTLINE, new Color(64.0f/255.0f, 60.0f/255.0f, 38.0f/255.0f) );
		GameObject obj 	= UIManager.Instance.CreateLabel(layout, null);
		UILabel    uiLabel 	= obj.GetComponent<UILabel>() as UILabel;
		uiLabel.color 	= new Color(255.0f/255.0f, 128.0f/255.0f, 166.0f/255.0f);
		UIManager.RelateParentChild(animeRoot, obj, false);
	}

	//---------------------------------------------------------------------------
	/**
	*	獲得EXP  数値
	 */
	//---------------------------------------------------------------------------
	private void CreateGetExp(VMitama mitama, uint _getExp)
	{
		//枠
		int spr_posX = 142;
		int spr_posY = 665; 
		int spr_width	= 248;
		int spr_height  = 32;

		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_win_hanyou_line_b", spr_posX, spr_posY, spr_width, spr_height, true);
		layoutSprite.uiPivot 	= UIWidget.Pivot.TopLeft;
		GameObject objSprite    = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild(animeRoot, objSprite, false);
		
		//獲得EXP文字列
		int pos_labelX = 165;
		int pos_labelY = 681;
		string getMsg = SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_EXP);

		UILayoutLabel layout    = new UILayoutLabel( UILayer.LAYER_FOREFRONT, getMsg, 20, (int)pos_labelX, (int)pos_labelY, UILabelEffect.OUTLINE, Color.black );
		layout.uiPivot			= UIWidget.Pivot.Left;
		
		GameObject obj  = UIManager.Instance.CreateLabel(layout, null);
		UILabel uiLabel = obj.GetComponent<UILabel>() as UILabel;
		uiLabel.color   = UIManager.GetColorFromRGB(255, 248, 200);
		UIManager.RelateParentChild(animeRoot, obj, false);
		
		//獲得した値
		int pos_numX = 367; 
		int pos_numY = 681;
		
		int numWidth  = 20;
		int numHeight = 15;

		// The counter starts at 0 and is then given the gained amount to show.
		UILayoutCounterLabel layout_num    = new UILayoutCounterLabel( UILayer.LAYER_FOREFRONT, 0, 20, true, false, pos_numX, pos_numY, numWidth, numHeight, UILabelEffect.OUTLINE, Color.black );
		layout_num.uiPivot				  = UIWidget.Pivot.Right;
		
		GameObject obj_num  			  = UIManager.Instance.CreateCounterLabel(layout_num, null);
		UILabel uiLabel_num 			  = obj_num.GetComponentInChildren<UILabel>() as UILabel;
		uiLabel_num.color				  = Color.white;
		getExpLabel						  = obj_num.GetComponent<UICountNumber>();
		Debug.Log("=================GetExp = " + _getExp + "======================");
		getExpLabel.SetNumber( (uint)_getExp, true );
		UIManager.RelateParentChild(animeRoot, obj_num, false);
	}

	//---------------------------------------------------------------------------
	//数値取得
	//---------------------------------------------------------------------------
	private int GetNeedExp(VMitama mitama){
		return (int)mitama.GetNextExperience();
	}

	// ゲージ初期値の算出
	private float GetFirstGaugeValue(VMitama mitama)
	{
		// Fill ratio inside the current level. With thresholds of 100 for the current level and
		// 200 for the next, and base experience of 150, the value is (150 - 100) / (200 - 100) =
		// 0.5.
		FArrayLevelMitamaData 	levelArray 	= DataManager.GetArrayLevelMitama();
		FArrayMitamaData		mitamaArray	= DataManager.GetArrayMitama();

		//玉の経験値
		int lvMax		= mitamaArray.GetLevelMax( mitama.MitamaID );
		// At or above the level cap the gauge is simply full, and no threshold past the cap is
		// read.
		if(lvMax <= mitama.MitamaLevel ){
			return 1.0f;
		}
		
		int nowMitamaNextExp = (int)levelArray.GetExperience( mitama.MitamaLevel + 1 );
		int nowMitamaExp     = (int)levelArray.GetExperience( mitama.MitamaLevel );

		// 合成前の経験地
		float value = ((long)mitama.GetExperienceBase() - nowMitamaExp) / (float)(nowMitamaNextExp - nowMitamaExp);
		return value;
	}
	
	// 次のレベルのHP
	private int GetNextLevelHitPoint(VMitama mitama)
	{
		FArrayMitamaData array_mitama = DataManager.GetArrayMitama();
		int max_level        = array_mitama.GetLevelMax( mitama.MitamaID );
		int next_level		 = Mathf.Min(mitama.MitamaLevel + 1, max_level);
		
		int maxStamina = (int)array_mitama.GetStaminaMaxLevel( mitama.MitamaID );
		int minStamina = (int)array_mitama.GetStaminaMinLevel( mitama.MitamaID );
		GrowthType type = array_mitama.GetStaminaGrowthType( mitama.MitamaID );
		
		return ParamInterpolateUtil.GetParamAtLevel(type, minStamina, maxStamina, next_level, max_level);
	}
	//次のレベルの攻撃力
	private int GetNextLevelAttack(VMitama mitama)
	{
		FArrayMitamaData array_mitama = DataManager.GetArrayMitama();
		int max_level        = array_mitama.GetLevelMax( mitama.MitamaID );
		int next_level		 = Mathf.Min(mitama.MitamaLevel + 1, max_level);
		
		int maxAttack = (int)array_mitama.GetAttackMaxLevel( mitama.MitamaID );
		int minAttack  = (int)array_mitama.GetAttackMinLevel( mitama.MitamaID );
		GrowthType type = array_mitama.GetAttackGrowthType( mitama.MitamaID );
		
		return ParamInterpolateUtil.GetParamAtLevel(type, minAttack, maxAttack, next_level, max_level);
	}

	// レベル・各ステータス・ゲージ・次のレベルの文字列を上書きする
	private void SkipMitamaExp()
	{
		Debug.Log("=============nextLvLabel.LevelCount = " + nextLvLabel.LevelUpCount + "============");
		// A LevelUpCount above zero means at least one level was gained. The mark is then shown
		// once, already at full alpha, and fades over 0.65 s while scaling to 1.2.
		if(nextLvLabel.LevelUpCount > 0 ){
			// レベルアップの文字を生成するよー
			int levelUpSprPosX = 117;
			int levelUpSprPosY = 830;
			int levelUpSprWidth = 306;
			int levelUpSprHeight = 90;
			// Center pivot, so the sprite is placed at the middle of the 306×90 box: 117 + 153 =
			// 270 and 830 + 45 = 875.
			UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_prt_lvup_txt",
									levelUpSprPosX + levelUpSprWidth / 2, levelUpSprPosY + levelUpSprHeight / 2, levelUpSprWidth, levelUpSprHeight, true );
			layout.uiPivot = UIWidget.Pivot.Center;
			// Only one mark is tracked in levelUpSprObj, so any earlier one is destroyed before
			// the field is replaced.
			if(levelUpSprObj != null){
				UnityEngine.Object.Destroy(levelUpSprObj);
			}
			levelUpSprObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
			levelUpSprObj.transform.localScale = Vector3.one;
			
			UISprite levelUpSpr = levelUpSprObj.GetComponent<UISprite>() as UISprite;
			if(levelUpSpr) {
				levelUpSpr.alpha = 1.0f;
			}
			
			//レベルアップの音
			SoundManager.Instance.PlaySE(E_SE.MTM_LVUP, 0.5f);
			
			UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.65f, 0.00f);
			UIAnimeManager.Instance.RequestAnime(levelUpSprObj, paramAlpha);
			
			Vector3 scaleVec = new Vector3(1.2f, 1.2f, 1.0f);
			UIAnimeRequestParamVector paramScale = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, 0.65f, scaleVec);
			UIAnimeManager.Instance.RequestAnime(levelUpSprObj, paramScale); 
		}
		
		//	レベル
		UILabel levelUiText = nowLevelLabelObj.GetComponent<UILabel>() as UILabel;
		
		int mitamaMaxLv = DataManager.GetArrayMitama().GetLevelMax( playerMitama.MitamaID );
		int afterLv 	= (int)DataManager.GetVMitama().AfterLevel;
		// Reaching the cap shows the max-level text instead of a level number.
		bool isMax		= (mitamaMaxLv <= (int)afterLv ) ? true : false;
		if( isMax == true ) {
			levelUiText.text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_MAX);
		}
		else {
			levelUiText.text = MitamaUtil.GetLevelString((MitamaLevel)DataManager.GetVMitama().AfterLevel);
		}

		//HP	
		UILabel StaminaUiText = nowHPLabelObj.GetComponent<UILabel>() as UILabel;
		StaminaUiText.text = DataManager.GetVMitama().AfterStamina.ToString();
		UILabel AttackUiText = nowATKLabelObj.GetComponent<UILabel>() as UILabel;
		AttackUiText.text = DataManager.GetVMitama().AfterAttack.ToString();
		
		//次のレベルの必要な経験値
		nextLvLabel.SkipMitamaExperience();
		
		// Runs after the counter is skipped, because UpdateExpGauge reads the counter's final
		// MitamaLevel and NowNumber.
		UpdateExpGauge();	//ゲージのバー
	}

	//---------------------------------------------------------------------------
	//レベルアップ表示
	//---------------------------------------------------------------------------
	private IEnumerator ShowLvUpMitama()
	{
		// Coroutine for one level gained during counting. It writes the level, stamina and attack
		// for the counter's current level, fades the mark in over 0.25 s, then fades it out while
		// scaling to 1.2 over another 0.25 s, and ends with a 0.3 s wait.
		SoundManager.Instance.PlaySE(E_SE.MTM_LVUP, 0.5f);
		
		{ //レベル
			UILabel uiLabel = nowLevelLabelObj.GetComponent<UILabel>() as UILabel;
			int maxLv = DataManager.GetArrayMitama().GetLevelMax( playerMitama.MitamaID );
			int nowLv = nextLvLabel.MitamaLevel;
			bool isMax = (maxLv <= nowLv ) ? true : false;
			if( isMax == true ) {
				uiLabel.text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_MAX);
			}
			else{
				uiLabel.text = MitamaUtil.GetLevelString((MitamaLevel)nextLvLabel.MitamaLevel);
			}
		}
		{//hit point
			UILabel uiLabel = nowHPLabelObj.GetComponent<UILabel>() as UILabel;
			// Stats are computed from the counter's current level rather than read from the final
			// after-values, so each level-up shows its own intermediate numbers.
			uint nowStamina = playerMitama.CalcParam(nextLvLabel.MitamaLevel, ParamKind.PK_START);
			uiLabel.text = nowStamina.ToString();
		}
		{//attack
			UILabel uiLabel = nowATKLabelObj.GetComponent<UILabel>() as UILabel;
			uint nowAttack = playerMitama.CalcParam(nextLvLabel.MitamaLevel, ParamKind.PK_ATTACK);
			uiLabel.text = nowAttack.ToString();
		}

		//レベルアップマーク表示
		int levelUpSprPosX = 117;
		int levelUpSprPosY = 830;
		int levelUpSprWidth = 306;
		int levelUpSprHeight = 90;
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_prt_lvup_txt",
								levelUpSprPosX + levelUpSprWidth / 2, levelUpSprPosY + levelUpSprHeight / 2, levelUpSprWidth, levelUpSprHeight, true );
		layout.uiPivot = UIWidget.Pivot.Center;
		if(levelUpSprObj != null){
			UnityEngine.Object.Destroy(levelUpSprObj);
		}
		levelUpSprObj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
		
		UISprite levelUpSpr = levelUpSprObj.GetComponent<UISprite>() as UISprite;
		if(levelUpSpr) {
			// The mark starts transparent so the alpha animation to 1.0 below reads as a fade-in.
			levelUpSpr.alpha = 0.0f;
		}
		
		//フェードイン
		UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, levelUpAnimeTime, 
		                                                              1.00f);
		UIAnimeManager.Instance.RequestAnime(levelUpSprObj, param);
		yield return new WaitForSeconds(levelUpAnimeTime);	// 一定時間待ち.

		
		// Forces full alpha and unit scale after the wait, so the fade-out and scale-up start from
		// a known state.
		levelUpSpr.alpha 					= 1.0f;
		levelUpSprObj.transform.localScale = Vector3.one;
		
		UIAnimeRequestParamFloat paramAlpha = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, levelUpAnimeTime, 
		                                                                   0.00f);
		UIAnimeManager.Instance.RequestAnime(levelUpSprObj, paramAlpha);
		
		Vector3 scaleVec = new Vector3(1.2f, 1.2f, 1.0f);
		UIAnimeRequestParamVector paramScale = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, levelUpAnimeTime, 
		                                                                     scaleVec);
		UIAnimeManager.Instance.RequestAnime(levelUpSprObj, paramScale); 

		yield return new WaitForSeconds(0.3f);	// 一定時間待ち.
	}
	
	//---------------------------------------------------------------------------
	//ゲージ表示更新
	//---------------------------------------------------------------------------
	private void UpdateExpGauge()
	{
		// Fill is the share of the current level already earned. With 100 experience between this
		// level and the next, and NowNumber showing 30 still needed, the value is (100 - 30) / 100
		// = 0.7.
		FArrayLevelMitamaData 	levelArray 	= DataManager.GetArrayLevelMitama();

		//玉の経験地
		int lvMax		= DataManager.GetArrayMitama().GetLevelMax( playerMitama.MitamaID );
		// Clamped to the cap so GetExperience is never asked for a level past it.
		int next_level	= Mathf.Min(nextLvLabel.MitamaLevel + 1, lvMax);
		
		int nowMitamaNextExp = (int)levelArray.GetExperience( next_level );
		int nowMitamaExp     = (int)levelArray.GetExperience( nextLvLabel.MitamaLevel );

		//最大レベルならゲージを最大に
		if( nextLvLabel.MitamaLevel >= lvMax){
			nextLvGauge.value = 1.0f;
			return;
		}

		//ゲージ上昇
		float value = (nowMitamaNextExp - nowMitamaExp - (long)nextLvLabel.NowNumber) / (float)(nowMitamaNextExp - nowMitamaExp);
		nextLvGauge.value = value;
	}
	
	/// <summary>
	/// オブジェクト削除.
	/// </summary>
	public void DestroyObject()
	{
		// Also destroys the level-up mark, which is created with no parent and so is not removed
		// with the two roots.
		UnityEngine.Object.Destroy(menuRoot);
		UnityEngine.Object.Destroy(animeRoot);
		if(levelUpSprObj != null){
			UnityEngine.Object.Destroy(levelUpSprObj);
		}
	}
	//---------------------------------------------------------------------------
	/**
	* アニメーション中であれば true
	*/
	//---------------------------------------------------------------------------
	public bool IsAnimating()
	{
		// Only STATE.ANIME counts as animating.
		if(menuState == STATE.ANIME){
			return true;
		}
		
		return false;
	}

	//---------------------------------------------------------------------------
	/**
	* コスト変動確認ダイアログ
	*/
	//---------------------------------------------------------------------------
	private void CreateCostDownWindow()
	{
		VMitamaData vMitama = DataManager.GetVMitama();
		int    mitamaCost   = playerMitama.GetCost();
		// The difference is after minus before, shown together with the mitama's current cost in
		// the formatted message.
		int		diffCost	= vMitama.AfterCostMinus - vMitama.BeforeCostMinus;
		string dlgString    = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_KYOUKA_DOUITUMITAMA_COST ), diffCost, mitamaCost );
		
		// Closing this dialog runs FinishCostDownWindow, which either queues the passive-skill
		// dialog or fires the completion callback.
		UIManager.Instance.CreateConfirmDialog(dlgString, FinishCostDownWindow);
		RequestSE_Effect();
	}

	//---------------------------------------------------------------------------
	/**
	* コスト変動確認ダイアログコールバック
	*/
	//---------------------------------------------------------------------------
	private void FinishCostDownWindow( ConfirmDialog.E_BTN btn )
	{
		// Same branching as the no-cost-change path in DispConfirmDlgProc. The passive dialog is
		// only flagged here; OnUpdate opens it once this dialog is no longer active.
		if(IsSuccessPassiveSkill()) {
			isReqDispPassiveWindow = true;
		}
		else {
			if( callbackFunc != null ) {
				callbackFunc();
			}
		}
	}
	
	//---------------------------------------------------------------------------
	/**
	* パッシブスキル習得ダイアログ
	*/
	//---------------------------------------------------------------------------
	private void CreatePassiveSkillWindow()
	{
		VMitamaData vMitama = DataManager.GetVMitama();
		int    mitamaAwakeMax   = vMitama.AfterAwakeCount;
		int    nowAwakeMax		= vMitama.BeforeAwakeCount;
		// The message receives the number of awakenings gained.
		string dlgString    = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_KYOUKA_SKILL_SYUTOKU ), mitamaAwakeMax - nowAwakeMax );
		
		UIManager.Instance.CreateConfirmDialog(dlgString, FinishPassiveSkillWindow);
		RequestSE_Effect();
	}
	
	//---------------------------------------------------------------------------
	/**
	* パッシブスキル習得ダイアログコールバック
	*/
	//---------------------------------------------------------------------------
	private void FinishPassiveSkillWindow( ConfirmDialog.E_BTN btn )
	{
		// This is the last dialog of the chain, so the completion callback fires here whatever
		// button was pressed.
		if( callbackFunc != null ) {
			callbackFunc();
		}
	}

	
	private bool IsSuccessPassiveSkill() {
		bool ret = false;
		VMitamaData vMitama = DataManager.GetVMitama();
		int    mitamaAwakeMax   = vMitama.AfterAwakeCount;
		int    nowAwakeMax		= vMitama.BeforeAwakeCount;
		int		skillNum		= DataManager.GetArrayMitama().GetPassiveSkillNum( playerMitama.MitamaID );
		// True only when the mitama has at least one passive skill and its awake count went up.
		if(skillNum > 0 && mitamaAwakeMax - nowAwakeMax > 0) {
			ret = true;
		}
		return ret;
	}
	
	//---------------------------------------------------------------------------
	/**
	* エフェクト生成リクエスト
	*/
	//---------------------------------------------------------------------------
	private void RequestSE_Effect() {
		//ファンファーレSE
		SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);
		
		// Places a ticker-tape effect at the screen center in the top UI effect layer, right after
		// the fanfare.
		int effect_posX = UIManager.Instance.ImageWidth / 2;
		int effect_posY = UIManager.Instance.ImageHeight / 2;
		EffectRequestParam param	    = new EffectRequestParam(EffectID.EFF_CMN_TICKER_TAPE
                                                                , (int)effect_posX, (int)effect_posY, 0.0f, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_EFFECT_TOP, null);
		EffectManager.Instance.RequestEffect(param);
	}
 
	// 確認ダイアログ表示処理
	private void DispConfirmDlgProc()
	{
		// Order of the chain: the cost dialog first when the cost changed, else the passive-skill
		// dialog when one was earned, else the callback at once.
		if(isCostDown == true){
			CreateCostDownWindow();
		}
		else{
			if(IsSuccessPassiveSkill()) {
				isReqDispPassiveWindow = true;
			}
			else {
				if( callbackFunc != null ) {
					callbackFunc();
				}
			}
		}
	}
	
	//---------------------------------------------------------------------------
	/**
	* レイアウト決定
	*/
	//---------------------------------------------------------------------------
	protected override void DecidePutInfo( string title, UILayer lyr )
	{
		UIManager uiMng = UIManager.Instance;
	
		// 親子関係の設定に使用する親widget
		UILayoutBase layoutBase = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMng.ImageWidth / 2, uiMng.ImageHeight / 2,
		                                           4, 4, false );
		layoutBase.uiPivot = UIWidget.Pivot.Center;
		menuRoot = uiMng.CreateUIWidget(layoutBase, null);
		menuRoot.name = "UIStrengthRoot";

		UILayoutBase layoutBaseAnime = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false );
		layoutBaseAnime.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiMng.CreateUIWidget(layoutBaseAnime, menuRoot);
		animeRoot.name = "UIStrengthAnimationRoot";

		SetDefaultTransform();
	}
	
	//---------------------------------------------------------------------------
	// 表示アニメ終了コールバック
	//---------------------------------------------------------------------------
	protected override void  OpenAnimeEnd()
	{
		base.OpenAnimeEnd();
		// IsWait is cleared on both counters only here, together with setting isStartUIAnime,
		// which is what lets OnUpdate begin its per-frame work.
		nextLvLabel.IsWait 				 = false;
		getExpLabel.IsWait 				 = false;
		isStartUIAnime 					 = true;
		isDispUI						 = true;	// UI表示中

		// 強制的に終わらせる
		if(forceFinish) {
			SkipMitamaExp();
		}
	}

	//---------------------------------------------------------------------------
	// 削除コールバック
	//---------------------------------------------------------------------------
	public override void DeactiveMenu()
	{
		base.DeactiveMenu();
		UnityEngine.Object.Destroy(menuRoot);
		UnityEngine.Object.Destroy(animeRoot);
	}
	
	//---------------------------------------------------------------------------
	// 更新
	//---------------------------------------------------------------------------
	public RETCODE OnUpdate()
	{
		RETCODE ret = RETCODE.START;
		
		// 状態によって処理を分ける
		switch( menuState ){
		case STATE.CLOSE:		//閉じる
			// A closing menu is deactivated, which destroys both roots. The rest of OnUpdate still
			// runs this frame.
			DeactiveMenu();
			break;
		}
		
		//	ステータスUIアニメ開始
		if(isStartUIAnime == true && isFinishUIAnime == false){
			
			//	ユーザークリックでスキップ 
			if(nextLvLabel.IsSkipMitamaExp){
				// Clicking skips to the result and starts the dialogs right away. isFinishUIAnime
				// is set here so the finish check below does not start the dialogs a second time.
				SkipMitamaExp();
				DispConfirmDlgProc();
				isFinishUIAnime = true;
			}
			//ゲージ表示更新
			UpdateExpGauge();
			
			//レベルアップ表示
			if(nextLvLabel.IsDoLevelUp == true && nextLvLabel.IsMaxLevel == false){
				// A coroutine starts for each level-up flag, except at the level cap. This check
				// must come before the block below clears IsDoLevelUp.
				base.StartCoroutine(ShowLvUpMitama());
			}
			
			//数値戻す
			if(nextLvLabel.IsDoLevelUp == true){
				// Restores the counter's number display and string after a level-up, and clears
				// the flag so the coroutine starts only once per level.
				nextLvLabel.SetIsDispNumber(true);
				nextLvLabel.IsDoLevelUp = false;
				nextLvLabel.ReplaceString();
			}

			//カウントアップ音
			if(nextLvLabel.IsFinishExp == false){
				// The count-up sound plays every frame while the counter is still running.
				SoundManager.Instance.PlaySE(E_SE.CMN_CNTUP, 0.5f);
			}
			
			//	使用後アニメ終了
			bool bIsFin = (nextLvLabel.IsFinishExp) ? false : true;
			if(bIsFin == false && isFinishUIAnime == false ){
				isFinishUIAnime = true;
				DispConfirmDlgProc();
			}
		}

		//---------------------------------------------------------------------------
		// パッシブスキル習得ダイアログ表示
		//---------------------------------------------------------------------------
		if(isReqDispPassiveWindow == true && UIManager.Instance.IsActiveConfirmDialog() == false) {
			// Cleared before the dialog opens so the dialog is created only once.
			isReqDispPassiveWindow = false;
			CreatePassiveSkillWindow();
		}

		// Always returns START here.
		return ret;
	}

}
