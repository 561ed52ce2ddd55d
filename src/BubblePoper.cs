/*
 * Pops clicked bubbles and handles bubbles that rise above MaxY, tracking lives. A clicked bubble
 * that is not correct costs a life. An escaped correct bubble costs a life and pauses the game for
 * one real second while its word is spelled out. An escaped wrong bubble just disappears. A bubble
 * must be in the Bubbles list for the escape check to find it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubblePoper : MonoBehaviour
{
    public Transform CorrectWordPrefab;
    public GameObject BubblePopEffectPrefab;

    public Transform HeartsContainer;
    public Transform LoosePanel;

    private Camera mainCamera;
    public float MaxY = 5f;

    public int LifesLeft = 3;

    /// <summary>
    /// Spawned bubbles must be added here; a bubble is removed on pop or escape so it is handled
    /// only once.
    /// </summary>
    public List<Bubble> Bubbles = new List<Bubble>();

    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Collider2D hit = Physics2D.OverlapPoint(mousePos);

            if (hit != null)
            {
                Bubble bubble = hit.GetComponent<Bubble>();
                if (bubble != null)
                {
                    if (!bubble.IsCorrect)
                    {
                        RemoveLive();
                    }
                    // Destroy takes effect at the end of the frame, so the position is still
                    // readable for the pop effect below.
                    Destroy(bubble.gameObject);
                    GameObject.Instantiate(BubblePopEffectPrefab, bubble.transform.position, Quaternion.identity);
                    Bubbles.Remove(bubble);
                }
            }
        }

        Bubble outBubble = null;
        // Only the first escaped bubble is handled each frame; any others are caught on later
        // frames.
        foreach (Bubble bubble in Bubbles)
        {
            if (bubble.transform.position.y > MaxY)
            {
                outBubble = bubble;
                break;
            }
        }

        if (outBubble != null)
        {
            if (outBubble.IsCorrect)
            {
                // The coroutine runs up to its first yield at once, so the bubble leaves the list
                // before the next frame's scan.
                StartCoroutine(ShowCorrectBubblePoppedCoroutine(outBubble));
            }
            else
            {
                Bubbles.Remove(outBubble);
                Destroy(outBubble.gameObject);
            }

            GameObject.Instantiate(BubblePopEffectPrefab, outBubble.transform.position, Quaternion.identity);
        }

    }

    IEnumerator ShowCorrectBubblePoppedCoroutine(Bubble bubble)
    {
        Time.timeScale = 0;
        Bubbles.Remove(bubble);
        RemoveLive();

        Transform correctWord = GameObject.Instantiate(CorrectWordPrefab, bubble.transform.position + Vector3.down * 0.8f, Quaternion.identity);
        for (int i = 0; i < 4; i++)
        {
            // Word values are used as 1-based indexes: a value of 1 picks Letters[0]. Word needs
            // at least four entries, and the prefab needs four children.
            Sprite letterSprite = BubblesAlphabetManager.Instance.Letters[bubble.Word[i] - 1];
            correctWord.GetChild(i).GetComponent<SpriteRenderer>().sprite = letterSprite;
        }

        // The wait uses real time, because scaled time is frozen at zero.
        yield return new WaitForSecondsRealtime(1f);

        Time.timeScale = 1;

        Destroy(bubble.gameObject);
        Destroy(correctWord.gameObject);
    }

    void RemoveLive()
    {
        LifesLeft--;
        // Hearts are hidden from the last child down: with 3 lives, the first loss hides child 2.
        HeartsContainer.GetChild(LifesLeft).gameObject.SetActive(false);
        if (LifesLeft <= 0)
        {
            // Disables only this component, which stops input and escape checks once lives reach
            // zero and, unlike destroying it, lets a running escape coroutine restore the time scale.
            enabled = false;
            LoosePanel.gameObject.SetActive(true);
        }
    }

}
