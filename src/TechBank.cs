/*
 * Asset holding every tech, with lookups by type, name and level and random draws.
 * FetchRandomTechBelowLevel draws from TechTreeGenerator's linked techs rather than this bank's
 * array.
 */
using UnityEngine;
using System.Collections.Generic;
using Homebrew;

[CreateAssetMenu(fileName = "TechBank", menuName = "GameData/TechBank", order = 0)]
public class TechBank : ScriptableObject {
    public Tech[] TECHS;
    

    public ShipModule GetShipModuleByName(string name) {
		foreach (Tech tech in TECHS) {
			// Exact type match, so a subclass of ShipModule is not returned.
			if (tech.GetType () == typeof(ShipModule)) {
				if (tech.Name == name) {
					return (ShipModule)tech;
				}
			}
		}
		return null;
	}

	public List<Tech> FetchAllTechs () {
		// Returns a new list each call, so changing it leaves TECHS untouched.
		return new List<Tech> (TECHS);
	}

	public List<Tech> ReturnTechWithLevel (int level) {
		List<Tech> techs = new List<Tech> ();
		foreach (Tech t in TECHS) {
			if (t.Level == level) {
				techs.Add (t);
			}
		}
		return techs;
	}

	public int GetMaxLevel() {
		int max = 0;
		foreach (Tech tech in TECHS) {
			// Null entries are skipped here. With no techs, or only level 0 techs, the result is
			// 0.
			if (tech == null) continue;
			if (tech.Level > max) {
				max = tech.Level;
			}
		}
		return max;
	}

    public Tech FetchRandomTech()
    {
        return TECHS[Random.Range(0, TECHS.Length)];
    }

	public Tech FetchRandomTechBelowLevel(int level) {
		List <Tech> techs = new List<Tech> ();

		foreach (LinkedTech ltech in TechTreeGenerator.Instance.LinkedTechs) {
			// Inclusive: level 2 takes techs at levels 0, 1 and 2.
			if (ltech.tech.Level <= level) {
				techs.Add (ltech.tech);
			}

		}

		if (techs.Count == 0) {
			return null;
		}
		return techs [Random.Range (0, techs.Count)];
	}

	public Tech FetchRandomNewTechForActivePlayer () {
		Player player = PlayerManager.Instance.ActivePlayer;
		// Returns null only when the learned count equals the bank size. Otherwise it redraws
		// recursively until it finds a tech the player lacks.
		if (player.LearnedTechs.Count == this.TECHS.Length ) {
			return null;
		}
		Tech tech = FetchRandomTech ();
		if (player.HasTech (tech)) {
			return FetchRandomNewTechForActivePlayer ();
		}
		return tech;
	}
}
