/*
 * Drives one letter tile. SetUp shows the Letter as a sprite when it has one, or as text
 * otherwise. Mouse presses, and drags across the tile, report the letter and the tile's position
 * to GameController.obj. Each animation runs as a coroutine that samples AnimationCurves against
 * elapsed Time.time once per frame: one moves the tile to its parent's position, one moves it out
 * to a given anchor while bringing its scale back to 1, and one rocks it about z. Hexagon calls
 * the in-animation on every active tile, waits 0.2 s, and then calls SetUp and the out-animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Hover Over Image.
/// This class is the letter image behaviour.
/// </summary>
public class HoverOverImage : MonoBehaviour
{
    public Text Txt; //the Text component
    public Image Img; //the Image component
    public RectTransform rt; //the rect transform.

    public EventTrigger et; //reference of event trigger.

    public Letter Letter;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // The rect and the box collider both become 134 by 134, and the image is scaled by 1.34 so
        // it fills that area.
        Txt.fontSize = 150;
        GetComponent<RectTransform>().sizeDelta = new Vector2(134, 134);
        Img.transform.localScale = Vector3.one * 1.34f;
        GetComponent<BoxCollider2D>().size = new Vector2(134, 134);
    }

    /// <summary>
    /// Set Up.
    /// </summary>
    /// <param name="letter"></param>
    public void SetUp(Letter letter)
    {
        Letter = letter;
        Txt.text = Letter.Name;
        // A sprite takes precedence over text. The text is still assigned, so it is ready whenever
        // a letter without a sprite is shown.
        if (Letter.CharImage != null)
        {
            Img.sprite = Letter.CharImage;
            Img.enabled = true;
            Txt.enabled = false;
        }
        else
        {
            Img.enabled = false;
            Txt.enabled = true;
        }
    }

    /// <summary>
    /// On mouse down.
    /// </summary>
    void OnMouseDown()
    {
        if (GameController.obj.IsTapTut)
        {
            GameObject.Find("Canvas").transform.Find("PanelTutHowToPlay").GetComponent<TutorialScreen>().StopTutorial();
        }
        // Input is accepted only while the game is running, or during the tap tutorial even if
        // IsGameOver is set.
        if (!GameController.obj.IsGameOver || GameController.obj.IsTapTut)
        {
            GameController.obj.BeginDrag(Letter,transform.position,this);
            transform.localScale = Vector3.one * 1.1f;
        }
    }

    /// <summary>
    /// On mouse enter
    /// </summary>
    void OnMouseEnter()
    {
        // Entering the tile extends the path only while the primary button is held, which turns a
        // press-and-slide into a word drag.
        if (Input.GetMouseButton(0))
        {
           
            if (!GameController.obj.IsGameOver || GameController.obj.IsTapTut)
            {
                GameController.obj.AddNewPosition(transform.position,Letter,this);
                transform.localScale = Vector3.one * 1.1f;
            }
        }
    }

    /// <summary>
    /// Animates the letters.
    /// </summary>
    public void AnimateMeIn()
    {
        StartCoroutine(DoAnimationIn());
    }

    /// <summary>
    /// Does the animation in.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoAnimationIn()
    {
        Vector3 Pos = transform.parent.position;
        Pos.z = transform.position.z;
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0,transform.position.x),
            new Keyframe(0.2f,Pos.x));
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), //New Keyframe(time, value)
            new Keyframe(0.2f,Pos.y));

        float startTime = Time.time;
        float distCovered = 0;
        // The loop exits on the first frame at or past 0.2 s. Because the curve clamps beyond its
        // last key, the tile lands exactly on the parent's x and y.
        while (distCovered < 0.2f)
        {
            distCovered = Time.time - startTime;
            transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Animates the letters.
    /// </summary>
    public void AnimateMeOut(Vector2 AncPos)
    {
        StartCoroutine(DoAnimationOut(AncPos));
    }

    /// <summary>
    /// Does the animation Out.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoAnimationOut(Vector2 Pos)
    {
        AnimationCurve curveX = new AnimationCurve(new Keyframe(0, transform.position.x),
            new Keyframe(0.2f, Pos.x));
        AnimationCurve curveY = new AnimationCurve(new Keyframe(0, transform.position.y), //New Keyframe(time, value)
            new Keyframe(0.2f, Pos.y));
        // Scale is driven from its current x value back to 1, undoing the 1.1 enlargement applied
        // when the tile is pressed or entered.
        AnimationCurve scale = new AnimationCurve(new Keyframe(0, transform.localScale.x), //New Keyframe(time, value)
           new Keyframe(0.2f, 1f));

        float startTime = Time.time;
        float distCovered = 0;
        while (distCovered < 0.2f)
        {
            distCovered = Time.time - startTime;
            transform.position = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            transform.localScale = Vector3.one * scale.Evaluate(distCovered);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Shaking the Letter.
    /// </summary>
    public void ShakeMe()
    {
        StartCoroutine(DoShake());
    }

    /// <summary>
    /// Do Shake.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoShake()
    {
        // Rocks to -20 degrees at 0.1 s, to +20 at 0.2 s, and back to 0 at 0.3 s.
        AnimationCurve curveZ = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.1f, -20),
            new Keyframe(0.2f, 20), new Keyframe(0.3f, 0));

        float startTime = Time.time;
        float distCovered = 0;
        while (distCovered < 0.3f)
        {
            distCovered = Time.time - startTime;
            transform.eulerAngles = new Vector3(0, 0,curveZ.Evaluate(distCovered));
            yield return new WaitForEndOfFrame();
        }
    }
}
