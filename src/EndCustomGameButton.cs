/*
 * Builds the custom game setup from the menu, then fades to the Game scene. It makes one human
 * player with the race picked in RaceSelected and collects the chosen modifier from every
 * ModifierDropdown in the scene. Both results go into static fields for the next scene to read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndCustomGameButton : MonoBehaviour
{
    public void EndCustom()
    {
        //we have two players : we (the chosen race) and the enemy computer race
        List<PlayerInfo> PLAYERS_LINEUP = new List<PlayerInfo>();

        PlayerInfo myInfo = new PlayerInfo();

        myInfo.PlayerName = "Human Player";
        myInfo.IsAIControlled = false;
        // Requires RaceSelected.Instance to be set, which happens when that panel is enabled.
        myInfo.ChosenRace = RaceSelected.Instance.SelectedRace;
        PLAYERS_LINEUP.Add(myInfo);

        GameSetup.PLAYERS_LINEUP = PLAYERS_LINEUP;

		
        List<Modifier> modifiers = new List<Modifier>();

		// Dropdowns with no options return null and are skipped, so the list can be shorter than
		// the number of dropdowns.
		foreach (ModifierDropdown dropdown in FindObjectsOfType<ModifierDropdown>())
		{
			Modifier mod = dropdown.GetChosenOption();
			if (mod == null)
			{
				continue;
			}

            modifiers.Add(mod);
        }

        ModifierBank.CHOSEN_MODS = modifiers;

        FadeToWhite.FADE_TO_STATE("Game", 1f, true);
    }
}
