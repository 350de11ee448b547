/*
 * Serializable record of an unlockable item: its name, its kind and its icon.
 */
using UnityEngine;

[System.Serializable]
public class Unlockable
{
    public enum UnlockableType {Faction,Modifier,NewTechs, None,MessageOnly };


    public string Name;

    public UnlockableType Type;
    public Sprite Icon;
}
