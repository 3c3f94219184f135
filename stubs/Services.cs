// Stand-in for the services that are not rebuilt: Google Analytics, the interstitial ad, AdBuddiz, the native dialog and push registration. Each records what it is asked.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static readonly List<(string category, string action, string label, long value)> Events = new List<(string, string, string, long)>();
	public static readonly List<string> Screens = new List<string>();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Events.Add((eventCategory, eventAction, eventLabel, value));
	}

	public void LogScreen(string title)
	{
		Screens.Add(title);
	}
}

public class InterstitialAd
{
	public static readonly List<string> Loads = new List<string>();
	public static int Shows;
	readonly string adUnitId;

	public InterstitialAd(string adUnitId)
	{
		this.adUnitId = adUnitId;
	}

	public void LoadAd()
	{
		Loads.Add(adUnitId);
	}

	public bool IsLoaded()
	{
		return false;
	}

	public void Show()
	{
		Shows++;
	}
}

public static class AdBuddizBinding
{
	public static int Caches, Shows;

	public static bool IsReadyToShowAd()
	{
		return false;
	}

	public static void CacheAds()
	{
		Caches++;
	}

	public static void ShowAd()
	{
		Shows++;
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
	public static int Requests;

	public void RequestDeviceToken()
	{
		Requests++;
	}
}
