/*
 * Shows the stats, faction, portrait and up to four module slots of the fleet stored in the FLOW
 * state machine's "CURRENT FLEET" variable. Enabling the panel makes it the static Instance and
 * fills it. DetailModuleButton instances then use that Instance to put a module's translated
 * description into the shared text, which Refresh empties.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailInterfaceLayout : MonoBehaviour
{
    /// <summary>
    /// Set on every OnEnable and never cleared, so it points at the most recently enabled panel,
    /// even after that panel is disabled.
    /// </summary>
    public static DetailInterfaceLayout Instance;

    public PlayMakerFSM FLOW;

    public Text AttackText;
    public Text HealthText;
    public Text ActionPointsText;
    public Text ModuleCountText;
    public Text FactionText;
    public Image Portrait;

    public Transform ModuleListParent;

    public Text ModuleDescriptionText;
    private void OnEnable()
    {
        Instance = this;
        Refresh();
    }
    public void Refresh()
    {
        // Assumes the FSM variable holds a GameObject that has a Fleet component.
        Fleet currentFleet = FLOW.FsmVariables.GetFsmGameObject("CURRENT FLEET").Value.GetComponent<Fleet>();

        AttackText.text = currentFleet.GetAttackPoints().ToString();
        HealthText.text = currentFleet.CurrentPV.ToString();
        ActionPointsText.text = currentFleet.ActionPoints.ToString();
        // Shows equipped count over total slots; for example, two equipped modules out of three
        // slots reads "2/3".
        ModuleCountText.text = currentFleet.GetCurrentEquippedModuleCount() + "/" + currentFleet.Modules.Count;
        // The localization key is built from the race name, for example "FACTION_NAME/" followed
        // by that name.
        FactionText.text = I2.Loc.LocalizationManager.GetTranslation("FACTION_NAME/" + currentFleet.Owner.playerInfo.ChosenRace.Name);
        Portrait.sprite = currentFleet.Owner.GetPortraitSpriteForFleet(currentFleet);

        // Slots are found by the child names Module1 to Module4. Missing children are skipped, and
        // modules past index 3 are never shown.
        for(int i = 0; i < 4; i++)
        {
            Transform moduleButton = ModuleListParent.Find("Module" + (i + 1));
            if (moduleButton != null)
            {
                Image moduleImage = moduleButton.GetComponentInChildren<Image>();
                // An index past the end of Modules, or a null entry, goes to the empty-slot
                // branch.
                if (currentFleet.Modules.Count > i && currentFleet.Modules[i] != null)
                {
                    
                    moduleImage.enabled = true;
                    moduleImage.sprite = currentFleet.Modules[i].Icon;
                    moduleImage.color = Color.white;
                    moduleButton.GetComponent<DetailModuleButton>().Module = currentFleet.Modules[i];
                }else
                {
                    // An empty or absent module hides the icon and clears the button's module.
                    moduleImage.enabled = false;
                    moduleButton.GetComponent<DetailModuleButton>().Module = null;
                }
            }
        }

        // Cleared so that a description from the previous fleet or module does not stay on screen.
        ModuleDescriptionText.text = "";
    }

    public void ChangeModuleDescription(ShipModule module)
    {
        // module is used without a null check; DetailModuleButton filters out empty slots before
        // calling.
        ModuleDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation("TECH_DESC/" + module.Name);
    }
}
