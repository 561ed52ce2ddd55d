/*
 * Teaches the first bubble level in three stages. A correct bubble rises until it reaches a set
 * height, then time freezes and a hint shows until the player clicks a bubble. Next an incorrect
 * bubble rises, and the level counts as won once it passes MaxY unpopped. StartTutorial must be
 * called to create the first bubble, and the stage starts at CorrectBubbleFlying because that is
 * the enum's default value.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubblesTutorial : MonoBehaviour
{
    public Bubble BubblePrefab;
    public GameObject BubblePopEffectPrefab;
    public List<int[]> CorrectWords = new List<int[]>() { new[] { 18, 15, 12, 12 } };
    public List<int[]> IncorrectWords = new List<int[]>() { new[] { 1, 19, 4, 6 } };

    public int Speed = 2;
    public float MaxY = 5f;
    public BubblesLevelSwitchManager LevelSwitchManager;
    public Transform WinPanel;
    public GameObject Text1;
    public GameObject Text2;

    private Bubble activeBubble;
    private Camera mainCamera;
    private TutorialStage stage;

    void Start()
    {
        mainCamera = UnityEngine.Camera.main;
    }

    public void StartTutorial()
    {
        activeBubble = UnityEngine.Object.Instantiate(BubblePrefab, transform.position, UnityEngine.Quaternion.identity);
        activeBubble.Speed = Speed + UnityEngine.Random.Range(-0.5f, 0.5f);
        activeBubble.Word = CorrectWords[UnityEngine.Random.Range(0, CorrectWords.Count)];
    }

    // Update is called once per frame
    void Update()
    {
        if (stage == TutorialStage.CorrectBubbleFlying)
        {
            if (activeBubble.transform.position.y >= -1.5f)
            {
                // Freezing timeScale stops the bubble, but Update and mouse input keep running, so
                // the click below can resume play.
                Time.timeScale = 0f;
                Text1.SetActive(true);
                stage = TutorialStage.WaitingForClick;
            }
        }
        
        if (stage == TutorialStage.IncorrectBubbleFlying)
        {
            Text2.SetActive(activeBubble != null && activeBubble.transform.position.y >= -3f);
        }

        // Clicks are ignored before the freeze. After it, any clicked Bubble is popped and
        // replaced by a bubble carrying an incorrect word.
        if (stage != TutorialStage.CorrectBubbleFlying && Input.GetMouseButtonDown(0))
        {
            var collider = Physics2D.OverlapPoint(mainCamera.ScreenToWorldPoint(Input.mousePosition));
            if (collider != null)
            {
                var bubble = collider.GetComponent<Bubble>();
                if (bubble != null)
                {
                    Destroy(bubble.gameObject);
                    // Destroy takes effect at the end of the frame, so the popped bubble's
                    // position can still be read here.
                    Instantiate(BubblePopEffectPrefab, bubble.transform.position, Quaternion.identity);
                    activeBubble = UnityEngine.Object.Instantiate(BubblePrefab, transform.position, UnityEngine.Quaternion.identity);
                    activeBubble.Speed = Speed + UnityEngine.Random.Range(-0.5f, 0.5f);
                    activeBubble.Word = IncorrectWords[UnityEngine.Random.Range(0, IncorrectWords.Count)];
                    stage = TutorialStage.IncorrectBubbleFlying;
                    Time.timeScale = 1f;
                    Text1.SetActive(false);
                }
            }
        }

        // After the win, the destroyed bubble compares equal to null, so this block runs only
        // once.
        if (stage == TutorialStage.IncorrectBubbleFlying && activeBubble != null)
        {
            if (activeBubble.transform.position.y > MaxY)
            {
                Destroy(activeBubble.gameObject);
                Instantiate(BubblePopEffectPrefab, activeBubble.transform.position, Quaternion.identity);
                LevelSwitchManager.IncreaseLevel();
                WinPanel.gameObject.SetActive(true);
            }
        }
    }

    void OnDestroy()
    {
        // Restores normal time if the tutorial is destroyed while the game is frozen.
        Time.timeScale = 1f;
    }

    private enum TutorialStage
    {
        CorrectBubbleFlying,
        WaitingForClick,
        IncorrectBubbleFlying
    }
}
