// Stand-in for NGUI's NGUIText, NGUIMath, NGUITools and RealTime: only what the game calls.
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	// The bitmap font of the text being processed; none here, as nothing is drawn.
	public static UIFont bitmapFont;
}

public static class NGUIMath
{
	// A rectangle in 0..1 texture coordinates (origin bottom-left) to pixels counted from the top-left.
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		Rect r = new Rect(rect.xMin * width, (1f - rect.yMax) * height, rect.width * width, rect.height * height);
		if (round) r = new Rect(Mathf.Round(r.x), Mathf.Round(r.y), Mathf.Round(r.width), Mathf.Round(r.height));
		return r;
	}
}

public static class NGUITools
{
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}

public static class RealTime
{
	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}
}
