using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>What the Game scene's inspector picks from the data: default modifiers, line-up, tech bank.</summary>
public static class Data
{
    public static TechBank TechBank { get { return Assets.Find<TechBank>("TechBank"); } }

    public static List<Modifier> Mods(params string[] names) { return names.Select(Assets.Find<Modifier>).ToList(); }

    public static List<PlayerInfo> DefaultLineup()
    {
        return new[] { "Empire", "Pirates", "Nerds" }.Select(r => new PlayerInfo
        {
            PlayerName = "AI " + r,
            IsAIControlled = true,
            ChosenRace = Assets.Find<BaseRace>(r)
        }).ToList();
    }
}
