/// <summary>
/// Layout description of a scrolling list, registered as UI_SCROLL_LIST with SCALE_ROOT and always
/// with a position and size. Its bCommonAtlas argument is passed straight to the base. It stores
/// the list direction, the width and height of each item, a scroll bar offset, and the
/// isCenteralize and isDispScrollBar flags. Because isCenter defaults to false, the field's initial
/// true is replaced unless the caller passes true.
/// </summary>
public class UILayoutScrollList : UILayoutBase {
	#region member variables
	private int				scrollbarOffset;

	private UIDirection		_listDirection		= UIDirection.INVALID_DIRECTION;
	private int				itemWidth			= 1;
	private int				itemHeight			= 1;
	private bool			isCenteralize		= true;
	private bool			isDispScrollBar		= true;
	#endregion
	
	#region constructors
	public UILayoutScrollList(UILayer lyr, UIDirection dir, int x, int y, int w, int h, int itemW, int itemH, bool bCommonAtlas=false, int offset=0, bool isCenter=false, bool isDispScrollBar=true)
					: base(lyr, UIType.UI_SCROLL_LIST, ScaleType.SCALE_ROOT, x, y, w, h, bCommonAtlas) {
		Init(dir, itemW, itemH, offset, isCenter, isDispScrollBar);
	}
	#endregion
	
	#region public methods
	public UIDirection listDirection {
		get {
			return _listDirection;
		}
	}
	
	public int ItemWidth {
		get {
			return itemWidth;
		}
	}
	
	public int ItemHeight {
		get {
			return itemHeight;
		}
	}

	public int ScrollbarOffset {
		get {
			return scrollbarOffset;
		}
	}

	public bool IsCenteralize {
		get {
			return isCenteralize;
		}
	}
	public bool IsDispScrollBar {
		get {
			return isDispScrollBar;
		}
	}
	#endregion
	
	#region private methods
	private void	Init(UIDirection dir, int w, int h, int offset, bool isCenter, bool isDispSB) {
		_listDirection		= dir;
		itemWidth			= w;
		itemHeight			= h;
		scrollbarOffset		= offset;
		isCenteralize		= isCenter;
		isDispScrollBar		= isDispSB;
	}
	#endregion
}
