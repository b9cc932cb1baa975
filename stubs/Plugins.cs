// Stand-ins for the plugins the game calls, none of which can be had here: the ad plugin (AdmobAd) and
// the game's ad service on it (ManagerGoogle), the analytics plugin (GoogleAnalytics) and the rating
// dialog (RateMePlugin). Each prints one line for each thing it is asked to do. Nothing was bought, so
// adverts stay on.
using System;
using UnityEngine;

public class AdmobAd
{
	public enum AdLayout { Bottom_Centered }

	public enum BannerAdType { Universal_Banner_320x50 }

	static readonly AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance() { return instance; }

	public Vector2 GetAdSizeInPixels(BannerAdType type) { return new Vector2(320, 50); }
}

public class ManagerGoogle
{
	public static readonly ManagerGoogle Instance = new ManagerGoogle();
	public static event Action OnInterstitialClosed;

	public void Init() { Debug.Log("ads: init"); }
	public bool IsAdmobDisabled() { return false; }
	public void RepositionSmallBanner(AdmobAd.AdLayout layout) { Debug.Log("ads: small banner at " + layout); }
	public void ShowSmallBanner() { Debug.Log("ads: small banner shown"); }
	public void HideSmallBanner() { Debug.Log("ads: small banner hidden"); }

	// A blank interstitial, closed at once.
	public bool ShowFullscreenBanner()
	{
		Debug.Log("ads: interstitial shown and closed");
		OnInterstitialClosed?.Invoke();
		return true;
	}
}

public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Instance = new GoogleAnalytics();

	public void LogEvent(string category, string action) { Debug.Log("analytics: event " + category + " " + action); }
	public void LogScreen(string screen) { Debug.Log("analytics: screen " + screen); }
}

namespace RateMePlugin
{
	public class RateMeModule
	{
		public static readonly RateMeModule Instance = new RateMeModule();

		public void ShowDialogue(bool first, bool second) { Debug.Log("rate me: dialog asked"); }
	}
}
