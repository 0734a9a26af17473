/*
 * Keeps a static list of open popups, which other code such as the touch check that starts a round
 * reads, and publishes a display or hide event through NotificationSystem for each popup opened or
 * closed. The blur is shared, so closing one popup ends it only when no other open popup asked for
 * blur.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupDisplayEvent
{
    public GameObject m_popup;

    public PopupDisplayEvent(GameObject p_popup)
    {
        m_popup = p_popup;
    }
}

public class PopupHideEvent
{
    public GameObject m_popup;

    public PopupHideEvent(GameObject p_popup)
    {
        m_popup = p_popup;
    }
}

/// <summary>
/// A popup on the screen: Display instantiates the prefab and Close destroys it. The screen stays
/// blurred while a popup opened with blur is open.
/// </summary>
public class Popup : MonoBehaviour
{
    public static List<Popup> Opened = new List<Popup>();

    private bool _blur;

    public static GameObject Display(GameObject p_prefab, bool p_blur = true)
    {
        GameObject popup = Instantiate(p_prefab);
        Popup component = popup.GetComponent<Popup>();
        if (component == null)
        {
            component = popup.AddComponent<Popup>();
        }
        component._blur = p_blur;
        // Popups destroyed without Close compare equal to null, and they are pruned here so the
        // list does not keep growing.
        Opened.RemoveAll(p => p == null);
        Opened.Add(component);
        if (p_blur)
        {
            BlurSystem.BlurScreen(BlurMode.Normal);
        }
        NotificationSystem.Publish(new PopupDisplayEvent(popup));
        return popup;
    }

    public void Close()
    {
        Opened.Remove(this);
        Destroy(gameObject);
        if (_blur && !Opened.Exists(p => p != null && p._blur))
        {
            BlurSystem.BlurStop();
        }
        // Destroy takes effect at the end of the frame, so gameObject still refers to the popup
        // when the event is published.
        NotificationSystem.Publish(new PopupHideEvent(gameObject));
    }
}
