using System;
using VELMENEX.DevKit;

/// <summary>
/// The hub's ad calls: banner and rewarded video through TJAds.
/// </summary>
public class MrAdManager
{
    private static MrAdManager _instance;

    public static MrAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MrAdManager();
            }
            return _instance;
        }
    }

    public void CloseBanner()
    {
        TJAds.HideBanner();
    }

    /// <summary>
    /// Shows a rewarded video: onReward runs when the reward is granted, onFail when there is no ad or no reward.
    /// </summary>
    public void ShowIncent(Action onReward, Action onFail, bool extraAd)
    {
        TJAds.Param p = new TJAds.Param();
        p.extraAd = extraAd;
        p.cbi.Add(EventType.发放奖励, () =>
        {
            onReward?.Invoke();
        });
        p.cbi.Add(EventType.没有广告, () =>
        {
            onFail?.Invoke();
        });
        p.cbi.Add(EventType.不发奖励, () =>
        {
            onFail?.Invoke();
        });
        TJAds.ShowReward(p);
    }
}
