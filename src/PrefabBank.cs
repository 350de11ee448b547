/*
 * Scene singleton exposing two fleet prefabs; the last instance to wake becomes Instance.
 */
using UnityEngine;

public class PrefabBank : MonoBehaviour {

    public static PrefabBank Instance;

    public GameObject FLEET;
    public GameObject NMI_FLEET;

    void Awake()
    {
        Instance = this;
    }
}
