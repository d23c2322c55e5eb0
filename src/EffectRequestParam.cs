/*
 * Holds the settings of one effect request: which effect, where, its Z rotation, whether it is
 * placed as UI or as a transform, its draw layer and its parent. A constructor fills every field
 * at creation, and afterwards only the position can change, through SetViewPos. A position is
 * either taken as a Vector3 as given or built from integer layout coordinates converted to a
 * viewport point by UIManager.
 */
using UnityEngine;

public class EffectRequestParam {
	private EffectID		_effectID	= EffectID.INVALID_EFFECT_ID;	//投入したエフェクトのタイプ
	private Vector3			_position	= Vector3.zero;					//投入したエフェクトの座標
	private Quaternion		_rotation	= Quaternion.identity;			//投入したエフェクトの角度
	private TYPE			_putType;				//配置するタイプ
	private LAYER			_layer;					//描画スキップ用指定レイヤーパラメータ
	private GameObject		_parentObject;			//表示レイヤー内で固定表示するときに指定する親オブジェクト

	public EffectRequestParam( EffectID id, Vector3 pos, float ang = 0.0f, TYPE type = TYPE.UI, LAYER layer = LAYER.UI_FG_EFFECT, GameObject parentObj = null ) {	//UI系
		//UIとしてエフェクト情報を作成する
		Init( id, pos, ang, type, layer, parentObj );
	}
	/// <summary>
	/// Unlike the Vector3 constructor, this one calls the Init overload that leaves position and
	/// rotation alone, so SetEffectPosByLayout must run after it to set both.
	/// </summary>
	public EffectRequestParam( EffectID id, int x, int y, float ang = 0.0f, TYPE type = TYPE.UI, LAYER layer = LAYER.UI_FG_EFFECT, GameObject parentObj = null ) {			//通常
		//通常エフェクト情報を作成する
		Init( id, type, layer, parentObj );
		SetEffectPosByLayout( x, y, ang );
	}
	//===============================================
	//gettersetter	
	public EffectID effectID {
		get{return _effectID; }
	}
	public Vector3 position {
		get{ return _position; }
	}
	public Quaternion rotation {
		get{ return _rotation; }
	}
	public TYPE PutType {
		get{ return _putType; }
	}
	public LAYER layer {
		get{ return _layer; }
	}
	public GameObject parentObject {
		get{ return _parentObject; }
	}
	//===============================================
	#region methods of private
	private void Init( EffectID id, TYPE type, LAYER lyr = LAYER.BG_EFFECT, GameObject parentObj = null ) {
		_effectID = id;
		_putType = type;
		_layer = lyr;
		_parentObject = parentObj;
	}

	private void Init( EffectID id, Vector3 pos, float ang, TYPE type, LAYER lyr = LAYER.BG_EFFECT, GameObject parentObj = null )
	{
		_effectID = id;
		_position = pos;
		SetRotation( ang );
		_putType = type;
		_layer = lyr;
		_parentObject = parentObj;
	}
	private void SetEffectPosByLayout( int x, int y, float ang ) {
		_position = UIManager.LayoutToViewportPoint( x, y );		//レイアウト座標からビューポート座標へ変換して格納する
		SetRotation( ang );
	}

	//回転情報を回転へセットする
	private void SetRotation( float ang ) {
		// The angle is in degrees about Z only; for example 90 yields a quarter turn in the screen
		// plane.
		_rotation = Quaternion.Euler( 0, 0, ang );
	}
	#endregion
	//===============================================
	#region methods of public
	public void SetViewPos(Vector3 pos)
	{
		_position = pos;
	}
	#endregion
	//===============================================
	#region definition of emuns
	/// <summary>
	/// 配置するタイプ
	/// </summary>
	public enum TYPE {
		UI,				//UI系
		NORMAL,			//Transform系

		/// <summary>
		/// MAX_TYPE equals 2, the count of valid types; INVALID lies below 0, outside that range.
		/// </summary>
		MAX_TYPE,
		INVALID = -1,	//不正な値
	}
	/// <summary>
	/// 描画レイヤー
	/// </summary>
	public enum LAYER {
		BG_EFFECT,		//BGエフェクト
		FG_EFFECT,		//FGエフェクト
		UI_BG_EFFECT,	//UIで表示される背景エフェクトレイヤー
		UI_FG_EFFECT,	//UIで表示される通常エフェクトレイヤー
		UI_EFFECT_TOP,	//ダイアログなどの上で表示されるエフェクトレイヤー

		MAX_LAYER,
		DEFAULT = UI_FG_EFFECT,	//デフォルトレイヤー
	}
	#endregion
}
