/*
 * Checks menus and popups by scripting clicks, then reading the screen output or Game.User. It
 * covers the offers the game-over popup takes turns showing, the coin video and mini-game,
 * promoted skins, the collection and skin list, sharing, the timed gift, and how the HUD and blur
 * follow popups. Offer reloads the game scene for each check, and Turns first sets the private
 * static counters that pick the offer.
 */
using System;
using System.Linq;
using System.Reflection;
using static Obdevel.Game;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    // Sets the offer turns that InfoStack and Promote keep between games.
    static void Turns(int p_info, int p_promote = 0)
    {
        // The counters are private statics, so reflection reaches them. The coin-video counter is
        // always set back to 0.
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(InfoStack).GetField("_loopInfo", flags).SetValue(null, p_info);
        typeof(InfoStack).GetField("_loopCurrencyAd", flags).SetValue(null, 0);
        typeof(Promote).GetField("_loopPromote", flags).SetValue(null, p_promote);
    }

    // The offer shown on the game-over popup, after a round or on a fresh scene.
    static string Offer(bool p_play = false)
    {
        SceneSystem.Load("SceneGame", true);
        // When playing, a touch is held for 3 s and the school is then eaten; otherwise the
        // game-over popup is opened straight on the fresh scene.
        Play.Run(p_play ? "touch down" : "open GameOver", "wait 3", "touch up");
        if (p_play)
        {
            Play.Eaten();
        }
        Play.Run("wait 1");
        Transform offers = Play.Find<InfoStack>().m_promote.transform.parent;
        // The offers are siblings of the promote offer, and the first active one is the one shown;
        // the result is null if none is active.
        return offers.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf)?.name;
    }

    [Fact]
    public void AfterEachGameTheOffersTakeTurns()
    {
        Play.Launch();
        Turns(0);
        User.m_purchaseCount = 1;
        User.m_skins.Add(50);
        User.m_currency = 300;
        string offers = "";
        for (int i = 0; i < 4; i++)
        {
            offers += Offer(true) + (Play.Find<ButtonBlink>().GetComponent<Animator>().GetBool("Blink") ? "+ " : " ");
        }
        // With the turn at 0, one purchase, skin 50 and 300 coins, four games show the mission,
        // the score share with a blinking button, the mini-game and a promoted skin, in that
        // order.
        Assert.Equal("Mission ShareScore+ Minigame Promote ", offers);
    }

    [Fact]
    public void CoinVideoEveryOtherTimeWhenShortThenTheMiniGameAndAFinishedMissionFirst()
    {
        Play.Launch();
        Turns(0);
        User.m_currency = 200;
        // At 200 coins the coin video is offered and the mini-game button shows its disabled
        // sprite. After the video, the price reads 300 and the button is enabled.
        Assert.Equal("AdReward", Offer());
        ButtonDisplay button = Play.Find<InfoStack>().m_minigameController.m_button;
        Assert.Equal("ButtonDisabled", button.m_background.sprite.name);
        Assert.Contains("MinigamePrice: 300", Play.Run("click AdSystem DisplayAdVideo", "screen"));
        Assert.Equal("Button", button.m_background.sprite.name);
        Play.Run("click Minigame Play", "wait 0.1");
        // Playing the mini-game leaves 50 coins and adds the new skin as the second one owned.
        Assert.Equal(50, User.m_currency);
        Assert.Equal(User.m_newSkin, User.m_skins[1]);

        User.m_currency = 200;
        // Short of coins again, the next scene offers the video and the one after it the mission.
        // The mission still comes first when its progress is set to 99.
        Assert.Equal("AdReward", Offer());
        Assert.Equal("Mission", Offer());
        User.MissionCurrent.m_progression = 99;
        Assert.Equal("Mission", Offer());
    }

    [Fact]
    public void PromotedSkinsAlternateAreBoughtWithCoinsOrUnlockedThroughTheirLink()
    {
        Play.Launch();
        User.m_purchaseCount = 1;
        User.m_skins = Data.m_skins.ConvertAll(s => s.m_id).FindAll(i => i != 3 && i != 51);
        Turns(3);
        // All skins but 3 and 51 are owned. At promote turn 0, the coin offer shows 600, and
        // paying there does not open the shop's skins section.
        Assert.Equal("Promote", Offer());
        Assert.Contains("PromotePrice: 600", Play.Run("click Promote PayCurrency", "screen"));
        Assert.False(Play.Find<Shop>().m_skins.activeSelf);

        Turns(3, 1);
        Assert.Equal("Promote", Offer());
        // Turn 1 shows the download link for skin 51; following it prints the link and makes 51
        // the new skin.
        string output = Play.Run("screen", "click Promote Unlock", "wait 1");
        Assert.Contains("PromoteInfoDownload: Download our game", output);
        Assert.Contains("[url] https://example.org/game", output);
        Assert.Equal(51, User.m_newSkin);

        Turns(3, 2);
        Offer();
        User.m_currency = 700;
        // At turn 2, 700 coins less the 600 price leave 100 and skin 3 becomes new. Skin 52 is
        // then granted straight through GiftSystem.
        Play.Run("click Promote PayCurrency", "wait 0.1");
        Assert.Equal(100, User.m_currency);
        Assert.Equal(3, User.m_newSkin);
        GiftSystem.UnlockPromoteSkin(Data.m_skins.Find(s => s.m_id == 52));
        Play.Run("wait 1");
        Assert.Contains(52, User.m_skins);

        User.m_skins.Remove(4);
        Turns(3, 1);
        // With skin 4 given up, turn 1 again shows a coin price of 600.
        Assert.Equal("Promote", Offer());
        Assert.Contains("PromotePrice: 600", Play.Run("screen"));
    }

    [Fact]
    public void CollectionSellsForCoinsOrOpensTheShopOnPacksAndGrantsAfterTheReload()
    {
        string screen = Play.Launch(true, "open Collection", "click ScrollSnap GoToScreen 5", "click Collection PayCurrency", "screen");
        // Collection page 5 asks 1,500 coins, and paying there does not open the shop's skins
        // section. Page 0 shows no such price.
        Assert.Contains("Price: 1,500", screen);
        Assert.False(Play.Find<Shop>().m_skins.activeSelf);
        Assert.DoesNotContain("Price: 1,500", Play.Run("click ScrollSnap GoToScreen 0", "screen", "click ScrollSnap GoToScreen 5"));
        User.m_currency = 1600;
        screen = Play.Run("click Shop Close", "click Collection PayCurrency", "wait 0.1", "screen");
        // Of 1,600 coins, 100 are left after buying skin 33. The owned count reaches 2 of 14, and
        // the new-skin alert shows until the collection has been opened and closed.
        Assert.Equal(100, User.m_currency);
        Assert.Equal(33, User.m_newSkin);
        Assert.Contains("CollectionCounter: 2/14", screen);
        Assert.Contains("NewSkinAlert: !", screen);
        screen = Play.Run("click SkinUnlock Close", "open Collection", "click Collection Close", "screen");
        Assert.DoesNotContain("NewSkinAlert", screen);
    }

    [Fact]
    public void CollectionSelectsTheSkinShownOrRandomPlayAndUnlocksThroughALink()
    {
        Play.Launch(true, "open Collection", "click ScrollSnap GoToScreen 0", "click Collection SelectSkin");
        // On page 0, selecting turns on random play. Page 2 selects skin 2 once it is owned, and
        // page 10 unlocks skin 52 through the rating link.
        Assert.True(User.m_randomSelection);
        User.m_skins.Add(2);
        Play.Run("open Collection", "click ScrollSnap GoToScreen 2", "click Collection SelectSkin");
        Assert.Equal(2, GameController.Skin.m_id);
        Assert.False(User.m_randomSelection);
        string output = Play.Run("open Collection", "click ScrollSnap GoToScreen 10", "screen", "click Collection Unlock", "wait 1");
        Assert.Contains("InfoRateGame: Rate the game", output);
        Assert.Contains("[url] https://example.org/rate", output);
        Assert.Equal(52, User.m_newSkin);
    }

    [Fact]
    public void SkinListSelectsOnlyAnOwnedSkin()
    {
        Play.Launch(true, "click Skin33 Select");
        Assert.Equal(1, User.m_skinSelected);
        User.m_skins.Add(33);
        User.m_randomSelection = true;
        Play.Run("click Skin33 Select");
        Assert.Equal(33, User.m_skinSelected);
        Assert.False(User.m_randomSelection);
    }

    [Fact]
    public void ASkinAndTheScoreAreSharedWithTheirMessageAndCounted()
    {
        string output = Play.Launch(true, "open Collection", "click Display Share", "click Collection Close");
        Assert.Contains("[share] Look at my new fish: Sardine! (screenshot.png)", output);
        User.m_skins.Add(50);
        Turns(1);
        // At turn 1 with skin 50 owned, the score share is offered. Both shares are counted, and
        // the count survives the relaunch.
        Assert.Equal("ShareScore", Offer(true));
        Assert.Contains("[share] I scored " + GameController.Score + " with", Play.Run("click ShareScore Share"));
        Play.Launch(false);
        Assert.Equal(2, User.m_shareCount);
    }

    [Fact]
    public void GiftIsClaimedWhenDueThenWaitsThreeMinutesTenMinutesThenThreeHours()
    {
        Play.Launch();
        User.m_giftStack.AddRange(new[] { 300, 150 });
        string screen = Play.Run("click GiftButton OpenPopup", "wait 2", "screen");
        // The first claim pays the 300 at the head of the stack. The next gift is due in about 180
        // s, less the 2 s just waited.
        Assert.Equal(300, User.m_currency);
        Assert.Contains("Reward: 300", screen);
        Assert.InRange(GiftSystem.RemainingTime, 178, 180);
        Assert.Contains("[notification] Your gift is ready!", Play.Run("click Gift RegisterPush", "click Gift Close", "click GiftButton OpenPopup", "wait 2"));
        Assert.Empty(Popup.Opened);

        User.m_skins.Add(33);
        foreach (int timer in new[] { 600, 10800 })
        {
            User.m_nextGiftTimestamp = 0;
            Play.Run("click GiftButton OpenPopup", "wait 2", "click Gift Close");
            // Each pass clears the timestamp to claim again, and the waits that follow are 600 and
            // then 10,800 seconds.
            Assert.InRange(GiftSystem.RemainingTime, timer - 2, timer);
        }
        Assert.Equal(7, User.m_giftStack.Count);
        Assert.Equal(1850, User.m_giftStack.Sum() + (User.m_currency - 600) / 2);
    }

    [Fact]
    public void HudHidesUnderPopupsBlurredAndComesBackAfterTheLast()
    {
        string screen = Play.Launch(true, "open Shop", "open Collection", "click Shop Close", "screen");
        BlurBrightness blur = Camera.main.GetComponent<BlurBrightness>();
        Assert.DoesNotContain("CoinsText", screen);
        Assert.False(Play.Find<Camera>("UI").enabled);
        // With only the collection left open, the HUD text is hidden, the UI camera is off and the
        // blur is on. Closing that last popup reverses all three.
        Assert.True(blur.enabled);
        BlurSystem.BlurScreen(BlurMode.Desaturate);
        Assert.Equal(1, blur.m_desaturate);
        Assert.Contains("CoinsText", Play.Run("click Collection Close", "screen"));
        Assert.True(Play.Find<Camera>("UI").enabled);
        Assert.False(blur.enabled);
        Assert.Equal(260, ((RectTransform)Play.Find<CopyWidthLayout>().transform).sizeDelta.x);
    }
}
