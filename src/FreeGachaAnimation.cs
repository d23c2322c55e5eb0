/*
 * Runs the free-gacha draw cutscene for a given list of drawn mitama IDs. Init queues texture
 * loads, and Update's state machine then waits for loading and calls InitUI, which builds the
 * camera, hougyoku and tenko prefabs, a mitama prefab set chosen by draw count, the background and
 * a touch area. Touching the area wakes the animators held in stopAnimator and starts the
 * animation; the start callback runs three timed coroutines for sounds and effects. The finish
 * callback stops those coroutines and hands drawMitama to GachaResult, whose callback shows the
 * FreeGacha UI and destroys this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FreeGachaAnimation : AnimationCameraBase
{
	/// <summary>
	/// ONE shares value 0 with STRAT, so TEN is 1 and NUM is 2.
	/// </summary>
	public enum E_TYPE
	{
		STRAT = 0,
		ONE = STRAT,
		TEN,
		NUM,
		INVALID = -1,
	}
	
	/// <summary>
	/// Update only handles LOAD_WAIT, INIT and INIT_WAIT, moving through LOAD_WAIT, INIT, INIT_WAIT
	/// and UPDATE in that order.
	/// </summary>
	private enum STATE
	{
		LOAD_WAIT = 0,
		CHECK_TUT,
		WAIT_TUT,
		EVE_LOAD,
		WAIT_EVE_LOAD,
		INIT,
		INIT_WAIT,
		UPDATE,
		MAX_STATE,
		INVALID = -1
	}
	
	/// <summary>
	/// Added to every mitama sound wait, so the offsets add up; with two draws the first sound
	/// plays at 4.14 s and the second 0.31 s later, at 4.45 s instead of 4.55 s.
	/// </summary>
	private const float MARGIN = -0.05f;

	private int CAMERA_IDX = 0;
	private List<Animator> stopAnimator =  null;
	private Animator cameraAnimator = null;
	private Animator tenkoAnimator = null;

	private int drawNum = 0;
	private ushort[] drawMitama = null;
	private TenkoMotionController tenkoMotionCtrl = null;

	private string urlHeader = "prefab/animation/camera/gacha/freeGacha/";
	private string[] cmnPrefab = new string[]{
		"Gacha_MU_camera",
		"Gacha_MU_hougyoku",
		"Gacha_MU_tenko",
	};
	/// <summary>
	/// Runs parallel to cmnPrefab; a true entry makes LoadCmnPrefab disable that prefab's Animator
	/// and keep it in stopAnimator until TouchTenko.
	/// </summary>
	private bool[] isStopCmnPrefab = new bool[]{
		false,
		true,
		false,
	};
	/// <summary>
	/// CMN_NUM must match the lengths of cmnPrefab and isStopCmnPrefab; the index fields pick
	/// entries from cmnPrefab.
	/// </summary>
	private int  CMN_NUM = 3;
	private int HOUGYOKU_IDX = 1;
	private int TENKO_IDX = 2;
	
	/// <summary>
	/// Row drawNum-1 holds the prefabs for that draw count, with empty strings padding the rest;
	/// row n has n+1 names, so drawNum must be 1 to 10.
	/// </summary>
	private string[,] mitamaPrefab = new string[,]{
		{"Gacha_MU_mitama_10",string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,},
		{"Gacha_MU_mitama_01","Gacha_MU_mitama_04",string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,},
		{"Gacha_MU_mitama_10","Gacha_MU_mitama_03","Gacha_MU_mitama_09",string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,},
		{"Gacha_MU_mitama_03","Gacha_MU_mitama_06","Gacha_MU_mitama_08","Gacha_MU_mitama_09",string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,},
		{"Gacha_MU_mitama_01","Gacha_MU_mitama_02","Gacha_MU_mitama_04","Gacha_MU_mitama_05","Gacha_MU_mitama_10",string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,},
		{"Gacha_MU_mitama_01","Gacha_MU_mitama_02","Gacha_MU_mitama_04","Gacha_MU_mitama_05","Gacha_MU_mitama_08","Gacha_MU_mitama_10",string.Empty,string.Empty,string.Empty,string.Empty,},
		{"Gacha_MU_mitama_01","Gacha_MU_mitama_02","Gacha_MU_mitama_03","Gacha_MU_mitama_04","Gacha_MU_mitama_05","Gacha_MU_mitama_08","Gacha_MU_mitama_10",string.Empty,string.Empty,string.Empty,},
		{"Gacha_MU_mitama_01","Gacha_MU_mitama_02","Gacha_MU_mitama_03","Gacha_MU_mitama_04","Gacha_MU_mitama_05","Gacha_MU_mitama_07","Gacha_MU_mitama_08","Gacha_MU_mitama_10",string.Empty,string.Empty,},
		{"Gacha_MU_mitama_01","Gacha_MU_mitama_02","Gacha_MU_mitama_03","Gacha_MU_mitama_04","Gacha_MU_mitama_05","Gacha_MU_mitama_06","Gacha_MU_mitama_07","Gacha_MU_mitama_08","Gacha_MU_mitama_10",string.Empty,},
		{"Gacha_MU_mitama_01","Gacha_MU_mitama_02","Gacha_MU_mitama_03","Gacha_MU_mitama_04","Gacha_MU_mitama_05","Gacha_MU_mitama_06","Gacha_MU_mitama_07","Gacha_MU_mitama_08","Gacha_MU_mitama_09","Gacha_MU_mitama_10",},
	};
	private int MITAMA_MAX = 10;
	/// <summary>
	/// Seconds from animation start for each mitama sound, rowed by draw count like mitamaPrefab;
	/// the -1 padding is never read because PlayMitamaDispSE reads only drawMitama.Length entries.
	/// </summary>
	private float[,] mitamaSEPlayTiming = new float[,]{
		{3.46f,-1f,-1f,-1f,-1f,-1f,-1f,-1f,-1f,-1f,},
		{4.19f,4.55f,-1f,-1f,-1f,-1f,-1f,-1f,-1f,-1f,},
		{3.46f,4.1f,4.13f,-1f,-1f,-1f,-1f,-1f,-1f,-1f,},
		{3.2f,3.37f,3.55f,4.13f,-1f,-1f,-1f,-1f,-1f,-1f},
		{3.1f,3.28f,3.46f,3.64f,4.22f,-1f,-1f,-1f,-1f,-1f,},
		{3.1f,3.28f,3.46f,3.55f,3.64f,4.22f,-1f,-1f,-1f,-1f,},
		{3.1f,3.2f,3.28f,3.46f,3.55f,3.64f,4.22f,-1f,-1f,-1f,},
		{3.1f,3.2f,3.28f,3.46f,3.55f,3.64f,4.22f,4.36f,-1f,-1f,},
		{3.1f,3.2f,3.28f,3.37f,3.46f,3.55f,3.64f,4.22f,4.36f,-1f,},
		{3.1f,3.2f,3.28f,3.37f,3.46f,3.55f,3.64f,4.13f,4.22f,4.36f,},
	};	
	
	// 定数
	private string bgModelPath = "prefab/3Ddata/bg_shinboku_free";
	private Vector3 tenkoPos = new Vector3(-93.5216f, 11.5195f, 76.7693f);

	/// <summary>
	/// Stays INVALID until Init runs, and Update's switch ignores it until then.
	/// </summary>
	private STATE freeGachaState = STATE.INVALID;
	
	// 管理番号
	private List<int> effectHandles = new List<int>();
	
	#region 追加リソース
	/// <summary>
	/// Queues one asynchronous texture load per drawn mitama; ResourceManager.StartLoad in Init
	/// starts the queue, and Update's LOAD_WAIT polls it.
	/// </summary>
	private void LoadRequest()
	{
		// 小魂
		for(int i = 0; i < drawMitama.Length; i++)
		{
			string texName = MitamaUtil.GetMitama_S_FileName(drawMitama[i]);
			AtlasManager.Instance.RequestResourceLoadAsync(texName, AtlasManager.ResourceType.TEXTURE, null);
		}
	}
	
	public void RequestResourceLoad()
	{

	}

	/// <summary>
	/// The array length sets drawNum, which later indexes row drawNum-1 of the prefab and timing
	/// tables, so it must hold 1 to 10 IDs; one RarelityTexture is made per draw.
	/// </summary>
	public void Init(ushort[] _drawMitama)
	{
		base.Init();
		
		drawNum = _drawMitama.Length;
		drawMitama = _drawMitama;
		stopAnimator = new List<Animator>();

		rarelityTex = new RarelityTexture[drawNum];
		for( int i = 0; i < drawNum; i++ )
		{
			rarelityTex[i] = new RarelityTexture();
		}

		// 情報の取得だけ事前に先読み
		freeGachaState = STATE.LOAD_WAIT;
		LoadRequest();
		ResourceManager.Instance.StartLoad(false,false);	// NOTE: 常にUIレイヤー扱い
	}
	
	#endregion

	#region 初期化関数
	
	/// <summary>
	/// Called once, from Update's INIT state; LoadCmnPrefab runs before LoadMitamaPrefab, and both
	/// add to stopAnimator, so the touch handler wakes all of them together.
	/// </summary>
	private void InitUI()
	{
		InitRarelityTexture();

		SoundManager.Instance.PlayBGM(E_BGM.GACHA_ANIME);
		LoadCmnPrefab(); 
		LoadMitamaPrefab();
		LoadBGModel();
		CreateTenkoCollider();
		CreateTouchSprite();
		SetFinishAnimeCallbackFunc(FinishFreeGachaAnimation);
		SetStartAnimeCallbackFunc(StartFreeGachaAnimation);
		Set3DCamera();
		UIManager.Instance.FadeIn();
	}
	
	#endregion
	
	#region 終了 関数
	/// <summary>
	/// Removes every effect whose handle PlayFreeGachaEffect stored, clears the start and touch
	/// flags, resets the camera, then destroys the root object and the touch sprite.
	/// </summary>
	public void DestoryObject()
	{
		foreach (int handle in effectHandles)
		{
			EffectManager.Instance.RemoveEffectObject(handle);
		}
		
		//停止
		isStartAnime = false;
		isTouchTenko = false;
		
		// カメラの後処理を行う
		ResetCamera();
		
		Destroy(rootObj);
		Destroy(tenkoUISprite.gameObject);
	}
	#endregion
	
	#region 3Dオベジェクトの生成
	/// <summary>
	/// Loads each common prefab from urlHeader and parents it under rootObj; the camera prefab is
	/// the only one parented with true as the last argument.
	/// </summary>
	private void LoadCmnPrefab()
	{
		for(int i = 0; i < CMN_NUM; i++)
		{
			Object obj = Resources.Load(urlHeader + cmnPrefab[i]);
			GameObject prefab = Instantiate(obj) as GameObject;
			
			if(isStopCmnPrefab[i])
			{
				Animator anim = prefab.GetComponent<Animator>();
				anim.enabled = false;
				stopAnimator.Add(anim);
			}
			
			if( i == TENKO_IDX)
			{
				prefab.transform.position = tenkoPos;

				tenkoMotionCtrl = prefab.AddComponent<TenkoMotionController>();
				// When the tenko motion ends, EndAnimation is called.
				tenkoMotionCtrl.SetEndTenkoGachaMotionCallbackFunc(EndAnimation);
				
				tenkoAnimator = prefab.GetComponent<Animator>();
			}
			
			if(i == HOUGYOKU_IDX)
			{
				SetFriendMrkTexture(prefab);
				// The hougyoku starts hidden; TouchTenko reactivates it through stopAnimator.
				prefab.SetActive(false);
			}
			
			if(i == CAMERA_IDX)
			{
				cameraAnimator = prefab.GetComponent<Animator>();
			}
			
			if(i == 0)
			{
				UIManager.RelateParentChild(rootObj, prefab, true);
			}
			else
			{
				UIManager.RelateParentChild(rootObj, prefab, false);
			}
		}
	}
	
	private void LoadBGModel()
	{
		string path = bgModelPath;
		Object obj = Resources.Load(path);
		GameObject prefab = Instantiate(obj) as GameObject;

		UIManager.RelateParentChild(rootObj, prefab, false);
	}
	
	/// <summary>
	/// Example: with three draws, row 2 loads mitama_10, _03 and _09, and drawMitama[0], [1] and
	/// [2] skin them in that order.
	/// </summary>
	private void LoadMitamaPrefab()
	{
		for(int i = 0; i < MITAMA_MAX; i++)
		{
			if(mitamaPrefab[drawNum-1,i] == string.Empty)
			{
				break;
			}
			
			
			Object obj = Resources.Load(urlHeader + mitamaPrefab[drawNum-1,i]);
			GameObject prefab = Instantiate(obj)  as GameObject;
			
			
			// 停止
			Animator anim = prefab.GetComponent<Animator>();
			// Each mitama animator stays frozen until TouchTenko re-enables it.
			anim.enabled = false;
			stopAnimator.Add(anim);
			
			SetRarelityTexture(prefab, drawMitama[i], false);
			
			// 親子関係
			UIManager.RelateParentChild(rootObj, prefab, false);
		}
	}

	/// <summary>
	/// Looks up the named sprite in the scene atlas and maps a 128 by 128 region at its UV onto the
	/// hougyoku model; the UV is cast to short to fit RECTS16.
	/// </summary>
	private void SetFriendMrkTexture( GameObject fbxObj )
	{
		GameObject heightObj = fbxObj.transform.Find("Hougyoku_grid").gameObject;

		string spriteName = "gty_prt_3d_01";
		RECTS16 rects = new RECTS16();
		UIAtlas src_atlas = UIManager.Instance.UISceneAtlas;
		Vector2 uv = GetSpriteUV( src_atlas, spriteName );
		
		// テクスチャのUV
		rects = new RECTS16((short)uv.x, (short)uv.y, 128, 128);
		//テクスチャの設定
		SetAtlasTexture(fbxObj, src_atlas, rects);
	}

	private void CreateTenkoCollider()
	{
		UILayoutActiveSprite layout;
		// A black fadeMask sprite on the middle layer, at alpha 0.01 so it is almost invisible,
		// becomes the area the player taps to start.
		layout = new UILayoutActiveSprite(UILayer.LAYER_MIDDLE, "fadeMask", 270, 520, 400, 550);
		layout.uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		GameObject panelObj = UIManager.Instance.CreateActiveSprite(layout);
		panelObj.AddComponent<ASpriteInteract>();
		tenkoUISprite = panelObj.GetComponent<UISprite>();
		tenkoUISprite.color = Color.black;
		tenkoUISprite.alpha = 0.01f;
		SetupPushTenkoCallback (TouchTenko);

	}

	/// <summary>
	/// Does nothing if the touch sprite or its ASpriteInteract is missing; otherwise it sets the
	/// callback and enables the button.
	/// </summary>
	public void SetupPushTenkoCallback(ASpriteInteract.PushSpriteCallback func)
	{
		if(tenkoUISprite != null)
		{
			ASpriteInteract collider = tenkoUISprite.gameObject.GetComponent<ASpriteInteract>();
			if(collider != null)
			{
				collider.SetPushSpriteCallbackFunc(func);
				collider.isEnableBtn = true;
			}
		}
	}
	
	private void TouchTenko()
	{
		// Enables and activates every stopped animator, including the hidden hougyoku, before the
		// isTouch flags start the tenko and camera motion.
		for (int i = 0; i < stopAnimator.Count; i++) {
			stopAnimator[i].enabled = true;
			stopAnimator[i].gameObject.SetActive (true);
		}
		tenkoAnimator.SetBool("isTouch", true);
		cameraAnimator.SetBool("isTouch", true);
		// The touch area is hidden so a second tap cannot restart the sequence.
		tenkoUISprite.gameObject.SetActive(false);
		isTouchTenko = true;

		StartGachaAnimation();
	}

	#endregion
	
	#region 終了*開始演出
	
	// 終了時
	private void FinishFreeGachaAnimation()
	{
		//サウンドをメインBGMに変更する
		SoundManager.Instance.PlayBGM(E_BGM.MAIN);
		
		// 上部のゲームステータスを表示する
		UserStatus gsObj = gameObject.GetComponent<UserStatus>();
		if(gsObj != null)
		{
			gsObj.Show();
		}
		
		// ガチャ背景を非表示
		GachaManager gachaManager = gameObject.GetComponent<GachaManager>();
		gachaManager.HideBG(false);
		
		// Reuses an existing GachaResult on this object or adds a new one.
		GachaResult result = gameObject.GetComponent<GachaResult>();
		if(result == null)
		{
			result = gameObject.AddComponent<GachaResult>();
		}
		
		//エフェクトを表示する
		UIEffect uiEffect = gameObject.GetComponent<UIEffect>();
		if(uiEffect != null)
		{
			uiEffect.SetActive(true);
		}
		
		result.SetFinishGachaResultCallbackFunc(FinishFreeResult);
		result.OnCreate(drawMitama, UILayer.LAYER_MIDDLE);
		
		// The names match the string-based StartCoroutine calls in StartFreeGachaAnimation, which
		// StopCoroutine(string) requires to stop them.
		StopCoroutine("PlayFreeGachaSE");
		StopCoroutine("PlayMitamaDispSE");
		StopCoroutine("PlayFreeGachaEffect");
	}
	
	// 開始時
	private void StartFreeGachaAnimation()
	{
		StartCoroutine("PlayFreeGachaSE");
		StartCoroutine("PlayMitamaDispSE");
		StartCoroutine("PlayFreeGachaEffect");
	}
	#endregion

	#region コルーチン関数
	
	private IEnumerator PlayFreeGachaSE()
	{
		// Times are absolute seconds from the start, so each wait is the gap to the previous
		// entry; for example, the second sound plays 0.312 s after the first, at 0.443 s.
		float[] timing = new float[]{
			0.131f,
			0.443f,
			0.677f,
			1.176f,
			1.311f,
			1.949f,
			2.518f,
		};
		
		int idx = 0;
		yield return new WaitForSeconds(timing[idx++]);
		SoundManager.Instance.PlayVoice(E_VOICE.QUESTION);
		
		
		yield return new WaitForSeconds(timing[idx] - timing[idx-1]);
		SoundManager.Instance.PlaySE(E_SE.GTY_TENKO_01, 0.5f);
		idx++;
		
		yield return new WaitForSeconds(timing[idx] - timing[idx-1]);
		SoundManager.Instance.PlaySE(E_SE.MITAMA_END, 0.5f);
		idx++;
		
		yield return new WaitForSeconds(timing[idx] - timing[idx-1]);
		SoundManager.Instance.PlayVoice(E_VOICE.ANSWER_CHEERFUL);
		idx++;
		
		yield return new WaitForSeconds(timing[idx] - timing[idx-1]);
		SoundManager.Instance.PlaySE(E_SE.GTY_TENKO_03, 0.5f);
		idx++;
		
		yield return new WaitForSeconds(timing[idx] - timing[idx-1]);
		SoundManager.Instance.PlaySE(E_SE.GTYA_MTM_01, 0.5f);
		idx++;
		
		yield return new WaitForSeconds(timing[idx] - timing[idx-1]);
		SoundManager.Instance.PlaySE(E_SE.GTYA_MTM_02, 0.5f);
		idx++;
	}
	
	
	/// <summary>
	/// idx always equals i, so the first sound waits the full first table entry and each later one
	/// waits the gap to the previous entry.
	/// </summary>
	private IEnumerator PlayMitamaDispSE()
	{
		int idx = 0;
		for(int i = 0; i < drawMitama.Length; i++)
		{
			if(i == 0)
				yield return new WaitForSeconds(mitamaSEPlayTiming[drawMitama.Length - 1, idx] + MARGIN);
			else
			{
				yield return new WaitForSeconds(mitamaSEPlayTiming[drawMitama.Length - 1, idx] - mitamaSEPlayTiming[drawMitama.Length - 1, idx-1] + MARGIN);
			}
			SoundManager.Instance.PlaySE(E_SE.GTYA_MTM_05, 0.5f);
			idx++;
		}
	}
	
	private IEnumerator PlayFreeGachaEffect()
	{
		yield return new WaitForSeconds (2f);

		// Both effects are placed at the horizontal centre, 50 below half the image height.
		int posX = UIManager.Instance.ImageWidth / 2;
		int posY = UIManager.Instance.ImageHeight / 2 - 50;

		EffectRequestParam param = new EffectRequestParam(
			EffectID.EFF_GTY_FREE_BRILLIANTLY,
			posX, posY, 0f,
			EffectRequestParam.TYPE.UI,
			EffectRequestParam.LAYER.UI_FG_EFFECT,
			null);
		int handle = EffectManager.Instance.RequestEffect(param);
		
		// Handles are kept so DestoryObject can remove the effects; the second effect follows
		// 0.166 s after the first.
		effectHandles.Add(handle);
		
		yield return new WaitForSeconds (0.166f);

		EffectRequestParam param2 = new EffectRequestParam(
			EffectID.EFF_GTY_FREE_CONCENTRATED_LINEWORK,
			posX, posY, 0f,
			EffectRequestParam.TYPE.UI,
			EffectRequestParam.LAYER.UI_FG_EFFECT,
			null);
		handle = EffectManager.Instance.RequestEffect(param2);
		
		effectHandles.Add(handle);
	}
	#endregion
	
	
	#region 終了・再抽選処理
	
	private void FinishFreeResult()
	{
		// Shows the FreeGacha UI again, then removes this animation component from the object.
		FreeGacha freeGacha = gameObject.GetComponent<FreeGacha>();
		freeGacha.ShowUI();
		
		Destroy(gameObject.GetComponent<FreeGachaAnimation>());
	}
	
	#endregion
	
	#region Tenko用関数
	
	// フリーガチャの天降終了時
	private void EndTenkoFreeGachaMotion()
	{
		// Forwards the end of the tenko motion to the base EndAnimation.
		EndAnimation();
	}

	#endregion
	
	// Use this for initialization
	void Start()
	{

	}
	// Update is called once per frame
	public override void Update()
	{
		// The base update runs first each frame, before this state machine advances.
		base.Update();
		
		switch(freeGachaState)
		{
		case STATE.LOAD_WAIT:
			// Waits until the texture requests from LoadRequest have finished loading.
			if(ResourceManager.Instance.IsBusy() == false)
			{
				freeGachaState = STATE.INIT;
			}
			break;
		case STATE.INIT:
			InitUI();
			freeGachaState = STATE.INIT_WAIT;
			break;
		case STATE.INIT_WAIT:
			// Waits for the fade-in started by InitUI to finish before entering UPDATE.
			if (UIManager.Instance.IsFading() == false) {
				freeGachaState = STATE.UPDATE;
			}
			break;
		}
		
	}
}
