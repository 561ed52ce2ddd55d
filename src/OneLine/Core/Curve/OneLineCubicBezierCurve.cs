/*
 * Holds one cubic Bézier segment built from four Transform control points and draws it, with its
 * neighbours, as editor gizmos. The Vector3 Create overloads make four point GameObjects and pass
 * them to the Transform overload, which reparents them under a new curve object. Evaluate and
 * GetClosestPoint read the points' world positions on each call, so moving those Transforms
 * reshapes the curve at once. The context-menu split builds two new curves from the current shape
 * by de Casteljau subdivision.
 */
using UnityEngine;

namespace OneLine.Core.Curve
{
    [ExecuteInEditMode]
    public class OneLineCubicBezierCurve : OneLineCurve
    {
        public Transform P0;
        public Transform P1;
        public Transform P2;
        public Transform P3;
        
        protected Color DEBUG_COLOR = Color.white;

        /// <summary>
        /// Parameter for the selected-gizmo marker and for DEBUG_SPLIT; Range keeps it within 0..1
        /// in the Inspector.
        /// </summary>
        [SerializeField, Range(0f, 1f)] private float DEBUG_T = 1f;

        public static OneLineCubicBezierCurve Create(Transform p0, Transform p1, Transform p2, Transform p3, Transform parent, Color debug)
        {
            var obj = new GameObject("OneLine_BezierCurve").AddComponent<OneLineCubicBezierCurve>();
            // The curve object starts at p0, so its pivot sits on the curve start.
            obj.transform.position = p0.position;
            
            p0.transform.parent =
            p1.transform.parent =
            p2.transform.parent =
            p3.transform.parent = obj.transform;

            obj.P0 = p0;
            obj.P1 = p1;
            obj.P2 = p2;
            obj.P3 = p3;
            // Done after the points are attached; a null parent leaves the curve at the scene
            // root.
            obj.transform.SetParent(parent);
            obj.DEBUG_COLOR = debug;

            return obj;
        }

        public static OneLineCubicBezierCurve Create(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, Transform parent, Color debug)
        {
            return Create(
                OneLine.Utils.GameObjectUtils.Create($"p0", p0).transform,
                OneLine.Utils.GameObjectUtils.Create($"p1", p1).transform,
                OneLine.Utils.GameObjectUtils.Create($"p2", p2).transform,
                OneLine.Utils.GameObjectUtils.Create($"p3", p3).transform, 
                parent, 
                debug);

        }

        /// <summary>
        /// Same as the overload above, with no parent and a white gizmo colour.
        /// </summary>
        public static OneLineCubicBezierCurve Create(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
        {
            return Create(
                        OneLine.Utils.GameObjectUtils.Create($"p0", p0).transform,
            OneLine.Utils.GameObjectUtils.Create($"p1", p1).transform,
            OneLine.Utils.GameObjectUtils.Create($"p2", p2).transform,
            OneLine.Utils.GameObjectUtils.Create($"p3", p3).transform,
            null,
            Color.white);
        }

        public override Vector3 Evaluate(float t)
        {
            return CubicBezier.Evaluate(P0.position, P1.position, P2.position, P3.position, t);
        }

        /// <summary>
        /// Samples from f = 0 in steps of 0.01 while f &lt; 1 and keeps the nearest sample; the
        /// strict &lt; keeps the earlier sample on ties. It writes that sample's parameter to t and
        /// returns whether the sample lies within range. t is written even when false is returned,
        /// so callers must check the result.
        /// </summary>
        public override bool GetClosestPoint(Vector3 point, float range, out float t)
        {
            t = 0;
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

        private void OnDrawGizmos()
        {
            if (P0 == null || P1 == null || P2 == null || P3 == null)
                return;

            Gizmos.color = DEBUG_COLOR;
            // Polyline of 0.01 parameter steps, each line joining the previous sample to the
            // current one; neighbour curves are then marked at their midpoints.
            for (float f = 0.01f; f < 1f; f += 0.01f)
            {
                Gizmos.DrawLine(Evaluate(f - 0.01f), Evaluate(f));
            }
            if (m_NeighboursStart != null)
            {

                foreach (var curve in m_NeighboursStart)
                {
                    Gizmos.DrawSphere(curve.Evaluate(0.5f), 0.1f);
                }
            }

            if (m_NeighboursEnd != null)
            {
                foreach (var curve in m_NeighboursEnd)
                {
                    Gizmos.DrawSphere(curve.Evaluate(0.5f), 0.1f);
                }
            }

        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = DEBUG_COLOR;
            // Marker at DEBUG_T, then circles on all four points and the handle lines P0–P1 and
            // P2–P3.
            Gizmos.DrawSphere(Evaluate(DEBUG_T), 0.1f);

            OneLine.Utils.GizmoUtils.DrawCircle2D(P0.position, 0.035f);
            OneLine.Utils.GizmoUtils.DrawCircle2D(P1.position, 0.035f);
            OneLine.Utils.GizmoUtils.DrawCircle2D(P2.position, 0.035f);
            OneLine.Utils.GizmoUtils.DrawCircle2D(P3.position, 0.035f);

            Gizmos.DrawLine(P0.position, P1.position);
            Gizmos.DrawLine(P2.position, P3.position);
        }

        [ContextMenu("DEBUG_SPLIT")]
        private void DEBUG_SPLIT()
        {
            // Both halves come from the current points, so this curve is untouched and two new
            // root-level curves are added.
            SplitLeft(P0.position, P1.position, P2.position, P3.position, DEBUG_T);
            SplitRight(P3.position, P2.position, P1.position, P0.position, DEBUG_T);
        }

        /// <summary>
        /// De Casteljau at t: A, B and C interpolate the control polygon, D interpolates A–B, and F
        /// is the curve point, so the left half is p0, A, D, F. For t = 0.5 and points (0,0),
        /// (0,2), (2,2), (2,0): A = (0,1), B = (1,2), D = (0.5,1.5).
        /// </summary>
        private OneLineCubicBezierCurve SplitLeft(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            var E = p0;
            var F = CubicBezier.Evaluate(p0, p1, p2, p3, t);
            var A = PointOnSegment(p0, p1, t);
            var C = PointOnSegment(p2, p3, t);
            var B = PointOnSegment(p1, p2, t);
            var D = PointOnSegment(A, B, t);
            var G = PointOnSegment(B, C, t);

            return Create(E,A,D,F);
        }

        private OneLineCubicBezierCurve SplitRight(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            // The caller passes the points reversed, so splitting at 1 - t gives the original's
            // right part; the result is listed forward as F, D, A, E, running from the split point
            // to the original P3.
            t = 1 - t; 
            var E = p0;
            var F = CubicBezier.Evaluate(p0, p1, p2, p3, t);
            var A = PointOnSegment(p0, p1, t);
            var C = PointOnSegment(p2, p3, t);
            var B = PointOnSegment(p1, p2, t);
            var D = PointOnSegment(A, B, t);
            var G = PointOnSegment(B, C, t);

            return Create(F,D,A,E);
        }

        /// <summary>
        /// Interpolates x and y only; the two-argument Vector3 constructor leaves z at 0.
        /// </summary>
        private Vector3 PointOnSegment(Vector3 start, Vector3 end, float t)
        {
            return new Vector3((end.x - start.x) * t + start.x, (end.y - start.y) * t + start.y);
        }

        public override void Remove(int index)
        {
        }
    }
}
