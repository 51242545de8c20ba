/*
 * Tests the start of the app and its global controls: the three-second splash, the loader objects
 * carried into the game, push registration, the Up object, sound, music, and Escape. Each runs in
 * a fresh Play instance with its own PlayerPrefs folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SplashWaitsThreeSecondsThenTheLoaderKeepsItsObjectsIntoTheGame()
    {
        // 2.95 s still shows the splash, and 3 s removes it.
        Do("wait 2.95");
        Assert.NotNull(GameObject.Find("Splash"));
        Do("wait 0.05");
        Assert.Null(GameObject.Find("Splash"));
        Do("scene Game");
        Assert.NotNull(GameObject.Find("Earth"));
        // The loader's objects survive into the game scene, but forObjc does not.
        foreach (string kept in new[] { "load", "video", "market" }) Assert.NotNull(GameObject.Find(kept));
        Assert.Null(GameObject.Find("forObjc"));
        Assert.Contains("game_launched", AppsFlyer.Events);
        Assert.Contains("AppsFlyer event game_launched", Log);
    }

    [Fact]
    public void PushNotificationsRunAsTheirPushwooshBase()
    {
        Do("wait 3.1");
        Assert.IsType<PushNotificationsWindows>(Pushwoosh.Instance);
        Assert.True(Pushwoosh.Instance.registered);
    }

    [Fact]
    public void UpHidesItsObjectAtStart()
    {
        Do("wait 3", "scene Game");
        // Up is active when the scene loads and hidden after the first frame.
        Assert.True(Any("Up").activeSelf);
        Do("wait 0.1");
        Assert.False(Any("Up").activeSelf);
    }

    [Fact]
    public void SoundMusicAndEscape()
    {
        InGame();
        Do("press load PressSound");
        Assert.False(script_for_leaderboard.issound);
        Do("press Exit PressMusic");
        Assert.Null(GameObject.Find("Music(Clone)"));
        Do("press Exit PressMusic");
        Assert.NotNull(GameObject.Find("Music(Clone)"));
        Lanes("Enemy", "Lane");
        Do("wait 8.5");
        Assert.DoesNotContain("Sound hit", Log);
        Do("key Escape");
        // Escape quits and writes PlayerPrefs to its JSON file.
        Assert.True(Engine.quit);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
    }
}
