/*
 * Gives DoodleLegion's UI calls one manager: moving forward calls the manager directly, while
 * moving back and reading the current state go through two action objects built on that same
 * manager.
 */
using jalriNor.UI;

namespace jalriNor.Legion.Routers.Common
{
	/// <summary>
	/// UI navigation for DoodleLegion, on one UI manager.
	/// </summary>
	public class UIProvider
	{
		private IUIManager uiManager;

		private LastStateAction lastStateAction;

		private CurrentStateAction currentStateAction;

		public UIProvider(IUIManager uiManager)
		{
			this.uiManager = uiManager;
			this.lastStateAction = new LastStateAction(uiManager);
			this.currentStateAction = new CurrentStateAction(uiManager);
		}

		public void UINext(string key, params object[] messages)
		{
			this.uiManager.Next(key, messages);
		}

		public void UILast(params object[] messages)
		{
			this.lastStateAction.Act(messages);
		}

		public IUIState UICurrent()
		{
			// The action's untyped result is cast, so a result that is not an IUIState throws.
			return (IUIState)this.currentStateAction.ActWithResult();
		}
	}
}
