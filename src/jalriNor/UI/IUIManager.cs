/*
 * The navigation a UI manager offers: read the current state, move forward, or move back.
 */
namespace jalriNor.UI
{
	public interface IUIManager
	{
		IUIState CurrentState { get; }

		void Next(string key, params object[] messages);

		void Last(string key = null, params object[] messages);
	}
}
