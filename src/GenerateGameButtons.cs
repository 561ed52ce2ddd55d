/*
 * Reads a JSON list of games, turns each entry into a Games record, and builds the menu grid from
 * those records. Awake parses the JSON and works out column and row spacing from ButtonsParent's
 * size and the row count. It then either loads a directly selected game's scene, or creates one
 * layout row per distinct row ID and fills each row with tile prefabs configured through
 * GameButton.SetMe. Start seeds and shows the coin balance kept in PlayerPrefs. The helper classes
 * turn the JSON's alignment names and hex colours into Unity values.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GenerateGameButtons : MonoBehaviour
{
    public int NumberOfRows;
    public int NumberOfColumns;
    /// <summary>
    /// Column step: the parent's width shared among the columns, plus one 30-unit gap.
    /// ProcessGamesJSON sets it and GameButton reads it.
    /// </summary>
    [HideInInspector]
    public float XCalculator;
    [HideInInspector]
    public float YCalculator;
    [SerializeField, HideInInspector]
    Transform ButtonsParent;

    [SerializeField, HideInInspector]
    GameObject HoriLayoutGroup;

    [SerializeField]
    GameObject PrefabType1;
    [SerializeField]
    GameObject PrefabType2;
    [SerializeField]
    GameObject PrefabType3;
    [SerializeField]
    GameObject PrefabType4;
    [SerializeField]
    GameObject PrefabType5;
    [SerializeField]
    GameObject PrefabType6;
    [SerializeField]
    GameObject PrefabType7;

    [SerializeField]
    TextAsset MultiGameJSON;

    //JSON
    [SerializeField]
    List<Games> ListOfGames;

    public List<GameObject> GameButtons;

    [SerializeField]
    Text NumberOfCoins;

    private string DirectStartSelectedGame = string.Empty;

    /// <summary>
    /// Maps each row ID to the number of games in that row; the number of keys becomes
    /// NumberOfRows.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, int> RowCounterList;

    void Awake()
    {
        ProcessGamesJSON();
        // A non-empty DirectStartSelectedGame means ProcessGamesJSON has already asked for a scene
        // load, so no buttons are built.
        if (string.IsNullOrEmpty(DirectStartSelectedGame))
        {
            GenerateButtons();
        }
    }

    private void Start()
    {
        // Only a player with no saved balance gets the starting 300 coins.
        if (!PlayerPrefs.HasKey("Coins"))
        {
            PlayerPrefs.SetInt("Coins", 300);
            PlayerPrefs.Save();
        }
        NumberOfCoins.text = "Coins : " + PlayerPrefs.GetInt("Coins");
    }

    private void ProcessGamesJSON()
    {
        var N = JSON.Parse(MultiGameJSON.text);

        // With a 1000-wide parent, 3 columns and 30-unit gaps, (1000 - 2*30) / 3 = 313.3, and
        // adding 30 gives 343.3, the distance from one column's start to the next.
        XCalculator = ButtonsParent.GetComponent<RectTransform>().sizeDelta.x;

        XCalculator -= (NumberOfColumns - 1) * 30;
        XCalculator /= NumberOfColumns;
        XCalculator += 30;

        JSONNode GameList = N["Games"];
        ListOfGames = new List<Games>();
        print(GameList.Count);

        RowCounterList = new Dictionary<int, int>();

        for (int i = 0; i < GameList.Count; i++)
        {
            // The arguments must stay in the order of the Games constructor's parameters; any
            // UseXPtoUnlock above zero makes the game start locked.
            Games CurrentGame = new Games(GameList[i]["ID"].AsInt
            , GameList[i]["UniqueName"].Value
            , GameList[i]["DisplayNameImage"].Value
            , GameList[i]["DescriptionImage"].Value
            , GameList[i]["MyRowIndex"].AsInt
            , GameList[i]["MyColumnIndex"].AsInt
            , GameList[i]["Alignment"].Value
            , GameList[i]["ObjectToUse"].Value
            , GameList[i]["BackColor"].Value
            , GameList[i]["Icon"].Value
            , GameList[i]["UseXPtoUnlock"].AsInt
            , GameList[i]["SceneToOpen"].Value);

            ListOfGames.Add(CurrentGame);

            // Games in rows 1, 1 and 2 give {1: 2, 2: 1}, so NumberOfRows becomes 2.
            if (RowCounterList.ContainsKey(CurrentGame.BoxRowID))
                RowCounterList[CurrentGame.BoxRowID] += 1;
            else
                RowCounterList.Add(CurrentGame.BoxRowID, 1);
        }

        NumberOfRows = RowCounterList.Keys.Count;

        // Uses the same spacing rule as the columns, applied to the parent's height and the number
        // of distinct rows.
        YCalculator = ButtonsParent.GetComponent<RectTransform>().sizeDelta.y;

        YCalculator -= (NumberOfRows - 1) * 30;
        YCalculator /= NumberOfRows;
        YCalculator += 30;

        // This has to run after ListOfGames is filled, because the lookup below searches that list
        // by unique name.
        DirectStartSelectedGame = N["DirectStartSelectedGame"].Value;
        if (!string.IsNullOrEmpty(DirectStartSelectedGame))
        {
            SceneManager.LoadScene(ListOfGames.Find(g => g.GameUniqueName == DirectStartSelectedGame).SceneNameToOpen);
        }
    }

    /// <summary>
    /// Maps the JSON's ObjectToUse text "1" through "7" to the matching prefab field; any other
    /// text gives null.
    /// </summary>
    private GameObject GetObjectFromName(string ObjectName)
    {
        if (ObjectName == "1")
            return PrefabType1;
        if (ObjectName == "2")
            return PrefabType2;
        if (ObjectName == "3")
            return PrefabType3;
        if (ObjectName == "4")
            return PrefabType4;
        if (ObjectName == "5")
            return PrefabType5;
        if (ObjectName == "6")
            return PrefabType6;
        if (ObjectName == "7")
            return PrefabType7;
        return null;
    }

    private void GenerateButtons()
    {
        foreach (Games GC in ListOfGames)
        {
            GameObject RequiredObject = GetObjectFromName(GC.MyPrefabName);

            // Rows are found by child name. The first game with a given row ID creates the
            // container, sizing its height from that game's prefab, and later games with the same
            // ID reuse it, so tiles join their row in JSON order.
            if (ButtonsParent.Find(GC.BoxRowID.ToString()) == null)
            {
                GameObject TempHorizontalLayout = GameObject.Instantiate(HoriLayoutGroup, ButtonsParent);
                TempHorizontalLayout.GetComponent<RectTransform>().sizeDelta = new Vector2(TempHorizontalLayout.GetComponent<RectTransform>().sizeDelta.x, RequiredObject.GetComponent<RectTransform>().sizeDelta.y);
                TempHorizontalLayout.name = GC.BoxRowID.ToString();
            }

            GameObject TempObject = GameObject.Instantiate(RequiredObject, ButtonsParent.Find(GC.BoxRowID.ToString()));
            TempObject.transform.localScale = Vector3.one;

            TempObject.GetComponent<GameButton>().SetMe(GC);
        }
    }
}

/// <summary>
/// Holds one game's settings as read from the JSON, with sprites, alignment and colour already
/// resolved.
/// </summary>
[System.Serializable]
public struct Games
{
    public int GameID;
    public string GameUniqueName;
    public Sprite DisplayImageSprite;
    public Sprite DescriptionImageSprite;
    public int BoxRowID;
    public int BoxColumnID;
    public Alignment Align;
    public string MyPrefabName;
    public Color BackgroundColor;
    public Sprite GameIcon;
    public bool DefaultLock;
    public int XPPointtoUnlock;
    public string SceneNameToOpen;
    public Games(int gameID, string UniqueName, string DisplayNameImage, string DescriptionImage, int RowID, int ColumnID, string AlignMent, string ObjectToUse, string BackColor, string Icon, int XPtoUnlock , string SceneToOpen)
    {
        GameID = gameID;
        GameUniqueName = UniqueName;
        // Sprites load from Resources under MultiGame; for example, Icon "chess" loads
        // MultiGame/chess.
        string ResourcePath = "MultiGame/{0}";
        DisplayImageSprite = Resources.Load<Sprite>(string.Format(ResourcePath, DisplayNameImage));
        DescriptionImageSprite = Resources.Load<Sprite>(string.Format(ResourcePath, DescriptionImage));
        BoxRowID = RowID;
        BoxColumnID = ColumnID;
        Align = AlignmentConverter.GetAlignment(AlignMent);
        MyPrefabName = ObjectToUse;
        BackgroundColor = ColorHexConvertorForMultiGame.hexToColor(BackColor);
        GameIcon = Resources.Load<Sprite>(string.Format(ResourcePath, Icon));

        // The game is locked exactly when it has an XP cost above zero.
        DefaultLock = (XPtoUnlock > 0) ? true : false;

        XPPointtoUnlock = XPtoUnlock;

        SceneNameToOpen = SceneToOpen;
    }
}
public class AlignmentConverter
{
    /// <summary>
    /// Matches names case-sensitively; an unknown name, or one with different casing, gives
    /// Alignment.None.
    /// </summary>
    public static Alignment GetAlignment(string AlignMent)
    {
        Alignment A = Alignment.None;

        switch (AlignMent)
        {
            case "TopLeft":
                return Alignment.TopLeft;

            case "TopCenter":
                return Alignment.TopCenter;

            case "TopRight":
                return Alignment.TopRight;

            case "MiddleLeft":
                return Alignment.MiddleLeft;

            case "MiddleCenter":
                return Alignment.MiddleCenter;

            case "MiddleRight":
                return Alignment.MiddleRight;

            case "BottomLeft":
                return Alignment.BottomLeft;

            case "BottomCenter":
                return Alignment.BottomCenter;

            case "BottomRight":
                return Alignment.BottomRight;
        }

        return A;
    }
}
public class ColorHexConvertorForMultiGame
{
    /// <summary>
    /// Accepts colour text with or without a leading '#'; text that ColorUtility cannot parse gives
    /// white instead of an error.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        string Temp = hex.Contains("#") ? hex : "#" + hex;

        Color newCol;
        if (ColorUtility.TryParseHtmlString(Temp, out newCol))
            return newCol;
        return Color.white;
    }
    /// <summary>
    /// Writes RRGGBBAA as uppercase hex without a '#'; for example, opaque red (1,0,0,1) becomes
    /// FF0000FF.
    /// </summary>
    public static string colorToHex(Color c) {

        string hex = Mathf.RoundToInt(c.r * 255).ToString("X2") + Mathf.RoundToInt(c.g * 255).ToString("X2") + Mathf.RoundToInt(c.b * 255).ToString("X2") + Mathf.RoundToInt(c.a * 255).ToString("X2");
        return hex;

    }
    
}
