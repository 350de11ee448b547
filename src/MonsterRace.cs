/*
 * Race asset type with no fields beyond BaseRace.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewRace", menuName = "GameData/MonsterRace", order = 14)]
public class MonsterRace : BaseRace {
	

}
