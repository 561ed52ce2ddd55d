/// <summary>
/// Two compile-time constants: a letters folder name and a debug-button flag.
/// </summary>
public static class BubblesConstantVariables
{
    public const string LettersFolder = "DataEnglish_Bubbles";
    public const bool DebugButtonsActive = true;
}
