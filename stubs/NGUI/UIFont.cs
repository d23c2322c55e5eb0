// Stand-in for NGUI's UIFont with its bitmap font data (BMFont, BMGlyph). No glyphs ship, so
// a font found here holds only the glyphs the code adds.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public BMFont bmFont = new BMFont();
}

[System.Serializable]
public class BMFont
{
	public Dictionary<int, BMGlyph> glyphs = new Dictionary<int, BMGlyph>();

	public BMGlyph GetGlyph(int index)
	{
		BMGlyph glyph;
		return glyphs.TryGetValue(index, out glyph) ? glyph : null;
	}
}

[System.Serializable]
public class BMGlyph
{
	public int index;
}
