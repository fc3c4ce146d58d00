// Stand-in for the Unity engine's services that the scripts call: Time, Input, Camera, Physics2D
// and colliders, PlayerPrefs (kept in a file in the working folder), Resources, Debug,
// Application, Screen, GUI, renderers, sprites, audio. Plain: no rendering, no physics beyond the
// point test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds of the last frame.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Space, Return }
    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;
        static readonly List<Touch> touches = new List<Touch>();

        internal static void Press() { mouseDown = true; touches.Add(new Touch { phase = TouchPhase.Began }); }
        internal static void EndFrame() { mouseDown = false; touches.Clear(); keysDown.Clear(); }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>The finger is the left button (0).</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>An orthographic camera: screen pixels map to world units plainly around its position.</summary>
    public class Camera : Behaviour
    {
        const float OrthographicSize = 6f;
        public static Camera main => GameObject.Find("Main Camera")?.GetComponent<Camera>();
        static float UnitsPerPixel => 2f * OrthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel,
            transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel, transform.position.z + p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            Screen.width / 2f + (p.x - transform.position.x) / UnitsPerPixel,
            Screen.height / 2f + (p.y - transform.position.y) / UnitsPerPixel, p.z - transform.position.z);
    }

    public class Collider : Component { }

    public class Collider2D : Behaviour
    {
        internal virtual bool Holds(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override bool Holds(Vector2 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2f && Math.Abs(p.y - c.y) <= size.y / 2f;
        }
    }

    public static class Physics2D
    {
        /// <summary>The active 2D colliders that hold the point, in scene order.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point) =>
            Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>())
                .Where(c => c.enabled && c.Holds(point)).ToArray();
    }

    /// <summary>Saved settings, kept in PlayerPrefs.json in the working folder so they outlive a restart.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, string[]> values = Read();

        static Dictionary<string, string[]> Read() => File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FileName))
            : new Dictionary<string, string[]>();
        internal static void Reload() => values = Read();
        static void Save() => File.WriteAllText(FileName, JsonSerializer.Serialize(values));
        static void Set(string key, string type, string value) { values[key] = new[] { type, value }; Save(); }
        static string Get(string key, string type) => values.TryGetValue(key, out var v) && v[0] == type ? v[1] : null;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, "int", value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "int") is string v ? int.Parse(v) : defaultValue;
        public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R"));
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "float") is string v ? float.Parse(v) : defaultValue;
        public static void SetString(string key, string value) => Set(key, "string", value);
        public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>What the host registered under the path, else the text file of that name under Resources/ beside the program.</summary>
        public static Object Load(string path)
        {
            var found = Engine.LoadResource(path);
            if (found != null) return found;
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
    }

    public enum EventType { Repaint }
    public class Event
    {
        public EventType type;
        public static Event current { get; } = new Event();
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUI
    {
        /// <summary>The tint of what is drawn next.</summary>
        public static Color color = Color.white;
        /// <summary>Nothing is rendered: the texture and tint drawn last are kept.</summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            LastDrawn = (image, color);
        }
        public static (Texture texture, Color color) LastDrawn { get; private set; }
    }

    /// <summary>Blank placeholder art: only a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material shared, own;
        /// <summary>Reading it makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get => own ??= new Material { name = shared?.name, color = shared?.color ?? Color.white };
            set { shared = value; own = null; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum FontStyle { Normal, Bold }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing; remembers whether it was told to play its clip.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Ends the current scene and builds the registered one, at the end of the running frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public FontStyle fontStyle;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }
    public enum VideoRenderMode { CameraFarPlane }

    /// <summary>Plays nothing; keeps its clip and whether it was told to play.</summary>
    public class VideoPlayer : Behaviour
    {
        public bool playOnAwake = true;
        public VideoRenderMode renderMode;
        public VideoClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

// These two namespaces hold nothing that the scripts call; they exist so that their usings resolve.
namespace UnityEngine.Rendering { public static class NamespaceMarker { } }
namespace UnityEngine.U2D { public static class NamespaceMarker { } }
