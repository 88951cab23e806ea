// Stand-in for the Unity engine's leaderboards (UnityEngine.Social; a platform service, not
// rebuilt): ReportScore keeps the best (lowest) score per board, as the game posts times and
// places; ShowLeaderboardUI logs the boards.
// ShowLeaderboardUI(id) and BestScore are the stand-in's own, for the game's wrapper and tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly Dictionary<string, long> _best = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!_best.TryGetValue(board, out best) || score < best)
            {
                _best[board] = score;
            }
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> board in _best)
            {
                Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
            }
        }

        public static void ShowLeaderboardUI(string board)
        {
            Debug.Log("Leaderboard " + board + ": " + BestScore(board));
        }

        /// <summary>
        /// The best (lowest) score reported to a board, or 0.
        /// </summary>
        public static long BestScore(string board)
        {
            long best;
            return _best.TryGetValue(board, out best) ? best : 0;
        }

        public static void Reset()
        {
            _best.Clear();
        }
    }
}
