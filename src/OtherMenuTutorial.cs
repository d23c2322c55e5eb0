/*
 * Builds and runs a three-level tutorial menu: a scroll list of four top buttons, a second-level
 * list view for the lesson or oni groups, and a third-level list view whose rows open web view
 * dialogs. The current level is kept in eMenuState, and the range checks compare its numeric
 * values (0 base, 3–4 sub, 5–15 link, 16 none), so the enum's values must stay contiguous. Button
 * and list callbacks first build the next list with SetUpSubMenuList or SetUpLinkMenuList, and
 * only advance eMenuState if that succeeds. OnUpdate opens the menu from START, polls the active
 * list view through UpdateList in NORMAL, and reports CLOSE once the close animation has ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherMenuTutorial : OtherMenuUIBase
{
	/// <summary>
	/// Range markers share values with real entries: BASE_START and MAIN are both 0, SUB_KIND_START
	/// and SUB_LESSON are 3, and LINK_START and LINK_LESSON_SORTIEFLOW are 5. Switch cases and
	/// comparisons may therefore use either name for the same state. Counting on from 5, ONI_SMALL
	/// is 12, ONI_LARGE 13, WORD 14, SYNOPSIS 15 and NONE 16.
	/// </summary>
	private enum E_TUTORIAL_MENU {
		E_TUTORIAL_BASE_START = 0,
			E_TUTORIAL_MAIN = 0,	// メイン
			E_TUTORIAL_SUB,			// サブ
			E_TUTORIAL_LINK,		// リンク
		E_TUTORIAL_E_TUTORIAL_BASE_END = E_TUTORIAL_LINK,
		// サブ画面
		E_TUTORIAL_SUB_KIND_START = 3,
			E_TUTORIAL_SUB_LESSON = 3,
			E_TUTORIAL_SUB_ONI,
		E_TUTORIAL_SUB_KIND_END = E_TUTORIAL_SUB_ONI,
		// リンク画面
		E_TUTORIAL_LINK_START = 5,
			E_TUTORIAL_LINK_LESSON_SORTIEFLOW = 5,
			E_TUTORIAL_LINK_LESSON_BATTLE,
			E_TUTORIAL_LINK_LESSON_MITAMA,
			E_TUTORIAL_LINK_LESSON_GATYA,
			E_TUTORIAL_LINK_LESSON_FRIEND,
			E_TUTORIAL_LINK_LESSON_STATUS,
			E_TUTORIAL_LINK_LESSON_TRAINING,
			E_TUTORIAL_LINK_ONI_SMALL,
			E_TUTORIAL_LINK_ONI_LARGE,
			E_TUTORIAL_LINK_WORD,
            E_TUTORIAL_LINK_SYNOPSIS,
		E_TUTORIAL_LINK_END = E_TUTORIAL_LINK_SYNOPSIS,
        E_TUTORIAL_NONE
	};

	/// <summary>
	/// Current menu level. It is NONE until OnOpen or the START branch of OnUpdate sets it to the
	/// base level, and it goes back to NONE when the menu closes.
	/// </summary>
	private E_TUTORIAL_MENU eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_NONE;
	/// <summary>
	/// Threshold used by CheckListScroll: a list with this many entries or fewer gets no scrolling.
	/// </summary>
	private const int MAX_DISP_NUM = 5;

	//UI
	private UIScrollList			scrollList = null;
	/// <summary>
	/// Labels for the top-level buttons; entry i becomes the button wired to ClickedMenuBtn_i.
	/// Entries 0 to 2 also supply the titles of the lists opened from those buttons.
	/// </summary>
	private E_SYS_MSG[]				strButtonID = { E_SYS_MSG.CMD_SONOTA_TUTORIAL_BASIC,
													E_SYS_MSG.CMD_SONOTA_TUTORIAL_ONI,
													E_SYS_MSG.CMD_SONOTA_TUTORIAL_WORD,
													E_SYS_MSG.CMD_SONOTA_TUTORIAL_STORY };
	
	/// <summary>
	/// Two separate list view components on this object, one for the second level and one for the
	/// third. Each is rebuilt with OnCreate whenever its level is entered, so the sub list can stay
	/// built while the link list is shown over it.
	/// </summary>
	private OtherMenuCommonListView objSubList = null;
	private OtherMenuCommonListView objLinkList = null;
	
	/// <summary>
	/// Entries of the list currently built in each view. CallbackLinkBase reads eSysMsgLink by the
	/// clicked index to title the dialog it opens.
	/// </summary>
	private E_SYS_MSG[] eSysMsgSub = null;
	private E_SYS_MSG[] eSysMsgLink = null;
    
    /// <summary>
    /// Full set of large oni entries. It is handed to OtherMenuUtil.CheckUnlockLargeOniDic, which
    /// fills eSysMsgLink and listOniDicFolderLarge from it.
    /// </summary>
    E_SYS_MSG[] eSysMsgBaseL = 
	{ 
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_MIFUCHI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_MAFUCHI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_KAZEKIRI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_AMAKIRI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_KUEYAMA,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_WADATSUMI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_HINOMAGATORI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_AMENOKAGATORI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_TSUCHIKADUKI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_HOMURAKADUKI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_TAKEIKUSA,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_MAGATSUIKUSA,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_MIZUCHIME,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_KAGACHIME,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_DAIMAEN,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_INKARURA,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_GOUENMA,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_DAITENMA,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_KUNATOSAE,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_YOMITOSAE,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_YATONONUSHI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_OKAMINUSHI,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_TOKOYONOOU,
		E_SYS_MSG.CMD_SONOTA_ONI_LARGE_TOKOYONOOOKIMI,
    };

    /// <summary>
    /// Full set of small oni entries, three per kind. It is handed to
    /// OtherMenuUtil.CheckUnlockSmallOniDic in the same way.
    /// </summary>
    E_SYS_MSG[] eSysMsgBaseS = 
	{ 
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_GAKI_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_GAKI_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_GAKI_2,

		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_ONIBI_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_ONIBI_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_ONIBI_2,
					
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_SASAGANI_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_SASAGANI_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_SASAGANI_2,
		
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_ONMORAKI_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_ONMORAKI_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_ONMORAKI_2,
		
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_DORYU_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_DORYU_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_DORYU_2,

		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NOZUCHI_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NOZUCHI_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NOZUCHI_2,
		
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_KINKI_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_KINKI_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_KINKI_2,
		
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NAKISAWA_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NAKISAWA_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NAKISAWA_2,

		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_MONOIWA_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_MONOIWA_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_MONOIWA_2,
		
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NUE_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NUE_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_NUE_2,
		
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_WAIRA_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_WAIRA_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_WAIRA_2,

		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_MAFU_0,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_MAFU_1,
		E_SYS_MSG.CMD_SONOTA_ONI_SMALL_MAFU_2,
    };


    /// <summary>
    /// Number of synopsis entries reported as unlocked. The synopsis list shows that many entries
    /// plus one more, and CallbackLinkBase compares the clicked index against this count.
    /// </summary>
    uint unUnlockedSynopsis = 0;
    E_SYS_MSG[] eSysMsgBaseSynopSis = 
	{ 
		E_SYS_MSG.DIC_TITLE_SYNOPSIS_0,
		E_SYS_MSG.DIC_TITLE_SYNOPSIS_1,
		E_SYS_MSG.DIC_TITLE_SYNOPSIS_2,
		E_SYS_MSG.DIC_TITLE_SYNOPSIS_3,
		E_SYS_MSG.DIC_TITLE_SYNOPSIS_4,
		E_SYS_MSG.DIC_TITLE_SYNOPSIS_5,
    };
    /// <summary>
    /// Folder names filled by the OtherMenuUtil calls alongside eSysMsgLink. CallbackLinkBase
    /// indexes them with the same index it uses for eSysMsgLink, so entry k of each list must
    /// describe the same row.
    /// </summary>
    List<string> listOniDicFolderSmall = new List<string>();
    List<string> listOniDicFolderLarge = new List<string>();
    List<string> listOutlineFolder = new List<string>();

    
    /// <summary>
    /// True while a second-level list is active: state 3 for lessons or 4 for oni.
    /// </summary>
    bool IsSubMenu()
    {
        if (((int)E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_START <= (int)eMenuState) &&
            ((int)eMenuState <= (int)E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_END)){
            return true;
        }
        return false;
    }
    /// <summary>
    /// True for any third-level state, 5 through 15.
    /// </summary>
    bool IsLinkMenu()
    {
        if (((int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_START <= (int)eMenuState) &&
            ((int)eMenuState <= (int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_END)){
            return true;
        }
        return false;
    }
    /// <summary>
    /// True for third-level states reached through a second-level list: lessons 5–11 and oni 12–13.
    /// Word (14) and synopsis (15) are opened straight from the top buttons, so closing them
    /// returns to the base level instead.
    /// </summary>
    bool IsLinkMenuWithSubMenu()
    {
        if ((((int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_SORTIEFLOW <= (int)eMenuState) &&
            ((int)eMenuState <= (int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_TRAINING)) || 
            (((int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_SMALL <= (int)eMenuState) &&
            ((int)eMenuState <= (int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_LARGE))){
            return true;
        }
        return false;
    }

	/// <summary>
	/// Picks the second-level state to return to when a third-level list closes. Lesson pages
	/// (5–11) give 3, oni pages (12–13) give 4, and anything else falls back to 3. It tests the
	/// eMenuState field; UpdateList passes that same value as eNow.
	/// </summary>
	E_TUTORIAL_MENU eGetReturnSubMenu(E_TUTORIAL_MENU eNow)
	{
		if ((((int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_SORTIEFLOW <= (int)eMenuState) &&
            ((int)eMenuState <= (int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_TRAINING))) {
			return E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_START;
		}
		else if ((((int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_SMALL <= (int)eMenuState) &&
            ((int)eMenuState <= (int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_LARGE))) {
			return E_TUTORIAL_MENU.E_TUTORIAL_SUB_ONI;
		}
		
		return E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_START;
	}
	
	/**
	 * @brief 生成
	 * @param title メニューのタイトル
	 */
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		DecidePutInfo(title, lyr);

		menuRoot.name = "OtherMenuTutorialRoot";
		//背景
		UILayoutSprite layoutBg = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_bg",
        				0, 0, false);
		layoutBg.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject bg = UIManager.Instance.CreateSprite(layoutBg, null, UISprite.Type.Simple);
		// menuRoot is moved under the background's parent with identity position and scale, and
		// the background is then attached to menuRoot. As a result the background shows and hides
		// together with menuRoot.
		menuRoot.transform.parent = bg.transform.parent;
		menuRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		menuRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		UIManager.RelateParentChild(menuRoot, bg);
		
		
		//タイトル
		int titleCenterX = 62;
		int titleCenterY = 99;

		UILayoutSprite layoutSprite = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base",
        				titleCenterX, titleCenterY, true);
		layoutSprite.uiPivot = UIWidget.Pivot.TopLeft;					
		GameObject titleSprite = UIManager.Instance.CreateSprite(layoutSprite, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(menuRoot, titleSprite);
        
		int FontX = 270;
		int FontY = 124;
		UILayoutLabel layoutLabel = new UILayoutLabel(UILayer.LAYER_MIDDLE, 
										SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL), 24, FontX, FontY, UILabelEffect.OUTLINE, Color.white);
		GameObject uiTitleFont = UIManager.Instance.CreateLabel(layoutLabel, null);
		UIManager.RelateParentChild(menuRoot, uiTitleFont);
		
		int width = 450;
		int height = 108;
		int offset_width = 30;
		int offset_height = 230;
		// List frame size and centre: total_width is 450 + 40 + 30 = 520, so the centre lies at 30
		// + 260 = 290 across and 230 + 630/2 = 545 down.
		int total_width = width + 40 + offset_width;
		int total_height = 630;
		int ListCenterX = offset_width + total_width / 2;
		int ListCenterY = offset_height + total_height / 2;
		UILayoutScrollList layoutList = new UILayoutScrollList(UILayer.LAYER_MIDDLE,
        UIDirection.VERTICAL,
        ListCenterX,
        ListCenterY,
        total_width,
        total_height,
        width,
        height,
        false,
        -13,
        false,
		true);
		GameObject obj = UIManager.Instance.CreateScrollList(layoutList, null, UISprite.Type.Sliced);
		scrollList = obj.GetComponent<UIScrollList> ();
		// The scroll list goes under animeRoot rather than menuRoot, and so do the buttons created
		// below.
		UIManager.RelateParentChild(animeRoot, obj);
		
        int iMax = strButtonID.Length;
		for(int i=0; i<iMax; i++) {
			
			//縦幅
			int deltaY = 106;
			//横幅
			int deltaX = 404;
			
			int boxHeight = 108;
			int boxWidth = 76;
			// Each button is 404 wide and 108 tall. Its centre sits at 76 + 202 = 278 across and
			// at 230 + 106·i + 54 down, so button 0 is at 284 and button 1 at 390, giving rows 106
			// apart.
			int boxX = boxWidth + deltaX/2;
			int boxY = offset_height + deltaY * i + boxHeight / 2;
			
			GameObject child = null;
					
			// The callback name is built from the index, so it lines up with ClickedMenuBtn_0 to
			// ClickedMenuBtn_3. A fifth entry in strButtonID would need a matching
			// ClickedMenuBtn_4.
			string cbk = "ClickedMenuBtn_" + i;
			UILayoutButton layoutbutton = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_00_00", 
        	                        this.gameObject, cbk, 
					                boxX, boxY,
        	                        deltaX, boxHeight, E_SE.CMN_CHOICE);
			layoutbutton.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			layoutbutton.EffectType = UIButtonEffect.EffectType.START;
			child = UIManager.Instance.CreateButton(layoutbutton, null, UISprite.Type.Simple);
			child.name = "" + i;
			UIManager.RelateParentChild(animeRoot, child);
			
			//テキスト
			int textX = 0;
			int textY = -2;
			string text = SysMsgManager.GetMsg(strButtonID[i]);
			int fontSize = 28;
			UILayoutLabel layoutLabel00 = new UILayoutLabel(UILayer.LAYER_MIDDLE, text, fontSize,
         				textX, textY);
			layoutLabel00.uiPivot = UIWidget.Pivot.Center;
			UIManager.Instance.CreateLabel(layoutLabel00, child);
		
			//次ページ用矢印スプライトの設定
			int ArrowX = - (deltaX / 2) + 4;
			int ArrowY = 0;

			UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "etc_mrk_menu_04",
			                                           ArrowX, ArrowY, false);
			layout.uiPivot = UIWidget.Pivot.Center;
			UIManager.Instance.CreateSprite(layout, child, UISprite.Type.Simple);
			scrollList.AddItem(child);
		}
		// With four buttons, CheckListScroll receives 4. That is within MAX_DISP_NUM, so scrolling
		// is switched off for the top list.
		scrollList.DispStart();
		CheckListScroll(iMax);
		
        //戻るボタン作成
		CreateBackBtn ("OnClickedBackButton", menuRoot);
		
		// Both list views are added once here and reused on every visit to their level.
		objSubList = gameObject.AddComponent<OtherMenuCommonListView>();
		objLinkList = gameObject.AddComponent<OtherMenuCommonListView>();
		
		// The screen starts hidden in the START state, and the first OnUpdate call opens it.
		menuRoot.SetActive(false);
		menuState = MenuBase.STATE.START;
	}
	
	/// <summary>
	/// Does nothing when ListNum is above MAX_DISP_NUM. Otherwise it disables dragging on the inner
	/// scroll view and hides both scrollbar sprites.
	/// </summary>
	private void CheckListScroll(int ListNum)
	{
		//表示件数が5以下ならスクロールバーを非表示に
		if (ListNum <= MAX_DISP_NUM) {
			
			//スクロールバーのアタッチはListViewに付いてくるスクロールビューと、Background、Foregroundの二つがあるが、
			//バーの検出方法が分からないのでListViewに付いているスクロールビューを無効にする事で回避
			
			//スクロールビュー非アクティブ
			Transform scrollView = scrollList.transform.FindChild ("ListView").FindChild ("ScrollView");
			if (scrollView != null) {
				UIScrollView UiScrollView = scrollView.gameObject.GetComponent<UIScrollView> (); 
				UiScrollView.enabled = false;
			}
			
			//スクロールバー（バックグラウンド）非アクティブ
			Transform scrollBarBg = scrollList.transform.FindChild ("scrollbar").FindChild ("Background");
			UISprite BackgroundSprite = scrollBarBg.gameObject.GetComponent<UISprite> ();
			BackgroundSprite.gameObject.SetActive (false);
			
			//スクロールバー（フォアグラウンド）非アクティブ
			Transform scrollBarFg = scrollList.transform.FindChild ("scrollbar").FindChild ("Foreground");
			UISprite ForegroundSprite = scrollBarFg.gameObject.GetComponent<UISprite> ();
			ForegroundSprite.gameObject.SetActive (false);
		}
	}
	
	//----------------------------------------
	//---------デリゲート登録系---------------
	//----------------------------------------
	private void OnClickedBackButton()
	{
		// Closes the whole screen only from the base level while in NORMAL. At the sub and link
		// levels this does nothing; stepping back there comes from the list views' CLOSE result,
		// handled in UpdateList. OnClose ends in CloseAnimeEnd.
		if ((menuState == MenuBase.STATE.NORMAL) &&
		    (eMenuState == E_TUTORIAL_MENU.E_TUTORIAL_BASE_START)) {
			OnClose(MenuBase.ANIME.INVALID, "CloseAnimeEnd");
		}
	}
	
	/// <summary>
	/// Fills eSysMsgSub and rebuilds objSubList for state 3 (lessons) or 4 (oni). For any state
	/// outside 3–4 it returns false and changes nothing. Its callers set eMenuState only on true,
	/// so the list is built before the state that polls it is entered.
	/// </summary>
	private bool SetUpSubMenuList(E_TUTORIAL_MENU eMenuType)
	{
		if (((int)eMenuType < (int)E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_START) ||
		    ((int)E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_END < (int)eMenuType)) {
			return false;
		}
		
		switch (eMenuType) {
			case E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_START:
				// Order matters here. CallbackLesson turns the clicked index into 5 + index, so
				// these seven entries must follow the lesson states SORTIEFLOW through TRAINING.
				eSysMsgSub = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_GATYA,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_FRIEND,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_TRAINING,
				};
				
				//リストを生成
				objSubList.OnCreate(SysMsgManager.GetMsg(strButtonID[0]), eSysMsgSub,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLesson), UILayer.LAYER_FRONT);
				break;
			case E_TUTORIAL_MENU.E_TUTORIAL_SUB_ONI:
				// CallbackOni maps index 0 to ONI_SMALL (12) and index 1 to ONI_LARGE (13), which
				// matches this order.
				eSysMsgSub = new E_SYS_MSG[] {
					E_SYS_MSG.DIC_TITLE_ONI_SMALL,
					E_SYS_MSG.DIC_TITLE_ONI_LARGE,
                };
				
				//リストを生成
				objSubList.OnCreate(SysMsgManager.GetMsg(strButtonID[1]), eSysMsgSub,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackOni), UILayer.LAYER_FRONT);
				break;

			default:
				break;
		}

		return true;
	}
    
    /// <summary>
    /// The clicked row becomes a third-level state; for example, index 1 gives 5 + 1 = 6, the
    /// battle lesson. The state only advances when SetUpLinkMenuList accepts the value, so a result
    /// outside 5–15 is ignored.
    /// </summary>
    void CallbackLesson(ushort index)
    {
		E_TUTORIAL_MENU newMenuType = (E_TUTORIAL_MENU)(E_TUTORIAL_MENU.E_TUTORIAL_LINK_START + index);

		if (SetUpLinkMenuList(newMenuType))
		{
			eMenuState = newMenuType;
        }
    }
    
    /// <summary>
    /// Same scheme, starting from 12: index 0 opens the small oni list and index 1 the large one.
    /// </summary>
    void CallbackOni(ushort index)
    {
		E_TUTORIAL_MENU newMenuType = (E_TUTORIAL_MENU)(E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_SMALL + index);

		if (SetUpLinkMenuList(newMenuType))
		{
			eMenuState = newMenuType;
        }
    }

	/// <summary>
	/// Builds eSysMsgLink and rebuilds objLinkList for one third-level state, with CallbackLinkBase
	/// as the row handler for every list. States outside 5–15 return false. Every value inside that
	/// range has a case, so the default branch is not reached from within it.
	/// </summary>
	private bool SetUpLinkMenuList(E_TUTORIAL_MENU eMenuType)
	{
		if (((int)eMenuType < (int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_START) ||
		    ((int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_END < (int)eMenuType)) {
			return false;
		}

		switch (eMenuType) {
			// LINK_START has the same value as LINK_LESSON_SORTIEFLOW (5), so this case is the
			// sortie-flow lesson page.
			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_START:	// サブから進んだ先の階層
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_TERRITORY,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_JOB,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_FRIENDSELECT,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW_SORTIE,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_SORTIEFLOW), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_BATTLE:
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_OUTLINE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_ORDER,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_TAMAHURI,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_HAYAHURI,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_CONTINUALATTACK,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_ATTRIBUTE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_SELECTENEMY,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE_MUSUHI,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_BATTLE), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_MITAMA:
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA_OUTLINE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA_FORMATION,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA_STRENGTHEN,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA_EVOLUTION,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA_EXCHANGE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA_MITAMADICTIONARY,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_MITAMA), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_GATYA:
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_GATYA_FRIENDGATYA,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_GATYA_HOUGYOKUGATYA,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_GATYA), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_FRIEND:
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_FRIEND_OUTLINE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_FRIEND_LIST,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_FRIEND_CONSENT,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_FRIEND), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_STATUS:
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS_LEVEL,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS_HAKU,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS_HOUGYOKU,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS_ACTIONPOINT,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS_MITAMACOST,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS_FRIENDPOINT,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_STATUS), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_TRAINING:
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_TRAINING_OUTLINE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_TRAINING_BATTLE,
					E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_TRAINING_RESULT,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_LESSON_TRAINING), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_WORD:
				eSysMsgLink = new E_SYS_MSG[] {
					E_SYS_MSG.CMD_SONOTA_WORD_IKAI,
					E_SYS_MSG.CMD_SONOTA_WORD_UTAKATA,
					E_SYS_MSG.CMD_SONOTA_WORD_OOMAGADOKI,
					E_SYS_MSG.CMD_SONOTA_WORD_ONI,
					E_SYS_MSG.CMD_SONOTA_WORD_ONIWOUTSUONI,
					E_SYS_MSG.CMD_SONOTA_WORD_KAMIGAKINOMIKO,
					E_SYS_MSG.CMD_SONOTA_WORD_KINGANYOTSUME,
					E_SYS_MSG.CMD_SONOTA_WORD_KEKKAI,
					E_SYS_MSG.CMD_SONOTA_WORD_KEKKAISHI,
					E_SYS_MSG.CMD_SONOTA_WORD_SYOUKI,
					E_SYS_MSG.CMD_SONOTA_WORD_SINBOKU,
					E_SYS_MSG.CMD_SONOTA_WORD_TAMAFURI,
					E_SYS_MSG.CMD_SONOTA_WORD_TENKO,
					E_SYS_MSG.CMD_SONOTA_WORD_NAKATSUKUNI,
					E_SYS_MSG.CMD_SONOTA_WORD_HAKU,
					E_SYS_MSG.CMD_SONOTA_WORD_MITAMA,
					E_SYS_MSG.CMD_SONOTA_WORD_MUSUHI,
					E_SYS_MSG.CMD_SONOTA_WORD_MONONOFU_0,
					E_SYS_MSG.CMD_SONOTA_WORD_MONONOFU_1,
					E_SYS_MSG.CMD_SONOTA_WORD_REIZAN,
					E_SYS_MSG.CMD_SONOTA_WORD_RYOIKI,
				};
				objLinkList.OnCreate(SysMsgManager.GetMsg(strButtonID[2]), eSysMsgLink, 
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;
			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_LARGE:
                // The folder list is emptied before the utility fills it through ref, so each
                // visit starts from a blank list that matches the new eSysMsgLink.
                listOniDicFolderLarge.Clear();
                OtherMenuUtil.CheckUnlockLargeOniDic(ref eSysMsgLink, ref listOniDicFolderLarge, eSysMsgBaseL);
				//リストを生成
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.DIC_TITLE_ONI_LARGE), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;
			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_SMALL:
                listOniDicFolderSmall.Clear();
				OtherMenuUtil.CheckUnlockSmallOniDic(ref eSysMsgLink, ref listOniDicFolderSmall, eSysMsgBaseS);
				//リストを生成
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.DIC_TITLE_ONI_SMALL), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;

			case E_TUTORIAL_MENU.E_TUTORIAL_LINK_SYNOPSIS:
                // Lists the unlocked synopses and then the next one as a new entry; with 2
                // unlocked, the entries are 0, 1 and 2. The count must be at most 5 so that the
                // extra lookup stays inside the six-entry table.
                List<E_SYS_MSG> enumList = new List<E_SYS_MSG>();
                unUnlockedSynopsis = OtherMenuUtil.unGetUnlockedSynopsisIndex(ref listOutlineFolder);
                for (uint i = 0; i < unUnlockedSynopsis; i++)
                {
                    enumList.Add(eSysMsgBaseSynopSis[i]);
                }
                enumList.Add(eSysMsgBaseSynopSis[unUnlockedSynopsis]);//NEW追加
                eSysMsgLink = enumList.ToArray();
				//リストを生成
				objLinkList.OnCreate(SysMsgManager.GetMsg(E_SYS_MSG.CMD_SONOTA_TUTORIAL_STORY), eSysMsgLink,
					new OtherMenuCommonListView.CommonListViewCallbackFunc(CallbackLinkBase), UILayer.LAYER_FRONT);
				break;
			default:
				break;
		}
		
		return true;
	}
	
	/// <summary>
	/// Top button 0 opens the lesson sub list. The state changes only after the list has been
	/// built.
	/// </summary>
	private void ClickedMenuBtn_0()
	{

		if (SetUpSubMenuList(E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_START))
		{
			eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_SUB_KIND_START;
        }
	}
	
	/// <summary>
	/// Top button 1 opens the oni sub list, with the same build-then-switch order.
	/// </summary>
	private void ClickedMenuBtn_1()
	{

		if(SetUpSubMenuList(E_TUTORIAL_MENU.E_TUTORIAL_SUB_ONI))
		{
			eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_SUB_ONI;
        }
	}

	/// <summary>
	/// Buttons 2 and 3 skip the second level and go straight to the word and synopsis pages. This
	/// is why IsLinkMenuWithSubMenu leaves those pages out.
	/// </summary>
	private void ClickedMenuBtn_2()
	{
		if(SetUpLinkMenuList(E_TUTORIAL_MENU.E_TUTORIAL_LINK_WORD))
		{
			eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_LINK_WORD;
        }
	}

	private void ClickedMenuBtn_3()
	{
		if(SetUpLinkMenuList(E_TUTORIAL_MENU.E_TUTORIAL_LINK_SYNOPSIS))
		{
			eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_LINK_SYNOPSIS;
        }
	}

	//----------------------------------------
	// リンクのコールバック
    private void CallbackLinkBase(ushort unIdx)
    {
		// Opens a web view dialog for the clicked row, choosing the URL by the current third-level
		// state. The length check applies only to the word and lesson pages. For the oni and
		// synopsis pages the index goes straight into their folder lists.
		if ((eMenuState != E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_LARGE) && 
			(eMenuState != E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_SMALL) &&
			(eMenuState != E_TUTORIAL_MENU.E_TUTORIAL_LINK_SYNOPSIS) &&
			(unIdx > eSysMsgLink.Length)) {
			Debug.Log ("Invalid Param in CallBackLinkBase\n\n");
			return;
		}
		
	    // Word rows use the dictionary URL type, with the clicked row as the last argument.
	    if (E_TUTORIAL_MENU.E_TUTORIAL_LINK_WORD == eMenuState)
	    {
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_DIC, 2, unIdx), SysMsgManager.GetMsg(eSysMsgLink[unIdx]), null, null, UILayer.LAYER_FRONT, true);
	    }
		else if (((int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_SORTIEFLOW <= (int)eMenuState) &&
				((int)eMenuState <= (int)E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_TRAINING))
		{
			// Lesson states map to a 0-based lesson number: battle (6) gives 6 - 5 = 1 and
			// training (11) gives 6. That number and the row together select the lecture URL.
			uint subMenuIdx = (uint)eMenuState - (uint)E_TUTORIAL_MENU.E_TUTORIAL_LINK_LESSON_SORTIEFLOW;
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_LECTURE, subMenuIdx, unIdx), SysMsgManager.GetMsg(eSysMsgLink[unIdx]), null, null, UILayer.LAYER_FRONT, true);
		}
		else if (eMenuState == E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_SMALL)
		{
            // An oni row looks up its folder with the same index as its title. This relies on the
            // two lists having been built together in SetUpLinkMenuList.
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getDicURLString(WebViewManager.E_DIC_TYPE.e_START, listOniDicFolderSmall[(int)unIdx], false), SysMsgManager.GetMsg(eSysMsgLink[unIdx]), null, null, UILayer.LAYER_FRONT, true);
		}
		else if (eMenuState == E_TUTORIAL_MENU.E_TUTORIAL_LINK_ONI_LARGE)
		{
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getDicURLString(WebViewManager.E_DIC_TYPE.e_DIC_TYPE_ONI_LARGE, listOniDicFolderLarge[(int)unIdx], false), SysMsgManager.GetMsg(eSysMsgLink[unIdx]), null, null, UILayer.LAYER_FRONT, true);
		}
		else if (eMenuState == E_TUTORIAL_MENU.E_TUTORIAL_LINK_SYNOPSIS)
		{
            // The last argument is true for unlocked synopses and false for the extra new entry at
            // index unUnlockedSynopsis. The title is read from the base table, whose first entries
            // match eSysMsgLink.
            UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getDicURLString(WebViewManager.E_DIC_TYPE.e_DIC_TYPE_SYNOPSIS, listOutlineFolder[(int)unIdx], (unIdx < unUnlockedSynopsis)), SysMsgManager.GetMsg(eSysMsgBaseSynopSis[unIdx]), null, null, UILayer.LAYER_FRONT, true);
		}
    }

	void CallbackFunc(ConfirmDialog.E_BTN btn) {}

	/// <summary>
	/// Runs only in NORMAL. While a sub or link list is active, it hides the top-level screen and
	/// polls that list. When the list reports CLOSE, control steps back one level.
	/// </summary>
	void UpdateList()
	{
		MenuBase.RETCODE retMenu;
		
		if(IsSubMenu()) {
			if (menuRoot.activeSelf) {
				menuRoot.SetActive(false);
			}
			retMenu = objSubList.OnUpdate();
			if (retMenu == MenuBase.RETCODE.CLOSE ) {
				menuRoot.SetActive(true);
				// Closing a sub list always returns to the base level and shows the top screen
				// again.
				eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_BASE_START;
				objSubList.DeactiveMenu();
			}
		}
		else if(IsLinkMenu()) {
			if (menuRoot.activeSelf) {
				menuRoot.SetActive(false);
			}
			// Under a link list the sub list stays built but hidden, so closing the link list can
			// show it again without rebuilding it.
			objSubList.SetMenuRootActive(false);
			retMenu = objLinkList.OnUpdate();
			if (retMenu == MenuBase.RETCODE.CLOSE ) {
                // Lessons and oni return to their sub list (3 or 4) through eGetReturnSubMenu;
                // word and synopsis return to the base level.
                if (IsLinkMenuWithSubMenu())
                {
                    objSubList.SetMenuRootActive(true);
                    eMenuState = eGetReturnSubMenu(eMenuState);
                }
                else
                {
                    menuRoot.SetActive(true);
                    eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_BASE_START;
                }
				// The link view is deactivated in both cases and is rebuilt by SetUpLinkMenuList
				// on the next visit.
				objLinkList.DeactiveMenu();
			}
		}
	}
	
	/// <summary>
	/// Puts the screen back to START and hides it, so the next OnUpdate reopens it at the base
	/// level.
	/// </summary>
	public override void DeactiveMenu()	//ゲームメニュー用
	{
		menuState = MenuBase.STATE.START;
		
		menuRoot.SetActive(false);
	}
	
	/// <summary>
	/// End of the close animation started by OnClickedBackButton. It re-enables UI events and sets
	/// CLOSE, which OnUpdate then reports to its caller.
	/// </summary>
	protected override void CloseAnimeEnd() {
		UIManager.SetEventNotification(true);
		menuState = MenuBase.STATE.CLOSE;
	}
		
	public override void OnOpen(MenuBase.ANIME anime = MenuBase.ANIME.START)
	{
		base.OnOpen(anime);
		
		// Every open starts at the base level, whatever level was showing before.
		eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_BASE_START;
	}
	
	//----------------------------------------
	// 表示アップデート処理
	//----------------------------------------
	public MenuBase.RETCODE OnUpdate()
	{
		// Returns START while the menu is opening or in use, and returns CLOSE only after
		// CloseAnimeEnd has run. In CLOSE the level is also reset to NONE.
		MenuBase.RETCODE retCode = MenuBase.RETCODE.START;
		

		// START reopens the menu through OnOpen, and NORMAL hands control to UpdateList. Any other
		// state returns START and does nothing.
		switch(menuState){
		case MenuBase.STATE.START:
			OnOpen(MenuBase.ANIME.START);
			eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_BASE_START;
			break;
		case MenuBase.STATE.NORMAL:
			UpdateList();
			break;
				//アニメーション待ち
		case MenuBase.STATE.CLOSE:
			retCode = MenuBase.RETCODE.CLOSE;
			eMenuState = E_TUTORIAL_MENU.E_TUTORIAL_NONE;			
			break;
		default:
			break;
		}

		return retCode;
	}
}
