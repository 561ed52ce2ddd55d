/*
 * Represents one letter block. It takes its sprite from AlphabetManager's letter table at
 * LetterNum-1. Replacing a letter spawns a clone that flies off while this block shows the new
 * letter, and knocking a block out makes it fly off itself. Either action calls DoneRight on Word
 * if the block was extra and DoneWrong otherwise. If a tutorial message is attached, the action
 * also records that step in PlayerPrefs.
 */
using UnityEngine;

public class SnakeBlock : MonoBehaviour
{
    public int LetterNum;
    public SpriteRenderer LetterRenderer;
    public bool IsExtra;
    public SnakeWord Word;
    public TutorialMessage AssociatedMessage;
    public Vector2 WordAssembledPosition;

    private bool isFlyingAway;
    private Vector2 flyingVelocity = new Vector2(-3, 4);

    void Start()
    {
        LetterRenderer.sprite = AlphabetManager.Instance.Letters[LetterNum - 1];
    }

    public void ReplaceLetter(int letter)
    {
        // The clone is made before the sprite changes, so the old letter flies away while this
        // block stays in the word.
        var newBlock = Instantiate(this, transform.parent);

		if(AssociatedMessage != null)
		{
			PlayerPrefs.SetInt("TutorialReplace", 1);
			AssociatedMessage.SuccessMessage();
		}

        newBlock.isFlyingAway = true;

        LetterRenderer.sprite = AlphabetManager.Instance.Letters[letter - 1];

        if (IsExtra)
        {
            Word.DoneRight();
        }
        else
        {
            Word.DoneWrong();
        }
    }

    public void FlyAway()
    {
        isFlyingAway = true;

		if(AssociatedMessage != null)
		{
			PlayerPrefs.SetInt("TutorialKnockout", 1);
			AssociatedMessage.SuccessMessage();
		}

        if (IsExtra)
        {
            Word.DoneRight();
        }
        else
        {
            Word.DoneWrong();
        }
    }

    void FixedUpdate()
    {
        if (isFlyingAway)
        {
            // A constant acceleration of (-4, -15) per second bends the starting velocity of (-3,
            // 4) into a leftward arc that falls.
            flyingVelocity += new Vector2(-4, -15)*Time.fixedDeltaTime;
            transform.Translate(flyingVelocity * Time.fixedDeltaTime, Space.World);
        
            // Spins the block at 300 degrees per second while it flies.
            transform.Rotate(0, 0, Time.fixedDeltaTime*300);
        }
    }
}
