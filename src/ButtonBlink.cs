/*
 * Drives an Animator's Facebook and Blink parameters, reapplying them on each enable and whenever
 * SetEnable changes the blink state.
 */
using UnityEngine;

public class ButtonBlink : MonoBehaviour
{
    public bool m_isFacebook;

    private bool _enable;

    void Awake()
    {
        // Awake runs before the first OnEnable, so the button blinks unless SetEnable(false) is
        // called.
        _enable = true;
    }

    void OnEnable()
    {
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            animator.SetBool("Facebook", m_isFacebook);
            animator.SetBool("Blink", _enable);
        }
    }

    public void SetEnable(bool p_enable)
    {
        _enable = p_enable;
        UpdateDisplay();
    }
}
