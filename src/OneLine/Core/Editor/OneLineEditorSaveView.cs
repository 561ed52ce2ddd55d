/*
 * Writes the editor's current level as indented JSON to a file under the project's
 * Resources/Levels folder, named from the view's name field. OnViewLoaded wires the close and save
 * buttons and fills in a default name. Editor must be assigned before save is pressed, because
 * SaveLevel reads it.
 */
using System;
using System.IO;
using OneLine.Core.Data;
using OneLine.Core.UI;
using TMPro;
using UnityEngine;

namespace OneLine.Core.Editor
{
    public class OneLineEditorSaveView : OneLineUIView
    {
        public delegate void OneLineEditorSaveViewInputEvent(OneLineEditorSaveView view);
        public delegate void OneLineEditorSaveViewInputEvent<T>(T input);

        public OneLineEditorSaveViewInputEvent OnCloseButtonPress;

        public OneLineEditor Editor { get; set; }

        public override void OnViewLoaded(OneLineUIViewController controller)
        {
            base.OnViewLoaded(controller);

            var buttonClose = GetChild<UnityEngine.UI.Button>("button (close)");
            buttonClose.onClick.AddListener(() =>
            {
                BroadcastInputEvent(OnCloseButtonPress);
            });

            var buttonSave = GetChild<UnityEngine.UI.Button>("button (save)");
            buttonSave.onClick.AddListener(() =>
            {
                SaveLevel();
            });

            // Built from the current short time string, so the default name changes from minute to
            // minute.
            var levelName = "Level_" +DateTime.Now.ToShortTimeString();
            var levelNameInput = GetChild<TMP_InputField>("input field (name)");
            levelNameInput.text = levelName;
        }

        private void SaveLevel()
        {
            var data = Editor.LevelToLevelData();
            var levelSerialized = JsonUtility.ToJson(data, true);
            var levelName = GetChild<TMP_InputField>("input field (name)").text;

            // FileMode.Create replaces any existing file with the same name; the relative path
            // resolves against the process's working directory.
            using (var fileStream = new FileStream($"Assets/One Line/Resources/Levels/{levelName}.json", FileMode.Create))
            {
                // Disposing the writer flushes the JSON into the stream before the outer using
                // closes it.
                using (var textWriter = new StreamWriter(fileStream))
                {
                    textWriter.Write(levelSerialized);
                }
            }
        }

        private void BroadcastInputEvent(OneLineEditorSaveViewInputEvent evnt)
        {
            if (evnt != null)
            {
                evnt(this);
            }
        }

        private void BroadcastInputEvent<T>(OneLineEditorSaveViewInputEvent<T> evnt, T input)
        {
            if (evnt != null)
            {
                evnt(input);
            }
        }
    }
}
