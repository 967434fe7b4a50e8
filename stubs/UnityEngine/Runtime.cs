// Stand-in for Unity's runtime services and assets: Time, Debug, Application, Screen, Input, Camera, Canvas,
// CanvasGroup, Animator, AudioSource, the asset types (Sprite, Texture2D, AudioClip, Material, TextAsset) as blank
// placeholders, Resources (TextAssets from src/Resources/, prefabs from the host's list), PlayerPrefs kept in a
// file, JsonUtility, and AndroidJavaClass reaching the stand-in class of the Java class it names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = 0; timeScale = 1f; }
    }

    public interface ILogger { bool logEnabled { get; set; } }
    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static readonly ILogger unityLogger = new Logger();
        /// <summary>Where log lines go (standard output unless the host says otherwise).</summary>
        public static Action<string> Output = Console.WriteLine;
        static void Write(string kind, object message) { if (unityLogger.logEnabled) Output(kind + (message ?? "Null")); }
        public static void Log(object message) { Write("", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }
        /// <summary>Exceptions print even while logging is off, as they stop the code that threw.</summary>
        public static void LogException(Exception e) { Output("Exception: " + e); }
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>Settable by the host; by default a folder under the system's temporary path.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "eggs-game-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Settable here, unlike Unity's read-only property; a new path drops the cached
            // PlayerPrefs so they are read again from that folder's file.
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        public static int targetFrameRate = -1;
        public static string version = "1.0.0";
        /// <summary>
        /// Unlike Unity, which closes the player, this only sets a flag for the host to read.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen
    {
        /// <summary>
        /// Fixed sizes the host may change, unlike Unity's read-only Screen.width and height, which
        /// report the real display.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static int touchCount;
        /// <summary>Presses a key for the next frame (the host's "back").</summary>
        public static void PressKey(KeyCode key) { down.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void EndFrame() { down.Clear(); }
        internal static void Reset() { down.Clear(); touchCount = 0; }
    }

    public partial class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                // Where no object is tagged MainCamera, this stub makes one, unlike Unity, which
                // returns null.
                if (go == null) { go = new GameObject("Main Camera") { tag = "MainCamera" }; }
                return go.GetComponent<Camera>();
            }
        }
    }
    public partial class Canvas : Behaviour { }
    public partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    /// <summary>Animations don't play here: the animator remembers the state it was told to play.</summary>
    public partial class Animator : Behaviour
    {
        public float speed = 1f;
        public string currentState;
        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        /// <summary>
        /// Unlike Unity, where a trigger sets an animator parameter, the trigger's name is stored
        /// as the current state.
        /// </summary>
        public void SetTrigger(string name) { currentState = name; }
        public void Update(float deltaTime) { }
    }

    /// <summary>No sound is made: a source records what it plays.</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public static readonly List<string> Played = new List<string>();
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false once the clip has
        /// finished.
        /// </summary>
        public void Play() { isPlaying = true; if (clip != null) Played.Add(clip.name); }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Blank placeholder art and sound.</summary>
    public partial class AudioClip : Object { public float length = 1f; }
    /// <summary>Keeps the shader values the code sets.</summary>
    public partial class Material : Object
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
    }
    /// <summary>No physics runs here: a body records the forces it was given.</summary>
    public partial class Rigidbody : Component
    {
        public Vector3 force;
        public void AddForce(Vector3 f) { force += f; }
    }
    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
    public partial class Texture : Object
    {
        public virtual int width { get; set; } = 720;
        public virtual int height { get; set; } = 1280;
    }
    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4, RGB24 = 3 }

    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        public static implicit operator Color32(Color c)
        {
            return new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
        }
        static byte B(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }
    }

    /// <summary>Pixels in memory, row 0 at the bottom as in Unity; a blank texture is white. JPG and PNG
    /// through StbImageWriteSharp, decoding through StbImageSharp.</summary>
    public partial class Texture2D : Texture
    {
        Color32[] pixels;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        Color32[] Pixels
        {
            get
            {
                if (pixels == null || pixels.Length != width * height)
                {
                    pixels = new Color32[width * height];
                    for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
                }
                return pixels;
            }
        }
        public Color GetPixel(int x, int y) { return Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public Color GetPixelBilinear(float u, float v)
        {
            // Takes the single pixel at or below the point with no blending, unlike Unity, which
            // interpolates between the four neighbouring pixels.
            return GetPixel(Mathf.FloorToInt(u * width), Mathf.FloorToInt(v * height));
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = c; }
        public Color32[] GetPixels32() { return (Color32[])Pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length)); }
        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void SetPixels(Color[] colors) { SetPixels32(colors.Select(c => (Color32)c).ToArray()); }
        public void Apply() { }

        byte[] TopDownRgba()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = Pixels[(height - 1 - y) * width + x];
                    int o = (y * width + x) * 4;
                    data[o] = c.r; data[o + 1] = c.g; data[o + 2] = c.b; data[o + 3] = c.a;
                }
            return data;
        }
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }
        public byte[] EncodeToJPG(int quality)
        {
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
                return ms.ToArray();
            }
        }
        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                width = img.Width; height = img.Height;
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                    {
                        int o = ((height - 1 - y) * width + x) * 4;
                        pixels[y * width + x] = new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], img.Data[o + 3]);
                    }
                return true;
            }
            catch (Exception) { return false; }
        }
    }

    public partial class Sprite : Object
    {
        Texture2D _texture;
        Rect? _rect;
        public Texture2D texture { get { return _texture ?? (_texture = new Texture2D { name = name }); } }
        public Rect rect { get { return _rect ?? new Rect(0, 0, texture.width, texture.height); } }
        public Vector2 pivot;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { _texture = texture, _rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public partial class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
    }

    public partial class AssetBundle : Object
    {
    }

    public static class Resources
    {
        /// <summary>Where TextAssets are read from: src/Resources, copied beside the program when it builds.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (Engine.Prefabs.TryGetValue(path, out var prefab)) return prefab;
                if (type == typeof(GameObject)) return null;
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.GetDirectoryName(Path.Combine(Root, path));
                string file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                return null;
            }
            // Unlike Unity, which gives null when no asset is at the path, any other concrete
            // asset type comes back as a new blank instance named after the path's last part.
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }
        /// <summary>
        /// Always empty here; Unity returns every asset of the type found under that folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
    }

    /// <summary>A real key-value store kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length < 3) continue;
                        string key = Uri.UnescapeDataString(parts[0]), raw = Uri.UnescapeDataString(parts[2]);
                        values[key] = parts[1] == "i" ? int.Parse(raw) : parts[1] == "f" ? float.Parse(raw, System.Globalization.CultureInfo.InvariantCulture) : (object)raw;
                    }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" +
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
                Uri.EscapeDataString(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture))));
        }
        /// <summary>
        /// Writes the file on every change, where Unity keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }

    /// <summary>Calls a static method of the stand-in class named after the Java class (its full name in C#).</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly Type type;
        /// <summary>
        /// The arguments are ignored and no instance is made, so only the class's static members
        /// can be reached, unlike Unity, which constructs the Java object.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
        object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            var m = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return m.Invoke(null, args);
        }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)type.GetField(fieldName).GetValue(null); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
