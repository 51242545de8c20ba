// Stand-in for the Vungle SDK, not the SDK: once initialised it has an ad, which playing uses up;
// a played ad starts and finishes.
using System;
using UnityEngine;

public class AdFinishedEventArgs { }

public static class Vungle
{
    static bool available;
    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;
    public static event Action<string> onLogEvent;

    public static void init(string androidAppId, string iosAppId)
    {
        available = true;
        adPlayableEvent?.Invoke(true);
        Debug.Log("Vungle: initialised");
    }

    public static bool isAdvertAvailable() => available;

    public static void playAd(bool incentivized, string user, int orientation)
    {
        if (!available) return;
        available = false;
        onLogEvent?.Invoke("ad played");
        Debug.Log("Vungle: video shown");
        onAdStartedEvent?.Invoke();
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs());
    }
}
