/*
 * Component with no behavior; Start and Update are both empty.
 */
using UnityEngine;

public class EndTurnCall : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
