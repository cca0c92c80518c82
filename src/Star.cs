/*
 * Falling streak: while Running it moves down at 100 to 200 units per second and wraps to the top
 * of the main camera's view once it drops fully below it.
 */
using UnityEngine;

public class Star : MonoBehaviour
{

    public float VerticalSpeed;
    private SpriteRenderer m_Renderer;

    public bool Running;

    private Vector3 m_localPosition;

    // Use this for initialization
	void Start ()
	{
	    VerticalSpeed = Random.value + 1.0f;
	    m_localPosition = transform.localPosition;
	     m_Renderer = GetComponentInChildren<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (Running)
	    {
	        transform.position -= new Vector3(0, VerticalSpeed*Time.deltaTime * 100.0f, 0);

	        Camera cam = Camera.main;

	        Bounds b = m_Renderer.bounds;
	        Vector3 position = cam.WorldToViewportPoint(b.max);

	        if (position.y < 0)
	        {
	            var pos = transform.position;
	            var cameraWorldHeight = Camera.main.ViewportToWorldPoint(Vector3.one).y;
                // Example: a top edge at world y 10 and a sprite height of 4 give y = 10 - 2 + 1 =
                // 9.
                pos.y = cameraWorldHeight - m_Renderer.bounds.size.y/2.0f + 1.0f;
	            transform.position = pos;
	        }

	    }

        // Scale is forced every frame, whether or not Running is set.
        transform.localScale = new Vector3(0.2f, 4,0);
    }

    public void ResetPosition()
    {
        transform.localPosition = m_localPosition;
    }

    public void Initialise(Vector3 initial)
    {
        transform.localPosition = initial;
        // Storing the point as well makes ResetPosition return here.
        m_localPosition = initial;
    }

}
