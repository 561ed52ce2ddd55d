using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's snake: runs up the field at the difficulty's speed, goes sideways to the pointer
/// while it is held, and meets the words' blocks and the collectables on its way. A wrong hit
/// costs one length; the run ends at length 0 or on a red line, back to the Snake home, from
/// where the next run starts at the last checkpoint with the length saved there.
/// </summary>
public class SnakeMovement : MonoBehaviour
{
    public int Length;
    public int StartLength = 3;
    public float Radius = 0.2f;
    public float MaxX = 2.5f;
    public TextMeshPro LengthText;

    private readonly HashSet<SnakeBlock> passedBlocks = new HashSet<SnakeBlock>();
    private Camera mainCamera;

    private void Start()
    {
        mainCamera = Camera.main;
        Length = PlayerPrefs.GetInt("LengthSaved", StartLength);
        ShowLength();
    }

    private void Update()
    {
        var position = transform.position;
        position.y += DifficultyManager.Instance.GetSnakeSpeed() * Time.deltaTime;

        if (Input.GetMouseButton(0))
        {
            position.x = Mathf.Clamp(mainCamera.ScreenToWorldPoint(Input.mousePosition).x, -MaxX, MaxX);
        }

        transform.position = position;

        foreach (var hit in Physics2D.OverlapCircleAll(position, Radius))
        {
            var block = hit.GetComponent<SnakeBlock>();
            if (block != null)
            {
                if (passedBlocks.Add(block))
                {
                    Meet(block);
                }
                continue;
            }

            var collectable = hit.GetComponent<Collectable>();
            if (collectable != null)
            {
                Length += collectable.ExtraLive ? 1 : collectable.Points;
                ShowLength();
                Destroy(collectable.gameObject);
                continue;
            }

            // Nothing else on the field has a collider but the words' red lines.
            EndRun();
            return;
        }
    }

    private void Meet(SnakeBlock block)
    {
        var rowY = block.transform.position.y;
        block.Word.Hit(block);

        // One letter a row: the others of that row (and a replaced letter's flying copy) are passed.
        foreach (var other in block.Word.GetComponentsInChildren<SnakeBlock>())
        {
            if (Mathf.Abs(other.transform.position.y - rowY) < 0.01f)
            {
                passedBlocks.Add(other);
            }
        }
    }

    public void Shorten()
    {
        Length--;
        ShowLength();

        if (Length <= 0)
        {
            EndRun();
        }
    }

    /// <summary>
    /// Leaves the game for the Snake home; also the in-game home button's action.
    /// </summary>
    public void EndRun()
    {
        enabled = false;
        SceneManager.LoadScene("SnakeHome");
    }

    private void ShowLength()
    {
        if (LengthText != null)
        {
            LengthText.SetText(Length.ToString());
        }
    }
}
