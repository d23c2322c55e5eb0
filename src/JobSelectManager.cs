/*
 * Runs the quest-selection screen as a hub over sub-screen components that Initialize adds to the
 * same GameObject: territory, area, job, friend, display order, deck and UI effect. On entry it
 * either shows the territory map at once, or asks the server for territory or special-command data
 * and then loads a territory background before area selection starts. Click handlers move between
 * sub-screens by destroying or hiding one and initializing or showing another, while
 * DeckManager.Instance holds the chosen territory ID, area ID and job type. A popup queue then
 * walks E_DISP_POPUP in enum order, stepping each popup through OPEN and WAIT_CLOSE; the owner
 * must call OnUpdate each frame, because Update is empty. Separate name lists drive async loading
 * and unloading of texture sets for the atlases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JobSelectManager : MonoBehaviour
{
	/// <summary>
	/// The callback is one-shot: SendMsgFinishCreateUI calls it once the first screen is built,
	/// then clears it, so it has to be set again before it can fire again.
	/// </summary>
	public void SetFinishCreateUI(JobSelectManager.FinishCreateUI func)
	{
		this.callbackFunc = func;
	}

	public GameObject ObjectBG
	{
		get
		{
			return this.objectBG;
		}
		set
		{
			this.objectBG = value;
		}
	}

	public TerritorySelect TerritorySelect
	{
		get
		{
			return this.territory;
		}
	}

	public JobSelect JobSelect
	{
		get
		{
			return this.job;
		}
	}

	/// <summary>
	/// Builds a title base sprite at (62, 99) with a top-left pivot, plus an empty label at (270,
	/// 124); SetTitleLabel fills in the text later.
	/// </summary>
	public void CreateTitle()
	{
		GameObject go = null;
		int px = 62;
		int py = 99;
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base", px, py, true);
		layout.uiAtlas = UIManager.Instance.UICommonAtlas;
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		go = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
		int px2 = 270;
		int py2 = 124;
		UILayoutLabel label = new UILayoutLabel(UILayer.LAYER_MIDDLE, string.Empty, 0x18, px2, py2, UILabelEffect.OUTLINE, Color.white);
		GameObject obj = UIManager.Instance.CreateLabel(label, null);
		this.titleUILabel = obj.GetComponent<UILabel>();
		// Parenting the label under the base sprite lets SetTitleActive show or hide both by
		// toggling the label's parent.
		UIManager.RelateParentChild(go, obj, false);
	}

	/// <summary>
	/// Builds the title on first use, so either setter can be called before CreateTitle.
	/// </summary>
	public void SetTitleLabel(string title)
	{
		if (this.titleUILabel == null)
		{
			this.CreateTitle();
		}
		this.titleUILabel.text = title;
	}

	public void SetTitleActive(bool isActive)
	{
		if (this.titleUILabel == null)
		{
			this.CreateTitle();
		}
		// Toggles the base sprite, which is the label's parent, so the label follows it.
		this.titleUILabel.gameObject.transform.parent.gameObject.SetActive(isActive);
	}

	public void CreateBackBtn()
	{
		int px = 0;
		int py = 96;
		UILayoutButton layout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_back", base.gameObject, string.Empty, px, py, E_SE.CMN_CHOICE, string.Empty);
		layout.uiAtlas = UIManager.Instance.UICommonAtlas;
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		this.backBtn = UIManager.Instance.CreateButton(layout, null, UISprite.Type.Simple);
		this.backBtn.name = "BackBtn";
	}

	/// <summary>
	/// The handler is named by a string stored in ClickFunctionName, not by a delegate, so renaming
	/// the handler method is not checked at compile time.
	/// </summary>
	public void SetBackBtnCallbackFunc(string callbackFunc)
	{
		if (this.backBtn == null)
		{
			this.CreateBackBtn();
		}
		UIButtonInteract btnInteract = this.backBtn.GetComponent<UIButtonInteract>();
		btnInteract.ClickFunctionName = callbackFunc;
	}

	public void SetBackBtnActive(bool isActive)
	{
		if (this.backBtn == null)
		{
			this.CreateBackBtn();
		}
		this.backBtn.SetActive(isActive);
	}

	public bool IsSpecialTerrTut
	{
		get
		{
			return this.isSpecialTerrTut;
		}
		set
		{
			this.isSpecialTerrTut = value;
		}
	}

	public bool ConfigTutFlag
	{
		get
		{
			return this.configTutFlag;
		}
	}

	public UIAtlas MitamaAtlas
	{
		get
		{
			return this.mitamaAtlas;
		}
	}

	public UIAtlas BossStillAtlas
	{
		get
		{
			return this.bossStillAtlas;
		}
	}

	public UIAtlas JobClientAtlas
	{
		get
		{
			return this.jobClientAtlas;
		}
	}

	/// <summary>
	/// Unloads the previous set and destroys its atlas, then rebuilds the path list and queues
	/// async texture loads; the atlas itself is built later by SetMitamaAtlas from the same list.
	/// Paths are not de-duplicated. For example, two decks with 3 mitama each plus 4 friend entries
	/// give 10 paths.
	/// </summary>
	public void RequestLoadDeckMemberTexture()
	{
		if (this.mitamaAtlas != null)
		{
			foreach (string path in this.mitamaTexNameList)
			{
				this.resourceMgr.UnloadAssets(path, false);
			}
			UnityEngine.Object.Destroy(this.mitamaAtlas.gameObject);
		}
		this.mitamaTexNameList.Clear();
		// Deck indices 0 to 5 are scanned; null decks and null slots add nothing.
		for (int i = 0; i < 6; i++)
		{
			VMitama[] deckMitama = MitamaUtil.GetDeckMitama(i);
			if (deckMitama != null)
			{
				for (int j = 0; j < deckMitama.Length; j++)
				{
					if (deckMitama[j] != null)
					{
						string item = MitamaUtil.GetMitama_S_FilePath() + MitamaUtil.GetMitama_S_FileName(deckMitama[j].MitamaID);
						this.mitamaTexNameList.Add(item);
					}
				}
			}
		}
		// Each of the NUM friend entries adds one path after the deck paths.
		VFriendData vfriend = DataManager.GetVFriend();
		for (int k = 0; k < vfriend.NUM; k++)
		{
			string item2 = MitamaUtil.GetMitama_S_FilePath() + MitamaUtil.GetMitama_S_FileName(vfriend.GetFriendMitamaID(k));
			this.mitamaTexNameList.Add(item2);
		}
		foreach (string path2 in this.mitamaTexNameList)
		{
			AtlasManager.Instance.RequestResourceLoadAsync(path2, AtlasManager.ResourceType.TEXTURE, null);
		}
	}

	/// <summary>
	/// Unloading runs only while the atlas exists, but the name list is cleared in both cases.
	/// </summary>
	public void DestroyMitamaAtlas()
	{
		if (this.mitamaAtlas != null)
		{
			foreach (string path in this.mitamaTexNameList)
			{
				this.resourceMgr.UnloadAssets(path, false);
			}
			UnityEngine.Object.Destroy(this.mitamaAtlas.gameObject);
		}
		this.mitamaTexNameList.Clear();
	}

	/// <summary>
	/// Follows the same unload-then-request pattern as the mitama set, with boss still names taken
	/// from JobSelectUtil for the given ID and job type.
	/// </summary>
	public void RequestLoadBossStillTexture(int id, JobType type)
	{
		if (this.bossStillAtlas != null)
		{
			foreach (string path in this.bossStillNameList)
			{
				this.resourceMgr.UnloadAssets(path, false);
			}
			UnityEngine.Object.Destroy(this.bossStillAtlas.gameObject);
		}
		this.bossStillNameList.Clear();
		// The Clear above empties the old list object before the field is pointed at the list that
		// JobSelectUtil returns.
		this.bossStillNameList = JobSelectUtil.GetBossStillNameList(id, type);
		foreach (string path2 in this.bossStillNameList)
		{
			AtlasManager.Instance.RequestResourceLoadAsync(path2, AtlasManager.ResourceType.TEXTURE, null);
		}
	}

	public void DestroyBossStillAtlas()
	{
		if (this.bossStillAtlas != null)
		{
			foreach (string path in this.bossStillNameList)
			{
				this.resourceMgr.UnloadAssets(path, false);
			}
			UnityEngine.Object.Destroy(this.bossStillAtlas.gameObject);
		}
		this.bossStillNameList.Clear();
	}

	/// <summary>
	/// Unlike the other two sets, these names are requested as ATLAS resources rather than TEXTURE.
	/// </summary>
	public void RequestLoadJobClientTexture(int id, JobType type)
	{
		if (this.jobClientAtlas != null)
		{
			foreach (string path in this.jobClientStillNameList)
			{
				this.resourceMgr.UnloadAssets(path, false);
			}
			UnityEngine.Object.Destroy(this.jobClientAtlas.gameObject);
		}
		this.jobClientStillNameList.Clear();
		this.jobClientStillNameList = JobSelectUtil.GetJobClientStillNameList(id, type);
		foreach (string path2 in this.jobClientStillNameList)
		{
			AtlasManager.Instance.RequestResourceLoadAsync(path2, AtlasManager.ResourceType.ATLAS, null);
		}
	}

	public void DestroyJobClientAtlas()
	{
		if (this.jobClientAtlas != null)
		{
			foreach (string path in this.jobClientStillNameList)
			{
				this.resourceMgr.UnloadAssets(path, false);
			}
			UnityEngine.Object.Destroy(this.jobClientAtlas.gameObject);
		}
		this.jobClientStillNameList.Clear();
	}

	/// <summary>
	/// With an empty list nothing is built and the field keeps its previous value.
	/// </summary>
	public void SetMitamaAtlas()
	{
		if (this.mitamaTexNameList.Count > 0)
		{
			this.mitamaAtlas = AtlasManager.Instance.CreateMitamaAtlas(this.mitamaTexNameList.ToArray());
		}
	}

	public void SetBossStillAtlas()
	{
		if (this.bossStillNameList.Count > 0)
		{
			this.bossStillAtlas = AtlasManager.Instance.CreateBossStillAtlas(this.bossStillNameList.ToArray());
		}
	}

	/// <summary>
	/// Must run before any other call, because it creates every sub-screen component and the
	/// resource manager reference that the other methods use.
	/// </summary>
	public void Initialize()
	{
		this.resourceMgr = ResourceManager.Instance;
		this.territory = base.gameObject.AddComponent<TerritorySelect>();
		this.area = base.gameObject.AddComponent<AreaSelect>();
		this.job = base.gameObject.AddComponent<JobSelect>();
		this.friendSelect = base.gameObject.AddComponent<FriendSelect>();
		this.dispOrder = base.gameObject.AddComponent<DispOrderSelect>();
		this.dispOrder.SetApprovalFlag(false);
		this.deck = base.gameObject.AddComponent<DeckSelect>();
		this.uiEffect = base.gameObject.AddComponent<UIEffect>();
		// An existing ReleaseFlagCheck is reused instead of adding a second one.
		ReleaseFlagCheck releaseChechFlagSetter = base.gameObject.GetComponent<ReleaseFlagCheck>();
		if (releaseChechFlagSetter == null)
		{
			releaseChechFlagSetter = base.gameObject.AddComponent<ReleaseFlagCheck>();
		}
		// The four checks are independent, so any combination of release flags can be set in one
		// call.
		if (releaseChechFlagSetter.IsChangeMachineInTerritory())
		{
			releaseChechFlagSetter.SetTerritoryReleaseFlag();
		}
		if (releaseChechFlagSetter.IsChangeMachineInSpecialJobOpen())
		{
			releaseChechFlagSetter.SetSpecialJobOpenFlag();
		}
		if (releaseChechFlagSetter.IsChangeMachineInTrainingOpen())
		{
			releaseChechFlagSetter.SetTrainingOpenFlag();
		}
		if (releaseChechFlagSetter.IsChangeMachineInFirstTraining())
		{
			releaseChechFlagSetter.SetFirstTrainingFlag();
		}
		// Example: with tutorial progress 32 and tutorial flag 0 unset, isSpecialTerrTut is true.
		// configTutFlag is a snapshot, so OnUpdateOpenSpecialJob later setting flag 0 does not
		// change ConfigTutFlag.
		this.isSpecialTerrTut = ((int)TutorialManager.TutorialProgress > 0x1F && !VConfigData.GetTutorialFlag(0));
		this.configTutFlag = VConfigData.GetTutorialFlag(0);
		this.FinishConfigData();
	}

	/// <summary>
	/// The popup scan starts only when CheckPlayerState passes. Otherwise m_eDispPopup stays at its
	/// default NONE and OnUpdatePopupInfo does nothing.
	/// </summary>
	private void FinishConfigData()
	{
		this.InitImpl();
		if (!JobSelectUtil.CheckPlayerState())
		{
			return;
		}
		this.NextDispPopuoInfo();
	}

	/// <summary>
	/// state is the screen being left. AREA returns to the territory map and removes the background
	/// and effect; JOB clears the area ID and rebuilds area selection; FRIEND_SELECT shows the
	/// hidden job list; DECK_SELECT goes back to friends or jobs. TERITORY and INVALID do nothing.
	/// </summary>
	public void ClickedBackBtn(JobSelectManager.E_STATE state)
	{
		switch (state)
		{
		case JobSelectManager.E_STATE.AREA:
			DeckManager.Instance.territoryID = -1;
			this.area.DestroyObject();
			UnityEngine.Object.Destroy(this.objectBG);
			this.territory.Initialize(true);
			this.uiEffect.DestroyObject();
			// Removes the UIEffect component itself as well; RequestUIEffect adds a new one when
			// it is needed again.
			UnityEngine.Object.Destroy(base.gameObject.GetComponent<UIEffect>());
			this.uiEffect = null;
			break;
		case JobSelectManager.E_STATE.JOB:
			DeckManager.Instance.areaID = -1;
			this.job.DestroyObject();
			// Normal jobs initialize the area before the effect, and other job types the reverse;
			// FinishLoadTerritoryBGAtlas uses the same order.
			if (DeckManager.Instance.JobType == JobType.JT_NORMAL)
			{
				this.area.Initialize();
				this.RequestUIEffect();
			}
			else
			{
				this.RequestUIEffect();
				this.area.Initialize();
			}
			break;
		case JobSelectManager.E_STATE.FRIEND_SELECT:
			this.job.Show();
			break;
		case JobSelectManager.E_STATE.DECK_SELECT:
			if (this.friendSelect.IsEnterFriendSelect())
			{
				this.friendSelect.Show();
			}
			else
			{
				this.job.Show();
			}
			break;
		}
	}

	/// <summary>
	/// Only DECK_SELECT has an effect: it removes the deck screen.
	/// </summary>
	public void ClickedMask(JobSelectManager.E_STATE state)
	{
		JobSelectManager.E_STATE e_STATE = state;
		if (e_STATE != JobSelectManager.E_STATE.DECK_SELECT)
		{
		}
		else
		{
			this.deck.DestroyObject();
		}
	}

	/// <summary>
	/// Only starts the async background load; area selection begins in FinishLoadTerritoryBGAtlas.
	/// </summary>
	public void ClickedTerritoryBtn()
	{
		this.CreateTerritoryBG();
	}

	/// <summary>
	/// NewMrkEffect is removed from this GameObject before the job list is built.
	/// </summary>
	public void ClickedAreaBtn()
	{
		this.area.DestroyObject();
		UnityEngine.Object.Destroy(base.gameObject.GetComponent<NewMrkEffect>());
		this.job.Initialize();
	}

	public void UpdateSpecialAreaList()
	{
		this.area.DestroyObject();
		UnityEngine.Object.Destroy(base.gameObject.GetComponent<NewMrkEffect>());
		this.RequestUIEffect();
		this.area.Initialize();
	}

	public void ClickedChangeTerritoryBtn()
	{
		this.area.CreateTerritoryList();
		// Makes OnUpdate rebuild the area screen once AreaSelect reports itself inactive.
		this.isAreaSelectActive = true;
	}

	/// <summary>
	/// The old background is destroyed before the new load is requested, and the area objects are
	/// removed while it loads. Clearing the flag stops OnUpdate from rebuilding the area screen.
	/// </summary>
	public void ClickedNewTerritoryBtn()
	{
		UnityEngine.Object.Destroy(this.objectBG);
		this.CreateTerritoryBG();
		this.area.DestroyListObject();
		this.area.DestroyObject();
		this.isAreaSelectActive = false;
	}

	public void ClickedJobBtn()
	{
		// The job list is hidden rather than destroyed, so the back handlers for FRIEND_SELECT and
		// DECK_SELECT can Show it again.
		this.job.Hide();
		this.job.ResetPosition();
		if (this.friendSelect.IsEnterFriendSelect())
		{
			this.friendSelect.Initialize();
		}
		else
		{
			this.deck.Initialize(null);
		}
	}

	/// <summary>
	/// Matches the JOB branch of ClickedBackBtn, but always requests the effect before initializing
	/// the area.
	/// </summary>
	public void UpdateToAreaSelect()
	{
		DeckManager.Instance.areaID = -1;
		this.job.DestroyObject();
		this.RequestUIEffect();
		this.area.Initialize();
	}

	public void ClickedChangeAreaBtn()
	{
		if (this.job.IsDispList)
		{
			this.job.DestroyListObject();
		}
	}

	public void ClickedNewAreaBtn()
	{
		this.job.DestroyObject();
		this.job.Initialize();
	}

	/// <summary>
	/// Works as a toggle: opens the order screen with the given list, or closes it and re-sorts the
	/// friend list.
	/// </summary>
	public void ClickedChangeOrderBtn(List<VFriend> friendLlist)
	{
		if (!this.friendSelect.IsDispSort)
		{
			this.dispOrder.Initialize(friendLlist, true);
		}
		else
		{
			this.dispOrder.DestroyObject();
			this.friendSelect.SortFriendList();
		}
	}

	public void ClickedFriendBtn(VFriend friend)
	{
		this.friendSelect.Hide();
		this.deck.Initialize(friend);
	}

	public void ClickedSallyBtn()
	{
		if (this.uiEffect != null)
		{
			this.uiEffect.DestroyObject();
		}
		this.deck.DestroyObject();
		// Goes to the event scene when a job-start event occurs for the current job type and
		// quest, and to battle otherwise.
		SceneType sceneType = (!EventUtil.IsOccurringJobStartEvent(DeckManager.Instance.JobType, DeckManager.Instance.questID)) ? SceneType.ST_BATTLE : SceneType.ST_EVENT;
		SceneManager.Instance.RequestChangeScene(sceneType, false);
		UIManager.SetEventNotification(true);
	}

	/// <summary>
	/// Chooses the first screen by priority: a main-command click, a pending territory release, or
	/// no job type chosen each show the territory map and fire the finish callback at once.
	/// Otherwise it resumes the saved selection through a server request, and the callback fires
	/// later from FinishLoadTerritoryBGAtlas.
	/// </summary>
	private void InitImpl()
	{
		if (JobReleaseManager.Instance.IsMainCmdClick)
		{
			this.territory.Initialize(!this.isSpecialTerrTut);
			JobReleaseManager.Instance.IsMainCmdClick = false;
			this.SendMsgFinishCreateUI();
			return;
		}
		// The flag is cleared on every path, so the next entry does not take the main-command
		// branch.
		JobReleaseManager.Instance.IsMainCmdClick = false;
		if (this.IsExecReleaseNewTerritory())
		{
			this.territory.Initialize(false);
			this.SendMsgFinishCreateUI();
			return;
		}
		if (DeckManager.Instance.JobType == JobType.INVALID_JOB_TYPE)
		{
			this.territory.Initialize(!this.isSpecialTerrTut);
			this.SendMsgFinishCreateUI();
			return;
		}
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL)
		{
			// The ushort cast wraps out-of-range IDs; for example, -1 becomes 65535.
			NetUtil.Territory((ushort)DeckManager.Instance.territoryID, new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_SUCCESS), new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_FAILED));
		}
		else
		{
			NetUtil.SpecialCommand(new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_SUCCESS), new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_FAILED));
		}
	}

	/// <summary>
	/// Finds the highest territory ID the player holds, or 0 if there is none. If that territory is
	/// active, the result is true unless it is marked direct-appear; otherwise it is true unless ID
	/// num-1 is marked direct-continue. Example: highest ID 5, active, not direct-appear gives
	/// true. The special territory tutorial forces true.
	/// </summary>
	private bool IsExecReleaseNewTerritory()
	{
		int num = 0;
		for (int i = 0; i < DataManager.GetVTerritory().NUM; i++)
		{
			if (DataManager.GetVTerritory().GetData(i).GetTerritoryID() > num)
			{
				num = DataManager.GetVTerritory(i).GetTerritoryID();
			}
		}
		bool result = false;
		if (num != 0)
		{
			if (DataManager.GetArrayTerritory().GetActiveF(num))
			{
				result = !VConfigData.IsDirectAppearTerritory(num);
			}
			else
			{
				result = !VConfigData.IsDirectContinueTerritory(num - 1);
			}
		}
		if (this.isSpecialTerrTut)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Hides loading, re-enables notifications and hands the reply to the NetUtil handler for the
	/// current job type. It then starts the background load and may set the area release flag for
	/// the current territory.
	/// </summary>
	private bool CB_TERRITORY_SUCCESS(Proto _proto, object _param)
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(true);
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL)
		{
			NetUtil.CB_TERRITORY_SUCCESS(_proto, _param);
		}
		else
		{
			NetUtil.CB_SPECIAL_COMMAND_SUCCESS(_proto, _param);
		}
		this.territory.IsCloudAnime = false;
		this.CreateTerritoryBG();
		ReleaseFlagCheck releaseChechFlagSetter = base.gameObject.GetComponent<ReleaseFlagCheck>();
		if (releaseChechFlagSetter == null)
		{
			releaseChechFlagSetter = base.gameObject.AddComponent<ReleaseFlagCheck>();
		}
		if (releaseChechFlagSetter.IsChangeMachineInArea())
		{
			releaseChechFlagSetter.SetAreaReleaseFlag(DeckManager.Instance.territoryID);
		}
		return true;
	}

	private bool CB_TERRITORY_FAILED(Proto _proto, object _param)
	{
		UIManager.Instance.SetDispNowLoading(false);
		UIManager.SetEventNotification(false);
		// The failure parameter is cast straight to JSONPack for the retry dialog; notifications
		// stay off while the dialog is open.
		JSONPack json = (JSONPack)_param;
		NetErrorDialog.RetryYesNoDialog(json, new YesNoDialog.YesNoDialogCallbackFunc(this.ResultNetErrorYesNo));
		return false;
	}

	/// <summary>
	/// Yes repeats the same request with the same callbacks, so retries continue until a success or
	/// a No; No returns to the start scene.
	/// </summary>
	private void ResultNetErrorYesNo(bool isYes)
	{
		if (isYes)
		{
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			if (DeckManager.Instance.JobType == JobType.JT_NORMAL)
			{
				NetUtil.Territory((ushort)DeckManager.Instance.territoryID, new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_SUCCESS), new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_FAILED));
			}
			else
			{
				NetUtil.SpecialCommand(new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_SUCCESS), new TQProtocolManager.CallBackProtocol(this.CB_TERRITORY_FAILED));
			}
		}
		else
		{
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}

	private void ChangeToMitamaScene(ConfirmDialog.E_BTN eBtn)
	{
		SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, false);
	}

	/// <summary>
	/// Reuses or adds the UIEffect and clears its old effect. Territory 1000 uses the additive
	/// atlas, still ID 1000 and SPECIAL_JOB; any other territory uses its table still ID and START.
	/// Example: still ID 7 gives "bg_qst_eff1_0007" and "bg_qst_eff2_0007".
	/// </summary>
	public void RequestUIEffect()
	{
		this.uiEffect = base.gameObject.GetComponent<UIEffect>();
		if (this.uiEffect == null)
		{
			this.uiEffect = base.gameObject.AddComponent<UIEffect>();
		}
		this.uiEffect.DestroyObject();
		UIAtlas bgAtlas = AtlasManager.Instance.GetTerritoryBGAtlas(DeckManager.Instance.territoryID);
		if (DeckManager.Instance.territoryID == 0x3E8)
		{
			bgAtlas = AtlasManager.Instance.GetAdditiveAtlas(bgAtlas);
		}
		FArrayTerritoryData arr = DataManager.GetArrayTerritory();
		int id;
		if (DeckManager.Instance.territoryID != 0x3E8)
		{
			id = arr.GetStillID(DeckManager.Instance.territoryID);
		}
		else
		{
			id = 0x3E8;
		}
		string[] effectNameList = new string[]
		{
			"bg_qst_eff1_" + string.Format("{0:0000}", id),
			"bg_qst_eff2_" + string.Format("{0:0000}", id)
		};
		if (DeckManager.Instance.territoryID != 0x3E8)
		{
			this.uiEffect.StartUIEffect(UIEffect.E_SCENE_TYPE.START, bgAtlas, effectNameList);
		}
		else
		{
			this.uiEffect.StartUIEffect(UIEffect.E_SCENE_TYPE.SPECIAL_JOB, bgAtlas, effectNameList);
		}
	}

	private void ClickedToMitamaCmd(ConfirmDialog.E_BTN btn)
	{
		SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, false);
	}

	/// <summary>
	/// Runs when the background atlas has loaded. It places a full-screen sprite centred at
	/// (width/2, height/2) on the rearmost layer, replaces the territory map with area selection,
	/// fires the finish callback and fades in.
	/// </summary>
	private void FinishLoadTerritoryBGAtlas()
	{
		int territoryID = DeckManager.Instance.territoryID;
		UIAtlas atlas = AtlasManager.Instance.GetTerritoryBGAtlas(territoryID);
		int width = UIManager.Instance.ImageWidth;
		int height = UIManager.Instance.ImageHeight;
		int num = 0;
		if (territoryID != 0x3E8)
		{
			num = DataManager.GetArrayTerritory().GetStillID(territoryID);
		}
		else
		{
			num = 0x3E8;
		}
		string spriteName = string.Empty;
		if (territoryID != 0x3E8)
		{
			// Example: still ID 12 gives "bg_qst_0012".
			spriteName = "bg_qst_" + string.Format("{0:0000}", num);
		}
		else
		{
			spriteName = "bg_qst_1000";
		}
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_REARMOST, spriteName, width / 2, height / 2, width, height, false);
		layout.uiAtlas = atlas;
		this.objectBG = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Simple);
		this.objectBG.name = "territoryBG";
		this.territory.DestroyObject();
		if (DeckManager.Instance.JobType == JobType.JT_NORMAL)
		{
			this.area.Initialize();
			this.RequestUIEffect();
		}
		else
		{
			this.RequestUIEffect();
			this.area.Initialize();
		}
		this.SendMsgFinishCreateUI();
		UIManager.Instance.FadeIn(-1f);
	}

	/// <summary>
	/// Deletes any earlier territory background atlas, then requests "bg_territory_" plus the
	/// four-digit still ID (1000 for territory 1000). StartLoad begins the queued load, which
	/// completes in FinishLoadTerritoryBGAtlas.
	/// </summary>
	private void CreateTerritoryBG()
	{
		AtlasManager.Instance.DeleteAtlas(AtlasManager.AtlasType.Type.AT_TERRITORY_BG);
		int territoryID = DeckManager.Instance.territoryID;
		FArrayTerritoryData arr = DataManager.GetArrayTerritory();
		int num = arr.GetStillID(territoryID);
		if (territoryID == 0x3E8)
		{
			num = 0x3E8;
		}
		string atlasName = string.Format("bg_territory_{0:0000}", num);
		AtlasManager.Instance.RequestResourceLoadAsync(atlasName, AtlasManager.ResourceType.ATLAS, new AtlasManager.FinishResourceLoadCallback(this.FinishLoadTerritoryBGAtlas));
		this.resourceMgr.StartLoad(false, false);
	}

	/// <summary>
	/// Has to be called each frame by the owner. The Unity bool test on area also catches a
	/// destroyed component before IsActive is called.
	/// </summary>
	public void OnUpdate()
	{
		this.area.OnUpdate();
		this.OnUpdatePopupInfo();
		if (this.isAreaSelectActive && this.area && !this.area.IsActive())
		{
			this.area.DestroyListObject();
			this.area.DestroyObject();
			this.area.Initialize();
		}
	}

	/// <summary>
	/// Scans the popups after the current one in enum order and opens the first whose condition
	/// holds; if none holds, it sets END, which the dispatcher ignores. EVENT_TUTORIAL has no
	/// condition, so a scan that starts before it always stops there. Example: from NONE, with no
	/// login bonus and no help history, the scan stops at EVENT_TUTORIAL.
	/// </summary>
	private void NextDispPopuoInfo()
	{
		// Resetting to NONE means no handler acts once the queue reaches END.
		this.m_ePopupState = JobSelectManager.E_POPUP_STATE.NONE;
		for (JobSelectManager.E_DISP_POPUP e_DISP_POPUP = this.m_eDispPopup + 1; e_DISP_POPUP < JobSelectManager.E_DISP_POPUP.END; e_DISP_POPUP++)
		{
			switch (e_DISP_POPUP)
			{
			case JobSelectManager.E_DISP_POPUP.LOGIN_BUNUS:
				if (DataUtil.IsOpenLoginBonus())
				{
					this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.LOGIN_BUNUS;
					this.m_ePopupState = JobSelectManager.E_POPUP_STATE.OPEN;
					return;
				}
				break;
			case JobSelectManager.E_DISP_POPUP.HELP_HISTORY:
				if (DataUtil.IsDispHelpHistry())
				{
					this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.HELP_HISTORY;
					this.m_ePopupState = JobSelectManager.E_POPUP_STATE.OPEN;
					return;
				}
				break;
			case JobSelectManager.E_DISP_POPUP.EVENT_TUTORIAL:
				this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.EVENT_TUTORIAL;
				this.m_ePopupState = JobSelectManager.E_POPUP_STATE.OPEN;
				return;
			case JobSelectManager.E_DISP_POPUP.RELEASE_TERRITORY:
				if (this.IsExecReleaseNewTerritory())
				{
					this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.RELEASE_TERRITORY;
					this.m_ePopupState = JobSelectManager.E_POPUP_STATE.OPEN;
					return;
				}
				break;
			case JobSelectManager.E_DISP_POPUP.OPEN_SPECIAL_JOB:
				// Uses the same test as isSpecialTerrTut, but evaluated at this point rather than
				// at Initialize.
				if ((int)TutorialManager.TutorialProgress > 0x1F && !VConfigData.GetTutorialFlag(0))
				{
					this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.OPEN_SPECIAL_JOB;
					this.m_ePopupState = JobSelectManager.E_POPUP_STATE.OPEN;
					return;
				}
				break;
			case JobSelectManager.E_DISP_POPUP.OPEN_TRAINING:
				if (DataUtil.IsOpenedTraining() && !VConfigData.GetTutorialFlag(1))
				{
					this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.OPEN_TRAINING;
					this.m_ePopupState = JobSelectManager.E_POPUP_STATE.OPEN;
					return;
				}
				break;
			case JobSelectManager.E_DISP_POPUP.COMPETITION_RESULT:
				if (JobSelectUtil.IsOpenCompetitionResult())
				{
					this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.COMPETITION_RESULT;
					this.m_ePopupState = JobSelectManager.E_POPUP_STATE.OPEN;
					return;
				}
				break;
			}
		}
		this.m_eDispPopup = JobSelectManager.E_DISP_POPUP.END;
	}

	/// <summary>
	/// NONE and END have no case, so nothing runs before the queue starts or after it ends.
	/// </summary>
	private void OnUpdatePopupInfo()
	{
		switch (this.m_eDispPopup)
		{
		case JobSelectManager.E_DISP_POPUP.LOGIN_BUNUS:
			this.OnUpdateLoginBonus();
			break;
		case JobSelectManager.E_DISP_POPUP.HELP_HISTORY:
			this.OnUpdateHelpHistry();
			break;
		case JobSelectManager.E_DISP_POPUP.EVENT_TUTORIAL:
			this.OnUpdateTutorial();
			break;
		case JobSelectManager.E_DISP_POPUP.RELEASE_TERRITORY:
			this.OnUpdateReleaseTerritory();
			break;
		case JobSelectManager.E_DISP_POPUP.OPEN_SPECIAL_JOB:
			this.OnUpdateOpenSpecialJob();
			break;
		case JobSelectManager.E_DISP_POPUP.OPEN_TRAINING:
			this.OnUpdateOpenTraining();
			break;
		case JobSelectManager.E_DISP_POPUP.COMPETITION_RESULT:
			this.OnUpdateOpenCompetitionResult();
			break;
		}
	}

	/// <summary>
	/// OPEN runs the login bonus with the player's count; WAIT_CLOSE checks IsRunning each frame,
	/// then removes the component and advances.
	/// </summary>
	private void OnUpdateLoginBonus()
	{
		switch (this.m_ePopupState)
		{
		case JobSelectManager.E_POPUP_STATE.OPEN:
		{
			this.uiLoginBonus = base.gameObject.AddComponent<UILoginBonus>();
			ushort bonusDay = DataManager.GetVPlayer().LoginBonusCount;
			this.uiLoginBonus.RequestRun(bonusDay, true);
			this.m_ePopupState = JobSelectManager.E_POPUP_STATE.WAIT_CLOSE;
			break;
		}
		case JobSelectManager.E_POPUP_STATE.WAIT_CLOSE:
			if (!this.uiLoginBonus.IsRunning())
			{
				UnityEngine.Object.Destroy(this.uiLoginBonus);
				this.uiLoginBonus = null;
				this.NextDispPopuoInfo();
			}
			break;
		}
	}

	/// <summary>
	/// There is no WAIT_CLOSE case: the dialog's close callback advances the queue. If the dialog
	/// cannot be created, the state stays OPEN and creation is retried on the next frame. The last
	/// format value uses integer division; for example, Friendship 250 with a parameter value of
	/// 100 gives 2.
	/// </summary>
	private void OnUpdateHelpHistry()
	{
		switch (this.m_ePopupState)
		{
		case JobSelectManager.E_POPUP_STATE.OPEN:
		{
			string msgTxt = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.LOGIN_FRIEND_REPORT), new object[]
			{
				DataManager.GetVPlayer().HelpFriendCount,
				DataManager.GetVPlayer().HelpOtherCount,
				DataManager.GetVPlayer().HelpFriendship,
				DataManager.GetVPlayer().Friendship,
				(long)((ulong)DataManager.GetVPlayer().Friendship) / (long)DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_MURYOU_ONETIME)
			});
			bool isDlg = UIManager.Instance.CreateConfirmDialog(msgTxt, new ConfirmDialog.ConfirmDialogCallbackFunc(this.CB_CloseHelpFriendHistryDialog));
			if (isDlg)
			{
				this.m_ePopupState = JobSelectManager.E_POPUP_STATE.WAIT_CLOSE;
			}
			break;
		}
		}
	}

	private void CB_CloseHelpFriendHistryDialog(ConfirmDialog.E_BTN btn)
	{
		this.NextDispPopuoInfo();
	}

	/// <summary>
	/// Starts the first tutorial whose progress matches, or none; OnUpdateTutorial then waits only
	/// while a tutorial event is occurring.
	/// </summary>
	private void ExecuteTutorial()
	{
		if (TutorialManager.IsCurrentProgress(eTutorial.TERRITORY_EVENT))
		{
			TutorialManager.Instance.StartTutorial(eTutorial.TERRITORY_EVENT);
		}
		else if (TutorialManager.IsCurrentProgress(eTutorial.GACHA_EV_INTRO))
		{
			TutorialManager.Instance.StartTutorial(eTutorial.GACHA_EV_INTRO);
		}
		else if (TutorialManager.IsCurrentProgress(eTutorial.EV_MITAMA_END))
		{
			TutorialManager.Instance.StartTutorial(eTutorial.EV_MITAMA_END);
		}
	}

	private void OnUpdateTutorial()
	{
		switch (this.m_ePopupState)
		{
		case JobSelectManager.E_POPUP_STATE.OPEN:
			this.ExecuteTutorial();
			this.m_ePopupState = JobSelectManager.E_POPUP_STATE.WAIT_CLOSE;
			break;
		case JobSelectManager.E_POPUP_STATE.WAIT_CLOSE:
			if (!TutorialManager.IsOccerTutorialEvent)
			{
				this.NextDispPopuoInfo();
			}
			break;
		}
	}

	/// <summary>
	/// Plays the territory release through CreateTerritory and advances once its animation has
	/// finished.
	/// </summary>
	private void OnUpdateReleaseTerritory()
	{
		switch (this.m_ePopupState)
		{
		case JobSelectManager.E_POPUP_STATE.OPEN:
			this.territory.CreateTerritory();
			this.m_ePopupState = JobSelectManager.E_POPUP_STATE.WAIT_CLOSE;
			break;
		case JobSelectManager.E_POPUP_STATE.WAIT_CLOSE:
			if (this.territory.IsFinishReleaseAnimation)
			{
				this.NextDispPopuoInfo();
			}
			break;
		}
	}

	/// <summary>
	/// When the event finishes, setting tutorial flag 0 makes this popup's condition, and the
	/// isSpecialTerrTut test, false on later checks.
	/// </summary>
	private void OnUpdateOpenSpecialJob()
	{
		switch (this.m_ePopupState)
		{
		case JobSelectManager.E_POPUP_STATE.OPEN:
			EventManager.Instance.Init(43);
			EventManager.Instance.EventStart();
			this.m_ePopupState = JobSelectManager.E_POPUP_STATE.WAIT_CLOSE;
			break;
		case JobSelectManager.E_POPUP_STATE.WAIT_CLOSE:
			if (EventManager.Instance.IsEventFinish())
			{
				EventManager.Instance.DestroyParts();
				VConfigData.SetTutorialFlag(0, true);
				this.NextDispPopuoInfo();
			}
			break;
		}
	}

	/// <summary>
	/// The dialog has no callback, so closing it is detected by polling IsActiveConfirmDialog; the
	/// sound plays only when the dialog was created. Setting tutorial flag 1 keeps this popup from
	/// showing again.
	/// </summary>
	private void OnUpdateOpenTraining()
	{
		switch (this.m_ePopupState)
		{
		case JobSelectManager.E_POPUP_STATE.OPEN:
		{
			string msg = SysMsgManager.GetMsg(E_SYS_MSG.TRAINING_OPEN);
			bool isDlg = UIManager.Instance.CreateConfirmDialog(msg, null);
			if (isDlg)
			{
				SoundManager.Instance.PlaySE(E_SE.JOB_END, 0.5f);
				this.m_ePopupState = JobSelectManager.E_POPUP_STATE.WAIT_CLOSE;
			}
			break;
		}
		case JobSelectManager.E_POPUP_STATE.WAIT_CLOSE:
			if (!UIManager.Instance.IsActiveConfirmDialog())
			{
				VConfigData.SetTutorialFlag(1, true);
				this.NextDispPopuoInfo();
			}
			break;
		}
	}

	/// <summary>
	/// The result component is reused when present, and its OnUpdate is driven from here each frame
	/// until IsFinishDispOrder is set.
	/// </summary>
	private void OnUpdateOpenCompetitionResult()
	{
		switch (this.m_ePopupState)
		{
		case JobSelectManager.E_POPUP_STATE.OPEN:
			this.orderResult = base.gameObject.GetComponent<CompetitionOrderResult>();
			if (this.orderResult == null)
			{
				this.orderResult = base.gameObject.AddComponent<CompetitionOrderResult>();
			}
			this.orderResult.Create();
			this.m_ePopupState = JobSelectManager.E_POPUP_STATE.WAIT_CLOSE;
			break;
		case JobSelectManager.E_POPUP_STATE.WAIT_CLOSE:
			this.orderResult.OnUpdate();
			if (this.orderResult.IsFinishDispOrder)
			{
				this.NextDispPopuoInfo();
			}
			break;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// The null checks cover sub-screens that were never created, for example when Initialize did
	/// not run.
	/// </summary>
	public void OnDestroy()
	{
		if (this.territory != null)
		{
			this.territory.DestroyObject();
		}
		if (this.area != null)
		{
			this.area.DestroyObject();
		}
		if (this.job != null)
		{
			this.job.DestroyObject();
		}
		if (this.friendSelect != null)
		{
			this.friendSelect.DestroyObject();
		}
		if (this.dispOrder != null)
		{
			this.dispOrder.DestroyObject();
		}
		if (this.deck != null)
		{
			this.deck.DestroyObject();
		}
	}

	/// <summary>
	/// Clearing the callback after the call makes later screen builds skip it.
	/// </summary>
	private void SendMsgFinishCreateUI()
	{
		if (this.callbackFunc != null)
		{
			this.callbackFunc();
			this.callbackFunc = null;
		}
	}

	private JobSelectManager.FinishCreateUI callbackFunc;

	/// <summary>
	/// Position in the popup queue: NONE before the first scan and END once the queue is finished.
	/// </summary>
	private JobSelectManager.E_DISP_POPUP m_eDispPopup;

	/// <summary>
	/// Step of the current popup; its handler moves it from OPEN to WAIT_CLOSE.
	/// </summary>
	private JobSelectManager.E_POPUP_STATE m_ePopupState;

	private TerritorySelect territory;

	private AreaSelect area;

	private JobSelect job;

	private FriendSelect friendSelect;

	private DispOrderSelect dispOrder;

	private DeckSelect deck;

	private UIEffect uiEffect;

	private UILoginBonus uiLoginBonus;

	private CompetitionOrderResult orderResult;

	private GameObject objDbgBtn;

	private GameObject objectBG;

	private ResourceManager resourceMgr;

	/// <summary>
	/// Set while the territory list is open from area selection; OnUpdate reads it.
	/// </summary>
	private bool isAreaSelectActive;

	private UILabel titleUILabel;

	private GameObject backBtn;

	private bool isSpecialTerrTut;

	private bool configTutFlag;

	/// <summary>
	/// The same path list is used to request the loads, to build the atlas and to unload the
	/// textures.
	/// </summary>
	private List<string> mitamaTexNameList = new List<string>();

	private UIAtlas mitamaAtlas;

	private List<string> bossStillNameList = new List<string>();

	private UIAtlas bossStillAtlas;

	private List<string> jobClientStillNameList = new List<string>();

	private UIAtlas jobClientAtlas;

	/// <summary>
	/// Names the screen being left when passed to ClickedBackBtn and ClickedMask.
	/// </summary>
	public enum E_STATE
	{
		TERITORY,
		AREA,
		JOB,
		FRIEND_SELECT,
		DECK_SELECT,
		INVALID
	}

	/// <summary>
	/// The member order is the order in which popups are shown; NONE and END only mark the start
	/// and end of the queue.
	/// </summary>
	public enum E_DISP_POPUP
	{
		NONE,
		LOGIN_BUNUS,
		HELP_HISTORY,
		EVENT_TUTORIAL,
		RELEASE_TERRITORY,
		OPEN_SPECIAL_JOB,
		OPEN_TRAINING,
		COMPETITION_RESULT,
		END
	}

	public enum E_POPUP_STATE
	{
		NONE,
		OPEN,
		WAIT_CLOSE
	}

	public delegate void FinishCreateUI();
}
