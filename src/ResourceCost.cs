/*
 * Serializable amount of one resource type used for every price.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ResourceCost {
	public int Cost;
	public ResourceType Type;
	
	
}
