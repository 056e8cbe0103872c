/*
 * Reward popup that shows one or two collected gifts and closes on its OK button. Reset reads
 * messages[0], which is either a single ItemInfo or a List<ExchangeInfo>, the two forms DailyState
 * sends. It fills the collect_gift slot, fills the collect_gift1 slot when there is a second
 * exchange, and places the active slots by anchor offset. Clicking collect_ok calls UILast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Devs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Legion.UI;
using jalriNor.Unity;

public class CollectState : AbsNGUIPanelState
{

    public NGUICompHolder uiHolder;
    public override void Init()
    {
        uiHolder = AddCompHolder(new NGUICompHolder("collectpanel", new Vector2(0.5f, 0.5f), new Vector2(1, 1)));
    }

    public override void Destroy()
    {
        base.Destroy();
    }
    

    public override void Reset(params object[] messages)
    {
        DoodlePlatform.HideFeatureview();
        // messages must hold at least one element, and anything that is not an ItemInfo is treated
        // as a List<ExchangeInfo> with at least one entry.
        if (messages[0] is ItemInfo)
        {
            // Errors in the single-item path are logged through Logger.E instead of being thrown,
            // leaving the panel filled only as far as it got.
            try
            {
                SingletonScript<SoundManager>.Instance.PlayEffect("coins_drop");
                ItemInfo itemInfo= (ItemInfo)messages[0];
                uiHolder.GetComponent<UILabel>("collect_gift/collect_num").text = itemInfo.count.ToString();
                NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("collect_gift/collect_icon_gold5"), itemInfo.icon);
                uiHolder.GetChild("collect_gift").SetActiveRecursively(true);
                uiHolder.GetChild("collect_gift1").SetActiveRecursively(false);
                uiHolder.GetComponent<UIAnchor>("collect_gift").relativeOffset.x = 0.5f;
            }
            catch(Exception e)
            {
                Logger.E(e);
            }
            
        }
        else
        {
            SingletonScript<SoundManager>.Instance.PlayEffect("coins_drop");
            List<ExchangeInfo> exchangeInfos = (List<ExchangeInfo>)messages[0];
            uiHolder.GetComponent<UILabel>("collect_gift/collect_num").text = exchangeInfos[0].exchange_count.ToString();
            ItemInfo itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[0].exchange_id);
            NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("collect_gift/collect_icon_gold5"), exchangeInfos[0].icon);

            // Two or more exchanges show the first two side by side at horizontal offsets 0.35 and
            // 0.65, and entries past the second are not shown. A single exchange is centred at
            // 0.5, as in the ItemInfo path.
            if (exchangeInfos.Count > 1)
            {
                uiHolder.GetComponent<UILabel>("collect_gift1/collect_num").text = exchangeInfos[1].exchange_count.ToString();
                itemInfo = GameData.Instance.GetItemInfo(exchangeInfos[1].exchange_id);
                NGUIRes.SetIcon(uiHolder.GetComponent<UISprite>("collect_gift1/collect_icon_gold5"), exchangeInfos[1].icon);
                uiHolder.GetChild("collect_gift").SetActiveRecursively(true);
                uiHolder.GetChild("collect_gift1").SetActiveRecursively(true);
                uiHolder.GetComponent<UIAnchor>("collect_gift").relativeOffset.x = 0.35f;
                uiHolder.GetComponent<UIAnchor>("collect_gift1").relativeOffset.x = 0.65f;
            }
            else
            {
                uiHolder.GetChild("collect_gift").SetActiveRecursively(true);
                uiHolder.GetChild("collect_gift1").SetActiveRecursively(false);
                uiHolder.GetComponent<UIAnchor>("collect_gift").relativeOffset.x = 0.5f;
            }
        }

    }

    public override void OnClick(GameObject go)
	{
        switch (go.name)
        {
            case "collect_ok":
               
                DoodleLegion.Instance.UILast();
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
