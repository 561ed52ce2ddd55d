/*
 * Win screen where continue restarts play through the scene's GameController and removes this
 * view, and back asks the GameController to return to the menu. Loading the view logs a win event.
 */
using UnityEngine;
using UnityEngine.UI;

using OddOneOut.Extensions;
using OddOneOut.Core.Game;
using OddOneOut.Services;

namespace OddOneOut.Core.UI
{
    using GameController = OddOneOut.Core.Game.GameController;
	public class OddOneOutWinView : OddOneOutUIView
	{
		public OddOneOutWinView()
		{
		}

		public override void OnViewLoaded(OddOneOutUIViewController controller)
		{
			base.OnViewLoaded(controller);

			GetChild<Button>("button (continue)").onClick.AddListener(() =>
			{
				GameObject.FindObjectOfType<GameController>().INPUT_PlayAgain();
				ViewController.UnloadView(this);
			});

			GetChild<Button>("button (back)").onClick.AddListener(() =>
			{
				// Unlike continue, back does not unload this view itself.
				GameObject.FindObjectOfType<GameController>().INPUT_BackToMenu();
			});

			OddOneOutServices.LogEvent("OddOneOut.Events.OnGameWin");
		}
	}
}
