/*
 * Checks galaxy generation, game setup, the turn loop and the AI opponents in a Game scene started
 * by TestGame.Start from a line-up of races. Each test boots the host, often with a number
 * argument, and then asserts on the scene's planets and players and on singletons such as
 * GameSetup, ModifierBank and PlayerManager. Clusters groups planets by their links so that
 * generation tests can check wormholes and starting worlds. EndTurn, HudTurn and Prompt drive and
 * read the HUD, and turn tests press EndTurn inside Host.RunUntil whenever Flow reports a human
 * turn, so AI turns play out between presses. Solves runs a single AI solvable against the live
 * AIFlow to show when each one acts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Galaxy generation, game setup, the turn cycle and the AI opponents, through the Game scene the host builds.</summary>
public class GameTests
{
    /// <summary>
    /// All active planets in the loaded scenes; the callers do not rely on their order.
    /// </summary>
    static Planet[] Planets() { return Object.FindObjectsOfType<Planet>(); }

    /// <summary>The connected groups of planets, through their links.</summary>
    static List<List<Planet>> Clusters()
    {
        // Walks the links breadth first: each cluster list doubles as the queue, and seen puts
        // each planet in exactly one cluster. For example, A linked to B with C alone gives [[A,
        // B], [C]].
        List<List<Planet>> clusters = new List<List<Planet>>();
        HashSet<Planet> seen = new HashSet<Planet>();
        foreach (Planet start in Planets())
        {
            // seen.Add returns false for a planet already reached from an earlier start, so it
            // opens no new cluster.
            if (!seen.Add(start)) continue;
            List<Planet> cluster = new List<Planet> { start };
            // cluster.Count is read again on each pass, so neighbours added during the walk are
            // visited too.
            for (int i = 0; i < cluster.Count; i++)
                foreach (Planet n in cluster[i].ConnectedPlanets) if (seen.Add(n)) cluster.Add(n);
            clusters.Add(cluster);
        }
        return clusters;
    }

    [Fact]
    public void Galaxy_generation()
    {
        TestGame.Boot(3);
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        Planet[] planets = Planets();
        int size = ModifierBank.Instance.GetMapSize();
        // The default modifiers give map size 7, so between 7 * 7 / 2 = 24 (integer division) and
        // 49 grid cells hold a planet.
        Assert.Equal(7, size);
        Assert.InRange(planets.Length, size * size / 2, size * size);
        // Planet ids are unique, and every planet has a name and at least one income.
        Assert.Equal(planets.Length, planets.Select(p => p.DynamicData.PlanetId).Distinct().Count());
        Assert.All(planets, p => Assert.False(string.IsNullOrEmpty(p.DynamicData.PlanetName)));
        Assert.All(planets, p => Assert.NotEmpty(p.DynamicData.Incomes));
        // Links go both ways between grid neighbours only (3 units apart, give or take the dispersion).
        foreach (Planet p in planets)
        {
            // One to four links, so no planet is isolated and none has more than its four grid
            // neighbours.
            Assert.InRange(p.ConnectedPlanets.Count, 1, 4);
            foreach (Planet n in p.ConnectedPlanets)
            {
                Assert.Contains(p, n.ConnectedPlanets);
                // Each link is mutual, and its length lies between 0.5 and 3 + 2 * 1.5 = 6 units.
                Assert.InRange(Vector3.Distance(p.transform.position, n.transform.position), 0.5f, 3f + 2f * 1.5f);
            }
        }
        // No LinkedDummy survives generation.
        Assert.Empty(Object.FindObjectsOfType<LinkedDummy>());
        // Every cluster, even a single lone planet, holds at least one wormhole planet.
        Assert.All(Clusters(), c => Assert.Contains(c, p => p.DynamicData.HasWormhole));
        // CONNECTIONS must have at least one child transform.
        Assert.NotEmpty(GameObject.Find("CONNECTIONS").transform.Cast<Transform>());
    }

    [Fact]
    public void Starting_worlds_come_from_the_largest_cluster_and_menace_makes_protected_worlds()
    {
        TestGame.Boot(5);
        TestGame.Start(TestGame.Lineup("Farmers", "Pirates"));
        // OrderByDescending and First take the biggest cluster, or the first one enumerated when
        // two tie.
        List<Planet> largest = Clusters().OrderByDescending(c => c.Count).First();
        Assert.All(GameSetup.Instance.StartingWorlds, p => Assert.Contains(p, largest));
        // The starting worlds cover every unowned planet of that cluster, and none lies outside
        // it.
        Assert.All(largest.Where(p => p.Owner == null), p => Assert.Contains(p, GameSetup.Instance.StartingWorlds));

        // Planets whose SeedValue reaches the menace threshold become protected, with a fight
        // reward and exploration value 2; those below it keep menace level 0.
        float threshold = ModifierBank.Instance.GetMenaceThreshold();
        Assert.NotEmpty(GameSetup.Instance.ProtectedWorlds);
        Assert.All(GameSetup.Instance.ProtectedWorlds, p =>
        {
            Assert.True(p.SeedValue >= threshold);
            Assert.True(p.DynamicData.HasFightReward);
            Assert.Equal(2, p.DynamicData.ExplorationValue);
        });
        Assert.All(Planets().Where(p => p.SeedValue < threshold), p => Assert.Equal(0, p.MenaceLevel));
    }

    [Fact]
    public void Map_size_density_and_pools_follow_the_modifiers()
    {
        TestGame.Boot(2);
        // SHORT gives map size 6 and DENSIFY raises the existence probability to 0.8; x stays
        // within five grid steps of 3 units plus 2 on either side, from -2 to 17.
        ModifierBank.CHOSEN_MODS = Data.Mods("SHORT", "DENSIFY", "MINERAL");
        TestGame.Start(TestGame.Lineup("Empire"));
        Assert.Equal(6, ModifierBank.Instance.GetMapSize());
        Assert.Equal(0.8f, Object.FindObjectOfType<GalaxyGenerator_Perlin>().ExistanceProbability);
        Assert.All(Planets(), p => Assert.InRange(p.transform.position.x, -2f, 5 * 3f + 2f));

        // MINERAL weighs candidates by 1 - MineralToOrganic, ORGANIC by MineralToOrganic.
        PlanetGenPool pool = ScriptableObject.CreateInstance<PlanetGenPool>();
        // The two candidates sit at the ends of the MineralToOrganic scale, so with MINERAL the
        // organic one weighs 1 - 1 = 0 and all 20 picks must be the mineral one.
        PlanetInfo mineral = ScriptableObject.CreateInstance<PlanetInfo>(), organic = ScriptableObject.CreateInstance<PlanetInfo>();
        pool.Candidates = new[] { new PlanetCandidate { Candidate = mineral, MineralToOrganic = 0 }, new PlanetCandidate { Candidate = organic, MineralToOrganic = 1 } };
        Assert.All(Enumerable.Range(0, 20), i => Assert.Same(mineral, pool.GetPick()));
        // Replacing GameMods on the live bank changes the weighting without a new game.
        ModifierBank.Instance.GameMods = Data.Mods("ORGANIC");
        Assert.All(Enumerable.Range(0, 20), i => Assert.Same(organic, pool.GetPick()));
    }

    [Fact]
    public void Game_setup()
    {
        TestGame.Boot(5);
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Farmers", "Empire", "Pirates"));
        // Bandits joins after the three chosen races.
        Assert.Equal(new[] { "Farmers", "Empire", "Pirates", "Bandits" }, pm.players.Select(p => p.playerInfo.ChosenRace.Name));
        // IsType checks the exact type, so the first entry is a UserPlayer and the second a plain
        // Player.
        Assert.IsType<UserPlayer>(pm.players[0]);
        Assert.IsType<Player>(pm.players[1]);

        // Take(3) skips the Bandits, and each race player gets its StartingPlanet at population 1,
        // its starting fleets there, a diplomacy entry for every other player and its starting
        // techs.
        foreach (Player p in pm.players.Take(3))
        {
            MinorRace race = (MinorRace)p.playerInfo.ChosenRace;
            Planet home = p.OwnedPlanets[0];
            Assert.Same(race.StartingPlanet, home.Info);
            Assert.Equal(1, home.DynamicData.CurrentPopulation);
            Assert.Equal(race.StartingFleets, p.OwnedFleets.Count);
            Assert.All(p.OwnedFleets, f => Assert.Same(home, f.CurrentPlanet));
            Assert.Equal(pm.players.Count - 1, p.Diplomacy.Count);
            Assert.All(race.StartingTechs, t => Assert.Contains(t, p.LearnedTechs));
        }
        // Empire starts on several connected planets; the human's home has no menace around it.
        Player empire = pm.players[1];
        // Each Empire planet after the first has an Empire-owned neighbour.
        Assert.Equal(((MinorRace)empire.playerInfo.ChosenRace).StartingPlanetCount, empire.OwnedPlanets.Count);
        Assert.All(empire.OwnedPlanets.Skip(1), p => Assert.Contains(p.ConnectedPlanets, n => n.Owner == empire));
        Planet humanHome = pm.players[0].OwnedPlanets[0];
        Assert.All(humanHome.ConnectedPlanets, n => Assert.Equal(0, n.MenaceLevel));

        // The BANDITS faction: no planet, wandering fleets on protected worlds, at war with all.
        Player bandits = pm.players[3];
        // The Bandits own no planet, and their fleets sit on protected worlds only.
        Assert.Empty(bandits.OwnedPlanets);
        Assert.NotEmpty(bandits.OwnedFleets);
        Assert.All(bandits.OwnedFleets, f => Assert.Contains(f.CurrentPlanet, GameSetup.Instance.ProtectedWorlds));
        // Every one of their fleets, the bombers too, fits within the menace a world reaches (spent on its fleets).
        int reach = bandits.OwnedFleets.GroupBy(f => f.CurrentPlanet).Max(g => g.Sum(f => f.Info.MenaceValue));
        // reach is the largest menace total of the Bandit fleets sharing one planet; fleets of 2
        // and 3 on one world and 4 on another give max(5, 4) = 5.
        Assert.All(((MonsterRace)bandits.playerInfo.ChosenRace).Fleets, f => Assert.InRange(f.MenaceValue, 1, reach));
        Assert.All(pm.players.Take(3), p => Assert.True(bandits.IsAtWarWith(p)));
        // The human and the first AI start at peace.
        Assert.False(pm.players[0].IsAtWarWith(pm.players[1]));

        // The tech tree holds no tech above the unlock level nor any level -1 tech.
        Assert.NotEmpty(TechTreeGenerator.Instance.LinkedTechs);
        // Every linked tech has a level of at least 0 and an unlock level within the science
        // manager's.
        Assert.All(TechTreeGenerator.Instance.LinkedTechs, l => Assert.True(l.tech.Level >= 0 && l.tech.UnlockLevel <= ScienceManager.Instance.UnlockLevel));
    }

    [Fact]
    public void A_hand_made_map_proxy_spawns_a_set_up_planet()
    {
        TestGame.Boot();
        TestGame.Start(TestGame.Lineup("Empire"));
        // The proxies are added to the HandMap template, so the instantiated clone carries both
        // and spawns their planets within one step.
        GameObject map = Engine.Prefab("HandMap");
        PlanetProxy start = Build.Obj("Start", map).AddComponent<PlanetProxy>();
        start.IsPlayerStartingWorld = true;
        start.Pool = Assets.OfType<PlanetGenPool>().First();
        start.PlanetPrefab = Prefabs.Planet;
        PlanetProxy guarded = Build.Obj("Guarded", map).AddComponent<PlanetProxy>();
        guarded.Pool = start.Pool;
        guarded.PlanetPrefab = Prefabs.Planet;
        guarded.MenaceLevel = 3;
        int before = Planets().Length;

        Object.Instantiate(map);
        Engine.Step();
        // made takes FindObjectsOfType order, and the asserts below expect Start first and Guarded
        // second.
        Planet[] made = Planets().Where(p => p.transform.parent.name == "HandMap(Clone)").ToArray();
        Assert.Equal(before + 2, Planets().Length);
        Assert.All(made, p => Assert.NotNull(p.Visual));
        Assert.All(made, p => Assert.NotEmpty(p.DynamicData.Incomes));
        Assert.Contains(made[0], GameSetup.Instance.StartingWorlds);
        Assert.Contains(made[1], GameSetup.Instance.ProtectedWorlds);
        Assert.True(made[1].DynamicData.HasFightReward);
        // No PlanetProxy remains once the planets exist.
        Assert.Empty(Object.FindObjectsOfType<PlanetProxy>());
    }

    /// <summary>The HUD's end-turn button, pressed.</summary>
    static void EndTurn() { TestGame.Press("HUD/EndTurn"); }

    /// <summary>
    /// The HUD turn label, shown as current over maximum.
    /// </summary>
    static string HudTurn { get { return GameObject.Find("HUD/TurnCount/Text").GetComponent<Text>().text; } }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects, so the prompt is found whether
    /// it is shown or hidden.
    /// </summary>
    static GameObject Prompt { get { return Resources.FindObjectsOfTypeAll<EndTurnCall>()[0].gameObject; } }

    [Fact]
    public void Turn_cycle()
    {
        TestGame.Boot(6);
        List<PlayerInfo> lineup = TestGame.Lineup("Farmers", "Pirates");
        lineup.Add(TestGame.Info("Human 2", "Nerds", false));
        ModifierBank.CHOSEN_MODS = Data.Mods("SHORT", "RESOURCES_NORMAL");
        // The line-up gains a second human, making the game hot-seat: human, AI, human 2, then
        // Bandits.
        PlayerManager pm = TestGame.Start(lineup);
        Player human = pm.players[0], ai = pm.players[1], human2 = pm.players[2];
        Assert.Same(human, pm.ActivePlayer);
        Assert.True(pm.IsHotSeat());
        Assert.Contains("HUMAN PLAYER TURN", GameScene.GameManagerFsm.SentEvents);
        Assert.True(Object.FindObjectOfType<ResourcesLayout>() != null);
        Assert.Equal(human.CurrentMaterial.ToString(), ResourcesLayout.Instance.MatText.text);
        // SHORT gives 15 turns, shown as 1/15 on the first turn.
        Assert.Equal("1/15", HudTurn);
        Assert.Equal("UI/TURN 1", Object.FindObjectOfType<NewTurnLayout>().txt.text);

        // Ending the human turn: the AI plays (a second press does nothing), then the next human gets its income.
        human.OwnedFleets[0].ActionPoints = 0;
        // Zeroing the fleet's action points leaves the human nothing to do, and material is
        // human2's expected stock after one income, computed before any turn passes.
        int material = human2.CurrentMaterial + human2.GetMaterialIncome();
        EndTurn();
        Assert.Same(ai, pm.ActivePlayer);
        // LastHumanPlayer still names the human during the AI turn, and the new-turn banner is
        // gone.
        Assert.Same(human, pm.LastHumanPlayer);
        Assert.Null(Object.FindObjectOfType<NewTurnLayout>());
        EndTurn();
        Assert.Same(ai, pm.ActivePlayer);
        // Up to 2000 steps cover the AI and Bandit turns before human2 plays.
        Assert.True(Host.RunUntil(() => pm.ActivePlayer == human2, 2000));
        Assert.Equal(material, human2.CurrentMaterial);
        Assert.Same(human2, pm.LastHumanPlayer);
        Assert.NotNull(Object.FindObjectOfType<NewTurnLayout>());

        // Back to the first player a turn later, with action points refilled.
        EndTurn();
        Assert.True(Host.RunUntil(() => pm.ActivePlayer == human, 2000));
        // TurnCount reaches 1 when play wraps to the first player, and the HUD shows it plus one.
        Assert.Equal(1, pm.TurnCount);
        Assert.Equal("2/15", HudTurn);
        Assert.Equal(human.OwnedFleets[0].GetMaxActionPoints(), human.OwnedFleets[0].ActionPoints);

        // Nothing left to do once the last fleet has moved shows the end-turn prompt; the next turn begins without it.
        human.CurrentHappiness = human.CurrentMaterial = human.CurrentScience = 0;
        // With resources and every other fleet's action points at zero, only the first fleet can
        // act; after its move the prompt appears.
        human.OwnedFleets.Skip(1).ToList().ForEach(f => f.ActionPoints = 0);
        Fleet fleet = human.OwnedFleets[0];
        TestGame.Touch(fleet.transform.position);
        TestGame.Press("FleetInterface/Move");
        TestGame.Touch(fleet.GetAccessiblePlanets()[0].transform.position);
        Assert.True(Prompt.activeSelf);
        EndTurn();
        Assert.True(Host.RunUntil(() => pm.ActivePlayer == human2, 2000));
        // The prompt is hidden again once human2's turn starts.
        Assert.False(Prompt.activeSelf);

        // The turn limit ends the game on the win screen, loaded once.
        int wins = 0;
        // Counts WinScreen loads; sceneLoaded is static, so this handler stays subscribed after
        // the test.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "WinScreen") wins++; };
        // One turn below the limit, so the next wrap reaches MaxTurnCount and ends the game.
        pm.TurnCount = pm.MaxTurnCount - 1;
        Assert.True(Host.RunUntil(() =>
        {
            // Flow.Instance is checked for null because the predicate keeps running through the
            // scene change.
            if (Flow.Instance != null && Flow.Instance.HumanTurn) EndTurn();
            return Host.SceneName == "WinScreen";
        }, 2000));
        // 200 more steps show the win screen is not loaded a second time.
        Engine.Step(200);
        Assert.Equal(1, wins);
        Assert.Equal(pm.MaxTurnCount, pm.TurnCount);
        // RecordedPlayers holds the three race players, Bandits aside.
        Assert.Equal(3, PlayerManager.RecordedPlayers.Count(p => p.playerInfo.ChosenRace.Name != "Bandits"));
    }

    [Fact]
    public void Losing_the_last_human_loads_the_game_over_screen()
    {
        TestGame.Boot(7);
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Farmers", "Pirates"));
        Player human = pm.players[0];
        // Defeated during the AIs' last turn: the turns stop with the fade, so the turn limit loads no win screen.
        pm.TurnCount = pm.MaxTurnCount - 1;
        // Ending the turn hands play to the AIs before the human is defeated.
        EndTurn();
        foreach (Fleet f in human.OwnedFleets) Object.DestroyImmediate(f.gameObject);
        // With its planets still standing, TestDefeat keeps the human in the list, and only after
        // the planets are destroyed does it remove it.
        human.TestDefeat();
        Assert.Contains(human, pm.players);
        foreach (Planet p in human.OwnedPlanets) Object.DestroyImmediate(p.gameObject);
        human.TestDefeat();
        Assert.DoesNotContain(human, pm.players);
        Assert.True(Host.RunUntil(() => Host.SceneName == "GameoverScreen", 200));
        // After 200 more steps the game over screen is still loaded, so no win screen replaced it.
        Engine.Step(200);
        Assert.Equal("GameoverScreen", Host.SceneName);
        // No players are recorded for the game over screen.
        Assert.True(PlayerManager.RecordedPlayers == null);
        TestGame.Press("Gameover/MainMenu");
        Assert.True(Host.RunUntil(() => Host.SceneName == "MainMenu", 100));
    }

    [Fact]
    public void Turns_wrap_and_the_tutorial_does_not_count_them()
    {
        TestGame.Boot(8);
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Farmers", "Pirates"));
        // From the last player NextPlayer returns players[0] and raises TurnCount from 0 to 1;
        // under IS_TUTORIAL the same wrap leaves it at 1.
        pm.ActivePlayer = pm.players.Last();
        Assert.Same(pm.players[0], pm.NextPlayer());
        Assert.Equal(1, pm.TurnCount);
        pm.ActivePlayer = pm.players.Last();
        TutorialManager.IS_TUTORIAL = true;
        pm.NextPlayer();
        Assert.Equal(1, pm.TurnCount);
        // IS_TUTORIAL is static, so it is cleared for the tests that follow.
        TutorialManager.IS_TUTORIAL = false;

        // A fleetless Bandits player stays in the list after TestDefeat, unlike the human in the
        // previous test.
        Player bandits = pm.players.Last();
        bandits.OwnedFleets.ForEach(f => Object.DestroyImmediate(f.gameObject));
        bandits.TestDefeat();
        Assert.Contains(bandits, pm.players);
    }

    [Fact]
    public void AI_opponents()
    {
        TestGame.Boot(11);
        ModifierBank.CHOSEN_MODS = Data.Mods("SHORT", "RESOURCES_NORMAL");
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Farmers", "Empire"));
        Player human = pm.players[0], empire = pm.players[1];
        // Baselines taken before play, which the growth checks after the loop compare against.
        int planets = empire.OwnedPlanets.Count, pop = empire.OwnedPlanets.Sum(p => p.DynamicData.CurrentPopulation);
        int techs = empire.LearnedTechs.Count;
        int monsters = pm.players.Last().OwnedFleets.Count;
        // An Empire fleet at war in orbit of the human's home world, where the human's fleet waits.
        Fleet raider = empire.OwnedFleets[0], prey = human.OwnedFleets[0];
        // The raider joins the human fleet's planet at war, so a fight can start, and hull is the
        // prey's PV before play.
        raider.MoveToPlanet(prey.CurrentPlanet, true);
        empire.GetRelationshipWith(human).relationship = PlayerRelationship.Relationship.War;
        int hull = prey.CurrentPV;

        // The turn waits while the fight screen is up.
        GameObject screen = FightManager.Instance.ZoneA.gameObject;
        // fighting records the active player when the fight screen appears; if the active player
        // changes while the screen stays up, passedInFight stays true.
        Player fighting = null;
        bool passedInFight = false;
        Assert.True(Host.RunUntil(() =>
        {
            if (!screen.activeSelf) fighting = null;
            else if (fighting == null) fighting = pm.ActivePlayer;
            else passedInFight |= fighting != pm.ActivePlayer;
            if (Flow.Instance.HumanTurn) EndTurn();
            // The loop ends human turns itself and stops once six turns have counted.
            return pm.TurnCount >= 6;
        }, 20000));
        Assert.False(passedInFight);
        List<string> ai = GameScene.AIFlow.SentEvents;
        Assert.Contains("CHOICE MADE", ai);
        Assert.Contains("START FIGHT", ai);
        // Unity's bool conversion makes !prey true for a destroyed fleet, which then counts as
        // damaged.
        Assert.True(!prey || prey.CurrentPV < hull);
        // Every AI turn ends with NO MORE CHOICE, except one still under way when the loop stopped
        // on an AI player.
        Assert.Equal(ai.Count(e => e == "AI PLAYER TURN"), ai.Count(e => e == "NO MORE CHOICE") + (pm.ActivePlayer.IsUserPlayer() ? 0 : 1));
        // At least two AI turns per counted turn, over six turns.
        Assert.True(ai.Count(e => e == "AI PLAYER TURN") >= 6 * 2);
        Assert.True(empire.OwnedPlanets.Count >= planets);
        Assert.True(empire.OwnedPlanets.Sum(p => p.DynamicData.CurrentPopulation) > pop + 1);
        Assert.True(empire.LearnedTechs.Count > techs);
        Assert.Contains(empire.OwnedPlanets, p => p.DynamicData.Constructions != null);
        // The Empire must have explored more planets than it owns.
        Assert.True(empire.ExploredPlanets.Count > empire.OwnedPlanets.Count);
        // Each construction stands once a planet.
        Assert.All(empire.OwnedPlanets.Where(p => p.DynamicData.Constructions != null), p => Assert.Equal(p.DynamicData.Constructions.Distinct().Count(), p.DynamicData.Constructions.Count));
        // The monsters were fought.
        Assert.True(pm.players.Last().OwnedFleets.Count(f => f) < monsters);
    }

    /// <summary>Runs one solvable of an AI profile; true when it made a choice.</summary>
    static bool Solves(Player ai, AISolver.AISolvable solvable, params AISolver.AIModifier[] modifiers)
    {
        // A fresh solver holding one solvable and the given modifiers runs against the live
        // AIFlow, and success is read from the last event AIFlow received.
        AISolver solver = ScriptableObject.CreateInstance<AISolver>();
        solver.Solvables = new[] { solvable };
        solver.Modifiers = modifiers.ToList();
        solver.Solve(ai, GameScene.AIFlow);
        return GameScene.AIFlow.SentEvents.Last() == "CHOICE MADE";
    }

    [Fact]
    public void AI_solvables_act_only_when_they_can()
    {
        TestGame.Boot(10);
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Farmers", "Pirates"));
        Player human = pm.players[0], ai = pm.players[1], bandits = pm.players[2];
        Fleet fleet = ai.OwnedFleets[0];
        Planet home = ai.OwnedPlanets[0];
        // All three resources start at zero, so each solvable below is made affordable on purpose.
        ai.CurrentMaterial = ai.CurrentScience = ai.CurrentHappiness = 0;

        // Repair: a damaged fleet at home with its full turn.
        fleet.ReinitActionPoints();
        // A damaged fleet is repaired to its maximum PV once, and a second run finds nothing to
        // repair.
        fleet.CurrentPV = 1;
        Assert.True(Solves(ai, AISolver.AISolvable.Repair));
        Assert.Equal(fleet.GetMaxPv(), fleet.CurrentPV);
        Assert.False(Solves(ai, AISolver.AISolvable.Repair));

        // Upgrade: one affordable module into one empty slot, paid once.
        ShipModule def1 = ScienceManager.Instance.TECH_BANK.GetShipModuleByName("DEF1");
        // With DEF1 learned but no material the upgrade is refused.
        ai.LearnTech(def1);
        Assert.False(Solves(ai, AISolver.AISolvable.Upgrade));
        ai.CurrentMaterial = 100;
        List<ShipModule> before = new List<ShipModule>(fleet.Modules);
        Assert.True(Solves(ai, AISolver.AISolvable.Upgrade));
        // Single fails unless exactly one slot changed, and that slot must have been empty;
        // material drops by that module's cost, so a cost of 20 would leave 80.
        int slot = Enumerable.Range(0, before.Count).Single(i => before[i] != fleet.Modules[i]);
        Assert.Null(before[slot]);
        Assert.Equal(100 - fleet.Modules[slot].GetCost().Cost, ai.CurrentMaterial);

        // Science: only with the science to pay.
        int techs = ai.LearnedTechs.Count;
        // Science is refused at zero science and learns exactly one tech once 100 is available.
        Assert.False(Solves(ai, AISolver.AISolvable.Science));
        ai.CurrentScience = 100;
        Assert.True(Solves(ai, AISolver.AISolvable.Science));
        Assert.Equal(techs + 1, ai.LearnedTechs.Count);

        // Expand: a pop on an owned planet first.
        ai.CurrentHappiness = 100;
        // The new pop goes to the home world, which the AI already owns.
        int pop = home.DynamicData.CurrentPopulation;
        Assert.True(Solves(ai, AISolver.AISolvable.Expand));
        Assert.Equal(pop + 1, home.DynamicData.CurrentPopulation);

        // Construct: a construction stands once on a planet.
        ai.CurrentMaterial = 100;
        // Construct repeats until it refuses; guard counts the successes, and the range 1 to 49
        // means it acted at least once and stopped before 50.
        int guard = 0;
        while (Solves(ai, AISolver.AISolvable.Construct) && guard++ < 50) { }
        Assert.InRange(guard, 1, 49);
        Assert.All(ai.OwnedPlanets.Where(p => p.DynamicData.Constructions != null), p => Assert.Equal(p.DynamicData.Constructions.Distinct().Count(), p.DynamicData.Constructions.Count));

        // Fight: a fleet in orbit is attacked once at war; a bomber over a planet at peace is no choice.
        fleet.ReinitActionPoints();
        // A bandit fleet in orbit of the AI home draws no attack at peace, one attack after war is
        // declared, and the attack costs the AI fleet action points.
        Fleet monster = bandits.OwnedFleets[0];
        monster.MoveToPlanet(home, true);
        Assert.False(Solves(ai, AISolver.AISolvable.Fight));
        ai.GetRelationshipWith(bandits).relationship = PlayerRelationship.Relationship.War;
        Assert.True(Solves(ai, AISolver.AISolvable.Fight));
        Assert.True(fleet.ActionPoints < fleet.GetMaxActionPoints());
        // The monster may have been destroyed in the fight, so it is removed only if it still
        // exists.
        if (monster) home.LeavePlanet(monster);
        // A bomb-equipped fleet over the human home, with the human fleets gone, can attack the
        // planet, yet Fight makes no choice there.
        fleet.EquipModule(0, ScienceManager.Instance.TECH_BANK.GetShipModuleByName("BOMB"), true);
        fleet.ReinitActionPoints();
        human.OwnedFleets.ForEach(f => f.CurrentPlanet.LeavePlanet(f));
        fleet.MoveToPlanet(human.OwnedPlanets[0], true);
        Assert.True(fleet.CanAttackOrbitingPlanet());
        Assert.False(Solves(ai, AISolver.AISolvable.Fight));

        // Move: with action points only.
        fleet.ReinitActionPoints();
        // After a refill Move relocates a fleet, and with every fleet at zero action points it is
        // refused.
        Planet from = fleet.CurrentPlanet;
        Assert.True(Solves(ai, AISolver.AISolvable.Move));
        Assert.NotSame(from, fleet.CurrentPlanet);
        ai.OwnedFleets.ForEach(f => f.ActionPoints = 0);
        Assert.False(Solves(ai, AISolver.AISolvable.Move));

        // ConstructFleet: anywhere when the profile allows it, for its cost, under the fleet cap.
        ai.LearnTech(ScienceManager.Instance.GetTechByName("FLEETMAX1"));
        // Material is exactly the fleet cost: the plain profile refuses, while
        // CanConstructAnywhere builds one fleet and leaves material at 0.
        int fleets = ai.OwnedFleets.Count;
        ai.CurrentMaterial = GAMEPLAY_VARIABLES.COST_TO_CREATE_FLEET.Cost;
        Assert.False(Solves(ai, AISolver.AISolvable.ConstructFleet));
        Assert.True(Solves(ai, AISolver.AISolvable.ConstructFleet, AISolver.AIModifier.CanConstructAnywhere));
        Assert.Equal(fleets + 1, ai.OwnedFleets.Count);
        Assert.Equal(0, ai.CurrentMaterial);
    }
}
