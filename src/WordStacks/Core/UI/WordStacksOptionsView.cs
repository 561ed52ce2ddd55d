/*
 * Wires an options screen's named child controls on load: back swaps this view for the menu view,
 * and the sfx and music toggles only log their new state.
 */
using UnityEngine;
using UnityEngine.UI;
using WordStacks.Core.Data.Static.MetaData;
using WordStacks.Core.Utility;

namespace WordStacks.Core.UI
{
    public class WordStacksOptionsView : WordStacksUIView
    {
        public WordStacksOptionsView() { }

        public override void OnViewLoaded(WordStacksUIViewController controller)
        {
            // Sets ViewController, which the back-button listener uses when clicked.
            base.OnViewLoaded(controller);

            GetChild<Button>("button (back)").onClick.AddListener(() =>
            {
                ViewController.CreateView<WordStacksMenuView>();
                ViewController.UnloadView(this);
            });

            GetChild<Toggle>("toggle (sfx)").onValueChanged.AddListener(value => Debug.Log($"sfx {(value ? "on" : "off")}"));
            GetChild<Toggle>("toggle (music)").onValueChanged.AddListener(value => Debug.Log($"music {(value ? "on" : "off")}"));
        }
    }
}
