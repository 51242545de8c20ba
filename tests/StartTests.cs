using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SplashWaitsThreeSecondsThenTheLoaderKeepsItsObjectsIntoTheGame()
    {
        Do("wait 2.9");
        Assert.NotNull(GameObject.Find("Splash"));
        Do("wait 0.2");
        Assert.Null(GameObject.Find("Splash"));
        Do("scene Game");
        Assert.NotNull(GameObject.Find("Earth"));
        foreach (string kept in new[] { "load", "video", "market" }) Assert.NotNull(GameObject.Find(kept));
        Assert.Null(GameObject.Find("forObjc"));
        Assert.Contains("game_launched", AppsFlyer.Events);
    }
}
