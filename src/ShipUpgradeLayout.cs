using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipUpgradeLayout : MonoBehaviour {

	public GameObject SlotButtonTemplate;
	public HutongGames.PlayMaker.PlayMakerFSM FLOW;

	List<GameObject> items;


	/// <summary>
	/// One button per module slot, including empty ones, so the button IDs match the slot indexes
	/// in currFleet.Modules.
	/// </summary>
	void OnEnable()
	{


		SlotButtonTemplate.SetActive(false);
		Fleet currFleet = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value.GetComponent<Fleet>();

		//init list
		items = new List<GameObject>();


		//for each module in the fleet ship, unlock a button... 
		int currId = 0;
		foreach (ShipModule module in currFleet.Modules)
		{

			//Create the button
			GameObject go = Instantiate(SlotButtonTemplate, SlotButtonTemplate.transform.parent);
			items.Add(go);

			ShipSlotButton go_script = go.GetComponent<ShipSlotButton>();
			go_script.ID = currId;
			currId++;

			go.SetActive(true);


			//if module not null, put the icon of the module otherwise the empty box
			if (module != null)
			{
				go_script.Icon.sprite = module.Icon;
				// Each button needs an Animator with "Upgraded" and "Empty" states.
				go.GetComponent<Animator>().Play("Upgraded");
			}
			else
			{
				go.GetComponent<Image>().sprite = null;
				go.GetComponent<Animator>().Play("Empty");
			}
		}



	}

	/// <summary>
	/// items is created in OnEnable, so OnDisable relies on OnEnable having run first.
	/// </summary>
	void OnDisable()
	{
		foreach (GameObject item in items)
		{
			Destroy(item);
		}
	}




}
