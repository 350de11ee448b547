/*
 * Turns a click on a fleet into a PlayMaker event on the global game manager: the active player's
 * own fleets raise TOUCH FLOTTE, and any other fleet raises TOUCH OTHER FLEET.
 */
using UnityEngine;

public class FleetTouch : MonoBehaviour
{
    public SoundInfo OkSound;

    void OnMouseUpAsButton()
    {
        var fleet = GetComponent<Fleet>();

        // Clicks on a fleet whose visual is hidden in the hierarchy are ignored.
        if (!fleet.FleetVisual.activeInHierarchy) return;

        if (fleet.Owner == PlayerManager.Instance.ActivePlayer)
        {
            SoundManager.Instance.PlaySound(OkSound);

            var gameManager = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>();
            // LAST TOUCHED is set before the event so the manager's handlers can read which fleet
            // was clicked.
            PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value = this.gameObject;
            gameManager.SendEvent("TOUCH FLOTTE");
        }
        else
        {
            SoundManager.Instance.PlaySound(OkSound);

            var gameManager = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>();
            PlayMakerGlobals.Instance.Variables.GetFsmGameObject("LAST TOUCHED").Value = this.gameObject;
            gameManager.SendEvent("TOUCH OTHER FLEET");
        }
    }
}
