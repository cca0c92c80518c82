using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program's own start on scripts, in a fresh save folder, and keeps what it printed.
public sealed class GameRun
{
    private readonly StringWriter m_output = new StringWriter();
    private readonly ScriptRunner m_runner = new ScriptRunner();

    public string Output => m_output.ToString();
    public string DataPath { get; }

    public GameRun(string save = null)
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        if (save != null)
        {
            File.WriteAllText(Path.Combine(DataPath, "playerprefs.json"), save);
        }
    }

    // Boots (scene 0, or the scene given) and plays script to its end, then quits as the player does.
    public GameRun Play(string script, string scene = Scenes.Boot)
    {
        return Capture(() => Program.Run(new StringReader(script), DataPath, scene));
    }

    // Boots (first call) and plays script, leaving the game running.
    public GameRun Do(string script)
    {
        return Capture(() =>
        {
            if (Output.Length == 0)
            {
                Program.Boot(DataPath);
            }
            m_runner.RunLines(new StringReader(script));
        });
    }

    // The save as the game wrote it.
    public JObject Save()
    {
        UnityEngine.PlayerPrefs.Flush();
        return JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "playerprefs.json")));
    }

    private GameRun Capture(Action action)
    {
        TextWriter previous = Console.Out;
        Console.SetOut(m_output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return this;
    }
}
