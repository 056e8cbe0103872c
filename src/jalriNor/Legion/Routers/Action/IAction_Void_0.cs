/*
 * An action called with any number of untyped arguments that returns nothing.
 */
namespace jalriNor.Legion.Routers.Action
{
	public interface IAction_Void_0
	{
		void Act(params object[] data);
	}
}
