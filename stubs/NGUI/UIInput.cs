// Stand-in for NGUI's UIInput: keeps the value and shows it on its label (masked for passwords,
// the label's first text when empty). Typed text (the engine stand-in's `type`) passes the
// validation and length limit, sets the value and runs the onSubmit delegates.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour, IStandInInput
{
	public enum InputType { Standard, Password }
	public enum KeyboardType { Default, ASCIICapable, NumberPad, EmailAddress }
	public enum Validation { None, Integer, Alphanumeric }

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public KeyboardType keyboardType = KeyboardType.Default;
	public Validation validation = Validation.None;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText;

	public string defaultText
	{
		get { Init(); return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			Init();
			value = value ?? "";
			if (value == mValue) return;
			mValue = value;
			UpdateLabel();
			EventDelegate.Execute(onChange);
		}
	}

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (mDefaultText == null && label != null) mDefaultText = label.text;
	}

	void UpdateLabel()
	{
		if (label == null) return;
		if (mValue.Length == 0) label.text = mDefaultText ?? "";
		else label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
	}

	public void TypeText(string text)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in text ?? "")
		{
			if (characterLimit > 0 && sb.Length >= characterLimit) break;
			if (Accepts(c)) sb.Append(c);
		}
		value = sb.ToString();
		EventDelegate.Execute(onSubmit);
	}

	bool Accepts(char c)
	{
		switch (validation)
		{
			case Validation.Integer: return c >= '0' && c <= '9';
			case Validation.Alphanumeric: return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
			default: return true;
		}
	}
}
