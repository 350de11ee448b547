using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Game scene: the managers, the galaxy roots, the HUD and the FSMs the scripts look up. Other parts of the
/// scene (panels of the jobs) are added by the partial builders beside this file.
/// </summary>
public static partial class GameScene
{
    public static PlayMakerFSM GameManagerFsm, AIFlow, FightFsm;

    public static void Build()
    {
        GameObject camera = Obj("Main Camera", (Transform)null, typeof(Camera), typeof(AudioListener));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(10, 10, -10);
        camera.GetComponent<Camera>().orthographicSize = 10;
        // Bounds over the tutorial's map, as the inspector holds them; a generated map sets its own.
        camera.AddComponent<CameraManager>().Boundaries = new Rect(-4, -7, 14, 12);

        TutorialManager tutorial = Comp<TutorialManager>("TutorialManager", null);
        tutorial.gameObject.AddComponent<PlayMakerFSM>();

        GameObject gm = Obj("GAME MANAGER", (Transform)null);
        GameManagerFsm = gm.AddComponent<PlayMakerFSM>();
        PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value = gm;
        AIFlow = Comp<PlayMakerFSM>("AI FLOW", gm);

        GameObject galaxy = Obj("GALAXY", (Transform)null);
        Obj("CONNECTIONS", (Transform)null);

        ModifierBank modifiers = gm.AddComponent<ModifierBank>();
        modifiers.DefaultMods = Data.Mods("BANDITS", "RESOURCES_NORMAL");
        modifiers.GameMods = Data.Mods("LONGPLAY");

        GameSetup setup = gm.AddComponent<GameSetup>();
        setup.DefaultMap = Prefabs.ProceduralMap;
        setup.DefaultMapParent = galaxy.transform;
        setup.Players = Data.DefaultLineup();

        PlayerManager players = gm.AddComponent<PlayerManager>();
        players.PlayerFlow = GameManagerFsm;
        players.AIFlow = AIFlow;

        gm.AddComponent<ScienceManager>().TECH_BANK = Data.TechBank;
        gm.AddComponent<TechTreeGenerator>();
        RaceBank races = gm.AddComponent<RaceBank>();
        races.RACES = Assets.OfType<Race>().ToArray();
        races.ALLRACES = Assets.OfType<BaseRace>().ToArray();
        PrefabBank prefabs = gm.AddComponent<PrefabBank>();
        prefabs.FLEET = Prefabs.Fleet;
        prefabs.NMI_FLEET = Prefabs.EnemyFleet;
        LoadSaveManager loadSave = gm.AddComponent<LoadSaveManager>();
        loadSave.PlanetPrefab = Prefabs.Planet;
        loadSave.PlanetParent = galaxy.transform;
        gm.AddComponent<ExplorationRewardsManager>().REWARDS = new ExploReward[0];
        IconBank icons = gm.AddComponent<IconBank>();
        icons.Material = Sprite("MaterialIcon");
        icons.Science = Sprite("ScienceIcon");
        icons.Happiness = Sprite("HappinessIcon");
        gm.AddComponent<FXBank>().FXs = new GameObject[0];
        SoundManager sound = gm.AddComponent<SoundManager>();
        sound.SFXMixerGroups = new[] { new AudioMixerGroup { name = "SFX" }, new AudioMixerGroup { name = "UI" } };
        sound.errorSound = Sound("Error");
        FocusManager focus = gm.AddComponent<FocusManager>();
        focus.cam = camera.GetComponent<Camera>();
        focus.postProcess = camera.AddComponent<PostProcessVolume>();
        focus.postProcess.enabled = false;

        GameObject fight = Obj("FIGHT MANAGER", (Transform)null);
        FightFsm = fight.AddComponent<PlayMakerFSM>();
        fight.AddComponent<FightManager>();

        Hud();
        Economy(gm);
        Science(gm);
        Fleets(gm);
        Score(gm);
        FrontEnd(tutorial);
        CameraAndSound(camera);
        Flow.Wire(gm);
    }

    // Parts of the scene added by the builders beside this file, one for each group of jobs.
    static partial void Economy(GameObject gameManager);
    static partial void Science(GameObject gameManager);
    static partial void Fleets(GameObject gameManager);
    static partial void Score(GameObject gameManager);
    static partial void FrontEnd(TutorialManager tutorial);
    static partial void CameraAndSound(GameObject camera);

    /// <summary>The HUD the FSM enables once the game is set up: score, resources, end-turn prompt.</summary>
    static void Hud()
    {
        GameObject hud = Inactive(Obj("HUD", (Transform)null, typeof(Canvas)));
        ObjectiveManager objectives = hud.AddComponent<ObjectiveManager>();
        objectives.scoreText = Text("Score", hud);
        objectives.OnStarSound = Sound("Star");
        GameObject gauge = Obj("Stars", hud);
        objectives.StarSlots = new GameObject[3];
        objectives.StarSlotMasks = new GameObject[3];
        objectives.Stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            objectives.StarSlots[i] = Obj("Slot" + i, gauge, typeof(RectTransform), typeof(Image));
            objectives.StarSlotMasks[i] = Obj("Mask" + i, gauge, typeof(RectTransform), typeof(Image));
            objectives.Stars[i] = Obj("Star" + i, gauge, typeof(RectTransform), typeof(Image));
        }
        objectives.lockedStar = Sprite("StarLocked");
        objectives.unlockedStar = Sprite("StarUnlocked");
        objectives.previouslyUnlockedStar = Sprite("StarPrevious");
        objectives.scoreFillImage = Image("Fill", gauge);
        // No point yet: the editor's text and an empty gauge.
        objectives.scoreText.text = "0";
        objectives.scoreFillImage.fillAmount = 0;
        objectives.scoreFeedback = Engine.Prefab("ScoreFeedback", typeof(TMPro.TextMeshPro));

        Inactive(Obj("EndTurnCall", hud, typeof(EndTurnCall)));
        TurnCount turn = Comp<TurnCount>("TurnCount", hud);
        turn.text = Text("Text", turn.gameObject);
        // The HUD's buttons: the graph ends the turn and opens the screens on their clicks.
        EventButton(Obj("EndTurn", hud, typeof(Image)), "END TURN BUTTON");
        EventButton(Obj("Trade", hud, typeof(Image)), "TRADE BUTTON");
        EventButton(Obj("Diplomacy", hud, typeof(Image)), "DIPLOMACY BUTTON");
        EventButton(Obj("Constructions", hud, typeof(Image)), "CONSTRUCTIONS BUTTON");
        EventButton(Obj("Menu", hud, typeof(Image)), "MENU BUTTON");
        // The HUD's science button: the shortcut outside an income button opens the popup with no tech in focus.
        ScienceShortcut(Obj("Science", hud, typeof(Image)));
        // The banner the graph shows when a human's turn comes.
        GameObject banner = Inactive(Obj("NewTurn", (Transform)null, typeof(Canvas)));
        banner.AddComponent<NewTurnLayout>().txt = Text("Text", banner);

        GameObject resources = Inactive(Obj("Resources", (Transform)null, typeof(Canvas)));
        ResourcesLayout layout = resources.AddComponent<ResourcesLayout>();
        GameObject mat = Obj("MaterialDisplay", resources);
        GameObject sci = Obj("ScienceDisplay", resources);
        layout.HapDisplay = Obj("HappinessDisplay", resources);
        layout.MatText = Text("Mat", mat);
        layout.MatIncomeText = Text("MatIncome", mat);
        layout.SciText = Text("Sci", sci);
        layout.SciIncomeText = Text("SciIncome", sci);
        layout.HapText = Text("Hap", layout.HapDisplay);
        layout.HapIncomeText = Text("HapIncome", layout.HapDisplay);
    }
}
