/*
 * Moves a block of tiles after it is dropped. OnDropped picks a target: the drag start if any tile
 * would overlap another block's tile, otherwise the position rounded to whole units. Update glides
 * the block toward that target, and on arrival CheckConnectionPoints joins this block to a
 * neighbour when a joint lands on its matching tile. Joining turns on connector pieces on both
 * tiles, moves every child to the other block, widens that block's Bounds and destroys this one.
 */
using UnityEngine;

public class BonzaBlock : MonoBehaviour
{
    /// <summary>
    /// Box around the block's tiles, expressed relative to the block's pivot; it is used for drag
    /// clamping, centering and the tutorial's fit test.
    /// </summary>
    public Bounds Bounds;
    public bool IsAnimating = false;
    public Vector3 DragStartPosition;

    private Vector3 targetPosition;

    public void OnDropped()
    {
        IsAnimating = true;

        if(IntersectsAnyOtherBlock(Vector3.zero))
        {
            targetPosition = DragStartPosition;
        }
        else
        {
            // Rounds to the nearest whole-unit grid point, so (2.4, -1.6) becomes (2, -2), with z
            // set to 0.
            targetPosition = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y));
        }
    }

    /// <summary>
    /// Tests each own tile, shifted by offset, against every tile not parented directly to this
    /// block. Two tiles clash when their rounded x and y match; z is ignored.
    /// </summary>
    public bool IntersectsAnyOtherBlock(Vector3 offset)
    {
        foreach (BonzaTileObject ownTile in GetComponentsInChildren<BonzaTileObject>())
        {
            foreach (BonzaTileObject tile in FindObjectsOfType<BonzaTileObject>())
            {
                if (tile.transform.parent == transform) continue;

                Vector3 tilePos = tile.transform.position;
                Vector3 blockPos = ownTile.transform.position + offset;

                if(Mathf.RoundToInt(tilePos.x) == Mathf.RoundToInt(blockPos.x) &&
                    Mathf.RoundToInt(tilePos.y) == Mathf.RoundToInt(blockPos.y))
                    return true;
            }
        }

        return false;
    }

    public void CenterOnScreen()
    {
        IsAnimating = true;

        // Negating the bounds centre places the middle of the tiles at the world origin.
        targetPosition = -Bounds.center;
    }

    private void CheckConnectionPoints()
    {
        foreach(BlockConnectionPoint connectionPoint in GetComponentsInChildren<BlockConnectionPoint>())
        {
            var point = Physics2D.OverlapPoint(connectionPoint.transform.position);
            // Only a hit on the exact tile named as Target counts; any other collider under the
            // joint leaves the blocks apart.
            if(point != null && point.gameObject == connectionPoint.Target)
            {
                EnableConnectors(connectionPoint);
                Destroy(connectionPoint.gameObject); 
                Destroy(connectionPoint.Symmetrical.gameObject);
                
                // Move all block elements to the new block
                Transform newBlockTransform = point.transform.parent;
                // Always takes child 0, because SetParent removes it from this transform and
                // shifts the remaining children down.
                while(transform.childCount > 0)
                {
                    transform.GetChild(0).SetParent(newBlockTransform, false);
                }

                // Update the Bounds of the new block
                BonzaBlock newBlock = newBlockTransform.GetComponent<BonzaBlock>();
                if(newBlock != null)
                {
                    newBlock.Bounds.Encapsulate(Bounds);
                }

                // Destroy this
                Destroy(this.gameObject);

                // At most one join happens per arrival, since this block is being destroyed.
                break;
            }
        }
    }

    private void EnableConnectors(BlockConnectionPoint connectionPoint)
    {
        Vector3 pos = connectionPoint.Symmetrical.Target.transform.position;
        Vector3 myPos = connectionPoint.Target.transform.position;

        Debug.Log(pos + "  -  " + myPos);

        // The tiles' positions decide which side faces the other; differences under this threshold
        // count as the same row or column.
        const float threshold = 0.05f;

        // Should be moved to the left
        if (myPos.x + threshold < pos.x)
        {
            connectionPoint.Target.transform.Find("Left").gameObject.SetActive(true);
            connectionPoint.Symmetrical.Target.transform.Find("Right").gameObject.SetActive(true);
        }
        // Should be moved to the right
        else if (myPos.x - threshold > pos.x)
        {
            connectionPoint.Target.transform.Find("Right").gameObject.SetActive(true);
            connectionPoint.Symmetrical.Target.transform.Find("Left").gameObject.SetActive(true);
        }
        // Should be moved to the Top
        else if (myPos.y + threshold < pos.y)
        {
            connectionPoint.Target.transform.Find("Top").gameObject.SetActive(true);
            connectionPoint.Symmetrical.Target.transform.Find("Bottom").gameObject.SetActive(true);
        }
        // Should be moved to the bottom
        else if (myPos.y - threshold > pos.y)
        {
            connectionPoint.Target.transform.Find("Bottom").gameObject.SetActive(true);
            connectionPoint.Symmetrical.Target.transform.Find("Top").gameObject.SetActive(true);
        }
    }

    public void Update()
    {
        if(IsAnimating)
        {
            // Lerp eases toward the target, while MoveTowards adds a steady 2 units per second, so
            // the exact equality test below is reached after a finite time.
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime);
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * 2);
            if(transform.position == targetPosition)
            {
                CheckConnectionPoints();
                IsAnimating = false;
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, 0.2f);
        Gizmos.DrawCube(transform.position + Bounds.center, Bounds.size);
    }

}
