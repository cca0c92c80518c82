// The start: plays the Unity player's part. Builds scene 0 (the boot scene), or the scene that
// $GAME_SCENE names (as a scene opened on its own in the editor: the test screens), and runs frames,
// driven by a script (file or stdin) that plays the user's part, one command a line.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader script = args.Length > 0 && args[0] != "-" ? new StreamReader(args[0]) : Console.In;
        string dataPath = Environment.GetEnvironmentVariable("GAME_DATA");
        string scene = Environment.GetEnvironmentVariable("GAME_SCENE");
        Run(script, string.IsNullOrEmpty(dataPath) ? "save" : dataPath, string.IsNullOrEmpty(scene) ? Scenes.Boot : scene);
        return 0;
    }

    public static void Run(TextReader script, string dataPath, string scene = Scenes.Boot)
    {
        Boot(dataPath, scene);
        new ScriptRunner().Run(script);
    }

    // Builds the first scene on a fresh engine, with the save in dataPath.
    public static void Boot(string dataPath, string scene = Scenes.Boot)
    {
        UnityEngine.Engine.Reset();
        UnityEngine.Random.InitState(0);
        UnityEngine.AndroidBridge.Reset();
        FMODUnity.RuntimeManager.Reset();
        GooglePlayGames.PlayGamesPlatform.Reset();
        Facebook.Unity.FB.Reset();
        UnityEngine.Application.DataPath = Path.GetFullPath(dataPath);
        Directory.CreateDirectory(UnityEngine.Application.DataPath);
        Scenes.RegisterAll();
        UnityEngine.Engine.Boot(scene);
    }
}
