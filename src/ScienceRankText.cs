/*
 * Shows the translated science-level label and the science level plus one, so level 0 displays as
 * 1; updated on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScienceRankText : MonoBehaviour
{
    //config
    public Text text;

    private void OnEnable()
    {
        text.text = I2.Loc.LocalizationManager.GetTranslation("UI/SCIENCELEVEL") + " " + (GAMEPLAY_VARIABLES.GET_PLAYER_SCIENCE_LEVEL() + 1).ToString();
    }
}
