using System.Collections.Generic;

namespace jalriNor.Legion.Routers
{
	public abstract class AbsRouter : IRouter
	{
		private Dictionary<string, object> providers = new Dictionary<string, object>();

		/// <summary>
		/// Init registers the router's own providers.
		/// </summary>
		protected AbsRouter()
		{
			this.Init();
		}

		protected abstract void Init();

		/// <summary>
		/// A provider registered again under a key replaces the earlier one.
		/// </summary>
		public void RegisterProvider(string key, object provider)
		{
			this.providers[key] = provider;
		}

		/// <summary>
		/// The provider under the key, or null if none is registered yet.
		/// </summary>
		public T GetProvider<T>(string key)
		{
			object provider;
			this.providers.TryGetValue(key, out provider);
			return (T)provider;
		}
	}
}
