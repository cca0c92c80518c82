/*
 * Removes its object TimeDelay seconds after each enable: pooled objects are deactivated for reuse
 * and all others are destroyed.
 */
using UnityEngine;

public class AutoDestrucTimer : MonoBehaviour
{
    public float TimeDelay;

    float m_curentTimer = 0;

	void Start ()
    {
		
	}

    public void OnEnable()
    {
        // Resetting here rather than in Start restarts the countdown each time a pooled object is
        // re-enabled.
        m_curentTimer = TimeDelay;
    }

    // Update is called once per frame
    void Update ()
    {
        m_curentTimer -= Time.deltaTime;
	
        if(m_curentTimer < 0)
        {
            PooledObject po = GetComponent<PooledObject>();

            if(po != null)
            {
                po.gameObject.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }
	}
}
