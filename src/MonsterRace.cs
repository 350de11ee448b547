using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Race type whose only extra data is its starting techs, which give its fleets their reach.
/// </summary>
[CreateAssetMenu(fileName = "NewRace", menuName = "GameData/MonsterRace", order = 14)]
public class MonsterRace : BaseRace {
	public List<Tech> StartingTechs;

}
