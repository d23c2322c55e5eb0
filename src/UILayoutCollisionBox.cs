using UnityEngine;

/// <summary>
/// UIの初期化用パラメータを扱っているクラス
/// </summary>
public class UILayoutCollisionBox : UILayoutBase
{
    /// <summary>
    /// 初期化用情報
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="w">The width.</param>
    /// <param name="h">The height.</param>
    public UILayoutCollisionBox(UILayer lyr, int x, int y, int w, int h )
		: base(lyr, UIType.UI_COLLISION_BOX, ScaleType.SCALE_ROOT, x, y, w, h, false)
    {
    }
}
