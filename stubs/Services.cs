// Stand-in for the services that are not rebuilt: Google Analytics and push registration, which do nothing, the
// interstitial ad and AdBuddiz, ready once asked to load or cache one, each printing a line when shown, and the native
// yes/no dialog, which prints its question and waits for the host's answer.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
	}

	public void LogScreen(string title)
	{
	}
}

public class InterstitialAd
{
	readonly string adUnitId;
	bool loaded;

	public InterstitialAd(string adUnitId)
	{
		this.adUnitId = adUnitId;
	}

	public void LoadAd()
	{
		loaded = true;
	}

	public bool IsLoaded()
	{
		return loaded;
	}

	public void Show()
	{
		Debug.Log("Ad shown: interstitial " + adUnitId);
	}
}

public static class AdBuddizBinding
{
	static bool cached;

	public static bool IsReadyToShowAd()
	{
		return cached;
	}

	public static void CacheAds()
	{
		cached = true;
	}

	public static void ShowAd()
	{
		if (cached) Debug.Log("Ad shown: AdBuddiz");
	}
}

public class DialogManager
{
	public static readonly DialogManager Instance = new DialogManager();
	public string Question;
	Action<bool> callback;

	public void ShowSelectDialog(string message, Action<bool> callback)
	{
		Debug.Log("Dialog: " + message + " (answer yes|no)");
		Question = message;
		this.callback = callback;
	}

	public void Answer(bool yes)
	{
		Action<bool> c = callback;
		Question = null;
		callback = null;
		c(yes);
	}
}

public class ECPNManager
{
	public static readonly ECPNManager instance = new ECPNManager();

	public void RequestDeviceToken()
	{
	}
}
