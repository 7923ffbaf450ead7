using System.IO;
using System.Linq;
using Enemy;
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

    /// <summary>
    /// A new save holds only the given values; otherwise the save of the last run is kept.
    /// </summary>
    public Game(bool newSave = true, params (string key, int value)[] save)
    {
        Engine.Reset();
        if (newSave) PlayerPrefs.DeleteAll();
        foreach (var (key, value) in save) PlayerPrefs.SetInt(key, value);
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
    /// From the lobby of a new save into the first level, which then runs its first second.
    /// </summary>
    public string EnterLevel()
    {
        return Do("wait 1.1", "click Continue", "click BottomPanel/Play", "wait 1", "click LevelWindow/Play", "wait 1");
    }

    /// <summary>
    /// Aims at one living monster after another, at its body or its head, half a second each, for
    /// that long or until the condition holds.
    /// </summary>
    public void Fight(float seconds, bool atHeads = false, System.Func<bool> until = null)
    {
        for (var time = 0f; time < seconds && !(until?.Invoke() ?? false); time += 0.5f)
        {
            var monsters = UnityEngine.Object.FindObjectsOfType<EnemyHealth>();
            var target = monsters.FirstOrDefault(m => m.CompareTag("Enemy") && m.CurentHealth > 0);
            if (target != null && atHeads)
            {
                var heads = UnityEngine.Object.FindObjectsOfType<HeadController>().ToList();
                Do($"look Head[{heads.FindIndex(h => h.transform.root == target.transform) + 1}]");
            }
            else if (target != null)
            {
                Do($"look {target.name}[{monsters.Where(m => m.name == target.name).ToList().IndexOf(target) + 1}]");
            }

            Do("wait 0.5");
        }
    }

    /// <summary>
    /// Lets the game run a tenth of a second at a time until the condition holds; fails after that long.
    /// </summary>
    public void WaitFor(System.Func<bool> condition, float seconds)
    {
        for (var time = 0f; !condition(); time += 0.1f)
        {
            Assert.True(time < seconds, "timed out");
            Do("wait 0.1");
        }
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
