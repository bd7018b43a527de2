using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多角形（XY 平面の頂点列）を三角形に分ける（耳刈り法）。三角形の向きは視点（カメラの位置）から表が見えるようにそろえる。
/// </summary>
public class Triangulator
{
	private readonly Vector2[] points;
	private readonly Vector3 viewPoint;

	public Triangulator(Vector2[] points, Vector3 viewPoint)
	{
		this.points = points;
		this.viewPoint = viewPoint;
	}

	/// <summary>
	/// 三角形の頂点番号（3 つずつ）
	/// </summary>
	public int[] Triangulate()
	{
		var indices = new List<int>();
		int n = points.Length;
		if (n < 3)
		{
			return indices.ToArray();
		}

		// 反時計回りの頂点列にして耳を切り落とす
		var polygon = new List<int>();
		bool counterClockwise = Area() > 0f;
		for (int i = 0; i < n; i++)
		{
			polygon.Add(counterClockwise ? i : n - 1 - i);
		}

		int guard = 2 * n;
		while (polygon.Count > 3 && guard-- > 0)
		{
			for (int i = 0; i < polygon.Count; i++)
			{
				int a = polygon[(i + polygon.Count - 1) % polygon.Count];
				int b = polygon[i];
				int c = polygon[(i + 1) % polygon.Count];
				if (IsEar(a, b, c, polygon))
				{
					indices.Add(a);
					indices.Add(b);
					indices.Add(c);
					polygon.RemoveAt(i);
					break;
				}
			}
		}
		if (polygon.Count == 3)
		{
			indices.AddRange(polygon);
		}

		// カメラが -Z 側から見るとき Unity の表面は時計回りなので向きを返す
		if (viewPoint.z <= 0f)
		{
			for (int i = 0; i + 2 < indices.Count; i += 3)
			{
				int swap = indices[i + 1];
				indices[i + 1] = indices[i + 2];
				indices[i + 2] = swap;
			}
		}
		return indices.ToArray();
	}

	// 符号付き面積（反時計回りなら正）
	private float Area()
	{
		float area = 0f;
		for (int p = points.Length - 1, q = 0; q < points.Length; p = q++)
		{
			area += points[p].x * points[q].y - points[q].x * points[p].y;
		}
		return area * 0.5f;
	}

	private bool IsEar(int a, int b, int c, List<int> polygon)
	{
		Vector2 pa = points[a], pb = points[b], pc = points[c];
		if (Cross(pa, pb, pc) <= Mathf.Epsilon)
		{
			return false;
		}
		foreach (int other in polygon)
		{
			if (other == a || other == b || other == c)
			{
				continue;
			}
			if (Inside(points[other], pa, pb, pc))
			{
				return false;
			}
		}
		return true;
	}

	private static float Cross(Vector2 a, Vector2 b, Vector2 c)
	{
		return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
	}

	private static bool Inside(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
	{
		return Cross(a, b, p) >= 0f && Cross(b, c, p) >= 0f && Cross(c, a, p) >= 0f;
	}
}
