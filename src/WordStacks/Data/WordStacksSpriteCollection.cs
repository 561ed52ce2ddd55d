using UnityEngine;

namespace WordStacks.Data
{
    /// <summary>
    /// An indexed set of sprites, such as the letters a to z or the digits 0 to 9.
    /// </summary>
    public class WordStacksSpriteCollection : ScriptableObject
    {
        [SerializeField]
        private Sprite[] m_Sprites;

        /// <summary>
        /// Null when the index is outside the collection.
        /// </summary>
        public Sprite Fetch(int index)
        {
            if (m_Sprites == null || index < 0 || index >= m_Sprites.Length)
            {
                return null;
            }

            return m_Sprites[index];
        }
    }
}
