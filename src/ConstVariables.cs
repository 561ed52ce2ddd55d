using UnityEngine;

/// <summary>
/// Values the picture-word pack game shares between its scenes. Lives are kept in PlayerPrefs
/// under "GlobleLifes", where TimeDisplay reads them back.
/// </summary>
public static class ConstVariables
{
    public static int CapOfLife = 5;

    /// <summary>The pack whose level the level scene plays.</summary>
    public static string SelectedChapterName = "INTRO";
    public static int TempVariableNumberOfLevels;

    /// <summary>Downloaded packs: &lt;Pack&gt;/Maps/&lt;n&gt;.txt and &lt;Pack&gt;/Words/&lt;n&gt;/ pictures.</summary>
    public static string PackStoragePath
    {
        get { return Application.persistentDataPath + "/Packs/"; }
    }

    public static bool IsDailyCalenderLevel;
    public static int DailyCalendarCurrentLevel = 1;

    public static int Lifes
    {
        get { return PlayerPrefs.GetInt("GlobleLifes", CapOfLife); }
        set
        {
            PlayerPrefs.SetInt("GlobleLifes", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>Adds lives up to CapOfLife.</summary>
    public static void AddLife(int Amount)
    {
        Lifes = Mathf.Min(Lifes + Amount, CapOfLife);
    }
}
