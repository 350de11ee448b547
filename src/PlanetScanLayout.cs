/*
 * Enables the scan button only when the planet in FLOW's "CURRENT PLANET" variable has no enemy of
 * the active player orbiting it. This is checked once on enable and not updated while the panel
 * stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetScanLayout : MonoBehaviour
{
    //config
    public PlayMakerFSM FLOW;
    public Button scanButton;

    private void OnEnable()
    {
        
        if (FLOW.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value.GetComponent<Planet>().HasEnemyOrbiting(PlayerManager.Instance.ActivePlayer))
        {
            scanButton.interactable = false;
        }
        else
        {
            scanButton.interactable = true;
        }
        
    }
}
