/*
 * Narrows the tweened transitions so they run only when the other state is also a panel or null.
 * Against any other state type, each of the four transitions ends at once without showing, hiding
 * or tweening. When they do run, the steps match AbsNGUITweenState: entering activates, resets and
 * plays the in tweens, and leaving plays the out tweens, waits for the longest one, then
 * deactivates.
 */
using System.Collections;
using jalriNor.Async;
using jalriNor.UI;

namespace jalriNor.Legion.UI
{
	public abstract class AbsNGUIPanelState : AbsNGUITweenState
	{
		protected AbsNGUIPanelState()
		{
		}

		public override IEnumerator PopIn(IUIState state, params object[] messages)
		{
			if (state is AbsNGUIPanelState || state == null)
			{
				this.Active(true);
				this.Reset(messages);
				if (this.go)
				{
					this.TweenerPlayForward(this.go.transform);
				}
				yield break;
			}
		}

		public override IEnumerator PopOut(IUIState state, params object[] messages)
		{
			if (state is AbsNGUIPanelState || state == null)
			{
				float time = 0f;
				if (this.go)
				{
					this.TweenerPlayReverse(this.go.transform, ref time);
				}
				yield return new WaitForRealSeconds(time);
				this.Active(false);
				yield break;
			}
		}

		public override IEnumerator PushIn(IUIState state, params object[] messages)
		{
			if (state is AbsNGUIPanelState || state == null)
			{
				this.Active(true);
				this.Reset(messages);
				if (this.go)
				{
					this.TweenerPlayForward(this.go.transform);
				}
				yield break;
			}
		}

		public override IEnumerator PushOut(IUIState state, params object[] messages)
		{
			if (state is AbsNGUIPanelState || state == null)
			{
				float time = 0f;
				if (this.go)
				{
					this.TweenerPlayReverse(this.go.transform, ref time);
				}
				yield return new WaitForRealSeconds(time);
				this.Active(false);
				yield break;
			}
		}
	}
}
