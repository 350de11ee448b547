/*
 * A game modifier that adds a faction player and sets menace and fleet limits for it.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "Faction Modifier", menuName = "GameData/Faction Modifier", order = 60)]
public class FactionModifier : Modifier {
    /// <summary>
    /// GameSetup adds this to the player list when it is not null.
    /// </summary>
    public PlayerInfo Faction;
    public float MenaceThreshold = 1;
    public float MenaceMax = 8;
    public int MaxFleetPerPlanet = 3;
}
