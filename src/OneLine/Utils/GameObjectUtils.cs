using UnityEngine;

namespace OneLine.Utils
{
	/// <summary>
	/// Creates plain GameObjects at a world position, optionally under a parent.
	/// </summary>
	public static class GameObjectUtils
	{
		public static GameObject Create(string name, Vector3 position, Transform parent = null)
		{
			GameObject obj = new GameObject(name);
			obj.transform.position = position;
			// SetParent keeps the world position just set.
			if (parent != null)
			{
				obj.transform.SetParent(parent);
			}
			return obj;
		}
	}
}
