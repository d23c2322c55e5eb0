/*
 * Runs the screen where the player picks up to ten owned mitama from the shared MitamaList and
 * sells them for haku through NetUtil.SaleMitama. The picks live in m_ulDisposalMitamaUIDs, where
 * 0 marks an empty slot. Every add or remove goes through UpdateLayout, which compacts the slots,
 * redraws the slot buttons and labels, swaps the list's enable check and moves the blinking
 * marker. Init must run first: its OnCreate builds every widget under m_objRoot, registers each
 * one in a per-layer list and gives them depths in SetupPriority. Pressing decide only sets
 * mitamaDisposalState; Update turns that state into warning, rare-check and final yes/no dialogs
 * before the network call, and the call's callbacks either clear the slots or offer a retry.
 */
using UnityEngine;

/// <summary>
/// 御霊売却メニュー
/// </summary>
public class MitamaSell : MitamaUIBase
{
	/// <summary>
	/// 一度の御霊売却で最大に御霊売却できる数.
	/// </summary>
	private const int MAX_DISPOSAL_MITAMA_NUM = 10;

	/// <summary>
	/// WidgetのLayer.
	/// </summary>
	private enum WidgetLayer
	{
		/// <summary>
		/// COMMON_UNDER shares the value 0 with START, so the layers run from 0 to 8 and
		/// MAX_WIDGET_LAYER is 9, matching the nine lists in widgetList; adding a layer here also
		/// needs another list there, or the widgetList indexing goes out of range.
		/// </summary>
		START = 0,
		/// <summary>
		/// 共通の一番下(背景など).
		/// </summary>
		COMMON_UNDER = START,
		/// <summary>
		/// 共通の下.
		/// </summary>
		COMMON_UNDER_2,
		/// <summary>
		/// 御霊(下)
		/// </summary>
		MITAMA_UNDER,
		/// <summary>
		/// 魂魄.
		/// </summary>
		MITAMA_STILL,
		/// <summary>
		/// 御霊(上１レイヤー目).
		/// </summary>
		MITAMA_TOP_1,
		/// <summary>
		/// 御霊(上２レイヤー目).
		/// </summary>
		MITAMA_TOP_2,
		/// <summary>
		/// 共通上レイヤー(ダイアログ、ウィンドウなど).
		/// </summary>
		COMMON_TOP,
		/// <summary>
		/// 共通上レイヤー(ダイアログ、ウィンドウなど).
		/// レイヤーによって背景とフォントを分けるためのもので、共通上レイヤーに含まれる.
		/// </summary>
		COMMON_TOP_2,
		/// <summary>
		/// フォント.
		/// </summary>
		FONT,

		/// <summary>
		/// Used only as the exclusive upper bound in IsValidWidgetLayer and in the SetupPriority
		/// loop, never as a real layer.
		/// </summary>
		MAX_WIDGET_LAYER,
	};

	/// <summary>
	/// 処理の状態.
	/// </summary>
	private enum STATE
	{
		/// <summary>
		/// START is an alias for NORMAL (0), the idle state that Update ignores; the callbacks
		/// return here after a cancel or a successful sale. C# allows the alias to refer to NORMAL
		/// before NORMAL is declared.
		/// </summary>
		START = NORMAL,
		NORMAL = 0,
		WARN_UNSET_MITAMA,
		/// <summary>
		/// The *_DISP states are requests: Update tries to open the dialog each frame and moves to
		/// CONFIRM_WAIT once it opens, and the dialog's callback then sets the next state.
		/// </summary>
		CONFIRM_DISP,
		CONFIRM_WAIT,
		RARE_CONFIRM_DISP,
		RARE_CONFIRM_WAIT,
		EXECUTE_DISPOSAL,
		/// <summary>
		/// Set by ExecuteMitamaDisposal while the sale request is pending; Update does nothing in
		/// this state, and only the success or failure callback moves out of it.
		/// </summary>
		WAIT_DISPOSAL,
		/// <summary>
		/// Set by the failure callback; Update opens the retry dialog and then waits in
		/// RETRY_CONFIRMING until YesNoDialogCallbackNet runs.
		/// </summary>
		RETRY_CONFIRM,
		RETRY_CONFIRMING,
		MAX_CHECK_STATE,
		/// <summary>
		/// The field starts at INVALID, which Update's switch ignores just like NORMAL, so nothing
		/// happens until PushDecide sets a state.
		/// </summary>
		INVALID = -1,
	}
	
	/// <summary>
	/// レイアウト定数.
	/// </summary>
	private enum POS
	{
		/// <summary>
		/// 御霊リスト X 座標.
		/// </summary>
		MITAMA_LIST_X = 6,
		/// <summary>
		/// 御霊リスト Y 座標.
		/// </summary>
		MITAMA_LIST_Y = 376,
		/// <summary>
		/// 御霊リスト 全体の表示幅.
		/// </summary>
		MITAMA_LIST_W = 520,
		/// <summary>
		/// 御霊リスト 全体の表示高さ.
		/// </summary>
		MITAMA_LIST_H = 416,
		/// <summary>
		/// 御霊リスト 項目間の X 座標.
		/// </summary>
		MITAMA_LIST_ITEM_STEP_X = 104,
		/// <summary>
		/// 御霊リスト 一度に表示させる行数.
		/// </summary>
		MITAMA_LIST_DIPS_LINE = 4,
		
		/// <summary>
		/// 御霊売却ベース X 座標.
		/// </summary>
		DISPOSAL_BASE_X = 0,
		/// <summary>
		/// 御霊売却ベース Y 座標.
		/// </summary>
		DISPOSAL_BASE_Y = 153,
		/// <summary>
		/// 御霊売却ベース 横幅.
		/// </summary>
		DISPOSAL_BASE_W = 540,
		/// <summary>
		/// 御霊売却ベース 高さ.
		/// </summary>
		DISPOSAL_BASE_H = 216,
		
		/// <summary>
		/// 御霊売却 選択数 X 座標.
		/// </summary>
		MITAMA_SELECT_LINE_X = 303,
		/// <summary>
		/// 御霊売却 選択数 Y 座標.
		/// </summary>
		MITAMA_SELECT_LINE_Y = 164,
		/// <summary>
		/// 御霊売却 選択数 横幅.
		/// </summary>
		MITAMA_SELECT_LINE_W = 162,
		/// <summary>
		/// 御霊売却 選択数 高さ.
		/// </summary>
		MITAMA_SELECT_LINE_H = 28,
		
		/// <summary>
		/// 御霊売却 選択数 ラベル X 座標.
		/// </summary>
		MITAMA_SELECT_LABEL_X = 309,
		/// <summary>
		/// 御霊売却 選択数 ラベル Y 座標.
		/// </summary>
		MITAMA_SELECT_LABEL_Y = 178,
		/// <summary>
		/// 御霊売却 選択数 数 X 座標.
		/// </summary>
		MITAMA_SELECT_NUM_X = 459,
		/// <summary>
		/// 御霊売却 選択数 数 Y 座標.
		/// </summary>
		MITAMA_SELECT_NUM_Y = 178,

		/// <summary>
		/// 御霊売却 入手白霊 白線 X 座標.
		/// </summary>
		GET_HAKU_LINE_X = 75,
		/// <summary>
		/// 御霊売却 入手白霊 白線 Y 座標.
		/// </summary>
		GET_HAKU_LINE_Y = 164,
		/// <summary>
		/// 御霊売却 入手白霊 白線 横幅.
		/// </summary>
		GET_HAKU_LINE_W = 212,
		/// <summary>
		/// 御霊売却 入手白霊 白線 高さ.
		/// </summary>
		GET_HAKU_LINE_H = 28,
		
		/// <summary>
		/// 御霊売却 入手白霊 ラベル X 座標.
		/// </summary>
		GET_HAKU_LABEL_X = 81,
		/// <summary>
		/// 御霊売却 入手白霊 ラベル Y 座標.
		/// </summary>
		GET_HAKU_LABEL_Y = 178,
		/// <summary>
		/// 御霊売却 入手白霊 数 X 座標.
		/// </summary>
		GET_HAKU_NUM_X = 281,
		/// <summary>
		/// 御霊売却 入手白霊 数 Y 座標.
		/// </summary>
		GET_HAKU_NUM_Y = 178,
		
		/// <summary>
		/// 売却候補 御霊 X 座標.
		/// </summary>
		DISPOSAL_MITAMA_X = 72,
		/// <summary>
		/// 売却候補 御霊 Y 座標.
		/// </summary>
		DISPOSAL_MITAMA_Y = 193,
		/// <summary>
		/// 売却候補 御霊 横幅.
		/// </summary>
		DISPOSAL_MITAMA_W = 78,
		/// <summary>
		/// 売却候補 御霊 高さ.
		/// </summary>
		DISPOSAL_MITAMA_H = 78,
		/// <summary>
		/// 売却候補 御霊 X 座標ステップ値.
		/// X = DISPOSAL_MITAMA_X + 78 * ( i % 5 )
		/// </summary>
		DISPOSAL_MITAMA_STEP_X = 78,
		/// <summary>
		/// 売却候補 御霊 Y 座標ステップ値.
		/// Y = DISPOSAL_MITAMA_Y + 78 * ( i / 5 )
		/// </summary>
		DISPOSAL_MITAMA_STEP_Y = 78,

		/// <summary>
		/// 決定ボタン X座標.
		/// </summary>
		DECIDE_BUTTON_X = 340,
		/// <summary>
		/// 決定ボタン Y座標.
		/// </summary>
		DECIDE_BUTTON_Y = 800,
		/// <summary>
		/// 決定ボタン 横幅.
		/// </summary>
		DECIDE_BUTTON_W = 200,
		/// <summary>
		/// 決定ボタン 高さ.
		/// </summary>
		DECIDE_BUTTON_H = 64,
		
		/// <summary>
		/// 外す ボタン X座標.
		/// </summary>
		DETACH_BUTTON_X = 138,
		/// <summary>
		/// 外す ボタン Y座標.
		/// </summary>
		DETACH_BUTTON_Y = 800, 
		/// <summary>
		/// 外す ボタン 幅.
		/// </summary>
		DETACH_BUTTON_W = 200,
		/// <summary>
		/// 外す ボタン 高さ.
		/// </summary>
		DETACH_BUTTON_H = 64,
		
		/// <summary>
		/// 下側部分の X 座標.
		/// </summary>
		UNDER_BASE_X = 0,
		/// <summary>
		/// 下側部分の Y 座標.
		/// </summary>
		UNDER_BASE_Y = 794,
		/// <summary>
		/// 下側部分の幅.
		/// </summary>
		UNDER_BASE_W = 540,
		/// <summary>
		/// 下側部分の高さ.
		/// </summary>
		UNDER_BASE_H = 200,
	}

	/// <summary>
	/// 御霊の素材状態.
	/// </summary>
	protected enum MATERIAL_STATE
	{
		/// <summary>
		/// 通常.
		/// </summary>
		NOMAL = 0,
		/// <summary>
		/// 選択済み御霊.
		/// </summary>
		MATERIAL_MITAMA,
		/// <summary>
		/// デッキ編成中御霊.
		/// </summary>
		IN_DECK,
		/// <summary>
		/// お気に入り御霊.
		/// </summary>
		FAVORITE_MITAMA,
		/// <summary>
		/// 御霊の空きスロットが存在しない.
		/// </summary>
		MATERIAL_NOT_EMPTY,
	};
	
	/// <summary>
	/// UI画像.
	/// </summary>
	private UIAtlas[] m_atlasMitama = null;
	/// <summary>
	/// 売却候補の御霊 UIDs.
	/// </summary>
	private ushort[] m_ulDisposalMitamaUIDs = new ushort[MAX_DISPOSAL_MITAMA_NUM];
	/// <summary>
	/// 獲得出来る白霊のラベル.
	/// </summary>
	private UILabel getHakuLabel;
	/// <summary>
	/// 売却選択数のラベル.
	/// </summary>
	private UILabel selectNumLabel;
	/// <summary>
	/// 決定ボタン.
	/// </summary>
	private UIButton decideButton;
	/// <summary>
	/// 外すボタン.
	/// </summary>
	private UIButton detachButton;
	/// <summary>
	/// 所持している御霊の一覧.
	/// </summary>
	protected MitamaList mitamaList;
	/// <summary>
	/// ソートメニュー.
	/// </summary>
	protected MitamaSortMenu sortMenu = null;

	/// <summary>
	/// 魂魄点滅対象.
	/// </summary>
	protected UISprite[] blinkSpriteCandidate = new UISprite[MAX_DISPOSAL_MITAMA_NUM];

	/// <summary>
	/// Widgetのリストのリスト.
	/// </summary>
	private System.Collections.Generic.List<UIWidget>[] widgetList = new System.Collections.Generic.List<UIWidget>[]
	{
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>(),
		new System.Collections.Generic.List<UIWidget>()
	};
	
	/// <summary>
	/// 売却モードの状況.
	/// </summary>
	private STATE mitamaDisposalState = STATE.INVALID;

	/// <summary>
	/// 売却スロットの御霊ボタン.
	/// </summary>
	private MitamaButton[] dispocalMitamaButton = new MitamaButton[MAX_DISPOSAL_MITAMA_NUM];

	/// <summary>
	/// WidgetLayerが妥当かを確認する.
	/// </summary>
	/// <returns><c>true</c> if this instance is valid widget layer the specified layer; otherwise, <c>false</c>.</returns>
	/// <param name="layer">Layer.</param>
	private bool IsValidWidgetLayer(WidgetLayer layer)
	{
		// Range check on the numeric value: 0 to 8 pass, while MAX_WIDGET_LAYER (9) or any
		// out-of-range value cast to the enum fails.
		return ((int)WidgetLayer.START <= (int)layer) && ((int)layer < (int)WidgetLayer.MAX_WIDGET_LAYER);
	}

	/// <summary>
	/// WidgetにWidgetLyaerを登録する.
	/// </summary>
	/// <param name="layer">Layer.</param>
	/// <param name="wid">Wid.</param>
	private void AddWidgetLayer(WidgetLayer layer, UIWidget wid)
	{
		// Invalid layers and null widgets are dropped without notice, so a null part simply gets
		// no depth from SetupPriority.
		if ((IsValidWidgetLayer(layer)) && (null != wid))
		{
			// Registration order within a layer becomes depth order in SetupPriority, so a widget
			// added later draws above the earlier ones of the same layer.
			widgetList[(int)layer].Add(wid);
		}
	}

	/// <summary>
	/// コリジョンボックス生成.
	/// </summary>
	private void CreateCollision()
	{
		{
			// Two collision boxes cover the top area and the bottom strip, each reaching 10 units
			// past both sides of the 540-wide layout; a sliced background sprite sits behind the
			// bottom buttons.
			UILayer layer = UILayer.LAYER_MIDDLE;
			UIManager uiMgr = UIManager.Instance;
			// 御霊売却のベース部分上側
			UILayoutCollisionBox collisionBox = new UILayoutCollisionBox(
				layer,
				-10,
				-10,
				560,
				379
				);

			// With a TopLeft pivot the x and y arguments give the box's corner, so this box spans
			// -10 to 550 horizontally and -10 to 369 vertically.
			collisionBox.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject disposalBaseObj = uiMgr.CreateCollisionBox(collisionBox, null);

			// Each object is parented to m_objRoot, so the destruction of the root in
			// FinalizeChildCommand removes it as well.
			UIManager.RelateParentChild(m_objRoot, disposalBaseObj, false);
			AddWidgetLayer(WidgetLayer.START, disposalBaseObj.GetComponent<UIWidget>());

			// 御霊売却のベース部分下側
			UILayoutCollisionBox underBaseCollisionBox = new UILayoutCollisionBox(
				layer,
				-10,
				794,
				560,
				176
				);

			// This box spans y 794 to 970, the strip that holds the detach and decide buttons at y
			// 800.
			underBaseCollisionBox.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject underBaseObj = uiMgr.CreateCollisionBox(underBaseCollisionBox, null);

			UIManager.RelateParentChild(m_objRoot, underBaseObj, false);
			AddWidgetLayer(WidgetLayer.START, underBaseObj.GetComponent<UIWidget>());


			// The sprite position is its center: x = 0 + 540/2 = 270 and y = 794 + 200/2 = 894, so
			// it covers y 794 to 994. The half-width for x comes from DISPOSAL_BASE_W, which has
			// the same value as UNDER_BASE_W (both 540).
			UILayoutActiveSprite bgBase = new UILayoutActiveSprite(
				UILayer.LAYER_MIDDLE,
				"com_win_hanyou_slot",
				(int)POS.UNDER_BASE_X + (int)POS.DISPOSAL_BASE_W / 2,
				(int)POS.UNDER_BASE_Y + (int)POS.UNDER_BASE_H / 2,
				(int)POS.UNDER_BASE_W,
				(int)POS.UNDER_BASE_H
				);

			bgBase.uiAtlas = UIManager.Instance.UICommonAtlas;

			GameObject underBaseBack = uiMgr.CreateActiveSprite(bgBase, null, UISprite.Type.Sliced);

			UIManager.RelateParentChild(m_objRoot, underBaseBack, false);

			// Registered at START so this background gets the lowest depths.
			AddWidgetLayer(WidgetLayer.START, underBaseBack.GetComponent<UIWidget>());
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		// Base initialization runs first. The atlas is read from the MitamaCommand component on
		// the same GameObject and must be set before OnCreate, because CreateDisposalMitama passes
		// it to CreateMitamaButton.
		base.Init();
		MitamaCommand commnad = base.gameObject.GetComponent<MitamaCommand>();
		m_atlasMitama = commnad.MitamaAtals;
		
		OnCreate();

		// Must follow OnCreate, because SetupBlinkSprite reads blinkSpriteCandidate, which
		// CreateDisposalMitama fills.
		SetupBlinkSprite();
		FinishInitialize();
	}

	/// <summary>
	/// 戻るボタン生成.
	/// </summary>
	private void CreateBackButton()
	{
		// The base helper wires the button to PushReturnButton by name; its sprites are registered
		// on COMMON_UNDER_2 for depth ordering.
		GameObject objBack = CreateBackButton("PushReturnButton");

		UISprite[] sp = objBack.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sp.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, sp[i]);
		}
	}

	/// <summary>
	/// タイトル生成.
	/// </summary>
	private void CreateTitle()
	{
		// Sprites go to the lowest layer and labels to FONT, the highest, so the title text draws
		// over its own background.
		GameObject titleObj = CreateTitle(SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_HAKUNIKOUKAN));

		UISprite[] sp = titleObj.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sp.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.START, sp[i]);
		}

		UILabel[] lb = titleObj.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < lb.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.FONT, lb[i]);
		}
	}

	/// <summary>
	/// 魂魄並び替えボタン生成.
	/// </summary>
	private void CreateSortButton()
	{
		// The sort button calls PushDictionarySortButton and uses the POSSESS sort type, matching
		// the list type set in CreateMaterialMitama.
		GameObject objSort = CreateSortButton("PushDictionarySortButton", MitamaSortMenu.SortMenuType.POSSESS);

		UISprite[] sp = objSort.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sp.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, sp[i]);
		}

		UILabel[] lb = objSort.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < lb.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.FONT, lb[i]);
		}
	}

	/// <summary>
	/// メニュー画面 所持スロット数を生成する.
	/// </summary>
	private void CreatePossessNumUI()
	{
		// Builds the owned-count widgets; UpdatePossessNum later rewrites their text through
		// mitamaPossessNumLabel, an inherited field.
		GameObject numInfoObj = CreatePossessNum();
		{
			UISprite[] sp = numInfoObj.GetComponentsInChildren<UISprite>();
			for (int i = 0; i < sp.Length; i++)
			{
				AddWidgetLayer(WidgetLayer.MITAMA_UNDER, sp[i]);
			}
		}

		{
			UILabel[] lb = numInfoObj.GetComponentsInChildren<UILabel>();
			for (int i = 0; i < lb.Length; i++)
			{
				// Logs each label's text as it is registered.
				Debug.Log(lb[i].text);
				AddWidgetLayer(WidgetLayer.FONT, lb[i]);
			}
		}
	}

	/// <summary>
	/// 生成.
	/// </summary>
	public void OnCreate()
	{
		// The root must exist first: every create call below parents its objects to m_objRoot, and
		// SetupPriority reads the root's depth.
		CreateRoot(UILayer.LAYER_MIDDLE, "MitamaDisposal");

		CreateCollision();

		CreateBackButton();

		CreateTitle();

		CreateSortButton();

		CreatePossessNumUI();

		
		// The slot widgets are registered before the list and the buttons, and within a layer this
		// order decides which of them draws on top.
		CreateDisposalMitama();

		CreateMaterialMitama();

		CreateDecideButton();

		// Must stay last, because only widgets already registered through AddWidgetLayer receive a
		// depth.
		SetupPriority();
	}

	/// <summary>
	/// Widgetに優先順位を設定する.
	/// </summary>
	private void SetupPriority()
	{
		// Depths count up from the root's depth across the layers in enum order, leaving a gap of
		// MAX_DISPOSAL_MITAMA_NUM (10) after each layer. Example: with root depth 5, three START
		// widgets take 5, 6 and 7, and the next layer starts at 18.
		int dep = m_objRoot.GetComponent<UIWidget>().depth;

		for (WidgetLayer layer = WidgetLayer.START; layer < WidgetLayer.MAX_WIDGET_LAYER; layer++) {
			int i = 0;
			for (i = 0; i < widgetList[(int)layer].Count; ++i) {
				widgetList[(int)layer][i].depth = dep;
				++dep;
			}
			
			// Depth用にレイヤーをつくる
			dep += MAX_DISPOSAL_MITAMA_NUM;
		}
	}

	/// <summary>
	/// 魂魄のソートボタンが押された.
	/// </summary>
	private void PushDictionarySortButton()
	{
		// The sort menu component is looked up and configured only on first use and is reused
		// after that.
		if (null == sortMenu) {
			sortMenu = base.gameObject.GetComponent<MitamaSortMenu>();
			sortMenu.SetMitamaUIBase(this);
			sortMenu.SetMitamaList(mitamaList);
			sortMenu.SetSortMenuType(MitamaSortMenu.SortMenuType.POSSESS);
		}

		{
			// While the menu is open, both the back button and the sort button are redirected to
			// PushSortBackButton and keep their long-tap handlers, so either button closes the
			// sort menu.
			UIButtonInteract back = backButton.gameObject.GetComponent<UIButtonInteract>();
			string funcName = back.LongTapFunctionName;
			GameObject targetObj = back.TargetObject;
			back.SetMessage(targetObj, "PushSortBackButton", funcName);

			UIButtonInteract sort = sortButton.gameObject.GetComponent<UIButtonInteract>();
			funcName = sort.LongTapFunctionName;
			targetObj = sort.TargetObject;
			sort.SetMessage(targetObj, "PushSortBackButton", funcName);
				
			// PushSortBackButton is also passed as the menu's own close callback.
			sortMenu.OnOpen(PushSortBackButton, MenuBase.ANIME.SLIDE2L);
		}
	}

	/// <summary>
	/// ソートメニューの戻るボタンが押された.
	/// </summary>
	private void PushSortBackButton()
	{
		// Restores the handlers held in the inherited fields backButtonCallbackFunc and
		// sortButtonCallbackFunc, undoing the redirect made when the menu opened.
		UIButtonInteract back = backButton.gameObject.GetComponent<UIButtonInteract>();
		string funcName = back.LongTapFunctionName;
		GameObject targetObj = back.TargetObject;
		back.SetMessage(targetObj, backButtonCallbackFunc, funcName);

		UIButtonInteract sort = sortButton.gameObject.GetComponent<UIButtonInteract>();
		funcName = sort.LongTapFunctionName;
		targetObj = sort.TargetObject;
		sort.SetMessage(targetObj, sortButtonCallbackFunc, funcName);
		
		// The menu closes with a slide to the right, the reverse of the left slide used to open
		// it.
		sortMenu.OnClose(MenuBase.ANIME.SLIDE2R, "CloseAnimeEnd");
	}



	/// <summary>
	/// Tears the screen down. The shared mitamaList is only disabled, because MitamaCommand holds
	/// it; the root and every widget under it are destroyed at once, MitamaCommand's next state is
	/// set to INVALID, and the component then removes itself.
	/// </summary>
	override protected void FinalizeChildCommand()
	{
		base.FinalizeChildCommand();
		mitamaList.SetEnable(false);
		DestroyImmediate(m_objRoot);
		MitamaCommand commnad = base.gameObject.GetComponent<MitamaCommand>();
		commnad.NextState = MitamaCommand.E_MITAMA_CMD.INVALID;
		Destroy(this);
	}

	/// <summary>
	/// 戻るボタンが押された.
	/// </summary>
	private void PushReturnButton()
	{
		// Only starts the fade-out; this method does not tear the screen down itself.
		StartFadeOut();
	}

	/// <summary>
	/// 売却する御霊の生成.
	/// </summary>
	private void CreateDisposalMitama()
	{
		// rect is reused and overwritten for each slot in the loop at the end.
		RECTS16 rect = new RECTS16();
		// The panel center is (0 + 540/2, 153 + 216/2) = (270, 261), so the panel spans y 153 to
		// 369, inside the area covered by the top collision box.
		UILayoutSprite disposalBase = new UILayoutSprite(
			UILayer.LAYER_MIDDLE,
			"com_win_hanyou_slot",
			(int)POS.DISPOSAL_BASE_X + (int)POS.DISPOSAL_BASE_W / 2,
			(int)POS.DISPOSAL_BASE_Y + (int)POS.DISPOSAL_BASE_H / 2,
			(int)POS.DISPOSAL_BASE_W,
			(int)POS.DISPOSAL_BASE_H,
			true
			);
		
		GameObject disposalBaseObj = UIManager.Instance.CreateSprite(disposalBase, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(m_objRoot, disposalBaseObj, false);
		AddWidgetLayer(WidgetLayer.START, disposalBaseObj.GetComponent<UISprite>());
		
		// 線(選択数部分)
		RECTS16 lineRect = new RECTS16(
			(short)POS.MITAMA_SELECT_LINE_X,
			(short)POS.MITAMA_SELECT_LINE_Y,
			(short)POS.MITAMA_SELECT_LINE_W,
			(short)POS.MITAMA_SELECT_LINE_H
			);
		
		POINTS16 labelPt = new POINTS16((short)POS.MITAMA_SELECT_LABEL_X, (short)POS.MITAMA_SELECT_LABEL_Y);
		POINTS16 numPt = new POINTS16((short)POS.MITAMA_SELECT_NUM_X, (short)POS.MITAMA_SELECT_NUM_Y);
		
		string labelText = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HAKU_CHOICE_NUM);
		// Shows the selected count over the slot count, for example "0/10" when every slot is 0.
		string numText = string.Format("{0}/{1}", GetSelectNum(), m_ulDisposalMitamaUIDs.Length);
		
		GameObject selectNumObj = CreateNumInfo(
			labelText,
			labelPt,
			numText,
			numPt,
			lineRect,
			"com_win_hanyou_line");
		
		// The label is kept so that UpdateLabel can rewrite the count.
		selectNumLabel = selectNumObj.GetComponent<UILabel>();
		

		UISprite[] sp = selectNumObj.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sp.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, sp[i]);
		}

		UILabel[] lb = selectNumObj.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < lb.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.FONT, lb[i]);
		}

		// 線(白霊部分)
		lineRect = new RECTS16(
			(short)POS.GET_HAKU_LINE_X,
			(short)POS.GET_HAKU_LINE_Y,
			(short)POS.GET_HAKU_LINE_W,
			(short)POS.GET_HAKU_LINE_H
			);
		
		labelPt = new POINTS16((short)POS.GET_HAKU_LABEL_X, (short)POS.GET_HAKU_LABEL_Y);
		numPt = new POINTS16((short)POS.GET_HAKU_NUM_X, (short)POS.GET_HAKU_NUM_Y);
		
		labelText = SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_HAKU);
		// Starting haku value, computed from the slots as they are when the screen is built.
		numText = GetObtainHaku().ToString();
		
		GameObject getHakuObj = CreateNumInfo(
			labelText,
			labelPt,
			numText,
			numPt,
			lineRect,
			"com_win_hanyou_line");
		
		// Kept for UpdateLabel, which rewrites this value after each change to the selection.
		getHakuLabel = getHakuObj.GetComponent<UILabel>();

		sp = getHakuObj.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sp.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, sp[i]);
		}
		
		lb = getHakuObj.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < lb.Length; i++)
		{
			AddWidgetLayer(WidgetLayer.FONT, lb[i]);
		}

		// Builds ten slot buttons in a grid five wide; the positions are centers. Example for slot
		// 7: x = 72 + 78 * (7 % 5) + 39 = 267 and y = 193 + 78 * (7 / 5) + 39 = 310.
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			// 配置座標
			rect.x = (short)((int)POS.DISPOSAL_MITAMA_X +
			                 (int)POS.DISPOSAL_MITAMA_STEP_X * (i % 5) +
			                 (int)POS.DISPOSAL_MITAMA_W / 2);
			rect.y = (short)((int)POS.DISPOSAL_MITAMA_Y +
			                 (int)POS.DISPOSAL_MITAMA_STEP_Y * (i / 5) +
			                 (int)POS.DISPOSAL_MITAMA_H / 2);
			rect.w = (short)POS.DISPOSAL_MITAMA_W;
			rect.h = (short)POS.DISPOSAL_MITAMA_H;

			GameObject what = null;
			// A slot holding a valid UID shows that mitama, and any other slot gets an empty
			// button; both kinds send presses to PushMaterialMitama.
			if (MitamaUtil.IsValidMitamaUID(m_ulDisposalMitamaUIDs[i])) {
				VMitama data = MitamaUtil.GetDataFromUID(m_ulDisposalMitamaUIDs[i]);
				what = CreateMitamaButton(
					data.MitamaID,
					(MitamaLevel)data.MitamaLevel,
					rect,
					m_atlasMitama,
					"PushMaterialMitama");
			} else {
				what = CreateEmptyButton(rect, "PushMaterialMitama");
			}

			// The object is named after the UID the slot holds at creation; later changes to the
			// slot do not rename it.
			what.name = m_ulDisposalMitamaUIDs[i].ToString();

			// The first child sprite of each slot becomes that slot's blink target for
			// SetupBlinkSprite.
			blinkSpriteCandidate[i] = what.GetComponentInChildren<UISprite>();
			dispocalMitamaButton[i] = what.GetComponent<MitamaButton>();

			// The parts of each button are spread over several layers, so portraits, badges and
			// text stack in the same order across all ten slots.
			AddWidgetLayer(WidgetLayer.MITAMA_STILL, dispocalMitamaButton[i].MitamaStill);
			AddWidgetLayer(WidgetLayer.COMMON_TOP, dispocalMitamaButton[i].AttributeSprite);
			AddWidgetLayer(WidgetLayer.COMMON_TOP_2, dispocalMitamaButton[i].NewAndFavoriteSprite);
			AddWidgetLayer(WidgetLayer.COMMON_TOP_2, dispocalMitamaButton[i].RaritySprite);
			AddWidgetLayer(WidgetLayer.FONT, dispocalMitamaButton[i].SortInfoLabel);
			AddWidgetLayer(WidgetLayer.FONT, dispocalMitamaButton[i].InfoLabel);
		}
	}

	/// <summary>
	/// 売却する御霊が押された.
	/// </summary>
	/// <param name='obj'>押されたボタン.</param>
	private void PushMaterialMitama(GameObject obj)
	{
		// Handles a press on one of the ten slots. A UID of 0 is ignored, and so is a UID that has
		// no data.
		MitamaButton mitamaButton = obj.GetComponent<MitamaButton>();
		ulong uniqId = mitamaButton.GetMitamaButtonUniqId();
		if (0 == uniqId) return;


		VMitama data = MitamaUtil.GetDataFromUID(uniqId);
		
		if (null == data) {
			return;
		}

		// 選択済の場合は選択解除
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++) {
			if (uniqId == m_ulDisposalMitamaUIDs[i]) {
				m_ulDisposalMitamaUIDs[i] = 0;
				dispocalMitamaButton[i].UpdateStill(m_ulDisposalMitamaUIDs[i], MitamaButton.ListType.INVALID);
				break;
			}
		}

		// UpdateLayout compacts the slots, redraws them, refreshes the labels and buttons and
		// resets the list's enable check.
		UpdateLayout();
	}

	/// <summary>
	/// 売却対象御霊の一覧生成.
	/// </summary>
	private void CreateMaterialMitama()
	{
		// 生成場所
		RECTS16 rect = new RECTS16(
			(short)POS.MITAMA_LIST_X,		// x
			(short)POS.MITAMA_LIST_Y,	// y
			(short)POS.MITAMA_LIST_W,	// width default=520
			(short)POS.MITAMA_LIST_H	// height default=416
			);


		// MitamaCommand holds the list and shares it. This screen only enables it, points its
		// callbacks here and changes its area and type; FinalizeChildCommand disables it again.
		MitamaCommand commnad = base.gameObject.GetComponent<MitamaCommand>();
		mitamaList = commnad.mitamaList;
		mitamaList.SetEnable(true);
		
		mitamaList.ChangeCallback(base.gameObject, "PushStockMitama", "ShowMitamaInfo");
		
		// 表示領域変更

		mitamaList.ChangeDispRect(rect, (int)POS.MITAMA_LIST_DIPS_LINE);

		// リスト変更
		
		mitamaList.ChangeType(MitamaList.Type.POSSESS);
		// The callbacks are registered again after ChangeType switches the list to owned mitama.
		mitamaList.ChangeCallback(base.gameObject, "PushStockMitama", "ShowMitamaInfo");

		// Starts with the not-full check, which is the one UpdateList and UpdateLayout apply when
		// fewer than ten slots are filled.
		mitamaList.CheckButtonEnable(ButtonCheckFuncDisposalSelect);
	}

	/// <summary>
	/// 御霊ボタンの有効判定関数(売却用).
	/// </summary>
	/// <returns><c>true</c> if this instance is exist empty material slot the specified ulMitamaUIDs; otherwise, <c>false</c>.</returns>
	/// <param name="uid">Uid.</param>
	/// <param name="mitamaID">Mitama I.</param>
	/// <param name="exception">Exception.</param>
	/// <param name="color">Color.</param>
	/// <param name="stillColor">Still color.</param>
	/// <param name="type">Type.</param>
	private bool ButtonCheckFuncDisposalSelect(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		// Called for each list button. The rule order comes from GetMaterialState: deck members
		// and favorites are disabled first, then a full slot set allows only the mitama already
		// selected, then selected mitama are tagged, and every other mitama is enabled.
		bool enable = true;
		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);
		
		MATERIAL_STATE state = GetMaterialState(uid, m_ulDisposalMitamaUIDs);
		switch (state)
		{
		case MATERIAL_STATE.NOMAL:
			enable = true;
			break;
		// Selected mitama stay enabled so that a second press can deselect them; they show the
		// choice-now text in orange over a gray portrait.
		case MATERIAL_STATE.MATERIAL_MITAMA:
			enable = true;
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
			color     = UIManager.GetColorFromRGB(233, 121, 0);
			stillColor = Color.gray;
			type = MitamaButton.InfoType.SELECT;
			break;
		// Deck members and favorites cannot be picked for sale; they show their reason text over a
		// gray portrait.
		case MATERIAL_STATE.IN_DECK:
			enable = false;
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
			color     = UIManager.GetColorFromRGB(255, 165, 0);
			stillColor = Color.gray;
			type = MitamaButton.InfoType.LEVEL;
			break;
		case MATERIAL_STATE.FAVORITE_MITAMA:
			enable = false;
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_OKINI);
			color     = Color.white;
			stillColor = Color.gray;
			type = MitamaButton.InfoType.LEVEL;
			break;
		case MATERIAL_STATE.MATERIAL_NOT_EMPTY:
			// 選択している御霊はOK
		{
			// Reached only when no slot is empty; IndexOf decides whether this button is one of
			// the ten selected.
			int idx = System.Array.IndexOf(m_ulDisposalMitamaUIDs, uid);
			if (0 <= idx)
			{
				enable = true;

				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
				color     = UIManager.GetColorFromRGB(233, 121, 0);
				stillColor = Color.gray;
				type = MitamaButton.InfoType.SELECT;
			} else {
				enable = false;
			}
		}
			break;
		}

		return enable;
	}

	/// <summary>
	/// 御霊ボタンの有効判定関数(空き枠なし用).
	/// </summary>
	/// <param name="uid">Uid.</param>
	/// <param name="mitamaID">Mitama I.</param>
	/// <param name="exception">Exception.</param>
	/// <param name="color">Color.</param>
	/// <param name="stillColor">Still color.</param>
	/// <param name="type">Type.</param>
	private bool ButtonCheckFuncNotEmpty(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		// Used while all ten slots are filled. Only the selected mitama stay enabled so they can
		// be removed, and every other button is disabled with a gray portrait. Deck and favorite
		// state are not checked here.
		bool enable = false;
		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);
		// 選択している御霊はOK
		int idx = System.Array.IndexOf(m_ulDisposalMitamaUIDs, uid);
		if (0 <= idx)
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
			color     = UIManager.GetColorFromRGB(233, 121, 0);
			type = MitamaButton.InfoType.SELECT;
			enable = true;
		} else {
			stillColor = Color.gray;
		}

		return enable;
	}

	/// <summary>
	/// 売却する御霊が押された.
	/// </summary>
	private void PushStockMitama(GameObject obj)
	{
		// Handles a press in the owned list. A selected mitama is removed; any other mitama goes
		// into the first empty slot, and its label shows the slot number, 1 to 10.
		MitamaButton mitamaButton = obj.GetComponent<MitamaButton>();
		ushort   uniqId = mitamaButton.GetMitamaButtonUniqId();

		if (!MitamaUtil.IsValidMitamaUID(uniqId)) return;


		// 選択済みの場合は選択を解除する
		int idx = System.Array.IndexOf(m_ulDisposalMitamaUIDs, uniqId);
		// IndexOf returns -1 when the mitama is not in any slot.
		if (idx != -1)
		{
			m_ulDisposalMitamaUIDs[idx] = 0;
			mitamaButton.SetInfoLabelString(string.Empty, Color.white, MitamaButton.InfoType.LEVEL);
			mitamaList.CheckButtonEnable(ButtonCheckFuncDisposalSelect);
		}
		else
		{
			VMitama data = MitamaUtil.GetDataFromUID(uniqId);
			
			if (null == data) {
				return;
			}

			// Because UpdateLayout compacts the slots after every change, the first empty slot
			// here equals the current count, so the fourth pick gets index 3 and the label "4".
			// When all slots are full, the loop assigns nothing.
			for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
			{
				if (m_ulDisposalMitamaUIDs[i] == 0)
				{
					m_ulDisposalMitamaUIDs[i] = uniqId;
					mitamaButton.SetInfoLabelString((i + 1).ToString(), Color.white, MitamaButton.InfoType.LEVEL);
					break;
				}
			}
		}

		// At ten selections the list switches to the full check, which leaves only the selected
		// buttons usable.
		if (GetSelectNum() >= MAX_DISPOSAL_MITAMA_NUM)
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncNotEmpty);
		}
		else
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncDisposalSelect);
		}

		UpdateLayout();
	}

	/// <summary>
	/// 売却リストの並び替え.
	/// </summary>
	private void UpdateDisposalList()
	{
		// Moves the nonzero UIDs to the front in their current order and zeros the rest, so [5, 0,
		// 7, 0, ...] becomes [5, 7, 0, 0, ...].
		System.Collections.Generic.List<ushort> disposalList = new  System.Collections.Generic.List<ushort>();
		
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			if (m_ulDisposalMitamaUIDs[i] != 0)
			{
				disposalList.Add (m_ulDisposalMitamaUIDs[i]);
			}
			// Clearing happens in the same pass as collecting, so the array is all zero before it
			// is refilled.
			m_ulDisposalMitamaUIDs[i] = 0;
		}
		for (int i = 0; i < disposalList.Count; i++)
		{
			m_ulDisposalMitamaUIDs[i] = disposalList[i];
		}
	}

	/// <summary>
	/// 御霊リストの更新.
	/// </summary>
	private void UpdateList()
	{
		// Rebuilds the list with the check that matches the current count; called after a
		// successful sale.
		if (GetSelectNum() >= MAX_DISPOSAL_MITAMA_NUM)
		{
			mitamaList.UpdateList(ButtonCheckFuncNotEmpty);
		}
		else
		{
			mitamaList.UpdateList(ButtonCheckFuncDisposalSelect);
		}
	}

	/// <summary>
	/// 魂魄点滅ランプの設定.
	/// </summary>
	private void SetupBlinkSprite()
	{
		// Every blink candidate is first set back to white, so that only one slot is marked.
		foreach (UISprite uis in blinkSpriteCandidate) {
			if (null != uis) {
				uis.color = Color.white;
			}
		}

		// 空いている一番先頭のスロットを探す.
		int idx = -1;

		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			if (m_ulDisposalMitamaUIDs[i] == 0)
			{
				idx = i;
				break;
			}
		}
		
		// With all ten slots filled there is no slot to blink, so blinking is reset instead; with
		// three selected, for example, slot index 3 blinks.
		if (-1 != idx)
		{
			SetBlinkSprite(blinkSpriteCandidate[idx]);
		}
		else
		{
			ResetBlinkSprite();
		}
	}

	/// <summary>
	/// レイアウト更新
	/// </summary>
	private void UpdateLayout()
	{
		// Compaction must come first, because the redraw, the labels and the blink marker all read
		// slots by position and expect no gaps.
		UpdateDisposalList();	// 売却入れ替え
		
		UpdateDisposalMitamaList();		// 売却する御霊を更新
		UpdateLabel();		// 情報を更新

		UpdateButton();		// ボタン色変更
		
		UpdatePossessNum();	// 所持数を更新


		// Same count rule as in PushStockMitama, applied after every change, including removals
		// made from the slots.
		if (GetSelectNum() >= MAX_DISPOSAL_MITAMA_NUM)
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncNotEmpty);
		}
		else
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncDisposalSelect);
		}
		
		
		// 点滅位置調整
		SetupBlinkSprite();
	}

	/// <summary>
	/// 所持している御霊の数を更新する.
	/// </summary>
	private void UpdatePossessNum()
	{
		// Shows the owned count over the player's limit; for example, 48 owned with a limit of 100
		// gives "48/100".
		System.Collections.Generic.List<VMitama> listMitama = DataManager.GetVMitama().GetDataList();
		
		// 所持数更新
		string possessNum = listMitama.Count.ToString() + "/" + DataManager.GetVPlayer().MitamaLimit.ToString();
		mitamaPossessNumLabel.text = possessNum;
	}

	/// <summary>
	/// ボタンの色を更新する.
	/// </summary>
	private void UpdateButton()
	{
		// 決定がアクティブかどうか
		if (GetSelectNum() > 0)
		{
			// The decide button only changes color. It stays pressable with nothing selected, and
			// PushDecide then shows the warning.
			SetEnableColor(decideButton.gameObject);
		}
		else
		{
			SetDisableColor(decideButton.gameObject);
		}

		// The detach button is both recolored and disabled when every slot is empty.
		if (IsSlotEmpty())
		{
			SetDisableColor(detachButton.gameObject);
			detachButton.isEnabled = false;
		}
		else
		{
			SetEnableColor(detachButton.gameObject);
			detachButton.isEnabled = true;
		}
	}

	/// <summary>
	/// 見た目上売却予定の御霊を指定する.
	/// </summary>
	private void UpdateDisposalMitamaList()
	{
		// Every slot is redrawn from the array, empty ones (UID 0) included.
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			dispocalMitamaButton[i].SetMitamaAtlas(m_atlasMitama);
			dispocalMitamaButton[i].UpdateStill(m_ulDisposalMitamaUIDs[i], MitamaButton.ListType.INVALID);

			MitamaButtonInfo info = dispocalMitamaButton[i].gameObject.GetComponent<MitamaButtonInfo>();

			// エラー対策
			if (null != info)
			{
				// An empty or unknown UID gives no data, so the info is initialized with zeros.
				VMitama data = MitamaUtil.GetDataFromUID(m_ulDisposalMitamaUIDs[i]);
				int mitamaId = 0;
				int lv = 0;
				ulong mitamaUid = 0;
				if (null != data) {
					mitamaId = data.MitamaID;
					lv = data.MitamaLevel;
					mitamaUid = data.MitamaUniqID;
				}

				info.Init(mitamaId, lv, mitamaUid);
			}
		}
	}

	/// <summary>
	/// ラベルの更新.
	/// </summary>
	private void UpdateLabel()
	{
		// 白霊
		string numText = GetObtainHaku().ToString();
		// Haku is recomputed from all ten slots each time.
		getHakuLabel.text = numText;
		
		// 選択数
		numText = string.Format("{0}/{1}", GetSelectNum(), m_ulDisposalMitamaUIDs.Length);
		// With three selected, for example, this gives "3/10".
		selectNumLabel.text = numText;
	}

	/// <summary>
	/// すべて外せるか調べる.
	/// </summary>
	/// <returns><c>true</c> if this instance is slot empty; otherwise, <c>false</c>.</returns>
	private bool IsSlotEmpty()
	{
		// True when all ten slots are 0; the loop stops at the first filled slot.
		bool ret = true;
		
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			if (m_ulDisposalMitamaUIDs[i] != 0)
			{
				ret = false;
				break;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// 決定生成.
	/// </summary>
	private void CreateDecideButton()
	{
		// ----------------------------------
		// はずすボタン (ボタンサイズデフォルト　200×64)
		// ----------------------------------
		int posX = (int)POS.DETACH_BUTTON_X + (int)POS.DETACH_BUTTON_W / 2;
		// The detach button's center is (138 + 200/2, 800 + 64/2) = (238, 832); the same
		// arithmetic places the decide button at (440, 832).
		int posY = (int)POS.DETACH_BUTTON_Y + (int)POS.DETACH_BUTTON_H / 2;
		int btnWidth = (int)POS.DETACH_BUTTON_W;
		int btnHeight = (int)POS.DETACH_BUTTON_H;
		
		
		// Both buttons send their press by method name to this GameObject: PushAllDetach here, and
		// PushDecide for the decide button.
		UILayoutButton detachBtn = new UILayoutButton(
			UILayer.LAYER_MIDDLE,
			"com_btn_ys_00",
			gameObject,
			"PushAllDetach",
			posX,
			posY,
			btnWidth,
			btnHeight,
			E_SE.COMMON_END,
			string.Empty
			);
		
		detachBtn.uiAtlas = UIManager.Instance.UICommonAtlas;
		
		GameObject detachBtnObj = UIManager.Instance.CreateButton(detachBtn, null, UISprite.Type.Sliced);
		
		UIManager.RelateParentChild(m_objRoot, detachBtnObj, false);
		detachButton = detachBtnObj.GetComponent<UIButton>();
		AddWidgetLayer(WidgetLayer.COMMON_TOP, detachBtnObj.GetComponent<UISprite>());

		// はずすボタンテキスト初期化
		posX = 0;
		// The label offsets are 0, 0 because the label is created as a child of the button and
		// sits at its center.
		posY = 0;
		int fontSize = 28;
		string deatchText = SysMsgManager.GetMsg(E_SYS_MSG.BTN_MITAMA_ALLOFF);
		
		UILayoutLabel detachBtnLbl = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			deatchText,
			fontSize,					// size
			posX,						// 表示位置 X
			posY,						// 表示位置 Y
			UILabelEffect.OUTLINE,
			Color.black
			);
		
		GameObject detachBtnLblObj = UIManager.Instance.CreateLabel(detachBtnLbl, detachBtnObj);
		
		UILabel detachLbl = detachBtnLblObj.GetComponent<UILabel>();
		detachLbl.color = Color.white;
		AddWidgetLayer(WidgetLayer.FONT, detachLbl);
		

		// Initial state; UpdateButton applies the same rule after each change.
		if (IsSlotEmpty())
		{
			SetDisableColor(detachBtnObj);
			detachButton.isEnabled = false;
		}


		// ----------------------------------
		// 決定ボタン (ボタンサイズデフォルト　200×64
		// ----------------------------------
		posX = (int)POS.DECIDE_BUTTON_X + (int)POS.DECIDE_BUTTON_W / 2;
		posY = (int)POS.DECIDE_BUTTON_Y + (int)POS.DECIDE_BUTTON_H / 2;
		btnWidth = (int)POS.DECIDE_BUTTON_W;
		btnHeight = (int)POS.DECIDE_BUTTON_H;
		
		
		UILayoutButton decideBtn = new UILayoutButton(
			UILayer.LAYER_MIDDLE,
			"com_btn_ys_00",
			gameObject,
			"PushDecide",
			posX,
			posY,
			btnWidth,
			btnHeight,
			E_SE.COMMON_END,
			string.Empty
			);
		
		decideBtn.uiAtlas = UIManager.Instance.UICommonAtlas;
		
		GameObject decideBtnObj = UIManager.Instance.CreateButton(decideBtn, null, UISprite.Type.Sliced);
		// The decide button gets a fixed object name.
		decideBtnObj.name = "DecisionButton";
		UIManager.RelateParentChild(m_objRoot, decideBtnObj, false);
		decideButton = decideBtnObj.GetComponent<UIButton>();
		AddWidgetLayer(WidgetLayer.COMMON_TOP, decideButton.GetComponent<UISprite>());

		// 決定ボタンテキスト初期化
		posX = 0;
		posY = 0;
		fontSize = 28;
		string decideText = SysMsgManager.GetMsg(E_SYS_MSG.BTN_DECIDE);

		UILayoutLabel decideBtnLbl = new UILayoutLabel(
			UILayer.LAYER_MIDDLE,
			decideText,
			fontSize,					// size
			posX,						// 表示位置 X
			posY,						// 表示位置 Y
			UILabelEffect.OUTLINE,
			Color.black
			);

		GameObject decideBtnLblObj = UIManager.Instance.CreateLabel(decideBtnLbl, decideBtnObj);
		
		UILabel decideLbl = decideBtnLblObj.GetComponent<UILabel>();
		decideLbl.color = Color.white;
		AddWidgetLayer(WidgetLayer.FONT, decideLbl);
		
		// Initial color, set by the same count rule that UpdateButton uses.
		if (GetSelectNum() > 0)
		{
			SetEnableColor(decideBtnObj);
		}
		else
		{
			SetDisableColor(decideBtnObj);
		}
	}


	/// <summary>
	/// 御霊の素材状態を取得する.
	/// </summary>
	/// <returns>素材選択済み・お気に入りなどの状態</returns>
	/// <param name="ulMaterialUID">御霊UID.</param>
	/// <param name="ulMitamaUIDs">素材御霊配列.</param>
	protected MATERIAL_STATE GetMaterialState(ushort ulMaterialUID, ushort[] ulMitamaUIDs)
	{
		// The checks run in order and the first match wins: deck, favorite, no empty slot, already
		// selected, normal. A mitama that is both in a deck and a favorite reports IN_DECK, and
		// when all slots are full even a selected mitama reports MATERIAL_NOT_EMPTY, which the
		// caller settles with IndexOf.
		if (MitamaUtil.IsMitamaInDeck(ulMaterialUID)) {
			return MATERIAL_STATE.IN_DECK;
		}

		if (MitamaUtil.IsFavoriteMitama(ulMaterialUID)) {
			return MATERIAL_STATE.FAVORITE_MITAMA;
		}
		
		if (!IsExistEmptyMaterialSlot(ulMitamaUIDs)) {
			return MATERIAL_STATE.MATERIAL_NOT_EMPTY;
		}

		if (System.Array.IndexOf(ulMitamaUIDs, ulMaterialUID) != -1) {
			return MATERIAL_STATE.MATERIAL_MITAMA;
		}
		
		return MATERIAL_STATE.NOMAL;
	}

	/// <summary>
	/// 空き素材枠が存在するか判定する.
	/// </summary>
	/// <returns><c>true</c>, if material slot was existed, <c>false</c> otherwise.</returns>
	/// <param name="ulMitamaUIDs">Mitama UI ds.</param>
	private bool IsExistEmptyMaterialSlot(ushort[] ulMitamaUIDs)
	{
		// True as soon as any entry is 0; false for an array with no zeros, including an empty
		// array.
		bool ret = false;
		
		for (int i = 0; i < ulMitamaUIDs.Length; i++) {
			if (0 == ulMitamaUIDs[i]) {
				ret = true;
				break;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// 外すボタンが押された.
	/// </summary>
	private void PushAllDetach()
	{
		// Clears every slot; the list check is then reset to not-full, so buttons disabled while
		// the slots were full become usable again.
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			m_ulDisposalMitamaUIDs[i] = 0;
		}
		
		// 選択済みを解除した場合は、ボタンを再度有効にする
		mitamaList.CheckButtonEnable(ButtonCheckFuncDisposalSelect);
		
		UpdateLayout();
	}

	/// <summary>
	/// 決定が押された.
	/// </summary>
	private void PushDecide()
	{
		// Scans the slots. Any nonzero mitama ID counts as a selection, and the first one whose
		// rarity value is 4 or more sets the rare flag and ends the scan. The result only sets
		// mitamaDisposalState; Update opens the dialogs.
		bool selected = false;
		FArrayMitamaData armitama = DataManager.GetArrayMitama();
		bool hasRareMitama = false;

		{
			for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
			{
				int id = MitamaUtil.ConvMitamaUIDToMitamaID(m_ulDisposalMitamaUIDs[i]);

				if (0 != id) {
					selected = true;

					Rarity rarity = armitama.GetRarity(id);

					if (4 <= (int)rarity) {
						hasRareMitama = true;
						break;
					}
				}
			}
		}
		
		// Nothing selected leads to the warning, a rare mitama leads to an extra confirmation, and
		// anything else goes straight to the final confirmation.
		if (selected)
		{
			if (hasRareMitama)
			{
				mitamaDisposalState = STATE.RARE_CONFIRM_DISP;
			}
			else
			{
				mitamaDisposalState = STATE.CONFIRM_DISP;
			}
		}
		else
		{
			mitamaDisposalState = STATE.WARN_UNSET_MITAMA;
		}
	}

	/// <summary>
	/// レアの確認ではいが押された.
	/// </summary>
	/// <param name="isYes"></param>
	private void HighRareConfirmCallbackFunc(bool isYes)
	{
		// Yes leads on to the normal final confirmation, so a sale that includes a rare mitama
		// asks twice; No returns to idle and keeps the selection.
		mitamaDisposalState = isYes ? STATE.CONFIRM_DISP : STATE.START;
	}

	/// <summary>
	/// 最終確認で「はい」が押された.
	/// </summary>
	private void ExecConfirmCallbackFunc(bool isYes)
	{
		// Only Yes sends the request; No keeps the selection and returns to idle.
		if (isYes)
		{
			ExecuteDisposal();
		}
		else
		{
			mitamaDisposalState = STATE.START;
		}
	}

	/// <summary>
	/// 売却メニューの更新処理
	/// </summary>
	override protected void Update()
	{
		// The base update runs first; the switch then handles the one state currently set in
		// mitamaDisposalState.
		base.Update();

		switch (mitamaDisposalState)
		{
		case STATE.WARN_UNSET_MITAMA:
		{
			string text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HAKUKOUKAN_ERR_NO_SOZAI);
			// While CreateConfirmDialog returns false the state is kept, and the call is tried
			// again on the next frame.
			if (UIManager.Instance.CreateConfirmDialog(text, null))
			{
				mitamaDisposalState = STATE.START;
			}
		}
			break;		
			
		case STATE.CONFIRM_DISP:
		{
			string text1 = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HAKU_KOUKAN_YN);
			// The confirmation text is filled in with the haku that the current slots would give.
			string text = string.Format(text1, GetObtainHaku());
			bool isActive = UIManager.Instance.CreateYesNoDialog(text, ExecConfirmCallbackFunc, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
			if (isActive)
			{
				mitamaDisposalState = STATE.CONFIRM_WAIT;
			}
		}
			break;
			
		case STATE.RARE_CONFIRM_DISP:
		{
			string text = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HAKU_ERR_RARE_YN);
			bool isActive = UIManager.Instance.CreateYesNoDialog(text, HighRareConfirmCallbackFunc, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
			// Both dialogs move to CONFIRM_WAIT; the dialog's callback, not Update, decides the
			// next state.
			if (isActive)
			{
				mitamaDisposalState = STATE.CONFIRM_WAIT;
			}
		}
			break;

		case STATE.WAIT_DISPOSAL:
			// 処理待ち
			break;

		case STATE.EXECUTE_DISPOSAL:
			break;

		case STATE.RETRY_CONFIRM:
		{
			// The retry text is built from two network error strings.
			string text = NetErrorString.GetString (NetErrorStringDefs.START);
			text += NetErrorString.GetString (NetErrorStringDefs.CONFIRM_RETRY);
			bool isActive = UIManager.Instance.CreateYesNoDialog(text, YesNoDialogCallbackNet, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
			if (isActive)
			{
				mitamaDisposalState = STATE.RETRY_CONFIRMING;
			}
		}
			break;
		case STATE.RETRY_CONFIRMING:
			break;
		}
	}

	/// <summary>
	/// 売却を実行する.
	/// </summary>
	private void ExecuteDisposal()
	{
		// Called from the final confirmation; the retry dialog calls ExecuteMitamaDisposal
		// directly.
		ExecuteMitamaDisposal();
	}

	/// <summary>
	/// 既に選択された数を取得する.
	/// </summary>
	/// <returns>選択された数.</returns>
	private int GetSelectNum()
	{
		// Counts the nonzero slots, from 0 to 10; gaps are counted correctly even before
		// compaction.
		int selectedNum = 0;
		
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; ++i)
		{
			if (0 != m_ulDisposalMitamaUIDs[i])
			{
				++selectedNum;
			}
		}

		return selectedNum;
	}
	
	/// <summary>
	/// 通信確認の「はい」「いいえ」コールバック.
	/// </summary>
	/// <param name="isYes">はいならtrue.</param>
	private void YesNoDialogCallbackNet(bool isYes)
	{
		// Yes resends with the slots as they still are, since only success clears them; No moves
		// to the start scene.
		if (isYes)
		{
			ExecuteMitamaDisposal();
		}
		else
		{
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}

	/// <summary>
	/// 御霊売却.
	/// </summary>
	private void ExecuteMitamaDisposal()
	{
		// Before the request is sent, the screen fades out, event notification is turned off and
		// the state becomes WAIT_DISPOSAL; each callback restores the fade and notifications.
		UIManager.Instance.FadeOut(-1, 0, true);
		UIManager.SetEventNotification(false);
		mitamaDisposalState = STATE.WAIT_DISPOSAL;

		ushort m_ulTotalDisposalNum = 0;
		// This local array shadows the field of the same name, and this. reads the field. Selected
		// UIDs are copied to the front and counted, so a field of [5, 0, 7, ...] gives [5, 7, 0,
		// ...] with a count of 2.
		ushort[] m_ulDisposalMitamaUIDs = new ushort[MAX_DISPOSAL_MITAMA_NUM];
		
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			m_ulDisposalMitamaUIDs[i] = 0;
		}
		
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			if (this.m_ulDisposalMitamaUIDs[i] != 0)
			{
				m_ulDisposalMitamaUIDs[m_ulTotalDisposalNum] = this.m_ulDisposalMitamaUIDs[i];
				m_ulTotalDisposalNum++;
			}
		}


		// The count and the full ten-entry array are sent together, along with the success and
		// failure callbacks.
		NetUtil.SaleMitama(m_ulTotalDisposalNum, m_ulDisposalMitamaUIDs, CB_MITAMA_DISPOSAL_SUCCESS, CB_MITAMA_DISPOSAL_FAILED);
	}

	/// <summary>
	/// 再接続確認ダイアログへ移行.
	/// </summary>
	/// <param name="_proto">プロトコル.</param>
	/// <param name="_param">パラメーター.</param>
	/// <returns>ネットエラー関数の戻り値.</returns>
	private bool CB_MITAMA_DISPOSAL_FAILED(Proto _proto, object _param)
	{
		// On failure the fade and notifications are restored and the state is set so that Update
		// shows the retry dialog; the selection is kept for the retry, and the shared failure
		// handler's result is returned.
		UIManager.Instance.FadeIn(-1);
		mitamaDisposalState = STATE.RETRY_CONFIRM;
		UIManager.SetEventNotification(true);
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	/// <summary>
	/// 御霊の売却通信成功.
	/// <param name="_proto">プロトコル.</param>
	/// <param name="_param">パラメーター.</param>
	/// <returns>CB_SALE_MITAMA_SUCCESS関数の戻り値</returns>
	/// </summary>
	private bool CB_MITAMA_DISPOSAL_SUCCESS(Proto _proto, object _param)
	{
		// On success the slots are cleared before the shared success handler runs, and the layout
		// and the list are rebuilt after it, so the redraw sees the data as that handler leaves
		// it.
		UIManager.Instance.FadeIn(-1);
		UIManager.SetEventNotification(true);

		// 売却済み御霊を除外する処理
		for (int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++)
		{
			m_ulDisposalMitamaUIDs[i] = 0;
		}

		mitamaDisposalState = STATE.START;

		bool ret = NetUtil.CB_SALE_MITAMA_SUCCESS(_proto, _param);
		UpdateLayout();
		UpdateList();
		return ret;
	}

	/// <summary>
	/// 白霊の取得.
	/// </summary>
	/// <returns>白霊量.</returns>
	private uint GetObtainHaku()
	{
		// CalcPrice receives the whole ten-entry array, empty slots included, and its result is
		// cast to uint.
		uint dispCnt = (uint)DataManager.GetVMitama().CalcPrice(m_ulDisposalMitamaUIDs);
		return (dispCnt);
	}

	/// <summary>
	/// 御霊が所持している戻るコールバックをオーバーライド.
	/// </summary>
	override protected void PushMitamaInfoBackButton()
	{
		// The list display is refreshed before the base handler leaves the info view.
		mitamaList.UpdateListDisp();// スロットで使用中の御霊は表示を切る
		base.PushMitamaInfoBackButton();
	}

	/// <summary>
	/// 所持している情報で編成するかボタンを表示するか.
	/// </summary>
	/// <returns><c>true</c> if this instance is dispv mitama info register button; otherwise, <c>false</c>.</returns>
	protected override bool IsDispMitamaInfoRegisterButton(ulong uid)
	{
		// The info view's register button is hidden for a mitama that sits in a slot; the ulong
		// uid is compared with each ushort entry after widening.
		bool ret = true;

		// 売却表示していない場合に限り.
		for(int i = 0; i < m_ulDisposalMitamaUIDs.Length; i++) {
			if (uid == m_ulDisposalMitamaUIDs[i]) {
				ret = false;
				break;
			}
		}

		return ret;
	}
}
