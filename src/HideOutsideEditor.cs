using UnityEngine;

/// <summary>
/// Deactivates the object as soon as it loads.
/// </summary>
public class HideOutsideEditor : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		gameObject.SetActive(false);
	}
}
