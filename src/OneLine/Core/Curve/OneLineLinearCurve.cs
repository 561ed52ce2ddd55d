using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Curve
{
	/// <summary>
	/// A straight curve from P0 to P1.
	/// </summary>
	public class OneLineLinearCurve : OneLineCurve
	{
		public Vector3 P0;
		public Vector3 P1;

		public static OneLineLinearCurve Create(Vector3 p0, Vector3 p1)
		{
			var result = GameObjectUtils.Create("OneLineLinearCurve", p0).AddComponent<OneLineLinearCurve>();
			result.P0 = p0;
			result.P1 = p1;
			return result;
		}

		public override Vector3 Evaluate(float t)
		{
			return Vector3.Lerp(P0, P1, t);
		}

		/// <summary>
		/// t of the point's projection onto the line, clamped to the ends.
		/// </summary>
		public override bool GetClosestPoint(Vector3 point, float range, out float t)
		{
			Vector3 line = P1 - P0;
			float length = Vector3.Dot(line, line);
			t = length > 0f ? Mathf.Clamp01(Vector3.Dot(point - P0, line) / length) : 0f;
			return Vector3.Distance(Evaluate(t), point) <= range;
		}

		public override void Remove(int index)
		{
		}
	}
}
