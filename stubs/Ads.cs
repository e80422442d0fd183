// Stand-ins for the ad services' SDKs (Chartboost, Heyzap, AdController's display ads): nothing is
// shown; each call prints one "ad ..." line. Only the members that the game calls are here.
using System;

namespace Chartboost
{
    public static class CBBinding
    {
        public static void init(string appId, string appSignature) => Console.WriteLine("ad chartboost init");
        public static void showInterstitial(string location) => Console.WriteLine("ad chartboost interstitial " + location);
    }
}

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void start(string publisherId, int options) => Console.WriteLine("ad heyzap start");
    }

    public static class HZInterstitialAd
    {
        public static void show(string tag) => Console.WriteLine("ad heyzap interstitial");
    }
}

public static class AdController
{
    public const int TYPE_DISPLAY = 1;
    public static void initAdWithSectionId(string sectionId, int type) => Console.WriteLine("ad display init");
    public static void loadAdToCache() => Console.WriteLine("ad display cache");
    public static void loadAd() => Console.WriteLine("ad display load");
}
