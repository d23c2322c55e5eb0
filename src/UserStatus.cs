/*
 * Builds the player status bar under a new root object and keeps it current. Initialize creates
 * the base plate, a deck mitama icon with its attribute frame, the experience gauge, the name, up
 * to three level digits, the haku and hougyoku counts, the stamina recovery time, count and gauge,
 * and a hidden next-level popup. FixedUpdate then rewrites the digits, counts, gauges and recovery
 * time from DataManager's player data on every physics step. A full-width touch strip at the top
 * fades the popup in on tap and out on release. Show and Hide need Initialize to have run, because
 * it creates the root.
 */
using UnityEngine;
using System;

public class UserStatus : MonoBehaviour
{
	/// <summary>
	/// Atlas for the current mitama icon. Its object is destroyed before a new one is loaded, so
	/// repeated layout calls do not leave old atlases behind.
	/// </summary>
	UIAtlas m_MitamaAtlas;
	
	private UILabel staminaTimeLabel = null;          // スタミナ回復時間
	private UILabel staminaLabel = null;              // スタミナ値
	private UISlider actGauge = null;                 // スタミナゲージ
	private UILabel hakuLabel = null;                 // 伯酒
	private UILabel hougyokuLabel = null;             // 宝玉
	private GameObject parentObj = null;              // マイルームプレーヤーステータス
	/// <summary>
	/// Hundreds, tens and units sprites of the shown level; leading-zero slots are hidden.
	/// </summary>
	private UISprite[] numUISprite = new UISprite[3]; // ユーザーのレベルスプライト
	private UISprite expUISprite = null;              // 経験値ゲージ

	/// <summary>
	/// Members serve only as integer layout constants read through (int) casts. Several share a
	/// value, which C# allows, so turning a value back into a member name is ambiguous.
	/// </summary>
	enum POS
	{
		BASE_X					= 0,
		BASE_Y					= 0,

		EXP_GAUGE_X				= 1,
		EXP_GAUGE_Y				= 41,

		MITAMA_X				= 32,
		MITAMA_Y				= 0,

		ATTR_FRAME_X			= 27,
		ATTR_FRAME_Y			= -5,

		LEVEL_BASE_X			= 0,
		LEVEL_BASE_Y			= -1,
		LEVEL_X					= 0,						// ここで指定したX（Y）が中央になって、ズレた分だけ下の３つが設定されるので、相対的に知らないと設定が面倒
		LEVEL_Y					= 22,
		LEVEL_W					= 16,
		LEVEL_H					= 16,
		LEVEL_STEP				= 12,						// （LEVEL_W + LEVEL_STEP）/2 が LEVEL_X と並ぶので、ほどほど大きめに指定しておく
		
		NAME_X					= 130,						// 16文字以内にしてください
		NAME_Y					= 24,
		
		ICON_HAKU_X				= 392,
		ICON_HAKU_Y				= 3,
		HAKU_X					= 538,                      // 伯酒数値X
		HAKU_Y					= 16,                       // 伯酒数値Y
		
		ICON_HOUGYOKU_X			= 392,
		ICON_HOUGYOKU_Y			= 33,
		HOUGYOKU_X				= 538,                      // 宝玉X
		HOUGYOKU_Y				= 46,                       // 宝玉Y
		
		ACT_X					= 121,
		ACT_Y					= 61,
		ACT_AFTER_X				= 199,
		ACT_AFTER_Y				= 66,
		ACT_NUM_X				= 405,                      // スタミナアイコンX
		ACT_NUM_Y				= 66,                       // スタミナY(スタミナ回復時間Y)
		ACT_GAUGE_X				= 135,                      // スタミナゲージX
		ACT_GAUGE_Y				= 81,                       // スタミナゲージY
		ACT_GAUGE_W				= 270,                      // スタミナゲージ幅
		ACT_GAUGE_H				= 16,                       // スタミナゲージ高さ
		
		NEXT_LEVEL_COLLISION_H			= 100,				// レベル表記&ゲージ当たり判定H
		
		NEXT_LEVEL_WIN_X		= 124,						// 次レベルまで画像記述X
		NEXT_LEVEL_WIN_Y		= 3,						// 次レベルまで画像記述Y
		NEXT_LEVEL_WIN_W		= 411,						// 次レベルまで画像記述W
		NEXT_LEVEL_WIN_H		= 59,						// 次レベルまで画像記述H
		
		NEXT_LEVEL_BASE_X		= 141,                       // レベルのBGX
		NEXT_LEVEL_BASE_Y		= 18,                        // レベルのBGY
		NEXT_LEVEL_BASE_W		= 120,                       // レベルのBGW
		NEXT_LEVEL_BASE_H		= 32,                        // レベルのBGH
		
		NEXT_LEVEL_X			= 156,						// 「レベル」文字記述X
		NEXT_LEVEL_Y			= 19,						// 「レベル」文字記述Y
		NEXT_LEVEL_NUM_X		= 227,						// 適用レベル表記X
		NEXT_LEVEL_NUM_Y		= 24,						// 適用レベル表記Y
		NEXT_LEVEL_NUM_W		= 22,
		NEXT_LEVEL_NUM_H		= 22,
		NEXT_LEVEL_NUM_GAP_X	= 13,
		NEXT_LEVEL_MIDASHI_X	= 268,						// 「次レベルまで」見出し記述X
		NEXT_LEVEL_MIDASHI_Y	= 24,						// 「次レベルまで」見出し記述Y
		NEXT_LEVEL_MIDASHI_W	= 120,						// 「次レベルまで」見出し記述W
		NEXT_LEVEL_MIDASHI_H	= 20,						// 「次レベルまで」見出し記述H
		NEXT_LEVEL_EXP_X		= 388,                       // 次レベルまでの値表記X
		NEXT_LEVEL_EXP_Y		= 24,                        // 次レベルまでの値表記Y
		NEXT_LEVEL_EXP_W		= 120,
		NEXT_LEVEL_EXP_H		= 20,
	}

	/// <summary>
	/// Every widget built here goes on the front layer.
	/// </summary>
	UILayer layer
	{
		get
		{
			return UILayer.LAYER_FRONT;
		}
	}

	private void CreateMitamaLayout()
	{
		// The icon comes from slot 0 of the last used deck; if that slot is empty, the method
		// returns before the icon or its frame is created.
		VMitama[] deckMitamaList = MitamaUtil.GetDeckMitama( DataManager.GetVPlayer().LastUsedDeckID );

		VMitama mitama = deckMitamaList[0];
		if( mitama == null ) return;

		string fileName = MitamaUtil.GetMitama_S_FileName( mitama.MitamaID );
		if( this.m_MitamaAtlas != null ) Destroy( this.m_MitamaAtlas.gameObject );
		this.m_MitamaAtlas = AtlasManager.Instance.GetMitama_S_StillAtlas( fileName );

		// A 94 by 94 icon with its top-left at (32, 0); the attribute frame goes at (27, -5), 5
		// units left of and above the icon's corner.
		RECTS16 dispRect = new RECTS16( (int)POS.MITAMA_X, (int)POS.MITAMA_Y, 94, 94 );

		UILayoutSprite mitamaLayout	= new UILayoutSprite( layer, fileName, dispRect );
		mitamaLayout.uiPivot		= UIWidget.Pivot.TopLeft;
		mitamaLayout.uiAtlas		= m_MitamaAtlas;

		GameObject mitamaSpriteObj	= UIManager.Instance.CreateSprite( mitamaLayout );

		UIManager.RelateParentChild( parentObj, mitamaSpriteObj, false );

		// 霊玉属性枠
		string frameFile			= MitamaUtil.GetMitamaAttributeFrame( mitama.MitamaID );
		POINTS16 position		= new POINTS16( (int)POS.ATTR_FRAME_X, (int)POS.ATTR_FRAME_Y );
		UILayoutSprite mitamaAttrFrame	= new UILayoutSprite( layer, frameFile, position );
		mitamaAttrFrame.uiPivot			= UIWidget.Pivot.TopLeft;

		GameObject sprite				= UIManager.Instance.CreateSprite( mitamaAttrFrame );
		UIManager.RelateParentChild( parentObj, sprite, false );
	}

	private void CreateLayoutNextLevel()
	{
		// 次レベルまで！当たり判定
		UILayoutCollisionBox windowCollision	= new UILayoutCollisionBox(	layer, 0, 0, UIManager.Instance.ImageWidth, (int)POS.NEXT_LEVEL_COLLISION_H );
		// An invisible hit box over the full screen width, 100 high from the top-left corner. It
		// stays active while the popup is hidden, so it receives the taps that show the popup.
		windowCollision.uiPivot					= UIWidget.Pivot.TopLeft;
		windowCollision.uiAtlas					= AtlasManager.Instance.GetCommonAtlas();

		GameObject windowCollisionObj			= UIManager.Instance.CreateCollisionBox( windowCollision, null );
		UIManager.RelateParentChild( parentObj, windowCollisionObj );
		
		// クリック指定
		NextLevelSpriteInteract nextLevelInteract = windowCollisionObj.AddComponent<NextLevelSpriteInteract>();
		// Tap shows the popup and release hides it, so it is visible only while the strip is held.
		nextLevelInteract.SetTapSpriteCallbackFunc(ShowNextLevel);
		nextLevelInteract.SetRelaseSpriteCallbackFunc(HideNextLevel);
		nextLevelInteract.isEnableBtn			= true;

		// 次レベルまで窓
		GameObject windowObj					= null;
		// The rect holds the centre, hence the half-size offsets: (124 + 205, 3 + 29) for a 411 by
		// 59 window, with 59 / 2 rounding down to 29.
		RECTS16 windowRect						= new RECTS16( (int)POS.NEXT_LEVEL_WIN_X + (int)POS.NEXT_LEVEL_WIN_W / 2, (int)POS.NEXT_LEVEL_WIN_Y + (int)POS.NEXT_LEVEL_WIN_H / 2, (int)POS.NEXT_LEVEL_WIN_W, (int)POS.NEXT_LEVEL_WIN_H );
		UILayoutSprite windowLayout				= new UILayoutSprite( layer, "com_win_hissatu_e", windowRect );
		windowLayout.uiPivot					= UIWidget.Pivot.Center;

		windowObj = UIManager.Instance.CreateSprite( windowLayout, null, UISprite.Type.Sliced );
		// DispNextLevel and NextLevelAnimeEnd find the window by this name as a direct child of
		// parentObj, so both the name and the parenting must stay as they are.
		windowObj.name							= "NextLevelWindow";

		UIManager.RelateParentChild( parentObj, windowObj );

		// レベルのBG
		RECTS16 baseRect						= new RECTS16( (int)POS.NEXT_LEVEL_BASE_X, (int)POS.NEXT_LEVEL_BASE_Y, (int)POS.NEXT_LEVEL_BASE_W, (int)POS.NEXT_LEVEL_BASE_H );
		UILayoutSprite lvBaseLayout				= new UILayoutSprite( layer, "com_stetas_lv_base", baseRect );
		lvBaseLayout.uiPivot					= UIWidget.Pivot.TopLeft;

		GameObject lvBaseSpriteObj				= UIManager.Instance.CreateSprite( lvBaseLayout, null, UISprite.Type.Sliced );

		UIManager.RelateParentChild( windowObj, lvBaseSpriteObj, false );

		// レベルってとこ!
		POINTS16 lvPosition						= new POINTS16( (int)POS.NEXT_LEVEL_X, (int)POS.NEXT_LEVEL_Y );
		UILayoutSprite lvLayout					= new UILayoutSprite( layer, "com_stetas_dani", lvPosition );
		lvLayout.uiPivot						= UIWidget.Pivot.TopLeft;

		GameObject lvSpriteObj					= UIManager.Instance.CreateSprite( lvLayout );

		UIManager.RelateParentChild( windowObj, lvSpriteObj, false );

		// レベル
		RECTS16 numRect							= new RECTS16( (int)POS.NEXT_LEVEL_NUM_X, (int)POS.NEXT_LEVEL_NUM_Y, (int)POS.NEXT_LEVEL_NUM_W, (int)POS.NEXT_LEVEL_NUM_H );

		// Shows the same level as the status bar, PlayerLevel + 1.
		int u									= DataManager.GetVPlayer().PlayerLevel +1;
		int n									= u.ToString().Length;

		for( int i = 0; i < n; i++ )
		{
			// Each digit sprite name carries a two-digit number, so 7 gives com_status_num_07.
			// Each following digit is placed 13 units left of the previous one, starting from x
			// 227.
			int c = MathUtil.GetFigureNum( u, i );
			UILayoutSprite levelnumLayout		= new UILayoutSprite( layer, string.Format( "com_status_num_{0:00}", c ), numRect );
			levelnumLayout.uiPivot				= UIWidget.Pivot.TopLeft;

			GameObject sprite					= UIManager.Instance.CreateSprite( levelnumLayout, null, UISprite.Type.Sliced );

			UIManager.RelateParentChild( windowObj, sprite, false );
			numRect.x -= (int)POS.NEXT_LEVEL_NUM_GAP_X;
		}
		
		string msg = SysMsgManager.GetMsg( E_SYS_MSG.NEXT_USER_LEVEL );
		// The heading is left-aligned at x 268 and the experience value right-aligned to x 508
		// (388 + 120); both are vertically centred at y 34 (24 + 20 / 2).
		RECTS16 mdshRect = new RECTS16( (int)POS.NEXT_LEVEL_MIDASHI_X, (int)POS.NEXT_LEVEL_MIDASHI_Y + (int)POS.NEXT_LEVEL_MIDASHI_H / 2, (int)POS.NEXT_LEVEL_MIDASHI_W, (int)POS.NEXT_LEVEL_MIDASHI_H );
		UILayoutLabel dLayout = new UILayoutLabel( layer, msg, 20, mdshRect );
		dLayout.uiPivot	= UIWidget.Pivot.Left;

		GameObject dlabelObj = UIManager.Instance.CreateLabel( dLayout, null );
		UIManager.RelateParentChild( windowObj, dlabelObj, false );

		string expText	= DataManager.GetVPlayer().GetNextLevelExperience().ToString();
		RECTS16 expRect = new RECTS16( (int)POS.NEXT_LEVEL_EXP_X + (int)POS.NEXT_LEVEL_EXP_W, (int)POS.NEXT_LEVEL_EXP_Y + (int)POS.NEXT_LEVEL_EXP_H / 2, (int)POS.NEXT_LEVEL_EXP_W, (int)POS.NEXT_LEVEL_EXP_H );
		UILayoutLabel expLayout = new UILayoutLabel( layer, expText, 20, expRect );
		expLayout.uiPivot	= UIWidget.Pivot.Right;

		GameObject explabelObj = UIManager.Instance.CreateLabel( expLayout, null );
		UIManager.RelateParentChild( windowObj, explabelObj, false );

		UISprite wndSprite = windowObj.GetComponent<UISprite>();
		// Starts transparent and inactive, so the first show fades alpha from 0 to 1.
		wndSprite.alpha = 0.0f;
		windowObj.SetActive( false );
	}
	private void ShowNextLevel()
	{
		DispNextLevel( true );
	}
	
	private void HideNextLevel()
	{
		DispNextLevel( false );
	}
	
	// 「次レベルまで」の窓を出したり消したり
	private void DispNextLevel( bool bShow )
	{
		// FindChild searches only the direct children of parentObj, which is where
		// CreateLayoutNextLevel put the window.
		Transform objT		= parentObj.transform.FindChild( "NextLevelWindow" );
		GameObject windowObj = objT.gameObject;
		if( windowObj )
		{
			float time = 0.1f;
			// Showing activates the window before the 0.1 second fade-in so it is visible at once.
			// Hiding leaves it active during the fade-out and names NextLevelAnimeEnd as the end
			// callback, which then deactivates it.
			if( bShow == true )
			{
				windowObj.SetActive( true );
				UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, time, 1.0f );
				UIAnimeManager.Instance.RequestAnime( windowObj, param );
			}
			else
			{
				UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, time, 0.0f, this, "NextLevelAnimeEnd" );
				UIAnimeManager.Instance.RequestAnime( windowObj, param );
			}
		}
	}
	/// <summary>
	/// Called back by name from the fade-out request in DispNextLevel, so renaming it stops the
	/// window from being deactivated.
	/// </summary>
	private void NextLevelAnimeEnd()
	{
		Transform objT		= parentObj.transform.FindChild( "NextLevelWindow" );
		GameObject windowObj = objT.gameObject;
		if( windowObj )
		{
			windowObj.SetActive( false );
		}
	}
	/// <summary>
	/// Hit-box component that forwards the base class's tap and release events to the two callbacks
	/// set in CreateLayoutNextLevel; either callback may be left unset.
	/// </summary>
	private class NextLevelSpriteInteract : ASpriteInteract
	{
		private PushSpriteCallback TapCallbackFunc = null;
		private PushSpriteCallback RelaseCallbackFunc = null;

		public void SetTapSpriteCallbackFunc( PushSpriteCallback func )
		{
			TapCallbackFunc = func;
		}
		public void SetRelaseSpriteCallbackFunc( PushSpriteCallback func )
		{
			RelaseCallbackFunc = func;
		}

		protected override void OnTap()
		{
			base.OnTap();
			if( TapCallbackFunc != null )TapCallbackFunc();
		}

		protected override void OnRelease()
		{
			base.OnRelease();

			if( RelaseCallbackFunc != null )RelaseCallbackFunc();
		}
	}

	public void Initialize()
	{
		// The root is a new scene object, not a child of this component's object, which is why
		// OnDestroy destroys it explicitly.
		parentObj = new GameObject("UserStatus");

		// ベース
		POINTS16 position = new POINTS16();
		position.x = (int)POS.BASE_X;
		position.y = (int)POS.BASE_Y;
		UILayoutSprite baseLayout = new UILayoutSprite( layer, "com_status_base", position, true);
		baseLayout.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject baseObj = UIManager.Instance.CreateSprite( baseLayout, null );
		UIManager.RelateParentChild( parentObj, baseObj );

		CreateMitamaLayout();

		// 経験値ゲージ
		UILayoutSprite expGaugeBase = new UILayoutSprite( layer, "com_stetas_exp_00", (int)POS.EXP_GAUGE_X, (int)POS.EXP_GAUGE_Y, true);
		expGaugeBase.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject baseExpGauge = UIManager.Instance.CreateSprite( expGaugeBase, null );
		UIManager.RelateParentChild( parentObj, baseExpGauge, false );

		UILayoutSprite expGauge = new UILayoutSprite( layer, "com_stetas_exp_01", (int)POS.EXP_GAUGE_X, (int)POS.EXP_GAUGE_Y, true);
		expGauge.uiPivot = UIWidget.Pivot.TopLeft;

		// The coloured layer is a Filled sprite at the same position as the base sprite, filled
		// vertically by ExpRatio.
		GameObject expObj = UIManager.Instance.CreateSprite( expGauge, null, UISprite.Type.Filled );
		expUISprite = expObj.GetComponent<UISprite>();
		expUISprite.fillDirection = UISprite.FillDirection.Vertical;
		expUISprite.fillAmount = ExpRatio();

		UIManager.RelateParentChild( parentObj, expObj, false );

		// 名前
		position.x = (int)POS.NAME_X;
		position.y = (int)POS.NAME_Y;
		string name = DataManager.GetVPlayer().Name;
		UILayoutLabel nameLayout = new UILayoutLabel( layer, name, 24, position );
		nameLayout.uiPivot	= UIWidget.Pivot.Left;

		GameObject nameObj = UIManager.Instance.CreateLabel( nameLayout );
		UILabel nameUILabel = nameObj.GetComponent<UILabel>();
		nameUILabel.color	= UIManager.Instance.defaultWhite;

		UIManager.RelateParentChild( parentObj, nameObj, false );
		
		UILayoutSprite levelMidashi = new UILayoutSprite( layer, "com_stetas_lv", 0, -1, true);
		levelMidashi.uiPivot = UIWidget.Pivot.TopLeft;

		GameObject levelMidashiObj = UIManager.Instance.CreateSprite( levelMidashi );
		UIManager.RelateParentChild( parentObj, levelMidashiObj, false );

		// Digits use three slots. For level 42, n is 2, so the row shifts left by (3 - 2) * 12 / 2
		// = 6. Slot 0 gets 42 / 100 = 0 and is hidden as a leading zero, slot 1 gets 4 and slot 2
		// gets 2, at x -6, 6 and 18.
		int level		= DataManager.GetVPlayer().PlayerLevel +1;
		int div			= 100;
		bool bZero		= false;
		int n			= level.ToString().Length;

		position.x = (short)( 0 - ( 3 - n ) * (int)POS.LEVEL_STEP / 2 );
		position.y = (int)POS.LEVEL_Y;

		for( int i = 0; i < 3; i++ )
		{
			int num = level / div;

			UILayoutSprite numLayout = new UILayoutSprite( layer, "com_status_num_" + string.Format( "{0:00}", num ), position.x + i * (int)POS.LEVEL_STEP, position.y, (int)POS.LEVEL_W, (int)POS.LEVEL_H, true);

			numLayout.uiPivot = UIWidget.Pivot.TopLeft;

			GameObject numObj = UIManager.Instance.CreateSprite( numLayout );
			numUISprite[i] = numObj.GetComponent<UISprite>();
			UIManager.RelateParentChild( parentObj, numObj, false );

			// A zero is hidden only before the first nonzero digit, so in 105 the middle 0 is
			// shown.
			if( num == 0 && bZero == false )
			{
				numObj.SetActive( false );
			}
			else
			{
				bZero = true;
			}
			level -= num * div;
			div /= 10;
		}
		
		// ハク
		position.x = (int)POS.HAKU_X;
		position.y = (int)POS.HAKU_Y;
		string haku = DataManager.GetVPlayer().Haku.ToString();
		UILayoutLabel hakuLayout = new UILayoutLabel( layer, haku, 16, position );
		hakuLayout.uiPivot	= UIWidget.Pivot.Right;

		GameObject hakuObj = UIManager.Instance.CreateLabel( hakuLayout );
		hakuLabel = hakuObj.GetComponent<UILabel>();
		hakuLabel.color	= UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( parentObj, hakuObj, false );
		
		// ほうぎょく
		position.x = (int)POS.HOUGYOKU_X;
		position.y = (int)POS.HOUGYOKU_Y;
		string hougyoku = DataManager.GetVPlayer().Hougyoku.ToString();
		UILayoutLabel hougyokuLayout = new UILayoutLabel( layer, hougyoku, 18, position );
		hougyokuLayout.uiPivot	= UIWidget.Pivot.Right;

		GameObject hougyokuObj = UIManager.Instance.CreateLabel( hougyokuLayout );
		hougyokuLabel		= hougyokuObj.GetComponent<UILabel>();
		hougyokuLabel.color	= UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( parentObj, hougyokuObj, false );

		// 回復時間
		position.x = (int)POS.ACT_AFTER_X;
		position.y = (int)POS.ACT_AFTER_Y;
		string staminaTime = GetStaminaRecoverTime();
		UILayoutLabel staminaTimeLayout = new UILayoutLabel( layer, staminaTime, 18, position );
		staminaTimeLayout.uiPivot	= UIWidget.Pivot.Left;

		GameObject staminaTimeObj = UIManager.Instance.CreateLabel( staminaTimeLayout );
		UILabel uist = staminaTimeObj.GetComponent<UILabel>();
		uist.color	= UIManager.Instance.defaultWhite;
		staminaTimeLabel = uist;
		UIManager.RelateParentChild( parentObj, staminaTimeObj, false );

		// スタミナ値
		position.x = (int)POS.ACT_NUM_X;
		position.y = (int)POS.ACT_NUM_Y;
		// Shown as current/limit, for example 30/120.
		string stamina = DataManager.GetVPlayer().GetPlaypoint().ToString() + "/" + DataManager.GetVPlayer().PlaypointLimit.ToString();
		UILayoutLabel staminaNumLayout = new UILayoutLabel( layer, stamina, 18, position );
		staminaNumLayout.uiPivot	= UIWidget.Pivot.Right;

		GameObject staminaNumObj = UIManager.Instance.CreateLabel( staminaNumLayout );
		staminaLabel		= staminaNumObj.GetComponent<UILabel>();
		staminaLabel.color	= UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( parentObj, staminaNumObj, false );

		// 最大の中に現在のスタミナがどれぐらいあるか
		int depth = 0;
		position.x = (int)POS.ACT_GAUGE_X;
		position.y = (int)POS.ACT_GAUGE_Y;

		UILayoutGauge gaugeLayout = new UILayoutGauge( layer, "com_bar_exp", "com_bar_exp_fr", position.x, position.y, (int)POS.ACT_GAUGE_W, (int)POS.ACT_GAUGE_H );
		gaugeLayout.uiAtlas		= AtlasManager.Instance.GetCommonAtlas();
		gaugeLayout.uiPivot		= UIWidget.Pivot.TopLeft;

		GameObject gaugeObj = UIManager.Instance.CreateGauge( gaugeLayout, null, UISprite.Type.Sliced, false, false, false, true	);
		actGauge			= gaugeObj.GetComponent<UISlider>();
		// Starts full; the first FixedUpdate sets the real stamina ratio.
		actGauge.value		= 1.0f;

		UISprite[] sl			= gaugeObj.GetComponentsInChildren<UISprite>();
		for( int i = 0; i < sl.Length; i++ )
		{
			// Only the child sprite named Foreground gets the tint.
			if( sl[i].gameObject.name == "Foreground" )
			{
				sl[i].color	= new Color( 75f/255f, 204f/255f, 252f/255f);
			}
		}

		UIManager.RelateParentChild( parentObj, gaugeObj, false );
		
		
		// Finds the highest sprite depth inside the gauge.
		UISprite[] objs = gaugeObj.GetComponentsInChildren<UISprite>();
		for( int i = 0; i < objs.Length; i++ )
		{
			if( depth < objs[i].depth )
			{
				depth = objs[i].depth;
			}
		}
		CreateLayoutNextLevel();
	}
	
	public void FixedUpdate()
	{
		// Values are refreshed on every physics step, not only when they change.
		UpdateUserParam();
		
		// スタミナ回復までの時間
		if( staminaTimeLabel != null)
		{
			staminaTimeLabel.text = GetStaminaRecoverTime();
		}
	}
	
	public void OnUpdate() {
	}
	
	/// <summary>
	///ステータスを表示する
	/// </summary>
	public void Show()
	{
		parentObj.SetActive(true);
	}
	
	/// <summary>
	/// ステータスを非表示にする
	/// </summary>
	public void Hide() {
		parentObj.SetActive(false);
	}
	
	/// <summary>
	/// プレーヤーステータスの値更新
	/// </summary>
	private void UpdateUserParam() {
		// Uses the same three-slot split as Initialize, but slots are toggled both ways and their
		// sprite names rewritten, so a level that gains a digit shows it.
		int level		= DataManager.GetVPlayer().PlayerLevel + 1;
		int div			= 100;
		bool bZero		= false;

		for( int i = 0; i < 3; i++ )
		{
			if( numUISprite[i] == null ) continue;

			int num = level / div;

			if( num == 0 && bZero == false )
			{
				numUISprite[i].gameObject.SetActive( false );
			}
			else
			{
				bZero = true;
				numUISprite[i].gameObject.SetActive( true );
			}
			numUISprite[i].spriteName = "com_status_num_" + string.Format( "{0:00}", num );
			level -= num * div;
			div /= 10;
		}
		
		// 伯酒
		if( hakuLabel != null)
		{
			hakuLabel.text = DataManager.GetVPlayer().Haku.ToString();
		}
		
		// 宝玉
		if( hougyokuLabel != null)
		{
			// ガチャのチュートリアル時は画面に表示する宝玉数を増やして表示する
			if ( TutorialManager.IsTutorialGacha() )
			{
				// During the gacha tutorial the shown count adds the GTY_YUURYOU_ONETIME
				// parameter; only the text changes, and the player's stored Hougyoku is left as it
				// is.
				int addValue = DataManager.Instance.adjust_param.GetValue( E_PARAM.GTY_YUURYOU_ONETIME );
				uint tutoHougyoku = DataManager.GetVPlayer().Hougyoku + ( uint ) addValue;
				hougyokuLabel.text = tutoHougyoku.ToString();
			}
			else
			{
				hougyokuLabel.text = DataManager.GetVPlayer().Hougyoku.ToString();
			}
		}
		
		// スタミナ
		if( staminaLabel != null)
		{
			staminaLabel.text = DataManager.GetVPlayer().GetPlaypoint().ToString() + "/" + DataManager.GetVPlayer().PlaypointLimit.ToString();
		}
		
		// Stamina fill is current over limit, so 30 / 120 gives 0.25.
		float ratio = (((float)DataManager.GetVPlayer().GetPlaypoint()) / ((float)DataManager.GetVPlayer().PlaypointLimit));
		
		if( actGauge != null ) {
			actGauge.value  = ratio;
		}

		if( expUISprite != null ) {
			expUISprite.fillAmount = ExpRatio();
		}
	}
	private float ExpRatio()
	{
		// Returns the fraction of the current level's experience span already earned. curLvExp is
		// the GetExperience value for PlayerLevel, or 0 at level 0, and thisLvExp is the value for
		// PlayerLevel + 1. For example, 100 and 250 give a span of 150; with
		// GetNextLevelExperience at 60, the result is (150 - 60) / 150 = 0.6.
		FArrayLevelUserData lvData = DataManager.GetArrayLevelUser();

		int curLvExp = 0;
		if( DataManager.GetVPlayer().PlayerLevel != 0 )
		{
			curLvExp = ( int )lvData.GetExperience( DataManager.GetVPlayer().PlayerLevel );
		}
		int thisLvExp = ( int )lvData.GetExperience( DataManager.GetVPlayer().PlayerLevel + 1 );

		int deltaExp = thisLvExp - curLvExp;
		return ( float )( deltaExp - ( long )DataManager.GetVPlayer().GetNextLevelExperience() ) / ( float )deltaExp;
	}
	
	//スタミナ回復までの時間
	private string GetStaminaRecoverTime() {
		// PlaypointTime is compared with whole seconds since the application started; once that
		// time is reached, an empty string hides the countdown.
		uint nextTime = DataManager.GetVPlayer().PlaypointTime;
		uint now      = ( uint ) Time.realtimeSinceStartup;
		
		if( nextTime <= now ) return string.Empty;

		int deltaTime = ( int ) ( nextTime - now );
		AdjustParam adjustParam = DataManager.Instance.adjust_param;
		int stamTime  = adjustParam.GetValue( E_PARAM.KOUDOURYOKU_KAIFUKU_TANI );
		
		// Only the remainder within one recovery unit is shown: 500 seconds left with a 300-second
		// unit gives 200, which is 3 minutes 20 seconds.
		int minute    = deltaTime % stamTime / 60;
		int second    = deltaTime % stamTime - minute * 60;
		
		// Minute and second are passed as format arguments 0 and 1 of the system message.
		return string.Format( SysMsgManager.GetMsg( E_SYS_MSG.USER_STATUS_TIME_REST ), minute, second );
	}
	
	// マイルームステータス終了
	private void OnDestroy() {
		// Removes every widget built by Initialize, since they all hang off parentObj.
		Destroy( parentObj );
	}
	
	/// <summary>
	/// Gives the labels under parentObj consecutive depths starting at depth, in the order
	/// GetComponentsInChildren returns them.
	/// </summary>
	private void SetupPriority( int depth ) {
		UILabel[] labels = parentObj.GetComponentsInChildren<UILabel>();
		foreach (UILabel l in labels) {
			l.depth = depth;
			++depth;
		}
	}
}
