/*
 * Builds a modal message window from a full-screen dimming mask plus a centred window holding a
 * title label and one button, then animates it open and closed. OnCreate calls DecidePutInfo,
 * which sizes the window, creates the two root objects and records their default transforms. Those
 * roots are menuRoot, which holds the mask, and its child animeRoot, which holds the window, title
 * and button. OnOpen and OnClose move or scale only animeRoot, disable UI events until the
 * callback named in the request runs, and advance menuState. OnUpdate reports RETCODE.CLOSE once
 * CloseAnimeEnd has run, after which OnFinalize destroys menuRoot.
 */
using UnityEngine;

public class MenuBase : MonoBehaviour {

	// Unity からの設定可能な値

	public enum ANIME {
		START	= 0,
		NONE	= 0,				//共通で使用するアニメタイプ
		SLIDE2L	= 1,				//右からスライドイン
		SLIDE2R	= 2,				//左からスライドイン
		SLIDE2U	= 3,				//下からスライドイン
		SLIDE2D	= 4,				//上からスライドイン
		SPREAD	= 5,				//拡大

		MAX_ANIME,
		/// <summary>
		/// START and NONE share 0, and MAX_ANIME evaluates to 6; OnClose treats INVALID as "keep
		/// the type used when opening".
		/// </summary>
		INVALID		= -1,
	};

	/// <summary>
	/// Button height also feeds the window height computed in DecidePutInfo.
	/// </summary>
	protected	const	int		btnWidth		= 156;				//選択肢ボタンの幅
	protected	const	int		btnHeight		= 52;				//選択肢ボタンの高さ
	protected	const	int		spaceWidth		= 10;				//ウィンドウ内とボタンの間の幅
	protected	const	int		spaceHeight		= 10;				//スペースの高さ
	/// <summary>
	/// Lower bounds applied with Mathf.Max when the window size is derived from the title.
	/// </summary>
	protected	const	int		menuMinWidth	= 176;				//ウィンドウの最小の幅
	protected	const	int		menuMinHeight	= 72;				//ウィンドウの最小の高さ
	/// <summary>
	/// Duration passed with every animation request in OnOpen and OnClose.
	/// </summary>
	protected	const	float	animeTime		= 0.2f;

	// 外部からのアクセスを可能にするデータ

	protected enum STATE {
		START		= 0,
		/// <summary>
		/// DEACTIVE shares 0 with START, so OnCreate and the deactivate methods leave the same
		/// state.
		/// </summary>
		DEACTIVE	= 0,
		NORMAL,
		ANIME,
		CLOSE,

		MAX_STATE,
		INVALID		= -1,
	};

	public enum RETCODE {
		START	= 0,
		NORMAL	= 0,
		CLOSE,

		/// <summary>
		/// OnUpdate only ever returns NORMAL or CLOSE.
		/// </summary>
		MAX_RECTODE,
		INVALIDE	= -1,
	};


	// 内部データ

	protected	GameObject	menuRoot;
	/// <summary>
	/// Child of menuRoot; animations move or scale only this object, so the mask under menuRoot
	/// stays fixed.
	/// </summary>
	protected	GameObject	animeRoot;

	protected	ANIME		animeType;

	/// <summary>
	/// Stays INVALID until OnCreate runs.
	/// </summary>
	protected	STATE		menuState	= STATE.INVALID;

	protected	int			defaultFontSize	= 24;
	/// <summary>
	/// Filled in by DecidePutInfo; the window sprite and the off-screen animation offsets both use
	/// them.
	/// </summary>
	protected	int			menuWidth		= 1;
	protected	int			menuHeight		= 1;
	
	/// <summary>
	/// Screen-space centre of the image, set in DecidePutInfo.
	/// </summary>
	protected	int			putPosX			= 0;
	protected	int			putPosY			= 0;

	/// <summary>
	/// Captured by SetDefaultTransform and written back by DeactiveMenu and DeactiveAnime.
	/// </summary>
	protected	Vector3		defPos			= Vector3.zero;			//ルートオブジェクトの初期値
	protected	Vector3		defScl			= Vector3.one;
	protected	Vector3		defPosAnime		= Vector3.zero;			//アニメオブジェクトの初期値
	protected	Vector3		defSclAnime		= Vector3.one;


	// メソッド

	public static int GetNewLineNum(string str) {
		// Null or empty input returns 0.
		int cnt = 0;

		if (!string.IsNullOrEmpty(str)) {
			int pos = 0;
			do {
				// The search starts one past the last hit, so a newline at index 0 is never
				// counted. For "a\nb\nc", the hits are at 1 and 3, the next search returns -1, and
				// the result is 2.
				pos++;
				pos	= str.IndexOf("\n", pos);
				if (pos > 0) {
					cnt++;
				}
			} while (pos > 0);
		}

		return cnt;
	}

	// 作成時に行うべき処理
	public virtual void OnCreate( string title, UILayer lyr = UILayer.LAYER_FRONT ) {
		UIManager uiMGR		= UIManager.Instance;

		//ウィンドウのサイズを計算(ウィンドウの座標も)
		DecidePutInfo( title, lyr );
		
		// 全画面マスクの描画開始
		UILayoutActiveSprite		uiasLayout	= new UILayoutActiveSprite( lyr, "fadeMask", 0, 0, uiMGR.ImageWidth, uiMGR.ImageHeight );
		// The mask covers the whole image from 0,0. It is black at DisableMaskAlpha and parented
		// to menuRoot, so it does not slide with the window.
		uiasLayout.uiAtlas						= uiMGR.UICommonAtlas;

		GameObject	goActiveSprite				= uiMGR.CreateActiveSprite( uiasLayout );

		UISprite	uiSpriteActiveSprite		= goActiveSprite.GetComponent< UISprite >();
		uiSpriteActiveSprite.color				= Color.black;
		uiSpriteActiveSprite.alpha				= UIManager.Instance.DisableMaskAlpha;

		UIManager.RelateParentChild( menuRoot, goActiveSprite, false );

		//ウィンドウの描画
		UILayoutSprite	uilWindowLayout			= new UILayoutSprite( lyr, "com_win_hanyou", putPosX, putPosY, menuWidth, menuHeight );
		// The sliced window is centred on putPosX, putPosY with the size from DecidePutInfo.
		uilWindowLayout.uiPivot					= UIWidget.Pivot.Center;
		uilWindowLayout.uiAtlas					= uiMGR.UICommonAtlas;

		GameObject		goWindow				= uiMGR.CreateSprite( uilWindowLayout, null, UISprite.Type.Sliced );
		UIManager.RelateParentChild( animeRoot, goWindow, false );

		//タイトル
		UILayoutLabel	uilTitleLayout			= new UILayoutLabel( lyr, title, defaultFontSize, putPosX, putPosY - menuHeight / 2 + spaceHeight );
		// The title sits half the height minus spaceHeight on one side of centre and the button by
		// the same amount on the other. With menuHeight 100, the offsets are -40 and +40.
		uilTitleLayout.uiPivot					= UIWidget.Pivot.Center;

		GameObject		goTitle					= uiMGR.CreateLabel( uilTitleLayout );
		UILabel			uilTitle				= goTitle.GetComponent< UILabel >();
		uilTitle.color							= Color.black;
		UIManager.RelateParentChild( animeRoot, goTitle, false );
		
		//ボタンの描画
		UILayoutButton	uilButtonLayout			= new UILayoutButton( lyr, "com_btn_00_01", gameObject, "PushButton", putPosX, putPosY + menuHeight / 2 - spaceHeight, btnWidth, btnHeight, E_SE.COMMON_END );
		// The button targets this component by the method name "PushButton".
		uilButtonLayout.uiPivot					= UIWidget.Pivot.Center;
		uilButtonLayout.uiAtlas					= uiMGR.UICommonAtlas;
		
		GameObject		goButton				= uiMGR.CreateButton( uilButtonLayout );
		UIManager.RelateParentChild( animeRoot, goButton, false );

		// Hidden until OnOpen activates it.
		menuRoot.SetActive( false );

		menuState	= STATE.START;
	}
	
	//オブジェクトの初期位置を記録する処理
	protected virtual void SetDefaultTransform() {
		Transform tmpTrans	= menuRoot.transform;
		defPos		= new Vector3( tmpTrans.localPosition.x, tmpTrans.localPosition.y, tmpTrans.localPosition.z );
		defScl		= new Vector3( tmpTrans.localScale.x, tmpTrans.localScale.y, tmpTrans.localScale.z );

		// ルートオブジェクトはあくまで当たり判定を抑止するための箱なので、アニメ用のクラスを用意します
		if( animeRoot != null ) {
			tmpTrans	= animeRoot.transform;

			defPosAnime	= new Vector3( tmpTrans.localPosition.x, tmpTrans.localPosition.y, tmpTrans.localPosition.z );
			defSclAnime	= new Vector3( tmpTrans.localScale.x, tmpTrans.localScale.y, tmpTrans.localScale.z );
		}
	}

	//ウィンドウの設置情報を計算
	protected virtual void DecidePutInfo( string title, UILayer lyr ) {
		// title must not be null, because title.Length is read directly.
		UIManager	uiMGR	= UIManager.Instance;

		putPosX	= uiMGR.ImageWidth / 2;
		putPosY	= uiMGR.ImageHeight / 2;

		//メニューのサイズを計算
		menuWidth	= Mathf.Max( title.Length * defaultFontSize, menuMinWidth );

		// Width is 24 pixels per character with a 176 minimum, so "Hello" gives 176. Height is 24
		// per line plus the button height with a 72 minimum, so one newline gives 2*24+52 = 100.
		int		newLineCnt	= GetNewLineNum( title );
		int		menuH		= ((newLineCnt + 1) * defaultFontSize) + btnHeight;
		menuHeight	= Mathf.Max( menuH, menuMinHeight );

		// ルートオブジェクトはあくまで当たり判定を抑止するための箱なので、アニメ用のクラスを用意します
		UILayoutBase	tmpULayout	= new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMGR.ImageWidth / 2, uiMGR.ImageHeight / 2, 4, 4 );
		tmpULayout.uiPivot	= UIWidget.Pivot.Center;

		// A 4x4 widget at screen centre, used as a container rather than a visible element.
		menuRoot	= uiMGR.CreateUIWidget( tmpULayout );
		menuRoot.name	= "MenuWindowRoot";

		// ルートオブジェクトはあくまで当たり判定を抑止するための箱なので、アニメ用のクラスを用意します
		tmpULayout	= new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4 );
		tmpULayout.uiPivot	= UIWidget.Pivot.Center;

		// Created under menuRoot, so hiding menuRoot also hides everything inside animeRoot.
		animeRoot	= uiMGR.CreateUIWidget( tmpULayout, menuRoot );
		animeRoot.name	= "MenuAnimeRoot";

		// Must run after both roots exist, because it reads both transforms.
		SetDefaultTransform();
	}

	// ウィンドウを開く時の処理
	public virtual void OnOpen( ANIME anime = ANIME.NONE ) {
		// Set before any animation is requested; OpenAnimeEnd moves the state to NORMAL.
		menuState		= STATE.ANIME;
		menuRoot.SetActive( true );
		animeRoot.SetActive( true );

		animeType		= anime;
		
		//ウィンドウを開く時のアニメ
		Vector3			targetPos	= animeRoot.transform.localPosition;
		// Copy of the resting position, used as the end point of each slide-in.
		Vector3			targetPos2	= new Vector3( targetPos.x, targetPos.y, targetPos.z );

		UIManager		uiMGR		= UIManager.Instance;
		UIAnimeManager	animeMGR	= UIAnimeManager.Instance;

		// UI events stay off until OpenAnimeEnd re-enables them.
		UIManager.SetEventNotification( false );
		string	cbFunc				= "OpenAnimeEnd";

		//アニメタイプごとの処理
		switch( animeType ) {
		case ANIME.SLIDE2L:	//右からスライドイン
			// The window starts a full window width plus half the image to the side. With
			// ImageWidth 960 and menuWidth 176, the x value is 480+176+480 = 1136 before
			// conversion to world space.
			Vector3	pos						= UIManager.ScreenToWorldPoint( putPosX + (menuWidth + uiMGR.ImageWidth / 2), putPosY );
			animeRoot.transform.localPosition	= new Vector3( pos.x, pos.y, targetPos.z );

			UIAnimeRequestParamVector	param	= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPos2, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, param );
			break;
			
		case ANIME.SLIDE2R:	//左からスライドイン
			Vector3	posR					= UIManager.ScreenToWorldPoint( putPosX - (menuWidth + uiMGR.ImageWidth / 2), putPosY );
			animeRoot.transform.localPosition	= new Vector3( posR.x, posR.y, targetPos.z );

			UIAnimeRequestParamVector	paramR	= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPos2, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, paramR );
			break;
			
		case ANIME.SLIDE2U:	//下からスライドイン
			Vector3	pos2					= UIManager.ScreenToWorldPoint( putPosX, putPosY + (menuHeight + uiMGR.ImageHeight / 2) );
			animeRoot.transform.localPosition	= new Vector3( pos2.x, pos2.y, targetPos.z );

			UIAnimeRequestParamVector	param2	= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPos2, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, param2 );
			break;
			
		case ANIME.SLIDE2D:	//上からスライドイン
			Vector3	posD					= UIManager.ScreenToWorldPoint( putPosX, putPosY - (menuHeight + uiMGR.ImageHeight / 2) );
			animeRoot.transform.localPosition	= new Vector3( posD.x, posD.y, targetPos.z );

			UIAnimeRequestParamVector	paramD	= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPos2, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, paramD );
			break;
			
		case ANIME.SPREAD:	//拡大
			float			spreadRatio			= 100.0f;
			Vector3			targetScale			= animeRoot.transform.localScale;
			Vector3			targetScale2		= new Vector3( spreadRatio, spreadRatio, 1.0f );
			// The scale is divided by 100 and then animated to an absolute (100,100,1), not back
			// to the recorded default scale.
			animeRoot.transform.localScale		= new Vector3( targetScale.x / spreadRatio, targetScale.y / spreadRatio, targetScale.z );
			
			UIAnimeRequestParamVector	param3	= new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, animeTime, targetScale2, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, param3 );
			break;
			
		case ANIME.NONE:
		default:
			// With no animation, opening finishes synchronously.
			OpenAnimeEnd();
			break;
		}
	}

	// オープン時に1回だけ行われる処理
	protected virtual void OpenAnimeEnd() {
		// Runs once per open, either as the animation callback or directly for NONE.
		UIManager.SetEventNotification( true );

		menuState		= STATE.NORMAL;
	}

	// Updateが呼ばれているかのステートを返します
	public virtual RETCODE OnUpdate() {
		RETCODE	retcode = RETCODE.NORMAL;

		// Only CLOSE changes the result; every other state reports NORMAL.
		switch( menuState ) {
		case STATE.CLOSE:
			retcode		= RETCODE.CLOSE;
			break;
		}

		return retcode;
	}

	// すぐに閉じる時に使う
	public	virtual void DeactiveMenu() {
		// Snaps both roots back to their recorded transforms without animating and without
		// changing active flags.
		Transform		tmpTrans	= menuRoot.transform;
		tmpTrans.localPosition		= new Vector3( defPos.x, defPos.y, defPos.z );
		tmpTrans.localScale			= new Vector3( defScl.x, defScl.y, defScl.z );

		// ルートオブジェクトはあくまで当たり判定を抑止するための箱なので、アニメ用のクラスを用意します
		tmpTrans					= animeRoot.transform;
		tmpTrans.localPosition		= new Vector3( defPosAnime.x, defPosAnime.y, defPosAnime.z );
		tmpTrans.localScale			= new Vector3( defSclAnime.x, defSclAnime.y, defSclAnime.z );

		menuState					= STATE.DEACTIVE;
	}
	public	virtual void DeactiveAnime(bool bDeactiveState = false) {
		// Resets only animeRoot and changes the state only when asked.
		Transform	tmpTrans	= animeRoot.transform;
		tmpTrans.localPosition	= new Vector3( defPosAnime.x, defPosAnime.y, defPosAnime.z );
		tmpTrans.localScale		= new Vector3( defSclAnime.x, defSclAnime.y, defSclAnime.z );

		if (bDeactiveState) {
			menuState = STATE.DEACTIVE;
		}
	}

	// デフォルトのボタンを押した時に呼ばれる
	protected virtual void PushButton() {
		// Reuses the opening type, so a window that slid in from the right (SLIDE2L) slides out to
		// the left.
		OnClose( animeType, "CloseAnimeEnd" );
	}
	
	// ウィンドウを閉じる時の処理
	public virtual void OnClose( ANIME anime = ANIME.INVALID, string finishAnimeCallbackFunc = "CloseAnimeEnd" ) {
		menuState		= STATE.ANIME;

		UIManager		uiMGR		= UIManager.Instance;
		UIAnimeManager	animeMGR	= UIAnimeManager.Instance;

		WebViewManager	webMGR		= WebViewManager.Instance;
		// Any web view is ended before the close animation starts.
		webMGR.EndWebView();

		// INVALID keeps the type stored by OnOpen.
		if( anime != ANIME.INVALID ) {
			animeType	= anime;
		}

		UIManager.SetEventNotification( false );
		string	cbFunc				= finishAnimeCallbackFunc;
		
		//アニメタイプごとの処理
		switch( animeType ) {
		case ANIME.SLIDE2L:	//左へスライドアウト
			// Each slide-out targets the mirror of the matching slide-in start point.
			Vector3						targetPos		= UIManager.ScreenToWorldPoint( putPosX - (menuWidth + uiMGR.ImageWidth / 2), putPosY );
			UIAnimeRequestParamVector	param			= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPos, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, param );
			break;
			
		case ANIME.SLIDE2R:	//右へスライドアウト
			Vector3						targetPosR		= UIManager.ScreenToWorldPoint( putPosX + (menuWidth + uiMGR.ImageWidth / 2), putPosY );
			UIAnimeRequestParamVector	paramR			= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPosR, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, paramR );
			break;
			
		case ANIME.SLIDE2U:	//上へスライドアウト
			Vector3						targetPos2		= UIManager.ScreenToWorldPoint( putPosX, putPosY - (menuHeight + uiMGR.ImageHeight / 2) );
			UIAnimeRequestParamVector	param2			= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPos2, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, param2 );
			break;
			
		case ANIME.SLIDE2D:	//下へスライドアウト
			Vector3						targetPosD		= UIManager.ScreenToWorldPoint( putPosX, putPosY + (menuHeight + uiMGR.ImageHeight / 2) );
			UIAnimeRequestParamVector	paramD			= new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, targetPosD, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, paramD );
			break;
			
		case ANIME.SPREAD:	//縮小
			float						spreadRatio		= 100.0f;
			// Shrinks to 1/100 on x and y while leaving z at 1.
			Vector3						targetScale		= new Vector3( 1.0f / spreadRatio, 1.0f / spreadRatio, 1.0f );
			UIAnimeRequestParamVector	param3			= new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, animeTime, targetScale, this, cbFunc );
			animeMGR.RequestAnime( animeRoot, param3 );
			break;
			
		case ANIME.NONE:
		default:
			// With no animation, closing completes synchronously.
			CloseAnimeEnd();
			break;
		}
	}

	// 閉じるアニメ終了時の処理
	protected virtual void CloseAnimeEnd() {
		// After OnFinalize has cleared menuRoot, a late callback does nothing.
		if( menuRoot != null ) {
			menuRoot.SetActive( false );

			UIManager.SetEventNotification( true );

			menuState		= STATE.CLOSE;
		}
	}
	/// <summary>
	/// Alternative callback that hides only animeRoot and leaves the mask root active; it is
	/// selected by passing its name to OnClose.
	/// </summary>
	protected virtual void CloseAnimeEnd2() {
		animeRoot.SetActive( false );

		UIManager.SetEventNotification( true );

		menuState		= STATE.CLOSE;
	}
	
	// メニューを閉じて終了処理を開始する時に行う処理
	public virtual void OnFinalize() {
		//ウィンドウを閉じる処理の終了時に実行されます
		Destroy( menuRoot );
		// Cleared so that CloseAnimeEnd's null check skips any later call.
		menuRoot		= null;
	}
}
