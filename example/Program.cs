// The start: one player, or two in one process (`-- 2`), each in its own load context so that the scripts'
// statics are its own, sharing the one stand-in Photon server. Reads the typed commands on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using PhotonServer;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var players = Start(args.Length > 0 ? int.Parse(args[0]) : 1, Console.Out, Console.Error);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Run(players, line)) break;
        }

        /// <summary>Starts the players on a new server.</summary>
        public static List<Func<string, bool>> Start(int count, TextWriter output, TextWriter log)
        {
            Server.Current = new Server();
            var players = new List<Func<string, bool>>();
            for (int i = 1; i <= count; i++)
            {
                var context = new PlayerContext();
                var host = context.LoadFromAssemblyPath(typeof(Program).Assembly.Location).GetType("Example.Host");
                var prefix = count > 1 ? i + " " : "";
                var start = host.GetMethod("Start");
                players.Add((Func<string, bool>)start.Invoke(null, new object[] { i, new Prefixed(output, prefix), new Prefixed(log, prefix) }));
            }
            return players;
        }

        /// <summary>Runs one typed line; false once the game quit. With two players a line starts with the
        /// player's number, but for wait and net, which concern both.</summary>
        public static bool Run(List<Func<string, bool>> players, string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            var chosen = players;
            if (int.TryParse(words[0], out int n) && n >= 1 && n <= players.Count && words.Length > 1)
            {
                chosen = new List<Func<string, bool>> { players[n - 1] };
                line = line.Substring(line.IndexOf(words[1], StringComparison.Ordinal));
                words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            }
            if (words[0] == "net" && words.Length > 1)
            {
                if (words[1] == "down") Server.Current.Down(); else Server.Current.Up();
                return true;
            }
            bool alive = true;
            if (words[0] == "wait" && words.Length > 1 && double.TryParse(words[1], out double seconds))
            {
                for (int f = (int)Math.Round(seconds * 30); f > 0 && alive; f--)
                    foreach (var p in chosen) alive &= p("frame");
                return alive;
            }
            if (chosen.Count > 1)
            {
                Console.Out.WriteLine("which player? start the line with 1 or 2");
                return true;
            }
            return chosen[0](line);
        }

        /// <summary>Loads this example and the game anew, but shares the server's assembly.</summary>
        class PlayerContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return name.Name != "PhotonServer" && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>Starts each line with the player's number.</summary>
        class Prefixed : TextWriter
        {
            readonly TextWriter inner;
            readonly string prefix;
            bool fresh = true;

            public Prefixed(TextWriter inner, string prefix)
            {
                this.inner = inner;
                this.prefix = prefix;
            }

            public override System.Text.Encoding Encoding { get { return inner.Encoding; } }

            public override void Write(char c)
            {
                if (fresh) inner.Write(prefix);
                inner.Write(c);
                fresh = c == '\n';
            }
        }
    }
}
