/*
 * Builds and animates background effect sprites for several screens with NGUI. StartUIEffect picks
 * a setup by scene type, makes sprites from the given atlas and file names, and stores each sprite
 * with its starting position in two parallel list pairs. The start scene's drifting smoke is moved
 * every FixedUpdate from per-direction progress timers. The light scenes loop a coroutine that
 * sends position and alpha requests to UIAnimeManager, and the training scene steps KeyManager
 * alpha keyframes each FixedUpdate. Until StartUIEffect sets a valid type, FixedUpdate does
 * nothing; DestroyObject, also run from OnDestroy, stops the light coroutine and destroys the
 * created objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 各画面で使用する演出に用いるUI生成クラス
/// 各画面で使用する画像は同じatals内であること
/// シーンが変更されたら、DestoryObjectを呼ぶこと
/// </summary>
public class UIEffect : MonoBehaviour 
{
	/// <summary>
	/// 演出に使用シーンのタイプ
	/// ※もし使用シーンを増やしたいならば、以下に記載する。
	/// </summary>
	public enum E_SCENE_TYPE
	{
		#pragma warning disable
		/// <summary>
		/// START and JOB both equal 0, so a JOB request takes the START branch of the switch, and
		/// SPECIAL_JOB continues from 1.
		/// </summary>
		START = 0,		//Startシーン
		JOB = 0,		//Jobシーン
		SPECIAL_JOB,	//スペシャルJob
		GACHA,			//ガチャシーン
		SHOP,			//ショップシーン
		MITAMA,			//御霊シーン(合成の)
		TRAINING,		//修行シーン

		/// <summary>
		/// NUM (6) is the exclusive upper bound checked by IsValidType, and INVALID (7) lies above
		/// it as the field's initial value.
		/// </summary>
		NUM,
		INVALID,
	}

	/// <summary>
	/// Number of sprites placed side by side in each smoke row; at 1 each row builds a single
	/// sprite and AdjustPutPos is not reached.
	/// </summary>
	int	 CONNECT_NUM = 1;			//演出で必要な画像の連結数
	private List<UIEffect.KeyManager>	keyMgr;					// キーフレーム管理クラスの格納

	// 表示したい演出で使用する、UISpriteの参照用リスト。
	// 今はStartシーンのパーティクルのみで使用。
	private List<UISprite>	_uiSprite = new List<UISprite>();
	// 実行するシーンのタイプ
	private E_SCENE_TYPE	type = E_SCENE_TYPE.INVALID;

	/// <summary>
	/// Object and position lists are kept index-aligned: position i is object i's local position
	/// right after creation, used later to snap it back.
	/// </summary>
	private List<GameObject>	effect1Obj;				//演出1のゲームオブジェクトリスト
	private List<GameObject>	effect2Obj;				//演出2のゲームオブジェクトリスト
	private List<Vector3>		effect1DefaultPos;			//演出1のデフォルトのVector3リスト
	private List<Vector3>		effect2DefaultPos;			//演出2のデフォルトのVector3リスト
	private GameObject			parentObj1;				//演出用の親オブジェクト
	private GameObject			parentObj2;				//演出用の親オブジェクト

	private float	progressTranslationTimeLtoR;		// 左から右に移動している動きの、現時点での動いている時間
	private float	progressTranslationTimeRtoL;		// 右から左に移動している動きの、現時点での動いている時間
	private float	progressAlphaTimeLtoR;			// 左から右に移動している動きの、現時点での進行時間
	private float	progressAlphaTimeRtoL;			// 右から左に移動している動きの、現時点での進行時間
	private float	oneLoopTimeAlphaRtoL;			// 右から左の透明度が変化する、1ループの総時間
	private float	oneLoopTimeAlphaLtoR;			// 左から右の透明度が変化する、1ループの総時間
	private float	oneLoopTimeTranslationRtoL;		// 右から左の移動1ループの総時間
	private float	oneLoopTimeTranslationLtoR;		// 左から右の移動1ループの総時間

	/// <summary>
	/// Translation progress in seconds at which the right-to-left smoke is shifted; index 0 is used
	/// while count is even, index 1 while it is odd.
	/// </summary>
	private float[]	resetPositionTime	= {12.0f,12.0f};	// 到達したら右端or左端に戻っていく移動距離

	/// <summary>
	/// Flips between 0 and 1 each time the right-to-left smoke passes its reset time.
	/// </summary>
	private int											count;			//移動と当たった回
	/// <summary>
	/// Set true at the end of the smoke and training builders; FixedUpdate runs those animations
	/// only while it is true.
	/// </summary>
	private bool										isStartAnime;	//動き出すかどうか



	/* 初期化 */
	public void StartUIEffect( E_SCENE_TYPE _type, UIAtlas uiAtlas, string[] filename )
	{
		// 無効なタイプが渡されている場合、何もせず終了する
		if( !IsValidType( _type ) )
		{
			// On an invalid type, neither type nor any list is touched.
			return;
		}

		// タイプをセットする。
		type = _type;

		//演出用の
		effect1Obj		= new List<GameObject>();
		effect2Obj		= new List<GameObject>();
		effect1DefaultPos	= new List<Vector3>();
		effect2DefaultPos	= new List<Vector3>();

		//シーン別に
		switch( type )
		{
			// Start-scene timing: alpha half-cycles of 4 s (right to left) and 2 s (left to
			// right), full moves of 16 s and 8 s.
			case E_SCENE_TYPE.START:
				progressTranslationTimeRtoL = 0.0f;
				progressTranslationTimeLtoR = 0.0f;
				progressAlphaTimeRtoL	= 0.0f;
				progressAlphaTimeLtoR	= 0.0f;
				oneLoopTimeAlphaRtoL	= 4.0f;
				oneLoopTimeAlphaLtoR	= 2.0f;
				oneLoopTimeTranslationRtoL	= 16.0f;
				oneLoopTimeTranslationLtoR	= 8.0f;
				CreateSmokeUIParts(uiAtlas, filename);
				break;
			// Light scenes share one setup: swap the atlas shader, build two full-screen sprites,
			// and start the looping coroutine by name so the string-based StopCoroutine in
			// DestroyObject can stop it.
			case E_SCENE_TYPE.SPECIAL_JOB:
			case E_SCENE_TYPE.GACHA:
			case E_SCENE_TYPE.SHOP:
			case E_SCENE_TYPE.MITAMA:
				ChangeShader( uiAtlas );
				progressTranslationTimeRtoL = 0.0f;
				progressTranslationTimeLtoR = 0.0f;
				progressAlphaTimeRtoL	= 0.0f;
				progressAlphaTimeLtoR	= 0.0f;
				oneLoopTimeAlphaRtoL	= 0.0f;
				CreateLightUIParts(uiAtlas, filename);
				StartCoroutine("StartLightAnime");
				break;
			// Training ignores filename and builds its sprites from a fixed sprite name.
			case E_SCENE_TYPE.TRAINING:	// 修行画面
				ChangeShader( uiAtlas );
				CreateTrainingEffObject( uiAtlas );
				break;
			default:
				Debug.LogError("Invalid Type");
				break;
		}
	}

	// 表示しているエフェクトを非表示にする。
	public void DestroyObject()
	{
		//コルーチンの終了
		StopCoroutine("StartLightAnime");
		// エフェクト1のオブジェクトがある場合は消去する
		if( effect1Obj != null )
		{
			for( int i = 0; i < effect1Obj.Count; i++ )
			{
				Destroy( effect1Obj[i] );
			}
		}
		// エフェクト2のオブジェクトがある場合は消去する
		if( effect2Obj != null )
		{
			for( int i = 0; i < effect2Obj.Count; i++ )
			{
				Destroy( effect2Obj[i] );
			}
		}
		// 親オブジェクトを破棄する
		Destroy( parentObj1 );
		Destroy( parentObj2 );
	}

	// エフェクトの表示、非表示用処理
	public void SetActive( bool isActive )
	{
		// 表示するエフェクト1がある場合
		if( effect1Obj != null )
		{
			// The null checks let this run before StartUIEffect has built any lists.
			for( int i = 0; i<effect1Obj.Count; i++ )
			{
				effect1Obj[i].SetActive( isActive );
			}
		}
		// 表示するエフェクト2がある場合
		if( effect2Obj != null )
		{
			for( int i = 0; i<effect2Obj.Count; i++ )
			{
				effect2Obj[i].SetActive( isActive );
			}
		}
		// 親オブジェクトにエフェクトがアタッチされている場合
		if( parentObj1 != null )
		{
			parentObj1.SetActive( isActive );
		}
		// 親オブジェクトにエフェクトがアタッチされている場合
		if( parentObj2 != null )
		{
			parentObj2.SetActive( isActive );
		}
	}
	#region Privateメソッド

	/// <summary>
	/// シーンのタイプが正しいかを返します
	/// </summary>
	/// <param name="_type">チェック対象となるタイプ</param>
	private bool IsValidType( E_SCENE_TYPE _type )
	{
		// 正しいシーンタイプの場合
		if( _type >= E_SCENE_TYPE.START && _type < E_SCENE_TYPE.NUM )
		{
			// Accepts 0 to 5, that is START/JOB through TRAINING.
			return true;
		}
		// 不正な値の場合はエラーを表示する
		Debug.LogError("Invalid Type : " + _type );
		return false;
	}

	/* スタートシーンの全部の演出を作成 */
	void CreateSmokeUIParts(UIAtlas uiAtlas, string[] filename)
	{
		//演出を生成する親用のエフェクトを用意
		parentObj1 = new GameObject("ParentObj1");	//新規で、親となるオブジェクトを作成
		parentObj2 = new GameObject("ParentObj2");	//新規で、親となるオブジェクトを作成
		parentObj1.AddComponent<UIWidget>();
		parentObj2.AddComponent<UIWidget>();

		UISprite preSprite	= null;		//繋げる画像の数だけ使用するものなので.
		//繋げた画像の横幅を、調整できるようにしたい場合。
		float u_sc = 1.19f;
		float u_sc_2 = 3.0f;
		int	imageWidth = UIManager.Instance.ImageWidth;		// 画像の横幅

		int image_y;
		// A y of 683 is shared by both smoke sprites and matches the y target in the smoke
		// coroutines.
		image_y = 540+143;

		//1つ目のエフェクトを設定する
		for( int i=0; i<CONNECT_NUM; i++ )
		{
			// gameObject生成
			UILayoutSprite tempLayoutSp = new UILayoutSprite( UILayer.LAYER_REARMOST, filename[0], i*imageWidth, image_y, 1080*3/2, 277, false );
			tempLayoutSp.uiPivot	= UIWidget.Pivot.TopLeft;	// 位置をTopLeftに設定しておく
			tempLayoutSp.uiAtlas	= uiAtlas;					// アトラスを設定
			GameObject	effect1 = UIManager.Instance.CreateSprite( tempLayoutSp, null, UISprite.Type.Simple );

			UISprite uiSprite = effect1.GetComponent<UISprite>();
			// Starts transparent; the alpha curve in FixedUpdate fades it in.
			uiSprite.alpha = 0.0f;

			_uiSprite.Add( uiSprite );		// 演出に使用するスプライトを格納する

			
			//高さの調整.位置を前の画像のどこにあわせるのか、とかをまとめる関数を作ったらファイルにわけりゅ。
			if( i != 0 )
			{
				// Sprites after the first are placed against the previous one.
				AdjustPutPos( preSprite, uiSprite );
			}

			preSprite = uiSprite;
			
			Vector3 tmpPos = effect1.transform.localPosition;
			effect1DefaultPos.Add(tmpPos); //画像の初期位置を保存
			effect1Obj.Add(effect1);	//作成した演出の画像をリストに追加
		}
		//2つ目のエフェクトを設定する
		for( int i = 0; i<CONNECT_NUM; i++ )
		{
			// gameObject生成
			UILayoutSprite tempLayoutSp = new UILayoutSprite( UILayer.LAYER_REARMOST, filename[0], -1080+i*imageWidth, image_y, false );
			tempLayoutSp.uiPivot	= UIWidget.Pivot.TopLeft;	// 位置をTopLeftに設定しておく
			tempLayoutSp.uiAtlas	= uiAtlas;					// アトラスを設定
			// 雲描画情報を作る
			GameObject	effect2 = UIManager.Instance.CreateSprite( tempLayoutSp, null, UISprite.Type.Simple );
			//拡縮処理.
			Vector3 effect2Size = effect2.transform.localScale;
			effect2.transform.localScale = new Vector3(effect2Size.x * u_sc, effect2Size.y*u_sc, 1);

			//アルファ値の変更
			UISprite uiSprite = effect2.GetComponent<UISprite>();
			uiSprite.alpha = 0.0f;
			//X方向に拡張.
			effect2Size = effect2.transform.localScale;
			effect2.transform.localScale = new Vector3(effect2Size.x*u_sc_2, effect2Size.y, effect2Size.z);

			//出す位置の調整.
			Vector3 tmpPos = effect2.transform.localPosition;
			effect2DefaultPos.Add(tmpPos); //画像の初期位置を保存
			effect2Obj.Add(effect2);	//作成した演出の画像をリストに追加

		}
		isStartAnime = true;
	}

	// 修行シーン用の演出の作成。
	void CreateTrainingEffObject( UIAtlas uiAtlas )
	{
		// 演出管理に使用する配列を準備する
		keyMgr = new List<KeyManager>();
		
		// 表示する位置
		POINTS16[] pos = new POINTS16[]{ new POINTS16( 346, 237 ), new POINTS16( 241, 561 ), new POINTS16( 143, 622 ) };	// エフェクトの位置。
		float[] sc
			= new float[]{ 0.88f, 0.53f, 0.53f };	// エフェクトの大きさ。 
		// キーフレーム毎の変動する時間と、その時のアルファ値
		float[][] keyTime = new float[][]{
			new float[]{ 0, 1, 2,2.3f,3.3f,4.5f,5.2f,6.5f,7.5f,8,9,9.5f, 10},
			new float[]{ 0,0.2f,0.6f, 1.9f,2.25f,3.3f,4.9f,5.8f,6.25f,6.7f,7.2f,7.9f, 8.5f, 9.7f, 10},
			new float[]{ 0,0.5f,1.1f,1.75f, 2.6f,3.6f,4.6f,5.8f,6.9f,7.8f,8.25f, 9.25f, 9.8f, 10 },
		};
		// Each alpha row is as long as its keyTime row (13, 15 and 14), as KeyManager reads
		// alpha[keyIdx + 1] up to the last index; alpha[0] is never a tween target.
		float[][] alpha = new float[][]{
			new float[]{ 0.2f, 0.4f,0.2f,0.4f,0.2f,0.4f,0.2f,0.3f,0.2f,0.3f,0.2f,0.3f,0.2f},
			new float[]{ 0.2f,0.4f,0.2f,0.4f,0.2f,0.1f,0.4f,0.2f,0.3f,0.1f,0.2f,0.3f,0.2f,0.3f,0.2f},
			new float[]{ 0.2f, 0.4f,0.2f,0.4f,0.2f,0.4f,0.2f,0.3f,0.1f,0.2f,0.3f,0.2f,0.3f,0.2f},
		};
		//画像を設定する。
		for( int i=0; i<pos.Length; i++ )
		{
			UILayoutSprite tempLayoutSp = new UILayoutSprite( UILayer.LAYER_REAR, "bg_jit_eff1_0000", (int)pos[i].x, (int)pos[i].y, false );
			tempLayoutSp.uiPivot	= UIWidget.Pivot.TopLeft;	// 位置をTopLeftに設定しておく
			tempLayoutSp.uiAtlas	= uiAtlas;					// アトラスを設定
			GameObject effect = UIManager.Instance.CreateSprite( tempLayoutSp, null, UISprite.Type.Simple );

			// 拡縮処理
			Vector3 effectSize = effect.transform.localScale;
			// Uniform scale: 0.88 for the first sprite, 0.53 for the other two.
			effect.transform.localScale = new Vector3( effectSize.x*sc[i], effectSize.y*sc[i], 1 );
			

			// KeyManager keeps references to these arrays and this sprite.
			KeyManager keyM = new KeyManager( keyTime[i], alpha[i], effect.GetComponent<UISprite>() );
			keyMgr.Add( keyM );
		}
		isStartAnime = true;	
	}


	// 修行シーン用の演出の更新
	void UpdateTrainingEff()
	{
		// Each sprite's keyframes advance on their own timer.
		for( int i = 0; i < keyMgr.Count; i++ )
		{
			keyMgr[i].Update();
		}
	}



	/* 右から左の雲流し */
	IEnumerator StartSmokeAnimeRtoL()
	{
		// Each pass requests a 16 s move of effect1Obj[0] to screen (-1080, 683), then four 4 s
		// alpha tweens toward 0, 0.5, 0, 0.5, waiting out each, and finally snaps back to the
		// saved position.
		while(true){
			float animeTime = 16.0f;

			//コンテンツをアニメーションさせる
			{
			UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, 
			                                                                    new Vector2(-1080.0f,683.0f));
			UIAnimeManager.Instance.RequestAnime(effect1Obj[0],param);
			}

			//透過を船が出てくるたびに行うバージョン
			float timeStep = 4.0f;
			for( int i = 0; i < 4; i++ ) 
			{
				UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, timeStep, (i%2)*0.5f);
				UIAnimeManager.Instance.RequestAnime(effect1Obj[0], param);
				yield return new WaitForSeconds(timeStep);
			}

			effect1Obj[0].transform.localPosition	= effect1DefaultPos[0];
		}
	}

	void	UpdateSmokeEffectPartsRtoL()
	{
		// 右から左に進んで行くスピードを決定
		float	transX = effect1DefaultPos[0].x - UIManager.Instance.ImageToScreenRatio * 1080 * progressTranslationTimeRtoL / oneLoopTimeTranslationRtoL;
		Vector3	tempPos = effect1Obj[0].transform.localPosition;
		// 移動ベクトルを反映させる
		effect1Obj[0].transform.localPosition = new Vector3( transX , tempPos.y, tempPos.z );

		// Past 12 s the sprite is pushed 1080 × ratio right and progress becomes 16 − t (about 4),
		// then count flips; the next call recomputes x from that progress.
		if( count%2 == 0  ){
			if(progressTranslationTimeRtoL>resetPositionTime[0]){
				Vector3	tempPos2 = effect1Obj[0].transform.localPosition;
				effect1Obj[0].transform.localPosition = new Vector3( tempPos2.x + 1080 * UIManager.Instance.ImageToScreenRatio , tempPos2.y, tempPos2.z );
				progressTranslationTimeRtoL = oneLoopTimeTranslationRtoL - progressTranslationTimeRtoL;
				count++;
			}
		}else if(count%2 == 1){
			if(progressTranslationTimeRtoL > resetPositionTime[1]){
				Vector3	tempPos2 = effect1Obj[0].transform.localPosition;
				effect1Obj[0].transform.localPosition = new Vector3( tempPos2.x + 1080 * UIManager.Instance.ImageToScreenRatio , tempPos2.y, tempPos2.z );
				progressTranslationTimeRtoL = oneLoopTimeTranslationRtoL - progressTranslationTimeRtoL;
				count = 0;
			}
		}

		// 右から左に移動する時間の進行度を更新
		progressTranslationTimeRtoL += Time.deltaTime;
		//船が出てくるたびに消す.
		// 透明度の進行度を更新
		progressAlphaTimeRtoL += Time.deltaTime;
		// alpCount counts whole 4 s periods: even periods fade from 0.5 to 0, odd ones rise from 0
		// to 0.5; at 5 s alpCount is 1 and alpha is 0.5 × 1/4 = 0.125.
		int alpCount = (int)(progressAlphaTimeRtoL / oneLoopTimeAlphaRtoL);
		float temptale = (alpCount%2);
		float alp = temptale * 0.5f;
		UISprite uiSprite = effect1Obj[0].GetComponent<UISprite>();
		if( alp > 0 )
		{
			uiSprite.alpha = alp * ((progressAlphaTimeRtoL % oneLoopTimeAlphaRtoL)/oneLoopTimeAlphaRtoL);
		}
		else
		{
			uiSprite.alpha = 0.5f - ((progressAlphaTimeRtoL % oneLoopTimeAlphaRtoL)/oneLoopTimeAlphaRtoL) * 0.5f;

		}
		//Rから進む用に1周したら、戻る.
		//それとともに消えるのでそれでいいと思う。
		if( progressAlphaTimeRtoL >= oneLoopTimeTranslationRtoL )
		{
			// After 16 s, four alpha periods, progress restarts at a fade-out period.
			progressAlphaTimeRtoL = 0;
		}
	}

	void	UpdateSmokeEffectPartsLtoR()
	{
		progressTranslationTimeLtoR += Time.deltaTime;



		// 左から右に進んで行くスピードを決定
		float transX = effect2DefaultPos[0].x + UIManager.Instance.ImageToScreenRatio * 1080 * progressTranslationTimeLtoR / oneLoopTimeTranslationLtoR;
		Vector3	tempPos = effect2Obj[0].transform.localPosition;
		// 移動ベクトルを反映させる
		effect2Obj[0].transform.localPosition = new Vector3( transX , tempPos.y, tempPos.z );


		if( progressTranslationTimeLtoR >= oneLoopTimeTranslationLtoR )
		{
			effect2Obj[0].transform.localPosition	= effect2DefaultPos[0];
			progressTranslationTimeLtoR = 0.0f;
		}



		// 透明度の進行度を更新
		progressAlphaTimeLtoR += Time.deltaTime;
		int alpCount = (int)(progressAlphaTimeLtoR / oneLoopTimeAlphaLtoR);
		// The +1 inverts the phase of the other direction: in the first 2 s alp is 0.5, so alpha
		// rises from 0 to 0.5, then falls over the next 2 s.
		float temptale = ((alpCount+1)%2);
		float alp = temptale * 0.5f;

		UISprite uiSprite = effect2Obj[0].GetComponent<UISprite>();
		if(alp > 0){
			uiSprite.alpha = alp * ((progressAlphaTimeLtoR % oneLoopTimeAlphaLtoR)/oneLoopTimeAlphaLtoR);
		}
		else
		{
			uiSprite.alpha = 0.5f - ((progressAlphaTimeLtoR % oneLoopTimeAlphaLtoR)/oneLoopTimeAlphaLtoR) * 0.5f;

		}

		// 一周したら戻す
		if( progressAlphaTimeLtoR >= progressTranslationTimeLtoR )
		{
			progressAlphaTimeLtoR = 0.0f;
		}
	}

	void	UpdateLightEffectParsRtoL()
	{
	}

	/* 左から右の雲おくり */
	IEnumerator StartSmokeAnimeLtoR()
	{
		// Each pass requests an 8 s move of effect2Obj[0] to screen (0, 683) and four 2 s alpha
		// tweens toward 0.5, 0, 0.5, 0, then snaps back.
		while(true){
			float animeTime = 8.0f;

			//コンテンツをアニメーションさせる
			
			{
			UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, animeTime, 
			                                                                    new Vector2(0,683));
			UIAnimeManager.Instance.RequestAnime(effect2Obj[0],param);
			}

			//透過を船が出てくるたびに行うバージョン
			float timeStep = 2.0f;
			for( int i = 0; i < 4; i++ ) 
			{
				UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, timeStep, ((i+1)%2)*0.5f);
				UIAnimeManager.Instance.RequestAnime(effect2Obj[0], param);
				yield return new WaitForSeconds(timeStep);
			}

			effect2Obj[0].transform.localPosition	= effect2DefaultPos[0];
		}
	}

	/// <summary>
	/// シーンタイプに応じて、使用する画像の色を変える
	/// </summary>
	///	<param name="uiAtlas">使用可能なUIAtlasが格納されたクラス</param>
	void ChangeShader( UIAtlas uiAtlas )
	{
		// The shader is set on the atlas's material object, so every sprite rendering with that
		// material changes, not only the effect sprites.
		Material mate = uiAtlas.spriteMaterial;						// 使用するアトラスをマテリアルに保存


		Shader shader = Shader.Find( "Custom/CustomAdditiveColored" );	// 使用するシェーダーを作成
		mate.shader = shader;											// シェーダーをマテリアルに適合させる

	}


	/* 光演出を生成 */
	void CreateLightUIParts(UIAtlas uiAtlas, string[] filename)
	{
		// 光演出を、シーンで使用するUIAtlas内に作成する
		UILayoutSprite tempLayoutSp = new UILayoutSprite( UILayer.LAYER_REARMOST, filename[0], -541, 0, 1080, 959, false );
		tempLayoutSp.uiPivot	= UIWidget.Pivot.TopLeft;	// 位置をTopLeftに設定しておく
		tempLayoutSp.uiAtlas	= uiAtlas;					// アトラスを設定
		GameObject effect1	= UIManager.Instance.CreateSprite( tempLayoutSp, null, UISprite.Type.Simple );

		effect1Obj.Add( effect1 );

		Vector3 tmpPos = effect1.transform.localPosition;
		effect1DefaultPos.Add(tmpPos); //画像の初期位置を保存

		UISprite uiSprite = effect1.GetComponent<UISprite>();
		uiSprite.alpha = 0.0f;

		
		// シーンで使用するUIAtlasにもう一つの光演出を作成する
		tempLayoutSp = new UILayoutSprite( UILayer.LAYER_REARMOST, filename[1], 0, 0, 1080, 959, false );
		tempLayoutSp.uiPivot	= UIWidget.Pivot.TopLeft;	// 位置をTopLeftに設定しておく
		tempLayoutSp.uiAtlas	= uiAtlas;					// アトラスを設定
		GameObject effect2	= UIManager.Instance.CreateSprite( tempLayoutSp, null, UISprite.Type.Simple );
		UISprite uiSprite2	= effect2.GetComponent<UISprite>();

		effect2Obj.Add( effect2 );

		tmpPos = effect2.transform.localPosition;
		effect2DefaultPos.Add(tmpPos); //画像の初期位置を保存

		uiSprite2.alpha = 0.0f;
	}


	/* 光演出の上下の動きを作る */
	IEnumerator StartLightAnime()
	{
		// Each cycle starts 10 s moves for both sprites, waits 1 s, fades both toward 0.3 over 2.5
		// s, then toward 0 over 2 s, then snaps both back; one cycle takes 5.5 s.
		while(true){
			//コンテンツをアニメーションさせる
			{
			UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, 10, new Vector2(-1,0)); //位置をうごかす
			UIAnimeManager.Instance.RequestAnime(effect1Obj[0],param);
			}
			{
			UIAnimeRequestParamVector2D param = new UIAnimeRequestParamVector2D(UIAnimeType.UAT_POSITION_SCREEN, 10, new Vector2(-540,0)); //位置をうごかす
			UIAnimeManager.Instance.RequestAnime(effect2Obj[0],param);
			}
			yield return new WaitForSeconds(1);
			
			{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 2.5f, 0.3f); //透明度を下げる
			UIAnimeManager.Instance.RequestAnime(effect1Obj[0], param);
			}
			{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 2.5f, 0.3f); //透明度を下げる
			UIAnimeManager.Instance.RequestAnime(effect2Obj[0], param);
			}
			yield return new WaitForSeconds(2.5f);
			
			{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 2f, 0);  //透明度上げる
			UIAnimeManager.Instance.RequestAnime(effect1Obj[0], param);
			}
			{
			UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, 2f, 0);  //透明度上げる
			UIAnimeManager.Instance.RequestAnime(effect2Obj[0], param);
			}
			yield return new WaitForSeconds(2);
			
			effect1Obj[0].transform.localPosition	= effect1DefaultPos[0];
			effect2Obj[0].transform.localPosition	= effect2DefaultPos[0];
		}
			 
	}


	/* スモークのときは規定する幅によって置く場所を変える */
	void AdjustPutPos( UISprite preSprite, UISprite nowSprite)
	{
		// Compares the x of index 2 of the previous sprite's worldCorners with index 1 of the
		// current one; when they differ the current sprite's world position becomes that corner,
		// when equal nothing moves.
		Vector3[]	post = preSprite.worldCorners;
		Vector3[]	nowt = nowSprite.worldCorners;
		
		if( post[2].x < nowt[1].x )//\\ <- this case(can connect)
		{
			//当たり判定用の画像左下左上に当たりオブジェクトのポジションが来る
			nowSprite.gameObject.transform.position = post[2];
			
		}else if( post[2].x == nowt[1].x )//\ <- this case(can connect but no supported scale)
		{
			//当たり判定用の画像左下左上だから大丈夫
		}else if( post[2].x > nowt[1].x )//\\\ <- this case(not connected)
		{
			//置く場所を加味して、一つ右の
			//画像自体の右下右上に、画像の右上左下のポジションがくる
			nowSprite.gameObject.transform.position	= post[2];
		}
	}

	/// <summary>
	/// Time.deltaTime read inside FixedUpdate, and in the methods it calls, returns the fixed
	/// timestep, so the smoke timers and KeyManager timers advance in fixed steps.
	/// </summary>
	void FixedUpdate() {

		if( type == E_SCENE_TYPE.START )
		{
			// Indexing [0] relies on the start setup having added a sprite; Unity's == also treats
			// a destroyed sprite as null here.
			if (effect1Obj[0] != null && isStartAnime )
			{
				UpdateSmokeEffectPartsRtoL();
				UpdateSmokeEffectPartsLtoR();
			}
		}
		// 修行シーンで動き出す要求が来ている場合は、フレームも更新する
		if( type == E_SCENE_TYPE.TRAINING && isStartAnime )
		{
			UpdateTrainingEff();
		}
	}

	void OnDestroy()
	{
		// Removing the component also removes every effect object it created.
		DestroyObject();
	}

	#endregion

	// 修行シーン用の演出のキーフレーム管理クラス
	class KeyManager{
		public KeyManager( float[] _keyTime, float[] _alpha, UISprite _uiSpr )
		{
			keyTime = _keyTime;
			alpha = _alpha;
			uiSpr = _uiSpr;
			timer = 0;
			keyIdx = 0;
		}
		/* キータイム取得 */
		public float[] KeyTime{ get{ return keyTime; } }

		/* アルファ値取得 */
		public float[] Alpha{ get{ return alpha; } }

		/* UISprite取得 */
		public UISprite UISprite{ get{ return uiSpr; } }

		/* 更新 */
		public void Update()
		{
			// When the timer reaches the current key, a tween toward the next key's alpha is
			// requested for the gap; for the first sprite, at 0 s it tweens to 0.4 over 1 s, at 1
			// s to 0.2 over 1 s.
			timer += Time.deltaTime;
			// タイマーがキーフレーム
			if( keyTime[keyIdx] <= timer ) 
			{
				// UIのアルファ値変動のアニメーションを登録する
				UIAnimeRequestParamFloat param = new UIAnimeRequestParamFloat( UIAnimeType.UAT_ALPHA, keyTime[keyIdx+1] - keyTime[keyIdx], alpha[keyIdx+1] );
				UIAnimeManager.Instance.RequestAnime( uiSpr.gameObject, param );
				keyIdx++;
				// 最後のキーフレームの場合
				if( keyIdx == keyTime.Length - 1 )
				{
					keyIdx = 0;
					timer = 0;
				}
			}
		}

		private float[]		keyTime;	// キーフレーム毎のアルファ値変化が行われる時間が格納しているリスト
		private float[]		alpha;		// キーフレーム毎のアルファ値の変化する値が格納しているリスト
		private UISprite	uiSpr;		// UIのステータスのアニメーションを反映するスプライト
		private int 		keyIdx;		// キーフレームの変化が行われる配列のインデックス
		private float 		timer;		// キーフレームで使用するタイマー
	};
}
