/*
 * Runs the in-battle pause menu: a dimmed overlay with the quest name, a stage counter, and
 * buttons for options, the mitama submenu, retire and back. Two state machines work together:
 * MenuBase's menuState drives opening and closing, and btlMenuState records which button path is
 * active. Button handlers, reached by method name, close the panel with a named callback, and
 * those callbacks set both states so that OnUpdate either forwards to a submenu or returns RETIRE
 * or CLOSE. Awake adds the two submenu components that OnCreate then prepares.
 */
using UnityEngine;

public class BattleMenu : MenuBase
{
	/// <summary>
	/// RETIRE shares value 0 with START; NORMAL (3) is the idle result of both update methods.
	/// </summary>
	public enum RETCODE
	{
		START = 0,
		RETIRE = START,
		FORCE_WIN = 1,
		CLOSE = 2,
		NORMAL = 3,
		MAX_RETCODE,	//	最大リターンコード数
		INVALID_RETCODE = -1
	};
	
	/// <summary>
	/// Sub-state inside the open menu: button handlers act only in SELECT_MENU, and BtlMenuOnUpdate
	/// reads the PUSH_ states to pick its result or submenu.
	/// </summary>
	protected enum BTL_MENU_STATE
	{
		START = 0,
		SELECT_MENU,
		PUSH_RETIRE_CONFIRM,
		PUSH_RETIRE,
		PUSH_BACK,
		PUSH_MITAMA,
		PUSH_OPTION,
		MAX_STATE,
		INVALID = -1
	};
	
	private UILabel questName;
	private UILabel battleNumber;
	
	/// <summary>
	/// INVALID until OpenAnimeEnd sets SELECT_MENU, so taps during the opening animation are
	/// ignored.
	/// </summary>
	private BTL_MENU_STATE	btlMenuState = BTL_MENU_STATE.INVALID;
	
	OtherMenuConfig			btlOptionMenu;
	
	BattleObtainMitamaMenu   btlObtainMitamaMenu;
	
	/// <summary>
	/// Chooses which stage text SetLabel builds, so set it through SetTraining before SetLabel.
	/// </summary>
	private bool isTraining = false;
	

	
	public void SetTraining(bool b)
	{
		this.isTraining = b;
	}
	
	
	private void Awake()
	{
		// Both submenus live on this GameObject; OnCreate calls into them, so they must exist
		// before it.
		btlObtainMitamaMenu = this.gameObject.AddComponent<BattleObtainMitamaMenu>();
		btlOptionMenu = this.gameObject.AddComponent<OtherMenuConfig>();
	}
	

	
	#region	encounterLabel
	/// <summary>
	/// Needs OnCreate to have run, since it writes the labels made there. In training the message
	/// ID is SYUREN_BATTLE_1 offset by now - 1, so now = 1 gives SYUREN_BATTLE_1 and now must stay
	/// inside that run of IDs; max goes unused there.
	/// </summary>
	public void SetLabel(string que, int now, int max)
	{

		questName.text = que;
		
		string str = string.Empty;
		if(this.isTraining)
			str = SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_BATTLE_1+now-1);
		else
		{
			
			// The header colour is set only in this branch, so in training the label keeps its
			// earlier colour.
			battleNumber.color = UIManager.Instance.defaultGeneralHeaderColor;
			// NGUI colour tags wrap each part; {1,2} and {2,2} right-align to width 2, so now = 3
			// and max = 10 give " 3/10".
			string format = "[ac2800]{0}[-] [40310e]{1,2}/{2,2}[-]";
			string f1 = SysMsgManager.GetMsg(E_SYS_MSG.BTL_STAGE_NUMBER);
			str = string.Format(format, f1, now, max);
		}
		
		battleNumber.text = str;
	}
	#endregion
	
	
	
	/// <summary>
	/// Returns NORMAL except in PUSH_RETIRE (RETIRE) and PUSH_BACK (CLOSE); those states persist,
	/// so every call repeats that result until btlMenuState changes.
	/// </summary>
	protected RETCODE BtlMenuOnUpdate()
	{
		RETCODE ret = RETCODE.NORMAL;
		
		switch (btlMenuState)
		{
			case BTL_MENU_STATE.PUSH_RETIRE:
				ret = RETCODE.RETIRE;
				break;
			case BTL_MENU_STATE.PUSH_BACK:
				ret = RETCODE.CLOSE;
				break;
			
			//	オプション
			case BTL_MENU_STATE.PUSH_OPTION:
			{
				
				
				// Polls the option menu each frame; once it reports CLOSE, it is hidden, the
				// sub-state goes back to SELECT_MENU and this menu is deactivated too, while this
				// call still returns NORMAL.
				MenuBase.RETCODE r = btlOptionMenu.OnUpdate();
				
				if (r == MenuBase.RETCODE.CLOSE)
				{
					btlOptionMenu.DeactiveMenu();
					btlMenuState = BTL_MENU_STATE.SELECT_MENU;
					DeactiveMenu();
				}
			}
				break;
			//	奪える実魂
			case BTL_MENU_STATE.PUSH_MITAMA:
			{
				
				// Same pattern for the mitama submenu, which OnCreate built once and which is
				// reused on each visit.
				BattleObtainMitamaMenu.RETCODE r = btlObtainMitamaMenu.OnUpdate();
				
				if (r == BattleObtainMitamaMenu.RETCODE.CLOSE)
				{
					btlObtainMitamaMenu.DeactiveMenu();
					btlMenuState = BTL_MENU_STATE.SELECT_MENU;
					DeactiveMenu();
				}
			}
				break;
			default:
				break;
		}
		
		return ret;
	}
	/// <summary>
	/// Per-frame entry: opens the menu in START, forwards to BtlMenuOnUpdate in NORMAL, returns
	/// CLOSE in STATE.CLOSE, and yields NORMAL in any other state.
	/// </summary>
	public RETCODE OnUpdate()
	{
		RETCODE ret = RETCODE.NORMAL;
		
		switch (menuState)
		{
			case STATE.START:
				OnOpen(ANIME.SPREAD);
				break;
			case STATE.NORMAL:
				ret = BtlMenuOnUpdate();
				break;
			case STATE.CLOSE:
				ret = RETCODE.CLOSE;
				break;
			default:
				break;
		}
		
		return ret;
	}
	
	#region MESSAGE

	/// <summary>
	/// Yes closes with no animation and CloseAnimeEndRetire as the callback; No restores
	/// SELECT_MENU so the buttons respond again.
	/// </summary>
	private void YesNoDialogCallback(bool isYes)
	{
		if (isYes)
		{
			OnClose(ANIME.INVALID, "CloseAnimeEndRetire");
		}
		else
		{
			btlMenuState = BTL_MENU_STATE.SELECT_MENU;
		}
	}
	
	
	private void PushOption()
	{
		if (btlMenuState == BTL_MENU_STATE.SELECT_MENU)
		{
			// The option menu is opened only after the close finishes, in
			// CloseAnimeEndObtainConfigMenu.
			OnClose(ANIME.INVALID, "CloseAnimeEndObtainConfigMenu");
		}
	}
	
	void CloseAnimeEndObtainConfigMenu()
	{
		// Hides only animeRoot, so menuRoot and its dark mask stay under the option menu. The
		// option menu is rebuilt on every visit, and menuState NORMAL routes OnUpdate into
		// BtlMenuOnUpdate.
		animeRoot.SetActive(false);
		
		UIManager.SetEventNotification(true);
		
		btlOptionMenu.OnCreate("", UILayer.LAYER_FRONT);
		menuState = STATE.NORMAL;
		btlMenuState = BTL_MENU_STATE.PUSH_OPTION;
	}
	
	private void PushMitama()
	{
		if (btlMenuState == BTL_MENU_STATE.SELECT_MENU)
		{
			OnClose(ANIME.INVALID, "CloseAnimeEndObtainMitamaMenu");
		}
	}

	void CloseAnimeEndObtainMitamaMenu()
	{
		// Same as the option path, except the mitama menu is not recreated here; OnCreate built
		// it.
		animeRoot.SetActive(false);
		
		UIManager.SetEventNotification(true);

		menuState = STATE.NORMAL;
		btlMenuState = BTL_MENU_STATE.PUSH_MITAMA;
	}
	
	private void PushRetire()
	{
		if (btlMenuState == BTL_MENU_STATE.SELECT_MENU)
		{
			// Set before the dialog appears so the other buttons stay blocked while it is shown.
			btlMenuState = BTL_MENU_STATE.PUSH_RETIRE_CONFIRM;
			
			// リタイア確認メッセージ
			string msg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_RETIRE00_YN);
			UIManager.Instance.CreateYesNoDialog(msg, YesNoDialogCallback, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
		}
	}
	
	private void PushBack()
	{
		if (btlMenuState == BTL_MENU_STATE.SELECT_MENU)
		{
			// Closing ends in the overridden CloseAnimeEnd, which sets PUSH_BACK.
			OnClose(ANIME.INVALID, "CloseAnimeEnd");
		}		
	}
	
	override protected void OpenAnimeEnd()
	{
		base.OpenAnimeEnd();
		
		// Set after the base handler, so the buttons come alive only once the open animation has
		// finished.
		btlMenuState = BTL_MENU_STATE.SELECT_MENU;
	}

	override protected void CloseAnimeEnd()
	{
		base.CloseAnimeEnd();
		
		// PUSH_BACK makes BtlMenuOnUpdate report CLOSE whenever menuState is NORMAL.
		btlMenuState = BTL_MENU_STATE.PUSH_BACK;
	}

	protected void CloseAnimeEndRetire()
	{
		// Hides both roots, then sets menuState NORMAL and PUSH_RETIRE so the next OnUpdate
		// returns RETIRE.
		animeRoot.SetActive(false);
		menuRoot.SetActive(false);
		
		UIManager.SetEventNotification(true);
		
		menuState = STATE.NORMAL;
		btlMenuState = BTL_MENU_STATE.PUSH_RETIRE;
	}
		
	#endregion MESSAGE

	public override void OnFinalize()
	{
		Destroy(menuRoot);
	}
	
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		DecidePutInfo(title, lyr);
		menuRoot.name = "BattleMenuRoot";		

		UIManager uiMgr = UIManager.Instance;
		
		//	黒背景
		UILayoutActiveSprite layout0 = new UILayoutActiveSprite(lyr, "fadeMask", 0, 0, UIManager.Instance.ImageWidth, UIManager.Instance.ImageHeight);
		layout0.uiAtlas = uiMgr.UICommonAtlas;
		// A top-left pivot at (0, 0) with screen size makes the mask cover the whole image; it is
		// drawn black at DisableMaskAlpha under menuRoot.
		layout0.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject maskObj = UIManager.Instance.CreateActiveSprite(layout0, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(menuRoot, maskObj, false);
		UISprite maskSpr = maskObj.GetComponent<UISprite>();
		maskSpr.color = Color.black;
		maskSpr.alpha = UIManager.Instance.DisableMaskAlpha;
		
		//	背景ベース
		const int BASE_WIDTH = 508;
		const int BASE_HEIGHT = 492;
		
		// Window spans x 16–524 and y 166–658, centre (270, 412).
		const int BASE_POS_X = 0 + 16 + BASE_WIDTH / 2;
		const int BASE_POS_Y = 0 + 166 + BASE_HEIGHT / 2;
		
		UILayoutSprite layout1 = new UILayoutSprite(lyr, "com_win_hanyou", BASE_POS_X, BASE_POS_Y, BASE_WIDTH, BASE_HEIGHT, false);
		layout1.uiAtlas = uiMgr.UICommonAtlas;
		GameObject baseObj = UIManager.Instance.CreateSprite(layout1, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, baseObj, false);
		
		const int FONT_SIZE = 24;
		
		//　クエスト名
		int QUEST_NAME_POS_X = 0 + uiMgr.ImageWidth / 2;
		const int QUEST_NAME_POS_Y = 0 + 204 + FONT_SIZE / 2;
		// Placeholder text; SetLabel later writes the quest name and the stage counter.
		UILayoutLabel layout2 = new UILayoutLabel(lyr, "a", FONT_SIZE, QUEST_NAME_POS_X, QUEST_NAME_POS_Y);
		layout2.uiPivot = UIWidget.Pivot.Center;
		GameObject questNameObj = UIManager.Instance.CreateLabel(layout2, null);
		questName = questNameObj.GetComponent<UILabel>();
		questName.color = uiMgr.defaultBlack;
		
		UIManager.RelateParentChild(animeRoot, questNameObj, false);
		
		//	戦闘回数
		const int BATTLE_NUMBER_FONT_SIZE = 24;
		
		int BATTLE_NUMBER_POS_X = QUEST_NAME_POS_X;
		const int BATTLE_NUMBER_POS_Y = 0 + 246 + BATTLE_NUMBER_FONT_SIZE / 2;
		UILayoutLabel layout3 = new UILayoutLabel(lyr, "a", BATTLE_NUMBER_FONT_SIZE, BATTLE_NUMBER_POS_X, BATTLE_NUMBER_POS_Y);
		layout3.uiPivot = UIWidget.Pivot.Center;
		GameObject battleNumberObj = uiMgr.CreateLabel(layout3, null);
		battleNumber = battleNumberObj.GetComponent<UILabel>();
		battleNumber.color = uiMgr.defaultBlack;
		
		UIManager.RelateParentChild(animeRoot, battleNumberObj, false);
		
		const int BUTTON_WIDTH = 416;
		const int BUTTON_HEIGHT = 96;
		
		// Three 416 × 96 buttons share centre x 270, with centres at y 334, 444 and 554, 110 px
		// apart.
		const int BUTTON_POS_X = 62 + BUTTON_WIDTH / 2;
		const int BUTTON_POS_Y1 = 286 + BUTTON_HEIGHT / 2;
		// "PushOption" names the target method, as "PushMitama", "PushRetire" and "PushBack" do
		// below, so those methods must keep their names.
		UILayoutButton layout4 = new UILayoutButton(lyr, "com_btn_00_00", this.gameObject, "PushOption", BUTTON_POS_X, BUTTON_POS_Y1, BUTTON_WIDTH, BUTTON_HEIGHT, E_SE.COMMON_END);
		layout4.uiAtlas = uiMgr.UICommonAtlas;
		GameObject opOptionBtnObj = UIManager.Instance.CreateButton(layout4, null, UISprite.Type.Simple);
		UIButtonOffset but1 = opOptionBtnObj.GetComponent<UIButtonOffset>();
		GameObject.Destroy(but1);
		UIManager.RelateParentChild(animeRoot, opOptionBtnObj, false);

		const int LABEL_POS_X1 = 0;
		const int LABEL_POS_Y1 = 0;
		
		const int LABEL_FONT_SIZE = 32;
		
		// Each button label is created with its button as parent at offset (0, 0).
		UILayoutLabel layout5 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTL_MENU_COMMAND_OPTION), LABEL_FONT_SIZE, LABEL_POS_X1, LABEL_POS_Y1);
		layout5.uiPivot = UIWidget.Pivot.Center;
		GameObject opOptionLabelObj = UIManager.Instance.CreateLabel(layout5, opOptionBtnObj);
		UILabel  opOptionLabel = opOptionLabelObj.GetComponent<UILabel>();
		opOptionLabel.color = uiMgr.defaultBlack;
		
		
		const int BUTTON_POS_Y2 = 396 + BUTTON_HEIGHT / 2;
		UILayoutButton layout6 = new UILayoutButton(lyr, "com_btn_00_00", this.gameObject, "PushMitama", BUTTON_POS_X, BUTTON_POS_Y2, BUTTON_WIDTH, BUTTON_HEIGHT, E_SE.COMMON_END);
		layout6.uiAtlas = uiMgr.UICommonAtlas;
		GameObject opMitamaBtnObj = UIManager.Instance.CreateButton(layout6, null, UISprite.Type.Simple);
		UIButtonOffset but2 = opMitamaBtnObj.GetComponent<UIButtonOffset>();
		GameObject.Destroy(but2);
		UIManager.RelateParentChild(animeRoot, opMitamaBtnObj, false);
		
		const int LABEL_POS_X2 = 0, LABEL_POS_Y2 = 0;
		
		// The second button opens the mitama submenu and shows the same message that OnCreate
		// gives that submenu as its title.
		UILayoutLabel layout7 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTL_MENU_COMMAND_CONFIRM), LABEL_FONT_SIZE, LABEL_POS_X2, LABEL_POS_Y2);
		layout7.uiPivot = UIWidget.Pivot.Center;
		GameObject opMitamaLabelObj = UIManager.Instance.CreateLabel(layout7, opMitamaBtnObj);
		UILabel  opMitamaLabel = opMitamaLabelObj.GetComponent<UILabel>();
		opMitamaLabel.color = uiMgr.defaultBlack;


		

		//	リタイアボタン
		const int BUTTON_POS_Y3 = 506 + BUTTON_HEIGHT / 2;
		UILayoutButton layout8 = new UILayoutButton(lyr, "com_btn_00_00", this.gameObject, "PushRetire", BUTTON_POS_X, BUTTON_POS_Y3, BUTTON_WIDTH, BUTTON_HEIGHT, E_SE.COMMON_END);
		layout8.uiAtlas = uiMgr.UICommonAtlas;
		GameObject opRetireBtnObj = UIManager.Instance.CreateButton(layout8, null, UISprite.Type.Simple);
		UIButtonOffset but3 = opRetireBtnObj.GetComponent<UIButtonOffset>();
		GameObject.Destroy(but3);
		UIManager.RelateParentChild(animeRoot, opRetireBtnObj, false);
		
		const int LABEL_POS_X3 = 0, LABEL_POS_Y3 = 0;
		
		UILayoutLabel layout9 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTL_MENU_COMMAND_RETIRE), LABEL_FONT_SIZE, LABEL_POS_X3, LABEL_POS_Y3);
		layout9.uiPivot = UIWidget.Pivot.Center;
		GameObject opRetirelabelObj = UIManager.Instance.CreateLabel(layout9, opRetireBtnObj);
		UILabel  opRetirelabel = opRetirelabelObj.GetComponent<UILabel>();
		opRetirelabel.color = uiMgr.defaultBlack;

		//	戻る
		const int BTN_BACK_WIDTH = 72;
		const int BTN_BACK_HEIGHT = 72;
		
		const int BTN_BACK_POS_X = 0 + 5 + BTN_BACK_WIDTH / 2;
		const int BTN_BACK_POS_Y = 0 + 124 + BTN_BACK_HEIGHT / 2;
		UILayoutButton layout12 = new UILayoutButton(lyr, "com_btn_batu", this.gameObject, "PushBack", BTN_BACK_POS_X, BTN_BACK_POS_Y, BTN_BACK_WIDTH, BTN_BACK_HEIGHT, E_SE.COMMON_END);
		layout12.uiAtlas = uiMgr.UICommonAtlas;
		GameObject backBtnObj = UIManager.Instance.CreateButton(layout12, null, UISprite.Type.Simple);
		UIButtonOffset but4 = backBtnObj.GetComponent<UIButtonOffset>();
		GameObject.Destroy(but4);
		UIManager.RelateParentChild(animeRoot, backBtnObj, false);
		
		// Built hidden: START makes the first OnUpdate open it, and INVALID blocks the buttons
		// until OpenAnimeEnd.
		menuRoot.SetActive(false);
		menuState = STATE.START;
		btlMenuState = BTL_MENU_STATE.INVALID;
		// Both submenus are prepared here, so the mitama menu can be shown later without another
		// OnCreate.
		btlOptionMenu.setBattleFlag(true);
		btlObtainMitamaMenu.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.BTL_MENU_COMMAND_CONFIRM), lyr);
	}
}
