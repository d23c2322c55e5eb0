// Stand-in for NGUI's UILabel: keeps the text, font and effects the code sets. A label that
// resizes freely takes its size from the text at a fixed glyph width (the font size).
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
	public enum Effect { None, Shadow, Outline }

	static readonly Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[bisuc]|/?su[bp]|/?url(?:=[^\]]*)?)\]");

	public UIFont bitmapFont;
	public int spacingY;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

	string mText = "";
	int mFontSize = 16;
	Overflow mOverflow = Overflow.ShrinkContent;

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; Resize(); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; Resize(); }
	}

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			Resize();
		}
	}

	// The text as it reads on screen: colour and style codes removed.
	public override string ShownText
	{
		get { return isShown && mText.Length > 0 ? symbols.Replace(mText, "") : null; }
	}

	public override string Describe()
	{
		string shown = ShownText;
		return shown == null ? null : "label " + name + " \"" + shown.Replace("\r", "").Replace("\n", "\\n") + "\"";
	}

	void Resize()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		string[] lines = symbols.Replace(mText, "").Replace("\r", "").Split('\n');
		int longest = 0, rows = 0;
		foreach (string line in lines)
		{
			longest = Mathf.Max(longest, line.Length);
			rows += mOverflow == Overflow.ResizeFreely ? 1 : Mathf.Max(1, Mathf.CeilToInt(line.Length * fontSize / (float)Mathf.Max(1, width)));
		}
		if (mOverflow == Overflow.ResizeFreely) width = Mathf.Max(2, longest * fontSize);
		height = Mathf.Max(2, rows * fontSize + (rows - 1) * spacingY);
	}
}
