/*
 * Builds and plays a scroll-style encounter banner on the front UI layer. Init creates a rotated
 * root holding a horizontally filled still image, a narrow roller sprite and two ink sprites, then
 * leaves the root inactive. RequestEff starts a play by recording the start time and launching
 * RequestEffImpl. From then on, Update drives the opening, the ink fade and the ink motion from
 * the elapsed time, while the coroutine places the roller and waits. Once 0.75 s have passed,
 * Update raises isEnableStartMakimonoSpread, which lets the coroutine enlarge the root, hide the
 * roller and fade everything out. FinishAnime then clears IsPlayingAnime and deactivates the root.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ボス遭遇エフェクト
/// </summary>
public class BossEncountEffect : MonoBehaviour
{
	/// <summary>
	/// 静止画の回転角度
	/// </summary>
	private float stillRotate = 10.0f;

	/// <summary>
	/// 巻物テクスチャのスケール
	/// </summary>
	private float makimonoScale = 1.1f;

	/// <summary>
	/// 墨テクスチャのアニメーション開始時間
	/// </summary>
	private float sumiStartTime = 0.4166667f;

	/// <summary>
	/// 墨テクスチャのアニメーション終了時間
	/// </summary>
	private float sumiEndTime = 0.75f;

	/// <summary>
	/// 墨テクスチャのアニメーション時間
	/// </summary>
	private float sumiAlphaAnimeTime = 0.16666667f;

	/// <summary>
	/// 開きアニメーション時間
	/// </summary>
	private const float openAnimeTime	=	0.25f;

	/// <summary>
	/// Set by RequestEff and cleared only by FinishAnime, so it blocks new requests for the whole
	/// play, fade-out included, and gates all of Update.
	/// </summary>
	private bool isPlayingAnime			=	false;
	/// <summary>
	/// アニメーション中
	/// </summary>
	public bool IsPlayingAnime
	{
		get{ return isPlayingAnime; }
	}

	/// <summary>
	/// バトルUIマネージャー
	/// </summary>
	private BattleUIManager	btlUIMgr	=	null;

	// エフェクトスプライト画像
	private AnimationObject				effSprite			=	null;			//	エフェクトマスター
	private AnimationObject				makimono			=	null;			//	巻物
	private UISprite					makimonoSprite		=	null;			//	巻物
	private GameObject					effRootObj			=	null;
	/// <summary>
	/// Time.time when RequestEff accepted the play; Update measures every phase from it.
	/// </summary>
	private float						startTime			=	0.0f;
	/// <summary>
	/// Screen x the roller starts from, set in RequestEffImpl to the still width plus
	/// makimonoDefPosX (619 + 35 = 654 at scale 1.1). StartCoroutine runs the coroutine up to its
	/// first yield, so the value is set before Update first reads it.
	/// </summary>
	private int							makimonoStartPosX		=	0;
	/// <summary>
	/// Screen position the roller rests at once open: x = 16 + 38/2 = 35 and y = 59 + 387/2 = 252
	/// at scale 1.1.
	/// </summary>
	private int							makimonoDefPosX			=	0;
	private int							makimonoDefPosY			=	0;

	private UISprite					sumiSpriteL				=	null;
	private UISprite					sumiSpriteR				=	null;
	private bool						isStartSumiTransAnime	=	false;			//	墨のアニメが始まったかどうか
	/// <summary>
	/// Raised by Update after sumiEndTime; RequestEffImpl polls it each frame before enlarging the
	/// banner.
	/// </summary>
	private bool						isEnableStartMakimonoSpread	=	false;

	/// <summary>
	/// 終了処理
	/// </summary>
	public void	OnFinalize()
	{
		// effRootObj is parented beside the still sprite, not under this component, and OnDestroy
		// only drops the reference, so this call is what removes the root and its child sprites.
		if(effRootObj != null)
		{
			Destroy(effRootObj);
		}
	}

	/// <summary>
	/// Must run before RequestEff, since every sprite, AnimationObject and rest position used later
	/// is created here.
	/// </summary>
	public void	Init( EnemyList eneList, BattleUIManager uiBtlMgr )
	{
		UIManager uiMgr = UIManager.Instance;
		effRootObj = new GameObject				( "EncountEffRoot"					);
		btlUIMgr = uiBtlMgr;
		string stillName = string.Empty;
		UIAtlas atlas = null;
		// Bosses take the still image name and atlas from the battle UI manager's boss atlas;
		// other encounters use a fixed sprite from the scene atlas.
		if( eneList.isBoss )
		{
			BossAtlas bossAtlas = btlUIMgr.bossAtlas;
			stillName	= bossAtlas.EncountStillName;
			atlas		= bossAtlas.uiAtlas;
		}else{
			stillName	= "btl_prt_lastbatlle";
			atlas		= UIManager.Instance.UISceneAtlas;
		}

		// The still is sized from a 563x352 base times makimonoScale, truncated to 619x387 at 1.1;
		// the layout position is its centre, 13 + 309 = 322 and 59 + 193 = 252.
		int makiWidth = (int)(563 * makimonoScale);
		int makiHeight = (int)(352 * makimonoScale);
		UILayer lyr = UILayer.LAYER_FRONT;
		int makiPosX = 13 + makiWidth/2;
		int makiPosY = 59 + makiHeight/2;
		UILayoutSprite makimonoLayoutSprite = new UILayoutSprite
		(
			lyr,
			stillName,
			makiPosX,
			makiPosY,
			makiWidth,
			makiHeight,
			false
		);

		makimonoLayoutSprite.uiAtlas = atlas;
		makimonoLayoutSprite.uiPivot = UIWidget.Pivot.Center;

		// Created as a Filled sprite so fillAmount can reveal it. The root first takes the
		// sprite's parent, so moving the sprite under the root keeps it in the same UI tree.
		GameObject obj = uiMgr.CreateSprite					( makimonoLayoutSprite, null, UISprite.Type.Filled	);
		effRootObj.transform.parent							= obj.transform.parent;
		effRootObj.transform.localPosition					= Vector3.zero;
		effRootObj.transform.localScale						= Vector3.one;
		UIPanel panelEffect									= effRootObj.GetComponent<UIPanel>();
		makimonoSprite										= obj.GetComponent<UISprite>();
		// An inverted horizontal fill starting at 0 keeps the still hidden until Update raises
		// fillAmount.
		makimonoSprite.fillDirection						= UISprite.FillDirection.Horizontal;
		makimonoSprite.invert								= true;
		makimonoSprite.fillAmount							= 0.0f;
		UIManager.RelateParentChild							( effRootObj, obj, false			);
		int spaceWidth = (int)(35 * makimonoScale);
		makimonoDefPosX = 16 + spaceWidth/2;
		makimonoDefPosY = 59 + makiHeight/2;
		UILayoutSprite lytSprite = new UILayoutSprite
		(
			lyr,
			"btl_prt_lastbatlle_makimono",
			makimonoDefPosX,
			makimonoDefPosY,
			spaceWidth,
			makiHeight,
			false
		);
		lytSprite.uiPivot = UIWidget.Pivot.Center;
		GameObject obj2											= uiMgr.CreateSprite				( lytSprite, null, UISprite.Type.Simple	);
		UIManager.RelateParentChild							( effRootObj, obj2, false			);
		// Rotating the root tilts every child sprite together, the ink sprites added below
		// included.
		effRootObj.transform.localRotation					= Quaternion.Euler	( 0.0f, 0.0f, stillRotate				);

		effSprite															= new AnimationObject		();
		effSprite.Init														( obj );

		makimono															= new AnimationObject		();
		makimono.Init														( obj2 );

		// Kept inactive until RequestEffImpl shows it.
		effRootObj.SetActive( false );
		isPlayingAnime = false;

		// 墨のスプライトを表示する
		int spaceXL													=	59;
		int spaceYL													=	167;
		int spaceWidthL												=	132;
		int spaceHeightL											=	156;
		UILayoutSprite layoutSpriteL = new UILayoutSprite
		(
			lyr,
			"btl_prt_sumi",
			spaceXL+spaceWidthL/2,
			spaceYL+spaceHeightL/2,
			spaceWidthL,
			spaceHeightL, 
			false
		);
		GameObject objBtn											= uiMgr.CreateSprite			( layoutSpriteL, null, UISprite.Type.Simple		);
		UIManager.RelateParentChild									( effRootObj, objBtn, false		);
		// The left ink, centred at (125, 245), is mirrored by a 180° Y rotation so the shared ink
		// sprite faces the other way; both ink sprites start transparent and Update fades them in.
		objBtn.transform.localRotation								= Quaternion.Euler	(	0.0f, 180.0f, 0.0f	);
		sumiSpriteL													= objBtn.GetComponent<UISprite>();
		sumiSpriteL.alpha											= 0.0f;
		
		int spaceXR													=	306;
		int spaceYR													=	157;
		int spaceWidthR												=	176;
		int spaceHeightR											=	197;
		UILayoutSprite layoutSpriteR = new UILayoutSprite
		(
			lyr,
			"btl_prt_sumi",
			spaceXR+spaceWidthR/2,
			spaceYR+spaceHeightR/2,
			spaceWidthR,
			spaceHeightR, 
			false
		);
		GameObject objBtnR											= uiMgr.CreateSprite			( layoutSpriteR, null, UISprite.Type.Simple		);
		UIManager.RelateParentChild									( effRootObj, objBtnR, false	);
		sumiSpriteR													= objBtnR.GetComponent<UISprite>();
		sumiSpriteR.alpha											= 0.0f;


		atlas														= null;
	}

	public void	RequestEff()
	{
		if(isPlayingAnime == false)
		{
			isPlayingAnime		=	true;
			startTime			=	Time.time;
			StartCoroutine		(	RequestEffImpl(	)	);
		}
	}

	void	Update()
	{
		if(isPlayingAnime)
		{
			float	nowTime	=	Time.time;
			float	time	=	nowTime-startTime;
			// Opening phase, 0 to 0.25 s: the fill grows linearly while the roller slides from
			// makimonoStartPosX to makimonoDefPosX, offset 10 left. At 0.125 s, par is 0.5, the
			// fill is 0.5 and x = 0.5*654 + 0.5*35 - 10 = 334.5.
			if( time <= openAnimeTime )
			{
				float	par						=	time/openAnimeTime;
				makimonoSprite.fillAmount		=	par;
				float	posX					=	(1.0f-par)*makimonoStartPosX + par*makimonoDefPosX;
						posX					+=	( -10f );
				float	posY					=	makimonoDefPosY;
				Vector3 pos						=	UIManager.ScreenToWorldPoint( posX, posY );
				makimono.AnimeObject.transform.localPosition			=		new Vector3(	pos.x, pos.y,	pos.z	);
			}else if(	sumiStartTime < time && time < sumiEndTime	)	// 墨テクスチャのアニメーション時間内なら
			{
				// Requested once, guarded by isStartSumiTransAnime: both ink sprites move and
				// scale over sumiEndTime - sumiStartTime, about 0.333 s, with UIAnimeManager doing
				// the interpolation.
				if( isStartSumiTransAnime == false )// 墨テクスチャのアニメーションを開始していなかったら、アニメーション開始リクエスト
				{
					float	reqTime		=	sumiEndTime-sumiStartTime;			
					isStartSumiTransAnime	=	true;

					Vector2	sumiPos			= new Vector2( 89f, 205f );
					UIAnimeRequestParamVector2D			paramP	=	new UIAnimeRequestParamVector2D	(	UIAnimeType.UAT_POSITION_SCREEN,	reqTime		,	sumiPos		);
					UIAnimeManager.Instance.RequestAnime			(	sumiSpriteL.gameObject,	paramP	);

					Vector3	scale			= new Vector3( 1.33333344f, 1.33333344f, 1f );
					UIAnimeRequestParamVector			paramS	=	new UIAnimeRequestParamVector	(	UIAnimeType.UAT_SCALE,	reqTime		,	scale		);
					UIAnimeManager.Instance.RequestAnime			(	sumiSpriteL.gameObject,	paramS	);

					Vector2	posR			= new Vector2( 416f, 226f );
					UIAnimeRequestParamVector2D			paramPR	=	new UIAnimeRequestParamVector2D	( UIAnimeType.UAT_POSITION_SCREEN,	reqTime	,	posR	);
					UIAnimeManager.Instance.RequestAnime			(	sumiSpriteR.gameObject,	paramPR	);

					Vector3	scaelR			= new Vector3( 1.25f, 1.2884616f, 1f );
					UIAnimeRequestParamVector			paramSR	=	new UIAnimeRequestParamVector	(	UIAnimeType.UAT_SCALE,		reqTime	,	scaelR	);
					UIAnimeManager.Instance.RequestAnime			(	sumiSpriteR.gameObject,	paramSR	);

				}
				float	nTime	=	time-sumiStartTime;
				// Ink alpha rises over sumiAlphaAnimeTime from sumiStartTime. At 0.5 s it is (0.5
				// - 0.4167)/0.1667 = 0.5, and the clamp holds it at 1 for the rest of the window.
				float	par		=	Mathf.Clamp( nTime/sumiAlphaAnimeTime, 0f, 1f );
				sumiSpriteL.alpha	=	par;
				sumiSpriteR.alpha	= par;

				// Fill and roller are pinned to their final state, so a frame that jumped past
				// 0.25 s still shows the scroll fully open.
				float	par2					=	1f;
				makimonoSprite.fillAmount		=	par2;
				float	posX					=	makimonoDefPosX;
				float	posY					=	makimonoDefPosY;
				Vector3 pos						=	UIManager.ScreenToWorldPoint( posX, posY );
				makimono.AnimeObject.transform.localPosition			=		new Vector3(	pos.x, pos.y,	pos.z	);

			}else if( time > sumiEndTime )// 墨テクスチャのアニメーションが終わったら巻物を広げる許可を出す
			{
				// Releases RequestEffImpl from its wait loop; this branch repeats every frame
				// until FinishAnime clears isPlayingAnime.
				isEnableStartMakimonoSpread		=		true;
				float	par					=	1f;
				makimonoSprite.fillAmount	=	par;

				float	posX				=	makimonoDefPosX;
				float	posY				=	makimonoDefPosY;
				Vector3 pos					=	UIManager.ScreenToWorldPoint( posX, posY );
				makimono.AnimeObject.transform.localPosition			=		new Vector3(	pos.x, pos.y,	pos.z	);
			}
			else
			{
				// Reached between 0.25 s and sumiStartTime, and at exactly sumiEndTime; it holds
				// the opened state.
				float	par					=	1f;
				makimonoSprite.fillAmount	=	par;

				float	posX				=	makimonoDefPosX;
				float	posY				=	makimonoDefPosY;
				Vector3 pos					=	UIManager.ScreenToWorldPoint( posX, posY );
				makimono.AnimeObject.transform.localPosition			=		new Vector3(	pos.x, pos.y,	pos.z	);
			}
		}
	}

	/// <summary>
	/// エフェクト再生
	/// </summary>
	/// <returns>処理返却</returns>
	private IEnumerator RequestEffImpl()
	{
		//--------エフェクト再生
		effRootObj.SetActive( true );
		effSprite.ResetTransform				(	);

		makimono.ResetTransform					(	);

		GameObject objMakimono					=	makimono.AnimeObject;
		GameObject obj							=	effSprite.AnimeObject;
		int width								=	(int)(563*makimonoScale);
		int moveX								=	(width);
		// The start x puts the roller one still width right of its rest x. Only x and z of the
		// converted point are used; y comes from the roller's default position.
		int posx								=	moveX + makimonoDefPosX;

		int posy								=	60;
		makimonoStartPosX						=	posx;
		Vector3 tempVec							=	UIManager.ScreenToWorldPoint( posx, posy );
		objMakimono.transform.localPosition		=	new Vector3( tempVec.x, makimono.DefaultPosition.y, tempVec.z );

		// Alphas are set back to 1 because a finished play leaves the roller at 0 and the root
		// faded out.
		objMakimono.GetComponent<UISprite>().alpha		=	1;

		makimonoSprite.GetComponent<UISprite>().alpha	=	1;

		// 巻物音
		SoundManager sndMgr = SoundManager.Instance;
		sndMgr.PlaySE (E_SE.GACHA_END, 0.5f);

		// Waits frame by frame until Update passes sumiEndTime.
		while(isEnableStartMakimonoSpread == false)
		{
			yield return	null;
		}

		//--------大きくする
		yield return new WaitForSeconds( 0.2f );

		UIManager.RelateParentChild(obj, sumiSpriteL.gameObject, false );		// 墨を巻物の子にする
		UIManager.RelateParentChild(obj, sumiSpriteR.gameObject, false );		// 墨を巻物の子にする

		// The root grows to 3x over 0.3 s. Because the next wait is only 0.2 s, the roller is
		// hidden and the fade begins before the scaling ends.
		Vector3 toScl				=	new Vector3( 3f, 3f, 1f );
		UIAnimeRequestParamVector	paramS	=	new UIAnimeRequestParamVector	(	UIAnimeType.UAT_SCALE,		0.3f		,	toScl	);
		UIAnimeManager.Instance.RequestAnime			(	effRootObj,	paramS	);

		yield return new WaitForSeconds( 0.2f );
		//--------大きくする

		//--------画像を切り替える
		objMakimono.GetComponent<UISprite>().alpha						=	0;			// アクティブ状態を切り替えているとUIが再描画されてしまうので、スプライトの有効状態を切り替える

		//--------画像を切り替える

		//--------表示を消す
		UIAnimeRequestParamFloat			paramF	=	new UIAnimeRequestParamFloat	(	UIAnimeType.UAT_ALPHA,		0.2f		,	0f		,
																					this,							"FinishAnime"		);
		// Fades the root over 0.2 s and then calls FinishAnime by the name given above. That
		// string is the method's only reference here, so renaming the method must also update the
		// string.
		UIAnimeManager.Instance.RequestAnime				(	effRootObj,	paramF	);
		//--------表示を消す
	}

	/// <summary>
	/// Clearing isPlayingAnime stops Update's work and lets RequestEff accept the next play.
	/// </summary>
	private void	FinishAnime(	)
	{
		isPlayingAnime	=	false;
		effRootObj.SetActive( false );
	}

	/// <summary>
	/// 解放時
	/// </summary>
	void OnDestroy()
	{
		btlUIMgr = null;
		effSprite = null;
		makimono = null;
		makimonoSprite	=	null;
		effRootObj = null;
	}
}
