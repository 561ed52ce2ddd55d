/*
 * Builds digit images for numbers from a sprite collection indexed by digit value, using a plain
 * GameObject factory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordStacks.Data;

namespace WordStacks.Utilities
{
    public static class WordStacksUIUtils
    {
        /// <summary>
        /// One image per decimal digit of number, most significant first, under parent.
        /// </summary>
        public static List<Image> CreateNumberImageElements(int number, WordStacksSpriteCollection sprites, Transform parent)
        {
            var images = new List<Image>();
            // For 305 the characters "3", "0", "5" fetch sprites 3, 0 and 5; a minus sign gives
            // index -3, which Fetch turns into a null sprite.
            foreach (var digit in number.ToString())
            {
                // Adding the Image gives the object the RectTransform fetched below.
                var image = WordStacksGameObjectUtils.Create(digit.ToString(), Vector3.zero).AddComponent<Image>();
                image.sprite = sprites.Fetch(digit - '0');
                image.preserveAspect = true;

                var rectTransform = image.GetComponent<RectTransform>();
                rectTransform.SetParent(parent);
                // Reset after parenting because SetParent keeps world scale by default, which
                // would leave a scaled parent's inverse scale on each digit.
                rectTransform.localScale = Vector3.one;
                images.Add(image);
            }

            return images;
        }
    }

    public static class WordStacksGameObjectUtils
    {
        public static GameObject Create(string name, Vector3 position)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.position = position;
            return gameObject;
        }
    }
}
