/*
 * Lose screen that GameController.GameOver creates. Its play-again button replays the same level,
 * and its back button advances the saved level and returns to the menu. Both buttons unload this
 * view afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using OddOneOut.Data;
using OddOneOut.Services;
using OddOneOut.Core.Game;
using UnityEngine.SceneManagement;

namespace OddOneOut.Core.UI
{
    using GameController = OddOneOut.Core.Game.GameController;
    public class OddOneOutLoseView : OddOneOutUIView
    {
        public override void OnViewLoaded(OddOneOutUIViewController controller)
        {
            base.OnViewLoaded(controller);
            // The GameController is looked up when a button is pressed rather than stored.
            GetChild<Button>("button (play again)").onClick.AddListener(() =>
            {
                FindObjectOfType<GameController>().INPUT_PlayAgain();
                ViewController.UnloadView(this);
            });
            GetChild<Button>("button (back)").onClick.AddListener(() =>
            {
                FindObjectOfType<GameController>().INPUT_BackToMenu();
                ViewController.UnloadView(this);
            });

            OddOneOutServices.LogEvent("OddOneOut.Events.OnGameLose");
        }
    }
}
