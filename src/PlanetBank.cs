/*
 * Holds an inspector-set array of PlanetInfo entries, with no logic of its own.
 */
using UnityEngine;

public class PlanetBank : MonoBehaviour
{
    public PlanetInfo[] PLANETS;
}
