/*
 * Serializable bundle of material, happiness and science amounts with helpers for the total and
 * the largest type.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MixedResourcesInfo {
	public int Material;
	public int Happiness;
	public int Science;
	
	public int GetTotalValue() {
		return Material+Happiness+Science;
	}

	/// <summary>
	/// Returns Material or Happiness only when it is strictly greater than both other fields. Every
	/// other case, ties included, gives Science.
	/// </summary>
	public ResourceType GetDominantType() {
		if (Material>Happiness && Material>Science) {
			return ResourceType.Material;
		}
		if (Happiness>Material && Happiness>Science) {
			return ResourceType.Happiness;
		}
		if (Science>Material && Science>Material) {
			return ResourceType.Science;
		}
		return ResourceType.Science;
	}
	
}
