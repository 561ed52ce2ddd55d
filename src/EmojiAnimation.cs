/*
 * Cycles this object's Image through three sprite sequences in turn, showing one frame every 0.033
 * s by re-scheduling ChangeSprite through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmojiAnimation : MonoBehaviour {


	[SerializeField] Sprite[] Array1;
	[SerializeField] Sprite[] Array2;
	[SerializeField] Sprite[] Array3;

	private Sprite[] SelectedArray;
	private int Index;

	private Image MyImage;

	// Use this for initialization
	void Start () {
		MyImage = GetComponent<Image>();
		SelectedArray = Array1;
		Index = 0;
		Invoke ("ChangeSprite",0.033f);
	}

	void ChangeSprite(){
		MyImage.sprite = SelectedArray[Index];
		Index++;
		// A finished sequence switches to the next one and waits 2.198, 2.42 or 2 s before its
		// first frame.
		if (Index == SelectedArray.Length) {
			Index = 0;
			if (SelectedArray == Array1) {
				SelectedArray = Array2;
				Invoke ("ChangeSprite",2.198f);
			} else if (SelectedArray == Array2) {
				SelectedArray = Array3;
				Invoke ("ChangeSprite",2.42f);
			} else if (SelectedArray == Array3) {
				SelectedArray = Array1;
				Invoke ("ChangeSprite", 2f);
			}
		} else {
			Invoke ("ChangeSprite",0.033f);
		}

	}


}
