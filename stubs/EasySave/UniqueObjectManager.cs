// Stand-in for Easy Save 2's example UniqueObjectManager: the prefabs and scene objects it is given, and the
// objects it created from prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UniqueObjectManager : MonoBehaviour
{
    public static List<GameObject> CreatedObjects = new List<GameObject>();
    public static GameObject[] Prefabs = new GameObject[0];
    public static GameObject[] SceneObjects = new GameObject[0];

    public GameObject[] prefabs;
    public GameObject[] sceneObjects;

    void Awake()
    {
        CreatedObjects = new List<GameObject>();
        Prefabs = prefabs;
        SceneObjects = sceneObjects;
    }

    public static GameObject InstantiatePrefab(string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject created = Instantiate(Prefabs.First(p => p.name == prefabName), position, rotation);
        CreatedObjects.Add(created);
        return created;
    }

    public static void DestroyObject(GameObject obj)
    {
        CreatedObjects.Remove(obj);
        Destroy(obj);
    }
}
