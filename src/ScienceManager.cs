/*
 * Singleton holding the tech list and the player's science unlock level, which is read on Awake.
 * Name lookup is a linear scan that returns the first match or null. FetchRandomTechBank returns
 * the same bank whatever its argument.
 */
using UnityEngine;

public class ScienceManager : MonoBehaviour {

    public static ScienceManager Instance;

    public TechBank TECH_BANK;

    public int UnlockLevel;
		
	void Awake()
    {
        // The first instance is kept, but each instance still reads its own unlock level.
        if (Instance == null)
            Instance = this;

        UnlockLevel = GAMEPLAY_VARIABLES.GET_PLAYER_SCIENCE_LEVEL();
    }
    
    public Tech GetTechByName(string name)
    {
        foreach(Tech t in TECH_BANK.TECHS)
        {
            if(t.Name == name)
            {
                return t;
            }
        }

        Debug.Log("tech not found..." + name);
        return null;
    }

    public TechBank FetchRandomTechBank(int techPerLevel = 3)
    {
        return TECH_BANK;
    }
}
