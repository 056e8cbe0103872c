/*
 * Instantiates a root UI prefab and caches its direct child named Camera, which GetRootTransform
 * returns; the cached value is null when no such child exists.
 */
using UnityEngine;

namespace jalriNor.Legion.UI
{
	public class NGUIRootHolder : AbsNGUIHolder
	{
		private Transform rootTransform;

		public NGUIRootHolder(string prefabName) : base(prefabName)
		{
			this.rootTransform = this.go.transform.Find("Camera");
		}

		public Transform GetRootTransform()
		{
			return this.rootTransform;
		}
	}
}
