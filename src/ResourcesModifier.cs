/*
 * A game modifier with a multiplier on resource probability, defaulting to 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Resources Modifier", menuName = "GameData/Resources Modifier", order = 62)]
public class ResourcesModifier : Modifier {
	public float ResourceProbabilityModifier = 1f;
}
