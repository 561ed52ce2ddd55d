namespace OneLine.Core.UI
{
    /// <summary>
    /// view controller of the game views (game, win)
    /// </summary>
    public class OneLineGameViewController : OneLineUIViewController
    {
    }
}
