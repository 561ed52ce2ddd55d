using UnityEngine;

namespace OneLine.Utils
{
	/// <summary>
	/// Gizmo shapes the engine does not draw itself.
	/// </summary>
	public static class GizmoUtils
	{
		const int CIRCLE_SEGMENTS = 24;

		/// <summary>
		/// A circle in the XY plane, drawn as line segments in the current Gizmos.color.
		/// </summary>
		public static void DrawCircle2D(Vector3 center, float radius)
		{
			Vector3 prev = center + new Vector3(radius, 0f, 0f);
			for (int i = 1; i <= CIRCLE_SEGMENTS; i++)
			{
				float angle = i * Mathf.PI * 2f / CIRCLE_SEGMENTS;
				Vector3 next = center + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f);
				Gizmos.DrawLine(prev, next);
				prev = next;
			}
		}
	}
}
