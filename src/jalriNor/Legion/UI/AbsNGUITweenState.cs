/*
 * Gives NGUI states tweened transitions. Entering (PushIn or PopIn) activates the holders, resets
 * them with the messages and plays forward every UITweener tagged group 999 below the root.
 * Leaving (PushOut or PopOut) plays forward every tweener tagged group 888, waits for the longest
 * of their durations and only then deactivates.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Async;
using jalriNor.UI;

namespace jalriNor.Legion.UI
{
	public abstract class AbsNGUITweenState : AbsNGUIState
	{
		protected AbsNGUITweenState()
		{
		}

		public override IEnumerator PopIn(IUIState state, params object[] messages)
		{
			this.Active(true);
			this.Reset(messages);
			if (this.go)
			{
				this.TweenerPlayForward(this.go.transform);
			}
			yield break;
		}

		public override IEnumerator PopOut(IUIState state, params object[] messages)
		{
			float time = 0f;
			if (this.go)
			{
				this.TweenerPlayReverse(this.go.transform, ref time);
			}
			// Deactivating after the wait lets the out tweens finish on screen; with no 888
			// tweeners, time stays 0.
			yield return new WaitForRealSeconds(time);
			this.Active(false);
			yield break;
		}

		public override IEnumerator PushIn(IUIState state, params object[] messages)
		{
			this.Active(true);
			this.Reset(messages);
			if (this.go)
			{
				this.TweenerPlayForward(this.go.transform);
			}
			yield break;
		}

		public override IEnumerator PushOut(IUIState state, params object[] messages)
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

		public void TweenerPlayForward(Transform t)
		{
			// Visits the children of t and all their descendants depth first, but not t itself.
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				UITweener[] components = child.GetComponents<UITweener>();
				for (int j = 0; j < (int)components.Length; j++)
				{
					UITweener uITweener = components[j];
					if (uITweener != null && uITweener.tweenGroup == 999)
					{
						uITweener.PlayForward();
					}
				}
				this.TweenerPlayForward(child);
			}
		}

		public void TweenerPlayReverse(Transform t, ref float max)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				UITweener[] components = child.GetComponents<UITweener>();
				for (int j = 0; j < (int)components.Length; j++)
				{
					UITweener uITweener = components[j];
					if (uITweener != null && uITweener.tweenGroup == 888)
					{
						uITweener.PlayForward();
						// max ends as the longest duration seen; for tweeners of 0.3 and 0.5
						// seconds and an incoming max of 0, it becomes 0.5.
						max = Mathf.Max(max, uITweener.duration);
					}
				}
				this.TweenerPlayReverse(child, ref max);
			}
		}
	}
}
