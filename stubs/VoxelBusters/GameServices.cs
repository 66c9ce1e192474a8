// Stand-in for VoxelBusters Native Plugins' GameServices (plug-in; not rebuilt): sign-in at once; reported scores and achievement progress kept on this machine (persistentDataPath/GameServices.txt) and loaded back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace VoxelBusters.NativePlugins
{
    public class GameServices
    {
        public LocalUser LocalUser { get; } = new LocalUser();

        /// <summary>
        /// Always true here, whatever the device or sign-in state, while the real call reports
        /// whether the platform service can be used.
        /// </summary>
        public bool IsAvailable() { return true; }

        public void ReportScoreWithGlobalID(string _leaderboardGID, long _score, Action<bool, string> _onCompletion)
        {
            if (string.IsNullOrEmpty(_leaderboardGID)) { _onCompletion?.Invoke(false, "Leaderboard id is empty."); return; }
            GameServicesStore.Load();
            // A score is stored only if it beats the stored one for that board, and the result is
            // written to the local file; the real plugin sends the report to the platform's
            // service.
            if (!GameServicesStore.Scores.TryGetValue(_leaderboardGID, out long best) || _score > best)
            {
                GameServicesStore.Scores[_leaderboardGID] = _score;
                GameServicesStore.Save();
            }
            _onCompletion?.Invoke(true, null);
        }

        public void ReportProgressWithGlobalID(string _achievementGID, double _progress, Action<bool, string> _onCompletion)
        {
            if (string.IsNullOrEmpty(_achievementGID)) { _onCompletion?.Invoke(false, "Achievement id is empty."); return; }
            GameServicesStore.Load();
            if (!GameServicesStore.Achievements.TryGetValue(_achievementGID, out double best) || _progress > best)
            {
                GameServicesStore.Achievements[_achievementGID] = _progress;
                GameServicesStore.Save();
            }
            _onCompletion?.Invoke(true, null);
        }

        public void LoadAchievements(Action<Achievement[], string> _onCompletion)
        {
            GameServicesStore.Load();
            List<Achievement> list = new List<Achievement>();
            foreach (KeyValuePair<string, double> a in GameServicesStore.Achievements)
                list.Add(new Achievement(a.Key, a.Value));
            _onCompletion?.Invoke(list.ToArray(), null);
        }

        public Leaderboard CreateLeaderboardWithGlobalID(string _leaderboardGID)
        {
            return new Leaderboard(_leaderboardGID);
        }

        /// <summary>
        /// Nothing is shown: the stored scores are logged instead of opening the native view. An
        /// empty or null id logs every board, and the time scope is only printed.
        /// </summary>
        public void ShowLeaderboardUIWithGlobalID(string _leaderboardGID, eLeaderboardTimeScope _timeScope, Action<string> _onCompletion)
        {
            GameServicesStore.Load();
            StringBuilder sb = new StringBuilder("[NativePlugins] GameServices: leaderboard view (" + _timeScope + ")");
            foreach (KeyValuePair<string, long> s in GameServicesStore.Scores)
                if (string.IsNullOrEmpty(_leaderboardGID) || s.Key == _leaderboardGID)
                    sb.Append(" | ").Append(s.Key).Append(": ").Append(s.Value);
            UnityEngine.Debug.Log(sb.ToString());
            _onCompletion?.Invoke(null);
        }

        public void ShowAchievementsUI(Action<string> _onCompletion)
        {
            GameServicesStore.Load();
            StringBuilder sb = new StringBuilder("[NativePlugins] GameServices: achievements view");
            foreach (KeyValuePair<string, double> a in GameServicesStore.Achievements)
                sb.Append(" | ").Append(a.Key).Append(": ").Append(a.Value.ToString(CultureInfo.InvariantCulture)).Append('%');
            UnityEngine.Debug.Log(sb.ToString());
            _onCompletion?.Invoke(null);
        }
    }

    public class LocalUser
    {
        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool, string> _onCompletion)
        {
            IsAuthenticated = true;
            _onCompletion?.Invoke(true, null);
        }

        public void SignOut(Action<bool, string> _onCompletion)
        {
            IsAuthenticated = false;
            _onCompletion?.Invoke(true, null);
        }

        internal void ResetStandIn() { IsAuthenticated = false; }

        public override string ToString()
        {
            // Identifier and name are fixed strings here rather than those of a signed-in player.
            return "[LocalUser Identifier=local-player, Name=Player, IsAuthenticated=" + IsAuthenticated + "]";
        }
    }

    public class Leaderboard
    {
        public string GlobalIdentifier { get; }
        public int MaxResults { get; set; } = 25;
        public eLeaderboardUserScope UserScope { get; set; }
        public Score LocalUserScore { get; private set; }

        internal Leaderboard(string id) { GlobalIdentifier = id; }

        public void LoadTopScores(Action<Score[], Score, string> _onCompletion)
        {
            GameServicesStore.Load();
            // Only the local user's own stored score can come back. MaxResults only chooses
            // between that one entry and none, and UserScope is ignored, whereas the real call
            // also loads other players' scores.
            LocalUserScore = (GlobalIdentifier != null && GameServicesStore.Scores.TryGetValue(GlobalIdentifier, out long v)) ? new Score(v) : null;
            Score[] top = (LocalUserScore != null && MaxResults > 0) ? new[] { LocalUserScore } : new Score[0];
            _onCompletion?.Invoke(top, LocalUserScore, null);
        }
    }

    public class Score
    {
        public long Value { get; }
        internal Score(long value) { Value = value; }
    }

    public class Achievement
    {
        public string GlobalIdentifier { get; }
        public double PercentageCompleted { get; }
        public bool Completed { get { return PercentageCompleted >= 100.0; } }

        internal Achievement(string id, double percentage)
        {
            GlobalIdentifier = id;
            PercentageCompleted = percentage;
        }
    }

    public enum eLeaderboardTimeScope { ALL_TIME }

    public enum eLeaderboardUserScope { GLOBAL }

    // Righe del file: "score<TAB>id<TAB>valore" e "achievement<TAB>id<TAB>percentuale".
    static class GameServicesStore
    {
        internal static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        internal static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        static string FilePath
        {
            get
            {
                string dir = UnityEngine.Application.persistentDataPath;
                return string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, "GameServices.txt");
            }
        }

        internal static void Load()
        {
            string path = FilePath;
            if (path == null) return;   // nessuna cartella dati: resta in memoria
            Scores.Clear();
            Achievements.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                if (f[0] == "score" && long.TryParse(f[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out long s))
                    Scores[f[1]] = s;
                else if (f[0] == "achievement" && double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double p))
                    Achievements[f[1]] = p;
            }
        }

        internal static void Save()
        {
            string path = FilePath;
            if (path == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, long> s in Scores)
                sb.Append("score\t").Append(s.Key).Append('\t').Append(s.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            foreach (KeyValuePair<string, double> a in Achievements)
                sb.Append("achievement\t").Append(a.Key).Append('\t').Append(a.Value.ToString("R", CultureInfo.InvariantCulture)).Append('\n');
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, sb.ToString());
        }
    }
}
