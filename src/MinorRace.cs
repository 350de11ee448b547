/*
 * Race asset holding starting resources, starting planet and bonus incomes. It also lists starting
 * techs.
 */
using UnityEngine;
using System.Collections.Generic;
using Homebrew;

[CreateAssetMenu(fileName = "NewRace", menuName = "GameData/MinorRace", order = 11)]
public class MinorRace : BaseRace {

    [Foldout("Resources", true)]
    public int StartingMaterial;
    public int StartingScience;
    public int StartingHappiness;
    /// <summary>
    /// When set, GameSetup resets each of this race's starting planets with this info.
    /// </summary>
    public PlanetInfo StartingPlanet;

    public int BonusMaterialIncome;
    public int BonusScienceIncome;
    public int BonusHappinessIncome;

    [Foldout("Science", true)]
	public List<Tech> StartingTechs;

	

}
