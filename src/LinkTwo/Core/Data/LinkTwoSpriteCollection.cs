using System;
using UnityEngine;

namespace LinkTwo.Core.Data
{
    /// <summary>
    /// A named set of sprites: tile pictures picked at random by index, or number sprites looked up
    /// by name.
    /// </summary>
    public class LinkTwoSpriteCollection : ScriptableObject
    {
        [SerializeField] private Sprite[] m_Sprites;

        /// <summary>
        /// The id is the sprite's index, so tiles showing the same picture share an id.
        /// </summary>
        public Sprite RandomSprite(out int id)
        {
            id = UnityEngine.Random.Range(0, m_Sprites.Length);
            return m_Sprites[id];
        }

        public Sprite GetSprite(string spriteName)
        {
            return Array.Find(m_Sprites, x => x.name == spriteName);
        }
    }
}
