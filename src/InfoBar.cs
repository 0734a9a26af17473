/*
 * Shows a timed message bar through a static entry point: Awake makes the last awoken bar the
 * shared instance, and DisplayMessage fills its text and icons, then schedules Hide by name
 * through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoBar : MonoBehaviour
{
    private static InfoBar _instance;

    public Text m_text;
    public GameObject m_root;
    public GameObject m_iconSuccess;
    public GameObject m_iconFail;
    public float m_duration = 3;

    void Awake()
    {
        _instance = this;
    }

    // Shows the message with its icon for m_duration seconds; a new message restarts the delay.
    public static void DisplayMessage(string p_text, InfoIcon p_icon)
    {
        // Before any InfoBar has awoken, the message is dropped.
        if (_instance != null)
        {
            _instance.m_text.text = p_text;
            _instance.m_iconSuccess.SetActive(p_icon == InfoIcon.Success);
            _instance.m_iconFail.SetActive(p_icon == InfoIcon.Fail);
            _instance.m_root.SetActive(true);
            _instance.CancelInvoke("Hide");
            _instance.Invoke("Hide", _instance.m_duration);
        }
    }

    void Hide()
    {
        m_root.SetActive(false);
    }
}
