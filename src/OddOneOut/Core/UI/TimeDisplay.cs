/*
 * Shows the remaining time every frame in whole seconds, rounded up, so 4.2 seconds reads 5s.
 */
using UnityEngine;
using UnityEngine.UI;
using OddOneOut.Core.Game;

namespace OddOneOut.Core.UI
{
    using GameController = OddOneOut.Core.Game.GameController;
    //Timer
    public class TimeDisplay : MonoBehaviour
    {
        public Text text;
        void Update()
        {
            text.text = Mathf.CeilToInt(GameController.obj.Timer) + "s";
        }
    }
}
