using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the PlayMaker graphs' part in the turn flow: the Game scene's opening, the AI loop, the fight screen's
/// phases, the human's turn (the answers to the touch and button events) and the end of a turn. Lives in the
/// Game scene, so a scene change stops it.
/// </summary>
public class Flow : MonoBehaviour
{
    /// <summary>Frames allowed for the shots of one fight phase to land.</summary>
    public const int SHOT_FRAMES = 40;
    /// <summary>The longest delay a shooter waits before it fires (Fight_Shooter).</summary>
    const float SHOOTER_DELAY = 0.5f;

    private readonly Queue<Action> next = new Queue<Action>();
    public bool HumanTurn;
    private bool fighting;
    private FadeToWhite[] arrival;

    public static Flow Instance;

    public static void Wire(GameObject gameManager)
    {
        Flow flow = gameManager.AddComponent<Flow>();
        PlayMakerFSM ai = GameScene.AIFlow, game = GameScene.GameManagerFsm;
        ai.On("AI PLAYER TURN", () => flow.Later(Solve));
        // The fight state takes no CHOICE MADE: the fight's end resumes the AI.
        ai.On("CHOICE MADE", () => { if (!flow.fighting) flow.Later(Solve); });
        ai.On("NO MORE CHOICE", () => flow.Later(NewTurn));
        ai.On("START FIGHT", () => flow.StartCoroutine(flow.Fight()));
        game.On("HUMAN PLAYER TURN", flow.BeginHumanTurn);
        flow.WireHumanTurn(game);
    }

    /// <summary>Runs an action on a later frame, as a state's transition does.</summary>
    public void Later(Action action) { next.Enqueue(action); }

    /// <summary>A fade to another scene has begun (not the one that brought this scene in): the game is over.</summary>
    static bool Leaving { get { return FadeToWhite.IS_FADING && FindObjectsOfType<FadeToWhite>().Except(Instance.arrival).Any(); } }

    // The graph does not outrun the end of the game: once it is leaving, no solve and no turn start.
    static void Solve()
    {
        if (!Leaving) PlayerManager.Instance.ActivePlayer.AISolve(GameScene.AIFlow);
    }

    static void NewTurn()
    {
        if (!Leaving) PlayerManager.Instance.NEW_TURN();
    }

    void BeginHumanTurn()
    {
        HumanTurn = true;
        ResourcesLayout layout = Get<ResourcesLayout>();
        if (layout != null) layout.gameObject.SetActive(true);
        // The HUD is shown again for the human whose turn it is: its stars, gauge and turn follow that player.
        Open(Get<ObjectiveManager>().gameObject);
        Open(Get<NewTurnLayout>().gameObject);
        Open(Get<PortraitLayout>().gameObject);
    }

    /// <summary>The human's end of turn (the HUD's end-turn button): panels, prompt and banner hidden.</summary>
    public void EndHumanTurn()
    {
        if (!HumanTurn || fighting) return;
        HumanTurn = false;
        ClosePanels();
        Get<EndTurnCall>().gameObject.SetActive(false);
        Get<NewTurnLayout>().gameObject.SetActive(false);
        NewTurn();
    }

    void Awake()
    {
        Instance = this;
        arrival = FindObjectsOfType<FadeToWhite>();
    }

    IEnumerator Start()
    {
        yield return null;
        GameSetup.Instance.SETUP_GALAXY();
        while (FindObjectsOfType<LinkedDummy>().Length > 0) yield return null;
        GameSetup.Instance.SETUP_GAME();
        Get<ObjectiveManager>().gameObject.SetActive(true);
        yield return null;
        PlayerManager.Instance.NEW_TURN();
    }

    void Update()
    {
        int count = next.Count;
        for (int i = 0; i < count; i++) next.Dequeue()();
    }

    /// <summary>The fight screen: a shot phase while it can shoot, then the results, then the AI goes on.</summary>
    IEnumerator Fight()
    {
        fighting = true;
        FightManager fight = FightManager.Instance;
        while (fight.CanShoot())
        {
            fight.SHOOT();
            // The phase's wait state: the shooters' delays, then the shots in flight.
            yield return new WaitForSeconds(SHOOTER_DELAY);
            for (int i = 0; i < SHOT_FRAMES && FindObjectsOfType<Fight_Projectile>().Length > 0; i++) yield return null;
            yield return null;
        }
        fight.SolveCurrentFight();
        fight.LeaveFight();
        FocusManager.Instance.EndFocus();
        fight.ZoneA.gameObject.SetActive(false);
        fight.ZoneB.gameObject.SetActive(false);
        fighting = false;
        if (!PlayerManager.Instance.ActivePlayer.IsUserPlayer()) Later(Solve);
        else Open(Get<PortraitLayout>().gameObject);
    }

    // The human's turn: the graph's answers to the events the scripts and the scene's buttons send.

    /// <summary>What the graph does on an event, on a human's turn outside a fight only.</summary>
    void OnHuman(PlayMakerFSM fsm, string eventName, Action action)
    {
        fsm.On(eventName, () => { if (HumanTurn && !fighting) action(); });
    }

    void WireHumanTurn(PlayMakerFSM game)
    {
        OnHuman(game, "END TURN BUTTON", EndHumanTurn);
        OnHuman(game, "TOUCH FLOTTE", () => SelectFleet(Touched<Fleet>()));
        OnHuman(game, "TOUCH PORTRAIT", () => SelectFleet(Touched<Fleet>()));
        OnHuman(game, "MOVE BUTTON", () => { if (CurrentFleet.CanMove()) Mark<ShowAvailablePlanets>(); });
        OnHuman(game, "MOVE FLEET", () => Move(Touched<Planet>()));
        OnHuman(game, "DONE", () => Close<ExplorationPopup>());
        OnHuman(game, "ATTACK BUTTON", () => { if (CurrentFleet.CanAttack()) Mark<ShowAvailableTarget>(); });
        OnHuman(game, "TOUCH OTHER FLEET", () => Attack(Touched<Fleet>()));
        OnHuman(game, "REPAIR BUTTON", Repair);
        OnHuman(game, "UPGRADE BUTTON", () => { if (CurrentFleet.CanUpgrade()) OpenUpgrade(); });
        OnHuman(game, "SLOT BUTTON", ChooseSlot);
        OnHuman(game, "SHIP UPGRADE CHOSEN", OpenUpgrade);
        OnHuman(game, "SHIP UPGRADE SLOT", () => Open(Get<ShipUpgradeLayout>().gameObject));
        OnHuman(game, "ADD SLOT BUTTON", () => { if (CurrentFleet.CanAddModuleSlot()) { CurrentFleet.AddModuleSlot(); OpenUpgrade(); } });
        OnHuman(game, "TOUCH PLANET", () => TouchPlanet(Touched<Planet>()));
        foreach (string touch in new[] { "TOUCH OWNED PLANET", "TOUCH NEUTRAL PLANET", "TOUCH OCCUPIED PLANET" })
            OnHuman(game, touch, () => TouchPlanet(game.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value.GetComponent<Planet>()));
        OnHuman(game, "CHANGE PLANET", () => ShowPlanet(Touched<Planet>()));
        OnHuman(game, "TOUCH COLONIZE BUTTON", () => ShowPlanet(CurrentPlanet));
        // The planet panel's buttons: the active player colonises CURRENT PLANET or adds a pop there, then the panel is read afresh.
        OnHuman(game, "COLONIZE BUTTON", () => { if (CurrentPlanet.CanColonize(PlayerManager.Instance.ActivePlayer)) CurrentPlanet.Colonize(PlayerManager.Instance.ActivePlayer); ShowPlanet(CurrentPlanet); });
        OnHuman(game, "ADD POP BUTTON", () => { if (CurrentPlanet.Owner == PlayerManager.Instance.ActivePlayer && CurrentPlanet.CanAddPop()) CurrentPlanet.AddPop(); ShowPlanet(CurrentPlanet); });
        OnHuman(game, "CONSTRUCTION CHOSEN", () => { ShowPlanet(CurrentPlanet); Open(Get<PortraitLayout>().gameObject); });
        OnHuman(game, "SCAN BUTTON", () => PlayerManager.Instance.ActivePlayer.ScanThisPlanet(CurrentPlanet));
        OnHuman(game, "TOUCH EMPTINESS", ClosePanels);
        OnHuman(game, "TRADE BUTTON", () => { ClosePanels(); Open(Get<TradeScreenManager>().gameObject); Open(Get<TradeButton>().transform.parent.gameObject); });
        OnHuman(game, "DIPLOMACY BUTTON", () => { ClosePanels(); Open(Get<DiplomacyLayout>().gameObject); });
        OnHuman(game, "CONSTRUCTIONS BUTTON", () => { ClosePanels(); Open(Get<ConstructionInterface>().gameObject); });
        OnHuman(game, "MENU BUTTON", () => { ClosePanels(); Open(Get<ModsUsedText>().transform.parent.gameObject); });
        OnHuman(game, "SCIENCE SCREEN BUTTON", () => { ClosePanels(); Open(Get<ScienceScreenLayout>().gameObject); });
        OnHuman(game, "HOME BUTTON", () => CameraManager.Instance.SetPosOnPlayerHomeWorld(PlayerManager.Instance.ActivePlayer));
    }

    /// <summary>The scene's object with that script, active or not.</summary>
    static T Get<T>() where T : Component { return Resources.FindObjectsOfTypeAll<T>().FirstOrDefault(); }

    /// <summary>A panel (re)opened: disabled then enabled, so its scripts read the FSM variables again.</summary>
    static void Open(GameObject panel)
    {
        panel.SetActive(false);
        panel.SetActive(true);
    }

    static void Close<T>() where T : Component { Get<T>().gameObject.SetActive(false); }

    static bool IsOpen<T>() where T : Component { return Get<T>().gameObject.activeSelf; }

    static PlayMakerFSM Game { get { return GameScene.GameManagerFsm; } }

    /// <summary>The touched object's script (LAST TOUCHED), or null.</summary>
    static T Touched<T>() where T : Component
    {
        GameObject go = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value;
        return go == null ? null : go.GetComponent<T>();
    }

    static Fleet CurrentFleet { get { return (Fleet)Game.FsmVariables.GetFsmObject("fleetInfo").Value; } }

    static Planet CurrentPlanet { get { return (Planet)Game.FsmVariables.GetFsmObject("planetInfo").Value; } }

    /// <summary>The panels of a human's turn, closed together.</summary>
    static void ClosePanels()
    {
        foreach (Component panel in new Component[] { Get<ShowAvailablePlanets>(), Get<ShowAvailableTarget>(), Get<FleetInterface>(), Get<DetailInterfaceLayout>(),
            Get<ExplorationPopup>(), Get<UpgradeManager>(), Get<PlanetIncomeLayout>().transform.parent, Get<PlanetScanLayout>(), Get<ChangePlanetManager>(),
            Get<ConstructionInterface>(), Get<TradeScreenManager>(), Get<TradeButton>().transform.parent, Get<DiplomacyLayout>(), Get<ModsUsedText>().transform.parent,
            Get<WorldSciencePopupLayout>(), Get<ScienceScreenLayout>() })
            panel.gameObject.SetActive(false);
    }

    /// <summary>An own fleet becomes CURRENT FLEET: its panel, its details and its portrait pressed.</summary>
    void SelectFleet(Fleet fleet)
    {
        if (fleet == null || fleet.Owner != PlayerManager.Instance.ActivePlayer) return;
        ClosePanels();
        Game.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value = fleet.gameObject;
        Game.FsmVariables.GetFsmObject("fleetInfo").Value = fleet;
        Open(Get<FleetInterface>().gameObject);
        Open(Get<DetailInterfaceLayout>().gameObject);
        Get<PortraitLayout>().OnFleetSelected(fleet);
    }

    /// <summary>The move or target marks of the current fleet, its panel kept.</summary>
    static void Mark<T>() where T : Component
    {
        Close<ShowAvailablePlanets>();
        Close<ShowAvailableTarget>();
        Open(Get<T>().gameObject);
    }

    /// <summary>The current fleet moves to a marked planet; the exploration popup on a first visit with a reward.</summary>
    void Move(Planet planet)
    {
        Fleet fleet = CurrentFleet;
        if (planet == null || !IsOpen<ShowAvailablePlanets>()) return;
        Close<ShowAvailablePlanets>();
        bool explored = fleet.MoveToPlanet(planet);
        SelectFleet(fleet);
        Open(Get<PortraitLayout>().gameObject);
        if (!explored) return;
        Game.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value = planet.gameObject;
        Game.FsmVariables.GetFsmObject("planetInfo").Value = planet;
        Open(Get<ExplorationPopup>().gameObject);
    }

    /// <summary>A marked fleet attacked: an action point spent, then the fight screen, then back to the human.</summary>
    void Attack(Fleet target)
    {
        Fleet fleet = CurrentFleet;
        if (target == null || !IsOpen<ShowAvailableTarget>() || !fleet.GetAttackableFleets().Contains(target)) return;
        ClosePanels();
        fleet.UseActionPoint(1);
        FightManager.Instance.SetupUpBothPanels(fleet.gameObject, target.gameObject);
        StartCoroutine(Fight());
    }

    void Repair()
    {
        Fleet fleet = CurrentFleet;
        if (!fleet.CanRepair()) return;
        fleet.Repair();
        SelectFleet(fleet);
        Open(Get<PortraitLayout>().gameObject);
    }

    /// <summary>The upgrade screen of the current fleet, its module list closed.</summary>
    static void OpenUpgrade()
    {
        Get<ModulesListLayout>().gameObject.SetActive(false);
        Open(Get<UpgradeManager>().gameObject);
    }

    /// <summary>A slot of the upgrade screen touched: it becomes SELECTED SLOT and the module list opens.</summary>
    static void ChooseSlot()
    {
        Game.FsmVariables.GetFsmInt("SELECTED SLOT").Value = Touched<ShipSlotButton>().ID;
        Open(Get<ModulesListLayout>().gameObject);
    }

    /// <summary>A planet touched: bombed when it is the attacking fleet's target, else its panel (the construction chooser keeps its touches).</summary>
    void TouchPlanet(Planet planet)
    {
        if (IsOpen<ConstructionInterface>()) return;
        if (IsOpen<ShowAvailableTarget>() && planet == CurrentFleet.CurrentPlanet && CurrentFleet.CanAttackOrbitingPlanet())
        {
            Close<ShowAvailableTarget>();
            CurrentFleet.AttackThisPlanet(planet);
            SelectFleet(CurrentFleet);
            return;
        }
        ShowPlanet(planet);
    }

    /// <summary>A planet becomes CURRENT PLANET: its panel, the arrows between owned planets and the scan.</summary>
    static void ShowPlanet(Planet planet)
    {
        ClosePanels();
        Game.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value = planet.gameObject;
        Game.FsmVariables.GetFsmObject("planetInfo").Value = planet;
        Open(Get<PlanetIncomeLayout>().transform.parent.gameObject);
        Open(Get<ChangePlanetManager>().gameObject);
        Open(Get<PlanetScanLayout>().gameObject);
    }
}

/// <summary>
/// The graph's UI event on a button (a PlayMaker UI proxy): a click sets LAST TOUCHED to the button and sends the
/// event to the game FSM.
/// </summary>
public class ButtonEvent : MonoBehaviour
{
    public string EventName;

    public void Send()
    {
        PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value = gameObject;
        GameScene.GameManagerFsm.SendEvent(EventName);
    }
}
