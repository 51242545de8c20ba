// Stand-in for Unity Ads (UnityEngine.Advertisements), not the service: once initialised it has a
// video, which showing uses up; a shown video finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool allowPrecache;
        static bool ready;

        public static void Initialize(string appId)
        {
            ready = true;
            Debug.Log("Unity Ads: initialised " + appId);
        }

        public static bool isReady() => ready;

        public static void Show(string zoneId, ShowOptions options)
        {
            if (!ready) { options?.resultCallback?.Invoke(ShowResult.Failed); return; }
            ready = false;
            Debug.Log("Unity Ads: video shown");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
