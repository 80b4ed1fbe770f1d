// Stand-ins for the ad services (AdmobAd, AdsHandler, UnityAdsHelper) and the analytics service
// (GoogleAnalytics), which can't be had here: each call writes what was asked and does nothing else.
using System;

public class AdmobAd
{
    public static AdmobAd Instance() => new AdmobAd();

    public void LoadInterstitialAd(bool show) => Console.WriteLine("AdmobAd: load interstitial ad (" + show + ")");
}

public class AdsHandler
{
    public static readonly AdsHandler Instance = new();

    public void LoadAd() => Console.WriteLine("AdsHandler: load ad");
}

public static class UnityAdsHelper
{
    public static void ShowAd() => Console.WriteLine("UnityAdsHelper: show ad");
}

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics instance = new();

    public void LogScreen(string title) => Console.WriteLine("GoogleAnalytics: screen " + title);
}
