/*
 * Plays a rank-up sequence as a small per-frame state machine: a four-frame ougi sprite, a caption
 * sprite that is scaled, a kamihubuki sprite that drifts, grows and fades, then a panel that
 * slides in. The panel lists either raised limits or rank privileges. Callers run Init, then
 * Create, then OnUpdate every frame; Create builds all objects under shared parent objects and
 * runs the first step at once. animeState indexes dispFunc, and each step moves the state on by
 * itself, either on elapsed time or from a UIAnimeManager completion callback. ForceStopAnime
 * jumps every object to its end pose; both it and a normal finish notify the one finish callback.
 */
using UnityEngine;
/// <summary>
/// LvUP 演出系
/// </summary>
public class RankChangeAnimation : MonoBehaviour {
	
	/// <summary>
	/// Frame counts assume 30 frames per second: DispFanAnimation spreads FAN_ANIME_END_FRAME over
	/// four sprites, so each sprite lasts 5 / 4 / 30 ≈ 0.0417 s.
	/// </summary>
	const int FAN_ANIME_END_FRAME = 5;
	const int LV_UP_PRT_ANIME_END_FRAME = 12;

	const int KAMIHUBUKI_FIRST_SCALE_END_FRAME = 16;
	const int KAMIHUBUKI_ANIME_END_FRAME = 20;
	
	/// <summary>
	/// Values 0 to 3 double as indexes into dispFunc, with OUGI sharing 0 with START. OnUpdate runs
	/// a step only below FINISH, so FINISH and INVALID both halt the sequence; INVALID also tells
	/// the completion callbacks that a forced stop happened.
	/// </summary>
	enum E_ANIME_STATE {
		START			= 0,
		OUGI = 0,
		LV_UP_PRT		= 1,
		KAMI_HUBUKI		= 2,
		DISP_PARAM		= 3,
		FINISH			= 4,
		NUM				= 5,

		INVALID			= 6,
	}

	/// <summary>
	/// NORMAL builds the raised-limit panel and TRAINING builds the rank privilege panel; the type
	/// also picks sprite Y positions and the caption sprite name.
	/// </summary>
	public enum E_TYPE {
		NORMAL			= 0,
		TRAINING		= 1,
		INVALID			= 2
	}


	public delegate void FinishRankChangeAnimation();

	/// <summary>
	/// Single subscriber, replaced by each SetFinishRankChangeAnimation call; invoked by
	/// ForceStopAnime or, on a run that completes, by FinishParamUpAnime.
	/// </summary>
	FinishRankChangeAnimation callbackFunc;
	
	delegate void ForceStopAnimationFunc();

	/// <summary>
	/// Built in Init; ForceStopAnime calls all four in order to put each object into its final
	/// pose.
	/// </summary>
	private ForceStopAnimationFunc[]	stopAnimeFunc;

	
	delegate void DispAnimationFunc();

	/// <summary>
	/// Indexed by (int)animeState, so this order must match E_ANIME_STATE values 0 to 3.
	/// </summary>
	private DispAnimationFunc[]		dispFunc;

	
	private E_TYPE					type		= E_TYPE.INVALID;
	E_ANIME_STATE					animeState	= E_ANIME_STATE.INVALID;


	/// <summary>
	/// Seconds summed from Time.deltaTime while the matching step runs; each is reset to 0 when its
	/// step moves the state on.
	/// </summary>
	float fanAnimationTime			= 0.0f;
	float kamihubukiAnimationTime	= 0.0f;

	/// <summary>
	/// Current frame suffix, 0 to 3, appended as two digits to fanSprName.
	/// </summary>
	int fanSprIdx					= 0;

		
		
	string fanSprName = "res_prt_dani_base_" ;
	
	UISprite	ougiUISprite;
	// 昇段演出のUIオブジェクト
	GameObject	levelUpPrtObj;

	// 昇段によるステータスアップの表示
	UnityEngine.Vector3 LvUpPrtDefScale = UnityEngine.Vector3.one;//LevelUpPrtオブジェクトの基本サイズ
	GameObject	objLvUpPanel;
	GameObject	objLvUpExplain;
	UnityEngine.Vector3 paramUpDefPos = UnityEngine.Vector3.zero;
	
	
	/// <summary>
	/// Guards so each one-shot UIAnimeManager request is made only on the first frame of its step,
	/// even though OnUpdate calls that step every frame until the completion callback changes the
	/// state.
	/// </summary>
	bool		isAnimeLvUpPrt		= false;
	bool		isAnimeParamUp		= false;



	/// <summary>
	/// Horizontal start offset of the explain panel: it is built this far to the right and slides
	/// back to paramUpDefPos.
	/// </summary>
	int baseInitPosX = UIManager.Instance.ImageWidth;
	int level = 1;
	/// <summary>
	/// Filled in Init for NORMAL only; CreateParamUp adds each shown increase to these values.
	/// </summary>
	int	playPtBefore = 0;//基本で算出されているプレイパワー上限
	int	deckCostBefore = 0;//基本で算出されているデッキコスト上限
	int	friendBefore = 0;//基本で算出されているフレンド上限
	
	// 神吹雪
	GameObject kamihubukiObj;
	UnityEngine.Vector3 KamihubukiDefScale = UnityEngine.Vector3.one;
	/// <summary>
	/// Set in CreateKamihubuki as the origin for the vertical drift.
	/// </summary>
	UnityEngine.Vector3 KamihubukiDefPos = UnityEngine.Vector3.one;

	public void SetFinishRankChangeAnimation(FinishRankChangeAnimation func) {
		callbackFunc = func;
	}

	/// <summary>
	/// Must run before Create, which reads type and calls dispFunc[0].
	/// </summary>
	public void Init(E_TYPE _type) {
		

		type						= _type;

		fanAnimationTime			= 0.0f;
		kamihubukiAnimationTime		= 0.0f;

		fanSprIdx					= 0;

		// プレイパワー、デッキコストはバトル終了時のもの。直後フレンドさせた場合も後から変動してしまうため
		// ここで持っておく.
		if( type == E_TYPE.NORMAL) {
			playPtBefore			= DataManager.GetVBattle().PlaypointLimitBefore;
			deckCostBefore			= DataManager.GetVBattle().CostLimitBefore;
			friendBefore			= DataManager.GetVBattle().FriendLimitBefore;
		}
		
		stopAnimeFunc				= new ForceStopAnimationFunc[]{
			ForceStopOugiAnime,
			ForceStopLvUpPrtAnime,
			ForceStopKamihubukiAnime,
			ForceStopParamUpAnime
		};
		
		dispFunc					= new DispAnimationFunc[]{
			DispFanAnimation,						// 背景画像のアニメ
			DispLvUpPrt,							// 昇段文字のアニメ
			DispKamihubukiAnimation,				// 神吹雪のアニメ
			DispParamUpInfo							// 上昇したパラメターの表示
		};
	}

	/// <summary>
	/// CreateOugi must come first: it places objLvUpPanel under the ougi sprite's parent, and the
	/// caption and kamihubuki sprites are then attached to that panel. The explain panel is built
	/// only for NORMAL or TRAINING. The direct dispFunc call shows the first ougi frame without
	/// waiting for OnUpdate.
	/// </summary>
	public void Create(int _level) {
		
		level			= _level;

		objLvUpPanel	= new GameObject("LevelUpBase");

		CreateOugi();
		CreateLvUpPrt();
		CreateKamihubuki();

		if( type == E_TYPE.NORMAL) {
			CreateParamUp();
		}
		else if( type == E_TYPE.TRAINING) {
			CreateRankPrivilege();
		}

		
		animeState		= E_ANIME_STATE.START;
		
		dispFunc[(int)animeState]();
	}
	

	/// <summary>
	/// Applies every end pose regardless of progress, so Create must have run. Setting INVALID
	/// stops OnUpdate and keeps the pending UIAnimeManager callbacks from moving the state on or
	/// firing callbackFunc a second time.
	/// </summary>
	public void ForceStopAnime() {
		for(int i=0; i<stopAnimeFunc.Length; ++i){
			stopAnimeFunc[i]();
		}
		animeState = E_ANIME_STATE.INVALID;
		if( null != callbackFunc ){
			callbackFunc();
		}
	}
		

	//アニメオブジェクトの破棄要求
	public void Destroy()
	{
		// Destroying the two root objects also removes their children, which cover the sprites and
		// labels built in Create.
		UnityEngine.GameObject.Destroy(objLvUpExplain);
		UnityEngine.GameObject.Destroy(objLvUpPanel);
	}

	void CreateOugi() {
		
		string firstSprName			= "res_prt_dani_base_" ;
		int firstSprIdx				= 0;
		
		int firstPosX				= 270;
		int firstPosY				= ( type == E_TYPE.NORMAL ) ? 470 : 432;

        UILayoutSprite ougiSprite		= new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			firstSprName + string.Format("{0:00}", firstSprIdx),
			firstPosX,
			firstPosY
		);
        GameObject ougiObj = UIManager.Instance.CreateSprite(ougiSprite);
		
		// 親オブジェクト設定
        objLvUpPanel.transform.parent = ougiObj.transform.parent;
        objLvUpPanel.transform.localPosition = Vector3.zero;
        objLvUpPanel.transform.localScale = Vector3.one;

        // The panel takes the parent UIManager gave the ougi sprite and then adopts the sprite, so
        // later sprites and Destroy can work through the panel alone.
        ougiObj.transform.parent = objLvUpPanel.transform;

		// UISprite取得
		ougiUISprite				= ougiObj.GetComponent<UISprite>();

	}
	
	void CreateLvUpPrt()
	{
		int firstPosX			= 270;
		
		int firstPosY			= ( type == E_TYPE.NORMAL ) ? 446 : 405;
		string levelUpPrtName	= ( type == E_TYPE.NORMAL ) ? "res_prt_daniup" : "res_prt_rankup";

        UILayoutSprite LvUpPrtSprite	= new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			levelUpPrtName,
			firstPosX,
			firstPosY
		);
        levelUpPrtObj = UIManager.Instance.CreateSprite(LvUpPrtSprite);
        
		UIManager.RelateParentChild(objLvUpPanel, levelUpPrtObj);

		// Records the scale UIManager gave the caption, which ForceStopLvUpPrtAnime restores; the
		// sprite then starts at twice that size and stays hidden until the LV_UP_PRT step.
		LvUpPrtDefScale = levelUpPrtObj.transform.localScale;
		levelUpPrtObj.transform.localScale = new Vector3(LvUpPrtDefScale.x*2f, LvUpPrtDefScale.y*2f, 1.0f);

		levelUpPrtObj.SetActive(false);

	}



	void CreateKamihubuki()
	{
		int firstPosX			= 270;

		int firstPosY			= ( type == E_TYPE.NORMAL ) ? 448 : 410;

		UILayoutSprite kamihubukiSprite		= new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"res_prt_ninmu_kamifubuki",
			firstPosX,
			firstPosY
		);
        kamihubukiObj = UIManager.Instance.CreateSprite(kamihubukiSprite);
		KamihubukiDefPos = kamihubukiObj.transform.localPosition;

       
		UIManager.RelateParentChild(objLvUpPanel, kamihubukiObj);
		
		// Stays hidden until AnimeKamihubukiTrans activates it on the first KAMI_HUBUKI frame.
		kamihubukiObj.SetActive(false);
	}

	/// <summary>
	/// Creates the parameter up.
	/// </summary>
	void CreateParamUp()
	{
		//パラメータの変化
		objLvUpExplain		= new GameObject("UpParamBase");
		int labelPosY		= 480;
		int posOffY			= 0;


		//基準位置
		int CaptionbasePosY	= 568;
		int baseFirstPosX	= baseInitPosX;
		int baseFirstPosY	= 568;
		int baseResizeX		= 540;
		int	baseResizeY		= 172;
		
        UILayoutSprite captionbaseSprite = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_prt_gurade_base",
			baseFirstPosX,
			baseFirstPosY,
			baseResizeX,
			baseResizeY
		);
		captionbaseSprite.uiPivot		= UIWidget.Pivot.TopLeft;
        captionbaseSprite.uiAtlas       = UIManager.Instance.UICommonAtlas;
        GameObject captionbaseObj = UIManager.Instance.CreateSprite(captionbaseSprite, type : UISprite.Type.Sliced);
		UISprite captionbaseUISprite = captionbaseObj.GetComponent<UISprite>();
		captionbaseUISprite.alpha = 0.75f;
		
		// 親オブジェクト設定
        objLvUpExplain.transform.parent = captionbaseObj.transform.parent;
        // The panel starts at screen x baseInitPosX, while paramUpDefPos has x 0 and the same Y of
        // 568, so the 0.1 s move in DispParamUpInfo slides it in horizontally.
        objLvUpExplain.transform.localPosition = UIManager.ScreenToWorldPoint(baseInitPosX, baseFirstPosY);
        objLvUpExplain.transform.localScale = Vector3.one;

        captionbaseObj.transform.parent = objLvUpExplain.transform;

		//テキスト
		int exPosX	= baseInitPosX + 57;
		int exPosY	= 603;
		// Each shown increase line moves exPosY down by 26, so lines stack without gaps. With play
		// and friend increases but no cost increase, they sit at 603 and 629, and the recovery
		// line sits at 655.
		int exOffsetY = 26;
		string msg;
		POINTS16 targetWorld;

		// ユーザーレベルパラメータ
		FArrayLevelUserParamData arrayLevelParam = DataManager.GetArrayLevelUserParam();

		// 昇級前のレベル
		int beforeLevel = level;

		// プレイパワーUP
		int playurp = arrayLevelParam.GetPlaypointLimitUp(beforeLevel);
		// A zero increase for this level adds no line. The message gets the increase and the new
		// total: a value of 100 before and an increase of 5 give 5 and 105.
		if (playurp > 0) {
			// 前回の設定値
			int plays = playPtBefore;
			playPtBefore += (byte)playurp;
			msg       = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_KOUDOURYOKU_UP), playurp, playurp +plays);
        	targetWorld	= new POINTS16((short)exPosX, (short)exPosY);

            UILayoutLabel lvupMsgLabel		= new UILayoutLabel(
				UILayer.LAYER_MIDDLE,
				msg,
				20,
				targetWorld
			);
			lvupMsgLabel.uiPivot			= UIWidget.Pivot.Left;
            
            GameObject exMsgObj = UIManager.Instance.CreateLabel(lvupMsgLabel);
			
			exMsgObj.transform.parent	= objLvUpExplain.transform;

			exPosY += exOffsetY;
		}


		// デッキコストUP
		int costup = arrayLevelParam.GetCostLimitUp(beforeLevel);
		if (costup > 0) {
			int cost = (ushort)deckCostBefore;
			deckCostBefore += (ushort)costup;
			msg = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_COST_UP), costup, costup + cost);
        	targetWorld	= new POINTS16((short)exPosX, (short)exPosY);


            UILayoutLabel lvupMsgLabel		= new UILayoutLabel(
				UILayer.LAYER_MIDDLE,
				msg,
				20,
				targetWorld
			);
			lvupMsgLabel.uiPivot			= UIWidget.Pivot.Left;
            
            GameObject exMsgObj = UIManager.Instance.CreateLabel(lvupMsgLabel);
			exMsgObj.transform.parent	= objLvUpExplain.transform;

			exPosY += exOffsetY;
		}

		// フレンド枠UP
		int friendup = arrayLevelParam.GetFriendLimitUp(beforeLevel);
		// Same pattern for the friend limit, placed below whichever lines came before it.
		if (friendup > 0) {
			int friend = friendBefore;
			friendBefore += (byte)friendup;
			msg = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_FRIEND_UP), friendup, friendup+ friend);
        	targetWorld	= new POINTS16((short)exPosX, (short)exPosY);
            UILayoutLabel lvupMsgLabel		= new UILayoutLabel(
				UILayer.LAYER_MIDDLE,
				msg,
				20,
				targetWorld
			);
			lvupMsgLabel.uiPivot			= UIWidget.Pivot.Left;
            
            GameObject exMsgObj = UIManager.Instance.CreateLabel(lvupMsgLabel);
			exMsgObj.transform.parent	= objLvUpExplain.transform;

			exPosY += exOffsetY;
		}
		
		// 強度パラメータ回復
		labelPosY += 50;
		// The recovery line is always added, below the increase lines that were shown.
		msg = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_LVUP_KOUDOURYOKU_KAIFUKU));
       	targetWorld	= new POINTS16((short)exPosX, (short)exPosY);

        UILayoutLabel msgLabel		= new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			msg,
			20,
			targetWorld
		);
		msgLabel.uiPivot			= UIWidget.Pivot.Left;
        
        GameObject msgObj = UIManager.Instance.CreateLabel(msgLabel);
		
		msgObj.transform.parent	= objLvUpExplain.transform;

		// Target of the slide-in, and the pose ForceStopParamUpAnime jumps to; the panel stays
		// hidden until DISP_PARAM.
		paramUpDefPos		= UIManager.ScreenToWorldPoint((float)posOffY, (float)CaptionbasePosY);
		objLvUpExplain.SetActive(false);
		
	}

	void CreateRankPrivilege()
	{
		objLvUpExplain = new GameObject("RankPrivilegeRoot");

		int paramUpPosX = 43;

		//基準位置
		int CaptionbasePosY = 513;
		// Background and panel are both offset by baseInitPosX, while paramUpDefPos keeps x 43 and
		// Y 513, so the panel slides in horizontally to its resting place.
		int baseFirstPosX = baseInitPosX + 43;
		int baseFirstPosY = 513;
		int baseResizeX = 454;
		int baseResizeY = 162;
		
        UILayoutSprite captionbaseSprite = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_win_stutes",
			baseFirstPosX,
			baseFirstPosY,
			baseResizeX,
			baseResizeY,
			true
		);
		captionbaseSprite.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject captionbaseObj = UIManager.Instance.CreateSprite(captionbaseSprite, type : UISprite.Type.Sliced);
		
		// 親オブジェクト設定
        objLvUpExplain.transform.parent = captionbaseObj.transform.parent;
        objLvUpExplain.transform.localPosition = UIManager.ScreenToWorldPoint(baseFirstPosX, baseFirstPosY);
        objLvUpExplain.transform.localScale = Vector3.one;

        captionbaseObj.transform.parent = objLvUpExplain.transform;

		// プリントの装飾
		int paintPosX = baseInitPosX + 204;
		int paintPosY = 530;
		UILayoutSprite paintSprite = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_prt_caption_reward_s_02",
			paintPosX,
			paintPosY,
			true
		);
		paintSprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject paintObj = UIManager.Instance.CreateSprite(paintSprite);
		UIManager.RelateParentChild(objLvUpExplain, paintObj);
		
		// テキスト設定
		for (int i = 0; i < 2; i++)
        {
            // Each level has two privilege slots. A PRT_NONE slot gets no label, but the rows stay
            // fixed because Y is 593 + 28 * i, so slot 1 always sits at 621.
            PrivilegeType terrainType = DataManager.GetArrayTrainingRank().GetPrivilegeType(level, i);
            if (terrainType == PrivilegeType.PRT_NONE)
            {
                continue;
            }

			string addMsg = string.Empty;
            // Slot 0 with a zero or negative value shows the SYUREN_KAIKYUTOKUTEN_NO message
            // instead of a formatted value; slot 1 always goes through the type checks.
            int addVal = DataManager.GetArrayTrainingRank().GetPrivilegeParam(level, i);

            // 練習で設定されている0％を変更
            if (i == 0 && addVal <= 0)
            {
				addMsg = SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_KAIKYUTOKUTEN_NO);
            }
			else if(terrainType == PrivilegeType.PRT_HAKU){
                addMsg = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.KAIKYUTOKUTEN_HAKU), addVal);
			}
			else if(terrainType == PrivilegeType.PRT_EXPERIENCE){
                addMsg = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.KAIKYUTOKUTEN_EXP), addVal);
			}
			else if(terrainType == PrivilegeType.PRT_DROP){
                addMsg = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.KAIKYUTOKUTEN_DROP), addVal);
			}

            int explainPosX = 78;
            int explainPosY = 593;
            int explainPosYOffset = 28;
            UILayoutLabel lvupMsgLabel = new UILayoutLabel(
				UILayer.LAYER_MIDDLE,
				addMsg,
				24,
				baseInitPosX + explainPosX,
				explainPosY + (explainPosYOffset * i)
			);
            lvupMsgLabel.uiPivot = UIWidget.Pivot.Left;
            
            GameObject exMsgObj = UIManager.Instance.CreateLabel(lvupMsgLabel);
            UILabel uiLabel = exMsgObj.GetComponent<UILabel>();
            uiLabel.color = UIManager.Instance.defaultBlack;
            UIManager.RelateParentChild(objLvUpExplain, exMsgObj);
        }

		paramUpDefPos = UIManager.ScreenToWorldPoint((float)paramUpPosX, (float)CaptionbasePosY);
		objLvUpExplain.SetActive(false);
	}
	
	void ForceStopOugiAnime()
	{
		// Jumps to the last of the four ougi frames, suffix 03.
		ougiUISprite.spriteName = "res_prt_dani_base_03";
	}

	void ForceStopLvUpPrtAnime()
	{
		//ここでアニメの強制終了処理
		levelUpPrtObj.SetActive(true);
		// Shows the caption at the scale captured in CreateLvUpPrt, undoing the doubled start
		// scale.
		levelUpPrtObj.transform.localScale = LvUpPrtDefScale;
	}

	void ForceStopKamihubukiAnime()
	{
		// Once Unity has destroyed the object, its overloaded null comparison makes kamihubukiObj
		// equal null, so the kamihubuki helpers skip it.
		Object.Destroy(kamihubukiObj);
	}

	void ForceStopParamUpAnime()
	{
		objLvUpExplain.SetActive(true);
		objLvUpExplain.transform.localPosition	= paramUpDefPos;
	}

	/// <summary>
	/// The sprite is set before the index moves, so frames 00 to 03 each show for at least one
	/// frame. The index moves at most once per call, when elapsed time passes offset * (index + 1).
	/// Frame 01 starts after 0.0417 s, 02 after 0.0833 s and 03 after 0.125 s, and the step ends
	/// near 0.167 s, resetting index and timer.
	/// </summary>
	void DispFanAnimation() {
		// 背景画像のアニメ
		
		ougiUISprite.spriteName = fanSprName + string.Format("{0:00}", fanSprIdx);

		fanAnimationTime += Time.deltaTime;

		int pattern		= 4;
		
		float offset	= (float)FAN_ANIME_END_FRAME/pattern * (1.0f/30.0f);
				
		if(fanAnimationTime >= offset * (fanSprIdx+1) ) {
			++fanSprIdx;
		}
		
		if(fanSprIdx == pattern ) {
			fanSprIdx				= 0;
			animeState				= E_ANIME_STATE.LV_UP_PRT;

			fanAnimationTime		= 0.0f;
		}
	}


	// 昇段文字のアニメ
	void DispLvUpPrt()
	{
		if( false == isAnimeLvUpPrt )
		{
			isAnimeLvUpPrt = true;
			levelUpPrtObj.SetActive(true);

			// About 0.233 s, which is 7 frames at 30 fps. FinishDispLvUpPrt, named in the request
			// as its completion callback, moves the state on.
			float animeTime = 0.23333335f;
        	var frame = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, animeTime, new Vector3(0.5f, 0.5f, 1.0f), this, "FinishDispLvUpPrt" );
        	UIAnimeManager.Instance.RequestAnime(levelUpPrtObj, frame);
		}
	}
	
	//演出処理の終了処理コールバック
	void FinishDispLvUpPrt() {

		// The flag is cleared first, so a later run can make the request again. After a forced
		// stop the state stays INVALID and the sequence does not resume.
		isAnimeLvUpPrt	= false;
		if( animeState == E_ANIME_STATE.INVALID ){
			return;
		}
		animeState		= E_ANIME_STATE.KAMI_HUBUKI;

	}

	// 神吹雪のアニメ
	void DispKamihubukiAnimation() {

		// The three helpers read the same elapsed time, so drift, growth and fade stay in step
		// over 0.233 s. The timer resets when the state moves to DISP_PARAM.
		kamihubukiAnimationTime += Time.deltaTime;

		AnimeKamihubukiTrans();	// 移動
		AnimeKamihubukiScale();	// 拡大
		AnimeKamihubukiAlpha();

		// 神帆吹雪終了
		float animeTime = 0.23333335f;

		if (kamihubukiAnimationTime >= animeTime) {
			kamihubukiAnimationTime = 0.0f;
			animeState = E_ANIME_STATE.DISP_PARAM;
		}
	}


	private void AnimeKamihubukiTrans()
	{
		if (null != kamihubukiObj) {
			kamihubukiObj.SetActive(true);

			float kamihubukiTransY = -50.0f;
			float animeTime = 0.23333335f;
			// The drift is linear and converted from image units with ImageToScreenRatio: at 0.117
			// s, halfway through, the sprite is 25 image units along negative Y from its base
			// position.
			float offsetY = UIManager.Instance.ImageToScreenRatio * kamihubukiTransY * kamihubukiAnimationTime / animeTime;
			kamihubukiObj.transform.localPosition = new Vector3(KamihubukiDefPos.x, KamihubukiDefPos.y + offsetY, KamihubukiDefPos.z);
		}
	}

	private void AnimeKamihubukiScale()
	{
		if (null != kamihubukiObj) {
			float endScaleRatio		= 0.10000001f;
			float endAnimeTime		= 0.23333335f;
			
			// Up to 0.1 s the scale factor grows linearly from 1 to 2; at 0.05 s it is 1.5.
			if(kamihubukiAnimationTime <= endScaleRatio){
				float kamihubukiScale = ( 1.0f / endScaleRatio * kamihubukiAnimationTime) + 1.0f;
				kamihubukiObj.transform.localScale = new Vector3(KamihubukiDefScale.x*kamihubukiScale, KamihubukiDefScale.y*kamihubukiScale,1.0f);
			}
			else{
				// 2→2.2倍の拡大
				float kamihubukiScale = ( 0.2f / (endAnimeTime-endScaleRatio) * kamihubukiAnimationTime) + 2.0f;
				kamihubukiObj.transform.localScale = new Vector3(KamihubukiDefScale.x*kamihubukiScale, KamihubukiDefScale.y*kamihubukiScale,1.0f);
			}
		}			
	}

	private void AnimeKamihubukiAlpha()
	{
		if( null != kamihubukiObj )
		{
			// 1→0に馴染みます
			float animeTime = 0.23333335f;
			// Alpha falls linearly from 1 at the start to 0 at 0.233 s; at 0.117 s it is 0.5.
			float kamihubukiAlpha = - kamihubukiAnimationTime / animeTime + 1.0f;
			UISprite kamihubukiUISprite = kamihubukiObj.GetComponent<UISprite>();
			kamihubukiUISprite.alpha = kamihubukiAlpha;
		}
	}

	// 上昇したパラメターの表示
	void DispParamUpInfo() {
		// Works as a one-shot like DispLvUpPrt: it shows the panel and requests a 0.1 s move to
		// paramUpDefPos, whose completion calls FinishParamUpAnime. Later calls during DISP_PARAM
		// do nothing.
		if( isAnimeParamUp == false ){
			Debug.Log("Enter DispParamUpInfo");
			isAnimeParamUp = true;

			// パラメータupのメッセージボックス表示
			objLvUpExplain.SetActive(true);
			animeState = E_ANIME_STATE.DISP_PARAM;

			var frame = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.1f, paramUpDefPos , this, "FinishParamUpAnime" );
			UIAnimeManager.Instance.RequestAnime(objLvUpExplain, frame );
		}
		return;
	}

	void FinishParamUpAnime()
	{
		//最後まで完了したのでリザルト画面は全て閉じた事になる
		bool isStopped = ( animeState == E_ANIME_STATE.INVALID );
		if( !isStopped ){
			animeState = E_ANIME_STATE.FINISH;
		}
		isAnimeLvUpPrt				= false;
		isAnimeParamUp				= false;
		fanSprIdx					= 0;
		if( !isStopped && null != callbackFunc ){
			callbackFunc();
		}
	}


	/// <summary>
	/// True for states 0 to 3, from START until FINISH; INVALID lies above FINISH and also returns
	/// false.
	/// </summary>
	bool IsAnimating() {
		if(animeState >= E_ANIME_STATE.START && animeState < E_ANIME_STATE.FINISH ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The owner calls this each frame; it does nothing before Create, after completion and after a
	/// forced stop.
	/// </summary>
	public void OnUpdate() {

		if( IsAnimating() ) {
			dispFunc[(int)animeState]();
		}
	}
}
