/*
 * Keeps a process-wide list of accepted words and reports whether an input is among them. Provide
 * appends words, creating the list on first use; Reset replaces the list with an empty one;
 * IsValidMatch tests membership with List.Contains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WordStacks.Data;

namespace WordStacks.Core.Game
{
    public static class WordStacksSolver
    {
        static List<WordStacksIntString> Words { get; set; }

        public static void Reset()
        {
            Words = new List<WordStacksIntString>();
        }

        public static void Provide(WordStacksIntString word)
        {   
            // Lets callers provide words without calling Reset first.
            if (Words == null) Reset();
            Words.Add(word);
        }
        public static void Provide(IEnumerable<WordStacksIntString> words)
        {
            foreach(var word in words)
            {
                Provide(word);
            }
        }

        public static bool IsValidMatch(WordStacksIntString input)
        {
            // A missing or empty list logs an error and reports no match instead of throwing.
            if (Words == null || Words.Count <= 0)
            {
                Debug.LogError("no words provide to solver, make sure to provide words in order to succesfully solve");
                return false;
            }

            return Words.Contains(input);
        }
    }
}
