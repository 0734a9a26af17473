/*
 * Checks the translation layer. LanguageManager returns a key's text, hands back an unknown key
 * unchanged and turns an empty key into an empty string. A LocalizedText shows its translation
 * until RevertKey puts the raw key back. Skin 91 has a hint and a rarity text, while skin 1 has
 * neither.
 */
using UnityEngine;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void TextsComeByKeyAndAnUnknownKeyShowsAsTheKey()
    {
        // With a screen step, Launch returns the visible texts as name: text lines.
        string screen = Play.Launch(true, "screen");
        Assert.Contains("HintText: Touch to play", screen);
        Assert.Equal("Next gift in [T]", LanguageManager.GetStringForKey("gift.next"));
        Assert.Equal("no.such.key", LanguageManager.GetStringForKey("no.such.key"));
        Assert.Equal(string.Empty, LanguageManager.GetStringForKey(""));
    }

    [Fact]
    public void LocalizedTextIsTranslatedAndRevertsToItsKey()
    {
        Play.Launch(true, "open Shop");
        LocalizedText title = Object.FindObjectOfType<LocalizedText>();
        Assert.Equal("Shop", title.text);
        Assert.True(title.IsLocalized);
        title.RevertKey();
        Assert.Equal("shop.title", title.text);
        Assert.False(title.IsLocalized);
    }

    [Fact]
    public void RarityAndSpecialHintsAreLocalized()
    {
        Play.Launch();
        SkinSetting shark = Obdevel.Game.Data.m_skins.Find(s => s.m_id == 91);
        SkinSetting sardine = Obdevel.Game.Data.m_skins.Find(s => s.m_id == 1);
        Assert.Equal("Eat 5 fish to turn into a shark for 10 seconds", shark.Hint);
        Assert.Equal("Special", shark.LocalizedRarity);
        Assert.Equal(string.Empty, sardine.Hint);
        Assert.Equal(string.Empty, sardine.LocalizedRarity);
    }
}
