/*
 * Supplies letter grids indexed [column, row], with 0 marking an empty cell. LoadCrossword parses
 * a stored level from Resources and sets LevelAdsIndex as a side effect. GetLevelsCount probes
 * those resources once and caches the result. GenerateCrossword instead lays out a word list read
 * from crossword.txt. GenerateCrossWords tries several word orders, places words where they cross
 * words already laid out and keeps the best attempt in static fields; BuildWordsToArray then
 * writes that attempt into a grid. All state is static, so the two generation steps must run in
 * that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CrosswordsGenerator
{
    /// <summary>
    /// -1 means not yet counted; once counted it holds one more than the number of levels.
    /// </summary>
    static int levelCount = -1;
    public static int LevelAdsIndex;
    static List<CrossedWord> generatedCrosswordWords = null;
    /// <summary>
    /// Loaded once from crossword.txt and reused by every later generation.
    /// </summary>
    static List<CrossedWord> fixedwordsList;
    /// <summary>
    /// Set by GenerateCrossWords for the winning attempt and read by BuildWordsToArray.
    /// </summary>
    private static int crosswordWidth;
    private static int crosswordHeight;
    
    public static int[,] LoadCrossword(int level)
    {
        TextAsset textAsset = (TextAsset)Resources.Load("Bonza/level" + level, typeof(TextAsset));

        if (textAsset == null)
        {
            throw new IOException();
        }

        List<List<string>> splittedRows = new List<List<string>>();
        int maxRowLength = 0;
        // RemoveEmptyEntries drops blank lines. The first remaining line is ignored, the second
        // carries the ad index in its first comma field, and every later line is one grid row.
        string[] rows = textAsset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        var levelAdData = rows[1].Trim().Split(',');
        LevelAdsIndex = int.Parse(levelAdData[0]);
        foreach (var row in rows.Skip(2))
        {
            var splittedRow = row.Trim('\r').Split(',');
            splittedRows.Add(splittedRow.ToList());
            maxRowLength = Mathf.Max(maxRowLength, splittedRow.Length);
        }

        // Width is the longest row; shorter rows leave their trailing cells at 0.
        var letters = new int[maxRowLength, splittedRows.Count];
        int j = 0;
        foreach (var row in splittedRows)
        {
            int i = 0;
            foreach (string letter in row)
            {
                // Blank or whitespace fields are empty cells; anything else must parse as an
                // integer or int.Parse throws. Example: the row "3,,5" gives 3, 0 and 5 in columns
                // 0 to 2.
                if (letter.Trim() == string.Empty)
                {
                    letters[i, j] = 0;
                }
                else
                {
                    letters[i, j] = int.Parse(letter.Trim());
                }
                
                i++;
            }
            j++;
        }

        return letters;
    }

    public static int GetLevelsCount()
    {
        if (levelCount == -1)
        {
            levelCount = 0;
            TextAsset textAsset;
            // Probes level1, level2 and so on until one is missing; with level1 to level3 present
            // it stops at 4, and the method returns 3.
            do
            {
                levelCount++;
                textAsset = (TextAsset)Resources.Load("Bonza/level" + levelCount, typeof(TextAsset));
            }
            while (textAsset != null);
        }

        return levelCount - 1;
    }
    
    public static int[,] GenerateCrossword()
    {
        if (fixedwordsList == null)
        {
            LoadWords();
        }

        GenerateCrossWords();

        return BuildWordsToArray();
    }

    private static void LoadWords()
    {
        fixedwordsList = new List<CrossedWord>();
        // Read from the working directory with System.IO rather than through Resources.
        string[] wordBuilderText = File.ReadAllLines("crossword.txt");
        foreach (var text in wordBuilderText)
        {
            // Each line holds letter codes joined by '-', so "3-1-20" becomes {3, 1, 20}; every
            // part must parse as an integer.
            string[] stringWord = text.Split('-');
            int[] currentWord = new int[stringWord.Length];
            for (int i = 0; i < stringWord.Length; i++)
            {
                currentWord[i] = int.Parse(stringWord[i]);
            }
            
            fixedwordsList.Add(new CrossedWord(currentWord));
        }
    }

    private static void GenerateCrossWords()
    {
        List<CrossedWord> generatedWords = new List<CrossedWord>();
        float generatedWordsSize = float.MaxValue;
        int maxWordsCount = 0;
        int crosswordOriginX = 0;
        int crosswordOriginY = 0;
        
        // One attempt per listed word; odd attempts use a Fisher-Yates shuffle, even ones the
        // list's sort order reversed.
        for (int attempt = 0; attempt < fixedwordsList.Count; attempt++)
        {
            List<CrossedWord> shuffledWordsList = new List<CrossedWord>(fixedwordsList);
            if (attempt % 2 == 1)
            {
                for (int i = shuffledWordsList.Count - 1; i > 0; i--)
                {
                    int rnd = UnityEngine.Random.Range(0, (i + 1));
                    CrossedWord value = shuffledWordsList[rnd];
                    shuffledWordsList[rnd] = shuffledWordsList[i];
                    shuffledWordsList[i] = value;
                }
            }
            else
            {
                shuffledWordsList.Sort();
                shuffledWordsList.Reverse();
            }
            
            List<CrossedWord> currentAttemptCrossWordsList = new List<CrossedWord>();
            currentAttemptCrossWordsList.Add(new CrossedWord(shuffledWordsList[0]));
            shuffledWordsList.RemoveAt(0);
            
            // The layout's bounding box. The first word is laid out horizontally from the origin.
            int minX = 0;
            int maxX = currentAttemptCrossWordsList[0].Size - 1;
            int minY = 0;
            int maxY = 0;

            // The try budget is the square of the words left after the seed, fixed when the
            // attempt starts: 5 words left allow 25 tries.
            int maxIterations = Mathf.FloorToInt(shuffledWordsList.Count * shuffledWordsList.Count);
            int tryCounter = 0;
            int index = 0;
            while (shuffledWordsList.Count != 0 && tryCounter < maxIterations)
            {
                tryCounter++;
                // Only the word at index is tried. After a failure index moves on cyclically;
                // after a success it stays, now pointing at the next word.
                CrossedWord need = new CrossedWord(shuffledWordsList[index]);
                bool foundWord = false;
                BonzaTile bestPositionStart = new BonzaTile(0, 0);
                CrossedWord.Direction bestDirection = CrossedWord.Direction.Horizontal;
                float bestRating = float.MaxValue;
                for (int i = 0; i < currentAttemptCrossWordsList.Count; i++)
                {
                    var currentWord = currentAttemptCrossWordsList[i];
                    // A new word is always tried perpendicular to the placed word it is matched
                    // against.
                    need.WordDirection = currentWord.WordDirection == CrossedWord.Direction.Horizontal
                        ? CrossedWord.Direction.Vertical
                        : CrossedWord.Direction.Horizontal;
                    // Each tile in similarLetters[id] is treated as the cell where need's letter
                    // at index id crosses currentWord, so the start is moved back id cells along
                    // need's direction.
                    var similarLetters = currentWord.SimilarLetterTiles(need);
                    for (var id = 0; id < similarLetters.Length; id++)
                    {
                        for (int j = 0; j < similarLetters[id].Count; j++)
                        {
                            BonzaTile candidateTile = similarLetters[id][j];
                            if (currentWord.WordDirection == CrossedWord.Direction.Horizontal)
                            {
                                need.StartingPosition = new BonzaTile(candidateTile.X, candidateTile.Y - id);
                            } else
                            {
                                need.StartingPosition = new BonzaTile(candidateTile.X - id, candidateTile.Y);
                            }

                            int rating = 0;
                            bool acceptingWord = true;
                            // Every placed word is asked. A -1 rejects the spot, positive answers
                            // add to the rating, and the rating must end above 0 for the spot to
                            // count.
                            for (int k = 0; k < currentAttemptCrossWordsList.Count && acceptingWord; k++)
                            {
                                int acceptAmount = currentAttemptCrossWordsList[k].CanAccept(need);
                                if (acceptAmount > 0)
                                {
                                    rating += acceptAmount;
                                }

                                if (acceptAmount == -1)
                                {
                                    acceptingWord = false;
                                }
                            }

                            if (acceptingWord && rating > 0)
                            {
                                // Lower is better: the rating dominates, and the 0-9 random part
                                // only breaks ties. Rating 2 scores -200 to -191 and always beats
                                // rating 1 at -100 to -91.
                                float rnd = UnityEngine.Random.Range(0, 10) - rating * 100;
                                if (rnd < bestRating)
                                {
                                    foundWord = true;
                                    bestRating = rnd;
                                    bestPositionStart = need.StartingPosition;
                                    bestDirection = need.WordDirection;
                                }
                            }
                        }
                    }
                }

                if (foundWord)
                {
                    need.StartingPosition = bestPositionStart;
                    need.WordDirection = bestDirection;

                    currentAttemptCrossWordsList.Add(need);

                    // Shuffling the placed words changes which one is scanned first, which settles
                    // equal scores under the strict < test.
                    for (int i = currentAttemptCrossWordsList.Count - 1; i > 0; i--)
                    {
                        int rnd = UnityEngine.Random.Range(0, (i + 1));
                        CrossedWord value = currentAttemptCrossWordsList[rnd];
                        currentAttemptCrossWordsList[rnd] = currentAttemptCrossWordsList[i];
                        currentAttemptCrossWordsList[i] = value;
                    }
                    
                    minX = Mathf.Min(minX, need.StartingPosition.X);
                    minY = Mathf.Min(minY, need.StartingPosition.Y);
                    // A horizontal word extends the box right by Size - 1 cells, and a vertical
                    // one extends it downward.
                    maxX = Mathf.Max(maxX, need.WordDirection == CrossedWord.Direction.Horizontal
                        ? need.StartingPosition.X + need.Size - 1
                        : need.StartingPosition.X);
                    maxY = Mathf.Max(maxY, need.WordDirection == CrossedWord.Direction.Vertical
                        ? need.StartingPosition.Y + need.Size - 1
                        : need.StartingPosition.Y);
                    shuffledWordsList.RemoveAt(index);
                    if (shuffledWordsList.Count > 0)
                    {
                        index = index % shuffledWordsList.Count;
                    }
                } else
                {
                    index = (index + 1) % shuffledWordsList.Count;
                }
            }

            // Diagonal measured between extreme cell coordinates, so each side is one less than
            // the width or height in cells.
            float newSize = Mathf.Sqrt((maxX - minX) * (maxX - minX) + (maxY - minY) * (maxY - minY));
            int newWordsAmount = currentAttemptCrossWordsList.Count;
            // An attempt wins only with strictly more words, and each extra word allows 4 more
            // units of diagonal. Example: against 5 words at 10, 6 words at 13 gives 9 < 10 and
            // wins, while 6 words at 14 gives 10 and loses. The first attempt always beats
            // float.MaxValue.
            if (newSize - (newWordsAmount - maxWordsCount) * 4 < generatedWordsSize && maxWordsCount < newWordsAmount)
            {
                generatedWords = currentAttemptCrossWordsList;
                generatedWordsSize = newSize;
                maxWordsCount = newWordsAmount;
                crosswordOriginX = minX;
                crosswordOriginY = minY;
                
                crosswordWidth = maxX - minX + 1;
                crosswordHeight = maxY - minY + 1;
            }
        }
        
        Debug.Log(generatedWords.Count + "/" + fixedwordsList.Count + " size: " + generatedWordsSize);
        for (int i = 0; i < generatedWords.Count; i++)
        {
            // Shifts the layout so the minimum corner sits at the origin; Y already grows downward,
            // as the rows do in BuildWordsToArray.
            generatedWords[i].StartingPosition.X -= crosswordOriginX;
            generatedWords[i].StartingPosition.Y -= crosswordOriginY;
        }

        generatedCrosswordWords = generatedWords;
    }
    
    private static int[,] BuildWordsToArray()
    {
        // Width and height come from the winning attempt, which starts at the origin after the
        // shift above.
        int[,] letters = new int[crosswordWidth, crosswordHeight];

        foreach (var generatedWord in generatedCrosswordWords)
        {
            for (int i = 0; i < generatedWord.Size; i++)
            {
                // Where two words cross, both write the cell, and the later word's value stays.
                if (generatedWord.WordDirection == CrossedWord.Direction.Horizontal)
                {
                    letters[generatedWord.StartingPosition.X + i, generatedWord.StartingPosition.Y] = generatedWord.Word[i];
                }
                else
                {
                    // Vertical words are written downward, with increasing Y.
                    letters[generatedWord.StartingPosition.X, generatedWord.StartingPosition.Y + i] = generatedWord.Word[i];
                }
            }
        }

        return letters;
    }
}
