/*
 * Toggles the Visual object, which starts hidden; CallToAction(false) hides it just like
 * StopCallToAction.
 */
using UnityEngine;

public class CallToActionVisual : MonoBehaviour {

	public GameObject Visual;

	void Start() {
		Visual.SetActive(false);
	}

	public void CallToAction(bool call = true) {
		Visual.SetActive(call);
	}

	public void StopCallToAction() {
		Visual.SetActive(false);
	}
}
