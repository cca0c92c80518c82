/*
 * Drifts its object by minus Speed world units each second, frame by frame.
 */
using UnityEngine;

public class ScrollingSprite : MonoBehaviour
{
	private void Update()
	{
		base.transform.position -= new Vector3(this.Speed.x, this.Speed.y, 0f) * Time.deltaTime;
	}

	public Vector2 Speed;
}
