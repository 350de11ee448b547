/*
 * Builds the tech tree popup each time it is enabled: one container per rank laid out in columns,
 * one card per tech in each column, connection lines for prerequisites, and the camera bounds and
 * focus. Items holds both cards and containers, so lookups filter by WorldScienceButton. OnDisable
 * destroys all of them while restoring the camera's old bounds and clearing TechToFocus.
 * UpdateLinks can be rerun after a purchase; it destroys and redraws every line so the colors
 * match what is owned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WorldSciencePopupLayout : MonoBehaviour {

	public static WorldSciencePopupLayout Instance;
	public static Tech TechToFocus;

	public GameObject TechItemTemplate;
	public GameObject ConnectionPrefab;

	private List<GameObject> Items;
	private List<GameObject> Links;

	public float XSpace = 5;
	public float YSpace = 5;
	
	void OnEnable () {

		Instance = this;
		TechItemTemplate.SetActive(false);

		Items = new List<GameObject>();

		Player p = PlayerManager.Instance.ActivePlayer;

		// The bounds start at zero, so the world origin always falls inside them.
		float min_x = 0, min_y = 0, max_x = 0, max_y = 0;
		for(int i = 0; i <= TechTreeGenerator.Instance.GetMaxRank(); i++) {
			GameObject container = new GameObject();
			container.transform.parent = transform;
			// Columns are centered on the parent; for example, max rank 4 with XSpace 5 puts rank
			// 0 at -10 and rank 4 at 10.
			container.transform.localPosition = new Vector3(XSpace * i - XSpace * TechTreeGenerator.Instance.GetMaxRank()/2, 0, 0);
			container.SetActive(true);
			int index = 0;
			List<LinkedTech> techsAtRank = TechTreeGenerator.Instance.GetTechsAtRank(i);
			int u = 0;
			foreach(LinkedTech tech in techsAtRank) {

				GameObject g = Instantiate(TechItemTemplate, container.transform);
				g.transform.Find("Title").GetComponent<TextMeshPro>().text = I2.Loc.LocalizationManager.GetTranslation("TECH_NAME/"+tech.tech.Name);
				g.transform.Find("Desc").GetComponent<TextMeshPro>().text = I2.Loc.LocalizationManager.GetTranslation("TECH_DESC/" + tech.tech.Name);
				g.SetActive(true);
				// Cards start at -YSpace times count over 2 and step upward; for example, 3 techs
				// with YSpace 5 sit at -7.5, -2.5 and 2.5.
				g.transform.localPosition = new Vector3(0, -YSpace * techsAtRank.Count / 2 + YSpace * u, 0);
				g.transform.SetSiblingIndex(index);
				++index;
				g.GetComponent<WorldScienceButton>().tech = tech;
				g.GetComponent<WorldScienceButton>().priceText.text = GAMEPLAY_VARIABLES.GET_TECH_COST(tech.tech.Level, p).Cost.ToString();

				u++;
				Items.Add(g);

				if(g.transform.position.x < min_x) {
					min_x = g.transform.position.x;
				}
				if(g.transform.position.x > max_x) {
					max_x = g.transform.position.x;
				}
				if(g.transform.position.y < min_y) {
					min_y = g.transform.position.y;
				}
				if(g.transform.position.y > max_y) {
					max_y = g.transform.position.y;
				}
			}
			// Containers have no WorldScienceButton, so UpdateLinks and GetItemPosition skip them.
			Items.Add(container);
		}

		UpdateLinks();

		CameraManager.Instance.SetBoundariesAndSaveOld(min_x, max_x, min_y, max_y);

		// A null TechToFocus falls back to the player's first buyable tech; if there is none, the
		// camera targets the origin.
		if(TechToFocus == null) {
			TechToFocus = p.GetFirstBuyableTech();
		}

		if(TechToFocus != null) {
			CameraManager.Instance.SetTargetPositionWithPriority(GetItemPosition(TechToFocus), 99);
		} else {
			CameraManager.Instance.SetTargetPosition(Vector3.zero);
		}

		CameraManager.Instance.SetTargetSize(21);
	}

	public void UpdateLinks() {
		if(Links != null) {
			foreach(GameObject g in Links) {
				DestroyImmediate(g);
			}
		}

		Links = new List<GameObject>();

		Player p = PlayerManager.Instance.ActivePlayer;

		foreach(GameObject item in Items) {
			if(item.GetComponent<WorldScienceButton>() == null)
				continue;

			LinkedTech from = item.GetComponent<WorldScienceButton>().tech;
			// Draws one line for each non-null prerequisite, from this card to that prerequisite's
			// card position.
			foreach(Tech techToLink in new List<Tech>() {from.NeededTech1,from.NeededTech2 }) {
				if(techToLink == null) {
					continue;
				}

				GameObject gg = Instantiate(ConnectionPrefab);
				Links.Add(gg);
				LineRenderer lr = gg.GetComponent<LineRenderer>();
				lr.SetPosition(0, item.transform.position);
				lr.SetPosition(1, GetItemPosition(techToLink));
				gg.transform.parent = transform;
				gg.transform.position = Vector3.zero;


				// Both techs owned gives the race's ColorA, only the prerequisite owned gives
				// half-transparent white, and otherwise the line is half-transparent black.
				Color c = new Color(0, 0, 0, 0.5f);
				if(p.HasTech(from.tech) && p.HasTech(techToLink)) {
					c = p.playerInfo.ChosenRace.ColorA;
				} else if(p.HasTech(techToLink)) {
					c = new Color(1, 1, 1, 0.5f);
				}

				lr.startColor = lr.endColor = c;
			}
		}
	}

	private Vector3 GetItemPosition(Tech tech) {
		foreach (GameObject g in Items) {
			if (g.GetComponent<WorldScienceButton>() != null && g.GetComponent<WorldScienceButton>().tech.tech == tech) {
				return g.transform.position;
			}
		}

		// Returns the origin when no card holds the tech.
		return Vector3.zero;
	}

	void OnDisable() {
		CameraManager.Instance.RestoreOldBoundaries();
		TechToFocus = null;

		foreach(GameObject g in Items) {
			if(g != null) {
				Destroy(g);
			}
		}
	}
}
