/*
 * Starts tweens on UI game objects from typed request parameters. RequestAnime attaches or reuses
 * the tween component that className names for the request's type, rewinds it, and points its
 * finish callback at the request's target method. It then casts the request to the subclass that
 * matches the type and begins the tween toward that value. One shared instance is reached through
 * Instance, which finds, loads or creates it and parents a new one under a persistent Managers
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAnimeManager : MonoBehaviour {
	/// <summary>
	/// Both position types share TweenPosition. A type that is missing from this map makes
	/// AttachTweenScript throw KeyNotFoundException.
	/// </summary>
	private Dictionary<UIAnimeType,string> className = new Dictionary<UIAnimeType, string>() {
		{UIAnimeType.UAT_POSITION_3D,		"TweenPosition"},
		{UIAnimeType.UAT_POSITION_SCREEN,	"TweenPosition"},
		{UIAnimeType.UAT_ROTATION,			"TweenRotation"},
		{UIAnimeType.UAT_SCALE,				"TweenScale"},
		{UIAnimeType.UAT_COLOR,				"TweenColor"},
		{UIAnimeType.UAT_ALPHA,				"TweenAlpha"},
		{UIAnimeType.UAT_VOLUME,			"TweenVolume"},
	};

	//======================================
	// member variables - Singleton
	//======================================
	private static UIAnimeManager		_instance		= null;

	//======================================
	// public methods - animation
	//======================================
	public void RequestAnime(GameObject obj, UIAnimeRequestParam param) {
		// On null input no tween runs, but when the request names a target and a method, the
		// callback is still sent with this manager as its argument. DontRequireReceiver means a
		// target without that method raises no error.
		if(obj == null || param == null) {
			Debug.LogError(string.Format("Anime request GameObject :: {0} or Parameter :: {1} is null !!!",
											obj, param));
			if(param != null && param.targetObject != null && !string.IsNullOrEmpty(param.callbackFuncName)) {
				param.targetObject.SendMessage(param.callbackFuncName, this, SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		
		// The component is attached, rewound and given its finish callback before Begin runs, so
		// the callback is in place when the tween starts.
		UITweener		_tweener = AttachTweenScript(obj, param);
		_tweener.tweenFactor = 0.0f;
		SetupCallbackFunc(param, _tweener);

		switch(param.animeType) {
		case UIAnimeType.UAT_POSITION_3D:
			// Each case casts to the subclass its type needs, so a request of the wrong class
			// throws InvalidCastException here.
			UIAnimeRequestParamVector	pos3d = (UIAnimeRequestParamVector)param;
			TweenPosition.Begin(obj, param.duration, pos3d.toValue);
			break;
		case UIAnimeType.UAT_POSITION_SCREEN:
			UIAnimeRequestParamVector2D	posscr = (UIAnimeRequestParamVector2D)param;
			// The request already turned toValue into world space. Only its x and y are used, and
			// z is kept from the current local position.
			Vector3						scrInitPos = obj.transform.localPosition;
			Vector3						scrToPos = new Vector3(posscr.toValue.x, posscr.toValue.y, scrInitPos.z);
			if(obj.transform.parent != null) {
				// Transforming by the parent's inverse turns the target into parent-relative
				// coordinates. z is restored afterwards so the transform cannot shift depth.
				scrToPos = obj.transform.parent.InverseTransformPoint(scrToPos);
				scrToPos.z = scrInitPos.z;
			}
			TweenPosition.Begin(obj, param.duration, scrToPos);
			break;
		case UIAnimeType.UAT_ROTATION:
			UIAnimeRequestParamQuaternion	rot = (UIAnimeRequestParamQuaternion)param;
			TweenRotation.Begin(obj, param.duration, rot.toValue);
			break;
		case UIAnimeType.UAT_SCALE:
			UIAnimeRequestParamVector	scl = (UIAnimeRequestParamVector)param;
			Vector3						currentScale	= obj.transform.localScale;
			// The value is a factor on the current scale, not a size. A current scale of (2, 2, 1)
			// with toValue (1.5, 0.5, 1) tweens to (3, 1, 1).
			Vector3						multScale		= new Vector3(currentScale.x*scl.toValue.x, currentScale.y*scl.toValue.y, currentScale.z*scl.toValue.z);

			TweenScale.Begin(obj, param.duration, multScale);
			break;
		case UIAnimeType.UAT_COLOR:
			UIAnimeRequestParamColor	col = (UIAnimeRequestParamColor)param;
			TweenColor.Begin(obj, param.duration, col.toValue);
			break;
		case UIAnimeType.UAT_ALPHA:
			UIAnimeRequestParamFloat	alp = (UIAnimeRequestParamFloat)param;
			TweenAlpha.Begin(obj, param.duration, alp.toValue);
			break;
		case UIAnimeType.UAT_VOLUME:
			UIAnimeRequestParamFloat	vol = (UIAnimeRequestParamFloat)param;
			TweenVolume.Begin(obj, param.duration, vol.toValue);
			break;
		default:
			break;
		}
	}
	
	//======================================
	// public methods - Singleton
	//======================================
	public static UIAnimeManager		Instance {
		get {
			// Lookup order is an object already in the scene, then the prefab at prefab/script/
			// plus the type name, then a new GameObject.
			if(_instance == null) {
				_instance		= FindObjectOfType(typeof(UIAnimeManager)) as UIAnimeManager;
				if(_instance == null)
				{
					string		prefabPath = "prefab/script/" + typeof(UIAnimeManager).ToString();
					// Resources.Load returns null when nothing is found, in which case nothing is
					// instantiated and a new object is created below.
					Object		prefab = Resources.Load(prefabPath);
					GameObject	go = prefab != null ? Instantiate(prefab) as GameObject : null;
					if(go != null) {
						_instance	= go.GetComponent<UIAnimeManager>();
					}

					if( _instance == null ) {
						go			= new GameObject(typeof(UIAnimeManager).ToString());
						_instance	= go.AddComponent<UIAnimeManager>();
					}
					
					// Only a newly made instance is moved under Managers. DontDestroyOnLoad on
					// that root keeps its children across scene loads.
					GameObject	manager = GameObject.Find("Managers");
					if(manager == null)
						manager = new GameObject("Managers");
					DontDestroyOnLoad(manager);

					_instance.transform.parent = manager.transform;
				}

				// Runs whenever the cache was empty, for found and created instances alike.
				_instance.InitImpl();
			}
			return _instance;
		}
	}

	//======================================
	// MonoBehaviour
	//======================================
	public void	Init() {
	}

	private void InitImpl() {
	}

	#region private methods
	/// <summary>
	/// Returns the offset from the current local position to toPos, scaled by ImageToScreenRatio.
	/// </summary>
	private Vector3 ApplyImage2ScreenRatio(GameObject obj, Vector3 toPos) {
		Vector3		result = toPos - obj.transform.localPosition;

		result *= UIManager.Instance.ImageToScreenRatio;

		return result;
	}
	/// <summary>
	/// Adds UICollisionController to the root camera if it is absent, initialises it, and adds its
	/// OnFinishAnimation to the tweener's finish list.
	/// </summary>
	private void AttachColScript(UITweener tweener) {		// Debug function
		GameObject	camObj			= UIManager.Instance.RootCamera.gameObject;
		UICollisionController	col	= camObj.GetComponent<UICollisionController>();
		if(col == null) {
			col = camObj.AddComponent<UICollisionController>();
		}
		col.Init();
		if(tweener != null) {
			EventDelegate		func	= new EventDelegate(col, "OnFinishAnimation");
			tweener.onFinished.Add(func);
		}
	}
	
	private void SetupCallbackFunc(UIAnimeRequestParam param, UITweener tweener) {
		if(tweener != null) {
			EventDelegate func = new EventDelegate(param.targetObject, param.callbackFuncName);
			tweener.SetOnFinished(func);
		}
	}
	
	private UITweener AttachTweenScript(GameObject obj, UIAnimeRequestParam param) {
		// The lookup is by type name, so an existing tween of the same kind is reused. Clearing
		// onFinished drops callbacks left from an earlier request.
		Component comp		= obj.GetComponent(className[param.animeType]);
		if(comp == null) {
			comp			= obj.AddComponent(className[param.animeType]);
		}
		UITweener			ret	= (UITweener)comp;
		ret.onFinished.Clear();
		
		return				ret;
	}
	#endregion
}
