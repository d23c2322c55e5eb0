// Stand-in for NGUI's UICamera. Input comes from the engine stand-in's typed commands, which send
// the press, drag and click messages themselves; what remains are the statics the code reads about the
// current touch, held plainly (a touch that is nowhere; delta is the last drag's move).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject last;
		public GameObject current;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static RaycastHit lastHit;
}
