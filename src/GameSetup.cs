/*
 * Builds a new game or restores a saved one. SETUP_GALAXY loads a saved galaxy when one exists.
 * Otherwise it instantiates the chosen map, then the default map, and logs an error if neither is
 * set. SETUP_GAME either loads the save or registers each player. Players come from the static
 * lineup when one is set, plus any factions from faction modifiers. It hands out random planets
 * from StartingWorlds, colonizes home worlds, builds starting fleets, and finally sets up
 * diplomacy among all players. StartingWorlds is filled through AddStartingWorld and must be
 * filled before SETUP_GAME reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSetup : MonoBehaviour {

    /// <summary>
    /// Only the first GameSetup to wake becomes Instance; later ones leave it unchanged.
    /// </summary>
    public static GameSetup Instance;

	/// <summary>
	/// Static so a lineup chosen before the scene loads survives into it and replaces Players.
	/// </summary>
	public static List<PlayerInfo> PLAYERS_LINEUP;
	public static GameObject CHOSEN_MAP;

	public GameObject DefaultMap;
	public Transform DefaultMapParent;

	public List<PlayerInfo> Players;

    [HideInInspector]
    public List<Planet> StartingWorlds;
    [HideInInspector]
    public List<Planet> ProtectedWorlds;

    void Awake () {
        if (Instance == null) {
            Instance = this;
        }
	}

    public void SETUP_GALAXY () {
       if (LoadSaveManager.CAN_BE_LOADED()) {
            LoadSaveManager.LOAD_GALAXY();
       } else if (CHOSEN_MAP != null) {
            Instantiate(CHOSEN_MAP, Vector3.zero, Quaternion.identity);
       } else if (DefaultMap != null) {
            Instantiate(DefaultMap, DefaultMapParent);
       } else {
            Debug.LogError("LOL PAS DE MAP A LANCER");
       }
    }

	public void SETUP_GAME () {

        if (LoadSaveManager.CAN_BE_LOADED())
        {
            LoadSaveManager.LOAD_GAME();
            return;
        }

        Debug.Log("SETUP STARTS");

		if (PLAYERS_LINEUP != null) {
			this.Players = PLAYERS_LINEUP;
		}
        PlayerManager pm = PlayerManager.Instance;

        foreach (Modifier mod in ModifierBank.Instance.GameMods) {
            // Exact type match, so only FactionModifier assets add a faction player.
            if (mod.GetType() == typeof(FactionModifier)) {
                if (((FactionModifier)mod).Faction != null) {
                    Players.Add(((FactionModifier)mod).Faction);
                }
            }
        }

		foreach (PlayerInfo player in Players) {
		
			Player p = pm.AddPlayer (player);

            // Races with wandering fleets and no home world get no planet at all.
            if (player.ChosenRace.HasHomeWorld || !player.ChosenRace.HasWanderingFleets ) {
                Planet planet = null;
                // Connected races take one pick and grow from it with ExpandRecursive. Others take
                // StartingPlanetCount separate random picks, so a count of 3 gives three scattered
                // worlds.
                for (int i = (player.ChosenRace.MultipleStartingPlanetsConnected ? 1 : player.ChosenRace.StartingPlanetCount); i > 0; i--) {
                    Debug.Log("Picking homeworld... for" + player.PlayerName + ", planets left :" + StartingWorlds.Count);

                    if (StartingWorlds.Count == 0) {
                        Debug.Log("not enough planets for players :(");
                        break;
                    }

                    planet = StartingWorlds[Random.Range(0, StartingWorlds.Count)];
                    // Race derives from MinorRace, so the cast holds for both exact types.
                    if (player.ChosenRace.GetType() == typeof(MinorRace) || player.ChosenRace.GetType() == typeof(Race)) {
                        if (((MinorRace)player.ChosenRace).StartingPlanet != null) {
                            planet.ResetUpPlanetWithInfo(((MinorRace)player.ChosenRace).StartingPlanet);
                        }
                    }

                    // Without a home world the picked planet is not colonized, but it still leaves
                    // the pool and serves as the fleet spawn point.
                    if (player.ChosenRace.HasHomeWorld) {
                        planet.Colonize(p, true, 0);

                        if (p.IsUserPlayer()) {
                            // Only the user's home world gets its surroundings cleared of menace.
                            removeMenaceAroundThisWorld(planet);
                        }

                        if (player.ChosenRace.MultipleStartingPlanetsConnected) {
                            // The home world is already owned, so one fewer planet is added around
                            // it. Every owned planet is then removed from the pool so no other
                            // player starts on it.
                            p.ExpandRecursive(player.ChosenRace.StartingPlanetCount - 1, planet);

                            for (int i2 = StartingWorlds.Count - 1; i2 >= 0; i2--) {
                                if (StartingWorlds[i2].Owner != null) {
                                    StartingWorlds.RemoveAt(i2);
                                }
                            }
                        }
                    }
                    StartingWorlds.Remove(planet);
                }


                // starting fleet
                if (!player.ChosenRace.HasWanderingFleets && planet != null) {
                    for (int i=0; i < p.playerInfo.ChosenRace.StartingFleets; i++) {
                        p.ConstructNewFleet(planet);
                    }
                }
            }  
        }

		// Runs after every player is added, so each player's diplomacy covers the full list.
		foreach (Player player in pm.players) {
			player.SetUpDiplomacy (pm.players);
		}


    }

    /// <summary>
    /// The world and its direct neighbours drop to 0 menace, and planets two links away are halved.
    /// A second-ring planet reached through two neighbours is halved twice, so 8 becomes 2.
    /// </summary>
    private void removeMenaceAroundThisWorld (Planet p) {
        p.MenaceLevel = 0;
        foreach (Planet linked in p.ConnectedPlanets) {
            linked.MenaceLevel = 0;
            foreach (Planet linked2 in linked.ConnectedPlanets) {
                linked2.MenaceLevel /= 2;
            }
        }
    }

    public void AddStartingWorld (Planet p) {
        if (StartingWorlds == null) {
            StartingWorlds = new List<Planet>();
        }
        StartingWorlds.Add(p);
    }

    public void AddProtectedWorld(Planet p) {
        if (ProtectedWorlds == null) {
            ProtectedWorlds = new List<Planet>();
        }
        ProtectedWorlds.Add(p);
    }

  
}
