/// <summary>The home screen's texts in the selected language (LanguageManager).</summary>
public static class LanguageTexts
{
    /// <summary>The packs that ship with the game (set by PackScreenGenerator).</summary>
    public static string[] PredefinedPacks;

    static bool English
    {
        get { return LanguageManager.instance == null || LanguageManager.instance.SelectedLanguage == Language.English; }
    }

    public static string[] TabNames
    {
        get { return English ? new[] { "STORE", "BOOSTERS", "HOME", "PACKS", "DAILY" } : new[] { "स्टोर", "बूस्टर", "होम", "पैक", "दैनिक" }; }
    }

    public static string[] PanelDailyReward_Panel_BaseContainer_User_Base_Text
    {
        get { return Days(English ? "DAY " : "दिन "); }
    }

    /// <summary>Labels the GetLanguageText components show by index: play, settings, daily challenge.</summary>
    public static string[] StringArrayBasedOnLanguage
    {
        get { return English ? new[] { "PLAY", "SETTINGS", "DAILY CHALLENGE" } : new[] { "खेलें", "सेटिंग्स", "दैनिक चुनौती" }; }
    }

    static string[] Days(string Prefix)
    {
        string[] Names = new string[7];
        for (int i = 0; i < 7; i++)
        {
            Names[i] = Prefix + (i + 1);
        }
        return Names;
    }
}
