/*
 * Xunit facts that drive a booted game through simulated touches and button presses. They check
 * fleet moves, exploration, fights, bombing, upgrades, panels and touch routing. Every fact first
 * calls Start, and the helpers then read the live scene: the game manager FSM, the global "LAST
 * TOUCHED" variable, and whichever panels are active. The usual call order is a Click on a fleet,
 * then a Touch on a button of the FleetInterface that the click showed, then a Click on a target.
 * The assertions check the event names that touches return, the FSM's sent events and variables,
 * player resources and the text on panels.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 13 to 16: move and explore, combat, upgrade and repair, fleet panels and touch routing.</summary>
public class FleetTests
{
    /// <summary>
    /// The game manager FSM: its SentEvents list and FsmVariables are how the facts see which route
    /// a touch or press took.
    /// </summary>
    static PlayMakerFSM Fsm { get { return GameScene.GameManagerFsm; } }

    /// <summary>
    /// Boots a game, starts it with the given human side against "Pirates", and steps 20 frames so
    /// the scene settles before any touch. The active player is returned and used as the human;
    /// BombingFreesPlanetAndDefeats passes "Ctulhu" instead of the default.
    /// </summary>
    static Player Start(string human = "Empire")
    {
        TestGame.Boot(4);
        PlayerManager pm = TestGame.Start(TestGame.Lineup(human, "Pirates"));
        Engine.Step(20);
        return pm.ActivePlayer;
    }

    /// <summary>
    /// Found by name on every read. First throws when no player has that name, so a fact that
    /// expects the pirates to leave the player list keeps its own reference first.
    /// </summary>
    static Player Pirates { get { return PlayerManager.Instance.players.First(p => p.playerInfo.PlayerName == "AI Pirates"); } }

    /// <summary>
    /// Facts compare modules with Assert.Same, so each lookup by name must give back the same asset
    /// instance.
    /// </summary>
    static ShipModule Module(string name) { return Assets.Find<ShipModule>(name); }

    /// <summary>A shown panel of the scene.</summary>
    static T Shown<T>() where T : Component { return Object.FindObjectOfType<T>(); }

    /// <summary>
    /// The global FSM variable that the touch routing fills with the object last touched.
    /// </summary>
    static GameObject LastTouched { get { return PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value; } }

    /// <summary>
    /// Returns the names of the events the touch produced, in order. With releaseAt, the touch is
    /// released at another world point, which is how a module is dragged onto a slot.
    /// </summary>
    static string[] Click(Vector3 world, Vector3? releaseAt = null) { return TestGame.Touch(world, releaseAt); }

    static void Touch(GameObject button) { TestGame.Press(button); }

    /// <summary>A touch on the fleet, then a press on one of its panel's buttons.</summary>
    static void Order(Fleet fleet, System.Func<FleetInterface, GameObject> button)
    {
        Click(fleet.transform.position);
        // The button is picked only after the click, because the panel is looked up among active
        // objects and exists only once the fleet is selected.
        Touch(button(Shown<FleetInterface>()));
    }

    /// <summary>
    /// Rewards and loot may land in any of the three resources, so gains are measured on this sum.
    /// </summary>
    static int Total(Player p) { return p.CurrentMaterial + p.CurrentScience + p.CurrentHappiness; }

    /// <summary>
    /// Counts the active children of the model's parent, the model included if it is active. It is
    /// compared with the number of resources gained or with the action points.
    /// </summary>
    static int Icons(GameObject model) { return model.transform.parent.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

    [Fact]
    public void MoveAndExplore()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        // A touch on an own fleet yields exactly one event and records the fleet as last touched.
        Assert.Equal(new[] { "TOUCH FLOTTE" }, Click(fleet.transform.position));
        Assert.Equal(fleet.gameObject, LastTouched);
        Touch(Shown<FleetInterface>().MoveButton);
        // The move button must have marked and highlighted the first accessible planet this player
        // has not explored.
        Planet target = fleet.GetAccessiblePlanets().First(p => !human.HasExploredThisPlanet(p));
        Assert.True(target.MarkedForMovingFleet && target.highlight.activeSelf);
        // Set to 1 so the reward is resources only: the asserts below expect a gain of 1 or 2 and
        // no tech image.
        target.DynamicData.ExplorationValue = 1;
        int before = Total(human);

        // A second click on the marked planet moves there. Marking and highlight are cleared,
        // every action point is spent, and the planet counts as explored at once, before the fleet
        // has finished moving.
        Assert.Equal(new[] { "MOVE FLEET" }, Click(target.transform.position));
        Assert.False(target.MarkedForMovingFleet || target.highlight.activeSelf);
        Assert.Equal(0, fleet.ActionPoints);
        Assert.Same(target, fleet.CurrentPlanet);
        Assert.True(human.HasExploredThisPlanet(target));
        Assert.False(target.UnexploredVisual.activeSelf);
        Assert.True(target.Visual.activeSelf);
        Engine.Step(20);
        // Once the move settles, the fleet rests one unit to the left of the planet
        // (Vector3.left), within 0.01.
        Assert.True(Vector3.Distance(target.transform.position + Vector3.left, fleet.transform.position) < 0.01f);

        ExplorationPopup popup = Shown<ExplorationPopup>();
        int gained = Total(human) - before;
        Assert.InRange(gained, 1, 2);
        Assert.True(popup.resFrame.gameObject.activeSelf);
        Assert.False(popup.techImage.gameObject.activeSelf);
        // Each resource gained shows one active icon across the three rows, so a gain of 2 shows
        // as two icons in total.
        Assert.Equal(gained, Icons(popup.resFrame.mat) + Icons(popup.resFrame.sci) + Icons(popup.resFrame.hap));
        Touch(popup.transform.Find("OK").gameObject);
        Assert.Null(Shown<ExplorationPopup>());
    }

    [Fact]
    public void Combat()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        Fleet enemy = Pirates.OwnedFleets[0];
        // The pirate fleet is put on the human fleet's planet with one laser and 1 hull point, so
        // a single hit destroys it. The fog update lets the human see it.
        enemy.ChangeCurrentPlanet(fleet.CurrentPlanet);
        enemy.Modules = new List<ShipModule> { Module("LASER") };
        enemy.CurrentPV = 1;
        fleet.CurrentPlanet.UpdateFogOfWar(human);
        Engine.Step(20);
        Order(fleet, f => f.AttackButton);
        // The attack order marks the enemy fleet with a TargetSign clone as a child.
        Assert.NotNull(enemy.transform.Find("TargetSign(Clone)"));
        int happiness = human.CurrentHappiness, score = human.CurrentScore;

        FightManager fight = FightManager.Instance;
        // Touching the marked enemy opens the fight screen: zone B shows the enemy's 1 hull point,
        // zone A the human's attack of 1, and the action point is spent before any shot is shown.
        Assert.Equal(new[] { "TOUCH OTHER FLEET" }, Click(enemy.transform.position));
        Assert.Equal("1", fight.ZoneB.HPText.text);
        Assert.Equal("1", fight.ZoneA.AtkText.text);
        Assert.Equal(0, fleet.ActionPoints);
        // The screen closes once every phase's shots have landed: it shows what the solved fight left.
        Assert.True(Host.RunUntil(() => !fight.ZoneA.gameObject.activeSelf, 400));
        Assert.Equal("0", fight.ZoneB.HPText.text);
        Assert.Contains("Die", fight.ZoneB.fleetGO.GetComponent<Animator>().Triggers);

        // Unity's bool conversion makes a destroyed object false, so this checks the enemy fleet
        // was destroyed and not only hidden.
        Assert.False(enemy);
        Assert.DoesNotContain(enemy, Pirates.OwnedFleets);
        Assert.True(fleet && fleet.CurrentPV > 0);
        Assert.Equal(fleet.CurrentPV.ToString(), fight.ZoneA.HPText.text);
        // The kill pays 2 happiness and 50 score, and leaves the pirates at war with the human
        // while the turn stays the human's.
        Assert.Equal(happiness + 2, human.CurrentHappiness);
        Assert.Equal(score + 50, human.CurrentScore);
        Assert.True(Pirates.IsAtWarWith(human));
        Assert.Equal(0, fleet.gameObject.layer);
        Assert.True(Flow.Instance.HumanTurn);
    }

    [Fact]
    public void UpgradeAndRepair()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        // MODULE1 raises the slot limit to four, and 20 material pays for the slot and the modules
        // bought below.
        human.LearnTech(Assets.Find<Tech>("MODULE1"));
        human.CurrentMaterial = 20;
        Order(fleet, f => f.UpgradeButton);
        UpgradeManager screen = Shown<UpgradeManager>();
        // Reads filled/slots/limit: two modules in three slots, with room for four under MODULE1.
        Assert.Equal("2/3/4", screen.ModuleCountText.text);
        Assert.Equal("4", screen.AddSlotPriceText.text);

        Touch(screen.AddSlotButton);
        Engine.Step();
        // 20 minus the slot price of 4 leaves 16.
        Assert.Equal(16, human.CurrentMaterial);
        ShipSlotButton[] slots = screen.GetComponentsInChildren<ShipSlotButton>();
        Assert.Equal(new[] { 0, 1, 2, 3 }, slots.Select(s => s.ID));
        // After the added slot the row shows IDs 0 to 3, with the two filled slots upgraded and
        // two empty. The add button hides because the limit of four is reached.
        Assert.Equal(new[] { "Upgraded", "Upgraded", "Empty", "Empty" }, slots.Select(s => s.GetComponent<Animator>().PlayedState));
        Assert.False(screen.AddSlotButton.activeSelf);

        // Touching empty slot 2 lists a single module on offer, the laser, at a price of 2.
        Touch(slots[2].gameObject);
        ShipUpgradeButton laser = screen.GetComponentsInChildren<ShipUpgradeButton>().Single();
        Assert.Equal("2", laser.transform.Find("Price/Price").GetComponent<Text>().text);
        Touch(laser.gameObject);
        Assert.Same(Module("LASER"), fleet.Modules[2]);
        Assert.Equal(0, fleet.ActionPoints);
        // 16 minus 2 leaves 14, and choosing from the list closes it.
        Assert.Equal(14, human.CurrentMaterial);
        Assert.Equal("SHIP UPGRADE CHOSEN", Fsm.SentEvents.Last());
        Assert.Null(Shown<ModulesListLayout>());

        // The module dragged onto the last slot of the row, once the row is laid out.
        Engine.Step(2);
        slots = screen.GetComponentsInChildren<ShipSlotButton>();
        ModuleToDrag item = screen.GetComponentsInChildren<ModuleToDrag>().Single();
        // Dragging from the one draggable module to slot 3 buys another laser: 14 minus 2 leaves
        // 12.
        Click(item.transform.position, slots[3].transform.position);
        Assert.Same(Module("LASER"), fleet.Modules[3]);
        Assert.Equal(0, fleet.ActionPoints);
        Assert.Equal(12, human.CurrentMaterial);
        Assert.Equal("SHIP UPGRADE SLOT", Fsm.SentEvents.Last());
        // Attack rises from the fleet's 1 to 3 with the two lasers added here.
        Assert.Equal("3", screen.AttackText.text);
        Assert.Single(screen.GetComponentsInChildren<ModuleToDrag>());

        // Escape closes the upgrade screen. Action points are then restored so the repair order
        // can be given.
        TestGame.Key(KeyCode.Escape);
        Assert.Null(Shown<UpgradeManager>());
        fleet.ReinitActionPoints();
        fleet.CurrentPV = 1;
        Order(fleet, f => f.RepairButton);
        // The repair brings the hull from 1 back to 3, the full hull the detail panel shows for a
        // new fleet, and spends the action point.
        Assert.Equal(3, fleet.CurrentPV);
        Assert.Equal(0, fleet.ActionPoints);
    }

    [Fact]
    public void FleetAndPlanetPanels()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        Click(fleet.transform.position);
        FleetInterface buttons = Shown<FleetInterface>();
        Assert.True(fleet.highlight.activeSelf);
        // For a new fleet, only the move and upgrade buttons can be pressed.
        Assert.Equal(new[] { true, false, true, false }, new[] { buttons.MoveButton, buttons.AttackButton, buttons.UpgradeButton, buttons.RepairButton }
            .Select(b => b.GetComponent<Button>().interactable));

        DetailInterfaceLayout detail = Shown<DetailInterfaceLayout>();
        // The detail panel shows attack 1, hull 3, 1 action point and 2 modules filled of 3 slots.
        Assert.Equal(new[] { "1", "3", "1", "2/3" }, new[] { detail.AttackText, detail.HealthText, detail.ActionPointsText, detail.ModuleCountText }.Select(t => t.text));
        Image[] icons = detail.ModuleListParent.GetComponentsInChildren<Image>();
        Assert.Equal(new[] { true, true, false, false }, icons.Select(i => i.enabled));
        Assert.Same(Module("LASER").Icon, icons[0].sprite);
        Engine.Step(); // the module buttons listen from Start
        // The description field shows the laser's description key.
        Touch(detail.ModuleListParent.Find("Module1").gameObject);
        Assert.Equal("TECH_DESC/LASER", detail.ModuleDescriptionText.text);
        // A click far from every object deselects the fleet and hides its detail panel.
        Click(new Vector3(-50, -50, 0));
        Assert.False(fleet.highlight.activeSelf);
        Assert.Null(Shown<DetailInterfaceLayout>());

        PortraitLayout portraits = Shown<PortraitLayout>();
        PortraitButton portrait = portraits.GetComponentsInChildren<PortraitButton>().Single();
        Assert.Same(fleet, portrait.AttachedFleet);
        // The only fleet gets the letter A, and its portrait shows one action point icon.
        Assert.Equal("A", portrait.IdText.text);
        Assert.Equal(1, Icons(portrait.APModel));
        Material own = portrait.Visual.GetComponent<Image>().material;
        // The portrait image uses its own material instance, not the template's, so a grayscale
        // amount set on one portrait leaves the others alone.
        Assert.NotSame(portraits.Model.GetComponent<PortraitButton>().Visual.GetComponent<Image>().material, own);
        Assert.Equal(0, own.GetFloat("_GrayscaleAmount"));
        // Pressing the portrait sends its event, plays its Pressed trigger and selects the fleet
        // again.
        Touch(portrait.gameObject);
        Assert.Equal("TOUCH PORTRAIT", Fsm.SentEvents.Last());
        Assert.Contains("Pressed", portrait.animator.Triggers);
        Assert.True(fleet.highlight.activeSelf);

        List<Planet> owned = human.OwnedPlanets;
        // A planet touch hides the fleet panel and shows the arrows that step through owned
        // planets.
        Assert.Equal(new[] { "TOUCH PLANET" }, Click(owned[0].transform.position));
        ChangePlanetManager arrows = Shown<ChangePlanetManager>();
        Assert.Null(Shown<FleetInterface>());
        Assert.True(arrows.LeftArrow.activeSelf && arrows.RightArrow.activeSelf);
        // Right steps from the first owned planet to the second. Two presses of left then go back
        // to the first and wrap around to the last.
        Touch(arrows.RightArrow);
        Assert.Equal(owned[1].gameObject, Fsm.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value);
        Touch(arrows.LeftArrow);
        Touch(arrows.LeftArrow);
        Assert.Equal(owned.Last().gameObject, Fsm.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value);
        Assert.Equal("CHANGE PLANET", Fsm.SentEvents.Last());
        // A neutral planet next to an owned one, with no enemy in orbit, is explored so it can be
        // clicked. On an unowned planet both arrows hide.
        Planet neutral = owned.SelectMany(p => p.ConnectedPlanets).First(p => p.Owner == null && !p.HasEnemyOrbiting(human));
        neutral.ExploreWith(human);
        Click(neutral.transform.position);
        Assert.False(arrows.LeftArrow.activeSelf || arrows.RightArrow.activeSelf);

        // A fleet with fewer modules shown after another (from its portrait): its empty slot describes nothing.
        fleet.Modules[2] = Module("DEF1");
        Click(fleet.transform.position);
        // Built on the same planet, the new fleet has fewer modules than the first one, which has
        // three. Its portrait is pressed while the detail panel still holds the first fleet's
        // modules.
        human.ConstructNewFleet(fleet.CurrentPlanet);
        Touch(Shown<PortraitLayout>().GetComponentsInChildren<PortraitButton>().Single(b => b.AttachedFleet != fleet).gameObject);
        Touch(detail.ModuleListParent.Find("Module3").gameObject);
        // The new fleet's third slot is empty, so its description must be blank and not DEF1's
        // text from the first fleet.
        Assert.Equal("", detail.ModuleDescriptionText.text);
    }

    // Rules the jobs rest on.

    [Fact]
    public void TouchRouting()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        Planet home = fleet.CurrentPlanet;
        Fleet enemy = Pirates.OwnedFleets[0];
        enemy.ChangeCurrentPlanet(home);
        home.UpdateFogOfWar(human);
        Engine.Step(20);
        // The other touch router of the scene, which the FSM keeps off.
        Resources.FindObjectsOfTypeAll<TouchManager>().First().gameObject.SetActive(true);

        // With both routers active, a fleet touch sends its event twice. The lists below show how
        // many events each kind of touch yields with both routers on.
        Assert.Equal(new[] { "TOUCH FLOTTE", "TOUCH FLOTTE" }, Click(fleet.transform.position));
        Assert.Equal(fleet.gameObject, Fsm.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value);
        Assert.Equal(new[] { "TOUCH OTHER FLEET" }, Click(enemy.transform.position));
        Assert.Equal(enemy.gameObject, LastTouched);
        Planet quiet = human.OwnedPlanets.First(p => !p.HasEnemyOrbiting(human));
        // An owned planet with no enemy in orbit yields two events and becomes the FSM's current
        // planet. Home, where the enemy orbits, yields only the first of them.
        Assert.Equal(new[] { "TOUCH OWNED PLANET", "TOUCH PLANET" }, Click(quiet.transform.position));
        Assert.Equal(quiet.gameObject, Fsm.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value);
        Assert.Equal(new[] { "TOUCH OWNED PLANET" }, Click(home.transform.position));
        Assert.Equal("TOUCH OCCUPIED PLANET", Click(Pirates.OwnedPlanets[0].transform.position)[0]);
        Planet neutral = fleet.GetAccessiblePlanets().First(p => p.Owner == null);
        Assert.Equal("TOUCH NEUTRAL PLANET", Click(neutral.transform.position)[0]);
        neutral.MarkAsTargetForMovingFleet(true);
        // Once a neutral planet is marked as a move target, touching it yields "DONE" before "MOVE
        // FLEET".
        Assert.Equal(new[] { "DONE", "MOVE FLEET" }, Click(neutral.transform.position));
        Assert.Equal(new[] { "TOUCH EMPTINESS", "TOUCH EMPTINESS" }, Click(new Vector3(-50, -50, 0)));

        int sent = Fsm.SentEvents.Count;
        // Escape, pressed through the input stub, yields a single "TOUCH EMPTINESS". Skip counts
        // only the events sent after this point.
        Input.Pressed.Add(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(new[] { "TOUCH EMPTINESS" }, Fsm.SentEvents.Skip(sent));

        // The scan: refused under an enemy's orbit, else the planet scanned.
        Click(home.transform.position);
        Assert.False(Shown<PlanetScanLayout>().scanButton.interactable);
        // The mark is cleared first, so the click shows the planet's scan panel instead of moving
        // the fleet.
        neutral.MarkAsTargetForMovingFleet(false);
        Click(neutral.transform.position);
        Assert.False(human.HasScannedThisPlanet(neutral));
        Touch(Shown<PlanetScanLayout>().scanButton.gameObject);
        Assert.True(human.HasScannedThisPlanet(neutral));
    }

    [Fact]
    public void FightRules()
    {
        Player human = Start();
        Fleet a = human.OwnedFleets[0];
        Fleet b = Pirates.OwnedFleets[0];
        ShipModule missile = Module("MISSILE"), laser = Module("LASER");

        // Each weapon of a phase takes the next digit of the seed; the 0.8 missile misses on 9 and hits on 4.
        a.Modules = new List<ShipModule> { missile, laser, missile };
        // The seed is set directly on the static field, so the counts below are fixed by the digit
        // rule above and not by chance.
        FightManager.FIGHT_SEED_INDEXED = 0.94f;
        Assert.Equal(1, a.GetAttackPointsAtPhase(0));
        Assert.Equal(1, a.GetAttackPointsAtPhase(1));
        Assert.Equal(0, a.GetAttackPointsAtPhase(2));

        // Shields take the damage before the hull.
        b.Modules = new List<ShipModule> { Module("SHIELD"), Module("SHIELD") };
        // Reinit fills the shield to 2, one for each SHIELD. Losing 1 then takes the shield to 1
        // and leaves the hull at 2.
        b.ReinitActionPoints();
        b.CurrentPV = 2;
        b.LosePV(1);
        Assert.Equal(new[] { 1, 2 }, new[] { b.CurrentShield, b.CurrentPV });
        FightZone zone = FightManager.Instance.ZoneB;
        zone.gameObject.SetActive(true);
        zone.Setup(b);
        // The shield effect bursts once for each shield left, here 1.
        Assert.Equal(1, zone.shieldVisual.GetComponent<ParticleSystem>().emission.GetBurst(0).count.constant);
        zone.GetShotBy(Module("RAILGUN"));
        Assert.False(zone.shieldVisual.activeSelf);
        Assert.Equal("1", zone.HPText.text);
        // Starting from shield 1 and hull 2: the shield takes 1 and the hull drops to 1. These are
        // the fleet's own values, so the zone's shot above changed only what the zone displays.
        b.LosePV(2);
        Assert.Equal(new[] { 0, 1 }, new[] { b.CurrentShield, b.CurrentPV });

        // A kill is credited once, however often the wreck is hit (SCAVENGE loots 2 or 3 resources).
        Fleet c = Pirates.OwnedFleets[1];
        c.Modules = new List<ShipModule> { laser };
        a.CurrentPV = 1;
        int loot = Total(Pirates);
        // The first hit destroys a fleet with 1 hull point. The second hits the wreck and must not
        // pay again, so the pirates gain only a single 2 or 3.
        a.GetAttackedByFleet(c, 1);
        a.GetAttackedByFleet(c, 1);
        Assert.InRange(Total(Pirates) - loot, 2, 3);

        // Both fleets die in the phase they shoot each other in.
        a.Modules = b.Modules = new List<ShipModule> { laser };
        a.CurrentPV = b.CurrentPV = 1;
        // One laser each and 1 hull point each: both die in the same phase, and the human stays in
        // the player list with no fleets.
        FightManager.ComputeFightResults_NoDisplay(a, b);
        Assert.False(a || b);
        Assert.Empty(human.OwnedFleets);
        Assert.Contains(human, PlayerManager.Instance.players);
    }

    [Fact]
    public void BombingFreesPlanetAndDefeats()
    {
        Player human = Start("Ctulhu");
        Player pirates = Pirates;
        Fleet fleet = human.OwnedFleets[0];
        // Every pirate fleet dies first, so the bombed planet has no enemy in orbit.
        foreach (Fleet f in pirates.OwnedFleets.ToList()) f.DIE();
        Planet planet = pirates.OwnedPlanets.First(p => !p.HasEnemyOrbiting(human));
        fleet.Modules[2] = Module("BOMB");
        fleet.ChangeCurrentPlanet(planet);
        planet.ExploreWith(human);
        planet.DynamicData.CurrentPopulation = planet.GetMaxPop();
        // Every pop gets income choice 0, so the pop that is bombed away can be seen in the
        // choices.
        for (int i = 0; i < planet.GetMaxPop(); i++) planet.DynamicData.IncomesChosen[i] = 0;
        Engine.Step(20);
        Order(fleet, f => f.AttackButton);
        Assert.NotNull(planet.transform.Find("TargetSign(Clone)"));
        int happiness = human.CurrentHappiness;

        Assert.Equal(new[] { "TOUCH PLANET" }, Click(planet.transform.position));
        // One bomb removes one pop, clears the last index's choice, pays 3 happiness, spends the
        // action point and starts a war.
        Assert.Equal(planet.GetMaxPop() - 1, planet.DynamicData.CurrentPopulation);
        Assert.False(planet.IsItIncomeChosen(planet.GetMaxPop() - 1, 0));
        Assert.Equal(happiness + 3, human.CurrentHappiness);
        Assert.Equal(0, fleet.ActionPoints);
        Assert.True(pirates.IsAtWarWith(human));

        // The other pirate planets are emptied. The pirates stay in the game because they still
        // own the bombed planet.
        foreach (Planet p in pirates.OwnedPlanets.Where(p => p != planet).ToList()) p.LosePop(99);
        Assert.Contains(pirates, PlayerManager.Instance.players);
        // Bombing the last pop away frees the planet and makes war all the same.
        pirates.MakePeaceWith(human);
        planet.DynamicData.CurrentPopulation = 1;
        fleet.ActionPoints = 1;
        Order(fleet, f => f.AttackButton);
        Click(planet.transform.position);
        Assert.True(pirates.IsAtWarWith(human));
        // Bombing the last pop away leaves the planet ownerless, and the pirates, owning nothing,
        // leave the player list.
        Assert.Null(planet.Owner);
        Assert.Empty(pirates.OwnedPlanets);
        Assert.DoesNotContain(pirates, PlayerManager.Instance.players);
    }

    [Fact]
    public void ModuleEffects()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        fleet.Modules = new[] { "ENERGY1", "ENERGY1", "DEF1", "DEF2", "SHIELD", "SHIELD", "AUTOREPAIR", "BOMB", "EXTRACTOR", "SHIPLAB" }.Select(Module).ToList();
        fleet.CurrentPV = 1;
        fleet.ReinitActionPoints();
        // Reinit gives 3 action points with the two ENERGY1. The hull goes from 1 to 2, the shield
        // to 2 for the two SHIELD, bomb power is 1, and attack is 0 because no weapon is fitted.
        Assert.Equal(3, fleet.ActionPoints);
        Assert.Equal(5, fleet.GetMaxPv());
        Assert.Equal(2, fleet.CurrentPV);
        Assert.Equal(2, fleet.CurrentShield);
        Assert.Equal(1, fleet.GetBombPoints());
        Assert.Equal(0, fleet.GetAttackPoints());

        ResourceType first = fleet.CurrentPlanet.GetFirstResource();
        // The incomes depend on the planet's first resource: material and happiness give 1 only
        // when they match it, and science gives 1, or 2 when it matches.
        Assert.Equal(first == ResourceType.Material ? 1 : 0, fleet.GetMaterialIncome());
        Assert.Equal(first == ResourceType.Happiness ? 1 : 0, fleet.GetHappinessIncome());
        Assert.Equal(first == ResourceType.Science ? 2 : 1, fleet.GetScienceIncome());
    }

    [Fact]
    public void FleetLimits()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        Planet home = fleet.CurrentPlanet;
        human.CurrentMaterial = 20;

        human.ConstructNewFleet(home);
        human.ConstructNewFleet(home);
        // Fleets are lettered in build order. Three fleets reach the limit until FLEETMAX1 lifts
        // it.
        Assert.Equal(new[] { "A", "B", "C" }, human.OwnedFleets.Select(f => f.IdText.text));
        Assert.False(human.CouldBuildFleet());
        human.LearnTech(Assets.Find<Tech>("FLEETMAX1"));
        Assert.True(human.CouldBuildFleet());
        human.OwnedFleets[1].DIE();
        human.ConstructNewFleet(home);
        // The letter of the fleet that died is given again to the next fleet.
        Assert.Equal("B", human.OwnedFleets.Last().IdText.text);
        // A fleet destroyed without dying, left in the list, holds no letter.
        Object.DestroyImmediate(human.OwnedFleets.Last().gameObject);
        human.ConstructNewFleet(home);
        Assert.Equal("B", human.OwnedFleets.Last().IdText.text);

        // Without MODULE1 no slot is added. MODULE1 then allows only one more slot, so the second
        // call adds nothing, and MODULE2 allows one after that.
        fleet.AddModuleSlot();
        Assert.Equal(3, fleet.Modules.Count);
        human.LearnTech(Assets.Find<Tech>("MODULE1"));
        fleet.AddModuleSlot();
        fleet.AddModuleSlot();
        Assert.Equal(4, fleet.Modules.Count);
        human.LearnTech(Assets.Find<Tech>("MODULE2"));
        fleet.AddModuleSlot();
        Assert.Equal(5, fleet.Modules.Count);
        Assert.Equal(12, human.CurrentMaterial);

        fleet.Modules[2] = Module("EXTRACTOR");
        // A second EXTRACTOR is refused. A laser is allowed until only 1 material is left, below
        // its price of 2.
        Assert.False(fleet.CanEquipModule(Module("EXTRACTOR")));
        Assert.True(fleet.CanEquipModule(Module("LASER")));
        human.CurrentMaterial = 1;
        Assert.False(fleet.CanEquipModule(Module("LASER")));
    }

    [Fact]
    public void Reachability()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        Planet[] planets = Object.FindObjectsOfType<Planet>();
        // A link to a planet that needs a tech to navigate. Without that tech the planet is not
        // offered, the move fails and the action point is kept.
        Planet from = planets.First(p => p.ConnectedPlanets.Any(c => c.Info.TechNeededToNavigate != null));
        Planet nebula = from.ConnectedPlanets.First(c => c.Info.TechNeededToNavigate != null);
        fleet.ChangeCurrentPlanet(from);
        Assert.DoesNotContain(nebula, fleet.GetAccessiblePlanets());
        Assert.False(fleet.MoveToPlanet(nebula));
        Assert.Equal(1, fleet.ActionPoints);
        // Teleport offers no planet the owner cannot navigate to.
        fleet.Modules[2] = Module("TELEPORT");
        Assert.DoesNotContain(nebula, fleet.GetAccessiblePlanets());
        fleet.Modules[2] = null;
        human.LearnTech(nebula.Info.TechNeededToNavigate);
        Assert.Contains(nebula, fleet.GetAccessiblePlanets());

        fleet.Modules[2] = Module("TELEPORT");
        // With the tech learned and TELEPORT fitted, every planet except the current one is
        // offered.
        Assert.Equal(planets.Length - 1, fleet.GetAccessiblePlanets().Count);

        Planet hole = planets.First(p => p.DynamicData.HasWormhole);
        fleet.ChangeCurrentPlanet(hole);
        Engine.Step(20);
        GameObject glow = hole.WormholeGO.GetComponent<Highlightable>().highlight;
        Assert.False(glow.activeSelf);
        // Without NAV, the move order leaves the wormhole unlit. With NAV it lights the wormhole,
        // and Escape turns it off.
        Order(fleet, f => f.MoveButton);
        Assert.False(glow.activeSelf);
        fleet.Modules[2] = Module("NAV");
        Order(fleet, f => f.MoveButton);
        Assert.True(glow.activeSelf);
        TestGame.Key(KeyCode.Escape);
        Assert.False(glow.activeSelf);
        // The jump lands on another wormhole planet and spends the action point, so a second jump
        // is refused.
        fleet.UseWormHole();
        Assert.True(fleet.CurrentPlanet.DynamicData.HasWormhole);
        Assert.Equal(0, fleet.ActionPoints);
        Assert.False(fleet.UseWormHole());
    }

    [Fact]
    public void ExplorationRewards()
    {
        Player human = Start();
        Fleet fleet = human.OwnedFleets[0];
        // The fleet's planet and an accessible neighbour with no enemy in orbit. The loop moves
        // between them.
        Planet[] pair = { fleet.CurrentPlanet, fleet.GetAccessiblePlanets().First(p => !p.HasEnemyOrbiting(human)) };
        int techs = human.LearnedTechs.Count;
        // Level 2: a tech (only the tech shown) or resources, visit after visit until a tech comes.
        for (int i = 1; i < 30 && human.LearnedTechs.Count == techs; i++)
        {
            // Odd passes go to the neighbour and even passes return. Each target is removed from
            // the explored list so the move explores it again, with up to 29 tries.
            Planet to = pair[i % 2];
            human.ExploredPlanets.Remove(to);
            to.DynamicData.ExplorationValue = 2;
            fleet.ActionPoints = 1;
            Order(fleet, f => f.MoveButton);
            Click(to.transform.position);
            Engine.Step(20);
        }
        ExplorationPopup popup = Shown<ExplorationPopup>();
        Assert.True(popup.techImage.gameObject.activeSelf);
        // The popup shows the icon of the first tech learned in the loop, and the resource frame
        // is hidden.
        Assert.Same(human.LearnedTechs[techs].Icon, popup.techImage.sprite);
        Assert.False(popup.resFrame.gameObject.activeSelf);
    }
}
