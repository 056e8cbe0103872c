using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Unity;

namespace jalriNor.UI
{
	/// <summary>
	/// Keeps the states by key and moves between them. CurrentState changes at once; the
	/// transitions run one after another as coroutines (the outgoing state's, then the incoming
	/// state's), and the manager is locked until all queued transitions are done.
	/// </summary>
	public abstract class AbsUIManager<T> : SingletonScript<T>, IUIManager
	where T : AbsUIManager<T>
	{
		public Dictionary<string, IUIState> uiStates = new Dictionary<string, IUIState>();

		private bool isLocked;

		private bool isSwitching;

		private Queue<IEnumerator> transitions = new Queue<IEnumerator>();

		public IUIState CurrentState { get; protected set; }

		public virtual bool IsLocked
		{
			get
			{
				return this.isLocked;
			}
			set
			{
				this.isLocked = value;
			}
		}

		public abstract void Init();

		public virtual IUIState GetState(string key)
		{
			IUIState state = null;
			if (key != null)
			{
				this.uiStates.TryGetValue(key, out state);
			}
			return state;
		}

		/// <summary>
		/// Moves forward to the state of the key, which remembers the current one as its
		/// LastState. Moving to the current state changes nothing.
		/// </summary>
		public virtual void Next(string key, params object[] messages)
		{
			IUIState outgoing = this.CurrentState;
			IUIState incoming = this.GetState(key);
			if (incoming == null || incoming == outgoing)
			{
				return;
			}
			incoming.LastState = outgoing;
			this.Switch(incoming, outgoing == null ? null : outgoing.PushOut(incoming, messages), incoming.PushIn(outgoing, messages));
		}

		/// <summary>
		/// Moves back to the state of the key, or to the current state's LastState without a key.
		/// </summary>
		public virtual void Last(string key = null, params object[] messages)
		{
			IUIState outgoing = this.CurrentState;
			IUIState incoming = string.IsNullOrEmpty(key) ? (outgoing == null ? null : outgoing.LastState) : this.GetState(key);
			if (incoming == null || incoming == outgoing)
			{
				return;
			}
			this.Switch(incoming, outgoing == null ? null : outgoing.PopOut(incoming, messages), incoming.PopIn(outgoing, messages));
		}

		private void Switch(IUIState incoming, IEnumerator outgoingC, IEnumerator incomingC)
		{
			incoming.Prepare();
			this.CurrentState = incoming;
			if (outgoingC != null)
			{
				this.transitions.Enqueue(outgoingC);
			}
			this.transitions.Enqueue(incomingC);
			if (!this.isSwitching)
			{
				this.isSwitching = true;
				base.StartCoroutine(this.SwitchC());
			}
		}

		private IEnumerator SwitchC()
		{
			this.IsLocked = true;
			try
			{
				while (this.transitions.Count > 0)
				{
					IEnumerator transition = this.transitions.Dequeue();
					while (transition.MoveNext())
					{
						yield return transition.Current;
					}
				}
			}
			finally
			{
				// Also after a failed transition, so the UI is not left locked.
				this.transitions.Clear();
				this.isSwitching = false;
				this.IsLocked = false;
			}
		}

		/// <summary>
		/// The back key moves back, unless locked.
		/// </summary>
		public virtual void Update()
		{
			if (Input.GetKeyUp(KeyCode.Escape) && !this.IsLocked)
			{
				this.Last(null);
			}
		}
	}
}
