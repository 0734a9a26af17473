/*
 * Chooses the animator controller for a skin: m_UI picks m_animatorUI, otherwise m_animator. A
 * null controller leaves the current one.
 */
using UnityEngine;

public class SkinDisplay : MonoBehaviour
{
    private SkinSetting _skin;

    private Color _tintColor;

    public Animator m_animator;

    public bool m_UI;

    public void SetSkin(SkinSetting p_skin)
    {
        _skin = p_skin;
        UpdateDisplay();
    }

    public void SetTintColor(Color p_color)
    {
        _tintColor = p_color;
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        // Reads _skin, so SetSkin must come before SetTintColor whenever m_animator is set.
        if (m_animator)
        {
            if (!m_UI && _skin.m_animator != null)
            {
                m_animator.runtimeAnimatorController = _skin.m_animator;
            }
            else if (m_UI && _skin.m_animatorUI != null)
            {
                m_animator.runtimeAnimatorController = _skin.m_animatorUI;
            }
        }
    }
}
