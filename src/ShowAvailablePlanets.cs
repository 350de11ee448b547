/*
 * Highlights where the flow's current fleet can move for as long as this object is enabled.
 * OnEnable marks each accessible planet, and the wormhole when the fleet can use it, and OnDisable
 * clears those same marks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowAvailablePlanets : MonoBehaviour
{
  public  PlayMakerFSM FLOW;

    private List<Planet> availablePlanets;
    GameObject wormhole;
    private void OnEnable()
    {
        Fleet fleet = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value.GetComponent<Fleet>();


        if (fleet.CanMove() == false)
        {

            // A fleet that cannot move gets no new planets marked.
            return;
        }
        

        // The marked planets are kept in a list so OnDisable unmarks exactly these, even if what
        // is accessible changes in the meantime.
        availablePlanets = new List<Planet>();
        List<Planet> PM = fleet.GetAccessiblePlanets();

        foreach (Planet p in PM)
        {
            p.MarkAsTargetForMovingFleet(true);
            availablePlanets.Add(p);
        }

        wormhole = null;

        if (fleet.CanUseWormhole())
        {
            
             wormhole = fleet.CurrentPlanet.WormholeGO;
            wormhole.GetComponent<Highlightable>().Highlight();
        }
    }

    private void OnDisable()
    {
        if (availablePlanets != null)
        {
            foreach (Planet p in availablePlanets)
            {
                p.MarkAsTargetForMovingFleet(false);
            }
        }

        if (wormhole!=null)
        {
            wormhole.GetComponent<Highlightable>().Unhighlight();
        }
        

    }

}
