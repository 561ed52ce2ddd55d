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
    public static int SelectedChapterNumberOfLevels;

    /// <summary>A life comes back every TotalTimeForRestLife hours, minutes and seconds.</summary>
    public static float TotalTimeForRestLifeHours = 0;
    public static float TotalTimeForRestLifeMin = 20;
    public static float TotalTimeForRestLifeSec = 0;

    /// <summary>Coins of the store's coin packs 1 to 5 (the same values as SDKIDs') and their prices.</summary>
    public static int[] IAPReturnCoins { get { return SDKIDs.IAPReturnCoins; } }
    public static string[] IAPValues = { "$0.99", "$1.99", "$3.99", "$7.99", "$19.99" };

    /// <summary>Coins of the daily reward on days 1 to 7 (day 7 and later give the last).</summary>
    public static int[] FreeDailyRewardCoins = { 25, 50, 75, 100, 125, 150, 200 };
    /// <summary>Coins for the 1st to 7th friend who starts playing from a shared link.</summary>
    public static int[] FreeCoinsByNumberOfUsers = { 50, 100, 150, 200, 250, 300, 500 };
    public static int ColorCodeForCoinsPopup_R = 255;
    public static int ColorCodeForCoinsPopup_G = 193;
    public static int ColorCodeForCoinsPopup_B = 7;

    /// <summary>Downloaded packs: &lt;Pack&gt;/Maps/&lt;n&gt;.txt and &lt;Pack&gt;/Words/&lt;n&gt;/ pictures (the same folder as SDKIDs').</summary>
    public static string PackStoragePath { get { return SDKIDs.PackStoragePath; } }
    public static string PackDataJSONDir { get { return Application.persistentDataPath + "/PackData"; } }
    public static string PackDataJSONPath { get { return PackDataJSONDir + "/PackJSON.txt"; } }
    public static string PackDataIconFileDir { get { return Application.persistentDataPath + "/PackData/Icons"; } }
    public static string PackDataIconFilePath { get { return SDKIDs.PackDataIconFilePath; } }
    public static string PackDataTitleFileDir { get { return Application.persistentDataPath + "/PackData/Titles"; } }

    /// <summary>The CHRISTMAS pack is hidden after this day.</summary>
    public static System.DateTime ChristmasPackLastDate = new System.DateTime(2018, 12, 31);

    /// <summary>Set when the INTRO pack was just finished, so home shows the unlocking.</summary>
    public static bool IsIntroPackFinished;
    /// <summary>Set on the way back from a daily level, so the calendar plays its star.</summary>
    public static bool ShowStarAnimation;
    public static bool UseGeniusChest = true;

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
