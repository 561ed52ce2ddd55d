/*
 * Each frame, shows the cover image and the menu object while the game is paused and hides them
 * otherwise. The pause state is read through GameController.obj.
 */
using UnityEngine;
using OddOneOut.Core.Game;
using UnityEngine.UI;

namespace OddOneOut.Core.UI
{
    using GameController = OddOneOut.Core.Game.GameController;
    public class PlayFieldHider : MonoBehaviour
    {
        public Image img;
        public GameObject menuGO;
        // Update is called once per frame
        void Update()
        {
            img.enabled = GameController.obj.IsPaused;
            menuGO.SetActive(GameController.obj.IsPaused);
        }
    }
}
