using UnityEngine;

namespace OneLine.Extensions
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Depth-first search of the children for the first one named name; null when none is.
		/// </summary>
		public static Transform FindRecursive(this Transform trm, string name)
		{
			foreach (Transform child in trm)
			{
				if (child.name == name)
				{
					return child;
				}

				Transform result = FindRecursive(child, name);
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}
	}
}
