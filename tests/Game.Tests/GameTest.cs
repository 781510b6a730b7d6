using System;
using System.Globalization;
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

    /// <summary>The open dialog's text, or null when none is open.</summary>
    protected static string Dialog
    {
        get
        {
            GameObject dialog = GameObject.Find("UI Root/UICamera/DialogUI(Clone)");
            return dialog == null ? null : dialog.transform.Find("Text").GetComponent<UILabel>().text;
        }
    }

    protected static T[] All<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>(); }

    /// <summary>Taps a creature, box or rival where the map camera shows it.</summary>
    protected void Tap(Entity entity)
    {
        Vector3 p = PlayerControl.Instance.mainCamera.WorldToScreenPoint(entity.GetComponent<Collider>().bounds.center);
        Do("tap " + p.x + " " + p.y);
    }

    /// <summary>Puts an entity on the map at an offset from the hero, where the map camera sees it.</summary>
    protected static T Near<T>(Vector3 offset) where T : Entity
    {
        T entity = All<T>()[0];
        entity.transform.position = PlayerControl.Instance.follow.transform.position + offset;
        return entity;
    }

    /// <summary>Grabs the ball where the catch camera shows it and swipes straight up; the seed
    /// decides the catch draw (2 passes, 1 fails).</summary>
    protected void Throw(int seed)
    {
        Vector3 p = Collect.Instance.gyroCamera.WorldToScreenPoint(Collect.Instance.pokeball.transform.position);
        UnityEngine.Random.InitState(seed);
        Do("swipe " + p.x + " " + p.y + " " + p.x + " 1200");
    }

    /// <summary>A lure, then a tap on the creature it brings: the catch screen.</summary>
    protected Pet LureAndTap()
    {
        Do("click MainUI(Clone)/Lure", "wait 2.2");
        Pet pet = All<Pet>()[All<Pet>().Length - 1];
        Tap(pet);
        return pet;
    }

    /// <summary>A first start: name, first hero, main map.</summary>
    protected void NewPlayer(string name = "Ash")
    {
        Do("click LoadingUI(Clone)/Click", "type ReNameUI(Clone)/Input " + name, "click ReNameUI(Clone)/OK",
           "click SelectSkinUI(Clone)/Scroll/Grid/SelectItem(Clone)[0]/Slot1", "click SelectSkinUI(Clone)/OK");
    }

    /// <summary>A phone whose locale writes decimals with a comma, until the test ends.</summary>
    protected static void CommaLocale()
    {
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
    }

    public void Dispose()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.SetOut(stdout);
        Console.SetError(stderr);
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }
}
