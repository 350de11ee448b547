/*
 * Saves the game, then starts a fade to the "MainMenu" state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveAndQuitButton : MonoBehaviour
{
    public void OnTouch()
    {
        LoadSaveManager.SAVE_GAME();
        FadeToWhite.FADE_TO_STATE("MainMenu", 1, false);
    }
}
