/*
 * Plays the summon animation for a one-draw or ten-draw gacha, then hands the drawn items to the
 * result screen. Init picks the variant and starts a resource load, and Update advances a state
 * machine that waits for that load and, when the tutorial calls for it, builds and loads a
 * tutorial event before running InitUI. InitUI loads the camera, hougyoku, tenko and mitama
 * prefabs, with some animators held frozen, and puts a nearly invisible touch sprite on screen.
 * Touching it unfreezes those animators, and the start and finish callbacks run and stop the sound
 * and effect coroutines. The finish callback opens GachaResult, whose own finish callback shows
 * the ticket or charge UI and removes this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 符号ガチャアニメーション.
/// </summary>
public class ChargeGachaAnimation : AnimationCameraBase
{
	private const float MARGIN = -0.2f;											// アニメーションと実際のタイミングの差を埋める微小時間

	/// <summary>
	/// 符号ガチャアニメーション種別
	/// </summary>
	public enum E_TYPE{
		/// <summary>
		/// ONE and TEN are used as row indexes into urlHeader, cmnPrefab and mitamaPrefab, so they
		/// must stay 0 and 1. STRAT shares the value 0 with ONE. INVALID must be replaced through
		/// Init before any prefab load, because casting it gives index -1.
		/// </summary>
		STRAT		= 0,	// 開始
		ONE			= 0,	// 一つ
		TEN			= 1,	// 十
		NUM			= 2,	// 種類
		INVALID		= -1,	// 不正値
	}
	/// <summary>
	/// Update moves through these states in declared order, skipping CHECK_TUT's tutorial branch
	/// (WAIT_TUT to WAIT_EVE_LOAD) when no tutorial event is due. UPDATE has no case and stays
	/// idle.
	/// </summary>
	private enum STATE{
		LOAD_WAIT = 0,		// ロード待ち
		CHECK_TUT,			// チュートリアルのチェック
		WAIT_TUT,			// チュートリアル作成待ち
		EVE_LOAD,			// イベントロード待ち
		WAIT_EVE_LOAD,		// イベントロード待ち
		INIT,				// 初期化
		INIT_WAIT,			// 初期化待ち
		UPDATE,				// 更新

		MAX_STATE,
		INVALID = -1,
	}

	/// <summary>
	/// Row chosen by (int)type; each entry is joined directly with a name from cmnPrefab or
	/// mitamaPrefab, so it must keep its trailing slash.
	/// </summary>
	static readonly string[]	urlHeader = { "prefab/animation/camera/gacha/gacha1/" ,
												"prefab/animation/camera/gacha/gacha10/" };						// URLヘッダ

	readonly int CAMERA_IDX	= 0;													// カメラのインデックス

	readonly string[,]	cmnPrefab = { { "Gacha01_camera", "Gacha01_hougyoku", "Gacha01_tenko" },
										 { "Gacha10_camera", "Gacha10_hougyoku", "Gacha10_tenko" } };				// 共通prefab
	/// <summary>
	/// Parallel to the cmnPrefab columns: a true entry has its Animator disabled at load and added
	/// to stopAnimator, so only the hougyoku stays frozen until the tenko sprite is touched.
	/// </summary>
	bool[]	isStopCmnPrefab = { false , true , false };								// 停止状態のprefab
	readonly int CMN_NUM	= 3;													// 共通prefabの数
	readonly int HOUGYOKU_IDX	= 1;												// 宝玉prefabインデックス
	readonly int TENKO_IDX	= 2;													// 転輪prefabインデックス

	/// <summary>
	/// LoadMitamaPrefab stops at the first empty name, so the one-draw row loads a single prefab
	/// and the ten-draw row loads ten.
	/// </summary>
	readonly string[,]	mitamaPrefab = { { "Gacha01_mitama_01", string.Empty, string.Empty,
											 string.Empty, string.Empty, string.Empty,
											 string.Empty, string.Empty, string.Empty,
											 string.Empty },
												{ "Gacha10_mitama_01", "Gacha10_mitama_02", "Gacha10_mitama_03",
													"Gacha10_mitama_04", "Gacha10_mitama_05", "Gacha10_mitama_06",
													"Gacha10_mitama_07", "Gacha10_mitama_08", "Gacha10_mitama_09",
													"Gacha10_mitama_10" } };									// 魂prefab

	readonly int	MITAMA_MAX = 10;												// 魂の最大数

	/// <summary>
	/// World position applied to the tenko object right after it is instantiated.
	/// </summary>
	readonly Vector3	tenkoPos = new Vector3( -93.5216f , 11.5195f , 76.7693f );		// 転輪の位置

	readonly string		bgModelPath = "prefab/3Ddata/bg_shinboku_charge";				// 基礎3Dモデルパス

	/// <summary>
	/// Stays INVALID until Init, so Update's switch does nothing before then.
	/// </summary>
	STATE			chargeGachaState = STATE.INVALID;									// 符号ガチャアニメーション状態
	E_TYPE			type = E_TYPE.INVALID;												// 符号ガチャアニメーション種別

	/// <summary>
	/// The last entry is treated as the final mitama: it gets the last-mitama texture flag and the
	/// closing rarity effect.
	/// </summary>
	ushort[]			drawMitama;														// ガチャで引いた御霊

	// 描画用オブジェクト==================
	List<Animator>		stopAnimator;													// 停止用アニメータ
	Animator			cameraAnimator;													// カメラのアニメータ

	Animator			tenkoAnimator;													// 転輪のアニメータ
	TenkoMotionController		tenkoMotionCtrl;												// 転輪モーションコントローラ

	GameObject[]			mitamaObj;													// 御霊オブジェクト
	// ===================================

	bool				isTicketGacha;													// チケットガチャか
	/// <summary>
	/// Filled by PlayChargeGachaEffect and emptied in DestoryObject, which removes each effect it
	/// holds.
	/// </summary>
	List<int>			effectHandles = new List<int>();								// エフェクトハンドル

	public void RequestResourceLoad()
	{
	}

	/// <summary>
	/// チケットガチャか設定
	/// </summary>
	/// <param name="_isTicket">If set to <c>true</c> チケットガチャか.</param>
	public void SetTicketGachaFlag( bool _isTicket )
	{
		// Read in FinishChargeResult to choose which UI to show, then reset there to false.
		isTicketGacha	= _isTicket;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_type">ガチャアニメーションの種類.</param>
	/// <param name="_drawMitama">引いた魂.</param>
	public void Init( E_TYPE _type , ushort[] _drawMitama )
	{
		// Must be called before Update can progress; _drawMitama needs at least as many entries as
		// the chosen mitamaPrefab row has names (1 or 10).
		type		= _type;
		drawMitama	= _drawMitama;

		// ロード待ち
		chargeGachaState	= STATE.LOAD_WAIT;

		// ここでResourceManagerのロード開始
		ResourceManager.Instance.StartLoad();
	}

	/// <summary>
	/// Queues one texture load per drawn mitama, using each id's file name from MitamaUtil.
	/// </summary>
	void LoadRequest(){

		for ( int i = 0; i < drawMitama.Length; i++ ) {

			string		dataName = MitamaUtil.GetMitama_S_FileName( drawMitama[ i ] );
			AtlasManager.Instance.RequestResourceLoadAsync( dataName , AtlasManager.ResourceType.TEXTURE );
		}
	}

	/// <summary>
	/// UIの初期化.
	/// </summary>
	void InitUI(){

		// stopAnimator and rarelityTex must exist before the prefab loaders below, since those
		// loaders add animators to the list and write textures per draw.
		Init();

		// 停止主リストの生成
		stopAnimator	= new List<Animator>();

		// rarelityTexの分だけ確保
		rarelityTex	= new RarelityTexture[ drawMitama.Length ];
		// One RarelityTexture slot per drawn mitama, all created before InitRarelityTexture runs.
		for ( int i = 0; i < drawMitama.Length; i++ ) {

			rarelityTex[ i ] = new RarelityTexture();
		}

		InitRarelityTexture();

		// BGMの再生開始
		SoundManager.Instance.PlayBGM(E_BGM.GACHA_ANIME );

		// Must run before LoadMitamaPrefab; both append to stopAnimator, and TouchTenko later
		// enables everything in it.
		LoadCmnPrefab();

		LoadMitamaPrefab();

		// 基礎3Dモデルのロード
		LoadBGModel();

		// Creates tenkoUISprite, which DestoryObject and SetupPushTenkoCallback both depend on.
		CreateTenkoCollider();

		CreateTouchSprite();

		// アニメーション終了時のコールバック関数の設定
		SetFinishAnimeCallbackFunc( FinishChargeGachaAnimation );

		// The start and finish callbacks registered here start and stop the two coroutines by
		// their string names.
		SetStartAnimeCallbackFunc( StartChargeGachaAnimation );

		// カメラを3D用に設定
		Set3DCamera();

		// フェードイン
		UIManager.Instance.FadeIn( -1.0f );
	}

	/// <summary>
	/// オブジェクトを破棄.
	/// </summary>
	public void DestoryObject(){

		// Every effect handle collected by PlayChargeGachaEffect is removed here before the list
		// is cleared.
		foreach( int handle in effectHandles ){

			EffectManager.Instance.RemoveEffectObject( handle );
		}
		effectHandles.Clear();

		isStartAnime	= false;
		isTouchTenko	= false;

		ResetCamera();

		// rootObj holds every loaded prefab and the background model, so destroying it removes
		// them together.
		Destroy( rootObj );

		// The touch sprite was only deactivated in TouchTenko, so it is destroyed separately here.
		Destroy( tenkoUISprite.gameObject );
	}

	/// <summary>
	/// 共通のロード
	/// </summary>
	void LoadCmnPrefab(){

		// Loads column i of the row for the current type; for example, type TEN and i = 2 loads
		// "prefab/animation/camera/gacha/gacha10/Gacha10_tenko".
		for ( int i = 0; i < CMN_NUM; i++ ) {

			Object			tmpObj	= Resources.Load( urlHeader[ (int)type ] + cmnPrefab[ (int)type , i ] );
			GameObject		obj	= GameObject.Instantiate( tmpObj ) as GameObject;

			// Only the hougyoku prefab passes this check, so its Animator is disabled and
			// registered for TouchTenko to re-enable.
			if ( isStopCmnPrefab[ i ]	== true ) {

				Animator		tmpAnimator	= obj.GetComponent<Animator>();
				tmpAnimator.enabled		= false;
				stopAnimator.Add( tmpAnimator );
			}

			// 転輪
			if ( i	== TENKO_IDX ) {

				// The tenko gets a TenkoMotionController whose end-of-motion callback calls
				// EndAnimation.
				obj.transform.position	= tenkoPos;
				tenkoMotionCtrl			= obj.AddComponent<TenkoMotionController>();
				tenkoMotionCtrl.SetEndTenkoGachaMotionCallbackFunc( EndTenkoChargeGachaMotion );
				tenkoAnimator			= obj.GetComponent<Animator>();
			}

			// カメラ
			if ( i	== CAMERA_IDX ) {

				cameraAnimator			= obj.GetComponent<Animator>();
			}

			// 宝玉
			if ( i == HOUGYOKU_IDX ) {

				SetHougyokuTexture( obj );
			}

			// ルートの親オブジェクトとする
			if ( i == 0 ) {

				// Index 0 is the camera prefab; it alone is attached to rootObj with the flag set
				// to true.
				UIManager.RelateParentChild( rootObj , obj , true );
			} else {

				UIManager.RelateParentChild( rootObj , obj , false );
			}
		}
	}

	/// <summary>
	/// 基礎3Dモデルのロード.
	/// </summary>
	void LoadBGModel(){

		string		tmpStr	= bgModelPath;
		Object		tmpObj	= Resources.Load( tmpStr );
		GameObject	addObj	= GameObject.Instantiate( tmpObj ) as GameObject;

		UIManager.RelateParentChild( rootObj , addObj , false );
	}

	void LoadMitamaPrefab(){

		mitamaObj	= new GameObject[ drawMitama.Length ];

		// Runs at most MITAMA_MAX times and breaks early on an empty name. The last-mitama texture
		// flag is true only when i is 9, which only the ten-draw row reaches.
		for ( int i = 0; i < MITAMA_MAX; i++ ) {

			if ( mitamaPrefab[ (int)type , i ]	== string.Empty ) {

				break;
			}

			Object			tmpObj		= Resources.Load( urlHeader[ (int)type ] + mitamaPrefab[ (int)type , i ] );
			GameObject		obj			= GameObject.Instantiate( tmpObj ) as GameObject;
			Animator		tmpAnimator	= obj.GetComponent<Animator>();
			tmpAnimator.enabled			= false;

			// 停止用リストに全て登録
			stopAnimator.Add( tmpAnimator );

			// テクスチャを設定
			SetRarelityTexture( obj , drawMitama[ i ] , ( i == ( MITAMA_MAX - 1 ) ) );

			// モデルの取得
			mitamaObj[ i ]		= obj.GetComponentInChildren<MeshRenderer>().gameObject;

			// ルートの親を設定
			UIManager.RelateParentChild( rootObj , obj , false );
		}
	}

	/// <summary>
	/// 宝玉のテクスチャを設定
	/// </summary>
	/// <param name="fbxObj">Fbx object.</param>
	void SetHougyokuTexture( GameObject fbxObj ){

		// Finds the "Hougyoku_grid" child; Transform.Find returns null when no child has that
		// name, and the .gameObject access would then throw.
		GameObject		meshObj	= fbxObj.transform.Find( "Hougyoku_grid" ).gameObject;

		string			tmpstr	= "gty_prt_3d_00";
		UIAtlas			tmpAtlas	= UIManager.Instance.UISceneAtlas;
		// The sprite's UV origin in the scene atlas becomes the top-left of a fixed 128 by 128
		// region passed to SetAtlasTexture.
		Vector2			tmpuv	= GetSpriteUV( tmpAtlas , tmpstr );
		RECTS16			tmpRect	= new RECTS16( (short)tmpuv.x ,
												(short)tmpuv.y ,
												(short)128 ,
												(short)128 );

		SetAtlasTexture( fbxObj , tmpAtlas , tmpRect );
	}

	/// <summary>
	/// ステージのサインの作成
	/// </summary>
	void CreateTenkoCollider(){

		// Builds the touch area from the common atlas's "fadeMask" sprite; ASpriteInteract is
		// added so it can be pushed.
		UILayoutActiveSprite		txWork	= new UILayoutActiveSprite( UILayer.LAYER_MIDDLE , "fadeMask" , 270 , 520 , 400 , 550 );
		txWork.uiAtlas				= AtlasManager.Instance.GetCommonAtlas();

		//ボタン作成
		GameObject tmpObj	= UIManager.Instance.CreateActiveSprite( txWork );

		tmpObj.AddComponent<ASpriteInteract>();

		tenkoUISprite				= tmpObj.GetComponent<UISprite>();

		tenkoUISprite.color			= Color.black;
		// Black at 0.01 alpha keeps the sprite nearly invisible while it stays active as a push
		// target.
		tenkoUISprite.alpha			= 0.01f;

		SetupPushTenkoCallback( TouchTenko );
	}

	public void SetupPushTenkoCallback( ASpriteInteract.PushSpriteCallback func )
	{
		// Does nothing when the sprite or its ASpriteInteract is missing; otherwise it sets the
		// callback and enables the button.
		if ( tenkoUISprite != null ) {
			ASpriteInteract tmpInteract	= tenkoUISprite.gameObject.GetComponent<ASpriteInteract>();
			if ( tmpInteract	!= null ) {
				tmpInteract.SetPushSpriteCallbackFunc( func );
				tmpInteract.isEnableBtn	= true;
			}
		}
	}

	/// <summary>
	/// サインをタッチ
	/// </summary>
	void TouchTenko(){

		// Unfreezes the hougyoku and every mitama animator that the loaders disabled.
		for ( int i = 0; i < stopAnimator.Count; i++ ) {

			stopAnimator[ i ].enabled	= true;
		}

		tenkoAnimator.SetBool( "isTouch" , true );
		cameraAnimator.SetBool( "isTouch" , true );
		isTouchTenko	= true;

		// Hiding the sprite stops it from being pushed a second time.
		tenkoUISprite.gameObject.SetActive( false );

		// ここで転輪エフェクト
		StartGachaAnimation();
	}

	#region ガチャのアニメーション演出終了時のコールバック
	/// <summary>
	/// ガチャ演出終了時のコールバック
	/// </summary>
	void FinishChargeGachaAnimation(){

		// ここでエフェクト開始
		UIEffect		effect	= gameObject.GetComponent<UIEffect>();

		// The UIEffect component is optional; without it no effect is activated.
		if ( effect != null ) {

			effect.SetActive( true );
		}

		SoundManager.Instance.PlayBGM(E_BGM.MAIN );

		// GachaResult is reused if it is already on this object; otherwise it is added here.
		GachaResult		result	= gameObject.GetComponent<GachaResult>();
		if ( result == null ) {

			result	= gameObject.AddComponent<GachaResult>();
		}

		result.SetFinishGachaResultCallbackFunc( FinishChargeResult );
		result.OnCreate( drawMitama , UILayer.LAYER_MIDDLE );

		// StopCoroutine with a string only stops coroutines started with that same string, which
		// is why both were started by name.
		StopCoroutine( "PlayChargeGachaSE" );
		StopCoroutine( "PlayChargeGachaEffect" );
	}

	#endregion

	#region ガチャのアニメーションの演出開始時のコールバック
	/// <summary>
	/// ガチャ演出開始時のコールバック
	/// </summary>
	void StartChargeGachaAnimation(){

		StartCoroutine( "PlayChargeGachaSE" );
		StartCoroutine( "PlayChargeGachaEffect" );
	}

	#endregion

	#region モーション終了時コールバック
	/// <summary>
	/// 転輪モーション終了
	/// </summary>
	void EndTenkoChargeGachaMotion(){

		// Called by TenkoMotionController when the tenko motion ends.
		EndAnimation();
	}
	#endregion

	#region エフェクト再生
	IEnumerator PlayChargeGachaEffect(){

		// The ten-draw branch. The effects are centred horizontally and 50 px above the vertical
		// centre. For ten draws they start at 2.0 s and 2.166 s, the nine non-final rarity effects
		// begin at 3.066 s and are spaced 0.833 s apart, the last-mitama effect plays at about
		// 10.813 s, and the final rarity effect plays at about 13.143 s.
		if ( drawMitama.Length > 1 ) {

			yield return new WaitForSeconds( 2.0f );

			// 最終的な魂をの位置設定
			int		posX	= UIManager.Instance.ImageWidth / 2;
			int		posY	= ( UIManager.Instance.ImageHeight / 2 ) - 50;

			EffectRequestParam		param	= new EffectRequestParam( EffectID.EFF_GTY_CHARGED_BRILLIANTLY ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
			int		handle	= EffectManager.Instance.RequestEffect( param );
			effectHandles.Add( handle );
			
			yield return new WaitForSeconds( 0.166f );

			EffectRequestParam		 param2 = new EffectRequestParam( EffectID.EFF_GTY_CHARGED_CONCENTRATED_LINEWORK ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
			handle = EffectManager.Instance.RequestEffect( param2 );
			effectHandles.Add( handle );

			yield return new WaitForSeconds( 0.900f );

			// Plays one non-final rarity effect for each mitama except the last one.
			for ( int i = 0; i < (drawMitama.Length - 1); i++ ) {

				EffectID	effID	= GetAppearRarityEffectId( drawMitama[ i ] , false );
				EffectRequestParam		 paramTmp = new EffectRequestParam( effID ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
				handle = EffectManager.Instance.RequestEffect( paramTmp );
				effectHandles.Add( handle );

				yield return new WaitForSeconds( 0.833f );
			}

			yield return new WaitForSeconds( 0.25f );

			EffectRequestParam		 param3 = new EffectRequestParam( EffectID.EFF_GTY_APPEAR_LAST_MITAMA ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
			handle = EffectManager.Instance.RequestEffect( param3 );
			effectHandles.Add( handle );
		
			yield return new WaitForSeconds( 2.33f );

			{
				// Index 9 is taken as the last draw, so this branch expects exactly ten entries.
				EffectID	effID	= GetAppearRarityEffectId( drawMitama[ 9 ] , true );
				EffectRequestParam		 paramTmp = new EffectRequestParam( effID ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
				handle = EffectManager.Instance.RequestEffect( paramTmp );
			}
			effectHandles.Add( handle );
		} else {

			// The single-draw branch: effects play at 2.0 s and 2.166 s, and the final rarity
			// effect for drawMitama[0] plays at about 3.499 s.
			yield return new WaitForSeconds( 2.0f );

			// 最終的な魂をの位置設定
			int		posX	= UIManager.Instance.ImageWidth / 2;
			int		posY	= ( UIManager.Instance.ImageHeight / 2 ) - 50;

			EffectRequestParam		 param = new EffectRequestParam( EffectID.EFF_GTY_CHARGED_BRILLIANTLY ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
			int handle = EffectManager.Instance.RequestEffect( param );
			effectHandles.Add( handle );
			
			yield return new WaitForSeconds( 0.166f );

			EffectRequestParam		 param2 = new EffectRequestParam( EffectID.EFF_GTY_CHARGED_CONCENTRATED_LINEWORK ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
			handle = EffectManager.Instance.RequestEffect( param2 );
			effectHandles.Add( handle );

			yield return new WaitForSeconds( 1.33330f );

			{
				EffectID	effID	= GetAppearRarityEffectId( drawMitama[ 0 ] , true );
				EffectRequestParam		 param3 = new EffectRequestParam( effID ,
																		posX ,
																		posY ,
																		0.0f ,
																		EffectRequestParam.TYPE.UI ,
																		EffectRequestParam.LAYER.UI_FG_EFFECT );
				handle = EffectManager.Instance.RequestEffect( param3 );
			}
			effectHandles.Add( handle );
		}
	}
	#endregion

	#region SE再生
	IEnumerator PlayChargeGachaSE(){

		// Entries in timing are absolute times from the start of the coroutine. Each wait is the
		// gap between two neighbouring entries, so a sound plays at its listed time; for example,
		// the second wait is 0.293 - (-0.019) = 0.312 s.
		if ( drawMitama.Length == 1 ) {

			float[]		timing;

			// 一釜
			#region 一釜
			timing =	new float[]
				{
					-0.019000009f,
					0.29299998f,
					0.527000024f,
					1.02599995f,
					1.16099995f,
					1.79899991f,
					3.03799982f
				};

			// idx always points one past the entry that was just waited on, so every later wait
			// reads timing[idx] - timing[idx - 1].
			int		idx		= 0;
			yield return new WaitForSeconds( timing[ idx++ ] );
			SoundManager.Instance.PlayVoice( E_VOICE.QUESTION );

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_01 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.MITAMA_END , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlayVoice( E_VOICE.ANSWER_CHEERFUL );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_03 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTYA_MTM_01 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTYA_MTM_02 , 0.5f );
			idx++;
			#endregion
		} else {

			float[]		timing;

			// 十釜
			#region 十釜
			timing =	new float[]{
				-0.019000009f,
				0.29299998f,
				0.527000024f,
				1.02599995f,
				1.16099995f,
				1.79899991f,
				2.36800003f,
				3.25f,
				4.06700039f,
				4.97600031f,
				5.81200028f,
				6.58299971f,
				7.41899967f,
				8.20900059f,
				9.091000557f,
				10.394000053f,
				12.70499992f,
				12.99699974f,
				13.22400016f,
				13.59299994f,
				13.83000004f,
				14.19900027f,
			};

			int		idx	= 0;
			// The ten-draw sequence repeats the first six cues of the single draw, then plays nine
			// GTYA_MTM_02 cues, then the closing cues.
			yield return new WaitForSeconds( timing[ idx++ ] );
			SoundManager.Instance.PlayVoice( E_VOICE.QUESTION );

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_01 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.MITAMA_END , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlayVoice( E_VOICE.ANSWER_CHEERFUL );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_03 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTYA_MTM_01 , 0.5f );
			idx++;

			// Nine iterations, one per non-final mitama, matching the loop in
			// PlayChargeGachaEffect; this consumes timing[6] through timing[14].
			for ( int i = 0; i < ( MITAMA_MAX - 1 ); i++ ) {

				yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
				SoundManager.Instance.PlaySE( E_SE.GTYA_MTM_02 , 0.5f );
				idx++;
			}

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTYA_MTM_03 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTYA_MTM_04 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlayVoice( E_VOICE.START );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_04 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_05 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_04 , 0.5f );
			idx++;

			yield return new WaitForSeconds( timing[ idx ] - timing[ idx - 1 ] );
			SoundManager.Instance.PlaySE( E_SE.GTY_TENKO_05 , 0.5f );
			idx++;
			#endregion
		}
	}
	#endregion

	#region ガチャの結果が終わった時のコールバック
	/// <summary>
	/// ガチャの結果が終わった時のコールバック
	/// </summary>
	void FinishChargeResult(){

		// Both UI components are looked up on this same GameObject.
		if ( isTicketGacha ) {
			TicketGacha		ticket	= gameObject.GetComponent<TicketGacha>();
			ticket.ShowUI();
		} else {
			ChargeGacha		charge	= gameObject.GetComponent<ChargeGacha>();
			charge.ShowUI();
		}

		isTicketGacha	= false;

		// Removes this animation component now that the result screen has finished.
		Destroy( gameObject.GetComponent<ChargeGachaAnimation>() );

		// Starts the event that CHECK_TUT requested, if the tutorial is still at that step.
		if ( TutorialManager.IsCurrentProgress( eTutorial.GACHA_EV_END ) ) {
			TutorialManager.Instance.StartTutorial( eTutorial.GACHA_EV_END );
		}
	}
	#endregion

	void Start () {
	}

	public override void Update(){

		// Runs the base class update first, then this class's state step.
		base.Update();

		// 動きの制御
		switch ( chargeGachaState ) {

		// Waits until the load started in Init has finished.
		case STATE.LOAD_WAIT:

			if ( !ResourceManager.Instance.IsBusy() ) {

				chargeGachaState	= STATE.CHECK_TUT;
			}

			break;

		// If the tutorial is at GACHA_EV_END, its event is built and loaded before InitUI runs;
		// otherwise InitUI comes next.
		case STATE.CHECK_TUT:

			if ( TutorialManager.IsCurrentProgress( eTutorial.GACHA_EV_END ) ) {

				TutorialManager.Instance.RequestEventBuild( eTutorial.GACHA_EV_END );

				chargeGachaState	= STATE.WAIT_TUT;

			}else {

				chargeGachaState	= STATE.INIT;
			}

			break;

		case STATE.WAIT_TUT:

			if ( EventManager.Instance.IsFinishBuild() ) {

				chargeGachaState	= STATE.EVE_LOAD;

			}

			break;

		// Requests the event resources once, then WAIT_EVE_LOAD polls until the ResourceManager is
		// idle.
		case STATE.EVE_LOAD:

			EventManager.Instance.RequestResourceLoad();
			chargeGachaState	= STATE.WAIT_EVE_LOAD;
			
			break;

		case STATE.WAIT_EVE_LOAD:

			if ( !ResourceManager.Instance.IsBusy() ) {

				chargeGachaState	= STATE.INIT;
			}
			
			break;

		// InitUI runs exactly once, because the state changes straight after it.
		case STATE.INIT:

			InitUI();
			chargeGachaState	= STATE.INIT_WAIT;

			break;

		case STATE.INIT_WAIT:

			// Waits for the fade-in that InitUI started to finish.
			if ( !UIManager.Instance.IsFading() ) {
				chargeGachaState	= STATE.UPDATE;
			}

			break;

		// UPDATE and INVALID land here and do nothing, since touch input and callbacks drive the
		// rest.
		default:
			break;
		}
	}
}
