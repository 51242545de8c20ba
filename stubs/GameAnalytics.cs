// Stand-in for the GameAnalytics SDK, not the service: logs each business event.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) =>
            Debug.Log("GameAnalytics business event " + itemId + " " + amount + " " + currency + " (" + itemType + ", " + cartType + ")");
    }
}
