/*
 * Holds one participant's game state: three resource counters, owned planets and fleets, learned
 * techs, explored and scanned planets, and diplomatic relations. SetUp seeds the tech bank,
 * starting techs and resources and, for monster races, wandering fleets on protected worlds;
 * SetUpDiplomacy then builds one relationship per other player. Actions such as BuyTech and
 * ConstructThis spend resources through ConsumeResource and then call the virtual hooks
 * IncomeChanged or OnActionDone, which do nothing here so that a subclass can react. The
 * Compute...Ids methods flatten the object lists into id lists, and GetIncome adds per-turn income
 * summed from race bonuses, permanent techs, planets and fleets.
 */
using System;
using Homebrew;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
    #region Resources

    /// <summary>
    /// Starting values; SetUp replaces all three for races it handles as MinorRace or Race.
    /// </summary>
    [Foldout("Resources", true)] public int CurrentMaterial = 2;
    public int CurrentScience = 2;
    public int CurrentHappiness = 2;

    #endregion


    [Header("General")] public PlayerInfo playerInfo;

    #region Owned

    [Foldout("Owned", true)] public List<Planet> OwnedPlanets;
    /// <summary>
    /// Each id list mirrors its object list only right after the matching Compute...Ids call, which
    /// rebuilds it from scratch.
    /// </summary>
    public List<int> OwnedPlanetIds;
    public List<Fleet> OwnedFleets;
    public List<int> OwnedFleetIds;

    #endregion

    #region Tech Related

    [Foldout("Tech", true)] public List<Tech> LearnedTechs;

    /// <summary>
    /// Filled by computeTechIds with each learned tech's Name, the same key HasTech(string) matches
    /// on.
    /// </summary>
    public List<string> learnedTechIds;

    public TechBank techBank;

    #endregion

    [Header("Diplomacy")] public List<PlayerRelationship> Diplomacy;

    [Header("Score and Objectives")] public int CurrentScore;

    public List<Planet> ExploredPlanets;
    public List<int> ExploredPlanetIds;
    public List<Planet> ScannedPlanets;
    public List<int> ScannedPlanetIds;

    /// <summary>
    /// Exact type comparison, so only an object whose runtime type is UserPlayer counts, not a
    /// further subclass.
    /// </summary>
    public bool IsUserPlayer() {
        return GetType() == typeof(UserPlayer);
    }

    public void SetUp() {
        // The tech bank is fetched for every player, before and independent of the race checks
        // below.
        techBank = ScienceManager.Instance.FetchRandomTechBank(3);

        var chosenRace = playerInfo.ChosenRace;
        if (chosenRace.GetType() == typeof(Race) ||  chosenRace.GetType() == typeof(MinorRace)) {
            // The race's starting techs are copied into a new list, so LearnTech adds to this
            // player's list and not to the race's.
            LearnedTechs = new List<Tech>(((MinorRace) chosenRace).StartingTechs);

            CurrentMaterial = ((MinorRace) chosenRace).StartingMaterial;
            CurrentHappiness = ((MinorRace) chosenRace).StartingHappiness;
            CurrentScience = ((MinorRace) chosenRace).StartingScience;
        }

        // The fleet list is reset before monster fleets are popped, so AddFleet starts from an
        // empty list.
        OwnedFleets = new List<Fleet>();
        if (playerInfo.ChosenRace.GetType() == typeof(MonsterRace)) PopWanderingFleets();

        // Left empty here; SetUpDiplomacy fills it once the full player list is known.
        Diplomacy = new List<PlayerRelationship>();
    }

    public void AISolve( PlayMakerFSM aiFlow ) {
        // The race's AI profile decides the turn, given this player and the state machine driving
        // the AI flow.
        playerInfo.ChosenRace.AIProfile.Solve(this, aiFlow);
    }

    /// <summary>
    /// For each protected world, repeatedly picks a random fleet template from the race whose
    /// MenaceValue fits the world's remaining MenaceLevel, builds it there and deducts its value.
    /// It stops when menace reaches zero, nothing fits or the cap is hit. Example: menace 5 with
    /// templates valued 2 and 4; if 4 is drawn, menace drops to 1, nothing fits and the loop
    /// breaks; if 2 is drawn twice, menace goes 3, then 1, then breaks.
    /// </summary>
    private void PopWanderingFleets() {
        Debug.Log("Starting popping fleets... for " + playerInfo.PlayerName +", protected worlds: " + GameSetup.Instance.ProtectedWorlds.Count);
        MonsterRace race = (MonsterRace) playerInfo.ChosenRace;
        foreach (Planet p in GameSetup.Instance.ProtectedWorlds) {
            int poppedCount = 0;
            // poppedCount caps the fleets popped per world, so a fleet with MenaceValue 0 cannot
            // loop forever.
            while (p.MenaceLevel > 0 && poppedCount < ModifierBank.Instance.GetMaxFleets()) {
                poppedCount++;
                // Stores template indices, not fleets, because ConstructNewFleet takes an index
                // into the same ChosenRace.Fleets list.
                List<int> fittingFleetIds = new List<int>();
                for (int i = 0; i < race.Fleets.Count; i++) {
                    if (race.Fleets[i].MenaceValue <= p.MenaceLevel) fittingFleetIds.Add(i);
                }

                if (fittingFleetIds.Count == 0) {
                    Debug.Log("NO MONSTER TO POP?" + p.MenaceLevel);
                    break;
                }

                int toPop = fittingFleetIds[UnityEngine.Random.Range(0, fittingFleetIds.Count)];
                ConstructNewFleet(p, toPop);
                // Deducted after construction; menace landing exactly on 0 ends the while loop.
                p.MenaceLevel -= race.Fleets[toPop].MenaceValue;
                Debug.Log("Fleet created... new menace: " + p.MenaceLevel);
            }
        }
    }

    public void computeTechIds() {
        // Rebuilt on every call, so the result is an empty list, never null, when no techs are
        // learned.
        learnedTechIds = new List<string>();

        if (LearnedTechs == null) return;

        foreach (Tech t in LearnedTechs) {
            learnedTechIds.Add(t.Name);
        }
    }
    public void ComputePlanetIds() {
        
        // Explored and scanned ids are refreshed here too, so one call updates all three planet id
        // lists.
        computeExplorePlanetIds();
        computeScannedPlanetIds();
        
        OwnedPlanetIds = new List<int>();

        if (OwnedPlanets == null) return;

        foreach (Planet p in OwnedPlanets) {
            // Ids come from each planet's DynamicData and keep the order of OwnedPlanets.
            OwnedPlanetIds.Add(p.DynamicData.PlanetId);
        }
    }
    private void computeExplorePlanetIds() {
        ExploredPlanetIds = new List<int>();

        if (ExploredPlanets == null) return;

        foreach (Planet p in ExploredPlanets) {
            ExploredPlanetIds.Add(p.DynamicData.PlanetId);
        }
    }
    private void computeScannedPlanetIds() {
        ScannedPlanetIds = new List<int>();

        if (ScannedPlanets == null) return;

        foreach (Planet p in ScannedPlanets) {
            ScannedPlanetIds.Add(p.DynamicData.PlanetId);
        }
    }

    public void ComputeFleetIds() {
        OwnedFleetIds = new List<int>();

        if (OwnedFleets == null) return;

        foreach (Fleet f in OwnedFleets) {

            // Ids keep the order of OwnedFleets.
            OwnedFleetIds.Add(f.FleetId);
        }
    }

    public void TestDefeat() {
        // Races flagged NeverDies are never defeated.
        if (playerInfo.ChosenRace.NeverDies) return;
        // The player survives while any non-null fleet or planet remains; destroyed Unity objects
        // compare equal to null and do not count.
        foreach (Fleet f in OwnedFleets)
            if (f != null) return;

        if (OwnedPlanets != null)
            foreach (Planet p in OwnedPlanets)
                if (p != null) return;

        DEFEAT();
    }

    protected virtual void DEFEAT() {
        // Virtual so a subclass can react to defeat; the base only removes the player from the
        // manager.
        PlayerManager.Instance.RemovePlayer(this);
    }

    public virtual void ExploreThisPlanet(Planet p) {
        // Duplicates are ignored, but the scan icon is refreshed even when the planet was already
        // explored.
        if (ExploredPlanets == null) ExploredPlanets = new List<Planet>();
        if (!ExploredPlanets.Contains(p)) ExploredPlanets.Add(p);

        p.updateScanIcon();
    }

    public bool HasExploredThisPlanet(Planet p) {
        if (ExploredPlanets == null) return false;
        return ExploredPlanets.Contains(p);
    }
    public void ScanThisPlanet(Planet p) {
        if (ScannedPlanets == null) ScannedPlanets = new List<Planet>();
        // The early return means objective progress, wormhole update and animation happen only on
        // the first scan of a planet.
        if (ScannedPlanets.Contains(p)) return;

        ScannedPlanets.Add(p);
        if (ObjectiveManager.Instance != null)
            ObjectiveManager.Instance.OnPlanetExplored(this, p);
        p.updateWormhole();
        p.updateScanIcon();
        // The animation plays only for the human player whose turn it currently is.
        if (IsUserPlayer() && this == PlayerManager.Instance.ActivePlayer)
            p.TriggerAnim("Scanned");
    }

    public bool HasScannedThisPlanet(Planet p) {
        if (ScannedPlanets == null) return false;
        return ScannedPlanets.Contains(p);
    }

    void SetupScience() {
    }

    public void BuyTech(Tech tech) {
        // Cost depends on the tech's level and on this player through GET_TECH_COST; the tech and
        // its bonus chain are learned before the hooks run, so refreshed displays see them.
        ConsumeResource(GAMEPLAY_VARIABLES.GET_TECH_COST(tech.Level, this));
        LearnTech(tech);

        IncomeChanged();
        OnActionDone();
    }

    /// <summary>
    /// Learning a tech also learns its BonusTech chain. The Contains check stops cycles: if A's
    /// bonus is B and B's bonus is A, learning A adds A, then B, then returns at A.
    /// </summary>
    public void LearnTech(Tech tech) {
        if (tech == null) return;

        if (LearnedTechs == null) LearnedTechs = new List<Tech>();
        if (LearnedTechs.Contains(tech)) return;
        LearnedTechs.Add(tech);

        if (tech.BonusTech != null) LearnTech(tech.BonusTech);
    }

    public int GetTechLevelAccess() {
        // Highest Level among learned techs, or 0 when none are learned.
        int level = 0;

        foreach (Tech t in LearnedTechs) if (t.Level > level) level = t.Level;

        return level;
    }

    public List<Construction> GetAvailableConstruction() {
        List<Construction> constructions = new List<Construction>();
        // Exact type match, so subclasses of Construction are not included; the same holds for
        // ShipModule below.
        foreach (Tech t in LearnedTechs)
            if (t.GetType() == typeof(Construction)) {
                constructions.Add((Construction) t);
            }

        return constructions;
    }
    public List<ShipModule> GetLearnedModules() {
        List<ShipModule> modules = new List<ShipModule>();
        foreach (Tech t in LearnedTechs)
            if (t.GetType() == typeof(ShipModule)) {
                modules.Add((ShipModule) t);
            }

        return modules;
    }

    public bool HasTech(string techID) {
        if (LearnedTechs == null) return false;
        foreach (Tech tech in LearnedTechs)
            if (tech.Name == techID)
                return true;

        return false;
    }
    public bool HasTech(Tech tech) {
        // A null tech counts as already learned.
        if (tech == null) return true;
        if (LearnedTechs == null) return false;
        return LearnedTechs.Contains(tech);
    }

    public Tech GetFirstBuyableTech() {
        
        // Returns the first tech in LinkedTechs order that is not owned, is allowed by the tech
        // tree and is affordable now; null if none.
        foreach (LinkedTech lt in TechTreeGenerator.Instance.LinkedTechs) {
            if (!HasTech(lt.tech)
                && TechTreeGenerator.Instance.CanPlayerBuyThisTech(lt.tech, this)
                && CanAffordThis(GAMEPLAY_VARIABLES.GET_TECH_COST(lt.tech.Level, this))
            ) {
                return lt.tech;
            }
        }

        return null;
    }

    public void ReinitFleetsActionPoints() {
        if (OwnedFleets == null) return;
        foreach (Fleet f in OwnedFleets) {
            // Null entries left by destroyed fleets are skipped.
            if (f == null) continue;
            f.ReinitActionPoints();
        }
    }

    public virtual void AddFleet(Fleet f) {
        if (OwnedFleets == null) OwnedFleets = new List<Fleet>();
        if (OwnedFleets.Contains(f)) return;
        OwnedFleets.Add(f);
    }

    /// <summary>
    /// Returns the lowest id in [0, fleet max) that no owned fleet uses as PilotId, or -1 when all
    /// are taken.
    /// </summary>
    int GetFreePilotId() {
        if (OwnedFleets == null) return 0;
        // Example: fleet max 3 with pilots 0 and 2 in use returns 1; with 0, 1 and 2 in use it
        // returns -1.
        for (int i = 0; i < GetFleetMax(); i++) {
            bool isFree = true;
            // Null and destroyed fleet entries hold no id.
            foreach (Fleet f in OwnedFleets) {
                if (f != null && f.PilotId == i) isFree = false;
            }

            if (isFree) return i;
        }

        return -1;
    }
    public virtual void RemoveFleet(Fleet f) {
        // Removing an unlisted fleet does nothing.
        if (OwnedFleets.Contains(f))
            OwnedFleets.Remove(f);
    }

    /// <summary>
    /// fleetId indexes the race's fleet templates, default 0. The new fleet starts with all its
    /// actions used, so it cannot act the turn it is built.
    /// </summary>
    public virtual void ConstructNewFleet(Planet p, int fleetId = 0) {

        // Human and AI players get different fleet prefabs.
        GameObject fleetGO = Instantiate(IsUserPlayer()? PrefabBank.Instance.FLEET : PrefabBank.Instance.NMI_FLEET);
        Fleet fleetScript = fleetGO.GetComponent<Fleet>();

        fleetScript.Setup(playerInfo.ChosenRace.Fleets[fleetId], this, p);
        fleetScript.UseAllActions();
        
        fleetScript.transform.parent = GameObject.Find("GALAXY").transform;
        // The pilot id is chosen before AddFleet, so the search covers only the fleets already
        // owned.
        fleetScript.SetPilotId(GetFreePilotId());

        AddFleet(fleetScript);
        if (this == PlayerManager.Instance.ActivePlayer && IsUserPlayer()) fleetScript.DisplayShip();
        FindObjectOfType<PortraitLayout>()?.Refresh();
        
        // Fires for every player, AI included.
        TutorialManager.Instance.ManuelEvent("TUTO_CONSTRUCTNEWFLEET");
    }

    /// <summary>
    /// Rebuilds a fleet from saved data; unlike ConstructNewFleet it spends no actions, shows no
    /// ship, refreshes no portraits and fires no tutorial event.
    /// </summary>
    public void CreateFleetWithData( FleetData data ) {
        GameObject fleetGO = Instantiate(IsUserPlayer()? PrefabBank.Instance.FLEET : PrefabBank.Instance.NMI_FLEET);
        Fleet fleetScript = fleetGO.GetComponent<Fleet>();

        fleetScript.SetupWithFleetData(data, this);
        
        fleetScript.transform.parent = GameObject.Find("GALAXY").transform;
        fleetScript.SetPilotId(GetFreePilotId());
        AddFleet(fleetScript);
    }

    public virtual void AddFleetToPortraits(Fleet f) {
    }

    /// <summary>
    /// Race base limit, plus one with the FLEETMAX1 tech.
    /// </summary>
    int GetFleetMax() {
        int fleetLimit = playerInfo.ChosenRace.BaseMaxFleet;
        if (HasTech("FLEETMAX1")) fleetLimit++;
        return fleetLimit;
    }

    public bool CouldBuildFleet() {
        if (OwnedFleets == null) OwnedFleets = new List<Fleet>();
        // A slot is free when the list is shorter than the limit or any entry is null. Example:
        // limit 3 with three entries, one destroyed, still returns true.
        if (OwnedFleets.Count < GetFleetMax()) return true;
        foreach (Fleet f in OwnedFleets) {
            if (f == null) {
                return true;
            }
        }

        return false;
    }
    public bool CanBuildFleet() {
        // Cost is checked before the slot count.
        if (!CanAffordThis(GAMEPLAY_VARIABLES.COST_TO_CREATE_FLEET)) return false;
        return CouldBuildFleet();
    }

    public int GetDefaultModuleSlotCount() {
        return playerInfo.ChosenRace.BaseModuleCount;
    }

    /// <summary>
    /// Each of the two module techs adds one slot: base 2 with both gives 4.
    /// </summary>
    public int GetMaxModuleSlot() {
        int slotCount = playerInfo.ChosenRace.BaseModuleCount;
        if (HasTech("MODULE1")) slotCount++;
        if (HasTech("MODULE2")) slotCount++;

        return slotCount;
    }

    public Sprite GetPortraitSpriteForFleet(Fleet f) {
        return playerInfo.ChosenRace.FightPortrait;
    }

    public void ConstructThis(Construction c, Planet planet) {
        Debug.Log("construct this " + c.Name);
        switch (c.Name) {
            case "NEW_FLEET":
                // When no fleet can be built the method returns before spending anything or ending
                // the action.
                if (!CanBuildFleet()) return;
                ConstructNewFleet(planet);
                break;
            default:
                planet.ConstructThisHere(c);
                break;
        }

        // Runs after either branch, so a planet construction is paid for after ConstructThisHere
        // returns.
        ConsumeResource(c.GetCost());
        OnActionDone();
    }

    public bool CanConstructThisThere(Construction c, Planet p) {
        if (!CanAffordThis(c.GetCost())) return false;
        if (!p.HasPrerequisite(c)) return false;
        if (c.Name == "NEW_FLEET" && !CanBuildFleet()) return false;
        // Other constructions are built once per planet, as the shipyard screen allows.
        if (c.Name != "NEW_FLEET" && p.HasConstructedThis(c)) return false;

        return true;
    }

    int GetPlanetRank(Planet planet) {
        // Rank is the planet's index in OwnedPlanets, -1 when it is not owned.
        if (OwnedPlanets == null) return -1;
        for (int i = 0; i < OwnedPlanets.Count; i++) {
            if (OwnedPlanets[i] == planet) return i;
        }

        return -1;
    }

    public Planet GetNextRankPlanet(Planet planet) {
        if (OwnedPlanets == null) return null;
        int currentRank = GetPlanetRank(planet);
        // Null when the planet is not owned or is the last one.
        if (currentRank < 0 || currentRank + 1 >= OwnedPlanets.Count) return null;

        return OwnedPlanets[currentRank + 1];
    }

    /// <summary>
    /// Colonizes unowned neighbours of the planet, then carries the remainder to the next owned
    /// planet in rank order. Example: count 3 and one free neighbour colonizes one, then recurses
    /// with 2 from the next owned planet. Returns false when owned planets run out first; planets
    /// already colonized stay colonized.
    /// </summary>
    public bool ExpandRecursive(int planetCount, Planet planet) {
        int toColonize = planetCount;
        foreach (Planet p in planet.ConnectedPlanets) {
            if (toColonize > 0 && p.Owner == null) {
                p.Colonize(this, false, 0);
                toColonize--;
            }
        }

        if (toColonize > 0) {
            Planet nextPlanet = GetNextRankPlanet(planet);
            if (nextPlanet == null) {
                Debug.Log("breaking expand prematurely");
                return false;
            }

            return ExpandRecursive(toColonize, nextPlanet);
        }

        return true;
    }

    public virtual void AddPlanet(Planet p) {
        if (OwnedPlanets == null) OwnedPlanets = new List<Planet>();
        if (!OwnedPlanets.Contains(p)) OwnedPlanets.Add(p);
    }

    public void RemovePlanet(Planet p) {
        if (OwnedPlanets == null) return;
        if (!OwnedPlanets.Contains(p)) return;

        OwnedPlanets.Remove(p);
    }

    public ResourceType HasMostOrLeastOf(bool most) {
        if (!most) return HasLeastOf();
        return HasMostOf();
    }
    public ResourceType HasMostOf() {
        // Happiness is ignored for REPLICANT races. Ties favour Happiness, then Material: material
        // 4, science 4, happiness 3 returns Material.
        if (!HasPerk("REPLICANT") && CurrentHappiness >= CurrentMaterial && CurrentHappiness >= CurrentScience)
            return ResourceType.Happiness;
        if (CurrentMaterial >= CurrentScience) return ResourceType.Material;
        if (CurrentScience >= CurrentMaterial) return ResourceType.Science;
        return ResourceType.Material;
    }
    public ResourceType HasLeastOf() {
        // Same ordering as HasMostOf with lowest instead of highest; material 2, science 2,
        // happiness 5 returns Material.
        if (!HasPerk("REPLICANT") && CurrentHappiness <= CurrentMaterial && CurrentHappiness <= CurrentScience)
            return ResourceType.Happiness;
        if (CurrentMaterial <= CurrentScience) return ResourceType.Material;
        if (CurrentScience <= CurrentMaterial) return ResourceType.Science;
        return ResourceType.Happiness;
    }

    public int GetTradePrice(ResourceType selling, ResourceType buying) {
        // Only selling Material for Happiness gets the lower price, and only with the CLONE tech.
        if (selling == ResourceType.Material && buying == ResourceType.Happiness && HasTech("CLONE")) return 2;
        return 3;
    }

    public int GetCurrentResource(ResourceType type) {
        switch (type) {
            case ResourceType.Material:
                return CurrentMaterial;
            case ResourceType.Happiness:
                return CurrentHappiness;
            case ResourceType.Science:
                return CurrentScience;
            default:
                // Any other resource type reads as 0.
                return 0;
        }
    }

    public virtual void GetIncome() {
        // All three incomes are computed from the current state before any counter changes.
        CurrentMaterial += GetMaterialIncome();
        CurrentScience += GetScienceIncome();
        CurrentHappiness += GetHappinessIncome();
    }

    public int GetMaterialIncome() {
        int materialIncome = 0;
        if (HasTech("PERMAMAT")) materialIncome++;

        // Flat race bonus added to the per-turn income.
        if (playerInfo.ChosenRace.GetType() == typeof(MinorRace) || playerInfo.ChosenRace.GetType() == typeof(Race))
            materialIncome += ((MinorRace) playerInfo.ChosenRace).BonusMaterialIncome;

        if (OwnedPlanets != null)
            foreach (Planet p in OwnedPlanets)
                materialIncome += p.GetMaterialIncome();

        if (OwnedFleets != null)
            foreach (Fleet f in OwnedFleets)
                materialIncome += f.GetMaterialIncome();

        return materialIncome;
    }

    public int GetHappinessIncome() {
        int happinessIncome = 0;
        // NOHAPGAIN zeroes the whole happiness income, including any planet or fleet contribution,
        // negative or positive.
        if (HasPerk("NOHAPGAIN")) return 0;
        if (HasTech("PERMAHAP")) happinessIncome++;
        if (playerInfo.ChosenRace.GetType() == typeof(MinorRace) || playerInfo.ChosenRace.GetType() == typeof(Race))
            happinessIncome += ((MinorRace) playerInfo.ChosenRace).BonusHappinessIncome;

        if (OwnedPlanets != null)
            foreach (Planet p in OwnedPlanets)
                happinessIncome += p.GetHappinessIncome();

        if (OwnedFleets != null)
            foreach (Fleet f in OwnedFleets) {
                happinessIncome += f.GetHappinessIncome();
            }

        return happinessIncome;
    }

    public int GetScienceIncome() {
        int scienceIncome = 0;
        // Creates an empty fleet list as a side effect when none exists.
        if (OwnedFleets == null) OwnedFleets = new List<Fleet>();
        if (HasTech("PERMASCI")) scienceIncome++;

        if (playerInfo.ChosenRace.GetType() == typeof(MinorRace) || playerInfo.ChosenRace.GetType() == typeof(Race))
            scienceIncome += ((MinorRace) playerInfo.ChosenRace).BonusScienceIncome;

        if (OwnedPlanets != null)
            foreach (Planet p in OwnedPlanets)
                scienceIncome += p.GetScienceIncome();
        if (OwnedFleets != null)
            foreach (Fleet f in OwnedFleets) {
                scienceIncome += f.GetScienceIncome();
            }

        return scienceIncome;
    }

    public virtual void ConsumeResource(ResourceCost cost) {
        // Subtracts without a floor; CanAffordThis is the separate check.
        if (cost.Type == ResourceType.Happiness) CurrentHappiness -= cost.Cost;
        if (cost.Type == ResourceType.Material) CurrentMaterial -= cost.Cost;
        if (cost.Type == ResourceType.Science) CurrentScience -= cost.Cost;
    }

    public bool CanAffordThis(ResourceCost cost) {
        if (cost.Type == ResourceType.Happiness) return CurrentHappiness >= cost.Cost;
        if (cost.Type == ResourceType.Material) return CurrentMaterial >= cost.Cost;
        // Any type other than the three resources is never affordable.
        return cost.Type == ResourceType.Science && CurrentScience >= cost.Cost;
    }

    public virtual void GetResource(ResourceCost resource) {
        if (resource.Type == ResourceType.Happiness) CurrentHappiness += resource.Cost;
        if (resource.Type == ResourceType.Material) CurrentMaterial += resource.Cost;
        if (resource.Type == ResourceType.Science) CurrentScience += resource.Cost;
    }

    public virtual void GetResource( MixedResourcesInfo resource ) {
        CurrentHappiness += resource.Happiness;
        CurrentMaterial += resource.Material;
        CurrentScience += resource.Science;
    }
    
    

    public bool HasPerk(string perkId) {
        if (playerInfo.ChosenRace == null) return false;
        // Only an object of exactly type Race carries perks; every other race type reports none.
        if( playerInfo.ChosenRace.GetType() != typeof(Race)) return false;
        return ((Race)playerInfo.ChosenRace).Perks.Contains(perkId);
    }

    public void OnEnemyFleetDestroyed() {
        // SCAVENGE grants a random mixed reward with arguments 2 and 4; HAPONKILLSHIP adds a flat
        // 2 Happiness, and both can apply.
        if (HasPerk("SCAVENGE")) GetResource(UTILS.GetRandomMixedResource(2, 4));
        if (HasPerk("HAPONKILLSHIP")) GetResource(new ResourceCost() {Cost = 2, Type = ResourceType.Happiness});
    }

    public void setUpOmniscience() {
        // OMNISCIENT races explore every Planet in the scene at once.
        if (playerInfo.ChosenRace.GetType() == typeof(Race) &&
            ((Race) playerInfo.ChosenRace).Perks.Contains("OMNISCIENT"))
            foreach (Planet p in FindObjectsOfType<Planet>()) {
                p.ExploreWith(this);
            }
    }

    public void SetUpDiplomacy(List<Player> players) {
        // Rebuilt from scratch, one entry per other player, keyed by player name and starting at
        // modifier 0.
        Diplomacy = new List<PlayerRelationship>();
        foreach (Player p in players) {
            if (p == this) continue;
            PlayerRelationship relation = new PlayerRelationship();
            relation.playerName = p.playerInfo.PlayerName;
            relation.Modifier = 0;
            relation.relationship = PlayerRelationship.Relationship.Neutral;
            // This player's IsAlwaysAtWar flag puts it at war with everyone, whatever the other
            // players' flags.
            if (playerInfo.IsAlwaysAtWar) relation.relationship = PlayerRelationship.Relationship.War;
            Diplomacy.Add(relation);
        }
    }

    public PlayerRelationship GetRelationshipWith(Player player) {
        // Matches by player name and returns the first match, or null when none is found.
        foreach (PlayerRelationship pr in Diplomacy)
            if (pr.playerName == player.playerInfo.PlayerName)
                return pr;

        return null;
    }

    public bool IsAtWarWith(Player player) {
        return GetRelationshipWith(player).relationship == PlayerRelationship.Relationship.War;
    }

    public float GetDiploCoeffFor(Player player) {
        // War yields -1; every other relationship yields 1.
        if (GetRelationshipWith(player).relationship == PlayerRelationship.Relationship.War) return -1;
        return 1;
    }

    public void MakePeaceWith(Player player) {
        // Changes only this player's side of the relationship.
        GetRelationshipWith(player).relationship = PlayerRelationship.Relationship.Neutral;
    }

    public virtual void IncomeChanged() {
    }

    public virtual void OnActionDone() {
    }
}

[Serializable]
public class PlayerInfo {
    public string PlayerName;
    public bool IsAIControlled;
    public bool IsAlwaysAtWar;
    public BaseRace ChosenRace;
}
