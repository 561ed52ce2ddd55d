/*
 * Defines two serializable value types for puzzle data: Letter pairs a name with an optional
 * sprite, and Word holds a word's text, letters, image, background color and level text. Word's
 * constructor converts a hex string to BackColor and builds DefaultHint, which SetupHintArray can
 * rebuild later with the same logic.
 */
using System.Collections.Generic;
using UnityEngine;

//STRUCT REPRESENTS THE LETTERS USED IN THE WORDS
[System.Serializable]
public struct Letter
{
    public string Name;
    public Sprite CharImage;

    public Letter(string name, Sprite charImage = null)
    {
        Name = name;
        CharImage = charImage;
    }
}

//STRUCT REPRESENTS ALL OF THE WORD DATA
[System.Serializable]
public struct Word
{
    public string Name;
    public string MyFileName;
    public int NameLength;
    public Sprite Image;                        //CROPPED IMAGE OF MAIN PLACE , COLORING AND OUTLINE
    public List<Letter> Letters;
    public Color BackColor;

    public string TextLevelData;
    public bool BossImage;
    public string[] DefaultHint;

    public Word(string name,string myFileName, int nameLength,List<Letter> letters, int[] defaultHints, Sprite image, string back,string textLevelData,bool bossImage)
    {
        Name = name;
        MyFileName = myFileName;
        NameLength = nameLength;
        Image = image;
        Letters = letters;
        BackColor = ColorHexConvertorForMultiGame.hexToColor(back);
        BossImage = bossImage;
        TextLevelData = textLevelData;

        // One slot per letter; slots not listed in defaultHints stay null.
        DefaultHint = new string[NameLength];

        if (defaultHints.Length > 0)
        {
            char[] TempNames = Name.ToCharArray();
            for (int i = 0; i < defaultHints.Length; i++)
            {
                // Hint positions are 1-based. For Name "CAT", NameLength 3 and defaultHints {2},
                // the result is {null, "A", null}. A position of 0, or one beyond NameLength or
                // Name's length, throws IndexOutOfRangeException.
                DefaultHint[defaultHints[i] - 1] = TempNames[defaultHints[i] - 1].ToString();
            }
        }
    }

    /// <summary>
    /// Replaces the whole array, so earlier hints are dropped. Because Word is a struct, this
    /// changes only the variable it is called on.
    /// </summary>
    public void SetupHintArray(int[] defaultHints)
    {
        DefaultHint = new string[NameLength];

        if (defaultHints.Length > 0)
        {
            char[] TempNames = Name.ToCharArray();
            for (int i = 0; i < defaultHints.Length; i++)
            {
                DefaultHint[defaultHints[i] - 1] = TempNames[defaultHints[i] - 1].ToString();
            }
        }
    }
}
