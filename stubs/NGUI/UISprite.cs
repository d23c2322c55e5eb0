// Stand-in for NGUI's UISprite: keeps the atlas, sprite name, type and fill the code sets.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	public UIAtlas atlas;
	public string spriteName;
	public Type type = Type.Simple;
	public FillDirection fillDirection = FillDirection.Radial360;
	public float fillAmount = 1f;
	public bool invert;

	public override string Describe()
	{
		if (!isShown || string.IsNullOrEmpty(spriteName) || (type == Type.Filled && fillAmount <= 0f)) return null;
		return "sprite " + name + " " + spriteName;
	}
}
