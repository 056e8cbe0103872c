/*
 * Runs a timed session-reward cycle. A background timer keyed SESSION counts down a
 * SessionRewardInfo row's session_time and keeps the row index in its tag. Init restores that
 * timer or starts row 0. Reward grants the pending row's item and arms the next row's timer,
 * wrapping to 0 after the last. The BgTimer event handler copies the tag into lastIndex and saves
 * it as TMP_SESSION_LASTINDEX.
 */
using System;
using System.Linq;
using jalriNor.Unity;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
public class GameSession : SingletonScript<GameSession>
{
    public const string SESSION = "SESSION";
    public TimeProvider.BgTimer bgTimerItem;
    public int lastIndex = -1;
    public void Init()
    {
        Singleton<DoodleLegion>.Instance.EventRegister<TimeProvider.BgTimer>(OnSessionTime);

        bgTimerItem = Singleton<DoodleLegion>.Instance.GetBgTimer(SESSION);
        lastIndex = Singleton<GameContext>.Instance.GetKvPref<int>("TMP_SESSION_LASTINDEX", -1);

        if (bgTimerItem != null && bgTimerItem.key.Equals(SESSION))
        {
            // The stored tag is the index of the pending reward, which is lastIndex.
            lastIndex = int.Parse(bgTimerItem.tag);
        }
        else
        {
            lastIndex = 0;
            bgTimerItem = NewSessionTime(0);
        }
    }

    public bool IsAvaible()
    {
        // Ready once the stored UTC time has passed.
        return (bgTimerItem.time - DateTime.UtcNow).TotalSeconds< 0;
    }

    public string GetTimeLeftStr()
    {
        TimeSpan timeSpan = bgTimerItem.time - DateTime.UtcNow;
        // Rebuilt from hours, minutes and seconds, which drops whole days: 1 day 2:03:04 left
        // reads 02:03:04.
        timeSpan = new TimeSpan(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        return timeSpan.ToString();
    }

    public void OnSessionTime(TimeProvider.BgTimer item)
    {
        lastIndex = int.Parse(item.tag);
        Singleton<GameContext>.Instance.SetKvPref("TMP_SESSION_LASTINDEX", lastIndex);
    }

    public ItemInfo Reward()
    {
        ItemInfo itemInfo = null;
        int nextIndex = lastIndex + 1;
        // The row is granted only when its index is in range; the next timer is armed either way.
        if (lastIndex < GameData.Instance.SelectAll<SessionRewardInfo>().Count)
        {
            SessionRewardInfo sessionRewardInfo = GameData.Instance.GetSessionRewardInfo(lastIndex);
            GameData.Instance.UpdateItemInfo(sessionRewardInfo.reward_id, sessionRewardInfo.reward_count);
            itemInfo = new ItemInfo();
            itemInfo.icon = "UI/all.icon_gold6";
            itemInfo.count = sessionRewardInfo.reward_count;
            Singleton<FlurryLogger>.Instance.Reward_Open(sessionRewardInfo.id);
        }


        // With 3 rows, claiming index 2 gives nextIndex 3, which is out of range, so the cycle
        // restarts at row 0.
        if (nextIndex < GameData.Instance.SelectAll<SessionRewardInfo>().Count)
        {
            NewSessionTime(nextIndex);
        }
        else
        {
            NewSessionTime(0);
        }

        return itemInfo;
    }
    /// <summary>
    /// Replaces the current timer and registers it; index must be a valid row position.
    /// </summary>
    public TimeProvider.BgTimer NewSessionTime(int index)
    {
        SessionRewardInfo sessionRewardInfo = GameData.Instance.GetSessionRewardInfo(index);
        TimeProvider.BgTimer bgTimerT = new TimeProvider.BgTimer();
        bgTimerT.key = SESSION;
        bgTimerT.time = DateTime.UtcNow.AddSeconds(sessionRewardInfo.session_time);
        bgTimerT.tag = index.ToString();

        bgTimerItem = bgTimerT;
        Singleton<DoodleLegion>.Instance.SetBgTimer(bgTimerT);
        return bgTimerT;
    }
}
