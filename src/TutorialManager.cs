/*
 * Sets up and drives the tutorial. If the static IS_TUTORIAL flag is off, the object deactivates
 * itself in Awake. Otherwise it replaces the game setup with one human player, a fixed map, its
 * own modifiers and a minimal tech tree. Its public methods change the active player's state
 * directly or move the camera, and ManuelEvent forwards events to the PlayMakerFSM on this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Component pour déterminer les composantes et paramètres d'un tutoriel.

public class TutorialManager : MonoBehaviour
{
    public static bool IS_TUTORIAL;

    public static TutorialManager Instance;

    public GameObject GalaxyMap;
    public Race race; 

    public List<Modifier> Modifiers;

    public List<LinkedTech> TutoTechTree; //Arbre de techno minimal

	#region utilitaires pour changements lors du tuto
	public Tech ShipyardTechToGivePlayer;
	public Tech BombTechToGivePlayer;
	public Construction ShipyardToGivePlayer;
	#endregion
	private void Awake()
    {
        // Instance is assigned even when the tutorial is off, so it then refers to a deactivated
        // object.
        Instance = this;
        if (!IS_TUTORIAL)
        {
            gameObject.SetActive(false);
            return;
        }
        setup();
    }

    private void setup()
    {
        FindObjectOfType<GameSetup>().DefaultMap = GalaxyMap;
        // Any previously chosen map and modifiers are cleared, and the static lineup is replaced
        // by a fresh list that holds a single human player.
        GameSetup.CHOSEN_MAP = null;
        ModifierBank.CHOSEN_MODS = null;

        GameSetup.PLAYERS_LINEUP = new List<PlayerInfo>();
        PlayerInfo info = new PlayerInfo();
        info.PlayerName = "Tutorial Player";
        info.IsAIControlled = false;
        info.ChosenRace = race;
        GameSetup.PLAYERS_LINEUP.Add(info);

        ModifierBank bank = FindObjectOfType<ModifierBank>();
        bank.GameMods = Modifiers;
        // With the default modifiers emptied, only the tutorial's list remains in the bank.
        bank.DefaultMods = new List<Modifier>();

        FindObjectOfType<TechTreeGenerator>().LinkedTechs = TutoTechTree; //Pas utile pour faire le tuto mais utile pour lancer une partie quand le tuto est en mode game.
    }

    public void ManuelEvent(string eventName)
    {
        if (!IS_TUTORIAL)
        {
            return;
        }
        // Outside a tutorial the call does nothing; inside one, it needs a PlayMakerFSM on this
        // same object.
        GetComponent<PlayMakerFSM>().SendEvent(eventName);
    }

    public void GivePlayerHappiness(int value)
    {
        PlayerManager.Instance.ActivePlayer.GetResource(new ResourceCost { Cost = value, Type = ResourceType.Happiness });
    }

    #region fonctions hacks

    public void GivePlayerShipyardTech()
	{
		PlayerManager.Instance.ActivePlayer.LearnTech(ShipyardTechToGivePlayer);
	}

	public void GivePlayerScience(int value)
	{
		PlayerManager.Instance.ActivePlayer.GetResource(new ResourceCost { Cost = value, Type = ResourceType.Science });
	}

	public void GivePlayerMaterial(int value)
	{
		PlayerManager.Instance.ActivePlayer.GetResource(new ResourceCost { Cost = value, Type = ResourceType.Material });
	}

	public void EquipPlayerShipsWithBombs()
	{
		foreach (var item in PlayerManager.Instance.ActivePlayer.OwnedFleets)
		{
			// EquipModule is called with 2 and true for every fleet the active player owns, with
			// the tech cast to ShipModule.
			item.EquipModule(2, (ShipModule)BombTechToGivePlayer, true);
		}
	}

	public void ConstructShipyardOnHomePlanet()
	{
		Player player = PlayerManager.Instance.ActivePlayer;
		// The shipyard is built on OwnedPlanets[0] and OwnedFleets[0] is used, so the player must
		// own at least one planet and one fleet. That fleet then loses its action points and its
		// upgrading flag.
		player.ConstructThis(ShipyardToGivePlayer, player.OwnedPlanets[0]);
		Fleet playerShip = player.OwnedFleets[0];
		playerShip.ActionPoints = 0;
		playerShip.isUpgrading = false;
	}

    public void OwnedPlanetTouchOnOff(bool on)
    {
		// This acts only on the player's first owned planet.
		PlayerManager.Instance.ActivePlayer.OwnedPlanets[0].GetComponent<PlanetTouch>().active = on;
    }
	public void PlayerFleetSetUpgradeOnly()
	{
		PlayerManager.Instance.ActivePlayer.OwnedFleets[0].SetToUpgradeOnly();
	}
	public void OnOffAllButtonsIn(GameObject go, bool on)
	{
		// GetComponentsInChildren includes go itself but skips inactive children by default, so
		// buttons under inactive objects are left unchanged.
		foreach (var item in go.GetComponentsInChildren<Button>())
		{
			item.enabled = on;
		}
	}
	public void MoveCameraTo(string obj)
	{
		// Strings not listed here do nothing, and every case uses priority 99. The colonize case
		// takes the second Planet found, so the scene needs at least two planets; the enemy case
		// needs a second player who owns a fleet.
		switch (obj)
		{
			case "ship":
				CameraManager.Instance.SetTargetPositionWithPriority(PlayerManager.Instance.ActivePlayer.OwnedFleets[0].gameObject,99);
				break;
			case "planet":
				CameraManager.Instance.SetTargetPositionWithPriority(PlayerManager.Instance.ActivePlayer.OwnedPlanets[0].gameObject, 99);
				break;
			case "colonize":
				CameraManager.Instance.SetTargetPositionWithPriority(GameObject.FindObjectsOfType<Planet>()[1].gameObject, 99);
                break;
			case "enemy":
				CameraManager.Instance.SetTargetPositionWithPriority(PlayerManager.Instance.players[1].OwnedFleets[0].gameObject, 99);
				break;
		}
	}


	#endregion
}
