using UnityEngine;

/// <summary>
/// Static access to the persisted rank and per-faction best stars, stored under Easy Save 3 keys.
/// </summary>
public class MetagameManager : MonoBehaviour {

    public static int GetPlayerRank()
    {
        // A player with no saved rank starts at rank 0.
        return ES3.Load<int>("PLAYER_RANK", 0);
    }

    public static void SetPlayerRank(int rank)
    {
        ES3.Save("PLAYER_RANK", rank);
    }

    public static void ResetPlayerRank()
    {
        ES3.Save<int>("PLAYER_RANK",0);
    }

    // compares score achieved to highest stars attained for that faction,
    // and update player rank for delta. e.g. first win is 3 stars ->+3rank
    public static bool RecordGameWithFaction(string factionName, int score)
    {
        int stars = GetStarsForFaction(factionName);
        int newStars = GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(score, GAMEPLAY_VARIABLES.RECORDED_TURN_COUNT);
        // Rank only grows by stars beyond the faction's previous best, e.g. best 1 and new 3 gives
        // +2; an equal or lower result changes nothing.
        int delta = newStars - stars;
        int currentRank = GetPlayerRank();
        if (delta>0)
        {
            SetPlayerRank(currentRank + delta);
            SetStarsForFaction(factionName, newStars);
        }
        // When delta is zero or negative this logs the unchanged rank plus delta, not the stored
        // value.
        Debug.Log("RECORDED PLAYER RANK..."+(currentRank+delta)+", last win with "+factionName+", delta is "+delta);
        return delta > 0;
    }

    //returns highscore for faction, default zero
    public static int GetStarsForFaction(string raceName)
    {
        // The key is the faction name plus "_STARS", so each faction keeps its own best.
        return ES3.Load<int>(raceName + "_STARS", 0);
    }

    public static void SetStarsForFaction(string raceName, int stars) {
        ES3.Save<int>(raceName + "_STARS", stars);
    }
}
