/*
 * Shows a modal dialog where the player picks how many Hougyoku to spend to raise MitamaLimit,
 * then sends that choice to the server. OnCreate builds the window roots in DecidePutInfo and then
 * the mask, labels and buttons in CreateDialog. The plus and minus handlers step one counter and
 * two derived totals, and each change ends in UpdateBtnState, which enables or disables the
 * buttons. Decide goes through a yes/no confirmation to NetUtil.MitamaLimit, whose success or
 * failure callback either closes the dialog or offers a retry. The back button and a successful
 * request both call the stored callback; teardown itself happens in DeactiveMenu, reached from
 * OnUpdate once menuState is CLOSE.
 */
using UnityEngine;

public class IncreasePossessMitamaNumDialog : MenuBase
{
	/// <summary>
	/// Signature of the callback run when the dialog closes, both from the back button and after a
	/// successful request.
	/// </summary>
	public delegate void PushDecideBtnCallbackFunc();

	/// <summary>
	/// The mask is created outside animeRoot, so every close path destroys it separately from
	/// menuRoot.
	/// </summary>
	private GameObject objMask = null;
	private GameObject objDecideBtn = null;
	private GameObject objPlusBtn = null;
	private GameObject objMinusBtn = null;

	/// <summary>
	/// Holds black until CreateDialog copies the minus button sprite's original colour here;
	/// SetBtnState then uses it as the enabled colour for all three buttons.
	/// </summary>
	private Color defaultBtnColor = Color.black;

	private UILabel useHougyokuNumLabel = null;
	private UILabel increaseNumLabel = null;
	private UILabel currentHougyokuNumLabel = null;
	private UILabel newMaxNumLabel = null;

	/// <summary>
	/// Number of Hougyoku selected, changed by exactly one per plus or minus click and sent as the
	/// request amount.
	/// </summary>
	private int useHougyokuNum = 0;
	/// <summary>
	/// Always useHougyokuNum times the MITAMA_SYOJIJYOUGEN_HOUGYOKU step, e.g. step 5 and two
	/// clicks give 10.
	/// </summary>
	private int increaseNum = 0;
	/// <summary>
	/// Preview of the limit after spending, MitamaLimit plus increaseNum (limit 100, step 5, two
	/// clicks gives 110); the initializer runs once at construction and CreateDialog reloads it on
	/// each open.
	/// </summary>
	private int newMaxNum = DataManager.GetVPlayer().MitamaLimit;
	
	/// <summary>
	/// Besides being the close callback, a non-null value is what IsActivePurchaseMenu reports as
	/// open; DeactiveMenu clears it.
	/// </summary>
	private IncreasePossessMitamaNumDialog.PushDecideBtnCallbackFunc callbackFunc = null;

	//--------------------Color -------------------------------
	private Color yellowStrOutlineColor = new Color(0.24705882f, 0.20784314f, 0.18823530f);
	/// <summary>
	/// Field initializers run when the component is constructed, so UIManager.Instance must already
	/// exist at that point.
	/// </summary>
	private Color yellowStrMainColor = UIManager.Instance.defaultMidashiColor;
	private Color pinkStrOutlineColor = new Color(0.25098040f, 0.23529412f, 0.14901961f);
	private Color pinkStrMainColor = new Color(1.00000000f, 0.50196080f, 0.65098040f);

	public void SetPushDecideBtnCallbackFunc(IncreasePossessMitamaNumDialog.PushDecideBtnCallbackFunc func)
	{
		this.callbackFunc = func;
	}

	/// <summary>
	/// Creates menuRoot centred on the screen and animeRoot under it; title is ignored, and every
	/// widget built in CreateDialog is parented to animeRoot.
	/// </summary>
	protected override void DecidePutInfo(string title, UILayer lyr)
	{
		UIManager uiMng = UIManager.Instance;
		UILayoutBase parent = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMng.ImageWidth / 2, uiMng.ImageHeight / 2, 4, 4);
		parent.uiPivot = UIWidget.Pivot.Center;
		
		menuRoot = uiMng.CreateUIWidget(parent);
		menuRoot.name = "PossessMitamaNumMenu";
		
		UILayoutBase animeparent = new UILayoutBase(lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4);
		animeparent.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiMng.CreateUIWidget(animeparent, menuRoot);
		animeRoot.name = "MenuWindowRoot";
		this.SetDefaultTransform();
	}

	/// <summary>
	/// True from OnCreate, or SetPushDecideBtnCallbackFunc, until DeactiveMenu; if a null callback
	/// was passed it is false even while the dialog is shown.
	/// </summary>
	public bool IsActivePurchaseMenu()
	{
		return (callbackFunc != null);
	}

	/// <summary>
	/// The base-class entry point only logs an error and builds nothing, so the dialog must be
	/// opened through the overload that takes a callback.
	/// </summary>
	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT)
	{
		Debug.LogError("PossessMitamaNumMenu");
	}

	public bool OnCreate(IncreasePossessMitamaNumDialog.PushDecideBtnCallbackFunc func, UILayer lyr = UILayer.LAYER_FRONT)
	{
		// While menuRoot is still set, a second call returns false and changes nothing, so the
		// dialog is never built twice.
		if (menuRoot != null) { return false; }

		// Counters are reset before building because CreateDialog writes their values into the
		// initial labels and button states.
		useHougyokuNum = 0;
		increaseNum = 0;

		// DecidePutInfo must run first: CreateDialog parents everything to animeRoot, which only
		// exists after it.
		this.DecidePutInfo(string.Empty, lyr);
		CreateDialog(lyr);

		callbackFunc = func;
		return true;
	}
	private void CreateDialog(UILayer lyr)
	{
		// Reloaded from the player so a preview accumulated in an earlier session does not carry
		// over.
		newMaxNum = DataManager.GetVPlayer().MitamaLimit;

		//----------マスク--------------
		int posx = 0;
		int posy = 0;
		int posw = UIManager.Instance.ImageWidth;
		int posh = UIManager.Instance.ImageHeight;

		UILayoutActiveSprite paramobj;
		// Full-screen sprite from the top-left corner, tinted black at DisableMaskAlpha below.
		paramobj = new UILayoutActiveSprite(lyr, "fadeMask", posx, posy, posw, posh);
		paramobj.uiPivot = UIWidget.Pivot.TopLeft;
		paramobj.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objMask = UIManager.Instance.CreateActiveSprite(paramobj, null, UISprite.Type.Simple);
		UISprite maskSp = objMask.GetComponentInChildren<UISprite>();
		maskSp.color = Color.black;
		maskSp.alpha = UIManager.Instance.DisableMaskAlpha;

		int posX = 40;
		int posY = 248;
		int width = 465;
		int Height = 396;
		UILayoutSprite param = new UILayoutSprite(lyr, "com_win_hanyou", posX, posY, width, Height, true);
		param.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		param.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject windowSprite = UIManager.Instance.CreateSprite(param, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, windowSprite, false);

		int timePosX = UIManager.Instance.ImageWidth / 2;
		int timePosY = 273;
		// Shows the current Mitama count NUM; it is built once and never refreshed while the
		// dialog is open.
		UILayoutLabel labelparam = new UILayoutLabel(lyr, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SYOJIJYOUGEN_MITAMA_TAI), DataManager.GetVMitama().NUM), 24, timePosX, timePosY);
		GameObject timeobj = UIManager.Instance.CreateLabel(labelparam);
		UILabel currenthadMitamaLabel = timeobj.GetComponent<UILabel>();
		currenthadMitamaLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(animeRoot, timeobj, false);

		//現在の所持魂玉TextLabel
		int currentHougyokuLabelPosX = 270;
		int currentHougyokuLabelPosY = 301;
		UILayoutLabel currentHougyokuNumLabelParam = new UILayoutLabel(lyr, string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KAKUTYOU_HOUGYOKU), DataManager.GetVPlayer().Hougyoku), 24, currentHougyokuLabelPosX, currentHougyokuLabelPosY);
		GameObject currentHougyokuNumLabelObj = UIManager.Instance.CreateLabel(currentHougyokuNumLabelParam);
		// Kept in a field so UpdateHougyokuNumLabel can rewrite it after a purchase made from this
		// dialog.
		currentHougyokuNumLabel = currentHougyokuNumLabelObj.GetComponent<UILabel>();
		currentHougyokuNumLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(animeRoot, currentHougyokuNumLabelObj, false);

		int hyoujiPosX = 198;
		int hyoujiPosY = 321;
		int hyoujiWidth = 144;
		int hyoujiHeight = 44;
		UILayoutSprite usefigureparam = new UILayoutSprite(lyr, "com_win_hanyou_midasi", hyoujiPosX, hyoujiPosY, hyoujiWidth, hyoujiHeight, true);
		usefigureparam.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject usefigureNumBackObj = UIManager.Instance.CreateSprite(usefigureparam, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, usefigureNumBackObj, false);

		int usefigurePosX = 270;
		int usefigurePosY = 343;
		// Starts at 0 because OnCreate resets useHougyokuNum before this runs.
		UILayoutLabel usefigureLabelParam = new UILayoutLabel(lyr, useHougyokuNum.ToString(), 24, usefigurePosX, usefigurePosY, UILabelEffect.OUTLINE, this.yellowStrOutlineColor);
		GameObject usefigureobj = UIManager.Instance.CreateLabel(usefigureLabelParam);
		useHougyokuNumLabel = usefigureobj.GetComponent<UILabel>();
		useHougyokuNumLabel.color = this.yellowStrMainColor;
		useHougyokuNumLabel.effectDistance = new Vector2(0.6f, 0.6f);
		UIManager.RelateParentChild(animeRoot, usefigureobj, false);

		//下矢印
		int arrowPosX = 270;
		int arrowPosY = 415;
		int arrowWidth = 64;
		int arrowHeight = 100;
		UILayoutSprite arrowparam = new UILayoutSprite(lyr, "com_prt_arrow_big", arrowPosX, arrowPosY, arrowWidth, arrowHeight, true);
		GameObject arrowObj = UIManager.Instance.CreateSprite(arrowparam, null, UISprite.Type.Simple);
		// Rotated 180 degrees about Z to flip the arrow sprite.
		arrowObj.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
		UIManager.RelateParentChild(animeRoot, arrowObj, false);

		//上昇値テキストラベル
		int increasePosX = 338;
		int increasePosY = 415;
		UILayoutLabel increaseLabelParam = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_PLUS) + increaseNum.ToString(), 32, increasePosX, increasePosY, UILabelEffect.OUTLINE, this.pinkStrOutlineColor);
		GameObject increasenumobj = UIManager.Instance.CreateLabel(increaseLabelParam);
		increaseNumLabel = increasenumobj.GetComponent<UILabel>();
		increaseNumLabel.color = this.pinkStrMainColor;
		increaseNumLabel.effectDistance = new Vector2(0.6f, 0.6f);
		UIManager.RelateParentChild(animeRoot, increasenumobj, false);

		//最大数テキストラベル
		int maxPosX = 222;
		int maxPosY = 479;
		UILayoutLabel maxLabelParam = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_MAXNUM), 24, maxPosX, maxPosY);
		maxLabelParam.uiPivot = UIWidget.Pivot.Left;
		GameObject maxnumobj = UIManager.Instance.CreateLabel(maxLabelParam);
		UILabel maxnumLabel = maxnumobj.GetComponent<UILabel>();
		maxnumLabel.color = UIManager.Instance.defaultBlack;
		UIManager.RelateParentChild(animeRoot, maxnumobj, false);

		//前数Back
		int oldHyoujiPosX = 108;

		int oldHyoujiPosY = 499;
		int oldHyoujiWidth = 144;
		int oldHyoujiHeight = 44;
		UILayoutSprite oldhyoujiparam = new UILayoutSprite(lyr, "com_win_hanyou_midasi", oldHyoujiPosX, oldHyoujiPosY, oldHyoujiWidth, oldHyoujiHeight, true);
		oldhyoujiparam.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject oldhyoujiObj = UIManager.Instance.CreateSprite(oldhyoujiparam, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, oldhyoujiObj, false);

		//前数
		int oldnumPosX = 180;
		int oldnumPosY = 521;
		// The old-limit label is not stored, so it keeps the value from when the dialog opened.
		UILayoutLabel oldnumParam = new UILayoutLabel(lyr, DataManager.GetVPlayer().MitamaLimit.ToString(), 24, oldnumPosX, oldnumPosY, UILabelEffect.OUTLINE, this.yellowStrOutlineColor);
		GameObject oldnumLabelObj = UIManager.Instance.CreateLabel(oldnumParam);
		UILabel oldnumLabel = oldnumLabelObj.GetComponent<UILabel>();
		oldnumLabel.color = this.yellowStrMainColor;
		oldnumLabel.effectDistance = new Vector2(0.6f, 0.6f);
		UIManager.RelateParentChild(animeRoot, oldnumLabelObj, false);

		int newHyoujiPosX = 288;

		int newHyoujiPosY = 499;
		int newHyoujiWidth = 144;
		int newHyoujiHeight = 44;
		UILayoutSprite newhyoujiparam = new UILayoutSprite(lyr, "com_win_hanyou_midasi", newHyoujiPosX, newHyoujiPosY, newHyoujiWidth, newHyoujiHeight, true);
		newhyoujiparam.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject newhyoujiObj = UIManager.Instance.CreateSprite(newhyoujiparam, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(animeRoot, newhyoujiObj, false);

		int newnumPosX = 360;
		int newnumPosY = 521;
		// Starts at the current limit because newMaxNum equals MitamaLimit until plus is clicked.
		UILayoutLabel newnumParam = new UILayoutLabel(lyr, DataManager.GetVPlayer().MitamaLimit.ToString(), 24, newnumPosX, newnumPosY, UILabelEffect.OUTLINE, this.pinkStrOutlineColor);
		GameObject newnumLabelObj = UIManager.Instance.CreateLabel(newnumParam);
		newMaxNumLabel = newnumLabelObj.GetComponent<UILabel>();
		newMaxNumLabel.color = this.pinkStrMainColor;
		newMaxNumLabel.effectDistance = new Vector2(0.6f, 0.6f);
		UIManager.RelateParentChild(animeRoot, newnumLabelObj, false);

		int bigArrowPosX = 260;
		int bigArrowPosY = 513;
		int bigArrowWidth = 20;
		int bigArrowHeight = 16;
		UILayoutSprite bigarrowparam = new UILayoutSprite(lyr, "com_prt_growth", bigArrowPosX, bigArrowPosY, bigArrowWidth, bigArrowHeight, true);
		bigarrowparam.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject bigarrowObj = UIManager.Instance.CreateSprite(bigarrowparam, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, bigarrowObj, false);

		//MinusButton
		int minusPosX = 84;
		int minusPosY = 311;
		int minusWidth = 106;
		int minusHeight = 64;
		// Layout buttons take centre coordinates, so top-left plus half size: 84+53=137,
		// 311+32=343. The click is routed by the method name string on this gameObject, so
		// renaming ClickedMinusBtn would silently unhook the button.
		UILayoutButton minusbuttonParam = new UILayoutButton(lyr, "com_btn_ys_00", base.gameObject, "ClickedMinusBtn",
		                                                     minusPosX + minusWidth / 2, minusPosY + minusHeight / 2,
		                                                     minusWidth, minusHeight,
		                                                     E_SE.CMN_CHOICE, string.Empty);
		minusbuttonParam.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objMinusBtn = UIManager.Instance.CreateButton(minusbuttonParam, null, UISprite.Type.Sliced);
		UISprite minusButtonSp = objMinusBtn.GetComponentInChildren<UISprite>();
		// Must run before the sprite is greyed on the next line, otherwise grey would be saved as
		// the enabled colour.
		this.defaultBtnColor = new Color(minusButtonSp.color.r, minusButtonSp.color.g, minusButtonSp.color.b, minusButtonSp.color.a);
		minusButtonSp.color = Color.grey;
		UIButton minusButtonLogic = objMinusBtn.GetComponent<UIButton>();
		// The UIButton's own default and disabled tints are grey as well.
		minusButtonLogic.defaultColor = Color.grey;
		minusButtonLogic.disabledColor = Color.grey;
		UIManager.RelateParentChild(animeRoot, objMinusBtn, false);

		UILayoutLabel minusLabelParam = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.SHOP_MITAMA_ADD_MINUS), 24, 125, 340, UILabelEffect.OUTLINE, Color.black);
		minusLabelParam.uiPivot = UIWidget.Pivot.Left;
		GameObject minusLabelObj = UIManager.Instance.CreateLabel(minusLabelParam);
		UILabel minusLabel = minusLabelObj.GetComponent<UILabel>();
		minusLabel.color = UIManager.Instance.defaultWhite;
		// Parented to the button rather than animeRoot, so the label follows the button.
		UIManager.RelateParentChild(objMinusBtn, minusLabelObj, false);

		//PlusButton
		int plusPosX = 350;
		int plusPosY = 311;
		int plusWidth = 106;
		int plusHeight = 64;
		UILayoutButton plusbuttonParam = new UILayoutButton(lyr, "com_btn_ys_00", base.gameObject, "ClickedPlusBtn",
		                                                    plusPosX + plusWidth / 2, plusPosY + plusHeight / 2,
		                                                    plusWidth, plusHeight,
		                                                    E_SE.CMN_CHOICE, string.Empty);
		plusbuttonParam.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objPlusBtn = UIManager.Instance.CreateButton(plusbuttonParam, null, UISprite.Type.Sliced);
		// Plus is not greyed here; UpdateBtnState at the end of CreateDialog decides its state.
		UIManager.RelateParentChild(animeRoot, objPlusBtn, false);

		UILayoutLabel plusLabelParam = new UILayoutLabel(lyr, "＋", 24, 391, 340, UILabelEffect.OUTLINE, Color.black);
		plusLabelParam.uiPivot = UIWidget.Pivot.Left;
		GameObject plusLabelObj = UIManager.Instance.CreateLabel(plusLabelParam);
		UILabel plusLabel = plusLabelObj.GetComponent<UILabel>();
		plusLabel.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild(objPlusBtn, plusLabelObj, false);

		//決定ボタン
		int buttonPosX = 192;
		int buttonPosY = 565;
		int buttonWidth = 156;
		int buttonHeight = 63;
		UILayoutButton buttonparam = new UILayoutButton(lyr, "com_btn_ys_00", base.gameObject, "ClickedDecideBtn",
		                                                buttonPosX + buttonWidth / 2, buttonPosY + buttonHeight / 2,
		                                                buttonWidth, buttonHeight,
		                                                E_SE.CMN_CHOICE, string.Empty);
		buttonparam.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objDecideBtn = UIManager.Instance.CreateButton(buttonparam, null, UISprite.Type.Sliced);
		UISprite decideButtonSp = objDecideBtn.GetComponentInChildren<UISprite>();
		decideButtonSp.color = Color.grey;
		UIButton decideButtonLogic = objDecideBtn.GetComponent<UIButton>();
		decideButtonLogic.defaultColor = Color.grey;
		decideButtonLogic.disabledColor = Color.grey;
		UIManager.RelateParentChild(animeRoot, objDecideBtn, false);

		int decideLabelPosX = 269;
		int decideLabelPosY = 594;
		UILayoutLabel decideLabelParam = new UILayoutLabel(lyr, SysMsgManager.GetMsg(E_SYS_MSG.BTN_DECIDE), 28, decideLabelPosX, decideLabelPosY, UILabelEffect.OUTLINE, Color.black);
		GameObject decideLabelObj = UIManager.Instance.CreateLabel(decideLabelParam);
		UILabel buyButtonLabel = decideLabelObj.GetComponent<UILabel>();
		buyButtonLabel.color = Color.white;
		UIManager.RelateParentChild(objDecideBtn, decideLabelObj, false);

		//戻るボタン
		int batsuPosX = 28;
		int batsuPosY = 221;
		int batsuWidth = 72;
		int batsuHeight = 72;
		UILayoutButton batsubuttonParam = new UILayoutButton(lyr, "com_btn_batu", base.gameObject, "ClickedIncreasePossessMitamaBackBtn",
		                                                     batsuPosX + batsuWidth / 2, batsuPosY + batsuHeight / 2,
		                                                     E_SE.CMN_CHOICE, string.Empty);
		batsubuttonParam.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject batsubuttonObj = UIManager.Instance.CreateButton(batsubuttonParam, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(animeRoot, batsubuttonObj, false);

		// With useHougyokuNum at 0 this disables decide and minus, and leaves plus enabled only
		// while MitamaLimit is below the cap.
		UpdateBtnState();
	}

	private void ClickedDecideBtn()
	{
		// Owned Hougyoku are read from the player on every press, so a purchase made in between
		// counts; the uint and int operands are both widened to long for the comparison.
		uint useHougyokuNumLimit = DataManager.GetVPlayer().Hougyoku;
		if (useHougyokuNumLimit < this.useHougyokuNum)
		{
			string hougyokuStr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SYOJIJYOUGEN_HOUGYOKUFUSOKU);
			// Not enough Hougyoku: a yes/no dialog offers the purchase flow instead of sending the
			// request.
			UIManager.Instance.CreateYesNoDialog(hougyokuStr, ResultPurchaseHougyokuYS, false, E_SE.JOB_END);
		}
		else
		{
			// The confirmation text is formatted with the amount to spend, the increase, the
			// current limit and the owned Hougyoku, in that order.
			string msg = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SYOJIJYOUGEN_KAKUNIN), useHougyokuNum, increaseNum, DataManager.GetVPlayer().MitamaLimit, DataManager.GetVPlayer().Hougyoku);
			UIManager.Instance.CreateYesNoDialog(msg, ResultExecConfirmYS, false, E_SE.JOB_END);
		}
	}

	/// <summary>
	/// Adds one Hougyoku and one step to both totals. There is no cap check here; plus is only
	/// disabled afterwards once newMaxNum reaches the cap, so with cap 200, limit 198 and step 5
	/// one click previews 203.
	/// </summary>
	private void ClickedPlusBtn()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		this.useHougyokuNum++;
		this.useHougyokuNumLabel.text = useHougyokuNum.ToString();
		this.increaseNum += param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_HOUGYOKU);
		// Updates write a literal ＋ prefix before the number.
		this.increaseNumLabel.text = "＋" + increaseNum.ToString();
		this.newMaxNum += param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_HOUGYOKU);
		this.newMaxNumLabel.text = newMaxNum.ToString();
		UpdateBtnState();
	}

	/// <summary>
	/// Mirrors ClickedPlusBtn; the counter stays at or above 0 only because UpdateBtnState disables
	/// minus at 0.
	/// </summary>
	private void ClickedMinusBtn()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		this.useHougyokuNum--;
		this.useHougyokuNumLabel.text = useHougyokuNum.ToString();
		this.increaseNum -= param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_HOUGYOKU);
		this.increaseNumLabel.text = "＋" + increaseNum.ToString();
		this.newMaxNum -= param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_HOUGYOKU);
		this.newMaxNumLabel.text = newMaxNum.ToString();
		UpdateBtnState();
	}

	/// <summary>
	/// Closes without sending anything: the mask is removed at once while the window plays its
	/// close animation, then the callback runs.
	/// </summary>
	private void ClickedIncreasePossessMitamaBackBtn()
	{
		GameObject.Destroy(objMask);
		OnClose(animeType, "CloseAnimeEnd");

		if (callbackFunc != null)
		{
			callbackFunc();
		}
	}

	/// <summary>
	/// Only a yes opens the purchase menu; the selection is kept, so the player can press decide
	/// again after buying.
	/// </summary>
	private void ResultPurchaseHougyokuYS(bool isYes)
	{
		if (isYes)
		{
			UIManager.Instance.CreatePurchaseMenu(null, UpdateHougyokuNumLabel);
		}
	}

	private void UpdateHougyokuNumLabel()
	{
		// Refreshes only the displayed count; ClickedDecideBtn rereads the player data itself.
		currentHougyokuNumLabel.text = string.Format(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KAKUTYOU_HOUGYOKU), DataManager.GetVPlayer().Hougyoku);
	}

	private void ResultExecConfirmYS(bool isYes)
	{
		if (isYes)
		{
			// Dims the screen, shows the loading display and turns off event notifications while
			// the request is in flight.
			UIManager.Instance.FadeOut(-1f, 0f, true);
			UIManager.Instance.SetDispNowLoading(true);
			UIManager.SetEventNotification(false);
			// Only the decide collider is turned off, which blocks a second send; the button
			// colour is left unchanged.
			SetDecideBtnCollision(false);
			// The cast to uint cannot see a negative value here because decide is disabled
			// whenever useHougyokuNum is 0 and minus cannot go below 0.
			NetUtil.MitamaLimit((uint)this.useHougyokuNum, CB_MITAMA_LIMIT_SUCCESS, CB_PROTO_FAILED);
		}
	}

	private bool CB_MITAMA_LIMIT_SUCCESS(Proto _proto, object _param)
	{
		// Undoes the fade from ResultExecConfirmYS before the shared NetUtil success handler
		// processes the response.
		UIManager.Instance.FadeIn(-1f);
		// The loading indicator is switched off before the dialog closes.
		UIManager.Instance.SetDispNowLoading(false);
		NetUtil.CB_MITAMA_LIMIT_SUCCESS(_proto, _param);
		
		// Same close sequence as the back button, run only after the response has been handled.
		GameObject.Destroy(objMask);
		OnClose(animeType, "CloseAnimeEnd");

		if (callbackFunc != null)
		{
			callbackFunc();
		}

		return true;
	}

	private bool CB_PROTO_FAILED(Proto _proto, object _param)
	{
		// The cast throws InvalidCastException if _param is anything but a JSONPack.
		JSONPack param = (JSONPack)_param;

		NetErrorDialog.RetryYesNoDialog(param, ResultNetErrorYesNo);

		// The retry dialog is shown first, and the shared NetUtil failure handler's result is what
		// this callback returns.
		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	private void ResultNetErrorYesNo(bool isYes)
	{
		if (isYes)
		{
			// Resends the same count with the same callbacks; the loading display and the disabled
			// decide collider stay as they were.
			NetUtil.MitamaLimit((uint)this.useHougyokuNum, CB_MITAMA_LIMIT_SUCCESS, CB_PROTO_FAILED);
		}
		else
		{
			// Declining the retry leaves the dialog and changes the scene to ST_START.
			SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
		}
	}

	/// <summary>
	/// Reads the cap from the adjust parameters on every call. Decide needs a non-zero selection
	/// and a current limit below the cap; plus needs a preview below the cap; minus needs a
	/// non-zero selection.
	/// </summary>
	private void UpdateBtnState()
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		int maxNumLimit = param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
		int clientOldMaxNum = DataManager.GetVPlayer().MitamaLimit;

		if (clientOldMaxNum >= maxNumLimit || this.useHougyokuNum == 0)
		{
			SetBtnState(false, objDecideBtn);
		}
		else
		{
			SetBtnState(true, objDecideBtn);
		}

		if (this.newMaxNum >= maxNumLimit)
		{
			SetBtnState(false, objPlusBtn);
		}
		else
		{
			SetBtnState(true, objPlusBtn);
		}

		if (this.useHougyokuNum == 0)
		{
			SetBtnState(false, objMinusBtn);
		}
		else
		{
			SetBtnState(true, objMinusBtn);
		}
	}

	/// <summary>
	/// Greys or restores the button's child sprite, then toggles its BoxCollider, which is what
	/// actually turns clicks on or off; both components must be present on the button.
	/// </summary>
	private void SetBtnState(bool isEnable, GameObject objBtn)
	{
		UISprite decideButtonSp = objBtn.GetComponentInChildren<UISprite>();
		BoxCollider boxCollider = objBtn.GetComponent<BoxCollider>();
		if (isEnable)
		{
			decideButtonSp.color = this.defaultBtnColor;
		}
		else
		{
			decideButtonSp.color = Color.grey;
		}
		boxCollider.enabled = isEnable;
	}

	/// <summary>
	/// Toggles clicks on the decide button without touching its colour, used to block it during the
	/// request.
	/// </summary>
	private void SetDecideBtnCollision(bool isEnable)
	{
		BoxCollider boxCollider = objDecideBtn.GetComponent<BoxCollider>();
		boxCollider.enabled = isEnable;
	}

	/// <summary>
	/// Resets both counters, runs the base deactivation, destroys the window and mask, and clears
	/// the callback so IsActivePurchaseMenu reports false.
	/// </summary>
	public override void DeactiveMenu()
	{
		this.increaseNum = 0;
		this.useHougyokuNum = 0;

		base.DeactiveMenu();

		GameObject.Destroy(menuRoot);
		GameObject.Destroy(objMask);
		callbackFunc = null;
	}

	/// <summary>
	/// Always returns START; teardown happens only when this is called while menuState is CLOSE.
	/// </summary>
	public MenuBase.RETCODE OnUpdate()
	{
		MenuBase.RETCODE menuRet = MenuBase.RETCODE.START;
		
		switch (menuState)
		{
		case MenuBase.STATE.CLOSE:
			DeactiveMenu();
			break;
		default:
			break;
		}
		return menuRet;
	}
}
