/*
 * Win screen: close and menu both return to the menu, retry rebuilds the current level, and next
 * level moves the progression index forward and builds that level. Each path that starts a level
 * unloads this view afterwards.
 */
using LinkTwo.Core.Data;
using LinkTwo.Core.Game;
using UnityEngine;
using UnityEngine.UI;

namespace LinkTwo.Core.UI
{
    public class LinkTwoWinView : LinkTwoUIView
    {
        public override void OnViewLoaded(LinkTwoUIViewController controller)
        {
            base.OnViewLoaded(controller);

            this.GetChild<Button>("button (close)").onClick.AddListener(()=> ReturnToMenu());
            this.GetChild<Button>("button (menu)").onClick.AddListener(()=> ReturnToMenu());
            this.GetChild<Button>("button (next level)").onClick.AddListener(()=> LaunchNextLevel());
            this.GetChild<Button>("button (retry)").onClick.AddListener(()=> RetryLevel());
        }
        private void ReturnToMenu()
        {
            this.ViewController.CreateView<LinkTwoMenuView>();
            this.ViewController.UnloadView(this);
        }

        private void RetryLevel()
        {
            LinkTwoProgression.SetCurrentLevel(LinkTwoProgression.CurrentLevelIndex);
            LinkTwoGameModeController.Instance.Create(LinkTwoProgression.CurrentLevel.text);
            this.ViewController.UnloadView(this);
        }

        private void LaunchNextLevel()
        {
            int lvl = LinkTwoProgression.CurrentLevelIndex;

            // This only moves forward while a later level exists. With 5 levels, index 4 fails 4 <
            // 4, so the button does nothing and the screen stays open.
            if (lvl < LinkTwoProgression.Levels.Length - 1)
            {
                LinkTwoProgression.SetCurrentLevel(lvl + 1);
                LinkTwoGameModeController.Instance.Create(LinkTwoProgression.CurrentLevel.text);
                this.ViewController.UnloadView(this);
            }
        }
    }
}
