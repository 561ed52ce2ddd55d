/*
 * Each frame, copies one powerup count from GameController.obj into a Text. The powerup is chosen
 * by the ValueDisplay string set on the component.
 */
using UnityEngine;
using UnityEngine.UI;
using OddOneOut.Core.Game;

namespace OddOneOut
{
    using GameController = OddOneOut.Core.Game.GameController;
    public class AmountLeftDisplay : MonoBehaviour
    {
        public string ValueDisplay;
        public Text txt;

        void Update()
        {
            // Matching is exact and case sensitive. Any other string leaves the text unchanged.
            // Note the key-to-field pairs: SPLIT_IN_HALF reads the clear-half amount and
            // SHOW_ANSWER reads the reveal-one amount.
            switch(ValueDisplay)
            {
                case "MORE_TIME":
                    txt.text = GameController.obj.PowerAmountMoreTime.ToString();
                    break;
                case "SPLIT_IN_HALF":
                    txt.text = GameController.obj.PowerAmountClearHalf.ToString();
                    break;
                case "SHOW_ANSWER":
                    txt.text = GameController.obj.PowerAmountRevealOne.ToString();
                    break;
                case "SKIP_LEVEL":
                    txt.text = GameController.obj.PowerAmountSkipLevel.ToString();
                    break;
            }
        }
    }
}
