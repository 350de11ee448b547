/*
 * Tweens the object to 2% larger on mouse hover and back to its starting scale on exit.
 */
using UnityEngine;

public class ScaleOnHover : MonoBehaviour {

	private Vector3 initScale;

	void Start () {
		initScale = transform.localScale;
	}
	
	void OnMouseEnter() {
		iTween.ScaleTo(gameObject, initScale * 1.02f, 0.45f);
	}

	void OnMouseExit() {
		iTween.ScaleTo(gameObject, initScale, 0.45f);
	}
}
