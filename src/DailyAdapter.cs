/*
 * Fills each row of the daily-reward list for its day index. ResetView looks up the day's
 * DailyRewardInfo and its exchanges and picks the reward to show. It then turns on one of three
 * sub-panels according to the day's state, taken from the daily object on Global, and writes that
 * panel's icon, title and amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Achievements;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.UI;
using jalriNor.Unity;

public class DailyAdapter : AbsListAdapter<DailyRewardInfo>
{
    //--------------data define-----------------
    //-----------------data define-----------------
    //--------------ui define-----------------
    //-----------------ui define-----------------
    //--------------mono define-----------------
    //-----------------mono define-----------------
    public override void ResetView(int index, GameObject view)
    {
        DailyRewardInfo dailyRewardInfo = GetItem(index);
        List<ExchangeInfo> exchangeInfos = GameData.Instance.GetExchangeInfos(dailyRewardInfo.id);

        // The first exchange is shown unless it is already owned and its exchange_id does not
        // occur in the TMP_DAILY_REWARD string preference. In that case the first exchange of
        // reward_option is shown instead. The check is a substring search, so an id found inside a
        // longer one counts as present. Both exchange lists must be non-empty.
        ExchangeInfo exchangeInfo = exchangeInfos[0];
        if (exchangeInfo.IsOwned() && !GameContext.Instance.GetKvPref<string>("TMP_DAILY_REWARD").Contains(exchangeInfo.exchange_id))
        {
            exchangeInfo = GameData.Instance.GetExchangeInfos(dailyRewardInfo.reward_option)[0];
        }

        ItemInfo itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[0].exchange_id);
        // Day state is looked up by row position, so the list order must match the daily object's
        // day numbering.
        AbsDaily.DailyState dailyState = SingletonScript<Global>.Instance.daily.GetDailyState(index);
        // Unavailable uses the dailyreward_tomorrow panel, Available uses dailyreward_today and
        // Rewarded uses dailyreward_yestoday. The three cases differ only in path, and any other
        // state changes nothing.
        switch (dailyState)
        {
            case AbsDaily.DailyState.Unavailable:
                GetChild<UIWidget>(view, "dailyreward_today").gameObject.SetActiveRecursively(false);
                GetChild<UIWidget>(view, "dailyreward_tomorrow").gameObject.SetActiveRecursively(true);
                GetChild<UIWidget>(view, "dailyreward_yestoday").gameObject.SetActiveRecursively(false);
                NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_tomorrow/dailyreward_jian"), exchangeInfo.icon);
                GetChild<UILabel>(view, "dailyreward_tomorrow/dailyreward_title").text = dailyRewardInfo.name;
                GetChild<UILabel>(view, "dailyreward_tomorrow/dailyreward_num").text = exchangeInfo.description.ToString();
                // Only index 6 with exactly two exchanges fills a second icon and amount. These
                // come from the day's own second exchange, even when the first was swapped for
                // reward_option.
                if (index == 6 && exchangeInfos.Count == 2)
                {
                    itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[1].exchange_id);
                    NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_tomorrow/dailyreward_icon_gold1"), exchangeInfos[1].icon);
                    GetChild<UILabel>(view, "dailyreward_tomorrow/dailyreward_num2").text = exchangeInfos[1].description.ToString();
                }
                break;
            case AbsDaily.DailyState.Available:
                GetChild<UIWidget>(view, "dailyreward_today").gameObject.SetActiveRecursively(true);
                GetChild<UIWidget>(view, "dailyreward_tomorrow").gameObject.SetActiveRecursively(false);
                GetChild<UIWidget>(view, "dailyreward_yestoday").gameObject.SetActiveRecursively(false);
                NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_today/dailyreward_jian"), exchangeInfo.icon);
                GetChild<UILabel>(view, "dailyreward_today/dailyreward_title").text = dailyRewardInfo.name;
                GetChild<UILabel>(view, "dailyreward_today/dailyreward_num").text = exchangeInfo.description.ToString();
                if (index == 6 && exchangeInfos.Count == 2)
                {
                    itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[1].exchange_id);
                    NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_today/dailyreward_icon_gold1"), exchangeInfos[1].icon);
                    GetChild<UILabel>(view, "dailyreward_today/dailyreward_num2").text = exchangeInfos[1].description.ToString();
                }
                break;
            case AbsDaily.DailyState.Rewarded:
                GetChild<UIWidget>(view, "dailyreward_today").gameObject.SetActiveRecursively(false);
                GetChild<UIWidget>(view, "dailyreward_tomorrow").gameObject.SetActiveRecursively(false);
                GetChild<UIWidget>(view, "dailyreward_yestoday").gameObject.SetActiveRecursively(true);
                NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_yestoday/dailyreward_jian"), exchangeInfo.icon);
                GetChild<UILabel>(view, "dailyreward_yestoday/dailyreward_title").text = dailyRewardInfo.name;
                GetChild<UILabel>(view, "dailyreward_yestoday/dailyreward_num").text = exchangeInfo.description.ToString();
                if (index == 6 && exchangeInfos.Count == 2)
                {
                    itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[1].exchange_id);
                    NGUIRes.SetIcon(GetChild<UISprite>(view, "dailyreward_yestoday/dailyreward_icon_gold1"), exchangeInfos[1].icon);
                    GetChild<UILabel>(view, "dailyreward_yestoday/dailyreward_num2").text = exchangeInfos[1].description.ToString();
                }
                break;
        }
    }

}
