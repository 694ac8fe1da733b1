// Stand-in for the ConsoliAds ad SDK (an ad service): no ad is shown, each call writes one line.
using System;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    // The store page address, as the SDK's settings hold it.
    public string rateUsURL;

    public string RateUsURL()
    {
        return rateUsURL;
    }

    public void LogScreen(string screenName)
    {
        Console.WriteLine("log screen " + screenName);
    }
}

public static class ConsoliGSSUtills
{
    public static void showAd(int place)
    {
        Console.WriteLine("show ad " + place);
    }
}
