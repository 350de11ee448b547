/*
 * Deactivates its object at Start when the metagame player rank is below PlayerRankNeeded.
 */
using UnityEngine;

public class HideAccordingToPlayerRank : MonoBehaviour {

	public int PlayerRankNeeded = 1;

	void Start () {
		if(MetagameManager.GetPlayerRank() < PlayerRankNeeded) {
			gameObject.SetActive(false);
		}
	}
}
