/*
 * Prepares the shipyard screen on each enable by handing the same FLOW and the current planet to
 * every construction button. RefreshAll later updates the buttons without running their setup
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class ShipyardLayout : MonoBehaviour
{
    public PlayMakerFSM FLOW;

    public ConstructionButton[] ConstructionButtons;

    //List of all generated dynamically buttons
    private List<GameObject> items;


    //Adds the functionality to the buttons
    void OnEnable()
    {

        Player p = PlayerManager.Instance.ActivePlayer;

        // The planet is read from the "CURRENT PLANET" variable of the state machine on the object
        // held in the global "GAME MANAGER" variable.
        Planet planet = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject("CURRENT PLANET").Value.GetComponent<Planet>();

        foreach (ConstructionButton cb in ConstructionButtons)
        {
            // FLOW is assigned before Setup runs.
            cb.FLOW = FLOW;
            cb.Setup(planet);
        }

       


    }

    public void RefreshAll()
    {
        foreach(ConstructionButton cb in ConstructionButtons)
        {
            cb.Refresh();
        }
    }

    
   
}
