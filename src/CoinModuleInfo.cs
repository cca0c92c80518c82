/*
 * Holds an ID plus coin and pattern IDs that default to -1.
 */
using UnityEngine;

public class CoinModuleInfo : MonoBehaviour {
	
    public int ID;
    public int CoinID = -1;
    public int PatternID = - 1;

	void OnDrawGizmos()
	{
	}
}
