/*
 * Plays games headlessly through TestGame, Host and Engine, then checks how score, stars,
 * achievements, best scores, player rank and save files change across scenes. Several tests boot a
 * save folder, start an Empire-versus-Pirates game, and then press buttons, broadcast application
 * events or call managers directly. The Planets and Players helpers flatten live game state into
 * sorted text, so a game can be compared before saving and after continuing. Much of the state
 * under test is static or persisted, so tests put back flags they change, such as the platform and
 * the tutorial flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CloudOnce;
using CloudOnce.QuickStart;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ProgressionTests
{
    /// <summary>
    /// Invokes the button's onClick handlers directly, without simulating input. If no object sits
    /// at that path, GameObject.Find returns null and the call throws.
    /// </summary>
    static void Touch(string path) { GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); }

    /// <summary>A new process: signed out, no achievement unlocked yet.</summary>
    static void SignedOut()
    {
        Cloud.SignOut();
        // Resets every achievement so the unlock assertions start from a known state.
        foreach (var achievement in Achievements.All) achievement.Reset();
    }

    /// <summary>
    /// Sorts the ids before joining them, so two lists holding the same planets in different orders
    /// give the same text.
    /// </summary>
    static string Ids(IEnumerable<Planet> planets) { return string.Join(",", planets.Select(p => p.DynamicData.PlanetId).OrderBy(i => i)); }

    /// <summary>
    /// Builds one line per planet, ordered by id, covering ownership, population, incomes,
    /// constructions, wormhole, links and position. A null construction list prints the same as an
    /// empty one.
    /// </summary>
    static string Planets()
    {
        return string.Join("\n", Object.FindObjectsOfType<Planet>().OrderBy(p => p.DynamicData.PlanetId).Select(p => string.Join(" ",
            p.DynamicData.PlanetId, p.DynamicData.PlanetName, p.Info.name, p.Owner == null ? "-" : p.Owner.playerInfo.PlayerName,
            p.DynamicData.CurrentPopulation, string.Join(",", p.DynamicData.IncomesChosen), string.Join(",", (p.DynamicData.Constructions ?? new List<Construction>()).Select(c => c.name)),
            p.DynamicData.HasWormhole, Ids(p.ConnectedPlanets), p.transform.localPosition)));
    }

    /// <summary>
    /// Builds one line per player, in PlayerManager order. Where(f =&gt; f) uses Unity's bool
    /// conversion to drop destroyed fleets. Empty module slots print as "_", so slot positions take
    /// part in the comparison.
    /// </summary>
    static string Players()
    {
        return string.Join("\n", PlayerManager.Instance.players.Select(p => string.Join(" ",
            p.GetType().Name, p.playerInfo.PlayerName, p.playerInfo.ChosenRace.name, p.CurrentMaterial, p.CurrentScience, p.CurrentHappiness, p.CurrentScore,
            Ids(p.OwnedPlanets), Ids(p.ExploredPlanets), Ids(p.ScannedPlanets), string.Join(",", p.LearnedTechs.Select(t => t.name).OrderBy(n => n)),
            string.Join(",", p.Diplomacy.Select(d => d.playerName + d.relationship)),
            string.Join(";", p.OwnedFleets.Where(f => f).Select(f => f.CurrentPlanet.DynamicData.PlanetId + "/" + f.Info.name + "/" + f.CurrentPV + "/" + f.ActionPoints + "/"
                + string.Join(",", f.Modules.Select(m => m == null ? "_" : m.name))).OrderBy(s => s)))));
    }

    [Fact]
    public void ScoreAndAchievements()
    {
        TestGame.Boot(2);
        SignedOut();
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        // Starting the game signs in, even though SignedOut ran just before.
        Assert.True(Cloud.IsSignedIn);
        Assert.Null(GameObject.Find("GooglePlayAchievements"));
        ObjectiveManager objectives = ObjectiveManager.Instance;
        Player human = pm.ActivePlayer;
        int[] thresholds = GAMEPLAY_VARIABLES.GET_STAR_SCORES(pm.MaxTurnCount);
        // The first star slot sits at thresholds[0] / thresholds[2] of the 346-unit bar. With
        // thresholds 125/250/500 that is 125 * 346 / 500 = 86.5.
        Assert.Equal(thresholds[0] * 346f / thresholds[2], objectives.StarSlots[0].GetComponent<RectTransform>().anchoredPosition.x, 2);
        Assert.Equal(346f, objectives.Stars[2].GetComponent<RectTransform>().anchoredPosition.x, 2);

        Assert.Equal("0", objectives.scoreText.text);
        Assert.Equal(0, objectives.scoreFillImage.fillAmount);
        int start = human.CurrentScore;
        // Colonizing is worth 20 points. It shows a floating "+20" and fills the bar by score over
        // the top threshold.
        objectives.OnPlanetColonized(human, human.OwnedPlanets[0]);
        Assert.Equal(start + 20, human.CurrentScore);
        Assert.Equal((start + 20).ToString(), objectives.scoreText.text);
        Assert.Contains(Object.FindObjectsOfType<TextMeshPro>(), t => t.text == "+20");
        Assert.Equal((start + 20) / (float)thresholds[2], objectives.scoreFillImage.fillAmount, 4);
        Assert.False(Achievements.Empire.IsUnlocked);

        while (human.CurrentScore < thresholds[2]) objectives.OnShipDestroyed(human, Vector3.zero);
        Assert.All(objectives.Stars, s => Assert.Equal(objectives.unlockedStar, s.GetComponent<Image>().sprite));
        // One star sound plays per star reached, three in all.
        Assert.Equal(3, Object.FindObjectsOfType<AudioSource>().Count(a => a.clip == objectives.OnStarSound.Sound));
        Assert.True(Achievements.Empire.IsUnlocked && Achievements.Empire.IsRevealed);
        Assert.True(Achievements.LONGPLAY.IsUnlocked && Achievements.LONGPLAY.IsRevealed);
        // Only the human's faction and the current length modifier unlock. The AI's faction and
        // the other length do not.
        Assert.False(Achievements.Pirates.IsUnlocked || Achievements.SHORT.IsUnlocked);
    }

    [Fact]
    public void ResultsAndProgression()
    {
        TestGame.Boot(4);
        MetagameManager.SetStarsForFaction("Empire", 1);
        MetagameManager.SetPlayerRank(4);
        ES3.Save("EmpireBEST", 900);
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        // Setting the turn one short of the maximum makes the single End Turn press finish the
        // game.
        pm.ActivePlayer.CurrentScore = 500;
        pm.TurnCount = pm.MaxTurnCount - 1;
        Engine.Broadcast("OnApplicationFocus", false);
        TestGame.Press("HUD/EndTurn");
        Assert.True(Host.RunUntil(() => Host.SceneName == "WinScreen", 5000));
        Engine.Step();

        // The range allows for points added while the last turn resolves.
        int score = PlayerManager.RecordedPlayers[0].CurrentScore;
        Assert.InRange(score, 500, 800); // two stars over LONGPLAY's 25 turns: +1 rank beyond Empire's one star
        Assert.Equal(5, MetagameManager.GetPlayerRank());
        Assert.Equal(2, MetagameManager.GetStarsForFaction("Empire"));
        Assert.Equal(new[] { "StarOn", "StarOn", "StarOff" }, Object.FindObjectOfType<GameResultsRecorder>().stars.Select(s => s.GetComponent<Image>().sprite.name));

        GameResultScoreText scores = Object.FindObjectOfType<GameResultScoreText>();
        // Faction best stays at the saved 900, because the score is at most 800. So only the
        // length and faction-and-length records are new.
        Assert.Equal("UI/SCORE" + score, scores.CurrentScoreText.text);
        Assert.Equal("FACTION_NAME/Empire : 900", scores.FactionBestText.text);
        Assert.Equal("MOD_NAME/LONGPLAY : " + score, scores.LengthBestText.text);
        Assert.Equal("FACTION_NAME/Empire & MOD_NAME/LONGPLAY : " + score, scores.FactionLengthBestText.text);
        Assert.Equal(new[] { false, true, true }, new[] { scores.FactionBestNew, scores.LengthBestNew, scores.FactionLengthBestNew }.Select(g => g.activeSelf));
        Assert.Equal(new[] { 900, score, score }, new[] { "EmpireBEST", "LONGPLAYBEST", "EmpireLONGPLAYBEST" }.Select(k => ES3.Load<int>(k)));

        // The winner banner takes the winning race's first color.
        Assert.Equal(Assets.Find<Race>("Empire").ColorA, GameObject.Find("Results/WinnerBanner").GetComponent<Image>().color);

        UnlocksJauge unlocks = Object.FindObjectOfType<UnlocksJauge>();
        List<Transform> panels = unlocks.pan.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
        Assert.Equal(17, panels.Count);
        Assert.Equal("UI/FACTION FACTION_NAME/Nerds", panels[1].Find("Text").GetComponent<Text>().text);
        Assert.Equal("UI/MODIFIER MOD_NAME/LONGPLAY", panels[2].Find("Text").GetComponent<Text>().text);
        Assert.False(panels[0].GetComponent<Image>().enabled);
        // The gauge animates up to the new rank, 5. Thirty more steps check that it stops there
        // instead of overshooting.
        Assert.True(Host.RunUntil(() => unlocks.Jauge.value >= 5, 300));
        Engine.Step(30);
        Assert.InRange(unlocks.Jauge.value, 5f, 5.1f);

        // The won game, saved on losing focus, is no longer offered.
        TestGame.Press("Results/MainMenu");
        Assert.True(Host.RunUntil(() => Host.SceneName == "MainMenu", 100));
        Engine.Step();
        Assert.Null(GameObject.Find("Progression/ContinueGame"));
        Assert.Equal("UI/PLAYERRANK5", GameObject.Find("Progression/PlayerRank").GetComponent<Text>().text);
        // Rank 5 gives science level 2.
        Assert.Equal("UI/SCIENCELEVEL 2", GameObject.Find("Progression/ScienceRank").GetComponent<Text>().text);
        Assert.NotNull(GameObject.Find("Progression/UnlockedAtRank1"));
        // Resetting the rank opens CustomGame and deletes the save file. Back on the menu, rank
        // shows 0 and the rank-gated items are gone.
        Touch("Progression/ResetRank");
        Assert.Equal("CustomGame", Host.SceneName);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "SaveFile.es3")));
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Assert.Null(GameObject.Find("Progression/UnlockedAtRank1"));
        Assert.Null(GameObject.Find("Progression/ResetRank"));
        Assert.Equal("UI/PLAYERRANK0", GameObject.Find("Progression/PlayerRank").GetComponent<Text>().text);
    }

    [Fact]
    public void SaveAndContinue()
    {
        string folder = TestGame.Boot(3);
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        // Ends two turns, each time waiting until control returns to the human, so the save holds
        // a game with AI moves in it.
        for (int i = 0; i < 2; i++)
        {
            TestGame.Press("HUD/EndTurn");
            Assert.True(Host.RunUntil(() => Flow.Instance.HumanTurn, 5000));
        }
        string planets = Planets(), players = Players();
        int turn = pm.TurnCount;
        Touch("SaveAndQuit");
        Assert.True(Host.RunUntil(() => Host.SceneName == "MainMenu", 200));

        // A new process on the same save folder.
        Host.Boot(folder);
        // Clears the static lineup, the planet id counter and the ES2 init flag, so the reload
        // cannot lean on values left in memory.
        GameSetup.PLAYERS_LINEUP = null;
        Planet.CURRENT_PLANET_ID = 0;
        ES2.initialised = false;
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        // Loading the menu re-initialises ES2 with its int handler registered, and no ES2Init
        // object remains afterwards.
        Assert.True(ES2.initialised && ES2TypeManager.types[typeof(int)] is ES2_int);
        Assert.Null(GameObject.Find("ES2Init"));
        // The Continue label shows the stored turn count plus one.
        Assert.Equal("FACTION_NAME/Empire UI/TURN " + (turn + 1), GameObject.Find("Progression/ContinueGame/Info").GetComponent<Text>().text);
        Touch("Progression/ContinueGame");
        Assert.True(Host.RunUntil(() => PlayerManager.Instance != null && PlayerManager.Instance.players.Count > 0, 200));
        Assert.Equal(planets, Planets());
        Assert.Equal(players, Players());
        // The turn count comes back exactly as stored.
        Assert.Equal(turn, PlayerManager.Instance.TurnCount);
        Assert.True(Host.RunUntil(() => Flow.Instance.HumanTurn, 200));
    }

    [Fact]
    public void StarLevelsFollowTheGameLength()
    {
        // Thresholds grow in step with game length: 45 turns gives three times the 15-turn values.
        Assert.Equal(new[] { 125, 250, 500 }, GAMEPLAY_VARIABLES.GET_STAR_SCORES(15));
        Assert.Equal(new[] { 375, 750, 1500 }, GAMEPLAY_VARIABLES.GET_STAR_SCORES(45));
        // Star level counts how many thresholds the score reaches: 124 gives 0, 125 and 249 give
        // 1, 250 gives 2, 500 gives 3.
        Assert.Equal(new[] { 0, 1, 1, 2, 3 }, new[] { 124, 125, 249, 250, 500 }.Select(s => GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(s, 15)));
        // One point short of the 45-turn top threshold still counts only two stars.
        Assert.Equal(2, GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(1499, 45));
    }

    [Fact]
    public void AchievementsNeedSignInAndEarlierStarsShowAsSuch()
    {
        TestGame.Boot(8);
        SignedOut();
        // Empire already has two stars, so those stars show the previously-unlocked sprite.
        MetagameManager.SetStarsForFaction("Empire", 2);
        PlayerManager pm = TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        // Signs out again after Start has signed in, so no achievement may unlock.
        Cloud.SignOut();
        ObjectiveManager objectives = ObjectiveManager.Instance;
        objectives.Score(100, pm.ActivePlayer, Vector3.zero);
        Assert.Equal(new[] { objectives.previouslyUnlockedStar, objectives.previouslyUnlockedStar, objectives.unlockedStar },
            objectives.Stars.Select(s => s.GetComponent<Image>().sprite));
        Assert.False(Achievements.Empire.IsUnlocked || Achievements.LONGPLAY.IsUnlocked);

        // An AI's points count but the HUD shows the human's.
        string shown = objectives.scoreText.text;
        int aiScore = pm.players[1].CurrentScore;
        // A special construction is worth 50 points, here credited to the AI.
        objectives.OnSpecialConstruction(pm.players[1], Vector3.zero);
        Assert.Equal(aiScore + 50, pm.players[1].CurrentScore);
        Assert.Equal(shown, objectives.scoreText.text);

        // Creates the component while the platform reads Android and checks that it stays active.
        // The platform is set back before the assertion so later code sees Linux.
        Application.platform = RuntimePlatform.Android;
        GameObject google = new GameObject("GoogleOnly", typeof(DeactivateOnAwakeIfNotGoogle));
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.True(google.activeSelf);
    }

    [Fact]
    public void RankGrowsOnlyByStarsBeyondTheFactionsBest()
    {
        TestGame.Boot();
        GAMEPLAY_VARIABLES.RECORDED_TURN_COUNT = 30;
        // At 30 turns, 600 earns two Nerds stars and raises the rank to 2. 300 earns fewer stars
        // and 700 earns the same two, so neither records anything new.
        Assert.True(MetagameManager.RecordGameWithFaction("Nerds", 600));
        Assert.False(MetagameManager.RecordGameWithFaction("Nerds", 300));
        Assert.False(MetagameManager.RecordGameWithFaction("Nerds", 700));
        Assert.Equal(2, MetagameManager.GetPlayerRank());
        // A score of 1000 is worth three stars. Pirates adds 3 to reach rank 5, and Nerds adds one
        // star beyond its two to reach rank 6.
        Assert.True(MetagameManager.RecordGameWithFaction("Pirates", 1000));
        Assert.True(MetagameManager.RecordGameWithFaction("Nerds", 1000));
        Assert.Equal(6, MetagameManager.GetPlayerRank());
        Assert.Equal(3, MetagameManager.GetStarsForFaction("Nerds"));
    }

    /// <summary>
    /// Builds a lone recorded human with the given race and score, sets the last length modifier
    /// and a 25-turn count, then loads WinScreen to return its score text.
    /// </summary>
    static GameResultScoreText Win(string race, string length, int score)
    {
        Player player = new GameObject().AddComponent<Player>();
        player.playerInfo = TestGame.Info("Human", race, false);
        player.CurrentScore = score;
        PlayerManager.RecordedPlayers = new List<Player> { player };
        ModifierBank.LAST_LENGTH_MOD = length;
        GAMEPLAY_VARIABLES.RECORDED_TURN_COUNT = 25;
        SceneManager.LoadScene("WinScreen");
        Engine.Step();
        return Object.FindObjectOfType<GameResultScoreText>();
    }

    /// <summary>
    /// Returns the three new-record markers in order: faction, length, then faction with length.
    /// </summary>
    static bool[] News(GameResultScoreText s) { return new[] { s.FactionBestNew.activeSelf, s.LengthBestNew.activeSelf, s.FactionLengthBestNew.activeSelf }; }

    [Fact]
    public void BestScoresAreKeptPerFactionPerLengthAndBoth()
    {
        TestGame.Boot();
        Win("Empire", "LONGPLAY", 500);
        GameResultScoreText scores = Win("Nerds", "LONGPLAY", 400);
        // Nerds has no faction record, so it is new. LONGPLAY keeps Empire's 500, and
        // Nerds-with-LONGPLAY is new.
        Assert.Equal(new[] { true, false, true }, News(scores));
        Assert.Equal("MOD_NAME/LONGPLAY : 500", scores.LengthBestText.text);
        // Matching Empire's 500 does not count as a new faction best.
        Assert.Equal(new[] { false, true, true }, News(Win("Empire", "SHORT", 500)));
        Assert.Equal(new[] { 500, 400, 500, 500, 500, 400, 500 }, new[] { "EmpireBEST", "NerdsBEST", "LONGPLAYBEST", "SHORTBEST",
            "EmpireLONGPLAYBEST", "NerdsLONGPLAYBEST", "EmpireSHORTBEST" }.Select(k => ES3.Load<int>(k)));
    }

    [Fact]
    public void ContinueNeedsTheTouchAndTheSavedFlag()
    {
        TestGame.Boot(5);
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Assert.Null(GameObject.Find("Progression/ContinueGame"));
        // Saves a game at turn 7, so a restored game can be told apart from a new one at turn 0.
        TestGame.Start(TestGame.Lineup("Empire", "Pirates")).TurnCount = 7;
        LoadSaveManager.SAVE_GAME();

        // A game started from the menu without touching Continue is a new one.
        SceneManager.LoadScene("MainMenu");
        Engine.Step();
        Assert.NotNull(GameObject.Find("Progression/ContinueGame"));
        // Continue is offered, but starting without touching it begins at turn 0.
        Assert.Equal(0, TestGame.Start().TurnCount);

        // The game-over screen erases the save: nothing loads even when asked to.
        SceneManager.LoadScene("GameoverScreen");
        Engine.Step();
        Assert.False(LoadSaveManager.IS_SAVED_GAME());
        // Forcing the loaded flag still starts a fresh game, because the save is gone.
        LoadSaveManager.IS_LOADED = true;
        Assert.Equal(0, TestGame.Start().TurnCount);
    }

    [Fact]
    public void SavedOnQuitPauseAndFocusLossButNeverInATutorial()
    {
        TestGame.Boot(6);
        TestGame.Start(TestGame.Lineup("Empire", "Pirates"));
        foreach (Action leave in new Action[] { () => Engine.Broadcast("OnApplicationPause", true), () => Engine.Broadcast("OnApplicationFocus", false), Engine.Quit })
        {
            // Clears the save before each trigger, so each one must save by itself.
            LoadSaveManager.CLEAR_SAVE();
            leave();
            Assert.True(LoadSaveManager.IS_SAVED_GAME());
        }
        LoadSaveManager.CLEAR_SAVE();
        // Resuming, or regaining focus, does not save.
        Engine.Broadcast("OnApplicationPause", false);
        Engine.Broadcast("OnApplicationFocus", true);
        Assert.False(LoadSaveManager.IS_SAVED_GAME());

        TutorialManager.IS_TUTORIAL = true;
        Touch("SaveAndQuit");
        Engine.Quit();
        // Puts the flag back before asserting, so a failure does not leave later tests in tutorial
        // mode.
        TutorialManager.IS_TUTORIAL = false;
        Assert.False(LoadSaveManager.IS_SAVED_GAME());
    }

    [Fact]
    public void FleetDataKeepsEmptySlots()
    {
        TestGame.Boot(7);
        Player human = TestGame.Start(TestGame.Lineup("Empire", "Pirates")).ActivePlayer;
        ShipModule laser = Assets.Find<ShipModule>("LASER");
        Fleet fleet = human.OwnedFleets[0];
        // Null entries are empty module slots between fitted modules.
        fleet.Modules = new List<ShipModule> { null, laser, null };
        LoadSaveManager.SAVE_GAME();
        FleetData data = ES3.Load<List<FleetData>>("FLEETS").Single(d => d.FleetId == fleet.FleetId);
        // Empty slots are stored as empty strings, keeping their positions.
        Assert.Equal(new[] { "", "LASER", "" }, data.Modules);
        // Rebuilding from the data adds a new fleet at the end of the list, with nulls back in the
        // same slots.
        human.CreateFleetWithData(data);
        Assert.Equal(new[] { null, laser, null }, human.OwnedFleets.Last().Modules);
    }
}
