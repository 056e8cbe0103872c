using jalriNor.UI;

namespace jalriNor.Legion.Routers.Action
{
	/// <summary>
	/// Base of the actions that work on a UI manager.
	/// </summary>
	public abstract class AbsUIAction
	{
		protected IUIManager uiManager;

		protected AbsUIAction(IUIManager uiManager)
		{
			this.uiManager = uiManager;
		}
	}
}
