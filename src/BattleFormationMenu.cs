/*
 * Builds and runs the battle formation panel: a dimmed screen, a framed window with a title,
 * leader and friend skill captions, a close button, and one info plate per valid deck member.
 * OnCreate lays out each widget from fixed pixel rectangles, always taking a centre as left +
 * width / 2, and leaves menuRoot hidden in STATE.START. The caller then polls OnUpdate, which
 * opens the menu while in START and reports CLOSE once the menu state is CLOSE. The close button
 * reaches PushBackFormation by its method name, and OnFinalize destroys menuRoot.
 */
using UnityEngine;

public class BattleFormationMenu : MenuBase
{
	/// <summary>
	/// START is an alias of NORMAL (both 0), so OnUpdate's default result equals NORMAL;
	/// MAX_RETCODE works out to 2.
	/// </summary>
	public enum RETCODE
	{
		NORMAL = 0,
		
		CLOSE,
		
		START = NORMAL,
		MAX_RETCODE = CLOSE + 1,	//	最大リターンコード数
		INVALID_RETCODE = -1
	};
	
	/// <summary>
	/// Atlas for the per-member portrait icons; it stays null when this GameObject has no
	/// BattleUIManager, and CreateMitamaInfo hands it to each icon as is.
	/// </summary>
	private UIAtlas mitamaAtlas = null;
	
	public BattleFormationMenu()
	{
	}
	
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		// Fetched before the plates are built further down, because CreateMitamaInfo reads
		// mitamaAtlas.
		BattleUIManager bm = this.gameObject.GetComponent<BattleUIManager>();
		if (bm != null)
		{
			this.mitamaAtlas = bm.MitamaUIAtlas;
		}
		
		// Called first because menuRoot and animeRoot are used right after it.
		DecidePutInfo(title, lyr);
		menuRoot.name = "BattleFormationMenuRoot";		

		UIManager uiMgr = UIManager.Instance;
		
		//	画面を暗くする.
		UILayoutCollisionBox layout1 = new UILayoutCollisionBox(lyr, uiMgr.ImageWidth / 2, uiMgr.ImageHeight / 2, uiMgr.ImageWidth, uiMgr.ImageHeight);
		layout1.uiAtlas = uiMgr.UICommonAtlas;
		GameObject maskObj = uiMgr.CreateCollisionBox(layout1, null);
		// The mask goes under menuRoot, while every window part below goes under animeRoot; its
		// centre at half the screen size with full screen size covers the whole image.
		UIManager.RelateParentChild(menuRoot, maskObj, false);
		
		// 大外枠
		const int INFO_OUT_BASE_WIDTH = 508;
		const int INFO_OUT_BASE_HEIGHT = 734;

		// Centres from the left and top edges: X = 254 + 16 = 270, Y = 367 + 166 = 533, so the
		// frame spans x 16–524 and y 166–900.
		const int INFO_OUT_BASE_POS_X = 0 + INFO_OUT_BASE_WIDTH / 2 + 16;
		const int INFO_OUT_BASE_POS_Y = 0 + INFO_OUT_BASE_HEIGHT / 2 + 166;
		
		UILayoutSprite layout2 = new UILayoutSprite(lyr, "com_win_hanyou", INFO_OUT_BASE_POS_X, INFO_OUT_BASE_POS_Y, INFO_OUT_BASE_WIDTH, INFO_OUT_BASE_HEIGHT, false);
		layout2.uiAtlas = uiMgr.UICommonAtlas;
		GameObject outBaseObj = uiMgr.CreateSprite(layout2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, outBaseObj, false);
		
		// タイトルベース
		const int TITLE_BASE_WIDTH = 468;
		const int TITLE_BASE_HEIGHT = 44;

		// Title strip spans x 36–504 and y 188–232, centre (270, 210); the title label reuses this
		// centre.
		const int TITLE_BASE_POS_X = 0 + 36 + TITLE_BASE_WIDTH / 2;
		const int TITLE_BASE_POS_Y = 0 + 188 + TITLE_BASE_HEIGHT / 2;
		UILayoutSprite layout3 = new UILayoutSprite(lyr, "com_win_hanyou_midasi", TITLE_BASE_POS_X, TITLE_BASE_POS_Y, TITLE_BASE_WIDTH, TITLE_BASE_HEIGHT, true);
		GameObject titleBaseObj = uiMgr.CreateSprite(layout3, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, titleBaseObj, false);

		// タイトル文字列
		const int TITLE_FONT_SIZE = 28;

		UILayoutLabel layout4 = new UILayoutLabel(lyr, title, TITLE_FONT_SIZE, TITLE_BASE_POS_X, TITLE_BASE_POS_Y);
		GameObject titleLabelObj = uiMgr.CreateLabel(layout4, null);
		UILabel titleLabel = titleLabelObj.GetComponent<UILabel>();
		titleLabel.color = UIManager.Instance.defaultGeneralHeaderColor;
		UIManager.RelateParentChild(titleBaseObj, titleLabelObj, false);
			
		// スキルベース
		const int SKILL_BASE_WIDTH = 462;
		const int SKILL_BASE_HEIGHT = 32;

		// Leader-skill strip spans y 241–273, just above the first four plate rectangles, which
		// start at y 266.
		const int SKILL_BASE_POS_X = 0 + 37 + SKILL_BASE_WIDTH / 2;
		const int SKILL_BASE_POS_Y = 0 + 241 + SKILL_BASE_HEIGHT / 2;
		UILayoutSprite layout5 = new UILayoutSprite(lyr, "com_win_hanyou_line_b", SKILL_BASE_POS_X, SKILL_BASE_POS_Y, SKILL_BASE_WIDTH, SKILL_BASE_HEIGHT, true);
		GameObject skillBaseObj = uiMgr.CreateSprite(layout5, null, UISprite.Type.Sliced);
		skillBaseObj.name = "LeaderSkillBase";
		UIManager.RelateParentChild(animeRoot, skillBaseObj, false);

		// スキル文字
		const int SKILL_FONT_SIZE = 20;
		const int SKILL_LABEL_POS_X = 0 + 56;
		// Left-pivoted, so x 56 is the text's left edge; Y = 247 + 10 = 257 matches the strip's
		// centre (241 + 16).
		const int SKILL_LABEL_POS_Y = 0 + 247 + SKILL_FONT_SIZE / 2;
		UILayoutLabel layout6 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_LEADER_RABEL), SKILL_FONT_SIZE, SKILL_LABEL_POS_X, SKILL_LABEL_POS_Y);
		layout6.uiPivot = UIWidget.Pivot.Left;
		GameObject skillLabelObj = uiMgr.CreateLabel(layout6, null);
		skillLabelObj.name = "LeaderSkillLabel";
		UILabel skillLabel = skillLabelObj.GetComponent<UILabel>();
		skillLabel.color = UIManager.GetColorFromRGB(255, 192, 0);
		UIManager.RelateParentChild(skillBaseObj, skillLabelObj, false);
		
		
		// フレンドスキルベース
		const int FRIEND_SKILL_BASE_WIDTH = 462;
		const int FRIEND_SKILL_BASE_HEIGHT = 32;

		const int FRIEND_SKILL_BASE_POS_X = 0 + 37 + FRIEND_SKILL_BASE_WIDTH / 2;
		// Friend strip spans y 739–771, below the first four plates and over the top of the fifth
		// plate rectangle at y 766; its label Y = 745 + 10 = 755 again matches the strip centre.
		const int FRIEND_SKILL_BASE_POS_Y = 0 + 739 + FRIEND_SKILL_BASE_HEIGHT / 2;		
		UILayoutSprite layout7 = new UILayoutSprite(lyr, "com_win_hanyou_line_b", FRIEND_SKILL_BASE_POS_X, FRIEND_SKILL_BASE_POS_Y, FRIEND_SKILL_BASE_WIDTH, FRIEND_SKILL_BASE_HEIGHT, true);
		GameObject friendSkillBaseObj = uiMgr.CreateSprite(layout7, null, UISprite.Type.Sliced);
		friendSkillBaseObj.name = "FriendLeaderSkillBase";
		UIManager.RelateParentChild(animeRoot, friendSkillBaseObj, false);
		
		//	フレンドスキル文字
		const int FRIEND_SKILL_FONT_SIZE = 20;
		const int FRIEND_SKILL_LABEL_POS_X = 0 + 56;
		const int FRIEND_SKILL_LABEL_POS_Y = 0 + 745 + FRIEND_SKILL_FONT_SIZE / 2;
		UILayoutLabel layout8 = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_FRIEND_RABEL), FRIEND_SKILL_FONT_SIZE, FRIEND_SKILL_LABEL_POS_X, FRIEND_SKILL_LABEL_POS_Y);
		layout8.uiPivot = UIWidget.Pivot.Left;
		GameObject friendSkillLabelObj = uiMgr.CreateLabel(layout8, null);		
		UILabel friendSkillLabel = friendSkillLabelObj.GetComponent<UILabel>();
		friendSkillLabelObj.name = "FriendLeaderSkillLabel";
		friendSkillLabel.color = UIManager.GetColorFromRGB(255, 192, 0);
		UIManager.RelateParentChild(friendSkillBaseObj, friendSkillLabelObj, false);

		// 戻るボタン
		const int BACK_BTN_WIDTH = 72;
		const int BACK_BTN_HEIGHT = 72;

		// Close button occupies x 5–77 and y 124–196, centre (41, 160); "PushBackFormation" is the
		// method name the button calls, so renaming that method breaks the button.
		const int BACK_BTN_POS_X = 0 + 5 + BACK_BTN_WIDTH / 2;
		const int BACK_BTN_POS_Y = 0 + 124 + BACK_BTN_HEIGHT / 2;
		UILayoutButton layout9 = new UILayoutButton(lyr, "com_btn_batu", this.gameObject, "PushBackFormation", BACK_BTN_POS_X, BACK_BTN_POS_Y, BACK_BTN_WIDTH, BACK_BTN_HEIGHT, E_SE.COMMON_END);
		layout9.uiAtlas = uiMgr.UICommonAtlas;
		GameObject backBtnObj = UIManager.Instance.CreateButton(layout9, null, UISprite.Type.Simple);
		UIButtonOffset but = backBtnObj.GetComponent<UIButtonOffset>();
		// Removes the close button's UIButtonOffset component; Unity carries out Destroy at the
		// end of the frame.
		GameObject.Destroy(but);
		
		UIManager.RelateParentChild(animeRoot, backBtnObj, false);
		
		// 情報欄
		{
			// Five plate rectangles as (x, y, w, h): four stacked every 120 px from y 266, and a
			// fifth at y 766 under the friend-skill strip. Index i is also the deck slot passed to
			// GetUnitPlayer.
			RECTS16[] rect = new RECTS16[]{
				new RECTS16(42,266,452, 108),
				new RECTS16(42,386,452, 108),
				new RECTS16(42,506,452, 108),
				new RECTS16(42,626,452, 108),
				new RECTS16(42,766,452, 108),
			};

			for (int i=0;i<rect.Length;i++)
			{
				UnitPlayer player = DeckManager.Instance.GetUnitPlayer(i);
				
				// A slot whose player has no valid ID gets no plate and leaves its rectangle
				// empty; the other plates keep their fixed positions.
				if (player.IsValidID())
				{
					GameObject skillObj = this.CreateMitamaInfo(lyr, player, rect[i]);					
					UIManager.RelateParentChild(animeRoot, skillObj, false);
				}
			}
		}
		
		// Built hidden in STATE.START; the first OnUpdate call opens it with the spread animation.
		menuRoot.SetActive(false);
		menuState = STATE.START;
	}
	
	//	閉じるのは、単純に戻るだけにしておく
	void PushBackFormation()
	{
		// Closes with no animation and names CloseAnimeEnd as the callback to run when closing
		// ends.
		OnClose(ANIME.INVALID, "CloseAnimeEnd");
	}
	
	
	/// <summary>
	/// Builds one plate for player inside rect and returns its root, which the caller parents to
	/// animeRoot. Every child is placed from rect's top-left corner (r.x, r.y) plus fixed offsets;
	/// for the first rect (42, 266), the name label's left edge lands at x 153.
	/// </summary>
	private GameObject CreateMitamaInfo(UILayer lyr, UnitPlayer player, RECTS16 rect)
	{
		UIManager uiManager = UIManager.Instance;
		GameObject retObj = new GameObject("MitamaPlateRoot");
		
		//	台座
		RECTS16 r = rect;
		UILayoutSprite layout_folder = new UILayoutSprite(lyr, "com_prt_friend_base",
									rect.x + (int)rect.w/2, rect.y + (int)rect.h/2, rect.w, rect.h, true);
		GameObject folderObj = uiManager.CreateSprite(layout_folder, null, UISprite.Type.Sliced);
		// The root takes whatever parent CreateSprite gave the plate, with identity local position
		// and scale, and only then is the plate moved under the root.
		retObj.transform.parent = folderObj.transform.parent;
		retObj.transform.localPosition = Vector3.zero;
		retObj.transform.localScale = Vector3.one;
		UIManager.RelateParentChild(retObj, folderObj, false);
		
		UISprite spri = folderObj.GetComponentInChildren<UISprite>();
		// The plate background is tinted with the colour for the player's attribute.
		UnityEngine.Color col = FriendUtil.GetAttrColor(player.attribute);
		spri.color = col;
		//	画像
		int IMAGE_BASE_POS_X = r.x + 12;
		int IMAGE_BASE_POS_Y = r.y + 12;
		int IMAGE_BASE_HEIGHT = 50;
		int IMAGE_BASE_WIDTH  = 428;
		
		UILayoutSprite layout_folder2 = new UILayoutSprite(lyr, "com_prt_friend_base_01",
									IMAGE_BASE_POS_X + IMAGE_BASE_WIDTH/2,
									IMAGE_BASE_POS_Y + IMAGE_BASE_HEIGHT/2,
									IMAGE_BASE_WIDTH, IMAGE_BASE_HEIGHT, true);
		GameObject folderObj2 = uiManager.CreateSprite(layout_folder2, null, UISprite.Type.Sliced);
		
		UIManager.RelateParentChild(retObj, folderObj2, false);
		
		
		// The 94 × 94 icon sits 5 px inside the 104 × 104 attribute frame drawn after it (6 + 5 =
		// 11, 2 + 5 = 7), leaving a 5 px border on each side.
		const int INFO_OUT_BASE_POS_X = 6 + 5;
		const int INFO_OUT_BASE_POS_Y = 2 + 5;
		
		const int INFO_OUT_BASE_WIDTH = 94;
		const int INFO_OUT_BASE_HEIGHT = 94;
		string skill_icn = MitamaUtil.GetMitama_S_FileName(player.identify);
		UILayoutSprite layout_attr_frame = new UILayoutSprite(lyr, skill_icn, 
									r.x + INFO_OUT_BASE_POS_X + INFO_OUT_BASE_WIDTH/2,
									r.y + INFO_OUT_BASE_POS_Y + INFO_OUT_BASE_HEIGHT/2,
									INFO_OUT_BASE_WIDTH, INFO_OUT_BASE_HEIGHT, false);
		// Only this sprite uses mitamaAtlas; the other sprites here use the layout's own atlas.
		layout_attr_frame.uiAtlas = mitamaAtlas;
		GameObject OutBaseObj = uiManager.CreateSprite(layout_attr_frame, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(retObj, OutBaseObj, false);
				
		const int ATTR_BASE_POS_X = 6;
		const int ATTR_BASE_POS_Y = 2;

		const int ATTR_BASE_WIDTH = 104;
		const int ATTR_BASE_HEIGHT = 104;
		
		string hukurou_attr_frame = MitamaUtil.GetMitamaAttributeFrame(player.attribute);
		UILayoutSprite layout_skill_icn = new UILayoutSprite(lyr, hukurou_attr_frame, 
										r.x + ATTR_BASE_POS_X + ATTR_BASE_WIDTH/2,
										r.y + ATTR_BASE_POS_Y + ATTR_BASE_HEIGHT/2,
										ATTR_BASE_WIDTH, ATTR_BASE_HEIGHT, true);
		GameObject skillIconObj = uiManager.CreateSprite(layout_skill_icn, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(retObj, skillIconObj, false);
		
		//	名前
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
		// The name label is left-pivoted at r.x + 111 with size 24; its Y is r.y + 26 + 12, e.g.
		// 304 for the first rect.
		const int square_ksss_height = 24;
		int square_ksss = r.x + 111;
		int square_jsss = r.y + 26 + square_ksss_height / 2;
		UILayoutLabel layout5 = new UILayoutLabel(lyr, mitamaData.GetName(player.identify), square_ksss_height, square_ksss, square_jsss);
		
		layout5.uiPivot = UIWidget.Pivot.Left;
		GameObject txtObj = uiManager.CreateLabel(layout5, null);
		UIManager.RelateParentChild(retObj, txtObj, false);
		UILabel txtLabel = txtObj.GetComponent<UILabel>();
		
		txtLabel.color = uiManager.defaultBlack;

		//	レベル
		const int BASE_POS_X = 420;
		const int BASE_POS_Y = 25;
		
		int font_size = 18;
		
		// The level label is right-pivoted, so r.x + 420 is its right edge; Y = r.y + 25 + 2 + 9.
		int pos_x = r.x + BASE_POS_X;
		int pos_y = r.y + BASE_POS_Y + 2+ font_size/2;
		
		int playerLevel = (int)player.Level;
		Debug.Log(playerLevel);
		// Level text is the shared level-prefix message followed by MitamaUtil's string for the
		// level cast to MitamaLevel.
		string text_level = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_LV) + MitamaUtil.GetLevelString((MitamaLevel)playerLevel);
		UILayoutLabel layout_lev = new UILayoutLabel(lyr, text_level, font_size, 
								pos_x, pos_y);
		layout_lev.uiPivot = UIWidget.Pivot.Right;
		GameObject ImgObj_lev = uiManager.CreateLabel(layout_lev, null);
		UIManager.RelateParentChild(retObj, ImgObj_lev, false);
		UILabel lev = ImgObj_lev.GetComponent<UILabel>();
		lev.color = uiManager.defaultBlack;
		
		Vector3 levScale = ImgObj_lev.transform.localScale;
		// Squeezes the level text to 80% width; height and depth keep their scale.
		ImgObj_lev.transform.localScale = new Vector3(levScale.x * 0.8f, levScale.y, levScale.z);
		
		//	飛び出し帯
		int BAND_POS_X = r.x + 104;
		int BAND_POS_Y = r.y + 69;
		int BAND_WIDTH = 326;
		int BAND_HEIGHT = 26;
		
		UILayoutSprite layout_band = new UILayoutSprite(lyr, "com_win_hanyou_line", BAND_POS_X + BAND_WIDTH/2, BAND_POS_Y + BAND_HEIGHT/2, BAND_WIDTH, BAND_HEIGHT, true);
		GameObject bandObj = uiManager.CreateSprite(layout_band, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(retObj, bandObj, false);
		
		const int TAGUI_FONT_SIZE = 18;

		int skill_pos_ui_pivot_x = r.x + 111;
		int skill_pos_ui_pivot_y = r.y + 73 + TAGUI_FONT_SIZE / 2;

		//	飛び出し帯名前
		FArraySkillData skillData = DataManager.GetArraySkill();
		string skill_name_str = skillData.GetName(player.specialSkillID);
		
		UILayoutLabel layoutSc2 = new UILayoutLabel(lyr, skill_name_str, TAGUI_FONT_SIZE, 
								skill_pos_ui_pivot_x,
								skill_pos_ui_pivot_y);
		layoutSc2.uiPivot = UIWidget.Pivot.Left;
		GameObject SkillTagNameObj = uiManager.CreateLabel(layoutSc2, null);
		UIManager.RelateParentChild(retObj, SkillTagNameObj, false);
		UILabel SkillNameLabel = SkillTagNameObj.GetComponent<UILabel>();
		SkillNameLabel.color = uiManager.defaultWhite;
		
		//飛び出し帯滅魂値	
		int skill_point_pos_x = r.x + 427;
		int skilP = player.needSkillPoint;
		// Cost text is the skill-point prefix message plus needSkillPoint in decimal.
		string skill_name_str2 = SysMsgManager.GetMsg(E_SYS_MSG.BATTLE_MENU_USE_SKILL_POINT) + skilP.ToString();

		UILayoutLabel layoutSc3 = new UILayoutLabel(lyr, skill_name_str2, TAGUI_FONT_SIZE, 
								skill_point_pos_x,
								skill_pos_ui_pivot_y);
		layoutSc3.uiPivot = UIWidget.Pivot.Right;
		GameObject SkillTagKetsumetuObj = uiManager.CreateLabel(layoutSc3, null);
		UIManager.RelateParentChild(retObj, SkillTagKetsumetuObj, false);
		UILabel SkillTagKetsumetuLabel = SkillTagKetsumetuObj.GetComponent<UILabel>();
		SkillTagKetsumetuLabel.color = uiManager.defaultWhite;
		
		return retObj;
	}
	
	public override void OnFinalize()
	{
		// Removes the whole menu hierarchy; Unity carries out Destroy after the current frame.
		Destroy(menuRoot);
	}

	public RETCODE OnUpdate()
	{
		// Stays START (0, equal to NORMAL) unless the menu state is CLOSE.
		RETCODE ret = RETCODE.START;
		
		switch (menuState)
		{
			case STATE.START:
				// Called on every update while menuState is START; leaving that state is left to
				// OnOpen and its animation callbacks.
				OnOpen(ANIME.SPREAD);
				break;
			case STATE.CLOSE:
				ret = RETCODE.CLOSE;
				break;
			default:
				break;
		}
		
		return ret;
	}
}
