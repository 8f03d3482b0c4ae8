// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): Authenticate signs in
// the local player named by the environment variable PLAY_GAMES_PLAYER and fails without one;
// leaderboards keep each signed-in player's best score in memory; ShowLeaderboardUI prints them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        /// <summary>
        /// Boards are static and kept in memory, so they outlast a new instance but not the
        /// process, unlike the service, which stores them on its servers.
        /// </summary>
        static Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        /// <summary>
        /// A new instance starts signed out.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public string userName { get; private set; }
        public bool authenticated => userName != null;

        public void Authenticate(Action<bool> callback)
        {
            string player = Environment.GetEnvironmentVariable("PLAY_GAMES_PLAYER");
            userName = string.IsNullOrEmpty(player) ? null : player;
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!authenticated)
            {
                callback(false);
                return;
            }
            if (!boards.TryGetValue(board, out Dictionary<string, long> scores)) boards[board] = scores = new Dictionary<string, long>();
            // Always keeps the higher score, whatever sort order a real board is set to.
            scores[userName] = Math.Max(score, scores.GetValueOrDefault(userName));
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboards:");
            foreach (KeyValuePair<string, Dictionary<string, long>> board in boards)
                Console.WriteLine($"  {board.Key}: " + string.Join(", ", board.Value.OrderByDescending(s => s.Value).Select(s => $"{s.Key} {s.Value}")));
        }
    }
}
