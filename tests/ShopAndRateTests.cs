/*
 * Tests in-app purchases and the rate and banner prompts tied to the saved game-over count.
 * Purchases go through UnityPurchasing, which declines unless the next purchase is approved first.
 * Prompt tests set PlayerPrefs "countenter" just below a threshold, so that the next GameOver is
 * the counted one.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopAndRateTests : Play
{
    [Fact]
    public void AnApprovedPurchaseGivesChargesThatAreKeptAndGreyTheBoughtTiers()
    {
        InGame();
        UnityPurchasing.ApproveNextPurchase();
        Do("press market PressBuy miss3", "wait 0.1");
        Assert.Contains("miss3_purchased", AppsFlyer.Events);
        // The business event carries the product id with its amount and currency.
        Assert.Contains("GameAnalytics business event miss_3 299 USD", Log);
        Assert.Equal(3, Find<Heart>("Earth").immortality2);
        Assert.Equal(3, Find<Live>("Live").immortality);
        Assert.Equal(3, PlayerPrefs.GetInt("immortal"));
        Do("press Window Store");
        // Only the bought tier swaps Buy for Bought in the store.
        Assert.Null(GameObject.Find("Buy3"));
        Assert.NotNull(GameObject.Find("Bought3"));
        Assert.NotNull(GameObject.Find("Buy4"));
        Assert.Null(GameObject.Find("Bought4"));
    }

    [Fact]
    public void APurchaseTheStoreRefusesChangesNothing()
    {
        InGame();
        // BuyNonConsumable is pressed with nothing set to buy, so it logs that it is not
        // purchasing.
        Do("press market PressBuy miss5", "wait 0.1", "press market BuyNonConsumable");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'miss_5', PurchaseFailureReason: PaymentDeclined", Log);
        Assert.Contains("BuyProductID: FAIL. Not purchasing product", Log);
        Assert.Equal(string.Empty, Immortality.buyproduct4);
        Assert.Equal(0, Find<Heart>("Earth").immortality2);
        Assert.False(PlayerPrefs.HasKey("immortal"));
    }

    [Fact]
    public void RestoringPurchasesRunsOnApplePlatformsOnly()
    {
        InGame();
        Do("press market RestorePurchases");
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Log);
        // Restore goes ahead once the platform reads as iPhone.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("press market RestorePurchases");
        Assert.Contains("RestorePurchases continuing: True", Log);
    }

    [Fact]
    public void TheFifthGameOverAsksForARatingUntilRated()
    {
        // With 4 saved, this game over is the fifth.
        PlayerPrefs.SetInt("countenter", 4);
        InGame();
        GameOver();
        Assert.True(forRate.israteopen);
        Assert.NotNull(GameObject.Find("RatePanel"));
        Assert.Null(GameObject.Find("Window"));
        Do("press Rate PressLater");
        Assert.False(forRate.israteopen);
        Assert.NotNull(GameObject.Find("Window"));
        // Resetting to 4 makes the next game over the fifth again, so only having rated can keep
        // the panel shut.
        PlayerPrefs.SetInt("countenter", 4);
        Do("press Window resart", "wait 0.1");
        GameOver();
        Do("press Rate PressRate");
        Assert.Contains("OpenURL http://link.example/space8bit", Log);
        Assert.Null(GameObject.Find("RatePanel"));
        PlayerPrefs.SetInt("countenter", 4);
        Do("press Window resart", "wait 0.1");
        GameOver();
        Assert.False(forRate.israteopen);
        // After rating, the count still rises to 5, but no panel opens.
        Assert.Equal(5, PlayerPrefs.GetInt("countenter"));
    }

    [Fact]
    public void TheBannerRequestedAtTheEighthGameOverShowsAtTheNextAndTheEleventhShowsAnInterstitial()
    {
        PlayerPrefs.SetInt("countenter", 7);
        InGame();
        GameOver();
        Assert.Null(GameObject.Find("FullBanner"));
        // Reviving keeps the same game, so the next game over is the ninth, where the requested
        // banner is shown.
        Do("press video PressVideo", "wait 0.1");
        GameOver();
        Assert.Equal((480, 800), (Find<UnityEngine.UI.RawImage>("FullBanner").texture.width, forAbout.full_tex.height));
        Assert.NotNull(GameObject.Find("CloseBanner"));
        Do("press Rate PressBaner", "press Rate PressClose");
        Assert.Contains("OpenURL http://store.example/apps/nova", Log);
        Assert.Null(GameObject.Find("FullBanner"));
        // With 10 saved, the next game over is the eleventh; it shows an interstitial and resets
        // the count to 0.
        PlayerPrefs.SetInt("countenter", 10);
        Do("press Window resart", "wait 0.1");
        GameOver();
        Assert.Contains("Chartboost: interstitial shown", Log);
        Assert.Equal(0, PlayerPrefs.GetInt("countenter"));
    }
}
