/*
 * Plays a tap-driven prologue. PrologueManager builds a full-screen base sprite, fire and page
 * components, six background pictures and a blinking cursor, then steps through five pages from an
 * externally called OnUpdate. KeyFrameSpriteBase moves one sprite through a keyframe list by
 * asking UIAnimeManager for alpha and screen-position tweens whenever elapsed time passes the
 * current keyframe. The page state runs from BEFORE_PAGE through PAGE_1 to PAGE_5 and on to
 * AFTER_PAGE. A tap either skips the current page's animation or moves to the next page, and
 * backgrounds fade in and out as pages change. Awake must run before Init, and Init before
 * OnUpdate, because each reads what the previous one set up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キーフレームスプライト 基底クラス
/// </summary>
public class KeyFrameSpriteBase
{
    /// <summary>
    /// Reference Time.time that keyframe times are measured from; it stays 0 until StartAnime, and
    /// skipAnime resets it to 0, so the elapsed time then equals Time.time itself.
    /// </summary>
    private float startTime;

    private List<PrologueKeyFrame> keyFrames;

	private UILayoutSprite lytSpr;
	private GameObject objSpr;

    /// <summary>
    /// Index of the keyframe the sprite is heading away from; Update advances it by one per call,
    /// and keyCount caches the list length for the end checks.
    /// </summary>
    private int index;
    private int keyCount;
    #region 初期化メソッド

    /// <summary>
    /// コンストラクタ
    /// 初期化
    /// </summary>
	public KeyFrameSpriteBase(List<PrologueKeyFrame> kfList, string sprName, int width, int height)
    {
        // 各フレームを登録する
        keyFrames = kfList;

		// The sprite starts at the first keyframe's position and alpha, so keyframe 0 is the
		// resting pose and the list needs at least one entry.
		lytSpr = new UILayoutSprite(UILayer.LAYER_FRONT, sprName, (int)keyFrames[0]._pos.x, (int)keyFrames[0]._pos.y, width, height, false);
		lytSpr.uiPivot = UIWidget.Pivot.TopLeft;
		objSpr = UIManager.Instance.CreateSprite(lytSpr);
		UISprite sprComp = objSpr.GetComponent<UISprite>();
		sprComp.alpha = keyFrames[0]._alpha;

        keyCount = kfList.Count;
    }

    /// <summary>
    /// ページめくり時、アニメーション全スキップ
    /// </summary>
    public void skipAnime()
    {
        startTime = 0;
		
		// Replays every remaining transition from the current index and forces each tween to its
		// end with tweenFactor = 1, so the sprite lands on the last keyframe at once; i > 0 skips
		// the first frame, which has no predecessor to tween from.
		for (int i=index; i<keyCount; i++){
			if (i > 0) {
				UpdateKeyFrameAnimation (keyFrames[i-1], keyFrames[i]);

				UITweener tweenAnime = objSpr.GetComponent<UITweener> ();
				if (tweenAnime != null) {
					tweenAnime.tweenFactor = 1;
				}
			}
		}
        // Pinning index to the last keyframe makes isEnd true and stops Update from starting any
        // more transitions.
        index = keyCount - 1;
    }
    #endregion

    #region ページめくりインわらわら君アニメーションメソッド

    /// <summary>
    /// True once index reaches the last keyframe; a one-frame list is already finished after
    /// construction (0 &gt;= 1 - 1).
    /// </summary>
    public bool isEnd()
    {
        return (index >= keyCount - 1);
    }
    #endregion

    #region ページめくりアウトわらわら君アニメーションメソッド

    /// <summary>
    /// アニメーションの再設定
    /// 座標をリセットします
    /// </summary>
    private void ResetAnimation()
    {
        // 座標を初期化する
        objSpr.transform.localPosition = UIManager.ScreenToWorldPoint(new Vector3(keyFrames[0]._pos.x, keyFrames[0]._pos.y, 0));
        
        // アルファ値初期化
        UISprite sprComp = objSpr.GetComponent<UISprite>();
        sprComp.alpha = keyFrames[0]._alpha;
    }

    /// <summary>
    /// アニメーションの更新
    /// </summary>
    private void UpdateKeyFrameAnimation(PrologueKeyFrame beforeFrame, PrologueKeyFrame afterFrame)
    {
        // Tween length is the gap between the two keyframe times minus 0.01 s, e.g. times 1.0 and
        // 1.5 give 0.49 s, so the tween aims to finish slightly before the next keyframe is due.
        float keyFrameTime = afterFrame._time - beforeFrame._time - 0.01f;

        // Only properties that differ between the two frames get a tween, so a keyframe that only
        // moves the sprite leaves its alpha alone.
        if (beforeFrame._alpha != afterFrame._alpha)
        {   // αアニメ再生
            UIAnimeRequestParamFloat animeRequestAlpha = new UIAnimeRequestParamFloat(
                                                                UIAnimeType.UAT_ALPHA,
                                                                keyFrameTime,
                                                                afterFrame._alpha);
            UIAnimeManager.Instance.RequestAnime(objSpr, animeRequestAlpha);
        }

        if (beforeFrame._pos != afterFrame._pos)
        {   // 位置アニメ再生
			UIAnimeRequestParamVector2D animeRequestPosition = new UIAnimeRequestParamVector2D(
																UIAnimeType.UAT_POSITION_SCREEN,
																keyFrameTime,
																afterFrame._pos);
			UIAnimeManager.Instance.RequestAnime(objSpr, animeRequestPosition);
        }   

    }

    #endregion

    /// <summary>
    /// Starts at most one transition per call. Example with times 0, 1, 2 and startTime 10: at
    /// Time.time 10, frame 0 is due, so the 0→1 tween starts and index becomes 1. At 11, the 1→2
    /// tween starts and index becomes 2, after which nothing more happens.
    /// </summary>
    public void Update()
    {
        // 開始から何秒か
        float currentFrameTime = Time.time - startTime;

        // 現在時刻から、
        // 今再生してるアニメ終わったか
        if (keyFrames[index]._time <= currentFrameTime)
        {
            // The last keyframe has no successor, so reaching it ends the sequence rather than
            // indexing past the list.
            if (index < keyCount - 1)
            {
			// まだコマが残っている

                UpdateKeyFrameAnimation(keyFrames[index], keyFrames[index + 1]);

                // 次のアニメ登録
                index++;
            }
        } 
    }
    #region public

    public void StartAnime(float _startTime)
    {
        startTime = _startTime;
    }
	
	public void FinishAnime(){
		// Fades the sprite to alpha 0 over the duration of 10 frames, whatever keyframe it is on.
		float keyFrameTime = PrologueKeyFrame.frame_to_duration(10);
		
        UIAnimeRequestParamFloat animeRequestAlpha = new UIAnimeRequestParamFloat(
                                                                UIAnimeType.UAT_ALPHA,
                                                                keyFrameTime,
                                                                0);
        UIAnimeManager.Instance.RequestAnime(objSpr, animeRequestAlpha);
	}
    #endregion

}


/// <summary>
/// プロロ―グクラス
/// </summary>
public class PrologueManager : MonoBehaviour
{
    /// <summary>
    /// ページ状態
    /// </summary>
    private enum PageState
    {
        BEFORE_PAGE = 0,        // ページ開始待機

        /// <summary>
        /// PAGE_START is an alias of PAGE_1, and PAGE_END is an alias of PAGE_5. The page array
        /// index is always the state value minus 1.
        /// </summary>
        PAGE_START =1,
        PAGE_1 = 1,             // ページ1
        PAGE_2 = 2,             // ページ2 
        PAGE_3 = 3,             // ページ3
        PAGE_4 = 4,             // ページ4
        PAGE_5 = 5,             // ページ5
        PAGE_END = 5,

		/// <summary>
		/// Takes the value 6 implicitly, following PAGE_END = 5.
		/// </summary>
		AFTER_PAGE,             // ページ終了後
		
        PAGE_STATE_NUM = 7,     // ページ状態個数

        INVALID_PAGE = -1,      // 無効状態
    }

    /// <summary>
    /// 炎数
    /// </summary>
    private const int fireNum = 6;

    /// <summary>
    /// ページ数
    /// </summary>
    private const int pageNum = (int)PrologueManager.PageState.PAGE_5;

    /// <summary>
    /// 背景数
    /// </summary>
    private const int BGnum = 6;
	
	
    /// <summary>
    /// ページ開始待機時間
    /// </summary>
    private const float waitBeforePage = 0.8f;


    /// <summary>
    /// キーウェイトの基本座標( X )
    /// </summary>
    private const int keyWaitBasePosX = 430;

    /// <summary>
    /// キーウェイトの基本座標( Y )
    /// </summary>
	private const int keyWaitBasePosY = 334;//420大きくしすぎると下画面と被って表示される

    /// <summary>
    /// キーウェイトのインターバル( Y )
    /// </summary>
    private const int keyWaitIntervalY = 44;

    /// <summary>
    /// イントロが終了しているか
    /// </summary>
    private bool isFinishIntroduction = false;

    /// <summary>
    /// ページアニメ開始時刻
    /// </summary>
    private float startTime = 0.0f;

    /// <summary>
    /// Full-screen rearmost sprite created in Init; it is the only object OnFinalize destroys.
    /// </summary>
    private UISprite bgBaseSprite = null;

    private GameObject objKeyWait = null;

    /// <summary>
    /// Cursor screen position, recomputed on every ProcessKeyWait; the initial (0, 0) only feeds
    /// sprite creation in Init.
    /// </summary>
    private POINTS16 ptKeyWait = new POINTS16(0, 0);

    /// <summary>
    /// ページ状態
    /// </summary>
    private PageState pageState = PageState.INVALID_PAGE;
	
	private PrologueFire[] fire;
    private ProloguePage[] page;
    private GameObject[] BGSpr;

    void Awake()
    {
        // Adds six PrologueFire and five ProloguePage components to this GameObject so that Init
        // can fill them.
        SoundManager.Instance.PlayBGM(E_BGM.TALK_EVENT);
		
        #region Create炎用コンポーネント

        fire = new PrologueFire[fireNum];
        for (int i = 0; i < fireNum; i++)
        {
            fire[i] = gameObject.AddComponent<PrologueFire>();
        }
        #endregion
		
        #region Createページ用コンポーネント

        page = new ProloguePage[pageNum];
        for (int i = 0; i < pageNum; i++)
        {
            page[i] = gameObject.AddComponent<ProloguePage>();
        }
		
        #endregion
    }
	
	
    #region 現在のページでのオブジェクト生成, 更新メソッド
    /// <summary>
    /// 全ての炎を生成するメソッド
    /// </summary>
    private void CreateFires()
    {
        for (int i = 0; i < fireNum; i++)
        {
            List<PrologueKeyFrame> fireKeyFrames = PrologueFire.CreateFireList(i);
            fire[i].Create(fireKeyFrames);
        }
    }

    #region 各ページを生成するメソッド
    /// <summary>
    /// 全てのページを生成するメソッド
    /// </summary>
    private void CreatePages()
    {
        for (int i = 0; i < pageNum; i++)
        {
            // Each page gets its index and StartBGFadeOut as a callback; that method reads
            // pageState at the moment it is invoked, not when it is passed.
            ProloguePage.CreatePage(ref page[i], i, StartBGFadeOut);
        }

    }

    /// <summary>
    /// ページ更新
    /// </summary>
    private void UpdatePages()
    {
        foreach (ProloguePage prologuePage in page)
        {
            if (prologuePage != null)
            {
                prologuePage.UpdatePage(); 
            }
        }
    }
    #endregion

    #endregion

    #region Actionメソッド

    /// <summary>
    /// 初期化メソッド
    /// </summary>
    public void Init()
    {
        UIManager man = UIManager.Instance;

		// Sized to the UIManager image dimensions with a top-left pivot at (0, 0), so it covers
		// the whole layout behind everything else.
		UILayoutSprite lytSpr = new UILayoutSprite(UILayer.LAYER_REARMOST, "tut_bg_intro", 0, 0, man.ImageWidth, man.ImageHeight);
		lytSpr.uiPivot = UIWidget.Pivot.TopLeft;
		GameObject sprObj = man.CreateSprite(lytSpr);
		bgBaseSprite = sprObj.GetComponent<UISprite>();

        #region キーフレームアニメーション準備

        CreateFires();
        CreatePages();
		CreateBG();

        #endregion
        #region 次ページキー待ち準備
        
		UILayoutSprite lytWait = new UILayoutSprite(UILayer.LAYER_FOREFRONT, "com_prt_messagecursor", ptKeyWait, true);
		lytWait.uiPivot = UIWidget.Pivot.TopLeft;
		lytWait.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		objKeyWait = UIManager.Instance.CreateSprite(lytWait);
		// The cursor stays hidden until ProcessKeyWait finds the current page finished.
		objKeyWait.SetActive(false);

        #endregion

        // BEFORE_PAGE plus this timestamp start the 0.8 s wait, after which OnUpdate advances to
        // page 1 unless a tap comes first.
        pageState = PageState.BEFORE_PAGE;
        startTime = Time.time;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void OnFinalize()
    {
        GameObject.Destroy(bgBaseSprite.gameObject);
    }

    /// <summary>
    /// イントロ終了検知
    /// </summary>
    public bool IsFinishIntroduction()
    {
        return isFinishIntroduction;
    }
    #endregion
	
	#region 背景専用Method
	
	private void CreateBG(){
		BGSpr = new GameObject[BGnum];
		
		// Names and rectangles pair by index; each rectangle gives x, y, width and height in
		// layout pixels from a top-left pivot. Every picture starts at alpha 0 and only fades in
		// through StartBGFadeIn.
		string[] sprName = {"tut_prt_bgpic0", "tut_prt_bgpic1", "tut_prt_bgpic2", "tut_prt_bgpic3", "tut_prt_bgpic4", "tut_prt_bgpic5"};
		RECTS16[] posSize = {
			new RECTS16(50, 214, 440, 532),// ランスー
			new RECTS16(50, 614, 308, 328),// 別の世界ヒューーン
			new RECTS16(264, 459, 224, 236),// 魔王城ジャーン
			new RECTS16(50, 334, 244, 208),// リトフェルド
			new RECTS16(200, 138, 288, 196),// そうとも遠い時代に〜
			new RECTS16(50, 206, 440, 960)// 圧制者の侵略を前に ・・・
			};
		//透明(alpha = 0)にしてアニメで変更させる
		
		for (int i=0; i<BGnum; i++){
			UILayoutSprite lytSpr = new UILayoutSprite(UILayer.LAYER_MIDDLE, sprName[i], (int)posSize[i].x, (int)posSize[i].y, (int)posSize[i].w, (int)posSize[i].h);
			lytSpr.uiPivot = UIWidget.Pivot.TopLeft;
			BGSpr[i] = UIManager.Instance.CreateSprite(lytSpr);
			
			UISprite sprComp = BGSpr[i].GetComponent<UISprite>();
			sprComp.alpha = 0;
		}
	}
	
	private void StartBGFadeOut(){
		float alphaTime = 0.0f;
		
        float alphaKeyFrameTime = PrologueKeyFrame.frame_to_duration(10);
		
        UIAnimeRequestParam animeRequestAlpha = new UIAnimeRequestParamFloat(
                                                                UIAnimeType.UAT_ALPHA,
                                                                alphaKeyFrameTime,
                                                                alphaTime);
		
		// Keyed on the state minus one, so it reacts to the page before the current one. At PAGE_2
		// it fades picture 0, at PAGE_4 pictures 1–4, and at AFTER_PAGE (6 - 1 = PAGE_5) picture
		// 5, each to alpha 0 over 10 frames.
		switch(pageState - 1){
		case PageState.PAGE_START:
            UIAnimeManager.Instance.RequestAnime(BGSpr[0], animeRequestAlpha);
            break;
		case PageState.PAGE_3:
            UIAnimeManager.Instance.RequestAnime(BGSpr[1], animeRequestAlpha);
            UIAnimeManager.Instance.RequestAnime(BGSpr[2], animeRequestAlpha);
            UIAnimeManager.Instance.RequestAnime(BGSpr[3], animeRequestAlpha);
            UIAnimeManager.Instance.RequestAnime(BGSpr[4], animeRequestAlpha);
			break;
		case PageState.PAGE_5:
            UIAnimeManager.Instance.RequestAnime(BGSpr[5], animeRequestAlpha);
            break;
		default:
			break;
		}
	}
	
	private void StartBGFadeIn(){
		float alphaTime = 1.0f;
		
        float alphaKeyFrameTime = PrologueKeyFrame.frame_to_duration(120);
		
        UIAnimeRequestParam animeRequestAlpha = new UIAnimeRequestParamFloat(
                                                                UIAnimeType.UAT_ALPHA,
                                                                alphaKeyFrameTime,
                                                                alphaTime);
		
		// Mirrors StartBGFadeOut one page earlier: PAGE_1 brings in picture 0, PAGE_2 pictures
		// 1–4, and PAGE_4 picture 5, each fading to full alpha over 120 frames.
		switch(pageState){
		case PageState.PAGE_START:
            UIAnimeManager.Instance.RequestAnime(BGSpr[0], animeRequestAlpha);
            break;
		case PageState.PAGE_2:
            UIAnimeManager.Instance.RequestAnime(BGSpr[1], animeRequestAlpha);
            UIAnimeManager.Instance.RequestAnime(BGSpr[2], animeRequestAlpha);
            UIAnimeManager.Instance.RequestAnime(BGSpr[3], animeRequestAlpha);
            UIAnimeManager.Instance.RequestAnime(BGSpr[4], animeRequestAlpha);
			break;
		case PageState.PAGE_4:
            UIAnimeManager.Instance.RequestAnime(BGSpr[5], animeRequestAlpha);
            break;
		default:
			break;
		}
	}
	
	#endregion
	
	
    /// <summary>
    /// PageStateをインクリメント
    /// </summary>
    private void NextPage()
    {
		// AFTER_PAGE is terminal, so taps there do nothing more.
		if(pageState >= PageState.AFTER_PAGE){ return; }
		
		// Array index of the page being left. From BEFORE_PAGE it is -1, so there is nothing to
		// finish. Example: from PAGE_2 it is 1, page[1] finishes, the state becomes PAGE_3 and
		// page[2] starts.
		int prevMapImg = (int)pageState - 1;
		
		pageState++;
		if(prevMapImg >= 0){ page[prevMapImg].FinishPageAnime(); }
		// Passing PAGE_5 finishes page 5 and moves the state to AFTER_PAGE without starting a
		// page, and the next OnUpdate without a tap sets isFinishIntroduction.
		if(pageState <= PageState.PAGE_5){
			page[prevMapImg + 1].StartPageAnime();
			
			StartBGFadeIn();
		}
    }

    private void ManagePage()
    {
        // Converts the state to an array index; the guard below only reads it for PAGE_1 and later
        // states, and the only caller passes PAGE_1 to PAGE_5.
        int _pageState = (int)pageState - 1;
		
		if(PageState.PAGE_START <= pageState){
            page[_pageState].UpdatePage();
        }
    }

    /// <summary>
    /// 指定されたインデックスの更新メソッドを呼ぶ関数(GameObject.MonoBehaviourのUpdate関数偽物)
    /// </summary>
    public void OnUpdate()
    {
        // Runs before input handling, so the cursor reflects the state from before this frame's
        // tap.
        ProcessKeyWait();
		
        if (Input.GetMouseButtonDown(0))
        {
			int _pageState = (int)pageState - 1;
			
	        SoundManager.Instance.PlaySE( E_SE.CMN_CHOICE, 0.5f );
			
            // A tap on an unfinished page skips its animation, and any other tap advances,
            // including one in BEFORE_PAGE that cuts the initial wait short. The range checks
            // short-circuit before page[_pageState] could be read at -1 or 5.
            if (PageState.PAGE_START <= pageState && pageState <= PageState.PAGE_END && page[_pageState].isEnd() == false){

				page[_pageState].SkipPageAnime();
			}
			
			else{
				// 次のページへ
				NextPage();
			}
		}
		
		else{
			// Time-driven progress only runs on frames without a tap.
			switch (pageState){
			case PageState.BEFORE_PAGE:
				// 回数ベースの時間チェック
				if (Time.time - startTime >= waitBeforePage){
					NextPage();
				}
				break;
			case PageState.PAGE_START:
			case PageState.PAGE_2:
			case PageState.PAGE_3:
			case PageState.PAGE_4:
			case PageState.PAGE_5:
				ManagePage();
				break;
			case PageState.AFTER_PAGE:
				// Set only on a frame without a tap; a tap in AFTER_PAGE just reaches NextPage's
				// early return.
				isFinishIntroduction = true;
				break;
			default:
				break;
			}
		}

    }
    #region キーウェイト表示関係

    /// <summary>
    /// キーウェイト管理
    /// </summary>
    private void ProcessKeyWait()
    {
        if (null == objKeyWait)
        {
            return;
        }

        int _pageState = (int)pageState - 1;
		
        // Outside page states the cursor is neither moved nor toggled, so it keeps its last
        // position and visibility.
        if (_pageState < 0 || pageNum <= _pageState)
        {
            return;
        }

        // Row offset for each page; PAGE_1 gives y = 334 + 7 × 44 = 642.
        int y = 0;
        switch (pageState)
        {
            case PageState.PAGE_START:
                y = 7;
                break;

            case PageState.PAGE_2:
                y = 6;
                break;

            case PageState.PAGE_3:
                y = 5;
                break;

            case PageState.PAGE_4:
                y = 5;
                break;

            case PageState.PAGE_5:
                y = 4;
                break;
        }

        ptKeyWait.x = keyWaitBasePosX;
        ptKeyWait.y = (short)(keyWaitBasePosY + y * keyWaitIntervalY);

        //点滅
        Vector3 setPos = UIManager.ScreenToWorldPoint(ptKeyWait.x, ptKeyWait.y);
        // PingPong adds an offset that climbs from 0 to 10 and back, with a 0.8 s period at speed
        // 25, which makes the cursor bob.
        setPos.y += Mathf.PingPong(Time.time * 25.0f, 10.0f);
        // Keeps the sprite's existing depth, because the converted point's z is replaced.
        setPos.z = objKeyWait.transform.localPosition.z;
        objKeyWait.transform.localPosition = setPos;
        
        // The cursor appears only once the current page's animation has reached its end, either
        // naturally or through a skip.
        if (page[_pageState].isEnd() == true)
        {
            objKeyWait.SetActive(true);
        }
        else
        {
            objKeyWait.SetActive(false);
        }
    }

    #endregion
}
