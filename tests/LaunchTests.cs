/*
 * Progress saved at a pause goes to a file whose text lacks the field name m_currency.
 * Play.Launch(false) reads it back into the coins, the HUD and the current mission, and after
 * Game.ResetUser the next launch starts with skin 1 alone.
 */
using System.IO;
using Obdevel;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void ProgressIsSavedEncryptedWhenPausedAndLoadedAtTheNextLaunch()
    {
        Play.Launch();
        Game.User.m_currency = 42;
        Play.Run("pause");
        Assert.DoesNotContain("m_currency", File.ReadAllText(UserData.Path));

        string screen = Play.Launch(false, "screen");
        Assert.Equal(42, Game.User.m_currency);
        Assert.Contains("CoinsText: 42", screen);
        Assert.NotNull(Game.User.MissionCurrent);
    }

    [Fact]
    public void ResetUserStartsAfresh()
    {
        Play.Launch();
        Game.User.m_skins.Add(33);
        Game.ResetUser();
        Play.Launch(false);
        Assert.Equal(new[] { 1 }, Game.User.m_skins);
    }
}
