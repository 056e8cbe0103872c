/*
 * Router action that returns the UI manager's current state as its result, ignoring any data
 * passed in.
 */
using jalriNor.Legion.Routers.Action;
using jalriNor.UI;

namespace jalriNor.Legion.Routers.Common
{
	public class CurrentStateAction : AbsUIAction, IAction_Result_0
	{
		public CurrentStateAction(IUIManager uiManager) : base(uiManager)
		{
		}

		public object ActWithResult(params object[] data)
		{
			return this.uiManager.CurrentState;
		}
	}
}
