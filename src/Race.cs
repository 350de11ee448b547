/*
 * Data for playable races. It extends MinorRace with a portrait, perk names, an unlocking rank and
 * bulleted descriptions for the custom game screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Homebrew;
using I2.Loc;

[System.Serializable]
public class CustomScreenBulletPoint {
    public Sprite Icon;
    public string DescId;
}

[CreateAssetMenu(fileName = "NewRace", menuName = "GameData/Race", order = 10)]
public class Race : MinorRace {

    [Foldout("Playable parameters", true)]
    public Sprite CustomGameScreenBigPortrait;
    /// <summary>
    /// Perk names matched by string, as in GAMEPLAY_VARIABLES' REPLICANT and GITANS checks.
    /// </summary>
    public List<string> Perks;
    public int UnlockedAtPlayerRank;

    public List<CustomScreenBulletPoint> CustomScreenBulletPoints;
}
