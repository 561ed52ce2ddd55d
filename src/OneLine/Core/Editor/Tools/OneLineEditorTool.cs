/*
 * Base for editor tools that get left mouse input only while active. OnToolBecameActive stores the
 * editor and view and switches input on. While active, Update calls the virtual down, move and up
 * handlers in that order each frame, and subclasses override the ones they need.
 * OnToolBecameInactive stops the calls but keeps the stored references.
 */
using UnityEngine;
using OneLine.Core.UI;

namespace OneLine.Core.Editor.Tools
{
    public class OneLineEditorTool : MonoBehaviour
    {
        public bool IsToolActive { get; private set; }

        protected OneLineEditor Editor { get; set; }

        protected OneLineEditorView EditorView { get; set; }

        private void Update()
        {
            if (IsToolActive == false) 
            {
                return;
            }

            ListenToInputDown();
            ListenToInputMove();
            ListenToInputUp();
        }

        private void ListenToInputDown()
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnMouseInputDown(Input.mousePosition);
            }
        }

        private void ListenToInputMove()
        {
            if (Input.GetMouseButton(0))
            {
            }
            // Called every active frame with the pointer position, whether or not the button is
            // held.
            OnMouseInputMove(Input.mousePosition);
        }

        private void ListenToInputUp()
        {
            if (Input.GetMouseButtonUp(0))
            {
                OnMouseInputUp(Input.mousePosition);
            }
        }

        /// <summary>
        /// Subclasses that override this must call the base method, or Editor and EditorView stay
        /// unset and no input arrives.
        /// </summary>
        public virtual void OnToolBecameActive(OneLineEditor editor, OneLineEditorView view)
        {
            Editor = editor;
            EditorView = view;
            IsToolActive = true;
        }

        public virtual void OnToolBecameInactive()
        {
            IsToolActive = false;
        }

        public virtual void OnMouseInputDown(Vector3 position)
        {
        }

        public virtual void OnMouseInputMove(Vector3 position)
        {
        }

        public virtual void OnMouseInputUp(Vector3 position)
        {
        }
    }
}
