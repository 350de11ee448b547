/*
 * On each enable, compares the first recorded player's final score with three stored bests: one
 * per faction, one per game-length modifier, and one per faction and length together. It saves any
 * best that was beaten, toggles a "new" marker for each, and writes the localized scores into the
 * texts. Nothing happens when no players were recorded.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultScoreText : MonoBehaviour
{
    public Text CurrentScoreText;

    public Text FactionBestText;
    public GameObject FactionBestNew;

    public Text LengthBestText;
    public GameObject LengthBestNew;

    public Text FactionLengthBestText;
    public GameObject FactionLengthBestNew;

    private void OnEnable()
    {
        Player player;

        if (PlayerManager.RecordedPlayers != null)
        {
            player = PlayerManager.RecordedPlayers[0];
        }
        else
        {
            return;
        }

        // The length modifier name is part of two of the three save keys, so each length keeps its
        // own bests.
        string gameLengthModName = ModifierBank.LAST_LENGTH_MOD;

        // Keys are plain concatenations, so a race named X gives "XBEST". A missing key reads as
        // 0, so any positive first score counts as a new best. The comparison is strict, so tying
        // a best neither saves it nor shows the marker.
        int factionBest = ES3.Load(player.playerInfo.ChosenRace.Name +"BEST", 0);
        if (player.CurrentScore > factionBest) 
        {
            factionBest =  player.CurrentScore;
            ES3.Save( player.playerInfo.ChosenRace.Name + "BEST", player.CurrentScore);
            FactionBestNew.SetActive(true);
        } else
        {
            FactionBestNew.SetActive(false);
        }

        int lengthBest =  ES3.Load(gameLengthModName + "BEST", 0);
        if (player.CurrentScore > lengthBest) 
        {
            lengthBest =  player.CurrentScore;
            ES3.Save(gameLengthModName + "BEST",  player.CurrentScore);
            LengthBestNew.SetActive(true);
            
        } else
        {
            LengthBestNew.SetActive(false);
        }


        // The combined key is race name, then modifier name, then BEST; race X with length mod L
        // gives "XLBEST".
        int factionLengthBest =  ES3.Load(player.playerInfo.ChosenRace.Name + gameLengthModName + "BEST", 0);
        if (player.CurrentScore > factionLengthBest) 
        {
            factionLengthBest =  player.CurrentScore;
            ES3.Save(player.playerInfo.ChosenRace.Name + gameLengthModName + "BEST", player.CurrentScore);
            FactionLengthBestNew.SetActive(true);
            
        } else
        {
            FactionLengthBestNew.SetActive(false);
        }

        //display
        CurrentScoreText.text = I2.Loc.LocalizationManager.GetTranslation("UI/SCORE")+  player.CurrentScore;
        // The bests shown are the updated values, so a record that was just beaten shows the new
        // score.
        FactionBestText.text = I2.Loc.LocalizationManager.GetTranslation("FACTION_NAME/"+player.playerInfo.ChosenRace.Name) + " : " + factionBest;
        LengthBestText.text =  I2.Loc.LocalizationManager.GetTranslation("MOD_NAME/"+gameLengthModName) + " : " + lengthBest;
        FactionLengthBestText.text =  I2.Loc.LocalizationManager.GetTranslation("FACTION_NAME/"+player.playerInfo.ChosenRace.Name) + " & " + I2.Loc.LocalizationManager.GetTranslation("MOD_NAME/"+gameLengthModName) + " : " + factionLengthBest;
    }
}
