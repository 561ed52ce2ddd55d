/*
 * Cuts a letter grid, indexed [column, row] with 0 for an empty cell, into connected blocks and
 * records each adjacency left between two blocks as a Cut. Split repeatedly picks a start letter
 * and calls SplitBlock. SplitBlock grows a block by random 4-neighbour steps until IsBlockDone
 * holds or no letter is adjacent, then absorbs letters that would otherwise be stranded. Letters
 * are zeroed in a private copy as they are taken, so the grid itself records what is left. Blocks
 * and Cuts are rebuilt by each Split call and are null before the first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class CrosswordSplitter
{
    /// <summary>
    /// Private copy that is zeroed as letters join blocks; the array passed in is only read.
    /// </summary>
    private readonly int[,] letters;

    /// <summary>
    /// Same shape as letters; written by MarkWeights and reset to 0 when a cell joins a block.
    /// </summary>
    private readonly int[,] weights;

    public List<Cut> Cuts;
    /// <summary>
    /// Each block lists grid coordinates, its start letter first.
    /// </summary>
    public List<List<Vector2Int>> Blocks;

    public CrosswordSplitter(int[,] letters)
    {
        this.letters = new int[letters.GetLength(0), letters.GetLength(1)];
        for (int i = 0; i < letters.GetLength(0); i++)
        {
            for (int j = 0; j < letters.GetLength(1); j++)
            {
                this.letters[i, j] = letters[i, j];
            }    
        }
        
        weights = new int[this.letters.GetLength(0), this.letters.GetLength(1)];
    }

    public void Split()
    {
        Cuts = new List<Cut>();
        Blocks = new List<List<Vector2Int>>();
        // Each pass starts a block at a random letter with exactly one neighbour. If no such
        // letter exists, for example in a closed loop or when only isolated letters remain, it
        // starts at the first letter left, so every letter ends up in a block.
        while (!IsNothingLeft())
        {
            var danglingLetters = FindDanglingLetters();
            foreach (var letter in danglingLetters)
            {
                // The weights are written but read nowhere outside MarkWeights.
                MarkWeights(letter.x, letter.y, 0);
            }

            if (danglingLetters.Count == 0)
            {
                for (int i = 0; i < letters.GetLength(0) && danglingLetters.Count == 0; i++)
                {
                    for (int j = 0; j < letters.GetLength(1) && danglingLetters.Count == 0; j++)
                    {
                        if (letters[i, j] != 0)
                            danglingLetters.Add(new Vector2Int(i, j));
                    }
                }
            }
            
            // Random.Range with ints excludes the upper bound, so any index of the list can be
            // picked.
            Vector2Int start = danglingLetters[Random.Range(0, danglingLetters.Count)];
            SplitBlock(start);
        }
    }

    /// <summary>
    /// Scans the whole grid and returns true once every cell is zero, which ends Split.
    /// </summary>
    private bool IsNothingLeft()
    {
        for (int i = 0; i < letters.GetLength(0); i++)
        {
            for (int j = 0; j < letters.GetLength(1); j++)
            {
                if (letters[i, j] != 0)
                    return false;
            }
        }

        return true;
    }

    private void SplitBlock(Vector2Int start)
    {
        var block = new List<Vector2Int> { start };
        // Zeroing marks the letter as taken, so every later neighbour scan skips it.
        letters[start.x, start.y] = 0;
        weights[start.x, start.y] = 0;

        while (!IsBlockDone(block))
        {
            // A set stops a letter that touches several block letters from being entered twice, so
            // each frontier letter is equally likely to be picked.
            var candidates = new HashSet<Vector2Int>();
            foreach (var letter in block)
            {
                int x = letter.x;
                int y = letter.y;
                if (x > 0 && letters[x - 1, y] != 0)
                {
                    candidates.Add(new Vector2Int(x - 1, y));
                }
                
                if (y > 0 && letters[x, y - 1] != 0)
                {
                    candidates.Add(new Vector2Int(x, y - 1));
                }
                
                if (x < letters.GetLength(0) - 1 && letters[x + 1, y] != 0)
                {
                    candidates.Add(new Vector2Int(x + 1, y));
                }
                
                if (y < letters.GetLength(1) - 1 && letters[x, y + 1] != 0)
                {
                    candidates.Add(new Vector2Int(x, y + 1));
                }
            }

            // No free neighbour means the connected group ran out before a size limit was reached.
            if (candidates.Count == 0)
            {
                break;
            }

            var candidateList = candidates.ToList();
            var candidate = candidateList[Random.Range(0, candidateList.Count)];
            block.Add(candidate);
            letters[candidate.x, candidate.y] = 0;
            weights[candidate.x, candidate.y] = 0;
        }

        // The loop reads block.Count on each pass, so letters added here are visited too and can
        // pull in their own neighbours. A remaining letter whose only neighbours were block
        // letters now counts 0 neighbours and would be left as a lone block; it is added instead,
        // even past the IsBlockDone limits.
        for (var index = 0; index < block.Count; index++)
        {
            var letter = block[index];
            var x = letter.x;
            var y = letter.y;

            if (x > 0 && letters[x - 1, y] != 0 && GetNeighboursCount(x - 1, y) == 0)
            {
                block.Add(new Vector2Int(x - 1, y));
            }

            if (y > 0 && letters[x, y - 1] != 0 && GetNeighboursCount(x, y - 1) == 0)
            {
                block.Add(new Vector2Int(x, y - 1));
            }

            if (x < letters.GetLength(0) - 1 && letters[x + 1, y] != 0 && GetNeighboursCount(x + 1, y) == 0)
            {
                block.Add(new Vector2Int(x + 1, y));
            }

            if (y < letters.GetLength(1) - 1 && letters[x, y + 1] != 0 && GetNeighboursCount(x, y + 1) == 0)
            {
                block.Add(new Vector2Int(x, y + 1));
            }

            // Absorbed letters are zeroed only when the loop reaches them.
            letters[letter.x, letter.y] = 0;
            weights[letter.x, letter.y] = 0;
        }

        Blocks.Add(block);
        
        // Runs after the block is final, so every nonzero neighbour belongs to a later block; each
        // touching pair is recorded once, by the block formed first, with A inside it and B
        // outside.
        foreach (var l in block)
        {
            var x = l.x;
            var y = l.y;

            if (x > 0 && letters[x - 1, y] != 0)
            {
                Cuts.Add(new Cut(x, y, x - 1, y));
            }
                
            if (y > 0 && letters[x, y - 1] != 0)
            {
                Cuts.Add(new Cut(x, y, x, y - 1));
            }
                
            if (x < letters.GetLength(0) - 1 && letters[x + 1, y] != 0)
            {
                Cuts.Add(new Cut(x, y, x + 1, y));
            }
                
            if (y < letters.GetLength(1) - 1 && letters[x, y + 1] != 0)
            {
                Cuts.Add(new Cut(x, y, x, y + 1));
            }
        }
    }

    /// <summary>
    /// Letters with exactly one nonzero neighbour, the ends of a chain, are the preferred start
    /// points for Split.
    /// </summary>
    private List<Vector2Int> FindDanglingLetters()
    {
        var result = new List<Vector2Int>();
        for (int i = 0; i < letters.GetLength(0); i++)
        {
            for (int j = 0; j < letters.GetLength(1); j++)
            {
                if (letters[i, j] == 0)
                    continue;
                
                int neighbours = GetNeighboursCount(i, j);
                if (neighbours == 1)
                {
                    result.Add(new Vector2Int(i, j));
                }
            }
        }

        if (result.Count == 0)
        {
            Debug.Log("");
        }

        return result;
    }

    /// <summary>
    /// Counts only nonzero 4-neighbours, so letters already in a block are not counted.
    /// </summary>
    private int GetNeighboursCount(int x, int y)
    {
        int result = 0;
        if (x > 0 && letters[x - 1, y] != 0)
        {
            result++;
        }
                
        if (y > 0 && letters[x, y - 1] != 0)
        {
            result++;
        }
                
        if (x < letters.GetLength(0) - 1 && letters[x + 1, y] != 0)
        {
            result++;
        }
                
        if (y < letters.GetLength(1) - 1 && letters[x, y + 1] != 0)
        {
            result++;
        }

        return result;
    }

    /// <summary>
    /// Writes weight here and recurses into each 4-neighbour whose weight exceeds weight + 1,
    /// lowering it to weight + 1 and continuing outward from there.
    /// </summary>
    private void MarkWeights(int x, int y, int weight)
    {
        weights[x, y] = weight;
        if (x > 0 && weights[x - 1, y] > weight + 1)
        {
            MarkWeights(x - 1, y, weight + 1);
        }
                
        if (y > 0 && weights[x, y - 1] > weight + 1)
        {
            MarkWeights(x, y - 1, weight + 1);
        }
                
        if (x < letters.GetLength(0) - 1 && weights[x + 1, y] > weight + 1)
        {
            MarkWeights(x + 1, y, weight + 1);
        }
                
        if (y < letters.GetLength(1) - 1 && weights[x, y + 1] > weight + 1)
        {
            MarkWeights(x, y + 1, weight + 1);
        }
    }

    /// <summary>
    /// The count test is strict and runs before each addition, so a block can reach MaxBlockAmount
    /// + 1 letters, while growth stops as soon as width or height reaches its limit.
    /// </summary>
    private bool IsBlockDone(List<Vector2Int> block)
    {
        if (block.Count > BonzaConstantVariables.MaxBlockAmount)
        {
            return true;
        }
        
        // Bounding Box
        int xMin = int.MaxValue;
        int xMax = int.MinValue;
        int yMin = int.MaxValue;
        int yMax = int.MinValue;
        foreach (var letter in block)
        {
            xMin = Mathf.Min(xMin, letter.x);
            xMax = Mathf.Max(xMax, letter.x);
            yMin = Mathf.Min(yMin, letter.y);
            yMax = Mathf.Max(yMax, letter.y);
        }

        int width = xMax - xMin + 1;
        int height = yMax - yMin + 1;

        if (width >= BonzaConstantVariables.MaxBlockWidth)
            return true;
        
        if (height >= BonzaConstantVariables.MaxBlockHeight)
            return true;

        return false;
    }

    /// <summary>
    /// Two adjacent grid cells in different blocks; A lies in the block formed first.
    /// </summary>
    internal struct Cut
    {
        public Vector2Int A;
        public Vector2Int B;
        
        public Cut(int aX, int aY, int bX, int bY)
        {
            A = new Vector2Int(aX, aY);
            B = new Vector2Int(bX, bY);
        }
    }
}
