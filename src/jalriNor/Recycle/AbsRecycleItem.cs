using System;

/// <summary>
/// One pooled thing. A pool hands out only items that are not in use.
/// </summary>
[Serializable]
public abstract class AbsRecycleItem
{
	public abstract bool IsUsing();

	/// <summary>
	/// Marks the item in use; the pool calls it when it hands the item out.
	/// </summary>
	public abstract void Retain();

	/// <summary>
	/// Gives the item back to its pool, free for the next Retain.
	/// </summary>
	public abstract void Release();
}
