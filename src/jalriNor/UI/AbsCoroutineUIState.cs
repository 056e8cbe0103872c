using System.Collections;

namespace jalriNor.UI
{
	public abstract class AbsCoroutineUIState : IUIState
	{
		private IUIState lastState;

		/// <summary>
		/// The state that going back leads to; Next sets it to the state that was left.
		/// </summary>
		public virtual IUIState LastState
		{
			get
			{
				return this.lastState;
			}
			set
			{
				this.lastState = value;
			}
		}

		public abstract string Key();

		public abstract void Prepare();

		public abstract IEnumerator PopIn(IUIState state, params object[] messages);

		public abstract IEnumerator PopOut(IUIState state, params object[] messages);

		public abstract IEnumerator PushIn(IUIState state, params object[] messages);

		public abstract IEnumerator PushOut(IUIState state, params object[] messages);
	}
}
