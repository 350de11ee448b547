/*
 * Models one player's fleet on the galaxy map. Setup or SetupWithFleetData builds its module slots
 * and visuals and places it on a planet. It then takes turn actions (moving, wormhole jumps,
 * attacking fleets or planets, equipping modules, repairing), each paid for with action points
 * that ReinitActionPoints refills each turn. Hull, shield, attack, bomb, income and action-point
 * values are all derived from the module names in Modules, a list where null marks an empty slot.
 * Combat damage goes through the shield first, and death is checked separately through CheckDeath.
 */
using Homebrew;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Fleet : Highlightable
{
    /// <summary>
    /// Taken from the instantiated GalaxyFleetVisual during setup.
    /// </summary>
    private UnityEngine.SpriteRenderer fleetSprite;

    [Foldout("Gameplay", true)]
    public int FleetId;

    public FleetInfo Info;

    public int ActionPoints;

    public Planet CurrentPlanet;

    /// <summary>
    /// One entry per slot; a null entry is an empty slot, so Count is the slot count, not the
    /// number of equipped modules.
    /// </summary>
    public List<ShipModule> Modules;

    public int CurrentPV;

    public int CurrentShield;

    [Foldout("Graph", true)]

    public GameObject FleetVisual;

    public Text ATKText;
    public Text HPText;
    public Text IdText;
    public GameObject ShipUI;
    public GameObject moduleIconTemplate;
    /// <summary>
    /// Icons cloned from moduleIconTemplate; destroyed and rebuilt on every UI refresh.
    /// </summary>
    List<GameObject> moduleIcons;

    [Foldout("Sound", true)]

    public SoundInfo TravelSound;
    public void Setup(FleetInfo info, Player owner, Planet p)
    {
        Info = info;

        FleetVisual = Instantiate(info.GalaxyPrefab, this.transform);
        GalaxyFleetVisual vis = FleetVisual.GetComponent<GalaxyFleetVisual>();
        OwnershipSign = vis.Ownership;
        highlight = vis.Highlight;
        fleetSprite = vis.ShipSprite;
        UTILS.SetLayerRecursively(FleetVisual, gameObject.layer);
        FleetVisual.SetActive(false);
        ShipUI.SetActive(false);
        // Either path ends with at least the owner's default slot count, padding with nulls. For
        // example, two starting modules and a default of four give two trailing empty slots.
        if (info.StartingModules == null || info.StartingModules.Count == 0)
        {
            Modules = new List<ShipModule>();
            for (int i = 0; i < owner.GetDefaultModuleSlotCount(); i++)
            {
                Modules.Add(null);
            }
        }
        else
        {
            // Copies the list so later equips do not change the shared FleetInfo.
            Modules = new List<ShipModule>(info.StartingModules);


            if (Modules.Count < owner.GetDefaultModuleSlotCount())
            {
                for (int i = Modules.Count; i < owner.GetDefaultModuleSlotCount();i++)
                {
                    Modules.Add(null);
                }
            }
        }
        Owner = owner;

        // Must follow the Modules assignment, because max hull points include DEF modules.
        CurrentPV = GetMaxPv();

        SetOwnershipSign();

        if (Owner.playerInfo.IsAIControlled)
        {
            // A negative x scale mirrors the ship visual for AI-controlled owners.
            FleetVisual.transform.localScale = new Vector3(-1, 1, 1);
        }

        // The free move places the fleet without spending action points. Action points stay at
        // their current value until ReinitActionPoints.
        MoveToPlanet(p, true);

        updateShipUI();
    }

    

    public void SetupWithFleetData(FleetData data, Player owner)
    {
        Info = data.Info;

        FleetVisual = Instantiate(Info.GalaxyPrefab, this.transform);
        GalaxyFleetVisual vis = FleetVisual.GetComponent<GalaxyFleetVisual>();
        OwnershipSign = vis.Ownership;
        highlight = vis.Highlight;
        fleetSprite = vis.ShipSprite;
        UTILS.SetLayerRecursively(FleetVisual, gameObject.layer);
        FleetVisual.SetActive(false);
        ShipUI.SetActive(false);

        Modules = new List<ShipModule>();
        // An empty saved name restores an empty slot; any other name is looked up in the tech
        // bank.
        foreach (string moduleName in data.Modules)
        {
            if (moduleName == "") Modules.Add(null);
            else Modules.Add(ScienceManager.Instance.TECH_BANK.GetShipModuleByName(moduleName));
        }

        Owner = owner;

        // Restores the saved hull value instead of the maximum, so saved damage persists.
        CurrentPV = data.CurrentHullPoints;

        SetOwnershipSign();

        if (Owner.playerInfo.IsAIControlled)
        {
            FleetVisual.transform.localScale = new Vector3(-1, 1, 1);
        }

        MoveToPlanet(Planet.GetPlanetById(data.PlanetId), true);
        // Set after the free move, so the saved value is what remains.
        ActionPoints = data.CurrentActionPoints;

        updateShipUI();
    }

    void updateShipUI()
    {
        if (ATKText != null)
        {
            ATKText.text = GetAttackPoints().ToString();
        }
        if (HPText != null)
        {
            HPText.text = CurrentPV.ToString();
            // Red flags a damaged hull, i.e. below the value GetMaxPv derives from modules.
            HPText.color = CurrentPV < GetMaxPv() ? Color.red : Color.white;
        }

        updateModuleIcons();
    }

    void updateModuleIcons()
    {
        if(moduleIcons != null)
        {
            foreach(GameObject icon in moduleIcons)
            {
                Destroy(icon);
            }
        }
        moduleIcons = new List<GameObject>();

        moduleIconTemplate.SetActive(false);

        // Local countdown of charged shields. With three SHIELD modules and CurrentShield 1, the
        // first shield icon shows as on and the other two use GalaxyIcon_Off.
        int cs = CurrentShield;

        foreach(ShipModule module in Modules)
        {
            if (module == null) continue;
            if (module.GalaxyIcon == null) continue;

            // Clones are siblings of the hidden template, so they share its layout parent.
            GameObject icon = Instantiate(moduleIconTemplate, moduleIconTemplate.transform.parent);
            icon.GetComponent<Image>().sprite = module.GalaxyIcon;

            if(module.Name == "SHIELD")
            {
                if(cs <= 0)
                {
                    icon.GetComponent<Image>().sprite = module.GalaxyIcon_Off;
                }
                cs--;
            }

            moduleIcons.Add(icon);
            icon.SetActive(true);
        }
    }

    public void DisplayShip()
    {
        FleetVisual.SetActive(true);
        ShipUI.SetActive(true);
    }

    public void StartAnim(string triggerId)
    {
        // Adds a trigger component to both the root and the visual so animators on either receive
        // the trigger.
        gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = triggerId;
        FleetVisual.AddComponent<MashAnimatorTrigger>().TriggerName = triggerId;
    }
    public void ForceAnim(string animName)
    {
        Animator[] childreen = GetComponentsInChildren<Animator>();
        foreach (Animator anim in childreen)
        {
            anim.Play(animName);
        }
    }
    public void SetPilotId(int id)
    {
        PilotId = id;
        if(IdText != null)
        {
            // Maps the pilot index to a capital letter: 0 gives "A", 2 gives "C".
            IdText.text = ((char)(65 + PilotId)).ToString();
        }
    }

    public List<Planet> GetAccessiblePlanets()
    {
        List<Planet> accessiblePlanets = new List<Planet>();

        // With no action points left, the fleet has no reachable planets.
        if (CanMove() == false) return accessiblePlanets;

        if (HasTechEmbarked("TELEPORT"))
        {
            accessiblePlanets = new List<Planet>(FindObjectsOfType<Planet>());
            accessiblePlanets.Remove(CurrentPlanet);
            // Removes planets the owner lacks the navigation tech for.
            accessiblePlanets.RemoveAll(p => !Owner.HasTech(p.Info.TechNeededToNavigate));
            return accessiblePlanets;
        }

        foreach (Planet p in CurrentPlanet.ConnectedPlanets)
        {
            if (Owner.HasTech(p.Info.TechNeededToNavigate))
            {
                accessiblePlanets.Add(p);
            }
        }

        // Teleport ignores planet connections but not the navigation tech, so any navigable planet
        // but the current one is a valid target.
        return accessiblePlanets;
    }

    public bool MoveToPlanet(Planet planet, bool forFree = false)
    {
        // Refuses the move before any action point is spent.
        if (!Owner.HasTech(planet.Info.TechNeededToNavigate)) return false;
        if (!forFree) UseActionPoint();

        if (forFree)
        {
            // Snaps the fleet one unit to the right of the planet (subtracting -1 on x adds 1).
            // Paid moves skip this snap.
            this.transform.position = planet.transform.position - new Vector3(-1, 0, 0);
        }

        // Leaves the old planet and orbits the new one before income is recalculated.
        ChangeCurrentPlanet(planet);

        Owner.IncomeChanged();

        if (!forFree)
        {
            SoundManager.Instance.PlaySoundAtPoint(TravelSound, transform.position);
            StartAnim("Move");
        }

        

        // Checked on the planet just entered, so the tutorial fires when arriving where an enemy
        // fleet orbits.
        if (CurrentPlanet.HasEnemyOrbiting(Owner))TutorialManager.Instance.ManuelEvent("TUTO_MOVETOATTACK");

        // The result of exploring the destination becomes the result of the move.
        return  planet.ExploreWith(this);
    }


    public void SetTargetPos(Vector3 pos)
    {
        if (targetPos == pos) return;

        // Removes any running tween first so two moves do not fight over the position.
        if(GetComponent<iTween>() != null)
        {
            DestroyImmediate(GetComponent<iTween>());
        }
        // Eases to the new position over 0.45 seconds; TeleportToPos uses the same path with a
        // zero duration.
        iTween.MoveTo(gameObject, pos, .45f);

        targetPos = pos;
    }
    public void TeleportToPos(Vector3 pos)
    {
        if (targetPos == pos) return;

        if (GetComponent<iTween>() != null)
        {
            DestroyImmediate(GetComponent<iTween>());
        }
        iTween.MoveTo(gameObject, pos, 0f);

        targetPos = pos;
    }

    Vector3 targetPos;

    public void ChangeCurrentPlanet(Planet newPlanet)
    {
        if (CurrentPlanet != null)
        {
            // The first placement has no previous planet to leave.
            CurrentPlanet.LeavePlanet(this);
        }

        CurrentPlanet = newPlanet;

        CurrentPlanet.OrbitPlanet(this);
    }

    public bool IsOrbitingHomeWorld()
    {
        // Monster-race fleets count as home everywhere, so their repair and upgrade checks pass on
        // any planet.
        if (this.Owner.playerInfo.ChosenRace.GetType() == typeof(MonsterRace)) return true;
        return CurrentPlanet.Owner == this.Owner;
    }

    public bool CanUseWormhole()
    {
        if (!HasTechEmbarked("NAV")) return false;

        if (ActionPoints < 1) return false;

        return true;
    }

    public bool UseWormHole()
    {
        if (!CanUseWormhole()) return false;


        List<Planet> wormholePlanets = new List<Planet>();

        foreach (Planet p in FindObjectsOfType<Planet>())
        {
            if (p.DynamicData.HasWormhole)
            {
                wormholePlanets.Add(p);
            }
        }

        // Picks uniformly among all wormhole planets, which may include the current one. The move
        // itself costs one action point.
        Planet chosenPlanet = wormholePlanets[Random.Range(0, wormholePlanets.Count)];

        return MoveToPlanet(chosenPlanet);
    }

    public void UseAllActions()
    {
        UseActionPoint(ActionPoints);
    }
    public void UseActionPoint(int value = 1)
    {
        // Every spend notifies the owner, and reaching exactly zero switches the fleet to its
        // Disabled animation.
        ActionPoints-=value;

        displayAccordingToAP();
        Owner.OnActionDone();
        if(ActionPoints == 0)
        {
            StartAnim("Disabled");
        }
    }

    void displayAccordingToAP()
    {
    }
    /// <summary>
    /// Per-turn reset: refills action points, clears the upgrade flag, recharges shields, applies
    /// auto-repair, and then refreshes the UI.
    /// </summary>
    public void ReinitActionPoints()
    {
        ActionPoints = GetMaxActionPoints();
        isUpgrading = false;

        ReloadShield();
        displayAccordingToAP();
        autorepair();
        
            StartAnim("Idle");

        updateShipUI();
    }

    public int PilotId = -1;

    public int GetMaxActionPoints()
    {
        // Base of one point plus one per ENERGY1 module; two ENERGY1 modules give 3.
        int maxActionPoints = 1;

        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;
            if (module.Name == "ENERGY1") maxActionPoints++;
        }
        return maxActionPoints;
    }

  

    public bool HasActionPointsLeft()
    {
        return ActionPoints > 0;
    }
    public bool HasMaxActionPoints()
    {
        return ActionPoints == GetMaxActionPoints();
    }
 
    public bool CanMove()
    {
        return ActionPoints > 0;
    }
    public bool CanAttack()
    {
        // An enemy fleet in orbit or a bombable planet is enough, given at least one action point.
        return ActionPoints > 0 && (CurrentPlanet.HasEnemyOrbiting(Owner) || CanAttackThisPlanet(CurrentPlanet));
    }
    public bool CanRepair()
    {
        // Repair needs an untouched turn, an owned planet (or monster race) and missing hull.
        return HasMaxActionPoints() && IsOrbitingHomeWorld() && DoesNeedRepair();
    }

    /// <summary>
    /// While true, further EquipModule calls cost no action point. ReinitActionPoints clears it at
    /// each turn start.
    /// </summary>
    public bool isUpgrading = true;

    public bool CanUpgrade()
    {
        // Once an upgrade has started this turn, upgrading stays allowed even with zero action
        // points or away from home.
        return isUpgrading || (IsOrbitingHomeWorld() && HasActionPointsLeft());
    }

    public List<Fleet> GetAttackableFleets()
    {
        List<Fleet> attackables = new List<Fleet>();

        if (CanAttack() == false) return attackables;

        foreach (Fleet fleet in CurrentPlanet.GetOrbitingFleets())
        {
            if (fleet.Owner != Owner)
            {
                attackables.Add(fleet);
            }
        }
        return attackables;
    }

    public bool CheckAttackValidity(GameObject fleetA, GameObject fleetB)
    {
        if (fleetA == fleetB) return false;
        // Both objects must carry a Fleet component.
        if (fleetA.GetComponent<Fleet>().Owner == fleetB.GetComponent<Fleet>().Owner) return false;
        if (fleetA.GetComponent<Fleet>().CurrentPlanet != fleetB.GetComponent<Fleet>().CurrentPlanet) return false;

        return true;
    }


    public bool CanAttackThisPlanet(Planet p)
    {
        if (p.Owner == null) return false;
        if (CurrentPlanet != p) return false;
        if (p.Owner == Owner) return false;
        // Planets with no population left cannot be bombed, and fleets without BOMB modules cannot
        // bomb.
        if (p.DynamicData.CurrentPopulation == 0) return false;
        if (GetBombPoints() == 0) return false;
        // Enemy fleets in orbit shield the planet, so they must be fought first.
        if (p.HasEnemyOrbiting(Owner)) return false;

        return true;
    }

    public bool CanAttackOrbitingPlanet()
    {
        return CanAttackThisPlanet(CurrentPlanet);
    }
    public void AttackThisPlanet(Planet p)
    {
        Player victim = p.Owner;
        // Each BOMB module removes one population; the planet reports how many were actually lost.
        int popDecrease = p.LosePop(GetBombPoints());

        if (Owner.HasPerk("HAPONKILLPOP"))
        {
            // Perk reward is three per population lost; losing 2 population yields 6 Happiness.
            ResourceCost cost = new ResourceCost() { Cost = popDecrease * 3, Type = ResourceType.Happiness };
            Owner.GetResource(cost);
        }

        if (Owner.HasPerk("SCIONKILLPOP"))
        {
            ResourceCost cost = new ResourceCost() { Cost = popDecrease * 3, Type = ResourceType.Science };
            Owner.GetResource(cost);
        }

        // Lets an AI victim react to the attacker.
        if (victim != null && victim.playerInfo.ChosenRace.AIProfile != null) victim.playerInfo.ChosenRace.AIProfile.OnAttackedBy(this.Owner, victim);

        UseActionPoint();
    }



    public int GetAttackPoints()
    {
        int ATK = 0;

        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;
            if (module.IsWeapon)
            {
                ATK += module.Damages;
            }
        }

        return ATK;
    }

    public int GetAttackPointsAtPhase(int phase)
    {
        int ATK = 0;

        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;
            if (module.IsWeapon && module.FightPhase == phase)
            {
                // Each weapon firing in this phase consumes one fight-seed index, hit or miss.
                // Calling this twice therefore gives different results, and the call order between
                // fleets changes outcomes.
                if (FightManager.FIGHT_SEED_INDEXED < module.Precision)
                    ATK += module.Damages;

                FightManager.MoveFightSeedToNextIndex();
            }
        }

        return ATK;
    }

    public List<ShipModule> GetWeaponsAtPhase(int phase)
    {
        List<ShipModule> weapons = new List<ShipModule>();
        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;
            if (module.IsWeapon && module.FightPhase == phase)
            {
                weapons.Add(module);
            }
        }
        return weapons;
    }

    public int GetBombPoints()
    {
        int BP = 0;

        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;
            switch (module.Name)
            {
                case "BOMB":
                    BP++;
                    break;
                default:
                    break;
            }
        }
        return BP;
    }

    public void GetAttackedByFleet(Fleet f,int phase)
    {
        if (f == null) return;

        // Captured before damage so the kill is credited only when this hit crosses from positive
        // to zero or below.
        int previousPv = CurrentPV;
        int amountDamages = f.GetAttackPointsAtPhase(phase);
        // Damage does not remove the fleet; CheckDeath does that later.
        LosePV(amountDamages);

        if (previousPv > 0)
        {
            if (CurrentPV <= 0)
            {
                f.Owner.OnEnemyFleetDestroyed();

                ObjectiveManager.Instance.OnShipDestroyed(f.Owner, this.transform.position);
            }
        }

        if(Owner.playerInfo.ChosenRace.AIProfile != null) Owner.playerInfo.ChosenRace.AIProfile.OnAttackedBy(f.Owner, Owner);
    }

    public void LosePV(int amount = 1)
    {
        int remainingDmgs = amount;

        // Shields absorb damage first. With shield 2 and 5 damage, the shield goes to -3, is reset
        // to 0, and 3 hull points are lost. With 1 damage, the shield drops to 1 and the method
        // returns early.
        CurrentShield-= remainingDmgs;

        if(CurrentShield < 0)
        {
            remainingDmgs = Mathf.Abs(CurrentShield);
            CurrentShield = 0;
        }
        else
        {
            return;
        }

        CurrentPV -= remainingDmgs;

        StartAnim("Hit");
        updateShipUI();
    }

    public void CheckDeath()
    {
        if(CurrentPV <= 0)
        {
            DIE();
        }
    }

    public void DIE()
    {
        Player p = Owner;

        // Captures the owner before destruction so the defeat test can still run afterwards.
        p.RemoveFleet(this);

        CurrentPlanet.LeavePlanet(this);

        if (gameObject != null) DestroyImmediate(gameObject);

        p.TestDefeat();
    }
    #region GET SHIP PROPERTIES

    #region PV/PM
    public int GetMaxPv()
    {
        // Base hull plus 1 per DEF1 and 2 per DEF2; one of each adds 3.
        int pv = GAMEPLAY_VARIABLES.FLEET_INIT_PV;

        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;
            switch (module.Name)
            {
                case "DEF1":
                    pv += 1;
                    break;
                case "DEF2":
                    pv += 2;
                    break;
                default:
                    break;
            }
        }
        return pv;
    }

    private void capPV()
    {
        if(CurrentPV>GetMaxPv())
        {
            CurrentPV = GetMaxPv();
        }
    }

    #endregion PV/PM
    #region MODULES
    public bool CanEquipModule(ShipModule module)
    {
        if (!Owner.CanAffordThis(module.GetCost()))
        {
            return false;
        }
        // Unique modules may be fitted once per fleet.
        if (module.IsUnique && Modules.Contains(module))
        {
            return false;
        }

        return true;
    }

    public void EquipModule(int slot,ShipModule module,bool forFree = false)
    {
        // The slot index must already exist in Modules.
        Modules[slot] = module;
        if (!forFree) Owner.ConsumeResource(module.GetCost());

        Owner.IncomeChanged();

        // Equipping restores hull to the new maximum.
        CurrentPV = GetMaxPv();
        
        if(!isUpgrading)
        {
            isUpgrading = true;
            // Only the first equip of a turn costs an action point; later ones are free while
            // isUpgrading holds.
            UseActionPoint();
        }

        StartAnim("Upgrade");
        updateShipUI();
    }
    #endregion MODULES

    public void SetToUpgradeOnly()
    {
        // Spends all points but still allows free upgrades this turn.
        UseAllActions();
        isUpgrading = true;
    }

    public bool DoesNeedRepair()
    {
        return CurrentPV < GetMaxPv();
    }
    public void Repair()
    {
        // Spends every action point, then heals the full missing amount.
        UseAllActions();
        Repair(GetMaxPv() - CurrentPV);
    }
    public void Repair(int amount)
    {
        if (CurrentPV == GetMaxPv()) return;
        // Capped at the maximum, so an amount larger than the missing hull overheals nothing.
        CurrentPV = Mathf.Min(GetMaxPv(), CurrentPV + amount);

        updateShipUI();
        StartAnim("Repair");

    }
    void autorepair()
    {
        if (Modules == null) return;
        int autoRepairCount = 0;
        foreach(ShipModule mod in Modules)
        {
            if(mod != null && mod.Name  == "AUTOREPAIR")
            {
                autoRepairCount++;
            }
        }
        if(autoRepairCount > 0)
        {
            // Heals one hull point per AUTOREPAIR module at each turn start.
            Repair(autoRepairCount);
        }
    }

    public bool CouldAddModuleSlot()
    {
        // The slot limit comes from the owner, not from FleetInfo.
        return Modules.Count < Owner.GetMaxModuleSlot();
    }
    public bool CanAddModuleSlot()
    {
        return CouldAddModuleSlot() && Owner.CanAffordThis(GAMEPLAY_VARIABLES.COST_TO_ADD_SLOT_TO_FLEET);
    }
    public void AddModuleSlot()
    {
        if (!CanAddModuleSlot()) return;
        Modules.Add(null);
        Owner.ConsumeResource(GAMEPLAY_VARIABLES.COST_TO_ADD_SLOT_TO_FLEET);
    }

    public int GetCurrentEquippedModuleCount()
    {
        int count = 0;
        foreach (ShipModule module in Modules)
        {
            if (module != null) count++;
        }

        return count;
    }

    public ResourceType GetExtractorIncome()
    {
        // Extractor output follows the first resource of the orbited planet, so moving changes
        // income.
        return CurrentPlanet.GetFirstResource();
    }
    public int GetScienceIncome()
    {
        int science = 0;
        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;

            // SHIPLAB adds science wherever the fleet is; EXTRACTOR adds science only over a
            // science planet.
            if (module.Name == "SHIPLAB") science++;
            if (module.Name == "EXTRACTOR" && GetExtractorIncome() == ResourceType.Science) science++;

        }
        return science;
    }   //Calculate how much science this fleet generates with their modules.
    public int GetMaterialIncome()
    {
        int materials = 0;
        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;

            if (module.Name == "EXTRACTOR" && GetExtractorIncome() == ResourceType.Material) materials++;

        }
        return materials;
    } //Calculate how much materials this fleet generates with their modules.
    public int GetHappinessIncome()
    {
        int happiness = 0;
        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;

            if (module.Name == "EXTRACTOR" && GetExtractorIncome() == ResourceType.Happiness) happiness++;
        }
        return happiness;
    } //Calculate how much hapiness this fleet generates with their modules.

    public int GetShieldPoints()
    {
        int shieldPoints = 0;

        foreach (ShipModule module in Modules)
        {
            if (module == null) continue;

            if (module.Name == "SHIELD") shieldPoints++;
        }
        return shieldPoints;
    }

    void ReloadShield()
    {
        // Called at each turn start, so shields recharge fully per turn.
        CurrentShield = GetShieldPoints();
    }
    #endregion GET SHIP PROPERTIES



    #region SHIP MODULES UTILS

    /// <summary>
    /// Technology is detected by module name, e.g. "NAV" or "TELEPORT".
    /// </summary>
    public bool HasTechEmbarked(string TechID)
    {
        foreach (ShipModule mod in Modules)
        {
            if (mod == null) continue;

            if (mod.Name == TechID)
                return true;
        }
        return false;
    }
    #endregion SHIP MODULES UTILS
}
