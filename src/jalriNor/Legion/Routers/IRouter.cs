namespace jalriNor.Legion.Routers
{
	/// <summary>
	/// Holds the providers of a DoodleLegion by key ("PROVIDER_UI", "PROVIDER_EVENT", ...).
	/// </summary>
	public interface IRouter
	{
		void RegisterProvider(string key, object provider);

		T GetProvider<T>(string key);
	}
}
