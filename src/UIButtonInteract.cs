using UnityEngine;

/// <summary>
/// ボタンの入力処理
/// The message form of ASpriteInteract, put on the buttons UIManager builds from a
/// UILayoutButton: a tap plays the button's SE and sends the click function name to the target
/// object, a press held past the long-tap time sends the long-tap function name instead. Both
/// messages carry the button's GameObject. An empty name sends nothing.
/// </summary>
public class UIButtonInteract : MonoBehaviour
{
	private GameObject	targetObject		= null;				// メッセージの送り先
	private string		clickFunctionName	= string.Empty;		// 押下時のメッセージ
	private string		longTapFunctionName	= string.Empty;		// ロングタップ時のメッセージ
	private E_SE		seLabel				= E_SE.COMMON_END;	// 押下時のSE

	private bool		isPressed			= false;
	private bool		isLongTapped		= false;
	private float		lastTap				= 0.0f;

	public GameObject TargetObject
	{
		get { return targetObject; }
	}

	public string ClickFunctionName
	{
		get { return clickFunctionName; }
		set { clickFunctionName = value; }
	}

	public string LongTapFunctionName
	{
		get { return longTapFunctionName; }
	}

	/// <summary>
	/// 送り先とメッセージの設定
	/// </summary>
	public void SetMessage(GameObject target, string clickFunc, string longTapFunc)
	{
		targetObject		= target;
		clickFunctionName	= clickFunc;
		longTapFunctionName	= longTapFunc;
	}

	/// <summary>
	/// 押下時のSEの設定. COMMON_END (the invalid SE) plays nothing.
	/// </summary>
	public void SetSeLabel(E_SE se)
	{
		seLabel = se;
	}

	void Update()
	{
		if (isPressed && !string.IsNullOrEmpty(longTapFunctionName)
			&& Time.time - lastTap > UIManager.Instance.LongTapDurationDefault)
		{
			// Once per press; the release that follows sends no click.
			isPressed = false;
			isLongTapped = true;
			Send(longTapFunctionName);
		}
	}

	void OnPress(bool isPress)
	{
		isPressed = isPress;
		if (isPress)
		{
			isLongTapped = false;
			lastTap = Time.time;
		}
	}

	// Dragging cancels the long tap of this press.
	void OnDrag(Vector2 delta)
	{
		isPressed = false;
	}

	void OnClick()
	{
		if (isLongTapped || string.IsNullOrEmpty(clickFunctionName))
		{
			return;
		}
		SoundManager.Instance.PlaySE(seLabel);
		Send(clickFunctionName);
	}

	private void Send(string funcName)
	{
		if (targetObject != null)
		{
			targetObject.SendMessage(funcName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
