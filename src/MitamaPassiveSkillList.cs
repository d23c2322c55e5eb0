/*
 * Builds a modal window that lists one mitama's passive skills. The window has a dimming mask, a
 * frame with a title, one panel per skill and a close button. OnCreate stores its arguments and
 * then runs the build steps in a fixed order. DecidePutInfo creates menuRoot and animeRoot, which
 * later steps attach to. CreateBase sets topLeftPos, which the skill list uses for placement.
 * Window height depends on the skill count, capped at MAX_DISP_NUM. Above that cap the panels go
 * into a vertical scroll list. When OnUpdate sees menuState CLOSE, DeactiveMenu fires the close
 * callback and destroys the window.
 */
using UnityEngine;
using System;

public class MitamaPassiveSkillList : MenuBase
{
	/// <summary>
	/// Above this many skills, the panels go into a scroll list. GetWindowHeight also caps the
	/// frame at this count.
	/// </summary>
	private const int MAX_DISP_NUM = 5;

	private UILayer	 layer = UILayer.INVALID_LAYER;
	private int mitamaID;
	/// <summary>
	/// The first awakeCount skills get an awakened icon, and the rest get the unawakened icon.
	/// </summary>
	private uint awakeCount;
	/// <summary>
	/// Top-left corner of the window. CreateBase fills it in, and CreatePassiveSkillList and the
	/// title layout read its y value.
	/// </summary>
	private POINTS16 topLeftPos = new POINTS16();

	/// <summary>
	/// Invoked once from DeactiveMenu, then cleared.
	/// </summary>
	private FinishCloseAnimationCallbackFunc finishCloseAnimationCallbackFunc;

    /// <summary>
    /// The base-class entry point only logs an error and builds nothing. The window is built only
    /// through the overload that takes a mitama ID.
    /// </summary>
    public override void OnCreate (string title, UILayer lyr= UILayer.LAYER_FRONT)
    {
        Debug.LogError("MitamaPassiveSkillMenu");
    }

	// 完全初期化
	public bool OnCreate(int _mitamaID, uint _awakeCount, UILayer lyr = UILayer.LAYER_FRONT, FinishCloseAnimationCallbackFunc func = null)
	{
		// An existing menuRoot means the window is already built. Returning false stops a second
		// set of widgets from being created.
		if( menuRoot != null )
		{
			return false;
		}

		mitamaID = _mitamaID;
		awakeCount = _awakeCount;
		layer = lyr;
		finishCloseAnimationCallbackFunc = func;

		// Must run first: it creates menuRoot and animeRoot, which every later Create step uses as
		// a parent.
		DecidePutInfo(string.Empty, lyr);
		CreateMask();
		// CreateBase must precede CreatePassiveSkillList, because it sets topLeftPos.y, which
		// positions every skill panel.
		CreateBase();
		CreatePassiveSkillList();
		CreateCloseBtn();

		return true;
	}

	private void CreateMask()
	{
		UIManager uiMgr = UIManager.Instance;
		// The mask is centred on the screen at twice its size, so it covers the whole screen. For
		// width W, the centre is W/2 and the mask is 2W wide.
		int maskPosX = uiMgr.ImageWidth / 2;
		int maskPosY = uiMgr.ImageHeight / 2;
		int maskWidth = uiMgr.ImageWidth * 2;
		int maskHeight = uiMgr.ImageHeight * 2;
		UILayoutActiveSprite maskLayout = new UILayoutActiveSprite( layer, "fadeMask", 
		                                                            maskPosX, maskPosY,
		                                                            maskWidth, maskHeight );
		maskLayout.uiAtlas = UIManager.Instance.UICommonAtlas;

		GameObject maskObj = UIManager.Instance.CreateActiveSprite( maskLayout, null, UISprite.Type.Sliced );
		UISprite maskSprite = maskObj.GetComponent<UISprite>();
		maskSprite.color = Color.black;
		maskSprite.alpha = UIManager.Instance.DisableMaskAlpha;
		// The mask goes under menuRoot and not animeRoot, so it stays outside the animated window
		// content.
		UIManager.RelateParentChild( menuRoot, maskObj, false );
	}

	private void CreateBase()
	{
		UIManager uiMgr = UIManager.Instance;
		int centerPosX = uiMgr.ImageWidth / 2;
		// The window is centred vertically at 487 and is 508 wide. Its height comes from the skill
		// count.
		int originY = 487;
		int modalWidth = 508;
		int modalHeight = GetWindowHeight();
		this.topLeftPos.x = 15;
		// Top edge equals the centre minus half the height. Example: 3 skills give a height of
		// 634, so topLeftPos.y = 487 - 317 = 170.
		this.topLeftPos.y = (short)( originY - (int)( modalHeight / 2 ) );

		// モーダル
		UILayoutSprite modalLayout = new UILayoutSprite( layer, "com_win_hanyou_01",
		                                                 centerPosX, originY, 
		                                                 modalWidth, modalHeight,
		                                                 true ); 
		GameObject modalObj 
			= UIManager.Instance.CreateSprite( modalLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, modalObj, false );

		// タイトルバー
		int titleBarPosX = 36;
		// The title bar hangs 25 below the window top and uses a top-left pivot. The title label
		// sits at top + 47, near the bar's vertical middle.
		int titleBarPosY = this.topLeftPos.y + 25;
		int titleBarWidth = 466;
		int titleBarHeight = 44; 
		UILayoutSprite titleBarLayout = new UILayoutSprite( layer, "com_win_hanyou_midasi_01",
		                                                    titleBarPosX, titleBarPosY, 
		                                                    titleBarWidth, titleBarHeight,
		                                                    true ); 
		titleBarLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject titleBarObj
			= UIManager.Instance.CreateSprite( titleBarLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, titleBarObj, false );

		// タイトル
		int titlePosX = 269;
		int titlePosY = this.topLeftPos.y + 47;
		UILayoutLabel titleLayout = new UILayoutLabel ( 
			                                                layer, 
															SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_PASSIVE_SKILL_LIST_TITLE), 
			                                                28, 
			                                                titlePosX, 
															titlePosY);
		
		GameObject titleObj = UIManager.Instance.CreateLabel( titleLayout, null );
		UILabel titleLabel = titleObj.GetComponent<UILabel>();
		titleLabel.color = UIManager.GetColorFromRGB(172, 40, 0);
		UIManager.RelateParentChild( animeRoot, titleObj, false );
	}

	/// <summary>
	/// Creates one panel per passive skill, stacked 150 apart from 84 below the window top. Each
	/// panel holds a background, a decorative strip, an icon, the skill name and a multi-line
	/// description. With more than MAX_DISP_NUM skills, the panels are also added to a scroll list,
	/// which is started once all panels are in.
	/// </summary>
	private void CreatePassiveSkillList()
	{
		// 分身の持っているパッシブスキルの数
		int passiveSkillNum = MitamaUtil.GetMitamaPassiveSkillNum(this.mitamaID);

		UIScrollList scrollList = null;
		// Example: 6 skills exceed the limit of 5, so a scroll list is made. With 5 or fewer, the
		// panels stay directly under animeRoot.
		bool scrollFlg = passiveSkillNum > MitamaPassiveSkillList.MAX_DISP_NUM;

		// スクロールリストが必要か
		if( scrollFlg == true )
		{
			// UI系のリストは左上が原点
			int listWidth = 507;
			int listHeight = 752;
			// The list positions are centres, computed from the top-left corner plus half the
			// size. Example: x = 15 + 253 = 268.
			int scrollListPosX = 15 + (int)( listWidth / 2 );
			int scrollListPosY = this.topLeftPos.y + 84 + (int)( listHeight / 2 );
			UILayoutScrollList layoutScrollList 
				= new UILayoutScrollList ( 
				                          layer,
				                          UIDirection.VERTICAL,
				                          scrollListPosX, 
				                          scrollListPosY,
				                          listWidth,
				                          listHeight,
				                          442,
				                          152,
				                          false,
				                          -23,
				                          false,
				                          true );
			GameObject scrollObj = UIManager.Instance.CreateScrollList( layoutScrollList, null, UISprite.Type.Simple );
			scrollList = scrollObj.GetComponent<UIScrollList>();
			UIManager.RelateParentChild( animeRoot, scrollObj, false );
		}

		// With zero skills the loop does not run, and only the empty frame and the close button
		// are shown.
		for( int i = 0; i < passiveSkillNum; i++ )
		{ 
			// Vertical step between panels. It is smaller than the 152 panel height, so
			// neighbouring panels overlap by 2.
			int offsetY = 150;
			GameObject passiveSkillObj = null;

			// パッシブスキルID
			int passiveSkillID 
				= DataManager.GetArrayMitama().GetPassiveSkillID(mitamaID, i);

			// スキル背景
			int bgPosX = 45 + (int)( 442 / 2 );
			// Example: panel 2 with top 170 is centred at y = 84 + 170 + 300 + 76 = 630, and at x
			// = 45 + 221 = 266.
			int bgPosY = 84 + this.topLeftPos.y + offsetY * i + (int)( 152 / 2 ); 
			UILayoutSprite bgLayout = new UILayoutSprite( layer, "com_win_skill2",
			                                              bgPosX, bgPosY, 
			                                              442, 152,
			                                              true ); 
			passiveSkillObj 
				= UIManager.Instance.CreateSprite( bgLayout, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( animeRoot, passiveSkillObj, false );

			// たまふり画像
			int tamahuriPosX = 84;
			int tamahuriPosY = 84 + 23 + this.topLeftPos.y + offsetY * i; 
			UILayoutSprite tamahuriLayout = new UILayoutSprite( layer, "com_win_tamafuri",
			                                                    tamahuriPosX, tamahuriPosY, 
			                                                    374, 28,
			                                                    true ); 
			tamahuriLayout.uiPivot = UIWidget.Pivot.TopLeft;							    										
			GameObject tamahuriObj 
				= UIManager.Instance.CreateSprite( tamahuriLayout, null, UISprite.Type.Sliced );
			// The strip, name, icon and description are all parented to the panel background, so
			// they move with it when the panel is added to the scroll list.
			UIManager.RelateParentChild( passiveSkillObj, tamahuriObj, false );

			// パッシブスキル名
			int passiveSkillNamePosX = 100;
			int passiveSkillNamePosY = 121 + this.topLeftPos.y + offsetY * i; 
			string passiveSkillName = DataManager.GetArrayPassiveSkill().GetName( passiveSkillID );
			UILayoutLabel passiveSkillNameLayout = new UILayoutLabel ( layer, passiveSkillName, 20, passiveSkillNamePosX, passiveSkillNamePosY );
			passiveSkillNameLayout.uiPivot = UIWidget.Pivot.Left;

			GameObject passiveSkillNameObj = UIManager.Instance.CreateLabel( passiveSkillNameLayout, null );
			UILabel passiveSkillNameLabel = passiveSkillNameObj.GetComponent<UILabel>();
			passiveSkillNameLabel.color = UIManager.GetColorFromRGB(255, 192, 0);
			UIManager.RelateParentChild( passiveSkillObj, passiveSkillNameObj, false );

			// アイコン
			int iconPosX = 66;
			int iconPosY = 103 + this.topLeftPos.y + offsetY * i; 
			int iconWidth = 38;
			int iconHeight = 38;
			string iconResName = string.Empty;
			// Example: with awakeCount 2 and 3 skills, panels 0 and 1 take the awakened branch and
			// panel 2 gets icon _01.
			if( i < (long)awakeCount )
			{
				// 覚醒フラグON
				if( MitamaUtil.IsAwakeAllPassiveSkill( mitamaID, (int)awakeCount ) == true )
				{
					iconResName = "com_prt_icon_skill_02";
				}
				else
				{
					iconResName = "com_prt_icon_skill_00";
				}
			}
			else
			{
				// 覚醒フラグOFF
				iconResName = "com_prt_icon_skill_01";
			}
			UILayoutSprite iconLayout = new UILayoutSprite( layer, iconResName,
			                                                iconPosX, iconPosY, 
			                                                iconWidth, iconHeight,
			                                                true ); 
			iconLayout.uiPivot = UIWidget.Pivot.TopLeft;							    										
			GameObject iconObj 
				= UIManager.Instance.CreateSprite( iconLayout, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( passiveSkillObj, iconObj, false );

			// データブックからパッシブスキルの説明文を取得
			int passiveSkillExpPosX = 100;
			int passiveSkillExpPosY = 143 + this.topLeftPos.y + offsetY * i; 
			string passiveSkillExp = DataManager.GetArrayPassiveSkill().GetExplanation(passiveSkillID);
			// The description may come back as several labels, one per line at 24 spacing. Each
			// label is reparented to the panel.
			UILabel[] passiveSkillExpLabel 
				= UIManager.Instance.CreateMultiColumnString( layer, passiveSkillExp,
				                                              20, passiveSkillExpPosX, passiveSkillExpPosY,
				                                              24 );
			for( int j = 0; j < passiveSkillExpLabel.Length; j++ )
			{
				UIManager.RelateParentChild( passiveSkillObj, passiveSkillExpLabel[j].gameObject, false );
			}

			// リストに追加
			if( scrollFlg == true )
			{
				// Only in the scroll case are panels handed to the scroll list. scrollList is null
				// otherwise, so this guard is required.
				scrollList.AddItem( passiveSkillObj );
			}
		}
		
		// スクロールリストが必要か
		if( scrollFlg == true )
		{
			// Called once after all items are added, which starts the scroll list's display.
			scrollList.DispStart();
		}
	}

	private void CreateCloseBtn()
	{
		GameObject closeBtn = null;
		int closeBtnPosX = 270;
		// Places the button 51 above the window's bottom edge, where the bottom edge is the centre
		// 487 plus half the height.
		int closeBtnPosY = 487 + GetWindowHeight() / 2 - 51;
		int closeBtnWidth = 156;
		int closeBtnHeight = 64;
		// The button is bound to this object by the method name string, so renaming
		// PushMitamaPassiveSkillCloseBtn requires changing it here too.
		UILayoutButton closeBtnLayout = new UILayoutButton( layer, "com_btn_ys_00", gameObject, "PushMitamaPassiveSkillCloseBtn", 
		                                                    closeBtnPosX, closeBtnPosY, closeBtnWidth, closeBtnHeight ,
		                                                    E_SE.CMN_CHOICE);
		closeBtnLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
		closeBtn = UIManager.Instance.CreateButton( closeBtnLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, closeBtn, false );
		
		UILayoutLabel closeBtnLabelLayout 
			= new UILayoutLabel ( layer, 
			                     SysMsgManager.GetMsg(E_SYS_MSG.BTN_CLOSE), 
			                     28, 
			                     closeBtnPosX, 
			                     closeBtnPosY, 

								UILabelEffect.OUTLINE, 
								Color.black );
		
		// The label shares the button's position and is parented to it, so it renders over the
		// button.
		GameObject closeBtnLabelObj = UIManager.Instance.CreateLabel( closeBtnLabelLayout, null );
		UILabel closeBtnLabel = closeBtnLabelObj.GetComponent<UILabel>();
		closeBtnLabel.color = Color.white;
		UIManager.RelateParentChild( closeBtn, closeBtnLabelObj, false );
	}
	
	/// <summary>
	/// Height = 126 + 208 + (n - 1) × 150, with n capped at MAX_DISP_NUM. Example: 1 skill gives
	/// 334, 5 or more give 934, and 0 skills give 184.
	/// </summary>
	private int GetWindowHeight()
	{
		int windowHeight = 0;
		int passiveSkillNum = Mathf.Min( MitamaUtil.GetMitamaPassiveSkillNum(this.mitamaID), MitamaPassiveSkillList.MAX_DISP_NUM );
		windowHeight = 126 + 208 + ( passiveSkillNum - 1 ) * 150;
		return windowHeight;
	}

	private void PushMitamaPassiveSkillCloseBtn()
	{
		// Starts the close sequence. DeactiveMenu runs later, when OnUpdate finds menuState set to
		// CLOSE.
		OnClose( ANIME.INVALID, "CloseAnimeEnd" );
	}

	/// <summary>
	/// Creates menuRoot at the screen centre with its own UIPanel one depth above its widget, then
	/// animeRoot as its child. Every other widget in the window is parented to one of these two.
	/// </summary>
	protected override void DecidePutInfo(string title, UILayer lyr)
	{
		UIManager uiMgr = UIManager.Instance;
		
		UILayoutBase baseLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMgr.ImageWidth / 2, uiMgr.ImageHeight / 2, 4, 4);
		baseLayout.uiPivot = UIWidget.Pivot.Center;
		menuRoot = uiMgr.CreateUIWidget(baseLayout, null);
		menuRoot.name = "MitamaPassiveSkillList";
		UIWidget widget = menuRoot.GetComponent<UIWidget>();
		UIPanel panel = menuRoot.AddComponent<UIPanel>();
		panel.depth = (int)widget.depth + 1;

		UILayoutBase animeLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4);
		animeLayout.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiMgr.CreateUIWidget(animeLayout, menuRoot);
		animeRoot.name = "MenuWindowRoot";
		
		SetDefaultTransform();
	}
	
	/// <summary>
	/// Fires the callback before base.DeactiveMenu and then destroys menuRoot. Clearing the field
	/// first means a repeated call will not fire it again.
	/// </summary>
	public override void DeactiveMenu()
	{
		if( finishCloseAnimationCallbackFunc != null )
		{
			finishCloseAnimationCallbackFunc();
		}

		finishCloseAnimationCallbackFunc = null;

		base.DeactiveMenu();
		
		Destroy(menuRoot);
	}

	// リターンコードを返す
    public RETCODE OnUpdate ()
    {
        // The return value is always RETCODE.START. Only the side effect of closing varies.
        RETCODE result = RETCODE.START;
        STATE status = menuState;

        switch ( status )
        {
            // Each call made while the state is CLOSE calls DeactiveMenu. The cleared callback
            // keeps repeat calls from firing it again.
            case STATE.CLOSE:
                DeactiveMenu();
                break;
            default:
                break;
        }

        return result;
    }

    /// <summary>
    /// Signature of the callback that DeactiveMenu invokes once the window closes.
    /// </summary>
    public delegate void FinishCloseAnimationCallbackFunc();
}
