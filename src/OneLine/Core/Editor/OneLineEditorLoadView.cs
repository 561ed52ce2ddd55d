/*
 * Lets the user step left and right through the text assets in the Levels resources folder and ask
 * for the one shown to be loaded. OnViewLoaded wires the close, cycle and load buttons, loads the
 * assets, then starts at index -1, meaning no level. Each cycle click goes through
 * SetCurrentLevelToLoad, which clamps the index and switches the load button and disclaimer label
 * together. Close and load clicks reach subscribers through null-checked broadcast helpers.
 */
using System;
using OneLine.Core.Data;
using OneLine.Core.UI;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace OneLine.Core.Editor
{
    public class OneLineEditorLoadView : OneLineUIView
    {
        public delegate void OneLineEditorLoadViewEvent(OneLineEditorLoadView view);
        public delegate void OneLineEditorLoadViewInputEvent<T>(T input);

        public OneLineEditorLoadViewEvent OnCloseButtonPress;
        public OneLineEditorLoadViewInputEvent<TextAsset> OnLevelSelectedToLoad;

        /// <summary>
        /// Position in Levels of the level shown; -1 means none is selected, and
        /// SetCurrentLevelToLoad keeps it between -1 and Levels.Length - 1.
        /// </summary>
        private int CurrentLevelIndex { get; set; }

        private TextAsset[] Levels { get; set; }

        public override void OnViewLoaded(OneLineUIViewController controller)
        {
            base.OnViewLoaded(controller);

            var buttonClose = GetChild<Button>("button (close)");
            buttonClose.onClick.AddListener(() =>
            {
                BroadcastInputEvent(OnCloseButtonPress);
            });

            var buttonLevelCycleLeft = GetChild<Button>("button (level cycle) (left)");
            buttonLevelCycleLeft.onClick.AddListener(() =>
            {
                SetCurrentLevelToLoad(CurrentLevelIndex - 1);
            });
            var buttonLevelCycleRight = GetChild<Button>("button (level cycle) (right)");
            buttonLevelCycleRight.onClick.AddListener(() =>
            {
                SetCurrentLevelToLoad(CurrentLevelIndex + 1);
            });

            // Starts non-interactable so load cannot be pressed before a level is chosen.
            DisableLoadButton();
            var buttonLoad = GetChild<Button>("button (load)");
            buttonLoad.onClick.AddListener(() =>
            {
                // Indexing Levels here depends on the load button being interactable only while
                // the index is 0 or more.
                BroadcastInputEvent(OnLevelSelectedToLoad, Levels[CurrentLevelIndex]);
            });

            // Levels must be assigned before SetCurrentLevelToLoad runs, because it reads
            // Levels.Length; starting at -1 shows "none".
            Levels = Resources.LoadAll<TextAsset>("Levels");
            SetCurrentLevelToLoad(-1);
        }

        private void SetCurrentLevelToLoad(int index)
        {
            CurrentLevelIndex = index;

            // With 3 levels, an index of -2 becomes -1 and 5 becomes 2, so the left button stops
            // at "none" and the right one at the last level.
            if (CurrentLevelIndex <= -1)
            {
                CurrentLevelIndex = -1;
            }

            // With no levels, Length - 1 is -1, so every index ends at -1 and load stays disabled.
            if (CurrentLevelIndex >= Levels.Length - 1)
            {
                CurrentLevelIndex = Levels.Length - 1;
            }

            if (CurrentLevelIndex < 0)
            {
                DisableLoadButton();
                var currentLevelNameLabel = GetChild<Text>("label (current level name)");
                currentLevelNameLabel.text = "none";
            }

            else
            {
                EnableLoadButton();
                var currentLevelNameLabel = GetChild<Text>("label (current level name)");
                currentLevelNameLabel.text = Levels[CurrentLevelIndex].name;
            }
        }

        private void BroadcastInputEvent(OneLineEditorLoadViewEvent evnt)
        {
            if (evnt != null)
            {
                evnt(this);
            }
        }

        private void BroadcastInputEvent<T>(OneLineEditorLoadViewInputEvent<T> evnt, T input)
        {
            if (evnt != null)
            {
                evnt(input);
            }
        }

        private void EnableLoadButton()
        {
            // The disclaimer label is visible only while a level can be loaded.
            GetChild<Text>("label (disclaimer)").gameObject.SetActive(true);
            GetChild<Button>("button (load)").interactable = true;
        }


        private void DisableLoadButton()
        {
            GetChild<Text>("label (disclaimer)").gameObject.SetActive(false);
            GetChild<Button>("button (load)").interactable = false;
        }
    }
}
