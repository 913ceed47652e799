// Stand-in for the remote config service (UnityEngine.RemoteSettings): values come from the key=value file
// that UNITY_REMOTE_SETTINGS names; when it is set, Updated is raised once, on the first frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;

        internal static void Raise()
        {
            var file = Environment.GetEnvironmentVariable("UNITY_REMOTE_SETTINGS");
            if (file == null) return;
            // Unity fetches these from its server; this stub reads a local file.
            values = File.ReadAllLines(file).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
            Updated?.Invoke();
        }

        internal static void Reset()
        {
            Updated = null;
            values = new Dictionary<string, string>();
        }
    }
}
