/*
 * When a mouse press and release land on this collider, it sends TOUCH EMPTINESS to the global
 * GAME MANAGER state machine.
 */
using UnityEngine;

public class TouchCatcher : MonoBehaviour {

    private void OnMouseUpAsButton()
    {
        PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER").Value.GetComponent<PlayMakerFSM>().SendEvent("TOUCH EMPTINESS");
    }
}
