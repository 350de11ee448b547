/*
 * Plays the economy jobs through a running game: simulated touches and button presses on the map,
 * the HUD and the economy panels, then checks the player's resources, the planets' state and the
 * text the UI shows. Each test boots a new game and starts a lineup, then works on the player
 * whose turn it is. The helpers reach panels by path under the ECONOMY UI root, and
 * GameObject.Find only returns active objects, so a panel that did not open comes back as null.
 * The Facts after the five jobs check the rules those jobs rest on by calling Player, Planet and
 * GAMEPLAY_VARIABLES directly, without the UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 7, 8, 9, 11, 12: colonise, population and incomes, constructions, trade, diplomacy.</summary>
public class EconomyTests
{
    /// <summary>A game with a human of the given race first, against an AI; returns the human on its turn.</summary>
    static Player Human(string race = "Empire", string ai = "Pirates")
    {
        TestGame.Boot();
        return TestGame.Start(TestGame.Lineup(race, ai)).ActivePlayer;
    }

    /// <summary>A touch on a planet the human has explored: its panel, which the FSM opens.</summary>
    static GameObject Touch(Planet planet)
    {
        planet.ExploreWith(PlayerManager.Instance.ActivePlayer);
        // Checking the FSM event first makes a touch that missed the planet fail here, not later
        // as a null panel.
        Assert.Contains("TOUCH PLANET", TestGame.Touch(planet.transform.position));
        return Shown("PlanetPanel");
    }

    /// <summary>A press on one of the HUD's buttons; the screen it opens.</summary>
    static GameObject Hud(string button, string screen)
    {
        // If the press does not open the screen it stays inactive, and Shown gives null.
        TestGame.Press("HUD/" + button);
        return Shown(screen);
    }

    /// <summary>
    /// The path form of GameObject.Find looks up an active root called ECONOMY UI and then the
    /// child under it; a missing or hidden root or panel gives null.
    /// </summary>
    static GameObject Shown(string panel) { return GameObject.Find("ECONOMY UI/" + panel); }

    /// <summary>
    /// Transform.Find returns null for a wrong path, so a renamed child shows up as a
    /// NullReferenceException here rather than as a failed assertion.
    /// </summary>
    static T Child<T>(GameObject panel, string path) { return panel.transform.Find(path).GetComponent<T>(); }

    static void Press(GameObject panel, string path) { TestGame.Press(panel.transform.Find(path).gameObject); }

    static Planet FreeNeighbour(Player human)
    {
        // First throws if no owned planet has an unowned neighbour free of enemy fleets, so every
        // test using this needs a starting map that has one.
        return human.OwnedPlanets.SelectMany(p => p.ConnectedPlanets).First(p => p.Owner == null && !p.HasEnemyOrbiting(human));
    }

    [Fact]
    public void ColoniseAPlanet()
    {
        Player human = Human();
        Planet target = FreeNeighbour(human);
        // The same rule PerksSetCostsAndHappinessIncome checks for Empire: happiness, three plus
        // the owned planets, so five with two planets owned.
        int cost = 3 + human.OwnedPlanets.Count, happiness = human.CurrentHappiness;
        // One happiness short of the price leaves the button not interactable; happiness is
        // restored before the second touch so the panel is read again at full funds.
        human.CurrentHappiness = cost - 1;
        Assert.False(Child<Button>(Touch(target), "ColonizeButton").interactable);
        human.CurrentHappiness = happiness;

        GameObject panel = Touch(target);
        Assert.True(Child<Button>(panel, "ColonizeButton").interactable);
        Assert.Equal(cost.ToString(), Child<Text>(panel, "ColonizeButton/Price/Price").text);
        Press(panel, "ColonizeButton");

        Assert.Equal(human, target.Owner);
        // A new colony starts with one pop, and its level 0 takes option 0.
        Assert.Equal(1, target.DynamicData.CurrentPopulation);
        Assert.Equal(0, target.DynamicData.IncomesChosen[0]);
        Assert.Equal(happiness - cost, human.CurrentHappiness);
        // The press must reach the game manager's FSM, and as its last event.
        Assert.Equal("COLONIZE BUTTON", GameScene.GameManagerFsm.SentEvents.Last());
        // The chosen slot of level 0 is switched off as a component, while the colonise button is
        // only made not interactable.
        Assert.False(Child<Button>(panel, "Incomes/PopLevel0/Income0").enabled);
        Assert.False(Child<Button>(panel, "ColonizeButton").interactable);
        Assert.True(Object.FindObjectOfType<ChangePlanetManager>().RightArrow.activeSelf);
    }

    [Fact]
    public void PopulationAndIncomes()
    {
        Player human = Human();
        Planet home = human.OwnedPlanets[0];
        // Level 1 holds the base science income and, as when the planet rolls ORE, an ore option.
        if (home.DynamicData.Incomes[1].Count < 2) home.DynamicData.Incomes[1].Add(Assets.Find<NaturalResource>("ORE").UnlockableIncome);
        // Ten happiness: the first extra pop costs 3, leaving the 7 the asserts below expect.
        human.CurrentHappiness = 10;
        int mat = human.GetMaterialIncome(), sci = human.GetScienceIncome();

        // A smaller planet first: the levels it hides come back for the homeworld.
        Touch(Object.FindObjectsOfType<Planet>().First(p => p.DynamicData.Incomes.Count < 3 && !p.HasEnemyOrbiting(human)));
        GameObject panel = Touch(home);
        Assert.True(Child<Button>(panel, "AddPopButton").interactable);
        // The first pop beyond the one a colony starts with costs 3, the first step of the 3, 6,
        // 10 series.
        Assert.Equal("3", Child<Text>(panel, "AddPopButton/Price/Price").text);
        // GetComponentsInChildren skips inactive objects by default, so this counts only the
        // levels shown: the homeworld's four must be active again after the smaller planet hid
        // some.
        Assert.Equal(4, panel.GetComponentsInChildren<PopLevelLayout>().Length);

        // Pressing an option of the next level buys the pop and chooses the option at once:
        // population 1 to 2, happiness 10 to 7, and the ore option adds 2 material.
        Press(panel, "Incomes/PopLevel1/Income1");
        Assert.Equal(2, home.DynamicData.CurrentPopulation);
        Assert.Equal(1, home.DynamicData.IncomesChosen[1]);
        Assert.Equal(7, human.CurrentHappiness);
        Assert.Equal(mat + 2, human.GetMaterialIncome());
        Assert.Equal("+" + (mat + 2), ResourcesLayout.Instance.MatIncomeText.text);

        // Switching the option on a level already paid for is free: happiness stays 7 and the 2
        // moves from material to science.
        Press(panel, "Incomes/PopLevel1/Income0");
        Assert.Equal(0, home.DynamicData.IncomesChosen[1]);
        Assert.Equal(7, human.CurrentHappiness);
        Assert.Equal(mat, human.GetMaterialIncome());
        Assert.Equal(sci + 2, human.GetScienceIncome());
        Assert.Equal("+" + (sci + 2), ResourcesLayout.Instance.SciIncomeText.text);

        // The add-pop button charges the price of the pop after the slot's, then reads the next one.
        Press(panel, "AddPopButton");
        // The next pop costs 6, so 7 happiness leaves 1.
        Assert.Equal((3, 1), (home.DynamicData.CurrentPopulation, human.CurrentHappiness));
        Assert.Equal("10", Child<Text>(panel, "AddPopButton/Price/Price").text);
        // The price now reads 10, more than the 1 happiness left, so the button is locked.
        Assert.False(Child<Button>(panel, "AddPopButton").interactable);
    }

    [Fact]
    public void Constructions()
    {
        Player human = Human();
        Planet home = human.OwnedPlanets[0];
        // Twenty material pays the shipyard (4, leaving 16), a fleet (4, leaving 12) and the radar
        // (2, leaving 10).
        human.CurrentMaterial = 20;
        int fleets = human.OwnedFleets.Count;

        GameObject panel = Touch(home);
        // Before the shipyard is built, only the SHIPYARD option is shown; NEW_FLEET needs it.
        Assert.True(panel.transform.Find("Shipyard/SHIPYARD").gameObject.activeSelf);
        Assert.False(panel.transform.Find("Shipyard/NEW_FLEET").gameObject.activeSelf);
        Press(panel, "Shipyard/SHIPYARD");
        Assert.True(home.ConstructionIcon.activeSelf);
        Assert.Equal(16, human.CurrentMaterial);
        Press(panel, "Shipyard/NEW_FLEET");
        Assert.Equal(fleets + 1, human.OwnedFleets.Count);
        Assert.Equal(12, human.CurrentMaterial);
        // The fleet portraits are counted after a frame has run; FindObjectsOfType counts only
        // active objects and enabled behaviours.
        Engine.Step();
        Assert.Equal(fleets + 1, Object.FindObjectsOfType<PortraitButton>().Length);

        // The chooser: the RADAR option, then a touch on an owned planet explores its neighbours.
        human.LearnTech(Assets.Find<Tech>("RADAR"));
        GameObject chooser = Hud("Constructions", "ConstructionInterface");
        ConstructionChoseButton radar = chooser.GetComponentsInChildren<ConstructionChoseButton>().Single(b => b.construction.Name == "RADAR");
        // The toggle is set directly instead of pressed, so this checks that the interface follows
        // the toggle and keeps only one on.
        radar.GetComponent<Toggle>().isOn = true;
        Assert.Equal(radar, chooser.GetComponent<ConstructionInterface>().chosenButton);
        Assert.Single(chooser.GetComponentsInChildren<Toggle>(), t => t.isOn);
        // First throws if every owned planet has a fleet in orbit.
        Planet beacon = human.OwnedPlanets.First(p => p.GetOrbitingFleets().Count == 0);
        // With RADAR chosen, a touch on an owned planet builds it there; the chooser stays open
        // afterwards.
        TestGame.Touch(beacon.transform.position);
        Assert.True(beacon.HasConstructedThis("RADAR"));
        Assert.All(beacon.ConnectedPlanets, p => Assert.True(human.HasExploredThisPlanet(p)));
        Assert.Equal(10, human.CurrentMaterial);
        Assert.True(chooser.activeSelf);
    }

    [Fact]
    public void Trade()
    {
        Player human = Human();
        human.CurrentMaterial = 10;
        human.CurrentScience = 5;
        human.CurrentHappiness = 2;

        GameObject screen = Hud("Trade", "TradeScreen");
        TradeScreenManager trade = screen.GetComponent<TradeScreenManager>();
        Assert.Equal(ResourceType.Material, trade.CurrentlySelling.Type);
        Assert.Equal(ResourceType.Happiness, trade.CurrentlyBuying.Type);
        Assert.True(trade.resButtonsGroup.transform.Find("ToSellButtons/mat").GetComponent<TradeResourceButton>().IsSelected);
        // The slider's range is the amount of the sold resource, 10 material.
        Assert.Equal(10, trade.slider.maxValue);
        // Seven snaps down to 6, the nearest multiple of the price of 3 material per happiness,
        // which buys 2.
        trade.slider.value = 7;
        Assert.Equal(6, trade.slider.value);
        Assert.Equal("-6", trade.ToSellText.text);
        Assert.Equal("2", trade.ToBuyText.text);
        Press(screen, "Confirm");
        // 10 − 6 = 4 material and 2 + 2 = 4 happiness.
        Assert.Equal(4, human.CurrentMaterial);
        Assert.Equal(4, human.CurrentHappiness);
        Assert.False(trade.confirmGroup.activeSelf);

        Press(screen, "ResourceButtons/ToBuyButtons/sci");
        trade.slider.value = 4;
        // Four on the slider buys one science here.
        Assert.Equal(1, trade.CurrentlyBuying.Cost);
        Press(screen, "Cancel");
        // Cancel undoes nothing already paid: science stays 5 and the selling cost returns to 0.
        Assert.Equal(0, trade.CurrentlySelling.Cost);
        Assert.Equal(ResourceType.Science, trade.CurrentlySelling.Type);
        Assert.Equal(5, human.CurrentScience);

        // The fixed-price buttons: three material for one happiness, the other button refreshed.
        GameObject buttons = Shown("TradeButtons");
        Press(buttons, "MaterialForHappiness");
        // The material-for-happiness button takes 3 material: 4 becomes 1 and happiness 4 becomes
        // 5.
        Assert.Equal(1, human.CurrentMaterial);
        Assert.Equal(5, human.CurrentHappiness);
        // With 1 material left the 3-for-1 button locks, while the reverse button, refreshed by
        // the same press, is pressable.
        Assert.False(Child<Button>(buttons, "MaterialForHappiness").interactable);
        Assert.True(Child<Button>(buttons, "HappinessForMaterial").interactable);
    }

    [Fact]
    public void Diplomacy()
    {
        Player human = Human();
        Player ai = PlayerManager.Instance.players.First(p => p.playerInfo.PlayerName == "AI Pirates");
        GameObject screen = Hud("Diplomacy", "Diplomacy");
        // One row for each player except the human.
        Assert.Equal(PlayerManager.Instance.players.Count - 1, screen.GetComponentsInChildren<DiploClanItem>().Length);
        // With no war between them, there is no tribute to pay and the button is locked.
        Assert.False(screen.GetComponentsInChildren<DiploClanItem>().Single(r => r.player == ai).PayButton.interactable);

        ai.GetRelationshipWith(human).relationship = PlayerRelationship.Relationship.War;
        // War is set directly on the relationship, so the screen is opened again and a frame is
        // run to rebuild the rows.
        screen = Hud("Diplomacy", "Diplomacy");
        Engine.Step();
        DiploClanItem row = screen.GetComponentsInChildren<DiploClanItem>().Single(r => r.player == ai);
        Assert.Equal("Pirates", row.nameText.text);
        // At war the negative bar is full.
        Assert.Equal(1, row.NegativeSlider.fillAmount);
        Assert.Equal("PAY TRIBUTE: 1", row.PayButton.GetComponentInChildren<Text>().text);

        int material = human.CurrentMaterial;
        // Paying the tribute of 1 material ends the war, fills the positive bar and locks the
        // button again.
        TestGame.Press(row.PayButton.gameObject);
        Assert.Equal(material - 1, human.CurrentMaterial);
        Assert.False(ai.IsAtWarWith(human));
        Assert.Equal(1, row.PositiveSlider.fillAmount);
        Assert.False(row.PayButton.interactable);
    }

    // Rules the jobs rest on.

    [Fact]
    public void ColoniseNeedsReach()
    {
        Player human = Human();
        Planet near = FreeNeighbour(human);
        near.ExploreWith(human);
        Assert.True(near.CanColonize(human));
        // A planet two hops away, with no neighbour the human owns and no enemy fleet; First
        // throws if the map has none.
        Planet far = human.OwnedPlanets.SelectMany(p => p.ConnectedPlanets).SelectMany(p => p.ConnectedPlanets)
            .First(p => p.Owner == null && !p.ConnectedPlanets.Any(q => q.Owner == human) && !p.HasEnemyOrbiting(human));
        // Too far stays too far even once explored.
        Assert.False(far.CouldColonize(human));
        far.ExploreWith(human);
        Assert.False(far.CouldColonize(human));

        Fleet fleet = human.OwnedFleets[0];
        // A fleet with SETTLERSBAY in its third module slot gives reach while it orbits the planet
        // and loses it when it leaves.
        fleet.Modules[2] = Assets.Find<ShipModule>("SETTLERSBAY");
        far.OrbitPlanet(fleet);
        Assert.True(far.CouldColonize(human));
        far.LeavePlanet(fleet);
        Assert.False(far.CouldColonize(human));

        // The SETTLERS tech gives the reach without a fleet; an enemy fleet in orbit then blocks
        // the colony again.
        human.LearnTech(Assets.Find<Tech>("SETTLERS"));
        Assert.True(far.CouldColonize(human));
        // players[1] is the AI, since the lineup puts the human first.
        Fleet enemy = PlayerManager.Instance.players[1].OwnedFleets[0];
        far.OrbitPlanet(enemy);
        Assert.False(far.CouldColonize(human));
    }

    [Fact]
    public void ColoniseNeedsTheFirstSlotsTech()
    {
        Player human = Human();
        Planet near = FreeNeighbour(human);
        near.ExploreWith(human);
        Tech labs = Assets.Find<Tech>("LABS");
        // Level 0's first option is swapped for one that needs LABS, so colonising, which takes
        // that slot, needs the tech too.
        near.DynamicData.Incomes[0][0] = new UnlockableResource { Income = new MixedResourcesInfo { Science = 2 }, TechToUnlock = labs };
        Assert.False(near.CouldColonize(human));
        GameObject panel = Touch(near);
        IncomeButton slot = Child<IncomeButton>(panel, "Incomes/PopLevel0/Income0");
        // The slot shows the tech it needs instead of its price, and its button is switched off.
        Assert.True(slot.techNeeded.activeSelf);
        Assert.False(slot.priceTag.activeSelf);
        Assert.False(slot.GetComponent<Button>().enabled);

        human.LearnTech(labs);
        Assert.True(near.CanColonize(human));
    }

    [Theory]
    [InlineData("Empire", ResourceType.Happiness, 1, 1)]
    [InlineData("Gitans", ResourceType.Happiness, 2, 2)]
    [InlineData("Replicants", ResourceType.Material, 1, 2)]
    public void PerksSetCostsAndHappinessIncome(string race, ResourceType type, int coloniseFactor, int popFactor)
    {
        Player human = Human(race);
        ResourceCost colonise = GAMEPLAY_VARIABLES.GET_COLONIZE_COST(human);
        Assert.Equal(type, colonise.Type);
        // The cost is (3 + owned planets) × factor; for Gitans with one planet that is 8
        // happiness.
        Assert.Equal((3 + human.OwnedPlanets.Count) * coloniseFactor, colonise.Cost);

        // The pop cost grows with the population: 3, 6, then 10, until the planet is full.
        Planet home = human.OwnedPlanets[0];
        // 100 of both covers any race: the dearest case, Replicants, pays (3 + 6 + 10) × 2 = 38
        // material.
        human.CurrentMaterial = human.CurrentHappiness = 100;
        foreach (int cost in new[] { 3, 6, 10 })
        {
            int before = human.GetCurrentResource(type);
            Assert.True(home.AddPop(0));
            Assert.Equal(before - cost * popFactor, human.GetCurrentResource(type));
        }
        // After three more pops the homeworld is full, and AddPop refuses with false and charges
        // nothing.
        Assert.False(home.AddPop(0));
        // Replicants earn no happiness; the other two races do.
        Assert.Equal(race != "Replicants", human.GetHappinessIncome() > 0);
    }

    [Fact]
    public void PlanetAndPlayerIncomeSums()
    {
        Player human = Human();
        Planet home = human.OwnedPlanets[0];
        human.CurrentHappiness = 100;
        // The homeworld starts at 1 material, 0 science and 1 happiness.
        Assert.Equal(new[] { 1, 0, 1 }, new[] { home.GetMaterialIncome(), home.GetScienceIncome(), home.GetHappinessIncome() });
        home.AddPop(0);
        home.DynamicData.IncomesChosen[2] = 0; // beyond the population: not counted
        // The new pop's option adds 2 science.
        Assert.Equal(new[] { 1, 2, 1 }, new[] { home.GetMaterialIncome(), home.GetScienceIncome(), home.GetHappinessIncome() });
        home.ConstructThisHere(Assets.Find<Construction>("CONSSCI"));
        // CONSSCI adds 1 science to the planet.
        Assert.Equal(3, home.GetScienceIncome());

        // The player's: planets, the race's bonus, the PERMA techs, then fleet modules.
        int[] planets = { human.OwnedPlanets.Sum(p => p.GetMaterialIncome()), human.OwnedPlanets.Sum(p => p.GetScienceIncome()), human.OwnedPlanets.Sum(p => p.GetHappinessIncome()) };
        // Empire's race bonus is one material on top of the planets' sum.
        Assert.Equal(new[] { planets[0] + 1, planets[1], planets[2] }, Incomes(human));
        foreach (string t in new[] { "PERMAMAT", "PERMASCI", "PERMAHAP" }) human.LearnTech(Assets.Find<Tech>(t));
        // Each PERMA tech adds 1 to its resource.
        Assert.Equal(new[] { planets[0] + 2, planets[1] + 1, planets[2] + 1 }, Incomes(human));
        Fleet fleet = human.OwnedFleets[0];
        fleet.Modules[1] = Assets.Find<ShipModule>("EXTRACTOR");
        fleet.Modules[2] = Assets.Find<ShipModule>("SHIPLAB");
        int[] expected = { planets[0] + 2, planets[1] + 2, planets[2] + 1 };
        // SHIPLAB adds 1 science, and EXTRACTOR adds 1 to whichever resource the fleet's
        // GetExtractorIncome names, picked by its index in the array.
        expected[new[] { ResourceType.Material, ResourceType.Science, ResourceType.Happiness }.ToList().IndexOf(fleet.GetExtractorIncome())]++;
        Assert.Equal(expected, Incomes(human));
    }

    static int[] Incomes(Player p) { return new[] { p.GetMaterialIncome(), p.GetScienceIncome(), p.GetHappinessIncome() }; }

    [Fact]
    public void ConstructionPrerequisitesAndFleetCap()
    {
        Player human = Human();
        Planet home = human.OwnedPlanets[0];
        human.CurrentMaterial = 100;
        Construction shipyard = Assets.Find<Construction>("SHIPYARD"), newFleet = Assets.Find<Construction>("NEW_FLEET");
        Construction consSci = Assets.Find<Construction>("CONSSCI"), consVp = Assets.Find<Construction>("CONSVP");
        Assert.False(human.CanConstructThisThere(newFleet, home));
        human.ConstructThis(shipyard, home);
        // NEW_FLEET needs a shipyard on the planet, and the shipyard can be built there only once.
        Assert.True(human.CanConstructThisThere(newFleet, home));
        Assert.False(human.CanConstructThisThere(shipyard, home));
        Assert.False(home.HasPrerequisite(consVp));
        human.ConstructThis(consSci, home);
        int score = human.CurrentScore;
        human.ConstructThis(consVp, home);
        // CONSVP needs CONSSCI first and is worth 50 score.
        Assert.Equal(score + 50, human.CurrentScore);

        while (human.CouldBuildFleet()) human.ConstructThis(newFleet, home);
        Assert.Equal(human.playerInfo.ChosenRace.BaseMaxFleet, human.OwnedFleets.Count);
        int material = human.CurrentMaterial;
        human.ConstructThis(newFleet, home);
        // Building past the cap does nothing and costs nothing.
        Assert.Equal(material, human.CurrentMaterial);
        human.LearnTech(Assets.Find<Tech>("FLEETMAX1"));
        // FLEETMAX1 raises the cap, so one more fleet is allowed.
        Assert.True(human.CanConstructThisThere(newFleet, home));
    }

    [Fact]
    public void TradeSnapsToThePriceAndCloneLowersIt()
    {
        Player human = Human();
        human.CurrentMaterial = 10;
        human.CurrentScience = 1;
        human.CurrentHappiness = 0;
        Assert.Equal(3, human.GetTradePrice(ResourceType.Material, ResourceType.Happiness));
        human.LearnTech(Assets.Find<Tech>("CLONE"));
        // CLONE lowers material-for-happiness from 3 to 2; the other direction stays at 3.
        Assert.Equal(2, human.GetTradePrice(ResourceType.Material, ResourceType.Happiness));
        Assert.Equal(3, human.GetTradePrice(ResourceType.Happiness, ResourceType.Material));

        GameObject screen = Hud("Trade", "TradeScreen");
        TradeScreenManager trade = screen.GetComponent<TradeScreenManager>();
        trade.slider.value = 7;
        // At a price of 2, seven snaps to 6 material for 3 happiness.
        Assert.Equal(6, trade.CurrentlySelling.Cost);
        Assert.Equal(3, trade.CurrentlyBuying.Cost);
        Press(screen, "ResourceButtons/ToBuyButtons/mat");
        // Once material is also chosen to buy, the slider is locked.
        Assert.False(trade.slider.interactable);

        GameObject buttons = Shown("TradeButtons");
        // The fixed button shows a price of 1 here, unlike the 3 material it charges in Trade.
        Assert.Equal("1", Child<Text>(buttons, "MaterialForHappiness/Cost/Price").text);
        Press(buttons, "MaterialForHappiness");
        // 10 − 1 = 9 material and 0 + 1 = 1 happiness.
        Assert.Equal(9, human.CurrentMaterial);
        Assert.Equal(1, human.CurrentHappiness);
    }

    [Fact]
    public void ReplicantsTradeWithoutHappiness()
    {
        TestGame.Boot();
        PlayerManager pm = TestGame.Start(new List<PlayerInfo> { TestGame.Info("Replicant", "Replicants", false), TestGame.Info("Human", "Empire", false) });
        Player replicant = pm.ActivePlayer;
        // Happiness takes no part in the defaults: most is science over material, least material under science.
        replicant.CurrentHappiness = 9;
        replicant.CurrentMaterial = 2;
        replicant.CurrentScience = 5;
        TradeScreenManager trade = Hud("Trade", "TradeScreen").GetComponent<TradeScreenManager>();
        Transform buttons = trade.resButtonsGroup.transform;
        // Nine happiness would be the most held, but science (5) over material (2) decides what is
        // sold, and the happiness sell button is hidden.
        Assert.Equal(ResourceType.Science, trade.CurrentlySelling.Type);
        Assert.False(buttons.Find("ToSellButtons/hap").gameObject.activeSelf);
        replicant.CurrentHappiness = 0;
        // The screen is opened again to recompute the defaults: with happiness at 0, the least
        // held, material is still the one bought.
        Hud("Trade", "TradeScreen");
        Assert.Equal(ResourceType.Material, trade.CurrentlyBuying.Type);

        // The next human's screen offers happiness again.
        TestGame.Press("HUD/EndTurn");
        // The assertion fails if RunUntil reports that the human's turn did not come back within
        // its limit.
        Assert.True(Host.RunUntil(() => Flow.Instance.HumanTurn, 400));
        Assert.NotSame(replicant, pm.ActivePlayer);
        Hud("Trade", "TradeScreen");
        // The same button group serves the next player, now with both happiness buttons shown.
        Assert.True(buttons.Find("ToSellButtons/hap").gameObject.activeSelf && buttons.Find("ToBuyButtons/hap").gameObject.activeSelf);
    }

    [Fact]
    public void TributeCost()
    {
        Player human = Human("Empire", "Farmers");
        // The tribute depends on the turn; turn 8 gives Farmers 4 happiness and Bandits 9
        // material.
        PlayerManager.Instance.TurnCount = 8;
        Player farmers = PlayerManager.Instance.players.First(p => p.playerInfo.PlayerName == "AI Farmers");
        ResourceCost tribute = GAMEPLAY_VARIABLES.GET_WAR_TRIBUTE_COST(farmers);
        Assert.Equal(4, tribute.Cost);
        Assert.Equal(ResourceType.Happiness, tribute.Type);

        // The bandits are always at war: 9 material at turn 8, refused while unaffordable.
        DiploClanItem bandits = Hud("Diplomacy", "Diplomacy").GetComponentsInChildren<DiploClanItem>().Single(r => r.player.playerInfo.PlayerName == "Bandits");
        Assert.Equal("PAY TRIBUTE: 9", bandits.PayButton.GetComponentInChildren<Text>().text);
        human.CurrentMaterial = 8;
        TestGame.Press(bandits.PayButton.gameObject);
        // With 8 material, one short, the press charges nothing and the war goes on.
        Assert.Equal(8, human.CurrentMaterial);
        Assert.True(bandits.player.IsAtWarWith(human));
        human.CurrentMaterial = 9;
        TestGame.Press(bandits.PayButton.gameObject);
        // With exactly 9, the tribute takes it all and the war ends.
        Assert.Equal(0, human.CurrentMaterial);
        Assert.False(bandits.player.IsAtWarWith(human));
    }
}
