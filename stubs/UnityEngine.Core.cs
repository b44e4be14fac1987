// Stand-in for the Unity engine (UnityEngine namespace): plain C#, no rendering, physics or sound; the host (example, tests) runs frames.
// This file: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, ScriptableObject,
// coroutines and yield instructions, Time, and the host-only frame loop Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Nothing advances until the host calls Engine.Step, because objects, behaviours, coroutines
    /// and Invoke timers sit in Engine's static lists. Activation, Awake, OnEnable and OnDisable
    /// run synchronously inside SetActive, AddComponent, SetParent, Instantiate and Destroy.
    /// Equality imitates Unity's null check, so a destroyed object equals null and converts to
    /// false.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        int id = ++nextId;
        string _name = "";

        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => $"{name} ({GetType().FullName})";

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => id;

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);

        /// <summary>
        /// Copies are made field by field with MemberwiseClone, so private and non-serialized
        /// fields carry over. Arrays and List&lt;T&gt; fields are copied one level deep, and any
        /// other referenced class instance stays shared with the original. Unity copies serialized
        /// fields only, so in Unity non-serialized fields start from the new object's initial
        /// values.
        /// </summary>
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId; copy.destroyed = false; copy.name = original.name + "(Clone)";
                CopyContainers(copy, null);
                return copy;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var newObjects = new List<GameObject>();
            GameObject root = CloneTree(src, map, newObjects);
            foreach (var g in newObjects)
                foreach (var c in g.components) CopyContainers(c, map);
            root.name = src.name + "(Clone)";
            Transform rt = root.transform;
            rt._parent = null;
            rt.lp = src.transform.position; rt.lr = src.transform.rotation;
            foreach (var g in newObjects)
            {
                Engine.objects.Add(g);
                foreach (var c in g.components) if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            }
            if (parent != null)
            {
                if (worldStays) rt.SetParentRaw(parent, true);
                else { rt.lp = src.transform.localPosition; rt.lr = src.transform.localRotation; rt.SetParentRaw(parent, false); }
            }
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            if (root.activeInHierarchy) GameObject.NotifyActivation(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> list)
        {
            var go = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
            go._activeSelf = src._activeSelf;
            map[src] = go; list.Add(go);
            foreach (var c in src.components)
            {
                var cc = (Component)c.MemberwiseClone();
                cc.id = ++nextId; cc.destroyed = false; cc._gameObject = go;
                if (cc is Behaviour b) { b.awoken = b.live = b.started = false; }
                if (cc is Transform t) { t.children = new List<Transform>(); go._transform = t; }
                map[c] = cc; go.components.Add(cc);
            }
            foreach (var child in src.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map, list);
                cg.transform._parent = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        // Arrays and lists are copied; references into the cloned hierarchy are pointed at the copies.
        static void CopyContainers(object obj, Dictionary<Object, Object> map)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
                    object v = f.GetValue(obj);
                    if (v == null) continue;
                    if (v is Object o) { if (map != null && map.TryGetValue(o, out var n)) f.SetValue(obj, n); }
                    else if (v is Array arr)
                    {
                        var a2 = (Array)arr.Clone();
                        if (map != null)
                            for (int i = 0; i < a2.Length; i++)
                                if (a2.GetValue(i) is Object e && map.TryGetValue(e, out var n)) a2.SetValue(n, i);
                        f.SetValue(obj, a2);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var l2 = (IList)Activator.CreateInstance(v.GetType(), v);
                        if (map != null)
                            for (int i = 0; i < l2.Count; i++)
                                if (l2[i] is Object e && map.TryGetValue(e, out var n)) l2[i] = n;
                        f.SetValue(obj, l2);
                    }
                }
        }

        // ---- Destroy ----
        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here: OnDisable and OnDestroy run, and the object
            // reads as null before Destroy returns, whereas Unity delays destruction until after
            // the current frame's update loop. A plain Object such as a ScriptableObject is only
            // flagged here and gets no OnDisable or OnDestroy call, which Unity would make.
            if (IsNull(obj)) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) { b.Kill(); Engine.StopFor(b as MonoBehaviour, null); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroying) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b && b.live) { b.live = false; Engine.Call(b, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is Behaviour b && b.awoken) { b.awoken = false; Engine.Call(b, "OnDestroy"); }
            Transform p = go.transform._parent;
            if (p != null) { p.children.Remove(go.transform); go.transform._parent = null; }
            foreach (var g in all)
            {
                Engine.StopFor(null, g);
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
        }
        static void Collect(GameObject g, List<GameObject> all)
        {
            g.destroying = true; all.Add(g);
            foreach (var c in g.transform.children.ToArray()) Collect(c.gameObject, all);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject g) g.dontDestroy = true;
            else if (target is Component c) c.gameObject.dontDestroy = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var o in Found(type)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (var o in Found(typeof(T))) r.Add((T)o);
            return r.ToArray();
        }
        static IEnumerable<Object> Found(Type type)
        {
            foreach (var g in Engine.objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToArray())
                    if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) yield return c;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true, dontDestroy, destroying;

        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity throws when a tag is set
        /// that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        internal GameObject(bool bare) { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            this.components.Add(_transform);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => _transform;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = _transform; t != null; t = t._parent) if (!t._gameObject._activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this returns silently, whereas Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (_activeSelf == value || destroyed) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy) NotifyActivation(this);
        }

        internal static void NotifyActivation(GameObject g)
        {
            bool act = g.activeInHierarchy;
            foreach (var c in g.components.ToArray()) if (c is Behaviour b) b.Refresh();
            if (!act) Engine.StopFor(null, g);
            foreach (var ch in g._transform.children.ToArray())
                if (ch._gameObject._activeSelf) NotifyActivation(ch._gameObject);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            if (type == typeof(RectTransform)) { MakeRect(); return _transform; }
            if (typeof(UI.Graphic).IsAssignableFrom(type) || typeof(CanvasGroup).IsAssignableFrom(type) || typeof(UI.ScrollRect).IsAssignableFrom(type)) MakeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            if (c is Behaviour b && activeInHierarchy) b.Refresh();
            return c;
        }

        internal void MakeRect()
        {
            if (_transform is RectTransform) return;
            Transform old = _transform;
            var r = new RectTransform { _gameObject = this, lp = old.lp, lr = old.lr, ls = old.ls, _parent = old._parent, children = old.children };
            foreach (var ch in r.children) ch._parent = r;
            if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = r;
            components[components.IndexOf(old)] = r;
            _transform = r;
            old.destroyed = true;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() { var r = new List<T>(); foreach (var c in components) if (c is T t) r.Add(t); return r.ToArray(); }

        public void SendMessage(string methodName, object value = null)
        {
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) any |= Engine.Send(mb, methodName, value);
            if (!any) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // This matches the whole name only, whereas Unity treats a name containing '/' as a
            // path through the hierarchy.
            foreach (var g in Engine.objects.ToArray()) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, whereas Unity throws;
            // FindGameObjectsWithTag below behaves the same way.
            foreach (var g in Engine.objects.ToArray()) if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var r = new List<GameObject>();
            foreach (var g in Engine.objects.ToArray()) if (g.tag == tag && g.activeInHierarchy) r.Add(g);
            return r.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;
        public override string name { get => _gameObject?.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => _gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (_gameObject != null && !destroyed) Refresh(); }
        }
        public bool isActiveAndEnabled => live;

        // Runs Awake (once, when first active in hierarchy) and OnEnable/OnDisable when the live state changes.
        internal void Refresh()
        {
            if (destroyed) return;
            if (!awoken && _gameObject.activeInHierarchy)
            {
                awoken = true;
                Engine.Call(this, "Awake");
                if (destroyed) return;
            }
            bool want = awoken && _enabled && _gameObject.activeInHierarchy;
            if (want == live) return;
            live = want;
            Engine.Call(this, want ? "OnEnable" : "OnDisable");
        }

        internal void Kill()
        {
            if (live) { live = false; Engine.Call(this, "OnDisable"); }
            if (awoken) { awoken = false; Engine.Call(this, "OnDestroy"); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Tick();
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called."); return; }
            Engine.timers.Add(new Engine.Timer { owner = this, remaining = time, frame = Time.frameCount, action = () => Engine.Invoke(m, this, null) });
        }
    }

    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            for (Transform t = this; t != null; t = t._parent) p = t.lr * Vector3.Scale(t.ls, p) + t.lp;
            return p;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(ls.x != 0 ? p.x / ls.x : 0, ls.y != 0 ? p.y / ls.y : 0, ls.z != 0 ? p.z / ls.z : 0);
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t._parent) if (t == p) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or its children."); return; }
            bool before = _gameObject.activeInHierarchy;
            SetParentRaw(p, worldPositionStays);
            if (before != _gameObject.activeInHierarchy) GameObject.NotifyActivation(_gameObject);
        }

        internal void SetParentRaw(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = wp; rotation = wr;
            if (p != null)
            {
                Vector3 ps = p.lossyScale;
                ls = new Vector3(ps.x != 0 ? ws.x / ps.x : 0, ps.y != 0 ? ws.y / ps.y : 0, ps.z != 0 ? ws.z / ps.z : 0);
            }
            else ls = ws;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Here anchoredPosition is simply the x and y of localPosition, with no anchors, pivot or
        /// parent rect, whereas Unity measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => lp; set => lp = new Vector3(value.x, value.y, lp.z); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// No Awake or OnEnable runs on the new instance here, whereas Unity calls both when a
        /// ScriptableObject is created.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = ""; return o; }
    }

    // ---- Coroutines ----
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int waitFrame = -1;
        double waitTime = -1;
        Coroutine waitFor;
        List<Coroutine> waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Tick()
        {
            if (done) return;
            if (waitFrame >= Time.frameCount || Time.timeD < waitTime || (waitFor != null && !waitFor.done)) return;
            waitFrame = -1; waitTime = -1; waitFor = null;
            while (!done)
            {
                if (stack.Count == 0) { Finish(); return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds w) { waitTime = Time.timeD + w.seconds; return; }
                if (y is Coroutine c) { if (c.done) continue; waitFor = c; (c.waiters ??= new List<Coroutine>()).Add(this); return; }
                if (y is IEnumerator e2) { stack.Push(e2); continue; }
                waitFrame = Time.frameCount;
                return;
            }
        }

        // A coroutine waiting on this one resumes in the same frame.
        void Finish()
        {
            done = true;
            if (waiters == null) return;
            foreach (var w in waiters) if (!w.owner.destroyed && w.owner.gameObject.activeInHierarchy) w.Tick();
            waiters = null;
        }
    }

    public static class Time
    {
        internal static double timeD;
        public static float time => (float)timeD;
        /// <summary>
        /// Engine.Step sets this from the host's step times timeScale with no cap, whereas Unity
        /// limits deltaTime to Time.maximumDeltaTime.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    // Host-only API (not Unity's): the host drives frames with Step/Run and clears everything with Reset.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static bool inFrame;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Timer { public MonoBehaviour owner; public float remaining; public int frame; public bool done; public Action action; }

        public static void Step(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.unscaledDeltaTime = deltaTime;
                Time.deltaTime = deltaTime * Time.timeScale;
                Time.timeD += Time.deltaTime;
                Time.frameCount++;

                behaviours.RemoveAll(b => b.destroyed);
                MonoBehaviour[] snap = behaviours.ToArray();
                foreach (var b in snap)
                    if (b.live && !b.started)
                    {
                        b.started = true;
                        if (Call(b, "Start") is IEnumerator e && b.gameObject.activeInHierarchy) b.StartCoroutine(e);
                    }
                foreach (var b in snap) if (b.live && b.started) Call(b, "Update");

                foreach (var t in timers.ToArray())
                {
                    if (t.done) continue;
                    if (t.owner.destroyed) { t.done = true; continue; }
                    if (t.frame == Time.frameCount || !t.owner.gameObject.activeInHierarchy) continue;
                    t.remaining -= Time.deltaTime;
                    if (t.remaining > 1e-6f) continue;
                    t.done = true;
                    t.action();
                }
                timers.RemoveAll(t => t.done);

                foreach (var c in coroutines.ToArray())
                {
                    if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                    c.Tick();
                }
                coroutines.RemoveAll(c => c.done);

                foreach (var b in snap) if (b.live && b.started) Call(b, "LateUpdate");
                // OnGUI runs once per live behaviour each frame, with no GUI event, whereas Unity
                // calls OnGUI several times per frame, at least once for layout and once for
                // repaint.
                foreach (var b in snap) if (b.live && b.started) Call(b, "OnGUI");
            }
            finally
            {
                inFrame = false;
                Input.touchList = new Touch[0];
            }
            SceneManagement.SceneManager.ProcessPending();
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            double elapsed = 0;
            while (elapsed < seconds - 1e-6) { Step(deltaTime); elapsed += deltaTime; }
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform._parent == null) Object.Destroy(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear();
            inFrame = false;
            SceneManagement.SceneManager.ResetState();
            Time.timeD = 0; Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0; Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            Input.touchList = new Touch[0];
            Screen.height = 1920;
            AndroidJavaClass.statics.Clear();
            EventSystems.EventSystem.current = null;
        }

        internal static void StopFor(MonoBehaviour b, GameObject g)
        {
            foreach (var c in coroutines) if (c.owner == (object)b || (g != null && c.owner._gameObject == (object)g)) c.done = true;
            if (b != null) foreach (var t in timers) if (t.owner == (object)b) t.done = true;
        }

        internal static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            if (methods.TryGetValue((type, name, maxParams), out var m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(Behaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= maxParams) { m = mi; if (mi.GetParameters().Length == 0) break; }
            return methods[(type, name, maxParams)] = m;
        }

        internal static object Call(Behaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0);
            return m == null ? null : Invoke(m, b, null);
        }

        internal static bool Send(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 1);
            if (m == null) return false;
            Invoke(m, b, m.GetParameters().Length == 0 ? null : new[] { value });
            return true;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
    }
}
