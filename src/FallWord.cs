using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One word of the level with its picture. A boss level holds several, one shown at a time; its
/// next and previous buttons switch to the other words.
/// </summary>
public class FallWord : MonoBehaviour
{
    public Word Word;
    public Image Picture;
    public GameObject NextButton;
    public GameObject PreviousButton;

    public void SetUp(Word word, bool ShowButtons)
    {
        Word = word;
        Picture.sprite = word.Image;
        GetComponent<Image>().color = word.BackColor;
        NextButton.SetActive(ShowButtons);
        PreviousButton.SetActive(ShowButtons);
    }

    public void OnNextButtonClicked()
    {
        GameController.obj.SwitchWord(1);
    }

    public void OnPreviousButtonClicked()
    {
        GameController.obj.SwitchWord(-1);
    }
}
