/*
 * Game database model over SQLite, exposed as a lazily created singleton whose table generator is
 * KnifeGenerator. Most queries call SelectAll and scan the rows in memory. Gold is the item with
 * ID item02, and every earn or spend goes through UpdateItemInfo, which clamps to the item's
 * limit, posts the changed item as an event and writes it back. Knife purchases, the save-me cost,
 * mode lookup and the daily exchange rewards all build on these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.YxSqlite;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;

using jalriNor.Cs;
using jalriNor.Legion;
using jalriNor.Excel;



public class GameData : SqliteOrmModel
{
    /// <summary>
    /// Cleared by Clear and by CloseConnection, so the next Instance access builds and prepares a
    /// new model.
    /// </summary>
    private static GameData sInstance;

    public static bool sPrepared;
    public static string DB_NAME = "game.db";

    public static string ID_GOLD = "item02";

    private bool isPrepared;

    public GameData()
        : base()
    {
        Prepare();
    }

    public static GameData Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new GameData();
            }
            return sInstance;
        }
    }

    public void Prepare()
    {
        if (!isPrepared)
        {
        }
    }

    public static void Clear()
    {
        if (sInstance != null)
        {
            sInstance.CloseConnection();
        }
        sInstance = null;
    }

    public override void CloseConnection()
    {
        base.CloseConnection();
        // Clearing the static here as well means that closing through either path drops the
        // singleton.
        sInstance = null;
    }

    /// <summary>
    /// Static path that creates the shared generator, first calling GetConnectionString with an
    /// empty name and then GetGenerateInfos once; later calls, and NewGenerator, reuse the same
    /// generator.
    /// </summary>
    public static jalriNor.Datas.Sqlites.Orm.Generator WorkaroundNewGenerator()
    {
        if (sGenerator == null)
        {
            YxSqliteHelper.GetConnectionString("");
            sGenerator = new jalriNor.Excel.KnifeGenerator();
            sGenerator.GetGenerateInfos();
        }
        return sGenerator;
    }
    private static jalriNor.Datas.Sqlites.Orm.Generator sGenerator;
    protected override jalriNor.Datas.Sqlites.Orm.Generator NewGenerator()
    {
        if (sGenerator == null)
        {
            sGenerator = new jalriNor.Excel.KnifeGenerator();
        }
        return sGenerator;
    }



    protected override string GetDbName()
    {
        return DB_NAME;
    }


    public void Purchase(int index)
    {
        // index is a row position in SelectAll order, and that row's count is added to gold; for
        // example a row with count 500 adds 500, up to the gold limit.
        Gold gold = SelectAll<Gold>()[index];
        UpdateItemInfo(ID_GOLD, gold.count);
    }

    public KnifeInfo GetKnifeInfo(string id)
    {
        List<KnifeInfo> knifeInfos = GetKnifeInfos();
        KnifeInfo kfinfo = null;
        for (int i = 0; i < knifeInfos.Count; i++)
        {
            KnifeInfo knifeInfo=knifeInfos[i];
            if (knifeInfo.ID.Equals(id))
            {
                kfinfo = knifeInfo;
                break;
            }
        }
        return kfinfo;
    }

    /// <summary>
    /// Costs 100 gold and returns a weighted random knife, which may already be owned; returns null
    /// without charging when gold is short.
    /// </summary>
    public KnifeInfo BuyNewKnife()
    {
        if (GetItemInfo(ID_GOLD).count >= 100)
        {
            UpdateItemInfo(ID_GOLD, -100);
            return RandomKinfeInfo();
        }
        return null;
    }

    public bool AllKinfeOwned()
    {
        List<KnifeInfo> knifeInfos = GetKnifeInfos();
        for (int i = 0; i < knifeInfos.Count; i++)
        {
            KnifeInfo knifeInfo = knifeInfos[i];
            if (!knifeInfo.IsOwned())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Same 100-gold cost, but the knife is the first unowned one in knife_order, or null when
    /// every knife is owned.
    /// </summary>
    public KnifeInfo ForceBuyNewKnife()
    {
        if (GetItemInfo(ID_GOLD).count >= 100)
        {
            UpdateItemInfo(ID_GOLD, -100);
            return ForceNewKnife();
        }
        return null;
    }

    public KnifeInfo ForceNewKnife()
    {
        List<KnifeInfo> knifeInfos = GetKnifeInfos();
        KnifeInfo kfinfo = null;
        for (int i = 0; i < knifeInfos.Count; i++)
        {
            KnifeInfo knifeInfo = knifeInfos[i];
            if (!knifeInfo.IsOwned())
            {
                kfinfo = knifeInfo;
                break;
            }
        }
        return kfinfo;
    }

    /// <summary>
    /// Weighted pick: sums all weights, draws a float in [0, sum] and walks the running sums until
    /// one reaches the draw. With weights 1, 3 and 6 the sum is 10; a draw of 2.5 passes 1 and
    /// stops at 4, so the second knife wins with 30% odds.
    /// </summary>
    public KnifeInfo RandomKinfeInfo()
    {
        List<KnifeInfo> knifeInfos = GetKnifeInfos();
        KnifeInfo kfinfo = null;
        float sum = 0;
        for (int i = 0; i < knifeInfos.Count; i++)
        {
            KnifeInfo knifeInfo = knifeInfos[i];
            sum += knifeInfo.weight;
        }
        float rand = UnityEngine.Random.Range(0, sum);
        sum = 0;
        for (int i = 0; i < knifeInfos.Count; i++)
        {
            KnifeInfo knifeInfo = knifeInfos[i];
            sum += knifeInfo.weight;
            if (sum >= rand)
            {
                kfinfo = knifeInfo;
                break;
            }
        }
        return kfinfo;
    }

    /// <summary>
    /// True when gold covers one 100-gold knife purchase.
    /// </summary>
    public bool IsSlotAvailable()
    {
        return GetItemInfo(ID_GOLD).count >= 100;
    }

    public ItemInfo GetItemInfo(string id)
    {
        List<ItemInfo> itemInfos = SelectAll<ItemInfo>();
        for (int i = 0; i < itemInfos.Count; i++)
        {
            ItemInfo itemInfo=itemInfos[i];
            if (itemInfo.ID.Equals(id))
            {
                return itemInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds count (negative to spend) and clamps at count_limit, so 950 + 100 with a limit of 999
    /// stores 999. There is no lower bound, so callers check the balance first, and the ID must
    /// exist as an item row.
    /// </summary>
    public void UpdateItemInfo(string id, int count)
    {
        ItemInfo itemInfo = GetItemInfo(id);
        {
            itemInfo.count = Mathf.Min(itemInfo.count +count, itemInfo.count_limit);
            Singleton<DoodleLegion>.Instance.EventPost(itemInfo);
            Update(itemInfo);
        }
    }

    public SessionRewardInfo GetSessionRewardInfo(int index)
    {
        return SelectAll<SessionRewardInfo>()[index];
    }

    /// <summary>
    /// Sorted by knife_order on every call, so ForceNewKnife and index-based callers follow that
    /// order.
    /// </summary>
    public List<KnifeInfo> GetKnifeInfos()
    {
        List<KnifeInfo> knifeInfos = SelectAll<KnifeInfo>();

        knifeInfos.Sort((KnifeInfo a, KnifeInfo b) =>
        {
            return a.knife_order.CompareTo(b.knife_order);
        });
        return knifeInfos;
    }

    /// <summary>
    /// A continue costs 20 gold; returns false without charging when short.
    /// </summary>
    public bool SaveMe()
    {
        if (GetItemInfo(ID_GOLD).count >= 20)
        {
            UpdateItemInfo(ID_GOLD, -20);
            return true;
        }
        return false;
    }

    public ModeInfo GetModeInfo(int count)
    {
        List<ModeInfo> modeInfos = SelectAll<ModeInfo>();
        // A count past the last row clamps to the last mode: with 5 rows, a count of 9 gives index
        // 4.
        return modeInfos[Mathf.Min(modeInfos.Count - 1, count)];
    }
    public DailyRewardInfo GetDailyRewardInfo(int index)
    {
        List<DailyRewardInfo> modeInfos = SelectAll<DailyRewardInfo>();
        return modeInfos[index];
    }
    public List<DailyRewardInfo> GetDailyRewardInfos()
    {
        List<DailyRewardInfo> modeInfos = SelectAll<DailyRewardInfo>();
        return modeInfos;
    }

    /// <summary>
    /// Grants one day's rewards from the exchanges keyed by the day's id, using reward_option
    /// exchanges as same-position substitutes, and returns the primary list.
    /// </summary>
    public List<ExchangeInfo> RewardDaily(int index)
    {
        DailyRewardInfo infoToday = GetDailyRewardInfo(index);
        List<ExchangeInfo> exchangeInfos = GetExchangeInfos(infoToday.id);
        List<ExchangeInfo> optionExchangeInfos = GetExchangeInfos(infoToday.reward_option);
        UpdateExchangeInfos(exchangeInfos, optionExchangeInfos);
        return exchangeInfos;
    }

    public List<ExchangeInfo> GetExchangeInfos(string key)
    {
        List<ExchangeInfo> exchangeInfos = SelectAll<ExchangeInfo>();
        List<ExchangeInfo> exchangeInfoTargets = new List<ExchangeInfo>();
        for (int i = 0; i < exchangeInfos.Count; i++)
        {
            ExchangeInfo exchangeInfo = exchangeInfos[i];
            if (exchangeInfo.key.Equals(key))
            {
                exchangeInfoTargets.Add(exchangeInfo);
            }
        }
        return exchangeInfoTargets;
    }

    /// <summary>
    /// Chooses the list to show: if the first primary exchange reports IsOwned, the whole option
    /// list is shown instead.
    /// </summary>
    public List<ExchangeInfo> GetRewardExchangeInfos(string key, string optionKey)
    {
        List<ExchangeInfo> exchangeInfos = GetExchangeInfos(key);
        List<ExchangeInfo> optionExchangeInfos = GetExchangeInfos(optionKey);
        if (exchangeInfos[0].IsOwned())
        {
            return optionExchangeInfos;
        }
        else
        {
            return exchangeInfos;
        }
    }
    /// <summary>
    /// The lists are paired by position, so wherever a primary exchange reports IsOwned, the option
    /// list needs a row at the same index. Each primary item granted is appended to the
    /// TMP_DAILY_REWARD pref after a comma.
    /// </summary>
    public void UpdateExchangeInfos(List<ExchangeInfo> exchangeInfos, List<ExchangeInfo> optionExchangeInfos)
    {
        for (int i = 0; i < exchangeInfos.Count; i++)
        {
            ExchangeInfo exchangeInfo = exchangeInfos[i];
            if (exchangeInfo.IsOwned())
            {
                UpdateItemInfo(optionExchangeInfos[i].exchange_id, optionExchangeInfos[i].exchange_count);
            }
            else
            {
                UpdateItemInfo(exchangeInfo.exchange_id, exchangeInfo.exchange_count);
                Singleton<GameContext>.Instance.SetKvPref("TMP_DAILY_REWARD", Singleton<GameContext>.Instance.GetKvPref<string>("TMP_DAILY_REWARD") + "," + exchangeInfo.exchange_id);
            }
        }
    }
}
