/*
 * Plays a one-shot ranking result effect. StartRankingAnimation builds a full-screen dimming mask
 * and seven sprites, all hidden. The owner then calls OnUpdate once per frame. Each call advances
 * a shared timer by Time.deltaTime and sets each sprite's scale, alpha and rotation from a
 * keyframe table measured in 30 fps frames. When the timer passes frame 53, OnUpdate destroys
 * every created object and invokes the registered finish callback once.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankingResultAnimation : MonoBehaviour {
	/// <summary>
	/// Indices into animationObj. They must match the order in which CreateUIParts calls
	/// AddAnimationObj: light, confetti, the two deco_02 sprites, deco_01, deco_00, then the rank
	/// text. Reordering either side makes the update methods drive the wrong sprite.
	/// </summary>
	private enum E_OBJECT
	{
		LIGHT,
		KAMIHUBUKI,
		DECO_02_0,
		DECO_02_1,
		DECO_01,
		DECO_00,
		ORDER,
	}

	/// <summary>
	/// Keyframes are frame counts at 30 per second converted to seconds. For example, KEY_TIME_07
	/// is 7/30 ≈ 0.233 s, and KEY_TIME_14 (53/30 ≈ 1.767 s) is the total length after which
	/// OnUpdate tears everything down.
	/// </summary>
	private const float ONE_FRMAE_TIME	= 1.0f / 30;
	private const float KEY_TIME_00		= ONE_FRMAE_TIME * 0;
	private const float KEY_TIME_01		= ONE_FRMAE_TIME * 2;
	private const float KEY_TIME_02		= ONE_FRMAE_TIME * 4;
	private const float KEY_TIME_03		= ONE_FRMAE_TIME * 7;
	private const float KEY_TIME_04		= ONE_FRMAE_TIME * 8;
	private const float KEY_TIME_05		= ONE_FRMAE_TIME * 10;
	private const float KEY_TIME_06		= ONE_FRMAE_TIME * 13;
	private const float KEY_TIME_07		= ONE_FRMAE_TIME * 14;
	private const float KEY_TIME_08		= ONE_FRMAE_TIME * 18;
	private const float KEY_TIME_09		= ONE_FRMAE_TIME * 26;
	private const float KEY_TIME_10		= ONE_FRMAE_TIME * 27;
	private const float KEY_TIME_11		= ONE_FRMAE_TIME * 29;
	private const float KEY_TIME_12		= ONE_FRMAE_TIME * 46;
	private const float KEY_TIME_13		= ONE_FRMAE_TIME * 49;
	private const float KEY_TIME_14		= ONE_FRMAE_TIME * 53;

	public delegate void FinishRankingResultAnimation();
	/// <summary>
	/// Invoked once when the timer passes KEY_TIME_14; if it is left null, the animation finishes
	/// silently.
	/// </summary>
	private FinishRankingResultAnimation callbackFunc = null;

	private GameObject	maskObj		= null;
	private List<AnimationObject>	animationObj= null;
	/// <summary>
	/// Rank number. It picks the rank text sprite and, when it is 2 or less, enables the four
	/// decoration sprites.
	/// </summary>
	private int			order		= 0;
	/// <summary>
	/// Seconds elapsed since the first OnUpdate call; every interpolation reads it.
	/// </summary>
	private float		timer		= 0.0f;
	/// <summary>
	/// Grows by a fixed step per call, not per elapsed time, so spin speed follows the call rate.
	/// </summary>
	private float		rotAngle	= 0.0f;
	private bool		isFinish	= false;
	/// <summary>
	/// Keeps the sound effect to one play per run.
	/// </summary>
	private bool		isPlaySE	= false;


	public void SetFinishRankingResultAnimation( FinishRankingResultAnimation func )
	{
		callbackFunc = func;
	}

	/// <summary>
	/// Must be called before OnUpdate, because OnUpdate indexes the list that CreateUIParts creates
	/// here.
	/// </summary>
	public void StartRankingAnimation( int _order )
	{
		order = _order;
		CreateUIParts();
	}

	private void CreateUIParts()
	{
		animationObj = new List<AnimationObject>();
		int imagePosX = 0;
		int imagePosY = 0;
		// Mask spans the full UI image size from the top-left origin and is tinted black at
		// DisableMaskAlpha; it is never animated and is only destroyed at finish.
		UILayoutSprite maskSpr = new UILayoutSprite( UILayer.LAYER_MIDDLE, "fadeMask", imagePosX, imagePosY, UIManager.Instance.ImageWidth, UIManager.Instance.ImageHeight, true );
		maskSpr.uiPivot = UIWidget.Pivot.TopLeft;
		 maskObj = UIManager.Instance.CreateSprite( maskSpr, null, UISprite.Type.Sliced );
		UISprite maskUISprite = maskObj.GetComponent<UISprite>();
		maskUISprite.color	= Color.black;
		maskUISprite.alpha	= UIManager.Instance.DisableMaskAlpha;

		// 光
		imagePosX = 270;
		imagePosY = 459;
		UILayoutSprite lightSpr = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_seikai_light", imagePosX, imagePosY, true );
		GameObject lightSprObj = UIManager.Instance.CreateSprite( lightSpr, null, UISprite.Type.Simple );
		AddAnimationObj( lightSprObj );
		// Each part starts inactive; its update method activates it once the timer reaches that
		// part's first keyframe.
		lightSprObj.SetActive( false );

		// 紙吹雪
		imagePosX = 269;
		imagePosY = 469;
		UILayoutSprite kamihubukiSpr = new UILayoutSprite( UILayer.LAYER_MIDDLE, "res_prt_ninmu_kamifubuki", imagePosX, imagePosY, false );
		GameObject kamihubukiSprObj = UIManager.Instance.CreateSprite( kamihubukiSpr, null, UISprite.Type.Simple );
		AddAnimationObj( kamihubukiSprObj );
		kamihubukiSprObj.SetActive( false );

		// 装飾_09
		int kazari = Mathf.Min( order, 2 );
		imagePosX = 324;
		imagePosY = 619;
		UILayoutSprite decoSpr09 = new UILayoutSprite( UILayer.LAYER_MIDDLE, "res_prt_ranking_deco_02_" + string.Format("{0:00}", kazari ), imagePosX, imagePosY, false );
		// The two deco_02 sprites share one image but use opposite bottom pivots at x 324 and x
		// 214, so each scales outward from its own corner.
		decoSpr09.uiPivot = UIWidget.Pivot.BottomRight;
		 GameObject decoSprObj09 = UIManager.Instance.CreateSprite( decoSpr09, null, UISprite.Type.Simple );
		AddAnimationObj( decoSprObj09 );
		decoSprObj09.SetActive( false );

		// 装飾_08
		imagePosX = 214;
		imagePosY = 619;
		UILayoutSprite decoSpr08 = new UILayoutSprite( UILayer.LAYER_MIDDLE, "res_prt_ranking_deco_02_" + string.Format("{0:00}", kazari ), imagePosX, imagePosY, false );
		decoSpr08.uiPivot = UIWidget.Pivot.BottomLeft;
		 GameObject decoSprObj08 = UIManager.Instance.CreateSprite( decoSpr08, null, UISprite.Type.Simple );
		AddAnimationObj( decoSprObj08 );
		decoSprObj08.SetActive( false );

		// 装飾_01
		imagePosX = 324;
		imagePosY = 412;
		UILayoutSprite decoSpr01 = new UILayoutSprite( UILayer.LAYER_MIDDLE, "res_prt_ranking_deco_01_" + string.Format("{0:00}", kazari ), imagePosX, imagePosY, false );
		decoSpr01.uiPivot = UIWidget.Pivot.TopRight;
		 GameObject decoSprObj01 = UIManager.Instance.CreateSprite( decoSpr01, null, UISprite.Type.Simple );
		AddAnimationObj( decoSprObj01 );
		decoSprObj01.SetActive( false );

		// 装飾_00
		imagePosX = 316;
		imagePosY = 512;
		UILayoutSprite decoSpr00 = new UILayoutSprite( UILayer.LAYER_MIDDLE, "res_prt_ranking_deco_00_" + string.Format("{0:00}", kazari ), imagePosX, imagePosY, false );
		decoSpr00.uiPivot = UIWidget.Pivot.BottomLeft;
		 GameObject decoSprObj00 = UIManager.Instance.CreateSprite( decoSpr00, null, UISprite.Type.Simple );
		AddAnimationObj( decoSprObj00 );
		decoSprObj00.SetActive( false );

		// 順位文字
		imagePosX = 274;
		imagePosY = 445;
		// The rank text uses the unclamped rank, so rank 3 loads "res_prt_ranking_03".
		UILayoutSprite orderSpr = new UILayoutSprite( UILayer.LAYER_MIDDLE, "res_prt_ranking_" + string.Format("{0:00}", order ), imagePosX, imagePosY, false );
		 GameObject orderSprObj = UIManager.Instance.CreateSprite( orderSpr, null, UISprite.Type.Simple );
		AddAnimationObj( orderSprObj );
		orderSprObj.SetActive( false );
	}

	/// <summary>
	/// Wraps the object in an AnimationObject, whose Init captures the DefaultScale that all scale
	/// changes multiply. The list index equals the call order, which E_OBJECT relies on.
	/// </summary>
	private void AddAnimationObj( GameObject addObj )
	{
		AnimationObject newAnimObj = new AnimationObject();
		newAnimObj.Init( addObj );
		animationObj.Add( newAnimObj );
	}

	/// <summary>
	/// Light timeline in frames: hidden before 14. From 14 to 29 it grows from 0 to 2× scale, then
	/// holds at 2× until 46. From 46 to 53 it shrinks to 0 while fading to transparent, and after
	/// 53 it stays at zero scale and alpha.
	/// </summary>
	private void UpdateLight()
	{
		if( timer < KEY_TIME_07 )	return;

		GameObject lightObj = animationObj[(int)E_OBJECT.LIGHT].AnimeObject;
		lightObj.SetActive(true);
		Vector3 defScale = animationObj[(int)E_OBJECT.LIGHT].DefaultScale;

		if( ( timer >= KEY_TIME_07 ) && ( timer <= KEY_TIME_11 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.LIGHT], KEY_TIME_07, KEY_TIME_11, 0.0f, 2.0f );
		}
		else if( ( timer > KEY_TIME_11 ) && ( timer < KEY_TIME_12 ) )
		{
			float scaleVal = 2.0f;
			lightObj.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);
		}
		else if( ( timer >= KEY_TIME_12 ) && ( timer <= KEY_TIME_14 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.LIGHT], KEY_TIME_12, KEY_TIME_14, 2.0f, 0.0f );
			UpdateAlpha( animationObj[(int)E_OBJECT.LIGHT], KEY_TIME_12, KEY_TIME_14, 1.0f, 0.0f );
		}
		else if( timer > KEY_TIME_14 )
		{
			float scaleVal = 0;
			lightObj.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			float alphaVal = 0;
			UISprite pSprite = lightObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}

		// Adds 12 degrees per call and wraps at 360, so it makes one full turn every 30 calls
		// regardless of the branch above.
		rotAngle += 12.0f;
		if( rotAngle >= 360.0f ) 
		{
			rotAngle = 0.0f;
		}
		lightObj.transform.localRotation = Quaternion.Euler( 0.0f , 0.0f , rotAngle );
	}

	/// <summary>
	/// Confetti timeline in frames: hidden before 8. It scales from 0 toward 4× over 8 to 14. It
	/// then restarts from 0 toward 4× while fading out over 14 to 18. After that it snaps to 2× and
	/// fades from opaque to clear over 18 to 26, then stays clear.
	/// </summary>
	private void UpdateKamifubuki()
	{
		if( timer < KEY_TIME_04 )	return;

		GameObject kamifubukiObj = animationObj[(int)E_OBJECT.KAMIHUBUKI].AnimeObject;
		kamifubukiObj.SetActive(true);
		Vector3 defScale = animationObj[(int)E_OBJECT.KAMIHUBUKI].DefaultScale;

		float scaleVal	= 4.0f * ( timer - KEY_TIME_04 ) / (KEY_TIME_05);
		float alphaVal	= -( timer - KEY_TIME_07 ) / (ONE_FRMAE_TIME * 12.0f) + 1.0f;

		if( ( timer >= KEY_TIME_04 ) && ( timer < KEY_TIME_07 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.KAMIHUBUKI], KEY_TIME_04, KEY_TIME_07, 0.0f, 4.0f );
		}
		else if( ( timer >= KEY_TIME_07 ) && ( timer < KEY_TIME_08 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.KAMIHUBUKI], KEY_TIME_07, KEY_TIME_08, 0.0f, 4.0f );
			UpdateAlpha( animationObj[(int)E_OBJECT.KAMIHUBUKI], KEY_TIME_07, KEY_TIME_08, 1.0f, 0.0f );
		}
		else if( ( timer >= KEY_TIME_08 ) && ( timer <= KEY_TIME_09 ) )
		{
			scaleVal = 2.0f;
			kamifubukiObj.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);
			UpdateAlpha( animationObj[(int)E_OBJECT.KAMIHUBUKI], KEY_TIME_08, KEY_TIME_09, 1.0f, 0.0f );
		}
		else if( timer > KEY_TIME_09 )
		{
			scaleVal = 2.0f;
			kamifubukiObj.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			alphaVal = 0.0f;
			UISprite pSprite = kamifubukiObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}
	}

	/// <summary>
	/// Rank text is active from the first call. It shrinks from 3× to 1× over frames 0 to 7 and
	/// fades in over 0 to 4. It bumps to 1.2× and back over 7 to 10, then holds until 46. A second
	/// bump starts at 46, and from 49 to 53 it returns to 1× while fading out.
	/// </summary>
	private void UpdateOrder()
	{
		GameObject orderObj = animationObj[(int)E_OBJECT.ORDER].AnimeObject;
		Vector3 defScale = animationObj[(int)E_OBJECT.ORDER].DefaultScale;
		orderObj.SetActive(true);

		if( ( 0.0f <= timer ) && ( timer < KEY_TIME_02 ) )
		{
			if( !isPlaySE )
			{
				// Plays only while the timer is still before KEY_TIME_02. The flag then stops
				// every later call in that window from replaying it.
				SoundManager.Instance.PlaySE( E_SE.ETC_LVUP, 0.5f );
				isPlaySE = true;
			}

			// The scale range spans 0 to 7 frames even though this branch ends at 4; the next
			// branch uses the same range, so the shrink stays continuous. At 2 frames it gives 3 +
			// (2/30)(−2)/(7/30) ≈ 2.43×.
			UpdateScale( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_00, KEY_TIME_03, 3.0f, 1.0f );
			UpdateAlpha( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_00, KEY_TIME_02, 0.0f, 1.0f );
		}
		else if( ( KEY_TIME_02 <= timer ) && ( timer < KEY_TIME_03 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_00, KEY_TIME_03, 3.0f, 1.0f );

			float alphaVal = 1.0f;
			UISprite pSprite = orderObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_03 <= timer ) && ( timer < KEY_TIME_04 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_03, KEY_TIME_04, 1.0f, 1.2f );

			float alphaVal = 1.0f;
			UISprite pSprite = orderObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_04 <= timer ) && ( timer < KEY_TIME_05 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_04, KEY_TIME_05, 1.2f, 1.0f );

			float alphaVal = 1.0f;
			UISprite pSprite = orderObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_05 <= timer ) && ( timer < KEY_TIME_12 ) )
		{
			float scaleVal = 1.0f;
			orderObj.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			float alphaVal = 1.0f;
			UISprite pSprite = orderObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_12 <= timer ) && ( timer < KEY_TIME_13 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_12, KEY_TIME_13, 1.0f, 1.2f );

			float alphaVal = 1.0f;
			UISprite pSprite = orderObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_13 <= timer ) && ( timer <= KEY_TIME_14 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_13, KEY_TIME_14, 1.2f, 1.0f );
			UpdateAlpha( animationObj[(int)E_OBJECT.ORDER], KEY_TIME_13, KEY_TIME_14, 1.0f, 0.0f );
		}
		else if( timer > KEY_TIME_14 )
		{
			float scaleVal = 0.0f;
			orderObj.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			float alphaVal = 0.0f;
			UISprite pSprite = orderObj.GetComponent<UISprite>();
			pSprite.alpha = alphaVal;
		}
	}

	/// <summary>
	/// Deco_00 timeline, same as deco_01: hidden before frame 4. It grows from 0 to 2.25× and fades
	/// in over 4 to 10, settles to 2× by 13, and holds until 46. It pulses to 2.5× by 49, then
	/// returns to 2× while fading out by 53, after which it stays at 2× and clear.
	/// </summary>
	private void UpdateDeco_00()
	{
		if( timer < KEY_TIME_02 )	return;

		GameObject deco_00 = animationObj[(int)E_OBJECT.DECO_00].AnimeObject;
		Vector3 defScale = animationObj[(int)E_OBJECT.DECO_00].DefaultScale;
		deco_00.SetActive(true);

		UISprite pSprite = deco_00.GetComponent<UISprite>();
		if( ( KEY_TIME_02 <= timer ) && ( timer < KEY_TIME_05 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_00], KEY_TIME_02, KEY_TIME_05, 0.0f, 2.25f );
			UpdateAlpha( animationObj[(int)E_OBJECT.DECO_00], KEY_TIME_02, KEY_TIME_05, 0.0f, 1.0f );
		}
		else if( ( KEY_TIME_05 <= timer ) && ( timer < KEY_TIME_06 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_00], KEY_TIME_05, KEY_TIME_06, 2.25f, 2.0f );

			float alphaVal = 1.0f;
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_06 <= timer ) && ( timer < KEY_TIME_12 ) )
		{
			float scaleVal = 2.0f;
			deco_00.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			float alphaVal = 1.0f;
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_12 <= timer ) && ( timer < KEY_TIME_13 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_00], KEY_TIME_12, KEY_TIME_13, 2.0f, 2.5f );

			float alphaVal = 1.0f;
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_13 <= timer ) && ( timer <= KEY_TIME_14 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_00], KEY_TIME_13, KEY_TIME_14, 2.5f, 2.0f );
			UpdateAlpha( animationObj[(int)E_OBJECT.DECO_00], KEY_TIME_13, KEY_TIME_14, 1.0f, 0.0f );
		}
		else if( timer > KEY_TIME_14 )
		{
			float scaleVal = 2.0f;
			deco_00.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			float alphaVal = 0.0f;
			pSprite.alpha = alphaVal;
		}
	}

	/// <summary>
	/// Same keyframes and values as UpdateDeco_00, applied to the DECO_01 entry.
	/// </summary>
	private void UpdateDeco_01()
	{
		if( timer < KEY_TIME_02 )	return;

		GameObject deco_01 = animationObj[(int)E_OBJECT.DECO_01].AnimeObject;
		Vector3 defScale = animationObj[(int)E_OBJECT.DECO_01].DefaultScale;
		deco_01.SetActive(true);

		if( ( KEY_TIME_02 <= timer ) && ( timer < KEY_TIME_05 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_01], KEY_TIME_02, KEY_TIME_05, 0.0f, 2.25f );
			UpdateAlpha( animationObj[(int)E_OBJECT.DECO_01], KEY_TIME_02, KEY_TIME_05, 0.0f, 1.0f );
		}
		else if( ( KEY_TIME_05 <= timer ) && ( timer < KEY_TIME_06 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_01], KEY_TIME_05, KEY_TIME_06, 2.25f, 2.0f );

			UISprite pSprite = deco_01.GetComponent<UISprite>();
			float alphaVal = 1.0f;
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_06 <= timer ) && ( timer < KEY_TIME_12 ) )
		{
			float scaleVal = 2.0f;
			deco_01.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			UISprite pSprite = deco_01.GetComponent<UISprite>();
			float alphaVal = 1.0f;
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_12 <= timer ) && ( timer < KEY_TIME_13 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_01], KEY_TIME_12, KEY_TIME_13, 2.0f, 2.5f );

			UISprite pSprite = deco_01.GetComponent<UISprite>();
			float alphaVal = 1.0f;
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_13 <= timer ) && ( timer <= KEY_TIME_14 ) )
		{
			UpdateScale( animationObj[(int)E_OBJECT.DECO_01], KEY_TIME_13, KEY_TIME_14, 2.5f, 2.0f );
			UpdateAlpha( animationObj[(int)E_OBJECT.DECO_01], KEY_TIME_13, KEY_TIME_14, 1.0f, 0.0f );
		}
		else if( timer > KEY_TIME_14 )
		{
			float scaleVal = 2.0f;
			deco_01.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			UISprite pSprite = deco_01.GetComponent<UISprite>();
			float alphaVal = 0.0f;
			pSprite.alpha = alphaVal;
		}
	}

	// decoの型が2のもの
	private void UpdateDeco_02( AnimationObject _animObj )
	{
		GameObject deco_02 = _animObj.AnimeObject;
		Vector3 defScale = _animObj.DefaultScale;
		deco_02.SetActive(true);

		if( ( 0.0f <= timer ) && ( timer < KEY_TIME_01 ) )
		{
			UpdateScale( _animObj, KEY_TIME_00, KEY_TIME_01, 0.0f, 2.25f );
			// The fade-in range 0 to 7 frames is passed in both early branches, so alpha rises in
			// one continuous line across the scale overshoot.
			UpdateAlpha( _animObj, KEY_TIME_00, KEY_TIME_03, 0.0f, 1.0f );
		}
		else if( ( KEY_TIME_01 <= timer ) && ( timer < KEY_TIME_03 ) )
		{
			UpdateScale( _animObj, KEY_TIME_01, KEY_TIME_03, 2.25f, 2.0f );
			UpdateAlpha( _animObj, KEY_TIME_00, KEY_TIME_03, 0.0f, 1.0f );
		}
		else if( ( KEY_TIME_03 <= timer ) && ( timer < KEY_TIME_12 ) )
		{
			float scaleVal = 2.0f;
			deco_02.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			UISprite pSprite = deco_02.GetComponent<UISprite>();
			float alphaVal = 1.0f;
			pSprite.alpha = alphaVal;
		}
		else if( ( KEY_TIME_12 <= timer ) && ( timer < KEY_TIME_13 ) )
		{
			UpdateScale( _animObj, KEY_TIME_12, KEY_TIME_13, 2.0f, 2.5f );
			// The fade-out likewise spans 46 to 53 frames across both pulse branches, so alpha is
			// about 0.57 at frame 49 instead of jumping.
			UpdateAlpha( _animObj, KEY_TIME_12, KEY_TIME_14, 1.0f, 0.0f );
		}
		else if( ( KEY_TIME_13 <= timer ) && ( timer <= KEY_TIME_14 ) )
		{
			UpdateScale( _animObj, KEY_TIME_13, KEY_TIME_14, 2.5f, 2.0f );
			UpdateAlpha( _animObj, KEY_TIME_12, KEY_TIME_14, 1.0f, 0.0f );
		}
		else if( timer > KEY_TIME_14 )
		{
			float scaleVal = 2.0f;
			deco_02.transform.localScale = new Vector3( 
				defScale.x * scaleVal,
				defScale.y * scaleVal,
				defScale.z
			);

			UISprite pSprite = deco_02.GetComponent<UISprite>();
			float alphaVal = 0.0f;
			pSprite.alpha = alphaVal;
		}
	}

	/// <summary>
	/// Linear interpolation of a scale factor from fromVal at startTime to toVal at endTime,
	/// applied to X and Y of DefaultScale while Z keeps its default. The result is not clamped;
	/// callers keep the timer inside the range by choosing branches. For example, with range 14 to
	/// 29 frames and values 0 to 2, timer at 20 frames gives 6 × 2 / 15 = 0.8×.
	/// </summary>
	private void UpdateScale( AnimationObject _obj ,float startTime , float endTime, float fromVal, float toVal )
	{
		GameObject gameObj = _obj.AnimeObject;
		Vector3 defScale = _obj.DefaultScale;

		float scaleVal = ( timer - startTime ) * ( toVal - fromVal ) / ( endTime - startTime ) + fromVal;
		gameObj.transform.localScale = new Vector3(
			defScale.x * scaleVal,
			defScale.y * scaleVal,
			defScale.z
		);
	}

	/// <summary>
	/// Same interpolation as UpdateScale, written to the UISprite alpha. It is likewise unclamped,
	/// so only the branch ranges keep it within 0 to 1.
	/// </summary>
	private void UpdateAlpha( AnimationObject _obj, float startTime , float endTime, float fromVal, float toVal )
	{
		GameObject gameObj = _obj.AnimeObject;
		float alphaVal = ( timer - startTime ) * ( toVal - fromVal ) / ( endTime - startTime ) + fromVal;

		UISprite pSprite = gameObj.GetComponent<UISprite>();
		pSprite.alpha = alphaVal;
	}

	/// <summary>
	/// Drives one animation step and must be called every frame by the owner. The timer is advanced
	/// first, so the very first call already sees a positive time.
	/// </summary>
	public void OnUpdate()
	{
		if( !isFinish )
		{
			timer += Time.deltaTime;

			UpdateLight();
			UpdateKamifubuki();
			UpdateOrder();
			// Decorations animate only for ranks 1 and 2 or lower; for other ranks they remain
			// inactive as created.
			if( order <= 2 )
			{
				UpdateDeco_00();
				UpdateDeco_01();
				UpdateDeco_02( animationObj[(int)E_OBJECT.DECO_02_0] );
				UpdateDeco_02( animationObj[(int)E_OBJECT.DECO_02_1] );
			}

			// The same call has already applied the final zero-alpha branches, then all objects
			// are destroyed. Setting isFinish makes this teardown and the callback happen once;
			// every later OnUpdate does nothing.
			if( timer > KEY_TIME_14 )
			{
				isFinish = true;

				GameObject.Destroy( maskObj );
				for( int i = 0; i < animationObj.Count; i++ )
				{
					GameObject.Destroy( animationObj[i].AnimeObject );
				}

				if( callbackFunc != null )
				{
					callbackFunc();
				}
			}
		}
	}
}
