/*
 * Builds a level-select grid with one button for each TextAsset under Resources "Levels". Each
 * button is labelled with digit sprites for its 1-based position, and a back button swaps this
 * view for the menu view. Clicking a level sets the progression index to that button's position in
 * LevelButtons. It then parses the asset as WordStacksLevelData, hands it to a new game mode and
 * unloads this view. Button order, label and progression index all follow the order in which
 * Resources.LoadAll returns the assets.
 */
namespace WordStacks.Core.UI
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using WordStacks.Core;
    using WordStacks.Core.Framework;
    using WordStacks.Core.Framework.Tasks;
    using WordStacks.Core.Game;
    using WordStacks.Data;
    using WordStacks.Utilities;

    public class WordStacksLevelSelectView : WordStacksUIView
    {
        [SerializeField] private Sprite m_ButtonSprite = null;
        [SerializeField] private WordStacksSpriteCollection m_SpriteCollectionNumeric = null;

        /// <summary>
        /// Holds the buttons in creation order. A button's index in this list is the level index
        /// passed to SetCurrentLevel.
        /// </summary>
        private List<Button> LevelButtons
        {
            get;
            set;
        }

        public override void OnViewLoaded(WordStacksUIViewController controller)
        {
            base.OnViewLoaded(controller);

            LevelButtons = new List<Button>();

            var levelWindow = GetChild<GridLayoutGroup>("level_window");

            var levels = Resources.LoadAll<TextAsset>("Levels");

            foreach(var level in levels)
            {
                // Count is read before the Add, so the first button is labelled 1, the second 2,
                // and so on.
                var button = CreateLevelButton(levelWindow.transform, LevelButtons.Count + 1);

                // Each lambda captures the button and level of its own iteration, since foreach
                // variables are fresh per iteration in current C#.
                button.onClick.AddListener(() => { LaunchLevel(button, level); });

                LevelButtons.Add(button);
            }

            GetChild<Button>("button (back)").onClick.AddListener(() =>
            {
                ViewController.CreateView<WordStacksMenuView>();
                ViewController.UnloadView(this);
            });
        }

        private void LaunchLevel(Button button, TextAsset level)
        {
            // The clicked level becomes the current one before the game view reads its number and
            // title; the level is parsed from the asset's JSON on click.
            WordStacksProgression.SetCurrentLevel(LevelButtons.IndexOf(button));

            var gameMode = WordStacksGameModeController.Instance.CreateGameMode();

            gameMode.SetLevel(JsonUtility.FromJson<WordStacksLevelData>(level.text));

            ViewController.UnloadView(this);
        }

        private Button CreateLevelButton(Transform layoutParent, int num)
        {
            var box = WordStacksGameObjectUtils.Create("button (level) " + num, Vector3.zero);
            var button = box.AddComponent<Button>();

            var rectTransform = button.gameObject.AddComponent<RectTransform>();

            // localScale is reset after parenting because SetParent keeps the world transform by
            // default. Under a scaled canvas that would leave a non-unit local scale.
            rectTransform.SetParent(layoutParent);
            rectTransform.localScale = Vector3.one;


            var image = button.gameObject.AddComponent<Image>();

            image.sprite = m_ButtonSprite;

            button.targetGraphic = image;

            // The digit images are laid out in a row inside 20 units of padding on every side.
            var layout = button.gameObject.AddComponent<HorizontalLayoutGroup>();

            layout.padding = new RectOffset(20, 20, 20, 20);

            // For example, 12 becomes [1, 2], and each digit's sprite comes from the numeric
            // collection via Fetch.
            var numberArray = GetIntArray(num);

            foreach(var numb in numberArray)
            {
                var numberObject = WordStacksGameObjectUtils.Create(numb.ToString(), Vector3.zero);

                var numImage = numberObject.AddComponent<Image>();

                numImage.sprite = m_SpriteCollectionNumeric.Fetch(numb);

                // Keeps each digit sprite's aspect ratio instead of stretching it to the space the
                // layout gives it.
                numImage.preserveAspect = true;

                var numberRectTransform = numberObject.GetComponent<RectTransform>();

                numberRectTransform.SetParent(button.transform);
                numberRectTransform.localScale = Vector3.one;
            }

            return button;
        }

        private GameObject CreateNumberImage()
        {
            return null;
        }

        /// <summary>
        /// Splits a number into decimal digits, most significant first. For 305 the loop collects
        /// remainders 5, 0, 3, then the list is reversed to [3, 0, 5]. Zero returns a single 0,
        /// since new int[1] is zero-filled. A negative number returns an empty array because the
        /// loop never runs.
        /// </summary>
        private int[] GetIntArray(int num)
        {
            if (num == 0)
            {
                return new int[1];
            }

            var list = new List<int>();

            while (num > 0)
            {
                list.Add(num % 10);
                num /= 10;
            }

            list.Reverse();

            return list.ToArray();
        }
    }
}
