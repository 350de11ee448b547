/*
 * Highlights chosen objects by moving them onto layer 10 and enabling a post-processing volume,
 * then puts them back. The single-object, list and fleet variants each record every object's
 * previous layer in prevLayers, index for index with focusedObjects. EndFocus uses those pairs to
 * restore the layers and then clears the list. Instance is set in Start for global access.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class FocusManager : MonoBehaviour {

	public static FocusManager Instance;
	public Camera cam;
	public PostProcessVolume postProcess;

	private List<GameObject> focusedObjects;
	private List<int> prevLayers;

	void Start () {
		Instance = this;
	}

	public void StartFocus(GameObject targetGameObject) {
		postProcess.enabled = true;
		focusedObjects = new List<GameObject>();
		focusedObjects.Add(targetGameObject);
		prevLayers = new List<int>();
		prevLayers.Add( targetGameObject.layer);
		UTILS.SetLayerRecursively(targetGameObject, 10);
	}

	public void StartFocusWithList(List<GameObject> targetGameObjects) {
		postProcess.enabled = true;
		// The list is copied, so later changes to the caller's list do not affect what EndFocus
		// restores.
		focusedObjects = new List<GameObject>(targetGameObjects);
		prevLayers = new List<int>();
		for(int i = 0; i < targetGameObjects.Count; i++) {
			prevLayers.Add(targetGameObjects[i].layer);
		}
		foreach(GameObject g in focusedObjects) {
			UTILS.SetLayerRecursively(g, 10);
		}
	}

	public void SetFocusOnFleet(Fleet fleet) {
		List<GameObject> targets = new List<GameObject>();
		targets.Add(fleet.gameObject);
		foreach(Planet p in fleet.GetAccessiblePlanets()) {
			targets.Add(p.gameObject);
		}
		foreach(Fleet fl in fleet.GetAttackableFleets()) {
			targets.Add(fl.gameObject);
		}
		StartFocusWithList(targets);
	}

	public void EndFocus() {
		// Null means no focus is active, so calling EndFocus a second time returns without doing
		// anything.
		if(focusedObjects == null) {
			return;
		}

		postProcess.enabled = false;
		for(int i = 0; i < focusedObjects.Count; i++) {
			UTILS.SetLayerRecursively(focusedObjects[i], prevLayers[i]);
		}
		focusedObjects = null;
	}
}
