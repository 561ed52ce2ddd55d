/*
 * Runs one round of the odd-one-out puzzle. Start picks the saved level for the current folder
 * from the static data list, ParseMap turns that level's text file into settings and a shuffled
 * grid of sprite names, and SpawnMap builds the UI cells from that grid. Update then counts the
 * timer down, calls GameOver at zero and Win once no odd cells remain, and advances a shared
 * animation frame counter. The static O1ODL and LoadLevelFolder must be set before the game scene
 * loads, and ParseMap must run before SpawnMap. The button handlers spend power-up charges and
 * move the saved level index in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;
using OddOneOut.Data;
using OddOneOut.Services;
using OddOneOut.Core.UI;
using UnityEngine.SceneManagement;

namespace OddOneOut.Core.Game
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Odd sprite entry built from one ODDITEM part such as A-2: the text before the dash is
        /// the sprite name and the number is how many cells get that sprite.
        /// </summary>
        public struct Odds
        {
            public string SpriteName;
            public int Counter;
        }

        /// <summary>
        /// Cell coordinate, with X the row and Y the column. ParseMap uses these to draw cells at
        /// random without repeats.
        /// </summary>
        private struct XY
        {
            public int X, Y; 
        }

        /// <summary>
        /// Latest instance, set in Awake. PlayFieldHider and TimeDisplay read the pause state and
        /// the timer through it every frame.
        /// </summary>
        public static GameController obj;

        //OddOneOutData
        private static OddOneOutDataList m_O1ODL;

        /// <summary>
        /// Static, so it survives scene loads. LevelCounter and the menu view assign it before they
        /// load the game scene, and Start reads the level from it.
        /// </summary>
        public static OddOneOutDataList O1ODL
        {
            get { return m_O1ODL; }
            set { m_O1ODL = value; }
        }




        // Load Folder
        private static string m_LoadLevelFolder;

        /// <summary>
        /// Folder name that follows "Level" in the PlayerPrefs key holding the saved level index,
        /// for example LevelFlat when the menu launches the Flat set.
        /// </summary>
        public static string LoadLevelFolder
        {
            get { return m_LoadLevelFolder; }
            set { m_LoadLevelFolder = value; }
        }

        public OddOneOutData CurrentData;

        /// <summary>
        /// Raw level text, copied from the data file in Start and read by ParseMap.
        /// </summary>
        public string MapText = string.Empty;
        public Dictionary<string, List<Sprite>> Sprites;
        /// <summary>
        /// Even sprite names from EVENITEM, in file order. The last one also takes any leftover
        /// cells.
        /// </summary>
        public List<string> NormalSprites;
        public List<Odds> OddSprites;

        public List<string> Results;
        /// <summary>
        /// One list per row. Odd rows of a hex grid hold one name fewer.
        /// </summary>
        public List<List<string>> Map; // Normal Sprite Name / Odd Sprite Name

        /// <summary>
        /// Spawned cells, indexed like Map. The half-clear power works row by row on this list.
        /// </summary>
        public List<List<EntryImage>> MapImages;

        /// <summary>
        /// LEFT, RIGHT or NONE from SIDE_TO_CLEAR. Any other value, including the empty default,
        /// makes the half-clear power clear nothing.
        /// </summary>
        public string SideToClear = string.Empty;




        /// <summary>
        /// Seconds per animation frame. The default gives 12 frames a second, and
        /// ANIMATION_FRAME_RATE replaces it with one over the given rate.
        /// </summary>
        public float FrameTime = (1.0f / 12.0f);
        public float FrameTimer;
        /// <summary>
        /// Advances once per FrameTime. It keeps running while the game is paused or over.
        /// </summary>
        public int FrameCounter;

        // power Up
        public List<EntryImage> RemainingImages;
        /// <summary>
        /// Charges left for each power-up. Because these are instance fields, they return to their
        /// set values each time the game scene loads.
        /// </summary>
        public int PowerAmountMoreTime = 2;
        public int PowerAmountClearHalf = 2;
        public int PowerAmountRevealOne = 2;
        public int PowerAmountSkipLevel = 2;

        public GameObject PF_Row;
        public GameObject PF_Image;
        public RectTransform RowAnchor;
        public RectTransform PlayField;
        [SerializeField]
        private OddOneOutUIViewController m_ViewController;


        /// <summary>
        /// Seconds left. TIME_LIMIT sets it in ParseMap, Update counts it down, and the add-time
        /// power raises it.
        /// </summary>
        public float Timer;
        public float AddTimeAmount = 30.0f;

        public bool IsPaused = false;
        public bool IsGameOver = false;

        public int CurrentGameMode = 0;

        /// <summary>
        /// Set when HEX_GRID is 1. Odd rows then drop their last cell, and SpawnMap places the
        /// cells by hand.
        /// </summary>
        public bool HexGrid = false;
        /// <summary>
        /// These defaults give a 5 by 5 grid with no spacing when the level file sets none.
        /// </summary>
        private int Rows = 5;
        private int Columns = 5;
        private int RowSpace = 0;
        private int ColumnSpace = 0;

        /// <summary>
        /// Flattened sprite names, one per existing cell, before they are shuffled into Map.
        /// </summary>
        public List<string> AllStrings;

        /// <summary>
        /// Hex layout values that SpawnMap computes and HexOffset reads: the step between cells and
        /// the centre of the first cell.
        /// </summary>
        private float offsetX;
        private float offsetY;
        private float startX;
        private float startY;
        private static Dictionary<string, int> ys;

        /// <summary>
        /// Rows divided by columns, set at the end of ParseMap.
        /// </summary>
        public float ImageAspectRatio = 1;

        private OddOneOutUIViewController ViewController { get { return m_ViewController; } }

        public int LevelRow
        {
            get { return Rows; }
            set { Rows = value; }
        }
        public int LevelColumn
        {
            get { return Columns; }
            set { Columns = value; }
        }
        public int LevelRowSpace
        {
            get { return RowSpace; }
            set { RowSpace = value; }
        }
        public int LevelColumnSpace
        {
            get { return ColumnSpace; }
            set { ColumnSpace = value; }
        }

        /// <summary>
        /// Publishes this instance through obj for the UI components that read it every frame.
        /// </summary>
        private void Awake()
        {
            obj = this;
            Sprites = new Dictionary<string, List<Sprite>>();
        }

        // Use this for initialization
        void Start()
        {
            // Resets the time scale so that Time.deltaTime drives the timer at normal speed.
            Time.timeScale = 1; 
            // Saved level index for this folder. GetInt returns 0 when the key is missing.
            int CurrentLevel = PlayerPrefs.GetInt("Level" + LoadLevelFolder);
            if (CurrentLevel < O1ODL.OddOneOutList.Count)
            {
                CurrentData = O1ODL.OddOneOutList[CurrentLevel];
            }else
            {
                // When the index is past the end of the list, the method logs and stops here, so
                // no grid is parsed or spawned.
                Debug.Log(string.Format("error: {0} doesn't exist in level database", CurrentLevel));
                return;
            }

            MapText = CurrentData.DataFile.text;

            // ParseMap fills Map and the grid size, and SpawnMap needs both, so this order is
            // required.
            ParseMap();

            SpawnMap();
            FrameCounter = 0;

            OddOneOutServices.LogEvent("OddOneOut.Events.OnGameBegin", CurrentData.Name);
        }

        // Update is called once per frame
        void Update()
        {
            if (!IsPaused && !IsGameOver)
            {
                Timer -= Time.deltaTime;
                if (Timer <= 0)
                {
                    GameOver();
                }

                // SpawnMap fills RemainingImages with every odd cell. The level is won once that
                // list is empty.
                if (RemainingImages != null && RemainingImages.Count <= 0)
                {
                    Debug.Log("win...");
                    Win();
                }
            }
            FrameTimer -= Time.deltaTime;
            if (FrameTimer <= 0)
            {
                // Adding FrameTime instead of resetting the timer keeps the leftover time, so the
                // rate stays even. At most one frame advances per Update.
                FrameTimer += FrameTime;
                FrameCounter += 1;
            }
            
        }

        /// <summary>
        /// Reads key=value settings line by line, then builds the grid of sprite names. Keys match
        /// case-insensitively but values do not, and a line starting with # ends parsing. Lines
        /// without exactly one = or with a bad value are logged and skipped, and unknown keys are
        /// ignored. A later duplicate of a scalar key wins, while every EVENITEM and ODDITEM line
        /// adds to its list.
        /// </summary>
        public void ParseMap()
        {
            bool LookingForSettings = true;
            NormalSprites = new List<string>();
            OddSprites = new List<Odds>();
            Map = new List<List<string>>();

            string[] lines;
            // Splits on newlines when there are any, and Trim then removes the trailing carriage
            // returns. Text that uses only carriage returns splits on those instead.
            if (MapText.Contains("\n"))
            {
                lines = MapText.Split('\n');
            }
            else
            {
                lines = MapText.Split('\r');
            }
            foreach (string l in lines)
            {
                string line = l.Trim();

                if (string.IsNullOrEmpty(line)) continue;
                if (line.StartsWith("#")) break;
                if (LookingForSettings)
                {
                    // A value that itself contains = splits into more than two parts, so the line
                    // is rejected.
                    string[] keyValuePair = line.Split('=');
                    if (keyValuePair.Length != 2)
                    {
                        Debug.LogError("Invalid key-value pair in map file: " + line);
                        continue;
                    }

                    string key = keyValuePair[0].Trim().ToUpper();
                    string data = keyValuePair[1].Trim();

                    int tempInt;
                    float tempFloat;
                    bool invalidField = false;

                    switch (key)
                    {
                        case "GAMEMODE":
                            if (int.TryParse(data, out tempInt))
                            {
                                CurrentGameMode = tempInt;
                            }
                            else invalidField = true;
                            break;
                        case "HEX_GRID":
                            if (int.TryParse(data, out tempInt))
                            {
                                HexGrid = (tempInt == 1);
                            }
                            else invalidField = true;
                            break;
                        case "LIVES":
                            if (int.TryParse(data, out tempInt))
                            {
                            }
                            else invalidField = true;
                            break;
                        case "TIME_LIMIT":
                            if (float.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
                            {
                                Timer = tempFloat;
                            }
                            else invalidField = true;
                            break;
                        case "ADD_TIME_LIMIT_AMOUNT":
                            if (float.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
                            {
                                AddTimeAmount = tempFloat;
                            }
                            else invalidField = true;
                            break;



                        case "SIDE_TO_CLEAR":
                            if(data == "LEFT")
                            {
                                SideToClear = "LEFT";
                            }else if(data == "RIGHT")
                            {
                                SideToClear = "RIGHT";
                            }else if(data == "NONE")
                            {
                                SideToClear = "NONE";
                            }
                            else invalidField = true;
                            break;

                        case "ANIMATION_FRAME_RATE":
                            if (float.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out tempFloat))
                            {
                                if (tempFloat > 0)
                                {
                                    // For example, a rate of 24 gives a frame time of about 0.0417
                                    // seconds.
                                    FrameTime = 1 / tempFloat;
                                }else invalidField = true;
                            }
                            else invalidField = true;
                            break;
                        case "ROWS":
                            if (int.TryParse(data, out tempInt))
                            {
                                LevelRow = tempInt;
                            }
                            else invalidField = true;
                            break;
                        case "COLUMNS":
                            if (int.TryParse(data, out tempInt))
                            {
                                LevelColumn = tempInt;
                            }
                            else invalidField = true;
                            break;
                        case "XSPACE":
                            if (int.TryParse(data, out tempInt))
                            {
                                LevelColumnSpace = tempInt;
                            }
                            else invalidField = true;
                            break;
                        case "YSPACE":
                            if (int.TryParse(data, out tempInt))
                            {
                                LevelRowSpace = tempInt;
                            }
                            else invalidField = true;
                            break;
                        
                        case "EVENITEM":
                            // Slash-separated names, each added as one even sprite.
                            string[] EvenSprites = data.Split('/');
                            foreach (string s in EvenSprites)
                            {
                                NormalSprites.Add(s);
                                
                            }
                            break;
                        case "ODDITEM":

                            // Each part is name-count, so A-2 puts sprite A in two cells.
                            string[] OddSpritesList = data.Split('/');
                            foreach (string s in OddSpritesList)
                            {
                                Odds o = new Odds();
                                o.SpriteName = s.Split('-')[0];
                                o.Counter = int.Parse(s.Split('-')[1]);
                                OddSprites.Add(o);
                            }
                            break;

                        default:
                            break;
                    }

                    if (invalidField)
                    {
                        Debug.LogError("Failed to parse value: " + line);
                        continue;
                    }
                }
            }

            // Lists every cell coordinate that exists. In a hex grid, odd rows skip their last
            // column.
            List<XY> All = new List<XY>();

            for (int x = 0; x < LevelRow; x++)
            {
                for (int y = 0; y < LevelColumn; y++)
                {
                    if (HexGrid && x % 2 == 1 && y == LevelColumn - 1) continue;
                    XY temp = new XY();
                    temp.X = x;
                    temp.Y = y;
                    All.Add(temp);
                }
            }
            List<List<string>> EvenList = new List<List<string>>();
            int count = 0;
            if (HexGrid)
            {
                // A hex grid loses one cell per odd row, which is LevelRow / 2 cells, so 5 rows
                // drop 2.
                count = LevelRow / 2;
            }
                // Cells shared equally among the even sprites, rounded down. A 5 by 5 grid with 2
                // even sprites gives 12 each, and a 5 by 5 hex grid of 23 cells gives 11 each.
                int amt = Mathf.FloorToInt((LevelRow * LevelColumn - count) / (NormalSprites.Count * 1.0f));
                for (int i = 0; i < NormalSprites.Count; i++)
                {
                    List<string> evenHolder = new List<string>();

                    for (int j = 0; j < amt; j++)
                    {
                        evenHolder.Add(NormalSprites[i]);
                    }

                    EvenList.Add(evenHolder);
                }

                // Cells left over after the equal share all go to the last even sprite. In the 5
                // by 5 case, 25 - 24 leaves 1, so that sprite's group holds 13.
                int MaxNum = ((LevelRow * LevelColumn) - (HexGrid ? LevelRow / 2 : 0) - (NormalSprites.Count * amt));
                if (MaxNum > 0)
                {
                    List<string> evenHolder = EvenList[EvenList.Count - 1];
                    for (int i = 0; i < MaxNum; i++)
                    {
                        evenHolder.Add(NormalSprites[NormalSprites.Count - 1]);
                    }
                    EvenList[EvenList.Count - 1] = evenHolder;
                }

            // Odd sprite i goes into the group of even sprite i mod the even count. Each odd copy
            // is appended and one even copy is removed from the front, so group sizes and the cell
            // total stay the same.
            for (int i = 0; i < OddSprites.Count; i++)
            {
                List<string> holder = EvenList[i % NormalSprites.Count];

                for (int j = 0; j < OddSprites[i].Counter; j++)
                {
                    holder.Add(OddSprites[i].SpriteName);
                    holder.RemoveAt(0);
                }

                EvenList[i % NormalSprites.Count] = holder;
            }

            AllStrings = new List<string>();


            // Joins the groups in order, so AllStrings holds exactly one name per existing cell.
            for (int i = 0; i < EvenList.Count; i++)
            {
                for (int j = 0; j < EvenList[i].Count; j++)
                {
                    AllStrings.Add(EvenList[i][j]);
                }
            }

            // Fills Map in row order, drawing a random unused coordinate for each cell. That
            // coordinate's flattened index picks a name from AllStrings, so Map is a random
            // arrangement of AllStrings with each name used once.
            for(int x = 0; x < LevelRow; x++)
            {
                List<string> holder = new List<string>();
                for (int y = 0; y < LevelColumn; y++)
                {
                        if (HexGrid && x % 2 == 1 && y == LevelColumn - 1) continue;
                    int rand = UnityEngine.Random.Range(0, All.Count);

                        int i = All[rand].X * LevelColumn + All[rand].Y;
                        if (HexGrid)
                        {
                            // In a hex grid, each odd row above row X is one cell short, so X / 2
                            // is subtracted. Row 3, column 2 of a 5-wide hex grid gives 3*5+2-1 =
                            // 16.
                            i -=  All[rand].X / 2;
                        }

                    All.Remove(All[rand]);
                    holder.Add(AllStrings[i]);
                }
                Map.Add(holder); // Normal Sprite Name / Odd Sprite Name
            }
            ImageAspectRatio = (float)LevelRow / LevelColumn;
        }

        /// <summary>
        /// True when the name exactly matches any ODDITEM sprite name.
        /// </summary>
        private bool OddSpritesContains(string spriteName)
        {
            foreach (Odds o in OddSprites)
            {
                if (string.Equals(o.SpriteName, spriteName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Finds a sprite by asset name in the level's odd sprite list and returns null when none
        /// matches. GetEvenSprite does the same for the even sprites.
        /// </summary>
        private Sprite GetOddSprite(string SpriteName)
        {
            foreach (Sprite s in CurrentData.OddSprites)
            {
                if (string.Equals(SpriteName, s.name))
                {
                    return s;
                }
            }
            return null;
        }
        private Sprite GetEvenSprite(string SpriteName)
        {
            foreach (Sprite s in CurrentData.EvenSprites)
            {
                if (string.Equals(SpriteName, s.name))
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates one cell per Map entry, fills MapImages in the same shape, and adds each odd
        /// cell to RemainingImages. Hex grids are positioned by hand, with a hexagon collider on
        /// each cell. Plain grids use row prefabs whose layout groups arrange the cells, and every
        /// cell then gets one size that fits both the anchor and the first sprite's aspect ratio.
        /// </summary>
        public void SpawnMap()
        {
            RemainingImages = new List<EntryImage>();
            MapImages = new List<List<EntryImage>>();
            if (HexGrid)
            {
                // The layout group is turned off so the hand-set positions below are kept.
                RowAnchor.GetComponent<VerticalLayoutGroup>().enabled = false;
                int hexWidth = CalcWidOfHex();
                offsetX = 1 * hexWidth;
                // Rows sit 0.75 of a width apart so the hexagons interlock. The half-width shift
                // for odd rows is applied in HexOffset.
                offsetY = 0.75f * hexWidth;
                // Centres the widest row. With width 100 and 5 columns, the first cell centre is
                // 200 left of the anchor.
                startX = RowAnchor.anchoredPosition.x - (hexWidth * LevelColumn / 2f) + (hexWidth / 2f);
                // Starts half the total row span above the anchor so the rows are centred
                // vertically: 5 rows of width 100 start 150 up.
                startY = RowAnchor.anchoredPosition.y + (LevelRow - 1) * 0.75f * hexWidth * 0.5f;
                for (int i = 0; i < LevelRow; i++)
                {
                    MapImages.Add(new List<EntryImage>());
                    for (int j = 0; j < LevelColumn; j++)
                    {
                        if (i % 2 == 1 && j == LevelColumn - 1) continue;

                        Vector2 offset = HexOffset(j, i);

                        Vector3 pos = new Vector3(offset.x, offset.y, 0);
                        GameObject tempGO = GameObject.Instantiate(PF_Image);
                        tempGO.transform.SetParent(RowAnchor);
                        tempGO.transform.localScale = Vector3.one;
                        // Centre anchors make anchoredPosition measure from the middle of
                        // RowAnchor.
                        tempGO.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
                        tempGO.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
                        tempGO.GetComponent<RectTransform>().anchoredPosition3D = pos;
                        tempGO.GetComponent<RectTransform>().sizeDelta = new Vector2(hexWidth, hexWidth);

                        // Pointed-top hexagon that fills the cell, inset by one unit. Width 100
                        // gives points at (0, 49) and (0, -49) and sides at x = ±49 between y =
                        // ±25.
                        Vector2[] path = new Vector2[6];
                        path[0] = new Vector2(0, hexWidth / 2f - 1);
                        path[1] = new Vector2(hexWidth / 2f - 1, hexWidth / 4f);
                        path[2] = new Vector2(hexWidth / 2f - 1, -hexWidth / 4f);
                        path[3] = new Vector2(0, -hexWidth / 2f + 1);
                        path[4] = new Vector2(-hexWidth / 2f + 1, -hexWidth / 4f);
                        path[5] = new Vector2(-hexWidth / 2f + 1, hexWidth / 4f);
                        tempGO.AddComponent<PolygonCollider2D>().SetPath(0, path);


                        EntryImage ei = tempGO.GetComponent<EntryImage>();

                        MapImages[i].Add(ei);
                        // The second SetUp argument is true for odd cells. The third is true only
                        // in this hex branch.
                        if (OddSpritesContains(Map[i][j]))
                        {
                            ei.SetUp(GetOddSprite(Map[i][j]), true, true);
                            RemainingImages.Add(ei);
                        }
                        else
                        {
                            ei.SetUp(GetEvenSprite(Map[i][j]), false, true);
                        }
                    }
                }
            }
            else
            {
                // The row transforms are kept so their layout groups can be toggled after the
                // cells are sized.
                List<RectTransform> TempRect = new List<RectTransform>();

                for (int i = 0; i < Map.Count; i++)
                {
                    MapImages.Add(new List<EntryImage>());
                    GameObject tempRow = GameObject.Instantiate(PF_Row);
                    RectTransform tempRowRect = tempRow.GetComponent<RectTransform>();
                    tempRowRect.SetParent(RowAnchor);
                    TempRect.Add(tempRowRect);
                    tempRowRect.localScale = Vector3.one;
                    for (int j = 0; j < Map[i].Count; j++)
                    {
                        GameObject tempGO = GameObject.Instantiate(PF_Image);
                        RectTransform TempRectGO = tempGO.GetComponent<RectTransform>();
                        TempRectGO.SetParent(tempRowRect);
                        TempRectGO.localScale = Vector3.one;
                        EntryImage ei = tempGO.GetComponent<EntryImage>();
                        MapImages[i].Add(ei);
                        if (OddSpritesContains(Map[i][j]))
                        {
                            ei.SetUp(GetOddSprite(Map[i][j]), true, false);
                            RemainingImages.Add(ei);
                        }
                        else
                        {
                            ei.SetUp(GetEvenSprite(Map[i][j]), false, false);
                        }
                    }
                }

                // Available size after removing the gaps between cells. A 500 by 400 anchor with 5
                // columns, 4 rows and gaps of 10 gives cells of 92 by 92.5 before the aspect fit.
                float x = RowAnchor.sizeDelta.x;
                float y = RowAnchor.sizeDelta.y;
                
                x -= ((LevelColumn - 1) * LevelColumnSpace);
                y -= ((LevelRow - 1) * LevelRowSpace);

                float width = x / LevelColumn;
                float height = y / LevelRow;


                // Every cell takes the first cell's aspect ratio, so the grid needs at least one
                // cell.
                float spriteAspect = GetAspectRatio(MapImages[0][0].Img.sprite);

                // Shrinks whichever side is too long for the aspect ratio. With aspect 1, 92 by
                // 92.5 becomes 92 by 92.
                if (width > spriteAspect * height)
                {
                    width = spriteAspect * height;
                }
                else
                {
                    height = width / spriteAspect;
                }

                // The layout groups are switched off during the resize and switched back on
                // afterwards, so they arrange the resized cells again.
                RowAnchor.GetComponent<VerticalLayoutGroup>().enabled = false;
                for (int i = 0; i < Map.Count; i++)
                {
                    TempRect[i].GetComponent<HorizontalLayoutGroup>().enabled = false;
                    for (int j = 0; j < Map[i].Count; j++)
                    {
                        MapImages[i][j].GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
                    }
                    TempRect[i].GetComponent<HorizontalLayoutGroup>().enabled = true;
                }
                RowAnchor.GetComponent<VerticalLayoutGroup>().enabled = true;

            }
        }



        /// <summary>
        /// Uses the whole texture's pixel size, not the sprite's own rectangle.
        /// </summary>
        private float GetAspectRatio(Sprite S)
        {
            return (float)S.texture.width / S.texture.height;
        }
        
        /// <summary>
        /// Centre of cell x in row y. Even rows start at startX, odd rows start half a step further
        /// right, and each row sits offsetY below the one before it.
        /// </summary>
        private Vector2 HexOffset(int x, int y)
        {
            Vector2 offset = new Vector2(startX, startY);
            if (y % 2 == 0)
            {
                offset.x += x * offsetX;
                offset.y -= y * offsetY;
            }
            else
            {
                offset.x += (x + 0.5f) * offsetX;
                offset.y -= y * offsetY;
            }
            return offset;
        }

        /// <summary>
        /// Largest whole-unit width that fits LevelColumn hexes across and LevelRow rows down,
        /// where each row after the first adds 0.75 of a width. A 500 by 300 anchor with a 5 by 5
        /// grid fits 100 across but needs 400 down, so it falls back to 300 / 4 = 75.
        /// </summary>
        private int CalcWidOfHex()
        {
            float wid = (RowAnchor.rect.width) / LevelColumn;
            float height = wid;
            float tempRow = 1;
            for (int i = 1; i < LevelRow; i++)
            {
                height += wid * 0.75f;
                tempRow += 0.75f;
            }

            if (RowAnchor.rect.height < height)
            {
                height = Mathf.FloorToInt(RowAnchor.rect.height);
                wid = height / tempRow;
            }

            return Mathf.FloorToInt(wid);
        }

        //Inputs from ui button(s)
        public void INPUT_PlayAgain()
        {
            // Reloads the game scene without changing the saved level, so the same level starts
            // again.
            SceneManager.LoadScene("OddOneOut_Game");
        }

        public void INPUT_BackToMenu()
        {
			// Returning to the menu from the lose screen advances the saved level by one, wrapping to the first after the last.
			PlayerPrefs.SetInt ("Level" + LoadLevelFolder, (PlayerPrefs.GetInt ("Level" + LoadLevelFolder) + 1) % O1ODL.OddOneOutList.Count);
            SceneManager.LoadScene("OddOneOut_Menu");
        }

        public void GameOver()
        {
            // Both GameOver and Win set IsGameOver, which stops the timer and the win check in
            // Update.
            ViewController.CreateView<OddOneOutLoseView>();
            IsGameOver = true;
        }

        public void Win()
        {
            ViewController.CreateView<OddOneOutWinView>();
            IsGameOver = true;
        }

        /// <summary>
        /// Each power spends a charge only when one is left; otherwise it does nothing.
        /// </summary>
        public void INPUT_PowerAddTime()
        {
            if (PowerAmountMoreTime > 0)
            {
                PowerAmountMoreTime--;
                Timer += AddTimeAmount;
                OddOneOutServices.LogEvent("OddOneOut.Events.OnUsePower", "time");
            }
        }
        public void INPUT_PowerSplitInHalf()
        {
            if (PowerAmountClearHalf > 0)
            {
                PowerAmountClearHalf--;
                for (int i = 0; i < MapImages.Count; i++)
                {
                    switch (SideToClear)
                    {
                        case "LEFT":
                            // In each row, LEFT clears the first Count / 2 cells and RIGHT clears
                            // the rest, so a 5-cell row loses 2 cells on the left or 3 on the
                            // right. With NONE, the charge is spent and nothing is cleared.
                            for (int j = 0; j < MapImages[i].Count / 2; j++)
                            {
                                MapImages[i][j].Clear();
                            }
                            break;
                        case "RIGHT":
                            for (int j = MapImages[i].Count / 2; j < MapImages[i].Count; j++)
                            {
                                MapImages[i][j].Clear();
                            }
                            break;
                    }

                }
                OddOneOutServices.LogEvent("OddOneOut.Events.OnUsePower", "split");
            }
        }
        public void INPUT_PowerShowSolution()
        {
            if (PowerAmountRevealOne > 0)
            {
                PowerAmountRevealOne--;
                // Shows the tick on one random odd cell still in RemainingImages. Random.Range
                // excludes its upper bound.
                RemainingImages[Random.Range(0, RemainingImages.Count)].TickImage.gameObject.SetActive(true);
                OddOneOutServices.LogEvent("OddOneOut.Events.OnUsePower", "solution");
            }
        }
        public void INPUT_PowerSkipLevel()
        {
            if (PowerAmountSkipLevel > 0)
            {
                PowerAmountSkipLevel--;
                // Advances the saved level and loads the menu scene.
                INPUT_BackToMenu();
                OddOneOutServices.LogEvent("OddOneOut.Events.OnUsePower", "skip");
            }
        }

        public void INPUT_Pause()
        {
            IsPaused = !IsPaused;
        }

        /// <summary>
        /// Moves the saved level by IncDec and wraps past either end. With 10 levels, -1 from 0
        /// gives 9 and +1 from 9 gives 0. The game scene then restarts.
        /// </summary>
        public void INPUT_PreviousNext(int IncDec)
        {
            int Level = PlayerPrefs.GetInt("Level" + LoadLevelFolder);
            Level += IncDec;
            if (Level < 0)
            {
                Level = O1ODL.OddOneOutList.Count - 1;
            }

            if (Level >= O1ODL.OddOneOutList.Count)
            {
                Level = 0;
            }


            PlayerPrefs.SetInt("Level" + LoadLevelFolder, Level);
            // Writes PlayerPrefs to storage before the scene changes.
            PlayerPrefs.Save();
            SceneManager.LoadScene("OddOneOut_Game");


        }
    }

    
}
