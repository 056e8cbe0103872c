using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Unity;

/// <summary>
/// The time provider (global namespace: System.TimeProvider would clash with it in files that
/// import System): time scale, and background timers kept in the prefs. A timer that has
/// been read or set in this run is posted on the event bus once, after its time has passed.
/// </summary>
public class TimeProvider : SingletonScript<TimeProvider>
{
	/// <summary>
	/// Server time is given in seconds since this moment.
	/// </summary>
	public static DateTime sFromTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	private const string PREF_BG_TIMER = "BG_TIMER_";

	private Dictionary<string, BgTimer> bgTimers = new Dictionary<string, BgTimer>();

	private List<BgTimer> pendingTimers = new List<BgTimer>();

	/// <summary>
	/// The stored timer of the key, or null.
	/// </summary>
	public BgTimer GetBgTimer(string key)
	{
		BgTimer bgTimer;
		if (!this.bgTimers.TryGetValue(key, out bgTimer))
		{
			// Kept as "ticks|tag".
			string value = PlayerPrefs.GetString(PREF_BG_TIMER + key, string.Empty);
			int split = value.IndexOf('|');
			if (split > 0)
			{
				bgTimer = new BgTimer();
				bgTimer.key = key;
				bgTimer.time = new DateTime(long.Parse(value.Substring(0, split)), DateTimeKind.Utc);
				bgTimer.tag = value.Substring(split + 1);
				this.pendingTimers.Add(bgTimer);
			}
			this.bgTimers[key] = bgTimer;
		}
		return bgTimer;
	}

	/// <summary>
	/// Stores the timer under its key, replacing the one before.
	/// </summary>
	public void SetBgTimer(BgTimer bgTimer)
	{
		BgTimer old = this.GetBgTimer(bgTimer.key);
		this.pendingTimers.Remove(old);
		this.pendingTimers.Add(bgTimer);
		this.bgTimers[bgTimer.key] = bgTimer;
		PlayerPrefs.SetString(PREF_BG_TIMER + bgTimer.key, bgTimer.time.Ticks + "|" + bgTimer.tag);
	}

	public void SetTimeScale(float timeScale)
	{
		Time.timeScale = timeScale;
	}

	public void SetFixedDeltaTime(float fixedDeltaTime)
	{
		Time.fixedDeltaTime = fixedDeltaTime;
	}

	private void Update()
	{
		// At most one timer a frame; a posted timer is not posted again.
		for (int i = 0; i < this.pendingTimers.Count; i++)
		{
			BgTimer bgTimer = this.pendingTimers[i];
			if (bgTimer.time <= DateTime.UtcNow)
			{
				this.pendingTimers.RemoveAt(i);
				Singleton<DoodleLegion>.Instance.EventPost(bgTimer);
				break;
			}
		}
	}

	[Serializable]
	public class BgTimer
	{
		public string key;

		/// <summary>
		/// UTC.
		/// </summary>
		public DateTime time;

		public string tag;
	}
}
