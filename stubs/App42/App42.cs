// Replacement for the App42 cloud SDK's leaderboard, whose server can't be had here. It does the board's real work
// on one file that every device shares: $APP42_BOARD, else scoreboard.txt in the working directory, a line a score:
// game, user, score and time (yyyy-MM-ddTHH:mm:ss), separated by tabs. Answers come through the callback at once;
// a score that can't be written answers an exception, as a failed request does.
using System;
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.game;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public static class App42API
    {
        public static void Initialize(string apiKey, string secretKey) { }
        public static GameService BuildGameService() => new GameService();
        public static ScoreBoardService BuildScoreBoardService() => new ScoreBoardService();
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class GameService { }

    public class Game
    {
        readonly IList<Score> scores;
        internal Game(IList<Score> scores) { this.scores = scores; }
        public IList<Score> GetScoreList() => scores;

        public class Score
        {
            internal string user, rank;
            internal double value;
            internal DateTime time;
            public string GetUserName() => user;
            public double GetValue() => value;
            public string GetRank() => rank;
        }
    }

    public class ScoreBoardService
    {
        public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack)
        {
            var score = new Game.Score { user = userName, value = gameScore, time = DateTime.Now };
            try { Board.Add(gameName, score); }
            catch (Exception e) { callBack.OnException(e); return; }
            callBack.OnSuccess(new Game(new[] { score }));
        }

        public void GetScoresByUser(string gameName, string userName, App42CallBack callBack) =>
            Answer(Board.Read(gameName).Where(s => s.user == userName).ToList(), callBack);

        public void GetTopNRankers(string gameName, int max, App42CallBack callBack) =>
            GetTopNRankers(gameName, DateTime.MinValue, DateTime.MaxValue, max, callBack);

        /// <summary>Each user's best score between the two times, highest first.</summary>
        public void GetTopNRankers(string gameName, DateTime startDate, DateTime endDate, int max, App42CallBack callBack) =>
            Answer(Best(Board.Read(gameName).Where(s => s.time >= startDate && s.time <= endDate)).Take(max).ToList(), callBack);

        /// <summary>The user's best score, carrying its rank among all users' bests; 1 is the top.</summary>
        public void GetUserRanking(string gameName, string userName, App42CallBack callBack)
        {
            var best = Best(Board.Read(gameName)).ToList();
            var mine = best.Where(s => s.user == userName).ToList();
            foreach (var s in mine) s.rank = (best.Count(o => o.value > s.value) + 1).ToString();
            Answer(mine, callBack);
        }

        static IEnumerable<Game.Score> Best(IEnumerable<Game.Score> scores) =>
            scores.GroupBy(s => s.user).Select(g => g.OrderByDescending(s => s.value).First()).OrderByDescending(s => s.value);

        static void Answer(IList<Game.Score> scores, App42CallBack callBack)
        {
            if (scores.Count == 0) callBack.OnException(new Exception("no scores found"));
            else callBack.OnSuccess(new Game(scores));
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    static class Board
    {
        const string format = "yyyy-MM-ddTHH:mm:ss";
        static string Path => Environment.GetEnvironmentVariable("APP42_BOARD") ?? "scoreboard.txt";

        internal static IEnumerable<Game.Score> Read(string gameName) =>
            (System.IO.File.Exists(Path) ? System.IO.File.ReadAllLines(Path) : new string[0])
            .Select(l => l.Split('\t')).Where(f => f.Length == 4 && f[0] == gameName)
            .Select(f => new Game.Score { user = f[1], value = double.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture),
                time = DateTime.ParseExact(f[3], format, null) }).ToList();

        internal static void Add(string gameName, Game.Score s) =>
            System.IO.File.AppendAllText(Path, string.Join("\t", gameName, s.user, s.value.ToString(System.Globalization.CultureInfo.InvariantCulture),
                s.time.ToString(format)) + "\n");
    }
}
