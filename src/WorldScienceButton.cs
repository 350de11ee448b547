/*
 * Controls one tech card on the science screen. Start fills in the icon, mask and localized title
 * and description for the assigned tech, caches the active player and sets the card state.
 * checkAvailability derives the locked, nomoney and owned flags and drives the animator booleans.
 * It enables buying only for an unowned tech that is unlocked and affordable. OnTouch buys the
 * tech and reports it to objectives, then refreshes every button and the popup's links.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class WorldScienceButton : MonoBehaviour {

	[HideInInspector]
	public LinkedTech tech;

	public Animator animator;
	public Button buyButton;
	public Image icon;
	public Image iconMask;
	
	public Text priceText;
	public Text descText;
	public Text titleText;

	private Player player;

	void Start() {
		icon.sprite = tech.tech.Icon;
		iconMask.sprite = tech.tech.IconMask;

		titleText.text = LocalizationManager.GetTranslation("TECH_NAME/" + tech.tech.Name);
		descText.text = LocalizationManager.GetTranslation("TECH_DESC/" + tech.tech.Name);

		player = PlayerManager.Instance.ActivePlayer;

		checkAvailability();
	}

	public void checkAvailability() {
		bool locked = !TechTreeGenerator.Instance.CanPlayerBuyThisTech(tech.tech, player);
		bool nomoney = !player.CanAffordThis(GAMEPLAY_VARIABLES.GET_TECH_COST(tech.tech.Level, player));
		bool owned = player.LearnedTechs.Contains(tech.tech);
		if(owned) {
			buyButton.interactable = false;
		} else {
			buyButton.interactable = !(locked || nomoney);
		}

		animator.SetBool("locked", locked);
		animator.SetBool("nomoney", nomoney);
		animator.SetBool("owned", owned);
	}

	public void OnTouch() {
		if(!player.CanAffordThis(GAMEPLAY_VARIABLES.GET_TECH_COST(tech.tech.Level, player))) {
			Debug.Log("could click a tech button without enough science...");
			return;
		}

		player.BuyTech(tech.tech);
		int val = tech.tech.Level;
		// TECHVP counts double toward objectives; for example, a level 3 TECHVP reports 6.
		if(tech.tech.Name == "TECHVP") {
			val = val * 2;
		}
		ObjectiveManager.Instance.OnTechUnlocked(PlayerManager.Instance.ActivePlayer, transform.position, val);


		// Every card is rechecked, because buying a tech changes the player's funds and which
		// techs are unlocked.
		foreach(WorldScienceButton wsb in FindObjectsOfType<WorldScienceButton>()) {
			wsb.checkAvailability();
		}

		WorldSciencePopupLayout.Instance.UpdateLinks();
		TutorialManager.Instance.ManuelEvent("TUTO_BUYTECH");
	}
}
