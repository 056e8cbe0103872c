/*
 * Decides, from a server time in seconds, whether the daily reward should show, and advances a
 * seven-day reward cycle. A one-day gap opens the next day, a longer gap restarts the cycle at day
 * zero, and a shorter one changes nothing and shows only while some day is still available.
 * Claiming a day grants its configured rewards through GameData.RewardDaily and logs the day
 * index.
 */
using System;
using jalriNor.Unity.Scenes;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Legion;


using jalriNor.Achievements;

using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Excel;

public class Daily : AbsDaily
{
    public bool show;
    public Daily()
        : base()
    {

    }
    public override int GetDayCount()
    {
        return 7;
    }
    public override void OnReward(int dayIndex)
    {
        GameData.Instance.RewardDaily(dayIndex);
        Singleton<FlurryLogger>.Instance.Daily_Reward(dayIndex.ToString());
    }
    public bool FromServer(long seconds)
    {
        show = false;

        DateTime dateNow = TimeProvider.sFromTime.AddSeconds(seconds);
        DateTime dateLastTime = TimeProvider.sFromTime.AddSeconds(seconds - 24* 60*  60);

        DateTime dateNowZero = new DateTime(dateNow.Year, dateNow.Month, dateNow.Day, 0, 0, 0) ;
        DateTime dateLastTimeZero = new DateTime(dateLastTime.Year, dateLastTime.Month, dateLastTime.Day, 0, 0, 0) ;



        // Whole days from the stored last date (GetLastDateTime is passed yesterday's midnight) to
        // now; the cast truncates, so a gap of 1.9 days counts as 1 and 0.9 counts as 0.
        TimeSpan Promo_Date = dateNow-GetLastDateTime(dateLastTimeZero);
        if ((int)Promo_Date.TotalDays == 1)
        {
            int newLastRewardedDay = GetLastRewardedDay() + 1;
            // After the last day the cycle wraps: with a count of 7, finishing index 6 gives 7, so
            // states are cleared, day 0 reopens and the temporary reward list is emptied.
            if (newLastRewardedDay >= GetDayCount())
            {//7days
                ClearDailyStates();
                SetDailyState(0, AbsDaily.DailyState.Available);
                Singleton<GameContext>.Instance.SetKvPref("TMP_DAILY_REWARD", string.Empty);
                ResetDailyAssociate();

            }
            else
            {
                SetDailyState(newLastRewardedDay, AbsDaily.DailyState.Available);
                ResetDailyAssociate();
            }
            show = true;
            // Stored as today's midnight, so the next gap is counted from the start of this day
            // rather than from the moment of the check.
            SetLastDateTime(dateNowZero);
        }
        else if ((int)Promo_Date.TotalDays > 1)
        {
            ClearDailyStates();
            SetDailyState(0, AbsDaily.DailyState.Available);
            Singleton<GameContext>.Instance.SetKvPref("TMP_DAILY_REWARD", string.Empty);
            show = true;
            SetLastDateTime(dateNowZero);
            ResetDailyAssociate();
        }
        else if (GetAvailableDayCount() >= 1)
        {
            show = true;
        }
        return show;
    }

    void ResetDailyAssociate()
    {
    }
}
