/*
 * Runs the tutorial panels. These include a pointing hand that alternates its normal and tapped
 * sprites, and a popup whose text is typed one letter at a time. On the panel named
 * PanelTutBossLevel there is also a skip button, which stays locked behind a draining progress
 * fill and switches between NEXT and SKIP. For the tap tutorial, AnimateHand places the hand on a
 * hexagon's first letter and TapAndStart begins a drag in GameController.obj. StartDrag and
 * EndPosition then tween the hand from letter to letter, while SetPosition feeds each point to
 * MouseButton. When the hand runs out of active letters, the line is cleared and the loop
 * restarts; StopTutorial ends the whole loop. Several methods move keyboard controls between the
 * Canvas Keyboard and this panel, so later lookups by path depend on where each control currently
 * sits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial screen.
/// </summary>
public class TutorialScreen : MonoBehaviour
{
    public Transform Hand; //hand.
    [SerializeField]
    Sprite HandNormal; //the normal image
    [SerializeField]
    Sprite HandTapped; //tapped image.
    [SerializeField]
    Sprite SkipSprite; //the skip sprite
    [SerializeField]
    Sprite SkipIcon; //the skip icon.
    [SerializeField]
    Sprite NextSprite; //the next sprite
    [SerializeField]
    Sprite NextIcon; //the next icon
    [SerializeField]
    Sprite NextTextSprite; //the text next sprite
    [SerializeField]
    Sprite SkipTextSprite; //the text skip sprite.
    [SerializeField]
    private Image HandImage; //the sprite holder.

    [SerializeField]
    private Text PopupText; //the popup text.

    /// <summary>
    /// Index of the next character of the segment TextPopup is typing; it is reset to 0 at the
    /// start of each segment.
    /// </summary>
    private int Counter = 0; //the counter
    /// <summary>
    /// Hexagon whose letter images the hand walks across; AnimateHand sets it and EndOfAnimation
    /// reuses it to restart.
    /// </summary>
    private Hexagon SelectedHexagone; //the selected hexagon
    /// <summary>
    /// Index into SelectedHexagone.Images of the letter the hand is on. StartDrag tweens from this
    /// index to the next one.
    /// </summary>
    private int SelectedIndex; //the index of the list
    /// <summary>
    /// Set by TapAndStart. Only while it is true does SetPosition forward hand positions to
    /// MouseButton, so the opening move to the first letter draws nothing.
    /// </summary>
    private bool BeginDrag; //the begin drag
    /// <summary>
    /// start function.
    /// </summary>
    void Start()
    {

    }
    /// <summary>
    /// does the hand animation.
    /// </summary>
    public void HandAnimation(Vector3 Pos,string PopText)
    {
        // Both coroutines start together; TextPopup waits 1 s before showing any text.
        StartCoroutine(DoAnimation(Pos));
        StartCoroutine(TextPopup(PopText));
    }
    /// <summary>
    /// does the animation sequence.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoAnimation(Vector3 Pos)
    {
        Hand.position = Pos;
        // Loops until the coroutines are stopped or the object is disabled: the normal sprite
        // shows for 2 s, then the tapped sprite for 0.5 s.
        while (true)
        {
            HandImage.sprite = HandNormal;
            yield return new WaitForSeconds(2);
            HandImage.sprite = HandTapped;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// the text popup.
    /// </summary>
    /// <returns></returns>
    IEnumerator TextPopup(string PopText)
    {
        yield return new WaitForSeconds(1);
        transform.Find("PanelText").gameObject.SetActive(true);
        // Asterisks split the text into segments, and odd-indexed segments are drawn bold. For
        // example, "Tap *here* now" gives "Tap ", "here", " now", and "here" is bold. Empty
        // entries are removed, so text that starts with an asterisk shifts which segments count as
        // odd.
        string[] SplitString = PopText.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
        PopupText.text = string.Empty;

        if (transform.Find("ButtonSkip") != null)
        {
            transform.Find("ButtonSkip").gameObject.SetActive(true);
            transform.Find("Progress").gameObject.SetActive(true);
            transform.Find("Progress").GetComponent<Image>().fillAmount = 1;
            transform.Find("ButtonSkip").GetComponent<Button>().interactable = false;
            // The fill drains linearly from 1 to 0 over 0.034 s per character of the whole text,
            // asterisks included, which roughly matches the typing time. A 100-character text
            // takes 3.4 s. SetProgress receives each value, and EnableButton unlocks the button at
            // the end.
            iTween.ValueTo(transform.Find("ButtonSkip").gameObject, iTween.Hash("from", 1f, "to", 0f,"time",PopText.Length * 0.034f,"easetype",iTween.EaseType.linear,
            "onupdatetarget", gameObject, "onupdate", "SetProgress", "oncompletetarget", gameObject, "oncomplete", "EnableButton"));
        }
        for (int i = 0; i < SplitString.Length; i++)
        {
            //get the total length of this string.
            int StringLength = SplitString[i].Length;
            float NextLetterDelay = 0.034f;
            Counter = 0;
            while (Counter < StringLength)
            {

                // Each character gets its own <b> tags, so the rich text stays well formed however
                // far the typing has got.
                if (i % 2 == 1)
                {
                    PopupText.text += "<b>";
                }
                PopupText.text += SplitString[i].Substring(Counter, 1);
                if (i % 2 == 1)
                {
                    PopupText.text += "</b>";
                }
                Counter++;
                yield return new WaitForSeconds(NextLetterDelay);
            }
        }
    }

    /// <summary>
    /// set progress.
    /// </summary>
    /// <param name="value"></param>
    private void SetProgress(float value)
    {
        transform.Find("Progress").GetComponent<Image>().fillAmount = value;
    }

    /// <summary>
    /// enable Button
    /// </summary>
    private void EnableButton()
    {
        transform.Find("ButtonSkip").GetComponent<Button>().interactable = true;
        transform.Find("Progress").gameObject.SetActive(false);
        // On the boss panel, the whole panel also becomes a button, so a tap anywhere calls
        // ButtonSkip. The NEXT branch of ButtonSkip destroys this Button again.
        if (name == "PanelTutBossLevel")
            gameObject.AddComponent<Button>().onClick.AddListener(() => { ButtonSkip(); });
    }

    /// <summary>
    /// does animate the text.
    /// </summary>
    /// <param name="PopText"></param>
    public void AnimatePopupText(string PopText)
    {
        StartCoroutine(TextPopup(PopText));
    }

    /// <summary>
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        // Each time the boss panel is shown, it resets to its first step: the button is hidden and
        // labelled NEXT, with the next artwork. PanelText stays hidden on every panel until
        // TextPopup shows it.
        if (name == "PanelTutBossLevel")
        {
            transform.Find("ButtonSkip").gameObject.SetActive(false);
            transform.Find("ButtonSkip/Text").GetComponent<Text>().text = "NEXT";
            transform.Find("ButtonSkip").GetComponent<Image>().sprite = NextSprite;
            transform.Find("ButtonSkip/Image").GetComponent<Image>().sprite = NextIcon;
        }
        transform.Find("PanelText").gameObject.SetActive(false);

    }


    /// <summary>
    /// does skip the text.
    /// </summary>
    public void ButtonSkip()
    {
        // The behaviour is chosen by this GameObject's name.
        if(name == "PanelTutIncorrectLettres")
        {
            // Resumes play and returns HintWord to Keyboard, drawn last. It then closes the panel
            // and records in PPKeys that this tutorial has been seen.
            GameController.obj.IsGameOver = false;
            transform.Find("HintWord").SetParent(GameObject.Find("Canvas").transform.Find("Keyboard"));
            GameObject.Find("Canvas").transform.Find("Keyboard/HintWord").SetAsLastSibling();
            gameObject.SetActive(false);
            PPKeys.SaveInt("IncorrectLetters", 1);
        }
        else if(name == "PanelTutBossLevel")
        {
            // The label text doubles as the step state: NEXT means the first page is still
            // showing.
            if (transform.Find("ButtonSkip/Text").GetComponent<Text>().text == "NEXT")
            {
                transform.Find("ButtonSkip/Text").GetComponent<Text>().text = "SKIP";
                transform.Find("ButtonSkip").GetComponent<Image>().sprite = SkipSprite;
                transform.Find("ButtonSkip/Image").GetComponent<Image>().sprite = SkipIcon;

                transform.Find("ButtonSkip").gameObject.SetActive(false);
                transform.Find("PanelText").gameObject.SetActive(false);
                Destroy(GetComponent<Button>());

                // Pulls the keyboard's ButtonNext into this panel at child index 3 and shows
                // NextWord. It then restarts the tapping hand at the hand's current position.
                GameObject.Find("Canvas").transform.Find("Keyboard/ButtonNext").SetParent(transform);
                transform.Find("ButtonNext").SetSiblingIndex(3);
                transform.Find("NextWord").gameObject.SetActive(true);
                Hand.gameObject.SetActive(true);


                StartCoroutine(DoAnimation(Hand.position));
            }
            else
            {
                // Second step: resumes play and reparents the first word's Next and Previous
                // buttons under that word, drawn last. The selected hexagon goes under Keyboard,
                // drawn first. Finally it closes the panel and saves BossTutorialShown.
                GameController.obj.IsGameOver = false;
                GameController.obj.WordsInLevel[0].NextButton.transform.SetParent(GameController.obj.WordsInLevel[0].transform);
                GameController.obj.WordsInLevel[0].NextButton.transform.SetAsLastSibling();
                GameController.obj.WordsInLevel[0].PreviousButton.transform.SetParent(GameController.obj.WordsInLevel[0].transform);
                GameController.obj.WordsInLevel[0].PreviousButton.transform.SetAsLastSibling();
                GameController.obj.SelectedHexagon.transform.SetParent(GameObject.Find("Canvas").transform.Find("Keyboard"));
                GameController.obj.SelectedHexagon.transform.SetAsFirstSibling();
                gameObject.SetActive(false);
                PPKeys.SaveInt("BossTutorialShown", 1);
            }
        }
    }

    /// <summary>
    /// end the boss level tutorial.
    /// </summary>
    public void EndBossLevelTut()
    {

        GameController.obj.IsGameOver = false;
        // Moves ButtonNext from this panel back under Keyboard at sibling index 2, after play has
        // resumed.
        transform.Find("ButtonNext").SetParent((GameObject.Find("Canvas").transform.Find("Keyboard")));
        GameObject.Find("Canvas").transform.Find("Keyboard/ButtonNext").SetSiblingIndex(2);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// animates the hand.
    /// </summary>
    public void AnimateHand(Hexagon SelectedHex)
    {
        Hand.gameObject.SetActive(true);
        SelectedHexagone = SelectedHex;
        HandImage.sprite = HandNormal;
        SelectedIndex = 0;
        // A replay or restart begins a new drag, so the hand moves without MouseButton until
        // TapAndStart.
        BeginDrag = false;
        // The hand starts on the first letter image; the tap follows 0.35 s later.
        SetPosition(SelectedHexagone.Images[SelectedIndex].transform.position);
        Invoke("TapAndStart", 0.35f);
    }

    /// <summary>
    /// does the settting position.
    /// </summary>
    void SetPosition(Vector3 Pos)
    {
        Hand.position = new Vector3(Pos.x, Pos.y, Hand.position.z);
        if (BeginDrag)
        {
            // During a drag, each tween step reaches GameController as if the pointer were at the
            // hand's position.
            GameController.obj.MouseButton(Hand.position);
        }
    }

    /// <summary>
    /// does tap and start.
    /// </summary>
    void TapAndStart()
    {
        HandImage.sprite = HandTapped;
        // The drag begins at the current letter, which is index 0 after AnimateHand.
        GameController.obj.BeginDrag(SelectedHexagone.Images[SelectedIndex].transform.position);
        BeginDrag = true;
        StartDrag();
    }

    /// <summary>
    /// start drag.
    /// </summary>
    void StartDrag()
    {
        // Tweens from the current letter to the next one in Images order over 1 s. SetPosition
        // receives each interpolated position, and EndPosition runs on arrival.
        iTween.ValueTo(gameObject, iTween.Hash("name", "TapTutorialTweening", "from", SelectedHexagone.Images[SelectedIndex].transform.position, "to", SelectedHexagone.Images[SelectedIndex + 1].transform.position,
            "time", 1f, "easetype", iTween.EaseType.linear,
           "onupdatetarget", gameObject, "onupdate", "SetPosition",
           "oncompletetarget", gameObject, "oncomplete", "EndPosition"));
    }

    /// <summary>
    /// end position.
    /// </summary>
    void EndPosition()
    {
        SelectedIndex++;
        // The walk continues only if there is a further image and it is active. Hexagon
        // deactivates images beyond the word's letter count. With 4 letters, arriving at 1 and 2
        // adds the position and continues; at 3, image 4 is inactive, so the animation ends.
        if (SelectedHexagone.Images.Count > SelectedIndex + 1)
        {
            if (SelectedHexagone.Images[SelectedIndex + 1].gameObject.activeInHierarchy)
            {
                GameController.obj.AddNewPosition(SelectedHexagone.Images[SelectedIndex].transform.position);
                // A 0.1 s pause comes before the next leg.
                Invoke("StartDrag", 0.1f);
            }
            else
            {
                // Coroutines can't start on an inactive object, so a panel closed mid-walk just
                // stops.
                if (gameObject.activeInHierarchy)
                    StartCoroutine(EndOfAnimation());
            }
        }
        else
        {
            if (gameObject.activeInHierarchy)
                StartCoroutine(EndOfAnimation());

        }
    }

    /// <summary>
    /// end of animation.
    /// </summary>
    /// <returns></returns>
    IEnumerator EndOfAnimation()
    {
        // Holds the finished path for 0.5 s, clears the line, then restarts from the first letter
        // after another 1 s.
        yield return new WaitForSeconds(0.5f);
        HandImage.sprite = HandNormal;
        GameController.obj.LRController.SetVertexCount(0);
        GameController.obj.LRController.ResetPoint();
        yield return new WaitForSeconds(1);
        AnimateHand(SelectedHexagone);
    }

    /// <summary>
    /// stops the tutorial.
    /// </summary>
    public void StopTutorial()
    {
        // Stops the drag tween, the pending TapAndStart or StartDrag and every coroutine, then
        // clears the drawn line.
        iTween.Stop(gameObject);
        CancelInvoke();
        StopAllCoroutines();
        GameController.obj.LRController.SetVertexCount(0);
        GameController.obj.LRController.ResetPoint();
        Hand.gameObject.SetActive(false);
    }


    /// <summary>
    /// makes the hint shuggle tutor
    /// </summary>
    public void MakeHintShuffleTutorial()
    {
        // Moves HintWord, HintButton and ResetLettersButton from Keyboard into this panel, shows
        // it, and blocks normal input by setting IsGameOver.
        Transform MyTransform = GameObject.Find("Canvas").transform;
        MyTransform.Find("Keyboard/HintWord").SetParent(transform);
        MyTransform.Find("Keyboard/HintButton").SetParent(transform);
        MyTransform.Find("Keyboard/ResetLettersButton").SetParent(transform);
        gameObject.SetActive(true);
        GameController.obj.IsGameOver = true;

        // Keeps the hand drawn above the controls just moved in.
        Hand.SetAsLastSibling();
        StartCoroutine(DoHintAnimation());
    }
    /// <summary>
    /// Do the hint animation.
    /// </summary>
    /// <returns></returns>
    IEnumerator DoHintAnimation()
    {
        // After 2 s, hides the arrows and returns only ResetLettersButton to Keyboard. HintWord
        // and HintButton stay in the panel while the tapping hand and TRY IT! appear.
        yield return new WaitForSeconds(2);
        transform.Find("Arrow1").gameObject.SetActive(false);
        transform.Find("Arrow2").gameObject.SetActive(false);
        transform.Find("ResetLettersButton").SetParent(GameObject.Find("Canvas").transform.Find("Keyboard"));
        Hand.gameObject.SetActive(true);
        StartCoroutine(DoAnimation(Hand.position));
        transform.Find("TryIt/Text").GetComponent<Text>().text = "TRY IT!";
        transform.Find("TryIt").gameObject.SetActive(true);
    }
}
