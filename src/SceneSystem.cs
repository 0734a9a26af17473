using UnityEngine.SceneManagement;

public static class SceneSystem
{
    /// <summary>
    /// p_fade asks for the screen fade between scenes, which is drawing and not done here.
    /// </summary>
    public static void Load(string p_sceneName, bool p_fade)
    {
        SceneManager.LoadScene(p_sceneName);
    }
}
