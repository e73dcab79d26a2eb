// Stand-in for the Facebook SDK (FB in the global namespace, Facebook.*): the player is signed in with no
// friends, so the friends query and the app request answer with empty lists. Json.Deserialize parses JSON
// into dictionaries, lists, numbers, strings and bools with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);
    public enum HttpMethod { GET }

    namespace MiniJSON
    {
        public static class Json
        {
            public static object Deserialize(string json)
            {
                if (json == null) return null;
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
                }
                catch (JsonException) { return null; }
            }

            static object Convert(JsonElement e)
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.Object:
                        Dictionary<string, object> d = new Dictionary<string, object>();
                        foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                        return d;
                    case JsonValueKind.Array:
                        List<object> l = new List<object>();
                        foreach (JsonElement x in e.EnumerateArray()) l.Add(Convert(x));
                        return l;
                    case JsonValueKind.String: return e.GetString();
                    case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    default: return null;
                }
            }
        }
    }
}

public class FBResult
{
    public FBResult(string text, string error = null) { Text = text; Error = error; }
    public string Text { get; private set; }
    public string Error { get; private set; }
}

public sealed class FB : ScriptableObject
{
    static bool s_LoggedIn;
    public static bool IsLoggedIn { get { return s_LoggedIn; } }

    static FB() { Engine.Resetting += () => s_LoggedIn = false; }

    /// <summary>
    /// Signs in at once, with no dialog, and calls back before returning with fixed user fields.
    /// The real FB.Login runs the platform's login flow and answers later.
    /// </summary>
    public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
    {
        s_LoggedIn = true;
        if (callback != null) callback(new FBResult("{\"user_id\":\"1\",\"access_token\":\"token\"}"));
    }

    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        if (callback == null) return;
        if (!s_LoggedIn) { callback(new FBResult("", "not logged in")); return; }
        callback(new FBResult(query.StartsWith("/me/friends") ? "{\"data\":[]}" : "{\"id\":\"1\"}"));
    }

    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
        int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
    {
        if (callback == null) return;
        if (!s_LoggedIn) { callback(new FBResult("", "not logged in")); return; }
        // Echoes the given recipients back without showing anything, unlike the real
        // FB.AppRequest, which opens the request dialog for the player.
        callback(new FBResult("{\"request\":\"1\",\"to\":[" + (to == null ? "" : "\"" + string.Join("\",\"", to) + "\"") + "]}"));
    }
}
