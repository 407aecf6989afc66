// Stand-in for the ad network SDK: banner, interstitial and rewarded ads, printed instead of shown.
using System;
using UnityEngine;

public static class AdNetwork
{
	static bool loaded;
	public static bool bannerVisible { get; private set; }
	static bool online => Application.internetReachability != NetworkReachability.NotReachable;

	public static void CreateBanner() { Console.WriteLine("[ad] banner created"); }
	public static void ShowBanner() { bannerVisible = true; Console.WriteLine("[ad] banner shown"); }
	public static void HideBanner() { bannerVisible = false; Console.WriteLine("[ad] banner hidden"); }
	public static void LoadInterstitial() { loaded = online; }
	public static bool interstitialReady => loaded;
	public static bool rewardedReady => online;

	public static void ShowInterstitial(Action closed)
	{
		if (loaded) Console.WriteLine("[ad] interstitial shown");
		loaded = false;
		closed?.Invoke();
	}

	public static void ShowRewarded(Action finished)
	{
		if (!rewardedReady) return;
		Console.WriteLine("[ad] rewarded ad shown");
		finished?.Invoke();
	}
}
