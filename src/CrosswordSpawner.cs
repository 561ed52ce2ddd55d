/*
 * Builds the playable board at scene start. Letter sprites are loaded and ordered by their numeric
 * names, and the saved level's grid is read through CrosswordsGenerator. CrosswordSplitter cuts
 * that grid into blocks, and each block becomes a BonzaBlock whose child cells show one letter
 * each. Each cut between two blocks gets a pair of linked connection points, one on each side. The
 * blocks are registered in LevelSwitchManager.BlocksOnField, and ShuffleBlocks then scatters them
 * at random non-overlapping whole-unit positions. SpawnCrossword must run before ShuffleBlocks,
 * because connection points are placed from the unshuffled layout.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CrosswordSpawner : MonoBehaviour
{
    public GameObject CellPrefab;
    public BonzaBlock BonzaBlockPrefab;
    public BlockConnectionPoint ConnectionPointPrefab;
    public LevelSwitchManager LevelSwitchManager;
    public BonzaTutorial Tutorial;
    private Camera mainCamera;
    /// <summary>
    /// Gap in world units kept between blocks and around the view when shuffling; it also sets the
    /// letter glyph size in SpawnCrossword.
    /// </summary>
    private const float Padding = 0.2f;
    /// <summary>
    /// Once Start has sorted it, sprite index n-1 shows letter code n.
    /// </summary>
    private List<Sprite> letterSprites = new List<Sprite>();
    
    private void Start()
    {
        mainCamera = Camera.main;

        Sprite[] loadedSprites = Resources.LoadAll<Sprite>("DataEnglishWhite");
        foreach (var item in loadedSprites)
        {
            letterSprites.Add(item);
        }

        // Every name must parse as an integer or int.Parse throws; numeric order puts "10" after
        // "9", which string order would not.
        letterSprites.Sort((a, b) => int.Parse(a.name) - int.Parse(b.name));

        // Level numbers start at 1 and persist under the BonzaLevel key, which LevelSwitchManager
        // also writes.
        var currentLevel = PlayerPrefs.GetInt("BonzaLevel", 1);
        SpawnCrossword(CrosswordsGenerator.LoadCrossword(currentLevel));
        ShuffleBlocks(LevelSwitchManager.BlocksOnField);
        
        if (PlayerPrefs.GetInt("BonzaLevel", 1) == 1)
            Tutorial.Respawn();

        BonzaAnalyticsHelper.AnalyticsEvent("BonzaLevelLoaded", currentLevel, null);
    }

    private void SpawnCrossword(int[,] letters)
    {
        // Keeps each cell by grid coordinate so the cut loop below can find the cells on both
        // sides of a cut.
        GameObject[,] tilesArr = new GameObject[letters.GetLength(0), letters.GetLength(1)];
        // The splitter zeroes only its own copy, so letters still holds every code when ids are
        // read below.
        var splitter = new CrosswordSplitter(letters);
        splitter.Split();
        foreach (var block in splitter.Blocks)
        {
            var spawnedBlock = Instantiate(BonzaBlockPrefab);
            
            Bounds bounds = new Bounds((Vector2)block[0], Vector2.one);
            
            foreach (var tile in block)
            {
                // Grid value n maps to sprite n-1; an out-of-range code falls back to the first
                // sprite with a warning.
                int id = letters[tile.x, tile.y] - 1;
                bounds.Encapsulate(new Bounds((Vector2)tile, Vector2.one));
                Vector2 offset = tile;
                // Grid rows grow downward, so y is negated to put row 0 at the top.
                offset.y *= -1;
                var cell = Instantiate(CellPrefab, offset, Quaternion.identity, spawnedBlock.transform);
                if (id >= letterSprites.Count || id < 0)
                {
                    Debug.LogWarning("Letter with index " + (id + 1) + " is out of sprites range");
                    id = 0;
                }
                // Index 1 takes the second SpriteRenderer in the cell's hierarchy, the one that
                // receives the letter sprite.
                var spriteRenderer = cell.GetComponentsInChildren<SpriteRenderer>()[1];
                spriteRenderer.sprite = letterSprites[id];
                // Scale is 0.2 divided by the sprite's half-width, so a sprite 1 unit wide
                // (extents 0.5) gets 0.4 on the cell's first child.
                float scale = Mathf.Min(Padding, 0.25f) / spriteRenderer.sprite.bounds.extents.x;
                cell.transform.GetChild(0).localScale = Vector3.one * scale;
                // Each 4-neighbour in the same block switches on one named child; with y negated,
                // grid y-1 lies above on screen, which is why it pairs with Top.
                if (block.Contains(tile + Vector2Int.left))
                {
                    cell.transform.Find("Right").gameObject.SetActive(true);
                }

                if (block.Contains(tile + Vector2Int.down))
                {
                    cell.transform.Find("Top").gameObject.SetActive(true);
                }

                if (block.Contains(tile + Vector2Int.right))
                {
                    cell.transform.Find("Left").gameObject.SetActive(true);
                }

                if (block.Contains(tile + Vector2Int.up))
                {
                    cell.transform.Find("Bottom").gameObject.SetActive(true);
                }

                tilesArr[tile.x, tile.y] = cell;
            }

            // Bounds were built in grid space, so only the center is flipped, since extents are
            // symmetric. Example: tiles (0,0) and (0,1) give center (0, 0.5), stored as (0, -0.5).
            Vector3 bbCenter = bounds.center;
            bbCenter.y *= -1;
            bounds.center = bbCenter;
            spawnedBlock.Bounds = bounds;
            LevelSwitchManager.BlocksOnField.Add(spawnedBlock);
        }

        // A is a tile of the block formed earlier and B a neighbouring tile of a later block; both
        // cells exist because the splitter puts every nonzero letter into some block.
        foreach (var cut in splitter.Cuts)
        {
            var tileA = tilesArr[cut.A.x, cut.A.y];
            var tileB = tilesArr[cut.B.x, cut.B.y];
            var blockA = tileA.transform.parent.GetComponent<BonzaBlock>();
            var blockB = tileB.transform.parent.GetComponent<BonzaBlock>();
            
            // Each point is parented to one block but sits where the other block's tile lies
            // before any shuffling, so it marks where that tile belongs relative to its own block;
            // the two are cross-linked through Symmetrical.
            var cpA = Instantiate(ConnectionPointPrefab, tileB.transform.position, Quaternion.identity, blockA.transform);
            var cpB = Instantiate(ConnectionPointPrefab, tileA.transform.position, Quaternion.identity, blockB.transform);

            cpA.Target = tileB;
            cpB.Target = tileA;

            cpA.Symmetrical = cpB;
            cpB.Symmetrical = cpA;
        }
    }

    public void ShowHint()
    {
        // Level 1 already starts the tutorial from Start, so the hint does nothing there.
        if (PlayerPrefs.GetInt("BonzaLevel", 1) == 1)
            return;
        
        Tutorial.RespawnAfterCompleting = false;
        Tutorial.Respawn();
    }

    private void ShuffleBlocks(HashSet<BonzaBlock> blocks)
    {
        // Retries whole layouts with no limit until a single pass places every block.
        while (true)
        {
            foreach (var block in blocks)
            {
                // Parks every block far away so blocks not yet placed in this pass stay clear of
                // the one being placed.
                block.transform.localPosition = Vector2.one * -100;
            }
            
            bool allBlocksPlaced = false;
            foreach (var block in blocks)
            {
                // One failure abandons the pass, and the outer loop parks everything and starts
                // over.
                allBlocksPlaced = TryPlaceBlock(block, blocks);
                if (!allBlocksPlaced)
                {
                    break;
                }
            }

            if (allBlocksPlaced)
            {
                break;
            }
        }
    }

    private bool TryPlaceBlock(BonzaBlock block, HashSet<BonzaBlock> blocks)
    {
        bool canPlace;
        // The do-while runs once and then again while tries-- > 0 holds, 101 attempts in all.
        int tries = 100;
        do
        {
            float orthographicSize = mainCamera.orthographicSize;
            
            // Half the visible width, less the block's half-width and the padding, keeps it inside
            // the view; vertically only 0.74 of the half-height is used. Example: size 5 at
            // 1920x1080 with extents.x 2 gives 8.89 - 2 - 0.2 = 6.69, so Random.Range(-6, 6)
            // yields -6 to 5.
            float xBound = orthographicSize * Screen.width / Screen.height - block.Bounds.extents.x - Padding;
            float yBound = orthographicSize * .74f - block.Bounds.extents.y - Padding;
            
            int xRandom = Random.Range((int)-xBound, (int)xBound);
            int yRandom = Random.Range((int)-yBound, (int)yBound);
            // Subtracting the bounds center puts the block's center on the random point; the int
            // casts keep positions on whole units.
            block.transform.localPosition = new Vector3((int)(xRandom - block.Bounds.center.x),
                (int) (yRandom - block.Bounds.center.y));
            canPlace = true;
            foreach (var item in blocks)
            {
                var boundsThis = block.Bounds;
                boundsThis.center += block.transform.localPosition;
                // Expand adds to the size, so each side grows by half the padding, 0.1 units.
                boundsThis.Expand(Padding);
                var boundsOther = item.Bounds;
                boundsOther.center += item.transform.localPosition;

                if (item != block && boundsThis.Intersects(boundsOther))
                {
                    canPlace = false;
                    break;
                }
            }

            if (canPlace)
            {
                break;
            }
        } while (tries-- > 0);

        return canPlace;
    }
}
