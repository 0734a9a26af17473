/*
 * Shows a button as enabled or disabled by setting an Animator's Disable parameter and swapping
 * the background between the normal and disabled sprites from game data, in the small or large set
 * chosen by m_small.
 */
using UnityEngine;
using UnityEngine.UI;

using Obdevel;

public class ButtonDisplay : MonoBehaviour
{
    public Image m_background;
    public bool m_small;

    Animator _animator;

    /// <summary>
    /// Starts false, so the button shows its disabled look until SetEnable(true). A call before
    /// Start changes only the sprite, because the Animator is fetched in Start, which then
    /// reapplies the state.
    /// </summary>
    private bool _enabled;

    public void SetEnable(bool p_enable)
    {
        _enabled = p_enable;
        UpdateDisplay();
    }

    void Start()
    {
        _animator = GetComponent<Animator>();
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        if (_animator != null)
        {
            _animator.SetBool("Disable", !_enabled);
        }

        if (_enabled)
        {
            if (m_background != null)
            {
                m_background.sprite = (m_small) ? Game.Data.m_button : Game.Data.m_buttonLarge;
            }
        }
        else
        {
            if (m_background != null)
            {
                m_background.sprite = (m_small) ? Game.Data.m_buttonDisabled : Game.Data.m_buttonLargeDisabled;
            }
        }
    }
}
