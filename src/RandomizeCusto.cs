/*
 * Randomizes every modifier dropdown and the selected race. The button can be pressed only when
 * the player's rank is above 0, which is checked on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomizeCusto : MonoBehaviour
{
    private void OnEnable()
    {
        int rank = MetagameManager.GetPlayerRank();

        GetComponent<Button>().interactable = rank > 0;
    }
    public void Randomize()
    {
        ModifierDropdown[] dropdowns = FindObjectsOfType<ModifierDropdown>();

        foreach (var dp in dropdowns)
        {
            dp.Randomize();
        }

        RaceSelected.Instance.Randomize();
    }
}
