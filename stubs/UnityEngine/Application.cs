// Stand-in for Unity's engine: Application, PlayerPrefs (a file per player), GUILayout (text lines on the
// printed screen), Resources (assets the example registers), the sound device (AudioSource, AudioClip: a
// sound that starts prints a line) and the leaderboard service (Social: it keeps the scores and prints them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>From UNITY_PLATFORM, else the machine's.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                // Unlike Unity, where the platform is the one the player runs on and can't be set,
                // here the variable wins whenever it parses as a member name.
                if (Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p)) return p;
                return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// This only prints the address, where Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Out.WriteLine("open " + url); }

        public static void Quit() { Engine.quit = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string file
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                return Path.Combine(string.IsNullOrEmpty(dir) ? Path.GetTempPath() : dir, "playerprefs" + Engine.player + ".txt");
            }
        }

        static Dictionary<string, string> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, string>();
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
            }
            return values;
        }

        public static string GetString(string key) { return Values().TryGetValue(key, out var v) ? v : ""; }

        public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            // The whole file is rewritten on every set, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
    }

    public static class GUILayout
    {
        internal static readonly List<string> lines = new List<string>();
        internal static string press;
        internal static bool pressed;
        static int indent;

        public static void Label(string text) { lines.Add(new string(' ', indent) + text + "\n"); }

        public static bool Button(string text)
        {
            lines.Add(new string(' ', indent) + "[" + text + "]\n");
            // A button reports a click only when its text matches the host's press, not a real
            // click as in Unity.
            if (text != press) return false;
            pressed = true;
            return true;
        }

        /// <summary>
        /// The rectangle is ignored and only indents the printed lines, where Unity places the area
        /// at that rectangle.
        /// </summary>
        public static void BeginArea(Rect area) { indent += 2; }

        public static void EndArea() { indent -= 2; }

        internal static void Reset(string text)
        {
            lines.Clear();
            press = text;
            pressed = false;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host's side: registers an asset; a GameObject leaves the scene to serve as a prefab.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go) Engine.Prefab(go);
            assets[path] = asset;
        }

        public static Object Load(string path) { return assets.TryGetValue(path, out var a) ? a : null; }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>The sound device: a sound that starts prints one line, unless muted.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1;

        public void Play()
        {
            if (clip != null && !mute) Engine.Err.WriteLine("sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        /// <summary>Only a start makes a line, so stopping has nothing to print.</summary>
        public void Stop() { }

        public void PlayOneShot(AudioClip sound)
        {
            if (sound != null && !mute) Engine.Err.WriteLine("sound: " + sound.name);
        }
    }

    /// <summary>The leaderboard service: keeps the reported scores of each board.</summary>
    public static class Social
    {
        static readonly SortedDictionary<string, List<long>> boards = new SortedDictionary<string, List<long>>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.ContainsKey(board)) boards[board] = new List<long>();
            boards[board].Add(score);
            Engine.Err.WriteLine("score " + score + " reported to " + board);
            // The callback always gets true at once, where Unity's result comes from the active
            // social platform.
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Engine.Out.WriteLine("leaderboards:" + (boards.Count == 0 ? " none" : ""));
            foreach (var b in boards) Engine.Out.WriteLine("  " + b.Key + ": " + string.Join(", ", b.Value));
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
}
