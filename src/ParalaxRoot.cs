/*
 * Moves a background layer by a fraction of the camera's travel and, for endless layers, recycles
 * child sprites that leave the view to the opposite side. Awake orders the sprites left to right
 * and, when they are linked, butts them edge to edge. Update offsets the layer from camera and
 * layer positions recorded at setup, on enable, or by SetCameraPosition, then wraps any sprite
 * that drifts past the viewport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ParalaxRoot : MonoBehaviour
{
	public void SetCameraPosition(Vector3 camPosition)
	{
		// Resetting the camera reference makes the layer's offset count from this camera position.
		this.m_initialCamPosition = camPosition;
	}

	public void Awake()
	{
		// When DefaultEnable is false the component disables itself here, and OnEnable does not
		// run until it is enabled later.
		base.enabled = this.DefaultEnable;
		this.m_cameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").GetComponent<CameraRoot>();
		this.m_initialCamPosition = this.m_cameraRoot.transform.position;
		this.m_initialPosition = base.transform.position;
		this.m_renderers = base.GetComponentsInChildren<SpriteRenderer>().ToList<SpriteRenderer>();
		// Ordering by x and matching the sibling order lets the linked wrap find each sprite's
		// left and right neighbours by list index.
		this.m_renderers.Sort((SpriteRenderer t1, SpriteRenderer t2) => (t1.transform.position.x < t2.transform.position.x) ? -1 : 1);
		this.m_rendererPosition = new List<Vector3>();
		for (int i = 0; i < this.m_renderers.Count; i++)
		{
			this.m_rendererPosition.Add(this.m_renderers[i].transform.localPosition);
			this.m_renderers[i].transform.SetSiblingIndex(i);
		}
		if (this.LinkedItems)
		{
			for (int j = 0; j < this.m_renderers.Count - 1; j++)
			{
				SpriteRenderer ren = this.m_renderers[j + 1];
				Vector3 renPosition = ren.transform.position;
				// Each sprite's centre goes half its width to the right of the previous sprite's
				// right edge, leaving no gap; a previous edge at 10 and a width of 4 put the
				// centre at 12.
				renPosition.x = this.m_renderers[j].bounds.max.x + ren.bounds.extents.x;
				ren.transform.position = renPosition;
			}
		}
	}

	public void OnEnable()
	{
		if (this.m_cameraRoot == null)
		{
			this.m_cameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").GetComponent<CameraRoot>();
		}
		// Re-recording both references on enable keeps the layer from jumping by the distance the
		// camera moved while it was disabled.
		this.m_initialCamPosition = this.m_cameraRoot.transform.position;
		this.m_initialPosition = base.transform.position;
	}

	public void Update()
	{
		if (this.m_cameraRoot == null)
		{
			this.m_cameraRoot = GameObject.FindGameObjectWithTag("CameraRoot").GetComponent<CameraRoot>();
		}
		float margin = 0.1f;
		// A factor of 0 leaves the layer fixed in the world, 1 carries it with the camera so it
		// looks still on screen, and negative values move it against the camera; a factor of 0.5
		// with the camera 20 units up gives a 10-unit shift.
		Vector3 layerPosition = this.m_initialPosition + (this.m_cameraRoot.transform.position - this.m_initialCamPosition) * this.ParalaxFactor;
		if (this.ParalaxXFix)
		{
			layerPosition.x = this.m_cameraRoot.transform.position.x;
		}
		base.transform.position = layerPosition;
		// Only permanent layers recycle their sprites.
		if (!this.IsPermanent)
		{
			return;
		}
		for (int i = 0; i < this.m_renderers.Count; i++)
		{
			SpriteRenderer spriteRenderer = this.m_renderers[i];
			// A sprite whose right edge is more than 0.1 viewport widths past the left edge is
			// moved off the right side.
			if (this.m_cameraRoot.mainCamera.WorldToViewportPoint(spriteRenderer.bounds.max).x < -margin)
			{
				Vector3 position = this.m_renderers[i].transform.position;
				if (!this.LinkedItems)
				{
					position.x = this.m_cameraRoot.mainCamera.ViewportToWorldPoint(Vector3.one).x + spriteRenderer.bounds.extents.x;
				}
				else
				{
					// Linked sprites form a ring in which the sprite before index 0 is the last
					// one, so with four sprites index 0 follows index 3.
					int index = (i - 1 + this.m_renderers.Count) % this.m_renderers.Count;
					position = spriteRenderer.transform.position;
					position.x = this.m_renderers[index].bounds.max.x + spriteRenderer.bounds.extents.x;
				}
				spriteRenderer.transform.position = position;
			}
			// In the mirror case, a sprite fully past the right edge moves to just left of the
			// view, or before the next sprite in the ring.
			if (this.m_cameraRoot.mainCamera.WorldToViewportPoint(spriteRenderer.bounds.min).x > 1f + margin)
			{
				Vector3 position = this.m_renderers[i].transform.position;
				if (!this.LinkedItems)
				{
					position.x = this.m_cameraRoot.mainCamera.ViewportToWorldPoint(Vector3.zero).x - spriteRenderer.bounds.extents.x;
				}
				else
				{
					int index = (i + 1) % this.m_renderers.Count;
					position = spriteRenderer.transform.position;
					position.x = this.m_renderers[index].bounds.min.x - spriteRenderer.bounds.extents.x;
				}
				spriteRenderer.transform.position = position;
			}
			// Vertical wrapping ignores the linked layout and only places the sprite just outside
			// the opposite edge.
			if (this.IsYPermanent)
			{
				if (this.m_cameraRoot.mainCamera.WorldToViewportPoint(spriteRenderer.bounds.max).y < -margin)
				{
					Vector3 position = this.m_renderers[i].transform.position;
					position.y = this.m_cameraRoot.mainCamera.ViewportToWorldPoint(Vector3.one).y + spriteRenderer.bounds.extents.y;
					spriteRenderer.transform.position = position;
				}
				if (this.m_cameraRoot.mainCamera.WorldToViewportPoint(spriteRenderer.bounds.min).y > 1f + margin)
				{
					Vector3 position = this.m_renderers[i].transform.position;
					position.y = this.m_cameraRoot.mainCamera.ViewportToWorldPoint(Vector3.zero).y - spriteRenderer.bounds.extents.y;
					spriteRenderer.transform.position = position;
				}
			}
		}
	}

	[Range(-1f, 1f)]
	public float ParalaxFactor;

	public bool ParalaxXFix;

	public bool IsPermanent;

	public bool IsYPermanent;

	public bool LinkedItems;

	public bool DefaultEnable;

	private List<SpriteRenderer> m_renderers;

	private List<Vector3> m_rendererPosition;

	private CameraRoot m_cameraRoot;

	private Vector3 m_initialCamPosition;

	private Vector3 m_initialPosition;
}
