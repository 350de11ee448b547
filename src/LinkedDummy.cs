/*
 * Placeholder that becomes a planet over two frames. On its first Update it spawns a planet from
 * its pool at its own position, sets the planet's menace level and registers it with game setup.
 * On the next Update it copies its links into the planet's connections and destroys itself. That
 * second step reads each linked node's attachedPlanet, so it relies on every neighbour having
 * generated on the previous frame, as happens when all nodes are created together.
 */
using System.Collections.Generic;
using UnityEngine;

public class LinkedDummy : MonoBehaviour {

    public List<LinkedDummy> LINKED;
    public PlanetGenPool PlanetPool;
    public GameObject PlanetPrefab;
    public bool IsStartingWorld;
    public bool Wormhole;
    public float SamplingValue;

    public Planet attachedPlanet;

    private bool generated;

    private void Update()
    {
        if(!generated)
        {
            Generate();
            return;
        }

        Connect();
    }

    private void Connect()
    {
        attachedPlanet.ConnectedPlanets = new List<Planet>();

        foreach (LinkedDummy dummy in LINKED)
        {
            attachedPlanet.ConnectedPlanets.Add(dummy.attachedPlanet);
        }
        attachedPlanet.displayConnections(false);
        
        // Both the component and its GameObject go; the spawned planet is a separate object and
        // remains.
        Destroy(this);
        Destroy(this.gameObject);
    }

    private void Generate()
    {      
        PlanetInfo info = PlanetPool.GetPick();

        GameObject go = Instantiate(PlanetPrefab);
        go.transform.parent = transform.parent;
        go.transform.position = transform.position;
        Planet p = go.GetComponent<Planet>();
        p.Info = info;
        p.SeedValue = SamplingValue;

        if (IsStartingWorld)
        {
            GameSetup.Instance.AddStartingWorld(p);
        }

        float menaceThreshold = ModifierBank.Instance.GetMenaceThreshold();
        // With threshold 0.4 and menace max 3, menaceMax = 3 + 2.5 = 5.5 and the dropout is
        // round(2.2) = 2. A sampling value of 0.9 then gives floor(4.95) - 2 = 2.
        float menaceMax = ModifierBank.Instance.GetMenaceMax() + 1f / menaceThreshold;
        int menaceDropoutValue = Mathf.RoundToInt(menaceThreshold * menaceMax);

        // Values below the threshold never carry menace.
        p.MenaceLevel = SamplingValue < menaceThreshold ? 0 : Mathf.FloorToInt(SamplingValue * menaceMax) - menaceDropoutValue;

        if (p.MenaceLevel > 0)
        {
            GameSetup.Instance.AddProtectedWorld(p);
        }

        attachedPlanet = p;
        generated = true;
        // SetupPlanet runs after the info, seed and menace are set, and the wormhole flag is
        // applied after setup.
        p.SetupPlanet();

        p.SetWormhole(Wormhole);
    }

    public void SetAsStartingWorld()
    {
        IsStartingWorld = true;
    }
}
