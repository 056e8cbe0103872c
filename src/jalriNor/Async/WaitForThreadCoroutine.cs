using System;
using System.Collections;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace jalriNor.Async
{
	/// <summary>
	/// Yield instruction that runs the action on a worker thread and waits, a frame at a time,
	/// until it is done. An exception of the action is thrown again in the waiting coroutine.
	/// </summary>
	public class WaitForThreadCoroutine : IEnumerator
	{
		private Thread thread;

		private Exception exception;

		public WaitForThreadCoroutine(Action action)
		{
			this.thread = new Thread(() =>
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					this.exception = e;
				}
			});
			this.thread.IsBackground = true;
			this.thread.Start();
		}

		public object Current
		{
			get
			{
				return null;
			}
		}

		public bool MoveNext()
		{
			// Each frame waits for the worker up to a frame step (20 ms) of real time, so the
			// frames that pass meanwhile keep pace with real time.
			if (!this.thread.Join(20))
			{
				return true;
			}
			if (this.exception != null)
			{
				ExceptionDispatchInfo.Capture(this.exception).Throw();
			}
			return false;
		}

		public void Reset()
		{
		}
	}
}
