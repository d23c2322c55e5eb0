/*
 * Builds the shared widgets of the job and formation selection submenus through UIManager: back
 * and change buttons, title plates and labels, captioned buttons, leader skill text, attribute
 * frames, masks, a warning dialog, the leader ring and attribute-tinted friend card bases. Each
 * Create method fills a layout object, hands it to UIManager to make the GameObject, and attaches
 * it under parentObj when one is given. Button layouts carry a callback method name together with
 * this component's gameObject. DecidePutInfo builds menuRoot and animeRoot, which DeactiveMenu
 * later destroys, and OnUpdate calls DeactiveMenu once menuState is CLOSE. Attribute-based choices
 * read the mitama data table.
 */
using UnityEngine;
using System;

/// <summary>
/// 任務、陰陽陣選択で共通処理のある関数を纏めたクラス
/// </summary>
public class JobSelectUIBase : MenuBase
{
	/// <summary>
	/// 配置するレイアウトたちまとめたenum
	/// </summary>
	private enum E_LAYOUT
	{
		#region back

		/// <summary>
		/// 戻るボタンのx座標
		/// </summary>
		BACK_BTN_X = 0,
		/// <summary>
		/// 戻るボタンのy座標
		/// </summary>
		BACK_BTN_Y = 96,

		#endregion

		#region title

		/// <summary>
		/// タイトルプレートのx座標
		/// </summary>
		TITLE_PLATE_X = 62,
		/// <summary>
		/// タイトルプレートのy座標
		/// </summary>
		TITLE_PLATE_Y = 99,
		/// <summary>
		/// タイトル文字のx座標
		/// </summary>
		TITLE_STR_X = 270,
		/// <summary>
		/// タイトル文字のy座標
		/// </summary>
		TITLE_STR_Y = 124,

		#endregion

		#region mask

		/// <summary>
		/// 警告表示時にサブメニュー全体にかぶせるマスクのx座標
		/// </summary>
		MASK_X = 0,
		/// <summary>
		/// 警告表示時にサブメニュー全体にかぶせるマスクのy座標
		/// </summary>
		MASK_Y = 112,
		/// <summary>
		/// 警告表示時にサブメニュー全体にかぶせるマスクの横幅
		/// </summary>
		MASK_W = 540,
		/// <summary>
		/// 警告表示時にサブメニュー全体にかぶせるマスクの縦幅
		/// </summary>
		MASK_H = 740,

		#endregion

		#region ring

		/// <summary>
		/// リングのx座標
		/// </summary>
		RING_X = 412,
		/// <summary>
		/// リングのy座標
		/// </summary>
		RING_Y = 326,

		#endregion
		#region changeBtn

		/// <summary>
		/// 切り替えボタンのx座標
		/// </summary>
		CHANGE_BTN_X = 440,
		/// <summary>
		/// 切り替えボタンのy座標
		/// </summary>
		CHANGE_BTN_Y = 112,
		/// <summary>
		/// 切り替えボタンの横幅
		/// </summary>
		CHANGE_BTN_W = 100,
		/// <summary>
		/// 切り替えボタンの縦幅
		/// </summary>
		CHANGE_BTN_H = 52
		#endregion
	}

	/// <summary>
	/// 警告の種類
	/// </summary>
	public enum E_INVALID_TYPE
	{
		/// <summary>
		/// リーダー未設定
		/// </summary>
		NON_LEADER,
		/// <summary>
		/// コスト超過
		/// </summary>
		COST_OVER,
		/// <summary>
		/// 魂の制限数を超過した
		/// </summary>
		EXCEED_MITAMA_NUM
	}

	// 明るさ調節
	protected const float MAX_ALPHA = 0.7f;

	// (ソート時の)
	// 表示順の文字列を保持する
	protected string[] strDispOrder = new string[] 
	{
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_OKINI ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_PLAY ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_TOUROKU ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_TAIRYOKU ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_KOUGEKI ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_SUBAYASA ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_LV ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_COST ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_RARE ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_ZOKUSEI ),
		SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_SORT_DANI ),
		SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_SORT_RYOUIKI )
	};


	//--------------------------------------
	// 派生クラス共通の処理
	//--------------------------------------

	/// <summary>
	/// 戻るボタンを作成します
	/// </summary>
	/// <param name="CallcackFunc">コールバック先の関数名</param>
	/// <param name="parentObj">親になるゲームオブジェクト</param>
	/// <returns>作成に成功すればソレを、いけなければregurl(≒ほぼ問題はない)</returns>
	public GameObject CreateBackBtn(string CallcackFunc, GameObject parentObj = null)
	{
		// Position is the literal pair 0, 96, which equals BACK_BTN_X and BACK_BTN_Y; the callback
		// name is handed over with this component's gameObject, and the button plays CMN_CHOICE
		// when used.
		UILayoutButton _layout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_back", gameObject,
									CallcackFunc, 0, 96, E_SE.CMN_CHOICE);
		// TopLeft pivot makes 0, 96 the button's upper-left corner rather than its centre.
		_layout.uiPivot = UIWidget.Pivot.TopLeft;
		UIAtlas commonAtlas = AtlasManager.Instance.GetCommonAtlas();
		_layout.uiAtlas = commonAtlas;
		// The button is created with no parent and is attached afterwards only when parentObj is
		// given; otherwise it is returned unparented.
		GameObject backBtn = UIManager.Instance.CreateButton(_layout, null, UISprite.Type.Simple);
		backBtn.name = "BackBtn";

		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, backBtn, false);
		}

		return backBtn;
	}

	/// <summary>
	/// 各画面でのタイトルプレート＆文字を作成する
	/// </summary>
	/// <param name="strTitle">プレートに表示する文字列</param>
	/// <param name="parentObj">親にするオブジェクト</param>
	/// <returns>作成に成功すればソレ、できなければregular　nullはない</returns>
	public GameObject CreateTitle(string strTitle, GameObject parentObj = null)
	{
		// Plate and caption use separate E_LAYOUT points, the plate at 62, 99 and the text at 270,
		// 124, on the same layer.
		UILayoutSprite _layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base",
													(int)E_LAYOUT.TITLE_PLATE_X, (int)E_LAYOUT.TITLE_PLATE_Y);
		_layout.uiPivot = UIWidget.Pivot.TopLeft;
		// The plates and the back button take the common atlas from AtlasManager.
		UIAtlas commonAtlas = AtlasManager.Instance.GetCommonAtlas();
		_layout.uiAtlas = commonAtlas;
		var titlePlate = UIManager.Instance.CreateSprite(_layout, null, UISprite.Type.Simple);
		POINTS16 titleStrPoint = new POINTS16((short)E_LAYOUT.TITLE_STR_X, (short)E_LAYOUT.TITLE_STR_Y);
		// The layout colour is white with an outline effect, but the UILabel colour is replaced
		// with black a few steps later, so the text draws black.
		UILayoutLabel titleLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, strTitle, 24,
											titleStrPoint, UILabelEffect.OUTLINE, Color.white);
		var titleStrObj = UIManager.Instance.CreateLabel(titleLayout, null);
		var str = titleStrObj.GetComponent<UILabel>();
		str.color = Color.black;
		// 親子付け
		UIManager.RelateParentChild(titlePlate, titleStrObj, false);
		// The caption is parented to the plate before the plate gets its own parent, so returning
		// only the plate is enough to move or destroy both.
		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, titlePlate, false);
		}

		return titlePlate;
	}

	/// <summary>
	/// 各画面でのタイトルプレートを作成する
	/// </summary>
	/// <param name="parentObj">親にするオブジェクト</param>
	/// <returns>作成に成功すればソレ、できなければregular　nullはない</returns>
	public GameObject CreateTitleSprite(GameObject parentObj = null)
	{

		// Same plate as CreateTitle without a caption; pair it with CreateTitleLabel when the text
		// needs its own parent, size or pivot.
		UILayoutSprite _layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_title_base",
													(int)E_LAYOUT.TITLE_PLATE_X, (int)E_LAYOUT.TITLE_PLATE_Y);
		_layout.uiPivot = UIWidget.Pivot.TopLeft;
		UIAtlas commonAtlas = AtlasManager.Instance.GetCommonAtlas();
		_layout.uiAtlas = commonAtlas;
		var titlePlate = UIManager.Instance.CreateSprite(_layout, null, UISprite.Type.Simple);

		// 親子付け
		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, titlePlate, false);
		}

		return titlePlate;
	}

	/// <summary>
	/// 各画面のタイトルの文字を作成する
	/// </summary>
	/// <param name="strTitle">プレートに表示する文字列</param>
	/// <param name="parentObj">親にするオブジェクト</param>
	/// <returns>作成に成功すればソレ、できなければregular　nullはない</returns>
	public GameObject CreateTitleLabel(string strTitle, GameObject parentObj = null)
	{
		POINTS16 titleStrPoint = new POINTS16((short)E_LAYOUT.TITLE_STR_X, (short)E_LAYOUT.TITLE_STR_Y);
		// Unlike the caption in CreateTitle, this label uses size 32 with no outline or colour
		// override, and its TopLeft pivot makes 270, 124 its upper-left corner.
		UILayoutLabel titleLayout = new UILayoutLabel(UILayer.LAYER_MIDDLE, strTitle, 32,
											titleStrPoint);
		titleLayout.uiPivot = UIWidget.Pivot.TopLeft;
		var titleStrObj = UIManager.Instance.CreateLabel(titleLayout, null);

		// 親子付け
		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, titleStrObj, false);
		}

		return titleStrObj;
	}

	/// <summary>
	/// 文字列付きのボタンを作成する
	/// </summary>
	/// <param name="str">指定する文字列</param>
	/// <param name="rect">位置情報</param>
	/// /// <param name="callbackFunc">コールバック先の関数名</param>
	/// <param name="parentObj">親になるゲームオブジェクト</param>
	/// <param name="se">操作した際に鳴らしたいSE</param>
	/// <returns>生成に成功すればボタンオブジェクト</returns>
	public GameObject CreateStringBtn(string str, RECTS16 rect, UILayer layer, string callbackFunc,
									  GameObject parentObj = null, E_SE se = E_SE.CMN_CHOICE,
										int fontSize = 28, string strBtn = "com_btn_ys_00")
	{
		// The rect is given as corner plus size, but the button is placed at its centre: rect 70,
		// 600, 100, 52 gives a centre of 120, 626 with width 100 and height 52.
		UILayoutButton _layout = new UILayoutButton(layer, strBtn, gameObject,
									 callbackFunc, rect.x + (int)rect.w / 2, rect.y + (int)rect.h / 2, (int)rect.w, (int)rect.h, se);
		// The atlas comes from UIManager's UICommonAtlas rather than AtlasManager.
		_layout.uiAtlas = UIManager.Instance.UICommonAtlas;

		// Sliced sprite type lets the button image stretch to the rect's width and height.
		var btn = UIManager.Instance.CreateButton(_layout, null, UISprite.Type.Sliced);

		// The same centre is recomputed for the label so caption and button line up; integer
		// division drops the half pixel, so a width of 101 gives an offset of 50.
		int _x = rect.x + (int)rect.w / 2;
		int _y = rect.y + (int)rect.h / 2;

		// Casting back to short requires the centre to fit in a 16-bit range.
		POINTS16 labelPoint = new POINTS16((short)_x, (short)_y);
		UILayoutLabel label = new UILayoutLabel(layer, str, fontSize, labelPoint, UILabelEffect.OUTLINE, Color.black);
		label.uiPivot = UIWidget.Pivot.Center;
		var strObj = UIManager.Instance.CreateLabel(label, null);

		// The black passed in the label layout is overwritten here with UIManager's defaultWhite,
		// so the caption draws in that colour.
		var strCol = strObj.GetComponent<UILabel>();
		strCol.color = UIManager.Instance.defaultWhite;

		// 親子付け
		UIManager.RelateParentChild(btn, strObj);
		// The label is parented to the button first, so the returned button carries its caption
		// when it is moved under parentObj or destroyed.
		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, btn);
		}

		return btn;
	}


	/// <summary>
	/// 魂、陰陽陣ボタンの下に付ける切り替えボタンを作成
	/// </summary>
	/// <param name="str">指定する文字列</param>
	/// <param name="callbackFunc">コールバック先の関数名</param>
	/// <param name="parentObj">親になるゲームオブジェクト</param>
	/// <returns>生成に成功すればボタンオブジェクト</returns>
	public GameObject CreateChangeBtn(string str, string callbackFunc, GameObject parentObj = null)
	{
		GameObject btn = null;

		RECTS16 rect = new RECTS16((short)E_LAYOUT.CHANGE_BTN_X, (short)E_LAYOUT.CHANGE_BTN_Y,
									(short)E_LAYOUT.CHANGE_BTN_W, (short)E_LAYOUT.CHANGE_BTN_H);

		// This layout takes the rect directly with a TopLeft pivot, so unlike CreateStringBtn the
		// point 440, 112 is the button's upper-left corner.
		UILayoutButton _layout = new UILayoutButton(UILayer.LAYER_MIDDLE, "com_btn_ys_00", gameObject,
									 callbackFunc, rect, true);
		_layout.uiPivot = UIWidget.Pivot.TopLeft;

		btn = UIManager.Instance.CreateButton(_layout, null, UISprite.Type.Sliced);

		// Label centre from the rect: 440 + 100 / 2 = 490 and 112 + 52 / 2 = 138, the middle of
		// the button.
		int _x = rect.x + (int)rect.w / 2;
		int _y = rect.y + (int)rect.h / 2;

		POINTS16 labelPoint = new POINTS16((short)_x, (short)_y);
		// The caption is size 18 and sits on LAYER_FRONT while the button is on LAYER_MIDDLE.
		UILayoutLabel label = new UILayoutLabel(UILayer.LAYER_FRONT, str, 18, labelPoint);
		label.uiPivot = UIWidget.Pivot.Center;
		var strObj = UIManager.Instance.CreateLabel(label, null);

		// 親子付け
		UIManager.RelateParentChild(btn, strObj, false);
		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, btn);
		}

		return btn;
	}


	/// <summary>
	/// 主魂の効果の文字列を作成
	/// </summary>
	/// <param name="mitamaID">主魂の魂ID</param>
	/// <param name="point">効果文表示開始位置</param>
	/// <param name="offsetY">行間オフセット</param>
	/// <param name="parentObj">親のオブジェクト(デフォnull)</param>
	/// <returns>主魂効果を表すゲームオブジェクト</returns>
	public GameObject CreateLeaderSkillLabel(int mitamaID, POINTS16 point, int offsetY, GameObject parentObj = null
						, UILayer layer = UILayer.LAYER_MIDDLE)
	{
		// Two lookups: the mitama table yields the leader skill ID for the given mitama, then the
		// leader skill table gives that skill's name and explanation.
		FArrayLeaderSkillData leaderSkillData = DataManager.GetArrayLeaderSkill();
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		GameObject skillObj = null;
		// 主魂ID
		int skillID = mitamaData.GetLeaderSkillID(mitamaID);

		string skillNameStr = leaderSkillData.GetName(skillID);
		// An empty name is replaced with a system message, so the heading never ends in a bare
		// colon; the explanation is used exactly as returned.
		if (skillNameStr == string.Empty)
		{
			skillNameStr = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_KYOUTOUSYA_NOT_LEADERSKILL);
		}

		string skillStrTop = "主魂ノ加護：" + skillNameStr;
		string skillStr = leaderSkillData.GetExplanation(skillID);

		POINTS16 _topPoint = point;
		// Left pivot anchors the heading's left edge, vertically centred, at point.
		UILayoutLabel _topLabel = new UILayoutLabel(layer, skillStrTop, 20, _topPoint);
		_topLabel.uiPivot = UIWidget.Pivot.Left;
		skillObj = UIManager.Instance.CreateLabel(_topLabel, null);
		UILabel tmpTopLabel = skillObj.GetComponent<UILabel>();
		// The heading uses a fixed RGB colour; the explanation below uses UIManager's
		// defaultBlack.
		tmpTopLabel.color = new Color(1.0f, 0.7529412f, 0.0f);

		UIManager.RelateParentChild(parentObj, skillObj, false);

		// The explanation starts at point.y + offsetY - 12: point.y 500 with offsetY 30 gives 518,
		// and its TopLeft pivot makes that the top edge of the text.
		POINTS16 _point = new POINTS16(point.x, (short)(point.y + offsetY - 12));
		UILayoutLabel _layout = new UILayoutLabel(layer, skillStr, 20, _point);
		_layout.uiPivot = UIWidget.Pivot.TopLeft;
		var strObj = UIManager.Instance.CreateLabel(_layout, null);
		UILabel tmpLabel = strObj.GetComponent<UILabel>();
		tmpLabel.color = UIManager.Instance.defaultBlack;

		// The explanation is a child of the heading, so the returned heading object carries both
		// lines.
		UIManager.RelateParentChild(skillObj, strObj, false);

		return skillObj;
	}

	/// <summary>
	/// 魂の属性を表す丸いマーク(枠)を付ける
	/// </summary>
	/// <param name="mitamaID">魂ID</param>
	/// <param name="rect">属性枠の位置&サイズ</param>
	/// <param name="layer">描画レイヤー</param>
	/// <returns></returns>
	public UILayoutSprite CreateAttrFrameLayout(int mitamaID, RECTS16 rect, UILayer layer)
	{
		// Only builds the layout and leaves creating the sprite to the caller; each of the three
		// known attributes maps to its own circle sprite name.
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		Attribute mitamaAttr = mitamaData.GetAttribute(mitamaID);

		UILayoutSprite attrFrameLayout = null;
		switch (mitamaAttr)
		{
			case Attribute.ATT_START:
				attrFrameLayout = new UILayoutSprite(layer, "com_prt_circle_00", rect, true);
				break;
			case Attribute.ATT_TOTSU:
				attrFrameLayout = new UILayoutSprite(layer, "com_prt_circle_01", rect, true);
				break;
			case Attribute.ATT_SAI:
				attrFrameLayout = new UILayoutSprite(layer, "com_prt_circle_02", rect, true);
				break;
			// Any other attribute logs an error and leaves the layout null, so callers must check
			// the return value before creating a sprite from it.
			default:
				Debug.LogError("Attribute Value Error");
				break;

		}


		return attrFrameLayout;
	}


	/// <summary>
	/// 警告表示時にシブメニュー全体にキレイにかぶせる
	/// アクティブなマスクを作成
	/// </summary>
	/// <param name="parentObj">マスクの親にしたいオブジェクトを渡して下さい(デフォnull)</param>
	/// <returns>作成に成功したらマスクのオブジェクト、失敗したらregular　毎回nullチェックしてください</returns>
	public GameObject CreateMask(UILayoutActiveSprite layout, GameObject parentObj = null)
	{
		GameObject mask;

		// The caller supplies position, size, layer and sprite in layout; this method only creates
		// the sprite, names it Mask and colours it.
		mask = UIManager.Instance.CreateActiveSprite(layout, null, UISprite.Type.Simple);
		mask.name = "Mask";
		// ASpriteInteract is added to the mask; the sprite is made black with UIManager's
		// DisableMaskAlpha as its alpha.
		mask.AddComponent<ASpriteInteract>();
		UISprite maskSprite = mask.GetComponent<UISprite>();
		maskSprite.color = Color.black;
		maskSprite.alpha = UIManager.Instance.DisableMaskAlpha;

		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, mask, false);
		}


		return mask;
	}

	/// <summary>
	/// 警告表示を作成する
	/// </summary>
	/// <param name="type">どの警告を表示するべきか</param>
	/// <param name="callbackFunc">コールバック先の関数</param>
	/// <returns>作成成功すれば警告ゲームオブジェクト</returns>
	public GameObject CreateWarningDialog(E_INVALID_TYPE type, string callbackFunc)
	{
		// An empty GameObject is the container; mask, window, message and button are all parented
		// to it, so destroying the returned object removes the whole dialog.
		GameObject dialog = new GameObject("WarningDialog");


		// A type outside the three cases leaves the message empty; every piece of the dialog uses
		// LAYER_FOREFRONT.
		string strMessage = string.Empty;
		UILayer lyr = UILayer.LAYER_FOREFRONT;

		switch (type)
		{
			case E_INVALID_TYPE.NON_LEADER:
				strMessage = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_ERR_LEADER_MISETTEI); break;
			case E_INVALID_TYPE.COST_OVER:
				strMessage = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_ERR_COST_OVER); break;
			case E_INVALID_TYPE.EXCEED_MITAMA_NUM:
				strMessage = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_ERR_JYOUGEN_OVER); break;
		}

		//--------------------------------------------
		// ダイアログ作成
		//--------------------------------------------
		// 背面にかぶせるBG用スプライト作成
		UILayoutActiveSprite bgLayout = new UILayoutActiveSprite(lyr, "fadeMask", (int)E_LAYOUT.MASK_X, (int)E_LAYOUT.MASK_Y,
																(int)E_LAYOUT.MASK_W, (int)E_LAYOUT.MASK_H);
		// The mask covers the E_LAYOUT mask area, 540 by 740 from 0, 112, in black at
		// DisableMaskAlpha.
		bgLayout.uiPivot = UIWidget.Pivot.TopLeft;
		bgLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject fadeMask = UIManager.Instance.CreateActiveSprite(bgLayout, null, UISprite.Type.Simple);
		UISprite maskSprite = fadeMask.GetComponent<UISprite>();
		maskSprite.color = Color.black;
		maskSprite.alpha = UIManager.Instance.DisableMaskAlpha;
		// The mask is the only piece attached with true as the third argument; the window and
		// message pass false.
		UIManager.RelateParentChild(dialog, fadeMask, true);

		// ゲーム画面中央に表示するように計算し位置決定
		int imageW = 400;
		// The 400 by 400 window is centred on the image: an ImageWidth of 540 gives x = (540 -
		// 400) / 2 = 70.
		int imageH = 400;
		int x = (UIManager.Instance.ImageWidth - imageW) / 2;
		int y = (UIManager.Instance.ImageHeight - imageH) / 2;
		// 注意表示用画像作成
		UILayoutActiveSprite bgLayout2 = new UILayoutActiveSprite(lyr, "com_win_hanyou", x, y,
															imageW, imageH);
		bgLayout2.uiPivot = UIWidget.Pivot.TopLeft;
		bgLayout2.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject dialogCom = UIManager.Instance.CreateActiveSprite(bgLayout2, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(dialog, dialogCom, false);

		// ダイアログ背景ここまで
		//--------------------------------------------

		// 警告文言作成
		UILayoutLabel mesLabel = new UILayoutLabel(lyr, strMessage, 18, 270, 350);
		// The message is centred at the fixed point 270, 350 whatever the image size.
		mesLabel.uiPivot = UIWidget.Pivot.Center;
		GameObject mesStr = UIManager.Instance.CreateLabel(mesLabel, null);
		UIManager.RelateParentChild(dialog, mesStr, false);


		// ボタン作成
		short strX = (short)E_LAYOUT.CHANGE_BTN_W;
		// The confirm button borrows the change-button size, 100 by 52, centred horizontally at y
		// 600: ImageWidth 540 gives x 220, which CreateStringBtn turns into a centre of 270, 626.
		short strY = (short)E_LAYOUT.CHANGE_BTN_H;
		short _x = (short)((UIManager.Instance.ImageWidth - strX) / 2);
		RECTS16 btnRect = new RECTS16(_x, 600, strX, strY);
		// The button is parented to dialog and calls callbackFunc through this component's
		// gameObject.
		CreateStringBtn(SysMsgManager.GetMsg(E_SYS_MSG.BTN_CONFIRM), btnRect, lyr, callbackFunc, dialog);

		return dialog;
	}

	/// <summary>
	/// 魂選択、陰陽陣選択にある主魂のリング作成
	/// </summary>
	/// <returns>作成に成功すれば主魂のリングオブジェクト</returns>
	public GameObject CreateRing(GameObject parentObj = null)
	{
		// The ring takes no explicit atlas and is placed with its upper-left corner at 412, 326.
		UILayoutSprite _ringLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "qst_prt_ring",
														(int)E_LAYOUT.RING_X, (int)E_LAYOUT.RING_Y);
		_ringLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject ringObj = UIManager.Instance.CreateSprite(_ringLayout, null, UISprite.Type.Simple);

		if (parentObj != null)
		{
			UIManager.RelateParentChild(parentObj, ringObj, false);
		}

		return ringObj;
	}

	/// <summary>
	/// 魂選択画面、陰陽陣に作られるフレンドカードのベース画像(色付き)
	/// 作成する。
	/// </summary>
	/// <param name="layer">描画レイヤー</param>
	/// <param name="rect">x,y,w,h</param>
	/// <param name="_mitamaID">魂のID 属性で色分けするのに必要</param>
	/// <param name="callbackFunc">タップした際、使用するコールバック関数名。使うか否かでType決めよう</param>
	/// <param name="type">ActiveSpriteかUIButton どちらかで作る</param>
	/// <returns></returns>
	public GameObject CreateFriendBase(UILayer layer, RECTS16 rect, int _mitamaID,
										 UIType type = UIType.UI_ACTIVE_SPRITE, string callbackFunc = "")
	{
		GameObject friendBase = null;

		var lyr = layer;
		UILayoutActiveSprite friendBaseLayout = null;
		UILayoutButton friendBaseBtnLayout = null;

		// Only UI_BUTTON produces a button wired to callbackFunc; every other type value makes an
		// active sprite and ignores callbackFunc.
		if (type == UIType.UI_BUTTON)
		{
			friendBaseBtnLayout = new UILayoutButton(lyr, "com_prt_friend_base", gameObject,
										callbackFunc, rect, true);
			friendBaseBtnLayout.uiPivot = UIWidget.Pivot.TopLeft;
			friendBase = UIManager.Instance.CreateButton(friendBaseBtnLayout, null, UISprite.Type.Sliced);

		}
		else
		{
			// This branch sets the common atlas explicitly; the button branch does not.
			friendBaseLayout = new UILayoutActiveSprite(lyr, "com_prt_friend_base", rect.x, rect.y,
													   rect.w, rect.h);
			friendBaseLayout.uiPivot = UIWidget.Pivot.TopLeft;
			friendBaseLayout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			friendBase = UIManager.Instance.CreateActiveSprite(friendBaseLayout, null, UISprite.Type.Sliced);
		}


		// GetComponentInChildren also checks the object itself, so this finds the base sprite in
		// either branch.
		UISprite basSprite = friendBase.GetComponentInChildren<UISprite>();
		// 魂ごとの色を取得し色分けする
		Color baseCol = GetFriendBaseColor(_mitamaID);
		basSprite.color = baseCol;
		// Setting hover and pressed to the same tint keeps the button's colour unchanged while it
		// is touched.
		if (type == UIType.UI_BUTTON)
		{
			// ボタンの場合、色が変わっていたので
			// 明るさが変わらないように修正
			UIButton btn = friendBase.GetComponent<UIButton>();
			btn.hover = baseCol;
			btn.pressed = baseCol;
		}

		return friendBase;
	}

	/// <summary>
	/// 指定したLabelの色を変える
	/// </summary>
	/// <param name="obj">色を変えたいオブジェクトを渡す。内部でLabelを取得。</param>
	/// <param name="col">指定する色</param>
	public void SetStringColor(GameObject obj, Color col)
	{
		// The UILabel must be on obj itself; a label on a child is not found.
		UILabel label = obj.GetComponent<UILabel>();
		label.color = col;
	}

	/// <summary>
	///  各サブメニューで共通に必要RootとサブUIを配置する
	/// </summary>
	/// <param name="rootName">Rootの名前</param>
	/// <param name="lyr">レイヤー</param>
	protected override void DecidePutInfo(string rootName, UILayer lyr)
	{
		// The root is a 4 by 4 widget centred on the image, and animeRoot is created under it at
		// 2, 2; menuRoot must exist first because it is passed as the parent, and
		// SetDefaultTransform runs only after both roots exist.
		UIManager uiManager = UIManager.Instance;

		//////////////////////////////////
		//　親を作成して配置　
		//////////////////////////////////
		UILayoutBase uiAnchorLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT,
														(uiManager.ImageWidth / 2), (uiManager.ImageHeight / 2), 4, 4, false);
		uiAnchorLayout.uiPivot = UIWidget.Pivot.Center;
		this.menuRoot = uiManager.CreateUIWidget(uiAnchorLayout, null);
		this.menuRoot.name = rootName;
		// アンカー→キャラクター
		UILayoutBase uiCharaLayout = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4, false);
		uiCharaLayout.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiManager.CreateUIWidget(uiCharaLayout, this.menuRoot);
		animeRoot.name = rootName + "AnimeRoot";


		//画面の端に合わせるボタンやアンカー点を決める
		SetDefaultTransform();
	}

	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		// This base version builds nothing and only logs an error when called.
		Debug.LogError("JobSelectUIBase");
	}
	public override void DeactiveMenu()
	{
		// Base deactivation runs before menuRoot is destroyed; animeRoot, as its child, goes with
		// it, and the field is cleared afterwards.
		base.DeactiveMenu();
		Destroy(menuRoot);
		menuRoot = null;
	}
	public MenuBase.RETCODE OnUpdate()
	{
		// The return value is always START; the only effect is tearing the menu down while
		// menuState is CLOSE, and every other state does nothing here.
		MenuBase.RETCODE ret = MenuBase.RETCODE.START;

		switch (menuState)
		{
			case MenuBase.STATE.CLOSE:
				DeactiveMenu();
				break;
			default:
				break;
		}

		return ret;
	}



	//--------------------------------------
	// private　派生クラス内でしか使わないもの
	//--------------------------------------
	/// <summary>
	/// 魂の属性色の取得
	/// </summary>
	/// <param name="_mitamaID">属性色を知りたい魂のID</param>
	/// <returns>与えられたIDにより決められたカラーコード</returns>
	private Color GetFriendBaseColor(int _mitamaID)
	{
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		Attribute mitamaAttr = mitamaData.GetAttribute(_mitamaID);

		// Each attribute has a fixed tint written as 0 to 255 components divided by 255 into
		// Unity's 0 to 1 range.
		switch (mitamaAttr)
		{
			// 剛魂
			case Attribute.ATT_START:
				return new Color(158f / 255f, 36f / 255f, 30f / 255f, 1);
			// 柔魂
			case Attribute.ATT_TOTSU:
				return new Color(33f / 255f, 68f / 255f, 111f / 255f, 1);
			// 祭魂
			case Attribute.ATT_SAI:
				return new Color(74f / 255f, 118f / 255f, 26f / 255f, 1);
			// An unknown attribute logs an error and falls through to default(Color), with every
			// component zero, so a base tinted with it has alpha 0.
			default:
				Debug.LogError("Invalid Attribute");
				break;
		}

		return default(Color);
	}

}
