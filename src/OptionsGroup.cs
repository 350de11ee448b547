/*
 * Hides the options panel on start; Activate and Deactivate let UI events show or hide it again.
 */
using UnityEngine;

public class OptionsGroup : MonoBehaviour {
    public GameObject optionsGroup;
    // Use this for initialization
    void Start()
    {
        Deactivate();
    }

    public void Activate()
    {
        optionsGroup.SetActive(true);
    }

    public void Deactivate()
    {
        optionsGroup.SetActive(false);
    }
}
