/*
 * Runs a tutorial screen where the player picks one of three fixed mitama from a horizontal paged
 * carousel. Update drives a small state machine: CreateLayout arms STATE_IN, and a couple of
 * frames later DispStart builds the background, name plate, arrows, page dots, decide button and,
 * through SetupScrollList, one carousel page per mitama filled from DataManager tables. In
 * STATE_LOOP, arrow clicks or a swipe seen by CheckScrollIndex change m_nIndex and enter a change
 * state. There, ProcessChange cross-fades the background pair frame by frame and then returns to
 * STATE_LOOP. The decide button starts a countdown that runs only while the carousel is idle, then
 * opens a yes/no dialog whose answer IsDecision exposes.
 */
using UnityEngine;

public class SelectGosanke : MonoBehaviour
{
	/// <summary>
	/// Cached component returned by Instance; filled lazily on first access.
	/// </summary>
	static private SelectGosanke m_Instance = null;
	/// <summary>
	/// Host object that Instance creates on first access even when an existing SelectGosanke is
	/// found in the scene; DestroyAll destroys it.
	/// </summary>
	static private GameObject m_objRoot = null;

	/// <summary>
	/// Layout and timing constants in image pixels and frames, cast to int where used. Positions
	/// are top-left corners in a 540x960 image space, and most call sites turn them into centers by
	/// adding half the size, e.g. the decide button: 192 + 156/2 = 270, 877 + 63/2 = 908.
	/// </summary>
	enum Param
	{
		/// <summary>
		/// Number of carousel pages and page dots, and the bound every Get*String helper checks;
		/// Awake puts exactly this many entries into m_eGosanke.
		/// </summary>
		MITAMA_COUNT = 3,
		/// <summary>
		/// Idle Update frames, counted only in STATE_LOOP while not dragging, between pressing the
		/// decide button and ProcessDecide opening the dialog.
		/// </summary>
		DECIDE_WAIT_FRAME = 2,

		/// <summary>
		/// Converts frame counts into seconds for animation requests, e.g. NAME_CHANGE_IN_FRAME
		/// gives 10 / 30 ≈ 0.333 s.
		/// </summary>
		FRAME_PER_SECOND = 30, //!< フレーム/秒

		/// <summary>
		/// Update adds one to fadeinCounter per frame in STATE_IN; when it reaches this value
		/// DispStart runs.
		/// </summary>
		FADEIN_DISP_START_FRAME = 2, //!< フェードイン描画開始フレーム

		BASE_WIDTH = 540, //!< 描画領域幅
		BASE_HEIGHT = 960, //!< 描画領域高さ
		BASE_POS_X = 0, //!< 描画領域左上X座標
		BASE_POS_Y = 0, //!< 描画領域左上Y座標

		CHARA_WIDTH = 620, //!< 描画領域幅
		CHARA_HEIGHT = 960, //!< 描画領域高さ
		CHARA_POS_X = -40, //!< 描画領域左上X座標
		CHARA_POS_Y = 0, //!< 描画領域左上Y座標

		ICON_WIDTH = 80, //!< 描画領域幅
		ICON_HEIGHT = 112, //!< 描画領域高さ
		ICON_POS_X = 0, //!< 描画領域左上X座標
		ICON_POS_Y = 0, //!< 描画領域左上Y座標

		NAME_WIDTH = 132, //!< 名前領域幅
		NAME_HEIGHT = 472, //!< 名前領域高さ
		NAME_POS_X = 21, //!< 名前領域左上X座標
		NAME_POS_Y = 0, //!< 名前領域左上Y座標

		ARROW_L_POS_X = 36, //!< 左矢印左上X座標
		ARROW_L_POS_Y = 491, //!< 左矢印左上Y座標

		ARROW_R_POS_X = 504, //!< 右矢印左上X座標
		ARROW_R_POS_Y = 491, //!< 右矢印左上Y座標

		CHANGE_END_FRAME = 10, //!< 切り替え終了フレーム
		/// <summary>
		/// Used both as the slide-in time of the new name (10 / 30 s) and as the loopCounter value
		/// at which ProcessChange ends a change.
		/// </summary>
		NAME_CHANGE_IN_FRAME = 10, //!< 名前切り替え終了フレーム
		/// <summary>
		/// Slide-out time of the previous name, 2 / 30 s, much shorter than the slide-in.
		/// </summary>
		NAME_CHANGE_OUT_FRAME = 2, //!< 名前切り替え終了フレーム

		NAME_OUT_POS_Y_01 = -127,
		NAME_OUT_POS_Y_02 = -360,

		NAME_IN_POS_Y_00 = -460,
		NAME_IN_POS_Y_01 = -376,
		NAME_IN_POS_Y_02 = -127,
		NAME_IN_POS_Y_03 = 6,
		NAME_IN_POS_Y_04 = 0,

		CHARA_OUT_R_POS_X_01 = -386,
		CHARA_OUT_R_POS_X_02 = -600,

		CHARA_OUT_L_POS_X_01 = 386,
		CHARA_OUT_L_POS_X_02 = 600,

		CHARA_IN_R_POS_X_01 = 600,
		CHARA_IN_R_POS_X_02 = 215,
		CHARA_IN_R_POS_X_03 = 0,

		CHARA_IN_L_POS_X_01 = -600,
		CHARA_IN_L_POS_X_02 = -215,
		CHARA_IN_L_POS_X_03 = 0,
		
		/// <summary>
		/// loopCounter values at which ProcessChange issues the two background fade steps.
		/// </summary>
		BASE_CHANGE_FRAME01 = 2,
		BASE_CHANGE_FRAME02 = 5,
		BASE_CHANGE_FRAME03 = 10,

		PLATE_WIDTH = 530,
		PLATE_HEIGHT = 364,
		PLATE_POS_X = 6,
		PLATE_POS_Y = 514,

		PLATE_OUT_R_POS_X_01 = 6,
		PLATE_OUT_R_POS_X_02 = -540,

		PLATE_OUT_L_POS_X_01 = -6,
		PLATE_OUT_L_POS_X_02 = 540,

		PLATE_IN_R_POS_X_01 = 540,
		PLATE_IN_R_POS_X_02 = -4,
		PLATE_IN_R_POS_X_03 = 0,

		PLATE_IN_L_POS_X_01 = -540,
		PLATE_IN_L_POS_X_02 = 6,
		PLATE_IN_L_POS_X_03 = 0,

		FONT_LIFE_WIDTH = 88,
		FONT_LIFE_HEIGHT = 28,
		FONT_LIFE_POS_X = 23,
		FONT_LIFE_POS_Y = 629,

		FONT_LIFE_VALUE_WIDTH = 90,
		FONT_LIFE_VALUE_HEIGHT = 24,
		FONT_LIFE_VALUE_POS_X = 97,
		FONT_LIFE_VALUE_POS_Y = 631,

		FONT_ATK_WIDTH = 88,
		FONT_ATK_HEIGHT = 28,
		FONT_ATK_POS_X = 198,
		FONT_ATK_POS_Y = 629,

		FONT_ATK_VALUE_WIDTH = 72,
		FONT_ATK_VALUE_HEIGHT = 24,
		FONT_ATK_VALUE_POS_X = 278,
		FONT_ATK_VALUE_POS_Y = 631,

		FONT_AGI_WIDTH = 88,
		FONT_AGI_HEIGHT = 28,
		FONT_AGI_POS_X = 371,
		FONT_AGI_POS_Y = 629,

		FONT_AGI_VALUE_WIDTH = 48,
		FONT_AGI_VALUE_HEIGHT = 24,
		FONT_AGI_VALUE_POS_X = 451,
		FONT_AGI_VALUE_POS_Y = 631,

		FONT_KAGO_WIDTH = 340,
		FONT_KAGO_HEIGHT = 20,
		FONT_KAGO_POS_X = 64,
		FONT_KAGO_POS_Y = 676,

		FONT_KAGO_VALUE_01_WIDTH = 340,
		FONT_KAGO_VALUE_01_HEIGHT = 20,
		FONT_KAGO_VALUE_01_POS_X = 64,
		FONT_KAGO_VALUE_01_POS_Y = 708,

		FONT_TAMA_WIDTH = 340,
		FONT_TAMA_HEIGHT = 20,
		FONT_TAMA_POS_X = 64,
		FONT_TAMA_POS_Y = 768,

		FONT_TAMA_VALUE_01_WIDTH = 340,
		FONT_TAMA_VALUE_01_HEIGHT = 20,
		FONT_TAMA_VALUE_01_POS_X = 64,
		FONT_TAMA_VALUE_01_POS_Y = 800,
		
		FONT_DETAIL_WIDTH = 456,
		FONT_DETAIL_HEIGHT = 48,
		FONT_DETAIL_POS_X = 43,
		FONT_DETAIL_POS_Y = 552,

		BTN_WIDTH = 156,
		BTN_HEIGHT = 63,
		BTN_POS_X = 192,
		BTN_POS_Y = 877,

		/// <summary>
		/// Page dot i starts at x = 228 + 30 * i, so the three dots begin at 228, 258 and 288.
		/// </summary>
		PAGE_WIDTH = 24,
		PAGE_HEIGHT = 24,
		PAGE_BASE_POS_X = 228,
		PAGE_BASE_POS_Y = 482,
		PAGE_INTERVAL_X = 30,

		HAYAFURI_MRK_WIDTH = 28,
		HAYAFURI_MRK_HEIGHT = 34,
		HAYAFURI_MRK_POS_X = 27,
		HAYAFURI_MRK_POS_Y = 667,

		TAMAFURI_MRK_WIDTH = 28,
		TAMAFURI_MRK_HEIGHT = 34,
		TAMAFURI_MRK_POS_X = 27,
		TAMAFURI_MRK_POS_Y = 759,

		HAYAFURI_BASE_WIDTH = 456,
		HAYAFURI_BASE_HEIGHT = 28,
		HAYAFURI_BASE_POS_X = 48,
		HAYAFURI_BASE_POS_Y = 672,

		TAMAFURI_BASE_WIDTH = 456,
		TAMAFURI_BASE_HEIGHT = 28,
		TAMAFURI_BASE_POS_X = 48,
		TAMAFURI_BASE_POS_Y = 764,

		TAMAFURI_COST_WIDTH = 80,
		TAMAFURI_COST_HEIGHT = 20,
		TAMAFURI_COST_POS_X = 412,
		TAMAFURI_COST_POS_Y = 768,
	}
	/// <summary>
	/// Screen phases stepped by Update; only STATE_LOOP accepts arrow clicks, swipes and the decide
	/// countdown.
	/// </summary>
	enum State
	{
		/// <summary>
		/// Value before CreateLayout; Update then runs only ControlButton and the decide countdown.
		/// </summary>
		STATE_INVALID = -1,
		STATE_IN,
		STATE_LOOP,
		STATE_CHANGE_L,
		STATE_CHANGE_R,
		STATE_OUT,
	}

	private State state = State.STATE_INVALID;

	/// <summary>
	/// Frames spent in STATE_IN; reset to 0 on entering STATE_LOOP.
	/// </summary>
	private int fadeinCounter = 0;
	/// <summary>
	/// Frames elapsed in the current change state, advanced by ProcessChange and reset when it
	/// returns to STATE_LOOP.
	/// </summary>
	private int loopCounter = 0;

	private UIScrollPager scrollList;
	/// <summary>
	/// Two copies of the full-screen background: during a change In shows the new slot, Out the
	/// previous one, and the two are cross-faded.
	/// </summary>
	private UISprite sprBaseIn;
	private UISprite sprBaseOut;
	/// <summary>
	/// Same In/Out pair pattern for the name plate; Out starts at alpha 0.
	/// </summary>
	private UISprite sprNameIn;
	private UISprite sprNameOut;

	private GameObject objArrowL;
	private GameObject objArrowR;

	/// <summary>
	/// One dot sprite per page, created in DispStart and switched by ChangePageDisp.
	/// </summary>
	private UISprite[] sprPage;

	/// <summary>
	/// Arrow positions captured right after creation; ArrowAnimation offsets from these each frame.
	/// </summary>
	private Vector3 arrowLDefPos = Vector3.zero;
	private Vector3 arrowRDefPos = Vector3.zero;

	/// <summary>
	/// Intermediate alpha both backgrounds move toward in the first fade step of ProcessChange.
	/// </summary>
	private float charaselChangeAlpha = 0.64f;

	/// <summary>
	/// Sprite names indexed by carousel slot; each array needs MITAMA_COUNT entries in the same
	/// order as m_eGosanke.
	/// </summary>
	private string[] strFileBase = {
										"tut_bg_charasel0",
										"tut_bg_charasel1",
										"tut_bg_charasel2",
									};

	private string[] strFileChara = {
										"tut_stl_cha0",
										"tut_stl_cha1",
										"tut_stl_cha2",
									};

	private string[] strFileName = {
										"tut_prt_name0",
										"tut_prt_name1",
										"tut_prt_name2",
									};

	/// <summary>
	/// Fixes the slot order to KAGUYA = 0, YUKIMURA = 1, SAIGOU = 2. Every index-based lookup (file
	/// arrays, data getters, page dots) relies on it, so it must run before DispStart; AddComponent
	/// in Instance runs Awake at once.
	/// </summary>
	public void Awake()
	{
		m_eGosanke = new MitamaGosanke[] 
		{ 
			MitamaGosanke.KAGUYA,
			MitamaGosanke.YUKIMURA,
			MitamaGosanke.SAIGOU,
		};

		// Sized to match m_eGosanke; DestroyAll destroys whatever it holds.
		m_objGosanke = new GameObject[m_eGosanke.Length];
	}

	/// <summary>
	/// ControlButton goes first so the decide button is disabled on the same frame dragging starts.
	/// The decide countdown comes next and returns early on the frame the dialog opens, skipping
	/// that frame's state step.
	/// </summary>
	public void Update()
	{
		ControlButton();

		// Counts down only in STATE_LOOP while the pager is not being dragged, so it pauses during
		// a change. With DECIDE_WAIT_FRAME 2, the first idle frame leaves 1 and the second reaches
		// 0 and opens the dialog.
		if ( isWaitingDecide && 0 < waitingDecideCounter )
		{
			if ( State.STATE_LOOP == state && false == scrollList.isDragging() )
			{
				--waitingDecideCounter;
				if ( waitingDecideCounter <= 0 )
				{
					// Cleared before ProcessDecide so the dialog opens once per press.
					isWaitingDecide = false;
					waitingDecideCounter = 0;
					ProcessDecide();
					return;
				}
			}
		}


		// fadeinCounter is 1 on the first frame and 2 on the second, which matches
		// FADEIN_DISP_START_FRAME and builds the screen.
		if ( State.STATE_IN == state )
		{
			++fadeinCounter;
			if ( (int)Param.FADEIN_DISP_START_FRAME == fadeinCounter )
			{
				// State is switched before DispStart, so the loop branch runs from the next Update
				// on.
				state = State.STATE_LOOP;
				DispStart();
				fadeinCounter = 0;
			}
		}
		else if ( State.STATE_LOOP == state )
		{
			// While idle, the arrows bob and the centered page is compared with m_nIndex to detect
			// swipes.
			ArrowAnimation();
			CheckScrollIndex();
		}
		else if ( State.STATE_CHANGE_L == state || State.STATE_CHANGE_R == state )
		{
			// During a change, CheckScrollIndex is not called, so a swipe made mid-change is only
			// noticed after ProcessChange returns to STATE_LOOP.
			ProcessChange();
			ArrowAnimation();
		}
	}

	/// <summary>
	/// Lazy singleton. The root object is created on first use regardless. An existing
	/// SelectGosanke in the scene is reused; otherwise one is added to the root.
	/// </summary>
	static public SelectGosanke Instance
	{
		get
		{
			if ( null == m_objRoot )
			{
				m_objRoot = new GameObject( typeof(SelectGosanke).ToString() );
			}

			if ( null == m_Instance )
			{
				m_Instance = FindObjectOfType( typeof(SelectGosanke) ) as SelectGosanke;
				if ( null == m_Instance )
				{
					m_Instance = m_objRoot.AddComponent<SelectGosanke>();
				}
			}

			return m_Instance;
		}
	}
	
	private MitamaGosanke[] m_eGosanke;
	private GameObject[] m_objGosanke;

	private int m_nIndex = 0;
	private int m_nPrevIndex = 0;
	/// <summary>
	/// Selected slot 0..2; indexes m_eGosanke and the sprite name arrays.
	/// </summary>
	public int Index { get { return m_nIndex; } }

	/// <summary>
	/// Only arms STATE_IN; the widgets are built two Update frames later by DispStart.
	/// </summary>
	public void CreateLayout()
	{
		state = State.STATE_IN;
	}

	/// <summary>
	/// Pending decision set by PushDecision; while true, arrow clicks are ignored.
	/// </summary>
	private bool isWaitingDecide = false;
	private int waitingDecideCounter = 0;
	/// <summary>
	/// Decide button created in DispStart; ControlButton enables it only while the pager is not
	/// dragging.
	/// </summary>
	private GameObject m_objButton = null;

	/// <summary>
	/// Called by name from the decide button. Disabling drag keeps the carousel on the chosen page
	/// until YesNoDialogCallback turns it back on.
	/// </summary>
	private void PushDecision()
	{
		isWaitingDecide = true;
		waitingDecideCounter = (int)Param.DECIDE_WAIT_FRAME;
		scrollList.SetDragEnabled( false );
	}

	/// <summary>
	/// Looks up the display name of the selected mitama by its enum value and formats it into the
	/// confirm message; the answer comes back through YesNoDialogCallback.
	/// </summary>
	private void ProcessDecide()
	{
		string strName = DataManager.GetArrayMitama().GetName((int)m_eGosanke[m_nIndex]);
		string strMessage = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.TUTORIAL_GOSANKE_CONFIRM ), strName );
		UIManager.Instance.CreateYesNoDialog( strMessage, YesNoDialogCallback ,false, E_SE.JOB_END, MenuBase.ANIME.SPREAD );
	}

	/// <summary>
	/// Last dialog answer; false until the player answers yes.
	/// </summary>
	private bool m_bDecidion = false;
	public bool IsDecision { get { return m_bDecidion; } }
	/// <summary>
	/// Runs for either answer: stores it and re-enables dragging, undoing PushDecision.
	/// </summary>
	private void YesNoDialogCallback( bool isYes )
	{
		m_bDecidion = isYes;
		scrollList.SetDragEnabled( true );
	}

	/// <summary>
	/// Needs DispStart to have run, since scrollList and sprPage are dereferenced. The pager is
	/// hidden rather than destroyed.
	/// </summary>
	public void DestroyAll()
	{
		scrollList.gameObject.SetActive( false );

		Destroy( sprBaseIn );
		Destroy( sprBaseOut );
		Destroy( sprNameIn );
		Destroy( sprNameOut );
		Destroy( objArrowL );
		Destroy( objArrowR );

		foreach ( var item in sprPage )
		{
			Destroy( item );
		}

		// Unity's overloaded == treats the destroyed root as null, so a later Instance access
		// builds a new one.
		Destroy( m_objRoot );
		Destroy( m_objButton );

		foreach ( var item in m_objGosanke )
		{
			Destroy( item );
		}
	}
	
	//! 描画開始
	public void DispStart()
	{
		// Starts the fade-in and shows the intro message, then builds widgets from rear to front:
		// background pair, carousel, name pair, arrows, page dots and decide button.
		UIManager.Instance.FadeIn(-1);
		UIManager.Instance.CreateConfirmDialog( SysMsgManager.GetMsg( E_SYS_MSG.TUTORIAL_GOSANKE_MENU ), null );

		// ベース背景
		{
			// Center is 0 + 540/2 = 270, 0 + 960/2 = 480 in image space.
			int nWidth = (int)Param.BASE_WIDTH;
			int nHeight = (int)Param.BASE_HEIGHT;
			int nPosX = (int)Param.BASE_POS_X;
			int nPosY = (int)Param.BASE_POS_Y;
			UILayoutSprite charasel = new UILayoutSprite(UILayer.LAYER_REAR, 
				strFileBase[m_nIndex], 
				nPosX + (nWidth / 2), 
				nPosY + (nHeight / 2), 
				nWidth, 
				nHeight);

			charasel.uiAtlas = AtlasManager.Instance.GetAtlas( SceneType.ST_USER_SETTING );
			GameObject objCharasel = UIManager.Instance.CreateSprite(charasel);
			UIManager.RelateParentChild(null, objCharasel, false);
			// The In copy is visible from the start, showing slot m_nIndex.
			sprBaseIn = objCharasel.GetComponent<UISprite>();
			sprBaseIn.gameObject.SetActive( true );
		}

		{
			int nWidth = (int)Param.BASE_WIDTH;
			int nHeight = (int)Param.BASE_HEIGHT;
			int nPosX = (int)Param.BASE_POS_X;
			int nPosY = (int)Param.BASE_POS_Y;
			UILayoutSprite charasel = new UILayoutSprite(UILayer.LAYER_REAR, 
				strFileBase[m_nIndex], 
				nPosX + (nWidth / 2), 
				nPosY + (nHeight / 2), 
				nWidth, 
				nHeight);

			charasel.uiAtlas = AtlasManager.Instance.GetAtlas( SceneType.ST_USER_SETTING );
			GameObject objCharasel = UIManager.Instance.CreateSprite(charasel);
			UIManager.RelateParentChild(null, objCharasel, false);
			sprBaseOut = objCharasel.GetComponent<UISprite>();
			sprBaseOut.gameObject.SetActive( true );
			// The Out copy stays inactive until ProcessChange activates it for a cross-fade.
			objCharasel.SetActive(false);
		}

		// 三鈷カルーセルリスト
		{
			// Viewport is 620 wide from x = -40, so its center is -40 + 310 = 270, the same as the
			// 540-wide background, overhanging it by 40 px on each side.
			int nVisibleWidth = (int)Param.CHARA_WIDTH;
			int nVisibleHeight = (int)Param.CHARA_HEIGHT;
			int nVisiblePosX = (int)Param.CHARA_POS_X;
			int nVisiblePosY = (int)Param.CHARA_POS_Y;
			UILayoutScrollList charaList = new UILayoutScrollList( UILayer.LAYER_REAR, 
				UIDirection.HORIZONTAL, 
				nVisiblePosX + (nVisibleWidth / 2), 
				nVisiblePosY + (nVisibleHeight / 2), 
				nVisibleWidth, 
				nVisibleHeight,
				nVisibleWidth,
				nVisibleHeight );
			GameObject objScroll = UIManager.Instance.CreateScrollPager(charaList, null, UISprite.Type.Sliced);
			scrollList = objScroll.GetComponent<UIScrollPager>();
			UIManager.RelateParentChild(null, objScroll, true );

			objScroll.AddComponent<UIWidget>();

			//リスト追加
			for ( int i = 0; i < (int)Param.MITAMA_COUNT; ++i )
			{
				SetupScrollList(i);
			}

			scrollList.DispStart();
			scrollList.SetMomentumAmount( 105.0f );
		}

		// 御霊名
		{
			int nWidth = (int)Param.NAME_WIDTH;
			int nHeight = (int)Param.NAME_HEIGHT;
			int nPosX = (int)Param.NAME_POS_X;
			int nPosY = (int)Param.NAME_POS_Y;

			// Name plate center is 21 + 66 = 87, 0 + 236 = 236; ResetNameSprite and
			// ChangeStartNameSprite use the same home point.
			UILayoutSprite uiNameIn = new UILayoutSprite( UILayer.LAYER_MIDDLE, 
				strFileName[m_nIndex], 
				nPosX + (nWidth / 2), 
				nPosY + (nHeight / 2), 
				nWidth, 
				nHeight );
			uiNameIn.uiAtlas = AtlasManager.Instance.GetAtlas( SceneType.ST_USER_SETTING );
			GameObject objNameIn = UIManager.Instance.CreateSprite(uiNameIn);
			UIManager.RelateParentChild(null, objNameIn, false);
			sprNameIn = objNameIn.GetComponent<UISprite>();
			sprNameIn.gameObject.SetActive( true );

			UILayoutSprite uiNameOut = new UILayoutSprite( UILayer.LAYER_MIDDLE, 
				strFileName[m_nIndex], 
				nPosX + (nWidth / 2), 
				nPosY + (nHeight / 2), 
				nWidth, 
				nHeight );
			uiNameOut.uiAtlas = AtlasManager.Instance.GetAtlas( SceneType.ST_USER_SETTING );
			GameObject objNameOut = UIManager.Instance.CreateSprite(uiNameOut);
			UIManager.RelateParentChild(null, objNameOut, false);
			sprNameOut = objNameOut.GetComponent<UISprite>();
			sprNameOut.gameObject.SetActive( true );
			// Out starts invisible so only the current name shows.
			sprNameOut.alpha = 0.0f;
		}

		// 左矢印
		{
			int nPosX = (int)Param.ARROW_L_POS_X;
			int nPosY = (int)Param.ARROW_L_POS_Y;

			// The button calls ClickedArrowL on this object by method name, so the string must
			// match the method.
			UILayoutButton arrowL = new UILayoutButton( UILayer.LAYER_MIDDLE,
				"tut_prt_arrow_01",
				gameObject,
				"ClickedArrowL",
				nPosX,
				nPosY,
				E_SE.CMN_CHOICE );

			objArrowL = UIManager.Instance.CreateButton( arrowL );
			var vecPos = objArrowL.transform.localPosition;
			// Home position is copied here, after CreateButton has placed the arrow.
			arrowLDefPos = new Vector3( vecPos.x, vecPos.y, vecPos.z );
			UIManager.RelateParentChild( null, objArrowL, false );
		}

		// 右矢印
		{
			int nPosX = (int)Param.ARROW_R_POS_X;
			int nPosY = (int)Param.ARROW_R_POS_Y;

			UILayoutButton arrowR = new UILayoutButton( UILayer.LAYER_MIDDLE,
				"tut_prt_arrow_00",
				gameObject,
				"ClickedArrowR",
				nPosX,
				nPosY,
				E_SE.CMN_CHOICE );

			objArrowR = UIManager.Instance.CreateButton( arrowR );
			var vecPos = objArrowR.transform.localPosition;
			arrowRDefPos = new Vector3( vecPos.x, vecPos.y, vecPos.z );
			UIManager.RelateParentChild( null, objArrowR, false );
		}

		// ページング表示
		{
			// Dots are created in the off state; ChangePageDisp then lights the current slot.
			sprPage = new UISprite[(int)Param.MITAMA_COUNT];
			int nWidth = (int)Param.PAGE_WIDTH;
			int nHeight = (int)Param.PAGE_HEIGHT;
			int nBasePosX =(int)Param.PAGE_BASE_POS_X;
			int nBasePosY = (int)Param.PAGE_BASE_POS_Y;
			int nIntervalX = (int)Param.PAGE_INTERVAL_X;
			for ( int i = 0; i < (int)Param.MITAMA_COUNT; ++i )
			{
				int nPosX = (i * nIntervalX) + nBasePosX;
				int nPosY = nBasePosY;
				UILayoutSprite uiPagePrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
					"tut_prt_page_off",
					nPosX + (nWidth / 2), 
					nPosY + (nHeight / 2),
					nWidth,
					nHeight );
				uiPagePrt.uiAtlas = AtlasManager.Instance.GetAtlas( SceneType.ST_USER_SETTING );
				GameObject objPagePrt = UIManager.Instance.CreateSprite( uiPagePrt );
				UIManager.RelateParentChild( null, objPagePrt, false );
				sprPage[i] = objPagePrt.GetComponent<UISprite>();
			}

			ChangePageDisp();
		}

		// 決定ボタン
		{
			short nWidth = (short)Param.BTN_WIDTH;
			short nHeight = (short)Param.BTN_HEIGHT;
			// Button center is 192 + 78 = 270, 877 + 31 = 908.
			short posX = (short)((Param.BTN_POS_X) + (nWidth / 2));
			short posY = (short)((Param.BTN_POS_Y) + (nHeight / 2));
			RECTS16 rectButton = new RECTS16( posX, posY, nWidth, nHeight );
			// The button calls PushDecision by name on this object.
			UILayoutButton btnYes = new UILayoutButton( UILayer.LAYER_FRONT,
				"com_btn_ys_00",
				gameObject,
				"PushDecision",
				rectButton,
				true,
				E_SE.COMMON_END );

			m_objButton = UIManager.Instance.CreateButton( btnYes, null, UISprite.Type.Sliced );

			// The label sits at the button center and is parented to the button, so it moves and
			// hides with it.
			POINTS16 labelMsg = new POINTS16();
			labelMsg.x = rectButton.x;
			labelMsg.y = rectButton.y;

			UILayoutLabel labelYes = new UILayoutLabel( UILayer.LAYER_FRONT,
				SysMsgManager.GetMsg( E_SYS_MSG.BTN_DECIDE ),
				28,
				labelMsg,
				UILabelEffect.OUTLINE,
				Color.black );

			GameObject objLabelMessage = UIManager.Instance.CreateLabel( labelYes );
			UILabel labelMsgYes = objLabelMessage.GetComponent<UILabel>();
			labelMsgYes.color = Color.white;

			UIManager.RelateParentChild( m_objButton, objLabelMessage, false );
		}
	}

	/**
	 * 	スクロールリストアイテム追加
	 * 	@param index 追加するオブジェクトの番号(0～Param.MITAMA_COUNT)
	 * 	@retval none
	 */
	private void SetupScrollList(int index)
	{
		// Indices 3 and up are rejected, matching the three-entry sprite arrays. One page is
		// built: the character sprite is the root and carries GosankeInfoDetail, the plate, skill
		// bars, markers and labels are parented under it, and the root is then added to the pager.
		if ( 3 <= index ) return;

		GameObject itemObject = null;
		// カルーセル背景
		{
			int nWidth = (int)Param.CHARA_WIDTH;
			int nHeight = (int)Param.CHARA_HEIGHT;
			int nPosX = (int)Param.CHARA_POS_X;
			int nPosY = (int)Param.CHARA_POS_Y;

			UILayoutSprite charaselStl = new UILayoutSprite(UILayer.LAYER_REAR,
				strFileChara[index],
				nPosX + (nWidth / 2),
				nPosY + (nHeight / 2), 
				nWidth,
				nHeight );
			charaselStl.uiAtlas = AtlasManager.Instance.GetAtlas(SceneType.ST_USER_SETTING);

			itemObject = UIManager.Instance.CreateSprite(charaselStl);
			// scrollIndex lets CheckScrollIndex map the centered page back to a slot.
			var detail = itemObject.AddComponent<GosankeInfoDetail>();
			detail.scrollIndex = index;
		}

		// 名前プレート
		{
			int nWidth = (int)Param.PLATE_WIDTH;
			int nHeight = (int)Param.PLATE_HEIGHT;
			int nPosX = (int)Param.PLATE_POS_X;
			int nPosY = (int)Param.PLATE_POS_Y;

			UILayoutSprite platePrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				"com_win_stutes",
				nPosX + (nWidth / 2),
				nPosY + (nHeight / 2),
				nWidth,
				nHeight );
			platePrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objPlatePrt = UIManager.Instance.CreateSprite( platePrt, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( itemObject, objPlatePrt, false );
		}

		// はやふり下地
		{
			int nWidth = (int)Param.HAYAFURI_BASE_WIDTH;
			int nHeight = (int)Param.HAYAFURI_BASE_HEIGHT;
			int nPosX = (int)Param.HAYAFURI_BASE_POS_X;
			int nPosY = (int)Param.HAYAFURI_BASE_POS_Y;

			UILayoutSprite hayafuriPrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				"com_win_tamafuri",
				nPosX + (nWidth / 2),
				nPosY + (nHeight / 2),
				nWidth,
				nHeight );
			hayafuriPrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objHayaBasePrt = UIManager.Instance.CreateSprite( hayafuriPrt, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( itemObject, objHayaBasePrt, false );
		}

		// たまふり下地
		{
			int nWidth = (int)Param.TAMAFURI_BASE_WIDTH;
			int nHeight = (int)Param.TAMAFURI_BASE_HEIGHT;
			int nPosX = (int)Param.TAMAFURI_BASE_POS_X;
			int nPosY = (int)Param.TAMAFURI_BASE_POS_Y;

			UILayoutSprite hayafuriPrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				"com_win_tamafuri",
				nPosX + (nWidth / 2),
				nPosY + (nHeight / 2),
				nWidth,
				nHeight );
			hayafuriPrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objHayaBasePrt = UIManager.Instance.CreateSprite( hayafuriPrt, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( itemObject, objHayaBasePrt, false );
		}

		// はやふりマーク
		{
			int nWidth = (int)Param.HAYAFURI_MRK_WIDTH;
			int nHeight = (int)Param.HAYAFURI_MRK_HEIGHT;
			int nPosX = (int)Param.HAYAFURI_MRK_POS_X;
			int nPosY = (int)Param.HAYAFURI_MRK_POS_Y;

			UILayoutSprite hayafuriMrkPrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
					"com_icon_hayafuri",
					nPosX + (nWidth / 2),
					nPosY + (nHeight / 2),
					nWidth,
					nHeight );
			hayafuriMrkPrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objHayaMrkPrt = UIManager.Instance.CreateSprite( hayafuriMrkPrt );
			UIManager.RelateParentChild( itemObject, objHayaMrkPrt, false );
		}

		// たまふりマーク
		{
			int nWidth = (int)Param.TAMAFURI_MRK_WIDTH;
			int nHeight = (int)Param.TAMAFURI_MRK_HEIGHT;
			int nPosX = (int)Param.TAMAFURI_MRK_POS_X;
			int nPosY = (int)Param.TAMAFURI_MRK_POS_Y;

			UILayoutSprite tamafuriMrkPrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
					"com_icon_tamafuri",
					nPosX + (nWidth / 2),
					nPosY + (nHeight / 2),
					nWidth,
					nHeight );
			tamafuriMrkPrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objTamaMrkPrt = UIManager.Instance.CreateSprite( tamafuriMrkPrt );
			UIManager.RelateParentChild( itemObject, objTamaMrkPrt, false );
		}

		// 体力フォント背景
		{
			int nWidth = (int)Param.FONT_LIFE_WIDTH;
			int nHeight = (int)Param.FONT_LIFE_HEIGHT;
			int nPosX = (int)Param.FONT_LIFE_POS_X;
			int nPosY = (int)Param.FONT_LIFE_POS_Y;

			UILayoutSprite lifePrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				"com_status_02",
				nPosX + (nWidth / 2),
				nPosY + (nHeight / 2),
				nWidth,
				nHeight );
			lifePrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objLifePrt = UIManager.Instance.CreateSprite( lifePrt );
			UIManager.RelateParentChild( itemObject, objLifePrt, false );
		}
		
		// 体力フォント
		{
			int nWidth = (int)Param.FONT_LIFE_VALUE_WIDTH;
			int nHeight = (int)Param.FONT_LIFE_VALUE_HEIGHT;
			int nPosX = (int)Param.FONT_LIFE_VALUE_POS_X;
			int nPosY = (int)Param.FONT_LIFE_VALUE_POS_Y;
			string strText = GetLifeValueString(index);

			// Value labels are right-pivoted at x = left + width, so numbers right-align: life
			// sits at 97 + 90 = 187, y = 631 + 12 = 643.
			UILayoutLabel afelMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strText,
				(int)Param.FONT_LIFE_VALUE_HEIGHT,
				(nPosX + nWidth),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.OUTLINE,
				MitamaInformation.GetMitamaInfoOutlineColor() );
			afelMessage.uiPivot = UIWidget.Pivot.Right;

			GameObject objAfelMessage = UIManager.Instance.CreateLabel( afelMessage );
			UILabel labelAfel = objAfelMessage.GetComponent<UILabel>();
			labelAfel.color = MitamaInformation.GetMitamaInfoMainColor();
			UIManager.RelateParentChild( itemObject, objAfelMessage, false );
		}

		// 攻撃フォント背景
		{
			int nWidth = (int)Param.FONT_ATK_WIDTH;
			int nHeight = (int)Param.FONT_ATK_HEIGHT;
			int nPosX = (int)Param.FONT_ATK_POS_X;
			int nPosY = (int)Param.FONT_ATK_POS_Y;

			UILayoutSprite atkPrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				"com_status_03",
				nPosX + (nWidth / 2),
				nPosY + (nHeight / 2),
				nWidth,
				nHeight );
			atkPrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objAtkPrt = UIManager.Instance.CreateSprite( atkPrt );
			UIManager.RelateParentChild( itemObject, objAtkPrt, false );
		}
		
		// 攻撃フォント
		{
			int nWidth = (int)Param.FONT_ATK_VALUE_WIDTH;
			int nHeight = (int)Param.FONT_ATK_VALUE_HEIGHT;
			int nPosX = (int)Param.FONT_ATK_VALUE_POS_X;
			int nPosY = (int)Param.FONT_ATK_VALUE_POS_Y;
			string strText = GetAtkValueString(index);

			UILayoutLabel atkMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strText,
				(int)Param.FONT_ATK_VALUE_HEIGHT,
				(nPosX + nWidth),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.OUTLINE,
				MitamaInformation.GetMitamaInfoOutlineColor() );
			atkMessage.uiPivot = UIWidget.Pivot.Right;

			GameObject objAtkMessage = UIManager.Instance.CreateLabel( atkMessage );
			UILabel labelAtk = objAtkMessage.GetComponent<UILabel>();
			labelAtk.color = MitamaInformation.GetMitamaInfoMainColor();
			UIManager.RelateParentChild( itemObject, objAtkMessage, false );
		}

		// 速度フォント背景
		{
			int nWidth = (int)Param.FONT_AGI_WIDTH;
			int nHeight = (int)Param.FONT_AGI_HEIGHT;
			int nPosX = (int)Param.FONT_AGI_POS_X;
			int nPosY = (int)Param.FONT_AGI_POS_Y;

			UILayoutSprite spdPrt = new UILayoutSprite( UILayer.LAYER_MIDDLE,
				"com_status_04",
				nPosX + (nWidth / 2),
				nPosY + (nHeight / 2),
				nWidth,
				nHeight );
			spdPrt.uiAtlas = UIManager.Instance.UICommonAtlas;
			GameObject objSpdPrt = UIManager.Instance.CreateSprite( spdPrt );
			UIManager.RelateParentChild( itemObject, objSpdPrt, false );
		}
		
		// 速度フォント
		{
			int nWidth = (int)Param.FONT_AGI_VALUE_WIDTH;
			int nHeight = (int)Param.FONT_AGI_VALUE_HEIGHT;
			int nPosX = (int)Param.FONT_AGI_VALUE_POS_X;
			int nPosY = (int)Param.FONT_AGI_VALUE_POS_Y;
			string strText = GetAgiValueString(index);

			UILayoutLabel spdMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
					strText,
					(int)Param.FONT_AGI_VALUE_HEIGHT,
					(nPosX + nWidth),
					(nPosY + (nHeight / 2)),
					nWidth,
					nHeight,
					UILabelEffect.OUTLINE,
					MitamaInformation.GetMitamaInfoOutlineColor() );
			spdMessage.uiPivot = UIWidget.Pivot.Right;

			GameObject objAgiMessage = UIManager.Instance.CreateLabel( spdMessage );
			UILabel labelSpd = objAgiMessage.GetComponent<UILabel>();
			labelSpd.color = MitamaInformation.GetMitamaInfoMainColor();
			UIManager.RelateParentChild( itemObject, objAgiMessage, false );
		}

		// 加護覚醒スキル効果フォント
		{
			int nWidth = (int)Param.FONT_KAGO_WIDTH;
			int nHeight = (int)Param.FONT_KAGO_HEIGHT;
			int nPosX = (int)Param.FONT_KAGO_POS_X;
			int nPosY = (int)Param.FONT_KAGO_POS_Y;
			string strText = GetKagoValue00String(index);

			// The answer-skill name is placed into the system message template.
			string strMsg = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_HAYAFURI_SKILL ), strText );
			UILayoutLabel kagoMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strMsg,
				(int)Param.FONT_KAGO_HEIGHT,
				(nPosX),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.NONE,
				UIManager.Instance.defaultMidashiColor );
			kagoMessage.uiPivot = UIWidget.Pivot.Left;

			GameObject objKagoMessage = UIManager.Instance.CreateLabel( kagoMessage );
			UILabel labelKago = objKagoMessage.GetComponent<UILabel>();
			UIManager.RelateParentChild( itemObject, objKagoMessage, false );
			labelKago.color = UIManager.Instance.defaultMidashiColor;
		}
		
		// 加護覚醒スキル効果フォント2
		{
			int nWidth = (int)Param.FONT_KAGO_VALUE_01_WIDTH;
			int nHeight = (int)Param.FONT_KAGO_VALUE_01_HEIGHT;
			int nPosX = (int)Param.FONT_KAGO_VALUE_01_POS_X;
			int nPosY = (int)Param.FONT_KAGO_VALUE_01_POS_Y;
			string strText = GetKagoValue01String(index);

			UILayoutLabel kagoMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strText,
				(int)Param.FONT_KAGO_VALUE_01_HEIGHT,
				(nPosX),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.NONE,
				UIManager.Instance.defaultBlack );
			kagoMessage.uiPivot = UIWidget.Pivot.Left;

			GameObject objKagoMessage = UIManager.Instance.CreateLabel( kagoMessage );
			UILabel labelKago = objKagoMessage.GetComponent<UILabel>();
			UIManager.RelateParentChild( itemObject, objKagoMessage, false );
			labelKago.color = UIManager.Instance.defaultBlack;
		}

		// リーダーのたま振りフォント
		{
			int nWidth = (int)Param.FONT_TAMA_WIDTH;
			int nHeight = (int)Param.FONT_TAMA_HEIGHT;
			int nPosX = (int)Param.FONT_TAMA_POS_X;
			int nPosY = (int)Param.FONT_TAMA_POS_Y;
			string strText = GetTamaValue00String(index);

			// The leader skill name is placed into its system message template.
			string strMsg = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.MITAMA_TAMAFURI_SKILL ), strText );
			UILayoutLabel tamaMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strMsg,
				(int)Param.FONT_TAMA_HEIGHT,
				(nPosX),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.NONE,
				UIManager.Instance.defaultMidashiColor );
			tamaMessage.uiPivot = UIWidget.Pivot.Left;

			GameObject objTamaMessage = UIManager.Instance.CreateLabel( tamaMessage );
			UILabel labelTama = objTamaMessage.GetComponent<UILabel>();
			UIManager.RelateParentChild( itemObject, objTamaMessage, false );
			labelTama.color = UIManager.Instance.defaultMidashiColor;
		}
		
		// リーダーのたま振りフォント2
		{
			int nWidth = (int)Param.FONT_TAMA_VALUE_01_WIDTH;
			int nHeight = (int)Param.FONT_TAMA_VALUE_01_HEIGHT;
			int nPosX = (int)Param.FONT_TAMA_VALUE_01_POS_X;
			int nPosY = (int)Param.FONT_TAMA_VALUE_01_POS_Y;
			string strText = GetTamaValue01String(index);

			UILayoutLabel tamaMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strText,
				(int)Param.FONT_TAMA_VALUE_01_HEIGHT,
				(nPosX),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.NONE,
				UIManager.Instance.defaultBlack );
			tamaMessage.uiPivot = UIWidget.Pivot.Left;

			GameObject objTamaMessage = UIManager.Instance.CreateLabel( tamaMessage );
			UILabel labelTama = objTamaMessage.GetComponent<UILabel>();
			UIManager.RelateParentChild( itemObject, objTamaMessage, false );
			labelTama.color = UIManager.Instance.defaultBlack;
		}

		// リーダーたまふり必要ポイントフォント
		{
			int nWidth = (int)Param.TAMAFURI_COST_WIDTH;
			int nHeight = (int)Param.TAMAFURI_COST_HEIGHT;
			int nPosX = (int)Param.TAMAFURI_COST_POS_X;
			int nPosY = (int)Param.TAMAFURI_COST_POS_Y;
			string strText = GetTamaCostString(index);

			// Point cost label, left-aligned at x = 412.
			UILayoutLabel tamaMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strText,
				(int)Param.FONT_TAMA_VALUE_01_HEIGHT,
				(nPosX),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.NONE,
				UIManager.Instance.defaultMidashiColor );
			tamaMessage.uiPivot = UIWidget.Pivot.Left;

			GameObject objTamaMessage = UIManager.Instance.CreateLabel( tamaMessage );
			UILabel labelTama = objTamaMessage.GetComponent<UILabel>();
			UIManager.RelateParentChild( itemObject, objTamaMessage, false );
			labelTama.color = UIManager.Instance.defaultMidashiColor;
		}

		// 御霊詳細フォント
		{
			int nWidth = (int)Param.FONT_DETAIL_WIDTH;
			int nHeight = (int)Param.FONT_DETAIL_HEIGHT;
			int nPosX = (int)Param.FONT_DETAIL_POS_X;
			int nPosY = (int)Param.FONT_DETAIL_POS_Y;
			string strText = GetDetailString(index);

			// Detail text is centered at 43 + 228 = 271, 552 + 24 = 576.
			UILayoutLabel detailMessage = new UILayoutLabel( UILayer.LAYER_FRONT,
				strText,
				24,
				(nPosX + (nWidth / 2)),
				(nPosY + (nHeight / 2)),
				nWidth,
				nHeight,
				UILabelEffect.NONE,
				UIManager.Instance.defaultBlack );
			detailMessage.uiPivot = UIWidget.Pivot.Center;

			GameObject objDetailMessage = UIManager.Instance.CreateLabel( detailMessage );
			UILabel labelDetail = objDetailMessage.GetComponent<UILabel>();
			UIManager.RelateParentChild( itemObject, objDetailMessage, false );
			labelDetail.color = UIManager.Instance.defaultBlack;
		}

		// Added to the pager only after all children are parented, so the page moves as one unit.
		scrollList.AddItem(itemObject);
	}

	/// <summary>
	/// Ignored while a decision is pending or outside STATE_LOOP, so a running change cannot be
	/// restarted. Moves one slot left, wrapping 0 to 2, then resets and starts the name slide,
	/// recenters the pager and updates the dots.
	/// </summary>
	private void ClickedArrowL()
	{
		if ( isWaitingDecide ) return;
		if ( State.STATE_LOOP != state ) return;

		m_nPrevIndex = m_nIndex;
		if ( 0 < m_nIndex )
		{
			--m_nIndex;
		}
		else
		{
			m_nIndex = 2;
		}
		// ProcessChange takes over on the following Update calls.
		state = State.STATE_CHANGE_L;

		ResetNameSprite();
		ResetCharaSprite();
		ChangeStartNameSprite();
		ChangeStartCharaSprite();
		ChangePageDisp();
	}

	/// <summary>
	/// Mirror of ClickedArrowL: moves one slot right, wrapping 2 to 0.
	/// </summary>
	private void ClickedArrowR()
	{
		if ( isWaitingDecide ) return;
		if ( State.STATE_LOOP != state ) return;

		m_nPrevIndex = m_nIndex;
		if ( m_nIndex < 2 )
		{
			++m_nIndex;
		}
		else
		{
			m_nIndex = 0;
		}
		state = State.STATE_CHANGE_R;

		ResetNameSprite();
		ResetCharaSprite();
		ChangeStartNameSprite();
		ChangeStartCharaSprite();
		ChangePageDisp();
	}

	/// <summary>
	/// Hides the left arrow on slot 0 and the right arrow on slot 2. The bob is a sawtooth: t =
	/// frac(Time.time * 2), restarting twice a second, and the offset runs from 0 to 18 image px
	/// scaled to screen. At Time.time = 1.25, t = 0.5 and the offset is 9 * ratio; the left arrow
	/// moves left and the right arrow moves right.
	/// </summary>
	private void ArrowAnimation()
	{
		if ( m_nIndex == 0 )
		{
			objArrowL.gameObject.SetActive( false );
		}
		else
		{
			objArrowL.gameObject.SetActive( true );
		}

		if ( m_nIndex == 2 )
		{
			objArrowR.gameObject.SetActive( false );
		}
		else
		{
			objArrowR.gameObject.SetActive( true );
		}

		float t = Mathf.Repeat( Time.time * 2.0f, 1.0f );
		float distance = UIManager.Instance.ImageToScreenRatio * t * 18.0f;

		objArrowL.transform.localPosition = new Vector3( arrowLDefPos.x - distance, arrowLDefPos.y, arrowLDefPos.z );
		objArrowR.transform.localPosition = new Vector3( arrowRDefPos.x + distance, arrowRDefPos.y, arrowRDefPos.z );	
	}

	/// <summary>
	/// Frame-stepped background cross-fade. At loopCounter 2, the sprites are set to the new and
	/// old slots with alphas 0 and 1, and both animate toward 0.64 over 0.1 s. At 5, In goes to 1
	/// and Out to 0 over 5/30 s. At 10 the change ends, so it spans 11 Update calls counting from
	/// 0.
	/// </summary>
	private void ProcessChange()
	{
		// ベース
		if ( (int)Param.BASE_CHANGE_FRAME01 == loopCounter )
		{
			sprBaseIn.gameObject.SetActive( true );
			sprBaseOut.gameObject.SetActive( true );
			// Sprite names are set at fade start because sprBaseOut must show the previous slot.
			sprBaseIn.spriteName = strFileBase[m_nIndex];
			sprBaseOut.spriteName = strFileBase[m_nPrevIndex];

			sprBaseIn.alpha = 0.0f;
			sprBaseOut.alpha = 1.0f;

			float change_time = 0.1f;

			var reqIn = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, change_time, charaselChangeAlpha );
			UIAnimeManager.Instance.RequestAnime( sprBaseIn.gameObject, reqIn );

			var reqOut = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, change_time, charaselChangeAlpha );
			UIAnimeManager.Instance.RequestAnime( sprBaseOut.gameObject, reqOut );
		}
		else if ( (int)Param.BASE_CHANGE_FRAME02 == loopCounter )
		{
			float change_time = (float)Param.BASE_CHANGE_FRAME02 / (float)Param.FRAME_PER_SECOND;

			var reqIn = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, change_time, 1.0f );
			UIAnimeManager.Instance.RequestAnime( sprBaseIn.gameObject, reqIn );

			var reqOut = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, change_time, 0.0f );
			UIAnimeManager.Instance.RequestAnime( sprBaseOut.gameObject, reqOut );
		}
		if ( (int)Param.NAME_CHANGE_IN_FRAME == loopCounter  )
		{
			loopCounter = 0;
			state = State.STATE_LOOP;
		}
		else
		{
			++loopCounter;
		}
	}

	/// <summary>
	/// Snaps both name sprites to the home point at full alpha and active, clearing leftovers from
	/// the previous change; must run before ChangeStartNameSprite.
	/// </summary>
	private void ResetNameSprite()
	{
		int nWidth = (int)Param.NAME_WIDTH;
		int nHeight = (int)Param.NAME_HEIGHT;
		int nPosX = (int)Param.NAME_POS_X;
		int nPosY = (int)Param.NAME_POS_Y;

		Vector3 vecDefPos = UIManager.ScreenToWorldPoint( nPosX + (nWidth / 2), nPosY + (nHeight / 2) );

		sprNameOut.gameObject.transform.localPosition = vecDefPos;
		sprNameIn.gameObject.transform.localPosition = vecDefPos;

		sprNameOut.alpha = 1.0f;
		sprNameIn.alpha = 1.0f;

		sprNameOut.gameObject.SetActive( true );
		sprNameIn.gameObject.SetActive( true );
	}

	/// <summary>
	/// The new name starts 460 px above home (236 - 460 = -224) at alpha 0 and slides and fades in
	/// over 10/30 s. The previous name moves 360 px up to y = -124 and fades out over 2/30 s.
	/// </summary>
	private void ChangeStartNameSprite()
	{
		sprNameIn.spriteName = strFileName[m_nIndex];
		sprNameOut.spriteName = strFileName[m_nPrevIndex];

		int nWidth = (int)Param.NAME_WIDTH;
		int nHeight = (int)Param.NAME_HEIGHT;
		int nPosX = (int)Param.NAME_POS_X;
		int nPosY = (int)Param.NAME_POS_Y;
		int nDefPosX = nPosX + (nWidth / 2);
		int nDefPosY = nPosY + (nHeight / 2);

		float inTime = (float)Param.NAME_CHANGE_IN_FRAME / (float)Param.FRAME_PER_SECOND;
		float outTime = (float)Param.NAME_CHANGE_OUT_FRAME / (float)Param.FRAME_PER_SECOND;

		// IN
		Vector3 vecInitPos = UIManager.ScreenToWorldPoint( nDefPosX, nDefPosY + (int)Param.NAME_IN_POS_Y_00 );

		sprNameIn.gameObject.transform.localPosition = vecInitPos;
		sprNameIn.alpha = 0.0f;

		Vector2 vecInDest = new Vector2( nDefPosX, nDefPosY );
		var reqAnimeInPosition = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, inTime, vecInDest );
		UIAnimeManager.Instance.RequestAnime( sprNameIn.gameObject, reqAnimeInPosition );

		var reqAnimeInAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, inTime, 1.0f );
		UIAnimeManager.Instance.RequestAnime( sprNameIn.gameObject, reqAnimeInAlpha );

		// OUT
		Vector2 vecOutDest = new Vector2( nDefPosX, nDefPosY + (int)Param.NAME_OUT_POS_Y_02 );
		var reqAnimeOutPosition = new UIAnimeRequestParamVector2D( UIAnimeType.UAT_POSITION_SCREEN, outTime, vecOutDest );
		UIAnimeManager.Instance.RequestAnime( sprNameOut.gameObject, reqAnimeOutPosition );

		var reqAnimeOutAlpha = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, outTime, 0.0f );
		UIAnimeManager.Instance.RequestAnime( sprNameOut.gameObject, reqAnimeOutAlpha );
	}
	
	private void ResetCharaSprite()
	{
	}

	/// <summary>
	/// Recenters the pager on the new slot so arrow clicks also move the carousel.
	/// </summary>
	private void ChangeStartCharaSprite()
	{
		scrollList.Recenter(m_nIndex);
	}

	/// <summary>
	/// Level 1 stamina: the mitama's stamina growth type, its two stamina figures and its level cap
	/// go through ParamInterpolateUtil at LEVEL_1. Returns empty text for index 3 and above.
	/// </summary>
	private string GetLifeValueString(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
		MitamaLevel currLevel = MitamaLevel.LEVEL_1;
		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		GrowthType eAfelGrowthType = mitamaData.GetStaminaGrowthType( nMousouID );

		uint nAfelMinLevel = mitamaData.GetStaminaMinLevel( nMousouID );
		uint nAfelMaxLevel = mitamaData.GetStaminaMaxLevel( nMousouID );
		uint nMaxLevel = mitamaData.GetLevelMax( nMousouID );

		int nLife = ParamInterpolateUtil.GetParamAtLevel(
			eAfelGrowthType,
			(int)nAfelMinLevel,
			(int)nAfelMaxLevel,
			(int)currLevel,
			(int)nMaxLevel);

		// Concatenation turns the int into decimal text.
		strText += nLife;

		return strText;
	}

	/// <summary>
	/// Same as GetLifeValueString, using the attack growth data.
	/// </summary>
	private string GetAtkValueString(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();
		MitamaLevel currLevel = MitamaLevel.LEVEL_1;
		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		GrowthType eAtkGrowthType = mitamaData.GetAttackGrowthType( nMousouID );

		uint nAtkMinLevel = mitamaData.GetAttackMinLevel( nMousouID );
		uint nAtkMaxLevel = mitamaData.GetAttackMaxLevel( nMousouID );
		uint nMaxLevel = mitamaData.GetLevelMax( nMousouID );

		int nAtk = ParamInterpolateUtil.GetParamAtLevel(
			eAtkGrowthType,
			(int)nAtkMinLevel,
			(int)nAtkMaxLevel,
			(int)currLevel,
			(int)nMaxLevel);

		strText += nAtk;

		return strText;
	}
	
	/// <summary>
	/// Speed text comes straight from MitamaUtil for the mitama's enum value.
	/// </summary>
	private string GetAgiValueString(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		strText = MitamaUtil.GetMitamaSpeedLabel( nMousouID );

		return strText;
	}

	/// <summary>
	/// Name of the mitama's answer skill, used in the formatted label.
	/// </summary>
	private string GetKagoValue00String(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		int nAnswerSkillID = mitamaData.GetAnswerSkillID( nMousouID );
		FArrayAnswerSkillData answerSkillData = DataManager.GetArrayAnswerSkill();
		
		strText = answerSkillData.GetName( nAnswerSkillID );

		return strText;
	}
	
	/// <summary>
	/// Explanation text of the same answer skill.
	/// </summary>
	private string GetKagoValue01String(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		int nAnswerSkillID = mitamaData.GetAnswerSkillID( nMousouID );
		FArrayAnswerSkillData answerSkillData = DataManager.GetArrayAnswerSkill();
		
		strText = answerSkillData.GetExplanation( nAnswerSkillID );

		return strText;
	}
	
	/// <summary>
	/// Name of the mitama's leader skill.
	/// </summary>
	private string GetTamaValue00String(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		int nSkillID = mitamaData.GetSkillID( nMousouID );
		FArraySkillData skillData = DataManager.GetArraySkill();
		
		strText = skillData.GetName( nSkillID );

		return strText;
	}
	
	/// <summary>
	/// Explanation text of the same leader skill.
	/// </summary>
	private string GetTamaValue01String(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		int nSkillID = mitamaData.GetSkillID( nMousouID );
		FArraySkillData skillData = DataManager.GetArraySkill();

		strText = skillData.GetExplanation( nSkillID );

		return strText;
	}

	/// <summary>
	/// Chooses the per-mitama tutorial message; an enum value without a case gives empty text.
	/// </summary>
	private string GetDetailString(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		switch ( m_eGosanke[index] )
		{
			case MitamaGosanke.KAGUYA:  { strText = SysMsgManager.GetMsg( E_SYS_MSG.TUTORIAL_GOSANKE_1 ); } break;
			case MitamaGosanke.YUKIMURA: { strText = SysMsgManager.GetMsg( E_SYS_MSG.TUTORIAL_GOSANKE_2 ); } break;
			case MitamaGosanke.SAIGOU:  { strText = SysMsgManager.GetMsg( E_SYS_MSG.TUTORIAL_GOSANKE_3 ); } break;
		}

		return strText;
	}
	
	/// <summary>
	/// Point cost of the leader skill, formatted with the battle point message template.
	/// </summary>
	private string GetTamaCostString(int index)
	{
		string strText = string.Empty;
		if ( (int)Param.MITAMA_COUNT <= index ) return strText;

		FArraySkillData skillData = DataManager.GetArraySkill();

		int nMousouID = (int)m_eGosanke[index];	// 御霊ID
		FArrayMitamaData mitamaData = DataManager.GetArrayMitama();

		int nSkillID = mitamaData.GetSkillID( nMousouID );

		strText = string.Format( SysMsgManager.GetMsg( E_SYS_MSG.BTL_SPECIAL_POINT ), skillData.GetPointCost( nSkillID ) );

		return strText;
	}

	/// <summary>
	/// Lights the dot of m_nIndex and turns the others off; dots still null are skipped.
	/// </summary>
	private void ChangePageDisp()
	{
		for ( int i = 0; i < (int)Param.MITAMA_COUNT; ++i )
		{
			if ( null == sprPage[i] ) continue;

			if ( i == m_nIndex )
			{
				sprPage[i].spriteName = "tut_prt_page_on";
			}
			else
			{
				sprPage[i].spriteName = "tut_prt_page_off";
			}
		}
	}

	/// <summary>
	/// Detects swipes. When the centered page's scrollIndex differs from m_nIndex, it moves one
	/// step toward it without wrapping and starts a change; the pager is not recentered because the
	/// drag already moved it. From slot 0 with page 2 centered, this step goes to 1, and the next
	/// STATE_LOOP frame sees 2 ≠ 1 and steps again.
	/// </summary>
	private void CheckScrollIndex()
	{
		GameObject objCenter = scrollList.GetCenterObject();

		if ( null != objCenter )
		{
			// GetComponentInChildren also checks the object itself, where SetupScrollList put the
			// component.
			GosankeInfoDetail detail = objCenter.GetComponentInChildren<GosankeInfoDetail>();
			if( null != detail && detail.scrollIndex != m_nIndex )
			{
				m_nPrevIndex = m_nIndex;
				if( m_nIndex < detail.scrollIndex )
				{
					if ( m_nIndex < 2 )
					{
						++m_nIndex;
					}
					state = State.STATE_CHANGE_R;
				}
				else
				{
					if ( 0 < m_nIndex )
					{
						--m_nIndex;
					}
					state = State.STATE_CHANGE_L;
				}
				
				ResetNameSprite();
				ChangeStartNameSprite();
				ChangePageDisp();
			}
		}
	}

	/// <summary>
	/// Skips until both the button and the pager exist; Unity's implicit bool is false for null or
	/// destroyed objects.
	/// </summary>
	private void ControlButton()
	{
		if ( !m_objButton || !scrollList ) return;

		bool isEnable = scrollList.isDragging() == false;
        UIButton uiButton = m_objButton.GetComponent<UIButton>();
        uiButton.isEnabled = isEnable;
	}
}
