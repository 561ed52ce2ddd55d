/*
 * Tracks the current level stored under the BonzaLevel key, moves between levels by reloading the
 * scene, and detects completion. CrosswordSpawner fills BlocksOnField. Each frame Update drops
 * destroyed blocks and treats a single remaining block as a solved level.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSwitchManager : MonoBehaviour
{
    public Text CurrentLevel;
    public GameObject LevelSuccessPanel;
    public GameObject HudPanel;
    public GameObject LevelSuccessPanelWorld;
    public HashSet<BonzaBlock> BlocksOnField = new HashSet<BonzaBlock>();
    
    private void Start()
    {
        var currentLevel = PlayerPrefs.GetInt("BonzaLevel", 1);
        CurrentLevel.text = currentLevel.ToString();
    }

    public void IncreaseLevel()
    {
        int level = PlayerPrefs.GetInt("BonzaLevel", 1) + 1;
        // Caps the stored level at GetLevelsCount: with 10 levels, 9 goes to 10 and 10 stays 10.
        if (level > CrosswordsGenerator.GetLevelsCount() - 1)
        {
            level = CrosswordsGenerator.GetLevelsCount();
        }
        PlayerPrefs.SetInt("BonzaLevel", level);
    }

    public void GoToLevel(int offset)
    {
        int level = PlayerPrefs.GetInt("BonzaLevel", 1) + offset;
        // Clamps to the range 1 to GetLevelsCount, then reloads the scene so the spawner builds
        // that level.
        if (level <= 0)
        {
            level = 1;
        }
        if (level > CrosswordsGenerator.GetLevelsCount())
        {
            level = CrosswordsGenerator.GetLevelsCount();
        }
        PlayerPrefs.SetInt("BonzaLevel", level);
        
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GoHome()
    {
        SceneManager.LoadScene("BonzaHome");
    }

    private void Update()
    {
        // Destroyed Unity objects compare equal to null, so this removes blocks destroyed since
        // the last frame.
        BlocksOnField.RemoveWhere(b => b == null);
        if (BlocksOnField.Count == 1)
        {
            // The level is raised first, so the analytics event below reports the next level's
            // number.
            IncreaseLevel();
            LevelSuccessPanel.SetActive(true);
            HudPanel.SetActive(false);
            LevelSuccessPanelWorld.SetActive(true);
            var currentLevel = PlayerPrefs.GetInt("BonzaLevel", 1);
            BonzaAnalyticsHelper.AnalyticsEvent("BonzaLevelCompmleted", currentLevel, (int)Time.timeSinceLevelLoad);


			if (CrosswordsGenerator.LevelAdsIndex > 0 && GameObject.Find("AdvertiseController") != null )
			{
                GameObject.Find("AdvertiseController").SendMessage("ShowAd", CrosswordsGenerator.LevelAdsIndex);
            }

            // Disabling the component stops Update, so completion runs only once.
            this.enabled = false;
            BlocksOnField.First().CenterOnScreen();
        }
    }
}
