// Stand-in for NGUI's UISlider and UIScrollBar: keep a value from 0 to 1 and run their onChange
// delegates when it changes. A slider fills its foreground sprite when that is a filled one.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UISprite sprite = foregroundWidget as UISprite;
			if (sprite != null && sprite.type == UISprite.Type.Filled) sprite.fillAmount = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue;
	float mSize = 1f;

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
