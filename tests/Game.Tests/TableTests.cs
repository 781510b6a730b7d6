/*
 * These tests check that the config tables load and answer lookups, with unknown ids giving null,
 * and that a number still parses the same after CommaLocale. They also cover rows skipped from a
 * bad table set, the rivals' creature lists, and that every UI prefab has its fields wired.
 * Reflection is used for private state and for walking component fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The tables, their rules and lookups, and the views and models they name.</summary>
public class TableTests : GameTest
{
    [Fact]
    public void TablesLoadAndAnswerLookups()
    {
        ConfigMgr cfg = ConfigMgr.Instance;
        Assert.DoesNotContain("Configuration file issue", Log);
        Assert.Equal(5, cfg.GetCfgSprites().Count);
        Assert.Equal(600, cfg.GetCfgHeros(4).cup);
        // Unknown ids or levels return null rather than throwing.
        Assert.Null(cfg.GetCfgHeros(9));
        Assert.Equal("Voltmouse", cfg.GetcfgSprite(4).name);
        Assert.Null(cfg.GetcfgSprite(9));
        Assert.Equal("AdBox", cfg.GetCfgMonstersDic(1).preName);
        Assert.Equal(1, cfg.GetCfgMonsters()[0].id);
        Assert.Equal(new[] { 2, 3, 4 }, cfg.GetCfgShopByType(1).Select(s => s.currencyType));
        Assert.All(cfg.GetCfgShopByType(2), s => Assert.Equal(1, s.currencyType));
        Assert.Equal(300, cfg.GetCfgSpriteLevelUpBySpriteIdAndLevel(2, 3).yaoshui);
        Assert.Null(cfg.GetCfgSpriteLevelUpBySpriteIdAndLevel(2, 9));
        Assert.Null(cfg.GetModel("Nobody"));
        IEnumerable<string> preNames = cfg.GetCfgHeros().Select(h => h.preName)
            .Concat(cfg.GetCfgSprites().Select(s => s.preName)).Concat(cfg.GetCfgMonsters().Select(m => m.preName));
        // Every preName from heroes, sprites and monsters must resolve to a model that Instantiate
        // can clone.
        Assert.All(preNames, name => Assert.NotNull(Object.Instantiate(cfg.GetModel(name))));

        // A fresh ConfigMgr parses the tables again under the locale CommaLocale sets, and the
        // value must still read as 1.1.
        CommaLocale();
        cfg = new ConfigMgr();
        cfg.Init();
        Assert.Equal(1.1f, cfg.GetcfgSprite(1).healtPer);
    }

    [Fact]
    public void BadAndRepeatedRowsAreSkipped()
    {
        ConfigMgr cfg = new ConfigMgr();
        // Pointing ConfigPath at "badconfigs/" loads the faulty tables instead of the defaults.
        cfg.ConfigPath = "badconfigs/";
        // Taking the mark before Init lets Since capture only this load's log.
        int mark = Mark();
        cfg.Init();
        Assert.Equal("Ranger", cfg.GetCfgHeros(1).name);
        Assert.Single(cfg.GetCfgHeros());
        Assert.Equal("Emberling", cfg.GetcfgSprite(1).name);
        Assert.Equal("Kai", cfg.GetCfgMonstersDic(2).name);
        Assert.Empty(cfg.GetCfgShopByType(1));
        Assert.NotNull(cfg.GetCfgSpriteLevelUpBySpriteIdAndLevel(1, 1));
        string log = Since(mark);
        // Four issue lines are expected in this order, each compared by the first word after the
        // prefix.
        Assert.Equal(new[] { "2", "2", "", "1" }, log.Split('\n').Where(l => l.StartsWith("Configuration file issue"))
            .Select(l => l.Substring("Configuration file issue".Length).Split(' ')[0]));
    }

    [Fact]
    public void RivalsCarryTheirCreatureLists()
    {
        // monsterDatas is private, so it is read by reflection from PlayInfo.Instance.
        List<MonsterData> rivals = (List<MonsterData>)typeof(PlayInfo).GetField("monsterDatas", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PlayInfo.Instance);
        Assert.Equal(new[] { "Kai", "Mina", "Oren" }, rivals.Select(r => r.cfgMonster.name));
        Assert.Equal(new[] { "Emberling 3", "Dewdrop 5" }, rivals[0].spritesList.Select(s => s.cfgSprite.name + " " + s.level));
    }

    [Fact]
    public void EveryPanelIsWiredInFull()
    {
        // For each UI prefab, every game component, including those on inactive children but
        // leaving out UITexture, is walked type by type up to MonoBehaviour. DeclaredOnly makes
        // each level report only its own fields, so inherited private fields are still checked.
        // Each [SerializeField] field and each public Object-typed field must be non-null, and a
        // failure names the prefab, the component and the field.
        foreach (GameObject view in Resources.LoadAll<GameObject>("UI"))
            foreach (MonoBehaviour c in view.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.GetType().Assembly == typeof(Pnl).Assembly && !(c is UITexture)))
                for (System.Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsDefined(typeof(SerializeField)) || f.IsPublic && typeof(Object).IsAssignableFrom(f.FieldType))
                            Assert.True(f.GetValue(c) != null, view.name + " " + c.GetType().Name + "." + f.Name);
    }
}
