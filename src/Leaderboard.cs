/// <summary>
/// The Facebook friend list as the Graph API sent it, and the comma-separated IDs of this user and
/// the friends, which scriptFB fills.
/// </summary>
public class Leaderboard {
	public static string fbfriendlist = string.Empty;
	public static string friendIdstr = string.Empty;
}
