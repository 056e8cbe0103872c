/*
 * Each callback reads or updates shared singletons. Closing a full-screen view leaves the quit
 * screen, a purchase adds gold from the Gold table, and server time can open the daily screen
 * after a delay.
 */
using System;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Excel;
using jalriNor.Legion;
using jalriNor.Unity;

/// <summary>
/// Bridges native callbacks (ad close, purchase, server time) into game state. It subscribes in
/// Start and unsubscribes when destroyed.
/// </summary>
public class KnifeUnityHandler : MonoBehaviour
{
    public KnifeUnityHandler()
    {
    }

    void Start()
    {
        UnityHandler.Instance.onHandle += OnHandle;
        UnityHandler.Instance.onPurchaseSuccess += OnPurchaseSuccess;
        UnityHandler.Instance.onGetServerTime += OnGetServerTime;
    }

	void OnDestroy()
	{
		UnityHandler.Instance.onHandle -= OnHandle;
		UnityHandler.Instance.onPurchaseSuccess -= OnPurchaseSuccess;
		UnityHandler.Instance.onGetServerTime -= OnGetServerTime;
	}
    #region UnityHandler

    private void OnHandle(UnityHandler.Message message)
    {
        switch (message)
        {
            case UnityHandler.Message.onFullScreenClosed:
                // Returns to the previous UI only when the full-screen view closed while the quit
                // state was current; other states are left as they are.
                if(Singleton<DoodleLegion>.Instance.UICurrent().Key().Equals("QuitState"))
                    Singleton<DoodleLegion>.Instance.UILast();
                break;
        }
    }

    private void OnPurchaseSuccess(int id)
    {
        switch(id)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                // Ids 0 to 5 index rows of the Gold table in SelectAll order, so id 2 credits the
                // count of the third row; other ids do nothing.
                Gold gold = GameData.Instance.SelectAll<Gold>()[id];
                GameData.Instance.UpdateItemInfo(GameData.ID_GOLD, gold.count);
                Singleton<FlurryLogger>.Instance.gold_Purchased(gold.description);
                break;
        }
    }

    public void OnGetServerTime(long time)
    {
        SingletonScript<Global>.Instance.daily.FromServer(time);
        // When FromServer reports true, the daily-screen check runs 1 s later.
        if (SingletonScript<Global>.Instance.daily.FromServer(time))
        {
            SingletonScript<Handler>.Instance.HandleDelay(()=>
            {
               if (Singleton<DoodleLegion>.Instance.UICurrent() is MainState)
               {
                   MainState ms = SingletonScript<NGUIManager>.Instance.GetState<MainState>();
                   // Opens DailyState only from MainState, only when the TMP_PLAY preference is
                   // set, and only if MainState has not shown it yet; showDaily is set first, so
                   // it opens at most once while that flag stays set.
                   if (Singleton<GameContext>.Instance.GetKvPref<bool>("TMP_PLAY", false) && !ms.showDaily)
                   {
                       ms.showDaily = true;
                       Singleton<DoodleLegion>.Instance.UINext<DailyState>();
                   }
               }
            }, 1f);
        }
    }
    #endregion
}
