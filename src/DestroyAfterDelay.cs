/*
 * Waits the configured delay after Start, then deactivates or destroys its object depending on the
 * disable flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour
{
	[SerializeField] float delay;
	[SerializeField] bool disable;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(delay);
		if(disable)
		{
			gameObject.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
