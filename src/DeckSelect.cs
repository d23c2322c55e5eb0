/*
 * Builds and runs the screen where the player picks a deck before a sortie, then starts the
 * battle. The screen shows six deck pages in a horizontal pager, or one fixed deck 0 before the
 * tutorial allows scrolling. Each page lists its mitama, the deck HP total, the skill details and
 * the passive-skill icons. Initialize records the friend data and requests a build; Update waits
 * until no atlas loads are pending, then OnCreate builds everything through CreateDeckSelectScene,
 * CreateDeckIndex and CreateDeckList. Each later frame, the centred page sets selectedDeckIdx, and
 * that index picks the DeckInfo whose skill labels and fades are updated. The sortie button plays
 * an effect and calls NetUtil.StartBattle with the chosen deck; the back button sets isDestroy,
 * which Update turns into teardown and a call back to the JobSelectManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// デッキ選択
/// </summary>
public class DeckSelect : JobSelectUIBase
{
	/// <summary>
	/// レイアウト定義
	/// </summary>
	private enum E_LAYOUT{
		/// <summary>
		/// Every member is cast to int where it is read. Members that share a number, such as
		/// MITAMA_STILL_X and ATTR_X (both 30), are aliases of one enum value, so turning a value
		/// back into a name cannot tell them apart.
		/// </summary>
		TITLE_PLATE_X 	= 80,
		TITLE_PLATE_Y 	= 112,
		TITLE_STR_X		= 150,
		TITLE_STR_Y		= 110,
		
		BASE_X = 0,
		BASE_Y = 164,
		BASE_W = 540,
		BASE_H = 540,
		
		AREA_NAME_X = 270,
		AREA_NAME_Y = 200,
		JOB_NAME_X = 270,
		JOB_NAME_Y = 250,
		
		MITAMA_STILL_X = 30,
		MITAMA_STILL_Y = 330,
		MITAMA_STILL_STEP = 80,
		MITAMA_STILL_W = 80,
		MITAMA_STILL_H = 80,
		
		ATTR_X = 30,
		ATTR_Y = 330,
		ATTR_STEP = 80,
		ATTR_W = 80,
		ATTR_H = 80,
		
		LEVEL_X = 33,
		LEVEL_Y = 382,
		LEVEL_STEP = 80,
		
		SKILL_NAME_X = 30,
		SKILL_NAME_Y = 415,
		SKILL_EXPLANATION_X = 30,
		SKILL_EXPLANATION_Y = 440,
		
		FRIEND_STILL_X = 30,
		FRIEND_STILL_Y = 475,
		FRIEND_STILL_W = 80,
		FRIEND_STILL_H = 80,
		
		FRIEND_ATTR_X = 30,
		FRIEND_ATTR_Y = 475,
		FRIEND_ATTR_W = 80,
		FRIEND_ATTR_H = 80,
		
		FRIEND_SKILL_NAME_X = 30,
		FRIEND_SKILL_NAME_Y = 560,
		FRIEND_SKILL_EXPLANATIOM_X = 30,
		FRIEND_SKILL_EXPLANATIOM_Y = 585,
		
		NON_SKILL_X = 30,
		NON_SKILL_Y = 560,
		
		FRIEND_LEVEL_X = 33,
		FRIEND_LEVEL_Y = 527,
		
		PLUS_X = 240,
		PLUS_Y = 490,
		
		SALLY_BTN_X = 195,
		SALLY_BTN_Y = 630,
		SALLY_BTN_W = 150,
		SALLY_BTN_H = 52,
		SALLY_BTN_STR_X = 205,
		SALLY_BTN_STR_Y = 630,
		
		BACK_BTN_X = 0,
		BACK_BTN_Y = 112,
		
		MASK_X = 0,
		MASK_Y = 112,
		MASK_W = 540,
		MASK_H = 740,
	};
	
	/// <summary>
	/// ミタマのDispInfo
	/// </summary>
	protected class DispMitamaInfo{
		/// <summary>
		/// One display slot of a deck page. CreateDispMitamaList sets isLeader only for index 0 of
		/// its returned list and takes isFriend from the PlayerMitama.
		/// </summary>
		public PlayerMitama playerMitama;
		public bool isFriend;
		public bool isLeader;
		
		public DispMitamaInfo(PlayerMitama _playerMitama, bool _isFriend, bool _isLeader){
			playerMitama = _playerMitama;
			isFriend = _isFriend;
			isLeader = _isLeader;
		}
	}
	
	/// <summary>
	/// Per-deck holder of the list of displayed mitama and the labels, arrow and icon sprites that
	/// UpdateSkillUIParts rewrites when a different mitama in that deck is tapped.
	/// </summary>
	protected class DeckInfo{
		List<DeckSelect.DispMitamaInfo> dmi;
		/// <summary>
		/// Index into dmi of the mitama whose skills are shown. CreateDeckList passes 0 in, and
		/// UpdateSkillUIParts overwrites it with the tapped slot.
		/// </summary>
		uint dispSkillIdx;
		
		UILabel answerSkill;
		UILabel answerSkillExplain;
		
		UILabel specialSkillName;
		UILabel specialSkillCost;
		UILabel specialSkillExplain;
		
		UILabel specialSkillCostMinus;
		
		GameObject triangleArrowObj;
		
		FadeUILabel fadeUILabel;
		List<UISprite> psvSkillIconList = new List<UISprite>();
		
		public DeckInfo(List<DeckSelect.DispMitamaInfo> list,
						uint _dispSkillIdx,
						UILabel _answerSkill, UILabel _answerSkillExplain,
						UILabel _specialSkillName, UILabel _specialSkillCost, UILabel _specialSkillExplain,
						UILabel _specialSkillCostMinus,
						GameObject _triangleArrowObj,
						List<UISprite> _psvSkillIconList)
		{
			dmi = list;
			dispSkillIdx = _dispSkillIdx;
			answerSkill = _answerSkill;
			answerSkillExplain = _answerSkillExplain;
			specialSkillName = _specialSkillName;
			specialSkillCost = _specialSkillCost;
			specialSkillExplain = _specialSkillExplain;
			specialSkillCostMinus = _specialSkillCostMinus;
			triangleArrowObj = _triangleArrowObj;
			psvSkillIconList = _psvSkillIconList;
			
			// Each deck gets its own FadeUILabel on the special-skill cost label, so
			// specialSkillCost must not be null when a DeckInfo is built; Update ticks only the
			// fade of the selected deck.
			fadeUILabel = specialSkillCost.gameObject.AddComponent<FadeUILabel>();
		}
		
		public uint DispSkillIdx{
			get{ return dispSkillIdx; }
			set{ dispSkillIdx = value; }
		}
		
		public List<DeckSelect.DispMitamaInfo> DMI{
			get{ return dmi; }
		}
		
		public UILabel AnswerSkill{
			get{ return answerSkill; }
		}
		
		public UILabel AnswerSkillExplain{
			get{ return answerSkillExplain; }
		}
		
		public UILabel SpecialSkillName{
			get{ return specialSkillName; }
		}
		
		public UILabel SpecialSkillCost{
			get{ return specialSkillCost; }
		}
		
		public UILabel SpecialSkillExplain{
			get{ return specialSkillExplain; }
		}
		
		public UILabel SpecialSkillCostMinus{
			get{ return specialSkillCostMinus; }
		}
		
		public FadeUILabel FadeUILabel{
			get{ return fadeUILabel; }
		}
		
		public List<UISprite> PsvSkillIconList{
			get{ return psvSkillIconList; }
			set{ psvSkillIconList = value; }
		}
		
		/// <summary>
		/// skill UI部品の更新
		/// </summary>
		/// <param name="selectedDeckIndex">
		/// A <see cref="System.Int32"/>
		/// </param>
		/// <param name="newDispSkillIdx">
		/// A <see cref="System.Int32"/>
		/// </param>
		public void UpdateSkillUIParts(GameObject obj, int selectedDeckIndex, int newDispSkillIdx, bool isValidPS){
			// Both skill IDs are looked up from the mitama's ID in the master tables, and the
			// names are inserted into message templates with string.Format. newDispSkillIdx must
			// be a valid index into dmi.
			int skillID = DataManager.GetArrayMitama().GetAnswerSkillID( dmi[newDispSkillIdx].playerMitama.MitamaID );
			answerSkill.text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HAYAHURI), DataManager.GetArrayAnswerSkill().GetName(skillID));
			
			string dispAnswerSkillExplain = DataManager.GetArrayAnswerSkill().GetExplanation(skillID);
			answerSkillExplain.text = dispAnswerSkillExplain;
			
			int specialSkillID = DataManager.GetArrayMitama().GetSkillID( dmi[newDispSkillIdx].playerMitama.MitamaID );
			string dispSpecialSkillName = DataManager.GetArraySkill().GetName( specialSkillID );
			specialSkillName.text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_TAMAFURI_SKILL), dispSpecialSkillName);
			
			int dispSpecialSkillCost = dmi[newDispSkillIdx].playerMitama.SkillPoint;
			specialSkillCost.text = dispSpecialSkillCost.ToString();
			
			string dispSpecialSkillExplain = DataManager.GetArraySkill().GetExplanation( specialSkillID );
			specialSkillExplain.text = dispSpecialSkillExplain;
			
			// Any cross-fade left from the previously shown mitama is stopped before new text is
			// written, so it cannot keep swapping labels that now belong to another mitama.
			if( fadeUILabel.IsFade ){
				fadeUILabel.StopFade(true);
			}
			
			int skillPointMinus = dmi[newDispSkillIdx].playerMitama.SkillPointMinus;
			// The cost-minus cross-fade runs only when the mitama has a positive SkillPointMinus
			// and the caller allows passive skills. Otherwise no fade starts and the minus label's
			// text is left as it was.
			if( skillPointMinus > 0 && isValidPS ){
				
				// For a SkillPointMinus of 3, the label reads the minus-prefix message followed by
				// "3".
				specialSkillCostMinus.text = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_MINUS) + skillPointMinus;
				
				List<UILabel> endList 	= new List<UILabel>(){ specialSkillCost };
				List<UILabel> startList = new List<UILabel>(){ specialSkillCostMinus };
				// The minus label is the fade's start list and the normal cost label its end list,
				// so the fade alternates between the reduced value and the plain cost.
				fadeUILabel.Init(endList, startList);
				
				fadeUILabel.StartFade();
				
			}
			
			// The arrow keeps its own y and z and takes only the world x of the tapped button,
			// which slides it under the mitama whose skills are now shown.
			Vector3 objPos = new Vector3(obj.transform.position.x, triangleArrowObj.transform.position.y, triangleArrowObj.transform.position.z);
			
			dispSkillIdx = ( uint )newDispSkillIdx;
			triangleArrowObj.transform.position = objPos;
			
			// The icon names come back for the current mitama. The first loop fills the slots in
			// order, so this list must not be longer than psvSkillIconList (16 slots as
			// CreateDeckList builds it).
			List<string> psvIconList = MitamaUtil.GetDispPassiveSkillIconList( dmi[newDispSkillIdx].playerMitama );
			
			int i = 0;
			for( i = 0; i < psvIconList.Count ; i++  ){
				psvSkillIconList[i].spriteName = psvIconList[i];
				psvSkillIconList[i].gameObject.SetActive(true);
			}
			
			// The second loop continues from where the first stopped and hides the rest. For
			// example, 3 icons show slots 0 to 2 and hide slots 3 to 15.
			for( ; i < psvSkillIconList.Count ; i++  ){
				psvSkillIconList[i].gameObject.SetActive(false);
			}
			
		}
	}
		
	// 画面での処理状態.
	protected UILayer layer = UILayer.LAYER_FRONT;
	/// <summary>
	/// -1 means no deck is chosen yet. OnCreate sets 0 in non-scroll mode; in scroll mode
	/// CheckDeckIndex and UpdateDeckIndex set it from the centred page.
	/// </summary>
	protected int selectedDeckIdx = -1;
	/// <summary>
	/// Candidate index read from the centred page each frame. UpdateDeckIndex copies it into
	/// selectedDeckIdx only when it differs, which limits the button restyling to actual changes.
	/// </summary>
	protected int newSelectedDeckIdx = -1;	
	
	protected GameObject objDeckPanel = null;
	protected GameObject objMask = null;
	protected GameObject objMitamaInfo = null;
	protected GameObject objArrowL = null;
	protected GameObject objArrowR = null;
	protected UISprite maskSprite;
	/// <summary>
	/// The page-button sprite and label arrays (6 entries each) exist only in scroll mode, because
	/// CreateDeckIndex runs only then.
	/// </summary>
	protected UISprite[] deckIdxBaseSprite;
	protected UILabel[] deckIdxLabel;
	/// <summary>
	/// Resting local positions of the arrows. ArrowAnimation offsets from these every frame, so the
	/// movement never builds up.
	/// </summary>
	protected Vector3 arrowLDefPos = Vector3.zero;
	protected Vector3 arrowRDefPos = Vector3.zero;
	
	protected JobSelectManager jobMgr;
	
	protected UIAtlas deckMitamaUIAtlas;				// デッキテクスチャアトラス.
	protected UIAtlas friendMitamaUIAtlas;			// 共闘テクスチャアトラス
	/// <summary>
	/// Set only when Initialize gets a friend. It stays 0 otherwise and is passed to
	/// DeckManager.SetFriendMitama at sortie.
	/// </summary>
	protected int selectedMitamaID;					// 共闘ミタマのID
	protected bool isFriend;							// 共闘ミタマかどうか
	
	protected MitamaInformation mitamaInfo;
	protected UIScrollPager scrollList;
	/// <summary>
	/// Guards the one-time recentre on the last used deck. firstSelectedTrans is the centred page
	/// captured at build time, and firstDeckIdx is the deck to move to.
	/// </summary>
	protected bool isFinishFirstSet = false;
	protected int firstDeckIdx;
	protected Transform firstSelectedTrans;
	protected VFriend friendData;
	protected GameObject sallyBtn = null;
	
	protected bool isInitialized = false;		// 初期化済みフラグ
	/// <summary>
	/// isReqInit asks Update to build, and isInitialized stops it from building twice. Both are
	/// reset by Initialize.
	/// </summary>
	protected bool isReqInit = false;
	protected List<DeckSelect.DeckInfo> deckInfo;
	
	
	/// <summary>
	/// Set by the back button. Update destroys the panel while this is true, then reports back to
	/// jobMgr once the panel is gone.
	/// </summary>
	protected bool isDestroy = false;
	protected bool isScroll;
	
	/// <summary>
	/// One fade shared by all six pages. It alternates each deck's HP total with its passive HP
	/// bonus and is kept on objDeckPanel.
	/// </summary>
	protected FadeUILabel fadeUILabel;
	
	public void Initialize(VFriend friend){
		// jobMgrの参照.
		jobMgr = this.gameObject.GetComponent<JobSelectManager>();
		// The friend may be null. Every friend-dependent branch later checks friendData, and
		// selectedMitamaID and isFriend then keep their earlier values.
		if( friend != null ){
			// 初期化時の検査はできないので初期化時に代入.
			selectedMitamaID = (int)friend.GetFriendMitamaID();
			isFriend = friend.GetFriendF();
			friendData = friend;
		}

		isDestroy = false; 
		isDestroy = false;
		selectedDeckIdx = -1;
		newSelectedDeckIdx = -1;
		
		// The root is created here, before the build, because CreateDispMitamaList attaches the
		// PassiveSkillManager to it. CreateDeckSelectScene later reparents it under the UI layer.
		objDeckPanel = new GameObject("DeckSelectBase");
		
		isInitialized = false;
		isReqInit = true;
		isFinishFirstSet = false;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected void OnCreate(){
		// Runs from Update only after Initialize requested a build and the atlas manager has no
		// pending loads. Setting isInitialized afterwards stops Update from calling it again.
		CreateDeckSelectScene();
		
		isInitialized = true;
		
		// Without scrolling, CheckDeckIndex never runs, so deck 0 is fixed here; taps, fade
		// updates and the sortie all read this index.
		if( !isScroll ){
			selectedDeckIdx = 0;
		}
		
		// If the screen arrived faded out, it fades back in now that the panel exists.
		if( UIManager.Instance.IsFading() ){
			UIManager.Instance.FadeIn();
		}
	}
	
	/// <summary>
	/// Does nothing while maskSprite is null or has no ASpriteInteract. Otherwise it installs the
	/// callback and turns the sprite into a button.
	/// </summary>
	public void SetupPushMaskBGCallback( ASpriteInteract.PushSpriteCallback func ){
		if( maskSprite != null ){
			ASpriteInteract spriteI = maskSprite.gameObject.GetComponent<ASpriteInteract>();
			
			if( spriteI != null ){
				spriteI.SetPushSpriteCallbackFunc( func );
				spriteI.isEnableBtn = true;
			}
		}
	}
	
	/// <summary>
	/// Removes the whole page tree and any mitama atlases this screen owns. Update calls this every
	/// frame while isDestroy stays set and the panel still exists.
	/// </summary>
	public void DestroyObject(){
		Destroy(objDeckPanel);
		Destroy(objMask);
		
		if( deckMitamaUIAtlas != null ) Destroy(deckMitamaUIAtlas.gameObject);
		if( friendMitamaUIAtlas != null ) Destroy(friendMitamaUIAtlas.gameObject);
	}
	
	/// <summary>
	/// Closes an open mitama detail view and frees its card atlas; mitamaInfo must already have
	/// been created by CreateMitamaInformation.
	/// </summary>
	public void DestroyMitamaInfo(){
		Destroy(objMask);
		mitamaInfo.DestroyCardAtlas();
		Destroy(objMitamaInfo);
	}
	
	/// <summary>
	/// シーンの作成
	/// </summary>
	protected void CreateDeckSelectScene(){
		
		// Scrolling between decks, the index buttons and the arrows are only enabled once the
		// tutorial has passed its battles (GACHA_EV_INTRO). Before that, deck 0 is always used.
		isScroll = TutorialManager.TutorialProgress >= eTutorial.GACHA_EV_INTRO;
		
		//最後に使用したデッキを取得
		firstDeckIdx = DataManager.GetVPlayer().LastUsedDeckID;
		
		// デッキ選択の下地.
		UILayoutSprite sprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "qst_prt_ninmu_base_u" , (int)E_LAYOUT.BASE_X, (int)E_LAYOUT.BASE_Y + 11, false);
		sprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject baseSprite = UIManager.Instance.CreateSprite( sprite );
		
		// The panel takes the same parent as the first base sprite, is reset to identity position
		// and scale, and then adopts the sprite. The same is repeated for the second sprite, so
		// both end up as children of the panel.
		objDeckPanel.transform.parent	   = baseSprite.transform.parent;
		objDeckPanel.transform.localPosition = new Vector3( 0, 0, 0 );
		objDeckPanel.transform.localScale = new Vector3(1.0f , 1.0f , 1.0f );
		
		baseSprite.transform.parent = objDeckPanel.transform;
		
		
		// デッキ選択の下地.
		sprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "qst_prt_ninmu_base_d" , (int)E_LAYOUT.BASE_X, (int)E_LAYOUT.BASE_Y + 53, false);
		sprite.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject baseSprite2 = UIManager.Instance.CreateSprite( sprite );
		
		objDeckPanel.transform.parent	   = baseSprite2.transform.parent;
		objDeckPanel.transform.localPosition = new Vector3( 0, 0, 0 );
		objDeckPanel.transform.localScale = new Vector3(1.0f , 1.0f , 1.0f );
		
		baseSprite2.transform.parent = objDeckPanel.transform;
		
		
		// エリア名表示
		int areaX = (int)E_LAYOUT.AREA_NAME_X;
		int areaY = 201;
		int areaID = DeckManager.Instance.areaID;
		string areaName = JobSelectUtil.GetAreaName( areaID , DeckManager.Instance.JobType );
		UILayoutLabel areaNameLayout = new UILayoutLabel(layer, areaName, 24, areaX, areaY);
		GameObject areaNameObj = UIManager.Instance.CreateLabel(areaNameLayout, null);
		UILabel areaNameLabel = areaNameObj.GetComponent<UILabel>();
		areaNameLabel.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild(objDeckPanel, areaNameObj, false);
		
		
		// ジョブ名表示
		int jobX = (int)E_LAYOUT.JOB_NAME_X;
		int jobY = 235;
		int questID = DeckManager.Instance.questID;
		string jobName = JobSelectUtil.GetJobName( questID , DeckManager.Instance.JobType );
		UILayoutLabel jobNameLayout = new UILayoutLabel(layer, jobName, 24, jobX, jobY);
		GameObject jobNameObj = UIManager.Instance.CreateLabel(jobNameLayout, null);
		UILabel jobNameLabel = jobNameObj.GetComponent<UILabel>();
		jobNameLabel.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild(objDeckPanel, jobNameObj, false);
		
		
		if( isScroll ){
			CreateDeckIndex();
		}
		CreateDeckList();
		
		int sallyBtnX = 270;
		int sallyBtnY = 823;
		UILayoutButton sallyBtnLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "qst_btn_syutugeki",
														this.gameObject, "ClickedSallyButton",
														sallyBtnX, sallyBtnY,
														E_SE.GACHA_END, "");
		
		// The sortie button sends "ClickedSallyButton" to this GameObject, and sallyBtn is kept so
		// that handler can disable its collider.
		sallyBtn = UIManager.Instance.CreateButton(sallyBtnLayout);
		UIManager.RelateParentChild(objDeckPanel, sallyBtn, false);
		
		// 進軍確認
		string sallyMsg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_SALLY_CONFIRM);
		jobMgr.SetTitleLabel( sallyMsg );
		// The shared back button is redirected to this screen's handler by method name.
		jobMgr.SetBackBtnCallbackFunc("ClickedDeckBackButton");
		
		if( isScroll ){
			// The centred page's transform has hasChanged cleared after building. Update recentres
			// on the last used deck only after this transform later reports a change.
			firstSelectedTrans = scrollList.GetCenterObject().transform;
			firstSelectedTrans.hasChanged = false;
		}
	}
	
	/// <summary>
	/// マスクのタップ。
	/// </summary>
	protected void ClickedMaskBG(){
		// Forwards a tap on the background mask to the manager, tagged with the deck-select state.
		jobMgr.ClickedMask( JobSelectManager.E_STATE.DECK_SELECT );
	}
	
	
	/// <summary>
	/// Only the flag is set and the shared fade is released here; the objects are destroyed later
	/// in Update, and the manager is told once the panel no longer exists.
	/// </summary>
	protected void ClickedDeckBackButton(){
		
		// ミタマ画面を戻る場合.
		isDestroy = true;
		
		if( fadeUILabel != null ){
			fadeUILabel.OnFinalize();
			fadeUILabel = null;
		}
		
	}
	
	
	protected void ClickedFriendMitama(GameObject obj){
		// The friend-mitama handler passes the isFriend flag taken from the friend data at
		// Initialize.
		CreateMitamaInformation(obj, isFriend);
	}
	
	protected void LongTapMitama(GameObject obj){
		// A long tap always opens the detail view with the friend flag set to true.
		CreateMitamaInformation(obj, true);
	}
	
	protected void ClickedMitama(GameObject obj){
		DeckSelectMitamaInfo dsmi = obj.GetComponent<DeckSelectMitamaInfo>();
		
		int clickedDispMitamaIndex = int.Parse(obj.name);
		if( !isScroll ){
			selectedDeckIdx = 0;
		}
		
		// Taps on mitama of a page other than the selected deck are ignored. Neighbouring pages
		// can be touched while the pager scrolls.
		if( dsmi.DeckIdx != selectedDeckIdx ){
			return;
		}
		
		// サブミタマスキルを有効にするかの判定(*if文がわかりづらい対応)
		bool isValidPS = false;			// サブミタマスキルを有効にするか.
		// Passive skills count for the player's own mitama. For a friend slot they count only when
		// the friend data reports GetFriendF as true.
		if( !deckInfo[ selectedDeckIdx ].DMI[ clickedDispMitamaIndex ].isFriend ){
			isValidPS = true;
		}else if( friendData != null && friendData.GetFriendF() ){
			isValidPS = true;
		}
		deckInfo[ selectedDeckIdx ].UpdateSkillUIParts(obj, selectedDeckIdx, clickedDispMitamaIndex, isValidPS);
	}
	
	protected void ClickedArrowL(){
		// Steps to the previous page. UpdateDeckIndex hides this arrow on deck 0, so it is not
		// shown there.
		scrollList.Recenter(selectedDeckIdx - 1);
	}
	
	protected void ClickedArrowR(){
		// Steps to the next page. The right arrow is hidden on deck 5, the last of the six.
		scrollList.Recenter(selectedDeckIdx + 1);
	}
	
	/// <summary>
	/// デッキインデックスの作成
	/// </summary>
	protected void CreateDeckIndex(){
		// The arrows use fixed offsets from BASE_X and BASE_Y. For example, the left arrow sits at
		// x 41, y 293.
		int arrowLX = (int)E_LAYOUT.BASE_X + 0x29;
		int arrowLY = (int)E_LAYOUT.BASE_Y + 0x81;
		UILayoutButton arrowLLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow_00",
													 this.gameObject, "ClickedArrowL",
													 arrowLX, arrowLY,
													 E_SE.CMN_CHOICE, "");
		arrowLLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
		objArrowL = UIManager.Instance.CreateButton(arrowLLayout);
		Vector3 arrowLPos = objArrowL.transform.localPosition;
		// The built position is copied so ArrowAnimation can move relative to it.
		arrowLDefPos = new Vector3( arrowLPos.x, arrowLPos.y, arrowLPos.z );
		UIManager.RelateParentChild(objDeckPanel, objArrowL, false);
		
		int arrowRX = (int)E_LAYOUT.BASE_X + 0x1F3;
		int arrowRY = (int)E_LAYOUT.BASE_Y + 0x81;
		UILayoutButton arrowRLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_prt_arrow_01",
													 this.gameObject, "ClickedArrowR",
													 arrowRX, arrowRY,
													 E_SE.CMN_CHOICE, "");
		arrowRLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
		objArrowR = UIManager.Instance.CreateButton(arrowRLayout);
		Vector3 arrowRPos = objArrowR.transform.localPosition;
		arrowRDefPos = new Vector3( arrowRPos.x, arrowRPos.y, arrowRPos.z );
		UIManager.RelateParentChild(objDeckPanel, objArrowR, false);
		
		deckIdxBaseSprite = new UISprite[ 6 ];
		deckIdxLabel = new UILabel[ 6 ];
		
		// オフボタンとデフォルトは同じにしているので、最後に使用していたデッキの番号のボタンのみ見た目を変更する.
		int BtnDistance = 0x35;
		int BtnPosX = (int)E_LAYOUT.BASE_X + 0x89;
		int BtnPosY = (int)E_LAYOUT.BASE_Y + 0x82;
		for( int i = 0; i < deckIdxBaseSprite.Length; i++ ){
			GameObject idxBase = null;
			// The initial highlight follows the last used deck; UpdateDeckIndex later restyles the
			// buttons from selectedDeckIdx.
			string baseSpriteName = DataManager.GetVPlayer().LastUsedDeckID == i ? "com_prt_page_on" : "com_prt_page_off";
			UILayoutButton sLayout = new UILayoutButton( UILayer.LAYER_MIDDLE, baseSpriteName,
														this.gameObject, "PushDeckIndex",
														BtnPosX + i * BtnDistance, BtnPosY,
														true, E_SE.COMMON_END, "");
			idxBase = UIManager.Instance.CreateButton(sLayout);
			// PushDeckIndex parses this name back into the deck index to recentre on.
			idxBase.name = i.ToString();
			
			// The sprite is kept so the on and off images can be swapped without recreating the
			// button.
			deckIdxBaseSprite[i] = idxBase.GetComponentInChildren<UISprite>();
			UIManager.RelateParentChild(objDeckPanel, idxBase, false);
			
			UILayoutLabel dLayout = new UILayoutLabel( UILayer.LAYER_MIDDLE, (i + 1).ToString(), 20 ,BtnPosX + i * BtnDistance , BtnPosY);
			GameObject idxLabel = UIManager.Instance.CreateLabel(dLayout, null);
			deckIdxLabel[i] = idxLabel.GetComponent<UILabel>();
			// The highlighted button has a black number and the others white, matching the on and
			// off sprites.
			deckIdxLabel[i].color = DataManager.GetVPlayer().LastUsedDeckID == i ? UIManager.Instance.defaultBlack : UIManager.Instance.defaultWhite;
			
			UIManager.RelateParentChild(idxBase, idxLabel, false);
		}
	}
	
	/// <summary>
	/// デッキリストの作成
	/// </summary>
	protected void CreateDeckList(){
		
		deckInfo = new List<DeckSelect.DeckInfo>();
		
		// Stays 0 here, so every DeckInfo starts with slot 0 as its shown skill index until
		// UpdateSkillUIParts runs.
		uint settedMitamaCountInDeck = 0;
		
		// 詳細情報.
		UILabel dispAnswerSkillLv = null;
		UILabel dispAnswerSkillExplain = null;
		UILabel dispSpecialSkillName = null;
		UILabel dispSpecialSkillPoint = null;
		UILabel dispSpecialSkillExplain = null;
		UILabel specialSkillCostMinus = null;
		GameObject triangleArrowObj = null;
		// These lists gather labels from all six decks and feed the single shared FadeUILabel at
		// the end.
		List<UILabel> fadeEndList = new List<UILabel>();
		List<UILabel> fadeStartList = new List<UILabel>();
		
		int pageW = (int)E_LAYOUT.BASE_W;
		int pageH = 456;
		
		int listX = (int)E_LAYOUT.BASE_X;
		int baseY = 325;
		
		int listW = (int)E_LAYOUT.BASE_W;
		int listH = 456;
		
		// In scroll mode one horizontal pager holds all pages; each page is added with AddItem at
		// the end of its loop pass.
		if( isScroll ){
			// 全体をスクロールで扱う場合
			UILayoutScrollList sllayout = new UILayoutScrollList(
								UILayer.LAYER_MIDDLE, UIDirection.HORIZONTAL,
								listX, baseY,
								listW,
								listH,
								pageW, pageH,
								false, 960, true, true);
			sllayout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject newScrollList = UIManager.Instance.CreateScrollPager(sllayout, null, UISprite.Type.Sliced);
			
			scrollList = newScrollList.GetComponent<UIScrollPager>();
			
			// 親子付けにする
			UIManager.RelateParentChild(objDeckPanel, newScrollList, false);
		}
		
		
		// Horizontal offset of the current page. It grows by the image width for each deck, so
		// page n starts n widths to the right.
		int xSpace = 0;
		
		// Always six decks, matching the six page buttons and the right arrow's stop at index 5.
		for( int deckIdx = 0 ; deckIdx < 6 ; deckIdx++ ){
		
			GameObject topScrollObj     = null;
			GameObject bottomScrollObj  = null;
			
			// スクロール部品(コリジョンボックス)

			UILayoutCollisionBox clayout = new UILayoutCollisionBox( UILayer.LAYER_MIDDLE,
											(int)E_LAYOUT.BASE_X + xSpace + 270,
											baseY,
											listW,
											listH);
		
			clayout.uiPivot = UIWidget.Pivot.TopLeft;
			// Each page root is a collision box named "Deck_n" that carries its index in
			// DeckSelectIndex. CheckDeckIndex reads that index from the centred object.
			GameObject topObj = UIManager.Instance.CreateCollisionBox(clayout);
			topObj.name = "Deck_" + deckIdx;
			DeckSelectIndex index = topObj.AddComponent<DeckSelectIndex>();
			index.deckIndex = deckIdx;
			
			// Without scrolling, the page hangs directly off the panel; in scroll mode the pager
			// adopts it later.
			if( !isScroll ){
				UIManager.RelateParentChild(objDeckPanel, topObj, false);
			}
			
			// デッキスロット窓(名前的にはデッキスロットだけどスキルスロットと共通)
			UILayoutActiveSprite aslayout = new UILayoutActiveSprite( layer, "qst_prt_leaderskill_base",
				                                      (int)E_LAYOUT.BASE_X + xSpace,
				                                       baseY);
			aslayout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject deckSlotBaseObj = UIManager.Instance.CreateActiveSprite(aslayout, null, UISprite.Type.Sliced);
			deckSlotBaseObj.transform.parent = topObj.transform;
			
			// ミタマ情報の作成
			List<DeckSelect.DispMitamaInfo> dmi = CreateDispMitamaList(deckIdx);
			
			// ミタマ一覧
			for( int i = 0; i < dmi.Count; i++ ){
				
				// 各ミタマ情報の初期化
				int mitamaOffsetX = 104 * i;
				int mitamaStillX = 12 + xSpace + mitamaOffsetX;
				int mitamaStillY = 393;
				
				int stillW = 104;
				int stillH = 104;
				
				// リーダー表示.
				if( i == 0 ){
					UILayoutSprite lllayout = new UILayoutSprite( layer, "qst_prt_mitama_fr_leader", (int)mitamaStillX - 10, (int)mitamaStillY - 8, false );
					lllayout.uiPivot = UIWidget.Pivot.TopLeft;
					GameObject leaderLineObj = UIManager.Instance.CreateSprite( lllayout );
					UIManager.RelateParentChild(topObj, leaderLineObj, false);
				}
				
				// 共闘枠
				if( dmi[i].isFriend ){
						
					UILayoutSprite fllayout = new UILayoutSprite( layer, "qst_prt_mitama_fr_kyoutou",
							                                  (int)mitamaStillX - 10, (int)mitamaStillY - 8,
					                                          false);
				    fllayout.uiPivot = UIWidget.Pivot.TopLeft;
					GameObject friendFameObj = UIManager.Instance.CreateSprite( fllayout );
					UIManager.RelateParentChild(topObj, friendFameObj, false);
				}
				
				// ミタマが設定されている場合.
				if( dmi[i].playerMitama.MitamaID != 0 ){
					
					string mbutton_name = MitamaUtil.GetMitama_S_FileName( dmi[i].playerMitama.MitamaID );
					
					// The button is placed 52 units right of and below the still's top-left
					// corner.
					int mitamaBtnX = mitamaStillX + 47 + 5;
					int mitamaBtnY = mitamaStillY + 47 + 5;
					
					UILayoutButton bslayout = new UILayoutButton(
							layer,
							mbutton_name ,
							this.gameObject, "ClickedMitama",
							mitamaBtnX, mitamaBtnY,
							94, 94,
							E_SE.CMN_CHOICE, "LongTapMitama");
					
					//その時の画面の最新アトラスから探索
					bslayout.uiAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas(mbutton_name);
					GameObject mitamaButtonObj = UIManager.Instance.CreateButton( bslayout );
					
					// ミタマ枠ボタンはボタンエフェクトをOFFに
					UIButtonEffect uib = mitamaButtonObj.GetComponent<UIButtonEffect>();
					uib.SetEffectType( UIButtonEffect.EffectType.NONE );
					
					// 味方ミタマの更新で使用する
					if( friendData != null && dmi[i].isFriend ){
						topScrollObj = mitamaButtonObj;
					}
					
					// リーダーミタマ(インデックスが0)を.
					if( i == 0 ){
						// The leader's button is the arrow anchor when there is no friend.
						bottomScrollObj = mitamaButtonObj;
					}
					
					// リーダー権限表示.
					if( i == 0 ){
						// One arrow per deck, under the leader at y 532. UpdateSkillUIParts later
						// moves only its x.
						UILayoutSprite alayout = new UILayoutSprite( layer, "com_prt_leaderskill_arrow", 
								                 mitamaBtnX, 464 + 68,
								                 false);
						alayout.uiAtlas = AtlasManager.Instance.GetCommonUncompAtlas();
						alayout.uiPivot = UIWidget.Pivot.Center;
						triangleArrowObj = UIManager.Instance.CreateSprite(alayout);
						UIManager.RelateParentChild(topObj, triangleArrowObj, false);
					}
					
					// 情報を保持するスクリプト
					DeckSelectMitamaInfo dsmi = mitamaButtonObj.AddComponent<DeckSelectMitamaInfo>();
					
					if( dsmi == null ){
						Debug.LogError( "dsmi = null" );
					}
					
					// SetBtnComponent copies the slot data and the deck index, and ClickedMitama
					// compares that index with the selected deck.
					SetBtnComponent(dsmi, dmi[i], deckIdx);
					
					// ミタマ枠ボタンにデッキスロット番号と、スロット内の番号を記憶させる
					mitamaButtonObj.name = i.ToString();
					
					// 親子付けにする
					UIManager.RelateParentChild(topObj, mitamaButtonObj, false);
					
					//ミタマカード装飾枠表示
					RECTS16 mitamaFrameRect = new RECTS16((short)mitamaStillX, (short)mitamaStillY, (short)stillW, (short)stillH);
					// The decorative frame is built from the mitama's ID over the still rectangle
					// and is made a child of the button.
					UILayoutSprite msllayout = CreateAttrFrameLayout( dmi[i].playerMitama.MitamaID, mitamaFrameRect, layer);
					msllayout.uiPivot = UIWidget.Pivot.TopLeft;
					GameObject attrObj = UIManager.Instance.CreateSprite(msllayout);
					attrObj.transform.parent = mitamaButtonObj.transform;
					
					// リーダー枠表示
					if( i == 0 ){	
						
						UILayoutSprite mrlayout = new UILayoutSprite( layer, "com_mrk_leader",
								              (int)mitamaStillX - 10, (int)mitamaStillY - 28, true);
					    mrlayout.uiPivot = UIWidget.Pivot.TopLeft;
						GameObject leaderFrameObj = UIManager.Instance.CreateSprite(mrlayout);
						
						UIManager.RelateParentChild(mitamaButtonObj, leaderFrameObj, false);
						
					}
					
					// 共闘枠表示
					if( friendData != null && dmi[i].isFriend ){	
						
						UILayoutSprite mfr2layout = new UILayoutSprite( layer, "qst_mrk_kyoutou",
								                mitamaStillX - 10, mitamaStillY - 28,
							                    false);
						mfr2layout.uiPivot = UIWidget.Pivot.TopLeft;
						GameObject mitamaFriend2Obj = UIManager.Instance.CreateSprite(mfr2layout);
						UIManager.RelateParentChild(topObj, mitamaFriend2Obj, false);
						
					}					
					
				}
				
				int deckOrderX = (int)mitamaStillX + 3;
				int deckOrderY = mitamaStillY + 104;
				UILayoutSprite opllayout = new UILayoutSprite( layer, "com_win_order", deckOrderX, deckOrderY, true);
				 opllayout.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject deckOrderSpriteObj = UIManager.Instance.CreateSprite(opllayout);
				UIManager.RelateParentChild(topObj, deckOrderSpriteObj, false);
				
				
				// The order number sprite uses a two-digit index, so slot 0 uses
				// "com_win_order_num_00".
				UILayoutSprite opllayout2 = new UILayoutSprite( layer,
                        "com_win_order_num_" + string.Format("{0:00}", i),
                        (int)deckOrderX + 64, deckOrderY,
                        true);
				opllayout2.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject deckOrderegionalSpriteObj = UIManager.Instance.CreateSprite(opllayout2);
				
				UIManager.RelateParentChild(topObj, deckOrderegionalSpriteObj, false);
				
				// デッキの先頭にアンサースキル情報を追加
				if( i == 0 ){
					int dispAnswerSkillLvX = 64 + xSpace;
					int dispAnswerSkillLvY = 582;
					
					int skillID = DataManager.GetArrayMitama().GetAnswerSkillID( dmi[i].playerMitama.MitamaID );
					
					string answerSkillName = DataManager.GetArrayAnswerSkill().GetName( skillID );
					UILayoutLabel daslayout = new UILayoutLabel( layer, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.NINMU_HAYAHURI), answerSkillName ),
							                                     20, (int)dispAnswerSkillLvX, (int)dispAnswerSkillLvY);
					daslayout.uiPivot = UIWidget.Pivot.Left;
					GameObject dispAnswerSkillObj = UIManager.Instance.CreateLabel(daslayout, null);
					dispAnswerSkillLv = dispAnswerSkillObj.GetComponent<UILabel>();
					dispAnswerSkillLv.color = new Color(1.0f ,192.0f /255.0f,0.0f);
					UIManager.RelateParentChild(topObj, dispAnswerSkillObj, false);
					
					int dispAnswerSkillExpX = 64 + xSpace;
					int dispAnswerSkillExpY = 593;
					
					string dispAnswerSkillText = string.Empty;
					dispAnswerSkillText = DataManager.GetArrayAnswerSkill().GetExplanation( skillID );
					
					UILayoutLabel daslayout2 = new UILayoutLabel( layer, dispAnswerSkillText,
																20, dispAnswerSkillExpX, dispAnswerSkillExpY);
					daslayout2.uiPivot = UIWidget.Pivot.TopLeft;
					GameObject dispAnswerSkillExpObj = UIManager.Instance.CreateLabel(daslayout2, null);
					dispAnswerSkillExplain = dispAnswerSkillExpObj.GetComponent<UILabel>();
					dispAnswerSkillExplain.color = UIManager.Instance.defaultBlack;
					UIManager.RelateParentChild(topObj, dispAnswerSkillExpObj, false);
					
				}
				
				// 詳細情報.
				if( i == 0 ){
					int skillID = DataManager.GetArrayMitama().GetSkillID( dmi[i].playerMitama.MitamaID );
					
					int dispSpecialSkillNameX = 64 + xSpace;
					int dispSpecialSkillNameY = 674;
				
					string specialSkillName = DataManager.GetArraySkill().GetName( skillID );
					UILayoutLabel dssnlayout = new UILayoutLabel( layer, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_TAMAFURI_SKILL), specialSkillName ),
																20, dispSpecialSkillNameX, dispSpecialSkillNameY);
					dssnlayout.uiPivot = UIWidget.Pivot.Left;
					GameObject dispSpecialSkillNameObj = UIManager.Instance.CreateLabel(dssnlayout, null);
					dispSpecialSkillName = dispSpecialSkillNameObj.GetComponent<UILabel>();
					dispSpecialSkillName.color = new Color(1.0f ,192.0f /255.0f,0.0f);
					UIManager.RelateParentChild(topObj, dispSpecialSkillNameObj, false);
					
					int dispSpecialSkillPointOffsetX = 412 + xSpace;
					int dispSpecialSkillPointX = 452 + xSpace;
					int dispSpecialSkillPointY = 674;
					
					UILayoutLabel dssplayout = new UILayoutLabel( layer, SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_USE_SKILL_POINT),
																20, (int)dispSpecialSkillPointOffsetX, dispSpecialSkillPointY);
					dssplayout.uiPivot = UIWidget.Pivot.Left;
					GameObject dispSpecialSkillPointOffsetObj = UIManager.Instance.CreateLabel(dssplayout, null);
					UILabel specialSkillPointOffsetLabel = dispSpecialSkillPointOffsetObj.GetComponent<UILabel>();
					specialSkillPointOffsetLabel.color = UIManager.GetColorFromRGB(255, 192, 0);
					UIManager.RelateParentChild(topObj, dispSpecialSkillPointOffsetObj, false);
					
					int specialSkillPoint = dmi[i].playerMitama.SkillPoint;
					
					UILayoutLabel dssplayout2 = new UILayoutLabel( layer, specialSkillPoint.ToString(),
															20, (int)dispSpecialSkillPointX, dispSpecialSkillPointY);
					dssplayout2.uiPivot = UIWidget.Pivot.Left;
					GameObject dispSpecialSkillPointObj = UIManager.Instance.CreateLabel(dssplayout2, null);
					dispSpecialSkillPoint = dispSpecialSkillPointObj.GetComponent<UILabel>();
					dispSpecialSkillPoint.color = UIManager.GetColorFromRGB(255, 192, 0);
					UIManager.RelateParentChild(topObj, dispSpecialSkillPointObj, false);
					
					
					// Minusゲージ
					int dispSSPMinusOffsetX = (int)dispSpecialSkillPointX;
					int dispSSPMinusOffsetY = (int)dispSpecialSkillPointY;
					
					// The minus label starts empty. UpdateSkillUIParts fills it and cross-fades it
					// with the cost when the shown mitama has a skill-point reduction.
					UILayoutLabel dssplayout3 = new UILayoutLabel( layer, "",
																20, (int)dispSSPMinusOffsetX, dispSSPMinusOffsetY, UILabelEffect.OUTLINE, Color.red);
					dssplayout3.uiPivot = UIWidget.Pivot.Left;
					GameObject dispSSPMinusLabelObj = UIManager.Instance.CreateLabel(dssplayout3, null);
					UILabel dispSSPMinusLabel = dispSSPMinusLabelObj.GetComponent<UILabel>();
					dispSSPMinusLabel.color = UIManager.GetColorFromRGB(255, 220, 220);
					
					UIManager.RelateParentChild(topObj, dispSSPMinusLabelObj, false);
					
					specialSkillCostMinus = dispSSPMinusLabel;
					
					
					int dispSpecialSkillExpX = 64 + xSpace;
					int dispSpecialSkillExpY = 686;
					
					string dispSpecialSkillText = string.Empty;
					dispSpecialSkillText = DataManager.GetArraySkill().GetExplanation( skillID );
					
					UILayoutLabel dssplayout4 = new UILayoutLabel( layer, dispSpecialSkillText,
															20, (int)dispSpecialSkillExpX, (int)dispSpecialSkillExpY);
					dssplayout4.uiPivot = UIWidget.Pivot.TopLeft;
					GameObject dispSpecialSkillExpObj = UIManager.Instance.CreateLabel(dssplayout4, null);
					dispSpecialSkillExplain = dispSpecialSkillExpObj.GetComponent<UILabel>();
					dispSpecialSkillExplain.color = UIManager.Instance.defaultBlack;
					UIManager.RelateParentChild(topObj, dispSpecialSkillExpObj, false);
					
					
				}
				
			}
			
			// 詳細情報下線.
			int detailTriangleX = 343 + xSpace;
			int detailTriangleY = 341;
			
			int detailTriangleW = 182;
			int detailTriangleH = 28;
			UILayoutSprite dlayout = new UILayoutSprite( layer, "com_win_hanyou_line",
					               detailTriangleX, detailTriangleY,
					               detailTriangleW, detailTriangleH,
					               true);
			 dlayout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject detailsLineObj = UIManager.Instance.CreateSprite(dlayout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(topObj, detailsLineObj, false);
			
			// 合計ステータス表示.
			int totalStatusX = 349 + xSpace;
			int totalStatusY = 355;
			
			
			UILayoutLabel dtslayout = new UILayoutLabel( layer, SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_TOTAL_HP),
					                              20, (int)totalStatusX, totalStatusY,
					                              UILabelEffect.OUTLINE, Color.black);
			 
			 dtslayout.uiPivot = UIWidget.Pivot.Left;
			GameObject totalStatus = UIManager.Instance.CreateLabel(dtslayout, null);
			UILabel totalStatusLabel = totalStatus.GetComponent<UILabel>();
			totalStatusLabel.color = UIManager.GetColorFromRGB(255, 248, 200);
			UIManager.RelateParentChild(topObj, totalStatus, false);
			
			
			// ミタマ編成のプラス値の合計と、合計を表示.
			bool isVisiblePlusDeckHp = false;
			
			// The passive HP bonus is summed over the deck. If it is 0 or less, no bonus label is
			// created and the HP total is not faded.
			int dispDeckHPPlusValue = GetDeckHpPlusValue( dmi );
			
			if( dispDeckHPPlusValue > 0 ){
				int dispPlusDeckHPX = 519 + xSpace;
				int dispLevelY = 355;
				
				int deckHpW = 15;
				int deckHpH = 20;
			
				string hpPlusCountStr = SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_PLUS) + dispDeckHPPlusValue.ToString();
				
				UILayoutLabel dplayout2 = new UILayoutLabel( layer, hpPlusCountStr,
                        										20, (int)dispPlusDeckHPX, dispLevelY,
					                               				 deckHpW, deckHpH,
					                               				 UILabelEffect.OUTLINE, Color.red);
				 
				 dplayout2.uiPivot = UIWidget.Pivot.Right;
				GameObject dispPlusDeckHP = UIManager.Instance.CreateLabel(dplayout2, null);
				Vector3 scaleTmp2 = dispPlusDeckHP.transform.localScale;
				dispPlusDeckHP.transform.localScale = new Vector3( scaleTmp2.x, scaleTmp2.y, scaleTmp2.z );
				
				UILabel dispPlusDeckHPLabel = dispPlusDeckHP.GetComponent<UILabel>();
				dispPlusDeckHPLabel.color = UIManager.GetColorFromRGB(255,220,220);
				// The bonus label starts invisible because it is the fade's start side; the shared
				// fade reveals it in turn with the HP total.
				dispPlusDeckHPLabel.alpha = 0;
				UIManager.RelateParentChild(topObj, dispPlusDeckHP, false);
				
				isVisiblePlusDeckHp = true;
				fadeStartList.Add( dispPlusDeckHPLabel );
				
			}
			
			// HP合計.
			int dispDeckHP = 0;
			// The deck HP is the plain sum of GetStamina over all shown slots, including a friend
			// slot.
			for( int i = 0; i < dmi.Count; i ++ ){
				dispDeckHP += dmi[i].playerMitama.GetStamina();
			}
			
			int dispDeckHPX = 519 + xSpace;
			int dispDeckHPY = 355;
			
			int deckHpW2 = 15;
			int deckHpH2 = 20;
			
			UILayoutLabel dtslayout3 = new UILayoutLabel( layer, dispDeckHP.ToString(),
			                                        20, (int)dispDeckHPX, dispDeckHPY,
			                                        deckHpW2, deckHpH2,
			                                        UILabelEffect.OUTLINE, Color.black);
			
			dtslayout3.uiPivot = UIWidget.Pivot.Right;
			GameObject dispDeckHPObj = UIManager.Instance.CreateLabel(dtslayout3, null);
			Vector3 scaleTmp = dispDeckHPObj.transform.localScale;
				  dispDeckHPObj.transform.localScale = new Vector3( scaleTmp.x, scaleTmp.y, scaleTmp.z );
			
			UILabel dispDeckHPLabel = dispDeckHPObj.GetComponent<UILabel>();
			dispDeckHPLabel.color = Color.white;
			UIManager.RelateParentChild(topObj, dispDeckHPObj, false);
			
			// The HP label joins the end list only when a bonus label was added. Both lists
			// therefore grow together, one pair per deck that has a bonus.
			if( isVisiblePlusDeckHp ){
				fadeEndList.Add( dispDeckHPLabel );
			}
			
			// スキル発動率表示.
			int detailSkillLabelW = 488;
			int detailSkillLabelY = 733;
			int detailSkillW = 32;
			int detailSkillH = 32;
			int detailSkillOffsetX = -32;
			
			List<UISprite> dispPsvSkillIconList = new List<UISprite>();
			
			// 16 icon slots run right to left at x = 488 - 32*i + xSpace, so on deck 0 slot 0 is
			// at 488 and slot 15 at 8. UpdateSkillUIParts hides those it does not use.
			for( int i = 0; i < 16; i++ ){
				UILayoutSprite amslayout = new UILayoutSprite( layer, "com_mrk_bltskill_00",
					                                detailSkillLabelW + i * (int)detailSkillOffsetX + xSpace,
					                                detailSkillLabelY,
					                                detailSkillW,
					                                detailSkillH,
					                                true);
				 amslayout.uiPivot = UIWidget.Pivot.TopLeft;
				GameObject actuateMitamaObj = UIManager.Instance.CreateSprite(amslayout);
				UISprite spr= actuateMitamaObj.GetComponent<UISprite>();
				dispPsvSkillIconList.Add( spr );
				UIManager.RelateParentChild(topObj, actuateMitamaObj, false);
			}
			
			// The DeckInfo is built from this page's labels. Its constructor adds a FadeUILabel to
			// the cost label, so the leader branch must have run for this deck.
			DeckSelect.DeckInfo dInfo = new DeckSelect.DeckInfo( dmi, settedMitamaCountInDeck, 
					 dispAnswerSkillLv, dispAnswerSkillExplain,
					 dispSpecialSkillName, dispSpecialSkillPoint, dispSpecialSkillExplain,
					 specialSkillCostMinus,
					 triangleArrowObj,
					 dispPsvSkillIconList );
			deckInfo.Add( dInfo );
			
			// detail表示するスキル情報の初期化(味方かどうかの判定が必要)
			if( friendData != null ){
				for( int i = 0; i < dmi.Count; i++ ){
					if( dmi[i].isFriend ){
						
						bool isValidPS = false;			// サブミタマスキルを有効にするか.
						
						if( friendData != null && friendData.GetFriendF() ){
							isValidPS = true;
						}
						
						deckInfo[ deckIdx ].UpdateSkillUIParts(topScrollObj, deckIdx, i, isValidPS);
					}
				}
			}else{
				// bottomScrollObj is non-null only when the leader slot had a mitama ID;
				// UpdateSkillUIParts reads its position for the arrow.
				deckInfo[deckIdx].UpdateSkillUIParts(bottomScrollObj, deckIdx, 0, true);	
			}
			
			int totalStatusLineX = (int)E_LAYOUT.BASE_X + 123 + xSpace;
			int totalStatusLineY = 341;
			
			// The line width works out to 207.
			int totalStatusLineW = 328 - 121;
			int totalStatusLineH = 28;
			UILayoutSprite tslayout = new UILayoutSprite( layer, "com_win_hanyou_line",
					               totalStatusLineX, totalStatusLineY,
					               totalStatusLineW, totalStatusLineH,
					               true);
			 tslayout.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject totalStatusLineObj = UIManager.Instance.CreateSprite(tslayout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(topObj, totalStatusLineObj, false);
			
			
			int detailTitleX = (int)E_LAYOUT.BASE_X + 129 + xSpace;
			int detailTitleY = 355;
			
			string detailTitle = string.Empty;
			// The title shows the friend-on message only when friend data exists and reports
			// GetFriendF as true.
			if( friendData == null ){
				detailTitle = SysMsgManager.GetMsg(E_SYS_MSG.SKILL_FRIEND_OFF);
			}else{
				detailTitle = friendData.GetFriendF() ? SysMsgManager.GetMsg(E_SYS_MSG.SKILL_FRIEND_ON) : SysMsgManager.GetMsg(E_SYS_MSG.SKILL_FRIEND_OFF);
			}
			UILayoutLabel dtslayout2 = new UILayoutLabel( layer, detailTitle,
					                                20, detailTitleX, detailTitleY,
					                                UILabelEffect.OUTLINE, Color.black);
			 
			 dtslayout2.uiPivot = UIWidget.Pivot.Left;
			GameObject detailTitleObj = UIManager.Instance.CreateLabel(dtslayout2, null);
			UILabel detailTitleLabel = detailTitleObj.GetComponent<UILabel>();
			detailTitleLabel.color = Color.white;
			UIManager.RelateParentChild(topObj, detailTitleObj, false);
			
			// The next page starts one image width further right.
			xSpace += UIManager.Instance.ImageWidth;
			
			if( isScroll ){
				// 親属性を付け替え(UIScrollPagerは自身が管理しているのである程度階層の深い(?)コリジョンボックスも登録可能)
				scrollList.AddItem( topObj );
			}
		}
		
		if( isScroll ){
			scrollList.DispStart();
		}
		
		if( isScroll ){
			// ダッグ時の反転動作
			scrollList.DispStart();
			// After the pages start displaying, the pager's momentum is set to 105.
			scrollList.SetMomentumAmount(75 + 30);
		}
		
		// The shared fade is created only if some deck has an HP bonus. Update starts it after the
		// first recentre and ticks it every frame.
		if( fadeStartList.Count > 0 ){
			fadeUILabel = objDeckPanel.GetComponent<FadeUILabel>();
			
			if( fadeUILabel == null ) fadeUILabel = objDeckPanel.AddComponent<FadeUILabel>();
			
			fadeUILabel.Init(fadeEndList, fadeStartList);
		}		
	}
	
	protected void UpdateSkillUIParts(int deckIndex){
	}
	
	
	/// <summary>
	/// Null arguments are only logged; the assignments below still dereference both.
	/// </summary>
	protected void SetBtnComponent(DeckSelectMitamaInfo dsmi, DeckSelect.DispMitamaInfo info, int deckIdx){
		if( dsmi == null ){
			Debug.LogError( "dsmi = null" );
		}
		
		if( info == null ){
			Debug.LogError( "info = null" );
		}
		
		// ミタマ情報
		dsmi.PlayerMitama = info.playerMitama;
		// 共闘ミタマだったら.
		dsmi.IsFriend = info.isFriend;
		// リーダーだったら.
		dsmi.IsLeader = info.isLeader;
		// デッキ番号
		dsmi.DeckIdx = deckIdx;
	}
	
	
	/// <summary>
	/// Sums the passive HP bonus of every slot. Bonuses of 50 and 0 give 50, and an empty list
	/// gives 0.
	/// </summary>
	protected int GetDeckHpPlusValue( List<DeckSelect.DispMitamaInfo> dmi ){
		int dispDeckHp = 0;
		
		for( int offset = 0; offset < dmi.Count; offset++ ){
			dispDeckHp += dmi[offset].playerMitama.GetStaminaPassive();
		}
		
		return dispDeckHp;
	}
	
	/// <summary>
	/// Returns the display order for one deck: the leader first, then the others by descending
	/// speed. isLeader is true only for index 0.
	/// </summary>
	protected List<DeckSelect.DispMitamaInfo> CreateDispMitamaList(int deckIdx){
		
		List<DeckSelect.DispMitamaInfo> dispMitamaInfoList = new List<DeckSelect.DispMitamaInfo>();
		
		// ソート前ミタマリスト.
		List<PlayerMitama> preSortList = new List<PlayerMitama>();
		// ソート後ミタマリスト.
		List<PlayerMitama> postSortList = new List<PlayerMitama>();
		
		// デッキのミタマ情報を取得.
		VMitama[] mitamaList = MitamaUtil.GetDeckMitama(deckIdx);
		// Only the first four deck entries are read; null entries and ID 0 count as empty.
		for( int i = 0; i < 4; i++ ){
			if(mitamaList[i] != null && mitamaList[i].GetMitamaID() != 0){
				//味方ではない
				preSortList.Add( new PlayerMitama( mitamaList[i] ) );
			}
		}
		
		// 共闘ミタマ情報を取得(共闘ミタマが設定されていなかったら、createPlayerMitamaでは無効な値が返る。)
		if( friendData != null && friendData.GetFriendMitamaID() != 0 ){
			// The friend mitama is added last, before the passive step, only when the friend has a
			// nonzero mitama ID.
			preSortList.Add( new PlayerMitama( friendData ) );
		}
		
		// The passive manager sits on objDeckPanel and is reused across the six calls; InitFunc is
		// run again each time.
		PassiveSkillManager passiveSkillManager = objDeckPanel.GetComponent<PassiveSkillManager>();
		
		if( passiveSkillManager == null ){
			passiveSkillManager = objDeckPanel.AddComponent<PassiveSkillManager>();
		}
		passiveSkillManager.InitFunc();
			
		// The list is replaced by the passive manager's result, and its first entry becomes the
		// leader. That result must not be empty, or preSortList[0] throws.
		preSortList = passiveSkillManager.GetActuatePassiveSkillUnits(preSortList.ToArray()).ToList();
		

		MitamaListSort mitamaListSort = this.gameObject.GetComponent<MitamaListSort>();
		
		if( mitamaListSort == null ) {
			mitamaListSort = this.gameObject.AddComponent<MitamaListSort>();
		}
	
		// 先頭にリーダー情報.
		postSortList.Add( preSortList[0] );
	
		// ソート後の2番目以降に他情報.
		List<PlayerMitama> otherSortList = new List<PlayerMitama>();
		// 余りは全て味方メンバー
		for( int i = 1; i < preSortList.Count; i ++ ){
			otherSortList.Add( preSortList[i] );
		}
		
		// Everyone after the leader, including a friend, is ordered by speed, highest first.
		otherSortList = mitamaListSort.ExecuteSort( otherSortList, MitamaSortType.SPEED, MitamaSortOrder.DESCENDING );
		
		for( int i = 0; i < otherSortList.Count; i ++ ){
			postSortList.Add( otherSortList[i] );
		}
			
		for( int i = 0; i < postSortList.Count; i ++ ){
			dispMitamaInfoList.Add( new DeckSelect.DispMitamaInfo( postSortList[i], postSortList[i].IsFriendMitama, i == 0 ) );
		}
		
		// Unity's Destroy waits until the end of the frame, so later calls in the same
		// CreateDeckList pass still find and reuse this component.
		Destroy(this.gameObject.GetComponent<MitamaListSort>() );
		
		return dispMitamaInfoList;
	}
	
	
	
	/// <summary>
	/// Works on a copy, so the caller's list keeps its order; List.Sort gives no fixed order for
	/// entries that compare equal.
	/// </summary>
	protected List<DeckSelect.DispMitamaInfo> ExecSort( List<DeckSelect.DispMitamaInfo> mitamaList ){
		List<DeckSelect.DispMitamaInfo> mylist = new List<DeckSelect.DispMitamaInfo>( mitamaList );
		
		mylist.Sort( SortDeckMember );
		
		return mylist;
	}
	
	
	/// <summary>
	/// Orders the leader first, then by speed, base attack and base HP, each descending. For
	/// example, two non-leaders with speed 10 and 8 give -1, so the faster comes first.
	/// </summary>
	protected int SortDeckMember(DeckSelect.DispMitamaInfo a, DeckSelect.DispMitamaInfo b){
		
		// リーダーが優先。
		if( a.isLeader && !b.isLeader ){
			return -1;
		}else if ( !a.isLeader && b.isLeader ){
			return 1;
		}
		
		// 両方リーダーなら同順.
		if( a.isLeader && b.isLeader ){
			// Two leaders compare as equal without looking at stats.
			return 0;
		}
		
		// 素早さが上位優先.
		if( a.playerMitama.GetSpeed() > b.playerMitama.GetSpeed() ){
			return -1;
		}else if( a.playerMitama.GetSpeed() < b.playerMitama.GetSpeed() ){
			return 1;
		}
		
		// 攻撃力がパッシブ無しの生ステータスを参照.
		
		// 攻撃力が上位優先。
		if( a.playerMitama.MitamaBaseAttackPoint > b.playerMitama.MitamaBaseAttackPoint ){
			return -1;
		}else if( a.playerMitama.MitamaBaseAttackPoint < b.playerMitama.MitamaBaseAttackPoint ){
			return 1;
		}
		
		// 体力がパッシブ無しの生ステータスを参照.
		
		// 体力が上位優先。
		if( a.playerMitama.MitamaBaseHitPoint > b.playerMitama.MitamaBaseHitPoint ){
			return -1;
		}else if( a.playerMitama.MitamaBaseHitPoint < b.playerMitama.MitamaBaseHitPoint ){
			return 1;
		}
		
		
		return 0;
	}
	
	
	/// <summary>
	/// Counts the non-empty entries among the first four deck slots, using the same emptiness test
	/// as CreateDispMitamaList.
	/// </summary>
	protected uint GetSettedMitamaNum(int _deckIdx){
		VMitama[] mitamaList = MitamaUtil.GetDeckMitama( _deckIdx );
		uint mitamaCount = 0;
		
		for( int i = 0; i < 4; i++ ){
			if(mitamaList[i] != null && mitamaList[i].GetMitamaID() != 0){
				mitamaCount++;
			}
		}
		
		return mitamaCount;
	}
	
	
	/// <summary>
	/// Collects the distinct mitama IDs of all six decks plus the friend's and builds one atlas
	/// from them; Contains prevents duplicates.
	/// </summary>
	protected UIAtlas CreateMitamaAtlas(){
		
		List<int> mitamaArray = new List<int>();
		
		// デッキ毎.
		for( int idx = 0; idx < 6; idx++ ){
			// デッキ内のミタマの数だけ
			VMitama[] mitamaList = MitamaUtil.GetDeckMitama( idx );
			for( int i = 0; i < mitamaList.Length; i++ ){
				if(mitamaList[i] != null && mitamaList[i].MitamaID != 0 && !mitamaArray.Contains( (int)mitamaList[i].MitamaID ) )
				{
					mitamaArray.Add((int)mitamaList[i].MitamaID);
				}
			}
		}
		
		if( friendData != null ){
			//共闘ミタマもミタマリストに登録
			if(!mitamaArray.Contains( selectedMitamaID ) ){
				mitamaArray.Add(selectedMitamaID);
			}
		}
		
		return AtlasManager.Instance.CreateMitamaAtlas( mitamaArray.ToArray() );
		
	}
	
	protected void CreateMitamaInformation(GameObject obj, bool _isFriend ){
		// ミタマインフォメーションのスクリプト.
		mitamaInfo = this.gameObject.GetComponent<MitamaInformation>();
		if( mitamaInfo == null ) {
			mitamaInfo = this.gameObject.AddComponent<MitamaInformation>();
		}
		
		DeckSelectMitamaInfo dsmi = obj.GetComponent<DeckSelectMitamaInfo>();
		
		// ミタマ詳細画面を表示(閉じるときのコールバックを指定).
		objMitamaInfo = mitamaInfo.CreateMitamaInfo(E_CALLER_SCENE.JOB_SELECT, dsmi.PlayerMitama, UILayer.LAYER_FOREFRONT
		, _isFriend
		,0, ClickedInfoCloseBtn, null );
	}
	
	protected void ClickedInfoCloseBtn(){
		// The detail component first finishes its own close, then calls FinishDispMitamaInfo to
		// free the objects.
		mitamaInfo.OnFinalize( FinishDispMitamaInfo );
	}
	
	protected void FinishDispMitamaInfo(){
		// ゲームオブジェクトの削除.
		Destroy(mitamaInfo.ObjectRoot);
		
		// テクスチャアトラスの削除.
		mitamaInfo.DestroyCardAtlas();
	}
	
	protected void PushMitamaInfoCollision(){
		DestroyMitamaInfo();
	}
	
	protected void ClickedSallyButton(){
		
		// Events and the button collider are switched off so a second tap cannot start another
		// sortie while the effect plays.
		UIManager.SetEventNotification( false );
		
		BoxCollider collider = sallyBtn.GetComponent<BoxCollider>();
 
		collider.enabled = false;
		
		// selectedMitamaID is 0 when no friend was given.
		DeckManager.Instance.SetFriendMitama(selectedMitamaID, 0);
		// 重複して再生させないためのフラグ.
		JobReleaseManager.Instance.IsPlay = true;	
		
		SallyEffect se = this.gameObject.AddComponent<SallyEffect>();
		// The battle request starts only when the sortie animation reports its end.
		se.SetFinishSallyAnimationCalbackFunc( FinishSallyAnimation );
		se.RequestSallyAnimation();
	}
	
	private void FinishSallyAnimation(){
		MainCommand comm = this.gameObject.GetComponent<MainCommand>();
		comm.Hide();
		
		UIManager.Instance.FadeOut(-1f, 1f, false);
		UIManager.Instance.SetDispNowLoading(true);
		
		JobType job = DeckManager.Instance.JobType;
		
		ushort jobQuestID = (ushort) DeckManager.Instance.questID;
		// In scroll mode the centred deck is sent; otherwise deck 0. The index fits a byte because
		// it ranges from 0 to 5.
		byte deckID = 0;
		
		if( isScroll ){
			deckID =  (byte)selectedDeckIdx;
		}else{
			deckID = 0;
		}
		
		// Any saved suspended-battle data is invalidated before the new battle is requested.
		BattleSuspendManager.InvalidateSuspendData();
		// The friend's player ID goes with the request when friend data exists; otherwise 0u is
		// sent.
		if(friendData != null){
			NetUtil.StartBattle(job, jobQuestID, deckID
						, friendData.GetFriendPlayerID()
						, CB_START_BATTLE_SUCCESS
						, CB_PROTO_FAILED);
		}else{
			NetUtil.StartBattle(job, jobQuestID, deckID
						, 0u
						, CB_START_BATTLE_SUCCESS
						, CB_PROTO_FAILED);
		}
		
	}
	
	protected bool CB_START_BATTLE_SUCCESS(Proto _proto, object _param)
	{
		// The shared success handler runs first, then this screen hides loading, tells the manager
		// the sortie went out, and unloads the small-still atlases.
		NetUtil.CB_START_BATTLE_SUCCESS(_proto, _param);
		
		UIManager.Instance.SetDispNowLoading(false);
		

		jobMgr.ClickedSallyBtn();
		DeckManager.Instance.SetQuestData( false );
	
		AtlasManager.Instance.UnloadMitama_S_StillAtlas();
		
		return true;
	}
	
	protected bool CB_PROTO_FAILED(Proto _proto, object _param)
	{
		UIManager.Instance.SetDispNowLoading(false);
		
		// The failure parameter is treated as a JSONPack for the retry dialog, and the shared
		// handler's result is returned.
		JSONPack pack = (JSONPack)_param;
		NetErrorDialog.RetryYesNoDialog( pack, ResultNetErrorYesNo );
		return NetUtil.CB_PROTO_FAILED( _proto, _param );
	}
	
	protected void ResultNetErrorYesNo(bool isYes){
		
		if(isYes){
			UIManager.Instance.SetDispNowLoading(true);
			
			JobType job = DeckManager.Instance.JobType;
			
			ushort jobQuestID = (ushort) DeckManager.Instance.questID;
			// The same request is sent again. selectedDeckIdx is 0 in non-scroll mode because
			// OnCreate set it.
			byte deckID =  (byte)selectedDeckIdx;
			
			if(friendData != null){
				NetUtil.StartBattle(job, jobQuestID, deckID
							, friendData.GetFriendPlayerID()
							, CB_START_BATTLE_SUCCESS
							, CB_PROTO_FAILED);
			}else{
				NetUtil.StartBattle(job, jobQuestID, deckID
							, 0u
							, CB_START_BATTLE_SUCCESS
							, CB_PROTO_FAILED);
			}
		}else{
			// Declining the retry sends the player back to the start scene.
			SceneManager.Instance.RequestChangeScene( SceneType.ST_START, false );
		}
	}
	
	protected void PushDeckIndex(GameObject obj){
		
		// The button's name is its deck index, set in CreateDeckIndex.
		int deckIndex = int.Parse(obj.name);
		
		scrollList.Recenter( deckIndex );
	}
	
	protected void FinishAlideOutAnimation(){
		
	}
	
	protected void CheckDeckIndex(){
		
		// The centred page root carries DeckSelectIndex. If nothing is centred or the component is
		// missing, the previous candidate is kept.
		GameObject centerObj = scrollList.GetCenterObject();
		
		if( centerObj != null ){
			DeckSelectIndex dsIndex = centerObj.GetComponentInChildren<DeckSelectIndex>();
			if( dsIndex != null ){
				newSelectedDeckIdx = dsIndex.deckIndex;
			}
		}
	}
	
	protected void UpdateDeckIndex(){
		if( selectedDeckIdx != newSelectedDeckIdx ){
			selectedDeckIdx = newSelectedDeckIdx;
			
			// The centred deck's button gets the on sprite and a black label; the others get the
			// off sprite and white.
			for( int i = 0; i < deckIdxBaseSprite.Length; i++ ){
				deckIdxBaseSprite[i].spriteName = selectedDeckIdx == i ? "com_prt_page_on" : "com_prt_page_off";
				deckIdxLabel[i].color = selectedDeckIdx == i ? UIManager.Instance.defaultBlack : UIManager.Instance.defaultWhite;
			}
			
			// The arrows are hidden at the ends of the 0 to 5 range, so ClickedArrowL and
			// ClickedArrowR only step within it.
			if( selectedDeckIdx == 0 ){
				objArrowL.SetActive( false );
			}else{
				objArrowL.SetActive( true );
			}
			
			if( selectedDeckIdx == 5 ){
				objArrowR.SetActive( false );
			}else{
				objArrowR.SetActive( true );
			}
			
		}
	}
	
	protected void ArrowAnimation(){
		// 0から1の値を繰り返す
		float cycleT = Mathf.Repeat( Time.time * 2.0f, 1.0f );
		
		// The arrows move outward by up to 18 units scaled by the screen ratio. At a ratio of 1
		// and cycleT 0.5, each moves 9 units away from its rest position.
		float arrowPosX = UIManager.Instance.ImageToScreenRatio * cycleT * 0x12;
		
		objArrowL.transform.localPosition = new Vector3( arrowLDefPos.x - arrowPosX, arrowLDefPos.y, arrowLDefPos.z );
		objArrowR.transform.localPosition = new Vector3( arrowRDefPos.x + arrowPosX, arrowRDefPos.y, arrowRDefPos.z );
		
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	void Start ()
	{
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
		// The build waits for the atlas manager to have no pending load requests.
		if( isReqInit && !isInitialized && AtlasManager.Instance.IsRequestLoadEmpty() ){
			OnCreate();
		}
		
		if( objDeckPanel != null && isInitialized ){
			if( isScroll ){
			
				// スクロール対応
				if( !isFinishFirstSet && firstSelectedTrans != null && firstSelectedTrans.hasChanged ){
					isFinishFirstSet = true;
					firstSelectedTrans.hasChanged = false;
				
					// 最後に使用したデッキを設定.
					scrollList.Recenter( firstDeckIdx );
				
					if( fadeUILabel != null ){
						fadeUILabel.StartFade();
					}
				
				}
				
				
				// デッキ選択のインデックスをセンター位置から計算.
				CheckDeckIndex();
			
				//選択状態の更新.
				UpdateDeckIndex();
				
				// 左右の矢印
				ArrowAnimation();
			
			}
			
			// Destruction repeats each frame while the panel still exists; Unity then reports the
			// destroyed panel as null.
			if( isDestroy ){
				DestroyObject();
			}
			
			if( fadeUILabel != null ){
				fadeUILabel.OnUpdate();
			}
			
			// Only the selected deck's cost fade is advanced. This depends on selectedDeckIdx
			// already holding a valid deck index.
			if( deckInfo[ selectedDeckIdx ].FadeUILabel != null ){
				deckInfo[ selectedDeckIdx ].FadeUILabel.OnUpdate();
			}
		}
		
		// Once the panel is gone, the flag is cleared and the manager is told to go back from deck
		// select, exactly once.
		if( isDestroy && objDeckPanel == null ){
			
			isDestroy = false;
			jobMgr.ClickedBackBtn( JobSelectManager.E_STATE.DECK_SELECT );
			
		}
		
	}//Update()
}
