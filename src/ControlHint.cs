/*
 * Moves a UI hint along two linked circles. _angle advances m_speed degrees per second. At the end
 * of its range it reflects back, reverses direction and mirrors the circle centre posX between
 * -100 and 100. The hint is hidden while a popup is shown. The static Hide enables the animator on
 * the latest started instance and destroys that instance after 2 s.
 */
using UnityEngine;

public class ControlHint : MonoBehaviour
{
    public float m_radius;
    public float m_speed = 10;
    public Animator m_animator;
    public RectTransform m_transform;

    private float _direction = 1;
    private float _angle;

    private Vector2 initialPos;

    private static ControlHint Instance;

    void Start()
    {
        Instance = this;
        decal = Vector2.zero;
        initialPos = m_transform.anchoredPosition;
        NotificationSystem.Subscribe(this);
    }

    public void HandleEvent(PopupDisplayEvent p_event)
    {
        m_transform.gameObject.SetActive(false);
    }
    public void HandleEvent(PopupHideEvent p_event)
    {
        m_transform.gameObject.SetActive(true);
    }

    public static void Hide()
    {
        if (Instance != null && Instance.gameObject != null)
        {
            Instance.m_animator.enabled = true;
            Destroy(Instance.gameObject, 2f);
        }
    }


    private float posX = -100;
    private Vector2 decal;
    void Update()
    {
        _angle += Time.deltaTime * m_speed * _direction;
        if (_angle > 360 && _direction > 0)
        {
            // For example, 362 becomes 178. With m_radius 100, the point is at x 0 both before the
            // switch (-100 + 100) and after it (100 - 100), so the circles meet in the middle.
            _angle = 180 - (_angle - 360);
            _direction *= -1;
            posX *= -1;
        }
        else if (_angle < -180 && _direction < 0)
        {
            // For example, -182 becomes 2, and the hint heads back to the left circle.
            _angle = -180 - _angle;
            _direction *= -1;
            posX *= -1;
        }
        decal.x = posX + Mathf.Cos(_angle * Mathf.Deg2Rad) * m_radius;
        decal.y = Mathf.Sin(_angle * Mathf.Deg2Rad) * m_radius;

        m_transform.anchoredPosition = initialPos + decal;
    }
}
