/*
 * Carries creation parameters for an active sprite: each constructor passes UI_ACTIVE_SPRITE,
 * SCALE_ROOT and no common atlas to UILayoutBase, with position, position and size, or neither
 * (then 0,0 and -1 width and height), and records the sprite name, exposed read-only.
 */
using UnityEngine;

public class UILayoutActiveSprite : UILayoutBase
{
	private string spriteName = string.Empty ;

    public UILayoutActiveSprite(UILayer lyr, string name)
		: base(lyr, UIType.UI_ACTIVE_SPRITE, ScaleType.SCALE_ROOT, false)
    {
        spriteName = name ;
    }

    public UILayoutActiveSprite(UILayer lyr, string name, int x, int y)
		: base(lyr, UIType.UI_ACTIVE_SPRITE, ScaleType.SCALE_ROOT, x, y, false)
    {
        spriteName = name ;
    }

	public UILayoutActiveSprite(UILayer lyr, string name, int x, int y, int w, int h)
		: base(lyr, UIType.UI_ACTIVE_SPRITE, ScaleType.SCALE_ROOT, x, y, w, h, false)
    {
        spriteName = name ;
    }

    public string SpriteName
    {
        get
        {
            return spriteName ;
        }
    }
}
