/*
 * Base tech asset: name, level, bonus tech, icons and unlock settings shared by every tech
 * subtype.
 */
using UnityEngine;

 
public class Tech : ScriptableObject {

	public string Name;
	public int Level;
	public Tech BonusTech;    
	public Sprite Icon;
	public Sprite IconMask;

    public bool OptionalTech;
    public int UnlockLevel;
}
