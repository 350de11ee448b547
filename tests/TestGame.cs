using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as a new process would: fresh engine and statics, a seed, its own save folder.
/// </summary>
public static class TestGame
{
    public static string Boot(int seed = 1)
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", System.Guid.NewGuid().ToString("N"));
        Host.Boot(folder);
        Random.InitState(seed);
        // The tech tree's shuffle draws from a per-thread generator seeded by the clock: seeded here too.
        typeof(ThreadSafeRandom).GetField("Local", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(seed));
        GameSetup.PLAYERS_LINEUP = null;
        GameSetup.CHOSEN_MAP = null;
        ModifierBank.CHOSEN_MODS = null;
        TutorialManager.IS_TUTORIAL = false;
        LoadSaveManager.IS_LOADED = false;
        PlayerManager.RecordedPlayers = null;
        Planet.CURRENT_PLANET_ID = 0;
        FadeToWhite.IS_FADING = false;
        SoundManager.SFXVolume = SoundManager.MusicVolume = 1;
        WorldSciencePopupLayout.TechToFocus = null;
        return folder;
    }

    /// <summary>A human (first) against AI players of the given races.</summary>
    public static List<PlayerInfo> Lineup(string human, params string[] ais)
    {
        List<PlayerInfo> lineup = new List<PlayerInfo> { Info("Human", human, false) };
        foreach (string ai in ais) lineup.Add(Info("AI " + ai, ai, true));
        return lineup;
    }

    public static PlayerInfo Info(string name, string race, bool ai)
    {
        return new PlayerInfo { PlayerName = name, IsAIControlled = ai, ChosenRace = Assets.Find<BaseRace>(race) };
    }

    /// <summary>Loads the Game scene and plays frames until the first player's turn has begun.</summary>
    public static PlayerManager Start(List<PlayerInfo> lineup = null)
    {
        if (lineup != null) GameSetup.PLAYERS_LINEUP = lineup;
        SceneManager.LoadScene("Game");
        Host.RunUntil(() => PlayerManager.Instance != null && PlayerManager.Instance.ActivePlayer != null, 200);
        return PlayerManager.Instance;
    }
}
