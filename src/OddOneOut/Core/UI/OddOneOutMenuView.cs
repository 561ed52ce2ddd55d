/*
 * Main menu view. The level button either opens the level select scene or starts the Flat set
 * directly, depending on m_UseLevelSelect. The back button loads the SelectGame scene.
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
    public class OddOneOutMenuView : OddOneOutUIView
    {
        [SerializeField]
        private bool m_UseLevelSelect;
        [SerializeField]
        private OddOneOutDataList O3DL;

        public override void OnViewLoaded(OddOneOutUIViewController controller)
        {
            base.OnViewLoaded(controller);

            GetChild<Button>("button (level)").onClick.AddListener(() =>
            {
                if (m_UseLevelSelect)
                {
                    SceneManager.LoadScene("OddOneOut_LevelSelect");
                }
                else
                {
                    LaunchGame();
                }
            });

            GetChild<Button>("button (back)").onClick.AddListener(() =>
            {
                SceneManager.LoadScene("SelectGame");
            });
        }

        /// <summary>
        /// Always restarts the Flat set from its first level by setting LevelFlat to 0. It then
        /// sets the static folder and data list that GameController.Start reads.
        /// </summary>
        private void LaunchGame()
        {
            PlayerPrefs.SetInt("LevelFlat", 0);
            OddOneOut.Core.Game.GameController.LoadLevelFolder = "Flat";
            GameController.O1ODL = O3DL;
            SceneManager.LoadScene("OddOneOut_Game");

        }
    }
}
