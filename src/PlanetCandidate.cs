/*
 * Serializable pairing of a planet type with a 0..1 weight used when a pool picks under organic or
 * mineral modifiers.
 */
using UnityEngine;
[System.Serializable]
public class PlanetCandidate {

    public PlanetInfo Candidate;
    [Range(0f, 1f)]
    public float MineralToOrganic = 0.5f;

}
