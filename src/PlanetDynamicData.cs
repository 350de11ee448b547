/*
 * Serializable per-planet runtime state for saving: identity, position, population, links by
 * planet id, constructions, wormhole flag and incomes.
 */
using Homebrew;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlanetDynamicData
{
    public int PlanetId;

    public PlanetInfo Info;

    public Vector3 LocalPosition;

    public string PlanetName;
    public int CurrentPopulation;
    public List<int> ConnectedPlanetIds;
    public List<Construction> Constructions;
    public bool HasWormhole;
    public List<List<UnlockableResource>> Incomes;
    public List<int> IncomesChosen;

    public bool HasFightReward;

    public int ExplorationValue;
}
