/*
 * A buildable tech that costs Material to place on a planet.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Construction", menuName = "GameData/Construction", order = 3)]
public class Construction : Tech {
	public int MaterialCost;
	public Tech ConstructionPrerequisite;

	public ResourceCost GetCost() {
		// Builds a new Material cost from MaterialCost on every call.
		return new ResourceCost { Cost = MaterialCost, Type = ResourceType.Material };
	}
}
