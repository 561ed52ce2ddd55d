using UnityEngine;

namespace OddOneOut.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Searches the children of <paramref name="trm"/> recursively for a child with the given name.
        /// </summary>
        /// <returns>The first matching child, or null.</returns>
        /// <param name="trm">Parent <see cref="T:Transform"/></param>
        /// <param name="name">Name of the searched child.</param>
        public static Transform FindRecursive(this Transform trm, string name)
        {
            Transform result = null;

            foreach (Transform cntChild in trm)
            {
                if (cntChild.name == name)
                {
                    return cntChild;
                }

                if (cntChild.childCount > 0)
                {
                    result = FindRecursive(cntChild, name);
                    // Unity's bool conversion is false for null and for destroyed objects.
                    if (result)
                    {
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Only z changes; x and y keep their world values.
        /// </summary>
        public static void SetZPosition(this Transform transform, float z)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, z);
        }

        public static void SetZLocalPosition(this Transform transform, float z)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        }
    }
}
