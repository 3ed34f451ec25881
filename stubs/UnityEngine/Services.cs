// Stand-in for the Unity engine's services (UnityEngine): saved preferences (kept in memory), logging
// to standard output, the platform, web requests, quality settings and keyboard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();

        /// <summary>For the host: every saved preference.</summary>
        public static IEnumerable<KeyValuePair<string, int>> All => ints;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The host's network state.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Prints the address it would open.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class QualitySettings
    {
        internal static int level;
        public static void SetQualityLevel(int index) => level = index;
    }

    /// <summary>Fetches a file:// or http:// address when it is made; a coroutine that yields it goes on next frame.</summary>
    public class WWW
    {
        byte[] bytes;

        /// <summary>Null when the download succeeded.</summary>
        public readonly string error;

        public WWW(string url)
        {
            try
            {
                bytes = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath)
                    : new HttpClient().GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
                Debug.Log("WWW " + url + ": " + e.Message);
            }
        }

        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>A PNG's size, read from its header; null when the download is no PNG.</summary>
        public Texture2D texture => bytes.Length >= 24 && Encoding.ASCII.GetString(bytes, 1, 3) == "PNG" ? new Texture2D(Int(16), Int(20)) : null;

        int Int(int at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];

        /// <summary>Lets go of the downloaded data.</summary>
        public void Dispose() => bytes = null;
    }

    public enum KeyCode { F, LeftControl, R }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True on the frame after the release, when GetKey is already false.</summary>
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>For the host: a player holds or releases a key.</summary>
        public static void Press(KeyCode key) => held.Add(key);
        public static void Release(KeyCode key) { if (held.Remove(key)) released.Add(key); }

        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(released);
            released.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            released.Clear();
            up.Clear();
        }
    }
}
