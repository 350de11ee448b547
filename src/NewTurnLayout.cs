/*
 * Shows the translated turn label with TurnCount plus one, so a TurnCount of 0 reads as turn 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewTurnLayout : MonoBehaviour
{
    //config
    public Text txt;

    private void OnEnable()
    {
        txt.text = I2.Loc.LocalizationManager.GetTranslation("UI/TURN") + " " + (PlayerManager.Instance.TurnCount + 1).ToString();
    }
}
