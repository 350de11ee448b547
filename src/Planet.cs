/*
 * Models one star-map node: it holds the planet's saved state in DynamicData, builds its income
 * slot table from Info and randomly rolled natural resources, and keeps its visuals in step with
 * the human player's exploration. SetupPlanet() creates a fresh planet and
 * SetupPlanet(PlanetDynamicData) restores one; one of them must run before the income, population
 * or fog methods, which index DynamicData.Incomes and IncomesChosen. Colonize, Grab, AddPop and
 * LosePop change owner and population, then refresh displays and the owner's income. Fleets
 * register through OrbitPlanet and LeavePlanet, and that orbiting list drives blockade checks,
 * reachability and fleet placement.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Homebrew;


public class Planet : Highlightable
{
    /// <summary>
    /// Next id to hand out; SetupPlanet() takes the current value and then increments it, so
    /// planets set up in turn get consecutive ids.
    /// </summary>
    public static int CURRENT_PLANET_ID;

    [Homebrew.Foldout("Game rules", true)]
    public PlanetInfo Info;
    /// <summary>
    /// Serializable state; GetDynamicData refreshes its position and Info before handing it out,
    /// and SetupPlanet(PlanetDynamicData) adopts it back.
    /// </summary>
    public PlanetDynamicData DynamicData;
    /// <summary>
    /// Neighbours in the map graph, rebuilt from DynamicData.ConnectedPlanetIds by
    /// CreateConnectedPlanetsFromConnectionsIds and used for fog, reachability, radar exploration
    /// and drawn links.
    /// </summary>
    public List<Planet> ConnectedPlanets;
    /// <summary>
    /// When above zero, SetupPlanet() grants a one-time fight reward and sets ExplorationValue to
    /// 2.
    /// </summary>
    public int MenaceLevel;

    public float SeedValue;

    /// <summary>
    /// Resources that passed their roll in assignNaturalResources; setupResourcesSlots turns them
    /// into extra income options per planet level.
    /// </summary>
    private List<NaturalResource> naturalResources;

    [Homebrew.Foldout("Flow", false)]
    public bool MarkedForMovingFleet;

    [Homebrew.Foldout("Art", true)]
    public GameObject Visual;
    public Transform VisualParent;
    public GameObject LineRendererPrefab;
    public GameObject UnexploredVisual;
    public GameObject BlipVisual;
    public GameObject Fog;
    public GameObject PopDisplayModel;
    public GameObject MatDisplayModel;
    public GameObject SciDisplayModel;
    public GameObject HapDisplayModel;
    public GameObject ConstructionIcon;
    public TMPro.TextMeshPro NameText;
    public TMPro.TextMeshPro BeaconNameText;
    /// <summary>
    /// Line objects drawn to each neighbour, built by displayConnections on first use and switched
    /// off by hideConnections.
    /// </summary>
    private List<GameObject> connectionLines;
    public GameObject WormholeGO;
    public GameObject WarningSign;
    public GameObject ScanIcon;
    public Animator animator;

    [Homebrew.Foldout("Sound", true)]
    public SoundInfo OnBombed;

    /// <summary>
    /// Fleets currently parked here, created on first use; a fleet appears at most once because
    /// OrbitPlanet ignores repeats.
    /// </summary>
    private List<Fleet> OrbitingFleets;

    /// <summary>
    /// Radius of the half circles on which UpdateFleetsPositions places orbiting fleets.
    /// </summary>
    [Homebrew.Foldout("Orbit", true)]
    public float FleetOrbitingDistance = 1f;


    /// <summary>
    /// Linear scan of every active Planet in the scene, so the cost grows with map size; returns
    /// null when no planet has that id.
    /// </summary>
    public static Planet GetPlanetById(int id)
    {
        foreach (var p in FindObjectsOfType<Planet>())
        {
            if (p.DynamicData.PlanetId == id)
                return p;
        }
        return null;
    }

    /// <summary>
    /// Copies the live transform position and Info into DynamicData so the returned object is
    /// current; it returns the field itself, so later changes to it affect this planet.
    /// </summary>
    public PlanetDynamicData GetDynamicData()
    {
        DynamicData.LocalPosition = transform.localPosition;
        DynamicData.Info = Info;
        return DynamicData;
    }

    /// <summary>
    /// Restores a planet from saved data. Ownership and displays refresh before the visual is
    /// rebuilt; if Info or its Visual is missing, the old visual is still destroyed and the planet
    /// is left with none.
    /// </summary>
    public void SetupPlanet(PlanetDynamicData dynamicData)
    {
        DynamicData = dynamicData;
        Info = dynamicData.Info;
        transform.localPosition = dynamicData.LocalPosition;
        this.SetOwnershipSign();
        UpdatePopDisplay();
        UpdateProductionDisplay();

        if (Visual != null)
        {
            Destroy(Visual);
        }


        if (dynamicData.Info == null || dynamicData.Info.Visual == null)
        {
            Debug.Log("planet loaded without data...");
            return;
        }
        Visual = Instantiate(dynamicData.Info.Visual, VisualParent);
        Visual.transform.localPosition = Vector3.zero;

    }

    /// <summary>
    /// Creates fresh state from Info: the next id, a name, rolled natural resources and then the
    /// income slot table, in that order because setupResourcesSlots reads the resources just
    /// rolled.
    /// </summary>
    public void SetupPlanet()
    {
        DynamicData = new PlanetDynamicData();
        DynamicData.PlanetId = CURRENT_PLANET_ID;
        DynamicData.ExplorationValue = Info.BaseExplorationValue;
        CURRENT_PLANET_ID++;
        this.SetOwnershipSign();
        UpdatePopDisplay();
        UpdateProductionDisplay();

        if (Visual != null)
        {
            Destroy(Visual);
        }

        Visual = Instantiate(Info.Visual, VisualParent);
        Visual.transform.localPosition = Vector3.zero;

        // An empty Info.Name means a generated name; planets with BaseExplorationValue 0 get one
        // prefixed with the translated BEACON word, which updatePlanetName later shows in
        // BeaconNameText instead of NameText.
        if (Info.Name == "")
        {
            if (Info.BaseExplorationValue == 0)
            {
                DynamicData.PlanetName = UTILS.GetRandomPlanetName(LocalizationManager.GetTranslation("BEACON") + " ");
            }
            else
            {
                DynamicData.PlanetName = UTILS.GetRandomPlanetName();
            }
        }
        else
        {
            DynamicData.PlanetName = Info.Name;
        }


        this.assignNaturalResources();
        this.setupResourcesSlots();

        // The flag is consumed once by IsThereFightReward, and ExplorationValue 2 replaces the
        // base value copied above.
        if (MenaceLevel > 0)
        {
            //a fight is given...
            DynamicData.HasFightReward = true;
            DynamicData.ExplorationValue = 2;
        }
       
    }

    /// <summary>
    /// Swaps the planet type and regenerates everything, including a new id taken from
    /// CURRENT_PLANET_ID.
    /// </summary>
    public void ResetUpPlanetWithInfo(PlanetInfo info)
    {
        Info = info;
        SetupPlanet();
    }
    /// <summary>
    /// Rolls each potential resource independently. The test passes when Random.value exceeds 1 -
    /// p*mod, so with chance about p*mod: with p 0.3 and mod 1 the roll must beat 0.7, roughly 30%.
    /// A product of 1 or more nearly always passes.
    /// </summary>
    private void assignNaturalResources()
    {
        this.naturalResources = new List<NaturalResource>();

        float probMod = ModifierBank.Instance.GetNaturalResourcesProbabilityModifier();

        int count = 0;
        foreach (PotentialResource pResource in Info.PotentialResources)
        {
            float roll = UnityEngine.Random.value;
            if (UnityEngine.Random.value > (1 - pResource.GetProbability() * probMod))
            {
                this.naturalResources.Add(pResource.Resource);
                count++;
            }
        }
    }

    /// <summary>
    /// Returns how many levels the natural resources span: the highest PlanetLevel plus one.
    /// Resources at levels 0 and 2 give 3; no resources give 0.
    /// </summary>
    public int GetMaxNResourceLevel()
    {
        int max = -1;

        foreach (NaturalResource nRes in this.naturalResources)
        {
            if (nRes.PlanetLevel > max)
            {
                max = nRes.PlanetLevel;
            }
        }

        return max + 1;
    }

    /// <summary>
    /// Builds a new list of the resources whose PlanetLevel equals level; empty when none match.
    /// </summary>
    public List<NaturalResource> GetNaturalResourcesAtLevel(int level)
    {
        List<NaturalResource> atLevel = new List<NaturalResource>();
        foreach (NaturalResource nRes in this.naturalResources)
        {
            if (nRes.PlanetLevel == level)
                atLevel.Add(nRes);
        }

        return atLevel;
    }
    public void SetWormhole(bool set)
    {
        DynamicData.HasWormhole = set;
    }

    //Astronavigation

    public List<int> GetConnectedPlanetIds()
    {
        List<int> ids = new List<int>();
        foreach (var c in ConnectedPlanets)
            ids.Add(c.DynamicData.PlanetId);

        return ids;
    }

    /// <summary>
    /// Stores neighbour ids in DynamicData so the graph can be saved;
    /// CreateConnectedPlanetsFromConnectionsIds reverses this.
    /// </summary>
    public void GatherConnectionIds()
    {
        DynamicData.ConnectedPlanetIds = this.GetConnectedPlanetIds();
    }

    /// <summary>
    /// Rebuilds ConnectedPlanets by matching saved ids against the given planets, or all active
    /// scene planets by default, then forces new connection lines. Saved ids with no matching
    /// planet are dropped.
    /// </summary>
    public void CreateConnectedPlanetsFromConnectionsIds(Planet[] allPlanets = null)
    {
        if (allPlanets == null)
            allPlanets = FindObjectsOfType<Planet>();

        this.ConnectedPlanets = new List<Planet>();
        foreach (Planet p in allPlanets)
        {
            if (DynamicData.ConnectedPlanetIds.Contains(p.DynamicData.PlanetId))
            {
                this.ConnectedPlanets.Add(p);
            }
        }
        displayConnections(true);
    }

    /// <summary>
    /// The first call, or forceInit, builds one line per neighbour from current world positions and
    /// needs a scene object named CONNECTIONS; later calls only reactivate the existing lines, so
    /// they do not follow planets that have moved.
    /// </summary>
    public void displayConnections(bool forceInit = false)
    {
        
        if (connectionLines == null || forceInit)
        {
            //generate once
            connectionLines = new List<GameObject>();
            GameObject connections = GameObject.Find("CONNECTIONS");
            foreach (var c in ConnectedPlanets)
            {
                GameObject go = Instantiate(LineRendererPrefab);
                go.transform.parent = connections.transform;
                LineRenderer rend = go.GetComponent<LineRenderer>();
                rend.SetPosition(0, transform.position);
                rend.SetPosition(1, c.transform.position);
                connectionLines.Add(go);
            }
        }
        else
        {
            //display connections
            foreach (GameObject go in connectionLines)
            {
                go.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Assumes the lines exist; UpdateFogOfWar calls displayConnections before reaching this, which
    /// builds them.
    /// </summary>
    void hideConnections()
    {
        foreach (GameObject go in connectionLines)
        {
            go.SetActive(false);
        }
    }

    public void MarkAsTargetForMovingFleet(bool marked)
    {
        MarkedForMovingFleet = marked;
        if (marked)
            Highlight();
        else
            Unhighlight();


    }

    /// <summary>
    /// triggerId must name a trigger in the animator; this class uses Explored, Unexplored, Hidden,
    /// Colonized, Blocus and Bombed.
    /// </summary>
    public void TriggerAnim(string triggerId)
    {
        animator.SetTrigger(triggerId);
    }

    /// <summary>
    /// Builds one income row per population slot; the row count is the larger of the base income
    /// count and the natural-resource level span. Each row holds that level's base income, if any,
    /// plus natural-resource options, capped at two entries; an empty row gets a blank placeholder.
    /// Example: two base incomes and resources at levels 0 and 2 give [base0, res0], [base1],
    /// [res2]. Every row's choice starts at -1, meaning no job chosen.
    /// </summary>
    private void setupResourcesSlots()
    {
        this.DynamicData.Incomes = new List<List<UnlockableResource>>();

        this.DynamicData.IncomesChosen = new List<int>();

        //we start with the base Income of the planet type
        //then go through each natural resource we own
        //no natural resource = base income
        int level = 0;
        for (int i = Mathf.Max(Info.Incomes.Count, GetMaxNResourceLevel()); i > 0; i--)
        {
            List<UnlockableResource> atLevel = new List<UnlockableResource>();

            if (level < Info.Incomes.Count)
            {
                atLevel.Add(Info.Incomes[level]);
            }

            foreach (NaturalResource nResource in this.GetNaturalResourcesAtLevel(level))
            {
                atLevel.Add(nResource.UnlockableIncome);
                // The cap is checked after adding, so when a base income is present only one
                // natural resource fits.
                if (atLevel.Count >= 2)
                    break;
            }

            if (atLevel.Count == 0)
            {
                atLevel.Add(new UnlockableResource());
            }

            DynamicData.Incomes.Add(atLevel);
            DynamicData.IncomesChosen.Add(-1);
            level += 1;
        }
    }

    /// <summary>
    /// rank selects the population row and id the option within it; an unchosen row holds -1 and so
    /// matches no option.
    /// </summary>
    public bool IsItIncomeChosen(int rank, int id)
    {
        //0 start at the planet type's base income
        //1 first natural resource level
        //etc...
        return DynamicData.IncomesChosen[rank] == id;
    }

    /// <summary>
    /// An option with no TechToUnlock is always available; otherwise the player must own that tech.
    /// </summary>
    public bool HasTechForThisSlot(int level, int option, Player player)
    {
        UnlockableResource res = DynamicData.Incomes[level][option];
        if (res.TechToUnlock == null)
            return true;

        return player.HasTech(res.TechToUnlock);
    }

    /// <summary>
    /// Scans rows in order and returns the dominant type of the first option with any nonzero
    /// income; Science when none has income.
    /// </summary>
    public ResourceType GetFirstResource()
    {
        foreach (List<UnlockableResource> res_list in DynamicData.Incomes)
        {
            foreach (UnlockableResource res in res_list)
            {
                if (res.Income.GetTotalValue() != 0)
                    return res.Income.GetDominantType();
            }
        }

        return ResourceType.Science;
    }

    /// <summary>
    /// Records the construction and refreshes income and icons, so an owner is required. CONSVP
    /// notifies the objective system and RADAR explores every neighbour for the owner.
    /// </summary>
    public void ConstructThisHere(Construction c)
    {
        if (DynamicData.Constructions == null)
        {
            DynamicData.Constructions = new List<Construction>();
        }

        this.DynamicData.Constructions.Add(c);
        this.Owner.IncomeChanged();
        this.UpdateProductionDisplay();
        updateConstructionDisplay();

        if (c.Name == "CONSVP")
            ObjectiveManager.Instance.OnSpecialConstruction(this.Owner, this.transform.position);

        if (c.Name == "RADAR")
        {
            foreach (var p in ConnectedPlanets)
                p.ExploreWith(this.Owner);
        }
    }

    public bool HasConstructedThis(Construction c)
    {
        if (DynamicData.Constructions == null)
            return false;

        return DynamicData.Constructions.Contains(c);
    }

    /// <summary>
    /// Matches by Name, so any construction instance with that name counts.
    /// </summary>
    public bool HasConstructedThis(string   constructionName)
    {
        if (DynamicData.Constructions == null)
            return false;

        foreach(Construction c in  DynamicData.Constructions)
        {
            if (c.Name == constructionName)
                return true;
        }

        return false;
    }

    /// <summary>
    /// No prerequisite means always buildable; otherwise the prerequisite must already be built
    /// here.
    /// </summary>
    public bool HasPrerequisite(Construction c)
    {
        if (c.ConstructionPrerequisite == null)
            return true;

        return this.HasConstructedThis(c.ConstructionPrerequisite as Construction);
    }

    public bool ExploreWith(Fleet f)
    {
        return this.ExploreWith(f.Owner);
    }

    /// <summary>
    /// Returns false with no side effects when the player had already explored it. Otherwise marks
    /// it explored, refreshes fog here and on every neighbour, since they may now show as adjacent,
    /// and reports whether an exploration reward applies.
    /// </summary>
    public bool ExploreWith(Player player)
    {
        //if it has already been
        if (player.HasExploredThisPlanet(this))
        {
            return false;
        }
        player.ExploreThisPlanet(this);
        UpdateFogOfWar(player);
        updatePlanetName();
        foreach (Planet p in this.ConnectedPlanets)
            p.UpdateFogOfWar(player);

        return this.IsThereExplorationReward(player);
    }

    /// <summary>
    /// No reward while any other player's fleet orbits, or when ExplorationValue is 0.
    /// </summary>
    private bool IsThereExplorationReward(Player p)
    {
        if (this.HasEnemyOrbiting(p))
            return false;

        if (DynamicData.ExplorationValue == 0)
            return false;

        return true;
    }

    /// <summary>
    /// Same gates as the exploration reward, then hands out the fight flag once and clears it, so a
    /// second call returns false.
    /// </summary>
    public bool IsThereFightReward(Player p)
    {
        if (this.HasEnemyOrbiting(p))
            return false;

        if (DynamicData.ExplorationValue == 0)
            return false;

        if (DynamicData.HasFightReward)
        {
            DynamicData.HasFightReward = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Acts only for a player whose exact type is UserPlayer; other players, subclasses included,
    /// leave visuals untouched. Chooses one of three states: explored (or the OMNISCIENT perk),
    /// unexplored but next to an explored planet, or hidden as a blip with its connection lines
    /// off.
    /// </summary>
    public void UpdateFogOfWar(Player player)
    {
        if (player == null)
            return;

        if (player.GetType() != typeof(UserPlayer))
            return;

        this.updateWarningSign();
        this.updateOwnable();



        bool is_explored;

        if (player.HasPerk("OMNISCIENT"))
        {
            is_explored = true;
        }
        else
        {
            is_explored = player.HasExploredThisPlanet(this);
        }

       


        // Runs before the state branches so connectionLines exists when the hidden branch hides
        // it.
        this.displayConnections();

        this.UnexploredVisual.SetActive(!is_explored);
        if (this.Visual != null)
            this.Visual.SetActive(is_explored);
        this.BlipVisual.SetActive(false);

        //animate fog effect
        if (is_explored)
        {
            this.TriggerAnim("Explored");
            this.displayOrbitingFleets();
            return;
        }
        
        //if a neighbour has been explored
        //this planet shows on display with another blip

        if (hasExploredNeighbour(player))
        {
            this.TriggerAnim("Unexplored");
            this.UnexploredVisual.SetActive(true);
            this.displayOrbitingFleets();
            return;
        }

        //else it is not explored at all
        this.UnexploredVisual.SetActive(false);
        this.BlipVisual.SetActive(true);
        hideConnections();
        this.TriggerAnim("Hidden");

    }

    private bool hasExploredNeighbour(Player player)
    {
        bool isNeighbourExplored = false;
        foreach (Planet p in ConnectedPlanets)
        {
            if (player.HasExploredThisPlanet(p))
            {
                isNeighbourExplored = true;
                break;
            }
        }

        return isNeighbourExplored;
    }

    /// <summary>
    /// Takes the planet over with no cost and no population change, unlike Colonize; the previous
    /// owner loses it first.
    /// </summary>
    public void Grab(Player player)
    {
        if (Owner != null)
            Owner.RemovePlanet(this);

        Owner = player;
        ExploreWith(player);
        player.ScanThisPlanet(this);
        Owner.AddPlanet(this);
        player.IncomeChanged();
        this.SetOwnershipSign();
        this.UpdatePopDisplay();
        this.UpdateProductionDisplay();

       
    }

    /// <summary>
    /// Transfers ownership, pays the colonize cost unless forFree, and starts the population at 1,
    /// working option onSlot of the first row. Needs at least one income row, because
    /// IncomesChosen[0] is written.
    /// </summary>
    public void Colonize(Player player, bool forFree = false, int onSlot = 0)
    {
        if (Owner != null)
            Owner.RemovePlanet(this);

        Owner = player;
        ExploreWith(player);

        // Raises an exploration value of 1 to 2; other values stay as they are.
        if (DynamicData.ExplorationValue == 1)
            DynamicData.ExplorationValue = 2;

        player.ScanThisPlanet(this);

        if (!forFree)
            player.ConsumeResource(GAMEPLAY_VARIABLES.GET_COLONIZE_COST(player));

        Owner.AddPlanet(this);
        DynamicData.CurrentPopulation = 1;
        if (DynamicData.IncomesChosen.Count == 0)
            Debug.Log("no incomes on this planet!!!");
        DynamicData.IncomesChosen[0] = onSlot;
        player.IncomeChanged();
        this.SetOwnershipSign();
        this.UpdatePopDisplay();
        this.UpdateProductionDisplay();
        updateCallToAction(player);

        this.TriggerAnim("Colonized");

        if (ObjectiveManager.Instance != null)
            ObjectiveManager.Instance.OnPlanetColonized(player, this);

        Owner.OnActionDone();

        TutorialManager.Instance.ManuelEvent("TUTO_COLONIZE");
    }

    /// <summary>
    /// Only unowned planets qualify; the first option of the first row must be unlocked for the
    /// player and the planet must be reachable.
    /// </summary>
    public bool CouldColonize(Player player)
    {
        if (this.Owner != null) return false;

        if (Owner == player) return false;

        if (!this.HasTechForThisSlot(0, 0, player)) return false;

        return CanBeReachedBy(player);
    }

    /// <summary>
    /// Reachable when explored and free of other players' fleets, and either next to one of the
    /// player's planets, two hops away with SETTLERS, or orbited by the player's own fleet carrying
    /// SETTLERSBAY.
    /// </summary>
    public bool CanBeReachedBy(Player player)
    {
        if (!player.HasExploredThisPlanet(this))
            return false;

        if (this.HasEnemyOrbiting(player))
            return false;

        foreach (Planet p in ConnectedPlanets)
        {
            if (p.Owner == player)
            {
                return true;
            }
        }

        //settlers
        if (player.HasTech("SETTLERS"))
        {
            foreach (Planet p in ConnectedPlanets)
            {
                foreach (Planet p2 in p.ConnectedPlanets)
                {
                    if (p2.Owner == player)
                    {
                        return true;
                    }
                }
            }
        }

        if (OrbitingFleets != null)
        {
            foreach (Fleet f in OrbitingFleets)
            {
                if (f.Owner == player && f.HasTechEmbarked("SETTLERSBAY"))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks affordability first, then CouldColonize.
    /// </summary>
    public bool CanColonize(Player player)
    {
        if (!player.CanAffordThis(GAMEPLAY_VARIABLES.GET_COLONIZE_COST(player)))
            return false;

        return CouldColonize(player);
    }

    //POPULATION

    public int GetMaxPop()
        {
        // One population per income row, so the row count is the cap.
        return DynamicData.Incomes.Count;
    }

    /// <summary>
    /// Pays the cost and fills the next slot: population 1 becomes 2 and IncomesChosen[1] gets
    /// slotId. Needs an owner; returns false without paying when the owner cannot afford it or the
    /// planet is full.
    /// </summary>
    public bool AddPop(int slotId = 0)
    {
        if (!this.Owner.CanAffordThis(GAMEPLAY_VARIABLES.GET_ADD_POP_COST(this.Owner, this)))
            return false;

        if (DynamicData.CurrentPopulation >= GetMaxPop())
        {
            Debug.Log("trying to add pop to a full planet");
            return false;
        }

        this.Owner.ConsumeResource(GAMEPLAY_VARIABLES.GET_ADD_POP_COST(this.Owner, this));
        DynamicData.CurrentPopulation = Mathf.Min(DynamicData.CurrentPopulation + 1, GetMaxPop());

        DynamicData.IncomesChosen[DynamicData.CurrentPopulation - 1] = slotId;
        UpdatePopDisplay();
        UpdateProductionDisplay();
        this.Owner.IncomeChanged();

        ObjectiveManager.Instance.OnPopAdded(this.Owner, this);

        Owner.OnActionDone();

        TutorialManager.Instance.ManuelEvent("TUTO_ADDPOP");
        return true;
    }

    public bool OwnerHasResourceToAddPop()
    {
        return this.Owner.CanAffordThis(GAMEPLAY_VARIABLES.GET_ADD_POP_COST(this.Owner, this));
    }

    /// <summary>
    /// Rows hold at most two options, so testing options 0 and 1 covers every choice.
    /// </summary>
    public bool CanAddAnyPop()
    {
        return CanAddPop(0) || CanAddPop(1);
    }

    /// <summary>
    /// Checks the next empty row, Incomes[CurrentPopulation]: the option must exist there, its tech
    /// must be owned, and the owner must afford the cost.
    /// </summary>
    public bool CanAddPop(int incomeId=0)
    {
        if (Owner == null)
            return false;
        if (DynamicData.CurrentPopulation == GetMaxPop())
            return false;

        if (incomeId >= DynamicData.Incomes[DynamicData.CurrentPopulation].Count)
        {
            return false;
        }

        UnlockableResource res = DynamicData.Incomes[DynamicData.CurrentPopulation][incomeId];
        if (res.TechToUnlock != null && !Owner.HasTech(res.TechToUnlock.Name))
        {
            return false;
        }

        return this.OwnerHasResourceToAddPop();
    }

    /// <summary>
    /// Removes up to amount population and returns how many were lost: population 3 with amount 5
    /// loses 3; amount 1 leaves 2 and resets IncomesChosen from index 2 on to -1. At zero the owner
    /// loses the planet and is tested for defeat. The bombed animation and sound play in every
    /// case.
    /// </summary>
    public int LosePop(int amount)
    {
        int max_loss = Mathf.Min(DynamicData.CurrentPopulation, amount);
        DynamicData.CurrentPopulation -= max_loss;
        // Freed slots reset to -1.
        for (int i = DynamicData.CurrentPopulation; i < DynamicData.IncomesChosen.Count; i++)
        {
            DynamicData.IncomesChosen[i] = -1;
        }

        if (DynamicData.CurrentPopulation <= 0)
        {
            Owner.RemovePlanet(this);
            Owner.TestDefeat();
            Owner = null;
            this.SetOwnershipSign();
        }

        animator.SetTrigger("Bombed");
        SoundManager.Instance.PlaySoundAtPoint(OnBombed, transform.position);


        this.UpdatePopDisplay();

        return max_loss;
    }

    //INCOME MANAGEMENT

    public int GetMaterialIncome()
    {
        // Sums the material of the chosen option in each populated row, skipping rows with no
        // choice (-1) or missing data.
        int income = 0;
        for(int i = 0; i < DynamicData.CurrentPopulation; i++)
        {
            if (i >= DynamicData.IncomesChosen.Count)
                continue;

            int chosen = DynamicData.IncomesChosen[i];
            if (chosen == -1)
                continue;
            if(DynamicData.Incomes[i] == null)
                continue;
            if (DynamicData.Incomes[i][chosen] == null)
                continue;
            if (DynamicData.Incomes[i][chosen].Income == null)
                continue;
            income += DynamicData.Incomes[i][chosen].Income.Material;
        }

        return income;
    }

    public int GetHappinessIncome()
    {
        // Same walk as GetMaterialIncome, summing happiness.
        int income = 0;
        for (int i = 0; i < DynamicData.CurrentPopulation; i++)
        {
            if (i >= DynamicData.IncomesChosen.Count)
                continue;

            int chosen = DynamicData.IncomesChosen[i];
            if (chosen == -1)
                continue;
            if (DynamicData.Incomes[i] == null)
                continue;
            if (DynamicData.Incomes[i][chosen] == null)
                continue;
            if (DynamicData.Incomes[i][chosen].Income == null)
                continue;
            income += DynamicData.Incomes[i][chosen].Income.Happiness;
        }

        return income;
    }

    public int GetScienceIncome()
    {
        // Same walk as GetMaterialIncome, summing science; each CONSSCI construction then adds 1.
        int income = 0;
        for (int i = 0; i < DynamicData.CurrentPopulation; i++)
        {
            if (i >= DynamicData.IncomesChosen.Count)
                continue;

            int chosen = DynamicData.IncomesChosen[i];
            if (chosen == -1)
                continue;
            if (DynamicData.Incomes[i] == null)
                continue;
            if (DynamicData.Incomes[i][chosen] == null)
                continue;
            if (DynamicData.Incomes[i][chosen].Income == null)
                continue;
            income += DynamicData.Incomes[i][chosen].Income.Science;
        }

        //add construction income
        if(DynamicData.Constructions != null)
        {
            foreach(var c in DynamicData.Constructions)
            {
                if(c.Name == "CONSSCI")
                {
                    income++;
                }
            }
        }

        return income;
    }

    //EMBEDDED

    public Vector3 GetShipPosition(Fleet fleet)
    {
        // Every fleet gets the planet centre; per-fleet orbit spots come from
        // UpdateFleetsPositions.
        return this.transform.position;
    }

    /// <summary>
    /// Ignores fleets not registered here. Positions are recomputed only when the leaving fleet
    /// belongs to a user player; the warning sign refreshes in all cases.
    /// </summary>
    public void LeavePlanet(Fleet fleet)
    {
        if (OrbitingFleets == null)
            return;

        if (!OrbitingFleets.Contains(fleet))
            return;


        OrbitingFleets.Remove(fleet);
        if (fleet.Owner.IsUserPlayer())
            this.UpdateFleetsPositions();

        updateWarningSign();
    }

    /// <summary>
    /// Registers a fleet once; a fleet of a player other than the owner triggers the blockade
    /// animation.
    /// </summary>
    public void OrbitPlanet(Fleet fleet)
    {
        if (OrbitingFleets == null)
            OrbitingFleets = new List<Fleet>();

        if (OrbitingFleets.Contains(fleet))
            return;

        if(Owner != null)
        {
            if (Owner != fleet.Owner)
            {
                TriggerAnim("Blocus");
            }
        }

        OrbitingFleets.Add(fleet);
        UpdateFleetsPositions();

        
    }

    /// <summary>
    /// Any fleet not owned by the given player counts as an enemy, whatever the relationship
    /// between the players.
    /// </summary>
    public bool HasEnemyOrbiting(Player player)
    {
        if (OrbitingFleets == null)
            return false;

        foreach (Fleet f in OrbitingFleets)
        {
            if (f.Owner != player)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the live list, so callers' changes alter this planet's orbit state.
    /// </summary>
    public List<Fleet> GetOrbitingFleets()
    {
        if (OrbitingFleets == null)
            OrbitingFleets = new List<Fleet>();

        return OrbitingFleets;
    }

    /// <summary>
    /// Splits fleets into the human viewer's and everyone else's, taking the active player if human
    /// and otherwise LastHumanPlayer, then spaces each group evenly on a half circle of radius
    /// FleetOrbitingDistance: the viewer's on the left, others on the right. One own fleet sits at
    /// angle pi, straight left; two sit at 150 and 210 degrees. Does nothing without an active
    /// player.
    /// </summary>
    public void UpdateFleetsPositions()
    {
        if (OrbitingFleets == null)
            return;

        if (PlayerManager.Instance.ActivePlayer == null)
            return;

        List<Fleet> playerFleets = new List<Fleet>();
        List<Fleet> opponentFleets = new List<Fleet>();

        Player main = PlayerManager.Instance.ActivePlayer.IsUserPlayer()? PlayerManager.Instance.ActivePlayer: PlayerManager.Instance.LastHumanPlayer;
        
        foreach(Fleet f in OrbitingFleets)
        {
            if(f.Owner == main)
            {
                playerFleets.Add(f);
            }
            else
            {
                opponentFleets.Add(f);
            }
        }

        for(int i = 0; i < playerFleets.Count; i++)
        {
            float angle = Mathf.PI / 2f + Mathf.PI * (i + 1) / (playerFleets.Count + 1);

            Vector3 relativePosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * FleetOrbitingDistance;

            playerFleets[i].SetTargetPos(transform.position + relativePosition); 
        }

        for (int i = 0; i < opponentFleets.Count; i++)
        {
            float angle = Mathf.PI / 2f - Mathf.PI * (i+1) / (opponentFleets.Count + 1);

            Vector3 relativePosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * FleetOrbitingDistance;

            opponentFleets[i].SetTargetPos(transform.position + relativePosition);
        }
        
    }

    private  void displayOrbitingFleets()
    {
        if (OrbitingFleets == null)
            return;

        foreach (Fleet f in OrbitingFleets)
        {
            f.DisplayShip();
        }

    }

    /// <summary>
    /// Refreshes every indicator; the fog part changes only for a UserPlayer.
    /// </summary>
    public void updateAllDisplays(Player player)
    {
        UpdateFogOfWar(player);
        UpdatePopDisplay();
        UpdateProductionDisplay();
        UpdateFleetsPositions();
        updateCallToAction(player);
        updateConstructionDisplay();
        updatePlanetName();
        updateWormhole();
        updateWarningSign();
        this.updateScanIcon();
        this.updateOwnable();
    }

    /// <summary>
    /// The ownership logo, sign and population bar show only once the last human player has
    /// explored this planet or a neighbour.
    /// </summary>
    private void updateOwnable()
    {
        Player player = PlayerManager.Instance.LastHumanPlayer;

        if (player == null)
            return;

        bool isOwnable = player.HasExploredThisPlanet(this) || this.hasExploredNeighbour(player);

        OwnershipLogo.SetActive(isOwnable);
        OwnershipSign.SetActive(isOwnable);
        PopDisplayModel.transform.parent.gameObject.SetActive(isOwnable);
    }

    /// <summary>
    /// Shows when the last human player can see the planet, explored or adjacent, and a fleet of
    /// another player orbits it.
    /// </summary>
    private void updateWarningSign()
    {
        Player player = PlayerManager.Instance.LastHumanPlayer;

        if (player == null)
            return;


        WarningSign.SetActive((player.HasExploredThisPlanet(this) || this.hasExploredNeighbour(player)) && HasEnemyOrbiting(player));
            
    }

    /// <summary>
    /// Defaults to the active player; the prompt shows only to a user player who can colonize now.
    /// Needs a CallToActionVisual on this object.
    /// </summary>
    private void updateCallToAction(  Player player = null)
    {
        if (player == null)
            player = PlayerManager.Instance.ActivePlayer;

        bool display = false;
        if (player.IsUserPlayer() && this.CanColonize(player))
        {
            display = true;
        }

        this.GetComponent<CallToActionVisual>().CallToAction(display);

    }

    /// <summary>
    /// Deactivating the template first keeps it and its children out of GetComponentsInChildren,
    /// which skips inactive objects by default; every other descendant of the container is
    /// destroyed.
    /// </summary>
    private void clearPopDisplay()
    {
        GameObject pT = this.PopDisplayModel;
        pT.SetActive(false);
        foreach (Transform go in pT.transform.parent.GetComponentsInChildren<Transform>())
        {
            if (go == pT.transform.parent)
                continue;
            if (go == pT.transform)
                continue;

            Destroy(go.gameObject);
        }
    }

    /// <summary>
    /// The job view is for the active user owner only; any other owner gets the simple one, and an
    /// unowned planet shows nothing.
    /// </summary>
    public void UpdatePopDisplay()
    {
        clearPopDisplay();

        if (Owner == null)
        {
            return;
        }

        if (Owner == PlayerManager.Instance.ActivePlayer && Owner.IsUserPlayer())
        {
            displayPopWithJobs();
        }
        else
        {
            displayPopSimple();
        }
    }



    /// <summary>
    /// One icon per income row: populated slots in the race colours, empty ones toggled off.
    /// </summary>
    private void displayPopSimple()
    {
        //simple display
        for (int i = 0; i < GetMaxPop(); i++)
        {
            GameObject pT = Instantiate(PopDisplayModel, PopDisplayModel.transform.parent);
            pT.SetActive(true);
            Image jobIcon = pT.transform.Find("POPIconJob").GetComponent<Image>();
            Image canvasIm = pT.GetComponent<Image>();
            if (i >= DynamicData.CurrentPopulation)
            {
                canvasIm.GetComponent<TogglableSprite>().Toggle(false);
                jobIcon.enabled = false;
            }
            else //active population
            {
                jobIcon.color = Owner.playerInfo.ChosenRace.ColorA;
                canvasIm.color = Owner.playerInfo.ChosenRace.ColorC;
            }
        }
    }

    private void displayPopWithJobs()
    {

        for (int i = 0; i < GetMaxPop(); i++)
        {
            GameObject pT = Instantiate(PopDisplayModel, PopDisplayModel.transform.parent);
            pT.SetActive(true);
            Image jobIcon = pT.transform.Find("POPIconJob").GetComponent<Image>();
            Image canvasIm = pT.GetComponent<Image>();

            // The slot right after the current population keeps the template's unchanged look when
            // a population can still be added; every other slot is coloured or toggled off.
            if (i != DynamicData.CurrentPopulation || !this.CanAddAnyPop())
            {
                if (i >= DynamicData.CurrentPopulation)
                {
                    canvasIm.GetComponent<TogglableSprite>().Toggle(false);
                    jobIcon.enabled = false;
                }
                else
                {
                    jobIcon.color = Owner.playerInfo.ChosenRace.ColorA;
                    canvasIm.color = Owner.playerInfo.ChosenRace.ColorC;
                }

            }
        }

    }

    /// <summary>
    /// Shows income counts only to the active user owner; everyone else sees zero.
    /// </summary>
    public void UpdateProductionDisplay()
    {
        if (Owner != null && Owner.IsUserPlayer() && Owner == PlayerManager.Instance.ActivePlayer)
        {
            UTILS.SetCountOfCanvasImage(SciDisplayModel, GetScienceIncome());
            UTILS.SetCountOfCanvasImage(MatDisplayModel, GetMaterialIncome());
            UTILS.SetCountOfCanvasImage(HapDisplayModel, GetHappinessIncome());
        }
        else
        {
            UTILS.SetCountOfCanvasImage(SciDisplayModel, 0);
            UTILS.SetCountOfCanvasImage(MatDisplayModel, 0);
            UTILS.SetCountOfCanvasImage(HapDisplayModel, 0);
        }
    }

    /// <summary>
    /// The icon shows when a SHIPYARD is built here.
    /// </summary>
    private void updateConstructionDisplay()
    {
        ConstructionIcon.SetActive(HasConstructedThis("SHIPYARD"));
    }

    /// <summary>
    /// Both labels clear first; the name then shows only to an active user who explored the planet,
    /// in the beacon label when BaseExplorationValue is 0.
    /// </summary>
    void updatePlanetName()
    {
        NameText.text = "";
        BeaconNameText.text = "";
        if (PlayerManager.Instance.ActivePlayer == null)
            return;
        if (!PlayerManager.Instance.ActivePlayer.IsUserPlayer())
            return;
        if (!PlayerManager.Instance.ActivePlayer.HasExploredThisPlanet(this))
            return;

        if (Info.BaseExplorationValue == 0)
        {
            BeaconNameText.text = DynamicData.PlanetName;
        }
        else
        {
            NameText.text = DynamicData.PlanetName;
        }

       
    }

    /// <summary>
    /// Hidden when no player is active; otherwise shown when a wormhole exists and the active
    /// player has explored the planet.
    /// </summary>
    public void updateWormhole()
    {
        if (PlayerManager.Instance.ActivePlayer == null)
        {
            WormholeGO.SetActive(false);
            return;
        }

        WormholeGO.SetActive(DynamicData.HasWormhole && PlayerManager.Instance.ActivePlayer.HasExploredThisPlanet(this));
    }

    /// <summary>
    /// Marks planets the active user has explored but not scanned; left unchanged when no player is
    /// active.
    /// </summary>
    public void updateScanIcon()
    {
        if (PlayerManager.Instance.ActivePlayer == null)
        {
            return;
        }

        ScanIcon.SetActive( PlayerManager.Instance.ActivePlayer.IsUserPlayer() 
            && !PlayerManager.Instance.ActivePlayer.HasScannedThisPlanet(this) 
            && PlayerManager.Instance.ActivePlayer.HasExploredThisPlanet(this));
    }
}
