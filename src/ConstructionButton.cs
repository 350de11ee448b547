/*
 * Drives one construction button for a planet. Setup must run first, since it rebinds the animator
 * and stores the planet that Refresh reads. Refresh hides the button unless the active player owns
 * the planet, knows the tech and meets the planet's prerequisite. It then sets interactability,
 * price visibility and animator state. The NEW_FLEET construction follows fleet rules, and other
 * constructions follow ownership and affordability. Construct spends through Player.ConstructThis
 * on the FSM's current planet and notifies the FSM. It then refreshes the shipyard, income buttons
 * and population-link colours that the new building may change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConstructionButton : MonoBehaviour {

    public GameObject PriceTag;
    public Construction construct;
    public PlayMakerFSM FLOW;

	 public SoundInfo SFX_OnConstructionSuccessful;

	private Planet planet;
    public Text ConstructionNameText;

    public Animator animator;

    private void Start () {
        
	}

    public void Setup (Planet currentPlanet) {
        animator = GetComponent<Animator>();
        // Rebind resets the animator so state left over from the last planet does not carry into
        // this one.
        animator.Rebind ();
        planet = currentPlanet;
        this.Refresh();

    }

    public void Refresh() {
        Player playa = PlayerManager.Instance.ActivePlayer;
        // Any one failed check hides the whole button rather than greying it out.
        if (planet.Owner != playa  || !playa.HasTech(construct) || !planet.HasPrerequisite(construct)) {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(true);
        if (ConstructionNameText != null) {
            ConstructionNameText.text = I2.Loc.LocalizationManager.GetTranslation("TECH_NAME/" + construct.Name);
        }
        
        UTILS.DisplayCostInFrame(this.PriceTag, new ResourceCost { Cost = construct.MaterialCost, Type = ResourceType.Material });
        // The fleet construction is matched by name and gated by fleet rules instead of planet
        // ownership of the building.
        if (construct.Name == "NEW_FLEET") {
            GetComponent<Button>().interactable = playa.CanBuildFleet();
            // The price shows whenever a fleet could be built, even when the button is not
            // currently usable.
            this.PriceTag.SetActive(playa.CouldBuildFleet());
        } else {
            // An already built construction stays visible but is disabled, and its price is
            // hidden.
            if (planet.HasConstructedThis(construct)) {
                GetComponent<Button>().interactable = false;
				animator.SetTrigger ("owned");
				this.PriceTag.SetActive(false);
            } else {
				if (playa.CanAffordThis(construct.GetCost())) {
					animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "Normal";
					GetComponent<Button>().interactable = true;
                    this.PriceTag.SetActive(true);
                }
                else {
					animator.gameObject.AddComponent<MashAnimatorTrigger>().TriggerName = "Normal";
					GetComponent<Button>().interactable = false;
                    this.PriceTag.SetActive(true);
                }
            }
        }
        // Set on every visible path, including built and fleet buttons, from the Material cost
        // alone.
        animator.SetBool("nomoney", (!playa.CanAffordThis(construct.GetCost())));
    }

    public void Construct () {
		// The success sound plays before the construction call, with no check that the build goes
		// through.
		SoundManager.Instance.PlaySound ( SFX_OnConstructionSuccessful);
        // Uses the FSM's CURRENT PLANET, not the planet given to Setup.
        PlayerManager.Instance.ActivePlayer.ConstructThis(construct, FLOW.FsmVariables.GetFsmGameObject("CURRENT PLANET").Value.GetComponent<Planet>());
        FLOW.SendEvent("CONSTRUCTION CHOSEN");
		Debug.Log ("construct");
		// Uses the first ShipyardLayout found and expects one to exist in the scene.
		FindObjectOfType<ShipyardLayout> ().RefreshAll ();

        foreach (IncomeButton income in FindObjectsOfType<IncomeButton>()) {
            income.updateDisplay();
        }

        foreach (PopLevelLayout popl in FindObjectsOfType<PopLevelLayout>()) {
            popl.updateLinksColor();
        }
    }   
}
