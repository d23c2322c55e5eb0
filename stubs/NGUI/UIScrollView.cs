// Stand-in for NGUI's UIScrollView, UIDragScrollView and UICenterOnChild. The scroll view moves
// its panel's content by shifting its own position against the panel's clip offset. Drag() (virtual,
// like Press(bool); UIScrollPagerView overrides both) moves it by the touch's delta, which the typed
// `drag` hands to UIDragScrollView.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum DragEffect { None, Momentum, MomentumAndSpring }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public float momentumAmount = 35f;
	public OnDragNotification onDragFinished;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Plane mPlane;
	protected Vector3 mLastPos;
	protected bool mPressed;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll;
	protected bool mCalculatedBounds;
	protected bool mShouldMove;
	protected int mDragID = -10;
	protected Vector2 mDragStartOffset = Vector2.zero;
	protected bool mDragStarted;

	protected virtual void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	public bool isDragging
	{
		get { return mPressed && mDragStarted; }
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	// The widgets under the view, in its own space.
	public Bounds bounds
	{
		get
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
			Bounds b = new Bounds(mTrans.InverseTransformPoint(widgets[0].worldCorners[0]), Vector3.zero);
			foreach (UIWidget w in widgets)
				foreach (Vector3 corner in w.worldCorners) b.Encapsulate(mTrans.InverseTransformPoint(corner));
			mCalculatedBounds = true;
			return b;
		}
	}

	// True when the content is larger than the clip region along an axis it may move on.
	public bool shouldMove
	{
		get
		{
			if (mPanel == null) return false;
			Vector3 size = bounds.size;
			Vector4 clip = mPanel.baseClipRegion;
			return (canMoveHorizontally && size.x > clip.z + 0.5f) || (canMoveVertically && size.y > clip.w + 0.5f);
		}
	}

	public void MoveRelative(Vector3 relative)
	{
		mTrans.localPosition += relative;
		if (mPanel == null) return;
		Vector2 co = mPanel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		mPanel.clipOffset = co;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	// Moves the content back into the clip region: content smaller than the region keeps to its left or top edge.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		if (mPanel == null) return false;
		Bounds b = bounds;
		Vector4 clip = ClipRegion();
		Vector3 offset = Vector3.zero;
		if (horizontal && canMoveHorizontally) offset.x = Constrain(b.min.x, b.max.x, clip.x, clip.z, true);
		if (vertical && canMoveVertically) offset.y = Constrain(b.min.y, b.max.y, clip.y, clip.w, false);
		if (offset.sqrMagnitude < 0.0001f) return false;
		MoveRelative(offset);
		return true;
	}

	static float Constrain(float min, float max, float clipMin, float clipMax, bool toMin)
	{
		if (max - min <= clipMax - clipMin) return toMin ? clipMin - min : clipMax - max;
		if (min > clipMin) return clipMin - min;
		if (max < clipMax) return clipMax - max;
		return 0f;
	}

	// Puts the content's left and top edges at the clip region's.
	public void ResetPosition()
	{
		if (mPanel == null) return;
		Bounds b = bounds;
		Vector4 clip = ClipRegion();
		MoveRelative(new Vector3(canMoveHorizontally ? clip.x - b.min.x : 0f, canMoveVertically ? clip.w - b.max.y : 0f, 0f));
		UpdateScrollbars(true);
	}

	// Sets the attached bars' sizes and values from where the content stands in the clip region.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (mPanel == null) return;
		Bounds b = bounds;
		Vector4 clip = ClipRegion();
		UpdateBar(horizontalScrollBar, b.min.x, b.max.x, clip.x, clip.z, false);
		UpdateBar(verticalScrollBar, b.min.y, b.max.y, clip.y, clip.w, true);
	}

	static void UpdateBar(UIScrollBar bar, float min, float max, float clipMin, float clipMax, bool fromTop)
	{
		if (bar == null) return;
		float content = max - min, view = clipMax - clipMin, range = content - view;
		bar.barSize = range > 0f ? view / content : 1f;
		bar.value = range > 0f ? (fromTop ? max - clipMax : clipMin - min) / range : 0f;
	}

	// The clip region in the view's space, as (left, bottom, right, top).
	Vector4 ClipRegion()
	{
		Vector4 r = mPanel.baseClipRegion;
		float cx = r.x + mPanel.clipOffset.x, cy = r.y + mPanel.clipOffset.y;
		return new Vector4(cx - r.z * 0.5f, cy - r.w * 0.5f, cx + r.z * 0.5f, cy + r.w * 0.5f);
	}

	public void DisableSpring()
	{
	}

	public virtual void Drag()
	{
		if (!enabled || !NGUITools.GetActive(gameObject) || !shouldMove) return;
		Vector2 d = UICamera.currentTouch.delta;
		MoveRelative(new Vector3(canMoveHorizontally ? d.x : 0f, canMoveVertically ? d.y : 0f, 0f));
		UpdateScrollbars(true);
	}

	public virtual void Press(bool pressed)
	{
		if (!enabled || !NGUITools.GetActive(gameObject)) return;
		mPressed = pressed;
		if (!pressed)
		{
			if (restrictWithinPanel && mPanel != null && mPanel.clipping != UIDrawCall.Clipping.None) RestrictWithinBounds(false);
			if (onDragFinished != null) onDragFinished();
		}
	}
}

// Forwards the press and drag messages an item receives to the scroll view above it.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView view
	{
		get
		{
			for (Transform t = transform; scrollView == null && t != null; t = t.parent) scrollView = t.GetComponent<UIScrollView>();
			return scrollView;
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && view != null) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		UICamera.currentTouch.delta = delta;
		if (enabled && view != null) scrollView.Drag();
	}
}

// Centres the scroll view above it on one of this object's children, at once (no spring).
public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	void Start()
	{
		// Until the code picks one, the child nearest the view's centre is the centred one.
		if (mCenteredObject != null) return;
		UIScrollView view = ScrollView();
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			float d = view == null ? 0f : Offset(view, child).sqrMagnitude;
			if (d < best)
			{
				best = d;
				mCenteredObject = child.gameObject;
			}
		}
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		UIScrollView view = ScrollView();
		if (view != null) view.MoveRelative(Offset(view, target));
		mCenteredObject = target.gameObject;
	}

	UIScrollView ScrollView()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIScrollView view = t.GetComponent<UIScrollView>();
			if (view != null) return view;
		}
		return null;
	}

	// How far the view must move for the target to sit at the centre of its clip region.
	static Vector3 Offset(UIScrollView view, Transform target)
	{
		UIPanel panel = view.GetComponent<UIPanel>();
		if (panel == null) return Vector3.zero;
		Vector3 local = view.transform.InverseTransformPoint(target.position);
		Vector3 offset = new Vector3(panel.baseClipRegion.x + panel.clipOffset.x - local.x, panel.baseClipRegion.y + panel.clipOffset.y - local.y, 0f);
		if (!view.canMoveHorizontally) offset.x = 0f;
		if (!view.canMoveVertically) offset.y = 0f;
		return offset;
	}
}
