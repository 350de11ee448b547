/*
 * Saves and restores a running game through ES3 keys; the static entry points forward to the
 * scene's instance, which is registered in Start. A GAME_SAVED flag gates loading. LOAD_GALAXY
 * restores planets and then the tech tree. LOAD_GAME restores fleet data, players, planet
 * connections and turn counters, in that order, because players claim planets by id and build
 * their fleets from the loaded fleet records. Saving runs on pause, quit and focus loss, and is
 * skipped during the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using Homebrew;

public class LoadSaveManager : MonoBehaviour
{

	/// <summary>
	/// Set by the continue button; CAN_BE_LOADED needs both this and the saved flag.
	/// </summary>
	public static bool IS_LOADED = false;//signifies that a game has loaded in order to load it properly

    /// <summary>
    /// Assigned in Start; the static save and load calls dereference it, so they need this
    /// component to have started first.
    /// </summary>
    public static LoadSaveManager Instance;

    [Foldout("Planets", true)]
    public GameObject PlanetPrefab;
    public Transform PlanetParent;

    [Foldout("Fleets", true)]
	public List<FleetData> FleetData;


	///////STATIC
	public static void CLEAR_SAVE()
	{
		// Only clears the flag; the other keys remain, but LOAD_GALAXY and LOAD_GAME stop early
		// when the flag is false.
		ES3.Save("GAME_SAVED", false);
	}

	public static bool IS_SAVED_GAME()
	{
		return ES3.Load("GAME_SAVED", false);
	}

	public static bool CAN_BE_LOADED()
	{
		return IS_LOADED && IS_SAVED_GAME();
	}

	public static void LOAD_GALAXY()
	{
		Debug.Log("Loading galaxy...");

		if (!ES3.Load("GAME_SAVED", false))
		{
			Debug.LogWarning("NO GAME SAVED");
			return;
		}

		Instance.LoadPlanets();
		Instance.LoadTechTree();//must be done after load planets because you need them for propagating upgrades
	}

	public static void LOAD_GAME()
	{
		Debug.Log("Loading game...");

		if (! ES3.Load("GAME_SAVED", false))
		{
			Debug.LogWarning("NO GAME SAVED");
			return;
		}

		Instance.LoadFleets();
		Instance.LoadPlayers();
		// Connections are rebuilt after players, from the connection ids that SavePlanets stored
		// with each planet.
		Instance.LoadConnections();
		Instance.LoadGameInfo();
	}


	public static void SAVE_GAME()
	{
		if (TutorialManager.IS_TUTORIAL)
		{
			Debug.Log("Tutorial so not saving game");
			return;//no saving the tuyto
		}

		// The flag is written first, and then each part writes its own key.
		ES3.Save("GAME_SAVED", true);
		Instance.SavePlanets();
		Instance.SaveFleets();
		Instance.SavePlayers();
		Instance.SaveTechTree();
		Instance.SaveGameInfo();

		Debug.Log("Game saved...");
	}


	public static int GetSavedGameTurnCout()
	{
		return ES3.Load<int>("TURNCOUNT");
	}

	public static string GetSavedGameFaction()
	{
		return ES3.Load<string>("CHOSEN_FACTION");
	}
	/////////////////////
	void Start()
	{
		Instance = this;
	}


	void OnApplicationPause(bool pause)
	{
		// Pause, quit and focus loss each save on their own, so events that fire together save
		// repeatedly; each save overwrites the same keys.
		if (pause)
		{
			SAVE_GAME();
			Debug.Log("Game saved because application pause");
		}
	}

	void OnApplicationQuit()
	{
		SAVE_GAME();
		Debug.Log("Game saved because application quit");
	}


	void OnApplicationFocus(bool focus)
	{
		if (! focus)
		{
			SAVE_GAME();
		}
	}
///
//INSTANCE
///
	public void SaveGameInfo()
	{
		ES3.Save<int>("TURNCOUNT", PlayerManager.Instance.TurnCount);
		ES3.Save<int>("MAXTURNCOUNT",PlayerManager.Instance.MaxTurnCount);
		// The saved faction is the first player's race name, which ContinueGame reads back for its
		// label.
		ES3.Save("CHOSEN_FACTION", PlayerManager.Instance.players[0].playerInfo.ChosenRace.Name);
	}

	public void LoadGameInfo()
	{
		PlayerManager.Instance.TurnCount = ES3.Load<int>("TURNCOUNT");
        PlayerManager.Instance.MaxTurnCount =  ES3.Load<int>("MAXTURNCOUNT");
	}


	public void LoadFleets()
	{
		Debug.Log("loading fleets...");
		List<FleetData> fd = ES3.Load<List<FleetData>>("FLEETS");
		Debug.Log("loaded " + fd.Count + " fleets");

		FleetData = fd;
		//need to wait for load players to be able to instantiate fleets
	}

	public void SaveFleets()
	{
		List<FleetData> fleetData = new List<FleetData>();


		// Ids follow the order FindObjectsOfType returns and are written back onto each fleet.
		// SAVE_GAME runs this before SavePlayers, so the ids are in place when players compute
		// their fleet ids.
		int i = 0;
		foreach (Fleet fl in FindObjectsOfType<Fleet>())
		{
			fleetData.Add(new FleetData(fl, i));
			fl.FleetId = i;
			i++;
		}

		ES3.Save<List<FleetData>>("FLEETS",fleetData);

	}


	public void SaveTechTree()
	{
		ES3.Save("TECHTREE", TechTreeGenerator.Instance.LinkedTechs);
	}

	public void LoadTechTree()
	{
		TechTreeGenerator.Instance.LinkedTechs = ES3.Load<List<LinkedTech>>("TECHTREE");
	}

	public void SavePlanets()
	{

        // The old list is removed before the fresh one is saved under the same key.
        ES3.DeleteKey("PLANETS");

		//clean planets
		List<PlanetDynamicData> dataList = new List<PlanetDynamicData>();
		foreach (Planet p in FindObjectsOfType<Planet>())
		{
			/////set planet
			p.GatherConnectionIds();
			PlanetDynamicData pdd = p.GetDynamicData();
            if (pdd.Info == null)
            {
                Debug.Log("null planet data info" + p.Info.Name);
            }
			dataList.Add(pdd);
		}

		ES3.Save("PLANETS", dataList);
	}

	public void LoadPlanets()
	{
		List<PlanetDynamicData> planetInfos = ES3.Load<List<PlanetDynamicData>>("PLANETS");
		List<Planet> planets = new List<Planet>();

		//spawn planet prefab, set parent, setup planet
		for (int i = 0; i < planetInfos.Count; i++)
		{
			// Each record becomes a new planet under PlanetParent; links between planets are left
			// to LoadConnections.
			GameObject newPlanet = Instantiate(PlanetPrefab);
			newPlanet.transform.parent = PlanetParent;
			newPlanet.GetComponent<Planet>().SetupPlanet(planetInfos[i]);
			planets.Add(newPlanet.GetComponent<Planet>());
		}
	}

	public void LoadConnections()
	{
		// Links are resolved against all planets in the scene, so every planet must exist before
		// this runs.
		Planet[] planets = FindObjectsOfType<Planet>();
		//then we need to instantiate the connections inside of the planets
        	foreach (Planet p in planets)
        	{
        	    //Now that we have the planets, set up their connectedPlanets
        	    p.CreateConnectedPlanetsFromConnectionsIds(planets);
       	 }
	}


	public void SavePlayers()
	{
		List<Player> playerInfos = new List<Player>();

		foreach (Player player in PlayerManager.Instance.players)
		{
			player.ComputePlanetIds();
            player.ComputeFleetIds();
			player.computeTechIds();

			playerInfos.Add(player);
		}

		ES3.DeleteKey("PLAYERS_INFOS");

		ES3.Save("PLAYER_INFOS", playerInfos);
	}

	public void LoadPlayers()
	{
        // Each restored Player is registered with PlayerManager before its planets, fleets and
        // techs are applied.
        List<Player> playerInfos = ES3.Load<List<Player>>("PLAYER_INFOS");
		Debug.Log("playerInfos size " + playerInfos.Count);
		Planet[] planets = FindObjectsOfType<Planet>();

		foreach (Player p in playerInfos)
		{
			if (p.playerInfo.ChosenRace == null)
			{
				Debug.Log("player with null race");
			}

			PlayerManager.Instance.AddPlayer(p.gameObject);

			//first we need to compute planets

			foreach (Planet planet in planets)
			{
				foreach (var id in p.OwnedPlanetIds)
				{
					if (planet.DynamicData.PlanetId == id)
					{
						planet.Grab(p);
					}

				}

				foreach (var id in p.ExploredPlanetIds)
				{
					if (planet.DynamicData.PlanetId == id)
					{
						planet.ExploreWith(p);
					}

				}

				foreach (var id in p.ScannedPlanetIds)
				{
					if (planet.DynamicData.PlanetId == id)
					{
						p.ScanThisPlanet(planet);
					}

				}
			}
            //then we need to 	 compute fleets
            foreach (var fleetId in p.OwnedFleetIds)
            {
                //find the proper fleet data and instantiate in the player
                foreach (var fleetData in FleetData)
                {
                    if (fleetData.FleetId == fleetId)
                    {
                        p.CreateFleetWithData(fleetData);
                    }
                }
            }

			//finally we need to compute techs

			foreach (var techId in p.learnedTechIds)
			{
				// Techs are looked up by their saved names.
				p.LearnTech(ScienceManager.Instance.GetTechByName(techId));
			}
		}
	}
}
