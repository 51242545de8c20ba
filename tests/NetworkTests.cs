/*
 * Tests the promotion data fetched from the ad server and the two screens built from it (Other
 * Games and About), the Facebook login and score upload, the Google Play leaderboard, and the
 * analytics event list. Each test waits past the splash so that the game's startup requests can
 * complete. It then either changes statics directly to create partial or missing data, or presses
 * buttons. Results are read from statics, the server's score table, visible RawImages and the log.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NetworkTests : Play
{
    /// <summary>
    /// Returns the RawImage of each active object with the given name, in the order of
    /// Engine.Objects. Inactive templates are left out.
    /// </summary>
    static RawImage[] Shown(string name) => Engine.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<RawImage>()).ToArray();

    [Fact]
    public void PromotionsComeFromTheAdServerAndABannerRequestFetchesTheFullScreenBanner()
    {
        Do("wait 3.1");
        Assert.Equal(3, forAbout.count);
        Assert.Equal("http://store.example/apps/orbit", forAbout.link[2]);
        Assert.Equal((64, 300), (forAbout.icon_tex[2].width, forAbout.baner_tex[2].width));
        // The full-screen banner is fetched only once isbaner is set, so it is still empty here.
        Assert.Null(forAbout.full_tex);
        forAbout.isbaner = true;
        Do("wait 0.1");
        Assert.Equal((480, 800), (forAbout.full_tex.width, forAbout.full_tex.height));
        Assert.Equal("http://store.example/apps/nova", forAbout.linkfullscreen);
    }

    [Fact]
    public void OtherGamesBuildsAPairPerProjectAndASwipeMovesTheSelection()
    {
        Do("wait 3.1", "scene Games", "wait 0.2");
        RawImage[] icons = Shown("Icon(Clone)");
        Assert.Equal(new[] { 64, 64, 64 }, icons.Select(i => i.texture.width));
        Assert.Equal(3, Shown("Banner(Clone)").Length);
        Do("swipe 100 300", "swipe 300 100", "wait 0.1");
        // After the two opposite swipes, the second icon is selected and scaled to 1.2 while the
        // other two stay at 1. PressDownload then opens that second project's link and records it.
        Assert.Equal(new[] { 1f, 1.2f, 1f }, icons.Select(i => i.transform.localScale.x));
        Do("press Games PressDownload");
        Assert.Contains("OpenURL http://store.example/apps/comet", Log);
        Assert.Contains("Press_baner http://store.example/apps/comet", AppsFlyer.Events);
        Do("press Games PressBack", "wait 0.1");
        Assert.Null(GameObject.Find("Games"));
        // A swipe before any pair is built keeps the first entry selected.
        Texture2D first = forAbout.icon_tex[0];
        // Without the first icon no pair is built yet, so the swipe below happens before any entry
        // exists.
        forAbout.icon_tex[0] = null;
        Do("scene Games", "swipe 300 100");
        // Restoring the icon before the wait lets the pairs be built. The check then sees what the
        // early swipe left selected.
        forAbout.icon_tex[0] = first;
        Do("wait 0.1");
        Assert.Equal(1.2f, Shown("Icon(Clone)")[0].transform.localScale.x);
    }

    [Fact]
    public void TheAboutPanelFillsFromTheLinkList()
    {
        InGame();
        Assert.Equal(("Comet", "http://adv.gamestats.example/pic/icon/comet.png", "http://adv.gamestats.example/pic/image_v/comet.png"),
            (script_for_leaderboard.appname[1], script_for_leaderboard.appicon[1], script_for_leaderboard.apppicture[1]));
        // Pictures that arrive over several frames are each shown once, in order.
        Texture2D[] icons = script_for_leaderboard.tex[..3], pictures = script_for_leaderboard.texImage[..3];
        // The counter and the cleared textures make it look as if only the first icon and picture
        // have arrived. Opening the panel therefore shows one pair, and the rest are added after
        // the textures are restored.
        script_for_leaderboard.countbaner1 = 1;
        script_for_leaderboard.tex[1] = script_for_leaderboard.tex[2] = script_for_leaderboard.texImage[1] = script_for_leaderboard.texImage[2] = null;
        Do("press Window OtherGame", "wait 0.1");
        Assert.Single(Shown("Icon(Clone)"));
        icons.CopyTo(script_for_leaderboard.tex, 0);
        pictures.CopyTo(script_for_leaderboard.texImage, 0);
        Do("wait 0.1");
        // Icons and pictures must appear exactly once each and in list order, not duplicated by
        // the second frame.
        Assert.Equal<Texture>(icons, Shown("Icon(Clone)").Select(i => i.texture));
        Assert.Equal<Texture>(pictures, Shown("Banner(Clone)").Select(b => b.texture));
        Assert.Equal(new[] { 64, 64, 64 }, pictures.Select(b => b.width));
        Assert.Null(GameObject.Find("Icon"));
        // Three left swipes take the selection to the third project. Both the download button and
        // the background open its link, so that link is logged twice.
        Do("swipe 300 100", "swipe 300 100", "swipe 300 100", "press About PressDownload", "press About PressBackground");
        Assert.Equal(2, Log.Split('\n').Count(l => l == "OpenURL http://store.example/apps/orbit"));
        Do("press About PressBack");
        Assert.Null(GameObject.Find("About"));
    }

    [Fact]
    public void FacebookLoginCollectsFriendsRegistersAndUploadsTheSavedBest()
    {
        InGame();
        GameOver();
        Do("press load Login", "wait 0.1");
        // Friend ids are joined with a comma after each one, including the last.
        Assert.Equal("1001,1002,1003,", Leaderboard.friendIdstr);
        Assert.Equal(5, (int)StandInServer.Running.Scores["1001"][0]["score"]);
        Assert.Contains("\"fb_id\":\"1001\"", script_for_leaderboard.resultinsert);
        // After the table is cleared, the upload at the next game over is checked on its own.
        StandInServer.Running.Scores.Clear();
        Do("press Window resart", "wait 0.1");
        GameOver();
        Do("wait 0.1");
        Assert.Equal(5, (int)StandInServer.Running.Scores["1001"][0]["score"]);
        Assert.Null(GameObject.Find("Music(Clone)"));
        // Turning music back on and ending another game must not dereference anything missing.
        Do("press Window resart", "wait 0.1", "press Exit PressMusic");
        GameOver();
        Assert.DoesNotContain("NullReferenceException", Log);
    }

    [Fact]
    public void WithoutAnEmailTheLoginGoesOnAndWithoutATokenNothingReachesTheServer()
    {
        Do("wait 3.1");
        // Without an email field the login still collects friends and registers the user.
        FB.User.Remove("email");
        Do("press load Login", "wait 0.1");
        Assert.Equal("1001,1002,1003,", Leaderboard.friendIdstr);
        Assert.Contains("1001", StandInServer.Running.Scores.Keys);
        StandInServer.Running.Scores.Clear();
        script_for_leaderboard.resultinsert = "";
        // An empty token with isinsert set must leave the server table and resultinsert untouched
        // on the next frame.
        script_for_leaderboard.Access_token = "";
        script_for_leaderboard.isinsert = true;
        Do("wait 0.1");
        Assert.DoesNotContain("1001", StandInServer.Running.Scores.Keys);
        Assert.Equal("", script_for_leaderboard.resultinsert);
    }

    [Fact]
    public void GooglePlaySignInAndTheLeaderboardReportTheSavedBest()
    {
        PlayerPrefs.SetString("score", "42");
        Do("wait 3.1", "press load ShowLeaderboard");
        // The saved best of 42 is reported twice: once at sign-in and once by ShowLeaderboard.
        Assert.Equal(2, Log.Split('\n').Count(l => l == "Social: ReportScore 42 to LEADERBOARD_ID_PLACEHOLDER"));
        Assert.Contains("PlayGames: leaderboard LEADERBOARD_ID_PLACEHOLDER shown", Log);
    }

    [Fact]
    public void EveryAnalyticsCallIsRecorded()
    {
        InGame();
        Do("press load Login", "press Window OtherGame");
        // The list must hold exactly these events in this order, so any extra analytics call fails
        // the test.
        Assert.Equal(new[] { "game_launched", "facebook_pressed", "facebook_entered", "sab_pressed" }, AppsFlyer.Events);
    }
}
