// Stand-in for UnityEngine's assets: Resources.Load reads the output copy of src/Resources (as Unity's
// Resources folder, by path without extension), TextAsset, Texture / Texture2D, AudioClip, and
// PlayerPrefs (kept in a JSON file under Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        public TextAsset(byte[] bytes) { _bytes = bytes; }

        public byte[] bytes => _bytes;
        public string text
        {
            get
            {
                int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>The image as a PNG file: a blank (transparent) picture of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            using MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            WriteInt(header, 0, width); WriteInt(header, 4, height);
            header[8] = 8; header[9] = 6;
            WriteChunk(png, "IHDR", header);
            using MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) z.Write(row);
            }
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Only a PNG's width and height are read from its header, and no pixels are kept; Unity
        /// decodes the whole image and also accepts JPG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4]; WriteInt(len, 0, data.Length);
            s.Write(len);
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            crc ^= 0xFFFFFFFF;
            byte[] c = new byte[4]; WriteInt(c, 0, (int)crc);
            s.Write(c);
        }
    }

    /// <summary>A sound asset. Sound is not played on this machine; the clip knows its name.</summary>
    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        /// <summary>The Resources folder: the output copy of src/Resources.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The file that a Resources path (without extension, as Unity takes it) names, or null.</summary>
        public static string FindFile(string path)
        {
            string full = Path.Combine(root, path);
            if (File.Exists(full)) return full;
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) return f;
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            if (file == null) return null;
            Object asset;
            // The clip is made empty and no sound data is read from the file, unlike Unity, which
            // loads the audio.
            if (type == typeof(AudioClip)) asset = new AudioClip();
            else if (typeof(Texture).IsAssignableFrom(type)) { Texture2D t = new Texture2D(0, 0); t.LoadImage(File.ReadAllBytes(file)); asset = t; }
            else asset = new TextAsset(File.ReadAllBytes(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        /// <summary>
        /// This only runs a garbage collection and returns nothing, whereas Unity returns an
        /// AsyncOperation that unloads assets nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { GC.Collect(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (_prefs == null)
                {
                    _prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _prefs;
            }
        }

        internal static void Reload() { _prefs = null; }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") =>
            Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetString(string key, string value) { Prefs[key] = JsonSerializer.SerializeToElement(value); }

        public static void Save()
        {
            if (_prefs == null) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_prefs, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
