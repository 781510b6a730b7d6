// Stand-in for the Appodeal ad SDK: an ad service, not a purchase, so no billing is involved.
// An ad type is loaded once it was initialised; show prints which ad it shows.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public static class AppodealState
    {
        /// <summary>The ad types passed to initialize.</summary>
        public static int initializedTypes;
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        public static void initialize(string appKey, int adTypes) { AppodealState.initializedTypes |= adTypes; }

        public static bool isLoaded(int adTypes) { return adTypes != 0 && (AppodealState.initializedTypes & adTypes) == adTypes; }

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
                return false;
            Console.WriteLine(adTypes == REWARDED_VIDEO ? "Ad: rewarded video" : "Ad: interstitial");
            return true;
        }
    }
}
