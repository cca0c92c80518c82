/*
 * Holds planet settings for the camera and distance, and draws an editor gizmo: a red sphere with
 * radius 5 times the lossy x scale.
 */
using UnityEngine;

public class PlanetInfo : PatternModuleInfo
{

	[Header("info")]
	public bool SetCameraTargetable = true;
	public float CameraZoom = 15;
	public float DistanceModifier = 100;
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, 5f * transform.lossyScale.x);
	}
}
