/*
 * Lets the user pick a point on a spline to split it. Mouse moves tint the cursor according to
 * whether a spline is under the pointer. A click on a spline finds the parameter t nearest the
 * clicked point and raises OnSplineToolSelectSplineForSplit with that spline and t, and the
 * listeners do the actual split. Splines are found with a 3D camera ray. SplineCast holds the
 * latest ray-cast result and is shared by the move and click handlers.
 */
using OneLine.Core.Curve;
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorSplitSplineTool : OneLineEditorTool
    {
        public delegate void OneLineEditorSplitSplineToolSplitEvent(OneLineCubicBezierSpline spline, float t);

        public OneLineEditorSplitSplineToolSplitEvent OnSplineToolSelectSplineForSplit;


        public static OneLineEditorSplitSplineTool Create()
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorSplitSplineTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorSplitSplineTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }

        private Sprite CursorIcon { get; set; }
        const int CURSOR_SIZE = 30;
        void Start()
        {
            Texture2D icon = Resources.Load<Texture2D>("EditorIcons/OddOneOut_Icon_cursor (add)");
            CursorIcon = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.one / 2);
        }

        /// <summary>
        /// Both handlers overwrite this with each ray cast, and activation resets it to an empty
        /// hit.
        /// </summary>
        private RaycastHit SplineCast;
        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);
            // Resetting the hit on activation keeps a result from an earlier session from
            // lingering.
            SplineCast = new RaycastHit();
            foreach (var point in editor.ControlPoints)
            {
                point.OnDeselected();
            }

            EditorView.SetCursor(CursorIcon, Color.white, new Vector2(CURSOR_SIZE, CURSOR_SIZE));

            // As with the remove tool, curve colliders are on only while this tool is active.
            foreach (var curve in FindObjectsOfType<OneLineCurve>())
            {
                curve.GetComponentInChildren<OneLineEditorCurveRenderer>().LineCollider.enabled = true;
            }
        }

        public override void OnToolBecameInactive()
        {
            base.OnToolBecameInactive();
            foreach (var curve in FindObjectsOfType<OneLineCurve>())
            {
                curve.GetComponentInChildren<OneLineEditorCurveRenderer>().LineCollider.enabled = false;
            }
        }

        public override void OnMouseInputMove(Vector3 input)
        {
            // Moves can arrive while another tool is active. They are ignored then, so that tool's
            // cursor is not overwritten.
            if (!IsToolActive)
                return;

            // Red means the pointer is inside the valid area but not over a spline, and clear
            // means it is outside the valid area.
            Color c = Color.red;
            var viewInput = EditorView.GetComponent<OneLineEditorViewInput>();
            if (!viewInput.IsPositionValid(input))
                c = Color.clear;

            // A spline hit turns the cursor green, but only inside the valid area.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(input), out SplineCast))
            {
                if (viewInput.IsPositionValid(input) && SelectedSpline(SplineCast.transform.gameObject, out var splineComp))
                {
                    c = Color.green;
                }
            }

            EditorView.SetCursor(CursorIcon, c, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
        }


        public override void OnMouseInputDown(Vector3 input)
        {
            // GetClosestPoint measures from this flattened world point, not from the ray's hit
            // point.
            var p = Camera.main.ScreenToWorldPoint(input);
            p.z = 0;

            if (Physics.Raycast(Camera.main.ScreenPointToRay(input), out SplineCast))
            {
                if (SelectedSpline(SplineCast.transform.gameObject, out var spline))
                {
                    // The split is raised only when GetClosestPoint reports success. splineT then
                    // holds the spline parameter it found near p.
                    if (spline.GetClosestPoint(p, 0.1f, out float splineT))
                    {
                        PerformSplit(spline, splineT);
                    }
                }
            }
        }

        private void PerformSplit(OneLineCubicBezierSpline spline, float t)
        {
            // t is passed on unchanged and is not range-checked here.
            OnSplineToolSelectSplineForSplit?.Invoke(spline, t);
        }

        bool SelectedSpline(GameObject hit, out OneLineCubicBezierSpline spline)
        {
            // Only a hit object that carries a curve renderer can count, and the spline component
            // is then looked up on it or its parents.
            OneLineEditorCurveRenderer curveRenderer = hit.GetComponent<OneLineEditorCurveRenderer>();
            if (curveRenderer != null)
            {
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
