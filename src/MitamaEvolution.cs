using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds on MitamaUIBase, from which it takes m_objRoot, CreateRoot, the back and sort buttons and
/// the label and button factories used throughout.
/// </summary>
public class MitamaEvolution : MitamaUIBase
{
    // コスト確認状態
    protected enum CostCheckState
    {
        /// <summary>
        /// Only CHECK_COSTOVER and COSTOVER_CONFIRM make UpdateConfirmState do any work; NONE and
        /// the two waiting values just hold still until a dialog callback or FinalizeChildCommand
        /// reads them.
        /// </summary>
        NONE,              // 確認をしていない
        CHECK_COSTOVER,    // コストオーバー確認
        /// <summary>
        /// Set once the entry cost-over dialog has been created; FinalizeChildCommand reads it to
        /// send the command to the formation screen.
        /// </summary>
        COSTOVER,          // コストオーバー下状態
        COSTOVER_CONFIRM,  // コストオーバー確認中
        /// <summary>
        /// Held while the yes/no dialog is open, so the dialog is not created again;
        /// YesNoDialogCallback moves to NONE whichever button is pressed.
        /// </summary>
        COSTOVER_CONFIRMING,
        MAX_CONFIRM_STATE,
        /// <summary>
        /// Starting value of confirmState until Init switches it to CHECK_COSTOVER.
        /// </summary>
        INVALID = -1,
    }

    // 進化状態
    private enum EVO_STATE
    {
        /// <summary>
        /// START and NORMAL share the value 0, so they are the same state; the switch in
        /// UpdateEvoState names it START and treats it as idle.
        /// </summary>
        START = 0,
        NORMAL = 0,
        /// <summary>
        /// Each WARN_ state is set only by IsEnableEvolution and only while isPushEvolutionButton
        /// is true; UpdateEvoState turns it into a confirm dialog and then returns to START.
        /// </summary>
        WARN_SET_BASE, // 「ベースミタマが未設定です」警告
        WARN_BASE_LEVEL, // 「ベースミタマのLvが足りません」警告
        WARN_SHORTAGE_MAT, // 「素材ミタマが足りません」警告
        WARN_SHORTAGE_HAKU, // 「ハクが足りません」警告
        WARN_MAT_IN_DECK, // 「編成中のミタマを素材にすることはできません」警告
        WARN_MAT_FAVORITE, // 「お気に入りの設定されたミタマを素材にすることはできません」警告
        /// <summary>
        /// UpdateEvoState has no case for this value, so the machine idles here until one of the
        /// network callbacks replaces it.
        /// </summary>
        WAIT_NET, // 通信待ち
        /// <summary>
        /// Set by the failure callback; the next Update opens the retry yes/no dialog and moves on
        /// to RETRY_CONFIRMING so the dialog is created once.
        /// </summary>
        RETRY_CONFIRM, // リトライ入力待ち（にする前）
        RETRY_CONFIRMING, // リトライ入力待ち
        /// <summary>
        /// A one-frame step set by the success callback: the next Update moves to SUCCESS and
        /// starts the animation from the update loop rather than from inside the callback.
        /// </summary>
        SUCCESS_ST, // 進化成功（にする直前）
        SUCCESS, // 進化成功
        /// <summary>
        /// Entered when the player declines the retry; the next Update shows the return-to-title
        /// dialog.
        /// </summary>
        POPUP_ERROR, // エラーダイアログ表示中
        GOTO_TITLE, // タイトルへ
        MAX_STATE,
        /// <summary>
        /// Starting value of evoState; the switch has no case for it, so nothing happens until Init
        /// sets START.
        /// </summary>
        INVALID = -1,
    }

    /// <summary>
    /// The chosen evolution base; null means nothing is selected, and labels, cost lines, the
    /// button colour and the blink prompt all branch on this.
    /// </summary>
    private VMitama m_dataBaseMitama = null;
    /// <summary>
    /// Required material mitama ID for each slot, 0 meaning the slot needs nothing. SetBaseMitama
    /// replaces this array with the one MitamaUtil returns, and UpdateMaterial walks its length
    /// while indexing materialMitama and m_ulMaterialMitamaUIDs, so all three must keep the same
    /// length.
    /// </summary>
    private int[] m_nNeedMaterialMitamaIDs = new int[5];
    /// <summary>
    /// UID of the owned mitama filling each material slot, 0 meaning empty; the whole array, zeros
    /// included, is sent to the server by MitamaEvolutionNet.
    /// </summary>
    private ushort[] m_ulMaterialMitamaUIDs = new ushort[5];
    /// <summary>
    /// Atlas built for the selected base's card image in ChangeCardStill; its GameObject is
    /// destroyed when the base changes and on teardown.
    /// </summary>
    protected UIAtlas m_atlasMitamaBase;
	/// <summary>
	/// Taken from MitamaCommand in Init, before CreateLayout needs it to build the material slot
	/// buttons.
	/// </summary>
	protected UIAtlas[] m_atlasMitamaMaterials;
    protected UISprite baseMitamaSprite;

    /// <summary>
    /// Name of the card texture last requested, kept so the same name can be unloaded when another
    /// base is chosen.
    /// </summary>
    private string cardStillName = string.Empty;

    protected UISprite[] materialMitamaSprite = new UISprite[5];

    /// <summary>
    /// UID of the base before the last SetBaseMitama; CreateMitamaCardAtals skips reloading the
    /// card when the new base has this same UID.
    /// </summary>
    protected UInt64 m_ulPreBaseMitamaUID = 0;
    protected UIButton evolutionButton;

    protected UILabel needHakuLabel;
    protected UILabel nowLevelLabel;
    protected UILabel maxLevelLabel;
    protected UILabel nextLevelLabel;
    protected UILabel nowCostLabel;
    protected UILabel nextCostLabel;

    /// <summary>
    /// Red hint that is shown only while a base is selected and is below its maximum level.
    /// </summary>
    protected UILabel mitamaNotLevelMaxLabel;

    protected UIButton baseMitamaButton;
    protected MitamaButtonInfo baseMitamaButtonInfo = null;
    /// <summary>
    /// One button per material slot, created once in CreateMaterialMitama and updated in place by
    /// UpdateMaterial afterwards.
    /// </summary>
    protected MitamaButton[] materialMitama = new MitamaButton[5];
    protected MitamaList mitamaList;

    protected MitamaSortMenu sortMenu;

    EVO_STATE evoState = EVO_STATE.INVALID;
    /// <summary>
    /// Error text from the failed request, shown as the body of the retry dialog.
    /// </summary>
    string netErrorString = string.Empty;
    /// <summary>
    /// Gate that lets IsEnableEvolution record a WARN_ state only for a real button press; the same
    /// check also runs from UpdateButton and CreateEvolutionButton, where no warning must appear.
    /// </summary>
    bool isPushEvolutionButton = false;
    CostCheckState confirmState = CostCheckState.INVALID;

    /// <summary>
    /// Mitama IDs of the filled material slots at the time of the request, handed to the evolution
    /// animation.
    /// </summary>
    List<int> materialMitamaIDs = new List<int>(); // 使用した素材ミタマのID列

    /// <summary>
    /// Layout positions and sizes in UI units; many members are derived from others, e.g. MITAMA_Y
    /// = 154 + 57 = 211 and LVL_LINE_Y = (154 + 92) - 81 = 165. Sprite layouts are built from the
    /// centre, so callers add half the width and height to the X and Y given here.
    /// </summary>
    private enum POS
    {
        BASE_WIN_X = 0,
        BASE_WIN_Y = 154,
        BASE_WIN_W = 540,
        BASE_WIN_H = 228,

		MITAMA_X = 11,
		/// <summary>
		/// The card sits 57 below the top of the base window; with BASE_WIN_Y = 154 this is 211,
		/// and the frame below starts 8 units higher at 203.
		/// </summary>
		MITAMA_Y = BASE_WIN_Y + 57,
		MITAMA_W = 108,
		MITAMA_H = 152,

        MITAMA_FRAME_X = 3,
        MITAMA_FRAME_Y = BASE_WIN_Y + 49,
        MITAMA_FRAME_W = 124,
        MITAMA_FRAME_H = 168,

        EVOLUTION_BUTTON_X = 171,
        EVOLUTION_BUTTON_Y = 800,
        EVOLUTION_BUTTON_W = 200,
        EVOLUTION_BUTTON_H = 64,

        MATERIAL_MITAMA_BASE_X = 128,
        /// <summary>
        /// 154 + 92 = 246; the Haku line, level line, cost line, material slots and stock list are
        /// all placed relative to this value.
        /// </summary>
        MATERIAL_MITAMA_BASE_Y = BASE_WIN_Y + 92,
        MATERIAL_MITAMA_BASE_W = 410,
        MATERIAL_MITAMA_BASE_H = 123,

        NEED_HAKU_LINE_X = 138,
        NEED_HAKU_LINE_Y = MATERIAL_MITAMA_BASE_Y + 8,
        NEED_HAKU_LINE_W = 227,
        NEED_HAKU_LINE_H = 28,

        NEED_HAKU_LABEL_X = NEED_HAKU_LINE_X + 6,
        /// <summary>
        /// 254 + 28 / 2 = 268, the vertical centre of the Haku line, so label and number line up on
        /// it.
        /// </summary>
        NEED_HAKU_LABEL_Y = NEED_HAKU_LINE_Y + NEED_HAKU_LINE_H / 2,

        /// <summary>
        /// Right edge of the Haku line minus a margin, 138 + 227 - 6 = 359; the number label is
        /// right-pivoted here so it grows leftward.
        /// </summary>
        NEED_HAKU_NUM_X = NEED_HAKU_LINE_X + NEED_HAKU_LINE_W - 6,
        NEED_HAKU_NUM_Y = NEED_HAKU_LINE_Y + NEED_HAKU_LINE_H / 2,

        LVL_LINE_X = 131,
        LVL_LINE_Y = MATERIAL_MITAMA_BASE_Y - 81,
        LVL_LINE_W = 215,
        LVL_LINE_H = 28,

        NOW_LVL_LABEL_X = LVL_LINE_X + 6,
        NOW_LVL_LABEL_Y = LVL_LINE_Y + LVL_LINE_H / 2,

        /// <summary>
        /// 137 + 75 = 212 for the current level and, below, 137 + 150 = 287 for the maximum level
        /// and 212 + 128 = 340 for the level after evolution.
        /// </summary>
        NOW_LVL_NUM_X = NOW_LVL_LABEL_X + 75,
        NOW_LVL_NUM_Y = LVL_LINE_Y + LVL_LINE_H / 2,

        MAX_LVL_NUM_X = NOW_LVL_LABEL_X + 150,
        MAX_LVL_NUM_Y = LVL_LINE_Y + LVL_LINE_H / 2,

		LVL_ARROW_X = 296,
		LVL_ARROW_Y = LVL_LINE_Y + 6,
		LVL_ARROW_W = 20,
		LVL_ARROW_H = 16,

        NEXT_LVL_NUM_X = NOW_LVL_NUM_X + 128,
        NEXT_LVL_NUM_Y = LVL_LINE_Y + LVL_LINE_H / 2,

        COST_LINE_X = 346,
        COST_LINE_Y = LVL_LINE_Y,
        COST_LINE_W = 185,
        COST_LINE_H = 28,

		NOW_COST_LABEL_X = COST_LINE_X + 6,
        NOW_COST_LABEL_Y = COST_LINE_Y + COST_LINE_H / 2,

		/// <summary>
		/// 352 + 105 = 457 for the current cost, the arrow at 457 + 9 = 466 and the next cost at
		/// 457 + 68 = 525.
		/// </summary>
		NOW_COST_NUM_X = NOW_COST_LABEL_X + 105,
        NOW_COST_NUM_Y = COST_LINE_Y + COST_LINE_H / 2,

        COST_ARROW_X = NOW_COST_NUM_X + 9,
        COST_ARROW_Y = COST_LINE_Y + 6,
        COST_ARROW_W = 20,
        COST_ARROW_H = 16,

		NEXT_COST_NUM_X = NOW_COST_NUM_X + 68,
        NEXT_COST_NUM_Y = COST_LINE_Y + COST_LINE_H / 2,

        MATERIAL_MITAMA_X = 134,
        /// <summary>
        /// 246 + 39 = 285 is the top of the material slot row; each slot is 78 units wide and
        /// advances by 78.
        /// </summary>
        MATERIAL_MITAMA_Y = MATERIAL_MITAMA_BASE_Y + 39,
        MATERIAL_MITAMA_W = 78,
        MATERIAL_MITAMA_H = 78,
        MATERIAL_MITAMA_STEP_X = 78,

        STOCK_MITAMA_ROW = 5,

        STOCK_MITAMA_X = 6,
        STOCK_MITAMA_Y = MATERIAL_MITAMA_BASE_Y + 130,
        STOCK_MITAMA_W = 520,
        STOCK_MITAMA_H = 416,
        STOCK_MITAMA_ITEM_STEP_X = 104,

        /// <summary>
        /// Number of visible rows passed to the stock list's display rectangle.
        /// </summary>
        STOCK_MITAMA_DISP_LINE_NUM = 4,

        UNDER_BASE_X = 0,
        UNDER_BASE_Y = 794,
        UNDER_BASE_W = 540,
        UNDER_BASE_H = 200,

        /// <summary>
        /// Arrow strip at x 126, y 154 + 18 + 63 - 10 = 225, 208 units wide, so its centre lands at
        /// (230, 237).
        /// </summary>
        GET_EXP_ARROW_X = 28 + 30 + 68,
        GET_EXP_ARROW_Y = BASE_WIN_Y + 18 + 63 - 10,
        GET_EXP_ARROW_W = 104 * 2,
        GET_EXP_ARROW_H = 24,

        /// <summary>
        /// Centre of the card frame, 3 + 124 / 2 = 65, so the hint text is centred under the card.
        /// </summary>
        MITAMA_NOT_LEVEL_MAX_X = MITAMA_FRAME_X + (MITAMA_FRAME_W / 2),
        MITAMA_NOT_LEVEL_MAX_Y = 266,

        BASE_MITAMA_STRING_X = 65,
        BASE_MITAMA_STRING_Y = 185,
    };

    /// <summary>
    /// Draw layers from back to front: SetupPriority gives every widget in a later layer a higher
    /// depth than any widget in an earlier one. START and COMMON_UNDER are the same layer, 0, and
    /// there are nine layers in all.
    /// </summary>
    private enum WidgetLayer
    {
        START = 0,

        COMMON_UNDER = START,
        COMMON_UNDER_2,
        MITAMA_UNDER,
        MITAMA_STILL,
        MITAMA_TOP_1,
        MITAMA_TOP_2,
        COMMON_TOP,
        COMMON_TOP_2,
        FONT,
        MAX_WIDGET_LAYER,
    }
    /// <summary>
    /// One list per WidgetLayer, indexed by the layer's value; the nine entries must match
    /// MAX_WIDGET_LAYER or SetupPriority will index past the end.
    /// </summary>
    private List<UIWidget>[] widgetList = new List<UIWidget>[]
        {
        new List<UIWidget>(),
        new List<UIWidget>(),
        new List<UIWidget>(),
        new List<UIWidget>(),
        new List<UIWidget>(),
        new List<UIWidget>(),
        new List<UIWidget>(),
        new List<UIWidget>(),
        new List<UIWidget>(),
        };

	/// <summary>
	/// True for layer values 0 through 8, the indexes that exist in widgetList.
	/// </summary>
	private bool IsValidWidgetLayer(WidgetLayer layer)
	{
		return (WidgetLayer.START <= layer) && (layer < WidgetLayer.MAX_WIDGET_LAYER);
	}

	/// <summary>
	/// A widget with an out-of-range layer is dropped silently; within one layer, the order of
	/// these calls becomes the order of depths.
	/// </summary>
	private void AddWidgetLayer(WidgetLayer layer, UIWidget wid)
    {
        if(IsValidWidgetLayer(layer))
        {
            this.widgetList[(int)layer].Add(wid);
        }
    }

    // 進化状態をチェック
    private void UpdateEvoState()
    {
        // Runs every frame from Update; most cases only act while a dialog still has to be
        // created.
        switch (this.evoState)
        {
            case EVO_STATE.START: // 通常表示
                break;
            case EVO_STATE.WARN_SET_BASE: // 「ベースミタマが未設定です」警告
                {
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SINKA_ERR_NO_BASE);

                    // A false return leaves the state unchanged so the same dialog is tried again
                    // next frame; a true return clears the press flag and returns to idle so the
                    // next press is checked afresh. The five WARN_ cases below follow this same
                    // pattern with their own messages.
                    if (UIManager.Instance.CreateConfirmDialog(msg))
                    {
                        this.isPushEvolutionButton = false;
                        this.evoState = EVO_STATE.START;
                    }
                }
                break;
            case EVO_STATE.WARN_BASE_LEVEL: // 「ベースミタマのLvが足りません」警告
                {
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SINKA_ERR_LV_FUSOKU);

                    if (UIManager.Instance.CreateConfirmDialog(msg))
                    {
                        this.isPushEvolutionButton = false;
                        this.evoState = EVO_STATE.START;
                    }
                }
                break;
            case EVO_STATE.WARN_SHORTAGE_MAT: // 「素材ミタマが足りません」警告
                {
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SINKA_ERR_SINKAMITAMA_FUSOKU);

                    if (UIManager.Instance.CreateConfirmDialog(msg))
                    {
                        this.isPushEvolutionButton = false;
                        this.evoState = EVO_STATE.START;
                    }
                }
                break;
            case EVO_STATE.WARN_SHORTAGE_HAKU: // 「ハクが足りません」警告
                {
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SINKA_ERR_NO_HAKU);

                    if (UIManager.Instance.CreateConfirmDialog(msg))
                    {
                        this.isPushEvolutionButton = false;
                        this.evoState = EVO_STATE.START;
                    }
                }
                break;
            case EVO_STATE.WARN_MAT_IN_DECK: //  「編成中のミタマを素材にすることはできません」警告
                {
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SINKA_ERR_HENSEI);

                    if (UIManager.Instance.CreateConfirmDialog(msg))
                    {
                        this.isPushEvolutionButton = false;
                        this.evoState = EVO_STATE.START;
                    }
                }
                break;
            case EVO_STATE.WARN_MAT_FAVORITE: // 「お気に入りの設定されたミタマを素材にすることはできません」警告
                {
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SINKA_ERR_OKINI);

                    if (UIManager.Instance.CreateConfirmDialog(msg))
                    {
                        this.isPushEvolutionButton = false;
                        this.evoState = EVO_STATE.START;
                    }
                }
                break;
            case EVO_STATE.SUCCESS_ST:
                {
                    this.evoState = EVO_STATE.SUCCESS;

                    StartAnimation();
                }
                break;
            case EVO_STATE.SUCCESS: // 進化成功
                break;
            
            case EVO_STATE.RETRY_CONFIRM:
                {
                    // The answer arrives in YesNoDialogCallbackNet, which either resends the
                    // request or moves to POPUP_ERROR.
                    if (UIManager.Instance.CreateYesNoDialog(this.netErrorString, YesNoDialogCallbackNet, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
                    {
                        this.evoState = EVO_STATE.RETRY_CONFIRMING;
                    }
                }
                break;
            case EVO_STATE.RETRY_CONFIRMING:
                break;

            case EVO_STATE.POPUP_ERROR: // エラーダイアログ表示中
                {
                    // ChangeSceneTitle is the dialog's callback, and GOTO_TITLE has no work, so
                    // the screen stays in that state from here on.
                    string msg = NetErrorDialog.GetReturnTitleMessage();

                    if (UIManager.Instance.CreateConfirmDialog(msg, ChangeSceneTitle))
                    {
                        this.evoState = EVO_STATE.GOTO_TITLE;
                    }
                }
                break;
            case EVO_STATE.GOTO_TITLE: // タイトルへ
                break;
        }
    }

    // コスト確認状態をチェック
    private void UpdateConfirmState()
    {
        // Runs every frame; CHECK_COSTOVER comes from Init and COSTOVER_CONFIRM from
        // PushEvolutionButton, and every other value does nothing here.
        switch (this.confirmState)
        {
            case CostCheckState.CHECK_COSTOVER: // コストオーバー確認
                {
                    // A result of -1 means no deck is over its cost, so no warning is needed on
                    // entry.
                    int deckID = MitamaUtil.GetCostOverDeckID();
                    if (deckID == -1)
                    {
                        this.confirmState = CostCheckState.NONE; // 編成画面へのコスト警告は出さない
                    }
                    else
                    {
                        string msg = SysMsgManager.GetMsg(E_SYS_MSG.NINMU_ERR_COST_OVER);
                        // The callback fades the screen out on any button; with confirmState left
                        // at COSTOVER, FinalizeChildCommand then sends the command to formation.
                        if (UIManager.Instance.CreateConfirmDialog(msg, CallbackFuncCostOverConfirm))
                            {
                                this.confirmState = CostCheckState.COSTOVER;
                            }
                    }
                }
                break;

            case CostCheckState.COSTOVER_CONFIRM: // コストオーバー下の確認画面
                {
                    // Asked only when evolving would push a deck over cost; YesNoDialogCallback
                    // runs the evolution on yes.
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SINKA_ERR_COST_YN);
                    if (UIManager.Instance.CreateYesNoDialog(msg, YesNoDialogCallback, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD))
                    {
                        this.confirmState = CostCheckState.COSTOVER_CONFIRMING;
                    }
                }
                break;
        }
    }

    // ハク所持数表示をする文字列の色を変える
    private void UpdateNeedHakuLabel()
    {
        // Update can run before CreateNeedHakuLabel has stored the label, so those frames are
        // skipped.
        if (needHakuLabel == null)
        {
            return;
        }

        // With no base the requirement is 0, so the label stays white unless the player's Haku is
        // below zero.
        int needHaku = (this.m_dataBaseMitama != null) ? MitamaUtil.GetHakuForMitamaEvolution(this.m_dataBaseMitama.MitamaID) : 0;

        Color needHakuLabelColor = Color.white;
        if ((long)DataManager.GetVPlayer().Haku < needHaku)
        {
            // PingPong rises 0 to 1 and falls back over two seconds, so the colour pulses white to
            // red; at 1.5 s it returns 0.5, a halfway pink.
            float t = Mathf.PingPong(Time.time, 1.0f);
            needHakuLabelColor = Color.Lerp(Color.white, Color.red, t);
        }
        needHakuLabel.color = needHakuLabelColor;
    }


	/// <summary>
	/// Calls base.Update first, then the evolution machine, the Haku blink and the cost-confirm
	/// machine, once each per frame.
	/// </summary>
	protected override void Update()
    {
        base.Update();
        UpdateEvoState();
        UpdateNeedHakuLabel();
        this.UpdateConfirmState();
    }

    /// <summary>
    /// Hides the base Init with new, so it runs only when called through this type. The states are
    /// reset before the layout is built, and the materials atlas is read before CreateLayout, which
    /// passes it to the slot buttons; SetupBlinkSprite comes last because it needs the base card
    /// sprite.
    /// </summary>
    public new void Init()
    {
        this.isPushEvolutionButton = false;
        this.evoState = EVO_STATE.START;
        // Makes the first Update check whether any deck is already over cost on entering the
        // screen.
        this.confirmState = CostCheckState.CHECK_COSTOVER;

        base.Init();
        MitamaCommand cmd = base.gameObject.GetComponent<MitamaCommand>();

        this.m_atlasMitamaMaterials = cmd.MitamaAtals;

        CreateLayout();
        FinishInitialize();
        SetupBlinkSprite();
    }

    protected void CreateArrow()
    {
        UILayer layer = UILayer.LAYER_MIDDLE;
        const string TexAssetName = "mtm_prt_arrow_b";

        // Position is the centre: (126 + 208 / 2, 225 + 24 / 2) = (230, 237).
        UILayoutSprite layout_sprite = new UILayoutSprite(layer, TexAssetName,
            (int)POS.GET_EXP_ARROW_X + (int)POS.GET_EXP_ARROW_W / 2, (int)POS.GET_EXP_ARROW_Y + (int)POS.GET_EXP_ARROW_H / 2, (int)POS.GET_EXP_ARROW_W, (int)POS.GET_EXP_ARROW_H, false);

        GameObject arrow = UIManager.Instance.CreateSprite(layout_sprite);
        UIManager.RelateParentChild(this.m_objRoot, arrow, false);

        this.AddWidgetLayer(WidgetLayer.MITAMA_UNDER, arrow.GetComponent<UISprite>());
    }
    
    /// <summary>
    /// The back button's tap handler is named PushReturnButton; all of its child widgets go to
    /// COMMON_UNDER_2 so they draw above the base plates.
    /// </summary>
    private void CreateBackButton()
    {
        GameObject goBackButton = base.CreateBackButton("PushReturnButton");

        foreach (UIWidget widget in goBackButton.GetComponentsInChildren<UIWidget>())
        {
            AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, widget);
        }
    }

    /// <summary>
    /// Title sprites go to the bottom layer and its labels to FONT, so text draws over every panel.
    /// </summary>
    private void CreateTitle()
    {
        string titleString = SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_SHINKAGOUSEI);
        GameObject title = this.CreateTitle(titleString);

        foreach (UISprite sprite in title.GetComponentsInChildren<UISprite>())
        {
            this.AddWidgetLayer(WidgetLayer.START, sprite);
        }

        foreach (UILabel label in title.GetComponentsInChildren<UILabel>())
        {
            this.AddWidgetLayer(WidgetLayer.FONT, label);
        }
    }

    /// <summary>
    /// Registers the sort button's sprites and labels in the same two-layer way as the title; taps
    /// go to PushEvolutionSortButton.
    /// </summary>
    private void CreateSortButton()
    {
        GameObject sortButton = this.CreateSortButton("PushEvolutionSortButton", MitamaSortMenu.SortMenuType.POSSESS);

        foreach (UISprite sprite in sortButton.GetComponentsInChildren<UISprite>())
        {
            this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, sprite);
        }

        foreach(UILabel label in sortButton.GetComponentsInChildren<UILabel>())
        {
            this.AddWidgetLayer(WidgetLayer.FONT, label);
        }
    }

    /// <summary>
    /// Creates three pieces, all parented to the root and placed on the bottom layer.
    /// </summary>
    private void CreateCollision()
    {
        UILayer layer = UILayer.LAYER_MIDDLE;
        UIManager ui_manager = UIManager.Instance;

        {
            // Top-left pivot, so these numbers are the corner: x -10, y -10, width 540 + 20 = 560,
            // height 154 + 228 + 10 = 392, reaching 10 units past the bottom of the base window.
            UILayoutCollisionBox layout = new UILayoutCollisionBox(layer, 
                (int)POS.BASE_WIN_X - 10, -10, (int)POS.BASE_WIN_W + 20, (int)POS.BASE_WIN_Y + (int)POS.BASE_WIN_H + 10);
            layout.uiPivot = UIWidget.Pivot.TopLeft;

            GameObject obj = ui_manager.CreateCollisionBox(layout);
            UIManager.RelateParentChild(this.m_objRoot, obj, false);

            this.AddWidgetLayer(WidgetLayer.START, obj.GetComponent<UIWidget>());
        }

        {
            // Second hit area over the lower strip: from y 794, 560 wide and 200 - 24 = 176 tall.
            UILayoutCollisionBox layout = new UILayoutCollisionBox(layer, 
                (int)POS.BASE_WIN_X - 10, (int)POS.UNDER_BASE_Y, (int)POS.BASE_WIN_W + 20, (int)POS.UNDER_BASE_H - 24);
            layout.uiPivot = UIWidget.Pivot.TopLeft;

            GameObject obj = ui_manager.CreateCollisionBox(layout);
            UIManager.RelateParentChild(this.m_objRoot, obj, false);

            this.AddWidgetLayer(WidgetLayer.START, obj.GetComponent<UIWidget>());
        }

        {
            const string TexAssetName = "com_win_hanyou_slot";
            // Background plate for the lower strip, centred at (270, 794 + 100 = 894) and 540 by
            // 200.
            UILayoutActiveSprite layout_active = new UILayoutActiveSprite(layer, TexAssetName, 
                (int)POS.UNDER_BASE_W / 2, (int)POS.UNDER_BASE_Y + (int)POS.UNDER_BASE_H / 2, (int)POS.BASE_WIN_W, (int)POS.UNDER_BASE_H);
            layout_active.uiAtlas = UIManager.Instance.UICommonAtlas;

            GameObject obj = ui_manager.CreateActiveSprite(layout_active);
            UIManager.RelateParentChild(this.m_objRoot, obj, false);
            AddWidgetLayer(WidgetLayer.START, obj.GetComponent<UIWidget>());
        }
    }
    
    /// <summary>
    /// Order matters: the root must exist before any child is parented to it, needHakuLabel and the
    /// level and cost labels exist only after CreateMaterialStrInfo, mitamaList is bound in
    /// CreateStockMitamaList, and SetupPriority must come last because it assigns depth only to
    /// widgets already registered.
    /// </summary>
    private void CreateLayout()
    {
        CreateRoot(UILayer.LAYER_MIDDLE, "MitamaEvolution");
        CreateCollision(); // 四隅の当たり判定を作る
        CreateBackButton();
        CreateTitle();
        CreateSortButton();
        CreateBase(); // 親プレートを作る
        CreateArrow(); // 経験値欄
        CreateBaseMitamaCard();
        CreateBaseMitamaInfoLabel();
        CreateEvolutionButton();
        CreateMaterialBase();
        CreateMaterialStrInfo();
		CreateMaterialMitama();
        CreatePossessNum();
		CreateStockMitamaList();

        SetupPriority();
    }

    // 重なり順を決定する
    private void SetupPriority()
    {
        // 基準depthは自分のdepthから
        int depthOrigin = this.m_objRoot.GetComponent<UIWidget>().depth;

        // Depth is counted on from the root widget's own depth, so the whole screen sits above
        // whatever the root already sits above.
        int layerBaseDepth = depthOrigin;

        // レイヤー順にWidgetの重なり順を決定する
        for (int lay_ct = (int)WidgetLayer.START; lay_ct < (int)WidgetLayer.MAX_WIDGET_LAYER; lay_ct++)
        {
            for (int wid_ct = 0; wid_ct < widgetList[lay_ct].Count; wid_ct++)
            {
                // Example: with root depth 10 and four widgets in layer 0, they get 10 to 13, the
                // counter reaches 14, the gap makes the next layer start at 24; an empty layer
                // still adds its 10.
                widgetList[lay_ct][wid_ct].depth = layerBaseDepth;
                layerBaseDepth++;
            }

            layerBaseDepth += 10; // レイヤーが変わったら必ず一定のdepth空ける
        }
    }
	
	/// <summary>
	/// Main window plate centred at (0 + 540 / 2, 154 + 228 / 2) = (270, 268), 540 by 228.
	/// </summary>
	private void CreateBase()
	{
        UILayer layer = UILayer.LAYER_MIDDLE;

        RECTS16 base_coordinate = new RECTS16(
            (short)((int)POS.BASE_WIN_X + (int)POS.BASE_WIN_W / 2), (short)((int)POS.BASE_WIN_Y + (int)POS.BASE_WIN_H / 2), (short)POS.BASE_WIN_W, (short)POS.BASE_WIN_H);

        const string TexAssetName = "com_win_hanyou_slot";
        UILayoutSprite layout_base = new UILayoutSprite(layer, 
            TexAssetName, base_coordinate, true);

        GameObject mitama_base = UIManager.Instance.CreateSprite(layout_base);
        UIManager.RelateParentChild(this.m_objRoot, mitama_base, true);
        AddWidgetLayer(WidgetLayer.START, mitama_base.GetComponent<UISprite>());
    }

    /// <summary>
    /// The sort menu component is fetched and set up only on the first press; later presses reuse
    /// it.
    /// </summary>
    private void PushEvolutionSortButton()
    {
        if (this.sortMenu == null)
        {
            this.sortMenu = base.gameObject.GetComponent<MitamaSortMenu>();
            this.sortMenu.SetMitamaUIBase(this);
            this.sortMenu.SetMitamaList(this.mitamaList);
            this.sortMenu.SetSortMenuType(MitamaSortMenu.SortMenuType.POSSESS);
        }
      
        // 戻るボタンとソートボタンが「キャンセル」動作するように入れ替え
        {
            UIButtonInteract sort_back_interact = this.backButton.gameObject.GetComponent<UIButtonInteract>();
            string prevTrgFuncName_backB = sort_back_interact.LongTapFunctionName;
            GameObject prevTrgSender_backB = sort_back_interact.TargetObject;

            // Keeps the back button's target object and long-tap handler and changes only the tap
            // handler, so back now closes the sort menu instead of leaving the screen.
            sort_back_interact.SetMessage(prevTrgSender_backB, "PushSortBackButton", prevTrgFuncName_backB);

            UIButtonInteract sort_button_interact = this.sortButton.gameObject.GetComponent<UIButtonInteract>();
            string prevTrgFuncName_sort = sort_button_interact.LongTapFunctionName;
            GameObject prevTrgSender_sort = sort_button_interact.TargetObject;

            sort_button_interact.SetMessage(prevTrgSender_sort, "PushSortBackButton", prevTrgFuncName_sort);

            // PushSortBackButton is passed as the menu's close callback too, so closing by any
            // route restores both buttons.
            this.sortMenu.OnOpen(this.PushSortBackButton, MenuBase.ANIME.SLIDE2L);
        }
    }

    /// <summary>
    /// Undoes PushEvolutionSortButton: both buttons get back the handler names stored in
    /// backButtonCallbackFunc and sortButtonCallbackFunc, keeping their targets and long-tap
    /// handlers.
    /// </summary>
    private void PushSortBackButton()
    {
        // キャンセルボタン が「戻る」動作するように戻す処理
        {
            UIButtonInteract back_interact = this.backButton.gameObject.GetComponent<UIButtonInteract>();
            string prevTrgFuncName_back = back_interact.LongTapFunctionName;
            GameObject prevTrgSender_back = back_interact.TargetObject;

            back_interact.SetMessage(prevTrgSender_back, this.backButtonCallbackFunc, prevTrgFuncName_back);

            UIButtonInteract sort_button_interact = this.sortButton.gameObject.GetComponent<UIButtonInteract>();
            string prevTrgFuncName_sort = sort_button_interact.LongTapFunctionName;
            GameObject prevTrgSender_sort = sort_button_interact.TargetObject;

            sort_button_interact.SetMessage(prevTrgSender_sort, this.sortButtonCallbackFunc, prevTrgFuncName_sort);
            
            this.sortMenu.OnClose(MenuBase.ANIME.SLIDE2R, "CloseAnimeEnd");

        }
    }
	
	/// <summary>
	/// Keeps the base card image in step with m_dataBaseMitama: with no base the frame sprite is
	/// hidden at alpha 0 and the button info cleared, otherwise the card texture is loaded
	/// asynchronously and swapped in by ChangeCardStill.
	/// </summary>
	private void CreateMitamaCardAtals()
	{
		if(this.m_dataBaseMitama == null)
		{
            this.baseMitamaSprite.alpha = 0;
            this.baseMitamaSprite.atlas = UIManager.Instance.UISceneAtlas;
            this.baseMitamaSprite.spriteName = "mtm_prt_mitama_fr_sq";
            UIManager.Instance.ChangeButtonSprite("mtm_prt_mitama_fr_sq", this.baseMitamaButton);

            this.baseMitamaButtonInfo.Init(0, 0);
		}
		else
		{
			// Same UID as the base before the last SetBaseMitama means the loaded card is still
			// right, so nothing is reloaded.
			if(this.m_dataBaseMitama.MitamaUniqID == this.m_ulPreBaseMitamaUID)
			{
				 return;
			}

            // The old atlas is destroyed and its texture unloaded under the old cardStillName;
            // this must happen before the name is overwritten below, or the new texture would be
            // the one unloaded.
            if (this.m_atlasMitamaBase != null)
            {
                UnityEngine.Object.Destroy(m_atlasMitamaBase.gameObject);
                ResourceManager.Instance.UnloadAssets(this.cardStillName, false);
            }

            cardStillName = MitamaUtil.GetMitamaCard_S_FileName(this.m_dataBaseMitama.MitamaID);
            AtlasManager.Instance.RequestResourceLoadAsync(cardStillName, AtlasManager.ResourceType.TEXTURE, ChangeCardStill);
            ResourceManager.Instance.StartLoad(false);
            // Touch stays off until ChangeCardStill turns it back on, so the selection cannot
            // change while the card loads.
            UIManager.SetEventNotification(false); // 読み込み中にタッチさせない

            // Until the load finishes, the plain frame is shown at full alpha in place of the
            // card.
            this.baseMitamaSprite.atlas = UIManager.Instance.UISceneAtlas;
            this.baseMitamaSprite.spriteName = "mtm_prt_mitama_fr_sq";
            this.baseMitamaSprite.alpha = 1; // 見えなくしていたのを表示します
            this.baseMitamaButtonInfo.Init((int)this.m_dataBaseMitama.MitamaID, 0, this.m_dataBaseMitama.MitamaUniqID);
        }
	}
	
	/// <summary>
	/// Load callback for the card texture; it builds a one-card atlas for the current base, so
	/// m_dataBaseMitama must still be set when the load completes.
	/// </summary>
	private void ChangeCardStill()
	{
        UIManager.SetEventNotification(true); // 読み込みが終わったらタッチ可能にする
        int[] nMitamaIDs = { this.m_dataBaseMitama.MitamaID };
        this.m_atlasMitamaBase = AtlasManager.Instance.CreateMitamaCardSmallAtlas(nMitamaIDs);

        this.baseMitamaSprite.atlas = this.m_atlasMitamaBase;
        this.baseMitamaSprite.spriteName = MitamaUtil.GetMitamaCard_S_FileName(this.m_dataBaseMitama.MitamaID);
    }

    /// <summary>
    /// Builds two 18-point outlined labels: the below-max-level hint, hidden until UpdateLabel
    /// shows it, and a fixed orange caption at (65, 185).
    /// </summary>
    private void CreateBaseMitamaInfoLabel()
    {
        UILayer layer = UILayer.LAYER_MIDDLE;

        int fontSize = 18;

        {
            int x_NotLvMax = (int)POS.MITAMA_NOT_LEVEL_MAX_X;
            int y_NotLvMax = (int)POS.MITAMA_NOT_LEVEL_MAX_Y;
            string stringNotLvMax = SysMsgManager.GetMsg(E_SYS_MSG.MIATAMA_SINKA_BASE_ERR_LV);

            UILayoutLabel layoutNotLvMax = new UILayoutLabel(layer, stringNotLvMax, fontSize, x_NotLvMax, y_NotLvMax, UILabelEffect.OUTLINE, Color.black);
            layoutNotLvMax.uiPivot = UIWidget.Pivot.Center; // 組み込むスプライトの頂点計算方法

            GameObject obj_notLvMax = UIManager.Instance.CreateLabel(layoutNotLvMax);
            UIManager.RelateParentChild(this.m_objRoot, obj_notLvMax, true);
            this.mitamaNotLevelMaxLabel = obj_notLvMax.GetComponent<UILabel>();
            this.mitamaNotLevelMaxLabel.gameObject.SetActive(false);

            mitamaNotLevelMaxLabel.color = UIManager.GetColorFromRGB(255, 0, 0); // 赤にする
            this.AddWidgetLayer(WidgetLayer.FONT, this.mitamaNotLevelMaxLabel);
        }

        {
            int x_BaseLabel = (int)POS.BASE_MITAMA_STRING_X;
            int y_BaseLabel = (int)POS.BASE_MITAMA_STRING_Y;
            string stringBaseLabel = SysMsgManager.GetMsg(E_SYS_MSG.BASE_MITAMA);

            UILayoutLabel layoutBaseLabel = new UILayoutLabel(layer, stringBaseLabel, fontSize, x_BaseLabel, y_BaseLabel, UILabelEffect.OUTLINE, Color.black);
            layoutBaseLabel.uiPivot = UIWidget.Pivot.Center; // 組み込むスプライトの頂点計算方法

            GameObject obj_BaseLabel = UIManager.Instance.CreateLabel(layoutBaseLabel);
            UIManager.RelateParentChild(this.m_objRoot, obj_BaseLabel, true);
            UILabel BaseLabel = obj_BaseLabel.GetComponent<UILabel>();

            BaseLabel.color = UIManager.GetColorFromRGB(255, 192, 0); // オレンジにする
            this.AddWidgetLayer(WidgetLayer.FONT, BaseLabel);
        }
    }

    //==================================================================
    // 強化ベースミタマ
    //==================================================================
    protected void CreateBaseMitamaCard()
    {
        // The frame and the card button are both centred at (65, 287): the frame is (3 + 62, 203 +
        // 84) at 124 by 168, the card (11 + 54, 211 + 76) at 108 by 152, so the card sits inside
        // the frame with an 8-unit border.
        UILayer layer = UILayer.LAYER_MIDDLE;

        {// 「カードが未選択状態の背景」

            RECTS16 card_coordinate = new RECTS16(
                (short)((int)POS.MITAMA_FRAME_X + (int)POS.MITAMA_FRAME_W / 2), (short)((int)POS.MITAMA_FRAME_Y + (int)POS.MITAMA_FRAME_H / 2), (short)POS.MITAMA_FRAME_W, (short)POS.MITAMA_FRAME_H);

            const string TexAssetName = "mtm_prt_mitama_fr_sq";
            UILayoutSprite layout_card = new UILayoutSprite(layer, TexAssetName, card_coordinate, false);

            GameObject card_sprite = UIManager.Instance.CreateSprite(layout_card, null, UISprite.Type.Simple);
            card_sprite.name = "MitamaCardFrame";
            UIManager.RelateParentChild(this.m_objRoot, card_sprite, true);
            this.AddWidgetLayer(WidgetLayer.MITAMA_UNDER, card_sprite.GetComponent<UISprite>());
        }
        

        {// 「カード描画されている」
            RECTS16 card_coordinate = new RECTS16(
                (short)((int)POS.MITAMA_X + (int)POS.MITAMA_W / 2), (short)((int)POS.MITAMA_Y + (int)POS.MITAMA_H / 2), (short)POS.MITAMA_W, (short)POS.MITAMA_H);

            const string TexAssetName = "mtm_prt_mitama_fr_sq";
            // A tap calls PushEvolutionBaseMitama, which clears the base; the second handler name
            // is ShowMitamaInfo, the same one the stock list uses.
            UILayoutButton layout_card = new UILayoutButton(layer, TexAssetName, this.gameObject, "PushEvolutionBaseMitama", card_coordinate, false,
                                                            E_SE.COMMON_END, "ShowMitamaInfo");

            GameObject card_button = UIManager.Instance.CreateButton(layout_card, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(this.m_objRoot, card_button, true);

            this.baseMitamaSprite = card_button.GetComponentInChildren<UISprite>();
            // Starts a card load only if a base is already set when the layout is built; otherwise
            // the card waits for CreateMitamaCardAtals.
            if (this.m_dataBaseMitama != null)
            {
                this.cardStillName = MitamaUtil.GetMitamaCard_S_FileName(this.m_dataBaseMitama.MitamaID);
                AtlasManager.Instance.RequestResourceLoadAsync( this.cardStillName, AtlasManager.ResourceType.TEXTURE, ChangeCardStill );
                ResourceManager.Instance.StartLoad( false );
            }

            {
                this.baseMitamaButtonInfo = card_button.AddComponent<MitamaButtonInfo>();
                // Starts the button info empty (ID 0); CreateMitamaCardAtals fills it once a base
                // is chosen.
                this.baseMitamaButtonInfo.Init(0, 0);
                this.baseMitamaButton = card_button.GetComponent<UIButton>();

                UIButtonScale obj_scale = card_button.GetComponent<UIButtonScale>(); // カードはまだ押せない感じにしとく
                GameObject.Destroy(obj_scale);
            }

            // Every sprite inside the card button goes to MITAMA_STILL, one layer above the frame
            // in MITAMA_UNDER.
            foreach (UISprite sprite in card_button.GetComponentsInChildren<UISprite>())
            {
                this.AddWidgetLayer(WidgetLayer.MITAMA_STILL, sprite);
            }
        }
    }

    /// <summary>
    /// Zeroes the slot UIDs in place, keeping the array and its length.
    /// </summary>
    protected void ResetMaterial()
    {
        for (int i = 0; i < this.m_ulMaterialMitamaUIDs.Length; i++)
        {
            this.m_ulMaterialMitamaUIDs[i] = 0;
        }
    }

    /// <summary>
    /// Tapping the base card clears the selection, then the list's enable state is recomputed
    /// before the panel is redrawn.
    /// </summary>
    protected void PushEvolutionBaseMitama(GameObject obj)
    {
        this.m_dataBaseMitama = null;
        RemoveBaseMitama();
        this.mitamaList.CheckButtonEnable(this.ButtonCheckBaseSelect);
        UpdateLayout();
    }

    //==================================================================
    // ボタン
    //==================================================================
    public void CreateEvolutionButton()
    {
        // Button centred at (171 + 100, 800 + 32) = (271, 832), 200 by 64.
        RECTS16 rect = new RECTS16(
    (short)((int)POS.EVOLUTION_BUTTON_X + (int)POS.EVOLUTION_BUTTON_W / 2), (short)((int)POS.EVOLUTION_BUTTON_Y + (int)POS.EVOLUTION_BUTTON_H / 2), (short)POS.EVOLUTION_BUTTON_W, (short)POS.EVOLUTION_BUTTON_H);

        string strEvolution = SysMsgManager.GetMsg(E_SYS_MSG.BTN_MITAMA_EVOLUTION);

        GameObject obj_evo = this.CreateStringButton(strEvolution, rect, "PushEvolutionButton");
        this.evolutionButton = obj_evo.GetComponent<UIButton>();

        // Called while isPushEvolutionButton is false, so a failed check only greys the sprite and
        // sets no warning; at Init no base is chosen, so the check fails at its first test.
        if (!IsEnableEvolution())
        {
            UISprite sprite = obj_evo.GetComponentInChildren<UISprite>();
            sprite.color = Color.gray;
        }

        // Button sprites go to COMMON_TOP and its text to FONT, keeping the label above the button
        // face.
        foreach (UISprite sprite in obj_evo.GetComponentsInChildren<UISprite>())
        {
            this.AddWidgetLayer(WidgetLayer.COMMON_TOP, sprite);
        }

        foreach(UILabel label in obj_evo.GetComponentsInChildren<UILabel>())
        {
            this.AddWidgetLayer(WidgetLayer.FONT, label);
        }
    }

    //==================================================================
    // 超越後情報
    //==================================================================
    protected void CreateMaterialBase()
    {
        // Plate behind the material slots, centred at (128 + 410 / 2, 246 + 123 / 2) = (333, 307)
        // with integer halving.
        const string TexAssetName = "mtm_win_leader";
        UILayer layer = UILayer.LAYER_MIDDLE;

        UILayoutSprite layout_base = new UILayoutSprite(layer, TexAssetName,
            (int)POS.MATERIAL_MITAMA_BASE_X + (int)POS.MATERIAL_MITAMA_BASE_W / 2, (int)POS.MATERIAL_MITAMA_BASE_Y + (int)POS.MATERIAL_MITAMA_BASE_H / 2, (int)POS.MATERIAL_MITAMA_BASE_W, (int)POS.MATERIAL_MITAMA_BASE_H, false);

        GameObject mitama_material_base = UIManager.Instance.CreateSprite(layout_base);
        UIManager.RelateParentChild(this.m_objRoot, mitama_material_base, false);

        this.AddWidgetLayer(WidgetLayer.MITAMA_UNDER, mitama_material_base.GetComponent<UISprite>());


    }

    /// <summary>
    /// Builds the level line first, then the cost line, then the Haku line.
    /// </summary>
    protected void CreateMaterialStrInfo()
    {
        CreateNextLevelLabel();
        CreateNextCostLabel();
        CreateNeedHakuLabel();
    }


    /// <summary>
    /// Builds the cost line: a plate centred at (438, 179), a caption left-pivoted at x 352, the
    /// current and next values right-pivoted at 457 and 525, and an arrow between them. The value
    /// labels start hidden and show only once UpdateLabel has a base.
    /// </summary>
    protected void CreateNextCostLabel()
    {
        // One point is reused for every label below, with x and y set again before each label is
        // created.
        POINTS16 point = new POINTS16(0, 0);
        int fontSize = 20;
        Color outlineColor = UIManager.GetColorFromRGB(64, 60, 38);

        {// 「必要コスト」の背景スプライト
            const string TexAssetName = "com_win_hanyou_line";
            UILayoutSprite layout_nowCostLine = new UILayoutSprite(UILayer.LAYER_MIDDLE, TexAssetName,
                (int)POS.COST_LINE_X + (int)POS.COST_LINE_W / 2, (int)POS.COST_LINE_Y + (int)POS.COST_LINE_H / 2, (int)POS.COST_LINE_W, (int)POS.COST_LINE_H, true);

            GameObject nowCostLine = UIManager.Instance.CreateSprite(layout_nowCostLine);
            UIManager.RelateParentChild(this.m_objRoot, nowCostLine, false);

            this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, nowCostLine.GetComponent<UISprite>());
        }
        {// 「成長前のコスト」の文字列ラベル
            point.x = (short)POS.NOW_COST_LABEL_X;
            point.y = (short)POS.NOW_COST_LABEL_Y;
            string cost = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_COST);
            GameObject nowCostLabel = this.CreateStringLabel(cost, point, UIManager.GetColorFromRGB(230, 224, 188), UIWidget.Pivot.Left, UILabelEffect.OUTLINE, outlineColor, null, fontSize);
            this.AddWidgetLayer(WidgetLayer.FONT, nowCostLabel.GetComponent<UILabel>());
        }
        {// 「成長前のコスト」の値の数値ラベル
            point.x = (short)POS.NOW_COST_NUM_X;
            point.y = (short)POS.NOW_COST_NUM_Y;
            string cost = "0";
            GameObject nowCost = this.CreateStringLabel(cost, point, Color.white, UIWidget.Pivot.Right, UILabelEffect.OUTLINE, outlineColor, null, fontSize);
            this.nowCostLabel = nowCost.GetComponent<UILabel>();
            this.nowCostLabel.gameObject.SetActive(false);
            this.AddWidgetLayer(WidgetLayer.FONT, this.nowCostLabel);
        }
        {// 「矢印」（コスト欄）のスプライト
            UILayoutSprite layout_Arrow = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_growth",
                (int)POS.COST_ARROW_X + (int)POS.COST_ARROW_W / 2, (int)POS.COST_ARROW_Y + (int)POS.COST_ARROW_H / 2, (int)POS.COST_ARROW_W, (int)POS.COST_ARROW_H, true); // 中心

            GameObject arrow = UIManager.Instance.CreateSprite(layout_Arrow, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(this.m_objRoot, arrow, false);

            this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, arrow.GetComponent<UISprite>());

        }
        {// 「成長後のコスト」の値の数値ラベル
            point.x = (short)POS.NEXT_COST_NUM_X;
            point.y = (short)POS.NEXT_COST_NUM_Y;
            string cost = "0";
            GameObject nextCostLabel = this.CreateStringLabel(cost, point, UIManager.GetColorFromRGB(255, 220, 220), UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(255, 0, 0), null, fontSize);
            this.nextCostLabel = nextCostLabel.GetComponent<UILabel>();
            this.nextCostLabel.gameObject.SetActive(false);
            this.AddWidgetLayer(WidgetLayer.FONT, this.nextCostLabel);
        }
    }
    /// <summary>
    /// Builds the level line: plate centred at (238, 179), caption at 137, current level
    /// left-pivoted at 212, the " / max" text right-pivoted at 287, arrow centred at (306, 179) and
    /// the next level right-pivoted at 340; all numbers start hidden.
    /// </summary>
    protected void CreateNextLevelLabel()
    {
        POINTS16 point = new POINTS16(0, 0);
        int fontSize = 20;
        Color outlineColor = UIManager.GetColorFromRGB(64, 60, 38);

        {// 「Lv」の背景スプライト
            const string TexAssetName = "com_win_hanyou_line";
            UILayoutSprite layout_nowLevelLine = new UILayoutSprite(UILayer.LAYER_MIDDLE, TexAssetName,
                (int)POS.LVL_LINE_X + (int)POS.LVL_LINE_W / 2, (int)POS.LVL_LINE_Y + (int)POS.LVL_LINE_H / 2, (int)POS.LVL_LINE_W, (int)POS.LVL_LINE_H, true);

            GameObject nowLevelLine = UIManager.Instance.CreateSprite(layout_nowLevelLine);
            UIManager.RelateParentChild(this.m_objRoot, nowLevelLine, false);

            this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, nowLevelLine.GetComponent<UISprite>());
        }
        {// 「成長前のレベル」の文字列ラベル
            point.x = (short)POS.NOW_LVL_LABEL_X;
            point.y = (short)POS.NOW_LVL_LABEL_Y;
            string level = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV);
            GameObject nowLevelLabel = this.CreateStringLabel(level, point, UIManager.GetColorFromRGB(230, 224 ,188), UIWidget.Pivot.Left, UILabelEffect.OUTLINE, outlineColor, null, fontSize);
            this.AddWidgetLayer(WidgetLayer.FONT, nowLevelLabel.GetComponent<UILabel>());
        }
        {// 「成長前のレベル」の数値ラベル
            point.x = (short)POS.NOW_LVL_NUM_X;
            point.y = (short)POS.NOW_LVL_NUM_Y;
            string level = "0";
            GameObject nowLevel = this.CreateStringLabel(level, point, UIManager.GetColorFromRGB(255, 220, 220), UIWidget.Pivot.Left, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(255, 0, 0), null, fontSize);
            this.nowLevelLabel = nowLevel.GetComponent<UILabel>();
            this.nowLevelLabel.gameObject.SetActive(false);
            this.AddWidgetLayer(WidgetLayer.FONT, this.nowLevelLabel);
        }
        {// 「最大レベル」の数値ラベル
            point.x = (short)POS.MAX_LVL_NUM_X;
            point.y = (short)POS.MAX_LVL_NUM_Y;
            string level = "0";
            GameObject maxLevel = this.CreateStringLabel(level, point, UnityEngine.Color.white, UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(0, 0, 0), null, fontSize);
            this.maxLevelLabel = maxLevel.GetComponent<UILabel>();
            this.maxLevelLabel.gameObject.SetActive(false);
            this.AddWidgetLayer(WidgetLayer.FONT, this.maxLevelLabel);
        }
        {// 「矢印」（レベル欄）のスプライト
            UILayoutSprite layout_Arrow = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_prt_growth",
                (int)POS.LVL_ARROW_X + (int)POS.LVL_ARROW_W / 2, (int)POS.LVL_ARROW_Y + (int)POS.LVL_ARROW_H / 2, (int)POS.LVL_ARROW_W, (int)POS.LVL_ARROW_H, true); // 中心

            GameObject arrow = UIManager.Instance.CreateSprite(layout_Arrow, null, UISprite.Type.Simple);
            UIManager.RelateParentChild(this.m_objRoot, arrow, false);

            this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, arrow.GetComponent<UISprite>());

        }
        {// 「成長後のミタマレベル」の数値ラベル
            point.x = (short)POS.NEXT_LVL_NUM_X;
            point.y = (short)POS.NEXT_LVL_NUM_Y;
            string level = "0";
            GameObject nextLevel = this.CreateStringLabel(level, point, UIManager.GetColorFromRGB(255, 220, 220), UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(255, 0, 0), null, fontSize);
            this.nextLevelLabel = nextLevel.GetComponent<UILabel>();
            this.nextLevelLabel.gameObject.SetActive(false);
            this.AddWidgetLayer(WidgetLayer.FONT, this.nextLevelLabel);
        }
    }

    /// <summary>
    /// Builds the Haku line: plate centred at (251, 268), caption left-pivoted at 144 and the
    /// amount right-pivoted at 359; the amount label is kept in needHakuLabel for UpdateLabel and
    /// the blink.
    /// </summary>
    protected void CreateNeedHakuLabel()
    {
        POINTS16 point = new POINTS16(0, 0);
        int fontSize = 20;

        {// 「必要ハク」の背景スプライト
            const string TexAssetName = "com_win_hanyou_line";
            UILayoutSprite layout_needHakuLine = new UILayoutSprite(UILayer.LAYER_MIDDLE, TexAssetName,
                (int)POS.NEED_HAKU_LINE_X + (int)POS.NEED_HAKU_LINE_W / 2, (int)POS.NEED_HAKU_LINE_Y + (int)POS.NEED_HAKU_LINE_H / 2, (int)POS.NEED_HAKU_LINE_W, (int)POS.NEED_HAKU_LINE_H, true);

            GameObject needHakuLine = UIManager.Instance.CreateSprite(layout_needHakuLine);
            UIManager.RelateParentChild(this.m_objRoot, needHakuLine, false);

            this.AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, needHakuLine.GetComponent<UISprite>());
        };
        {// 「必要ハク」の文字列ラベル
            point.x = (short)POS.NEED_HAKU_LABEL_X;
            point.y = (short)POS.NEED_HAKU_LABEL_Y;
            string needHaku = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_NEED_HAKU);
            GameObject needHakuLabel = this.CreateStringLabel(needHaku, point, Color.white, UIWidget.Pivot.Left, UILabelEffect.OUTLINE, Color.black, null, fontSize);
            this.AddWidgetLayer(WidgetLayer.FONT, needHakuLabel.GetComponent<UILabel>());
        }
        {// 「必要ハク」の値の数値ラベル
            point.x = (short)POS.NEED_HAKU_NUM_X;
            point.y = (short)POS.NEED_HAKU_NUM_Y;
            // A base set at build time shows its real requirement; otherwise the label starts at
            // 0.
            int needHaku = (this.m_dataBaseMitama != null) ? MitamaUtil.GetHakuForMitamaEvolution(this.m_dataBaseMitama.MitamaID) : 0;
            GameObject label_needHaku = this.CreateStringLabel(needHaku.ToString(), point, Color.white, UIWidget.Pivot.Right, UILabelEffect.OUTLINE, Color.black, null, fontSize);
            this.needHakuLabel = label_needHaku.GetComponent<UILabel>();
            this.AddWidgetLayer(WidgetLayer.FONT, this.needHakuLabel);
        }
    }


    //==================================================================
    // 超越可否表示
    //==================================================================
    public void CreateMaterialMitama()
    {
        // Creates one button per slot, once; later changes go through UpdateMaterial.
        POINTS16 point = new POINTS16(0, 0);
        RECTS16 coordinate = new RECTS16(0,0,0,0);

        for (int i = 0; i < this.m_nNeedMaterialMitamaIDs.Length; i++)
        {
			// Slot centre x = 134 + i * 78 + 39, so slot 2 is at 329; the modulo leaves i
			// unchanged inside this loop. The centre y is 285 + 39 = 324.
			coordinate.x = (short)((int)POS.MATERIAL_MITAMA_X + ((i % this.m_nNeedMaterialMitamaIDs.Length) * (int)POS.MATERIAL_MITAMA_STEP_X) + ((int)POS.MATERIAL_MITAMA_STEP_X / 2));
			coordinate.y = (short)((int)POS.MATERIAL_MITAMA_Y + (int)POS.MATERIAL_MITAMA_H / 2);
            coordinate.w = (short)(POS.MATERIAL_MITAMA_W);
            coordinate.h = (short)(POS.MATERIAL_MITAMA_H);

            GameObject obj = null;

            // Three cases: a slot needing nothing gets an empty button, a needed but unfilled slot
            // gets a greyed level-1 button with the no-material text, and a filled slot shows the
            // material at its own level. With the initial all-zero arrays every slot takes the
            // first case.
            if (this.m_nNeedMaterialMitamaIDs[i] == 0)
            {// ゼロミタマ（指定なし）
                obj = CreateEmptyButton(coordinate, string.Empty, UILayer.LAYER_MIDDLE);
            }
            else if(this.m_ulMaterialMitamaUIDs[i] == 0)
            {// ノンゼロ素材指定時（ゼロミタマ素材）

                coordinate.x = point.x;
                coordinate.y = point.y;
                coordinate.w = (short)(POS.MATERIAL_MITAMA_W);
                coordinate.h = (short)(POS.MATERIAL_MITAMA_H);

                obj = CreateMitamaButton(this.m_nNeedMaterialMitamaIDs[i], MitamaLevel.LEVEL_1,
                                                        coordinate, this.m_atlasMitamaMaterials, "PushMaterialMitama", UILayer.LAYER_MIDDLE, null, MitamaButton.ListType.INVALID);
                // The button is named after the slot's UID, 0 in this branch.
                obj.name = this.m_ulMaterialMitamaUIDs[i].ToString();

                MitamaButton button = obj.GetComponent<MitamaButton>();

                string strErr = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_NO_SOZAI);
                button.SetEnable(true, strErr, Color.white, MitamaButton.InfoType.LEVEL);
                button.SetStillColor(Color.gray);
            }
            else
            {// ノンゼロ素材指定時
                VMitama mitama = MitamaUtil.GetDataFromUID(this.m_ulMaterialMitamaUIDs[i]);
                    
                coordinate.x = point.x;
                coordinate.y = point.y;
                coordinate.w = (short)(POS.MATERIAL_MITAMA_W);
                coordinate.h = (short)(POS.MATERIAL_MITAMA_H);

				obj = CreateMitamaButton(this.m_nNeedMaterialMitamaIDs[i], (MitamaLevel)(int)mitama.MitamaLevel,
													coordinate, this.m_atlasMitamaMaterials, "PushMaterialMitama", UILayer.LAYER_MIDDLE, null, MitamaButton.ListType.INVALID);
                obj.name = this.m_ulMaterialMitamaUIDs[i].ToString();
			}

            this.materialMitama[i] = obj.GetComponent<MitamaButton>();

            // Each part of the slot button goes to its own layer: image lowest, attribute above,
            // new/favourite and rarity marks above that, and the two labels on top.
            this.AddWidgetLayer(WidgetLayer.MITAMA_STILL, this.materialMitama[i].MitamaStill);
            this.AddWidgetLayer(WidgetLayer.COMMON_TOP, this.materialMitama[i].AttributeSprite);
            this.AddWidgetLayer(WidgetLayer.COMMON_TOP_2, this.materialMitama[i].NewAndFavoriteSprite);
            this.AddWidgetLayer(WidgetLayer.COMMON_TOP_2, this.materialMitama[i].RaritySprite);
            this.AddWidgetLayer(WidgetLayer.FONT, this.materialMitama[i].SortInfoLabel);
            this.AddWidgetLayer(WidgetLayer.FONT, this.materialMitama[i].InfoLabel);
		}
    }

    /// <summary>
    /// Reuses the stock list owned by MitamaCommand rather than creating one, switches it to owned
    /// mitama and points its tap and second handler at PushStockMitama and ShowMitamaInfo on this
    /// object.
    /// </summary>
    private void CreateStockMitamaList()
	{
		RECTS16 coordinate = new RECTS16( 
			(short)POS.STOCK_MITAMA_X, 
			(short)POS.STOCK_MITAMA_Y, 
			(short)POS.STOCK_MITAMA_W, 
			(short)POS.STOCK_MITAMA_H);
		MitamaCommand mitamaCommand = base.gameObject.GetComponent<MitamaCommand>();
        mitamaList = mitamaCommand.mitamaList;
        mitamaList.SetEnable(true);
		mitamaList.ChangeType(MitamaList.Type.POSSESS);

        mitamaList.ChangeCallback(this.gameObject, "PushStockMitama", "ShowMitamaInfo");
        // The rectangle is x 6, y 246 + 130 = 376, 520 by 416, with 4 rows visible.
        mitamaList.ChangeDispRect(coordinate, (int)POS.STOCK_MITAMA_DISP_LINE_NUM);
        mitamaList.ChangeCallback(this.gameObject, "PushStockMitama", "ShowMitamaInfo");
        mitamaList.CheckButtonEnable(this.ButtonCheckBaseSelect);
    }

    /// <summary>
    /// Per-entry check passed to the stock list. It returns false only for a mitama at maximum
    /// grade; otherwise it picks one status text by priority and greys the image when that mitama's
    /// own materials do not match its recipe.
    /// </summary>
    private bool ButtonCheckBaseSelect(UInt16 uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
    {
        bool ret = true;

        MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);

        // With no base the only text shown is the in-deck warning, so the player can see which
        // candidates are in a deck.
        if (this.m_dataBaseMitama == null)
        {// ベースミタマ未定義時
            if (MitamaUtil.IsMitamaInDeck(uid))
            {
                exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
                color = UIManager.GetColorFromRGB(233, 121, 0);
                type = MitamaButton.InfoType.LEVEL;
            }
            else
            {
                exception = string.Empty;
            }
        }
        else if (this.m_dataBaseMitama != null && uid == this.m_dataBaseMitama.MitamaUniqID)
        {
            exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_BASE);
            color = Color.white;
            stillColor = Color.gray;
            type = MitamaButton.InfoType.LEVEL;
        }
        else if (MitamaUtil.IsMitamaInDeck(uid))
        {
            exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
            color = UIManager.GetColorFromRGB(233, 121, 0);
            type = MitamaButton.InfoType.LEVEL;
        }
        else if (Array.IndexOf(this.m_ulMaterialMitamaUIDs, uid) != -1)
        {// 素材の選択に使用されていた時
            exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_EVOLUTION_MITAMA);
            color = Color.white;
            stillColor = Color.gray;
            type = MitamaButton.InfoType.LEVEL;
        }

        // Runs after the chain above and overwrites its text and colours, so a maximum-grade
        // mitama that is also in a deck shows only the not-evolvable text.
        if (MitamaUtil.IsMitamaMaxGrade(MitamaUtil.ConvMitamaUIDToMitamaID(uid)))
        {
            ret = false;
            exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_NOT_EVOLUTION);
            color = Color.red;
            stillColor = Color.gray;
            stillColor.a = 0.8f;
            type = MitamaButton.InfoType.LEVEL;
        }
        else
        {
            // Greys the image when that mitama's own materials do not all match, without changing
            // the text chosen above.
            if (!IsEnableEvolution(uid))
            {
                stillColor = Color.gray;
            }
        }

        return ret;
    }

    /// <summary>
    /// Picks the command's next state before teardown: formation if the entry cost-over dialog was
    /// shown, otherwise INVALID. DestroyImmediate then removes this component at once.
    /// </summary>
    protected override void FinalizeChildCommand()
    {
        base.FinalizeChildCommand();

        MitamaCommand cmd = base.gameObject.GetComponent<MitamaCommand>();
        if (this.confirmState == CostCheckState.COSTOVER)
        {// コストオーバー確認後は編成画面へ
            cmd.NextState = MitamaCommand.E_MITAMA_CMD.FORMATION;
        }
        else
        {
           cmd.NextState = MitamaCommand.E_MITAMA_CMD.INVALID;
        }

        DestroyAll();
        UnityEngine.GameObject.DestroyImmediate(this);
    }

   
    /// <summary>
    /// Tap handler named by CreateBackButton; the fade-out leads on to the base's closing path.
    /// </summary>
    private void PushReturnButton()
    {
        StartFadeOut();
    }

    /// <summary>
    /// Shared entry point for the direct press and the cost-over yes answer.
    /// </summary>
    private void ExecEvolution()
    {
        MitamaEvolutionNet();
    }

    private void YesNoDialogCallbackNet(bool isYes)
    {
        // はいを押したらリトライ
        if (isYes)
        {
            MitamaEvolutionNet();
        }
        // いいえを押したらエラーでゲームに戻れないのでタイトルに戻る
        else
        {
            this.evoState = EVO_STATE.POPUP_ERROR;
        }
    }

	/// <summary>
	/// Sends the evolution request and locks input until a callback answers. It reads
	/// m_dataBaseMitama without a null check, so callers must have a base; both callers come after
	/// IsEnableEvolution has passed.
	/// </summary>
	private void MitamaEvolutionNet()
	{
        // Cleared first so a retry does not append the IDs twice; e.g. slot UIDs {12, 0, 40, 0, 0}
        // give two IDs.
        this.materialMitamaIDs.Clear();
        for (int i = 0; i < this.m_ulMaterialMitamaUIDs.Length; i++)
        {
            if (this.m_ulMaterialMitamaUIDs[i] != 0)
            {
                this.materialMitamaIDs.Add(MitamaUtil.ConvMitamaUIDToMitamaID(this.m_ulMaterialMitamaUIDs[i]));
            }
        }
        
        UIManager.Instance.SetDispNowLoading(true);
        // The full slot array goes to the server, empty slots still 0, while the ID list above
        // keeps only filled slots for the animation.
        NetUtil.Evolution(this.m_dataBaseMitama.MitamaUniqID, this.m_ulMaterialMitamaUIDs, CB_MITAMA_EVOLUTION_SUCCESS, CB_MITAMA_EVOLUTION_FAILED);

        UIManager.SetEventNotification( false );
        this.evoState = EVO_STATE.WAIT_NET;
    }

    /// <summary>
    /// Sets SUCCESS_ST so the next Update starts the animation, turns touch back on and returns
    /// NetUtil's own success handling result.
    /// </summary>
    private bool CB_MITAMA_EVOLUTION_SUCCESS(Proto _proto, object _param)
    {
        this.evoState = EVO_STATE.SUCCESS_ST;
        UIManager.SetEventNotification( true );
        return NetUtil.CB_EVOLUTION_SUCCESS(_proto, _param);
    }

    /// <summary>
    /// Restores touch and hides the loading display, then stores the server error text for the
    /// retry dialog opened on the next Update.
    /// </summary>
    private bool CB_MITAMA_EVOLUTION_FAILED(Proto _proto, object _param)
    {
        UIManager.SetEventNotification( true );
        UIManager.Instance.SetDispNowLoading(false);

        // リトライを確認したのち実行
        this.evoState = EVO_STATE.RETRY_CONFIRM;

        // Assumes the failure parameter is a JSONPack, which NetErrorDialog turns into the
        // message.
        JSONPack pack = ( JSONPack )_param;
        this.netErrorString = NetErrorDialog.GetErrorMessage( pack, true );

        return NetUtil.CB_PROTO_FAILED( _proto, _param );
    }

    /// <summary>
    /// Attaches the animation to this GameObject with the material IDs of the request and the base;
    /// FinishAnimetionCallback removes it. The UIEffect, if present, is switched off for the
    /// duration and back on at the end.
    /// </summary>
    private void StartAnimation()
    {
        MitamaEvolutionAnimation animation = base.gameObject.AddComponent<MitamaEvolutionAnimation>();
        animation.SetFinishAnimeCallbackFunc(this.FinishAnimetionCallback);
        animation.Init(this.materialMitamaIDs.ToArray(), this.m_dataBaseMitama);
        
        UIEffect eff = base.gameObject.GetComponent<UIEffect>();
        if (eff != null)
        {
            eff.SetActive(false);
        }
    }

    /// <summary>
    /// Either answer moves confirmState to NONE so UpdateConfirmState stops acting; only yes sends
    /// the request.
    /// </summary>
    private void YesNoDialogCallback(bool isYes)
    {
        this.confirmState = CostCheckState.NONE; // もう確認しない
        if (isYes)
        {
            ExecEvolution();
        }
    }


    /// <summary>
    /// The flag is raised before the check so a failure records a WARN_ state that UpdateEvoState
    /// shows and then clears; on success it is lowered at once.
    /// </summary>
    private void PushEvolutionButton()
    {
        this.isPushEvolutionButton = true; // ボタン押した時だけ警告を出すようにするフラグON

        if (IsEnableEvolution())
        {
            this.isPushEvolutionButton = false;
            // An over-cost result diverts to the yes/no dialog, which calls ExecEvolution itself
            // on yes.
            if (IsOverCost())
            {
                this.confirmState = CostCheckState.COSTOVER_CONFIRM;
            }
            else
            {
                ExecEvolution();
            }
        }
    }

    /// <summary>
    /// With no base it checks UID 0.
    /// </summary>
    private bool IsOverCost()
    {
        return this.IsOverCost(this.m_dataBaseMitama == null ? (ushort)0 : this.m_dataBaseMitama.MitamaUniqID);
    }

    private bool IsOverCost(UInt16 uid)
    {
      // -1 means no deck would be over its cost after this mitama evolves.
      return MitamaUtil.GetCostOverDeckIndexAfterEvolution(uid) != -1;
    }

    // 指定ミタマの進化素材が揃っているかを判定する
    private bool IsEnableEvolution(ulong uid)
    {
        bool ret = false;
        VMitama evoBaseMiatama = MitamaUtil.GetDataFromUID(uid);

        if(evoBaseMiatama != null)
        {
            int[] nNeedIDs = MitamaUtil.GetMaterialMitamaID(evoBaseMiatama);

            ushort[] ulMAIDS = MitamaUtil.GetMaterialUID(evoBaseMiatama);

            bool isAllMatch = true;

            for(int i = 0; i < nNeedIDs.Length; ++i)
            {
                if(nNeedIDs[i] != MitamaUtil.ConvMitamaUIDToMitamaID(ulMAIDS[i]))
                {
                    isAllMatch = false;
                    break;
                }
            }

            ret = isAllMatch;
        }

        return ret;
    }

    /// <summary>
    /// Full pre-check for the selected base, in this order: a base is chosen, it is at max level,
    /// its recipe is not empty, each needed material is not in a deck, not a favourite and present,
    /// and Haku is enough. The first failing test returns false and, for a real press, records its
    /// warning.
    /// </summary>
    private bool IsEnableEvolution()
	{

        if (this.m_dataBaseMitama == null)
        {// ベースミタマが未選択時
            if (this.isPushEvolutionButton)
            {
                this.evoState = EVO_STATE.WARN_SET_BASE;
            }
            return false;
        }

        // The recipe and slot UIDs are read fresh from MitamaUtil here, not from the cached arrays
        // used for display.
        int[] needIDs = MitamaUtil.GetMaterialMitamaID(this.m_dataBaseMitama);
        ushort[] ulMAIDS = MitamaUtil.GetMaterialUID(this.m_dataBaseMitama);

        if (!MitamaUtil.IsMitamaMaxLevel(this.m_dataBaseMitama))
        {// Lv最大になっていない時
            if (this.isPushEvolutionButton)
            {
                this.evoState = EVO_STATE.WARN_BASE_LEVEL;
            }
            return false;
        }

        // A recipe whose first ID is 0 counts as not evolvable, and no warning state is recorded
        // for it.
        if (needIDs[0] == 0)
        {
            return false;
        }

        for (int i = 0; i < needIDs.Length; i++)
        {
            if (needIDs[i] != 0)
            {
                // Checked per slot in this order, so a material both in a deck and a favourite
                // reports the deck warning.
                if (MitamaUtil.IsMitamaInDeck(ulMAIDS[i]))
                {// 素材ミタマが編成中だったら進化もできない
                    if (this.isPushEvolutionButton)
                    {
                        this.evoState = EVO_STATE.WARN_MAT_IN_DECK;
                    }
                    return false;
                }
                if (MitamaUtil.IsFavoriteMitama(ulMAIDS[i]))
                {// 素材ミタマがお気に入りだったら進化できない
                    if (this.isPushEvolutionButton)
                    {
                        this.evoState = EVO_STATE.WARN_MAT_FAVORITE;
                    }
                    return false;
                }
                if (ulMAIDS[i] == 0)
                {// 素材ミタマが不足してるなら進化もできない
                    if (this.isPushEvolutionButton)
                    {
                        this.evoState = EVO_STATE.WARN_SHORTAGE_MAT;
                    }
                    return false;
                }
            }
        }

        // Example: a requirement of 5000 with 4999 Haku fails and, on a press, records
        // WARN_SHORTAGE_HAKU.
        int nowHaku = (int)DataManager.GetVPlayer().Haku; // 進化に必要なハクを満たしていなかったらダメ
        if (MitamaUtil.GetHakuForMitamaEvolution(this.m_dataBaseMitama.MitamaID) > nowHaku)
        {
            if (this.isPushEvolutionButton)
            {
                this.evoState = EVO_STATE.WARN_SHORTAGE_HAKU;
            }
            return false;
        }

        return true;
	}

    /// <summary>
    /// Named as the tap handler of every material slot button; tapping a slot changes nothing.
    /// </summary>
    private void PushMaterialMitama(GameObject obj)
    {
    }

    /// <summary>
    /// Tap handler for stock list entries: tapping the current base clears it, tapping any other
    /// entry makes it the new base. Either way the list's enable state and the whole panel are
    /// recomputed.
    /// </summary>
    private void PushStockMitama(GameObject obj)
    {
        MitamaButton mitamaButton = obj.GetComponent<MitamaButton>();

        UInt64 ulMitamaUID = mitamaButton.GetMitamaButtonUniqId();

        // Entries with UID 0 are ignored.
        if (ulMitamaUID == 0)
        {
            return;
        }

        // 入れ替え
        if(IsBaseMitama(ulMitamaUID))
        {
            this.RemoveBaseMitama();
            mitamaButton.SetStillColor(Color.white);
            mitamaButton.SetInfoLabelString(string.Empty, Color.white, MitamaButton.InfoType.LEVEL);
        }    
        else {
            VMitama dataMitama = MitamaUtil.GetDataFromUID(ulMitamaUID);
            // The old base is removed before the new one is set, so the slot arrays are rebuilt
            // cleanly.
            this.RemoveBaseMitama();
            this.SetBaseMitama(dataMitama);
            mitamaButton.SetStillColor(Color.gray);
        }
        
        mitamaList.CheckButtonEnable(this.ButtonCheckBaseSelect);

        UpdateLayout();
    }

    /// <summary>
    /// Redraw order: card image, material slots, button colour, labels, owned count, then the blink
    /// prompt. UpdateButton calls IsEnableEvolution while the press flag is normally false, so no
    /// warning is raised here.
    /// </summary>
    private void UpdateLayout()
    {
        CreateMitamaCardAtals();
        UpdateMaterial();
        UpdateButton();
        UpdateLabel();
        UpdatePossessNum();

        this.SetupBlinkSprite();
    }

    private void UpdatePossessNum()
    {
        List<VMitama> lVMit = DataManager.GetVMitama().GetDataList(); // データベースから読み込む
        // Example: 87 owned with a limit of 100 shows "87/100".
        string strPossessNum = lVMit.Count.ToString() + "/" + DataManager.GetVPlayer().MitamaLimit.ToString();
        this.mitamaPossessNumLabel.text = strPossessNum;
    }

    /// <summary>
    /// The colour is reset to white before the blink is chosen; the card blinks only when no base
    /// is chosen, and passing null stops it once one is.
    /// </summary>
    private void SetupBlinkSprite()
    {
        this.baseMitamaSprite.color = Color.white;
        SetBlinkSprite((this.m_dataBaseMitama == null) ? this.baseMitamaSprite : null);
    }

    private void UpdateLabel()
    {
        int needHaku = (this.m_dataBaseMitama != null) ? MitamaUtil.GetHakuForMitamaEvolution(this.m_dataBaseMitama.MitamaID) : 0;
        this.needHakuLabel.text = needHaku.ToString();

        if (this.m_dataBaseMitama != null)
        {
            int now_level = (int)this.m_dataBaseMitama.MitamaLevel;
            string str_now_level = MitamaUtil.GetLevelString((MitamaLevel)now_level);

            int max_level = DataManager.GetArrayMitama().GetLevelMax(this.m_dataBaseMitama.MitamaID);
            string str_max_level = MitamaUtil.GetLevelString((MitamaLevel)max_level);

            // The width-2 format pads to two characters, so a one-character level string gets a
            // leading space and the labels stay aligned.
            this.nowLevelLabel.text = string.Format("{0, 2}", str_now_level);
            this.nowLevelLabel.gameObject.SetActive(true);

            this.maxLevelLabel.text = string.Format(" / {0, 2}", str_max_level);
            this.maxLevelLabel.gameObject.SetActive(true);
            
            // The level after evolution always shows as level 1.
            this.nextLevelLabel.text = MitamaUtil.GetLevelString(MitamaLevel.LEVEL_1);
            this.nextLevelLabel.gameObject.SetActive(true);
        }
        else
        {
            this.nowLevelLabel.gameObject.SetActive(false);
            this.maxLevelLabel.gameObject.SetActive(false);
            this.nextLevelLabel.gameObject.SetActive(false);
        }

        if (this.m_dataBaseMitama != null)
        {
            int nowCost = MitamaUtil.GetMitamaCost(this.m_dataBaseMitama);
            this.nowCostLabel.text = nowCost.ToString();
            this.nowCostLabel.gameObject.SetActive(true);

            int nextCost = MitamaUtil.GetMitamaCostNextEvolution(this.m_dataBaseMitama);
            this.nextCostLabel.text = nextCost.ToString();
            this.nextCostLabel.gameObject.SetActive(true);
        }
        else
        {
            this.nowCostLabel.gameObject.SetActive(false);
            this.nextCostLabel.gameObject.SetActive(false);
        }

        // The hint shows only for a chosen base that is below max level, the case where the press
        // would warn about level.
        if (this.m_dataBaseMitama != null && !MitamaUtil.IsMitamaMaxLevel(this.m_dataBaseMitama))
        {
            // 説明文の表示
            this.mitamaNotLevelMaxLabel.gameObject.SetActive(true);
        }
        else
        {
            this.mitamaNotLevelMaxLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Greys or restores the button to match IsEnableEvolution, which reads the current base and
    /// Haku.
    /// </summary>
    private void UpdateButton()
    {
        if (IsEnableEvolution())
        {
            SetEnableColor(this.evolutionButton.gameObject);

        }
        else
        {
            SetDisableColor(this.evolutionButton.gameObject);
        }

    }

	/// <summary>
	/// Updates the existing slot buttons in place: each gets the materials atlas, the image of its
	/// required ID and fresh button info at level 0. Slots needing a material also get a status
	/// line, by priority: empty, in a deck, a favourite, or the owned count.
	/// </summary>
	private void UpdateMaterial()
	{
		for(int i = 0; i < this.m_nNeedMaterialMitamaIDs.Length; ++i)
		{
            this.materialMitama[i].SetMitamaAtlas(this.m_atlasMitamaMaterials);

            this.materialMitama[i].UpdateStill(this.m_nNeedMaterialMitamaIDs[i], 0, MitamaButton.ListType.INVALID, false);

            MitamaButtonInfo button_info = this.materialMitama[i].gameObject.GetComponent<MitamaButtonInfo>();
            if (button_info != null)
            {
                int mitamaID = this.m_nNeedMaterialMitamaIDs[i];
                int treasureLevel = 0;

                button_info.Init(mitamaID, treasureLevel);
            }

            if (this.m_nNeedMaterialMitamaIDs[i] != 0)
            {
                if (this.m_ulMaterialMitamaUIDs[i] == 0)
                {// 入っていない素材スロット
                    this.materialMitama[i].SetStillColor(Color.gray);
                    string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_NO_SOZAI);
                    this.materialMitama[i].SetInfoLabelString(msg, Color.white, MitamaButton.InfoType.EVOLUTION);
                }
                else
                {
                    if (MitamaUtil.IsMitamaInDeck(this.m_ulMaterialMitamaUIDs[i]))
                    {// 編成中のミタマを素材にしてたら進化できない
                        this.materialMitama[i].SetStillColor(Color.gray);
                        string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
                        this.materialMitama[i].SetInfoLabelString(msg, Color.white, MitamaButton.InfoType.EVOLUTION);
                    }
                    else if (MitamaUtil.IsFavoriteMitama(this.m_ulMaterialMitamaUIDs[i]))
                    {// お気に入りのミタマを素材にしてたら進化できない
                        this.materialMitama[i].SetStillColor(Color.gray);
                        string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_OKINI);
                        this.materialMitama[i].SetInfoLabelString(msg, Color.white, MitamaButton.InfoType.EVOLUTION);
                    }
                    else
                    {
                        this.materialMitama[i].SetStillColor(Color.white);
                        int mitamaID = (int)MitamaUtil.ConvMitamaUIDToMitamaID(this.m_ulMaterialMitamaUIDs[i]);
                        int num = MitamaUtil.GetMitamaNumAtMitamID(mitamaID);
                        // Example: 120 owned of that mitama shows 99.
                        num = Mathf.Min(num, 99); // 所持数は99が上限になっている
                        
                        string msg = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_OWN_NUM);
                        // The message text is a format string whose first placeholder takes the
                        // capped count.
                        string str = string.Format(msg, num);
                        this.materialMitama[i].SetInfoLabelString(str, Color.white, MitamaButton.InfoType.EVOLUTION);
                    }
                }
            }
		}
	}

    /// <summary>
    /// Records the previous base's UID for the card reload check, then takes the recipe IDs and
    /// slot UIDs from MitamaUtil for the new base, replacing both arrays.
    /// </summary>
    private void SetBaseMitama(VMitama dataMitama)
    {
        this.m_ulPreBaseMitamaUID = (this.m_dataBaseMitama == null) ? (uint)0 : this.m_dataBaseMitama.MitamaUniqID;
        this.m_dataBaseMitama = dataMitama;
        this.m_nNeedMaterialMitamaIDs = MitamaUtil.GetMaterialMitamaID(this.m_dataBaseMitama);
        this.m_ulMaterialMitamaUIDs = MitamaUtil.GetMaterialUID(this.m_dataBaseMitama);
    }

    // ベースを消す
    private void RemoveBaseMitama()
    {
        // Builds a fresh all-zero ID array of the same length rather than clearing in place, and
        // zeroes the slot UIDs, so the slot count seen by UpdateMaterial stays the same.
        this.m_dataBaseMitama = null;
        this.m_nNeedMaterialMitamaIDs = Enumerable.Repeat<int>(0, this.m_nNeedMaterialMitamaIDs.Length).ToArray<int>();
        ResetMaterial();
    }

    /// <summary>
    /// True only when a base is chosen and its UID equals the given one.
    /// </summary>
    private bool IsBaseMitama(UInt64 ulMitamaUID)
    {
        if (this.m_dataBaseMitama != null && this.m_dataBaseMitama.MitamaUniqID == ulMitamaUID)
        {
            return true;
        }

        return false;
    }



    /// <summary>
    /// Linear scan of the slot UIDs; a UID of 0 also matches any empty slot.
    /// </summary>
    private bool IsMaterialMitama(UInt64 ulMidamaUID)
    {
        for (int i = 0; i < this.m_ulMaterialMitamaUIDs.Length; i++)
        {
            if (this.m_ulMaterialMitamaUIDs[i] == ulMidamaUID)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// The stock list belongs to MitamaCommand, so it is only disabled here; the card atlas and the
    /// whole widget tree under the root are destroyed.
    /// </summary>
    private void DestroyAll()
	{
        this.mitamaList.SetEnable(false);

        if (this.m_atlasMitamaBase != null)
        {
            Destroy(m_atlasMitamaBase.gameObject);
        }

        Destroy(this.m_objRoot);
	}

    /// <summary>
    /// Runs when the component is destroyed by any route, releasing the card atlas and the root if
    /// they are still there.
    /// </summary>
    private void OnDestroy()
    {
        if (this.m_atlasMitamaBase != null)
        {
            Destroy(this.m_atlasMitamaBase.gameObject);
        }

        if (this.m_objRoot != null)
        {
            Destroy(this.m_objRoot);
        }
    }

    /// <summary>
    /// Ends the evolution: the animation component is torn down and the UIEffect turned back on.
    /// The info panel is then built from m_dataBaseMitama, which must come before RemoveBaseMitama
    /// clears it, and the list is refreshed with the same selection check.
    /// </summary>
    private void FinishAnimetionCallback()
    {
        MitamaEvolutionAnimation anime = base.gameObject.GetComponent<MitamaEvolutionAnimation>();
        anime.DestoryObject();
        UnityEngine.Object.Destroy(anime);

        UIEffect ui_eff = base.gameObject.GetComponent<UIEffect>();
        if (ui_eff != null)
        {
            ui_eff.SetActive(true);
        }

        MitamaInformation info = base.gameObject.AddComponent<MitamaInformation>();

        // Passive bonuses are added to the base stats, e.g. stamina 1200 plus a PST_TYPE_02 value
        // of 100 is shown as 1300.
        int hp = MitamaUtil.GetPassiveParam(this.m_dataBaseMitama.MitamaID, this.m_dataBaseMitama.GetAwakeCount(), PassiveSkillType.PST_TYPE_02);
        int attack = MitamaUtil.GetPassiveParam(this.m_dataBaseMitama.MitamaID, this.m_dataBaseMitama.GetAwakeCount(), PassiveSkillType.PST_TYPE_01);

        info.CreateMitamaInfo(E_CALLER_SCENE.MITAMA_CMD, this.m_dataBaseMitama.MitamaID, (MitamaLevel)this.m_dataBaseMitama.MitamaLevel,
            (uint)(this.m_dataBaseMitama.GetStamina() + hp), (uint)(this.m_dataBaseMitama.GetAttack() + attack), (uint)this.m_dataBaseMitama.GetSpeed(),
            (uint)this.m_dataBaseMitama.GetCost(), (uint)this.m_dataBaseMitama.GetAwakeCount(), UILayer.LAYER_FOREFRONT, false, 
            this.m_dataBaseMitama.MitamaUniqID, this.PushMitamaInfoBackButton, this.PushMitamaInfoRegisterFavoriteButton);

        this.RemoveBaseMitama();
        this.UpdateLayout();
        this.mitamaList.UpdateList(this.ButtonCheckBaseSelect);
    }

    /// <summary>
    /// Any button leaves the screen; with confirmState still at COSTOVER, the exit then leads to
    /// formation.
    /// </summary>
    private void CallbackFuncCostOverConfirm(ConfirmDialog.E_BTN btn)
    {
        this.StartFadeOut();
    }

    /// <summary>
    /// Refreshes the list display before the base class closes the info panel.
    /// </summary>
    protected override void PushMitamaInfoBackButton()
    {
        mitamaList.UpdateListDisp();

        base.PushMitamaInfoBackButton();
    }

    /// <summary>
    /// Hides the info panel's register button for any mitama currently held in a material slot; a
    /// UID of 0 matches an empty slot and also returns false.
    /// </summary>
    protected override bool IsDispMitamaInfoRegisterButton(UInt64 uid)
    {
        bool ret = true;

        for (int i = 0; i < this.m_ulMaterialMitamaUIDs.Length; i++)
        {
            if (this.m_ulMaterialMitamaUIDs[i] == uid)
            {
                ret = false;
                break;
            }
        }

        return ret;
    }
}
