using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program's own start on a script, in a fresh save folder, and keeps what it printed.
public sealed class GameRun
{
    public string Output { get; private set; }
    public string DataPath { get; }

    public GameRun()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    public GameRun Play(string script)
    {
        TextWriter previous = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Run(new StringReader(script), DataPath);
        }
        finally
        {
            Console.SetOut(previous);
        }
        Output = output.ToString();
        return this;
    }
}
