/*
 * Rebuilds the diplomacy list each time it is enabled. Rows from the last opening are destroyed,
 * then the hidden template is cloned once for each player except the active one, and each clone is
 * set up for its player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiplomacyLayout : MonoBehaviour
{
    public GameObject RaceTemplate;
    private void OnEnable()
    {
        RaceTemplate.SetActive(false);
        if(items != null)
        {
            foreach(GameObject go in items)
            {
                Destroy(go);
            }
        }
        items = new List<GameObject>();
        foreach (Player p in PlayerManager.Instance.players)
        {
            if(p != PlayerManager.Instance.ActivePlayer)
            {
                GameObject newRaceItem = Instantiate(RaceTemplate, RaceTemplate.transform.parent);
                newRaceItem.SetActive(true);
                newRaceItem.GetComponent<DiploClanItem>().SetupItem(p);
                items.Add(newRaceItem);
            }
        }
    }

    /// <summary>
    /// Null before the first enable; after that it holds the rows made by the last OnEnable.
    /// </summary>
    private List<GameObject> items;

}
