/*
 * Turns a click into a removal request but removes nothing itself. A control point under the
 * cursor raises OnControlPointSelected, otherwise a spline under the cursor raises
 * OnSplineSelected, and the listeners do the removal. Control points are found with a 2D point
 * test and splines with a 3D ray from the camera. The line colliders of every OneLineCurve's
 * renderer are switched on when the tool activates and off again when it goes inactive. A control
 * point takes priority when both lie under the cursor.
 */
using OneLine.Core.Curve;
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorRemovePointTool : OneLineEditorTool
    {
        public delegate void OneLineEditorRemoveToolEvent<T>(T instance);

        public OneLineEditorRemoveToolEvent<OneLineEditorControlPoint> OnControlPointSelected;
        public OneLineEditorRemoveToolEvent<OneLineCubicBezierSpline> OnSplineSelected;

        public static OneLineEditorRemovePointTool Create()
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorRemovePointTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorRemovePointTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }

        private Sprite CursorIcon { get; set; }
        const int CURSOR_SIZE = 30;
        void Start()
        {
            Texture2D icon = Resources.Load<Texture2D>("EditorIcons/OddOneOut_Icon_cursor (remove)");
            CursorIcon = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.one / 2);
        }

        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);
            EditorView.SetCursor(CursorIcon, Color.red, new Vector2(CURSOR_SIZE, CURSOR_SIZE));

            // Each OneLineCurve found must have a OneLineEditorCurveRenderer on its own object or
            // a child, or the collider access fails.
            var curves = FindObjectsOfType<OneLineCurve>();
            foreach (var curve in curves)
            {
                curve.GetComponentInChildren<OneLineEditorCurveRenderer>().LineCollider.enabled = true;
            }
        }

        public override void OnToolBecameInactive()
        {
            base.OnToolBecameInactive();
            // Deactivation switches the colliders back off for every curve in the scene, including
            // any created while the tool was active.
            var curves = FindObjectsOfType<OneLineCurve>();
            foreach (var curve in curves)
            {
                curve.GetComponentInChildren<OneLineEditorCurveRenderer>().LineCollider.enabled = false;
            }
        }

        public override void OnMouseInputDown(Vector3 input)
        {
            var p = Camera.main.ScreenToWorldPoint(input);
            p.z = 0;
            // A zero-direction 2D cast counts only the colliders overlapping the clicked point.
            RaycastHit2D hit = Physics2D.Raycast(p, Vector2.zero);
            if (hit.transform != null)
            {
                if (SelectedControlPoint(hit.transform.gameObject, out var stackedPoint))
                {
                    OnSelectedControlPoint(stackedPoint);
                    // Returning here stops a click on a point from also reaching a spline
                    // underneath it.
                    return;
                }
            }

            // The spline test uses the full camera ray rather than the flattened point p, because
            // it goes through 3D physics.
            if(Physics.Raycast(Camera.main.ScreenPointToRay(input), out var spline))
            {
                if(SelectedSpline(spline.transform.gameObject, out var splineSpline))
                {
                    OnSelectedSpline(splineSpline);
                    return;
                }
            }
        }

        private void OnSelectedControlPoint(OneLineEditorControlPoint controlpoint)
        {
            OnControlPointSelected?.Invoke(controlpoint);
        }

        bool SelectedControlPoint(GameObject hit, out OneLineEditorControlPoint point)
        {
            OneLineEditorControlPoint controlPoint = hit.GetComponent<OneLineEditorControlPoint>();
            if (controlPoint != null)
            {
                point = controlPoint;
                return true;
            }
            point = null;
            return false;
        }

        private void OnSelectedSpline(OneLineCubicBezierSpline spline)
        {
            OnSplineSelected?.Invoke(spline);
        }

        bool SelectedSpline(GameObject hit, out OneLineCubicBezierSpline spline)
        {
            OneLineEditorCurveRenderer curveRenderer = hit.GetComponent<OneLineEditorCurveRenderer>();
            if (curveRenderer != null)
            {
                // The search covers the renderer's own object and its parents, so the renderer can
                // sit on a child of the spline.
                var splineComp = curveRenderer.GetComponentInParent<OneLineCubicBezierSpline>();
                if (splineComp != null)
                {
                    spline = splineComp;
                    return true;
                }
            }
            spline = null;
            return false;
        }
    }
}
