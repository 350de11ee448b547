/*
 * A game modifier holding a turn count and map size for a chosen game length.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Length Modifier", menuName = "GameData/Length Modifier", order = 61)]
public class GameLengthModifier : Modifier {
    public int TurnCount;
    public int MapSize;
}
