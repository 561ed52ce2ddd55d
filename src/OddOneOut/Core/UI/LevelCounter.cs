/*
 * Level buttons. Each LevelCounter shows the saved level index of its folder against that folder's
 * level count. When clicked, it hands the folder name and data list to GameController's static
 * fields and then loads the game scene. LevelSelector stores a name and a path and loads the game
 * scene on click.
 */
using UnityEngine;
using UnityEngine.UI;
using OddOneOut.Data;
using OddOneOut.Core.Game;
using OddOneOut.Core.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace OddOneOut.Core.UI
{
    using GameController = OddOneOut.Core.Game.GameController;
    //Level Text
    public class LevelCounter : MonoBehaviour
    {
        public string FolderName;
        private Text CounterText;
        [SerializeField]
        private OddOneOutDataList O3DL;

        void Start()
        {
            // On the first visit, 0 is stored so the counter and the game start at the first
            // level.
            if (!PlayerPrefs.HasKey("Level" + FolderName))
            {
                PlayerPrefs.SetInt("Level" + FolderName, 0);
                PlayerPrefs.Save();
            }

            // Shows the zero-based saved index, so a fresh folder of 10 levels reads 0 / 10.
            transform.Find("Counter").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("Level" + FolderName) + " / " + O3DL.OddOneOutList.Count;
            GetComponent<Button>().onClick.AddListener(LoadLevel);
        }

        private void LoadLevel()
        {
            OddOneOut.Core.Game.GameController.LoadLevelFolder = FolderName;
            GameController.O1ODL = O3DL;
            SceneManager.LoadScene("OddOneOut_Game");
        }
    }

    public class LevelSelector : MonoBehaviour
    {
        public string MapFilePath;
        public Text txt;

        public void INPUT_OnClick()
        {
            SceneManager.LoadScene("OddOneOut_Game");
        }

        public void SetUp(string name, string path)
        {
            txt.text = name;
            MapFilePath = path;
        }
    }
}
