using UnityEngine;

/// <summary>
/// Fades the sprite from white to Taint as the camera zooms out between the two sizes.
/// </summary>
[ExecuteInEditMode]
public class TaintAccordingToZoom : MonoBehaviour {

	public Color Taint;
	public Vector2 OrthoSizeBounds = new Vector2(11, 27);
	public SpriteRenderer spriteRenderer;

	private Camera cam;

	// Use this for initialization
	void Start () {
		cam = Camera.main;
		
	}
	
	// Update is called once per frame
	void Update () {
		// Color.Lerp clamps, so with bounds 11 and 27 it is white below 11, half tinted at 19 and
		// full Taint above 27.
		spriteRenderer.color = Color.Lerp(Color.white, Taint, (cam.orthographicSize - OrthoSizeBounds.x) / (OrthoSizeBounds.y - OrthoSizeBounds.x));
	}
}
