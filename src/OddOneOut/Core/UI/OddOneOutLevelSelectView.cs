/*
 * View for level selection that adds nothing to the base view's loading behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using OddOneOut.Data;
using OddOneOut.Services;
using OddOneOut.Core.Game;
using UnityEngine.SceneManagement;

namespace OddOneOut.Core.UI
{
    public class OddOneOutLevelSelectView : OddOneOutUIView
    {
        public override void OnViewLoaded(OddOneOutUIViewController controller)
        {
            base.OnViewLoaded(controller);
        }
    }
}
