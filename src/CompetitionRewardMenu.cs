/*
 * Shows a popup with buttons for total and daily competition rankings plus a close button; each
 * ranking button opens a web view dialog whose URL WebViewManager gives for that button's index.
 * Initialize adds a CompetitionPtReward component to the same object and caches the
 * ReceptionManager. CreateLayout builds the roots, window and buttons, then plays the spread open
 * animation. OnUpdate polls menuState and, on CLOSE, DeactiveMenu sends the scene to TOP and
 * destroys both roots.
 */
using UnityEngine;

public class CompetitionRewardMenu : MenuBase {
	#region enum

	/// <summary>
	/// The values match button indices: each button is named with its index, and ClickedMenuBtn
	/// parses that name back into this enum.
	/// </summary>
	public enum E_BTN {
		TOTAL_ORDER = 0,
		DAILY_ORDER,
		NUM,

		INVALID,
	}
	#endregion
	#region メンバ変数

	private CompetitionPtReward compPtReward;
	private ReceptionManager receptionMgr;
	#endregion
	#region 初期化処理

	public void Initialize() {
		this.compPtReward = gameObject.AddComponent<CompetitionPtReward>();
		this.compPtReward.Initialize();

		this.receptionMgr = this.gameObject.GetComponent<ReceptionManager>();
	}

	public void CreateLayout() {
		DecidePutInfo("", UILayer.LAYER_MIDDLE);
		
		CreateWindow();
		
		CreateButton();

		CreateBackBtn();

		OnOpen(ANIME.SPREAD);
	}

	protected override void DecidePutInfo(string title, UILayer lyr) {
		UIManager uiMgr = UIManager.Instance; // 処理速度向上用

		// The root is centred on screen at half the image width and height.
		UILayoutBase rootCom = new UILayoutBase(lyr, global::UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMgr.ImageWidth/2, uiMgr.ImageHeight/2, 4, 4);
		rootCom.uiPivot = UIWidget.Pivot.Center;
		menuRoot = uiMgr.CreateUIWidget(rootCom);
		menuRoot.name = "CompetitionRewardMenu";

		// Every window part hangs under animeRoot, so the open and close animations move them
		// together.
		UILayoutBase animeCom = new UILayoutBase(lyr, global::UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4);
		animeCom.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiMgr.CreateUIWidget(animeCom, menuRoot);
		animeRoot.name = "MenuAnimeRoot";

		SetDefaultTransform();
	}

	public override void DeactiveMenu() {
		this.receptionMgr.NextScene = ReceptionManager.E_SCENE.TOP;

		base.DeactiveMenu();
		Destroy(menuRoot);
		Destroy(animeRoot);
	}

	/// <summary>
	/// Always returns START; its only effect is tearing the menu down once the state is CLOSE.
	/// </summary>
	public MenuBase.RETCODE OnUpdate() {
		MenuBase.RETCODE ret = MenuBase.RETCODE.START;

		MenuBase.STATE menuState = this.menuState;
		switch (menuState) { // アニメによって最後を判定

		case STATE.CLOSE:
			DeactiveMenu(); 
			break;
		}

		return ret;
	}
	#endregion
	#region レイアウト初期化
	private void CreateWindow() {
		int x = 270;
		int y = 510-30;
		int width = 508;
		int height = 306;
		UILayoutActiveSprite uiLayout = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou", x, y, width, height);
		uiLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject obj = UIManager.Instance.CreateActiveSprite(uiLayout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, obj, false);
	}

	private void CreateButton() {
		// BtnRoot
		int x = 270;
		// Button i sits at y 425 + 110*i, so the two buttons are at 425 and 535.
		int y = 450-25;
		int width = 404;
		int height = 108;
		int deltaY = 110;
		
		string[] BtnMsgList = { SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_SOUGOUJYUNI), SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KYOUNOJYUNI) };
		
		// The count of 2 must match BtnMsgList, which is indexed by i.
		for (int i = 0; i < 2; i++) {
			GameObject obj = null;
			{
				// ボタン
				UILayoutButton uiLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_00_00", 
				                                             gameObject, "ClickedMenuBtn", x, y + deltaY * i, width, height, E_SE.CMN_CHOICE, "");
				uiLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
				obj = UIManager.Instance.CreateButton(uiLayout, null, UISprite.Type.Simple);
				// The index string set here is what ClickedMenuBtn parses.
				obj.name = i.ToString();
				UIManager.RelateParentChild(animeRoot, obj, false);
			}

			{
				// メッセージ
				UILayoutLabel uiLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, BtnMsgList[i], 28, x, y + deltaY * i);
				GameObject msg_obj = UIManager.Instance.CreateLabel(uiLayout);
				UILabel msg_label = msg_obj.GetComponent<UILabel>();
				msg_label.color = UIManager.Instance.defaultBlack;
				UIManager.RelateParentChild(obj, msg_obj, false);
			}
		}
	}

	private void CreateBackBtn() {
		// x,y は MENU_ROOT からの相対位置
		int backBtn_X = 40;
		int backBtn_Y = 335;

		UILayoutButton uiLayout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_batu", gameObject, "ClickedBackBtn", backBtn_X, backBtn_Y, E_SE.CMN_CHOICE, "");
		uiLayout.uiAtlas = UIManager.Instance.UICommonAtlas;
		GameObject backBtn = UIManager.Instance.CreateButton(uiLayout, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, backBtn, false);
	}
	#endregion
	#region アクション系

	void ClickedMenuBtn(GameObject obj) {
		// A button named "1" gives DAILY_ORDER, which selects the daily URL and title.
		E_BTN btnNO = (E_BTN)(int.Parse(obj.name));
		string url = WebViewManager.Instance.GetCompeURLString(btnNO);
		string title = (btnNO==E_BTN.TOTAL_ORDER)? SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_SOUGOUJYUNIHOUSYU) : SysMsgManager.GetMsg(E_SYS_MSG.SYUREN_COMD_KYOUNOJYUNIHOUSYU);
		UIManager.Instance.CreateWebViewDialog(url, title, null, null, UILayer.LAYER_FRONT, true);
	}

	void ClickedBackBtn() {
		// Starts the close animation only; the teardown happens in OnUpdate once menuState is
		// CLOSE.
		OnClose(this.animeType, "CloseAnimeEnd");
	}
	#endregion
}
