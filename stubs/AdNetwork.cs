// Stand-in for the ad network's SDK: no ad is played or shown, and a rewarded video reports at once
// that it finished.
public static class AdNetwork
{
    public static void ShowRewardedVideo(System.Action finished)
    {
        finished();
    }

    public static void ShowInterstitial()
    {
    }
}
