// Stand-in for NGUI's UIDrawCall: only the clipping modes a panel can hold; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip, ConstrainButDontClip }
}
