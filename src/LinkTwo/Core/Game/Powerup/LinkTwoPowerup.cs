namespace LinkTwo.Core.Game
{
    /// <summary>
    /// A one-shot helper action. Init is called with the game before Perform; Perform raises
    /// OnPowerupComplete when done.
    /// </summary>
    public abstract class LinkTwoPowerup
    {
        public delegate void LinkTwoPowerupEvent(LinkTwoPowerup powerup);

        public LinkTwoPowerupEvent OnPowerupComplete;

        protected LinkTwoGameModeMain Game { get; private set; }

        public virtual void Init(LinkTwoGameModeMain game)
        {
            Game = game;
        }

        public abstract void Perform();

        protected void OnComplete()
        {
            OnPowerupComplete?.Invoke(this);
        }
    }
}
