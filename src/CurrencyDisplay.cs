/*
 * Shows the user's currency as formatted text, and on each currency update notification refreshes
 * it and restarts the ScoreUp animation from its start.
 */
using UnityEngine;
using UnityEngine.UI;

using Obdevel;

public class CurrencyDisplay : MonoBehaviour
{
    public Animator m_animator;

    public Text m_text;

    /// <summary>
    /// When set, the text keeps its scene value until the first update event arrives.
    /// </summary>
    public bool m_disableInit;

    void Start()
    {
        if (!m_disableInit)
        {
            UpdateDisplay();
        }

        NotificationSystem.Subscribe(this);
    }

    void UpdateDisplay()
    {
        m_text.text = Utils.FormatNumber(Game.User.m_currency);
    }

    public void HandleEvent(CurrencyUpdateEvent p_event)
    {
        UpdateDisplay();
        m_animator.CrossFade("ScoreUp", 0f, -1, 0f);
    }
}
