/*
 * Base component that carries an ID, extended by PlanetInfo.
 */
using UnityEngine;

public class PatternModuleInfo : MonoBehaviour {

    public int ID;
}
