// Stand-in for NGUI's UIAtlas: keeps the sprite list and material. Art that doesn't ship is a
// blank placeholder: a missing material is a blank one, and a sprite name the atlas lacks gets
// a plain entry, so code that reads sprite sizes runs.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	Material mMaterial;

	public Material spriteMaterial
	{
		get
		{
			if (mMaterial == null)
			{
				mMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
				mMaterial.mainTexture = new Texture2D(1, 1);
			}
			return mMaterial;
		}
		set { mMaterial = value; }
	}

	public Texture texture
	{
		get { return spriteMaterial.mainTexture; }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sprite in spriteList)
			if (sprite.name == name) return sprite;
		UISpriteData blank = new UISpriteData();
		blank.name = name;
		spriteList.Add(blank);
		return blank;
	}

	public void SortAlphabetically()
	{
		spriteList.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
	}
}
