/*
 * Runs one playable level. On load it creates the game view and wires its buttons; GenerateLevel
 * then builds Bezier splines and straight curves from the level data, marks spline ends, links
 * neighbouring splines and hands all curves to a drawable shape controller. Completing the shape
 * swaps the game view for a win view, whose next button tears this mode down, advances the saved
 * level and starts a new game instance. The undo and retry handlers use DrawableShapeController,
 * which exists only after GenerateLevel.
 */
using System.Collections.Generic;
using System.Linq;
using OneLine.Core.Curve;
using OneLine.Core.Data;
using OneLine.Core.UI;
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Game
{
	public class OneLineGameModeMain : OneLineGameMode
	{
		private OneLineGameModeController GameModeController { get; set; }

		private OneLineDrawableShapeController DrawableShapeController { get; set; }

		private OneLineGameView GameView { get; set; }

		[SerializeField]
		private GameObject m_PrefabAnchor;

		public override void OnGameModeLoaded(OneLineGameModeController controller)
		{
			GameModeController = controller;

			GameView = GameModeController.GameViewController.CreateView<OneLineGameView>();
			GameView.OnUndoButtonPress += OnGameViewUndoButtonPress;
			GameView.OnRetryButtonPress += OnGameViewRetryButtonPress;
			GameView.OnHintButtonPress += OnGameViewHintButtonPress;
		}

		private void OnGameViewUndoButtonPress(OneLineUIView view)
		{
			DrawableShapeController.Undo();
		}

		private void OnGameViewRetryButtonPress(OneLineUIView view)
		{
			DrawableShapeController.Reset();
		}

		private void OnGameViewHintButtonPress(OneLineUIView view)
		{
			Debug.Log("Hint");
		}

		public override void OnGameModeUnloaded()
		{

		}

		public void GenerateLevel(OneLineLevelData level)
		{ 
			List<OneLineCurve> curves = new List<OneLineCurve>();

			// Parent object that groups the end-of-spline marker instances.
			Transform Anchors = GameObjectUtils.Create("Anchors", this.transform.position, this.transform).transform;

			foreach (OneLineSplineData splineData in level.Splines)
			{
				OneLineCubicBezierSpline spline = OneLineCubicBezierSpline.Create();

				for (int i = 0; i < splineData.Anchors.Count; i++)
				{
					spline.Add(OneLineCubicBezierSplineControlPoint.Create(splineData.Anchors[i], splineData.HandlesLeft[i], splineData.HandlesRight[i]));
                }

                // Markers go only on the first and last anchor; a spline with no anchors throws
                // here.
                Instantiate(m_PrefabAnchor, splineData.Anchors[0], Quaternion.identity, Anchors);
                Instantiate(m_PrefabAnchor, splineData.Anchors[splineData.Anchors.Count - 1], Quaternion.identity, Anchors);

                curves.Add(spline);
            }

            // Links are set in a second pass because a spline may point to one built later; at
            // this point curves index i matches Splines index i, since lines are only appended
            // afterwards.
            for (int i = 0; i < curves.Count; i++)
            {
				var c = curves[i].GetComponent<OneLineCubicBezierSpline>();

				// For example SplineNext 2 links this spline to the third spline in the level; -1
				// leaves Next unset.
				if(level.Splines[i].SplineNext >= 0) c.Next = curves[level.Splines[i].SplineNext];
                if (level.Splines[i].SplinePrevious >= 0) c.Previous = curves[level.Splines[i].SplinePrevious];
            }

            foreach (OneLineLineData lineData in level.Lines)
			{
				curves.Add(OneLineLinearCurve.Create(lineData.P0, lineData.P1));
			}
			
			DrawableShapeController = OneLineDrawableShapeController.Create(curves.ToArray());
            DrawableShapeController.transform.SetParent(this.transform);

			DrawableShapeController.OnShapeComplete += OnDrawableShapeDrawingComplete;
			DrawableShapeController.OnShapeFailed += OnDrawableShapeDrawingFailed;
		}

		private void OnDrawableShapeDrawingFailed(OneLineDrawableShapeController controller)
		{

		}

		private OneLineGameWinView WinView { get; set; }

		private void OnDrawableShapeDrawingComplete(OneLineDrawableShapeController controller)
		{
			// Unsubscribed first so a repeated completion event is not handled again; the WinView
			// check also guards this.
			controller.OnShapeComplete -= OnDrawableShapeDrawingComplete;

			if(WinView != null) return;

            // Detached before unloading so the removed game view keeps no references to this mode.
            GameView.OnUndoButtonPress -= OnGameViewUndoButtonPress;
            GameView.OnRetryButtonPress -= OnGameViewRetryButtonPress;
            GameView.OnHintButtonPress -= OnGameViewHintButtonPress;

            GameModeController.GameViewController.UnloadView(GameView);			

			WinView = GameModeController.GameViewController.CreateView<OneLineGameWinView>();
			WinView.OnLaunchNextButtonPress += OnWinViewLaunchNextButtonPress;
        }

		private void OnWinViewLaunchNextButtonPress(OneLineUIView view)
		{
			Destroy(DrawableShapeController.gameObject);
			WinView.OnLaunchNextButtonPress -= OnWinViewLaunchNextButtonPress;
			GameModeController.GameViewController.UnloadView(view);			
                GameModeController.Unload(this);

                // Past the last level SetCurrentLevel returns early, so CurrentLevel stays the
                // finished level and that same level is created again.
                OneLineProgression.SetCurrentLevel(OneLineProgression.CurrentLevelIndex + 1);
				OneLineGameModeController.Instace.CreateGameInstance(OneLineProgression.CurrentLevel);
        }
	}
}
