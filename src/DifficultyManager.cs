/*
 * Measures how far the player has climbed in y and turns that distance into difficulty values.
 * Start records the player's height minus the distance saved in PlayerPrefs under "DistanceSaved",
 * so a resumed run carries on from the stored value. Every getter evaluates an inspector-set
 * AnimationCurve at GetDistance(). Until Start runs, initialPosY is zero, so distances read before
 * it are raw heights.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour
{
    public static DifficultyManager Instance;
    public Transform Player;
    public AnimationCurve WordMaxLength;
    public AnimationCurve WordReplaceChance;
    public AnimationCurve ExtraLiveChance;
    public AnimationCurve BreakersAvgCount;
    public AnimationCurve SnakeSpeed;

    private float initialPosY;

    void Awake()
    {
        Instance = this;
    }

    public float GetDistance()
    {
        return Player.transform.position.y - initialPosY;
    }

    void Start()
    {
        initialPosY = Player.transform.position.y;
        // Subtracting the saved distance shifts the baseline down. For example, with the player at
        // y=5 and 100 saved, initialPosY becomes -95, so GetDistance() starts at 100.
        initialPosY -= PlayerPrefs.GetInt("DistanceSaved", 0);
    }

    public int GetWordMaxLength()
    {
        // The cast truncates, so a curve value of 4.9 gives a maximum length of 4.
        return (int) WordMaxLength.Evaluate(GetDistance());
    }

    public float GetWordReplaceChance()
    {
        return WordReplaceChance.Evaluate(GetDistance());
    }

    public float GetExtraLiveChance()
    {
        return ExtraLiveChance.Evaluate(GetDistance());
    }

    public int GetBreakersCount()
    {
        float avg = BreakersAvgCount.Evaluate(GetDistance());
        // The deviation is uniform in [-1, 1]. With an average of 2.3, the count lands between 1.3
        // and 3.3 and rounds to 1, 2 or 3.
        float deviation = Random.value*2 - 1;
        float count = avg + deviation;

        return Mathf.RoundToInt(count);
    }

    public float GetSnakeSpeed()
    {
        return SnakeSpeed.Evaluate(GetDistance()) * SnakeConstantVariables.SpeedMultiplier;
    }
}
