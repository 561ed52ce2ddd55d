using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hexagon This class is reponsible for holding the Hexagons.
/// </summary>
public class Hexagon : MonoBehaviour
{
    /// <summary>
    /// Letters are assigned in this order, and the tutorial hand drags through them in this order.
    /// </summary>
    public List<HoverOverImage> Images;//all the letter images

    //The anchor positiong for Hexagon
    public List<Vector2> Hex8AnchorPos;
    /// <summary>
    /// Each list needs at least as many entries as its letter count, because letter i takes entry i
    /// after the shuffle.
    /// </summary>
    public List<Vector2> Hex7AnchorPos;
    public List<Vector2> Hex6AnchorPos;
    public List<Vector2> Hex5AnchorPos;
    public List<Vector2> Hex4AnchorPos;
    public List<Vector2> Hex3AnchorPos;

    public RectTransform rt;//rectTransform

    public Image HexagonCoverImg;//the hexagon cover Image

    public bool IsCovered;
    public float UncoverTimer; //the uncover time limit.

    public FallWord LettersOfThis; //the letters it holds.

    List<Letter> AlphabetList; //The alphabet list.

    /// <summary>
    /// start.
    /// </summary>
    void Start()
    {
        rt = GetComponent<RectTransform>();
        HexagonCoverImg.gameObject.SetActive(false);

    }

    /// <summary>
    /// update this function.
    /// </summary>
    void Update()
    {
        // Turns around z by PolygonRotationSpeed degrees per second; a speed near zero skips the
        // call.
        if (Mathf.Abs(GameController.obj.PolygonRotationSpeed) > 0.001f)
        {
            rt.Rotate(0, 0, GameController.obj.PolygonRotationSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Set Up.
    /// </summary>
    /// <param name="alphabet"></param>
    public void SetUp(List<Letter> alphabet,FallWord FW)
    {
        // Boss levels always rebuild. Other levels rebuild only when given a different FallWord,
        // so repeat calls with the same word keep the current layout.
        if (GameController.obj.BossLevel)
        {
            // Copies the list, so later changes to the caller's list do not affect this layout.
            AlphabetList = new List<Letter>(alphabet);
            LettersOfThis = FW;
            print("SetUp");
            SetupCircle();
        }
        else if (LettersOfThis != FW)
        {
            AlphabetList = new List<Letter>(alphabet);
            LettersOfThis = FW;
            print("SetUp");
            SetupCircle();
        }
    }
    /// <summary>
    /// Set up.
    /// </summary>
    public void SetUp()
    {
        SetupCircle();
    }
    /// <summary>
    /// Unhides the Hexagon.
    /// </summary>
    public void Uncover()
    {
        HexagonCoverImg.gameObject.SetActive(false);
		GameController.obj.UncoverHexagonButton.gameObject.SetActive (false);
        IsCovered = false;
    }
    /// <summary>
    /// Hides the Hexagonon.
    /// </summary>
    public void Cover()
    {
        HexagonCoverImg.gameObject.SetActive(true);
        GameController.obj.UncoverHexagonButton.gameObject.SetActive(true);
        IsCovered = true;
    }

    /// <summary>
    /// Calculates the positions
    /// </summary>
    public void SetupCircle()
    {
        StartCoroutine(AnimateLetters());
    }

    /// <summary>
    /// Animates the Letters.
    /// </summary>
    /// <returns></returns>
    IEnumerator AnimateLetters()
    {
        //set the position to the Hexagon pos.
        for (int i = 0; i < Images.Count ; i++)
        {
            // First pulls the active letters to the centre in 0.2 s, then waits that long before
            // spreading them out.
            if (Images[i].gameObject.activeInHierarchy)
            {
                Images[i].AnimateMeIn();
            }
        }
        yield return new WaitForSeconds(0.2f);
        List<Vector2> V2 = new List<Vector2>();
        // Only 3 to 8 letters have layouts. Any other count leaves V2 empty, and then V2[i] fails
        // for the first letter.
        switch (AlphabetList.Count)
        {
            case 8:
                V2 = new List<Vector2>(Hex8AnchorPos);
                break;
            case 7:
                V2 = new List<Vector2>(Hex7AnchorPos);
                break;
            case 6:
                V2 = new List<Vector2>(Hex6AnchorPos);
                break;
            case 5:
                V2 = new List<Vector2>(Hex5AnchorPos);
                break;
            case 4:
                V2 = new List<Vector2>(Hex4AnchorPos);
                break;
            case 3:
                V2 = new List<Vector2>(Hex3AnchorPos);
                break;
            default:
                break;
        }
        // Shuffling gives the same letters a new arrangement on each setup.
        V2 = Shuffle(V2);
        //now calculate positions.
        for (int i = 0; i < Images.Count; i++)
        {
            // Images past the letter count are hidden; letters beyond Images.Count are ignored.
            if (i >= AlphabetList.Count)
            {
                Images[i].gameObject.SetActive(false);
            }
            else
            {
                Images[i].gameObject.SetActive(true);
                Images[i].SetUp(AlphabetList[i]);
                Images[i].AnimateMeOut(V2[i]);
            }
        }
    }

    /// <summary>
    /// Shuffles the array list.
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    List<Vector2> Shuffle(List<Vector2> list)
    {
        // In-place shuffle: each slot swaps with a random slot at or after it. Random.Range's
        // upper bound is exclusive for ints. Returns the same list.
        for (int i = 0; i < list.Count; i++)
        {
            Vector2 Temp = list[i];
            int RandomIndex = Random.Range(i, list.Count);
            list[i] = list[RandomIndex];
            list[RandomIndex] = Temp;
        }
        return list;
    }
}
