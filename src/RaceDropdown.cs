/*
 * Fills the child dropdown with the names of all races in RaceBank during Awake, so
 * RaceBank.Instance must already be set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceDropdown : MonoBehaviour
{

    void Awake()
    {
        Dropdown drop = GetComponentInChildren<Dropdown>();

        drop.ClearOptions();
        List<string> options = new List<string>();
        foreach (var race in RaceBank.Instance.RACES)
        {
            options.Add(race.Name);
        }

        drop.AddOptions(options);
    }
}
