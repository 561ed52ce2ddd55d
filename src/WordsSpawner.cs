/*
 * Spawns a word object at this object's position every three seconds, and picks each time between
 * an obstacle word, one or two knockout words, or a replace word, sometimes adding an extra-life
 * pickup. Each new word keeps a reference to the word spawned before it through previousWord,
 * which chains the words together. Knockout and replace words also get a red line. Its width is
 * the number of cells the word leaves free in a ten-cell row, and its offset is on the side
 * opposite the word's direction.
 */
using UnityEngine;

public class WordsSpawner : MonoBehaviour
{
    public SnakeWord WordPrefab;
    public GameObject ExtraLivePrefab;
    public GameObject RedLinePrefab;

    /// <summary>
    /// Last spawned word. Each new word stores it as PreviousWord before it is replaced here.
    /// </summary>
    private SnakeWord previousWord;

    // Start is called before the first frame update
    private void Start()
    {
        // Spawn is invoked by name, so renaming the method silently stops all spawning. The first
        // call comes after one second, then one every three seconds.
        InvokeRepeating("Spawn", 1.0f, 3.0f);
    }

    private void Spawn()
    {
        // Until this key exists, every spawn is a single knockout word, and the early return skips
        // the extra-life roll.
        if (!PlayerPrefs.HasKey("TutorialKnockout"))
        {
            SpawnKnockoutWord();
            return;
        }

        // Each branch draws a fresh Random.value. With a replace chance of 0.3, this gives 10%
        // obstacle, 0.9 × 0.7 = 63% knockout and 27% replace.
        if (Random.value < 0.1f)
        {
            SpawnObstacleWord();
        }
        else if (Random.value > DifficultyManager.Instance.GetWordReplaceChance())
        {
            if (Random.value < 0.8f)
                SpawnKnockoutWord();
            else
                TrySpawnKnockoutWords();
        }
        else
        {
            SpawnReplaceWord();
        }

        if (Random.value < DifficultyManager.Instance.GetExtraLiveChance())
            SpawnExtraLive();
    }

    private void SpawnObstacleWord()
    {
        SnakeWord word = Instantiate<SnakeWord>(WordPrefab);
        word.transform.position = transform.position;

        // Integer Random.Range excludes its maximum, so lengths run from 3 to max−1 and letters
        // from 1 to 24.
        int[] letters = new int[Random.Range(3, DifficultyManager.Instance.GetWordMaxLength())];

        for (int i = 0; i < letters.Length; i++)
        {
            letters[i] = Random.Range(1, 25);
        }

        word.InitializeAsObstacle(new ModelWord(letters), DifficultyManager.Instance.GetBreakersCount());
        word.ToRight = Random.value > 0.5f;
        word.PreviousWord = previousWord;
        previousWord = word;
    }

    private void SpawnKnockoutWord()
    {
        SnakeWord word = Instantiate<SnakeWord>(WordPrefab);
        word.transform.position = transform.position;

        int letter;

        var maxLength = DifficultyManager.Instance.GetWordMaxLength();
        ModelWord modelWord = SnakeWordsManager.GetWithExtraLetter(maxLength, out letter);

        word.InitializeAsKnockout(modelWord, letter, DifficultyManager.Instance.GetBreakersCount());
        word.ToRight = Random.value > 0.5f;
        word.PreviousWord = previousWord;

        // A four-letter word gives a width of 6 and x = ±2, before the 0.55 scaling in
        // SpawnRedLine.
        word.RedLine = SpawnRedLine(10 - modelWord.Length, (word.ToRight ? -1 : 1) * (modelWord.Length / 2f));

        previousWord = word;
    }

    private void TrySpawnKnockoutWords()
    {
        SnakeWord word = Instantiate<SnakeWord>(WordPrefab);
        word.transform.position = transform.position;

        int letter;

        var maxLength = DifficultyManager.Instance.GetWordMaxLength();

        // Capping the first word at four letters leaves room for a second word in the same row.
        if (maxLength > 4)
        {
            maxLength = 4;
        }

        ModelWord modelWord = SnakeWordsManager.GetWithExtraLetter(maxLength, out letter);

        // The two words split the breakers by integer division, so 3 gives each word 1.
        word.InitializeAsKnockout(modelWord, letter, DifficultyManager.Instance.GetBreakersCount() / 2);
        var firstLength = modelWord.Length;
        word.ToRight = Random.value > 0.5f;
        word.PreviousWord = previousWord;

        modelWord = SnakeWordsManager.GetWithExtraLetter(8 - word.WordLetters.Length, out letter);

        // Both words plus one gap cell must fit in ten cells. For example, lengths 4 and 3 give a
        // shared line of width 3 at x = 0.5, with the words heading left and right. Only the left
        // word becomes previousWord.
        if (modelWord.Length + word.WordLetters.Length + 1 <= 10)
        {
            word.ToRight = false;
            SnakeWord rightWord = Instantiate<SnakeWord>(WordPrefab);
            rightWord.transform.position = transform.position;

            rightWord.InitializeAsKnockout(modelWord, letter, DifficultyManager.Instance.GetBreakersCount() / 2);
            rightWord.ToRight = true;
            rightWord.PreviousWord = previousWord;

            word.RedLine = SpawnRedLine(10 - firstLength - modelWord.Length, (firstLength / 2f) - (modelWord.Length / 2f));
            rightWord.RedLine = word.RedLine;
        }
        else
        {
            // If the second word does not fit, it is left unused and the first is handled like a
            // single knockout word.
            word.RedLine = SpawnRedLine(10 - firstLength, (word.ToRight ? -1 : 1) * (firstLength / 2f));
        }
        

        previousWord = word;
    }

    private void SpawnReplaceWord()
    {
        SnakeWord word = Instantiate<SnakeWord>(WordPrefab);
        word.transform.position = transform.position;

        int oldLetter;
        int newLetter;

        var maxLength = DifficultyManager.Instance.GetWordMaxLength();
        ModelWord modelWord = SnakeWordsManager.GetWithReplacedLetter(maxLength, out oldLetter, out newLetter);

        word.InitializeAsReplace(modelWord, oldLetter, newLetter, DifficultyManager.Instance.GetBreakersCount());
        word.ToRight = Random.value > 0.5f;
        word.PreviousWord = previousWord;

        word.RedLine = SpawnRedLine(10 - modelWord.Length, (word.ToRight ? -1 : 1) * (modelWord.Length / 2f));

        previousWord = word;
    }

    private GameObject SpawnRedLine(int width, float x)
    {
        // 0.55 converts cell units into world units.
        var pos = new Vector2(x * 0.55f, transform.position.y);
        GameObject redLine = Instantiate<GameObject>(RedLinePrefab, pos, Quaternion.identity);
        // The prefab is one cell wide; the line covers the row's width cells the words leave free.
        redLine.transform.localScale = new Vector3(width, 1, 1);
        return redLine;
    }

    private void SpawnExtraLive()
    {
        // The pickup's x falls within ±2.65 world units, slightly below the spawner.
        var pos = new Vector2(0.53f * Random.Range(-5f, 5f), transform.position.y - 0.53f);
        Instantiate<GameObject>(ExtraLivePrefab, pos, Quaternion.identity);
    }
}
