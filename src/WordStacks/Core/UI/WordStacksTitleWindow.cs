/*
 * Spells out a title as a row of letter tiles, sized so that the whole string fits the object's
 * width. Awake sets the HorizontalLayoutGroup to lay children out at the preferred sizes given by
 * their LayoutElements, without stretching them. Generate splits the width evenly across the
 * characters. For each character it adds either a transparent spacer or a tinted cell holding a
 * letter sprite. Each call appends new cells to the ones already there.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WordStacks.Core.UI
{
    public class WordStacksTitleWindow : MonoBehaviour
    {
        [SerializeField]
        private Sprite m_CellSprite;
        [SerializeField]
        private float m_CellSize = 50;
        [SerializeField]
        private Color m_CellColor = Color.white;
        [SerializeField]
        private Color m_CellTextColor = Color.black;
        [SerializeField]
        private WordStacks.Data.WordStacksSpriteCollection m_SpriteCollectionAlphabetEnglish;

        private void Awake()
        {
            HorizontalLayoutGroup _layout = GetComponent<HorizontalLayoutGroup>();
            // With expanding off and child control on, each child takes exactly the preferred size
            // that CreateCell or CreateSpacer gives it.
            _layout.childForceExpandHeight = _layout.childForceExpandWidth = false;
            _layout.childControlHeight = _layout.childControlWidth = true;
        }
        /// <summary>
        /// Create the title object
        /// </summary>
        /// <param name="title">sentence of what to write</param>
        public void Generate(string title)
        {
            //adjust cell size depending on the length of the string
            var _cellSize = GetComponent<RectTransform>().sizeDelta.x / title.Length;
            // This overwrites the serialized default, so every cell in this call uses the computed
            // size. For example, a width of 500 and the title "word play" (9 characters, the space
            // included) give cells of about 55.6 units.
            m_CellSize = _cellSize;

            foreach (char chr in title)//build title for every character
            {
                // A spacer takes up a full cell's width, so gaps between words stay as wide as a
                // letter.
                if (chr.ToString() == " ") //if that character is blank, insert a spacer
                    CreateSpacer();
                else
                    CreateCell(transform, char.ToLower(chr)); //create the letter
            }            
        }

        private GameObject CreateCell(Transform container, char chr)
        {
            GameObject _goCell = new GameObject(string.Format("cell [{0}]", chr));
            var _imgCell = _goCell.AddComponent<Image>();
            _imgCell.sprite = m_CellSprite;
            _imgCell.color = m_CellColor;

            var _rtCell = _goCell.GetComponent<RectTransform>();
            _rtCell.SetParent(container);
            // The scale is reset after parenting because SetParent keeps the world transform by
            // default, which can leave an odd local scale under a scaled canvas.
            _rtCell.localScale = Vector3.one;

            var _layoutElement = _goCell.AddComponent<LayoutElement>();
            _layoutElement.preferredWidth = _layoutElement.preferredHeight = m_CellSize;

            GameObject _goChar = new GameObject(string.Format("char [{0}]", chr));

            var _imgChar = _goChar.AddComponent<Image>();
            // The sprite index comes from the letter's distance from 'a', so 'a' is 0 and 'c' is
            // 2. Generate lowercases each letter first, so capitals land on the same sprites.
            _imgChar.sprite = m_SpriteCollectionAlphabetEnglish.Fetch(chr - 'a');
            _imgChar.color = m_CellTextColor;
            _imgChar.type = Image.Type.Sliced;

            var _rtChar = _goChar.GetComponent<RectTransform>();
            _rtChar.SetParent(_goCell.transform);
            _rtChar.localScale = Vector3.one;
            // Anchoring from 0 to 1 with zero offsets stretches the letter to fill its cell
            // exactly, whatever size the cell has.
            _rtChar.anchorMax = Vector2.one;
            _rtChar.anchorMin = Vector2.zero;
            _rtChar.offsetMin = Vector2.zero;
            _rtChar.offsetMax = Vector2.zero;

            return _goCell;
        }

        private GameObject CreateSpacer()
        {
            GameObject _goCell = new GameObject(string.Format("cell [{0}]", "spacer"));
            var _imgCell = _goCell.AddComponent<Image>();
            _imgCell.sprite = m_CellSprite;
            // A clear colour keeps the spacer invisible while it still holds a cell-sized slot in
            // the layout.
            _imgCell.color = Color.clear;

            var _rtCell = _goCell.GetComponent<RectTransform>();
            _rtCell.SetParent(transform);
            _rtCell.localScale = Vector3.one;

            var _layoutElement = _goCell.AddComponent<LayoutElement>();
            _layoutElement.preferredWidth = _layoutElement.preferredHeight = m_CellSize;
            return _goCell;
        }
    }
}
