/*
 * A tech that is fitted to fleets. It has an equip cost, galaxy icons, and, for weapons, the fight
 * phase, damage, precision and visual and sound assets.
 */
using UnityEngine;
using Homebrew;

[CreateAssetMenu(fileName = "ShipModule", menuName = "GameData/ShipModule", order = 2)]
public class ShipModule : Tech {

	public ResourceCost EquipCost;
    public bool IsUnique;
    public Sprite GalaxyIcon;
    public Sprite GalaxyIcon_Off;

	[Foldout("WEAPON DATA", true)]
	public bool IsWeapon;
	public int FightPhase ;
	public int Damages = 1;
	[Range(0, 1)]
	public float Precision = 1;	
	public float BulletSpeed = 30 ;
	public GameObject BulletPrefab;
	public GameObject ExplosionPrefab;
	public SoundInfo Sound;


	public ResourceCost GetCost() {
		// Returns the EquipCost object itself, so a change made by a caller alters the asset's
		// value.
		return EquipCost;
	}

	
}
