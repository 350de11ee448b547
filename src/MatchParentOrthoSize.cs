using UnityEngine;

/// <summary>
/// Keeps this camera's zoom equal to its parent camera every frame.
/// </summary>
public class MatchParentOrthoSize : MonoBehaviour {

	private Camera parentCam, thisCam;

	// Use this for initialization
	void Start () {
		parentCam = transform.parent.GetComponent<Camera>();
		thisCam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		thisCam.orthographicSize = parentCam.orthographicSize;
	}
}
