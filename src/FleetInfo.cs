/*
 * Asset describing a fleet: its galaxy prefab, the modules it starts with, and its menace value.
 */
using UnityEngine;
using System.Collections.Generic;


[CreateAssetMenu(fileName = "FleetInfo", menuName = "GameData/FleetInfo", order = 6)]
public class FleetInfo : ScriptableObject {

	public GameObject GalaxyPrefab;
	public List<ShipModule> StartingModules;
	public int MenaceValue = 0;
}
