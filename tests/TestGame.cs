using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Example;

/// <summary>A fresh example scene on a fresh prefs file, driven by the example's commands.</summary>
public sealed class TestGame : IDisposable
{
    public readonly string prefs;
    public GameScene scene;
    public CommandRunner runner;

    /// <summary>storedPrefs, such as "LEVEL=3", are written to the prefs file before the start.</summary>
    public TestGame(string prefsPath = null, string storedPrefs = null)
    {
        prefs = prefsPath ?? Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        if (storedPrefs != null) File.WriteAllText(prefs, storedPrefs);
        scene = new GameScene(prefs);
        runner = new CommandRunner(scene);
    }

    public void Run(params string[] commands)
    {
        foreach (string c in commands) runner.Execute(c);
    }

    public Dictionary<string, string> Show() => runner.Show();

    public string this[string key] => runner.Show()[key];

    public int Number(string key) => int.Parse(this[key]);

    /// <summary>A script's private field, as the inspector's debug view shows it.</summary>
    public static T Private<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    public void Dispose() => File.Delete(prefs);
}
