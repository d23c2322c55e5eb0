/*
 * Runs a timed login-bonus presentation for a given day count. RequestRun clamps the day through
 * the dayCount setter, which derives today's slot in a ten-day cycle (itemID) and the stage in a
 * fifty-day cycle (sakuraState), then builds the sprites and labels hidden under a root object and
 * fades in a dark mask. While running, Update advances frameCounter once per frame, and
 * UpdateProcess fires fixed-frame steps: the card at 3, today's stamp at 12, 17 and 22, the
 * ElnedorEffect at 27, and at 36 the message, enlarged reward icon, rotating light and touch
 * enabling. A touch either opens a ShowReward, when the day is 10 or the sakura is full, and ends
 * through FinishShowAnniversary, or ends directly; both endings tear down through KillAllDisp, at
 * once or halfway through the twelve-frame fade in ProcessFadeout. RequestRun must come before the
 * frame steps, since they use the sprites it creates without null checks.
 */
using UnityEngine;

public class UILoginBonus : MonoBehaviour {

	/// <summary>
	/// Stages of the sakura icon. SetAnniversary picks one from the day's position in a fifty-day
	/// cycle, each stage spanning ten days, and RequestRun maps each stage to one of six sakura
	/// sprite names; INVALID only holds until the dayCount setter runs.
	/// </summary>
	enum SakuraState : int	{
		SAKURA_STATE_INVALID	= -1,
		SAKURA_STATE_ZERO		= 0,
		SAKURA_STATE_20_PER,
		SAKURA_STATE_40_PER,
		SAKURA_STATE_60_PER,
		SAKURA_STATE_80_PER,
		SAKURA_STATE_FULL,
		SAKURA_STATE_COUNT
	}
	
	/// <summary>
	/// isRunning is set by RequestRun and gates Update; isFinish is set on either ending path and
	/// makes IsRunning report false even though isRunning stays set.
	/// </summary>
	private bool	isInitialized	= false;
	private bool	isRunning		= false;
	private bool	isFinish		= false;

	/// <summary>
	/// Frames since RequestRun, incremented before the steps in UpdateProcess, so the first update
	/// sees 1; it stops at 999, so each fixed-frame step fires once and the light rotation test for
	/// values above 36 stays true.
	/// </summary>
	private int	frameCounter	= 0;
	/// <summary>
	/// Frames since the fade ending began; ProcessFadeout acts when it reaches 6 and 12 and stops
	/// counting at 12.
	/// </summary>
	private int	outFrameCounter	= 0;

	private int	_dayCount	= 1;

	/// <summary>
	/// isFadeoutEnd comes from RequestRun's fadeout argument and picks between the fade ending and
	/// immediate teardown; isProcessingEnd is true only while that fade ending runs, and it blocks
	/// further touches.
	/// </summary>
	private bool			isFadeoutEnd		= false;
	private bool			isProcessingEnd 	= false;

	/// <summary>
	/// Today's slot in the ten-slot grid, 1 to 10, kept in step with _dayCount by the dayCount
	/// setter; it decides which slots get masks and stamps and which bonus data counts as today's.
	/// </summary>
	private int				itemID				= 1;

	/// <summary>
	/// Last strings built by GetDayString, GetRapString and GetMessageString; each getter
	/// overwrites its field and returns it.
	/// </summary>
	private string			strDay 		= string.Empty;
	private string			strRap 		= string.Empty;
	private string			strMessage 	= string.Empty;

	/// <summary>
	/// Together these decide whether a touch opens the ShowReward and which special item id
	/// GetSpecialBonusItemID passes to it; isFirstAnniversary is only ever set, and only when the
	/// day is exactly 10.
	/// </summary>
	private SakuraState		sakuraState			= SakuraState.SAKURA_STATE_INVALID;
	private bool			isFirstAnniversary	= false;

	/// <summary>
	/// Created on a special-bonus touch; UpdateProcess calls its OnUpdate every frame while it
	/// exists.
	/// </summary>
	private ShowReward		showReward 			= null;

	private UISprite 		sprBase		= null;
	private GameObject		loginBonusRoot = null;
	//暁
	ElnedorEffect Elnedor_sama = null;
	
	/// <summary>
	/// Mask00 is the dark full-screen layer faded in by RequestRun; Mask01 is a second one kept
	/// hidden until frame 36, when it fades to FADE_ALPHA as the message appears.
	/// </summary>
	private UISprite		sprMask00 	= null;
	private GameObject		objMask00 	= null;

	private UISprite		sprMask01 	= null;
	private GameObject		objMask01 	= null;

	private UISprite		sprCaption	= null;

	private UILabel			lblFont01	= null;
	private UILabel			lblFont02	= null;

	private UISprite		sprGotIconBase		= null;
	private UISprite		sprGotIconNumber01	= null;
	private UISprite		sprGotIconNumber10	= null;

	private UISprite		sprSakura	= null;

	private UISprite		sprMesBase	= null;
	/// <summary>
	/// Full-screen collision box whose press calls TouchScreenFunc; its isEnableBtn flag keeps
	/// touches ignored until frame 36 and is cleared again when a reward opens or the display is
	/// torn down.
	/// </summary>
	private ASpriteInteract	sprInteract	= null;
	private GameObject		objInteract	= null;

	/// <summary>
	/// Rotating light created at frame 36; its angle comes from the time elapsed since
	/// animeStartTime rather than from frame count, so its speed does not depend on frame rate.
	/// </summary>
	private AnimationObject	animIconObj	= null;
	private float			animeStartTime	= 0;

	/// <summary>
	/// The card is set to BASE_SCALE_MIN in RequestRun, and frame 3 requests a factor of 1 / 0.75,
	/// about 1.333, whose product with 0.75 is 1.0.
	/// </summary>
	private readonly float	BASE_SCALE_MIN	= 0.75f;
	private readonly float	FADE_ALPHA		= 0.3f;

	/// <summary>
	/// Today's stamp is created at STAMP_SCALE_01 times its normal 80 by 75 size, so 320 by 300,
	/// and frames 12, 17 and 22 request factors of 1/4, 1.5 and 1/1.5, ratios between successive
	/// sizes that multiply out to 1/4, the inverse of that enlargement.
	/// </summary>
	private readonly float	STAMP_SCALE_01	= 4.0f;
	private readonly float	STAMP_SCALE_02	= 1.0f;
	private readonly float	STAMP_SCALE_03	= 1.5f;

	/// <summary>
	/// With GOT_ICON_SCALE_MIN at 1.0, the reward icon's sizes stay at their nominal pixels, and
	/// frame 36 requests a factor of 1.33 / 1.0 = 1.33 over 0.1 seconds.
	/// </summary>
	private readonly float	GOT_ICON_SCALE_MAX	= 1.33f;
	private readonly float	GOT_ICON_SCALE_MIN	= 1.0f;

	/// <summary>
	/// The message box is requested at 0.75 with zero time, then at 1.00 / 0.75, about 1.333, over
	/// 0.3 seconds; the two factors multiply to 1.0.
	/// </summary>
	private readonly float	MES_BASE_SCALE_MAX	= 1.00f;
	private readonly float	MES_BASE_SCALE_MIN	= 0.75f;

	/// <summary>
	/// Per-slot arrays, where index 0 to 9 stands for days 1 to 10 of the cycle. After RequestRun
	/// the base, icon and units digit exist for all ten slots, the tens digit only for slot 10, and
	/// the mask and stamp only for slots below itemID; the rest stay null, and the frame 3 loop
	/// checks each one for null.
	/// </summary>
	private UISprite[]		sprIconBase		= null;
	private UISprite[]		sprIcon			= null;
	private int[]			numberIcon		= null;
	private UISprite[]		sprIconNumber01	= null;
	private UISprite[]		sprIconNumber10	= null;
	private UISprite[]		sprIconMask		= null;
	private UISprite[]		sprIconStamp	= null;

	/// <summary>
	/// ログインした日にち数。敢えて日を変更できるようにしています。
	/// </summary>
	public int dayCount {
		get { return _dayCount; }
		// Clamps to 1..99999, so zero or negative days become day 1. itemID maps the day to a
		// slot: day 23 gives 3, day 30 gives 10 instead of 0, and 99999 gives 9.
		set {
			_dayCount = value;
			if ( _dayCount > 99999 ) { _dayCount = 99999; }
			else if ( _dayCount <= 0 ) { _dayCount = 1; }

			itemID = ( _dayCount % 10 ) == 0 ? 10 : (_dayCount % 10);

			// SetAnniversary reads the clamped value back through this property, so it has to run
			// after the clamp.
			SetAnniversary();
		}
	}

	/// <summary>
	/// Start only allocates the arrays; nothing is drawn until RequestRun.
	/// </summary>
	private void Start() {
		Initialize();
	}

	private void Update() {
		if ( isRunning ) {
			UpdateProcess();
		}
	}

	/// <summary>
	/// Allocates the ten-slot arrays once. RequestRun also calls this, so a run that starts before
	/// Start still finds them allocated. numberIcon holds the number shown on each slot, 1 to 10.
	/// </summary>
	private void Initialize() {
		if ( isInitialized ) { return; }

		AtlasManager.Instance.GetLoginAtlas();

		sprIconBase			= new UISprite[ 10 ];
		sprIcon				= new UISprite[ 10 ];
		numberIcon			= new int[ 10 ];
		sprIconNumber01		= new UISprite[ 10 ];
		sprIconNumber10		= new UISprite[ 10 ];
		sprIconMask			= new UISprite[ 10 ];
		sprIconStamp		= new UISprite[ 10 ];

		for ( int ii = 0 ; ii < 10 ; ii++ ) {
			numberIcon[ ii ] 		= ii + 1;
			sprIconBase[ ii ]		= null;
			sprIcon[ ii ] 			= null;
			sprIconNumber01[ ii ]	= null;
			sprIconNumber10[ ii ] 	= null;
			sprIconMask[ ii ] 		= null;
			sprIconStamp[ ii ]		= null;
		}

		isInitialized = true;
	}

	/// <summary>
	/// Runs every frame but does nothing until an ending sets isProcessingEnd and resets
	/// outFrameCounter. On the seventh call outFrameCounter is 6, so the display is destroyed and
	/// the screen fades back in over 0.2 seconds; on the thirteenth it is 12, so the screen is
	/// marked finished and isProcessingEnd is cleared, which stops this method.
	/// </summary>
	private void ProcessFadeout() {
		if ( !isProcessingEnd ) { return; }

		if ( outFrameCounter == 6 ) {
			KillAllDisp();
			const float	FAST_FADE_IN_DURATION = 0.2f;
			UIManager.Instance.FadeIn( FAST_FADE_IN_DURATION );
		}

		if ( outFrameCounter == 12 ) {
			isFinish 			= true;
			isProcessingEnd 	= false;

			ProcessFinish();
		}

		if ( outFrameCounter < 12 ) { outFrameCounter++; }
	}

	/// <summary>
	/// Each step below is keyed to one exact frame value and is written out of frame order, with 36
	/// before 12; because the counter only grows, the steps run once each, on frames 3, 12, 17, 22,
	/// 27 and 36 in that order.
	/// </summary>
	private void UpdateProcess() {
		if ( frameCounter < 999 ) { frameCounter++; }
		if ( showReward != null ) {
			showReward.OnUpdate();
		}

		ProcessFadeout();

		// Frame 3 shows the card and its children and starts growing the card from 0.75 to full
		// size. Today's mask and stamp are skipped here because frame 12 reveals them with the
		// stamp animation, and slots after today have none.
		if ( frameCounter == 3 ) {
			float	xRate	= 1 / BASE_SCALE_MIN;
			Vector3	scale	= new Vector3( xRate, xRate, 1.0f ); 

			GameObject			objBase				= sprBase.gameObject;
			objBase.SetActive( true );

			UIAnimeRequestParamVector	param = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.3f, scale );
			UIAnimeManager.Instance.RequestAnime( objBase, param );

			sprCaption.gameObject	.SetActive( true );
			lblFont01.gameObject	.SetActive( true );
			lblFont02.gameObject	.SetActive( true );
			sprSakura.gameObject	.SetActive( true );

			for ( int ii = 0 ; ii < 10 ; ii++ ) {
				if ( sprIconBase[ ii ] 		!= null ) 	{ sprIconBase[ ii ]			.gameObject.SetActive( true ); }
				if ( sprIcon[ ii ] 			!= null ) 	{ sprIcon[ ii ]				.gameObject.SetActive( true ); }
				if ( sprIconNumber01[ ii ] 	!= null ) 	{ sprIconNumber01[ ii ]		.gameObject.SetActive( true ); }
				if ( sprIconNumber10[ ii ] 	!= null ) 	{ sprIconNumber10[ ii ]		.gameObject.SetActive( true ); }
				if ( sprIconMask[ ii ] 		!= null  
					&& ii != (itemID - 1) ) 				{ sprIconMask[ ii ]			.gameObject.SetActive( true ); }
				if ( sprIconStamp[ ii ]		!= null 
					&& ii != (itemID - 1) ) 				{ sprIconStamp[ ii ]		.gameObject.SetActive( true ); }
			}
		}

		// Frame 36 darkens the second mask, adds the message box, rotating light and enlarged
		// reward icon, plays a sound, and enables touch. Positions are given as a top-left corner
		// plus half the size, so the message box centre is 162 + 374/2 = 349 by 750 + 122/2 = 811.
		if ( frameCounter == 36 ) {
			sprMask01.gameObject.SetActive( true ); {
				const float	FADE_DURATION = 0.1f;

				UIAnimeRequestParamFloat	param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, FADE_DURATION, FADE_ALPHA );
				UIAnimeManager.Instance.RequestAnime( sprMask01.gameObject, param );
			}

			int width, height, posx, posy;

			width		= 374;
			height		= 122;
			posx		= 162;
			posy		= 750;
			UILayoutSprite			layoutSprMesBase	= new UILayoutSprite( UILayer.LAYER_FRONT, "com_prt_tenko_message", posx + width / 2, posy + height / 2, width, height, true );
			layoutSprMesBase.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			GameObject				objMesBase 			= UIManager.Instance.CreateSprite( layoutSprMesBase, null, UISprite.Type.Sliced );
			UIManager.RelateParentChild( loginBonusRoot, objMesBase, false );
			objMesBase.transform.localRotation = Quaternion.Euler( 180, 180, 0 );
			sprMesBase				= objMesBase.GetComponent<UISprite>();

			width		= 312;
			height		= 90;
			posx		= 203;
			posy		= 769;
			int			fontSize	= 24;
			int			mesPosX		= posx + width / 2;
			int			mesPosY		= posy + height / 2;
			string		mesStr		= GetMessageString();

			UILayoutLabel	layoutMes	= new UILayoutLabel( UILayer.LAYER_FRONT, mesStr, fontSize, mesPosX, mesPosY, width, height );
			layoutMes.uiPivot	= UIWidget.Pivot.Center;
			GameObject		objMes		= UIManager.Instance.CreateLabel( layoutMes, null );

			// The label is attached under the message box, so the box's scale requests also act on
			// the text.
			UIManager.RelateParentChild( sprMesBase.gameObject, objMes, false );

			{
				float		xRate		= MES_BASE_SCALE_MIN / 1.0f;
				Vector3		scale		= new Vector3( xRate, xRate, 1.0f ); 
				float		stTime		= 0.0f;

				UIAnimeRequestParamVector	param = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, stTime, scale, this, "FinishScaleAnime" );
				UIAnimeManager.Instance.RequestAnime( sprMesBase.gameObject, param );
			}{
				float		xRate		= MES_BASE_SCALE_MAX / MES_BASE_SCALE_MIN;
				Vector3		scale		= new Vector3( xRate, xRate, 1.0f ); 
				float		stTime		= 0.3f;

				UIAnimeRequestParamVector	param = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, stTime, scale, this, "FinishScaleAnime" );
				UIAnimeManager.Instance.RequestAnime( sprMesBase.gameObject, param );
			}

			width		= 576;
			height		= 576;
			posx		= -18;
			posy		= 137;

			{
				// This light is not placed under loginBonusRoot here, so destroying the root does
				// not remove it; KillAllDisp hides it directly.
				UILayoutSprite		layoutAnimeIcon	= new UILayoutSprite( UILayer.LAYER_FRONT, "com_prt_seikai_light", posx + width / 2, posy + height/ 2, width, height, false );
				layoutAnimeIcon.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
				GameObject			objAnimeIcon	= UIManager.Instance.CreateSprite( layoutAnimeIcon, null, UISprite.Type.Simple );

				animIconObj = new AnimationObject();
				animIconObj.Init( objAnimeIcon );
				animIconObj.ResetTransform();
				animeStartTime = Time.time;
			}	

			// ■獲得演出

			int 				gotIconWidth	= 92;
			int 				gotIconHeight	= 92;
			int 				gotIconPosx		= 225;
			int 				gotIconPosy		= 379;
			int					scaleWidth		= (int)( gotIconWidth * GOT_ICON_SCALE_MIN );
			int					scaleHeight		= (int)( gotIconHeight * GOT_ICON_SCALE_MIN );

			UILayoutSprite			layoutGotIcon = new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_bonus_base_00", gotIconPosx + gotIconWidth / 2, gotIconPosy + gotIconHeight / 2, scaleWidth, scaleHeight, true );
			layoutGotIcon.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
			GameObject				objGotIcon 		= UIManager.Instance.CreateSprite( layoutGotIcon, null, UISprite.Type.Simple );
			// Attached under loginBonusRoot, so it goes when KillAllDisp destroys the root; the
			// item sprite and digits below are attached under this base.
			UIManager.RelateParentChild( loginBonusRoot, objGotIcon, false );
			sprGotIconBase		= objGotIcon.GetComponent<UISprite>();

			{
				float		xRate		= GOT_ICON_SCALE_MAX / GOT_ICON_SCALE_MIN;
				Vector3		scale		= new Vector3( xRate, xRate, 1.0f ); 
				float		stTime		= 0.1f;

				UIAnimeRequestParamVector	param = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, stTime, scale, this, "FinishScaleAnime" );
				UIAnimeManager.Instance.RequestAnime( objGotIcon, param );
			}

			int 				gotIcon2Width	= 73;
			int 				gotIcon2Height	= 73;
			int 				gotIcon2Posx	= 240;
			int 				gotIcon2Posy	= 394;
			int					scale2Width		= (int)( gotIcon2Width * GOT_ICON_SCALE_MIN );
			int					scale2Height	= (int)( gotIcon2Height * GOT_ICON_SCALE_MIN );

			// GetItemSpriteName gives the sprite for today's present type, drawn from the common
			// atlas.
			string	spriteName	= GetItemSpriteName( itemID );
			UILayoutSprite			layoutGotIcon2 = new UILayoutSprite( UILayer.LAYER_FRONT, spriteName, gotIcon2Posx + gotIcon2Width / 2, gotIcon2Posy + gotIcon2Height / 2, scale2Width, scale2Height, false );
			layoutGotIcon2.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			GameObject				objGotIcon2 		= UIManager.Instance.CreateSprite( layoutGotIcon2, null, UISprite.Type.Simple );
			UIManager.RelateParentChild( sprGotIconBase.gameObject, objGotIcon2, false );

			int 				numberWidth		= 24;
			int 				numberHeight	= 28;
			int 				number01PosX	= 243;
			int 				number01PosY	= 383;
			int					scaleNum01Width	= (int)( numberWidth * GOT_ICON_SCALE_MIN );
			int					scaleNum01Height= (int)( numberHeight * GOT_ICON_SCALE_MIN );

			// The digits here show the slot number itemID, not the day count, so only slot 10 has
			// a tens digit. For itemID 7 the units digit 7 stands alone, moved 11 pixels left to x
			// 232; for itemID 10 the units digit 0 uses the default zero sprite at x 243, and the
			// tens digit 1 sits at x 225.
			int		day			= itemID;
			int		dayUnits	= day % 10;
			int		dayTens		= day / 10;
			
			if ( dayTens == 0 ) {
				number01PosX	+= -11;
			}

			sprGotIconNumber01	= CreateNumberSprite( dayUnits, scaleNum01Width, scaleNum01Height, number01PosX + numberWidth / 2, number01PosY + numberHeight / 2 );
			UIManager.RelateParentChild( sprGotIconBase.gameObject, sprGotIconNumber01.gameObject, false );

			if ( dayTens != 0 ) {
				int				number10PosX	= 225;
				int				number10PosY	= 383;
				sprGotIconNumber10				= CreateNumberSprite( dayTens, scaleNum01Width, scaleNum01Height, number10PosX + numberWidth / 2, number10PosY + numberHeight / 2 );
				UIManager.RelateParentChild( sprGotIconBase.gameObject, sprGotIconNumber10.gameObject, false );
			}

			SoundManager.Instance.PlaySE( E_SE.GTYA_MTM_04, 0.5f );

			// Touch becomes possible only now, after every object the endings use exists.
			sprInteract.isEnableBtn = true;
		}
	
		// Frame 12 shows today's stamp, created four times too large, and starts shrinking it by
		// 1/4 over 1/6 second, then shows today's mask. The index guard would hold slot 0 if
		// itemID were below 1.
		if ( frameCounter == 12 ) {
			int 		ii 			= itemID - 1;
			if ( ii < 0 ) { ii = 0; }

			GameObject	objIconStamp = sprIconStamp[ ii ].gameObject;
			objIconStamp.SetActive( true );

			{
				float		xRate		= STAMP_SCALE_02 / STAMP_SCALE_01;
				Vector3		scale		= new Vector3( xRate, xRate, 1.0f );
				float		stTime		= 1.0f / 6.0f;
				
				UIAnimeRequestParamVector	param = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, stTime, scale, this, "FinishScaleAnime" );
				UIAnimeManager.Instance.RequestAnime( objIconStamp, param );
			} 

			GameObject	objIconMask = sprIconMask[ ii ].gameObject;
			objIconMask.SetActive( true );
		}

		// Frame 17 grows the stamp by 1.5 and plays the stamp sound; frame 22 then shrinks it by
		// 1/1.5, which ends the bounce.
		if ( frameCounter == 17 ) {
			int 		ii 			= itemID - 1;
			if ( ii < 0 ) { ii = 0; }

			GameObject	objIconStamp = sprIconStamp[ ii ].gameObject;
			{
				float		xRate		= STAMP_SCALE_03 / STAMP_SCALE_02;
				Vector3		scale		= new Vector3( xRate, xRate, 1.0f ); 
				float		stTime		= 1.0f / 6.0f;

				UIAnimeRequestParamVector	param = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, stTime, scale, this, "FinishScaleAnime" );
				UIAnimeManager.Instance.RequestAnime( objIconStamp, param );
			}

			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_01, 0.5f );
		}

		if ( frameCounter == 22 ) {
			int 		ii 			= itemID - 1;
			if ( ii < 0 ) { ii = 0; }

			GameObject	objIconStamp = sprIconStamp[ ii ].gameObject;
			{
				float		xRate		= 1.0f / STAMP_SCALE_03;
				Vector3		scale		= new Vector3( xRate, xRate, 1.0f ); 
				float		stTime		= 1.0f / 6.0f;

				UIAnimeRequestParamVector	param = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, stTime, scale, this, "FinishScaleAnime" );
				UIAnimeManager.Instance.RequestAnime( objIconStamp, param );
			}

		}

		// Reuses an ElnedorEffect already on this object instead of adding a second one when the
		// screen is run again.
		if ( frameCounter == 27 ) {
			Elnedor_sama = gameObject.GetComponent<ElnedorEffect>();
			if ( Elnedor_sama == null ) {
				Elnedor_sama = gameObject.AddComponent<ElnedorEffect>();
			}
			
			int posx = 496;
			int posy = 802;
			int add_position_x = -124;
			int add_position_y = 494;
				Elnedor_sama.Create( add_position_x, add_position_y, posx, posy, 
				                     ElnedorEffect.E_TYPE.LOGIN, UILayer.LAYER_FRONT );
			
			Elnedor_sama.StartElnedorAnime();
		}
		
		// Rotates the light at 60 degrees per second of real time, so after 1.5 seconds it is at
		// 90 degrees. The null check stops the rotation once KillAllDisp clears animIconObj.
		if ( frameCounter > 36 && animIconObj != null ) {
			float			time	= Time.time - animeStartTime;
			const float		RATE	= 60;
			float 			deg		= time * RATE;
			
			animIconObj.AnimeObject.transform.localRotation = Quaternion.Euler( 0, 0, deg );
		}
	}

	/// <summary>
	/// Ignored until frame 36 enables the button, after the screen has finished, and while the fade
	/// ending runs. Day 10 or a full sakura opens the ShowReward and turns the button off, so a
	/// second touch cannot open another one; any other day ends the screen here.
	/// </summary>
	private void TouchScreenFunc() {
		if ( isRunning 
			&& !isFinish 
			&& !isProcessingEnd 
			&& sprInteract.isEnableBtn ) {
			// サーバ通信前のパターン
			bool		isFirstSakuraFull	= isFirstAnniversary;
				isFirstSakuraFull	|= ( SakuraState.SAKURA_STATE_FULL == sakuraState );

			if ( isFirstSakuraFull ) {
				// The ShowReward gets the day and special item id 11 or 12, and it calls
				// FinishShowAnniversary when its animation ends, which makes the same ending
				// choice as the branch below.
				showReward = gameObject.AddComponent<ShowReward>();

				int specialBonusItemId = GetSpecialBonusItemID();

				showReward.SetLoginBonusData( dayCount, specialBonusItemId );
				showReward.Create(ShowReward.E_JOB_TYPE.LOGIN, 0);
				showReward.SetFinishRewardAnimationCallbackFunc( FinishShowAnniversary );
				sprInteract.isEnableBtn = false;
		} else {
				// With fadeout requested, the screen fades out to alpha 1.0 with SHOW_LOADING over
				// 0.2 seconds and ProcessFadeout tears down behind it; otherwise everything is
				// destroyed on this touch.
				if ( isFadeoutEnd ) {
					isProcessingEnd 	= true;
					outFrameCounter 	= 0;

				const float	NORMAL_FADE_OUT_DURATION = 0.2f;
				const float ALPHA = 1.0f;
				const bool SHOW_LOADING = true;
				UIManager.Instance.FadeOut(  NORMAL_FADE_OUT_DURATION, ALPHA, SHOW_LOADING );
				} else {
					isFinish	= true;
					KillAllDisp();
					ProcessFinish();
				}
			}
		}
	}

	/// <summary>
	/// isFirstAnniversary is set only at day 10 and never cleared. startNumber is the day modulo
	/// 50, and each ten days of it is one stage, so day 73 gives 23 and 40 percent, and day 150
	/// gives 0 and FULL. Days below 50 are used as they are and are at least 1, so every value from
	/// 0 to 49 lands in a branch.
	/// </summary>
	private void SetAnniversary() {
		if ( dayCount == 10 ) {
			isFirstAnniversary = true;
		}

		int	startNumber	= dayCount;
		if ( dayCount >= 50 ) {
			startNumber 	= dayCount - (dayCount / 50) * 50;
		}

		if ( startNumber == 0 ) {
			sakuraState = SakuraState.SAKURA_STATE_FULL;
		} else if ( 1 <= startNumber && startNumber <= 9 ) {
			sakuraState = SakuraState.SAKURA_STATE_ZERO;
		} else if ( 10 <= startNumber && startNumber <= 19 ) {
			sakuraState = SakuraState.SAKURA_STATE_20_PER;
		} else if ( 20 <= startNumber && startNumber <= 29 ) {
			sakuraState = SakuraState.SAKURA_STATE_40_PER;
		} else if ( 30 <= startNumber && startNumber <= 39 ) {
			sakuraState = SakuraState.SAKURA_STATE_60_PER;
		} else if ( 40 <= startNumber && startNumber <= 49 ) {
			sakuraState = SakuraState.SAKURA_STATE_80_PER;
		}
	}

	/// <summary>
	/// Picks a digit sprite by value; any value outside 1 to 9, including 0, gets the zero sprite.
	/// The sprite is created without a parent here, and callers attach it.
	/// </summary>
	private UISprite CreateNumberSprite( int number, int width, int height, int posx, int posy ) {
		UILayoutSprite	layout	= null;

		switch ( number ) {
		case 1:	layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_01", posx, posy, width, height, false 	); break;
		case 2:	layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_02", posx, posy, width, height, false 	); break;
		case 3:	layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_03", posx, posy, width, height, false 	); break;
		case 4: layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_04", posx, posy, width, height, false 	); break;
		case 5: layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_05", posx, posy, width, height, false 	); break;
		case 6: layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_06", posx, posy, width, height, false 	); break;
		case 7: layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_07", posx, posy, width, height, false 	); break;
		case 8: layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_08", posx, posy, width, height, false 	); break;
		case 9: layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_09", posx, posy, width, height, false 	); break;
		default:layout	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_num_00", posx, posy, width, height, false	); break;
		}

		layout.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
		GameObject	obj	= UIManager.Instance.CreateSprite( layout, null, UISprite.Type.Simple );
		return obj.GetComponent<UISprite>();
	}



	/// <summary>
	/// "XXXX日目の帰還 "をリターンします。
	/// </summary>
	/// <returns>The day string.</returns>
	public string GetDayString() {
		// The format message takes the day count as its only argument.
		strDay	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.LOGIN_NUMBER_OF_DAYS ), dayCount );
		return strDay;
	}

	/// <summary>
	/// "XX周目 "をリターンします。
	/// </summary>
	/// <returns>The rap string.</returns>
	public string GetRapString() {
		// Divides the day count by ten, rounding up: day 20 gives lap 2, and day 21 gives lap 3.
		int		dayRap	= (dayCount % 10) == 0 ? (dayCount / 10) : (1 + dayCount / 10);
		strRap	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.LOGIN_NUMBER_OF_RAP ), dayRap );
		return strRap;
	}

	/// <summary>
	/// Maps today's present type to its display name; any type not listed leaves the empty string.
	/// </summary>
	public string GetTodayItemString() {
		string	itemString	= string.Empty;

		FLoginBonusData	loginData = DataManager.GetLoginBonus( itemID );

		switch ( loginData.PresentType ) {
		case PresentType.PT_HAKU: 			// 白
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_WORD_HAKU );
			break;
		case PresentType.PT_HOUGYOKU: 		// ほうぎょく
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.SHOP_MITAMA_ADD_HOUGYOKU );
			break;
		case PresentType.PT_POINT: 			// 協力者絆ポイント
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT );
			break;
		case PresentType.PT_TICKET: 		// 交換券
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.LOGIN_BONUS_TICKET );
			break;
		}	

		return itemString;
	}

	/// <summary>
	/// Same mapping for the slot after today, where GetNextItemID wraps slot 10 around to 1.
	/// </summary>
	public string GetNextItemString() {
		int id = GetNextItemID();
		string itemString = string.Empty;

		FLoginBonusData	loginData = DataManager.GetLoginBonus( id );

		switch ( loginData.PresentType ) {
		case PresentType.PT_HAKU: 			// 白
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.CMD_SONOTA_WORD_HAKU );
			break;
		case PresentType.PT_HOUGYOKU: 		// ほうぎょく
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.SHOP_MITAMA_ADD_HOUGYOKU );
			break;
		case PresentType.PT_POINT: 			// 協力者絆ポイント
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.NINMU_KYOUTOUSYA_KIZUNA_POINT );
			break;
		case PresentType.PT_TICKET: 		// 交換券
			itemString = SysMsgManager.GetMsg( E_SYS_MSG.LOGIN_BONUS_TICKET );
			break;
		}

		return itemString;
	}

	/// <summary>
	/// PresentCount is cast to int.
	/// </summary>
	public int GetTodayItemCount() {
		FLoginBonusData	loginData = DataManager.GetLoginBonus( itemID );
		return (int)loginData.PresentCount;
	}

	public int GetNextItemCount() {
		int id = GetNextItemID();

		FLoginBonusData	loginData = DataManager.GetLoginBonus( id );
		return (int)loginData.PresentCount;
	}

	/// <summary>
	/// Asks OtherMenuUtil for the gift sprite name of the slot's present type; RequestRun uses it
	/// for the grid, and frame 36 uses it for today's icon.
	/// </summary>
	public string GetItemSpriteName( int id ) {
		FLoginBonusData	loginData = DataManager.GetLoginBonus( id );

		string			presentStlName	= OtherMenuUtil.strGetGiftStlName( loginData.PresentType , 0 );

		return presentStlName;
	}

	/// <summary>
	/// Fills the cycle message with today's name and count, then the next slot's; for itemID 10 the
	/// next slot is 1.
	/// </summary>
	public string GetMessageString() {
		string todayString	= GetTodayItemString();
		string tommorowStr	= GetNextItemString();
		
		int todayItemCount		= GetTodayItemCount();
		int tommorowItemCount	= GetNextItemCount();
		
		strMessage	= string.Format( SysMsgManager.GetMsg( E_SYS_MSG.LOGIN_GET_ITEM_CYCLE ), todayString, todayItemCount, tommorowStr, tommorowItemCount );

		return strMessage;
	}

	/// <summary>
	/// Ignored while already running. dayCount must be set before any sprite is built, because
	/// itemID decides how many masks and stamps exist and sakuraState picks the sakura sprite.
	/// Everything starts hidden except the dark mask, which fades from 0 to FADE_ALPHA over 0.1
	/// seconds, and the touch box, which starts disabled; UpdateProcess reveals the rest.
	/// </summary>
	public void RequestRun( int day, bool fadeout = false ) {
		if ( isRunning ) { return; }

		// Covers a call that comes before Start.
		Initialize();

		FoxManager.Instance.Request( FoxManager.ProcessType.TYPE_LOGIN );

		isRunning		= true;
		frameCounter	= 0;
		dayCount		= day;

		isFadeoutEnd	= fadeout;

		int				width, height, posx, posy;

		// マスク
		width		= 540;
		height		= 960;
		posx		= 0;
		posy		= 0;
		UILayoutActiveSprite	layoutMask00	= new UILayoutActiveSprite( UILayer.LAYER_FRONT, "fadeMask", posx + width / 2, posy + height / 2, width, height );
		layoutMask00.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objMask00					= UIManager.Instance.CreateActiveSprite( layoutMask00, null, UISprite.Type.Simple );
		objMask00.name				= "Mask";
		objMask00.AddComponent<ASpriteInteract>();
		sprMask00					= objMask00.GetComponent<UISprite>();
		sprMask00.color				= new Color( 0.0f, 0.0f, 0.0f );
		sprMask00.alpha				= 0.0f;

		{
			UIAnimeRequestParamFloat	param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 0.1f, FADE_ALPHA );
			UIAnimeManager.Instance.RequestAnime( sprMask00.gameObject, param );
		}

		int uiWidth		= UIManager.Instance.ImageWidth;
		int uiHeight	= UIManager.Instance.ImageHeight;
		posx = 0;
		posy = 0;

		// ログインボーナスダイアログ
		{
			loginBonusRoot	= new GameObject( "LoginBonusRoot" );
		}

		// カード
		width		= 540;
		height		= 500;
		posx		= 0;
		posy		= 103;
		UILayoutSprite			layout01	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_card", posx + width / 2, posy + height / 2, width, height, false );
		layout01.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
		GameObject				obj01		= UIManager.Instance.CreateSprite( layout01, null, UISprite.Type.Simple );
		sprBase						= obj01.GetComponent<UISprite>();

		// The root takes the card's parent and then becomes the card's parent, so the card and
		// everything attached to it or to the root go away when KillAllDisp destroys the root.
		loginBonusRoot.transform.parent = obj01.transform.parent;
		loginBonusRoot.transform.localPosition = Vector3.zero;
		loginBonusRoot.transform.localScale = Vector3.one;
		UIManager.RelateParentChild( loginBonusRoot, obj01, false );

		// Slots sit in 5 columns and 2 rows, with a pitch of 93 pixels across and 97 down; slot ii
		// is at column ii % 5, row ii / 5. Slot 7, for example, is column 2, row 1, so its base
		// corner is 39 + 186 = 225 by 321 + 97 = 418.
		int		maxWidthNum	= 5;
		int		baseWidth	= 92;
		int		baseHeight	= 92;
		int		basePosx	= 39;
		int		basePosy	= 321; 
		for ( int ii = 0 ; ii < 10 ; ii++ ) {
			int		baseWidthPos	= ii % maxWidthNum;
			int		baseHeightPos	= ii / maxWidthNum;

			int		baseCurPosX		= basePosx + baseWidthPos * 93;
			int		baseCurPosY		= basePosy + baseHeightPos * 97;

			UILayoutSprite				layoutIconBase	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_bonus_base_00", baseCurPosX + baseWidth / 2, baseCurPosY + baseHeight / 2, baseWidth, baseHeight, false );
			layoutIconBase.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
			GameObject					objIconBase		= UIManager.Instance.CreateSprite( layoutIconBase, null, UISprite.Type.Simple );
			sprIconBase[ ii ]				= objIconBase.GetComponent<UISprite>();
			UIManager.RelateParentChild( sprBase.gameObject, objIconBase, false );
			sprIconBase[ ii ].gameObject.SetActive( false );
		}

		int		itemIconWidth	= 73;
		int		itemIconHeight	= 73;
		int		itemIconPosx	= 54;
		int		itemIconPosY	= 336;
		for ( int ii = 0 ; ii < 10 ; ii++ ) {
			int		itemIconWidthPos	= ii % maxWidthNum;
			int		itemIconHeightPos	= ii / maxWidthNum;

			int		itemIconCurPosx		= itemIconPosx 	+ itemIconWidthPos 	* 93;
			int		itemIconCurPosY		= itemIconPosY 	+ itemIconHeightPos * 97;
			int		itemId				= ii + 1;
			string	spriteName			= GetItemSpriteName( itemId );

			UILayoutSprite				layoutIcon	= new UILayoutSprite( UILayer.LAYER_FRONT, spriteName, itemIconCurPosx + itemIconWidth / 2, itemIconCurPosY + itemIconHeight / 2, itemIconWidth, itemIconHeight, false );
			layoutIcon.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
			GameObject					objIcon		= UIManager.Instance.CreateSprite( layoutIcon, null, UISprite.Type.Simple );
			sprIcon[ ii ]					= objIcon.GetComponent<UISprite>();
			UIManager.RelateParentChild( sprBase.gameObject, objIcon, false );
			sprIcon[ ii ].gameObject.SetActive( false ); 
		}

		int		numberWidth		= 24;
		int		numberHeight	= 28;
		int		number01PosX	= 57;
		int		number01PosY	= 325;
		int		number10PosX	= 39;
		int		number10PosY	= 325;
		for ( int ii = 0 ; ii < 10 ; ii++ ) {
			// Only slot 10 has a tens digit: it shows units 0 at x 57 + 4 * 93 = 429 and tens 1 at
			// 39 + 372 = 411, while every other slot's single digit moves 11 pixels left.
			int		nowNumber			= numberIcon[ ii ];
			int		numberUnits	= nowNumber % 10;
			int		numberTens		= nowNumber / 10;

			int		numberWidthPos	= ii % maxWidthNum;
			int		numberHeightPos	= ii / maxWidthNum;

			int		numberCurPosX	= number01PosX	+ numberWidthPos * 93;
			int		numberCurPosY	= number01PosY	+ numberHeightPos * 97;
			
			// 10の位がないときは1の位をずらします。
			if ( numberTens == 0 ) {
				numberCurPosX	+= -11;
			}

			sprIconNumber01[ ii ]	= CreateNumberSprite( numberUnits, numberWidth, numberHeight, numberCurPosX + numberWidth / 2, numberCurPosY + numberHeight / 2 );
			UIManager.RelateParentChild( sprBase.gameObject, sprIconNumber01[ ii ].gameObject, false );
			sprIconNumber01[ ii ].gameObject.SetActive( false );

			// 10以下なら10の位は作りません
			if ( numberTens == 0 ) { continue; }

			numberCurPosX	= number10PosX + numberWidthPos * 93;
			numberCurPosY	= number10PosY + numberHeightPos * 97;

			sprIconNumber10[ ii ]	= CreateNumberSprite( numberTens, numberWidth, numberHeight, numberCurPosX + numberWidth / 2, numberCurPosY + numberHeight / 2 );
			UIManager.RelateParentChild( sprBase.gameObject, sprIconNumber10[ ii ].gameObject, false );
			sprIconNumber10[ ii ].gameObject.SetActive( false );
		}

		baseWidth	= 92;
		baseHeight	= 92;
		basePosx	= 39;
		basePosy	= 321;
		for ( int ii = 0 ; ii < 10 ; ii++ ) {
			// Masks and stamps are made only for slots up to today: with itemID 4, slots 0 to 3.
			if ( ii >= itemID ) { continue; }

			int		baseWidthPos	= ii % maxWidthNum;
			int		baseHeightPos	= ii / maxWidthNum;

			int		baseCurPosX		= basePosx + baseWidthPos * 93;
			int		baseCurPosY		= basePosy + baseHeightPos * 97;

			UILayoutSprite				layoutIconBase	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_bonus_base_01", baseCurPosX + baseWidth / 2, baseCurPosY + baseHeight / 2, baseWidth, baseHeight, false );
			layoutIconBase.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
			GameObject					objIconBase		= UIManager.Instance.CreateSprite( layoutIconBase, null, UISprite.Type.Simple );
			sprIconMask[ ii ]				= objIconBase.GetComponent<UISprite>();
			UIManager.RelateParentChild( sprBase.gameObject, objIconBase, false );
			sprIconMask[ ii ].gameObject.SetActive( false );
		}

		baseWidth	= 80;
		baseHeight	= 75;
		basePosx	= 48;
		basePosy	= 329;
		for ( int ii = 0 ; ii < 10 ; ii++ ) {
			if ( ii >= itemID ) { continue; }

			int		baseWidthPos	= ii % maxWidthNum;
			int		baseHeightPos	= ii / maxWidthNum;

			int		baseCurPosX		= basePosx + baseWidthPos * 93;
			int		baseCurPosY		= basePosy + baseHeightPos * 97;

			int		curWidth		= baseWidth;
			int		curHeight		= baseHeight;
			// Today's stamp is made STAMP_SCALE_01 times larger around the same centre, which is
			// still computed from the normal size, so frame 12 can shrink it into place.
			if ( ( ii + 1 ) ==  itemID ) {
				curWidth		= (int)(curWidth * STAMP_SCALE_01);
				curHeight		= (int)(curHeight * STAMP_SCALE_01);
			}

			UILayoutSprite				layoutStamp	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_stamp", baseCurPosX + baseWidth / 2, baseCurPosY + baseHeight / 2, curWidth, curHeight, false );
			layoutStamp.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
			GameObject					objStamp	= UIManager.Instance.CreateSprite( layoutStamp, null, UISprite.Type.Simple );
			sprIconStamp[ ii ]				= objStamp.GetComponent<UISprite>();
			UIManager.RelateParentChild( sprBase.gameObject, objStamp, false );
			sprIconStamp[ ii ].gameObject.SetActive( false );
		}

		width		= 420;
		height		= 76;
		posx		= 66;
		posy		= 142;
		UILayoutSprite			layoutCaption	= new UILayoutSprite( UILayer.LAYER_FRONT, "log_prt_caption", posx + width / 2, posy + height / 2, width, height, false );
		layoutCaption.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
		GameObject				objCaption		= UIManager.Instance.CreateSprite( layoutCaption, null, UISprite.Type.Simple );
		sprCaption						= objCaption.GetComponent<UISprite>();
		UIManager.RelateParentChild( sprBase.gameObject, objCaption, false );
		sprCaption.gameObject.SetActive( false );

		Color	fontColor	= new Color( 1.0f, 0.9568627f, 0.7882353f, 1.0f );
		width		= 299;
		height		= 24;
		posx		= 120;
		posy		= 222;
		int		fontSize	= 24;
		int		labelPosx	= posx + width / 2;
		int		labelPosy	= posy + height / 2;
		string	dayString	= GetDayString();
		UILayoutLabel	layoutLbl01	= new UILayoutLabel( UILayer.LAYER_FRONT, dayString, fontSize, labelPosx, labelPosy, width, height, UILabelEffect.OUTLINE, fontColor );
		layoutLbl01.uiPivot	= UIWidget.Pivot.Center;
		GameObject		obj02		= UIManager.Instance.CreateLabel( layoutLbl01, null );
		lblFont01					= obj02.GetComponent<UILabel>();
		lblFont01.color				= Color.black;
		UIManager.RelateParentChild( sprBase.gameObject, obj02, false );
		obj02.SetActive( false );

		width		= 96;
		height		= 32;
		posx		= 222;
		posy		= 257;
		fontSize	= 32;
		labelPosx	= posx + width;
		labelPosy	= posy + height / 2;
		string	rapString	= GetRapString();
		UILayoutLabel	layoutLbl02	= new UILayoutLabel( UILayer.LAYER_FRONT, rapString, fontSize, labelPosx, labelPosy, width, height, UILabelEffect.OUTLINE, fontColor );
		layoutLbl02.uiPivot	= UIWidget.Pivot.Right;
		GameObject		obj03		= UIManager.Instance.CreateLabel( layoutLbl02, null );
		lblFont02					= obj03.GetComponent<UILabel>();
		lblFont02.color				= Color.black;
		UIManager.RelateParentChild( sprBase.gameObject, obj03, false );
		obj03.SetActive( false );

		// 満開or満開じゃないで、異なります。
		width		= 44;
		height		= 44;
		posx		= 315;
		posy		= 250;

		string	mankaiSpriteName	= "log_prt_sakura_00";
		string	manseiSpriteName	= "log_prt_sakura_01";
		string	manbanSpriteName	= "log_prt_sakura_02";
		string	manziSpriteName		= "log_prt_sakura_03";
		string	manmokuSpriteName	= "log_prt_sakura_04";
		string	sakuraSpriteName	= "log_prt_sakura_05";
		
		// The default covers INVALID; once the setter has run, one of the six cases always
		// applies.
		string	sakuraSpName	= mankaiSpriteName;
		switch( sakuraState ) {
		case SakuraState.SAKURA_STATE_ZERO:		sakuraSpName = mankaiSpriteName; break;
		case SakuraState.SAKURA_STATE_20_PER:	sakuraSpName = manseiSpriteName; break;
		case SakuraState.SAKURA_STATE_40_PER:	sakuraSpName = manbanSpriteName; break;
		case SakuraState.SAKURA_STATE_60_PER:	sakuraSpName = manziSpriteName; break;
		case SakuraState.SAKURA_STATE_80_PER: 	sakuraSpName = manmokuSpriteName; break;
		case SakuraState.SAKURA_STATE_FULL: 	sakuraSpName = sakuraSpriteName; break;
		}

		UILayoutSprite			layoutSakura	= new UILayoutSprite( UILayer.LAYER_FRONT, sakuraSpName, posx + width / 2, posy + height / 2, width, height, false );
		layoutSakura.uiAtlas = AtlasManager.Instance.GetLoginAtlas();
		GameObject				objSakura		= UIManager.Instance.CreateSprite( layoutSakura, null, UISprite.Type.Simple );
		sprSakura						= objSakura.GetComponent<UISprite>();
		UIManager.RelateParentChild( sprBase.gameObject, objSakura, false );
		sprSakura.gameObject.SetActive( false );

		{
			// The card starts at BASE_SCALE_MIN and hidden; frame 3 shows it and scales it up.
			Vector3					scale		= new Vector3( BASE_SCALE_MIN, BASE_SCALE_MIN, 1.0f );
			UIAnimeRequestParamVector	param		= new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, 0.0f, scale );
			UIAnimeManager.Instance.RequestAnime( sprBase.gameObject, param  );
		}

		sprBase.gameObject.SetActive( false );

		width		= 540;
		height		= 960;
		posx		= 0;
		posy		= 0;
		UILayoutActiveSprite	layoutMask01	= new UILayoutActiveSprite( UILayer.LAYER_FRONT, "fadeMask", posx + width / 2, posy + height / 2, width, height );
		layoutMask01.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objMask01						= UIManager.Instance.CreateActiveSprite( layoutMask01, null, UISprite.Type.Simple );
		objMask01.name					= "Mask";
		objMask01.AddComponent<ASpriteInteract>();
		sprMask01						= objMask01.GetComponent<UISprite>();
		sprMask01.color					= new Color( 0.0f, 0.0f, 0.0f );
		sprMask01.alpha					= 0.0f;
		// The second mask starts transparent and inactive until frame 36.
		sprMask01.gameObject.SetActive( false );

		// Touch判定用
		UILayoutCollisionBox	layoutCollisionBox	= new UILayoutCollisionBox( UILayer.LAYER_FRONT, uiWidth / 2, uiHeight / 2, uiWidth, uiHeight );
		objInteract 				= UIManager.Instance.CreateCollisionBox( layoutCollisionBox, null );
		sprInteract 				= objInteract.AddComponent<ASpriteInteract>();
		sprInteract.SetPushSpriteCallbackFunc( TouchScreenFunc );
		sprInteract.isEnableBtn 	= false;
	}

	/// <summary>
	/// Reports false once either ending has set isFinish.
	/// </summary>
	public bool IsRunning() {
		if ( isFinish ) { return false; }
		return isRunning;
	}

	/// <summary>
	/// 記念演出を終えた場合　暗転、消去
	/// </summary>
	public void FinishShowAnniversary() {
		// Callback from the ShowReward; it picks between the fade ending and immediate teardown in
		// the same way a plain touch does.
		if ( isFadeoutEnd ) {
			isProcessingEnd		= true;
			outFrameCounter 	= 0;
			{
				const float	NORMAL_FADE_OUT_DURATION = 0.2f;
				const float ALPHA = 1.0f;
				const bool SHOW_LOADING = true;
				UIManager.Instance.FadeOut(  NORMAL_FADE_OUT_DURATION, ALPHA, SHOW_LOADING );
			}
		} else {
			isFinish	= true;
			KillAllDisp();
			ProcessFinish();
		}
	}

	/// <summary>
	/// Named as the completion callback of the scale requests; its body is empty, so completion
	/// triggers nothing.
	/// </summary>
	private void FinishScaleAnime() {
	}

	/// <summary>
	/// Wraps slot 10 around to slot 1.
	/// </summary>
	private int GetNextItemID() {
		int		id	= itemID + 1;
		if ( 10 < id ) { id = 1; }

		return id;
	}

	/// <summary>
	/// 特別なログインボーナスのアイテムIDを返します。
	/// </summary>
	/// <returns>The special item I.</returns>
	private int GetSpecialBonusItemID() {
		// Day 10 takes priority over a full sakura. The value 0 means no special item, and
		// TouchScreenFunc never passes it, because it only calls this when one of the two applies.
		int		itemId		= 0;

		if ( isFirstAnniversary ) {
			itemId	= 11;
		} else if ( sakuraState == SakuraState.SAKURA_STATE_FULL ) {
			itemId	= 12;
		}

		return itemId;
	}

	/// <summary>
	/// Called at the end of each ending path, after isFinish is set; its body is empty.
	/// </summary>
	public void ProcessFinish() {
	}

	/// <summary>
	/// Expects frame 36 to have run, since animIconObj is used without a null check; touch is only
	/// enabled from that frame, and that covers the shown callers. Turning the button off first
	/// keeps touches out during teardown. The masks, the touch box and the ElnedorEffect are not
	/// attached under loginBonusRoot, so each is removed on its own, and destroying the root takes
	/// the card and reward icon with their children.
	/// </summary>
	public void KillAllDisp() {
		sprInteract.isEnableBtn = false;
		if ( null != objInteract ) { Destroy( objInteract ); }
		animIconObj.AnimeObject.SetActive(false);
		animIconObj = null; 

		if ( null != objMask00 ) { Destroy( objMask00 ); }
		if ( null != objMask01 ) { Destroy( objMask01 ); }
		//暁の消去
		if( Elnedor_sama != null )
		{
			// The effect's own objects are released through DestroyObject before the component
			// itself is destroyed.
			Elnedor_sama.DestroyObject();
			Destroy ( Elnedor_sama );
		}
		if ( null != loginBonusRoot ) { Destroy( loginBonusRoot ); }
	}

}
