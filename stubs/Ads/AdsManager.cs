// Stand-in for the ad service (AdsManager): it prints what it would show; a rewarded movie plays
// to its end and reports the reward to the caller.
using System;

public class AdsManager
{
    public static readonly AdsManager instance = new AdsManager();

    public void ctrlShowBanner(int position, bool isShow = true)
    {
        Console.WriteLine("[Ads] banner " + position + (isShow ? " shown" : " hidden"));
    }

    public void ctrlShowInters(bool isShow, float time)
    {
        Console.WriteLine("[Ads] interstitial " + (isShow ? "shown" : "hidden"));
    }

    public void ctrlShowMovie(Action onReward)
    {
        Console.WriteLine("[Ads] rewarded movie played to its end");
        onReward();
    }
}
