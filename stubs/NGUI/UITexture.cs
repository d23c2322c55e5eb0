// Stand-in for NGUI's UITexture: a widget that shows a whole texture (kept, not drawn).
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public override string Describe()
	{
		return isShown ? "texture " + name : null;
	}
}
