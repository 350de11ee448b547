using UnityEngine;

/// <summary>
/// Scales with zoom so the object keeps its size on screen; at size 15.5 and coefficient 1 it keeps
/// its original scale, at 31 it doubles.
/// </summary>
public class ScaleAccordingToZoom : MonoBehaviour {

	private Camera cam;
	private Vector3 initScale;
	public float ScaleCoeff = 1;
	private float BaseZoom = 15.5f;

	// Use this for initialization
	void Start() {
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		initScale = transform.localScale;
	}

	// Update is called once per frame
	void Update() {
		transform.localScale = initScale * (cam.orthographicSize * ScaleCoeff / BaseZoom);
	}
}
