using System;
using jalriNor.UI;

namespace jalriNor.Unity
{
	/// <summary>
	/// Every UI click is reported here and offered to the listeners in turn, until one returns
	/// true (handled).
	/// </summary>
	public class UIActionHandler : SingletonScript<UIActionHandler>
	{
		public event Func<UIAction, string, UIEvent, bool> onHandleAction;

		public bool HandleAction(UIAction action, string actionValue, UIEvent uiEvent)
		{
			if (this.onHandleAction != null)
			{
				Delegate[] listeners = this.onHandleAction.GetInvocationList();
				for (int i = 0; i < listeners.Length; i++)
				{
					if (((Func<UIAction, string, UIEvent, bool>)listeners[i])(action, actionValue, uiEvent))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
