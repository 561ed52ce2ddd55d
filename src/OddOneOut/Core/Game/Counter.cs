/*
 * Fills a Text based on its GameObject's name. "TargetCounterText" shows the remaining image count
 * every frame, and "CurrentLevelText" shows the level when enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OddOneOut.Core.Game
{
    public class Counter : MonoBehaviour
    {
        Text txt;

        void Awake()
        {
            txt = GetComponent<Text>();
        }

        private void Update()
        {
            if(name == "TargetCounterText" && GameController.obj.RemainingImages != null)
                txt.text = "Left: " + GameController.obj.RemainingImages.Count;
        }

        private void OnEnable()
        {
            // The saved level is zero based and keyed by folder. A stored 2 with 10 entries shows
            // "Level: 3 / 10".
            if(name == "CurrentLevelText")
                txt.text = "Level: " + (PlayerPrefs.GetInt("Level" + GameController.LoadLevelFolder) + 1) + " / " + GameController.O1ODL.OddOneOutList.Count;
        }
    }
}
