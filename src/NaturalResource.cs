/*
 * Asset tying a natural resource to the income it can unlock and a planet level.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Resource", menuName = "GameData/NaturalResource", order = 30)]
public class NaturalResource : ScriptableObject {
	public UnlockableResource UnlockableIncome;
	public int PlanetLevel ;
}
