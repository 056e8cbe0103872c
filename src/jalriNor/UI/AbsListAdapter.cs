using System.Collections.Generic;
using UnityEngine;

namespace jalriNor.UI
{
	/// <summary>
	/// Shows one row per item under GetTransform(). Row i is the child named after the item type
	/// and the index, e.g. "DailyRewardInfo000" for the first DailyRewardInfo. Rows already in the
	/// prefab are reused, so a state hears their buttons from the moment it is built; a missing row
	/// is copied from the first row there.
	/// </summary>
	public abstract class AbsListAdapter<T> : MonoBehaviour
	{
		public List<T> Items = new List<T>();

		public T GetItem(int index)
		{
			return this.Items[index];
		}

		public abstract void ResetView(int index, GameObject view);

		public virtual Transform GetTransform()
		{
			return base.transform;
		}

		/// <summary>
		/// The component C of the object at path under view, e.g. "knife_owed/knife_title".
		/// </summary>
		public C GetChild<C>(GameObject view, string path)
		where C : Component
		{
			return view.transform.Find(path).GetComponent<C>();
		}

		public virtual void Reset()
		{
			Transform parent = this.GetTransform();
			string prefix = typeof(T).Name;
			Transform template = parent.Find(prefix + "000");
			for (int i = 0; i < this.Items.Count; i++)
			{
				Transform row = parent.Find(prefix + i.ToString("000"));
				if (row == null)
				{
					GameObject view = UnityEngine.Object.Instantiate(template.gameObject) as GameObject;
					view.name = prefix + i.ToString("000");
					row = view.transform;
					row.parent = parent;
					row.localPosition = template.localPosition;
					row.localScale = template.localScale;
				}
				row.gameObject.SetActiveRecursively(true);
				this.ResetView(i, row.gameObject);
			}
			// Rows past the last item are hidden (a table lays out only active rows).
			for (int i = this.Items.Count; parent.Find(prefix + i.ToString("000")) != null; i++)
			{
				parent.Find(prefix + i.ToString("000")).gameObject.SetActiveRecursively(false);
			}
		}
	}
}
