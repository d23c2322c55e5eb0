/*
 * Builds and runs a menu of ticket-paid ten-result draws, with one entry per record queued by
 * SetTicketGachaData, which callers must fill before OnCreate lays the entries out. A draw click
 * checks, in this order, that the ticket draw is open, that the entry has enough sub-tickets or
 * tickets, the MitamaLimit and the Hougyoku balance, and only then asks for confirmation.
 * StartChargeGacha hides the menu and sends NetUtil.TicketLot; the success callback copies results
 * into mitama and refreshes that entry's counts, while the failure callback shows an error dialog
 * or offers a retry. Button names carry indices or IDs back to the click handlers, and the
 * per-entry UI lists share the index of ticketInfoList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TicketGacha : ChargeGacha
{
	// 選択されたガチャ情報インデックス
	private int selectedDataIndex;

	// スクロールリスト
	private UIScrollList scrollList;



	// チケット使用フラグ
	#region ticke_list
	[SerializeField]
	private bool isUseTicket;

	/// <summary>
	/// Starts true, but IsShortageTicket rewrites it before ClickedTicketGachaBtn reads it, and the
	/// failure callback also reads it to choose which ticket name to show.
	/// </summary>
	[SerializeField]
	private bool isUseSubTicket = true;

	#endregion // ticke_list



	#region obj_list
	// チケットガチャ回す
	private List<UISprite> tenGachaBtnUISpriteList;

	// ガチャ回すラベル
	private List<UISprite> tenGachaLblUISpriteList;

	// 所持チケット数
	private List<UILabel> ticketNumUILabel;

	// ガチャ情報
	private List<TicketInfo> ticketInfoList;
	#endregion // obj_list



	#region structure
	// チケットガチャ情報
	private class TicketInfo
	{
		public int ticketID = 0;

		/// <summary>
		/// IsShortageTicket compares ticketNum and subTicketNum with the per-draw amounts, and the
		/// success callback overwrites them with the server's counts.
		/// </summary>
		public uint ticketNum = 0;

		public uint subTicketNum = 0;

		public string bannerURL = string.Empty;

		/// <summary>
		/// When true, CreateTicketGachaMenu attaches the extra icon to this entry's draw button.
		/// </summary>
		public bool isLotAddition = false;

		public TicketInfo(int _ticketID, uint _ticketNum, uint _subTicketNum, string _bannerURL, bool _isAddition)
		{
			this.ticketID = _ticketID;
			this.ticketNum = _ticketNum;
			this.subTicketNum = _subTicketNum;
			this.bannerURL = _bannerURL;
			this.isLotAddition = _isAddition;
		}
	}
	#endregion // structure


	/// <summary>
	/// チケットガチャ用の情報を取得
	/// </summary>
	/// <param name="vLotDataIdx"></param>
	public void SetTicketGachaData(int vLotDataIdx)
	{
		// The list is created lazily, so repeated calls append entries until
		// ClickedTicketGachaBackBtn clears it.
		if (this.ticketInfoList == null)
		{
			this.ticketInfoList = new List<TicketInfo>();
		}

		VLotData vLotData = DataManager.GetVLot();
		// Only the ticket ID depends on vLotDataIdx; the counts, banner URL and addition flag are
		// taken from whatever the lot data currently holds.
		int ticketID = vLotData.GetTicketID(vLotDataIdx);
		uint ticketNum = vLotData.TicketCount;
		uint subTicketNum = vLotData.CouponCount;
		string bannerURL = vLotData.TicketBannerURL;
		bool isLotAddition = vLotData.LotAdditionF;
		TicketInfo ticketInfo = new TicketInfo(ticketID, ticketNum, subTicketNum, bannerURL, isLotAddition);

		this.ticketInfoList.Add(ticketInfo);
	}

	/// <summary>
	/// ガチャメニュー生成
	/// </summary>
	/// <param name="lyr"></param>
	/// <returns></returns>
	public bool OnCreate(UILayer lyr = UILayer.LAYER_MIDDLE)
	{
		// 初期化
		this.selectedDataIndex = 0;
		// The scroll list is reset so CreateScrollList decides again from the current entry count;
		// with a single entry it stays null.
		this.scrollList = null;

		// メンバー変数の初期化
		this.DecidePutInfo(string.Empty, lyr);

		// チケットガチャメニューを作成
		this.CreateTicketGahcaMenu(lyr);

		// Returns true on every path.
		return true;
	}

	/// <summary>
	/// チャージガチャ戻るボタン
	/// </summary>
	protected override void ClickedChargeGachaBackBtn()
	{
	}

	/// <summary>
	/// チケットガチャメニュー生成
	/// </summary>
	/// <param name="lyr"></param>
	private void CreateTicketGahcaMenu(UILayer lyr)
	{
		this.parentObj = new GameObject("TicketGachaBase");
		this.CreateScrollList();

		// 10回引くボタン(ガチャ回す/結果発表ラベル付き)
		this.tenGachaBtnUISpriteList = new List<UISprite>();
		this.tenGachaLblUISpriteList = new List<UISprite>();
		this.ticketNumUILabel = new List<UILabel>();
		// Each entry is shifted down by this spacing. For example, entry 1 places its box at 736 +
		// 136 + 200 = 1072 and its draw button at 708 + 736 = 1444.
		int spaceHeight = 736;
		for (int i = 0; i < this.ticketInfoList.Count; ++i)
		{
			// 当たり判定作成
			UILayoutCollisionBox layout = new UILayoutCollisionBox(lyr, 270, spaceHeight * i + 136 + 200, 540, 400);
			GameObject obj = UIManager.Instance.CreateCollisionBox(layout);
			// The box serves only as a positioned parent for the entry's widgets, so its collider
			// is removed.
			UnityEngine.Object.Destroy(obj.GetComponent<BoxCollider>());
			UIManager.RelateParentChild(this.animeRoot, obj);

			// ガチャを回す(title画面)
			POINTS16 titlePos = new POINTS16(271, (short)(708 + i * spaceHeight));
			GameObject titleObj = this.CreateTicketGachaBtn(lyr, titlePos, i);
			// Every widget of the entry is re-parented under obj, so adding obj to the scroll list
			// moves the whole entry as one item.
			UIManager.RelateParentChild(obj, titleObj);

			// ガチャを回す(ラベル)
			POINTS16 lblPos = new POINTS16(87, (short)(644 + i * spaceHeight));
			GameObject lblObj = this.CreateGachaBtnLabel(lyr, lblPos);
			UIManager.RelateParentChild(obj, lblObj);

			// チケット枚数読み込み
			RECTS16 ticketNumRect = new RECTS16(16, (short)(536 + i * spaceHeight), 508, 98);
			uint ticketNum = this.ticketInfoList[i].ticketNum;
			uint subTicketNum = this.ticketInfoList[i].subTicketNum;
			GameObject ticketObj = this.CreateTicketNumObj(lyr, ticketNumRect, ticketNum, subTicketNum);
			UIManager.RelateParentChild(obj, ticketObj);

			// 告知バナー
			RECTS16 bannerRect = new RECTS16(0, (short)(136 + spaceHeight * i), 540, 400);
			GameObject bannerObj = this.CreateGachaBanner(lyr, bannerRect, this.ticketInfoList[i].bannerURL);
			UIManager.RelateParentChild(obj, bannerObj);

			// 提供割合ボタン
			RECTS16 ratioRect = new RECTS16(62, (short)(798 + spaceHeight * i), 156, 64);
			GameObject ratioObj = this.CreateProvisionRatioBtn(lyr, ratioRect);
			// The ticket ID is stored in the object name, and ClickedTicketGachaOfferRatio parses
			// it back to build the rates URL.
			ratioObj.name = this.ticketInfoList[i].ticketID.ToString();
			UIManager.RelateParentChild(obj, ratioObj);
			this.SetButtonProperty(ratioObj, "ClickedTicketGachaOfferRatio");

			// 購入ボタン
			RECTS16 purchaseRect = new RECTS16(242, (short)(798 + spaceHeight * i), 236, 64);
			GameObject purchaseObj = this.CreatePurchaseBtn(lyr, purchaseRect);
			UIManager.RelateParentChild(obj, purchaseObj);
			this.SetButtonProperty(purchaseObj, "ClickedTicketGachaPurchaseBtn");

			// スペシャルオマケガチャリストの時だけ追加
			if (this.ticketInfoList[i].isLotAddition)
			{
				// 挑戦券チケットガチャ特別版のオマケアイコン
				RECTS16 iconRect = new RECTS16(23, (short)(650 + i * spaceHeight), 128, 88);
				GameObject iconObj = this.CreateAdditionIcon(lyr, iconRect);
				UIManager.RelateParentChild(titleObj, iconObj);
			}

			// スクロールリストに追加
			if (this.scrollList != null)
			{
				this.scrollList.AddItem(obj);
			}
		}

		// スクロールリストの表示開始
		if (this.scrollList != null)
		{
			this.scrollList.DispStart();
		}

		// タイトル作成
		this.CreateGachaTitle(SysMsgManager.GetMsg(E_SYS_MSG.CMD_GATYA_TICKET), UILayer.LAYER_FRONT);

		// 戻るボタン
		GameObject backBtnObj = this.CreateGachaBackBtn(UILayer.LAYER_FRONT);
		UIButtonInteract btn = backBtnObj.GetComponent<UIButtonInteract>();
		// The back button is pointed at the ticket handler, because the ChargeGacha override here
		// is left empty.
		btn.ClickFunctionName = "ClickedTicketGachaBackBtn";

		// 更新(ボタンとかの変更がある時)
		this.UpdateUIParts();
	}

	/// <summary>
	/// ボタンのCallback設定
	/// </summary>
	/// <param name="btnObj"></param>
	private void SetButtonProperty(GameObject btnObj, string callbackFunc, UIButtonEffect.EffectType effType = UIButtonEffect.EffectType.START)
	{
		// ClickFunctionNameを上書き
		UIButtonInteract btn = btnObj.GetComponent<UIButtonInteract>();
		// The handler is chosen by name, so the string must match a method on this component.
		btn.ClickFunctionName = callbackFunc;

		// ボタン拡大してから上下に動かす。
		UIButtonEffect btnEff = btnObj.GetComponent<UIButtonEffect>();
		btnEff.SetEffectType(effType);
	}

	/// <summary>
	/// スクロールリスト生成
	/// </summary>
	private void CreateScrollList()
	{
		// 2つ以上あったら生成
		bool isMultiple = this.ticketInfoList.Count > 1;
		// A scroll list is built only when there are at least two entries.
		if (isMultiple)
		{
			int posX = UIManager.Instance.ImageWidth / 2;
			int posY = 499;
			// 一画面の表示画像サイズ
			int scrollWidth = UIManager.Instance.ImageWidth;
			int scrollHeight = 726;
			// スクロールの可動範囲
			int moveAreaWidth = UIManager.Instance.ImageWidth;
			int moveAreaHeight = 726;

			UILayoutScrollList layout = new UILayoutScrollList(UILayer.LAYER_MIDDLE, UIDirection.VERTICAL, posX, posY, scrollWidth, scrollHeight, moveAreaWidth, moveAreaHeight, false, -4, false, true);
			GameObject obj = UIManager.Instance.CreateScrollList(layout);

			this.scrollList = obj.GetComponent<UIScrollList>();
			UIManager.RelateParentChild(this.animeRoot, obj);
		}
	}

	/// <summary>
	/// チケットガチャを回すボタン
	/// </summary>
	/// <param name="lyr"></param>
	/// <param name="pos"></param>
	/// <param name="index"></param>
	/// <returns></returns>
	private GameObject CreateTicketGachaBtn(UILayer lyr, POINTS16 pos, int index)
	{
		UILayoutButton layout = new UILayoutButton(lyr, "gty_btm_hougyoku_base_00", this.gameObject, "ClickedTicketGachaBtn", pos.x, pos.y, E_SE.COMMON_END);
		layout.EffectType = UIButtonEffect.EffectType.START;
		GameObject obj = UIManager.Instance.CreateButton(layout);
		// The entry index is stored in the name, and ClickedTicketGachaBtn parses it into
		// selectedDataIndex.
		obj.name = index.ToString();
		UIManager.RelateParentChild(this.animeRoot, obj);

		// 更新に必要
		UISprite sprit = obj.GetComponentInChildren<UISprite>();
		// The sprite is kept so UpdateUIParts can swap the enabled and disabled images at the same
		// index.
		this.tenGachaBtnUISpriteList.Add(sprit);

		return obj;
	}

	/// <summary>
	/// ラベルを作成
	/// </summary>
	/// <param name="lyr"></param>
	/// <param name="pos"></param>
	/// <returns></returns>
	private GameObject CreateGachaBtnLabel(UILayer lyr, POINTS16 pos)
	{
		UILayoutSprite layout = new UILayoutSprite(lyr, "gty_btm_hougyoku_02_00", pos.x, pos.y);
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject obj = UIManager.Instance.CreateSprite(layout);
		UIManager.RelateParentChild(this.animeRoot, obj);

		// 更新に必要
		UISprite sprit = obj.GetComponent<UISprite>();
		this.tenGachaLblUISpriteList.Add(sprit);

		return obj;
	}

	/// <summary>
	/// チケット所持数を生成
	/// </summary>
	/// <param name="lyr"></param>
	/// <param name="rect"></param>
	/// <param name="_ticketNum"></param>
	/// <param name="_subTicketNum"></param>
	/// <returns></returns>
	private GameObject CreateTicketNumObj(UILayer lyr, RECTS16 rect, uint _ticketNum, uint _subTicketNum)
	{
		GameObject obj = null;
		// The sliced background becomes the parent of both labels and is what the caller attaches
		// to the entry.
		UILayoutSprite layout = new UILayoutSprite(lyr, "com_win_hanyou_01", rect.x, rect.y, rect.w, rect.h, true);
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		obj = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);

		int textX = 272;
		int textY = rect.y + 36;
		UILayoutLabel textLayout = new UILayoutLabel(lyr, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.GTY_TICHKET_NUM), _ticketNum, _subTicketNum)
						, 20, textX, textY);
		GameObject textObj = UIManager.Instance.CreateLabel(textLayout);
		UILabel textUILabel = textObj.GetComponent<UILabel>();
		textUILabel.color = UIManager.Instance.defaultBlack;
		// Only this count label is kept, because the success callback rewrites it after a draw;
		// the second label is never updated.
		this.ticketNumUILabel.Add(textUILabel);
		UIManager.RelateParentChild(obj, textObj);

		int textX2 = 272;
		int textY2 = rect.y + 60;
		// The notice is filled with the per-draw sub-ticket amount read from the adjust
		// parameters.
		UILayoutLabel textLayout2 = new UILayoutLabel(lyr, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.GTY_TICKETGATYA_ATTENTION), DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_SUB_TICKET_ONE_TIME))
						, 20, textX2, textY2);
		GameObject textObj2 = UIManager.Instance.CreateLabel(textLayout2);
		UILabel textUILabel2 = textObj2.GetComponent<UILabel>();
		textUILabel2.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(obj, textObj2);

		return obj;
	}

	/// <summary>
	/// オマケアイコンの生成
	/// </summary>
	/// <param name="lyr"></param>
	/// <param name="rect"></param>
	/// <returns></returns>
	private GameObject CreateAdditionIcon(UILayer lyr, RECTS16 rect)
	{
		UILayoutSprite layout = new UILayoutSprite(lyr, "gty_btm_omake", rect.x, rect.y, rect.w, rect.h, false);
		layout.uiPivot = UIWidget.Pivot.TopLeft;
		// The icon is created unparented here, and the caller attaches it to the draw button.
		GameObject obj = UIManager.Instance.CreateSprite(layout);

		return obj;
	}

	/// <summary>
	/// 戻るボタン押したときの処理
	/// </summary>
	private void ClickedTicketGachaBackBtn()
	{
		if (this.ticketInfoList != null)
		{
			// The lists are emptied so a later SetTicketGachaData and OnCreate start again from
			// zero entries.
			this.ticketInfoList.Clear();
		}

		if (this.ticketNumUILabel != null)
		{
			this.ticketNumUILabel.Clear();
		}

		if (this.tenGachaBtnUISpriteList != null)
		{
			this.tenGachaBtnUISpriteList.Clear();
		}

		if (this.tenGachaLblUISpriteList != null)
		{
			this.tenGachaLblUISpriteList.Clear();
		}

		UnityEngine.Object.Destroy(this.parentObj);
		this.OnClose(MenuBase.ANIME.SPREAD, "CloseAnimeEnd");
	}

	/// <summary>
	/// 提供割合
	/// </summary>
	/// <param name="obj"></param>
	protected void ClickedTicketGachaOfferRatio(GameObject obj)
	{
		// The name was set from the ticket ID in CreateTicketGachaMenu, so it always parses as a
		// number.
		int ticketID = int.Parse(obj.name);
		UIManager.Instance.CreateWebViewDialog(WebViewManager.Instance.getURLString(WebViewManager.E_URL_TYPE.e_TYPE_GACHA, (uint)ticketID), SysMsgManager.GetMsg(E_SYS_MSG.GTYA_CMD_HOUGYOKU_SUPPLYPART));
	}

	/// <summary>
	/// チャージガチャ提供割合
	/// </summary>
	protected override void ClickedOfferRatio()
	{
	}

	/// <summary>
	/// 購入
	/// </summary>
	protected void ClickedTicketGachaPurchaseBtn()
	{
		// Opens the purchase menu, with FinishPurchaseMenu as the callback when it closes.
		UIManager.Instance.CreatePurchaseMenu(null, this.FinishPurchaseMenu);
	}

	/// <summary>
	/// チャージガチャ購入
	/// </summary>
	protected override void ClickedPurchaseBtn()
	{
	}

	/// <summary>
	/// ガチャ解禁利用可能数によるUIの更新
	/// </summary>
	protected override void UpdateUIParts()
	{
		// Drawing is allowed only while owned mitama are below the limit. For example, a limit of
		// 100 with 100 owned disables every entry.
		bool isCanCharge = (DataManager.GetVPlayer().MitamaLimit > DataManager.GetVMitama().NUM);
		for (int i = 0; i < this.tenGachaBtnUISpriteList.Count; ++i)
		{
			// IsShortageTicket also resets isUseSubTicket and isUseTicket, so after this loop they
			// describe the last entry checked.
			bool isShortage = this.IsShortageTicket(i);
			this.tenGachaBtnUISpriteList[i].spriteName = (isCanCharge && !isShortage) ? "gty_btm_hougyoku_base_00" : "gty_btm_hougyoku_base_01";
		}

		for (int i = 0; i < this.tenGachaLblUISpriteList.Count; ++i)
		{
			bool isShortage = this.IsShortageTicket(i);
			this.tenGachaLblUISpriteList[i].spriteName = (isCanCharge && !isShortage) ? "gty_btm_hougyoku_02_00" : "gty_btm_hougyoku_02_01";
		}
	}

	/// <summary>
	/// チケットガチャ回すボタン
	/// </summary>
	/// <param name="obj"></param>
	private void ClickedTicketGachaBtn(GameObject obj)
	{
		// The same adjust value is used both as the Hougyoku requirement and as the cost shown in
		// the dialog.
		int cost = DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_YUURYOU_TENTIME);
		int costHougyoku = cost;

		// どのガチャ情報を回しているか(result画面で見る為)
		this.selectedDataIndex = int.Parse(obj.name);

		// 開催判定
		bool isOpen = IsOpenTicketGacha();
		// Each failed check returns early with its own dialog, so the confirm dialog appears only
		// after all of them pass.
		if (!isOpen)
		{
			return;
		}

		// 保持チケット数
		bool isShortage = this.IsShortageTicket(this.selectedDataIndex);
		if (isShortage)
		{
			UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.GTY_ERR_TICKET_SHORTAGE));
			return;
		}

		// ミタマ数チェック
		if (DataManager.GetVPlayer().MitamaLimit <= DataManager.GetVMitama().NUM)
		{
			// The component is reused; its finish callback is registered only when it is first
			// added.
			mitamaNumOver = this.gameObject.GetComponent<ShowMitamaNumOver>();
			if (mitamaNumOver == null)
			{
				mitamaNumOver = this.gameObject.AddComponent<ShowMitamaNumOver>();
				mitamaNumOver.SetFinishMitamaNumOverCallbackFunc(this.FinishMitamaNumOveDialog);
			}
			int limit = DataManager.GetVPlayer().MitamaLimit;
			int gensenGauge = DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
			// isOver is true once the limit has reached the adjust ceiling, and it changes which
			// notice Create shows.
			bool isOver = (limit >= gensenGauge);
			mitamaNumOver.Create(isOver, ShowMitamaNumOver.E_TYPE.GACHA);
			return;
		}

		// 神珍玉不足
		if (DataManager.GetVPlayer().Hougyoku < costHougyoku && !TutorialManager.IsTutorialGacha())
		{
			UIManager.Instance.CreateYesNoDialog(SysMsgManager.GetMsg(E_SYS_MSG.GTY_HOUGYOKU_SHORTAGE), this.ResultPurchaseHougyoku);
			return;
		}

		// During the tutorial the displayed balance adds the cost. For example, a balance of 0
		// with a cost of 30 shows 30.
		uint hougyoku = DataManager.GetVPlayer().Hougyoku + ((TutorialManager.IsTutorialGacha()) ? (uint)costHougyoku : 0);

		// 注意書き、変更するならパラメータの実装も考慮する
		string message = string.Empty;
		// Sub-tickets take priority; because the shortage check passed, exactly one of the two
		// flags is true here.
		if (this.isUseSubTicket)
		{
			uint subTicketNum = this.ticketInfoList[this.selectedDataIndex].subTicketNum;
			int useSubTicketNum = DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_SUB_TICKET_ONE_TIME);
			message = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.GTY_SUBTICKET_CONFIRM_YN), cost, useSubTicketNum, hougyoku, subTicketNum);
		}
		else if (this.isUseTicket)
		{
			uint ticketNum = this.ticketInfoList[this.selectedDataIndex].ticketNum;
			int useTicketNum = DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_TICKET_ONE_TIME);
			message = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.GTY_TICKET_CONFIRM_YN), cost, useTicketNum, hougyoku, ticketNum);
		}

		UIManager.Instance.CreateYesNoDialog(message, this.ResultDrawTicketGacha);
	}

	/// <summary>
	/// チケットガチャ開催判定
	/// </summary>
	public static bool IsOpenTicketGacha()
	{
		int ticketNum = DataManager.GetVLot().TicketNum;
		if (ticketNum <= 0)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 所持数判定
	/// </summary>
	/// <param name="dataIdx"></param>
	/// <returns></returns>
	private bool IsShortageTicket(int dataIdx)
	{
		this.isUseSubTicket = false;
		this.isUseTicket = false;

		// パラメータチェック
		int useSubTicketNum = DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_SUB_TICKET_ONE_TIME);
		uint subTicketNum = this.ticketInfoList[dataIdx].subTicketNum;
		// The uint and int operands are both promoted to long, so the comparison works for any
		// parameter value. For example, 3 sub-tickets against a requirement of 5 falls through to
		// the ticket check.
		if (subTicketNum >= useSubTicketNum)
		{
			this.isUseSubTicket = true;
			return false;
		}

		// パラメータチェック
		int useTicketNum = DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_TICKET_ONE_TIME);
		uint ticketNum = this.ticketInfoList[dataIdx].ticketNum;
		if (ticketNum >= useTicketNum)
		{
			this.isUseTicket = true;
			return false;
		}

		// Returns true only when neither count covers its per-draw amount, and both flags are then
		// left false.
		return true;
	}

	/// <summary>
	/// 神格ちけっとがちゃ結果
	/// </summary>
	/// <param name="isYes"></param>
	private void ResultDrawTicketGacha(bool isYes)
	{
		if (isYes)
		{
			this.StartChargeGacha();
		}
	}

	/// <summary>
	/// ミタマガチャの結果を演出 サーバー通信
	/// </summary>
	private void StartChargeGacha()
	{
		// The array is sized for the ten results that the success callback fills from the lot
		// data.
		this.mitama = new ushort[10];

		// フェードアウト→インはどうしてもやるのでフェードあり。
		UIManager.Instance.FadeOut(-1.0f);

		// The request is sent before the menu is hidden; the results arrive later through the two
		// callbacks.
		NetUtil.TicketLot((ushort)this.ticketInfoList[this.selectedDataIndex].ticketID, CB_TICKET_LOT_SUCCESS, CB_TICKET_LOT_FAILED);

		this.parentObj.SetActive(false);
		this.menuRoot.SetActive(false);
		this.animeRoot.SetActive(false);

		UIEffect effCom = this.gameObject.GetComponent<UIEffect>();
		if (effCom != null)
		{
			effCom.SetActive(false);
		}

		if (this.chargeAnimation == null)
		{
			this.chargeAnimation = this.gameObject.AddComponent<ChargeGachaAnimation>();
		}

		// Uses the gachaType inherited from ChargeGacha to set up the result presentation.
		this.DecideChargeGachaResult(this.gachaType);
	}

	#region NetCallback
	private bool CB_TICKET_LOT_SUCCESS(Proto _proto, object _param)
	{
		// The shared handler runs first, updating the lot data that the lines below read.
		NetUtil.CB_TICKET_LOT_SUCCESS(_proto, _param);

		VLotData lot = DataManager.GetVLot();
		for (int i = 0; i < lot.NUM; ++i)
		{
			this.mitama[i] = lot.GetMitamaID(i);
		}

		// 演出準備
		this.chargeAnimation.SetTicketGachaFlag(true);
		this.chargeAnimation.Init(ChargeGachaAnimation.E_TYPE.TEN, this.mitama);

		// UIに反映
		this.ticketInfoList[this.selectedDataIndex].ticketNum = DataManager.GetVLot().TicketCount;
		this.ticketInfoList[this.selectedDataIndex].subTicketNum = DataManager.GetVLot().CouponCount;
		this.ticketNumUILabel[this.selectedDataIndex].text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.GTY_TICHKET_NUM), this.ticketInfoList[this.selectedDataIndex].ticketNum, this.ticketInfoList[this.selectedDataIndex].subTicketNum);

		return true;
	}

	private bool CB_TICKET_LOT_FAILED(Proto _proto, object _param)
	{
		UIManager.Instance.FadeIn();

		// pack may be null; in that case neither result-code branch runs and the generic retry
		// dialog is shown.
		JSONPack pack = (JSONPack)_param;

		if (pack != null)
		{
			// ボタン表示差し替えによる抽選処理を禁止した
			if (pack.m_result == 29)
			{
				// For this result code, the ticket name comes from GetSubTicketName when
				// sub-tickets were being used, and from the ticket table otherwise.
				string name = string.Empty;
				if (this.isUseSubTicket)
				{
					name = this.GetSubTicketName(this.ticketInfoList[this.selectedDataIndex].ticketID);
				}
				else
				{
					name = DataManager.GetArrayTicket().GetName(this.ticketInfoList[this.selectedDataIndex].ticketID);
				}

				// Confirming this dialog shows the hidden menu again through
				// FinishTicketGachaNetErrConfirmDlg.
				UIManager.Instance.CreateConfirmDialog(string.Format(SysMsgManager.GetMsg(E_SYS_MSG.GTY_ERR_TICKET_END_MENU), name), this.FinishTicketGachaNetErrConfirmDlg);
				return NetUtil.CB_PROTO_FAILED(_proto, _param);
			}
			else if (pack.m_result == 41)
			{
				// This result code reuses the shortage message shown by the local check.
				UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.GTY_ERR_TICKET_SHORTAGE), this.FinishTicketGachaNetErrConfirmDlg);
				return NetUtil.CB_PROTO_FAILED(_proto, _param);
			}
		}

		// Any other failure offers a retry: Yes resends the same ticket ID, and No returns to the
		// start scene.
		NetErrorDialog.RetryYesNoDialog(pack, this.ResultTicketNetErrorYesNo);
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}
	#endregion // NetCallback

	/// <summary>
	/// ネットワーク全般でエラー出た時
	/// </summary>
	/// <param name="isYes"></param>
	private void ResultTicketNetErrorYesNo(bool isYes)
	{
		if (isYes)
		{
			// フェードアウト→インはどうしてもやるのでフェードあり。
			UIManager.Instance.FadeOut(-1.0f);
			NetUtil.TicketLot((ushort)this.ticketInfoList[this.selectedDataIndex].ticketID, CB_TICKET_LOT_SUCCESS, CB_TICKET_LOT_FAILED);
		}
		else
		{
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START);
		}
	}

	/// <summary>
	/// ネットワーク全般でエラー出た時
	/// </summary>
	/// <param name="btn"></param>
	private void FinishTicketGachaNetErrConfirmDlg(ConfirmDialog.E_BTN btn)
	{
		// Shows the menu roots that StartChargeGacha hid, so the player can choose again.
		this.DispTicketGachaUI(true);
	}

	/// <summary>
	/// サブチケット名前取得
	/// </summary>
	/// <param name="_ticketID"></param>
	/// <returns></returns>
	private string GetSubTicketName(int _ticketID)
	{
		string name = string.Empty;

		// 該当ガチャ以外の名称を取得
		FArrayTicketData ticketData = DataManager.GetArrayTicket();
		// The other tickets that share this ticket's lot ID are searched.
		int lotID = ticketData.GetLotID(_ticketID);
		int num = ticketData.NUM;
		// i counts existing records and id walks the IDs upward from 1, so gaps in IDs are
		// skipped. For example, with NUM 3 and IDs 1, 2 and 4, the loop checks IDs 1 to 4. The
		// last matching ID wins.
		for (int i = 0, id = 1; i < num;)
		{
			if (ticketData.FindByID(id) != null)
			{
				if (ticketData.GetLotID(id) == lotID && id != _ticketID)
				{
					name = ticketData.GetName(id);
				}

				++i;
			}

			++id;
		}

		// Returns an empty string when no other ticket shares the lot ID.
		return name;
	}

	/// <summary>
	/// チケットガチャUI表示非表示
	/// </summary>
	/// <param name="isDisp"></param>
	private void DispTicketGachaUI(bool isDisp)
	{
		this.parentObj.SetActive(isDisp);
		this.animeRoot.SetActive(isDisp);
		this.menuRoot.SetActive(isDisp);
	}

	/// <summary>
	/// 更新
	/// </summary>
	/// <returns></returns>
	public MenuBase.RETCODE OnUpdate()
	{
		// While either root exists, the sprites are refreshed every update before the base update
		// runs.
		if (this.animeRoot != null || this.menuRoot != null)
		{
			this.UpdateUIParts();

			return base.OnUpdate();
		}

		return MenuBase.RETCODE.INVALIDE;
	}
}
