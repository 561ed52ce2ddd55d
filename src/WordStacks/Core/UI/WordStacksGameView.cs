/*
 * Builds the in-game screen once the view loads and turns its button presses into view events.
 * OnViewLoaded finds the progress window and wires the quit button. It then spells the level
 * number out of digit sprites and loads the level's title picture by name from Resources.
 * PopulateProgressWindow and RevealWord pass words on to that progress window, so they need
 * OnViewLoaded to have run first, or ProgressWindow is still null.
 */
using UnityEngine;
using UnityEngine.UI;
using Services;
using UnityEngine.Events;
using Services.Advertisement;
using SimpleUI;
using Utilities.VisualEffect;
using static WordStacks.Data.WordStacksLevelDataUtil;
using TMPro;
using static WordStacks.Utilities.WordStacksUIUtils;
using System.Runtime.ConstrainedExecution;

namespace WordStacks.Core.UI
{
    public class WordStacksGameView : WordStacksUIView
    {
        [SerializeField]
        private WordStacks.Data.WordStacksSpriteCollection m_SpriteCollectionNumeric;

        public WordStacksUIView.WordStacksUIViewEvent OnPowerupButtonHintPress;
        public WordStacksUIView.WordStacksUIViewEvent OnPowerupButtonTipPress;
        public WordStacksUIView.WordStacksUIViewEvent OnPowerupButtonShufflePress;

        public WordStacksUIView.WordStacksUIViewEvent OnQuitButtonPress;

        public WordStacksGameViewProgressWindow ProgressWindow { get; private set; }

        public override void OnViewLoaded(WordStacksUIViewController controller)
        {
            base.OnViewLoaded(controller);
            // Cached here so that PopulateProgressWindow and RevealWord can reach the window later
            // without looking it up again.
            ProgressWindow = GetChild<WordStacksGameViewProgressWindow>("progress_window");

            GetChild<Button>("button (quit)").onClick.AddListener(() =>
            {
                BroadcastUIViewEvent(OnQuitButtonPress);
            });
            int _levelIndex = WordStacks.Data.WordStacksProgression.CurrentLevelIndex;
            Image _containerLayout = GetChild<Image>("container (level text)");

            // The stored level index counts from zero, so index 0 is shown as "1" and index 9 as
            // "10".
            var _levelNumbers = CreateNumberImageElements(_levelIndex + 1, m_SpriteCollectionNumeric, _containerLayout.transform);
            foreach (var _image in _levelNumbers)
            {
                // Each digit image gets a fixed 80 by 120 preferred size, which the container's
                // layout group can use to place the digits side by side.
                var _layout = _image.gameObject.AddComponent<LayoutElement>();
                _layout.preferredWidth = 80;
                _layout.preferredHeight = 120;
            }


            var texture = Resources.Load<Texture2D>("Titles/" + WordStacks.Data.WordStacksProgression.CurrentLevel.TitleImageName);
            // A missing texture only logs and returns; the title image keeps whatever sprite it
            // already had, and nothing else is skipped because this is the last step.
            if (texture == null)
            {
                Debug.Log($"no title image with name {WordStacks.Data.WordStacksProgression.CurrentLevel.TitleImageName} found in {"WordStacks/Resource/Titles/"}");
                return;
            }
            // The sprite covers the whole texture and pivots at its centre (0.5, 0.5).
            var _sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one / 2f);

            GetChild<Image>("image (title)").sprite = _sprite;
        }

        /// <summary>
        /// Hands the level's words to the progress window, which shows them before any are
        /// revealed.
        /// </summary>
        public void PopulateProgressWindow(WordStacks.Data.WordStacksIntString[] words)
        {
            ProgressWindow.Populate(words);
        }
        public void RevealWord(WordStacks.Data.WordStacksIntString word)
        {
            ProgressWindow.Reveal(word);
        }

        /// <summary>
        /// The three powerup handlers only broadcast their matching event; the view keeps no
        /// powerup state of its own.
        /// </summary>
        public void UIEvent_OnPowerupButtonHintPress()
        {
            BroadcastUIViewEvent(OnPowerupButtonHintPress);
        }
        public void UIEvent_OnPowerupButtonTipPress()
        {
            BroadcastUIViewEvent(OnPowerupButtonTipPress);
        }
        public void UIEvent_OnPowerupButtonShufflePress()
        {
            BroadcastUIViewEvent(OnPowerupButtonShufflePress);
        }
    }
}
