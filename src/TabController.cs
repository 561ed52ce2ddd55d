/*
 * Runs a five-tab bottom bar, where SelectedTabIndex counts tabs 1 to 5 and the arrays use indexes
 * 0 to 4. Start lays out tab 3 as selected. TransferTab then moves the selection with linear
 * iTween.ValueTo tweens, which call the handler methods below by name with each interpolated
 * value. TransferingTab blocks new transfers until DesableTransferingTab runs on completion, and
 * that method starts follow-up actions for tabs 4 and 5. UpdateSelectedBackgroundFromScroll lets
 * outside scroll code move the highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabController : MonoBehaviour
{
    [SerializeField, HideInInspector]
    private HorizontalScrollSnap HorizontalScroller;
    public int SelectedTabIndex = 3;
    [HideInInspector]
    public RectTransform SelectedBackgroundRect;
    [HideInInspector]
    public RectTransform BackgroundRectParent;
    [SerializeField, HideInInspector]
    private RectTransform[] TabIconsRect;
    [SerializeField, HideInInspector]
    private LayoutElement[] TabsLayout;
    [SerializeField, HideInInspector]
    private Text[] TabNames;
    [SerializeField, HideInInspector]
    private Image[] TabNamesImage;
    [SerializeField]
    private Transform PanelHorizontalLayoutGroup;
    /// <summary>
    /// Fraction of canvas width added to the selected tab, e.g. 40 units on a 1000-wide canvas.
    /// </summary>
    float ExtraWidth = 0.04f;
    float SelectedTabIconScale = 1.4f;

    float CanvasWidth;
    int OldSelectedIndex;
    int NewSelectedIndex;
    bool TransferingTab;
    float[] PredefinedSelectedTabPositions;
    Vector3 LastLocalPosition;

    //EVENT TO CREATE STAR ANIMATION
    public delegate void CreateStarAnimation();
    public static event CreateStarAnimation startStarAnimation;

    #region Unity Callbacks
    void Awake()
    {
        // LanguageTexts.TabNames must have at least as many entries as TabNames.
        for (int i = 0; i < TabNames.Length; i++)
        {
            TabNames[i].text = LanguageTexts.TabNames[i];
        }
    }
    void Start()
    {
        // Forced to 3 whatever the inspector holds, so the middle tab (array index 2) starts
        // selected.
        SelectedTabIndex = 3;
        CanvasWidth = GetComponent<RectTransform>().rect.size.x;

        PredefinedSelectedTabPositions = new float[5];
        PredefinedSelectedTabPositions[0] = CanvasWidth * 0.12f;
        PredefinedSelectedTabPositions[1] = CanvasWidth * 0.31f;
        PredefinedSelectedTabPositions[2] = CanvasWidth * 0.5f;
        PredefinedSelectedTabPositions[3] = CanvasWidth * 0.69f;
        PredefinedSelectedTabPositions[4] = CanvasWidth * 0.88f;
        BackgroundRectParent.anchoredPosition = Vector2.zero;
        // The highlight moves along a strip covering 76% of the canvas width.
        BackgroundRectParent.sizeDelta = new Vector2(CanvasWidth * 0.76f, 60);
        TabsLayout[SelectedTabIndex - 1].preferredWidth = CanvasWidth * ExtraWidth;
        // Highlight width is 24% of the canvas, e.g. 240 units when the canvas is 1000 wide.
        SelectedBackgroundRect.sizeDelta = new Vector2(CanvasWidth * (ExtraWidth + 0.2f), GetComponent<RectTransform>().rect.size.y);

        // 0.5 puts the highlight at half the strip: a 1000 canvas gives a 760 strip and x = 380.
        UpdateSelectedBackgroundFromScroll(0.5f);


        TabIconsRect[SelectedTabIndex - 1].localScale = new Vector3(SelectedTabIconScale, SelectedTabIconScale, 1);
        TabIconsRect[SelectedTabIndex - 1].anchoredPosition = new Vector2(0, -10);
        TabNames[SelectedTabIndex - 1].color = Color.white;
        TabNamesImage[SelectedTabIndex - 1].color = Color.white;

        SaveLastPosition();
        // Tab 5 becomes clickable only once DailyCalenderUnlocked exists; otherwise its Gray
        // overlay and Button keep their scene state.
        if (PlayerPrefs.HasKey("DailyCalenderUnlocked"))
        {
            PanelHorizontalLayoutGroup.Find("Tab5/Gray").gameObject.SetActive(false);
            PanelHorizontalLayoutGroup.Find("Tab5").GetComponent<Button>().enabled = true;
        }
    }
    #endregion

    #region Class Functions
    public void OnTabClicked(int Index)
    {
        if (SelectedTabIndex == Index)
        {
            return;
        }

        TransferTab(Index, 0.2f);
        HorizontalScroller.SlideScroll(Index);
    }

    public void TransferTab(int Index, float Speed)
    {
        // Drops requests while tweens run, because the handlers rely on OldSelectedIndex and
        // NewSelectedIndex staying fixed.
        if (TransferingTab)
        {
            return;
        }

        if (SelectedTabIndex != Index)
        {
            TransferingTab = true;
            OldSelectedIndex = SelectedTabIndex - 1;
            NewSelectedIndex = Index - 1;
            // Index 3 is tab 4. Packs that were never animated are hidden here so
            // DesableTransferingTab can animate them in.
            if (NewSelectedIndex == 3)
            {
                if (!PlayerPrefs.HasKey("PackButtonsAnimated"))
                {
                    PackScreenGenerator.instance.HidePacks();
                }
            }

            // Each tween goes from one value to another over Speed seconds and calls the named
            // method on this object every update. Here the old tab's extra width shrinks to 0
            // while the new tab's grows.
            iTween.ValueTo(TabsLayout[OldSelectedIndex].gameObject, iTween.Hash("from", CanvasWidth * ExtraWidth, "to", 0,
                "time", Speed, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "OldSelectedTabChanges"));

            iTween.ValueTo(TabsLayout[NewSelectedIndex].gameObject, iTween.Hash("from", 0, "to", CanvasWidth * ExtraWidth,
                "time", Speed, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "NewSelectedTabChanges"));

            iTween.ValueTo(TabIconsRect[OldSelectedIndex].gameObject, iTween.Hash("from", SelectedTabIconScale, "to", 1,
                "time", Speed, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "OldSelectedIconScaleChanges"));

            iTween.ValueTo(TabIconsRect[NewSelectedIndex].gameObject, iTween.Hash("from", 1, "to", SelectedTabIconScale,
                "time", Speed, "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "NewSelectedIconScaleChanges"));

            iTween.ValueTo(TabNames[OldSelectedIndex].gameObject, iTween.Hash("from", 1, "to", 0, "time", Speed,
                "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "OldSelectedTextColorChanges"));

            iTween.ValueTo(TabNames[NewSelectedIndex].gameObject, iTween.Hash("from", 0, "to", 1, "time", Speed,
                "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "NewSelectedTextColorChanges"));

            iTween.ValueTo(TabNamesImage[OldSelectedIndex].gameObject, iTween.Hash("from", 1, "to", 0, "time", Speed,
                "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "OldSelectedTextImageColorChanges"));

            iTween.ValueTo(TabNamesImage[NewSelectedIndex].gameObject, iTween.Hash("from", 0, "to", 1, "time", Speed,
                "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "NewSelectedTextImageColorChanges"));

            // Icons sit at y = -10 when selected and -17 otherwise.
            iTween.ValueTo(TabIconsRect[OldSelectedIndex].gameObject, iTween.Hash("from", -10f, "to", -17, "time", Speed,
                "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "OldSelectedIconPositionChanges"));

            // All tweens share the same time and easing, so this single oncomplete runs as the
            // whole set finishes.
            iTween.ValueTo(TabIconsRect[NewSelectedIndex].gameObject, iTween.Hash("from", -17, "to", -10f, "time", Speed,
                "easetype", iTween.EaseType.linear, "onupdatetarget", gameObject, "onupdate", "NewSelectedIconPositionChanges", "oncompletetarget", gameObject, "oncomplete", "DesableTransferingTab"));


            // Updated at once, before the tweens end; the handlers use the stored indexes instead.
            SelectedTabIndex = Index;
        }
    }

    /// <summary>
    /// These handlers are found by the strings passed to iTween, so renaming one also requires
    /// changing its "onupdate" string.
    /// </summary>
    void OldSelectedTabChanges(float PreferredWidth)
    {
        TabsLayout[OldSelectedIndex].preferredWidth = PreferredWidth;
    }

    void NewSelectedTabChanges(float PreferredWidth)
    {
        TabsLayout[NewSelectedIndex].preferredWidth = PreferredWidth;
    }

    void OldSelectedIconScaleChanges(float Value)
    {
        TabIconsRect[OldSelectedIndex].localScale = new Vector3(Value, Value, 1);
    }
    void NewSelectedIconScaleChanges(float Value)
    {
        TabIconsRect[NewSelectedIndex].localScale = new Vector3(Value, Value, 1);
    }

    void OldSelectedIconPositionChanges(float Value)
    {
        TabIconsRect[OldSelectedIndex].anchoredPosition = new Vector2(0, Value);
    }
    void NewSelectedIconPositionChanges(float Value)
    {
        TabIconsRect[NewSelectedIndex].anchoredPosition = new Vector2(0, Value);
    }

    /// <summary>
    /// Fades only alpha, keeping the colour white: 1 is fully shown and 0 is hidden.
    /// </summary>
    void OldSelectedTextColorChanges(float Value)
    {
        TabNames[OldSelectedIndex].color = new Color(1, 1, 1, Value);
    }
    void OldSelectedTextImageColorChanges(float Value)
    {
        TabNamesImage[OldSelectedIndex].color = new Color(1, 1, 1, Value);
    }

    void NewSelectedTextColorChanges(float Value)
    {
        TabNames[NewSelectedIndex].color = new Color(1, 1, 1, Value);
    }
    void NewSelectedTextImageColorChanges(float Value)
    {
        TabNamesImage[NewSelectedIndex].color = new Color(1, 1, 1, Value);
    }

    void UpdateSelectedBackgroundRect(float Value)
    {
        SelectedBackgroundRect.anchoredPosition = new Vector2(Value, 0);
    }

    /// <summary>
    /// Tab 4 plays the pack intro on first visit. Otherwise it shows a pending first-daily popup,
    /// or locks the packs until IntroDone is set.
    /// </summary>
    void DesableTransferingTab()
    {
        TransferingTab = false;
        if (SelectedTabIndex == 4)
        {
            if (!PlayerPrefs.HasKey("PackButtonsAnimated"))
            {
                PackScreenGenerator.instance.AnimatePackButtons();
            }
            else
            {
                if (PlayerPrefs.HasKey("FirstDailyPackFinish"))
                {
                    // Deleted first, so the popup appears a single time.
                    PlayerPrefs.DeleteKey("FirstDailyPackFinish");
                    HomeScreenController.Instance.ShowFirstDailyFinish();
                }
                //FOR INTRO PACK GENERATOR
                else if(!PlayerPrefs.HasKey("IntroDone"))
                {
                    PackScreenGenerator.instance.LockPacks(0);
                }
            }
        }

        //PLAY STAR ANIMATION
        else if (SelectedTabIndex == 5 && ConstVariables.ShowStarAnimation)
        {
            // The event is null when nothing has subscribed.
            if (startStarAnimation != null)
                startStarAnimation();
        }
    }
    #endregion

    #region Public Variable Functions
    /// <summary>
    /// Value maps across the strip width, e.g. 0.25 on a 760-wide strip gives x = 190.
    /// </summary>
    public void UpdateSelectedBackgroundFromScroll(float Value)
    {
        SelectedBackgroundRect.anchoredPosition = new Vector2(BackgroundRectParent.sizeDelta.x * Value, 0);
    }

    public void SaveLastPosition()
    {
        LastLocalPosition = SelectedBackgroundRect.localPosition;
    }
    #endregion
}
