/*
 * Keeps the fleet action buttons in step with the fleet in the FLOW machine's "CURRENT FLEET"
 * variable. On each enable it unhighlights the fleet from the last opening, remembers and
 * highlights the new one, and enables move, attack, upgrade and repair according to that fleet's
 * checks. Disabling unhighlights the remembered fleet.
 */
using UnityEngine;
using UnityEngine.UI;

public class FleetInterface : MonoBehaviour
{
    //references
    public PlayMakerFSM FLOW;

    //buttons cites
    public GameObject MoveButton;
    public GameObject AttackButton;
    public GameObject UpgradeButton;
    public GameObject RepairButton;
    public GameObject DefendButton;

    //local references
    private GameObject fleetGO;

    private void OnEnable()
    {
        if(fleetGO != null)
        {
            fleetGO.GetComponent<Highlightable>().Unhighlight();
        }
        fleetGO = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value;

        if(fleetGO != null)
        {
            Fleet f = fleetGO.GetComponent<Fleet>();

            // Highlighting goes through Fleet, while unhighlighting uses the Highlightable
            // component on the same object.
            f.Highlight();

            UTILS.AbleButton(MoveButton, f.CanMove());
            UTILS.AbleButton(AttackButton, f.CanAttack());
            UTILS.AbleButton(UpgradeButton, f.CanUpgrade());
            UTILS.AbleButton(RepairButton, f.CanRepair());
        }
    }

    private void OnDisable()
    {
        if(fleetGO != null)
        {
            fleetGO.GetComponent<Highlightable>().Unhighlight();
        }
    }
}
