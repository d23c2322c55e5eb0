// Stand-in for NGUI's UITooltip: one tooltip at a time, whose label shows the text asked for and
// whose label and background turn fully transparent (hidden from `show`) when the text is cleared.
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	static UITooltip mInstance;

	public UILabel text;
	public UISprite background;

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this) mInstance = null;
	}

	public static void ShowText(string tooltipText)
	{
		if (mInstance == null || mInstance.text == null) return;
		bool shown = !string.IsNullOrEmpty(tooltipText);
		if (shown) mInstance.text.text = tooltipText;
		mInstance.text.alpha = shown ? 1f : 0f;
		if (mInstance.background != null) mInstance.background.alpha = shown ? 1f : 0f;
	}

	public static UILabel GetText()
	{
		return mInstance != null ? mInstance.text : null;
	}

	public static Transform GetTrans()
	{
		return mInstance != null ? mInstance.transform : null;
	}
}
