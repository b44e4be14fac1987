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
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 and settable here, while Unity's Screen.height is read-only and reports
        /// the real screen.
        /// </summary>
        public static int height { get; set; } = 1920;
    }


    public static class Application
    {
        /// <summary>
        /// Settable and placed under the system temp folder, while Unity's is read-only and set per
        /// platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistentData");
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, while Unity keeps
        /// PlayerPrefs between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void DeleteAll() => values.Clear();
    }

    public class AsyncOperation : YieldInstruction { }

    public static class Resources
    {
        /// <summary>
        /// Unloads nothing and just returns a new operation, unlike Unity, which frees unused
        /// assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    // ---- Input ----
    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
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

        /// <summary>
        /// extrude and meshType are ignored here, while Unity uses them to build the sprite mesh.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0,
            SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border };
    }

    public class Shader : Object { }
    public class Mesh : Object { }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Camera : Behaviour { }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept, and length, channels, frequency and stream are ignored, unlike
        /// Unity, whose clip reports them.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        /// <summary>
        /// Plays nothing, unlike Unity.
        /// </summary>
        public void Play() { }
    }

    // ---- WWW: a real HTTP request run in the background ----
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;

        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get; private set; } = "";
        public string error { get; private set; }
        public override bool keepWaiting => !done;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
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
    }

    // ---- Android: does not run Java; calls are recorded for the host ----
    public class AndroidJavaObject
    {
        public readonly string className;
        // Host-readable record of the calls made on this object, as "method(arg1,arg2)".
        public readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) => Record(methodName, args);
        /// <summary>
        /// Returns default after recording the call, while Unity returns the Java method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return default; }
        void Record(string methodName, object[] args) =>
            calls.Add(methodName + "(" + string.Join(",", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        internal static readonly Dictionary<(string, string), AndroidJavaObject> statics = new Dictionary<(string, string), AndroidJavaObject>();

        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>
        /// Gives default unless T is AndroidJavaObject, and then a recording object cached per
        /// class and field, while Unity reads the real Java static field.
        /// </summary>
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
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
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
