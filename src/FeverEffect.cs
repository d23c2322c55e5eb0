/*
 * Plays the two fever presentations of a battle screen on top of sprites built once by Init.
 * StartFeverInEffect runs the entry sequence: up to five soul cut-in stills slide in along an 11°
 * slant while a fude brush, a thunder flash and the fever title animate. StartFeverEffect runs the
 * activation sequence: deck icons emit attribute effects, fade out and release effects that drift
 * toward a focus point, then a full-screen effect plays. Init must run before either start call,
 * since both coroutines use objects it creates and Update does nothing until it has run. The
 * coroutines hand off through flags: FeverFontImpl raises thunderAnimeEnd for FeverEffectInImpl,
 * and FeverEffectImpl waits for Update to clear isPlayMitamaEffect and isPlayingFeverAllEffect.
 */
using System.Collections;
using UnityEngine;

// フィーバー時のエフェクト
// インエフェクト：リザルトでの開始エフェクトです
// エクスエフェクト：フィーバー中にボタンを押したときのエフェクトです
public class FeverEffect : MonoBehaviour
{
	/// <summary>
	/// Delay between the exit slides of successive cut-in slots in FeverEffectInImpl, about one
	/// frame at 30 fps.
	/// </summary>
	private const float frameTime = 0.033f;
	
	/// <summary>
	/// Parent of every sprite this class creates except feverInObject, so toggling it shows or
	/// hides the whole effect and destroying it in OnFinalize removes them together.
	/// </summary>
	private GameObject feverEffectRoot;			// フィーバーエフェクト用のルート
	/// <summary>
	/// Full-screen additive mask that FeverEffectInImpl fades from 0 to 1 at the end of the entry
	/// sequence; FeverInEffEnd puts its alpha back to 0.
	/// </summary>
	private GameObject feverExecMaskObj;		// フィーバーエフェクト
	/// <summary>
	/// Panel passed to Init; FeverFontImpl shows it at the flash peak and FeverExecEffEnd hides it.
	/// </summary>
	private GameObject feverPanel;				// フィーバー中パネル
	
	// デッキ拡大用
	private GameObject feverInObject;			// ドラッグ操作を無効にするためのパネル
	
	// 魂描画用
	private AnimationObject[] cutinStill = new AnimationObject[5];

	// 魂エフェクト
	private float animeStartTime = 0;
	/// <summary>
	/// True while Update moves the soul effects spawned by SetupDeckMember; FeverEffectImpl polls
	/// until Update clears it.
	/// </summary>
	private bool isPlayMitamaEffect = false;
	/// <summary>
	/// -1 marks a slot with no spawned effect; SetupDeckMember resets every slot to -1 before
	/// spawning.
	/// </summary>
	private int[] mitamaEffectHandle = new int[5];
	private GameObject[] mitamaEffectObject = new GameObject[5];
	/// <summary>
	/// Viewport point (x and y in 0..1, z as distance from the camera) the soul effects drift
	/// toward; its depth matches the 2.75 used for their start points.
	/// </summary>
	private Vector3 focusPoint = new Vector3(0.5f, 0.7f, 2.75f);
	/// <summary>
	/// Panel-local start positions of the soul effects, indexed by deck slot and read by Update
	/// each frame.
	/// </summary>
	private Vector3[] fromPosition;
	/// <summary>
	/// Seconds after which Update ends the full-screen effect even without a tap.
	/// </summary>
	private const float FEVER_ALL_EFFECT_ANIME_TIME = 3.5f;
	
	/// <summary>
	/// Off-screen start points of the cut-in stills, one per cut-in slot, filled by Init.
	/// </summary>
	private POINTS16[] mitamaDest;
	/// <summary>
	/// One entry per sprite in Init's still array; MitamaAlphaAnime pairs them in order with the
	/// deck slots that hold a valid unit.
	/// </summary>
	private AnimationObject[] feverMember;
	private UIAtlas battleEffectAtlas = null;
	private AnimationObject feverFont;
	private AnimationObject feverThunder;
	private AnimationObject feverFude;
	/// <summary>
	/// Added to every fude brush position, both at creation and in each move target of
	/// FeverFontImpl.
	/// </summary>
	private Vector2 fudeOffset = new Vector2(390f, 100f);
	private AnimationObject fadeMask = null;
	private bool thunderAnimeEnd = false;
	/// <summary>
	/// Exit target of each cut-in still: its start point mirrored through its resting position.
	/// </summary>
	private Vector3[] mitamaToPos;
	/// <summary>
	/// Handle of the full-screen effect, removed by FeverEffectImpl once Update clears
	/// isPlayingFeverAllEffect.
	/// </summary>
	private int feverAllEffectHandle = -1;
	private bool isPlayingFeverAllEffect = false;
	private float feverAllEffectStartTime = 0;
	
	// フラグ
	private bool isInitialized = false;		// 今回のバトルで初期化したかどうか
	/// <summary>
	/// Set by StartFeverInEffect and cleared 1.55 s after the final mask fade is requested in
	/// FeverEffectInImpl.
	/// </summary>
	private bool isPlayInAnime = false;		// インエフェクトを再生しているかどうか
	/// <summary>
	/// Set by StartFeverEffect and cleared in FeverExecEffEnd.
	/// </summary>
	private bool isPlayExecAnime = false;	// 発動エフェクトを再生しているかどうか
	
	private BattleUIManager _btlUIMgr = null;
	private BattleUIManager btlUIMgr {
		get {
			// Looks up the BattleUIManager on the same GameObject on first use and caches it.
			if (_btlUIMgr == null) {
				_btlUIMgr = gameObject.GetComponent<BattleUIManager>();
			}
			return _btlUIMgr;
		}
	}

	/// <summary>
	/// IsPlayInAnime property.
	/// </summary>
	/// <value><c>true</c> if this instance is play in anime; otherwise, <c>false</c>.</value>
	public bool IsPlayInAnime {
		get {
			return isPlayInAnime;
		}
	}

	/// <summary>
	/// IsPlayExecAnime property.
	/// </summary>
	/// <value><c>true</c> if this instance is play exec anime; otherwise, <c>false</c>.</value>
	public bool IsPlayExecAnime {
		get {
			return isPlayExecAnime;
		}
	}
	
	/// <summary>
	/// Must run before CreateFeverEffect and the cut-in loop in Init, both of which read
	/// battleEffectAtlas.
	/// </summary>
	private void SetAtlas()
	{
		battleEffectAtlas = AtlasManager.Instance.GetBattleEffectAtlas();					// バトル用アトラス(各種エフェクト)
	}
	
	/// <summary>
	/// Raises the finalize event.
	/// </summary>
	public void OnFinalize()
	{
		// フィーバー中デッキ拡大演出用オブジェクト削除
		if(feverInObject!=null) {
			Destroy(feverInObject);
		}
		// その他描画用オブジェクトの削除
		if(feverEffectRoot!=null) {
			// Destroying the two roots is enough, because every other sprite made here is parented
			// under feverEffectRoot, directly or through a cut-in still.
			Destroy(feverEffectRoot);
		}
	}
	
	/// <summary>
	/// Builds the brush, thunder, title and flash-mask sprites that FeverFontImpl animates, all
	/// under feverEffectRoot; the thunder, title and mask start hidden until FeverFontImpl
	/// activates them. Needs battleEffectAtlas and feverEffectRoot set, so Init calls it after both
	/// exist.
	/// </summary>
	private void CreateFeverEffect()
	{
		UIManager uim = UIManager.Instance;
		// 筆の画像表示
		UILayoutSprite fudeLayout = new UILayoutSprite(UILayer.LAYER_FRONT, "btl_prt_fude", -622 + (int)fudeOffset.x, 41 + (int)fudeOffset.y, false);
		fudeLayout.uiPivot = UIWidget.Pivot.Center;
		fudeLayout.uiAtlas = battleEffectAtlas;
		// With fudeOffset (390, 100) the brush is laid out at (-232, 141); FeverFontImpl later
		// moves it to (121, 745) and then to (457, 1324).
		GameObject fudeObject = uim.CreateSprite(fudeLayout);
		fudeObject.transform.localRotation = Quaternion.Euler(0, 0, -60);
		UIManager.RelateParentChild(feverEffectRoot, fudeObject);
		feverFude = new AnimationObject();
		feverFude.Init(fudeObject);
		
		// 稲妻エフェクト表示
		string filename = "btl_prt_ranbu_eff";
		UILayoutSprite ranbuLayout = new UILayoutSprite(UILayer.LAYER_FRONT, filename);
		ranbuLayout.uiPivot = UIWidget.Pivot.TopLeft;
		// 加算エフェクト仕様とするため加算描画用のアトラスを使用する
		UIAtlas additiveAtlas = AtlasManager.Instance.GetAdditiveAtlas(battleEffectAtlas);
		ranbuLayout.uiAtlas = additiveAtlas;
		GameObject ranbuObject = uim.CreateSprite(ranbuLayout);
		ranbuObject.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
		UIManager.RelateParentChild(feverEffectRoot, ranbuObject);
		feverThunder = new AnimationObject();
		feverThunder.Init(ranbuObject);
		ranbuObject.SetActive(false);
		
		// フィーバー文字表示
		filename = "btl_prt_ranbu_font";
		int fw = 136;
		int fh = 256;
		int fx = 139;
		int fy = 663;
		UILayoutSprite feverFontLayout = new UILayoutSprite(UILayer.LAYER_FRONT, filename, fx, fy, fw, fh, false);
		feverFontLayout.uiPivot = UIWidget.Pivot.Center;
		feverFontLayout.uiAtlas = battleEffectAtlas;
		GameObject feverFontObject = uim.CreateSprite(feverFontLayout);
		UIManager.RelateParentChild(feverEffectRoot, feverFontObject);
		feverFont = new AnimationObject();
		feverFont.Init(feverFontObject);
		feverFontObject.SetActive(false);
		
		// フェードマスク表示
		int maskW = UIManager.Instance.ImageWidth;
		int maskH = UIManager.Instance.ImageHeight;
		// The mask is laid out 10 px beyond each screen edge, 20 px wider and taller in all, so
		// the whole screen stays covered.
		UILayoutSprite fadeMaskLayout = new UILayoutSprite(UILayer.LAYER_FRONT, "fadeMask", -10, -10, maskW+20, maskH+20, false);
		fadeMaskLayout.uiPivot = UIWidget.Pivot.TopLeft;
		
		UIAtlas battleAtlas = AtlasManager.Instance.GetCommonAtlas();								// 共通アトラス(fedemask)
		UIAtlas additiveBattleAtlas = AtlasManager.Instance.GetAdditiveAtlas(battleAtlas);			// 共通アトラス(加算)
		fadeMaskLayout.uiAtlas = additiveBattleAtlas;
		GameObject fadeMaskObj = UIManager.Instance.CreateSprite(fadeMaskLayout);
		fadeMask = new AnimationObject();
		fadeMask.Init(fadeMaskObj);
		fadeMask.AnimeObject.SetActive(false);
		UIManager.RelateParentChild( feverEffectRoot, fadeMaskObj );
		
	}
	
	/// <summary>
	/// Init the specified mitamaAtlas, mitamaEffAtlas, panel and still.
	/// </summary>
	/// <param name="mitamaAtlas">Mitama atlas.</param>
	/// <param name="mitamaEffAtlas">Mitama eff atlas.</param>
	/// <param name="panel">Panel.</param>
	/// <param name="still">Still.</param>
	public void Init(UIAtlas mitamaAtlas, UIAtlas mitamaEffAtlas, GameObject panel, UISprite[] still)
	{
		SetAtlas();
		feverPanel = panel;

		// メンバー描画用インスタンス
		feverMember = new AnimationObject[still.Length];
		for(int i = 0;i<feverMember.Length;i++) {
			feverMember[i] = new AnimationObject();
			feverMember[i].Init(still[i].gameObject);
		}

		// 一枚絵
		RECTS16[] cardImg = new RECTS16[5]
		{
			new RECTS16(-29, 6, 600, 187),
			new RECTS16(-29, 196, 600, 187),
			new RECTS16(-29, 386, 600, 187),
			new RECTS16(-29, 576, 600, 187),
			new RECTS16(-29, 766, 600, 187),
		};

		// 筆の位置
		RECTS16[] fehver_fude = new RECTS16[2]
		{
			new RECTS16(-92, -32, 719, 186),
			new RECTS16(-34, 29, 719, 186),
		};

		// 魂の描画位置
		int delPos = 400;															// 移動用
		// For an ImageWidth of 640 the width is 720 and the height is (int)(720 × tan 11°) = 139,
		// the vertical drift over that width on the 11° slant the stills are rotated to.
		int mitamawidth = UIManager.Instance.ImageWidth /2 + delPos;				// 幅
		int mitamaHeight = (int)(mitamawidth*Mathf.Tan(11*Mathf.Deg2Rad));			// 高さ
		// Even slots start 400 px left of x = 0 with mitamaHeight added to y, odd slots 400 px
		// right of x = 540 with it subtracted, so the stills enter alternately from each side
		// along the slant.
		mitamaDest = new POINTS16[5]
		{
			new POINTS16((short)(0-delPos), (short)(100+mitamaHeight)),				// 5番目
			new POINTS16((short)(540+delPos), (short)(290-mitamaHeight)),			// 4番目
			new POINTS16((short)(0-delPos), (short)(480+mitamaHeight)),				// 3番目
			new POINTS16((short)(540+delPos), (short)(670-mitamaHeight)),			// 2番目
			new POINTS16((short)(0-delPos), (short)(860+mitamaHeight)),				// 1番目
		};

		// 番号の一覧
		int[] cardIdx = new int[5]
		{
			3,
			1,
			0,
			4,
			2
		};

		// 描画用
		UIManager uim = UIManager.Instance;
		UILayoutCollisionBox rootlayout = new UILayoutCollisionBox(UILayer.LAYER_FRONT, 0, 0, 1, 1);
		// 通過用コライダー
		feverEffectRoot = uim.CreateCollisionBox(rootlayout);
		feverEffectRoot.transform.localPosition = Vector3.zero;
		feverEffectRoot.transform.localScale = Vector3.one;
		feverEffectRoot.name = "FeverEffectRoot";
		
		// putしてる間だけ有効のコライダー
		feverInObject = uim.CreateCollisionBox(rootlayout);
		feverInObject.transform.localPosition = Vector3.zero;
		feverInObject.transform.localScale = Vector3.one;
		feverInObject.name = "FeverInRoot";
		
		// フェードマスク
		UILayoutSprite fadeMaskLayout = new UILayoutSprite(UILayer.LAYER_FRONT, "fadeMask", 0, 0, uim.ImageWidth, uim.ImageHeight, false);
		fadeMaskLayout.uiPivot = UIWidget.Pivot.TopLeft;
		fadeMaskLayout.uiAtlas = AtlasManager.Instance.GetAdditiveAtlas(uim.UICommonAtlas);
		

		// Slots whose deck unit has no valid ID get a bare AnimationObject with no Init call; the
		// loops in FeverEffectInImpl skip them by testing AnimeObject against null.
		for(int i = 0;i<5;i++) {
			int index = cardIdx[i];
			UnitPlayer unitPlyr = DeckManager.Instance.GetUnitPlayer(index);
			cutinStill[i] = new AnimationObject();
			if(unitPlyr.IsValidID()) {
				// Each brush is offset from its card rect by fehver_fude; for slot 0 the left
				// brush lands at (-121, -26) and the right at (-63, 35), both 719×186.
				int x = cardImg[i].x + fehver_fude[0].x;
				int y = cardImg[i].y + fehver_fude[0].y;
				int w = fehver_fude[0].w;
				int h = fehver_fude[0].h;
				UILayoutSprite leftFudeLayout = new UILayoutSprite(UILayer.LAYER_FRONT, "btl_prt_fude", x, y, w, h, false);
				leftFudeLayout.uiPivot = UIWidget.Pivot.TopLeft;
				leftFudeLayout.uiAtlas = battleEffectAtlas;
				GameObject leftFudeObj = uim.CreateSprite(leftFudeLayout);
				leftFudeObj.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
				leftFudeObj.transform.localRotation = Quaternion.Euler(0, 0, 11);
				
				x = cardImg[i].x + fehver_fude[1].x;
				y = cardImg[i].y + fehver_fude[1].y;
				w = fehver_fude[1].w;
				h = fehver_fude[1].h;
				UILayoutSprite rightFudeLayout = new UILayoutSprite(UILayer.LAYER_FRONT, "btl_prt_fude", x, y, w, h, false);
				rightFudeLayout.uiPivot = UIWidget.Pivot.TopLeft;
				rightFudeLayout.uiAtlas = battleEffectAtlas;
				GameObject rightFudeObj = uim.CreateSprite(rightFudeLayout);
				rightFudeObj.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
				rightFudeObj.transform.localRotation = Quaternion.Euler(0, 0, 11);
				
				// 魂の画像を表示
				string filename = MitamaUtil.GetMitama_Cutin_FileName(unitPlyr.identify);
				UILayoutSprite layout = new UILayoutSprite(UILayer.LAYER_FRONT, filename, (int)cardImg[i].x, (int)cardImg[i].y, (int)cardImg[i].w, (int)cardImg[i].h, false);
				layout.uiPivot = UIWidget.Pivot.TopLeft;
				layout.uiAtlas = mitamaAtlas;
				GameObject obj = uim.CreateSprite(layout);
				obj.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
				obj.transform.localRotation = Quaternion.Euler(0, 0, 11);
				UIManager.RelateParentChild( feverEffectRoot, obj );
				cutinStill[i].Init(obj);
				
				// The brushes are parented to the still so they follow its slides, while the still
				// itself goes under feverEffectRoot.
				UIManager.RelateParentChild( obj, leftFudeObj );
				UIManager.RelateParentChild( obj, rightFudeObj );
			}
		}
		// Runs after feverEffectRoot exists because it parents its sprites to it.
		CreateFeverEffect();
		
		// フェードイン用のフェードマスク
		UILayoutSprite fadeLayout = new UILayoutSprite(UILayer.LAYER_FRONT, "fadeMask", 0, 0, uim.ImageWidth, uim.ImageHeight, false);
		fadeLayout.uiPivot = UIWidget.Pivot.TopLeft;
		fadeLayout.uiAtlas = AtlasManager.Instance.GetAdditiveAtlas(uim.UICommonAtlas);
		feverExecMaskObj = uim.CreateSprite(fadeLayout);
		UIManager.RelateParentChild( feverEffectRoot, feverExecMaskObj );
		// Starts transparent; FeverEffectInImpl fades it in as the last step of the entry
		// sequence.
		feverExecMaskObj.GetComponent<UISprite>().alpha = 0;
		// Both roots stay hidden until a sequence starts.
		feverEffectRoot.SetActive(false);
		feverInObject.SetActive(false);
		isPlayExecAnime = false;
		isPlayInAnime = false;
		isInitialized = true;
	}
	
	/// <summary>
	/// Starts the fever in effect.
	/// </summary>
	public void StartFeverInEffect()
	{
		// Set before the coroutine starts so callers see the entry sequence as running from this
		// call on.
		isPlayInAnime = true;
		SoundManager.Instance.PlaySE(E_SE.BTL_RANBU_START, 0.5f);
		StartCoroutine(FeverEffectInImpl());
	}
	
	/// <summary>
	/// Maps an attribute to its soul effect for SetupDeckMember; attributes other than the three
	/// listed return INVALID_EFFECT_ID and that slot gets no effect.
	/// </summary>
	private EffectID GetEffectID(Attribute attr)
	{
		EffectID id = EffectID.INVALID_EFFECT_ID;
		switch(attr) {
		case Attribute.ATT_START:
			id = EffectID.EFF_EMBODY_ZAN;
			break;
		case Attribute.ATT_TOTSU:
			id = EffectID.EFF_EMBODY_TOTSU;
			break;
		case Attribute.ATT_SAI:
			id = EffectID.EFF_EMBODY_SAI;
			break;
		}
		return id;
	}
	
	/// <summary>
	/// Spawns one 3D soul effect per valid deck slot over its icon and records handle, object and
	/// start point for Update. Slot i's x is StartPosX + i × DiffX, counting empty slots too.
	/// </summary>
	private void SetupDeckMember(int StartPosX, int PosY, int Width, int Height, int DiffX)
	{
		int PosX = StartPosX;
		GameObject pan = CameraManager.Instance.Get3DPanelLayer(UILayer.LAYER_FG_EFFECT);
		Camera camera = CameraManager.Instance.Get3DSceneCamera;
		fromPosition = new Vector3[5];
		for(int i = 0; i < 5; i++) {
			// Reset first so Update's null check skips slots that get no effect this time.
			mitamaEffectHandle[i] = -1;
			mitamaEffectObject[i] = null;
			UnitPlayer unitPlyr = DeckManager.Instance.GetUnitPlayer(i);
			if(unitPlyr.IsValidID()) {
				EffectID id = GetEffectID(unitPlyr.attribute);
				if(id != EffectID.INVALID_EFFECT_ID) {
					// For slot 0 with the values from FeverEffectImpl this is layout point (66,
					// 368): the icon centre with 30 subtracted from y.
					Vector3 screenPoint = UIManager.LayoutToViewportPoint(PosX + Width/2, PosY + Height/2 - 30);
					
					Debug.Log(screenPoint);
					
					Vector3 viewportPos = new Vector3(screenPoint.x, screenPoint.y, 2.75f);
					Debug.Log(viewportPos);
					
					// Depth 2.75 matches focusPoint.z, so start and target lie at the same
					// distance from the camera.
					Vector3 pos = camera.ViewportToWorldPoint(viewportPos);
					// Subtracting the panel position gives a position relative to the FG effect
					// panel, matching the localPosition that Update moves.
					pos -= pan.transform.position;
					EffectRequestParam param = new EffectRequestParam(id, pos, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT);
					mitamaEffectHandle[i] = EffectManager.Instance.RequestEffect(param);
					mitamaEffectObject[i] = EffectManager.Instance.GetEffectObject(mitamaEffectHandle[i]);
					fromPosition[i] = pos;
				}
			}
			PosX += DiffX;
		}
	}
	
	/// <summary>
	/// Moves each valid member's icon to its slot x, with 30 subtracted from y, while fading it to
	/// alpha 0 over 0.3 s. memberIdx advances only for valid units, so feverMember entries are used
	/// in order by the occupied slots; FeverExecEffEnd restores their alpha to 1.
	/// </summary>
	private void MitamaAlphaAnime(int StartPosX, int PosX, int PosY, int DiffX)
	{
		PosX = StartPosX;
		float time = 0.3f;
		int memberIdx = 0;
		for(int i = 0;i<5;i++) {
			UnitPlayer unitPlyr = DeckManager.Instance.GetUnitPlayer(i);
			if(unitPlyr.IsValidID()) {
				Vector2 vec = new Vector2(PosX, PosY - 30);
				UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, time, vec);
				UIAnimeManager.Instance.RequestAnime(feverMember[memberIdx].AnimeObject, param);
				UIAnimeRequestParamFloat param2 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, time, 0.0f);
				UIAnimeManager.Instance.RequestAnime(feverMember[memberIdx].AnimeObject, param2);
				memberIdx++;
			}
			PosX += DiffX;
		}
	}
	
	/// <summary>
	/// Activation sequence: icon effects, icon fade, soul effects driven by Update, then the
	/// full-screen effect until a tap or timeout, then FeverExecEffEnd. Icons are 94 px wide and
	/// 102 px apart, so slot i's icon starts at x = 19 + 102 × i.
	/// </summary>
	private IEnumerator FeverEffectImpl()
	{
		int Width = 94;
		int Height = 94;
		int PosX = 19;
		int PosY = 351;
		int StartPosX = PosX;
		int DiffX = 102;
		for(int i = 0; i < 5; i++) {
			UnitPlayer unitPlyr = DeckManager.Instance.GetUnitPlayer(i);
			if(unitPlyr.IsValidID()) {
				// Relies on the EffectID values after EFF_EMBODY_ZAN following the order of
				// Attribute, so the attribute's numeric value selects its effect.
				EffectID id = (EffectID)(EffectID.EFF_EMBODY_ZAN + (int)unitPlyr.attribute);
				EffectRequestParam param = new EffectRequestParam(id, PosX + Width/2, PosY + Height/2, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
				EffectManager.Instance.RequestEffect(param);
				// The 0.05 s wait is taken only for valid slots, so empty slots add no delay.
				yield return new WaitForSeconds(0.05f);
			}
			// PosX advances for every slot, valid or not, keeping each effect over its own icon.
			PosX += DiffX;
		}
		yield return new WaitForSeconds(0.2f);
		MitamaAlphaAnime(StartPosX, PosX, PosY, DiffX);
		yield return new WaitForSeconds(0.2f);
		
		SetupDeckMember(StartPosX, PosY, Width, Height, DiffX);
		// Update moves the effects while this flag is set and clears it after 0.5 s; the loop
		// below waits for that.
		isPlayMitamaEffect = true;
		animeStartTime = Time.time;
		while(isPlayMitamaEffect) {
			yield return null;
		}
		// Stays enabled for the rest of the sequence; FeverExecEffEnd disables it again.
		feverInObject.SetActive(true);
		yield return new WaitForSeconds(0.25f);
		float animeTime = 0.5f;
		int effX = UIManager.Instance.ImageWidth / 2;
		int effY = UIManager.Instance.ImageWidth / 2;
		EffectRequestParam effParam = new EffectRequestParam(EffectID.EFF_FEVER_EFFECT_ALL, effX, effY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT);
		feverAllEffectHandle = EffectManager.Instance.RequestEffect(effParam);
		GameObject effObj = EffectManager.Instance.GetEffectObject(feverAllEffectHandle);
		// Zeroing localPosition after the request puts the effect at its parent's origin.
		effObj.transform.localPosition = Vector3.zero;
		isPlayingFeverAllEffect = true;
		feverAllEffectStartTime = Time.time;
		SoundManager.Instance.PlaySE(E_SE.BTL_MUSUHI, 0.5f);
		// Update clears the flag on release of the primary mouse button or once 3.5 s have passed.
		while(isPlayingFeverAllEffect) {
			yield return null;
		}
		
		EffectManager.Instance.RemoveEffectObject(feverAllEffectHandle);
		SoundManager.Instance.StopSE(E_SE.BTL_MUSUHI);
		// animeTime / 2 gives a 0.25 s pause after the effect is removed and before tear-down.
		yield return new WaitForSeconds(animeTime / 2);
		FeverExecEffEnd();
		yield return null;
	}
	
	/// <summary>
	/// フィーバー入りエフェクト終了
	/// </summary>
	private void FeverInEffEnd()
	{
		// Named as the completion target of the final mask fade in FeverEffectInImpl; resets the
		// mask and hides both roots, which removes every entry sprite at once.
		feverExecMaskObj.GetComponent<UISprite>().alpha = 0;
		
		feverEffectRoot.SetActive(false);
		feverInObject.SetActive(false);
	}
	
	/// <summary>
	/// Starts the fever effect.
	/// </summary>
	public void StartFeverEffect()
	{
		SoundManager.Instance.PlaySE(E_SE.BTL_RANBU_CUTIN, 0.5f);
		isPlayExecAnime = true;
		StartCoroutine(FeverEffectImpl());
	}
	
	
	/// <summary>
	/// Title, brush, thunder and flash timeline, run alongside FeverEffectInImpl. Cumulative times:
	/// thunder grows at 0.33 s, flash at 0.495 s, panel shown at 0.561 s, thunderAnimeEnd raised at
	/// 1.221 s, end at 1.485 s.
	/// </summary>
	private IEnumerator FeverFontImpl()
	{
		GameObject feverFontGObj = feverFont.AnimeObject;
		feverFontGObj.SetActive(true);
		UISprite fontSpr = feverFontGObj.GetComponent<UISprite>();
		fontSpr.alpha = 0;
		feverFont.ResetTransform();
		Vector3 fontScale = feverFontGObj.transform.localScale;
		// The title starts transparent at five times its reset scale, then shrinks to (0.5, 0.5)
		// while fading in.
		feverFontGObj.transform.localScale = new Vector3(fontScale.x*5.0f, fontScale.y*5.0f, fontScale.z);
		
		GameObject thunderObj = feverThunder.AnimeObject;
		thunderObj.SetActive(true);
		UISprite thunderSpr = thunderObj.GetComponent<UISprite>();
		thunderSpr.alpha = 0.7f;
		feverThunder.ResetTransform();
		Vector3 thunderScale = thunderObj.transform.localScale;
		// The thunder starts at 1% of its reset scale and grows to 400 once the title has landed.
		thunderObj.transform.localScale = new Vector3(thunderScale.x*0.01f, thunderScale.y*0.01f, thunderScale.z);

		Vector3 toScale = new Vector3(0.5f, 0.5f, 1f);
		
		UIAnimeRequestParamVector scaleParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, 0.32999998f, toScale);						// フィーバー文字拡大
		UIAnimeRequestParamFloat alphaParam = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.32999998f, 1.0f);
		
		UIAnimeManager.Instance.RequestAnime(feverFontGObj, scaleParam);
		UIAnimeManager.Instance.RequestAnime(feverFontGObj, alphaParam);
		
		feverFude.ResetTransform();
		GameObject fudeObj = feverFude.AnimeObject;
		Vector2 toPos = new Vector2( -269, 645 ) + fudeOffset;														// 筆移動
		UIAnimeRequestParamVector2D moveParam = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, 0.132f, toPos);
		UIAnimeManager.Instance.RequestAnime(fudeObj, moveParam);
		
		yield return new WaitForSeconds(0.32999998f);
		toScale = new Vector3(400, 400, 1);
		UIAnimeRequestParamVector thunderScaleParam = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, 0.16499999f, toScale);				// 稲妻
		UIAnimeManager.Instance.RequestAnime(thunderObj, thunderScaleParam);
		
		yield return new WaitForSeconds(0.16499999f);
		Vector2 offset = new Vector2(-20, -40);
		// 位置指定は画面上端を0として上方向に負の値になる。
		Vector3 fromPos = thunderObj.transform.localPosition;
		
		// With offset (-20, -40) the jolt target is (-22, -43).
		Vector2 toPos1 = new Vector2( -2, -3 ) + offset;
		UIAnimeRequestParamVector2D moveParam1 = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, 0.066f, toPos1);
		UIAnimeManager.Instance.RequestAnime(thunderObj, moveParam1);
		
		GameObject fadeMaskObj = fadeMask.AnimeObject;
		fadeMaskObj.SetActive(true);
		UISprite fadeSpr = fadeMaskObj.GetComponent<UISprite>();
		fadeSpr.alpha = 0f;
		UIAnimeRequestParamFloat alphaParam1 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.066f, 0.5f);
		UIAnimeManager.Instance.RequestAnime(fadeMaskObj, alphaParam1);
		
		yield return new WaitForSeconds(0.066f);
		// The fever panel appears as the flash mask reaches alpha 0.5.
		feverPanel.SetActive(true);
		
		// 以前の業火ゲージを非表示
		btlUIMgr.ResetFeverTimeGauge();
		
		// アイコン雲を非表示
		btlUIMgr.SetCloudSpriteVisible(false);
		
		// 非表示
		UIAnimeRequestParamVector moveParam2 = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 0.066f, fromPos);
		UIAnimeManager.Instance.RequestAnime(thunderObj, moveParam2);
		
		UIAnimeRequestParamFloat alphaParam2 = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.231f, 0f);
		UIAnimeManager.Instance.RequestAnime(fadeMaskObj, alphaParam2);
		
		yield return new WaitForSeconds(0.231f);
		
		// With the previous wait this holds 0.66 s after the flash starts fading.
		yield return new WaitForSeconds(0.429f);
		// Releases FeverEffectInImpl to start the exit slides of the stills while the title
		// collapses here.
		thunderAnimeEnd = true;
		// An x scale of 0.01 squeezes the title horizontally as it fades out.
		toScale = new Vector3(0.01f, 1, 1);
		
		UIAnimeRequestParamVector paramVec = new UIAnimeRequestParamVector(UIAnimeType.UAT_SCALE, 0.264f, toScale);
		UIAnimeManager.Instance.RequestAnime(feverFontGObj, paramVec);
		
		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(UIAnimeType.UAT_ALPHA, 0.264f, 0);
		UIAnimeManager.Instance.RequestAnime(feverFontGObj, paramF);
		
		fudeObj = feverFude.AnimeObject;
		// With fudeOffset the brush's final target is (457, 1324).
		Vector2 fudeToPos = new Vector2( 67, 1224 ) + fudeOffset;
		UIAnimeRequestParamVector2D paramVec2 = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, 0.264f, fudeToPos);
		UIAnimeManager.Instance.RequestAnime(fudeObj, paramVec2);
		
		Vector2 tmpPos = new Vector2( 446, 960 ) + fudeOffset;
		UIAnimeRequestParamVector2D paramVec3 = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, 0.099f, tmpPos);
		UIAnimeManager.Instance.RequestAnime(thunderObj, paramVec3);
		
		yield return new WaitForSeconds(0.264f);
	}
	
	
	/// <summary>
	/// Issues a 45 s move toward the exit point, so a still that has arrived barely drifts until
	/// its 0.099 s exit move is requested. The five MitamaSlideSlowN wrappers are referenced only
	/// through the name strings built in FeverEffectInImpl, so renaming them breaks that link.
	/// </summary>
	private void MitamaSlideSlowBase(int index)
	{
		GameObject obj = cutinStill[index].AnimeObject;
		UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(UIAnimeType.UAT_POSITION_3D, 45f, mitamaToPos[index]);
		UIAnimeManager.Instance.RequestAnime(obj, param);
	}
	
	private void MitamaSlideSlow0()
	{
		MitamaSlideSlowBase(0);
	}
	
	private void MitamaSlideSlow1()
	{
		MitamaSlideSlowBase(1);
	}
	
	private void MitamaSlideSlow2()
	{
		MitamaSlideSlowBase(2);
	}
	
	private void MitamaSlideSlow3()
	{
		MitamaSlideSlowBase(3);
	}
	
	private void MitamaSlideSlow4()
	{
		MitamaSlideSlowBase(4);
	}
	
	
	
	
	/// <summary>
	/// Entry sequence: places each still off-screen, slides them in 0.125 s apart, waits for
	/// thunderAnimeEnd, slides them out 0.033 s apart, then fades the mask in and names
	/// FeverInEffEnd in that request.
	/// </summary>
	private IEnumerator FeverEffectInImpl()
	{
		feverEffectRoot.SetActive(true);
		feverExecMaskObj.GetComponent<UISprite>().alpha = 0;
		for(int i = 0;i<feverMember.Length;i++) {
			feverMember[i].ResetTransform();
		}
		thunderAnimeEnd = false;
		// FeverFontImpl runs concurrently; the only handoff is thunderAnimeEnd, reset just before
		// it starts.
		StartCoroutine(FeverFontImpl());
		
		
		mitamaToPos = new Vector3[5];
		
		for(int i = 0;i<5;i++) {
			if(cutinStill[i].AnimeObject != null) {
				GameObject obj = cutinStill[i].AnimeObject;
				obj.transform.localPosition = UIManager.ScreenToWorldPoint(mitamaDest[i].x, mitamaDest[i].y);
				
				Vector3 fromPos = UIManager.ScreenToWorldPoint(mitamaDest[i].x, mitamaDest[i].y);
				Vector3 middlePos = cutinStill[i].DefaultPosition;
				
				// Reflects the start point through the resting position: a start of (-2, 1, 0) and
				// rest of (1, 1, 0) give an exit target of (4, 1, 0), on the same slant and the
				// far side.
				mitamaToPos[i] = 2 * middlePos - fromPos;
			}
		}
		feverFude.ResetTransform();
		
		float animeTime = 0.125F;
		for(int i = 0;i<5;i++) {
			if(cutinStill[i].AnimeObject != null) {
				GameObject obj = cutinStill[i].AnimeObject;
				Vector3 defPos = cutinStill[i].DefaultPosition;
				// Each slide takes 0.175 s and passes this with the name MitamaSlideSlow{i}, the
				// wrapper that begins the slow drift for slot i.
				UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(	UIAnimeType.UAT_POSITION_3D,
																					animeTime+0.05F,
																					defPos,
																					this,
																					string.Format("MitamaSlideSlow{0}", i));
				UIAnimeManager.Instance.RequestAnime(obj,param);
			}
			
			// xth 魂×5まで間隔を空けてから実行
			yield return new WaitForSeconds(animeTime);
		}
		
		yield return new WaitForSeconds(0.15f);
		
		while(!thunderAnimeEnd) {
			yield return null;
		}
		
		
		for(int i = 0;i<5;i++) {
			if(cutinStill[i].AnimeObject != null) {
				GameObject obj = cutinStill[i].AnimeObject;
				
				UIAnimeRequestParamVector param = new UIAnimeRequestParamVector(	UIAnimeType.UAT_POSITION_3D,
																					0.099f,
																					mitamaToPos[i]);
				UIAnimeManager.Instance.RequestAnime(obj, param);
			}
			yield return new WaitForSeconds(frameTime);
		}
		// The mask reaches full alpha in 0.3 s, and the request names FeverInEffEnd.
		UIAnimeRequestParamFloat paramF = new UIAnimeRequestParamFloat(	UIAnimeType.UAT_ALPHA,
																		0.3f,
																		1,
																		this,
																		string.Format("FeverInEffEnd") );
		UIAnimeManager.Instance.RequestAnime(feverExecMaskObj,paramF);

		// isPlayInAnime stays true for 1.55 s after the mask fade is requested.
		yield return new WaitForSeconds(1.55f);
		isPlayInAnime = false;
	}
	
	/// <summary>
	/// フィーバー発動エフェクト終了
	/// </summary>
	private void FeverExecEffEnd()
	{
		feverInObject.SetActive(false);
		feverEffectRoot.SetActive(false);
		feverPanel.SetActive(false);
		isPlayExecAnime = false;
		
		// 誤差による画像の白飛びを抑えるため、初期化しておく
		for(int i = 0;i<feverMember.Length;i++)
		{
			UISprite spr = feverMember[i].AnimeObject.GetComponent<UISprite>();
			spr.alpha = 1;
		}
		
		// アイコン雲を表示
		btlUIMgr.SetCloudSpriteVisible(true);
	}
	
	private void Update()
	{
		// Idle until Init has run.
		if(!isInitialized) {
			return;
		}
		if(isPlayMitamaEffect) {
			
			float nowTime = Time.time - animeStartTime;
			float ANIME_TIME = 0.5f;
	
			Camera camera = CameraManager.Instance.Get3DSceneCamera;
			GameObject pan = CameraManager.Instance.Get3DPanelLayer(UILayer.LAYER_FG_EFFECT);
			Vector3 toPos = camera.ViewportToWorldPoint(focusPoint);
			toPos -= pan.transform.position;
			
			// Each frame adds the whole start-to-target vector scaled by deltaTime, so over the
			// 0.5 s window an effect covers about half the distance to focusPoint: a 2-unit gap
			// closes by about 1 unit.
			if(nowTime < ANIME_TIME) {
				// Lerpではなく、時間で直線補間
				for(int i=0;i<5;++i) {
					if(mitamaEffectObject[i] != null) {
						Vector3 delta = (toPos - fromPosition[i]) * Time.deltaTime;
						mitamaEffectObject[i].transform.localPosition += delta;
					}
				}
			} else {
				// 終了
				for(int i=0;i<5;++i) {
					EffectManager.Instance.RemoveEffectObject(mitamaEffectHandle[i]);
					mitamaEffectObject[i] = null;
				}
				// Clearing the flag after all effects are removed releases FeverEffectImpl.
				isPlayMitamaEffect = false;
			}
		}
		
		// 最後のエフェクト中にタッチパネルの操作で終了
		if(isPlayingFeverAllEffect) {
			// Ends on release of the primary mouse button or once 3.5 s have passed;
			// FeverEffectImpl then removes the effect and stops its sound.
			float nowTime = Time.time - feverAllEffectStartTime;
			if(Input.GetMouseButtonUp(0) || nowTime > FEVER_ALL_EFFECT_ANIME_TIME)
			{
				isPlayingFeverAllEffect = false;
			}
		}
	}
}
