using System.IO;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as example/Program.cs starts it, on a fresh engine, played through the console device.
/// </summary>
internal sealed class Game
{
    private readonly StringWriter _output = new StringWriter();
    private readonly ConsoleDevice _device;

    public Game(bool newSave = true)
    {
        Engine.Reset();
        if (newSave) PlayerPrefs.DeleteAll();
        GameScenes.Register();
        SceneManager.LoadScene(0);
        _device = new ConsoleDevice(_output);
        _device.Start();
    }

    /// <summary>
    /// Everything printed since the start.
    /// </summary>
    public string Log => _output.ToString();

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public string Do(params string[] commands)
    {
        var start = _output.GetStringBuilder().Length;
        foreach (var command in commands) _device.Execute(command);
        return _output.ToString().Substring(start);
    }

    /// <summary>
    /// The lines of "show" for the objects whose path ends so.
    /// </summary>
    public string Show(string pathEnd)
    {
        var lines = Do("show").Split('\n');
        return string.Join("\n", System.Array.FindAll(lines, l => l.Contains(pathEnd + ": ")));
    }
}
