/*
 * Picks and performs one AI action per Solve call for the current player, trying the actions in
 * the order set in Solvables and stopping at the first that succeeds. Each Try method returns true
 * only after it has acted, and Solve then reports to the PlayMaker flow with a CHOICE MADE event;
 * if every entry fails it sends NO MORE CHOICE. Solve stores the player and the flow in fields
 * that the Try helpers read, so those helpers depend on Solve having run first. Modifiers change
 * how fleets are built: where they spawn and whether their level grows with the turn count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "AISolver", menuName = "GameData/AISolver", order = 50)]
public class AISolver : ScriptableObject
{
    /// <summary>
    /// Priority order of actions. The same entry may appear more than once, and an empty array
    /// makes Solve send NO MORE CHOICE at once.
    /// </summary>
    public AISolvable[] Solvables;

    public enum AIModifier { CanConstructAnywhere, FleetLevelAccordingToTime, ConstructFleetsOnMainClusterWormholes }

    /// <summary>
    /// Must be non-null, since TryCreateFleet calls Contains on it for every build attempt.
    /// </summary>
    public List<AIModifier> Modifiers;

    public enum AISolvable { Repair, Upgrade, Fight, Move, Science, Expand, Construct, ConstructFleet }

    PlayerManager playerManager;
    /// <summary>
    /// Flow set by Solve; it receives the choice events and the fight variables written during this
    /// call.
    /// </summary>
    private PlayMakerFSM AIFlow;

    /// <summary>
    /// Player being solved, set at the start of each Solve call and read by the Try helpers.
    /// </summary>
    protected Player currentPlayer;

    /// <summary>
    /// Each entry maps to one Try method, and the switch returns right after the first success, so
    /// at most one action is taken per call. For example, with Solvables {Repair, Fight, Move}, a
    /// player with no repairable fleet but a fleet facing an enemy at war fights and never reaches
    /// Move.
    /// </summary>
    virtual public void Solve(Player currPlayer, PlayMakerFSM aiFLOW)
    {
        currentPlayer = currPlayer;
        AIFlow = aiFLOW;

        foreach (AISolvable solvable in Solvables)
        {
            switch (solvable)
            {
                case AISolvable.Repair:
                    if (TryRepair())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
                case AISolvable.Upgrade:
                    if (TryUpgrade())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
                case AISolvable.Fight:
                    if (TryFight())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
                case AISolvable.Move:
                    if (TryMove())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
                case AISolvable.Science:
                    if (TryScience())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
                case AISolvable.Expand:
                    if (TryExpand())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
                case AISolvable.Construct:
                    if (TryConstruct())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
                case AISolvable.ConstructFleet:
                    if (TryCreateFleet())
                    {
                        ChoiceMade();
                        return;
                    }
                    break;
            }
        }

        NoMoreChoice();
    }

    /// <summary>
    /// Wormhole placement is tried first when that modifier is set; if it finds no planet, control
    /// falls through to CanConstructAnywhere. With neither modifier nothing is built and false is
    /// returned. The fleet cost is consumed only after a fleet has been constructed.
    /// </summary>
    protected bool TryCreateFleet()
    {
        if (currentPlayer.CanBuildFleet())
        {
            if (Modifiers.Contains(AIModifier.ConstructFleetsOnMainClusterWormholes))
            {
                var planets = GetPlanetsWithWormholeInMainCluster();

                if (planets != null && planets.Count > 0)
                {
                    int fleetLevel = 0;

                    if (Modifiers.Contains(AIModifier.FleetLevelAccordingToTime))
                    {
                        // Level rises by one every ten turns: turn 25 gives level 2, and turns 0
                        // to 9 give 0.
                        fleetLevel = Mathf.FloorToInt(PlayerManager.Instance.TurnCount / 10);
                    }

                    // Random.Range with int bounds excludes the upper bound, so idx is always a
                    // valid index into planets.
                    var idx = Random.Range(0, planets.Count);
                    currentPlayer.ConstructNewFleet(planets[idx], fleetLevel);

                    currentPlayer.ConsumeResource(GAMEPLAY_VARIABLES.COST_TO_CREATE_FLEET);
                    return true;
                }
            }

            if (Modifiers.Contains(AIModifier.CanConstructAnywhere))
            {
                // Any planet in the scene qualifies, whoever owns it.
                var allPlanets = FindObjectsOfType<Planet>();

                int fleetLevel = 0;

                if (Modifiers.Contains(AIModifier.FleetLevelAccordingToTime))
                {
                    fleetLevel = Mathf.FloorToInt(PlayerManager.Instance.TurnCount / 10);
                }

                var idx = Random.Range(0, allPlanets.Length);

                currentPlayer.ConstructNewFleet(allPlanets[idx], fleetLevel);
                currentPlayer.ConsumeResource(GAMEPLAY_VARIABLES.COST_TO_CREATE_FLEET);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Breadth-first walk over ConnectedPlanets, starting from the first planet owned by players[0]
    /// whatever player is being solved. It returns every planet reachable from that start, the
    /// start included, or null when that player owns no planet.
    /// </summary>
    private List<Planet> AssemblePlayerHomeCluster()
    {
        if (PlayerManager.Instance.players[0].OwnedPlanets == null || PlayerManager.Instance.players[0].OwnedPlanets.Count == 0)
        {
            return null;
        }

        var firstPlanet = PlayerManager.Instance.players[0].OwnedPlanets[0];

        var connected = new List<Planet>();
        connected.Add(firstPlanet);

        var waves = new List<Planet>();
        waves.Add(firstPlanet);

        while (waves.Count > 0)
        {
            var wave = waves[0];
            waves.RemoveAt(0);

            foreach (var planet in wave.ConnectedPlanets)
            {
                // The membership check queues each planet once, so cycles in the map still let the
                // walk end.
                if (!connected.Contains(planet))
                {
                    connected.Add(planet);
                    waves.Add(planet);
                }
            }
        }

        return connected;
    }

    /// <summary>
    /// Narrows the cluster to planets with a wormhole. It returns null when there is no cluster and
    /// may return an empty list.
    /// </summary>
    private List<Planet> GetPlanetsWithWormholeInMainCluster()
    {
        var cluster = AssemblePlayerHomeCluster();

        if (cluster == null)
        {
            return null;
        }

        // Removes from a copy because the loop below enumerates the original, and removing from a
        // list while enumerating it throws.
        var ret = new List<Planet>(cluster);

        foreach (var inCluster in cluster)
        {
            if (!inCluster.DynamicData.HasWormhole)
            {
                ret.Remove(inCluster);
            }
        }

        return ret;
    }

    /// <summary>
    /// Builds the first construction, scanning owned planets and then available constructions in
    /// list order, that the player is allowed to place on that planet, and then stops.
    /// </summary>
    protected bool TryConstruct()
    {
        if (currentPlayer.OwnedPlanets == null) return false;

        foreach (var planet in currentPlayer.OwnedPlanets)
        {
            var constructs = currentPlayer.GetAvailableConstruction();

            foreach (var construction in constructs)
            {
                if (currentPlayer.CanConstructThisThere(construction, planet))
                {
                    currentPlayer.ConstructThis(construction, planet);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Repairs only the first repairable fleet, so each call takes one action at most.
    /// </summary>
    protected bool TryRepair()
    {
        if (currentPlayer.OwnedFleets == null) return false;

        foreach (var fleet in currentPlayer.OwnedFleets)
        {
            if (fleet.CanRepair())
            {
                fleet.Repair();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Skips null entries and fleets with no action points left. The first fleet for which
    /// FightNearbyFleet acts ends the search.
    /// </summary>
    protected bool TryFight()
    {
        if (currentPlayer.OwnedFleets == null) return false;

        foreach (var fleet in currentPlayer.OwnedFleets)
        {
            if (fleet == null) continue;

            if (fleet.ActionPoints <= 0) continue;

            if (FightNearbyFleet(fleet)) return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true whenever an enemy fleet at war is present, even if the fleet only burns its
    /// actions, so the turn step still counts as used.
    /// </summary>
    private bool FightNearbyFleet(Fleet f)
    {
        var nearbyPlanet = f.CurrentPlanet;

        // Written before any target is checked, so the flow sees this planet even when no fight
        // follows.
        AIFlow.FsmVariables.FindFsmObject("currentPlanet").Value = nearbyPlanet;

        var fleetCanAttack = f.GetAttackableFleets();

        foreach (var fleet in fleetCanAttack)
        {
            if (currentPlayer.IsAtWarWith(fleet.Owner))
            {
                if (f.GetAttackPoints() > 0)
                {
                    AttackFleet(f, fleet);
                }
                else
                {
                    f.UseAllActions();
                }

                return true;
            }
        }

        // Only an attack made on the orbited planet counts as a choice.
        if (f.CanAttackOrbitingPlanet() && currentPlayer.IsAtWarWith(nearbyPlanet.Owner))
        {
            f.AttackThisPlanet(nearbyPlanet);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fills the flow's target variables, spends one action point, and then resolves the fight.
    /// When either owner is exactly UserPlayer (a subclass does not match), a displayed fight is
    /// set up with the target passed first and START FIGHT is sent. Between two other players, the
    /// result is computed without display.
    /// </summary>
    private void AttackFleet(Fleet fleet, Fleet targetFleet)
    {
        AIFlow.FsmVariables.FindFsmObject("targetPlayer").Value = targetFleet.Owner;
        AIFlow.FsmVariables.FindFsmGameObject("targetFleet").Value = targetFleet.gameObject;

        fleet.UseActionPoint(1);

        if (fleet.Owner.GetType() == typeof(UserPlayer) || targetFleet.Owner.GetType() == typeof(UserPlayer))
        {
            FightManager.Instance.SetupIAFight(targetFleet.gameObject, fleet.gameObject);
            AIFlow.SendEvent("START FIGHT");
            return;
        }
        else
        {
            FightManager.ComputeFightResults_NoDisplay(fleet, targetFleet);
        }
    }

    private void SolveFleet(Fleet f)
    {
        MoveFleetRandomly(f);
    }

    /// <summary>
    /// Uses the same filtering as TryFight; the first fleet that actually moves ends the search.
    /// </summary>
    protected bool TryMove()
    {
        if (currentPlayer.OwnedFleets == null) return false;

        foreach (var fleet in currentPlayer.OwnedFleets)
        {
            if (fleet == null) continue;

            if (fleet.ActionPoints <= 0) continue;

            if (MoveFleet(fleet)) return true;
        }

        return false;
    }

    /// <summary>
    /// Prefers a random accessible planet that is owned by a player at war with the fleet's owner,
    /// or that has an enemy orbiting. Only when there is none does it pick any accessible planet at
    /// random.
    /// </summary>
    private bool MoveFleet(Fleet fleet)
    {
        var accessiblePlanets = fleet.GetAccessiblePlanets();

        List<Planet> enemyPlanetAccessible = new List<Planet>();

        foreach (var planet in accessiblePlanets)
        {
            if (planet.Owner != null && planet.Owner != fleet.Owner && planet.Owner.IsAtWarWith(fleet.Owner))
            {
                enemyPlanetAccessible.Add(planet);
            }
            else if (planet.HasEnemyOrbiting(fleet.Owner))
            {
                enemyPlanetAccessible.Add(planet);
            }
        }

        // Checked after the loop; with no accessible planet, the enemy list is also empty.
        if (accessiblePlanets.Count == 0)
        {
            return false;
        }

        // If MoveToPlanet refuses the chosen target, no other planet is tried and false is
        // returned.
        if (enemyPlanetAccessible.Count > 0)
        {
            if (fleet.MoveToPlanet(enemyPlanetAccessible[Random.Range(0, enemyPlanetAccessible.Count)]))
            {
                return true;
            }
        }
        else
        {
            if (fleet.MoveToPlanet(accessiblePlanets[Random.Range(0, accessiblePlanets.Count)]))
            {
                return true;
            }
        }

        return false;
    }

    private void MoveFleetRandomly(Fleet fleet)
    {
        var accessiblePlanets = fleet.CurrentPlanet.ConnectedPlanets;

        fleet.MoveToPlanet(accessiblePlanets[Random.Range(0, accessiblePlanets.Count)]);
    }

    /// <summary>
    /// Buys the first tech, in LinkedTechs order, that the player has not learned and can afford at
    /// the cost for its level.
    /// </summary>
    protected bool TryScience()
    {
        var techs = TechTreeGenerator.Instance.LinkedTechs;

        foreach (var linkedTech in techs)
        {
            var tech = linkedTech.tech;

            if (!currentPlayer.LearnedTechs.Contains(tech))
            {
                var cost = GAMEPLAY_VARIABLES.GET_TECH_COST(tech.Level, currentPlayer);

                if (currentPlayer.CanAffordThis(cost))
                {
                    currentPlayer.BuyTech(tech);
                    return true;
                }
            }

        }

        return false;
    }

    /// <summary>
    /// Adding population is always tried before colonizing.
    /// </summary>
    private bool TryExpand()
    {
        if (AddPopRandomly()) return true;
        if (ColonizeRandomly()) return true;
        return false;
    }

    /// <summary>
    /// Acts on the first owned planet, in list order, that accepts population.
    /// </summary>
    private bool AddPopRandomly()
    {
        if (currentPlayer.OwnedPlanets == null) return false;

        foreach (var planet in currentPlayer.OwnedPlanets)
        {
            if (planet.CanAddPop(0))
            {
                planet.AddPop(0);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Colonizes the first colonizable neighbour of the first owned planet that has one, scanning
    /// both lists in order.
    /// </summary>
    private bool ColonizeRandomly()
    {
        if (currentPlayer.OwnedPlanets == null) return false;

        foreach (var planet in currentPlayer.OwnedPlanets)
        {
            foreach (var connected in planet.ConnectedPlanets)
            {
                if (connected.CanColonize(currentPlayer))
                {
                    connected.Colonize(currentPlayer);
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Only fleets orbiting the home world are refitted. The first affordable module in the
    /// shuffled list is equipped into the first empty slot, and that is the choice made.
    /// </summary>
    protected bool TryUpgrade()
    {
        if (currentPlayer.OwnedFleets == null) return false;

        var moduleOptions = currentPlayer.GetLearnedModules();

        // With no learned module nothing can be fitted, so no fleet is scanned.
        if (moduleOptions.Count == 0) return false;

        var upgradeOccurs = false;

        foreach (var fleet in currentPlayer.OwnedFleets)
        {
            // check if fleet is home world
            if (fleet == null) continue;

            if (!fleet.IsOrbitingHomeWorld()) continue;

            // are any slots missing one ?
            for (int moduleSlot = 0; moduleSlot < fleet.Modules.Count; moduleSlot++)
            {
                if (fleet.Modules[moduleSlot] == null)
                {
                    // shuffle
                    moduleOptions.Shuffle();

                    foreach (var module in moduleOptions)
                    {
                        if (currentPlayer.CanAffordThis(module.GetCost()))
                        {
                            fleet.EquipModule(moduleSlot, module);
                            return true;
                        }
                    }
                }
            }
        }

        return upgradeOccurs;
    }

    /// <summary>
    /// Sets only the victim's relationship toward the attacker to War; the attacker's own record is
    /// not changed here.
    /// </summary>
    public void OnAttackedBy(Player attacker, Player victim)
    {
        victim.GetRelationshipWith(attacker).relationship = PlayerRelationship.Relationship.War;
    }

    protected void ChoiceMade()
    {
        AIFlow.SendEvent("CHOICE MADE");
    }

    protected void NoMoreChoice()
    {
        AIFlow.SendEvent("NO MORE CHOICE");
    }
}
