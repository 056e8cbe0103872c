using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

namespace jalriNor.Legion
{
	/// <summary>
	/// Pools of copies of game objects, one pool per origin, found by the origin's name.
	/// </summary>
	public class ObjectPoolProvider : SingletonScript<ObjectPoolProvider>
	{
		public List<GameObjectRecycle> recyclePools = new List<GameObjectRecycle>();

		/// <summary>
		/// The origin becomes the pool's hidden template under this provider, so it takes no part
		/// in the scene; copies are retained from it, up to max.
		/// </summary>
		public GameObjectRecycle CreateRecyclePool(GameObject origin, int max)
		{
			GameObject gameObject = new GameObject(string.Concat(origin.name, "_recycle"));
			gameObject.transform.parent = base.transform;
			origin.transform.parent = gameObject.transform;
			origin.SetActiveRecursively(false);
			GameObjectRecycle recycle = gameObject.AddComponent<GameObjectRecycle>();
			recycle.originObj = origin;
			recycle.max = max;
			this.recyclePools.Add(recycle);
			return recycle;
		}

		public GameObjectRecycle GetRecyclePool(string name)
		{
			for (int i = 0; i < this.recyclePools.Count; i++)
			{
				if (this.recyclePools[i].originObj.name.Equals(name))
				{
					return this.recyclePools[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A free copy from the pool of that name, shown.
		/// </summary>
		public GameObject Retain(string name)
		{
			return this.GetRecyclePool(name).Retain().go;
		}
	}
}
