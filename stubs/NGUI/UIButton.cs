// Stand-in for NGUI's UIButton: keeps its state, colours and state sprites, and on the OnClick
// message (the engine stand-in's `tap` sends it) runs its onClick delegates while enabled.
// Turning it off or on switches its collider, so taps pass it by while off, and tints its
// target with the disabled or default colour and sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour, IStandInWidget
{
	public GameObject tweenTarget;
	public float duration = 0.2f;
	public Color defaultColor = Color.white;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mEnabled = true;

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col != null ? col.enabled : mEnabled);
		}
		set
		{
			if (value == isEnabled) return;
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			GameObject target = tweenTarget != null ? tweenTarget : gameObject;
			UIWidget widget = target.GetComponent<UIWidget>();
			if (widget != null) widget.color = value ? defaultColor : disabledColor;
			UISprite sprite = widget as UISprite;
			string stateSprite = value ? normalSprite : disabledSprite;
			if (sprite != null && !string.IsNullOrEmpty(stateSprite)) sprite.spriteName = stateSprite;
		}
	}

	void OnClick()
	{
		if (!isEnabled) return;
		EventDelegate.Execute(onClick);
	}

	// Hidden with the widget on its object.
	public string Describe()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (!enabled || (widget != null && !widget.isShown)) return null;
		return "button " + name + (isEnabled ? "" : " (disabled)");
	}

	public string ShownText
	{
		get { return null; }
	}
}

// Stand-in for NGUI's UIButtonScale: holds the press scales; the game removes it where unwanted.
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
}

// Stand-in for NGUI's UIButtonOffset: holds the press offsets; the game removes it where unwanted.
public class UIButtonOffset : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = Vector3.zero;
	public Vector3 pressed = new Vector3(2f, -2f, 0f);
	public float duration = 0.2f;
}
