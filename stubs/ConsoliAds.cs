// Stand-in for the ConsoliAds ad network, which is not reachable here: it prints which placement
// was asked for.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    public void ShowBanner(int placement)
    {
        Console.WriteLine("Ads: banner asked for, placement " + placement);
    }

    public void HideBanner()
    {
        Console.WriteLine("Ads: banner hidden");
    }

    public void ShowInterstitial(int placement)
    {
        Console.WriteLine("Ads: interstitial asked for, placement " + placement);
    }
}
