using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs a level of the picture-word pack game: loads the level's words, shows the selected word's
/// boxes and its letters on the hexagon, takes the letter drag, checks the spelled word and moves
/// on to the next word, the next level of the pack or back home.
/// A level file has one word a line: NAME|file|LETTERS|hints|#backcolour|boss, where hints are
/// 1-based letter positions shown from the start (comma separated, may be empty) and boss is 1 or
/// 0. Lines that are empty or start with '#' are skipped.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController obj;
    /// <summary>A map file picked in the map list; when set it is played instead of the pack.</summary>
    public static string MapPath;

    public Line LRController;
    public Hexagon SelectedHexagon;
    public Hint HintController;
    public LivesManager LevelLives;
    public FallWord PF_FallWord;
    public Transform WordsParent;
    public GameObject GameOverScreen;
    public GameObject GameCompletedScreen;
    public GameObject WarningPop;
    public Button UncoverHexagonButton;
    public float PolygonRotationSpeed;

    public List<FallWord> WordsInLevel = new List<FallWord>();
    public FallWord SelectedFallWord;
    public bool BossLevel;
    public bool IsGameOver;
    public bool IsTapTut;
    public int Score;

    private List<Letter> SpelledLetters = new List<Letter>();
    private List<HoverOverImage> SelectedImages = new List<HoverOverImage>();
    private List<FallWord> SolvedWords = new List<FallWord>();
    private bool IsDragging;
    private bool DemoDrag; // a drag the tutorial hand makes, not the player
    private bool UsedHelp; // a wrong word or a hint loses the genius star
    private int LevelNumber;
    private Transform Canvas;

    void Awake()
    {
        obj = this;
    }

    void Start()
    {
        Canvas = GameObject.Find("Canvas").transform;
        string PictureFolder;
        List<Word> Words = ParseLevel(ReadLevelText(out PictureFolder), PictureFolder);
        BossLevel = Words.Count > 1 || Words.Exists(w => w.BossImage);
        foreach (Word W in Words)
        {
            FallWord FW = Instantiate(PF_FallWord.gameObject, WordsParent).GetComponent<FallWord>();
            FW.SetUp(W, BossLevel);
            FW.gameObject.SetActive(false);
            WordsInLevel.Add(FW);
        }
        SelectWord(WordsInLevel[0]);

        if (BossLevel && !PlayerPrefs.HasKey("BossTutorialShown"))
        {
            Transform Panel = OpenTutorial("PanelTutBossLevel", "This is a *Boss level*. Form multiple words to clear the Boss Pic!");
            WordsInLevel[0].NextButton.transform.SetParent(Panel);
            WordsInLevel[0].PreviousButton.transform.SetParent(Panel);
            SelectedHexagon.transform.SetParent(Panel);
        }
        else if (SelectedFallWord.Word.Letters.Count > SelectedFallWord.Word.NameLength && !PlayerPrefs.HasKey("IncorrectLetters"))
        {
            Transform Panel = OpenTutorial("PanelTutIncorrectLettres", "Number of boxes is equal to word length. The circle can have *more letters*.");
            Canvas.Find("Keyboard/HintWord").SetParent(Panel);
        }
    }

    /// <summary>Opens a tutorial panel over the paused level; what it shows is moved in after.</summary>
    Transform OpenTutorial(string Name, string Text)
    {
        Transform Panel = Canvas.Find(Name);
        IsGameOver = true;
        Panel.gameObject.SetActive(true);
        Panel.GetComponent<TutorialScreen>().AnimatePopupText(Text);
        return Panel;
    }

    /// <summary>
    /// The level text: the map list's file, today's daily level, or the pack's current level from
    /// Resources or, for a downloaded pack, from its storage folder.
    /// </summary>
    string ReadLevelText(out string PictureFolder)
    {
        PictureFolder = null;
        if (!string.IsNullOrEmpty(MapPath))
        {
            return File.ReadAllText(MapPath);
        }
        if (ConstVariables.IsDailyCalenderLevel)
        {
            PictureFolder = Application.persistentDataPath + "/Daily/" + DailyLevelManager.LevelNumber;
            return File.ReadAllText(Directory.GetFiles(PictureFolder, "*.txt")[0]);
        }
        string Pack = ConstVariables.SelectedChapterName;
        LevelNumber = PlayerPrefs.GetInt(Pack + "CurrentLevel", 1);
        TextAsset Map = Resources.Load<TextAsset>("Maps/" + Pack + "/" + LevelNumber);
        if (Map != null)
        {
            return Map.text;
        }
        PictureFolder = ConstVariables.PackStoragePath + Pack + "/Words/" + LevelNumber;
        return File.ReadAllText(ConstVariables.PackStoragePath + Pack + "/Maps/" + LevelNumber + ".txt");
    }

    public static List<Word> ParseLevel(string LevelText, string PictureFolder)
    {
        List<Word> Words = new List<Word>();
        foreach (string Raw in LevelText.Split('\n'))
        {
            string Line = Raw.Trim();
            if (Line.Length == 0 || Line.StartsWith("#"))
            {
                continue;
            }
            string[] Field = Line.Split('|');
            string Name = Field[0].Trim().ToUpper();
            string FileName = Field[1].Trim();
            List<Letter> Letters = Field[2].Trim().ToUpper().Select(c => new Letter(c.ToString())).ToList();
            int[] Hints = Field[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(h => int.Parse(h.Trim())).ToArray();
            Words.Add(new Word(Name, FileName, Name.Length, Letters, Hints, LoadPicture(FileName, PictureFolder), Field[4].Trim(), Line, Field[5].Trim() == "1"));
        }
        return Words;
    }

    static Sprite LoadPicture(string FileName, string PictureFolder)
    {
        string FilePath = PictureFolder + "/" + FileName + ".png";
        if (PictureFolder != null && File.Exists(FilePath))
        {
            Texture2D Texture = new Texture2D(2, 2);
            Texture.LoadImage(File.ReadAllBytes(FilePath));
            Sprite Picture = Sprite.Create(Texture, new Rect(0, 0, Texture.width, Texture.height), new Vector2(0.5f, 0.5f));
            Picture.name = FileName;
            return Picture;
        }
        return Resources.Load<Sprite>("Pictures/" + FileName);
    }

    void SelectWord(FallWord FW)
    {
        if (SelectedFallWord != null)
        {
            SelectedFallWord.gameObject.SetActive(false);
        }
        SelectedFallWord = FW;
        FW.gameObject.SetActive(true);
        HintController.ShowHint(FW.Word.NameLength);
        HintController.ShowLetterOnSprite(SolvedWords.Contains(FW) ? NameLetters(FW.Word) : FW.Word.DefaultHint);
        SelectedHexagon.SetUp(FW.Word.Letters, FW);
    }

    static string[] NameLetters(Word W)
    {
        return W.Name.Select(c => c.ToString()).ToArray();
    }

    /// <summary>
    /// Steps a boss level to its next (1) or previous (-1) word not yet solved. Once the boss
    /// tutorial has pointed at the next button, this ends it and puts its borrowed parts back.
    /// </summary>
    public void SwitchWord(int Step)
    {
        Transform Panel = Canvas.Find("PanelTutBossLevel");
        if (Panel.gameObject.activeSelf && Panel.Find("ButtonSkip/Text").GetComponent<Text>().text == "SKIP")
        {
            Panel.GetComponent<TutorialScreen>().ButtonSkip();
            Panel.GetComponent<TutorialScreen>().EndBossLevelTut();
        }
        int Index = WordsInLevel.IndexOf(SelectedFallWord);
        for (int i = 1; i < WordsInLevel.Count; i++)
        {
            FallWord Next = WordsInLevel[((Index + Step * i) % WordsInLevel.Count + WordsInLevel.Count) % WordsInLevel.Count];
            if (!SolvedWords.Contains(Next))
            {
                SelectWord(Next);
                return;
            }
        }
    }

    public void INPUT_NextWord()
    {
        SelectedFallWord.OnNextButtonClicked();
    }

    #region Drag

    public void BeginDrag(Letter letter, Vector3 Position, HoverOverImage Image)
    {
        ClearSelection();
        IsDragging = true;
        DemoDrag = false;
        SpelledLetters.Add(letter);
        SelectedImages.Add(Image);
        // Point i is the i-th letter; the point after the last letter follows the finger.
        LRController.AddPoint(Position, 0);
        LRController.SetVertexCount(2);
        LRController.AddPoint(Position, 1);
    }

    /// <summary>The tutorial hand's drag, starting at the letter tile at Position.</summary>
    public void BeginDrag(Vector3 Position)
    {
        HoverOverImage Image = ImageAt(Position);
        BeginDrag(Image.Letter, Position, Image);
        DemoDrag = true;
    }

    public void AddNewPosition(Vector3 Position)
    {
        HoverOverImage Image = ImageAt(Position);
        AddNewPosition(Position, Image.Letter, Image);
    }

    public void AddNewPosition(Vector3 Position, Letter letter, HoverOverImage Image)
    {
        if (!IsDragging)
        {
            return;
        }
        int Count = SpelledLetters.Count;
        if (LRController.ContainsAsPreviosPoint(Position))
        {
            // Going back onto the letter before the last takes the last one off.
            SelectedImages[Count - 1].transform.localScale = Vector3.one;
            SpelledLetters.RemoveAt(Count - 1);
            SelectedImages.RemoveAt(Count - 1);
            LRController.points[Count] = Vector3.zero;
            LRController.SetVertexCount(Count);
            LRController.UpdateLastLine(Position, Count - 1);
        }
        else if (!LRController.Contains(Position))
        {
            SpelledLetters.Add(letter);
            SelectedImages.Add(Image);
            LRController.AddPoint(Position, Count);
            LRController.SetVertexCount(Count + 2);
            LRController.AddPoint(Position, Count + 1);
        }
    }

    /// <summary>Moves the line's loose end to Position while a drag goes on.</summary>
    public void MouseButton(Vector3 Position)
    {
        if (IsDragging)
        {
            LRController.UpdateLastLine(Position, SpelledLetters.Count);
        }
    }

    HoverOverImage ImageAt(Vector3 Position)
    {
        return SelectedHexagon.Images.Find(i => i.gameObject.activeInHierarchy && i.transform.position == Position);
    }

    void Update()
    {
        if (!IsDragging || DemoDrag)
        {
            return;
        }
        if (Input.GetMouseButton(0))
        {
            Vector3 Position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            MouseButton(new Vector3(Position.x, Position.y, 0));
        }
        if (Input.GetMouseButtonUp(0))
        {
            IsDragging = false;
            string Spelled = string.Concat(SpelledLetters.Select(l => l.Name));
            ClearSelection();
            if (IsTapTut)
            {
                EndTapTutorial();
            }
            if (Spelled.Length > 1)
            {
                CheckWord(Spelled);
            }
        }
    }

    void ClearSelection()
    {
        foreach (HoverOverImage Image in SelectedImages)
        {
            Image.transform.localScale = Vector3.one;
        }
        SpelledLetters.Clear();
        SelectedImages.Clear();
        LRController.SetVertexCount(0);
        LRController.ResetPoint();
    }

    #endregion

    #region Word check

    /// <summary>
    /// A word of another length only shows how many letters to swipe; the selected word solves
    /// it; any other word is a mistake that costs one of the level's lives.
    /// </summary>
    public void CheckWord(string Spelled)
    {
        if (IsGameOver || SolvedWords.Contains(SelectedFallWord))
        {
            return;
        }
        Word W = SelectedFallWord.Word;
        if (Spelled.Length != W.NameLength)
        {
            WarningPop.transform.Find("Text").GetComponent<Text>().text = "Swipe " + W.NameLength + " letters";
            WarningPop.SetActive(true);
            CancelInvoke("HideWarning");
            Invoke("HideWarning", 1.5f);
        }
        else if (Spelled == W.Name)
        {
            WordSolved();
        }
        else
        {
            UsedHelp = true;
            HintController.ShowWrongLetter(Spelled);
            HintController.ShakeBox(0);
            HintController.ShowCorrectOrWrong(false);
            Invoke("ClearWrongLetters", 1f);
            LevelLives.RemoveLife();
            if (LevelLives.IsDead)
            {
                LevelFailed();
            }
        }
    }

    void HideWarning()
    {
        WarningPop.SetActive(false);
    }

    void ClearWrongLetters()
    {
        HintController.DestroyWrongLetters();
    }

    void WordSolved()
    {
        SolvedWords.Add(SelectedFallWord);
        HintController.ShowLetterOnSprite(NameLetters(SelectedFallWord.Word));
        HintController.ShowCorrectOrWrong(true);
        Score += SelectedFallWord.Word.NameLength * 10;
        FallWord Next = WordsInLevel.Find(w => !SolvedWords.Contains(w));
        if (Next == null)
        {
            LevelCompleted();
        }
        else
        {
            StartCoroutine(SelectLater(Next));
        }
    }

    IEnumerator SelectLater(FallWord Next)
    {
        yield return new WaitForSeconds(1);
        SelectWord(Next);
    }

    #endregion

    #region Level end

    void LevelCompleted()
    {
        IsGameOver = true;
        GameCompletedScreen.SetActive(true);
        if (BossLevel)
        {
            PlayerPrefs.SetInt("BossCrownChestCounter", PlayerPrefs.GetInt("BossCrownChestCounter") + 1);
        }
        if (!UsedHelp && ConstVariables.UseGeniusChest)
        {
            PlayerPrefs.SetInt("GeniusStarCounter", PlayerPrefs.GetInt("GeniusStarCounter") + 1);
        }
        if (ConstVariables.IsDailyCalenderLevel)
        {
            DailyLevelManager.CompleteToday();
        }
        else if (string.IsNullOrEmpty(MapPath))
        {
            string Pack = ConstVariables.SelectedChapterName;
            PlayerPrefs.SetInt(Pack + "CurrentLevel", LevelNumber + 1);
            // Finishing the INTRO pack unlocks the other packs and the daily calendar at home.
            if (Pack == "INTRO" && !HasLevel(Pack, LevelNumber + 1))
            {
                PlayerPrefs.SetInt("IntroPackCleared", 1);
                ConstVariables.IsIntroPackFinished = true;
            }
            // Downloaded pictures of cleared levels are removed.
            GameObject Firebase = GameObject.Find("FirebaseController");
            if (Firebase != null && Resources.Load<TextAsset>("Maps/" + Pack + "/" + LevelNumber) == null)
            {
                Firebase.SendMessage("DeleteLevelTillNow", Pack + ";" + LevelNumber);
            }
        }
        PlayerPrefs.Save();
        Invoke("NextLevel", 2f);
    }

    void NextLevel()
    {
        if (!string.IsNullOrEmpty(MapPath))
        {
            MapPath = null;
            SceneManager.LoadScene("MapList");
            return;
        }
        bool HasNext = !ConstVariables.IsDailyCalenderLevel && HasLevel(ConstVariables.SelectedChapterName, LevelNumber + 1);
        SceneManager.LoadScene(HasNext ? "scene" : "home");
    }

    static bool HasLevel(string Pack, int Level)
    {
        return Resources.Load<TextAsset>("Maps/" + Pack + "/" + Level) != null
            || File.Exists(ConstVariables.PackStoragePath + Pack + "/Maps/" + Level + ".txt");
    }

    /// <summary>The level's lives are used up: one of the player's lives goes.</summary>
    void LevelFailed()
    {
        IsGameOver = true;
        // Losing a life from full starts the refill clock that TimeDisplay runs.
        if (ConstVariables.Lifes >= ConstVariables.CapOfLife)
        {
            PPKeys.SaveString("DateOfExit", DateTime.Now.ToString());
            TimeDisplay Clock = FindObjectOfType<TimeDisplay>();
            if (Clock != null)
            {
                Clock.lostLifeTimeStamp = DateTime.Now;
            }
        }
        ConstVariables.Lifes = Mathf.Max(ConstVariables.Lifes - 1, 0);
        if (ConstVariables.Lifes <= 0)
        {
            GameOverScreen.GetComponent<Text>().text = "No More Lives :(";
            GameOverScreen.transform.Find("Image").gameObject.SetActive(false);
            GameOverScreen.transform.Find("ButtonRetry").gameObject.SetActive(false);
            GameOverScreen.SetActive(true);
        }
        else if (BossLevel)
        {
            IterateBossLevelFailed();
        }
        else
        {
            GameOverScreen.SetActive(true);
        }
    }

    public void IterateBossLevelFailed()
    {
        IsGameOver = true;
        Canvas.Find("PanelBossLevelFailed").gameObject.SetActive(true);
    }

    public void INPUT_Retry()
    {
        SceneManager.LoadScene("scene");
    }

    public void INPUT_Home()
    {
        MapPath = null;
        SceneManager.LoadScene("home");
    }

    #endregion

    #region Buttons

    /// <summary>Shows the first letter of the selected word not shown yet.</summary>
    public void INPUT_Hint()
    {
        if (SolvedWords.Contains(SelectedFallWord))
        {
            return;
        }
        string[] Shown = SelectedFallWord.Word.DefaultHint;
        int Index = Array.FindIndex(Shown, string.IsNullOrEmpty);
        Shown[Index] = SelectedFallWord.Word.Name[Index].ToString();
        UsedHelp = true;
        HintController.ShowLetterOnSprite(Shown, new[] { Index });
        if (Array.FindIndex(Shown, string.IsNullOrEmpty) < 0)
        {
            WordSolved();
        }
    }

    /// <summary>Lays the hexagon's letters out again in a new order.</summary>
    public void INPUT_Shuffle()
    {
        SelectedHexagon.SetUp();
    }

    public void INPUT_Uncover()
    {
        SelectedHexagon.Uncover();
    }

    /// <summary>Opens the genius chest: two genius stars, earned by levels solved without a
    /// mistake or a hint, give 20 coins.</summary>
    public void INPUT_OpenGeniusChestWindow()
    {
        if (PlayerPrefs.GetInt("GeniusStarCounter") >= 2)
        {
            PlayerPrefs.SetInt("GeniusStarCounter", PlayerPrefs.GetInt("GeniusStarCounter") - 2);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 20);
            PlayerPrefs.Save();
        }
        Canvas.Find("PanelGeniusChestReward").gameObject.SetActive(true);
    }

    public void ShowEarnCoinPopup(bool Finished, bool Rewarded)
    {
        Transform Panel = Canvas.Find("PanelEarnCoins");
        Panel.Find("Panel/TextDesc").GetComponent<Text>().text = string.Format("Number of coins earned - {0}", 15);
        Panel.gameObject.SetActive(true);
    }

    public void ButtonCollectCoins()
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 15);
        PlayerPrefs.Save();
        Canvas.Find("PanelEarnCoins").gameObject.SetActive(false);
    }

    #endregion

    #region Tutorials

    /// <summary>
    /// Called once by TutorialTimer: the how-to-play hand until it was seen, then the hint and
    /// shuffle tutorial.
    /// </summary>
    public void ShowTutorial()
    {
        if (!PlayerPrefs.HasKey("TapTutorial"))
        {
            IsTapTut = true;
            TutorialScreen Screen = Canvas.Find("PanelTutHowToPlay").GetComponent<TutorialScreen>();
            Screen.gameObject.SetActive(true);
            Screen.AnimateHand(SelectedHexagon);
            Screen.AnimatePopupText("Swipe the *letters* to form word.");
        }
        else if (!PlayerPrefs.HasKey("HintShuffle") && !SolvedWords.Contains(SelectedFallWord))
        {
            TutorialScreen Screen = Canvas.Find("PanelTutHintShuffle").GetComponent<TutorialScreen>();
            Screen.MakeHintShuffleTutorial();
            Screen.AnimatePopupText("If you get stuck, try *Hint* or *Shuffle*. Tap HINT to continue..");
        }
    }

    /// <summary>The how-to-play skip button, and the end of the player's first drag.</summary>
    public void EndTapTutorial()
    {
        TutorialScreen Screen = Canvas.Find("PanelTutHowToPlay").GetComponent<TutorialScreen>();
        Screen.StopTutorial();
        Screen.gameObject.SetActive(false);
        IsTapTut = false;
        IsDragging = false;
        PPKeys.SaveInt("TapTutorial", 1);
    }

    #endregion
}
