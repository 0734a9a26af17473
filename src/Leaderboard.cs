/*
 * Opens the leaderboard through SocialGameSystem.ShowLeaderboard when Open is called.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour {
    public void Open()
    {
        SocialGameSystem.ShowLeaderboard();
    }
}
