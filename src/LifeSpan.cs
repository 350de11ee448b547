/*
 * Counts LifeTime down each frame and destroys the object once it reaches zero, first clearing
 * PlaySoundScript's PlayOnDestroy flag.
 */
using UnityEngine;

public class LifeSpan : MonoBehaviour {

	public float LifeTime = 1;

	void Update () {
		LifeTime -= Time.deltaTime;
		if(LifeTime <= 0) {
			if(GetComponent<PlaySoundScript>() != null) {
				GetComponent<PlaySoundScript>().PlayOnDestroy = false;
			}
			Destroy(gameObject);
		}
	}
}
