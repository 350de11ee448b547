/*
 * Shows a continue button only when a save exists, labels it with the saved faction and turn, and
 * on touch flags the game as loaded before fading to the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueGame : MonoBehaviour
{

    public Text gameInfoText;
    // Start is called before the first frame update
    void Start()
    {
        bool saved = LoadSaveManager.IS_SAVED_GAME();
        gameObject.SetActive(LoadSaveManager.IS_SAVED_GAME());
        // Reset on every start of this menu, so a load request never carries over; OnTouch sets it
        // back to true.
        LoadSaveManager.IS_LOADED = false;

        if (!saved)
        {
            return;
        }
        gameInfoText.text = I2.Loc.LocalizationManager.GetTranslation("FACTION_NAME/"+LoadSaveManager.GetSavedGameFaction());
        gameInfoText.text +=" ";
        gameInfoText.text += I2.Loc.LocalizationManager.GetTranslation("UI/TURN");
        gameInfoText.text += " ";
        // The stored turn count is shown plus one, so a game saved at turn 4 reads as turn 5.
        gameInfoText.text += (LoadSaveManager.GetSavedGameTurnCout() + 1).ToString();
    }

    public void OnTouch()
    {
        LoadSaveManager.IS_LOADED = true;
        FadeToWhite.FADE_TO_STATE("Game", 1f, true);
    }
}
