/*
 * Looks up effect prefabs by exact GameObject name in an inspector-set array, returning the first
 * match.
 */
using UnityEngine;

public class FXBank : MonoBehaviour
{
    public static FXBank Instance;

    public GameObject[] FXs;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    public GameObject GetFXByName(string id)
    {
        foreach (var item in FXs)
        {
            if(item.name == id)
            {
                return item;
            }
        }

        Debug.LogWarning("No Fx with name " + id);
        // A missing name logs a warning and yields a new empty GameObject in the scene rather than
        // null.
        return new GameObject();
    }
}
