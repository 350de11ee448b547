/*
 * Fills one diplomacy row for another player: the name, a relation gauge split into a positive and
 * a negative bar, and a tribute button. The button is usable only while that player is at war with
 * the active player. Paying the tribute spends the cost, makes peace and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiploClanItem : MonoBehaviour
{
    public Player player;
    public Text nameText;
    public Image PositiveSlider;
    public Image NegativeSlider;
    public Button PayButton;

    public void SetupItem(Player p)
    {
        player = p;
        nameText.text = player.playerInfo.ChosenRace.Name;
        float coeff = player.GetDiploCoeffFor(PlayerManager.Instance.ActivePlayer);
        // For example, a coefficient of -0.4 gives a positive bar of 0 and a negative bar of 0.4,
        // and a coefficient of 0 empties both.
        PositiveSlider.fillAmount = coeff > 0f ? coeff : 0f;
        NegativeSlider.fillAmount = coeff < 0f ? -coeff : 0f;
        if (player.IsAtWarWith(PlayerManager.Instance.ActivePlayer))
        {
            ResourceCost tribute = GAMEPLAY_VARIABLES.GET_WAR_TRIBUTE_COST(player);
            PayButton.GetComponentInChildren<Text>().text = "PAY TRIBUTE: " + tribute.Cost;
            PayButton.interactable = true;
            return;
        }
        PayButton.GetComponentInChildren<Text>().text = "";
        PayButton.interactable = false;
    }

    public void PayTribute()
    {
        // The tribute cost is computed again here; if the player cannot afford it, nothing
        // happens.
        if (PlayerManager.Instance.ActivePlayer.CanAffordThis(GAMEPLAY_VARIABLES.GET_WAR_TRIBUTE_COST(player)))
        {
            PlayerManager.Instance.ActivePlayer.ConsumeResource(GAMEPLAY_VARIABLES.GET_WAR_TRIBUTE_COST(player));
            player.MakePeaceWith(PlayerManager.Instance.ActivePlayer);
            SetupItem(player);
        }
    }
}
