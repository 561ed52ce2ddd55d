/*
 * Builds a piecewise cubic Bézier spline from an ordered list of control points, each an anchor
 * with left and right handles, and samples, splits and draws it. Points i and i+1 form one
 * segment: anchor i, the right handle of i, the left handle of i+1, then anchor i+1. Evaluate
 * spreads the global t evenly over the Count - 1 segments. Split copies the control points into
 * two new spline GameObjects, rebuilding the cut segment's halves through CubicBezier, and leaves
 * this spline unchanged.
 */
using OneLine.Extensions;
using OneLine.Utils;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace OneLine.Core.Curve
{
    public class OneLineCubicBezierSpline : OneLineCurve
    {
        public List<OneLineCubicBezierSplineControlPoint> ControlPoints = new List<OneLineCubicBezierSplineControlPoint>();
        protected int m_Resolution = 24;
        [Header("- DEBUG"), SerializeField, Range(0f, 1f)] private float DEBUG_TIME = 0.5f;

        /// <summary>
        /// Anchors sit at 0, 0.25, 0.75 and 1 along start–end, and each anchor's handles sit on
        /// that anchor, so the spline has three straight segments.
        /// </summary>
        public static OneLineCubicBezierSpline CreateLinear(Vector3 start, Vector3 end)
        {
            return OneLineCubicBezierSpline.Create(new OneLineCubicBezierSplineControlPoint[] {
                OneLineCubicBezierSplineControlPoint.Create(start,start),
                OneLineCubicBezierSplineControlPoint.Create(Vector3.Lerp(start,end, 0.25f),Vector3.Lerp(start,end, 0.25f)),
                OneLineCubicBezierSplineControlPoint.Create(Vector3.Lerp(start,end, 0.75f),Vector3.Lerp(start,end, 0.75f)),
                OneLineCubicBezierSplineControlPoint.Create(end,end) });
        }

        public static OneLineCubicBezierSpline Create(params OneLineCubicBezierSplineControlPoint[] points)
        {
            // An empty array yields a spline at the origin with no points; each given point is
            // renamed by index and reparented.
            Vector3 position = Vector3.zero;
            if (points.Length > 0)
            {
                position = points[0].Anchor;
            }

            var result = GameObjectUtils.Create("OneLineCubicBezierSpline", position).AddComponent<OneLineCubicBezierSpline>();
            for (int cntControlPoint = 0; cntControlPoint < points.Length; cntControlPoint++)
            {
                var point = points[cntControlPoint];
                point.name = $"OneLineCubicBezierSplineControlPoint_{cntControlPoint}";
                point.transform.SetParent(result.transform);
                result.ControlPoints.Add(point);
            }
            return result;
        }
        /// <summary>
        /// Number of gizmo lines: 24 per control point, so 3 points give 72.
        /// </summary>
        public int Resolution { get { return m_Resolution * ControlPoints.Count; } }
        public override Vector3 Evaluate(float t)
        {
            // Fewer than two points form no segment, so the origin is returned.
            if (ControlPoints == null || ControlPoints.Count <= 1)
            {
                return Vector3.zero;
            }

            if (t < 0)
                t = 0;

            if (t > 1)
                t = 1;

            // Worked case: 5 points give 4 segments of step 0.25. For t = 0.6, lt = 2.4, so index0
            // = 2, index1 = 3, and MathUtils.Map takes t from the range 0.5..0.75 to the local ut.
            // At t = 1 both indices clamp to the last point.
            float lt = t * (ControlPoints.Count - 1);
            int index = (int)lt;
            int index0 = IntExtensions.Clamp(index, 0, ControlPoints.Count - 1);
            int index1 = Mathf.Clamp(index0 + 1, 0, ControlPoints.Count - 1);

            index0 = IntExtensions.Clamp((int)(t * (ControlPoints.Count - 1)), 0, ControlPoints.Count - 1);
            float step = 1f / (ControlPoints.Count - 1);
            float ut = MathUtils.Map(t, step * index0, step * (index0 + 1), 0f, 1f);
            return CubicBezier.Evaluate(ControlPoints[index0].Anchor, ControlPoints[index0].HandleRight, ControlPoints[index1].HandleLeft, ControlPoints[index1].Anchor, ut);
        }
        /// <summary>
        /// Same 0.01-step sampling search as the single curve, reporting the global t of the
        /// nearest sample; t is set even when false is returned.
        /// </summary>
        public override bool GetClosestPoint(Vector3 point, float range, out float t)
        {
            t = 0f;
            Vector3 result = Evaluate(0);
            float minDistance = Mathf.Infinity;
            for (float f = 0; f < 1; f += 0.01f)
            {
                Vector3 pos = Evaluate(f);
                if (Vector3.Distance(pos, point) < minDistance)
                {
                    result = pos;
                    minDistance = Vector3.Distance(pos, point);
                    t = f;
                }
            }
            return Vector3.Distance(result, point) <= range;
        }
        public void Add(OneLineCubicBezierSplineControlPoint point)
        {
            // The name uses the count before the add, so its suffix equals the new list index.
            point.name = $"OneLineCubicBezierSplineControlPoint_{ControlPoints.Count}";
            point.transform.SetParent(transform);
            ControlPoints.Add(point);
        }
        public override void Remove(int index)
        {
            // Only the list entry goes; the point's GameObject stays under this spline and the
            // other names keep their suffixes.
            ControlPoints.RemoveAt(index);
        }

        /// <summary>
        /// Both halves are new spline GameObjects, and this spline is not changed.
        /// </summary>
        public OneLineCubicBezierSpline[] Split(float t)
        {
            return new OneLineCubicBezierSpline[] { SplitLeft(t), SplitRight(t) };
        }
        /// <summary>
        /// Finds the segment as Evaluate does and splits it at the local ut. The new spline gets
        /// copies of points 0..index plus a new end point at result[3] with both handles at
        /// result[2]. The copy of point index then takes result[1] as its right handle. With 4
        /// points and t = 0.5, index = 1, so the result has copies of points 0 and 1 and a new
        /// third point.
        /// </summary>
        public OneLineCubicBezierSpline SplitLeft(float t)
        {
            float lt = t * (ControlPoints.Count - 1);
            int index = (int)lt;
            int index0 = IntExtensions.Clamp(index, 0, ControlPoints.Count - 1);
            int index1 = Mathf.Clamp(index0 + 1, 0, ControlPoints.Count - 1);

            Vector3 p0 = ControlPoints[index0].Anchor;
            Vector3 p1 = ControlPoints[index0].HandleRight;
            Vector3 p2 = ControlPoints[index1].HandleLeft;
            Vector3 p3 = ControlPoints[index1].Anchor;

            float curve_step = 1f / (ControlPoints.Count - 1);
            float ut = MathUtils.Map(t, curve_step * index0, curve_step * (index0 + 1), 0f, 1f);
            Vector3[] result = CubicBezier.SplitLeft(p0, p1, p2, p3, ut);

            OneLineCubicBezierSplineControlPoint[] controlPoints = new OneLineCubicBezierSplineControlPoint[index1 + 1];
            controlPoints[index1] = OneLineCubicBezierSplineControlPoint.Create(result[3], result[2]);
            for (int cntController = 0; cntController <= index; cntController++)
            {
                controlPoints[cntController] = OneLineCubicBezierSplineControlPoint.Create(ControlPoints[cntController].Anchor, ControlPoints[cntController].HandleLeft, ControlPoints[cntController].HandleRight);
            }
            controlPoints[index].TransformHandleRight.position = result[1];

            return Create(controlPoints);
        }
        /// <summary>
        /// Mirror of SplitLeft: the segment goes to CubicBezier.SplitRight in reverse order, and
        /// slot 0 becomes a new start point at result[3] with both handles at result[2]. Copies of
        /// points index1..Count-1 follow, and the first copy's left handle moves to result[1]. With
        /// 4 points and t = 0.5, index1 = 2, so the result has 3 points.
        /// </summary>
        public OneLineCubicBezierSpline SplitRight(float t)
        {
            float lt = t * (ControlPoints.Count - 1);
            int index = (int)lt;
            int index0 = IntExtensions.Clamp(index, 0, ControlPoints.Count - 1);
            int index1 = Mathf.Clamp(index0 + 1, 0, ControlPoints.Count - 1);
            Vector3 p0 = ControlPoints[index0].Anchor;
            Vector3 p1 = ControlPoints[index0].HandleRight;
            Vector3 p2 = ControlPoints[index1].HandleLeft;
            Vector3 p3 = ControlPoints[index1].Anchor;

            float curve_step = 1f / (ControlPoints.Count - 1);
            float ut = MathUtils.Map(t, curve_step * index0, curve_step * (index0 + 1), 0f, 1f);
            Vector3[] result = CubicBezier.SplitRight(p3, p2, p1, p0, ut);

            OneLineCubicBezierSplineControlPoint[] controlPoints = new OneLineCubicBezierSplineControlPoint[Mathf.Abs(ControlPoints.Count - index1) + 1];
            controlPoints[0] = OneLineCubicBezierSplineControlPoint.Create(result[3], result[2]);
            var insertIndex = 1;
            for (int cntController = index1; cntController < ControlPoints.Count; cntController++)
            {
                controlPoints[insertIndex++] = OneLineCubicBezierSplineControlPoint.Create(ControlPoints[cntController].Anchor, ControlPoints[cntController].HandleLeft, ControlPoints[cntController].HandleRight);
            }
            controlPoints[1].TransformHandleLeft.position = result[1];

            return Create(controlPoints);
        }
        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = DEBUG_COLOR;
            if (ControlPoints.Count <= 1)
                return;

            // Draws Resolution lines from Evaluate(0) up to Evaluate(1), then a circle at
            // DEBUG_TIME.
            Vector3 prev = Evaluate(0);
            for (int cntPoint = 0; cntPoint < Resolution; cntPoint++)
            {
                float step = (float)(cntPoint + 1) / Resolution;
                var evaluated = Evaluate(step);
                Gizmos.DrawLine(prev, evaluated);
                prev = evaluated;
            }

            OneLine.Utils.GizmoUtils.DrawCircle2D(Evaluate(DEBUG_TIME), 0.05f);
        }

        protected virtual void OnDrawGizmosSelected()
        {
            foreach (var controlPoint in ControlPoints)
            {
                controlPoint.DebugDraw(DEBUG_COLOR);
            }
        }

        [ContextMenu("DEBUG_LogCurrentToCode")]
        private void DEBUG_LogCurrentToCode()
        {
            // Emits C# source that rebuilds this spline through Create, writing only x and y of
            // each anchor and handle; the separator is skipped after the last point, which is
            // found by reference.
            var stb = new StringBuilder($"OneLineCubicBezierSpline.Create(\n");

            foreach (var anchor in ControlPoints)
            {
                var substring = $"OneLineCubicBezierSplineControlPoint.Create(new Vector3({anchor.Anchor.x}f, {anchor.Anchor.y}f), new Vector3({anchor.HandleLeft.x}f, {anchor.HandleLeft.y}f), new Vector3({anchor.HandleRight.x}f, {anchor.HandleRight.y}f))";
                stb.Append(substring);

                if (anchor != ControlPoints[ControlPoints.Count - 1])
                    stb.Append(",\n");
            }

            stb.Append("\n);");

            Debug.Log(stb);
        }

        [ContextMenu("DEBUG_DuplicateLastControlPoint")]
        private void DEBUG_DuplicateLastControlPoint()
        {
            // Needs at least one control point; the new point copies the last anchor, with both
            // handles placed there.
            var duplicateAt = ControlPoints[ControlPoints.Count - 1].Anchor;
            var controlPoint = OneLineCubicBezierSplineControlPoint.Create(duplicateAt, duplicateAt);
            ControlPoints.Add(controlPoint);
            controlPoint.transform.SetParent(transform);
            controlPoint.transform.name = $"OneLineCubicBezierSplineControlPoint_" + (ControlPoints.Count - 1);
        }
        [ContextMenu("DEBUG_SplitAt(DEBUG_T)")]
        private void DEBUG_SplitAtPoint()
        {
            // The returned halves are discarded, but they stay in the scene as new GameObjects.
            Split(DEBUG_TIME);
        }
    }
}
