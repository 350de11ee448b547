/*
 * Each enable writes the translated player-rank label directly followed by the metagame rank, with
 * no separator between them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankText : MonoBehaviour
{
    public Text text;

    private void OnEnable()
    {
        text.text = I2.Loc.LocalizationManager.GetTranslation("UI/PLAYERRANK")+ MetagameManager.GetPlayerRank();
    }
}
