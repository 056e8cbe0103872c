/*
 * Router action that calls the UI manager's Last with null as the first argument and forwards all
 * given data.
 */
using jalriNor.Legion.Routers.Action;
using jalriNor.UI;

namespace jalriNor.Legion.Routers.Common
{
	public class LastStateAction : AbsUIAction, IAction_Void_0
	{
		public LastStateAction(IUIManager uiManager) : base(uiManager)
		{
		}

		public void Act(params object[] data)
		{
			this.uiManager.Last(null, data);
		}
	}
}
