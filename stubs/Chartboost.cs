// Stand-in for the Chartboost SDK, not the SDK: a cached video or interstitial is there until it
// is shown; showing a rewarded video finishes it and raises didCompleteRewardedVideo.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static HashSet<(string, CBLocation)> cached = new HashSet<(string, CBLocation)>();
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void cacheRewardedVideo(CBLocation location) => cached.Add(("rewarded video", location));
        public static void cacheInterstitial(CBLocation location) => cached.Add(("interstitial", location));
        public static bool hasRewardedVideo(CBLocation location) => cached.Contains(("rewarded video", location));
        public static bool hasInterstitial(CBLocation location) => cached.Contains(("interstitial", location));

        public static void showRewardedVideo(CBLocation location)
        {
            if (!Show("rewarded video", location)) return;
            // Raised at once with a reward of 0 in this stub; Chartboost raises it once the video
            // is watched, with the configured reward.
            didCompleteRewardedVideo?.Invoke(location, 0);
        }

        public static void showInterstitial(CBLocation location) => Show("interstitial", location);

        static bool Show(string kind, CBLocation location)
        {
            if (!cached.Remove((kind, location))) return false;
            Debug.Log("Chartboost: " + kind + " shown");
            return true;
        }
    }
}
