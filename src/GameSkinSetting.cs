using UnityEngine;
using static Obdevel.Game;

[CreateAssetMenu]
public class GameSkinSetting : ScriptableObject
{
    public GameObject m_particles;
    public Gradient m_gradient;
    public float m_gradientDelta;
    public SkinSetting m_shark;
    public SkinSetting m_bigfish;
    public SkinSetting m_pufferFish;

    public string m_leaderboardIOS;
    public string m_leaderboardAndroid;

    public string Leaderboard
    {
        get
        {
#if UNITY_IOS
            return m_leaderboardIOS;
#else
            return m_leaderboardAndroid;
#endif
        }
    }
}
