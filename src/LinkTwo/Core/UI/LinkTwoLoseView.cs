/*
 * Shows the lose screen, whose single menu button opens a fresh menu view through the view
 * controller and then unloads this one.
 */
using LinkTwo.Core.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LinkTwo.Core.UI
{
    public class LinkTwoLoseView : LinkTwoUIView
    {
        public override void OnViewLoaded(LinkTwoUIViewController controller)
        {
            base.OnViewLoaded(controller);
            this.GetChild<Button>("button (menu)").onClick.AddListener(()=> ReturnToMenu());
        }

        public void ReturnToMenu()
        {
            this.ViewController.CreateView<LinkTwoMenuView>();
            this.ViewController.UnloadView(this);
        }
        
    }
}
