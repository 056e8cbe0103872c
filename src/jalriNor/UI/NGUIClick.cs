using System;
using UnityEngine;
using jalriNor.Unity;

namespace jalriNor.UI
{
	/// <summary>
	/// On every button. Hears NGUI's messages on its object and, while sIsEnable, passes each
	/// click to UIActionHandler (the button sound) and then to its listeners: the state's handlers
	/// (onOriginClick ...) and a list row's handler (onClick, with obj).
	/// </summary>
	public class NGUIClick : MonoBehaviour
	{
		/// <summary>
		/// Off while the UI is locked (a state change is running), so no button reacts.
		/// </summary>
		public static bool sIsEnable = true;

		/// <summary>
		/// The data the button stands for, handed to onClick.
		/// </summary>
		public object obj;

		public event UIEventListener.VoidDelegate onOriginClick;

		public event Action<GameObject, object> onClick;

		public event UIEventListener.VectorDelegate onDrag;

		public event UIEventListener.BoolDelegate onPress;

		public event UIEventListener.BoolDelegate onHover;

		/// <summary>
		/// Drops the onClick listeners; a reused row sets its own again.
		/// </summary>
		public void ClearListener()
		{
			this.onClick = null;
		}

		private void OnClick()
		{
			if (!NGUIClick.sIsEnable)
			{
				return;
			}
			// A listener of the action handler that returns true takes the click for itself.
			if (SingletonScript<UIActionHandler>.Instance.HandleAction(UIAction.Click, base.gameObject.name, new UIEvent(base.gameObject)))
			{
				return;
			}
			if (this.onOriginClick != null)
			{
				this.onOriginClick(base.gameObject);
			}
			if (this.onClick != null)
			{
				this.onClick(base.gameObject, this.obj);
			}
		}

		private void OnDrag(Vector2 delta)
		{
			if (NGUIClick.sIsEnable && this.onDrag != null)
			{
				this.onDrag(base.gameObject, delta);
			}
		}

		private void OnPress(bool pressed)
		{
			if (NGUIClick.sIsEnable && this.onPress != null)
			{
				this.onPress(base.gameObject, pressed);
			}
		}

		private void OnHover(bool isOver)
		{
			if (NGUIClick.sIsEnable && this.onHover != null)
			{
				this.onHover(base.gameObject, isOver);
			}
		}
	}
}
