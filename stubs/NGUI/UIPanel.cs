// Stand-in for NGUI's UIPanel: holds the alpha, depth, clipping and render queue the code sets.
// Its alpha, and whether it is enabled, carry to the widgets below it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	public float alpha = 1f;
	public int depth;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 clipOffset = Vector2.zero;

	// Nothing is drawn, so there are no draw calls to rebuild.
	public void Refresh()
	{
	}

	public float finalAlpha
	{
		get { return alpha * UIWidget.ParentAlpha(transform); }
	}

	// Corners of the clip region (or the screen when not clipped) in world space:
	// bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Vector4 r = clipping == UIDrawCall.Clipping.None ? new Vector4(0f, 0f, Screen.width, Screen.height) : baseClipRegion;
			float x0 = clipOffset.x + r.x - r.z * 0.5f, y0 = clipOffset.y + r.y - r.w * 0.5f;
			float x1 = x0 + r.z, y1 = y0 + r.w;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}
}
