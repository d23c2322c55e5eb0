/*
 * Supplies the shared scaffolding for these menus: helpers that build a back button, a title plate
 * and a capped new-arrival badge, plus the two-root layout that the open and close animations
 * move. DecidePutInfo creates menuRoot centred on the image, with animeRoot created against it,
 * and records their default transforms. OnOpen and OnClose set the state to ANIME and switch off
 * UI event notification. Each then either requests a slide or scale animation whose end callback
 * is named by string, or calls the end method at once. OpenAnimeEnd leaves the menu in NORMAL and
 * CloseAnimeEnd leaves it in CLOSE, which OnUpdate answers by calling DeactiveMenu to return it to
 * START.
 */
using UnityEngine;

/// <summary>
/// その他メニューのベースクラス
/// </summary>
public class OtherMenuUIBase : MenuBase
{
	/// <summary>
	/// CreateTitle reads the title values, while CreateBackBtn writes the same 0 and 96 as
	/// literals, so editing one does not change the other.
	/// </summary>
	private enum E_LAYOUT : int
	{
		/// <summary> 戻るボタンX </summary>
		BACK_BTN_X	= 0,
		/// <summary> 戻るボタンY </summary>
		BACK_BTN_Y	= 96,
		/// <summary> タイトル プレートX </summary>
		TITLE_PLATE_X	= 62,
		/// <summary> タイトル プレートY </summary>
		TITLE_PLATE_Y	= 99,
		/// <summary> タイトル 文字列X </summary>
		TITLE_STR_X	= 270,
		/// <summary> タイトル 文字列Y </summary>
		TITLE_STR_Y	= 124,
	}



	//========================================================================
	// メソッド
	//========================================================================

	//------------------------------------------------------------------------
	//------------------------------------------------------------------------
	// 共通部分

	/// <summary>
	/// 戻るボタンを作る
	/// </summary>
	public GameObject CreateBackBtn(string CallcackFunc, GameObject parentObj = null)
	{
		GameObject backBtn;
		// The button invokes the method named by CallcackFunc on this component's game object, so
		// the string must name a method on the subclass, such as OnClickedBackButton.
		UILayoutButton layButton = new UILayoutButton( UILayer.LAYER_FRONT, "com_btn_back", gameObject, CallcackFunc, 0, 96, E_SE.CMN_CHOICE );
		layButton.uiPivot = UIWidget.Pivot.TopLeft;
		UIAtlas commonAtlas =  AtlasManager.Instance.GetCommonAtlas();
		layButton.uiAtlas = commonAtlas;
		backBtn = UIManager.Instance.CreateButton( layButton );
		backBtn.name = "BackBtn";
		// ボタンを親子付けして指定位置に移動
		if( parentObj != null ) {
			UIManager.RelateParentChild( parentObj, backBtn, false );
		}
		return backBtn;
	}

	/// <summary>
	/// タイトル部分を作る
	/// </summary>
	public virtual GameObject CreateTitle(string strTitle, GameObject parentObj = null)
	{
		int plateX = (int)E_LAYOUT.TITLE_PLATE_X;
		int plateY = (int)E_LAYOUT.TITLE_PLATE_Y;
		// The plate comes from the common atlas, and the label is parented to the plate so both
		// move together when the plate is attached to parentObj.
		UILayoutSprite sprite = new UILayoutSprite( UILayer.LAYER_MIDDLE, "com_prt_title_base", plateX, plateY, false );
		sprite.uiPivot = UIWidget.Pivot.TopLeft;
		UIAtlas commonAtlas = AtlasManager.Instance.GetCommonAtlas();
		sprite.uiAtlas = commonAtlas;
		GameObject go = UIManager.Instance.CreateSprite( sprite );

		// Casts through int to short because POINTS16 takes shorts.
		POINTS16 point = new POINTS16( (short)((int)E_LAYOUT.TITLE_STR_X), (short)((int)E_LAYOUT.TITLE_STR_Y) );
		UILayoutLabel label = new UILayoutLabel( UILayer.LAYER_MIDDLE, strTitle, 32, point, UILabelEffect.OUTLINE );
		GameObject gl = UIManager.Instance.CreateLabel( label );
		UIManager.RelateParentChild( go, gl, false );

		// タイトルを指定位置に移動
		if( parentObj != null ) {
			UIManager.RelateParentChild( parentObj, go, false );
		}

		return go;
	}
	/// <summary>
	/// 新着アイコンを作る
	/// </summary>
	public GameObject CreateNewAlives(RECTS16 rect, int num)
	{
		int ALIVES_MAX = 99;
		// Counts above 99 show "99" followed by the PLUS app string at size 16, and others show
		// the plain number at size 24; 150 gives "99" plus the suffix, while 99 gives "99" at 24.
		string strNum = (ALIVES_MAX < num)
			? ALIVES_MAX.ToString()+GameString.GetAppString(GameString.AppString.PLUS)
			: num.ToString();
		int numSize = (ALIVES_MAX < num) ? 16 : 24;
		// Centre of rect: x 10 with w 40 gives 30, and y 20 with h 30 gives 35; sprite and label
		// both use it, and the label is then parented to the sprite.
		POINTS16 point = new POINTS16( (short)(rect.x + rect.w / 2), (short)(rect.y + rect.h / 2) );
		GameObject go = null;
		UILayoutSprite alivsSpr = new UILayoutSprite( UILayer.LAYER_FRONT, "com_mrk_icon_newarrivals", point.x, point.y, rect.w, rect.h, true );
		go = UIManager.Instance.CreateSprite( alivsSpr );
		UILayoutLabel label = new UILayoutLabel( UILayer.LAYER_FRONT, strNum, numSize, point.x, point.y, rect.w, rect.h );
		GameObject gl = UIManager.Instance.CreateLabel( label );
		gl.name = "num";
		UILabel lbl = gl.GetComponent<UILabel>();
		lbl.color = UIManager.Instance.defaultWhite;
		UIManager.RelateParentChild( go, gl, false );
		return go;
	}
    //------------------------------------------------------------------------
    protected override void DecidePutInfo( string rootName, UILayer lyr)
    {
        UIManager uiMan = UIManager.Instance;
	    // menuRoot sits at half the image size, so 640 by 960 gives (320, 480), with a 4 by 4
	    // size, and is stored in the shared field before animeRoot is created against it.
	    UILayoutBase menuLayout = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, uiMan.ImageWidth / 2, uiMan.ImageHeight / 2, 4, 4 );
		menuLayout.uiPivot = UIWidget.Pivot.Center;
        menuRoot = uiMan.CreateUIWidget(menuLayout);
        menuRoot.name = rootName;

		UILayoutBase animeLayout = new UILayoutBase( lyr, UIType.UI_SPRITE, UILayoutBase.ScaleType.SCALE_ROOT, 2, 2, 4, 4 );
		animeLayout.uiPivot = UIWidget.Pivot.Center;
		animeRoot = uiMan.CreateUIWidget( animeLayout, menuRoot );
		animeRoot.name = rootName + "AnimeRoot";
		// Runs last so both roots exist; a subclass that later moves menuRoot leaves these
		// recorded values unchanged.
		SetDefaultTransform();
    }

	/// <summary>
	/// デフォルトのTransform情報を記録する
	/// </summary>
	protected virtual void SetDefaultTransform()
	{
		Transform trans = menuRoot.transform;
		// Copies the position and scale of menuRoot into the base fields, and those of animeRoot
		// only when it exists.
		defPos = new Vector3( trans.localPosition.x, trans.localPosition.y, trans.localPosition.z );
		defScl = new Vector3( trans.localScale.x, trans.localScale.y, trans.localScale.z );

		if( animeRoot != null ) {
			Transform transAnime = animeRoot.transform;
			defPosAnime = new Vector3( transAnime.localPosition.x, transAnime.localPosition.y, transAnime.localPosition.z );
			defSclAnime = new Vector3( transAnime.localScale.x, transAnime.localScale.y, transAnime.localScale.z );
		}
	}

    //------------------------------------------------------------------------
    // メインメソッド
    //------------------------------------------------------------------------
	
	/// <summary>
	/// 作成直後の処理
	/// </summary>
	public override void OnCreate( string title, UILayer lyr = UILayer.LAYER_FRONT )
	{
		// Builds nothing and only logs an error, so a menu relying on the base version has no
		// roots.
		Debug.LogError("OtherMenuUIBase");
    }



	/// <summary>
	/// 削除するときの処理
	/// </summary>
	public override void DeactiveMenu()
	{
		// Only resets the state; the base version destroys no objects.
		menuState = STATE.START;
	}
    //------------------------------------------------------------------------
    /// <summary>
    /// 毎フレームの更新処理
    /// </summary>
    public MenuBase.RETCODE OnUpdate()
    {
        // Always returns START; on CLOSE it calls DeactiveMenu, so the state drops back to START
        // within the same call.
        MenuBase.RETCODE ret = MenuBase.RETCODE.START;
        switch( menuState ) {
        case STATE.CLOSE:
            DeactiveMenu();
            break;
        default:
            break;
        }
        return ret;
    }
    //------------------------------------------------------------------------
    //------------------------------------------------------------------------
    // アニメ関連
    //------------------------------------------------------------------------
    /// <summary>
	/// メニューを開くアニメの開始処理
    /// </summary>
	public virtual void OnOpen( ANIME anime = ANIME.START )
    {
		// Both roots are switched on before any offset is applied, and the type is kept so that
		// OnClose can reuse it when given INVALID.
		menuState = STATE.ANIME;
		menuRoot.SetActive( true );
		animeRoot.SetActive( true );
		animeType = anime;

		// This local shadows the defPos field, so the open target is wherever animeRoot sits now,
		// not the recorded default.
		Vector3 defPos = animeRoot.transform.localPosition;
        Vector3 newPos = new Vector3(defPos.x, defPos.y, defPos.z);
		UIManager uiMan = UIManager.Instance;
		UIAnimeManager animeMan = UIAnimeManager.Instance;
		// Input events stay off until OpenAnimeEnd runs.
		UIManager.SetEventNotification( false );
        // Must match the OpenAnimeEnd method name, because the animation manager is handed this
        // component together with the name.
        string finishAnimeCallbackFunc = "OpenAnimeEnd";

		switch( animeType ) {
        case ANIME.SLIDE2L: {
            // SLIDE2L starts animeRoot one menu width plus half the image width to the larger-X
            // side of putPosX and animates it back to the captured position; the other slides
            // offset along their own axis and sign in the same way.
            Vector3 vecBS = UIManager.ScreenToWorldPoint( putPosX + (menuWidth + uiMan.ImageWidth / 2), putPosY );
            animeRoot.transform.localPosition = new Vector3( vecBS.x, vecBS.y, defPos.z );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc  );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
        case ANIME.SLIDE2R: {
            Vector3 vecBS = UIManager.ScreenToWorldPoint( putPosX - (menuWidth + uiMan.ImageWidth / 2), putPosY );
            animeRoot.transform.localPosition = new Vector3( vecBS.x, vecBS.y, defPos.z );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
        case ANIME.SLIDE2U: {
            Vector3 vecBS = UIManager.ScreenToWorldPoint( putPosX, putPosY + (menuHeight + uiMan.ImageHeight / 2) );
            animeRoot.transform.localPosition = new Vector3( vecBS.x, vecBS.y, defPos.z );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
        case ANIME.SLIDE2D: {
            Vector3 vecBS = UIManager.ScreenToWorldPoint( putPosX, putPosY - (menuHeight + uiMan.ImageHeight / 2) );
            animeRoot.transform.localPosition = new Vector3( vecBS.x, vecBS.y, defPos.z );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
		case ANIME.SPREAD: {
		
			float	wRatio = 100;
			Vector3	defScl	= animeRoot.transform.localScale;
			Vector3	newScl	= new Vector3( wRatio, wRatio, 1.0f );
			// SPREAD divides the current scale by 100, so a scale of 1 starts at 0.01, then
			// requests a scale animation toward (100, 100, 1).
			animeRoot.transform.localScale = new Vector3( defScl.x / wRatio, defScl.y / wRatio, defScl.z );
			UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, animeTime, newScl, this, finishAnimeCallbackFunc );
			animeMan.RequestAnime( animeRoot, paramBS );
			break;
		}
		case ANIME.START:
		default:
			// START and any unlisted type end at once, so the state is NORMAL before OnOpen
			// returns.
			OpenAnimeEnd();
			break;
		}
    }
    //------------------------------------------------------------------------
    /// <summary>
	/// オープンアニメ終了時のコールバック
    /// </summary>
	protected virtual void OpenAnimeEnd()
	{
		UIManager.SetEventNotification( true );
		menuState = STATE.NORMAL;
	}

    //------------------------------------------------------------------------

    //------------------------------------------------------------------------
    /// <summary>
    /// 閉じる
    /// </summary>
	/// <param name="anime">アニメーション情報の指定 INVALIDは初期化した情報を使用</param>
	/// <param name="finishAnimeCallbackFunc">アニメーション終了コールバック</param>
	public virtual void OnClose( ANIME anime = ANIME.INVALID, string finishAnimeCallbackFunc = "CloseAnimeEnd")
	{
		menuState = STATE.ANIME;
		UIManager uiMan = UIManager.Instance;
		UIAnimeManager animeMan = UIAnimeManager.Instance;
		WebViewManager webMan = WebViewManager.Instance;

		// Any open web view is ended before the close starts, whatever the animation type.
		webMan.EndWebView();

		// INVALID keeps the type OnOpen stored, so a menu opened with SLIDE2L also closes with
		// SLIDE2L unless told otherwise.
		if( anime != ANIME.INVALID ) {	// 指定無しの場合は初期化時の値を使用
			animeType = anime;
		}

        UIManager.SetEventNotification(false);
        switch ( animeType ) {
        case ANIME.SLIDE2L: {
            // Closing targets the side opposite to where the matching open started: SLIDE2L opened
            // from the larger-X side and leaves toward the smaller one.
            Vector3 newPos = UIManager.ScreenToWorldPoint( putPosX - (menuWidth + uiMan.ImageWidth / 2), putPosY );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
        case ANIME.SLIDE2R: {
            Vector3 newPos = UIManager.ScreenToWorldPoint( putPosX + (menuWidth + uiMan.ImageWidth / 2), putPosY );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
        case ANIME.SLIDE2U: {
            Vector3 newPos = UIManager.ScreenToWorldPoint( putPosX, putPosY - (menuHeight + uiMan.ImageHeight / 2) );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
        case ANIME.SLIDE2D: {
            Vector3 newPos = UIManager.ScreenToWorldPoint( putPosX, putPosY + (menuHeight + uiMan.ImageHeight / 2) );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_POSITION_3D, animeTime, newPos, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            }
            break;
        case ANIME.SPREAD: {
            float wRatio = 100;
            // SPREAD shrinks toward an absolute scale of (0.01, 0.01, 1), not one relative to the
            // current scale.
            Vector3 vecBS = new Vector3( (1.0f/wRatio), (1.0f/wRatio), 1.0f  );
            UIAnimeRequestParamVector paramBS = new UIAnimeRequestParamVector( UIAnimeType.UAT_SCALE, animeTime, vecBS, this, finishAnimeCallbackFunc );
            animeMan.RequestAnime( animeRoot, paramBS );
            break;
        }
		case ANIME.START:
		default:
			// With START, which OnOpen uses by default, closing skips animation and reaches
			// CloseAnimeEnd, or a subclass override of it, within this same call.
			CloseAnimeEnd();
			break;
		}


	}
	/// <summary>
	/// メニューを閉じるアニメの終わりのコールバック
	/// </summary>
	protected virtual void CloseAnimeEnd()
	{
		// Hides the menu through menuRoot, while animeRoot is left active.
		menuRoot.SetActive( false );
		animeRoot.SetActive( true );

		// アニメが終わったら戻す
		UIManager.SetEventNotification( true );

		// CLOSE is the state that the base OnUpdate watches for before calling DeactiveMenu.
		menuState = STATE.CLOSE;
	}
}
