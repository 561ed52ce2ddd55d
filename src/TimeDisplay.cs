/*
 * Refills lives over real time and exposes the time left until the next life. In Awake, the first
 * instance is kept across scenes, pending notifications are cancelled, and after one second the
 * daily reward opens once per calendar day if IntroDone exists. Start reads the life cap and the
 * refill interval from ConstVariables and restores the refill clock. Update then adds a life for
 * each whole interval since lostLifeTimeStamp and writes either the countdown or FULL into the
 * static NewLifeTime. Pausing saves the clock and schedules a notification for full lives, and
 * resuming cancels it.
 */
using BE;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeDisplay : MonoBehaviour
{
    public UISGDailyReward DailyReward;

    /// <summary>
    /// A two-minute default that Start replaces with the configured interval.
    /// </summary>
    private static TimeSpan newLifeInterval = new TimeSpan(0, 2, 0);
    public static string NewLifeTime = string.Empty;
    public DateTime lostLifeTimeStamp;

    private int amountOfIntervalsPassed;
    private int MAX_LIVES = 3;
    static bool created = false;
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
        CancelNotifications();

        StartCoroutine(CheckForWheel());
    }
    void Start()
    {
        MAX_LIVES = ConstVariables.CapOfLife;
        newLifeInterval = new TimeSpan((int)ConstVariables.TotalTimeForRestLifeHours, (int)ConstVariables.TotalTimeForRestLifeMin, (int)ConstVariables.TotalTimeForRestLifeSec);
        if (!PlayerPrefs.HasKey("GlobleLifes"))
        {
            PlayerPrefs.SetInt("GlobleLifes", ConstVariables.CapOfLife);
            PlayerPrefs.Save();
        }
        if (!PlayerPrefs.HasKey("WheelDate"))
        {
            // Seeds WheelDate 3 days and 8 hours before today, so the first IsToday check is
            // false. CheckForWheel waits one second, so this seed exists before it is parsed.
            PlayerPrefs.SetString("WheelDate", System.DateTime.Today.Subtract(new System.TimeSpan(1, 56, 0, 0)).ToString());
            PlayerPrefs.Save();
        }
        ConstVariables.Lifes = PlayerPrefs.GetInt("GlobleLifes");
        if (ConstVariables.Lifes < MAX_LIVES)
        {
            // Restarts the refill clock from the timestamp saved on pause. If that key was never
            // saved, the clock starts now.
            lostLifeTimeStamp = System.DateTime.Parse(PlayerPrefs.GetString("DateOfExit", System.DateTime.Now.ToString()));
        }
    }
    void OnHideUnity(bool isGameShown)
    {
        print(isGameShown);
    }
    IEnumerator CheckForWheel()
    {
        yield return new WaitForSeconds(1);
        if ((!IsToday()) && (PlayerPrefs.HasKey("IntroDone")))
        {
            HomeScreenController.Instance.ShowDailyReward();
            PPKeys.SaveString("WheelDate", System.DateTime.Today.ToString());
        }
    }
    bool IsToday()
    {
        // Compares only the calendar date; both ToString and Parse use the current culture.
        System.DateTime SavedDate = System.DateTime.Parse(PlayerPrefs.GetString("WheelDate"));
        System.DateTime CurrentDate = System.DateTime.Today;
        if (SavedDate.Year == CurrentDate.Year && SavedDate.Month == CurrentDate.Month && SavedDate.Day == CurrentDate.Day)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    void Update()
    {
        if (ConstVariables.Lifes < MAX_LIVES)
        {

            System.TimeSpan countdown = (System.DateTime.Now - lostLifeTimeStamp);
            try
            {
                // Example: with a 120 s interval and 250 s elapsed, Floor gives 2, so two lives
                // are added and the stamp moves 240 s forward, leaving 10 s counted toward the
                // next life.
                double timeIntervalsPassedInDouble = System.Math.Floor(countdown.TotalSeconds / newLifeInterval.TotalSeconds);
                if (timeIntervalsPassedInDouble > 0)
                {
                    amountOfIntervalsPassed = (int)timeIntervalsPassedInDouble;

                    ConstVariables.AddLife(amountOfIntervalsPassed);
                    for (int i = 0; i < amountOfIntervalsPassed; i++)
                    {
                        // Subtracting a negated interval moves the stamp forward by one interval.
                        lostLifeTimeStamp = lostLifeTimeStamp.Subtract(-newLifeInterval);
                    }
                    countdown = (System.DateTime.Now - lostLifeTimeStamp);
                }
            }
            catch (System.OverflowException)
            {
                // If this calculation raises an OverflowException, lives are set straight to the
                // cap.
                ConstVariables.Lifes = MAX_LIVES;
            }
            // This is the time left until the next life; hours are shown only when the configured
            // interval has an hour part.
            System.TimeSpan differenceToUpdatedTime = newLifeInterval - countdown;

            if (ConstVariables.TotalTimeForRestLifeHours > 0)
            {
                NewLifeTime = string.Empty + System.String.Format("{0:00} : {1:00} : {2:00}", differenceToUpdatedTime.Hours, differenceToUpdatedTime.Minutes, differenceToUpdatedTime.Seconds);
            }
            else
            {
                NewLifeTime = string.Empty + System.String.Format("{0:00} : {1:00}", differenceToUpdatedTime.Minutes, differenceToUpdatedTime.Seconds);
            }
        }
        else
        {
            NewLifeTime = "FULL";
        }

    }


    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            CreateNotification();
        }
        else
        {
            CancelNotifications();
        }
    }

    void CancelNotifications()
    {
        SimpleNotification.instance.CancelNotifications();
    }

    void CreateNotification()
    {
        if (ConstVariables.Lifes < MAX_LIVES)
        {
            // Start reads this back as DateOfExit to resume the clock after a restart.
            PlayerPrefs.SetString("DateOfExit", lostLifeTimeStamp.ToString());
            PlayerPrefs.Save();
            TimeSpan countdown = (System.DateTime.Now - lostLifeTimeStamp);
            System.TimeSpan differenceToUpdatedTime = newLifeInterval - countdown;

            double _Seconds = differenceToUpdatedTime.TotalSeconds;
            int LifeStatus = 1;
            // Adds one more interval for each further missing life, so the notification fires when
            // lives reach the cap. For example, 1 of 3 lives with 30 s left gives 30 s plus one
            // interval.
            while (ConstVariables.Lifes + LifeStatus < MAX_LIVES)
            {
                LifeStatus += 1;
                _Seconds += newLifeInterval.TotalSeconds;
            }
            SimpleNotification.instance.CreateNotification(_Seconds);
        }
    }
}
