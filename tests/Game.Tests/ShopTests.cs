/*
 * Each test starts as a new player with the shop hub open from the Box button. The tests walk the
 * settings panel, free cubes, the gold shop and the other shop, checking saved prefs, labels and
 * the logged sound lines.
 */
using UnityEngine;
using Xunit;

/// <summary>The shop hub with its settings, the gold shop and the other shop.</summary>
public class ShopTests : GameTest
{
    public ShopTests()
    {
        NewPlayer();
        Do("click MainUI(Clone)/Box");
    }

    [Fact]
    public void SettingsTurnMusicAndButtonSoundsOffAndOn()
    {
        Assert.False(Shown("ShopUI(Clone)/Settings"));
        // Muting music saves -1 and logs the stop; the muted button starts the GameMgr AudioSource
        // again.
        Do("click ShopUI(Clone)/Setting", "click ShopUI(Clone)/Settings/Music/Lable");
        Assert.Equal(-1, PlayerPrefs.GetInt("Ash_music"));
        Assert.Contains("Music stops: mainClip", Log);
        Assert.True(Shown("ShopUI(Clone)/Settings/MusicMuted"));
        Do("click ShopUI(Clone)/Settings/MusicMuted/Lable");
        Assert.True(GameObject.Find("GameMgr").GetComponent<AudioSource>().isPlaying);

        Do("click ShopUI(Clone)/Settings/Sounds/Lable");
        Assert.Equal(-1, PlayerPrefs.GetInt("Ash_sounds"));
        // The mark limits the check to clicks made after sounds were muted.
        int mark = Mark();
        Do("click ShopUI(Clone)/Settings/OK", "click ShopUI(Clone)/Formation");
        Assert.DoesNotContain("Sound:", Since(mark));
        Assert.Equal("Coming soon", Dialog);
        Assert.False(Shown("ShopUI(Clone)/Settings"));
        // Reopening the settings shows the muted state kept.
        Do("click DialogUI(Clone)/OK", "click ShopUI(Clone)/Setting");
        Assert.True(Shown("ShopUI(Clone)/Settings/SoundsMuted"));
    }

    [Fact]
    public void HubGivesFreeCubesAndLeadsToTheShops()
    {
        Do("click ShopUI(Clone)/FreeCubes");
        // Free cubes add 3 balls: 3 to 6.
        Assert.Equal("Ball + 3", Dialog);
        Assert.Equal(6, PlayerPrefs.GetInt("Ash_boxnum"));
        Do("click DialogUI(Clone)/OK", "click ShopUI(Clone)/GoldShop");
        Assert.True(Shown("GoldShopUI(Clone)"));
        Assert.False(Shown("ShopUI(Clone)"));
        Do("click GoldShopUI(Clone)/Close", "click MainUI(Clone)/Box", "click ShopUI(Clone)/OtherShop");
        Assert.True(Shown("OtherShopUI(Clone)"));
        Do("click OtherShopUI(Clone)/Close", "click MainUI(Clone)/Box", "click ShopUI(Clone)/Close");
        Assert.True(Shown("MainUI(Clone)"));
        Assert.False(Shown("ShopUI(Clone)"));
    }

    [Fact]
    public void GoldShopGivesGoldForAnAd()
    {
        Do("click ShopUI(Clone)/GoldShop");
        Assert.Equal("10", Text("GoldShopUI(Clone)/Items/Item1/Count"));
        Assert.Equal("0$", Text("GoldShopUI(Clone)/Items/Item2/Price"));
        Assert.False(Shown("GoldShopUI(Clone)/Items/Item3"));
        // The 0$ item plays an ad and adds 10 gold.
        Do("click GoldShopUI(Clone)/Items/Item2/Buy");
        Assert.Equal("Win 10 gold", Dialog);
        Assert.Equal(10, PlayerPrefs.GetInt("Ash_goldnum"));
        Assert.Equal("10", Text("GoldShopUI(Clone)/Gold/Value"));
        Do("click DialogUI(Clone)/OK", "click GoldShopUI(Clone)/FreeCubes");
        Assert.Equal(6, PlayerPrefs.GetInt("Ash_boxnum"));
    }

    [Fact]
    public void OtherShopSellsForGoldOrSaysThereIsTooLittle()
    {
        Do("click ShopUI(Clone)/OtherShop");
        Assert.False(Shown("OtherShopUI(Clone)/Items/Item4"));
        Do("click OtherShopUI(Clone)/Items/Item1/Buy");
        // With no gold nothing is given.
        Assert.Equal("Not enough gold，Watch AD to win", Dialog);
        Assert.Equal(0, PlayerPrefs.GetInt("Ash_yaoshui"));

        Do("click DialogUI(Clone)/OK", "click OtherShopUI(Clone)/GoldShop");
        // Six buys at 10 gold each make 60, which the three items spend exactly: Ash_yaoshui 100,
        // balls 3 to 8, lures 1 to 2.
        for (int i = 0; i < 6; i++)
            Do("click GoldShopUI(Clone)/Items/Item1/Buy", "click DialogUI(Clone)/OK");
        Do("click GoldShopUI(Clone)/Close", "click MainUI(Clone)/Box", "click ShopUI(Clone)/OtherShop");
        Assert.Equal("60", Text("OtherShopUI(Clone)/Gold/Value"));
        Do("click OtherShopUI(Clone)/Items/Item1/Buy", "click OtherShopUI(Clone)/Items/Item2/Buy", "click OtherShopUI(Clone)/Items/Item3/Buy");
        Assert.Equal(0, PlayerPrefs.GetInt("Ash_goldnum"));
        Assert.Equal("0", Text("OtherShopUI(Clone)/Gold/Value"));
        Assert.Equal(100, PlayerPrefs.GetInt("Ash_yaoshui"));
        Assert.Equal(8, PlayerPrefs.GetInt("Ash_boxnum"));
        Assert.Equal(2, PlayerPrefs.GetInt("Ash_lure"));
    }
}
