/*
 * Picks a control point with the mouse. A click runs a zero-length 2D ray cast at the cursor, and
 * if the collider there carries a OneLineEditorControlPoint, it is handed to
 * OnControlPointSelected. A click on empty space or on any other collider returns without raising
 * anything. Activation only swaps in a smaller 15-pixel select cursor. The tool keeps no selection
 * state of its own, so listeners decide what picking a point changes.
 */
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorSelectTool : OneLineEditorTool
    {
        public delegate void OneLineEditorSelectToolEvent<T>(T selected);
        private OneLineEditorControlPoint ControlPointPrefab { get; set; }

        public OneLineEditorSelectToolEvent<OneLineEditorControlPoint> OnControlPointSelected;
        public OneLineEditorSelectToolEvent<Curve.OneLineCubicBezierSpline> OnSplineSelected;
        public OneLineEditorSelectToolEvent<bool> OnNothingSelected;

        public static OneLineEditorSelectTool Create()
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorSelectTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorSelectTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }

        private Sprite CursorIcon { get; set; }
        const int CURSOR_SIZE = 15;

        void Start()
        {
            Texture2D icon = Resources.Load<Texture2D>("EditorIcons/OddOneOut_Icon_cursor (select)");
            CursorIcon = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.one / 2);
        }

        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);
            EditorView.SetCursor(CursorIcon, Color.white, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
        }

        public override void OnMouseInputDown(Vector3 input)
        {
            // The click is flattened to z = 0 before the 2D cast so only its x and y matter.
            var p = Camera.main.ScreenToWorldPoint(input);
            p.z = 0;
            // With Vector2.zero as the direction, the cast becomes a point query at p.
            RaycastHit2D hit = Physics2D.Raycast(p, Vector2.zero);
            if (hit.transform != null)
            {
                if (SelectedControlPoint(hit.transform.gameObject, out var stackedPoint))
                {
                    OnSelectedControlPoint(stackedPoint);
                    return;
                }
            }
        }

        private void OnSelectedControlPoint(OneLineEditorControlPoint controlpoint)
        {
            // The event is raised even if the same point is clicked again, so listeners should
            // handle repeats.
            OnControlPointSelected?.Invoke(controlpoint);
        }

        private void OnSelectedSpline(Curve.OneLineCubicBezierSpline spline)
        {
            OnSplineSelected?.Invoke(spline);
        }

        bool SelectedControlPoint(GameObject hit, out OneLineEditorControlPoint point)
        {
            // Only the hit object itself is searched, not its parents, so the control point
            // component must sit on the collider's own GameObject.
            OneLineEditorControlPoint controlPoint = hit.GetComponent<OneLineEditorControlPoint>();
            if (controlPoint != null)
            {
                point = controlPoint;
                return true;
            }
            point = null;
            return false;
        }

        bool SelectedSpline(GameObject hit, out Curve.OneLineCubicBezierSpline spline)
        {
            // A hit counts as a spline when it carries a curve renderer and that renderer's object
            // or one of its parents has the spline component.
            OneLineEditorCurveRenderer curveRenderer = hit.GetComponent<OneLineEditorCurveRenderer>();
            if (curveRenderer != null)
            {
                var splineComp = curveRenderer.GetComponentInParent<Curve.OneLineCubicBezierSpline>();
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
