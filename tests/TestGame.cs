using System;
using System.Collections.Generic;
using System.IO;
using Example;

/// <summary>A fresh example scene on a fresh prefs file, driven by the example's commands.</summary>
public sealed class TestGame : IDisposable
{
    public readonly string prefs;
    public GameScene scene;
    public CommandRunner runner;

    public TestGame(string prefsPath = null)
    {
        prefs = prefsPath ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        scene = new GameScene(prefs);
        runner = new CommandRunner(scene);
    }

    public void Run(params string[] commands)
    {
        foreach (string c in commands) runner.Execute(c);
    }

    public Dictionary<string, string> Show() => runner.Show();

    public void Dispose() => File.Delete(prefs);
}
