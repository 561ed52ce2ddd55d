/*
 * Runs a bubble level: it reads the speed, the spawn interval and two word lists from a text
 * resource, then launches one bubble per interval. Each bubble takes a word drawn without
 * replacement and is registered with the popper. On level 1 it hands these values to the tutorial
 * and disables itself. The level is won once every word is spawned and the popper holds no
 * bubbles, and play stops when no lives are left.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BubblesSpawner : MonoBehaviour
{
	public Bubble BubblePrefab;
	public float SpawnInterval = 3f;
	public int Speed = 2;
	public BubblePoper BubblePoper;
	public Text LevelNumText;
	public BubblesLevelSwitchManager LevelSwitchManager;
	public Transform WinPanel;
	public BubblesTutorial Tutorial;

	private float TimeToSpawn;
	private List<int[]> correctWords = new List<int[]>
	{
		new[] { 3, 1, 12, 12 },
		new[] { 2, 5, 12, 12 },
		new[] { 4, 5, 1, 18 },
		new[] { 11, 9, 19, 19 },
		new[] { 18, 15, 12, 12 }
	};
	private List<int[]> incorrectWords = new List<int[]>
	{
		new[] { 18, 18, 18, 18 },
		new[] { 1, 18, 15, 5 },
		new[] { 20, 9, 20, 15 },
		new[] { 6, 15, 12, 1 },
		new[] { 1, 19, 4, 6 }
	};

    public void LoadLevel(int levelNum)
    {
        // Files are looked up as Bubbles/level<N>, so level 3 loads Bubbles/level3. When a file is
        // missing, the built-in lists and values stay in use.
        var txtAsset = (TextAsset)Resources.Load("Bubbles/level" + levelNum, typeof(TextAsset));
        if (txtAsset == null)
        {
            Debug.LogError("No file for level found" + levelNum);
            return;
        }
        var lines = txtAsset.text.Split('\n');
        var speedLine = lines[0].Trim(' ', '\t', '\r');
        var tmpStr = speedLine.Substring("SPEED = ".Length);
        Speed = int.Parse(tmpStr);

        // The trailing 's' is trimmed as well, so "INTERVAL = 3s" yields "3". Each of the first
        // three lines must keep its exact prefix, or int.Parse throws.
        var intervalLine = lines[1].Trim(' ', '\t', '\r', 's');
        tmpStr = intervalLine.Substring("INTERVAL = ".Length);
        SpawnInterval = int.Parse(tmpStr);

        var adsLine = lines[2].Trim(' ', '\t', '\r', '%');
        tmpStr = adsLine.Substring("ADS = ".Length);
        var AdsInterstitialPercentage = int.Parse(tmpStr);

        // Skip(4) drops the three setting lines and the fourth line. Each remaining non-blank line
        // is a dash-separated word such as 1-2-3, and the Incorrect: line divides the correct
        // words from the incorrect ones.
        var wordsList = lines.Skip(4).Select(line => line.Trim(' ', '\t', '\r')).Where(line => line != string.Empty).ToList();
        var incorrectWordsIndex = wordsList.IndexOf("Incorrect:");
        correctWords = wordsList.Take(incorrectWordsIndex).Select(w => w.Split('-').Select(int.Parse).ToArray()).ToList();
        incorrectWords = wordsList.Skip(incorrectWordsIndex + 1).Select(w => w.Split('-').Select(int.Parse).ToArray()).ToList();
        Debug.LogFormat("Level {0}, {1}-{2}", levelNum, correctWords.Count, incorrectWords.Count);
    }

    private void Start()
	{
	    var curLevelNum = PlayerPrefs.GetInt("BubblesLevel", 1);
        LoadLevel(curLevelNum);
	    if (curLevelNum == 1)
	    {
            gameObject.SetActive(false);
	        BubblePoper.gameObject.SetActive(false);
	        Tutorial.Speed = Speed;
	        Tutorial.CorrectWords = correctWords;
	        Tutorial.IncorrectWords = incorrectWords;
	        Tutorial.StartTutorial();
	    }
	    else
	    {
	        Tutorial.gameObject.SetActive(false);
	    }
	    if (LevelNumText != null)
	    {
	        LevelNumText.text = "Level: " + curLevelNum;
	    }
	}

	private void Update ()
	{
		// TimeToSpawn starts at zero, so the first bubble spawns on the first frame. Adding the
		// interval, rather than resetting the timer, keeps the cadence steady when a frame
		// overshoots.
		TimeToSpawn -= Time.deltaTime;
		if (TimeToSpawn < 0) 
		{
			SpawnBubble();
			TimeToSpawn += SpawnInterval;
		}
	}

	private void SpawnBubble()
	{
		// The spawner stops once the level is lost, or once it is won below.
		if (BubblePoper.LifesLeft <= 0)
		{
			enabled = false;
			return;
		}
		// Until the popper's list is also empty, each tick just returns without spawning.
		if (incorrectWords.Count == 0 && correctWords.Count == 0)
	    {
	        if (BubblePoper.Bubbles.Count == 0)
	        {
	            LevelSwitchManager.IncreaseLevel();
                WinPanel.gameObject.SetActive(true);
                enabled = false;
	        }
	        return;
	    }
		var bubble = Instantiate(BubblePrefab, transform.position, Quaternion.identity);
		bubble.Speed = Speed + Random.Range(-0.5f, 0.5f);
		BubblePoper.Bubbles.Add(bubble);
		// While both lists hold words, a correct word is picked half the time. Once one list is
		// empty, the other is drained.
		if ((incorrectWords.Count == 0 || Random.value > 0.5f) && correctWords.Count > 0)
		{
			bubble.IsCorrect = true;
			var index = Random.Range(0, correctWords.Count);
			bubble.Word = correctWords[index];
			correctWords.RemoveAt(index);
		}
		else
		{
			bubble.IsCorrect = false;
			var index = Random.Range(0, incorrectWords.Count);
			bubble.Word = incorrectWords[index];
			incorrectWords.RemoveAt(index);
		}
		return;
	}
}
