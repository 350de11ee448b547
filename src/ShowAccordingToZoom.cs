using UnityEngine;

/// <summary>
/// Hides the renderer and canvas past zoom 22 when HideIfMore is set, or below 22 otherwise.
/// </summary>
public class ShowAccordingToZoom : MonoBehaviour {

	private Renderer ren;
	private Canvas can;
	private Camera cam;
	private float ZoomValueTrigger = 22;

	public bool HideIfMore = true;

	// Use this for initialization
	void Start () {

		ren = GetComponent<Renderer>();
		can = GetComponent<Canvas>();
		cam = GameObject.Find("Main Camera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		// At exactly 22 the object is always shown.
		bool hide = (cam.orthographicSize > ZoomValueTrigger && HideIfMore) || (cam.orthographicSize < ZoomValueTrigger && !HideIfMore);
		if(ren != null) {
			ren.enabled = !hide;
		}
		if(can != null) {
			can.enabled = !hide;
		}
	}
}
