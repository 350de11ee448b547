using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This component does nothing.
/// </summary>
public class OnMapFightManager : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
