using System;
using UnityEngine;

namespace jalriNor.Achievements
{
	/// <summary>
	/// A daily bonus of GetDayCount() days. Each day's state and the last reward date are kept in
	/// the prefs, so a streak survives a restart.
	/// </summary>
	public abstract class AbsDaily
	{
		public enum DailyState
		{
			Unavailable,
			Available,
			Rewarded
		}

		private const string KEY_STATE = "DAILY_STATE_";

		private const string KEY_LAST_DATE = "DAILY_LAST_DATE";

		public abstract int GetDayCount();

		/// <summary>
		/// Gives the day's reward; called once the day has become Rewarded.
		/// </summary>
		public abstract void OnReward(int day);

		public DailyState GetDailyState(int day)
		{
			return (DailyState)PlayerPrefs.GetInt(KEY_STATE + day, (int)DailyState.Unavailable);
		}

		public void SetDailyState(int day, DailyState state)
		{
			PlayerPrefs.SetInt(KEY_STATE + day, (int)state);
		}

		public void ClearDailyStates()
		{
			for (int i = 0; i < this.GetDayCount(); i++)
			{
				this.SetDailyState(i, DailyState.Unavailable);
			}
		}

		/// <summary>
		/// The highest rewarded day, or -1 when no day is rewarded.
		/// </summary>
		public int GetLastRewardedDay()
		{
			for (int i = this.GetDayCount() - 1; i >= 0; i--)
			{
				if (this.GetDailyState(i) == DailyState.Rewarded)
				{
					return i;
				}
			}
			return -1;
		}

		public int GetAvailableDayCount()
		{
			int count = 0;
			for (int i = 0; i < this.GetDayCount(); i++)
			{
				if (this.GetDailyState(i) == DailyState.Available)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// The stored date, or defaultTime when none has been stored yet.
		/// </summary>
		public DateTime GetLastDateTime(DateTime defaultTime)
		{
			long ticks;
			if (long.TryParse(PlayerPrefs.GetString(KEY_LAST_DATE, string.Empty), out ticks))
			{
				return new DateTime(ticks);
			}
			return defaultTime;
		}

		public void SetLastDateTime(DateTime dateTime)
		{
			PlayerPrefs.SetString(KEY_LAST_DATE, dateTime.Ticks.ToString());
		}

		/// <summary>
		/// Only an Available day is rewarded: it becomes Rewarded, then OnReward gives its reward.
		/// Returns whether the day was rewarded.
		/// </summary>
		public bool RewardOne(int day)
		{
			if (this.GetDailyState(day) != DailyState.Available)
			{
				return false;
			}
			this.SetDailyState(day, DailyState.Rewarded);
			this.OnReward(day);
			return true;
		}
	}
}
