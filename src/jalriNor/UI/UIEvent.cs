using UnityEngine;

namespace jalriNor.UI
{
	/// <summary>
	/// A UI action's source: the object that was clicked.
	/// </summary>
	public class UIEvent
	{
		public GameObject gameObject;

		public UIEvent(GameObject gameObject)
		{
			this.gameObject = gameObject;
		}
	}
}
