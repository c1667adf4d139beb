// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): a key/value text file, kept across runs.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Values live in a dictionary and reach the disk only through Save, as tab-separated kind, key
    /// and value lines in a text file rather than Unity's platform store; unlike Unity, nothing is
    /// written when the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath = "PlayerPrefs.txt";

        /// <summary>Points the store at a file and reads what it holds (the start's setting).</summary>
        public static void UseFile(string path)
        {
            filePath = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] cells = line.Split('\t');
                if (cells.Length != 3) continue;
                string key = Unescape(cells[1]), text = Unescape(cells[2]);
                values[key] = cells[0] == "i" ? int.Parse(text) : (object)text;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                text.Append(pair.Value is int ? "i" : "s").Append('\t').Append(Escape(pair.Key)).Append('\t')
                    .Append(Escape(pair.Value.ToString())).Append('\n');
            }
            File.WriteAllText(filePath, text.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
                }
                else b.Append(s[i]);
            }
            return b.ToString();
        }
    }
}
