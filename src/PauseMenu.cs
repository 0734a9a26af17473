/*
 * Pauses and resumes the round through GameController.IsPaused, showing the menu and publishing a
 * PauseEvent whose m_resume tells which. Pause acts only on a round that is running. DisablePause
 * is static and uses the last awoken menu, so it still clears the flag when no menu exists.
 */
using UnityEngine;

public class PauseEvent
{
    public bool m_resume;

    public PauseEvent(bool p_resume)
    {
        m_resume = p_resume;
    }
}

public class PauseMenu : MonoBehaviour
{
    private static PauseMenu _instance;

    public GameObject m_menu;

    void Awake()
    {
        _instance = this;
    }

    public void Pause()
    {
        if (GameController.Started && !GameController.IsGameOver && !GameController.IsPaused)
        {
            GameController.IsPaused = true;
            m_menu.SetActive(true);
            NotificationSystem.Publish(new PauseEvent(false));
        }
    }

    // Sending the app to the background pauses the round.
    void OnApplicationPause(bool p_pause)
    {
        if (p_pause)
        {
            Pause();
        }
    }

    public static void DisablePause()
    {
        if (GameController.IsPaused)
        {
            GameController.IsPaused = false;
            if (_instance != null)
            {
                _instance.m_menu.SetActive(false);
            }
            NotificationSystem.Publish(new PauseEvent(true));
        }
    }
}
