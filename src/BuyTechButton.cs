/*
 * Drives one tech-tree button. It caches the active player at Start and marks the button as
 * bought, or sets whether it can be clicked from science cost and tree rules. It refreshes its
 * price tag on every check. A purchase goes through Player.BuyTech and then re-checks every
 * BuyTechButton in the scene, since one purchase changes what is affordable and unlocked
 * elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyTechButton : MonoBehaviour {

    public Tech tech;
    /// <summary>
    /// Cached once in Start, so later availability checks use whoever was active then.
    /// </summary>
    private Player player;
    public Image Icon;
    
	void Start () {
		player = PlayerManager.Instance.ActivePlayer;
        Icon.sprite = tech.Icon;
        Icon.SetNativeSize();
		TestAvailability();
	}

	private void updatePriceTag () {
		if (GetComponentInChildren<PriceTag>() != null) {
			GetComponentInChildren<PriceTag>().Setup(GAMEPLAY_VARIABLES.GET_TECH_COST(tech.Level, player));
		}
	}
	
	public void TestAvailability () {
        if (player.LearnedTechs.Contains(tech)) {
			// A learned tech is shown as bought instead of being left interactable.
			check ();
        } else {
			// Clickable only if the player can pay the level-based science cost and the tech tree
			// allows this tech.
			GetComponent<Button>().interactable = player.CanAffordThis(GAMEPLAY_VARIABLES.GET_TECH_COST(tech.Level, player)) && TechTreeGenerator.Instance.CanPlayerBuyThisTech (tech, player);
        }
		updatePriceTag();
	}

	private void check() {
		GetComponent<Button> ().enabled = false;
		GetComponent<Animator>().SetBool ("Bought", true);
	}

	public void BuyTech () {
		// Affordability is checked again here because the player's resources may have changed
		// since the button was enabled.
		if (!player.CanAffordThis(GAMEPLAY_VARIABLES.GET_TECH_COST(tech.Level, player))) {
			Debug.Log("could click a tech button without enough science...");
			return;
		}
        player.BuyTech (tech);
		// Every tech button is re-evaluated, because spending science can change what every other
		// button can afford.
		foreach (BuyTechButton btb in FindObjectsOfType<BuyTechButton>()) {
			btb.TestAvailability ();
		}
	}


}
