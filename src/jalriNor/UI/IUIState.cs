using System.Collections;

namespace jalriNor.UI
{
	/// <summary>
	/// A screen of the UI manager. Each transition is a coroutine: Push* when moving forward,
	/// Pop* when moving back; the state argument is the other state of the move.
	/// </summary>
	public interface IUIState
	{
		string Key();

		IUIState LastState { get; set; }

		void Prepare();

		IEnumerator PopIn(IUIState state, params object[] messages);

		IEnumerator PopOut(IUIState state, params object[] messages);

		IEnumerator PushIn(IUIState state, params object[] messages);

		IEnumerator PushOut(IUIState state, params object[] messages);
	}
}
