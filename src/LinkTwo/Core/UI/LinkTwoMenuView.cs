/*
 * Main menu: play builds the current level, back loads the "SelectGame" scene, and the level
 * select and settings buttons replace this view with those views. A label shows the current level
 * number.
 */
using DG.Tweening;
using LinkTwo.Core.Data;
using LinkTwo.Core.Game;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace LinkTwo.Core.UI
{
    public class LinkTwoMenuView : LinkTwoUIView
    {
        public override void OnViewLoaded(LinkTwoUIViewController controller)
        {
            base.OnViewLoaded(controller);

            this.GetChild<Button>("button (play)").onClick.AddListener(()=> LaunchLevel());
            this.GetChild<Button>("button (back)").onClick.AddListener(()=> SceneManager.LoadScene("SelectGame"));
            this.GetChild<Button>("button (level select)").onClick.AddListener(()=> { ViewController.CreateView<LinkTwoLevelSelectView>(); ViewController.UnloadView(this); });
            this.GetChild<Button>("button (settings)").onClick.AddListener(()=> { ViewController.CreateView<LinkTwoSettingsView>(); ViewController.UnloadView(this); });

            // The progression index is zero based, so index 0 displays "LEVEL 1".
            this.GetChild<Text>("label (level num)").text = $"LEVEL {LinkTwoProgression.CurrentLevelIndex + 1}";
        }

        private void LaunchLevel()
        {
            // The game is built from the current level's text, then the menu is removed without
            // opening another view.
            LinkTwoGameModeController.Instance.Create(LinkTwoProgression.CurrentLevel.text);
            ViewController.UnloadView(this);
        }
        
    }
}
