/*
 * Lets the user build a straight curve with two clicks in the editor view. Each click either picks
 * the existing control point under the cursor or spawns a new linear one on the canvas. The first
 * pick becomes P0 and the second P1. The second pick builds a OneLineLinearCurve between their
 * anchors, gives it a renderer and raises OnLinearCurveCreated. Picked points are drawn at double
 * scale in the selected anchor colour until deactivation restores them. P0 and P1 are cleared only
 * on activation, and Create must have supplied the prefab and canvas before the first click spawns
 * a point.
 */
using OneLine.Core.Curve;
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorCreateLinearLineTool : OneLineEditorTool
    {
        public delegate void OneLineEditorCreateLinearLineToolEvent(OneLineLinearCurve curve, OneLineEditorControlPoint P0, OneLineEditorControlPoint P1);

        private OneLineEditorControlPoint ControlPointPrefab { get; set; }
        private Canvas ControlPointCanvas { get; set; }

        /// <summary>
        /// First picked point. While it stays set, every further pick becomes P1 and builds another
        /// curve starting here.
        /// </summary>
        private OneLineEditorControlPoint P0;
        private OneLineEditorControlPoint P1;
        /// <summary>
        /// Scale of the first picked point before it was enlarged. Deactivation shrinks both P0 and
        /// P1 back to this value. It starts at 1.
        /// </summary>
        private float DefaultControlPointScale = 1f;

        public OneLineEditorCreateLinearLineToolEvent OnLinearCurveCreated;

        public static OneLineEditorCreateLinearLineTool Create(OneLineEditorControlPoint controlPointPrefab, Canvas controlPointCanvas)
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorCreateLinearLineTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorCreateLinearLineTool>();
            // The tool is parented under the editor singleton, so OneLineEditor.Instance must
            // already exist when Create runs.
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            tool.ControlPointPrefab = controlPointPrefab;
            tool.ControlPointCanvas = controlPointCanvas;
            return tool;
        }

        private Sprite CursorIcon { get; set; }
        const int CURSOR_SIZE = 30;
        void Start()
        {
            Texture2D icon = Resources.Load<Texture2D>("EditorIcons/OddOneOut_Icon_cursor (add)");
            CursorIcon = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), Vector2.one / 2);
        }

        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);
            // Forgets any half-finished pair from an earlier activation, so the next click starts
            // a new curve.
            P0 = P1 = null;
            foreach (var point in editor.ControlPoints)
            {
                point.OnDeselected();
            }

            EditorView.SetCursor(CursorIcon, Color.white, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
        }

        public override void OnToolBecameInactive()
        {
            base.OnToolBecameInactive();
            if (P0 != null)
            {
                P0.SetScale(DefaultControlPointScale);
                P0.SetAnchorColor(OneLineEditorControlPoint.AnchorColorDefault);
            }
            if (P1 != null)
            {
                P1.SetScale(DefaultControlPointScale);
                P1.SetAnchorColor(OneLineEditorControlPoint.AnchorColorDefault);
            }
        }

        public override void OnMouseInputDown(Vector3 input)
        {
            var viewInput = EditorView.GetComponent<OneLineEditorViewInput>();
            // Clicks outside the view's valid input area are dropped before anything is picked or
            // created.
            if (!viewInput.IsPositionValid(Input.mousePosition))
                return;

            var p = Camera.main.ScreenToWorldPoint(input);
            p.z = 0;

            // A 2D cast with a zero direction only tests what overlaps p itself, that is,
            // whichever collider lies under the cursor.
            RaycastHit2D hit = Physics2D.Raycast(p, Vector2.zero);
            if (hit.transform != null)
            {
                // A hit on a collider that has no control point does nothing. Only empty space
                // spawns a new point.
                if(SelectedControlPoint(hit.transform.gameObject, out var stackedPoint))
                    OnSelectedControlPoint(stackedPoint);
            }
            else
            {
                var point = GameObject.Instantiate(ControlPointPrefab.gameObject, p, Quaternion.identity, ControlPointCanvas.transform).GetComponent<OneLineEditorControlPoint>();
                // The spawned point is switched to linear before it is picked, so it joins the
                // pair like any existing point.
                point.SetLinear();
                OnSelectedControlPoint(point);
            }
        }

        private void OnSelectedControlPoint(OneLineEditorControlPoint controlpoint)
        {
            controlpoint.OnDeselected();
            if (P0 == null)
            {
                // Only P0's original scale is recorded. P1 is later restored to this same value.
                DefaultControlPointScale = controlpoint.Scale;
                P0 = controlpoint;
                P0.SetScale(2f);
                P0.SetAnchorColor(OneLineEditorControlPoint.AnchorColorSelected);
            }
            else
            {
                P1 = controlpoint;
                P1.SetScale(2f);
                P1.SetAnchorColor(OneLineEditorControlPoint.AnchorColorSelected);
                var curve = OneLineLinearCurve.Create(
                    P0.Anchor, P1.Anchor);
                OneLineEditorCurveRenderer.Create(curve, 0.1f, 12);
                // The event passes both points still enlarged and coloured. They keep that look
                // until the tool becomes inactive.
                OnLinearCurveCreated?.Invoke(curve, P0, P1);
            }
        }

        bool SelectedControlPoint(GameObject hit, out OneLineEditorControlPoint point)
        {
            // Only the hit object itself is searched, so the control point component must sit on
            // the collider's own GameObject.
            OneLineEditorControlPoint controlPoint = hit.GetComponent<OneLineEditorControlPoint>();
            if (controlPoint != null)
            {
                point = controlPoint;
                return true;
            }
            point = null;
            return false;
        }
    }
}
