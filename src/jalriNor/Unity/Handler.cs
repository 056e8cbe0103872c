using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Async;

namespace jalriNor.Unity
{
	/// <summary>
	/// Runs delayed actions, per-frame actions and coroutines for objects that are not components.
	/// </summary>
	public class Handler : SingletonScript<Handler>
	{
		private List<Action> updateActions = new List<Action>();

		/// <summary>
		/// Runs the action after the given seconds: scaled game time, or real time if realtime.
		/// </summary>
		public void HandleDelay(Action action, float seconds, bool realtime = false)
		{
			base.StartCoroutine(this.HandleDelayC(action, seconds, realtime));
		}

		private IEnumerator HandleDelayC(Action action, float seconds, bool realtime)
		{
			if (realtime)
			{
				yield return new WaitForRealSeconds(seconds);
			}
			else
			{
				yield return new WaitForSeconds(seconds);
			}
			action();
		}

		public void AddUpdateAction(Action action)
		{
			this.updateActions.Add(action);
		}

		/// <summary>
		/// Delegates compare by method and target, so a new delegate for the same method removes
		/// the one that was added.
		/// </summary>
		public void RemoveUpdateAction(Action action)
		{
			this.updateActions.Remove(action);
		}

		public Coroutine StartCoroutineCustom(IEnumerator routine)
		{
			return base.StartCoroutine(routine);
		}

		private void Update()
		{
			// Runs over a copy, so actions may add or remove actions. One removed during this
			// frame is not run any more.
			Action[] actions = this.updateActions.ToArray();
			for (int i = 0; i < actions.Length; i++)
			{
				if (this.updateActions.Contains(actions[i]))
				{
					actions[i]();
				}
			}
		}
	}
}
