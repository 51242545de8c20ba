// Stand-in for the Google Play Games plug-in, not the plug-in: sign-in goes through Social's
// local user, and the leaderboard UI is only logged.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGames: activated as the social platform");
            return Instance;
        }
        public void ShowLeaderboardUI(string leaderboardId) => Debug.Log("PlayGames: leaderboard " + leaderboardId + " shown");
    }
}
