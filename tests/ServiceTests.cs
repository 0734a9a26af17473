/*
 * Checks the store, ad, leaderboard and cloud-save hooks. Paid hands IAPSystem a purchase as if
 * the store had completed it, and EndRound plays and loses a round. The printed [ad],
 * [leaderboard] and similar lines show what the game asked of each service.
 */
using System;
using System.IO;
using System.Linq;
using Obdevel;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    // Plays a round (again after a game over) and lets a shark eat the player's school.
    static string EndRound()
    {
        // An empty step stands in for the replay click when no game is over yet.
        return Play.Run(GameController.IsGameOver ? "click PlayAgain Load" : "", "touch down", "wait 3", "touch up") + Play.Eaten();
    }

    // What the store does once a payment went through.
    static void Paid(string p_id)
    {
        Product product = new Product();
        product.definition.id = p_id;
        UnityEngine.Object.FindObjectOfType<IAPSystem>().ProcessPurchase(new PurchaseEventArgs(product));
        Play.Run("wait 0.1");
    }

    [Fact]
    public void StoreShowsPricesAndUnownedBundleSkinsAndGrantsWhatIsBought()
    {
        string shop = Play.Launch(true, "open Shop", "screen");
        Assert.Contains("pack1Price: $0.99", shop);
        Assert.Contains("Description: Koi + Seahorse", shop);

        Play.Run("open Collection", "click ScrollSnap GoToScreen 6", "wait 0.1", "click Collection Pay", "wait 0.1");
        Assert.Contains(34, Game.User.m_skins);
        Assert.Equal(34, Game.User.m_newSkin);
        // After skin 34 is bought from collection page 6, the bundle description drops it and
        // reads Seahorse alone.
        Assert.Contains("Description: Seahorse" + Environment.NewLine, Play.Run("open Shop", "screen"));

        Paid("pack2");
        Assert.Equal(1500, Game.User.m_currency);
        Assert.Contains(Popup.Opened, p => p && p.name.StartsWith("RewardCurrency"));
        Paid("bundle1");
        Assert.Contains(33, Game.User.m_skins);
        Assert.Contains(45, Game.User.m_skins);
        // The coin pack gives 1,500 coins and a reward popup, and bundle1 grants skins 33 and 45.
        // The skin, the pack and the bundle make three purchases.
        Assert.Equal(3, Game.User.m_purchaseCount);
    }

    [Fact]
    public void OwnedSkinsAreNeitherSoldNorCountedAgain()
    {
        Play.Launch();
        Game.User.m_skins.Add(34);
        Paid("34");
        Play.Run("open Collection", "click ScrollSnap GoToScreen 6", "wait 0.1", "click Collection Pay", "wait 0.1");
        // Buying an owned skin, by store id or from the collection, counts no purchase and leaves
        // the new skin at -1. Bundle2 marks 60 as new without adding 34 twice.
        Assert.Equal(0, Game.User.m_purchaseCount);
        Assert.Equal(-1, Game.User.m_newSkin);

        Paid("bundle2");
        Assert.Equal(60, Game.User.m_newSkin);
        Assert.Equal(1, Game.User.m_skins.Count(s => s == 34));
        Assert.Contains("RestorePurchases FAIL. Not supported", Play.Run("click IAPSystem RestorePurchases"));
    }

    [Fact]
    public void ForcedVideoAfterThreeGamesStartsItsCountersAfresh()
    {
        Play.Launch();
        Game.User.m_skins.Add(2);
        // Two lost rounds show no ad and the third shows a video. The forced-ad counters then
        // restart, and the game counter stands at 3.
        Assert.DoesNotContain("[ad]", EndRound() + EndRound());
        Assert.Contains("[ad] video", EndRound());
        Assert.Equal(0, Game.User.m_forcedAd);
        Assert.Equal(0, Game.User.m_forcedAdTime);
        Assert.Equal(1, Game.User.m_forcedAdCounter);
        Assert.Equal(3, Game.User.m_gameCounter);
    }

    [Fact]
    public void ForcedVideoNeedsASecondSkinAndNoPurchaseAndComesAfterLongPlay()
    {
        Play.Launch();
        Game.User.m_forcedAd = 2;
        // No ad comes with a single skin or after the noads purchase. With no purchases and 31 on
        // the forced-ad time, the ad comes at the next round.
        Assert.DoesNotContain("[ad]", EndRound());
        Game.User.m_skins.Add(2);
        Paid("noads");
        Assert.DoesNotContain("[ad]", EndRound());
        Game.User.m_purchaseCount = 0;
        Game.User.m_forcedAd = 0;
        Game.User.m_forcedAdTime = 31;
        Assert.Contains("[ad] video", EndRound());
    }

    [Fact]
    public void CoinAndDoubleGiftVideosGrantTheirRewardOnceAndAreCounted()
    {
        Play.Launch();
        Game.User.m_currency = 200;
        EndRound();
        int coins = Game.User.m_currency;
        Assert.Contains("AdRewardText: 150", Play.Run("screen"));
        Play.Run("click AdSystem DisplayAdVideo", "click AdSystem DisplayAdVideo");
        // Clicking the coin video twice still pays 150 once and counts one watch. For the gift,
        // the video brings twice the gift's reward in all.
        Assert.Equal(coins + 150, Game.User.m_currency);
        Assert.Equal(1, Game.User.m_adWatchCount);

        Game.User.m_giftCounter = 1;
        Game.User.m_nextGiftTimestamp = 0;
        Play.Run("click GiftButton OpenPopup", "wait 4");
        Play.Run("click AdSystem DisplayAdVideo", "click AdSystem DisplayAdVideo", "wait 3");
        Assert.Equal(coins + 150 + 2 * GiftSystem.LastReward, Game.User.m_currency);
        Assert.Equal(2, Game.User.m_adWatchCount);
    }

    [Fact]
    public void ScoreIsReportedAfterTheRoundAndListedByTheLeaderboardButton()
    {
        Play.Launch(true, "touch down", "wait 3");
        // The round is still running while a free fish is put on the player's fish, so the score
        // is above 0 when EndRound ends it.
        Play.Find<BoidController>("FreeFish").m_boids[0].transform.position = BoidController.m_playerBoidController.m_boids[0].transform.position;
        Play.Run("wait 0.1");
        EndRound();
        Assert.True(GameController.Score > 0);
        Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: " + GameController.Score, Play.Run("click LeaderboardButton Open"));
    }

    [Fact]
    public void WithoutALocalSaveTheCloudSaveIsLoadedAfterSignInAndTheGameReloaded()
    {
        Play.Launch();
        Game.User.m_skins.Add(2);
        Game.User.m_skinSelected = 2;
        Play.Run("pause");
        // With the local file deleted after the pause, the relaunch takes skin 2 from the cloud
        // save.
        File.Delete(UserData.Path);

        Play.Launch(false);
        Assert.Equal(2, Game.User.m_skinSelected);
        Assert.Equal(2, GameController.Skin.m_id);
    }

    [Fact]
    public void ALocalSaveWinsOverTheCloud()
    {
        Play.Launch();
        Game.User.m_currency = 77;
        Play.Run("pause");
        Social.Active = new UnityEngine.SocialPlatforms.Local();
        Game.User.m_currency = 5;
        // The relaunch keeps the 5 written by SaveUser, not the 77 saved at the pause.
        Game.SaveUser();

        Play.Launch(false);
        Assert.Equal(5, Game.User.m_currency);
    }
}
