/*
 * Plays the gauge's enter or leave animation, sized to the gauge and placed half its height below
 * the gauge's position. Each effect then disables itself 1.3 s later.
 */
using System.Collections;
using UnityEngine;

public class ReactorUIFX : MonoBehaviour
{
	public Animator Animator;

	public RectTransform RectTrans;

	public void Activate(bool active)
	{
		gameObject.SetActive(active);
	}

	public void PlayOutFx(Vector3 origin, Vector2 maxSize)
	{
		// The object is activated first, because a coroutine cannot be started on an inactive
		// object.
		Activate(true);
		transform.localPosition = origin - new Vector3(0f, maxSize.y / 2f, 0f);
		RectTrans.sizeDelta = new Vector2(maxSize.x, maxSize.y);
		Animator.SetTrigger("Out");

		StartCoroutine(DisableFxRoot());
	}

	private IEnumerator DisableFxRoot()
	{
		// The delay uses scaled time, and each call starts its own timer. An earlier timer can
		// therefore hide a later effect.
		yield return new WaitForSeconds(1.3f);
		
		Activate(false);
	}

	public void PlayInFX(Vector3 origin, Vector2 maxSize)
	{
		Activate(true);
		transform.localPosition = origin - new Vector3(0f, maxSize.y / 2f, 0f);
		RectTrans.sizeDelta = new Vector2(maxSize.x, maxSize.y);
		Animator.SetTrigger("In");

		StartCoroutine(DisableFxRoot());
	}
}
