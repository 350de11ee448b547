/*
 * Shows the active player's current score each time it is enabled, and leaves the text as it was
 * when there is no active player.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScoreText : MonoBehaviour
{
    public Text text;
    private void OnEnable()
    {

		if(PlayerManager.Instance.ActivePlayer == null)
		{
			return;
		}
        text.text = PlayerManager.Instance.ActivePlayer.CurrentScore.ToString();
    }
}
