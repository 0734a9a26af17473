// Stand-in for the Unity engine's Social API: calls go to the active platform, by default a local one (not signed in until Authenticate, scores kept in memory).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long p_score, string p_board, Action<bool> p_callback)
        {
            Active.ReportScore(p_score, p_board, p_callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> p_callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long p_score, string p_board, Action<bool> p_callback);
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        private Dictionary<string, List<long>> _boards = new Dictionary<string, List<long>>();

        public bool authenticated { get; private set; }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public void Authenticate(Action<bool> p_callback)
        {
            authenticated = true;
            p_callback(true);
        }

        public void ReportScore(long p_score, string p_board, Action<bool> p_callback)
        {
            if (!_boards.ContainsKey(p_board))
            {
                _boards[p_board] = new List<long>();
            }
            _boards[p_board].Add(p_score);
            p_callback(true);
        }

        /// <summary>
        /// Prints each board's scores, highest first, through Debug.Log rather than opening the
        /// platform's leaderboard view as Unity does.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, List<long>> board in _boards)
            {
                Debug.Log("[leaderboard] " + board.Key + ": " + string.Join(", ", board.Value.OrderByDescending(s => s)));
            }
        }
    }
}
