using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from no saved settings, a fixed random seed and the host's scenes, and drives
/// them with the host's typed commands; what the game logs is kept in Log.
/// </summary>
public abstract class HostTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected HostTest()
    {
        File.Delete("PlayerPrefs.json");
        // No server listens on this port: web requests fail at once, as with no signal.
        Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", "http://127.0.0.1:9");
        Scenes.Register();
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();
    protected static GameManager Game => GameManager.instance;
    protected static Model Model => GameManager.instance.model;
    protected static View View => GameManager.instance.view;

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Execute(command);
    }

    protected static string At(Vector3 p) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
    protected static void Drag(Component from, Component to) => Run("drag " + At(from.transform.position) + " " + At(to.transform.position));

    /// <summary>Loads a scene as the engine does and lets its first frame run.</summary>
    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>The game scene with its cover faded and the given heroes recruited by ID.</summary>
    protected static void StartGame(params int[] heroes)
    {
        Load(3);
        foreach (var id in heroes) Game.AddPlayer(Model.characterDic[id]);
        Run("wait 1.1");
    }
}
