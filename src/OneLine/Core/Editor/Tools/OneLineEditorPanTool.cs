/*
 * Pans the main camera by dragging with the left mouse button. A press records the screen position
 * and the camera position. Each later move while the button is held offsets the camera from that
 * recorded start, so the pan does not build up error from move to move.
 */
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorPanTool : OneLineEditorTool
    {
        public static OneLineEditorPanTool Create()
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorPanTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorPanTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }

        private Vector3 DragStart { get; set; }
        private Vector3 PositionStart { get; set; }

        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);

            // Any selected control point is deselected when panning starts.
            if (editor.SelectedControlPoint != null)
            {
                editor.SelectedControlPoint.OnDeselected();
            }
        }

        public override void OnMouseInputDown(Vector3 position)
        {
            DragStart = position;
            PositionStart = Camera.main.transform.position;
        }

        public override void OnMouseInputMove(Vector3 position)
        {
            if (!Input.GetMouseButton(0)) return;

            // The screen-space drag becomes a viewport fraction, which is then scaled by 3 and
            // negated. For example, on a full-screen camera 1000 pixels wide, a 500-pixel drag to
            // the right gives 0.5 and moves the camera 1.5 units left.
            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition - DragStart);
            Camera.main.transform.position = PositionStart + -pos * 3;
        }
    }
}
