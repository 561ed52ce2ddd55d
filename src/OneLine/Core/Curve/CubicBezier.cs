using UnityEngine;

namespace OneLine.Core.Curve
{
	/// <summary>
	/// Cubic Bézier maths on plain points: evaluation and De Casteljau splitting, following
	/// OneLineCubicBezierCurve's split code.
	/// </summary>
	public static class CubicBezier
	{
		public static Vector3 Evaluate(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			float u = 1f - t;
			return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
		}

		/// <summary>
		/// Left half up to t as { p0, A, D, F }: start, its new handle, the split point's handle
		/// and the split point.
		/// </summary>
		public static Vector3[] SplitLeft(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			Vector3 A = Vector3.Lerp(p0, p1, t);
			Vector3 B = Vector3.Lerp(p1, p2, t);
			Vector3 D = Vector3.Lerp(A, B, t);
			Vector3 F = Evaluate(p0, p1, p2, p3, t);
			return new Vector3[] { p0, A, D, F };
		}

		/// <summary>
		/// Expects the points reversed (p3 to p0) and t on the original curve. Returns the right
		/// half from its far end: { end, its new handle, the split point's handle, split point }.
		/// </summary>
		public static Vector3[] SplitRight(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
		{
			return SplitLeft(p0, p1, p2, p3, 1f - t);
		}
	}
}
