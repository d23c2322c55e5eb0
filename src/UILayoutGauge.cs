/// <summary>
/// Layout description of a gauge, registered as UI_GAUGE with SCALE_CHILD and a false final base
/// flag. It stores a foreground and a background sprite name as given. The three constructors
/// differ only in whether position and size are passed to the base.
/// </summary>
public class UILayoutGauge : UILayoutBase {
	#region member variables
	private string			fgSpriteName	= string.Empty;
	private string			bgSpriteName	= string.Empty;
	#endregion
	
	#region constructors
	public UILayoutGauge(UILayer lyr, string fgName, string bgName)
					: base(lyr, UIType.UI_GAUGE, ScaleType.SCALE_CHILD, false) {
		Init(fgName, bgName);
	}
	
	public UILayoutGauge(UILayer lyr, string fgName, string bgName, int x, int y)
					: base(lyr, UIType.UI_GAUGE, ScaleType.SCALE_CHILD, x, y, false) {
		Init(fgName, bgName);
	}
	
	public UILayoutGauge(UILayer lyr, string fgName, string bgName, int x, int y, int w, int h)
					: base(lyr, UIType.UI_GAUGE, ScaleType.SCALE_CHILD, x, y, w, h, false) {
		Init(fgName, bgName);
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
	#endregion
	
	#region private methods
	private void	Init(string fgName, string bgName) {
		fgSpriteName	= fgName;
		bgSpriteName	= bgName;
	}
	#endregion
}
