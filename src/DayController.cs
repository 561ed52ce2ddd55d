/*
 * A calendar day cell that shows a day number coloured as past, today or future against
 * DailyLevelManager.instance.now, swaps the number for a star sprite once stars are earned, and
 * tracks a selection highlight. On each month change ResetValues hides the cell, blocks its clicks
 * and strips its listeners. One of the Prepare overloads then fills it in, and only the Day
 * overload makes it clickable. A click stores the day in the manager, highlights this cell and
 * raises the static onDayChanged, so every other cell clears its own highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DayController : MonoBehaviour
{
    public Color pastColor;
    public Color nowColor;
    public Color futureColor;
    /// <summary>
    /// Indexed by star count minus one.
    /// </summary>
    public Sprite[] starSprites;

    public Text myText;
    public Button myButton;
    public CanvasGroup myCanvasGroup;
    public Image myImage;
    public Image starImage;

    private Day day;

    /// <summary>
    /// isExist is set only by Prepare(Day), so the handlers that read day check it first.
    /// </summary>
    private bool isExist, isSelected;
    /// <summary>
    /// Counts SetStar calls and picks the next sprite. ResetValues does not reset it.
    /// </summary>
    private int Counter;

    public delegate void DayChanged();
    /// <summary>
    /// Static, so one event is shared by every cell, and each cell subscribes in Awake.
    /// </summary>
    public static event DayChanged onDayChanged;

    void Awake()
    {
        onDayChanged += CheckWasSelected;

        CalendarController.onMonthChanged += ResetValues;

        HomeScreenController.onBackClicked += SetStars;
        HomeScreenController.onSetStarToAnimate += SetBackStar;

        // The cell starts hidden and unclickable until a Prepare call shows it.
        ResetValues();
    }

    void OnDestroy()
    {
        // Handlers are added in Awake and removed here, so a hidden cell keeps up with these
        // events.
        onDayChanged -= CheckWasSelected;

        CalendarController.onMonthChanged -= ResetValues;

        HomeScreenController.onBackClicked -= SetStars;
        HomeScreenController.onSetStarToAnimate -= SetBackStar;
    }

    void Start ()
    {
    }
	
	void Update ()
    {
		
	}

    public void DayChangedEvent()
    {
        if (onDayChanged != null)
            onDayChanged();
    }

    /// <summary>
    /// Fills a cell that has no Day data and adds no click listener. If now is the 15th of the
    /// shown month, 14 gets pastColor, 16 gets futureColor and 15 keeps the gray set by
    /// ResetValues. Days in later months also stay gray.
    /// </summary>
    public void Prepare(int dayNumber)
    {
        isExist = false;
        
        Year year = DailyLevelManager.instance.currentYear;
        Month month = DailyLevelManager.instance.currentMonth;
        myText.text = dayNumber.ToString();
        myCanvasGroup.blocksRaycasts = true;
        myCanvasGroup.alpha = 1f;

        if ((year.number < DailyLevelManager.instance.now.Year) 
            || (year.number == DailyLevelManager.instance.now.Year && month.number < DailyLevelManager.instance.now.Month) 
            || (year.number == DailyLevelManager.instance.now.Year && month.number == DailyLevelManager.instance.now.Month && dayNumber < DailyLevelManager.instance.now.Day))
        {
            SetPastColor();
        }
        else if ((year.number == DailyLevelManager.instance.now.Year) && (month.number == DailyLevelManager.instance.now.Month) && (dayNumber > DailyLevelManager.instance.now.Day))
        {
            SetFuturColor();
        }
    }

    public void Prepare(Day day)
    {
        this.day = day;
        isExist = true;
        Year year = DailyLevelManager.instance.currentYear;
        Month month = DailyLevelManager.instance.currentMonth;
        myText.text = day.number.ToString(); 
        myCanvasGroup.blocksRaycasts = true;
        myCanvasGroup.alpha = 1f;

        // ResetValues removes all listeners on each month change, which keeps them from piling up.
        myButton.onClick.AddListener(() => OnClick());

        if ((year.number == DailyLevelManager.instance.now.Year) 
            && (month.number == DailyLevelManager.instance.now.Month) 
            && (day.number == DailyLevelManager.instance.now.Day))
        {
            SetNowColor();
            // Today is selected automatically, which also raises onDayChanged.
            OnClick();
        }
        else if ((year.number < DailyLevelManager.instance.now.Year) 
            || (year.number == DailyLevelManager.instance.now.Year && month.number < DailyLevelManager.instance.now.Month) 
            || (year.number == DailyLevelManager.instance.now.Year && month.number == DailyLevelManager.instance.now.Month && day.number < DailyLevelManager.instance.now.Day))
        {
            SetPastColor();
        }

        // Runs after the colouring so that a star can hide the number.
        InitStars();
    }

    private void CheckWasSelected()
    {
        // Comparing with the manager's current day lets the cell that was just clicked keep its
        // highlight while all others clear theirs.
        if (isExist && day.number != DailyLevelManager.instance.currentDay.number && isSelected)
        {
            isSelected = false;
            myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        }
    }

    public void Highlight()
    {
        isSelected = true;
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 1);
    }

    public void SetPastColor()
    {
        myText.color = pastColor;
    }

    public void SetNowColor()
    {
        myText.color = nowColor;
    }

    public void SetFuturColor()
    {
        myText.color = futureColor;
    }

    public void OnClick()
    {
        DailyLevelManager.instance.SetCurrentDay(day.number);

        Highlight();
        DayChangedEvent();

    }

    private void ResetValues()
    {
        if (isSelected)
        {
            isSelected = false;
            myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        }

        myCanvasGroup.blocksRaycasts = false;
        myCanvasGroup.alpha = 0f;
        myButton.onClick.RemoveAllListeners();
        
        myText.color = Color.gray;
        // InitStars and SetStar set the text alpha to 0, so it is restored here.
        myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 1);
        starImage.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 0);
    }

    private void InitStars()
    {
        if ((day != null) && (day.totalStars != 0))
        {
            myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0);
            starImage.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 1);
            // With totalStars of 3 this shows starSprites[2], so the count must lie between 1 and
            // the array length.
            starImage.sprite = starSprites[day.totalStars - 1];
        }
    }

    /// <summary>
    /// On back, the current day's cell with stars goes back to showing its number in nowColor and
    /// hides its star image.
    /// </summary>
    private void SetStars()
    {
        if (isExist)
        {
            Day currDay = DailyLevelManager.instance.currentDay;
            if ((day != null) && (day.number == currDay.number) && (currDay.totalStars != 0))
            {
                SetNowColor();
                starImage.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 0);
            }
        }
    }

    private void SetBackStar()
    {
    }

    public void SetStar()
    {
        // Copies the star image's RGB but uses zero alpha, which hides the number.
        myText.color = new Color(starImage.color.r, starImage.color.g, starImage.color.b, 0);

        // The first call shows starSprites[0] and the second shows starSprites[1].
        Counter++;

        starImage.color = Color.white;
        starImage.sprite = starSprites[Counter-1];
    }
}
