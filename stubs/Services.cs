// Stand-in for the Unity engine: time, input, screen and camera, files, prefs, sprites, audio,
// particles and colliders, as plain working classes with only the members the game's scripts use.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        /// <summary>The maximum is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in memory for the run of the program.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static int GetInt(string key) { int value; ints.TryGetValue(key, out value); return value; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// <summary>Reads the local file that the url names, at once.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            try
            {
                bytes = File.ReadAllBytes(url);
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }
        public bool isDone { get { return bytes != null; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public void Dispose() { }
    }

    public class WaitForFixedUpdate { }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>The one camera: orthographic, size 5, at the origin.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();
        float size = 5;
        float HalfWidth { get { return size * Screen.width / Screen.height; } }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return new Vector3((v.x * 2 - 1) * HalfWidth, (v.y * 2 - 1) * size, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            return new Vector3((w.x / HalfWidth + 1) / 2 * Screen.width, (w.y / size + 1) / 2 * Screen.height, w.z);
        }
    }

    /// <summary>The host sets where the mouse is and which buttons are held.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly bool[] mouseButtons = new bool[3];
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }
    }

    public static class GUI
    {
        /// <summary>The boxes that the last OnGUI pass drew.</summary>
        public static readonly List<KeyValuePair<Rect, string>> boxes = new List<KeyValuePair<Rect, string>>();
        public static void Box(Rect position, string text) { boxes.Add(new KeyValuePair<Rect, string>(position, text)); }
    }

    public static class RectTransformUtility
    {
        /// <summary>A null camera takes the screen point as it is (an overlay canvas).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = world - rect.position;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.png beside the program; the sprite's rect is the PNG's own size.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            byte[] png = File.ReadAllBytes(file);
            int width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20));
            return new Sprite { name = Path.GetFileName(path), rect = new Rect(0, 0, width, height) };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>Every clip that this source played, in order.</summary>
        public List<AudioClip> played { get; } = new List<AudioClip>();
        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    /// <summary>Plays from the moment it is made for its duration of 5 seconds, unless it loops.</summary>
    public class ParticleSystem : Component
    {
        public bool loop;
        readonly float startTime = Engine.time;
        public bool isStopped { get { return !loop && Engine.time - startTime >= 5; } }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }
}
