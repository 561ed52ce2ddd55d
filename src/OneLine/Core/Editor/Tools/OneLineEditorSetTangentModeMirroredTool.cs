/*
 * Acts as a one-shot command that sets the editor's selected control point to Mirrored handle
 * behaviour on activation and then returns to the select tool. On deactivation it marks its own
 * toolbar button yellow and turns the broken and aligned buttons white.
 */
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorSetTangentModeMirroredTool : OneLineEditorTool
    {
        public delegate void OneLineEditorTangentToolEvent();
        public OneLineEditorTangentToolEvent OnControlPointTangentModeSet;

        public static OneLineEditorSetTangentModeMirroredTool Create()
        {
            var gameObject = GameObjectUtils.Create("OneLineEditorSetTangentModeBrokenTool", Vector3.zero);
            var tool = gameObject.AddComponent<OneLineEditorSetTangentModeMirroredTool>();
            tool.transform.SetParent(OneLineEditor.Instance.transform);
            return tool;
        }

        public override void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            base.OnToolBecameActive(editor, view);
            // SelectedControlPoint is used without a check, so a control point must already be
            // selected before activation.
            editor.SelectedControlPoint.HandlePositioningBehaviour = OneLineEditorControlPoint.HandlePositionBehaviour.Mirrored;
            // Control goes straight back to the select tool, so this tool never handles mouse
            // input itself.
            view.SelectEditorTool(editor.GetTool<OneLineEditorSelectTool>());
        }

        public override void OnToolBecameInactive()
        {
            base.OnToolBecameInactive();
            EditorView.SetToolButtonColor(this, Color.yellow);
            // The other two tangent-mode buttons are reset to white, so only this mode's button
            // shows yellow.
            EditorView.SetToolButtonColor(Editor.GetTool<OneLineEditorSetTangentModeBrokenTool>(), Color.white);
            EditorView.SetToolButtonColor(Editor.GetTool<OneLineEditorSetTangentModeAlignedTool>(), Color.white);
        }
    }
}
