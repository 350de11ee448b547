/*
 * Drives the menu scenes, the custom game screen and the tutorial through the test host. Each test
 * boots, loads a scene or starts a match, and advances frames with Engine.Step or Host.RunUntil.
 * It presses UI objects by hierarchy path, then checks singletons such as PlayerManager,
 * ModifierBank, RaceSelected and TutorialManager. Menu sets the saved rank before the scene loads,
 * and AwaitGame waits for the Game scene's first active player. Static fields such as
 * GameSetup.CHOSEN_MAP and ModifierBank.CHOSEN_MODS carry choices from one scene to the next, so
 * tests set or read them directly between loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs 1, 2, 20 and 23: custom game, hot-seat line-up, tutorial, menus and transitions.</summary>
public class FrontEndTests
{
    /// <summary>
    /// Returns the first active object of type T in the loaded scenes, or null when there is none,
    /// so tests use it both to fetch a singleton and to assert that something is gone.
    /// </summary>
    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    /// <summary>
    /// Looks a modifier dropdown up by its child name under Canvas; GameObject.Find skips inactive
    /// objects, so the dropdown must be shown for this to find it.
    /// </summary>
    static ModifierDropdown Dropdown(string name) { return GameObject.Find("Canvas/" + name).GetComponent<ModifierDropdown>(); }

    /// <summary>
    /// Reads the labels of the UI Dropdown on the same object in display order, for comparison with
    /// the expected label strings.
    /// </summary>
    static List<string> Options(Component c) { return c.GetComponent<Dropdown>().options.Select(o => o.text).ToList(); }

    /// <summary>Loads a menu scene from a saved rank and plays its first frames (Start).</summary>
    static void Menu(string scene, int rank)
    {
        // The rank is stored after Boot and before LoadScene, so the new scene's scripts see it
        // when they start.
        TestGame.Boot();
        MetagameManager.SetPlayerRank(rank);
        SceneManager.LoadScene(scene);
        // Two steps let the scene load finish and its Start methods run before the test looks at
        // any of its objects.
        Engine.Step(2);
    }

    /// <summary>Plays frames until the Game scene has loaded after a fade and its first turn has begun.</summary>
    static PlayerManager AwaitGame()
    {
        // Polls for up to 400 steps; PlayerManager.Instance is checked before ActivePlayer so the
        // predicate never dereferences null while the scene is still loading.
        Assert.True(Host.RunUntil(() => Host.SceneName == "Game" && PlayerManager.Instance != null && PlayerManager.Instance.ActivePlayer != null, 400));
        return PlayerManager.Instance;
    }

    [Fact]
    public void CustomGameSetup()
    {
        // Rank 2 unlocks more than the rank-0 choices, and the randomize loop below needs that,
        // since at rank 0 the randomize button is not interactable.
        Menu("MainMenu", 2);
        TestGame.Press("Canvas/CustomGameButton");
        Assert.True(Host.RunUntil(() => Host.SceneName == "CustomGame", 100));
        Engine.Step(2);
        // Single fails unless exactly one button carries the Nerds race, and the null check skips
        // buttons without a race.
        RaceButton nerds = Object.FindObjectsOfType<RaceButton>().Single(b => b.race != null && b.race.Name == "Nerds");
        TestGame.Press(nerds.gameObject);
        Assert.Same(nerds.race, RaceSelected.Instance.SelectedRace);
        Assert.Equal("FACTION_NAME/Nerds", RaceSelected.Instance.Title.text);

        // Twenty randomizations collect the chosen races and the Length dropdown indexes; the
        // asserts then require more than one race, all from CandidateFactions, and exactly the
        // indexes 0 and 1.
        HashSet<Race> picked = new HashSet<Race>();
        HashSet<int> lengths = new HashSet<int>();
        for (int i = 0; i < 20; i++)
        {
            TestGame.Press("Canvas/Randomize");
            picked.Add(RaceSelected.Instance.SelectedRace);
            lengths.Add(Dropdown("Length").GetComponent<Dropdown>().value);
        }
        Assert.True(picked.Count > 1 && picked.All(RaceSelector.Instance.CandidateFactions.Contains));
        Assert.Equal(new HashSet<int> { 0, 1 }, lengths);

        // Nerds is picked again because the randomize loop replaced the selection.
        TestGame.Press(nerds.gameObject);
        // Setting Dropdown.value fires its onValueChanged listeners, so the modifier and map
        // scripts react without a click; map index 1 is expected to select the tutorial map.
        Dropdown("Length").GetComponent<Dropdown>().value = 1;
        Find<MapDropdown>().GetComponent<Dropdown>().value = 1;
        Assert.Same(GameScene.TutorialMap, GameSetup.CHOSEN_MAP);
        TestGame.Press("Canvas/Play");

        // The human is players[0], and the opponents follow it.
        PlayerManager pm = AwaitGame();
        Player human = pm.players[0];
        Assert.True(human.IsUserPlayer());
        Assert.Equal("Nerds", human.playerInfo.ChosenRace.Name);
        // The chosen length, resource and galaxy options come first in that order, and the default
        // BANDITS is appended; Length index 1 is LONGPLAY, which is expected to set 25 turns.
        Assert.Equal(new[] { "LONGPLAY", "RESOURCES_NORMAL", "STANDARD", "BANDITS" }, ModifierBank.Instance.GameMods.Select(m => m.Name));
        Assert.Equal(25, pm.MaxTurnCount);
        Assert.Equal("Bandits", pm.players[1].playerInfo.PlayerName);
        // The tutorial map chosen above yields four planets, the same count the Tutorial test
        // finds.
        Assert.Equal(4, Object.FindObjectsOfType<Planet>().Length);

        // A second visit plays the map it shows; the second game starts unscored, as the first.
        SceneManager.LoadScene("CustomGame");
        // The new visit is expected to reset CHOSEN_MAP to the procedural map, the one its
        // dropdown shows, so the tutorial map from the first game is not kept.
        Engine.Step(2);
        Assert.Same(Prefabs.ProceduralMap, GameSetup.CHOSEN_MAP);
        // EndCustom is called directly instead of pressing Play, and AwaitGame waits for the
        // second game scene.
        Find<EndCustomGameButton>().EndCustom();
        Assert.All(AwaitGame().players, p => Assert.Equal(0, p.CurrentScore));
    }

    [Fact]
    public void HotSeatLineupScreen()
    {
        // Rank 0 on the CustomGame scene gives the default hot-seat line-up of three blocks.
        Menu("CustomGame", 0);
        // The blocks come back in hierarchy order under Vertical, which the index-aligned arrays
        // below rely on.
        PlayerInfoBlock[] blocks = GameObject.Find("Vertical").GetComponentsInChildren<PlayerInfoBlock>();
        Assert.Equal(new[] { "Player 0", "Player 1", "Player 2" }, blocks.Select(b => b.Title.text));
        Assert.Equal(new[] { "NomRandom0", "NomRandom1", "NomRandom2" }, blocks.Select(b => b.PlayerName.text));
        // The first block has AI index 0 and the other two have 1, while the race indexes run 0,
        // 1, 2.
        Assert.Equal(new[] { 0, 1, 1 }, blocks.Select(b => b.AIDP.value));
        Assert.Equal(new[] { 0, 1, 2 }, blocks.Select(b => b.RaceDP.value));
        // Every race dropdown lists all races in RaceBank order, whatever the rank.
        foreach (PlayerInfoBlock b in blocks) Assert.Equal(RaceBank.Instance.RACES.Select(r => r.Name), Options(b.RaceDP));

        Dropdown count = GameObject.Find("Canvas/HotSeat/PlayerCount").GetComponent<Dropdown>();
        // The count dropdown's index is the player count minus one, so index 2 stands for the
        // three blocks found above.
        Assert.Equal(2, count.value);
        foreach (int players in new[] { 2, 4 })
        {
            // One step lets the listener rebuild the blocks; the loop first shrinks from three to
            // two blocks, then grows to four.
            count.value = players - 1;
            Engine.Step();
            Assert.Equal(players, GameObject.Find("Vertical").GetComponentsInChildren<PlayerInfoBlock>().Length);
        }
    }

    [Fact]
    public void Tutorial()
    {
        // The static fields below are set after the menu has loaded, so the tutorial button has to
        // replace them.
        Menu("MainMenu", 0);
        // What a custom game played before leaves.
        GameSetup.PLAYERS_LINEUP = TestGame.Lineup("Pirates", "Nerds");
        GameSetup.CHOSEN_MAP = Prefabs.ProceduralMap;
        ModifierBank.CHOSEN_MODS = Data.Mods("SHORT", "MINERAL");
        // The asserts below find the tutorial's own names, race, modifiers and four planets, none
        // of the line-up, map or mods just set.
        TestGame.Press("Canvas/TutorialButton");
        PlayerManager pm = AwaitGame();
        TutorialManager tutorial = TutorialManager.Instance;
        Player player = pm.ActivePlayer;

        Assert.Equal(new[] { "Tutorial Player", "Bandits" }, pm.players.Select(p => p.playerInfo.PlayerName));
        Assert.Same(tutorial.race, player.playerInfo.ChosenRace);
        // Same-reference checks: the bank and the tech tree hold the tutorial's own list objects,
        // and DefaultMods is emptied, so no defaults are merged into the tutorial modifiers.
        Assert.Same(tutorial.Modifiers, ModifierBank.Instance.GameMods);
        Assert.Empty(ModifierBank.Instance.DefaultMods);
        Assert.Same(tutorial.TutoTechTree, TechTreeGenerator.Instance.LinkedTechs);
        Assert.Equal(4, Object.FindObjectsOfType<Planet>().Length);
        // Linked in a chain: the fleet reaches the next world, the guarded last one holds the monsters.
        Assert.Same(player.OwnedPlanets[0].ConnectedPlanets.Single(), player.OwnedFleets[0].GetAccessiblePlanets().Single());
        // The Bandits, players[1], start with fleets even though the tutorial is scripted.
        Assert.NotEmpty(pm.players[1].OwnedFleets);

        Planet home = player.OwnedPlanets[0], colony = home.ConnectedPlanets.Single();
        Fleet fleet = player.OwnedFleets[0];
        Transform cam = Camera.main.transform;
        // mat and sci are filled inside the step lambdas, so the gains can be checked after each
        // step has ended.
        int mat = 0, sci = 0;

        // The graph's steps, each one's circle and the camera on the object to touch until its event.
        TutorialStep(home, () =>
        {
            // The arrows pan the camera past every world of the map, both ways.
            foreach (int dir in new[] { -1, 1 })
            {
                // Ninety frames with both axes held at dir move the camera diagonally. The assert
                // then puts the camera beyond every planet on both axes; for dir = -1 that means
                // cam.x <= planet.x and cam.y <= planet.y.
                for (int i = 0; i < 90; i++)
                {
                    Input.Axes["Horizontal"] = Input.Axes["Vertical"] = dir;
                    Engine.Step();
                }
                Assert.All(Object.FindObjectsOfType<Planet>(), p => Assert.True(dir * (cam.position.x - p.transform.position.x) >= 0 && dir * (cam.position.y - p.transform.position.y) >= 0));
            }
            // Touching the home world opens its planet panel, and the income button press is the
            // touch that ends this step.
            TestGame.Touch(home.transform.position);
            TestGame.Press("ECONOMY UI/PlanetPanel/Incomes/PopLevel1/Income0");
        });
        TutorialStep(colony, () =>
        {
            // The fleet explores the neighbour first.
            TutorialMove(fleet, colony);
            // mat is read just before the press that ends the step, so the check after the step
            // measures only what the step's ending gives.
            TestGame.Touch(colony.transform.position);
            mat = player.CurrentMaterial;
            TestGame.Press("ECONOMY UI/PlanetPanel/Incomes/PopLevel0/Income0");
        });
        // The next step's helpers: 8 material given, the shipyard built on the home world for 4.
        Assert.Equal(mat + 4, player.CurrentMaterial);
        // The shipyard given by the tutorial stands on the home world, so the next step can build
        // a fleet there.
        Assert.True(home.HasConstructedThis(tutorial.ShipyardToGivePlayer));
        TutorialStep(home, () =>
        {
            TestGame.Touch(home.transform.position);
            // The NEW_FLEET button on the home world's shipyard panel ends this step.
            TestGame.Press("ECONOMY UI/PlanetPanel/Shipyard/NEW_FLEET");
        });
        TutorialStep(fleet, () =>
        {
            TestGame.Touch(fleet.transform.position);
            // Two steps let the upgrade screen open. The drag runs from the first draggable module
            // to the third ship slot, so slot 2 is checked afterwards.
            TestGame.Press(Find<FleetInterface>().UpgradeButton);
            Engine.Step(2);
            UpgradeManager screen = Find<UpgradeManager>();
            TestGame.Touch(screen.GetComponentInChildren<ModuleToDrag>().transform.position, screen.GetComponentsInChildren<ShipSlotButton>()[2].transform.position);
        });
        // Two fleets, the starting one and the one built in the shipyard step, and each must carry
        // the given bomb tech in slot 2.
        Assert.Equal(2, player.OwnedFleets.Count);
        Assert.All(player.OwnedFleets, f => Assert.Same(tutorial.BombTechToGivePlayer, f.Modules[2]));
        // The bandits come to the waypoint while the turn passes.
        TutorialStep(pm.players[1].OwnedFleets[0], () =>
        {
            // RunUntil waits up to 400 steps through the Bandits' turn until the human plays
            // again, and sci is sampled before the move that ends the step.
            TestGame.Press("HUD/EndTurn");
            Assert.True(Host.RunUntil(() => Flow.Instance.HumanTurn, 400));
            sci = player.CurrentScience;
            TutorialMove(fleet, colony.ConnectedPlanets.Last());
        });
        // The step ending after the move to the colony's last neighbour is expected to add exactly
        // 3 science.
        Assert.Equal(sci + 3, player.CurrentScience);
        TutorialStep(home, () =>
        {
            TestGame.Touch(home.transform.position);
            // The TechNeeded button opens the science screen; one step later its buttons exist,
            // and Single picks the only one for FARMING.
            TestGame.Press("ECONOMY UI/PlanetPanel/Incomes/PopLevel3/Income0/TechNeeded");
            Engine.Step();
            TestGame.Press(Object.FindObjectsOfType<WorldScienceButton>().Single(b => b.tech.tech.Name == "FARMING").buyButton.gameObject);
        });
        Assert.True(player.HasTech("FARMING"));

        // Turns are not counted and nothing is saved.
        Assert.Equal(0, pm.TurnCount);
        // SAVE_GAME is called directly, and the GAME_SAVED key must stay absent from ES3 storage.
        LoadSaveManager.SAVE_GAME();
        Assert.False(ES3.KeyExists("GAME_SAVED"));
    }

    /// <summary>A tutorial step under way: its circle and the camera on the object to touch; the touches end it, its circle removed.</summary>
    static void TutorialStep(Component target, System.Action touches)
    {
        // Sixty steps let the tutorial reach the step and move the camera. Vector2.Distance drops
        // z, so only the camera's x and y must lie within 0.5 of the target.
        Engine.Step(60);
        Assert.True(target.transform.Find("particles(Clone)").gameObject.activeSelf);
        Assert.True(Vector2.Distance(Camera.main.transform.position, target.transform.position) < 0.5f);
        touches();
        Engine.Step();
        // Transform.Find also finds inactive children, so a null result means the circle was
        // removed, not just hidden.
        Assert.Null(target.transform.Find("particles(Clone)"));
    }

    /// <summary>
    /// The fleet is touched first so its interface is active, because Find only sees active
    /// objects; Move is pressed next, and the destination touch comes last.
    /// </summary>
    static void TutorialMove(Fleet fleet, Planet to)
    {
        TestGame.Touch(fleet.transform.position);
        TestGame.Press(Find<FleetInterface>().MoveButton);
        TestGame.Touch(to.transform.position);
    }

    [Fact]
    public void MenusAndTransitions()
    {
        TestGame.Boot();
        // Starting a match directly skips the menus, so the target frame rate and the FPS label
        // are read in the Game scene.
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        Assert.Equal(60, Application.targetFrameRate);
        Engine.Step();
        // The FPS label must parse as 30 to three decimal places one step after start, while the
        // target frame rate is 60.
        Assert.Equal(30, float.Parse(GameObject.Find("FPS").GetComponent<Text>().text), 3);
        // The score is set before the menu opens, so the pause screen shows it, and one step lets
        // ModsUsedText and ScoreText fill in.
        pm.ActivePlayer.CurrentScore = 42;
        TestGame.Press("HUD/Menu");
        GameObject pause = GameObject.Find("PauseMenu");
        Engine.Step();
        // Each mod is keyed as MOD_NAME/ and followed by "; ", the last one too.
        Assert.Equal("Modifiers: MOD_NAME/LONGPLAY; MOD_NAME/BANDITS; MOD_NAME/RESOURCES_NORMAL; ", Find<ModsUsedText>().text.text);
        Assert.Equal("42", Find<ScoreText>().text.text);
        Assert.Equal("v" + Application.version, pause.transform.Find("Version").GetComponent<Text>().text);

        // The scene changes only once the fade has covered the screen; the fade then clears itself.
        TestGame.Press("PauseMenu/Quit");
        // Five steps after Quit the scene is still Game, because the load waits for the fade to
        // cover the screen.
        Engine.Step(5);
        Assert.Equal("Game", Host.SceneName);
        Assert.True(Host.RunUntil(() => Host.SceneName == "MainMenu", 60));
        // On reaching MainMenu the fade is still running and its FadeToWhite object has outlived
        // the scene change.
        Assert.True(FadeToWhite.IS_FADING);
        Assert.NotNull(Find<FadeToWhite>());
        Assert.True(Host.RunUntil(() => !FadeToWhite.IS_FADING, 60));
        // One more step is allowed after IS_FADING clears before the fade object must be gone.
        Engine.Step();
        Assert.Null(Find<FadeToWhite>());

        // GameObject.Find ignores inactive objects, so the hidden EditorTools child is reached
        // through Transform.Find under Canvas.
        Assert.False(GameObject.Find("Canvas").transform.Find("EditorTools").gameObject.activeSelf);
        Assert.Null(Find<FadeFrom>());
        Assert.Null(GameObject.Find("Canvas/Options"));

        // Tab walks the menu's buttons downward, then wraps to the first.
        EventSystem events = EventSystem.current;
        // Tab is injected once per frame; the fourth press wraps from OptionsButton back to
        // CustomGameButton, so these three buttons form the cycle.
        List<string> selected = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            Input.Pressed.Add(KeyCode.Tab);
            Engine.Step();
            selected.Add(events.currentSelectedGameObject.name);
        }
        Assert.Equal(new[] { "CustomGameButton", "TutorialButton", "OptionsButton", "CustomGameButton" }, selected);

        // The options open on their button; the custom game screen's Back leads back here.
        TestGame.Press("Canvas/OptionsButton");
        // One step lets the options panel open before its sliders are looked up by path.
        Engine.Step();
        foreach ((string slider, float value) in new[] { ("MusicSlider", 0.25f), ("SFXSlider", 0.5f), ("PanSpeedSlider", 3f) })
            GameObject.Find("Canvas/Options/" + slider).GetComponent<Slider>().value = value;
        TestGame.Press("Canvas/Options/Close");
        Assert.Null(GameObject.Find("Canvas/Options"));
        // Setting Slider.value fires its listeners, so the values reach SoundManager and ES3.
        // PAN_SPEED is read with a default of 6, so a 3 shows the slider stored it.
        Assert.Equal((0.25f, 0.5f, 3f), (SoundManager.MusicVolume, SoundManager.SFXVolume, ES3.Load("PAN_SPEED", 6f)));
        TestGame.Press("Canvas/CustomGameButton");
        Assert.True(Host.RunUntil(() => Host.SceneName == "CustomGame", 100));
        Engine.Step(2);
        TestGame.Press("Canvas/Back");
        // Back on the custom game screen returns to MainMenu within 100 steps.
        Assert.True(Host.RunUntil(() => Host.SceneName == "MainMenu", 100));
    }

    [Fact]
    public void RacesAndModifiersOfferedFromTheSavedRank()
    {
        // At rank 0 three factions are candidates, and of the nine race buttons only those
        // unlocked at rank 0 are interactable.
        Menu("CustomGame", 0);
        Assert.Equal(new[] { "Empire", "Farmers", "Pirates" }, RaceSelector.Instance.CandidateFactions.Select(r => r.Name));
        RaceButton[] buttons = Object.FindObjectsOfType<RaceButton>();
        Assert.Equal(9, buttons.Length);
        Assert.All(buttons, b => Assert.Equal(b.race.UnlockedAtPlayerRank == 0, b.GetComponent<Button>().interactable));
        Assert.Equal(new[] { "MOD_NAME/SHORT" }, Options(Dropdown("Length")));
        // With SHORT as the only length, the randomize button stays disabled.
        Assert.False(Find<RandomizeCusto>().GetComponent<Button>().interactable);

        // Menu reloads the scene at rank 9, so every dropdown is looked up again.
        Menu("CustomGame", 9);
        ModifierDropdown length = Dropdown("Length");
        Assert.Equal(new[] { "MOD_NAME/SHORT", "MOD_NAME/LONGPLAY", "MOD_NAME/LONGERPLAY" }, Options(length));
        // The last unlocked option is the default; the index reads straight into the rank-sorted list.
        Assert.Equal("LONGERPLAY", length.GetChosenOption().Name);
        // Index 1 is LONGPLAY, the second label, so the dropdown index maps straight onto the
        // list.
        length.GetComponent<Dropdown>().value = 1;
        Assert.Equal("LONGPLAY", length.GetChosenOption().Name);
        Assert.Equal(new[] { "MOD_NAME/STANDARD", "MOD_NAME/ORGANIC", "MOD_NAME/MINERAL" }, Options(Dropdown("Galaxy")));
        Assert.True(Find<RandomizeCusto>().GetComponent<Button>().interactable);
    }

    [Fact]
    public void DropdownWithNothingUnlockedIsLeftOut()
    {
        Menu("CustomGame", 0);
        // A dropdown added at runtime offers only RESOURCES_RICH, which nothing at rank 0 unlocks;
        // one step lets it start.
        ModifierDropdown rich = new GameObject("Rich", typeof(Dropdown)).AddComponent<ModifierDropdown>();
        rich.Modifiers = Data.Mods("RESOURCES_RICH");
        Engine.Step();
        Assert.Null(rich.GetChosenOption());
        // EndCustom collects the dropdown choices; the added one contributes nothing, and the
        // names are sorted because their collection order is not asserted.
        Find<EndCustomGameButton>().EndCustom();
        Assert.Equal(new[] { "RESOURCES_NORMAL", "SHORT", "STANDARD" }, ModifierBank.CHOSEN_MODS.Select(m => m.Name).OrderBy(n => n));
    }

    [Fact]
    public void ModifierBankMergesDefaultsIntoChosenMods()
    {
        TestGame.Boot();
        ModifierBank.CHOSEN_MODS = Data.Mods("LONGEST", "RESOURCES_NORMAL");
        ModifierBank bank = null;
        // The bank is created and its lists are set inside one Engine.Batch, and the merge is
        // checked once the batch has run.
        Engine.Batch(() =>
        {
            bank = new GameObject("Bank").AddComponent<ModifierBank>();
            bank.DefaultMods = Data.Mods("BANDITS", "RESOURCES_NORMAL");
            bank.GameMods = Data.Mods("SHORT");
        });
        // GameMods becomes the CHOSEN_MODS list itself, and the inline SHORT is dropped.
        Assert.Same(ModifierBank.CHOSEN_MODS, bank.GameMods);
        // Defaults are appended after the chosen mods, and RESOURCES_NORMAL, chosen already, is
        // not added twice.
        Assert.Equal(new[] { "LONGEST", "RESOURCES_NORMAL", "BANDITS" }, bank.GameMods.Select(m => m.Name));
        // With LONGEST chosen, the getters report 45 turns, map size 10, the name LONGEST and a
        // menace threshold of 0.5.
        Assert.Equal((45, 10, "LONGEST", 0.5f), (bank.GetTurnCount(), bank.GetMapSize(), bank.GetLengthModName(), bank.GetMenaceThreshold()));

        bank.GameMods = new List<Modifier>();
        // With no modifiers, each getter falls back to its GAMEPLAY_VARIABLES base, an empty
        // length name or a multiplier of 1.
        Assert.Equal((GAMEPLAY_VARIABLES.BASE_TURNCOUT, GAMEPLAY_VARIABLES.BASE_MAPSIZE, "", 1f), (bank.GetTurnCount(), bank.GetMapSize(), bank.GetLengthModName(), bank.GetNaturalResourcesProbabilityModifier()));
        Assert.Equal((GAMEPLAY_VARIABLES.MENACE_GENERATION_THRESHOLD, GAMEPLAY_VARIABLES.MENACE_GENERATION_MAX, GAMEPLAY_VARIABLES.MENACE_GENERATION_MAX_FLEETS), (bank.GetMenaceThreshold(), bank.GetMenaceMax(), bank.GetMaxFleets()));
    }

    [Fact]
    public void TutorialObjectsStayOutOfOtherGames()
    {
        TestGame.Boot();
        // In a normal game the tutorial object exists but stays inactive, and ManuelEvent sends
        // nothing to its FSM.
        TestGame.Start(TestGame.Lineup("Pirates", "Nerds"));
        TutorialManager tutorial = TutorialManager.Instance;
        Assert.False(tutorial.gameObject.activeSelf);
        tutorial.ManuelEvent("NEXT STEP");
        Assert.Empty(tutorial.GetComponent<PlayMakerFSM>().SentEvents);
        // The AI player is named "AI " plus its race, and Bandits comes last.
        Assert.Equal(new[] { "Human", "AI Nerds", "Bandits" }, PlayerManager.Instance.players.Select(p => p.playerInfo.PlayerName));
        // The tech tree is built for the match rather than taken from the tutorial.
        Assert.NotSame(tutorial.TutoTechTree, TechTreeGenerator.Instance.LinkedTechs);
    }
}
