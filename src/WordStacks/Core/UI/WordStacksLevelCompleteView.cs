/*
 * Builds the level-complete screen when the view loads. A coroutine fills the progress window with
 * the finished level's words and reveals them. The level's title texture is loaded from Resources
 * and turned into a sprite. Digit images are laid out for the current level number and for the
 * next level number. The next-level button advances the shared WordStacksProgression state, starts
 * a new game mode with that level and unloads this view. Both the number shown and the level
 * launched are read from WordStacksProgression, so it must already point at the finished level
 * when this view loads.
 */
namespace WordStacks.Core.UI
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using WordStacks.Core;
    using WordStacks.Core.Game;
    using WordStacks.Data;
    using WordStacks.Utilities;

    public class WordStacksLevelCompleteView : WordStacksUIView
    {
        [SerializeField] private WordStacksSpriteCollection m_SpriteCollectionNumeric = null;

        public override void OnViewLoaded(WordStacksUIViewController controller)
        {
            base.OnViewLoaded(controller);

            var currentLevel = WordStacksProgression.CurrentLevel;

            // The coroutine fills in the solved words over the next frame ends.
            StartCoroutine(HandleProgressWindow(currentLevel.Words));

            var titleImage = Resources.Load<Texture2D>("Titles/" + currentLevel.TitleImageName);

            // A missing title image is only logged and leaves the title empty; the level number,
            // the next-level digits and the button listener are still set up below.
            if (titleImage == null)
            {
                Debug.Log(string.Format("no title image with name {0} found in {1}", currentLevel.TitleImageName, "WordStacks/Resource/Titles/"));
            }
            else
            {
                var titleimageimage = GetChild<Image>("image (title)");

                // The rect covers the whole texture, and the pivot of Vector2.one / 2 puts the
                // sprite's origin at its centre.
                titleimageimage.sprite = Sprite.Create(titleImage, new Rect(0, 0, titleImage.width, titleImage.height), Vector2.one / 2);
            }

            int levelNum = WordStacksProgression.CurrentLevelIndex;

            var levelnumberimageimage = GetChild<Image>("containe (title) (level number)");

            // CurrentLevelIndex is zero-based, so the shown number is index + 1. For example,
            // index 4 shows "5" here, and the next-level button below uses index + 2 and shows
            // "6".
            var levelNumberImages = WordStacksUIUtils.CreateNumberImageElements(levelNum + 1, m_SpriteCollectionNumeric, levelnumberimageimage.transform);

            foreach(var levelNumberImage in levelNumberImages)
            {
                // Each digit gets a preferred size of 80 by 120, which any layout group on its
                // parent uses to size it.
                var layout = levelNumberImage.gameObject.AddComponent<LayoutElement>();
                layout.preferredWidth = 80;
                layout.preferredHeight = 120;
            }

            var nextLevelButton = GetChild<Button>("button (next level)");

            var nextLevelNumebrImages = WordStacksUIUtils.CreateNumberImageElements(levelNum + 2, m_SpriteCollectionNumeric, nextLevelButton.transform);

            foreach (var nextLevelNumberImage in nextLevelNumebrImages)
            {
                var nextLevelNumberLayout = nextLevelNumberImage.gameObject.AddComponent<LayoutElement>();
                nextLevelNumberLayout.preferredWidth = 80;
                nextLevelNumberLayout.preferredHeight = 120;
            }

            GetChild<Button>("button (next level)").onClick.AddListener(() => { LaunchNextLevel(); });
        }

        private IEnumerator HandleProgressWindow(WordStacksIntString[] words)
        {
            // One end-of-frame wait comes before the progress window is looked up and populated,
            // and a second comes before RevealAll. This puts populating and revealing on separate
            // frames.
            yield return new WaitForEndOfFrame();

            var progressWindow = GetChild<WordStacksGameViewProgressWindow>("progress_window");

            progressWindow.Populate(words);

            yield return new WaitForEndOfFrame();

            progressWindow.RevealAll();
        }

        private void LaunchNextLevel()
        {
            var currentLevelIndex = WordStacksProgression.CurrentLevelIndex;

            // The level only advances when a later level exists. On the last level a click does
            // nothing and this view stays loaded.
            if(currentLevelIndex < WordStacksProgression.Levels.Length - 1)
            {
                WordStacksProgression.SetCurrentLevel(currentLevelIndex + 1);

                // SetCurrentLevel has already run, so CurrentLevel here is the newly selected
                // level.
                WordStacksGameModeController.Instance.CreateGameMode().SetLevel(WordStacksProgression.CurrentLevel);

                ViewController.UnloadView(this);
            }
        }
    }
}
