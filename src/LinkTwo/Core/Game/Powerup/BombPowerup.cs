namespace LinkTwo.Core.Game
{
    /// <summary>
    /// Removes the tile set as Cell (the next one clicked).
    /// </summary>
    public class BombPowerup : LinkTwoPowerup
    {
        public LinkTwoCell Cell { get; set; }

        public override void Perform()
        {
            Game.Grid.RemoveCell(Cell);
            OnComplete();
        }
    }
}
