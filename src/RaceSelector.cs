/*
 * Creates one button per race in RaceBank from a hidden template, making only races unlocked at
 * the player's rank interactable. It also collects those unlocked races into CandidateFactions for
 * random selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceSelector : MonoBehaviour
{
    public static RaceSelector Instance;
    public GameObject ButtonTemplate;

    [HideInInspector]
    public List<Race> CandidateFactions;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        // The template is hidden; each clone is activated on its own.
        ButtonTemplate.SetActive(false);
        //setup all the possible parties
        //show if it grey or color
        int rank = MetagameManager.GetPlayerRank();

        CandidateFactions = new List<Race>();

        foreach (var race in RaceBank.Instance.RACES)
        {
            // Locked races still get a button, but it cannot be pressed and the race is left out
            // of CandidateFactions.
            if (rank >= race.UnlockedAtPlayerRank)
            {
                CandidateFactions.Add(race);
            }


            
            GameObject RaceButtonGO = Instantiate(ButtonTemplate, ButtonTemplate.transform.parent);
            RaceButtonGO.SetActive(true);
            RaceButtonGO.GetComponent<RaceButton>().setup(race);
            RaceButtonGO.GetComponent<Button>().interactable = rank >= race.UnlockedAtPlayerRank;
        }
    }
}
