/*
 * Shows the application version, prefixed with "v", in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
    void Start()
    {
        GetComponent<Text>().text = "v" + Application.version;
    }    
}
