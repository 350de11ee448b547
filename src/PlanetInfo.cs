/*
 * Asset describing a planet type: its visual, incomes, possible natural resources, navigation tech
 * and exploration value.
 */
using UnityEngine;
using Homebrew;
using System.Collections.Generic;

[CreateAssetMenu (fileName="PlanetInfo" , menuName="GameData/PlanetInfo" , order=5)]
public class PlanetInfo : ScriptableObject {
	public string Name;
	public GameObject Visual;
	public List<UnlockableResource> Incomes;
	public PotentialResource[] PotentialResources;
	public Tech TechNeededToNavigate;

	[Foldout ("Exploration" , true )]
	public int BaseExplorationValue= 1 ;

	[HideInInspector]
	public int GetMaxPop() {
		return Incomes.Count;
	}
	
}
