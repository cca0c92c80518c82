using UnityEngine;

public class BorderSpeedLight : MonoBehaviour {

	float m_timer;
	// Border angle settings
	public float AngleDuration = 0.2f;
	public float AngleMAx = 30f;
	
	// Use this for initialization
	public void Start () 
	{
		GetComponentInChildren<SpriteRenderer>().transform.localPosition += new Vector3(0, Random.value * 2 - 2, 0);
	}


	
	// Update is called once per frame
	public void Update () {
			
		float deltaTime = Time.unscaledDeltaTime * TimeManager.instance.UnscaleTimeModifier;
		m_timer -= deltaTime;
		if (m_timer < 0)
		{
			m_timer = AngleDuration;
			transform.rotation = Quaternion.Euler (0, 0, Random.value * AngleMAx * 2 - AngleMAx);
		}
	}
}
