// Stand-in for NGUI's UIWidget: the base of the drawn widgets. It keeps what the code sets
// (colour, alpha, depth, size, pivot) and describes itself for the engine stand-in's `show` while
// it would be seen: enabled, not fully transparent, not clipped away; nothing is rendered.
using UnityEngine;

public class UIWidget : MonoBehaviour, IStandInWidget
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Own alpha times the alpha of the nearest widget or panel above; a disabled panel hides all below it.
	public float finalAlpha
	{
		get { return alpha * ParentAlpha(transform); }
	}

	internal static float ParentAlpha(Transform t)
	{
		for (Transform p = t.parent; p != null; p = p.parent)
		{
			UIWidget w = p.GetComponent<UIWidget>();
			if (w != null) return w.finalAlpha;
			UIPanel panel = p.GetComponent<UIPanel>();
			if (panel != null) return panel.enabled ? panel.finalAlpha : 0f;
		}
		return 1f;
	}

	// Corners in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			int ix = (int)pivot % 3, iy = (int)pivot / 3;
			float x0 = -width * ix * 0.5f, y0 = -height * (2 - iy) * 0.5f;
			float x1 = x0 + width, y1 = y0 + height;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	// Enabled, not fully transparent, and not wholly outside the clip region of a clipping panel above it.
	internal bool isShown
	{
		get { return enabled && finalAlpha > 0.001f && !IsClippedOut(); }
	}

	bool IsClippedOut()
	{
		Vector3[] corners = null;
		for (Transform p = transform.parent; p != null; p = p.parent)
		{
			UIPanel panel = p.GetComponent<UIPanel>();
			if (panel == null || panel.clipping != UIDrawCall.Clipping.SoftClip) continue;
			if (corners == null) corners = worldCorners;
			Vector3 min = p.InverseTransformPoint(corners[0]), max = min;
			foreach (Vector3 c in corners)
			{
				Vector3 l = p.InverseTransformPoint(c);
				min = Vector3.Min(min, l);
				max = Vector3.Max(max, l);
			}
			Vector4 r = panel.baseClipRegion;
			float cx = r.x + panel.clipOffset.x, cy = r.y + panel.clipOffset.y;
			if (max.x < cx - r.z * 0.5f || min.x > cx + r.z * 0.5f || max.y < cy - r.w * 0.5f || min.y > cy + r.w * 0.5f) return true;
		}
		return false;
	}

	// One line for `show`, or null when nothing of this widget is visible.
	public virtual string Describe()
	{
		return null;
	}

	public virtual string ShownText
	{
		get { return null; }
	}
}
