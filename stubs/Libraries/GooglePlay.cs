// Stand-in for the Google Play games plugin (global namespace): connecting succeeds, the leaderboards keep
// each board's best submitted score for the player, and the boards' scores read back from them. No UI.
using System.Collections.Generic;
using UnityEngine;

public enum GPBoardTimeSpan { ALL_TIME }
public enum GPCollectionType { GLOBAL }

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T s_Instance;
    public static T instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<T>();
            }
            return s_Instance;
        }
    }
}

public class GPScore
{
    public GPScore(long score, string playerId) { this.score = score; this.playerId = playerId; }
    public long score { get; private set; }
    public string playerId { get; private set; }
}

public class GPLeaderBoard
{
    internal readonly Dictionary<string, long> m_Best = new Dictionary<string, long>();
    public string id { get; private set; }
    public GPLeaderBoard(string id) { this.id = id; }

    // Rank 1 is the highest score on the board.
    public GPScore GetScore(int rank, GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        List<KeyValuePair<string, long>> all = new List<KeyValuePair<string, long>>(m_Best);
        all.Sort((a, b) => b.Value.CompareTo(a.Value));
        return rank >= 1 && rank <= all.Count ? new GPScore(all[rank - 1].Value, all[rank - 1].Key) : null;
    }

    public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        long s;
        return m_Best.TryGetValue(GooglePlayManager.PlayerId, out s) ? new GPScore(s, GooglePlayManager.PlayerId) : null;
    }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    static bool s_Connected;
    static GooglePlayConnection() { Engine.Resetting += () => s_Connected = false; }
    public bool isInitialized { get { return s_Connected; } }
    /// <summary>
    /// Connects at once, with no sign-in. The real plugin signs the player in through Google Play
    /// before it counts as connected.
    /// </summary>
    public void connect() { s_Connected = true; }
    public static bool CheckState() { return s_Connected; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public const string PlayerId = "player";
    // The boards live on the service, so they outlast a restart of the game.
    static readonly Dictionary<string, GPLeaderBoard> s_Service = new Dictionary<string, GPLeaderBoard>();
    readonly Dictionary<string, GPLeaderBoard> m_Loaded = new Dictionary<string, GPLeaderBoard>();
    public int LeaderBoardsUIShown { get; private set; }

    public static void ClearService() { s_Service.Clear(); }

    static GPLeaderBoard Board(string id)
    {
        GPLeaderBoard b;
        if (!s_Service.TryGetValue(id, out b)) s_Service[id] = b = new GPLeaderBoard(id);
        return b;
    }

    public void submitScoreById(string leaderboardId, long score)
    {
        if (!GooglePlayConnection.CheckState()) return;
        GPLeaderBoard b = Board(leaderboardId);
        long best;
        if (!b.m_Best.TryGetValue(PlayerId, out best) || score > best) b.m_Best[PlayerId] = score;
        m_Loaded[leaderboardId] = b;
    }

    public void loadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
    {
        if (GooglePlayConnection.CheckState()) m_Loaded[leaderboardId] = Board(leaderboardId);
    }

    public GPLeaderBoard GetLeaderBoard(string leaderboardId)
    {
        GPLeaderBoard b;
        return m_Loaded.TryGetValue(leaderboardId, out b) ? b : null;
    }

    /// <summary>
    /// Only counts and logs the call. The real plugin opens Google Play's leaderboards screen.
    /// </summary>
    public void showLeaderBoardsUI() { LeaderBoardsUIShown++; Debug.Log("Google Play: leaderboards shown"); }
}
