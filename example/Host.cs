using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: loads the game data once, makes the prefabs, registers the scene builders, and drives
/// frames. Boot again for a fresh start (a new process, as the tests use it).
/// </summary>
public static class Host
{
    private static bool loaded;

    public static void Boot(string saveFolder = null)
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "galaxy-game");
        if (!loaded)
        {
            Prefabs.Make();
            Assets.Load(Path.Combine(AppContext.BaseDirectory, "data", "GameData.json"), typeof(Planet).Assembly);
            Prefabs.ProceduralMap.GetComponent<GalaxyGenerator_Perlin>().PlanetPools = Assets.OfType<PlanetGenPool>().ToList();
            loaded = true;
        }
        SceneManager.Register("Game", GameScene.Build);
        SceneManager.Register("WinScreen", ResultScenes.BuildWin);
        SceneManager.Register("GameoverScreen", ResultScenes.BuildGameover);
        SceneManager.Register("MainMenu", Menus.BuildMainMenu);
        SceneManager.Register("CustomGame", Menus.BuildCustomGame);
    }

    /// <summary>Steps frames until the condition holds or the cap is reached; true when it held.</summary>
    public static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done()) return true;
            Engine.Step();
        }
        return done();
    }

    public static string SceneName { get { return SceneManager.GetActiveScene().name; } }
}
