using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One row of letter blocks on the snake's way, in a field of Cells cells of CellSize: an
/// obstacle (random letters, every hit is wrong), a knockout word (one extra letter to knock out)
/// or a replace word (one wrong letter to put right). Its breakers are single blocks a row below,
/// in front of letters other than the one to hit.
/// </summary>
public class SnakeWord : MonoBehaviour
{
    public SnakeBlock BlockPrefab;
    public float CellSize = 0.55f;
    public int Cells = 10;
    public float AssembleSpeed = 2f;
    public bool ToRight;
    public SnakeWord PreviousWord;
    public GameObject RedLine;
    public SnakeBlock[] WordLetters;

    private readonly List<SnakeBlock> breakers = new List<SnakeBlock>();
    private readonly List<int> breakerCells = new List<int>();
    private int extraNum = -1;
    private bool knockout;
    // The letter a hit block takes in a replace word; 0 in the others.
    private int replaceWith;
    private bool assembling;

    public void InitializeAsObstacle(ModelWord word, int breakersCount)
    {
        Build(word, 0, breakersCount, null);
    }

    public void InitializeAsKnockout(ModelWord word, int letter, int breakersCount)
    {
        knockout = true;
        Build(word, letter, breakersCount, "TutorialKnockout");
    }

    public void InitializeAsReplace(ModelWord word, int oldLetter, int newLetter, int breakersCount)
    {
        replaceWith = oldLetter;
        Build(word, newLetter, breakersCount, "TutorialReplace");
    }

    private void Build(ModelWord word, int extraLetter, int breakersCount, string tutorialKey)
    {
        WordLetters = new SnakeBlock[word.Length];

        for (int i = 0; i < word.Length; i++)
        {
            WordLetters[i] = NewBlock(word.Letters[i]);

            if (extraNum < 0 && extraLetter > 0 && word.Letters[i] == extraLetter)
            {
                extraNum = i;
                WordLetters[i].IsExtra = true;

                if (tutorialKey != null)
                {
                    WordLetters[i].AssociatedMessage = TutorialMessage.Pending(tutorialKey);
                }
            }
        }

        var free = Enumerable.Range(0, word.Length).Where(i => i != extraNum).ToList();

        for (int n = 0; n < breakersCount && free.Count > 0; n++)
        {
            var num = free[Random.Range(0, free.Count)];
            free.Remove(num);

            var breaker = NewBlock(Random.Range(1, 27));
            breaker.name = "Breaker";
            breakers.Add(breaker);
            breakerCells.Add(num);
        }
    }

    private SnakeBlock NewBlock(int letter)
    {
        SnakeBlock block = Instantiate(BlockPrefab, transform);
        block.LetterNum = letter;
        block.Word = this;
        // Named by its letter, e.g. "C", so the row reads as the word.
        block.name = ((char) (letter - 1 + 'A')).ToString();

        return block;
    }

    private void Start()
    {
        // ToRight, PreviousWord and RedLine are set after the Initialize call, so the row is laid
        // out here: at least WordsDistance above the previous word, the red line on the same row.
        if (PreviousWord != null)
        {
            var minY = PreviousWord.transform.position.y + SnakeConstantVariables.WordsDistance;

            if (transform.position.y < minY)
            {
                transform.position = new Vector3(transform.position.x, minY, transform.position.z);
            }
        }

        if (RedLine != null)
        {
            var linePosition = RedLine.transform.position;
            linePosition.y = transform.position.y;
            RedLine.transform.position = linePosition;
        }

        // The word stands against the right edge when ToRight, else against the left one.
        var firstCell = ToRight ? Cells - WordLetters.Length : 0;

        for (int i = 0; i < WordLetters.Length; i++)
        {
            WordLetters[i].transform.localPosition = CellPosition(firstCell + i, 0);

            // Once the extra letter is knocked out, the letters beyond it close the gap toward the edge.
            var shift = 0;
            if (knockout && extraNum >= 0)
            {
                if (ToRight && i < extraNum) shift = 1;
                if (!ToRight && i > extraNum) shift = -1;
            }

            WordLetters[i].WordAssembledPosition = CellPosition(firstCell + i + shift, 0);
        }

        for (int i = 0; i < breakers.Count; i++)
        {
            breakers[i].transform.localPosition = CellPosition(firstCell + breakerCells[i], -2 * CellSize);
            breakers[i].WordAssembledPosition = breakers[i].transform.localPosition;
        }
    }

    private Vector2 CellPosition(int cell, float y)
    {
        return new Vector2((cell - (Cells - 1) / 2f) * CellSize, y);
    }

    /// <summary>
    /// The snake ran into block: a replace word's block takes the right letter, any other is
    /// knocked out.
    /// </summary>
    public void Hit(SnakeBlock block)
    {
        if (replaceWith > 0)
        {
            block.ReplaceLetter(replaceWith);
        }
        else
        {
            block.FlyAway();
        }
    }

    public void DoneRight()
    {
        assembling = true;
    }

    public void DoneWrong()
    {
        FindObjectOfType<SnakeMovement>().Shorten();
    }

    private void Update()
    {
        if (assembling)
        {
            foreach (var block in WordLetters)
            {
                if (!block.IsExtra)
                {
                    block.transform.localPosition = Vector2.MoveTowards(block.transform.localPosition,
                        block.WordAssembledPosition, AssembleSpeed * Time.deltaTime);
                }
            }
        }

        // Words left far below the view are removed with their red line.
        if (Camera.main.transform.position.y > transform.position.y + 10f)
        {
            Destroy(gameObject);

            if (RedLine != null)
            {
                Destroy(RedLine);
            }
        }
    }
}
