/*
 * Lists, in localized form, only the modifiers unlocked at the player's current rank and
 * preselects the last one. It maps the selected index back into Modifiers for the custom game
 * setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModifierDropdown : MonoBehaviour
{
    public List<Modifier> Modifiers; //are sorted by rank

    private Dropdown dropdown;
    // Start is called before the first frame update
    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        
        dropdown.ClearOptions();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        
        int rank = MetagameManager.GetPlayerRank();
        foreach (var mod in Modifiers)
        {
            if (rank >= mod.UnlockedAtPlayerRank)
            {
                options.Add(new Dropdown.OptionData(I2.Loc.LocalizationManager.GetTranslation("MOD_NAME/"+mod.Name)));
            }
        }

        dropdown.AddOptions(options);
        // Defaults to the last unlocked entry; with no unlocked modifiers the computed value is
        // -1.
        dropdown.value = dropdown.options.Count - 1 ;
    }

    public void Randomize()
    {
        // Integer Random.Range excludes its upper bound, so the result is always an existing
        // option index.
        dropdown.value = UnityEngine.Random.Range(0,dropdown.options.Count);
    }

    public Modifier GetChosenOption()
    {
        if (dropdown.options.Count == 0)
            return null;

        // The index is used directly on the full list. It picks the shown option when the list is
        // ordered by unlock rank, so that the unlocked entries come first.
        return Modifiers[dropdown.value];
    }
}
