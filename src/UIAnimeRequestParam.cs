/*
 * Carries the parameters of one UI animation request. The base class holds the animation type, the
 * duration and an optional callback target and method name, and each subclass adds a target value
 * of the type its animations need. Every subclass routes both constructors through a private Init,
 * which logs an error when the type does not belong to that subclass but still stores the value.
 * Requests built without a callback pass a null target and an empty method name, and
 * RequestAnime's null-input path skips an empty name.
 */
using UnityEngine;

public class UIAnimeRequestParam {
	//======================================
	// member variables
	//======================================
	protected float						_duration;
	protected MonoBehaviour				_targetObject;
	protected UIAnimeType				_animeType			= UIAnimeType.INVALID_UI_ANIME_TYPE;
	protected string					_callbackFuncName	= string.Empty;

	//======================================
	// public methods
	//======================================
	public UIAnimeRequestParam(UIAnimeType type, float dur, MonoBehaviour target, string funcName) {
		// Every field is set here, so the field initialisers above only matter before this runs.
		_animeType			= type;
		_duration			= dur;
		_targetObject		= target;
		_callbackFuncName	= funcName;
	}

	public UIAnimeType animeType {
		get {
			return _animeType;
		}
	}
	
	public float duration {
		get {
			return _duration;
		}
	}
		
	public MonoBehaviour targetObject {
		get {
			return _targetObject;
		}
	}

	public string callbackFuncName {
		get {
			return _callbackFuncName;
		}
	}
}

/// <summary>
/// Target value for alpha and volume tweens, a single float.
/// </summary>
public class UIAnimeRequestParamFloat : UIAnimeRequestParam {

	//======================================
	// member variables
	//======================================
	private float						_toValue;

	//======================================
	// public methods
	//======================================
	public UIAnimeRequestParamFloat(UIAnimeType type, float dur, float toVal)
		: base(type, dur, null, string.Empty) {
		// Init runs after the base constructor, so _animeType is already set when Init checks it.
		Init(toVal);
	}

	public UIAnimeRequestParamFloat(UIAnimeType type, float dur, float toVal, MonoBehaviour target, string funcName)
		: base(type, dur, target, funcName) {
		Init(toVal);
	}

	public float toValue {
		get {
			return _toValue;
		}
	}

	private void Init(float toVal) {
		// UAT_ALPHA and UAT_VOLUME pass silently. Any other type logs an error, yet the object is
		// still built, and RequestAnime's cast decides what happens with it.
		switch(_animeType) {
		case UIAnimeType.UAT_ALPHA:
		case UIAnimeType.UAT_VOLUME:
			break;
		default:
			Debug.LogError("this request param is valid for Alpha or Volume Animation !!!");
			break;
		}
		
		_toValue = toVal;
	}
}

/// <summary>
/// Target value for UAT_POSITION_3D and UAT_SCALE requests. RequestAnime uses it as an absolute
/// position for the first and as a factor on the current scale for the second.
/// </summary>
public class UIAnimeRequestParamVector : UIAnimeRequestParam {
	
	//======================================
	// member variables
	//======================================
	private Vector3						_toValue			= Vector3.zero;
	
	//======================================
	// public methods
	//======================================
	public UIAnimeRequestParamVector(UIAnimeType type, float dur, Vector3 toVal)
		: base(type, dur, null, string.Empty) {
		Init(toVal);
	}
	
	public UIAnimeRequestParamVector(UIAnimeType type, float dur, Vector3 toVal, MonoBehaviour target, string funcName)
		: base(type, dur, target, funcName) {
		Init(toVal);
	}
	
	public Vector3 toValue {
		get {
			return _toValue;
		}
	}
	
	private void Init(Vector3 toVal) {
		switch(_animeType) {
		case UIAnimeType.UAT_POSITION_3D:
		case UIAnimeType.UAT_SCALE:
			break;
		default:
			Debug.LogError("this request param is valid for Position or Scale Animation !!!");
			break;
		}
		
		_toValue = toVal;
	}
}

public class UIAnimeRequestParamVector2D : UIAnimeRequestParam {
	
	//======================================
	// member variables
	//======================================
	private Vector3						_toValue 			= Vector3.zero;
	
	//======================================
	// public methods
	//======================================
	public UIAnimeRequestParamVector2D(UIAnimeType type, float dur, Vector2 toVal)
		: base(type, dur, null, string.Empty) {
		Init(toVal);
	}
	
	public UIAnimeRequestParamVector2D(UIAnimeType type, float dur, Vector2 toVal, MonoBehaviour target, string funcName)
		: base(type, dur, target, funcName) {
		Init(toVal);
	}
	
	public Vector3 toValue {
		get {
			return _toValue;
		}
	}
	
	private void Init(Vector2 toVal) {
		switch(_animeType) {
		case UIAnimeType.UAT_POSITION_SCREEN:
			break;
		default:
			Debug.LogError("this request param is valid for 2D Position !!!");
			break;
		}
		
		// The screen point is converted once, here, with z set to 0, and later screen changes do
		// not alter the stored value.
		_toValue = UIManager.ScreenToWorldPoint(new Vector3(toVal.x, toVal.y, 0.0f));
	}
}

public class UIAnimeRequestParamQuaternion : UIAnimeRequestParam {
	
	//======================================
	// member variables
	//======================================
	private Quaternion					_toValue		= new Quaternion();
	
	//======================================
	// public methods
	//======================================
	public UIAnimeRequestParamQuaternion(UIAnimeType type, float dur, float angle)
		: base(type, dur, null, string.Empty) {
		Init(angle);
	}
	
	public UIAnimeRequestParamQuaternion(UIAnimeType type, float dur, float angle, MonoBehaviour target, string funcName)
		: base(type, dur, target, funcName) {
		Init(angle);
	}
	
	public Quaternion toValue {
		get {
			return _toValue;
		}
	}
	
	private void Init(float angle) {
		switch(_animeType) {
		case UIAnimeType.UAT_ROTATION:
			break;
		default:
			Debug.LogError("this request param is valid for Rotate Animation !!!");
			break;
		}
		
		// Only rotation about the z axis can be expressed. The angle is in degrees, so 90 gives a
		// quarter turn in the screen plane.
		_toValue = Quaternion.Euler(0.0f, 0.0f, angle);
	}
}

public class UIAnimeRequestParamColor : UIAnimeRequestParam {
	
	//======================================
	// member variables
	//======================================
	private Color						_toValue		= Color.white;
	
	//======================================
	// public methods
	//======================================
	public UIAnimeRequestParamColor(UIAnimeType type, float dur, Color toVal)
		: base(type, dur, null, string.Empty) {
		Init(toVal);
	}
	
	public UIAnimeRequestParamColor(UIAnimeType type, float dur, Color toVal, MonoBehaviour target, string funcName)
		: base(type, dur, target, funcName) {
		Init(toVal);
	}
	
	public Color toValue {
		get {
			return _toValue;
		}
	}
	
	private void Init(Color toVal) {
		switch(_animeType) {
		case UIAnimeType.UAT_COLOR:
			break;
		default:
			Debug.LogError("this request param is valid for Color Animation !!!");
			break;
		}
		
		_toValue = toVal;
	}
}
