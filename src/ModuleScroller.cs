/*
 * Rebuilds a page of module items each time it is enabled. It destroys the previous clones, then
 * instantiates the template once for each learned module in the window that starts at minModuleId,
 * up to moduleCount entries.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;

public class ModuleScroller : MonoBehaviour {

	public GameObject ModuleItemTemplate;
	private List<GameObject> items;
	public int minModuleId;
	public int moduleCount = 6;

	// Use this for initialization
	void OnEnable() {
		if(items != null) {
			foreach(var g in items) {
				DestroyImmediate(g);
			}
		}
		items = new List<GameObject>();
		ModuleItemTemplate.SetActive(false);

		var learnedModules = PlayerManager.Instance.ActivePlayer.GetLearnedModules();

		if(minModuleId > learnedModules.Count) {
			learnedModules = new List<ShipModule>();
		} else {
			// The count is clamped to what remains; for example, 10 modules with minModuleId 6 and
			// moduleCount 6 gives GetRange(6, 4), and minModuleId equal to the count gives an
			// empty range.
			learnedModules = learnedModules.GetRange(minModuleId, Mathf.Min(moduleCount, learnedModules.Count - minModuleId));
		}

		foreach(var module in learnedModules) {
			GameObject g = Instantiate(ModuleItemTemplate, ModuleItemTemplate.transform.parent);

			g.GetComponent<ModuleToDrag>().Setup(module);
			g.SetActive(true);
			items.Add(g);
		}
	}
}
