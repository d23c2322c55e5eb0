using UnityEngine;

/// <summary>
/// Button layout: the sprite plus the target object and callback names for tap and long tap, and
/// the sound effect to play. Buttons scale as children.
/// </summary>
public class UILayoutButton : UILayoutBase
{
	private GameObject          targetObject ;
	private string              spriteName = string.Empty ;                // 表示スプライト名
	private string              callbackFunc = string.Empty ;              // ボタンを押した時のコールバック関数
	private string              longTapCallbackFunc = string.Empty ;       // ボタンをロングタップした時のコールバック関数
    private E_SE                seLabel = E_SE.COMMON_END ;                      // ボタン選択時に再生するシステムサウンド
	/// <summary>
	/// Effect used when no other one is assigned.
	/// </summary>
	private UIButtonEffect.EffectType effectType = UIButtonEffect.EffectType.SCALE_AND_ADDITIVE ;

    /// <summary>
    /// スプライト文字列、ターゲット、コールバック
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="sprName">Spr name.</param>
    /// <param name="target">Target.</param>
    /// <param name="func">Func.</param>
    /// <param name="longTap">Long tap.</param>
    public UILayoutButton(UILayer lyr, string sprName, GameObject target, string func, E_SE seLbl = E_SE.COMMON_END, string longTap="")
		: base(lyr, UIType.UI_BUTTON, ScaleType.SCALE_CHILD, false)
	{
        Init( target, func, sprName,  seLbl, longTap ) ;
	}

    /// <summary>
    /// スプライト名、ターゲットオブジェクト、コールバック、位置情報
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="sprName">Spr name.</param>
    /// <param name="target">Target.</param>
    /// <param name="func">Func.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    public UILayoutButton(UILayer lyr, string sprName, GameObject target, string func, int x, int y, E_SE seLbl = E_SE.COMMON_END, string longTap = "" )
		: base(lyr, UIType.UI_BUTTON, ScaleType.SCALE_CHILD, x, y, false)
	{
        Init( target, func, sprName, seLbl, longTap ) ;
	}

    /// <summary>
    /// スプライト名、ターゲットオブジェクト、コールバック、位置と幅高さ情報
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="sprName">Spr name.</param>
    /// <param name="target">Target.</param>
    /// <param name="func">Func.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="w">The width.</param>
    /// <param name="h">The height.</param>
    public UILayoutButton(UILayer lyr, string sprName, GameObject target, string func, int x, int y, int w, int h, E_SE seLbl = E_SE.COMMON_END, string longTap="" )
		: base(lyr, UIType.UI_BUTTON, ScaleType.SCALE_CHILD, x, y, w, h, false)
	{
        Init( target, func, sprName, seLbl, longTap ) ;
	}

	/// <summary>
    /// スプライト名、ターゲットオブジェクト、コールバック、AtlasType(Common),位置情報
	/// </summary>
	/// <param name="lyr">Lyr.</param>
	/// <param name="sprName">Spr name.</param>
	/// <param name="target">Target.</param>
	/// <param name="func">Func.</param>
	/// <param name="bCommon">If set to <c>true</c> b common.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public UILayoutButton(UILayer lyr, string sprName, GameObject target, string func, int x, int y, bool bCommon, E_SE seLbl = E_SE.COMMON_END, string longTap="" )
		: base(lyr, UIType.UI_BUTTON, ScaleType.SCALE_CHILD, x, y, false)
	{
		if( bCommon == true )
		{
			// The base constructor is given false here and the common atlas is assigned
			// afterwards, which gives the same result as passing bCommon on to the base.
			uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		}

        Init( target, func, sprName, seLbl, longTap ) ;
	}

	/// <summary>
    /// スプライト名、ターゲットオブジェクト、コールバック、AtlasType(Common),位置情報
	/// </summary>
	/// <param name="lyr">Lyr.</param>
	/// <param name="sprName">Spr name.</param>
	/// <param name="target">Target.</param>
	/// <param name="func">Func.</param>
	/// <param name="bCommon">If set to <c>true</c> b common.</param>
	/// <param name="point">Point.</param>
	public UILayoutButton(UILayer lyr, string sprName, GameObject target, string func, POINTS16 point, bool bCommon, E_SE seLbl = E_SE.COMMON_END, string longTap = "" )
		: base(lyr, UIType.UI_BUTTON, ScaleType.SCALE_CHILD, point.x, point.y, false)
	{
		if( bCommon == true )
		{
			uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		}

        Init( target, func, sprName, seLbl, longTap ) ;
	}

	/// <summary>
    /// スプライト名、ターゲットオブジェクト、コールバック、AtlasType(Common),位置と幅高さ情報
	/// </summary>
	/// <param name="lyr">Lyr.</param>
	/// <param name="sprName">Spr name.</param>
	/// <param name="target">Target.</param>
	/// <param name="func">Func.</param>
	/// <param name="bCommon">If set to <c>true</c> b common.</param>
	/// <param name="rect">Rect.</param>
	public UILayoutButton(UILayer lyr, string sprName, GameObject target, string func, RECTS16 rect, bool bCommon, E_SE seLbl = E_SE.COMMON_END, string longTap="" )
		: base(lyr, UIType.UI_BUTTON, ScaleType.SCALE_CHILD, rect.x, rect.y, rect.w, rect.h, false)
	{
		if( bCommon == true )
		{
			uiAtlas = AtlasManager.Instance.GetCommonAtlas();
		}

        Init( target, func, sprName, seLbl, longTap ) ;
	}

	public string SpriteName
	{
		get
		{
			return spriteName ;
		}
	}

	public GameObject TargetObject
	{
		get
		{
			return this.targetObject ;
		}
	}

	public string CallbackFunc
	{
		get
		{
			return this.callbackFunc ;
		}
	}

    public string LongTapCallbackFunc
    {
        get
        {
            return this.longTapCallbackFunc ;
        }
        set
        {
            this.longTapCallbackFunc = value ;
        }
    }

    public E_SE SELabel
    {
        get
        {
            return this.seLabel ;
        }
    }

	public UIButtonEffect.EffectType EffectType
	{
		get
		{
			return this.effectType ;
		}
		set
		{
			this.effectType = value ;
		}
	}

	/// <summary>
	/// The callbacks are stored only as names; an empty long-tap name is the default.
	/// </summary>
	private void Init( GameObject target, string func, string sprName, E_SE seLbl, string longTap )
	{   
		this.spriteName         = sprName ;
		this.targetObject       = target ;
		this.callbackFunc       = func ;
        this.seLabel            = seLbl ;
        this.longTapCallbackFunc= longTap ;
	}
}
