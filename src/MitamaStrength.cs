/*
 * Runs the screen where the player picks one base item and up to five material items from a list,
 * previews the outcome, and sends a composite request to the server. OnInit builds every widget
 * through CreateLayout. Each Create method files its widgets into per-layer lists, and
 * SetupPriority then turns those lists into draw depths. List taps go to PushListMitama and slot
 * taps go to PushStrengthMaterialMitama; both edit m_ulBaseMitamaUID and the five-entry
 * m_ulMaterialUIDs array, where 0 means empty, and then call UpdateLayout to refresh everything.
 * The composite button only sets compState or sends the request, and Update polls compState every
 * frame to show dialogs and start the result animation. Update also steps a small tutorial loading
 * state machine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MitamaStrength : MitamaUIBase
{
	/// <summary>
	/// Steps of the composite flow that Update's switch reads each frame. START and NORMAL share
	/// the value 0, so either name means idle. INVALID is the starting value and has no case in
	/// Update, so it idles too, as does WAIT_NET.
	/// </summary>
	private enum COMP_STATE
	{
		START = 0,
		NORMAL = 0,
		WARN_UNSET_BASE = 1,
		WARN_UNSET_MAT = 2,
		WARN_SHORTAGE_HAKU = 3,
		RARE_CONFIRM_DISP = 4,
		RARE_CONFIRM_WAIT = 5,
		WAIT_NET = 6,
		RETRY_CONFIRM = 7,
		RETRY_CONFIRMING = 8,
		SUCCESS_ST = 9,
		SUCCESS = 10,
		POPUP_ERROR = 11,
		GOTO_TITLE = 12,
		MAX_STATE = 13,
		INVALID = -1
	}
	/// <summary>
	/// Indexes into blinkSpriteCandidate. BASE is the base card, and MATERIAL_n is material slot
	/// n-1, because the code stores slot i at index i + 1. MAX_BLINK_SPRITE_NUMBER sizes the array
	/// at 6.
	/// </summary>
	protected enum BLINK_SPRITE_NUMBER
	{
		BASE = 0,
		MATERIAL_1 = 1,
		MATERIAL_2 = 2,
		MATERIAL_3 = 3,
		MATERIAL_4 = 4,
		MATERIAL_5 = 5,
		MAX_BLINK_SPRITE_NUMBER = 6
	}
	/// <summary>
	/// Result of GetMaterialState, which tests these cases in a fixed priority order rather than in
	/// declaration order. ButtonCheckFuncMaterialSelect accepts NOMAL, MATERIAL_MITAMA and
	/// BASE_MITAMA and rejects the rest.
	/// </summary>
	protected enum MATERIAL_STATE
	{
		NOMAL,
		MATERIAL_MITAMA,
		BASE_MITAMA,
		IN_DECK,
		FAVORITE_MITAMA,
		MATERIAL_NOT_EMPTY,
	}
	/// <summary>
	/// Layout numbers. Most groups give a top-left X and Y plus W and H, and the Create methods
	/// convert these to a center by adding half the size; for example COST_X -2 + 132/2 gives a
	/// center x of 64. STOCK_MITAMA_LINE_NUM is a per-row count and the STEP members are spacings,
	/// not positions. Because enum members may share values, duplicates here are harmless.
	/// </summary>
	protected enum POS
	{
		BACK_BUTTON_X = 0,
		BACK_BUTTON_Y = 150,
		BASE_WIN_X = 0,
		BASE_WIN_Y = 154,
		BASE_WIN_W = 540,
		BASE_WIN_H = 228,
		MITAMA_X = 11,
		MITAMA_Y = 211,
		MITAMA_W = 108,
		MITAMA_H = 152,
		MITAMA_FRAME_X = 3,
		MITAMA_FRAME_Y = 203,
		MITAMA_FRAME_W = 124,
		MITAMA_FRAME_H = 168,
		LEVEL_BASE_X = 131,
		LEVEL_BASE_Y = 165,
		LEVEL_BASE_W = 400,
		LEVEL_BASE_H = 28,
		LEVEL_LABEL_X = 137,
		LEVEL_LABEL_Y = 179,
		LEVEL_NUM_X = 242,
		LEVEL_NUM_Y = 179,
		LEVEL_ARROW_X = 251,
		LEVEL_ARROW_Y = 171,
		LEVEL_ARROW_W = 20,
		LEVEL_ARROW_H = 16,
		MAX_LEVEL_X = 355,
		MAX_LEVEL_Y = 179,
		AFTER_LEVEL_X = 280,
		AFTER_LEVEL_Y = 179,
		NEXT_LEVEL_LINE_X = 352,
		NEXT_LEVEL_LINE_Y = 191,
		NEXT_LEVEL_LINE_W = 179,
		NEXT_LEVEL_LINE_H = 34,
		NEXT_LEVEL_X = 360,
		NEXT_LEVEL_Y = 211,
		NEXT_LEVEL_NUM_X = 525,
		NEXT_LEVEL_NUM_Y = 211,
		PASSIVE_PROP_LINE_X = 131,
		PASSIVE_PROP_LINE_Y = 197,
		PASSIVE_PROP_LINE_W = 215,
		PASSIVE_PROP_LINE_H = 28,
		PASSIVE_PROP_X = 137,
		PASSIVE_PROP_Y = 211,
		PASSIVE_PROP_NUM_X = 325,
		PASSIVE_PROP_NUM_Y = 211,
		GET_EXP_ARROW_X = 126,
		GET_EXP_ARROW_Y = 225,
		GET_EXP_ARROW_W = 208,
		GET_EXP_ARROW_H = 24,
		GET_EXP_LINE_X = 324,
		GET_EXP_LINE_Y = 254,
		GET_EXP_LINE_W = 207,
		GET_EXP_LINE_H = 28,
		GET_EXP_LABEL_X = 330,
		GET_EXP_LABEL_Y = 268,
		GET_EXP_X = 525,
		GET_EXP_Y = 268,
		EXP_BAR_X = 362,
		EXP_BAR_Y = 173,
		EXP_BAR_W = 160,
		EXP_BAR_H = 12,
		MATERIAL_MITAMA_BASE_X = 128,
		MATERIAL_MITAMA_BASE_Y = 246,
		MATERIAL_MITAMA_BASE_W = 410,
		MATERIAL_MITAMA_BASE_H = 123,
		MATERIAL_MITAMA_X = 28,
		MATERIAL_MITAMA_Y = 662,
		NEED_HAKU_LINE_X = 135,
		NEED_HAKU_LINE_Y = 254,
		NEED_HAKU_LINE_W = 187,
		NEED_HAKU_LINE_H = 28,
		NEED_HAKU_LABEL_X = 141,
		NEED_HAKU_LABEL_Y = 268,
		NEED_HAKU_NUM_X = 318,
		NEED_HAKU_NUM_Y = 268,
		MITAMA_LIST_X = 138,
		MITAMA_LIST_Y = 285,
		MITAMA_LIST_W = 78,
		MITAMA_LIST_H = 78,
		MITAMA_LIST_STEP_X = 78,
		RESET_BUTTON_X = 138,
		RESET_BUTTON_Y = 800,
		RESET_BUTTON_W = 200,
		RESET_BUTTON_H = 64,
		COMPOSITE_BUTTON_X = 348,
		COMPOSITE_BUTTON_Y = 800,
		COMPOSITE_BUTTON_W = 200,
		COMPOSITE_BUTTON_H = 64,
		DBG_MAX_LV_BUTTON_X = 30,
		DBG_MAX_LV_BUTTON_Y = 210,
		DBG_MAX_LV_BUTTON_W = 80,
		DBG_MAX_LV_BUTTON_H = 60,
		STOCK_MITAMA_LIST_X = 6,
		STOCK_MITAMA_LIST_Y = 380,
		STOCK_MITAMA_LIST_W = 520,
		STOCK_MITAMA_LIST_H = 416,
		STOCK_MITAMA_LINE_NUM = 4,
		STOCK_MITAMA_ITEM_STEP_X = 104,
		MITAMA_ERA_X = 9,
		MITAMA_ERA_Y = 312,
		MITAMA_ERA_W = 44,
		MITAMA_ERA_H = 42,
		MITAMA_ERA_LABEL_X = 12,
		MITAMA_ERA_LABEL_Y = 219,
		BASE_MITAMA_STRING_X = 65,
		BASE_MITAMA_STRING_Y = 185,
		BONUS_X = 1,
		BONUS_Y = 154,
		BONUS_W = 128,
		BONUS_H = 60,
		BONUS_DIV_X = 48,
		BONUS_DIV_Y = 178,
		BONUS_DIV_W = 20,
		BONUS_DIV_H = 28,
		BONUS_CMM_X = 57,
		BONUS_CMM_Y = 178,
		BONUS_CMM_W = 20,
		BONUS_CMM_H = 28,
		BONUS_FLT_X = 69,
		BONUS_FLT_Y = 178,
		BONUS_FLT_W = 20,
		BONUS_FLT_H = 28,
		COST_X = -2,
		COST_Y = 154,
		COST_W = 132,
		COST_H = 56,
		COST_BEF_NUM_X = 22,
		COST_BEF_NUM_Y = 187,
		COST_ARROW_X = 54,
		COST_ARROW_Y = 179,
		COST_ARROW_W = 20,
		COST_ARROW_H = 16,
		COST_AFT_NUM_X = 106,
		COST_AFT_NUM_Y = 187,
		UNDER_BASE_X = 0,
		UNDER_BASE_Y = 794,
		UNDER_BASE_W = 540,
		UNDER_BASE_H = 200,
	}

	/// <summary>
	/// Selection phase. It is set to BASE_SELECT when m_ulBaseMitamaUID is 0 and to MAT_SELECT when
	/// a base is set.
	/// </summary>
	protected enum STATE
	{
		BASE_SELECT,
		MAT_SELECT,
		MAX_TYPE,
		INVALID = -1,
	}

	/// <summary>
	/// Draw order used by SetupPriority: members later in this list get higher depths, so FONT
	/// draws over COMMON_TOP and MITAMA_TOP_3 and MITAMA_TOP_4 draw over FONT. START and
	/// COMMON_UNDER are both 0. MAX_WIDGET_LAYER is 11, which must match the number of lists in
	/// widgetList.
	/// </summary>
	private enum WidgetLayer
	{
		START = 0,
		COMMON_UNDER = 0,
		COMMON_UNDER_2,
		MITAMA_UNDER,
		MITAMA_STILL,
		MITAMA_TOP_1,
		MITAMA_TOP_2,
		COMMON_TOP,
		COMMON_TOP_2,
		FONT,
		MITAMA_TOP_3,
		MITAMA_TOP_4,
		MAX_WIDGET_LAYER,
	}
	/// <summary>
	/// Steps of the tutorial loader that Update runs while isRequestTutorialStart is set: REQ_LOAD,
	/// then WAIT_LOAD, then START_TUT, then back to INVALID once StartTutorial has been called.
	/// </summary>
	private enum TutorialState
	{
		REQ_LOAD = 0,
		WAIT_LOAD,
		START_TUT,
		MAX_STATE,
		INVALID = -1
	}

	// 合成することができる御霊の数
	private const int MITAMA_STRENGTH_MATERIAL_NUM = 5;

	/// <summary>
	/// The only base UID that the tutorial steps accept. CheckTutorial compares it with
	/// m_ulBaseMitamaUID, and ButtonCheckTutorialBaseSelect uses it to leave only that list button
	/// selectable.
	/// </summary>
	private const ulong TutorialStrengthCompositeBaseMitamaUID = 1;

	/// <summary>
	/// Bound passed to MathUtil.iLoopAdd when the bonus label index advances. UpdateMaterialLabel
	/// shows the first message for index 0 and the second message for any other value.
	/// </summary>
	private const int MaxMaterialMitamaBonusLabelIndex = 2;

	// 装備中御霊のデータ
	protected VMitama			m_dataBaseMitama = null;
	// 装備中御霊のUID
	protected ushort			m_ulBaseMitamaUID = 0;
	// 前に使用していた御霊のUID
	protected ushort			m_ulPreBaseMitamaUID = 0;
	// 装備中御霊のアトラス
	protected UIAtlas			m_atlasMitamaBase = null;
	// 合成に使用する御霊のUID
	protected ushort[]			m_ulMaterialUIDs = new ushort[MITAMA_STRENGTH_MATERIAL_NUM];
	// 合成に使用する御霊のアトラス
	protected UIAtlas[]			m_atlasMitamaMaterials = null;
	// 合成に使用する御霊のID
	private List<int>			materialMitamaIDs = new List<int>();
	// 御霊リスト
	protected List<VMitama>		dataMitamaList = null;
	// 装備中御霊のカードスプライト
	protected UISprite			baseMitamaSprite = null;
	// 装備中御霊の時代スプライト
	protected UISprite			baseMitamaEraSprite = null;
	// 装備中御霊の時代ラベル
	protected UILabel			baseMitamaEraLabel = null;
	// 装備中御霊のコスト（変化前）
	protected UILabel			baseMitamaBefCost = null;
	// 装備中御霊のコスト（変化後）
	protected UILabel			baseMitamaAftCost = null;
	// 魂ボーナスのボード
	protected UISprite			bonusBaseSprite = null;
	// 装備中御霊のボタン
	protected UIButton			baseMitamaButton = null;
	// 必要な白の量ラベル
	protected UILabel			needHakuLabel = null;
	// 獲得経験値ラベル
	protected UILabel			getExpLabel = null;
	// 次のレベルアップまでの必要経験値
	protected UILabel			needExpLabel = null;
	// 効果発動確率ラベル
	protected UILabel			passivePropLabel = null;
	// 現在のレベル
	protected UILabel			nowLevelLabel = null;
	// 魂レベル
	protected UILabel			nextLevelLabel = null;
	// 最大のレベル
	protected UILabel			maxLevelLabel = null;
	// 御霊強化開始ボタン
	protected UIButton			decideButton = null;
	// 御霊素材全解除ボタン
	protected UIButton			detachButton = null;

	/// <summary>
	/// MitamaButtonInfo component that CreateBaseMitamaCard adds to the base card button. Init(0,0)
	/// marks it as empty; the overload with an ID, a level and a UID is called whenever a base is
	/// chosen or a composite finishes.
	/// </summary>
	protected MitamaButtonInfo	baseMitamaButtonInfo = null;

	// チュートリアル用のアロー
	private TutorialArrow		tutorialArrow = null;

	// コスト表示オブジェクト用GameObject
	protected GameObject		costObjectRoot = null;
	// 御霊リスト
	protected MitamaList		mitamaList = null;
	// ソートメニュー
	protected MitamaSortMenu	sortMenu = null;
	// EXPバー
	private UIExperienceBar		experienceBar = null;
	/// <summary>
	/// Master data table fetched in OnInit. It is queried by MitamaID for division, attribute,
	/// rarity and maximum level, including every frame from UpdateMaterialLabel, so it must be set
	/// before the first Update.
	/// </summary>
	private FArrayMitamaData	fixMitamaData = null;

	/// <summary>
	/// Input-blocking collision box. It is created inactive in CreateCollider, switched on in
	/// MitamaCompositeNet while the request is pending, and switched off again on failure or when
	/// the result animation starts.
	/// </summary>
	private GameObject			colliderObject = null;

	/// <summary>
	/// Written by the button handlers, the dialog callbacks and the network callbacks. It is read
	/// only by Update, which turns each state into a dialog or an animation.
	/// </summary>
	private COMP_STATE			compState = COMP_STATE.INVALID;
	/// <summary>
	/// Error text taken from the failed response in CB_MITAMA_STRENGTH_FAILED; the RETRY_CONFIRM
	/// dialog shows it.
	/// </summary>
	private string				netErrorString = string.Empty;
	/// <summary>
	/// Resource name of the base card still that is currently loaded. CreateMitamaCardAtals keeps
	/// it so that it can unload exactly that asset before loading another.
	/// </summary>
	private string				cardStillName = string.Empty;

	/// <summary>
	/// One button per material slot. Index i matches slot i of m_ulMaterialUIDs and the button
	/// GameObject is named with that index.
	/// </summary>
	protected MitamaButton[]	materialMitama = new MitamaButton[MITAMA_STRENGTH_MATERIAL_NUM];
	protected STATE				mitamaStrengthState = STATE.INVALID;
	/// <summary>
	/// True between a tutorial request in CheckTutorial and its start in Update. While it is set,
	/// the per-frame CheckTutorial(true) in Update is skipped, so the same step is not requested
	/// twice.
	/// </summary>
	private bool				isRequestTutorialStart = false;
	/// <summary>
	/// Material UID that the tutorial expects. CheckTutorial compares it with slot 0 only, and
	/// ButtonCheckTutorialMaterialSelect leaves only this list button selectable.
	/// </summary>
	private ulong				TutorialStrengthCompositeMaterialMitamaUID = 5;

	/// <summary>
	/// Orange used for the bonus hints that UpdateMaterialLabel writes under material slots.
	/// </summary>
	private Color				bonusStringColor = UIManager.GetColorFromRGB( 255, 165,   0 );

	/// <summary>
	/// Sprites that may blink: index 0 is filled by CreateBaseMitamaCard and indexes 1 to 5 by
	/// CreateMaterialMitamaButton. SetupBlinkSprite resets them all to white before it picks one.
	/// </summary>
	protected UISprite[]		blinkSpriteCandidate = new UISprite[(int)BLINK_SPRITE_NUMBER.MAX_BLINK_SPRITE_NUMBER];

	/// <summary>
	/// One list per WidgetLayer, in enum order. AddWidgetLayer and SetupPriority index this array
	/// by the layer value, so the 11 entries must stay in step with MAX_WIDGET_LAYER.
	/// </summary>
	private List<UIWidget>[]	widgetList = new List<UIWidget>[]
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
		new List<UIWidget>(),
		new List<UIWidget>(),
	};

	private TutorialState		tutorialState = TutorialState.INVALID;

	/// <summary>
	/// Set true by FinishAnimetionCallback after a composite animation. CheckTutorial needs it
	/// before it will request EV_MITAMA_END.
	/// </summary>
	private bool				isCompositeEndAnime = false;

	/// <summary>
	/// Which of the two bonus messages is shown. It advances each time materialMitamaBonusDispTime
	/// reaches materialMitamaBonusAnimeTime.
	/// </summary>
	private int					materialMitamaBonusLabelIndex		= 0;
	/// <summary>
	/// Seconds between bonus message switches. With 1.0 the text alternates once a second.
	/// </summary>
	private float				materialMitamaBonusAnimeTime		= 1.0f;
	/// <summary>
	/// Seconds accumulated since the last switch. UpdateMaterialLabel adds Time.deltaTime each
	/// frame and resets it to 0 on a switch.
	/// </summary>
	private float				materialMitamaBonusDispTime			= 0.0f;
	
	/// <summary>
	/// Length of one phase of the bonus board fade. UpdateBonusSprite repeats a cycle of four such
	/// phases.
	/// </summary>
	private float				DispTime							= 1.0f;

	/// <summary>
	/// The body of this overload is empty. Calling it sets no fields and builds no layout, unlike
	/// the two overloads below.
	/// </summary>
	public virtual void Init(ushort uid, VMitama dataMitama, ushort[] unMaterialUIDs = null)
	{
	}

	public virtual void Init(ushort uid)
	{
		// The base data is looked up before OnInit because the layout builders read
		// m_dataBaseMitama to fill the level, exp and cost labels.
		m_ulBaseMitamaUID = uid;
		m_dataBaseMitama = MitamaUtil.GetDataFromUID(uid);
		OnInit();
	}

	public virtual void Init()
	{
		// A zero UID puts the screen into base selection. m_dataBaseMitama is not reset here, and
		// every builder that reads it first checks the UID.
		m_ulBaseMitamaUID = 0;
		OnInit();
	}

	protected void OnInit()
	{
		// Clears any tutorial request left over from an earlier use of this component before
		// CheckTutorial runs again below.
		isRequestTutorialStart = false;

		// Fetched before any layout or per-frame code runs, because UpdateMaterialLabel and
		// GetMaxLevelString read it.
		fixMitamaData = DataManager.GetArrayMitama();
		
		base.Init();

		// The root must exist before CreateLayout, because every widget is parented to m_objRoot
		// and SetupPriority reads the root's depth.
		CreateRoot(UILayer.LAYER_MIDDLE, "MitamaStrength");	// UIRoot作成
		// Making the previous UID equal to the current one lets the next CreateMitamaCardAtals
		// call skip a reload of the card still that CreateBaseMitamaCard already requests.
		m_ulPreBaseMitamaUID = m_ulBaseMitamaUID;
		for(int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			m_ulMaterialUIDs[i] = 0;
		}
		dataMitamaList = DataManager.GetVMitama().GetDataList();
		// MitamaCommand must sit on the same GameObject. Its shared material atlas is passed to
		// every material button.
		var command = gameObject.GetComponent<MitamaCommand>();
		m_atlasMitamaMaterials = command.MitamaAtals;
		mitamaStrengthState = (m_ulBaseMitamaUID == 0) ? STATE.BASE_SELECT : STATE.MAT_SELECT;	// 親の強化状態セット

		CreateLayout();		// レイアウト作成

		// Reuses an existing TutorialArrow component, or adds one and sets it to point up, so
		// repeated Init calls never stack arrows.
		tutorialArrow = gameObject.GetComponent<TutorialArrow>();
		if(tutorialArrow == null)
		{
			tutorialArrow = gameObject.AddComponent<TutorialArrow>();
			tutorialArrow.OnCreate(TutorialArrow.ArrowDirection.UP);
		}

		// In the first tutorial step the list is sorted by UNIQ_ID and the second callback, which
		// CreateMitamaList set to ShowMitamaInfo, is cleared.
		if(TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_BASE))
		{
			mitamaList.SortList(MitamaSortType.UNIQ_ID, MitamaSortOrder.START);
			mitamaList.ChangeCallback(gameObject, "PushListMitama", string.Empty);
		}

		// Passing true skips the EV_MATERIAL and EV_GOUSEI steps; those steps only start from
		// UpdateLayout after the matching selection has been made.
		CheckTutorial(true);	// チュートリアル情報確認

		FinishInitialize();		// 初期化完了
	}

	/// <summary>
	/// Greys or whitens every child sprite and sets the button's default and disabled colors to the
	/// same value, so the look follows isEnable rather than NGUI's own state tint. A null button is
	/// ignored.
	/// </summary>
	private void SetButtonEnable(UIButton btn, bool isEnable)
	{
		if (btn == null)
		{
			return;
		}

		var c = (isEnable == true) ? Color.white : Color.gray;
		var sprites = btn.gameObject.GetComponentsInChildren<UISprite>();
		foreach( var sprite in sprites )
		{
			sprite.color = c;
		}
		btn.defaultColor  = c;
		btn.disabledColor = c;
		btn.isEnabled = isEnable;
	}

	/// <summary>
	/// Switches all fixed controls together: the base card, the five material buttons, and the
	/// back, composite and detach buttons. Material buttons always get white stills and an empty
	/// info string, which clears any per-slot label.
	/// </summary>
	private void SetAllButtonEnable(bool isEnable)
	{
		baseMitamaButton.isEnabled = isEnable;
		for(int i = 0; i < materialMitama.Length; i++)
		{
			materialMitama[i].SetEnable(isEnable, string.Empty, Color.white, MitamaButton.InfoType.LEVEL);
			materialMitama[i].SetStillColor(Color.white);
		}
		SetButtonEnable(backButton  , isEnable);
		SetButtonEnable(decideButton, isEnable);
		SetButtonEnable(detachButton, isEnable);
	}

	/// <summary>
	/// Only the first matching tutorial progress in this chain is handled. Each handled branch
	/// requests the event build and a resource load, sets REQ_LOAD and raises
	/// isRequestTutorialStart; Update then waits for the load and calls StartTutorial.
	/// </summary>
	private void CheckTutorial(bool isAutoCheck = true)
	{
		if(TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_BASE))
		{
			// The first tutorial step disables every list button and every fixed button before the
			// event text is shown.
			mitamaList.CheckButtonEnable(ButtonCheckTutorialAllDisable);
			SetAllButtonEnable(false);

			isRequestTutorialStart = true;
			TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_EV_BASE);
			EventManager.Instance.RequestResourceLoad();
			tutorialState = TutorialState.REQ_LOAD;
		}
		else if(TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_BASE))
		{
			isRequestTutorialStart = true;	// ロードの完了を通知
			TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_SEL_BASE);
			EventManager.Instance.RequestResourceLoad();
			tutorialState = TutorialState.REQ_LOAD;

			SetTutorialTreat(eTutorial.MITAMA_SEL_BASE);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_MATERIAL) && !isAutoCheck)
		{
			// This step begins only once the tutorial base is chosen; with any other base nothing
			// is requested.
			if (m_ulBaseMitamaUID == TutorialStrengthCompositeBaseMitamaUID)
			{
				isRequestTutorialStart = true;
				TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_EV_MATERIAL);
				EventManager.Instance.RequestResourceLoad();
				tutorialState = TutorialState.REQ_LOAD;

				SetTutorialTreat(eTutorial.MITAMA_EV_MATERIAL);
			}
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_MATERIAL) )
		{
			isRequestTutorialStart = true;	// ロードの完了を通知
			TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_SEL_MATERIAL);
			EventManager.Instance.RequestResourceLoad();
			tutorialState = TutorialState.REQ_LOAD;

			SetTutorialTreat(eTutorial.MITAMA_SEL_MATERIAL);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_GOUSEI) && !isAutoCheck)
		{
			// Only slot 0 is compared, so the step begins only when the tutorial material sits in
			// the first slot.
			if ( m_ulMaterialUIDs[0] == TutorialStrengthCompositeMaterialMitamaUID )
			{
				isRequestTutorialStart = true;
				TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_EV_GOUSEI);
				EventManager.Instance.RequestResourceLoad();
				tutorialState = TutorialState.REQ_LOAD;

				SetTutorialTreat(eTutorial.MITAMA_EV_GOUSEI);
			}
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_GOUSEI) )
		{
			isRequestTutorialStart = true;	// ロードの完了を通知
			TutorialManager.Instance.RequestEventBuild(eTutorial.MITAMA_SEL_GOUSEI);
			EventManager.Instance.RequestResourceLoad();
			tutorialState = TutorialState.REQ_LOAD;

			SetTutorialTreat(eTutorial.MITAMA_SEL_GOUSEI);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.EV_MITAMA_END) && (DataManager.GetVPlayer().TutorialCounter == 5) && isCompositeEndAnime )
		{
			mitamaList.CheckButtonEnable(ButtonCheckTutorialAllDisable);

			isRequestTutorialStart = true;
			TutorialManager.Instance.RequestEventBuild(eTutorial.EV_MITAMA_END);
			EventManager.Instance.RequestResourceLoad();
			tutorialState = TutorialState.REQ_LOAD;
		}
	}

	/// <summary>
	/// Called by Update once the requested resources are loaded. It reads the tutorial progress
	/// again at that moment, without the extra conditions CheckTutorial used, and starts whichever
	/// step is current.
	/// </summary>
	private void StartTutorial()
	{
		Debug.Log("*********************** START TUTORIAL *************************");
		Debug.Log(TutorialManager.TutorialProgress);

		if(TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_BASE))
		{
			TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_EV_BASE);
		}
		else if(TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_BASE))
		{
			TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_SEL_BASE);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_MATERIAL) )
		{
			TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_EV_MATERIAL);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_MATERIAL) )
		{
			TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_SEL_MATERIAL);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_EV_GOUSEI) )
		{
			TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_EV_GOUSEI);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.MITAMA_SEL_GOUSEI) )
		{
			TutorialManager.Instance.StartTutorial(eTutorial.MITAMA_SEL_GOUSEI);
		}
		else if( TutorialManager.IsCurrentProgress(eTutorial.EV_MITAMA_END) )
		{
			TutorialManager.Instance.StartTutorial(eTutorial.EV_MITAMA_END);
		}
	}

	/// <summary>
	/// Sets the tutorial's restrictions for one step: which list buttons stay selectable, where the
	/// arrow points, and which fixed buttons are usable. Steps not listed here change nothing.
	/// </summary>
	private void SetTutorialTreat(eTutorial tut)
	{
		Debug.Log(tut);
		switch(tut)
		{
		case eTutorial.MITAMA_SEL_BASE:
			// The sort button is greyed and disabled for the base-selection step; nothing in this
			// method enables it again.
			sortButton.defaultColor  = Color.gray;
			sortButton.disabledColor = Color.gray;
			sortButton.isEnabled = false;


			tutorialArrow.SetArrowAnimeType(TutorialArrow.AnimeType.RT2LB);
			tutorialArrow.SetArrowPosition(new Vector2(47.0f, 428.0f));
			tutorialArrow.SetEnable(true);
			mitamaList.CheckButtonEnable(ButtonCheckTutorialBaseSelect);
			break;
		case eTutorial.MITAMA_EV_MATERIAL:
			mitamaList.CheckButtonEnable(ButtonCheckTutorialAllDisable);
			break;
		case eTutorial.MITAMA_SEL_MATERIAL:
			tutorialArrow.SetArrowAnimeType(TutorialArrow.AnimeType.RT2LB);
			tutorialArrow.SetArrowPosition(new Vector2(463.0f, 428.0f));
			tutorialArrow.SetEnable(true);
			mitamaList.CheckButtonEnable(ButtonCheckTutorialMaterialSelect);
			break;
		case eTutorial.MITAMA_EV_GOUSEI:
			// While the composite explanation runs, the base card and the material slots are
			// locked and the list grays every item.
			baseMitamaButton.isEnabled = false;
			for(int i = 0; i < materialMitama.Length; i++)
			{
				materialMitama[i].SetEnable(false, string.Empty, Color.white, MitamaButton.InfoType.LEVEL);
				materialMitama[i].SetStillColor(Color.white);
			}
			mitamaList.CheckButtonEnable(ButtonCheckTutorialPushComposite);
			break;
		case eTutorial.MITAMA_SEL_GOUSEI:
			tutorialArrow.SetArrowAnimeType(TutorialArrow.AnimeType.RT2LB);
			tutorialArrow.SetArrowPosition(new Vector2(440.0f, 832.0f));
			tutorialArrow.SetEnable(true);

			baseMitamaButton.isEnabled = false;
			for(int i = 0; i < materialMitama.Length; i++)
			{
				materialMitama[i].SetEnable(false, string.Empty, Color.white, MitamaButton.InfoType.LEVEL);
				materialMitama[i].SetStillColor(Color.white);
			}
			mitamaList.CheckButtonEnable(ButtonCheckTutorialPushComposite);

			// In the final selection step the composite button is the only fixed control made
			// usable, which guides the player to press it.
			SetButtonEnable(decideButton, true);
			break;
		default:
			break;
		}
	}

	private bool IsValidWidgetLayer(WidgetLayer layer)
	{
		// Accepts only layers from 0 up to one below MAX_WIDGET_LAYER, which matches the valid
		// indexes of widgetList.
		return (0 <= layer) && (layer < WidgetLayer.MAX_WIDGET_LAYER);
	}
	
	private void AddWidgetLayer(WidgetLayer layer, UIWidget wid)
	{
		// Widgets with an out-of-range layer are dropped without notice and never receive a depth
		// from SetupPriority.
		if (IsValidWidgetLayer(layer))
		{
			widgetList[(int)layer].Add(wid);
		}
	}

	/// <summary>
	/// Builds input blockers and a backing sprite around the scrolling list. The upper box spans x
	/// -10 to 550 and y -10 to 382; the lower box starts at y 794. The backing sprite is centered
	/// at 270,894 with height 200, so it also covers y 794 to 994. All three use START, so they get
	/// the lowest depths.
	/// </summary>
	private void CreateCollision()
	{
		UILayer ul = UILayer.LAYER_MIDDLE;
		UIManager uim = UIManager.Instance;

		// 可変部分の上
		var boxUpper = new UILayoutCollisionBox(ul, -10, -10, 540+ 20, 392);
		boxUpper.uiPivot = UIWidget.Pivot.TopLeft;
		var collUpper = uim.CreateCollisionBox(boxUpper, null);
		UIManager.RelateParentChild(m_objRoot, collUpper);
		AddWidgetLayer(WidgetLayer.START, collUpper.GetComponent<UIWidget>());

		// 可変部分の下
		var boxUnder = new UILayoutCollisionBox(ul, -10, 794, 540+ 20, 176);
		boxUnder.uiPivot = UIWidget.Pivot.TopLeft;
		var collUnder = uim.CreateCollisionBox(boxUnder, null);
		UIManager.RelateParentChild(m_objRoot, collUnder);
		AddWidgetLayer(WidgetLayer.START, collUnder.GetComponent<UIWidget>());

		// 可変部分のベース
		var slotUnderUILayoutSprite = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_slot", 270, 894, 540, 200);
		slotUnderUILayoutSprite.uiAtlas = UIManager.Instance.UICommonAtlas;
		var slotUnderSprite = uim.CreateActiveSprite(slotUnderUILayoutSprite, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(m_objRoot, slotUnderSprite);
		AddWidgetLayer(WidgetLayer.START, slotUnderSprite.GetComponent<UIWidget>());
	}

	private void CreateBackButton()
	{
		// Every child widget of the back button, sprites and labels alike, goes into
		// COMMON_UNDER_2.
		var button = CreateBackButton("PushBackButton");
		var widgets = button.GetComponentsInChildren<UIWidget>();
		foreach (var wid in widgets)
		{
			AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, wid);
		}
	}

	private void CreateTitle()
	{
		var title = CreateTitle(SysMsgManager.GetMsg(E_SYS_MSG.CMD_MITAMA_KYOUKAGOUSEI));
		var widgets = title.GetComponentsInChildren<UIWidget>();
		foreach (var wid in widgets)
		{
			AddWidgetLayer(WidgetLayer.START, wid);
		}
	}

	private void CreateSortButton()
	{
		// Sprites and labels go to different layers so that the button text always draws above its
		// background.
		var button = CreateSortButton("PushStrengthSortButton", MitamaSortMenu.SortMenuType.POSSESS);
		var sprites = button.GetComponentsInChildren<UISprite>();
		foreach (var spr in sprites)
		{
			AddWidgetLayer(WidgetLayer.COMMON_UNDER_2, spr);
		}
		var labels = button.GetComponentsInChildren<UILabel>();
		foreach (var lab in labels)
		{
			AddWidgetLayer(WidgetLayer.FONT, lab);
		}
	}

	// レイアウト生成
	protected virtual void CreateLayout()
	{
		// Order matters only for draw order within a layer, since depths follow registration
		// order. SetupPriority must run last because it only assigns depths to widgets that have
		// already been registered.
		CreateCollision();
		CreateBackButton();
		CreateTitle();
		CreateSortButton();

		CreateBase();				// ベース画像作成
		CreateBaseMitamaCard();		// 装備中御霊画像作成
		CreateCost();				// コスト関連作成
		CreateBonus();				// 魂ボーナス関連作成
		CreateMaterialMitamaLabel();// 素材御霊
		CreateMaterialMitamaButton();// 素材御霊ボタン作成
		CreateExpLabel();			// 経験値関連作成
		CreateExpBar();				// 経験値バー作成
		CreateArrow();				// 矢印作成
		CreateNextLevelExpLabel();	// 次のレベルまでに必要な経験値
		CreatePassivePropLabel();	// パッシブ効果発生確率
		CreatGetExpLabel();			// 獲得経験値
		// 所持数
		var possessNumObjects = CreatePossessNum();
		foreach (var spr in possessNumObjects.GetComponentsInChildren<UISprite>())
		{
			AddWidgetLayer(WidgetLayer.MITAMA_UNDER, spr);
		}
		foreach (var label in possessNumObjects.GetComponentsInChildren<UILabel>())
		{
			// Logs each label text of the possession counter while it is registered under FONT.
			Debug.Log(label.text);
			AddWidgetLayer(WidgetLayer.FONT, label);
		}

		CreateNeedHakuLabel();		// 必要白
		CreateResetMaterialButton();// 素材リセットボタン
		CreateCompositeButton();	// 合成ボタン作成
		// デッキ御霊リストを生成
		CreateMitamaList();			// 御霊リストを作成
		CreateCollider();			// 操作不能化コライダー

		SetupPriority();
	}

	/// <summary>
	/// The blocker is placed on LAYER_FOREFRONT. It uses half the image width and height for its
	/// first pair of values and double them for its second. It is not parented to m_objRoot and
	/// starts inactive.
	/// </summary>
	private void CreateCollider()
	{
		UIManager uim = UIManager.Instance;

		int boxW = uim.ImageWidth / 2;
		int boxH = uim.ImageHeight / 2;
		int boxX = uim.ImageWidth * 2;
		int boxY = uim.ImageHeight * 2;

		// コライダー作成
		UILayoutCollisionBox box = new UILayoutCollisionBox(UILayer.LAYER_FOREFRONT, boxW, boxH, boxX, boxY);
		colliderObject = uim.CreateCollisionBox(box, null);
		colliderObject.SetActive(false);
		colliderObject.name = "MitamaStrengthCollisionBox";

		return;
	}

	private void SetupPriority()
	{
		// Depths start at the root widget's depth and rise by one per widget in layer order, with
		// 10 more after each layer. Example: root depth 0 and three widgets in START gives depths
		// 0, 1 and 2, and the next layer starts at 13. An empty layer still adds 10.
		int depth = m_objRoot.GetComponent<UIWidget>().depth;
		for (WidgetLayer i = WidgetLayer.START; i < WidgetLayer.MAX_WIDGET_LAYER; i++)
		{
			for (int j = 0; j < widgetList[(int)i].Count; j++)
			{
				widgetList[(int)i][j].depth = depth;
				depth++;
			}
			depth += 10;
		}
	}

	private int GetBaseMitamaBefCost()
	{
		int cost = 0;
		// Returns 0 when no base is chosen or its data is missing.
		if (m_ulBaseMitamaUID != 0 && m_dataBaseMitama != null)
		{
			cost = m_dataBaseMitama.GetCost();
		}
		return cost;
	}

	/// <summary>
	/// Cost after strengthening, only for base cards of RARITY_3 (silver) or higher. Each material with
	/// the same MitamaID as the base, except the base itself, adds its own reduction plus 1. The
	/// total reduction can never be larger than the rarity value plus 1. Example: base cost 10,
	/// base reduction 1, two matching materials with reduction 0, rarity value 2: reduction 1+1+1 =
	/// 3, limit 3, result 7.
	/// </summary>
	private int GetBaseMitamaAftCost()
	{
		int cost = 0;
		if (m_ulBaseMitamaUID != 0 && m_dataBaseMitama != null)
		{
			// This starts from GetCostBase, while the before value uses GetCost. IsDispCost can
			// therefore show the cost panel with no materials chosen, whenever those two values
			// differ.
			cost = m_dataBaseMitama.GetCostBase();

			if ((int)m_dataBaseMitama.GetRarity() >= (int)Rarity.RARITY_3)
			{
				// 特別コスト軽減
				int minus = m_dataBaseMitama.GetCostMinus();

				int maxRarityPlus1 = (int)m_dataBaseMitama.GetRarity() + 1;

				// 自分自身はノーカウント
				for (int i = 0; i < m_ulMaterialUIDs.Length; i++)
				{
					VMitama matM = MitamaUtil.GetDataFromUID(m_ulMaterialUIDs[i]);

					if (matM == null)
					{
						continue;
					}

					// A material with the base's own unique ID is skipped, so the base never
					// counts toward its own reduction.
					if (matM.MitamaUniqID == m_dataBaseMitama.MitamaUniqID)
					{
						continue;
					}

					if (m_dataBaseMitama.MitamaID == matM.MitamaID)
					{
						minus += matM.GetCostMinus() + 1;
					}
				}

				// レア度+1以上にならない
				minus = Mathf.Min(minus, maxRarityPlus1);
				cost -= minus;
			}
		}
		return cost;
	}

	/// <summary>
	/// Builds the cost panel: a background sprite, the before value with a left pivot, an arrow,
	/// and the after value with a right pivot. The background center is -2 + 66 = 64 by 154 + 28 =
	/// 182. The labels and the arrow are children of costObjectRoot, so one SetActive call shows or
	/// hides the whole panel.
	/// </summary>
	private void CreateCost()
	{
		UILayer ul = UILayer.LAYER_MIDDLE;

		int fontSize = 20;
		// コスト背景
		{
			string str = "mtm_prt_cost";
			int offsetX = (int)POS.COST_X;
			int offsetY = (int)POS.COST_Y;
			int width = (int)POS.COST_W;
			int height = (int)POS.COST_H;

			UILayoutSprite cost = new UILayoutSprite(ul, str, offsetX + width/2, offsetY + height/2, width, height, false);
			costObjectRoot = UIManager.Instance.CreateSprite(cost, null, UISprite.Type.Simple);
			AddWidgetLayer(WidgetLayer.MITAMA_TOP_1, costObjectRoot.GetComponent<UISprite>());
			UIManager.RelateParentChild(m_objRoot, costObjectRoot);
		}

		// コスト数値（変化前）
		{
			int x = (int)POS.COST_BEF_NUM_X;
			int y = (int)POS.COST_BEF_NUM_Y;
			int beforeCost = GetBaseMitamaBefCost();

			UILayoutLabel layout = new UILayoutLabel(
				ul,
				beforeCost.ToString(),
				fontSize,
				x, y,
				UILabelEffect.OUTLINE, Color.black );
			layout.uiPivot = UIWidget.Pivot.Left;

			var num = UIManager.Instance.CreateLabel(layout, null);
			num.name = "MitamaCostBefore";
			UIManager.RelateParentChild(costObjectRoot, num);
			baseMitamaBefCost = num.GetComponent<UILabel>();
			baseMitamaBefCost.color = Color.white;

			AddWidgetLayer(WidgetLayer.FONT, num.GetComponent<UILabel>());
		}

		// コスト矢印
		{
			int x = (int)POS.COST_ARROW_X;
			int y = (int)POS.COST_ARROW_Y;
			int w = (int)POS.COST_ARROW_W;
			int h = (int)POS.COST_ARROW_H;
			string str = "com_prt_growth";

			UILayoutSprite arrow = new UILayoutSprite(ul, str, x+w/2, y+h/2, w, h, false);
			arrow.uiAtlas = UIManager.Instance.UICommonAtlas;

			var arr = UIManager.Instance.CreateSprite(arrow, null, UISprite.Type.Simple);
			UIManager.RelateParentChild(costObjectRoot, arr);

			AddWidgetLayer(WidgetLayer.COMMON_TOP, arr.GetComponent<UISprite>());
		}

		// コスト数値（変化後）
		{
			int x = (int)POS.COST_AFT_NUM_X;
			int y = (int)POS.COST_AFT_NUM_Y;
			int afterCost = GetBaseMitamaAftCost();

			UILayoutLabel layout = new UILayoutLabel(
				ul,
				afterCost.ToString(),
				fontSize,
				x, y,
				UILabelEffect.OUTLINE, UIManager.GetColorFromRGB( 255, 0, 0) );
			layout.uiPivot = UIWidget.Pivot.Right;

			var num = UIManager.Instance.CreateLabel(layout, null);
			num.name = "MitamaCostAfter";
			UIManager.RelateParentChild( costObjectRoot, num);
			baseMitamaAftCost = num.GetComponent<UILabel>();
			baseMitamaAftCost.color = UIManager.GetColorFromRGB(255, 220, 220);

			AddWidgetLayer(WidgetLayer.FONT, num.GetComponent<UILabel>());
		}
		// 表示ON/OFF
		costObjectRoot.SetActive(IsDispCost());
	}

	/// <summary>
	/// True only when the before and after costs differ. UpdateBonusSprite uses the same test to
	/// decide whether the bonus board pulses.
	/// </summary>
	private bool IsDispCost()
	{
		int beforeCost = GetBaseMitamaBefCost();
		int afterCost = GetBaseMitamaAftCost();

		return beforeCost != afterCost;
	}

	/// <summary>
	/// Shows the campaign board only when some campaign entry targets CAT_COMPOSITION. The loop
	/// does not stop at the first match, so the parameter of the last matching entry is used. With
	/// no match, bonusBaseSprite stays null and UpdateBonusSprite does nothing.
	/// </summary>
	private void CreateBonus()
	{
		VMitamaData vMitamaData = DataManager.GetVMitama();

		bool isDisp = false;
		int	campaignNum		= vMitamaData.NUM;
		ushort campaignParam	= 0;
		for (int i = 0; i < campaignNum ; i++)
		{
			CampaignTarget campaignTarget = vMitamaData.GetCampaignTarget(i);
			switch( campaignTarget )
			{
				case CampaignTarget.CAT_COMPOSITION:
					isDisp = true;
					campaignParam = vMitamaData.GetCampaignParam(i);
					Debug.Log("合成キャンペーン中");
					break;
				default:
					break;
			}
		}

		if(isDisp)
		{
			UILayer ul = UILayer.LAYER_MIDDLE;
			GameObject obj = null;
			{
				string str = "mtm_prt_success_00";
				int offsetX = (int)POS.BONUS_X;
				int offsetY = (int)POS.BONUS_Y;
				int width = (int)POS.BONUS_W;
				int height = (int)POS.BONUS_H;

				UILayoutSprite bonus = new UILayoutSprite(ul, str, offsetX + width/2, offsetY + height/2, width, height, false);
				obj = UIManager.Instance.CreateSprite(bonus, null, UISprite.Type.Simple);
				AddWidgetLayer(WidgetLayer.MITAMA_TOP_3, obj.GetComponent<UISprite>());
				bonusBaseSprite = obj.GetComponent<UISprite>();
				UIManager.RelateParentChild(m_objRoot, obj);
			}
			// The three sprites below use entries 0, 1 and 2 of this array, so the lookup must
			// return at least three names.
			string[] stillNames = MitamaUtil.GetMitamaCampaignStillName(campaignParam);

			// ...分 -> 「合」１　「合」２　「合」３
			{
				int x = (int)POS.BONUS_DIV_X;
				int y = (int)POS.BONUS_DIV_Y;
				int w = (int)POS.BONUS_DIV_W;
				int h = (int)POS.BONUS_DIV_H;

				UILayoutSprite div = new UILayoutSprite(ul, stillNames[0], x+w/2, y+h/2, w, h, false);
				var divObj = UIManager.Instance.CreateSprite(div, null, UISprite.Type.Simple);
				UIManager.RelateParentChild( obj, divObj);

				AddWidgetLayer(WidgetLayer.MITAMA_TOP_4, divObj.GetComponent<UISprite>());
			}
			// 商人 -> 「商」商　「商」商　「　」商
			{
				int x = (int)POS.BONUS_CMM_X;
				int y = (int)POS.BONUS_CMM_Y;
				int w = (int)POS.BONUS_CMM_W;
				int h = (int)POS.BONUS_CMM_H;

				UILayoutSprite div = new UILayoutSprite(ul, stillNames[1], x+w/2, y+h/2, w, h, false);
				var divObj = UIManager.Instance.CreateSprite(div, null, UISprite.Type.Simple);
				UIManager.RelateParentChild( obj, divObj);

				AddWidgetLayer(WidgetLayer.MITAMA_TOP_4, divObj.GetComponent<UISprite>());
			}
			// タンク -> 「タ」タ　「　」タ　「　」商
			{
				int x = (int)POS.BONUS_FLT_X;
				int y = (int)POS.BONUS_FLT_Y;
				int w = (int)POS.BONUS_FLT_W;
				int h = (int)POS.BONUS_FLT_H;

				UILayoutSprite div = new UILayoutSprite(ul, stillNames[2], x+w/2, y+h/2, w, h, false);
				var divObj = UIManager.Instance.CreateSprite(div, null, UISprite.Type.Simple);
				UIManager.RelateParentChild( obj, divObj);

				AddWidgetLayer(WidgetLayer.MITAMA_TOP_4, divObj.GetComponent<UISprite>());
			}
		}
	}

	private void PushStrengthSortButton()
	{
		// The sort menu component is looked up and configured once, on the first press; later
		// presses reuse it.
		if (sortMenu == null)
		{
			// ソートメニューを取得
			sortMenu = gameObject.GetComponent<MitamaSortMenu>();
			sortMenu.SetMitamaUIBase(this);
			sortMenu.SetMitamaList(mitamaList);
			// 表示メニューの設定
			sortMenu.SetSortMenuType(MitamaSortMenu.SortMenuType.POSSESS);
		}

		// 閉じるボタンのコールバックを変更
		var xbInter = backButton.gameObject.GetComponent<UIButtonInteract>();
		string strTap1 = xbInter.LongTapFunctionName;
		var xbTarget = xbInter.TargetObject;
		xbInter.SetMessage(xbTarget, "PushSortBackButton", strTap1);
		// ソートボタンのコールバックを変更
		var sortInter = sortButton.gameObject.GetComponent<UIButtonInteract>();
		string strTap2 = sortInter.LongTapFunctionName;
		var sortTarget = sortInter.TargetObject;
		sortInter.SetMessage(sortTarget, "PushSortBackButton", strTap2);

		// メニューオープンする
		sortMenu.OnOpen(PushSortBackButton, MenuBase.ANIME.SLIDE2L);
	}

	/// <summary>
	/// Points the two buttons back at the callbacks the base class keeps in backButtonCallbackFunc
	/// and sortButtonCallbackFunc. It relies on sortMenu, which is only set by
	/// PushStrengthSortButton.
	/// </summary>
	private void PushSortBackButton()
	{
		// 閉じるボタンのコールバックを戻す
		var xbInter = backButton.gameObject.GetComponent<UIButtonInteract>();
		string strTap1 = xbInter.LongTapFunctionName;
		var xbTarget = xbInter.TargetObject;
		xbInter.SetMessage(xbTarget, this.backButtonCallbackFunc, strTap1);
		// ソートボタンのコールバックを戻す
		var sortInter = sortButton.gameObject.GetComponent<UIButtonInteract>();
		string strTap2 = sortInter.LongTapFunctionName;
		var sortTarget = sortInter.TargetObject;
		sortInter.SetMessage(sortTarget, this.sortButtonCallbackFunc, strTap2);

		// メニュー閉じる
		sortMenu.OnClose(MenuBase.ANIME.SLIDE2R, "CloseAnimeEnd");
	}

	private void CreateResetMaterialButton()
	{
		string str = SysMsgManager.GetMsg(E_SYS_MSG.BTN_MITAMA_SOZAIALLOFF);
		// The rectangle is given by its center: 138 + 100 = 238 and 800 + 32 = 832, with size 200
		// by 64.
		RECTS16 rect_post = new RECTS16((short)((int)POS.RESET_BUTTON_X + (int)POS.RESET_BUTTON_W/2), (short)((int)POS.RESET_BUTTON_Y + (int)POS.RESET_BUTTON_H/2), (short)POS.RESET_BUTTON_W, (short)POS.RESET_BUTTON_H);
		GameObject post = CreateStringButton(str, rect_post, "ResetMaterials");

		detachButton = post.GetComponent<UIButton>();
		// At creation the reset button is greyed and disabled when all slots are empty;
		// UpdateButton keeps it in step later.
		if(IsMaterialEmpty())
		{
			SetDisableColor(post);
			detachButton.isEnabled = false;
		}

		var sprites = post.GetComponentsInChildren<UISprite>();
		foreach (var spr in sprites)
		{
			AddWidgetLayer(WidgetLayer.COMMON_TOP, spr);
		}
		var labels = post.GetComponentsInChildren<UILabel>();
		foreach (var lab in labels)
		{
			AddWidgetLayer(WidgetLayer.FONT, lab);
		}
	}

	private void ResetMaterials()
	{
		// Empties all five slots, reapplies the list rules that match the base state, and then
		// refreshes the whole layout.
		for(int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			m_ulMaterialUIDs[i] = 0;
		}

		if(m_ulBaseMitamaUID == 0)
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncBaseSelect);
		}
		else
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncMaterialSelect);
		}

		UpdateLayout();
	}

	// カード画像用アトラス作成
	private void CreateMitamaCardAtals()
	{
		// With no base, any loaded card atlas is destroyed and its texture unloaded, and the card
		// shows the empty frame without an era icon. With a base, an unchanged UID returns early.
		// Otherwise the old atlas is released, the new still is loaded asynchronously, and input
		// notifications are blocked until ChangeCardStill runs.
		if(m_ulBaseMitamaUID == 0)
		{
			// すでに作ってあったであろうアトラスを削除
			if(m_atlasMitamaBase != null)
			{
				UnityEngine.Object.Destroy(m_atlasMitamaBase.gameObject);
				ResourceManager.Instance.UnloadAssets(cardStillName);
			}
			// ベース御霊探し中はカード画像は外
			baseMitamaSprite.atlas = UIManager.Instance.UISceneAtlas;
			baseMitamaSprite.spriteName = "mtm_prt_mitama_fr_sq";
			UIManager.Instance.ChangeButtonSprite("mtm_prt_mitama_fr_sq", baseMitamaButton);
			baseMitamaButtonInfo.Init(0,0);
			baseMitamaEraSprite.gameObject.SetActive(false);
		}
		else
		{
			// 変化がないのでアトラス作成に行かないようにする
			if (m_ulBaseMitamaUID == m_ulPreBaseMitamaUID)
			{
				return;
			}
			if(m_atlasMitamaBase != null)
			{
				UnityEngine.Object.Destroy(m_atlasMitamaBase.gameObject);
				ResourceManager.Instance.UnloadAssets(cardStillName);
			}

			cardStillName = MitamaUtil.GetMitamaCard_S_FileName(m_dataBaseMitama.MitamaID);
			AtlasManager.Instance.RequestResourceLoadAsync(cardStillName, AtlasManager.ResourceType.TEXTURE, ChangeCardStill);
			ResourceManager.Instance.StartLoad();
			UIManager.SetEventNotification(false);

			// Until the load callback swaps in the real card, the frame sprite is shown fully
			// opaque, and the button info and era icon already describe the new base.
			baseMitamaSprite.atlas = UIManager.Instance.UISceneAtlas;
			baseMitamaSprite.spriteName = "mtm_prt_mitama_fr_sq";
			baseMitamaSprite.alpha = 1.0f;
			baseMitamaButtonInfo.Init((int)m_dataBaseMitama.MitamaID, 0, m_ulBaseMitamaUID);
			baseMitamaEraSprite.spriteName = MitamaUtil.GetDivisionSpriteName(m_dataBaseMitama.MitamaID);
			baseMitamaEraSprite.gameObject.SetActive(true);
		}
	}

	private void CreateMitamaList()
	{
		// 御霊リストを取得
		RECTS16 rect = new RECTS16();
		rect.x = (short)POS.STOCK_MITAMA_LIST_X;
		rect.y = (short)POS.STOCK_MITAMA_LIST_Y;
		rect.w = (short)POS.STOCK_MITAMA_LIST_W;
		rect.h = (short)POS.STOCK_MITAMA_LIST_H;

		var command = gameObject.GetComponent<MitamaCommand>();
		mitamaList = command.mitamaList;
		mitamaList.SetEnable(true);
		mitamaList.ChangeCallback(gameObject, "PushListMitama", "ShowMitamaInfo");
		mitamaList.ChangeDispRect(rect, (int)POS.STOCK_MITAMA_LINE_NUM);
		mitamaList.ChangeType(MitamaList.Type.POSSESS);
		// The same callbacks are applied again after ChangeType, so the tap and long-tap handlers
		// are in place for the new list type.
		mitamaList.ChangeCallback(gameObject, "PushListMitama", "ShowMitamaInfo");
		if(m_ulBaseMitamaUID == 0)
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncBaseSelect);
		}
		else
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncMaterialSelect);
		}
	}

	// ベース画像を作成
	void CreateBase()
	{
		var ul = UILayer.LAYER_MIDDLE;

		// 金色番後ろの箱
		{
			// The background box is centered at 270 by 154 + 114 = 268 and spans the full 540
			// width.
			RECTS16  rc = new RECTS16((short)((int)POS.BASE_WIN_X + (int)POS.BASE_WIN_W/2), (short)((int)POS.BASE_WIN_Y + (int)POS.BASE_WIN_H/2), (short)POS.BASE_WIN_W, (short)POS.BASE_WIN_H);
			var frame = new UILayoutSprite(ul, "com_win_hanyou_slot", rc, true);
			var baseSlot = UIManager.Instance.CreateSprite(frame, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(m_objRoot, baseSlot, true);
			AddWidgetLayer(WidgetLayer.START, baseSlot.GetComponent<UISprite>());
		}
	}

	protected void CreateBaseMitamaCard()
	{
		UILayer ul = UILayer.LAYER_MIDDLE;

		// 装備中御霊の枠
		{
			RECTS16  rc = new RECTS16((short)((int)POS.MITAMA_FRAME_X + (int)POS.MITAMA_FRAME_W/2), (short)((int)POS.MITAMA_FRAME_Y + (int)POS.MITAMA_FRAME_H/2), (short)POS.MITAMA_FRAME_W, (short)POS.MITAMA_FRAME_H);
			var bmFrame = new UILayoutSprite(ul, "mtm_prt_mitama_fr_sq", rc, false);
			var frame = UIManager.Instance.CreateSprite(bmFrame, null, UISprite.Type.Simple);
			frame.name = "MitamaCardFrame";
			UIManager.RelateParentChild(m_objRoot, frame, true);

			AddWidgetLayer(WidgetLayer.MITAMA_UNDER, frame.GetComponent<UISprite>());
		}

		// 装備中御霊のラベル
		{
			RECTS16  rc = new RECTS16((short)((int)POS.MITAMA_X + (int)POS.MITAMA_W/2), (short)((int)POS.MITAMA_Y + (int)POS.MITAMA_H/2), (short)POS.MITAMA_W, (short)POS.MITAMA_H);
			int posX = (int)POS.BASE_MITAMA_STRING_X;
			int posY = (int)POS.BASE_MITAMA_STRING_Y;
			string str = SysMsgManager.GetMsg(E_SYS_MSG.BASE_MITAMA);

			int fontSize = 18;

			UILayoutLabel layout = new UILayoutLabel(
				ul,
				str,
				fontSize,
				posX, posY,
				UILabelEffect.OUTLINE, Color.black
			);
			layout.uiPivot = UIWidget.Pivot.Center;

			var label = UIManager.Instance.CreateLabel(layout, null);
			UIManager.RelateParentChild(m_objRoot, label, true);
			var beforeString = label.GetComponent<UILabel>();
			beforeString.color = UIManager.GetColorFromRGB(255, 192, 0);
			AddWidgetLayer(WidgetLayer.START, beforeString);


			// The base card is a button: a tap calls PushStrengthBaseMitama and a long tap calls
			// ShowMitamaInfo.
			var b = new UILayoutButton(ul, "mtm_prt_mitama_fr_sq", gameObject, "PushStrengthBaseMitama", rc, false, E_SE.COMMON_END, "ShowMitamaInfo");
			var bm = UIManager.Instance.CreateButton(b, null, UISprite.Type.Simple);

			UIManager.RelateParentChild(m_objRoot, bm, true);

			baseMitamaSprite = bm.GetComponentInChildren<UISprite>();
			// The card sprite starts fully transparent; CreateMitamaCardAtals sets it back to
			// opaque when a base is chosen.
			baseMitamaSprite.alpha = 0.0f;
			
			baseMitamaButtonInfo = bm.AddComponent<MitamaButtonInfo>();
			baseMitamaButtonInfo.Init(0, 0);
			// When the screen opens with a base, its still is requested here. Notifications stay
			// blocked until ChangeCardStill runs.
			if(m_ulBaseMitamaUID != 0)
			{
				cardStillName = MitamaUtil.GetMitamaCard_S_FileName(m_dataBaseMitama.MitamaID);
				AtlasManager.Instance.RequestResourceLoadAsync(cardStillName, AtlasManager.ResourceType.TEXTURE, ChangeCardStill);
				ResourceManager.Instance.StartLoad();
				UIManager.SetEventNotification(false);
			}

			baseMitamaButton = bm.GetComponent<UIButton>();

			// for BlinkSprite
			var sprite = bm.GetComponentInChildren<UISprite>();

			// The base card is the first blink candidate and starts blinking at once;
			// SetupBlinkSprite later moves the blink.
			blinkSpriteCandidate[(int)BLINK_SPRITE_NUMBER.BASE] = sprite;

			SetBlinkSprite(sprite);

			AddWidgetLayer(WidgetLayer.MITAMA_STILL, baseMitamaSprite);


			// ボタンの大きさが変わっているのでスケールを削除
			UIButtonScale bscale = bm.GetComponent<UIButtonScale>();
			Destroy(bscale);
		}
		// 時代
		{
			// RECTS16 holds the top-left corner here, and the sprite center is computed from it: 9
			// + 22 = 31 by 312 + 21 = 333.
			RECTS16  rc = new RECTS16((short)POS.MITAMA_ERA_X, (short)POS.MITAMA_ERA_Y, (short)POS.MITAMA_ERA_W, (short)POS.MITAMA_ERA_H);
			int mid = MitamaUtil.ConvMitamaUIDToMitamaID(m_ulBaseMitamaUID);
			string str = MitamaUtil.GetDivisionSpriteName(mid);

			UILayoutSprite sprite = new UILayoutSprite(ul, str, rc.x + rc.w/2, rc.y + rc.h/2, rc.w, rc.h, false);
			sprite.uiAtlas = UIManager.Instance.UICommonAtlas;
			var bmSprite = UIManager.Instance.CreateSprite(sprite, null, UISprite.Type.Simple);
			bmSprite.name = "EraSprite";
			UIManager.RelateParentChild(m_objRoot, bmSprite);

			baseMitamaEraSprite = bmSprite.GetComponent<UISprite>();
			AddWidgetLayer(WidgetLayer.COMMON_TOP, baseMitamaEraSprite.GetComponent<UISprite>());
			bmSprite.SetActive(!(m_ulBaseMitamaUID == 0));
		}	
	}

	private void ChangeCardStill()
	{
		// Notifications are re-enabled first, which undoes the block set when the load was
		// requested.
		UIManager.SetEventNotification(true);
		// すでに作ってあったであろうアトラスを削除
		if(m_atlasMitamaBase != null)
		{
			UnityEngine.Object.Destroy(m_atlasMitamaBase.gameObject);
		}
		// The small atlas is built from the base's MitamaID alone, so m_dataBaseMitama must still
		// be set when this callback fires.
		int[] mitamaIDs	= { m_dataBaseMitama.MitamaID };
		m_atlasMitamaBase = AtlasManager.Instance.CreateMitamaCardSmallAtlas(mitamaIDs);

		baseMitamaSprite.atlas = m_atlasMitamaBase;
		baseMitamaSprite.spriteName = MitamaUtil.GetMitamaCard_S_FileName(m_dataBaseMitama.MitamaID);
		UIManager.Instance.ChangeButtonSprite(baseMitamaSprite.spriteName, baseMitamaButton);
	}

	protected void PushStrengthBaseMitama(GameObject obj)
	{
		// Tapping the base card clears only the UID. m_dataBaseMitama, m_ulPreBaseMitamaUID and
		// the material slots are kept, and because the UID is now 0 the list gets base-selection
		// rules and the card shows the empty frame.
		m_ulBaseMitamaUID = 0;
		if(m_ulBaseMitamaUID == 0)
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncBaseSelect);
		}
		else
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncMaterialSelect);
		}
		CreateMitamaCardAtals();
		UpdateLayout();
	}

	// 経験値関連作成
	protected void CreateExpLabel()
	{
		// A single POINTS16 value is reused for both level labels. The next and maximum level
		// labels are hidden when no base is set, and UpdateLabel toggles all of them later.
		POINTS16        layout;
		int fontSize = 20;

		UILayer ul = UILayer.LAYER_MIDDLE;
		
		// レベルを表示するスロット
		{
			RECTS16  rc = new RECTS16((short)((int)POS.LEVEL_BASE_X + (int)POS.LEVEL_BASE_W/2), (short)((int)POS.LEVEL_BASE_Y + (int)POS.LEVEL_BASE_H/2), (short)POS.LEVEL_BASE_W, (short)POS.LEVEL_BASE_H);
			var lvSlotUILayoutSprite = new UILayoutSprite(ul, "com_win_hanyou_line", rc, true);
			var lvSlotSprite = UIManager.Instance.CreateSprite(lvSlotUILayoutSprite, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(m_objRoot, lvSlotSprite);
			AddWidgetLayer(WidgetLayer.START, lvSlotSprite.GetComponent<UISprite>());
		}
		// 現在レベル
		{
			layout.x = (short)POS.LEVEL_LABEL_X;
			layout.y = (short)POS.LEVEL_LABEL_Y;
			string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_LV);
			var typeGo = CreateStringLabel(str, layout, UIManager.GetColorFromRGB(230, 224, 188),
			                UIWidget.Pivot.Left, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			AddWidgetLayer(WidgetLayer.FONT, typeGo.GetComponent<UILabel>());

			layout.x = (short)POS.LEVEL_NUM_X;
			layout.y = (short)POS.LEVEL_NUM_Y;
			string lvStr = MitamaUtil.GetLevelNumString(m_dataBaseMitama);
			var lvGo = CreateStringLabel(lvStr, layout, Color.white,
			                UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			nowLevelLabel = lvGo.GetComponent<UILabel>();
			AddWidgetLayer(WidgetLayer.FONT, nowLevelLabel);
		}
		// 合成後のレベル
		{
			int x = 0;
			int y = 0;
			{
				x = (int)POS.LEVEL_ARROW_X;
				y = (int)POS.LEVEL_ARROW_Y;
				int w = (int)POS.LEVEL_ARROW_W;
				int h = (int)POS.LEVEL_ARROW_H;
				string str = "com_prt_growth";
				UILayoutSprite arrow = new UILayoutSprite(ul, str, x+w/2, y+h/2, w, h, true);
				var arr = UIManager.Instance.CreateSprite(arrow, null, UISprite.Type.Sliced);
				UIManager.RelateParentChild(m_objRoot, arr);
				AddWidgetLayer(WidgetLayer.COMMON_TOP, arr.GetComponent<UISprite>());
			}
			
			x = (int)POS.AFTER_LEVEL_X;
			y = (int)POS.AFTER_LEVEL_Y;
			string str2 = GetNextLevelString();
			UILayoutLabel layout2 = new UILayoutLabel(
				ul,
				str2,
				fontSize,
				x, y,
				UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(255, 0, 0)
				);
			layout2.uiPivot = UIWidget.Pivot.Left;

			var leo = UIManager.Instance.CreateLabel(layout2, null);			
			nextLevelLabel = leo.GetComponent<UILabel>();
			UIManager.RelateParentChild(m_objRoot, leo);
			nextLevelLabel.gameObject.SetActive(m_ulBaseMitamaUID == 0 ? false : true);
			nextLevelLabel.color = UIManager.GetColorFromRGB(255, 220, 220);

			AddWidgetLayer(WidgetLayer.FONT, nextLevelLabel);
		}
		{
			int x = (int)POS.MAX_LEVEL_X;
			int y = (int)POS.MAX_LEVEL_Y;

			string str = GetMaxLevelString();
			UILayoutLabel layout3 = new UILayoutLabel(
				ul,
				str,
				fontSize,
				x, y,
				UILabelEffect.OUTLINE, Color.black
				);
			layout3.uiPivot = UIWidget.Pivot.Right;

			var leo = UIManager.Instance.CreateLabel(layout3, null);			
			maxLevelLabel = leo.GetComponent<UILabel>();
			UIManager.RelateParentChild(m_objRoot, leo);
			maxLevelLabel.gameObject.SetActive(m_ulBaseMitamaUID == 0 ? false : true);
			maxLevelLabel.color = Color.white;

			AddWidgetLayer(WidgetLayer.FONT, maxLevelLabel);
		}
	}
	// 経験値ゲージ作成
	protected void CreateExpBar()
	{
		string bgStr = "com_bar_exp";
		string frStr = "com_bar_exp_fr";

		// The bar is centered at 362 + 80 = 442 by 173 + 6 = 179, and is 160 by 12.
		int centerX = (int)POS.EXP_BAR_X + (int)POS.EXP_BAR_W/2;
		int centerY = (int)POS.EXP_BAR_Y + (int)POS.EXP_BAR_H/2;
		int scaleX = (int)POS.EXP_BAR_W;
		int scaleY = (int)POS.EXP_BAR_H;

		var eb = new UILayoutExperienceBar(UILayer.LAYER_MIDDLE, bgStr, frStr, bgStr, centerX, centerY, scaleX, scaleY);
		eb.uiAtlas = UIManager.Instance.UICommonAtlas;
		var guage = UIManager.Instance.CreateExperienceBar(eb, null, UISprite.Type.Simple);
		UIManager.RelateParentChild(m_objRoot, guage);

		experienceBar = guage.GetComponent<UIExperienceBar>();
		experienceBar.gameObject.SetActive(m_ulBaseMitamaUID == 0 ? false : true);

		var sprites = guage.GetComponentsInChildren<UISprite>();
		foreach (var spr in sprites)
		{
			AddWidgetLayer(WidgetLayer.COMMON_TOP, spr);
		}
	}
	// 次のレベルまでの経験値ラベル作成
	protected void CreateNextLevelExpLabel()
	{
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line",
			(int)POS.NEXT_LEVEL_LINE_X + (int)POS.NEXT_LEVEL_LINE_W/2, (int)POS.NEXT_LEVEL_LINE_Y + (int)POS.NEXT_LEVEL_LINE_H/2,
			(int)POS.NEXT_LEVEL_LINE_W, (int)POS.NEXT_LEVEL_LINE_H, true);	// サイズ固定
		var go = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(m_objRoot, go);

		AddWidgetLayer(WidgetLayer.START, go.GetComponent<UISprite>());

		int fontSize = 20;	// 項目名
		{
			string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_INFO_REMAIN_EXP);
			POINTS16 pt = new POINTS16((short)POS.NEXT_LEVEL_X, (short)POS.NEXT_LEVEL_Y);

			// This local variable shadows the field of the same name; the field is set in
			// CreateExpLabel.
			var nextLevelLabel = CreateStringLabel(str, pt, UIManager.GetColorFromRGB(230, 224, 188),
			                UIWidget.Pivot.Left, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			AddWidgetLayer(WidgetLayer.FONT, nextLevelLabel.GetComponent<UILabel>());
		}

		{
			// 次のレベルまでの経験値数値
			uint value = (m_ulBaseMitamaUID != 0) ? MitamaUtil.GetNextLevelExp(m_dataBaseMitama) : 0;

			string str = value.ToString();
			POINTS16 pt = new POINTS16((short)POS.NEXT_LEVEL_NUM_X, (short)POS.NEXT_LEVEL_NUM_Y);

			var num = CreateStringLabel(str, pt, Color.white,
			                UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			needExpLabel = num.GetComponent<UILabel>();
			AddWidgetLayer(WidgetLayer.FONT, needExpLabel);
		}
	}
	// パッシブ効果発生確率作成
	protected void CreatePassivePropLabel()
	{
		{
			UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line",
				(int)POS.PASSIVE_PROP_LINE_X + (int)POS.PASSIVE_PROP_LINE_W/2, (int)POS.PASSIVE_PROP_LINE_Y + (int)POS.PASSIVE_PROP_LINE_H/2,
				(int)POS.PASSIVE_PROP_LINE_W, (int)POS.PASSIVE_PROP_LINE_H, true);	// サイズ固定
			var go = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(m_objRoot, go);

			AddWidgetLayer(WidgetLayer.START, go.GetComponent<UISprite>());
		}

		int fontSize = 20;	// 項目名
		{
			string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_PASSIVE_PROBABILITY);
			POINTS16 pt = new POINTS16((short)POS.PASSIVE_PROP_X, (short)POS.PASSIVE_PROP_Y);

			var label = CreateStringLabel(str, pt, UIManager.GetColorFromRGB(230, 224, 188),
			                UIWidget.Pivot.Left, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			AddWidgetLayer(WidgetLayer.FONT, label.GetComponent<UILabel>());
		}

		{
			// At creation the base UID is passed, whereas UpdateLabel later passes the base data's
			// MitamaUniqID.
			string str = MitamaUtil.GetPassiveProp(m_ulBaseMitamaUID, m_ulMaterialUIDs);
			POINTS16 pt = new POINTS16((short)POS.PASSIVE_PROP_NUM_X, (short)POS.PASSIVE_PROP_NUM_Y);

			var num = CreateStringLabel(str, pt, Color.white,
			                UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			passivePropLabel = num.GetComponent<UILabel>();
			AddWidgetLayer(WidgetLayer.FONT, passivePropLabel);
		}
	}

	// 矢印作成
	protected void CreateArrow()
	{
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "mtm_prt_arrow_b",
			(int)POS.GET_EXP_ARROW_X + (int)POS.GET_EXP_ARROW_W/2, (int)POS.GET_EXP_ARROW_Y + (int)POS.GET_EXP_ARROW_H/2,
			(int)POS.GET_EXP_ARROW_W, (int)POS.GET_EXP_ARROW_H, false);
		var go = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(m_objRoot, go);

		AddWidgetLayer(WidgetLayer.MITAMA_UNDER, go.GetComponent<UISprite>());
	}

	// 獲得経験値ラベルのスロット作成
	protected void CreatGetExpLabel()
	{
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line",
			(int)POS.GET_EXP_LINE_X + (int)POS.GET_EXP_LINE_W/2, (int)POS.GET_EXP_LINE_Y + (int)POS.GET_EXP_LINE_H/2,
			(int)POS.GET_EXP_LINE_W, (int)POS.GET_EXP_LINE_H, true);	// サイズ固定
		var go = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(m_objRoot, go);

		AddWidgetLayer(WidgetLayer.START, go.GetComponent<UISprite>());

		int fontSize = 20;	// 項目名
		{
			string str = SysMsgManager.GetMsg(E_SYS_MSG.RESULT_GET_EXP);
			POINTS16 pt = new POINTS16((short)POS.GET_EXP_LABEL_X, (short)POS.GET_EXP_LABEL_Y);

			var label = CreateStringLabel(str, pt, UIManager.GetColorFromRGB(230, 224, 188),
			                UIWidget.Pivot.Left, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			AddWidgetLayer(WidgetLayer.FONT, label.GetComponent<UILabel>());
		}

		{
			// 獲得経験値数値
			uint value = (m_ulBaseMitamaUID != 0) ? MitamaUtil.GetMitamaStrengthExp(m_dataBaseMitama, m_ulMaterialUIDs) : 0;

			string str = value.ToString();
			POINTS16 pt = new POINTS16((short)POS.GET_EXP_X, (short)POS.GET_EXP_Y);

			var num = CreateStringLabel(str, pt, Color.white,
			                UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			getExpLabel = num.GetComponent<UILabel>();
			AddWidgetLayer(WidgetLayer.FONT, getExpLabel);
		}
	}

	protected void CreateMaterialMitamaLabel()
	{
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "mtm_win_leader",
			(int)POS.MATERIAL_MITAMA_BASE_X + (int)POS.MATERIAL_MITAMA_BASE_W/2, (int)POS.MATERIAL_MITAMA_BASE_Y + (int)POS.MATERIAL_MITAMA_BASE_H/2,
			(int)POS.MATERIAL_MITAMA_BASE_W, (int)POS.MATERIAL_MITAMA_BASE_H, false);
		var go = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
		UIManager.RelateParentChild(m_objRoot, go);

		AddWidgetLayer(WidgetLayer.MITAMA_UNDER, go.GetComponent<UISprite>());
	}

	protected void CreateNeedHakuLabel()
	{
		{
			// 「合成御霊レベル」の必要白ラベルのスロット
			UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_win_hanyou_line",
				(int)POS.NEED_HAKU_LINE_X + (int)POS.NEED_HAKU_LINE_W/2, (int)POS.NEED_HAKU_LINE_Y + (int)POS.NEED_HAKU_LINE_H/2,
				(int)POS.NEED_HAKU_LINE_W, (int)POS.NEED_HAKU_LINE_H, true);	// サイズ固定
			var go = UIManager.Instance.CreateSprite(layout, null, UISprite.Type.Sliced);
			UIManager.RelateParentChild(m_objRoot, go);

			AddWidgetLayer(WidgetLayer.START, go.GetComponent<UISprite>());
		}

		int fontSize = 20;	// 項目名
		{
			string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_NEED_HAKU);
			POINTS16 pt = new POINTS16((short)POS.NEED_HAKU_LABEL_X, (short)POS.NEED_HAKU_LABEL_Y);

			var label = CreateStringLabel(str, pt, UIManager.GetColorFromRGB(230, 224, 188),
			                UIWidget.Pivot.Left, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			AddWidgetLayer(WidgetLayer.FONT, label.GetComponent<UILabel>());
		}

		{
			POINTS16 pt = new POINTS16((short)POS.NEED_HAKU_NUM_X, (short)POS.NEED_HAKU_NUM_Y);
			
			// Haku required for the current base level and materials, or 0 without a base.
			// UpdateNeedHakuLabel recolors this value every frame.
			var have = (m_ulBaseMitamaUID != 0) ? MitamaUtil.GetHakuForMitamaStrength(m_dataBaseMitama.MitamaLevel, m_ulMaterialUIDs) : 0;

			var num = CreateStringLabel(have.ToString(), pt, Color.white,
			                UIWidget.Pivot.Right, UILabelEffect.OUTLINE, UIManager.GetColorFromRGB(64, 60, 38), null, fontSize);
			needHakuLabel = num.GetComponent<UILabel>();
			AddWidgetLayer(WidgetLayer.FONT, needHakuLabel);
		}
	}

	// 御霊強化で使用する御霊を選択するボタン
	protected void CreateMaterialMitamaButton()
	{
		RECTS16 rc = new RECTS16();
		rc.x = (short)POS.MITAMA_LIST_X;
		rc.y = (short)POS.MITAMA_LIST_Y;
		rc.w = (short)POS.MITAMA_LIST_W;
		rc.h = (short)POS.MITAMA_LIST_H;

		for (int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			// Slot x centers are 138 + i × 78 + 39, so slot 0 sits at 177 and slot 4 at 489; the y
			// center is fixed at 324. Since there are five slots, i % 5 equals i.
			rc.x	= (short)((int)POS.MITAMA_LIST_X + i%5*(int)POS.MITAMA_LIST_STEP_X + 39);
			rc.y	= (short)(324);
			rc.w	= (short)POS.MITAMA_LIST_W;
			rc.h	= (short)POS.MITAMA_LIST_H;
			GameObject buttonObject;
			if (MitamaUtil.IsValidMitamaUID(m_ulMaterialUIDs[i]))
			{
				var dataMitama = MitamaUtil.GetDataFromUID(m_ulMaterialUIDs[i]);
				buttonObject = CreateMitamaButton((int)dataMitama.MitamaID, (MitamaLevel)dataMitama.MitamaLevel, rc, m_atlasMitamaMaterials,
						"PushStrengthMaterialMitama", UILayer.LAYER_MIDDLE);
			}
			else
			{
				//下地
				buttonObject = CreateEmptyButton(rc, "PushStrengthMaterialMitama", UILayer.LAYER_MIDDLE);
			}
			// The slot index is stored as the object name; PushStrengthMaterialMitama parses it
			// back to find the slot.
			buttonObject.name = i.ToString();

			var sprite = buttonObject.GetComponentInChildren<UISprite>();

			blinkSpriteCandidate[i + 1] = sprite;

			materialMitama[i] = buttonObject.GetComponent<MitamaButton>();
			AddWidgetLayer(WidgetLayer.MITAMA_STILL	, materialMitama[i].MitamaStill);
			AddWidgetLayer(WidgetLayer.COMMON_TOP, materialMitama[i].AttributeSprite);
			AddWidgetLayer(WidgetLayer.COMMON_TOP_2, materialMitama[i].NewAndFavoriteSprite);
			AddWidgetLayer(WidgetLayer.COMMON_TOP_2, materialMitama[i].RaritySprite);
			AddWidgetLayer(WidgetLayer.FONT, materialMitama[i].SortInfoLabel);
			AddWidgetLayer(WidgetLayer.FONT, materialMitama[i].InfoLabel);
		}
	}

	private void PushStrengthMaterialMitama(GameObject obj)
	{
		// Clears only the tapped slot. The other slots keep their positions, so gaps can appear
		// and GetEmptySlot will fill the first gap next.
		int no = int.Parse(obj.name);

		m_ulMaterialUIDs[no] = 0;

		materialMitama[no].UpdateStill(m_ulMaterialUIDs[no], MitamaButton.ListType.INVALID);
		if(m_ulBaseMitamaUID == 0)
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncBaseSelect);
		}
		else
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncMaterialSelect);
		}
		UpdateLayout();
	}

	// ラベル類の更新
	private void UpdateMaterialLabel()
	{
		// Advances the bonus text toggle once every materialMitamaBonusAnimeTime seconds, whatever
		// the frame rate.
		materialMitamaBonusDispTime += Time.deltaTime;
		if(materialMitamaBonusDispTime >= materialMitamaBonusAnimeTime)
		{
			materialMitamaBonusDispTime  = 0.0f;
			materialMitamaBonusLabelIndex = MathUtil.iLoopAdd(materialMitamaBonusLabelIndex, 1, MaxMaterialMitamaBonusLabelIndex);
		}

		// 未選択状態では変化しない
		if( m_ulBaseMitamaUID == 0 )
		{
			for(int i = 0; i < materialMitama.Length; i++)
			{
				materialMitama[i].SetInfoLabelString("", Color.white, MitamaButton.InfoType.LEVEL);
			}
		}
		// ベース画像がある場合同時強化対象は文字表示する
		else
		{
			// Each filled slot is compared with the base. Matching division and attribute shows
			// the alternating pair of messages, a matching division alone shows the same-era text,
			// a matching attribute alone shows the same-attribute text, and anything else shows
			// nothing.
			int baseId = MitamaUtil.ConvMitamaUIDToMitamaID(m_ulBaseMitamaUID);
			Division baseDivision = fixMitamaData.GetDivision(baseId);
			Attribute baseAttribute = fixMitamaData.GetAttribute(baseId);
			for (int i  = 0; i < m_ulMaterialUIDs.Length; i++)
			{
				// Division and attribute are read before the empty check, so for empty slots the
				// table is queried with ID 0.
				int matId = MitamaUtil.ConvMitamaUIDToMitamaID(m_ulMaterialUIDs[i]);
				Division matDivision = fixMitamaData.GetDivision(matId);
				Attribute matAttribute = fixMitamaData.GetAttribute(matId);

				if (matId == 0)
				{
					materialMitama[i].SetInfoLabelString("", Color.white, MitamaButton.InfoType.LEVEL);
					continue;
				}
				if (baseDivision == matDivision && baseAttribute == matAttribute)
				{
					E_SYS_MSG msg = (materialMitamaBonusLabelIndex == 0) ? E_SYS_MSG.MITAMA_KYOUKA_BONUS_DIV_AND_ATTR_1 : E_SYS_MSG.MITAMA_KYOUKA_BONUS_DIV_AND_ATTR_2;
					string str = SysMsgManager.GetMsg(msg);
					materialMitama[i].SetInfoLabelString(str, bonusStringColor, MitamaButton.InfoType.LEVEL);
					continue;
				}
				if (baseDivision == matDivision)
				{
					string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KYOUKA_BONUS_DOUJIDAI);
					materialMitama[i].SetInfoLabelString(str, bonusStringColor, MitamaButton.InfoType.LEVEL);
					continue;
				}
				if (baseAttribute == matAttribute)
				{
					string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KYOUKA_BONUS_DOUZOKUSEI);
					materialMitama[i].SetInfoLabelString(str, bonusStringColor, MitamaButton.InfoType.LEVEL);
					continue;
				}
				materialMitama[i].SetInfoLabelString("", Color.white, MitamaButton.InfoType.LEVEL);
			
			}
		}
	}


	// レイアウトの更新
	private void UpdateLayout()
	{
		// The arrow is hidden first; CheckTutorial(false) near the end can show it again for the
		// next step.
		if(tutorialArrow != null)
		{
			tutorialArrow.SetEnable(false);
		}

		UpdateMaterialSprite();	// 素材御霊画像更新
		UpdateButton();			// ボタン更新
		UpdateLabel();			// ラベル更新
		UpdateGauge();			// ゲージ更新
		UpdatePossessNum();		// 所持数更新
		UpdateCost();			// コスト使用量更新
		UpdatePassivePropLabel();// パッシブ効果発生確率更新

		// Called with false, so the EV_MATERIAL and EV_GOUSEI steps can begin once the selection
		// they wait for is made.
		CheckTutorial(false);

		// Runs last, after the slots are final, so the blink lands on the current first empty
		// slot.
		SetupBlinkSprite();
	}

	void UpdateCost()
	{
		baseMitamaBefCost.text = GetBaseMitamaBefCost().ToString();
		baseMitamaAftCost.text = GetBaseMitamaAftCost().ToString();
		// Repeats the creation-time visibility rule after every change.
		costObjectRoot.SetActive(IsDispCost());
	}

	void UpdatePossessNum()
	{
		var vMitamaData = DataManager.GetVMitama();
		var dataMitamaList = vMitamaData.GetDataList();
		var limit = DataManager.GetVPlayer().MitamaLimit;

		// Shows the owned count over the limit, for example 37/100. The local dataMitamaList
		// shadows the field.
		string strNum = dataMitamaList.Count.ToString() + "/" + limit.ToString();
		mitamaPossessNumLabel.text = strNum;
	}

	private void SetupBlinkSprite()
	{
		// All candidates return to white first, so only the sprite chosen below blinks.
		foreach (var sprite in blinkSpriteCandidate)
		{
			if (sprite != null)
				sprite.color = Color.white;
		}

		if (m_ulBaseMitamaUID == 0)
		{
			var sprite = blinkSpriteCandidate[(int)BLINK_SPRITE_NUMBER.BASE];
			SetBlinkSprite(sprite);
		}
		else
		{
			// Example: with slots 12, 0, 7, 0, 0 the first empty slot is 1, so candidate index 2
			// blinks. When all five are full, nothing blinks.
			int slotNumber = GetEmptySlot();

			if (slotNumber >= 0)
			{
				var sprite = blinkSpriteCandidate[slotNumber + 1];
				SetBlinkSprite(sprite);
			}
			else
			{
				//空いていないので、点滅はしない
				ResetBlinkSprite();
			}
		}
	}

	private void UpdateLabel()
	{
		// Without a base, every number shows 0 and the level labels and exp bar are hidden.
		if( m_ulBaseMitamaUID == 0 )
		{
			int have = 0;
			needHakuLabel.text = have.ToString();
			int get = 0;
			getExpLabel.text = get.ToString();
			uint next = 0;
			needExpLabel.text = next.ToString();

			uint set = 0;
			passivePropLabel.text = set.ToString();


			nowLevelLabel.gameObject.SetActive(false);
			nextLevelLabel.gameObject.SetActive(false);
			maxLevelLabel.gameObject.SetActive(false);
			experienceBar.gameObject.SetActive(false);

			Debug.Log(string.Format("base is invalid UniqID"));
		}
		else
		{

			int have = MitamaUtil.GetHakuForMitamaStrength(m_dataBaseMitama.MitamaLevel, m_ulMaterialUIDs);
			needHakuLabel.text = have.ToString();

			uint get = MitamaUtil.GetMitamaStrengthExp(m_dataBaseMitama, m_ulMaterialUIDs);
			getExpLabel.text = get.ToString();

			uint next = MitamaUtil.GetNextLevelExp(m_dataBaseMitama);
			needExpLabel.text = next.ToString();

			passivePropLabel.text = MitamaUtil.GetPassiveProp(m_dataBaseMitama.MitamaUniqID, m_ulMaterialUIDs);

			nowLevelLabel.gameObject.SetActive(true);
			nowLevelLabel.text = MitamaUtil.GetLevelNumString(m_dataBaseMitama);

			nextLevelLabel.gameObject.SetActive(true);
			nextLevelLabel.text = GetNextLevelString();

			maxLevelLabel.gameObject.SetActive(true);
			maxLevelLabel.text = GetMaxLevelString();

			experienceBar.gameObject.SetActive(true);
			int baseLevel = m_dataBaseMitama.MitamaLevel;
			// Below the level cap, the bar spans only the current level. For example, if level 4
			// needs 1000 total exp and level 5 needs 1500, the bar's maximum is 500, and the
			// preview exp is added on top.
			if( baseLevel < m_dataBaseMitama.GetLevelMax() )
			{
				uint maxExp = VMitama.GetLevelExperience( baseLevel + 1 ) - VMitama.GetLevelExperience( baseLevel );
				// At level 0 the base experience is used instead of GetExperience.
				uint nowExp = (baseLevel == 0) ? m_dataBaseMitama.GetExperienceBase() : m_dataBaseMitama.GetExperience();

				experienceBar.SetNowExperience( (int)nowExp, (int)(maxExp) );
				experienceBar.SetAddExp( (int)get );
			}
			else
			{
				// At the level cap the bar is shown full at 1 of 1, with no added exp.
				experienceBar.SetNowExperience( 1, 1 );
				experienceBar.SetAddExp( 0 );
			}
		}
	}
	private string GetMaxLevelString()
	{
		string str = string.Empty;
		if (m_ulBaseMitamaUID != 0)
		{
			int mid = MitamaUtil.ConvMitamaUIDToMitamaID(m_ulBaseMitamaUID);
			int maxLevel = fixMitamaData.GetLevelMax(mid);
			// {0,2} right-aligns the level text in two characters, so a level string of 5 becomes
			// "/  5".
			str = string.Format("/ {0,2}", MitamaUtil.GetLevelString((MitamaLevel)maxLevel));
		}
		return str;
	}
	private string GetNextLevelString()
	{
		string str = string.Empty;
		if (m_ulBaseMitamaUID != 0)
		{
			// The level the base would reach after gaining the preview exp, with a trailing space.
			uint exp = MitamaUtil.GetMitamaStrengthExp(m_dataBaseMitama, m_ulMaterialUIDs);
			int level = m_dataBaseMitama.CalcLevel(exp);
			str = string.Format("{0,2} ", MitamaUtil.GetLevelString((MitamaLevel)level));
		}
		return str;
	}
	// ゲージの更新
	private void UpdateGauge()
	{

	}
	// 素材御霊の画像更新
	private void UpdateMaterialSprite()
	{
		// Each slot gets its still redrawn and, if its button has a MitamaButtonInfo, the ID,
		// level and UID of the slot, or zeros when it is empty.
		for(int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			materialMitama[i].SetMitamaAtlas(m_atlasMitamaMaterials);
			materialMitama[i].UpdateStill(m_ulMaterialUIDs[i], MitamaButton.ListType.INVALID);
			var info = materialMitama[i].gameObject.GetComponent<MitamaButtonInfo>();
			if(info != null)
			{
				var mData = MitamaUtil.GetDataFromUID(m_ulMaterialUIDs[i]);
				int mID = 0;
				int lv = 0;
				ulong uid = 0;
				if (mData != null)
				{
					mID = mData.MitamaID;
					lv = mData.MitamaLevel;
					uid = mData.MitamaUniqID;
				}
				info.Init(mID, lv, uid);
			}
		}
	}
	// ボタンの更新
	private void UpdateButton()
	{
		// In spite of its name, disableFlag is true when composing is possible: a base is set, at
		// least one material is chosen, and the player's Haku covers the cost. Only the color of
		// decideButton changes here, while DesitionMaterials repeats these checks and reports the
		// failing one.
		bool disableFlag = false;

		if(m_ulBaseMitamaUID == 0)
		{
			disableFlag = false;
		}
		else 
		{
			// 素材の御霊がある場合に有効
			if (GetMaterialMitamaCount() > 0)
			{
				int need = MitamaUtil.GetHakuForMitamaStrength(m_dataBaseMitama.MitamaLevel, m_ulMaterialUIDs);
				disableFlag = (DataManager.GetVPlayer().Haku >= need);
			}
		}

		if (disableFlag)
		{
			SetEnableColor(decideButton.gameObject);
			// This enables the reset button, but the check just below disables it again when all
			// slots are empty or a tutorial is running.
			detachButton.isEnabled = true;
		}
		else
		{
			SetDisableColor(decideButton.gameObject);
		}

		if(IsMaterialEmpty() || TutorialManager.IsTutorial())
		{
			SetDisableColor(detachButton.gameObject);
			detachButton.isEnabled = false;
		}
		else
		{
			SetEnableColor(detachButton.gameObject);
		}

	}

	private bool IsMaterialEmpty()
	{
		// True when all five slots hold 0.
		bool result = true;
		for(int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			if(m_ulMaterialUIDs[i] != 0)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	// 合成ボタンの作成
	protected void CreateCompositeButton()
	{
		string str = SysMsgManager.GetMsg(E_SYS_MSG.BTN_MITAMA_KYOUKAGOUSEI);
		// The rectangle is given by its center: 348 + 100 = 448 and 800 + 32 = 832.
		RECTS16 rc = new RECTS16((short)((int)POS.COMPOSITE_BUTTON_X + (int)POS.COMPOSITE_BUTTON_W/2), (short)((int)POS.COMPOSITE_BUTTON_Y + (int)POS.COMPOSITE_BUTTON_H/2)
			, (short)POS.COMPOSITE_BUTTON_W, (short)POS.COMPOSITE_BUTTON_H);
		GameObject ok = CreateStringButton(str, rc, "DesitionMaterials");

		decideButton = ok.GetComponent<UIButton>();

		if(GetMaterialMitamaCount() <= 0)
		{
			SetDisableColor(ok);
		}

		var sprites = ok.GetComponentsInChildren<UISprite>();
		foreach (var spr in sprites)
		{
			AddWidgetLayer(WidgetLayer.COMMON_TOP, spr);
		}
		var labels = ok.GetComponentsInChildren<UILabel>();
		foreach (var lab in labels)
		{
			AddWidgetLayer(WidgetLayer.FONT, lab);
		}
	}

	private int GetMaterialMitamaCount()
	{
		// Counts filled slots. Gaps are allowed, so slots 4, 0, 9, 0, 0 give 2.
		int count = 0;
		for(int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			if(m_ulMaterialUIDs[i] != 0)
			{
				count++;
			}
		}
		return count;
	}

	protected override void FinalizeChildCommand()
	{
		base.FinalizeChildCommand();
		var command = gameObject.GetComponent<MitamaCommand>();
		// Clears the command's next state, then tears down this screen's objects and the component
		// itself.
		command.NextState = MitamaCommand.E_MITAMA_CMD.INVALID;
		DestroyAll();
	}

	protected void PushBackButton()
	{
		StartFadeOut();
	}

	protected void YesNoDialogCallbackNet(bool isYes)
	{
		// Answer to the retry dialog: yes resends the same request, and no moves to POPUP_ERROR,
		// which leads to returning to the title.
		if(isYes)
		{
			MitamaCompositeNet();
		}
		else
		{
			compState = COMP_STATE.POPUP_ERROR;
		}
	}

	protected void MitamaCompositeNet()
	{
		// Input is blocked until a callback or the animation start switches the blocker off again.
		colliderObject.SetActive(true);

		// 素材御霊のID作成
		materialMitamaIDs.Clear();
		// Only filled slots are turned into IDs, in slot order, so slots 12, 0, 7 give two IDs.
		// StartAnimation reads this list after FinishAnimetionCallback has no slots left to read.
		// The request itself receives the full slot array, zeros included.
		for (int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			if (m_ulMaterialUIDs[i] != 0)
			{
				materialMitamaIDs.Add(MitamaUtil.ConvMitamaUIDToMitamaID(m_ulMaterialUIDs[i]));
			}
		}

		// 強化通信
		bool bTutorial = TutorialManager.IsCheckServerCounter(eTutorialCounter.TUTORIAL_MITAMA);
		UIManager.Instance.SetDispNowLoading(true);
		UIManager.SetEventNotification(false);
		NetUtil.Collabo(m_ulBaseMitamaUID, m_ulMaterialUIDs, bTutorial, CB_MITAMA_STRENGTH_SUCCESS, CB_MITAMA_STRENGTH_FAILED);
		// Set after the send call; the callbacks overwrite it with SUCCESS_ST or RETRY_CONFIRM.
		compState = COMP_STATE.WAIT_NET;
	}

	private bool CB_MITAMA_STRENGTH_SUCCESS(Proto _proto, object _param)
	{
		// Update sees SUCCESS_ST on its next frame and starts the animation there.
		compState = COMP_STATE.SUCCESS_ST;
		UIManager.SetEventNotification(true);
		return NetUtil.CB_COLLABO_SUCCESS(_proto,_param);
	}

	private bool CB_MITAMA_STRENGTH_FAILED(Proto _proto, object _param)
	{
		UIManager.Instance.SetDispNowLoading(false);
		colliderObject.SetActive(false);
		UIManager.SetEventNotification(true);
		compState = COMP_STATE.RETRY_CONFIRM;

		// The failure parameter is cast to JSONPack to get the error text for the retry dialog.
		JSONPack pack = (JSONPack)_param;
		netErrorString = NetErrorDialog.GetErrorMessage(pack, true);

		return NetUtil.CB_PROTO_FAILED(_proto, _param);
	}

	/// <summary>
	/// True when any material is RARITY_4 (gold) or higher. Empty slots fail IsValidMitamaID and are
	/// skipped.
	/// </summary>
	private bool IsSetHighRareMaterial()
	{
		bool result = false;

		for(int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			int id = MitamaUtil.ConvMitamaUIDToMitamaID(m_ulMaterialUIDs[i]);
			if(MitamaUtil.IsValidMitamaID(id))
			{
				Rarity rare = fixMitamaData.GetRarity(id);
				if (rare >= Rarity.RARITY_4)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	private void DesitionMaterials()
	{
		// The checks run in a fixed order: base, then materials, then Haku. The first failure sets
		// a warning state and returns, and Update shows the matching dialog.
		if(m_dataBaseMitama == null || m_ulBaseMitamaUID == 0)
		{
			compState = COMP_STATE.WARN_UNSET_BASE;
			return;
		}

		if(GetMaterialMitamaCount() == 0)
		{
			compState = COMP_STATE.WARN_UNSET_MAT;
			return;
		}

		int have = MitamaUtil.GetHakuForMitamaStrength(m_dataBaseMitama.MitamaLevel, m_ulMaterialUIDs);
		if(DataManager.GetVPlayer().Haku < have)
		{
			compState = COMP_STATE.WARN_SHORTAGE_HAKU;
			return;
		}

		if(tutorialArrow != null)
		{
			tutorialArrow.SetEnable(false);
		}
		// レアリティ高いのが使われていたらあげちゃう
		if(IsSetHighRareMaterial())
		{
			compState = COMP_STATE.RARE_CONFIRM_DISP;
		}
		else
		{
			MitamaCompositeNet();
		}
	}

	private void StartAnimation()
	{
		var command = gameObject.AddComponent<MitamaStrengthAnimation>();
		command.SetFinishAnimeCallbackFunc(FinishAnimetionCallback);

		var go = gameObject.GetComponent<UIEffect>();
		if (go != null)
		{
			go.SetActive(false);
		}

		// The exp shown in the animation is the difference of the two totals, for example 1500 -
		// 1200 = 300.
		uint afterExp = DataManager.GetVMitama().AfterExperience - DataManager.GetVMitama().BeforeExperience;

		colliderObject.SetActive(false);

		command.Init(materialMitamaIDs.ToArray(), m_dataBaseMitama, afterExp, MitamaStrengthAnimation.E_STRENGTH_BONUS.START);
	}

	private void FinishAnimetionCallback()
	{
		// Re-enables the controls, marks the animation done for the closing tutorial step, removes
		// the animation component, and clears all slots. The base info is shown at the cached
		// level plus one, and compState stays SUCCESS, which Update treats as idle.
		SetAllButtonEnable(true);
		isCompositeEndAnime = true;

		var command = gameObject.GetComponent<MitamaStrengthAnimation>();
		command.DestoryObject();
		Destroy(command);
		var go = gameObject.GetComponent<UIEffect>();
		if (go != null)
		{
			go.SetActive(true);
		}

		for (int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			m_ulMaterialUIDs[i] = 0;
		}

		if (m_dataBaseMitama == null)
		{
			baseMitamaButtonInfo.Init(0, 0, m_ulBaseMitamaUID);
		}
		else
		{
			baseMitamaButtonInfo.Init(m_dataBaseMitama.MitamaID, m_dataBaseMitama.MitamaLevel + 1, m_ulBaseMitamaUID);
		}

		if(m_ulBaseMitamaUID == 0)
		{
			mitamaList.UpdateList(ButtonCheckFuncBaseSelect);
		}
		else
		{
			mitamaList.UpdateList(ButtonCheckFuncMaterialSelect);
		}

		UpdateLayout();
	}

	private int GetEmptySlot()
	{
		// Returns the first slot holding 0, or -1 when all five are filled.
		int slot = -1;
		for (int i = 0; i < m_ulMaterialUIDs.Length; i++)
		{
			if (m_ulMaterialUIDs[i] == 0)
			{
				slot = i;
				break;
			}
		}
		return slot;
	}

	private bool IsExistEmptyMaterialSlot(ushort[] ulMitamaUIDs)
	{
		// True as soon as any entry is 0.
		bool result = false;
		for(int i = 0; i < ulMitamaUIDs.Length; i++)
		{
			if(ulMitamaUIDs[i] == 0)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	protected MATERIAL_STATE GetMaterialState(ushort ulBaseUID, ushort ulMaterialUID, ushort[] ulMitamaUIDs)
	{
		// The order decides the result when several cases apply: an item that is both in the deck
		// and a favorite yields IN_DECK. When all slots are full, MATERIAL_NOT_EMPTY is returned
		// even for an item that is already a material, which is why ButtonCheckFuncMaterialSelect
		// looks up the slot again.
		if(ulBaseUID == ulMaterialUID)
		{
			return MATERIAL_STATE.BASE_MITAMA;
		}
		if(MitamaUtil.IsMitamaInDeck(ulMaterialUID))
		{
			return MATERIAL_STATE.IN_DECK;
		}
		if( MitamaUtil.IsFavoriteMitama( ulMaterialUID ))
		{
			return MATERIAL_STATE.FAVORITE_MITAMA;
		}
		if(!IsExistEmptyMaterialSlot(ulMitamaUIDs))
		{
			return MATERIAL_STATE.MATERIAL_NOT_EMPTY;
		}
		if( -1 != Array.IndexOf(ulMitamaUIDs, ulMaterialUID))
		{
			return MATERIAL_STATE.MATERIAL_MITAMA;
		}
		return MATERIAL_STATE.NOMAL;
	}

	private bool IsEnableMitamaMaterial(ushort ulBaseUID, ushort ulMaterialUID, ushort[] ulMitamaUIDs)
	{
		// Like GetMaterialState but without the favorite check, and returning only whether the
		// item may be added.
		if(MitamaUtil.IsMitamaInDeck(ulMaterialUID))
		{
			return false;
		}
		if(ulBaseUID == ulMaterialUID)
		{
			return false;
		}
		if(!IsExistEmptyMaterialSlot(ulMitamaUIDs))
		{
			return false;
		}
		if( -1 != Array.IndexOf(ulMitamaUIDs, ulMaterialUID))
		{
			return false;
		}

		return true;
	}

	// 強化選択時のボタンチェック
	private bool ButtonCheckTutorialPushComposite(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		// Returns false for every item, grays every still, and labels the base, deck items and
		// already chosen materials.
		bool ret = false;

		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);

		stillColor = Color.gray;
		// ベース御霊の精鋭
		if (uid == m_ulBaseMitamaUID)
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_BASE);
			color = Color.white;
			type = MitamaButton.InfoType.LEVEL;
			stillColor = Color.gray;
		}
		// デッキ御霊の精鋭
		else if (MitamaUtil.IsMitamaInDeck(uid))
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
			color = UIManager.GetColorFromRGB( 255 , 165 , 0 );
			type = MitamaButton.InfoType.LEVEL;
			stillColor = Color.gray;
		}
		// もうすでに素材御霊ポジションにある御霊の精鋭
		else if  (System.Array.IndexOf(m_ulMaterialUIDs, uid) != -1)
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
			color = UIManager.GetColorFromRGB(233, 121, 0);
			stillColor = Color.gray;
		}

		return ret;
	}

	// 素材選択時のボタンチェック
	private bool ButtonCheckTutorialMaterialSelect(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		bool ret = false;

		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);
		// Only the tutorial material returns true and keeps a white still; every other item is
		// grayed.
		if(uid == TutorialStrengthCompositeMaterialMitamaUID)
		{
			ret = true;
			type = MitamaButton.InfoType.LEVEL;
			stillColor = Color.white;
		}
		// ベース御霊の精鋭
		else if (uid == m_ulBaseMitamaUID)
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_BASE);
			color = Color.white;
			type = MitamaButton.InfoType.LEVEL;
			stillColor = Color.gray;
		}
		// デッキ御霊の精鋭
		else if (MitamaUtil.IsMitamaInDeck(uid))
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
			color = UIManager.GetColorFromRGB( 255 , 165 , 0 );
			type = MitamaButton.InfoType.LEVEL;
			stillColor = Color.gray;
		}
		else
		{
			type = MitamaButton.InfoType.LEVEL;
			stillColor = Color.gray;
		}

		return ret;
	}

	private bool ButtonCheckTutorialAllDisable(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		// Clears the display parameters and returns false for every item.
		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);
		return false;
	}

	// ベース御霊選択時のボタンチェック
	private bool ButtonCheckTutorialBaseSelect(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		bool ret = true;

		//　リセットしとく
		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);

		// ベースに指定されていいやつはここ select
		if (uid != TutorialStrengthCompositeBaseMitamaUID)
		{
			ret = false;
			stillColor = Color.gray;
			if (MitamaUtil.IsMitamaInDeck(uid))
			{
				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
				color = UIManager.GetColorFromRGB(255, 165, 0);
				type = MitamaButton.InfoType.LEVEL;
				stillColor = Color.gray;
			}
		}
		else
		{
			stillColor = Color.white;
		}

		return ret;
	}

	// 色処理の見分けがつかないようにこっち
	private bool ButtonCheckFuncBaseSelect(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		bool ret = true;

		//　リセットしとく
		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);

		// ベースに指定されていいやつはここ select
		VMitama mData = MitamaUtil.GetDataFromUID(uid);

		bool matMaxLevel = false;
		// An item already in a material slot gets the chosen label but stays selectable unless the
		// maximum-level rule below rejects it.
		int matIndex = Array.IndexOf(m_ulMaterialUIDs, uid);
		if (matIndex >= 0)
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
			color = UIManager.GetColorFromRGB(233, 121, 0);
		}

		// Deck items are allowed as base and always carry the deck label. They are rejected only
		// at maximum level when their type is COLLABO, EVOLUTION, AWAKE or LIMIT_AWAKE. Non-deck
		// items of those types at maximum level are rejected too, with no label text.
		if (MitamaUtil.IsMitamaInDeck(uid))
		{
			// デッキにはいっている場合で進化or覚醒or合成御霊が最大だったらベースにいけない
			if (MitamaUtil.IsMitamaMaxLevel(mData))
			{
				if (mData.GetMitamaType() == MitamaType.MT_COLLABO ||
					mData.GetMitamaType() == MitamaType.MT_EVOLUTION ||
					mData.GetMitamaType() == MitamaType.MT_AWAKE ||
					mData.GetMitamaType() == MitamaType.MT_LIMIT_AWAKE
					)
				{
					exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
					color = UIManager.GetColorFromRGB(255, 165, 0);
					type = MitamaButton.InfoType.LEVEL;
					stillColor = Color.gray;
					ret = false;
					matMaxLevel = true;
				}
			}
			if (!matMaxLevel)
			{
				// それ以外の場合はOK Exceptionには文字列だけはいれとく
				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
				color = UIManager.GetColorFromRGB(255, 165, 0);
				type = MitamaButton.InfoType.LEVEL;
				stillColor = Color.white;
				ret = true;
			}
		}
		else if (MitamaUtil.IsMitamaMaxLevel(mData))
		{
			// デッキに入っていなくても、合成進化覚醒御霊が最大だったらBaseOtにはなれない
			if (mData.GetMitamaType() == MitamaType.MT_COLLABO	||
				mData.GetMitamaType() == MitamaType.MT_EVOLUTION||
				mData.GetMitamaType() == MitamaType.MT_AWAKE	||
				mData.GetMitamaType() == MitamaType.MT_LIMIT_AWAKE
				)
			{
				color = Color.white;
				type = MitamaButton.InfoType.LEVEL;
				stillColor = Color.gray;
				ret = false;
			}
		}

		return ret;
	}

	// どちらかが全埋まりはNotEmpty
	private bool ButtonCheckFuncNotEmpty(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		// Used when all five slots are full. Only items already in a slot and the base return
		// true, so they can still be tapped to remove; all others are grayed, and deck items get
		// the deck label when no other label was set.
		bool ret = false;

		//　リセットしとく
		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);

		int matIndex = Array.IndexOf(m_ulMaterialUIDs, uid);
		if (matIndex >= 0)
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
			color = UIManager.GetColorFromRGB(233, 121, 0);
			ret = true;
		}
		if (uid == m_ulBaseMitamaUID)
		{
			exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_BASE);
			color = Color.white;
			type = MitamaButton.InfoType.LEVEL;
			ret = true;
		}
		if( string.IsNullOrEmpty( exception ) ) 
		{
			//ここまでセットされていいt開いたら到達済みなので、他に到達していないか確認する
			if (MitamaUtil.IsMitamaInDeck(uid))
			{
				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
				color = UIManager.GetColorFromRGB(255, 165, 0);
				type = MitamaButton.InfoType.LEVEL;
			}
		}

		if (!ret)	// 処理を入れないのは警告の色のままにする
		{
			stillColor = Color.gray;
		}
		return ret;
	}

	// 素材選択時のボタンチェック
	private bool ButtonCheckFuncMaterialSelect(ushort uid, int mitamaID, ref string exception, ref Color color, ref Color stillColor, ref MitamaButton.InfoType type)
	{
		bool ret = true; // ok

		MitamaButton.ResetParam(ref exception, ref color, ref stillColor, ref type);

		// The material state decides both whether the button can be pressed and which label and
		// colors it shows.
		var materialState = GetMaterialState(m_ulBaseMitamaUID, uid, m_ulMaterialUIDs);

		// 作成可能で条件設定かベースになっている御霊はOK
		if(materialState == MATERIAL_STATE.NOMAL || materialState == MATERIAL_STATE.MATERIAL_MITAMA || materialState == MATERIAL_STATE.BASE_MITAMA)
		{
			ret = true;
			switch(materialState)
			{
			case MATERIAL_STATE.NOMAL:
				// 何も無し
				break;
			case MATERIAL_STATE.MATERIAL_MITAMA:
				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
				color = UIManager.GetColorFromRGB(233, 121, 0);
				stillColor = Color.gray;
				break;
			case MATERIAL_STATE.BASE_MITAMA:
				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_BASE);
				color = Color.white;
				type = MitamaButton.InfoType.LEVEL;
				stillColor = Color.gray;
				break;
			default:
				break;
			}
		}
		// それ以外の状態はすべてNG
		else
		{
			ret = false;
			switch(materialState)
			{
			case MATERIAL_STATE.IN_DECK:
				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_ORGANIZE);
				color = UIManager.GetColorFromRGB(255, 165, 0);
				stillColor = Color.gray;
				type = MitamaButton.InfoType.LEVEL;
				break;
			case MATERIAL_STATE.FAVORITE_MITAMA:
				exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_SORT_OKINI);
				color = Color.white;
				stillColor = Color.gray;
				type = MitamaButton.InfoType.LEVEL;
				break;
			case MATERIAL_STATE.MATERIAL_NOT_EMPTY:
				// With all slots full, items already in a slot still get the chosen label, though
				// they are not selectable under this rule.
				int idx = Array.IndexOf(m_ulMaterialUIDs, uid);
				if ( 0 <= idx )
				{
					exception = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_CHOICE_NOW);
					color = UIManager.GetColorFromRGB(233, 121, 0);
					stillColor = Color.gray;
				}
				break;
			default:					
				break;
			}
		}

		return ret;
	}

	// 削除
	protected void DestroyObject()
	{
		// Removes the card atlas object and the whole UI root. The list is only disabled, because
		// it belongs to MitamaCommand.
		mitamaList.SetEnable(false);
		if(m_atlasMitamaBase != null)
		{
			UnityEngine.Object.Destroy(m_atlasMitamaBase.gameObject);
		}

		UnityEngine.Object.Destroy(m_objRoot);
	}
	// 削除
	protected void DestroyAll()
	{
		mitamaList.SetEnable(false);
		DestroyObject();
		// The component is removed at once, so nothing of this screen runs again.
		UnityEngine.Object.DestroyImmediate(this);
	}

	private void OnDestroy()
	{
		// Cleans up again if this component is destroyed by another route; the null checks skip
		// objects that are already gone.
		if(m_atlasMitamaBase != null)
		{
			UnityEngine.Object.Destroy(m_atlasMitamaBase.gameObject);
		}

		if (m_objRoot != null)
		{
			UnityEngine.Object.Destroy(m_objRoot);
		}
	}

	private void PushListMitama(GameObject obj)
	{
		MitamaButton mitama = obj.GetComponent<MitamaButton>();

		// Buttons without a valid UID are ignored.
		ushort uid = mitama.GetMitamaButtonUniqId();
		if (!MitamaUtil.IsValidMitamaUID(uid))
		{
			// invalidが押されたのではじく
			return;
		}
		int idx = System.Array.IndexOf(m_ulMaterialUIDs, uid);
		// もうすでに素材御霊ポジションにある御霊だったら呼ぶ
		if (idx != -1)
		{
			m_ulMaterialUIDs[idx] = 0;
			mitama.SetInfoLabelString("", Color.white, MitamaButton.InfoType.LEVEL);
			if(m_ulBaseMitamaUID == 0)
			{
				mitamaList.CheckButtonEnable(ButtonCheckFuncBaseSelect);
			}
			else
			{
				mitamaList.CheckButtonEnable(ButtonCheckFuncMaterialSelect);
			}

		}
		// ベースとして抜き出されたので呼ぶ
		else if (uid == m_ulBaseMitamaUID)
		{
			// The old UID is kept so that CreateMitamaCardAtals can tell a change from a repeat.
			m_ulPreBaseMitamaUID = m_ulBaseMitamaUID;
			m_ulBaseMitamaUID = 0;
			m_dataBaseMitama = null;
			mitamaStrengthState = STATE.BASE_SELECT;
			mitama.SetInfoLabelString("", Color.white, MitamaButton.InfoType.LEVEL);
			CreateMitamaCardAtals();
			mitamaList.CheckButtonEnable(ButtonCheckFuncBaseSelect);
		}
		else
		{
			VMitama dataMitama = MitamaUtil.GetDataFromUID(uid);
			if (dataMitama == null)
				return;

			// 選択されていないときはベースを決定
			if (m_ulBaseMitamaUID == 0)
			{
				m_ulPreBaseMitamaUID = m_ulBaseMitamaUID;
				m_ulBaseMitamaUID = uid;
				m_dataBaseMitama = MitamaUtil.GetDataFromUID(uid);
				mitamaStrengthState = STATE.MAT_SELECT;
				CreateMitamaCardAtals();
				mitama.SetInfoLabelString(SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_GOUSEI_BASE), Color.white, MitamaButton.InfoType.LEVEL);
				mitamaList.CheckButtonEnable(ButtonCheckFuncMaterialSelect);
			}
			else
			{
				// 条件を満たしていたら素材ポジションに
				for (int i = 0; i < m_ulMaterialUIDs.Length; i++)
				{
					if (m_ulMaterialUIDs[i] == 0)
					{
						m_ulMaterialUIDs[i] = uid;
						// The list button shows its slot number counting from 1. For example, with
						// slots 4, 9, 0, 0, 0, tapping UID 11 fills slot 2 and shows "3".
						mitama.SetInfoLabelString((i + 1).ToString(), Color.white, MitamaButton.InfoType.LEVEL);
						// 素材n個生える
						if (!((GetMaterialMitamaCount() >= MITAMA_STRENGTH_MATERIAL_NUM) && (m_ulBaseMitamaUID != 0)))
						{
							mitamaList.CheckButtonEnable(ButtonCheckFuncMaterialSelect);
						}
						break;
					}
				}
			}
		}

		// Once all five slots are full with a base set, the list switches to rules that only allow
		// removal.
		if ((GetMaterialMitamaCount() >= MITAMA_STRENGTH_MATERIAL_NUM) && (m_ulBaseMitamaUID != 0))
		{
			mitamaList.CheckButtonEnable(ButtonCheckFuncNotEmpty);
		}

		UpdateLayout();
	}

	// はい　いいえ　2択
	private void YesNoDialogConfirmHighRare(bool isYes)
	{
		// Returns to idle before a yes answer sends the request, which then sets WAIT_NET.
		compState = COMP_STATE.START;
		if(isYes)
		{
			MitamaCompositeNet();
		}
	}

	private void UpdateBonusSprite()
	{
		if(bonusBaseSprite != null)
		{
			if (IsDispCost())
			{
				float alpha = 1.0f;
				// A four-phase cycle: fade in, full, fade out, hidden. With DispTime 1, at 5.5
				// seconds Repeat gives 1.5, so alpha is 1; at 2.25 seconds alpha is 1 - 0.25 =
				// 0.75.
				float time2 = Mathf.Repeat(Time.time, DispTime * 4.0f);
				//　明るくなる(１秒かけて)
				if (time2 < DispTime)
				{
					float diff = time2 / DispTime;
					alpha = diff;
				}
				//　白で表示(１秒)
				else if (time2 < DispTime * 2.0f)
				{
					alpha = 1.0f;
				}
				//　暗くなる(1秒かけて)
				else if (time2 < (DispTime * 3.0f))
				{
					float diff = 1.0f - ((time2 - DispTime * 2.0f) / DispTime);
					alpha = diff;
				}
				else
				{
					alpha = 0.0f;
				}
				bonusBaseSprite.alpha = alpha;
			}
			else
			{
				// When no cost change is shown, the board stays solid instead of pulsing.
				bonusBaseSprite.alpha = 1.0f;
			}
		}
	}

	private int GetPassivePropNum()
	{
		return MitamaUtil.GetPassivePropNum(m_ulBaseMitamaUID, m_ulMaterialUIDs);
	}

	private void UpdatePassivePropLabel()
	{
		if (passivePropLabel != null)
		{
			// パッシブ効果が発生する確率。０％以上の場合は表示を変える。
			int control = GetPassivePropNum();
			// Any probability above 0 switches the label to a pink text with a red outline;
			// otherwise the normal colors return.
			if(control > 0)
			{
				passivePropLabel.color = UIManager.GetColorFromRGB(255, 220, 220);
				passivePropLabel.effectColor = UIManager.GetColorFromRGB(255, 0, 0);
			}
			else
			{
				passivePropLabel.color = Color.white;
				passivePropLabel.effectColor = UIManager.GetColorFromRGB(64, 60, 38);
			}

		}
	}

	// 更新
	protected override void Update()
	{
		// Each frame runs, in order: a tutorial re-check, label and bonus animations, the
		// compState dialog machine, and the tutorial loader.
		base.Update();

		// チュートリアルメッセージ出した後 かつ ServerAPI通信処理待ち時に発生します
		if(TutorialManager.IsTutorial() && EventManager.IsDestroy() && !isRequestTutorialStart)
		{
			// Rechecks the tutorial once the event system has been destroyed and no request is
			// pending.
			CheckTutorial(true);
		}

		UpdateNeedHakuLabel();
		UpdateMaterialLabel();
		UpdateBonusSprite();

		// Dialog states keep calling the dialog factory every frame until it returns true, then
		// move to a waiting state so that the dialog opens only once. The dialog callbacks move
		// the flow on from there.
		switch (compState)
		{
		case COMP_STATE.START:
			break;
		case COMP_STATE.WARN_UNSET_BASE:
			{
				string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KYOUKA_ERR_NO_BASE );
				if( UIManager.Instance.CreateConfirmDialog( str, null ) == true ) {
					compState = COMP_STATE.START;
				}
			}
			break;
		case COMP_STATE.WARN_UNSET_MAT:
			{
				string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KYOUKA_ERR_NO_SOZAI );
				if( UIManager.Instance.CreateConfirmDialog( str, null ) == true ) {
					compState = COMP_STATE.START;
				}
			}
			break;
		case COMP_STATE.WARN_SHORTAGE_HAKU:
			{
				string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KYOUKA_ERR_NO_HAKU );
				if( UIManager.Instance.CreateConfirmDialog( str, null ) == true ) {
					compState = COMP_STATE.START;
				}
			}
			break;
		case COMP_STATE.RARE_CONFIRM_DISP:
			{
				string str = SysMsgManager.GetMsg(E_SYS_MSG.MITAMA_KYOUKA_ERR_RARE_YN );
				if( UIManager.Instance.CreateYesNoDialog( str, YesNoDialogConfirmHighRare, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD ) == true )
				{
					compState = COMP_STATE.RARE_CONFIRM_WAIT;
				}
			}
			break;
		case COMP_STATE.RARE_CONFIRM_WAIT:
			break;
		case COMP_STATE.SUCCESS_ST:
			// The state moves on before StartAnimation, so the animation is added only once.
			compState = COMP_STATE.SUCCESS;
			StartAnimation();
			break;
		case COMP_STATE.SUCCESS:
			break;
		case COMP_STATE.RETRY_CONFIRM:
			if( UIManager.Instance.CreateYesNoDialog( netErrorString, YesNoDialogCallbackNet, false, E_SE.JOB_END, MenuBase.ANIME.SPREAD ) == true ) {
				compState = COMP_STATE.RETRY_CONFIRMING;	// 複数回ポップアップしないように安全策
			}
			break;
		case COMP_STATE.RETRY_CONFIRMING:
			break;
		case COMP_STATE.POPUP_ERROR:
			{
				string retTitleStr = NetErrorDialog.GetReturnTitleMessage();
				if( UIManager.Instance.CreateConfirmDialog( retTitleStr, ChangeSceneTitle ) == true ) {
					compState = COMP_STATE.GOTO_TITLE;
				}
			}
			break;
		case COMP_STATE.GOTO_TITLE:
			break;
		}


		if (isRequestTutorialStart)
		{
			// Each step takes at least one frame: the load is started, then polled until
			// ResourceManager is no longer busy, then the tutorial starts and the flag is cleared.
			switch (tutorialState)
			{
			case TutorialState.REQ_LOAD:
				if( ResourceManager.Instance.StartLoad() == true)
				{
					tutorialState = TutorialState.WAIT_LOAD;
				}
				break;
			case TutorialState.WAIT_LOAD:
				if ( !ResourceManager.Instance.IsBusy() )
				{
					tutorialState = TutorialState.START_TUT;
				}
				break;
			case TutorialState.START_TUT:
				tutorialState = TutorialState.INVALID;
				isRequestTutorialStart = false;
				StartTutorial();
				break;
			}
		}
	}

	private void UpdateNeedHakuLabel()
	{
		if (needHakuLabel != null)
		{
			// When the player's Haku is below the need, the label cycles between white and red
			// over one second. For example, at 1.25 seconds PingPong gives 0.75, which is mostly
			// red.
			int need = (m_ulBaseMitamaUID != 0) ? MitamaUtil.GetHakuForMitamaStrength(m_dataBaseMitama.MitamaLevel, m_ulMaterialUIDs) : 0;
			Color whiteColor = Color.white;
			
			if ( DataManager.GetVPlayer().Haku < need )
			{
				float f2 = Mathf.PingPong( Time.time, 1 );
				whiteColor = Color.Lerp( Color.white, Color.red, f2 );
			}
			needHakuLabel.color = whiteColor;			
		}
	}

	protected override void PushMitamaInfoBackButton()
	{
		//コールバックが失敗しているかもしれないので、リストの表示更新処理を追加
		mitamaList.UpdateListDisp();
		
		// The list display is refreshed before the base class closes the info view.
		base.PushMitamaInfoBackButton();
	}

	protected override bool IsDispMitamaInfoRegisterButton( ulong uid )
	{
		//この処理ではなく、単純にIDが一致しているかどうかチェックする処理にしようと思っていたが
		//母親の抜かし直前にボタンを押すと、抜かす前のIDの時に登録ボタンが見えてしまい
		//素材に指定できてしまうので、UNIQIDをチェックする処理にしている

		bool isDisp = true;

		// Hides the register button when the UID matches any of the five slots. A UID of 0 matches
		// an empty slot, so it also returns false whenever a slot is empty.
		for( int index = 0 ; index < m_ulMaterialUIDs.Length ; ++index )
		{
			if( m_ulMaterialUIDs[ index ] == uid )
			{
				isDisp = false;
				break;
			}
		}

		return isDisp;
	}
}
