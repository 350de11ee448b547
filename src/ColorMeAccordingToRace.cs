/*
 * Tints UI Graphic colors with one of a race's three colors, choosing the player when the
 * component is enabled. OnEnable resolves a player from targetPlayer by reading PlayMaker global
 * and FSM variables or the player and fight managers. It then passes that player's chosen race and
 * the raceColor slot through colorAccordingToPlayer and colorAccordingToRace down to colorMe. If
 * no player is found, the graphics are made fully transparent. The public overloads let other code
 * recolor directly using the stored raceColor.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class ColorMeAccordingToRace : MonoBehaviour {

	public bool Recursive = false;

	public BaseRace.RaceColor raceColor;

	void OnEnable() {
		Player p = null;

		var gameManager = PlayMakerGlobals.Instance.Variables.GetFsmGameObject("GAME MANAGER");
		PlayMakerFSM gameManagerFsm = null;
		if(gameManager != null && gameManager.Value != null) {
			gameManagerFsm = gameManager.Value.GetComponent<PlayMakerFSM>();
		}

		// None leaves the current color untouched. The owner cases read the fleet or planet stored
		// in the game manager FSM's object variables.
		switch(targetPlayer) {
			case PickPlayerOnEnable.None: return;
			case PickPlayerOnEnable.Active: 
				p = PlayerManager.Instance.ActivePlayer;
				break;
			case PickPlayerOnEnable.CurrentFleetOwner: 
				p = ((Fleet)gameManagerFsm.FsmVariables.GetFsmObject("fleetInfo").Value).Owner;
				break;
			case PickPlayerOnEnable.CurrentPlanetOwner:
				p = ((Planet)gameManagerFsm.FsmVariables.GetFsmObject("planetInfo").Value).Owner;
				break;
			case PickPlayerOnEnable.FightingFleetAOwner:
				if(FightManager.Instance.ZoneA.fleet != null) {
					p = FightManager.Instance.ZoneA.fleet.Owner;
				}
				break;
			case PickPlayerOnEnable.FightingFleetBOwner:
				if(FightManager.Instance.ZoneB.fleet != null) {
					p = FightManager.Instance.ZoneB.fleet.Owner;
				}
				break;
			// Winner colors from the first recorded player's race and returns early; with no
			// recorded players, p stays null and the graphics turn transparent.
			case PickPlayerOnEnable.Winner:
				if (PlayerManager.RecordedPlayers != null) {
					colorAccordingToRace(PlayerManager.RecordedPlayers[0].playerInfo.ChosenRace, raceColor);
					return;
				}
				break;
			default:
				break;
		}

		if(p != null) {
			colorAccordingToPlayer(p, raceColor);
		} else {
			// A color with zero alpha makes the graphics invisible.
			colorMe(new Color(0, 0, 0, 0));
			Debug.Log("couldn't find player on this ColorMe script: " + gameObject.name);
		}
	}

	public void colorAccordingToPlayer(Player p) {
		if(p == null) {
			return;
		}

		colorAccordingToPlayer(p, raceColor);
	}

	public void colorAccordingToPlayer(Player p, BaseRace.RaceColor rc) {
		if(p == null) {
			return;
		}

		colorAccordingToRace(p.playerInfo.ChosenRace, rc);
	}

	public void colorAccordingToRace(BaseRace race) {
		colorAccordingToRace(race, raceColor);
	}

	/// <summary>
	/// A RaceColor value outside ColorA to ColorC leaves the color unchanged.
	/// </summary>
	private void colorAccordingToRace(BaseRace race, BaseRace.RaceColor rc) {
		switch(rc) {
			case BaseRace.RaceColor.ColorA: colorMe(race.ColorA); break;
			case BaseRace.RaceColor.ColorB: colorMe(race.ColorB); break;
			case BaseRace.RaceColor.ColorC: colorMe(race.ColorC); break;
			default: break;
		}
	}

	private void colorMe(Color color) {
		// Recursive recolors every Graphic on this object and its children; otherwise only this
		// object's own Graphic is recolored, if it has one.
		if(Recursive) {
			foreach(var child in GetComponentsInChildren<UnityEngine.UI.Graphic>()) {
				child.color = color;
			}
		} else {
			if(GetComponent<UnityEngine.UI.Graphic>() != null) {
				GetComponent<UnityEngine.UI.Graphic>().color = color;
			}
		}
	}

	public enum PickPlayerOnEnable {
		Active,
		CurrentFleetOwner,
		CurrentPlanetOwner,
		FightingFleetAOwner,
		FightingFleetBOwner,
		None,
		Winner
	}

	public PickPlayerOnEnable targetPlayer = PickPlayerOnEnable.Active;
}
