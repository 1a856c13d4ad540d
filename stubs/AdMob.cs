// Stand-in for the ad plug-in: the banner is only shown or hidden, and no interstitial ever loads.
using System;

public static class AdMobAndroid
{
    public static bool bannerHidden;
    public static void hideBanner(bool hide) { bannerHidden = hide; }
    public static void requestInterstital(string unitId) { }
    public static bool isInterstitalReady() { return false; }
    public static void displayInterstital() { }
}

public static class AdMobAndroidManager
{
    public static event Action interstitialReceivedAdEvent;
    public static event Action interstitialDismissingScreenEvent;
    public static event Action<string> interstitialFailedToReceiveAdEvent;
}

public static class AdMediator
{
    public static void showInterstitial() { }
}
