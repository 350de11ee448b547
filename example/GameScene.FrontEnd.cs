using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>The Game scene's front-end part: the tutorial, the pause menu's texts, the frame rate.</summary>
public static partial class GameScene
{
    private static GameObject tutorialMap;

    /// <summary>
    /// The tutorial's hand-made map: placeholders linked in a chain (worlds any fleet can reach), the first one the
    /// player's starting world, the last one guarded; each under a holder named for its part, which keeps its planet.
    /// </summary>
    public static GameObject TutorialMap
    {
        get
        {
            if (tutorialMap != null) return tutorialMap;
            tutorialMap = Engine.Prefab("TutorialMap");
            Vector3[] spots = { new Vector3(0, 0, 0), new Vector3(3, 1, 0), new Vector3(6, 0, 0), new Vector3(4, -3, 0) };
            string[] parts = { "Home", "Colony", "Waypoint", "Guarded" };
            LinkedDummy[] dummies = new LinkedDummy[spots.Length];
            for (int i = 0; i < spots.Length; i++)
            {
                LinkedDummy dummy = dummies[i] = Comp<LinkedDummy>("LinkedDummy" + i, Obj(parts[i], tutorialMap));
                dummy.transform.position = spots[i];
                dummy.PlanetPool = Assets.Find<PlanetGenPool>("POOL_OUTER");
                dummy.PlanetPrefab = Prefabs.Planet;
                dummy.IsStartingWorld = i == 0;
                // Menace 2 with the BANDITS faction (threshold 0.5, max 4); three links from home, none taken off.
                dummy.SamplingValue = i == spots.Length - 1 ? 0.9f : 0;
            }
            // Linked by hand both ways, in a chain.
            for (int i = 1; i < spots.Length; i++)
            {
                dummies[i - 1].LINKED.Add(dummies[i]);
                dummies[i].LINKED.Add(dummies[i - 1]);
            }
            return tutorialMap;
        }
    }

    static partial void FrontEnd(TutorialManager tutorial)
    {
        tutorial.GalaxyMap = TutorialMap;
        // A race with one starting world, so the neighbour is left to colonise.
        tutorial.race = Assets.Find<Race>("Nerds");
        tutorial.Modifiers = Data.Mods("SHORT", "RESOURCES_NORMAL", "BANDITS");
        tutorial.TutoTechTree = new List<LinkedTech>
        {
            new LinkedTech { tech = Assets.Find<Tech>("SETTLERS"), Rank = 0, Height = 0 },
            new LinkedTech { tech = Assets.Find<Tech>("FARMING"), Rank = 0, Height = 1 },
            new LinkedTech { tech = Assets.Find<Tech>("MODULE1"), Rank = 1, Height = 0, NeededTech1 = Assets.Find<Tech>("SETTLERS") }
        };
        tutorial.ShipyardTechToGivePlayer = Assets.Find<Tech>("SHIPYARD");
        tutorial.BombTechToGivePlayer = Assets.Find<Tech>("BOMB");
        tutorial.ShipyardToGivePlayer = Assets.Find<Construction>("SHIPYARD");
        // The focus circles the tutorial's steps enable, each around the object to touch.
        string map = "GALAXY/TutorialMap(Clone)/";
        string[,] focuses = { { "FocusHome", map + "Home/Planet(Clone)" }, { "FocusColony", map + "Colony/Planet(Clone)" },
            { "FocusShip", "FLEET(Clone)" }, { "FocusEnemy", "NMI_FLEET(Clone)" } };
        for (int i = 0; i < focuses.GetLength(0); i++)
        {
            GameObject focus = Inactive(Obj(focuses[i, 0], tutorial.gameObject, typeof(TutorialFocusCall)));
            focus.GetComponent<TutorialFocusCall>().FocusOnObjectWithName = focuses[i, 1];
            Obj("particles", focus, typeof(ParticleSystem));
        }
        Tutorial.Wire(tutorial);

        GameObject pause = Inactive(Obj("PauseMenu", (Transform)null, typeof(Canvas)));
        ModsUsedText mods = Comp<ModsUsedText>("ModsUsed", pause);
        mods.text = mods.gameObject.AddComponent<Text>();
        ScoreText score = Comp<ScoreText>("Score", pause);
        score.text = score.gameObject.AddComponent<Text>();
        Obj("Version", pause, typeof(Text), typeof(VersionText));
        NavigationButton quit = Comp<NavigationButton>("Quit", pause);
        quit.NextState = "MainMenu";
        Click(quit.gameObject, quit.GoToState);

        Obj("FPS", (Transform)null, typeof(Text), typeof(FPSCount), typeof(FPSTarget));
    }
}
