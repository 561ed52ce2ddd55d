/*
 * Settings screen whose only action is the close button, which returns to the menu by creating a
 * menu view and unloading this one.
 */
using DG.Tweening;
using LinkTwo.Core.Data;
using LinkTwo.Core.Game;
using UnityEngine;
using UnityEngine.UI;

namespace LinkTwo.Core.UI
{
    public class LinkTwoSettingsView : LinkTwoUIView
    {
        public override void OnViewLoaded(LinkTwoUIViewController controller)
        {
            base.OnViewLoaded(controller);
            GetChild<Button>("button (close)").onClick.AddListener(() => { ReturnToMenu(); });
        }

        private void ReturnToMenu()
        {
            ViewController.CreateView<LinkTwoMenuView>();
            ViewController.UnloadView(this);
        }
    }
}
