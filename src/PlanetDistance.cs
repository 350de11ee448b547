/*
 * Pairs a planet with an integer distance; the MonoBehaviour declares no members.
 */
using UnityEngine;
public class PlanetDistanceItem{
    public Planet planet;
    public int Distance;

    public PlanetDistanceItem(Planet p, int d)
    {
        planet = p;
        Distance = d;
    }
}

public class PlanetDistance : MonoBehaviour
{
}
