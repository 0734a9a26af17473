/*
 * On each shark mode change after the game has started, restarts the Idle state at once if the
 * animator is running, or otherwise turns the animator on.
 */
using UnityEngine;

public class FlashAnimation : MonoBehaviour
{
    public Animator m_animator;

    void Start()
    {
        NotificationSystem.Subscribe(this);
    }
    public void HandleEvent(UpdateSharkModeEvent p_event)
    {
        if (GameController.Started)
        {
            if (m_animator.enabled)
            {
                // Duration 0, layer -1 and normalized time 0 restart Idle from its first frame
                // with no blend.
                m_animator.CrossFade("Idle", 0, -1, 0);
            }
            else
            {
                m_animator.enabled = true;
            }
        }
    }
}
