/*
 * Runs a timed match-two round on a LinkTwoGrid: it builds the level, counts down a fixed timer,
 * and clears two clicked tiles when their image IDs match and the pathfinder links them. The
 * chosen tiles sit in SelectionCellA and SelectionCellB until a short coroutine clears them.
 * Powerup buttons create a powerup that is either performed at once or, for the bomb, on the next
 * click. Clearing every game tile wins and running out of time loses; either one shows a result
 * view and unloads the mode.
 */
using LinkTwo.Core.Data;
using LinkTwo.Core.Logic.Grid;
using LinkTwo.Core.Rendering;
using LinkTwo.Core.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LinkTwo.Core.Game
{
    public class LinkTwoGameModeMain : LinkTwoGameMode
    {
        public LinkTwoGameModeMain() { }

        public LinkTwoGrid Grid
        {
            // The grid is fetched lazily from the same GameObject and cached.
            get
            {
                if (m_Grid == null)
                {
                    m_Grid = GetComponent<LinkTwoGrid>();
                }

                return m_Grid;
            }
        }

        public LinkTwoCellGame SelectionCellA { get; private set; }
        public LinkTwoCellGame SelectionCellB { get; private set; }
        /// <summary>
        /// Called with the affected cells after a match or a bomb; the gravity mode plugs in here.
        /// </summary>
        protected Action<LinkTwoCell, LinkTwoCell> OnCellsRemoved { get; set; }
        private LinkTwoPowerup ActivePowerup { get; set; }
        private LinkTwoGameView GameView { get; set; }
        private float Timer { get; set; }
        

        [SerializeField] private LinkTwo.Core.Data.LinkTwoSpriteCollection m_LevelCollection;
        private LinkTwoGrid m_Grid;

        /// <summary>
        /// Both loading the mode and generating a level reset Timer to this value.
        /// </summary>
        private const float TimerDuration = 240.0f; // seconds


        public override void OnGameModeLoaded(LinkTwoGameModeController controller)
        {
            base.OnGameModeLoaded(controller);
            GameView = controller.ViewConrollerGame.CreateView<LinkTwo.Core.UI.LinkTwoGameView>();
            // OnGameModeUnloaded removes these subscriptions before it releases the view.
            GameView.OnPowerupButtonHintPress += OnPowerupButtonHintPress;
            GameView.OnPowerupButtonBombPress += OnPowerupButtonBombPress;
            GameView.OnPowerupButtonShufflePress += OnPowerupButtonShufflePress;
            Timer = TimerDuration;
        }

        public override void GenerateLevelFromLevelInput(LinkTwoLevelInput input)
        {
            var level = Grid.Generate(m_LevelCollection, input.Grid, input.Width, input.Height);
            foreach (var cell in level)
            {
                // Each generated cell reports its clicks here; matched cells unsubscribe, and the
                // rest are detached on unload.
                cell.OnCellSelected += OnCellSelected;
            }

            // Scales the stage backdrop to the grid's world size less one unit; a 5×5 grid of size
            // 1 gives 4×4.
            LinkTwoStage.Instance.StageRenderer.transform.localScale = new Vector3( Grid.CellSize * Grid.CellsHorizontal - 1, Grid.CellSize * Grid.CellsVertical - 1, 0.0f);

            Timer = TimerDuration;
        }

        private void Update()
        {
            Timer -= Time.deltaTime;
            // Once Timer reaches zero the round is lost, and the rest of the frame, including the
            // key shortcuts and the timer display, is skipped.
            if(Timer <= 0.0f)
            {
                OnGameEnd(false);
                return;
            }

            // These keyboard shortcuts call the same handlers as the powerup buttons.
            if (Input.GetKeyDown(KeyCode.S))
            {
                DEBUG_UseShuffle();
            }

            if (Input.GetKeyDown(KeyCode.H))
            {
                DEBUG_UseHint();
            }

            if (Input.GetKeyDown(KeyCode.B))
            {
                DEBUG_UseBomb();
            }

            GameView.OnTimerTick(Timer, TimerDuration);
        }

        private void OnCellSelected(LinkTwoCell cell)
        {
            LinkTwoCellGame game_cell = cell as LinkTwoCellGame;
            if(game_cell == null)
            {
                Debug.LogError("cannot cast cell as game cell");
                return;
            }

            // A powerup still held in ActivePowerup takes the click: it is cast to BombPowerup,
            // aimed at the clicked cell and performed, and then any selection is dropped.
            if (ActivePowerup != null)
            {
                var power = ActivePowerup as BombPowerup;
                power.Cell = cell;
                ActivePowerup.Perform();

                if (SelectionCellA != null)
                {
                    SelectionCellA.RenderSelection(false);
                }
                if (SelectionCellB != null)
                {
                    SelectionCellB.RenderSelection(false);
                }

                SelectionCellA = SelectionCellB = null;

                if (OnCellsRemoved != null)
                {
                    // The bomb's cell is passed as both arguments, so a handler such as gravity
                    // runs over that one column.
                    OnCellsRemoved(cell, cell);
                }
                return;
            }

            // Holding Left Shift removes the clicked tile outright, without any selection or
            // match.
            if(Input.GetKey(KeyCode.LeftShift))
            {
                Grid.RemoveCell(game_cell);
                return;
            }

            // Both slots stay filled until ReturnControlRoutine clears them, so clicks during that
            // time are ignored.
            if(SelectionCellA != null && SelectionCellB != null)
            {
                return;
            }

            // Clicking the first tile again neither deselects it nor makes it tile B.
            if(SelectionCellA == cell) { return; }

            game_cell.RenderSelection(true);

            if (SelectionCellA == null)
            {
                SelectionCellA = game_cell;
            }
            else
            {
                SelectionCellB = game_cell;

                List<LinkTwoCell> path;

                // The && checks ImageID first, so the pathfinder runs only for two tiles that show
                // the same image.
                if (SelectionCellA.ImageID == SelectionCellB.ImageID && LinkTwoPathfinder.FindPath(SelectionCellA, SelectionCellB, Grid, out path))
                {
                    // match!
                    Debug.Log(string.Format("found path from {0} to {1} in {2} links", SelectionCellA.Coordinate, SelectionCellB.Coordinate, path.Count - 1));

                    // Both tiles are removed before OnCellsRemoved fires, and the match line is
                    // drawn from the path the pathfinder already returned.
                    Grid.RemoveCell(SelectionCellA);
                    Grid.RemoveCell(SelectionCellB);

                    var renderer = LinkTwoMatchRenderer.Create();
                    renderer.SetPath(path.ToArray(), Grid);

                    if (OnCellsRemoved != null)
                    {
                        OnCellsRemoved(SelectionCellA, SelectionCellB);
                    }

                    SelectionCellA.OnCellSelected -= OnCellSelected;
                    SelectionCellB.OnCellSelected -= OnCellSelected;

                    CheckForGameCompletion();
                    
                }

                // This runs whether the pair matched or not, so a mismatched pair also stays
                // highlighted for the delay before it is cleared.
                StartCoroutine(ReturnControlRoutine());
            }
        }

        protected void CheckForGameCompletion()
        {
            // The round is complete when no lookup entry's exact type is LinkTwoCellGame; a
            // subclass of it would not count.
            bool complete = true;
            foreach (LinkTwoCell cell in Grid.GridLookup.Values)
            {
                if (cell.GetType() == typeof(LinkTwoCellGame))
                {
                    complete = false;
                    break;
                }
            }

            if (complete)
            {
                OnGameEnd(true);
            }
        }

        protected virtual void OnGameEnd(bool win)
        {
            // The lose event and lose view are the defaults; the mode unloads itself last, after
            // the listeners have run.
            GameModeEvent modeEvenet = OnGameModeLose;

            if (win)
            {
                modeEvenet = OnGameModeWin;

                Controller.ViewConrollerGame.CreateView<LinkTwoWinView>();
            }
            else
            {
                Controller.ViewConrollerGame.CreateView<LinkTwoLoseView>();
            }

            if(modeEvenet != null)
            {
                modeEvenet(this);
            }

            Controller.Unload(this);
        }

        public override void OnGameModeUnloaded()
        {
            base.OnGameModeUnloaded();

            // Undoes the subscriptions made in OnGameModeLoaded and detaches every cell still in
            // the lookup, then releases the view.
            GameView.OnPowerupButtonHintPress -= OnPowerupButtonHintPress;
            GameView.OnPowerupButtonBombPress -= OnPowerupButtonBombPress;
            GameView.OnPowerupButtonShufflePress -= OnPowerupButtonShufflePress;

            foreach (var cell in Grid.GridLookup.Values)
            {
                cell.OnCellSelected -= OnCellSelected;
            }

            Controller.ViewConrollerGame.UnloadView(GameView);
        }

        private void OnPowerupButtonHintPress(Button button)
        {
            ActivePowerup = CreatePowerup(new HintPowerup());
            ActivePowerup.Perform();
        }

        private void OnPowerupButtonBombPress(Button button)
        {
            // The bomb is only armed here; OnCellSelected performs it on the next tile click.
            ActivePowerup = CreatePowerup(new BombPowerup());

            CheckForGameCompletion();
        }

        private void OnPowerupButtonShufflePress(Button button)
        {
            ActivePowerup = CreatePowerup(new ShufflePowerup());
            ActivePowerup.Perform();
        }

        private LinkTwoPowerup CreatePowerup(LinkTwoPowerup powerup)
        {
            powerup.Init(this);
            // On completion, OnPoweupComplete clears ActivePowerup, and clicks go back to
            // selecting tiles.
            powerup.OnPowerupComplete += OnPoweupComplete;
            return powerup;
        }

        private void OnPoweupComplete(LinkTwoPowerup powerup)
        {
            Debug.Log(string.Format("OnPowerupComplete({0})", powerup.GetType()));
            ActivePowerup.OnPowerupComplete -= OnPoweupComplete;
            ActivePowerup = null;
        }

        private IEnumerator ReturnControlRoutine()
        {
            // Keeps the chosen pair highlighted for 0.8 s; clicks during that time are ignored.
            yield return new WaitForSeconds(0.8f);

            // A bomb meanwhile has already cleared the pair; a tile picked since then stays selected.
            if (SelectionCellB == null) { yield break; }

            SelectionCellA.RenderSelection(false);
            SelectionCellB.RenderSelection(false);
            SelectionCellA = SelectionCellB = null;
        }

        /// <summary>
        /// ContextMenu also offers these in the component's inspector menu.
        /// </summary>
        [ContextMenu("DEBUG_UseBomb")]
        private void DEBUG_UseBomb()
        {
            OnPowerupButtonBombPress(null);
        }

        [ContextMenu("DEBUG_UseHint")]
        private void DEBUG_UseHint()
        {
            OnPowerupButtonHintPress(null);
        }

        [ContextMenu("DEBUG_UseShuffle")]
        private void DEBUG_UseShuffle()
        {
            OnPowerupButtonShufflePress(null);
        }
    }
}
