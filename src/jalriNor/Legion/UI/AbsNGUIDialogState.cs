/*
 * Dialog base that adds nothing to the tweened NGUI state behaviour.
 */
namespace jalriNor.Legion.UI
{
	public abstract class AbsNGUIDialogState : AbsNGUITweenState
	{
		protected AbsNGUIDialogState()
		{
		}
	}
}
