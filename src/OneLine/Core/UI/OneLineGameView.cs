/*
 * Hooks the undo, retry and hint buttons to their events, each raised with this view as argument
 * through the base class's null-checked broadcast. The lambdas read the event fields at click
 * time, so handlers subscribed after load still receive later clicks.
 */
using UnityEngine.UI;

namespace OneLine.Core.UI
{
    /// <summary>
    /// Game screen: turns the undo, retry and hint buttons into view events.
    /// </summary>
    public class OneLineGameView : OneLineUIView
    {
        public OneLineUIViewEvent<OneLineUIView> OnUndoButtonPress;
        public OneLineUIViewEvent<OneLineUIView> OnRetryButtonPress;
        public OneLineUIViewEvent<OneLineUIView> OnHintButtonPress;

        public override void OnViewLoaded(OneLineUIViewController controller)
        {
            base.OnViewLoaded(controller);

            GetChild<Button>("button (undo)").onClick.AddListener(() => BroadcastUIViewEvent(this, OnUndoButtonPress));
            GetChild<Button>("button (retry)").onClick.AddListener(() => BroadcastUIViewEvent(this, OnRetryButtonPress));
            GetChild<Button>("button (hint)").onClick.AddListener(() => BroadcastUIViewEvent(this, OnHintButtonPress));
        }
    }
}
