/*
 * These tests drive the start flow through Do commands (click, type, open, wait) aimed at UI
 * paths, then check what is Shown, the Log, the Dialog text and PlayerPrefs. Restart is expected
 * to keep PlayerPrefs, so saved values change where the loading tap leads next. The flow covers
 * name entry, the starting stock, the hero picker and its purchase rules.
 */
using UnityEngine;
using Xunit;

/// <summary>The start, the loading tap, the name and the hero picker.</summary>
public class StartTests : GameTest
{
    /// <summary>
    /// With no input at all, the loading screen is already up, the ad and music are logged, and the
    /// main camera stays off.
    /// </summary>
    [Fact]
    public void StartShowsLoadingWithAdsAndMusic()
    {
        Assert.True(Shown("LoadingUI(Clone)/Click"));
        Assert.Contains("Ad: interstitial", Log);
        Assert.Contains("Music plays: mainClip", Log);
        Assert.False(PlayerControl.Instance.mainCamera.enabled);
        Assert.Equal(4, ConfigMgr.Instance.GetCfgHeros().Count);
        Assert.DoesNotContain("Exception", Log);
    }

    /// <summary>
    /// Routing goes from no saved name to the rename panel, from a name but no hero to the picker,
    /// and from a chosen hero to the main UI.
    /// </summary>
    [Fact]
    public void LoadingTapRoutesByNameAndHero()
    {
        Do("click LoadingUI(Clone)/Click");
        Assert.True(Shown("ReNameUI(Clone)"));

        // Save is needed before Restart so the name is stored for the next start.
        PlayerPrefs.SetString("PlayName", "Ash");
        PlayerPrefs.Save();
        Restart();
        Do("click LoadingUI(Clone)/Click");
        Assert.True(Shown("SelectSkinUI(Clone)"));

        // Confirming the first row's Slot1 stores a hero, so the next start skips the picker.
        Do("click SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[0]/Slot1", "click SelectSkinUI(Clone)/OK");
        Restart();
        Do("open SpritInfoUI", "click SpritInfoUI(Clone)/Click");
        Assert.True(Shown("MainUI(Clone)"));
        Assert.True(PlayerControl.Instance.mainCamera.enabled);
    }

    [Fact]
    public void NameIsSavedWithStartingStock()
    {
        // OK with an empty name only raises a dialog and saves nothing.
        Do("click LoadingUI(Clone)/Click", "click ReNameUI(Clone)/OK");
        Assert.Equal("Enter your name", Dialog);
        Do("click DialogUI(Clone)/OK", "type ReNameUI(Clone)/Input Ash", "click ReNameUI(Clone)/OK");

        Assert.True(Shown("SelectSkinUI(Clone)"));
        Assert.Equal("Ash", PlayerPrefs.GetString("PlayName"));
        // Starting stock is keyed by the name, so each key takes the "Ash_" prefix.
        Assert.Equal(621, PlayerPrefs.GetInt("Ash_cup"));
        Assert.Equal(3, PlayerPrefs.GetInt("Ash_boxnum"));
        Assert.Equal(1, PlayerPrefs.GetInt("Ash_lure"));
    }

    [Fact]
    public void NameFieldClearsOnTapAndExitGoesBack()
    {
        // Tapping the field after typing clears its label.
        Do("click LoadingUI(Clone)/Click", "type ReNameUI(Clone)/Input Ash", "click ReNameUI(Clone)/Input");
        Assert.Equal("", Text("ReNameUI(Clone)/Input/Label"));
        Do("click ReNameUI(Clone)/Exit");
        Assert.True(Shown("LoadingUI(Clone)"));
        Assert.False(Shown("ReNameUI(Clone)"));
    }

    [Fact]
    public void PickerShowsModelsThreeToARowAndBuysAHero()
    {
        Do("click LoadingUI(Clone)/Click", "type ReNameUI(Clone)/Input Ash", "click ReNameUI(Clone)/OK");
        // Four heroes at three to a row give two rows, since 4 / 3 rounds up to 2.
        SelectItem[] rows = All<SelectItem>();
        Assert.Equal(2, rows.Length);
        // Row 1 holds only the fourth hero; its Slot1 shows the Sage display camera's render
        // texture and its empty Slot2 shows none.
        UIFBXDisplaySprite sage = Find<UIFBXDisplaySprite>("SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[1]/Slot1");
        Camera display = GameObject.Find("UI_ModelDisplay/ModelDisplay_Sage/Camera").GetComponent<Camera>();
        Assert.Same(display.targetTexture, sage.mainTexture);
        Assert.True(display.enabled);
        Assert.Null(Find<UIFBXDisplaySprite>("SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[1]/Slot2").mainTexture);

        // OK or Exit with nothing picked each raise a dialog instead of moving on.
        Do("click SelectSkinUI(Clone)/OK");
        Assert.Equal("Choose character", Dialog);
        Do("click DialogUI(Clone)/OK", "click SelectSkinUI(Clone)/Exit");
        Assert.Equal("Choose your character", Dialog);
        Do("click DialogUI(Clone)/OK", "click SelectSkinUI(Clone)/Help");
        Assert.Contains("Open URL: https://", Log);

        // Row 0 Slot2 is hero id 2; buying it takes 200 from 621, leaving 421.
        Do("click SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[0]/Slot2");
        Assert.True(Shown("SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[0]/Select"));
        Do("click SelectSkinUI(Clone)/OK");
        Assert.Equal(621 - 200, PlayerPrefs.GetInt("Ash_cup"));
        Assert.Equal(2, PlayerPrefs.GetInt("Ash_heroCfgId"));
        Assert.True(Shown("MainUI(Clone)"));
        Assert.Equal("Scout", PlayerControl.Instance.follow.name);
    }

    [Fact]
    public void PickerRefusesAHeroBeyondTheCupAndExitsToProfile()
    {
        // The picker is opened from the profile here, so Exit returns there.
        NewPlayer();
        Do("click MainUI(Clone)/Profile", "click SkinInfoUI(Clone)/Skin");
        Do("click SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[1]/Slot1", "click SelectSkinUI(Clone)/OK");
        // The hero in row 1 costs more than the 521 held, so neither the cup nor the hero id
        // changes.
        Assert.Equal("Not enough Diamond", Dialog);
        Assert.Equal(521, PlayerPrefs.GetInt("Ash_cup"));
        Assert.Equal(1, PlayerPrefs.GetInt("Ash_heroCfgId"));

        Do("click DialogUI(Clone)/OK", "click SelectSkinUI(Clone)/Exit");
        Assert.True(Shown("SkinInfoUI(Clone)"));
    }
}
