/*
 * A single letter cell that forwards pointer down, up and enter to the grid through its delegate
 * fields, and swaps its renderer's sprite between normal, selected and hinted looks. Enter is
 * forwarded only while Potential is set, which is how the grid restricts where a drag can go. The
 * normal sprite is captured in Awake, so RenderUnselected restores whatever the renderer showed at
 * start.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using WordStacks.Core.Logic.Grid;
using WordStacks.Data;

namespace WordStacks.Core.Game
{
    public class WordStacksGridCell : WordStacksRectGrid2DCell, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler
    {
        public delegate void WordStacksGridCellEvent(WordStacksGridCell cell);
        public delegate void WordStacksGridCellEvent<T>(WordStacksGridCell cell, T value);

        [SerializeField]
        private Sprite m_SpritePotential;
        [SerializeField]
        private Sprite m_SpriteSelected;

        /// <summary>
        /// Filled on first use of CellRenderer from this object's own SpriteRenderer, not from the
        /// child letter renderer that the grid sets.
        /// </summary>
        private UnityEngine.SpriteRenderer m_CellRenderer;

        public WordStacksGridCellEvent OnInputDown;
        public WordStacksGridCellEvent OnInputReleased;
        public WordStacksGridCellEvent OnInputEnter;
        public WordStacksGridCellEvent OnInputExit;

        private Sprite SpriteNormal { get; set; }
        public UnityEngine.SpriteRenderer CellRenderer
        {
            get
            {
                if (m_CellRenderer == null)
                {
                    m_CellRenderer = GetComponent<UnityEngine.SpriteRenderer>();
                }
                return m_CellRenderer;
            }
        }

        private void Awake()
        {
            SpriteNormal = CellRenderer.sprite;
        }

        public bool Potential { get; set; }

        /// <summary>
        /// Once RenderHinted sets this, nothing shown clears it. RenderUnselected therefore always
        /// falls back to the hinted sprite for that cell.
        /// </summary>
        private bool Hinted { get; set; }

        public bool Selected { get; private set; }

        public int Char { get; set; }

        public WordStacksIntString Owner { get; set; }


        public void OnPointerDown(PointerEventData eventData)
        {
            BroadcastWordStacksGridCellEvent(OnInputDown);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            BroadcastWordStacksGridCellEvent(OnInputReleased);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (Potential == false)
            {
                return;
            }

            BroadcastWordStacksGridCellEvent(OnInputEnter);
        }

        public void RenderSelected()
        {
            // Hinted is left untouched, so a hinted cell shows its hinted sprite again when
            // deselected.
            Selected = true;
            CellRenderer.sprite = m_SpriteSelected;
        }

        public void RenderUnselected()
        {
            Selected = false;
            CellRenderer.sprite = SpriteNormal;

            if (Hinted)
            {
                RenderHinted();
            }
        }

        public void RenderHinted()
        {
            Hinted = true;
            CellRenderer.sprite = m_SpritePotential;
        }

        private void BroadcastWordStacksGridCellEvent(WordStacksGridCellEvent evnt)
        {
            evnt?.Invoke(this);
        }

        private void BroadcastWordStacksGridCellEvent<T>(WordStacksGridCellEvent<T> evnt, T value)
        {
            evnt?.Invoke(this, value);
        }
    }
}
