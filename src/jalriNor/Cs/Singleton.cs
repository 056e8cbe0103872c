namespace jalriNor.Cs
{
	/// <summary>
	/// Plain (non-component) singleton: the instance is made on first use.
	/// </summary>
	public class Singleton<T>
	where T : class, new()
	{
		private static T sInstance;

		public static T Instance
		{
			get
			{
				if (Singleton<T>.sInstance == null)
				{
					Singleton<T>.sInstance = new T();
				}
				return Singleton<T>.sInstance;
			}
		}
	}
}
