/*
 * Loads m_sceneName through SceneSystem when Load is called, or automatically m_autoLoad seconds
 * after Start if that value is above zero.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    public string m_sceneName;
    public float m_autoLoad = 0.0f;

    // Use this for initialization
    public void Start()
    {
        if (m_autoLoad > 0.0f)
        {
            Invoke("Load", m_autoLoad);
        }
    }

    public void Load()
    {
        SceneSystem.Load(m_sceneName, true);
    }
}
