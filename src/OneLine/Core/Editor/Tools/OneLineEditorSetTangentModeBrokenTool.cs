/*
 * Acts as a one-shot command that sets the editor's selected control point to Broken handle
 * behaviour on activation and then switches straight back to the select tool. On deactivation it
 * marks its own toolbar button yellow and turns the aligned and mirrored buttons white.
 */
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorSetTangentModeBrokenTool : OneLineEditorTool
    {
        public delegate void OneLineEditorTangentToolEvent();
        public OneLineEditorTangentToolEvent OnControlPointTangentModeSet;

        public static OneLineEditorSetTangentModeBrokenTool Create()
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorSetTangentModeBrokenTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorSetTangentModeBrokenTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }

        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);
            // SelectedControlPoint is used without a check, so a control point must already be
            // selected when this tool is activated.
            editor.SelectedControlPoint.HandlePositioningBehaviour = OneLineEditorControlPoint.HandlePositionBehaviour.Broken;
            // Switching to the select tool here means this tool never stays active long enough to
            // receive mouse input.
            view.SelectEditorTool(editor.GetTool<OneLineEditorSelectTool>());
        }

        public override void OnToolBecameInactive()
        {
            base.OnToolBecameInactive();
            EditorView.SetToolButtonColor(this, Color.yellow);
            // The two other tangent-mode buttons go white, so only one of the three shows yellow.
            EditorView.SetToolButtonColor(Editor.GetTool<OneLineEditorSetTangentModeAlignedTool>(), Color.white);
            EditorView.SetToolButtonColor(Editor.GetTool<OneLineEditorSetTangentModeMirroredTool>(), Color.white);
        }
    }
}
