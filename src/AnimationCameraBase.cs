/*
 * Drives a gacha reveal animation shown through the 3D scene camera. Init hides the status and
 * command UI and creates a root object, Set3DCamera attaches the camera to "ALL_Cameras" with an
 * AnimationCameraController, and each SetRarelityTexture call gives one card mesh a rarity frame
 * from the gacha atlas. InitRarelityTexture must fill the per-tier UV tables before those calls,
 * and rarelityTex must already be allocated. While isStartAnime is set, Update cycles every card
 * through the 11 frames of its tier, and a tap calls EndAnimation, which undoes the setup and then
 * runs the finish callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationCameraBase : MonoBehaviour {

	public delegate void FinishAnimeCallbackFunc();
	public delegate void StartAnimeCallbackFunc();
	/// <summary>
	/// Called last in EndAnimation, after all cleanup; when null, nothing is notified.
	/// </summary>
	private FinishAnimeCallbackFunc callbackFunk;
	/// <summary>
	/// Called by StartGachaAnimation only once the tenko has been touched.
	/// </summary>
	private StartAnimeCallbackFunc startCallbackFunc;

	/// <summary>
	/// Created in Init and destroyed in EndAnimation, so Init must run before each animation.
	/// </summary>
	protected GameObject		rootObj;

	/// <summary>
	/// Gates both the tap-to-end check and the frame cycling in Update.
	/// </summary>
	protected bool				isStartAnime;
	/// <summary>
	/// StartGachaAnimation does nothing unless this is true.
	/// </summary>
	protected bool				isTouchTenko;

	protected UISprite 			tenkoUISprite;
	protected GameObject		touchSprite;
	private Camera				animationCamera;
	protected GameObject		bgObj;

	//カードのフレームのレアリティ表示用
	protected Texture2D[]		rarelity;
	protected Vector2[]			bronzeRareUV;
	protected Vector2[]			silverRareUV;
	protected Vector2[]			goldRareUV;
	protected Vector2[]			rainbowRareUV;
	protected Vector2[]			superRainbowRareUV;
	/// <summary>
	/// START and NORMAL share the value 0, so a card marked START matches the NORMAL (bronze)
	/// branch in GetRarelitySpriteUV; NUM is 5 and INVALID is 6.
	/// </summary>
	protected enum E_Rarelity {
		START = 0,	//初期の三魂のとき
		NORMAL = 0,
		RARE,
		SUPER_RARE,
		ULTLA_RARE,
		SUPER_ULTLA_RARE,
		NUM,
		INVALID,
	}
	/// <summary>
	/// Pairs a card's mesh with its rarity tier so Update can rewrite that mesh's UVs with the
	/// current frame of the same tier.
	/// </summary>
	protected class RarelityTexture {
		private MeshFilter	meshFilter = null;
		private E_Rarelity	rare = E_Rarelity.INVALID;

		public MeshFilter MeshFilter {
			get { return meshFilter; }
			set { meshFilter = value; }
		}
		public E_Rarelity Rare {
			get { return rare; }
			set { rare = value; }
		}
	}
	/// <summary>
	/// Filled slot by slot through arrayIdx; Update walks every entry and reads its MeshFilter.
	/// </summary>
	protected RarelityTexture[] rarelityTex;
	/// <summary>
	/// Next free slot in rarelityTex: reset to 0 by Init and advanced once per SetRarelityTexture
	/// call.
	/// </summary>
	protected int		arrayIdx;
	/// <summary>
	/// Number of animation frames per tier; it sizes the UV tables, and texIdx wraps back to 0 when
	/// it reaches this value.
	/// </summary>
	protected int TEXTURE_NUM = 11;
	protected int texIdx = 0;
	/// <summary>
	/// Set by SetRarelityTexture and read by GetRarelitySpriteUV, so Update's UVs depend on at
	/// least one earlier SetRarelityTexture call.
	/// </summary>
	protected float atlasTexW;
	protected float atlasTexH;
	/// <summary>
	/// Accumulates Time.deltaTime between frame advances in Update.
	/// </summary>
	protected float animeTimer = 0.0f;
	/// <summary>
	/// Atlas sprites whose names contain this text are treated as rarity frame sprites by
	/// InitRarelityTexture.
	/// </summary>
	string mitamaRarelityIcon = "gty_mrk_icon_mitama_";

	protected FArrayMitamaData	mitamaData;

	//前に再生されていたＢＧＭを再開するコルーチン名を格納する
	protected string playSEFuncName = string.Empty;

	public void SetFinishAnimeCallbackFunc(FinishAnimeCallbackFunc func) {
		callbackFunk = func;
	}
	
	public void SetStartAnimeCallbackFunc(StartAnimeCallbackFunc func) {
		startCallbackFunc = func;
	}
	
	public bool IsStartAnime {
		get { return isStartAnime; }
		set { isStartAnime = value; }
	}
	public bool IsTouchTenko {
		get { return isTouchTenko; }
		set { isTouchTenko = value; }
	}
	public GameObject BgObj
	{
		get { return bgObj; }
		set { bgObj = value; }
	}
	/// <summary>
	/// Resets the flags and arrayIdx but not texIdx or animeTimer, so a later run resumes the frame
	/// cycle where the previous one stopped; the UI hidden here is shown again in EndAnimation.
	/// </summary>
	public virtual void Init () {
		isStartAnime	= false;
		isTouchTenko	= false;

		rootObj		= new GameObject("3DModelRoot");

		arrayIdx	= 0;

		mitamaData	= DataManager.GetArrayMitama();

		{
			UserStatus status = this.gameObject.GetComponent<UserStatus>();
			if(null != status) {
				status.Hide();
			}

			MainCommand mc = this.gameObject.GetComponent<MainCommand>();
			if(null != mc) {
				mc.Hide();
			}
		}
	}


	/**
	 *	３Ｄカメラをセットアップする
	 */
	public void Set3DCamera() {
		// The camera is reparented and given a controller here, and ResetCamera removes the
		// controller and reparents it again.
		animationCamera = CameraManager.Instance.Get3DSceneCamera;
		GameObject allCamera = GameObject.Find("ALL_Cameras").gameObject;
		animationCamera.transform.parent = allCamera.transform;
		animationCamera.gameObject.AddComponent<AnimationCameraController>();

		GameObject dire_light = GameObject.Find("Directional light");
		if(null != dire_light) {
			// The light is moved to a fixed pose for the reveal, and its colour is set to RGB (36,
			// 36, 36).
			dire_light.transform.localPosition = new Vector3(-104.5524f, 10.55386f, 110.2058f);
			dire_light.transform.localRotation = Quaternion.Euler(8.09106f, 183.4959f, 214.1446f);
			Light light = dire_light.GetComponent<Light>();
			if(null != light) {
				Color col = UIManager.GetColorFromRGB(36, 36, 36);
				light.color = col;
			}
		}
	}

	/**
	 *	カメラを元に戻す
	 */
	public void ResetCamera() {
		// Skipped when Set3DCamera never ran; the light is still moved under the parent of the 3D
		// scene root.
		if(null != animationCamera) {
			Destroy(animationCamera.GetComponent<AnimationCameraController>());
			animationCamera.transform.parent = CameraManager.Instance.Get3DSceneRoot.transform;
		}

		GameObject dire_light = GameObject.Find("Directional light");
		if(null != dire_light) {
			dire_light.transform.parent = CameraManager.Instance.Get3DSceneRoot.transform.parent;
		}
	}

	/// <summary>
	/// Points the card's plane at the gacha atlas, records its tier and writes frame 0 of that tier
	/// as UVs. Each frame is a 104x118 pixel cell whose top-left corner is stored in pixels, so x
	/// is divided by the atlas width and y is flipped (1 - y/height) because atlas y runs downward.
	/// Example: a cell at (208, 0) in a 1024x1024 atlas gives u from 0.203 to 0.305 and v from 1.0
	/// to 0.885.
	/// </summary>
	protected void SetRarelityTexture(GameObject fbxObj, int id, bool isLastMitama = false)
	{
		GameObject planeObj	= fbxObj.GetComponentInChildren<MeshRenderer>().gameObject;
		planeObj.renderer.material.color = Color.white;

		Texture atlasTex = AtlasManager.Instance.GetAtlas(SceneType.ST_GACHA).texture;
		planeObj.renderer.material.mainTexture = atlasTex;

		rarelityTex[arrayIdx].MeshFilter = fbxObj.GetComponentInChildren<MeshFilter>();

		if(rarelityTex[arrayIdx].MeshFilter == null) {
			Debug.LogError ("meshFilter Null");
		}

		FArrayMitamaData array_mitama_data = DataManager.GetArrayMitama();

		Rarity	rare = array_mitama_data.GetRarity(id);

		//Atlasを、2Dのテクスチャを使う場合は、Texture2Dのwidth,heightを使うとだめで
		//Atlasのタグ管理している下記の変数を使う。
		//本当は2DのUISprite作ってLengthを使えば横幅をとれるのだが。これを使った方がてっとりばやい。
		atlasTexW = atlasTex.width;
		atlasTexH = atlasTex.height;

		// Rarity up to RARITY_2 is bronze, 3 is silver, 4 is gold, 5 and 6 are rainbow, and any
		// higher value is super rainbow.
		if(rare <= Rarity.RARITY_2) {

			//下面をブロンズにする
			rarelityTex[arrayIdx].Rare = E_Rarelity.START;

			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(bronzeRareUV[0].x/atlasTexW		, 1.0f - bronzeRareUV[0].y/atlasTexH),
				new Vector2((bronzeRareUV[0].x+104)/atlasTexW	, 1.0f - (bronzeRareUV[0].y+118)/atlasTexH),
				new Vector2(bronzeRareUV[0].x/atlasTexW		, 1.0f - (bronzeRareUV[0].y+118)/atlasTexH),
				new Vector2((bronzeRareUV[0].x+104)/atlasTexW	, 1.0f - bronzeRareUV[0].y/atlasTexH),
			};
			// The corners go top-left, bottom-right, bottom-left, top-right, and
			// GetRarelitySpriteUV uses the same order.
			rarelityTex[arrayIdx].MeshFilter.mesh.uv = rarelityUV;
		}
		else if(rare == Rarity.RARITY_3) {
			//下面をシルバーにする
			rarelityTex[arrayIdx].Rare = E_Rarelity.RARE;

			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(silverRareUV[0].x/atlasTexW			, 1.0f - silverRareUV[0].y/atlasTexH),
				new Vector2((silverRareUV[0].x+104)/atlasTexW	, 1.0f - (silverRareUV[0].y+118)/atlasTexH),
				new Vector2(silverRareUV[0].x/atlasTexW			, 1.0f - (silverRareUV[0].y+118)/atlasTexH),
				new Vector2((silverRareUV[0].x+104)/atlasTexW	, 1.0f - silverRareUV[0].y/atlasTexH),
			};
			rarelityTex[arrayIdx].MeshFilter.mesh.uv = rarelityUV;
		}
		else if(rare == Rarity.RARITY_4) {
			//下面をゴールドにする
			rarelityTex[arrayIdx].Rare = E_Rarelity.SUPER_RARE;

			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(goldRareUV[0].x/atlasTexW		, 1.0f - goldRareUV[0].y/atlasTexH),
				new Vector2((goldRareUV[0].x+104)/atlasTexW	, 1.0f - (goldRareUV[0].y+118)/atlasTexH),
				new Vector2(goldRareUV[0].x/atlasTexW		, 1.0f - (goldRareUV[0].y+118)/atlasTexH),
				new Vector2((goldRareUV[0].x+104)/atlasTexW	, 1.0f - goldRareUV[0].y/atlasTexH),
			};
			rarelityTex[arrayIdx].MeshFilter.mesh.uv = rarelityUV;

		}
		else if(rare == Rarity.RARITY_5 || rare == Rarity.RARITY_6) {
			//下面をレインボーにする
			rarelityTex[arrayIdx].Rare = E_Rarelity.ULTLA_RARE;

			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(rainbowRareUV[0].x/atlasTexW	, 1.0f - rainbowRareUV[0].y/atlasTexH),
				new Vector2((rainbowRareUV[0].x+104)/atlasTexW	, 1.0f - (rainbowRareUV[0].y+118)/atlasTexH),
				new Vector2(rainbowRareUV[0].x/atlasTexW	, 1.0f - (rainbowRareUV[0].y+118)/atlasTexH),
				new Vector2((rainbowRareUV[0].x+104)/atlasTexW	, 1.0f - rainbowRareUV[0].y/atlasTexH),
			};
			rarelityTex[arrayIdx].MeshFilter.mesh.uv = rarelityUV;
		}
		else {
			//下面をスーパーレインボーにする
			rarelityTex[arrayIdx].Rare = E_Rarelity.SUPER_ULTLA_RARE;

			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(superRainbowRareUV[0].x/atlasTexW		, 1.0f - superRainbowRareUV[0].y/atlasTexH),
				new Vector2((superRainbowRareUV[0].x+104)/atlasTexW	, 1.0f - (superRainbowRareUV[0].y+118)/atlasTexH),
				new Vector2(superRainbowRareUV[0].x/atlasTexW		, 1.0f - (superRainbowRareUV[0].y+118)/atlasTexH),
				new Vector2((superRainbowRareUV[0].x+104)/atlasTexW	, 1.0f - superRainbowRareUV[0].y/atlasTexH),
			};
			rarelityTex[arrayIdx].MeshFilter.mesh.uv = rarelityUV;

		}
		// Advanced only after the slot is filled, so the next card takes the next entry.
		arrayIdx++;


		// The last card gets its own appearance effect; the effect is attached to the plane and
		// shrunk to a tenth of its size.
		EffectRequestParam param = new EffectRequestParam(
			isLastMitama ? EffectID.EFF_GTY_APPEAR_LAST_MITAMA : EffectID.EFF_GTY_APPEAR_MITAMA,
			Vector3.zero, 0.0f,
			EffectRequestParam.TYPE.NORMAL,
			EffectRequestParam.LAYER.FG_EFFECT,
			planeObj);
		int effectIndex = EffectManager.Instance.RequestEffect(param);
		GameObject effectObj = EffectManager.Instance.GetEffectObject(effectIndex);

		effectObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	}
	
	/// <summary>
	/// Loads frames 00 to 10, each index formatted as two digits and appended to the path prefix.
	/// </summary>
	protected void LoadRarelityTexture() {
		//カードのフレームのレアリティ表示用の処理
		//示されるレアリティに応じて、下面を青→ゴールドにする
		//１１枚のテクスチャを順番に表示する
		rarelity = new Texture2D[TEXTURE_NUM];

		string file_name = "texture/card/mtm_eff/mtm_eff_s_0_";
		for(int i = 0; i < TEXTURE_NUM; ++i) {
			rarelity[i] = Resources.Load<Texture2D>(file_name + string.Format("{0:00}", i));
		}
	}

	/// <summary>
	/// Needs a GachaManager on the same object; the background hidden here is shown again by
	/// EndAnimation.
	/// </summary>
	protected void CreateTouchSprite()
	{
		int TP_SIZE_X = 200;
		int TP_SIZE_Y = 300;
		
		UILayoutSprite	tp_prop = new UILayoutSprite(UILayer.LAYER_MIDDLE, "gty_btm_touch", TP_SIZE_X, TP_SIZE_Y, false);
		tp_prop.uiPivot = UIWidget.Pivot.TopLeft;
		touchSprite = UIManager.Instance.CreateSprite(tp_prop, null, UISprite.Type.Simple);

		GachaManager gmgr = this.gameObject.GetComponent<GachaManager>();
		gmgr.HideBG(true);
	}


	/**
	 *	アニメーションを終了する
	 */
	protected void EndAnimation() {

		// 元に戻す
		ResetCamera();

		// Cleanup runs before the callback, so the callback sees the camera restored, the flags
		// cleared and the UI visible again.
		if(null != tenkoUISprite) {
			Destroy(tenkoUISprite.gameObject);
		}
		Destroy(rootObj);

		isStartAnime = false;
		isTouchTenko = false;
		if(null != touchSprite) {
			GachaManager gmgr = this.gameObject.GetComponent<GachaManager>();
			gmgr.HideBG(false);

			Destroy(touchSprite);
			touchSprite = null;
		}

		{
			UserStatus status = this.gameObject.GetComponent<UserStatus>();
			if(null != status) {
				status.Show();
			}

			MainCommand mc = this.gameObject.GetComponent<MainCommand>();
			if(null != mc) {
				mc.Show();
			}
		}

		if(null != bgObj) {
			bgObj.SetActive(false);
		}

		// A named coroutine is stopped only when one was recorded.
		if(playSEFuncName != string.Empty) {
			StopCoroutine(playSEFuncName);
		}

		if(callbackFunk != null) {
			callbackFunk();
		}
	}


	/**
	 *	各レアリティのUVを格納する
	 */
	protected void InitRarelityTexture()
	{
		//アトラスから直接、アトラスヌのUVを取得するのはむりなので、ここに格納する
		bronzeRareUV			= new Vector2[TEXTURE_NUM];
		// Each matching sprite name is split on '_', and its last two parts give the tier (0
		// bronze to 4 super rainbow) and the frame index. For example, a name ending in "_2_07"
		// stores that sprite's pixel x, y as gold frame 7. Tiers outside 0 to 4 are ignored, and a
		// frame index must be below 11.
		silverRareUV			= new Vector2[TEXTURE_NUM];
		goldRareUV			= new Vector2[TEXTURE_NUM];
		rainbowRareUV			= new Vector2[TEXTURE_NUM];
		superRainbowRareUV	= new Vector2[TEXTURE_NUM];
		
		UIAtlas uiAtlas = AtlasManager.Instance.GetAtlas(SceneType.ST_GACHA);
		List<UISpriteData> spriteList	= uiAtlas.spriteList;
		
		for(int i = 0; i < spriteList.Count; ++i) {
			int spriteIndex = 0;
			int frameIndex = 0;
			if(spriteList[i].name.Contains(mitamaRarelityIcon)) {
				//名前を「_」で区切る。[0]から[3]で、最後はID
				string[] abbreviation = spriteList[i].name.Split(new char[] {'_'});
				spriteIndex = int.Parse(abbreviation[abbreviation.Length - 2]);
				frameIndex	= int.Parse(abbreviation[abbreviation.Length - 1]);

				Vector2 uv = new Vector2((float)spriteList[i].x, (float)spriteList[i].y);
				if(spriteIndex == 0) {
					bronzeRareUV[frameIndex] = uv;
				}
				else if(spriteIndex == 1) {
					silverRareUV[frameIndex] = uv;
				}
				else if(spriteIndex == 2) {
					goldRareUV[frameIndex] = uv;
				}
				else if(spriteIndex == 3) {
					rainbowRareUV[frameIndex] = uv;
				}
				else if(spriteIndex == 4) {
					superRainbowRareUV[frameIndex] = uv;
				}
			}
		}
	}

	/// <summary>
	/// Scans the whole list, so if several sprites share the name the last one wins; returns zero
	/// when none match, in pixels, not normalised.
	/// </summary>
	protected Vector2 GetSpriteUV(UIAtlas uiAtlas, string spriteName)
	{
		List<UISpriteData> spriteList	= uiAtlas.spriteList;
		Vector2 uv = Vector2.zero;

		for(int i = 0; i < spriteList.Count; ++i) {
			if(spriteList[i].name == spriteName) {
				uv = new Vector2((float)spriteList[i].x, (float)spriteList[i].y);
			}
		}

		return uv;
	}
	
	/// <summary>
	/// Maps a pixel rectangle to UVs with y flipped. Example: x=0, y=0, w=256, h=128 in a 512x512
	/// atlas gives (0, 0.75), (0.5, 1), (0.5, 0.75) and (0, 1). The corner order differs from the
	/// rarity frames, and these local sizes hide the fields, so Update is unaffected.
	/// </summary>
	protected void SetAtlasTexture(GameObject fbxObj, UIAtlas uiAtlas, RECTS16 rect)
	{
		GameObject planeObj	= fbxObj.GetComponentInChildren<MeshRenderer>().gameObject;
		planeObj.renderer.material.color = Color.white;
		planeObj.renderer.material.mainTexture = uiAtlas.texture;

		float atlasTexW = uiAtlas.texture.width;
		float atlasTexH = uiAtlas.texture.height;

		Vector2[] rarelityUV = 
			{
				new Vector2(rect.x/atlasTexW			, 1.0f - (rect.y+rect.h)/atlasTexH),
				new Vector2((rect.x+rect.w)/atlasTexW	, 1.0f - rect.y/atlasTexH),
				new Vector2((rect.x+rect.w)/atlasTexW	, 1.0f - (rect.y+rect.h)/atlasTexH),
				new Vector2(rect.x/atlasTexW			, 1.0f - rect.y/atlasTexH),
			};

		MeshFilter meshFilter = planeObj.GetComponentInChildren<MeshFilter>();
		//meshはインスタンスの時、帰ってくるのはコピーされたmeshの時
		meshFilter.mesh.uv = rarelityUV;
	}

	/// <summary>
	/// Needs touchSprite from CreateTouchSprite, since it is hidden once the tenko has been
	/// touched.
	/// </summary>
	protected void StartGachaAnimation()	{
		if(isTouchTenko == true){
			isStartAnime = true;

			touchSprite.SetActive(false);

			if(startCallbackFunc != null) {
				startCallbackFunc();
			}
		}
	}

	/// <summary>
	/// Loads the mitama data if Init has not run; any icon not listed falls back to the short
	/// silver effect, and the START icon uses the bronze change-success effects.
	/// </summary>
	protected EffectID GetAppearRarityEffectId(int mitamaID,bool isLong)
	{
		if(mitamaData == null) {
			mitamaData = DataManager.GetArrayMitama();
		}

		Rarity rare = mitamaData.GetRarity(mitamaID);
		EffectID effId = EffectID.EFF_GTY_APPEAR_SILVER_SHORT;
		MitamaUtil.RarityIcon	icon = MitamaUtil.GetRarityIcon(rare);
		switch(icon) {
		case MitamaUtil.RarityIcon.START:
			effId = isLong ? EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_BRONZE_L : EffectID.EFF_MTM_CHANGE_SUCCESS_TYPE_BRONZE_S;
			break;
		case MitamaUtil.RarityIcon.SILVER:
			effId = isLong ? EffectID.EFF_GTY_APPEAR_SILVER_LONG : EffectID.EFF_GTY_APPEAR_SILVER_SHORT;
			break;
		case MitamaUtil.RarityIcon.GOLD:
			effId = isLong ? EffectID.EFF_GTY_APPEAR_GOLD_LONG: EffectID.EFF_GTY_APPEAR_GOLD_SHORT;
			break;
		case MitamaUtil.RarityIcon.RAINBOW:
			effId = isLong ? EffectID.EFF_GTY_APPEAR_RAINBOW_LONG : EffectID.EFF_GTY_APPEAR_RAINBOW_SHORT;
			break;
		case MitamaUtil.RarityIcon.RAINBOW_SP:
			effId = isLong ? EffectID.EFF_GTY_APPEAR_RAINBOW_SP_LONG : EffectID.EFF_GTY_APPEAR_RAINBOW_SP_SHORT;
			break;
		default:
			break;
		}

		return effId;
	}

	/// <summary>
	/// Same lookup as the appearance effect, with the silver frame as the default.
	/// </summary>
	protected EffectID GetCardFrameRarityEffectId(int mitamaID)
	{
		if(mitamaData == null) {
			mitamaData = DataManager.GetArrayMitama();
		}

		Rarity rare = mitamaData.GetRarity(mitamaID);
		EffectID effId = EffectID.EFF_MTM_FRAME_SILVER;
		MitamaUtil.RarityIcon	icon = MitamaUtil.GetRarityIcon(rare);
		switch(icon) {
		case MitamaUtil.RarityIcon.START:
			effId = EffectID.EFF_MTM_FRAME_BRONZE;
			break;
		case MitamaUtil.RarityIcon.SILVER:
			effId = EffectID.EFF_MTM_FRAME_SILVER;
			break;
		case MitamaUtil.RarityIcon.GOLD:
			effId = EffectID.EFF_MTM_FRAME_GOLD;
			break;
		case MitamaUtil.RarityIcon.RAINBOW:
			effId = EffectID.EFF_MTM_FRAME_RAINBOW;
			break;
		case MitamaUtil.RarityIcon.RAINBOW_SP:
			effId = EffectID.EFF_MTM_FRAME_RAINBOW_SP;
			break;
		default:
			break;
		}

		return effId;
	}

	/// <summary>
	/// SCT_START and any unlisted value give silver, SCT_BIG gives gold and SCT_SUPER gives
	/// rainbow.
	/// </summary>
	protected EffectID GetCardFrameRarityEffectId(SuccessType st)
	{
		EffectID effId = EffectID.EFF_MTM_FRAME_SILVER;
		switch (st)
		{
			case SuccessType.SCT_START:
				effId = EffectID.EFF_MTM_FRAME_SILVER;
				break;
			case SuccessType.SCT_BIG:
				effId = EffectID.EFF_MTM_FRAME_GOLD;
				break;
			case SuccessType.SCT_SUPER:
				effId = EffectID.EFF_MTM_FRAME_RAINBOW;	// 虹確定
				break;
		default:
			break;
		}

		return effId;
	}
	/// <summary>
	/// Builds the UVs for frame texIdx of the card's tier with the same 104x118 cell and corner
	/// order as SetRarelityTexture; NORMAL also covers START, and NUM or INVALID return null.
	/// </summary>
	private Vector2[] GetRarelitySpriteUV(RarelityTexture rt) 
	{

		if(rt.Rare == E_Rarelity.NORMAL) {
			//下面をブロンズにする
			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(bronzeRareUV[texIdx].x/atlasTexW		, 1.0f - bronzeRareUV[texIdx].y/atlasTexH),
				new Vector2((bronzeRareUV[texIdx].x+104)/atlasTexW	, 1.0f - (bronzeRareUV[texIdx].y+118)/atlasTexH),
				new Vector2(bronzeRareUV[texIdx].x/atlasTexW		, 1.0f - (bronzeRareUV[texIdx].y+118)/atlasTexH),
				new Vector2((bronzeRareUV[texIdx].x+104)/atlasTexW	, 1.0f - bronzeRareUV[texIdx].y/atlasTexH),
			};
			return rarelityUV;
		}
		else if(rt.Rare == E_Rarelity.RARE) {
			//下面をシルバーにする
			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(silverRareUV[texIdx].x/atlasTexW		, 1.0f - silverRareUV[texIdx].y/atlasTexH),
				new Vector2((silverRareUV[texIdx].x+104)/atlasTexW	, 1.0f - (silverRareUV[texIdx].y+118)/atlasTexH),
				new Vector2(silverRareUV[texIdx].x/atlasTexW		, 1.0f - (silverRareUV[texIdx].y+118)/atlasTexH),
				new Vector2((silverRareUV[texIdx].x+104)/atlasTexW	, 1.0f - silverRareUV[texIdx].y/atlasTexH),
			};
			return rarelityUV;
		}
		else if(rt.Rare == E_Rarelity.SUPER_RARE) {
			//下面をゴールドにする
			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(goldRareUV[texIdx].x/atlasTexW		, 1.0f - goldRareUV[texIdx].y/atlasTexH),
				new Vector2((goldRareUV[texIdx].x+104)/atlasTexW	, 1.0f - (goldRareUV[texIdx].y+118)/atlasTexH),
				new Vector2(goldRareUV[texIdx].x/atlasTexW		, 1.0f - (goldRareUV[texIdx].y+118)/atlasTexH),
				new Vector2((goldRareUV[texIdx].x+104)/atlasTexW	, 1.0f - goldRareUV[texIdx].y/atlasTexH),
			};
			return rarelityUV;
		}
		else if(rt.Rare == E_Rarelity.ULTLA_RARE) {
			//下面をレインボーにする
			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(rainbowRareUV[texIdx].x/atlasTexW		, 1.0f - rainbowRareUV[texIdx].y/atlasTexH),
				new Vector2((rainbowRareUV[texIdx].x+104)/atlasTexW	, 1.0f - (rainbowRareUV[texIdx].y+118)/atlasTexH),
				new Vector2(rainbowRareUV[texIdx].x/atlasTexW		, 1.0f - (rainbowRareUV[texIdx].y+118)/atlasTexH),
				new Vector2((rainbowRareUV[texIdx].x+104)/atlasTexW	, 1.0f - rainbowRareUV[texIdx].y/atlasTexH),
			};
			return rarelityUV;
		}
		else if(rt.Rare == E_Rarelity.SUPER_ULTLA_RARE) {
			//下面をスーパーレインボーにする
			//UVをセットする
			Vector2[] rarelityUV = 
			{
				new Vector2(superRainbowRareUV[texIdx].x/atlasTexW			, 1.0f - superRainbowRareUV[texIdx].y/atlasTexH),
				new Vector2((superRainbowRareUV[texIdx].x+104)/atlasTexW	, 1.0f - (superRainbowRareUV[texIdx].y+118)/atlasTexH),
				new Vector2(superRainbowRareUV[texIdx].x/atlasTexW			, 1.0f - (superRainbowRareUV[texIdx].y+118)/atlasTexH),
				new Vector2((superRainbowRareUV[texIdx].x+104)/atlasTexW	, 1.0f - superRainbowRareUV[texIdx].y/atlasTexH),
			};
			return rarelityUV;
		}
		return null;
	}
	
	void Start () {
		
	}
	
	/// <summary>
	/// A tap ends the animation first; that clears isStartAnime, so no frame is advanced in the
	/// same frame.
	/// </summary>
	public virtual void Update () {

		if ( Input.GetMouseButtonDown(0) && isStartAnime) {
			EndAnimation();
		}

		//カードのフレームのレアリティ表示用の処理
		//各メッシュに、順番にテクスチャをセットする。
		if(isStartAnime && rarelityTex != null) {
			animeTimer += Time.deltaTime;
			// The timer is reset to zero and the overshoot is dropped, so at 60 fps a frame
			// advances every 4th frame (about 0.067 s), and all 11 frames take about 0.73 s.
			if(animeTimer > 0.05f) {
				animeTimer = 0.0f;
				for(int i = 0; i < rarelityTex.Length; ++i) {
					// All cards share one texIdx, so they stay in step while each keeps its own
					// tier.
					rarelityTex[i].MeshFilter.mesh.uv = GetRarelitySpriteUV(rarelityTex[i]);
				}
				texIdx++;
				if(texIdx == TEXTURE_NUM) {
					texIdx = 0;
				}
			}
		}
	}
}
