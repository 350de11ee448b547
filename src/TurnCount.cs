/*
 * Shows the turn as TurnCount plus one over MaxTurnCount, so a TurnCount of 0 with a maximum of 30
 * shows "1/30".
 */
using UnityEngine;
using UnityEngine.UI;
public class TurnCount : MonoBehaviour
{
    public Text text;
    private void OnEnable()
    {
        text.text = (PlayerManager.Instance.TurnCount + 1) + "/" + PlayerManager.Instance.MaxTurnCount;
    }
}
