/*
 * Builds and drives the battle screen's turn-order strip and the player's status HUD. Init must
 * run first to create the deck root; CreateUI then builds eleven turn slots, the HP gauge, the
 * special-skill button, the fever gauge and three buff rows around that root, and leaves it
 * hidden. The turn order lives in activeUnitTurn, where index 0 is the unit acting now. Each entry
 * pairs a unit with one of the fixed BattleUnitTurn slot widgets, so reordering the list moves
 * units and their widgets together. Methods that reorder, remove or revive units edit that list,
 * and UpdateActionTurn and UpdateUIActiveTurn then renumber attackTurn and redraw the slots, while
 * coroutines run death, encounter, blink and attack effects behind flags the caller polls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleDeckInfo : MonoBehaviour
{
	/// <summary>
	/// Holds the widgets of one buff row built by CreateFever: the root that UpdatePlayerStatus
	/// shows or hides, the icon sprite, the label holding the remaining turns, and the tooltip that
	/// receives skill text.
	/// </summary>
	private class BtlStatusInfo
	{
		public GameObject	rootObject;
		public UISprite		statusSprite;
		public UILabel		validTurn;
		public SkillExpTooltip	skillTooltip;

		public BtlStatusInfo(GameObject	obj, UISprite	spr, UILabel	lbl, SkillExpTooltip	tooltip)
		{
			rootObject		= obj;
			statusSprite	= spr;
			validTurn		= lbl;
			skillTooltip		= tooltip;
		}
	}

	/// <summary>
	/// Pairs a unit with the slot widget that draws it. The pairing is fixed when the order is
	/// built, so shuffling or moving an entry carries its widget along with the unit.
	/// </summary>
	public class UnitTurn
	{
		public UnitBase			unit;
		public BattleUnitTurn	btlUnitTurn;

		public UnitTurn(UnitBase u, BattleUnitTurn but)
		{
			unit = u;
			btlUnitTurn = but;
		}
	}

	/// <summary>
	/// Number of turn slots CreateDeckMember creates. It caps how many units the order can show,
	/// since InitActiveTurn and InitActiveTurnFromSuspendData index btlUnitTurn by list position.
	/// </summary>
	public	const int					ACTIVE_UNIT_TURN_NUM			= 11;

	/// <summary>
	/// Root of the deck UI, created in Init. The widgets CreateUI builds hang under it or beside
	/// it, so SetEnable, FadeIn and FadeOut act on the whole strip at once.
	/// </summary>
	private AnimationObject 				deckMember = null;

	/// <summary>
	/// Peak alpha that BlinkStatusSprite fades an additive overlay up to before fading it back to
	/// zero.
	/// </summary>
	private const float						additiveSpriteAlpha				= 0.5f;
	/// <summary>
	/// Divisor in UpdateFeverGauge that turns 0–255 channel values into the 0–1 range Color
	/// expects.
	/// </summary>
	private const float						MaxColor						= 255.0f;

	private bool			isPlayingEncounterEffect = false;

	private UIAtlas enemyAtlas = null;

	private UIAtlas mitamaEffectAtlas = null;
	private BossAtlas bosAtlas = null;

	/// <summary>
	/// Callback that PressEnd invokes when a player slot is released; set through
	/// SetUnitTurnSkillBtnCallback.
	/// </summary>
	private ASpriteInteract.PushSpriteCallback		spSkillFunc = null;
	/// <summary>
	/// Player picked by tapping a slot during BS_SELECT_KIND_2. Null means GetSPSkillUnit falls
	/// back to the front unit.
	/// </summary>
	private UnitBase	spSkillSelectedUnit	= null;
	private BattleController	btlCtrl = null;

	private GameObject		objLabelPtNow = null;
	private GameObject		objLabelPtMax = null;

	/// <summary>
	/// Attack effects started by OffensiveStanceEffect. Entries accumulate across calls until
	/// ClearQuickRespondAttack destroys and clears them, and the final-effect methods look them up
	/// by handle.
	/// </summary>
	private List<MitamaAttackEffect>mitamaAtkEffectList = null;

	private UISlider		playerGauge = null;
	private UILabel			playerHPLabel = null;
	private UISprite		feverGauge = null;
	private GameObject		skillButtonObject = null;
	/// <summary>
	/// Additive copy of the special-skill label, tinted black at creation; UpdateTamafuriBlink sets
	/// its alpha to zero.
	/// </summary>
	private GameObject		tamafuriBlinkObj = null;
	private Color			playerHpColor = new Color(0.07450981f, 0.9686275f, 1);
	private UISprite		playerStatusSprite = null;
	/// <summary>
	/// Statuses that Update cycles on the small icon beside the HP label; UpdatePlayerStatus
	/// replaces and extends this list.
	/// </summary>
	private List<BattleStatus> playerBadStatus = new List<BattleStatus>();
	/// <summary>
	/// One MitamaEffect per slot, filled by CreateMitamaEffect and handed to the matching
	/// BattleUnitTurn.
	/// </summary>
	private MitamaEffect[] mtmEffect = new MitamaEffect[ACTIVE_UNIT_TURN_NUM];
	private GameObject		playerSkillInfoRoot = null;
	private GameObject		tooltipObject = null;
	private SkillExpTooltipManager	skillExpTooltipNgr = null;

	private const int					BTL_STATUS_INFO_NUM				= 3;
	/// <summary>
	/// Buff rows and their additive overlays share one index. UpdatePlayerStatus writes row i and
	/// blinks overlay i for the i-th entry of DeckManager.ValidStatus.
	/// </summary>
	private BtlStatusInfo[]				btlStatusInfo					= new BtlStatusInfo[BTL_STATUS_INFO_NUM];
	private UISprite[]					additiveSprites					= new UISprite[BTL_STATUS_INFO_NUM];

	/// <summary>
	/// Fixed slot widgets indexed by screen position and created once; activeUnitTurn refers to
	/// these same objects in turn order.
	/// </summary>
	private BattleUnitTurn[]			btlUnitTurn						= new BattleUnitTurn[ACTIVE_UNIT_TURN_NUM];
	/// <summary>
	/// Current turn order. Index 0 is the acting unit, and UpdateActionTurn keeps each unit's
	/// attackTurn equal to its index.
	/// </summary>
	private	List<UnitTurn>				activeUnitTurn					= new List<UnitTurn>(); 
	/// <summary>
	/// True from UpdateActiveTurn(true) until ModifyUnitTurn has waited for the death effects and
	/// redrawn the order.
	/// </summary>
	private bool						isPlayingUnitTurnEffect			= false;

	private bool						isPlayingOffensiveEffect			= false;

	public List<UnitTurn> ActiveUnitTurn { get { return activeUnitTurn; } }
	System.DateTime						_timeUIAnimeStart;

	/// <summary>
	/// Stores the controller, which supplies the battle state and the special-skill maximum, and
	/// creates the empty deck root. Must be called before CreateUI, which parents widgets to
	/// deckMember.AnimeObject.
	/// </summary>
	public void Init(BattleController ctrl)
	{
		btlCtrl = ctrl;

		var obj = new GameObject();
		obj.name = "DeckMember";
		deckMember = new AnimationObject();
		deckMember.Init(obj);

		mitamaAtkEffectList = new List<MitamaAttackEffect>();
	}

	/// <summary>
	/// Destroying the deck root also destroys every widget parented under it. The skill info root
	/// sits beside it, so it is destroyed separately.
	/// </summary>
	public void OnFinalize()
	{
		Destroy(playerSkillInfoRoot);
		Destroy(deckMember.AnimeObject);
	}

	/// <summary>
	/// Forwards the atlas to all eleven slots, so it has to run after CreateUI has filled
	/// btlUnitTurn.
	/// </summary>
	public void SetBossAtlas( BossAtlas atlas )
	{
		bosAtlas = atlas;
		for (int i = 0; i < btlUnitTurn.Length; ++i)
		{
			btlUnitTurn[i].SetBossAtlas(bosAtlas);
		}
	}

	/// <summary>
	/// Seconds since the status icon last changed; reset each time Update advances
	/// playerStatusIndex.
	/// </summary>
	private float animeTime = 0f;

	/// <summary>
	/// Seconds each bad status stays on the icon before Update shows the next one.
	/// </summary>
	private float playerStatusChangeTime = 1.0f;

	/// <summary>
	/// Scale the status icon returns to when hidden; captured in CreatePlayerGaugeAndIcon before
	/// Update starts pulsing it.
	/// </summary>
	private Vector3 defaultScale = Vector3.one;

	int				_playerStatusIndex = 0;

	private int playerStatusIndex
	{
		get { return _playerStatusIndex; }
		set { _playerStatusIndex = value; }
	}

	/// <summary>
	/// Cycles the status icon through playerBadStatus once per second and pulses its size. A lone
	/// DELAY entry counts as nothing to show, so the icon is reset to its default scale and hidden.
	/// The pulse factor is 1 plus PingPong(Time.time, 0.2), so x and y swing between 1.0 and 1.2
	/// times defaultScale while z is left alone.
	/// </summary>
	private void Update()
	{
		if (playerStatusSprite != null)
		{
			if (	playerBadStatus.Count == 0
				 || (playerBadStatus.Count == 1 && playerBadStatus[0].statusType == BattleStatus.Type.DELAY) )
			{
				playerStatusSprite.gameObject.transform.localScale = defaultScale;

				playerStatusSprite.gameObject.SetActive(false);

				return;
			}

			animeTime += Time.deltaTime;

			var range = 1.0f + Mathf.PingPong(Time.time, 0.2f);

			playerStatusSprite.gameObject.transform.localScale
				= new Vector3(defaultScale.x * range, defaultScale.y * range, defaultScale.z);

			// The index advances with MathUtil.iLoopAdd, bounded by the list count. The icon is
			// only reactivated here, so after being hidden it reappears at the next change, up to
			// playerStatusChangeTime later. A type missing from PlayerStatusStillName keeps the
			// previous sprite name.
			if (animeTime > playerStatusChangeTime)
			{
				playerStatusIndex = MathUtil.iLoopAdd(playerStatusIndex, 1, playerBadStatus.Count);

				animeTime = 0;

				var type = playerBadStatus[playerStatusIndex].statusType;
				if (PlayerStatusStillName.ContainsKey(type))
				{
					playerStatusSprite.spriteName = PlayerStatusStillName[type];
					playerStatusSprite.gameObject.SetActive(true);
				}
			}
		}
	}


	/// <summary>
	/// Maps the statuses shown on the player status icon to their sprite names. The UNCONSCIOUS
	/// entry also gives the icon its starting sprite in CreatePlayerGaugeAndIcon.
	/// </summary>
	private Dictionary<BattleStatus.Type, string> PlayerStatusStillName = new Dictionary<BattleStatus.Type, string>
	{
		{BattleStatus.Type.UNCONSCIOUS		, "btl_mrk_hp_01"},	// 昏倒
		{BattleStatus.Type.FREEZE			, "btl_mrk_hp_02"},	// 凍結
		{BattleStatus.Type.SLEEP			, "btl_mrk_hp_03"},	// 睡眠
		{BattleStatus.Type.POISON			, "btl_mrk_hp_04"},	// 毒
		{BattleStatus.Type.BURN				, "btl_mrk_hp_05"},	// 火傷
		{BattleStatus.Type.SEAL_SKILL		, "btl_mrk_hp_06"},	// 封魔法
		{BattleStatus.Type.BROKEN_ARMOR		, "btl_mrk_hp_07"},	// 装甲破壊
	};

	/// <summary>
	/// Rewrites the HP label as current/max from DeckManager, then moves the status icon because
	/// the text width may have changed.
	/// </summary>
	public void UpdatePlayerHpGauge()
	{
		var text = string.Format("{0}/{1}", DeckManager.Instance.HitPoint, DeckManager.Instance.MaxHitPoint);

		playerHPLabel.text = text;

		UpdateStatusSpritePos();
	}

	/// <summary>
	/// Counts decimal digits; the do-while makes zero count as one digit. For 1234 it divides four
	/// times (123, 12, 1, 0) and returns 4.
	/// </summary>
	private int GetNumberTextWidth(int num)
	{
		int count = 0;
		do
		{
			num /= 10;
			count++;
		} while (num > 0);

		return count;
	}

	/// <summary>
	/// Characters in the HP text: the digits of both numbers plus one for the slash. HP 850 of 1000
	/// gives 3 + 4 + 1 = 8.
	/// </summary>
	private int GetHpTextWidth()
	{
		int width = 1;	// /の分
		width += GetNumberTextWidth(DeckManager.Instance.HitPoint);
		width += GetNumberTextWidth(DeckManager.Instance.MaxHitPoint);
		return width;
	} 

	/// <summary>
	/// Keeps the status icon just left of the right-pivoted HP label. Each character is estimated
	/// at half the font size times the label's x scale, plus a 10 unit gap. With scale 1 and 8
	/// characters, 8 × 9 + 10 = 82, so the icon's x becomes the label x minus 82. Only x changes; y
	/// and z keep their current values.
	/// </summary>
	private void UpdateStatusSpritePos()
	{
		const int fontSize = 18;
		var scaleX = fontSize * playerHPLabel.gameObject.transform.localScale.x / 2;

		var statusPos = playerStatusSprite.gameObject.transform.localPosition;

		var width = ((GetHpTextWidth() * scaleX) + 10);
		var baseX = (int)(playerHPLabel.gameObject.transform.localPosition.x);

		playerStatusSprite.gameObject.transform.localPosition = new Vector3(
			baseX - (int)width,
			statusPos.y,
			statusPos.z);
	}

	/// <summary>
	/// Creates a 1×1 collision box on the layer and moves the deck root next to it at the origin
	/// with unit scale. Returns the box's depth, which CreateDeckMember hands to every slot as its
	/// base priority.
	/// </summary>
	private int CreateBtlDeckCollosionBox(UILayer lyr)
	{
		int posX = 0;
		int posY = 0;
		int width = 1;
		int height = 1;
		UILayoutCollisionBox cbox = new UILayoutCollisionBox(lyr, posX, posY, width, height);
		cbox.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject deckObject = UIManager.Instance.CreateCollisionBox(cbox, null);
		deckMember.AnimeObject.AddComponent<UISprite>();
		deckMember.AnimeObject.transform.parent = deckObject.transform.parent;
		deckMember.AnimeObject.transform.localPosition = Vector3.zero;
		deckMember.AnimeObject.transform.localScale = Vector3.one;

		int basePriority = deckObject.GetComponent<UIWidget>().depth;

		return basePriority;
	}

	/// <summary>
	/// Builds the decorative layers of one slot under its sprite root. First come an effect sprite
	/// with a MitamaEffect, a status icon and a small circle button passed to that MitamaEffect;
	/// then a base circle, a hidden status mark and a hidden delay mark. attrSprite is assigned
	/// twice, and the caller receives the base circle from the last assignment.
	/// </summary>
	private void CreateMitamaEffect(
		int PosX, 
		int PosY, 
		int Width,
		int Height,
		out UISprite attrSprite, 
		out UISprite statusSprite,
		out UISprite delaySprite,
		GameObject parent,
		int i)
	{
		{	// エフェクト
			UILayoutSprite layoutEff = null;
			layoutEff = new UILayoutSprite(UILayer.LAYER_MIDDLE, "mtm_eff_s_0_00", (PosX - 12), (PosY + 1), 126, 126, false);
			layoutEff.uiAtlas = mitamaEffectAtlas;
			layoutEff.uiPivot = UIWidget.Pivot.BottomLeft;
			GameObject obj = UIManager.Instance.CreateSprite(layoutEff, null);
			obj.name = "MitamaEffectSprite";
			attrSprite = obj.GetComponent<UISprite>();

			UIManager.RelateParentChild(parent, obj, false);

			//--------------------
			// 状態アイコン
			UILayoutSprite layoutStatus = new UILayoutSprite(UILayer.LAYER_MIDDLE, "mtm_eff_s_0_00", (PosX + 68), (PosY + 0), 36, 36, false);
			layoutStatus.uiAtlas = mitamaEffectAtlas;
			layoutStatus.uiPivot = UIWidget.Pivot.BottomLeft;
			GameObject objStatus = UIManager.Instance.CreateSprite(layoutStatus, null);
			UISprite	uiStatusSprite = objStatus.GetComponent<UISprite>();
			UIManager.RelateParentChild(parent, objStatus, false);

			// デバッグ用ボタン
			UILayoutSprite debugInfoBtn = new UILayoutSprite(UILayer.LAYER_MIDDLE, "com_mrk_circle_00", (PosX + 72), (PosY - 2), 28, 28, false);
			debugInfoBtn.uiPivot = UIWidget.Pivot.BottomLeft;
			debugInfoBtn.uiAtlas = AtlasManager.Instance.GetAtlas(SceneType.ST_BATTLE);
			GameObject objDebugInfoBtn = UIManager.Instance.CreateSprite(debugInfoBtn, null);
			UIManager.RelateParentChild(parent, objDebugInfoBtn, false);

			// The MitamaEffect sits on the effect sprite object, and CreateDeckMember later hands
			// it to this slot's BattleUnitTurn, so the array index must match the slot index.
			mtmEffect[i] = obj.AddComponent<MitamaEffect>();
			mtmEffect[i].Init(objDebugInfoBtn.GetComponent<UISprite>(), uiStatusSprite);
		}

		//マズはスプライトに乗っかるいわゆる土台の描画
		//まず、削除されるはずだった丸い土台からします
		string base_Name = string.Format("com_prt_circle_{0:00}", 0);
		UILayoutSprite layout_bace = new UILayoutSprite(UILayer.LAYER_MIDDLE, base_Name, PosX, PosY, Width, Height, false);
		layout_bace.uiAtlas = UIManager.Instance.UICommonAtlas;
		layout_bace.uiPivot = UIWidget.Pivot.BottomLeft;
		GameObject obj_base = UIManager.Instance.CreateSprite(layout_bace, null);
		attrSprite = obj_base.GetComponent<UISprite>();

		UIManager.RelateParentChild(parent, obj_base, false);

		// いわゆる忘却マーク
		UILayoutSprite layoutStatusBack = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_seikai_batu_s", PosX, PosY, Width, Height, false);
		layoutStatusBack.uiPivot = UIWidget.Pivot.BottomLeft;
		GameObject objStatusBack = UIManager.Instance.CreateSprite(layoutStatusBack, null);
		// Starts hidden; the caller passes it on as the slot's status sprite.
		statusSprite = objStatusBack.GetComponent<UISprite>();
		objStatusBack.SetActive(false);
		UIManager.RelateParentChild(parent, objStatusBack, false);

		// 遅延マーク
		UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_mrk_delay", (PosX + Width), PosY - Height, 28, 28, false);
		layout.uiPivot = UIWidget.Pivot.TopRight;
		GameObject obj2 = UIManager.Instance.CreateSprite(layout, null);
		delaySprite = obj2.GetComponent<UISprite>();
		obj2.SetActive(false);
		UIManager.RelateParentChild(parent, obj2, false);
	}

	/// <summary>
	/// Builds the unit icon for one slot. The base layout is 94×94, offset 5 right and 5 down from
	/// PosX/PosY, and is returned so CreateAdditiveSprite can reuse its geometry. A hidden balloon
	/// is centred over it at a fixed y of 488. The slot root moves to the icon's position, the
	/// sprite root sits under it at zero, and a collision box over the same rectangle supplies the
	/// collider.
	/// </summary>
	private void CreatePlayerSprite(
		out UILayoutSprite layout,
		UILayer lyr,
		int PosX,
		int PosY,
		out GameObject plyrSprite,
		out BoxCollider col,
		out UISprite balloonSprite,
		GameObject parent,
		GameObject spriteRoot)
	{
		//マズはスプライトに乗っかるいわゆる土台の描画
		//まず、削除されるはずだった丸い土台からします
		layout = new UILayoutSprite(lyr, "com_prt_circle_04", PosX + 5, PosY - 5, 94, 94, false);
		layout.uiPivot = UIWidget.Pivot.BottomLeft;
		layout.uiAtlas = UIManager.Instance.UICommonAtlas;
		//色付いたマーブルです
		UILayoutSprite heroUIlayout;
		heroUIlayout = new UILayoutSprite(lyr, "btl_prt_mitama_balloon", (layout.PosX + layout.Width / 2), 488, 132, 160, false);
		heroUIlayout.uiPivot = UIWidget.Pivot.Bottom;
		GameObject heroUIBack = UIManager.Instance.CreateSprite(heroUIlayout, null);
		balloonSprite = heroUIBack.GetComponent<UISprite>();
		balloonSprite.name = "balloonSprite";

		//ここからスプライトを表示------------------------
		plyrSprite = UIManager.Instance.CreateSprite(layout, null);
		Vector3 pos = plyrSprite.transform.localPosition;

		// 操作用の親
		UIManager.RelateParentChild(parent, parent, false);
		// The slot root takes the icon sprite's position, so the sprite root placed at zero below,
		// and its children, line up with the icon.
		parent.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
		parent.transform.localScale = Vector3.one;

		UIManager.RelateParentChild(parent, heroUIBack, false);
		heroUIBack.SetActive(false);

		spriteRoot.transform.parent = parent.transform;
		spriteRoot.transform.localPosition = Vector3.zero;
		spriteRoot.transform.localScale = Vector3.one;

		UIManager.RelateParentChild(spriteRoot, plyrSprite, false);

		{
			UILayoutCollisionBox boxData = new UILayoutCollisionBox(layout.layer, layout.PosX, layout.PosY, layout.Width, layout.Height);
			boxData.uiPivot = UIWidget.Pivot.BottomLeft;
			GameObject box = UIManager.Instance.CreateCollisionBox(boxData, null);

			UIManager.RelateParentChild(parent, box, false);

			col = box.GetComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// Creates a copy of the base layout drawn with the additive version of the common atlas, at
	/// the same place and size, parented to the slot root and fully transparent at first. The
	/// passed layout's atlas is changed in place.
	/// </summary>
	private void CreateAdditiveSprite(
		int Width,
		int Height,
		UILayoutSprite layout,
		GameObject parent,
		out UISprite uiSpriteAdditive)
	{
		// 加算描画スプライト作成
		{
			UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(UIManager.Instance.UICommonAtlas);
			layout.uiAtlas = additiveAtlas;
			GameObject objAdditive = UIManager.Instance.CreateSprite(layout, null);
			UIManager.RelateParentChild(parent, objAdditive, false);
			uiSpriteAdditive = objAdditive.GetComponent<UISprite>();
			uiSpriteAdditive.alpha = 0;
		}
	}

	/// <summary>
	/// Builds all eleven slots from the last to the first. Slots step 35 units left from x 409, so
	/// slot 10 is at 409 and slot 1 at 94, while slot 0 is forced to x 14, leaving a wider gap
	/// before the acting unit. All share the base y of 515. Each slot gets a root, a sprite root,
	/// its icon, effects, an additive overlay, and a BattleUnitTurn stored in btlUnitTurn[i] with
	/// PickupUnitTurnIcon as its pick-up callback.
	/// </summary>
	private void CreateDeckMember(
		UILayer lyr,
		UIAtlas mitamaAtlas,
		int defaultPriority)
	{
		int PosX = 409;						// デッキメンバーの配布位置 X

		var rootObj = deckMember.AnimeObject;

		for (int i = ACTIVE_UNIT_TURN_NUM - 1; i >= 0; i--)
		{
			bool	isTop = (i == 0);

			int Width = 104;
			int Height = 104;
			int margin = 515;
			int addPosX = -35;

			var unitTrnRootObj = new GameObject("TurnRootObject" + i);
			var unitTrnSprRootObj = new GameObject("TurnSpriteRoot" + i);

			UISprite mitamaAttributes = null;
			UISprite statusSprite = null;
			UISprite delaySprite = null;
			UISprite balloonSprite = null;
			GameObject plyrSprite = null;
			BoxCollider col = null;
			if (isTop)
			{
				PosX = 14;
			}

			{	// 下はマズはスプライトに乗っかるいわゆる土台の描画
				UILayoutSprite layout = null;
				UIManager.RelateParentChild(rootObj, unitTrnRootObj, false);

				CreatePlayerSprite(out layout, lyr, PosX, margin, out plyrSprite, out col, out balloonSprite, unitTrnRootObj, unitTrnSprRootObj);
				CreateMitamaEffect(PosX, margin, Width, Height, out mitamaAttributes, out statusSprite, out delaySprite, unitTrnSprRootObj, i);
				UISprite	uiSpriteAdditive;
				CreateAdditiveSprite(Width, Height, layout, unitTrnRootObj, out uiSpriteAdditive);

				var btlUnitTurnScript = unitTrnRootObj.AddComponent<BattleUnitTurn>();
				btlUnitTurnScript.Init(plyrSprite.GetComponent<UISprite>(), col, mitamaAttributes, statusSprite, delaySprite, uiSpriteAdditive, mitamaAtlas, enemyAtlas, defaultPriority, mtmEffect[i], PickupUnitTurnIcon, unitTrnSprRootObj, balloonSprite);
				btlUnitTurn[i] = btlUnitTurnScript;
				plyrSprite.name = "Turn" + i;

			}

			PosX += addPosX;
		}
	}

	/// <summary>
	/// Builds the special-skill button: a 104×104 collision box carrying ASpriteInteract under the
	/// deck root, a dark base and label sprite as its children, an additive copy of the label
	/// tinted black, and two right-pivoted labels for current and maximum points.
	/// </summary>
	private void CreateSpecialSkill(UILayer lyr, UIAtlas additiveAtlas)
	{
		// 必殺タブ表示（ボタンも兼ねる）
		int PosX = 2;
		int PosY = 419;
		int width = 104;
		int height = 104;
		UILayoutCollisionBox boxData = new UILayoutCollisionBox(lyr, PosX, PosY, width, height);
		boxData.uiPivot = UIWidget.Pivot.TopLeft;
		skillButtonObject = UIManager.Instance.CreateCollisionBox(boxData, null);
		skillButtonObject.AddComponent<ASpriteInteract>();
		UIManager.RelateParentChild(deckMember.AnimeObject, skillButtonObject, false);

		// たまふり 黒部分
		PosX = 0;
		PosY = 525;
		width = 120;
		height = 32;
		UILayoutSprite black = new UILayoutSprite(UILayer.LAYER_MIDDLE,
													"btl_prt_tamafuribase",
													PosX, PosY, width, height, false);
		black.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject uiBlack = UIManager.Instance.CreateSprite(black, null);
		UIManager.RelateParentChild(skillButtonObject, uiBlack, false);

		// たまふり 白文字　背面
		PosY = 524;
		width = 24;
		height = 32;
		int blkLbX = 4 + 10;
		UILayoutSprite bgLabelLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE,
																"btl_mrk_tamafuri",
																blkLbX, PosY, width, height, false);
		bgLabelLayout.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject bgLabelObj = UIManager.Instance.CreateSprite(bgLabelLayout, null);
		UIManager.RelateParentChild(skillButtonObject, bgLabelObj, false);
		bgLabelObj.SetActive(true);

		UILayoutSprite blinkBgLayout = new UILayoutSprite(UILayer.LAYER_MIDDLE,
															"btl_mrk_tamafuri",
															blkLbX, PosY, width, height, false);
		blinkBgLayout.uiPivot = UIWidget.Pivot.TopLeft;
		blinkBgLayout.uiAtlas = additiveAtlas;
		tamafuriBlinkObj = UIManager.Instance.CreateSprite(blinkBgLayout, null);
		UIManager.RelateParentChild(skillButtonObject, tamafuriBlinkObj, false);
		tamafuriBlinkObj.SetActive(true);

		UISprite tamafuriBlinkBG = tamafuriBlinkObj.GetComponent<UISprite>();
		tamafuriBlinkBG.alpha = 1.0f;
		tamafuriBlinkBG.color = Color.black;	// 白テクスチャのテイントで出す

		// たまふり ゲージ最大値
		int LabelW = 18;
		AdjustParam param = DataManager.Instance.adjust_param;
		int maxSkillPt		= btlCtrl.MaxSpecialSkillPoint;
		// BTL_FOUR_TRUE_GET_SPECIAL divides the raw points for display, and Mathf.Max keeps the
		// divisor at least 1 so a zero setting cannot divide by zero. With a maximum of 300 and a
		// divisor of 100 the label reads "/ 3", since {0,2} right-aligns to two characters.
		int percentDiv		= Mathf.Max(param.GetValue(E_PARAM.BTL_FOUR_TRUE_GET_SPECIAL), 1);

		UILayoutLabel lblMaxLayout = new UILayoutLabel(UILayer.LAYER_FRONT
															, string.Format("/{0,2}", maxSkillPt / percentDiv)
															, LabelW, 90, 530 + (LabelW / 2) + 5, UILabelEffect.OUTLINE, Color.black);
		objLabelPtMax = UIManager.Instance.CreateLabel(lblMaxLayout, null);
		UILabel lblMax = objLabelPtMax.GetComponent<UILabel>();
		lblMax.color = Color.white;
		lblMax.pivot = UIWidget.Pivot.Right;
		UIManager.RelateParentChild(deckMember.AnimeObject, objLabelPtMax, false);

		// たまふり　ゲージ現在地
		const int lblHeight = 24;
		// Starts as " 0"; UpdateTamafuriGauge rewrites it with the same two-character padding.
		UILayoutLabel lblLayout = new UILayoutLabel(UILayer.LAYER_FRONT
														, string.Format(" 0", 0)
														, lblHeight, 58, 525 + (lblHeight / 2) + 4, UILabelEffect.OUTLINE, Color.black);
		objLabelPtNow = UIManager.Instance.CreateLabel(lblLayout, null);
		UILabel lbl = objLabelPtNow.GetComponent<UILabel>();
		lbl.color = Color.white;
		lbl.pivot = UIWidget.Pivot.Right;
		UIManager.RelateParentChild(deckMember.AnimeObject, objLabelPtNow, false);
	}

	/// <summary>
	/// Builds the HP gauge, damage counter, HP label and status icon under the deck root, and
	/// registers the gauge, its shake effect and the damage counter with DeckManager. The HP label
	/// must exist before UpdateStatusSpritePos is called at the end.
	/// </summary>
	private void CreatePlayerGaugeAndIcon()
	{
		// HPバー
		UILayoutGauge layoutGauge = new UILayoutGauge(
			UILayer.LAYER_MIDDLE,
			"btl_prt_hpbar_01",
			"btl_prt_hpbar_00",
			119, 530, 420, 28
		);
		layoutGauge.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject objGauge = UIManager.Instance.CreateGauge(layoutGauge, null, UISprite.Type.Sliced, true, false, false, true);
		var quake = objGauge.AddComponent<QuakeEffect>();
		quake.Init(QuakeEffect.Type.DAMAGE);
		DeckManager.Instance.SetQuakeEffectScript(quake);
		UIManager.SetGaugeColor(objGauge, playerHpColor);
		objGauge.transform.localPosition += new UnityEngine.Vector3(0, 0, -0.1f);
		playerGauge = objGauge.GetComponent<UISlider>();
		var hpGauge = objGauge.AddComponent<BattleHpGauge>();
		hpGauge.Init(playerGauge, 1.0f);
		DeckManager.Instance.SetHpGaugeScript(hpGauge);

		UIManager.RelateParentChild(deckMember.AnimeObject, objGauge, false);

		{   // キャラに与えたダメージ表示
			// Centres the damage counter horizontally on the layout width.
			int digit = UIManager.Instance.ImageWidth / 2;
			int PosY = 546;
			UILayoutCounterLabel counterLayout = new UILayoutCounterLabel(
				UILayer.LAYER_MIDDLE,
				-1,
				32,
				false,
				true,
				digit, PosY, UILabelEffect.OUTLINE, Color.white
			);
			counterLayout.uiPivot = UIWidget.Pivot.Center;
			GameObject obj = UIManager.Instance.CreateCounterLabel(counterLayout, null);
			UIManager.RelateParentChild(deckMember.AnimeObject, obj, false);
			obj.name = "playerDamageLabel";
			DeckManager.Instance.SetDamageLabel(obj.GetComponent<UICountNumber>());
		}

		// HP数値
		{
			string text = string.Format("{0}/{1}", DeckManager.Instance.HitPoint, DeckManager.Instance.MaxHitPoint);
			int PosX = 520;
			int PosY = 20 + 516;
			UILayoutLabel lblHpLayout = new UILayoutLabel(UILayer.LAYER_FRONT
															, text
															, 18, PosX, PosY, UILabelEffect.OUTLINE, Color.black);
			// Right-pivoted so the text grows leftward from x 520; UpdateStatusSpritePos relies on
			// this when it places the icon left of the text.
			lblHpLayout.uiPivot = UIWidget.Pivot.TopRight;
			var lbl = UIManager.Instance.CreateLabel(lblHpLayout, null);
			playerHPLabel = lbl.GetComponent<UILabel>();
			playerHPLabel.color = Color.white;

			UIManager.RelateParentChild(deckMember.AnimeObject, lbl, false);
		}

		// 忘却スプライト
		{
			int width = 24;
			int height = 24;
			int PosX = 311;
			int PosY = 538;
			UILayoutSprite layout = new UILayoutSprite(
				UILayer.LAYER_MIDDLE, PlayerStatusStillName[BattleStatus.Type.UNCONSCIOUS],
				PosX + width / 2, PosY + height / 2, width, height, false);
			var obj = UIManager.Instance.CreateSprite(layout, null);
			UIManager.RelateParentChild(deckMember.AnimeObject, obj, false);
			playerStatusSprite = obj.GetComponent<UISprite>();

			// Captured before Update ever scales the icon, so it holds the unpulsed size.
			defaultScale = playerStatusSprite.transform.localScale;

			UpdateStatusSpritePos();
		}
	}

	/// <summary>
	/// Builds the fever gauge from a base, a plain symbol and a coloured symbol that fills
	/// vertically from 0; the coloured one carries ASpriteInteract for taps. It then builds the
	/// skill tooltip, whose icon starts invisible, and three buff rows 30 units apart at y 44, 74
	/// and 104. Each row sits under a hidden StatusRoot child of playerSkillInfoRoot and has its
	/// own additive overlay. All row tooltips are registered with the SkillExpTooltipManager at the
	/// end.
	/// </summary>
	private void CreateFever(UIAtlas additiveAtlas)
	{
		// フィーバーゲージ

		// フィーバーの下敷き
		int Width = 84;
		int Height = 84;
		int dispWidth = 64;
		int dispHeight = 64;
		// These sprites are placed by their centre: 456 + 84 / 2 = 498 and 442 + 84 / 2 = 484.
		int disp_PosX = 456 + (Width / 2);
		int disp_PosY = 442 + (Height / 2);
		UILayoutSprite layoutBase = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_ranbu_base", disp_PosX, disp_PosY , Width, Height, false);
		GameObject uiObjBase = UIManager.Instance.CreateSprite(layoutBase, null);
		uiObjBase.name = "fever_base";
		UIManager.RelateParentChild(deckMember.AnimeObject, uiObjBase, false);

		// フィーバーシンボル　元絵
		UILayoutSprite layoutActiveBurst = new UILayoutSprite(UILayer.LAYER_MIDDLE, "btl_prt_ranbu_00", disp_PosX, disp_PosY, dispWidth, dispHeight, false);
		GameObject uiObjActiveBurst = UIManager.Instance.CreateSprite(layoutActiveBurst, null);
		uiObjActiveBurst.name = "fever_base";
		UIManager.RelateParentChild(deckMember.AnimeObject, uiObjActiveBurst, false);

		// フィーバーシンボル　色バージョン
		UILayoutActiveSprite layoutActiveFever = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "btl_prt_ranbu_01", disp_PosX, disp_PosY, dispWidth, dispHeight);
		GameObject uiObjActiveFever = UIManager.Instance.CreateActiveSprite(layoutActiveFever, null);
		uiObjActiveFever.name = "fever_face";
		UIManager.RelateParentChild(deckMember.AnimeObject, uiObjActiveFever, false);
		feverGauge = uiObjActiveFever.GetComponent<UISprite>();
		feverGauge.type = UISprite.Type.Filled;
		feverGauge.fillDirection = UISprite.FillDirection.Vertical;
		feverGauge.fillAmount = 0.0f;

		uiObjActiveFever.AddComponent<ASpriteInteract>();

		//---------------------------------------------------
		// skill exp
		playerSkillInfoRoot = new GameObject("PlayerSkillInfoRoot");
		// Sits beside the deck root, not under it, so hiding or fading the deck leaves the buff
		// rows alone; OnFinalize destroys it separately.
		playerSkillInfoRoot.transform.parent = deckMember.AnimeObject.transform.parent;
		playerSkillInfoRoot.transform.localPosition = Vector3.zero;
		playerSkillInfoRoot.transform.localScale = Vector3.one;

		skillExpTooltipNgr = gameObject.AddComponent<SkillExpTooltipManager>();

		UILayoutTooltip layoutTooltip = new UILayoutTooltip(UILayer.LAYER_FOREFRONT,
																"btl_win_hissatu_e", 50, 50, 100, 100, false);
		layoutTooltip.uiPivot = UIWidget.Pivot.Center;

		UILayoutLabel layoutText = new UILayoutLabel(UILayer.LAYER_FOREFRONT,
														"a", 24, 50, 50, UILabelEffect.OUTLINE, Color.black);
		layoutText.uiPivot = UIWidget.Pivot.Center;

		tooltipObject = UIManager.Instance.CreateTooltip(layoutTooltip, layoutText, null, UISprite.Type.Sliced);
		UILabel	tooltipLabel = tooltipObject.GetComponentInChildren<UILabel>();
		tooltipLabel.color = Color.white;
		tooltipLabel.pivot = UIWidget.Pivot.Right;
		tooltipLabel.alignment = NGUIText.Alignment.Left;

		UISprite	tooltipSprite = tooltipObject.GetComponentInChildren<UISprite>();
		tooltipSprite.color = new Color(0.450980f, 0.243137f, 0.156863f, 1);
		tooltipSprite.pivot = UIWidget.Pivot.Right;

		UILayoutSprite layoutSkillSymbol = new UILayoutSprite
		(
			UILayer.LAYER_FOREFRONT, "btl_mrk_ticket_00",
			50, 50, 18, 18, false
		);
		layoutSkillSymbol.uiPivot = UIWidget.Pivot.Center;
		GameObject skillSymbol = UIManager.Instance.CreateSprite(layoutSkillSymbol, null);

		UISprite skillSymbolSprite = skillSymbol.GetComponentInChildren<UISprite>();
		skillExpTooltipNgr.IconSprite	= skillSymbolSprite;
		skillSymbolSprite.alpha			= 0;
		skillSymbolSprite.pivot			= UIWidget.Pivot.Right;

		UIManager.RelateParentChild(tooltipObject, skillSymbol, false);

		int startX			= 2 + 485;
		int labelX			= 516;
		int startY			= 44;
		// Width and Height are reused here as the 28×28 row icon size.
		Height			= 28;
		Width			= 28;
		int LabelHeight		= 18;
		int labelY			= 46;
		int offset			= 0;
		var skillTooltipList = new List<SkillExpTooltip>();

		for (int i = 0; i < BTL_STATUS_INFO_NUM; ++i)
		{
			GameObject		statusRoot		= new GameObject("StatusRoot" + i);
			var layoutActive = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "btl_mrk_ticket_00",
														startX, startY + offset, Width, Height);
			layoutActive.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiObjStSprite = UIManager.Instance.CreateActiveSprite(layoutActive, null);
			var	skillTooltip = uiObjStSprite.AddComponent<SkillExpTooltip>();
			skillTooltip.Init(skillExpTooltipNgr);
			skillTooltipList.Add(skillTooltip);

			statusRoot.transform.parent = uiObjStSprite.transform.parent;

			UIManager.RelateParentChild(statusRoot, uiObjStSprite, false);
			UISprite layoutStatusSprite = uiObjStSprite.GetComponent<UISprite>();

			var layoutNumText = new UILayoutLabel(UILayer.LAYER_MIDDLE, "0", LabelHeight,
												labelX, labelY + offset,
												UILabelEffect.OUTLINE, Color.black);
			layoutNumText.uiPivot = UIWidget.Pivot.TopLeft;
			GameObject uiObjText = UIManager.Instance.CreateLabel(layoutNumText, null);
			UIManager.RelateParentChild(statusRoot, uiObjText, false);
			UILabel lbl = uiObjText.GetComponent<UILabel>();
			lbl.color = Color.white;

			btlStatusInfo[i] = new BtlStatusInfo(statusRoot, layoutStatusSprite, lbl, skillTooltip);

			// Rows start hidden; UpdatePlayerStatus shows only those that receive a status it
			// handles.
			statusRoot.SetActive(false);

			UIManager.RelateParentChild(playerSkillInfoRoot, statusRoot, false);

			// The same layout is reused for the overlay with the additive atlas swapped in, so the
			// overlay has the row icon's exact position and size.
			layoutActive.uiAtlas = additiveAtlas;
			var uiObjStSprite2 = UIManager.Instance.CreateActiveSprite(layoutActive, null, UISprite.Type.Sliced);
			additiveSprites[i] = uiObjStSprite2.GetComponent<UISprite>();
			additiveSprites[i].alpha = 0;

			offset += 30;
		}

		skillExpTooltipNgr.Init(skillTooltipList);
	}

	/// <summary>
	/// Wires each slot in the order. Slots holding a non-enemy unit call PressEnd on release, other
	/// slots get no release callback, and every slot resets the pick-up highlight when dragged off.
	/// </summary>
	private void CreateMitamaInfoButton()
	{
		for (var i = 0; i < activeUnitTurn.Count; i++)
		{
			var unit = activeUnitTurn[i].btlUnitTurn.GetUnitBase();
			if (unit && !unit.isEnemy)
			{
				activeUnitTurn[i].btlUnitTurn.SetOnReleaseFunc(PressEnd);
			}
			else
			{
				activeUnitTurn[i].btlUnitTurn.SetOnReleaseFunc(null);
			}
			activeUnitTurn[i].btlUnitTurn.SetOnDragOutSpriteCallback(ResetUnitTurnIcon);
		}
	}

	/// <summary>
	/// Builds the UI parts in a required order. The atlases come first because the slots use them.
	/// Next comes the deck collision box, whose depth becomes the slots' base priority, then the
	/// slots, the HP parts, the skill button (which reads btlCtrl from Init) and the fever and buff
	/// parts. The deck is left hidden until SetEnable or the encounter effect shows it.
	/// </summary>
	public void CreateUI(UILayer lyr, UIAtlas eneAtlas, UIAtlas mitamaAtlas)
	{
		enemyAtlas = eneAtlas;
		mitamaEffectAtlas = AtlasManager.Instance.GetMitamaEffectAtlas();

		UIAtlas uiAtlas     = AtlasManager.Instance.GetAtlas(SceneType.ST_BATTLE);
		UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(uiAtlas);

		int defaultPriority = CreateBtlDeckCollosionBox(lyr);
		CreateDeckMember(lyr, mitamaAtlas, defaultPriority);
		CreatePlayerGaugeAndIcon();
		CreateSpecialSkill(lyr, additiveAtlas);
		CreateFever(additiveAtlas);
		deckMember.AnimeObject.SetActive(false);
	}

	/// <summary>
	/// Returns an array of exactly turn entries holding the first units of the given side in turn
	/// order, compared by isEnemy only. If fewer exist, the remaining entries stay null. With order
	/// [P1, E1, P2, P3] and turn 2 for players, it returns [P1, P2].
	/// </summary>
	public UnitBase[] GetEarliestTurnUnit(int turn, bool isEnemy)
	{
		UnitBase[] units = new UnitBase[turn];
		for (int i = 0; i < units.Length; ++i) units[i] = null;

		int cursor = 0;
		int ri = 0;
		for (; cursor < activeUnitTurn.Count; ++cursor)
		{
			var unit = activeUnitTurn[cursor].unit;
			if (unit.isEnemy == isEnemy)
			{
				units[ri] = unit;
				ri++;
			}

			if (ri >= turn)
			{
				break;
			}
		}

		return units;
	}
	/// <summary>
	/// Collects player units whose speedClear equals speed, keeping turn order.
	/// </summary>
	public UnitBase[] GetSpecificSpeedUnits(int speed)
	{
		List<UnitBase> units = new List<UnitBase>();
		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			UnitBase u = activeUnitTurn[i].unit;
			if (!u.isEnemy && u.speedClear == speed)
			{
				units.Add(u);
			}
		}
		return units.ToArray();
	}

	/// <summary>
	/// The acting unit is always index 0; the list indexer throws if the order is empty.
	/// </summary>
	public UnitBase GetActiveUnit()
	{
		return activeUnitTurn[0].unit;
	}

	private UnitTurn GetActiveUnitTurn()
	{
		return activeUnitTurn[0];
	}

	/// <summary>
	/// Prefers the player picked during BS_SELECT_KIND_2, otherwise the acting unit.
	/// </summary>
	public UnitBase	GetSPSkillUnit()
	{
		return spSkillSelectedUnit != null ? spSkillSelectedUnit : GetActiveUnit();
	}

	/// <summary>
	/// Ignores the call outside BS_SELECT_KIND_2, so a pick made in another state leaves the
	/// previous selection in place.
	/// </summary>
	private void SetSPSkillSelectedUnit(UnitBase unit)
	{
		if (btlCtrl.GetBattleState() == BattleController.BattleState.BS_SELECT_KIND_2)
			spSkillSelectedUnit = unit;
	}

	public void ResetSPSkillUnit()
	{
		spSkillSelectedUnit = null;
	}

	/// <summary>
	/// Removes enemies that are dead, and boss parts (UT_BOSS_P) that are no longer alive, starting
	/// each one's death effect. The loop runs backwards so RemoveAt does not shift entries still to
	/// be visited. Only when isSkill is true does it wait for the effects and then renumber and
	/// redraw the order; otherwise the removed entries are just dropped from the list.
	/// </summary>
	public void UpdateActiveTurn(bool isSkill)
	{
		List<BattleDeckInfo.UnitTurn> deadUnitTurn = new List<BattleDeckInfo.UnitTurn>();
		for (int i = activeUnitTurn.Count - 1; i >= 0; --i)
		{
			if (activeUnitTurn[i].unit.isEnemy)
			{
				UnitEnemy ene = (UnitEnemy)activeUnitTurn[i].unit;
				if (ene.isDead)
				{
					activeUnitTurn[i].btlUnitTurn.DeadEffect();
					deadUnitTurn.Add(activeUnitTurn[i]);
					activeUnitTurn.RemoveAt(i);
				}
				else if (ene.unitType == UnitBase.UnitType.UT_BOSS_P &&
						 !ene.IsAlive())
				{
					activeUnitTurn[i].btlUnitTurn.DeadEffect();
					deadUnitTurn.Add(activeUnitTurn[i]);
					activeUnitTurn.RemoveAt(i);
				}
			}
		}
		if (isSkill) 
		{
			// Set before the coroutine starts, so a caller polling IsPlayingUnitTurnEffect sees
			// true straight away.
			isPlayingUnitTurnEffect = true;
			StartCoroutine(ModifyUnitTurn(deadUnitTurn));
		}
	}

	public void UpdateSpecialSkillEnable(int index, bool isEnable)
	{
		if (0 <= index &&
			index < activeUnitTurn.Count &&
			activeUnitTurn[index].btlUnitTurn != null)
		{
			activeUnitTurn[index].btlUnitTurn.SetAttributeEffectActive(isEnable);
		}
	}

	public bool IsPlayingUnitTurnEffect { get { return isPlayingUnitTurnEffect; } }
	/// <summary>
	/// Waits one frame at a time until none of the removed slots is still playing its death effect,
	/// then renumbers attackTurn and redraws the slots. It always yields at least once, even for an
	/// empty list.
	/// </summary>
	private IEnumerator ModifyUnitTurn(List<UnitTurn> unitTurn)
	{
		isPlayingUnitTurnEffect = true;

		// エフェクト再生中待ち
		bool	isWait = true;
		while (isWait)
		{
			bool	isPlayingEff = false;
			for (int i = 0; i < unitTurn.Count; ++i)
			{
				if (unitTurn[i].btlUnitTurn.IsPlayingDeadEffect())
				{
					isPlayingEff = true;
					break;
				}
			}

			isWait = isPlayingEff;

			yield return null;
		}

		UpdateActionTurn();
		UpdateUIActiveTurn();
		isPlayingUnitTurnEffect = false;
	}

	/// <summary>
	/// Returns the unit's position in the order, or 0 when the unit is not in it.
	/// </summary>
	private int GetUnitIndex(UnitBase unit)
	{
		int index = 0;
		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			UnitTurn at = activeUnitTurn[i];
			if (unit == at.unit)
			{
				index = i;
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// Returns the entry for the unit, or null when the unit is absent.
	/// </summary>
	private UnitTurn GetUnitTurn(UnitBase unit)
	{
		UnitTurn t = null;
		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			UnitTurn at = activeUnitTurn[i];
			if (unit == at.unit)
			{
				t = at;
				break;
			}
		}

		return t;
	}

	/// <summary>
	/// True unless the player is in the last slot, meaning SwitchActiveTurn has a later slot to
	/// move it into. An absent unit counts as index 0.
	/// </summary>
	public bool IsEnableSwitchActiveTurn(UnitPlayer player)
	{
		int index = GetUnitIndex(player);
		return index < activeUnitTurn.Count - 1;
	}

	/// <summary>
	/// Advances the unit's phase and moves it one slot later. With [A, B, C, D] and B, removing B
	/// gives [A, C, D]; index 1 is below the count of 3, so B is inserted at 2, giving [A, C, B,
	/// D]. When the unit is already last, removal leaves index equal to the count and it is
	/// appended back at the end. attackTurn is not renumbered here.
	/// </summary>
	public void SwitchActiveTurn(UnitBase unit)
	{
		UnitTurn unitT = GetUnitTurn(unit);
		int index = GetUnitIndex(unit);
		unitT.unit.NextPhase();
		activeUnitTurn.RemoveAt(index);
		if (index < activeUnitTurn.Count)
		{
			activeUnitTurn.Insert(index + 1, unitT);
		}
		else
		{
			activeUnitTurn.Add(unitT);
		}
		// SE
		SoundManager.Instance.PlaySE(E_SE.BTL_SP_SORT, 0.5f);
	}

	/// <summary>
	/// Returns a random permutation by drawing entries one at a time from the input list, which
	/// ends up empty. The draw repeats until at least one position holds a different entry from the
	/// original order; a single-entry list is accepted at once, since no other order exists. It
	/// also plays the sort sound.
	/// </summary>
	private List<UnitTurn> ShuffleList(List<UnitTurn> list)
	{
		List<UnitTurn> backupList = new List<UnitTurn>(list);
		List<UnitTurn> shuffleList = new List<UnitTurn>();
		bool isShufle = false;

		while (!isShufle)
		{
			while (list.Count > 0)
			{
				int rIndex = UnityEngine.Random.Range(0, list.Count);
				shuffleList.Add(list[rIndex]);
				list.RemoveAt(rIndex);
			}
			bool	bNoShuffle = false;

			// ユニットが1人以上の場合は元の配列と違うインスタンスになっていることを確認する。
			{
				for (int i = 0; i < backupList.Count; ++i)
				{
					if (backupList[i] != shuffleList[i])
					{
						bNoShuffle = true;
						break;
					}       
				}
			}

			// ユニットが1人の場合は（↑）の比較では分からないので、参照先が同じでないかを確認する。
			{
				if (backupList.Count == 1) bNoShuffle = true;
			}

			if (!bNoShuffle)
			{
				// Refills the input from the backup so the next draw starts from the full set.
				list = new List<UnitTurn>(backupList);
				shuffleList.Clear();
			}
			else
			{
				isShufle = true;
			}
		}

		// SE
		SoundManager.Instance.PlaySE(E_SE.BTL_SP_SORT, 0.5f);
		return shuffleList;
	}

	/// <summary>
	/// Shuffles only the units of one side while the other side keeps its exact slots. With [E1,
	/// P1, E2, P2] and enemies chosen, E1 and E2 swap, giving [E2, P1, E1, P2]. Each shuffled entry
	/// brings its own slot widget, and attackTurn is not renumbered here.
	/// </summary>
	private void ShuffleUnitActiveTurn(bool isEnemy)
	{
		// 対象のユニットターンのみ取り出す
		List<UnitTurn> tObj = new List<UnitTurn>();
		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			if (activeUnitTurn[i].unit.isEnemy == isEnemy)
			{
				tObj.Add(activeUnitTurn[i]);
			}
		}

		// SE
		SoundManager.Instance.PlaySE(E_SE.BTL_SP_SORT, 0.5f);

		// ユニットターンをシャッフル
		List<UnitTurn> m_ary2 = ShuffleList(tObj);

		// もとの順序にシャッフルしたユニットターンを入れる
		int index = 0;
		int indexArray = 0;
		for (; index < activeUnitTurn.Count; ++index)
		{
			if (activeUnitTurn[index].unit.isEnemy == isEnemy)
			{
				activeUnitTurn[index] = m_ary2[indexArray];
				indexArray++;
			}
		}
	}

	/// <summary>
	/// Shuffles the whole order. ShuffleList empties the old list object and this replaces it with
	/// the returned one, so references taken earlier through ActiveUnitTurn no longer follow the
	/// order.
	/// </summary>
	public void ShuffleActiveUnitTurn()
	{
		activeUnitTurn = ShuffleList(activeUnitTurn);
	}

	public void ShuffleOniActiveUnitTurn()
	{
		// 鬼のユニットを再ソート
		ShuffleUnitActiveTurn(true);
	}

	public void ShuffleMitamaActiveUnitTurn()
	{
		// 御霊のユニットを再ソート
		ShuffleUnitActiveTurn(false);
	}

	/// <summary>
	/// Uses the same search as ExecuteObstractionOne, skipping the acting unit at index 0, so it
	/// tells whether that method would move anything.
	/// </summary>
	public bool IsEnableExecuteObstractionOne(bool isEnemy)
	{
		// 対象のユニットターン取り出す
		UnitTurn turn = null;
		for (int i = 1; i < activeUnitTurn.Count; ++i)
		{
			if (activeUnitTurn[i].unit.isEnemy == isEnemy)
			{
				turn = activeUnitTurn[i];
				break;
			}
		}

		if (turn == null)
		{
			return false;
		}

		if (turn.unit.IsDelay())	// 遅延ステータスは順番変更を行わない
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Pushes the first unit of the given side after the acting one back by backTurn slots, capped
	/// at the end of the order, and gives it a one-turn DELAY status; a unit already delayed is
	/// left alone. With six entries, the target at index 2 and backTurn 3, five remain after
	/// removal and toIndex = min(5, 5) = 5, so it goes last. The sound plays only if the position
	/// changed and isSE is set.
	/// </summary>
	public void ExecuteObstractionOne(int backTurn, bool isEnemy, bool isSE = true)
	{
		// 対象のユニットターン取り出す
		UnitTurn turn = null;
		int index = -1;
		for (int i = 1; i < activeUnitTurn.Count; ++i)
		{
			if (activeUnitTurn[i].unit.isEnemy == isEnemy)
			{
				turn = activeUnitTurn[i];
				index = i;
				break;
			}
		}

		if (turn != null)
		{
			if (0 <= index &&
				index < activeUnitTurn.Count)
			{
				if (turn.unit.IsDelay())	// 遅延ステータスは順番変更を行わない
				{
					return;
				}

				// 対象のユニットを取り出して後ろに下げる
				activeUnitTurn.RemoveAt(index);
				int toIndex = Mathf.Min(index + backTurn, activeUnitTurn.Count);
				activeUnitTurn.Insert(toIndex, turn);
				// SE
				if (toIndex != index && isSE)
				{
					SoundManager.Instance.PlaySE(E_SE.BTL_SP_SORT, 0.5f);
				}
				turn.unit.AddStatus(BattleStatus.Type.DELAY, 1, Attribute.INVALID_ATTRIBUTE, 1, 1, false, false);
			}
		}
	}

	/// <summary>
	/// Rebuilds the order from suspend data in its saved order, without sorting. Entries with
	/// unitType 0 are players looked up by deck index; other entries are enemies, taken by index
	/// only when the index fits the enemy array and the saved hit points are positive. Without
	/// saved turn data it falls back to InitActiveTurn. The i-th restored unit gets slot widget i,
	/// so at most ACTIVE_UNIT_TURN_NUM units can be restored.
	/// </summary>
	public void InitActiveTurnFromSuspendData(UnitEnemy[] enemys, BtlSuspend.S_BATTLE_SUSPEND_DATA suspendData)
	{
		activeUnitTurn.Clear();
		List<UnitBase> turns = new List<UnitBase>();
		BtlSuspend.S_BTL_UNIT_DATA[]	suspendUnitTurn = suspendData.unitTurn;
		if (suspendUnitTurn != null)
		{
			for (int i = 0; i < suspendUnitTurn.Length; ++i)
			{
				if (suspendUnitTurn[i].unitType == 0)
				{
					var player = DeckManager.Instance.GetUnitPlayer(suspendUnitTurn[i].unitIndex);
					turns.Add(player);
				}
				else
				{
					if (enemys != null &&
						suspendUnitTurn[i].unitIndex < enemys.Length &&
						0 < suspendUnitTurn[i].hitPoint)
					{
						turns.Add(enemys[suspendUnitTurn[i].unitIndex]);
					}
				}
			}
			for (int i = 0; i < turns.Count; ++i)
			{
				activeUnitTurn.Add(new UnitTurn(turns[i], btlUnitTurn[i]));
			}

			// Every slot is updated, so slots past the end of the order are cleared with a null
			// unit.
			for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
			{
				if (i < activeUnitTurn.Count)
				{
					activeUnitTurn[i].unit.attackTurn = i;
				}
				var unit = (i < activeUnitTurn.Count) ? activeUnitTurn[i].unit : null;
				btlUnitTurn[i].SetUnit(unit, activeUnitTurn.Count);
			}
		}
		else
		{
			// サスペンドデータにユニット情報が無い場合、敵味方情報から作る（従来通りの処理）
			InitActiveTurn(enemys);
		}

		CreateMitamaInfoButton();
	}

	/// <summary>
	/// Sort comparer that puts the fastest unit first: a negative result means a goes before b.
	/// Ties fall through to power, then hit points, then identify, all descending. Two units with
	/// speed 10 and power 5 and 7 return 1, placing the power-7 unit first. Only equal values on
	/// all four give 0.
	/// </summary>
	private static int compareUnitSpeed(UnitBase a, UnitBase b)
	{
		if (a.speed > b.speed) return -1;
		if (b.speed > a.speed) return 1;

		if (a.power > b.power) return -1;
		if (b.power > a.power) return 1;

		if (a.hitPoint > b.hitPoint) return -1;
		if (b.hitPoint > a.hitPoint) return 1;

		if (a.identify > b.identify) return -1;
		if (b.identify > a.identify) return 1;

		return 0;
	}

	/// <summary>
	/// Builds the opening order from the up to five deck players with a valid ID and all enemies,
	/// rerolling each speed with SetSpeedRand before sorting with compareUnitSpeed. The i-th sorted
	/// unit is paired with slot widget i, so players plus enemies must not exceed
	/// ACTIVE_UNIT_TURN_NUM. attackTurn is set to each index, every slot gets its unit or null, and
	/// the slot callbacks are rewired.
	/// </summary>
	public void InitActiveTurn(UnitEnemy[] enemys)
	{
		activeUnitTurn.Clear();

		// DeckManagerから味方ﾕﾆｯﾄ, enemyListから敵ユニットを取得して
		// キャラSpeed値でソートしactiveへ格納していく
		// 敵、味方次の行動の更新を含める
		List<UnitBase> turns = new List<UnitBase>();
		for (int i = 0; i < 5; ++i)
		{
			UnitPlayer player = DeckManager.Instance.GetUnitPlayer(i);
			if (player.IsValidID())
			{
				// とりあえずUnitBase型でみんな格納しちゃう
				player.SetSpeedRand();
				turns.Add(player);
			}
		}
		for (int i = 0; i < enemys.Length; ++i)
		{
			enemys[i].SetSpeedRand();
			turns.Add(enemys[i]);
		}
		// A copy is sorted, so turns keeps its insertion order; only its count is used afterwards.
		List<UnitBase> sortTurns = new List<UnitBase>(turns);
		sortTurns.Sort(compareUnitSpeed);

		for (int i = 0; i < turns.Count; ++i)
		{
			activeUnitTurn.Add(new UnitTurn(sortTurns[i], btlUnitTurn[i]));
		}
		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			var unit = activeUnitTurn[i].unit;
			string msg = string.Format("Unit :: {0}, hp{1}, atk :: {2}, speed :: {3}",
				unit, unit.hitPoint, unit.power, unit.speed);
			Debug.Log(msg);
		}
		for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
		{
			if (i < activeUnitTurn.Count)
			{
				activeUnitTurn[i].unit.attackTurn = i;
			}
			var unit = (i < activeUnitTurn.Count) ? activeUnitTurn[i].unit : null;
			btlUnitTurn[i].SetUnit(unit, activeUnitTurn.Count);
		}

		CreateMitamaInfoButton();
	}

	/// <summary>
	/// Puts a revived boss part back at the end of the order. It reuses the slot already showing
	/// that enemy, otherwise the first empty slot not playing a death effect, and logs an error and
	/// stops when neither exists. It then records which slot widget each entry uses, clears and
	/// disables all eleven slots, and gives each entry's unit back to its recorded slot, enabling
	/// only those.
	/// </summary>
	public void ReviveBossParts(UnitEnemy enemy)
	{
		int index = -1;
		for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
		{
			if (enemy == btlUnitTurn[i].GetUnitBase())
			{
				index = i;
				break;
			}
		}

		if (index < 0)
		{
			for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
			{
				if (btlUnitTurn[i].GetUnitBase() == null &&
					!btlUnitTurn[i].IsPlayingDeadEffect())
				{
					index = i;
					break;
				}
			}
		}

		if (index < 0)
		{
			Debug.LogError("空いているデッキがありません!!!");
			return;
		}

		activeUnitTurn.Add(new UnitTurn(enemy, btlUnitTurn[index]));

		UpdateActionTurn();
		// Positions in btlUnitTurn of each entry's widget, in turn order.
		List<int> indexs = new List<int>();
		for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
		{
			if (i < activeUnitTurn.Count)
			{
				indexs.Add(System.Array.IndexOf(btlUnitTurn, activeUnitTurn[i].btlUnitTurn));
			}
		}

		for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
		{
			var btlUnitTurn = this.btlUnitTurn[i];
			btlUnitTurn.SetUnit(null, activeUnitTurn.Count);
			btlUnitTurn.SetEnable(false);
		}

		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			var index2 = indexs[i];
			var btlUnitTurn = this.btlUnitTurn[index2];
			btlUnitTurn.SetUnit(activeUnitTurn[i].unit, activeUnitTurn.Count);
			btlUnitTurn.SetEnable(true);
		}
	}

	/// <summary>
	/// Ends the acting unit's phase and rotates it from the front to the back. If the new front
	/// unit is an enemy able to act, the activation sound plays. attackTurn is not renumbered here.
	/// </summary>
	public void ShiftTurn()
	{
		// 行動順番更新
		UnitTurn turn = GetActiveUnitTurn();
		turn.unit.NextPhase();
		activeUnitTurn.RemoveAt(0);
		activeUnitTurn.Add(turn);
		turn = GetActiveUnitTurn();
		if (turn.unit.isEnemy)
		{
			if (turn.unit.IsEnableAction())
			{
				// SE
				SoundManager.Instance.PlaySE(E_SE.BTL_UI_ACTIVATION, 0.5f);
			}
		}
	}

	/// <summary>
	/// Checks the unit type of the acting unit, so the order must not be empty.
	/// </summary>
	public bool IsPlayerTurn()
	{
		UnitBase unit = GetActiveUnit();
		return unit.unitType == UnitBase.UnitType.UT_PLAYER;
	}

	/// <summary>
	/// Keeps each unit's attackTurn equal to its index in the order; called after anything reorders
	/// the list.
	/// </summary>
	public void UpdateActionTurn()
	{
		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			activeUnitTurn[i].unit.attackTurn = i;
		}
	}

	/// <summary>
	/// Shows or hides the deck root together with the fever button effect, then each slot in the
	/// order. Slots outside the order are not touched.
	/// </summary>
	public void SetEnable(bool isEnable)
	{
		deckMember.AnimeObject.SetActive(isEnable);
		if ( isEnable )
		{
			DeckManager.Instance.DispFeverBtnEffect();
		}
		else
		{
			DeckManager.Instance.EraseFeverBtnEffect();
		}
		
		// unitTurn内で、ユニットがnullの場合はoff
		// それ以外はoffにならない
		for (int i = activeUnitTurn.Count - 1; i >= 0; --i)
		{
			activeUnitTurn[i].btlUnitTurn.SetEnable(isEnable);
		}
	}

	public bool IsPlayingOffensiveEffect { get { return isPlayingOffensiveEffect; } }
	/// <summary>
	/// Collects the run of player units at the front of the order that can act, skipping null
	/// entries and units that are not alive. It stops at the first living enemy or living player
	/// unable to act. With [P1 (can act), P2 (dead), P3 (can act), E1, P4] it returns P1 and P3.
	/// </summary>
	public void GetQuickAttackPlayers(out List<BattleDeckInfo.UnitTurn> quickAttackPlayers)
	{
		quickAttackPlayers = new List<UnitTurn>();
		foreach (var unit in ActiveUnitTurn)
		{
			if (unit == null) continue;
			if (unit.unit == null) continue;

			if (unit.unit.IsAlive())
			{
				if (	unit.unit.isEnemy
					 || !unit.unit.IsEnableAction() )
				{
					break;
				}
				quickAttackPlayers.Add(unit);
			}
		}
	}

	/// <summary>
	/// Converts the enemy's layout effect position to a viewport point, places it 3.5 units in
	/// front of the 3D scene camera, and expresses it relative to the foreground effect layer's
	/// position. A null enemy gives the zero vector.
	/// </summary>
	private Vector3 GetEffectTargetPosition(UnitEnemy ene)
	{
		var tPos = Vector3.zero;

		if (ene != null)
		{
			var cam3D = CameraManager.Instance.Get3DSceneCamera;
			var parent = CameraManager.Instance.Get3DPanelLayer(UILayer.LAYER_FG_EFFECT);

			float dist = 3.5f;
			tPos = UIManager.LayoutToViewportPoint((int)ene.effPosition.x, (int)ene.effPosition.y);
			tPos = new Vector3(tPos.x, tPos.y, dist);
			tPos = cam3D.ViewportToWorldPoint(tPos);

			tPos -= parent.transform.position;
		}

		return tPos;
	}

	/// <summary>
	/// ZAN is the fallback for ATT_START and for any attribute other than TOTSU and SAI.
	/// </summary>
	private EffectID GetOffensiveStancePreEffectID(Attribute attr)
	{
		EffectID id = EffectID.EFF_OFFENSIVE_STANCE_ZAN;

		switch (attr)
		{
		case Attribute.ATT_START:
			// 事前演出に相性データはない
			break;
		case Attribute.ATT_TOTSU:
			id = EffectID.EFF_OFFENSIVE_STANCE_TOTSU;
			break;
		case Attribute.ATT_SAI:
			id = EffectID.EFF_OFFENSIVE_STANCE_SAI;
			break;
		default:
			break;
		}

		return id;
	}

	/// <summary>
	/// Plays the pre-effect for the acting unit's attribute. After 0.1 s it launches one attack
	/// effect per attacker: the quick-response run from GetQuickAttackPlayers, or just the acting
	/// unit. Each effect handle is appended to effectHandleList for the caller. Finally it waits
	/// until every effect in mitamaAtkEffectList has left its first stage, then clears
	/// isPlayingOffensiveEffect.
	/// </summary>
	public IEnumerator OffensiveStanceEffect(UnitEnemy ene, QuizDifficulty difficult, bool isQuickRespond, List<int> effectHandleList)
	{
		int index = 0;
		isPlayingOffensiveEffect = true;
		int posX = 54;
		UnitBase top = GetActiveUnit();
		Attribute attr = top.attribute;
		var effID1 = GetOffensiveStancePreEffectID(attr);
		var param = new EffectRequestParam(effID1, posX, 471, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
		EffectManager.Instance.RequestEffect(param);
		yield return new WaitForSeconds(0.1f);

		List<UnitTurn> unitList = null;
		// クイック応戦
		if (isQuickRespond)
		{
			GetQuickAttackPlayers(out unitList);
		}
		else
		{
			unitList = new List<UnitTurn>();
			unitList.Add(GetActiveUnitTurn());
		}

		// 鬼斬/相性魔法：斬属性のSE
		SoundManager.Instance.PlaySE(E_SE.BTL_UI_MITAMA_01, 0.5f);

		Camera cam3d = CameraManager.Instance.Get3DSceneCamera;
		GameObject parent = CameraManager.Instance.Get3DPanelLayer(UILayer.LAYER_FG_EFFECT);
		foreach (var player in unitList)
		{
			player.btlUnitTurn.OffensiveStance(activeUnitTurn.Count);
			// The first attacker starts at (74, 378); later ones start at y 458 with x stepping by
			// 44, so index 2 starts at (162, 458).
			Vector3 temp = UIManager.LayoutToViewportPoint(new Vector3(74 + (44 * index), index == 0 ? 378 : 458, 2));
			Vector3 fromPos = cam3d.ViewportToWorldPoint(temp) - parent.transform.position;

			var toPos = GetEffectTargetPosition(ene);

			// Follow-ups (index above 0) request a different effect id for the same attribute. An
			// invalid id skips the effect, but the 0.033 s wait and the index step still happen.
			var effID = MitamaAttackEffect.GetEffectID(player.unit.attribute, index > 0);
			MitamaAttackEffect	mitamaAttkEffect = null;
			if (effID != EffectID.INVALID_EFFECT_ID)
			{
				var param1 = new EffectRequestParam(effID, fromPos, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT);
				int effectHandle = EffectManager.Instance.RequestEffect(param1);
				effectHandleList.Add(effectHandle);
				GameObject effObj = EffectManager.Instance.GetEffectObject(effectHandle);
				mitamaAttkEffect = effObj.AddComponent<MitamaAttackEffect>();
				mitamaAtkEffectList.Add(mitamaAttkEffect);

				mitamaAttkEffect.StartEffect(player.unit.attribute, fromPos, toPos, effectHandle, index);

				// エフェクトが一つずれる挙動なので実装
				if (index > 0)
				{
					// Follow-up effects also move over 0.25 s to x 74 + 84 × index on the y 378
					// row, so index 1 ends at (158, 378).
					Vector3 temp2 = UIManager.LayoutToViewportPoint(new Vector3(74 + (84 * index), 378, 2));
					Vector3 toPosTemp = cam3d.ViewportToWorldPoint(temp2) - parent.transform.position;

					var paramMove = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.25f, toPosTemp);
					UIAnimeManager.Instance.RequestAnime(effObj, paramMove);
				}

			}
			yield return new WaitForSeconds(0.033f);
			index++;
		}

		// The list is not cleared between calls, so effects left from earlier calls are waited on
		// too until ClearQuickRespondAttack runs.
		foreach (var mae in mitamaAtkEffectList)
		{
			// 御霊防御とシンクロしないように初段のエフェクトのみ考慮
			while (mae.IsPlayingEffectFirst()) yield return null;
		}

		// エフェクト終了
		isPlayingOffensiveEffect = false;
		yield return null;
	}

	/// <summary>
	/// Reports whether the effect with this handle is still playing. If several entries share the
	/// handle, the last one decides, and an unknown handle gives false.
	/// </summary>
	public bool IsPlayingOffensiveEffectFinal(int handle)
	{
		bool	bResult = false;

		foreach (var mae in mitamaAtkEffectList)
		{
			if (mae.EffectHandle == handle)
			{
				bResult = mae.IsPlayingEffect();
			}
		}

		return bResult;
	}

	/// <summary>
	/// Starts the final stage for the effect with this handle, aimed at the enemy. With a null
	/// enemy the target override is off and the zero position is passed.
	/// </summary>
	public IEnumerator OffensiveStanceEffectFinal(UnitEnemy ene, int handle)
	{
		foreach (var mae in mitamaAtkEffectList)
		{
			if (mae.EffectHandle == handle)
			{
				var toPos = GetEffectTargetPosition(ene);
				bool isOverride = ene != null;
				mae.StartFinalEffect(isOverride, toPos);
			}
		}

		yield return null;
	}

	/// <summary>
	/// Destroys every tracked attack effect and empties the list.
	/// </summary>
	public void ClearQuickRespondAttack()
	{
		foreach (var mae in mitamaAtkEffectList)
		{
			mae.DestroyEffect();
		}

		mitamaAtkEffectList.Clear();
	}

	public System.DateTime timeUIAnimeStart {
		get { return _timeUIAnimeStart; }
	}
	/// <summary>
	/// Renumbers attackTurn, stamps the start time exposed by timeUIAnimeStart, and redraws each
	/// slot in the order. Index 0 is marked as the front, highlighted only for a player, and has
	/// its delay status cleared; all others are drawn as waiting. If any living enemy is in the
	/// order, the leading player run blinks after blinkWaitTime seconds.
	/// </summary>
	public void UpdateUIActiveTurn(float blinkWaitTime = 0.3f)
	{
		UpdateActionTurn();
		_timeUIAnimeStart = System.DateTime.Now;

		int count = activeUnitTurn.Count;

		// 後皿初期化
		bool enableBlink = false;
		for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
		{
			if (i < activeUnitTurn.Count)
			{
				enableBlink |= activeUnitTurn[i].unit		!= null &&
							   activeUnitTurn[i].unit.isEnemy &&
							   activeUnitTurn[i].unit.IsAlive();
				if (i == 0)
				{
					activeUnitTurn[i].btlUnitTurn.UpdateTurnInfo(count, true);
					activeUnitTurn[i].btlUnitTurn.SetActivePlayer(	activeUnitTurn[i].unit != null &&
																	activeUnitTurn[i].unit.isEnemy == false);

					// A DELAY status given by ExecuteObstractionOne is cleared here, when the unit
					// reaches the front.
					activeUnitTurn[i].unit.ClearDelayStatus();
				}
				else
				{
					activeUnitTurn[i].btlUnitTurn.UpdateTurnInfo(count, false);
					activeUnitTurn[i].btlUnitTurn.SetActivePlayer(false);
				}
			}
		}

		if (enableBlink)
		{
			StartCoroutine(BlinkQuickAttackMitama(blinkWaitTime));
		}
	}

	/// <summary>
	/// Slot pick-up callback, acting only for players during BS_SELECT_KIND_2. The picked unit's
	/// attackTurn becomes 0 and its slot gets the pick-up flag unless it is already at the front;
	/// every other unit's attackTurn is reset to its index. Each slot then recalculates its
	/// priority, and the pick becomes the special-skill unit.
	/// </summary>
	private void PickupUnitTurnIcon(UnitBase unitBase)
	{
		if (unitBase.isEnemy == false)
		{
			if (btlCtrl.GetBattleState() == BattleController.BattleState.BS_SELECT_KIND_2)
			{
				for (int i = 0; i < activeUnitTurn.Count; ++i)
				{
					bool flag = false; // もしこのときにヒットしたら、プライオリティを最前にもってくる
					if (unitBase == activeUnitTurn[i].btlUnitTurn.GetUnitBase())
					{
						activeUnitTurn[i].unit.attackTurn = 0;
						flag = true;
					}
					else
					{
						activeUnitTurn[i].unit.attackTurn = i;
					}

					if (i == 0)
					{
						flag = false;
					}

					activeUnitTurn[i].btlUnitTurn.SetPickUpFlag(flag);
					activeUnitTurn[i].btlUnitTurn.SetPriority();
				}

				SetSPSkillSelectedUnit(unitBase);
			}
		}
	}
	/// <summary>
	/// Undoes PickupUnitTurnIcon: clears every pick-up flag, restores attackTurn to each index and
	/// recalculates priorities.
	/// </summary>
	public void ResetUnitTurnIcon()
	{
		for (int i = 0; i < activeUnitTurn.Count; ++i)
		{
			activeUnitTurn[i].btlUnitTurn.SetPickUpFlag(false);
			activeUnitTurn[i].unit.attackTurn = i;
			activeUnitTurn[i].btlUnitTurn.SetPriority();
		}
	}

	/// <summary>
	/// Release callback for player slots. Records the unit when the state allows, then runs the
	/// registered special-skill callback.
	/// </summary>
	private void PressEnd(UnitBase unit)
	{
		//SPスキル実行
		SetSPSkillSelectedUnit(unit);

		if (spSkillFunc != null)
		{
			spSkillFunc();
		}
	}

	/// <summary>
	/// Resets the pick-up animation on all slots before the coroutine shows them; poll
	/// IsPlayingEncounterEffect to see when it ends.
	/// </summary>
	public void StartEncounterEffect()
	{
		isPlayingEncounterEffect =true;
		for( int i=0; i<activeUnitTurn.Count; i++ )
		{
			activeUnitTurn[i].btlUnitTurn.ResetPickupAnime();
		}
		StartCoroutine( EncounterEffectImpl() );
	}

	/// <summary>
	/// Shows the deck and redraws the order with a 0.9 s blink delay. It then enables the slots
	/// from the back of the order to the front, one every 0.075 s, so six entries take 6 × 0.075 =
	/// 0.45 s before the flag clears.
	/// </summary>
	private IEnumerator EncounterEffectImpl()
	{
		DeckManager.Instance.DispFeverBtnEffect();
		deckMember.AnimeObject.SetActive( true );

		float animeTime = 0.075f;

		UpdateUIActiveTurn(0.9f);

		int index = activeUnitTurn.Count - 1;
		while(index >= 0)
		{
			activeUnitTurn[index].btlUnitTurn.SetEnable(true);
			yield return new WaitForSeconds(animeTime);
			index--;
		}

		isPlayingEncounterEffect = false;

		yield return null;
	}

	/// <summary>
	/// Blinks the leading run of player slots that can act. isQuick turns false at the first entry
	/// that is null, an enemy or unable to act, and stays false, so nothing after that entry
	/// blinks. Each blink runs as its own coroutine.
	/// </summary>
	private IEnumerator BlinkQuickAttackMitama(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		bool isQuick = true;
		for (int i = 0; i < ACTIVE_UNIT_TURN_NUM; ++i)
		{
			if (i < activeUnitTurn.Count)
			{
				isQuick = isQuick &&
							activeUnitTurn[i].unit != null &&
							activeUnitTurn[i].unit.isEnemy == false &&
							activeUnitTurn[i].unit.IsEnableAction();

				if (isQuick)
				{
					StartCoroutine(activeUnitTurn[i].btlUnitTurn.BlinkUp());
				}
			}
		}
	}

	public bool IsPlayingEncounterEffect()
	{
		return isPlayingEncounterEffect;
	}

	/// <summary>
	/// Shows current points divided by the same clamped divisor as the maximum label, truncated
	/// toward zero and padded to two characters: 250 with a divisor of 100 shows " 2".
	/// </summary>
	public void UpdateTamafuriGauge(int now, int max)
	{
		AdjustParam param = DataManager.Instance.adjust_param;
		int percentDiv = Mathf.Max(param.GetValue(E_PARAM.BTL_FOUR_TRUE_GET_SPECIAL), 1);
		int checkValue = (int)((float)now / (float)percentDiv);

		UILabel label = objLabelPtNow.GetComponent<UILabel>();
		label.text = string.Format("{0, 2}", checkValue);
	}

	/// <summary>
	/// Turns the label white and hides the additive label copy; skipped when the skill UI was never
	/// built.
	/// </summary>
	public void UpdateTamafuriBlink()
	{
		if (objLabelPtNow != null)
		{
			UILabel		label  = objLabelPtNow.GetComponent<UILabel>();
			UISprite	sprite = tamafuriBlinkObj.GetComponent<UISprite>();

			label.color			= Color.white;
			sprite.alpha		= 0.0f;
		}
	}

	public void ActivateSpSkillBtn(bool isActive, int skilPoint)
	{
		GameObject		spIcon = skillButtonObject;
		ASpriteInteract	spIconInteract = spIcon.GetComponent<ASpriteInteract>();
		spIconInteract.isEnableBtn = true;
	}

	/// <summary>
	/// Fades the deck root to full alpha and names FeverButtonEffectOn on this component as the
	/// method to run afterwards, so renaming that method means changing this string too.
	/// </summary>
	public void FadeIn(float time)
	{
		var param = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time, 1.0f, this, "FeverButtonEffectOn");      
		UIAnimeManager.Instance.RequestAnime(deckMember.AnimeObject, param);
	}

	void FeverButtonEffectOn()
	{
		DeckManager.Instance.DispFeverBtnEffect();
	}

	/// <summary>
	/// Fades the deck root to transparent; the fever button effect is not touched here.
	/// </summary>
	public void FadeOut(float time)
	{
		var param = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time, 0.0f);
		UIAnimeManager.Instance.RequestAnime(deckMember.AnimeObject, param);
	}

	/// <summary>
	/// Only hides the deck and the fever button effect; the turn order itself is kept.
	/// </summary>
	public void ResetActiveTurn()
	{
		if (deckMember.AnimeObject != null)
		{
			DeckManager.Instance.EraseFeverBtnEffect();
			deckMember.AnimeObject.SetActive(false);
		}
	}

	/// <summary>
	/// Redraws the three buff rows and the player status icon. All rows are hidden first, then
	/// entry i of DeckManager.ValidStatus fills row i, so that list must not exceed
	/// BTL_STATUS_INFO_NUM entries. Skill text is loaded for any entry with a positive skill id,
	/// but a row becomes visible only for the status types the switch handles.
	/// </summary>
	public void UpdatePlayerStatus()
	{
		// 初期化
		for (int i = 0; i < btlStatusInfo.Length; ++i)
		{
			btlStatusInfo[i].rootObject.SetActive(false);
		}

		// 戦闘終了まで続く状態異常
		List<BattleStatus> list = DeckManager.Instance.ValidStatus;

		for (int i = 0; i < list.Count; i++)
		{
			var st = list[i];

			//skill exp
			if (st.skillId > 0)
			{
				var arraySkl = DataManager.GetArraySkill();
				btlStatusInfo[i].skillTooltip.SkillExp = arraySkl.GetExplanation(st.skillId);
				btlStatusInfo[i].skillTooltip.SkillID = st.skillId;
			}

			var stClssfy = BattleStatus.GetStatusClassify(st);
			switch (stClssfy)
			{
			case BattleStatus.Classify.START:
				switch (st.statusType)
				{
				case global::BattleStatus.Type.START:   // 先制
					{
						// Attribute-based icons use two-digit padding: START uses the attribute
						// value itself, ATTR_DEF_UP adds 4 and ATTR_INVALID adds 8. Attribute 2
						// under ATTR_DEF_UP gives btl_mrk_ticket_06.
						btlStatusInfo[i].statusSprite.spriteName = string.Format("btl_mrk_ticket_{0:00}", (int)st.attribute);
						btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
						btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
						btlStatusInfo[i].rootObject.SetActive(true);
					}
					break;
				case global::BattleStatus.Type.ALL_ATK_UP:
					btlStatusInfo[i].statusSprite.spriteName = "btl_mrk_ticket_03";
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				default:
					break;
				}
				break;
			case BattleStatus.Classify.DEF_UP:
				switch (st.statusType)
				{
				case global::BattleStatus.Type.ATTR_DEF_UP:
					btlStatusInfo[i].statusSprite.spriteName = string.Format("btl_mrk_ticket_{0:00}", (int)st.attribute + 4);
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				case global::BattleStatus.Type.ALL_DEF_UP:
					btlStatusInfo[i].statusSprite.spriteName = "btl_mrk_ticket_07";
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				case global::BattleStatus.Type.ATTR_INVALID:
					btlStatusInfo[i].statusSprite.spriteName = string.Format("btl_mrk_ticket_{0:00}", (int)st.attribute + 8);
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				case global::BattleStatus.Type.ALL_INVALID:
					btlStatusInfo[i].statusSprite.spriteName = "btl_mrk_ticket_11";
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				default:
					break;
				}
				break;
			case BattleStatus.Classify.SPECIAL:
				switch (st.statusType)
				{
				case global::BattleStatus.Type.CONT_ACTION:     // 連続行動
					btlStatusInfo[i].statusSprite.spriteName = "btl_mrk_ticket_19";
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				case global::BattleStatus.Type.REGENE: // リジェネ
					btlStatusInfo[i].statusSprite.spriteName = "btl_mrk_ticket_33";
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				case global::BattleStatus.Type.COUNTER: // カウンター
					btlStatusInfo[i].statusSprite.spriteName = "btl_mrk_ticket_34";
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				case global::BattleStatus.Type.STAND: // 根性
					btlStatusInfo[i].statusSprite.spriteName = "btl_mrk_ticket_35";
					btlStatusInfo[i].skillTooltip.SpriteName = btlStatusInfo[i].statusSprite.spriteName;
					btlStatusInfo[i].validTurn.text = st.validTurn.ToString();
					btlStatusInfo[i].rootObject.SetActive(true);
					break;
				default:
					break;
				}
				break;
			}

			// Copies the row's sprite name to its additive overlay, blinks it once and clears the
			// flag, so each newly added status flashes a single time.
			if(DeckManager.Instance.isBlinkSpriteFlagON(i))
			{
				// さっき追加されたものだけブリンクするようにし各要素にフラグ付ける

				additiveSprites[i].spriteName = btlStatusInfo[i].statusSprite.spriteName;
				StartCoroutine(BlinkStatusSprite(additiveSprites[i]));
				DeckManager.Instance.SetBlinkSpriteFlagOFF(i);
			}
		}

		// Starts from DeckManager's bad status list, then appends a copy of each valid player's
		// status whose type is not already present, so each type appears once.
		playerBadStatus = DeckManager.Instance.BadStatus;

		// プレイヤーの異常ステータス
		for (int i = 0; i < 5; ++i)
		{
			var player = DeckManager.Instance.GetUnitPlayer(i);
			if (player.IsValidID())
			{
				var statusList = player.ValidStatus;
				foreach (var status in statusList)
				{
					Debug.Log(status.statusType);

					var btlSts = status;

					var t = playerBadStatus.Find(bs => bs.statusType == btlSts.statusType);

					if (t == null)
					{
						var temp = new BattleStatus(btlSts);

						playerBadStatus.Add(temp);
					}
				}
			}
		}

		// The index is clamped because the list may have shrunk since Update last advanced it. The
		// sprite name is set but the icon is not activated here; Update shows it at its next
		// change.
		if (playerBadStatus.Count > 0)
		{
			var statusIndex = Mathf.Clamp(playerStatusIndex, 0, playerBadStatus.Count - 1);

			var type = playerBadStatus[statusIndex].statusType;
			if (PlayerStatusStillName.ContainsKey(type))
			{
				playerStatusSprite.spriteName = PlayerStatusStillName[type];
			}
		}
		else
		{
			playerStatusSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Flashes an additive overlay once. It starts transparent, fades to 0.5 alpha over 0.2 s after
	/// a 0.3 s wait, then waits 0.21 s and fades back to 0 over 0.2 s.
	/// </summary>
	public static IEnumerator BlinkStatusSprite(UISprite additiveSpr)
	{
		additiveSpr.alpha = 0.0f;

		yield return new WaitForSeconds(0.3f);

		{
			var param = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.2f, additiveSpriteAlpha);

			UIAnimeManager.Instance.RequestAnime(additiveSpr.gameObject, param);
		}

		yield return new WaitForSeconds(0.3f * 0.7f);

		{
			var param = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.2f, 0);

			UIAnimeManager.Instance.RequestAnime(additiveSpr.gameObject, param);
		}

	}

	/// <summary>
	/// Fills the fever symbol by DeckManager's ratio, from 0 to 1. When fever can be fired it is
	/// tinted (255, 200, 200) over 255, about (1, 0.78, 0.78, 1); otherwise it is white.
	/// </summary>
	public void UpdateFeverGauge()
	{
		float ratio = DeckManager.Instance.FeverGaugeRatio;

		feverGauge.fillAmount = ratio;

		float val = MaxColor;
		Color color = new Color(MaxColor / val, 200 / val, 200 / val, MaxColor / val);

		if (DeckManager.Instance.IsShootableFever())
		{
			feverGauge.color = color;
		}
		else
		{
			feverGauge.color = Color.white;
		}

		ASpriteInteract	spIconInteract = feverGauge.gameObject.GetComponent<ASpriteInteract>();
		spIconInteract.isEnableBtn = true;
	}

	/// <summary>
	/// Registers the tap handler on the fever symbol; does nothing before CreateUI or when the
	/// component is missing.
	/// </summary>
	public void SetFeverBtnCallback(ASpriteInteract.PushSpriteCallback func)
	{
		if (feverGauge != null)
		{
			var com = feverGauge.gameObject.GetComponent<ASpriteInteract>();
			if (com != null)
			{
				com.SetPushSpriteCallbackFunc(func);
			}
		}
	}
	/// <summary>
	/// Registers the tap handler on the special-skill button once it has been built.
	/// </summary>
	public void SetSkillBtnCallback(ASpriteInteract.PushSpriteCallback func)
	{
		if (skillButtonObject != null)
		{
			var com = skillButtonObject.GetComponent<ASpriteInteract>();
			if (com != null)
			{
				com.SetPushSpriteCallbackFunc(func);
			}
		}
	}
	/// <summary>
	/// Stored here and invoked by PressEnd when a player slot is released.
	/// </summary>
	public void SetUnitTurnSkillBtnCallback(ASpriteInteract.PushSpriteCallback func)
	{
		spSkillFunc = func;
	}
	public void SetLongTapMitamaInfoBtnCallback( ASpriteInteract.PushSpriteCallback func )
	{
	}
	/// <summary>
	/// Long-tap handler for the special-skill button, registered the same way as the tap handler.
	/// </summary>
	public void SetLongTapSkillBtnCallback(ASpriteInteract.PushSpriteCallback func)
	{
		if (skillButtonObject != null)
		{
			var com = skillButtonObject.GetComponent<ASpriteInteract>();
			if (com != null)
			{
				com.SetLongTapSpriteCallbackFunc(func);
			}
		}
	}
}
