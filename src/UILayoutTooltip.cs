/// <summary>
/// Layout description of a tooltip, registered as UI_TOOLTIP with SCALE_CHILD and always with a
/// position and size. It stores one sprite name and passes bCommonAtlus to the base.
/// </summary>
public class UILayoutTooltip : UILayoutBase {
	#region member variables
	private string			spriteName	= string.Empty;
	#endregion
	
	#region constructors
	public	UILayoutTooltip(UILayer lyr, string name, int x, int y, int w, int h, bool bCommonAtlus = false)
					: base(lyr, UIType.UI_TOOLTIP, ScaleType.SCALE_CHILD, x, y, w, h, bCommonAtlus) {
		Init(name);
	}
	#endregion
	
	#region public methods
	public string SpriteName {
		get {
			return spriteName;
		}
	}
	#endregion

	#region private methods
	private void Init(string name) {
		spriteName = name;
	}
	#endregion
}
