using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parameter set used to create a UI part: layer, kind, scale type, top-left-based position, size
/// and pivot. The kind selects the prefab that gets loaded.
/// </summary>
public class UILayoutBase
{
    /// <summary>
    /// Marks width and height as unset; the size-less constructors use it for both.
    /// </summary>
    public const int InvalidWH = -1 ;

    public enum ScaleType
    {
        SCALE_ROOT          = 0 ,
        SCALE_CHILD         = 1 ,

        MAX_SCALE_TYPE      = 2 ,
        INVALID_SCALE_TYPE  = -1
    }

    #region member variables
    private UILayer         _layer ;                // UIのレイヤータイプ
    private UIType          _uiType ;               // UIの種類
    private ScaleType       _scaleType ;            // scale type(子なら親サイズに依存)
    private int             positionX ;             // 左上を原点とした現領域に対するX座標
    private int             positionY ;             // 左上を原点とした現領域に対するY座標
    private int             width ;                 // サイズ（Node,Sprite,Tween,ActiveSprite用）
    private int             height ;                // サイズ（Node,Sprite,Tween,ActiveSprite用）
    private UIAtlas         _uiAtlas = null ;          // アトラス
    private UIFont          _uiFont = null ;           // フォント
    private UIWidget.Pivot  pivot = UIWidget.Pivot.Center ;         // Guiが配置される基準点
    /// <summary>
    /// Only kinds listed here have a prefab. A kind that passes IsValidUIType but is missing from
    /// this table throws KeyNotFoundException in GetPrefabName.
    /// </summary>
    private Dictionary<UIType, string> PrefabName = new Dictionary<UIType, string>(){
		{UIType.UI_SPRITE, "prefab/UIparts/Sprite" },
		{UIType.UI_ACTIVE_SPRITE, "prefab/UIparts/ActiveSprite" },
		{UIType.UI_BUTTON, "prefab/UIparts/Button" },
		{UIType.UI_LABEL, "prefab/UIparts/Label" },
		{UIType.UI_GAUGE, "prefab/UIparts/Gauge" },
		{UIType.UI_DRUM_LIST, "prefab/UIparts/DrumList" },
		{UIType.UI_SCROLL_LIST, "prefab/UIparts/ScrollList" },
		{UIType.UI_SCROLL_BAR, "prefab/UIparts/ScrollBar" },
		{UIType.UI_COLLISION_BOX, "prefab/UIparts/CollisionBox" },
		{UIType.UI_LIST_ITEM, "prefab/UIparts/DragListItem" },
		{UIType.UI_INPUT, "prefab/UIparts/Input" },
		{UIType.UI_TOOLTIP, "prefab/UIparts/Tooltip" },
		{UIType.UI_EXPERIENCE_BAR, "prefab/UIparts/ExperienceBar" },
		{UIType.UI_TEXTURE, "prefab/UIparts/Texture" }
	} ;      // 種類から参照するべきプレハブ名参照用
	#endregion

    public UILayer layer
    {
        get
        {
            return this._layer ;
        }
        set
        {
            this._layer = value ;
        }
    }

    public UIType uiType
    {
        get
        {
            return this._uiType ;
        }
        set
        {
            this._uiType = value ;
        }
    }

	public ScaleType scaleType
	{
        get
        {
            return this._scaleType ;
        }
        set
        {   
            this._scaleType = value ;
        }
    }

    public int PosX
    {
        get
        {
            return this.positionX ;
        }
        set
        {   
            this.positionX = value ;
        }
    }
    public int PosY
    {
        get
        {
            return this.positionY ;
        }
        set
        {   
            this.positionY = value ;
        }
    }
    public int Width
    {
        get
        {
            return this.width ;
        }
        set
        {   
            this.width = value ;
        }
    }
    public int Height
    {
        get
        {
            return this.height ;
        }
        set
        {   
            this.height = value ;
        }
    }
    public UIWidget.Pivot uiPivot
    {
        get
        {
            return this.pivot ;
        }

        set
        {
            this.pivot = value ;
        }
    }

    #region public member functions

    /// <summary>
    /// デフォルトの初期化
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="uiType">User interface type.</param>
    /// <param name="sType">S type.</param>
    /// <param name="bCommonAtlus">If set to <c>true</c> b common atlus.</param>
    public UILayoutBase(UILayer lyr, UIType uiType, ScaleType sType, bool bCommonAtlus = false )
    {
        // These resets are overwritten right away by Init; they only leave defaults in place until
        // it runs.
        this._layer         = UILayer.INVALID_LAYER ;
        this._uiType        = UIType.INVALID_UI_TYPE ;
        this._scaleType     = ScaleType.INVALID_SCALE_TYPE ;          // ルートパラメータによって決定
        this.pivot          = UIWidget.Pivot.Center ;

        Init( lyr, uiType, sType, 0, 0, InvalidWH, InvalidWH, bCommonAtlus ) ;
    }

    /// <summary>
    /// 座標を指定して初期化
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="uiType">User interface type.</param>
    /// <param name="sType">S type.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="bCommonAtlus">If set to <c>true</c> b common atlus.</param>
    public UILayoutBase(UILayer lyr, UIType uiType, ScaleType sType, int x, int y, bool bCommonAtlus = false )
    {
        this._layer         = UILayer.INVALID_LAYER ;
        this._uiType        = UIType.INVALID_UI_TYPE ;
        this._scaleType     = ScaleType.INVALID_SCALE_TYPE ;          // ルートパラメータによって決定
        this.pivot          = UIWidget.Pivot.Center ;

        Init( lyr, uiType, sType, x, y, InvalidWH, InvalidWH, bCommonAtlus ) ;
    }

    /// <summary>
    /// 座標+サイズを指定して初期化
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="uiType">User interface type.</param>
    /// <param name="sType">S type.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="w">The width.</param>
    /// <param name="h">The height.</param>
    /// <param name="bCommonAtlus">If set to <c>true</c> b common atlus.</param>
    public UILayoutBase(UILayer lyr, UIType uiType, ScaleType sType, int x, int y, int w, int h, bool bCommonAtlus = false )
    {
        this._layer         = UILayer.INVALID_LAYER ;
        this._uiType        = UIType.INVALID_UI_TYPE ;
        this._scaleType     = ScaleType.INVALID_SCALE_TYPE ;          // ルートパラメータによって決定
        this.pivot          = UIWidget.Pivot.Center ;

        Init( lyr, uiType, sType, x, y, w, h, bCommonAtlus ) ;
    }

    /// <summary>
    /// 設定しているウィンドウタイプからインスタンス化するべきウィンドウのプレハブパス取得
    /// </summary>
    /// <returns>The prefab name.</returns>
    public string GetPrefabName()
    {
        if( IsValidUIType() == true )
        {
            return PrefabName[ _uiType ] ;
        }

        return string.Empty ;
    }

    /// <summary>
    /// 設定しているウィンドウタイプからインスタンス化するべきオブジェクトを返す。
    /// 
    /// プレハブをロードする
    /// </summary>
    /// <returns>The prefab object.</returns>
    public Object GetPrefabObject()
    {
        if( IsValidUIType() == true ) {
            // Loads from a Resources folder by path, on every call; returns null when the asset is
            // missing.
            return Resources.Load( GetPrefabName() ) ;
        }

        return null;
    }

    /// <summary>
    /// uiatlas property.
    /// </summary>
    /// <value>The user interface atlas.</value>
    public UIAtlas uiAtlas
    {
		get {
			return this._uiAtlas ;
		}
		set {
            this._uiAtlas = value ;
		}
	}

    /// <summary>
    /// uiFont property.
    /// </summary>
    /// <value>The user interface font.</value>
    public UIFont uiFont
    {
        get
        {
            return this._uiFont ;
        }
        set
        {
            this._uiFont = value ;
        }
    }
    
    /// <summary>
    /// 指定した幅、高さが有効かどうか判定
    /// </summary>
    /// <returns><c>true</c>, if width and height are valid, <c>false</c> otherwise.</returns>
	public bool IsValidWH()
	{
		// Zero counts as a valid size; only negative values such as InvalidWH fail the check.
		return ( 0 <= width && 0 <= height ) ;
	}

	/// <summary>
    /// UIのレイヤータイプが有効かどうか
	/// </summary>
	/// <returns><c>true</c>, if the layer is valid, <c>false</c> otherwise.</returns>
	private bool IsValidUILayer()
	{
		// Valid means strictly between the INVALID and MAX sentinels of the enum.
		return ( UILayer.INVALID_LAYER < _layer && _layer < UILayer.MAX_LAYER_TYPE ) ;
	}

	/// <summary>
    /// UIの種類が有効かどうか
	/// </summary>
	/// <returns><c>true</c>, if the UI type is valid, <c>false</c> otherwise.</returns>
	private bool IsValidUIType()
	{
		return ( UIType.INVALID_UI_TYPE < uiType && uiType < UIType.MAX_UI_TYPE ) ;
	}

    /// <summary>
	/// 値を設定
    /// </summary>
    /// <param name="lyr">Lyr.</param>
    /// <param name="uiType">User interface type.</param>
    /// <param name="sType">S type.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="w">The width.</param>
    /// <param name="h">The height.</param>
    /// <param name="bCommonAtlas">If set to <c>true</c> b common atlas.</param>
    private void Init(UILayer lyr, UIType uiType, ScaleType sType, int x, int y, int w, int h, bool bCommonAtlas )
    {
		_layer      = lyr;
		_uiType     = uiType;
		_scaleType  = sType;    
		positionX   = x;
		positionY   = y;
		width       = w;
		height      = h;
        // Passing true overwrites any atlas already set with the common atlas; false resets it to
        // null, so set uiAtlas only after construction.
        _uiAtlas    = ( ( bCommonAtlas == true ) ? AtlasManager.Instance.GetCommonAtlas() : null ) ;    // デフォルト初期値にすることも可能。
    }
    #endregion
} ;
