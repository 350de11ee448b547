/*
 * A toggle for picking a Construction. Setup stores the construction and Refresh allows the toggle
 * only if the active player can pay its Material cost. Switching it on reports the choice to the
 * scene's ConstructionInterface.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConstructionChoseButton : MonoBehaviour {

    public Construction construction;
    private Toggle button;

    void OnEnable () { 
    }

    public void Setup (Construction c) {
        this.construction = c;
        this.Refresh();
    }

	public void Refresh () {
        // The Toggle is fetched here, so off throws until Refresh (through Setup) has run once.
        button = GetComponent<Toggle>();
        button.interactable = PlayerManager.Instance.ActivePlayer.CanAffordThis(construction.GetCost());
	}

    void Update() {
    }

	public void OnTouch(bool ison) {
		Debug.Log ("on togglet "+ ison);
        // Only switching on reports a choice; switching off is ignored.
        if (ison) {
            FindObjectOfType<ConstructionInterface>().ChoseConstruction(this);
        }
    }

	public void off () { button.isOn = false; }
}
