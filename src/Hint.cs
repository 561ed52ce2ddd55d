/*
 * Manages a row of letter boxes for a word puzzle: ShowHint builds one box per letter from a
 * template, the ShowLetterOnSprite overloads fill or animate those boxes, and ShowWrongLetter
 * appends red boxes that the Destroy methods later clear. Answer boxes and red boxes share the
 * same clone name, so the Hints array is what tells them apart. Feedback methods flash an overlay
 * sized to the row or shake boxes, and each effect undoes itself on a timer. In a shuffle
 * tutorial, a letter is detached, flown in, reattached in PutBack, and the tutorial is then
 * closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Hint : MonoBehaviour {

	[SerializeField]
	private GameObject HintObject;
	[SerializeField]
	private RectTransform HintBack;

	[SerializeField]
	private RectTransform WinRect;
	[SerializeField]
	private Sprite Correct;
	[SerializeField]
	private Sprite Wrong;

	[SerializeField]
	private Sprite RedSprite;
	[SerializeField]
	private Sprite YellowSprite;
	[SerializeField]
	private Sprite WhiteSprite;
	
	public RectTransform[] Hints;

	/// <summary>
	/// Shared between the tutorial animation and the PutBack and DesableTutorial callbacks; only
	/// the last animated index is kept.
	/// </summary>
	private int HintNumberToPutBack;
	private string HintNameToPutBack = string.Empty;

	private void Start()
	{
		HintObject.transform.Find("Letter").GetComponent<Text>().fontSize = 200;
	}

	public void ShowHint(int NumberOfLetter)
	{
		// Removes every box from the previous row, answer and red alike, by matching the clone
		// name.
		Transform[] Childrens = transform.GetComponentsInChildren<Transform>();
		foreach (Transform Children in Childrens)
		{
			if (Children.name == "Hint1(Clone)")
			{
				Destroy(Children.gameObject);
			}
		}
		// The grid lays out the new boxes and is switched off 0.1 seconds later, so the manual
		// anchoredPosition set in ShowWrongLetter is not overridden.
		GetComponent<GridLayoutGroup>().enabled = true;
		Hints = new RectTransform[NumberOfLetter];
		for (int i = 0; i < NumberOfLetter; i++)
		{
			GameObject newHint = Instantiate(HintObject, transform);
			newHint.transform.localScale = Vector3.one;
			Hints[i] = newHint.GetComponent<RectTransform>();
			
			newHint.SetActive(true);
		}
		// The width is 77 per box plus 16 padding, so 5 letters give 401.
		HintBack.sizeDelta = new Vector2(NumberOfLetter * 77 + 16, 95);
		Invoke("DesableGrid", 0.1f);
	}

	void DesableGrid()
	{
		GetComponent<GridLayoutGroup>().enabled = false;
	}

	public void ShowWrongLetter(string LetterToShow)
	{
		print(LetterToShow);
		for (int i = 0; i < LetterToShow.Length; i++)
		{
			GameObject newHint = Instantiate(HintObject, transform);
			newHint.transform.localScale = Vector3.one;
			newHint.GetComponent<Image>().sprite = RedSprite;
			newHint.transform.Find("Letter").GetComponent<Text>().text = LetterToShow[i].ToString();
			newHint.transform.Find("Letter").gameObject.SetActive(true);
			newHint.transform.Find("Char").gameObject.SetActive(false);
			newHint.GetComponent<RectTransform>().sizeDelta = new Vector2(75, 75);
			// The new box is already the last child, so childCount - 2 is the box before it, and
			// each red box lands 100 units right of the previous one.
			newHint.GetComponent<RectTransform>().anchoredPosition = transform.GetChild(transform.childCount - 2).GetComponent<RectTransform>().anchoredPosition + new Vector2(100, 0);
			
			newHint.SetActive(true);
			
		}
	}

	public void DestroyLastWrongLetters(int LetterToRemove)
	{
		for (int i = LetterToRemove - 1; i >= 0; i--)
		{
			print(transform.childCount);
			// Destroy waits until the end of the frame, so childCount stays fixed during the loop.
			// With 5 children and LetterToRemove 2, indices 3 then 4 go.
			Destroy(transform.GetChild(transform.childCount - 1 - i).gameObject);
		}
	}

	public void DestroyWrongLetters()
	{
		RectTransform[] Childrens = transform.GetComponentsInChildren<RectTransform>();
		foreach (RectTransform Children in Childrens)
		{
			// Answer boxes are kept, so only red boxes with the clone name are destroyed.
			if (Hints.Contains(Children))
				continue;
			if (Children.name == "Hint1(Clone)")
			{
				Destroy(Children.gameObject);
			}
		}
	}

	public void ShowLetterOnSprite(int Index, string Let)
	{
		Hints[Index].Find("Letter").GetComponent<Text>().text = Let;
	}

	public void ShowLetterOnSprite(string[] hintArray, int[] toAnimate)
    {
		for (int i = 0; i < Hints.Length; i++)
		{
			Hints[i].Find("Letter").gameObject.SetActive(false);
			Hints[i].Find("Char").gameObject.SetActive(false);
			if (!string.IsNullOrEmpty(hintArray[i]))
			{
				HintNameToPutBack = "Letter";
				Hints[i].Find("Letter").GetComponent<Text>().text = hintArray[i];
				Hints[i].Find(HintNameToPutBack).gameObject.SetActive(true);
				if (toAnimate.Contains(i))
				{
					// With the tutorial panel showing, the letter flies in from the hint button
					// and PutBack runs when it lands; otherwise it only pops in from zero scale.
					if (GameObject.Find("Canvas").transform.Find("PanelTutHintShuffle").gameObject.activeInHierarchy)
					{
						// The letter is moved under the parent so it can travel over the layout,
						// and PutBack later looks it up there by the name "Letter".
						Hints[i].Find(HintNameToPutBack).SetParent(transform.parent);
						transform.parent.Find(HintNameToPutBack).SetAsLastSibling();
						iTween.MoveFrom(transform.parent.Find(HintNameToPutBack).gameObject, iTween.Hash("position", transform.parent.Find("HintButton").position, "time", 0.8f, "easetype", iTween.EaseType.easeOutQuart, "oncompletetarget", gameObject, "oncomplete", "PutBack"));
						HintNumberToPutBack = i;
					}
                    else
                    {
						iTween.ScaleFrom(Hints[i].Find(HintNameToPutBack).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
					}
				}
			}
		}
	}

	void PutBack()
	{
		// The flown letter is moved back into its box, which turns yellow and zooms;
		// DesableTutorial restores white 0.75 seconds later.
		transform.parent.Find(HintNameToPutBack).SetParent(Hints[HintNumberToPutBack]);
		Hints[HintNumberToPutBack].GetComponent<Image>().sprite = YellowSprite;
		Hints[HintNumberToPutBack].GetComponent<Animation>().Play("ZoomIt");
		Invoke("DesableTutorial", 0.75f);
	}

	void DesableTutorial()
	{
		Hints[HintNumberToPutBack].GetComponent<Image>().sprite = WhiteSprite;
		Transform Object = GameObject.Find("Canvas").transform;
		// The button and word are moved out to Keyboard before the panel is hidden, so they stay
		// visible.
		Object.Find("PanelTutHintShuffle/HintButton").SetParent(Object.Find("Keyboard"));
		Object.Find("PanelTutHintShuffle/HintWord").SetParent(Object.Find("Keyboard"));
		Object.Find("PanelTutHintShuffle").gameObject.SetActive(false);
		PPKeys.SaveInt("HintShuffle", 1);
		GameController.obj.IsGameOver = false;
	}

	public void ShowLetterOnSprite(string[] LettersArray)
	{
		for (int i = 0; i < LettersArray.Length; i++)
		{
			if (Hints.Length > i)
			{
				Hints[i].Find("Letter").gameObject.SetActive(false);
				Hints[i].Find("Char").gameObject.SetActive(false);
				if (!string.IsNullOrEmpty(LettersArray[i]))
				{
					Hints[i].Find("Letter").GetComponent<Text>().text = LettersArray[i];
					Hints[i].Find("Letter").gameObject.SetActive(true);
				}
			}
		}
		// Boxes beyond the supplied letters are blanked, so a shorter array leaves no stale
		// letters.
		if (LettersArray.Length < Hints.Length)
		{
			for (int i = LettersArray.Length; i < Hints.Length; i++)
			{
				Hints[i].Find("Letter").gameObject.SetActive(false);
				Hints[i].Find("Char").gameObject.SetActive(false);
			}
		}
	}

	Sprite GetSpriteFromHint(string HintText)
	{
		// Returns the image of the first letter in the selected word whose name matches, or null
		// if none does.
		foreach (Letter L in GameController.obj.SelectedFallWord.Word.Letters)
		{
			if (L.Name == HintText)
			{
				return L.CharImage;
			}
		}
		return null;
	}

	public void ShowCorrectOrWrong(bool Value)
	{
		WinRect.GetComponent<Image>().sprite = Value == true?Correct:Wrong;
		// At 77 per box plus 34, a 5-box row gives 419, which is 18 wider than the back panel.
		WinRect.sizeDelta = new Vector2(Hints.Length * 77 + 34, 105);
		WinRect.gameObject.SetActive(true);
		Invoke("DesableRect", 0.5f);
	}

	void DesableRect()
	{
		print("DesableRect");
		WinRect.gameObject.SetActive(false);
	}

	public void ShakeBox(int NumberOfBoxes)
	{
		StartCoroutine(Shake(NumberOfBoxes));
	}

	IEnumerator Shake(int NumberOfBoxes)
	{
		// Only boxes from index NumberOfBoxes onward shake, one every 0.15 seconds. Each box turns
		// white again 0.5 seconds after it turned yellow.
		for (int i = NumberOfBoxes; i < Hints.Length; i++)
		{
			Hints[i].GetComponent<Image>().sprite = YellowSprite;
			Hints[i].GetComponent<Animation>().Play("ShakeIt");
			StartCoroutine(RevertBack(i));
			yield return new WaitForSeconds(0.15f);
		}
	}

	IEnumerator RevertBack(int N)
	{
		yield return new WaitForSeconds(0.5f);
		Hints[N].GetComponent<Image>().sprite = WhiteSprite;
	}
}
