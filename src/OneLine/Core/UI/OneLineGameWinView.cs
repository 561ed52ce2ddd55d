using UnityEngine.UI;

namespace OneLine.Core.UI
{
    /// <summary>
    /// Shown when a shape is complete; next launches the following level.
    /// </summary>
    public class OneLineGameWinView : OneLineUIView
    {
        public OneLineUIViewEvent<OneLineUIView> OnLaunchNextButtonPress;

        public override void OnViewLoaded(OneLineUIViewController controller)
        {
            base.OnViewLoaded(controller);

            GetChild<Button>("button (next)").onClick.AddListener(() => BroadcastUIViewEvent(this, OnLaunchNextButtonPress));
        }
    }
}
