/// <summary>
/// Shared constants for the letter data folder, the snake speed multiplier and the spacing between
/// words.
/// </summary>
public class SnakeConstantVariables
{
    public const string LettersFolder = "DataEnglish_WordSnake";
    public const float SpeedMultiplier = 1;
    public const float WordsDistance = 3;
}
