// Stand-in for the engine (UnityEngine): PlayerPrefs kept in a file under persistentDataPath
// (set by the GAME_DATA_PATH environment variable), input for a frame, the log, Application,
// Screen, Resources read from src/Resources, WWW over HTTP with the named hosts pointed at this
// machine (GAME_HOST_MAP), textures and PNG bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Put(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        public static void SetInt(string key, int v) => Put(key, v);
        public static void SetFloat(string key, float v) => Put(key, v);
        public static void SetString(string key, string v) => Put(key, v);
        public static int GetInt(string key, int def = 0) =>
            Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : def;
        public static string GetString(string key, string def = "") =>
            Values.TryGetValue(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public enum KeyCode { Escape }
    public struct Touch { public Vector2 position; }

    public static class Input
    {
        static readonly Queue<Action> next = new Queue<Action>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseDown, mouseHeld, mouseUp;
        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        /// <summary>A press of the screen: down on the next frame, up on the one after.</summary>
        public static void Tap()
        {
            next.Enqueue(() => { mouseDown = mouseHeld = true; });
            next.Enqueue(() => { mouseHeld = false; mouseUp = true; });
        }
        /// <summary>A key pressed on the next frame and released on the one after.</summary>
        public static void Key(KeyCode k)
        {
            next.Enqueue(() => { down.Add(k); held.Add(k); });
            next.Enqueue(() => { held.Remove(k); up.Add(k); });
        }
        internal static void BeginFrame() { if (next.Count > 0) next.Dequeue()(); }
        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown = mouseUp = false; }

        /// <summary>
        /// Only button 0 is ever reported here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        /// <summary>
        /// The touch is made up from the simulated press and counted from its down frame through
        /// its up frame, while Unity reports real touches.
        /// </summary>
        public static int touchCount => mouseHeld || mouseUp ? 1 : 0;
        public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { new Touch { position = mousePosition } };
    }

    public static class Debug
    {
        public static void Log(object m) => Console.WriteLine("[log] " + m);
        public static void LogError(object m)
        {
            Engine.Errors.Add(m?.ToString());
            Console.WriteLine("[error] " + m);
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unity gives a fixed path for each platform; here the path comes from
                // GAME_DATA_PATH or a data folder under the working directory, and the folder is
                // created on every read.
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string version => Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0";
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static int targetFrameRate { get; set; } = -1;   // the platform default
        public static readonly List<string> OpenedURLs = new List<string>();
        /// <summary>
        /// Unlike Unity, the URL is only recorded and printed, and Quit only sets a flag, so
        /// nothing is opened or closed.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); Console.WriteLine("[open url] " + url); }
        public static void Quit() { Engine.QuitRequested = true; Console.WriteLine("[quit]"); }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        static IEnumerable<string> Matches(string path)
        {
            string full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return new string[0];
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name);
        }
        static Object LoadFile(string file, Type t)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool image = ext == ".png" || ext == ".jpg";
            string name = Path.GetFileNameWithoutExtension(file);
            // A .jpg also goes through LoadImage, which here reads only PNG, so the texture stays
            // 2 by 2, while Unity's LoadImage decodes JPG as well.
            if (image && (t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(Object)))
            { var tex = new Texture2D(2, 2) { name = name }; tex.LoadImage(File.ReadAllBytes(file)); return tex; }
            if (image && t == typeof(Sprite))
            { var tex = new Texture2D(2, 2) { name = name }; tex.LoadImage(File.ReadAllBytes(file)); return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)); }
            if (!image && (t == typeof(TextAsset) || t == typeof(Object)))
            { byte[] b = File.ReadAllBytes(file); return new TextAsset { name = name, text = Encoding.UTF8.GetString(b) }; }
            return null;
        }
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type t) => Matches(path).Select(f => LoadFile(f, t)).FirstOrDefault(o => o != null);
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(f => LoadFile(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }
    }

    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error { get; }
        public byte[] bytes { get; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public ThreadPriority threadPriority { get; set; }

        /// <summary>Fetches at once. Hosts named in GAME_HOST_MAP ("host=127.0.0.1:port,...") go to this machine; others are not reached.</summary>
        public WWW(string url)
        {
            try
            {
                // Unity's WWW downloads in the background. Here the request blocks and ends before
                // the constructor returns, and it is always sent over plain http to the mapped
                // address.
                var uri = new Uri(url);
                string map = Environment.GetEnvironmentVariable("GAME_HOST_MAP") ?? "";
                string target = map.Split(',').Select(p => p.Split('=')).Where(p => p.Length == 2 && p[0].Trim() == uri.Host).Select(p => p[1].Trim()).FirstOrDefault();
                if (target == null) { error = "Cannot resolve destination host"; return; }
                var res = http.GetAsync("http://" + target + uri.PathAndQuery).GetAwaiter().GetResult();
                bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); if (error == null) t.LoadImage(bytes); return t; }
        }
    }

    public enum ThreadPriority { Low }
    public enum TextureFormat { RGB24 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] png;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        /// <summary>Reads PNG bytes: the size comes from the IHDR chunk.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, no pixels are decoded: only the size is read from the header, and the
            // bytes are kept for EncodeToPNG to return.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            png = data;
            return true;
        }
        /// <summary>
        /// Nothing is read from the screen; the kept PNG is dropped, so EncodeToPNG then yields a
        /// white image.
        /// </summary>
        public void ReadPixels(Rect source, int x, int y) { png = null; }
        public void Apply() { }

        /// <summary>The loaded PNG, or a blank white PNG of the texture's size (the screen is not drawn).</summary>
        public byte[] EncodeToPNG()
        {
            if (png != null) return png;
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width * 3; x++) raw.WriteByte(255);
            }
            var z = new MemoryStream();
            raw.Position = 0;
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.CopyTo(zs);
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new MemoryStream();
            WriteInt(ihdr, width); WriteInt(ihdr, height); ihdr.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(o, "IHDR", ihdr.ToArray());
            Chunk(o, "IDAT", z.ToArray());
            Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }
        static void WriteInt(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
        static void Chunk(Stream o, string type, byte[] data)
        {
            WriteInt(o, data.Length);
            byte[] t = Encoding.ASCII.GetBytes(type);
            o.Write(t); o.Write(data);
            uint crc = 0xffffffff;
            foreach (byte b in t.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(o, (int)~crc);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Create ignores the rect and pivot, and the sprite always reports 100 pixels per unit,
        /// Unity's default.
        /// </summary>
        public float pixelsPerUnit => 100;
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, name = t?.name ?? "" };
        /// <summary>A blank placeholder sprite (missing art).</summary>
        public static Sprite Blank(string name) => new Sprite { texture = new Texture2D(4, 4) { name = name }, name = name };
    }
}
