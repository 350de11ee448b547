using UnityEngine;

/// <summary>
/// Empty component; no Google Play login happens here.
/// </summary>
public class GooglePlayLogin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
