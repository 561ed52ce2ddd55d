/*
 * Keeps the saved BubblesLevel within the levels found under Resources/Bubbles. GoToLevel also
 * reloads the current scene, while IncreaseLevel only saves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BubblesLevelSwitchManager : MonoBehaviour
{
    /// <summary>
    /// Static cache, so the probing runs once per play session; -1 means not yet counted.
    /// </summary>
    private static int levelCount = -1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToLevel(int offset)
    {
        int currentLevel = PlayerPrefs.GetInt("BubblesLevel", 1);
        currentLevel += offset;
        // Clamps the level to the range 1 to the level count; with 5 levels, level 5 with offset
        // -6 becomes 1.
        if (currentLevel <= 0)
        {
            currentLevel = 1;
        }

        if (currentLevel > GetLevelCount())
        {
            currentLevel = GetLevelCount();
        }

        PlayerPrefs.SetInt("BubblesLevel", currentLevel);

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void IncreaseLevel()
    {
        int currentLevel = PlayerPrefs.GetInt("BubblesLevel", 1);
        currentLevel++;

        if (currentLevel >= GetLevelCount())
        {
            currentLevel = GetLevelCount();
        }

        PlayerPrefs.SetInt("BubblesLevel", currentLevel);
    }

    public static int GetLevelCount()
    {
        if (levelCount == -1)
        {
            levelCount = 0;

            TextAsset data = null;
            // Probes level1, level2 and so on until a load fails. With level1 to level5 present,
            // the loop stops at 6 and 5 is returned.
            do
            {
                levelCount++;
                data = Resources.Load("Bubbles/" + "level" + (levelCount), typeof(TextAsset)) as TextAsset;

            } while (data != null);
        }
        return levelCount - 1;
    }

    public void GoHome()
    {
        SceneManager.LoadScene("BubblesHome");
    }

}
