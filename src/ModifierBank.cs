/*
 * Holds the modifiers for the current game and answers rule queries from them. On Awake, the
 * static CHOSEN_MODS list is used as is when set, and each default modifier not already present is
 * appended. Each getter returns the value from the first modifier whose exact type matches, and
 * falls back to a GAMEPLAY_VARIABLES constant or a fixed value when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModifierBank : MonoBehaviour
{
    public static ModifierBank Instance;

    /// <summary>
    /// Static, so a selection made before this component wakes carries over into it.
    /// </summary>
    public static List<Modifier> CHOSEN_MODS;
    public static string LAST_LENGTH_MOD;

    public List<Modifier> DefaultMods;
    public List<Modifier> GameMods;

    /// <summary>
    /// The loop does not stop at a match, so the name of the last GameLengthModifier in GameMods is
    /// kept, while GetLengthModName returns the first.
    /// </summary>
    public static void RecordLengthMod()
    {
        foreach (var modifier in Instance.GameMods)
        {
            if(modifier.GetType() == typeof(GameLengthModifier))
            {
                LAST_LENGTH_MOD = modifier.Name;
            }
        }
    }

    private void Awake()
    {
        Instance = this;

        if (CHOSEN_MODS != null)
        {
            // GameMods becomes the same list object, so the defaults appended below are added to
            // CHOSEN_MODS as well.
            GameMods = CHOSEN_MODS;
        }

        foreach (var item in DefaultMods)
        {
            var isIn = false;
            foreach (var gammod in GameMods)
            {
                if (gammod == item)
                {
                    isIn = true;
                    break;
                }
            }

            // Only a default already present in GameMods is skipped, so no default is added twice.
            if (!isIn)
            {
                GameMods.Add(item);
            }
        }
    }

    public int GetTurnCount()
    {
        foreach (var modifier in GameMods)
        {
            // Comparing GetType() for equality excludes subclasses of GameLengthModifier.
            if (modifier.GetType() == typeof(GameLengthModifier))
            {
                return (modifier as GameLengthModifier).TurnCount;
            }
        }

        return GAMEPLAY_VARIABLES.BASE_TURNCOUT;
    }

    public string GetLengthModName()
    {
        foreach (var modifier in GameMods)
        {
            if (modifier.GetType() == typeof(GameLengthModifier))
            {
                return modifier.Name;
            }
        }

        // An empty name is returned when no length modifier is present.
        return "";
    }

    public int GetMapSize()
    {
        foreach (var modifier in GameMods)
        {
            if (modifier.GetType() == typeof(GameLengthModifier))
            {
                return (modifier as GameLengthModifier).MapSize;
            }
        }

        return GAMEPLAY_VARIABLES.BASE_MAPSIZE;
    }

    public bool ContainsModifierName(string modName)
    {
        foreach (var item in GameMods)
        {
            if (item.Name == modName)
            {
                return true;
            }
        }

        return false;
    }

    public float GetNaturalResourcesProbabilityModifier()
    {
        foreach (var modifier in GameMods)
        {
            if (modifier.GetType() == typeof(ResourcesModifier))
            {
                return (modifier as ResourcesModifier).ResourceProbabilityModifier;
            }
        }

        // One means no change to resource probability.
        return 1;
    }

    public float GetMenaceThreshold()
    {
        foreach (var modifier in GameMods)
        {
            if (modifier.GetType() == typeof(FactionModifier))
            {
                return (modifier as FactionModifier).MenaceThreshold;
            }
        }

        return GAMEPLAY_VARIABLES.MENACE_GENERATION_THRESHOLD;
    }

    public float GetMenaceMax()
    {
        foreach (var modifier in GameMods)
        {
            if (modifier.GetType() == typeof(FactionModifier))
            {
                return (modifier as FactionModifier).MenaceMax;
            }
        }

        return GAMEPLAY_VARIABLES.MENACE_GENERATION_MAX;
    }

    public float GetMaxFleets()
    {
        foreach (var modifier in GameMods)
        {
            if (modifier.GetType() == typeof(FactionModifier))
            {
                return (modifier as FactionModifier).MaxFleetPerPlanet;
            }
        }

        return GAMEPLAY_VARIABLES.MENACE_GENERATION_MAX_FLEETS;
    }
}
