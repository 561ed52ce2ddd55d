/// <summary>
/// Word search settings: the letters resource folder, the debug-button switch and the letter
/// spacing.
/// </summary>
public class WordSearchConstantVariables
{
	public const string LettersFolder = "DataEnglish_WordSearch";
	public const bool DebugButtonsActive = true;
	public const int LettersSpacingX  = 2;
	public const int LettersSpacingY  = 2;
}
