/*
 * Static balance values and cost formulas shared across the game. Costs come back as ResourceCost
 * objects whose type can change with the player's perks. Star scores grow with game length through
 * a turnCount / 30 factor. Science level is taken from the metagame player rank. Every member is
 * static, so values are read and written without an instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GAMEPLAY_VARIABLES : MonoBehaviour {


    public static List<string> MODIFIERS = new List<string>(new string[] { "BANDITS"});

    /* fleets */
    public static ResourceCost COST_TO_CREATE_FLEET = new ResourceCost { Cost = 4, Type = ResourceType.Material };

	public static ResourceCost COST_TO_UPGRADE_FLEET = new ResourceCost { Cost = 1, Type = ResourceType.Material };
	public static ResourceCost COST_TO_ADD_SLOT_TO_FLEET = new ResourceCost { Cost =  4, Type = ResourceType.Material };
	public static int FLEET_INIT_PV = 2;

	/* tech */
	public static int TECHS_NEEDED_BY_LEVELS = 2;
	public static int BASE_TURNCOUT = 20;
	public static int BASE_MAPSIZE = 8;

	/* combat */
	public static int FIGHT_MAX_PHASE = 4;

	/// <summary>
	/// Base cost is 3 plus one per owned planet. With 2 planets the cost is 5: REPLICANT pays 5
	/// Material, GITANS 10 Happiness, others 5 Happiness. REPLICANT is checked first, so it wins if
	/// both perks are held.
	/// </summary>
	public static ResourceCost GET_COLONIZE_COST(Player player) {
		int cost = 3;
		if (player.OwnedPlanets != null) { cost += player.OwnedPlanets.Count; }
		if (player.HasPerk("REPLICANT")) {
			return new ResourceCost { Cost = cost, Type = ResourceType.Material};
		}
		if (player.HasPerk("GITANS")) {
			return new ResourceCost { Cost = cost * 2, Type = ResourceType.Happiness };
		}
		return new ResourceCost { Cost = cost, Type = ResourceType.Happiness };
	}
	
	/// <summary>
	/// The cost grows with the planet's current population. Both perks double it, but REPLICANT
	/// pays in Material and GITANS in Happiness.
	/// </summary>
	public static ResourceCost GET_ADD_POP_COST(Player player, Planet planet) {
		if (player.HasPerk("REPLICANT")) {
			return new ResourceCost { Cost = UTILS.SommePrecedents(planet.DynamicData.CurrentPopulation)*2, Type = ResourceType.Material};
		} 
		if (player.HasPerk("GITANS")) {
			return new ResourceCost { Cost = UTILS.SommePrecedents(planet.DynamicData.CurrentPopulation)*2, Type = ResourceType.Happiness };
		} 
		return new ResourceCost { Cost = UTILS.SommePrecedents(planet.DynamicData.CurrentPopulation), Type = ResourceType.Happiness};
	}
	
	public static ResourceCost GET_TECH_COST (int level, Player player) {
		// Uses level + 1, so a tech at level 0 is priced as level 1.
		int cost = UTILS.SommePrecedents(level+1) ;
		return new ResourceCost { Cost = cost, Type = ResourceType.Science } ;
	}

    /* enemy generation */
    public static float MENACE_GENERATION_THRESHOLD = 0.75f;
    public static float MENACE_GENERATION_MAX = 3f;
    public static int MENACE_GENERATION_MAX_FLEETS = 1;


    /* Game Score */
    public static int RECORDED_TURN_COUNT = -1;
    public static int LAST_SCORE;
    public static int FIRST_STAR_SCORE = 250;
    public static int SECOND_STAR_SCORE = 500;
    public static int THIRD_STAR_SCORE = 1000;

    /// <summary>
    /// Thresholds scale by turnCount / 30 with multiplication first, in integer math. For 20 turns
    /// they are 166, 333 and 666, so a score of 400 gives 2 stars.
    /// </summary>
    public static int GET_SCORE_STAR_LEVEL(int score, int turnCount) {
        if (score < FIRST_STAR_SCORE * turnCount / 30) { return 0;  }
        if (score < SECOND_STAR_SCORE * turnCount / 30) { return 1;  }
        if (score < THIRD_STAR_SCORE * turnCount / 30) { return 2; }
        return 3;
    }

    /// <summary>
    /// Gives the same scaled thresholds that GET_SCORE_STAR_LEVEL compares against, in ascending
    /// order.
    /// </summary>
    public static int [] GET_STAR_SCORES (int turnCount) {
        return new int[] { FIRST_STAR_SCORE * turnCount / 30, SECOND_STAR_SCORE * turnCount / 30, THIRD_STAR_SCORE * turnCount / 30 };
    }

    public static ResourceCost GET_WAR_TRIBUTE_COST(Player player) {
        // Rounded up. With TurnCount 5 and TributeCoeff 3 the cost is ceil(6 * 3 / 2) = 9, paid in
        // the race's priority resource.
        int cost = Mathf.CeilToInt((PlayerManager.Instance.TurnCount +1 ) * player.playerInfo.ChosenRace.TributeCoeff / 2f);
        return new ResourceCost { Cost = cost , Type = player.playerInfo.ChosenRace.ResourcePriority };
    }


    public static int[] SCIENCE_UNLOCK_LEVELS = new int[] { 3, 8, 12 };

    /// <summary>
    /// Scans from the highest threshold down. Rank 10 fails 12, meets 8 and gives 2. Rank 2 meets
    /// none and gives 0.
    /// </summary>
    public static int GET_PLAYER_SCIENCE_LEVEL () {
        int rank = MetagameManager.GetPlayerRank();
        for (int i = SCIENCE_UNLOCK_LEVELS.Length -1 ; i >= 0  ; i--) {
            if (rank >= SCIENCE_UNLOCK_LEVELS[i]) { return i + 1; }
        }
        return 0;
    }

    


}
