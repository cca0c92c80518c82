/*
 * Holds an ID plus mob and pattern IDs that default to -1.
 */
using UnityEngine;

public class MobModuleInfo : MonoBehaviour {

    public int ID;
    public int MobID = -1;
    public int PatternID = -1;
}
