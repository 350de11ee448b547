/*
 * Planet resource data. UnlockableResource pairs an income with the tech that unlocks it.
 * PotentialResource pairs a natural resource with a rarity tier that maps to a fixed probability.
 */
using UnityEngine;
using System;

[Serializable]
public class UnlockableResource  {

	public MixedResourcesInfo Income;
	public Tech TechToUnlock;
	

}

[Serializable]
public class PotentialResource {
	public NaturalResource Resource;
	public ProbabilityLevel Probability;

    public enum ProbabilityLevel { VeryRare, Rare, Uncommon, Common, VeryCommon };

	/// <summary>
	/// Maps the tier to a chance: VeryRare 0.05, Rare 0.1, Uncommon 0.2, Common 0.3, VeryCommon
	/// 0.5. Any value outside the enum gives 0.
	/// </summary>
	public float GetProbability() {
		switch (Probability) {
		case ProbabilityLevel.VeryRare : 
			return  0.05f;
		case ProbabilityLevel.Rare : 
			return  0.1f;
		case ProbabilityLevel.Uncommon : 
			return  0.2f;
		case ProbabilityLevel.Common : 
			return  0.3f;
		case ProbabilityLevel.VeryCommon : 
			return  0.5f;
		default :
			return 0 ;
		}
	}
}
