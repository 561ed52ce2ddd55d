/*
 * Loads the bubble letter sprites from resources and sorts them by numeric name, so "2" comes
 * before "10". It publishes itself as Instance in Awake for other scripts to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubblesAlphabetManager : MonoBehaviour
{
    public static BubblesAlphabetManager Instance;

    [HideInInspector]
    public List<Sprite> Letters = new List<Sprite>();

    private void Awake()
    {
        Sprite[] letters = Resources.LoadAll<Sprite>("DataEnglish_Bubbles");
        foreach (Sprite letter in letters)
        {
            Letters.Add(letter);
        }

        // Every sprite name must parse as an integer, or Parse throws.
        Letters.Sort(((a, b) => { return int.Parse(a.name) - int.Parse(b.name); } ));

        Instance = this;
    }
}
