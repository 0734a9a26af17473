/*
 * Each frame, moves m_target toward a point ahead of the player flock: its centre plus its
 * direction times its speed times _anticipation (1). Lerping by deltaTime times m_speed makes the
 * camera ease rather than snap, and z stays at -10. With no player controller, the target goes to
 * the origin.
 */
using UnityEngine;
public class CameraFocus : MonoBehaviour
{
    public float m_speed = 1;
    public bool m_dontDestroy;
    public Transform m_target;

    private Vector3 _velocity;
    private Vector3 _newPosition;
    private float _anticipation = 1f;
    private float _speed;
    void Start()
    {
        if (m_dontDestroy)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    void Update()
    {
        if (BoidController.m_playerBoidController != null)
        {
            // For example, a flock heading along (1, 0) at speed 8 aims the camera 8 units ahead
            // of the centre.
            _velocity = BoidController.m_playerBoidController.flockVelocity.normalized * BoidController.m_playerBoidController.Speed;
            _newPosition = Vector3.Lerp(m_target.position,
                                        BoidController.m_playerBoidController.flockCenter + _velocity * _anticipation,
                                        Time.deltaTime * m_speed);
            _newPosition.z = -10;
            m_target.position = _newPosition;
        }
        else
        {
            m_target.position = Vector3.zero;
        }
    }
}
