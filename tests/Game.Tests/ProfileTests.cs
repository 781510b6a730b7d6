/*
 * Checks the profile, battle team, dialog callback and back key through host commands, mostly
 * after a new player; the escape test starts from the loading screen. Labels and saved prefs are
 * read back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The profile, the battle team, the dialog and the back key.</summary>
public class ProfileTests : GameTest
{
    [Fact]
    public void ProfileShowsTheHeroSpinsItAndSavesANewName()
    {
        NewPlayer();
        Do("click MainUI(Clone)/Profile");
        Assert.Equal("Ash", Text("SkinInfoUI(Clone)/Name/Label"));
        Assert.Equal("100", Text("SkinInfoUI(Clone)/Cup/Value"));
        Assert.Equal("0/5", Text("SkinInfoUI(Clone)/Caught/Value"));
        Transform model = Host.Resolve("SkinInfoUI(Clone)/Model/Ranger").transform;
        float before = model.eulerAngles.y;
        // A horizontal drag over the model turns it.
        Do("swipe 540 900 640 900");
        Assert.NotEqual(before, model.eulerAngles.y, 1);

        Do("type SkinInfoUI(Clone)/Name Bo", "click SkinInfoUI(Clone)/Exit");
        // The new name is saved, and per-player keys now start with it: Bo_heroCfgId is 1.
        Assert.Equal("Bo", PlayerPrefs.GetString("PlayName"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bo_heroCfgId"));
        Assert.True(Shown("MainUI(Clone)"));
        Do("click MainUI(Clone)/Profile", "click SkinInfoUI(Clone)/Skin");
        Assert.True(Shown("SelectSkinUI(Clone)"));
    }

    [Fact]
    public void BattleTeamFillsThreePlacesAndListsTheRest()
    {
        NewPlayer();
        // One sprite is saved before the first open and three before the second; the 0.6 s wait
        // lets the second open fill.
        PlayInfo.Instance.SaveSpriteInfo(ConfigMgr.Instance.GetcfgSprite(1));
        Do("open BattleTeamUI");
        foreach (CfgSprites cfg in ConfigMgr.Instance.GetCfgSprites().Skip(1).Take(3))
            PlayInfo.Instance.SaveSpriteInfo(cfg);
        Do("open BattleTeamUI", "wait 0.6");
        Assert.Equal("Caught:4/5", Text("BattleTeamUI(Clone)/Caught/Label"));
        Assert.Equal(new[] { "Emberling", "Dewdrop", "Thornback" },
            new[] { 1, 2, 3 }.Select(i => Text("BattleTeamUI(Clone)/Team/TeamItem(Clone)[1]/Slot" + i + "/Name")));
        Assert.Equal("icon_emberling", Find<UISprite>("BattleTeamUI(Clone)/Team/TeamItem(Clone)[1]/Slot1/Icon").spriteName);
        // 4 caught: three go to the team slots and one is left in the grid.
        Assert.Single(Host.Resolve("BattleTeamUI(Clone)/Caught/Grid").GetComponentsInChildren<TeamItem>());
    }

    [Fact]
    public void DialogRunsItsActionOnceAndPvpIsComingSoon()
    {
        NewPlayer();
        int runs = 0;
        // The cast picks the Action overload; OK runs it once, and the later PvP dialog's OK does
        // not run it again.
        PnlMgr.Instance.Open(UIPnlName.DialogUI, "Hello", (System.Action)(() => runs++));
        Assert.Equal("Hello", Dialog);
        Do("click DialogUI(Clone)/OK");
        Assert.Equal(1, runs);
        Assert.Null(Dialog);
        Do("click MainUI(Clone)/PvP");
        Assert.Equal("Coming soon", Dialog);
        Do("click DialogUI(Clone)/OK");
        Assert.Equal(1, runs);
    }

    [Fact]
    public void EscapeTwiceWithinTwoSecondsQuits()
    {
        // Two presses 2.5 s apart, then an immediate third, do not quit; a press one second later
        // does.
        Do("key escape", "wait 2.5", "key escape");
        Assert.False(Engine.quit);
        Do("key escape");
        Assert.False(Engine.quit);
        Do("wait 1", "key escape");
        Assert.True(Engine.quit);
    }
}
