// Stand-in for the Parse SDK and its server: the config last fetched, read from the key=value file that
// PARSE_CONFIG names; empty when it is unset.
using System.Collections.Generic;
using System.IO;

namespace Parse
{
    public class ParseConfig
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static ParseConfig CurrentConfig
        {
            get
            {
                var config = new ParseConfig();
                var file = System.Environment.GetEnvironmentVariable("PARSE_CONFIG");
                if (!string.IsNullOrEmpty(file) && File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) config.values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                    }
                return config;
            }
        }

        public bool TryGetValue<T>(string key, out T result)
        {
            if (values.TryGetValue(key, out var v) && v is T t)
            {
                result = t;
                return true;
            }
            result = default(T);
            return false;
        }
    }
}
