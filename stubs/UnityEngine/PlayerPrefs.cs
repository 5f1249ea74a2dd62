// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a plain text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, (char kind, string text)> data;

        /// <summary>The file; default: env PLAYERPREFS_FILE, else PlayerPrefs.txt in the current directory.
        /// Setting it drops what is in memory; the new file is read on the next access.</summary>
        public static string FilePath
        {
            get => filePath ??= Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string env && env != ""
                ? env : Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");
            set { filePath = value; data = null; }
        }

        static Dictionary<string, (char kind, string text)> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, (char, string)>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3 && parts[0].Length == 1) data[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
                    }
                return data;
            }
        }

        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        public static void SetInt(string key, int value) => Data[key] = ('i', value.ToString(inv));
        public static void SetFloat(string key, float value) => Data[key] = ('f', value.ToString("R", inv));
        public static void SetString(string key, string value) => Data[key] = ('s', value ?? "");

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && v.kind == 'i' ? int.Parse(v.text, inv) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Data.TryGetValue(key, out var v) && v.kind == 'f' ? float.Parse(v.text, inv) : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var v) && v.kind == 's' ? v.text : defaultValue;

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in Data)
                sb.Append(pair.Value.kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value.text)).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
