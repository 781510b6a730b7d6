using System.Linq;
using Xunit;

/// <summary>Issue 5: the last creature and the last rival in the tables appear too.</summary>
public class SpawnTests : GameTest
{
    [Fact]
    public void MapFillsAndLuresBringUpTheLastCreatureAndRival()
    {
        NewPlayer();
        Do("wait 1");
        Assert.Contains(5, All<Pet>().Select(p => p.cfg.id));
        Assert.Contains(4, All<Monster>().Select(m => m.cfg.id));

        PlayInfo.Instance.Addlure(9);
        for (int i = 0; i < 10; i++)
            Do("click MainUI(Clone)/Lure", "wait 2.1");
        Assert.Contains(5, All<Pet>().Skip(30).Select(p => p.cfg.id));
    }
}
