/*
 * Provides keyboard shortcuts for testing in the editor. Outside the editor, the component
 * destroys itself in Start, so its Update never runs.
 */
using UnityEngine;

public class GameCheats : MonoBehaviour
{
    private ES3AutoSaveMgr autosaveManager;

    void Start()
    {
        if (!Application.isEditor)
        {
            DestroyImmediate(this);
            return;
        }

        autosaveManager = FindObjectOfType<ES3AutoSaveMgr>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            // Random.Range with int arguments excludes the upper bound, so the score is set
            // between 900 and 999 before the win is triggered.
            PlayerManager.Instance.ActivePlayer.CurrentScore = Random.Range(900, 1000);
            PlayerManager.Instance.playerWin();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerManager.Instance.ActivePlayer.GetResource(new MixedResourcesInfo() { Happiness = 50, Material = 50, Science = 50 });
            

        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            ObjectiveManager.Instance.Score(10, PlayerManager.Instance.ActivePlayer,Vector3.zero) ;

        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            LoadSaveManager.SAVE_GAME();

        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            LoadSaveManager.LOAD_GAME();

        }

        if (Input.GetKeyDown(KeyCode.F))
        {

            // The second player builds the fleet on the first player's first owned planet, so the
            // first player also needs at least one planet.
            if (PlayerManager.Instance.players.Count < 2)
            {
                Debug.LogError("FIGHT CHEAT CODE SHOULD BE USED WITH ANOTHER FACTION IN PLAY (ADD A MOD)");
                return;

            }
            PlayerManager.Instance.players[1].ConstructNewFleet(PlayerManager.Instance.players[0].OwnedPlanets[0], 0);

            
        }


    }

}
