using UnityEngine;

/// <summary>
/// Circular scroll list.
/// </summary>
public class UILayoutCircularScrollList : UILayoutBase
{
	private UIDirection	_listDirection = UIDirection.INVALID_DIRECTION ;		// リストの並び(根本のAnchorEffectの向きをベースにする)
	private int		     itemWidth = 1 ;				// 各アイテムの横幅
	private int		     itemHeight = 1 ;				// 各アイテムの縦幅
	/// <summary>
	/// Despite the word "horizontal" in the field comment, this stores dispItemNum whatever
	/// direction is chosen.
	/// </summary>
	private int		     maxDispItemNum = 1 ;			// 横方向の表示アイテムの最大数

    /// <summary>
    /// Initializes a new instance of the <see cref="UILayoutCircularScrollList"/> class.
    /// </summary>
    /// <param name="lyr">レイヤー</param>
    /// <param name="dir">リストの伸びる方向</param>
    /// <param name="dispItemNum">処理の最大表示数</param>
    /// <param name="x">表示している矩形の左上からのX座標</param>
    /// <param name="y">表示している矩形の左上からのY座標</param>
    /// <param name="w">表示している矩形の幅</param>
    /// <param name="h">表示している矩形の高さ</param>
    /// <param name="itemW">アイテムの幅</param>
    /// <param name="itemH">アイテムの高さ</param>
    /// <param name="bCommonAtlas">If set to <c>true</c> b common atlas.</param>
    public UILayoutCircularScrollList(UILayer lyr, UIDirection dir, int dispItemNum, int x, int y, int w, int h, int itemW, int itemH, bool bCommonAtlas = false )
		: base(lyr, UIType.UI_SCROLL_LIST, ScaleType.SCALE_ROOT, x, y, w, h, bCommonAtlas )
	{
		// Item size and visible count are stored as given, with no check against zero or negative
		// values.
		Init( dir, dispItemNum, itemW, itemH ) ;
	}

	/// <summary>
	/// リストの表示方向
	/// </summary>
	/// <value>The list direction.</value>
	public UIDirection listDirection
	{
		get {
			return this._listDirection ;
		}
	}

	public int ItemWidth
	{
		get {
			return this.itemWidth ;
		}
	}

	public int ItemHeight
	{
		get {
			return this.itemHeight ;
		}
	}

	/// <summary>
    /// リストの表示最大数
	/// </summary>
	/// <value>The max dispay item number.</value>
	public int MaxDispItemNum
	{
		get {
			return this.maxDispItemNum ;
		}
	}

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="dir">方向.</param>
    /// <param name="dispItem">最大表示数.</param>
    /// <param name="w">アイテムの幅.</param>
    /// <param name="h">アイテムの高さ.</param>
	private void Init( UIDirection dir, int dispItem, int w, int h)
    {
        this._listDirection = dir ;
        this.maxDispItemNum = dispItem;
        this.itemWidth = w ;
        this.itemHeight = h ;
	}
} ;
