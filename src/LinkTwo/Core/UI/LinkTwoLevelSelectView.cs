/*
 * Builds the level select screen by cloning a template button into a grid once per entry of
 * LinkTwoApplication.Instance.Levels. Each clone is labelled with a number sprite and starts its
 * level when clicked. The close button swaps this screen back to the menu.
 */
using DG.Tweening;
using LinkTwo.Core.Data;
using LinkTwo.Core.Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LinkTwo.Core.UI
{
    public class LinkTwoLevelSelectView : LinkTwoUIView
    {
        [SerializeField]
        private LinkTwoSpriteCollection m_NumberSprites;

        private GameObject LevelButtonTemplate { get; set; }

        private GridLayoutGroup GridLayoutGroup { get; set; }

        /// <summary>
        /// Running label number, starting at 1 and incremented once per created button, so buttons
        /// are numbered in the order the levels are enumerated.
        /// </summary>
        private int levelIndex = 1;

        public override void OnViewLoaded(LinkTwoUIViewController controller)
        {
            base.OnViewLoaded(controller);

            LevelButtonTemplate = GetChild<Button>("button (level) (template)").gameObject;
            GridLayoutGroup = GetChild<GridLayoutGroup>("collection (levels)");
            var levels = LinkTwoApplication.Instance.Levels;

            foreach (var level in levels)
            {
                var button = CreateLevelButton(level.name);
                // The foreach variable is fresh on each pass, so every button's lambda keeps its
                // own level.
                button.onClick.AddListener(() => { OnLevelSelectButtonPress(level); });
            }

            GetChild<Button>("button (close)").onClick.AddListener(() => { ReturnToMenu(); });
        }


        private void ReturnToMenu()
        {
            ViewController.CreateView<LinkTwoMenuView>();
            ViewController.UnloadView(this);
        }

        private void OnLevelSelectButtonPress(TextAsset level)
        {
            // The clicked level becomes the current one, so the win screen's retry and next level
            // follow on from it. The level is built from the asset's text before this screen is
            // removed.
            LinkTwoProgression.SetCurrentLevel(System.Array.IndexOf(LinkTwoProgression.Levels, level));
            LinkTwoGameModeController.Instance.Create(level.text);
            ViewController.UnloadView(this);
        }

        private Button CreateLevelButton(string levelname)
        {
            // The clone is made with no parent and attached to the grid afterwards, so the grid
            // layout positions it.
            var child = Instantiate(LevelButtonTemplate.gameObject, Vector3.zero, Quaternion.identity);
            child.name = levelname;
            child.transform.SetParent(GridLayoutGroup.transform);
            // The clone is activated explicitly so it shows even when the template object is
            // inactive.
            child.gameObject.SetActive(true);
            // SetParent keeps the world scale by default, so the local scale is reset to keep the
            // clone at the template's size inside the grid.
            child.transform.localScale = Vector3.one;

            // Post-increment: the first button gets "LT_NumberSprite_1", the second
            // "LT_NumberSprite_2", and so on.
            child.transform.GetChild(0).GetComponent<Image>().sprite = m_NumberSprites.GetSprite($"LT_NumberSprite_{levelIndex++}");

            return child.GetComponent<Button>();
        }
    }
}
