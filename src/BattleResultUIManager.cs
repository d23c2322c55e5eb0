/*
 * Runs the post-battle result screen as a chain of presenter components added to this GameObject,
 * each started from the finish callback of the one before. The order is title, optional sub-quest
 * result, player gold and experience, mitama experience, acquired mitama, then in turn the job,
 * area, first-clear and friendship rewards, then the mitama-over-limit notice. RequestLoad is
 * expected before Init so the territory background and mitama still atlases are requested before
 * Set2DScene and the presenters use them. Init reads the battle result once into flags and
 * counters that later callbacks only read. The owner must call OnUpdate each frame. The confirm
 * button, created hidden, returns to the area scene once the chain sets isFinishResult.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultUIManager : MonoBehaviour {

	/// <summary>
	/// Mitama IDs from this battle's valid mitama drops, in battle order; SetAcquireData appends to
	/// it and never clears it, and ShowGetMitama receives this list.
	/// </summary>
	System.Collections.Generic.List<ushort> getMitamaID = new System.Collections.Generic.List<ushort>();
	private QuestData questData;
	private ShowTitle showTitle;
	private ShowPlayerParam showPlayerParam;
	private ShowGetMitamaExp showGetMitamaExp;
	private ShowGetMitama showGetMitama;
	private ShowReward showReward;
	private ShowFriendShip showFriendShip;
	private ShowMitamaNumOver showMitamaOver;
	private ShowSubQuestResult showSubQuestResult;
	private ShowSerialCode showSerialCode;
	/// <summary>
	/// Decides whether the first-clear reward step runs; its final value is set in Init from the
	/// player's AreaClearHougyoku, not from the area-release data.
	/// </summary>
	private bool isReleaseNewArea = false;
	private bool isExistJobReward = false;
	private bool isExistAreaReward = false;
	private uint getGold = 0;
	private uint getExp = 0;
	private GameObject tenkoObj;
	private Animator tenkoAnimator;

	private string tenkoPrefabPath = "prefab/3Ddata/TenkoQ_A_Result";

	/// <summary>
	/// Becomes true only when the last step of the chain ends; ClickedConfirm ignores clicks until
	/// then.
	/// </summary>
	private bool isFinishResult = false;
	private int jobRewardNum = 0;
	private int areaRewardNum = 0;

	/// <summary>
	/// The button center works out to (192 + 156/2, 718 + 64/2) = (270, 750), which matches the
	/// label position constants below, so the label sits centered on the button.
	/// </summary>
	int OK_BUTTON_POS_X = 192;
	int  OK_BUTTON_POS_Y = 718;
	int OK_BUTTON_WIDTH = 156;
	int OK_BUTTON_HEIGHT = 64;
	int  OK_BUTTON_FONT_POS_X = 270;
	int  OK_BUTTON_FONT_POS_Y = 750;
	int OK_BUTTON_FONT_SIZE = 28;
	/// <summary>
	/// Created hidden in FinishMitamaExpAnimation; the final step enables it only if that has
	/// already run.
	/// </summary>
	private GameObject okBtn = null;

	/// <summary>
	/// Only queues asynchronous atlas requests and does not wait for them.
	/// </summary>
	public void RequestLoad()
	{
		int territoryID = DeckManager.Instance.territoryID;
		string bgAtlasName = JobSelectUtil.GetTerritoryBgAtlasName(territoryID);
		AtlasManager.Instance.RequestResourceLoadAsync( bgAtlasName, AtlasManager.ResourceType.ATLAS, null );

        string[]	stillAtlasName = AtlasManager.Instance.GetMitamaStillAtlasNames();	// 御霊静止画アトラスをリクエスト

        // Static load mode is on only while the mitama still atlases are requested, and is reset
        // to false afterwards.
        ResourceManager.Instance.SetLoadModeStatic(true);

		for( int i = 0; i < stillAtlasName.Length; i++ ){
            AtlasManager.Instance.RequestResourceLoadAsync( stillAtlasName[ i ], AtlasManager.ResourceType.ATLAS, null );
		}

        ResourceManager.Instance.SetLoadModeStatic(false);

	}

	/// <summary>
	/// Order matters: the Tenko model is built first, the quest data is fetched before Set2DScene
	/// reads its drops, and every reward flag is set before the title animation starts the callback
	/// chain.
	/// </summary>
	public void Init()
	{
		SetTenkoModel();

		// クエストデータ取得
		questData = DeckManager.Instance.GetQuestData();

		// New job, area and territory unlocks are passed to JobReleaseManager only for normal jobs
		// with a nonzero opened job ID.
		if (DataManager.GetVBattle ().JobType == JobType.JT_NORMAL &&
		    DataManager.GetVBattle ().OpenJobID != 0) {
			// 新任務開放
			JobReleaseManager.Instance.IsReleaseNewJob = true;
			JobReleaseManager.Instance.JobID = DataManager.GetVBattle ().OpenJobID;

			if (DataManager.GetVBattle ().OpenAreaID != 0) {
				// 新地域開放
				isReleaseNewArea = true;
				JobReleaseManager.Instance.IsReleaseNewArea = true;
				JobReleaseManager.Instance.AreaID = DataManager.GetVBattle ().OpenAreaID;
			}

			if (DataManager.GetVBattle ().OpenTerritoryID != 0) {
				// 新領土開放
				JobReleaseManager.Instance.IsReleaseNewTerritory = true;
			}
		}

		DeckManager.Instance.JobType = DataManager.GetVBattle ().JobType;
		DeckManager.Instance.questID = DataManager.GetVBattle ().JobID;

		// 「地方初クリア―報酬」が出るか判定
		isReleaseNewArea = false;
		if (DataManager.GetVPlayer ().AreaClearHougyoku != 0) {
			isReleaseNewArea = true;
		}

		// 依頼報酬が出るか判定
		if (DataManager.GetVBattle ().RewardNum > 0) {
			isExistJobReward = true;
			jobRewardNum = DataManager.GetVBattle ().RewardNum;
		}

		// 地方初クリア報酬が出るか判定
		if (DataManager.GetVBattle ().AreaRewardType != PresentType.PT_NONE) {
			isExistAreaReward = true;
			areaRewardNum = 1;
		}

		// With a quest ID of zero or less, the quest data is reinitialized as quest 1 of a normal
		// job before the drops are read.
		int questID = DeckManager.Instance.questID;
		// CEROSデバッグ用
		if (questID <= 0) {
			questData.Init (1, JobType.JT_NORMAL, false);
		}
		
		// 演出の生成
		Set2DScene ();
	
		// The title presenter starts the chain; FinishTitleAnimation is called when its animation
		// ends.
		showTitle = gameObject.AddComponent<ShowTitle> ();
		showTitle.SetFinishTitleAnimeCallbackFunc (FinishTitleAnimation);
		showTitle.Create (ShowTitle.E_TYPE.NORMAL_RES);
		
	}


	/// <summary>
	/// Builds, places and lights the 3D Tenko model shown during the early steps, and lays a black
	/// sprite over part of the middle layer.
	/// </summary>
	private void SetTenkoModel(){
		Object obj = Resources.Load (tenkoPrefabPath); 
		tenkoObj = Instantiate (obj) as GameObject;
		tenkoAnimator = tenkoObj.GetComponent<Animator> ();

		// The controller calls ChangeToTenkoIdleMotion when a jump motion ends, which resets the
		// isLevelUP animator flag.
		ResultTenkoController resultTenkoController = tenkoObj.AddComponent<ResultTenkoController>(); 
		resultTenkoController.SetFinishTenkoJumpMotion (ChangeToTenkoIdleMotion);

		//---------- 天狐のモデルを配置　----------
		int posX = 270;
		int posY = 954;
		// The collision box only supplies a UI-layer parent and position: it is placed at (270,
		// 954), 200 by 233 with a bottom pivot, and the model copies its parent and local
		// position.
		UILayoutCollisionBox _layoutBox = new UILayoutCollisionBox( UILayer.LAYER_MIDDLE,
				posX,posY,200,233 );

		_layoutBox.uiPivot = UIWidget.Pivot.Bottom;
		GameObject tenko_team_ally_left_element_collision = UIManager.Instance.CreateCollisionBox( _layoutBox,null );

		tenkoObj.transform.parent = tenko_team_ally_left_element_collision.transform.parent;
		tenkoObj.transform.localPosition = tenko_team_ally_left_element_collision.transform.localPosition;
		tenkoObj.transform.localRotation = Quaternion.Euler (0.0f, 180.0f,0.0f);

		// 天狐モデルを大きくする
		float scale = 260.0f * UIManager.Instance.ImageToScreenRatio;
		tenkoObj.transform.localScale = new Vector3(scale,scale,scale);

		// The model's z is set one unit below the anchor camera's z, while x and y stay where the
		// layout placed it.
		Vector3 anchor_pos = UIManager.Instance.AnchorCamera.transform.position;
		Vector3 tenko_pos = (Vector3)tenkoObj.transform.position;
		tenkoObj.transform.position = new Vector3( tenko_pos.x, tenko_pos.y,anchor_pos.z - 1 ); 

		// UI用ライトの設定
		GameObject	directional_light = GameObject.Find( "Directional light" );
		directional_light.transform.localRotation = Quaternion.identity;
		Light light_comp = directional_light.GetComponent<Light>();
		if( light_comp != null )
		{
			light_comp.color = UIManager.GetColorFromRGB( 124,124,124 );
		}

		// The model stays hidden while the sub-quest result is shown; FinishSubQuestState shows it
		// again.
		if (IsDispSubQuestClearState ()) {
			tenkoObj.SetActive (false);
		}

		//「貼り付き死臭対策」
		int papkrawy_pos_x = 0;
		int papkrawy_pos_y = 704;
		int papkrawy_width = 540;
		int papkrawy_height = 256;

		UILayoutSprite _layout_spr = new UILayoutSprite(UILayer.LAYER_MIDDLE,
				"res_prt_black",
		        papkrawy_pos_x,papkrawy_pos_y,
		        papkrawy_width,papkrawy_height,false );		
		_layout_spr.uiPivot = UIWidget.Pivot.TopLeft;
		UIManager.Instance.CreateSprite( _layout_spr,null,UISprite.Type.Simple );
	}


	/// <summary>
	/// Draws the full-screen territory background on the rearmost layer, then collects the acquired
	/// data.
	/// </summary>
	private void Set2DScene(){
		// 背景の配置
		int width 	= UIManager.Instance.ImageWidth;
		int height 	= UIManager.Instance.ImageHeight;
		int territoryID = DeckManager.Instance.territoryID;
		UIAtlas _ui_atlas = AtlasManager.Instance.GetTerritoryBGAtlas (territoryID);
		
		int still_id = 0;
		string bg_img = string.Empty;
		// Territory 1000 uses its own ID with no padding ("bg_qst_1000"); other territories use
		// their still ID padded to four digits, so still ID 7 gives "bg_qst_0007".
		if (territoryID != 1000) {
			still_id = DataManager.GetArrayTerritory().GetStillID( territoryID );
			bg_img = "bg_qst_" + string.Format( "{0:0000}", still_id );
		} else {
			still_id = territoryID;
			bg_img = "bg_qst_" + still_id;
		}

		UILayoutSprite _layout_spr = new UILayoutSprite(UILayer.LAYER_REARMOST,
		                                                bg_img,
		                                                0,
		                                                0,
		                                                width,
		                                                height,
		                                                false);
		_layout_spr.uiAtlas = _ui_atlas; 
		_layout_spr.uiPivot = UIWidget.Pivot.TopLeft;
		UIManager.Instance.CreateSprite( _layout_spr,null,UISprite.Type.Simple);

		SetAcquireData();
	}

	/// <summary>
	/// Walks the drop list of each battle in the quest and keeps only valid mitama drops; gold and
	/// experience shown later come from the battle result, not from the drops.
	/// </summary>
	private void SetAcquireData(){
		
		uint gold = 0;
		List<ushort> mitamaList = new List<ushort>();

		int battleCount = questData.BattleCount;
		for (int battleNum = 0; battleNum < battleCount; battleNum++) {
			DropDataList drop_data_list = questData.GetDropDataList(battleNum);
			if(drop_data_list != null){
				List<DropDataList.DropData> dropDataList = drop_data_list.GetDropDataList();
				foreach( DropDataList.DropData drop_data  in dropDataList ){
					if( drop_data.isValid ){
						switch( drop_data.dropType ){
						case DropType.DRT_HAKU:
							gold += drop_data.dropParam;
							break;
							
						case DropType.DRT_MITAMA:
							mitamaList.Add(drop_data.dropParam);			
							break;
						default:
							break;
						}
					}
				}
			}
		}
		// GetHaku and GetExperience from the battle result are the totals passed to
		// ShowPlayerParam.
		getGold = DataManager.GetVBattle().GetHaku;
		getExp = DataManager.GetVBattle().GetExperience;
		getMitamaID.AddRange(mitamaList);

	}


	// サブクエの情報を出すかどうか判定
	private bool IsDispSubQuestClearState(){
		
		// True only when the job has sub-quests and at least one of the three was not already
		// cleared before this battle.
		bool isDispSubClearState = false;
		
		int jobID = DataManager.GetVBattle ().JobID;
		JobType   jobType = DataManager.GetVBattle ().JobType;
		
		if (!JobSelectUtil.IsExistSubQuestInJob (jobID, jobType)) {
			return isDispSubClearState;
		}
		
		
		isDispSubClearState = !IsAlreadyClearAllSubQuest();
		
		return isDispSubClearState;
	}
	
	// サブクエを初クリアしたかの判定
	public bool IsFirstClearSubQuest(int _index){
		
		// True only for a change from not cleared to cleared; a sub-quest cleared both before and
		// after counts as not first cleared.
		bool before = DataManager.GetVBattle ().BonusStatusBefore (_index);
		bool after  = DataManager.GetVBattle ().BonusStatusAfter (_index);
		
		// 変更前がtrueならすでにクリア済み（通常はありえない）
		return !before && after;
	}
	
	// 一度のクエストをクリア済みかの判定
	private bool IsAlreadyClearAllSubQuest(){
		
		bool result = false;
		// Checks three sub-quest slots and counts those cleared both before and after; before true
		// and after false does not count. Example: (true,true), (true,true), (false,true) gives 2
		// of 3, so the result is false.
		int totalQuestNum = 3;	// サブクエの数
		int alreadyQuestNum = 0; // クリア済み数
		
		for (int i = 0; i < totalQuestNum; i++) {
			bool before = DataManager.GetVBattle ().BonusStatusBefore (i);
			bool after  = DataManager.GetVBattle ().BonusStatusAfter (i);
			
			if( before && after ){
				alreadyQuestNum++;
			}
		}
		
		if (alreadyQuestNum == totalQuestNum) {
			result = true;
		}
		
		return result;
	}


	/// <summary>
	/// Sets the isLevelUP animator flag that ChangeToTenkoIdleMotion clears.
	/// </summary>
	public void ChangeToTenkoJumpMotion(){
		tenkoAnimator.SetBool ("isLevelUP", true);
	}

	public void ChangeToTenkoIdleMotion(){
		tenkoAnimator.SetBool ("isLevelUP", false);
	}

	public void DestroyTenkoObj(){
		Destroy (tenkoObj);
	}
	
	/// <summary>
	/// Takes the sub-quest path when IsDispSubQuestClearState holds; both paths then reach
	/// ShowPlayerParam with the same gold and experience.
	/// </summary>
	private void FinishTitleAnimation(){
		if (IsDispSubQuestClearState ()) {
			showSubQuestResult = gameObject.GetComponent<ShowSubQuestResult> ();
			if(showSubQuestResult == null){
				showSubQuestResult = gameObject.AddComponent<ShowSubQuestResult> ();
			}
			showSubQuestResult.Create (FinishSubQuestState);
		} else {
			showPlayerParam = gameObject.AddComponent<ShowPlayerParam> ();
			showPlayerParam.SetFinishPlayerParamAnimationCallbackFunc (FinishExpAnimation);
			showPlayerParam.Create (getGold, getExp, ShowPlayerParam.E_SCENE.NORMAL_BATTLE);
		}
	}
	
	/// <summary>
	/// Reuses an existing ShowPlayerParam if one is present, and shows the Tenko model again after
	/// SetTenkoModel hid it.
	/// </summary>
	private void FinishSubQuestState(){
		showPlayerParam = gameObject.GetComponent<ShowPlayerParam> ();
		if(showPlayerParam == null){
			showPlayerParam = gameObject.AddComponent<ShowPlayerParam> ();
		}
		showPlayerParam.SetFinishPlayerParamAnimationCallbackFunc (FinishExpAnimation);
		showPlayerParam.Create (getGold, getExp, ShowPlayerParam.E_SCENE.NORMAL_BATTLE);

		tenkoObj.SetActive (true);
	}

	/// <summary>
	/// Moves Tenko back to idle, then shows mitama experience.
	/// </summary>
	private void FinishExpAnimation(){

		ChangeToTenkoIdleMotion ();

		showGetMitamaExp = gameObject.AddComponent<ShowGetMitamaExp> ();
		showGetMitamaExp.SetFinishMitamaExpAnimation (FinishMitamaExpAnimation);
		// Mitama experience is the player experience divided by 10 with integer division, so 95
		// experience gives 9.
		showGetMitamaExp.Create ((uint)(getExp / 10), null);

	}
	
	/// <summary>
	/// The Tenko model is destroyed here, so the motion methods must not run after this point.
	/// </summary>
	private void FinishMitamaExpAnimation(){

		// ここで天狐モデルの削除
		DestroyTenkoObj ();

		showGetMitama = gameObject.AddComponent<ShowGetMitama> ();
		showGetMitama.SetFinishGetMitamaAnimationCallbackFunc (FinishGetMitamaAnimation);
		showGetMitama.Create (getMitamaID, ShowGetMitama.E_TYPE.NORMAL, null);


		// 確認ボタン表示
		int pos_x = OK_BUTTON_POS_X;
		int pos_y = OK_BUTTON_POS_Y;
		int width = OK_BUTTON_WIDTH;
		int height = OK_BUTTON_HEIGHT;
		
		// The button calls ClickedConfirm on this GameObject by that method name, so renaming the
		// method breaks the button.
		UILayoutButton _layout_btn = new UILayoutButton(UILayer.LAYER_MIDDLE,
				"com_btn_ys_00",gameObject,
				"ClickedConfirm",
				pos_x + width / 2,
				pos_y + height / 2,width,height,
				E_SE.CMN_CHOICE,string.Empty);
		
		_layout_btn.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		okBtn = UIManager.Instance.CreateButton( _layout_btn,null,UISprite.Type.Sliced );

		okBtn.SetActive( false );
		UIManager.RelateParentChild(null, okBtn, false);
		
		//OKボタンテキスト		
		UILayoutLabel _layout_label_ok = new UILayoutLabel(UILayer.LAYER_MIDDLE,
		                                                   SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM),
		                                                   OK_BUTTON_FONT_SIZE,
		                                                   OK_BUTTON_FONT_POS_X,
		                                                   OK_BUTTON_FONT_POS_Y,UILabelEffect.OUTLINE,Color.black);										 
		_layout_label_ok.uiPivot = UIWidget.Pivot.Center;
		GameObject ok_label = UIManager.Instance.CreateLabel(_layout_label_ok,null);

		UILabel label = ok_label.GetComponent<UILabel>();
		label.color = Color.white;

		UIManager.RelateParentChild(okBtn, ok_label, false);

	}
	
	/// <summary>
	/// Starts the reward steps in fixed order: job reward, area reward, first-clear reward, then
	/// friendship. Each missing step is skipped by moving on to the next branch.
	/// </summary>
	private void FinishGetMitamaAnimation(){
		
		if (isExistJobReward) {
			showReward = gameObject.GetComponent<ShowReward> ();
			if(showReward == null){
				showReward = gameObject.AddComponent<ShowReward> ();
			}
			showReward.SetFinishRewardAnimationCallbackFunc (FinishJobRewardAnimation);
			showReward.Init ();
			showReward.Create (ShowReward.E_JOB_TYPE.START, jobRewardNum);
		} else if (isExistAreaReward) {
			InitAreaReward ();
		} else if (isReleaseNewArea) {
			InitAreaHougyoku ();
		} else {
			InitFriendShipPt ();
		}
	}

	/// <summary>
	/// Moves on after the job reward, using the same fallthrough as FinishGetMitamaAnimation minus
	/// the job step.
	/// </summary>
	private void FinishJobRewardAnimation(){															 
		if (isExistAreaReward) {
			InitAreaReward ();
		} else if (isReleaseNewArea) {
			InitAreaHougyoku ();
		} else {
			InitFriendShipPt ();
		}
	}

	/// <summary>
	/// Moves on after the area reward or the serial-code form.
	/// </summary>
	private void FinishAreaRewardAnimation(){
		if (isReleaseNewArea) {
			InitAreaHougyoku ();
		} else {
			InitFriendShipPt ();
		}
	}

	private void FinishGetHougyokuAnimation(){
		InitFriendShipPt ();
	}

	/// <summary>
	/// After friendship points, the over-limit notice appears only when the mitama count exceeds
	/// MitamaLimit; otherwise the result is finished and the button shown.
	/// </summary>
	private void FinishFriendShipPtAnimation(){
		if (DataManager.GetVMitama ().NUM > DataManager.GetVPlayer ().MitamaLimit) {
			showMitamaOver = gameObject.AddComponent<ShowMitamaNumOver> ();
			showMitamaOver.SetFinishMitamaNumOverCallbackFunc (FinishMitamaNumOverAnimation);
			int value = DataManager.Instance.adjust_param.GetValue (E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
			// Here the flag passed to the notice compares the limit parameter with the player's
			// MitamaLimit, not with the mitama count.
			if (value <= DataManager.GetVPlayer ().MitamaLimit) {
				showMitamaOver.Create (true, ShowMitamaNumOver.E_TYPE.NINMU);
			} else {
				showMitamaOver.Create (false, ShowMitamaNumOver.E_TYPE.NINMU);
			}
		} else {
			isFinishResult = true;

			if(okBtn)
			{
				okBtn.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Final step after the over-limit notice: marks the result finished and shows the button if it
	/// exists.
	/// </summary>
	private void FinishMitamaNumOverAnimation(){
		isFinishResult = true;	
		if(okBtn)
		{
			okBtn.SetActive(true);
		}
	}

	/// <summary>
	/// 地方クリア報酬が出る際の処理
	/// </summary>
	private void InitAreaReward(){
		//シリアル番号入力フォーム
		if (DataManager.GetVBattle ().AreaRewardType == PresentType.PT_SERIAL_INFO) {
			// A serial-info area reward opens the serial-code form, with a message built from the
			// job's area name; any other reward type goes through ShowReward with areaRewardNum,
			// which is always 1.
			if (showSerialCode == null) {
				showSerialCode = gameObject.AddComponent<ShowSerialCode> ();
			}
			int jobID = DataManager.GetVBattle ().JobID;
			int areaID = DataUtil.GetJobBelongArea (DataManager.GetVBattle ().JobType, jobID);
			string areaName = DataUtil.GetAreaName (DataManager.GetVBattle ().JobType, areaID);
			string _msg = string.Format (SysMsgManager.GetMsg (E_SYS_MSG.NINMU_KIIKI_HATUCLEAR_HOUSYU00), areaName);
			uint seriaNumber = DataManager.GetVBattle ().AreaRewardParam;
			string userHoldSerial = DataManager.GetVBattle ().AreaRewardString;
			showSerialCode.CreateUI (seriaNumber, _msg, userHoldSerial, FinishAreaRewardAnimation);
		} else {
			showReward = gameObject.GetComponent<ShowReward> ();
			if (showReward == null) {
				showReward = gameObject.AddComponent<ShowReward> ();
			}
			showReward.Init ();
			showReward.SetFinishRewardAnimationCallbackFunc (FinishAreaRewardAnimation);
			showReward.Create (ShowReward.E_JOB_TYPE.AREA, areaRewardNum);
		}
	}

	/// <summary>
	/// jobRewardNum is overwritten with the first-clear reward amount from the adjust parameters
	/// before ShowReward starts.
	/// </summary>
	private void InitAreaHougyoku(){
		showReward = gameObject.GetComponent<ShowReward> ();
		if (showReward == null) {
			showReward = gameObject.AddComponent<ShowReward> ();
		}
		showReward.SetFinishRewardAnimationCallbackFunc (FinishGetHougyokuAnimation);
		showReward.Init ();

		AdjustParam adjust = DataManager.Instance.adjust_param;
		jobRewardNum = adjust.GetValue (E_PARAM.NINMU_KIKICLEARHOUSYU_HOUGYOKU);

		showReward.Create (ShowReward.E_JOB_TYPE.FIRST_CLEAR, jobRewardNum);
	}

	/// <summary>
	/// Looks at the friend deck slot. Friendship points are shown only for a valid friend whose
	/// help was not already used. Otherwise the over-limit check or the finish runs at once, with
	/// the same logic in both branches.
	/// </summary>
	private void InitFriendShipPt(){ 
		UnitPlayer player = 
			DeckManager.Instance.GetUnitPlayer ((int)DeckManager.MemberType.FRIEND);

		if (UnitBase.IsValidIdentify (player.identify)) {
			if (!DataManager.GetVBattle ().HelpAlreadyF) {
				showFriendShip = gameObject.AddComponent<ShowFriendShip> ();
				showFriendShip.SetFinishFriendShipPtAnimationCallbackFunc (FinishFriendShipPtAnimation);
				showFriendShip.Create ();
			} else if (DataManager.GetVMitama ().NUM > DataManager.GetVPlayer ().MitamaLimit) {
				showMitamaOver = gameObject.AddComponent<ShowMitamaNumOver> ();
				showMitamaOver.SetFinishMitamaNumOverCallbackFunc (FinishMitamaNumOverAnimation);

				int value = DataManager.Instance.adjust_param.GetValue (E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
				if (value <= DataManager.GetVMitama ().NUM) {
					showMitamaOver.Create (true, ShowMitamaNumOver.E_TYPE.NINMU);
				} else {
					showMitamaOver.Create (false, ShowMitamaNumOver.E_TYPE.NINMU);
				}
			} else {
				isFinishResult = true;
				
				if(okBtn)
				{
					okBtn.SetActive(true);
				}
			}
		} else {
			// Here the notice flag compares the limit parameter with the current mitama count.
			if (DataManager.GetVMitama ().NUM > DataManager.GetVPlayer ().MitamaLimit) {
				showMitamaOver = gameObject.AddComponent<ShowMitamaNumOver> ();
				showMitamaOver.SetFinishMitamaNumOverCallbackFunc (FinishMitamaNumOverAnimation);
				int value = DataManager.Instance.adjust_param.GetValue (E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
				if (value <= DataManager.GetVMitama ().NUM) {
					showMitamaOver.Create (true, ShowMitamaNumOver.E_TYPE.NINMU);
				} else {
					showMitamaOver.Create (false, ShowMitamaNumOver.E_TYPE.NINMU);
				}
			} else {
				isFinishResult = true;
				
				if(okBtn)
				{
					okBtn.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Forwards the frame update only to the sub-quest, friendship, over-limit, reward and
	/// serial-code presenters that exist; the others are not updated here.
	/// </summary>
	public void OnUpdate()
	{
		if (showSubQuestResult != null)
		{
			showSubQuestResult.OnUpdate();
		}

		if (showFriendShip != null)
		{
			showFriendShip.OnUpdate();
		}

		if (showMitamaOver != null)
		{
			showMitamaOver.OnUpdate();
		}

		if (showReward != null)
		{
			showReward.OnUpdate();
		}

		if (showSerialCode != null)
		{
			showSerialCode.OnUpdate();
		}
	
	}


	/// <summary>
	/// Destroys the Tenko model together with this manager in case the chain never reached
	/// FinishMitamaExpAnimation.
	/// </summary>
	void OnDestroy()
	{
		Destroy (tenkoObj);
	}

	/// <summary>
	/// Requests the area scene and hides the button only after isFinishResult is set, so clicks
	/// during the animations do nothing.
	/// </summary>
	private void ClickedConfirm()
	{
		if( isFinishResult )
		{	
			// 戻る移動
			SceneType sceneToChange = SceneType.ST_AREA;

			SceneManager.Instance.RequestChangeScene( sceneToChange, false );
			
			okBtn.SetActive( false );
		}
	}
}
