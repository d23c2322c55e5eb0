/*
 * Plays the post-battle training result screen as a chain of display steps, each driven by a Show*
 * component on this GameObject that calls FinishState back when its animation ends. The caller
 * runs RequestLoad to queue the background and mitama atlases, Initialize to read the battle
 * result, then Create to start at either the ranking or the title step, and calls OnUpdate every
 * frame while the chain runs. FinishState reads nowState to choose the next component, skipping
 * steps that the battle data marks as absent, up to the mitama-overflow notice and a confirm
 * button. That button changes the scene to the reception scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingBattleResultManager : MonoBehaviour {
	/// <summary>
	/// Listed in display order. OK is the idle end state, and INVALID is the value before Create
	/// runs, which FinishState rejects with an error log.
	/// </summary>
	public enum E_STATE
	{
		RANKING,
		TITLE,
		PLAYER_PARAM,
		MITAMA_EXP,
		GET_MITAMA,
		GET_TRAINING_PT,
		RANKUP_REWARD,
		MASTER_REWARD,
		GET_COMPE_PT,
		OVER,
		OK,
		NUM,
		INVALID
	}

	private const string tenkoPrefabPath = "prefab/3Ddata/TenkoQ_A_Result";

	/// <summary>
	/// Holds the step that is on screen now, so FinishState knows which step just ended and which
	/// to start next.
	/// </summary>
	private E_STATE nowState = E_STATE.INVALID;

	/// <summary>
	/// Both are set in Initialize and decide whether the rank-up and master reward steps run or are
	/// skipped.
	/// </summary>
	private bool isExistRankupReward;
	private bool isExistMasterReward;

	/// <summary>
	/// Exists only from the end of the title step until the mitama-exp step ends, when
	/// DestroyTenkoObj removes it; the motion methods need it in that window.
	/// </summary>
	private GameObject tenkoObj;
	private Animator tenkoAnimator;


	private ShowTitle showTitle;
	private ShowRanking showRanking;
	private ShowPlayerParam showPlayerParam;
	private ShowGetMitamaExp showGetMitamaExp;
	private ShowGetMitama showGetMitama;
	private ShowGetTrainingPoint showGetTrainingPt;
	private ShowMitamaNumOver showMitamaNumOver;
	private ShowReward showReward;
	private ShowGetCompetitionPoint showGetCompePt;


	// 獲得した値
	private uint		getGold = 0;		// 獲得白
	private uint		getExp = 0;			// 獲得経験値
	private uint		getMitamaExp = 0;	// 獲得御魂
	/// <summary>
	/// Filled in SetAcquireData and handed to ShowGetMitama when the battle dropped mitama.
	/// </summary>
	private List<ushort>	getMitamaID = null;		// 御魂獲得情報


	/// <summary>
	/// Only queues async requests with no completion callback, so nothing here waits for the
	/// atlases. CreateBG later reads the training background atlas.
	/// </summary>
	public void RequestLoad()
	{
		string name = "bundle/atlas/training/bg/TrainingBGAtlas";
		AtlasManager.Instance.RequestResourceLoadAsync(
			name, 
			AtlasManager.ResourceType.ATLAS, 
			null);
		
		string[] mitamaStillNames = AtlasManager.Instance.GetMitamaStillAtlasNames();
		
		// 御霊のアトラスが重複して使われるため LoadMode を staticに 
		ResourceManager.Instance.SetLoadModeStatic( true );
		for( int i=0; i<mitamaStillNames.Length; ++i )
		{
			AtlasManager.Instance.RequestResourceLoadAsync(
				mitamaStillNames[i], 
				AtlasManager.ResourceType.ATLAS, 
				null);
		}
		ResourceManager.Instance.SetLoadModeStatic( false );
	}

	/// <summary>
	/// Must run before the title step finishes, because the player-param step reads the gold and
	/// exp values that SetAcquireData stores here.
	/// </summary>
	public void Initialize()
	{
		DeckManager.Instance.questID	= DataManager.GetVBattle().JobID;
        DeckManager.Instance.JobType    = DataManager.GetVBattle().JobType;

		Debug.Log("==========RewardRankupType = " + DataManager.GetVBattle().RewardRankupType);
		Debug.Log("==========RewardMasterType = " + DataManager.GetVBattle().RewardMasterType);

		// v3.00 now i regards that the value is PT_START is that the data is not existed.
		isExistRankupReward = (DataManager.GetVBattle().RewardRankupType == PresentType.PT_START) ? false : true;
		isExistMasterReward = (DataManager.GetVBattle().RewardMasterType == PresentType.PT_START) ? false : true;
		
		SetAcquireData();
	}

	/// <summary>
	/// A training order equal to MAX_TRAINING_ORDER skips the ranking step and opens directly on
	/// the title. Every other order shows the ranking first, and its callback then leads to the
	/// title.
	/// </summary>
	public void Create()
	{
		CreateBG();

		DeckManager.TrainingData trainingData = DeckManager.Instance.trainingData;
		if(trainingData.order == TrainingOrder.MAX_TRAINING_ORDER)
		{
			nowState = E_STATE.TITLE;
			// Reuses a component already on the object and adds one only when none exists. Each
			// step below does the same, so running the chain again does not pile up duplicate
			// components.
			showTitle = gameObject.GetComponent<ShowTitle>();
			if(showTitle == null)
			{
				showTitle = gameObject.AddComponent<ShowTitle>();
			}
			showTitle.Create(ShowTitle.E_TYPE.TRAINING_RES);
			showTitle.SetFinishTitleAnimeCallbackFunc(FinishState);
		}
		else
		{
			nowState = E_STATE.RANKING;
			showRanking = gameObject.GetComponent<ShowRanking>();
			if(showRanking == null)
			{
				showRanking = gameObject.AddComponent<ShowRanking>();
			}
			showRanking.CreateLayout();
			showRanking.SetFinishShowRankingCallbackFunc(FinishState);
		}
	}

	/// <summary>
	/// The reward component is updated only once it exists, and not while the competition-point
	/// step is showing.
	/// </summary>
	public void OnUpdate()
	{
		if(showReward != null)
		{
			if(nowState != E_STATE.GET_COMPE_PT)
			{
				showReward.OnUpdate();
			}
		}
	}

	public void ChangeToTenkoJumpMotion()
	{
		tenkoAnimator.SetBool("isLevelUP", true);
	}

	/// <summary>
	/// Registered in SetTenkoModel as the callback for when the jump motion ends, so each level-up
	/// jump falls back to idle by itself.
	/// </summary>
	public void ChangeToTenkoIdleMotion()
	{
		tenkoAnimator.SetBool("isLevelUP", false);
	}

	public void DestroyTenkoObj()
	{
		Destroy(tenkoObj);
	}

	/// <summary>
	/// Drives the state machine. Each case is run by the callback of the step that just ended,
	/// starts the next step's component, hooks that component's callback back to this method, and
	/// records the new state. Cases that can skip steps hand off to ProcessMasterReward,
	/// GetCompePtProc or ProcessPossessOver, and those set nowState themselves.
	/// </summary>
	void FinishState()
	{
		switch(nowState)
		{
		case E_STATE.RANKING:
			showTitle = gameObject.GetComponent<ShowTitle>();
			if(showTitle == null)
			{
				showTitle = gameObject.AddComponent<ShowTitle>();
			}
			showTitle.Create(ShowTitle.E_TYPE.TRAINING_RES);
			showTitle.SetFinishTitleAnimeCallbackFunc(FinishState);
			nowState = E_STATE.TITLE;
			break;
		case E_STATE.TITLE:
			SetTenkoModel();
			// 次はＨＰ増分
			showPlayerParam = gameObject.GetComponent<ShowPlayerParam>();
			if(showPlayerParam == null)
			{
				showPlayerParam = gameObject.AddComponent<ShowPlayerParam>();
			}
			showPlayerParam.Create(getGold, getExp, ShowPlayerParam.E_SCENE.TRAINING_BATTLE);
			showPlayerParam.SetFinishPlayerParamAnimationCallbackFunc(FinishState);
			nowState = E_STATE.PLAYER_PARAM;
			break;
		case E_STATE.PLAYER_PARAM:
			showGetMitamaExp = gameObject.GetComponent<ShowGetMitamaExp>();
			if(showGetMitamaExp == null)
			{
				showGetMitamaExp = gameObject.AddComponent<ShowGetMitamaExp>();
			}
			// When the enemies dropped no mitama, the title sprites go to the mitama-exp step.
			// Otherwise null is passed and the sprites go on to the get-mitama step instead.
			List<GameObject> titleSpr = showTitle.TitleSpr;
			if( DataManager.GetVBattle().GetMitamaNum == 0 )
			{
				// 敵が落とす御霊が無い時
				showGetMitamaExp.Create(getMitamaExp, titleSpr);
			}
			else
			{
				showGetMitamaExp.Create(getMitamaExp, null);
			}
			showGetMitamaExp.SetFinishMitamaExpAnimation(FinishState);
			nowState = E_STATE.MITAMA_EXP;
			break;
		case E_STATE.MITAMA_EXP:
			// The character model is removed here whatever follows, so the get-mitama and later
			// steps run without it.
			DestroyTenkoObj();
			// 御魂獲得はあるかどうか
			if(DataManager.GetVBattle().GetMitamaNum!=0)
			{
				showGetMitama = gameObject.GetComponent<ShowGetMitama>();
				if(showGetMitama == null)
				{
					showGetMitama = gameObject.AddComponent<ShowGetMitama>();
				}
				List<GameObject> titleSpr2 = showTitle.TitleSpr;
				showGetMitama.Create(getMitamaID, ShowGetMitama.E_TYPE.TRAINING, titleSpr2);
				showGetMitama.SetFinishGetMitamaAnimationCallbackFunc(FinishState);
				nowState = E_STATE.GET_MITAMA;
			}
			else
			{
				showGetTrainingPt = gameObject.GetComponent<ShowGetTrainingPoint>();
				if(showGetTrainingPt == null)
				{
					showGetTrainingPt = gameObject.AddComponent<ShowGetTrainingPoint>();
				}
				// Both branches that reach the training-point step set it up identically with the
				// current training order.
				showGetTrainingPt.Initialize( DeckManager.Instance.trainingData.order );
				showGetTrainingPt.CreateLayout();
				showGetTrainingPt.SetFinishShowGetTrainingPoint(FinishState);
				nowState = E_STATE.GET_TRAINING_PT;
			}
			break;
		case E_STATE.GET_MITAMA:
			showGetTrainingPt = gameObject.GetComponent<ShowGetTrainingPoint>();
			if(showGetTrainingPt == null)
			{
				showGetTrainingPt = gameObject.AddComponent<ShowGetTrainingPoint>();
			}
			showGetTrainingPt.Initialize(DeckManager.Instance.trainingData.order);
			showGetTrainingPt.CreateLayout();
			showGetTrainingPt.SetFinishShowGetTrainingPoint(FinishState);
			nowState = E_STATE.GET_TRAINING_PT;
			break;
		// With no rank-up reward this falls through to the master reward check, and from there
		// possibly on to the competition and overflow checks, all within a single callback.
		case E_STATE.GET_TRAINING_PT:
			if(isExistRankupReward)
			{
				showReward = gameObject.GetComponent<ShowReward>();
				if(showReward == null)
				{
					showReward = gameObject.AddComponent<ShowReward>();
				}
				showReward.SetFinishRewardAnimationCallbackFunc(FinishState);
				showReward.Init();
				showReward.Create(ShowReward.E_JOB_TYPE.RANK_UP, 1);
				nowState = E_STATE.RANKUP_REWARD;
			}
			else
			{
				ProcessMasterReward();
			}
			break;
		case E_STATE.GET_COMPE_PT:
			ProcessPossessOver();
			break;
		case E_STATE.RANKUP_REWARD:
			ProcessMasterReward();
			break;
		case E_STATE.MASTER_REWARD:
			GetCompePtProc();
			break;
		// Reached after the over-limit notice has been shown; the confirm button appears only now.
		case E_STATE.OVER:
			CreateConfirmBtn();
			nowState = E_STATE.OK;
			break;
		case E_STATE.OK:
			// 何もしない
			break;
		default:
			Debug.LogError("invalid State[ " + nowState + " ]");
			break;
		}

	}

	/// <summary>
	/// Copies the battle's gold, exp and mitama exp into the fields that the player-param and
	/// mitama-exp steps read.
	/// </summary>
	void SetAcquireData()
	{
		getGold			= DataManager.GetVBattle().GetHaku;
		getExp			= DataManager.GetVBattle().GetExperience;
		getMitamaExp	= DataManager.GetVBattle().GetExperienceMitama;
		getMitamaID	= new List<ushort>();
		getMitamaID.Add( 1 );
		if( DataManager.GetVBattle().CompetitionID != 0 )
		{
			VBattleData battle_data = DataManager.GetVBattle();
		}
	}

	void ProcessMasterReward()
	{
		if(isExistMasterReward)
		{
			showReward = gameObject.GetComponent<ShowReward>();
			if(showReward == null)
			{
				showReward = gameObject.AddComponent<ShowReward>();
			}
			showReward.SetFinishRewardAnimationCallbackFunc(FinishState);
			showReward.Init();
			showReward.Create(ShowReward.E_JOB_TYPE.MASTER, 1);
			nowState = E_STATE.MASTER_REWARD;
		}
		else
		{
			GetCompePtProc();
		}
	}

	void GetCompePtProc()
	{
		if(DataManager.GetVBattle().CompetitionID != 0)
		{
			showGetCompePt = gameObject.GetComponent<ShowGetCompetitionPoint>();
			if(showGetCompePt == null)
			{
				showGetCompePt = gameObject.AddComponent<ShowGetCompetitionPoint>();
			}
			showGetCompePt.SetFinishGetCompePointAnimationCallbackFunc(FinishState);
			showGetCompePt.CreateLayout();
			nowState = E_STATE.GET_COMPE_PT;
		}
		else
		{
			ProcessPossessOver();
		}
	}

	/// <summary>
	/// The notice appears only when the owned mitama count is strictly above the player's limit; a
	/// count equal to the limit goes straight to the confirm button. isMax is true once the limit
	/// has reached the adjustable upper bound, for example a limit of 300 with a bound of 300.
	/// </summary>
	void ProcessPossessOver()
	{
		int nowMitamaNum = DataManager.GetVMitama().NUM;
		int mitamaLimit = DataManager.GetVPlayer().MitamaLimit;
		if(nowMitamaNum > mitamaLimit)
		{
			showMitamaNumOver = gameObject.GetComponent<ShowMitamaNumOver>();
			if(showMitamaNumOver == null)
			{
				showMitamaNumOver = gameObject.AddComponent<ShowMitamaNumOver>();
			}
			int max_limit = DataManager.Instance.adjust_param.GetValue( E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI );
			
			bool isMax = (max_limit <= mitamaLimit) ? true : false;
			showMitamaNumOver.Create(isMax, ShowMitamaNumOver.E_TYPE.NINMU);
			nowState = E_STATE.OVER;
		}
		else
		{
			CreateConfirmBtn();
			nowState = E_STATE.OK;
		}
	}

	/// <summary>
	/// Fills the whole image area on the rear layer with a sliced sprite from the training
	/// background atlas, anchored top-left at 0,0.
	/// </summary>
	void CreateBG()
	{
		int posX = 0;
		int posY = 0;

		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_REAR,
		                                           "bg_jit_0000",
		                                           posX,
		                                           posY,
		                                           UIManager.Instance.ImageWidth,
		                                           UIManager.Instance.ImageHeight,
		                                           false
		                                           );
		UIAtlas atlas = AtlasManager.Instance.GetTrainingBGAtlas();
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		layout.uiAtlas = atlas;
		UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
	}
	
	/// <summary>
	/// A collision box laid out at 270,954 with a bottom pivot gives a UI-space position. The model
	/// is then parented beside that box and copies its local position, and is turned 180 degrees to
	/// face the viewer.
	/// </summary>
	void SetTenkoModel()
	{
		Object tenkoLoaderPrefab = Resources.Load(tenkoPrefabPath);
		tenkoObj = Instantiate(tenkoLoaderPrefab) as GameObject;
		tenkoAnimator = tenkoObj.GetComponent<Animator>();
		ResultTenkoController resultTenkoController = tenkoObj.AddComponent<ResultTenkoController>();
		resultTenkoController.SetFinishTenkoJumpMotion(ChangeToTenkoIdleMotion);
		
		int posX = 270;
		int posY = 954;
		//コリジョンボックス作成・配置
		UILayoutCollisionBox layout2 = new UILayoutCollisionBox(UILayer.LAYER_MIDDLE, posX, posY, 200, 233);
		layout2.uiPivot = UIWidget.Pivot.Bottom;
		GameObject collisionBoxObj = UIManager.Instance.CreateCollisionBox(layout2, null);
		tenkoObj.transform.parent = collisionBoxObj.transform.parent;
		tenkoObj.transform.localPosition = collisionBoxObj.transform.localPosition;
		tenkoObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
		
		//ローダー人形のスケール調整
		float scale = 260 * UIManager.Instance.ImageToScreenRatio;
		tenkoObj.transform.localScale = new Vector3(scale, scale, scale);
		
		//ローダー人形の位置調整
		Vector3 cameraPos = UIManager.Instance.AnchorCamera.transform.position;
		Vector3 charaPos = tenkoObj.transform.position;
		// Keeps the screen x and y and sets z to one unit less than the anchor camera's z.
		tenkoObj.transform.position = new Vector3(charaPos.x, charaPos.y, cameraPos.z - 1);
		
		//ローダーの照明明るさ調整
		GameObject lightDirectional = GameObject.Find("Directional light");
		lightDirectional.transform.localRotation = Quaternion.identity;
		Light directionalLight = lightDirectional.GetComponent<Light>();
		if(directionalLight != null)
		{
			directionalLight.color = UIManager.GetColorFromRGB(124,124,124);
		}


	}

	void CreateConfirmBtn()
	{
		int posX = 270;
		int posY = 750;
		int width = 150;
		int height = 64;

		GameObject buttonObj = null;
		// Gives this GameObject and the name of ClickedConfirmBtn as the click target, so that
		// method's name must stay in step with this string.
		UILayoutButton layout = new UILayoutButton(UILayer.LAYER_MIDDLE,
		                                           "com_btn_ys_00",
		                                           gameObject,
		                                           "ClickedConfirmBtn",
		                                           posX,
		                                           posY,
		                                           width,
		                                           height,
		                                           E_SE.CMN_CHOICE,
		                                           string.Empty);
		layout.uiAtlas = UIManager.Instance.UICommonAtlas;
		
		buttonObj = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Sliced);
		
		//文字(白)
		UILayoutLabel layout2 = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                          SysMsgManager.GetMsg( E_SYS_MSG.BTN_CONFIRM ),
		                                          28,
		                                          posX,
		                                          posY,
		                                          UILabelEffect.OUTLINE,
		                                          Color.black);
		// The label takes the button's position and is made a child of the button, so it moves
		// with it. Its text is white with a black outline.
		GameObject labelShadowObj = UIManager.Instance.CreateLabel(layout2, null);
		UILabel shadowLabelLabel = labelShadowObj.GetComponent<UILabel>();
		shadowLabelLabel.color = Color.white;
		UIManager.RelateParentChild(buttonObj, labelShadowObj, false);
	}

	void ClickedConfirmBtn()
	{
		SceneManager.Instance.RequestChangeScene(SceneType.ST_RECEPTION, false);
	}

	/// <summary>
	/// Joins all ASCII digits in order and ignores every other character, so "Rank12" and "R1a2"
	/// both give 12. With no digits the string is empty and int.Parse throws FormatException; a
	/// long run of digits can overflow int and throw too.
	/// </summary>
	public static int GetRankNum(string rankName)
	{
		string stringN = string.Empty;
		foreach(char ch in rankName)
		{
			if('0' <= ch && ch <= '9')
			{
				stringN += ch;
			}
		}
		
		return int.Parse(stringN);
	}
}
