/*
 * A label that holds several messages instead of one. It passes an empty string as the base label
 * text and keeps the message array and a skip flag itself, while size, position and effect go to
 * the matching UILayoutLabel constructor. The skip flag is true unless a constructor that takes
 * skip sets it.
 */
using UnityEngine;

public class UILayoutMessageLabel : UILayoutLabel {

	#region member variables
	/// <summary>
	/// The array is kept as a reference, so changes the caller makes to it later show through
	/// LabelMessages.
	/// </summary>
	private string[]			labelMessages;
	private bool				isEnableSkip	= true;
	#endregion
	
	#region constructors
	/// <summary>
	/// With no size argument, the base falls back to DefaultFontSize.
	/// </summary>
	public	UILayoutMessageLabel(UILayer lyr, string[] lblMsg)
					: base(lyr, string.Empty)
	{
		labelMessages	= lblMsg;
		isEnableSkip	= true;
	}

	public	UILayoutMessageLabel(UILayer lyr, string[] lblMsg, int size)
					: base(lyr, string.Empty, size)
	{
		labelMessages	= lblMsg;
		isEnableSkip	= true;
	}

	public	UILayoutMessageLabel(UILayer lyr, string[] lblMsg, int size, bool skip)
					: base(lyr, string.Empty, size)
	{
		labelMessages	= lblMsg;
		isEnableSkip	= skip;
	}

	public	UILayoutMessageLabel(UILayer lyr, string[] lblMsg, int size, bool skip, int x, int y)
					: base(lyr, string.Empty, size, x, y)
	{
		labelMessages	= lblMsg;
		isEnableSkip	= skip;
	}

	public	UILayoutMessageLabel(UILayer lyr, string[] lblMsg, int size, bool skip, int x, int y, int w, int h)
					: base(lyr, string.Empty, size, x, y, w, h)
	{
		labelMessages	= lblMsg;
		isEnableSkip	= skip;
	}
	public	UILayoutMessageLabel(UILayer lyr, string[] lblMsg, int size, bool skip, int x, int y, UILabelEffect eff, Color col)
					: base(lyr, string.Empty, size, x, y, eff, col)
	{
		labelMessages	= lblMsg;
		isEnableSkip	= skip;
	}

	public	UILayoutMessageLabel(UILayer lyr, string[] lblMsg, int size, bool skip, int x, int y, int w, int h, UILabelEffect eff, Color col)
					: base(lyr, string.Empty, size, x, y, w, h, eff, col)
	{
		labelMessages	= lblMsg;
		isEnableSkip	= skip;
	}
	#endregion

	#region public methods
	public string[] LabelMessages {
		get {
			return labelMessages;
		}
	}

	public bool IsEnableSkip {
		get {
			return isEnableSkip;
		}
	}

	#endregion
}
