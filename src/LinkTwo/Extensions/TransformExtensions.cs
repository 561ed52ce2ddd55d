using UnityEngine;

namespace LinkTwo.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Searches the children of <paramref name="trm"/> recursively for a child with the given name.
        /// </summary>
        /// <returns>The first matching child, or null.</returns>
        public static Transform FindRecursive(this Transform trm, string name)
        {
            foreach (Transform cntChild in trm)
            {
                if (cntChild.name == name)
                {
                    return cntChild;
                }

                Transform result = FindRecursive(cntChild, name);
                if (result)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
