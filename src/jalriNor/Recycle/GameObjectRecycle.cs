/*
 * Pools GameObjects: the base pool wraps each new copy in an item, whose in-use flag and active
 * state always change together.
 */
using System;
using UnityEngine;

/// <summary>
/// Pool of GameObjects: a free copy is hidden, a retained one shown.
/// </summary>
public class GameObjectRecycle : AbsRecycle<GameObjectRecycle.GoRecycleItem>
{
	public override GameObjectRecycle.GoRecycleItem NewRecycleItem(UnityEngine.Object newObj)
	{
		return new GameObjectRecycle.GoRecycleItem()
		{
			go = (GameObject)newObj
		};
	}

	[Serializable]
	public class GoRecycleItem : AbsRecycleItem
	{
		public GameObject go;

		public bool isUsing;

		public override bool IsUsing()
		{
			return this.isUsing;
		}

		public override void Retain()
		{
			this.isUsing = true;
			// Recursive, so every child of the copy is shown or hidden with it.
			this.go.SetActiveRecursively(true);
		}

		public override void Release()
		{
			this.isUsing = false;
			this.go.SetActiveRecursively(false);
		}
	}
}
