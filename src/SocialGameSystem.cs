/*
 * Keeps one instance across scene loads. The first Start sets up and activates Google Play Games
 * and authenticates the local user; later copies destroy themselves. After a successful sign-in
 * the cloud save loads if GoogleSaveGame.loadSave is set. The static helpers report scores and
 * open the leaderboard only when the user is authenticated.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class SocialGameSystem : MonoBehaviour
{
    private static SocialGameSystem _instance;

    private void Start()
    {
        if (_instance == null)
        {
            _instance = this;
            PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(configuration);
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(ProcessAuthentication);
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ProcessAuthentication(bool success)
    {
        if (!success)
        {
            UnityEngine.Debug.Log("Failed to authenticate");
        }
        else if (GoogleSaveGame.loadSave)
        {
            GoogleSaveGame.LoadFromCloud("save");
        }
    }

    public static void ReportScore(int p_score, string p_leaderboard)
    {
        if (string.IsNullOrEmpty(p_leaderboard))
        {
            // A null or empty leaderboard id falls back to the default id string.
            p_leaderboard = "YOUR_LEADERBOARD_ID";
        }
        if (Social.localUser.authenticated && p_leaderboard != null)
        {
            Social.ReportScore(p_score, p_leaderboard, delegate(bool success)
            {
                UnityEngine.Debug.Log((!success) ? "Failed to report score" : "Reported score successfully");
            });
        }
    }

    public static void ShowLeaderboard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }
}
