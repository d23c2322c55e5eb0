/*
 * Builds and runs a menu where the player spends friendship points on one draw or on a batch of up
 * to ten draws. OnCreate lays out the roots, a banner and the two draw buttons, OnOpen adds the
 * title and back button, and UpdateUIParts recomputes the draw count and button states from the
 * current points and the room left under MitamaLimit. A button click stores the draw mode in type,
 * checks points and room, and asks for confirmation. A yes leads to StartFreeGacha, which prefills
 * results locally, sends the request through NetUtil.FreeLot and, on success, replaces them with
 * the server's IDs and hands them to FreeGachaAnimation. A failed request offers a retry in the
 * same mode or returns to the start scene.
 */
using UnityEngine;

/// <summary>
/// menuRoot, animeRoot, menuState and animeType used below come from MenuBase; the draw UI lives
/// under menuRoot, while the title and back button sit under the separate parentObj.
/// </summary>
public class FreeGacha : MenuBase {

	/// <summary>
	/// Invoked without a null check by ClickedBackBtn, so SetClickedBackBtnCallback must be called
	/// before the back button can be pressed.
	/// </summary>
	private FreeGacha.ClickedBackBtnCallback callbackFunc;      // 戻るボタンが押されたら呼ばれるコールバック関数
	/*
	 * メンバ変数 
	 */
	public  delegate void ClickedBackBtnCallback();    // 戻るボタンが押されたら呼ばれるコールバック関数

	// ヘッダのコピー元から持ってきた
	private GameObject parentObj;                                       // メニュー全体の親オブジェクト

    /// <summary>
    /// Looked up or added in RequestResourceLoad, added again in StartFreeGacha if still null, and
    /// given the final result IDs in CB_FREE_LOT_SUCCESS.
    /// </summary>
    private FreeGachaAnimation freeGachaAnimation;                      // ガチャ演出用コンポーネント
    /// <summary>
    /// Set in CreateFreeGachaMenu and rewritten by every UpdateUIParts call so the shown total
    /// follows the player's current points.
    /// </summary>
    private UILabel nowPtUILabel;                                       // 現絆ポイント数値ラベル
    /// <summary>
    /// Refers to the batch button's main label (index 1) only; the single-draw label text never
    /// changes after creation.
    /// </summary>
    private UILabel btnUILabel;                                         // 一括ガチャ数値ラベル
    /// <summary>
    /// Batch button's cost label, showing possibleDrawNum * pointPerOne, e.g. 7 draws at 100 points
    /// each shows 700.
    /// </summary>
    private UILabel needPtLabel;                                        // 必要絆ポイント数値ラベル
    /// <summary>
    /// Read from adjust_param at the start of CreateFreeGachaMenu; every draw-count division
    /// divides by it, so it must be non-zero before the first UpdateUIParts.
    /// </summary>
    private int pointPerOne;                                            // ガチャ一回に必要な絆ポイント
    /// <summary>
    /// Cached as min(points / pointPerOne, 10) with integer division, e.g. 730 / 100 gives 7 and
    /// 2000 / 100 gives 20, capped to 10; StartFreeGacha and the retry path use this cached value
    /// for batch draws.
    /// </summary>
    private int possibleDrawNum;                                        // ガチャ可能回数(最大10回)

	/*
	 * メンバメソッド
	 */
	// ヘッダのコピー元から持ってきた
	public FreeGacha() {}

	public void SetClickedBackBtnCallback(
		FreeGacha.ClickedBackBtnCallback func
	) {callbackFunc = func;}

    /// <summary>
    /// Reuses an existing FreeGachaAnimation on this GameObject rather than adding a second one,
    /// then has it load its resources; StartFreeGacha only adds the component if missing and does
    /// not make this load call.
    /// </summary>
    public void RequestResourceLoad()
    {
        // ガチャ演出用のアニメーションコンポーネント追加
        freeGachaAnimation = gameObject.GetComponent<FreeGachaAnimation>();
        if(freeGachaAnimation == null)
        {
            freeGachaAnimation = gameObject.AddComponent<FreeGachaAnimation>();
        }
        freeGachaAnimation.RequestResourceLoad();
    }

    /// <summary>
    /// Needs OnOpen to have created parentObj first; reactivates both the draw UI and the title
    /// group, then refreshes counts and button states.
    /// </summary>
    public void ShowUI()
    {
        menuRoot.SetActive(true);
        parentObj.SetActive(true);

        UpdateUIParts();
    }

    /// <summary>
    /// UIパーツの更新(可能生成回数に関わるもの)
    /// </summary>
    public void UpdateUIParts()
    {
        // 現絆ポイント
        nowPtUILabel.text = string.Format(
            SysMsgManager.GetMsg(E_SYS_MSG.GTY_OWN_kIZUNAPOINT_NUM),
            DataManager.GetVPlayer().Friendship
        );

        // 可能生成回数
        possibleDrawNum = Mathf.Min((int)DataManager.GetVPlayer().Friendship / pointPerOne, 10);

        // 複数回ガチャのラベル部分
        btnUILabel.text = string.Format(
            SysMsgManager.GetMsg(E_SYS_MSG.GTY_KIZUNAGATYA_MATOME),
            possibleDrawNum
        );

        // 必要絆ポイントのラベル部分
        needPtLabel.text = string.Format(
            SysMsgManager.GetMsg(E_SYS_MSG.GTY_KIZUNAGATYA_NEED_PT),
            possibleDrawNum * pointPerOne
        );

        // ガチャ可能回数が0の時
        if (possibleDrawNum == 0)
        {
            // No draw possible: every active button gets sprite gty_btn_01 and the batch button,
            // the last slot, is hidden; a button that is already inactive keeps its old sprite.
            for (int i = 0; i < gachaBtn.Length; i++)
            {
                if (gachaBtn[i].activeSelf)
                {
                    UISprite sprite = gachaBtn[i].GetComponentInChildren<UISprite>();
                    sprite.spriteName = "gty_btn_01";

                    // 複数回ガチャのボタン部分
                    if (i == gachaBtn.Length - 1)
                    {
                        gachaBtn[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            // At least one draw possible: both buttons are reactivated and reset to gty_btn_00,
            // undoing an earlier zero-point state; with exactly one draw the batch button (index
            // 1) is hidden again.
            for (int i = 0; i < gachaBtn.Length; i++)
            {
                gachaBtn[i].SetActive(true);
                UISprite sprite = gachaBtn[i].GetComponentInChildren<UISprite>();
                sprite.spriteName = "gty_btn_00";
                // ガチャ1回分しか生成できない時
                if (possibleDrawNum == 1 && i == 1)
                {
                    gachaBtn[i].SetActive(false);
                }
            }
        }

        // 見たま所持上限に引っかかる場合
        int remain = DataManager.GetVPlayer().MitamaLimit - DataManager.GetVMitama().NUM;
        // remain is the room left under MitamaLimit; at zero or below, every button's sprite
        // becomes gty_btn_01 whether or not the button is active, overriding the point-based
        // choice above.
        if (remain <= 0)
        {
            for (int i = 0; i < gachaBtn.Length; i++)
            {
                UISprite sprite = gachaBtn[i].GetComponentInChildren<UISprite>();

                if (sprite != null)
                {
                    sprite.spriteName = "gty_btn_01";
                }
            }
        }
        else if(possibleDrawNum > remain)
        {
            // Reached when the batch count exceeds the room left, e.g. 5 draws with 3 slots free;
            // only the batch button's sprite is set here.
            UISprite sprite = gachaBtn[1].GetComponentInChildren<UISprite>();

            if (sprite != null)
            {
                sprite.spriteName = "gty_btn_00";
            }
        }
    }

    public void Show()
    {
        menuRoot.SetActive(true);
    }

    public void Hide()
    {
        menuRoot.SetActive(false);
    }

	// ヘッダのコピー元から持ってきた
	protected override void DecidePutInfo(string title, UILayer lyr) {

		// Builds menuRoot centred at half of ImageWidth and ImageHeight, then animeRoot as its
		// child, which CreateFreeGachaMenu fills; SetDefaultTransform runs once both exist.
		UIManager mgr = UIManager.Instance;
		UILayoutBase data;

		// ルートのUIWidget
		data = new UILayoutBase(
			lyr,
			UIType.UI_SPRITE,
			UILayoutBase.ScaleType.SCALE_ROOT,
			mgr.ImageWidth / 2,
			mgr.ImageHeight / 2,
			4,
			4,
			false
		);
		data.uiPivot = UIWidget.Pivot.Center;
		menuRoot = mgr.CreateUIWidget(data, null);
		menuRoot.name = "FreeGachaRoot";

		// 演出用のルートのUIWidget
		data = new UILayoutBase(
			lyr,
			UIType.UI_SPRITE,
			UILayoutBase.ScaleType.SCALE_ROOT,
			2,
			2,
			4,
			4,
			false
		);
		data.uiPivot = UIWidget.Pivot.Center;
		animeRoot = mgr.CreateUIWidget(data, menuRoot);
		animeRoot.name = "MenuWindowRoot";

		SetDefaultTransform();
	}

	public override void OnCreate(string title, UILayer lyr = UILayer.LAYER_FRONT) {
		// Only logs; this screen is built through the OnCreate(UILayer) overload below, which
		// takes no title.
		Debug.LogError("FreeGacha");
	}

    // 絆ガチャ画面作成
    public bool OnCreate(UILayer lyr = UILayer.LAYER_MIDDLE)
    {
        // DecidePutInfo must run first because it creates animeRoot, which CreateFreeGachaMenu
        // parents every control to; the method always returns true.
        DecidePutInfo(string.Empty, lyr);

        CreateFreeGachaMenu();

        return true;
    }

    /// <summary>
    /// Builds the title plate, title label and back button under a fresh parentObj kept apart from
    /// menuRoot, so StartFreeGacha and ShowUI can toggle them and ClickedBackBtn can destroy them
    /// on their own; base.OnOpen then runs the opening animation handling.
    /// </summary>
    public override void OnOpen(ANIME anime = ANIME.NONE) {

        // 表示用親オブジェクト生成
        parentObj = new GameObject("FreeGachaBase");


        // 背景100%(menuRoot上を表示uiInfo.rootSpriteで使用)
        int wordAreaX = 62; // ワード欄
        int wordAreaY = 99;

        UILayoutSprite uiSpriteData = new UILayoutSprite(
            UILayer.LAYER_MIDDLE,
            "com_prt_title_base",
            wordAreaX,
            wordAreaY,
            true
        );
        uiSpriteData.uiPivot = UIWidget.Pivot.TopLeft;
        GameObject obj = UIManager.Instance.CreateSprite(uiSpriteData, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parentObj, obj, true);


        // 項目表示ラベル
        int labelX = 270;                // 項目表示ラベル
        int labelY = 91 + 33;

        UILayoutLabel uiLabelData = new UILayoutLabel(
            UILayer.LAYER_MIDDLE,
            SysMsgManager.GetMsg(E_SYS_MSG.CMD_GATYA_FREE),
            24,
            labelX,
            labelY,
            UILabelEffect.OUTLINE,
            Color.white
        );
        GameObject label = UIManager.Instance.CreateLabel(uiLabelData, null);

        UILabel labelObj = label.GetComponent<UILabel>();
        labelObj.color = Color.black;

        UIManager.RelateParentChild(parentObj, label, false);


        // 戻るボタン
        int btnX = 0;
        int btnY = 96;

        // Clicks arrive as a message named ClickedBackBtn sent to this GameObject, so that private
        // method's name must stay in step with this string.
        UILayoutButton uiBtnInfo = new UILayoutButton(
            UILayer.LAYER_MIDDLE,
            "com_btn_back",
            this.gameObject,                                // メッセージ受け取るオブジェクト
            "ClickedBackBtn",                               // メッセージの受け取りメソッド名
            btnX,
            btnY,
            E_SE.CMN_CHOICE,
            string.Empty
        );
        uiBtnInfo.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
        uiBtnInfo.uiPivot = UIWidget.Pivot.TopLeft;

        GameObject backBtn = UIManager.Instance.CreateButton(uiBtnInfo, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(parentObj, backBtn, false);

        // 開くアニメ処理
        base.OnOpen(anime);
    }

    /// <summary>
    /// Prefabを生成するのではなく、昔ながらの「in_common_dialog」を使用してゲームオブジェクトを生成
    /// </summary>
    private void CreateFreeGachaMenu()
    {
        // ガチャ1回に必要な絆ポイント
        pointPerOne = (int)DataManager.Instance.adjust_param.GetValue(E_PARAM.GTY_MURYOU_ONETIME);

        // 背景
        int bgPosX = 16;
        // The background panel starts at 16, 329 and is 508 by 117, drawn sliced so it stretches
        // to that size behind the point row at y 405.
        int bgPosY = 32 * 10 + 9;
        int bgWidth = 508;
        int bgHeight = 117;

        UILayoutSprite uiSpriteData = new UILayoutSprite(
	        UILayer.LAYER_MIDDLE,
		    "com_win_hanyou",
            bgPosX,
            bgPosY,
            bgWidth,
            bgHeight,
            true
        );
		uiSpriteData.uiPivot = UIWidget.Pivot.TopLeft;

        GameObject spriteBg = UIManager.Instance.CreateSprite(uiSpriteData, null, UISprite.Type.Sliced);
        UIManager.RelateParentChild(animeRoot, spriteBg, false);


        // 絆ポイント欄
        int kizunaStrPosX = 98;
        int kizunaStrPosY = 405;

        UILayoutLabel uiLabelKizunaStrData = new UILayoutLabel(
            UILayer.LAYER_MIDDLE,
            SysMsgManager.GetMsg(E_SYS_MSG.GTY_OWN_KIZUNAPOINT_LABEL),
            24,
            kizunaStrPosX,
            kizunaStrPosY
        );
        uiLabelKizunaStrData.uiPivot = UIWidget.Pivot.Left;
        GameObject labelKizunaStr = UIManager.Instance.CreateLabel(uiLabelKizunaStrData, null);

        UILabel labelKizunaStrObj = labelKizunaStr.GetComponent<UILabel>();
        labelKizunaStrObj.color = UIManager.Instance.defaultBlack;

        UIManager.RelateParentChild(animeRoot, labelKizunaStr, false);


        // 現絆ポイント
        int nowKizunaPosX = 414;
        int nowKizunaPosY = 405;

        string nowPt = string.Format(
                        SysMsgManager.GetMsg(E_SYS_MSG.GTY_OWN_kIZUNAPOINT_NUM),
                        DataManager.GetVPlayer().Friendship
                    );

        UILayoutLabel uiLabelNowKizunaData = new UILayoutLabel(
            UILayer.LAYER_MIDDLE,
            nowPt,
            24,
            nowKizunaPosX,
            nowKizunaPosY
        );
        // The right pivot keeps the number's right edge at x 414 whatever its digit count, while
        // the caption starts at x 98 with a left pivot.
        uiLabelNowKizunaData.uiPivot = UIWidget.Pivot.Right;
        GameObject labelNowKizuna = UIManager.Instance.CreateLabel(uiLabelNowKizunaData, null);

        // Kept so UpdateUIParts can rewrite the total later.
        nowPtUILabel = labelNowKizuna.GetComponent<UILabel>();
        nowPtUILabel.color = UIManager.Instance.defaultBlack;

        UIManager.RelateParentChild(animeRoot, labelNowKizuna, false);


        // バナー画像
        int banPosX = 16;
        int banPosY = 220;

        UILayoutSprite uiSpriteBanData = new UILayoutSprite(
	        UILayer.LAYER_MIDDLE,
            "ban_fr_00",
            banPosX,
            banPosY,
            false
        );
		uiSpriteBanData.uiPivot = UIWidget.Pivot.TopLeft;
		uiSpriteBanData.uiAtlas = AtlasManager.Instance.GetBannerAtlas();

        GameObject spriteBan = UIManager.Instance.CreateSprite(uiSpriteBanData, null, UISprite.Type.Simple);
        UIManager.RelateParentChild(animeRoot, spriteBan, false);

        // Computed here as well because strLabel and needPt are built before the UpdateUIParts
        // call at the end; entry 0 of each is the single draw costing pointPerOne, entry 1 the
        // batch costing possibleDrawNum * pointPerOne.
        possibleDrawNum = Mathf.Min((int)DataManager.GetVPlayer().Friendship / pointPerOne, 10);

        string[] strLabel = new string[]
        {
            SysMsgManager.GetMsg(E_SYS_MSG.GTY_KIZUNAGATYA_ONCE),
            string.Format(
                SysMsgManager.GetMsg(E_SYS_MSG.GTY_KIZUNAGATYA_MATOME),
                possibleDrawNum
            ),
        };

        string[] needPt = new string[]
        {
            string.Format(
                SysMsgManager.GetMsg(E_SYS_MSG.GTY_KIZUNAGATYA_NEED_PT),
                pointPerOne
            ),
            string.Format(
                SysMsgManager.GetMsg(E_SYS_MSG.GTY_KIZUNAGATYA_NEED_PT),
                possibleDrawNum * pointPerOne
            ),
        };

        // 間隔
        int inv = 32 * 3 + 14;

        // One pass per button, two in all; inv is 110, so the second button and its labels sit 110
        // below the first. The button position is its rectangle's start plus half its size: x 99 +
        // 167 = 266, y 468 + 44 = 512, or 622 for the second.
        for (int i = 0; i < strLabel.Length; ++i)
        {
            // ボタン背景
            int btnPosX = 16 + 83;
            int btnPosY = 468;
            int btnWidth = 334;
            int btnHeight = 32 * 2 + 24;

            UILayoutButton uiSpriteBtnData = new UILayoutButton(
	            UILayer.LAYER_MIDDLE,
		        "gty_btn_00",
		        this.gameObject,   			                // メッセージ受け取るオブジェクト
		        "ClickedFreeGachaBtn", 				        // メッセージの受け取りメソッド名
                btnPosX + btnWidth / 2,
                btnPosY + i * inv + btnHeight / 2,
                btnWidth,
                btnHeight,
                E_SE.CMN_CHOICE,
		        string.Empty
            );

	        gachaBtn[i] = UIManager.Instance.CreateButton(uiSpriteBtnData, null, UISprite.Type.Sliced);
	        // The name is the index as text; ClickedFreeGachaBtn parses it back into E_TYPE, so
	        // "0" means a single draw and "1" a batch draw.
	        gachaBtn[i].name = i.ToString();

            UIManager.RelateParentChild(animeRoot, gachaBtn[i], false);


            // バナー回数表示ラベル(〜回の想いを込めてガチャる！)
            int labelBtnPosX = 270;
            int labelBtnPosY = 497;

            UILayoutLabel uiLabelBtnData = new UILayoutLabel(
                UILayer.LAYER_MIDDLE,
                strLabel[i],
                28,
                labelBtnPosX,
                labelBtnPosY + i * inv,
                UILabelEffect.OUTLINE,
                Color.black
            );

            GameObject labelBtn = UIManager.Instance.CreateLabel(uiLabelBtnData, null);
            UILabel labelObj = labelBtn.GetComponent<UILabel>();
            labelObj.color = UIManager.Instance.defaultWhite;

            // Only the batch labels depend on the draw count, so only they are kept for
            // UpdateUIParts.
            if (i == 1)
            {
                btnUILabel = labelObj;  // 2回目のときのみUIパーツとして保存
            }

            // Parenting the labels to the button makes SetActive on the button hide or show them
            // along with it.
            UIManager.RelateParentChild(gachaBtn[i], labelBtn, false);


            // バナー回に必要な絆ポイント表示
            labelBtnPosX = 270;
            labelBtnPosY = 527;

            UILayoutLabel uiLabelNeedPtData = new UILayoutLabel(
                UILayer.LAYER_MIDDLE,
                needPt[i],
                18,
                labelBtnPosX,
                labelBtnPosY + i * inv,
                UILabelEffect.OUTLINE,
                Color.black
            );

            GameObject labelNeedPt = UIManager.Instance.CreateLabel(uiLabelNeedPtData, null);
            UILabel labelNeedPtObj = labelNeedPt.GetComponent<UILabel>();
            labelNeedPtObj.color = UIManager.Instance.defaultWhite;

            if (i == 1)
            {
                needPtLabel = labelNeedPtObj;
            }

            UIManager.RelateParentChild(gachaBtn[i], labelNeedPt, false);
        }

        // Applies the hide and sprite rules to the freshly built buttons.
        UpdateUIParts();
    }

    /// <summary>
    /// Both branches run the same checks: too few points shows a notice, no room under MitamaLimit
    /// opens ShowMitamaNumOver, otherwise a yes/no dialog shows the points to spend and the current
    /// total, and its answer goes to ResultDrawFreeGachaYesNo.
    /// </summary>
    private void ClickedFreeGachaBtn(GameObject obj)
    {
        // int.Parse relies on the button names "0" and "1" set in CreateFreeGachaMenu; the parsed
        // mode stays in type for StartFreeGacha and any retry.
        type = (E_TYPE)(int.Parse(obj.name));

        if (type == E_TYPE.START)   // 一回
        {
            if (DataManager.GetVPlayer().Friendship < (ulong)pointPerOne)
            {
                UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.GTY_FREE_SHORTAGE), null);
            }
            else
            {
                // 見たま城に残りの生成分が入らない場合
                if (DataManager.GetVPlayer().MitamaLimit <= DataManager.GetVMitama().NUM)
                {
                    // The component is reused across clicks, and its finish callback is set only
                    // when it is first added; storing it in objShowMitamaNumOver lets OnUpdate
                    // drive it each frame.
                    ShowMitamaNumOver comp = gameObject.GetComponent<ShowMitamaNumOver>();
                    if (comp == null)
                    {
                        comp = gameObject.AddComponent<ShowMitamaNumOver>();
                        comp.SetFinishMitamaNumOverCallbackFunc(FinishMitamaNumOveDialog);
                    }

                    int var = (int)DataManager.GetVPlayer().MitamaLimit;
                    int limit = (int)DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
                    // isLimitOver is true once MitamaLimit has reached the adjust_param ceiling,
                    // e.g. a limit of 300 against a ceiling of 300.
                    bool isLimitOver = (var >= limit) ? true : false;

                    comp.Create(isLimitOver, ShowMitamaNumOver.E_TYPE.GACHA);
                    objShowMitamaNumOver = comp;
                }
                else
                {
                    // ガチャのメッセージ
                    uint drawPt = ((type == E_TYPE.START) ? ((uint)pointPerOne) : (DataManager.GetVPlayer().Friendship / ((uint)pointPerOne) * ((uint)pointPerOne)));
                    // Within this branch type is START, so the drawPt shown equals pointPerOne.
                    UIManager.Instance.CreateYesNoDialog(
                        string.Format(
                            SysMsgManager.GetMsg(E_SYS_MSG.GTY_FREE_CONFIRM_YN),
                            drawPt,
                            DataManager.GetVPlayer().Friendship
                        ),
                        ResultDrawFreeGachaYesNo,
                        false,
                        E_SE.JOB_END
                    );
                }
            }
        }
        else                        // 複数回
        {
            if (DataManager.GetVPlayer().Friendship < (ulong)pointPerOne)
            {
                UIManager.Instance.CreateConfirmDialog(SysMsgManager.GetMsg(E_SYS_MSG.GTY_FREE_SHORTAGE), null);
            }
            else
            {
                // 見たま城に残りの生成分が入らない場合
                if (DataManager.GetVPlayer().MitamaLimit <= DataManager.GetVMitama().NUM)
                {
                    ShowMitamaNumOver comp = gameObject.GetComponent<ShowMitamaNumOver>();
                    if (comp == null)
                    {
                        comp = gameObject.AddComponent<ShowMitamaNumOver>();
                        comp.SetFinishMitamaNumOverCallbackFunc(FinishMitamaNumOveDialog);
                    }

                    int var = (int)DataManager.GetVPlayer().MitamaLimit;
                    int limit = (int)DataManager.Instance.adjust_param.GetValue(E_PARAM.MITAMA_SYOJIJYOUGEN_GENKAI);
                    bool isLimitOver = (var >= limit) ? true : false;

                    comp.Create(isLimitOver, ShowMitamaNumOver.E_TYPE.GACHA);
                    objShowMitamaNumOver = comp;
                }
                else
                {
                    // 上記の条件でガチャの回数が決まる
                    long maxDrawNum = (long)(DataManager.GetVPlayer().Friendship / (ulong)pointPerOne);

                    // ガチャの回数は10回まで
                    maxDrawNum = Mathf.Min((int)maxDrawNum, 10);
                    // maxDrawNum follows the same formula as possibleDrawNum, e.g. 730 points at
                    // 100 each gives 7 draws and 700 shown; StartFreeGacha itself uses
                    // possibleDrawNum from the last UpdateUIParts.
                    int drawPt = pointPerOne * (int)maxDrawNum;
                    UIManager.Instance.CreateYesNoDialog(
                        string.Format(
                            SysMsgManager.GetMsg(E_SYS_MSG.GTY_FREE_CONFIRM_YN),
                            drawPt,
                            DataManager.GetVPlayer().Friendship
                        ),
                        ResultDrawFreeGachaYesNo,
                        false,
                        E_SE.JOB_END
                    );
                }
            }
        }
    }
    /// <summary>
    /// Runs when ShowMitamaNumOver reports it has finished, so button states are recomputed against
    /// the current MitamaLimit and stock.
    /// </summary>
    private void FinishMitamaNumOveDialog()
    {
        UpdateUIParts();
    }
    /// <summary>
    /// A no leaves the screen as it is and sends nothing.
    /// </summary>
    private void ResultDrawFreeGachaYesNo(bool isYes)
    {
        if (isYes)
        {
            StartFreeGacha();
        }
    }

    /// <summary>
    /// Sizes mitamaID for the chosen mode, hides both UI groups, prefills each slot with a local
    /// random pick, then blocks input with a fade, the loading indicator and
    /// SetEventNotification(false) until NetUtil.FreeLot answers through one of the two callbacks.
    /// </summary>
    private void StartFreeGacha()
    {
        int drawNum = 0;

        switch (type)
        {
            case E_TYPE.START:
                drawNum = 1;
                mitamaID = new ushort[1];
                break;
            case E_TYPE.MAX_DRAW:
                drawNum = possibleDrawNum;
                mitamaID = new ushort[possibleDrawNum];
                break;
            // For any other type, drawNum stays 0 and mitamaID keeps whatever array it held
            // before.
            default:
                break;
        }

        if(freeGachaAnimation == null)
        {
            freeGachaAnimation = gameObject.AddComponent<FreeGachaAnimation>();
        }

        menuRoot.SetActive(false);
        parentObj.SetActive(false);

        UIEffect eff = gameObject.GetComponent<UIEffect>();
        if (eff != null)
        {
            eff.SetActive(false);
        }

		// Local picks act as defaults; CB_FREE_LOT_SUCCESS overwrites the first vlotData.NUM
		// entries with the server's IDs, so slots beyond that count keep the local value.
		for (int i = 0; i < mitamaID.Length; ++i)
		{
	        mitamaID[i] = DecideFreeGachaResult();
	    }

        UIManager.Instance.FadeOut(-1f, 1f, true);
        UIManager.Instance.SetDispNowLoading(true);
        UIManager.SetEventNotification(false);

		Debug.Log( "=============DrawNum = " + drawNum + "====================" );

        NetUtil.FreeLot(
                        drawNum,
                        CB_FREE_LOT_SUCCESS,
                        CB_PROTO_FAILED
                        );
    }

    /// <summary>
    /// Hands the response to NetUtil.CB_FREE_LOT_SUCCESS before reading the lot data from
    /// DataManager, copies the IDs into mitamaID and starts FreeGachaAnimation with it; the loading
    /// indicator and event notification are restored, but this callback does not fade back in.
    /// </summary>
    private bool CB_FREE_LOT_SUCCESS(Proto _proto, object _param)
    {
        NetUtil.CB_FREE_LOT_SUCCESS(_proto, _param);

		VLotData vlotData = DataManager.GetVLot();

		for( int i = 0;i < vlotData.NUM;i++ ){
		    // ガチャの結果
		    mitamaID[i] = vlotData.GetMitamaID(i);
		}

		freeGachaAnimation.Init(mitamaID);

        UIManager.Instance.SetDispNowLoading(false);

        UIManager.SetEventNotification(true);

        return true;
    }

    /// <summary>
    /// Undoes the blocking state from StartFreeGacha and opens a retry dialog built from _param
    /// cast to JSONPack; the return value comes from NetUtil's own failure handler.
    /// </summary>
    private bool CB_PROTO_FAILED(Proto _proto, object _param)
    {
        JSONPack json = (JSONPack)_param;

		// 通信エラーダイアログ（毎回作成）
		UIManager.Instance.FadeIn(-1.0f);
        UIManager.Instance.SetDispNowLoading(false);
        UIManager.SetEventNotification(true);
        NetErrorDialog.RetryYesNoDialog(json, ResultNetErrorYesNo);

        return NetUtil.CB_PROTO_FAILED(_proto, _param);
    }

    /// <summary>
    /// Yes resends 1 draw for START and the cached possibleDrawNum otherwise, reusing the mitamaID
    /// array from StartFreeGacha; no leaves the screen by changing to the start scene.
    /// </summary>
    private void ResultNetErrorYesNo(bool isYes)
    {
        if (isYes)
        {
            int drawNum = (type == E_TYPE.START) ? 1 : possibleDrawNum;

            UIManager.Instance.FadeOut(-1f, 1f, true);
            UIManager.Instance.SetDispNowLoading(true);
            UIManager.SetEventNotification(false);

            NetUtil.FreeLot(
                            drawNum,
                            CB_FREE_LOT_SUCCESS,
                            CB_PROTO_FAILED
                            );
        }
        else
        {
            SceneManager.Instance.RequestChangeScene(SceneType.ST_START, false);
        }
    }

    /// <summary>
    /// ガチャの結果を算出
    /// </summary>
    /// <returns></returns>
    private ushort DecideFreeGachaResult()
    {
        // Random.Range with int bounds excludes the upper bound, so each of the 47 entries of
        // freeGachaMitamaID is equally likely; no ID appears twice in the list.
        return freeGachaMitamaID[Random.Range(0, freeGachaMitamaID.Length)];
    }

	// ヘッダのコピー元から持ってきた
	public override void DeactiveMenu() {
		// Destroying menuRoot after the base handling also removes animeRoot and the draw buttons
		// beneath it; parentObj is destroyed separately in ClickedBackBtn.
		base.DeactiveMenu();
		Destroy(menuRoot);
	}

	/**
	 * 毎フレーム処理
	 **/
	public RETCODE OnUpdate() {

        // Unity's object truth test is false for a destroyed component as well as null, so the
        // dialog is driven only while it exists.
        if(objShowMitamaNumOver)
        {
            objShowMitamaNumOver.OnUpdate();
        }

		// Always returns START; of the states, only CLOSE has an effect here, tearing the menu
		// down.
		RETCODE ret = RETCODE.START;

		// ステートで処理振り分け
		switch (menuState) {
			case STATE.CLOSE:
				DeactiveMenu();
				break;
			default:
				break;
		}

		return ret;
	}

	/**
	 * 戻るボタンが押されたら呼ばれる
	 */
	private void ClickedBackBtn() {
        // The title group is destroyed first, then the close animation is started with
        // CloseAnimeEnd as its end message, and only then does the owner's callback run.
        Destroy(parentObj);
		OnClose(animeType, "CloseAnimeEnd");
		callbackFunc();
	}

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// ONE shares 0 with START, so MAX_DRAW is 1 and NUM is 2, matching the button names "0" and
    /// "1"; NUM sizes gachaBtn and INVALID, 3, is only the value before any click.
    /// </summary>
    private enum E_TYPE : int
    {
        START   = 0,
        ONE     = 0,
        MAX_DRAW,
        NUM,
        INVALID,
    };

    /// <summary>
    /// Written by ClickedFreeGachaBtn and read later by StartFreeGacha and ResultNetErrorYesNo, so
    /// it must still hold the clicked mode when confirmation and any retry complete.
    /// </summary>
    private E_TYPE type = E_TYPE.INVALID;

    /// <summary>
    /// Index 0 is the single-draw button and index 1 the batch button; UpdateUIParts treats the
    /// last index as the batch one.
    /// </summary>
    private UnityEngine.GameObject[] gachaBtn = new GameObject[(int)E_TYPE.NUM];

    private ShowMitamaNumOver objShowMitamaNumOver;
    /// <summary>
    /// Result IDs for the current draw, sized in StartFreeGacha, filled first with local picks and
    /// then from the server reply.
    /// </summary>
    private ushort[] mitamaID;


    // 生成可能なガチャ結果（Tableのみで対応した結果）
    private ushort[] freeGachaMitamaID = { 

//N		    // ライトリノ
		     3, // 通常絆編-ライトリノ
		     4, // 幻想体-ライトリノ
		     5, // 夏服-ライトリノ     
		     6, // 水着-ライトリノ
		     7, // 上忍-ライトリノ
		     8, // 冬服-ライトリノ
			10, // 通常絆編-赤沢焔
		    11, // 幻想体-赤沢焔
		    12, // 上忍-赤沢焔    

//R						  
		    16, // 通常絆編-天子うらら
		    17, // 和装-天子うらら
		    18, // 夏服-天子うらら            
		    19, // 水着-天子うらら            
		    20, // 上忍-天子うらら
		    21, // 冬服-天子うらら
		    23, // 通常絆編-弓原遥
		    24, // 通常絆編-真田円香

//SR					
		    39, // 絆力-通常絆編 ライトリノ

//SSR					
		    40, // 絆力-幻想体 ライトリノ    
		    41, // 絆力-夏服 ライトリノ
		    42, // 絆力-水着 ライトリノ 
		    58, // 絆力-上忍 ライトリノ
		    59, // 絆力-冬服 ライトリノ

//L
		    88, // 絆力-通常絆編　赤沢焔
		   128, // 通常真影-ライトリノ
		   129, // 幻想体-ライトリノ
		   164, // 絆力幻想体-赤沢焔

		   253, // 幻想体-天子うらら
		   288, // 絆力-通常絆編　天子うらら
		   289, // 絆力-和装　天子うらら
		   290, // 絆力-夏服　天子うらら
		   297, // 絆力-幻想体  天子うらら
		   298, // 絆力-上忍  天子うらら
		   299, // 絆力-冬服  天子うらら
		   300, // 絆力-通常絆編　弓原遥
		   301, // 絆力-通常絆編　真田円香
		   302, // 絆力-水着　天子うらら
		   303, // 通常真影-天子うらら

		   307, // 乙女ものがたり　天子うらら
		   308, // 乙女ものがたり　弓原遥
		   309, // 乙女ものがたり　真田円香
		   313, // おとぎばなし　天子うらら
		   314, // おとぎばなし　弓原遥
		   315, // おとぎばなし　真田円香
		   319, // ２人でものがたり　天子うらら
		   320, // ２人でものがたり　弓原遥
		   321, // ２人でものがたり　真田円香
	    };
}
