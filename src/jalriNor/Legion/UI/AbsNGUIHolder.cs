/*
 * Owns one GameObject instantiated from a prefab loaded through Resources under UIPrefab/,
 * creating it in Init and destroying it in Destroy.
 */
using UnityEngine;

namespace jalriNor.Legion.UI
{
	public abstract class AbsNGUIHolder
	{
		public GameObject go;

		public string prefabName;

		public static string DIR_PREFAB;

		static AbsNGUIHolder()
		{
			AbsNGUIHolder.DIR_PREFAB = "UIPrefab/";
		}

		public AbsNGUIHolder()
		{
		}

		public AbsNGUIHolder(string prefabName)
		{
			this.prefabName = prefabName;
			this.Init();
		}

		public virtual void Destroy()
		{
			if (this.go != null)
			{
				UnityEngine.Object.Destroy(this.go);
			}
		}

		public virtual void Init()
		{
			if (!string.IsNullOrEmpty(this.prefabName) && this.go == null)
			{
				// For prefabName MainMenu this loads UIPrefab/MainMenu and renames the clone from
				// MainMenu(Clone) back to MainMenu. The go null check keeps repeated Init calls
				// from making a second copy.
				this.go = UnityEngine.Object.Instantiate(Resources.Load(string.Concat(AbsNGUIHolder.DIR_PREFAB, this.prefabName))) as GameObject;
				this.go.name = this.go.name.Replace("(Clone)", string.Empty);
			}
		}

		public virtual void Reset(params object[] messages)
		{
		}
	}
}
