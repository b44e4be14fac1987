// Stand-in for the Unity engine (UnityEngine namespace): plain C#, no rendering, physics or sound; the host (example, tests) runs frames.
// This file: Debug, Screen, Application, PlayerPrefs, Resources, Input, rendering/physics/audio types as plain data, WWW (real HTTP),
// AndroidJavaClass/Object (records calls), attributes, and the SceneManagement, Events and Purchasing namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }


    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistentData");
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
        public float progress => 1f;
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    // ---- Input ----
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => (Touch[])touchList.Clone();
        // Host-only: the touches seen during the next frame (cleared at the end of it).
        public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }
    }

    // ---- Rendering, physics and audio as plain data ----
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum SpriteMeshType { FullRect, Tight }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 textureRectOffset => Vector2.zero;
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }
        public Vector2 pivot { get; private set; }
        public Bounds bounds => new Bounds(
            new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
            SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border };
    }

    public class Shader : Object { }
    public class Mesh : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        double endTime, oneShotEnd = -1;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying => (playing && (loop || Time.realT < endTime)) || Time.realT < oneShotEnd;

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            endTime = Time.realT + clip.length;
        }
        public void Stop() { playing = false; oneShotEnd = -1; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            oneShotEnd = Math.Max(oneShotEnd, Time.realT + clip.length);
        }
    }

    // ---- WWW: a real HTTP request run in the background ----
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;

        public string url { get; }
        public bool isDone => done;
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public override bool keepWaiting => !done;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                {
                    if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        req.Content ??= new ByteArrayContent(new byte[0]);
                        req.Content.Headers.Remove(h.Key);
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            Task.Run(async () =>
            {
                try
                {
                    using var resp = await client.SendAsync(req);
                    bytes = await resp.Content.ReadAsByteArrayAsync();
                    text = System.Text.Encoding.UTF8.GetString(bytes);
                    if (!resp.IsSuccessStatusCode) error = $"{(int)resp.StatusCode} {resp.ReasonPhrase}";
                }
                catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
                finally { req.Dispose(); done = true; }
            });
        }

        public void Dispose() { }
    }

    // ---- Android: does not run Java; calls are recorded for the host ----
    public class AndroidJavaObject : IDisposable
    {
        public readonly string className;
        // Host-readable record of the calls made on this object, as "method(arg1,arg2)".
        public readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return default; }
        void Record(string methodName, object[] args) =>
            calls.Add(methodName + "(" + string.Join(",", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")");
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal static readonly Dictionary<(string, string), AndroidJavaObject> statics = new Dictionary<(string, string), AndroidJavaObject>();

        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) != typeof(AndroidJavaObject)) return default;
            if (!statics.TryGetValue((className, fieldName), out var o))
                statics[(className, fieldName)] = o = new AndroidJavaObject(className + "." + fieldName);
            return (T)(object)o;
        }
    }

    // ---- Attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
        public override string ToString() => name;
    }

    public static class SceneManager
    {
        static string active = "", pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        // Inside a frame the load happens at the end of that frame; outside a frame at once.
        public static void LoadScene(string sceneName)
        {
            if (Engine.inFrame) pending = sceneName;
            else Load(sceneName);
        }

        internal static void ProcessPending()
        {
            if (pending == null) return;
            string n = pending; pending = null;
            Load(n);
        }

        static void Load(string sceneName)
        {
            foreach (var g in Engine.objects.ToArray())
            {
                if (g.destroyed || g.transform.parent != null) continue;
                if (!g.dontDestroy) Object.Destroy(g);
            }
            active = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void ResetState() { sceneLoaded = null; active = ""; pending = null; }
    }
}

namespace UnityEngine.Purchasing
{
    // Placeholder so that `using UnityEngine.Purchasing;` resolves; the game uses nothing from it.
    internal static class PurchasingPlaceholder { }
}
