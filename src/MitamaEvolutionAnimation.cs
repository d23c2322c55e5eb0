/*
 * Plays the evolution composition animation for one base card and its materials. Init hides every
 * UI panel, sets up one aura per material, starts the composition BGM and queues texture loads.
 * Update then runs a state machine: it starts the load, waits for it to finish, instantiates the
 * prefabs, waits for the fade, and then updates each frame. The Animators of the instantiated
 * prefabs are collected so that a tap can fire "isTouch" on all of them at once. The card
 * controller swaps in the post-evolution texture partway through. The base-class finish callback
 * restores BGM and panels, then forwards to the callback registered here.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MitamaEvolutionAnimation : MitamaAnimationBase
{
	private string urlHeader = "prefab/animation/camera/composition/ShinkaGousei/";
	
	/// <summary>
	/// Index 0 is the camera and is parented differently from the rest. The CARD_IDX entry gets a
	/// rarity suffix appended, for example "ShinkaGouseiCard01_A_" plus "Gold".
	/// </summary>
	string[] cmnPrefab = {"ShinkaGousei_camera", "ShinkaGouseiCard01_A_", "ShinkaGousei_text", "ShinkaGousei_Black_Mat"};
	int CARD_IDX = 1;
	int TEXT_IDX = 2;
	int BLACK_IDX = 3;
	
	/// <summary>
	/// Row mitamaNum-1 is used, and only its first mitamaNum columns are read. Row k holds k+1
	/// names, so the table covers 1 to 5 materials. With 3 materials, row 2 gives mitama_05, _04
	/// and _02 in that order.
	/// </summary>
	string[,] mitamaPrefab = {
		{"ShinkaGousei_mitama_05", "", "", "", ""},
		{"ShinkaGousei_mitama_01", "ShinkaGousei_mitama_03", "", "", ""},
		{"ShinkaGousei_mitama_05", "ShinkaGousei_mitama_04", "ShinkaGousei_mitama_02", "", ""},
		{"ShinkaGousei_mitama_01", "ShinkaGousei_mitama_02", "ShinkaGousei_mitama_03", "ShinkaGousei_mitama_04", ""},
		{"ShinkaGousei_mitama_01", "ShinkaGousei_mitama_02", "ShinkaGousei_mitama_03", "ShinkaGousei_mitama_04", "ShinkaGousei_mitama_05"}
	};
	
	/// <summary>
	/// Laid out like mitamaPrefab, so column i is the aura prefab for material i in the same slot.
	/// </summary>
	string[,] mitamaAttrPrefab = {
		{"ShinkaGousei_mitama_effects_05", "", "", "", ""},
		{"ShinkaGousei_mitama_effects_01", "ShinkaGousei_mitama_effects_03", "", "", ""},
		{"ShinkaGousei_mitama_effects_05", "ShinkaGousei_mitama_effects_04", "ShinkaGousei_mitama_effects_02", "", ""},
		{"ShinkaGousei_mitama_effects_01", "ShinkaGousei_mitama_effects_02", "ShinkaGousei_mitama_effects_03", "ShinkaGousei_mitama_effects_04", ""},
		{"ShinkaGousei_mitama_effects_01", "ShinkaGousei_mitama_effects_02", "ShinkaGousei_mitama_effects_03", "ShinkaGousei_mitama_effects_04", "ShinkaGousei_mitama_effects_05"}
	};
	
	/// <summary>
	/// The {0:00} format pads the index to two digits, so index 3 becomes "..._03".
	/// </summary>
	string evoTextTextureNameFormat = "bundle/texture/mitama/gty_prt_font_" + "{0:00}";
	
	/// <summary>
	/// Material count; it selects the prefab table row and bounds both prefab loops.
	/// </summary>
	int						mitamaNum;
	
	private EvolutionAnimationCtrl	evolutionAnimeCtrl;
	/// <summary>
	/// Every effect requested by PlayEvolutionAnimationEffect is recorded here so DestoryObject can
	/// remove it.
	/// </summary>
	private List<int>				effectHandles = new List<int>();
	/// <summary>
	/// Orb objects from LoadMitamaPrefab; they become the parents of the per-orb effects.
	/// </summary>
	private List<GameObject>		materialMitamaList = new List<GameObject>();
	
	private GameObject baseCardObj;
	private GameObject blackObj;
	/// <summary>
	/// Its animated local z position is read each frame as the alpha of blackObj.
	/// </summary>
	private GameObject alphaObj;
	
	//ここでアニメーションの再生が終わったらコールバック
	private List<Animator>		animatorList;
	/// <summary>
	/// Set by SetFinishAnimeCallbackFunc and invoked from FinishEvolutionAnimation.
	/// </summary>
	private FinishAnimeCallbackFunc callback2;

	//内部ステート

	private STATE mitamaEvoState = STATE.INVALID;
	
	/// <summary>
	/// Update moves through these states in declaration order, at most one step per frame. The
	/// state stays INVALID, and Update does nothing, until Init sets REQ_LOAD.
	/// </summary>
	private enum STATE
	{
		REQ_LOAD = 0,			// ロード
		WAIT_LOAD,
		INIT,					// 初期化
		INIT_WAIT, 
		UPDATE,					// 更新
		MAX_STATE,
		INVALID = -1,
	};
	
	//コールバックで実行する処理を登録
	public void SetFinishAnimeCallbackFunc(FinishAnimeCallbackFunc func)	{callback2 = func;}
	
	//進化アニメーションの初期化
	public void Init (int[] _materialMitama, VMitama _baseMitama)
	{
		// Every UI layer is disabled for the animation; FinishEvolutionAnimation re-enables the
		// same range.
		for (int i = 0; i < (int)UILayer.MAX_LAYER_TYPE; ++i)
		{
			UIManager.Instance.SetEnablePanel(false , (UILayer)i);
		}
		
		animatorList = new List<Animator>();
		
		// One aura per material is allocated before InitAttrAuraTexture is called.
		attrAura = new AttributeAura[_materialMitama.Length];
		for(int i = 0; i < attrAura.Length; i++)
		{
			attrAura[i] = new AttributeAura();
		}
		
		InitAttrAuraTexture();
		
		isStartAnime = false;
		
		base.Init();
				
		mitamaNum   = _materialMitama.Length;
		
		materialMitama = _materialMitama;
		baseMitama     = _baseMitama;
		
		baseMitamaID = baseMitama.MitamaID;
		
		SoundManager.Instance.PlayBGM(E_BGM.COMPOSITION);
		
		// RequestResourceLoad only queues requests. Update's REQ_LOAD step then calls
		// ResourceManager.StartLoad and waits until it is no longer busy before building anything.
		mitamaEvoState = STATE.REQ_LOAD;
		
		RequestResourceLoad();
	}

	//  ロード
	private void RequestResourceLoad()
	{
		// Queues the card textures for the pre- and post-evolution IDs, one small texture per
		// material, both card back textures, and one text texture for every rarity icon. Loading
		// all rarities means SetTextTexture can later pick any of them.
		string url;
		//進化前のステートス
		url = MitamaUtil.GetMitamaCard_Path() + MitamaUtil.GetMitamaCardFileName(DataManager.GetVMitama().BeforeMitamaID);
		AtlasManager.Instance.RequestResourceLoadAsync(url, AtlasManager.ResourceType.TEXTURE);
		
		//進化後のステートス
		url = MitamaUtil.GetMitamaCard_Path() + MitamaUtil.GetMitamaCardFileName(DataManager.GetVMitama().AfterMitamaID);
		AtlasManager.Instance.RequestResourceLoadAsync(url, AtlasManager.ResourceType.TEXTURE);
		
		//素材の祈凸
		for(int i=0 ; i < materialMitama.Length ; i++)
		{
			url = MitamaUtil.GetMitama_S_FilePath() + MitamaUtil.GetMitama_S_FileName(materialMitama[i]);
			AtlasManager.Instance.RequestResourceLoadAsync(url, AtlasManager.ResourceType.TEXTURE);
		}
		
		// 裏面
		url = GetBaseCardBackTextureName(DataManager.GetVMitama().BeforeMitamaID);
		AtlasManager.Instance.RequestResourceLoadAsync(url, AtlasManager.ResourceType.TEXTURE);
		url = GetBaseCardBackTextureName(DataManager.GetVMitama().AfterMitamaID);
		AtlasManager.Instance.RequestResourceLoadAsync(url, AtlasManager.ResourceType.TEXTURE);
		
		// 文字用
		for(MitamaUtil.RarityIcon icon = MitamaUtil.RarityIcon.START; icon < MitamaUtil.RarityIcon.MAX_RARITY_ICON; icon++)
		{
			var textureName = string.Format(evoTextTextureNameFormat, (int) icon);
			AtlasManager.Instance.RequestResourceLoadAsync(textureName, AtlasManager.ResourceType.TEXTURE);
		}
	}
	
	//UI初期化
	private void InitUI()
	{
		// ロード期間(OPのアニメーション)
		LoadCmnPrefab();			// 共通プレハブ
		// Runs after LoadCmnPrefab, so the card and text animators are already first in
		// animatorList.
		LoadMitamaPrefab();			// 神魂プレハブ
		
		// A background model on an existing SceneMitama component is reused and shown. Otherwise
		// one is loaded and parented under rootObj.
		SceneMitama sceneMitama = gameObject.GetComponent<SceneMitama>();
		
		if(sceneMitama != null)
		{
			bgObj = sceneMitama.Bg3DModel;
			bgObj.SetActive(true);			
		}
		else
		{
			bgObj = LoadBGModel();
			UIManager.RelateParentChild(rootObj, bgObj, false);	
		}
		
		Set3DCamera();
		
		// The coroutines are started by name so that StopCoroutine with the same string can stop
		// them on finish or on a tap.
		base.SetFinishAnimeCallbackFunc(new AnimationCameraBase.FinishAnimeCallbackFunc(FinishEvolutionAnimation));
		StartCoroutine("PlayEvolutionAnimationSE");
		StartCoroutine("PlayEvolutionAnimationEffect");
		playSEFuncName = string.Empty;
		
		// Setup is complete at this point, so the loading indicator is hidden.
		UIManager.Instance.SetDispNowLoading(false);
	}
	
	// オブジェクト破棄
	public void DestoryObject()
	{
		// The orb objects are not destroyed one by one; they are children of rootObj and go when
		// it is destroyed.
		materialMitamaList.Clear();
		foreach(var handle in effectHandles)		EffectManager.Instance.RemoveEffectObject(handle);	// エフェクトを消す
		effectHandles.Clear();
		
		ResetCamera();
		Destroy(rootObj);
	}
	
	
	// 共通プレハブの読み込み
	private void LoadCmnPrefab()
	{
		// Each common prefab is loaded from Resources, instantiated, its Animator recorded if
		// present, and then given the setup for its index.
		for(int i=0 ; i < cmnPrefab.Length ; i++)
		{
			string assetName = urlHeader + cmnPrefab[i];
			
			if(i == CARD_IDX)
			{
				string rarelityString = GetMitamaRarelityString();
				assetName = assetName + rarelityString;
				Debug.Log("assetName = " + assetName);
			}
			
			Object obj = Resources.Load(assetName);
			GameObject fbxObj = Instantiate(obj) as GameObject;
			
			Animator anim = fbxObj.GetComponent<Animator>();
			
			if(anim != null)
			{
				animatorList.Add(anim);
			}
			
			if(i == CARD_IDX)
			{
				// The controller is added only once and reused if it already exists. Its callbacks
				// are re-registered on each load.
				if(evolutionAnimeCtrl == null)
				{
					evolutionAnimeCtrl = fbxObj.AddComponent<EvolutionAnimationCtrl>();
				}
				
				evolutionAnimeCtrl.SetAfterEvolutionCallbackFunc(new EvolutionAnimationCtrl.AfterEvolutionCallbackFunc(SetAfterEvolutionMitamaTexture));
				evolutionAnimeCtrl.SetFinishAnimationCallbackFunc(new EvolutionAnimationCtrl.FinishEvolutionAnimationCallbackFunc(FinishEvolutionAnime));
				
				baseCardObj = fbxObj;
				
				// The card starts with the pre-evolution texture; SetAfterEvolutionMitamaTexture
				// swaps it later.
				SetCardTexture(fbxObj, DataManager.GetVMitama().BeforeMitamaID);

				Animator animator = fbxObj.GetComponent<Animator>();
				// Root motion is turned off so the card's animation does not move the object
				// itself.
				animator.applyRootMotion = false;
			}
			
			if(i == TEXT_IDX)
			{
				SetTextTexture(fbxObj);
			}
			
			if(i == BLACK_IDX)
			{
				//アルファ参照用オブジェクト
				alphaObj = fbxObj.transform.FindChild("Black_Mat").gameObject;
				//黒いオブジェクトのテキスチャを設定
				blackObj = fbxObj.transform.FindChild("Plane_Black").gameObject;
				// The black plane starts fully transparent; UpdateNormal drives its alpha from
				// then on.
				blackObj.renderer.material.color = new Color(0f , 0f , 0f , 0f);
			}
			
			
			// Only the camera prefab is parented with true; the others use false.
			if(i == 0)
			{
				UIManager.RelateParentChild(rootObj, fbxObj, true);
			}
			else
			{
				UIManager.RelateParentChild(rootObj, fbxObj, false);
			}
		}
	}
	
	/// <summary>
	/// Maps the post-evolution rarity to the card prefab suffix. RAINBOW_SP shares the "Rainbow"
	/// prefab. Any other icon logs an error and falls back to "Normal".
	/// </summary>
	private string GetMitamaRarelityString()
	{
		int mitamaID = DataManager.GetVMitama().AfterMitamaID;
		Rarity rarity = DataManager.GetArrayMitama().GetRarity(mitamaID);
		MitamaUtil.RarityIcon rarelityIcon = MitamaUtil.GetRarityIcon(rarity);
		
		switch(rarelityIcon)
		{
		case MitamaUtil.RarityIcon.START: return "Normal";
		case MitamaUtil.RarityIcon.SILVER:return "Silver";
		case MitamaUtil.RarityIcon.GOLD:  return "Gold";
		case MitamaUtil.RarityIcon.RAINBOW: return "Rainbow";
		case MitamaUtil.RarityIcon.RAINBOW_SP: return "Rainbow";
		}
		Debug.LogError("Invalid Icon");		
		return "Normal";
	}
	
	// 神魂プレハブの読み込み
	private void LoadMitamaPrefab()
	{
		// The first pass creates the orbs and their card textures; the second pass creates the
		// matching aura prefabs.
		for(int i=0 ; i < mitamaNum ; i++)
		{
			Object obj = Resources.Load(urlHeader + mitamaPrefab[mitamaNum-1, i]);
			GameObject fbxObj = Instantiate(obj) as GameObject;
			
			Animator anim = fbxObj.GetComponent<Animator>();
			if(anim != null)
			{
				animatorList.Add(anim);
			}
			
			UIManager.RelateParentChild(rootObj, fbxObj, false);
			SetMaterialCardTexture(fbxObj, i);
			materialMitamaList.Add(fbxObj);
		}
		
		for(int i=0 ; i < mitamaNum ; i++)
		{
			Object obj = Resources.Load(urlHeader + mitamaAttrPrefab[mitamaNum-1, i]);
			GameObject fbxObj = Instantiate(obj) as GameObject;
			
			Animator anim = fbxObj.GetComponent<Animator>();
			if(anim != null)
			{
				animatorList.Add(anim);
			}
			
			UIManager.RelateParentChild(rootObj, fbxObj, false);
			// The aura texture is chosen by the material ID in the same slot i.
			SetAttrAuraTexture(fbxObj, materialMitama[i]);			
		}
	}
	
	//文字プレハブにテクスチャ設定
	private void SetTextTexture(GameObject fbxObj)
	{
		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
		MitamaUtil.RarityIcon rarity = MitamaUtil.GetRarityIcon(arrayMitama.GetRarity(DataManager.GetVMitama().AfterMitamaID));
		// The first four icons map to 0 to 3, and every other icon maps to 4. For example, GOLD
		// gives 2, so the texture used is "..._02".
		int rarelity = 0;
		if(rarity == MitamaUtil.RarityIcon.START)
		{
			rarelity = 0;
		}
		else if(rarity == MitamaUtil.RarityIcon.SILVER)
		{
			rarelity = 1;
		}
		else if(rarity == MitamaUtil.RarityIcon.GOLD)
		{
			rarelity = 2;
		}
		else if(rarity == MitamaUtil.RarityIcon.RAINBOW)
		{
			rarelity = 3;
		}
		else 
		{
			rarelity = 4;
		}
		
		GameObject textObj = fbxObj.transform.Find("TEXT").gameObject;
		
		string textureName = string.Format(evoTextTextureNameFormat, rarelity);
		
		// テキストの設定
		textObj.renderer.material.color = Color.white;
		var temp = textureName;
		// The texture was queued in RequestResourceLoad, so it is already loaded by the INIT
		// state.
		textObj.renderer.material.mainTexture = ResourceManager.Instance.GetLoadedContentsObject(temp) as Texture2D;
	}
	
	//進化後の神魂に差し替える
	private void SetAfterEvolutionMitamaTexture()
	{
		// Called by the card controller partway through the animation, and also directly when a
		// tap skips ahead.
		int afterMitamaID = DataManager.GetVMitama().AfterMitamaID;
		SetCardTexture(baseCardObj, afterMitamaID);
	}
	
	//アニメーション終了時のデリゲート
	private void FinishEvolutionAnime()	{ isStartAnime = true;	}
	
	//エフェクト再生命令
	IEnumerator PlayEvolutionAnimationSE()
	{
		// These are absolute times. Each wait is the gap since the previous sound: 0, 1.55 and
		// 3.73 seconds, so the sounds fire at 0, 1.55 and 5.28 seconds.
		float[] playTiming = new float[] {0.0f, 1.55f, 5.28f};
		E_SE[] label = new E_SE[] { E_SE.TITLE_END, E_SE.MTM_GOUSEI_02, E_SE.MTM_GOUSEI_03};
		for (int i = 0;i < playTiming.Length ;i++ )
		{
			if (i == 0)
			{
				yield return new WaitForSeconds(playTiming[i]);
				SoundManager.Instance.PlaySE(label[i] , 0.5f);
			}
			else
			{
				yield return new WaitForSeconds(playTiming[i]  - playTiming[i-1]);
				SoundManager.Instance.PlaySE(label[i] , 0.5f);
			}
		}
	}

	/// <summary>
	/// Registered as the base-class finish callback. It restores the main BGM and all UI panels,
	/// runs callback2, then stops both coroutines.
	/// </summary>
	private void FinishEvolutionAnimation()
	{
		SoundManager.Instance.PlayBGM(E_BGM.MAIN);
		
		for (int i = 0; i < (int)UILayer.MAX_LAYER_TYPE; ++i)
		{
			UIManager.Instance.SetEnablePanel(true , (UILayer)i);
		}
		
		if(callback2 != null)
			callback2();
		
		StopCoroutine("PlayEvolutionAnimationSE");
		StopCoroutine("PlayEvolutionAnimationEffect");
	}
	
	
	/// <summary>
	/// Timeline from start: orb appear effects at 0s; lightning on the card controller at 2s;
	/// material light per orb at 2.5s; the evolution particle at 3.33s; ribbon, card frame glow and
	/// rarity confetti at 5.33s.
	/// </summary>
	IEnumerator PlayEvolutionAnimationEffect()
	{
		// エフェクト再生
		int handle = 0; // エフェクト用変数
		
		// オーブから立ち上るエフェクト
		foreach(var obj in materialMitamaList)
		{
			var param = new EffectRequestParam(EffectID.EFF_MTM_APPEAR_MITAMA_SHORT, Vector3.zero, 0f, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, obj);
			var handle0 = EffectManager.Instance.RequestEffect(param);
			effectHandles.Add(handle0);
		}
		
		// オーブから立ち上るパーティクル
		yield return new WaitForSeconds(2);
		{
			var param3 = new EffectRequestParam(EffectID.EFF_MTM_EVOLUTION_LIGHTNING , Vector3.zero , 0 , EffectRequestParam.TYPE.NORMAL , EffectRequestParam.LAYER.BG_EFFECT , evolutionAnimeCtrl.gameObject);
			handle = EffectManager.Instance.RequestEffect(param3);
		}
		var objLightning = EffectManager.Instance.GetEffectObject(handle);
		objLightning.transform.localScale = Vector3.one;
		effectHandles.Add(handle);
		
		var effObj = EffectManager.Instance.GetEffectObject (handle);
		// A QT_AlphaLifeTime component is attached to the lightning and given a lifetime of 1.8
		// seconds.
		QT_AlphaLifeTime	qalt = effObj.AddComponent<QT_AlphaLifeTime> ();
		if (qalt != null) {
			qalt.SetLifeTime (1.8f);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// 光の球から出るエフェクト
		foreach(var obj in materialMitamaList)
		{
			var param4 = new EffectRequestParam(EffectID.EFF_MTM_MATERIAL_LIGHT, Vector3.zero, 0 , EffectRequestParam.TYPE.NORMAL , EffectRequestParam.LAYER.FG_EFFECT, obj);
			var handle0 = EffectManager.Instance.RequestEffect(param4);
			effectHandles.Add(handle0);
		}
		
		// 進化パーティクル
		yield return new WaitForSeconds(0.83f);
		int posX = UIManager.Instance.ImageWidth / 2;
		// The centre of the screen, raised by 50. For a 1280x720 image this gives (640, 310).
		int posY = UIManager.Instance.ImageHeight / 2-50;
		{
			var param = new EffectRequestParam(EffectID.EFF_MTM_EVOLUTION, posX, posY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
			handle = EffectManager.Instance.RequestEffect(param);
		}
		effectHandles.Add(handle);
		var objPARTI = EffectManager.Instance.GetEffectObject(handle);
		QT_AlphaLifeTime	qalt2 = objPARTI.AddComponent<QT_AlphaLifeTime> ();
		if (qalt2 != null) {
			qalt2.SetLifeTime (1.5f);
		}

		// リボン
		yield return new WaitForSeconds(2f);
		{
			var param2 = new EffectRequestParam(EffectID.EFF_TRAINING_STG_EFFECT_END, posX, posY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
			handle = EffectManager.Instance.RequestEffect(param2);
		}
		
		effectHandles.Add(handle);
		
		// 祈凸全体の輝き
		var newMitamaID = DataManager.GetVMitama().AfterMitamaID;
		{
			// The frame glow is parented to the card and chosen by the post-evolution ID's rarity.
			var param = new EffectRequestParam(GetCardFrameRarityEffectId(newMitamaID), Vector3.zero, 0, EffectRequestParam.TYPE.NORMAL, EffectRequestParam.LAYER.FG_EFFECT, baseCardObj);
			handle = EffectManager.Instance.RequestEffect(param);
		}
		var effObj2 = EffectManager.Instance.GetEffectObject(handle);
		effObj2.transform.localScale = Vector3.one;
		
		effectHandles.Add(handle);
			
		// レアリティと紙吹雪
		var mitamaID = DataManager.GetVMitama().AfterMitamaID;
		{
			var param = new EffectRequestParam(GetAppearRarityEffectId(mitamaID, true), posX, posY, 0, EffectRequestParam.TYPE.UI, EffectRequestParam.LAYER.UI_FG_EFFECT, null);
			handle = EffectManager.Instance.RequestEffect(param);
		}
		effectHandles.Add(handle);
		
		yield return null;
	}
	
	private void Start ()
	{
	}
	
	/// <summary>
	/// INIT runs InitUI exactly once, because the state changes in the same step.
	/// </summary>
	private void Update()
	{
		switch (mitamaEvoState)
		{
		case STATE.REQ_LOAD:
			// StartLoad is retried every frame until it returns true.
			if (ResourceManager.Instance.StartLoad(false))
			{
				mitamaEvoState = STATE.WAIT_LOAD;
			}
			break;
		case STATE.WAIT_LOAD:
			if (!ResourceManager.Instance.IsBusy())
			{
				mitamaEvoState = STATE.INIT;
			}
			break;
		case STATE.INIT:
			InitUI();
			mitamaEvoState = STATE.INIT_WAIT;
			break;
		case STATE.INIT_WAIT:
			// Interaction begins only after any screen fade has ended.
			if (!UIManager.Instance.IsFading())
				mitamaEvoState = STATE.UPDATE;
			break;
		case STATE.UPDATE:
			UpdateNormal();
			break;
		}
	}
	
	private void UpdateNormal()
	{
		base.Update();
		

		if (alphaObj != null)
		{
			// The alpha is 1 minus the local z position. At z=0 the plane is opaque black; at z=1
			// it is fully transparent.
			float ao = -alphaObj.transform.localPosition.z + 1.0f;
			Color color = new Color(0.0f , 0.0f , 0.0f , ao);
			blackObj.renderer.material.color = color;
		}
		
		//タップされたらアニメーションをスキップ
		if(Input.GetMouseButtonDown(0) && animatorList != null && animatorList.Count > 0)
		{
			for (int i = 0; i < animatorList.Count; i++)
			{
				animatorList[i].SetTrigger("isTouch");
			}
			
			isStartAnime = true;
			
			StopCoroutine("PlayEvolutionAnimationSE");
			StopCoroutine("PlayEvolutionAnimationEffect");
			
			// Only these three effect IDs are removed by ID. The ribbon, frame and rarity effects
			// still start via their handles, unless the coroutine was stopped first.
			EffectID[] removeEffNameList = {EffectID.EFF_MTM_EVOLUTION_LIGHTNING, EffectID.EFF_MTM_MATERIAL_LIGHT, EffectID.EFF_MTM_EVOLUTION};
			for (int i = 0; i < removeEffNameList.Length; ++i)
			{
				EffectManager.Instance.RemoveEffectObject(removeEffNameList[i]);
			}
			
			animatorList.Clear();
			animatorList = null;
			// Ensures the card shows the post-evolution texture even if the controller's swap
			// callback has not fired yet.
			SetAfterEvolutionMitamaTexture();
		}
	}
}
