/*
 * Layout description of a text label, registered as UI_LABEL with SCALE_ROOT. It stores the text,
 * the font size, a UILabelEffect and the effect's colour. Constructors without an effect use NONE
 * with white, and those without a size use DefaultFontSize. The public constants are sizes other
 * code can use, while IsValidFontSize checks against its own private lower bound.
 */
using UnityEngine;

public class UILayoutLabel : UILayoutBase {
	#region member variables
	public  const int	MaxFontSize			= 40;
	public  const int	MinFontSize			= 18;
	public  const int	DefaultFontSize		= 32;
	public  const int	DefaultButtonFontSize	= 28;
	public  const int	DefautlOutlineFontSize	= 24;

	private const int	LimitMinFontSize	= 6;

	private string			labelMessage	= string.Empty;
	private int				fontSize;
	/// <summary>
	/// INVALID_UI_LABEL_EFFECT is only the initialiser, since every constructor reaches Init,
	/// directly or through a chained constructor.
	/// </summary>
	private UILabelEffect	labelEffect		= UILabelEffect.INVALID_UI_LABEL_EFFECT;
	private Color			effectColor		= Color.white;
	#endregion
	
	#region constructors
	public	UILayoutLabel(UILayer lyr, string lblMsg)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, false) {
		Init(lblMsg, DefaultFontSize, UILabelEffect.NONE, Color.white);
	}

	public	UILayoutLabel(UILayer lyr, string lblMsg, int size)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, false) {
		Init(lblMsg, size, UILabelEffect.NONE, Color.white);
	}

	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, int x, int y)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, x, y, false) {
		Init(lblMsg, size, UILabelEffect.NONE, Color.white);
	}

	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, int x, int y, UILabelEffect eff, Color effCol)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, x, y, false) {
		Init(lblMsg, size, eff, effCol);
	}
	// Without a colour the effect is drawn in black, as most callers ask.
	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, int x, int y, UILabelEffect eff)
					: this(lyr, lblMsg, size, x, y, eff, Color.black) {}
	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, POINTS16 pt, UILabelEffect eff)
					: this(lyr, lblMsg, size, pt, eff, Color.black) {}

	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, int x, int y, int w, int h)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, x, y, w, h, false) {
		Init(lblMsg, size, UILabelEffect.NONE, Color.white);
	}
	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, int x, int y, int w, int h, UILabelEffect eff, Color effCol)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, x, y, w, h, false) {
		Init(lblMsg, size, eff, effCol);
	}
	/// <summary>
	/// Point and rectangle forms cast their fields to int before passing them to the base.
	/// </summary>
	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, POINTS16 pt)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, (int)pt.x, (int)pt.y, false) {
		Init(lblMsg, size, UILabelEffect.NONE, Color.white);
	}
	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, POINTS16 pt, UILabelEffect eff, Color effCol)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, (int)pt.x, (int)pt.y, false) {
		Init(lblMsg, size, eff, effCol);
	}
	public	UILayoutLabel(UILayer lyr, string lblMsg, int size, RECTS16 rect)
					: base(lyr, UIType.UI_LABEL, ScaleType.SCALE_ROOT, (int)rect.x, (int)rect.y, (int)rect.w, (int)rect.h, false) {
		Init(lblMsg, size, UILabelEffect.NONE, Color.white);
	}
	#endregion
	
	#region public methods
	public string LabelMessage {
		get {
			return labelMessage;
		}
	}
	
	public int FontSize {
		get {
			return fontSize;
		}
	}
	
	public UILabelEffect uiLabelEffect {
		get {
			return labelEffect;
		}
	}
	
	public Color EffectColor {
		get {
			return effectColor;
		}
	}
	/// <summary>
	/// Accepts sizes from LimitMinFontSize (6) to MaxFontSize (40), both inclusive. For example, 6,
	/// 10 and 40 pass, while 5 and 41 fail.
	/// </summary>
	public bool IsValidFontSize() {
		return LimitMinFontSize <= fontSize && fontSize <= MaxFontSize;
	}

	#endregion
	
	#region private methods
	private void	Init(string lbl, int size, UILabelEffect eff, Color col) {
		labelMessage	= lbl;
		fontSize		= size;
		labelEffect		= eff;
		effectColor		= col;
	}
	#endregion
}
