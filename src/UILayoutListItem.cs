/// <summary>
/// Layout for a list item: UI_LIST_ITEM, SCALE_ROOT, position and size, and nothing else.
/// </summary>
public class UILayoutListItem : UILayoutBase {
	#region constructor
	public	UILayoutListItem(UILayer lyr, int x, int y, int w, int h)
					: base(lyr, UIType.UI_LIST_ITEM, ScaleType.SCALE_ROOT, x, y, w, h, false) {
	}
	#endregion
}
