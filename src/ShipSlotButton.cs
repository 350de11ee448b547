/*
 * Holds a slot index, an icon and a state machine reference for one ship module slot, with no
 * behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipSlotButton : MonoBehaviour {

	public int ID;
	public Image Icon;
	public HutongGames.PlayMaker.PlayMakerFSM FLOW;

	void OnEnable()
	{
	}
	
}
