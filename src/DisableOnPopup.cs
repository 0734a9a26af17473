/*
 * Hides this object while any popup is open. The counter lets nested popups keep it hidden until
 * every one has been closed.
 */
using UnityEngine;


public class DisableOnPopup : MonoBehaviour
{
    private int _counter;
    void Awake()
    {
        NotificationSystem.Subscribe(this);
    }
    public void HandleEvent(PopupDisplayEvent p_event)
    {
        _counter++;
        gameObject.SetActive(false);
    }
    public void HandleEvent(PopupHideEvent p_event)
    {
        _counter--;
        gameObject.SetActive(_counter <= 0);
    }
}
