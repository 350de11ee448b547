/*
 * Tech subtype with no fields of its own.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Perk", menuName = "GameData/Perk", order = 4)]
public class Perk : Tech {
	

}
