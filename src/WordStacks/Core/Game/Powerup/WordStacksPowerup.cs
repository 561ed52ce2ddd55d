/*
 * Base type for powerups. The game mode calls Init with itself before it calls Perform, and
 * subclasses can raise OnPowerupComplete through OnComplete. Broadcasts use a null-conditional
 * invoke, so raising an event that has no subscribers does nothing.
 */
namespace WordStacks.Core.Game.Powerup
{
    public abstract class WordStacksPowerup
    {
        public delegate void WordStacksPowerupEvent(WordStacksPowerup powerup);

        public delegate void WordStacksPowerupEvent<T>(WordStacksPowerup powerup, T value);

        public WordStacksPowerupEvent OnPowerupComplete;

        public abstract void Perform();
        
        public virtual void Init(WordStacksGameModeMain game)
        {
        }

        protected virtual void OnComplete()
        {
            BroadcasePowerupEvent(OnPowerupComplete);
        }

        protected void BroadcasePowerupEvent(WordStacksPowerupEvent evnt)
        {
            evnt?.Invoke(this);
        }
        
        protected void BroadcasePowerupEvent<T>(WordStacksPowerupEvent<T> evnt, T value)
        {
            evnt?.Invoke(this, value);
        }
    }
}
