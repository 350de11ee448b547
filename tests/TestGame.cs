using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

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

    /// <summary>A press on a shown button, which must be enabled and interactable as a player finds it.</summary>
    public static void Press(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Assert.True(go.activeInHierarchy && button.enabled && button.interactable, go.name + " cannot be pressed");
        button.onClick.Invoke();
    }

    public static void Press(string path) { Press(GameObject.Find(path)); }

    /// <summary>A touch at a world point (released there or elsewhere) over two frames; the events the game FSM got.</summary>
    public static string[] Touch(Vector3 world, Vector3? releaseAt = null)
    {
        int sent = GameScene.GameManagerFsm.SentEvents.Count;
        Input.Click(Camera.main.WorldToScreenPoint(world));
        Engine.Step();
        Input.Click(Camera.main.WorldToScreenPoint(releaseAt ?? world), false);
        Engine.Step();
        return GameScene.GameManagerFsm.SentEvents.Skip(sent).ToArray();
    }

    public static void Key(KeyCode key)
    {
        Input.Pressed.Add(key);
        Engine.Step();
    }
}
