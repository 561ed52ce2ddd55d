/*
 * Runs one level. On load it wires the child grid's selection event and the game view's button
 * events. SetLevel fills the word list, grid, progress window and solver. Each selection that the
 * solver accepts removes those cells, shifts the grid, reveals the word and crosses it off. When
 * no words remain, a level-complete view replaces the game view, and closing that view unloads the
 * mode. Powerups are created and initialised on each button press, so they see the grid and word
 * list as they are at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using WordStacks.Core.Game.Powerup;
using WordStacks.Core.Logic.Grid;
using WordStacks.Core.UI;
using WordStacks.Data;


namespace WordStacks.Core.Game
{
    public class WordStacksGameModeMain : WordStacksGameMode
    {
        public WordStacksGrid Grid { get; private set; }
        
        public WordStacksGameView GameView { get; private set; }

        public List<WordStacksIntString> Words { get; private set; }
        
        private WordStacksUIViewController ViewController { get; set; }

        public override void OnGameModeLoaded(WordStacksGameModeController controller)
        {
            base.OnGameModeLoaded(controller);
            // The grid must be a child of this object.
            Grid = GetComponentInChildren<WordStacksGrid>();
            Grid.OnWordCellsSelected += OnWordCellsSelected;

            // Searches the whole scene. The error is only logged, and the next line still
            // dereferences ViewController.
            ViewController = FindObjectOfType<WordStacksUIViewController>();
            if (ViewController == null)
            {
                Debug.LogError("no WordStacksUIViewController found");
            }

            GameView = ViewController.CreateView<WordStacksGameView>();
            GameView.OnPowerupButtonHintPress += OnPowerupButtonHintPress;
            GameView.OnPowerupButtonTipPress += OnPowerupButtonTipPress;
            GameView.OnPowerupButtonShufflePress += OnPowerupButtonShufflePress;
            GameView.OnQuitButtonPress += OnQuitButtonPress;
        }
        
        public override void OnGameModeUnloaded()
        {
            if (GameView != null)
            {
                ViewController.UnloadView(GameView);
            }

            GameView.OnPowerupButtonHintPress -= OnPowerupButtonHintPress;
            GameView.OnPowerupButtonTipPress -= OnPowerupButtonTipPress;
            GameView.OnPowerupButtonShufflePress -= OnPowerupButtonShufflePress;
            GameView.OnQuitButtonPress -= OnQuitButtonPress;
        }

        public void SetLevel(WordStacksLevelData level)
        {
            // ToList makes a separate list, so removing found words later leaves level.Words
            // unchanged.
            Words = level.Words.ToList();
            Grid.GenerateGridFromLevelData(level);
            GameView.PopulateProgressWindow(level.Words);

            // The solver is reset before the new words are provided, so words from an earlier
            // level are dropped.
            WordStacksSolver.Reset();
            WordStacksSolver.Provide(Words);
        }
        
        private void OnWordCellsSelected(WordStacksGrid grid, List<WordStacksGridCell> cells)
        {
            WordStacksIntString word = new WordStacksIntString();
            word.Word = new int[cells.Count];
            // Turns the selected cells, in selection order, into a character sequence so the
            // solver can compare it.
            for (int i = 0; i < cells.Count; i++)
            {
                word.Word[i] = cells[i].Char;
            }

            // Only a valid match changes the grid. Any other selection is ignored.
            if (WordStacksSolver.IsValidMatch(word))
            {
                foreach (var cell in cells)
                {
                    // Each cell is removed from the lookup and deactivated, not destroyed.
                    Grid.GridLookup.RemoveCell(cell);
                    cell.gameObject.SetActive(false);
                }

                // The direction is the sign of last minus first on each axis. For example, a
                // selection from (1,3) to (4,3) gives (1,0), and one from (2,5) to (2,2) gives
                // (0,-1).
                Grid.UpdateGrid(new WordStacksGridCoordinate2D(Mathf.Clamp(cells[cells.Count - 1].Coordinate.X - cells[0].Coordinate.X, -1, 1), Mathf.Clamp(cells[cells.Count - 1].Coordinate.Y - cells[0].Coordinate.Y, -1, 1)));
                GameView.RevealWord(word);
                
                // The word is only crossed off when the list holds it. After the last one is
                // removed, the method returns before the solvability check.
                if (Words.Contains(word))
                {
                    Words.Remove(word);
                    if (Words.Count <= 0)
                    {
                        // The game view is unloaded before the completion view is created, and the
                        // subscription lets the mode unload itself once that view closes.
                        ViewController.UnloadView(GameView);
                        var v = ViewController.CreateView<WordStacksLevelCompleteView>();
                        v.OnUnloaded += OnLevelCompleteViewUnloaded;
                        return;
                    }
                }

                // if the remaining words can no longer be matched, recreate a grid that is still valid for future matching
                if (!ValidateSolvability())
                {
                    Debug.Log("<color=yellow>grid is no longer solvable, regenerate</color>");
                    Grid.RefenerateGrid(Words.ToArray());
                }
            }
        }

        private void OnLevelCompleteViewUnloaded(WordStacksUIView view)
        {
            // Unsubscribes first, so the handler does not stay attached to a view that is gone.
            view.OnUnloaded -= OnLevelCompleteViewUnloaded;
            Controller.UnloadGameMode(this);
            
            
        }

        private void OnPowerupButtonShufflePress(WordStacksUIView view)
        {
            WordStacksPowerup powerup = CreatePowerup(new WordStacksShufflePowerup());
            powerup.Perform();
        }

        private void OnPowerupButtonHintPress(WordStacksUIView view)
        {
            WordStacksPowerup powerup = CreatePowerup(new WordStacksHintPowerup());
            powerup.Perform();
        }

        private void OnPowerupButtonTipPress(WordStacksUIView view)
        {
            WordStacksPowerup powerup = CreatePowerup(new WordStacksTipPowerup());
            powerup.Perform();
        }
        
        private void OnQuitButtonPress(WordStacksUIView view)
        {
            // The menu view is created before the mode asks its controller to unload it.
            ViewController.CreateView<WordStacksMenuView>();
            Controller.UnloadGameMode(this);
        }

        private WordStacksPowerup CreatePowerup(WordStacksPowerup powerup)
        {
            // Init runs before subscribing and before the caller's Perform, so the powerup reads
            // the current grid and words.
            powerup.Init(this);
            powerup.OnPowerupComplete += OnPoweupComplete;
            return powerup;
        }

        private void OnPoweupComplete(WordStacksPowerup powerup)
        {
            
        }
        
        /// <summary>
        /// Returns true as soon as any remaining cell starts a remaining word reading rightwards or
        /// upwards. Left, down and diagonal readings are never tried. It returns false when no cell
        /// and word pair matches, which includes an empty word list.
        /// </summary>
        private bool ValidateSolvability()
        {
            IEnumerable<WordStacksGridCell> allCells = Grid.GridLookup.FetchAll();
            foreach (var cell in allCells)
            {
                foreach (var w in Words)
                {
                    if (cell.Char == w[0])
                    {
                        List<int> sameHorizontal = new List<int>();
                        WordStacksGridCoordinate2D coordinate = cell.Coordinate;
                       
                        // Collects at most w.Length characters starting at the cell itself. For
                        // example, with a 3-letter word and a start at (2,0), it reads (2,0),
                        // (3,0) and (4,0).
                        for (int i = 0; i < w.Length; i++)
                        {
                            if(Grid.GridLookup.TryFetch(coordinate, out WordStacksGridCell rel))
                            {
                                sameHorizontal.Add(rel.Char);
                                coordinate += WordStacksGridCoordinate2D.Right;
                            }
                            else
                            {
                                // A missing cell ends the run early, so the shorter sequence can't
                                // equal w.
                                break;
                            }
                        }

                        WordStacksIntString test = WordStacksIntString.Create(sameHorizontal.ToArray());
                        if (test == w)
                        {
                            return true;
                        }

                        
                        List<int> sameVertical = new List<int>();
                        coordinate = cell.Coordinate;
                        
                        // This is the same walk as the horizontal one, moving up with
                        // WordStacksGridCoordinate2D.Up.
                        for (int i = 0; i < w.Length; i++)
                        {
                            if(Grid.GridLookup.TryFetch(coordinate, out WordStacksGridCell rel))
                            {
                                sameVertical.Add(rel.Char);
                                coordinate += WordStacksGridCoordinate2D.Up;
                            }
                            else
                            {
                                break;
                            }
                        }

                        WordStacksIntString test2 = WordStacksIntString.Create(sameVertical.ToArray());
                        if (test2 == w)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
