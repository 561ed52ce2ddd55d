/*
 * Sets up the main menu view. A play button is labelled with digit sprites for the current level
 * number (index + 1) and starts a game mode with the progression's current level. A back button
 * loads the "SelectGame" scene, and two more buttons swap this view for the level-select or
 * options view. The index used for the label is read once, when the view loads.
 */
namespace WordStacks.Core.UI
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using WordStacks.Core;
    using WordStacks.Core.Framework.Tasks;
    using WordStacks.Core.Game;
    using WordStacks.Data;
    using WordStacks.Utilities;

    public class WordStacksMenuView : WordStacksUIView
    {
        [SerializeField] private WordStacksSpriteCollection m_NumericSpriteCollection;

        public override void OnViewLoaded(WordStacksUIViewController controller)
        {
            base.OnViewLoaded(controller);

            var levelNum = WordStacksProgression.CurrentLevelIndex;

            var playLevelButton = GetChild<Button>("button (play level)");

            // The level played is whatever WordStacksProgression.CurrentLevel is at click time,
            // since LaunchLevel reads it directly.
            playLevelButton.onClick.AddListener(() => { LaunchLevel(levelNum); });

            GetChild<Button>("button (back)").onClick.AddListener(() => { SceneManager.LoadScene("SelectGame"); });

            // The next view is created before this one is unloaded.
            GetChild<Button>("button (level select)").onClick.AddListener(() => { ViewController.CreateView<WordStacksLevelSelectView>(); ViewController.UnloadView(this); });
            GetChild<Button>("button (options)").onClick.AddListener(() => { ViewController.CreateView<WordStacksOptionsView>(); ViewController.UnloadView(this); });

            var numImages = WordStacksUIUtils.CreateNumberImageElements(levelNum + 1, m_NumericSpriteCollection, playLevelButton.transform);

            foreach(var numImage in numImages)
            {
                // Each digit gets the same 80 by 120 preferred size used on the level-complete
                // screen.
                var layout = numImage.gameObject.AddComponent<LayoutElement>();
                layout.preferredWidth = 80;
                layout.preferredHeight = 120;
            }
        }

        private void LaunchLevel(int levelNum)
        {
            WordStacksGameModeController.Instance.CreateGameMode().SetLevel(WordStacksProgression.CurrentLevel);

            ViewController.UnloadView(this);
        }

        /// <summary>
        /// Returns the decimal digits most significant first, for example 42 gives [4, 2]. Zero
        /// gives [0] and negative numbers give an empty array.
        /// </summary>
        private int[] GetIntArray(int number)
        {
            if (number == 0)
            {
                return new int[1];
            }

            var list = new List<int>();

            while (number > 0)
            {
                list.Add(number % 10);
                number /= 10;
            }

            list.Reverse();

            return list.ToArray();
        }
    }
}
