/*
 * A drag-and-drop UI item for equipping a ship module. Setup fills in the icon and price, turning
 * the price red when the active player cannot afford it. Pressing the item clones it under the
 * grandparent with IsDragging set, and the original stays in place. The clone follows the pointer
 * in Update. On mouse or first-touch release, it raycasts the UI for a ShipSlotButton and equips
 * the module on the FSM's current fleet if allowed. It then notifies the FSM, the tutorial and
 * UpgradeManager, and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

public class ModuleToDrag : MonoBehaviour {

	public ShipModule Module;
	public Image Icon;
	public Text priceText;

	public bool IsDragging;

	public GraphicRaycaster Raycaster;
	public EventSystem eventSystem;
	public PlayMakerFSM FLOW;

	public SoundInfo ErrorSound;
	public SoundInfo EquipSound;

	public void Setup(ShipModule module) {
		Module = module;
		Icon.sprite = module.Icon;
		priceText.text = module.EquipCost.Cost.ToString();
		priceText.color = Color.white;
		if(!PlayerManager.Instance.ActivePlayer.CanAffordThis(module.EquipCost))
			priceText.color = Color.red;
	}

	void OnMouseDown() {
		// A running iTween is removed before cloning, so the copy does not carry that tween with
		// it.
		if(GetComponent<iTween>()) {
			DestroyImmediate(GetComponent<iTween>());
		}

		GameObject g = Instantiate(gameObject, transform.parent.parent);

		g.transform.position = transform.position + new Vector3(0, 0, 0);
		g.GetComponent<ModuleToDrag>().IsDragging = true;
	}

	void OnMouseUpAsButton() {

	}

	private void release() {
		if(!IsDragging) {
			return;
		}

		PointerEventData myPointerEventData = new PointerEventData(eventSystem);
		myPointerEventData.position = Input.mousePosition;
		List<RaycastResult> raycastResultList = new List<RaycastResult>();
		Raycaster.Raycast(myPointerEventData, raycastResultList);
		foreach(RaycastResult result in raycastResultList) {
			if(result.gameObject.GetComponent<ShipSlotButton>() != null) {
				int slotId = result.gameObject.GetComponent<ShipSlotButton>().ID;
				Fleet f = (Fleet) FLOW.FsmVariables.GetFsmObject("fleetInfo").Value;

				if(f.CanEquipModule(Module)) {
					SoundManager.Instance.PlaySound(EquipSound);
					f.EquipModule(slotId, Module, false);
					FLOW.SendEvent("SHIP UPGRADE SLOT");
					TutorialManager.Instance.ManuelEvent("TUTO_UPGRADE");
					UpgradeManager.Instance.OnEquip();

					// The loop stops at the first slot that accepts the module; a refused slot
					// plays the error sound and the loop goes on to further hits.
					break;
				} else {
					SoundManager.Instance.PlaySound(ErrorSound);
				}
			}
		}

		// The dragged clone is destroyed whether or not anything was equipped.
		Destroy(gameObject);
	}

	void Update() {
		if(!IsDragging) {
			return;
		}

		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, Input.mousePosition, GetComponentInParent<Canvas>().worldCamera, out localPoint);
		transform.position = transform.TransformPoint(localPoint);

		
		if(Input.GetMouseButtonUp(0) || (Input.touchCount != 0 && Input.GetTouch(0).phase == TouchPhase.Ended)) {
			release();
		}
	}
}
