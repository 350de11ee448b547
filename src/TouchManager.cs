/*
 * Each frame in which a touch or click begins, it casts a 2D ray at the cursor's world point and
 * turns the hit into one event on FlowManager. A touched planet is stored as CURRENT PLANET and
 * mapped to an event by its owner relative to the active player. The active player's own fleets
 * set CURRENT FLEET, while a TouchCatcher hit or no hit at all means empty space.
 */
using UnityEngine;

/// <summary>
/// Component pour envoyer des evenements dans le flowmanager fsm selon la touche faite par le joueur
/// </summary>
public class TouchManager : MonoBehaviour {

    public PlayMakerFSM FlowManager;

    // Update is called once per frame
    void Update () {

        if (UTILS.IS_TOUCHED())
        {
            // With a zero direction, the ray reports the collider lying under the cursor's world
            // position.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(UTILS.GET_CURSOR_POSITION()), Vector2.zero);

            if(hit.collider != null)
            {
                GameObject touched = hit.collider.gameObject;

                // The active player is looked up on every touch, so the checks below use whoever
                // is active at that moment.
                Player player = FindObjectOfType<PlayerManager>().ActivePlayer;

                if (touched.GetComponent<Planet>() != null)
                {
                    Planet planet = touched.GetComponent<Planet>();

                    // The planet is stored before any event is sent, so whichever state reacts can
                    // read it.
                    FlowManager.FsmVariables.FindFsmGameObject("CURRENT PLANET").Value = touched;

                    // A planet already marked for a moving fleet ends the step with DONE, ahead of
                    // the ownership checks.
                    if (planet.MarkedForMovingFleet)
                    {
                        FlowManager.SendEvent("DONE");
                        return;
                    }

                    // A null owner counts as neutral, and any other owner as occupied.
                    if(planet.Owner == player)
                    {
                        FlowManager.SendEvent("TOUCH OWNED PLANET");
                        return;
                    }
                    else if(planet.Owner == null)
                    {
                        FlowManager.SendEvent("TOUCH NEUTRAL PLANET");
                        return;
                    }
                    else
                    {
                        FlowManager.SendEvent("TOUCH OCCUPIED PLANET");
                        return;
                    }
                }
                else if (touched.GetComponent<Fleet>() != null)
                {
                    // A fleet owned by another player sends no event, and neither does a hit on an
                    // object that is no planet, fleet or TouchCatcher.
                    if(touched.GetComponent<Fleet>().Owner == player)
                    {
                        FlowManager.FsmVariables.FindFsmGameObject("CURRENT FLEET").Value = touched;

                        FlowManager.SendEvent("TOUCH FLOTTE");
                        return;
                    }
                }
                else if (touched.GetComponent<TouchCatcher>() != null)
                {
                    FlowManager.SendEvent("TOUCH EMPTINESS");
                    return;
                }

            }
            else
            {
                Debug.Log("touched nothing");
                FlowManager.SendEvent("TOUCH EMPTINESS");
            }
        }
	}
}
