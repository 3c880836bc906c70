// Stand-in for the AppLovin Unity plug-in (class AppLovin): ads behave like test ads. Loads
// complete at once; nothing is drawn, a shown ad prints a line. Its events reach the game as the
// plug-in sends them: the message "onAppLovinEventReceived" with the event's text, sent to the
// GameObject named by SetUnityAdListener. A shown rewarded video rewards (REWARDAPPROVEDINFO)
// and closes (HIDDENREWARDED); a shown ad is used up until loaded again.
using UnityEngine;

public class AppLovin
{
	static string listener;
	static bool interstitialReady;
	static bool rewardedReady;

	public static void SetSdkKey(string key) { }

	public static void InitializeSdk() { Debug.Log("AppLovin: SDK initialized"); }

	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	public static void ShowAd(float x, float y) { Debug.Log("AppLovin: banner shown"); }

	public static void HideAd() { Debug.Log("AppLovin: banner hidden"); }

	public static void PreloadInterstitial(string zoneId = null)
	{
		interstitialReady = true;
		Send("LOADEDINTER");
	}

	public static bool HasPreloadedInterstitial(string zoneId = null) { return interstitialReady; }

	public static void ShowInterstitial(string placement = null)
	{
		if (!interstitialReady) return;
		interstitialReady = false;
		Debug.Log("AppLovin: interstitial shown");
		Send("DISPLAYEDINTER");
		Send("HIDDENINTER");
	}

	public static void LoadRewardedInterstitial(string zoneId = null)
	{
		rewardedReady = true;
		Send("LOADEDREWARDED");
	}

	public static bool IsIncentInterstitialReady(string zoneId = null) { return rewardedReady; }

	public static void ShowRewardedInterstitial(string placement = null)
	{
		if (!rewardedReady) return;
		rewardedReady = false;
		Debug.Log("AppLovin: rewarded video shown");
		Send("DISPLAYEDREWARDED");
		Send("REWARDAPPROVEDINFO|10|coins");
		Send("HIDDENREWARDED");
	}

	static void Send(string ev)
	{
		if (string.IsNullOrEmpty(listener)) return;
		GameObject target = GameObject.Find(listener);
		if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
	}
}
