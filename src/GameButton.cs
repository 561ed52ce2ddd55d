/*
 * Sets up one game tile from a Games record and loads that game's scene when the tile is clicked,
 * unless the record is locked. GenerateGameButtons creates the tile prefab and calls SetMe once.
 * The alignment helpers read NumberOfColumns, XCalculator and YCalculator from the
 * GenerateGameButtons found in the scene, so they depend on that object having already run
 * ProcessGamesJSON.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameButton : MonoBehaviour
{
    public int ID;

    [SerializeField]
    private Image DisplayNameImage;
    [SerializeField]
    private Image DescriptionImage;
    [SerializeField]
    private Image IconImage;
    [SerializeField]
    private Image ThisBackground;
    [SerializeField]
    private GameObject DefaultLockObject;

    /// <summary>
    /// Copied from the record's XP cost; a value above zero is also what marks the tile locked.
    /// </summary>
    public int XPPointToUnlock;

    public string UniqueName;

    void Start()
    {
    }

    /// <summary>
    /// Call this once per tile, because each call adds another click listener and does not replace
    /// an earlier one.
    /// </summary>
    public void SetMe(Games G)
    {
        ID = G.GameID;
        UniqueName = G.GameUniqueName;
        DisplayNameImage.sprite = G.DisplayImageSprite;
        IconImage.sprite = G.GameIcon;

        DefaultLockObject.SetActive(G.DefaultLock);
        XPPointToUnlock = G.XPPointtoUnlock;

        Vector2 VectorFromAlgin = GetVector2FromAlignment(G.Align);
        RectTransform MyRect = GetComponent<RectTransform>();
        // The lambda keeps its own copy of the Games struct, so a click checks the lock state
        // passed in here; clicking a locked tile does nothing.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (G.DefaultLock)
            {
            }
            else
            {
                DevToDevController.instance.AnalyticEvent(UniqueName);
                SceneManager.LoadScene(G.SceneNameToOpen);
            }
        });
    }

    /// <summary>
    /// Maps an alignment to a normalized point from (0,0) bottom-left to (1,1) top-right; for
    /// example, TopCenter gives (0.5, 1). None, or any value not listed, falls through to (0,0).
    /// </summary>
    private Vector2 GetVector2FromAlignment(Alignment alignment)
    {
        switch (alignment)
        {
            case Alignment.TopLeft:
                return new Vector2(0, 1);
                
            case Alignment.TopCenter:
                return new Vector2(0.5f, 1);
                
            case Alignment.TopRight:
                return new Vector2(1, 1);
                
            case Alignment.MiddleLeft:
                return new Vector2(0, 0.5f);
                
            case Alignment.MiddleCenter:
                return new Vector2(0.5f, 0.5f);
                
            case Alignment.MiddleRight:
                return new Vector2(1, 0.5f);
                
            case Alignment.BottomLeft:
                return new Vector2(0, 0);
                
            case Alignment.BottomCenter:
                return new Vector2(0.5f, 0);
                
            case Alignment.BottomRight:
                return new Vector2(1, 0);
             
        }
        return Vector2.zero;
    }

    /// <summary>
    /// X is the 1-based row and Y the 1-based column. Rows step downward, so with a YCalculator of
    /// 200, row 3 gives y = -(3-1)*200 = -400.
    /// </summary>
    private Vector2 GetPositionFromAlignment(Alignment alignment , int X , int Y)
    {
        Vector2 V = Vector2.zero;

        float YCalculator = FindObjectOfType<GenerateGameButtons>().YCalculator;
        V.y =   -(X - 1) * YCalculator;

        V.x = GetXByAlignment(alignment, Y);

        return V;
    }

    /// <summary>
    /// Left alignments in the first NumberOfColumns columns all get XCalculator*(columns-1). Right
    /// alignments count back from the parent's width: with width 1000, 3 columns, Y=2 and an
    /// XCalculator of 343.3, the result is 656.7. In the other cases, column 1 sits half its own
    /// width from the left edge, the last column sits half its width from the right edge, and the
    /// rest sit at (Y-1)*XCalculator plus half their width.
    /// </summary>
    private float GetXByAlignment(Alignment alignment, int Y)
    {
        int NumberOfColoumns = FindObjectOfType<GenerateGameButtons>().NumberOfColumns;
        float XCalculator = FindObjectOfType<GenerateGameButtons>().XCalculator;


        if(alignment == Alignment.BottomLeft || alignment == Alignment.MiddleLeft || alignment == Alignment.TopLeft)
        {
            if(Y <= NumberOfColoumns)
            {
                return XCalculator * (NumberOfColoumns - 1);
            }
        }

        if (alignment == Alignment.BottomRight || alignment == Alignment.MiddleRight || alignment == Alignment.TopRight)
        {
            if (Y <= NumberOfColoumns)
            {
                float width = transform.parent.GetComponent<RectTransform>().sizeDelta.x;
                return width - (NumberOfColoumns - Y) * XCalculator; 
            }
        }

        if (Y == 1)
        {
            float Half = GetComponent<RectTransform>().sizeDelta.x / 2;
            return Half;
        }
        else if (Y == NumberOfColoumns)
        {
            float width = transform.parent.GetComponent<RectTransform>().sizeDelta.x;

            float Half = GetComponent<RectTransform>().sizeDelta.x / 2;

            return width - Half;
        }


        return (Y - 1) * XCalculator + GetComponent<RectTransform>().sizeDelta.x / 2;
    }

}
