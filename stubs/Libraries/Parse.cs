// Stand-in for the Parse SDK and its server (namespace Parse): objects save into an in-process store that
// outlives a restart of the engine, as a server would, and the device's user is signed in until LogOut.
// Every task comes back finished.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
    public class ParseObject
    {
        // The server: saved fields by object id; a saved ParseObject field is kept as its id.
        static readonly Dictionary<string, Dictionary<string, object>> s_Server = new Dictionary<string, Dictionary<string, object>>();
        // This session's objects by id, so one id is one object.
        static readonly Dictionary<string, ParseObject> s_Session = new Dictionary<string, ParseObject>();
        static int s_NextId;

        readonly Dictionary<string, object> m_Data = new Dictionary<string, object>();
        bool m_Fetched = true;

        public string ClassName { get; private set; }
        public string ObjectId { get; private set; }

        public ParseObject(string className) { ClassName = className; }

        static ParseObject() { Engine.Resetting += () => { s_Session.Clear(); ParseUser.s_Current = null; }; }

        // Forgets every saved object and the signed-out state: a new server and a new device.
        public static void ClearServer() { s_Server.Clear(); s_Session.Clear(); ParseUser.s_Current = null; ParseUser.s_LoggedOut = false; }

        public object this[string key]
        {
            get { object v; if (!m_Data.TryGetValue(key, out v)) throw new KeyNotFoundException("Key " + key + " not found"); return v; }
            set { m_Data[key] = value; }
        }

        public bool ContainsKey(string key) { return m_Data.ContainsKey(key); }
        public void Add(string key, object value) { m_Data.Add(key, value); }

        public T Get<T>(string key)
        {
            object v = this[key];
            if (v is T) return (T)v;
            if (v == null) return default(T);
            return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }

        public Task SaveAsync()
        {
            Save(new HashSet<ParseObject>());
            // The save has already been written when this returns, so the task is complete. The
            // real SaveAsync sends the object to the server and completes when the server answers.
            return Task.CompletedTask;
        }

        void Save(HashSet<ParseObject> done)
        {
            if (!done.Add(this)) return;
            // New ids are the class name, a dash and a counter shared by every class, so the third
            // object saved gets its class name followed by -3. The real server picks its own
            // random ids.
            if (ObjectId == null) { ObjectId = ClassName + "-" + (++s_NextId); s_Session[ObjectId] = this; }
            Dictionary<string, object> row = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> p in m_Data)
            {
                ParseObject child = p.Value as ParseObject;
                if (child != null) { child.Save(done); row[p.Key] = new Pointer { Id = child.ObjectId, ClassName = child.ClassName }; }
                else row[p.Key] = p.Value;
            }
            s_Server[ObjectId] = row;
        }

        public Task<ParseObject> FetchIfNeededAsync()
        {
            if (!m_Fetched) Fetch();
            return Task.FromResult(this);
        }

        internal void Fetch()
        {
            Dictionary<string, object> row;
            m_Fetched = true;
            if (ObjectId == null || !s_Server.TryGetValue(ObjectId, out row)) return;
            m_Data.Clear();
            foreach (KeyValuePair<string, object> p in row)
            {
                Pointer ptr = p.Value as Pointer;
                m_Data[p.Key] = ptr != null ? Lookup(ptr.Id, ptr.ClassName) : p.Value;
            }
        }

        internal static T Lookup<T>(string id, string className, Func<T> create) where T : ParseObject
        {
            ParseObject o;
            if (!s_Session.TryGetValue(id, out o))
            {
                o = create();
                o.ClassName = className; o.ObjectId = id; o.m_Fetched = false;
                s_Session[id] = o;
            }
            return (T)o;
        }
        static ParseObject Lookup(string id, string className) { return Lookup(id, className, () => new ParseObject(className)); }
        internal static bool OnServer(string id) { return s_Server.ContainsKey(id); }

        sealed class Pointer { public string Id, ClassName; }
    }

    public class ParseUser : ParseObject
    {
        internal static ParseUser s_Current;
        internal static bool s_LoggedOut;
        const string DeviceUserId = "_User-device";

        public ParseUser() : base("_User") { }

        public bool IsAuthenticated { get { return ReferenceEquals(this, s_Current) && !s_LoggedOut; } }

        // The user signed in on this device; saved fields come back from the server after a restart.
        public static ParseUser CurrentUser
        {
            get
            {
                if (s_LoggedOut) return null;
                if (s_Current == null)
                {
                    // With no one signed in, a device user is made and saved on the spot. The real
                    // CurrentUser stays null until a sign-up or log-in.
                    s_Current = Lookup(DeviceUserId, "_User", () => new ParseUser());
                    if (!OnServer(DeviceUserId)) s_Current.SaveAsync();
                    s_Current.Fetch();
                }
                return s_Current;
            }
        }

        public static void LogOut() { s_LoggedOut = true; s_Current = null; }
    }

    public static class ParseClient
    {
        public static string ApplicationId { get; private set; }
        public static string DotnetKey { get; private set; }
        public static void Initialize(string applicationId, string dotnetKey) { ApplicationId = applicationId; DotnetKey = dotnetKey; }
    }
}

public class ParseInitializeBehaviour : MonoBehaviour
{
    public string applicationID;
    public string dotnetKey;

    void Awake() { Parse.ParseClient.Initialize(applicationID, dotnetKey); }
}
