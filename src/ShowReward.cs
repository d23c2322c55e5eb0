/*
 * Shows a modal reward popup, one reward at a time, for the reward source chosen by E_JOB_TYPE,
 * reading the reward's kind, id and count from the battle data that DataManager.GetVBattle()
 * returns. A caller sets the finish callback and any per-type inputs (login day and bonus id,
 * competition or sub-quest index), calls Init, then Create. Create either hands a serial-code
 * reward to a ShowSerialCode component or builds the popup itself: mask, window, captions, a body
 * for a card, ticket or item, and an OK button. Pressing OK advances the index and closes. The
 * owner's polling of OnUpdate then reaches DeactiveMenu, which rebuilds the popup for the next
 * reward or fires the callback.
 */
using UnityEngine;

public class ShowReward : MenuBase
{
	/// <summary>
	/// Selects which battle-data fields Create and the Get* helpers read. START and JOB share the
	/// value 0, so every START case also matches JOB. The counted entries end at SUB_QUEST_IN_AREA
	/// (9), which makes NUM 10 and INVALID 11.
	/// </summary>
	public enum E_JOB_TYPE
	{
		START = 0,

		JOB = 0,			// 任務
		AREA,				// 地域
		LOGIN,				// ログイン
		RANK_UP,			// 修練合格
		MASTER,				// 修練皆伝
		FIRST_CLEAR,		// 地域初回ボーナス
		COMPETITION_PT,		// 修練大会
		SUB_QUEST,			// サブクエスト
		SUB_QUEST_IN_JOB,	// 職業
		SUB_QUEST_IN_AREA,	// 地域

		NUM,

		INVALID,
	}

	/// <summary>
	/// MitamaInformation component on this object, fetched or added the first time a reward card is
	/// tapped and reused after that; ClickInfoBackBtn finalizes it.
	/// </summary>
	private MitamaInformation info;

	/// <summary>
	/// Layer handed to every layout this popup builds. Create switches it to LAYER_FRONT for LOGIN
	/// and nothing sets it back, so later Create calls on the same instance keep whatever layer it
	/// already holds.
	/// </summary>
	private UILayer uiLayer = UILayer.LAYER_MIDDLE;

	/// <summary>
	/// Number of rewards in the sequence. For FIRST_CLEAR it is also returned as the reward's param
	/// and count, so that bonus shows a single popup whose amount is this value.
	/// </summary>
	private int rewardNum = 0;
	/// <summary>
	/// Position in the reward sequence. START reads RewardType, RewardParam and RewardCount at this
	/// index. For every type it is compared with rewardNum to decide whether another popup follows.
	/// </summary>
	private int index = 0;
	/// <summary>
	/// Texture name of the reward card being loaded. It is empty unless CreateRewardMitama ran.
	/// ChangeCardStill uses it as the sprite name, and ClickedJobRewardBtn unloads it when it is
	/// non-empty.
	/// </summary>
	private string loadStillFileName = string.Empty;
	/// <summary>
	/// Set by SetLoginBonusData. The title uses it as the day number, and loginBonusID picks the
	/// FLoginBonusData for the LOGIN popup. Both must be set before Create(LOGIN).
	/// </summary>
	private int loginDayCount;
	private int loginBonusID;
	/// <summary>
	/// INVALID until Create stores the requested type. Every later switch, and DeactiveMenu's
	/// choice between repeating and finishing, reads this field.
	/// </summary>
	private ShowReward.E_JOB_TYPE jobType = ShowReward.E_JOB_TYPE.INVALID;
	/// <summary>
	/// Index into the competition-point reward list, read only for COMPETITION_PT;
	/// subQuestRewardIndex plays the same role for SUB_QUEST. Set them through the properties
	/// before Create.
	/// </summary>
	private int compePtRewardIndex;
	private int subQuestRewardIndex;

	// 報酬アニメーション終了時の処理
	public delegate void FinishRewardAnimationCallbackFunc();
	/// <summary>
	/// Called once the whole sequence has been shown, from DeactiveMenu or FinishSerialCodeReward.
	/// It may stay null, and every call site checks for that.
	/// </summary>
	ShowReward.FinishRewardAnimationCallbackFunc callbackFunc = null;

	private enum E_REWARD_TYPE
	{
		START = 0,

		MITAMA = 0,
		NON_MITAMA,

		NUM,

		INVALID,
	}

	/// <summary>
	/// Created lazily by Create for serial-code rewards. Once set, OnUpdate forwards its per-frame
	/// update on every call.
	/// </summary>
	ShowSerialCode serialCode = null;
	/// <summary>
	/// Button holding the reward card image. CreateRewardMitama assigns it before the texture load
	/// completes, and ChangeCardStill swaps its sprite when the load callback fires.
	/// </summary>
	UIButton mitamaStillButton = null;

	#region プロパティ
	public int CompePtRewardIndex
	{
		get { return this.compePtRewardIndex; }
		set { this.compePtRewardIndex = value; }
	}

	public int SubQuestRewardIndex
	{
		get { return this.subQuestRewardIndex; }
		set { this.subQuestRewardIndex = value; }
	}
	#endregion プロパティ

	/// <summary>
	/// Stores the completion callback. Set it before Create, because a sequence of one popup can
	/// finish on the first close.
	/// </summary>
	public void SetFinishRewardAnimationCallbackFunc(ShowReward.FinishRewardAnimationCallbackFunc func)
	{
		this.callbackFunc = func;
	}

	/// <summary>
	/// Rewinds the sequence to its first reward. index is only advanced otherwise, so call this
	/// before starting a new sequence on a reused instance.
	/// </summary>
	public void Init()
	{
		// 個数のインデックスを初期化
		this.index = 0;
	}

	/// <summary>
	/// Builds the popup for the reward at the current index. A serial-code reward is handed to
	/// ShowSerialCode. Anything else gets the full popup, whose body is picked in this order: LOGIN
	/// uses the anniversary body, then a card, then a ticket, otherwise an item. _rewardNum sets
	/// how many popups the sequence holds; DeactiveMenu and FinishSerialCodeReward call this again
	/// with the same values to show the next one.
	/// </summary>
	public void Create(ShowReward.E_JOB_TYPE type, int _rewardNum = 0 )
	{
		this.jobType = type;
		this.rewardNum = _rewardNum;

		// ログイン報酬の場合はFRONTレイヤーで表示する必要がある
		if (type == ShowReward.E_JOB_TYPE.LOGIN)
		{
			this.uiLayer = UILayer.LAYER_FRONT;
		}

		// The three flags stay false for LOGIN and FIRST_CLEAR and for any type without a case,
		// which sends those to the shorter item layout unless LOGIN's own branch applies.
		bool isMitama = false;
		bool isTicket = false;
		bool isSerialCode = false;

		switch(type)
		{
		// Because JOB shares the value 0, this case serves both START and JOB and reads the
		// per-index reward list.
		case ShowReward.E_JOB_TYPE.START:
			{
				PresentType rewardType = DataManager.GetVBattle().RewardType(this.index);
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (DataManager.GetVBattle().RewardType(this.index) == PresentType.PT_SERIAL_INFO);
			}
			break;

		case ShowReward.E_JOB_TYPE.AREA:
			{
				PresentType rewardType = DataManager.GetVBattle().AreaRewardType;
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (rewardType == PresentType.PT_SERIAL_INFO);
			}
			break;

		case ShowReward.E_JOB_TYPE.RANK_UP:
			{
				PresentType rewardType = DataManager.GetVBattle().RewardRankupType;
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (rewardType == PresentType.PT_SERIAL_INFO);
			}
			break;

		case ShowReward.E_JOB_TYPE.MASTER:
			{
				PresentType rewardType = DataManager.GetVBattle().RewardMasterType;
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (rewardType == PresentType.PT_SERIAL_INFO);
			}
			break;

		// A first-clear bonus is always drawn with the short item layout; GetRewardType reports it
		// as PT_HOUGYOKU.
		case ShowReward.E_JOB_TYPE.FIRST_CLEAR:
			isMitama = false;
			break;

		case ShowReward.E_JOB_TYPE.COMPETITION_PT:
			{
				PresentType rewardType = DataManager.GetVBattle().GetRewardPointType(this.compePtRewardIndex);
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (rewardType == PresentType.PT_SERIAL_INFO);
			}
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST:
			{
				PresentType rewardType = DataManager.GetVBattle().RewardBonusType(this.subQuestRewardIndex);
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (rewardType == PresentType.PT_SERIAL_INFO);
			}
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB:
			{
				PresentType rewardType = DataManager.GetVBattle().RewardBonusJobType;
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (rewardType == PresentType.PT_SERIAL_INFO);
			}
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA:
			{
				PresentType rewardType = DataManager.GetVBattle().RewardBonusAreaType;
				isMitama = (rewardType == PresentType.PT_MITAMA);
				isTicket = (rewardType == PresentType.PT_TICKET);
				isSerialCode = (rewardType == PresentType.PT_SERIAL_INFO);
			}
			break;
		}

		// シリアルコードの場合はUI作成することとカードを使用しないので専用のクラスに切り替え
		if (isSerialCode)
		{
			// Reuses an existing ShowSerialCode on this object, so repeated serial rewards in one
			// sequence share a single component.
			this.serialCode = base.gameObject.GetComponent<ShowSerialCode>();
			if(this.serialCode == null)
			{
				this.serialCode = base.gameObject.AddComponent<ShowSerialCode>();
			}

			// The serial-code message always uses the job first-clear text with job name and
			// reward times, whatever the job type, and param and extra text always come from the
			// per-index reward list.
			int jobID = DataManager.GetVBattle().JobID;

			string strJobName = DataUtil.GetJobName(DataManager.GetVBattle().JobType, jobID);
			int rewardTimes   = DataManager.GetVBattle().RewardTimes;
			string message    = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_HATUCLEAR_HOUSYU00), strJobName, rewardTimes);

			uint param = DataManager.GetVBattle().RewardParam(this.index);
			string additionalInformation = DataManager.GetVBattle().RewardString(this.index);

			// FinishSerialCodeReward takes the place of the OK button here: it advances the index
			// and either rebuilds or finishes.
			serialCode.CreateUI(param, message, additionalInformation, FinishSerialCodeReward);
		} else {

			// 操作禁止マスク
			this.DecidePutInfo(string.Empty,this.uiLayer);

			//------------------------------------------------------------
			// 報酬演出
			//------------------------------------------------------------

			// 報酬獲得時のポップアップ背後の半透明を覆う画像
			// 操作禁止マスク
			int maskImageX = 0;
			int maskImageY = 0;
			int maskImageWd = 540;
			int maskImageHt = 960;
			// The 540 x 960 mask, pivoted top-left at 0,0, spans the same width the popup is
			// centred in: the OK button and caption sit at x 270, half of 540.
			UILayoutActiveSprite uiMaskImageSp = new UILayoutActiveSprite(this.uiLayer, "fadeMask", maskImageX, maskImageY, maskImageWd, maskImageHt  );
			uiMaskImageSp.uiAtlas = UIManager.Instance.UICommonAtlas;
			uiMaskImageSp.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiMaskImageObj = UIManager.Instance.CreateActiveSprite(uiMaskImageSp, null);
			UISprite uiMaskImageCtrl = uiMaskImageObj.GetComponent<UISprite>();
			uiMaskImageCtrl.color = Color.black;
			uiMaskImageCtrl.alpha = UIManager.Instance.DisableMaskAlpha;
			// The mask is attached to menuRoot, while every other part goes under animeRoot, so it
			// sits outside the subtree the popup parts share.
			UIManager.RelateParentChild(this.menuRoot, uiMaskImageObj, false);

			// 獲得画像
			int newImageX = 15;
			// Card and ticket rewards need an 80-pixel taller window shifted up by 40, which keeps
			// its centre fixed: 151 + 658 / 2 = 480 and 191 + 578 / 2 = 480. The titles, caption
			// and sub-window below move by the same 40.
			int newImageY = (isMitama || isTicket) ? 151 : 191;
			int newImageWd = 507;
			int newImageHt = (isMitama || isTicket) ? 658 : 578;
			UILayoutSprite uiNewImageSp = new UILayoutSprite(this.uiLayer, "com_win_hanyou", newImageX, newImageY, newImageWd, newImageHt  );
			uiNewImageSp.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiNewImageObj = UIManager.Instance.CreateSprite(uiNewImageSp, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(this.animeRoot, uiNewImageObj);

			// 獲得画像タイトル
			int newTitleX = 36;
			int newTitleY = (isMitama || isTicket) ? 176 : 216;
			int newTitleWd = 466;
			int newTitleHt = 44;
			UILayoutSprite uiNewTitleSp = new UILayoutSprite(this.uiLayer, "com_win_hanyou_midasi", newTitleX, newTitleY, newTitleWd, newTitleHt  );
			uiNewTitleSp.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiNewTitleObj = UIManager.Instance.CreateSprite(uiNewTitleSp, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(this.animeRoot, uiNewTitleObj);

			// 獲得タイトルテキスト
			int newImgTextX = 270;
			int newImgTextY = (isMitama || isTicket) ? 198 : 238;
			string newImgTextName = string.Empty;
			// Every START, FIRST_CLEAR, COMPETITION_PT and sub-quest reward uses the common
			// caption. LOGIN, RANK_UP and MASTER have their own, and AREA, like any other type,
			// falls through to res_prt_caption_reward_s_00.
			if (this.jobType == ShowReward.E_JOB_TYPE.START || jobType == ShowReward.E_JOB_TYPE.FIRST_CLEAR || jobType == ShowReward.E_JOB_TYPE.COMPETITION_PT)
			{
				newImgTextName = "com_prt_caption_reward_s_01";
			} else if(jobType == ShowReward.E_JOB_TYPE.LOGIN) {
				newImgTextName = "log_prt_caption_reward_s_00";
			} else if(jobType == ShowReward.E_JOB_TYPE.RANK_UP) {
				newImgTextName = "res_prt_caption_reward_s_02";
			} else if(jobType == ShowReward.E_JOB_TYPE.MASTER) {
				newImgTextName = "res_prt_caption_reward_s_03";
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST) {
				newImgTextName = "com_prt_caption_reward_s_01";
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB) {
				newImgTextName = "com_prt_caption_reward_s_01";
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA) {
				newImgTextName = "com_prt_caption_reward_s_01";
			} else {
				newImgTextName = "res_prt_caption_reward_s_00";
			}
			UILayoutSprite uiNewImgTextSp = null;
			// The atlas is set only for the login caption and the common caption. The res_
			// captions keep whatever atlas UILayoutSprite gives by default.
			if (jobType == ShowReward.E_JOB_TYPE.LOGIN) {
				uiNewImgTextSp = new UILayoutSprite(this.uiLayer, newImgTextName, newImgTextX, newImgTextY, false);
				uiNewImgTextSp.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
			} else {
				uiNewImgTextSp = new UILayoutSprite(this.uiLayer, newImgTextName, newImgTextX, newImgTextY, false);
				if (newImgTextName == "com_prt_caption_reward_s_01") {
					uiNewImgTextSp.uiAtlas = UIManager.Instance.UICommonAtlas;
				}
			}
			GameObject uiNewImgTextObj = UIManager.Instance.CreateSprite(uiNewImgTextSp, null);
			UIManager.RelateParentChild(this.animeRoot, uiNewImgTextObj);

			// 獲得タイトルテキスト
			int newTitleTextX = 66;
			int newTitleTextY = (isMitama || isTicket) ? 232 : 272;
			string newTitleText = null;
			// Title text by type; AREA and any type without a branch get the area first-clear
			// message in the final else.
			if(this.jobType == ShowReward.E_JOB_TYPE.START)
			{
				// [$1$]初見クリア報酬！
				int jobID = DataManager.GetVBattle().JobID;

				string strJobName = DataUtil.GetJobName(DataManager.GetVBattle().JobType, jobID);
				int rewardTimes   = DataManager.GetVBattle().RewardTimes;
				newTitleText      = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_HATUCLEAR_HOUSYU00), strJobName, rewardTimes);

			} else if(jobType == ShowReward.E_JOB_TYPE.RANK_UP || jobType == ShowReward.E_JOB_TYPE.MASTER) {
				// 修練合格：[$1$]達成で報酬ゲット！
				// 修練皆伝：[$1$]達成で報酬ゲット！
				if (jobType == ShowReward.E_JOB_TYPE.RANK_UP) {
					int rankID       = DataManager.GetVBattle().TrainingRankAfter;
					string rankName  = DataManager.GetArrayTrainingRank().GetName(rankID);
					newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_SYOUKYU_HOUSYU00), rankName);

				} else if(jobType == ShowReward.E_JOB_TYPE.MASTER) {
					int jobID = DataManager.GetVBattle().JobID;
					int rankID = DataManager.GetArrayTrainingJob().GetBelongTrainingRankID(jobID);
					string rankName  = DataManager.GetArrayTrainingRank().GetName(rankID);
					newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_KAIDEN_HOUSYU00), rankName);
				}
			} else if(jobType == ShowReward.E_JOB_TYPE.LOGIN) {
				// [$1$]回目のログイン獲得報酬
				int cntDay = this.loginDayCount;
				// Reads the login bonus at the stored id to fill the day number, item name and
				// count placeholders of the anniversary message.
				FLoginBonusData bonusData = DataManager.GetLoginBonus(this.loginBonusID);
				string itemName = string.Empty;
				// Present types other than these four leave itemName empty, so the message shows
				// the day and count with a blank name.
				switch(bonusData.PresentType)
				{
				case PresentType.PT_HAKU:		// ハク外部
					itemName = SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_WORD_HAKU);
					break;

				case PresentType.PT_HOUGYOKU:		// 宝玉
					itemName = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_HOUGYOKU);
					break;

				case PresentType.PT_POINT:			// 絆ポイント
					itemName = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT);
					break;

				case PresentType.PT_TICKET:			// 閻魔
					itemName = SysMsgManager.GetMsg(E_SYS_MSG.LOGIN_BONUS_TICKET);
					break;
				}
				int cntItem = (int)bonusData.PresentCount;
				newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.LOGIN_ANNIVERSARY_MESSAGE), cntDay, itemName, cntItem);
			} else if(jobType == ShowReward.E_JOB_TYPE.FIRST_CLEAR) {
				// 「[$1$]」初回クリアボーナス．
				int jobID = DataManager.GetVBattle().JobID;
				// Resolves the area the cleared job belongs to, then that area's name, both keyed
				// by the battle's JobType.
				int areaID = DataUtil.GetJobBelongArea(DataManager.GetVBattle().JobType, jobID);
				string areaName = DataUtil.GetAreaName(DataManager.GetVBattle().JobType, areaID);
				newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_CLEAR_BONUS01), areaName);
			} else if(jobType == ShowReward.E_JOB_TYPE.COMPETITION_PT) {
				// 修練大会PT報酬
				uint ptVal = DataManager.GetVBattle().GetRewardPointPoint(this.compePtRewardIndex);
				newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_TAIKAI_PT_HOUSYU00), ptVal);
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST) {
				// 「[$1$]」達成！報酬ゲット．
				int jobID = DataManager.GetVBattle().JobID;
				// This local is also named jobType, so inside this block it holds the battle's
				// JobType and hides the field; the branch was already chosen by the field in the
				// condition above.
				JobType jobType = DataManager.GetVBattle().JobType;
				string jobName = JobSelectUtil.GetJobName(jobID, jobType);
				newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_HOUSYU00), jobName);
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB) {
				// 「[$1$]」達成！報酬ゲット．
				int jobID = DataManager.GetVBattle().JobID;
				JobType jobType = DataManager.GetVBattle().JobType;
				string aName = JobSelectUtil.GetJobName(jobID, jobType);
				newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_ALL_HOUSYU00), aName);
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA) {
				// 「[$1$]」達成！報酬ゲット．
				int jobID = DataManager.GetVBattle().JobID;
				JobType jobType = DataManager.GetVBattle().JobType;
				// For the area sub-quest, the job's area id is looked up first and the area name
				// is shown, instead of the job name the two branches above use.
				int belongAreaID = JobSelectUtil.GetBelongAreaID(jobID, jobType);
				string aName = JobSelectUtil.GetAreaName(belongAreaID, jobType);
				newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_ALL_HOUSYU00), aName);
			} else {
				// 「[$1$]」初回クリア報酬．
				int jobID = DataManager.GetVBattle().JobID;
				int areaID = DataUtil.GetJobBelongArea(DataManager.GetVBattle().JobType, jobID);
				string areaName = DataUtil.GetAreaName(DataManager.GetVBattle().JobType, areaID);
				newTitleText = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_HATUCLEAR_HOUSYU00), areaName);
			}
			// The label is pivoted top-left at x 66, so text grows rightward inside the window.
			UILayoutLabel uiNewTitleTextSp = new UILayoutLabel(this.uiLayer, newTitleText, 24, newTitleTextX, newTitleTextY);
			uiNewTitleTextSp.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiNewTitleTextObj = UIManager.Instance.CreateLabel(uiNewTitleTextSp, null);
			UILabel uiNewTitleTextCtrl = uiNewTitleTextObj.GetComponent<UILabel>();
			uiNewTitleTextCtrl.color = UIManager.Instance.defaultBlack;
			UIManager.RelateParentChild(animeRoot, uiNewTitleTextObj);

			// 獲得タイトルテキスト
			int tapTextX = 66;
			// Tap text sits 50 pixels lower for card and ticket rewards, below the taller
			// sub-window. That is less than the 80-pixel window growth, because the window's top
			// also rises by 40.
			int tapTextY = (isMitama || isTicket) ? 653 : 603;
			string tapText = string.Empty;
			// COMPETITION_PT, FIRST_CLEAR and AREA reach the final else and use the area
			// first-clear footer.
			if(this.jobType == ShowReward.E_JOB_TYPE.START)
			{
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_HATUCLEAR_HOUSYU01);
			} else if(this.jobType == ShowReward.E_JOB_TYPE.LOGIN) {
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_HATUCLEAR_HOUSYU01);
			} else if(this.jobType == ShowReward.E_JOB_TYPE.RANK_UP) {
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_SYOUKYU_HOUSYU01);
			} else if(this.jobType == ShowReward.E_JOB_TYPE.MASTER) {
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_KAIDEN_HOUSYU01);
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST) {
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_HOUSYU01);
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB) {
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_HOUSYU01);
			} else if(jobType == ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA) {
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_NINMU_SUBQUEST_HOUSYU01);
			} else {
				tapText = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KIIKI_HATUCLEAR_HOUSYU01);
			}
			UILayoutLabel uiTapObj = new UILayoutLabel(this.uiLayer, tapText, 24, tapTextX, tapTextY);
			uiTapObj.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiTapTextObj = UIManager.Instance.CreateLabel(uiTapObj, null);
			UILabel uiTapTextCtrl = uiTapTextObj.GetComponent<UILabel>();
			uiTapTextCtrl.color = UIManager.Instance.defaultBlack;
			UIManager.RelateParentChild(animeRoot, uiTapTextObj);

			// 獲得WINDOW
			int newWindowX = 76;
			// The sub-window grows 100 pixels for cards and tickets (284 vs 184) while its top
			// rises 40, so it extends 60 pixels further down.
			int newWindowY = (isMitama || isTicket) ? 352 : 392;
			int newWindowWd = 384;
			int newWindowHt = (isMitama || isTicket) ? 284 : 184;
			UILayoutSprite uiNewWindowSp = new UILayoutSprite(this.uiLayer, "com_win_sub", newWindowX, newWindowY, newWindowWd, newWindowHt  );
			uiNewWindowSp.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiNewWindowObj = UIManager.Instance.CreateSprite(uiNewWindowSp, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(this.animeRoot, uiNewWindowObj);

			// 獲得テキスト
			if (jobType == ShowReward.E_JOB_TYPE.LOGIN)
			{
				// ログインNEW
				int newTextX = 270;
				int newTextY = 378;
				// The login label is centre-pivoted at x 270 and ends up at y 398, 20 below the
				// base 378.
				newTextY += 20;
				UILayoutSprite uiNewTextSp = new UILayoutSprite(this.uiLayer, "com_prt_caption_reward_s_01", newTextX, newTextY, false);
				uiNewTextSp.uiPivot = UIWidget.Pivot.Center;
				uiNewTextSp.uiAtlas = UIManager.Instance.UICommonAtlas;
				GameObject uiNewTextObj = UIManager.Instance.CreateSprite(uiNewTextSp, null, UISprite.Type.Simple);
				UIManager.RelateParentChild(this.animeRoot, uiNewTextObj);
			}
			else {
				// ミタマNEW
				int newTextX = 206;
				// Other rewards place the label top-left at x 206, and at y 338 or 378 by the same
				// 40-pixel shift as the window.
				int newTextY = (isMitama || isTicket) ? 338 : 378;
				UILayoutSprite uiNewTextSp = new UILayoutSprite(this.uiLayer,  "com_prt_caption_reward_ss", newTextX, newTextY, false);
				uiNewTextSp.uiPivot = UIWidget.Pivot.TopLeft;
				uiNewTextSp.uiAtlas = UIManager.Instance.UICommonAtlas;
				GameObject uiNewTextObj = UIManager.Instance.CreateSprite(uiNewTextSp, null, UISprite.Type.Simple);
				UIManager.RelateParentChild(this.animeRoot, uiNewTextObj);
			}
			
			// 獲得演出
			if (jobType == ShowReward.E_JOB_TYPE.LOGIN)
			{
				// ログイン報酬記念バージョン
				CreateRewardAnniversary();
			}
			else if (isMitama)
			{
				//ミタマ獲得
				CreateRewardMitama();

			}else if(isTicket) {
				// 閻魔獲得
				CreateRewardTicket();

			} else {
				//アイテム獲得
				CreateRewardNonMitama();
			}

			//------------------------------
			// OKボタン
			//------------------------------
			GameObject uiButtonObj = null;
			int buttonX = 270;
			// The button and its label share the same 758 or 708 y, and both are centre-placed at
			// x 270.
			int buttonY = (isMitama || isTicket) ? 758 : 708;
			int buttonWd = 156;
			int buttonHt = 64;
			// The button calls ClickedJobRewardBtn on this gameObject by name, so renaming that
			// method breaks the OK action.
			UILayoutButton uiButtonSp = new UILayoutButton(this.uiLayer, "com_btn_ys_00", this.gameObject, "ClickedJobRewardBtn", buttonX, buttonY, buttonWd, buttonHt, E_SE.CMN_CHOICE);
			uiButtonSp.uiAtlas = UIManager.Instance.UICommonAtlas;
			uiButtonObj = UIManager.Instance.CreateButton(uiButtonSp, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(animeRoot, uiButtonObj);

			// 獲得タイトルテキスト
			int buttonTextX = 270;
			int buttonTextY = (isMitama || isTicket) ? 758 : 708;
			string buttonText = SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM);
			UILayoutLabel uiButtonObj1 = new UILayoutLabel(this.uiLayer, buttonText, 28, buttonTextX, buttonTextY, UILabelEffect.OUTLINE, new Color(0F,0F,0F));
			GameObject uiButtonTextObj = UIManager.Instance.CreateLabel(uiButtonObj1, null);
			UILabel uiButtonTextCtrl = uiButtonTextObj.GetComponent<UILabel>();
			uiButtonTextCtrl.color = UIManager.Instance.defaultWhite;
			// The label is attached to the button, not to animeRoot, so it follows the button's
			// transform.
			UIManager.RelateParentChild(uiButtonObj, uiButtonTextObj);
			
			// メニュー開くアニメ
			this.OnOpen(MenuBase.ANIME.SPREAD);
			
			// エフェクト再生
			int screenX = UIManager.Instance.ImageWidth / 2;
			int screenY = UIManager.Instance.ImageHeight / 2;
			EffectRequestParam param = new EffectRequestParam(
			                                                  EffectID.EFF_CMN_TICKER_TAPE,
			                                                  screenX,
			                                                  screenY,
			                                                  0.0f,
			                                                  EffectRequestParam.TYPE.UI,
			                                                  EffectRequestParam.LAYER.UI_EFFECT_TOP
			                                                  );
			EffectManager.Instance.RequestEffect(param);
			SoundManager.Instance.PlaySE(E_SE.ETC_LVUP, 0.5f);

		}
	}

	/// <summary>
	/// Load callback for the card texture. It re-reads the reward id by type, like GetRewardParam,
	/// except that FIRST_CLEAR and unknown types read RewardParam(index). It then builds a card
	/// atlas for that single id and puts loadStillFileName on the card button's sprite.
	/// </summary>
	private void ChangeCardStill()
	{
		int rewardId = 0;
		switch(this.jobType)
		{
		case ShowReward.E_JOB_TYPE.AREA:
			rewardId = (int)DataManager.GetVBattle().AreaRewardParam;
			break;

		case ShowReward.E_JOB_TYPE.START:
			rewardId = (int)DataManager.GetVBattle().RewardParam(this.index);
			break;

		case ShowReward.E_JOB_TYPE.RANK_UP:
			rewardId = (int)DataManager.GetVBattle().RewardRankupParam;
			break;

		case ShowReward.E_JOB_TYPE.MASTER:
			rewardId = (int)DataManager.GetVBattle().RewardMasterParam;
			break;

		case ShowReward.E_JOB_TYPE.COMPETITION_PT:
			rewardId = (int)DataManager.GetVBattle().GetRewardPointParam(this.compePtRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST:
			rewardId = (int)DataManager.GetVBattle().RewardBonusParam(this.subQuestRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB:
			rewardId = (int)DataManager.GetVBattle().RewardBonusJobParam;
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA:
			rewardId = (int)DataManager.GetVBattle().RewardBonusAreaParam;
			break;

		default:
			rewardId = (int)DataManager.GetVBattle().RewardParam(this.index);
			break;
		}

		int[] mitamaIdList = new int[1];
		mitamaIdList[0] = rewardId;

		UIAtlas uiAtlas = AtlasManager.Instance.CreateMitamaCardAtlas(mitamaIdList);

		// Takes the first UISprite under the button object, which is the placeholder sprite
		// CreateRewardMitama gave the button.
		UISprite uiSprite = mitamaStillButton.gameObject.GetComponentInChildren<UISprite>();
		uiSprite.atlas = uiAtlas;
		uiSprite.spriteName = this.loadStillFileName;

		UIManager.Instance.ChangeButtonSprite(this.loadStillFileName, mitamaStillButton);

	}


	/// <summary>
	/// Serial-code counterpart of DeactiveMenu's sequencing. With rewardNum 2, the first finish
	/// raises index to 1 and rebuilds; the second raises it to 2, which is not below 2, so the
	/// callback runs.
	/// </summary>
	private void FinishSerialCodeReward()
	{
		this.index++;
		if(this.index < this.rewardNum)
		{
			Create(this.jobType, this.rewardNum);
		}
		else
		{
			if (this.callbackFunc != null)
			{
				this.callbackFunc( );
			}
		}
	}
	
	/// <summary>
	/// Card body: starts the async texture load, creates a tappable button with a placeholder
	/// sprite that ChangeCardStill replaces when the load finishes, and adds the card's title and
	/// name labels below it.
	/// </summary>
	private void CreateRewardMitama()
	{
		int rewardParam = GetRewardParam();
		
		int[] mitamaIdList = new int[1];
		mitamaIdList[0] = rewardParam;
		
		//ミタマ画像
		int mitamaStillX = 269;
		int mitamaStillY = 473;
		int mitamaStillWd = 135;
		int mitamaStillHt = 191;
		
		// The file name goes into the field before the load request, because ChangeCardStill and
		// ClickedJobRewardBtn read it from there.
		this.loadStillFileName = MitamaUtil.GetMitamaCardFileName(mitamaIdList[0]);
		
		// ミタマ火を読み込みしているテクスチャに適用させる
		AtlasManager.Instance.RequestResourceLoadAsync(this.loadStillFileName, AtlasManager.ResourceType.TEXTURE, new AtlasManager.FinishResourceLoadCallback( ChangeCardStill ));
		
		// Kicks off the queued load right after the request above.
		ResourceManager.Instance.StartLoad( false, false);

		// The placeholder sprite "fadeMask" from the common atlas fills the 135 x 191 card area
		// until the real texture arrives.
		UILayoutButton uiMitamaStillSp = new UILayoutButton(this.uiLayer, "fadeMask", this.gameObject, "ClickedMitamaCard", mitamaStillX, mitamaStillY, mitamaStillWd, mitamaStillHt, E_SE.CMN_CHOICE );
		uiMitamaStillSp.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject uiMitamaStillObj = UIManager.Instance.CreateButton(uiMitamaStillSp, null, UISprite.Type.Simple);
		// The object name carries the card id as text, which ClickedMitamaCard parses back with
		// int.Parse.
		uiMitamaStillObj.gameObject.name = mitamaIdList[0].ToString();
		UIManager.RelateParentChild(this.animeRoot, uiMitamaStillObj);

		this.mitamaStillButton = uiMitamaStillObj.GetComponent<UIButton>();

		// ミタマタイトル
		int mitamaTitleX = 268;
		int mitamaTitleY = 588;
		
		bool isTitle = false;
		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
		string title = arrayMitama.GetTitle(mitamaIdList[0]);
		// With a title, the title goes at 588 and the name at 616. Without one, the name is placed
		// at 588 + 12 = 600.
		if(title != string.Empty)
		{
			isTitle = true;
			UILayoutLabel uiMitamaTitleSp = new UILayoutLabel(this.uiLayer, title, 24, mitamaTitleX, mitamaTitleY);
			GameObject uiMitamaTitleObj = UIManager.Instance.CreateLabel(uiMitamaTitleSp, null	);
			UILabel uiMitamaTitleCtrl = uiMitamaTitleObj.GetComponent<UILabel>();
			uiMitamaTitleCtrl.color = UIManager.Instance.defaultBlack;
			UIManager.RelateParentChild(this.animeRoot, uiMitamaTitleObj);

			mitamaTitleY = 616;
		}
		
		if(isTitle == false)
		{
			mitamaTitleY += 12;
		}
		
		// ミタマ名
		string mitamaName = arrayMitama.GetName(mitamaIdList[0]);
		UILayoutLabel uiMitamaNameSp = new UILayoutLabel(this.uiLayer, mitamaName, 24, mitamaTitleX, mitamaTitleY);
		GameObject uiMitamaNameObj = UIManager.Instance.CreateLabel(uiMitamaNameSp, null	);
		UILabel uiMitamaNameCtrl = uiMitamaNameObj.GetComponent<UILabel>();
		uiMitamaNameCtrl.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.animeRoot, uiMitamaNameObj);
	}
	
	/// <summary>
	/// Item body: picks a gift icon and a caption from the reward type. For FIRST_CLEAR,
	/// GetRewardType gives PT_HOUGYOKU and GetRewardCount gives rewardNum.
	/// </summary>
	private void CreateRewardNonMitama()
	{
		PresentType rewardType = GetRewardType();

		// Types not listed below keep icon 3.
		int giftIcon = 3;

		switch(rewardType)
		{
		case PresentType.PT_HAKU:
			giftIcon = 0;
			break;

		case PresentType.PT_HOUGYOKU:
			giftIcon = 1;
			break;

		case PresentType.PT_POINT:
			giftIcon = 2;
			break;
		default:
			break;
		}

		// ギフトの画像
		int giftStillX = 216;
		int giftStillY = 423;
		// The two-digit format turns the icon number into the sprite name, e.g. 1 gives
		// "com_stl_gift_01" and the fallback 3 gives "com_stl_gift_03".
		string giftStillPath = "com_stl_gift_" + string.Format("{0:00}", giftIcon);
		UILayoutSprite uiGiftStillSp = new UILayoutSprite(this.uiLayer, giftStillPath, giftStillX, giftStillY, false	);
		uiGiftStillSp.uiAtlas = UIManager.Instance.UICommonAtlas;
		uiGiftStillSp.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject uiGiftStillObj = UIManager.Instance.CreateSprite(uiGiftStillSp, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.animeRoot, uiGiftStillObj);

		int giftTextX = 268;
		int giftTextY = 552;
		
		string giftTextCapotion = string.Empty;

		int rewardCount = GetRewardCount();

		// Only the three listed types get caption text; any other type gets a label with an empty
		// string.
		switch(rewardType)
		{
		case PresentType.PT_HAKU:
			giftTextCapotion = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_HAKU), rewardCount);
			break;
			
		case PresentType.PT_HOUGYOKU:
			giftTextCapotion = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_HOUGYOKU), rewardCount);
			break;
			
		case PresentType.PT_POINT:
			giftTextCapotion = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_YUUKOU), rewardCount);
			break;
		}

		UILayoutLabel uiGiftTextSp = new UILayoutLabel(this.uiLayer, giftTextCapotion, 24, giftTextX, giftTextY);
		GameObject uiGiftTextObj = UIManager.Instance.CreateLabel(uiGiftTextSp, null	);
		UILabel uiGiftTextCtrl = uiGiftTextObj.GetComponent<UILabel>();
		uiGiftTextCtrl.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.animeRoot, uiGiftTextObj);
	}
	
	/// <summary>
	/// Ticket body: a fixed gift image, a line with the ticket's name and count, and its expiry
	/// date, all looked up through the ticket id taken from GetRewardParam.
	/// </summary>
	private void CreateRewardTicket()
	{
		int giftImageX = 216;
		int giftImageY = 384;
		int giftImageWd = 104;
		int giftImageHt = 104;
		UILayoutSprite uiGiftImageSp = new UILayoutSprite(this.uiLayer, "com_stl_gift_04", giftImageX, giftImageY, giftImageWd, giftImageHt  );
		uiGiftImageSp.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject uiGiftImageObj = UIManager.Instance.CreateSprite(uiGiftImageSp, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.animeRoot, uiGiftImageObj);
		
		int ticketId = 0;
		int textX = 268;
		int textY = 500;
		
		// Despite the name, this value goes in the argument slot the other labels fill with 24, so
		// the ticket line gets 20 there; the label is pivoted top-centre at x 268.
		int textApplyY = 20;

		ticketId = GetRewardParam();
		int cnt = GetRewardCount();
		string itemName = DataManager.GetArrayTicket().GetName(ticketId);
		UILayoutLabel uiTextSp = new UILayoutLabel(this.uiLayer, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.PRESENTBOX_TICKETGATYA_LABEL) , itemName, cnt)  , textApplyY, textX, textY	);
		uiTextSp.uiPivot = UIWidget.Pivot.Top;
		GameObject uiTextObj = UIManager.Instance.CreateLabel(uiTextSp, null	);
		UILabel uiTextCtrl = uiTextObj.GetComponent<UILabel>();
		uiTextCtrl.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.animeRoot, uiTextObj);

		// 有効期限
		int kigenTextX = 268;
		int kigenTextY = 596;
		// The end time is formatted into the expiry message with the DateTime's default string
		// formatting.
		System.DateTime limit = DataManager.GetArrayTicket().GetEndTime(ticketId);
		UILayoutLabel uiKitenTextSp = new UILayoutLabel(this.uiLayer,  string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HOUSYU_SUBTICHKET_YUKOKIGEN) , limit), 20, kigenTextX, kigenTextY);
		GameObject uiKitenTextObj = UIManager.Instance.CreateLabel(uiKitenTextSp, null);
		UILabel uiKitenTextCtrl = uiKitenTextObj.GetComponent<UILabel>();
		uiKitenTextCtrl.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.animeRoot, uiKitenTextObj);

	}
	
	/// <summary>
	/// Reward kind for the current type and index. FIRST_CLEAR is fixed to PT_HOUGYOKU, and LOGIN
	/// or any other type without a case yields INVALID_PRESENT_TYPE.
	/// </summary>
	PresentType GetRewardType()
	{
		PresentType retVal = PresentType.INVALID_PRESENT_TYPE;
		
		switch(this.jobType)
		{
		case ShowReward.E_JOB_TYPE.START:
			retVal = DataManager.GetVBattle().RewardType(this.index);
			break;

		case ShowReward.E_JOB_TYPE.AREA:
			retVal = DataManager.GetVBattle().AreaRewardType;
			break;

		case ShowReward.E_JOB_TYPE.RANK_UP:
			retVal = DataManager.GetVBattle().RewardRankupType;
			break;

		case ShowReward.E_JOB_TYPE.MASTER:
			retVal = DataManager.GetVBattle().RewardMasterType;
			break;

		case ShowReward.E_JOB_TYPE.FIRST_CLEAR:
			retVal = PresentType.PT_HOUGYOKU;
			break;

		case ShowReward.E_JOB_TYPE.COMPETITION_PT:
			retVal = DataManager.GetVBattle().GetRewardPointType(this.compePtRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST:
			retVal = DataManager.GetVBattle().RewardBonusType(this.subQuestRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB:
			retVal = DataManager.GetVBattle().RewardBonusJobType;
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA:
			retVal = DataManager.GetVBattle().RewardBonusAreaType;
			break;

		default:
			break;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Reward id (card id or ticket id) for the current type. FIRST_CLEAR returns rewardNum, and
	/// types without a case return 0.
	/// </summary>
	int GetRewardParam()
	{
		int retVal = 0;
		
		switch(this.jobType)
		{
		case ShowReward.E_JOB_TYPE.START:
			retVal = (int)DataManager.GetVBattle().RewardParam(this.index);
			break;

		case ShowReward.E_JOB_TYPE.AREA:
			retVal = (int)DataManager.GetVBattle().AreaRewardParam;
			break;

		case ShowReward.E_JOB_TYPE.RANK_UP:
			retVal = (int)DataManager.GetVBattle().RewardRankupParam;
			break;

		case ShowReward.E_JOB_TYPE.MASTER:
			retVal = (int)DataManager.GetVBattle().RewardMasterParam;
			break;

		case ShowReward.E_JOB_TYPE.FIRST_CLEAR:
			retVal = this.rewardNum;
			break;

		case ShowReward.E_JOB_TYPE.COMPETITION_PT:
			retVal = (int)DataManager.GetVBattle().GetRewardPointParam(this.compePtRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST:
			retVal = (int)DataManager.GetVBattle().RewardBonusParam(this.subQuestRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB:
			retVal = (int)DataManager.GetVBattle().RewardBonusJobParam;
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA:
			retVal = (int)DataManager.GetVBattle().RewardBonusAreaParam;
			break;

		default:
			break;
		}
		
		return retVal;
	}
	
	/// <summary>
	/// Reward amount for the current type; FIRST_CLEAR returns rewardNum. LOGIN is not listed and
	/// gives 0, and LOGIN bodies read the count from FLoginBonusData instead.
	/// </summary>
	int GetRewardCount()
	{
		int retVal = 0;
		
		switch(this.jobType)
		{
		case ShowReward.E_JOB_TYPE.START:
			retVal = (int)DataManager.GetVBattle().RewardCount(this.index);
			break;

		case ShowReward.E_JOB_TYPE.AREA:
			retVal = (int)DataManager.GetVBattle().AreaRewardCount;
			break;

		case ShowReward.E_JOB_TYPE.RANK_UP:
			retVal = (int)DataManager.GetVBattle().RewardRankupCount;
			break;

		case ShowReward.E_JOB_TYPE.MASTER:
			retVal = (int)DataManager.GetVBattle().RewardMasterCount;
			break;

		case ShowReward.E_JOB_TYPE.FIRST_CLEAR:
			retVal = this.rewardNum;
			break;

		case ShowReward.E_JOB_TYPE.COMPETITION_PT:
			retVal = (int)DataManager.GetVBattle().GetRewardPointCount(this.compePtRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST:
			retVal = (int)DataManager.GetVBattle().RewardBonusCount(this.subQuestRewardIndex);
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_JOB:
			retVal = (int)DataManager.GetVBattle().RewardBonusJobCount;
			break;

		case ShowReward.E_JOB_TYPE.SUB_QUEST_IN_AREA:
			retVal = (int)DataManager.GetVBattle().RewardBonusAreaCount;
			break;

		default:
			break;
		}

		return retVal;
	}

	/// <summary>
	/// Login body: gift image and caption come from the login bonus record at loginBonusID rather
	/// than from the battle data. This is the only body that captions tickets, using the ticket
	/// count message.
	/// </summary>
	private void CreateRewardAnniversary()
	{
		FLoginBonusData bonusData = DataManager.GetLoginBonus(this.loginBonusID);
		PresentType rewardType = bonusData.PresentType;

		// ギフトの画像
		int giftStillX = 216;
		int giftStillY = 423;
		int giftStillWd = 104;
		int giftStillHt = 104;
		// The sprite name comes from OtherMenuUtil for the present type. The atlas is
		// AtlasManager's common atlas, where the other bodies use UIManager's.
		string giftStillPath = OtherMenuUtil.strGetGiftStlName(rewardType, 0);
		UILayoutSprite uiGiftStillSp = new UILayoutSprite(this.uiLayer, giftStillPath, giftStillX, giftStillY, giftStillWd, giftStillHt, false);
		uiGiftStillSp.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		uiGiftStillSp.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject uiGiftStillObj = UIManager.Instance.CreateSprite(uiGiftStillSp, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(this.animeRoot, uiGiftStillObj);

		int giftTextX = 268;
		int giftTextY = 552;

		int rewardCount = (int)bonusData.PresentCount;
		string giftTextCapotion = string.Empty;
		switch(rewardType)
		{
		case PresentType.PT_HAKU:
			giftTextCapotion = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_HAKU), rewardCount);
			break;
			
		case PresentType.PT_HOUGYOKU:
			giftTextCapotion = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_HOUGYOKU), rewardCount);
			break;
			
		case PresentType.PT_POINT:
			giftTextCapotion = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HATUCLEAR_KOSUU_YUUKOU), rewardCount);
			break;
			
		case PresentType.PT_TICKET:
			// 閻魔(XX枚)
			giftTextCapotion = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.LOGIN_BONUS_ANIVERSARY_TICKET), rewardCount);
			break;
		}

		UILayoutLabel uiGiftTextSp = new UILayoutLabel(this.uiLayer, giftTextCapotion, 24, giftTextX, giftTextY);
		GameObject uiGiftTextObj = UIManager.Instance.CreateLabel(uiGiftTextSp, null	);
		UILabel uiGiftTextCtrl = uiGiftTextObj.GetComponent<UILabel>();
		uiGiftTextCtrl.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(this.animeRoot, uiGiftTextObj);
	}


	/// <summary>
	/// 報酬獲得OKボタン
	/// </summary>
	private void ClickedJobRewardBtn()
	{
		// ロード中のテクスチャをアンロード
		if(string.IsNullOrEmpty(this.loadStillFileName) == false)
		{
			// Releases the card texture loaded for this popup, if any, before the popup closes.
			ResourceManager.Instance.UnloadAssets(this.loadStillFileName, false);
		}

		// Advance before closing: DeactiveMenu compares the new index with rewardNum to decide
		// whether another popup follows.
		this.index++;
		// Starts the close animation of the current anime type, with "CloseAnimeEnd" passed along
		// for when it ends.
		OnClose(this.animeType, "CloseAnimeEnd");
	}
	
	//ミタマ絵を押したらミタマ詳細を開く
	private void ClickedMitamaCard(GameObject obj)
	{
		// Recovers the card id stored as the button object's name in CreateRewardMitama.
		int rewardParam = int.Parse(obj.name);
		
		info = this.gameObject.GetComponent<MitamaInformation>();
		if(info == null)
		{
			info = this.gameObject.AddComponent<MitamaInformation>();
		}
		
		// Opens the card's detail view on the front layer with level-1 stats built from the card's
		// minimum stamina and attack, speed and cost. ClickInfoBackBtn closes it.
		info.CreateMitamaInfo(
		                      E_CALLER_SCENE.MITAMA_CMD
		                      , rewardParam
		                      , MitamaLevel.LEVEL_1
		                      , MitamaUtil.GetMitamaMinimumStamina(rewardParam)
		                      , MitamaUtil.GetMitamaMinimumAttack(rewardParam)
		                      , MitamaUtil.GetMitamaSpeed(rewardParam)
		                      , MitamaUtil.GetMitamaCost(rewardParam)
		                      , 0
		                      , UILayer.LAYER_FRONT
		                      , false
		                      , 0 
		                      , new MitamaInformation.PushBackButtonCallback(ClickInfoBackBtn)
		                      , null);
	}
	
	//ミタマ詳細を閉じる
	private void ClickInfoBackBtn()
	{
		// Closes the detail view. FinishInfoOutAnimation, which does nothing, is called when the
		// out animation ends.
		info.OnFinalize(new MitamaInformation.FinishOutAnimeCallback(FinishInfoOutAnimation));
	}
	
	private void FinishInfoOutAnimation()
	{
	}
	
	
	/// <summary>
	/// Builds the two roots every popup part hangs from: menuRoot, centred at half the UIManager
	/// image size, and animeRoot as its child. Create calls this before adding any widget, and
	/// DeactiveMenu destroys both roots.
	/// </summary>
	protected override void DecidePutInfo(string title, UILayer lyr)
	{
		UIManager uiI = UIManager.Instance;
		UILayoutBase uiLaySclRt = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiI.ImageWidth / 2, uiI.ImageHeight / 2, 4, 4, false);
		uiLaySclRt.uiPivot = UIWidget.Pivot.Center;
		this.menuRoot = uiI.CreateUIWidget(uiLaySclRt, null);
		this.menuRoot.name = "JobRewardBase";
		UILayoutBase uiLaySclNrm = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
		uiLaySclNrm.uiPivot = UIWidget.Pivot.Center;
		this.animeRoot = uiI.CreateUIWidget(uiLaySclNrm, this.menuRoot);
		this.animeRoot.name = "MenuAnimeRoot";
		base.SetDefaultTransform();
	}
	
	/// <summary>
	/// Destroys this popup's roots. Then, unless the reward is a login bonus, it builds the next
	/// reward while the index is below the count (a first-clear bonus shows once), or else calls
	/// the finish callback.
	/// </summary>
	public override void DeactiveMenu()
	{
		// The base teardown runs first, then both roots are destroyed, taking every widget created
		// under them.
		base.DeactiveMenu( );
		UnityEngine.Object.Destroy(this.menuRoot);
		UnityEngine.Object.Destroy( this.animeRoot );
		
		if(this.jobType != ShowReward.E_JOB_TYPE.LOGIN)
		{
			// With the default _rewardNum of 0, any non-FIRST_CLEAR type shows one popup: the OK
			// press sets index to 1, 1 < 0 fails, and the callback runs.
			if(this.jobType != ShowReward.E_JOB_TYPE.FIRST_CLEAR && this.index < this.rewardNum)
			{
				Create(this.jobType, this.rewardNum);
			}
			else
			{
				if (this.callbackFunc != null)
				{
					this.callbackFunc( );
				}
			}
		}
		else
		{
			if (this.callbackFunc != null)
			{
				this.callbackFunc( );
			}
		}
	}

	
	/// <summary>
	/// Per-frame hook the owner must keep calling. When the base state reads CLOSE it tears down
	/// through DeactiveMenu, which may start the next reward's popup. It also drives the
	/// serial-code component and returns START on every call.
	/// </summary>
	public MenuBase.RETCODE OnUpdate()
	{
		MenuBase.RETCODE ret = RETCODE.START;
		MenuBase.STATE state = menuState;
		switch( state )
		{
		case STATE.CLOSE:
			DeactiveMenu();
			break;
		}
		
		//ASWインスペクタで見たときに分かりやすいように判定式を三項演算子から分離
		if (serialCode != null)
		{
			serialCode.OnUpdate( );
		}
		
		
		return ret;
		
	}

	/// <summary>
	/// Stores the login day and bonus id used by Create(LOGIN) for the title and body. The second
	/// argument indexes DataManager.GetLoginBonus.
	/// </summary>
	public void SetLoginBonusData(int dayCount,int itemID)
	{
		this.loginDayCount = dayCount;
		this.loginBonusID = itemID;
	}

}
