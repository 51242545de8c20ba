/*
 * Tests the game-over screen and what can follow it: the reported score band and the saved best,
 * reviving the Earth by watched video or the Continue button, restarting, the menu panels, and
 * sharing. Each test starts a fresh run through Play, then reaches game over by sending unshot
 * enemies at the Earth. It drives the game with Do commands and checks scene objects, statics,
 * PlayerPrefs, the AppsFlyer event list and the captured log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : Play
{
    [Fact]
    public void GameOverReportsTheScoreBandSavesTheBestAndOpensTheWindow()
    {
        InGame();
        GameOver();
        Assert.Contains("score_less_10", AppsFlyer.Events);
        Assert.Equal("5", PlayerPrefs.GetString("score"));
        Assert.Equal(0.3485445f, GameObject.Find("Window").transform.localScale.y);
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy"));
        Assert.True(Find<AudioSource>("GameOverSound").enabled);
        Assert.Equal(new Color(1, 1, 1), Find<Image>("Continue").color);
        Assert.Equal("New Best Score: 5", Find<Text>("Best").text);
    }

    /// <summary>
    /// With no score set, the run ends at 5. Setting it to 5 first leaves it at 10, which is
    /// reported as score_less_50 rather than score_less_10. The saved best of 40 is higher, so it
    /// is neither overwritten nor shown as new.
    /// </summary>
    [Fact]
    public void ALowerScoreKeepsTheSavedBestAndTenReportsTheNextBand()
    {
        PlayerPrefs.SetString("score", "40");
        InGame();
        ScoreManager.score = 5;
        GameOver();
        Assert.Contains("score_less_50", AppsFlyer.Events);
        Assert.Equal("40", PlayerPrefs.GetString("score"));
        Assert.Equal("Best Score: 40", Find<Text>("Best").text);
        Assert.Equal("Score: 10", Find<Text>("ScoreUnderBest").text);
    }

    [Fact]
    public void AFinishedVideoRevivesTheEarthOncePerGameFromChartboostThenUnityAdsThenVungle()
    {
        InGame();
        // Rating first means no rate panel, which would take the Window's place and block the
        // "press Window resart" below, opens during the seven game overs in this test.
        Do("press Rate PressRate");
        foreach (string network in new[] { "Chartboost", "Unity Ads", "Vungle" })
        {
            GameOver();
            // The second press in the same game over must not show a second video, which the
            // Single check on the log proves.
            Do("press video PressVideo", "press video PressVideo", "wait 0.1");
            Assert.Single(Log.Split('\n'), l => l == network + ": video shown" || l == network + ": rewarded video shown");
            Assert.Equal(5, Find<Heart>("Earth").curHealth);
            // A revive resets the enemy speed to its starting 2 and brings back an enemy manager.
            Assert.Equal(2f, MoveMonster.speed);
            Assert.Equal("EnemyManager(Clone)", GameObject.FindGameObjectWithTag("Enemy").name);
            Assert.Equal(0, GameObject.Find("Window").transform.localScale.x);
            GameOver();
            // A second game over in the same game greys the Continue button, because the revive is
            // already used. A restart is needed before the next network is tried.
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Find<Image>("Continue").color);
            Do("press Window resart", "wait 0.1");
        }
        // All three networks have now shown their one video, so this press leaves the game over in
        // place.
        GameOver();
        Do("press video PressVideo", "wait 0.1");
        Assert.True(Heart.isgameover);
    }

    [Fact]
    public void ContinueFromItsButtonRevivesTheEarth()
    {
        InGame();
        GameOver();
        Do("press Window Continue", "wait 0.1");
        Assert.Equal(5, Find<Heart>("Earth").curHealth);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Enemy"));
        Assert.False(Heart.isgameover);
        // The Continue button revives the same way as a video and must not log any exception.
        Assert.DoesNotContain("Exception", Log);
    }

    [Fact]
    public void RestartFadesAndReloadsTheGameWithSpeedLevelAndKillsReset()
    {
        InGame();
        GameObject earth = GameObject.Find("Earth");
        (MoveMonster.speed, MoveMonster.level, MoveMonster.count, forVideo.countenter) = (4, 3, 33, 1);
        Do("press Window resart", "wait 0.1");
        Assert.Contains("iTween: camera fade to 1", Log);
        // The check uses == rather than Assert.Null because it relies on == reporting the
        // destroyed old Earth as null; the reference itself is not null.
        Assert.True(earth == null);
        Assert.NotNull(GameObject.Find("Earth"));
        Assert.Equal((2f, 0, 0, 0), (MoveMonster.speed, MoveMonster.level, MoveMonster.count, forVideo.countenter));
    }

    [Fact]
    public void MenusOpenAndCloseTheirPanels()
    {
        InGame();
        Do("press Window Store");
        Assert.Equal(1, GameObject.Find("Store").transform.localScale.y);
        Do("press StoreBack Store");
        Assert.Equal(0, GameObject.Find("Store").transform.localScale.y);
        Do("press Window LiaderBoard");
        Assert.Equal(0.3485445f, GameObject.Find("Leaderboard").transform.localScale.y);
        Assert.Null(GameObject.Find("Window"));
        Assert.NotNull(GameObject.Find("World"));
        foreach (string tab in new[] { "Local", "Friends", "World" })
        {
            Do("press Leaderboard " + tab);
            // Each tab press leaves exactly that one tab object active among the three.
            Assert.Equal(new[] { tab }, new[] { "World", "Local", "Friends" }.Where(t => GameObject.Find(t) != null));
        }
        Do("press LeaderboardBack LiaderBoard");
        Assert.Equal(0, GameObject.Find("Leaderboard").transform.localScale.y);
        Assert.Null(GameObject.Find("World"));
        Do("press Window OtherGame");
        Assert.NotNull(GameObject.Find("About"));
        Do("press Window Sound");
        // The Sound button both pauses the listener and sets its volume to zero.
        Assert.True(AudioListener.pause);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void SharingSendsTheSharePictureAndAScreenshotThroughAnAndroidIntent()
    {
        InGame();
        Do("press Window Share");
        string shared = Path.Combine(Application.persistentDataPath, "share.jpg");
        // Sharing first copies the bundled picture byte for byte into persistent storage, then
        // hands its file URI to the intent.
        Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "share.jpg")), File.ReadAllBytes(shared));
        Assert.Contains("android.intent.extra.STREAM=file://" + shared + "}", Log);
        ScoreManager.score = 7;
        Do("press Window ShareScore");
        Assert.Equal("Score: 7", Find<Text>("ShareScoreText").text);
        Do("wait 0.1");
        Assert.Null(GameObject.Find("ShareScore"));
        byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "MyShareImage.png"));
        // In a PNG, width and height are big-endian 4-byte values in the IHDR header at offsets 16
        // and 20. Reading only their low two bytes is enough for 480 × 800.
        Assert.Equal((480, 800), (png[18] << 8 | png[19], png[22] << 8 | png[23]));
        Assert.Contains("MyShareImage.png}", Log);
        Do("press Rate PressShareRate");
        Assert.Contains("http://link.example/space8bit", Log);
    }
}
