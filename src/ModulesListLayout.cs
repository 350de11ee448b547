/*
 * Lists the active player's learned ship modules as buttons for equipping the fleet in FLOW's
 * "CURRENT FLEET" variable. When no modules are learned, it shows the science button instead. Each
 * button is cloned from the hidden template and given its module, icon and equip cost, and it is
 * clickable only if the fleet can equip that module. OnDisable destroys the clones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModulesListLayout : MonoBehaviour
{
    public GameObject ModuleButtonTemplate;
    public PlayMakerFSM FLOW;

    public GameObject ScienceButton;

    private List<GameObject> items;
    private void OnEnable()
    {
        ModuleButtonTemplate.SetActive(false);
        Player p = PlayerManager.Instance.ActivePlayer;
        Fleet f = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value.GetComponent<Fleet>();

        // Set before the early return, so OnDisable always has a list to loop over, even an empty
        // one.
        items = new List<GameObject>();

        List<ShipModule> availableModules = p.GetLearnedModules();
        if(availableModules.Count == 0)
        {
            ScienceButton.SetActive(true);
            return;
        }

        ScienceButton.SetActive(false);

        foreach (ShipModule m in availableModules)
        {
            GameObject newButton = GameObject.Instantiate(ModuleButtonTemplate, ModuleButtonTemplate.transform.parent);
            items.Add(newButton);
            newButton.SetActive(true);
            newButton.GetComponent<ShipUpgradeButton>().Module = m;
            // Modules the fleet cannot equip stay listed but cannot be clicked.
            newButton.GetComponent<Button>().interactable = f.CanEquipModule(m);
            // Expects the template to have a child named "Price" to hold the cost display.
            UTILS.DisplayCostInFrame(newButton.transform.Find("Price").gameObject, m.EquipCost);
            newButton.GetComponent<Image>().sprite = m.Icon;

        }
    }

    private void OnDisable()
    {
        foreach(GameObject go in items)
        {
            GameObject.Destroy(go);
        }
    }
}
