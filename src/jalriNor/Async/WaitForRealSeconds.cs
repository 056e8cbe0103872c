using System.Collections;
using UnityEngine;

namespace jalriNor.Async
{
	/// <summary>
	/// Yield instruction that waits the given seconds of real time, whatever the time scale.
	/// </summary>
	public class WaitForRealSeconds : IEnumerator
	{
		private float endTime;

		public WaitForRealSeconds(float seconds)
		{
			this.endTime = Time.realtimeSinceStartup + seconds;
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
			return Time.realtimeSinceStartup < this.endTime;
		}

		public void Reset()
		{
		}
	}
}
