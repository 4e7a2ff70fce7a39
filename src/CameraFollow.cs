/*
 * Keeps the camera at a fixed offset above and behind the Dave found at start, easing toward that
 * point every frame and always aiming at him.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Dave m_dave;

    [SerializeField]
    private float m_altitude = 25f;
    [SerializeField]
    private float m_distance = 10f;
    
    void Start()
    {
        m_dave = FindObjectOfType<Dave>();
    }

    void Update()
    {
        Vector3 target = m_dave.transform.position + Vector3.forward * -m_distance + Vector3.up * m_altitude;
        // With t = 15 * deltaTime, t is 0.25 at 60 fps, so a quarter of the gap closes each frame;
        // Lerp clamps t at 1, so on slow frames the camera snaps straight to the target.
        transform.position = Vector3.Lerp(transform.position, target, 15 * Time.deltaTime);
        transform.LookAt(m_dave.transform);
    }
}
