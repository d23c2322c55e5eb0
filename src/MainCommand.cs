/*
 * Builds and runs the bar of six main-menu command buttons along the bottom of the screen.
 * Initialize creates a root object, then InitLayout lays out each slot's background, button, title
 * sprite and optional badges, and greys out commands that IsSelectableCommand rejects for the
 * tutorial or training state. Initialize must run first, because every other member reads the
 * arrays and objects it fills. OnUpdate then refreshes the gacha draw-count badge and the Menu "!"
 * badge from player data, and Show, Hide and SetButtonEnable toggle visibility and input. Taps
 * reach the ClickedCmd_N methods by event name, and each handler checks and sets the scene
 * manager's waiting flag before it requests a scene change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// メインメニューコマンドクラス.
/// </summary>
public class MainCommand : MonoBehaviour
{
	/// <summary>
	/// Each value is an array index, the slot's horizontal position and the two-digit suffix in
	/// sprite and event names, so reordering values moves buttons and swaps their art; NUM is the
	/// count (6) that sizes arrays and loops.
	/// </summary>
	public enum eMainCommand
	{
		JOB = 0,
		MITAMA,
		SHOP,
		GACHA,
		TRAINING,
		MENU,
		NUM
	}

	/// <summary>
	/// 右上数値描画オブジェクト.
	/// </summary>
	private GameObject objGachaDrawParamBase;
	/// <summary>
	/// Badge base for the Menu button's "!" marker, created in CreateParamNum and shown or hidden
	/// by UpdateParam.
	/// </summary>
	private GameObject objFriendRequestParamBase;

	/// <summary>
	/// 右上数値テキスト.
	/// </summary>
	private UILabel gachaDrawNumLabel;

	/// <summary>
	/// Indexed by eMainCommand and filled only by InitLayout; SetCommandEnable indexes it without
	/// null checks, so it needs Initialize to have run.
	/// </summary>
	private GameObject[] m_btnCmd = new GameObject[(int)eMainCommand.NUM];
	private GameObject[] m_sprCmdTitle = new GameObject[(int)eMainCommand.NUM];
	
	/// <summary>
	/// Every button is reparented under this root, so destroying it in OnDestroy removes the whole
	/// bar.
	/// </summary>
	private GameObject mainCmdRootObject;

	/// <summary>
	/// These three hold the gacha label's normal local scale and position and the marker position;
	/// UpdateParam switches between them for counts above 99.
	/// </summary>
	private Vector3 paramDefScale = Vector3.one;
	private Vector3 paramDefPos = Vector3.zero;
	private Vector3 paramPlusDefPos = Vector3.zero;

	/// <summary>
	/// Maps the current scene to the slot drawn with the highlighted "_f" sprites; a scene not
	/// listed gives index -1, so no slot is highlighted.
	/// </summary>
	Dictionary<SceneType, int> sceneIndex = new Dictionary<SceneType, int>()
	{
		{SceneType.ST_AREA, (int)eMainCommand.JOB},
		{SceneType.ST_MITAMA, (int)eMainCommand.MITAMA},
		{SceneType.ST_SHOP, (int)eMainCommand.SHOP},
		{SceneType.ST_GACHA, (int)eMainCommand.GACHA},
		{SceneType.ST_RECEPTION, (int)eMainCommand.TRAINING},
		{SceneType.ST_OTHER_MENU, (int)eMainCommand.MENU},
	};


	// チュートリアルマスク
	private StencilMask m_maskTutorial = null;
	/// <summary>
	/// Added as a component only by the two tutorial steps handled in CreateTutorialMask.
	/// </summary>
	private TutorialArrow tutorialArrow = null;

	/// <summary>
	/// メインコマンド操作不能の際のマスク
	/// </summary>
	private GameObject disableButtonMask = null;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize()
	{
		// Created before InitLayout because the layout reparents each button into it.
		mainCmdRootObject = new GameObject("MainCommand");
		InitLayout();
		if (TutorialManager.IsTutorial())
		{
			CreateTutorialMask();
		}

		// Built on every Initialize but kept inactive until SetButtonEnable(false).
		CreateDisableButtonMask();
	}

	/// <summary>
	/// メインコマンド操作不能の際のマスクを作る
	/// </summary>
	private void CreateDisableButtonMask()
	{
		// Covers the command bar with a small margin: x -2, width 544, y 858, height 104, against
		// six 90x100 slots starting at (0, 860) that span 540 wide.
		RECTS16 mainCmdRect = new RECTS16((short)(-2), (short)858, (short)544, (short)104);

		// The box is placed by its centre: x = -2 + 544/2 = 270, y = 858 + 104/2 = 910.
		UILayoutCollisionBox layout = new UILayoutCollisionBox(UILayer.LAYER_FRONT, mainCmdRect.x + mainCmdRect.w / 2, mainCmdRect.y + mainCmdRect.h / 2, mainCmdRect.w, mainCmdRect.h);

		layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		
		disableButtonMask = UIManager.Instance.CreateCollisionBox(layout, null);
		disableButtonMask.SetActive(false);
	}

	/// <summary>
	/// Slots are 90 wide and 100 high, laid left to right from (0, 860); with bCenter the x and y
	/// give the slot centre, otherwise its top-left. Example: GACHA (3) centred is x = 45 + 3*90 =
	/// 315, y = 910; uncentred it is (270, 860).
	/// </summary>
	private RECTS16 GetCommandRect(eMainCommand eCommand, bool bCenter = true)
	{
		short menuIconWidth = 90;
		short menuIconHeight = 100;
		POINTS16 menuStartPoint = new POINTS16(0, 860);
		if (bCenter)
		{
			menuStartPoint.x += (short)(menuIconWidth / 2);
			menuStartPoint.y += (short)(menuIconHeight / 2);
		}
		RECTS16 menuIconRect = new RECTS16()
		{
			x = (short)(menuStartPoint.x + (short)eCommand * menuIconWidth),
			y = menuStartPoint.y,
			w = menuIconWidth,
			h = menuIconHeight
		};

		return menuIconRect;
	}

	/// <summary>
	/// レイアウト初期化
	/// </summary>
	private void InitLayout()
	{
		string[] cmdButtonName = new string[]{
			"QuestButton",
			"MitamaButton",
			"ShopButton",
			"GachaButton",
			"TrainingButton",
			"MenuButton"
		};

		//背景
		//TopLeft原点で配置
		SceneType nowScene = SceneManager.Instance.NowScene;
		int currentSceneIndex = sceneIndex.ContainsKey(nowScene) ? sceneIndex[nowScene] : -1;

		bool originInTopLeft = true;
		for (int i = 0; i < (int)eMainCommand.NUM; i++)
		{
			// Uses the centred rect, so x and y are the slot centre.
			RECTS16 mainCmdRect = GetCommandRect((eMainCommand)i, true);
			// The "_f" sprite variants mark the slot of the current scene.
			string spriteName = currentSceneIndex == i ? "com_menu_f" : "com_menu";
			UILayoutSprite menuBg = new UILayoutSprite(UILayer.LAYER_FRONT, spriteName, mainCmdRect.x, mainCmdRect.y, originInTopLeft);
			GameObject gmMenuBg = UIManager.Instance.CreateSprite(menuBg);
			if (i == 0)
			{
				mainCmdRootObject.transform.parent = gmMenuBg.transform.parent;
				mainCmdRootObject.transform.localPosition = Vector3.zero;
				mainCmdRootObject.transform.localScale = Vector3.one;
			}
			// The name must match one of the ClickedCmd_0 to ClickedCmd_5 methods below, which
			// this component receives; renaming either side breaks the tap.
			string eventName = "ClickedCmd_" + i;
			// For example, i = 3 gives "com_menu_03", or "com_menu_03_f" when it is the current
			// scene.
			string spriteButtonName = currentSceneIndex == i ?
									String.Format("com_menu_{0:00}_f", i) :
									String.Format("com_menu_{0:00}", i);
			UILayoutButton menuButton = new UILayoutButton(UILayer.LAYER_FRONT, spriteButtonName, this.gameObject, eventName, mainCmdRect.x, mainCmdRect.y);
			m_btnCmd[i] = UIManager.Instance.CreateButton(menuButton);
			m_btnCmd[i].name = cmdButtonName[i];
			// The first argument becomes the parent, so the background hangs under the button and
			// is shown, hidden and recoloured with it.
			UIManager.RelateParentChild(m_btnCmd[i], gmMenuBg, false); //背景矩形へ相対配置
		}

		// The second pass runs after all buttons exist; it attaches badges and titles, moves each
		// button under the root, then applies selectability.
		for (int i = 0; i < (int)eMainCommand.NUM; i++)
		{
			//右上の数値描画ラベルをメニューボタンの子オブジェクトにする
			if (i == (int)eMainCommand.GACHA || i == (int)eMainCommand.MENU)
			{
				// Making the badge a child means SetActive on the button hides it too, and
				// SetCommandEnable's child searches reach its sprites and labels.
				GameObject paramBaseObj = CreateParamNum(i);
				UIManager.RelateParentChild(m_btnCmd[i], paramBaseObj, false);
			}
			// The Shop overlay appears only when the player's IncreaseF flag is set; its rect is
			// in absolute screen coordinates, not slot-relative.
			if (i == (int)eMainCommand.SHOP && DataManager.GetVPlayer().IncreaseF)
			{
				RECTS16 recMenuIconAddSprite = new RECTS16()
				{
					x = 168,
					y = 892,
					w = 118,
					h = 44
				};
				GameObject gmMenuAddSprite = CreateIcon(recMenuIconAddSprite, "com_menu_add_00");
				UIManager.RelateParentChild(m_btnCmd[i], gmMenuAddSprite, false); //ボタンオブジェクトへ相対配置
			}
			// The Training overlay appears only when CompetitionID is non-zero.
			if (i == (int)eMainCommand.TRAINING && DataManager.GetVPlayer().CompetitionID != 0)
			{
				RECTS16 recMenuIconAddSprite = new RECTS16()
				{
					x = 346,
					y = 882,
					w = 118,
					h = 68
				};
				GameObject gmMenuAddSprite = CreateIcon(recMenuIconAddSprite, "com_menu_add_01");
				UIManager.RelateParentChild(m_btnCmd[i], gmMenuAddSprite, false); //ボタンオブジェクトへ相対配置
			}
			// The Gacha overlay appears only when LotCollectionF is set.
			if (i == (int)eMainCommand.GACHA && DataManager.GetVPlayer().LotCollectionF)
			{
				RECTS16 recMenuIconAddSprite = new RECTS16()
				{
					x = 256,
					y = 882,
					w = 118,
					h = 68
				};
				GameObject gmMenuAddSprite = CreateIcon(recMenuIconAddSprite, "com_menu_add_02");
				UIManager.RelateParentChild(m_btnCmd[i], gmMenuAddSprite, false); //ボタンオブジェクトへ相対配置
			}

			//タイトルラベル
			RECTS16 recMenuTitle = GetCommandRect((eMainCommand)i);
			// The title is drawn 34 below the slot centre, in the lower part of the 100-high slot.
			short titleOffsetY = 34;
			string eachSpriteName = String.Format("com_menu_title_{0:00}", i);
			UILayoutSprite sprCmdTitle = new UILayoutSprite(UILayer.LAYER_FRONT, eachSpriteName, recMenuTitle.x, recMenuTitle.y + titleOffsetY, originInTopLeft);
			m_sprCmdTitle[i] = UIManager.Instance.CreateSprite(sprCmdTitle);
			UIManager.RelateParentChild(m_btnCmd[i], m_sprCmdTitle[i], false); //ボタンオブジェクトへ相対配置
			// ルート配下に配置
			UIManager.RelateParentChild(mainCmdRootObject, m_btnCmd[i], false);

			// 選択可能か
			SetCommandEnable((eMainCommand)i, IsSelectableCommand((eMainCommand)i));
		}
	}

	/// <summary>
	/// Each command is still gated by IsSelectableCommand, so passing true cannot enable one the
	/// tutorial locks.
	/// </summary>
	public void SetCommandEnable(bool isEnable)
	{
		for (int cmd = 0; cmd < m_btnCmd.Length; cmd++)
		{
			SetCommandEnable((eMainCommand)cmd, isEnable);
		}
	}

	public void SetCommandEnable(eMainCommand eCommand, bool isEnable)
	{
		// White only when both the request and the selectability check agree; for example, Shop
		// stays grey throughout the tutorial even when isEnable is true.
		Color color = isEnable && IsSelectableCommand(eCommand) ? Color.white : Color.gray;

		UIButton button = m_btnCmd[(int)eCommand].GetComponent<UIButton>();
		button.defaultColor = color;
		// Setting both colours the same keeps the button's look fixed whatever state the button
		// itself reports.
		button.disabledColor = color;
		
		// This covers the background, title and badge sprites too, since they are all children of
		// the button.
		var sprites = m_btnCmd[(int)eCommand].GetComponentsInChildren<UISprite>();
		foreach (var sprite in sprites)
		{
			sprite.color = color;
		}

		// Turning off the collider is what stops taps from reaching the button.
		BoxCollider collider = m_btnCmd[(int)eCommand].GetComponent<BoxCollider>();
		collider.enabled = isEnable && IsSelectableCommand(eCommand);

		// The gacha count labels are recoloured from isEnable alone, without the selectability
		// check, and keep a red or dark red outline.
		if (eCommand == eMainCommand.GACHA)
		{
			Color colorBase = isEnable ? UIManager.Instance.defaultWhite : Color.gray;
			Color colorEffect = isEnable ? Color.red : UIManager.GetColorFromRGB(128, 0, 0);
			var lables = m_btnCmd[(int)eCommand].GetComponentsInChildren<UILabel>();
			foreach (var lable in lables)
			{
				lable.color = colorBase;
				lable.effectColor = colorEffect;
			}
		}
	}


	/// <summary>
	/// メインコマンド操作不能の可否を切り替える
	/// </summary>
	public void SetButtonEnable(bool isEnable)
	{
		// The mask is shown when input is disabled and hidden when it is enabled.
		disableButtonMask.SetActive(!isEnable);

		SetCommandEnable(isEnable);
	}

	/// <summary>
	/// チュートリアル用マスク生成
	/// </summary>
	public void CreateTutorialMask()
	{
		// Only the GACHA_SEL_CMD and MITAMA_SEL_CMD steps build a mask and arrow; any other
		// progress value creates nothing.
		if (!TutorialManager.IsTutorial())
		{
			return;
		}
		switch (TutorialManager.TutorialProgress)
		{
			case eTutorial.GACHA_SEL_CMD:
				// The uncentred rect is the slot's top-left and size, (270, 860, 90, 100) for
				// Gacha.
				RECTS16 cmdRectGacha = GetCommandRect(eMainCommand.GACHA, false);
				m_maskTutorial = new StencilMask(UILayer.LAYER_FRONT, cmdRectGacha);
				tutorialArrow = this.gameObject.AddComponent<TutorialArrow>();
				tutorialArrow.OnCreate(TutorialArrow.ArrowDirection.DOWN);
				tutorialArrow.SetArrowAnimeType(TutorialArrow.AnimeType.RT2LB);
				// x = 312 lies inside the Gacha slot, which spans 270 to 360.
				tutorialArrow.SetArrowPosition(new Vector2(312f, 910f));
				tutorialArrow.SetEnable(true);
				break;
			case eTutorial.MITAMA_SEL_CMD:
				RECTS16 cmdRectMitama = GetCommandRect(eMainCommand.MITAMA, false);
				m_maskTutorial = new StencilMask(UILayer.LAYER_FRONT, cmdRectMitama);
				tutorialArrow = this.gameObject.AddComponent<TutorialArrow>();
				tutorialArrow.OnCreate(TutorialArrow.ArrowDirection.DOWN);
				tutorialArrow.SetArrowAnimeType(TutorialArrow.AnimeType.RT2LB);
				// x = 132 lies inside the Mitama slot, which spans 90 to 180.
				tutorialArrow.SetArrowPosition(new Vector2(132f, 910f));
				tutorialArrow.SetEnable(true);
				break;
		}

	}

	/// <summary>
	/// デストロイ
	/// </summary>
	private void OnDestroy()
	{
		// The buttons and their children go with the root; the disable mask and tutorial mask sit
		// outside it and are released separately.
		Destroy(mainCmdRootObject);
		if (disableButtonMask != null)
		{
			Destroy(disableButtonMask);
		}
        if (m_maskTutorial != null)
        {
            m_maskTutorial.Destroy();
        }
    }

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		SetActive(true);
	}

	/// <summary>
	/// 表示隠蔽
	/// </summary>
	public void Hide()
	{
		SetActive(false);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void OnUpdate()
	{
		UpdateParam();
	}

	/// <summary>
	/// 表表示/非表表示の切り替え
	/// </summary>
	/// <param name="bActive">表示フラグ.</param>
	public void SetActive(bool bActive)
	{
		for (int cmd = 0; cmd < (int)eMainCommand.NUM; cmd++)
		{
			// The null check lets Show and Hide run safely before Initialize.
			if (m_btnCmd[cmd] != null)
			{
				m_btnCmd[cmd].SetActive(bActive);
			}
		}
	}
	
	/// <summary>
	/// Any value with no case, such as NUM, returns false.
	/// </summary>
	private bool IsSelectableCommand(eMainCommand eCommand)
	{
		bool isSelectable = false;
		switch (eCommand)
		{
			case eMainCommand.JOB:
				{
					isSelectable = IsSelectableJob();
				}
				break;
			case eMainCommand.MITAMA:
				{
					isSelectable = IsSelectableMitama();
				}
				break;
			case eMainCommand.SHOP:
				{
					isSelectable = IsSelectableShop();
				}
				break;
			case eMainCommand.GACHA:
				{
					isSelectable = IsSelectableGacha();
				}
				break;
			case eMainCommand.TRAINING:
				{ 
					isSelectable = IsSelectableTraining();
				}
				break;
			case eMainCommand.MENU:
				{
					isSelectable = IsSelectableMenu();
				}
				break;
			default:
				break;
		}

		return isSelectable;
	}

	private bool IsSelectableJob()
	{
		return true;
	}

	private bool IsSelectableMitama()
	{
		bool isSelectable = false;
		// チュートリアル後
		if (!TutorialManager.IsTutorial())
		{
			isSelectable = true;
		}
		else
		{
			// During the tutorial, Mitama unlocks once TutorialCounter reaches 4, one step after
			// Gacha (3).
			isSelectable = DataManager.GetVPlayer().TutorialCounter >= 4;
		}

		return isSelectable;
	}

	private bool IsSelectableGacha()
	{
		bool isSelectable = false;
		// チュートリアル後
		if (!TutorialManager.IsTutorial())
		{
			isSelectable = true;
		}
		else
		{
			isSelectable = DataManager.GetVPlayer().TutorialCounter >= 3;
		}
		
		return isSelectable;
	}

	private bool IsSelectableShop()
	{
		bool isSelectable = false;
		// チュートリアル後
		if (!TutorialManager.IsTutorial())
		{
			isSelectable = true;
		}
		else
		{
			// Shop, like Menu, stays locked for the whole tutorial.
			isSelectable = false;
		}

		return isSelectable;
	}

	private bool IsSelectableMenu()
	{
		bool isSelectable = false;
		// チュートリアル後
		if (!TutorialManager.IsTutorial())
		{
			isSelectable = true;
		}
		else
		{
			isSelectable = false;
		}

		return isSelectable;
	}

	private bool IsSelectableTraining()
	{
		bool isSelectable = false;
		// Training depends only on DataUtil.IsOpenedTraining and ignores the tutorial state.
		if (DataUtil.IsOpenedTraining())
		{
			isSelectable = true;
		}
		else
		{
			isSelectable = false;
		}		

		return isSelectable;
	}

	/// <summary>
	/// Builds the top-right badge for GACHA or MENU and returns its base; any other index returns
	/// null.
	/// </summary>
	private GameObject CreateParamNum(int menuIndex)
	{
		if (menuIndex == (int)eMainCommand.GACHA)
		{
			//所持魂の表示
			int GachaNeedAmount = DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_MURYOU_ONETIME);
			uint nowFriendship = DataManager.GetVPlayer().Friendship;
			// Draw count is friendship divided by the cost of one draw, capped at 99; for example,
			// friendship 250 with cost 100 gives 2.
			int gachaDrawNum = Mathf.Min(99, (int)(nowFriendship / GachaNeedAmount));

			RECTS16 menuIconGacha = GetCommandRect((eMainCommand)menuIndex, false);

			//アイコン背景
			int iconOffsetX = 49;
			int iconOffsetY = 5;
			int bgIconWidth = 43;
			int bgIconHeight = 43;
			// The badge's top-left sits at the slot's top-left plus (49, 5).
			UILayoutSprite drawParamBase = new UILayoutSprite(UILayer.LAYER_FRONT, "com_mrk_icon_newarrivals", menuIconGacha.x + iconOffsetX, menuIconGacha.y + iconOffsetY, bgIconWidth, bgIconHeight, true);
			drawParamBase.uiPivot = UIWidget.Pivot.TopLeft;
			objGachaDrawParamBase = UIManager.Instance.CreateSprite(drawParamBase);
			//ガチャ数値
			int valueOffsetX = 70;
			int valueOffsetY = 27;
			UILayoutLabel drawParmNum = new UILayoutLabel(UILayer.LAYER_FRONT, gachaDrawNum.ToString(), 16, menuIconGacha.x + valueOffsetX, menuIconGacha.y + valueOffsetY, UILabelEffect.OUTLINE, Color.red);
			GameObject paramNumLabelObj = UIManager.Instance.CreateLabel(drawParmNum);
			gachaDrawNumLabel = paramNumLabelObj.GetComponent<UILabel>();
			gachaDrawNumLabel.color = UIManager.Instance.defaultWhite;

			//背景オブジェクトへ相対配置
			UIManager.RelateParentChild(objGachaDrawParamBase, paramNumLabelObj, false);

			// Read after reparenting, so these values are relative to the badge base that
			// UpdateParam later restores.
			paramDefPos = paramNumLabelObj.transform.localPosition;
			paramDefScale = paramNumLabelObj.transform.localScale;

			//9のひげ用
			int plusOffsetX = menuIconGacha.x + valueOffsetX + 2;
			int plusOffsetY = menuIconGacha.y + valueOffsetY;
			UILayoutCollisionBox collider = new UILayoutCollisionBox(
				UILayer.LAYER_FRONT,
				plusOffsetX, plusOffsetY,
				2, 2);

			GameObject plusDummyObj = UIManager.Instance.CreateCollisionBox(collider);
			BoxCollider boxCollider = plusDummyObj.GetComponent<BoxCollider>();
			boxCollider.enabled = false;

			UIManager.RelateParentChild(objGachaDrawParamBase, plusDummyObj, false);

			paramPlusDefPos = plusDummyObj.transform.localPosition;

			//0個だったら消す(Activeを非表示に)
			if (gachaDrawNum == 0)
			{
				objGachaDrawParamBase.SetActive(false);
			}

			return objGachaDrawParamBase;
		}

		if (menuIndex == (int)eMainCommand.MENU)
		{
			// The "!" badge shows when there is at least one friend request or one present.
			uint nowFriendRequestNum = DataManager.GetVPlayer().FriendRequestNum;
			uint fp = DataManager.GetVPlayer().PresentsNum;

			RECTS16 menuIconMenu = GetCommandRect((eMainCommand)menuIndex, false);

			int bgIconOffsetX = 70;
			int bgIconOffsetY = 26;
			int bgIconWidth = 43;
			int bgIconHeight = 43;
			// With centre pivots, the base and the "!" sprite share the point (70, 26) from the
			// slot's top-left, so the mark is centred on the base.
			UILayoutSprite paramBase = new UILayoutSprite(UILayer.LAYER_FRONT, "com_mrk_icon_newarrivals", menuIconMenu.x + bgIconOffsetX, menuIconMenu.y + bgIconOffsetY, bgIconWidth, bgIconHeight, true);
			paramBase.uiPivot = UIWidget.Pivot.Center;
			objFriendRequestParamBase = UIManager.Instance.CreateSprite(paramBase);

			// 数値ではなく「!」を表示する
			int paramIconOffsetX = 70;
			int paramIconOffsetY = 26;
			int paramIconOffsetW = 16;
			int paramIconOffsetH = 16;
			UILayoutSprite paramNum = new UILayoutSprite(
				UILayer.LAYER_FRONT,
				"com_prt_exclamation",
				menuIconMenu.x + paramIconOffsetX, menuIconMenu.y + paramIconOffsetY,
				paramIconOffsetW, paramIconOffsetH,
				true);
			paramNum.uiPivot = UIWidget.Pivot.Center;

			GameObject paramNumObj = UIManager.Instance.CreateSprite(paramNum);
	
			UIManager.RelateParentChild(objFriendRequestParamBase, paramNumObj, false);
			if(nowFriendRequestNum == 0 && fp == 0)
			{
				objFriendRequestParamBase.SetActive(false);
			}
			
			return objFriendRequestParamBase;
		}
		return null;
	}

	/// <summary>
	/// Runs from OnUpdate and reads player data every call; it relies on the labels and objects
	/// that CreateParamNum set during Initialize.
	/// </summary>
	private void UpdateParam()
	{
		int GachaNeedAmount = DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_MURYOU_ONETIME);
		uint nowFriendship = DataManager.GetVPlayer().Friendship;
		int gachaDrawNum = Mathf.Min(99, (int)(nowFriendship / GachaNeedAmount));

		gachaDrawNumLabel.text = gachaDrawNum.ToString();

		// At zero both the label and its base are hidden; otherwise both are shown again.
		if (gachaDrawNum > 0)
		{
			gachaDrawNumLabel.gameObject.SetActive(true);
			objGachaDrawParamBase.SetActive(true);
		}
		else
		{
			gachaDrawNumLabel.gameObject.SetActive(false);
			objGachaDrawParamBase.SetActive(false);
		}

		// Tests the uncapped quotient, so only counts of 100 and above get the suffix; exactly 99
		// shows plain "99".
		if ((int)(nowFriendship / GachaNeedAmount) > 99)
		{
			//9ひげ
			gachaDrawNumLabel.text += SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_PLUS);

			// The label with its suffix is squeezed to 3/4 width and moved to the marker spot; the
			// else branch restores the saved scale and position.
			gachaDrawNumLabel.gameObject.transform.localScale = new Vector3(paramDefScale.x * 3 / 4, paramDefScale.y, paramDefScale.z);
			gachaDrawNumLabel.gameObject.transform.localPosition = new Vector3(paramPlusDefPos.x, paramPlusDefPos.y, paramPlusDefPos.z);
		}
		else
		{
			gachaDrawNumLabel.gameObject.transform.localScale = new Vector3(paramDefScale.x, paramDefScale.y, paramDefScale.z);
			gachaDrawNumLabel.gameObject.transform.localPosition = new Vector3(paramDefPos.x, paramDefPos.y, paramDefPos.z);
		}

		uint nowFriendRequestNum = DataManager.GetVPlayer().FriendRequestNum;
		uint fp = DataManager.GetVPlayer().PresentsNum;
		if (nowFriendRequestNum == 0 && fp == 0)
		{
			objFriendRequestParamBase.SetActive(false);
		}
		else
		{
			objFriendRequestParamBase.SetActive(true);
		}
	}

	/// <summary>
	/// Creates a sprite with a top-left pivot at (rect.x, rect.y), sized rect.w by rect.h.
	/// </summary>
	private GameObject CreateIcon(RECTS16 rect, string sprName)
	{
		UILayoutSprite lyoSprIcon = new UILayoutSprite(UILayer.LAYER_FRONT, sprName, rect.x, rect.y, rect.w, rect.h, true);
		lyoSprIcon.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject gmSprIcon = UIManager.Instance.CreateSprite(lyoSprIcon);
		return gmSprIcon;
	}

	/// <summary>
	/// メニュー「Quest」が選択されたら.
	/// </summary>
	private void ClickedCmd_0()
	{
		//連打による無駄なシーン変更リクエストを抑制する
		if (SceneManager.Instance.IsWaitingSceneChange())
		{
			return;
		}
		// The flag is set before the request, so repeated taps return early until the scene
		// manager clears it.
		SceneManager.Instance.SetWaitingSceneChange(true);
		JobReleaseManager.Instance.IsMainCmdClick = true;

		SceneManager.Instance.RequestChangeScene(SceneType.ST_AREA, true);
	}

	/// <summary>
	/// メニュー「Mitama」が選択されたら.
	/// </summary>
	private void ClickedCmd_1()
	{
		//連打による無駄なシーン変更リクエストを抑制する
		if (SceneManager.Instance.IsWaitingSceneChange())
		{
			return;
		}
		SceneManager.Instance.SetWaitingSceneChange(true);

		// When the tutorial is waiting on this tap, the step starts before the scene change is
		// requested.
		if (TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_CMD))
		{
			TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_SEL_CMD);
		}

		JobReleaseManager.Instance.IsMainCmdClick = true;
		SceneManager.Instance.RequestChangeScene(SceneType.ST_MITAMA, true);
	}

	/// <summary>
	/// メニュー「Shop」が選択されたら.
	/// </summary>
	private void ClickedCmd_2()
	{
		//連打による無駄なシーン変更リクエストを抑制する
		if (SceneManager.Instance.IsWaitingSceneChange())
		{
			return;
		}
		SceneManager.Instance.SetWaitingSceneChange(true);
		JobReleaseManager.Instance.IsMainCmdClick = true;

		SceneManager.Instance.RequestChangeScene(SceneType.ST_SHOP, true);
	}

	/// <summary>
	/// メニュー「Gacha」が選択されたら.
	/// </summary>
	private void ClickedCmd_3()
	{
		//連打による無駄なシーン変更リクエストを抑制する
		if (SceneManager.Instance.IsWaitingSceneChange())
		{
			return;
		}
		SceneManager.Instance.SetWaitingSceneChange(true);

		// Same as the Mitama handler, for the gacha tutorial step.
		if (TutorialManager.IsCurrentProgress(eTutorial.GACHA_SEL_CMD))
		{
			TutorialManager.Instance.StartTutorial(eTutorial.GACHA_SEL_CMD);
		}

		JobReleaseManager.Instance.IsMainCmdClick = true;
		SceneManager.Instance.RequestChangeScene(SceneType.ST_GACHA, true);
	}

	/// <summary>
	/// メニュー「Training」が選択されたら.
	/// </summary>
	private void ClickedCmd_4()
	{
		//連打による無駄なシーン変更リクエストを抑制する
		if (SceneManager.Instance.IsWaitingSceneChange())
		{
			return;
		}
		SceneManager.Instance.SetWaitingSceneChange(true);
		JobReleaseManager.Instance.IsMainCmdClick = true;

		SceneManager.Instance.RequestChangeScene(SceneType.ST_RECEPTION, true);
	}

	///<summary>
	/// メニュー「Menu」が選択されたら.
	/// </summary>
	private void ClickedCmd_5()
	{
		//連打による無駄なシーン変更リクエストを抑制する
		if (SceneManager.Instance.IsWaitingSceneChange())
		{
			return;
		}
		SceneManager.Instance.SetWaitingSceneChange(true);
		JobReleaseManager.Instance.IsMainCmdClick = true;

		SceneManager.Instance.RequestChangeScene(SceneType.ST_OTHER_MENU, true);
	}
}
