/*
 * Holds one race's settings as a ScriptableObject asset: its name and three colors, its fleet
 * limits and starting fleets, its portrait and logo sprites, its AI profile and resource priority,
 * and how its starting planets are set up. The Foldout attributes group these fields into sections
 * in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Homebrew;

public class BaseRace : ScriptableObject
{
    public enum RaceColor
    {
        ColorA,
        ColorB,
        ColorC
    };

  
    [Foldout("General", true)]
    public string Name;
    public Color ColorA;
    public Color ColorB;
    public Color ColorC;
    public bool NeverDies;
    /// <summary>
    /// Maps the enum to its matching color field. A value outside the three named members, such as
    /// one cast from an int, falls through to magenta.
    /// </summary>
    public Color GetRaceColor(RaceColor rc)
    {
        switch (rc)
        {
            case RaceColor.ColorA:
                return ColorA;
            case RaceColor.ColorB:
                return ColorB;
            case RaceColor.ColorC:
                return ColorC;
            default:
                return Color.magenta;
        }
    }



    [Foldout("Fleets", true)]
    public List<FleetInfo> Fleets;
    public int StartingFleets = 1;
    public int BaseMaxFleet = 3;
    public int BaseModuleCount = 3;
    public bool HasWanderingFleets;

    [Foldout("Art", true)]
    public Sprite FightPortrait;
    public Sprite Logo;

    [Foldout("AI", true)]
    public AISolver AIProfile;
    public ResourceType ResourcePriority;


    [Foldout("Setup", true)]
    public bool HasHomeWorld = true;
    public int StartingPlanetCount = 1;
    public bool MultipleStartingPlanetsConnected = true;
    public float TributeCoeff = 1f;
    
    
}
