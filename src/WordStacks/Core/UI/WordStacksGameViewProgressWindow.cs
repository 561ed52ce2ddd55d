/*
 * Builds a row of letter cells under a flow layout for a set of words, then switches cells from
 * hidden to revealed. Populate starts a coroutine that sizes cells from this object's width. It
 * then adds one container per word, with a cell per letter and a transparent spacer between words.
 * WordLookup maps each word to its cells, and Reveal, RevealAll, RevealChar and FetchWordCells all
 * work through it, so they find nothing until that coroutine has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WordStacks.Data;

namespace WordStacks.Core.UI
{
    public class WordStacksGameViewProgressWindow : MonoBehaviour
    {
        private WordStacksFlowLayoutGroup m_Layout;
        [SerializeField]
        private Sprite m_CellSpriteHidden;
        [SerializeField]
        private Sprite m_CellSpriteRevealed;

        [Header("- TEMP Settings")]
        [SerializeField]
        private WordStacksSpriteCollection m_SpriteCollectionLetters;

        [Header("- Rendering Settings")]
        [SerializeField]
        private float         m_CellSize      = 50f;
        [SerializeField]
        private Color         m_CellTextColor = Color.black;

        /// <summary>
        /// Gets the flow layout on this object once and caches it for later container and spacer
        /// creation.
        /// </summary>
        public WordStacksFlowLayoutGroup FlowLayout
        {
            get { 
                if(m_Layout == null)
                {
                    m_Layout = GetComponent<WordStacksFlowLayoutGroup>();
                }
                return m_Layout; 
            }
        }

        /// <summary>
        /// Cells are stored in letter order, which RevealChar relies on when it maps a letter
        /// position to a cell.
        /// </summary>
        Dictionary<WordStacksIntString, List<GameObject>> WordLookup { get; set; }

        private void Awake()
        {
            WordLookup = new Dictionary<WordStacksIntString, List<GameObject>>();
        }

        public void Populate(WordStacksIntString[] words)
        {
            StartCoroutine(PopulateRoutine(words));
        }
        IEnumerator PopulateRoutine(WordStacksIntString[] words)
        {
            yield return new WaitForEndOfFrame();

            // Counts one slot per letter plus one per spacer between words; for word lengths 3 and
            // 4 that is 3 + 1 + 4 = 8.
            int  cellcount = 0;
            for(int i = 0; i < words.Length;i++)
            {
                cellcount += words[i].Length;
                if(i < words.Length -1)
                {
                    cellcount += 1;
                }
            }

            // With a width of 400 and 8 slots, size is 50 and the cell size becomes 95, replacing
            // the serialized value.
            float size      = GetComponent<RectTransform>().rect.width / cellcount;
            m_CellSize      = size * 1.9f;

            for(int i = 0; i < words.Length;i++)
            {
                var word = words[i];
                // A word repeated in the array keeps one key, and its list receives both copies'
                // cells back to back, so Reveal shows both.
                if (!WordLookup.ContainsKey(word))
                {
                    WordLookup.Add(word, new List<GameObject>());
                }

                CreateWordContainer(word, out var cells);
                WordLookup[word].AddRange(cells);
                
                if(i < words.Length -1)
                {
                    CreateSpacer();
                }
            }
        }

        /// <summary>
        /// Sets every cell of the word to the revealed sprite and activates its first child, the
        /// letter image built by CreateCell; an unknown word is logged and nothing changes.
        /// </summary>
        public void Reveal(WordStacksIntString word)
        {
            if (!WordLookup.ContainsKey(word))
            {
                Debug.LogError($"{word} doesn't exist within word lookup");
                return;
            }

            var chars = WordLookup[word];
            foreach (var c in chars)
            {
                var cImage = c.GetComponent<Image>();
                cImage.sprite = m_CellSpriteRevealed;

                var charGO = c.transform.GetChild(0);
                charGO.gameObject.SetActive(true);

            }
        }
        public void RevealAll()
        {
            foreach(var KVP in WordLookup)
            {
                Reveal(KVP.Key);
            }
        }

        /// <summary>
        /// Reveals only the cell at the first position whose letter equals c; later copies of the
        /// same letter stay hidden, and a letter absent from the word is only logged.
        /// </summary>
        public void RevealChar(WordStacksIntString word, int c)
        {
            int index = -1;
            for (int i = 0; i < word.Length; i++)
            {
                if (word[i] == c)
                {
                    index = i;
                    break;
                }
            }

            if (index < 0)
            {
                Debug.Log($"{c} doesn't exist within {word}");
                return;
            }

            var cells = FetchWordCells(word);
            var cell  = cells[index];
            var cImage = cell.GetComponent<Image>();
            cImage.sprite = m_CellSpriteRevealed;

            var charGO = cell.transform.GetChild(0);
            charGO.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns the word's stored cell list itself, or null after logging when the word was
        /// never populated.
        /// </summary>
        public List<GameObject> FetchWordCells(WordStacksIntString word)
        {
            if (!WordLookup.ContainsKey(word))
            {
                Debug.LogError($"{word} doesn't exist within word lookup");
                return null;
            }


            return WordLookup[word];
        }

        GameObject CreateWordContainer(WordStacksIntString word, out GameObject[] cells)
        {
            // The container's Image is cleared and disabled, so only its cells show; adding the
            // Image also gives the object the RectTransform read next.
            var cw   = new GameObject($"container [{word}]");
            var cwim = cw.AddComponent<Image>();
            cwim.sprite = m_CellSpriteHidden;
            cwim.color  = Color.clear;
            cwim.enabled = false;
            
            var cwrt = cw.GetComponent<RectTransform>();
            cwrt.SetParent(FlowLayout.transform);
            cwrt.localScale = Vector3.one;
            cwrt.sizeDelta  = new Vector2(m_CellSize, m_CellSize);

            var cwlg = cw.AddComponent<HorizontalLayoutGroup>();
            cwlg.childForceExpandHeight = cwlg.childForceExpandWidth = false;

            var cwle = cw.AddComponent<LayoutElement>();
            cwle.preferredHeight = m_CellSize;
            // Width fits the letters side by side; for example, 3 letters at 95 give 285.
            cwle.preferredWidth  = m_CellSize * word.Length;

            cells     = new GameObject[word.Length];

            for (int i = 0; i < word.Length; i++)
            {
                cells[i] = CreateCell(cw.transform, word[i]);
            }

            return cw;
        }
        /// <summary>
        /// Builds one hidden cell: a background image sized to the cell, plus a child letter image
        /// stretched to fill it and left inactive until a reveal.
        /// </summary>
        GameObject CreateCell(Transform container, int chr)
        {
            var c   = new GameObject($"cell [{chr}]");
            var cim = c.AddComponent<Image>();
            cim.sprite = m_CellSpriteHidden;

            var crt = c.GetComponent<RectTransform>();
            crt.SetParent(container.transform);  
            crt.localScale = Vector3.one;
            
            var cle = c.AddComponent<LayoutElement>();
            cle.preferredWidth  = m_CellSize;
            cle.preferredHeight = m_CellSize;


            var ch = new GameObject($"char [{chr}]");
            var chim = ch.AddComponent<Image>();
            // Letter values are offset by one from the sprite collection's indices.
            chim.sprite = m_SpriteCollectionLetters.Fetch(chr - 1);

            var chrt = ch.GetComponent<RectTransform>();
            chrt.SetParent(c.transform);
            chrt.localScale = Vector3.one;
            chrt.anchorMax  = Vector2.one;
            chrt.anchorMin  = Vector2.zero;
            chrt.offsetMin  = Vector2.zero;
            chrt.offsetMax  = Vector2.zero;

            ch.gameObject.SetActive(false);
            return c;
 
        }
        /// <summary>
        /// Adds a transparent, one-cell-wide gap in the flow layout; it is not stored in
        /// WordLookup, so no reveal touches it.
        /// </summary>
        GameObject CreateSpacer()
        {
            var c = new GameObject($"cell [{"spacer"}]");
            var cim = c.AddComponent<Image>();
            cim.sprite = m_CellSpriteHidden;
            cim.color  = Color.clear;

            var crt = c.GetComponent<RectTransform>();
            crt.SetParent(FlowLayout.transform);
            crt.localScale = Vector3.one;


            var cle = c.AddComponent<LayoutElement>();
            cle.preferredWidth  = m_CellSize;
            cle.preferredHeight = m_CellSize;

            return c;
        }

        /// <summary>
        /// Editor context-menu helper that logs each word with its cell count.
        /// </summary>
        [ContextMenu("DEBUG_LogWordLookup")]
        void DEBUG_LogWordLookup()
        {
            foreach(var KVP in WordLookup)
            {
                Debug.Log($"{KVP.Key.ToString()}, {KVP.Value.Count}");
            }
        }
    }
}
