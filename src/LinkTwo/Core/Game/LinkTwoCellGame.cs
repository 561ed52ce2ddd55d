/*
 * The playable tile. It shows a character sprite tagged with an image ID, and during setup it
 * pairs itself with another tile so that both share that ID. Clicks go to OnCellSelected.
 * RenderSelection and RenderHinted swap the background sprite on the tile's own SpriteRenderer
 * between its deselected, selected and hinted art.
 */
using LinkTwo.Core.Data;
using LinkTwo.Core.Logic.Grid;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LinkTwo.Core.Game
{
    public class LinkTwoCellGame : LinkTwoCell
    {
        public LinkTwoCellGame() { }

        public override string CellNameFormat { get { return "cell ({0}, {1}) (game)"; } }
        /// <summary>
        /// A path may cross this tile only while PathSource is set.
        /// </summary>
        public override bool Traversable { get { return PathSource; } }

        public SpriteRenderer CellRenderer
        {
            // The SpriteRenderer is looked up on first use and cached.
            get
            {
                if(m_CellRenderer == null)
                {
                  m_CellRenderer = GetComponent<SpriteRenderer>();
                }

                return m_CellRenderer;
            }
        }

        public SpriteRenderer CharacterRenderer { get { return m_CharacterRenderer; } }

        private SpriteRenderer m_CellRenderer;

        [SerializeField] private Sprite m_SpriteDeselected;
        [SerializeField] private Sprite m_SpriteSelected;
        [SerializeField] private Sprite m_SpriteHinted;
        [SerializeField] private SpriteRenderer m_CharacterRenderer;
        

        public override void OnCellPlaced<T>(LinkTwoRectGrid2D<T> grid, LinkTwoGridCoordinate2D coordinate)
        {
            base.OnCellPlaced(grid, coordinate);
        }

        public override void Init(LinkTwoSpriteCollection sprites, LinkTwoGrid grid, int count)
        {
            int id;
            m_CharacterRenderer.sprite = sprites.RandomSprite(out id);
            ImageID = id;

            // The first count/2 tiles keep a random sprite and wait in PairList. After that, each
            // tile copies a random waiting tile's sprite and ID, links to it as its partner and
            // removes it from the list. With count 4, tiles 1 and 2 see 0 and 1, both below 2, and
            // wait. Tile 3 sees 2+0 and pairs with one of them. Tile 4 sees 1+1 and pairs with the
            // last one.
            if(grid.PairList.Count + grid.PairsSatisfied >= (count/2))
            {
                int r = Random.Range(0, grid.PairList.Count);
                var cell = grid.PairList[r] as LinkTwoCellGame;
                m_CharacterRenderer.sprite = cell.CharacterRenderer.sprite;
                ImageID = cell.ImageID;
                Partner = cell;
                cell.Partner = this;
                grid.PairList.RemoveAt(r);
                grid.PairsSatisfied++;
            }
            else
            {
                grid.PairList.Add(this);
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if(OnCellSelected != null)
            {
                OnCellSelected(this);
            }
        }

        public void RenderSelection(bool selected)
        {
            Sprite sprite = m_SpriteDeselected;

            if(selected)
            {
                sprite = m_SpriteSelected;
            }

            CellRenderer.sprite = sprite;
        }

        /// <summary>
        /// This only switches the hint on; passing false leaves the sprite alone, and
        /// RenderSelection(false) restores the deselected art.
        /// </summary>
        public void RenderHinted(bool hinted)
        {
            if(hinted)
            {
                CellRenderer.sprite = m_SpriteHinted;
            }
        }
    }
}
