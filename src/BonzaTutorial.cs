/*
 * Shows a hint for one joint the player could close, using placeholder tiles and a finger sliding
 * between two points. Respawn scores every joint by whether the joined result would fit in the
 * play area without overlapping other tiles, and by how few children its block has. SpawnOnBlock
 * then lays placeholders over that block's tiles. Update moves this object, and with it the finger
 * and placeholders, between the two endpoints. Once a join removes an endpoint, it picks a new
 * joint or hides itself.
 */
using UnityEngine;

public class BonzaTutorial : MonoBehaviour {

    public GameObject TilePlaceholderPrefab;
    public Transform Finger;

    [Space]

    public AnimationCurve Movement = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
    public bool RespawnAfterCompleting = true;
    
    private Camera mainCamera;
    private const float Padding = 0.1f;

    private Transform pointA;
    private Transform pointB;

    public void Respawn()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        BlockConnectionPoint easiestPoint = null;
        int easiestPointTiles = int.MaxValue;

        bool easiestPointFits = false;

        foreach (BlockConnectionPoint connectionPoint in FindObjectsOfType<BlockConnectionPoint>())
        {
            BonzaBlock block = connectionPoint.transform.parent.GetComponent<BonzaBlock>();
            BonzaBlock symBlock = connectionPoint.Symmetrical.transform.parent.GetComponent<BonzaBlock>();

            Bounds connectedBlockBounds = block.Bounds;
            // Moves this block's bounds to where the block would sit after joining, which is the
            // other block's position.
            connectedBlockBounds.center += symBlock.transform.position;
            connectedBlockBounds.Expand(0.05f);

            Bounds cameraBounds = new Bounds(Vector3.zero,
                new Vector3(mainCamera.orthographicSize * 2 * mainCamera.aspect,
                    mainCamera.orthographicSize * 2 * 0.74f));
            // Gives the camera box one unit of depth so that corners lying near z = 0 can still
            // count as inside it.
            cameraBounds.Encapsulate(new Bounds(Vector3.zero, new Vector3(0, 0, 1)));

            bool fitsOnScreen = cameraBounds.Contains(connectedBlockBounds.min) &&
                                cameraBounds.Contains(connectedBlockBounds.max);

            // Figure out whether the level will intersect with itself after connecting
            if (fitsOnScreen && block.IntersectsAnyOtherBlock(symBlock.transform.position - block.transform.position))
            {
                fitsOnScreen = false;
            }

            // Child count includes both tiles and joints, and serves as a rough size; smaller
            // blocks are preferred.
            int numTiles = block.transform.childCount;

            // A joint that fits always beats one that does not; between equals, fewer children
            // wins, and ties keep the joint found first.
            if (easiestPoint == null ||
                (!easiestPointFits && fitsOnScreen || numTiles < easiestPointTiles && (!easiestPointFits || fitsOnScreen)))
            {
                easiestPoint = connectionPoint;
                easiestPointFits = fitsOnScreen;
                easiestPointTiles = numTiles;
            }
        }
        
        if (easiestPoint != null)
        {
            gameObject.SetActive(true);

            SpawnOnBlock(easiestPoint);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SpawnOnBlock(BlockConnectionPoint connectionPoint)
    {
        // Destroy all the children except the finger
        foreach (Transform child in transform)
        {
            // Previous placeholders are cleared, but the finger child is kept.
            if (child != Finger)
            {
                Destroy(child.gameObject);
            }
        }
        
        transform.position = connectionPoint.Symmetrical.Target.transform.position;

        // Spawn placeholders, excluding connection points
        foreach (Transform child in connectionPoint.transform.parent)
        {
            // Joints are children of the block too, so they are skipped to copy only tiles. Each
            // copy is placed at its tile's current world position and then travels with this
            // object.
            if (child.GetComponent<BlockConnectionPoint>() != null) continue;

            Instantiate(TilePlaceholderPrefab, child.position, Quaternion.identity, transform);
        }

        // The finger path runs from the paired tile to the paired joint.
        pointA = connectionPoint.Symmetrical.Target.transform;
        pointB = connectionPoint.Symmetrical.transform;
    }

	// Update is called once per frame
	void Update ()
	{
        // Joining destroys the joints, and Unity then reports the destroyed reference as null,
        // which ends the current hint.
        if(pointA == null || pointB == null)
        {
            if (RespawnAfterCompleting)
                Respawn();
            else
                gameObject.SetActive(false);

            return;
        }


	    // The curve is sampled at seconds since startup, so the curve's own wrap mode decides
	    // whether the slide repeats.
	    transform.position = Vector3.Lerp(pointA.position, pointB.position, Movement.Evaluate(Time.time));

	}
}
