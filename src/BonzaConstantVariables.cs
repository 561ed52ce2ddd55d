/// <summary>
/// Compile-time settings: letter asset folder, debug toggle, letter size, and limits on block
/// width, height and count.
/// </summary>
public class BonzaConstantVariables
{
    public const string LettersFolder = "DataEnglishWhite"; 
    public const bool DebugButtonsActive = true;

    public const float LetterSize = 0.2f;
    public const int MaxBlockWidth = 3;
    public const int MaxBlockHeight = 2;
    public const int MaxBlockAmount = 5;
}
