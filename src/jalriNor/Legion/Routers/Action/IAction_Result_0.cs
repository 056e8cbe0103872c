/*
 * An action called with any number of untyped arguments that returns an untyped result.
 */
namespace jalriNor.Legion.Routers.Action
{
	public interface IAction_Result_0
	{
		object ActWithResult(params object[] data);
	}
}
