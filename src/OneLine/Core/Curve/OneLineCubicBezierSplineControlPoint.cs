/*
 * Represents one spline control point as an anchor GameObject with two child handle GameObjects,
 * exposing their world positions and drawing them as gizmos. Create builds that hierarchy, and
 * because the handles are children of the anchor, moving the anchor moves both handles with it.
 */
using UnityEngine;

namespace OneLine.Core.Curve
{
    public class OneLineCubicBezierSplineControlPoint : OneLineControlPoint
    {
        [SerializeField]
        private Color DEBUG_COLOR = Color.white;
        public Vector3 Anchor { get { return TransformAnchor.position; } }
        /// <summary>
        /// Assigned only in Create, where the anchor is this component's own transform.
        /// </summary>
        public Transform TransformAnchor { get; private set; }
        public Vector3 HandleLeft { get { return TransformHandleLeft.position; } }
        public Transform TransformHandleLeft { get; private set; }
        public Vector3 HandleRight { get { return TransformHandleRight.position; } }
        public Transform TransformHandleRight { get; private set; }

        public static OneLineCubicBezierSplineControlPoint Create(Vector3 anchor, Vector3 handleLeft, Vector3 handleRight)
        {
            var result = OneLine.Utils.GameObjectUtils.Create("OneLineCubicBezierSplineControlPoint", anchor).AddComponent<OneLineCubicBezierSplineControlPoint>();
            result.TransformAnchor = result.transform;
            result.TransformHandleLeft = OneLine.Utils.GameObjectUtils.Create($"Handle (L)", handleLeft).transform;
            result.TransformHandleRight = OneLine.Utils.GameObjectUtils.Create($"Handle (R)", handleRight).transform;
            result.TransformHandleLeft.parent = 
            result.TransformHandleRight.parent = result.TransformAnchor;
            return result;
        }
        /// <summary>
        /// Both handles start at the same position.
        /// </summary>
        public static OneLineCubicBezierSplineControlPoint Create(Vector3 anchor, Vector3 handle)
        {
            return Create(anchor, handle, handle);
        }

        /// <summary>
        /// Draws circles at the anchor and both handles, plus a line from each handle to the
        /// anchor.
        /// </summary>
        public void DebugDraw(Color color)
        {
            Gizmos.color = color;

            OneLine.Utils.GizmoUtils.DrawCircle2D(transform.position, 0.03f);

            OneLine.Utils.GizmoUtils.DrawCircle2D(HandleLeft, 0.03f);
            Gizmos.DrawLine(HandleLeft, transform.position);

            OneLine.Utils.GizmoUtils.DrawCircle2D(HandleRight, 0.03f);
            Gizmos.DrawLine(HandleRight, transform.position);
        }

        public bool OVERRIDE_GIZMOS = false;
        /// <summary>
        /// Unselected points draw only when OVERRIDE_GIZMOS is set, while selected ones always
        /// draw, both in DEBUG_COLOR.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (OVERRIDE_GIZMOS)
            {
                DebugDraw(DEBUG_COLOR);
            }
        }

        private void OnDrawGizmosSelected()
        {
            DebugDraw(DEBUG_COLOR);
        }
    }
}
