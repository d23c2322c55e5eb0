/*
 * Applies textures to 3D mitama card, material and aura models for animation scenes.
 * SetCardTexture walks a model hierarchy, giving the front node its card art and the back node a
 * card back chosen by rarity. The material helpers put a texture on a mesh and, for atlas sprites,
 * rewrite its four UVs to cut one sprite out of a shared atlas. InitAttrAuraTexture must run
 * before SetAttrAuraTexture, and attrAura must already be allocated. Update then cycles every
 * filled aura through eight frames of its attribute's animation.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class MitamaAnimationBase : AnimationCameraBase
{
	/// <summary>
	/// 属性オーラテクスチャの種類
	/// </summary>
	protected class AttributeAura
	{
		/// <summary>
		/// メッシュフィルタ
		/// </summary>
		private MeshFilter meshFilter;

		/// <summary>
		/// 属性
		/// </summary>
		private Attribute attribute = Attribute.INVALID_ATTRIBUTE;

		public MeshFilter MeshFilter {
			get { return meshFilter; }
			set { meshFilter = value; }
		}

		public Attribute Attribute {
			get { return attribute; }
			set { attribute = value; }
		}
	}

	/// <summary>
	/// 属性オーラテクスチャ枚数
	/// </summary>
	private const int AURA_TEX_NUM = 8;

	/// <summary>
	/// Matched exactly against each node name in SetCardTexture, so a renamed model node is
	/// silently left untextured.
	/// </summary>
	private string frontCardObjName = "Card01_A:CardFront";

	private string backCardObjName = "Card01_A:CardBack";

	/// <summary>
	/// Path inside a Resources folder, loaded by LoadBGModel through Resources.Load rather than
	/// ResourceManager.
	/// </summary>
	private string bgPrefabPath = "bundle/prefab/3Ddata/bg_saishidou";

	private const string ATTR_AURA_TEX_NAME = "mtm_eff_s_";

	private const string baseCardBackTexPath = "bundle/texture/card/card_back/";

	/// <summary>
	/// Mitama IDs looked up by the idx argument of SetMaterialCardTexture and
	/// SetMaterialAttributeTexture.
	/// </summary>
	protected int[] materialMitama;

	protected VMitama baseMitama;

	protected int baseMitamaID;

	/// <summary>
	/// Pixel positions of the top-left corners of the eight aura frames in the effect atlas,
	/// indexed by frame number and filled by InitAttrAuraTexture; the totsu and sai arrays below
	/// have the same layout.
	/// </summary>
	protected Vector2[] zanAttrUV;

	protected Vector2[] totsuAttrUV;

	protected Vector2[] saiAttrUV;

	/// <summary>
	/// One entry per aura mesh, filled in call order by SetAttrAuraTexture; once non-null, Update
	/// animates every entry, so each must have a MeshFilter by then.
	/// </summary>
	protected AttributeAura[] attrAura;

	/// <summary>
	/// Next attrAura slot that SetAttrAuraTexture will fill.
	/// </summary>
	protected int attrAuraIdx;

	/// <summary>
	/// Current animation frame, from 0 to 7, shared by all auras so they stay in step.
	/// </summary>
	protected int useTexIdx;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()
	{
		// Resetting the counters lets a re-initialised scene fill aura slots from 0 and start the
		// animation from frame 0.
		base.isTouchTenko = true;
		base.rootObj = new GameObject("3DModelRoot");
		mitamaData = DataManager.GetArrayMitama();
		attrAuraIdx = 0;
		useTexIdx = 0;
		animeTimer = 0f;
	}

	/// <summary>
	/// 幸魂のテクスチャを指定idに変更
	/// 
	/// </summary>
	/// <param name="fbxObj"></param>
	protected void SetCardTexture(GameObject fbxObj, int mitamaID)
	{
		GameObject gameObject = null;
		// Includes fbxObj itself; every node with a matching name is textured, and gameObject only
		// ends up holding the last match.
		Transform[] componentsInChildren = fbxObj.GetComponentsInChildren<Transform>();
		Transform[] array = componentsInChildren;
		foreach (Transform transform in array) {
			if (transform.gameObject.name == frontCardObjName) {
				gameObject = transform.gameObject;
				SetFrontCardTexture(gameObject, mitamaID);
			}
			else if (transform.gameObject.name == backCardObjName) {
				gameObject = transform.gameObject;
				SetBackCardTexture(gameObject, mitamaID);
			}
		}
	}

	private void SetFrontCardTexture(GameObject cardObj, int mitamaID)
	{
		string mitamaCard_Path = MitamaUtil.GetMitamaCard_Path();
		mitamaCard_Path += MitamaUtil.GetMitamaCardFileName(mitamaID);
		// White keeps the card art untinted. The texture must already be loaded by
		// ResourceManager; if the object is not a Texture2D, the cast gives null.
		cardObj.renderer.material.color = Color.white;
		cardObj.renderer.material.mainTexture = (ResourceManager.Instance.GetLoadedContentsObject(mitamaCard_Path) as Texture2D);
	}

	/// <summary>
	/// 幸魂カードのレア度背景を取得
	/// </summary>
	/// <param name="_baseMitamaID">幸魂IDを渡すこと</param>
	/// <returns>指定された背景</returns>
	protected string GetBaseCardBackTextureName(int _baseMitamaID)
	{
		// Returns a full path, not a bare name, using the same rarity mapping as
		// SetBackCardTexture; change both together.
		Rarity rarity = DataManager.GetArrayMitama().GetRarity(_baseMitamaID);
		string empty = string.Empty;
		// Rarity 1 and 2 share card_back_00; rarity 6 takes card_back_03, so card_back_04 is only
		// for ranks above 6.
		if (rarity <= Rarity.RARITY_2) {
			empty = "card_back_00";
		}
		else if (rarity == Rarity.RARITY_3) {
			empty = "card_back_01";
		}
		else if (rarity == Rarity.RARITY_4) {
			empty = "card_back_02";
		}
		else if (rarity == Rarity.RARITY_5 || rarity == Rarity.RARITY_6) {
			empty = "card_back_03";
		}
		else if (rarity >= Rarity.RARITY_6) {
			empty = "card_back_04";
		}
		return "bundle/texture/card/card_back/" + empty;
	}

	private void SetBackCardTexture(GameObject cardObj, int mitamaID)
	{
		// Same rarity-to-back mapping as GetBaseCardBackTextureName, but the texture is applied
		// directly instead of its path being returned.
		Rarity rarity = DataManager.GetArrayMitama().GetRarity(mitamaID);
		string empty = string.Empty;
		if (rarity <= Rarity.RARITY_2) {
			empty = "card_back_00";
		}
		else if (rarity == Rarity.RARITY_3) {
			empty = "card_back_01";
		}
		else if (rarity == Rarity.RARITY_4) {
			empty = "card_back_02";
		}
		else if (rarity == Rarity.RARITY_5 || rarity == Rarity.RARITY_6) {
			empty = "card_back_03";
		}
		else if (rarity >= Rarity.RARITY_6) {
			empty = "card_back_04";
		}
		cardObj.renderer.material.mainTexture = (ResourceManager.Instance.GetLoadedContentsObject("bundle/texture/card/card_back/" + empty) as Texture2D);
	}

	/// <summary>
	/// 幸魂のテクスチャを指定idに変更
	/// 
	/// </summary>
	/// <param name="fbxObj"></param>
	protected void SetMaterialCardTexture(GameObject fbxObj, int idx)
	{
		// Only the first MeshRenderer found under fbxObj is retextured.
		GameObject gameObject = fbxObj.GetComponentInChildren<MeshRenderer>().gameObject;
		string path = MitamaUtil.GetMitama_S_FilePath() + MitamaUtil.GetMitama_S_FileName(materialMitama[idx]);
		gameObject.renderer.material.color = Color.white;
		gameObject.renderer.material.mainTexture = (ResourceManager.Instance.GetLoadedContentsObject(path) as Texture2D);
	}

	/// <summary>
	/// 幸魂の属性テクスチャを指定idに変更
	/// </summary>
	/// <param name="fbxObj"></param>
	protected void SetMaterialAttributeTexture(GameObject fbxObj, int idx)
	{
		GameObject gameObject = fbxObj.GetComponentInChildren<MeshRenderer>().gameObject;
		FArrayMitamaData arrayMitama = DataManager.GetArrayMitama();
		Attribute attribute = arrayMitama.GetAttribute(materialMitama[idx]);
		string text = MitamaUtil.GetMitamaAttributeFrame(attribute);
		gameObject.renderer.material.mainTexture = UIManager.Instance.UICommonAtlas.texture;
		MeshFilter componentInChildren = fbxObj.GetComponentInChildren<MeshFilter>();
		// Pixel corner of the attribute frame sprite, already shifted by (1,2) inside
		// GetAttrTextureUV.
		Vector2 attrTextureUV = GetAttrTextureUV(text);
		int width = UIManager.Instance.UICommonAtlas.texture.width;
		int height = UIManager.Instance.UICommonAtlas.texture.height;
		// The quad spans 104-5 = 99 pixels each way from the shifted corner.
		int num = 5;
		int num2 = 5;
		int num3 = 104;
		int num4 = 104;
		// Atlas pixel y counts down from the top, so v is 1 - y/height. The vertex order is
		// top-left, bottom-right, bottom-left, top-right and must match the mesh's vertex order.
		// Example: with a 1024-wide atlas and corner x 101, u runs from 101/1024 to 200/1024.
		Vector2[] uv = new Vector2[4]
		{
			new Vector2(attrTextureUV.x / (float)width, 1f - attrTextureUV.y / (float)height),
			new Vector2((attrTextureUV.x + (float)num3 - (float)num) / (float)width, 1f - (attrTextureUV.y + (float)num4 - (float)num2) / (float)height),
			new Vector2(attrTextureUV.x / (float)width, 1f - (attrTextureUV.y + (float)num4 - (float)num2) / (float)height),
			new Vector2((attrTextureUV.x + (float)num3 - (float)num) / (float)width, 1f - attrTextureUV.y / (float)height)
		};
		componentInChildren.mesh.uv = uv;
	}

	private Vector2 GetAttrTextureUV(string attrTexName)
	{
		Vector2 zero = Vector2.zero;
		UIAtlas uICommonAtlas = UIManager.Instance.UICommonAtlas;
		System.Collections.Generic.List<UISpriteData> spriteList = uICommonAtlas.spriteList;
		int num = 1;
		int num2 = 2;
		// There is no break, so when several sprite names contain the text, the last one wins; if
		// none match, Vector2.zero is returned with no offset.
		for (int i = 0; i < spriteList.Count; i++) {
			if (spriteList[i].name.Contains(attrTexName)) {
				zero = new Vector2((float)(spriteList[i].x + num), (float)(spriteList[i].y + num2));
			}
		}
		return zero;
	}

	protected GameObject LoadBGModel()
	{
		// Each call makes a new clone that the caller owns and must destroy.
		UnityEngine.Object original = Resources.Load(bgPrefabPath);
		GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
		return gameObject;
	}

	protected void InitAttrAuraTexture()
	{
		// Eight slots per attribute, matching the eight animation frames that Update cycles
		// through.
		zanAttrUV = new Vector2[8];
		totsuAttrUV = new Vector2[8];
		saiAttrUV = new Vector2[8];
		UIAtlas mitamaEffectAtlas = AtlasManager.Instance.GetMitamaEffectAtlas();
		System.Collections.Generic.List<UISpriteData> spriteList = mitamaEffectAtlas.spriteList;
		for (int i = 0; i < spriteList.Count; i++) {
			int num = 0;
			int num2 = 0;
			if (!spriteList[i].name.Contains("mtm_eff_s_")) {
				continue;
			}
			string name = spriteList[i].name;
			// The last two underscore fields are read as attribute group and frame, so a sprite
			// ending "_1_3" lands in totsuAttrUV[3]. A non-numeric field throws FormatException, a
			// frame of 8 or more throws IndexOutOfRangeException, and groups other than 0–2 are
			// ignored.
			string[] array = System.Text.RegularExpressions.Regex.Split(name, "_");
			num = int.Parse(array[array.Length - 2]);
			num2 = int.Parse(array[array.Length - 1]);
			Vector2 vector = new Vector2((float)spriteList[i].x, (float)spriteList[i].y);
			switch (num) {
				case 0:
					zanAttrUV[num2] = vector;
					break;
				case 1:
					totsuAttrUV[num2] = vector;
					break;
				case 2:
					saiAttrUV[num2] = vector;
					break;
			}
		}
	}

	/// <summary>
	/// 幸魂の属性テクスチャを指定idに変更
	/// </summary>
	/// <param name="fbxObj"></param>
	protected void SetAttrAuraTexture(GameObject fbxObj, int id)
	{
		GameObject gameObject = fbxObj.GetComponentInChildren<MeshRenderer>().gameObject;
		gameObject.renderer.material.color = Color.white;
		Texture texture = AtlasManager.Instance.GetMitamaEffectAtlas().texture;
		gameObject.renderer.material.mainTexture = texture;
		// The MeshFilter is stored even when null, after logging, so the slot still counts as
		// filled.
		attrAura[attrAuraIdx].MeshFilter = fbxObj.GetComponentInChildren<MeshFilter>();
		if (attrAura[attrAuraIdx].MeshFilter == null) {
			Debug.LogError("meshFilter Null");
		}
		mitamaData = DataManager.GetArrayMitama();
		Attribute attribute = mitamaData.GetAttribute(id);
		// Atlas size is cached in fields for GetAttrAuraSpriteUV, which Update calls every frame
		// switch.
		atlasTexW = texture.width;
		atlasTexH = texture.height;
		// Aura frames are 126-pixel squares taken with no inset, unlike the 99-pixel attribute
		// frame.
		int num = 126;
		int num2 = 126;
		// Attributes at or below ATT_START all use the zan frames; each branch shows frame 0 until
		// Update advances useTexIdx.
		if (attribute <= Attribute.ATT_START) {
			attrAura[attrAuraIdx].Attribute = Attribute.ATT_START;
			Vector2[] uv = new Vector2[4]
			{
				new Vector2((float)zanAttrUV[0].x / (float)atlasTexW, 1f - (float)zanAttrUV[0].y / (float)atlasTexH),
			new Vector2(((float)zanAttrUV[0].x + (float)num) / (float)atlasTexW, 1f - ((float)zanAttrUV[0].y + (float)num2) / (float)atlasTexH),
			new Vector2((float)zanAttrUV[0].x / (float)atlasTexW, 1f - ((float)zanAttrUV[0].y + (float)num2) / (float)atlasTexH),
			new Vector2(((float)zanAttrUV[0].x + (float)num) / (float)atlasTexW, 1f - (float)zanAttrUV[0].y / (float)atlasTexH)
			};
			attrAura[attrAuraIdx].MeshFilter.mesh.uv = uv;
		}
		else if (attribute == Attribute.ATT_TOTSU) {
			attrAura[attrAuraIdx].Attribute = Attribute.ATT_TOTSU;
			Vector2[] uv2 = new Vector2[4]
			{
				new Vector2((float)totsuAttrUV[0].x / (float)atlasTexW, 1f - (float)totsuAttrUV[0].y / (float)atlasTexH),
			new Vector2(((float)totsuAttrUV[0].x + (float)num) / (float)atlasTexW, 1f - ((float)totsuAttrUV[0].y + (float)num2) / (float)atlasTexH),
			new Vector2((float)totsuAttrUV[0].x / (float)atlasTexW, 1f - ((float)totsuAttrUV[0].y + (float)num2) / (float)atlasTexH),
			new Vector2(((float)totsuAttrUV[0].x + (float)num) / (float)atlasTexW, 1f - (float)totsuAttrUV[0].y / (float)atlasTexH)
			};
			attrAura[attrAuraIdx].MeshFilter.mesh.uv = uv2;
		}
		else if (attribute == Attribute.ATT_SAI) {
			attrAura[attrAuraIdx].Attribute = Attribute.ATT_SAI;
			Vector2[] uv3 = new Vector2[4]
			{
				new Vector2((float)saiAttrUV[0].x / (float)atlasTexW, 1f - (float)saiAttrUV[0].y / (float)atlasTexH),
			new Vector2(((float)saiAttrUV[0].x + (float)num) / (float)atlasTexW, 1f - ((float)saiAttrUV[0].y + (float)num2) / (float)atlasTexH),
			new Vector2((float)saiAttrUV[0].x / (float)atlasTexW, 1f - ((float)saiAttrUV[0].y + (float)num2) / (float)atlasTexH),
			new Vector2(((float)saiAttrUV[0].x + (float)num) / (float)atlasTexW, 1f - (float)saiAttrUV[0].y / (float)atlasTexH)
			};
			attrAura[attrAuraIdx].MeshFilter.mesh.uv = uv3;
		}
		else {
			// An unknown attribute leaves the slot's Attribute as it was, so GetAttrAuraSpriteUV
			// later returns null for that slot.
			Debug.LogError("Invalid Attribute( mitamaID : " + id + " )");
		}
		// Advanced even after an error, so every call consumes one slot; a call past
		// attrAura.Length throws.
		attrAuraIdx++;
	}

	/// <summary>
	/// Builds the UV quad of the shared current frame useTexIdx for the aura's attribute, returning
	/// null if the attribute matches none of the three groups.
	/// </summary>
	private Vector2[] GetAttrAuraSpriteUV(AttributeAura _attrAura)
	{
		int num = 126;
		int num2 = 126;
		if (_attrAura.Attribute == Attribute.ATT_START) {
			Vector2[] array = new Vector2[4]
			{
				new Vector2((float)zanAttrUV[useTexIdx].x / (float)atlasTexW, 1f - (float)zanAttrUV[useTexIdx].y / (float)atlasTexH),
			new Vector2(((float)zanAttrUV[useTexIdx].x + (float)num) / (float)atlasTexW, 1f - ((float)zanAttrUV[useTexIdx].y + (float)num2) / (float)atlasTexH),
			new Vector2((float)zanAttrUV[useTexIdx].x / (float)atlasTexW, 1f - ((float)zanAttrUV[useTexIdx].y + (float)num2) / (float)atlasTexH),
			new Vector2(((float)zanAttrUV[useTexIdx].x + (float)num) / (float)atlasTexW, 1f - (float)zanAttrUV[useTexIdx].y / (float)atlasTexH)
			};
			return array;
		}
		if (_attrAura.Attribute == Attribute.ATT_TOTSU) {
			Vector2[] array2 = new Vector2[4]
			{
				new Vector2((float)totsuAttrUV[useTexIdx].x / (float)atlasTexW, 1f - (float)totsuAttrUV[useTexIdx].y / (float)atlasTexH),
			new Vector2(((float)totsuAttrUV[useTexIdx].x + (float)num) / (float)atlasTexW, 1f - ((float)totsuAttrUV[useTexIdx].y + (float)num2) / (float)atlasTexH),
			new Vector2((float)totsuAttrUV[useTexIdx].x / (float)atlasTexW, 1f - ((float)totsuAttrUV[useTexIdx].y + (float)num2) / (float)atlasTexH),
			new Vector2(((float)totsuAttrUV[useTexIdx].x + (float)num) / (float)atlasTexW, 1f - (float)totsuAttrUV[useTexIdx].y / (float)atlasTexH)
			};
			return array2;
		}
		if (_attrAura.Attribute == Attribute.ATT_SAI) {
			Vector2[] array3 = new Vector2[4]
			{
				new Vector2((float)saiAttrUV[useTexIdx].x / (float)atlasTexW, 1f - (float)saiAttrUV[useTexIdx].y / (float)atlasTexH),
			new Vector2(((float)saiAttrUV[useTexIdx].x + (float)num) / (float)atlasTexW, 1f - ((float)saiAttrUV[useTexIdx].y + (float)num2) / (float)atlasTexH),
			new Vector2((float)saiAttrUV[useTexIdx].x / (float)atlasTexW, 1f - ((float)saiAttrUV[useTexIdx].y + (float)num2) / (float)atlasTexH),
			new Vector2(((float)saiAttrUV[useTexIdx].x + (float)num) / (float)atlasTexW, 1f - (float)saiAttrUV[useTexIdx].y / (float)atlasTexH)
			};
			return array3;
		}
		return null;
	}

	private void Start()
	{
	}

	public override void Update()
	{
		base.Update();
		if (attrAura != null) {
			animeTimer += Time.deltaTime;
			// The timer resets to 0 rather than subtracting 0.05, so time beyond the interval is
			// dropped. At 60 fps (deltaTime about 0.016), the fourth frame reaches 0.064 and
			// switches, so the frame changes roughly every fourth render frame.
			if (animeTimer > 0.05f) {
				animeTimer = 0f;
				for (int i = 0; i < attrAura.Length; i++) {
					attrAura[i].MeshFilter.mesh.uv = GetAttrAuraSpriteUV(attrAura[i]);
				}
				useTexIdx++;
				// Wraps after frame 7, matching the eight entries per attribute array.
				if (useTexIdx == 8) {
					useTexIdx = 0;
				}
			}
		}
	}
}
