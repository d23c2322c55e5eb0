/// <summary>
/// Layout description of a single sprite, registered as UI_SPRITE with SCALE_ROOT and holding only
/// the sprite name. Every constructor passes false as the final base flag. Those with a bool
/// argument replace the inherited uiAtlas with AtlasManager's common atlas after the base has run,
/// when that argument is true. The name-only constructor leaves the atlas to the base, and the
/// point and rectangle forms cast their fields to int.
/// </summary>
public class UILayoutSprite : UILayoutBase {
	#region member variables
	private string			spriteName	= string.Empty;
	#endregion
	
	#region constructors
	public UILayoutSprite(UILayer lyr, string name)
					: base(lyr, UIType.UI_SPRITE, ScaleType.SCALE_ROOT, false) {
		spriteName	= name;
	}
	
	public UILayoutSprite(UILayer lyr, string name, int x, int y, bool bCommon=false)
					: base(lyr, UIType.UI_SPRITE, ScaleType.SCALE_ROOT, x, y, false) {
		if(bCommon) { uiAtlas = AtlasManager.Instance.GetCommonAtlas(); }
		spriteName = name;
	}
	
	// _isAlignPixel, as the callers name it, takes the common atlas like bCommon does.
	public UILayoutSprite(UILayer lyr, string name, int x, int y, int w, int h, bool _isAlignPixel=false)
					: base(lyr, UIType.UI_SPRITE, ScaleType.SCALE_ROOT, x, y, w, h, false) {
		if(_isAlignPixel) { uiAtlas = AtlasManager.Instance.GetCommonAtlas(); }
		spriteName = name;
	}
	
	public UILayoutSprite(UILayer lyr, string name, POINTS16 point, bool bCommon=false)
					: base(lyr, UIType.UI_SPRITE, ScaleType.SCALE_ROOT, (int)point.x, (int)point.y, false) {
		if(bCommon) { uiAtlas = AtlasManager.Instance.GetCommonAtlas(); }
		spriteName = name;
	}

	public UILayoutSprite(UILayer lyr, string name, RECTS16 rect, bool bCommon=false)
					: base(lyr, UIType.UI_SPRITE, ScaleType.SCALE_ROOT, (int)rect.x, (int)rect.y, (int)rect.w, (int)rect.h, false) {
		if(bCommon) { uiAtlas = AtlasManager.Instance.GetCommonAtlas(); }
		spriteName = name;
	}
	#endregion
	
	#region public methods
	public string SpriteName {
		get {
			return spriteName;
		}
	}
	#endregion
}
