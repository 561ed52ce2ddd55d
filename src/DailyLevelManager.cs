using System;
using UnityEngine;

/// <summary>
/// The daily calendar's model: this month's days with the ones played to the end, the day picked
/// in the calendar, and the number of the next daily level (folder Daily/&lt;n&gt; of the unzipped
/// archive). A finished day is kept in PlayerPrefs as "DailyDone_&lt;year&gt;_&lt;month&gt;_&lt;day&gt;"
/// and the next level number as "DailyLevelNumber".
/// </summary>
public class DailyLevelManager : MonoBehaviour
{
    public static DailyLevelManager instance;

    public DateTime now;
    public Year currentYear;
    public Month currentMonth;
    public Day currentDay;

    void Awake()
    {
        instance = this;
        now = DateTime.Now;
        currentYear = new Year(0, now.Year);
        currentMonth = new Month(now.Month - 1, now.Month);
        currentYear.months[now.Month] = currentMonth;
        for (int i = 1; i <= DateTime.DaysInMonth(now.Year, now.Month); i++)
        {
            Day D = new Day(i - 1, i);
            D.isCompleted = D.isPlayed = PlayerPrefs.HasKey(DoneKey(new DateTime(now.Year, now.Month, i)));
            D.totalStars = D.lastCompletedLevel = D.isCompleted ? 1 : 0;
            currentMonth.days[i] = D;
        }
        currentDay = currentMonth.days[now.Day];
    }

    public void SetCurrentDay(int DayNumber)
    {
        currentDay = currentMonth.days[DayNumber];
    }

    public int LevelNumberCounterForBackground()
    {
        return LevelNumber;
    }

    public static int LevelNumber
    {
        get { return PlayerPrefs.GetInt("DailyLevelNumber", 1); }
    }

    /// <summary>Today's level was played to the end: the day gets its star and the next level is due.</summary>
    public static void CompleteToday()
    {
        PlayerPrefs.SetInt(DoneKey(DateTime.Today), 1);
        PlayerPrefs.SetInt("DailyLevelNumber", LevelNumber + 1);
        PlayerPrefs.Save();
    }

    static string DoneKey(DateTime Date)
    {
        return string.Format("DailyDone_{0}_{1}_{2}", Date.Year, Date.Month, Date.Day);
    }
}
