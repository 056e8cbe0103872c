using UnityEngine;

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// Makes scene copies of the prefabs under Resources (their names end in "(Clone)").
	/// </summary>
	public class ResourcesProvider
	{
		public static T Instantiate<T>(string path)
		where T : Object
		{
			return Object.Instantiate(Resources.Load(path)) as T;
		}

		/// <summary>
		/// The component T of a new copy of the prefab.
		/// </summary>
		public static T InstantiateComponent<T>(string path)
		where T : Component
		{
			return ResourcesProvider.Instantiate<GameObject>(path).GetComponent<T>();
		}
	}
}
