using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of copies of originObj, at most max of them, each copy a child of the pool's object.
/// </summary>
public abstract class AbsRecycle<T> : MonoBehaviour
where T : AbsRecycleItem
{
	public GameObject originObj;

	// Pools added by code (one per sound) keep this default.
	public int max = 10;

	public List<T> recycleItems = new List<T>();

	/// <summary>
	/// Wraps a new copy of originObj in an item.
	/// </summary>
	public abstract T NewRecycleItem(UnityEngine.Object newObj);

	protected T NewItem()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.originObj) as GameObject;
		gameObject.transform.parent = base.transform;
		T item = this.NewRecycleItem(gameObject);
		this.recycleItems.Add(item);
		return item;
	}

	/// <summary>
	/// Fills the pool up to max with free copies, so later Retains make none.
	/// </summary>
	public virtual void WarmUp()
	{
		while (this.originObj != null && this.recycleItems.Count < this.max)
		{
			this.NewItem().Release();
		}
	}

	/// <summary>
	/// The first free item, else a new copy while the pool is under max, else null: the
	/// callers skip the play when every copy is busy.
	/// </summary>
	public virtual T Retain()
	{
		T item = this.recycleItems.Find((T i) => !i.IsUsing());
		if (item == null && this.originObj != null && this.recycleItems.Count < this.max)
		{
			item = this.NewItem();
		}
		if (item != null)
		{
			item.Retain();
		}
		return item;
	}

	public virtual void ReleaseAll()
	{
		for (int i = 0; i < this.recycleItems.Count; i++)
		{
			if (this.recycleItems[i].IsUsing())
			{
				this.recycleItems[i].Release();
			}
		}
	}
}
