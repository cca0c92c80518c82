/*
 * Destroys its game object once Timer, advanced by scaled time, reaches 0.5 seconds.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {
    public float Timer;

	void Start () {
		
	}
	
	void Update () {
        Timer += Time.deltaTime;
        if (Timer >= 0.5)
        {
            Destroy(gameObject); 
        }
	}
}
