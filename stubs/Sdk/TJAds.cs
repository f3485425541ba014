// Stand-in for the platform SDK's ads: there is no ad here; not the SDK.
using System;
using EventType = VELMENEX.DevKit.EventType;

public static class TJAds
{
    public class Param
    {
        public TJCallbacks cbi = new TJCallbacks();
        public bool extraAd;
    }

    /// <summary>Set only by tests: a rewarded ad is there and is watched to the end.</summary>
    public static bool hasAd;

    /// <summary>No ad: runs 没有广告. With hasAd it runs 发放奖励, then 关闭.</summary>
    public static void ShowReward(Param p)
    {
        if (!hasAd)
        {
            Console.WriteLine("ad: no ad");
            p.cbi.Invoke(EventType.没有广告);
            return;
        }
        Console.WriteLine("ad: reward");
        p.cbi.Invoke(EventType.发放奖励);
        p.cbi.Invoke(EventType.关闭);
    }

    public static bool RewardReady()
    {
        return hasAd;
    }

    public static void ShowNormal()
    {
        Console.WriteLine("ad: no interstitial to show");
    }

    /// <summary>Whether a banner is on screen.</summary>
    public static bool bannerShown;

    /// <summary>Shows a banner where there is an ad (hasAd).</summary>
    public static void ShowBanner()
    {
        if (!hasAd)
        {
            Console.WriteLine("ad: no banner to show");
            return;
        }
        Console.WriteLine("ad: banner shown");
        bannerShown = true;
    }

    public static void HideBanner()
    {
        if (bannerShown) Console.WriteLine("ad: banner hidden");
        bannerShown = false;
    }
}
