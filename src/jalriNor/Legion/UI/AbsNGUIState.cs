/*
 * Base for UI states built from NGUI prefab holders. Each state owns an empty GameObject named
 * after its runtime type, and AddCompHolder parents holder objects under it and routes their
 * NGUIClick events to the state's abstract handlers. Active and Destroy then act on every
 * registered holder, RemoveCompHolder detaches one and unhooks its events, and Key identifies the
 * state by class name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.UI;

namespace jalriNor.Legion.UI
{
	[Serializable]
	public abstract class AbsNGUIState : AbsCoroutineUIState
	{
		public List<NGUICompHolder> nguiCompHolders;

		public GameObject go;

		public AbsNGUIState()
		{
			// The list and root object must exist before Init runs, because Init is called from
			// this constructor. It runs before any derived constructor body, so fields that body
			// assigns are not yet set inside Init.
			this.nguiCompHolders = new List<NGUICompHolder>();
			this.go = new GameObject(this.GetType().Name);
			this.Init();
		}

		public NGUICompHolder AddCompHolder(NGUICompHolder compHolder)
		{
			// A holder already in the list is returned unchanged, so its handlers are not
			// subscribed twice.
			if (!this.nguiCompHolders.Contains(compHolder))
			{
				this.nguiCompHolders.Add(compHolder);
				compHolder.go.transform.parent = this.go.transform;
				compHolder.go.transform.localPosition = Vector3.zero;
				NGUIClick[] clicks = compHolder.go.GetComponentsInChildren<NGUIClick>();
				for (int i = 0; i < clicks.Length; i++)
				{
					NGUIClick click = clicks[i];
					click.onOriginClick += new UIEventListener.VoidDelegate(this.OnClick);
					click.onDrag += new UIEventListener.VectorDelegate(this.OnDrag);
					click.onPress += new UIEventListener.BoolDelegate(this.OnPress);
					click.onHover += new UIEventListener.BoolDelegate(this.OnHover);
				}
			}
			return compHolder;
		}

		public virtual void Active(bool active)
		{
			for (int i = 0; i < this.nguiCompHolders.Count; i++)
			{
				// Toggles each holder's object, not the state's own root object.
				this.nguiCompHolders[i].go.SetActiveRecursively(active);
			}
		}

		public virtual void Destroy()
		{
			for (int i = 0; i < this.nguiCompHolders.Count; i++)
			{
				this.nguiCompHolders[i].Destroy();
			}
			this.nguiCompHolders.Clear();
			UnityEngine.Object.Destroy(this.go);
		}

		public override string Key()
		{
			// Two instances of the same class share this key.
			return this.GetType().Name;
		}

		public NGUICompHolder GetCompHolder(string prefabName)
		{
			for (int i = 0; i < this.nguiCompHolders.Count; i++)
			{
				NGUICompHolder compHolder = this.nguiCompHolders[i];
				if (compHolder.prefabName.Equals(prefabName))
				{
					return compHolder;
				}
			}
			return null;
		}

		public abstract void Init();

		public abstract void OnClick(GameObject go);

		public abstract void OnDrag(GameObject go, Vector2 delta);

		public abstract void OnHover(GameObject go, bool isOver);

		public abstract void OnPress(GameObject go, bool pressed);

		public override void Prepare()
		{
		}

		public abstract void Reset(params object[] messages);

		public void RemoveCompHolder(NGUICompHolder compHolder)
		{
			if (this.nguiCompHolders.Contains(compHolder))
			{
				this.nguiCompHolders.Remove(compHolder);
				// Moves the holder's object back to the scene root instead of destroying it, so
				// the caller still owns it.
				compHolder.go.transform.parent = null;
				NGUIClick[] componentsInChildren = compHolder.go.GetComponentsInChildren<NGUIClick>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					NGUIClick click = componentsInChildren[i];
					click.onOriginClick -= new UIEventListener.VoidDelegate(this.OnClick);
					click.onDrag -= new UIEventListener.VectorDelegate(this.OnDrag);
					click.onPress -= new UIEventListener.BoolDelegate(this.OnPress);
					click.onHover -= new UIEventListener.BoolDelegate(this.OnHover);
				}
			}
		}
	}
}
