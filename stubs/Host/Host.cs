// Stand-in for the engine's player (the program that runs a built game): it loads the first
// scene, "loading", then runs frames in real time, 60 a second, feeding keys typed in the terminal
// to the engine's input until the game quits (Application.Quit) — then the engine's quit
// (OnApplicationQuit, saved preferences) and exit code 0. "dotnet run -- pools" loads the pool
// examples' scene instead.
using System.Diagnostics;
using System.Threading;
using TeamUtility.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public const float FrameTime = 1f / 60f;

    public static int Main(string[] args)
    {
        RegisterScenes();
        SceneManager.LoadScene(args.Length > 0 && args[0] == "pools" ? "pools" : "loading");

        TerminalKeys keys = new TerminalKeys();
        System.Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            Application.Quit();
        };

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        while (!Engine.QuitRequested)
        {
            keys.Feed();
            Engine.Step(FrameTime);
            frames++;
            int wait = (int)(frames * FrameTime * 1000f - clock.ElapsedMilliseconds);
            if (wait > 0)
                Thread.Sleep(wait);
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>
    /// The scenes as the engine would load them, built in code; the input settings come with them.
    /// </summary>
    public static void RegisterScenes()
    {
        InputConfiguration.Load();
        SceneManager.Register("loading", LoadingSceneSetup.Build);
        SceneManager.Register("game", GameSceneSetup.Build);
        SceneManager.Register("pools", PoolSceneSetup.Build);
    }
}
