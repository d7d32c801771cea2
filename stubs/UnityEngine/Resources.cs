// Part of the plain stand-in of the Unity engine: assets (prefabs from the player, files under Resources/) and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text
        {
            get
            {
                int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, bom, data.Length - bom);
            }
        }
        public override string ToString() => text;
    }

    /// <summary>A blank sprite (no pixels); the constructor is not Unity's.</summary>
    public sealed class Sprite : Object { public Sprite(string name = "") { this.name = name; } }

    /// <summary>A blank clip (no samples) with a length; the constructor is not Unity's.</summary>
    public sealed class AudioClip : Object
    {
        public AudioClip(string name = "", float length = 1f) { this.name = name; this.length = length; }
        public float length { get; set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml" };
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".gif", ".bmp", ".tif", ".tiff" };
        static readonly string[] audioExt = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        /// <summary>Not Unity's: registers the prefab at a Resources path, built once (outside the scenes) on first load.</summary>
        public static void AddPrefab(string path, Func<GameObject> build) { builders[path] = build; loaded.Remove("prefab:" + path); }

        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>A registered prefab (or its component of the type), else a file Resources/path.* as an asset of the type, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            if (builders.TryGetValue(path, out var build))
            {
                if (!loaded.TryGetValue("prefab:" + path, out var p)) loaded["prefab:" + path] = p = Engine.BuildAsset(build);
                var go = (GameObject)p;
                return type.IsInstanceOfType(go) ? go : typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var stem = Path.GetFileName(path);
            foreach (var file in Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta")).OrderBy(f => f))
            {
                var ext = Path.GetExtension(file).ToLowerInvariant();
                // When Sprite or AudioClip is asked for, any file with the stem becomes a blank
                // asset of that type whatever its extension, so a .txt file loads as a Sprite;
                // Unity returns null when the asset at the path is not of the requested type.
                string kind = type == typeof(Sprite) ? "sprite" : type == typeof(AudioClip) ? "audio"
                    : textExt.Contains(ext) ? "text" : imageExt.Contains(ext) ? "sprite" : audioExt.Contains(ext) ? "audio" : null;
                if (kind == null) continue;
                if (!loaded.TryGetValue(kind + ":" + file, out var asset))
                    loaded[kind + ":" + file] = asset = kind == "text" ? new TextAsset(File.ReadAllBytes(file)) { name = stem }
                        : kind == "sprite" ? new Sprite(stem) : (Object)new AudioClip(stem);
                if (type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        /// <summary>
        /// Unloads nothing: the operation is already finished when returned and every cached asset
        /// stays in loaded, while Unity unloads assets no longer referenced and completes the
        /// operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }

    /// <summary>Kept in PlayerPrefs.txt under Application.persistentDataPath: loaded on first use, written on Save.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string key = Unescape(parts[1]), value = Unescape(parts[2]);
                        data[key] = parts[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                            : parts[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                    }
                return data;
            }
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

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() => Data.Clear();

        /// <summary>
        /// Unity also writes prefs by itself when the application quits; here nothing reaches the
        /// file except through this method, so values set without a Save are not kept.
        /// </summary>
        public static void Save()
        {
            var lines = Data.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Escape(kv.Key) + "\t"
                + Escape(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
        }
    }
}
