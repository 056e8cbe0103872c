/*
 * Holder for one UI component prefab. After instantiating it, Init applies a relative offset and
 * size to its UIAnchor and UIStretch and routes input from every collider below it to overridable
 * click, drag, press and hover handlers. GetComponent and GetChild look up objects by transform
 * path inside the instance.
 */
using UnityEngine;

namespace jalriNor.Legion.UI
{
	public class NGUICompHolder : AbsNGUIHolder
	{
		public Vector2 relativeOffset;

		public Vector2 relativeSize;

		public NGUICompHolder()
		{
		}

		public NGUICompHolder(string prefabName)
		{
			this.prefabName = prefabName;
			this.Init();
		}

		public NGUICompHolder(string prefabName, Vector2 relativeOffset, Vector2 relativeSize)
		{
			this.prefabName = prefabName;
			this.relativeOffset = relativeOffset;
			this.relativeSize = relativeSize;
			this.Init();
		}

		public virtual T GetComponent<T>(string path)
		where T : Component
		{
			// Find returns null for a missing path, so an unknown path throws here rather than
			// returning null.
			return this.go.transform.Find(path).GetComponent<T>();
		}

		public virtual GameObject GetChild(string path)
		{
			return this.go.transform.Find(path).gameObject;
		}

		public override void Init()
		{
			base.Init();
			UIAnchor component = this.go.GetComponent<UIAnchor>();
			if (component != null)
			{
				component.relativeOffset = this.relativeOffset;
				component.enabled = true;
			}
			UIStretch uIStretch = this.go.GetComponent<UIStretch>();
			if (uIStretch != null)
			{
				uIStretch.relativeSize = this.relativeSize;
				uIStretch.enabled = true;
			}
			Collider[] componentsInChildren = this.go.GetComponentsInChildren<Collider>();
			for (int i = 0; i < (int)componentsInChildren.Length; i++)
			{
				Collider collider = componentsInChildren[i];
				// UIEventListener.Get adds a listener to the collider's object when it has none,
				// so every collider reports input.
				UIEventListener.Get(collider.gameObject).onClick += new UIEventListener.VoidDelegate(this.OnClick);
				UIEventListener.Get(collider.gameObject).onDrag += new UIEventListener.VectorDelegate(this.OnDrag);
				UIEventListener.Get(collider.gameObject).onPress += new UIEventListener.BoolDelegate(this.OnPress);
				UIEventListener.Get(collider.gameObject).onHover += new UIEventListener.BoolDelegate(this.OnHover);
			}
		}

		public virtual void OnClick(GameObject go)
		{
		}

		public virtual void OnDrag(GameObject go, Vector2 delta)
		{
		}

		public virtual void OnHover(GameObject go, bool isOver)
		{
		}

		public virtual void OnPress(GameObject go, bool pressed)
		{
		}
	}
}
