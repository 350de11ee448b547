/*
 * Serializable record of another player: name, integer modifier and neutral-or-war stance.
 */
using UnityEngine;
using UnityEngine.UI;
using Homebrew;


[System.Serializable]
public class PlayerRelationship
{
    public enum Relationship { Neutral, War }
    public string playerName;
    public int Modifier;
    public Relationship relationship;
}
