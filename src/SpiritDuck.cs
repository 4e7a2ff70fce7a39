/*
 * Companion that stays near Dave. Once it is farther than m_distance from him, it eases toward a
 * point 5 units above his position. It stops following when it comes back within m_distance of
 * Dave himself.
 */
using UnityEngine;

public class SpiritDuck : MonoBehaviour
{
    [SerializeField]
    private float m_speed = 15;
    [SerializeField]
    private float m_distance = 5;

    float m_currentSpeed;
    Transform m_dave;
    bool m_mustFollow;
    Vector3 m_target;

    void Start()
    {
        m_dave = FindObjectOfType<Dave>().transform;
    }
    void Update()
    {
        if (m_mustFollow)
        {
            m_target = m_dave.position + Vector3.up * 5;
            // With the default speed of 15, t is 0.25 at 60 fps, so a quarter of the remaining gap
            // is closed each frame.
            transform.position = Vector3.Lerp(transform.position, m_target, m_speed * Time.deltaTime);
            transform.LookAt(m_target);
            if (Vector3.Distance(transform.position, m_dave.position) < m_distance)
                m_mustFollow = false;
        }
        else if (Vector3.Distance(transform.position, m_dave.position) > m_distance)
        {
            m_currentSpeed = 0;
            m_mustFollow = true;
        }
    }
}
