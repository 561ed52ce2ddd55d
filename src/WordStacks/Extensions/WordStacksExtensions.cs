/*
 * Unity helpers: a depth-first child search by name and an unbiased shuffle of a copied sequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WordStacks.Extensions
{
    public static class WordStacksExtensions
    {
        /// <summary>
        /// The first descendant named name, depth first, or null.
        /// </summary>
        public static Transform FindRecursive(this Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                {
                    return child;
                }

                var result = child.FindRecursive(name);
                // Unity's bool conversion, false for null or destroyed objects.
                if (result)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// A shuffled copy; the source is left unchanged.
        /// </summary>
        public static List<T> Shuffle_WordStacks<T>(this IEnumerable<T> source)
        {
            var list = source.ToList();
            // Fisher–Yates: the int Random.Range excludes its maximum, so j lies in [0, i]; with 3
            // items, i=2 picks from {0,1,2} and i=1 from {0,1}.
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = Random.Range(0, i + 1);
                (list[i], list[j]) = (list[j], list[i]);
            }

            return list;
        }
    }
}
