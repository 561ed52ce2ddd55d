/*
 * Drives the in-game screen: loading caches the timer label and wires the hint, bomb and shuffle
 * buttons so a click raises the matching public delegate with that button. What each powerup does
 * is left to whoever subscribes to those delegates. OnTimerTick shows the time it is given as
 * minutes and seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LinkTwo.Core.UI
{
    public class LinkTwoGameView : LinkTwoUIView
    {
        private Text LabelTimer { get; set; }

        public delegate void LinkTwoGameViewButtonEvent(Button button);

        public LinkTwoGameViewButtonEvent OnPowerupButtonHintPress;
        public LinkTwoGameViewButtonEvent OnPowerupButtonBombPress;
        public LinkTwoGameViewButtonEvent OnPowerupButtonShufflePress;

        public override void OnViewLoaded(LinkTwoUIViewController controller)
        {
            LabelTimer = GetChild<Text>("label (timer)");
            this.GetChild<Button>("button (hint)").onClick.AddListener(()=> UIEvent_OnButtonHintPress());
            this.GetChild<Button>("button (bomb)").onClick.AddListener(()=> UIEvent_OnButtonBombPress());
            this.GetChild<Button>("button (shuffle)").onClick.AddListener(()=> UIEvent_OnButtonShufflePress());
        }

        public void OnTimerTick(float timer, float max)
        {
            // The cast binds before the division, so a timer of 125.7 becomes 125, giving 125 / 60
            // = 2 and 125 % 60 = 5, padded to "2:05".
            LabelTimer.text = $"{(int) timer / 60}:{(int) timer % 60:00}";
        }

        private void UIEvent_OnButtonHintPress()
        {
            // The button is looked up by name again at click time, so subscribers get the live
            // child under this view.
            OnPowerupButtonHintPress?.Invoke(GetChild<Button>("button (hint)"));
        }

        private void UIEvent_OnButtonBombPress()
        {
            OnPowerupButtonBombPress?.Invoke(GetChild<Button>("button (bomb)"));
        }

        private void UIEvent_OnButtonShufflePress()
        {
            OnPowerupButtonShufflePress?.Invoke(GetChild<Button>("button (shuffle)"));
        }
    }
}
