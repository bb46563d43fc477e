using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The example's start, as a user runs it, with the screen and the log kept for the test.</summary>
    public sealed class Session
    {
        public readonly StringWriter Output = new StringWriter(), Log = new StringWriter();
        public readonly string Prefs;
        public bool Alive = true;
        readonly List<Func<string, bool>> players;

        public Session(int count = 1, string prefs = null, string platform = null, string parse = null)
        {
            Prefs = prefs ?? Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Prefs);
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
            Environment.SetEnvironmentVariable("PARSE_CONFIG", parse);
            players = Example.Program.Start(count, Output, Log);
        }

        /// <summary>Runs the lines and gives what they printed.</summary>
        public string Do(params string[] lines)
        {
            Output.GetStringBuilder().Clear();
            foreach (var line in lines) Alive &= Example.Program.Run(players, line);
            return Output.ToString();
        }

        public string Show(int player = 0) { return Do(player == 0 ? "show" : player + " show"); }

        /// <summary>Runs frames until the player's screen holds the text, for at most the seconds given.</summary>
        public string WaitFor(string text, double seconds, int player = 0)
        {
            for (double t = 0; t < seconds; t += 0.5)
            {
                var screen = Show(player);
                if (screen.Contains(text)) return screen;
                Do("wait 0.5");
            }
            return Show(player);
        }

        /// <summary>A static member of the game in a player's load context, for a test's own calls.</summary>
        public dynamic Static(string type, string member, int player = 1)
        {
            var game = AssemblyLoadContext.GetLoadContext(players[player - 1].Method.DeclaringType.Assembly).Assemblies.First(a => a.GetName().Name == "Game");
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            var t = game.GetType(type);
            return t.GetField(member, flags)?.GetValue(null) ?? t.GetProperty(member, flags)?.GetValue(null) ?? t.GetMethod(member, flags);
        }

        public static int Count(string text, string part) { return (text.Length - text.Replace(part, "").Length) / part.Length; }
    }
}
