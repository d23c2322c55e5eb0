// Stand-in for NGUI's tweens: UITweener and TweenAlpha, TweenColor, TweenPosition, TweenRotation,
// TweenScale, TweenVolume. A tween moves its factor by the engine's Time.deltaTime / duration each
// Update, applies the value between from and to, and at the end stops and runs its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public void SetOnFinished(EventDelegate del)
	{
		onFinished.Clear();
		onFinished.Add(del);
	}

	/// <summary>
	/// A tween here always plays once, forward, with no delay, curve or loop style, and in scaled
	/// time; NGUI's UITweener applies those settings and by default ignores the time scale.
	/// </summary>
	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
		OnUpdate(mFactor);
		if (mFactor >= 1f)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float factor);

	// Gets or adds the tween on the object and starts it from the beginning.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mFactor = 0f;
		// A zero duration here takes effect only at the next Update; NGUI's Begin methods apply
		// the end value at once and disable the tween.
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	protected override void OnUpdate(float factor) { value = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor) { value = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return comp;
	}
}

public class TweenRotation : UITweener
{
	/// <summary>
	/// Quaternions, slerped here; NGUI's TweenRotation holds Euler angles and lerps them.
	/// </summary>
	public Quaternion from = Quaternion.identity;
	public Quaternion to = Quaternion.identity;

	public Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor) { value = Quaternion.Slerp(from, to, factor); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value;
		comp.to = rot;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor) { value = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return comp;
	}
}

public class TweenVolume : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			AudioSource source = GetComponent<AudioSource>();
			return source != null ? source.volume : 0f;
		}
		set
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source != null) source.volume = value;
		}
	}

	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

	public static TweenVolume Begin(GameObject go, float duration, float targetVolume)
	{
		TweenVolume comp = Begin<TweenVolume>(go, duration);
		comp.from = comp.value;
		comp.to = targetVolume;
		return comp;
	}
}
