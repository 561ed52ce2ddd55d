/*
 * Runs the daily-level calendar panel: it keeps the Play button's enabled state in step with the
 * selected day and the lives count, and it plays a lock-opening animation and a short popup.
 * Calendar, day and back-button events reach it through static events hooked in Awake. It reads
 * the selected year, month and day from DailyLevelManager. Tween and timer steps call methods of
 * this component by name, so each stage starts the next.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

[Serializable]
public class Day
{
    public int index;
    public int number;
    public int totalStars;
    public bool isCompleted;
    public bool isPlayed;
    public int lastCompletedLevel;

    public Day() { }
    public Day(int index,int number)
    {
        this.index = index;
        this.number = number;
    }
}

[Serializable]
public class Month
{
    public int index;
    public int number;
    public int totalStars;
    public int achievedMedals;
    /// <summary>
    /// Days of this month keyed by an int; the dictionary starts empty, so a new Month can be
    /// filled without a null check.
    /// </summary>
    public Dictionary<int, Day> days = new Dictionary<int, Day>();

    public Month() { }
    public Month(int index, int number)
    {
        this.index = index;
        this.number = number;
    }
}

[Serializable]
public class Year
{
    public int index;
    public int number;
    public Dictionary<int, Month> months = new Dictionary<int, Month>();

    public Year() { }
    public Year(int index, int number)
    {
        this.index = index;
        this.number = number;
    }
}

public class DailyLevelPanelController : MonoBehaviour
{
    public delegate void PlayClicked();
    public static event PlayClicked onPlayClicked;

    public Button playButton;

    [SerializeField]
    GameObject PanelUnlock;

    [SerializeField]
    RectTransform Lock;

    [SerializeField]
    RectTransform LockTop;

    [SerializeField]
    ParticleSystem StarParticles;

    [SerializeField]
    GameObject GrayLock;

    VisibilityController myVisibilityController;

    void Awake()
    {
        // Changing month disables Play at once; a later day change re-evaluates it through
        // CheckPlayInteraction.
        CalendarController.onMonthChanged += DisablePlayInteraction;
        DayController.onDayChanged += CheckPlayInteraction;
        LevelPanelController.onBackClicked += Show;

        PanelUnlock.SetActive(false);

        // Show and OnClickClose use this, so the panel must carry a VisibilityController.
        myVisibilityController = GetComponent<VisibilityController>();
    }

    /// <summary>
    /// Subscriptions are made in Awake and removed here, so a hidden panel keeps up with these
    /// events.
    /// </summary>
    void OnDestroy()
    {
        CalendarController.onMonthChanged -= DisablePlayInteraction;
        DayController.onDayChanged -= CheckPlayInteraction;
        LevelPanelController.onBackClicked -= Show;
    }

    void Start()
    {
        // Invoke calls CheckPlayInteraction by name 0.1 s after Start, so renaming that method
        // would silently skip this first check.
        Invoke("CheckPlayInteraction", 0.1f);
    }

    void Update()
    {

    }

    void PlayClickedEvent()
    {
        if (onPlayClicked != null)
        {
            onPlayClicked();
        }
    }

    public void CheckPlayInteraction()
    {
        // Play starts disabled and is enabled only when the selected day is today's date by year,
        // month and day, is not completed, and at least one life remains. For example, with today
        // 14 March and 3 lives, an unfinished day 14 of March enables Play, while day 13 or 0
        // lives keeps it off.
        playButton.interactable = false;

        Day d = DailyLevelManager.instance.currentDay;
        if (!d.isCompleted && DailyLevelManager.instance.currentYear.number == DailyLevelManager.instance.now.Year && DailyLevelManager.instance.currentMonth.number == DailyLevelManager.instance.now.Month && d.number == DailyLevelManager.instance.now.Day && ConstVariables.Lifes > 0)
        {
            playButton.interactable = true;
        }
    }

    void DisablePlayInteraction()
    {
        playButton.interactable = false;
    }

    void Show()
    {
        myVisibilityController.StartShowing();
        // Only the no-lives case is handled here; otherwise the button keeps the state the last
        // check left.
        if (ConstVariables.Lifes <= 0)
        {
            DisablePlayInteraction();
        }
    }

    public void OnClickClose()
    {
        myVisibilityController.StartHiding();
    }

    public void OnClickPlay()
    {
        HomeScreenController.Instance.ButtonPlayOnDailyCalendar();
    }

    public void StartUnlockAnimation()
    {
        PanelUnlock.SetActive(true);

        // Both tweens start after a 1 s delay. This one reports values to UpdateScale and, when it
        // completes at about 1.5 s, calls EndScale by name to begin the drop and fade.
        iTween.ValueTo
     (
         Lock.gameObject,
         iTween.Hash
         (
             "from", 1,
             "to", 1,
             "time", 0.5f,
             "delay", 1f,
             "easetype", iTween.EaseType.easeInOutBack,
             "onupdatetarget", gameObject,
             "onupdate", "UpdateScale",
             "oncompletetarget", gameObject,
             "oncomplete", "EndScale"
         )
     );

        // Turns the lock top from 0 to 30 degrees about z over the same window as the scale tween.
        iTween.ValueTo
 (
     LockTop.gameObject,
     iTween.Hash
     (
         "from", 0,
         "to", 30,
         "time", 0.5f,
         "delay", 1f,
         "easetype", iTween.EaseType.linear,
         "onupdatetarget", gameObject,
         "onupdate", "UpdateRotation"
     )
 );

        // Stars burst at 1.1 s, shortly after both tweens have begun.
        Invoke("EmitStars", 1.1f);
    }

    void EmitStars()
    {
        StarParticles.Emit(25);
    }

    void UpdateScale(float Value)
    {
        Lock.localScale = new Vector3(Value, Value, 1);
    }

    void UpdateRotation(float Value)
    {
        LockTop.eulerAngles = new Vector3(0, 0, Value);
    }

    void EndScale()
    {
        // Slides the lock from its current position to y = -400 over 1 s after a 0.3 s delay, so
        // the slide ends about 1.3 s after EndScale.
        iTween.ValueTo
        (
            Lock.gameObject,
            iTween.Hash
            (
                "from", Lock.anchoredPosition,
                "to", new Vector2(0, -400),
                "time", 1f,
                "delay", 0.3f,
                "easetype", iTween.EaseType.easeInBack,
                "onupdatetarget", gameObject,
                "onupdate", "UpdatePosition"
            )
        );

        // Fades the unlock panel from 1.2 s to 1.5 s, so the fade ends after the slide, and its
        // completion calls HideLock. UpdateAlpha needs a CanvasGroup on PanelUnlock.
        iTween.ValueTo
        (
            PanelUnlock.gameObject,
            iTween.Hash
            (
                "from", 1,
                "to", 0,
                "time", 0.3f,
                "delay", 1.2f,
                "easetype", iTween.EaseType.linear,
                "onupdatetarget", gameObject,
                "onupdate", "UpdateAlpha",
                "oncompletetarget", gameObject,
                "oncomplete", "HideLock"
            )
        );
    }

    void UpdatePosition (Vector2 Value)
    {
        Lock.anchoredPosition = Value;
    }
    void UpdateAlpha(float Value)
    {
        PanelUnlock.GetComponent<CanvasGroup>().alpha = Value;
    }

    void HideLock()
    {
        PanelUnlock.SetActive(false);
        GrayLock.SetActive(false);
        // The gray lock's parent must have a Button, which is enabled once the lock is hidden.
        GrayLock.transform.parent.GetComponent<Button>().enabled = true;
    }

    public void ShowPopup()
    {
        // Dialog is found by child name at each step. It grows to full size over 0.5 s and stays
        // until 2 s, when WaitAndHide shrinks it.
        transform.Find("Dialog").gameObject.SetActive(true);
        iTween.ScaleTo(transform.Find("Dialog").gameObject, Vector3.one, 0.5f);

        Invoke("WaitAndHide", 2f);
    }

    void WaitAndHide()
    {
        iTween.ScaleTo(transform.Find("Dialog").gameObject, Vector3.zero, 0.5f);
        // This delay matches the 0.5 s shrink, so the pack screen switch comes after the dialog
        // has closed, 2.5 s after ShowPopup.
        Invoke("GoBackToPackScreen", 0.5f);
    }

    void GoBackToPackScreen()
    {
        HomeScreenController.Instance.PanelPack.Find("PanelDailyPop").gameObject.SetActive(false);
        // Stores FirstDailyPackFinish as 1 before switching to tab 4 and calling LockPacks(1) on
        // the pack screen.
        PPKeys.SaveInt("FirstDailyPackFinish", 1);
        FindObjectOfType<TabController>().OnTabClicked(4);
        PackScreenGenerator.instance.LockPacks(1);
    }
}
