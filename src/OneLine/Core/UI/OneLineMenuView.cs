/*
 * Menu screen: wires the play, back and editor buttons and shows the current level number; play
 * and editor hand over to the game mode controller, then remove this view.
 */
using OneLine.Core.Data;
using OneLine.Core.Game;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace OneLine.Core.UI
{
    /// <summary>
    /// First view: plays the current level, opens the level editor or goes back to the game picker.
    /// </summary>
    public class OneLineMenuView : OneLineUIView
    {
        public override void OnViewLoaded(OneLineUIViewController controller)
        {
            base.OnViewLoaded(controller);

            GetChild<Button>("button (play)").onClick.AddListener(() => LaunchLevel());
            GetChild<Button>("button (back)").onClick.AddListener(() => SceneManager.LoadScene("SelectGame"));
            GetChild<Button>("button (editor)").onClick.AddListener(() => LaunchEditor());
            // CurrentLevelIndex counts from zero, so index 0 is shown as "LEVEL 1".
            GetChild<Text>("label (level num)").text = $"LEVEL {OneLineProgression.CurrentLevelIndex + 1}";
        }

        private void LaunchLevel()
        {
            OneLineGameModeController.Instace.CreateGameInstance(OneLineProgression.CurrentLevel);
            // ViewController was stored by base.OnViewLoaded; UnloadView calls OnViewUnloaded and
            // then destroys this view.
            ViewController.UnloadView(this);
        }

        private void LaunchEditor()
        {
            OneLineGameModeController.Instace.CreateEditor();
            ViewController.UnloadView(this);
        }
    }
}
