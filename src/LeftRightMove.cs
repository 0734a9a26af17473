/*
 * Steers the player flock with two on-screen buttons. Pressing one sets a turn coefficient of +1
 * (clockwise) or -1 and swaps the button sprites. Each frame the static _currentAngle turns by
 * coefficient × m_angularSpeed × deltaTime × SpeedCoef, stays within 0 to 360, and becomes the
 * controller's m_directionVector. Releasing a button falls back to the other one if it is still
 * held. Game over hides both buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using static Obdevel.Game;

public class LeftRightMove : MonoBehaviour
{
    public float m_angularSpeed = 150;

    private float _directionCoef;
    /// <summary>
    /// Static, so its value is shared by all instances and persists after this object is destroyed.
    /// </summary>
    public static float _currentAngle = 0;
    public BoidController m_boidController;
    private bool _touchRight;
    private bool _touchLeft;
    public Sprite _active;
    public Sprite _inactive;
    public Image m_leftButton;
    public Image m_rightButton;

    void Start()
    {
        NotificationSystem.Subscribe(this);
        Reset();
    }
    public void HandleEvent(GameOverEvent p_event)
    {
        m_leftButton.gameObject.SetActive(false);
        m_rightButton.gameObject.SetActive(false);
    }

    public void Update()
    {
        UpdatePos(Time.deltaTime);
    }
    public void UpdatePos(float p_delta)
    {
        if (_directionCoef != 0)
        {
            // Subtracting makes clockwise lower the angle. For example, angle 10, coefficient 1,
            // speed 150, dt 0.1 and SpeedCoef 1 give -5. C# % keeps the sign, so the check below
            // turns it into 355.
            _currentAngle -= _directionCoef * m_angularSpeed * p_delta * GameController.SpeedCoef;
            _currentAngle %= 360;
            if (_currentAngle < 0)
            {
                _currentAngle += 360;
            }
        }
        // Rebuilt every frame, even with no button held, so speed changes take effect at once. For
        // example, angle 90 and speed 5 give (0, 5, 0).
        m_boidController.m_directionVector
            = new Vector3(Mathf.Cos(_currentAngle * Mathf.Deg2Rad) * m_boidController.Speed,
                          Mathf.Sin(_currentAngle * Mathf.Deg2Rad) * m_boidController.Speed,
                          0);
    }

    void Reset()
    {
        _directionCoef = 0;
        m_leftButton.sprite = _inactive;
        m_rightButton.sprite = _inactive;
    }
    void UpdateCoef(bool p_clockwise)
    {
        if (p_clockwise)
        {
            _directionCoef = 1;
            m_leftButton.sprite = _inactive;
            m_rightButton.sprite = _active;
        }
        else
        {
            _directionCoef = -1;
            m_leftButton.sprite = _active;
            m_rightButton.sprite = _inactive;
        }
    }

    public void OnPointerDown(bool p_clockwise)
    {
        if (p_clockwise)
        {
            _touchRight = true;
        }
        else
        {
            _touchLeft = true;
        }
        UpdateCoef(p_clockwise);
    }
    public void OnPointerUp(bool p_clockwise)
    {
        if (p_clockwise)
        {
            _touchRight = false;
        }
        else
        {
            _touchLeft = false;
        }
        // Letting go of the right button while the left is still held switches to turning
        // counter-clockwise instead of stopping.
        if (_touchRight)
        {
            UpdateCoef(true);
        }
        else if (_touchLeft)
        {
            UpdateCoef(false);
        }
        else
        {
            Reset();
        }
    }
}
