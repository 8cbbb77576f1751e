using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start does, from a fresh PlayerPrefs folder, and drives it with
/// the start's typed commands; what the scripts print (sounds, addresses) is kept in Output.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter _console = Console.Out;

    protected GameTest()
    {
        StageManager._resetStage = 0;
        Main._lapCount = 0;
        Main._totalLapTime = 0;
        UnityEngine.Random.InitState(7);
        Console.SetOut(Output);
        Host.Start(DataPath);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        if (Directory.Exists(DataPath)) { Directory.Delete(DataPath, true); }
        Assert.Empty(Engine.Exceptions);
    }

    protected static string Run(params string[] commands) => string.Join("\n", commands.Select(Host.Run)).Trim();

    // From the title into a run
    protected static void StartRun() => Run("wait 1.5", "press Space");

    protected static PlayerActor Player => PlayerController.Instance._playerActor;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Shown(string textName) => Find<TMPro.TMP_Text>(textName).text;
}
