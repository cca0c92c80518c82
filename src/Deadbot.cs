/*
 * Spins the center object about z and, when useTranslation is on, drifts this object slowly along
 * a random direction chosen at Start.
 */
using UnityEngine;

public class Deadbot : MonoBehaviour
{

    public GameObject center;
    public SpriteRenderer Visual;

    public bool useTranslation = true;

    private float m_rotationSpeed;
    private Vector3 m_direction;
    private float m_speed;


    public void Start()
    {
        m_rotationSpeed = Random.value*20.0f + 60.0f;
        m_speed = Random.value * 0.55f;
        m_direction = Random.insideUnitCircle.normalized;
    }

    void Update()
    {
        Vector3 euler = center.transform.rotation.eulerAngles;
        euler.z += m_rotationSpeed*Time.deltaTime;

        center.transform.rotation = Quaternion.Euler(euler);

        // Ten parts fixed heading to one part random jitter, so the drift strays at most 1/11 unit
        // from its heading.
        Vector3 drift = (m_direction * 10 + Random.insideUnitSphere)/ 11;
        if (useTranslation)
        {
            transform.position += drift * m_speed * Time.deltaTime;
        }
        m_direction.z = 0;
    }
}
