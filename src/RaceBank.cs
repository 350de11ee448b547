/*
 * Holds the race tables and a lookup by name; the first RaceBank to wake becomes Instance.
 */
using UnityEngine;

public class RaceBank : MonoBehaviour
{
    public static RaceBank Instance;


    public Race[] RACES;
    public BaseRace[] ALLRACES;

	private void Awake()
	{
		if (Instance == null)
		{
            Instance = this;
		} 
	}

    public Race GetRaceByName(string name)
    {
        foreach (var race in RACES)
        {
            if (race.Name == name)
            {
                return race;
            }
        }

        // Returns null when no race in RACES has that name; ALLRACES is not searched.
        return null;
    }
}
