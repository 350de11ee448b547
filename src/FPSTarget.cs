using UnityEngine;

public class FPSTarget : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Asks the engine for 60 frames per second.
        Application.targetFrameRate = 60;
    }

}
