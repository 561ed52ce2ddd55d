using UnityEngine;

/// <summary>
/// A word bubble: rises by Speed units a second and shows its word's letters on its letter
/// renderers. Word holds 1-based letter ids, as the level files do.
/// </summary>
public class Bubble : MonoBehaviour
{
    public float Speed;
    public bool IsCorrect;
    public int[] Word;
    public SpriteRenderer[] LetterRenderers;

    void Start()
    {
        for (int i = 0; i < LetterRenderers.Length && i < Word.Length; i++)
        {
            LetterRenderers[i].sprite = BubblesAlphabetManager.Instance.Letters[Word[i] - 1];
        }
    }

    void Update()
    {
        transform.position += Vector3.up * Speed * Time.deltaTime;
    }
}
