/*
 * Fills the ship upgrade panel each time it is enabled, using the fleet held in the FLOW FSM's
 * CURRENT FLEET variable. It sets the stat texts, the owner portrait, a fresh copy of the fleet's
 * galaxy prefab tinted with the owner's race ColorA, and the add-slot button. Instance points at
 * the enabled panel, so ModuleToDrag can call OnEquip after equipping. OnEquip replays the Upgrade
 * animation and refreshes the stats.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeManager : MonoBehaviour {

	public static UpgradeManager Instance;
	public PlayMakerFSM FLOW;
	public GameObject AddSlotButton;
	public Text AddSlotPriceText;
	public Text AttackText;
	public Text HpText;
	public Text APText;
	public Text ModuleCountText;
	public Image PortraitImage;
	public GameObject ShipVisual;

	private Fleet currFleet;

	private void OnEnable() {
		Instance = this;
		Fleet fi = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value.GetComponent<Fleet>();
		currFleet = fi;
		updateTexts();

		PortraitImage.sprite = fi.Owner.GetPortraitSpriteForFleet(fi);


		//replace the ship visual
		Transform t = ShipVisual.transform.parent;
		// The old visual is replaced under the same parent, then moved to layer 5 and the UI
		// sorting layer at order 20, scaled 60 times and raised by 60.
		Destroy(ShipVisual);
		ShipVisual = Instantiate(fi.Info.GalaxyPrefab, t);
		UTILS.SetLayerRecursively(ShipVisual, 5);
		
		foreach (SpriteRenderer sr in ShipVisual.GetComponentsInChildren<SpriteRenderer>()) {
			sr.sortingLayerName = "UI";
			sr.sortingOrder = 20;
		}

		ShipVisual.transform.localScale = new Vector3(60, 60, 1);
		ShipVisual.transform.localPosition = new Vector3(0, 60, 0);

		ShipVisual.GetComponent<GalaxyFleetVisual>().Ownership.GetComponent<SpriteRenderer>().color = fi.Owner.playerInfo.ChosenRace.ColorA;

		//add slot button
		if (!fi.CouldAddModuleSlot()) {
			AddSlotButton.SetActive(false);
		} else {
			AddSlotButton.SetActive(true);
			AddSlotButton.GetComponent<Button>().interactable = fi.CanAddModuleSlot();
			AddSlotPriceText.text = GAMEPLAY_VARIABLES.COST_TO_ADD_SLOT_TO_FLEET.Cost.ToString();
		}
	}

	private void updateTexts() {
		AttackText.text = currFleet.GetAttackPoints().ToString();
		HpText.text = currFleet.GetMaxPv().ToString();
		APText.text = currFleet.GetMaxActionPoints().ToString();
		// Shows the equipped count, the module list size and the owner's maximum slots, for
		// example 2/3/5.
		ModuleCountText.text = currFleet.GetCurrentEquippedModuleCount() + "/" + currFleet.Modules.Count + "/" + currFleet.Owner.GetMaxModuleSlot();
	}

	public void OnEquip() {
		ShipVisual.GetComponent<Animator>().SetTrigger("Upgrade");
		updateTexts();
	}
}
