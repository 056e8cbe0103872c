using System;

namespace jalriNor.Unity
{
	/// <summary>
	/// Receives the native side's messages (SendMessage to the object "UnityHandler", always
	/// with a string) and raises them as typed events.
	/// </summary>
	public class UnityHandler : SingletonScript<UnityHandler>
	{
		public enum Message
		{
			onFullScreenClosed
		}

		public event Action<Message> onHandle;

		public event Action<int> onPurchaseSuccess;

		public event Action<long> onGetServerTime;

		/// <summary>
		/// The message name is a Message member, e.g. "onFullScreenClosed"; others are ignored.
		/// </summary>
		public void OnHandle(string messageName)
		{
			Message message;
			if (Enum.TryParse<Message>(messageName, out message) && this.onHandle != null)
			{
				this.onHandle(message);
			}
		}

		public void OnPurchaseSuccess(string index)
		{
			if (this.onPurchaseSuccess != null)
			{
				this.onPurchaseSuccess(int.Parse(index));
			}
		}

		/// <summary>
		/// Seconds since TimeProvider.sFromTime.
		/// </summary>
		public void OnGetServerTime(string seconds)
		{
			if (this.onGetServerTime != null)
			{
				this.onGetServerTime(long.Parse(seconds));
			}
		}
	}
}
