/*
 * Hand-placed planet marker. On Awake it rolls for existence and may build a planet from its pool
 * at its own position with its fixed settings. The marker then destroys itself whether or not a
 * planet was made.
 */
using UnityEngine;

public class PlanetProxy : MonoBehaviour {
    
    public bool IsPlayerStartingWorld;
    public PlanetGenPool Pool;
    public GameObject PlanetPrefab;
    [Range(0f, 1f)]
    public float ProbabilityToHostWanderingFleet;
    public int MenaceLevel;
    [Range(0f, 1f)]
    public float WormHoleProb;
    [Range(0f, 1f)]
    public float ProbabilityToExist = 1f;
    
	private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
    }

    void Awake()
    {
        if (Random.value < ProbabilityToExist)
            Generate();

        Destroy(gameObject);
    }

    void Generate()
    {
        PlanetInfo info = Pool.GetPick();

        // A pool that yields nothing leaves no planet.
        if (info == null) return;

        GameObject go = Instantiate(PlanetPrefab);
        go.transform.parent = transform.parent;
        go.transform.position = transform.position;
        Planet p = go.GetComponent<Planet>();
        p.Info = info;

        if (IsPlayerStartingWorld)
        {
            GameSetup.Instance.AddStartingWorld(p);
        }

        // Only a positive menace level sets a fight reward and registers the planet as protected.
        if(MenaceLevel > 0)
        {
            p.MenaceLevel = MenaceLevel;
            p.DynamicData.HasFightReward = true;
            GameSetup.Instance.AddProtectedWorld(p);
        }

        // Set up as LinkedDummy does: after the menace, before the wormhole.
        p.SetupPlanet();
        // The wormhole roll is made per planet, at WormHoleProb.
        p.SetWormhole(Random.value < WormHoleProb);
        
    }
}
