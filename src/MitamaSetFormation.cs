/*
 * Lets the player edit the four slots of one deck and save them to the server. Init reads the
 * deck's UIDs, re-sorts slots 1–3 by speed and builds the screen: collision boxes, buttons, deck
 * slots, the stock list and the cost labels. It then gives every registered widget a depth. Taps
 * on a deck slot or a stock entry change m_DeckMitamaUIDs and call UpdateLayout, which recomputes
 * cost, re-sorts, refreshes buttons and labels, and swaps the list's enable check. Decide
 * validates slot 0 and the total cost before DeckUpdate sends the deck. The network callbacks and
 * the button handlers only set selectFormationState, and Update polls it every frame to show
 * dialogs or leave.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MitamaSetFormation : MitamaUIBase
{
#region variable
	#region variable(private)
	/// <summary>
	/// Parent of every deck-slot widget. DeckMitama moves it under the parent of the deck base
	/// sprite.
	/// </summary>
	private GameObject		m_objDeck;
	/// <summary>
	/// Parent of the stock list area. StockMitama moves it under the parent that CreateCollisionBox
	/// uses.
	/// </summary>
	private GameObject		m_objStock;
	/// <summary>
	/// Taken from MitamaCommand in Init before CreateLayout, because CreateMitamaButton and
	/// UpdateDeck need it.
	/// </summary>
	private UIAtlas[]		m_MitamaAtlas;

	/// <summary>
	/// One UID per slot, where 0 marks a free slot. Slot 0 is never moved by sorting, and
	/// DeckMitamaSortBySpeed keeps slots 1–3 in descending speed.
	/// </summary>
	private ushort[]		m_DeckMitamaUIDs = null;
	/// <summary>
	/// DeckMitama reads UIDs 0–3, and UpdateDeck indexes deckMitamas by the UID array's length, so
	/// the deck read in Init is expected to hold exactly this many entries.
	/// </summary>
	private const int DECK_MITAMA_NUM	= 4;
	/// <summary>
	/// Cached by CalcDeckCost. Both IsCostOver overloads read it, so CalcDeckCost must run after
	/// every edit and before any cost check.
	/// </summary>
	private int				nowDeckCost	 = 0;
	
	/// <summary>
	/// Shows "current/limit", for example "42/60", and is written by CalcDeckCost.
	/// </summary>
	private UILabel 		m_objDeckCost;
	
	private UIButton		decideButton;
	private UIButton		allDetachButton;

	/// <summary>
	/// Index i matches slot i. Each slot holds either an empty button or a mitama button, and both
	/// must carry MitamaButton.
	/// </summary>
	MitamaButton[]			deckMitamas				= new MitamaButton[DECK_MITAMA_NUM];
	UILabel[]				deckMitamaCostLabel		= new UILabel[DECK_MITAMA_NUM];

	/// <summary>
	/// Filled by CB_DECK_UPDATE_FAILED and shown by the RETRY_CONFIRM dialog.
	/// </summary>
	string					netErrorString			= string.Empty;
	
	protected MitamaList _mitamaList = null;

	/// <summary>
	/// Fetched once, on first use, from the MitamaCommand on the same GameObject, so that component
	/// must already be attached.
	/// </summary>
	protected MitamaList mitamaList {
		get {
			if(_mitamaList == null) {
				MitamaCommand mc = this.gameObject.GetComponent<MitamaCommand>();
				_mitamaList = mc.mitamaList;
			}
			return _mitamaList;
		}
	}

	/// <summary>
	/// Set up on the first sort-button press. It assumes a MitamaSortMenu is already attached.
	/// </summary>
	protected MitamaSortMenu sortMenu = null;

	/// <summary>
	/// Slot i's still sprite. SetupBlinkSprite makes the first free slot's sprite blink.
	/// </summary>
	protected UISprite[] blinkSpriteCandidate = new UISprite[DECK_MITAMA_NUM];

	/// <summary>
	/// One list per WidgetLayer value from START to FONT, nine in all. SetupPriority assigns depths
	/// in list order.
	/// </summary>
	private List<UIWidget>[] widgetList = new List<UIWidget>[]
	{
		new List<UIWidget>(), new List<UIWidget>(), new List<UIWidget>(),
		new List<UIWidget>(), new List<UIWidget>(), new List<UIWidget>(),
		new List<UIWidget>(), new List<UIWidget>(), new List<UIWidget>()
	};

	/// <summary>
	/// Sent to the server as a byte in DeckUpdate.
	/// </summary>
	private int deckIndex;
	/// <summary>
	/// Stays INVALID until Init finishes, and Update's default case ignores it.
	/// </summary>
	STATE selectFormationState = STATE.INVALID;
	
	/// <summary>
	/// Set by every slot edit. PushReturnButton uses it to decide whether leaving needs a
	/// confirmation.
	/// </summary>
	bool isModifyFormation;
	#endregion
#endregion
	
#region method
	#region publuc method
	// 初期化処理.
	public void Init(int nSelectedSlot, int deckIdx)
	{
		// The deck UIDs must be read and sorted before CreateLayout, because DeckMitama builds
		// slot buttons and cost labels from them.
		deckIndex = deckIdx;

		// ルートを作る.
		this.CreateRoot(UILayer.LAYER_MIDDLE, "MitamaSetFormRoot");

		// デッキの親を作る.
		this.m_objDeck = new GameObject("MitamaDeck");
		UIManager.RelateParentChild(this.m_objRoot, this.m_objDeck, false);
		this.m_objDeck.transform.localPosition	= Vector3.zero;
		this.m_objDeck.transform.localScale		= Vector3.one;
		// ストックの親を作る.
		this.m_objStock	= new GameObject("MitamaStock");
		UIManager.RelateParentChild(this.m_objRoot, this.m_objStock, false);
		this.m_objStock.transform.localPosition	= Vector3.zero;
		this.m_objStock.transform.localScale	= Vector3.one;
		
		// Loads the saved deck for deckIndex as plain UIDs that this screen then edits in place.
		m_DeckMitamaUIDs = MitamaUtil.GetMitamaUIDs(MitamaUtil.GetDeckMitama(this.deckIndex));

		// 保持デッキ中の荒御魂を速度順に並べ替える.
		DeckMitamaSortBySpeed();

		MitamaCommand mc = this.gameObject.GetComponent<MitamaCommand>();
		this.m_MitamaAtlas = mc.MitamaAtals;

		// 画面を作る.
		this.CreateLayout();

		// メインボタンを無効にする.
		MainCommand mainCommand = this.gameObject.GetComponent<MainCommand>();
		// Main buttons stay disabled while this screen is open. DestroyAll turns them back on.
		if(mainCommand != null) {
			mainCommand.SetButtonEnable(false);
		}

		// ボタン更新.
		this.UpdateButton();

		// START makes Update idle until a handler asks for a dialog.
		this.selectFormationState = STATE.START;
		isModifyFormation = false;
		this.FinishInitialize();
	}
	
	
	// 有効なレイヤー.
	private bool IsValidWidgetLayer(WidgetLayer layer)
	{
		bool	bIsValid	= false;
		// The range excludes MAX_WIDGET_LAYER, which only counts layers and has no list.
		if (layer >= WidgetLayer.START && layer < WidgetLayer.MAX_WIDGET_LAYER)
		{
			bIsValid = true;
		}
		return bIsValid;
	}
	
	// 深度を設定するウィジェットを加える.
	private void AddWidgetLayer(WidgetLayer layer, UIWidget wid)
	{
		// Null widgets, such as a missing component on a created object, are skipped and get no
		// depth.
		if (this.IsValidWidgetLayer(layer) && wid != null)
		{
			this.widgetList[ (int)layer ].Add(wid);
		}
	}

	// あたり判定.
	private void CreateCollision()
	{
		// Two touch-blocking boxes go into the lowest depth layer.
		const UILayer	layer	= UILayer.LAYER_MIDDLE;
		UIManager		uiMgr	= UIManager.Instance;
		
		UILayoutCollisionBox	cb;
		GameObject				go;
		
		// コレクション.
		cb			= new UILayoutCollisionBox(layer, 0 - 10, 0 - 10, (int)POS.UNDER_BASE_W + 20, 238);
		cb.uiPivot	= UIWidget.Pivot.TopLeft;
		go			= uiMgr.CreateCollisionBox(cb, null);
		UIManager.RelateParentChild(this.m_objRoot, go, false);
		this.AddWidgetLayer(WidgetLayer.START, go.GetComponent<UIWidget>() );

		// コレクション２.
		cb			= new UILayoutCollisionBox(layer, 0 - 10, (int)POS.UNDER_BASE_Y, (int)POS.MITAMA_STOCK_W + 20, (int)POS.MITAMA_STOCK_H - 240);
		cb.uiPivot	= UIWidget.Pivot.TopLeft;
		go			= uiMgr.CreateCollisionBox(cb, null);
		UIManager.RelateParentChild(this.m_objRoot, go, false);
		this.AddWidgetLayer(WidgetLayer.START, go.GetComponent<UIWidget>() );
	}

	// 戻るボタンを作る.
	private void CreateBackButton()
	{
		// Every widget of the back button, sprites and labels alike, goes into COMMON_UNDER_2.
		GameObject go	= this.CreateBackButton("PushReturnButton");
		
		UIWidget[]	wids	= go.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget wid in wids)
		{
			this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, wid);
		}
	}

	// タイトルを作る.
	private void CreateTitle()
	{
		// Title sprites go into START and labels into FONT, so the text is drawn over its own
		// background.
		GameObject go	= this.CreateTitle(SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_CHOICE));
		
		UISprite[]	sprites	= go.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			this.AddWidgetLayer(WidgetLayer.START, sprite);
		}
		
		UILabel[]	labels	= go.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels)
		{
			this.AddWidgetLayer(WidgetLayer.FONT, label);
		}
	}

	// ソートボタンを作る.
	private void CreateSortButton()
	{
		// The button's message is PushFormationSortButton, and the menu type matches the one that
		// method sets.
		GameObject go	= this.CreateSortButton("PushFormationSortButton", MitamaSortMenu.SortMenuType.POSSESS);
		
		UISprite[]	sprites	= go.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, sprite);
		}
		
		UILabel[]	labels	= go.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels)
		{
			this.AddWidgetLayer(WidgetLayer.FONT, label);
		}
	}
	
	// デッキを作る.
    private void CreateLayout()
	{
		// あたり判定作成.
		this.CreateCollision();

		// 戻るボタンを作る.
		this.CreateBackButton();
		
		// タイトルを作る.
		this.CreateTitle();
		
		// ソートボタンを作る.
		this.CreateSortButton();
		
		// 使用デッキを設定.
		this.DeckMitama();
		// ストックデッキを設定.
		this.StockMitama();

		// 総コスト.
		RECTS16		rect;
		// Total-cost frame, given as left/top/width/height in the POS values.
		rect		= new RECTS16(	(short)((int)POS.TOTAL_COST_BASE_X),
									(short)((int)POS.TOTAL_COST_BASE_Y),
									(short)((int)POS.TOTAL_COST_BASE_W),
									(short)((int)POS.TOTAL_COST_BASE_H)	);
		POINTS16	objPos		= new POINTS16((int)POS.TOTAL_COST_X, (int)POS.TOTAL_COST_Y);
		POINTS16	objNumPos	= new POINTS16((int)POS.TOTAL_COST_NUM_X, (int)POS.TOTAL_COST_NUM_Y);
		string		imageName	= "com_win_hanyou_line_b";
	
		string		label	= SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_TOTAL_COST);
		// The UILabel on the returned object is the one CalcDeckCost later writes "cost/limit"
		// into.
		GameObject	obj		= this.CreateNumInfo(label, objPos, string.Empty, objNumPos, rect, imageName, null);
		this.m_objDeckCost	= obj.GetComponent<UILabel>();
		
		this.CalcDeckCost();
		
		// タイトルの背景.
		UILayoutActiveSprite	la3;
		// Centered at (270, 894), 540 × 200. It is parented to m_objDeck but never registered in
		// widgetList, so SetupPriority leaves its depth alone.
		la3				= new UILayoutActiveSprite(	UILayer.LAYER_MIDDLE,
													"com_win_hanyou_slot",
													(int)POS.MITAMA_DECK_BASE_W / 2 + (int)POS.MITAMA_DECK_BASE_X,
													(int)POS.UNDER_BASE_Y + (int)POS.UNDER_BASE_H / 2,
													(int)POS.MITAMA_DECK_BASE_W,
													(int)POS.MITAMA_DECK_BASE_H - 28		);
		la3.uiAtlas		= UIManager.Instance.UICommonAtlas;
		GameObject		go3	= UIManager.Instance.CreateActiveSprite(la3);

		UIManager.RelateParentChild(this.m_objDeck, go3, false);

		// 消去ボタンを作る.
		int				nX, nY, nW, nH;
		// Layouts take center points, so half the size is added: (138 + 100, 800 + 32) = (238,
		// 832), 200 × 64.
		nX	= (int)POS.DETACH_BUTTON_X + (int)POS.DETACH_BUTTON_W / 2;
		nY	= (int)POS.DETACH_BUTTON_Y + (int)POS.DETACH_BUTTON_H / 2;
		nW	= (int)POS.DETACH_BUTTON_W;
		nH	= (int)POS.DETACH_BUTTON_H;
		// A tap sends the message PushAllDetach to this GameObject.
		UILayoutButton	la1	= new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", this.gameObject, "PushAllDetach", nX, nY, nW, nH);
		la1.uiAtlas			= UIManager.Instance.UICommonAtlas;
		GameObject		go1	= UIManager.Instance.CreateButton(la1);
		UIManager.RelateParentChild(this.m_objRoot, go1, false);
		this.allDetachButton	= go1.GetComponent<UIButton>();

		// 消去のテキスト.
		string			strDetach;
		nX		= 0;
		nY		= 0;
		int				nFontWidth;
		nFontWidth		= 28;
		strDetach	= SysMsgManager.GetMsg(		/*	すべてはずす	よみ：									*/
												E_SYS_MSG.BTN_MITAMA_ALLOFF		);
		UILayoutLabel	lb1	= new UILayoutLabel(UILayer.LAYER_MIDDLE, strDetach, nFontWidth, nX, nY,
												UILabelEffect.OUTLINE, Color.black);
		// Created as a child of the button at offset (0, 0), so the text sits on the button's
		// center.
		GameObject		go2	= UIManager.Instance.CreateLabel(lb1, go1);
		UILabel			detachLabel	= go2.GetComponent<UILabel>();
		detachLabel.color	= Color.white;
		
		// Every slot is 0 at start, so the button is dimmed and made untappable.
		if(this.IsSlotEmpty()) {
			this.SetDisableColor(this.allDetachButton.gameObject);
			this.allDetachButton.isEnabled		= false;
		}


		// 決定ボタンを作る.
		nX	= (int)POS.DECIDE_BUTTON_X + (int)POS.DECIDE_BUTTON_W / 2;
		nY	= (int)POS.DECIDE_BUTTON_Y + (int)POS.DECIDE_BUTTON_H / 2;
		nW	= (int)POS.DECIDE_BUTTON_W;
		nH	= (int)POS.DECIDE_BUTTON_H;
		// Decide button centered at (440, 832). Only its color ever changes and isEnabled is never
		// cleared, so PushDecide repeats the validation itself.
		UILayoutButton	la4	= new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", this.gameObject, "PushDecide", nX, nY, nW, nH);
		la4.uiAtlas			= UIManager.Instance.UICommonAtlas;
		GameObject		go4	= UIManager.Instance.CreateButton(la4);
		go4.name			= "DecisionButton";
		UIManager.RelateParentChild(this.m_objRoot, go4, false);
		this.decideButton	= go4.GetComponent<UIButton>();
		
		// 決定のテキスト.
		string			decide;
		nX		= 0;
		nY		= 0;
		nFontWidth		= 28;
		decide	= SysMsgManager.GetMsg(		/*	決定	よみ：けってい	*/
												E_SYS_MSG.BTN_DECIDE		);
		UILayoutLabel	lb2	= new UILayoutLabel(UILayer.LAYER_MIDDLE, decide, nFontWidth, nX, nY,
												UILabelEffect.OUTLINE, Color.black);
		GameObject		go5	= UIManager.Instance.CreateLabel(lb2, go4);
		UILabel			label1	= go5.GetComponent<UILabel>();
		label1.color		= Color.white;

		
		// Possession-count widgets are registered under the mitama frames, with their text in
		// FONT.
		GameObject obj1	= this.CreatePossessNum();
		UISprite[]	sprites	= obj1.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in sprites)
		{
			this.AddWidgetLayer(WidgetLayer.MITAMA_UNDER, sprite);
		}
		
		UILabel[]	labels	= obj1.GetComponentsInChildren<UILabel>();
		foreach(UILabel wLabel in labels)
		{
			Debug.Log(wLabel.text);
			this.AddWidgetLayer(WidgetLayer.FONT, wLabel);
		}

		// Must run after every AddWidgetLayer call. Widgets created later keep whatever depth they
		// were given.
		this.SetupPriority();
		this.SetupBlinkSprite();
    }
	
    // 深度を設定.
    private void SetupPriority()
	{
		// Depths start at the root widget's depth and rise by 1 per widget, with a gap of 10 after
		// each layer, even an empty one. Example: root depth 0 and three START widgets give depths
		// 0–2, and COMMON_UNDER_2 then starts at 13.
		int		nBasePriority	= this.m_objRoot.GetComponent<UIWidget>().depth;
		for (WidgetLayer lay = WidgetLayer.START ; lay < WidgetLayer.MAX_WIDGET_LAYER ; ++lay)
		{
			for (int i = 0 ; i < this.widgetList[ (int)lay ].Count ; ++i)
			{
				this.widgetList[ (int)lay ][i].depth = nBasePriority;
				++nBasePriority;
			}
			nBasePriority += 10;
		}
	}
	
	// ソートメニューを開く.
	private void PushFormationSortButton()
	{
		// Setup runs only on the first open. Later presses reuse the stored menu.
		if(this.sortMenu == null) {
			this.sortMenu = this.gameObject.GetComponent<MitamaSortMenu>();
			this.sortMenu.SetMitamaUIBase(this);
			this.sortMenu.SetMitamaList(this.mitamaList);
			this.sortMenu.SetSortMenuType(MitamaSortMenu.SortMenuType.POSSESS);
		}

		// While the menu is open, both the back and sort buttons are redirected to
		// PushSortBackButton, keeping their long-tap name and target.
		UIButtonInteract interactBack = this.backButton.gameObject.GetComponent<UIButtonInteract>();
		string lName = interactBack.LongTapFunctionName;
		GameObject lObj = interactBack.TargetObject;
		interactBack.SetMessage(lObj, "PushSortBackButton", lName);

		UIButtonInteract interactSort = this.sortButton.gameObject.GetComponent<UIButtonInteract>();
		string sName = interactSort.LongTapFunctionName;
		GameObject sObj = interactSort.TargetObject;
		interactSort.SetMessage(sObj, "PushSortBackButton", sName);

		// The menu's own close button uses the same callback, so all three ways of closing take
		// one path.
		this.sortMenu.OnOpen(new MitamaSortMenu.XButtonCallbackFunc(PushSortBackButton), MenuBase.ANIME.SLIDE2L);
	}

	private void PushSortBackButton()
	{
		// Restores the tap messages stored in the base fields backButtonCallbackFunc and
		// sortButtonCallbackFunc.
		UIButtonInteract interactBack = this.backButton.gameObject.GetComponent<UIButtonInteract>();

		string name = interactBack.LongTapFunctionName;
		GameObject obj = interactBack.TargetObject;

		interactBack.SetMessage(obj, this.backButtonCallbackFunc, name);

		UIButtonInteract interactSort = this.sortButton.gameObject.GetComponent<UIButtonInteract>();

        name = interactSort.LongTapFunctionName;
        obj = interactSort.TargetObject;

        interactSort.SetMessage(obj, this.sortButtonCallbackFunc, name);

		// Slides the menu out; "CloseAnimeEnd" is the message sent when that animation ends.
		this.sortMenu.OnClose(MenuBase.ANIME.SLIDE2R, "CloseAnimeEnd");
	}

	// 各ボタンの更新.
	private void UpdateButton()
	{
		// 決定ボタンの更新.
		if(	(MitamaUtil.IsValidMitamaUID(this.m_DeckMitamaUIDs[0]) == false)
				||
			MitamaUtil.IsDeckCostOver(this.m_DeckMitamaUIDs)	)
		{
			// Decide is dimmed when slot 0 has no valid UID or the whole deck exceeds the cost
			// limit.
			this.SetDisableColor(this.decideButton.gameObject);
		}
		else
		{
			this.SetEnableColor(this.decideButton.gameObject);
		}
		
		// ストック削除ボタンの更新.
		if(this.IsSlotEmpty())
		{
			// Unlike Decide, this button is both dimmed and made untappable.
			this.SetDisableColor(this.allDetachButton.gameObject);
			this.allDetachButton.isEnabled	= false;
		}
		else
		{
			this.SetEnableColor(this.allDetachButton.gameObject);
			this.allDetachButton.isEnabled	= true;
		}
	}
	
	// デッキが空かどうか.
	private bool IsSlotEmpty()
	{
		// "Empty" means every UID equals 0. A nonzero UID counts as filled here even if
		// IsValidMitamaUID would reject it.
		bool	bIsEmpty	= true;
		
		int		i;
		for (i = 0 ; i < this.m_DeckMitamaUIDs.Length ; ++i)
		{
			if (this.m_DeckMitamaUIDs[i] != 0)
			{
				bIsEmpty = false;
				break;
			}
		}
		
		return bIsEmpty;
	}
	
	// デッキコストを計算する.
	private void CalcDeckCost()
	{
		// Builds one VMitama per slot, free slots included, and lets GetMitamaCost total the
		// array.
		VMitama[]	vmitama		= new VMitama[this.m_DeckMitamaUIDs.Length];
		for (int i = 0 ; i < this.m_DeckMitamaUIDs.Length ; ++i)
		{
			vmitama[i] = MitamaUtil.GetDataFromUID(this.m_DeckMitamaUIDs[i]);
		}
		
		this.nowDeckCost		= MitamaUtil.GetMitamaCost(vmitama);
		// Example: a total of 42 with a limit of 60 shows "42/60".
		this.m_objDeckCost.text	= nowDeckCost.ToString() + "/" + DataManager.GetVPlayer().CostLimit;		
	}
	
	// デッキの荒御魂.
    private void DeckMitama()
	{
		// A single rect struct is overwritten and reused for every sprite below.
		RECTS16	rect	= new RECTS16();

		int		nMembers	= DECK_MITAMA_NUM;
		
		UILayoutActiveSprite	la0;
		// Deck base centered at (270, 268), 540 × 228.
		la0				= new UILayoutActiveSprite(	UILayer.LAYER_MIDDLE,
													"com_win_hanyou_slot",
													(int)POS.MITAMA_DECK_BASE_X + (int)POS.MITAMA_DECK_BASE_W / 2,
													(int)POS.MITAMA_DECK_BASE_Y + (int)POS.MITAMA_DECK_BASE_H / 2,
													(int)POS.MITAMA_DECK_BASE_W,
													(int)POS.MITAMA_DECK_BASE_H			);
		la0.uiAtlas		= UIManager.Instance.UICommonAtlas;
		GameObject		go0	= UIManager.Instance.CreateActiveSprite(la0);
		// ベースの位置修正.
		this.m_objDeck.transform.parent = go0.transform.parent;
		this.m_objDeck.transform.localPosition	= Vector3.zero;
		this.m_objDeck.transform.localScale		= Vector3.one;

		UIManager.RelateParentChild(this.m_objDeck, go0, false);
		this.AddWidgetLayer(WidgetLayer.START, go0.GetComponent<UISprite>() );

		// 荒御魂のNULLボタン.
		for (int i = 0 ; i < nMembers; ++i)
		{
			// Frame for slot i, centered at x = 2 + 133i + 68 (slot 1 gives 203) and y = 285.
			rect.x	= (short)( (int)POS.MITAMA_ICON_BASE_X + i * (int)POS.MITAMA_ICON_STEP_X + (int)POS.MITAMA_ICON_BASE_W / 2);
			rect.y	= (short)( (int)POS.MITAMA_ICON_BASE_Y + (int)POS.MITAMA_ICON_BASE_H / 2);
			rect.w	= (short)POS.MITAMA_ICON_BASE_W;
			rect.h	= (short)POS.MITAMA_ICON_BASE_H;
			
			// Only slot 0 gets the leader frame.
			string			path	= ( (i == 0) ? "mtm_prt_mitama_fr_leader" : "mtm_prt_mitama_fr" );
			UILayoutSprite	la1		= new UILayoutSprite(UILayer.LAYER_MIDDLE, path, rect, false);
			GameObject		go1		= UIManager.Instance.CreateSprite(la1);
			UIManager.RelateParentChild(this.m_objDeck, go1, false);

			
			this.AddWidgetLayer(WidgetLayer.MITAMA_UNDER, go1.GetComponent<UISprite>() );
		}

		// 行動順ベース.
		for (int i = 0 ; i < nMembers ; ++i)
		{
			// Slot i's order badge, centered at x = 23 + 133i + 48. Its digit sprite sits at x =
			// 87 + 133i + 10.
			int			nOffsetX		= (int)POS.MITAMA_ICON_STEP_X * i;
			rect.x						= (short)( (int)POS.MITAMA_ACTION_ORDER_X + nOffsetX + (int)POS.MITAMA_ACTION_ORDER_W / 2);
			rect.y						= (short)( (int)POS.MITAMA_ACTION_ORDER_Y + (int)POS.MITAMA_ACTION_ORDER_H / 2);
			rect.w						= (short)POS.MITAMA_ACTION_ORDER_W;
			rect.h						= (short)POS.MITAMA_ACTION_ORDER_H;
			UILayoutSprite	la			= new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_order", rect, true);
			GameObject		go			= UIManager.Instance.CreateSprite(la);
			UIManager.RelateParentChild(this.m_objDeck, go, false);

			this.AddWidgetLayer(WidgetLayer.COMMON_TOP, go.GetComponent<UISprite>() );
		


			// 行動順数字.
			rect.x						= (short)( (int)POS.MITAMA_ACTION_ORDER_NUM_X + nOffsetX + (int)POS.MITAMA_ACTION_ORDER_NUM_W / 2);
			rect.y						= (short)( (int)POS.MITAMA_ACTION_ORDER_NUM_Y + (int)POS.MITAMA_ACTION_ORDER_NUM_H / 2);
			rect.w						= (short)POS.MITAMA_ACTION_ORDER_NUM_W;
			rect.h						= (short)POS.MITAMA_ACTION_ORDER_NUM_H;
			// Picks the digit sprite by slot index, "com_win_order_num_00" through "_03".
			string			path		= string.Format("com_win_order_num_{0:00}", i);
			UILayoutSprite	la2			= new UILayoutSprite(UILayer.LAYER_MIDDLE, path, rect, true);
			GameObject		go2			= UIManager.Instance.CreateSprite(la2);
			UIManager.RelateParentChild(this.m_objDeck, go2, false);

			this.AddWidgetLayer(WidgetLayer.COMMON_TOP_2, go2.GetComponent<UISprite>() );
		}
		
		// 荒御魂のNULLボタン.
		for (int i = 0 ; i < nMembers ; ++i)
		{
			// Slot i's button rect at x = 71 + 133i, y = 284, 94 × 94. It is used as given,
			// without adding half the size as the rects above do.
			rect.x 	= (short)( (int)POS.MITAMA_DECK_X + i * (int)POS.MITAMA_STEP_X );
			rect.y	= (short)POS.MITAMA_DECK_Y;
			rect.w	= (short)POS.MITAMA_DECK_W;
			rect.h	= (short)POS.MITAMA_DECK_H;
			
			GameObject	go	= null;

			// IsValidMitamaUID decides between an empty button and a mitama button built from the
			// slot's UID.
			if (MitamaUtil.IsValidMitamaUID(this.m_DeckMitamaUIDs[i]) == false)
			{
				// 空ボタン.
				go	= this.CreateEmptyButton(rect, "PushDeckMitama", UILayer.LAYER_MIDDLE);
				// PushDeckMitama turns the name back into the slot index with int.Parse, so the
				// name must stay a plain number.
				go.name = i.ToString();
			}
			else
			{
				// 荒御魂.
				VMitama	vmitama	= MitamaUtil.GetDataFromUID(this.m_DeckMitamaUIDs[i]);
				go				= this.CreateMitamaButton(vmitama.MitamaUniqID, rect, this.m_MitamaAtlas, "PushDeckMitama", UILayer.LAYER_MIDDLE);
				go.name = i.ToString();
			}

			// UpdateDeck later redraws every slot through this component, empty ones included.
			this.deckMitamas[ i ] = go.GetComponent<MitamaButton>();

			UIManager.RelateParentChild(this.m_objDeck, go, false);

			this.AddWidgetLayer(WidgetLayer.MITAMA_STILL, this.deckMitamas[i].MitamaStill		);
			this.AddWidgetLayer(WidgetLayer.COMMON_TOP, this.deckMitamas[i].AttributeSprite		);
			this.AddWidgetLayer(WidgetLayer.COMMON_TOP_2, this.deckMitamas[i].RaritySprite		);
			this.AddWidgetLayer(WidgetLayer.FONT, this.deckMitamas[i].SortInfoLabel				);
			this.AddWidgetLayer(WidgetLayer.FONT, this.deckMitamas[i].InfoLabel					);

			// The still sprite is what blinks when this slot is the first free one.
			this.blinkSpriteCandidate[i] = this.deckMitamas[i].MitamaStill;
		}

		// 基礎パラメータ.
		for (int i = 0 ; i < nMembers ; ++i)
		{
			int				nOffsetX	= (int)POS.MITAMA_STEP_X * i;

			// Cost window for slot i, centered at (22 + 133i + 48, 345), 96 × 24.
			RECTS16			rect1		= new RECTS16(	(short)( (int)POS.MITAMA_COST_WIN_X + nOffsetX + (int)POS.MITAMA_COST_WIN_W / 2),
															(short)((int)POS.MITAMA_COST_WIN_Y + (int)POS.MITAMA_COST_WIN_H / 2),
															(short)POS.MITAMA_COST_WIN_W,
															(short)POS.MITAMA_COST_WIN_H		);
			UILayoutSprite	la1			= new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_cost", rect1, true);
			GameObject		go1			= UIManager.Instance.CreateSprite(la1, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild( this.m_objDeck, go1, false );

			this.AddWidgetLayer(WidgetLayer.COMMON_TOP, go1.GetComponent<UISprite>() );
		}

		// コスト・スピードなど基礎パラメータ.
		for (int i = 0 ; i < nMembers ; ++i)
		{
			int				nOffsetX	= (int)POS.MITAMA_STEP_X * i;

			// Only cost is requested, so index 0 of both returned arrays is the only entry.
			MitamaParam[]	param		= { MitamaParam.COST };
			
			VMitama			vm;
			// Runs for free slots too. The label and value strings come from whatever
			// GetDataFromUID returns for them.
			vm = MitamaUtil.GetDataFromUID(this.m_DeckMitamaUIDs[i]);
			string[]		aLabels	= MitamaUtil.GetParamLabelString(vm, param);
			string[]		aParams	= MitamaUtil.GetParamString(vm, param);
			
			// 補正前の数値部分.
			int				fontWidth	= 18;
			
			POINTS16		pos1		= new POINTS16((short)((int)POS.MEMBER_COST_X + nOffsetX),
														(int)POS.MEMBER_COST_Y);
			POINTS16		posNum1		= new POINTS16((short)((int)POS.MEMBER_COST_NUM_X + nOffsetX),
														(int)POS.MEMBER_COST_NUM_Y);
			
			Color		flColor00	= UIManager.GetColorFromRGB(255, 255, 217);
			
			Color		flColor01	= UIManager.GetColorFromRGB(255, 255, 217);
			
			// Labels are shrunk horizontally to about 72% of their width, while their height stays
			// the same.
			const float	scaleX		= 0.7222222f;
			Color		fontOutline	= UIManager.GetColorFromRGB(64, 60, 38);
			
			// コスト.
			UILayoutLabel	flabel	= new UILayoutLabel(UILayer.LAYER_MIDDLE, aLabels[0], fontWidth,
															(int)pos1.x,
															(int)pos1.y,
															UILabelEffect.OUTLINE, fontOutline	);
			// The name is left-pivoted at x = 29 + 133i, and the value below is right-pivoted at x
			// = 109 + 133i, so digits line up on the right.
			flabel.uiPivot	= UIWidget.Pivot.Left;
			GameObject fgo2	= UIManager.Instance.CreateLabel(flabel);
			UILabel lb	= fgo2.GetComponent<UILabel>();
			lb.color	= flColor00;
			
			UIManager.RelateParentChild(this.m_objDeck, fgo2, false);

			Vector3		scale		= fgo2.transform.localScale;
			fgo2.transform.localScale = new Vector3(scale.x * scaleX, scale.y, scale.z);

			this.AddWidgetLayer(WidgetLayer.FONT, fgo2.GetComponent<UILabel>() );

			// コスト値.
			UILayoutLabel		flabelNum	= new UILayoutLabel(UILayer.LAYER_MIDDLE, aParams[0],
																fontWidth,
																(int)posNum1.x,
																(int)posNum1.y,
																UILabelEffect.OUTLINE, fontOutline	);
			flabelNum.uiPivot	= UIWidget.Pivot.Right;
			GameObject			fgo3	= UIManager.Instance.CreateLabel(flabelNum);
			lb			= fgo3.GetComponent<UILabel>();
			lb.color	= flColor01;
			
			UIManager.RelateParentChild(this.m_objDeck, fgo3, false);

			scale					= fgo3.transform.localScale;
			fgo3.transform.localScale = new Vector3(scale.x * scaleX, scale.y, scale.z);

			// Kept so UpdateCostLabel can rewrite the value without rebuilding it.
			this.deckMitamaCostLabel[i] = fgo3.GetComponent<UILabel>();
			this.AddWidgetLayer(WidgetLayer.FONT, this.deckMitamaCostLabel[i]);
		}
	}
	
	// 点滅するべきスプライトを設定する.
	private void SetupBlinkSprite()
	{
		// Every candidate is reset to white first, so a slot that has just been filled stops
		// showing the blink tint.
		foreach (UISprite sprite in this.blinkSpriteCandidate)
		{
			if (sprite != null)
			{
				sprite.color = Color.white;
			}
		}
		// Only the first free slot blinks. With no free slot, ResetBlinkSprite clears the blink.
		int		nEmptySlot	= this.GetEmptySlot();
		if (nEmptySlot >= 0)
		{
			UISprite	sprite	= this.blinkSpriteCandidate[nEmptySlot];
			this.SetBlinkSprite(sprite);
		}
		else
		{
			this.ResetBlinkSprite();
		}
	}
	
	// ストックデッキの荒御魂.
	private void StockMitama()
	{
		// A temporary 10 × 10 collision box is created only to find the parent CreateCollisionBox
		// attaches to. m_objStock moves there and the box is destroyed.
		UILayoutCollisionBox cb		= new UILayoutCollisionBox(UILayer.LAYER_MIDDLE, 0, 0, 10, 10);
		GameObject			go		= UIManager.Instance.CreateCollisionBox(cb);
		UIManager.RelateParentChild(go.transform.parent.gameObject, this.m_objStock, false);
		this.m_objStock.transform.localPosition	= Vector3.zero;
		this.m_objStock.transform.localScale	= Vector3.one;
		Object.Destroy(go);

		RECTS16		rect;
		rect		= new RECTS16(	(short)((int)POS.MITAMA_STOCK_X),			(short)((int)POS.MITAMA_STOCK_Y),
									(short)((int)POS.MITAMA_STOCK_W),			(short)((int)POS.MITAMA_STOCK_H	));

		// スクロールビュー.
		this.mitamaList.SetEnable(true);
		// A tap on a list entry sends PushStockMitama; the other message name is ShowMitamaInfo.
		this.mitamaList.ChangeCallback(this.gameObject, "PushStockMitama", "ShowMitamaInfo");

		this.mitamaList.ChangeDispRect(rect, (int)POS.STOCK_MITAMA_LIST_DISP_LINE);
		this.mitamaList.ChangeType(MitamaList.Type.POSSESS);

		this.mitamaList.ChangeCallback(this.gameObject, "PushStockMitama", "ShowMitamaInfo");
		
		// Uses the same rule as UpdateLayout: with a free slot, entries are checked by
		// ButtonCheckMemberSelect; with a full deck, by ButtonCheckFuncNotEmpty.
		bool	bIsSlotEmpty	= (this.GetEmptySlot() != -1) ? true : false;
		if (bIsSlotEmpty)
		{
			this.mitamaList.CheckButtonEnable(this.ButtonCheckMemberSelect);
		}
		else
		{
			// 荒御魂リストに対してボタン無効化条件チェック処理を登録.
			this.mitamaList.CheckButtonEnable(this.ButtonCheckFuncNotEmpty);
		}
	}
	
	// ボタン無効化条件デリゲート.
	private bool ButtonCheckFuncNotEmpty(ushort uid, int mitamaID, ref string exception, 
											ref Color strColor, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		// Used while the deck is full. It returns true only for UIDs already in the deck, which
		// PushStockMitama removes when tapped. Every other entry gets a gray still and false.
		bool	ret	= false;
		
		MitamaButton.ResetParam(ref exception, ref strColor, ref stillColor, ref type);
		
		// すでに荒御魂が選択されている
		int		nDeckSlot	= System.Array.IndexOf(this.m_DeckMitamaUIDs, uid);
		if(nDeckSlot >= 0)
		{
			exception 	= SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
			strColor	= UIManager.GetColorFromRGB(233, 121, 00);
			type		= MitamaButton.InfoType.SELECT;
			ret			= true;
		}
		else
		{
			stillColor	= Color.gray;
		}
		
		return ret;
	}
	
	// ボタン無効化条件デリゲート.
	private bool ButtonCheckMemberSelect(ushort uid, int mitamaID, ref string exception, ref Color strColor, 
											ref Color stillColor, ref MitamaButton.InfoType type)
	{
		// The order matters. Deck members stay true so they can be tapped off. Then a full deck
		// gives false, and finally a cost overrun gives false with a red message. Example: a total
		// of 50, a limit of 60 and a candidate costing 12 gives 62 > 60, which is COST_OVER.
		bool	ret	= true;
		
		MitamaButton.ResetParam(ref exception, ref strColor, ref stillColor, ref type);
		
		// すでに荒御魂が選択されている.
		if(this.IsInDeck(uid))
		{
			exception 	= SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
			strColor	= UIManager.GetColorFromRGB(233, 121, 00);
			stillColor	= Color.gray;
			type		= MitamaButton.InfoType.SELECT;
		}
		// 消化済み.
		else if (this.GetEmptySlot() == -1)
		{
			// 空きがない.
			ret	= false;
		}
		// コストオーバー.
		else if(this.IsCostOver((ulong)uid))
		{
			string	message		= SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_COST_OVER);
			
			exception 			= message;
			strColor			= Color.red;
			stillColor			= Color.gray;
			type				= MitamaButton.InfoType.COST_OVER;
			
			ret					= false;
		}
		
		return ret;
	}

	// コストオーバー.
	private bool IsCostOver()
	{
		Debug.Log ("==================== MitamaSetFormation::IsCostOver ================================");
		Debug.Log(DataManager.GetVPlayer());
		// Strictly greater, so a deck exactly at the limit passes. It uses the nowDeckCost cached
		// by the last CalcDeckCost.
		return (DataManager.GetVPlayer().CostLimit < this.nowDeckCost);
	}
	
	// コストオーバー.
	private bool IsCostOver(ulong uid)
	{
		// Projected cost if uid joins the deck. Example: 50 + 10 = 60 with a limit of 60 is not
		// over.
		VMitama	mitama	= MitamaUtil.GetDataFromUID(uid);
		
		int		cost	= mitama.GetCost();
		
		return (cost + this.nowDeckCost > DataManager.GetVPlayer().CostLimit);
	}
	
	// レイアウトの更新.
	private void UpdateLayout()
	{
		// デッキのコストを計算.
		this.CalcDeckCost();

		// 表記更新＆行動順並べ替え.
		this.UpdateDeck();
		
		// 各ボタンを更新.
		this.UpdateButton();

		// コストを更新する.
		this.UpdateCostLabel();

		// Chosen after CalcDeckCost and UpdateDeck, so ButtonCheckMemberSelect's cost test reads
		// the new total.
		if (this.GetEmptySlot() == -1)
		{
			// 荒御魂リストに対してボタン無効化条件チェック処理を登録.
			this.mitamaList.CheckButtonEnable(this.ButtonCheckFuncNotEmpty);
		}
		else
		{
			// 荒御魂リストに対してボタン無効化条件チェック処理を登録.
			this.mitamaList.CheckButtonEnable(this.ButtonCheckMemberSelect);
		}

		// 編成スプライトの更新.
		this.SetupBlinkSprite();
	}
	
	// コスト更新.
	void UpdateCostLabel()
	{
		// UpdateDeck may have moved UIDs between slots, so every slot's cost text is rewritten
		// from its current UID.
		int		nMembers	= DECK_MITAMA_NUM;
		for(int i = 0; i < nMembers; ++i) {
			MitamaParam[] param		= { MitamaParam.COST };
			VMitama vm				= MitamaUtil.GetDataFromUID(this.m_DeckMitamaUIDs[i]);
			string[] aParams		= MitamaUtil.GetParamString(vm, param);
			this.deckMitamaCostLabel[i].text	= aParams[0];
		}
	}

	// 保持デッキ中の荒御魂を速度順に並べ替える.
	void DeckMitamaSortBySpeed()
	{
		// Only slots 1–3 are collected. Slot 0 never takes part in the sort.
		List<PlayerMitama> temp	= new List<PlayerMitama>();

		MitamaListSort sorter	= this.mitamaList.listSorter;

		// 指揮以外をソートする.
		for(int i = 1; i < this.m_DeckMitamaUIDs.Length; i++) {
			VMitama	vmitama	= MitamaUtil.GetDataFromUID(this.m_DeckMitamaUIDs[i]);
			PlayerMitama	m = new PlayerMitama(vmitama);
			if (m != null) {
				temp.Add(m);
			}
		}

		// Adds PassiveSkillManager on first use, then initializes it. Its
		// GetActuatePassiveSkillUnits result replaces the collected list.
		PassiveSkillManager pm	= this.gameObject.GetComponent<PassiveSkillManager>();
		if( pm == null ) {
			pm = this.gameObject.AddComponent<PassiveSkillManager>();
		}
		pm.InitFunc();
		PlayerMitama[] currentPassiveActuate = 
				pm.GetActuatePassiveSkillUnits(temp.ToArray());

		temp = new List<PlayerMitama>(currentPassiveActuate);

		// With an empty result the slots are left as they were. Otherwise slots 1–3 are cleared
		// and refilled from slot 1 in descending speed. Example: a result of B (speed 5) and C
		// (speed 9) gives slots 1–3 = C, B, 0.
		if(temp.Count > 0)
		{
			temp = sorter.ExecuteSort(temp, MitamaSortType.SPEED, MitamaSortOrder.DESCENDING);

			for(int i = 1; i < this.m_DeckMitamaUIDs.Length; ++i) {
				this.m_DeckMitamaUIDs[i] = 0;
			}
			for(int i = 0; i < temp.Count; i++) {
				// 指揮以外をコピー.
				int j = i + 1;
				this.m_DeckMitamaUIDs[j] = temp[i].MitamaUniqID;
			}
		}
		temp.Clear(); // ソート用使用済みリストをクリア
	}

	// 行動順.
	private void UpdateDeck()
	{
		// Re-sorts first, then pushes each slot's UID to its button, so icons follow the new
		// order.
		DeckMitamaSortBySpeed();
		
		// 荒御魂変更.
		for (int i = 0 ; i < this.m_DeckMitamaUIDs.Length ; ++i)
		{
			this.deckMitamas[i].SetMitamaAtlas(m_MitamaAtlas);
			this.deckMitamas[i].UpdateStill(this.m_DeckMitamaUIDs[i], MitamaButton.ListType.INVALID);

			MitamaButtonInfo	inf	= this.deckMitamas[i].gameObject.GetComponent<MitamaButtonInfo>();
			// MitamaButtonInfo is optional. When GetDataFromUID returns null, the info is reset to
			// zeros.
			if (inf != null)
			{
				VMitama		mitama	= MitamaUtil.GetDataFromUID(this.m_DeckMitamaUIDs[i]);
				if (mitama != null)
				{
					inf.Init( (int)mitama.MitamaID, (int)mitama.MitamaLevel, mitama.MitamaUniqID);
				}
				else
				{
					inf.Init(0, 0, 0);
				}
			}
		}
	}
	
	// 戻る.
	private void ExecBack()
	{
		this.StartFadeOut();
	}

	/// <summary>
	/// Tears down this screen and hands control to a new MitamaSelectFomation on the same
	/// GameObject.
	/// </summary>
	protected override void FinalizeChildCommand()
	{
		// Runs before the next screen is added, so the list is hidden and the main buttons are
		// re-enabled first.
		this.DestroyAll();
		MitamaSelectFomation sc = this.gameObject.AddComponent<MitamaSelectFomation>();
		sc.Init();
	}

	#endregion
	

	
	#region event method
	// 戻るボタン.
	private void PushReturnButton()
	{
		// Leaving is refused while slot 0 holds no valid UID. Update shows the warning.
		if (!MitamaUtil.IsValidMitamaUID(m_DeckMitamaUIDs[0]))
		{
			// 荒御魂枠が1つも埋まっていない
			this.selectFormationState = STATE.WARN_UNSET_LEADER;
			return;
		}
		
		// Unsaved edits open a yes/no dialog through Update. Otherwise the screen leaves directly.
		if (this.isModifyFormation)
		{
			// 編成を変更した直後のため確認ボタンを表示.
			this.selectFormationState = STATE.CONFIRM_BACK;
		}
		else
		{
			this.ExecBack();
		}
	}

	// 消去.
	private void PushAllDetach()
	{
		// Marks the deck as modified even when it was already empty.
		this.isModifyFormation = true;
		for(int i = 0; i < m_DeckMitamaUIDs.Length; ++i) {
			this.m_DeckMitamaUIDs[i] = 0;
		}
		this.UpdateLayout();
	}
	
	// シーンチェンジを準備する.
	private void PrepareChangeScene()
	{
		// CHANGE_SCENE is ignored by Update, so SUCCESS_DECK_UPDATE triggers this only once.
		this.selectFormationState = STATE.CHANGE_SCENE;
		this.ExecBack();
	}

	// プロトコル通知.
	private bool CB_DECK_UPDATE_SUCCESS(Proto _proto, object _param)
	{
		Debug.Log("デッキ更新成功");

		// Re-enables event notification, which DeckUpdate turned off.
		UIManager.SetEventNotification(true);

		// Update sees this state on the next frame and calls PrepareChangeScene.
		this.selectFormationState = STATE.SUCCESS_DECK_UPDATE;

		// Undoes the FadeOut started in DeckUpdate.
		UIManager.Instance.FadeIn(-1);

		return NetUtil.CB_DECK_UPDATE_SUCCESS(_proto, _param);
	}
	
	// プロトコル通知.
	private bool CB_DECK_UPDATE_FAILED(Proto _proto, object _param)
	{
		Debug.Log("デッキ更新失敗");

		this.selectFormationState	= STATE.RETRY_CONFIRM;

		// The cast expects the failure payload to be a JSONPack.
		JSONPack	jsonPack	= (JSONPack)_param;
		
		this.netErrorString	= NetErrorDialog.GetErrorMessage(jsonPack, true);

		UIManager.Instance.FadeIn(-1);

		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	// ヨース.
	private void YesNoDialogCallbackNet(bool isYes)
	{
		// Yes resends the current deck. No abandons it and requests the start scene.
		if (isYes == true)
		{
			// やり直し.
			this.DeckUpdate();
		}
		else
		{
			// もうやめる.
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}

	// 戻る確認の結果.
	private void YesNoDialogCallbackReturn(bool isYes)
	{
		// Yes saves through PushDecide, which may turn into a warning state instead. No leaves
		// without saving.
		if (isYes)
		{
			this.PushDecide();
		}
		else
		{
			this.ExecBack();
		}
	}


	// デッキ更新の処理.
	private void DeckUpdate()
	{
		// Update idles in this state until one of the network callbacks changes it.
		this.selectFormationState = STATE.WAIT_UPDATE_DECK;

		UIManager.SetEventNotification(false);

		ushort[]	ary	= new ushort[DECK_MITAMA_NUM];
		for (int i = 0 ; i < ary.Length ; ++i)
		{
			ary[i]	= 0;
		}
		
		// 荒御魂デッキ配列加工.
		int			nAryIndex	= 0;
		// Packs the nonzero UIDs to the front of a local copy, for example [A, 0, B, 0] is sent as
		// [A, B, 0, 0]. m_DeckMitamaUIDs itself is left unchanged.
		for (int i = 0 ; i < ary.Length ; ++i)
		{
			if (i >= this.m_DeckMitamaUIDs.Length)
			{
				break;
			}
			// 空データは送らない.
			if (this.m_DeckMitamaUIDs[i] != 0)
			{
				ary[nAryIndex] = this.m_DeckMitamaUIDs[i];
				++nAryIndex;
			}
		}
		
		// deckIndex is cast to byte, and the result arrives through the two callbacks above.
		NetUtil.DeckUpdate((byte)this.deckIndex, ary, CB_DECK_UPDATE_SUCCESS, CB_DECK_UPDATE_FAILED);

		UIManager.Instance.FadeOut(-1, 0.0f);
	}

	// 決定.
	private void PushDecide()
	{
		// Both checks set a warning state for Update and return without sending anything.
		if (!MitamaUtil.IsValidMitamaUID(m_DeckMitamaUIDs[0]))
		{
			// 荒御魂枠が1つも埋まっていない.
			this.selectFormationState = STATE.WARN_UNSET_LEADER;
			return;
		}

		// Uses the cached nowDeckCost, which is kept current by UpdateLayout and Init.
		if (this.IsCostOver() )
		{
			// コストオーバー.
			this.selectFormationState = STATE.WARN_COST_OVER;
			return;
		}
		
		this.DeckUpdate();

	}

	// 編成から荒御魂を削除.
	private void PushDeckMitama(GameObject obj)
	{
		int	index;	
		// Reads the slot index from the name set in DeckMitama.
		index	= int.Parse(obj.name);

		// Clearing slot 0 leaves the leader empty, because the speed sort never moves another UID
		// into slot 0.
		this.m_DeckMitamaUIDs[index] = 0;

		this.isModifyFormation = true;

		this.UpdateLayout();
	}

	// 編成に荒御魂を作成.
	private void PushStockMitama(GameObject obj)
	{
		MitamaButton	mtb		= obj.GetComponent<MitamaButton>();
		// Acts as a toggle: a UID already in the deck is removed, and any other UID takes the
		// first slot holding 0, which may be slot 0.
		ushort			uid = mtb.GetMitamaButtonUniqId();

		int				nDeckSlot	= this.GetDeckSlot(uid);
		if (nDeckSlot != -1)
		{
			// 編成から削除.
			this.m_DeckMitamaUIDs[nDeckSlot]	= 0;
			this.isModifyFormation = true;
		}
		else
		{
			// With no slot holding 0, nothing changes, but UpdateLayout below still runs.
			int	nEmptySlot	= this.GetDeckSlot(0);
			if (nEmptySlot != -1)
			{
				this.m_DeckMitamaUIDs[nEmptySlot] = uid;
				this.isModifyFormation            = true;
				// 空きがあるので編成する.
					
			}
		}
		
		this.UpdateLayout();
	}
	
	// 指定された季自端魂の編成スロット.
	private int	GetDeckSlot(ulong ulMitamaUID)
	{
		// Returns the first matching slot or -1. The ushort entries widen to ulong for the
		// comparison, so GetDeckSlot(0) finds the first free slot.
		int		nIndex	= -1;
		for (int i = 0 ; i < this.m_DeckMitamaUIDs.Length ; ++i)
		{
			if (ulMitamaUID == this.m_DeckMitamaUIDs[i])
			{
				nIndex = i;
				break;
			}
		}
		return nIndex;
	}
	
	// デッキ中にあるかどうか.
	private bool IsInDeck(ulong ulMitamaUID)
	{
		bool	bRet	= ((this.GetDeckSlot(ulMitamaUID) != -1) ? true : false);
		return bRet;
	}
	
	// 編成スロットの空き.
	private int	GetEmptySlot()
	{
		// The first slot whose UID fails IsValidMitamaUID, or -1 when every slot is valid. It
		// picks both the list's check delegate and the blinking slot.
		int		nIndex = -1;
		for (int i = 0 ; i < this.m_DeckMitamaUIDs.Length ; ++i)
		{
			if (MitamaUtil.IsValidMitamaUID(this.m_DeckMitamaUIDs[i]) == false)
			{
				nIndex = i;
				break;
			}
		}
		return nIndex;
	}
	
	#endregion
	
	// 全部破棄.
	private void DestroyAll()
	{
		// リストを非表示
		if( mitamaList ) {
			// Unity's bool check on the list skips this when it is missing. Reading the property
			// may first fetch it from MitamaCommand.
			mitamaList.SetEnable(false);
		}
		
		Object.Destroy(this.m_objRoot);
		Object.Destroy(this.m_objDeck);
		Object.Destroy(this.m_objStock);
		// Object.Destroy takes effect at the end of the frame, so the lines below still run on
		// this component.
		Object.Destroy(this);
		MainCommand mainCommand = this.gameObject.GetComponent<MainCommand>();
		if(mainCommand != null) {
			mainCommand.SetButtonEnable(true);
		}
	}
	
	// 破棄.
	private void OnDestroy()
	{
		// Also removes the root when this component is destroyed some other way than DestroyAll.
		if (this.m_objRoot != null)
		{
			Object.Destroy(this.m_objRoot);
		}
	}
	
	// 更新.
	protected override void Update()
	{
		// Dialog states call the dialog creator every frame until it returns true. Yes/no dialogs
		// then move to a waiting state so they are not opened again, and their callbacks choose
		// what happens next.
		base.Update();

		// 状態管理.
		switch (this.selectFormationState)
		{
		case STATE.START:
			break;
		case STATE.WARN_UNSET_LEADER:
			{
				// 指揮官が設定されていない.
				string	message	= SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_ERR_NO_SYUKON);
				bool	bFinish	= UIManager.Instance.CreateConfirmDialog(message);
				if (bFinish == true)
				{
					this.selectFormationState = STATE.START;
				}
			}
			break;
		case STATE.WARN_COST_OVER:
			{
				// コストオーバー.
				string	message	= SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_ERR_COSTOVER);
				bool	bFinish	= UIManager.Instance.CreateConfirmDialog(message);
				if (bFinish == true)
				{
					this.selectFormationState = STATE.START;
				}
			}
			break;
		case STATE.CONFIRM_BACK:
			{
				string	message	= SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_HENSEI_HENKOU_KAKUNIN);
				bool	bFinish		= UIManager.Instance.CreateYesNoDialog(message, YesNoDialogCallbackReturn, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
				if(bFinish == true)
				{
					this.selectFormationState = STATE.CONFIRMING_BACK;
				}
			}
			break;
		case STATE.CONFIRMING_BACK:
			break;
		case STATE.WAIT_UPDATE_DECK:
			break;
		case STATE.RETRY_CONFIRM:
			{
				bool	bFinish		= UIManager.Instance.CreateYesNoDialog(this.netErrorString, YesNoDialogCallbackNet, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD);
				if(bFinish == true)
				{
					this.selectFormationState = STATE.RETRY_CONFIRMING;
				}
			}
			break;
		case STATE.RETRY_CONFIRMING:
			break;
		case STATE.SUCCESS_DECK_UPDATE:
			this.PrepareChangeScene();
			break;
		case STATE.CHANGE_SCENE:
			break;
		case STATE.POPUP_ERROR:
			{
				// Shows the return-to-title message with ChangeSceneTitle as its callback, then
				// stays in GOTO_TITLE.
				string	message	= NetErrorDialog.GetReturnTitleMessage();
				bool	bFinish	= UIManager.Instance.CreateConfirmDialog(message, ChangeSceneTitle);
				if (bFinish == true)
				{
					this.selectFormationState = STATE.GOTO_TITLE;
				}
			}
			break;
		case STATE.GOTO_TITLE:
			break;
		default:
			break;
		}
	}
	

	protected override void PushMitamaInfoBackButton()
	{
		// The list display is refreshed before the base class handles closing the info view.
		this.mitamaList.UpdateListDisp();
		base.PushMitamaInfoBackButton();
	}
	
#endregion
	
#region enum(private)
	/// <summary>
	/// Screen positions in pixels. Most are top-left corners and sizes, and the code adds half the
	/// size to get the centers its layouts take.
	/// </summary>
	private enum POS : int
	{
		DETACH_BUTTON_X		= 138,	// 消去ボタン.
		DETACH_BUTTON_Y		= 800,	// 消去ボタン.
		DETACH_BUTTON_W		= 200,	// 消去ボタン.
		DETACH_BUTTON_H		= 64,	// 消去ボタン.
		
		DECIDE_BUTTON_X		= 340,	// 決定ボタン.
		DECIDE_BUTTON_Y		= 800,	// 決定ボタン.
		DECIDE_BUTTON_W		= 200,	// 決定ボタン.
		DECIDE_BUTTON_H		= 64,	// 決定ボタン.
		
		
		TOTAL_COST_BASE_X	= -23,	// 総コストベース.
		TOTAL_COST_BASE_Y	= 157,	// 総コストベース.
		TOTAL_COST_BASE_W	= 305,	// 総コストベース.
		TOTAL_COST_BASE_H	= 32,	// 総コストベース.
		
		TOTAL_COST_X		= 34,	// 総コスト.
		TOTAL_COST_Y		= 173,	// 総コスト.
		TOTAL_COST_NUM_X	= 249,	// 総コスト数値.
		TOTAL_COST_NUM_Y	= 173,	// 総コスト数値.
		
		MITAMA_DECK_BASE_X	= 0,	// 荒御魂ベース.
		MITAMA_DECK_BASE_Y	= 154,	// 荒御魂ベース.
		MITAMA_DECK_BASE_W	= 540,	// 荒御魂べース.
		MITAMA_DECK_BASE_H	= 228,	// 荒御魂べース.
		MITAMA_ICON_BASE_X	= 2,	// 荒御魂アイコンベース.
		MITAMA_ICON_BASE_Y	= 195,	// 荒御魂アイコンベース.
		MITAMA_ICON_BASE_W	= 136,	// 荒御魂アイコンベース.
		MITAMA_ICON_BASE_H	= 180,	// 荒御魂アイコンベース.
		MITAMA_ICON_STEP_X	= 133,	// 荒御魂アイコンベースのＸ間隔.
		
		MITAMA_ACTION_ORDER_X		= 23,	// 行動順.
		MITAMA_ACTION_ORDER_Y		= 205,	// 行動順.
		MITAMA_ACTION_ORDER_W		= 96,	// 行動順.
		MITAMA_ACTION_ORDER_H		= 24,	// 行動順.
		
		MITAMA_ACTION_ORDER_NUM_X	= 87,	// 行動順数値.
		MITAMA_ACTION_ORDER_NUM_Y	= 205,	// 行動順数値.
		MITAMA_ACTION_ORDER_NUM_W	= 20,	// 行動順数値.
		MITAMA_ACTION_ORDER_NUM_H	= 22,	// 行動順数値.
		
		MEMBER_COST_BG_X	= 22,	// メンバーコスト背景.
		MEMBER_COST_BG_Y	= 333,	// メンバーコスト背景.
		MEMBER_COST_BG_W	= 96,	// メンバーコスト背景.
		MEMBER_COST_BG_H	= 24,	// メンバーコスト背景.
		
		MEMBER_COST_X		= 29,	// コスト.
		MEMBER_COST_Y		= 345,	// コスト.
		
		MEMBER_COST_NUM_X	= 109,	// コスト数値.
		MEMBER_COST_NUM_Y	= 345,	// コスト数値.
		
		MITAMA_COST_WIN_X	= 22,	// コスト欄.
		MITAMA_COST_WIN_Y	= 333,	// コスト欄.
		MITAMA_COST_WIN_W	= 96,	// コスト欄.
		MITAMA_COST_WIN_H	= 24,	// コスト欄.
		
		MITAMA_DECK_X		= 71,	// デッキの荒御魂.
		MITAMA_DECK_Y		= 284,	// デッキの荒御魂.
		MITAMA_DECK_W		= 94,	// デッキの荒御魂.
		MITAMA_DECK_H		= 94,	// デッキの荒御魂.
		MITAMA_STEP_X		= 133,	// 荒御魂感覚.
		
		MITAMA_STOCK_X		= 6,	// ストックの荒御魂.
		MITAMA_STOCK_Y		= 382,	// ストックの荒御魂.
		MITAMA_STOCK_W		= 520,	// ストックの荒御魂.
		MITAMA_STOCK_H		= 416,	// ストックの荒御魂.
				
		STOCK_MITAMA_LIST_ITEM_STEP_X = 104,	// アイテム間隔.

		/// <summary>
		/// Passed to ChangeDispRect as the number of visible list lines.
		/// </summary>
		STOCK_MITAMA_LIST_DISP_LINE = 4,	// 表示行数.

		
		UNDER_BASE_X		= 0,	// 下部ベース.
		UNDER_BASE_Y		= 794,	// 下部ベース.
		UNDER_BASE_W		= 540,	// 下部ベース.
		UNDER_BASE_H		= 200,	// 下部ベース.
	}
		
	// 状態.
	private enum STATE : int
	{
		/// <summary>
		/// START and NORMAL share 0. The field starts at INVALID (-1), which no case handles.
		/// </summary>
		START = 0,
		NORMAL = 0,
		WARN_UNSET_LEADER,	// 指揮官が設定されていない.
		WARN_COST_OVER,		// コストオーバー.
		CONFIRM_BACK,		// 戻る確認.
		CONFIRMING_BACK,	// 戻る確認.
		WAIT_UPDATE_DECK,	// デッキ更新の通知待ち.
		RETRY_CONFIRM,		// やり直し確認.
		RETRY_CONFIRMING,	// やり直し確認.
		SUCCESS_DECK_UPDATE,// 編成完了.
		CHANGE_SCENE,		// 編成変更後のシーンチェンジ.
		POPUP_ERROR,		// エラーのダイアログを表示.
		GOTO_TITLE,			// タイトルへ戻る確認.
		
		MAX_STATE,			// ステートの最大.
		INVALID = -1,		// 無効.
	}
	
	// レイヤー.
	private enum WidgetLayer
	{
		/// <summary>
		/// The declaration order sets drawing order. SetupPriority walks START to FONT in ascending
		/// order, so FONT text gets the highest depths. COMMON_UNDER is the same list as START.
		/// </summary>
		START, // = WidgetLayer.COMMON_UNDER
		COMMON_UNDER = WidgetLayer.START,
		COMMON_UNDER_2,
		
		MITAMA_UNDER,
		MITAMA_STILL,
		MITAMA_TOP_1,
		MITAMA_TOP_2,
		
		COMMON_TOP,
		COMMON_TOP_2,
		
		FONT,
		
		MAX_WIDGET_LAYER
	}
#endregion
}
