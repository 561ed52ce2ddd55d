/*
 * Builds a two-point cubic Bézier spline from clicks in the editor view. Every valid click spawns
 * a fresh control point at the cursor's world position, without reusing an existing one, and
 * queues it in ControlPoints. The second click turns the queued pair's anchors and handles into a
 * OneLineCubicBezierSpline, attaches a renderer and raises OnSplineCreated. The queue is recreated
 * on each activation, so a point left from an unfinished pair drops out of the queue but stays in
 * the scene.
 */
using OneLine.Core.Curve;
using OneLine.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorCreateSplineTool : OneLineEditorTool
    {
        public delegate void OneLineEditorCreateSplineToolEvent(OneLineEditorCreateSplineTool tool, OneLineCubicBezierSpline spline, OneLineEditorControlPoint P0, OneLineEditorControlPoint P1);

        private OneLineEditorControlPoint ControlPointPrefab { get; set; }
        private Canvas ControlPointCanvas { get; set; }

        public OneLineEditorCreateSplineToolEvent OnSplineCreated;

        public static OneLineEditorCreateSplineTool Create(OneLineEditorControlPoint controlPointPrefab, Canvas controlPointCanvas)
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorCreateSplineTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorCreateSplineTool>();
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
            EditorView.SetCursor(CursorIcon, Color.white, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
            // The list is created here, and OnMouseInputDown adds to it, so the tool must be
            // activated before clicks arrive.
            ControlPoints = new List<OneLineEditorControlPoint>();
            foreach (var point in Editor.ControlPoints)
            {
                point.OnDeselected();
            }
        }

        public override void OnMouseInputMove(Vector3 input)
        {
            Color c = Color.white;
            var viewInput = EditorView.GetComponent<OneLineEditorViewInput>();
            // Outside the valid area the cursor is still set, but tinted fully transparent so it
            // vanishes.
            if (!viewInput.IsPositionValid(input))
                c = Color.clear;
            EditorView.SetCursor(CursorIcon, c, new Vector2(CURSOR_SIZE, CURSOR_SIZE));
        }

        private List<OneLineEditorControlPoint> ControlPoints { get; set; }

        public override void OnMouseInputDown(Vector3 input)
        {
            var viewInput = EditorView.GetComponent<OneLineEditorViewInput>();
            if (!viewInput.IsPositionValid(Input.mousePosition))
                return;

            var p = Camera.main.ScreenToWorldPoint(input);
            // Zeroing z places the new point on the z = 0 plane, whatever the camera's depth.
            p.z = 0;

            var point = GameObject.Instantiate(ControlPointPrefab.gameObject, p, Quaternion.identity, ControlPointCanvas.transform).GetComponent<OneLineEditorControlPoint>();
            // The new point is deselected at once instead of keeping whatever state it starts in.
            point.OnDeselected();
            ControlPoints.Add(point);

            // Two points make a spline; the list then starts again, so the next two clicks make
            // another one.
            if (ControlPoints.Count >= 2)
            {
                // Each spline control point copies the anchor and both handles of its editor point
                // at this moment.
                var spline = OneLineCubicBezierSpline.Create(new[] 
                { 
                    OneLineCubicBezierSplineControlPoint.Create(ControlPoints[0].Anchor, ControlPoints[0].HandleLeft, ControlPoints[0].HandleRight),
                    OneLineCubicBezierSplineControlPoint.Create(ControlPoints[1].Anchor, ControlPoints[1].HandleLeft, ControlPoints[1].HandleRight),
                });
                OneLineEditorCurveRenderer.Create(spline, 0.1f, 12);
                // Listeners receive both points before Clear runs. The points stay in the scene
                // after the list forgets them.
                OnSplineCreated?.Invoke(this, spline, ControlPoints[0], ControlPoints[1]);
                ControlPoints.Clear();
            }
        }
    }
}
