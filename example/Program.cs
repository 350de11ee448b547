/*
 * Runs a whole game: boots the host, seeds Unity's random generator, loads the Game scene and runs
 * frames until a win or game-over scene is loaded or the frame cap is hit. A line per turn
 * describes each player; at the end the recorded players are listed by score. The exit code is 0
 * for an ended game and 1 for a hit cap.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Game scene's default line-up to the turn limit and the win screen, a line per turn.
/// </summary>
public static class Program
{
    const int FRAME_CAP = 200000;

    public static int Main(string[] args)
    {
        Host.Boot();
        // A seed in the first argument makes a run repeatable; int.Parse throws on a non-numeric
        // one.
        UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        SceneManager.LoadScene("Game");
        int shownTurn = -1;
        bool ended = Host.RunUntil(() =>
        {
            if (Host.SceneName == "WinScreen" || Host.SceneName == "GameoverScreen") return true;
            PlayerManager pm = PlayerManager.Instance;
            // Prints once per turn: at TurnCount 0 with MaxTurnCount 40 the line reads "Turn 1/40:
            // ..." and shownTurn becomes 0, so later frames of that turn skip.
            if (pm != null && pm.players != null && pm.players.Count > 0 && pm.TurnCount != shownTurn && pm.TurnCount < pm.MaxTurnCount)
            {
                shownTurn = pm.TurnCount;
                Console.WriteLine("Turn " + (shownTurn + 1) + "/" + pm.MaxTurnCount + ": " + string.Join(" | ", pm.players.Select(Describe)));
            }
            return false;
        }, FRAME_CAP);
        if (!ended)
        {
            Console.WriteLine("Stopped after " + FRAME_CAP + " frames without an end.");
            return 1;
        }
        // The loaded screen's scripts run (the results are recorded) before the results are printed.
        Engine.Step(2);
        Console.WriteLine("Ended on " + Host.SceneName + ".");
        foreach (Player p in (PlayerManager.RecordedPlayers ?? new System.Collections.Generic.List<Player>()).OrderByDescending(p => p.CurrentScore))
            Console.WriteLine("  " + p.playerInfo.PlayerName + " (" + p.playerInfo.ChosenRace.Name + "): score " + p.CurrentScore);
        return 0;
    }

    static string Describe(Player p)
    {
        int planets = p.OwnedPlanets == null ? 0 : p.OwnedPlanets.Count;
        int pop = p.OwnedPlanets == null ? 0 : p.OwnedPlanets.Sum(pl => pl.DynamicData.CurrentPopulation);
        // Count(f => f) uses Unity's object truth test, so destroyed fleets left in the list are
        // not counted.
        int fleets = p.OwnedFleets == null ? 0 : p.OwnedFleets.Count(f => f);
        int techs = p.LearnedTechs == null ? 0 : p.LearnedTechs.Count;
        return p.playerInfo.ChosenRace.Name + " planets " + planets + " pop " + pop + " fleets " + fleets + " techs " + techs
            + " mat " + p.CurrentMaterial + " sci " + p.CurrentScience + " hap " + p.CurrentHappiness + " score " + p.CurrentScore;
    }
}
