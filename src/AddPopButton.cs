/*
 * When enabled, reads the planet held in the FSM's CURRENT PLANET variable and makes this button
 * usable only if that planet allows adding population.
 */
using UnityEngine;

public class AddPopButton : MonoBehaviour {

    public PlayMakerFSM FLOW;
    
    void OnEnable() {
        Planet p = FLOW.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value.GetComponent<Planet>();
        UTILS.AbleButton(this.gameObject, p.CanAddPop());
    }
}
