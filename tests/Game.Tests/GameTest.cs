using System;
using System.IO;
using System.Reflection;
using AppodealAds.Unity.Common;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Each test starts the game as the host does, in a fresh scene with its own player data, and
/// reads what the game printed. The game keeps static singletons, so the tests run one at a time.
/// </summary>
[Collection("Game")]
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Console.SetOut(output);
        Console.SetError(output);
        UnityEngine.Random.InitState(7);
        Restart();
    }

    /// <summary>A new run of the program on the same player data.</summary>
    protected void Restart()
    {
        foreach (Type type in typeof(GameMgr).Assembly.GetTypes())
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!type.Name.Contains("<") && !f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, f.FieldType == typeof(string) ? "" : null);
        AppodealState.initializedTypes = 0;
        Host.Start(dataPath);
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Do(command);
    }

    protected string Log { get { return output.ToString(); } }

    /// <summary>What the game printed from here on.</summary>
    protected int Mark() { return output.GetStringBuilder().Length; }

    protected string Since(int mark) { return output.ToString().Substring(mark); }

    protected static T Find<T>(string path) where T : Component { return Host.Resolve(path).GetComponent<T>(); }

    protected static string Text(string path) { return Find<UILabel>(path).text; }

    protected static bool Shown(string path) { return Host.Resolve(path).activeInHierarchy; }

    /// <summary>A first start: name, first hero, main map.</summary>
    protected void NewPlayer(string name = "Ash")
    {
        Do("click LoadingUI(Clone)/Click", "type ReNameUI(Clone)/Input " + name, "click ReNameUI(Clone)/OK",
           "click SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[0]/Slot1", "click SelectSkinUI(Clone)/OK");
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }
}
