/*
 * When enabled, writes the active player's cost to add population to the current planet into the
 * child frame named Price.
 */
using UnityEngine;

public class AddPopButtonLayout : MonoBehaviour {

    void OnEnable() {
		// The Planet comes from the FSM on the object named GAME MANAGER, which is looked up by
		// name each time the object is enabled.
		UTILS.DisplayCostInFrame (transform.Find ("Price").gameObject, GAMEPLAY_VARIABLES.GET_ADD_POP_COST (PlayerManager.Instance.ActivePlayer,GameObject.Find("GAME MANAGER").GetComponent<PlayMakerFSM>().FsmVariables.GetFsmGameObject ("CURRENT PLANET").Value.GetComponent<Planet>()));
    }
}
