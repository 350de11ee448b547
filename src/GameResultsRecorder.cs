/*
 * On start, records the first recorded player's faction and score with MetagameManager. It then
 * lights the first N of three star sprites, where N is the star level computed from the score and
 * the recorded turn count.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameResultsRecorder : MonoBehaviour
{
	public GameObject UnlockedGO;
	public TogglableSprite[] stars;

	// Start is called before the first frame update
	void Start()
	{
		if (PlayerManager.RecordedPlayers == null)
		{
			return;
		}

		Player player = PlayerManager.RecordedPlayers[0];

		MetagameManager.RecordGameWithFaction(player.playerInfo.ChosenRace.Name, player.CurrentScore);

		//place stars
		int starsToPlace = GAMEPLAY_VARIABLES.GET_SCORE_STAR_LEVEL(player.CurrentScore,GAMEPLAY_VARIABLES.RECORDED_TURN_COUNT);

		for (int i = 0; i < 3; i ++)
		{
			// Star i is on when the level exceeds i, so level 2 lights stars 0 and 1 only.
			stars[i].Toggle(starsToPlace > i);
		}
	}
}
