using UnityEngine;

// This component shows creating and destroying a (small) number of GameObjects,
// assigning parent-child relation to some of them,
// and changing their scale at runtime.
public class UniqueGameLogic : MonoBehaviour
{
    //methods for creating objects automatically at the start of the scene

    // This coroutine starts after 3 seconds and calls DestroyOrCreateRoutine every second.
    public void Start()
    {
        // All three routines share the 3 second delay and then each runs once per second.
        StartCoroutine(DestroyOrCreateRoutine(3.0f, 1.0f));
        StartCoroutine(ScaleRoutine(3.0f, 1.0f));
        StartCoroutine(MakeChildRoutine(3.0f, 1.0f));
    }


    /// <summary>
    /// Coroutine that randomly calls DestroyObject or CreateObject.
    /// </summary>
    /// <param name="delaySeconds">Delay in seconds before the first call</param>
    /// <param name="runEverySeconds">Pause in seconds between calls</param>
    public System.Collections.IEnumerator DestroyOrCreateRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        // Runs until the component is destroyed or its object is deactivated.
        while (true)
        {
            // Keeps about ten objects. At 10 one random object is destroyed, at 9 or fewer one is
            // created.
            if (UniqueObjectManager.CreatedObjects.Count > 9)
            {
                // if we have many already created objects, destroy some of them
                UniqueObjectManager.DestroyObject(UniqueObjectManager.CreatedObjects[Random.Range(0, UniqueObjectManager.CreatedObjects.Count)]);
            }
            else
            {
                // Needs at least one prefab. The object is found by its name, placed within 10
                // units of the origin with a random rotation.
                UniqueObjectManager.InstantiatePrefab(UniqueObjectManager.Prefabs[Random.Range(0, UniqueObjectManager.Prefabs.Length)].name, Random.insideUnitSphere * 10, Random.rotation);
            }

            yield return new WaitForSeconds(runEverySeconds);
        }
    }


    /// <summary>
    /// Coroutine that randomly calls MakeChild.
    /// </summary>
    /// <param name="delaySeconds">Delay in seconds before the first call</param>
    /// <param name="runEverySeconds">Pause in seconds between calls</param>
    public System.Collections.IEnumerator MakeChildRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        while (true)
        {
            // Needs at least five objects. The parent index starts at 1, so object 0 is never made
            // its own parent.
            if (UniqueObjectManager.CreatedObjects.Count > 4)
            {
                // always use the same first one child
                UniqueObjectManager.CreatedObjects[0].transform.parent = UniqueObjectManager.CreatedObjects[Random.Range(1, UniqueObjectManager.CreatedObjects.Count)].transform;
            }

            yield return new WaitForSeconds(runEverySeconds);
        }
    }


    /// <summary>
    /// Coroutine that randomly calls ScaleObject.
    /// </summary>
    /// <param name="delaySeconds">Delay in seconds before the first call</param>
    /// <param name="runEverySeconds">Pause in seconds between calls</param>
    public System.Collections.IEnumerator ScaleRoutine(float delaySeconds, float runEverySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);

        while (true)
        {
            // SceneObjects must be non-empty. insideUnitSphere gives each axis -1 to 1, so scales
            // can be mirrored or near zero.
            UniqueObjectManager.SceneObjects[Random.Range(0, UniqueObjectManager.SceneObjects.Length)].transform.localScale = Random.insideUnitSphere;

            yield return new WaitForSeconds(runEverySeconds);
        }
    }


}
