/*
 * Builds a grid-shaped galaxy of placeholder nodes at startup, using Perlin noise to decide which
 * grid cells get a node and which planet pool each node draws from. Generate places LinkedDummy
 * components under a shared GALAXY parent and sets the camera bounds from their positions. It then
 * links each node to its existing grid neighbours and groups the linked nodes into connected
 * clusters. Finally it flags about a tenth of each cluster as wormholes and marks every node of
 * the largest cluster as a starting world. The nodes spawn their actual planets later, in their
 * own updates.
 */
using System.Collections.Generic;
using UnityEngine;
using Homebrew;

public class GalaxyGenerator_Perlin : MonoBehaviour {

    [Foldout("GameObjects", true)]
    public GameObject ObjectToGenerate;
    public GameObject LinkRenderer;
    public Vector2 PerlinStartPoint;

    [Foldout("Galaxy Information", true)]
    public int HorizontalSamples = 10;
    public int VerticalSamples = 10;

    public float DistanceBetweenSamples = 3f;
    public float DispersionMax = 1f;
    [Range(0f,1f)]
    public float ExistanceProbability = 0.9f;

    [Foldout("Perlin", true)]
    public float PerlinScale = 1f;

    [Foldout("Planet Generation", true)]
    public List<PlanetGenPool> PlanetPools;
    public GameObject PlanetPrefab;

    private List<GameObject> objects;
    private List<LinkedDummy> backedCluster;

    private void Awake()
    {
        // The grid is always square: both sample counts come from the map size, overriding any
        // inspector values.
        HorizontalSamples = VerticalSamples = ModifierBank.Instance.GetMapSize();

        if (ModifierBank.Instance.ContainsModifierName("DENSIFY"))
            ExistanceProbability = 0.8f;

        Generate();
    }

    private void Update()
    {
        
    }

    public void ReGenerate()
    {
        Debug.Log("regenerate");

        // Without a previous generation there is nothing to clear, and nothing is generated
        // either.
        if (objects == null)
            return;

        foreach(GameObject go in objects)
        {
            // Only the placeholder nodes recorded in objects are destroyed; planets they already
            // spawned are separate objects under the GALAXY parent.
            DestroyImmediate(go);
        }

        objects = null;
        Generate();
    }

    private void Generate()
    {
        objects = new List<GameObject>();

        // Reuses an existing GALAXY object, so repeated generations share one parent.
        GameObject parent = GameObject.Find("GALAXY");

        if (parent == null)
        {
            parent = new GameObject();
            parent.name = "GALAXY";
        }

        // Cells that get no node stay null; the linking and clustering passes below rely on that.
        LinkedDummy[,] linkedDummies = new LinkedDummy[HorizontalSamples, VerticalSamples];
        // A fresh random offset into the noise field each run gives a different galaxy every time.
        PerlinStartPoint = Random.insideUnitCircle;

        // Bounds start at zero rather than at the first position, so the origin is always inside
        // them.
        float minX = 0f, minY = 0f, maxX = 0f, maxY = 0f;

        float sampleAverage = 0f;

        for (int i = 0; i < HorizontalSamples; i++)
        {
            for (int j = 0; j < VerticalSamples; j++)
            {
                // The samples span PerlinScale across the grid: with 10 samples and scale 1, cell
                // 5 samples 0.5 past the start point.
                float perlinValue = Mathf.PerlinNoise(PerlinStartPoint.x + PerlinScale * i / HorizontalSamples, PerlinStartPoint.y + PerlinScale * j / VerticalSamples);

                if (perlinValue > ExistanceProbability)
                    continue;
                
                // Rescales kept values from 0..threshold to roughly 0..1, then inverts them. With
                // threshold 0.9, noise 0.18 becomes 0.2, then 0.8.
                perlinValue *= 1f / ExistanceProbability;
                perlinValue = 1f - perlinValue;

                // Blends each kept value into a running figure weighted by i + j; the result is
                // only logged.
                sampleAverage = (sampleAverage * (i + j) + perlinValue) / (i + j + 1);
                
                GameObject go = Instantiate(ObjectToGenerate);
                go.transform.parent = parent.transform;

                Vector3 dispersion = Random.insideUnitSphere * DispersionMax;
                // Flattens the jitter onto the XY plane, so its length stays at most
                // DispersionMax.
                dispersion = new Vector3(dispersion.x, dispersion.y, 0f);

                // Cell (2,3) with spacing 3 lands at (6,9) plus the jitter.
                go.transform.position = new Vector3(i * DistanceBetweenSamples, j * DistanceBetweenSamples, 0f) + dispersion;

                minX = Mathf.Min(minX, go.transform.position.x);
                maxX = Mathf.Max(maxX, go.transform.position.x);
                minY = Mathf.Min(minY, go.transform.position.y);
                maxY = Mathf.Max(maxY, go.transform.position.y);

                LinkedDummy dummy = go.AddComponent<LinkedDummy>();
                linkedDummies[i, j] = dummy;

                // With 4 pools, a value of 0.8 gives round(3.2) = 3; a value of 1.0 gives 4, which
                // is clamped to 3.
                int index = Mathf.Clamp(Mathf.RoundToInt(perlinValue * PlanetPools.Count), 0, PlanetPools.Count - 1);

                dummy.PlanetPool = PlanetPools[index];
                dummy.PlanetPrefab = PlanetPrefab;
                dummy.SamplingValue = perlinValue;

                objects.Add(go);
            }
        }
        Debug.Log("Average sample for this generation is..." + sampleAverage);

        CameraManager.Instance.AdjustBoundariesWithMinMax(minX, maxX, minY, maxY);
        
        for (int a = 0; a < HorizontalSamples; a++)
        {
            for(int b = 0; b < VerticalSamples; b++)
            {
                LinkedDummy current = linkedDummies[a, b];

                if (current == null) //<== juste au cas ou
                    continue;

                // Links point to up to four orthogonal neighbours. Both cells of each pair add
                // each other, so links are symmetric.
                current.LINKED = new List<LinkedDummy>();

                if (b > 0 && linkedDummies[a, b - 1] != null)
                    current.LINKED.Add(linkedDummies[a, b - 1]);

                if (a > 0 && linkedDummies[a - 1, b] != null)
                    current.LINKED.Add(linkedDummies[a - 1, b]);

                if (a < HorizontalSamples-1 && linkedDummies[a + 1, b] != null)
                    current.LINKED.Add(linkedDummies[a + 1, b]);

                if (b < VerticalSamples-1 && linkedDummies[a, b+1] != null)
                    current.LINKED.Add(linkedDummies[a, b + 1]);
            }
        }

        Debug.Log("starting cleaning up");
        List<List<LinkedDummy>> clusters = new List<List<LinkedDummy>>();
        List<LinkedDummy> currentCluster;

        // createCluster returns an unassigned node as a one-element list, and fillCluster grows
        // that list in place. The loop ends when every node belongs to a cluster.
        while ((currentCluster = createCluster(linkedDummies, clusters)) != null)
        {
            clusters.Add(currentCluster);
            fillCluster(currentCluster, currentCluster[0]);

            // After the loop this holds the last cluster found.
            backedCluster = currentCluster; 
        }

        Debug.Log("detected "+clusters.Count+" clusters!");

        List<LinkedDummy> bigCluster = null;
        int size = -1;

        foreach(List<LinkedDummy> cluster in clusters)
        {
            // A strict comparison means ties keep the earlier cluster.
            if (cluster.Count > size)
            {
                size = cluster.Count;
                bigCluster = cluster;
            }
        }

        Debug.Log("bigger cluster size is "+size);

        foreach(List<LinkedDummy> cluster in clusters)
        {
            // ceil(count / 10): a cluster of 1 gets 1 pick and a cluster of 11 gets 2. Picks can
            // repeat, so fewer distinct nodes may end up flagged.
            int amount = Mathf.CeilToInt(cluster.Count / 10f);
            while (amount > 0)
            {
                var dummy = cluster[Random.Range(0, cluster.Count)];

                if (dummy == null)
                    continue;

                dummy.Wormhole = true;
                amount--;
            }
        }

        // Every node of the largest cluster is marked as a starting world.
        foreach(LinkedDummy dummy in bigCluster)
        {
            dummy.SetAsStartingWorld();
        }
    }

    /// <summary>
    /// Scans the grid in array order and checks each node against every assigned cluster, returning
    /// the first node not yet assigned, or null when all are.
    /// </summary>
    private List<LinkedDummy> createCluster(LinkedDummy[,] linkedDummies, List<List<LinkedDummy>> clusters)
    {
        foreach(LinkedDummy dummy in linkedDummies)
        {
            if(dummy == null)
            {
                continue;
            }

            bool found = false;

            foreach (List<LinkedDummy> cluster in clusters)
            {

                foreach (LinkedDummy cluDummy in cluster)
                {
                    if (cluDummy == dummy)
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                    break;
            }

            if (!found)
            {
                return new List<LinkedDummy> { dummy };
            }
        }

        return null;
    }

    /// <summary>
    /// Recursive depth-first walk over the links, where the Contains check stops revisits.
    /// Recursion depth can grow with cluster size.
    /// </summary>
    private void fillCluster(List<LinkedDummy> cluster, LinkedDummy seed)
    {
        if (seed == null)
            return;
        
        foreach(LinkedDummy d in seed.LINKED)
        {
            if (!cluster.Contains(d))
            {
                cluster.Add(d);
                fillCluster(cluster, d);
            }
        }
    }
}
