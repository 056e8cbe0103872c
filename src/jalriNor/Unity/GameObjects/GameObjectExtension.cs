using UnityEngine;

namespace jalriNor.Unity.GameObjects
{
	public static class GameObjectExtension
	{
		/// <summary>
		/// The object's component T, added first if it has none.
		/// </summary>
		public static T GetComponentOrNew<T>(this GameObject go)
		where T : Component
		{
			T component = go.GetComponent<T>();
			if (component == null)
			{
				component = go.AddComponent<T>();
			}
			return component;
		}
	}
}
