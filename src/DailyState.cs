/*
 * Daily-reward screen with a top bar, the reward list and a session gift button. Init builds the
 * panels and registers Update with Handler, and Destroy removes it again. Update switches the
 * session gift between a countdown label and a collect sprite each frame. Reset refills the
 * DailyAdapter. OnClick either collects the session gift or rewards one day, and in both cases
 * opens CollectState with what was won.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.UI;
using jalriNor.Unity;

public class DailyState : AbsNGUIPanelState
{
    //--------------data define-----------------
    //-----------------data define-----------------

    //--------------ui define-----------------
    public TopBarHolder topBarHolder;
    public NGUICompHolder uiHolder;
    //-----------------ui define-----------------

    public UILabel giftTime;
    public UISprite giftUs;

    //--------------component define-----------------
    // components define---------
    public override void Init()
    {
        topBarHolder = (TopBarHolder)AddCompHolder(new TopBarHolder("main_page_top", new Vector2(0.4958333f, 0.95875f), new Vector2(1.058333f, 0.0825f)));
        uiHolder = AddCompHolder(new NGUICompHolder("dailyrewardpanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));

        SingletonScript<Handler>.Instance.AddUpdateAction(Update);
        // Cached once, so Update does no path lookups each frame.
        giftTime = uiHolder.GetComponent<UILabel>("dailyreward_session_reward/dailyreward_time");
        giftUs = uiHolder.GetComponent<UISprite>("dailyreward_session_reward/dailyreward_get");
    }
    
    public override void Destroy()
    {
        base.Destroy();
        SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
    }
    private void Update()
    {
        // Checked every frame: an available session gift shows the dailyreward_get sprite, and
        // otherwise the time left from GameSession is shown.
        if (SingletonScript<GameSession>.Instance.IsAvaible())
        {
            giftTime.enabled = false;
            giftUs.enabled = true;
        }
        else
        {
            giftTime.enabled = true;
            giftUs.enabled = false;
            giftTime.text = SingletonScript<GameSession>.Instance.GetTimeLeftStr();
        }
    }
    public override void Reset(params object[] messages)
    {
        topBarHolder.Reset(messages);
        uiHolder.Reset(messages);
        DoodlePlatform.ShowFeatureview();
        DailyAdapter dailyAdapter = uiHolder.go.GetComponent<DailyAdapter>();
        dailyAdapter.Items = GameData.Instance.GetDailyRewardInfos();
        dailyAdapter.Reset();

    }
    public override void OnClick(GameObject go)
    {
        switch (go.name)
        {
            case "dailyreward_get":
                if (SingletonScript<GameSession>.Instance.IsAvaible())
                {
                    ItemInfo itemInfo = SingletonScript<GameSession>.Instance.Reward();
                    // Reward may return null, and then no popup opens.
                    if (itemInfo != null)
                    {
                        DoodleLegion.Instance.UINext<CollectState>(new object[] { itemInfo });
                    }
                }
                break;

            case "dailyreward_today":
                int index = -1;
                // The day index comes from the name of the clicked object's grandparent, with
                // DailyRewardInfo000 to DailyRewardInfo006 mapping to 0 through 6. Any other name
                // leaves -1, and the click is ignored. DailyAdapter activates the
                // dailyreward_today panel only for days in the Available state.
                switch (go.transform.parent.parent.name)
                {
                    case "DailyRewardInfo000":
                        index = 0;
                        break;
                    case "DailyRewardInfo001":
                        index = 1;
                        break;
                    case "DailyRewardInfo002":
                        index = 2;
                        break;
                    case "DailyRewardInfo003":
                        index = 3;
                        break;
                    case "DailyRewardInfo004":
                        index = 4;
                        break;
                    case "DailyRewardInfo005":
                        index = 5;
                        break;
                    case "DailyRewardInfo006":
                        index = 6;
                        break;
                }
                if (index >= 0)
                {
                    DailyRewardInfo dailyRewardInfo = GameData.Instance.GetDailyRewardInfo(index);
                    // The exchange list is fetched before RewardOne marks the day, and
                    // CollectState receives this list, not an ItemInfo.
                    List<ExchangeInfo> list = GameData.Instance.GetRewardExchangeInfos(dailyRewardInfo.id, dailyRewardInfo.reward_option);
                    //给奖励
                    SingletonScript<Global>.Instance.daily.RewardOne(index);
                    DoodleLegion.Instance.UINext<CollectState>(new object[] { list });
                }
                break;
        }
    }

    public override void OnDrag(GameObject go, Vector2 delta)
    {
    }

    public override void OnPress(GameObject go, bool pressed)
    {
    }

    public override void OnHover(GameObject go, bool isOver)
    {

    }
}
