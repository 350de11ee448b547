/*
 * Fills the dropdown with the names of the MAPS objects and stores the selected map in
 * GameSetup.CHOSEN_MAP, both at start and on each selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapDropdown : MonoBehaviour
{
    public GameObject[] MAPS;
    // Start is called before the first frame update
    void Start()
    {
        Dropdown drop = GetComponent<Dropdown>();
        List<Dropdown.OptionData> options= new List<Dropdown.OptionData>();

        drop.ClearOptions();
        foreach (var map in MAPS)
        {
            options.Add(new Dropdown.OptionData(map.name));
        }

        drop.options = options;
        // Applies the initial value, so a map is chosen even if the player never changes the
        // dropdown.
        MapSelection(drop.value);
    }

    public void MapSelection(int option)
    {
        // Matching is by option text, so if two maps share a name the last match wins.
        string name = GetComponent<Dropdown>().options[option].text;
        Debug.Log("map selection "+option);
        foreach (var map in MAPS)
        {
            if (map.name == name)
            {
                GameSetup.CHOSEN_MAP = map;
            }
        }
    }
}
