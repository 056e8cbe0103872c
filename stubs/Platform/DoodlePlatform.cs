// Stand-in for the phone's native platform bridge (ads, store pages, billing, toasts, notifications, time server; none of them are here).
using System;
using UnityEngine;

// Every call is logged. No ad is ever showing or ready, and billing pays nothing unless a test
// says so. Answers reach the game as the native side's do: by SendMessage to the object named UnityHandler.
public static class DoodlePlatform
{
	static bool sBillingPays;

	public static void SetBillingPaysForTests(bool pays)
	{
		sBillingPays = pays;
	}

	static void Log(string call)
	{
		Debug.Log("[platform] " + call);
	}

	static void Answer(string method, string arg)
	{
		GameObject handler = GameObject.Find("UnityHandler");
		if (handler != null) handler.SendMessage(method, arg);
		else Debug.LogWarning("[platform] no UnityHandler for " + method);
	}

	public static void ShowAds() { Log("ShowAds"); }
	public static void HideAds() { Log("HideAds"); }
	public static void ShowExitAds() { Log("ShowExitAds"); }
	public static void HideExitAds() { Log("HideExitAds"); }
	public static void ShowFeatureview() { Log("ShowFeatureview"); }
	public static void HideFeatureview() { Log("HideFeatureview"); }
	public static void MoreGames() { Log("MoreGames"); }
	public static void Rate(string package) { Log("Rate " + package); }
	public static void Toast(string text) { Log("Toast " + text); }
	public static void ClearNotification() { Log("ClearNotification"); }

	public static bool IsFullScreenShowing() { Log("IsFullScreenShowing false"); return false; }
	public static bool IsFullScreenSmallIsShowing() { Log("IsFullScreenSmallIsShowing false"); return false; }
	public static bool IsFullScreenSmallIsReady() { Log("IsFullScreenSmallIsReady false"); return false; }

	public static void Purchase(int index)
	{
		Log("Purchase " + index + (sBillingPays ? " paid" : " unpaid"));
		if (sBillingPays) Answer("OnPurchaseSuccess", index.ToString());
	}

	// The time server: answers at once with this machine's clock in seconds since 1970-01-01 UTC.
	public static void GetTime()
	{
		Log("GetTime");
		Answer("OnGetServerTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
	}
}
