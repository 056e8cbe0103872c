using System;
using System.Collections.Generic;

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// The event bus. Handlers are registered for a type and receive every posted object of that
	/// type or of a type derived from it.
	/// </summary>
	public class EventProvider
	{
		private Dictionary<Type, List<KeyValuePair<Delegate, System.Action<object>>>> handlers = new Dictionary<Type, List<KeyValuePair<Delegate, System.Action<object>>>>();

		public void EventRegister<T>(System.Action<T> handler)
		{
			List<KeyValuePair<Delegate, System.Action<object>>> list;
			if (!this.handlers.TryGetValue(typeof(T), out list))
			{
				list = new List<KeyValuePair<Delegate, System.Action<object>>>();
				this.handlers[typeof(T)] = list;
			}
			list.Add(new KeyValuePair<Delegate, System.Action<object>>(handler, (object obj) => handler((T)obj)));
		}

		/// <summary>
		/// Removes one registration of the handler; a new delegate for the same method and target
		/// matches.
		/// </summary>
		public void EventUnregister<T>(System.Action<T> handler)
		{
			List<KeyValuePair<Delegate, System.Action<object>>> list;
			if (this.handlers.TryGetValue(typeof(T), out list))
			{
				int index = list.FindIndex((KeyValuePair<Delegate, System.Action<object>> item) => item.Key.Equals(handler));
				if (index >= 0)
				{
					list.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Delivers to the handlers of the object's type, then of each base type. E.g. a
		/// FruitsScoreItem reaches the handlers of AbsScoreItem.
		/// </summary>
		public void EventPost(object obj)
		{
			for (Type type = obj.GetType(); type != null; type = type.BaseType)
			{
				List<KeyValuePair<Delegate, System.Action<object>>> list;
				if (this.handlers.TryGetValue(type, out list))
				{
					// A copy, so handlers may register or unregister while it runs.
					foreach (KeyValuePair<Delegate, System.Action<object>> item in list.ToArray())
					{
						item.Value(obj);
					}
				}
			}
		}
	}
}
