using UnityEngine;

/// <summary>
/// Layout for a drum-style value picker; it scales as a child and carries only a direction on top
/// of the base fields.
/// </summary>
public class UILayoutDrumList : UILayoutBase
{
	/// <summary>
	/// Stays INVALID_DIRECTION only until the constructor assigns the direction given.
	/// </summary>
	private UIDirection	    _listDirection = UIDirection.INVALID_DIRECTION ;		// リストの並び(根本のAnchorEffectの向きをベースにする)

    /// <summary>
    /// ドラム式数値選択画面
    /// </summary>
    /// <param name="lyr">レイヤー.</param>
    /// <param name="dir">方向.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="bCommonAtlas">If set to <c>true</c> b common atlas.</param>
    public UILayoutDrumList(UILayer lyr, UIDirection dir, int x, int y, bool bCommonAtlas = false )
		: base(lyr, UIType.UI_DRUM_LIST, ScaleType.SCALE_CHILD, x, y, bCommonAtlas )
	{
		Init( dir ) ;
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

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="dir">方向.</param>
	private void Init( UIDirection dir )
    {
        this._listDirection = dir ;
    }

} ;
