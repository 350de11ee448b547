/*
 * When enabled, lets the button be pressed only if the active player may colonize the current
 * planet. It shows the colonize cost in the child named Price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColonizeButton : MonoBehaviour {

    public PlayMakerFSM FLOW;

    void OnEnable() {
        Planet p = FLOW.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value.GetComponent<Planet>();
        GetComponent<Button>().interactable = p.CanColonize(PlayerManager.Instance.ActivePlayer);
        UTILS.DisplayCostInFrame(transform.Find("Price").gameObject, GAMEPLAY_VARIABLES.GET_COLONIZE_COST(PlayerManager.Instance.ActivePlayer));
    }
}
