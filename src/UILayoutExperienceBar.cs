/// <summary>
/// Layout description of an experience bar. It registers with the base as UI_EXPERIENCE_BAR with
/// SCALE_CHILD and a false final base flag. It stores three sprite names (foreground, background
/// and added sprite) for the code that builds the bar. The three constructors differ only in how
/// much of the position and size they pass to the base, and all store the names unchanged through
/// Init.
/// </summary>
public class UILayoutExperienceBar : UILayoutBase {
	#region member variables
	private string			fgSpriteName	= string.Empty;
	private string			bgSpriteName	= string.Empty;

	private string			addSpriteName	= string.Empty;
	#endregion
	
	#region constructors
	public UILayoutExperienceBar(UILayer lyr, string fgName, string bgName, string addName)
					: base(lyr, UIType.UI_EXPERIENCE_BAR, ScaleType.SCALE_CHILD, false) {
		Init(fgName, bgName, addName);
	}
	
	public UILayoutExperienceBar(UILayer lyr, string fgName, string bgName, string addName, int x, int y)
					: base(lyr, UIType.UI_EXPERIENCE_BAR, ScaleType.SCALE_CHILD, x, y, false) {
		Init(fgName, bgName, addName);
	}
	
	public UILayoutExperienceBar(UILayer lyr, string fgName, string bgName, string addName, int x, int y, int w, int h)
					: base(lyr, UIType.UI_EXPERIENCE_BAR, ScaleType.SCALE_CHILD, x, y, w, h, false) {
		Init(fgName, bgName, addName);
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

	public string AddSpriteName {
		get {
			return addSpriteName;
		}
	}
	#endregion
	
	#region private methods
	private void	Init(string fgName, string bgName, string addName) {
		fgSpriteName	= fgName;
		bgSpriteName	= bgName;
		addSpriteName	= addName;
	}
	#endregion
}
