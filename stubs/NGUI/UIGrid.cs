// Stand-in for NGUI's UIGrid: Reposition lays the active children out in cells, in sibling
// order, along the arrangement, starting a new line after maxPerLine (0: one line).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			int along = maxPerLine > 0 ? i % maxPerLine : i, across = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(along * cellWidth, -across * cellHeight, z)
				: new Vector3(across * cellWidth, -along * cellHeight, z);
			i++;
		}
	}
}
