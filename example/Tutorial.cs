using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the tutorial graph's part (the TutorialManager's FSM): its steps in order, each begun by a camera move, the
/// manager's helpers that make it doable and a focus circle on the object to touch, and ended by its TUTO_ event.
/// Lives on the TutorialManager, so it runs only in the tutorial.
/// </summary>
public class Tutorial : MonoBehaviour
{
    /// <summary>A step: the event that ends it, the camera's target, the focus circle it enables and its helpers.</summary>
    class Step
    {
        public string Event, Camera, Focus;
        public Action<TutorialManager> Helpers;
    }

    // In an order each step can be done by touches from where the last one left the game.
    static readonly Step[] STEPS =
    {
        new Step { Event = "TUTO_ADDPOP", Camera = "planet", Focus = "FocusHome", Helpers = t => t.GivePlayerHappiness(3) },
        // The fleet moves to the neighbour first, which explores it.
        new Step { Event = "TUTO_COLONIZE", Camera = "colonize", Focus = "FocusColony", Helpers = t => t.GivePlayerHappiness(4) },
        new Step { Event = "TUTO_CONSTRUCTNEWFLEET", Camera = "planet", Focus = "FocusHome", Helpers = t =>
            {
                t.GivePlayerMaterial(8);
                t.GivePlayerShipyardTech();
                t.ConstructShipyardOnHomePlanet();
            } },
        new Step { Event = "TUTO_UPGRADE", Camera = "ship", Focus = "FocusShip", Helpers = t =>
            {
                t.GivePlayerMaterial(2);
                t.PlayerFleetSetUpgradeOnly();
            } },
        // Turns end until a fleet reaches the guarded world's bandits (they may come closer).
        new Step { Event = "TUTO_MOVETOATTACK", Camera = "enemy", Focus = "FocusEnemy", Helpers = t => t.EquipPlayerShipsWithBombs() },
        // Last, as the tech popup keeps the camera on the tree.
        new Step { Event = "TUTO_BUYTECH", Camera = "planet", Focus = "FocusHome", Helpers = t => t.GivePlayerScience(3) }
    };

    private int current = -1;

    public static void Wire(TutorialManager manager)
    {
        Tutorial tutorial = manager.gameObject.AddComponent<Tutorial>();
        PlayMakerFSM fsm = manager.GetComponent<PlayMakerFSM>();
        for (int i = 0; i < STEPS.Length; i++)
        {
            int step = i;
            fsm.On(STEPS[i].Event, () => { if (tutorial.current == step) tutorial.StartCoroutine(tutorial.Next()); });
        }
    }

    IEnumerator Start()
    {
        while (!Flow.Instance.HumanTurn) yield return null;
        Begin(0);
    }

    void Begin(int step)
    {
        current = step;
        TutorialManager manager = GetComponent<TutorialManager>();
        manager.MoveCameraTo(STEPS[step].Camera);
        STEPS[step].Helpers(manager);
        transform.Find(STEPS[step].Focus).gameObject.SetActive(true);
    }

    /// <summary>The step's event: its focus circle removed, the next step begun on a later frame.</summary>
    IEnumerator Next()
    {
        int step = current;
        current = -1;
        transform.Find(STEPS[step].Focus).gameObject.SetActive(false);
        yield return null;
        if (step + 1 < STEPS.Length) Begin(step + 1);
    }
}
