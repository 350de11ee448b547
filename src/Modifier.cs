/*
 * Base asset for game modifiers, with a name and the player rank that unlocks it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Modifier", menuName = "GameData/Modifier", order = 59)]
public class Modifier : ScriptableObject {
	public string Name;
    public int UnlockedAtPlayerRank;
}
