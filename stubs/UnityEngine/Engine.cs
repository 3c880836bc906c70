// Stand-in for the engine (UnityEngine): the player loop. It runs frames at 60 a second: fixed
// steps (0.02 s) with the rigidbodies' motion and the contact messages, Start, Update, Invoke,
// coroutines, LateUpdate, end of frame, then destroys and scene loads. Messages are found by name
// on every component, private methods too. The host (example/, tests/) registers the scenes'
// builders, loads the first scene and calls Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this much unscaled time, whereas the real engine's frame time
        /// varies with the machine.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(float at, Action action)> delayed = new List<(float, Action)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly List<(Collider2D a, Collider2D b)> touching2D = new List<(Collider2D, Collider2D)>();
        static readonly List<(Collider a, Collider b)> touching3D = new List<(Collider, Collider)>();
        static string pendingScene;
        static int building;
        static float fixedClock;
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static string ActiveScene { get; private set; } = "";
        public static int ActiveSceneIndex => sceneOrder.IndexOf(ActiveScene);

        // ---------- scenes ----------
        public static void RegisterScene(string name, Action build)
        {
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
            sceneBuilders[name] = build;
        }
        internal static void RequestLoad(string name)
        {
            if (!sceneBuilders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = name;
        }
        internal static string SceneName(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;

        /// <summary>Loads a scene now: the objects of the old scene go, the builder makes the new one.</summary>
        public static void LoadNow(string name)
        {
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.keep && !go.asset && go.transform.parent == null) DestroyNow(go);
            touching2D.Clear(); touching3D.Clear();
            ActiveScene = name;
            Build(sceneBuilders[name]);
            SceneManager.FireLoaded(SceneManager.GetActiveScene());
        }

        /// <summary>Runs a builder: objects it makes wake (Awake, OnEnable) only when it is done, as a scene file's do.</summary>
        public static void Build(Action build)
        {
            building++;
            var before = new HashSet<GameObject>(objects);
            try { build(); }
            finally { building--; }
            if (building > 0) return;
            foreach (GameObject go in objects.ToArray())
                if (!before.Contains(go) && go.transform.parent == null && !go.asset && go.activeInHierarchy) Activate(go);
        }

        /// <summary>Marks an object as an asset (a prefab): it is in no scene, never runs and survives scene loads.</summary>
        public static T Asset<T>(T go) where T : GameObject { go.asset = true; return go; }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> AllObjects() => objects.Where(o => !o.destroyed && !o.asset && !InAsset(o)).ToArray();
        static bool InAsset(GameObject go) => go.transform.root.gameObject.asset;

        // ---------- lifecycle ----------
        internal static void Activate(GameObject go)
        {
            if (building > 0 || InAsset(go)) return;
            foreach (Component c in go.components.ToArray()) ActivateComponent(c);
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf && !t.gameObject.destroyed) Activate(t.gameObject);
        }
        internal static void ActivateComponent(Component c)
        {
            if (building > 0 || c.destroyed || InAsset(c.gameObject) || !c.gameObject.activeInHierarchy) return;
            if (c is Behaviour b)
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
            }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.awoken && b.enabled) Call(b, "OnDisable");
            coroutines.RemoveAll(co => co.owner != null && co.owner.gameObject == go);
        }

        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
            coroutines.RemoveAll(co => co.owner != null && co.owner.gameObject == go);
            invokes.RemoveAll(i => i.mb.gameObject == go);
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }
        /// <summary>Calls a message on a component if it has one; a thrown error is logged, as the engine does.</summary>
        public static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
                    arg = Convert.ChangeType(arg, ps[0].ParameterType);
                object r = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException); }
            return true;
        }
        internal static bool Send(GameObject go, string name, object arg)
        {
            bool got = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) got |= Call(c, name, arg);
            return got;
        }
        public static void LogException(Exception ex)
        {
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) => invokes.Add((mb, method, Time.time + time, rate));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        internal static void Delay(float t, Action a) => delayed.Add((Time.time + t, a));

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.waitFor)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.until;
                case Coroutine other: return !endOfFrame && other.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }
        static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0 && !co.done)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                    co.waitFor = y;
                    return;
                }
            }
            catch (Exception ex) { LogException(ex); }
            co.done = true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- the frame ----------
        static IEnumerable<MonoBehaviour> Running() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                        .Where(b => b.enabled && b.awoken && !b.destroyed).ToArray();

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (pendingScene != null) LoadNow(pendingScene);
            Time.Advance(FrameTime);
            while (Time.timeScale > 0 && fixedClock + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                fixedClock += Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (MonoBehaviour b in Running()) if (b.gameObject.activeInHierarchy && b.enabled) Call(b, "FixedUpdate");
                Physics2DStep();
                Time.inFixed = false;
            }
            if (Time.timeScale == 0) fixedClock = Time.time;
            Input.BeginFrame();
            foreach (MonoBehaviour b in Running())
                if (!b.started && b.gameObject.activeInHierarchy && b.enabled) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Running())
                if (b.started && b.gameObject.activeInHierarchy && b.enabled && !b.destroyed) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in Running())
                if (b.started && b.gameObject.activeInHierarchy && b.enabled) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
        }

        static void RunInvokes()
        {
            foreach (var d in delayed.Where(d => d.at <= Time.time).ToArray()) { delayed.Remove(d); d.action(); }
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (!inv.mb) continue;
                if (inv.rate >= 0) invokes.Add((inv.mb, inv.method, inv.at + Math.Max(inv.rate, 0.0001f), inv.rate));
                if (!Call(inv.mb, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        /// <summary>Runs frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n && !QuitRequested; i++) Step();
        }

        // ---------- physics ----------
        static void Physics2DStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject go in AllObjects().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Rigidbody2D rb in go.GetComponents<Rigidbody2D>()) rb.Integrate(dt);
                foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) rb.Integrate(dt);
            }
            // Only a 2D pair with a trigger gets a stay message, and OnCollisionStay2D,
            // OnTriggerStay and OnCollisionStay are never sent, whereas Unity sends them at each
            // physics step while the contact lasts.
            foreach (var (a, b) in touching2D.ToArray())
                if (a && b && a.isActiveAndEnabled && b.isActiveAndEnabled && (a.isTrigger || b.isTrigger))
                { Contact2D(a, b, "OnTriggerStay2D"); }
        }
        static IEnumerable<GameObject> Receivers(Component c)
        {
            yield return c.gameObject;
            Rigidbody2D rb = c.gameObject.GetComponentInParent<Rigidbody2D>();
            if (rb && rb.gameObject != c.gameObject) yield return rb.gameObject;
        }
        static void Contact2D(Collider2D a, Collider2D b, string trigger, string collision = null)
        {
            bool isTrigger = a.isTrigger || b.isTrigger;
            foreach (GameObject g in Receivers(a))
                Send(g, isTrigger ? trigger : collision, isTrigger ? (object)b : new Collision2D(b));
            foreach (GameObject g in Receivers(b))
                Send(g, isTrigger ? trigger : collision, isTrigger ? (object)a : new Collision2D(a));
        }

        /// <summary>Two colliders start touching (the host declares it: there is no collision detection).</summary>
        public static bool Touch(GameObject x, GameObject y, bool begin)
        {
            // Unity sends contact messages only when at least one of the two objects has a
            // rigidbody, but here any two colliders the host names get them.
            Collider2D a = x.GetComponent<Collider2D>(), b = y.GetComponent<Collider2D>();
            if (a && b)
            {
                if (begin && (!a.isActiveAndEnabled || !b.isActiveAndEnabled)) return true; // a disabled collider touches nothing
                if (begin && !touching2D.Contains((a, b))) { touching2D.Add((a, b)); Contact2D(a, b, "OnTriggerEnter2D", "OnCollisionEnter2D"); }
                if (!begin && touching2D.Remove((a, b))) Contact2D(a, b, "OnTriggerExit2D", "OnCollisionExit2D");
                return true;
            }
            Collider c = x.GetComponent<Collider>(), d = y.GetComponent<Collider>();
            if (!c || !d) return false;
            bool trig = c.isTrigger || d.isTrigger;
            // The 3D messages go only to the colliders' own objects, and the colliders' enabled
            // state is not checked; Unity also sends them to the object of an attached parent
            // rigidbody, and a disabled collider touches nothing.
            if (begin) touching3D.Add((c, d)); else touching3D.Remove((c, d));
            string msg = trig ? (begin ? "OnTriggerEnter" : "OnTriggerExit") : (begin ? "OnCollisionEnter" : "OnCollisionExit");
            Send(c.gameObject, msg, trig ? (object)d : new Collision());
            Send(d.gameObject, msg, trig ? (object)c : new Collision());
            return true;
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            building++;
            try { copy = CopyTree(src, map); }
            finally { building--; }
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) Remap(pair.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (building == 0 && copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            if (src.transform is RectTransform srt)
            {
                go.AddComponent(typeof(RectTransform));
                var rt = (RectTransform)go.transform;
                rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot; rt.sizeDelta = srt.sizeDelta;
            }
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go; map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n;
                if (c is MonoBehaviour)
                {
                    n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = go;
                    foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(n, f.GetValue(c));
                    ((Behaviour)n).enabled = ((Behaviour)c).enabled;
                }
                else n = c.CloneFor(go);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParentRaw(go.transform);
            }
            return go;
        }
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                list.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttribute<SerializeField>() != null));
            return fieldCache[t] = list.ToArray();
        }
        static void Remap(Object target, Dictionary<Object, Object> map)
        {
            var all = target is MonoBehaviour ? Fields(target.GetType())
                : target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.DeclaringType.Namespace?.StartsWith("UnityEngine") == true && typeof(Object).IsAssignableFrom(f.FieldType)).ToArray();
            if (target is UI.Button button) button.Remap(o => o != null && map.TryGetValue(o, out Object m) ? m : o);
            // Engine-object fields are pointed at their copies and arrays are cloned, but a list
            // of other elements or a field holding a serializable class stays shared with the
            // original, whereas Unity's Instantiate gives the copy its own.
            foreach (FieldInfo f in all)
            {
                object v = f.GetValue(target);
                if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(target, m);
                else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    var na = (Array)arr.Clone();
                    for (int i = 0; i < na.Length; i++)
                        if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
                    f.SetValue(target, na);
                }
                else if (v is Array arr2) f.SetValue(target, arr2.Clone());
                else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                    f.SetValue(target, nl);
                }
            }
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta * timeScale;
        public static float unscaledDeltaTime => frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Inside a fixed step this still reads the frame's time, whereas Unity then returns the
        /// fixed step's time.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static bool inFixed;
        static float frameDelta;
        internal static void Advance(float dt)
        {
            frameDelta = dt; frameCount++;
            time += dt * timeScale; unscaledTime += dt;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void FireLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene, buildIndex = Engine.ActiveSceneIndex };
        public static void LoadScene(string name) => Engine.RequestLoad(name);
        public static void LoadScene(int index) => Engine.RequestLoad(Engine.SceneName(index) ?? "#" + index);
        /// <summary>
        /// The returned operation reports done at once, even though the load itself waits for the
        /// next Step; in Unity, isDone stays false until the scene has loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation(); }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }
}
