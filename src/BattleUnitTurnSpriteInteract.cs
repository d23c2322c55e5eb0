/*
 * Routes press and drag events on this sprite to three optional callbacks: focus, release and
 * drag-out. A press or a drag onto the sprite marks the pointer as on the button and fires focus.
 * On a release, the release callback fires if that mark is set or a raycast still hits this
 * object. A drag-out fires release when the pointer is still marked on and over the object, fires
 * drag-out otherwise, and then always clears the mark.
 */
using UnityEngine;

public class BattleUnitTurnSpriteInteract : ASpriteInteract
{
	public delegate void OnFocusSpriteCallback();
	public delegate void OnReleaseSpriteCallback();
	public delegate void OnDragOutSpriteCallback();

	private OnFocusSpriteCallback   OnFocusCallbackFunc;
	private OnReleaseSpriteCallback OnReleaseCallbackFunc;
	private OnDragOutSpriteCallback OnDragOutCallbackFunc;

	/// <summary>
	/// Set by a press or drag-over. It is cleared only by OnDragOut, not by OnRelease.
	/// </summary>
	private bool isOnBtn;

	public void SetOnFocusSpriteCallback( OnFocusSpriteCallback func )
	    { OnFocusCallbackFunc = func; }
	public void SetOnReleaseSpriteCallback( OnReleaseSpriteCallback func )
	    { OnReleaseCallbackFunc = func; }
	public void SetOnDragOutSpriteCallback( OnDragOutSpriteCallback func )
	    { OnDragOutCallbackFunc = func; }

	// Use this for initialization
	void Start ()
	{
	}

	void OnDrag(Vector2 delta)
	{
	}
	
	private void CallOnTapCallback()
	{
		if( OnFocusCallbackFunc != null )
			OnFocusCallbackFunc();
	}

	private void OnDragOut(GameObject obj)
	{
		// The raycast shows whether the pointer is still over this object. If it is, that counts
		// as a release; if not, as a drag-out.
		if( IsPressedBtn() )
		{
			if( isOnBtn && (OnReleaseCallbackFunc != null) )
				OnReleaseCallbackFunc();
		}
		else
		{
			if( OnDragOutCallbackFunc != null )
				OnDragOutCallbackFunc();
		}
		Debug.Log( string.Format("OnDragOut No No {0}", obj) );
		isOnBtn = false;
	}

	private void OnDragOver(GameObject obj)
	{
		isOnBtn = true;
		CallOnTapCallback();
		Debug.Log( string.Format("OnDragOver {0}", obj) );
	}

	public override void OnPress(bool isPress)
	{
		if( isPress )
		{
			OnTap();
	    	return;
		}
		OnRelease();
	}

	protected override void OnTap()
	{
		isOnBtn = true;
		CallOnTapCallback();
	}
	
	protected override void OnRelease()
	{
		if( isOnBtn || IsPressedBtn() )
		{
			if( OnReleaseCallbackFunc != null )
				OnReleaseCallbackFunc();
		}
		Debug.Log( string.Format("OnRelease {0}", isOnBtn) );
	}

	/// <summary>
	/// Casts a ray from the root UI camera through the mouse position. Returns true if any hit
	/// collider belongs to this object, even when other colliders lie in front.
	/// </summary>
	private bool IsPressedBtn()
	{
		bool isTouch = false;
		Camera cam = UIManager.Instance.RootCamera;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll(ray);
		for (int i = 0; i < hits.Length; ++i)
		{
			if( gameObject == hits[i].collider.gameObject )
			{
				isTouch = true;
				break;
			}
		}
		return isTouch;
	}
}
