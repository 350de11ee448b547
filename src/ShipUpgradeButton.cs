/*
 * Equips this button's module into the slot selected in the FLOW state machine on its current
 * fleet, plays the success sound, then tells the state machine the choice was made.
 */
using UnityEngine;

public class ShipUpgradeButton : MonoBehaviour
{
	public ShipModule Module;
	public HutongGames.PlayMaker.PlayMakerFSM FLOW;
	public SoundInfo SFX_OnUpgradeSuccessful;

	void Start()
	{

	}



	public void onTouch()
	{
		// "CURRENT FLEET" must hold an object with a Fleet component, and "SELECTED SLOT" gives
		// the slot index for EquipModule.
		Fleet currFleet = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value.GetComponent<Fleet>();
		int id = FLOW.FsmVariables.GetFsmInt("SELECTED SLOT").Value;

        SoundManager.Instance.PlaySound(SFX_OnUpgradeSuccessful);
		currFleet.EquipModule(id, Module, false);

		FLOW.SendEvent("SHIP UPGRADE CHOSEN");
	}
}
