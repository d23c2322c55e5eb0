using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Splits a simple polygon, given by its outline in order, into triangles by clipping ears.
/// The triangles are wound clockwise as seen from the given view position, so they face it.
/// </summary>
public class Triangulator
{
	private Vector2[]	points;
	private bool		isViewFromFront;	// 視点が z の小さい側にあるか

	public Triangulator(Vector2[] _points, Vector3 _viewPos)
	{
		points = _points;
		isViewFromFront = (_viewPos.z <= 0.0f);
	}

	/// <summary>
	/// 三角形の頂点インデックス列を返す（頂点3未満なら空）
	/// </summary>
	public int[] Triangulate()
	{
		List<int> indices = new List<int>();
		int n = (points != null) ? points.Length : 0;
		if (n < 3)
		{
			return indices.ToArray();
		}

		// 反時計回りの並びにそろえる
		List<int> poly = new List<int>();
		bool isCounterClockwise = Area() > 0.0f;
		for (int i = 0; i < n; i++)
		{
			poly.Add(isCounterClockwise ? i : n - 1 - i);
		}

		// 耳を一つずつ切り落とす。切れる耳がなければ（自己交差など）そこで止める
		int guard = 2 * n;
		for (int v = 0; poly.Count > 2 && guard > 0; )
		{
			int count = poly.Count;
			int a = poly[(v + count - 1) % count];
			int b = poly[v % count];
			int c = poly[(v + 1) % count];
			if (IsEar(poly, a, b, c))
			{
				AddTriangle(indices, a, b, c);
				poly.RemoveAt(v % count);
				guard = 2 * poly.Count;
			}
			else
			{
				v = (v + 1) % count;
				guard--;
			}
		}
		return indices.ToArray();
	}

	private void AddTriangle(List<int> indices, int a, int b, int c)
	{
		// a,b,c は反時計回り。z の小さい側から見て時計回りになる順にする
		if (isViewFromFront)
		{
			indices.Add(a); indices.Add(c); indices.Add(b);
		}
		else
		{
			indices.Add(a); indices.Add(b); indices.Add(c);
		}
	}

	private float Area()
	{
		float area = 0.0f;
		for (int p = points.Length - 1, q = 0; q < points.Length; p = q++)
		{
			area += points[p].x * points[q].y - points[q].x * points[p].y;
		}
		return area * 0.5f;
	}

	private bool IsEar(List<int> poly, int a, int b, int c)
	{
		Vector2 pa = points[a], pb = points[b], pc = points[c];
		if (Cross(pa, pb, pc) <= Mathf.Epsilon)
		{
			return false;	// 凹んだ頂点か一直線
		}
		foreach (int i in poly)
		{
			if (i == a || i == b || i == c) continue;
			Vector2 p = points[i];
			if (Cross(pa, pb, p) >= 0.0f && Cross(pb, pc, p) >= 0.0f && Cross(pc, pa, p) >= 0.0f)
			{
				return false;	// 他の頂点を含む
			}
		}
		return true;
	}

	private static float Cross(Vector2 o, Vector2 p, Vector2 q)
	{
		return (p.x - o.x) * (q.y - o.y) - (p.y - o.y) * (q.x - o.x);
	}
}
