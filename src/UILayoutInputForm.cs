/// <summary>
/// Layout description of a text input field, registered as UI_INPUT with SCALE_CHILD and always
/// with a position and size. It stores a label text, a font size and a background sprite name as
/// given. With bCommon true, the default, the inherited uiAtlas is replaced by AtlasManager's
/// common atlas after the base constructor has run. The RECTS16 form casts each rectangle field to
/// int.
/// </summary>
public class UILayoutInputForm : UILayoutBase {
	#region member variables
	private string			labelMessage 	= string.Empty;
	private int				fontSize;
	private string			bgSpriteName	= string.Empty;
	#endregion
	
	#region constructors
	public	UILayoutInputForm(UILayer lyr, string labelMsg, int fontSize, string bgSpriteName, int x, int y, int w, int h, bool bCommon=true)
					: base(lyr, UIType.UI_INPUT, ScaleType.SCALE_CHILD, x, y, w, h, false) {
		if(bCommon) { uiAtlas = AtlasManager.Instance.GetCommonAtlas(); }
		Init(labelMsg, fontSize, bgSpriteName);
	}
	public	UILayoutInputForm(UILayer lyr, string labelMsg, int fontSize, string bgSpriteName, RECTS16 rect, bool bCommon=true)
					: base(lyr, UIType.UI_INPUT, ScaleType.SCALE_CHILD, (int)rect.x, (int)rect.y, (int)rect.w, (int)rect.h, false) {
		if(bCommon) { uiAtlas = AtlasManager.Instance.GetCommonAtlas(); }
		Init(labelMsg, fontSize, bgSpriteName);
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
	
	public string BgSpriteName {
		get {
			return bgSpriteName;
		}
	}
	#endregion
	
	#region private methods
	private void	Init(string labelMsg, int size, string bgName) {
		labelMessage	= labelMsg;
		fontSize		= size;
		bgSpriteName	= bgName;
	}
	#endregion
}
