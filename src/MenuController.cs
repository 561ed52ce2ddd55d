/*
 * On Start, finds every .txt file in the streaming-assets folder Maps/<SelectedChapterName>. For
 * each file it creates a button from PF_MapButton, stacks it under MapButtonListRT and hands it to
 * the button's LevelSelector. The list's height is then set so that every button fits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using JsonFx.Json;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
	public RectTransform MapButtonListRT;
	public GameObject PF_MapButton;
	string SelectedChapterName = "Icons";

	public const float MAP_BUTTON_PADDING_VERTICAL = 10;
	public const float MAP_BUTTON_PADDING_SIDES = 10;
	public const float MAP_BUTTON_HEIGHT = 150;


	// Use this for initialization
	void Start()
	{
		LoadMapFiles();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void LoadMapFiles()
	{
		//GET MAP FILES
		string path = Application.streamingAssetsPath + "/Maps/" + SelectedChapterName;
		var info = Directory.GetFiles(path, "*.txt");

		for (int i = 0; i < info.Length; i++)
		{
			string filePath = info[i];
			// Removes each ".txt" from the name, e.g. "Level1.txt" becomes "Level1".
			string FileName = Path.GetFileName(filePath).Replace(".txt", string.Empty);
			//MAKE BUTTONS
			GameObject newObj = Instantiate(PF_MapButton);
			RectTransform rt = newObj.GetComponent<RectTransform>();
			LevelSelector levelSelect = newObj.GetComponent<LevelSelector>();
			rt.SetParent(MapButtonListRT);
			rt.localScale = Vector3.one;
			rt.rotation = Quaternion.identity;
			// Each row is 160 units further down: i=0 gives y=-10, i=1 gives -170, i=2 gives -330.
			rt.anchoredPosition = new Vector2(0, -(MAP_BUTTON_PADDING_VERTICAL * (i + 1)) - (MAP_BUTTON_HEIGHT * i));
			rt.sizeDelta = new Vector2(-MAP_BUTTON_PADDING_SIDES, MAP_BUTTON_HEIGHT);
			levelSelect.SetUp(FileName, filePath);
		}

		// Covers every row plus the bottom padding, e.g. 3 files give 3*160+10 = 490.
		MapButtonListRT.sizeDelta = new Vector2(0, (info.Length * (MAP_BUTTON_PADDING_VERTICAL + MAP_BUTTON_HEIGHT)) + MAP_BUTTON_PADDING_VERTICAL);
	}
}
