/*
 * Swaps this object's Image sprite between OnSprite and OffSprite; does nothing if there is no
 * Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglableSprite : MonoBehaviour {

	public Sprite OnSprite;
	public Sprite OffSprite;

	public void Toggle(bool on) {
		if (GetComponent<Image>() != null) {
			GetComponent<Image>().sprite = on ? OnSprite : OffSprite;
		}
	}
}
