using System;
using UnityEngine;

/// <summary>
/// The daily calendar's month grid: one DayController cell a day of this month (the cells past the
/// month's end stay hidden). Back from a daily level, the tab switch's star animation puts the
/// star on today's cell.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public delegate void MonthChanged();
    public static event MonthChanged onMonthChanged;

    public DayController[] Days;

    void Awake()
    {
        TabController.startStarAnimation += PlayStar;
    }

    void OnDestroy()
    {
        TabController.startStarAnimation -= PlayStar;
    }

    void Start()
    {
        if (onMonthChanged != null)
        {
            onMonthChanged();
        }
        DailyLevelManager Manager = DailyLevelManager.instance;
        for (int i = 0; i < Days.Length && i < Manager.currentMonth.days.Count; i++)
        {
            Days[i].Prepare(Manager.currentMonth.days[i + 1]);
        }
    }

    void PlayStar()
    {
        ConstVariables.ShowStarAnimation = false;
        ConstVariables.IsDailyCalenderLevel = false;
        Days[DailyLevelManager.instance.now.Day - 1].SetStar();
    }
}
