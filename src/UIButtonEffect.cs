using UnityEngine;

/// <summary>
/// ボタン押下時のエフェクト
/// Put on the buttons UIManager builds; the type comes from UILayoutButton.EffectType and the
/// screens change it with SetEffectType. While the button is held it is scaled up (START), and
/// SCALE_AND_ADDITIVE also lights its widgets up additively; on release both are undone. NONE,
/// or the component disabled, leaves the button as it is.
/// </summary>
public class UIButtonEffect : MonoBehaviour
{
	/// <summary>
	/// エフェクトの種類
	/// </summary>
	public enum EffectType
	{
		NONE = 0,				// エフェクトなし
		START,					// 押下で拡大
		SCALE_AND_ADDITIVE,		// 押下で拡大と加算

		MAX_EFFECT_TYPE,
	}

	private const float PressScale	= 1.1f;		// 押下時の拡大率
	private const float AddColor	= 0.3f;		// 押下時の加算値

	private EffectType	effectType = EffectType.NONE;
	private bool		isPressed = false;
	private Vector3		defaultScale = Vector3.one;
	private UIWidget[]	widgets = null;
	private Color[]		defaultColors = null;

	public void SetEffectType(EffectType type)
	{
		// A button held while its type changes is put back first.
		Release();
		effectType = type;
	}

	void OnPress(bool isPress)
	{
		if (isPress)
		{
			if (enabled && effectType != EffectType.NONE && !isPressed)
			{
				isPressed = true;
				defaultScale = transform.localScale;
				transform.localScale = defaultScale * PressScale;

				if (effectType == EffectType.SCALE_AND_ADDITIVE)
				{
					widgets = GetComponentsInChildren<UIWidget>();
					defaultColors = new Color[widgets.Length];
					for (int i = 0; i < widgets.Length; ++i)
					{
						Color c = widgets[i].color;
						defaultColors[i] = c;
						widgets[i].color = new Color(Mathf.Min(c.r + AddColor, 1f), Mathf.Min(c.g + AddColor, 1f), Mathf.Min(c.b + AddColor, 1f), c.a);
					}
				}
			}
		}
		else
		{
			Release();
		}
	}

	void OnDisable()
	{
		Release();
	}

	private void Release()
	{
		if (!isPressed)
		{
			return;
		}
		isPressed = false;
		transform.localScale = defaultScale;
		if (widgets != null)
		{
			for (int i = 0; i < widgets.Length; ++i)
			{
				if (widgets[i] != null)
				{
					widgets[i].color = defaultColors[i];
				}
			}
			widgets = null;
		}
	}
}
