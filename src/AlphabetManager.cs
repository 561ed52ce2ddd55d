/*
 * Loads the sprites of one resources folder, orders them numerically by name and publishes them
 * through a static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlphabetManager : MonoBehaviour
{
    public static AlphabetManager Instance;

    [HideInInspector]
    public List<Sprite> Letters = new List<Sprite>();

    private void Awake()
    {
        var sprites = Resources.LoadAll<Sprite>("DataEnglish_WordSnake");

        foreach (Sprite letter in sprites)
        {
            Letters.Add(letter);
        }

        Letters.Sort((a, b) =>
        {
            // Every sprite name must parse as an integer, otherwise the sort throws.
            return int.Parse(a.name) - int.Parse(b.name);
        });

        Instance = this;
    }
}
