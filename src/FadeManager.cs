/*
 * Drives a full-screen fade mask and an animated loading indicator whose alpha follows it. Init
 * stores two mask sprites and builds the indicator; FadeOut or FadeIn then set fadeState and
 * starting alphas, and each frame Update advances them through UpdateAlpha and writes them to the
 * sprites through ApplyAlpha. A coroutine swaps the indicator's sprite and offsets one label while
 * isDispNowLoading stays true. When a fade-in drops below zero, InactivateFadeMask hides
 * everything and returns both state machines to idle. FadeIn, FadeOut and Update do nothing, and
 * IsFading returns false, unless Init was given two objects that each carry a UISprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeManager : MonoBehaviour {
	#region 構造体
	// フェードの状態
	enum FadeState {
		FS_NONE,			// 何もしない状態
		FS_OUT,				// フェードアウト状態
		FS_IN,				// フェードイン状態
		MAX_FADE_STATE,
	}

	/// <summary>
	/// Tracks the indicator's own alpha ramp, used only when no fade runs: in UpdateAlpha NL_IN
	/// raises nowLoadingAlpha and NL_OUT lowers it.
	/// </summary>
	enum NowLoadingState {
		NL_NONE,				// 何もしない状態
		NL_IN,			// フェードアウト状態
		NL_OUT,			// フェードイン状態
		MAX_STATE,
	}
	#endregion // 構造体

	#region 定数
	private const float DEFAULT_FADE_TIME = 0.25f;		// フェードの秒数(Default)
	private const int MAX_NOW_LOADING_ANIME_NUM = 3;	// now loadingの天気アニメ数
	private const int MAX_NOW_LOADING_STR_ANIME_NUM = 4;	// now loadingの文字アニメ数
	#endregion // 定数

	#region 変数
	/// <summary>
	/// Seconds for a full 0 to 1 ramp, set by each FadeIn and FadeOut and reused for the
	/// indicator's own ramp; with 0.25 each frame steps by deltaTime / 0.25, about 0.067 at 60
	/// frames per second.
	/// </summary>
	private float FADE_TIME = DEFAULT_FADE_TIME;

	/// <summary>
	/// Cap set by FadeOut and kept for the next FadeIn; fadeAlpha itself runs 0 to 1 and is scaled
	/// by this.
	/// </summary>
	private float maxFadeAlpha = 1.0f;		// フェードのアルファの最大値

	private float waitDispLoadingTime = 1.0f;
	private GameObject bgMsk = null;		// フェードのオブジェクト
	private GameObject etcBgMsk = null;		// フェードのオブジェクト
	private UISprite fadeMask = null;
	private UISprite etcFadeMask = null;
	
	private float nowLoadingAlpha;			// アルファ値
	private float applyFadeAlpha;			// アルファ値
	private float fadeAlpha;				// アルファ値
	/// <summary>
	/// Keeps the nowLoadingAnime loop running and tells FadeOut and SetDispNowLoading whether the
	/// animation is already going.
	/// </summary>
	private bool isDispNowLoading;			// 表示中か？

	private int nowTenkoAnimeIndex;
	private int nowStrAnimeIndex;
	
	private FadeState fadeState;			// フェードの状態
	private NowLoadingState nowLoadingState;
	
	private GameObject nowLoadingRoot;
	private UISprite nowLoadingBaseSprite = null;
	private UILabel[] nowLoadingLabel;
	private UISprite nowLoadingTenkoSprite = null;
	#endregion // 変数

	/// <summary>
	/// Only the first mask is forced to black, and the indicator is built only when that mask has a
	/// UISprite; the second mask keeps its own color.
	/// </summary>
	public void	Init( GameObject fadeMaskObj, GameObject etcFadeMaskObj) {
		// フェードスプライトの情報を取得
		bgMsk = fadeMaskObj;
		if (bgMsk != null) {
			this.fadeMask = bgMsk.GetComponent<UISprite>();
			if (this.fadeMask != null) {
				this.fadeMask.color = Color.black;
				this.fadeMask.alpha = 0f;
				this.fadeMask.enabled = false;
				CreateNowLoading();
			}
			bgMsk.SetActive(false);
		}

		etcBgMsk = etcFadeMaskObj;
		if (etcBgMsk != null) {
			etcFadeMask = etcBgMsk.GetComponent<UISprite>();
			if (etcFadeMask != null) {
				etcFadeMask.alpha = 0f;
				etcFadeMask.enabled = false;
			}
			etcBgMsk.SetActive(false);
		}
	}

	#region 外部参照関数
	// now loading生成
	private void CreateNowLoading()
	{
		// 生成時の階層 
		int depthNo = 2;

		// ルート生成
		UIManager uiMgr = UIManager.Instance;
		GameObject parent = uiMgr.fadeMaskLayerObject;
		nowLoadingRoot = new GameObject("NowLoadingRoot");
		nowLoadingRoot.transform.parent = parent.transform;	
		nowLoadingRoot.transform.localPosition = Vector3.zero;	
		nowLoadingRoot.transform.localScale = Vector3.one;	

		// アトラス取得
		UIAtlas atlas = AtlasManager.Instance.GetCommonMinAtlas();
		UIFont  fontMin = AtlasManager.Instance.GetFontMin();

		// 天気アニメーション
		{
			// 座標設定
			int SX = 179;
			int SY = 445;
			int WIDTH = 72;
			int HEIGHT = 71;

			nowTenkoAnimeIndex = 0;
			string spriteName = string.Format("com_prt_loading_anime_{0:00}", nowTenkoAnimeIndex);
			// The sprite is centered in its rect with integer halves: 179 + 72/2 = 215 and 445 +
			// 71/2 = 480.
			UILayoutSprite param = new UILayoutSprite(
														UILayer.LAYER_FOREFRONT	
														, spriteName
														, SX + WIDTH/2
														, SY + HEIGHT/2
														, WIDTH
														, HEIGHT
														);
			param.uiAtlas = atlas;
			GameObject spObj = uiMgr.CreateSprite( param, nowLoadingRoot );

			// 階層設定
			spObj.name = "NowLoadingTenko";
			spObj.transform.parent = parent.transform;

			// コンポーネント取得
			nowLoadingTenkoSprite = spObj.GetComponent<UISprite>();
			// Depths 150000 + depthNo keep the pieces in order: the weather sprite at 150002, the
			// labels at 150003 upward.
			nowLoadingTenkoSprite.depth = 150000 + depthNo;

			// 座標設定
			Vector3 pos = UIManager.ScreenToWorldPoint( SX + WIDTH/2, SY + HEIGHT/2 );
			// Ending under nowLoadingRoot lets a single SetActive on the root show or hide the
			// whole indicator.
			spObj.transform.parent = nowLoadingRoot.transform;	
			spObj.transform.localPosition = pos;	
			depthNo++;
		}

		// 文字アニメーション
		{
			// 座標設定
			int fontSize = 28;
			string printString = GameString.GetAppString( GameString.AppString.START );

			// One label per character of the START string; each character's index selects its
			// entry in poslist and colorlist, which hold four entries each.
			string[] animeStr = new string[ printString.Length ];
			for( int i = 0; i < printString.Length; i++ ){
				animeStr[ i ] = printString[ i ].ToString();
			}
			// Labels sit 28 apart, matching fontSize, so the first one's center is 250 + 14 = 264,
			// 469 + 14 = 483.
			POINTS16[] poslist = {
									new POINTS16( 250, 469 )
									, new POINTS16( 278, 469 )
									, new POINTS16( 306, 469 )
									, new POINTS16( 334, 469 )
			};

			Color[] colorlist = {
									UIManager.GetColorFromRGB( 229, 140, 120 )
									, UIManager.GetColorFromRGB( 182, 255, 120 )
									, UIManager.GetColorFromRGB( 231, 200, 93 )
									, UIManager.GetColorFromRGB( 155, 193, 255 )
			};

			nowLoadingLabel = new UILabel[ animeStr.Length ];
			for( int i = 0; i < animeStr.Length; i++ ){
				int lblPosX = poslist[ i ].x;
				int lblPosY = poslist[ i ].y;
				UILayoutLabel param = new UILayoutLabel(
														UILayer.LAYER_FOREFRONT	
														, animeStr[ i ]
														, fontSize
														, lblPosX + fontSize/2
														, lblPosY + fontSize/2
														, UILabelEffect.OUTLINE
														, Color.black
											   );
				
				param.uiPivot = UIWidget.Pivot.Left;
				param.uiFont = fontMin;
				GameObject labObj = uiMgr.CreateLabel( param , nowLoadingRoot);

				// 階層設定
				labObj.name = "NowLoadingLabel" + i.ToString();
				labObj.transform.parent = parent.transform;

				// コンポーネント取得
				nowLoadingLabel[ i ] = labObj.GetComponent<UILabel>();
				nowLoadingLabel[ i ].depth = 150000 + depthNo;

				Color col = colorlist[ i ];
				nowLoadingLabel[ i ].color = col;


				// 座標設定
				Vector3 pos = UIManager.ScreenToWorldPoint( lblPosX + fontSize/2, lblPosY + fontSize/2 );
				labObj.transform.parent = nowLoadingRoot.transform;	
				labObj.transform.localPosition = pos;	
				depthNo++;
			}
		}

		nowLoadingRoot.SetActive( false );
	}



	// フェードイン処理実行
	public void FadeIn(float time)
	{
		if(!IsValidSprite()){
			return;
		}

		// Zero or negative durations fall back to 0.25 s.
		FADE_TIME = time <= 0.0f ? DEFAULT_FADE_TIME : time;

		// フェードインの目標値
		fadeState = FadeState.FS_IN;
		// The ramp starts at maxFadeAlpha rather than 1 and UpdateAlpha lowers it each frame until
		// it goes below zero.
		fadeAlpha = maxFadeAlpha;
		applyFadeAlpha = maxFadeAlpha;
		nowLoadingAlpha = maxFadeAlpha;
	}


	// フェードアウト処理実行
	public void FadeOut(float time, float maxAlpha = 1.0f, bool isBlackFadeMask = true)
	{
		if(!IsValidSprite()){
			return;
		}

		fadeState = FadeState.FS_OUT;
		maxFadeAlpha = maxAlpha;
		FADE_TIME = time <= 0.0f ? DEFAULT_FADE_TIME : time;
		fadeAlpha = 0;
		applyFadeAlpha = 0;
		nowLoadingAlpha = 0;

		// Only the chosen mask is enabled, and ApplyAlpha writes alpha only to enabled masks.
		if( isBlackFadeMask ){
			this.fadeMask.enabled = true;
			bgMsk.SetActive( true );
		} else {
			this.etcFadeMask.enabled = true;

			etcBgMsk.SetActive( true );
		}

		// The animation starts only when the indicator was not already showing, so repeated
		// FadeOut calls keep a single copy; stopping by name first clears any copy started by
		// name.
		bool isTemp = isDispNowLoading;
		isDispNowLoading = true;
		if( !isTemp ){
			StopCoroutine( "nowLoadingAnime" );
			StartCoroutine( "nowLoadingAnime" );
		}
	}

	private IEnumerator nowLoadingAnime()
	{	
		{
			nowLoadingRoot.SetActive( true );

			while( isDispNowLoading ) {

				// Each tick advances the weather frame with the count 3 and formats it two-digit,
				// so index 1 gives com_prt_loading_anime_01.
				nowTenkoAnimeIndex = MathUtil.iLoopAdd( nowTenkoAnimeIndex, 1, MAX_NOW_LOADING_ANIME_NUM );
				string spriteName = string.Format("com_prt_loading_anime_{0:00}", nowTenkoAnimeIndex);
				nowLoadingTenkoSprite.spriteName = spriteName;

				nowStrAnimeIndex = MathUtil.iLoopAdd( nowStrAnimeIndex, 1, MAX_NOW_LOADING_STR_ANIME_NUM );
				int fontSize = 28;
				for( int i = 0; i < nowLoadingLabel.Length; i++ ){

					// 一つのみ座標をずらす
					Vector3 temp = i == nowStrAnimeIndex ?
									UIManager.ScreenToWorldPoint( 0, 459 + fontSize/2 ) :
									UIManager.ScreenToWorldPoint( 0, 469 + fontSize/2 ) ;

					// Only y is taken from ScreenToWorldPoint: the label at nowStrAnimeIndex uses
					// screen y 459 + 14 = 473 and the rest 483, ten pixels apart, while each label
					// keeps its x and z.
					Vector3 nowPos = nowLoadingLabel[ i ].gameObject.transform.localPosition;
					nowLoadingLabel[ i ].gameObject.transform.localPosition = new Vector3( nowPos.x, temp.y, nowPos.z );
				}

				// Once isDispNowLoading turns false the loop exits after the current wait, but the
				// root stays active until InactivateFadeMask hides it.
				yield return new WaitForSeconds( 0.05f );
			}

			yield return null;
		}
	}

	// フェードアウト中か?
	public bool IsFading()
	{
		if(!IsValidSprite()){
			return false;
		}
		
		bool lRtn = false;
		// FS_OUT reports fading even when fully opaque, until FadeIn replaces the state; FS_IN
		// reports it until fadeAlpha reaches zero.
		switch(fadeState)
		{
		case FadeState.FS_OUT:
			// フェードアウトならやっているのは当然
			lRtn = true;
			break;

		case FadeState.FS_IN:
			// フェードイン中はアルファ値がなくなったら終わり
			lRtn = (0.0f < fadeAlpha);
			break;

		default:
			break;
		}
		return lRtn;
	}

	// 完全に黒くなってる状態ならtrue
	public bool IsBlackOut()
	{
		// Compares unscaled fadeAlpha with the cap: with maxAlpha 0.5 it turns true halfway
		// through a fade-out, when the mask shows 0.5 × 0.5 = 0.25, and right after FadeIn it is
		// true as fadeAlpha starts at the cap.
		return maxFadeAlpha <= fadeAlpha;
	}
	
	// now loading表示を更新する
	public void SetDispNowLoading( bool isDisp )
	{

		// Whatever the previous state, the switch leaves NL_IN when isDisp is true and NL_OUT when
		// false.
		switch( nowLoadingState )
		{
		case NowLoadingState.NL_NONE:
			if( isDisp )
			{
				nowLoadingState = NowLoadingState.NL_IN;
			}
			else
			{
				nowLoadingState = NowLoadingState.NL_OUT;
			}
			break;
		case NowLoadingState.NL_IN:
			if( isDisp == false )
			{
				nowLoadingState = NowLoadingState.NL_OUT;
			}
			break;
		case NowLoadingState.NL_OUT:
			if( isDisp )
			{
				nowLoadingState = NowLoadingState.NL_IN;
			}
			break;
		default:
			break;
		}

		// Starting point of the indicator ramp: showing rises from 0, hiding falls from
		// maxFadeAlpha.
		nowLoadingAlpha = isDisp ? 0.0f : maxFadeAlpha;

		bool isTemp = isDispNowLoading;
		// During a fade isDispNowLoading is left alone and the indicator alpha follows fadeAlpha
		// instead.
		if( fadeState != FadeState.FS_OUT && fadeState != FadeState.FS_IN )
		{
			isDispNowLoading = isDisp;
		}

		if( isDisp && !isTemp ){
			StopCoroutine( "nowLoadingAnime" );
			StartCoroutine( "nowLoadingAnime" );
		}
	}
	#endregion // 外部参照関数

	#region 内部関数
	// フェードスプライトがあるか?
	private bool IsValidSprite()
	{
		return (this.fadeMask != null && this.etcFadeMask != null);
	}
	
	// フェード値更新
	private void UpdateAlpha()
	{
		bool isValid = false;
		switch(fadeState)
		{
		case FadeState.FS_OUT:
			// フェードアウト状態
			fadeAlpha += Time.deltaTime / FADE_TIME;
			isValid = true;
			break;
			
		case FadeState.FS_IN:
			// フェードイン状態
			fadeAlpha -= Time.deltaTime / FADE_TIME;
			// Only a strictly negative value ends the fade-in, because clamping happens after this
			// switch; the clamp then sets fadeAlpha and the indicator alpha to 0 for the final
			// ApplyAlpha.
			if( fadeAlpha < 0.0f ){
				InactivateFadeMask();
			}
			isValid = true;
			break;
			
		default:
			break;
		}

		fadeAlpha = Mathf.Clamp( fadeAlpha, 0.0f, 1.0f );
		// For example, FadeOut with maxAlpha 0.6 and fadeAlpha 1 gives a mask alpha of 0.6.
		applyFadeAlpha = fadeAlpha * maxFadeAlpha;
		if( isValid ){
			// During a fade the indicator uses unscaled fadeAlpha, so it reaches full opacity even
			// when the mask is capped.
			nowLoadingAlpha = fadeAlpha;
		}else{
			switch( nowLoadingState ){
			case NowLoadingState.NL_IN:
				nowLoadingAlpha += Time.deltaTime / FADE_TIME;
				break;
			case NowLoadingState.NL_OUT:
				nowLoadingAlpha -= Time.deltaTime / FADE_TIME;
				break;
			default:
				break;
			}
			nowLoadingAlpha = Mathf.Clamp( nowLoadingAlpha, 0.0f, 1.0f );
		}
	}

	// フェードマスクのアルファ値を反映
	private void ApplyAlpha()
	{
		if( this.fadeMask.enabled ){
			this.fadeMask.alpha = applyFadeAlpha;
		}

		if( etcFadeMask.enabled ){
			etcFadeMask.alpha = applyFadeAlpha;
		}

		nowLoadingTenkoSprite.alpha = nowLoadingAlpha;
		foreach( UILabel temp in nowLoadingLabel )
		{
			temp.alpha = nowLoadingAlpha;
		}
	}

	private bool IsNeedUpdateAlpha()
	{
		// Once SetDispNowLoading has run, the indicator state stays NL_IN or NL_OUT until
		// InactivateFadeMask, so Update keeps running.
		return(			fadeState == FadeState.FS_OUT
					 || fadeState == FadeState.FS_IN
					 || nowLoadingState == NowLoadingState.NL_IN
					 || nowLoadingState == NowLoadingState.NL_OUT
		);
	}

	/// <summary>
	/// Reached from UpdateAlpha when a fade-in drops below zero; resets both states to idle, hides
	/// whichever mask was enabled and stops the indicator animation.
	/// </summary>
	private void InactivateFadeMask()
	{
		fadeState = FadeState.FS_NONE;
		nowLoadingState = NowLoadingState.NL_NONE;
		
		// 非表示にしておく
		if( this.fadeMask.enabled ){
			this.fadeMask.alpha = 0.0f;
			this.fadeMask.enabled = false;
			bgMsk.SetActive( false );
		}

		if( etcFadeMask.enabled ){
			etcFadeMask.alpha = 0.0f;
			etcFadeMask.enabled = false;
			etcBgMsk.SetActive( false );
		}

		isDispNowLoading = false;
		nowLoadingRoot.SetActive( false );
		StopCoroutine( "nowLoadingAnime" );
	}

	// Update
	private void Update()
	{
		// UpdateAlpha must come before ApplyAlpha so the values written this frame are the ones
		// just computed.
		if(IsValidSprite() && IsNeedUpdateAlpha() )
		{
			// フェードの状態に合わせてアルファ値を更新
			UpdateAlpha();
			
			// フェードマスクのアルファ値を更新
			ApplyAlpha();
		}
	}
	#endregion // 内部関数
}
