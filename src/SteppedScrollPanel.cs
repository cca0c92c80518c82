/*
 * Snaps a horizontal ScrollRect so that one child of Content sits in place at a time, with the
 * first and last children serving only as end padding that can never be chosen. A press records
 * where and when it began. On release, a tap with under a pixel of horizontal movement snaps
 * straight back; otherwise inertia runs until Update sees Content move less than 0.1 units in a
 * frame and calls StopScroll. StopScroll, the arrow methods and SetStep all keep m_curentID as a
 * child index, tween Content to that child and report it through OnSelectionChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SteppedScrollPanel : MonoBehaviour
{
	public void Awake()
	{
		this.m_items = new List<Transform>();
		for (int i = 0; i < this.Content.transform.childCount; i++)
		{
			this.m_items.Add(this.Content.transform.GetChild(i));
		}
		this.m_scrollRect = base.GetComponent<ScrollRect>();
		this.m_stoped = true;
	}

	public void OnDown()
	{
		this.m_pressedPosition = Input.mousePosition;
		this.m_pressedTime = Time.realtimeSinceStartup;
		this.m_scrollRect.inertia = true;
		this.m_pressed = true;
	}

	public void OnRelease()
	{
		float x = this.Content.transform.position.x;
		// The direction filter is waived here, so this is the item nearest Center when the finger
		// lifts; StopScroll compares against it to detect a flick.
		this.m_curentID = this.GetNearestId(x - this.m_lastX, true);
		this.m_pressed = false;
		this.m_stoped = (Mathf.Abs((Input.mousePosition - this.m_pressedPosition).x) < 1f);
		if (this.m_stoped)
		{
			this.m_scrollRect.inertia = false;
			this.SetStep(this.m_curentID - 1, false);
		}
		// A huge last position makes the first Update after release see a large move, so a drag
		// that ends at rest is not taken for inertia that has already stopped.
		this.m_lastX = int.MaxValue;
	}

	public void Update()
	{
		float x = this.Content.transform.position.x;
		if (!this.m_pressed && !this.m_stoped && Mathf.Abs(x - this.m_lastX) < 0.1f)
		{
			this.StopScroll();
		}
		this.m_lastX = x;
	}

	public void StopScroll()
	{
		this.m_stoped = true;
		this.m_scrollRect.inertia = false;
		float x = this.Content.transform.position.x;
		// Update calls this before storing the new x, so the difference is under 0.1, the
		// direction filter is always waived, and the result is the plain nearest item.
		int nearestId = this.GetNearestId(x - this.m_lastX, false);
		// The same item as at release, with a press under 0.2 s ago, counts as a flick: a leftward
		// drag (negative x) steps one item forward and a rightward drag one item back.
		if (this.m_curentID == nearestId && Time.realtimeSinceStartup - this.m_pressedTime < 0.2f)
		{
			nearestId = Mathf.Clamp(nearestId - (int)Mathf.Sign((Input.mousePosition - this.m_pressedPosition).x), 1, this.m_items.Count - 1);
		}
		this.m_curentID = Mathf.Clamp(nearestId, 0, this.m_items.Count - 2);
		this.SetStep(this.m_curentID - 1, false);
	}

	private int GetNearestId(float direction, bool skipDirection = false)
	{
		// This is the fallback when no item qualifies, for example with fewer than three children;
		// Mathf.Sign returns 1 for zero.
		int result = (direction <= 0f) ? this.m_items.Count : -1;
		float nearestDistance = float.MaxValue;
		if (Mathf.Abs(direction) < 1f)
		{
			skipDirection = true;
		}
		for (int i = 1; i < this.m_items.Count - 1; i++)
		{
			float magnitude = (this.m_items[i].position - this.Center.transform.position).magnitude;
			// With the filter active, item i counts only when its trailing neighbour is already
			// past Center; for example, when moving right (direction > 0), item i counts only if
			// item i-1 lies left of Center.
			bool neighbourPastCenter = (this.m_items[i - (int)Mathf.Sign(direction)].position - this.Center.transform.position).x * direction < 0f;
			if (magnitude < nearestDistance && (neighbourPastCenter || skipDirection))
			{
				result = i;
				nearestDistance = magnitude;
			}
		}
		return result;
	}

	public void ToLeft()
	{
		this.m_curentID = Mathf.Clamp(this.m_curentID - 1, 1, this.m_items.Count - 2);
		this.SetStep(this.m_curentID - 1, false);
	}

	public void ToRight()
	{
		this.m_curentID = Mathf.Clamp(this.m_curentID + 1, 1, this.m_items.Count - 2);
		this.SetStep(this.m_curentID - 1, false);
	}

	/// <summary>
	/// id counts selectable items from zero and becomes child index id + 1, capped at Count - 2;
	/// with five children, SetStep(1) selects child 2 and SetStep(9) selects child 3.
	/// </summary>
	public void SetStep(int id, bool forced = false)
	{
		this.m_curentID = Mathf.Min(this.m_items.Count - 3, id);
		this.m_curentID++;
		Vector3 localPosition = this.Content.transform.localPosition;
		// Shifting Content left by the item's local x brings that item to Content's origin.
		localPosition.x = -this.m_items[this.m_curentID].transform.localPosition.x;
		// Removing any running tween first keeps two tweens from fighting over Content.
		UnityEngine.Object.Destroy(this.Content.GetComponent<TweenPosition>());
		if (forced)
		{
			this.Content.transform.localPosition = localPosition;
			this.m_scrollRect.inertia = false;
			this.m_stoped = true;
			this.m_pressed = false;
		}
		else
		{
			// Unscaled time lets the snap finish whatever the game's time scale is.
			TweenPosition.AddTween(this.Content.gameObject, this.Content.transform.localPosition, localPosition, 0.2f).UnscaledTime = true;
		}
		// The callback must be assigned before any step is taken, since invoking a null delegate
		// throws.
		this.OnSelectionChange(this.m_items[this.m_curentID].gameObject);
	}

	/// <summary>
	/// Child index of the selected item; it starts at 1, the first selectable child.
	/// </summary>
	private int m_curentID = 1;

	public GameObject Content;

	public Transform Center;

	public Action<GameObject> OnSelectionChange;

	private float m_pressedTime;

	private Vector3 m_pressedPosition;

	private List<Transform> m_items;

	private ScrollRect m_scrollRect;

	private float m_lastX;

	private bool m_pressed;

	private bool m_stoped;
}
