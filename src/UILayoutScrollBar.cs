/// <summary>
/// Layout description of a scroll bar, registered as UI_SCROLL_BAR with SCALE_CHILD and a false
/// final base flag. It stores a foreground and a background sprite name and a UIDirection, all as
/// given. The direction field starts as INVALID_DIRECTION, but every constructor sets it through
/// Init. The three constructors differ only in whether position and size are passed to the base.
/// </summary>
public class UILayoutScrollBar : UILayoutBase {
	#region member variables
	private string			fgSpriteName	= string.Empty;
	private string			bgSpriteName	= string.Empty;
	private UIDirection		_direction		= UIDirection.INVALID_DIRECTION;
	#endregion
	
	#region constructors
	public UILayoutScrollBar(UILayer lyr, string fgName, string bgName, UIDirection dir)
					: base(lyr, UIType.UI_SCROLL_BAR, ScaleType.SCALE_CHILD, false) {
		Init(fgName, bgName, dir);
	}
	
	public UILayoutScrollBar(UILayer lyr, string fgName, string bgName, UIDirection dir, int x, int y)
					: base(lyr, UIType.UI_SCROLL_BAR, ScaleType.SCALE_CHILD, x, y, false) {
		Init(fgName, bgName, dir);
	}
	
	public UILayoutScrollBar(UILayer lyr, string fgName, string bgName, UIDirection dir, int x, int y, int w, int h)
					: base(lyr, UIType.UI_SCROLL_BAR, ScaleType.SCALE_CHILD, x, y, w, h, false) {
		Init(fgName, bgName, dir);
	}
	#endregion
	
	#region public methods
	public string FgSpriteName {
		get {
			return fgSpriteName;
		}
	}
	
	public string BgSpriteName {
		get {
			return bgSpriteName;
		}
	}
	
	public UIDirection Direction {
		get {
			return _direction;
		}
	}
	#endregion
	
	#region private methods
	private void	Init(string fgName, string bgName, UIDirection dir) {
		fgSpriteName	= fgName;
		bgSpriteName	= bgName;
		_direction		= dir;
	}
	#endregion
}
